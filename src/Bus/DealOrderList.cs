/*
 * Adds download controls to order pages shown in an embedded Chromium browser by running jQuery
 * snippets inside the page. Each method polls the page source until marker text appears or a
 * deadline passes, then evaluates a script whose controls call functions on a page-side object
 * named cs. DealOrderListGoods adds two links per row, indexed against Resource.OrderList, while
 * DealOrder adds one export button to the toolbar.
 */
using System;
using System.Threading.Tasks;
using CefSharp;
using CefSharp.WinForms;
using Newtonsoft.Json.Linq;
using norlenia.Lib;

namespace norlenia.Bus
{
    public static class DealOrderList
    {

        #region 处理订单列表页面的功能注入
        public static async void DealOrderListGoods(ChromiumWebBrowser chromeBrowser, Form1 form)
        {
            try
            {
                // Re-reads the source about once a second until both markers appear or three
                // seconds pass; on timeout it still continues.
                DateTime endTime = DateTime.Now.AddMilliseconds(3000);
                while (DateTime.Now < endTime)
                {
                    string innerHtml1 = await chromeBrowser.GetSourceAsync();
                    if (innerHtml1.Contains("订单详情") && innerHtml1.Contains("物流信息"))
                        break;
                    await Task.Delay(1000);
                }

                string innerHtml = await chromeBrowser.GetSourceAsync();
                // If both link labels are already on the page, the links were injected before, so
                // returning here avoids adding them twice.
                if (innerHtml.Contains("送货单") && innerHtml.Contains("验收单"))
                    return;

                if (Resource.OrderList != null)
                {
                    string script = "";
                    // Index i pairs the i-th .statusCol cell with the i-th list entry, so the list
                    // order must match the row order on the page.
                    for (int i = 0; i < Resource.OrderList.Count; i++)
                    {
                        JObject result = (JObject)Resource.OrderList[i];

                        script += $@"

$('.statusCol:eq({i})').append(""<center><div style='color:red;cursor:pointer'  onclick='cs.downloadSonghuodan({i})'>送货单</div></center>"");
$('.statusCol:eq({i})').append(""<center><div style='color:red;cursor:pointer' onclick='cs.downloadYanshoudan({i})'>验收单</div></center>"");
";
                    }

                    // The script is started but not awaited, so the method ends without reading
                    // its result.
                    Task<JavascriptResponse> response = chromeBrowser.EvaluateScriptAsync(script);
                }
            }
            catch (Exception exp)
            {

            }
        }

        public static async void DealOrder(ChromiumWebBrowser chromeBrowser, Form1 form)
        {
            try
            {
                // Same polling as above, with a six-second deadline, waiting for the search and
                // export controls.
                DateTime endTime = DateTime.Now.AddMilliseconds(6000);
                while (DateTime.Now < endTime)
                {
                    string innerHtml1 = await chromeBrowser.GetSourceAsync();
                    if (innerHtml1.Contains("高级搜索") && innerHtml1.Contains("导出"))
                        break;
                    await Task.Delay(1000);
                }

                if (Resource.OrderList != null)
                {
                    // jQuery's insertBefore places the button before each element matching
                    // button.el-button--warning.
                    string script = @"

 $(""<button class='el-button el-button--danger'  onclick='cs.downloadOrderGoods()'>导出当页全部订单商品</button>"").insertBefore(""button.el-button--warning"");
";
                    Task<JavascriptResponse> response = chromeBrowser.EvaluateScriptAsync(script);
                }
            }
            catch (Exception exp)
            {

            }
        }
        #endregion
    }
}
