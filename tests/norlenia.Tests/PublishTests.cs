using norlenia.Lib;
using System.Web;
using Xunit;

namespace norlenia.Tests;

[Collection("app")]
public class PublishTests
{
    private static string Field(int group, int item, string inner) =>
        $"$('label[for=\"paramList[{group}].goodsClassParamList[{item}].paramValue\"]').next('.el-form-item__content').find('{inner}')";

    [Fact]
    public void APublishPageIsFilledFromTheCapturedGoods()
    {
        App.Login("demo");
        App.Load(App.Gov + "/gpmall-main-web/goodslibrary/goodsDetails?goodspriceguid=gp-1001");
        App.Until(() => Resource.goods?["goodsPriceGuid"]?.ToString() == "gp-1001");

        App.Load(App.Gov + "/gpmall-main-web/manage/goodslibrary/goodsRecordDetail?goodsSource=4&goodsClassGuid=sdzfcg-124336&goodsClassName="
            + HttpUtility.UrlEncode("台式计算机") + "&goodsBrandGuid=767&goodsBrandName=" + HttpUtility.UrlEncode("联想/LENOVO")
            + "&code=&spuGuid=&standGoodsGuid=&standGoodsListName=&isGoodsNameRule=true&publish=new");
        App.Until(() => App.Ui(() => App.Form.Controls.OfType<Label>().Any(l => l.Text == "正在写入数据,请稍候..")));
        App.Until(() => App.Ui(() => App.Form.Controls.OfType<Label>().Any(l => l.Text == "已完成数据写入")));
        App.Until(() => App.Eval("$('.w-e-text img').length") is int n && n == 2, 90);

        Assert.Equal("启天M455", App.Eval("$('input[placeholder=\"请录入商品型号\"]').val()"));
        Assert.Equal("台", App.Eval("$('input[placeholder=\"请录入计量单位\"]').val()"));
        Assert.Equal("5299.00", App.Eval("$('input[placeholder=\"请录入市场价\"]:eq(1)').val()"));
        Assert.Equal("https://item.jd.com/100012345.html", App.Eval("$('input[placeholder=\"请录入网址链接\"]:eq(0)').val()"));
        Assert.Equal(1, App.Eval("$('.link .shot img').length"));
        Assert.Equal(2, App.Eval("$('.upload-image .thumb').length"));
        Assert.Equal(1, App.Eval("$('.upload-image .thumb.main').length"));
        Assert.Equal("酷睿 I5-12500", App.Eval(Field(0, 0, ".sel-val") + ".val()"));
        Assert.Equal("16GB", App.Eval(Field(0, 1, "input.el-input__inner") + ".val()"));
        Assert.Equal("USB3.0,HDMI", App.Eval(Field(1, 0, "input:checked") + ".map(function () { return this.value; }).get().join(',')"));
        Assert.NotEqual("", App.Eval(Field(1, 1, "input.el-input__inner") + ".val()"));
        Assert.Equal("集成显卡", App.Eval(Field(1, 2, ".sel-val") + ".val()"));
    }
}
