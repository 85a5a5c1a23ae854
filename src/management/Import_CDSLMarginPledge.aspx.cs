/*
 * Imports an uploaded CDSL margin pledge file through a stored procedure and shows the result on
 * the page. The upload is first saved under a unique name in the SaveCSV folder, then copied into
 * the SaveCSVsql folder under the file name the browser sent. That copy's path, with module, user
 * and segment, goes to Import_CDSLMarginPledgeInstructions. The first result table becomes an
 * alert, and the second fills a grid. Both copies are deleted in finally, whatever the outcome.
 */
using System;
using System.Data;
using System.Configuration;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DevExpress.Web.ASPxClasses;

public partial class management_Import_CDSLMarginPledge : System.Web.UI.Page
{
    private string FilePath = "";
    DBEngine oDBEngine = new DBEngine(string.Empty);
    GenericStoreProcedure oGenericStoreProcedure;
    GenericMethod oGenericMethod;
   
    /// <summary>
    /// The access check runs only on the first request, before controls are built; postbacks skip
    /// it.
    /// </summary>
    protected void Page_PreInit(object sender, System.EventArgs e)
    {
        if (!IsPostBack)
        {
            string PageUrl = HttpContext.Current.Request.Url.ToString();
            oDBEngine.Call_CheckPageaccessebility(PageUrl);
        }
    }
    /// <summary>
    /// A missing session user triggers the client SignOff call, while PageLoad is registered on
    /// every request.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (HttpContext.Current.Session["userid"] == null)
        {
            Page.ClientScript.RegisterStartupScript(GetType(), "SighOff", "<script>SignOff();</script>");
        }
        Page.ClientScript.RegisterStartupScript(GetType(), "PageLoad", "<script>PageLoad();</script>");
    }

    protected void BtnSave_Click(object sender, EventArgs e)
    {
        oGenericMethod = new GenericMethod();
        oGenericStoreProcedure = new GenericStoreProcedure();
        string s = string.Empty;
        string path = string.Empty;
        try
        {
            string fileExtension;
            fileExtension = System.IO.Path.GetExtension(OFDSelectFile.FileName);
            string pathEx = System.IO.Path.GetFullPath(OFDSelectFile.PostedFile.FileName);
            string fileName = System.IO.Path.GetFileName(OFDSelectFile.PostedFile.FileName);
            // Guid "N" gives 32 hex digits without hyphens, so concurrent uploads get distinct
            // temp files. The setting is joined by plain concatenation, so it must end with a
            // separator for the file to land inside that folder.
            s = Server.MapPath(System.Configuration.ConfigurationManager.AppSettings["SaveCSV"].ToString() + Guid.NewGuid().ToString("N"));

            OFDSelectFile.PostedFile.SaveAs(s);
            // Because the copy overwrites, a second upload with the same client file name replaces
            // the first until finally removes it.
            path = System.IO.Path.Combine(System.Configuration.ConfigurationManager.AppSettings["SaveCSVsql"], fileName);
            string[] InputValue = new string[4];
            System.IO.File.Copy(s, path, true);

            if (OFDSelectFile.HasFile)
            {
                oDBEngine = new DBEngine(ConfigurationManager.AppSettings["DBConnectionDefault"]);
                oGenericStoreProcedure = new GenericStoreProcedure();
                oGenericMethod = new GenericMethod();

              
                // Each entry is a pipe-delimited descriptor of name, db type, size, value and
                // direction, for example "FilePath|Varchar|250|<path>|NotOutput". Without a
                // session user the procedure is not called.
                if (Session["userid"] != null)
                {
                    InputValue[0] = "Module|" + GenericStoreProcedure.ParamDBType.Varchar + "|100|MarginPledge|" + GenericStoreProcedure.ParamType.NotOutput;
                    InputValue[1] = "FilePath|" + GenericStoreProcedure.ParamDBType.Varchar + "|250|" + path.Trim() + "|" + GenericStoreProcedure.ParamType.NotOutput;
                    InputValue[2] = "ModifyUser|" + GenericStoreProcedure.ParamDBType.Varchar + "|50|" + Session["userid"].ToString() + "|" + GenericStoreProcedure.ParamType.NotOutput; 
                    InputValue[3] = "SegmentID|" + GenericStoreProcedure.ParamDBType.Varchar + "|50|"+Session["UserSegID"].ToString()+"|" + GenericStoreProcedure.ParamType.NotOutput; 
                    DataSet ds = oGenericStoreProcedure.Procedure_DataSet(InputValue, "Import_CDSLMarginPledgeInstructions");
                    // Storing the DataSet in view state keeps it across postbacks.
                    ViewState["dataset"] = ds;
                    // The setting key is the segment id joined to GS_DEBUGSTATE by "~", for
                    // example "5~GS_DEBUGSTATE". A result of 1 writes the procedure call text to a
                    // debug file.
                    if (oGenericMethod.CallGeneric_ScalerFunction_Int("GetGlobalSettingsValue", Session["UserSegID"].ToString() + "~" + "GS_DEBUGSTATE") == 1)
                    {
                        // The database clock gives a 14-digit stamp that keeps each debug file
                        // name distinct per second.
                        string currentDate = oDBEngine.GetDate().ToString("yyyyMMddHHmmss");
                        string path2 = "../ExportFiles/ServerDebugging/Import_EDF_Trades" + currentDate + ".txt";
                        oGenericMethod.WriteFile(oGenericStoreProcedure.PrepareExecuteSpContent(InputValue, "Import_CDSLMarginPledgeInstructions"), path2, false);
                    }

                    if (ds.Tables.Count > 0)
                    {
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            // The first cell of the first table is the message shown to the user.
                            Page.ClientScript.RegisterStartupScript(GetType(), "JScript14", "<script language='javascript'>alert('" + ds.Tables[0].Rows[0][0].ToString() + "');</script>");
                        }
                        if (ds.Tables[1].Rows.Count > 0)
                        {
                            // Rows in the second table are bound to the grid, and
                            // HideShowGrid('1') makes the grid visible.
                            GvMissingProducts.DataSource = ds.Tables[1];
                            GvMissingProducts.DataBind();
                            Page.ClientScript.RegisterStartupScript(GetType(), "JScript17", "<script language='javascript'>HideShowGrid('1');</script>");
                        }
                    }



                }
            }





        }

        catch (Exception ex)
        {
            // JavaScriptStringEncode escapes quotes and line breaks, so the message cannot end the
            // alert's string literal early.
            Page.ClientScript.RegisterStartupScript(GetType(), "JScriptError", "<script language='javascript'>alert('" + HttpUtility.JavaScriptStringEncode(ex.Message) + "');</script>");
        }
        finally
        {
            // The Exists checks cover a failure before a copy was written; File.Exists returns
            // false for an empty path.
            if (File.Exists(s))
            {
                File.Delete(s);
            }


            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
    }
   

   
}
