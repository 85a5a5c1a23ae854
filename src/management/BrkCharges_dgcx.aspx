<%@ Page Language="C#" AutoEventWireup="true" CodeFile="BrkCharges_dgcx.aspx.cs" Inherits="management_BrkCharges_dgcx" %>
<html>
<head runat="server">
    <title>Brokerage charges</title>
    <script type="text/javascript" src="common.js"></script>
    <script type="text/javascript">
        // Shows or hides the rows of charges by segment and by the exchange's fee list.
        function ShowRows(ids, show) {
            for (var i = 0; i < ids.length; i++) document.getElementById(ids[i]).style.display = show ? '' : 'none';
        }
        function Segmenthideshow(segment) {
            var transactionTax = segment == 'commcdx' || segment == 'cdx' || segment == 'comminx' || segment == 'commint';
            ShowRows(['trCtt'], transactionTax);
            ShowRows(['trSTT'], !transactionTax);
            ShowRows(['trRms'], false);
        }
        function SegmenShowMCXCOMM() { ShowRows(['trRms'], true); }
        function ExchageFeehideshow(v) { ShowRows(['trExchangeFee'], v == '2'); }
        function TradingFeehideshow(v) { ShowRows(['trTradingFee'], v == '2'); }
        function ClearingFeehideshow(v) { ShowRows(['trClearingFee'], v == '2'); }
        function SettlementFeehideshow(v) { ShowRows(['trSettlementFee'], v == '2'); }
        function TradeIncentivehideshow(v) { ShowRows(['trTradeIncentive'], v == '2'); }
        // A basis callback answers "basis~enabling": 1 enables the basis, 2 locks it; 0 means no rule.
        function ApplyBasis(combo, answer) {
            var part = answer.split('~');
            if (part[0] == '0') return;
            combo.SetValue(part[0]);
            combo.SetEnabled(part[1] == '1');
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <h3>Brokerage charges</h3>
        <asp:HiddenField ID="hddf1" runat="server" />
        <dxtc:ASPxPageControl ID="ASPxPageControl1" runat="server">
            <dxtc:TabPage runat="server" Name="General" Text="General">
                <a href="BrkMain_dgcx.aspx">Brokerage plans</a>
            </dxtc:TabPage>
            <dxtc:TabPage runat="server" Name="Charges" Text="Charges">
                <table>
                    <tr><th>Charge</th><th>Basis</th><th>Scheme</th></tr>
                        <tr id="trServTax">
                            <td>Service Tax</td>
                            <td>
                                <dxe:ASPxComboBox ID="ddlsevicetaxbasis" runat="server" ClientInstanceName="ddlsevicetaxbasis" OnCallback="ddlsevicetaxbasis_Callback" OnCustomJSProperties="ddlsevicetaxbasis_CustomJSProperties">
                                    <Items>
                                        <dxe:ListEditItem Text="Inclusive" Value="1" />
                                        <dxe:ListEditItem Text="Exclusive" Value="2" />
                                        <dxe:ListEditItem Text="Not Applicable" Value="3" />
                                    </Items>
                                    <ClientSideEvents EndCallback="function(s, e) { ApplyBasis(s, s.cpSerTax); }" />
                                </dxe:ASPxComboBox>
                            </td>
                            <td>
                                <dxe:ASPxComboBox ID="ddlservicetaxscheme" runat="server" DataSourceID="dsSchemes" TextField="SchemeName" ValueField="SchemeCode">
                                    <ClientSideEvents SelectedIndexChanged="function(s, e) { ddlsevicetaxbasis.PerformCallback(s.GetValue()); }" />
                                </dxe:ASPxComboBox>
                            </td>
                        </tr>
                        <tr id="trSTT">
                            <td>STT</td>
                            <td>
                                <dxe:ASPxComboBox ID="ddlsttbasis" runat="server" ClientInstanceName="ddlsttbasis" OnCallback="ddlsttbasis_Callback" OnCustomJSProperties="ddlsttbasis_CustomJSProperties">
                                    <Items>
                                        <dxe:ListEditItem Text="Inclusive" Value="1" />
                                        <dxe:ListEditItem Text="Exclusive" Value="2" />
                                        <dxe:ListEditItem Text="Not Applicable" Value="3" />
                                    </Items>
                                    <ClientSideEvents EndCallback="function(s, e) { ApplyBasis(s, s.cpSTTTax); }" />
                                </dxe:ASPxComboBox>
                            </td>
                            <td>
                                <dxe:ASPxComboBox ID="ddlsttscheme" runat="server" DataSourceID="dsSchemes" TextField="SchemeName" ValueField="SchemeCode">
                                    <ClientSideEvents SelectedIndexChanged="function(s, e) { ddlsttbasis.PerformCallback(s.GetValue()); }" />
                                </dxe:ASPxComboBox>
                            </td>
                        </tr>
                        <tr id="trStamp">
                            <td>Stamp Duty</td>
                            <td>
                                <dxe:ASPxComboBox ID="ddlstampbasis" runat="server" ClientInstanceName="ddlstampbasis" OnCallback="ddlstampbasis_Callback" OnCustomJSProperties="ddlstampbasis_CustomJSProperties">
                                    <Items>
                                        <dxe:ListEditItem Text="Inclusive" Value="1" />
                                        <dxe:ListEditItem Text="Exclusive" Value="2" />
                                        <dxe:ListEditItem Text="Not Applicable" Value="3" />
                                    </Items>
                                    <ClientSideEvents EndCallback="function(s, e) { ApplyBasis(s, s.cpSDuty); }" />
                                </dxe:ASPxComboBox>
                            </td>
                            <td>
                                <dxe:ASPxComboBox ID="ddlstampscheme" runat="server" DataSourceID="dsSchemes" TextField="SchemeName" ValueField="SchemeCode">
                                    <ClientSideEvents SelectedIndexChanged="function(s, e) { ddlstampbasis.PerformCallback(s.GetValue()); }" />
                                </dxe:ASPxComboBox>
                            </td>
                        </tr>
                        <tr id="trDemat">
                            <td>Demat Charges</td>
                            <td>
                                <dxe:ASPxComboBox ID="ddldematbasis" runat="server" ClientInstanceName="ddldematbasis" OnCallback="ddldematbasis_Callback" OnCustomJSProperties="ddldematbasis_CustomJSProperties">
                                    <Items>
                                        <dxe:ListEditItem Text="Inclusive" Value="1" />
                                        <dxe:ListEditItem Text="Exclusive" Value="2" />
                                        <dxe:ListEditItem Text="Not Applicable" Value="3" />
                                    </Items>
                                    <ClientSideEvents EndCallback="function(s, e) { ApplyBasis(s, s.cpDCharge); }" />
                                </dxe:ASPxComboBox>
                            </td>
                            <td>
                                <dxe:ASPxComboBox ID="ddldematscheme" runat="server" DataSourceID="dsSchemes" TextField="SchemeName" ValueField="SchemeCode">
                                    <ClientSideEvents SelectedIndexChanged="function(s, e) { ddldematbasis.PerformCallback(s.GetValue()); }" />
                                </dxe:ASPxComboBox>
                            </td>
                        </tr>
                        <tr id="trSebi">
                            <td>SEBI Fee</td>
                            <td>
                                <dxe:ASPxComboBox ID="ddlsebibasis" runat="server" ClientInstanceName="ddlsebibasis" OnCallback="ddlsebibasis_Callback" OnCustomJSProperties="ddlsebibasis_CustomJSProperties">
                                    <Items>
                                        <dxe:ListEditItem Text="Inclusive" Value="1" />
                                        <dxe:ListEditItem Text="Exclusive" Value="2" />
                                        <dxe:ListEditItem Text="Not Applicable" Value="3" />
                                    </Items>
                                    <ClientSideEvents EndCallback="function(s, e) { ApplyBasis(s, s.cpSebiFee); }" />
                                </dxe:ASPxComboBox>
                            </td>
                            <td>
                                <dxe:ASPxComboBox ID="ddlsebischeme" runat="server" DataSourceID="dsSchemes" TextField="SchemeName" ValueField="SchemeCode">
                                    <ClientSideEvents SelectedIndexChanged="function(s, e) { ddlsebibasis.PerformCallback(s.GetValue()); }" />
                                </dxe:ASPxComboBox>
                            </td>
                        </tr>
                        <tr id="trCtt">
                            <td>CTT</td>
                            <td>
                                <dxe:ASPxComboBox ID="ddlCttbasis" runat="server" ClientInstanceName="ddlCttbasis" OnCallback="ddlCttbasis_Callback" OnCustomJSProperties="ddlCttbasis_CustomJSProperties">
                                    <Items>
                                        <dxe:ListEditItem Text="Inclusive" Value="1" />
                                        <dxe:ListEditItem Text="Exclusive" Value="2" />
                                        <dxe:ListEditItem Text="Not Applicable" Value="3" />
                                    </Items>
                                    <ClientSideEvents EndCallback="function(s, e) { ApplyBasis(s, s.cpCttCharge); }" />
                                </dxe:ASPxComboBox>
                            </td>
                            <td>
                                <dxe:ASPxComboBox ID="ddlCttScheme" runat="server" DataSourceID="dsSchemes" TextField="SchemeName" ValueField="SchemeCode">
                                    <ClientSideEvents SelectedIndexChanged="function(s, e) { ddlCttbasis.PerformCallback(s.GetValue()); }" />
                                </dxe:ASPxComboBox>
                            </td>
                        </tr>
                        <tr id="trRms">
                            <td>RMS Fee</td>
                            <td>
                                <dxe:ASPxComboBox ID="ddlrmsbasic" runat="server" ClientInstanceName="ddlrmsbasic" OnCallback="ddlrmsbasic_Callback" OnCustomJSProperties="ddlrmsbasic_CustomJSProperties">
                                    <Items>
                                        <dxe:ListEditItem Text="Inclusive" Value="1" />
                                        <dxe:ListEditItem Text="Exclusive" Value="2" />
                                        <dxe:ListEditItem Text="Not Applicable" Value="3" />
                                    </Items>
                                    <ClientSideEvents EndCallback="function(s, e) { ApplyBasis(s, s.cprmsCharge); }" />
                                </dxe:ASPxComboBox>
                            </td>
                            <td>
                                <dxe:ASPxComboBox ID="ddlrmsScheme" runat="server" DataSourceID="dsSchemes" TextField="SchemeName" ValueField="SchemeCode">
                                    <ClientSideEvents SelectedIndexChanged="function(s, e) { ddlrmsbasic.PerformCallback(s.GetValue()); }" />
                                </dxe:ASPxComboBox>
                            </td>
                        </tr>
                        <tr id="trExchangeFee">
                            <td>Exchange Fee</td>
                            <td>
                                <dxe:ASPxComboBox ID="ddlExchangeFeebasic" runat="server" ClientInstanceName="ddlExchangeFeebasic" OnCallback="ddlExchangeFeebasic_Callback" OnCustomJSProperties="ddlExchangeFeebasic_CustomJSProperties">
                                    <Items>
                                        <dxe:ListEditItem Text="Inclusive" Value="1" />
                                        <dxe:ListEditItem Text="Exclusive" Value="2" />
                                        <dxe:ListEditItem Text="Not Applicable" Value="3" />
                                    </Items>
                                    <ClientSideEvents EndCallback="function(s, e) { ApplyBasis(s, s.cpexchangeCharge); }" />
                                </dxe:ASPxComboBox>
                            </td>
                            <td>
                                <dxe:ASPxComboBox ID="ddlExchangeFeeScheme" runat="server" DataSourceID="dsSchemes" TextField="SchemeName" ValueField="SchemeCode">
                                    <ClientSideEvents SelectedIndexChanged="function(s, e) { ddlExchangeFeebasic.PerformCallback(s.GetValue()); }" />
                                </dxe:ASPxComboBox>
                            </td>
                        </tr>
                        <tr id="trTradingFee">
                            <td>Trading Fee</td>
                            <td>
                                <dxe:ASPxComboBox ID="ddlTradingFeebasic" runat="server" ClientInstanceName="ddlTradingFeebasic" OnCallback="ddlTradingFeebasic_Callback" OnCustomJSProperties="ddlTradingFeebasic_CustomJSProperties">
                                    <Items>
                                        <dxe:ListEditItem Text="Inclusive" Value="1" />
                                        <dxe:ListEditItem Text="Exclusive" Value="2" />
                                        <dxe:ListEditItem Text="Not Applicable" Value="3" />
                                    </Items>
                                    <ClientSideEvents EndCallback="function(s, e) { ApplyBasis(s, s.cpTradingCharge); }" />
                                </dxe:ASPxComboBox>
                            </td>
                            <td>
                                <dxe:ASPxComboBox ID="ddlTradingFeeScheme" runat="server" DataSourceID="dsSchemes" TextField="SchemeName" ValueField="SchemeCode">
                                    <ClientSideEvents SelectedIndexChanged="function(s, e) { ddlTradingFeebasic.PerformCallback(s.GetValue()); }" />
                                </dxe:ASPxComboBox>
                            </td>
                        </tr>
                        <tr id="trClearingFee">
                            <td>Clearing Fee</td>
                            <td>
                                <dxe:ASPxComboBox ID="ddlClearingFeebasic" runat="server" ClientInstanceName="ddlClearingFeebasic" OnCallback="ddlClearingFeebasic_Callback" OnCustomJSProperties="ddlClearingFeebasic_CustomJSProperties">
                                    <Items>
                                        <dxe:ListEditItem Text="Inclusive" Value="1" />
                                        <dxe:ListEditItem Text="Exclusive" Value="2" />
                                        <dxe:ListEditItem Text="Not Applicable" Value="3" />
                                    </Items>
                                    <ClientSideEvents EndCallback="function(s, e) { ApplyBasis(s, s.cpClearingFee); }" />
                                </dxe:ASPxComboBox>
                            </td>
                            <td>
                                <dxe:ASPxComboBox ID="ddlClearingFeeScheme" runat="server" DataSourceID="dsSchemes" TextField="SchemeName" ValueField="SchemeCode">
                                    <ClientSideEvents SelectedIndexChanged="function(s, e) { ddlClearingFeebasic.PerformCallback(s.GetValue()); }" />
                                </dxe:ASPxComboBox>
                            </td>
                        </tr>
                        <tr id="trSettlementFee">
                            <td>Settlement Fee</td>
                            <td>
                                <dxe:ASPxComboBox ID="ddlSettlementFeebasic" runat="server" ClientInstanceName="ddlSettlementFeebasic" OnCallback="ddlSettlementFeebasic_Callback" OnCustomJSProperties="ddlSettlementFeebasic_CustomJSProperties">
                                    <Items>
                                        <dxe:ListEditItem Text="Inclusive" Value="1" />
                                        <dxe:ListEditItem Text="Exclusive" Value="2" />
                                        <dxe:ListEditItem Text="Not Applicable" Value="3" />
                                    </Items>
                                    <ClientSideEvents EndCallback="function(s, e) { ApplyBasis(s, s.cpSettlementFee); }" />
                                </dxe:ASPxComboBox>
                            </td>
                            <td>
                                <dxe:ASPxComboBox ID="ddlSettlementFeeScheme" runat="server" DataSourceID="dsSchemes" TextField="SchemeName" ValueField="SchemeCode">
                                    <ClientSideEvents SelectedIndexChanged="function(s, e) { ddlSettlementFeebasic.PerformCallback(s.GetValue()); }" />
                                </dxe:ASPxComboBox>
                            </td>
                        </tr>
                        <tr id="trTradeIncentive">
                            <td>Trade Incentive</td>
                            <td>
                                <dxe:ASPxComboBox ID="ddlTradeIncentivebasic" runat="server" ClientInstanceName="ddlTradeIncentivebasic" OnCallback="ddlTradeIncentivebasic_Callback" OnCustomJSProperties="ddlTradeIncentivebasic_CustomJSProperties">
                                    <Items>
                                        <dxe:ListEditItem Text="Inclusive" Value="1" />
                                        <dxe:ListEditItem Text="Exclusive" Value="2" />
                                        <dxe:ListEditItem Text="Not Applicable" Value="3" />
                                    </Items>
                                    <ClientSideEvents EndCallback="function(s, e) { ApplyBasis(s, s.cptradeIncentive); }" />
                                </dxe:ASPxComboBox>
                            </td>
                            <td>
                                <dxe:ASPxComboBox ID="ddlTradeIncentiveScheme" runat="server" DataSourceID="dsSchemes" TextField="SchemeName" ValueField="SchemeCode">
                                    <ClientSideEvents SelectedIndexChanged="function(s, e) { ddlTradeIncentivebasic.PerformCallback(s.GetValue()); }" />
                                </dxe:ASPxComboBox>
                            </td>
                        </tr>
                </table>
            </dxtc:TabPage>
        </dxtc:ASPxPageControl>
        <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
        <asp:SqlDataSource ID="dsSchemes" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
            SelectCommand="select ChargeGroup_Code as SchemeCode, isnull(ChargeGroup_Name,'')+'['+ChargeGroup_Code+']' as SchemeName from Master_ChargeGroup where ChargeGroup_Type='2' order by ChargeGroup_Name" />
    </form>
</body>
</html>
