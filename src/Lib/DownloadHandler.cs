/*
 * CanDownload lets every request through, OnBeforeDownload builds the target path from the profile
 * folder and the suggested name and continues without a prompt, and progress updates are ignored.
 */
using CefSharp;
using System.IO;

namespace norlenia.Lib;

/// <summary>Saves every download in the user's Downloads folder, without asking.</summary>
public class DownloadHandler : IDownloadHandler
{
    public bool CanDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, string url, string requestMethod)
    {
        return true;
    }

    public bool OnBeforeDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback)
    {
        string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads");
        // The Downloads folder under the profile may be missing; this call does nothing when it
        // exists.
        Directory.CreateDirectory(folder);
        callback.Continue(Path.Combine(folder, downloadItem.SuggestedFileName), false);
        return true;
    }

    public void OnDownloadUpdated(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callback)
    {
    }
}
