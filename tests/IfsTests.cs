/// <summary>
/// Drives General.aspx in add mode (id=ADD) and in edit mode (id=IFS_ID) and checks the Master_IFS
/// row behind it. Ifs returns a complete add form for a code. The currency and group fields pair
/// display text with a _hidden id, and the stored group code comes from the hidden one. Edits post
/// only the changed fields. The last test checks that a request with no session still gets a
/// success status, carrying the sign-off script.
/// </summary>
public class IfsTests
{
    /// <summary>
    /// The code is appended to the name so each fund's name differs; dates are typed dd-MM-yyyy.
    /// </summary>
    static Dictionary<string, string> Ifs(string code) => new()
    {
        ["txtName"] = "Growth Fund " + code, ["txtCode"] = code, ["txtDescription"] = "An equity fund", ["txtCurrency"] = "Indian Rupee[INR]",
        ["txtCurrency_hidden"] = "1", ["txtFaceValue"] = "10", ["txtDOInc"] = "15-06-2020", ["txtIFSGroup"] = "Equity Funds",
        ["txtIFSGroup_hidden"] = "EQ", ["txtUnitsIssued"] = "1000", ["txtFundInvested"] = "10000", ["txtFundValue"] = "12000",
        ["txtCurrentNAV"] = "12", ["btnSave"] = "Save",
    };

    [Fact]
    public async Task Adding_inserts_an_IFS_and_a_taken_code_is_refused()
    {
        var site = await Site.SignIn();
        await site.Get("management/General.aspx?id=ADD");
        // Add mode leaves out the Trading Entities section.
        Assert.DoesNotContain("<legend>Trading Entities</legend>", site.Html);
        // The date of incorporation defaults to today, formatted dd-MM-yyyy.
        Assert.Equal(DateTime.Today.ToString("dd-MM-yyyy"), Site.FormValues(site.Html)["txtDOInc"]);
        await site.Post(Ifs("GF01"));
        Assert.Contains("alert('Saved Succesfully')", site.Html);
        Assert.Equal("EQ", Site.Scalar("SELECT IFS_GroupCode FROM Master_IFS WHERE IFS_Code='GF01'"));
        // 15-06-2020 is read day first.
        Assert.Equal(new DateTime(2020, 6, 15), Site.Scalar("SELECT IFS_DOInc FROM Master_IFS WHERE IFS_Code='GF01'"));

        await site.Get("management/General.aspx?id=ADD");
        // A second add with the same code is refused, and no second row is stored.
        await site.Post(Ifs("GF01"));
        Assert.Contains("alert('Code Already Exists')", site.Html);
        Assert.Equal(1L, Site.Scalar("SELECT count(*) FROM Master_IFS WHERE IFS_Code='GF01'"));
    }

    [Fact]
    public async Task Editing_shows_the_stored_values_and_saves_a_change()
    {
        var site = await Site.SignIn();
        await site.Get("management/General.aspx?id=ADD");
        await site.Post(Ifs("GF02"));
        int id = (int)Site.Scalar("SELECT IFS_ID FROM Master_IFS WHERE IFS_Code='GF02'");
        await site.Get("management/General.aspx?id=" + id);
        var form = Site.FormValues(site.Html);
        Assert.Equal("Growth Fund GF02", form["txtName"]);
        Assert.Equal("Indian Rupee[INR]", form["txtCurrency"]);
        Assert.Equal("Equity Funds", form["txtIFSGroup"]);
        Assert.Equal("15-06-2020", form["txtDOInc"]);
        // The NAV input is rendered disabled in edit mode.
        Assert.Contains("disabled", System.Text.RegularExpressions.Regex.Match(site.Html, "<input[^>]*name=\"txtCurrentNAV\"[^>]*>").Value);
        await site.Post(new() { ["txtName"] = "Growth Fund Renamed", ["btnSave"] = "Save" });
        Assert.Contains("alert('Saved Succesfully')", site.Html);
        Assert.Equal("Growth Fund Renamed", Site.Scalar("SELECT IFS_Name FROM Master_IFS WHERE IFS_ID=$1", id));
        // Fields that were not posted keep their stored values: group EQ and NAV 12.
        Assert.Equal("EQ", Site.Scalar("SELECT IFS_GroupCode FROM Master_IFS WHERE IFS_ID=$1", id));
        Assert.Equal(12m, Site.Scalar("SELECT IFS_NAV FROM Master_IFS WHERE IFS_ID=$1", id));
    }

    [Fact]
    public async Task An_IFS_saved_without_a_date_of_incorporation_edits_with_an_empty_date()
    {
        var site = await Site.SignIn();
        await site.Get("management/General.aspx?id=ADD");
        var ifs = Ifs("GF03");
        // An empty date is posted; the edit form then shows it empty rather than filled with a
        // default.
        ifs["txtDOInc"] = "";
        await site.Post(ifs);
        await site.Get("management/General.aspx?id=" + Site.Scalar("SELECT IFS_ID FROM Master_IFS WHERE IFS_Code='GF03'"));
        Assert.Equal("Growth Fund GF03", Site.FormValues(site.Html)["txtName"]);
        Assert.Equal("", Site.FormValues(site.Html)["txtDOInc"]);
    }

    [Fact]
    public async Task An_expired_session_gets_the_sign_off_script()
    {
        // A Site that has not signed in has no session.
        var site = new Site();
        await site.Get("management/General.aspx?id=ADD");
        Assert.True(site.Response.IsSuccessStatusCode);
        Assert.Contains("<script>SignOff();</script>", site.Html);
    }
}
