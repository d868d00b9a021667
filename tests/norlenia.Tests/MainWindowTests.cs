/*
 * Checks Form1's browser controls: title and start page, address bar with back and forward,
 * refresh, navigation buttons, the contact button, the software index's login gate, and popups.
 * The whole collection shares one browser that earlier tests may have moved elsewhere, so tests
 * that depend on a page load it first.
 */
using norlenia.Lib;
using Xunit;

namespace norlenia.Tests;

[Collection("app")]
public class MainWindowTests
{
    [Fact]
    public void StartsOnTheGovIndexTitledWithTheVersion()
    {
        Assert.Equal("dorvinixv1.0.0", App.Ui(() => App.Form.Text));
        Assert.StartsWith(App.Gov + "/gpmall-main-web/index?regionguid=1487001", App.StartAddress);
    }

    [Fact]
    public void AddressBarGoesAndBackForwardReturn()
    {
        // The list address has an empty keyword; it is typed into the address bar and opened with
        // button1.
        string list = App.Gov + "/gpmall-main-web/goodslibrary/goodsList?keyword=";
        App.Load(App.Gov + "/gpmall-main-web/index?regionguid=1487001");
        App.Ui(() => App.Field<AntdUI.Input>("BrowserUrl").Text = list);
        App.Click("button1");
        App.Until(() => App.Browser.Address == list);
        // The history updates separately from the address, so the test waits for CanGoBack before
        // pressing back (button3), and likewise for forward (button4).
        App.Until(() => App.Browser.CanGoBack);
        App.Click("button3");
        App.Until(() => App.Browser.Address.Contains("/gpmall-main-web/index"));
        App.Until(() => App.Browser.CanGoForward);
        App.Click("button4");
        App.Until(() => App.Browser.Address == list);
        App.Until(() => App.Ui(() => App.Field<AntdUI.Input>("BrowserUrl").Text) == list);
    }

    [Fact]
    public void RefreshReloadsThePage()
    {
        App.Load(App.Gov + "/gpmall-main-web/index?regionguid=1487001");
        // A window variable lasts only as long as its page, so once it is gone the page has really
        // reloaded.
        App.Eval("window.marker = 1;");
        App.Click("refreshBtn");
        App.Until(() => App.Eval("typeof window.marker") as string == "undefined");
    }

    [Fact]
    public void NavigationButtonsOpenTheirPages()
    {
        (string button, string page)[] buttons =
        {
            ("GoodsCenterBtn", "/manage/goodslibrary/myGoodsList"),
            ("CrawlZcyBtn", "/goodslibrary/goodsList?keyword="),
            ("CrawlJd", "https://www.jd.com/"),
            ("OrderCenterBtn", "/manage/bpoc/supOrderList"),
            ("purchasingSupplierBtn", "https://ggzyjyzx.shandong.gov.cn:8182/gpfa-main-web/index"),
        };
        // Buttons are clicked in turn, each waiting for its page before the next; the last opens
        // the https host on port 8182, whose page must contain 框架协议.
        foreach (var (button, page) in buttons)
        {
            App.Click(button);
            App.Until(() => App.Browser.Address.Contains(page));
        }
        App.Until(() => App.Browser.GetSourceAsync().Result.Contains("框架协议"));
    }

    [Fact]
    public void TheContactButtonStartsExplorerWithTheContactSite()
    {
        // A recording explorer.exe first on PATH, where run.sh start puts stubs/bin.
        string dir = Path.Combine(Path.GetTempPath(), "norlenia-explorer-" + Guid.NewGuid().ToString("N")), log = Path.Combine(dir, "args");
        Directory.CreateDirectory(dir);
        // The script writes to a .part file and then renames it, so the test never reads a
        // half-written log.
        File.WriteAllText(Path.Combine(dir, "explorer.exe"), $"#!/bin/sh\necho \"$@\" > {log}.part && mv {log}.part {log}\n");
        // File.WriteAllText does not set the execute bit, so chmod makes the script runnable.
        System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(dir, "explorer.exe")).WaitForExit();
        string path = Environment.GetEnvironmentVariable("PATH");
        // Prepending with a colon, the Unix PATH separator, puts the recording script ahead of any
        // other explorer.exe.
        Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
        try
        {
            App.Click("mouseclickbtn");
            App.Until(() => File.Exists(log));
            Assert.Equal("http://helper.example/", File.ReadAllText(log).Trim());
        }
        finally
        {
            Environment.SetEnvironmentVariable("PATH", path);
        }
    }

    [Fact]
    public void SoftwareIndexNeedsALogin()
    {
        string account = Resource.sdzcy_account;
        // An empty account is what the software index button treats as not logged in.
        Resource.sdzcy_account = "";
        try
        {
            App.Click("SoftWareIndex");
            Assert.Equal("请先登录", App.CloseMessageBox());
        }
        finally
        {
            Resource.sdzcy_account = account;
        }
    }

    [Fact]
    public void PopupsStayInTheSameBrowser()
    {
        App.Load(App.Gov + "/gpmall-main-web/index?regionguid=1487001");
        // The link is fixed at the top left with target _blank, so a click at (10,10) lands on it.
        App.Eval("document.body.insertAdjacentHTML('afterbegin', '<a target=\"_blank\" style=\"position:fixed;left:0;top:0;padding:20px\" href=\""
            + App.Gov + "/gpmall-main-web/goodslibrary/goodsList?keyword=popup\">pop</a>')");
        // A real mouse down and up, not a script click, make Chromium treat it as a user click
        // that opens a popup, which must load in the same browser.
        App.Browser.GetBrowserHost().SendMouseClickEvent(10, 10, CefSharp.MouseButtonType.Left, false, 1);
        App.Browser.GetBrowserHost().SendMouseClickEvent(10, 10, CefSharp.MouseButtonType.Left, true, 1);
        App.Until(() => App.Browser.Address.EndsWith("keyword=popup"));
    }
}
