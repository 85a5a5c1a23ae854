/// <summary>
/// Tests the DGCX trading fee rule page: adding a rule, refusing a duplicate start date, rejecting
/// a malformed rate, the rate-type postback, editing, the page callback and the Options.ashx
/// pickers. Rule builds a full add form with the pickers' codes in hidden fields. Fee reads one
/// column of the row saved for a start date, so each test uses its own start date. Success shows as
/// the winclose script in the answer.
/// </summary>
public class TradingFeeTests
{
    /// <summary>
    /// Each picker posts its display text in the visible box and its code in the _hidden field.
    /// Only txtGroup is given both.
    /// </summary>
    static Dictionary<string, string> Rule(string fromDate, string rate) => new()
    {
        ["txtGroup"] = "DGCX Fees[DGCXFEE]", ["txtGroup_hidden"] = "DGCXFEE", ["ddlAssetType"] = "FUT", ["ddlProductType"] = "COMM",
        ["TxtExchange_hidden"] = "4", ["TxtCurrency_hidden"] = "2", ["DdlTradeType"] = "0", ["ddlTransactionType"] = "0",
        ["TxtFeeRate"] = rate, ["dtFrom"] = fromDate, ["Button1"] = "Save",
    };

    /// <summary>
    /// The date is passed as DD-MM-YYYY text and converted in SQL, matching the format dtFrom uses.
    /// </summary>
    static object Fee(string column, string fromDate) =>
        Site.Scalar($"SELECT {column} FROM Config_TradingFee WHERE TradingFee_DateFrom=to_timestamp($1, 'DD-MM-YYYY')::timestamp", fromDate);

    [Fact]
    public async Task A_rule_is_added_and_the_same_rule_again_is_refused()
    {
        var site = await Site.SignIn();
        await site.Get("management/DGCX.aspx?id=ADD");
        // The company selector is rendered disabled. The company and segment checked below come
        // from the session, since Rule posts neither.
        Assert.Contains("disabled", System.Text.RegularExpressions.Regex.Match(site.Html, "<select id=\"ddlcmpname_S\"[^>]*>").Value);
        await site.Post(Rule("01-01-2040", "1.25"));
        Assert.Contains("<script>winclose();</script>", site.Html);
        Assert.Equal("COA0000001", Fee("TradingFee_CompanyID", "01-01-2040"));
        Assert.Equal("1", Fee("TradingFee_SegmentID", "01-01-2040"));
        Assert.Equal(1.25m, Fee("TradingFee_Rate", "01-01-2040"));

        // Saving the same start date again must give an alert and leave a single row.
        await site.Get("management/DGCX.aspx?id=ADD");
        await site.Post(Rule("01-01-2040", "2"));
        Assert.Contains("ALERT('')", site.Html);
        Assert.DoesNotContain("<script>winclose();</script>", site.Html);
        Assert.Equal(1L, Site.Scalar("SELECT count(*) FROM Config_TradingFee WHERE TradingFee_DateFrom='2040-01-01'"));

        await site.Get("management/DGCX.aspx?id=ADD");
        // A rate with two decimal points fails to parse, and the parse message is shown in an
        // alert.
        await site.Post(Rule("01-02-2040", "1.2.5"));
        Assert.Contains("alert('Input string was not in a correct format.')", site.Html);
        Assert.DoesNotContain("<script>winclose();</script>", site.Html);
    }

    /// <summary>
    /// For rate type 1, the posted calculate-on 3, decimals 3 and maximum 9.5 are expected to be
    /// stored as 1, 0 and 0. Rate type 2 keeps them as posted.
    /// </summary>
    [Theory]
    [InlineData("1", "1", 0, 0)]
    [InlineData("2", "3", 3, 9.5)]
    public async Task The_rate_type_decides_what_is_stored(string rateType, string calculatedOn, int decimals, decimal maximum)
    {
        // The month, 01 or 02, follows the rate type, so the two cases save rows with different
        // start dates.
        string from = "01-0" + rateType + "-2041";
        var site = await Site.SignIn();
        await site.Get("management/DGCX.aspx?id=ADD");
        // Changing the rate type is a postback that re-renders the calculate-on list, whose
        // options differ by type.
        await site.Post(new() { ["ddlRateType"] = rateType, ["__EVENTTARGET"] = "ddlRateType" });
        Assert.Contains(rateType == "1" ? "value=\"2\">Price Units" : "value=\"4\">Unit-Price", site.Html);
        var rule = Rule(from, "0.5");
        rule["ddlcalculatedOn1"] = "3";
        rule["DdlDecimalPoint"] = "3";
        rule["TxtMaxAmount"] = "9.5";
        await site.Post(rule);
        Assert.Contains("<script>winclose();</script>", site.Html);
        Assert.Equal(rateType, Fee("TradingFee_RateType", from));
        Assert.Equal(calculatedOn, Fee("TradingFee_CalculateOn", from));
        Assert.Equal(decimals, Fee("TradingFee_Decimals", from));
        Assert.Equal(maximum, (decimal)Fee("TradingFee_MaxPerUnit", from));
    }

    [Fact]
    public async Task Editing_shows_the_rule_and_saves_the_change()
    {
        var site = await Site.SignIn();
        await site.Get("management/DGCX.aspx?id=ADD");
        await site.Post(Rule("01-01-2042", "1"));
        int id = (int)Site.Scalar("SELECT TradingFee_ID FROM Config_TradingFee WHERE TradingFee_DateFrom='2042-01-01'");
        await site.Get("management/DGCX.aspx?id=" + id);
        // FormValues reads the edit form as rendered, so the pickers show the display text for the
        // saved codes.
        var form = Site.FormValues(site.Html);
        Assert.Equal("DGCX Fees[DGCXFEE]", form["txtGroup"]);
        Assert.Equal("Dubai Gold and Commodities Exchange[DGCX]", form["TxtExchange"]);
        Assert.Equal("US Dollar[$]", form["TxtCurrency"]);
        Assert.Contains("disabled", System.Text.RegularExpressions.Regex.Match(site.Html, "<input[^>]*name=\"dtFrom\"[^>]*>").Value);
        // Only the rate changes; every other field is posted as the edit page rendered it. The
        // row's modify user is then expected to be 1.
        await site.Post(new() { ["TxtFeeRate"] = "7.75", ["Button1"] = "Save" });
        Assert.Contains("<script>winclose();</script>", site.Html);
        Assert.Equal(7.75m, Site.Scalar("SELECT TradingFee_Rate FROM Config_TradingFee WHERE TradingFee_ID=$1", id));
        Assert.Equal(1, Site.Scalar("SELECT TradingFee_ModifyUser FROM Config_TradingFee WHERE TradingFee_ID=$1", id));

        await site.Get("management/DGCX.aspx?id=" + id);
        await site.Post(new() { ["TxtFeeRate"] = "7.75.1", ["Button1"] = "Save" });
        Assert.Contains("alert('Input string was not in a correct format.')", site.Html);
        Assert.DoesNotContain("<script>winclose();</script>", site.Html);
    }

    [Fact]
    public async Task The_page_callback_answers_the_picked_scrips()
    {
        var site = await Site.SignIn();
        await site.Get("management/DGCX.aspx?id=ADD");
        // The page-level callback is expected to return its argument unchanged.
        Assert.Equal("Scrips~12;Gold,15;Silver", await site.Callback("__Page", "Scrips~12;Gold,15;Silver"));
    }

    [Fact]
    public async Task The_pickers_list_the_options_matching_what_was_typed()
    {
        var site = await Site.SignIn();
        // Matching ignores case, since lower-case dgcx finds DGCXFEE. A session that has not
        // signed in gets an empty list.
        Assert.Equal("[[\"DGCXFEE\",\"DGCX Fees[DGCXFEE]\"]]", await site.Get("management/Options.ashx?kind=GroupHrchyCH&q=dgcx"));
        Assert.Equal("[[\"2\",\"US Dollar[USD]\"]]", await site.Get("management/Options.ashx?kind=Currency&q=dollar"));
        Assert.Equal("[]", await new Site().Get("management/Options.ashx?kind=Currency&q=dollar"));
    }
}
