/*
 * Reads the single-digit RT reply as an on/off flag, and builds RT set and query commands as ASCII
 * bytes.
 */
using System;
using System.Text;

internal class CatDataRxClar : CatData {
    public int On;

    /// <summary>
    /// RT のパース
    /// </summary>
    /// <param name="s"></param>
    public  static CatDataRxClar TryParse(string s) {
        if (s.Length == 1 && UTL.IsDecString(s)) {
            int val = Convert.ToInt32(s);
            // Any nonzero digit is stored as On 1, so "3" reads the same as "1".
            return new CatDataRxClar() { Cmd = CMD.RT, On = (val % 10 == 0) ? 0 : 1 };
        }
        return null;
    }
    /// <summary>
    /// RT値を作る
    /// </summary>
    /// <param name="val"></param>
    /// <returns></returns>
    public  static byte[] CreateVal(int val) {
        // "RTn;"
        string s = string.Format("RT{0:0};", val % 10);
        // Example: 1 gives "RT1;", and larger values are reduced mod 10 before formatting.
        return Encoding.ASCII.GetBytes(s);
    }
    /// <summary>
    /// RT値の問い合わせ
    /// </summary>
    /// <returns></returns>
    public  static byte[] CreateRead() {
        // "RT;"
        string s = string.Format("RT;");
        return Encoding.ASCII.GetBytes(s);
    }
    public CatDataRxClar():base(CMD.Unknown) {
    }
}
