/*
 * Uploads a CSV of account balances to the Orient ledger page and checks the reconciliation
 * against Trans_AccountLedger. The result comes back either as an xlsx download or as a no-records
 * message. Generate signs in, opens the page and posts the file as orient_balances.csv.
 */
using System.IO.Compression;
using System.Text;

public class OrientLedgerTests
{
    static async Task<Site> Generate(string file)
    {
        var site = await Site.SignIn();
        await site.Get("management/OrientLedger.aspx");
        await site.Post(new() { ["BtnSave"] = "Generate" }, "OFDSelectFile", "orient_balances.csv", Encoding.ASCII.GetBytes(file));
        return site;
    }

    [Fact]
    public async Task The_reconciliation_comes_back_as_an_xlsx()
    {
        // OR001 nets 2000 - 499.50 = 1500.50, equal to the file, so it is Matched. OR002 nets -100
        // against the file's -200, and -100.00 is the expected figure. OR003 is in segment 2 and
        // must not appear.
        Site.Scalar("INSERT INTO Trans_AccountLedger (AccountLedger_CompanyID, AccountLedger_ExchangeSegmentID, AccountLedger_AccountCode, " +
            "AccountLedger_Date, AccountLedger_AmountDr, AccountLedger_AmountCr) VALUES " +
            "('COA0000001', '1', 'OR001', '2026-01-05', 2000, 0), ('COA0000001', '1', 'OR001', '2026-01-06', 0, 499.50), " +
            "('COA0000001', '1', 'OR002', '2026-01-05', 0, 100), ('COA0000001', '2', 'OR003', '2026-01-05', 10, 0)");
        var site = await Generate("AccountCode,AccountName,Balance\nOR001,Client One,1500.50\nOR002,Client Two,-200\nOR003,Other Segment,10\n");
        Assert.Equal("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", site.Response.Content.Headers.ContentType.MediaType);
        using var xlsx = new ZipArchive(new MemoryStream(await site.Response.Content.ReadAsByteArrayAsync()));
        // An xlsx is a zip archive, so the first worksheet's XML is read as plain text and matched
        // with regexes.
        string sheet = new StreamReader(xlsx.GetEntry("xl/worksheets/sheet1.xml").Open()).ReadToEnd();
        Assert.Contains("<x:v>Download By: Administrator</x:v>", sheet);
        Assert.Contains("<x:v>File Selected : orient_balances.csv</x:v>", sheet);
        Assert.Contains("<x:v>Demo Broking Ltd</x:v>", sheet);
        Assert.Matches("<x:v>OR001</x:v>.*<x:v>Matched</x:v>.*<x:v>1</x:v>.*<x:v>1500.50</x:v>.*<x:v>2</x:v>.*<x:v>1500.50</x:v>", sheet);
        Assert.Matches("<x:v>OR002</x:v>.*<x:v>Difference</x:v>.*<x:v>-100.00</x:v>", sheet);
        Assert.DoesNotContain("OR003", sheet);
    }

    [Fact]
    public async Task A_file_whose_accounts_the_books_lack_gives_no_records()
    {
        var site = await Generate("AccountCode,AccountName,Balance\nNOSUCH,Nobody,5\n");
        Assert.Contains("No records found!!", site.Html);
    }
}
