<%@ Page Language="C#" AutoEventWireup="true" CodeFile="frmImportNsdlClients.aspx.cs" Inherits="management_frmImportNsdlClients" %>
<html>
<head runat="server">
    <title>Import NSDL POA files</title>
    <script type="text/javascript" src="common.js"></script>
    <script type="text/javascript">
        function Page_Load() { document.getElementById('FileUpload1').focus(); }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <h3>Import NSDL POA files</h3>
        <table>
            <tr>
                <td>File</td>
                <td><asp:DropDownList ID="ddlVersion" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlVersion_SelectedIndexChanged">
                    <asp:ListItem Text="Select" Value="0" />
                    <asp:ListItem Text="POA holder" Value="1" />
                    <asp:ListItem Text="Corporate POA" Value="2" />
                    <asp:ListItem Text="POA mapping" Value="3" />
                </asp:DropDownList></td>
            </tr>
            <tr><td>Sample file name</td><td><asp:Label ID="lblMsg" runat="server" /></td></tr>
            <tr>
                <td><asp:FileUpload ID="FileUpload1" runat="server" /></td>
                <td id="tdSignature" runat="server" visible="false"><asp:CheckBox ID="CheckBox1" runat="server" Text="Update signatures" /></td>
            </tr>
        </table>
        <asp:Button ID="btnImport" runat="server" Text="Import" OnClick="btnImport_Click" />
        <br />
        <asp:Label ID="lblImportStatus" runat="server" />
    </form>
</body>
</html>
