/*
 * Process-wide static fields hold the gov session, the licence answer, the goods being worked on
 * and settings. They are read and written directly by the handlers, bridges and services. The
 * capture handler sets access_token, sdzcy_cookie and the order, category-parameter, goods and
 * store fields as gov API answers arrive. Its account lookup then sets sdzcy_account,
 * ComppanyName, supplierGuid and IsSdzcyLogin. SdzcyBus.Call clears IsSdzcyLogin on a gov 401.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace norlenia.Lib;

/// <summary>
/// Shared state. The defaults mean "not logged in, no licence": only the gov pages' capture and
/// the licence server's answer (HsService.Login) change them.
/// </summary>
public static class Resource
{
    // The maker's servers
    public static string ApiHostRelease = "http://api.helper.example";
    public static string ApiHostDebug = "http://api.helper.example";
    public static string ApiHostUsercenterRelease = "http://user.helper.example";
    public static string ApiHostUsercenterDebug = "http://user.helper.example";
    public static string UserCenterUrlRelease = "http://center.helper.example";
    public static string UserCenterUrlDebug = "http://center.helper.example";

    // Gov platform login, captured from the pages
    public static string access_token = "";
    public static bool IsSdzcyLogin = false;
    public static string sdzcy_account = "";
    public static string sdzcy_cookie = "";
    public static string ComppanyName = "";
    public static string supplierGuid = "";
    /// <summary>
    /// Filled by HsService.EnSale the first time it is found empty, then reused for every later
    /// on-sale call.
    /// </summary>
    public static string supplierAgreementGuid = "";
    public static string SDuserType = "";
    public static string password = "";

    // Licence (set only from the licence server's answer)
    public static string second_access_token = "";
    public static string second_cookie = "";
    public static bool second_is_login = false;
    public static bool second_loging = false;
    public static int login_num = 0;
    public static string level = "";
    public static bool status = false;
    public static string end_time = "";
    public static int current_day_remain_num = 0;
    public static bool task_status = false;
    public static string coin = "";

    // Goods being collected and published
    public static JObject goods = new JObject();
    /// <summary>
    /// sdzcy_goods keeps the captured goods detail as received; goods is a separate deep copy,
    /// marked source_type "0".
    /// </summary>
    public static JObject sdzcy_goods = new JObject();
    public static string goodspriceguid = "";
    public static string goodsSource = "4";
    public static string jdimgroot = "http://img14.360buyimg.com/n1/";
    public static List<JObject> BrandList = new List<JObject>();
    public static JArray CatParams = null;
    public static JArray OrderList = null;
    public static JArray myGoodsPriceList = new JArray();
    /// <summary>
    /// Set by the capture as (total + 9) / 10, pages of ten: a total of 25 gives 3.
    /// </summary>
    public static int myGoodsPriceListTotalPage = 0;
    public static JArray SdZcGoodsList = new JArray();
    public static string CurrentSupplierGuid = "";
    public static string CurrentSupplierName = "";
    public static bool IsTransGoods = false;
    public static bool is_inserting_data = false;
    public static bool is_insert_error = false;
    /// <summary>
    /// Read and cleared by DialogHandler on the next file chooser; if that picture cannot be
    /// fetched, is_insert_error is set.
    /// </summary>
    public static string wait_uoload_url = "";

    // Watermark settings
    public static int EnableWatermark = 0;
    public static string main_watermark = "";
    public static string detail_watermark = "";

    public static string proxyHost = "";
    public static string proxyPort = "";
}
