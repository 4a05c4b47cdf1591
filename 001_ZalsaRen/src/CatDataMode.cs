/*
 * Parses two-character MD replies into a sub flag and a mode number 1-15, and builds MD set and
 * query commands. The mode character is a single uppercase hex digit. CreateVal writes it with
 * {1:X}, so both directions use the same encoding.
 */
using System.Text;

internal class CatDataMode : CatData {
    public int Sub;
    public int Mode;
    /// <summary>
    /// MD のパース
    /// </summary>
    /// <param name="s"></param>
    public  static CatDataMode TryParse(string s) {
        if (s.Length == 2) {
            char mode = s[0];
            char val = s[1];
            // Any first character other than '0' sets Sub to 1.
            CatDataMode data = new CatDataMode() { Cmd = CMD.MD, Sub = (mode == '0') ? 0 : 1 };
            // '1' to '9' and 'A' to 'F' map to 1-15. The character '0', lowercase letters and any
            // other character give null.
            switch (val) {
            case '1' : data.Mode = 1; break;
            case '2' : data.Mode = 2; break;
            case '3' : data.Mode = 3; break;
            case '4' : data.Mode = 4; break;
            case '5' : data.Mode = 5; break;
            case '6' : data.Mode = 6; break;
            case '7' : data.Mode = 7; break;
            case '8' : data.Mode = 8; break;
            case '9' : data.Mode = 9; break;
            case 'A' : data.Mode = 10; break;
            case 'B' : data.Mode = 11; break;
            case 'C' : data.Mode = 12; break;
            case 'D' : data.Mode = 13; break;
            case 'E' : data.Mode = 14; break;
            case 'F' : data.Mode = 15; break;
            default  : return null;
            }
            return data;
        }
        return null;
    }
    /// <summary>
    /// MD値の作成
    /// </summary>
    /// <param name="sub"></param>
    /// <param name="val"></param>
    /// <returns></returns>
    public  static byte[] CreateVal(int sub, int val) {
        // "MD0n;" n:0-F
        string s = string.Format("MD{0:0}{1:X};", sub % 10, val % 16);
        // Example: sub 0, val 12 gives "MD0C;". The val argument is reduced mod 16, so 17 becomes
        // "1".
        return Encoding.ASCII.GetBytes(s);
    } 
    /// <summary>
    /// MD値の問い合わせ
    /// </summary>
    /// <param name="sub"></param>
    /// <returns></returns>
    public  static byte[] CreateRead(int sub) {
        // "MD0;"
        string s = string.Format("MD{0:0};", sub % 10);
        // Example: sub 1 gives "MD1;".
        return Encoding.ASCII.GetBytes(s);
    }
    public CatDataMode():base(CMD.Unknown) {
    }
}
