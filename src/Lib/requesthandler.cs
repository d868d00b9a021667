/*
 * Each gov API request gets its own CaptureHandler. Before the request loads, a new access_token
 * header replaces the stored token and cookie and starts a background account lookup. A stream
 * filter copies the response body into that handler's buffer. On completion, the body's data field
 * is parsed and routed by URL path into the matching Resource fields. Other addresses get null, so
 * CEF loads them normally.
 */
using CefSharp;
using CefSharp.Handler;
using CefSharp.ResponseFilter;
using Newtonsoft.Json.Linq;
using norlenia.Bus;
using norlenia.DB;
using System.IO;
using System.Text;
using System.Web;

namespace norlenia.Lib;

/// <summary>
/// Captures what the gov pages load: the login token from the request headers, and from the
/// answers the order list, the category parameters, a goods detail, the store being viewed and my
/// goods.
/// </summary>
public class requesthandler : RequestHandler
{
    protected override IResourceRequestHandler GetResourceRequestHandler(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame,
        IRequest request, bool isNavigation, bool isDownload, string requestInitiator, ref bool disableDefaultHandling)
    {
        // Only the API calls carry the token and the answers captured; pages and pictures are not buffered.
        return request.Url.Contains("ggzyjyzx.shandong.gov.cn") && request.Url.Contains("/api/") ? new CaptureHandler() : null;
    }

    private class CaptureHandler : ResourceRequestHandler
    {
        /// <summary>
        /// One buffer per handler, and a new handler is made for each request, so it holds only
        /// that request's body.
        /// </summary>
        private readonly MemoryStream body = new MemoryStream();

        protected override CefReturnValue OnBeforeResourceLoad(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IRequestCallback callback)
        {
            string token = request.Headers["access_token"];
            // Comparing with the stored token means the lookup runs once per new token, not on
            // every API call.
            if (!string.IsNullOrEmpty(token) && token != Resource.access_token)
            {
                Resource.access_token = token;
                Resource.sdzcy_cookie = request.Headers["Cookie"] ?? "";
                // Not awaited: the request continues at once, and IsSdzcyLogin keeps its old value
                // until the lookup ends.
                Task.Run(LoadAccount);
            }
            return CefReturnValue.Continue;
        }

        protected override IResponseFilter GetResourceResponseFilter(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IResponse response)
        {
            // StreamResponseFilter writes the bytes into body while passing them on to the page.
            return new StreamResponseFilter(body);
        }

        protected override void OnResourceLoadComplete(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request,
            IResponse response, UrlRequestStatus status, long receivedContentLength)
        {
            JToken data;
            try
            {
                data = JObject.Parse(Encoding.UTF8.GetString(body.ToArray()))["data"];
            }
            catch (Exception)
            {
                return;
            }
            // A missing or JSON-null data leaves every Resource field as it was.
            if (data == null || data.Type == JTokenType.Null)
            {
                return;
            }

            string url = request.Url;
            if (url.Contains("/api/order/v1/supOrderList"))
            {
                Resource.OrderList = (JArray)data["data"];
            }
            else if (url.Contains("/api/goodsClassParam/v1/list"))
            {
                // The publish form names each field paramList[group].goodsClassParamList[item].
                var list = new JArray();
                JArray groups = (JArray)data;
                for (int p = 0; p < groups.Count; p++)
                {
                    JArray items = (JArray)groups[p]["goodsClassParamList"];
                    for (int s = 0; s < items.Count; s++)
                    {
                        // Cloned so the answer is untouched. Example: the third item of the second
                        // group gets pindex 1 and sindex 2, matching
                        // paramList[1].goodsClassParamList[2].
                        JObject param = (JObject)items[s].DeepClone();
                        param["pindex"] = p;
                        param["sindex"] = s;
                        list.Add(param);
                    }
                }
                Resource.CatParams = list;
            }
            else if (url.Contains("/api/goods/v1/goodsDetail"))
            {
                Resource.sdzcy_goods = (JObject)data;
                Resource.goods = (JObject)data.DeepClone();
                Resource.goods["source_type"] = "0";
            }
            else if (url.Contains("/api/goods/v1/storeGoods"))
            {
                // The supplier comes from the page's own address (frame.Url), not from the API
                // request; a page address without supplierGuid gives "".
                Resource.CurrentSupplierGuid = HttpUtility.ParseQueryString(new Uri(frame.Url).Query)["supplierGuid"] ?? "";
                Resource.CurrentSupplierName = data["supplierName"]?.ToString() ?? "";
            }
            else if (url.Contains("/api/goods/v1/myGoodsPriceList"))
            {
                Resource.myGoodsPriceList = (JArray)data["data"];
                // Adding 9 before the integer division rounds up: a total of 10 gives 1, 11 gives
                // 2.
                Resource.myGoodsPriceListTotalPage = ((int)data["total"] + 9) / 10;
            }
        }

        /// <summary>Fills the login state from the new token and keeps the account for the login page's list.</summary>
        private static async Task LoadAccount()
        {
            // Goes through SdzcyBus with the token just stored; when that call fails, nothing
            // changes.
            JObject me = await SdzcyBus.me(1);
            if (me == null)
            {
                return;
            }
            Resource.sdzcy_account = me["account"].ToString();
            Resource.ComppanyName = me["supplierName"].ToString();
            Resource.supplierGuid = me["supplierGuid"].ToString();
            Resource.IsSdzcyLogin = true;
            // INSERT OR REPLACE keeps one row per account and moves its login_time forward, which
            // orders the login page's list.
            Dbop.Instance.Execute("INSERT OR REPLACE INTO accounts (account, supplierName, login_time) VALUES (@p0, @p1, @p2)",
                Resource.sdzcy_account, Resource.ComppanyName, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        }
    }
}
