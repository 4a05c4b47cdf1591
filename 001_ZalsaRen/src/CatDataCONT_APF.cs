/*
 * Parses six-digit CO replies into sub, type, on and value fields, and builds CO set and query
 * commands as ASCII bytes. TryParse returns null unless the input is exactly six decimal digits.
 * CreateVal packs its fields in the same digit layout that TryParse reads.
 */
using System;
using System.Text;

internal class CatDataCONT_APF : CatData {
    public int Sub;
    int Type;
    public int On;
    public int Value;
    /// <summary>
    /// Type 2 or above counts as APF, and odd types carry a value, so type 3 is both.
    /// </summary>
    public bool IsAPF { get{ return Type >= 2; } }
    public bool IsValue { get{ return (Type & 1) == 1; } }
    /// <summary>
    /// CO
    /// </summary>
    /// <param name="s"></param>
    public  static CatDataCONT_APF TryParse(string s) {
        if (s.Length == 6 && UTL.IsDecString(s)) {
            int val = Convert.ToInt32(s);
            // The digits split as s t vvvv: "013050" gives Sub 0, Type 1, Value 3050 and On 1. On
            // is 0 only when the last four digits are all zero.
            return new CatDataCONT_APF() { Cmd = CMD.CO, Sub = (val / 100000) % 10, Type = (val/10000) % 10, On =(val % 10000 == 0) ? 0 : 1, Value = val % 10000 };
        }
        return null;
    }
    /// <summary>
    /// CO値を作る
    /// </summary>
    /// <param name="sub"></param>
    /// <param name="type"></param>
    /// <param name="val"></param>
    /// <returns></returns>
    public  static byte[] CreateVal(int sub, int type, int val) {
        // "COnhhh;" n:0-2
        string s = string.Format("CO{0:000000};", (sub % 10)*100000 + type % 10 * 10000 + val % 10000);
        // Example: sub 0, type 2, val 150 gives 20150, padded to "CO020150;".
        return Encoding.ASCII.GetBytes(s);
    }
    /// <summary>
    /// CO値の問い合わせ
    /// </summary>
    /// <returns></returns>
    public  static byte[] CreateRead(int sub, int apf) {
        // "CO0;"
        string s = string.Format("CO{0:0}{1:0};", (sub % 10), (apf % 10) );
        // The query carries two digits, sub then type, so (1, 3) gives "CO13;".
        return Encoding.ASCII.GetBytes(s);
    }
    public CatDataCONT_APF():base(CMD.Unknown) {
    }
}
