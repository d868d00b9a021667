// Stand-in for CefSharp's WinForms ChromiumWebBrowser over PuppeteerSharp and Debian's Chromium: one headless
// page per control, painted from screenshots, with mouse and keys forwarded and CefSharp's events and handlers.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using P = PuppeteerSharp;

namespace CefSharp.WinForms
{
    public class ChromiumWebBrowser : Control, IWebBrowser
    {
        static readonly List<ChromiumWebBrowser> all = new List<ChromiumWebBrowser>();
        static readonly Dictionary<string, (ChromiumWebBrowser b, DownloadItem item)> downloads = new Dictionary<string, (ChromiumWebBrowser, DownloadItem)>();
        readonly TaskCompletionSource<P.IPage> ready = new TaskCompletionSource<P.IPage>(TaskCreationOptions.RunContinuationsAsynchronously);
        readonly Host host;
        readonly object sync = new object();
        string pending;
        // Serial queues: load events, request handler calls, input.
        Task events = Task.CompletedTask, requests = Task.CompletedTask, input = Task.CompletedTask;
        readonly Dictionary<P.IRequest, IResourceRequestHandler> resourceHandlers = new Dictionary<P.IRequest, IResourceRequestHandler>();
        P.IPage page;
        bool loading;
        Task creating;
        Bitmap shot;
        int shotPending, status = 200, first;

        public ChromiumWebBrowser(string address)
        {
            Address = address;
            host = new Host(this);
            JavascriptObjectRepository = new JavascriptObjectRepository { Owner = this };
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.Selectable, true);
            BackColor = Color.White;
            lock (all) all.Add(this);
        }

        public string Address { get; private set; }
        public bool CanGoBack { get; private set; }
        public bool CanGoForward { get; private set; }
        public IRequestHandler RequestHandler { get; set; }
        public IContextMenuHandler MenuHandler { get; set; }
        public IDialogHandler DialogHandler { get; set; }
        public IDownloadHandler DownloadHandler { get; set; }
        public ILifeSpanHandler LifeSpanHandler { get; set; }
        public JavascriptObjectRepository JavascriptObjectRepository { get; }
        public event EventHandler<LoadingStateChangedEventArgs> LoadingStateChanged;
        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;

        public void Load(string url) => LoadUrl(url);

        public void LoadUrl(string url)
        {
            lock (sync)
            {
                if (!ready.Task.IsCompleted)
                {
                    Address = pending = url; // the page loads it once it exists
                    return;
                }
            }
            Run(p => Send("Page.navigate", new { url }));
        }

        public void Back() => Run(p => GoHistory(-1));
        public void Forward() => Run(p => GoHistory(1));
        public IBrowser GetBrowser() => host;
        public IBrowserHost GetBrowserHost() => host;
        /// <summary>
        /// Does nothing in this stub, while CefSharp's ShowDevTools opens a DevTools window for the
        /// browser.
        /// </summary>
        public void ShowDevTools() { }

        public Task<string> GetSourceAsync() => Task.Run(async () => await (await ready.Task).GetContentAsync());


        public Task WaitForSelectorAsync(string selector, TimeSpan? timeout = null) => Task.Run(async () =>
        {
            var p = await ready.Task;
            await p.WaitForSelectorAsync(selector, new P.WaitForSelectorOptions { Timeout = (int?)timeout?.TotalMilliseconds });
        });

        /// <summary>Runtime.evaluate in the main frame; the last expression's value converted as CefSharp does.</summary>
        public Task<JavascriptResponse> EvaluateScriptAsync(string script, TimeSpan? timeout = null) => Task.Run(async () =>
        {
            var r = new JavascriptResponse();
            try
            {
                await ready.Task;
                var t = Send("Runtime.evaluate", new { expression = script, returnByValue = true });
                if (timeout != null && await Task.WhenAny(t, Task.Delay(timeout.Value)) != t) throw new TimeoutException("Script timed out");
                var j = (await t).Value;
                if (j.TryGetProperty("exceptionDetails", out var ex))
                    r.Message = ex.TryGetProperty("exception", out var e) && e.TryGetProperty("description", out var d) ? d.GetString() : ex.GetProperty("text").GetString();
                else
                {
                    r.Success = true;
                    r.Result = j.GetProperty("result").TryGetProperty("value", out var v) ? Convert(v) : null;
                }
            }
            catch (Exception e)
            {
                r.Message = e.Message;
            }
            Shot();
            return r;
        });

        static object Convert(JsonElement v)
        {
            switch (v.ValueKind)
            {
                case JsonValueKind.String: return v.GetString();
                case JsonValueKind.Number: return v.TryGetInt32(out int i) ? i : (object)v.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                case JsonValueKind.Array: return v.EnumerateArray().Select(Convert).ToList();
                case JsonValueKind.Object: return v.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value)) as IDictionary<string, object>;
                default: return null;
            }
        }

        Task<JsonElement?> Send(string method, object args = null) => page.Client.SendAsync(method, args);

        void Run(Func<P.IPage, Task> f) => Task.Run(async () =>
        {
            try { await f(await ready.Task); } catch { }
        });

        void Post(ref Task queue, Func<Task> f)
        {
            lock (sync) queue = queue.ContinueWith(async _ =>
            {
                try { await f(); } catch { }
            }, TaskScheduler.Default).Unwrap();
        }

        void Post(ref Task queue, Action a) => Post(ref queue, () => { a(); return Task.CompletedTask; });

        void Event(Action a) => Post(ref events, a);

        async Task<(int, JsonElement)> History()
        {
            var h = (await Send("Page.getNavigationHistory")).Value;
            var entries = h.GetProperty("entries");
            int i = h.GetProperty("currentIndex").GetInt32();
            // The page's first entry is the about:blank it was created with: not a place to go back to.
            first = entries[0].GetProperty("url").GetString() == "about:blank" ? 1 : 0;
            CanGoBack = i > first;
            CanGoForward = i < entries.GetArrayLength() - 1;
            return (i, entries);
        }

        async Task GoHistory(int delta)
        {
            var (i, entries) = await History();
            if (i + delta >= first && i + delta < entries.GetArrayLength())
                await Send("Page.navigateToHistoryEntry", new { entryId = entries[i + delta].GetProperty("id").GetInt32() });
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (creating == null && Cef.Browser != null) creating = Task.Run(CreatePage);
        }

        async Task CreatePage()
        {
            try
            {
                var p = await Cef.Browser.NewPageAsync();
                page = p;
                await FitViewport();
                await p.ExposeFunctionAsync<string, Task<object>>("__cefCall", Call);
                List<KeyValuePair<string, object>> objects;
                lock (JavascriptObjectRepository.Objects) objects = JavascriptObjectRepository.Objects.ToList();
                foreach (var o in objects) await BindScript(p, o.Key, o.Value);
                p.Client.MessageReceived += (s, e) => { try { OnCdpEvent(e.MessageID, e.MessageData); } catch { } };
                // A popup is closed at once: Page.windowOpen has given its URL to the handler (the project loads it here).
                p.Popup += (s, e) => Task.Run(() => e.PopupPage.CloseAsync());
                p.Response += (s, e) =>
                {
                    if (e.Response.Request.IsNavigationRequest && e.Response.Frame?.ParentFrame == null) status = (int)e.Response.Status;
                };
                p.Request += (s, e) => OnRequest(e.Request);
                p.RequestFinished += (s, e) => OnRequestDone(e.Request, true);
                p.RequestFailed += (s, e) => OnRequestDone(e.Request, false);
                _ = Task.Run(() => FileChoosers(p));
                string first;
                lock (sync) { first = pending ?? Address; pending = null; }
                await Send("Page.navigate", new { url = first });
                // A load asked for while the first one was being sent goes after it.
                string later;
                lock (sync) { ready.SetResult(p); later = pending; }
                if (later != null) await Send("Page.navigate", new { url = later });
            }
            catch (Exception ex)
            {
                ready.TrySetException(ex);
            }
        }

        void OnCdpEvent(string id, JsonElement d)
        {
            bool main = d.TryGetProperty("frameId", out var fid) && fid.GetString() == page.MainFrame.Id;
            if (id == "Page.frameStartedLoading" && main)
                Loading(true);
            else if (id == "Page.frameStoppedLoading" && main && loading)
                Loading(false); // a load without a load event, such as a fragment navigation
            else if (id == "Page.frameNavigated" && !d.GetProperty("frame").TryGetProperty("parentId", out _))
            {
                var f = d.GetProperty("frame");
                Address = f.GetProperty("url").GetString() + (f.TryGetProperty("urlFragment", out var h) ? h.GetString() : "");
                Post(ref events, () => History());
            }
            else if (id == "Page.navigatedWithinDocument" && main)
            {
                Address = d.GetProperty("url").GetString();
                Post(ref events, () => History());
            }
            else if (id == "Page.windowOpen")
                OnWindowOpen(d.GetProperty("url").GetString());
            else if (id == "Page.loadEventFired")
            {
                // FrameLoadEnd is raised here only for the main frame, after the history refresh,
                // while CefSharp raises it for each frame that finishes loading, subframes
                // included.
                Post(ref events, async () =>
                {
                    await History();
                    FrameLoadEnd?.Invoke(this, new FrameLoadEndEventArgs(host, host, status));
                });
                Loading(false);
                Shot(0);
                Task.Delay(1000).ContinueWith(_ => Shot());
            }
        }

        void Loading(bool on)
        {
            loading = on;
            Post(ref events, () => LoadingStateChanged?.Invoke(this, new LoadingStateChangedEventArgs(host, CanGoBack, CanGoForward, on)));
        }

        void OnWindowOpen(string url) => Post(ref events, () =>
        {
            bool noJs = false;
            // The frame name, disposition and user gesture are fixed values, and the handler's
            // return value is ignored. CefSharp cancels the popup when OnBeforePopup returns true,
            // but here the popup page is closed either way.
            LifeSpanHandler?.OnBeforePopup(this, host, host, url, "", WindowOpenDisposition.NewForegroundTab, true, null, null, null, ref noJs, out _);
        });

        async Task FileChoosers(P.IPage p)
        {
            while (!p.IsClosed)
            {
                try
                {
                    var chooser = await p.WaitForFileChooserAsync(new P.WaitForOptions { Timeout = 0 });
                    _ = Task.Run(() =>
                    {
                        var cb = new FileCallback(chooser);
                        try
                        {
                            // When the handler returns false, this stub cancels the chooser,
                            // whereas CefSharp then shows its default file dialog. Title, default
                            // path and accept filters are always passed empty.
                            if (DialogHandler?.OnFileDialog(this, host, chooser.IsMultiple ? CefFileDialogMode.OpenMultiple : CefFileDialogMode.Open,
                                "", "", new List<string>(), cb) != true) cb.Cancel();
                        }
                        catch { cb.Cancel(); }
                    });
                }
                catch
                {
                    await Task.Delay(500);
                }
            }
        }

        class FileCallback : IFileDialogCallback
        {
            readonly P.FileChooser chooser;
            int done;
            public FileCallback(P.FileChooser chooser) { this.chooser = chooser; }
            public void Continue(List<string> filePaths) { if (Interlocked.Exchange(ref done, 1) == 0) Task.Run(() => chooser.AcceptAsync(filePaths.ToArray())); }
            public void Cancel() { if (Interlocked.Exchange(ref done, 1) == 0) Task.Run(() => chooser.CancelAsync()); }
        }

        void OnRequest(P.IRequest r)
        {
            var rq = new Request(r);
            Post(ref requests, () =>
            {
                bool d = false;
                // The download flag is always false and the initiator is empty here.
                // OnBeforeResourceLoad's return value is dropped, so returning Cancel does not
                // stop the request as it does in CefSharp.
                var h = RequestHandler?.GetResourceRequestHandler(this, host, host, rq, r.IsNavigationRequest, false, "", ref d);
                if (h == null) return;
                resourceHandlers[r] = h;
                h.OnBeforeResourceLoad(this, host, host, rq, null);
            });
        }

        void OnRequestDone(P.IRequest r, bool ok)
        {
            var rs = r.Response;
            Post(ref requests, async () =>
            {
                if (!resourceHandlers.TryGetValue(r, out var h)) return;
                resourceHandlers.Remove(r);
                var rq = new Request(r);
                var resp = new Response(rs);
                byte[] data = null;
                if (ok && h.GetResourceResponseFilter(this, host, host, rq, resp) is IResponseFilter f)
                {
                    try { data = await rs.BufferAsync(); } catch { } // none for redirects
                    // The filter runs on the finished body and its output is discarded. In
                    // CefSharp the filtered bytes replace what the page receives; here a filter
                    // can read the response but not change it.
                    if (data != null && f.InitFilter()) f.Filter(new MemoryStream(data), out _, new MemoryStream(), out _);
                }
                h.OnResourceLoadComplete(this, host, host, rq, resp, ok ? UrlRequestStatus.Success : UrlRequestStatus.Failed, data?.Length ?? 0);
            });
        }

        class Request : IRequest
        {
            public Request(P.IRequest r)
            {
                Url = r.Url;
                foreach (var h in r.Headers) Headers[h.Key] = h.Value;
            }
            public string Url { get; }
            public NameValueCollection Headers { get; } = new NameValueCollection();
        }

        class Response : IResponse
        {
            public Response(P.IResponse r)
            {
                StatusCode = (int)(r?.Status ?? 0);
            }
            public int StatusCode { get; }
        }

        internal static ChromiumWebBrowser ForFrame(string frameId)
        {
            lock (all) return all.FirstOrDefault(b => b.page != null && b.page.Frames.Any(f => f.Id == frameId));
        }

        internal void DownloadBegin(string guid, string url, string name)
        {
            var item = new DownloadItem { Url = url, SuggestedFileName = name };
            lock (downloads) downloads[guid] = (this, item);
            Post(ref events, () =>
            {
                if (DownloadHandler?.CanDownload(this, host, url, "GET") == false) { Run(p => Send("Browser.cancelDownload", new { guid })); return; }
                // The callback given to OnBeforeDownload ignores showDialog, so no Save As dialog
                // appears, as it can in CefSharp.
                DownloadHandler?.OnBeforeDownload(this, host, item, new DownloadCallback(item));
            });
        }

        internal static void DownloadProgress(string guid, string state)
        {
            if (state == "inProgress") return;
            (ChromiumWebBrowser b, DownloadItem item) d;
            lock (downloads)
            {
                if (!downloads.TryGetValue(guid, out d)) return;
                downloads.Remove(guid);
            }
            d.b.Event(() =>
            {
                string temp = Path.Combine(Cef.DownloadDir, guid), path = d.item.FullPath;
                d.item.IsComplete = state == "completed" && !string.IsNullOrEmpty(path);
                if (d.item.IsComplete)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    File.Delete(path);
                    File.Move(temp, path);
                }
                else File.Delete(temp);
                // OnDownloadUpdated is called once, at the end, with a null callback. CefSharp
                // calls it repeatedly with progress and passes a callback for cancel, pause and
                // resume.
                d.b.DownloadHandler?.OnDownloadUpdated(d.b, d.b.host, d.item, null);
            });
        }

        class DownloadCallback : IBeforeDownloadCallback
        {
            readonly DownloadItem item;
            public DownloadCallback(DownloadItem item) { this.item = item; }
            public void Continue(string downloadPath, bool showDialog) =>
                item.FullPath = Path.GetFullPath(string.IsNullOrEmpty(downloadPath) ? item.SuggestedFileName : downloadPath);
        }

        // Legacy binding: window.<name> holds the object's public methods (camelCase), each a call through __cefCall.
        internal void Bind(string name, object o)
        {
            if (page != null) Run(p => BindScript(p, name, o));
        }

        static string Camel(string n) => char.ToLowerInvariant(n[0]) + n.Substring(1);

        static Task BindScript(P.IPage p, string name, object o)
        {
            var names = o.GetType().GetMethods().Where(m => m.DeclaringType != typeof(object) && !m.IsSpecialName).Select(m => Camel(m.Name)).Distinct();
            // Every bound method returns a promise here, because each call goes through __cefCall.
            // CefSharp's legacy binding with isAsync false returns values synchronously.
            string js = "(function(){var o={};" + JsonSerializer.Serialize(names) + ".forEach(function(n){o[n]=function(){return window.__cefCall(JSON.stringify(["
                + JsonSerializer.Serialize(name) + ",n,[].slice.call(arguments)]));};});window[" + JsonSerializer.Serialize(name) + "]=o;})();";
            return Task.WhenAll(p.EvaluateExpressionOnNewDocumentAsync(js), p.EvaluateExpressionAsync(js));
        }

        async Task<object> Call(string json)
        {
            var a = JsonDocument.Parse(json).RootElement;
            object o;
            lock (JavascriptObjectRepository.Objects) o = JavascriptObjectRepository.Objects[a[0].GetString()];
            string fn = a[1].GetString();
            var args = a[2].EnumerateArray().ToList();
            var ms = o.GetType().GetMethods().Where(x => Camel(x.Name) == fn).ToList();
            var m = ms.FirstOrDefault(x => x.GetParameters().Length >= args.Count) ?? ms.First();
            var vals = m.GetParameters().Select((p, i) => i < args.Count ? Arg(args[i], p.ParameterType) : p.HasDefaultValue ? p.DefaultValue : null).ToArray();
            try
            {
                var r = await Task.Run(() => m.Invoke(o, vals));
                Shot();
                if (!(r is Task t)) return r;
                await t;
                return m.ReturnType.GetProperty("Result")?.GetValue(t);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        static object Arg(JsonElement v, Type t)
        {
            if (v.ValueKind == JsonValueKind.Null || v.ValueKind == JsonValueKind.Undefined) return null;
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            var c = Convert(v);
            return t.IsInstanceOfType(c) ? c : System.Convert.ChangeType(c, Nullable.GetUnderlyingType(t) ?? t, CultureInfo.InvariantCulture);
        }

        // Painting: a screenshot of the viewport, taken shortly after a load, input or script.
        void Shot(int delay = 150)
        {
            if (page == null || Interlocked.Exchange(ref shotPending, 1) == 1) return;
            Task.Run(async () =>
            {
                try
                {
                    await Task.Delay(delay);
                    shotPending = 0;
                    // Straight to Chromium: PuppeteerSharp's own screenshot call keeps a count that its
                    // NewPageAsync waits on, and now and then that wait held a new page for three minutes.
                    var data = System.Convert.FromBase64String((await Send("Page.captureScreenshot", new { format = "png" })).Value.GetProperty("data").GetString());
                    // Mono's libgdiplus paints a 24-bit PNG bitmap onto a control as nothing: copy it to 32-bit ARGB, on the UI thread.
                    BeginInvoke((Action)(() =>
                    {
                        try
                        {
                            using (var png = new Bitmap(new MemoryStream(data)))
                            {
                                var bmp = new Bitmap(png.Width, png.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                                using (var g = Graphics.FromImage(bmp)) g.DrawImage(png, 0, 0, png.Width, png.Height);
                                shot?.Dispose();
                                shot = bmp;
                            }
                            Invalidate();
                        }
                        catch { }
                    }));
                }
                catch
                {
                    shotPending = 0;
                }
            });
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (shot != null) e.Graphics.DrawImageUnscaled(shot, 0, 0);
        }

        Task FitViewport() => page.SetViewportAsync(new P.ViewPortOptions { Width = Math.Max(1, ClientSize.Width), Height = Math.Max(1, ClientSize.Height) });

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            Input(FitViewport);
        }

        // Input from the person, in order, then a repaint.
        void Input(Func<Task> f)
        {
            if (page != null) Post(ref input, async () => { await f(); Shot(); });
        }

        void Mouse(string type, int x, int y, string button, int clicks = 0, int deltaY = 0) => Input(() => MouseAsync(type, x, y, button, clicks, deltaY));

        Task MouseAsync(string type, int x, int y, string button, int clicks = 0, int deltaY = 0) =>
            Send("Input.dispatchMouseEvent", new { type, x, y, button, clickCount = clicks, deltaX = 0, deltaY });

        static string Button(MouseButtons b) => b == MouseButtons.Left ? "left" : b == MouseButtons.Right ? "right" : b == MouseButtons.Middle ? "middle" : "none";

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            Mouse("mousePressed", e.X, e.Y, Button(e.Button), e.Clicks);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            Mouse("mouseReleased", e.X, e.Y, Button(e.Button), Math.Max(1, e.Clicks));
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Mouse("mouseMoved", e.X, e.Y, Button(e.Button));
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            Mouse("mouseWheel", e.X, e.Y, "none", 0, -e.Delta);
        }

        /// <summary>
        /// Only these eight keys and printable characters reach the page. Other keys and Ctrl
        /// shortcuts, which CefSharp passes to the page, are dropped.
        /// </summary>
        static readonly Dictionary<Keys, string> keyNames = new Dictionary<Keys, string>
        {
            [Keys.Enter] = "Enter", [Keys.Back] = "Backspace", [Keys.Tab] = "Tab", [Keys.Delete] = "Delete",
            [Keys.Left] = "ArrowLeft", [Keys.Right] = "ArrowRight", [Keys.Up] = "ArrowUp", [Keys.Down] = "ArrowDown"
        };

        protected override bool IsInputKey(Keys keyData) => keyNames.ContainsKey(keyData) || base.IsInputKey(keyData);

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (keyNames.TryGetValue(e.KeyCode, out var k)) Input(() => page.Keyboard.PressAsync(k));
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            var c = e.KeyChar.ToString();
            if (!char.IsControl(e.KeyChar)) Input(() => page.Keyboard.SendCharacterAsync(c));
        }

        protected override void Dispose(bool disposing)
        {
            lock (all) all.Remove(this);
            var p = page;
            if (p != null) Task.Run(() => p.CloseAsync());
            base.Dispose(disposing);
        }

        // The browser, its main frame and its host in one; public, as SubWinCsObj reaches it through dynamic.
        public class Host : IBrowser, IFrame, IBrowserHost
        {
            readonly ChromiumWebBrowser b;
            public Host(ChromiumWebBrowser b) { this.b = b; }
            public IFrame MainFrame => this;
            public string Url => b.Address;
            /// <summary>
            /// Host stands for every frame: IsMain is always true and MainFrame returns this same
            /// object, unlike CefSharp, where each frame has its own IFrame.
            /// </summary>
            public bool IsMain => true;
            public void ExecuteJavaScriptAsync(string code) => b.EvaluateScriptAsync(code);
            public void Reload(bool ignoreCache = false) => b.Run(p => b.Send("Page.reload", new { ignoreCache }));

            /// <summary>
            /// The modifiers are ignored here, and so is mouseLeave in SendMouseMoveEvent, whereas
            /// CefSharp passes them on to Chromium.
            /// </summary>
            public void SendMouseClickEvent(int x, int y, MouseButtonType mouseButtonType, bool mouseUp, int clickCount, CefEventFlags modifiers = CefEventFlags.None) =>
                Send(() => b.MouseAsync(mouseUp ? "mouseReleased" : "mousePressed", x, y, mouseButtonType.ToString().ToLowerInvariant(), clickCount));

            public void SendMouseMoveEvent(int x, int y, bool mouseLeave, CefEventFlags modifiers = CefEventFlags.None) =>
                Send(() => b.MouseAsync("mouseMoved", x, y, "none"));

            void Send(Func<Task> f)
            {
                try { Task.Run(async () => { await b.ready.Task; await f(); }).Wait(); } catch { }
                b.Shot();
            }
        }
    }
}
