/*
 * Covers two pages: the insurance company list, whose edit form holds address, email, phone and
 * document grids, and the instalment grid of an insurance policy. InsuranceTests seeds a company
 * contact and opens its edit form through the list grid's EDIT command. It then sends commands to
 * the inner grids, whose controls are named with the Edit prefix plus the grid name. PolicyTests
 * seeds a policy with one instalment, puts that row into edit through grdDetail and posts UPDATE
 * with cell values E0 to E9. It then checks the formatted row and the stored columns.
 */
using System.Text.Json;

public class InsuranceTests
{
    const string Page = "management/management_Insurance.aspx";
    /// <summary>
    /// Prefix of the controls inside the company grid's edit form; a nested grid's name, and then
    /// its cell index, are appended to it.
    /// </summary>
    const string Edit = "InsuranceCompanyGrid$EF$";

    static void NewCompany(string id, string name)
    {
        // Inserts the company as a contact of type IC, with its id also used as short name and a
        // fixed IRDA code.
        Site.Scalar("INSERT INTO tbl_master_contact (cnt_internalId, cnt_contactType, cnt_firstName, cnt_shortName, cnt_status, cnt_IRDACode) " +
            "VALUES ($1, 'IC', $2, $1, 'Active', 'IRDA-1')", id, name);
    }

    /// <summary>Signs in and opens the company's edit form.</summary>
    static async Task<Site> EditCompany(string id, string login = "admin")
    {
        // admin signs in with password admin; any other login uses pw.
        var site = await Site.SignIn(login, login == "admin" ? "admin" : "pw");
        await site.Get(Page);
        // The list grid's EDIT command with the contact id opens the company in edit mode.
        await site.Post(new() { ["__EVENTTARGET"] = "InsuranceCompanyGrid", ["__EVENTARGUMENT"] = "EDIT|" + id });
        return site;
    }

    static Task<string> Command(Site site, string grid, string command, Dictionary<string, string> fields = null)
    {
        // A missing dictionary is replaced with a new one; a passed dictionary is filled in place
        // with the event fields.
        fields ??= new();
        // The event target is the nested grid inside the edit form, so the command reaches that
        // grid and not the list grid.
        fields["__EVENTTARGET"] = Edit + grid;
        fields["__EVENTARGUMENT"] = command;
        return site.Post(fields);
    }

    [Fact]
    public async Task The_IRDA_code_column_shows_only_to_segment_3_users_and_stays_hidden_across_postbacks()
    {
        NewCompany("IC0000001", "Life Assurance Co");
        var site = await Site.SignIn();
        await site.Get(Page);
        Assert.Contains("<td>IC0000001</td><td>Life Assurance Co</td>", site.Html);
        // The default user sees no IRDA column, and the page's client properties carry cpEND as 2.
        Assert.DoesNotContain("IRDA Code", site.Html);
        Assert.Contains("\"cpEND\":\"2\"", site.Html);
        // The column must stay hidden after a filter postback, after an edit followed by cancel,
        // and in the CSV export.
        await site.Post(new() { ["btnShowFilter"] = "Filter" });
        Assert.DoesNotContain("IRDA Code", site.Html);
        await site.Post(new() { ["__EVENTTARGET"] = "InsuranceCompanyGrid", ["__EVENTARGUMENT"] = "EDIT|IC0000001" });
        await site.Post(new() { ["__EVENTTARGET"] = "InsuranceCompanyGrid", ["__EVENTARGUMENT"] = "CANCEL" });
        Assert.DoesNotContain("IRDA Code", site.Html);
        await site.Post(new() { ["cmbExport"] = "4" });
        Assert.Contains("\"Life Assurance Co\"", site.Html);
        Assert.DoesNotContain("IRDA", site.Html);

        // A segment 3 user with full rights on the page is the case where the column shows.
        Site.Scalar("INSERT INTO tbl_master_segment (seg_id, seg_name, seg_exchangeSegmentId) VALUES (3, 'NSE-CDX', 3) ON CONFLICT DO NOTHING");
        Site.NewUser("seg3", 3, "management_Insurance.aspx", "All");
        site = await Site.SignIn("seg3", "pw");
        await site.Get(Page);
        Assert.Contains("IRDA Code", site.Html);
    }

    [Fact]
    public async Task A_user_who_may_only_view_gets_no_update_button()
    {
        NewCompany("IC0000005", "Travel Insurance Co");
        // The viewer has only View rights on the page, in segment 1.
        Site.NewUser("viewer", 1, "management_Insurance.aspx", "View");
        var site = await EditCompany("IC0000005", "viewer");
        Assert.Contains("Travel Insurance Co", site.Html);
        // The UPDATE command appears HTML-encoded in the link script, which is why the quotes are
        // written as &#39;.
        Assert.DoesNotContain("InsuranceCompanyGrid&#39;,&#39;UPDATE", site.Html);
    }

    [Fact]
    public async Task An_address_is_saved_with_the_state_and_city_its_callbacks_list()
    {
        NewCompany("IC0000002", "General Insurance Co");
        var site = await EditCompany("IC0000002");
        Assert.Contains("InsuranceCompanyGrid&#39;,&#39;UPDATE", site.Html);
        await Command(site, "AddressGrid", "ADDNEW");
        // The callback on the state cell E3 with argument 2 answers JSON items whose first entry
        // is Dubai.
        var states = JsonDocument.Parse(await site.Callback(Edit + "AddressGrid$E3", "2")).RootElement.GetProperty("items");
        Assert.Equal("Dubai", states[0][0].GetString());
        // E2, E3 and E4 carry ids 1, 1 and 2, which the row shows back as India, Maharashtra and
        // Pune.
        await Command(site, "AddressGrid", "UPDATE", new()
        {
            [Edit + "AddressGrid$E0"] = "Registered", [Edit + "AddressGrid$E1"] = "1 Marine Drive", [Edit + "AddressGrid$E2"] = "1",
            [Edit + "AddressGrid$E3"] = "1", [Edit + "AddressGrid$E4"] = "2", [Edit + "AddressGrid$E5"] = "400001",
        });
        Assert.Contains("<td>1 Marine Drive</td><td>India</td><td>Maharashtra</td><td>Pune</td>", site.Html);
        // The city is stored as its id.
        Assert.Equal(2, Site.Scalar("SELECT add_city FROM tbl_master_address WHERE add_cntId='IC0000002'"));
    }

    [Fact]
    public async Task A_duplicate_email_and_a_nine_digit_mobile_are_refused_and_good_ones_saved()
    {
        NewCompany("IC0000003", "Health Insurance Co");
        // The email belongs to a different contact id, yet it is refused for this company.
        Site.Scalar("INSERT INTO tbl_master_email (eml_cntId, eml_type, eml_email) VALUES ('IC0000099', 'Official', 'taken@example.com')");
        var site = await EditCompany("IC0000003");
        await Command(site, "EmailGrid", "ADDNEW");
        await Command(site, "EmailGrid", "UPDATE", new() { [Edit + "EmailGrid$E0"] = "Official", [Edit + "EmailGrid$E1"] = "taken@example.com" });
        Assert.Contains("Email Id Already Exists", site.Html);
        // After the refusal the row is still in edit, so a second UPDATE saves the new address
        // without another ADDNEW.
        await Command(site, "EmailGrid", "UPDATE", new() { [Edit + "EmailGrid$E0"] = "Official", [Edit + "EmailGrid$E1"] = "claims@health.example" });
        Assert.Equal(1L, Site.Scalar("SELECT count(*) FROM tbl_master_email WHERE eml_cntId='IC0000003' AND eml_email='claims@health.example'"));

        await Command(site, "PhoneGrid", "ADDNEW");
        // An empty mobile and a nine-digit one are both refused; ten digits are stored as text.
        await Command(site, "PhoneGrid", "UPDATE", new() { [Edit + "PhoneGrid$E0"] = "Mobile", [Edit + "PhoneGrid$E1"] = "" });
        Assert.Contains("Enter Valid Mobile Number", site.Html);
        await Command(site, "PhoneGrid", "UPDATE", new() { [Edit + "PhoneGrid$E0"] = "Mobile", [Edit + "PhoneGrid$E1"] = "987654321" });
        Assert.Contains("Enter Valid Mobile Number", site.Html);
        await Command(site, "PhoneGrid", "UPDATE", new() { [Edit + "PhoneGrid$E0"] = "Mobile", [Edit + "PhoneGrid$E1"] = "9876543210" });
        Assert.Equal("9876543210", Site.Scalar("SELECT phf_phoneNumber FROM tbl_master_phonefax WHERE phf_cntId='IC0000003'"));
    }

    [Fact]
    public async Task A_document_is_listed_with_its_place_and_deleted()
    {
        NewCompany("IC0000004", "Marine Insurance Co");
        Site.Scalar("INSERT INTO tbl_master_building (bui_name) VALUES ('Tower A')");
        // The document row takes its type from Registration Certificate and its building from the
        // highest bui_id, which is the building just inserted.
        int doc = (int)Site.Scalar("INSERT INTO tbl_master_document (doc_contactId, doc_documentTypeId, doc_documentName, doc_source, doc_buildingid, " +
            "doc_Floor, doc_RoomNo, doc_CellNo, doc_FileNo) SELECT 'IC0000004', dty_id, 'licence.pdf', 'Documents/licence.pdf', " +
            "(SELECT max(bui_id) FROM tbl_master_building), '3', '301', 'C2', 'F9' FROM tbl_master_documentType WHERE dty_documentType='Registration Certificate' RETURNING doc_id");
        var site = await EditCompany("IC0000004");
        // The place column joins the building, floor, room, cabinet and file numbers, each with a
        // fixed label.
        Assert.Contains("<td>licence.pdf</td><td>Building-  Tower A / Floor No : 3 / Room No-301 / Cabinet No-C2 / File No-F9</td>", site.Html);
        // DELETE goes to the document grid inside the edit form, with the document id.
        await Command(site, "EmployeeDocumentGrid", "DELETE|" + doc);
        Assert.DoesNotContain("licence.pdf", site.Html);
        Assert.Equal(0L, Site.Scalar("SELECT count(*) FROM tbl_master_document WHERE doc_id=$1", doc));
    }
}

public class PolicyTests
{
    /// <summary>A policy of one 1,25,000 instalment, due; returns the instalment's id.</summary>
    static int NewPolicy(string transNo, string contact)
    {
        // The policy number is POL- followed by the transaction number, and trn_Scheme refers to
        // product PR001.
        Site.Scalar("INSERT INTO tbl_trans_InsMain (trn_TransNo, trn_PolicyNo, trn_ContactId, trn_Scheme, trn_sumAssured) " +
            "VALUES ($1, 'POL-' || $1, $2, 'PR001', 5000000)", transNo, contact);
        // Only the first test inserts a contact row; the other tests pass contact ids that have no
        // row.
        return (int)Site.Scalar("INSERT INTO tbl_trans_InsDetail (trn_TransNo, trn_ContactId, trn_instDate, trn_PreminumAmt, trn_Status) " +
            "VALUES ($1, $2, '2027-04-01', 125000, 'Due') RETURNING trn_Id", transNo, contact);
    }

    static async Task<Site> EditInstalment(string transNo, int id)
    {
        var site = await Site.SignIn();
        // The detail page is opened by transaction number, and then the instalment row is put into
        // edit by its id.
        await site.Get("management/frm_TransInsuranceDetail.aspx?id=" + transNo);
        await site.Post(new() { ["__EVENTTARGET"] = "grdDetail", ["__EVENTARGUMENT"] = "EDIT|" + id });
        return site;
    }

    /// <summary>
    /// Posts only status, payment amount and payment mode, so the date cells E2 and E6 are left
    /// unposted.
    /// </summary>
    static Task<string> Update(Site site, string status, string amount) => site.Post(new()
    {
        ["grdDetail$E3"] = status, ["grdDetail$E5"] = amount, ["grdDetail$E7"] = "Cash",
        ["__EVENTTARGET"] = "grdDetail", ["__EVENTARGUMENT"] = "UPDATE",
    });

    [Fact]
    public async Task The_policy_shows_its_header_and_formatted_amounts_and_an_instalment_edit_is_stored()
    {
        Site.Scalar("INSERT INTO tbl_master_contact (cnt_internalId, cnt_contactType, cnt_firstName, cnt_middleName, cnt_lastName, cnt_ucc) " +
            "VALUES ('CL0000101', 'CL', 'Ravi', 'K', 'Shah', 'U100')");
        Site.Scalar("INSERT INTO tbl_master_products (prds_internalId, prds_description) VALUES ('PR001', 'Term Life 20') ON CONFLICT DO NOTHING");
        int id = NewPolicy("TR0101", "CL0000101");
        var site = await Site.SignIn();
        await site.Get("management/frm_TransInsuranceDetail.aspx?id=TR0101");
        // The header shows the policy number, the client's three names with the UCC in brackets,
        // and the product description.
        Assert.Contains("<span id=\"lblPolicy\">POL-TR0101</span>", site.Html);
        Assert.Contains("<span id=\"lblClient\">Ravi K Shah [U100]</span>", site.Html);
        Assert.Contains("<span id=\"lblProduct\">Term Life 20</span>", site.Html);
        // Amounts in the list use Indian digit grouping, so 125000 shows as 1,25,000.00.
        Assert.Contains("<td>01-04-2027</td><td>1,25,000.00</td>", site.Html);

        await site.Post(new() { ["__EVENTTARGET"] = "grdDetail", ["__EVENTARGUMENT"] = "EDIT|" + id });
        // Every cell from E0 to E9 is posted, including a penalty of 250 and a total of 125250.
        await site.Post(new()
        {
            ["grdDetail$E0"] = "01-04-2027", ["grdDetail$E2"] = "02-04-2027", ["grdDetail$E3"] = "Paid", ["grdDetail$E4"] = "250",
            ["grdDetail$E5"] = "125250", ["grdDetail$E6"] = "03-04-2027", ["grdDetail$E7"] = "Cheque", ["grdDetail$E8"] = "State Bank",
            ["grdDetail$E9"] = "000123", ["__EVENTTARGET"] = "grdDetail", ["__EVENTARGUMENT"] = "UPDATE",
        });
        Assert.Contains("<td>Paid</td><td>250.00</td><td>1,25,250.00</td><td>03-04-2027</td>", site.Html);
        Assert.Equal(250m, Site.Scalar("SELECT trn_Penalty FROM tbl_trans_InsDetail WHERE trn_Id=$1", id));
        // LastModifyUser is expected as 1 for the default sign-in.
        Assert.Equal(1, Site.Scalar("SELECT LastModifyUser FROM tbl_trans_InsDetail WHERE trn_Id=$1", id));
    }

    [Fact]
    public async Task An_instalment_saved_with_empty_dates_gets_1_Jan_1900()
    {
        int id = NewPolicy("TR0102", "CL0000102");
        var site = await EditInstalment("TR0102", id);
        await Update(site, "Paid", "5000");
        // Empty value and receipt dates are saved as 1 Jan 1900 and shown as 01-01-1900, while the
        // empty penalty shows as an empty cell.
        Assert.Contains("<td>01-04-2027</td><td>1,25,000.00</td><td>01-01-1900</td><td>Paid</td><td></td><td>5,000.00</td><td>01-01-1900</td><td>Cash</td>", site.Html);
        Assert.Equal(new DateTime(1900, 1, 1), Site.Scalar("SELECT trn_ValueDate FROM tbl_trans_InsDetail WHERE trn_Id=$1", id));
        Assert.Equal(new DateTime(1900, 1, 1), Site.Scalar("SELECT trn_payRecDate FROM tbl_trans_InsDetail WHERE trn_Id=$1", id));
        Assert.Equal(5000m, Site.Scalar("SELECT trn_PaymentAmt FROM tbl_trans_InsDetail WHERE trn_Id=$1", id));
    }

    [Fact]
    public async Task A_refused_update_shows_the_database_message_and_keeps_the_row_in_edit()
    {
        int id = NewPolicy("TR0103", "CL0000103");
        var site = await EditInstalment("TR0103", id);
        // In edit mode the amount appears without grouping, as 125000.00.
        Assert.Contains("<td>125000.00</td>", site.Html);
        await Update(site, "Paid", "five thousand");
        // The PostgreSQL error text is shown in the grid's editing error row.
        Assert.Contains("class=\"dxgvEditingErrorRow\">invalid input syntax for type numeric", site.Html);
        // The typed value stays in the editor, and the stored status is still Due.
        Assert.Contains("value=\"five thousand\"", site.Html);
        Assert.Equal("Due", Site.Scalar("SELECT trn_Status FROM tbl_trans_InsDetail WHERE trn_Id=$1", id));
    }
}
