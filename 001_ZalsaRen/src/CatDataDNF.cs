using System;
using System.Text;

internal class CatDataDNF : CatData {
    public int Sub;
    public int On;
    /// <summary>
    /// DNFのパース
    /// </summary>
    /// <param name="s"></param>
    public  static CatDataDNF TryParse(string s) {
        if (s.Length == 2 && UTL.IsDecString(s)) {
            int val = Convert.ToInt32(s);
            // The tens digit is sub and the units digit is the on value, so "11" gives Sub 1, On
            // 1. This class answers to the BC command.
            return new CatDataDNF() { Cmd = CMD.BC, Sub = val / 10, On = val % 10 };
        }
        return null;
    }
    /// <summary>
    /// DNFレベル値の作成
    /// </summary>
    /// <param name="sub"></param>
    /// <param name="val"></param>
    /// <returns></returns>
    public  static byte[] CreateVal(int sub, int val) {
        // "BCnn;" n=サブ
        string s = string.Format("BC{0:00};", (sub % 10) *10 + val % 10);
        // Only the last digit of each argument is sent: sub 1, val 1 yields "BC11;".
        return Encoding.ASCII.GetBytes(s);
    }
    /// <summary>
    /// DNFレベル値の問い合わせ
    /// </summary>
    /// <param name="sub"></param>
    /// <returns></returns>
    public  static byte[] CreateRead(int sub) {
        // "BCn;"
        string s = string.Format("BC{0:0};", sub % 10);
        return Encoding.ASCII.GetBytes(s);
    }
    public CatDataDNF():base(CMD.Unknown) {
    }
}
