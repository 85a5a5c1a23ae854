/// <summary>
/// Signs in through Default.aspx and tells success from failure by whether the ArbCycle.aspx menu
/// link appears and the password box is gone.
/// </summary>
public class SignInTests
{
    [Fact]
    public async Task A_user_signs_in_and_sees_the_menu()
    {
        var site = await Site.SignIn();
        Assert.Contains("management/ArbCycle.aspx", site.Html);
        Assert.DoesNotContain("txtPassword", site.Html);
    }

    [Fact]
    public async Task A_wrong_password_is_refused()
    {
        var site = await Site.SignIn("admin", "wrong");
        Assert.Contains("Invalid login id or password.", site.Html);
        Assert.DoesNotContain("management/ArbCycle.aspx", site.Html);
    }
}
