using CefSharp;

namespace norlenia.Lib;

/// <summary>Removes every entry of the page's context menu.</summary>
public class CustomMenuHandler : IContextMenuHandler
{
    public void OnBeforeContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model)
    {
        model.Clear();
    }
}
