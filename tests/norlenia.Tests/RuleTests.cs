/*
 * Checks helper rules directly: amounts written in Chinese capitals, CSV export, picture links
 * taken from detail HTML, SM2 decryption of ciphertext made with a freshly generated key, and the
 * stored mapping from a category name to a class.
 */
using Newtonsoft.Json.Linq;
using norlenia.Bus;
using norlenia.Lib;
using Org.BouncyCastle.Asn1.GM;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Utilities.Encoders;
using Xunit;

namespace norlenia.Tests;

[Collection("app")]
public class RuleTests
{
    [Fact]
    public void AmountsInCapitalsKeepOneZeroForSkippedDigitsAndEndWholeAmountsWithZheng()
    {
        Assert.Equal("壹佰元整", NumberToChineseConverter.ConvertToChinese(100m));
        // 1005.30 skips hundreds and tens but writes a single 零; with no fen, the amount ends at 角
        // without 整.
        Assert.Equal("壹仟零伍元叁角", NumberToChineseConverter.ConvertToChinese(1005.30m));
        Assert.Equal("壹拾万元整", NumberToChineseConverter.ConvertToChinese(100000m));
        Assert.Equal("壹拾万零壹拾元整", NumberToChineseConverter.ConvertToChinese(100010m));
        // 10.05 has no jiao, so one 零 stands between 元 and 伍分.
        Assert.Equal("壹拾元零伍分", NumberToChineseConverter.ConvertToChinese(10.05m));
        Assert.Equal("零元整", NumberToChineseConverter.ConvertToChinese(0m));
    }

    [Fact]
    public void CsvQuotesFieldsWithCommasQuotesAndLineBreaks()
    {
        string path = Path.GetTempFileName();
        CSVFileHelper.Export(new JArray
        {
            new JObject { ["名称"] = "a,b", ["说明"] = "say \"hi\"" },
            new JObject { ["名称"] = "plain", ["说明"] = "two\nlines" },
        }, path);
        byte[] bytes = File.ReadAllBytes(path);
        // The file starts with the UTF-8 byte order mark.
        Assert.Equal(new byte[] { 0xEF, 0xBB, 0xBF }, bytes.Take(3));
        // The header comes from the keys. Fields holding commas, quotes or line breaks are quoted,
        // with inner quotes doubled. Rows end in CRLF, while the embedded \n is kept as it is.
        Assert.Equal("名称,说明\r\n\"a,b\",\"say \"\"hi\"\"\"\r\nplain,\"two\nlines\"\r\n", System.Text.Encoding.UTF8.GetString(bytes, 3, bytes.Length - 3));
    }

    [Fact]
    public void DetailPictureLinksAreTheTagsHttpAddressesOnce()
    {
        // The relative src is dropped, and the same https address is kept once although it appears
        // with single and with double quotes.
        var links = Common.GetPicLinks("<p><img src=\"/local/a.jpg\" /><img src='https://img14.360buyimg.com/b.jpg' /><img src=\"https://img14.360buyimg.com/b.jpg\"></p>");
        Assert.Equal(new[] { "https://img14.360buyimg.com/b.jpg" }, links.Cast<string>());
    }

    [Fact]
    public async Task Sm2DecryptsC1C3C2HexWithOrWithoutTheLeading04()
    {
        var curve = GMNamedCurves.GetByName("sm2p256v1");
        var domain = new ECDomainParameters(curve.Curve, curve.G, curve.N, curve.H);
        var generator = new ECKeyPairGenerator();
        generator.Init(new ECKeyGenerationParameters(domain, new SecureRandom()));
        var keys = generator.GenerateKeyPair();
        // The ciphertext is laid out as C1, C3, C2.
        var engine = new SM2Engine(SM2Engine.Mode.C1C3C2);
        engine.Init(true, new ParametersWithRandom(keys.Public, new SecureRandom()));
        byte[] plain = System.Text.Encoding.UTF8.GetBytes("[{\"supplierName\":\"济南华信\"}]");
        // C1 is written as an uncompressed point, so the hex text starts with "04".
        string cipher = Hex.ToHexString(engine.ProcessBlock(plain, 0, plain.Length));
        // The private key is passed as hex of D; BigInteger.ToString(16) drops leading zeros, so
        // it can be shorter than 64 characters.
        string key = ((ECPrivateKeyParameters)keys.Private).D.ToString(16);

        Assert.Equal("[{\"supplierName\":\"济南华信\"}]", await SM2Util.Decrypt(key, cipher));
        // Substring(2) removes the "04" prefix, and decryption must still give the same text.
        Assert.Equal("[{\"supplierName\":\"济南华信\"}]", await SM2Util.Decrypt(key, cipher.Substring(2)));
    }

    [Fact]
    public void AJdCategoryMappedOnceIsFoundAgainAndRemapped()
    {
        // A new Guid in the name means no earlier row can match it.
        string name = "测试类目" + Guid.NewGuid().ToString("N");
        Assert.Null(SdzcyBus.getSdCatByJdName(name));
        SdzcyBus.saveSdCatByJdName(new JObject { ["name"] = name, ["goodsClassGuid"] = "sdzfcg-124336", ["goodsClassName"] = "台式计算机" });
        // Saving the same name again replaces the class, so the lookup returns the second mapping.
        SdzcyBus.saveSdCatByJdName(new JObject { ["name"] = name, ["goodsClassGuid"] = "sdzfcg-124337", ["goodsClassName"] = "便携式计算机" });
        JObject cat = SdzcyBus.getSdCatByJdName(name);
        Assert.Equal("sdzfcg-124337", cat["goodsClassGuid"].ToString());
        Assert.Equal("便携式计算机", cat["goodsClassName"].ToString());
    }
}
