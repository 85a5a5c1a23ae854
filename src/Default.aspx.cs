/*
 * Signs users in and clears their sessions. A "signoff" query value abandons the session, and the
 * sign-in panel shows only while no userid is in the session. On sign-in, the password's SHA-256
 * hash is matched together with the login id; a match fills the session values, and no match shows
 * a message.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// The start page: signs a user in from tbl_master_user, fills the session values the pages read,
/// and lists every page.
/// </summary>
public partial class _Default : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request.QueryString["signoff"] != null)
        {
            Session.Abandon();
            Session.Clear();
        }
        pnlLogin.Visible = Session["userid"] == null;
    }

    protected void btnLogin_Click(object sender, EventArgs e)
    {
        // The stored password must be the lowercase hex of the UTF-8 text's SHA-256 hash, 64
        // characters with no dashes.
        string hash = BitConverter.ToString(SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(txtPassword.Text))).Replace("-", "").ToLowerInvariant();
        // The inner join means a user whose last segment has no segment row cannot sign in. segid
        // is the company's exchange internal id whose exchange short name, a hyphen and its
        // segment id together equal seg_name; if more than one row matches, the query fails.
        SqlCommand cmd = new SqlCommand(@"select u.user_id, u.user_company, u.user_lastsegment, s.seg_name, s.seg_exchangeSegmentId,
              (select ce.exch_internalId from tbl_master_companyExchange ce inner join tbl_master_exchange x on x.exh_cntId=ce.exch_exchId
                where ce.exch_compId=u.user_company and x.exh_shortName + '-' + ce.exch_segmentId=s.seg_name) as segid
            from tbl_master_user u inner join tbl_master_segment s on s.seg_id=u.user_lastsegment
            where u.user_loginId=@login and u.user_password=@password");
        cmd.Parameters.AddWithValue("@login", txtLogin.Text.Trim());
        cmd.Parameters.AddWithValue("@password", hash);
        DataTable user = new DBEngine(string.Empty).Fill(cmd);
        if (user.Rows.Count == 0)
        {
            lblMessage.Text = "Invalid login id or password.";
            return;
        }
        DataRow row = user.Rows[0];
        Session["userid"] = row["user_id"].ToString();
        Session["LastCompany"] = row["user_company"].ToString();
        Session["userlastsegment"] = row["user_lastsegment"].ToString();
        Session["SegmentName"] = row["seg_name"].ToString();
        Session["ExchangeSegmentID"] = row["seg_exchangeSegmentId"].ToString();
        // When no exchange matches, segid is DBNull, which stores an empty string here.
        Session["usersegid"] = row["segid"].ToString();
        Session["serverdate"] = new DBEngine(string.Empty).GetDate();
        pnlLogin.Visible = false;
    }
}
