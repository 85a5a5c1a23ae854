/*
 * Code-behind for a page that manages insurance companies in a master grid whose edit form holds a
 * tabbed page control with nested grids for addresses, documents, emails and phones. On the first
 * request it checks page access and hides one master column for some users, then each load
 * registers client scripts. Address-grid State and City combo editors are filled from the
 * StateSelect and SelectCity data sources, filtered by the row's parent value, and can be refilled
 * by client callbacks. The document grid is built by hand from a join query, keyed by the master
 * row id kept in Session["KeyVal_InternalID"], which the detail grids' select handlers write and
 * BindGrid reads. Email and phone rows are validated before saving: duplicate addresses and mobile
 * numbers that are not ten characters are rejected.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DevExpress.Web.ASPxEditors;
using DevExpress.Web.ASPxGridView;
using DevExpress.Web.ASPxClasses;
using DevExpress.Web.ASPxTabControl;
using DBOperations;
using DevExpress.Web.Data;


public partial class management_insurance : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState 
{
    /// <summary>
    /// Database helper built from the DBConnectionDefault app setting; every query, lookup and
    /// delete below goes through it.
    /// </summary>
    DBOperations.DBEngine oDBEngine = new DBEngine(System.Configuration.ConfigurationManager.AppSettings["DBConnectionDefault"]);
    public string pageAccess = "";
    /// <summary>
    /// Starts at 0 on each request's page instance; BindGrid sets it to 1 so the document grid's
    /// select handler rebinds at most once per request.
    /// </summary>
    int count;
    protected void Page_PreInit(object sender, EventArgs e)
    {
        // The access check and column hiding run only on the first, non-postback request.
        if (!IsPostBack)
        {
            string filePath = System.Web.HttpContext.Current.Request.Url.ToString();

            // The full request URL, query string included, is passed to the access check.
            this.oDBEngine.Call_CheckPageaccessebility(filePath);

            // Session["userlastsegment"] must be present, as ToString is called on it directly.
            if (System.Web.HttpContext.Current.Session["userlastsegment"].ToString() != "3")
            {
                // Column index 12 of the master grid is kept visible only for users whose last
                // segment is "3"; the index depends on the column order in the markup.
                InsuranceCompanyGrid.Columns[12].Visible = false;
            }
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // With no user id in session a client SignOff() call is emitted, but the rest of this
        // handler still runs.
        if (System.Web.HttpContext.Current.Session["userid"] == null)
        {
            Page.ClientScript.RegisterStartupScript(this.GetType(), "SighOff", "<script>SignOff();</script>");
        }
        Page.ClientScript.RegisterStartupScript(this.GetType(), "heightL", "<script>height();</script>");
    }

    protected void AddressGrid_BeforePerformDataSelect(object sender, EventArgs e)
    {
        // Saves the expanded master row's key so BindGrid and other readers of this session key
        // work against the company currently being edited.
        Session["KeyVal_InternalID"] = (sender as ASPxGridView).GetMasterRowKeyValue();
    }
    protected void btnSearch(object sender, EventArgs e)
    {
        // Same effect as the grid custom callback with parameter "s".
        InsuranceCompanyGrid.Settings.ShowFilterRow = true;
    }
    protected void cmbExport_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Values 1 to 4 choose PDF, XLS, RTF or CSV; any other integer does nothing, and
        // non-numeric text makes Int32.Parse throw.
        int Getexportval = Int32.Parse(cmbExport.SelectedItem.Value.ToString());
        switch (Getexportval)
        {
            case 1:
                exporter.WritePdfToResponse();
                break;
            case 2:
                exporter.WriteXlsToResponse();
                break;
            case 3:
                exporter.WriteRtfToResponse();
                break;
            case 4:
                exporter.WriteCsvToResponse();
                break;
        }

    }



    #region GRID EVENT
    protected void AddressGrid_CellEditorInitialize(object sender, DevExpress.Web.ASPxGridView.ASPxGridViewEditorEventArgs e)
    {
        ASPxGridView gridView = (ASPxGridView)sender;

        // The State editor is filled with the states of the row's country; a DBNull country leaves
        // the combo as the markup defines it.
        if (e.Column.FieldName == "State")
        {
            if (e.KeyValue != null)
            {
                object Country = gridView.GetRowValuesByKeyValue(e.KeyValue, "Country");
                if (Country == System.DBNull.Value)
                {
                    return;
                }
                int CountryID = Convert.ToInt32(Country);
                ASPxComboBox cmbState = e.Editor as ASPxComboBox;
                FillStateCombo(cmbState, CountryID);
                // The callback lets client script refill the list with a new country id sent as
                // the callback parameter.
                cmbState.Callback += new CallbackEventHandlerBase(cmbState_OnCallback);
            }
            else
            {
                // A new row has no key, so the country of the first visible row (index 0) is
                // borrowed; if there is none, country id 1 is used.
                object Country = gridView.GetRowValues(0, "Country");
                if (Country != null && Country != System.DBNull.Value)
                {
                    int CountryID = Convert.ToInt32(Country);
                    ASPxComboBox cmbState = e.Editor as ASPxComboBox;
                    FillStateCombo(cmbState, CountryID);
                    cmbState.Callback += new CallbackEventHandlerBase(cmbState_OnCallback);
                }
                else
                {
                    int CountryID = 1;
                    ASPxComboBox cmbState = e.Editor as ASPxComboBox;
                    FillStateCombo(cmbState, CountryID);
                    cmbState.Callback += new CallbackEventHandlerBase(cmbState_OnCallback);
                }
            }
        }
        // The City editor mirrors the State logic, keyed by the row's state id.
        if (e.Column.FieldName == "City")
        {
            if (e.KeyValue != null)
            {
                object State = gridView.GetRowValuesByKeyValue(e.KeyValue, "State");
                if (State == System.DBNull.Value)
                {
                    return;
                }
                int StateID = Convert.ToInt32(State);


                ASPxComboBox cmbCity = e.Editor as ASPxComboBox;
                FillCityCombo(cmbCity, StateID);
                cmbCity.Callback += new CallbackEventHandlerBase(cmbCity_OnCallback);
            }
            else
            {

                object State = gridView.GetRowValues(0, "State");
                if (State != null && State != System.DBNull.Value)
                {
                    int StateID = Convert.ToInt32(State);
                    ASPxComboBox cmbCity = e.Editor as ASPxComboBox;
                    FillCityCombo(cmbCity, StateID);
                    cmbCity.Callback += new CallbackEventHandlerBase(cmbCity_OnCallback);
                }
                else
                {
                    // Fallback state id 1 when the grid has no first row or its state is empty.
                    int StateID = 1;
                    ASPxComboBox cmbCity = e.Editor as ASPxComboBox;
                    FillCityCombo(cmbCity, StateID);
                    cmbCity.Callback += new CallbackEventHandlerBase(cmbCity_OnCallback);
                }
            }
        }
    }
    #region COMBO FILLING
    /// <summary>
    /// Clears the combo, then adds each state with column 1 as display text and column 0 as value.
    /// </summary>
    protected void FillStateCombo(ASPxComboBox cmb, int country)
    {
        string[,] Items = GetState(country);
        cmb.Items.Clear();
        for (int i = 0; i < Items.GetLength(0); i++)
        {
            cmb.Items.Add(Items[i, 1], Items[i, 0]);
        }
    }
    private string[,] GetState(int country)
    {
        // Setting the first select parameter's default makes the next Select run for this country;
        // the value stays set on the data source for the rest of the request.
        StateSelect.SelectParameters[0].DefaultValue = country.ToString();

        DataView ItemView = (DataView)StateSelect.Select(DataSourceSelectArguments.Empty);

        // Copies the view into a rows-by-2 array: [i,0] is the first column, [i,1] the second. An
        // empty view gives a 0-row array, so the combo ends up empty.
        string[,] Items = new string[ItemView.Count, 2];
        for (int i = 0; i < ItemView.Count; i++)
        {
            Items[i, 0] = ItemView[i][0].ToString();
            Items[i, 1] = ItemView[i][1].ToString();
        }
        return Items;
    }

    /// <summary>
    /// Same clear-and-add pattern as FillStateCombo, using city rows.
    /// </summary>
    protected void FillCityCombo(ASPxComboBox cmb, int state)
    {
        string[,] Items = GetCities(state);
        cmb.Items.Clear();
        for (int i = 0; i < Items.GetLength(0); i++)
        {
            cmb.Items.Add(Items[i, 1], Items[i, 0]);
        }
    }

    private string[,] GetCities(int state)
    {
        // Filters SelectCity by state the same way GetState filters by country.
        SelectCity.SelectParameters[0].DefaultValue = state.ToString();
        DataView ItemView = (DataView)SelectCity.Select(DataSourceSelectArguments.Empty);
        string[,] Items = new string[ItemView.Count, 2];
        for (int i = 0; i < ItemView.Count; i++)
        {
            Items[i, 0] = ItemView[i][0].ToString();
            Items[i, 1] = ItemView[i][1].ToString();
        }
        return Items;
    }

    private void cmbState_OnCallback(object source, CallbackEventArgsBase e)
    {
        // The callback parameter is the new parent id; "7" reloads the list with the states of
        // country 7.
        FillStateCombo(source as ASPxComboBox, Convert.ToInt32(e.Parameter));
    }
    private void cmbCity_OnCallback(object source, CallbackEventArgsBase e)
    {
        FillCityCombo(source as ASPxComboBox, Convert.ToInt32(e.Parameter));
    }
    #endregion

    #region client Side Events

    protected void InsuranceCompanyGrid_HtmlRowCreated(object sender, DevExpress.Web.ASPxGridView.ASPxGridViewTableRowEventArgs e)
    {

    }

    protected void InsuranceCompanyGrid_HtmlEditFormCreated(object sender, ASPxGridViewEditFormEventArgs e)
    {
        // Only when editing an existing row: UpdateButton1 inside the edit form's page control is
        // shown only for PageAccess values Add, Modify or All after trimming; for new rows its
        // visibility is left as in the markup.
        if (!InsuranceCompanyGrid.IsNewRowEditing)
        {
            ASPxPageControl pageControl = this.InsuranceCompanyGrid.FindEditFormTemplateControl("pageControl") as ASPxPageControl;
            ASPxGridViewTemplateReplacement UpdateButton = pageControl.FindControl("UpdateButton1") as ASPxGridViewTemplateReplacement;

            if (Session["PageAccess"].ToString().Trim() == "Add" || Session["PageAccess"].ToString().Trim() == "Modify" || Session["PageAccess"].ToString().Trim() == "All")
            {
                UpdateButton.Visible = true;
            }
            else
            {
                UpdateButton.Visible = false;
            }
        }

    }

    protected void InsuranceCompanyGrid_CustomCallback(object sender, ASPxGridViewCustomCallbackEventArgs e)
    {
        // "s" turns on the filter row and "All" clears the filter so every row shows; other
        // parameters change nothing.
        if (e.Parameters == "s")
        {
            InsuranceCompanyGrid.Settings.ShowFilterRow = true;
        }
        if (e.Parameters == "All")
        {
            InsuranceCompanyGrid.FilterExpression = string.Empty;
        }
    }

    protected void InsuranceCompanyGrid_CustomJSProperties(object sender, ASPxGridViewClientJSPropertiesEventArgs e)
    {
        // Sends a custom property cpEND with value "2" to client script on each grid round trip.
        e.Properties["cpEND"] = "2";
    }
    #endregion
    #endregion

    #region Sub Grid

    #region Document Grid
    public void BindGrid()
    {
        // Without a master key in session nothing is queried or bound.
        if (Session["KeyVal_InternalID"] != null)
        {
            Session["KeyVal"] = Session["KeyVal_InternalID"].ToString();


            // Marks the document grid as bound for this request so the select handler does not
            // rebind.
            count = 1;
            DataTable finalTable = new DataTable();
            DataTable Documenttbl = new DataTable();


            DataColumn colID = new DataColumn("Id");
            DataColumn colType = new DataColumn("Type");
            DataColumn colName = new DataColumn("FileName");
            DataColumn colsource = new DataColumn("Src");
            DataColumn colfilepath = new DataColumn("FilePath");


            finalTable.Columns.Add(colID);
            finalTable.Columns.Add(colType);
            finalTable.Columns.Add(colName);
            finalTable.Columns.Add(colsource);
            finalTable.Columns.Add(colfilepath);


            // Documents joined to their types, filtered by the contact id from session with single
            // quotes doubled; columns are read by position below: 0 Id, 1 Type, 2 FileName, 3 Src,
            // 4 building id, 5 floor, 6 room, 7 cell, 8 file number.
            Documenttbl = oDBEngine.GetDataTable("tbl_master_document INNER JOIN tbl_master_documentType ON tbl_master_document.doc_documentTypeId = tbl_master_documentType.dty_id", "tbl_master_document.doc_id AS Id, tbl_master_documentType.dty_documentType AS Type,tbl_master_document.doc_documentName AS FileName, tbl_master_document.doc_source AS Src,doc_buildingid,doc_Floor,doc_RoomNo,doc_CellNo,doc_FileNo","doc_contactId='"+Session["KeyVal_InternalID"].ToString().Replace("'", "''")+"'"); 
            if (Documenttbl.Rows.Count != 0)
            {
                for (int i = 0; i < Documenttbl.Rows.Count; i++)
                {
                    // Building id "0" skips the building lookup and leaves the building name
                    // blank.
                    if (Documenttbl.Rows[i][4].ToString() == "0")
                    {
                        DataRow Drow = finalTable.NewRow();
                        Drow["Id"] = Documenttbl.Rows[i][0].ToString(); ;
                        Drow["Type"] = Documenttbl.Rows[i][1].ToString();
                        Drow["FileName"] = Documenttbl.Rows[i][2].ToString();
                        Drow["Src"] = Documenttbl.Rows[i][3].ToString();
                        // Floor 2, room 5, cell 3, file 9 give "Building-   / Floor No : 2 / Room
                        // No-5 / Cabinet No-3 / File No-9".
                        string FileLocation = "Building-   / Floor No : " + Documenttbl.Rows[i][5].ToString() + " / Room No-" + Documenttbl.Rows[i][6].ToString() + " / Cabinet No-" + Documenttbl.Rows[i][7].ToString() + " / File No-" + Documenttbl.Rows[i][8].ToString() + "";
                        Drow["FilePath"] = FileLocation;
                        finalTable.Rows.Add(Drow);
                    }
                    else
                    {

                        DataRow Drow = finalTable.NewRow();
                        Drow["Id"] = Documenttbl.Rows[i][0].ToString(); ;
                        Drow["Type"] = Documenttbl.Rows[i][1].ToString();
                        Drow["FileName"] = Documenttbl.Rows[i][2].ToString();
                        Drow["Src"] = Documenttbl.Rows[i][3].ToString();
                        string BuildingName = "";

                        // The code treats "n" in cell [0,0] as no matching building, which leaves
                        // the name empty.
                        string[,] Building = oDBEngine.GetFieldValue("tbl_master_building", "bui_name", " bui_id='" + Documenttbl.Rows[i][4].ToString() + "'", 1);
                        if (Building[0, 0] != "n")
                        {
                            BuildingName = Building[0, 0];
                        }
                        string FileLocation = "Building-  " + BuildingName + " / Floor No : " + Documenttbl.Rows[i][5].ToString() + " / Room No-" + Documenttbl.Rows[i][6].ToString() + " / Cabinet No-" + Documenttbl.Rows[i][7].ToString() + " / File No-" + Documenttbl.Rows[i][8].ToString()+"";
                        Drow["FilePath"] = FileLocation;
                        finalTable.Rows.Add(Drow);

                    }
                }

            }


            // The document grid sits inside the master grid's edit form, so binding needs that
            // form to be rendered.
            ASPxPageControl pageControl = this.InsuranceCompanyGrid.FindEditFormTemplateControl("pageControl") as ASPxPageControl;
            ASPxGridView EmployeeDocumentGrid = pageControl.FindControl("EmployeeDocumentGrid") as ASPxGridView;
            EmployeeDocumentGrid.DataSource = finalTable.DefaultView;
            EmployeeDocumentGrid.DataBind();
        }

    }
    protected void EmployeeDocumentGrid_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
        // Quotes in the key are doubled before it goes into the delete filter.
        string ID = e.Keys[0].ToString().Replace("'", "''");
        oDBEngine.DeleteValue("tbl_master_document", " doc_id='" + ID + "'");


        // The row is removed directly in the database and the grid reloaded; cancelling afterwards
        // stops the grid from running its own delete.
        BindGrid();

        e.Cancel = true;

    }
    protected void EmployeeDocumentGrid_BeforePerformDataSelect(object sender, EventArgs e)
    {
        // Only the first data request of a request rebinds; after BindGrid sets count to 1, later
        // selects reuse the bound data.
        if (count == 0)
        {
            Session["KeyVal_InternalID"] = (sender as ASPxGridView).GetMasterRowKeyValue();
            BindGrid();
        }
    }

    protected void EmployeeDocumentGrid_CustomCallback(object sender, ASPxGridViewCustomCallbackEventArgs e)
    {
        // Any custom callback on the document grid reloads its rows from the database.
        BindGrid();
    }
    #endregion
    #region Email Grid

    protected void EmailGrid_RowValidating(object sender, DevExpress.Web.Data.ASPxDataValidationEventArgs e)
    {
        // The email grid is found through the nested page controls to learn whether a new row is
        // being inserted.
        ASPxPageControl pageControl = this.InsuranceCompanyGrid.FindEditFormTemplateControl("pageControl") as ASPxPageControl;
        ASPxPageControl EmailPhoneControl = pageControl.FindControl("pageControl1") as ASPxPageControl;
        ASPxGridView EmailGrid = EmailPhoneControl.FindControl("EmailGrid") as ASPxGridView;
        string CCmailId = "";
        string mailId = "";


        // A missing value makes ToString throw and the catch leaves the field as an empty string;
        // the CC field below works the same way.
        try
        {
            mailId = e.NewValues["eml_email"].ToString();
        }
        catch
        { }

        try
        {
            CCmailId = e.NewValues["eml_ccEmail"].ToString();
        }
        catch
        { }

        // Doubled quotes let the values sit inside the quoted filters below.
        string safeMailId = mailId.Replace("'", "''");
        string safeCCmailId = CCmailId.Replace("'", "''");

        // For an existing row its own eml_id is excluded, so saving it unchanged does not count as
        // a duplicate.
        if (!EmailGrid.IsNewRowEditing)
        {
            string Key = e.Keys[0].ToString().Replace("'", "''");



            string[,] Email = oDBEngine.GetFieldValue("tbl_master_email", "eml_email", " eml_email='" + safeMailId + "' and eml_id<>'" + Key + "'", 1);
            string Email1 = "";
            if (Email[0, 0] != "n")
            {
                Email1 = Email[0, 0];
            }
            string[,] EmailCC = oDBEngine.GetFieldValue("tbl_master_email", "eml_ccEmail", " eml_ccEmail='" + safeCCmailId + "' and eml_id<>'" + Key + "'", 1);
            string EmailCC1 = "";
            if (EmailCC[0, 0] != "n")
            {
                EmailCC1 = EmailCC[0, 0];
            }
            // The row passes only when neither the email nor the CC address is found on another
            // row.
            if (Email1 == "" && EmailCC1 == "")
            {
                return;
            }
            else
            {
               // Setting RowError stops the grid from saving and shows this text to the user.
               e.RowError = "Email Id Already Exists";
                    return;
                
            }



        }


        else
        {

            // For a new row any existing row with the same email or CC address is a conflict.
            string[,] Email = oDBEngine.GetFieldValue("tbl_master_email", "eml_email", " eml_email='" + safeMailId + "'", 1);
            string Email1 = "";
            if (Email[0, 0] != "n")
            {
                Email1 = Email[0, 0];
            }
            string[,] EmailCC = oDBEngine.GetFieldValue("tbl_master_email", "eml_ccEmail", " eml_ccEmail='" + safeCCmailId + "'", 1);
            string EmailCC1 = "";
            if (EmailCC[0, 0] != "n")
            {
                EmailCC1 = EmailCC[0, 0];
            }
            if (Email1 == "" && EmailCC1 == "")
            {
                return;
            }
            else
            {
                e.RowError = "Email Id Already Exists";
                return;
            }


        }



    }



    #endregion
    #region Phone Grid
    protected void PhoneGrid_RowValidating(object sender, DevExpress.Web.Data.ASPxDataValidationEventArgs e)
    {

        ASPxPageControl pageControl = this.InsuranceCompanyGrid.FindEditFormTemplateControl("pageControl") as ASPxPageControl;
        ASPxPageControl EmailPhoneControl = pageControl.FindControl("pageControl1") as ASPxPageControl;
        ASPxGridView PhoneGrid = EmailPhoneControl.FindControl("PhoneGrid") as ASPxGridView;

        // Convert.ToString yields an empty string for a missing type, so such rows skip the mobile
        // check.
        string phoneType = Convert.ToString(e.NewValues["phf_type"]);

        // Only Mobile numbers are checked, and only by length: exactly 10 characters, so
        // "9876543210" passes and "+919876543210" is rejected.
        if (phoneType == "Mobile")
        {
            string mobileNo = Convert.ToString(e.NewValues["phf_phoneNumber"]);
            if (mobileNo.Length != 10)
            {
                e.RowError = "Enter Valid Mobile Number";
            }
        }

    }
    #endregion
    #endregion
}
