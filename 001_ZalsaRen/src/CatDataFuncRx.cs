/*
 * Holds the main and sub mute values from the two-digit FR reply, and builds FR set and query
 * commands as ASCII bytes.
 */
using System;
using System.Text;

internal class CatDataFuncRx : CatData {
    public int MainMute;
    public int SubMute;

    /// <summary>
    /// Sub 0 reads MainMute and any other sub value reads SubMute. Only the value 1 counts as
    /// muted.
    /// </summary>
    public bool IsMute(int sub) { return (sub == 0) ? (MainMute == 1) : (SubMute == 1); }

    /// <summary>
    /// FR のパース
    /// </summary>
    /// <param name="s"></param>
    public  static CatDataFuncRx TryParse(string s) {
        if (s.Length == 2 && UTL.IsDecString(s)) {
            int val = Convert.ToInt32(s);
            // The tens digit goes to MainMute and the units digit to SubMute, so "01" sets only
            // SubMute to 1.
            CatDataFuncRx data = new CatDataFuncRx() { Cmd = CMD.FR, MainMute = val / 10, SubMute = val % 10 };
            return data;
        }
        return null;
    }
    /// <summary>
    /// FR の設定値を作る
    /// </summary>
    /// <param name="main_mute"></param>
    /// <param name="sub_mute"></param>
    /// <returns></returns>
    public  static byte[] CreateVal(int main_mute,int sub_mute) {
        // "FRmn;" 
        string s = string.Format("FR{0:0}{1:0};", main_mute % 10, sub_mute % 10 );
        // Uses the same digit order as parsing, so (1, 0) gives "FR10;".
        return Encoding.ASCII.GetBytes(s);
    }
    /// <summary>
    /// FR値の問い合わせ
    /// </summary>
    /// <returns></returns>
    public  static byte[] CreateRead() {
        // "FR;"
        string s = string.Format("FR;");
        return Encoding.ASCII.GetBytes(s);
    }
    public CatDataFuncRx():base(CMD.Unknown) {
    }
}
