<%@ Page Language="C#" AutoEventWireup="true" CodeFile="frm_TransInsuranceDetail.aspx.cs" Inherits="management_frm_TransInsuranceDetail" %>
<html>
<head runat="server">
    <title>Policy</title>
    <script type="text/javascript" src="common.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <h3>Policy</h3>
        <table>
            <tr><td>Policy no</td><td><asp:Label ID="lblPolicy" runat="server" /></td></tr>
            <tr><td>Client</td><td><asp:Label ID="lblClient" runat="server" /></td></tr>
            <tr><td>Product</td><td><asp:Label ID="lblProduct" runat="server" /></td></tr>
            <tr><td>Sum assured</td><td><asp:Label ID="lblSumAssAmnt" runat="server" /></td></tr>
        </table>
        <dxwgv:ASPxGridView ID="grdDetail" runat="server" DataSourceID="dsgrdClientbank" KeyFieldName="trn_Id"
            OnRowUpdating="grdDetail_RowUpdating" OnHtmlDataCellPrepared="grdDetail_HtmlDataCellPrepared">
            <Columns>
                <dxwgv:GridViewDataTextColumn FieldName="trn_instDate" Caption="Instalment Date" />
                <dxwgv:GridViewDataTextColumn FieldName="trn_PreminumAmt" Caption="Premium" ReadOnly="true" />
                <dxwgv:GridViewDataTextColumn FieldName="ValueDate" Caption="Value Date" />
                <dxwgv:GridViewDataComboBoxColumn FieldName="status" Caption="Status">
                    <PropertiesComboBox>
                        <Items>
                            <dxe:ListEditItem Text="Due" Value="Due" />
                            <dxe:ListEditItem Text="Paid" Value="Paid" />
                            <dxe:ListEditItem Text="Lapsed" Value="Lapsed" />
                        </Items>
                    </PropertiesComboBox>
                </dxwgv:GridViewDataComboBoxColumn>
                <dxwgv:GridViewDataTextColumn FieldName="Penalty" Caption="Penalty" />
                <dxwgv:GridViewDataTextColumn FieldName="trn_PaymentAmt" Caption="Paid Amount" />
                <dxwgv:GridViewDataTextColumn FieldName="RecDate" Caption="Received On" />
                <dxwgv:GridViewDataTextColumn FieldName="trn_PayMode" Caption="Mode" />
                <dxwgv:GridViewDataTextColumn FieldName="trn_Bank" Caption="Bank" />
                <dxwgv:GridViewDataTextColumn FieldName="trn_ChequeNo" Caption="Cheque No" />
                <dxwgv:GridViewCommandColumn ShowEditButton="true" />
            </Columns>
        </dxwgv:ASPxGridView>
        <asp:SqlDataSource ID="dsgrdClientbank" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
            SelectCommand="select trn_Id, convert(varchar(10), trn_instDate, 105) as trn_instDate, trn_PreminumAmt, convert(varchar(10), trn_ValueDate, 105) as ValueDate, trn_Status as status, trn_Penalty as Penalty, trn_PaymentAmt, convert(varchar(10), trn_payRecDate, 105) as RecDate, trn_PayMode, trn_Bank, trn_ChequeNo from tbl_trans_InsDetail where trn_ContactId=@contact and trn_TransNo=@transNo order by trn_Id">
            <SelectParameters>
                <asp:Parameter Name="contact" Type="String" />
                <asp:QueryStringParameter Name="transNo" QueryStringField="id" Type="String" />
            </SelectParameters>
        </asp:SqlDataSource>
    </form>
</body>
</html>
