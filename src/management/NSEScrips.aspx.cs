/*
 * Imports an uploaded NSE scrips file into the database. The file is saved under a GUID name, then
 * copied under its own name to the SaveCSVsql folder, and that path and the user ID are passed to
 * the Import_NSE_Scrips stored procedure. The first result table holds a message shown in an
 * alert. The second holds rows bound to GvMissingProducts, which the HideShowGrid script then
 * shows. PreInit checks page access on the first request, and the finally block removes both file
 * copies whatever the outcome.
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
public partial class management_Import_NSEScrips : System.Web.UI.Page
{
    #region PageLoad

    /// <summary>
    /// Has an empty connection string and is used only for the access check; BtnSave_Click replaces
    /// it with one on DBConnectionDefault.
    /// </summary>
    DBEngine oDBEngine = new DBEngine(string.Empty);
    string FilePath = "";
    protected void Page_PreInit(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            string strTest = HttpContext.Current.Request.Url.ToString();
            oDBEngine.Call_CheckPageaccessebility(strTest);
        }
    }

    /// <summary>
    /// Both helpers are created anew on each save click.
    /// </summary>
    GenericStoreProcedure oGenericStoreProcedure;
    GenericMethod oGenericMethod;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (HttpContext.Current.Session["userid"] == null)
        {
            Page.ClientScript.RegisterStartupScript(GetType(), "SighOff", "<script>SignOff();</script>");
        }
        // Registers the client PageLoad script on every request, postbacks included.
        Page.ClientScript.RegisterStartupScript(GetType(), "PageLoad", "<script>PageLoad();</script>");
    }
    #endregion
    protected void BtnSave_Click(object sender, EventArgs e)
    {
        string strFullpath = string.Empty;
        string path = string.Empty;
        oGenericMethod = new GenericMethod();
        oGenericStoreProcedure = new GenericStoreProcedure();
        try
        {
            string xtn = System.IO.Path.GetExtension(OFDSelectFile.FileName);
            string ServerPath = System.IO.Path.GetFullPath(OFDSelectFile.PostedFile.FileName);
            string SelectedFileName = System.IO.Path.GetFileName(OFDSelectFile.PostedFile.FileName);
            // The "N" GUID format gives 32 hex digits with no hyphens, so each upload gets its own
            // file name. The GUID is appended directly to the SaveCSV setting, so that setting
            // must end with a path separator.
            strFullpath = Server.MapPath(ConfigurationManager.AppSettings["SaveCSV"].ToString() + Guid.NewGuid().ToString("N"));
            OFDSelectFile.PostedFile.SaveAs(strFullpath);
            // Uses the original file name, and the Copy below passes overwrite true, so an earlier
            // file with the same name is replaced.
            path = System.IO.Path.Combine(ConfigurationManager.AppSettings["SaveCSVsql"], SelectedFileName);
            string[] InputValue = new string[3];
            System.IO.File.Copy(strFullpath, path, true);
            if (OFDSelectFile.HasFile)
            {
                oDBEngine = new DBEngine(ConfigurationManager.AppSettings["DBConnectionDefault"]);
                oGenericStoreProcedure = new GenericStoreProcedure();
                oGenericMethod = new GenericMethod();
                if (Session["userid"] != null)
                {
                    // Each parameter is one pipe-delimited string of name, database type, size,
                    // value and parameter type, for example
                    // "Module|Varchar|100|NSE_SCRIPS|RemitanceType".
                    InputValue[0] = "Module|" + GenericStoreProcedure.ParamDBType.Varchar + "|100|" + "NSE_SCRIPS|" + GenericStoreProcedure.ParamType.RemitanceType;
                    InputValue[1] = "FilePath|" + GenericStoreProcedure.ParamDBType.Varchar + "|250|" + path.Trim() + "|" + GenericStoreProcedure.ParamType.RemitanceType;
                    InputValue[2] = "ModifyUser|" + GenericStoreProcedure.ParamDBType.Varchar + "|50|" + Session["userid"].ToString() + "|" + GenericStoreProcedure.ParamType.RemitanceType;
                    DataSet dsNseScrip = oGenericStoreProcedure.Procedure_DataSet(InputValue, "Import_NSE_Scrips");
                    // Keeps the result set in ViewState, so it is serialized into the page and
                    // comes back on later postbacks.
                    ViewState["dataset"] = dsNseScrip;
                    // The setting key is the user's segment ID joined to GS_DEBUGSTATE with "~".
                    // Only a result of 1 writes the stored procedure call text to a debug file.
                    if (oGenericMethod.CallGeneric_ScalerFunction_Int("GetGlobalSettingsValue", Session["UserSegID"].ToString() + "~GS_DEBUGSTATE") == 1)
                    {
                        // A 14-digit timestamp from the database date gives a different debug file
                        // name for each second.
                        string DateString = oDBEngine.GetDate().ToString("yyyyMMddHHmmss");
                        string filepath = "../ExportFiles/ServerDebugging/Import_BerkeleyTrades" + DateString + ".txt";
                        oGenericMethod.WriteFile(oGenericStoreProcedure.PrepareExecuteSpContent(InputValue, "Import_NSE_Scrips"), filepath, false);
                    }
                    if (dsNseScrip.Tables.Count > 0)
                    {
                        if (dsNseScrip.Tables[0].Rows.Count > 0)
                        {
                            // Shows the first cell of the first result row as the import message.
                            Page.ClientScript.RegisterStartupScript(GetType(), "JScript14", "<script language='javascript'>alert('" + dsNseScrip.Tables[0].Rows[0][0].ToString() + "');</script>");
                        }
                        if (dsNseScrip.Tables[1].Rows.Count > 0)
                        {
                            GvMissingProducts.DataSource = dsNseScrip.Tables[1];
                            GvMissingProducts.DataBind();
                            Page.ClientScript.RegisterStartupScript(GetType(), "JScript17", "<script language='javascript'>HideShowGrid('1');</script>");
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // JavaScriptStringEncode escapes quotes and line breaks so the exception message stays
            // inside the alert's string literal.
            Page.ClientScript.RegisterStartupScript(GetType(), "JScriptError", "<script language='javascript'>alert('" + HttpUtility.JavaScriptStringEncode(ex.Message) + "');</script>");
        }
        finally
        {
            // Runs after success or failure. If the failure came before a path was set, the path
            // is still empty, File.Exists returns false for it, and nothing is deleted.
            if (System.IO.File.Exists(strFullpath))
            {
                System.IO.File.Delete(strFullpath);
            }
            if (System.IO.File.Exists(path))
            {
                System.IO.File.Delete(path);
            }
        }
    }
}
