<%@ Page Language="C#" AutoEventWireup="true" CodeFile="BrkMain_dgcx.aspx.cs" Inherits="management_BrkMain_dgcx" %>
<html>
<head runat="server">
    <title>Brokerage plans</title>
    <script type="text/javascript" src="common.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <h3>Brokerage plans</h3>
        <asp:GridView ID="gvPlans" runat="server" DataSourceID="dsPlans" AutoGenerateColumns="false">
            <Columns>
                <asp:BoundField DataField="BrokerageMain_Name" HeaderText="Plan" />
                <asp:BoundField DataField="BrokerageMain_FromDate" HeaderText="From" DataFormatString="{0:dd-MM-yyyy}" />
                <asp:HyperLinkField Text="Set up charges" DataNavigateUrlFields="BrokerageMain_ID" DataNavigateUrlFormatString="BrkCharges_dgcx.aspx?id=ADD/{0}" />
                <asp:HyperLinkField Text="Edit charges" DataNavigateUrlFields="BrokerageMain_ID" DataNavigateUrlFormatString="BrkCharges_dgcx.aspx?id={0}" />
            </Columns>
        </asp:GridView>
        <asp:SqlDataSource ID="dsPlans" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
            SelectCommand="select BrokerageMain_ID, BrokerageMain_Name, BrokerageMain_FromDate from Config_BrokerageMain where BrokerageMain_CompanyID=@company order by BrokerageMain_FromDate desc">
            <SelectParameters>
                <asp:SessionParameter Name="company" SessionField="LastCompany" />
            </SelectParameters>
        </asp:SqlDataSource>
    </form>
</body>
</html>
