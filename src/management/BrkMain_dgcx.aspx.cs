using System;
using System.Web;

/// <summary>
/// The start of the brokerage charge setup: lists the session company's brokerage plans, each
/// linked to its charges in add or edit mode. The charge page's save comes back here with KeyVal1.
/// </summary>
public partial class management_BrkMain_dgcx : System.Web.UI.Page
{
    DBEngine oDBEngine = new DBEngine(string.Empty);

    protected void Page_PreInit(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            oDBEngine.Call_CheckPageaccessebility(HttpContext.Current.Request.Url.ToString());
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (HttpContext.Current.Session["userid"] == null)
        {
            Page.ClientScript.RegisterStartupScript(GetType(), "SighOff", "<script>SignOff();</script>");
            return;
        }
        Session["KeyVal1"] = Session["LastCompany"];
    }
}
