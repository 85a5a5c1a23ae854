/// <summary>
/// Exercises the offline NSDL account list page. NewAccount inserts rows straight into
/// Trans_NSDLOfflineAccount, then a signed-in session loads the page and checks the grid, its
/// callback filter, the PDF export, deletion and the add form. Filtering goes through the grid's
/// client callback, whose returned inputs Site carries into later requests. A second session checks
/// that one session's filter does not reach the other.
/// </summary>
public class OfflineClientTests
{
    const string Page = "management/Contact_OfflineClient.aspx?requesttype=customer";

    /// <summary>
    /// Every account gets category 01, branch BR001 and beneficiary type and subtype 01, which the
    /// grid is expected to show as House Account, Head Office and Resident - Ordinary. The new ID
    /// comes back through RETURNING.
    /// </summary>
    static int NewAccount(string shortName)
    {
        return (int)Site.Scalar("INSERT INTO Trans_NSDLOfflineAccount (NsdlOfflineAccount_ShortName, NsdlOfflineAccount_AccountCategory, " +
            "NsdlOfflineAccount_BranchID, NsdlOfflineAccount_BeneficiaryType, NsdlOfflineAccount_BeneficiarySubType) " +
            "VALUES ($1, '01', 'BR001', '01', '01') RETURNING NsdlOfflineAccount_ID", shortName);
    }

    [Fact]
    public async Task Accounts_are_listed_the_filter_narrows_them_and_All_restores_them()
    {
        NewAccount("ALPHAOFF");
        NewAccount("BETAOFF");
        // Setting a batch number on this account is expected to change its state in the list from
        // Open to Close.
        Site.Scalar("UPDATE Trans_NSDLOfflineAccount SET NsdlOfflineAccount_BatchNumber='B001' WHERE NsdlOfflineAccount_ID=$1", NewAccount("ALPHACLOSED"));
        var site = await Site.SignIn();
        await site.Get(Page);
        Assert.Contains("<td>ALPHAOFF</td><td>House Account</td><td>Head Office</td><td>Resident - Ordinary</td><td>Open</td>", site.Html);
        Assert.Contains("BETAOFF", site.Html);

        // The typed name is not posted first: it travels only inside each callback's form.
        var typed = new Dictionary<string, string> { ["txtName"] = "ALPHA" };
        var other = await Site.SignIn();
        await other.Get(Page);
        // The argument C|s applies the filter. The answer is JSON whose html property holds the
        // grid rows, and it is parsed below to check the closed account's row.
        var filtered = await site.Callback("OfflineClientGrid", "C|s", typed);
        Assert.Contains("ALPHAOFF", filtered);
        Assert.Contains("<td>ALPHACLOSED</td><td>House Account</td><td>Head Office</td><td>Resident - Ordinary</td><td>Close</td>",
            System.Text.Json.JsonDocument.Parse(filtered).RootElement.GetProperty("html").GetString());
        Assert.DoesNotContain("BETAOFF", filtered);
        // The other session sends the same typed name with an empty argument and still gets
        // BETAOFF, so a filter applied by one session does not affect another.
        Assert.Contains("BETAOFF", await other.Callback("OfflineClientGrid", "", typed));
        // C|All clears the filter even though the typed name is still sent.
        var all = await site.Callback("OfflineClientGrid", "C|All", typed);
        Assert.Contains("BETAOFF", all);
    }

    [Fact]
    public async Task The_list_is_exported_as_a_pdf()
    {
        NewAccount("GAMMAOFF");
        var site = await Site.SignIn();
        await site.Get(Page);
        // Choosing 1 in cmbExport as a postback makes the response itself the PDF, so Html holds
        // the PDF's text.
        await site.Post(new() { ["cmbExport"] = "1", ["__EVENTTARGET"] = "cmbExport" });
        Assert.Equal("application/pdf", site.Response.Content.Headers.ContentType.MediaType);
        Assert.StartsWith("%PDF-1.4", site.Html);
        // The row is expected as one PDF text string whose columns are separated by four spaces.
        Assert.Contains("(GAMMAOFF    House Account    Head Office", site.Html);
    }

    [Fact]
    public async Task Deleting_an_account_removes_its_dependants_and_signature_file()
    {
        int id = NewAccount("DELTAOFF");
        // The signature row below stores only the bare file name, so the page must find the file
        // in this folder to delete it.
        string folder = Path.Combine(Site.SourceRoot, "Documents", "OfflneSignatures", "NSDL");
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "delta.jpg"), "signature");
        Site.Scalar("INSERT INTO Trans_NSDLOfflineSignature (NsdlOfflineSignature_AccountID, NsdlOfflineSignature_Location) VALUES ($1, 'delta.jpg')", id);
        Site.Scalar("INSERT INTO Trans_NSDLOfflineAuthSignatory (NsdlOfflineAuthSignatory_AccountID, NsdlOfflineAuthSignatory_Name) VALUES ($1, 'A')", id);
        Site.Scalar("INSERT INTO Trans_NSDLOfflineAddress (NsdlOfflineAddress_AccountID, NsdlOfflineAddress_Address) VALUES ($1, 'Street')", id);
        Site.Scalar("INSERT INTO Trans_NSDLOfflinePOA (NsdlOfflinePOA_AccountID, NsdlOfflinePOA_HolderID) VALUES ($1, '9100001')", id);
        var site = await Site.SignIn();
        await site.Get(Page);
        // Deletion is a grid postback whose argument is DELETE, a bar, then the account ID.
        await site.Post(new() { ["__EVENTTARGET"] = "OfflineClientGrid", ["__EVENTARGUMENT"] = "DELETE|" + id });
        Assert.DoesNotContain("DELTAOFF", site.Html);
        Assert.False(File.Exists(Path.Combine(folder, "delta.jpg")));
        // Each table's account column is derived by replacing Trans_NSDL with Nsdl, e.g.
        // Trans_NSDLOfflinePOA gives NsdlOfflinePOA_AccountID.
        foreach (var table in new[] { "Trans_NSDLOfflineSignature", "Trans_NSDLOfflineAuthSignatory", "Trans_NSDLOfflineAddress", "Trans_NSDLOfflinePOA" })
            Assert.Equal(0L, Site.Scalar($"SELECT count(*) FROM {table} WHERE {table.Replace("Trans_NSDL", "Nsdl")}_AccountID=$1", id));
        Assert.Equal(0L, Site.Scalar("SELECT count(*) FROM Trans_NSDLOfflineAccount WHERE NsdlOfflineAccount_ID=$1", id));
    }

    [Fact]
    public async Task Add_new_opens_the_form_without_its_General_tab_and_inserts_the_account()
    {
        var site = await Site.SignIn();
        await site.Get(Page);
        // Add new re-renders the page with the edit form, whose fields are named under
        // OfflineClientGrid$EF$.
        await site.Post(new() { ["btnAddNew"] = "Add new" });
        Assert.DoesNotContain("<legend>General</legend>", site.Html);
        Assert.Contains("<legend>Account</legend>", site.Html);
        // The UPDATE argument saves the account. Category 02 and beneficiary 0401 are expected to
        // show as Non House Account and Body Corporate - Domestic.
        await site.Post(new()
        {
            ["OfflineClientGrid$EF$txtShortName"] = "EPSILONOFF",
            ["OfflineClientGrid$EF$ddlCategory"] = "02",
            ["OfflineClientGrid$EF$ddlBeneficiary"] = "0401",
            ["__EVENTTARGET"] = "OfflineClientGrid", ["__EVENTARGUMENT"] = "UPDATE",
        });
        Assert.Contains("<td>EPSILONOFF</td><td>Non House Account</td><td>Head Office</td><td>Body Corporate - Domestic</td>", site.Html);
    }
}
