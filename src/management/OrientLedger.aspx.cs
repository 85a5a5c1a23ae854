/*
 * Imports an uploaded ledger balance file through a database stored procedure and exports the
 * returned rows to an Excel workbook. The upload is saved under a random name, then copied to a
 * second location that is passed to the procedure as @FilePath. Session values supply the user,
 * segment and company for both the lookups and the procedure parameters. Both stored copies are
 * removed in a finally block once the import and export finish.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Profile;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.IO;
using System.Web.Security;
using DevExpress.Web;
using DevExpress.Web.ASPxEditors;

public class management_Reco_OrientLedger : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected HtmlHead Head1;
    protected Label importstatus;
    protected FileUpload OFDSelectFile;
    protected Button BtnSave;
    protected HiddenField hdnPath;
    protected HiddenField hdnFileName;
    protected Panel Panelmain;
    protected HtmlForm form1;

    /// <summary>
    /// Shared by the page-access check in Page_PreInit and the company, user and date lookups in
    /// BtnGenerate_Click.
    /// </summary>
    DBEngine oDBEngine = new DBEngine(string.Empty);
    #region "Event"

    protected void Page_PreInit(object sender, EventArgs e)
    {
        // The access check runs only on the first request, so postbacks such as the generate
        // button skip it.
        if (!IsPostBack)
        {
            string PageUrl = System.Web.HttpContext.Current.Request.Url.ToString();
            oDBEngine.Call_CheckPageaccessebility(PageUrl);
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // A missing userid only queues the client SignOff script; the rest of the page still
        // loads.
        if (System.Web.HttpContext.Current.Session["userid"] == null)
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "SighOff", "<script>SignOff();</script>");

        }
        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "heightL", "<script>height();</script>");
    }

    /// <summary>
    /// Any failure along the way, including a missing session key or an empty lookup result, is
    /// caught and shown in importstatus.
    /// </summary>
    protected void BtnGenerate_Click(object sender, EventArgs e)
    {
        string SaveFilename = "";
        string SqlFilePath = "";
        try
        {
            DataTable dtResult;
            DataTable dt;
            DataTable dtCompany;
            DataTable dtUser;
            string sFilepath = "";
            string DownloadBy = null;
            string SelectFilename = Path.GetFullPath(OFDSelectFile.PostedFile.FileName);
            string CurDate = oDBEngine.GetDate(113).ToString();
            string FileName = Path.GetFileName(OFDSelectFile.PostedFile.FileName);
            hdnFileName.Value = FileName;
            // The "N" format gives 32 hex digits with no hyphens, so the stored name never reuses
            // the client's file name.
            string StoredFileName = Guid.NewGuid().ToString("N");
            // The SaveCSV setting is joined by plain concatenation, so it must end with a path
            // separator for the GUID to land inside that folder.
            SaveFilename = Server.MapPath(System.Configuration.ConfigurationManager.AppSettings["SaveCSV"].ToString() + StoredFileName);
            OFDSelectFile.PostedFile.SaveAs(SaveFilename);
            SqlFilePath = System.IO.Path.Combine(System.Configuration.ConfigurationManager.AppSettings["SaveCSVsql"], StoredFileName);
            // Passing true overwrites any existing file at the target path.
            System.IO.File.Copy(SaveFilename, SqlFilePath, true);
            System.IO.File.AppendAllText(SqlFilePath, "");
            string FinEndYear = Session["userlastsegment"].ToString();
            string ExcSegmt = System.Web.HttpContext.Current.Session["usersegid"].ToString().Trim();
            hdnPath.Value = SqlFilePath;
            importstatus.Text = "";
            // When userid is absent, no lookup or export runs and importstatus stays empty.
            if (Session["userid"] != null)
            {
                // Single quotes are doubled before the value is placed inside the quoted filter
                // text.
                dtCompany = oDBEngine.GetDataTable("tbl_master_company", "cmp_Name", " cmp_internalId='" + Session["LastCompany"].ToString().Replace("'", "''") + "'");
                dtUser = oDBEngine.GetDataTable("tbl_master_user", "user_name", " user_id='" + Session["userid"].ToString().Replace("'", "''") + "'");
                // Rows[0] throws when no user matches, which sends control to the catch block.
                DownloadBy = "Download By: " + dtUser.Rows[0][0].ToString();
                string CurDateTime = oDBEngine.GetDate(113).ToString();
                // Every colon and space is stripped so the timestamp can form part of the export
                // file name.
                string CurDateTimenew = CurDateTime.Replace(":", "");
                CurDateTimenew = CurDateTimenew.Replace(" ", "");
                string ExcFileName = "OrientReco_" + CurDateTimenew;
                sFilepath = "~/Documents/";
                // These four lines become the header block of the exported workbook.
                string[] Header = new string[4];
                Header[0] = "Download On: " + CurDateTime;
                Header[1] = DownloadBy;
                Header[2] = "File Selected : " + FileName;
                Header[3] = dtCompany.Rows[0][0].ToString();

                DataSet ds = new DataSet();
                using (SqlConnection cn = new SqlConnection(System.Configuration.ConfigurationManager.AppSettings["DBConnectionDefault"]))
                using (SqlDataAdapter adapter = new SqlDataAdapter("Import_Orient_FinBalances", cn))
                {
                    adapter.SelectCommand.Parameters.AddWithValue("@FilePath", SqlFilePath.Trim());
                    adapter.SelectCommand.Parameters.AddWithValue("@ModifyUser", Session["userid"].ToString());
                    adapter.SelectCommand.Parameters.AddWithValue("@ExcSegmt", ExcSegmt);
                    adapter.SelectCommand.Parameters.AddWithValue("@CompanyID", Session["LastCompany"].ToString());
                    adapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                    // A timeout of 0 lets the procedure run with no time limit.
                    adapter.SelectCommand.CommandTimeout = 0;
                    // Because the connection is opened here, Fill leaves it open, and the using
                    // block closes it.
                    if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();
                    }
                    ds.Reset();
                    adapter.Fill(ds);

                    // Only the first result set is exported; if the procedure returns none, this
                    // line throws.
                    dtResult = ds.Tables[0];

                    dt = dtResult.Copy();
                    dt.AcceptChanges();

                    GenericExcelExport mydownloadexcel = new GenericExcelExport();

                    if (dt.Rows.Count > 0)
                    {
                        // ColList, colSize and colHeader are read by position and each has 14
                        // entries, one per expected result column.
                        string[] ColList = { "V", "V", "V", "I",  "D", "I", "D", "I", "D", "I", "D", "I", "D", "I" };
                        string[] colSize = { "30", "30", "30", "30", "30,2", "30", "30,2", "30", "30,2", "30", "30,2", "30", "30,2", "30" };
                        string[] colHeader = { "16", "16", "16", "20", "20", "20", "20", "20", "20", "20", "20", "20","20","20" };
                        // The workbook is written under ~/Documents/ and named with the
                        // timestamped ExcFileName.
                        mydownloadexcel.ExportToExcel(ColList, colSize, colHeader, dt, Server.MapPath(sFilepath), "2007", ExcFileName, Header, null);
                    }
                    else
                    {
                        importstatus.Text = "No records found!!";
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // The exception message comes first, followed by a fixed retry prompt on its own line.
            importstatus.Text = ex.Message + "<br>";
            importstatus.Text += "Error Generating. Please try again";
        }
        finally
        {
            // Both stored copies are deleted whether the import and export succeeded or not.
            if (File.Exists(SaveFilename))
            {
                File.Delete(SaveFilename);
            }
            if (File.Exists(SqlFilePath))
            {
                File.Delete(SqlFilePath);
            }
        }
    }
    /// <summary>
    /// Casts the request's profile to DefaultProfile.
    /// </summary>
    protected DefaultProfile Profile
    {
        get
        {
            return (DefaultProfile)this.Context.Profile;
        }
    }

    /// <summary>
    /// Casts the running application instance to the site's global_asax type.
    /// </summary>
    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)this.Context.ApplicationInstance;
        }
    }
    #endregion

}
