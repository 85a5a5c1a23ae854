using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BusinessLogicLayer;
using System.Data.SqlClient;

public partial class management_BrkCharges_dgcx : System.Web.UI.Page
{
    string createdate;
    string createuser;
    string lastmodifyuser;
    string modifydate;
    string ar2;
    string ar1;
    string k2;
    string k1;
    string Segment;
    string segsplit;
    int ID;
    string val;
    string CliEna;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Returning here means only the sign-off script is registered and no segment or fee script
        // is emitted for an expired session.
        if (HttpContext.Current.Session["userid"] == null)
        {
            Page.ClientScript.RegisterStartupScript(this.GetType(), "SighOff", "<script>SignOff();</script>");
            return;
        }
        Segment = HttpContext.Current.Session["SegmentName"].ToString();
        // The order of these checks matters. The Contains("CM") test below is a substring match,
        // so the exact commodity and CDX lists must be checked before it.
        if (HttpContext.Current.Session["SegmentName"].ToString() == "MCX-COMM" || HttpContext.Current.Session["SegmentName"].ToString() == "NCDEX-COMM" || HttpContext.Current.Session["SegmentName"].ToString() == "ICEX-COMM" || HttpContext.Current.Session["SegmentName"].ToString() == "UCX-COMM" || HttpContext.Current.Session["SegmentName"].ToString() == "BSE-COMM" || HttpContext.Current.Session["SegmentName"].ToString() == "NSE-COMM")
        {
            this.segsplit = "commcdx";
        }
        else if (HttpContext.Current.Session["SegmentName"].ToString() == "NSE-CDX" || HttpContext.Current.Session["SegmentName"].ToString() == "BSE-CDX" || HttpContext.Current.Session["SegmentName"].ToString() == "MCXSX-CDX" || HttpContext.Current.Session["SegmentName"].ToString() == "USE-CDX")
        {
            this.segsplit = "cdx";
        }
        else if (HttpContext.Current.Session["SegmentName"].ToString().Contains("CM"))
        {
            this.segsplit = "cm";
        }
        else if (HttpContext.Current.Session["SegmentName"].ToString() == "NSE-FO" || HttpContext.Current.Session["SegmentName"].ToString() == "BSE-FO" || HttpContext.Current.Session["SegmentName"].ToString() == "MCXSX-FO")
        {
            this.segsplit = "cmfo";
        }
        else if (HttpContext.Current.Session["SegmentName"].ToString() == "IFSC-COMM" || HttpContext.Current.Session["SegmentName"].ToString() == "IINX-COMM")
        {
            this.segsplit = "comminx";
        }
        else
        {
            // Every segment name not matched above, including unknown ones, falls back to
            // "commint".
            this.segsplit = "commint";
        }

        // Startup scripts are not kept across postbacks, so this is registered on every request,
        // not only the first load.
        Page.ClientScript.RegisterStartupScript(this.GetType(), "Segment", "<script>Segmenthideshow('" + segsplit + "');</script>");
        if (HttpContext.Current.Session["SegmentName"].ToString() == "MCX-COMM")
        {
            // MCX-COMM already received the "commcdx" script above. This adds a second script
            // registered after it, so it runs afterwards on the client.
            Page.ClientScript.RegisterStartupScript(this.GetType(), "SegmentMCX", "<script>SegmenShowMCXCOMM();</script>");
        }
        // A new page instance is created for each request, so createuser is set only while
        // handling the first load.
        if (!IsPostBack)
        {
            createuser = HttpContext.Current.Session["userid"].ToString();
            ShowForm();
        }
        // This throws if ExchangeSegmentID is missing or not numeric.
        int ExSegId = Convert.ToInt32(Session["ExchangeSegmentID"].ToString());
        switch (ExSegId)
        {
            case 10:
            case 18:
            case 21:
            case 22:
            case 23:
            case 25:
            case 26:
            case 27:
            case 29:
            case 30:
            case 31:
            case 32:
            case 33:
            case 34:
            case 35:
            case 36:
            case 37:
            case 38:
            case 39:
            case 40:
            case 41:
            case 42:
            case 43:
            case 44:
            case 45:
            case 46:
            case 47:
            case 48:
            case 49:
            case 52:
            case 53:
            case 54:
            case 55:
            case 56:
                // The segment IDs listed above pass 2 to every fee section script, and all other
                // IDs pass 1. Both branches use the same keys, so only one set is registered per
                // request.
                Page.ClientScript.RegisterStartupScript(this.GetType(), "ExchageFee", "<script>ExchageFeehideshow('" + 2 + "');</script>");
                Page.ClientScript.RegisterStartupScript(this.GetType(), "TradingFee", "<script>TradingFeehideshow('" + 2 + "');</script>");
                Page.ClientScript.RegisterStartupScript(this.GetType(), "ClearingFee", "<script>ClearingFeehideshow('" + 2 + "');</script>");
                Page.ClientScript.RegisterStartupScript(this.GetType(), "SettlementFee", "<script>SettlementFeehideshow('" + 2 + "');</script>");
                Page.ClientScript.RegisterStartupScript(this.GetType(), "TradeIncentive", "<script>TradeIncentivehideshow('" + 2 + "');</script>");
                break;
            default:
                Page.ClientScript.RegisterStartupScript(this.GetType(), "ExchageFee", "<script>ExchageFeehideshow('" + 1 + "');</script>");
                Page.ClientScript.RegisterStartupScript(this.GetType(), "TradingFee", "<script>TradingFeehideshow('" + 1 + "');</script>");
                Page.ClientScript.RegisterStartupScript(this.GetType(), "ClearingFee", "<script>ClearingFeehideshow('" + 1 + "');</script>");
                Page.ClientScript.RegisterStartupScript(this.GetType(), "SettlementFee", "<script>SettlementFeehideshow('" + 1 + "');</script>");
                Page.ClientScript.RegisterStartupScript(this.GetType(), "TradeIncentive", "<script>TradeIncentivehideshow('" + 1 + "');</script>");
                break;

        }
    }
}
