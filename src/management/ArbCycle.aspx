<%@ Page Language="C#" AutoEventWireup="true" CodeFile="ArbCycle.aspx.cs" Inherits="management_ArbCycle" %>
<html>
<head runat="server">
    <title>ARB cycles</title>
    <script type="text/javascript" src="common.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <h3>ARB cycles</h3>
        <input type="button" value="Search" onclick="grid.PerformCallback('s')" />
        <input type="button" value="All" onclick="grid.PerformCallback('All')" />
        <dxe:ASPxComboBox ID="cmbExport" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbExport_SelectedIndexChanged">
            <Items>
                <dxe:ListEditItem Text="Export to" Value="0" />
                <dxe:ListEditItem Text="PDF" Value="1" />
                <dxe:ListEditItem Text="XLS" Value="2" />
                <dxe:ListEditItem Text="RTF" Value="3" />
                <dxe:ListEditItem Text="CSV" Value="4" />
            </Items>
        </dxe:ASPxComboBox>
        <dxwgv:ASPxGridView ID="GridArbCycle" runat="server" ClientInstanceName="grid" DataSourceID="ArbCycleDataSource"
            KeyFieldName="ArbCycle_ID" OnCustomCallback="GridArbCycle_CustomCallback" OnRowDeleting="GridArbCycle_RowDeleting"
            OnCustomJSProperties="GridArbCycle_CustomJSProperties">
            <Columns>
                <dxwgv:GridViewDataTextColumn FieldName="ArbCycle_FinYear" Caption="Financial Year" />
                <dxwgv:GridViewDataTextColumn FieldName="ArbCycle_StartDate" Caption="Start Date" />
                <dxwgv:GridViewDataTextColumn FieldName="ArbCycle_EndDate" Caption="End Date" />
                <dxwgv:GridViewCommandColumn ShowDeleteButton="true" />
            </Columns>
        </dxwgv:ASPxGridView>
        <asp:SqlDataSource ID="ArbCycleDataSource" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
            DeleteCommand="delete from Master_ArbCycle where ArbCycle_ID=@ArbCycle_ID">
            <DeleteParameters>
                <asp:Parameter Name="ArbCycle_ID" Type="Int32" />
            </DeleteParameters>
        </asp:SqlDataSource>
        <dxwgv:ASPxGridViewExporter ID="exporter" runat="server" GridViewID="GridArbCycle" />
    </form>
</body>
</html>
