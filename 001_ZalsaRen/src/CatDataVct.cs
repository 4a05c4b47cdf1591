/*
 * Parses six-digit VT replies into sub, on, value and mount fields, and builds VT set and query
 * commands as ASCII bytes.
 */
using System;
using System.Text;

internal class CatDataVct : CatData {
    public int Sub;
    public int On;
    public int Val;
    public int Mount;
    /// <summary>
    /// VT のパース
    /// </summary>
    /// <param name="s"></param>
    public  static CatDataVct TryParse(string s) {
        if (s.Length == 6 && UTL.IsDecString(s)) {
            int val = Convert.ToInt32(s);
            // The digits split as s n vvv m: "013450" gives Sub 0, On 1, Val 345 and Mount 0.
            CatDataVct data = new CatDataVct() { Cmd = CMD.VT,Sub = val/100000, On = (val/10000) % 10, Val = (val/10) % 1000, Mount=val%10 };
            return data;
        }
        return null;
    }
    /// <summary>
    /// VCT 
    /// </summary>
    /// <param name="sub"></param>
    /// <param name="on"></param>
    /// <param name="offset"></param>
    /// <returns></returns>
    public static byte[] CreateVal(int sub, int on, int offset) {
        // "VTsnhhh;"
        string s = string.Format("VT{0:0}{1:0}{2:+0;-0;+0};", sub % 10, on % 10, offset);
        // The offset gets an explicit sign but no padding, so (0, 1, 25) gives "VT01+25;" and zero
        // is written as "+0".
        return Encoding.ASCII.GetBytes(s);
    }
    /// <summary>
    /// VT 値の問い合わせ
    /// </summary>
    /// <returns></returns>
    public static byte[] CreateRead(int sub) {
        // "VT;"
        string s = string.Format("VT{0:0};",sub%10);
        // Example: sub 1 gives "VT1;".
        return Encoding.ASCII.GetBytes(s);
    }
    public CatDataVct():base(CMD.Unknown) {
    }
}
