// Stand-in for the gov platform (ggzyjyzx.shandong.gov.cn): the API of shared GOV-API.md over an
// in-memory store seeded from data/seed.json, the pages in pages/, uploaded files and the order CSV.
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using Org.BouncyCastle.Asn1.GM;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Utilities.Encoders;

static class Gov
{
    public const string HostName = "ggzyjyzx.shandong.gov.cn";
    const string FileUrl = "http://" + HostName + ":8282/files/";
    static readonly string Dir = AppContext.BaseDirectory;
    static readonly JsonSerializerOptions Opts = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    static readonly JsonObject Store = JsonNode.Parse(File.ReadAllText(Path.Combine(Dir, "data/seed.json"))).AsObject();
    static readonly JsonArray Goods = Store["goods"].AsArray(), Cats = Store["categories"].AsArray(), Brands = Store["brands"].AsArray(),
        Orders = Store["orders"].AsArray(), Suppliers = Store["suppliers"].AsArray();
    static readonly Dictionary<string, string> Tokens = new(), Keys = new();
    static readonly Dictionary<string, byte[]> Files = new();
    static int codes = 20240000;

    static readonly Dictionary<string, string> Pages = new()
    {
        ["/gpmall-main-web/index"] = "index.html",
        ["/gp-auth-web"] = "login.html",
        ["/gp-auth-web/index.html"] = "login.html",
        ["/gpmall-main-web/goodslibrary/goodsList"] = "goodsList.html",
        ["/gpmall-main-web/goodslibrary/goodsDetails"] = "goodsDetails.html",
        ["/gpmall-main-web/goodslibrary/goodsStore"] = "goodsStore.html",
        ["/gpmall-main-web/manage/goodslibrary/myGoodsList"] = "myGoods.html",
        ["/gpmall-main-web/manage/bpoc/supOrderList"] = "orders.html",
        ["/gpmall-main-web/manage/goodslibrary/goodsRecordDetail"] = "publish.html",
        ["/all-portal/gpfa-goodslibrary-web"] = "publish.html",
        ["/gpfa-main-web/index"] = "fa.html",
        ["/gov.js"] = "gov.js",
        ["/orders.js"] = "orders.js",
    };

    static Gov()
    {
        foreach (var g in Goods)
        {
            Fill(g.AsObject());
        }
    }

    public static Task Html(HttpContext ctx, string html)
    {
        ctx.Response.ContentType = "text/html; charset=utf-8";
        return ctx.Response.WriteAsync(html);
    }

    static Task Json(HttpContext ctx, int status, JsonObject answer)
    {
        ctx.Response.StatusCode = status;
        ctx.Response.ContentType = "application/json; charset=utf-8";
        return ctx.Response.WriteAsync(answer.ToJsonString(Opts));
    }

    /// <summary>The maker's public category list (JdForm's GetShelfCats): this platform's leaf categories.</summary>
    public static Task ShelfCats(HttpContext ctx) => Json(ctx, 200, new JsonObject
    {
        ["code"] = 200,
        ["data"] = new JsonArray(Cats.Where(c => S(c, "isLastChild") == "1").Select(c => (JsonNode)Pick(c, "goodsClassGuid", "goodsClassName")).ToArray()),
    });

    static Task Fail(HttpContext ctx, int status, string message) =>
        Json(ctx, status, new JsonObject { ["code"] = status, ["message"] = message });

    public static async Task Handle(HttpContext ctx)
    {
        string path = ctx.Request.Path.Value.TrimEnd('/');
        if (Pages.TryGetValue(path, out var page))
        {
            if (page.EndsWith(".js"))
            {
                ctx.Response.ContentType = "text/javascript; charset=utf-8";
                await ctx.Response.SendFileAsync(Path.Combine(Dir, "pages", page));
            }
            else
            {
                await Html(ctx, File.ReadAllText(Path.Combine(Dir, "pages", page)));
            }
            return;
        }
        if (path.StartsWith("/files/"))
        {
            string name = Path.GetFileName(path);
            byte[] bytes;
            lock (Files)
            {
                Files.TryGetValue(name, out bytes);
            }
            string seeded = Path.Combine(Dir, "data/img", name);
            bytes ??= File.Exists(seeded) ? File.ReadAllBytes(seeded) : null;
            if (bytes == null)
            {
                ctx.Response.StatusCode = 404;
                return;
            }
            ctx.Response.ContentType = bytes.FirstOrDefault() == 0x89 ? "image/png" : "image/jpeg";
            await ctx.Response.Body.WriteAsync(bytes);
            return;
        }
        bool export = path == "/gpmall-order/export.csv";
        int api = path.IndexOf("/api/");
        if (api < 0 && !export)
        {
            ctx.Response.StatusCode = 404;
            return;
        }

        var body = new JsonObject();
        if (ctx.Request.HasJsonContentType())
        {
            try
            {
                body = await JsonSerializer.DeserializeAsync<JsonObject>(ctx.Request.Body) ?? body;
            }
            catch (JsonException)
            {
            }
        }
        string P(string key) => body[key]?.ToString() ?? ctx.Request.Query[key].ToString();

        if (path.EndsWith("/auth/v1/login"))
        {
            // The sign-in stand-in: any non-empty account and password.
            if (P("account") == "" || P("password") == "")
            {
                await Fail(ctx, 400, "请输入账号和密码");
                return;
            }
            string token = Guid.NewGuid().ToString("N");
            lock (Store)
            {
                Tokens[token] = P("account");
                Supplier(P("account"));
            }
            await Json(ctx, 200, Ok(new JsonObject { ["access_token"] = token }));
            return;
        }
        string t = ctx.Request.Headers["access_token"].ToString();
        JsonObject sup = null;
        lock (Store)
        {
            if (Tokens.TryGetValue(t == "" ? ctx.Request.Query["access_token"].ToString() : t, out var account))
            {
                sup = Supplier(account);
            }
        }
        if (sup == null)
        {
            await Fail(ctx, 401, "未登录或登录已过期");
            return;
        }
        if (export)
        {
            // The listed orders as CSV, one line per order goods (the order list's 导出 link).
            var csv = new StringBuilder("\uFEFF订单编号,采购单位,供应商,商品名称,数量,单价,小计,订单金额,状态\r\n");
            lock (Store)
            {
                foreach (var o in Call("order/v1/supOrderList", P, body, sup)["data"].AsArray())
                {
                    foreach (var g in o["orderGoodsVOList"].AsArray())
                    {
                        var cells = new[] { o["orderCode"], o["orgName"], o["supplierName"], g["goodsName"], g["qty"], g["finalPrice"], g["agreementTotal"], o["agreementTotal"], o["statusName"] };
                        csv.Append(string.Join(",", cells.Select(c => "\"" + c?.ToString().Replace("\"", "\"\"") + "\""))).Append("\r\n");
                    }
                }
            }
            ctx.Response.ContentType = "text/csv; charset=utf-8";
            ctx.Response.Headers.ContentDisposition = "attachment; filename=orders.csv";
            await ctx.Response.WriteAsync(csv.ToString());
            return;
        }
        if (path.EndsWith("/file/v1/upload"))
        {
            var file = ctx.Request.HasFormContentType ? (await ctx.Request.ReadFormAsync()).Files["file"] : null;
            if (file == null)
            {
                await Fail(ctx, 400, "请选择文件");
                return;
            }
            var ms = new MemoryStream();
            await file.CopyToAsync(ms);
            byte[] bytes = ms.ToArray();
            string name = Id() + (bytes.FirstOrDefault() == 0x89 ? ".png" : ".jpg");
            lock (Files)
            {
                Files[name] = bytes;
            }
            await Json(ctx, 200, Ok(new JsonObject { ["filePath"] = FileUrl + name }));
            return;
        }
        JsonNode data;
        try
        {
            lock (Store)
            {
                data = Call(path[(api + 5)..], P, body, sup);
            }
        }
        catch (KeyNotFoundException)
        {
            await Fail(ctx, 404, "不存在");
            return;
        }
        await Json(ctx, 200, Ok(data));
    }

    static JsonObject Ok(JsonNode data) => new() { ["code"] = 200, ["message"] = "ok", ["data"] = data };

    /// <summary>One API call (path after /api/); answers the data, a clone of the store's.</summary>
    static JsonNode Call(string call, Func<string, string> p, JsonObject body, JsonObject sup)
    {
        string mine = S(sup, "supplierGuid");
        switch (call)
        {
            case "auth/v1/me":
                return Pick(sup, "account", "supplierGuid", "supplierName");
            case "goodsBrand/v1/getGoodsBrandBySDSupplier":
                return Page(Brands.Where(b => Has(b, "goodsBrandName", p)), p);
            case "goodsClass/v1/list":
                return Page(Cats.Where(c => Has(c, "goodsClassName", p)).Select(c => Pick(c, "goodsClassGuid", "goodsClassName", "isLastChild")), p, 100);
            case "goodsClass/v1/detail":
                return Pick(Find(Cats, "goodsClassGuid", p), "goodsClassGuid", "goodsClassName", "isLastChild");
            case "goodsClassParam/v1/list":
                return Find(Cats, "goodsClassGuid", p)["paramList"]?.DeepClone() ?? new JsonArray();
            case "goods/v1/myGoodsPriceList":
                return Page(Goods.Where(g => S(g, "supplierGuid") == mine && Is(g, "goodsClassGuid", p) && Is(g, "goodsBrandGuid", p)
                    && Has(g, "name", p) && Is(g, "code", p) && Is(g, "status", p)), p);
            case "goods/v1/myGoodsNum":
                var my = Goods.Where(g => S(g, "supplierGuid") == mine).Select(g => S(g, "status")).ToList();
                return new JsonArray(my.Count, my.Count(s => s == "1"), my.Count(s => s == "0"), my.Count(s => s == "3"));
            case "goods/v1/storeGoods":
                string store = p("supplierGuid");
                var list = Page(Goods.Where(g => S(g, "status") == "1" && (store == "" || S(g, "supplierGuid") == store)), p, 20);
                list["supplierName"] = S(Suppliers.FirstOrDefault(s => S(s, "supplierGuid") == store), "supplierName");
                return list;
            case "goods/v1/goodsDetail":
                return Find(Goods, "goodsPriceGuid", p).DeepClone();
            case "goods/v1/publish":
                var goods = body.DeepClone().AsObject();
                goods.Remove("goodsGuid");
                goods.Remove("goodsPriceGuid");
                goods.Remove("goodsCode");
                goods["supplierGuid"] = mine;
                goods["status"] = "0";
                Fill(goods);
                Goods.Add(goods);
                return Pick(goods, "goodsGuid", "goodsPriceGuid");
            case "goods/v1/saleManagement":
                Mine(p, mine);
                return new JsonObject { ["supplierAgreementGuid"] = "agr-" + mine };
            case "goods/v1/enSale":
            case "goods/v1/disSale":
                var item = Mine(p, mine);
                item["status"] = call.EndsWith("enSale") ? "1" : "0";
                if (p("currentPrice") != "")
                {
                    item["currentPrice"] = p("currentPrice");
                }
                return item.DeepClone();
            case "goods/v1/delete":
                Goods.Remove(Mine(p, mine));
                return null;
            case "supplier/v1/list":
                // SM2 (C1C3C2, hex without C1's 04) under a new key pair; primaryKey gives its private key.
                var domain = new ECDomainParameters(GMNamedCurves.GetByName("SM2P256V1"));
                var generator = new ECKeyPairGenerator();
                generator.Init(new ECKeyGenerationParameters(domain, new SecureRandom()));
                var pair = generator.GenerateKeyPair();
                var sm2 = new SM2Engine(SM2Engine.Mode.C1C3C2);
                sm2.Init(true, new ParametersWithRandom(pair.Public, new SecureRandom()));
                byte[] plain = Encoding.UTF8.GetBytes(Page(Suppliers.Select(s => Pick(s, "supplierGuid", "supplierName")), p)["data"].ToJsonString(Opts));
                string id = Id();
                Keys[id] = ((ECPrivateKeyParameters)pair.Private).D.ToString(16).PadLeft(64, '0');
                return new JsonObject { ["requestId"] = id, ["data_string"] = Hex.ToHexString(sm2.ProcessBlock(plain, 0, plain.Length))[2..] };
            case "supplier/v1/primaryKey":
                return Keys[p("requestId")];
            case "order/v1/supOrderList":
                return Page(Orders.Where(o => Has(o, "orderCode", p) && Has(o, "orgName", p) && Has(o, "projectCode", p) && Has(o, "projectName", p)
                    && Is(o, "auditStatus", p) && o["orderGoodsVOList"].AsArray().Any(g => Has(g, "goodsClassName", p))), p);
            case "order/v1/orderInfo":
                return Find(Orders, "orderGuid", p).DeepClone();
        }
        throw new KeyNotFoundException();
    }

    /// <summary>Fills the fields a goods item lacks, from its category, brand, supplier and pictures.</summary>
    static void Fill(JsonObject g)
    {
        string id = Id();
        g["goodsGuid"] ??= "g" + id;
        g["goodsPriceGuid"] ??= "gp" + id;
        g["goodsCode"] ??= "SD" + ++codes;
        g["goodsClassName"] ??= S(Cats.FirstOrDefault(c => S(c, "goodsClassGuid") == S(g, "goodsClassGuid")), "goodsClassName");
        g["goodsBrandName"] ??= S(Brands.FirstOrDefault(b => S(b, "goodsBrandGuid") == S(g, "goodsBrandGuid")), "goodsBrandName");
        g["supplierName"] = S(Suppliers.FirstOrDefault(s => S(s, "supplierGuid") == S(g, "supplierGuid")), "supplierName");
        foreach (var key in new[] { "currentPrice", "salesPrice", "marketPrice" })
        {
            g[key] ??= S(g, "price");
        }
        g["unit"] ??= "台";
        var pictures = (g["pictureList"] ??= new JsonArray()).AsArray();
        g["mainpic"] ??= S(pictures.FirstOrDefault(x => S(x, "mainPct") == "1") ?? pictures.FirstOrDefault(), "filePath");
        g["goodsContent"] ??= string.Concat(pictures.Select(x => $"<p><img src=\"{S(x, "filePath")}\"></p>"));
        g["goodsExternalPriceList"] ??= new JsonArray();
    }

    /// <summary>The supplier of an account; an unknown account gets one made for it.</summary>
    static JsonObject Supplier(string account)
    {
        if (Suppliers.FirstOrDefault(s => S(s, "account") == account) is not JsonObject sup)
        {
            sup = new JsonObject { ["account"] = account, ["supplierGuid"] = "sup-" + account, ["supplierName"] = account + "商贸有限公司" };
            Suppliers.Add(sup);
        }
        return sup;
    }

    static JsonObject Page(IEnumerable<JsonNode> items, Func<string, string> p, int size = 10)
    {
        var all = items.ToList();
        size = Int(p("pageSize"), size);
        var rows = all.Skip((Int(p("pageNum"), 1) - 1) * size).Take(size).Select(x => x.DeepClone());
        return new JsonObject { ["data"] = new JsonArray(rows.ToArray()), ["total"] = all.Count };
    }

    static JsonObject Pick(JsonNode node, params string[] keys) =>
        new(keys.Select(k => KeyValuePair.Create(k, node[k]?.DeepClone())));

    static JsonNode Find(JsonArray list, string key, Func<string, string> p) =>
        list.FirstOrDefault(x => S(x, key) == p(key)) ?? throw new KeyNotFoundException();

    static JsonObject Mine(Func<string, string> p, string mine) =>
        Goods.FirstOrDefault(g => S(g, "goodsGuid") == p("goodsGuid") && S(g, "supplierGuid") == mine)?.AsObject() ?? throw new KeyNotFoundException();

    static string S(JsonNode node, string key) => node?[key]?.ToString() ?? "";

    /// <summary>Filters: an empty value matches all; Has is "contains", Is is "equals".</summary>
    static bool Has(JsonNode node, string key, Func<string, string> p) => S(node, key).Contains(p(key));

    static bool Is(JsonNode node, string key, Func<string, string> p) => p(key) == "" || S(node, key) == p(key);

    static int Int(string value, int fallback) => int.TryParse(value, out int n) && n > 0 ? n : fallback;

    static string Id() => Guid.NewGuid().ToString("N")[..16];
}
