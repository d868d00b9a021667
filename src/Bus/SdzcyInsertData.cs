using CefSharp.WinForms;
using Newtonsoft.Json;
using norlenia.DB;
using System.Web;

namespace norlenia.Bus
{
    public static class SdzcyInsertData
    {
        /// <summary>
        /// Lists the accounts seen logged in under the gov login form. A click on one fills the
        /// account field and sends an input event, so the page sees the value.
        /// </summary>
        public static async Task LoginAccountList(ChromiumWebBrowser chromeBrowser, Form1 form)
        {
            var accounts = Dbop.Instance.Query("SELECT account FROM accounts ORDER BY login_time DESC");
            if (accounts.Count <= 0)
            {
                return;
            }

            await chromeBrowser.WaitForSelectorAsync("input[placeholder=\"请输入账号\"]");

            string items = "";
            foreach (var account in accounts)
            {
                items += "<li style='cursor:pointer;color:#1677ff'>" + HttpUtility.HtmlEncode(account["account"].ToString()) + "</li>";
            }

            string js = @"
$('#account-list').remove();
$('<ul id=""account-list"">' + " + JsonConvert.SerializeObject(items) + @" + '</ul>').appendTo('.login-form').on('click', 'li', function () {
    var input = document.querySelector('input[placeholder=""请输入账号""]');
    input.value = $(this).text();
    input.dispatchEvent(new Event('input', { bubbles: true }));
});
";
            await chromeBrowser.EvaluateScriptAsync(js);
        }
    }
}
