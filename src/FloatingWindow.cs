/*
 * A second browser window shows maker or gov pages beside Form1, with the main browser's handler
 * types, so token capture and downloads behave the same here. The constructor wires every handler
 * and the cs bridge before the control is added. loadUrl optionally centres the window and then
 * navigates. Each finished frame load is checked, and on a goods-record detail address that also
 * contains publish, the fill step runs with this browser and Form1.
 */
using CefSharp;
using CefSharp.WinForms;
using norlenia.Bus;
using norlenia.JsObject;
using norlenia.Lib;

namespace norlenia
{
    /// <summary>
    /// The side window: a second browser, with the main browser's handlers and SubWinCsObj as cs,
    /// showing the maker's pages or a publish page, which it fills from Resource.goods.
    /// </summary>
    public class FloatingWindow : Form
    {
        public ChromiumWebBrowser chromeBrowser;
        private readonly Form1 form;

        public FloatingWindow(Form1 form)
        {
            this.form = form;
            Icon = form.Icon;
            ClientSize = new Size(1300, 820);
            // Manual start position means the window stays at its last Location unless loadUrl is
            // called with "center".
            StartPosition = FormStartPosition.Manual;

            chromeBrowser = new ChromiumWebBrowser("about:blank");
            chromeBrowser.RequestHandler = new requesthandler();
            chromeBrowser.MenuHandler = new CustomMenuHandler();
            // DialogHandler gets Form1 rather than this window, so a file chooser the person
            // answers by hand opens over the main form.
            chromeBrowser.DialogHandler = new DialogHandler(form);
            chromeBrowser.DownloadHandler = new DownloadHandler();
            chromeBrowser.LifeSpanHandler = new CefLifeSpanHandler();
            chromeBrowser.JavascriptObjectRepository.Settings.LegacyBindingEnabled = true;
            chromeBrowser.JavascriptObjectRepository.Register("cs", new SubWinCsObj(this), options: BindingOptions.DefaultBinder);
            chromeBrowser.FrameLoadEnd += ChromeBrowser_FrameLoadEnd;
            chromeBrowser.Dock = DockStyle.Fill;
            Controls.Add(chromeBrowser);
        }

        public void loadUrl(string url, string pos)
        {
            if (pos == "center")
            {
                Rectangle screen = Screen.PrimaryScreen.WorkingArea;
                Location = new Point(screen.Left + (screen.Width - Width) / 2, screen.Top + (screen.Height - Height) / 2);
            }
            chromeBrowser.LoadUrl(url);
        }

        private async void ChromeBrowser_FrameLoadEnd(object sender, FrameLoadEndEventArgs e)
        {
            // Both parts must appear in the address; FrameLoadEnd fires for each frame that loads,
            // not only the main one.
            if (e.Url.Contains("goodslibrary/goodsRecordDetail") && e.Url.Contains("publish"))
            {
                await SdzcyInsertData2.InsertData(chromeBrowser, form);
            }
        }
    }
}
