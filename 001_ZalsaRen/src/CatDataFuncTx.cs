using System;
using System.Text;

internal class CatDataFuncTx : CatData {
    public int Val;

    /// <summary>
    /// FT のパース
    /// </summary>
    /// <param name="s"></param>
    public  static CatDataFuncTx TryParse(string s) {
        // Only a single digit parses, giving Val 0-9. Anything else returns null.
        if (s.Length == 1 && UTL.IsDecString(s)) {
            int val = Convert.ToInt32(s);
            CatDataFuncTx data = new CatDataFuncTx() { Cmd = CMD.FT, Val = val % 10 };
            return data;
        }
        return null;
    }
    /// <summary>
    /// FT 送信値を設定
    /// </summary>
    /// <param name="val"></param>
    /// <returns></returns>
    public  static byte[] CreateVal(int val) {
        // "FTm;"
        string s = string.Format("FT{0:0};", val % 10 );
        // Only the last digit of val is sent, so 12 sends "FT2;".
        return Encoding.ASCII.GetBytes(s);
    }
    /// <summary>
    /// FT 送信値の問い合わせ
    /// </summary>
    /// <returns></returns>
    public  static byte[] CreateRead() {
        // "FT;"
        string s = string.Format("FT;");
        return Encoding.ASCII.GetBytes(s);
    }
    public CatDataFuncTx():base(CMD.Unknown) {
    }
}
