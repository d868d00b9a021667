/*
 * Scrapes a product detail page already loaded in a CefSharp browser into the shared
 * Resource.goods JObject. GetJdAsync runs one JavaScript snippet at a time, covering price,
 * scrolling, images, breadcrumb, parameter tables, title and canonical link, and writes each
 * parsed result into Resource.goods in a fixed order, because later steps overwrite fields that
 * earlier ones set. It then maps the category name through SdzcyBus and re-enables the form's
 * crawl button. GetIdFromUrl pulls the product id out of the canonical URL.
 */
using CefSharp;
using CefSharp.WinForms;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using norlenia.Lib;

namespace norlenia.Bus
{
    /// <summary>
    /// Holds no state of its own; every result lands in Resource.goods and Resource.goodspriceguid.
    /// </summary>
    public static class JdCrawl
    {


        /// <summary>
        /// Only the opening wait is awaited. After that each script call blocks on Wait(), so the
        /// steps run strictly one after another. The image and category steps return early on a
        /// JSON parse error, which skips every later step, including CrawlgoodsbtnStatus(true).
        /// </summary>
        public static async Task GetJdAsync(ChromiumWebBrowser chromeBrowser, Form1 form)
        {
            await chromeBrowser.WaitForSelectorAsync("a[class=\"nickname\"]");
            // Pauses briefly after the selector appears, before the first script reads the page.
            await Task.Delay(500);

            string script = @"$('span.price:first').text();";
            // Starts from a fresh JObject, so nothing from a previous crawl carries over into this
            // product.
            Resource.goods = new JObject();
            Resource.goods["source_type"] = 1;

            var task = chromeBrowser.EvaluateScriptAsync(script);
            task.Wait();
            if (task.Result.Success)
            {
                var result = task.Result.Result as string;

                if (result != null)
                {
                    // Keeps only digits and dots, e.g. "¥1,299.00" becomes "1299.00". The same
                    // string then fills all four price fields.
                    result = Regex.Replace(result, @"[^\d.]", "");
                   
                    result = result.Trim();

                    Resource.goods["currentPrice"] = result;
                    Resource.goods["price"] = result;
                    Resource.goods["salesPrice"] = result;
                    Resource.goods["marketPrice"] = result;
                   
                }
            }

            script = @"window.scrollTo({
  top: document.body.scrollHeight,
  behavior: 'smooth' // 可选，平滑滚动
});";
            // Scrolls to the bottom of the page; the script's return value is not read.
            var task2 = chromeBrowser.EvaluateScriptAsync(script);
            task2.Wait();

            // Built with C# interpolation, so JavaScript braces are doubled and Resource.jdimgroot
            // is embedded as a quoted JS string literal. The #spec-list loop skips the first image
            // when there are more than three and stops after index 3. With six images it keeps
            // indexes 1 to 3; with three it keeps all three. If that list is empty, the carousel
            // fallback applies the same first-image skip, drops play icons, cuts each src to start
            // at 'jfs', and stops once three entries are collected.
            script = $@"
           var imageList = [];
            var images = document.querySelectorAll('#spec-list li img');
            for (var i = 0; i < images.length; i++) {{
if(i==0 && images.length>3)
continue;
  var img=images[i].getAttribute('data-url');
img=img.replace('.avif', ''); 
                imageList.push({{
              
                    image_url: '{Resource.jdimgroot}'+img
                }});
if(i>=3)
break;
            }}
if(imageList.length<=0)
{{
   let images2 = document.querySelectorAll('.image-carousel-track div img');
            for (var i = 0; i < images2.length; i++) {{
if(i==0 && images2.length>3)
continue;
let classname=images2[i].getAttribute('class');
if(classname=='thumbnails-play-icon')
continue;
  var img=images2[i].getAttribute('src');
img=img.replace('.avif', ''); 

const startIndex = img.indexOf('jfs');
img= img.substring(startIndex);
                imageList.push({{
              
                    image_url: '{Resource.jdimgroot}'+img
                }});
if(imageList.length>=3)
break;
            }}
}}

             JSON.stringify(imageList);
        ";
            var task5 = chromeBrowser.EvaluateScriptAsync(script);
            task5.Wait();

            String result5;
            if (task5.Result.Success)
            {
                result5 = task5.Result.Result as string;
                if (result5 != null)
                {
                    try
                    {
                        JArray goodsimages = JArray.Parse(result5);
                        Resource.goods["ImageList"] = goodsimages;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("获取图片失败");
                        // Leaves the crawl here, so the button is not re-enabled by this method.
                        return;
                    }
                }
            }
      
            //类目
            script = @"
            var crumbList = [];
          var items = document.querySelectorAll('#crumb-wrap div.item:not(.sep)');
            for (var i = 0; i < items.length; i++) {
crumbList.push(items[i].textContent.trim());
            }

             JSON.stringify(crumbList);
        ";
            // Reads the breadcrumb texts, skipping separator items.
            var task9 = chromeBrowser.EvaluateScriptAsync(script);
            task9.Wait();
            string result9;
            if (task9.Result.Success)
            {
                result9 = task9.Result.Result as string;
                if (result9 != null)
                {
                    try
                    {
                        JArray goodsClassNameAndGoodsBrandName = JArray.Parse(result9);
                        // Picks from the end of the breadcrumb. For [A, B, C, D], Count is 4, so
                        // the class becomes B (Count-3) and the brand becomes C (Count-2). With
                        // two items or fewer, neither field is set here.
                        if (goodsClassNameAndGoodsBrandName != null && goodsClassNameAndGoodsBrandName.Count > 2)
                        {
                            Resource.goods["goodsClassName"] = goodsClassNameAndGoodsBrandName[goodsClassNameAndGoodsBrandName.Count - 3];
                            Resource.goods["goodsBrandName"] = goodsClassNameAndGoodsBrandName[goodsClassNameAndGoodsBrandName.Count - 2];
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("获取类目名称失败");
                        return;
                    }
                }
            }


            // Starts empty so the key loops below and the params field still work when both table
            // scripts fail; their parse errors are swallowed.
            var crawlResult2 = new JObject();
            //获取商品参数
            script = @"
           var parameters = {};
            var parameterElements = document.querySelectorAll('.goods-base div.item');
          
for (var i = 0; i < parameterElements.length; i++) {
                var name = (parameterElements[i].querySelector('div.name')?.textContent || '').trim();
             
var value = (parameterElements[i].querySelector('div.text')?.textContent || '').trim();
if(name!='' && value!='')              
parameters[name] = value;
            }
             JSON.stringify(parameters);
        ";
            // Collects name/text pairs from the base-info list, keeping only pairs where both are
            // non-empty.
            var task6 = chromeBrowser.EvaluateScriptAsync(script);
            task6.Wait();
            if (task6.Result.Success)
            {
                var result6 = task6.Result.Result as string;
                if (result6 != null)
                {
                    try
                    {
                        crawlResult2 = JObject.Parse(result6);
                    }
                    catch
                    {

                    }
                }
            }
            //商品规格
            script = @"
             var parameters = {};
            var dlElements = document.querySelectorAll('.Ptable-item dl');

            for (var i = 0; i < dlElements.length; i++) {
                var dts = dlElements[i].querySelectorAll('dt');
           
var dds = dlElements[i].querySelectorAll('dd');

for(var j=0;j<dts.length;j++)
{
         
                    var name = dts[j].textContent.trim();
                    var value = dds[j].textContent.trim();

                    parameters[name] = value;
               
}
            }
             JSON.stringify(parameters);
        ";
            // Pairs each dt with the dd at the same index. A repeated name keeps the last value
            // read.
            var task7 = chromeBrowser.EvaluateScriptAsync(script);
            task7.Wait();
            if (task7.Result.Success)
            {
                var result7 = task7.Result.Result as string;
                if (result7 != null)
                {
                    try
                    {
                        JObject crawlResult3 = JObject.Parse(result7);
                        // Spec-table keys overwrite same-named keys from the base-info list;
                        // arrays are replaced, and null values are copied over.
                        crawlResult2.Merge(crawlResult3, new JsonMergeSettings
                        {
                            MergeArrayHandling = MergeArrayHandling.Replace,
                            MergeNullValueHandling = MergeNullValueHandling.Merge
                        });
                    }
                    catch
                    {

                    }
                }
            }

            // The name defaults to "", is then replaced by the page title, and can be replaced
            // again by a matching parameter in the loop below.
            Resource.goods["name"] = "";
            //商品名称
            script = @"
           var nameElement = document.querySelector('span.sku-title-name');
           nameElement ? nameElement.textContent.trim() : '';
        ";
            var task3 = chromeBrowser.EvaluateScriptAsync(script);
            task3.Wait();
            if (task3.Result.Success)
            {
                var result3 = task3.Result.Result as string;
                if (result3 != null)
                {
                    Resource.goods["name"] = result3;
                }
            }


            Resource.goods["code"] = "";
            // The keys are matched exactly and checked independently. A brand parameter overrides
            // the brand taken from the breadcrumb, and a name parameter overrides the title.
            foreach (JToken itemToken in crawlResult2.Children())//jd自己独有的
            {

                // The cast holds because the children of a JObject are JProperty tokens.
                var jsonProperty = (JProperty)itemToken;
                if (jsonProperty.Name == "品牌")
                {
                    Resource.goods["goodsBrandName"] = jsonProperty.Value.ToString();
                }
                if (jsonProperty.Name == "版本")
                {
                    Resource.goods["version"] = jsonProperty.Value.ToString();
                }
                if (jsonProperty.Name == "商品名称")
                {
                    Resource.goods["name"] = jsonProperty.Value.ToString();
                }
                if (jsonProperty.Name == "型号")
                {
                    Resource.goods["code"] = jsonProperty.Value.ToString();
                }
            }

            // Falls back to the first key that merely contains "型号" when no key equals it exactly.
            if (Resource.goods["code"] == null || Resource.goods["code"].ToString() == "")
            {
                foreach (JToken itemToken in crawlResult2.Children())//jd自己独有的
                {

                    var jsonProperty = (JProperty)itemToken;
                    if (jsonProperty.Name.Contains("型号"))
                    {
                        Resource.goods["code"] = jsonProperty.Value.ToString();
                        break;
                    }

                }
            }

            // Stored after the loops; the whole merged table is kept alongside the extracted
            // fields.
            Resource.goods["params"] = crawlResult2;

            //商品链接
            script = @"
           var canonicalLink = document.querySelector('link[rel=""canonical""]');
           canonicalLink ? canonicalLink.href : '';
        ";
            // Reuses the first task variable for the canonical-link lookup.
            task = chromeBrowser.EvaluateScriptAsync(script);
            task.Wait();
            if (task.Result.Success)
            {
                var result = task.Result.Result as string;

                if (result != null)
                {
                    Resource.goods["source_url"] = result;

                    // The null check above matters here, because GetIdFromUrl calls LastIndexOf on
                    // the string directly.
                    string jdgoodsid = GetIdFromUrl(result);
                    Resource.goods["goodspriceguid"] = jdgoodsid;

                    // The id is also kept in a static field, outside the goods object.
                    Resource.goodspriceguid= jdgoodsid;
                }
            }
            // Runs only when the breadcrumb step produced a class name. The original name is
            // copied to jd_cat_name before it may be overwritten.
            if (Resource.goods["goodsClassName"] != null && Resource.goods["goodsClassName"].ToString() != "")
            {
                //获取商品所属上级类目
                Resource.goods["jd_cat_name"] = Resource.goods["goodsClassName"];
                //根据京东类目名称交换云商品类目
                JObject sdcat = SdzcyBus.getSdCatByJdName(Resource.goods["goodsClassName"].ToString());
                // When no mapping is found, goodsClassName keeps the breadcrumb value and
                // goodsClassGuid stays unset.
                if (sdcat != null)
                {

                 
                    Resource.goods["goodsClassGuid"] = sdcat["goodsClassGuid"].ToString();
                    Resource.goods["goodsClassName"] = sdcat["goodsClassName"];
                }
            }

            //抓取完成
            form.CrawlgoodsbtnStatus(true);
            // The debug dump is named after goodspriceguid, which is set only when the
            // canonical-link step succeeded.
            if (System.Diagnostics.Debugger.IsAttached)
            {
                TxtHelper.Write($"{Resource.goods["goodspriceguid"].ToString()}-京东详情.txt", Resource.goods.ToString());
            }
            return;


        }


        /// <summary>
        /// Takes the text between the last '/' and the last ".html". For "a/b/12345.html",
        /// startIndex is 3 and endIndex is 9, so Substring(4, 5) returns "12345". If either marker
        /// is missing, it returns an empty string.
        /// </summary>
        public static string GetIdFromUrl(string url)
        {
            int startIndex = url.LastIndexOf('/');
            int endIndex = url.LastIndexOf(".html");

            if (startIndex != -1 && endIndex != -1)
            {
                return url.Substring(startIndex + 1, endIndex - startIndex - 1);
            }
            else
            {
                return string.Empty;
            }
        }






    }
}
