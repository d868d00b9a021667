// Replaces AntdUI (not served here): Button, Input, TTypeMini, TShape and Message.loading, with only
// what Form1 uses, built on plain WinForms controls.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Windows.Forms;

namespace AntdUI
{
    public enum TTypeMini { Default, Primary, Success, Error, Warn, Info }

    public enum TShape { Default, Round, Circle }

    /// <summary>A WinForms Button whose colour follows Type; a Circle shape clips it to a circle.</summary>
    public class Button : System.Windows.Forms.Button
    {
        private TTypeMini type;
        private TShape shape;

        public Button()
        {
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 1;
            Type = TTypeMini.Default;
        }

        public TTypeMini Type
        {
            get => type;
            set
            {
                type = value;
                Color back = value switch
                {
                    TTypeMini.Primary => Color.FromArgb(22, 119, 255),
                    TTypeMini.Success => Color.FromArgb(82, 196, 26),
                    TTypeMini.Error => Color.FromArgb(255, 77, 79),
                    TTypeMini.Warn => Color.FromArgb(250, 173, 20),
                    TTypeMini.Info => Color.FromArgb(140, 140, 140),
                    _ => Color.White,
                };
                BackColor = back;
                ForeColor = value == TTypeMini.Default ? Color.Black : Color.White;
                FlatAppearance.BorderColor = value == TTypeMini.Default ? Color.LightGray : back;
            }
        }

        public TShape Shape
        {
            get => shape;
            set { shape = value; UpdateRegion(); }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            UpdateRegion();
        }

        private void UpdateRegion()
        {
            if (shape != TShape.Circle) { Region = null; return; }
            var path = new GraphicsPath();
            path.AddEllipse(0, 0, Width, Height);
            Region = new Region(path);
        }
    }

    /// <summary>A TextBox with a Radius property (the corners are drawn square).</summary>
    public class Input : TextBox
    {
        public int Radius { get; set; }
    }

    public static class Message
    {
        /// <summary>What the action reports when it ends.</summary>
        public class Config
        {
            internal string Text;
            internal bool Failed;

            public void OK(string text) { Text = text; Failed = false; }

            public void Error(string text) { Text = text; Failed = true; }
        }

        /// <summary>
        /// Shows text on the form, runs action off the UI thread, then shows for a few seconds what the
        /// action passed to config.OK or config.Error.
        /// </summary>
        public static void loading(Form form, string text, Action<Config> action, Font font = null)
        {
            var config = new Config();
            Label label = null;
            form.Invoke(new MethodInvoker(() =>
            {
                label = new Label
                {
                    Text = text,
                    AutoSize = true,
                    Padding = new Padding(20, 12, 20, 12),
                    BackColor = Color.White,
                    BorderStyle = BorderStyle.FixedSingle,
                    Font = font ?? form.Font,
                    // Mono's TextRenderer, which Program.Main's SetCompatibleTextRenderingDefault(false)
                    // chooses, leaves this padded, auto-sized label's text undrawn; GDI+ text draws it.
                    UseCompatibleTextRendering = true,
                };
                form.Controls.Add(label);
                label.Location = new Point((form.ClientSize.Width - label.PreferredWidth) / 2, 40);
                label.BringToFront();
            }));
            ThreadPool.QueueUserWorkItem(_ =>
            {
                try
                {
                    action(config);
                }
                catch (Exception ex)
                {
                    config.Error(ex.Message);
                }
                if (form.IsDisposed) return;
                form.Invoke(new MethodInvoker(() =>
                {
                    label.Text = config.Text ?? text;
                    label.ForeColor = config.Failed ? Color.Red : Color.Green;
                    label.Location = new Point((form.ClientSize.Width - label.PreferredWidth) / 2, 40);
                }));
                Thread.Sleep(3000);
                if (!form.IsDisposed) form.Invoke(new MethodInvoker(() => label.Dispose()));
            });
        }
    }
}
