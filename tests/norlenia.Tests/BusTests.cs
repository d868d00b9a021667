using Newtonsoft.Json.Linq;
using norlenia.Bus;
using norlenia.Lib;
using System.Net.Http;
using System.Text;
using Xunit;

namespace norlenia.Tests;

/// <summary>The gov platform's calls, against the stand-in server, as the account "bus".</summary>
[Collection("app")]
public class BusTests : IDisposable
{
    /// <summary>
    /// A field initializer runs before the constructor body replaces the token, so this holds the
    /// earlier session's token for Dispose.
    /// </summary>
    private readonly string token = Resource.access_token;

    public BusTests()
    {
        using var client = new HttpClient();
        // The answer's data.access_token is read without checks, so any other answer shape fails
        // every test of the class while it is being constructed.
        var answer = client.PostAsync(App.Gov + "/gp-auth-web/api/auth/v1/login",
            new StringContent("{\"account\":\"bus\",\"password\":\"pw\"}", Encoding.UTF8, "application/json")).Result;
        Resource.access_token = JObject.Parse(answer.Content.ReadAsStringAsync().Result)["data"]["access_token"].ToString();
    }

    public void Dispose()
    {
        Resource.access_token = token;
        // An empty saved token means no session was active before, so the login flag goes back to
        // false; any other token counts as logged in.
        Resource.IsSdzcyLogin = token != "";
    }

    [Fact]
    public async Task BrandsAreSearchedByKeyword()
    {
        JArray brands = await SdzcyBus.GetBrands("联想");
        Assert.NotEmpty(brands);
        Assert.All(brands, b => Assert.Contains("联想", b["goodsBrandName"].ToString()));
    }

    [Fact]
    public async Task PublishedGoodsAreFoundPutOnAndOffSaleAndDeleted()
    {
        // A fresh code on each run keeps the search by code from finding goods left by an earlier
        // run, which Assert.Single depends on.
        string code = "T-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        JObject published = await HsService.ListPublish(new JObject
        {
            ["name"] = "测试商品 " + code, ["code"] = code, ["goodsClassGuid"] = "sdzfcg-124336", ["goodsBrandGuid"] = "767", ["price"] = "100.00", ["unit"] = "台",
        }, 1);
        string goodsGuid = published["goodsGuid"].ToString(), priceGuid = published["goodsPriceGuid"].ToString();

        JObject mine = await SdzcyBus.myGoodsPriceList("1", "sdzfcg-124336", "767", "", code, "", "10", 1);
        Assert.Equal(goodsGuid, Assert.Single((JArray)mine["data"])["goodsGuid"].ToString());

        // The sale agreement id read here is passed to enSaleGoods; putting the goods on sale is
        // expected to answer status 1, and taking them off sale status 0.
        string agreement = await SdzcyBus.getGoodsSaleManagement(goodsGuid, 1);
        Assert.NotEqual("", agreement);
        Assert.Equal("1", (await HsService.enSaleGoods(goodsGuid, priceGuid, "99.00", agreement, 1))["status"].ToString());
        Assert.Equal("0", (await SdzcyBus.disSale(goodsGuid, priceGuid, "99.00", 1))["status"].ToString());
        Assert.NotNull(await SdzcyBus.deleteGoods(goodsGuid));
        // After the delete, a search by code alone, with no class or brand, must find nothing.
        Assert.Empty((JArray)(await SdzcyBus.myGoodsPriceList("1", "", "", "", code, "", "10", 1))["data"]);
    }

    [Fact]
    public async Task OrdersAreListedAndReadOneByOne()
    {
        JObject list = await SdzcyBus.FindOrdersList(1, "", "", "", "", "", "", 10);
        JToken first = ((JArray)list["data"]).First;
        JObject order = await SdzcyBus.GetOrdersInfo(first["orderGuid"].ToString());
        Assert.Equal(first["orderCode"], order["orderCode"]);
        Assert.NotEmpty((JArray)order["orderGoodsVOList"]);
    }

    [Fact]
    public async Task APictureIsUploadedAndServedBack()
    {
        string picture = Resource.jdimgroot + "jfs/t1/101/main.jpg";
        JObject answer = await SdzcyBus.UploadZcyPic(picture, 1);
        string path = answer["data"]["filePath"].ToString();
        Assert.StartsWith(App.Gov + "/files/", path);
        Assert.Equal(Common.GetImageBytes(picture), Common.GetImageBytes(path));
    }

    [Fact]
    public async Task TheSupplierListIsDecryptedWithItsKey()
    {
        // The list comes back encrypted together with a requestId; GetPrimaryKey fetches the key
        // for that id, and SM2Util.Decrypt turns data_string into a JSON array.
        JObject list = await SdzcyBus.SupplierList(2, 1, 1);
        string key = await SdzcyBus.GetPrimaryKey(list["requestId"].ToString());
        JArray suppliers = JArray.Parse(await SM2Util.Decrypt(key, list["data_string"].ToString()));
        Assert.Contains(suppliers, s => s["supplierGuid"].ToString() == "sup-001");
    }

    [Fact]
    public async Task ABadTokenAnswersNullAndEndsTheLogin()
    {
        // Starts from a logged-in state with a rejected token, so the test can see me answer null
        // and clear the flag; Dispose restores both afterwards.
        Resource.IsSdzcyLogin = true;
        Resource.access_token = "bad";
        Assert.Null(await SdzcyBus.me(1));
        Assert.False(Resource.IsSdzcyLogin);
    }
}
