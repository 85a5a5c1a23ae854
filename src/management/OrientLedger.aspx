<%@ Page Language="C#" AutoEventWireup="true" Src="OrientLedger.aspx.cs" Inherits="management_Reco_OrientLedger" %>
<html>
<head id="Head1" runat="server">
    <title>Orient ledger reconciliation</title>
    <script type="text/javascript" src="common.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Panel ID="Panelmain" runat="server">
            <h3>Orient ledger reconciliation</h3>
            <asp:FileUpload ID="OFDSelectFile" runat="server" />
            <asp:Button ID="BtnSave" runat="server" Text="Generate" OnClick="BtnGenerate_Click" />
            <br />
            <asp:Label ID="importstatus" runat="server" ForeColor="Red" />
            <asp:HiddenField ID="hdnPath" runat="server" />
            <asp:HiddenField ID="hdnFileName" runat="server" />
        </asp:Panel>
    </form>
</body>
</html>
