using System;
using System.IO;
using System.Text;

namespace norlenia.Lib;

public static class TxtHelper
{
    /// <summary>Writes text to a UTF-8 file of that name beside the program.</summary>
    public static void Write(string fileName, string text)
    {
        File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName), text, Encoding.UTF8);
    }
}
