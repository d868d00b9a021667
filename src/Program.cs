using System;
using System.Windows.Forms;
using CefSharp;
using CefSharp.WinForms;
using norlenia.DB;

namespace norlenia
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
#if NET
            Application.SetHighDpiMode(HighDpiMode.SystemAware);
#endif
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);


            // Code-page encodings must be registered before Common is first used, because its
            // static GB2312 encoding cannot be created on .NET 6 without this provider.
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            var settings = new CefSharp.WinForms.CefSettings
            {
                Locale = "zh-CN",
            };
            settings.CefCommandLineArgs.Add("disable-pdf-extension", "1");
            CefSharp.CefSharpSettings.ConcurrentTaskExecution = true;
            settings.PersistSessionCookies = true;
            settings.LogSeverity = LogSeverity.Disable;
            //设置CefSharp内核缓存路径(为了保持cookie)
            settings.CachePath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + @"\Cache";
            settings.LogSeverity = LogSeverity.Disable;
            // Initialize must run once, before any ChromiumWebBrowser exists, so the locale, cache
            // path and command-line settings apply to every browser.
            CefSharp.Cef.Initialize(settings);
            CefSharp.Cef.EnableHighDPISupport();
            Dbop.Instance.init();


            Application.Run(new Form1());
        }


    }
}
