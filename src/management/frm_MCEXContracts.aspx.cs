/*
 * Imports an uploaded MCX contracts file through the Import_MCXContracts procedure. A non-empty
 * upload is saved under a unique name, then copied under the client's file name to the SaveCSVsql
 * folder, which is the path handed to the procedure. Parameters travel as three parallel arrays of
 * names, type codes and values. A success or error alert is registered, and both copies are
 * deleted in finally.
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
using System.IO;
using System.Data.SqlClient;
using System.Net.Mail;


public partial class frm_MCEXContracts : System.Web.UI.Page
{
    #region Variables
    /// <summary>
    /// Slot i of InputName, InputType and InputValue together describe one procedure parameter.
    /// </summary>
    public string[] InputName = new string[20];
    public string[] InputType = new string[20];
    public string[] InputValue = new string[20];

    public string[] InputName1 = new string[20];
    public string[] InputType1 = new string[20];
    public string[] InputValue1 = new string[20];
    private FileInfo FIICXCSV;
    private string TableName;
    private DataTable dt1 = new DataTable();
    private string t1;
    private FileInfo securitytxt;
    private string[] lineSplit;
    private string BenAccountNumber;
    private string dpId;
    private string date;
    private string isin;
    private string settlementId;
    private DBEngine oDBEngine = new DBEngine(string.Empty);

    #endregion
    private string path;
    private string path1;
    private string FileName;

    private string s;
    private string pathHolding;
    private string pathRemat;
    private string time;
    private string cannotParse;

    #region PageEvents
    /// <summary>
    /// The page access check runs only on the initial request.
    /// </summary>
    protected void Page_PreInit(object sender, System.EventArgs e)
    {
        if (!IsPostBack)
        {
            string PageUrl = HttpContext.Current.Request.Url.ToString();
            oDBEngine.Call_CheckPageaccessebility(PageUrl);
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        if (HttpContext.Current.Session["userid"] == null)
        {
            Page.ClientScript.RegisterStartupScript(GetType(), "SighOff", "<script>SignOff();</script>");
        }
        // height() is registered on every request, after any sign-off script.
        Page.ClientScript.RegisterStartupScript(GetType(), "heightL", "<script>height();</script>");        
    }

    protected void BtnSave_Click(object sender, EventArgs e)
    {
        string serverFile = string.Empty;
        try
        {
            // A missing or zero-byte upload gets the blank-file alert. The return still passes
            // through finally, where File.Exists is false for the empty serverFile.
            if (MCXSelectFile.FileContent.Length != 0)
            {
                // These fields are reset so values left by earlier work in this page instance are
                // not reused.
                path = string.Empty;
                path1 = string.Empty;
                FileName = string.Empty;
                s = string.Empty;
                time = string.Empty;
                cannotParse = string.Empty;

                string pathEx = Path.GetFullPath(MCXSelectFile.PostedFile.FileName);
                FileName = Path.GetFileName(MCXSelectFile.PostedFile.FileName);
                serverFile = Server.MapPath(System.Configuration.ConfigurationManager.AppSettings["SaveCSV"].ToString() + Guid.NewGuid().ToString("N"));

                MCXSelectFile.PostedFile.SaveAs(serverFile);

                // SaveCSVsql plus the client file name forms the path the procedure reads. Copying
                // with overwrite replaces any existing file of that name.
                path = System.IO.Path.Combine(System.Configuration.ConfigurationManager.AppSettings["SaveCSVsql"], FileName);

                FIICXCSV = new FileInfo(serverFile);

                System.IO.File.Copy(serverFile, path, true);

                ClearArray();


                // Three parameters fill slots 0 to 2. ModifyUser takes type code "I" and the
                // others take "V".
                InputName[0] = "Module";
                InputName[2] = "ModifyUser";                
                InputName[1] = "FilePath";

                InputType[0] = "V";
                InputType[2] = "I";                
                InputType[1] = "V";
               
                InputValue[0] = "InsertMCXCSV";
                // A null session user throws here, and the catch turns the exception into an
                // alert.
                InputValue[2] = Session["userid"].ToString();                
                InputValue[1] = path.Trim();

                SQLProcedures.SelectProcedureArr("[Import_MCXContracts]", InputName, InputType, InputValue);

                // The success alert is reached only if the procedure call returned without
                // throwing.
                Page.ClientScript.RegisterStartupScript(GetType(), "PageScript", "<script language='javascript'>alert('File Imported Successfully!');</script>");

            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "PageScript", "<script language='javascript'>alert('Selected File Cannot Be Blank!');</script>");
                return;
            }
        }
        catch (Exception ex)
        {
            Page.ClientScript.RegisterStartupScript(GetType(), "JScriptError", "<script language='javascript'>alert('" + HttpUtility.JavaScriptStringEncode(ex.Message) + "');</script>");
        }
        finally
        {
            if (File.Exists(serverFile))
            {
                File.Delete(serverFile);
            }
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
    }
    /// <summary>
    /// Nulls the leading entries of each parameter array before BtnSave_Click fills the slots it
    /// needs.
    /// </summary>
    public void ClearArray()
    {
        Array.Clear(InputName, 0, InputName.Length - 1);
        Array.Clear(InputType, 0, InputType.Length - 1);
        Array.Clear(InputValue, 0, InputValue.Length - 1);
    }
    #endregion
}
