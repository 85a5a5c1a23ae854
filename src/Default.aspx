<%@ Page Language="C#" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="System.Data.SqlClient" %>
<%@ Import Namespace="System.Security.Cryptography" %>
<script runat="server">
    // The start page: signs a user in from tbl_master_user, fills the session values the pages
    // read, and lists every page.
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
        string hash = BitConverter.ToString(SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(txtPassword.Text))).Replace("-", "").ToLowerInvariant();
        SqlCommand cmd = new SqlCommand(@"select u.user_id, u.user_company, u.user_lastsegment, s.seg_name, s.seg_exchangeSegmentId,
              (select ce.exch_internalId from tbl_master_companyExchange ce inner join tbl_master_exchange x on x.exh_cntId=ce.exch_exchId
                where ce.exch_compId=u.user_company and x.exh_shortName + '-' + ce.exch_segmentId=s.seg_name) as segid
            from tbl_master_user u inner join tbl_master_segment s on s.seg_id=u.user_lastsegment
            where u.user_loginId=@login and u.user_password=@password");
        cmd.Parameters.AddWithValue("@login", txtLogin.Text.Trim());
        cmd.Parameters.AddWithValue("@password", hash);
        DataTable user = new DataTable();
        using (SqlConnection con = new SqlConnection(ConfigurationManager.AppSettings["DBConnectionDefault"]))
        {
            cmd.Connection = con;
            new SqlDataAdapter(cmd).Fill(user);
        }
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
        Session["usersegid"] = row["segid"].ToString();
        Session["serverdate"] = new DBEngine(string.Empty).GetDate();
        pnlLogin.Visible = false;
    }
</script>
<html>
<head><title>Back office</title></head>
<body>
<form id="form1" runat="server">
    <asp:Panel ID="pnlLogin" runat="server">
        <h2>Sign in</h2>
        Login id <asp:TextBox ID="txtLogin" runat="server" />
        Password <asp:TextBox ID="txtPassword" runat="server" TextMode="Password" />
        <asp:Button ID="btnLogin" runat="server" Text="Sign in" OnClick="btnLogin_Click" />
        <asp:Label ID="lblMessage" runat="server" ForeColor="Red" />
    </asp:Panel>
</form>
<% if (Session["userid"] != null) { %>
        <h2>Menu</h2>
        <ul>
            <li><a href="management/ARBMClosingRates.aspx">Import ARBM closing rates</a></li>
            <li><a href="management/Import_CDSLMarginPledge.aspx">Import CDSL margin pledge instructions</a></li>
            <li><a href="management/NSEScrips.aspx">Import NSE scrips</a></li>
            <li><a href="management/frm_ImportMG02.aspx">Import NSE CM MG02 file</a></li>
            <li><a href="management/frm_MCEXContracts.aspx">Import MCX contracts</a></li>
            <li><a href="management/OrientLedger.aspx">Orient ledger reconciliation</a></li>
            <li><a href="management/frmImportNsdlClients.aspx">Import NSDL POA files</a></li>
            <li><a href="management/ArbCycle.aspx">ARB cycles</a></li>
            <li><a href="management/Contact_OfflineClient.aspx?requesttype=customer">NSDL offline clients</a></li>
            <li><a href="management/BrkMain_dgcx.aspx">Brokerage plans and charges</a></li>
            <li><a href="management/management_Insurance.aspx">Insurance companies</a></li>
            <li>DGCX trading fee rule: <a href="management/DGCX.aspx?id=ADD">add</a>
                <form method="get" action="management/DGCX.aspx" style="display:inline">id <input name="id" size="6" /> <input type="submit" value="Edit" /></form></li>
            <li>IFS: <a href="management/General.aspx?id=ADD">add</a>
                <form method="get" action="management/General.aspx" style="display:inline">id <input name="id" size="6" /> <input type="submit" value="Edit" /></form></li>
            <li>Insurance policy
                <form method="get" action="management/frm_TransInsuranceDetail.aspx" style="display:inline">transaction no <input name="id" size="10" /> <input type="submit" value="Open" /></form></li>
        </ul>
        <a href="Default.aspx?signoff=1">Sign off</a>
<% } %>
</body>
</html>
