<%@ Page Language="C#" AutoEventWireup="true" CodeFile="DGCX.aspx.cs" Inherits="management_TradingTax_DGCX" %>
<html>
<head runat="server">
    <title>DGCX trading fee</title>
    <script type="text/javascript" src="common.js"></script>
    <script type="text/javascript" src="picker.js"></script>
    <script type="text/javascript">
        function Show(id, show) { document.getElementById(id).style.display = show ? '' : 'none'; }
        function Page_Load() { HideAfterReload(); }
        // Rate type 1 is calculated on lots or price units; type 2 on market value or unit price,
        // with decimals, round-off, minimum and maximum.
        function OnTaxChangedFromPage(rateType) {
            Show('trCalculatedOn', rateType != '2');
            var rows = ['trCalculatedOn1', 'trDecimals', 'trRoundOff', 'trMin', 'trMax'];
            for (var i = 0; i < rows.length; i++) Show(rows[i], rateType == '2');
        }
        function HideAfterReload() {
            OnTaxChangedFromPage(document.getElementById('ddlRateType').value);
            Scrip(document.getElementById('radScripSelected').checked ? 'b' : 'a');
        }
        function Scrip(which) { Show('trProduct', which == 'b'); }
        function textValidation() {
            if (document.getElementById('TxtFeeRate').value.replace(/\s/g, '') == '') {
                alert('Enter the fee rate.');
                return false;
            }
            return true;
        }
        function ALERT(text) { alert('A rule with the same keys and start date already exists.'); }
        function winclose() {
            alert('Saved.');
            if (window.opener) window.close(); else window.location.href = '../Default.aspx';
        }
        function ProductPicked(option) { CallServer('Scrips~' + option[0] + ';' + option[1], ''); }
        function ReceiveServerData(answer) {
            document.getElementById('spnScrips').textContent = answer.split('~')[1].replace(/[0-9]+;/g, '');
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <h3>DGCX trading fee</h3>
        <asp:HiddenField ID="hdType" runat="server" />
        <table>
            <tr><td>Company</td><td><dxe:ASPxComboBox ID="ddlcmpname" runat="server" DataSourceID="dsCompany" TextField="cmp_Name" ValueField="cmp_internalId" /></td></tr>
            <tr><td>Segment</td><td><dxe:ASPxComboBox ID="ddlsegment" runat="server" DataSourceID="dsSegment" TextField="seg_name" ValueField="seg_id" /></td></tr>
            <tr>
                <td><asp:Label ID="lbl6" runat="server" Text="Charge group" /></td>
                <td><asp:TextBox ID="txtGroup" runat="server" autocomplete="off" /><asp:TextBox ID="txtGroup_hidden" runat="server" style="display:none" /></td>
            </tr>
            <tr>
                <td>Asset type</td>
                <td><asp:DropDownList ID="ddlAssetType" runat="server">
                    <asp:ListItem Text="Any" Value="ANY" /><asp:ListItem Text="Futures" Value="FUT" /><asp:ListItem Text="Options" Value="OPT" />
                </asp:DropDownList></td>
            </tr>
            <tr>
                <td>Product type</td>
                <td><asp:DropDownList ID="ddlProductType" runat="server">
                    <asp:ListItem Text="Commodity" Value="COMM" /><asp:ListItem Text="Currency" Value="CURR" /><asp:ListItem Text="Index" Value="INDEX" />
                </asp:DropDownList></td>
            </tr>
            <tr>
                <td>Scrips</td>
                <td><asp:RadioButton ID="radScripAll" runat="server" GroupName="Scrips" Text="All" Checked="true" onclick="Scrip('a')" />
                    <asp:RadioButton ID="radScripSelected" runat="server" GroupName="Scrips" Text="Selected" onclick="Scrip('b')" /></td>
            </tr>
            <tr id="trProduct">
                <td>Product</td>
                <td><asp:TextBox ID="TxtProduct" runat="server" autocomplete="off" onkeyup="CallAjax(this,'Product',event)" />
                    <asp:TextBox ID="TxtProduct_hidden" runat="server" style="display:none" /> <span id="spnScrips"></span></td>
            </tr>
            <tr>
                <td>Exchange</td>
                <td><asp:TextBox ID="TxtExchange" runat="server" autocomplete="off" onkeyup="CallAjax(this,'Exchange',event)" />
                    <asp:TextBox ID="TxtExchange_hidden" runat="server" style="display:none" /></td>
            </tr>
            <tr>
                <td>Trade type</td>
                <td><asp:DropDownList ID="DdlTradeType" runat="server">
                    <asp:ListItem Text="All" Value="0" /><asp:ListItem Text="Square-off" Value="1" /><asp:ListItem Text="Delivery" Value="2" />
                </asp:DropDownList></td>
            </tr>
            <tr>
                <td>Transaction type</td>
                <td><asp:DropDownList ID="ddlTransactionType" runat="server">
                    <asp:ListItem Text="Both" Value="0" /><asp:ListItem Text="Buy" Value="1" /><asp:ListItem Text="Sell" Value="2" />
                </asp:DropDownList></td>
            </tr>
            <tr><td>Fee rate</td><td><asp:TextBox ID="TxtFeeRate" runat="server" /></td></tr>
            <tr>
                <td>Rate type</td>
                <td><dxe:ASPxComboBox ID="ddlRateType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlRateType_SelectedIndexChanged">
                    <Items><dxe:ListEditItem Text="Flat" Value="1" /><dxe:ListEditItem Text="Percentage" Value="2" /></Items>
                </dxe:ASPxComboBox></td>
            </tr>
            <tr id="trCalculatedOn">
                <td>Calculated on</td>
                <td><asp:DropDownList ID="ddlcalculatedOn" runat="server">
                    <asp:ListItem Text="Lots" Value="1" /><asp:ListItem Text="Price Units" Value="2" />
                </asp:DropDownList></td>
            </tr>
            <tr id="trCalculatedOn1">
                <td>Calculated on</td>
                <td><asp:DropDownList ID="ddlcalculatedOn1" runat="server">
                    <asp:ListItem Text="Market-Value" Value="3" /><asp:ListItem Text="Unit-Price" Value="4" />
                </asp:DropDownList></td>
            </tr>
            <tr id="trDecimals">
                <td>Decimals</td>
                <td><asp:DropDownList ID="DdlDecimalPoint" runat="server">
                    <asp:ListItem Text="0" Value="0" /><asp:ListItem Text="1" Value="1" /><asp:ListItem Text="2" Value="2" /><asp:ListItem Text="3" Value="3" /><asp:ListItem Text="4" Value="4" />
                </asp:DropDownList></td>
            </tr>
            <tr id="trRoundOff">
                <td>Round off</td>
                <td><asp:DropDownList ID="DdlroundPattern" runat="server">
                    <asp:ListItem Text="Normal" Value="1" /><asp:ListItem Text="Higher" Value="2" /><asp:ListItem Text="Lower" Value="3" />
                </asp:DropDownList></td>
            </tr>
            <tr id="trMin"><td>Minimum per unit</td><td><asp:TextBox ID="TxtMinAmount" runat="server" /></td></tr>
            <tr id="trMax"><td>Maximum per unit</td><td><asp:TextBox ID="TxtMaxAmount" runat="server" /></td></tr>
            <tr>
                <td>Charge currency</td>
                <td><asp:TextBox ID="TxtCurrency" runat="server" autocomplete="off" onkeyup="CallAjax(this,'Currency',event)" />
                    <asp:TextBox ID="TxtCurrency_hidden" runat="server" style="display:none" /></td>
            </tr>
            <tr>
                <td>Service tax applicable</td>
                <td><asp:DropDownList ID="ddlTaxApplicable" runat="server">
                    <asp:ListItem Text="Yes" Value="1" /><asp:ListItem Text="No" Value="0" />
                </asp:DropDownList></td>
            </tr>
            <tr><td>From</td><td><dxe:ASPxDateEdit ID="dtFrom" runat="server" /></td></tr>
            <tr><td>To</td><td><dxe:ASPxDateEdit ID="dtTo" runat="server" /></td></tr>
        </table>
        <asp:Button ID="Button1" runat="server" Text="Save" OnClick="Button1_Click" />
        <asp:SqlDataSource ID="dsCompany" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
            SelectCommand="select cmp_internalId, cmp_Name from tbl_master_company order by cmp_Name" />
        <asp:SqlDataSource ID="dsSegment" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
            SelectCommand="select seg_id, seg_name from tbl_master_segment order by seg_name" />
    </form>
    <script type="text/javascript">document.getElementById('TxtProduct').onpicked = ProductPicked;</script>
</body>
</html>
