/*
 * Reads the single-digit XT reply as an on/off flag, and builds XT set and query commands as ASCII
 * bytes.
 */
using System;
using System.Text;

internal class CatDataTxClar : CatData {
    public int On;

    /// <summary>
    /// XT のパース
    /// </summary>
    /// <param name="s"></param>
    public  static CatDataTxClar TryParse(string s) {
        if (s.Length == 1 && UTL.IsDecString(s)) {
            int val = Convert.ToInt32(s);
            // Any nonzero digit is stored as On 1, so "5" reads the same as "1".
            return new CatDataTxClar() { Cmd = CMD.XT, On = (val % 10 == 0) ? 0 : 1 };
        }
        return null;
    }
    /// <summary>
    /// XT値を作る
    /// </summary>
    /// <param name="val"></param>
    /// <returns></returns>
    public  static byte[] CreateVal(int val) {
        // "XTn;"
        string s = string.Format("XT{0:0};", val % 10);
        // Example: 0 gives "XT0;", and larger values are reduced mod 10 before formatting.
        return Encoding.ASCII.GetBytes(s);
    }
    /// <summary>
    /// XT値の問い合わせ
    /// </summary>
    /// <returns></returns>
    public  static byte[] CreateRead() {
        // "XT;"
        string s = string.Format("XT;");
        return Encoding.ASCII.GetBytes(s);
    }
    public CatDataTxClar():base(CMD.Unknown) {
    }
}
