/*
 * Collects static helpers used across the program: MD5 hex digests, time-stamp conversions,
 * reading and writing keys in the executable's appSettings, URL and cookie string handling, HTML
 * image-link extraction, and small HTTP fetches for images and a proxy address. The WinINet
 * imports give GetCookies access to the system cookie store. The only shared state is the static
 * GB2312 encoding used by SubstringByte, and it needs the code-page provider registered before it
 * is created. The appSettings helpers work as a group: reads and writes first check
 * AppSettingsKeyExists and add a missing key through AddAppSetting, then refresh the cached
 * section so later reads see the saved value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;

namespace norlenia.Lib;

public class Common
{
    /// <summary>
    /// Used only by SubstringByte; creating it throws unless the code-page encoding provider has
    /// been registered first.
    /// </summary>
    private static Encoding _encoding = Encoding.GetEncoding("GB2312");

    #region Cookie操作

    /// <summary>
    /// On a buffer that is too small, this returns false and writes the needed size back through
    /// pcchCookieData, and GetCookies relies on that for its second attempt.
    /// </summary>
    [DllImport("wininet.dll", CharSet = CharSet.Auto, SetLastError = true)]
    private static extern bool InternetGetCookieEx(string pchURL, string pchCookieName, StringBuilder pchCookieData,
        ref uint pcchCookieData, int dwFlags, nint lpReserved);

    [DllImport("wininet.dll", CharSet = CharSet.Auto, SetLastError = true)]
    private static extern int InternetSetCookieEx(string lpszURL, string lpszCookieName, string lpszCookieData,
        int dwFlags, nint dwReserved);

    [DllImport("wininet.dll", CharSet = CharSet.Auto, SetLastError = true)]
    public static extern bool InternetSetOption(int hInternet, int dwOption, nint lpBuffer, int dwBufferLength);

    /// <summary>
    /// Cuts by GB2312 byte positions rather than characters, so each Chinese character counts as
    /// two bytes; a length of 3 on "ab中" ends inside the two-byte character.
    /// </summary>
    public static string SubstringByte(string? text, int startIndex, int length)
    {
        var bytes = _encoding.GetBytes(text);
        // Only length is clamped to the total byte count, not startIndex, so a nonzero start with
        // a long length can run past the end and throw ArgumentOutOfRangeException.
        if (length > bytes.Length) length = bytes.Length;
        return _encoding.GetString(bytes, startIndex, length);
    }

    #endregion

    #region md5加密

    /// <summary>MD5加密
    /// </summary>
    /// <param name="password"></param>
    /// <returns></returns>
    public static string MD5(string password)
    {
        //准备取摘要值，并把它存放在data byte数组中
        var data = Encoding.Default.GetBytes(password);
        //md5类也在System.Cryptography类中
        try
        {
            var x = new MD5CryptoServiceProvider();
            var result = x.ComputeHash(data);
            var retString = "";
            // Bytes under 16 get a leading zero so each byte becomes two lowercase hex digits and
            // the digest is always 32 characters; 0x0a gives "0a".
            foreach (var b in result)
                if (b < 16)
                    retString = retString + "0" + b.ToString("x");
                else
                    retString += b.ToString("x");
            return retString;
        }
        catch
        {
            throw;
        }
    }

    public static string MD5ForPHP(string stringToHash)
    {
        var md5 = new MD5CryptoServiceProvider();
        // The input is lowercased before hashing, so "ABC" and "abc" give the same digest; "x2"
        // already yields lowercase, so the ToLower on each byte changes nothing.
        var data = Encoding.UTF8.GetBytes(stringToHash.ToLower());
        var bytes = md5.ComputeHash(data);
        var stringBuilder = new StringBuilder();
        foreach (var t in bytes) stringBuilder.Append(t.ToString("x2").ToLower());
        return stringBuilder.ToString();
    }

    /// <summary>MD5加密
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    public static string GetMD5Hash(string input)
    {
        var x = new MD5CryptoServiceProvider();
        var inputBytes = Encoding.Default.GetBytes(input);
        byte[] data = x.ComputeHash(inputBytes);
        var retString = "";
        // Same output form as MD5: each byte as lowercase hex padded to two digits, 32 characters
        // in all, from Encoding.Default bytes.
        for (var i = 0; i < data.Length; i++) retString += data[i].ToString("x").PadLeft(2, '0');
        return retString;
    }

    #endregion md5加密

    public static string ReplaceNoCase(string oldValue, string newValue, string realaceValue)
    {
        // oldValue is a regular expression pattern, not literal text, so characters such as '.' or
        // '(' act as regex syntax; the third argument is the text searched.
        return Regex.Replace(realaceValue, oldValue, newValue, RegexOptions.IgnoreCase);
    }

    /// <summary>
    /// Splits on ';' into entries and, in each entry with more than three ':'-separated fields,
    /// puts price in the first field; for "1:2:3:4;x" with price 9 the result is "9:2:3:4;x".
    /// </summary>
    public static string ParseskuPropsPrice(string skuProps, string price)
    {
        if (skuProps == "") return "";
        var arr = skuProps.Split(';');
        foreach (var item in arr)
            if (item != "")
            {
                var arr2 = item.Split(':');
                if (arr2.Length > 3)
                {
                    arr2[0] = price;
                    var result = string.Join(":", arr2);
                    // string.Replace works on the whole string, so every occurrence of the entry's
                    // text is rewritten, including identical entries and matches inside longer
                    // ones.
                    skuProps = skuProps.Replace(item, result);
                }
            }

        return skuProps;
    }

    public static string ParseskuPrice(string SkuPrices, string price)
    {
        //"price": "17.00,17.00,17.00,17.00,17.00,17.00,17.00,17.00,17.00,17.00,17.00,17.00,17.00,17.00,17.00,17.00,17.00,17.00,17.00,17.00,17.00,17.00,17.00,17.00,17.00"

        var count = SkuPrices.Split(',');
        var result = "";
        for (var i = 0; i < count.Length; i++)
            if (i == 0)
                result = price;
            else
                result = result + "," + price;

        return result;
    }

    /// <summary>
    /// With no '?', IndexOf gives -1 and the whole string is read as the query; a URL ending in '?'
    /// returns null. For "a?x=1&amp;y=2#top" the result is {x:"1", y:"2"}; parts without '=' are
    /// skipped and only the text between the first and second '=' is kept as the value.
    /// </summary>
    public static JObject ParseUrl(string url)
    {
        if (string.IsNullOrEmpty(url)) return null;
        var res = new JObject();
        try
        {
            var segment = url;
            var end1 = segment.IndexOf('?');
            if (end1 == url.Length - 1) return null;
            foreach (var item in url.Substring(end1 + 1).Split('&'))
                if (item.Contains('='))
                {
                    var kv = item.Split('=');
                    if (kv[1].Contains('#')) kv[1] = kv[1].Split('#')[0];
                    // JObject.Add throws on a repeated key; the empty catch then stops parsing and
                    // the keys added so far are returned.
                    res.Add(kv[0], kv[1]);
                }
        }
        catch
        {
        }

        return res;
    }

    /// <summary>
    ///     把时间类型转为时间戳（时间类型转Int类型）
    /// </summary>
    /// <returns></returns>
    public static long ConvertDateTimeToInt(DateTime time)
    {
        var startData = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0, 0));
        // Ticks are 100 ns, so dividing by 10000 gives milliseconds; with the epoch moved to local
        // time, a local DateTime yields the count from the Unix epoch.
        var t = (time.Ticks - startData.Ticks) / 10000; //除10000调整为13位
        return t;
    }

    public static void setAppSettings(string strKey, string newValue)
    {
        // A missing key is first added and saved, then the config is reopened and overwritten; any
        // failure in the write is swallowed, so the caller gets no sign the value was not stored.
        if (!AppSettingsKeyExists(strKey)) AddAppSetting(strKey, newValue);
        try
        {
            var xDoc = ConfigurationManager.OpenExeConfiguration(
                ConfigurationUserLevel.None);
            xDoc.AppSettings.Settings[strKey].Value = newValue;
            xDoc.Save();
            // RefreshSection makes the next ConfigurationManager.AppSettings read go back to the
            // saved file instead of the cached section.
            ConfigurationManager.RefreshSection("appSettings");
        }
        catch (Exception ex)
        {
        }
    }

    public static string getAppSettings(string keyName)
    {
        // A missing key is written to the config file with an empty value before the read, so a
        // new key returns "" and the call touches the disk.
        if (!AppSettingsKeyExists(keyName)) AddAppSetting(keyName, "");
        return ConfigurationManager.AppSettings[keyName];
    }

    public static bool AppSettingsKeyExists(string strKey)
    {
        // Linear scan over the cached key names; the string == comparison is ordinal and
        // case-sensitive.
        foreach (var key in ConfigurationManager.AppSettings)
            if ((string)key == strKey)
                return true;

        return false;
    }

    public static void AddAppSetting(string keyName, string keyValue)
    {
        var xDoc = ConfigurationManager.OpenExeConfiguration(
            ConfigurationUserLevel.None);
        xDoc.AppSettings.Settings.Add(keyName, keyValue);
        // ConfigurationSaveMode.Modified writes only changed properties; the refresh that follows
        // drops the cached section so the new key is visible at once.
        xDoc.Save(ConfigurationSaveMode.Modified);
        ConfigurationManager.RefreshSection("appSettings");
    }

    /// <summary>
    ///     将Unix时间戳转换为DateTime类型时间
    /// </summary>
    /// <param name="UnixTime">秒级时间戳字符串</param>
    /// <returns>DateTime</returns>
    public static DateTime UnixTimeToDateTime(string UnixTime)
    {
        // The string is read as seconds, so "60" gives one minute past the epoch in local time;
        // text that is not a number throws FormatException.
        return TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)).AddSeconds(double.Parse(UnixTime));
    }

    /// <summary>
    ///     把时间类型转为时间戳（时间类型转Long类型）
    /// </summary>
    /// <returns></returns>
    public static long GetUnixTime(DateTime time)
    {
        var startData = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0, 0));
        // Computes milliseconds like ConvertDateTimeToInt and keeps the first ten digits of the
        // decimal text, which for a 13-digit value is the seconds count: 1234567890123 becomes
        // 1234567890. Text shorter than ten digits makes Substring throw.
        return long.Parse(((time.Ticks - startData.Ticks) / 10000).ToString().Substring(0, 10));
    }

    public static string GetUnixTime13()
    {
        var d = DateTime.Now;
        var startData = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0, 0));
        // Milliseconds from the epoch for the current local time, as decimal text.
        return ((d.Ticks - startData.Ticks) / 10000).ToString();
    }

    // Url属性方法
    // URL编码
    public static string UrlEncode(string str)
    {
        var sb = new StringBuilder();
        var byStr = Encoding.UTF8.GetBytes(str);
        // Percent-encodes every UTF-8 byte, letters and digits included, in lowercase hex: "a"
        // becomes "%61" and "é" becomes "%c3%a9".
        for (var i = 0; i < byStr.Length; i++)
            sb.Append("%" + byStr[i].ToString("x2"));
        return sb.ToString();
    }

    public static string UrlEncodeUpper(string str)
    {
        var sb = new StringBuilder();
        var str1 = str;
        // Each character is encoded alone and only kept encoded if the result is longer than one
        // character, so "a/ b" becomes "a%2F b": a space encodes to the one-character "+" and is
        // therefore left as a space.
        foreach (var c in str1)
            if (HttpUtility.UrlEncode(c.ToString()).Length > 1)
                sb.Append(HttpUtility.UrlEncode(c.ToString()).ToUpper());
            else
                sb.Append(c);

        return sb.ToString();
    }

    /// <summary>
    ///     修改form上的应用对象
    /// </summary>
    /// <param name="f">form对象</param>
    /// <param name="action">方法</param>
    public static void UpdateMainFormControl(Form f, Action action)
    {
        //如果创建控件的线程和当前线程不是一条线程，需要在UI线程中更新界面
        if (f.InvokeRequired)
            f.Invoke(action);
        else
            action();
    }

    public static string GetDomain(string url)
    {
        //https://seller.1688.com/newseller/product_category/list.htm?tracelog=index_guide&cclw=1-1-cm.index.page.index
        var light = url.Split('/');
        return light[2];
    }

    /// <summary>
    /// Builds the Cartesian product of the arrays from index count onward, adding each full
    /// combination, joined without separators, to result. For [["a","b"],["1","2"]] with count 0
    /// and data "", result receives "a1", "a2", "b1", "b2"; the returned string only joins the
    /// prefixes seen on the way ("ab" here). An empty array at the current level adds nothing.
    /// </summary>
    public static string Descartes(List<string[]> list, int count, List<string> result, string data)
    {
        var st = data;
        foreach (var item in list[count])
        {
            if (count + 1 < list.Count)
            {
                if (data != "")
                    st += Descartes(list, count + 1, result, data + item);
                else
                    st += Descartes(list, count + 1, result, data + item);
            }
            else
            {
                result.Add(data + item);
            }
        }

        return st;
    }

    public static string Gen8Number()
    {
        var rg = new Random(Guid.NewGuid().GetHashCode());
        // The upper bound of Random.Next is exclusive, so the value runs from 10000000 to 99999998
        // and always has eight digits; seeding from a new GUID's hash keeps calls in quick
        // succession from sharing a seed.
        var number = rg.Next(10000000, 99999999);
        return number.ToString();
    }


    public static void OpenUrl(string url)
    {
        // UseShellExecute hands the URL to the shell's default handler; on .NET Core it defaults
        // to false, and Process.Start would then try to run the URL as a file.
        Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
    }

    /// <summary>
    ///     读取图片信息，获取图片类型（暂支持：GIF,PNG,JPG,BMP）
    /// </summary>
    /// <param name="fileData">文件数据</param>
    /// <returns>Null:string类型 文件类型｜返回错误提示</returns>
    public static string? GetFileSuffix(byte[] fileData)
    {
        string strSuffix;

        // Tests run in order and the first match wins; fewer than ten bytes returns null before
        // any index is read. The PNG test starts at byte 1 because byte 0 of a PNG is not a
        // letter, and the JPG test only matches the JFIF marker at offsets 6 to 9, so a JPEG with
        // an Exif header returns null.
        if (fileData == null || fileData.Length < 10)
            strSuffix = null;
        else if (fileData[0] == 71 && fileData[1] == 73 && fileData[2] == 70) //'G' 'I' 'F'
            strSuffix = "GIF";
        else if (fileData[1] == 80 && fileData[2] == 78 && fileData[3] == 71) //'P' 'N' 'G'
            strSuffix = "PNG";
        else if (fileData[6] == 74 && fileData[7] == 70 && fileData[8] == 73 && fileData[9] == 70) //'J' 'F' 'I' 'F'
            strSuffix = "JPG";
        else if (fileData[0] == 66 && fileData[1] == 77) //'B' 'M'
            strSuffix = "BMP";
        else
            strSuffix = null;
        return strSuffix;
    }

    public static JArray ListRandom(JArray myList)
    {
        var random = new Random();
        var newRandoom = 0;

        try
        {
            // Each position is swapped with a random one in place, so the JArray passed in is both
            // changed and returned; any exception is swallowed and the list is returned as far as
            // the loop got.
            for (var i = 0; i < myList.Count; i++)
            {
                newRandoom = random.Next(0, myList.Count);
                if (newRandoom != i)
                {
                    var temp = (JValue)myList[i];
                    myList[i] = myList[newRandoom];
                    myList[newRandoom] = temp;
                }
            }
        }
        catch (Exception ex)
        {
        }

        return myList;
    }

    /// <summary>
    /// Downloads the image and decodes it with System.Drawing to read its size; on any failure,
    /// including the 200 ms timeout, width and height keep the values the caller passed in.
    /// </summary>
    public static void GetPhotoInfo(string aPhotoUrl, ref int width, ref int height)
    {
        try
        {
            var httpRequest = (HttpWebRequest)WebRequest.Create(new Uri(aPhotoUrl));
            httpRequest.Method = "GET";
            httpRequest.Timeout = 200;
            httpRequest.ContentType = "text/html;charset=utf-8";
            using var httpResponse = (HttpWebResponse)httpRequest.GetResponse();
            using var stream = httpResponse.GetResponseStream();
            using var image = Image.FromStream(stream); //读取图片到image

            width = image.Width;
            height = image.Height;
            stream.Close();
        }
        catch (Exception ex)
        {
        }
    }

    public static string ReplaceHtmlTag(string html)
    {
        // Entities are removed, not decoded: "a&amp;b" becomes "ab".
        var strText = Regex.Replace(html, "<[^>]+>", "");
        strText = Regex.Replace(strText, "&[^;]+;", "");
        return strText;
    }


    public static string GetCookies(string url)
    {
        const uint INTERNET_COOKIE_HTTPONLY = 0x00002000;
        // The first call uses a 256-character buffer; if it fails, datasize now holds the size
        // WinINet needs and the second call retries with it, returning null on a second failure.
        // Flag 0x2000 includes HttpOnly cookies in the "name=value; ..." result.
        uint datasize = 256;
        var cookieData = new StringBuilder((int)datasize);

        //从IE缓存中读取Cookie
        if (!InternetGetCookieEx(url, null, cookieData, ref datasize, 0x2000, IntPtr.Zero))
        {
            if (datasize < 0) return null;

            //分配Cookie大小内存
            cookieData = new StringBuilder((int)datasize);

            //从IE缓存中读取Cookie
            if (!InternetGetCookieEx(url, null, cookieData, ref datasize, (int)INTERNET_COOKIE_HTTPONLY, IntPtr.Zero))
                return null;
        }

        return cookieData.ToString();
    }

    /// <summary>
    ///     将Unicode编码的字符串转为正常字符串
    /// </summary>
    /// <param name="srcText">待处理字符串，编码方式为\x67\x4c\x55\xe3\x52\x69\x65\x8f\x51\x6b</param>
    /// <returns></returns>
    public static string UnicodeToString(string srcText)
    {
        // Each \xHH escape, two hex digits in either case, becomes the char with that code, so
        // "\x41\x42" becomes "AB"; other text passes through unchanged.
        var newText = new Regex(@"\\x([0-9A-F]{2})", RegexOptions.Compiled | RegexOptions.IgnoreCase)
            .Replace(srcText, new MatchEvaluator(x => string.Empty + Convert.ToChar(Convert.ToUInt16(x.Result("$1"), 16)).ToString()));
        return newText;
    }

    public static ArrayList PickupImgUrl(string html)
    {
        // Captures the src value of each img tag, quoted or not, stopping at whitespace, a quote
        // or an angle bracket; <img class=x src='a.png'> gives "a.png". Results keep the HTML's
        // order and keep duplicates.
        var r = new Regex(
            @"<img\b[^<>]*?\bsrc[\s\t\r\n]*=[\s\t\r\n]*[""']?[\s\t\r\n]*(?<imgUrl>[^\s\t\r\n""'<>]*)[^<>]*?/?[\s\t\r\n]*>",
            RegexOptions.IgnoreCase);
        var ms = r.Matches(html);
        var list = new ArrayList();
        foreach (Match m in ms) list.Add(m.Groups["imgUrl"].Value);
        return list;
    }

    /// <summary>
    ///     利用正则表达式从字符串中提取 图片链接地址（src）
    /// </summary>
    /// <param name="htmlCode">字符串</param>
    /// <returns></returns>
    public static ArrayList GetPicLinks(string htmlCode)
    {
        try
        {
            // Single quotes become double quotes so the src=" search below also finds
            // single-quoted attributes.
            htmlCode = htmlCode.Replace("'", "\"");
            var sList = new ArrayList();
            // (.|\n)+? lets a tag span lines and ends it at the first '>'.
            var regex = new Regex(@"<img (.|\n)+?>", RegexOptions.IgnoreCase);
            var matches = regex.Matches(htmlCode);
            for (var j = 0; j <= matches.Count - 1; j++)
            {
                var isexit = false;
                //过滤掉重复的URL
                var tempUrl = matches[j].ToString();
                int indexStart = tempUrl.ToLower().IndexOf("src=\"");
                if (indexStart != -1)
                {
                    // The URL is taken from the first "http" in the tag up to the next quote; a
                    // tag without one gives none.
                    // Duplicates, "/" and blank entries are dropped, and the list is sorted. Any
                    // exception returns null.
                    indexStart = tempUrl.IndexOf("http");
                    var indexEnd = tempUrl.ToLower().IndexOf("\"", indexStart + 1);
                    if (indexStart < 0) continue;
                    if (indexEnd >= tempUrl.Length) indexEnd = tempUrl.Length - 1;
                    if (indexStart < tempUrl.Length && indexEnd < tempUrl.Length)
                        tempUrl = tempUrl.Substring(indexStart, indexEnd - indexStart);

                    foreach (string k in sList)
                        if (tempUrl == k || tempUrl == "/" || tempUrl.Trim() == "")
                        {
                            isexit = true;
                            break;
                        }

                    if (!isexit) sList.Add(tempUrl);
                }
            }

            sList.Sort();
            return sList;
        }
        catch (Exception ex)
        {
            // The message box appears only under a debugger; otherwise the failure is silent and
            // the caller gets null.
            if (Debugger.IsAttached) MessageBox.Show(ex.Message + ex.StackTrace);

            return null;
        }
    }

    /// <summary>
    ///     字符串中提取图片链接
    /// </summary>
    /// <param name="html"></param>
    /// <returns></returns>
    public static ArrayList GetPicUrls(string html)
    {
        // Decoding first turns "&amp;" inside src values into "&".
        html = WebUtility.HtmlDecode(html);
        var list = new ArrayList();
        // Same pattern as PickupImgUrl, so the two differ only by the entity decoding above.
        var regex = new Regex(@"<img\b[^<>]*?\bsrc[\s\t\r\n]*=[\s\t\r\n]*[""']?[\s\t\r\n]*(?<imgUrl>[^\s\t\r\n""'<>]*)[^<>]*?/?[\s\t\r\n]*>",
            RegexOptions.IgnoreCase);
        foreach (Match match in regex.Matches(html)) list.Add(match.Groups["imgUrl"].Value);
        return list;
    }


    /// <summary>
    ///     获取代理
    /// </summary>
    /// <returns></returns>
    public static string GetProxyHost()
    {
        var result = Resource.proxyHost + ":" + Resource.proxyPort;
        var testurl = "http://tunnel-api.apeyun.com/h?id=YOUR_PROXY_ID&secret=YOUR_PROXY_SECRET&limit=1&format=txt&auth_mode=basic";
        try
        {
            var webrequest = (HttpWebRequest)WebRequest.Create(testurl);
            webrequest.Method = "GET";
            webrequest.Accept = " */*; q=0.01";
            webrequest.KeepAlive = false;
            webrequest.Timeout = 20000;
            webrequest.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/31.0.1650.57 Safari/537.36";
            webrequest.AllowAutoRedirect = false;

            using var webresponse = (HttpWebResponse)webrequest.GetResponse();

            var rsp = new StreamReader(webresponse.GetResponseStream(), Encoding.UTF8).ReadToEnd();
            // The body is used as it comes back, without trimming.
            if (rsp != "") result = "http://" + rsp;
        }
        catch (Exception ex)
        {
        }

        return result;
    }

    /// <summary>
    ///     把得到的本地图片转为字节流
    /// </summary>
    /// <param name="path">图片路径</param>
    /// <returns>图片的字节流</returns>
    public static byte[] ReadImage(string path)
    {
        using var fs = new FileStream(path, FileMode.Open, FileAccess.Read);
        using var br = new BinaryReader(fs);
        // Reads the whole file into memory; the int cast means only files up to int.MaxValue bytes
        // fit.
        var imgbyte = br.ReadBytes((int)fs.Length);
        return imgbyte;
    }

    /// <summary>
    ///     把得到的网络图片转为字节流
    /// </summary>
    /// <param name="imageUrl">图片地址</param>
    /// <returns>图片的字节流</returns>
    public static byte[] GetImageBytes(string imageUrl)
    {
        try
        {
            using (var wc = new WebClient())
            {
                // Any download failure, including HTTP errors and malformed URLs, returns null
                // instead of throwing, so callers need a null check.
                return wc.DownloadData(imageUrl);
            }
        }
        catch (Exception ex)
        {
            return null;
        }
    }

    public static bool IsJDProductDetailUrl(string url)
    {
        var re = new Regex(@"^https://(.*)item\.jd\.com/(\d+)\.html.*$");
        return re.Match(url).Success;
    }

    /// <summary>
    /// Builds a Cookie request header value of name=value pairs joined by "; ", without attributes
    /// such as path or expiry; a null or empty collection gives "".
    /// </summary>
    public static string ToCookieHeaderString(CookieCollection? cookies)
    {
        if (cookies == null || cookies.Count == 0) return string.Empty;

        var sb = new StringBuilder();
        foreach (Cookie cookie in cookies)
        {
            if (sb.Length > 0)
                sb.Append("; "); // Add separator between multiple cookies

            sb.Append($"{cookie.Name}={cookie.Value}");
        }

        return sb.ToString();
    }

    public static string GetCookieValue(CookieCollection? cookies, string cookieName)
    {
        if (cookies == null || cookies.Count == 0) return null;

        // The name match ignores case and the first match wins, so with both "SID" and "sid"
        // present the earlier one is returned; an absent name gives null.
        foreach (Cookie cookie in cookies)
            if (cookie.Name.Equals(cookieName, StringComparison.OrdinalIgnoreCase))
                return cookie.Value;

        return null;
    }

    public static CookieCollection ParseStringToCookieCollection(string? cookieString, Uri targetUri)
    {
        if (string.IsNullOrEmpty(cookieString)) throw new ArgumentException("Cookie string cannot be null or empty.", nameof(cookieString));

        if (targetUri == null) throw new ArgumentNullException(nameof(targetUri));

        var cookies = new CookieCollection();

        var cookiePairs = cookieString.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

        foreach (var pair in cookiePairs)
        {
            // Splitting on the first '=' only keeps '=' inside values: "a=1; b=x=y; c" yields a=1
            // and b="x=y", while "c" has no '=' and is dropped. Each cookie takes the target URI's
            // host as its domain.
            var keyValue = pair.Trim().Split(new[] { '=' }, 2);
            if (keyValue.Length == 2)
            {
                var name = keyValue[0].Trim();
                var value = keyValue[1].Trim();

                // Create a Cookie instance. We associate it with the domain of the target URI.
                var cookie = new Cookie(name, value) { Domain = targetUri.Host };
                cookies.Add(cookie);
            }
        }

        return cookies;
    }
}
