/*
 * Lists offline account records in a DevExpress grid and lets the user filter, export or delete
 * them. The grid's SQL data source gets its SELECT text from code on every request, because
 * Page_Load rebuilds it each time. On a postback the query is either the full list or the filtered
 * list, chosen by the "Checking" mode kept in session. The grid's custom callback sets that mode:
 * "s" applies the text-box filters and "All" resets them. Deleting a row first removes the
 * account's signature files and its dependent rows on a separate connection. It then sets the data
 * source's DeleteCommand so the grid's own delete removes the account row last.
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
using System.Data.SqlClient;
using System.IO;

public partial class management_Contact_OfflineClient : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    string cBranchId = "";
    public string pageAccess = "";
    /// <summary>
    /// Built from the "DBConnectionDefault" app setting, the same connection string the delete
    /// handler opens directly; used here only for signature lookups and deletes.
    /// </summary>
    DBEngine oDBEngine = new DBEngine(System.Configuration.ConfigurationManager.AppSettings["DBConnectionDefault"]);
    DataSet dataTemp = new DataSet();
    int NoOfRow;
    private String NSDLofflineClient_XMLPath = string.Empty;
    public string NSDLofflineClientStatus = "Open";
    private String AllUserCntId;
    protected void Page_Load(object sender, EventArgs e)
    {
        // The sign-off is done by a client script, so the rest of Page_Load still runs for this
        // request.
        if (System.Web.HttpContext.Current.Session["userid"] == null)
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "SighOff", "<script>SignOff();</script>");
        }
        if (!Page.IsPostBack)
        {

            // The first load needs "requesttype" in the query string; Request.QueryString returns
            // null when it is absent, and ToString would then throw.
            string requestType = Request.QueryString["requesttype"].ToString();
            string assignType = "";
            switch (requestType)
            {
                // Only "customer" maps to a value; any other request type stores an empty string,
                // which makes FilterQuery leave the select command unchanged.
                case "customer":
                    assignType = "Customer/Client";
                    break;
            }
            // FilterQuery reads this session value to decide whether it may rebuild the query.
            this.Session["requesttype"] = assignType;
            AssignQuery();

        }
        else if (Checking == "s")
        {
            // The data source query is rebuilt on every postback so the grid binds with whichever
            // mode the user last chose through the callback.
            FilterQuery();
        }
        else
        {
            AssignQuery();
        }

        Page.ClientScript.RegisterStartupScript(this.GetType(), "heightL", "<script>height();</script>");

    }

    /// <summary>
    /// Builds the unfiltered query and binds the grid. Accounts are joined to the branch table for
    /// the branch description and to the static-code table for the beneficiary description. The
    /// CASE turns category codes into labels, e.g. '02' gives 'Non House Account', while any code
    /// other than '01' to '03' gives NULL. Status is 'Open' while BatchNumber is null and 'Close'
    /// once it is set.
    /// </summary>
    protected void AssignQuery()
    {
        #region Query
        // Making Query for INdividual gRID
        OfflineClientDataSource.SelectCommand = "SELECT NsdlOfflineAccount_ID as Id , ";
        OfflineClientDataSource.SelectCommand += "NsdlOfflineAccount_ShortName as ShortName , ";
        OfflineClientDataSource.SelectCommand += "Case NsdlOfflineAccount_AccountCategory  ";
        OfflineClientDataSource.SelectCommand += "     when '01' then 'House Account' ";
        OfflineClientDataSource.SelectCommand += "     when '02' then 'Non House Account'\t ";
        OfflineClientDataSource.SelectCommand += "     when '03' then 'Clearing Member Account' ";
        OfflineClientDataSource.SelectCommand += "end  as AccountCategory ,  ";
        OfflineClientDataSource.SelectCommand += "BRN.branch_description as BranchID, ";
        OfflineClientDataSource.SelectCommand += "NsdlOfflineAccount_BeneficiaryType as a1, ";
        OfflineClientDataSource.SelectCommand += "NsdlOfflineAccount_BeneficiarySubType as a2, ";
        OfflineClientDataSource.SelectCommand += "Nsdlstaticdata_Description as BeneficiaryTypeSubtype, ";
        OfflineClientDataSource.SelectCommand += " Case";
        OfflineClientDataSource.SelectCommand += " when NsdlOfflineAccount_BatchNumber is null then 'Open'";
        OfflineClientDataSource.SelectCommand += " else 'Close'";
        OfflineClientDataSource.SelectCommand += " end";
        OfflineClientDataSource.SelectCommand += " ";
        OfflineClientDataSource.SelectCommand += " ";
        OfflineClientDataSource.SelectCommand += " as Status  ";
        OfflineClientDataSource.SelectCommand += "from Trans_NSDLOfflineAccount NSDL  ";
        OfflineClientDataSource.SelectCommand += "INNER JOIN  tbl_master_branch BRN  ";
        OfflineClientDataSource.SelectCommand += "ON NSDL.NsdlOfflineAccount_BranchID =  BRN.branch_id ";
        OfflineClientDataSource.SelectCommand += "INNER JOIN  master_nsdlstaticdatacode  CODE ";
        // Both type and subtype are compared as text, so a row appears only when both codes match
        // a static-code row; inner joins also drop accounts whose branch id has no branch row.
        OfflineClientDataSource.SelectCommand += "ON (( CAST(CODE.nsdlstaticdata_TypeCode AS varchar)= ";
        OfflineClientDataSource.SelectCommand += "CAST(NsdlOfflineAccount_BeneficiaryType AS varchar) )  ";
        OfflineClientDataSource.SelectCommand += "AND";
        OfflineClientDataSource.SelectCommand += " (CAST(CODE.nsdlstaticdata_SubTypeCode AS varchar)= ";
        OfflineClientDataSource.SelectCommand += "CAST(NsdlOfflineAccount_BeneficiarySubType AS varchar) )";
        OfflineClientDataSource.SelectCommand += ")";

        OfflineClientGrid.DataBind();
        #endregion
    }
    protected void cmbExport_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The combo value picks the export format, 1 to 4 for PDF, XLS, RTF and CSV; any other
        // number does nothing, and a non-numeric value makes int.Parse throw.
        int i = int.Parse(cmbExport.SelectedItem.Value.ToString());
        switch (i)
        {
            case 1: exporter.WritePdfToResponse(); break;
            case 2: exporter.WriteXlsToResponse(); break;
            case 3: exporter.WriteRtfToResponse(); break;
            case 4: exporter.WriteCsvToResponse(); break;
        }
    }
    protected void addnew(object sender, EventArgs e)
    {
        // The new row must be opened first so the edit form template exists; the "General" tab of
        // its page control is then hidden for new entries.
        OfflineClientGrid.AddNewRow();
        DevExpress.Web.ASPxTabControl.ASPxPageControl pageControl = (DevExpress.Web.ASPxTabControl.ASPxPageControl)OfflineClientGrid.FindEditFormTemplateControl("ASPxPageControl1");
        DevExpress.Web.ASPxTabControl.TabPage tb = pageControl.TabPages.FindByName("General");
        tb.Visible = false;
    }


    protected void OfflineClientGrid_CustomCallback(object sender, DevExpress.Web.ASPxGridView.ASPxGridViewCustomCallbackEventArgs e)
    {
        // Sorting is cleared before either rebind so the grid shows rows in query order after a
        // mode change.
        OfflineClientGrid.ClearSort();
        // "s" stores the filter mode, rebuilds the query and binds explicitly, since FilterQuery
        // does not bind. "All" goes through AssignQuery, which binds itself. Any other parameter
        // only clears the sort.
        if (e.Parameters == "s")
        {
            Checking = "s";
            FilterQuery();
            OfflineClientGrid.DataBind();
        }

        if (e.Parameters == "All")
        {
            Checking = "All";
            AssignQuery();
        }
    }

    // The filter mode is kept per user, in the session, from one request to the next.
    private string Checking
    {
        // A missing session entry converts to an empty string, so Page_Load falls back to
        // AssignQuery.
        get { return Convert.ToString(Session["Checking"]); }
        set { Session["Checking"] = value; }
    }
    /// <summary>
    /// Builds a WHERE clause from four text boxes, each used only when its text differs from its
    /// own caption, and joins the parts with "and" as prefix LIKE matches. Example: name "AB" and
    /// category "01" with the other boxes at their captions gives " NsdlOfflineAccount_ShortName
    /// like 'AB%' and NsdlOfflineAccount_AccountCategory like '01%'". The category, branch and
    /// beneficiary boxes match raw columns (code, branch id, subtype), not the labels shown in the
    /// grid.
    /// </summary>
    public void FilterQuery()
    {
        string filter = null;
        if (txtName.Text != "Short Name")
        {
            if (filter != null)
            {
                filter = filter + " and NsdlOfflineAccount_ShortName like '" + txtName.Text + "%'";
            }
            else
            {
                filter = " NsdlOfflineAccount_ShortName like '" + txtName.Text + "%'";

            }
        }
        if (txtAcCategory.Text != "Account Category")
        {
            if (filter != null)
            {
                filter = filter + " and NsdlOfflineAccount_AccountCategory like '" + txtAcCategory.Text + "%'";
            }
            else
            {
                filter = " NsdlOfflineAccount_AccountCategory like '" + txtAcCategory.Text + "%'";

            }
        }
        if (txtBranchName.Text != "Branch Name")
        {
            if (filter != null)
            {
                filter = filter + " and NsdlOfflineAccount_BranchID like '" + txtBranchName.Text + "%'";
            }
            else
            {
                filter = " NsdlOfflineAccount_BranchID like '" + txtBranchName.Text + "%'";

            }
        }
        if (txtBeneficiary.Text != "Beneficiary Type / SubType")
        {
            if (filter != null)
            {
                filter = filter + " and NsdlOfflineAccount_BeneficiarySubType like '" + txtBeneficiary.Text + "%'";
            }
            else
            {
                filter = " NsdlOfflineAccount_BeneficiarySubType like '" + txtBeneficiary.Text + "%'";

            }
        }
        // Session["requesttype"] must have been set by the first load; only "Customer/Client"
        // rebuilds the query, and any other value leaves the current SelectCommand as it is.
        String requestType = Session["requesttype"].ToString();
        if (requestType == "Customer/Client")
        {
            // Making Query for INdividual gRID
            OfflineClientDataSource.SelectCommand = "SELECT NsdlOfflineAccount_ID as Id , ";
            OfflineClientDataSource.SelectCommand += "NsdlOfflineAccount_ShortName as ShortName , ";
            OfflineClientDataSource.SelectCommand += "Case NsdlOfflineAccount_AccountCategory  ";
            OfflineClientDataSource.SelectCommand += "     when '01' then 'House Account' ";
            OfflineClientDataSource.SelectCommand += "     when '02' then 'Non House Account'\t ";
            OfflineClientDataSource.SelectCommand += "     when '03' then 'Clearing Member Account' ";
            OfflineClientDataSource.SelectCommand += "end  as AccountCategory ,  ";
            OfflineClientDataSource.SelectCommand += "BRN.branch_description as BranchID, ";
            OfflineClientDataSource.SelectCommand += "NsdlOfflineAccount_BeneficiaryType as a1, ";
            OfflineClientDataSource.SelectCommand += "NsdlOfflineAccount_BeneficiarySubType as a2, ";
            OfflineClientDataSource.SelectCommand += "Nsdlstaticdata_Description as BeneficiaryTypeSubtype, ";
            // The column list matches AssignQuery so the grid's columns bind the same way in both
            // modes.
            OfflineClientDataSource.SelectCommand += " Case when NsdlOfflineAccount_BatchNumber is null then 'Open' else 'Close' end as Status  ";
            OfflineClientDataSource.SelectCommand += "from Trans_NSDLOfflineAccount NSDL  ";
            OfflineClientDataSource.SelectCommand += "INNER JOIN  tbl_master_branch BRN  ";
            OfflineClientDataSource.SelectCommand += "ON NSDL.NsdlOfflineAccount_BranchID =  BRN.branch_id ";
            OfflineClientDataSource.SelectCommand += "INNER JOIN  master_nsdlstaticdatacode  CODE ";
            OfflineClientDataSource.SelectCommand += "ON (( CAST(CODE.nsdlstaticdata_TypeCode AS varchar)= ";
            OfflineClientDataSource.SelectCommand += "CAST(NsdlOfflineAccount_BeneficiaryType AS varchar) )  ";
            OfflineClientDataSource.SelectCommand += "AND";
            OfflineClientDataSource.SelectCommand += " (CAST(CODE.nsdlstaticdata_SubTypeCode AS varchar)= ";
            OfflineClientDataSource.SelectCommand += "CAST(NsdlOfflineAccount_BeneficiarySubType AS varchar) )";
            OfflineClientDataSource.SelectCommand += ")";
            // With every box at its caption, filter stays null and the query equals the unfiltered
            // one.
            if (filter != null) OfflineClientDataSource.SelectCommand += " where " + filter;
        }
    }
    protected void OfflineClientGrid_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
        // "Id" is the grid key, aliased in both select queries; it is parsed in base 10.
        int NsdlOfflineAccount_ID = Convert.ToInt32(e.Keys["Id"].ToString(), 10);
        using (SqlConnection con = new SqlConnection(System.Configuration.ConfigurationManager.AppSettings["DBConnectionDefault"]))
        {
            if (con.State == System.Data.ConnectionState.Open)
            {
                con.Close();
            }
            con.Open();
            SqlCommand Delcom = new SqlCommand();
            Delcom.Connection = con;

            DataTable Dt = new DataTable();
            string filePath = string.Empty;
            // Each signature row of the account has its file removed before its row is deleted, so
            // the stored file name is still available when the file is removed.
            Dt = oDBEngine.GetDataTable("Trans_NSDLOfflineSignature", " NsdlOfflineSignature_ID  as id ,  NsdlOfflineSignature_Location  as path", "NsdlOfflineSignature_AccountID = " + NsdlOfflineAccount_ID);
            if (Dt.Rows.Count > 0)
            {
                for (int i = 0; i < Dt.Rows.Count; i++)
                {
                    int SigId = Convert.ToInt32(Dt.Rows[i]["id"]);
                    filePath = Convert.ToString(Dt.Rows[i]["path"]);

                    DeleteSignatureFile(filePath);

                    #region Delete query


                    oDBEngine.DeleteValue("Trans_NSDLOfflineSignature", " NsdlOfflineSignature_ID= " + SigId);
                    #endregion


                }
            }

            // Dependent authorised-signatory, address and POA rows are deleted on this connection
            // before the account row.
            Delcom.CommandText = "Delete From Trans_NSDLOfflineAuthSignatory Where NsdlOfflineAuthSignatory_AccountID = " + NsdlOfflineAccount_ID;
            Delcom.ExecuteNonQuery();


            Delcom.CommandText = "Delete From Trans_NSDLOfflineAddress Where NsdlOfflineAddress_AccountID = " + NsdlOfflineAccount_ID;
            Delcom.ExecuteNonQuery();


            Delcom.CommandText = "Delete From Trans_NSDLOfflinePOA Where NsdlOfflinePOA_AccountID = " + NsdlOfflineAccount_ID;
            Delcom.ExecuteNonQuery();
            con.Close();
        }



        // This handler runs before the data source executes its delete, so setting DeleteCommand
        // here makes the grid's delete remove the account row itself, after its dependent rows.
        OfflineClientDataSource.DeleteCommand = "Delete from Trans_NSDLOfflineAccount where NsdlOfflineAccount_ID = " + NsdlOfflineAccount_ID;

    }
    // For Deleting Exist Signature File
    public void DeleteSignatureFile(string SigFilePath)
    {
        // The stored signature value is appended to this page-relative folder after mapping it to
        // a server path.
        string folderPath = "../Documents/OfflneSignatures/NSDL/";
        //Delete from image folder
        string fullPath = Server.MapPath(folderPath) + SigFilePath;
        // A missing file raises FileNotFoundException, which is caught like every other exception,
        // so a failed file removal never stops the row deletes in the caller.
        try
        {
            FileInfo file = new FileInfo(fullPath);
            if (file.Exists)
            {
                File.Delete(fullPath);
            }
            else
            {
                throw new FileNotFoundException();
            }
        }
        catch (FileNotFoundException)
        {
        }
        catch (Exception)
        {
        }
    }
}
