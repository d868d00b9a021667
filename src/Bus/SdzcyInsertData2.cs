/*
 * Fills a product entry form shown in a CefSharp browser from the JSON product held in
 * Resource.goods. It works by running page scripts one after another and, for file uploads, by
 * sending real mouse clicks. InsertData writes the model, market price and unit, then each
 * external price entry with its link and picture, then the product pictures, the category
 * parameters listed in Resource.CatParams, and finally the rich-text description. Uploads are
 * coordinated through the shared Resource.wait_uoload_url: a path is stored there before the
 * uploader icon is clicked, and the code waits until that field is emptied elsewhere before going
 * on. JsString quotes every value put into script text, and MNMouseClick turns a position object
 * returned by a script into a click.
 */
using System;
using System.Windows.Forms;
using Newtonsoft.Json;
using System.Collections.Generic;
using CefSharp.WinForms;
using CefSharp;
using norlenia.Lib;
using Newtonsoft.Json.Linq;
using CefSharp.Web;
using System.Web;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace norlenia.Bus
{
    /// <summary>
    /// Holds no state of its own; everything it reads or waits on lives in Resource and in the
    /// browser page.
    /// </summary>
    public static class SdzcyInsertData2
    {

        /**
       * 添加商品的方法
       */
        public static async Task InsertData(ChromiumWebBrowser chromeBrowser, Form1 form)
        {
            // With an empty goods object nothing is typed into the page, and the user is asked to
            // open a product detail page first.
            if (Resource.goods.Count <= 0)
            {
                MessageBox.Show("处理输入失败,请先打开商品详情页面");
                return;
            }
            JObject goods = Resource.goods;

            // The script below works only if the model input exists, so this waits until that
            // input is in the page.
            await chromeBrowser.WaitForSelectorAsync("input[placeholder=\"请录入商品型号\"]");

            // 创建 JavaScript 代码
            string js = "document.querySelector('input[placeholder=\"请录入商品型号\"]').value = " + JsString(goods["code"]) + ";";

            // Each script is waited on in full before the next one runs, so the page changes
            // happen in the order written.
            var task2 = chromeBrowser.EvaluateScriptAsync(js);
            task2.Wait();

            await Task.Delay(800);
            // Assigning .value raises no DOM event, so a bubbling input event is fired afterwards
            // so the page's own listeners pick up the new value; the 800 ms pause sits between the
            // two steps.
            js = @"
var inputElement = document.querySelector('input[placeholder=""请录入商品型号""]');


var event = new Event('input', { bubbles: true });
inputElement.dispatchEvent(event);

";

            // 执行 JavaScript 代码
            var task3 = chromeBrowser.EvaluateScriptAsync(js);
            task3.Wait();

            js = @"
var inputElement = document.querySelector('input[placeholder=""请录入市场价""]');

inputElement.value = " + JsString(goods["salesPrice"]) + @";


";

            // 执行 JavaScript 代码
            var task = chromeBrowser.EvaluateScriptAsync(js);
            task.Wait();

            await Task.Delay(800);
            // 创建 JavaScript 代码
            js = @"
var inputElement = document.querySelector('input[placeholder=""请录入市场价""]');


var event = new Event('input', { bubbles: true });
inputElement.dispatchEvent(event);

";

            // 执行 JavaScript 代码
            var task7 = chromeBrowser.EvaluateScriptAsync(js);
            task7.Wait();

            // Skipped when the product has no unit.
            if (Resource.goods["unit"] != null)
            {
                js = "document.querySelector('input[placeholder=\"请录入计量单位\"]').value = " + JsString(goods["unit"]) + ";";

                // 执行 JavaScript 代码
                task3 = chromeBrowser.EvaluateScriptAsync(js);
                task3.Wait();
            }



            if (goods["goodsExternalPriceList"] is not null)
            {


                await chromeBrowser.WaitForSelectorAsync("div[data-we-id='wangEditor-1']");

                // Clicks the first dropdown option with this text before the loop; inside the loop
                // the option at each entry's own index is clicked as well.
                string script1 = @"

var goodsExternalPriceList = $('li.el-select-dropdown__item:contains(""京东、苏宁、国美自营商品详情链接""):first');
                                                                       
goodsExternalPriceList[0].click();



";

                var task4 = chromeBrowser.EvaluateScriptAsync(script1);
                task4.Wait();

                // Scrolls the first uploader icon to the middle of the view so the positions
                // measured below fall on screen.
                js = "var marketelement=$('i.avatar-uploader-icon:first')[0];marketelement.scrollIntoView({behavior: 'smooth', block: 'center'})";

                task3 = chromeBrowser.EvaluateScriptAsync(js);
                task3.Wait();
                // i is raised before use, so the price input is matched at index i while the
                // option, link input and icon use i - 1; for the first entry that is price :eq(1)
                // and the others :eq(0), leaving price :eq(0) to the main market price set above.
                int i = 0;
                foreach (JObject jb in (JArray)goods["goodsExternalPriceList"])
                {
                    i++;
                    js = $"$('input[placeholder=\"请录入市场价\"]:eq({i})').val({JsString(jb["price"])});";

                    // 执行 JavaScript 代码
                    task3 = chromeBrowser.EvaluateScriptAsync(js);
                    task3.Wait();

                    js = $"$('li.el-select-dropdown__item:contains(\"京东、苏宁、国美自营商品详情链接\"):eq({i - 1})').click();";

                    task3 = chromeBrowser.EvaluateScriptAsync(js);
                    task3.Wait();
                    js = $"$('input[placeholder=\"请录入网址链接\"]:eq({i - 1})').val({JsString(jb["externalUrl"])});";

                    // 执行 JavaScript 代码
                    task3 = chromeBrowser.EvaluateScriptAsync(js);
                    task3.Wait();

                    // The wait loop below treats an empty wait_uoload_url as the upload being
                    // finished. ToString throws if picturePath is missing. The previous entry's
                    // picture is first left to its file chooser.
                    while (!string.IsNullOrEmpty(Resource.wait_uoload_url)) await Task.Delay(100);
                    // The path is stored before the click, so it is pending while the uploader
                    // opens; the next entry, or the wait after the loop, holds until it is
                    // emptied.
                    Resource.wait_uoload_url = jb["picturePath"].ToString();

                    await Task.Delay(500);

                    // jQuery offset() less the page's scroll gives left and top in the view.
                    // MNMouseClick turns that object into a real mouse click sent through the
                    // browser host.
                    js = $"var offset = $('i.avatar-uploader-icon:eq({i - 1})').offset(); ({{left: offset.left - window.scrollX, top: offset.top - window.scrollY}});";

                    // 执行 JavaScript 代码
                    task3 = chromeBrowser.EvaluateScriptAsync(js);
                    task3.Wait();

                    // If the script found no icon, its result has no left and top and no click is
                    // sent.
                    MNMouseClick(chromeBrowser, task3);






                }
            }

            // Waits for the last external entry's picture; when nothing is pending, for example
            // with no entries, the loop ends at once.
            while (true)
            {
                if (string.IsNullOrEmpty(Resource.wait_uoload_url))

                {

                    break;

                }


                await Task.Delay(100);

            }

            js = @"var uploadImageDiv = $('.upload-image');
                var avatarUploaderIcon = uploadImageDiv.find('.avatar-uploader-icon');

                if (avatarUploaderIcon.length > 0) {
                avatarUploaderIcon[0].scrollIntoView({behavior: 'smooth', block: 'center'});
                }
";

            // 执行 JavaScript 代码
            task3 = chromeBrowser.EvaluateScriptAsync(js);
            task3.Wait();

            await Task.Delay(500);

            // Pictures go one at a time: each path is stored, the first icon inside .upload-image
            // is clicked at its current position, and the next picture starts only after the path
            // is emptied and a further 500 ms have passed.
            if (goods["pictureList"] != null)
            {

                foreach (JObject jb in (JArray)goods["pictureList"])

                {

                    Resource.wait_uoload_url = jb["filePath"].ToString();


                    string js1 = @"var uploadImageDiv = $('.upload-image'); var avatarUploaderIcon = uploadImageDiv.find('.avatar-uploader-icon');var offset = avatarUploaderIcon.offset(); ({left: offset.left - window.scrollX, top: offset.top - window.scrollY});";

                    // 执行 JavaScript 代码
                    task3 = chromeBrowser.EvaluateScriptAsync(js1);
                    task3.Wait();


                    MNMouseClick(chromeBrowser, task3);





                    while (true)
                    {
                        if (string.IsNullOrEmpty(Resource.wait_uoload_url))

                        {

                            break;

                        }

                        await Task.Delay(100);

                    }

                    await Task.Delay(500);
                }


            }

            // Clicks the first span.set-main-span once all pictures are in.
            js = @"$('span.set-main-span:eq(0)').click();";

            // 执行 JavaScript 代码
            task3 = chromeBrowser.EvaluateScriptAsync(js);
            task3.Wait();



            // Parameters are driven by Resource.CatParams rather than by the goods: a category
            // parameter is filled only when its paramName has a value in goods params, and its
            // paramType decides how.
            if (goods["params"] != null)
            {

                JObject params1 = (JObject)goods["params"];

                // Both indexes start at -1 and are raised before use, so the first counted
                // parameter gets index 0.
                int select_index = -1;

                int date_index = -1;

                foreach (JObject jb in Resource.CatParams)
                {
                    String paramName = jb["paramName"].ToString();
                    if (jb["paramType"].ToString() == "7" && jb["needInput"].ToString() == "1" && params1[paramName] != null)
                    {

                        // Values are split on commas and compared with checkbox values as they
                        // are, so "a,b" ticks two boxes while "a, b" looks for " b" with its
                        // leading space.
                        String[] checkSelectedValues = params1[paramName].ToString().Split(',');
                        foreach (String SelectedValue in checkSelectedValues)
                        {
                            // The label's for attribute, built from pindex and sindex, locates the
                            // parameter's form item; the checkbox whose value equals this value is
                            // clicked here and given an input event by the second script 800 ms
                            // later.
                            js = $@"

var labelSelector = 'label[for=""paramList[{jb["pindex"]}].goodsClassParamList[{jb["sindex"]}].paramValue""]';
var checkboxSelector = labelSelector + '+ .el-form-item__content input[type=""checkbox""]';

$(document).ready(function() {{
  var labelElement = $(labelSelector);
  if (labelElement.length > 0) {{
    var checkboxes = $(checkboxSelector);
    checkboxes.each(function() {{
      var value = $(this).val();
      if ({JsString(SelectedValue)}==value){{

    $(this).click();
//var event = new Event('input', {{ bubbles: true }});
  //$(this).get(0).dispatchEvent(event);
      }}
    }});
  }}
}});

";


                            task7 = chromeBrowser.EvaluateScriptAsync(js);
                            task7.Wait();






                            await Task.Delay(800);


                            js = $@"

var labelSelector = 'label[for=""paramList[{jb["pindex"]}].goodsClassParamList[{jb["sindex"]}].paramValue""]';
var checkboxSelector = labelSelector + '+ .el-form-item__content input[type=""checkbox""]';

$(document).ready(function() {{
  var labelElement = $(labelSelector);
  if (labelElement.length > 0) {{
    var checkboxes = $(checkboxSelector);
    checkboxes.each(function() {{
      var value = $(this).val();
      if ({JsString(SelectedValue)}==value){{

var event = new Event('input', {{ bubbles: true }});
$(this).get(0).dispatchEvent(event);
      }}
    }});
  }}
}});

";

                            task7 = chromeBrowser.EvaluateScriptAsync(js);
                            task7.Wait();

                        }
                    }

                    if (jb["paramType"].ToString() == "10" && jb["needInput"].ToString() == "1" && params1[paramName] != null)
                    {
                        // date_index counts only date parameters that are actually filled, and
                        // that count picks the matching picker panel and date table.
                        date_index++;

                        js = $@"

var labelElement = document.querySelector('label[for=""paramList[{jb["pindex"]}].goodsClassParamList[{jb["sindex"]}].paramValue""]');

if (labelElement ) {{
    var inputElement = labelElement.nextElementSibling.querySelector('input.el-input__inner');
    if (inputElement) {{

       var offset = $(inputElement).offset(); ({{left: offset.left - window.scrollX, top: offset.top - window.scrollY}});
   
    }}
}}
";


                        // 执行 JavaScript 代码
                        task7 = chromeBrowser.EvaluateScriptAsync(js);
                        task7.Wait();

                        // The real click opens the date picker; if the label or input is missing
                        // the script returns nothing and no click is sent.
                        MNMouseClick(chromeBrowser, task7);


                        await Task.Delay(800);

                        // Steps the picker once with its year-forward button, then the next script
                        // clicks the last next-month cell of the date table with the same index.
                        js = $@"

var DateDiv=$('.el-picker-panel__body:eq({date_index})');
if (DateDiv) {{
    var dateEditor = DateDiv.find('button[aria-label=""后一年""]');
    if(dateEditor)
    {{
        dateEditor.click();
    
    }}
}}
";

                        task7 = chromeBrowser.EvaluateScriptAsync(js);
                        task7.Wait();


                        await Task.Delay(800);

                        //获取设置之后的时间div
                        js = $@"
var labelElement = $('table.el-date-table:eq({date_index})');
if (labelElement ) {{
    var dateEditor = labelElement.find('td.next-month:last');
    if (!dateEditor)
    {{
        dateEditor = labelElement.find('td.available:last');
    }}
if (dateEditor) {{
    dateEditor.click();
  
}}

}};
";

                        task7 = chromeBrowser.EvaluateScriptAsync(js);
                        task7.Wait();



                    }


                    if (jb["paramType"].ToString() == "0" && jb["needInput"].ToString() == "1" && params1[paramName] != null)
                    {
                        // Text parameters get their value and, 800 ms later, an input event, the
                        // same two steps used for the model code.
                        js = $@"

var labelElement = document.querySelector('label[for=""paramList[{jb["pindex"]}].goodsClassParamList[{jb["sindex"]}].paramValue""]');
if (labelElement ) {{
    var inputElement = labelElement.nextElementSibling.querySelector('input.el-input__inner');
    if (inputElement) {{
        inputElement.value = {JsString(params1[paramName])};
   
    }}
}}
";


                        // 执行 JavaScript 代码
                        task7 = chromeBrowser.EvaluateScriptAsync(js);
                        task7.Wait();


                        await Task.Delay(800);

                        js = $@"
var labelElement = document.querySelector('label[for=""paramList[{jb["pindex"]}].goodsClassParamList[{jb["sindex"]}].paramValue""]');
if (labelElement ) {{
    var inputElement = labelElement.nextElementSibling.querySelector('input.el-input__inner');
    if (inputElement) {{
 
        var event = new Event('input', {{ bubbles: true }});
        inputElement.dispatchEvent(event);
    }}
}}
";

                        // 执行 JavaScript 代码
                        task7 = chromeBrowser.EvaluateScriptAsync(js);
                        task7.Wait();




                    }


                    if (jb["paramType"].ToString() == "1")
                    {
                        // select_index is raised for every type 1 parameter, even one left
                        // unfilled, so it follows the parameter's place among all select
                        // parameters; the dropdown wrap used is that place plus 4, so the third
                        // select parameter uses :eq(6).
                        select_index++;

                        if (jb["needInput"].ToString() == "1" && params1[paramName] != null)
                        {

                            // Only an option whose text matches the value exactly is clicked.
                            js = $@"
var pdiv= $('div.el-select-dropdown__wrap:eq({select_index + 4})');

var targetElement = pdiv.find('li.el-select-dropdown__item').filter(function() {{  
    return $(this).text() === {JsString(params1[paramName])};  
}});

                if (targetElement.length > 0) {{
                    targetElement.click();
                }}
";

                            task7 = chromeBrowser.EvaluateScriptAsync(js);
                            task7.Wait();

                        }

                    }


                }



            }



            // The description lists the product pictures; without any it falls back to mainpic,
            // and without that to one fixed default image.
            List<string> js1s = new List<string>();
           

            if (goods["pictureList"] != null)
            {
                foreach (JObject jb in (JArray)goods["pictureList"])
                {

                    js1s.Add(jb["filePath"].ToString());

                   



                }



            }

            if (js1s == null || js1s.Count <= 0)
            {
                if (goods["mainpic"] != null)
                {
                    js1s.Add(goods["mainpic"].ToString());
                }
            }

            if (js1s == null || js1s.Count <= 0)
            {
                js1s.Add("https://sdzcy.oss-cn-shanghai.aliyuncs.com/xinxing/sdzcy_main2.png");

            }



            // 创建 JavaScript 代码
            String jsString = "";
            foreach (string v in js1s)
            {
                // Each path is attribute-encoded into its own full-width image paragraph, so two
                // pictures give two <p><img> blocks.
                jsString += "<p><img width=\"100%\" src=\"" + HttpUtility.HtmlAttributeEncode(v) + "\" /></p>";

            }

            // The whole HTML is JSON-quoted and replaces the editor's content in a single
            // assignment.
            js = "document.querySelector('.w-e-text').innerHTML = " + JsString(jsString) + ";";

            // 执行 JavaScript 代码
            var task6 = chromeBrowser.EvaluateScriptAsync(js);
            task6.Wait();

        }


        /// <summary>
        /// Turns any value into a quoted, escaped JavaScript string literal through JSON: null
        /// becomes an empty string literal, a JToken goes through its ToString, a quote inside the
        /// text is backslash-escaped, and a price of 12.5 is emitted as the string "12.5".
        /// </summary>
        private static string JsString(object value)
        {
            return JsonConvert.SerializeObject(value?.ToString() ?? string.Empty);
        }


        /// <summary>
        /// Reads the object a script returned, here the view position from jQuery offset less
        /// scroll, and sends a left button press then release 5 pixels right of and below that
        /// point; Convert.ToInt32 rounds, so left 120.4 and top 300.6 give a click at 125, 306.
        /// Nothing is sent unless the result is a dictionary holding both keys.
        /// </summary>
        public static void MNMouseClick(ChromiumWebBrowser chromeBrowser, Task<JavascriptResponse> task7)
        {
            if (task7.Result.Result is not null)
            {
                IDictionary<string, object> m = task7.Result.Result as IDictionary<string, object>;

                if (m != null && m.ContainsKey("left") && m.ContainsKey("top"))
                {
                    int left = Convert.ToInt32(m["left"]) + 5;
                    int top = Convert.ToInt32(m["top"]) + 5;

                    // 模拟鼠标左键按下操作
                    chromeBrowser.GetBrowserHost().SendMouseClickEvent(
                        left,
                        top,
                        MouseButtonType.Left,
                        false,
                        1,
                        CefEventFlags.None
                    );

                    // 模拟鼠标左键释放操作
                    chromeBrowser.GetBrowserHost().SendMouseClickEvent(
                        left,
                        top,
                        MouseButtonType.Left,
                        true,
                        1,
                        CefEventFlags.None

                    );


                }
            }
        }




    }



}
