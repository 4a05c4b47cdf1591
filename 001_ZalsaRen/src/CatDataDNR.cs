using System;
using System.Text;

internal class CatDataDNR : CatData {
    public int Sub;
    public int On;
    /// <summary>
    /// NRのパース
    /// </summary>
    /// <param name="s"></param>
    public  static CatDataDNR TryParse(string s) {
        if (s.Length == 2 && UTL.IsDecString(s)) {
            int val = Convert.ToInt32(s);
            // Two digits: the tens digit is sub and the units digit is the on value. "02" gives
            // Sub 0, On 2.
            return new CatDataDNR() { Cmd = CMD.NR, Sub = val / 10, On = val % 10 };
        }
        return null;
    }
    /// <summary>
    /// NRレベル値の作成
    /// </summary>
    /// <param name="sub"></param>
    /// <param name="val"></param>
    /// <returns></returns>
    public  static byte[] CreateVal(int sub, int val) {
        // "NRnn;" nn:00-02
        string s = string.Format("NR{0:00};", (sub % 10) *10 + val % 10);
        // Only the last digit of each argument is sent, so sub 1, val 12 yields "NR12;".
        return Encoding.ASCII.GetBytes(s);
    }
    /// <summary>
    /// NRレベル値の問い合わせ
    /// </summary>
    /// <param name="sub"></param>
    /// <returns></returns>
    public  static byte[] CreateRead(int sub) {
        // "NRn;"
        string s = string.Format("NR{0:0};", sub % 10);
        return Encoding.ASCII.GetBytes(s);
    }
    public CatDataDNR():base(CMD.Unknown) {
    }
}
