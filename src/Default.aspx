<%@ Page Language="C#" AutoEventWireup="true" CodeFile="Default.aspx.cs" Inherits="_Default" %>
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
