/// <summary>
/// Checks the ArbCycle.aspx list: rows with dates shown as dd MMM yyyy, a filter row shown and
/// applied through grid callbacks, export of the list as CSV, and deletion of a cycle together with
/// its Trans_ArbSummary rows. NewCycle gives every cycle the same dates and one summary row, so
/// tests tell cycles apart only by financial year.
/// </summary>
public class ArbCycleTests
{
    static int NewCycle(string finYear)
    {
        int id = (int)Site.Scalar("INSERT INTO Master_ArbCycle (ArbCycle_FinYear, ArbCycle_StartDate, ArbCycle_EndDate) " +
            "VALUES ($1, '2030-04-01', '2030-06-30') RETURNING ArbCycle_ID", finYear);
        // This summary row is what the delete test expects to disappear with its cycle.
        Site.Scalar("INSERT INTO Trans_ArbSummary (ArbSummary_CycleID, ArbSummary_Amount) VALUES ($1, 10)", id);
        return id;
    }

    [Fact]
    public async Task Cycles_are_listed_and_the_filter_row_narrows_them()
    {
        NewCycle("2030-2031");
        NewCycle("2031-2032");
        var site = await Site.SignIn();
        await site.Get("management/ArbCycle.aspx");
        Assert.Contains("<td>2030-2031</td><td>01 Apr 2030</td><td>30 Jun 2030</td>", site.Html);
        Assert.Contains("<td>2031-2032</td>", site.Html);

        // C|s shows the filter row, whose first cell posts as GridArbCycle$F0.
        var shown = await site.Callback("GridArbCycle", "C|s");
        Assert.Contains("GridArbCycle$F0", shown);
        // F| applies the filter with the value typed in that cell.
        var filtered = await site.Callback("GridArbCycle", "F|", new() { ["GridArbCycle$F0"] = "2031" });
        Assert.Contains("2031-2032", filtered);
        Assert.DoesNotContain("2030-2031", filtered);
        // C|All clears the filter and lists both cycles again.
        var all = await site.Callback("GridArbCycle", "C|All");
        Assert.Contains("2030-2031", all);
    }

    [Fact]
    public async Task The_list_is_exported_as_csv()
    {
        NewCycle("2032-2033");
        var site = await Site.SignIn();
        await site.Get("management/ArbCycle.aspx");
        // Export option 4 of cmbExport returns the list as text/csv with quoted headers and
        // values.
        await site.Post(new() { ["cmbExport"] = "4", ["__EVENTTARGET"] = "cmbExport" });
        Assert.Equal("text/csv", site.Response.Content.Headers.ContentType.MediaType);
        Assert.Contains("\"Financial Year\",\"Start Date\",\"End Date\"", site.Html);
        Assert.Contains("\"2032-2033\",\"01 Apr 2030\",\"30 Jun 2030\"", site.Html);
    }

    [Fact]
    public async Task Deleting_a_cycle_removes_its_summaries()
    {
        int id = NewCycle("2033-2034");
        var site = await Site.SignIn();
        await site.Get("management/ArbCycle.aspx");
        // The grid's DELETE command carries the cycle id.
        await site.Post(new() { ["__EVENTTARGET"] = "GridArbCycle", ["__EVENTARGUMENT"] = "DELETE|" + id });
        Assert.DoesNotContain("2033-2034", site.Html);
        Assert.Equal(0L, Site.Scalar("SELECT count(*) FROM Master_ArbCycle WHERE ArbCycle_ID=$1", id));
        Assert.Equal(0L, Site.Scalar("SELECT count(*) FROM Trans_ArbSummary WHERE ArbSummary_CycleID=$1", id));
    }
}
