using System;

namespace norlenia.Lib;

public static class NumberToChineseConverter
{
    private const string Digits = "零壹贰叁肆伍陆柒捌玖";
    private const string Units = "个拾佰仟";

    /// <summary>
    /// Amount in financial capitals, rounded to the fen: 1005.30 gives 壹仟零伍元叁角, 100 gives
    /// 壹佰元整. One 零 stands for any run of skipped digits.
    /// </summary>
    public static string ConvertToChinese(decimal amount)
    {
        amount = Math.Round(amount, 2, MidpointRounding.AwayFromZero);
        long yuan = (long)Math.Floor(amount);
        int cents = (int)((amount - yuan) * 100);
        string digits = yuan.ToString(), s = "";
        bool zero = false, section = false;
        for (int i = 0; i < digits.Length; i++)
        {
            int p = digits.Length - 1 - i, d = digits[i] - '0';
            if (d == 0)
            {
                zero = true;
            }
            else
            {
                if (zero && s != "") s += "零";
                s += Digits[d] + (p % 4 == 0 ? "" : Units[p % 4].ToString());
                zero = false;
                section = true;
            }
            // 万 and 亿 close a group of four digits that is not all zeros
            if (p % 4 == 0 && p > 0 && section)
            {
                s += p % 8 == 0 ? "亿" : "万";
                section = false;
            }
        }
        if (yuan > 0) s += "元";
        if (cents == 0) return yuan > 0 ? s + "整" : "零元整";
        if (cents >= 10) s += Digits[cents / 10] + "角";
        else if (yuan > 0) s += "零";
        if (cents % 10 > 0) s += Digits[cents % 10] + "分";
        return s;
    }
}
