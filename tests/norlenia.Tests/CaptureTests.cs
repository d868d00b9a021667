/*
 * Drives the capture features through Form1's buttons and browser while logged in as "demo". Each
 * test then checks what the program stored in the shared Resource fields: goods read from a JD
 * product page or a gov detail page, the store-collect permission gate, and the supplier's own
 * goods list.
 */
using norlenia.Lib;
using Xunit;

namespace norlenia.Tests;

[Collection("app")]
public class CaptureTests
{
    [Fact]
    public void AJdProductIsReadAndItsCollectButtonStopsAtTheLicence()
    {
        App.Login("demo");
        // Clearing the id first keeps a capture left by an earlier test from satisfying the wait
        // below.
        Resource.goodspriceguid = "";
        App.Click("CrawlJd");
        App.Until(() => App.Browser.Address.StartsWith("https://www.jd.com/"));
        App.Until(() => App.Eval("document.querySelectorAll('a[href*=\"item.jd.com/100012345\"]').length") is int n && n > 0);
        App.Eval("document.querySelector('a[href*=\"item.jd.com/100012345\"]').click()");
        // Waits up to 30 s for both the captured id and the collect button becoming enabled.
        App.Until(() => Resource.goodspriceguid == "100012345" && App.Ui(() => App.Field<AntdUI.Button>("CrawlGoodsBtn").Enabled), 30);

        Assert.Equal("1", Resource.goods["source_type"].ToString());
        Assert.Equal("5299.00", Resource.goods["price"].ToString());
        Assert.Equal("启天M455", Resource.goods["code"].ToString());
        Assert.Equal("台式机", Resource.goods["goodsClassName"].ToString());
        Assert.Equal("联想（Lenovo）", Resource.goods["goodsBrandName"].ToString());
        Assert.Equal("16GB", Resource.goods["params"]["内存容量"].ToString());
        Assert.Equal(3, Resource.goods["ImageList"].Count());
        Assert.Equal(Resource.jdimgroot + "jfs/t1/102/front.jpg", Resource.goods["ImageList"][0]["image_url"].ToString());

        App.Click("CrawlGoodsBtn");
        Assert.Equal("此账户的使用权限已过期,请联系业务人员续费", App.CloseMessageBox());
    }

    [Fact]
    public void AGovGoodsDetailIsCaptured()
    {
        App.Login("demo");
        App.Load(App.Gov + "/gpmall-main-web/goodslibrary/goodsDetails?goodspriceguid=gp-1001");
        // Resource.goods may still be null or hold another product here, hence the
        // null-conditional reads.
        App.Until(() => Resource.goods?["goodsPriceGuid"]?.ToString() == "gp-1001");
        Assert.Equal("0", Resource.goods["source_type"].ToString());
        Assert.Equal("gp-1001", Resource.sdzcy_goods["goodsPriceGuid"].ToString());
        Assert.Equal("gp-1001", Resource.goodspriceguid);
        App.Until(() => App.Ui(() => App.Field<AntdUI.Button>("CrawlGoodsBtn").Enabled));
    }

    [Fact]
    public void StoreCollectingNeedsTheVipLevel()
    {
        App.Login("demo");
        App.Load(App.Gov + "/gpmall-main-web/goodslibrary/goodsStore?supplierGuid=sup-002");
        App.Until(() => App.Ui(() => App.Field<AntdUI.Button>("buttonCrawlFactory").Enabled));
        App.Click("buttonCrawlFactory");
        Assert.Equal("您当前的版本没有权限采集店铺。", App.CloseMessageBox());
    }

    [Fact]
    public void MyGoodsAreCaptured()
    {
        App.Login("demo");
        // An empty list makes a count above zero show a fresh capture, not one left by an earlier
        // test.
        Resource.myGoodsPriceList = new Newtonsoft.Json.Linq.JArray();
        App.Click("GoodsCenterBtn");
        App.Until(() => Resource.myGoodsPriceList.Count > 0);
        Assert.All(Resource.myGoodsPriceList, g => Assert.Equal("sup-001", g["supplierGuid"].ToString()));
        Assert.True(Resource.myGoodsPriceListTotalPage >= 1);
    }
}
