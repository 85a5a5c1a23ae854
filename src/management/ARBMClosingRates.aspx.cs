/*
 * Imports closing rates from an uploaded file through a stored procedure and shows the outcome on
 * the page. Page_PreInit runs a page-access check on the first request, and Page_Load queues
 * client scripts that sign the user off when there is no session user and run the page's own
 * start-up script. BtnSave_Click saves the upload under a unique temporary name, copies it under
 * its original name to a folder named in configuration, and passes that path to
 * Import_ARBMCloseRates. It then shows the procedure's message and any rows it returns in a grid.
 * Both file copies are deleted when the click finishes, whether it succeeded or failed.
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
using System.Web.Services;
using System.Web.Script.Services;
using DevExpress.Web.ASPxGridView;
using System.Reflection;


public partial class management_frm_ARBMClosingRates : System.Web.UI.Page
{
     
    string FilePath = "";
    /// <summary>
    /// Built with an empty connection string for the access check in Page_PreInit; BtnSave_Click
    /// replaces it with one built from the DBConnectionDefault setting.
    /// </summary>
    DBEngine oDBEngine = new DBEngine(string.Empty);
    /// <summary>
    /// Created fresh on each save click rather than at page construction.
    /// </summary>
    GenericStoreProcedure oGenericStoreProcedure;
    GenericMethod oGenericMethod;

    #region Page Events

    protected void Page_PreInit(object sender, EventArgs e)
    {
        // Postbacks skip the access check, so it runs once per first visit to the page.
        if (!IsPostBack)
        {
            string PageUrl = HttpContext.Current.Request.Url.ToString();
            oDBEngine.Call_CheckPageaccessebility(PageUrl);
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Only queues the client-side sign-off; the server code goes on and still queues PageLoad
        // below.
        if (HttpContext.Current.Session["userid"] == null)
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "SighOff", "<script>SignOff();</script>");
        }
        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "PageLoad", "<script>PageLoad();</script>");
        
    }

    #endregion

    #region Button Events

    protected void BtnSave_Click(object sender, EventArgs e)
    {
        string CSVFilepath = string.Empty;
        String destFile = string.Empty;
        oGenericMethod = new GenericMethod();
        oGenericStoreProcedure = new GenericStoreProcedure();
        try
        {


            string Extension = System.IO.Path.GetExtension(this.OFDSelectFile.FileName);
            string fileLocation = System.IO.Path.GetFullPath(this.OFDSelectFile.PostedFile.FileName);
            // Only the name part is kept, so the destination copy keeps the uploaded file's
            // original name.
            String fileName = System.IO.Path.GetFileName(OFDSelectFile.PostedFile.FileName);

            // The GUID in "N" format is 32 hex digits with no hyphens, which gives each upload its
            // own temporary file name with no extension.
            CSVFilepath = Server.MapPath(ConfigurationManager.AppSettings["SaveCSV"].ToString() + Guid.NewGuid().ToString("N"));
            OFDSelectFile.PostedFile.SaveAs(CSVFilepath);

            // This setting is combined as it is, without MapPath, so it must already be a full
            // path that the database server can read.
            destFile = System.IO.Path.Combine(ConfigurationManager.AppSettings["SaveCSVsql"], fileName);

            var InputValue = new string[3];
            // Overwrite is on, so an earlier file with the same name in that folder is replaced.
            System.IO.File.Copy(CSVFilepath, destFile, true);

            if (OFDSelectFile.HasFile)
            {
                oDBEngine = new DBEngine(ConfigurationManager.AppSettings["DBConnectionDefault"]);
                oGenericStoreProcedure = new GenericStoreProcedure();
                oGenericMethod = new GenericMethod();

                if (Session["userid"] != null)
                {
                    // Each parameter is one pipe-delimited string in the form
                    // name|type|size|value|kind, which GenericStoreProcedure reads.
                    InputValue[0] = "Module|"
                            + GenericStoreProcedure.ParamDBType.Varchar + "|" + 100
                            + "|ARBMClosingRates|" + GenericStoreProcedure.ParamType.Value;

                    InputValue[1] = "FilePath|" + GenericStoreProcedure.ParamDBType.Varchar + "|" + 250
                            + "|" + destFile.Trim() + "|" + GenericStoreProcedure.ParamType.Value;

                    InputValue[2] = "ModifyUser|" + GenericStoreProcedure.ParamDBType.Varchar + "|50|"
                            + Session["userid"].ToString() + "|" + GenericStoreProcedure.ParamType.Value;

                    // Set the datasource of grid view
                    DataSet DataSet_ARBMClosingRates = oGenericStoreProcedure.Procedure_DataSet(InputValue, "Import_ARBMCloseRates");
                    // Keeping the result in ViewState carries it with the page across postbacks.
                    ViewState["dataset"] = DataSet_ARBMClosingRates;

                    // The lookup key is the user's segment joined to GS_DEBUGSTATE by "~"; a
                    // result of 1 writes the procedure call text to a file named with a 14-digit
                    // timestamp.
                    if ((oGenericMethod.CallGeneric_ScalerFunction_Int("GetGlobalSettingsValue", Session["UserSegID"].ToString() + "~GS_DEBUGSTATE") == 1))
                    {
                        string DateString = oDBEngine.GetDate().ToString("yyyyMMddHHmmss");

                        string filepath = "../ExportFiles/ServerDebugging/Import_EDF_Trades" + DateString + ".txt";
                        oGenericMethod.WriteFile(oGenericStoreProcedure.PrepareExecuteSpContent(InputValue, "Import_ARBMCloseRates"), filepath, false);
                    }

                    // The first table's first cell holds the message to show, and rows in the
                    // second table are bound to GvMissingProducts, which HideShowGrid('1') then
                    // reveals.
                    if (DataSet_ARBMClosingRates.Tables.Count > 0)
                    {
                        if (DataSet_ARBMClosingRates.Tables[0].Rows.Count > 0)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "JScript14", "<script language='javascript'>alert('" + DataSet_ARBMClosingRates.Tables[0].Rows[0][0].ToString() + "');</script>");
                        }
                        if (DataSet_ARBMClosingRates.Tables[1].Rows.Count > 0)
                        {
                            GvMissingProducts.DataSource = DataSet_ARBMClosingRates.Tables[1];
                            GvMissingProducts.DataBind();
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "JScript17", "<script language='javascript'>HideShowGrid('1');</script>");
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // The message is encoded for JavaScript so quotes or line breaks in it cannot end the
            // alert string early.
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "JScriptError", "<script language='javascript'>alert('" + HttpUtility.JavaScriptStringEncode(ex.Message) + "');</script>");
        }
        finally
        {
            // Check for the CSV file.        
            if (System.IO.File.Exists(CSVFilepath))
            {
                System.IO.File.Delete(CSVFilepath);
            }
            // Check for the CSV file in SQL Path.
            if (System.IO.File.Exists(destFile))
            {
                System.IO.File.Delete(destFile);
            }
        }
    
    }
    #endregion
}
