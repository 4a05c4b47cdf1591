/*
 * Parses five-digit BP replies into sub, type, on and value fields, and builds BP set and query
 * commands as ASCII bytes.
 */
using System;
using System.Text;

internal class CatDataNOTCH : CatData {
    public int Sub;
    int Type;
    public int On;
    public int Value;
    /// <summary>
    /// Only type 1 marks a reply that carries a value.
    /// </summary>
    public bool IsValue { get { return Type == 1; } }
    /// <summary>
    /// BP
    /// </summary>
    /// <param name="s"></param>
    public  static CatDataNOTCH TryParse(string s) {
        if (s.Length == 5 && UTL.IsDecString(s)) {
            int val = Convert.ToInt32(s);
            // The digits split as s t vvv: "01120" gives Sub 0, Type 1, Value 120 and On 1. On is
            // 0 only when the last four digits are zero.
            return new CatDataNOTCH() { Cmd = CMD.BP, Sub = (val / 10000) % 10, Type = (val / 1000) % 10, On = (val % 10000 == 0) ? 0 : 1, Value = val % 1000 };
        }
        return null;
    }
    /// <summary>
    /// BP値を作る
    /// </summary>
    /// <param name="sub"></param>
    /// <param name="val"></param>
    /// <returns></returns>
    public  static byte[] CreateVal(int sub, int val) {
        // "BPnhhh;" n:0-2
        string s = string.Format("BP{0:00000};", (sub % 10)*10000 + val % 10000);
        // The val argument fills the last four digits, so sub 0, val 1120 gives "BP01120;".
        return Encoding.ASCII.GetBytes(s);
    }
    /// <summary>
    /// BP値の問い合わせ
    /// </summary>
    /// <returns></returns>
    public  static byte[] CreateRead(int sub,int is_lev) {
        // "BP0;"
        string s = string.Format("BP{0:0}{1:0};", (sub % 10), (is_lev % 10) );
        // Example: (0, 1) gives "BP01;".
        return Encoding.ASCII.GetBytes(s);
    }
    public CatDataNOTCH():base(CMD.Unknown) {
    }
}
