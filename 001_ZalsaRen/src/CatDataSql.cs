using System;
using System.Text;

internal class CatDataSql : CatData {
    public int Sub;
    public int Level;
    /// <summary>
    /// SQ のパース
    /// </summary>
    /// <param name="s"></param>
    public  static CatDataSql TryParse(string s) {
        if (s.Length == 4 && UTL.IsDecString(s)) {
            int val = Convert.ToInt32(s);
            // Four digits: the first is sub and the last three are the level. "0100" gives Sub 0,
            // Level 100.
            return new CatDataSql() { Cmd = CMD.SQ, Sub = val / 1000, Level = val % 1000 };
        }
        return null;
    }
    /// <summary>
    /// SQレベル値の作成
    /// </summary>
    /// <param name="sub"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public  static byte[] CreateVal(int sub, int level) {
        // "SQn000;" n:0-2
        string s = string.Format("SQ{0:0}{1:000};", sub % 10, level % 1000);
        // The level is cut modulo 1000 and padded to three digits: sub 1, level 5 sends "SQ1005;".
        return Encoding.ASCII.GetBytes(s);
    }
    /// <summary>
    /// SQレベル値の問い合わせ
    /// </summary>
    /// <param name="sub"></param>
    /// <returns></returns>
    public  static byte[] CreateRead(int sub) {
        // "SQn;"
        string s = string.Format("SQ{0:0};", sub % 10);
        return Encoding.ASCII.GetBytes(s);
    }
    public CatDataSql():base(CMD.Unknown) {
    }
}
