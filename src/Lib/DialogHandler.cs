using CefSharp;
using System.IO;

namespace norlenia.Lib;

/// <summary>
/// Answers the page's file choosers. While Resource.wait_uoload_url is set (the publish form's
/// picture uploads), the chooser gets that picture, downloaded to a temporary file, and the field is
/// cleared; otherwise the person picks files on Form1.
/// </summary>
public class DialogHandler : IDialogHandler
{
    private readonly Form1 form;

    public DialogHandler(Form1 form)
    {
        this.form = form;
    }

    public bool OnFileDialog(IWebBrowser chromiumWebBrowser, IBrowser browser, CefFileDialogMode mode, string title,
        string defaultFilePath, IReadOnlyCollection<string> acceptFilters, IFileDialogCallback callback)
    {
        string url = Resource.wait_uoload_url;
        if (!string.IsNullOrEmpty(url))
        {
            byte[] bytes = Common.GetImageBytes(url);
            if (bytes == null)
            {
                Resource.is_insert_error = true;
                callback.Cancel();
            }
            else
            {
                string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + "." + (Common.GetFileSuffix(bytes) ?? "jpg").ToLower());
                File.WriteAllBytes(path, bytes);
                callback.Continue(new List<string> { path });
            }
            Resource.wait_uoload_url = "";
            return true;
        }

        form.Invoke(new MethodInvoker(() =>
        {
            using (var dialog = new OpenFileDialog { Title = title, Multiselect = mode == CefFileDialogMode.OpenMultiple })
            {
                if (dialog.ShowDialog(form) == DialogResult.OK)
                    callback.Continue(dialog.FileNames.ToList());
                else
                    callback.Cancel();
            }
        }));
        return true;
    }
}
