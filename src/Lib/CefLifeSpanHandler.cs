using CefSharp;

namespace norlenia.Lib;

/// <summary>
/// Keeps navigation inside the existing browser control: popups open in it rather than in a
/// separate window.
/// </summary>
public class CefLifeSpanHandler : ILifeSpanHandler
{
    public CefLifeSpanHandler()
    {
    }

    /// <summary>
    ///     Return value currently ignored by CefSharp.
    ///     https://github.com/cefsharp/CefSharp/wiki/General-Usage#ilifespanhandler<br />
    ///     https://github.com/cefsharp/CefSharp/issues/2781<br />
    ///     https://github.com/cefsharp/CefSharp/issues/818<br />
    ///     Returning true is considered bad practice anyways, see source code comments in CefSharp.Core/BrowserHost.cpp,
    ///     function <code>DoClose(CefRefPtr&lt;CefBrowser&gt; browser)</code>
    ///     If your implementation requires overriding this function in order to be always return true
    ///     (to suppress the native close window event in favor of your own window), this indicates you are using it for
    ///     something other than its intended purpose ("suppress the native close window event").
    ///     Instead, wait for OnBeforeClose to signal a browser was actually destroyed, that is the purpose of that callback
    /// </summary>
    public bool DoClose(IWebBrowser browserControl, IBrowser browser)
    {
        return false;
    }

    public void OnAfterCreated(IWebBrowser browserControl, IBrowser browser)
    {
    }

    public void OnBeforeClose(IWebBrowser browserControl, IBrowser browser)
    {
    }

    /// <summary>
    /// Returning true cancels the native popup; its URL is loaded into the browser that asked for
    /// it, so target=_blank links and window.open replace the current page. newBrowser stays null
    /// because no new browser is created.
    /// </summary>
    public bool OnBeforePopup(IWebBrowser browserControl, IBrowser browser, IFrame frame, string targetUrl,
        string targetFrameName, WindowOpenDisposition targetDisposition, bool userGesture, IPopupFeatures popupFeatures,
        IWindowInfo windowInfo, IBrowserSettings browserSettings, ref bool noJavascriptAccess,
        out IWebBrowser newBrowser)
    {
        newBrowser = null;
        ((ChromiumWebBrowser)browserControl).Load(targetUrl);
        return true;
    }
}
