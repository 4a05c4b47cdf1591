using System;
using System.Text;

internal class CatDataNB : CatData {
    public int Sub;
    public int On;
    /// <summary>
    /// NBのパース
    /// </summary>
    /// <param name="s"></param>
    public static CatDataNB TryParse(string s) {
        if (s.Length == 2 && UTL.IsDecString(s)) {
            int val = Convert.ToInt32(s);
            // The tens digit is sub and the units digit is on, so "01" gives Sub 0, On 1. Other
            // input returns null.
            return new CatDataNB() { Cmd = CMD.NB, Sub = val / 10, On = val % 10 };
        }
        return null;
    }
    /// <summary>
    /// NBレベル値の作成
    /// </summary>
    /// <param name="sub"></param>
    /// <param name="val"></param>
    /// <returns></returns>
    public static byte[] CreateVal(int sub, int val) {
        // "NBnn;" nn:00-01
        string s = string.Format("NB{0:00};", (sub % 10) *10 + val % 10);
        // Only the last digit of each argument is sent: sub 1, val 1 yields "NB11;".
        return Encoding.ASCII.GetBytes(s);
    }
    /// <summary>
    /// NBレベル値の問い合わせ
    /// </summary>
    /// <param name="sub"></param>
    /// <returns></returns>
    public static byte[] CreateRead(int sub) {
        // "NBn;"
        string s = string.Format("NB{0:0};", sub % 10);
        return Encoding.ASCII.GetBytes(s);
    }    
    public CatDataNB():base(CMD.Unknown) {
    }
}
