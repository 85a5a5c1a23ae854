/// <summary>
/// Checks page rights. The seeded admin reaches the MCX contracts page, while a user with no right
/// to it is still signed in but is sent back to Default.aspx.
/// </summary>
public class PageAccessTests
{
    [Fact]
    public async Task A_user_with_the_right_opens_the_page()
    {
        var site = await Site.SignIn();
        await site.Get("management/frm_MCEXContracts.aspx");
        Assert.EndsWith("/management/frm_MCEXContracts.aspx", site.Url.AbsolutePath);
        Assert.Contains("MCXSelectFile", site.Html);
    }

    [Fact]
    public async Task A_user_without_the_right_is_sent_to_sign_in()
    {
        // The password column holds the hex SHA-256 of the password. ON CONFLICT lets the insert
        // run again without failing.
        Site.Scalar("INSERT INTO tbl_master_user (user_name, user_loginId, user_password, user_company, user_lastsegment) " +
            "VALUES ('Clerk', 'clerk', encode(sha256('clerk'::bytea), 'hex'), 'COA0000001', 1) ON CONFLICT DO NOTHING");
        var site = await Site.SignIn("clerk", "clerk");
        Assert.Contains("management/ArbCycle.aspx", site.Html);
        await site.Get("management/frm_MCEXContracts.aspx");
        Assert.Equal("/Default.aspx", site.Url.AbsolutePath);
        Assert.DoesNotContain("MCXSelectFile", site.Html);
    }
}
