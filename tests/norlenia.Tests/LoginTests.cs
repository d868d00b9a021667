using norlenia.Lib;
using Xunit;

namespace norlenia.Tests;

[Collection("app")]
public class LoginTests
{
    [Fact]
    public void LoggingInSetsTheLoginStateAndMyStoreOpensIt()
    {
        App.Login("demo");
        Assert.Equal("sup-001", Resource.supplierGuid);
        Assert.Equal("济南华信商贸有限公司", Resource.ComppanyName);
        App.Click("LoginBtn");
        App.Until(() => App.Browser.Address.EndsWith("goodsStore?supplierGuid=sup-001"));
        App.Until(() => Resource.CurrentSupplierName == "济南华信商贸有限公司");
        Assert.Equal("sup-001", Resource.CurrentSupplierGuid);
        App.Click("SoftWareIndex");
        App.Until(() => App.Browser.Address.StartsWith(Resource.UserCenterUrlRelease));
    }

    [Fact]
    public void TheLoginPageListsTheAccountsSeenAndAClickFillsIt()
    {
        // Logging in as "test" first makes sure that account appears in the login page's account
        // list.
        App.Login("test");
        App.Load(App.Gov + "/gpmall-main-web/index?regionguid=1487001");
        App.Load(App.Gov + "/gp-auth-web/#/login?origin=oauth");
        App.Until(() => App.Eval("$('#account-list li').length") is int n && n > 0);
        App.Eval("$('#account-list li:contains(\"test\")').click()");
        Assert.Equal("test", App.Eval("$('input[placeholder=\"请输入账号\"]').val()"));
    }

    [Fact]
    public void TheLicenceLoginIsRefusedAndCounted()
    {
        App.Login("demo");
        // With the count reset, a later value above zero shows a new licence attempt; every
        // licence field stays empty, and the title shows no expiry.
        Resource.login_num = 0;
        App.Until(() => Resource.login_num > 0, 30);
        Assert.False(Resource.second_is_login);
        Assert.False(Resource.status);
        Assert.Equal("", Resource.level);
        Assert.Equal("", Resource.end_time);
        Assert.DoesNotContain("到期", App.Ui(() => App.Form.Text));
    }
}
