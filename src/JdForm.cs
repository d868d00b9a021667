/*
 * Collects the agreement type, category, brand, model code, price and watermark choice for the
 * goods record in Resource.goods, writes them back into it, and opens a publishing page in the
 * owner Form1's floating window. On load it fills the category box from a server endpoint and the
 * brand box from Resource.BrandList or a brand search. Where the record already names a category
 * or brand, that entry is put into the list so it can be preselected. Typing refilters each box:
 * categories by substring over the loaded list, brands by a new server query. The confirm handler
 * validates the input, warns about an existing matching record, re-uploads pictures (watermarked
 * when enabled), builds the picture list, external price list and detail HTML, and closes the
 * form. source_type "0" takes one path in it, and every other value takes the final one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Http;
using System.Threading.Tasks;
using norlenia.Bus;
using norlenia.Lib;
using Newtonsoft.Json.Linq;
using System.Windows.Forms;
using System.Web;
using System.Linq;
using System.Runtime.InteropServices;

namespace norlenia
{
    public partial class JdForm : Form
    {
        /// <summary>
        /// Owned by this form and disposed in Dispose together with the components; here it is used
        /// only for the category request.
        /// </summary>
        private readonly HttpClient _httpClient;
        /// <summary>
        /// Full category list from the server, possibly with the record's own category inserted at
        /// index 0. It stays null until the category reply has been parsed. Only its first ten
        /// entries are bound at first, but typing filters across all of them.
        /// </summary>
        private List<JObject> _allData;
        /// <summary>
        /// Owner window: confirm opens the next page through its ShowFloatingWindow, marshalled
        /// with its Invoke.
        /// </summary>
        private Form1 form;
        /// <summary>
        /// user32 SetCursor sets the current mouse cursor; both text-update handlers reset it to an
        /// arrow after rebinding their drop-down.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetCursor")]
        public static extern IntPtr SetCursor(IntPtr cursorHandle); //引入相关dll文件
        /// <summary>
        /// Read only when building the watermark page's query string; the publish URLs take the
        /// agreement value from goodsSourceCombox.SelectedValue instead.
        /// </summary>
        private string goodsSource = "4"; // 默认经销商协议

        /// <summary>
        /// Backing list for BrandComboBox. It is replaced on load and again by every brand search
        /// that returns results, so it holds whatever the last search found.
        /// </summary>
        private List<JObject> OriginalBrandsList;

        /// <summary>
        /// The owner is kept so that confirm can open the publishing page in it after this form
        /// closes.
        /// </summary>
        public JdForm(Form1 form)
        {
            InitializeComponent();
            _httpClient = new HttpClient();
            this.form = form;
            this.TopMost = false;
        }

        /// <summary>
        /// Centers the window on the primary screen before filling the fields. Example: a form 830
        /// pixels wide on a 1920-pixel screen gives x = (1920 - 830) / 2 = 545.
        /// </summary>
        private async void JdForm_Load(object sender, EventArgs e)
        {
            //Ajuste form Center
            int screenWidth = Screen.PrimaryScreen.Bounds.Width;
            int formWidth = this.Width;
            int x = (screenWidth - formWidth) / 2;

            int screenHeight = Screen.PrimaryScreen.Bounds.Height;
            int formHeight = this.Height;
            int y = (screenHeight - formHeight) / 2;

            this.Left = x;
            this.Top = y;

            this.Text = @"发布商品-选择品目和品牌";
            // Neither loader is awaited. The code, price and agreement fields are filled at once,
            // and each box is bound later, when its own data arrives.
            LoadDataFromApiAsync();
            LoadBrandsFromApiAsync();
            // Resource.goods must already hold "code" and "price"; a missing key yields null, and
            // ToString then throws.
            this.code.Text = Resource.goods["code"].ToString();
            this.price.Text = Resource.goods["price"].ToString();
            initGoodsSourceCom();
        }

        /// <summary>
        /// Binds the two agreement options: the dealer one with value "4" and the manufacturer one
        /// with value "1". The label is shown, and the value becomes SelectedValue, which the
        /// publish URLs carry. Index 0 is the default; Resource.goodsSource equal to "1" selects
        /// the manufacturer entry instead.
        /// </summary>
        private void initGoodsSourceCom()
        {
            // Invoke runs the delegate synchronously on the UI thread; from the Load handler that
            // is already the current thread.
            this.Invoke((MethodInvoker)(() =>
            {
                var data = new List<JObject>()
                {
                    new JObject()
                    {
                        ["label"] = "经销商协议",
                        ["value"] = "4"
                    },
                    new JObject()
                    {
                        ["label"] = "厂商协议",
                        ["value"] = "1"
                    }
                };
                this.goodsSourceCombox.DataSource = data;
                this.goodsSourceCombox.DisplayMember = "label"; //显示列表的名称
                this.goodsSourceCombox.ValueMember = "value"; //传递出去的值
                // The index can only be set after DataSource has been bound, which is why it
                // follows the member settings.
                this.goodsSourceCombox.SelectedIndex = 0; // 默认经销商协议
                if (Resource.goodsSource == "1")
                {
                    goodsSourceCombox.SelectedIndex = 1;
                }
            }));
        }
        
        /// <summary>
        /// Starts from a copy of Resource.BrandList. For source_type "1" with a brand name, it
        /// searches the server for that name. If exactly one brand comes back, the results of an
        /// empty-name search are appended after it, so the match comes first. For "0" the record's
        /// current brand is appended instead. Any exception is swallowed, leaving the box unbound.
        /// </summary>
        private async Task LoadBrandsFromApiAsync()
        {
            try
            {
                var NewJarray = new JArray();
                OriginalBrandsList = Resource.BrandList.ToList();
                if (NewJarray != null && NewJarray.Count > 0)
                {
                    OriginalBrandsList = NewJarray.ToObject<List<JObject>>();
                }
                if (Resource.goods["source_type"].ToString() == "1" && Resource.goods["goodsBrandName"] is not null && Resource.goods["goodsBrandName"].ToString() != "")
                {
                    // Example: a search returning one brand gives [match, then all empty-search
                    // results]; a search returning five gives just those five; an empty result
                    // leaves the copied Resource.BrandList in place.
                    var NewJarray2 = await SdzcyBus.GetBrands(Resource.goods["goodsBrandName"].ToString());
                    if (NewJarray2 != null && NewJarray2.Count > 0)
                    {
                        //把Array_1的对象追加到Array_2对象里
                        if (NewJarray2.Count <= 1)
                        {
                            var NewJarray1 = await SdzcyBus.GetBrands(""); //京东匹配不到品牌，按照"" 
                            for (int i = 0; i < NewJarray1.Count; i++)
                            {
                                NewJarray2.Add(NewJarray1[i]);
                            }
                        }

                        OriginalBrandsList = NewJarray2.Select(x =>(JObject)x).ToList();
                        // The record takes the first entry's guid as soon as the list is built;
                        // confirm later overwrites it with the guid of the item actually selected.
                        Resource.goods["goodsBrandGuid"] = OriginalBrandsList[0]["goodsBrandGuid"];
                    }
                }
                if (Resource.goods["source_type"].ToString() == "0")
                {
                    JObject brandObj = new JObject();
                    brandObj["goodsBrandName"] = Resource.goods["goodsBrandName"];
                    brandObj["goodsBrandGuid"] = Resource.goods["goodsBrandGuid"];
                    // OriginalBrandsList is a copy of Resource.BrandList here, so this Add leaves
                    // Resource.BrandList as it is. The current brand is appended so that
                    // SelectedValue in UpdateBrandsComboBoxOptions can find it.
                    OriginalBrandsList.Add(brandObj);
                }

                // Runs after both branches, so the box is bound once, with the final list.
                UpdateBrandsComboBoxOptions();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Uses the debug host when a debugger is attached, requests the shelf categories, and
        /// expects a JSON object whose "data" array holds objects with goodsClassGuid and
        /// goodsClassName. It then may insert the record's category at index 0 for
        /// UpdateComboBoxOptions to preselect. Any failure, including a non-success status or a
        /// missing "data" array, ends in a message box and leaves the box unbound.
        /// </summary>
        private async Task LoadDataFromApiAsync()
        {
            var url = Resource.ApiHostRelease;
            if (Debugger.IsAttached)
            {
                url = Resource.ApiHostDebug;
            }
            try
            {
                // 使用 HttpClient 来获取 JSON 数据
                HttpResponseMessage response = await _httpClient.GetAsync(url + "/api/user/Account/GetShelfCats");
                response.EnsureSuccessStatusCode();
                string? json = await response.Content.ReadAsStringAsync();
                JObject jsonObject = JObject.Parse(json);
                JArray dataArray = (JArray)jsonObject["data"];
                _allData = dataArray.ToObject<List<JObject>>();  // 直接将JArray转换为List<JObject>

                // For source_type "0" an entry is always inserted first. It is the record's own
                // category when getLastChild returns true for its guid, and otherwise a
                // placeholder with guid "-1" that asks the user to pick again. Either way, index 0
                // is then preselected.
                if(Resource.goods["source_type"].ToString() == "0")
                {
                    if (SdzcyBus.getLastChild(Resource.goods["goodsClassGuid"].ToString()))
                    {
                        JObject NewArray = new JObject();
                        NewArray["goodsClassGuid"] = Resource.goods["goodsClassGuid"];
                        NewArray["goodsClassName"] = Resource.goods["goodsClassName"];
                        _allData.Insert(0, NewArray);
                    }
                    else
                    {
                        JObject NewArray = new JObject();
                        NewArray["goodsClassGuid"] = "-1";
                        NewArray["goodsClassName"] = "请重新选择品目";
                        _allData.Insert(0, NewArray);
                    }
                }

                // For source_type "1" with a category name: when no guid is known, the first
                // loaded category whose name contains the record's name supplies the guid, and the
                // pair goes first. If nothing matches, nothing is inserted and the guid stays
                // null. A known guid is inserted directly. The inserted pair then also appears at
                // its usual position in the list.
                if(Resource.goods["source_type"].ToString() == "1" && Resource.goods["goodsClassName"] is not null && Resource.goods["goodsClassName"].ToString() != "")
                {
                    if (Resource.goods["goodsClassGuid"] is null)
                    {
                        var cats = _allData.FindAll(item => item["goodsClassName"].ToString().Contains(Resource.goods["goodsClassName"].ToString()));
                        if (cats.Count > 0)
                        {
                            Resource.goods["goodsClassGuid"] = cats[0]["goodsClassGuid"];
                            JObject NewArray = new JObject();
                            NewArray["goodsClassGuid"] = Resource.goods["goodsClassGuid"];
                            NewArray["goodsClassName"] = Resource.goods["goodsClassName"];
                            _allData.Insert(0, NewArray);
                        }
                    }
                    else
                    {
                        JObject NewArray = new JObject();
                        NewArray["goodsClassGuid"] = Resource.goods["goodsClassGuid"];
                        NewArray["goodsClassName"] = Resource.goods["goodsClassName"];
                        _allData.Insert(0, NewArray);
                    }
                }

                // Binding happens only after _allData holds any inserted entry, so index 0 is the
                // one to preselect.
                UpdateComboBoxOptions();
               
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Binds OriginalBrandsList, showing goodsBrandName and using goodsBrandGuid as the value.
        /// For source_type "0" it selects the record's brand guid, which is present because
        /// LoadBrandsFromApiAsync appended that brand. Errors during binding or selection are
        /// ignored.
        /// </summary>
        private async void UpdateBrandsComboBoxOptions()
        {
            try
            {
                this.BrandComboBox.DataSource = this.OriginalBrandsList;
                this.BrandComboBox.DisplayMember = "goodsBrandName";  // 设置本来显示的类型名字，
                this.BrandComboBox.ValueMember = "goodsBrandGuid";  // 设置背后的值，
                if (Resource.goods["source_type"].ToString() == "0")
                {
                    try
                    {
                        this.BrandComboBox.SelectedValue = Resource.goods["goodsBrandGuid"];
                    }
                    catch (Exception)
                    {
                    }

                }
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// Binds at most the first ten categories; for example, 250 loaded categories give a
        /// ten-item drop-down until the user types. The selection is cleared, then index 0 is
        /// chosen for "0" and for "1" with a non-empty guid, the cases where LoadDataFromApiAsync
        /// put the record's category first.
        /// </summary>
        private void UpdateComboBoxOptions()
        {
            var _dataArray =new List<JObject>();
            int count = 0;
            foreach (JObject item in _allData)
            {
                _dataArray.Add(item);
                count++;
                if (count >= 10)
                {
                    break;
                }
            }

            this.CatBox.DataSource = _dataArray;
            this.CatBox.DisplayMember = "goodsClassName";  // 设置本来显示的类型名字，
            this.CatBox.ValueMember = "goodsClassGuid";  // 设置背后的值，
            // Clears any selection left by binding, so the user must choose unless one of the
            // cases below applies.
            this.CatBox.SelectedIndex = -1;
            if (Resource.goods["source_type"].ToString() == "0" ) { this.CatBox.SelectedIndex = 0; }
            if(Resource.goods["source_type"].ToString() == "1" && Resource.goods["goodsClassGuid"] is not null && Resource.goods["goodsClassGuid"].ToString() != "") { this.CatBox.SelectedIndex = 0; }          
        }

        private void label1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Checks run in order: the daily quota when level is "2", both selections, a non-empty
        /// code, then a numeric price. Category, brand, price and code are then written into
        /// Resource.goods, and the site is checked for an existing record. After the button is
        /// disabled, the handler either hands off to the watermark page, processes source_type "0",
        /// or processes every other source type.
        /// </summary>
        private async void JdConfirmBtn_ClickAsync(object sender, EventArgs e)
        {
            if (Resource.level == "2" && Resource.current_day_remain_num <= 0)
            {
                MessageBox.Show(@"您今日发布的商品数量已超过限额。");
                return;
            }
            if (this.CatBox.SelectedIndex < 0 || this.BrandComboBox.SelectedIndex < 0)
            {
                MessageBox.Show(@"请先选择品目和品牌");
                return;
            }
            if (this.code.Text.Trim() == "")
            {
                MessageBox.Show(@"请先设置型号");
                return;
            }
            if (this.price.Text.Trim() == "")
            {
                System.Windows.Forms.MessageBox.Show(@"请先设置价格");
                return;
            }

            // double.TryParse follows the current culture; with a "." decimal separator, "12.5"
            // passes and "12元" is rejected.
            if (!double.TryParse(this.price.Text.Trim(), out _))
            {
                MessageBox.Show(@"价格只能是数字");
                return;
            }
            
            // A value of "是" (yes) sends the user to the watermark page instead of publishing from
            // here.
            string displaytext = this.watermark.Text;
            
            // SelectedItem is a JObject from _allData or from a filtered subset of it; its guid
            // also goes into the publish URL.
            var selectedJObject1 = (JObject)this.CatBox.SelectedItem;
            string goodsClassName = selectedJObject1["goodsClassName"].ToString();
            Resource.goods["goodsClassName"] = goodsClassName;
            string goodsClassGuid = selectedJObject1["goodsClassGuid"].ToString();
            Resource.goods["goodsClassGuid"] = goodsClassGuid;

            // For source_type "1" the chosen category is saved against the record's jd_cat_name;
            // the call's result is not used.
            if(Resource.goods["source_type"].ToString() == "1" )
            {
                SdzcyBus.saveSdCatByJdName(new JObject() { ["name"] = Resource.goods["jd_cat_name"], ["goodsClassGuid"] = goodsClassGuid, ["goodsClassName"] = Resource.goods["goodsClassName"] });
            }

            var selectedJObject = (JObject)this.BrandComboBox.SelectedItem;
            string goodsBrandGuid = selectedJObject["goodsBrandGuid"].ToString();
            Resource.goods["goodsBrandGuid"] = goodsBrandGuid;
            string goodsBrandName = selectedJObject["goodsBrandName"].ToString();
            Resource.goods["goodsBrandName"] = goodsBrandName;
            // The same trimmed text goes into four price keys, and later branches reuse it for the
            // external price entry.
            string price_str = this.price.Text.Trim();
            Resource.goods["price"] = price_str;
            Resource.goods["currentPrice"] = price_str;
            Resource.goods["salesPrice"] = price_str;
            Resource.goods["marketPrice"] = price_str;

            string code = this.code.Text.Trim();
            Resource.goods["code"] = code;
            //  检查目标网站对应商品是否存在
            var response = await SdzcyBus.myGoodsPriceList("1", goodsClassGuid, goodsBrandGuid, "", code, "0", "10", 1);
            if (response != null)
            {
                var goodsArray = response["data"] as JArray;
                if (goodsArray.Count > 0)
                {
                    if (MessageBox.Show($"此商品类目,品牌,型号的组合已存在 商品名称:{goodsArray[0]["name"]}\n商品编码:{goodsArray[0]["goodsCode"]}\n您确定要继续执行发布吗？", @"操作确认", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                    {
                        return;
                    }
                }
            }

            // The button is disabled only after validation and the duplicate prompt, so those
            // early returns leave it enabled; each later path re-enables it before closing.
            Button button = sender as Button;
            this.Invoke((MethodInvoker)(() =>
            {
                button.Enabled = false;
            }));

            // Closes this form first, then opens the watermark page in the owner with goodsSource
            // in its query. Nothing is uploaded here, but Resource.goods already holds the new
            // choices.
            if (displaytext == "是")
            {
                this.Invoke((MethodInvoker)(() =>
                {
                    JdConfirmBtn.Enabled = true;
                    JdConfirmBtn.Text = "确定";
                    this.Close();
                }));

                string url1 = $"{Resource.ApiHostUsercenterRelease}/#/nowatermark?goodsSource={goodsSource}";
                if (Debugger.IsAttached)
                {
                    url1 = $"{Resource.ApiHostUsercenterDebug}/#/nowatermark?goodsSource={goodsSource}";
                }
                form.ShowFloatingWindow(url1, "center", "去水印");

                return;
            }
            if (Resource.goods["source_type"].ToString() == "0")
            {
                // Each picture is re-uploaded from its filePath, watermarked first when
                // watermarking is enabled and a main watermark exists. A reply with data.filePath
                // replaces the path; otherwise the old path stays. The loop stops after index 2,
                // so five pictures give a new list of three.
                JArray pictureList = (JArray)Resource.goods["pictureList"];
                var pictureListNew = new JArray();
                if (pictureList != null)
                {
                    for (int i = 0; i < pictureList.Count; i++)
                    {
                        string imageUrl = ((JObject)pictureList[i])["filePath"].ToString();

                        JObject result1 = new JObject();
                        if (Resource.EnableWatermark == 1 && Resource.main_watermark != null)
                        {
                            result1 = await SdzcyBus.UploadZcyPicFromByte(await HsService.AddWatermark(imageUrl,"main"), 1);

                        }
                        else
                        {
                            result1 = await SdzcyBus.UploadZcyPic(imageUrl, 1);
                        }

                        if (result1 != null && result1["data"] != null && result1["data"]["filePath"] != null)
                        {
                            pictureList[i]["filePath"] = result1["data"]["filePath"].ToString();
                        }

                        pictureListNew.Add(pictureList[i]);
                        if (i >= 2) { break; }
                    }
                    Resource.goods["pictureList"] = pictureListNew;
                }


                // An existing list only has its first entry's price replaced. Without one, a
                // single entry is built from the typed price, an item link made from
                // goodsPriceGuid, and mainpic. The first entry then gets mdStatus 1 and mdEqStatus
                // 7.
                JArray goodsExternalPriceList = (JArray)Resource.goods["goodsExternalPriceList"];
                if (goodsExternalPriceList != null && goodsExternalPriceList.Count > 0)
                {
                    goodsExternalPriceList[0]["price"] = price_str;
                }
                else
                {
                    JObject priceObj = new JObject();
                    priceObj["price"] = price_str;
                    priceObj["externalUrl"] = $"https://item.jd.com/" + Resource.goods["goodsPriceGuid"] + ".html";
                    priceObj["picturePath"] = Resource.goods["mainpic"];
                    goodsExternalPriceList = new JArray { priceObj };
                }
                if (goodsExternalPriceList != null && goodsExternalPriceList.Count > 0)
                {
                    goodsExternalPriceList[0]["mdStatus"] = 1;
                    goodsExternalPriceList[0]["mdEqStatus"] = 7;
                }
                Resource.goods["goodsExternalPriceList"] = goodsExternalPriceList;
                Resource.goods["priceSourceAuditState"] = 1;

                // Image links are pulled from the existing detail HTML, each is re-uploaded
                // (watermarked with the detail watermark when enabled), and the content is rebuilt
                // as one paragraph of img tags. data.img_url wins over data.filePath because it is
                // checked second. An image whose upload throws is dropped; for example, three
                // links with the second failing give two tags.
                if (Resource.goods["goodsContent"] != null && Resource.goods["goodsContent"].ToString() != "")
                {
                    ArrayList picLinks = Common.GetPicLinks(Resource.goods["goodsContent"].ToString());
                    if (picLinks != null && picLinks.Count > 0)
                    {
                        string content = "<p>";
                        foreach (string imageUrl in picLinks)
                        {
                            JObject result2 = new JObject();
                            string finalUrl = imageUrl;
                            try
                            {
                                if (Resource.EnableWatermark == 1 && Resource.detail_watermark != null)
                                {
                                    result2 = await SdzcyBus.UploadZcyPicFromByte(await HsService.AddWatermark(imageUrl, "detail"), 1);
                                }
                                else
                                {
                                    result2 = await SdzcyBus.UploadZcyPic(imageUrl, 1);
                                }

                                if (result2 != null && result2["data"] != null && result2["data"]["filePath"] != null)
                                {
                                    finalUrl = result2["data"]["filePath"].ToString();
                                }

                                if (result2 != null && result2["data"] != null && result2["data"]["img_url"] != null)
                                {
                                    finalUrl = result2["data"]["img_url"].ToString();
                                }

                                content = content + $"<img src=\"{finalUrl}\" />";
                            }
                            catch (Exception)
                            {
                            }
                        }
                        content += "</p>";

                        Resource.goods["goodsContent"] = content;

                    }
                }

                // When no detail content exists, it is built from the picture list, whose paths
                // were already re-uploaded above.
                if (Resource.goods["goodsContent"] == null || Resource.goods["goodsContent"].ToString() == "")
                {
                    var pictureList1 = Resource.goods["pictureList"] as JArray;
                    if (pictureList1 != null && pictureList1.Count > 0)
                    {
                        string content = "<p>";
                        foreach (var item in pictureList1)
                        {
                            string imageUrl = ((JObject)item)["filePath"].ToString();

                            content = content + $"<img src=\"{imageUrl}\" />";
                        }
                        content += "</p>";
                        Resource.goods["goodsContent"] = content;
                    }


                }

                // The publish page's query carries the agreement value from the combo, both guids
                // as they are, and the URL-encoded category and brand names. This form closes
                // afterwards.
                this.form.Invoke((MethodInvoker)(() =>
                {
                    var url2 = $"http://ggzyjyzx.shandong.gov.cn:8282/gpmall-main-web/manage/goodslibrary/goodsRecordDetail?goodsSource={goodsSourceCombox.SelectedValue?.ToString()}&goodsClassGuid={goodsClassGuid}&goodsClassName={HttpUtility.UrlEncode(goodsClassName)}&goodsBrandGuid={goodsBrandGuid}&goodsBrandName={HttpUtility.UrlEncode(goodsBrandName)}&code=&spuGuid=&standGoodsGuid=&standGoodsListName=&isGoodsNameRule=true&publish=new";
                    form.ShowFloatingWindow(url2, "center", "发布商品");

                }));
                this.Invoke((MethodInvoker)(() =>
                {
                    JdConfirmBtn.Enabled = true;
                    this.Close();
                }));
                return;
            }
            // Every source_type other than "0" comes here. The picture list and external price
            // list are rebuilt from ImageList's image_url entries, and any previous lists are
            // replaced rather than edited.
            JArray goodsExternalPriceListJd = new JArray();
            JArray ImageList = (JArray)Resource.goods["ImageList"];
            JArray pictureListJd = new JArray();
            if (ImageList != null)
            {
                for (int i = 0; i < ImageList.Count; i++)
                {
                    // An upload that throws skips that image. A reply without data.filePath keeps
                    // the original URL, and an empty URL is skipped.
                    string imageUrl = ((JObject)ImageList[i])["image_url"].ToString();
                    JObject result1 = new JObject();
                    try
                    {
                        if (Resource.EnableWatermark == 1 && Resource.main_watermark != null)
                        {
                            result1 = await SdzcyBus.UploadZcyPicFromByte(await HsService.AddWatermark(imageUrl, "main"), 1);
                        }
                        else
                        {
                            result1 = await SdzcyBus.UploadZcyPic(imageUrl, 1);
                        }

                        if (result1 != null && result1["data"] != null && result1["data"]["filePath"] != null)
                        {
                            imageUrl = result1["data"]["filePath"].ToString();
                        }
                    }
                    catch (Exception)
                    {
                        continue;
                    }

                    if (string.IsNullOrEmpty(imageUrl)) { continue; }
                    {
                        // The first kept image becomes picturePath and mainpic and goes into the
                        // single external price entry. That entry also takes source_url and
                        // currentPrice, which was already set to the typed price.
                        if (goodsExternalPriceListJd.Count <= 0)
                        {
                            Resource.goods["picturePath"] = imageUrl;
                            Resource.goods["mainpic"] = imageUrl;

                            JObject priceObj = new JObject();
                            priceObj["mallName"] = "京东、苏宁、国美自营商品详情链接";
                            priceObj["type"] = 1;
                            priceObj["picturePath"] = imageUrl;
                            priceObj["externalUrl"] = Resource.goods["source_url"];
                            priceObj["price"] = Resource.goods["currentPrice"];
                            goodsExternalPriceListJd.Add(priceObj);
                        }


                        JObject pictureObj = new JObject();
                        pictureObj["businessName"] = "T_GOODS";
                        pictureObj["filePath"] = imageUrl;
                        // Only the first kept picture gets mainPct 1. Example: image 1 fails and
                        // images 2 to 4 succeed, so image 2 is the main picture, three are kept,
                        // and image 5 is never uploaded.
                        if (pictureListJd.Count <= 0)
                        {
                            pictureObj["mainPct"] = 1;
                        }
                        else
                        {
                            pictureObj["mainPct"] = 0;
                        }

                        pictureListJd.Add(pictureObj);
                        // This counts kept pictures: at most three, however many images were
                        // skipped before them.
                        if (pictureListJd.Count >= 3) { break; }
                    }
                }
            }
            // If no image survived, both keys become empty arrays.
            Resource.goods["goodsExternalPriceList"] = goodsExternalPriceListJd;
            Resource.goods["pictureList"] = pictureListJd;
            // Under a debugger, Resource.goods is written to a text file named from its
            // goodspriceguid key.
            if (Debugger.IsAttached)
            {
                TxtHelper.Write($"{Resource.goods["goodspriceguid"]}京东的整理好的.txt", Resource.goods.ToString());
            }

            // Same publish page and parameters as the source_type "0" path, but with a different
            // window title.
            this.form.Invoke((MethodInvoker)(() =>
            {
                string url = $"http://ggzyjyzx.shandong.gov.cn:8282/gpmall-main-web/manage/goodslibrary/goodsRecordDetail?goodsSource={goodsSourceCombox.SelectedValue?.ToString()}&goodsClassGuid={goodsClassGuid}&goodsClassName={HttpUtility.UrlEncode(goodsClassName)}&goodsBrandGuid={goodsBrandGuid}&goodsBrandName={HttpUtility.UrlEncode(goodsBrandName)}&code=&spuGuid=&standGoodsGuid=&standGoodsListName=&isGoodsNameRule=true&publish=new";
                form.ShowFloatingWindow(url, "center", "发布京东商品");

            }));
            this.Invoke((MethodInvoker)(() =>
                    {
                        JdConfirmBtn.Enabled = true;
                        this.Close();
                    }));
        }

        private void CatBox_TextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Filters all of _allData, with no ten-item limit, by an ordinal, case-sensitive substring
        /// match on goodsClassName; with no match, the full list is shown. Rebinding replaces the
        /// box's text, so the typed keyword is put back and the caret moved to its end. Otherwise
        /// the next keystroke would land at the start of the first item's name.
        /// </summary>
        private async void CatBox_TextUpdate(object sender, EventArgs e)
        {
            System.Windows.Forms.ComboBox thisComboBox = sender as System.Windows.Forms.ComboBox;
            string keyword= thisComboBox.Text.Trim();
            if (keyword == null || keyword == "(Collection)")
            {
                return;
            }
            var newdata = new List<JObject>();
            foreach (JObject item in _allData)
            {
                if (item["goodsClassName"].ToString().Contains(keyword))
                {
                    newdata.Add(item);
                }
            }

            this.Invoke((MethodInvoker)(() =>
                {
                    thisComboBox.DroppedDown = true; //自动下拉备选项。

                    if (newdata.Count > 0)
                    {
                        thisComboBox.DataSource = newdata;
                    }
                    else 
                    {
                        thisComboBox.DataSource = _allData;
                    }
                    thisComboBox.SelectedIndex = -1;
                    //默认光标不要放在最前面，要不keyword为空 
                    thisComboBox.Text = keyword;
                    SetCursor(Cursors.Arrow.Handle);
                    thisComboBox.SelectionStart = keyword.Length;
                }));

        }

        /// <summary>
        /// Each keystroke queries the server for brands matching the keyword. A null or empty reply
        /// leaves both the list and the box unchanged. Otherwise the reply replaces
        /// OriginalBrandsList and is rebound, and the keyword and caret are restored as in the
        /// category handler.
        /// </summary>
        private async void BrandComboBox_TextUpdate(object sender, EventArgs e)
        {
            System.Windows.Forms.ComboBox thisComboBox = sender as System.Windows.Forms.ComboBox;
            string keyword = thisComboBox.Text.Trim();
            if (keyword is null or "(Collection)")
            {
                return;
            }
            var nodes = await SdzcyBus.GetBrands(keyword);
            if (nodes == null || nodes.Count <= 0)
            {
                return;
            }
            OriginalBrandsList = nodes.Select(x => (JObject)x).ToList();

            this.Invoke((MethodInvoker)(() =>
            {
                thisComboBox.DroppedDown = true; //自动下拉备选项。
                thisComboBox.DataSource = OriginalBrandsList;
                thisComboBox.SelectedIndex = -1;
                thisComboBox.Text = keyword;
                SetCursor(Cursors.Arrow.Handle);
                thisComboBox.SelectionStart = keyword.Length;
            }));
        }
    }
}
