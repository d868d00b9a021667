// Stand-in for the servers the program talks to, answering by host name: the gov platform
// (Gov.cs), JD's product pages and images, and the maker's licence server, which refuses all but
// its public category list (the gov platform's leaf categories): it grants no licence.
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json.Nodes;

var dir = AppContext.BaseDirectory;
var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = dir });
builder.Logging.SetMinimumLevel(LogLevel.Warning);
var cert = MakeCertificate();
builder.WebHost.ConfigureKestrel(k =>
{
    k.Limits.MaxRequestBodySize = null;
    k.Listen(IPAddress.Loopback, 80);
    k.Listen(IPAddress.Loopback, 8282);
    k.Listen(IPAddress.Loopback, 443, o => o.UseHttps(cert));
    k.Listen(IPAddress.Loopback, 8182, o => o.UseHttps(cert));
});
var app = builder.Build();
var jd = JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "data/jd.json")))["products"].AsArray();
var images = Directory.GetFiles(Path.Combine(dir, "data/img")).Order().ToArray();

app.Run(async ctx =>
{
    string host = ctx.Request.Host.Host, path = ctx.Request.Path.Value ?? "/";
    var res = ctx.Response;
    if (path == "/jquery.js")
    {
        res.ContentType = "text/javascript";
        await res.SendFileAsync(Path.Combine(dir, "jquery.js"));
    }
    else if (host == "api.helper.example" && path == "/api/user/Account/GetShelfCats" && HttpMethods.IsGet(ctx.Request.Method))
    {
        await Gov.ShelfCats(ctx);
    }
    else if (host == "helper.example" || host.EndsWith(".helper.example"))
    {
        // The licence server: every request is refused, so nothing grants a licence.
        res.StatusCode = 403;
        if (ctx.Request.Headers.Accept.ToString().Contains("text/html"))
        {
            await Gov.Html(ctx, "<!DOCTYPE html><meta charset=\"utf-8\"><title>403</title><h2>403 未授权</h2>");
        }
        else
        {
            res.ContentType = "application/json; charset=utf-8";
            await res.WriteAsync("{\"code\":403,\"message\":\"未授权\"}");
        }
    }
    else if (host == Gov.HostName)
    {
        await Gov.Handle(ctx);
    }
    else if (host == "img14.360buyimg.com")
    {
        // Any picture path gets one of the placeholder images, always the same one for a path.
        res.ContentType = "image/png";
        await res.SendFileAsync(images[path.Sum(c => c) % images.Length]);
    }
    else if (host == "www.jd.com" && path == "/")
    {
        await Gov.Html(ctx, Page("京东(JD.COM)", "", "<h2>京东</h2><ul>" + string.Concat(jd.Select(p =>
            $"<li><a href=\"https://item.jd.com/{p["id"]}.html\">{E(p["name"])}</a> ¥{E(p["price"])}</li>")) + "</ul>"));
    }
    else if (host == "item.jd.com" && jd.FirstOrDefault(p => path == $"/{p["id"]}.html") is JsonNode p)
    {
        await Gov.Html(ctx, Item(p));
    }
    else
    {
        res.StatusCode = 404;
    }
});
app.Run();

// A product page with what JdCrawl reads: shop nickname, price, thumbnails, breadcrumb, base
// parameters, the spec table, the title and the canonical link.
static string Item(JsonNode p)
{
    string id = p["id"].ToString(), name = E(p["name"]);
    var crumb = p["crumb"].AsArray().Select(c => E(c)).Append(name).Select(c => $"<div class=\"item\">{c}</div>");
    var thumbs = p["images"].AsArray().Select(i => $"<li><img src=\"http://img14.360buyimg.com/n1/{E(i)}\" data-url=\"{E(i)}\" width=\"50\"></li>");
    var bases = p["base"].AsObject().Select(kv => $"<div class=\"item\"><div class=\"name\">{E(kv.Key)}</div><div class=\"text\">{E(kv.Value)}</div></div>");
    var specs = p["spec"].AsObject().Select(g => $"<div class=\"Ptable-item\"><h3>{E(g.Key)}</h3><dl>"
        + string.Concat(g.Value.AsObject().Select(kv => $"<dt>{E(kv.Key)}</dt><dd>{E(kv.Value)}</dd>")) + "</dl></div>");
    return Page(name + " - 京东", $"<link rel=\"canonical\" href=\"https://item.jd.com/{id}.html\">",
        $"<div id=\"crumb-wrap\">{string.Join("<div class=\"item sep\">&gt;</div>", crumb)}</div>"
        + $"<ul id=\"spec-list\">{string.Concat(thumbs)}</ul>"
        + $"<h3><span class=\"sku-title-name\">{name}</span></h3>"
        + $"<p>京东价 <span class=\"price\">¥{E(p["price"])}</span></p>"
        + $"<p>店铺 <a class=\"nickname\" href=\"https://www.jd.com/\">{E(p["shop"])}</a></p>"
        + $"<div class=\"goods-base\">{string.Concat(bases)}</div><div class=\"Ptable\">{string.Concat(specs)}</div>");
}

static string Page(string title, string head, string body) =>
    $"<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>{E(title)}</title>{head}<script src=\"/jquery.js\"></script>"
    + "<style>#crumb-wrap div,#spec-list li,.goods-base div{display:inline-block;margin-right:6px}</style></head>"
    + $"<body>{body}</body></html>";

static string E(object value) => WebUtility.HtmlEncode(value?.ToString());

// A self-signed certificate for every https host, made in memory at start.
static X509Certificate2 MakeCertificate()
{
    using var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
    var request = new CertificateRequest("CN=stand-in servers", key, HashAlgorithmName.SHA256);
    var names = new SubjectAlternativeNameBuilder();
    foreach (var name in new[] { Gov.HostName, "www.jd.com", "item.jd.com", "img14.360buyimg.com" })
    {
        names.AddDnsName(name);
    }
    request.CertificateExtensions.Add(names.Build());
    using var cert = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
    return X509CertificateLoader.LoadPkcs12(cert.Export(X509ContentType.Pfx), null);
}
