/*
 * Loads, shows and saves one record of Master_IFS, picking add or edit mode from the "id"
 * query-string value. With "ADD" the form starts empty and two tabs are hidden. With a numeric id,
 * Page_Load looks up the IFS code, stores the code and a display name in session, and ShowData
 * fills the fields from one query. btnSave_Click sends the field values to
 * PRC_IFSINSERTUPDATEFETCHDELETE with action AddOREdit, passing @IFS_ID only when editing, then
 * registers scripts that alert and close the window. Page_Load also turns the session's
 * ExchangeSegmentID into a segment label in segregis.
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
using System.Web.Services;
using System.Web.Configuration;
using DevExpress.Web.ASPxClasses;
using DevExpress.Web.ASPxTabControl;
using System.Data.SqlClient;
using System.Web.Script.Serialization;
using DevExpress.Web.ASPxEditors;
using DevExpress.Web.ASPxGridView;

public partial class management_IFS_General : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    public string WLanguage = "";
    public string SpLanguage = "";
    string SubAcName = "";
    /// <summary>
    /// Holds the segment label chosen in Page_Load from Session["ExchangeSegmentID"]; it stays
    /// empty when the user's last segment is 1, 4, 6, 9 or 10, or when the ID matches no branch.
    /// </summary>
    string segregis = "";
    string UserLastSegment = "";
    Converter objConverter = new Converter();
    /// <summary>
    /// Every read in this page goes through this engine, built from the DBConnectionDefault
    /// setting; saving opens its own SqlConnection from the same setting.
    /// </summary>
    DBEngine oDBEngine = new DBEngine(System.Configuration.ConfigurationManager.AppSettings["DBConnectionDefault"]);

    public string pageAccess = "";

    protected override void OnPreInit(EventArgs e)
    {
        // In add mode the tabs are hidden here on the first request, and Page_Load's else branch
        // makes the same call again.
        if (!IsPostBack)
        {
            if (Request.QueryString["id"] == "ADD")
            {


                DisabledTabPage();

            }

        }
        // The base call comes last, so the tabs are already hidden when PreInit handlers such as
        // Page_PreInit run.
        base.OnPreInit(e);
    }

    /// <summary>
    /// Defaults to 0 and is set only when an id is in the query string; 0 makes Page_Load look the
    /// record up by the code kept in session. As a field it is not kept between postbacks.
    /// </summary>
    int ID;
    string intid = "";
    protected void Page_PreInit(object sender, EventArgs e)
    {

        if (!IsPostBack)
        {

        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // Without a logged-in user the page only registers the client SignOff call and returns,
        // skipping all loading and the segment mapping.
        if (HttpContext.Current.Session["userid"] == null)
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "SighOff", "<script>SignOff();</script>");
            return;
        }

        oDBEngine.GetDate();



        if (!IsPostBack)
        {
            // Default date for a new record; in edit mode ShowData later overwrites it with the
            // stored date.
            txtDOInc.Date = Convert.ToDateTime(Session["serverdate"].ToString());


            // On each key press these call the client function ajax_showOptions with the list
            // names Currency and IFSGroup. Save reads the matching _hidden fields, not the visible
            // text.
            this.txtCurrency.Attributes.Add("onkeyup", "ajax_showOptions(this,'Currency',event,'1','Main')");
            this.txtIFSGroup.Attributes.Add("onkeyup", "ajax_showOptions(this,'IFSGroup',event,'1','Main')");

            this.txtName.Focus();
            // Any value other than "ADD", including no id at all, takes the edit path.
            if (Request.QueryString["id"] != "ADD")
            {
                DataTable dtIFS;

                if (Request.QueryString["id"] != null)
                {
                    // int.Parse throws on a non-numeric id, and Rows[0] throws when no Master_IFS
                    // row has that ID.
                    ID = int.Parse(Request.QueryString["id"].ToString());
                    dtIFS = oDBEngine.GetDataTable("Master_IFS", " IFS_Code", "IFS_ID='" + ID.ToString() + "'");
                    HttpContext.Current.Session["IFSCode"] = dtIFS.Rows[0]["IFS_Code"];

                }

                string[,] IFSCodeName;
                // With no id in the query string, the code left in Session["IFSCode"] by an
                // earlier request picks the record.
                if (ID != 0)
                {
                    IFSCodeName = oDBEngine.GetFieldValue("Master_IFS", "IFS_Code,IFS_Name", "IFS_ID=" + ID, 2);
                }
                else
                {
                    IFSCodeName = oDBEngine.GetFieldValue("Master_IFS", "IFS_Code,IFS_Name", "IFS_Code='" + HttpContext.Current.Session["IFSCode"].ToString().Replace("'", "''") + "'", 2);
                }

                // The code treats "n" in the first cell as the no-match result and stores no name
                // in that case.
                if (IFSCodeName[0, 0] != "n")
                {
                    string Name = "";

                    // Builds "Name[Code]": name "Alpha Fund" with code "AF1" gives "Alpha
                    // Fund[AF1]". Apostrophes then become spaces, so "O'Neil Fund[OF1]" is stored
                    // as "O Neil Fund[OF1]".
                    Name = IFSCodeName[0, 1] + "[" + IFSCodeName[0, 0] + "]";
                    Name = Name.Replace("'", " ");
                    HttpContext.Current.Session["Name"] = Name;
                }

                // Loads the full row by code rather than by ID.
                ShowData(IFSCodeName[0, 0]);
            }
            else
            {
                DisabledTabPage();
            }
        }

        // Users whose last segment is 1, 4, 6, 9 or 10 skip the mapping. For the others every
        // comparison runs in turn, and the one that matches sets the label: for example,
        // ExchangeSegmentID "2" gives "NSE - FO" and "59" gives "InvestPool". ToString on a
        // missing session key throws here.
        UserLastSegment = Session["userlastsegment"].ToString();
        if (UserLastSegment != "1" && UserLastSegment != "4" && UserLastSegment != "6" && UserLastSegment != "9" && UserLastSegment != "10")
        {


            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "1")
                segregis = "NSE - CM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "4")
                segregis = "BSE - CM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "15")
                segregis = "CSE - CM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "2")
                segregis = "NSE - FO";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "5")
                segregis = "BSE - FO";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "3")
                segregis = "NSE - CDX";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "6")
                segregis = "BSE - CDX";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "7")
                segregis = "MCX - COMM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "8")
                segregis = "MCXSX - CDX";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "9")
                segregis = "NCDEX - COMM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "10")
                segregis = "DGCX - COMM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "11")
                segregis = "NMCE - COMM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "12")
                segregis = "ICEX - COMM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "13")
                segregis = "USE - CDX";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "14")
                segregis = "NSEL - SPOT";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "17")
                segregis = "ACE - COMM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "18")
                segregis = "INMX - COMM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "19")
                segregis = "MCXSX - CM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "20")
                segregis = "MCXSX - FO";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "21")
                segregis = "BFX - COMM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "22")
                segregis = "INSX - COMM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "23")
                segregis = "INFX - COMM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "24")
                segregis = "UCX - COMM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "25")
                segregis = "INBX - COMM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "26")
                segregis = "INAX - COMM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "27")
                segregis = "INEX - COMM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "29")
                segregis = "INPX - COMM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "30")
                segregis = "INUX - COMM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "31")
                segregis = "INGX - COMM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "32")
                segregis = "CME - COMM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "33")
                segregis = "CBOT - COMM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "34")
                segregis = "NYMEX - COMM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "35")
                segregis = "COMEX - COMM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "36")
                segregis = "CMED - COMM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "37")
                segregis = "SGX - COMM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "38")
                segregis = "LME - COMM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "39")
                segregis = "IINX - COMM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "40")
                segregis = "INOX - COMM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "41")
                segregis = "IFSC - COMM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "42")
                segregis = "IACX - COMM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "43")
                segregis = "HGNH - COMM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "44")
                segregis = "NHUA - COMM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "45")
                segregis = "OCBC - COMM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "46")
                segregis = "STRA - COMM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "47")
                segregis = "ARBE - COMM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "48")
                segregis = "ARBM - COMM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "49")
                segregis = "IIBX - COMM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "50")
                segregis = "BSE - COMM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "51")
                segregis = "NSE - COMM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "52")
                segregis = "INKX - COMM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "53")
                segregis = "INQX - COMM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "54")
                segregis = "INWX - COMM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "55")
                segregis = "INRX - COMM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "56")
                segregis = "IBPX - COMM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "57")
                segregis = "STONX - COMM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "58")
                segregis = "APM - COMM";
            if (HttpContext.Current.Session["ExchangeSegmentID"].ToString().Trim() == "59")
                segregis = "InvestPool";

        }




    }
    /// <summary>
    /// Hides the Trading Entities and Fund Managers tabs, which have no use before the record
    /// exists. Both tabs must exist in ASPxPageControl1 under these names, because FindByName's
    /// result is used directly.
    /// </summary>
    public void DisabledTabPage()
    {
        TabPage tab;
        tab = ASPxPageControl1.TabPages.FindByName("TradingEntities");
        tab.Visible = false;

        tab = ASPxPageControl1.TabPages.FindByName("FundManagers");
        tab.Visible = false;
    }
    protected void btnSave_Click(object sender, EventArgs e)
    {
        if (Request.QueryString["id"] == "ADD")
        {

            // Add mode first checks for an existing row with the typed code. If one exists it
            // reruns the client PageLoad and alerts without saving.
            DataTable DR

= oDBEngine.GetDataTable("Master_IFS", " IFS_Code", "IFS_Code='" + txtCode.Text.Replace("'", "''") + "'");
            if (DR.Rows.Count > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "JScript4", "<script language='javascript'>PageLoad();</script>");
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "JScript", "<script>alert('Code Already Exists')</script>");

            }
            else
            {


                string conString = ConfigurationSettings.AppSettings["DBConnectionDefault"];

                using (SqlConnection conn = new SqlConnection(conString))
                {
                    conn.Open();
                    SqlCommand cmd = new SqlCommand("PRC_IFSINSERTUPDATEFETCHDELETE", conn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@ACTION", "AddOREdit");
                    cmd.Parameters.AddWithValue("@IFS_Name", txtName.Text);
                    cmd.Parameters.AddWithValue("@IFS_Code", txtCode.Text);
                    cmd.Parameters.AddWithValue("@IFS_Description", txtDescription.Text);
                    cmd.Parameters.AddWithValue("@IFS_Currency", txtCurrency_hidden.Value);
                    cmd.Parameters.AddWithValue("@IFS_FaceValue", txtFaceValue.Text);
                    // A missing date is sent as an empty string. If the procedure stores it in a
                    // SQL Server datetime, that becomes 1 Jan 1900, which ShowData shows as a
                    // blank date.
                    if (txtDOInc.Value != null)
                    {
                        cmd.Parameters.AddWithValue("@IFS_DOInc", txtDOInc.Value);
                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@IFS_DOInc", "");
                    }
                    // Group and currency are sent from the hidden fields, while ShowData only
                    // fills the visible text boxes with display names.
                    cmd.Parameters.AddWithValue("@IFS_GroupCode", txtIFSGroup_hidden.Value);
                    cmd.Parameters.AddWithValue("@IFS_Units", txtUnitsIssued.Text);
                    cmd.Parameters.AddWithValue("@IFS_FundInvested", txtFundInvested.Text);
                    cmd.Parameters.AddWithValue("@IFS_CurrentValue", txtFundValue.Text);
                    cmd.Parameters.AddWithValue("@IFS_NAV", txtCurrentNAV.Text);
                    cmd.Parameters.AddWithValue("@UserId", HttpContext.Current.Session["userid"]);



                    cmd.ExecuteNonQuery();

                    // The using block would also close the connection when it disposes it; this
                    // closes it as soon as the command is done.
                    if (conn != null)
                    {
                        if (conn.State == ConnectionState.Open)
                        {
                            conn.Close();
                        }
                    }
                }
                // Three startup scripts are registered in order: rerun PageLoad, show the saved
                // message, then close the window.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "JScript3", "<script language='javascript'>PageLoad();</script>");
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "JScript", "<script>alert('Saved Succesfully')</script>");
                string strScript = "<script language='javascript'>window.close();</script>";
                ClientScript.RegisterStartupScript(this.GetType(), "PopupScript", strScript);
            }
        }
        if (Request.QueryString["id"] != "ADD")
        {
            string conString = ConfigurationSettings.AppSettings["DBConnectionDefault"];

            using (SqlConnection conn = new SqlConnection(conString))
            {
                conn.Open();
                SqlCommand cmd = new SqlCommand("PRC_IFSINSERTUPDATEFETCHDELETE", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ACTION", "AddOREdit");
                // The edit key is taken as the raw query-string text, so the procedure receives it
                // as a string.
                cmd.Parameters.AddWithValue("@IFS_ID", Request.QueryString["id"].ToString());
                cmd.Parameters.AddWithValue("@IFS_Name", txtName.Text);
                cmd.Parameters.AddWithValue("@IFS_Code", txtCode.Text);
                cmd.Parameters.AddWithValue("@IFS_Description", txtDescription.Text);
                cmd.Parameters.AddWithValue("@IFS_Currency", txtCurrency_hidden.Value);
                cmd.Parameters.AddWithValue("@IFS_FaceValue", txtFaceValue.Text);
                if (txtDOInc.Value != null)
                {
                    cmd.Parameters.AddWithValue("@IFS_DOInc", txtDOInc.Value);
                }
                else
                {
                    cmd.Parameters.AddWithValue("@IFS_DOInc", "");
                }
                cmd.Parameters.AddWithValue("@IFS_GroupCode", txtIFSGroup_hidden.Value);
                cmd.Parameters.AddWithValue("@IFS_Units", txtUnitsIssued.Text);
                cmd.Parameters.AddWithValue("@IFS_FundInvested", txtFundInvested.Text);
                cmd.Parameters.AddWithValue("@IFS_CurrentValue", txtFundValue.Text);
                cmd.Parameters.AddWithValue("@IFS_NAV", txtCurrentNAV.Text);
                cmd.Parameters.AddWithValue("@UserId", HttpContext.Current.Session["userid"]);



                // Any SQL error from the procedure propagates out of the handler, and no success
                // scripts are registered.
                cmd.ExecuteNonQuery();

                if (conn != null)
                {
                    if (conn.State == ConnectionState.Open)
                    {
                        conn.Close();
                    }
                }
            }
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "JScript3", "<script language='javascript'>PageLoad();</script>");
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "JScript", "<script>alert('Saved Succesfully')</script>");
            string strScript = "<script language='javascript'>window.close();</script>";
            ClientScript.RegisterStartupScript(this.GetType(), "PopupScript", strScript);

        }
    }   
    /// <summary>
    /// Both branches register the same script to close parent.editwin; they differ only in the
    /// script key.
    /// </summary>
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        if (Request.QueryString["formtype"] != null)
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "JScript4", "<script>parent.editwin.close();</script>");
        }
        else
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "JScript2", "<script>parent.editwin.close();</script>");
        }
    }
    

    
    protected void ASPxPageControl1_ActiveTabChanged(object source, TabControlEventArgs e)
    {
    }

    /// <summary>
    /// Fetches one row by code and formats display values in SQL. DOInc uses style 105
    /// (dd-mm-yyyy). The group column is the group name from Master_IfsGroup. Currency is the name
    /// plus the trimmed alpha code in brackets, so name "Rupee" with code " INR " gives
    /// "Rupee[INR]". Rows[0] throws if the code matches no row.
    /// </summary>
    protected void ShowData(string IFSCode)
    {
        DataTable DR_Result = oDBEngine.GetDataTable("Master_IFS", " IFS_ID,IFS_Name,IFS_Code,IFS_Description,convert(varchar(10),IFS_DOInc,105) as DOInc,IFS_FaceValue,(select IfsGroup_Name from Master_IfsGroup where IfsGroup_Code=IFS_GroupCode) as IFSGroup,(select Currency_Name+'['+ltrim(rtrim(Currency_AlphaCode))+']' from master_currency where Currency_ID=IFS_Currency) as Currency,IFS_Units,IFS_FundInvested,IFS_CurrentValue,IFS_NAV", "IFS_Code='" + IFSCode.Replace("'", "''") + "'");
        txtName.Text = DR_Result.Rows[0]["IFS_Name"].ToString();
        txtCode.Text = DR_Result.Rows[0]["IFS_Code"].ToString();
        txtDescription.Text = DR_Result.Rows[0]["IFS_Description"].ToString();
        // "01-01-1900" is treated as no date and clears the control. Any other value is parsed by
        // Convert.ToDateTime with the current culture.
        if (DR_Result.Rows[0]["DOInc"].ToString().Trim() != "01-01-1900")
        {
            txtDOInc.Value = Convert.ToDateTime(DR_Result.Rows[0]["DOInc"]);
        }
        else
        {
            txtDOInc.Value = "";
        }
        txtIFSGroup.Text = DR_Result.Rows[0]["IFSGroup"].ToString();
        txtFaceValue.Text = DR_Result.Rows[0]["IFS_FaceValue"].ToString();
        txtCurrency.Text = DR_Result.Rows[0]["Currency"].ToString();
        txtUnitsIssued.Text = DR_Result.Rows[0]["IFS_Units"].ToString();
        txtFundInvested.Text = DR_Result.Rows[0]["IFS_FundInvested"].ToString();
        txtFundValue.Text = DR_Result.Rows[0]["IFS_CurrentValue"].ToString();
        txtCurrentNAV.Text = DR_Result.Rows[0]["IFS_NAV"].ToString();
        // Once a record is loaded, units, fund invested, fund value and NAV are read-only; save
        // still sends their Text values.
        txtUnitsIssued.Enabled = false;
        txtFundInvested.Enabled = false;
        txtFundValue.Enabled = false;
        txtCurrentNAV.Enabled = false;
    }
}
