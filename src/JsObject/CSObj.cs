namespace norlenia.JsObject
{
    /// <summary>The main page's cs: the same bridge as the floating window's, on Form1.</summary>
    public class CSObj : SubWinCsObj
    {
        public CSObj(Form1 form) : base(form)
        {
        }
    }
}
