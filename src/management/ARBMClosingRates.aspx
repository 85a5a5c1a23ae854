<%@ Page Language="C#" AutoEventWireup="true" CodeFile="ARBMClosingRates.aspx.cs" Inherits="management_frm_ARBMClosingRates" %>
<html>
<head runat="server">
    <title>Import ARBM closing rates</title>
    <script type="text/javascript" src="common.js"></script>
    <script type="text/javascript" src="import.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <h3>Import ARBM closing rates</h3>
        <asp:FileUpload ID="OFDSelectFile" runat="server" />
        <asp:Button ID="BtnSave" runat="server" Text="Save" OnClick="BtnSave_Click" />
        <div id="divMissing">
            <h4>Rows that matched nothing</h4>
            <asp:GridView ID="GvMissingProducts" runat="server" />
        </div>
    </form>
</body>
</html>
