/*
 * Uploads three CSV files through their import pages and checks each page's alert, its grid of
 * rejected lines and the rows written to the database. Import signs in, opens the page and posts
 * the file as OFDSelectFile with BtnSave, so each test is a single upload. The scrip test also
 * switches the debug setting on and checks the SQL call written to a text file. The theory checks
 * that a file which fails in the database leaves no stored copy.
 */
using System.Text;

public class FileImportTests
{
    /// <summary>
    /// Lines are joined with \n, and a final \n ends the last row.
    /// </summary>
    static byte[] Csv(params string[] lines) => Encoding.ASCII.GetBytes(string.Join("\n", lines) + "\n");

    static async Task<Site> Import(string page, string fileName, byte[] file)
    {
        var site = await Site.SignIn();
        await site.Get("management/" + page);
        await site.Post(new() { ["BtnSave"] = "Save" }, "OFDSelectFile", fileName, file);
        return site;
    }

    [Fact]
    public async Task ARBM_closing_rates_are_imported_and_unknown_products_listed()
    {
        var site = await Import("ARBMClosingRates.aspx", "arbm_rates.csv",
            Csv("Date,ProductCode,ClosePrice", "02-01-2027,GOLD,61234.5", "02-01-2027,NOSUCHPRODUCT,10"));
        Assert.Contains("alert('1 closing rates imported')", site.Html);
        Assert.Contains("HideShowGrid('1')", site.Html);
        Assert.Contains("<td>NOSUCHPRODUCT</td>", site.Html);
        // The date 02-01-2027 is read day first and stored as 2 January.
        Assert.Equal(61234.5m, Site.Scalar("SELECT ARBMClosingRates_Rate FROM Trans_ARBMClosingRates WHERE ARBMClosingRates_Date='2027-01-02'"));
    }

    [Fact]
    public async Task CDSL_pledge_instructions_are_imported()
    {
        var site = await Import("Import_CDSLMarginPledge.aspx", "cdsl_pledge.csv",
            Csv("BOID,ISIN,Quantity,PledgeType,Date", "1201090000123456,INE009A01021,25,MARGIN,03-01-2027"));
        Assert.Contains("alert('1 pledge instructions imported')", site.Html);
        // With the only line imported, the grid of rejected lines stays hidden.
        Assert.DoesNotContain("HideShowGrid('1')", site.Html);
        Assert.Equal(25m, Site.Scalar("SELECT CDSLMarginPledge_Quantity FROM Trans_CDSLMarginPledge WHERE CDSLMarginPledge_BOID='1201090000123456'"));
    }

    [Fact]
    public async Task NSE_scrips_are_imported_and_with_debugging_on_the_call_is_written()
    {
        string folder = Path.Combine(Site.SourceRoot, "ExportFiles", "ServerDebugging");
        // Files already in the folder are counted so that a newly written one can be detected.
        var before = Directory.Exists(folder) ? Directory.GetFiles(folder).Length : 0;
        Site.Scalar("UPDATE Config_GlobalSettings SET GlobalSettings_Value=1 WHERE GlobalSettings_SegmentID='1' AND GlobalSettings_Key='GS_DEBUGSTATE'");
        try
        {
            var site = await Import("NSEScrips.aspx", "nse_scrips.csv",
                Csv("Symbol,Series,CompanyName,ISIN,FaceValue", "RELIANCE,EQ,Reliance Industries Ltd,INE002A01018,10"));
            Assert.Contains("alert('1 scrips imported')", site.Html);
        }
        finally
        {
            // This runs even when the import fails, and it clears the setting for every segment so
            // later tests run without debugging.
            Site.Scalar("UPDATE Config_GlobalSettings SET GlobalSettings_Value=0 WHERE GlobalSettings_Key='GS_DEBUGSTATE'");
        }
        Assert.Equal(4, Site.Scalar("SELECT NSEScrips_ProductID FROM Master_NSEScrips WHERE NSEScrips_Symbol='RELIANCE'"));
        var written = Directory.GetFiles(folder, "Import_BerkeleyTrades*.txt");
        Assert.True(written.Length > before);
        // The newest file by write time holds the EXEC call of the import procedure.
        Assert.StartsWith("EXEC Import_NSE_Scrips @Module='NSE_SCRIPS'", File.ReadAllText(written.OrderBy(File.GetLastWriteTime).Last()));
    }

    [Theory]
    [InlineData("ARBMClosingRates.aspx", "Date,ProductCode,ClosePrice", "02-01-2027,GOLD,high")]
    [InlineData("Import_CDSLMarginPledge.aspx", "BOID,ISIN,Quantity,PledgeType,Date", "1201090000123456,INE009A01021,many,MARGIN,03-01-2027")]
    [InlineData("NSEScrips.aspx", "Symbol,Series,CompanyName,ISIN,FaceValue", "RELIANCE,EQ,Reliance Industries Ltd,INE002A01018,ten")]
    public async Task A_file_that_fails_to_import_is_reported_and_no_copy_of_it_stays(string page, string header, string row)
    {
        // The page name goes into the file name, so the three cases look for different copies.
        string name = "failed_" + page;
        var site = await Import(page, name, Csv(header, row));
        // Each row has text in a numeric column, and the PostgreSQL error text is shown.
        Assert.Contains("invalid input syntax for type numeric", site.Html);
        Assert.False(File.Exists(Path.Combine(Site.SourceRoot, "ImportFiles", name)));
        Assert.False(File.Exists(Path.Combine("/tmp/ea/sqlfiles", name)));
    }
}
