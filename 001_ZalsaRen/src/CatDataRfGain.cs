using System;
using System.Text;

internal class CatDataRfGain : CatData {
    public int Sub;
    public int Level;
    /// <summary>
    /// RG のパース
    /// </summary>
    /// <param name="s"></param>
    public  static CatDataRfGain TryParse(string s) {
        if (s.Length == 4 && UTL.IsDecString(s)) {
            int val = Convert.ToInt32(s);
            // Four digits: the first is sub and the last three are the level. "1255" gives Sub 1,
            // Level 255.
            return new CatDataRfGain() { Cmd = CMD.RG, Sub = val / 1000, Level = val % 1000 };
        }
        return null;
    }
    /// <summary>
    /// RGレベル値の作成
    /// </summary>
    /// <param name="sub"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public  static byte[] CreateVal(int sub, int level) {
        // "RGn000;" n:0-2
        string s = string.Format("RG{0:0}{1:000};", sub % 10, level % 1000);
        // The level is cut modulo 1000 and padded to three digits, so sub 0, level 5 sends
        // "RG0005;".
        return Encoding.ASCII.GetBytes(s);
    }
    /// <summary>
    /// RGレベル値の問い合わせ
    /// </summary>
    /// <param name="sub"></param>
    /// <returns></returns>
    public  static byte[] CreateRead(int sub) {
        // "RGn;"
        string s = string.Format("RG{0:0};", sub%10);
        return Encoding.ASCII.GetBytes(s);
    }
    public CatDataRfGain():base(CMD.Unknown) {
    }
}
