<%@ Page Language="C#" AutoEventWireup="true" CodeFile="frm_MCEXContracts.aspx.cs" Inherits="frm_MCEXContracts" %>
<html>
<head runat="server">
    <title>Import MCX contracts</title>
    <script type="text/javascript" src="common.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <h3>Import MCX contracts</h3>
        <asp:FileUpload ID="MCXSelectFile" runat="server" />
        <asp:Button ID="BtnSave" runat="server" Text="Import" OnClick="BtnSave_Click" />
    </form>
</body>
</html>
