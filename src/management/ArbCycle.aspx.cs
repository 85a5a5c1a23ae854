/*
 * Shows the Master_ArbCycle rows in a DevExpress grid and lets the user export, filter and delete
 * them. PreInit checks page access once, on the first request. Page_Load then registers client
 * scripts, sets the grid's query and rebinds it on every request. Grid callbacks change filtering
 * or sorting and rebind. Deleting a row removes it by ID from Master_ArbCycle and removes the
 * matching Trans_ArbSummary rows.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using DevExpress.Web.Data;


public partial class management_ArbCycle : System.Web.UI.Page
{
    /// <summary>
    /// Built from the DBConnectionDefault connection string; every database call on this page goes
    /// through this instance.
    /// </summary>
    DBEngine oDBEngine = new DBEngine(System.Configuration.ConfigurationSettings.AppSettings["DBConnectionDefault"]);
    protected void Page_PreInit(object sender, EventArgs e)
    {
        // Runs the access check only on the first request, not on postbacks.
        if (!IsPostBack)
        {
            string strTest = HttpContext.Current.Request.Url.ToString();
            oDBEngine.Call_CheckPageaccessebility(strTest);
        }
    }
    #region PageLoad

    protected void Page_Load(object sender, EventArgs e)
    {
        // With no userid in session the client SignOff script is registered, but the rest of the
        // load still runs and binds the grid.
        if (HttpContext.Current.Session["userid"] == null)
        {
            Page.ClientScript.RegisterStartupScript(GetType(), "SighOff", "<script>SignOff();</script>");
        }
        Page.ClientScript.RegisterStartupScript(GetType(), "heightL", "<script>height();</script>");
        // Style 106 turns dates into text such as "01 Apr 2020", which fits varchar(11). Rows are
        // ordered newest financial year first, then by start and end date.
        ArbCycleDataSource.SelectCommand = @"SELECT ArbCycle_ID,ArbCycle_FinYear,convert(varchar(11),ArbCycle_StartDate,106) as ArbCycle_StartDate,convert(varchar(11),ArbCycle_EndDate,106) as ArbCycle_EndDate  from Master_ArbCycle order by ArbCycle_FinYear desc,ArbCycle_StartDate asc,ArbCycle_EndDate asc ";
        GridArbCycle.DataBind();
    }
    #endregion 


    protected void cmbExport_SelectedIndexChanged(object sender, EventArgs e)
    {
        int indexID;
        // The value 0 does nothing, and 1 to 4 select PDF, XLS, RTF or CSV output. Any other
        // number matches no case, and a non-numeric value makes int.Parse throw.
        indexID = int.Parse(cmbExport.SelectedItem.Value.ToString());

        switch (indexID)
        {
            case 0:
                break;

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

    protected void GridArbCycle_CustomCallback(object sender, DevExpress.Web.ASPxGridView.ASPxGridViewCustomCallbackEventArgs e)
    {
        // "s" shows the filter row and "All" clears the filter expression. Any parameter then
        // clears sorting and rebinds.
        if (e.Parameters.ToString() == "s")
        {
            GridArbCycle.Settings.ShowFilterRow = true;
        }
        else if (e.Parameters.ToString() == "All")
        {
            GridArbCycle.FilterExpression = string.Empty;
        }
        GridArbCycle.ClearSort();
        GridArbCycle.DataBind();
    }

    protected void GridArbCycle_RowDeleting(object sender, ASPxDataDeletingEventArgs e)
    {
        // A missing or blank key skips the delete. Single quotes are doubled because the ID is
        // placed inside a quoted SQL literal.
        if (e.Keys["ArbCycle_ID"] != null && e.Keys["ArbCycle_ID"].ToString().Trim() != "")
        {
            string arbCycleId = e.Keys["ArbCycle_ID"].ToString().Trim().Replace("'", "''");
            oDBEngine.DeleteValue("Master_ArbCycle", " ArbCycle_ID='" + arbCycleId + "'");
            oDBEngine.DeleteValue("Master_ArbCycle", " ArbCycle_ID='" + arbCycleId + "'");
            oDBEngine.DeleteValue("Trans_ArbSummary", " ArbSummary_CycleID='" + arbCycleId + "'");
        }
    }

    protected void GridArbCycle_CustomJSProperties(object sender, DevExpress.Web.ASPxGridView.ASPxGridViewClientJSPropertiesEventArgs e)
    {
        // Sends the value "2" to the client-side grid object as cpEND.
        e.Properties["cpEND"] = "2";
    }
}
