/*
 * Uploads CSV files to two import pages, for MCX contracts and MG02 margins, and checks the alert
 * and the imported rows. Each upload posts BtnSave with the file under the page's own field name,
 * MCXSelectFile or MarketStatsSelectFile. The error cases cover a zero-byte file and a row with
 * text in a numeric column. After a failed import, neither the source-tree ImportFiles folder nor
 * /tmp/ea/sqlfiles may hold a copy.
 */
using System.Text;

public class ImportTests
{
    /// <summary>
    /// Joins the lines with \n, adds a final \n and encodes the result as ASCII bytes.
    /// </summary>
    static byte[] Csv(params string[] lines) => Encoding.ASCII.GetBytes(string.Join("\n", lines) + "\n");

    [Fact]
    public async Task MCX_contracts_are_imported()
    {
        var site = await Site.SignIn();
        await site.Get("management/frm_MCEXContracts.aspx");
        await site.Post(new() { ["BtnSave"] = "Import" }, "MCXSelectFile", "mcx_contracts.csv",
            Csv("Symbol,InstrumentType,ExpiryDate,LotSize,TickSize", "TESTGOLD,FUTCOM,05-02-2027,100,1", "TESTSILVER,FUTCOM,05-03-2027,30,1"));
        Assert.Contains("alert('File Imported Successfully!')", site.Html);
        Assert.Equal(100m, Site.Scalar("SELECT MCXContracts_LotSize FROM Master_MCXContracts WHERE MCXContracts_Symbol='TESTGOLD'"));
        // The expiry 05-03-2027 is read day first and comes back as a DateOnly of 5 March.
        Assert.Equal(new DateOnly(2027, 3, 5), Site.Scalar("SELECT MCXContracts_ExpiryDate FROM Master_MCXContracts WHERE MCXContracts_Symbol='TESTSILVER'"));
    }

    [Fact]
    public async Task MG02_margins_are_imported()
    {
        var site = await Site.SignIn();
        await site.Get("management/frm_ImportMG02.aspx");
        await site.Post(new() { ["BtnSave"] = "Import" }, "MarketStatsSelectFile", "C_MG02_20270105.csv",
            Csv("Date,Symbol,Series,VaRMargin,ELM,ApplicableMargin", "05-01-2027,TESTINFY,EQ,12.5,3.5,16"));
        Assert.Contains("alert('File Imported Successfully!')", site.Html);
        // The margin is stored under the seeded company COA0000001.
        Assert.Equal(16m, Site.Scalar("SELECT NSECMMargin_ApplicableMargin FROM Trans_NSECMMargin WHERE NSECMMargin_Symbol='TESTINFY' AND NSECMMargin_CompanyID='COA0000001'"));
    }

    [Fact]
    public async Task A_blank_file_is_refused()
    {
        var site = await Site.SignIn();
        await site.Get("management/frm_MCEXContracts.aspx");
        // A zero-byte upload gets its own alert.
        await site.Post(new() { ["BtnSave"] = "Import" }, "MCXSelectFile", "empty.csv", new byte[0]);
        Assert.Contains("alert('Selected File Cannot Be Blank!')", site.Html);
    }

    [Theory]
    [InlineData("frm_MCEXContracts.aspx", "MCXSelectFile", "Symbol,InstrumentType,ExpiryDate,LotSize,TickSize", "BADGOLD,FUTCOM,05-02-2027,hundred,1")]
    [InlineData("frm_ImportMG02.aspx", "MarketStatsSelectFile", "Date,Symbol,Series,VaRMargin,ELM,ApplicableMargin", "05-01-2027,BADINFY,EQ,high,3.5,16")]
    public async Task A_file_that_fails_to_import_is_reported_and_no_copy_of_it_stays(string page, string fileField, string header, string row)
    {
        string name = "failed_" + page;
        var site = await Site.SignIn();
        await site.Get("management/" + page);
        await site.Post(new() { ["BtnSave"] = "Import" }, fileField, name, Csv(header, row));
        Assert.Contains("invalid input syntax for type numeric", site.Html);
        // The success alert must not appear alongside the error.
        Assert.DoesNotContain("Imported Successfully", site.Html);
        Assert.False(File.Exists(Path.Combine(Site.SourceRoot, "ImportFiles", name)));
        Assert.False(File.Exists(Path.Combine("/tmp/ea/sqlfiles", name)));
    }
}
