/*
 * Reads the single-digit TX reply into Value, and builds TX set and query commands as ASCII bytes.
 */
using System;
using System.Text;

internal class CatDataTxSet : CatData {
    public int  Value;

    /// <summary>
    /// TX のパース
    /// </summary>
    /// <param name="s"></param>
    public  static CatDataTxSet TryParse(string s) {
        if (s.Length == 1 && UTL.IsDecString(s)) {
            int val = Convert.ToInt32(s);
            // Value keeps the digit as it is, unlike the RT and XT parsers, which fold every
            // nonzero digit to 1.
            return new CatDataTxSet() { Cmd = CMD.TX, Value = val % 10 };
        }
        return null;
    }
    /// <summary>
    /// TX値を作る
    /// </summary>
    /// <param name="val"></param>
    /// <returns></returns>
    public  static byte[] CreateVal(int val) {
        // "TXn;"
        string s = string.Format("TX{0:0};", val % 10);
        // Example: 2 gives "TX2;", and 12 also gives "TX2;" after the mod 10.
        return Encoding.ASCII.GetBytes(s);
    }
    /// <summary>
    /// TX値の問い合わせ
    /// </summary>
    /// <returns></returns>
    public  static byte[] CreateRead() {
        // "TX;"
        string s = string.Format("TX;");
        return Encoding.ASCII.GetBytes(s);
    }
    public CatDataTxSet():base(CMD.Unknown) {
    }
}
