using System.Data.SqlClient;

using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using DevExpress.Web;
using DevExpress.Web.ASPxEditors;
using DevExpress.Web.ASPxGridView;

public partial class management_BrkCharges_dgcx : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
 /// <summary>
 /// Comparison is case-sensitive: only exactly "Off" disables and only exactly "on" enables the
 /// General tab; any other value leaves it unchanged.
 /// </summary>
 private void TabVisibility(string onoff) {
        if (onoff == "Off") {
            // Throws NullReferenceException if no tab is named "General".
            DevExpress.Web.ASPxTabControl.TabPage myTabPage = this.ASPxPageControl1.TabPages.FindByName("General");
            myTabPage.Enabled = false;
        }
        if (onoff == "on") {
            DevExpress.Web.ASPxTabControl.TabPage myTabPage = this.ASPxPageControl1.TabPages.FindByName("General");
            myTabPage.Enabled = true;
        }
    }
}
