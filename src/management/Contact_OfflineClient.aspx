<%@ Page Language="C#" AutoEventWireup="true" CodeFile="Contact_OfflineClient.aspx.cs" Inherits="management_Contact_OfflineClient" %>
<html>
<head runat="server">
    <title>NSDL offline clients</title>
    <script type="text/javascript" src="common.js"></script>
    <script type="text/javascript">
        // The filter boxes show their caption until the user types in them.
        function Caption(box, caption, focused) {
            if (focused && box.value == caption) box.value = '';
            if (!focused && box.value == '') box.value = caption;
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <h3>NSDL offline clients</h3>
        <asp:TextBox ID="txtName" runat="server" Text="Short Name" onfocus="Caption(this,'Short Name',true)" onblur="Caption(this,'Short Name',false)" />
        <asp:TextBox ID="txtAcCategory" runat="server" Text="Account Category" onfocus="Caption(this,'Account Category',true)" onblur="Caption(this,'Account Category',false)" />
        <asp:TextBox ID="txtBranchName" runat="server" Text="Branch Name" onfocus="Caption(this,'Branch Name',true)" onblur="Caption(this,'Branch Name',false)" />
        <asp:TextBox ID="txtBeneficiary" runat="server" Text="Beneficiary Type / SubType" onfocus="Caption(this,'Beneficiary Type / SubType',true)" onblur="Caption(this,'Beneficiary Type / SubType',false)" />
        <input type="button" value="Search" onclick="grid.PerformCallback('s')" />
        <input type="button" value="All" onclick="grid.PerformCallback('All')" />
        <asp:Button ID="btnAddNew" runat="server" Text="Add new" OnClick="addnew" />
        <dxe:ASPxComboBox ID="cmbExport" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbExport_SelectedIndexChanged">
            <Items>
                <dxe:ListEditItem Text="Export to" Value="0" />
                <dxe:ListEditItem Text="PDF" Value="1" />
                <dxe:ListEditItem Text="XLS" Value="2" />
                <dxe:ListEditItem Text="RTF" Value="3" />
                <dxe:ListEditItem Text="CSV" Value="4" />
            </Items>
        </dxe:ASPxComboBox>
        <dxwgv:ASPxGridView ID="OfflineClientGrid" runat="server" ClientInstanceName="grid" DataSourceID="OfflineClientDataSource"
            KeyFieldName="Id" OnCustomCallback="OfflineClientGrid_CustomCallback" OnRowDeleting="OfflineClientGrid_RowDeleting">
            <Columns>
                <dxwgv:GridViewDataTextColumn FieldName="ShortName" Caption="Short Name" />
                <dxwgv:GridViewDataTextColumn FieldName="AccountCategory" Caption="Account Category" />
                <dxwgv:GridViewDataTextColumn FieldName="BranchID" Caption="Branch" />
                <dxwgv:GridViewDataTextColumn FieldName="BeneficiaryTypeSubtype" Caption="Beneficiary Type / SubType" />
                <dxwgv:GridViewDataTextColumn FieldName="Status" Caption="Status" />
                <dxwgv:GridViewCommandColumn ShowDeleteButton="true" />
            </Columns>
            <Templates>
                <EditForm>
                    <dxtc:ASPxPageControl ID="ASPxPageControl1" runat="server">
                        <dxtc:TabPage runat="server" Name="General" Text="General">
                            Status: <asp:Label ID="lblStatus" runat="server" Text='<%# Eval("Status") %>' />
                        </dxtc:TabPage>
                        <dxtc:TabPage runat="server" Name="Account" Text="Account">
                            <table>
                                <tr><td>Short name</td><td><asp:TextBox ID="txtShortName" runat="server" Text='<%# Bind("NsdlOfflineAccount_ShortName") %>' /></td></tr>
                                <tr><td>Account category</td><td><asp:DropDownList ID="ddlCategory" runat="server" SelectedValue='<%# Bind("NsdlOfflineAccount_AccountCategory") %>'>
                                    <asp:ListItem Text="House Account" Value="01" />
                                    <asp:ListItem Text="Non House Account" Value="02" />
                                    <asp:ListItem Text="Clearing Member Account" Value="03" />
                                </asp:DropDownList></td></tr>
                                <tr><td>Branch</td><td><asp:DropDownList ID="ddlBranch" runat="server" DataSourceID="dsBranch" DataTextField="branch_description"
                                    DataValueField="branch_id" SelectedValue='<%# Bind("NsdlOfflineAccount_BranchID") %>' /></td></tr>
                                <tr><td>Beneficiary type / subtype</td><td><asp:DropDownList ID="ddlBeneficiary" runat="server" DataSourceID="dsBeneficiary"
                                    DataTextField="Nsdlstaticdata_Description" DataValueField="Code" SelectedValue='<%# Bind("Beneficiary") %>' /></td></tr>
                            </table>
                        </dxtc:TabPage>
                    </dxtc:ASPxPageControl>
                    <dxwgv:ASPxGridViewTemplateReplacement ID="UpdateButton" runat="server" ReplacementType="EditFormUpdateButton" />
                    <dxwgv:ASPxGridViewTemplateReplacement ID="CancelButton" runat="server" ReplacementType="EditFormCancelButton" />
                </EditForm>
            </Templates>
        </dxwgv:ASPxGridView>
        <asp:SqlDataSource ID="OfflineClientDataSource" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
            InsertCommand="insert into Trans_NSDLOfflineAccount (NsdlOfflineAccount_ShortName, NsdlOfflineAccount_AccountCategory, NsdlOfflineAccount_BranchID, NsdlOfflineAccount_BeneficiaryType, NsdlOfflineAccount_BeneficiarySubType) values (@NsdlOfflineAccount_ShortName, @NsdlOfflineAccount_AccountCategory, @NsdlOfflineAccount_BranchID, left(@Beneficiary, 2), right(@Beneficiary, 2))">
            <InsertParameters>
                <asp:Parameter Name="NsdlOfflineAccount_ShortName" Type="String" />
                <asp:Parameter Name="NsdlOfflineAccount_AccountCategory" Type="String" />
                <asp:Parameter Name="NsdlOfflineAccount_BranchID" Type="String" />
                <asp:Parameter Name="Beneficiary" Type="String" />
            </InsertParameters>
        </asp:SqlDataSource>
        <asp:SqlDataSource ID="dsBranch" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
            SelectCommand="select branch_id, branch_description from tbl_master_branch order by branch_description" />
        <asp:SqlDataSource ID="dsBeneficiary" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
            SelectCommand="select nsdlstaticdata_TypeCode + nsdlstaticdata_SubTypeCode as Code, Nsdlstaticdata_Description from master_nsdlstaticdatacode order by Nsdlstaticdata_Description" />
        <dxwgv:ASPxGridViewExporter ID="exporter" runat="server" GridViewID="OfflineClientGrid" />
    </form>
</body>
</html>
