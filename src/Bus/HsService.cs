using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using norlenia.Lib;

namespace norlenia.Bus;

/// <summary>
/// The maker's server (licence, background work, watermark removal) and the gov calls that the
/// background work uses.
/// </summary>
public static class HsService
{
    /// <summary>A call to the maker's server: its data, or null when refused or failed.</summary>
    private static async Task<JToken> Maker(HttpMethod method, string path, JObject body = null) =>
        (await SdzcyBus.Call(method, Resource.ApiHostRelease + path, body))?["data"];

    /// <summary>
    /// The licence login. Only the server's answer sets the licence; with no answer nothing is
    /// set and this returns false.
    /// </summary>
    public static async Task<bool> Login()
    {
        var data = await Maker(HttpMethod.Post, "/api/user/Account/Login", new JObject
        {
            ["sdzcy_account"] = Resource.sdzcy_account,
            ["supplierGuid"] = Resource.supplierGuid,
            ["ComppanyName"] = Resource.ComppanyName,
            ["version"] = Common.getAppSettings("version")
        }) as JObject;
        if (data == null) return false;
        Resource.second_access_token = (string)data["access_token"] ?? "";
        Resource.second_cookie = (string)data["cookie"] ?? "";
        Resource.level = (string)data["level"] ?? "";
        Resource.status = (bool?)data["status"] ?? false;
        Resource.end_time = (string)data["end_time"] ?? "";
        Resource.current_day_remain_num = (int?)data["current_day_remain_num"] ?? 0;
        Resource.task_status = (bool?)data["task_status"] ?? false;
        return true;
    }

    /// <summary>
    /// Fetches a list of work items from the maker's server, handles each, and posts each result
    /// back with the item's id. Any failure ends the round.
    /// </summary>
    private static async Task Work(string name, Func<JObject, Task<JObject>> handle)
    {
        try
        {
            if (await Maker(HttpMethod.Get, "/api/user/Task/" + name) is not JArray items) return;
            foreach (JObject item in items)
                await Maker(HttpMethod.Post, "/api/user/Task/" + name + "Done", new JObject { ["id"] = item["id"], ["result"] = await handle(item) });
        }
        catch (Exception)
        {
        }
    }

    /// <summary>Copies stores' goods lists: items {id, supplierGuid, page}.</summary>
    public static Task CrawlShopGoods() => Work("CrawlShop", t => SdzcyBus.StoreGoods2((string)t["supplierGuid"], (string)t["page"], 1));

    /// <summary>Publishes goods: items {id, goods}.</summary>
    public static Task CrawlGoodsPublish() => Work("GoodsPublish", t => ListPublish((JObject)t["goods"], 1));

    /// <summary>Puts copied goods on sale: items {id, goodsGuid, goodsPriceGuid, currentPrice}.</summary>
    public static Task CopyShopGoodsShelf() => Work("GoodsShelf", EnSale);

    /// <summary>Tasks of a type: publish, enSale, disSale, delete.</summary>
    public static Task dealTask() => Work("Task", t => (string)t["type"] switch
    {
        "publish" => ListPublish((JObject)t["goods"], 1),
        "enSale" => EnSale(t),
        "disSale" => SdzcyBus.disSale((string)t["goodsGuid"], (string)t["goodsPriceGuid"], (string)t["currentPrice"], 1),
        "delete" => SdzcyBus.deleteGoods((string)t["goodsGuid"]),
        _ => Task.FromResult<JObject>(null)
    });

    private static async Task<JObject> EnSale(JObject t)
    {
        if (Resource.supplierAgreementGuid == "") Resource.supplierAgreementGuid = await SdzcyBus.getGoodsSaleManagement((string)t["goodsGuid"], 1);
        return await enSaleGoods((string)t["goodsGuid"], (string)t["goodsPriceGuid"], (string)t["currentPrice"], Resource.supplierAgreementGuid, 1);
    }

    /// <summary>Publishes goods on the gov platform: data {goodsGuid, goodsPriceGuid}.</summary>
    public static async Task<JObject> ListPublish(JObject goods, int type) =>
        await SdzcyBus.Post("/gpmall-goodslibrary/api/goods/v1/publish", goods) as JObject;

    public static async Task<JObject> enSaleGoods(string goodsGuid, string goodsPriceGuid, string currentPrice, string supplierAgreementGuid, int type) =>
        await SdzcyBus.Post("/gpmall-goodslibrary/api/goods/v1/enSale", new JObject { ["goodsGuid"] = goodsGuid, ["goodsPriceGuid"] = goodsPriceGuid, ["currentPrice"] = currentPrice, ["supplierAgreementGuid"] = supplierAgreementGuid }) as JObject;

    /// <summary>
    /// The picture with the watermark picture (main_watermark for "main", else detail_watermark)
    /// drawn across its bottom at its width; JPEG stays JPEG, others become PNG. Null on failure.
    /// </summary>
    public static async Task<byte[]> AddWatermark(string url, string type)
    {
        try
        {
            using var picture = Image.FromStream(new MemoryStream(await SdzcyBus.Client.GetByteArrayAsync(url)));
            using var mark = Image.FromStream(new MemoryStream(await SdzcyBus.Client.GetByteArrayAsync(type == "main" ? Resource.main_watermark : Resource.detail_watermark)));
            using var bitmap = new Bitmap(picture.Width, picture.Height);
            using (var g = Graphics.FromImage(bitmap))
            {
                g.DrawImage(picture, 0, 0, picture.Width, picture.Height);
                int height = mark.Height * picture.Width / mark.Width;
                g.DrawImage(mark, 0, picture.Height - height, picture.Width, height);
            }
            var format = picture.RawFormat.Equals(ImageFormat.Jpeg) ? ImageFormat.Jpeg : ImageFormat.Png;
            using var output = new MemoryStream();
            bitmap.Save(output, format);
            return output.ToArray();
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>The picture without its watermark, from the maker's service; "" on failure.</summary>
    public static async Task<string> DisWatermark(string url) =>
        (await Maker(HttpMethod.Post, "/api/user/Account/DisWatermark", new JObject { ["url"] = url }))?.ToString() ?? "";
}
