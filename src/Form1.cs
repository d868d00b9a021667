/*
 * Embeds a Chromium browser in a WinForms window and reacts to the pages it loads on a procurement
 * mall site and on external product pages. The page events FrameLoadEnd and LoadingStateChanged
 * match the URL by substring. Depending on the match, they hand the browser to helper classes that
 * fill forms, process orders or gather product data, and they switch the two crawl buttons on or
 * off. Toolbar clicks either navigate or open the FloatingWindow, JdForm or FrameJdForm dialogs.
 * Shared state lives mostly in static Resource fields such as login flags, level and goods
 * JObjects. The UI handlers, a 3-second threading timer and four BackgroundWorker loops all read
 * and write those fields without locks, so control changes made from those callbacks go through
 * Invoke.
 */
using AntdUI;
using CefSharp;
using CefSharp.WinForms;
using Newtonsoft.Json.Linq;
using norlenia.Bus;
using norlenia.JsObject;
using norlenia.Lib;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Web;

namespace norlenia
{
    public class Form1 : Form
    {
        /// <summary>
        /// Reused instance. ShowFloatingWindow recreates it when it is null or disposed, and
        /// FrameLoadEnd closes and disposes it on most navigations.
        /// </summary>
        private FloatingWindow floatingWindow;
        /// <summary>
        /// Closed and disposed whenever a page finishes loading or the user refreshes, so it only
        /// lives as long as the page it was opened for.
        /// </summary>
        private JdForm jdform;
        /// <summary>
        /// Has the same lifetime as jdform: LoadingStateChanged and refreshBtn_Click close and
        /// dispose it.
        /// </summary>
        private FrameJdForm framejdform;
        public ChromiumWebBrowser chromeBrowser;
        private System.Windows.Forms.Panel overlayPanel;
        /// <summary>
        /// One-shot 5-second timer. Timer_Tick stops it on the first tick and re-enables the
        /// browser.
        /// </summary>
        private System.Windows.Forms.Timer timer;

        /// <summary>
        /// Created in Form1_Shown and fires CheckBrowserUrl every 3000 ms on thread-pool threads.
        /// Dispose releases it.
        /// </summary>
        private System.Threading.Timer _urlCheckTimer;

        /// <summary>
        /// Unix seconds of the last secondary login attempt. It starts at 0, so the first tick that
        /// meets the other conditions tries at once.
        /// </summary>
        private long CurrentTime;
        /// <summary>
        /// Starts 300 s in the future, so the "&gt; 300" gate in CheckBrowserUrl first opens about
        /// 600 s after start. For example, if launched at second 1000 the value is 1300, and the
        /// gate opens once now exceeds 1600.
        /// </summary>
        private long CurrentMessageTime = Common.GetUnixTime(DateTime.Now) + 300;

        /// <summary>
        /// Each of the four workers runs a DoWork loop that never returns on its own. Only an
        /// exception ends it.
        /// </summary>
        BackgroundWorker TransShopWorker = new BackgroundWorker();
        BackgroundWorker TransGoodsWorker = new BackgroundWorker();
        BackgroundWorker ShelfGoodsWorker = new BackgroundWorker();
        BackgroundWorker TaskGoodsWorker = new BackgroundWorker();

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button publishBtn;
        private System.Windows.Forms.Button testbtn;
        private System.Windows.Forms.Button testfileuploadbtn;
        private AntdUI.Button mouseclickbtn;
        private System.Windows.Forms.Button testrichbtn;
        private AntdUI.Button LoginBtn;
        private AntdUI.Button CrawlZcyBtn;
        private AntdUI.Button CrawlJd;
        private AntdUI.Button CrawlGoodsBtn;
        private AntdUI.Button purchasingSupplierBtn;
        private AntdUI.Button OrderCenterBtn;
        private AntdUI.Button GoodsCenterBtn;
        private System.Windows.Forms.Button button5;
        private AntdUI.Input BrowserUrl;
        private AntdUI.Button button1;
        private AntdUI.Button refreshBtn;
        private AntdUI.Button button3;
        private AntdUI.Button button4;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private AntdUI.Button SoftWareIndex;
        private AntdUI.Button buttonCrawlFactory;
        private AntdUI.Button button_setting;

        public Form1()
        {
            // Must run first, because panel3 and the buttons used below are created here.
            InitializeComponent();


            #region 窗口标题显示版本号

            this.Text = this.Text + Common.getAppSettings("version");



            #endregion



            #region  初始化浏览器

            // The GUID query parameter gives every launch a distinct start URL.
            var initialUrl = "http://ggzyjyzx.shandong.gov.cn:8282/gpmall-main-web/index?regionguid=1487001" + "&random=" + Guid.NewGuid().ToString();

            // 创建Chromium Web浏览器控件
            chromeBrowser = new ChromiumWebBrowser(initialUrl);



            // These handlers replace CefSharp's defaults for requests, context menus, JS dialogs,
            // downloads and popups.
            chromeBrowser.RequestHandler = new Lib.requesthandler();
            chromeBrowser.MenuHandler = new CustomMenuHandler();
            chromeBrowser.DialogHandler = new DialogHandler(this);
            chromeBrowser.DownloadHandler = new DownloadHandler();
            chromeBrowser.LifeSpanHandler = new CefLifeSpanHandler();

            // Legacy binding exposes registered objects to page script as globals without a
            // CefSharp.BindObjectAsync call. The brand script built in LoadingStateChanged depends
            // on this when it calls cs.setBrandsList directly.
            chromeBrowser.JavascriptObjectRepository.Settings.LegacyBindingEnabled = true;


            CSObj csObj = new CSObj(this);

            // "cs" is the global name that injected scripts use to call back into C#.
            chromeBrowser.JavascriptObjectRepository.Register("cs", csObj, options: BindingOptions.DefaultBinder);


            // LoadingStateChanged fires on both the start and the end of a load. FrameLoadEnd,
            // wired below, fires once per finished frame.
            chromeBrowser.LoadingStateChanged += ChromeBrowser_LoadingStateChanged;
            // panel3 fills the space under the two top panels, so the browser takes the rest of
            // the window.
            this.panel3.Controls.Add(chromeBrowser);
            chromeBrowser.Dock = DockStyle.Fill;
            chromeBrowser.Visible = true;

            chromeBrowser.FrameLoadEnd += ChromeBrowser_FrameLoadEnd1;
            #endregion


            #region 后台线程

            // All four workers start in the constructor, before the form is shown. Each loop polls
            // Resource flags and does nothing until login state is filled in.
            TransShopWorker.WorkerSupportsCancellation = true;
            TransShopWorker.DoWork += TransShops;
            TransShopWorker.RunWorkerCompleted += TransShops_RunWorkerCompleted;
            TransShopWorker.RunWorkerAsync();





            TransGoodsWorker.WorkerSupportsCancellation = true;
            TransGoodsWorker.DoWork += TransGoods;
            TransGoodsWorker.RunWorkerCompleted += TransGoods_RunWorkerCompleted;
            TransGoodsWorker.RunWorkerAsync();

            ShelfGoodsWorker.WorkerSupportsCancellation = true;
            ShelfGoodsWorker.DoWork += GoodsShelf;
            ShelfGoodsWorker.RunWorkerCompleted += GoodsShef_RunWorkerCompleted;
            ShelfGoodsWorker.RunWorkerAsync();


            TaskGoodsWorker.WorkerSupportsCancellation = true;
            TaskGoodsWorker.DoWork += TaskShelf;
            TaskGoodsWorker.RunWorkerCompleted += Task_RunWorkerCompleted;
            TaskGoodsWorker.RunWorkerAsync();

            #endregion
        }


        /// <summary>
        /// Can be called from any thread, because all of its work runs through Invoke on the UI
        /// thread. Setting Owner keeps the window above this form and lets it minimise with it. A
        /// minimised instance is restored before the shared Show/Activate steps. loadUrl runs last,
        /// after the window is visible.
        /// </summary>
        public void ShowFloatingWindow(string url = "", string pos = "hidden", string title = "批量发布")
        {



            Invoke(new MethodInvoker(() =>
            {
                // 检查是否已经存在一个浮动窗口实例
                if (floatingWindow == null || floatingWindow.IsDisposed)
                {
                    // 如果没有，则创建一个新的实例
                    floatingWindow = new FloatingWindow(this);
                    // Owner is set only on creation; a reused window keeps the owner it already
                    // has.
                    floatingWindow.Owner = this;
                }
                else if (floatingWindow.WindowState == FormWindowState.Minimized)         // 添加处理逻辑：判断浮动窗口是否已经最小化
                {
                    floatingWindow.WindowState = FormWindowState.Normal;
                    floatingWindow.Show();
                    floatingWindow.BringToFront();
                }

                // 设置浮动窗口新的值
                floatingWindow.Text = title;


                // 显示浮动窗口（如果之前已经显示过，则此方法不会有任何影响）
                floatingWindow.Show();

                // 激活浮动窗口
                floatingWindow.Activate();

                // 将浮动窗口置顶
                floatingWindow.BringToFront();

                floatingWindow.loadUrl(url, pos);
            }));
        }


        /// <summary>
        /// A new instance is shown and the method returns early. An existing one is shown again and
        /// activated so it comes to the foreground.
        /// </summary>
        private void ShowJdFormWindow()
        {
            Invoke(new MethodInvoker(() =>
            {
                // 检查是否已经存在一个浮动窗口实例
                if (jdform == null || jdform.IsDisposed)
                {
                    // 如果没有，则创建一个新的实例
                    jdform = new JdForm(this);
                    jdform.Show();

                    return;
                }


                // 显示浮动窗口（如果之前已经显示过，则此方法不会有任何影响）
                jdform.Show();

                // 激活浮动窗口
                jdform.Activate();


            }));
        }


        /// <summary>
        /// Close is followed by Dispose, so the IsDisposed check in ShowJdFormWindow builds a new
        /// instance next time.
        /// </summary>
        private void ClosJdformWindow()
        {
            Invoke(new MethodInvoker(() =>
            {
                if (jdform != null && !jdform.IsDisposed)
                {
                    jdform.Close();
                    jdform.Dispose();
                }
            }));
        }

        /// <summary>
        /// Only creates and shows a new instance. An instance that is already open is left as it
        /// is, without being activated.
        /// </summary>
        private void ShowFrameJdFormWindow()
        {
            Invoke(new MethodInvoker(() =>
            {
                // 检查是否已经存在一个浮动窗口实例
                if (framejdform == null || framejdform.IsDisposed)
                {
                    // 如果没有，则创建一个新的实例
                    framejdform = new FrameJdForm(this);
                    framejdform.Show();
                }


            }));
        }
        private void CloseFrameJdformWindow()
        {
            Invoke(new MethodInvoker(() =>
            {
                if (framejdform != null && !framejdform.IsDisposed)
                {
                    framejdform.Close();
                    framejdform.Dispose();
                }
            }));


        }

        private void CloseFloatingWindow()
        {
        }
        // 处理页面加载完成事件
        private async void ChromeBrowser_FrameLoadEnd1(object sender, FrameLoadEndEventArgs e)
        {
            var url = e.Url;
            if (url == null || !e.Frame.IsMain) { return; }
            Invoke(new MethodInvoker(() =>
            {
                BrowserUrl.Text = url;

            }));

            // 解析URL参数

            NameValueCollection queryParams = new NameValueCollection();
            try
            {
                Uri uri = new Uri(url);
                queryParams = HttpUtility.ParseQueryString(uri.Query);

            }
            catch (Exception)
            {

            }



            try
            {
                // The supplier order list page gets two passes, one for the orders and one for the
                // goods inside them.
                if (url.Contains("gpmall-main-web/manage/bpoc/supOrderList"))
                {
                    DealOrderList.DealOrder(this.chromeBrowser, this);
                    DealOrderList.DealOrderListGoods(this.chromeBrowser, this);
                }



                #region 账户登录
                if (url.Contains("/gp-auth-web/#/login?origin=oauth"))
                {


                    await SdzcyInsertData.LoginAccountList(this.chromeBrowser, this);


                }
                #endregion


                // Single-item auto-fill runs only on a goodsRecordDetail page whose query has a
                // "publish" key and no "goodsGuid". The error flag is reset before DisableInput,
                // so its delayed message reports this run's result.
                if (url != null && url.Contains("gpmall-main-web/manage/goodslibrary/goodsRecordDetail") && queryParams != null && !queryParams.AllKeys.Contains("goodsGuid") && queryParams.AllKeys.Contains("publish"))
                {
                    Resource.is_insert_error = false;
                    DisableInput();
                    //单品发布，自动录入信息
                    SdzcyInsertData2.InsertData(this.chromeBrowser, this);
                }
                else
                {


                    // Any other page gives input back to the browser. Unless the URL carries
                    // type=modify, it also closes the floating window.
                    EnableInput();

                    if (!url.Contains("type=modify"))
                    {
                        Invoke(new MethodInvoker(() =>
                        {
                            if (this.floatingWindow != null && !this.floatingWindow.Disposing && !this.floatingWindow.IsDisposed)
                            {
                                this.floatingWindow.Close();
                                this.floatingWindow.Dispose();
                            }


                        }));
                    }

                }

                #region 禁用或启用第三方按钮
                // Shop crawling is enabled only on store pages. LoadingStateChanged disables it
                // again once a finished load lands anywhere else.
                if (url.Contains("/goodslibrary/goodsStore"))
                {

                    Invoke(new MethodInvoker(() =>
                    {
                        buttonCrawlFactory.Enabled = true;
                    }));
                }

                if (url.Contains("/gpmall-main-web/goodslibrary/goodsList") || chromeBrowser.Address.Contains("/gpmall-main-web/goodslibrary/goodsList") || chromeBrowser.Address.Contains("/goodslibrary/goodsStore") || url.Contains("/goodslibrary/goodsStore"))
                {

                    Invoke(new MethodInvoker(() =>
                    {
                        CrawlGoodsBtn.Enabled = true;
                    }));
                }
                #endregion

                #region 商品采集
                // Mall goods details, external product detail pages and store pages all enable
                // item collection.
                if (url.Contains("gpmall-main-web/goodslibrary/goodsDetails") || Common.IsJDProductDetailUrl(url) || url.Contains("/goodslibrary/goodsStore"))
                {

                    // The NameValueCollection indexer gives null when the key is missing.
                    // CrawlGoodsBtn_Click later compares this value with "".
                    Resource.goodspriceguid = queryParams["goodspriceguid"];

                    Invoke(new MethodInvoker(() =>
                    {
                        CrawlGoodsBtn.Enabled = true;
                    }));



                }

                if (Common.IsJDProductDetailUrl(url))
                {
                    // Not awaited, so the handler does not wait for the product data to be
                    // gathered.
                    JdCrawl.GetJdAsync(this.chromeBrowser, this);
                }
                #endregion



            }
            catch (Exception)
            {


            }



        }

        // 处理页面加载状态改变事件

        private void ChromeBrowser_LoadingStateChanged(object sender, LoadingStateChangedEventArgs e)
        {

            if (!Text.Contains("到期") && Resource.end_time != "")
            {

                // The lambda is async, so Invoke returns at the first await. The title is already
                // changed by then, so a load event that arrives while GetBrands runs skips this
                // block. The rest resumes on the UI thread.
                Invoke(new MethodInvoker(async () =>
                {
                    // Three level strings map to edition labels: "0" gives 标准版, "1" gives vip版 and
                    // "2" gives 试用版. Any other value adds no label.
                    if (Resource.level == "0")
                    {
                        this.Text = this.Text + "  标准版";
                    }

                    if (Resource.level == "1")
                    {
                        this.Text = this.Text + "  vip版";
                    }


                    if (Resource.level == "2")
                    {
                        this.Text = this.Text + "  试用版";
                    }

                    // The version is appended only if it is missing, because the constructor
                    // normally adds it already.
                    if (!this.Text.Contains(Common.getAppSettings("version")))
                    {
                        this.Text = this.Text + "   v" + Common.getAppSettings("version");
                    }

                    this.Text = this.Text + "   " + Resource.ComppanyName + " 到期:" + Resource.end_time;



                    JArray BrandList = await SdzcyBus.GetBrands("");

                    // An empty or null brand result leaves the earlier Resource.BrandList in
                    // place.
                    if (BrandList != null && BrandList.Count > 0)
                    {
                        Resource.BrandList = BrandList.Select(x => (JObject)x).ToList();
                    }




                    // A synchronous jQuery POST runs inside the page with the current access token
                    // and a 13-digit timestamp. It relies on the page providing $. The success
                    // callback passes the brand data to the bound cs object; errors only go to the
                    // console.
                    string JS = $@"

$.ajax({{
  url: 'http://ggzyjyzx.shandong.gov.cn:8282/gpmall-goodslibrary/api/goodsBrand/v1/getGoodsBrandBySDSupplier',
  type: 'POST',
  dataType: 'json',
  contentType: 'application/json',
async: false, 
  headers: {{
    ""accept"": ""application/json, text/plain, */*"",
    ""accept-language"": ""zh-CN,zh;q=0.9"",
    ""access_token"": ""{Resource.access_token}"",
    ""content-type"": ""application/json"",
  
    ""regioncode"": ""370001"",
    ""regionguid"": ""1487001"",
    ""requestid"": ""undefined"",
    ""timestamp"": ""{Common.GetUnixTime13()}""
  }},
  data: JSON.stringify({{
    ""goodsClassGuid"": ""1040101"",
    ""type"": 4,
    ""goodsBrandName"": """",
    ""pageNum"":1,
    ""pageSize"": 20
  }}),
  success: function(response) {{
    // 处理成功响应数据
JSON.stringify(response.data.data);


cs.setBrandsList(JSON.stringify(response.data.data));
  }},
  error: function(xhr, status, error) {{
    // 处理错误
    console.log(error);
  }}
}});


";


                    // Fire-and-forget; the evaluation result is not read.
                    chromeBrowser.EvaluateScriptAsync(JS);


                }));




            }

            // After end_time is cleared, a title that still has the edition suffix (which contains
            // spaces) is reset. Because "到期" disappears, block 385 can run again after the next
            // login.
            if (Text.Contains(" ") && Resource.end_time == "")
            {
                Invoke(new MethodInvoker(() =>
                {
                    this.Text = "dorvinix";
                }));

            }


            string addr = chromeBrowser.Address.ToString();
            if (addr.Contains("gpmall-main-web/manage/goodslibrary/myGoodsList"))
            {
                // Opening the user's own goods list drops any collected goods.
                Resource.goods = null;
            }

            // The steps below run only when loading has finished, not when it starts.
            if (!e.IsLoading)
            {
                // Closes the per-page dialogs, because the page they were opened for is gone.
                ClosJdformWindow();
                CloseFrameJdformWindow();

                Uri uri = new Uri(addr);
                NameValueCollection queryParams = HttpUtility.ParseQueryString(uri.Query);


                // On pages where collection applies, both goods objects restart empty.
                // CrawlGoodsBtn_Click treats an empty goods object like null, so nothing from a
                // previous page can be published. Other pages disable the collect button.
                if (addr.Contains("gpmall-main-web/goodslibrary/goodsDetails") || Common.IsJDProductDetailUrl(addr) || addr.Contains("/gpmall-main-web/goodslibrary/goodsList") || addr.Contains("/goodslibrary/goodsStore"))
                {
                    Resource.goods = new JObject();

                    Resource.sdzcy_goods = new JObject();
                }
                else
                {

                    Invoke(new MethodInvoker(() =>
                    {
                        CrawlGoodsBtn.Enabled = false;
                    }));
                }



                if (!addr.Contains("/goodslibrary/goodsStore"))
                {

                    Invoke(new MethodInvoker(() =>
                    {
                        buttonCrawlFactory.Enabled = false;
                    }));
                }

            }



        }

        private void ChromeBrowser_FrameLoadEnd(object sender, FrameLoadEndEventArgs e)
        {
        }







        /// <summary>
        /// Loads the mall home page without the random parameter that the constructor adds.
        /// </summary>
        private void indexBtn_Click(object sender, EventArgs e)
        {
            this.chromeBrowser.Load("http://ggzyjyzx.shandong.gov.cn:8282/gpmall-main-web/index?regionguid=1487001");

        }


        private void publishBtn_Click(object sender, EventArgs e)
        {
            // Opens a pre-filled goodsRecordDetail form. Its query has no "publish" key, so
            // FrameLoadEnd does not start auto-fill.
            this.chromeBrowser.Load("http://ggzyjyzx.shandong.gov.cn:8282/gpmall-main-web/manage/goodslibrary/goodsRecordDetail?goodsSource=4&goodsClassGuid=sdzfcg-124336&goodsClassName=%E5%8F%B0%E5%BC%8F%E8%AE%A1%E7%AE%97%E6%9C%BA&goodsBrandGuid=767&goodsBrandName=%E8%81%94%E6%83%B3%2FLENOVO&code=%E5%90%AF%E5%A4%A9M455&spuGuid=&standGoodsGuid=&standGoodsListName=&isGoodsNameRule=true");

        }







        /// <summary>
        /// Sets the model input through a placeholder selector, then clicks the first dropdown item
        /// whose text matches, using jQuery :contains. The alert shows the matched item's HTML
        /// first.
        /// </summary>
        private void testbtn_ClickAsync(object sender, EventArgs e)
        {

            var modelElement = $"测试型号";


            var js = @"
//$(document).ready(function() {
";
            js += "document.querySelector('input[placeholder=\"请录入商品型号\"]').value = '" + modelElement + "';";

            js += @"
 var targetElement = $('li.el-select-dropdown__item:contains(""酷睿 I5-13400F"")');
                if (targetElement.length > 0) {
alert(targetElement.html());
                    targetElement.click();
                }
";


			chromeBrowser.GetBrowser().MainFrame.ExecuteJavaScriptAsync(js);
		}




        private void refreshBtn_Click(object sender, EventArgs e)
        {
            // The dialogs are closed first, because they belong to the page being reloaded.
            ClosJdformWindow();
            CloseFrameJdformWindow();

            this.chromeBrowser.Refresh();


            chromeBrowser.GetBrowser().Reload();


        }

        /// <summary>
        /// Scrolls the first upload element to the middle of the view and waits 2 s for the smooth
        /// scroll. It then reads the element's viewport position and sends a native left click 5 px
        /// inside its top-left corner. For example, offset (300, 1200) with scroll (0, 900) gives a
        /// click at (305, 305).
        /// </summary>
        private void testfileuploadbtn_Click(object sender, EventArgs e)
        {
            #region   计算文件上传按钮的位置,转换坐标,模拟点击上传



            var scrollScript = "var el = $('div.el-upload--list-text:first')[0]; el.scrollIntoView({behavior: 'smooth', block: 'center'});";
            // Blocks until the scroll script has been evaluated; the Sleep then covers the
            // smooth-scroll animation.
            chromeBrowser.EvaluateScriptAsync(scrollScript).Wait();
            System.Threading.Thread.Sleep(2000);





            // The offset minus the window scroll converts page coordinates into viewport
            // coordinates, which is the space SendMouseClickEvent uses.
            var js = @"var offset = $('div.el-upload--list-text:first').offset(); ({left: offset.left - window.scrollX, top: offset.top - window.scrollY});";

            // 使用EvaluateScriptAsync方法执行JavaScript

            var task = chromeBrowser.EvaluateScriptAsync(js);




            task.Wait();






            // 将结果转换为类类型
            if (task.Result.Result != null)
            {
                // CefSharp returns a JS object as a string-keyed dictionary, so both keys are
                // checked before they are read.
                var offset = task.Result.Result as System.Collections.Generic.IDictionary<string, object>;
                if (offset != null && offset.ContainsKey("left") && offset.ContainsKey("top"))
                {
                    var x = Convert.ToInt32(offset["left"]) + 5;
                    var y = Convert.ToInt32(offset["top"]) + 5;

                    //鼠标指定位置单击
                    chromeBrowser.GetBrowserHost().SendMouseClickEvent(x, y, MouseButtonType.Left, false, 1);
                    chromeBrowser.GetBrowserHost().SendMouseClickEvent(x, y, MouseButtonType.Left, true, 1);



                }
            }
            #endregion
        }




        /// <summary>
        /// Opens the contact page through explorer.exe. Any launch failure is swallowed.
        /// </summary>
        private void mouseclickbtn_Click(object sender, EventArgs e)
        {
            var ContactUrl = "http://helper.example/";

            try
            {
                System.Diagnostics.Process.Start("explorer.exe", ContactUrl);
            }
            catch (Exception) { }
        }



        /// <summary>
        /// Fetches a supplier list, requests a key for its requestId, decrypts data_string with SM2
        /// and writes the plain text to a file. Missing fields throw out of this async void
        /// handler.
        /// </summary>
        private async void testrichbtn_Click(object sender, EventArgs e)
        {
            JObject js4 = await SdzcyBus.SupplierList(2, 1,1);

            var DeskSendMsg = await SdzcyBus.GetPrimaryKey(js4["requestId"].ToString());

            var DecryptedMsg = await SM2Util.Decrypt(DeskSendMsg, js4["data_string"].ToString());

            TxtHelper.Write("解密后的商家列表.txt", DecryptedMsg);
        }



        private void button2_Click(object sender, EventArgs e)
        {
            this.chromeBrowser.ShowDevTools();
        }


        private void OnOverlayPaint(object sender, PaintEventArgs e)
        {
            // Fills the form's client area in aqua at alpha 128 of 255, which is half transparent.
            using (var brush = new SolidBrush(Color.FromArgb(128, Color.Aqua)))
            { // 设置透明度和颜色
                using (var graphics = e.Graphics)
                { graphics.FillRectangle(brush, this.ClientRectangle); }
            }
        }

        private void InitializeTimer()
        {
            this.timer = new System.Windows.Forms.Timer();
            this.timer.Interval = 5000; // 设置定时器间隔为5秒

            this.timer.Tick += Timer_Tick;
            this.timer.Start();
        }

        /// <summary>
        /// Stops first, so the tick fires only once per InitializeTimer call.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            this.timer.Stop();
            this.EnableInput();
        }



        /// <summary>
        /// Disables the browser at once. If an insert is already running, it only does that, and
        /// the running message callback re-enables the browser later. Otherwise it sets
        /// is_inserting_data and shows a loading message whose callback waits a fixed 6 seconds,
        /// then reports success or the image error from is_insert_error.
        /// </summary>
        private void DisableInput()
        {

            Invoke(new MethodInvoker(() =>
            {
                this.chromeBrowser.Enabled = false;

            }));



            if (!Resource.is_inserting_data)
            {
                Resource.is_inserting_data = true;



                AntdUI.Message.loading(this, "正在写入数据,请稍候..", (config) =>
                {

                    Thread.Sleep(6000);
                    if (!Resource.is_insert_error)
                    {
                        config.OK("已完成数据写入");

                    }
                    else
                    {
                        config.Error("此商品图片异常，请更换其它类似商品采集.");

                    }

                    // The callback reaches the browser through Invoke and clears the busy flag
                    // there, so the next insert can show its own message.
                    this.Invoke(new MethodInvoker(() =>
                    {
                        this.chromeBrowser.Enabled = true;
                        Resource.is_inserting_data = false;
                    }));
                }, new Font("Microsoft YaHei UI", 14F));






            }
        }


        private void EnableInput()
        {



            Invoke(new MethodInvoker(() =>
            {
                this.chromeBrowser.Enabled = true;

            }));
        }

        private void button1_Click(object sender, EventArgs e)
        {
            string url = BrowserUrl.Text.Trim();

            if (!string.IsNullOrEmpty(url) && url.Contains("http"))
            {

                this.chromeBrowser.LoadUrl(url);
            }
        }

        private void BrowserUrl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                string url = BrowserUrl.Text.Trim();
                // Same rule as the go button; empty text fails the Contains check, so nothing
                // loads.
                if (url.Contains("http"))
                {

                    this.chromeBrowser.LoadUrl(url);
                }
            }
        }

        private void button4_Click(object sender, EventArgs e)
        {
            if (this.chromeBrowser.CanGoForward)
            {
                this.chromeBrowser.Forward();
            }
        }

        private void button3_Click(object sender, EventArgs e)
        {
            if (this.chromeBrowser.CanGoBack)
            {
                this.chromeBrowser.Back();
            }
        }

        private void LoginBtn_Click(object sender, EventArgs e)
        {
            // Opens the store page for the logged-in supplier; an empty supplierGuid leaves the
            // parameter blank.
            this.chromeBrowser.LoadUrl("http://ggzyjyzx.shandong.gov.cn:8282/gpmall-main-web/goodslibrary/goodsStore?supplierGuid=" + Resource.supplierGuid);
        }

        private void CrawlZcyBtn_Click(object sender, EventArgs e)
        {
            this.chromeBrowser.LoadUrl("http://ggzyjyzx.shandong.gov.cn:8282/gpmall-main-web/goodslibrary/goodsList?keyword=");
        }

        private void CrawlJd_Click(object sender, EventArgs e)
        {
            this.chromeBrowser.LoadUrl("https://www.jd.com/?source=enterprise");
        }

        private void GoodsCenterBtn_Click(object sender, EventArgs e)
        {
            this.chromeBrowser.LoadUrl("http://ggzyjyzx.shandong.gov.cn:8282/gpmall-main-web/manage/goodslibrary/myGoodsList");
        }

        private void OrderCenterBtn_Click(object sender, EventArgs e)
        {
            this.chromeBrowser.LoadUrl("http://ggzyjyzx.shandong.gov.cn:8282/gpmall-main-web/manage/bpoc/supOrderList");

        }

        private void purchasingSupplierBtn_Click(object sender, EventArgs e)
        {
            this.chromeBrowser.LoadUrl("https://ggzyjyzx.shandong.gov.cn:8182/gpfa-main-web/index?regionguid=1487001");
        }



        private async void button5_Click(object sender, EventArgs e)
        {
            JObject resourceInfo = await SdzcyBus.me(1);
            MessageBox.Show(resourceInfo.ToString());
        }



        /// <summary>
        /// Checks run in order: login, then account status, then the trial quota (level "2" with no
        /// items left today). Each failure shows a message and stops.
        /// </summary>
        private void CrawlGoodsBtn_Click(object sender, EventArgs e)
        {
            if (Resource.ComppanyName == "" || !Resource.IsSdzcyLogin)
            {
                MessageBox.Show("登录已超时,请重新登录");
                return;
            }

            if (!Resource.status)
            {
                MessageBox.Show("此账户的使用权限已过期,请联系业务人员续费");
                return;
            }


            if (Resource.level == "2" && Resource.current_day_remain_num <= 0)
            {
                MessageBox.Show("您今日发布的商品数量已超过限额。");
                return;
            }



            string addr = chromeBrowser.Address;

            // On list or store pages, batch publishing opens in the floating window. When a
            // debugger is attached, the debug user-centre host replaces the release host.
            if (addr.Contains("/gpmall-main-web/goodslibrary/goodsList") || addr.Contains("/goodslibrary/goodsStore"))
            {


                var URLCOLLECTION = Resource.ApiHostUsercenterRelease + "/#/publish/goods";
                if (Debugger.IsAttached)
                {
                    URLCOLLECTION = Resource.ApiHostUsercenterDebug + "/#/publish/goods";
                }
                ShowFloatingWindow(URLCOLLECTION, "center", "批量发布");

            }
            else if (Resource.goods == null || Resource.goods.Count <= 0)
            {
                MessageBox.Show("请先打开商品详情页面");

            }
            else if (Resource.goodspriceguid == "")
            {
                MessageBox.Show("请先打开商品详情页面");

            }
            else if (Resource.goods["source_type"].ToString() == "1" || Resource.goods["source_type"].ToString() == "0")        //1.0版逻辑
            {
                ShowJdFormWindow();
            }
            else if (Resource.goods["source_type"].ToString() == "0" && Resource.sdzcy_goods["goodsPrice"] != null)        //1.1版逻辑
            {




                JObject good = Resource.goods;
                string goodsClassGuid = good["goodsClassGuid"].ToString();
                string goodsClassName = good["goodsClassName"].ToString();
                string goodsBrandGuid = good["goodsBrandGuid"].ToString();
                string goodsBrandName = good["goodsBrandName"].ToString();

                chromeBrowser.LoadUrl("http://ggzyjyzx.shandong.gov.cn:8282/gpmall-main-web/manage/goodslibrary/goodsRecordDetail?goodsSource=4" +
                    "&goodsClassGuid=" + goodsClassGuid + "" +
                    "&goodsClassName=" + HttpUtility.UrlEncode(goodsClassName) + "" +
                    "&goodsBrandGuid=" + goodsBrandGuid + "" +
                    "&goodsBrandName=" + HttpUtility.UrlEncode(goodsBrandName) + "" +
                    "&code=&spuGuid=&standGoodsGuid=&standGoodsListName=&isGoodsNameRule=true&publish=new");
            }
            else
            {
                MessageBox.Show("请先打开商品详情页面");
            }
        }

        /// <summary>
        /// Requires a mall account and then loads the user-centre init page into the main browser
        /// rather than the floating window.
        /// </summary>
        private void SoftWareIndex_Click(object sender, EventArgs e)
        {


            if (Resource.sdzcy_account == "")
            {
                MessageBox.Show("请先登录");
                return;
            }


            var URLCOLLECTION = Resource.UserCenterUrlRelease + "/#/init";
            if (Debugger.IsAttached)
            {
                URLCOLLECTION = Resource.UserCenterUrlDebug + "/#/init";
            }
            this.chromeBrowser.LoadUrl(URLCOLLECTION);

        }

        private void buttonCrawlFactory_Click(object sender, EventArgs e)
        {
            // Only level "1" may crawl shops.
            if (Resource.level != "1")
            {
                MessageBox.Show("您当前的版本没有权限采集店铺。");
                return;
            }


            // On a store page, the CopyShop view opens in the floating window, with the host
            // chosen by debugger state as in CrawlGoodsBtn_Click.
            if (chromeBrowser.Address.Contains("/goodslibrary/goodsStore"))
            {
                var URLCOLLECTION = Resource.ApiHostUsercenterRelease + "/#/CopyShop";
                if (Debugger.IsAttached)
                {
                    URLCOLLECTION = Resource.ApiHostUsercenterDebug + "/#/CopyShop";
                }
                ShowFloatingWindow(URLCOLLECTION, "center", "店铺采集");
            }
            else
            {


                // Goods whose source_type is "1" or "0" open the FrameJdForm dialog.
                if (Resource.goods["source_type"].ToString() == "1" || Resource.goods["source_type"].ToString() == "0")
                {
                    ShowFrameJdFormWindow();
                }
                else if (Resource.goods["source_type"].ToString() == "0" && Resource.sdzcy_goods["goodsPrice"] != null)
                {
                    JObject good = Resource.goods;
                    string goodsClassGuid = good["goodsClassGuid"].ToString();
                    string goodsClassName = good["goodsClassName"].ToString();
                    string goodsBrandGuid = good["goodsBrandGuid"].ToString();
                    string goodsBrandName = good["goodsBrandName"].ToString();
                    chromeBrowser.LoadUrl("http://ggzyjyzx.shandong.gov.cn:8282/all-portal/gpfa-goodslibrary-web/#/gpfa/goodsRecordDetail?" +
                        "goodsClassGuid=" + goodsClassGuid + "" +
                        "&goodsClassName=" + HttpUtility.UrlEncode(goodsClassName) + "" +
                        "&goodsBrandGuid=" + goodsBrandGuid + "" +
                        "&goodsBrandName=" + HttpUtility.UrlEncode(goodsBrandName) + "" +
                        "&code=&spuGuid=&isGoodsNameRule=false");
                }
                else
                {
                    MessageBox.Show("请先打开商品详情页面");
                }



            }
        }

        /// <summary>
        /// Public and marshalled through Invoke, so code on any thread can switch the collect
        /// button.
        /// </summary>
        public void CrawlgoodsbtnStatus(bool status)
        {
            Invoke(new MethodInvoker(() =>
            {

                this.CrawlGoodsBtn.Enabled = status;
            }));
        }

        private void button_setting_Click(object sender, EventArgs e)
        {
            // Needs both an active account status and a mall login, and the trial level "2" is
            // refused, before the settings page opens.
            if (!Resource.status || !Resource.IsSdzcyLogin)
            {
                MessageBox.Show("您没有权限设置，请先登录");
                return;
            }

            if (Resource.level == "2")
            {
                MessageBox.Show("试用版无法设置水印");
                return;
            }

            var URLCOLLECTION = Resource.ApiHostUsercenterRelease + "/#/mysetting";
            if (Debugger.IsAttached)
            {
                URLCOLLECTION = Resource.ApiHostUsercenterDebug + "/#/mysetting";
            }
            ShowFloatingWindow(URLCOLLECTION, "center", "参数设置");
        }

        private void Form1_Shown(object sender, EventArgs e)
        {
            // Due time 0 fires the first check at once, then every 3000 ms. The async lambda
            // returns at its first await, so a slow check does not delay the next tick, and ticks
            // can overlap.
            _urlCheckTimer = new System.Threading.Timer(async (state) =>
            {
                await CheckBrowserUrl();
            }, null, 0, 3000);
        }

        private async Task CheckBrowserUrl()
        {
            long now = Common.GetUnixTime(DateTime.Now);

            // Tries the secondary login at most once per 10 s, and only while the mall login
            // exists and no attempt is running or has succeeded. It also stops after failures push
            // login_num past 7: counts 0 to 7 allow eight tries, and the eighth failure sets it to
            // 8.
            if (now - CurrentTime > 10 && Resource.sdzcy_account != "" && Resource.IsSdzcyLogin && Resource.login_num <= 7 && !Resource.second_loging && !Resource.second_is_login)
            {
                // Set before the await, so an overlapping tick sees the attempt in progress and
                // skips it.
                Resource.second_loging = true;

                if (await HsService.Login() && Resource.second_access_token != null && Resource.second_access_token != "")
                {
                    // Success sets second_is_login and resets the failure count; the
                    // !second_is_login check then stops further attempts.
                    Resource.second_is_login = true;
                    Resource.login_num = 0;
                }
                else
                {
                    Resource.login_num++;
                }

                // Stamped after the attempt, so the 10-second spacing counts from when the attempt
                // ended.
                CurrentTime = now;
                Resource.second_loging = false;
            }

            if (now - CurrentMessageTime > 300 && Resource.sdzcy_account != "" && Resource.IsSdzcyLogin && Resource.second_cookie != "")
            {
                CurrentMessageTime = now;
            }

            this.Invoke(new Action(() =>
            {
                if (Resource.level == "2")
                {
                    // Trial users see the remaining daily count in the button label, for example
                    // "采集当前商品(3)". The label is compared first, so it is only reassigned when the
                    // count changes.
                    if (CrawlGoodsBtn.Text != $"采集当前商品({Resource.current_day_remain_num})")
                    {
                        CrawlGoodsBtn.Text = $"采集当前商品({Resource.current_day_remain_num})";
                    }
                }
            }));
        }



        private void hb()
        {
            if (floatingWindow != null)
            {
                floatingWindow.Close();
            }



        }


        #region 后台线程
        /// <summary>
        /// DoWork blocks its worker thread on a Task.Run loop that never ends. The method returns
        /// only if an exception escapes, and that exception then reaches RunWorkerCompleted as
        /// e.Error. Each pass waits 5 s and crawls shop goods only when the account is active, not
        /// level "0", and both logins with a cookie are present.
        /// </summary>
        public void TransShops(object sender2, DoWorkEventArgs e1)
        {
            string result = Task.Run<string>(async () =>
            {
                while (true)
                {
                    if (Resource.status && Resource.level != "0" && Resource.sdzcy_account != "" && Resource.supplierGuid != "" && Resource.ComppanyName != "" && Resource.second_is_login && Resource.second_cookie != "")
                    {
                        await HsService.CrawlShopGoods();
                    }

                    await Task.Delay(5000);
                }
            }).GetAwaiter().GetResult();
            e1.Result = result;
        }

        private void TransShops_RunWorkerCompleted(object? sender, RunWorkerCompletedEventArgs e)
        {
            // The log file name starts with a timestamp, so each failure writes its own file; hh
            // is the 12-hour clock.
            if (e.Error != null)
            {
                TxtHelper.Write(DateTime.Now.ToString("yyyy年MM月dd日hh时mm分ss秒") + "转换店铺异常结束.txt", e.Error.Message + "\n" + e.Error.StackTrace);
            }

            // Both branches restart the loop, so shop crawling resumes after a crash. IsBusy
            // guards against starting a worker that is still running.
            if (e.Error != null)
            {
                //发生异常就继续执行
                if (!TransShopWorker.IsBusy)
                {
                    TransShopWorker.RunWorkerAsync();
                }
            }
            else
            {
                if (!TransShopWorker.IsBusy)
                {
                    TransShopWorker.RunWorkerAsync();
                }

            }




        }



        /// <summary>
        /// Uses the same blocking-loop pattern as TransShops with a 30 s wait. Publishing runs only
        /// when the hour is 5 through 23: at 4:59 it waits, and at 5:00 it runs. An attached
        /// debugger bypasses the hour check.
        /// </summary>
        public void TransGoods(object? sender2, DoWorkEventArgs e1)
        {
            string result = Task.Run<string>(async () =>
            {
                while (true)
                {
                    bool is_go = false;

                    DateTime now = DateTime.Now;
                    int currentHour = now.Hour;
                    if (currentHour >= 5 && currentHour <= 23)
                    {
                        is_go = true;
                    }


                    if (Debugger.IsAttached)
                    {
                        is_go = true;
                    }

                    if (is_go && Resource.level != "0" && Resource.status && Resource.sdzcy_account != "" && Resource.ComppanyName != "" && Resource.second_is_login && Resource.second_cookie != "")
                    {
                        await HsService.CrawlGoodsPublish();
                    }


                    await Task.Delay(30000);
                }
            }).GetAwaiter().GetResult();
            e1.Result = result;

        }

        /// <summary>
        /// Logs any error, then restarts the publish loop in both branches, like
        /// TransShops_RunWorkerCompleted.
        /// </summary>
        private void TransGoods_RunWorkerCompleted(object? sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                TxtHelper.Write(DateTime.Now.ToString("yyyy年MM月dd日hh时mm分ss秒") + "转换店铺商品异常结束.txt", e.Error.Message + "\n" + e.Error.StackTrace);
            }

            if (e.Error != null)
            {
                //发生异常就继续执行
                if (!TransGoodsWorker.IsBusy)
                {
                    TransGoodsWorker.RunWorkerAsync();
                }
            }
            else
            {
                if (!TransGoodsWorker.IsBusy)
                {
                    TransGoodsWorker.RunWorkerAsync();
                }
            }
        }

        /// <summary>
        /// Runs the shelf step synchronously on the worker thread every 10 s whenever the account
        /// is active and the secondary login holds.
        /// </summary>
        public void GoodsShelf(object? sender2, DoWorkEventArgs e1)
        {
            while (true)
            {
                if (Resource.status && Resource.sdzcy_account != "" && Resource.ComppanyName != "" && Resource.second_cookie != "" && Resource.second_is_login)
                {
                    HsService.CopyShopGoodsShelf().GetAwaiter().GetResult();
                }


                Task.Delay(10000).Wait();
            }
        }

        /// <summary>
        /// Same 10-second blocking loop as GoodsShelf. It additionally requires the mall login and
        /// Resource.task_status before running dealTask.
        /// </summary>
        public void TaskShelf(object? sender2, DoWorkEventArgs e1)
        {
            while (true)
            {
                if (Resource.status && Resource.sdzcy_account != "" && Resource.ComppanyName != "" && Resource.IsSdzcyLogin && Resource.second_is_login && Resource.task_status)
                { 
                   HsService.dealTask().GetAwaiter().GetResult();
                }
				
				Task.Delay(10000).Wait();
			}
        }

        /// <summary>
        /// Only logs the error. Unlike the two handlers above, it does not call RunWorkerAsync, so
        /// the shelf loop stays stopped after an exception.
        /// </summary>
        private void GoodsShef_RunWorkerCompleted(object? sender, RunWorkerCompletedEventArgs e)
        {


            if (e.Error != null)
            {
                TxtHelper.Write(DateTime.Now.ToString("yyyy年MM月dd日hh时mm分ss秒") + "转换店铺异常结束.txt", e.Error.Message + "\n" + e.Error.StackTrace);

            }



        }

        /// <summary>
        /// Only logs the error; the task loop is not restarted.
        /// </summary>
        private void Task_RunWorkerCompleted(object? sender, RunWorkerCompletedEventArgs e)
        {


            if (e.Error != null)
            {
                TxtHelper.Write(DateTime.Now.ToString("yyyy年MM月dd日hh时mm分ss秒") + "任务执行异常结束.txt", e.Error.Message + "\n" + e.Error.StackTrace);

            }



        }
		#endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The URL-check timer is not a designer component, so it is disposed here separately.
            if (disposing) _urlCheckTimer?.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: panel2 (the address bar and navigation buttons) sits at the top, the
        /// panel1 toolbar sits below it at y 97, and panel3 fills the rest for the browser. Test
        /// buttons start hidden. The two crawl buttons start disabled until page events enable
        /// them.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            panel1 = new System.Windows.Forms.Panel();
            button_setting = new AntdUI.Button();
            buttonCrawlFactory = new AntdUI.Button();
            SoftWareIndex = new AntdUI.Button();
            OrderCenterBtn = new AntdUI.Button();
            purchasingSupplierBtn = new AntdUI.Button();
            GoodsCenterBtn = new AntdUI.Button();
            CrawlGoodsBtn = new AntdUI.Button();
            CrawlJd = new AntdUI.Button();
            CrawlZcyBtn = new AntdUI.Button();
            LoginBtn = new AntdUI.Button();
            testrichbtn = new System.Windows.Forms.Button();
            mouseclickbtn = new AntdUI.Button();
            testfileuploadbtn = new System.Windows.Forms.Button();
            testbtn = new System.Windows.Forms.Button();
            publishBtn = new System.Windows.Forms.Button();
            button5 = new System.Windows.Forms.Button();
            BrowserUrl = new AntdUI.Input();
            button1 = new AntdUI.Button();
            refreshBtn = new AntdUI.Button();
            button3 = new AntdUI.Button();
            button4 = new AntdUI.Button();
            panel2 = new System.Windows.Forms.Panel();
            panel3 = new System.Windows.Forms.Panel();
            panel1.SuspendLayout();
            panel2.SuspendLayout();
            SuspendLayout();
            // 
            // panel1
            // 
            panel1.BackColor = SystemColors.ButtonHighlight;
            panel1.Controls.Add(button_setting);
            panel1.Controls.Add(buttonCrawlFactory);
            panel1.Controls.Add(SoftWareIndex);
            panel1.Controls.Add(OrderCenterBtn);
            panel1.Controls.Add(purchasingSupplierBtn);
            panel1.Controls.Add(GoodsCenterBtn);
            panel1.Controls.Add(CrawlGoodsBtn);
            panel1.Controls.Add(CrawlJd);
            panel1.Controls.Add(CrawlZcyBtn);
            panel1.Controls.Add(LoginBtn);
            panel1.Controls.Add(testrichbtn);
            panel1.Controls.Add(mouseclickbtn);
            panel1.Controls.Add(testfileuploadbtn);
            panel1.Controls.Add(testbtn);
            panel1.Controls.Add(publishBtn);
            panel1.Dock = DockStyle.Top;
            panel1.Location = new Point(0, 97);
            panel1.Margin = new Padding(4);
            panel1.Name = "panel1";
            panel1.Size = new Size(2074, 91);
            panel1.TabIndex = 0;
            // 
            // button_setting
            // 
            button_setting.Font = new Font("Microsoft YaHei UI", 9F, FontStyle.Regular, GraphicsUnit.Point);
            button_setting.Location = new Point(1747, 18);
            button_setting.Margin = new Padding(4);
            button_setting.Name = "button_setting";
            button_setting.Size = new Size(202, 60);
            button_setting.TabIndex = 17;
            button_setting.TabStop = false;
            button_setting.Text = "参数设置";
            button_setting.Type = TTypeMini.Error;
            button_setting.Visible = false;
            button_setting.Click += button_setting_Click;
            // 
            // buttonCrawlFactory
            // 
            buttonCrawlFactory.Enabled = false;
            buttonCrawlFactory.Font = new Font("Microsoft YaHei UI", 9F, FontStyle.Regular, GraphicsUnit.Point);
            buttonCrawlFactory.Location = new Point(1543, 18);
            buttonCrawlFactory.Margin = new Padding(4);
            buttonCrawlFactory.Name = "buttonCrawlFactory";
            buttonCrawlFactory.Size = new Size(181, 60);
            buttonCrawlFactory.TabIndex = 15;
            buttonCrawlFactory.TabStop = false;
            buttonCrawlFactory.Text = "店铺采集";
            buttonCrawlFactory.Type = TTypeMini.Error;
            buttonCrawlFactory.Click += buttonCrawlFactory_Click;
            // 
            // SoftWareIndex
            // 
            SoftWareIndex.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            SoftWareIndex.Location = new Point(8, 18);
            SoftWareIndex.Margin = new Padding(4);
            SoftWareIndex.Name = "SoftWareIndex";
            SoftWareIndex.Size = new Size(164, 60);
            SoftWareIndex.TabIndex = 14;
            SoftWareIndex.Text = "软件首页";
            SoftWareIndex.Type = TTypeMini.Success;
            SoftWareIndex.Click += SoftWareIndex_Click;
            // 
            // OrderCenterBtn
            // 
            OrderCenterBtn.Location = new Point(915, 18);
            OrderCenterBtn.Margin = new Padding(4);
            OrderCenterBtn.Name = "OrderCenterBtn";
            OrderCenterBtn.Size = new Size(174, 60);
            OrderCenterBtn.TabIndex = 11;
            OrderCenterBtn.Text = "经销商订单";
            OrderCenterBtn.Click += OrderCenterBtn_Click;
            // 
            // purchasingSupplierBtn
            // 
            purchasingSupplierBtn.Location = new Point(1105, 18);
            purchasingSupplierBtn.Margin = new Padding(4);
            purchasingSupplierBtn.Name = "purchasingSupplierBtn";
            purchasingSupplierBtn.Size = new Size(143, 60);
            purchasingSupplierBtn.TabIndex = 12;
            purchasingSupplierBtn.Text = "框架协议";
            purchasingSupplierBtn.Click += purchasingSupplierBtn_Click;
            // 
            // GoodsCenterBtn
            // 
            GoodsCenterBtn.Location = new Point(356, 18);
            GoodsCenterBtn.Margin = new Padding(4);
            GoodsCenterBtn.Name = "GoodsCenterBtn";
            GoodsCenterBtn.Size = new Size(168, 60);
            GoodsCenterBtn.TabIndex = 10;
            GoodsCenterBtn.Text = "我的商品";
            GoodsCenterBtn.Type = TTypeMini.Success;
            GoodsCenterBtn.Click += GoodsCenterBtn_Click;
            // 
            // CrawlGoodsBtn
            // 
            CrawlGoodsBtn.Enabled = false;
            CrawlGoodsBtn.Font = new Font("Microsoft YaHei UI", 9F, FontStyle.Regular, GraphicsUnit.Point);
            CrawlGoodsBtn.Location = new Point(1271, 18);
            CrawlGoodsBtn.Margin = new Padding(4);
            CrawlGoodsBtn.Name = "CrawlGoodsBtn";
            CrawlGoodsBtn.Size = new Size(248, 60);
            CrawlGoodsBtn.TabIndex = 9;
            CrawlGoodsBtn.TabStop = false;
            CrawlGoodsBtn.Text = "采集当前商品";
            CrawlGoodsBtn.Type = TTypeMini.Error;
            CrawlGoodsBtn.Click += CrawlGoodsBtn_Click;
            // 
            // CrawlJd
            // 
            CrawlJd.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            CrawlJd.Location = new Point(727, 18);
            CrawlJd.Margin = new Padding(4);
            CrawlJd.Name = "CrawlJd";
            CrawlJd.Size = new Size(156, 60);
            CrawlJd.TabIndex = 8;
            CrawlJd.Text = "京东采集";
            CrawlJd.Type = TTypeMini.Primary;
            CrawlJd.Click += CrawlJd_Click;
            // 
            // CrawlZcyBtn
            // 
            CrawlZcyBtn.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            CrawlZcyBtn.Location = new Point(542, 18);
            CrawlZcyBtn.Margin = new Padding(4);
            CrawlZcyBtn.Name = "CrawlZcyBtn";
            CrawlZcyBtn.Size = new Size(172, 60);
            CrawlZcyBtn.TabIndex = 7;
            CrawlZcyBtn.Text = "同行采集";
            CrawlZcyBtn.Type = TTypeMini.Info;
            CrawlZcyBtn.Click += CrawlZcyBtn_Click;
            // 
            // LoginBtn
            // 
            LoginBtn.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            LoginBtn.Location = new Point(181, 18);
            LoginBtn.Margin = new Padding(4);
            LoginBtn.Name = "LoginBtn";
            LoginBtn.Size = new Size(164, 60);
            LoginBtn.TabIndex = 6;
            LoginBtn.Text = "我的店铺";
            LoginBtn.Type = TTypeMini.Success;
            LoginBtn.Click += LoginBtn_Click;
            // 
            // testrichbtn
            // 
            testrichbtn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            testrichbtn.Location = new Point(1700, 18);
            testrichbtn.Margin = new Padding(4);
            testrichbtn.Name = "testrichbtn";
            testrichbtn.Size = new Size(169, 60);
            testrichbtn.TabIndex = 5;
            testrichbtn.Text = "测试加密";
            testrichbtn.UseVisualStyleBackColor = true;
            testrichbtn.Visible = false;
            testrichbtn.Click += testrichbtn_Click;
            // 
            // mouseclickbtn
            // 
            mouseclickbtn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            mouseclickbtn.Location = new Point(1662, 18);
            mouseclickbtn.Margin = new Padding(4);
            mouseclickbtn.Name = "mouseclickbtn";
            mouseclickbtn.Size = new Size(399, 60);
            mouseclickbtn.TabIndex = 4;
            mouseclickbtn.Text = "联系我们/升级/续费/代理/合作";
            mouseclickbtn.Click += mouseclickbtn_Click;
            // 
            // testfileuploadbtn
            // 
            testfileuploadbtn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            testfileuploadbtn.Location = new Point(1900, 18);
            testfileuploadbtn.Margin = new Padding(4);
            testfileuploadbtn.Name = "testfileuploadbtn";
            testfileuploadbtn.Size = new Size(170, 60);
            testfileuploadbtn.TabIndex = 3;
            testfileuploadbtn.Text = "测试文件上传";
            testfileuploadbtn.UseVisualStyleBackColor = true;
            testfileuploadbtn.Visible = false;
            testfileuploadbtn.Click += testfileuploadbtn_Click;
            // 
            // testbtn
            // 
            testbtn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            testbtn.Location = new Point(1900, 18);
            testbtn.Margin = new Padding(4);
            testbtn.Name = "testbtn";
            testbtn.Size = new Size(130, 60);
            testbtn.TabIndex = 2;
            testbtn.Text = "测试参数";
            testbtn.UseVisualStyleBackColor = true;
            testbtn.Visible = false;
            testbtn.Click += testbtn_ClickAsync;
            // 
            // publishBtn
            // 
            publishBtn.Anchor = AnchorStyles.Top;
            publishBtn.Location = new Point(1829, 18);
            publishBtn.Margin = new Padding(4);
            publishBtn.Name = "publishBtn";
            publishBtn.Size = new Size(134, 60);
            publishBtn.TabIndex = 0;
            publishBtn.Text = "发布页面";
            publishBtn.UseVisualStyleBackColor = true;
            publishBtn.Visible = false;
            publishBtn.Click += publishBtn_Click;
            // 
            // button5
            // 
            button5.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            button5.Location = new Point(1720, 28);
            button5.Margin = new Padding(4);
            button5.Name = "button5";
            button5.Size = new Size(73, 60);
            button5.TabIndex = 13;
            button5.Text = "测试";
            button5.UseVisualStyleBackColor = true;
            button5.Visible = false;
            button5.Click += button5_Click;
            // 
            // BrowserUrl
            // 
            BrowserUrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            BrowserUrl.Font = new Font("Microsoft YaHei UI", 10F, FontStyle.Regular, GraphicsUnit.Point);
            BrowserUrl.Location = new Point(363, 5);
            BrowserUrl.Margin = new Padding(4);
            BrowserUrl.Name = "BrowserUrl";
            BrowserUrl.Padding = new Padding(15, 5, 15, 5);
            BrowserUrl.Radius = 12;
            BrowserUrl.Size = new Size(1516, 90);
            BrowserUrl.TabIndex = 0;
            BrowserUrl.Text = "http://ggzyjyzx.shandong.gov.cn:8282/gpmall-main-web/index?regionguid=1487001";
            BrowserUrl.KeyDown += BrowserUrl_KeyDown;
            // 
            // button1
            // 
            button1.Anchor = AnchorStyles.Right;
            button1.Location = new Point(1900, 18);
            button1.Margin = new Padding(4);
            button1.Name = "button1";
            button1.Size = new Size(73, 70);
            button1.TabIndex = 1;
            button1.Text = "go";
            button1.Click += button1_Click;
            // 
            // refreshBtn
            // 
            refreshBtn.Image = (Image)resources.GetObject("refreshBtn.Image");
            refreshBtn.Location = new Point(141, 14);
            refreshBtn.Margin = new Padding(4);
            refreshBtn.Name = "refreshBtn";
            refreshBtn.Shape = TShape.Circle;
            refreshBtn.Size = new Size(70, 70);
            refreshBtn.TabIndex = 2;
            refreshBtn.Click += refreshBtn_Click;
            // 
            // button3
            // 
            button3.Image = (Image)resources.GetObject("button3.Image");
            button3.Location = new Point(34, 14);
            button3.Margin = new Padding(4);
            button3.Name = "button3";
            button3.Shape = TShape.Circle;
            button3.Size = new Size(70, 70);
            button3.TabIndex = 7;
            button3.Click += button3_Click;
            // 
            // button4
            // 
            button4.Image = (Image)resources.GetObject("button4.Image");
            button4.Location = new Point(249, 14);
            button4.Margin = new Padding(4);
            button4.Name = "button4";
            button4.Shape = TShape.Circle;
            button4.Size = new Size(70, 70);
            button4.TabIndex = 8;
            button4.Click += button4_Click;
            // 
            // panel2
            // 
            panel2.BackColor = SystemColors.ButtonFace;
            panel2.Controls.Add(button4);
            panel2.Controls.Add(button3);
            panel2.Controls.Add(refreshBtn);
            panel2.Controls.Add(button5);
            panel2.Controls.Add(button1);
            panel2.Controls.Add(BrowserUrl);
            panel2.Dock = DockStyle.Top;
            panel2.Location = new Point(0, 0);
            panel2.Margin = new Padding(4);
            panel2.Name = "panel2";
            panel2.Size = new Size(2074, 97);
            panel2.TabIndex = 1;
            // 
            // panel3
            // 
            panel3.Dock = DockStyle.Fill;
            panel3.Location = new Point(0, 188);
            panel3.Name = "panel3";
            panel3.Size = new Size(2074, 1007);
            panel3.TabIndex = 2;
            // 
            // Form1
            // 
            AutoScaleDimensions = new SizeF(14F, 31F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(2074, 1195);
            Controls.Add(panel3);
            Controls.Add(panel1);
            Controls.Add(panel2);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Margin = new Padding(4);
            Name = "Form1";
            Text = "dorvinixv";
            Shown += Form1_Shown;
            panel1.ResumeLayout(false);
            panel2.ResumeLayout(false);
            ResumeLayout(false);
        }
	}
}
