using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using norlenia.DB;
using norlenia.Lib;

namespace norlenia.Bus;

/// <summary>
/// The gov platform's API (paths in shared GOV-API.md), called with the headers of the pages'
/// own scripts. Each call returns the answer's data, or null when the call fails.
/// </summary>
public static class SdzcyBus
{
    internal const string Host = "http://ggzyjyzx.shandong.gov.cn:8282";
    private const string Api = "/gpmall-goodslibrary/api/";

    // No cookie container: the maker's calls send their cookie as a header.
    internal static readonly HttpClient Client = new HttpClient(new HttpClientHandler { UseCookies = false });

    /// <summary>
    /// Sends a JSON body (or the HttpContent given) and returns the answer when its code is 200.
    /// Gov calls carry the gov token, and a 401 ends the gov login; other hosts (the maker's) get
    /// the licence token and cookie.
    /// </summary>
    internal static async Task<JObject> Call(HttpMethod method, string url, object body = null)
    {
        try
        {
            using var request = new HttpRequestMessage(method, url);
            bool gov = url.StartsWith(Host);
            request.Headers.TryAddWithoutValidation("access_token", gov ? Resource.access_token : Resource.second_access_token);
            if (gov)
            {
                request.Headers.TryAddWithoutValidation("regioncode", "370001");
                request.Headers.TryAddWithoutValidation("regionguid", "1487001");
                request.Headers.TryAddWithoutValidation("timestamp", Common.GetUnixTime13());
            }
            else
            {
                request.Headers.TryAddWithoutValidation("Cookie", Resource.second_cookie);
            }
            request.Content = body as HttpContent ?? (body == null ? null : new StringContent(JToken.FromObject(body).ToString(Formatting.None), Encoding.UTF8, "application/json"));
            using var response = await Client.SendAsync(request).ConfigureAwait(false);
            if (gov && response.StatusCode == HttpStatusCode.Unauthorized) Resource.IsSdzcyLogin = false;
            if (!response.IsSuccessStatusCode) return null;
            var answer = JObject.Parse(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
            return (int?)answer["code"] == 200 ? answer : null;
        }
        catch (Exception)
        {
            return null;
        }
    }

    internal static async Task<JToken> Get(string path) => (await Call(HttpMethod.Get, Host + path))?["data"];

    internal static async Task<JToken> Post(string path, object body) => (await Call(HttpMethod.Post, Host + path, body))?["data"];

    private static string Q(string value) => Uri.EscapeDataString(value ?? "");

    private static int Int(string value) => int.TryParse(value, out var n) ? n : 1;

    public static async Task<JObject> me(int type) => await Get("/gp-auth-web/api/auth/v1/me") as JObject;

    public static async Task<JArray> GetBrands(string keyword) =>
        (await Post(Api + "goodsBrand/v1/getGoodsBrandBySDSupplier", new JObject { ["goodsClassGuid"] = "1040101", ["type"] = 4, ["goodsBrandName"] = keyword, ["pageNum"] = 1, ["pageSize"] = 20 }))?["data"] as JArray;

    public static async Task<JArray> GetCats(string keyword) =>
        (await Post(Api + "goodsClass/v1/list", new JObject { ["goodsClassName"] = keyword }))?["data"] as JArray;

    /// <summary>Whether the category is a leaf (only leaves take goods). Blocks the caller.</summary>
    public static bool getLastChild(string goodsClassGuid)
    {
        var last = Task.Run(() => Get(Api + "goodsClass/v1/detail?goodsClassGuid=" + Q(goodsClassGuid))).GetAwaiter().GetResult()?["isLastChild"]?.ToString().ToLower();
        return last == "1" || last == "true";
    }

    public static async Task<JObject> myGoodsPriceList(string pageNum, string goodsClassGuid, string goodsBrandGuid, string name, string code, string status, string pageSize, int type) =>
        await Post(Api + "goods/v1/myGoodsPriceList", new JObject { ["pageNum"] = Int(pageNum), ["goodsClassGuid"] = goodsClassGuid, ["goodsBrandGuid"] = goodsBrandGuid, ["name"] = name, ["code"] = code, ["status"] = status, ["pageSize"] = Int(pageSize) }) as JObject;

    public static async Task<JArray> MyGoodsNum() => await Post(Api + "goods/v1/myGoodsNum", new JObject()) as JArray;

    /// <summary>A store's goods: data {data, total, supplierName}.</summary>
    public static async Task<JObject> StoreGoods2(string supplierGuid, string page, int type) =>
        await Post(Api + "goods/v1/storeGoods", new JObject { ["supplierGuid"] = supplierGuid, ["pageNum"] = Int(page) }) as JObject;

    /// <summary>The supplier agreement guid the goods go on sale under, or "".</summary>
    public static async Task<string> getGoodsSaleManagement(string goodsGuid, int type) =>
        (await Post(Api + "goods/v1/saleManagement", new JObject { ["goodsGuid"] = goodsGuid }))?["supplierAgreementGuid"]?.ToString() ?? "";

    public static async Task<JObject> disSale(string goodsGuid, string goodsPriceGuid, string currentPrice, int type) =>
        await Post(Api + "goods/v1/disSale", new JObject { ["goodsGuid"] = goodsGuid, ["goodsPriceGuid"] = goodsPriceGuid, ["currentPrice"] = currentPrice }) as JObject;

    /// <summary>Delete answers no data, so this returns the whole answer (null on failure).</summary>
    public static Task<JObject> deleteGoods(string goodsGuid) =>
        Call(HttpMethod.Post, Host + Api + "goods/v1/delete", new JObject { ["goodsGuid"] = goodsGuid });

    /// <summary>Downloads the picture and uploads it; returns the whole answer (data.filePath).</summary>
    public static async Task<JObject> UploadZcyPic(string url, int type)
    {
        try
        {
            return await UploadZcyPicFromByte(await Client.GetByteArrayAsync(url), type);
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>Uploads picture bytes as multipart "file"; returns the whole answer (data.filePath).</summary>
    public static Task<JObject> UploadZcyPicFromByte(byte[] bytes, int type)
    {
        if (bytes == null) return Task.FromResult<JObject>(null);
        var content = new MultipartFormDataContent();
        content.Add(new ByteArrayContent(bytes), "file", "image." + (Common.GetFileSuffix(bytes) ?? "jpg").ToLower());
        return Call(HttpMethod.Post, Host + Api + "file/v1/upload", content);
    }

    /// <summary>Encrypted supplier list: data {requestId, data_string}; see GetPrimaryKey.</summary>
    public static async Task<JObject> SupplierList(int type, int pageNum, int pageSize) =>
        await Post(Api + "supplier/v1/list", new JObject { ["pageNum"] = pageNum, ["pageSize"] = pageSize, ["type"] = type }) as JObject;

    /// <summary>The private key (hex) that decrypts the supplier list of that request.</summary>
    public static async Task<string> GetPrimaryKey(string requestId) =>
        (await Get(Api + "supplier/v1/primaryKey?requestId=" + Q(requestId)))?.ToString();

    public static async Task<JObject> FindOrdersList(int pageNum, string orderCode, string orgName, string projectCode, string projectName, string goodsClassName, string auditStatus, int pageSize) =>
        await Post("/gpmall-order/api/order/v1/supOrderList", new JObject { ["pageNum"] = pageNum, ["pageSize"] = pageSize, ["orderCode"] = orderCode, ["orgName"] = orgName, ["projectCode"] = projectCode, ["projectName"] = projectName, ["goodsClassName"] = goodsClassName, ["auditStatus"] = auditStatus }) as JObject;

    public static async Task<JObject> GetOrdersInfo(string orderGuid) =>
        await Get("/gpmall-order/api/order/v1/orderInfo?orderGuid=" + Q(orderGuid)) as JObject;

    /// <summary>The gov category saved for a JD category name, or null.</summary>
    public static JObject getSdCatByJdName(string name)
    {
        var rows = Dbop.Instance.Query("SELECT goodsClassGuid, goodsClassName FROM jd_cat_map WHERE name = @p0", name);
        return rows.Count > 0 ? (JObject)rows[0] : null;
    }

    public static void saveSdCatByJdName(JObject cat)
    {
        Dbop.Instance.Execute("INSERT OR REPLACE INTO jd_cat_map (name, goodsClassGuid, goodsClassName) VALUES (@p0, @p1, @p2)", cat["name"], cat["goodsClassGuid"], cat["goodsClassName"]);
    }
}
