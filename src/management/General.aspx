<%@ Page Language="C#" AutoEventWireup="true" CodeFile="General.aspx.cs" Inherits="management_IFS_General" %>
<html>
<head runat="server">
    <title>IFS</title>
    <script type="text/javascript" src="common.js"></script>
    <script type="text/javascript" src="picker.js"></script>
    <script type="text/javascript">
        function PageLoad() { }
        // Opened on its own, the page has no parent window to close: cancel goes back to the menu.
        var editwin = { close: function () { window.location.href = '../Default.aspx'; } };
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <h3>IFS</h3>
        <dxtc:ASPxPageControl ID="ASPxPageControl1" runat="server">
            <dxtc:TabPage runat="server" Name="General" Text="General">
                <table>
                    <tr><td>Name</td><td><asp:TextBox ID="txtName" runat="server" /></td></tr>
                    <tr><td>Code</td><td><asp:TextBox ID="txtCode" runat="server" /></td></tr>
                    <tr><td>Description</td><td><asp:TextBox ID="txtDescription" runat="server" /></td></tr>
                    <tr><td>Currency</td><td><asp:TextBox ID="txtCurrency" runat="server" autocomplete="off" /><asp:HiddenField ID="txtCurrency_hidden" runat="server" /></td></tr>
                    <tr><td>Face value</td><td><asp:TextBox ID="txtFaceValue" runat="server" /></td></tr>
                    <tr><td>Date of incorporation</td><td><dxe:ASPxDateEdit ID="txtDOInc" runat="server" /></td></tr>
                    <tr><td>IFS group</td><td><asp:TextBox ID="txtIFSGroup" runat="server" autocomplete="off" /><asp:HiddenField ID="txtIFSGroup_hidden" runat="server" /></td></tr>
                    <tr><td>Units issued</td><td><asp:TextBox ID="txtUnitsIssued" runat="server" /></td></tr>
                    <tr><td>Fund invested</td><td><asp:TextBox ID="txtFundInvested" runat="server" /></td></tr>
                    <tr><td>Fund value</td><td><asp:TextBox ID="txtFundValue" runat="server" /></td></tr>
                    <tr><td>Current NAV</td><td><asp:TextBox ID="txtCurrentNAV" runat="server" /></td></tr>
                </table>
            </dxtc:TabPage>
            <dxtc:TabPage runat="server" Name="TradingEntities" Text="Trading Entities">
                The IFS's trading entities.
            </dxtc:TabPage>
            <dxtc:TabPage runat="server" Name="FundManagers" Text="Fund Managers">
                The IFS's fund managers.
            </dxtc:TabPage>
        </dxtc:ASPxPageControl>
        <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
        <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
    </form>
</body>
</html>
