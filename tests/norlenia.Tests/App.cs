using CefSharp;
using CefSharp.WinForms;
using norlenia.DB;
using norlenia.Lib;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xunit;

namespace norlenia.Tests;

[CollectionDefinition("app", DisableParallelization = true)]
public class AppCollection : ICollectionFixture<App>
{
}

/// <summary>
/// The program as Program.Main starts it (code pages, Chromium, database, Form1), on its own UI
/// thread, against the stand-in servers that run.sh starts.
/// </summary>
public class App : IDisposable
{
    public const string Gov = "http://ggzyjyzx.shandong.gov.cn:8282";
    public static readonly Form1 Form;
    public static readonly string StartAddress;
    private static readonly Thread UiThread;

    static App()
    {
        var ready = new ManualResetEventSlim();
        Form1 created = null;
        var thread = new Thread(() =>
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            var settings = new CefSettings { Locale = "zh-CN" };
            settings.CachePath = Path.Combine(Path.GetTempPath(), "norlenia-test-cache-" + Guid.NewGuid().ToString("N"));
            Cef.Initialize(settings);
            Dbop.Instance.init();
            created = new Form1();
            created.Shown += (s, e) => ready.Set();
            Application.Run(created);
        });
        UiThread = thread;
        thread.SetApartmentState(ApartmentState.STA);
        thread.IsBackground = true;
        thread.Start();
        ready.Wait(TimeSpan.FromSeconds(60));
        Form = created;
        Until(() => Browser.Address.Contains("gpmall-main-web/index"), 60);
        StartAddress = Browser.Address;
    }

    public static ChromiumWebBrowser Browser => Form.chromeBrowser;

    /// <summary>
    /// Ends the program before the test domain unloads, as its process would end: Mono crashes
    /// when a timer callback or a browser message of the program runs while the domain unloads.
    /// </summary>
    public void Dispose()
    {
        Resource.IsSdzcyLogin = false;
        using (var stopped = new ManualResetEvent(false))
            if (Field<System.Threading.Timer>("_urlCheckTimer").Dispose(stopped)) stopped.WaitOne(TimeSpan.FromSeconds(20));
        Ui(() => Form.Close());
        UiThread.Join(TimeSpan.FromSeconds(20));
        Cef.Shutdown();
        Thread.Sleep(1000);
    }

    public static T Ui<T>(Func<T> func) => (T)Form.Invoke(func);

    public static void Ui(Action action) => Form.Invoke(action);

    /// <summary>A private control or field of Form1, as the program wires it.</summary>
    public static T Field<T>(string name) => Field<T>(Form, name);

    /// <summary>A private control or field of one of the program's windows.</summary>
    public static T Field<T>(Form owner, string name) =>
        (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(owner);

    /// <summary>Clicks a button of Form1 without waiting, as a click may open a modal box.</summary>
    public static void Click(string button) => Form.BeginInvoke(new Action(() => Field<System.Windows.Forms.Button>(button).PerformClick()));

    public static void Until(Func<bool> condition, int seconds = 20, [CallerArgumentExpression("condition")] string what = null)
    {
        var end = DateTime.Now.AddSeconds(seconds);
        while (!condition())
        {
            if (DateTime.Now > end) throw new TimeoutException(what + ": not met in " + seconds + " s");
            Thread.Sleep(200);
        }
    }

    /// <summary>
    /// Loads url in Form1's browser and waits for its load to end. A marker in the query keeps an
    /// earlier load of the same address from being taken for this one.
    /// </summary>
    public static void Load(string url, int seconds = 30)
    {
        string marker = "t=" + DateTime.Now.Ticks;
        var loaded = new ManualResetEventSlim();
        EventHandler<FrameLoadEndEventArgs> handler = (s, e) => { if (e.Url.EndsWith(marker)) loaded.Set(); };
        Browser.FrameLoadEnd += handler;
        try
        {
            Ui(() => Browser.LoadUrl(url + (url.Contains("?") ? "&" : "?") + marker));
            Assert.True(loaded.Wait(TimeSpan.FromSeconds(seconds)), "not loaded: " + url);
        }
        finally
        {
            Browser.FrameLoadEnd -= handler;
        }
    }

    public static object Eval(string script) => Eval(Browser, script);

    public static object Eval(ChromiumWebBrowser browser, string script) => browser.EvaluateScriptAsync(script).Result.Result;

    private static Form OpenForm(Func<Form, bool> match) =>
        Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(match));

    /// <summary>Waits for a message box, closes it and gives its text.</summary>
    public static string CloseMessageBox(int seconds = 20)
    {
        Form box = null;
        Until(() => (box = OpenForm(f => f.GetType().Name == "MessageBoxForm")) != null, seconds);
        string text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
        Ui(() => box.Close());
        return text;
    }

    /// <summary>Waits for a save dialog, names the file and accepts it.</summary>
    public static void AnswerSaveDialog(string path, int seconds = 30)
    {
        Form dialog = null;
        Until(() => (dialog = OpenForm(f => f.GetType().Name == "DialogForm")) != null, seconds);
        Ui(() =>
        {
            var box = Controls(dialog).OfType<ComboBox>().First(c => c.Text.EndsWith(".xlsx"));
            box.Text = path;
            ((IButtonControl)dialog.AcceptButton).PerformClick();
        });
    }

    private static IEnumerable<Control> Controls(Control parent) =>
        parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Controls(c)));

    /// <summary>Logs in on the gov login page as a person would, and waits for the login state.</summary>
    public static void Login(string account)
    {
        if (Resource.sdzcy_account == account && Resource.IsSdzcyLogin) return;
        Load(Gov + "/gpmall-main-web/index?regionguid=1487001");
        Load(Gov + "/gp-auth-web/#/login?origin=oauth");
        Browser.WaitForSelectorAsync(".login-btn").Wait();
        Eval($"$('input[placeholder=\"请输入账号\"]').val('{account}'); $('input[placeholder=\"请输入密码\"]').val('pw'); $('.login-btn').click();");
        Until(() => Resource.sdzcy_account == account && Resource.IsSdzcyLogin);
    }
}
