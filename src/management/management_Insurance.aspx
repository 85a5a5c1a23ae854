<%@ Page Language="C#" AutoEventWireup="true" CodeFile="management_Insurance.aspx.cs" Inherits="management_insurance" %>
<html>
<head runat="server">
    <title>Insurance companies</title>
    <script type="text/javascript" src="common.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <h3>Insurance companies</h3>
        <asp:Button ID="btnShowFilter" runat="server" Text="Filter" OnClick="btnSearch" />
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
        <dxwgv:ASPxGridView ID="InsuranceCompanyGrid" runat="server" ClientInstanceName="grid" DataSourceID="InsuranceDataSource"
            KeyFieldName="cnt_internalId" OnCustomCallback="InsuranceCompanyGrid_CustomCallback" OnCustomJSProperties="InsuranceCompanyGrid_CustomJSProperties"
            OnHtmlRowCreated="InsuranceCompanyGrid_HtmlRowCreated" OnHtmlEditFormCreated="InsuranceCompanyGrid_HtmlEditFormCreated">
            <Columns>
                <dxwgv:GridViewDataTextColumn FieldName="cnt_internalId" Caption="Code" />
                <dxwgv:GridViewDataTextColumn FieldName="cnt_firstName" Caption="Name" />
                <dxwgv:GridViewDataTextColumn FieldName="cnt_shortName" Caption="Short Name" />
                <dxwgv:GridViewDataTextColumn FieldName="cnt_ucc" Caption="UCC" />
                <dxwgv:GridViewDataTextColumn FieldName="cnt_status" Caption="Status" />
                <dxwgv:GridViewDataTextColumn FieldName="cnt_registrationNo" Caption="Registration No" />
                <dxwgv:GridViewDataTextColumn FieldName="cnt_PAN" Caption="PAN" />
                <dxwgv:GridViewDataTextColumn FieldName="cnt_website" Caption="Website" />
                <dxwgv:GridViewDataTextColumn FieldName="Phone" Caption="Phone" />
                <dxwgv:GridViewDataTextColumn FieldName="Email" Caption="Email" />
                <dxwgv:GridViewDataTextColumn FieldName="City" Caption="City" />
                <dxwgv:GridViewDataTextColumn FieldName="CreatedOn" Caption="Created On" />
                <dxwgv:GridViewDataTextColumn FieldName="cnt_IRDACode" Caption="IRDA Code" />
                <dxwgv:GridViewCommandColumn ShowEditButton="true" />
            </Columns>
            <Templates>
                <EditForm>
                    <dxtc:ASPxPageControl ID="pageControl" runat="server">
                        <dxtc:TabPage runat="server" Name="General" Text="General">
                            <table>
                                <tr><td>Name</td><td><asp:TextBox ID="txtName" runat="server" Text='<%# Bind("cnt_firstName") %>' /></td></tr>
                                <tr><td>Short name</td><td><asp:TextBox ID="txtShortName" runat="server" Text='<%# Bind("cnt_shortName") %>' /></td></tr>
                                <tr><td>UCC</td><td><asp:TextBox ID="txtUcc" runat="server" Text='<%# Bind("cnt_ucc") %>' /></td></tr>
                                <tr><td>Registration no</td><td><asp:TextBox ID="txtRegistrationNo" runat="server" Text='<%# Bind("cnt_registrationNo") %>' /></td></tr>
                                <tr><td>PAN</td><td><asp:TextBox ID="txtPan" runat="server" Text='<%# Bind("cnt_PAN") %>' /></td></tr>
                                <tr><td>Website</td><td><asp:TextBox ID="txtWebsite" runat="server" Text='<%# Bind("cnt_website") %>' /></td></tr>
                                <tr><td>IRDA code</td><td><asp:TextBox ID="txtIrdaCode" runat="server" Text='<%# Bind("cnt_IRDACode") %>' /></td></tr>
                            </table>
                            <dxwgv:ASPxGridViewTemplateReplacement ID="UpdateButton1" runat="server" ReplacementType="EditFormUpdateButton" />
                            <dxwgv:ASPxGridViewTemplateReplacement ID="CancelButton1" runat="server" ReplacementType="EditFormCancelButton" />
                        </dxtc:TabPage>
                        <dxtc:TabPage runat="server" Name="Address" Text="Addresses">
                            <dxwgv:ASPxGridView ID="AddressGrid" runat="server" DataSourceID="AddressDataSource" KeyFieldName="add_id"
                                OnBeforePerformDataSelect="AddressGrid_BeforePerformDataSelect" OnCellEditorInitialize="AddressGrid_CellEditorInitialize">
                                <Columns>
                                    <dxwgv:GridViewDataComboBoxColumn FieldName="Type" Caption="Type">
                                        <PropertiesComboBox>
                                            <Items>
                                                <dxe:ListEditItem Text="Registered" Value="Registered" />
                                                <dxe:ListEditItem Text="Correspondence" Value="Correspondence" />
                                            </Items>
                                        </PropertiesComboBox>
                                    </dxwgv:GridViewDataComboBoxColumn>
                                    <dxwgv:GridViewDataTextColumn FieldName="Address" Caption="Address" />
                                    <dxwgv:GridViewDataComboBoxColumn FieldName="Country" Caption="Country">
                                        <PropertiesComboBox DataSourceID="CountrySelect" TextField="cou_country" ValueField="cou_id" ClientInstanceName="cmbCountry">
                                            <ClientSideEvents SelectedIndexChanged="function(s, e) { cmbState.PerformCallback(s.GetValue()); }" />
                                        </PropertiesComboBox>
                                    </dxwgv:GridViewDataComboBoxColumn>
                                    <dxwgv:GridViewDataComboBoxColumn FieldName="State" Caption="State">
                                        <PropertiesComboBox DataSourceID="AllStates" TextField="state" ValueField="id" ClientInstanceName="cmbState">
                                            <ClientSideEvents SelectedIndexChanged="function(s, e) { cmbCity.PerformCallback(s.GetValue()); }" />
                                        </PropertiesComboBox>
                                    </dxwgv:GridViewDataComboBoxColumn>
                                    <dxwgv:GridViewDataComboBoxColumn FieldName="City" Caption="City">
                                        <PropertiesComboBox DataSourceID="AllCities" TextField="city_name" ValueField="city_id" ClientInstanceName="cmbCity" />
                                    </dxwgv:GridViewDataComboBoxColumn>
                                    <dxwgv:GridViewDataTextColumn FieldName="Pin" Caption="Pin" />
                                    <dxwgv:GridViewCommandColumn ShowEditButton="true" ShowDeleteButton="true" ShowNewButton="true" />
                                </Columns>
                            </dxwgv:ASPxGridView>
                        </dxtc:TabPage>
                        <dxtc:TabPage runat="server" Name="Documents" Text="Documents">
                            <dxwgv:ASPxGridView ID="EmployeeDocumentGrid" runat="server" KeyFieldName="Id" OnRowDeleting="EmployeeDocumentGrid_RowDeleting"
                                OnBeforePerformDataSelect="EmployeeDocumentGrid_BeforePerformDataSelect" OnCustomCallback="EmployeeDocumentGrid_CustomCallback">
                                <Columns>
                                    <dxwgv:GridViewDataTextColumn FieldName="Type" Caption="Type" />
                                    <dxwgv:GridViewDataTextColumn FieldName="FileName" Caption="File" />
                                    <dxwgv:GridViewDataTextColumn FieldName="FilePath" Caption="Location" />
                                    <dxwgv:GridViewCommandColumn ShowDeleteButton="true" />
                                </Columns>
                            </dxwgv:ASPxGridView>
                        </dxtc:TabPage>
                        <dxtc:TabPage runat="server" Name="Contact" Text="E-mails and phones">
                            <dxtc:ASPxPageControl ID="pageControl1" runat="server">
                                <dxtc:TabPage runat="server" Name="Email" Text="E-mails">
                                    <dxwgv:ASPxGridView ID="EmailGrid" runat="server" DataSourceID="EmailDataSource" KeyFieldName="eml_id"
                                        OnBeforePerformDataSelect="AddressGrid_BeforePerformDataSelect" OnRowValidating="EmailGrid_RowValidating">
                                        <Columns>
                                            <dxwgv:GridViewDataComboBoxColumn FieldName="eml_type" Caption="Type">
                                                <PropertiesComboBox>
                                                    <Items>
                                                        <dxe:ListEditItem Text="Official" Value="Official" />
                                                        <dxe:ListEditItem Text="Personal" Value="Personal" />
                                                    </Items>
                                                </PropertiesComboBox>
                                            </dxwgv:GridViewDataComboBoxColumn>
                                            <dxwgv:GridViewDataTextColumn FieldName="eml_email" Caption="E-mail" />
                                            <dxwgv:GridViewDataTextColumn FieldName="eml_ccEmail" Caption="CC E-mail" />
                                            <dxwgv:GridViewCommandColumn ShowEditButton="true" ShowDeleteButton="true" ShowNewButton="true" />
                                        </Columns>
                                    </dxwgv:ASPxGridView>
                                </dxtc:TabPage>
                                <dxtc:TabPage runat="server" Name="Phone" Text="Phones">
                                    <dxwgv:ASPxGridView ID="PhoneGrid" runat="server" DataSourceID="PhoneDataSource" KeyFieldName="phf_id"
                                        OnBeforePerformDataSelect="AddressGrid_BeforePerformDataSelect" OnRowValidating="PhoneGrid_RowValidating">
                                        <Columns>
                                            <dxwgv:GridViewDataComboBoxColumn FieldName="phf_type" Caption="Type">
                                                <PropertiesComboBox>
                                                    <Items>
                                                        <dxe:ListEditItem Text="Mobile" Value="Mobile" />
                                                        <dxe:ListEditItem Text="Office" Value="Office" />
                                                        <dxe:ListEditItem Text="Residence" Value="Residence" />
                                                    </Items>
                                                </PropertiesComboBox>
                                            </dxwgv:GridViewDataComboBoxColumn>
                                            <dxwgv:GridViewDataTextColumn FieldName="phf_phoneNumber" Caption="Number" />
                                            <dxwgv:GridViewCommandColumn ShowEditButton="true" ShowDeleteButton="true" ShowNewButton="true" />
                                        </Columns>
                                    </dxwgv:ASPxGridView>
                                </dxtc:TabPage>
                            </dxtc:ASPxPageControl>
                        </dxtc:TabPage>
                    </dxtc:ASPxPageControl>
                </EditForm>
            </Templates>
        </dxwgv:ASPxGridView>
        <dxwgv:ASPxGridViewExporter ID="exporter" runat="server" GridViewID="InsuranceCompanyGrid" />
        <asp:SqlDataSource ID="InsuranceDataSource" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
            SelectCommand="select c.cnt_internalId, c.cnt_firstName, c.cnt_shortName, c.cnt_ucc, c.cnt_status, c.cnt_registrationNo, c.cnt_PAN, c.cnt_website,
                (select min(phf_phoneNumber) from tbl_master_phonefax where phf_cntId=c.cnt_internalId) as Phone,
                (select min(eml_email) from tbl_master_email where eml_cntId=c.cnt_internalId) as Email,
                (select min(city_name) from tbl_master_address inner join tbl_master_city on city_id=add_city where add_cntId=c.cnt_internalId) as City,
                convert(varchar(11), c.cnt_CreateDate, 106) as CreatedOn, c.cnt_IRDACode
                from tbl_master_contact c where c.cnt_contactType='IC' order by c.cnt_firstName"
            UpdateCommand="update tbl_master_contact set cnt_firstName=@cnt_firstName, cnt_shortName=@cnt_shortName, cnt_ucc=@cnt_ucc, cnt_registrationNo=@cnt_registrationNo, cnt_PAN=@cnt_PAN, cnt_website=@cnt_website, cnt_IRDACode=@cnt_IRDACode where cnt_internalId=@cnt_internalId">
            <UpdateParameters>
                <asp:Parameter Name="cnt_firstName" Type="String" />
                <asp:Parameter Name="cnt_shortName" Type="String" />
                <asp:Parameter Name="cnt_ucc" Type="String" />
                <asp:Parameter Name="cnt_registrationNo" Type="String" />
                <asp:Parameter Name="cnt_PAN" Type="String" />
                <asp:Parameter Name="cnt_website" Type="String" />
                <asp:Parameter Name="cnt_IRDACode" Type="String" />
                <asp:Parameter Name="cnt_internalId" Type="String" />
            </UpdateParameters>
        </asp:SqlDataSource>
        <asp:SqlDataSource ID="AddressDataSource" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
            SelectCommand="select add_id, add_addressType as Type, add_address1 as Address, add_country as Country, add_state as State, add_city as City, add_pin as Pin from tbl_master_address where add_cntId=@cnt order by add_id"
            InsertCommand="insert into tbl_master_address (add_cntId, add_addressType, add_address1, add_country, add_state, add_city, add_pin) values (@cnt, @Type, @Address, @Country, @State, @City, @Pin)"
            UpdateCommand="update tbl_master_address set add_addressType=@Type, add_address1=@Address, add_country=@Country, add_state=@State, add_city=@City, add_pin=@Pin where add_id=@add_id"
            DeleteCommand="delete from tbl_master_address where add_id=@add_id">
            <SelectParameters><asp:SessionParameter Name="cnt" SessionField="KeyVal_InternalID" Type="String" /></SelectParameters>
            <InsertParameters>
                <asp:SessionParameter Name="cnt" SessionField="KeyVal_InternalID" Type="String" />
                <asp:Parameter Name="Type" Type="String" /><asp:Parameter Name="Address" Type="String" />
                <asp:Parameter Name="Country" Type="Int32" /><asp:Parameter Name="State" Type="Int32" /><asp:Parameter Name="City" Type="Int32" />
                <asp:Parameter Name="Pin" Type="String" />
            </InsertParameters>
            <UpdateParameters>
                <asp:Parameter Name="Type" Type="String" /><asp:Parameter Name="Address" Type="String" />
                <asp:Parameter Name="Country" Type="Int32" /><asp:Parameter Name="State" Type="Int32" /><asp:Parameter Name="City" Type="Int32" />
                <asp:Parameter Name="Pin" Type="String" /><asp:Parameter Name="add_id" Type="Int32" />
            </UpdateParameters>
            <DeleteParameters><asp:Parameter Name="add_id" Type="Int32" /></DeleteParameters>
        </asp:SqlDataSource>
        <asp:SqlDataSource ID="EmailDataSource" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
            SelectCommand="select eml_id, eml_type, eml_email, eml_ccEmail from tbl_master_email where eml_cntId=@cnt order by eml_id"
            InsertCommand="insert into tbl_master_email (eml_cntId, eml_type, eml_email, eml_ccEmail) values (@cnt, @eml_type, @eml_email, @eml_ccEmail)"
            UpdateCommand="update tbl_master_email set eml_type=@eml_type, eml_email=@eml_email, eml_ccEmail=@eml_ccEmail where eml_id=@eml_id"
            DeleteCommand="delete from tbl_master_email where eml_id=@eml_id">
            <SelectParameters><asp:SessionParameter Name="cnt" SessionField="KeyVal_InternalID" Type="String" /></SelectParameters>
            <InsertParameters>
                <asp:SessionParameter Name="cnt" SessionField="KeyVal_InternalID" Type="String" />
                <asp:Parameter Name="eml_type" Type="String" /><asp:Parameter Name="eml_email" Type="String" /><asp:Parameter Name="eml_ccEmail" Type="String" />
            </InsertParameters>
            <UpdateParameters>
                <asp:Parameter Name="eml_type" Type="String" /><asp:Parameter Name="eml_email" Type="String" /><asp:Parameter Name="eml_ccEmail" Type="String" />
                <asp:Parameter Name="eml_id" Type="Int32" />
            </UpdateParameters>
            <DeleteParameters><asp:Parameter Name="eml_id" Type="Int32" /></DeleteParameters>
        </asp:SqlDataSource>
        <asp:SqlDataSource ID="PhoneDataSource" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
            SelectCommand="select phf_id, phf_type, phf_phoneNumber from tbl_master_phonefax where phf_cntId=@cnt order by phf_id"
            InsertCommand="insert into tbl_master_phonefax (phf_cntId, phf_type, phf_phoneNumber) values (@cnt, @phf_type, @phf_phoneNumber)"
            UpdateCommand="update tbl_master_phonefax set phf_type=@phf_type, phf_phoneNumber=@phf_phoneNumber where phf_id=@phf_id"
            DeleteCommand="delete from tbl_master_phonefax where phf_id=@phf_id">
            <SelectParameters><asp:SessionParameter Name="cnt" SessionField="KeyVal_InternalID" Type="String" /></SelectParameters>
            <InsertParameters>
                <asp:SessionParameter Name="cnt" SessionField="KeyVal_InternalID" Type="String" />
                <asp:Parameter Name="phf_type" Type="String" /><asp:Parameter Name="phf_phoneNumber" Type="String" />
            </InsertParameters>
            <UpdateParameters>
                <asp:Parameter Name="phf_type" Type="String" /><asp:Parameter Name="phf_phoneNumber" Type="String" /><asp:Parameter Name="phf_id" Type="Int32" />
            </UpdateParameters>
            <DeleteParameters><asp:Parameter Name="phf_id" Type="Int32" /></DeleteParameters>
        </asp:SqlDataSource>
        <asp:SqlDataSource ID="CountrySelect" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
            SelectCommand="select cou_id, cou_country from tbl_master_country order by cou_country" />
        <asp:SqlDataSource ID="AllStates" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
            SelectCommand="select id, state from tbl_master_state order by state" />
        <asp:SqlDataSource ID="AllCities" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
            SelectCommand="select city_id, city_name from tbl_master_city order by city_name" />
        <asp:SqlDataSource ID="StateSelect" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
            SelectCommand="select id, state from tbl_master_state where countryId=@country order by state">
            <SelectParameters><asp:Parameter Name="country" Type="Int32" /></SelectParameters>
        </asp:SqlDataSource>
        <asp:SqlDataSource ID="SelectCity" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
            SelectCommand="select city_id, city_name from tbl_master_city where state_id=@state order by city_name">
            <SelectParameters><asp:Parameter Name="state" Type="Int32" /></SelectParameters>
        </asp:SqlDataSource>
    </form>
</body>
</html>
