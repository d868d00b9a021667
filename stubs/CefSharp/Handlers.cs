// Stand-in for CefSharp (not served here): the handler interfaces, event arguments and small types
// that the project implements or reads, with only the members it uses. The browser behind them is
// Debian's Chromium, driven through PuppeteerSharp (see ChromiumWebBrowser.cs).
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;

namespace CefSharp
{
    public enum LogSeverity { Default = 0, Verbose = 1, Info = 2, Warning = 3, Error = 4, Fatal = 5, Disable = 99 }
    public enum MouseButtonType { Left = 0, Middle = 1, Right = 2 }
    [System.Flags]
    public enum CefEventFlags { None = 0, ShiftDown = 2, ControlDown = 4, AltDown = 8, LeftMouseButton = 16 }
    public enum WindowOpenDisposition { Unknown, CurrentTab, SingletonTab, NewForegroundTab, NewBackgroundTab, NewPopup, NewWindow }
    public enum CefReturnValue { Cancel = 0, Continue = 1 }
    public enum FilterStatus { NeedMoreData, Error, Done }
    public enum CefFileDialogMode { Open, OpenMultiple, OpenFolder, Save }

    public interface IWebBrowser
    {
        string Address { get; }
    }

    public interface IFrame
    {
        string Url { get; }
        bool IsMain { get; }
        void ExecuteJavaScriptAsync(string code);
    }

    public interface IBrowser
    {
        IFrame MainFrame { get; }
        void Reload(bool ignoreCache = false);
    }

    public interface IBrowserHost
    {
        void SendMouseClickEvent(int x, int y, MouseButtonType mouseButtonType, bool mouseUp, int clickCount, CefEventFlags modifiers = CefEventFlags.None);
        void SendMouseMoveEvent(int x, int y, bool mouseLeave, CefEventFlags modifiers = CefEventFlags.None);
    }

    public interface IPopupFeatures { }
    public interface IWindowInfo { }
    public interface IBrowserSettings { }

    public interface ILifeSpanHandler
    {
        bool DoClose(IWebBrowser browserControl, IBrowser browser);
        void OnAfterCreated(IWebBrowser browserControl, IBrowser browser);
        void OnBeforeClose(IWebBrowser browserControl, IBrowser browser);
        bool OnBeforePopup(IWebBrowser browserControl, IBrowser browser, IFrame frame, string targetUrl,
            string targetFrameName, WindowOpenDisposition targetDisposition, bool userGesture, IPopupFeatures popupFeatures,
            IWindowInfo windowInfo, IBrowserSettings browserSettings, ref bool noJavascriptAccess, out IWebBrowser newBrowser);
    }

    public interface IRequest
    {
        string Url { get; }
        NameValueCollection Headers { get; }
    }

    public interface IResponse
    {
        int StatusCode { get; }
    }

    public interface IRequestCallback { }

    public interface IResponseFilter
    {
        bool InitFilter();
        FilterStatus Filter(Stream dataIn, out long dataInRead, Stream dataOut, out long dataOutWritten);
    }

    public interface IResourceRequestHandler
    {
        CefReturnValue OnBeforeResourceLoad(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IRequestCallback callback);
        IResponseFilter GetResourceResponseFilter(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IResponse response);
        void OnResourceLoadComplete(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IResponse response, UrlRequestStatus status, long receivedContentLength);
    }

    public enum UrlRequestStatus { Unknown, Success, IoPending, Canceled, Failed }

    public interface IRequestHandler
    {
        IResourceRequestHandler GetResourceRequestHandler(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request,
            bool isNavigation, bool isDownload, string requestInitiator, ref bool disableDefaultHandling);
    }

    public interface IFileDialogCallback
    {
        void Continue(List<string> filePaths);
        void Cancel();
    }

    public interface IDialogHandler
    {
        bool OnFileDialog(IWebBrowser chromiumWebBrowser, IBrowser browser, CefFileDialogMode mode, string title,
            string defaultFilePath, IReadOnlyCollection<string> acceptFilters, IFileDialogCallback callback);
    }

    public class DownloadItem
    {
        public string Url { get; set; }
        public string SuggestedFileName { get; set; }
        public string FullPath { get; set; }
        public bool IsComplete { get; set; }
    }

    public interface IBeforeDownloadCallback
    {
        void Continue(string downloadPath, bool showDialog);
    }

    public interface IDownloadItemCallback { }

    public interface IDownloadHandler
    {
        bool CanDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, string url, string requestMethod);
        bool OnBeforeDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback);
        void OnDownloadUpdated(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callback);
    }

    public interface IContextMenuParams { }

    public interface IMenuModel
    {
        bool Clear();
    }

    public interface IContextMenuHandler
    {
        void OnBeforeContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model);
    }

    public class JavascriptResponse
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public object Result { get; set; }
    }

    public class LoadingStateChangedEventArgs : System.EventArgs
    {
        public LoadingStateChangedEventArgs(IBrowser browser, bool canGoBack, bool canGoForward, bool isLoading)
        {
            Browser = browser; CanGoBack = canGoBack; CanGoForward = canGoForward; IsLoading = isLoading;
        }
        public IBrowser Browser { get; }
        public bool CanGoBack { get; }
        public bool CanGoForward { get; }
        public bool IsLoading { get; }
    }

    public class FrameLoadEndEventArgs : System.EventArgs
    {
        public FrameLoadEndEventArgs(IBrowser browser, IFrame frame, int httpStatusCode)
        {
            Browser = browser; Frame = frame; Url = frame.Url; HttpStatusCode = httpStatusCode;
        }
        public IBrowser Browser { get; }
        public IFrame Frame { get; }
        public string Url { get; }
        public int HttpStatusCode { get; }
    }

    public class BindingOptions
    {
        /// <summary>
        /// In CefSharp this gives options that carry a default binder for converting JavaScript
        /// arguments; the BindingOptions in this stub has no members, so the value it gives is an
        /// empty object.
        /// </summary>
        public static BindingOptions DefaultBinder { get; } = new BindingOptions();
    }

    public class JavascriptBindingSettings
    {
        public bool LegacyBindingEnabled { get; set; }
    }
}

namespace CefSharp.Handler
{
    /// <summary>Base for a request handler: the stand-in asks it for a resource request handler per request.</summary>
    public class RequestHandler : IRequestHandler
    {
        IResourceRequestHandler IRequestHandler.GetResourceRequestHandler(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame,
            IRequest request, bool isNavigation, bool isDownload, string requestInitiator, ref bool disableDefaultHandling)
            => GetResourceRequestHandler(chromiumWebBrowser, browser, frame, request, isNavigation, isDownload, requestInitiator, ref disableDefaultHandling);

        protected virtual IResourceRequestHandler GetResourceRequestHandler(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame,
            IRequest request, bool isNavigation, bool isDownload, string requestInitiator, ref bool disableDefaultHandling) => null;
    }

    public class ResourceRequestHandler : IResourceRequestHandler
    {
        CefReturnValue IResourceRequestHandler.OnBeforeResourceLoad(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IRequestCallback callback)
            => OnBeforeResourceLoad(chromiumWebBrowser, browser, frame, request, callback);
        IResponseFilter IResourceRequestHandler.GetResourceResponseFilter(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IResponse response)
            => GetResourceResponseFilter(chromiumWebBrowser, browser, frame, request, response);
        void IResourceRequestHandler.OnResourceLoadComplete(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IResponse response, UrlRequestStatus status, long receivedContentLength)
            => OnResourceLoadComplete(chromiumWebBrowser, browser, frame, request, response, status, receivedContentLength);

        protected virtual CefReturnValue OnBeforeResourceLoad(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IRequestCallback callback) => CefReturnValue.Continue;
        protected virtual IResponseFilter GetResourceResponseFilter(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IResponse response) => null;
        protected virtual void OnResourceLoadComplete(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IResponse response, UrlRequestStatus status, long receivedContentLength) { }
    }
}

namespace CefSharp.ResponseFilter
{
    /// <summary>Copies the response body unchanged to the page and into the given stream.</summary>
    public class StreamResponseFilter : IResponseFilter
    {
        private readonly Stream stream;
        public StreamResponseFilter(Stream stream) { this.stream = stream; }
        public bool InitFilter() => true;
        /// <summary>
        /// Unlike CefSharp's StreamResponseFilter, which copies at most as many bytes as dataOut
        /// can hold and answers NeedMoreData while input remains, this stub reads one buffer the
        /// size of dataIn.Length in a single call, copies all of it and always answers Done.
        /// </summary>
        public FilterStatus Filter(Stream dataIn, out long dataInRead, Stream dataOut, out long dataOutWritten)
        {
            dataInRead = 0; dataOutWritten = 0;
            if (dataIn == null) return FilterStatus.Done;
            var buffer = new byte[dataIn.Length];
            int read = dataIn.Read(buffer, 0, buffer.Length);
            stream.Write(buffer, 0, read);
            dataOut?.Write(buffer, 0, read);
            dataInRead = read; dataOutWritten = dataOut == null ? 0 : read;
            return FilterStatus.Done;
        }
    }
}
