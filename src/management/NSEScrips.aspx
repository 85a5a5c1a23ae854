<%@ Page Language="C#" AutoEventWireup="true" CodeFile="NSEScrips.aspx.cs" Inherits="management_Import_NSEScrips" %>
<html>
<head runat="server">
    <title>Import NSE scrips</title>
    <script type="text/javascript" src="common.js"></script>
    <script type="text/javascript" src="import.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <h3>Import NSE scrips</h3>
        <asp:FileUpload ID="OFDSelectFile" runat="server" />
        <asp:Button ID="BtnSave" runat="server" Text="Save" OnClick="BtnSave_Click" />
        <div id="divMissing">
            <h4>Rows that matched nothing</h4>
            <asp:GridView ID="GvMissingProducts" runat="server" />
        </div>
    </form>
</body>
</html>
