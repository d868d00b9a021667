namespace norlenia
{
    /// <summary>店铺采集's window: the category and brand choice of JdForm, opened from Form1.</summary>
    public class FrameJdForm : JdForm
    {
        public FrameJdForm(Form1 form) : base(form)
        {
        }
    }
}
