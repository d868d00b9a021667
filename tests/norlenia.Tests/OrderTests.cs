/*
 * Checks the order exports on the gov order list page: the button the program adds to export the
 * page's order goods, the per-order delivery and acceptance notes, and the page's own CSV export.
 * Each .xlsx export opens the program's save dialog, which the test answers with a fresh temp
 * path. It then reads the saved workbook with NPOI and compares cells with Resource.OrderList, the
 * orders the program read for that page.
 */
using norlenia.Lib;
using NPOI.XSSF.UserModel;
using Xunit;

namespace norlenia.Tests;

[Collection("app")]
public class OrderTests
{
    private static void OpenOrderList()
    {
        App.Login("demo");
        App.Load(App.Gov + "/gpmall-main-web/manage/bpoc/supOrderList");
        // The program's added button appearing exactly once shows that the page and the program's
        // additions are ready.
        App.Until(() => App.Eval("$('button:contains(\"导出当页全部订单商品\")').length") is int n && n == 1, 30);
    }

    private static XSSFWorkbook Saved(string path)
    {
        App.AnswerSaveDialog(path);
        // A non-empty file may still be being written, so the half-second wait comes before it is
        // opened.
        App.Until(() => File.Exists(path) && new FileInfo(path).Length > 0);
        Thread.Sleep(500);
        using (var stream = File.OpenRead(path))
            return new XSSFWorkbook(stream);
    }

    [Fact]
    public void TheAddedButtonExportsThePagesOrderGoods()
    {
        OpenOrderList();
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
        App.Eval("$('button:contains(\"导出当页全部订单商品\")').click()");
        var sheet = Saved(path).GetSheetAt(0);

        // LastRowNum is zero-based and goods rows start at row 2, so with 3 goods rows the last
        // index is 4, that is goods + 1; row 1 holds the headers.
        int goods = Resource.OrderList.Sum(o => o["orderGoodsVOList"].Count());
        Assert.Equal(goods + 1, sheet.LastRowNum);
        Assert.Equal("订单编码", sheet.GetRow(1).GetCell(1).StringCellValue);
        Assert.Equal(Resource.OrderList[0]["orderCode"].ToString(), sheet.GetRow(2).GetCell(1).StringCellValue);
        Assert.Equal(Resource.OrderList[0]["orderGoodsVOList"][0]["goodsName"].ToString(), sheet.GetRow(2).GetCell(3).StringCellValue);
    }

    [Fact]
    public void TheDeliveryNoteHasEveryGoodsRowAndTheTotalInCapitals()
    {
        OpenOrderList();
        // statusCol:eq(0) is the first order's status column, matching Resource.OrderList[0]
        // below.
        App.Until(() => App.Eval("$('.statusCol:eq(0) div:contains(\"送货单\")').length") is int n && n == 1);
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
        App.Eval("$('.statusCol:eq(0) div:contains(\"送货单\")').click()");
        var sheet = Saved(path).GetSheetAt(0);

        var order = Resource.OrderList[0];
        Assert.Equal("63367.47", order["agreementTotal"].ToString());
        Assert.Equal(order["orderCode"].ToString(), sheet.GetRow(2).GetCell(2).StringCellValue);
        // Goods rows hold a running number; row 6 is the second goods row, numbered 2, and row 7
        // holds the total.
        Assert.Equal("2", sheet.GetRow(6).GetCell(1).NumericCellValue.ToString());
        Assert.Equal(order["orderGoodsVOList"][1]["goodsName"].ToString(), sheet.GetRow(6).GetCell(2).StringCellValue);
        // 63367.47 in capitals is 6 万, 3 仟, 3 佰, 6 拾, 7 元, 4 角, 7 分.
        Assert.Equal("陆万叁仟叁佰陆拾柒元肆角柒分", sheet.GetRow(7).GetCell(2).StringCellValue);
        Assert.Equal("63367.47", sheet.GetRow(7).GetCell(4).StringCellValue);
        Assert.Equal(order["supplierName"].ToString(), sheet.GetRow(10).GetCell(1).StringCellValue);
    }

    [Fact]
    public void TheAcceptanceNoteNamesBothPartiesAndTheOrder()
    {
        OpenOrderList();
        App.Until(() => App.Eval("$('.statusCol:eq(1) div:contains(\"验收单\")').length") is int n && n == 1);
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
        App.Eval("$('.statusCol:eq(1) div:contains(\"验收单\")').click()");
        var sheet = Saved(path).GetSheetAt(0);

        var order = Resource.OrderList[1];
        Assert.Equal(order["orgName"].ToString(), sheet.GetRow(1).GetCell(2).StringCellValue);
        Assert.Equal(order["supplierName"].ToString(), sheet.GetRow(2).GetCell(2).StringCellValue);
        Assert.Equal(order["orderCode"].ToString(), sheet.GetRow(2).GetCell(5).StringCellValue);
    }

    [Fact]
    public void TheListsOwnExportIsDownloaded()
    {
        OpenOrderList();
        // The page's own export goes to the user's Downloads folder; the one-second margin lets a
        // file stamped just before the click still count.
        string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads");
        var start = DateTime.Now.AddSeconds(-1);
        App.Eval("$('button.el-button--warning').click()");
        App.Until(() => Directory.Exists(folder) && Directory.GetFiles(folder, "*.csv").Any(f => File.GetLastWriteTime(f) > start));
    }
}
