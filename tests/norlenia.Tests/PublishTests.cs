/*
 * Drives the running app end to end: it logs in, loads pages in its browser, and lets the app
 * capture goods into the static `Resource.goods` or `Resource.goodspriceguid`. It then opens the
 * publish page, directly or through JdForm and the floating window, and reads the filled form back
 * through jQuery in the page. Each fill is awaited through the main form's status labels or by
 * polling the page. The tests share that app state, so the "app" collection runs them one at a
 * time.
 */
using CefSharp.WinForms;
using Newtonsoft.Json.Linq;
using norlenia.Bus;
using norlenia.DB;
using norlenia.JsObject;
using norlenia.Lib;
using System.Reflection;
using System.Web;
using Xunit;

namespace norlenia.Tests;

[Collection("app")]
public class PublishTests
{
    /// <summary>
    /// Builds a jQuery expression for the form content beside the label of parameter `item` in
    /// group `group`, then finds `inner` inside it; Field(0, 1, "input.el-input__inner") reaches
    /// the text box of paramList[0].goodsClassParamList[1].
    /// </summary>
    private static string Field(int group, int item, string inner) =>
        $"$('label[for=\"paramList[{group}].goodsClassParamList[{item}].paramValue\"]').next('.el-form-item__content').find('{inner}')";

    /// <summary>The publish page as SdzcyInsertData2 leaves it: model, price link with its picture, pictures with a main one, parameters.</summary>
    private static void AssertFilled(ChromiumWebBrowser browser, string price, int pictures)
    {
        // The editor's image count is polled first, with a limit of 90, and the other checks only
        // read the page once it matches `pictures`.
        App.Until(() => App.Eval(browser, "$('.w-e-text img').length") is int n && n == pictures, 90);
        Assert.Equal("启天M455", App.Eval(browser, "$('input[placeholder=\"请录入商品型号\"]').val()"));
        // `:eq(1)` takes the second input with this placeholder, which is the one that must hold
        // the price.
        Assert.Equal(price, App.Eval(browser, "$('input[placeholder=\"请录入市场价\"]:eq(1)').val()"));
        Assert.Equal("https://item.jd.com/100012345.html", App.Eval(browser, "$('input[placeholder=\"请录入网址链接\"]:eq(0)').val()"));
        // The price link must carry exactly one screenshot, and exactly one thumbnail is marked
        // main.
        Assert.Equal(1, App.Eval(browser, "$('.link .shot img').length"));
        Assert.Equal(pictures, App.Eval(browser, "$('.upload-image .thumb').length"));
        Assert.Equal(1, App.Eval(browser, "$('.upload-image .thumb.main').length"));
        Assert.Equal("酷睿 I5-12500", App.Eval(browser, Field(0, 0, ".sel-val") + ".val()"));
        Assert.Equal("16GB", App.Eval(browser, Field(0, 1, "input.el-input__inner") + ".val()"));
        Assert.Equal("集成显卡", App.Eval(browser, Field(1, 2, ".sel-val") + ".val()"));
    }

    [Fact]
    public void APublishPageIsFilledFromTheCapturedGoods()
    {
        App.Login("demo");
        App.Load(App.Gov + "/gpmall-main-web/goodslibrary/goodsDetails?goodspriceguid=gp-1001");
        // Opening the details page makes the app capture the goods; the test waits until the
        // captured guid is the one just loaded.
        App.Until(() => Resource.goods?["goodsPriceGuid"]?.ToString() == "gp-1001");

        // Class and brand names are URL-encoded because they are Chinese text; `publish=new` marks
        // the page as a new publish.
        App.Load(App.Gov + "/gpmall-main-web/manage/goodslibrary/goodsRecordDetail?goodsSource=4&goodsClassGuid=sdzfcg-124336&goodsClassName="
            + HttpUtility.UrlEncode("台式计算机") + "&goodsBrandGuid=767&goodsBrandName=" + HttpUtility.UrlEncode("联想/LENOVO")
            + "&code=&spuGuid=&standGoodsGuid=&standGoodsListName=&isGoodsNameRule=true&publish=new");
        // Waiting for "writing data, please wait" and then "finished writing data", in that order,
        // makes sure the fill both started and ended before anything is read.
        App.Until(() => App.Ui(() => App.Form.Controls.OfType<Label>().Any(l => l.Text == "正在写入数据,请稍候..")));
        App.Until(() => App.Ui(() => App.Form.Controls.OfType<Label>().Any(l => l.Text == "已完成数据写入")));
        AssertFilled(App.Browser, "5299.00", 2);
        Assert.Equal("台", App.Eval("$('input[placeholder=\"请录入计量单位\"]').val()"));
        // Collects the values of the checked boxes in parameter group 1, item 0, joined with
        // commas.
        Assert.Equal("USB3.0,HDMI", App.Eval(Field(1, 0, "input:checked") + ".map(function () { return this.value; }).get().join(',')"));
        Assert.NotEqual("", App.Eval(Field(1, 1, "input.el-input__inner") + ".val()"));
    }

    [Fact]
    public async Task ContinuingAPublishOfGoodsWithoutPicturesFillsThePublishPage()
    {
        App.Login("demo");
        // Goods are set by hand instead of captured, with only a main picture, so the continue
        // path runs without the detail pictures a capture would give.
        Resource.goods = new JObject
        {
            ["source_type"] = "1", ["price"] = "4999.00", ["salesPrice"] = "4999.00", ["code"] = "启天M455", ["goodsPriceGuid"] = "100012345",
            ["mainpic"] = "http://img14.360buyimg.com/n1/jfs/t1/101/main.jpg", ["goodsClassGuid"] = "sdzfcg-124336", ["goodsClassName"] = "台式计算机",
            ["goodsBrandGuid"] = "767", ["goodsBrandName"] = "联想/LENOVO",
        };
        // The page's cs.ContinueSinglePublish(), behind the licence as every cs call.
        Assert.Equal("", await new CSObj(App.Form).ContinueSinglePublish());
        App.Until(() => App.Ui(() => App.Form.Controls.OfType<Label>().Any(l => l.Text == "正在写入数据,请稍候..")));
        // The finish label gets a longer limit of 60 here.
        App.Until(() => App.Ui(() => App.Form.Controls.OfType<Label>().Any(l => l.Text == "已完成数据写入")), 60);
        Assert.Equal("4999.00", App.Eval("$('input[placeholder=\"请录入市场价\"]:eq(1)').val()"));
        Assert.Equal("https://item.jd.com/100012345.html", App.Eval("$('input[placeholder=\"请录入网址链接\"]:eq(0)').val()"));
        Assert.Equal(1, App.Eval("$('.link .shot img').length"));
    }

    /// <summary>
    /// Shows JdForm as Form1.ShowJdFormWindow does once 采集当前商品 passes the licence check (which
    /// stops every user here), and waits for its category and brand lists.
    /// </summary>
    private static JdForm ShowJdForm()
    {
        // The private method is called through reflection on the UI thread, since the licence
        // check in front of it would stop the test.
        App.Ui(() => typeof(Form1).GetMethod("ShowJdFormWindow", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(App.Form, null));
        var jdForm = App.Field<JdForm>("jdform");
        // JdForm is only usable once its category list has items and its brand list has a data
        // source.
        App.Until(() => App.Ui(() => App.Field<ComboBox>(jdForm, "CatBox").Items.Count > 0 && App.Field<ComboBox>(jdForm, "BrandComboBox").DataSource != null), 30);
        return jdForm;
    }

    /// <summary>
    /// Selects the first item whose `key` equals `value`; when none matches, FindIndex gives -1,
    /// which leaves the box with no selection.
    /// </summary>
    private static void Pick(ComboBox box, string key, string value) =>
        box.SelectedIndex = box.Items.Cast<JObject>().ToList().FindIndex(item => item[key].ToString() == value);

    /// <summary>Clicks 确定 and gives the floating window's browser once it shows the publish page.</summary>
    private static ChromiumWebBrowser Confirm(JdForm jdForm)
    {
        // BeginInvoke posts the click and returns at once, so the test thread is free to poll for
        // the floating window while the click runs.
        jdForm.BeginInvoke(new Action(() => App.Field<Button>(jdForm, "JdConfirmBtn").PerformClick()));
        FloatingWindow window = null;
        // The lambda stores each field read in `window`, so after the wait it holds the window
        // whose browser has reached the publish page.
        App.Until(() => (window = App.Field<FloatingWindow>("floatingWindow")) != null && !window.IsDisposed && window.chromeBrowser.Address.Contains("publish=new"), 60);
        return window.chromeBrowser;
    }

    [Fact]
    public void AJdProductIsPublishedFromJdFormInTheFloatingWindow()
    {
        App.Login("test");
        // Cleared first so the wait below only passes on a fresh capture of this item.
        Resource.goodspriceguid = "";
        App.Load("https://item.jd.com/100012345.html");
        App.Until(() => Resource.goodspriceguid == "100012345" && App.Ui(() => App.Field<AntdUI.Button>("CrawlGoodsBtn").Enabled), 30);

        var jdForm = ShowJdForm();
        var cats = App.Field<ComboBox>(jdForm, "CatBox");
        var brands = App.Field<ComboBox>(jdForm, "BrandComboBox");
        // The person picks the category, then types a brand and picks it from the list it finds.
        object loaded = App.Ui(() =>
        {
            Pick(cats, "goodsClassName", "台式计算机");
            brands.Text = "联想";
            // Setting Text from code does not raise TextUpdate, so the protected OnTextUpdate is
            // called to start the brand search as typing would.
            typeof(ComboBox).GetMethod("OnTextUpdate", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(brands, new object[] { EventArgs.Empty });
            // The old data source is returned so the next wait can tell when the search has
            // replaced it.
            return brands.DataSource;
        });
        App.Until(() => App.Ui(() => brands.DataSource != loaded));
        App.Ui(() => Pick(brands, "goodsBrandGuid", "767"));

        var browser = Confirm(jdForm);
        try
        {
            // Confirming stores the mapping from the item's category name to the chosen class, and
            // it is read back here.
            Assert.Equal("sdzfcg-124336", SdzcyBus.getSdCatByJdName("台式机")["goodsClassGuid"].ToString());
            AssertFilled(browser, "5299.00", 3);
            Assert.StartsWith(App.Gov + "/files/", App.Eval(browser, "$('.link .shot img').attr('src')") as string);
        }
        finally
        {
            // The stored mapping is removed even on failure, so later runs start without it.
            Dbop.Instance.Execute("DELETE FROM jd_cat_map WHERE name = @p0", "台式机");
            // Closes the floating window's form whatever the outcome.
            App.Ui(() => browser.FindForm()?.Close());
        }
    }

    [Fact]
    public void APeersGoodsArePublishedFromJdFormInTheFloatingWindow()
    {
        App.Login("test");
        App.Load(App.Gov + "/gpmall-main-web/goodslibrary/goodsDetails?goodspriceguid=gp-1001");
        // Waits for `source_type` too, so the captured goods are complete before JdForm reads
        // them.
        App.Until(() => Resource.goods?["goodsPriceGuid"]?.ToString() == "gp-1001" && Resource.goods["source_type"] != null);

        var jdForm = ShowJdForm();
        // JdForm preselects the category of the captured goods.
        Assert.Equal("sdzfcg-124336", App.Ui(() => ((JObject)App.Field<ComboBox>(jdForm, "CatBox").SelectedItem)["goodsClassGuid"].ToString()));

        var browser = Confirm(jdForm);
        try
        {
            AssertFilled(browser, "5199.00", 2);
        }
        finally
        {
            App.Ui(() => browser.FindForm()?.Close());
        }
    }
}
