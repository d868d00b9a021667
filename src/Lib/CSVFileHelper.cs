using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace norlenia.Lib;

public static class CSVFileHelper
{
    /// <summary>
    /// Writes rows as CSV (UTF-8 with BOM, so Excel reads the Chinese); the columns are the first
    /// row's keys.
    /// </summary>
    public static void Export(JArray rows, string path)
    {
        var sb = new StringBuilder();
        if (rows.Count > 0)
        {
            var keys = ((JObject)rows[0]).Properties().Select(p => p.Name).ToList();
            sb.Append(string.Join(",", keys.Select(Field)) + "\r\n");
            foreach (JObject row in rows)
                sb.Append(string.Join(",", keys.Select(k => Field(row[k]?.ToString() ?? ""))) + "\r\n");
        }
        File.WriteAllText(path, sb.ToString(), new UTF8Encoding(true));
    }

    private static string Field(string s)
    {
        return s.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0 ? "\"" + s.Replace("\"", "\"\"") + "\"" : s;
    }
}
