// Stand-in for CefSharp (not served here) over PuppeteerSharp and Debian's Chromium: Cef, its settings,
// and the one headless Chromium of the process.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows.Forms;
using P = PuppeteerSharp;

namespace CefSharp
{
    public static class CefSharpSettings
    {
        public static bool ConcurrentTaskExecution { get; set; }
    }

    public static class Cef
    {
        internal static P.IBrowser Browser;
        internal static readonly string DownloadDir = Path.Combine(Path.GetTempPath(), "cefsharp-downloads");

        public static bool Initialize(WinForms.CefSettings settings)
        {
            var args = settings.CefCommandLineArgs.Select(a => "--" + a.Key + "=" + a.Value).Concat(new[] { "--no-sandbox", "--disable-gpu",
                "--disable-quic", "--no-first-run", "--disable-background-networking", "--disable-component-update", "--disable-sync",
                "--ignore-certificate-errors", "--disable-features=BackForwardCache", "--lang=" + (settings.Locale ?? "en-US") }).ToArray();
            var options = new P.LaunchOptions
            {
                Headless = true, ExecutablePath = "/usr/bin/chromium", UserDataDir = settings.CachePath?.Replace('\\', '/'), Args = args
            };
            // CefSharp calls back on Chromium's own threads; here callbacks and callers that block on
            // scripts share the thread pool, so it starts with enough threads not to starve.
            System.Threading.ThreadPool.GetMinThreads(out int workers, out int ports);
            System.Threading.ThreadPool.SetMinThreads(Math.Max(workers, 64), ports);
            Browser = Task.Run(() => P.Puppeteer.LaunchAsync(options)).Result;
            // Mono runs no exit handler on a signal: a watchdog ends Chromium whenever this process is gone.
            System.Diagnostics.Process.Start("/bin/sh", "-c \"while kill -0 " + System.Diagnostics.Process.GetCurrentProcess().Id
                + " 2>/dev/null; do sleep 1; done; kill " + Browser.Process.Id + " 2>/dev/null\"").Dispose();
            EventHandler end = (s, e) => Shutdown();
            AppDomain.CurrentDomain.ProcessExit += end;
            Application.ApplicationExit += end;
            Task.Run(WatchDownloads).Wait();
            return true;
        }

        public static void EnableHighDPISupport()
        {
        }

        // Ends Chromium; the program's end calls it, and so does a host that unloads the program's domain.
        public static void Shutdown()
        {
            var b = Browser;
            Browser = null;
            if (b == null) return;
            try { Task.Run(() => b.CloseAsync()).Wait(3000); } catch { }
            try { if (!b.Process.HasExited) b.Process.Kill(); } catch { }
        }

        // Downloads go by guid into DownloadDir; the browser session reports them with the frame that started them.
        static async Task WatchDownloads()
        {
            Directory.CreateDirectory(DownloadDir);
            var session = await Browser.Target.CreateCDPSessionAsync();
            session.MessageReceived += (s, e) =>
            {
                try
                {
                    if (e.MessageID == "Browser.downloadWillBegin")
                    {
                        var d = e.MessageData;
                        WinForms.ChromiumWebBrowser.ForFrame(d.GetProperty("frameId").GetString())?.DownloadBegin(
                            d.GetProperty("guid").GetString(), d.GetProperty("url").GetString(), d.GetProperty("suggestedFilename").GetString());
                    }
                    else if (e.MessageID == "Browser.downloadProgress")
                    {
                        var d = e.MessageData;
                        WinForms.ChromiumWebBrowser.DownloadProgress(d.GetProperty("guid").GetString(), d.GetProperty("state").GetString());
                    }
                }
                catch { }
            };
            await session.SendAsync("Browser.setDownloadBehavior", new { behavior = "allowAndName", downloadPath = DownloadDir, eventsEnabled = true });
        }
    }

    /// <summary>Objects bound into every page of one browser as window.&lt;name&gt;.</summary>
    public class JavascriptObjectRepository
    {
        internal readonly Dictionary<string, object> Objects = new Dictionary<string, object>();
        internal WinForms.ChromiumWebBrowser Owner;

        public JavascriptBindingSettings Settings { get; } = new JavascriptBindingSettings();

        public void Register(string name, object objectToBind, bool isAsync = false, BindingOptions options = null)
        {
            if (!Settings.LegacyBindingEnabled) return;
            lock (Objects) Objects[name] = objectToBind;
            Owner.Bind(name, objectToBind);
        }
    }
}

namespace CefSharp.WinForms
{
    public class CefSettings
    {
        public string Locale { get; set; }
        public string CachePath { get; set; }
        public bool PersistSessionCookies { get; set; }
        public LogSeverity LogSeverity { get; set; }
        public IDictionary<string, string> CefCommandLineArgs { get; } = new Dictionary<string, string>();
    }
}

namespace CefSharp.Web
{
    // SdzcyInsertData2.cs says "using CefSharp.Web;": the namespace must exist.
    internal static class WebNamespace { }
}
