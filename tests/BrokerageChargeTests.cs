/*
 * Drives the brokerage charge page of a plan through a signed-in session and checks both the
 * rendered page and the Config_ChargeSetup rows behind it. NewPlan seeds a fresh plan for each
 * test so tests share no charge rows. Charge reads one column of a plan's setup row of a given
 * charge type. The first four tests request the page with ADD/{plan}, which stores the default
 * rows, and then reopen it with the bare plan id to edit them. The theory and the deleted-plan
 * test skip add mode, so they exercise a save on a plan that has no rows yet.
 */
using System.Text.Json;

public class BrokerageChargeTests
{
    /// <summary>A brokerage plan of the seeded company, with a service tax rule for the default group.</summary>
    static int NewPlan()
    {
        // The plan name takes the next value of the plan id sequence, so each call gets a distinct
        // name.
        int id = (int)Site.Scalar("INSERT INTO Config_BrokerageMain (BrokerageMain_CompanyID, BrokerageMain_Name, BrokerageMain_FromDate) " +
            "VALUES ('COA0000001', 'Plan ' || nextval('config_brokeragemain_brokeragemain_id_seq'), '2031-04-01') RETURNING BrokerageMain_ID");
        // The NOT EXISTS guard keys on the rule's start date, so the DEFAULT service tax rule is
        // inserted once and later NewPlan calls insert nothing.
        Site.Scalar("INSERT INTO Config_ServTax (ServTax_CompanyID, ServTax_ExchangeSegmentID, ServTax_DateFrom, ServTax_ChargeTo, ServTax_ChargeGroupID) " +
            "SELECT 'COA0000001', '1', '2031-01-01', 'All', 'DEFAULT' WHERE NOT EXISTS (SELECT 1 FROM Config_ServTax WHERE ServTax_DateFrom='2031-01-01')");
        return id;
    }

    /// <summary>
    /// The column name is spliced into the SQL text, while the plan and charge type are bound as $1
    /// and $2; callers pass only fixed column names.
    /// </summary>
    static object Charge(int plan, string type, string column = "ChargeSetup_ChargeBasis") =>
        Site.Scalar($"SELECT {column} FROM Config_ChargeSetup WHERE ChargeSetup_MainID=$1 AND ChargeSetup_ChargeType=$2", plan, type);

    [Fact]
    public async Task Add_mode_saves_the_default_setup_and_goes_back_to_the_plans()
    {
        int plan = NewPlan();
        var site = await Site.SignIn();
        await site.Get("management/BrkMain_dgcx.aspx");
        await site.Get($"management/BrkCharges_dgcx.aspx?id=ADD/{plan}");
        // Add mode saves without showing the form, and the request ends on the plans list.
        Assert.EndsWith("/management/BrkMain_dgcx.aspx", site.Url.AbsolutePath);
        // Twelve rows are expected, the same count as the basis fields in Bases.
        Assert.Equal(12L, Site.Scalar("SELECT count(*) FROM Config_ChargeSetup WHERE ChargeSetup_MainID=$1", plan));
        // The service tax row gets basis 2, the DEFAULT group that NewPlan gave a service tax
        // rule, and segment NSE-CM.
        Assert.Equal(2, Charge(plan, "ST"));
        Assert.Equal("DEFAULT", Charge(plan, "ST", "ChargeSetup_ChargeGroup"));
        Assert.Equal("NSE-CM", Charge(plan, "ST", "ChargeSetup_Segment"));
    }

    [Fact]
    public async Task Edit_mode_loads_the_setup_and_saves_an_update()
    {
        int plan = NewPlan();
        var site = await Site.SignIn();
        // Add mode runs first so that the edit request finds stored rows to load.
        await site.Get($"management/BrkCharges_dgcx.aspx?id=ADD/{plan}");
        await site.Get($"management/BrkCharges_dgcx.aspx?id={plan}");
        // The dropdown shows the basis stored by add mode, the same 2 that the first test reads
        // from the table.
        Assert.Equal("2", Site.FormValues(site.Html)["ddlsevicetaxbasis"]);
        // Only the changed fields are posted, together with btnSave.
        await site.Post(new() { ["ddlsevicetaxbasis"] = "1", ["ddlservicetaxscheme"] = "SPECIAL", ["btnSave"] = "Save" });
        Assert.Contains("alert('Successfully Saved')", site.Html);
        Assert.Equal(1, Charge(plan, "ST"));
        Assert.Equal("SPECIAL", Charge(plan, "ST", "ChargeSetup_ChargeGroup"));
        // The update also stamps the modifying user, which is expected as 1 for the default
        // sign-in.
        Assert.Equal(1, Charge(plan, "ST", "ChargeSetup_LastModifyUser"));
    }

    [Fact]
    public async Task An_edit_that_leaves_the_schemes_alone_keeps_them()
    {
        int plan = NewPlan();
        var site = await Site.SignIn();
        await site.Get($"management/BrkCharges_dgcx.aspx?id=ADD/{plan}");
        await site.Get($"management/BrkCharges_dgcx.aspx?id={plan}");
        // The first save changes only ddlsebischeme.
        await site.Post(new() { ["ddlsebischeme"] = "SPECIAL", ["btnSave"] = "Save" });
        await site.Get($"management/BrkCharges_dgcx.aspx?id={plan}");
        // The reopened form shows SPECIAL as selected; the second save then posts only
        // ddlstampbasis.
        Assert.Matches("<option value=\"SPECIAL\" selected", site.Html);
        await site.Post(new() { ["ddlstampbasis"] = "1", ["btnSave"] = "Save" });
        Assert.Contains("alert('Successfully Saved')", site.Html);
        Assert.Equal(1, Charge(plan, "SD"));
        // The SF row keeps SPECIAL from the first save even though the second save did not post
        // ddlsebischeme.
        Assert.Equal("SPECIAL", Charge(plan, "SF", "ChargeSetup_ChargeGroup"));
        // The four rows named here still carry DEFAULT.
        Assert.Equal(4L, Site.Scalar("SELECT count(*) FROM Config_ChargeSetup WHERE ChargeSetup_MainID=$1 AND ChargeSetup_ChargeGroup='DEFAULT' " +
            "AND ChargeSetup_ChargeType IN ('ST', 'SX', 'SD', 'DM')", plan));
    }

    [Fact]
    public async Task A_scheme_change_answers_the_basis_and_its_enabling_from_the_applicability()
    {
        int plan = NewPlan();
        var site = await Site.SignIn();
        await site.Get($"management/BrkCharges_dgcx.aspx?id=ADD/{plan}");
        await site.Get($"management/BrkCharges_dgcx.aspx?id={plan}");
        // The callback goes to ddlsevicetaxbasis with the scheme as its argument; the JSON answer
        // carries cpSerTax under props as two values joined by a tilde.
        var answer = JsonDocument.Parse(await site.Callback("ddlsevicetaxbasis", "DEFAULT")).RootElement;
        Assert.Equal("2~2", answer.GetProperty("props").GetProperty("cpSerTax").GetString());
        // NewPlan seeds a service tax rule only for DEFAULT; for SPECIAL the test expects 0~0.
        answer = JsonDocument.Parse(await site.Callback("ddlsevicetaxbasis", "SPECIAL")).RootElement;
        Assert.Equal("0~0", answer.GetProperty("props").GetProperty("cpSerTax").GetString());
    }

    /// <summary>
    /// The twelve basis dropdowns that a full save posts; the theory and the deleted-plan test set
    /// each one to 2.
    /// </summary>
    static readonly string[] Bases = { "ddlsevicetaxbasis", "ddlsttbasis", "ddlstampbasis", "ddldematbasis", "ddlsebibasis", "ddlCttbasis",
        "ddlrmsbasic", "ddlExchangeFeebasic", "ddlTradingFeebasic", "ddlClearingFeebasic", "ddlSettlementFeebasic", "ddlTradeIncentivebasic" };

    /// <summary>
    /// Each case is one segment; the user's segment decides the scripts the page emits, the default
    /// service tax basis and which of the posted values are stored.
    /// </summary>
    [Theory]
    [InlineData(1, "NSE-CM", 1, null, "Segmenthideshow('cm')", "ExchageFeehideshow('1')", "2", null)]
    [InlineData(38, "LME-COMM", 38, 2, "Segmenthideshow('commint')", "ExchageFeehideshow('2')", "3", "SPECIAL")]
    public async Task Saving_a_plan_without_rows_inserts_its_setup(int segment, string segmentName, int exchangeSegment, int? exchangeFeeBasis,
        string segmentScript, string feeScript, string serviceTaxBasis, string incentiveGroup)
    {
        // ON CONFLICT DO NOTHING lets the segment row already exist, so both cases and reruns can
        // insert it.
        Site.Scalar("INSERT INTO tbl_master_segment (seg_id, seg_name, seg_exchangeSegmentId) VALUES ($1, $2, $3) ON CONFLICT DO NOTHING", segment, segmentName, exchangeSegment);
        // A separate login per segment keeps the two cases from sharing a user.
        string login = "seg" + segment;
        Site.NewUser(login, segment, "BrkCharges_dgcx.aspx", "All");
        int plan = NewPlan();
        var site = await Site.SignIn(login, "pw");
        // The plan is opened without add mode, so it has no setup rows and the save must insert
        // them.
        await site.Get($"management/BrkCharges_dgcx.aspx?id={plan}");
        Assert.Contains(segmentScript, site.Html);
        Assert.Contains(feeScript, site.Html);
        Assert.Equal(serviceTaxBasis, Site.FormValues(site.Html)["ddlsevicetaxbasis"]);
        var form = Bases.ToDictionary(b => b, b => "2");
        form["ddlTradeIncentiveScheme"] = "SPECIAL";
        form["btnSave"] = "Save";
        await site.Post(form);
        Assert.Contains("alert('Successfully Saved')", site.Html);
        Assert.Equal(12L, Site.Scalar("SELECT count(*) FROM Config_ChargeSetup WHERE ChargeSetup_MainID=$1", plan));
        // Each row records the user's segment as its page segment.
        Assert.Equal(segment, Charge(plan, "EF", "ChargeSetup_PageSegment"));
        // Although 2 is posted for every basis, the segment 1 case expects a NULL exchange fee
        // basis; NULL reads back as DBNull and is mapped to null for the comparison.
        Assert.Equal(exchangeFeeBasis, Charge(plan, "EF") is DBNull ? null : (int?)Charge(plan, "EF"));
        // Only the segment 38 case expects SPECIAL stored for the TI row.
        Assert.Equal(incentiveGroup, Charge(plan, "TI", "ChargeSetup_ChargeGroup") as string);
    }

    [Fact]
    public async Task Saving_the_charges_of_a_plan_deleted_meanwhile_shows_the_error()
    {
        int plan = NewPlan();
        var site = await Site.SignIn();
        // The form is loaded while the plan still exists; deleting the plan before the post makes
        // the save hit the foreign key.
        await site.Get($"management/BrkCharges_dgcx.aspx?id={plan}");
        Site.Scalar("DELETE FROM Config_BrokerageMain WHERE BrokerageMain_ID=$1", plan);
        var form = Bases.ToDictionary(b => b, b => "2");
        form["btnSave"] = "Save";
        await site.Post(form);
        // The database error text reaches the page, and no success alert is shown.
        Assert.Contains("foreign key", site.Html);
        Assert.DoesNotContain("Successfully Saved", site.Html);
    }
}
