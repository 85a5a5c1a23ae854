/*
 * Imports an uploaded file through the stored procedure Import_NSECM_MG02. BtnSave_Click saves the
 * upload under a random name in the SaveCSV folder and copies it, under its original name, to the
 * SaveCSVsql folder. It then passes company, segment, user and that copy's path as parallel
 * name/type/value arrays, and deletes both files in finally. btnYes_Click runs the same import
 * when a file with the original name already sits in SaveCSV; the confirmation row trYesNo is
 * hidden again on every load.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Configuration;
using System.Data.SqlClient;
using System.IO;

public partial class management_frm_ImportMG02 : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Parallel arrays: slot i holds a parameter's name, its type code ("V" or "I" here) and its
    /// value for SQLProcedures.SelectProcedureArr. Each import fills slots 0 to 3.
    /// </summary>
    public string[] InputName = new string[20];
    public string[] InputType = new string[20];
    public string[] InputValue = new string[20];

    public string[] InputName1 = new string[20];
    public string[] InputType1 = new string[20];
    public string[] InputValue1 = new string[20];
    DataTable dt1 = new DataTable();
    FileInfo FIICXCSV;
    private String path;
    private String path1;
    private String FileName;
    private String s;
    private String time;
    private String cannotParse;
    private string FilePath = "";
    /// <summary>
    /// Used here only for the page-access check in Page_PreInit.
    /// </summary>
    DBEngine oDBEngine = new DBEngine(string.Empty);
    protected void Page_PreInit(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            string url = HttpContext.Current.Request.Url.ToString();
            // Checks access once, on the first request, against the full request URL.
            oDBEngine.Call_CheckPageaccessebility(url);
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // Only registers the client SignOff call; the rest of Page_Load still runs.
        if (HttpContext.Current.Session["userid"] == null)
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "SighOff", "<script>SignOff();</script>");
        }
        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "heightL", "<script>height();</script>");

        trYesNo.Visible = false;
        if (!IsPostBack)
        {
            // A missing segment or blank company makes the parent page run URL().
            if (HttpContext.Current.Session["usersegid"] == null || HttpContext.Current.Session["LastCompany"].ToString().Trim() == "")
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "PageScript", "<script language='javascript'>parent.URL();</script>");
            }
        }
    }
    protected void BtnSave_Click(object sender, EventArgs e)
    {
        String filepath = string.Empty;
        try
        {
            // A zero-length upload, including no file chosen, only shows the blank-file alert.
            if (MarketStatsSelectFile.FileContent.Length != 0)
            {
                path = string.Empty;
                path1 = string.Empty;
                FileName = string.Empty;
                s = string.Empty;
                time = string.Empty;
                cannotParse = string.Empty;
                                // Keeps only the file-name part, whatever path the browser sent,
                                // and stores it in hdfname for btnYes_Click.
                                FilePath = System.IO.Path.GetFullPath(MarketStatsSelectFile.PostedFile.FileName);
                FileName = System.IO.Path.GetFileName(FilePath);
                hdfname.Value = FileName;


                // The "N" format gives 32 hex digits with no hyphens, so separate uploads get
                // separate temporary files. The GUID is appended directly to the SaveCSV setting,
                // so that setting must end with a path separator.
                filepath = Server.MapPath(ConfigurationSettings.AppSettings["SaveCSV"].ToString() + Guid.NewGuid().ToString("N"));

                MarketStatsSelectFile.PostedFile.SaveAs(filepath);

                
                // The copy under the original name in SaveCSVsql is the path the procedure
                // receives as FilePath; overwrite is true, so an older file of that name is
                // replaced.
                path = Path.Combine(ConfigurationSettings.AppSettings["SaveCSVsql"], FileName);

                FIICXCSV = new FileInfo(filepath);
                File.Copy(filepath, path, true);

                ClearArray();

                                InputName[0] = "COMPANY_ID";
                InputName[1] = "SegmentId";
                InputName[2] = "ModifyUser";
                InputName[3] = "FilePath";

                InputType[0] = "V";
                InputType[1] = "I";
                InputType[2] = "I";
                InputType[3] = "V";

                InputValue[0] = HttpContext.Current.Session["LastCompany"].ToString().Trim();
                InputValue[1] = HttpContext.Current.Session["usersegid"].ToString().Trim();
                InputValue[2] = Session["userid"].ToString();
                InputValue[3] = path.Trim();


                // Runs the import with company as "V", and segment and user as "I". The success
                // alert is registered only if this call returns without throwing.
                SQLProcedures.SelectProcedureArr("[Import_NSECM_MG02]", InputName, InputType, InputValue);
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "PageScript", "<script language='javascript'>alert('File Imported Successfully!');</script>");

            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "PageScript", "<script language='javascript'>alert('Selected File Cannot Be Blank!');</script>");
            }
        }
        catch (Exception Ex)
        {
            // JavaScriptStringEncode escapes quotes and line breaks, so the message stays inside
            // the alert string.
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "JScriptError", "<script language='javascript'>alert('" + HttpUtility.JavaScriptStringEncode(Ex.Message) + "');</script>");
        }
        finally
        {
            // Both copies are deleted whether the import succeeded or failed; File.Exists is false
            // for an empty or null path, so nothing is deleted if saving never happened.
            if (System.IO.File.Exists(filepath))
            {
                System.IO.File.Delete(filepath);
            }
            if (System.IO.File.Exists(path))
            {
                System.IO.File.Delete(path);
            }
        }
    }
    /// <summary>
    /// Resets the parameter arrays before each import refills them.
    /// </summary>
    public void ClearArray()
    {
        Array.Clear(InputName, 0, InputName.Length - 1);
        Array.Clear(InputType, 0, InputType.Length - 1);
        Array.Clear(InputValue, 0, InputValue.Length - 1);
    }
    protected void btnYes_Click(object sender, EventArgs e)
    {
        // Runs only if a file with the remembered name exists in SaveCSV. It deletes that file,
        // saves the upload again under its original name, and repeats the import. This path has no
        // finally, so it does not delete the copies it makes.
        FileName = Path.GetFileName(hdfname.Value);

        if (File.Exists(Server.MapPath(ConfigurationSettings.AppSettings["SaveCSV"].ToString() + FileName)) == true)
        {
            File.Delete(Server.MapPath(ConfigurationSettings.AppSettings["SaveCSV"].ToString() + FileName));
            trYesNo.Visible = false;
            path = string.Empty;
            path1 = string.Empty;
            FileName = string.Empty;
            s = string.Empty;
            time = string.Empty;
            cannotParse = string.Empty;

            
            FileName = Path.GetFileName(hdfname.Value);

            String filepath = Server.MapPath(ConfigurationSettings.AppSettings["SaveCSV"].ToString() + FileName);

            MarketStatsSelectFile.PostedFile.SaveAs(filepath);

            
            path = Path.Combine(ConfigurationSettings.AppSettings["SaveCSVsql"], FileName);

            FIICXCSV = new FileInfo(filepath);
            File.Copy(filepath, path, true);

            ClearArray();

                        InputName[0] = "COMPANY_ID";
            InputName[1] = "SegmentId";
            InputName[2] = "ModifyUser";
            InputName[3] = "FilePath";

            InputType[0] = "V";
            InputType[1] = "I";
            InputType[2] = "I";
            InputType[3] = "V";

            InputValue[0] = HttpContext.Current.Session["LastCompany"].ToString().Trim();
            InputValue[1] = HttpContext.Current.Session["usersegid"].ToString().Trim();
            InputValue[2] = Session["userid"].ToString();
            InputValue[3] = path.Trim();


            SQLProcedures.SelectProcedureArr("[Import_NSECM_MG02]", InputName, InputType, InputValue);

            trYesNo.Visible = false;
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "PageScript", "<script language='javascript'>alert('Import Successfully!');</script>");
        }
    }
    protected void btnNo_Click(object sender, EventArgs e)
    {
        trYesNo.Visible = false;
    }
}
