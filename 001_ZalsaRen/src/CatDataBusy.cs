/*
 * Parses a two-digit BY reply into main and sub busy values and builds the "BY;" query as ASCII
 * bytes.
 */
using System;
using System.Text;

internal class CatDataBusy : CatData {
    public int MainBusy;
    public int SubBusy;
    /// <summary>
    /// BY のパース
    /// </summary>
    /// <param name="s"></param>
    public  static CatDataBusy TryParse(string s) {
        if (s.Length == 2 && UTL.IsDecString(s)) {
            int val = Convert.ToInt32(s);
            // The tens digit goes to MainBusy and the units digit to SubBusy, so "10" gives
            // MainBusy 1 and SubBusy 0.
            return new CatDataBusy() { Cmd = CMD.BY , MainBusy = val/10, SubBusy = val%10};
        }
        return null;
    }
    /// <summary>
    /// BY値の問い合わせ
    /// </summary>
    /// <returns></returns>
    public  static byte[] CreateRead() {
        // "BY;"
        string s = string.Format("BY;");
        return Encoding.ASCII.GetBytes(s);
    }
    public CatDataBusy():base(CMD.Unknown) {
    }
}
