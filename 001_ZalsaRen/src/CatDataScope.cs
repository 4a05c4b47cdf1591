/*
 * Parses seven-character SS scope replies, whose second character selects which setting the rest
 * of the reply holds, and builds SS set and query commands. DispModeClass converts between a raw
 * display value of 0-11 and one of three display modes. It keeps the value's position within its
 * block of three when the mode changes. TryParse returns null on a wrong length or a type outside
 * '0'-'8'. For known types, a character that fails its digit check simply leaves that field at 0.
 */
using System;
using System.Text;

/// <summary>
/// DispModeClass
/// </summary>
internal struct DispModeClass {
    public const int DISP_CENTER = 0;
    public const int DISP_CURSOR = 1;
    public const int DISP_FIX = 2;
    /// <summary>
    /// This is the raw value as read, and CenterMode and MakeCatValue derive everything from it.
    /// </summary>
    public int CatValue;
    /// <summary>
    /// Values 0-2 map directly, while 3-5, 6-8 and 9-11 form the center, cursor and fix blocks.
    /// Anything else reads as center.
    /// </summary>
    public int CenterMode {
        get {
            switch (CatValue) {
            case 0 :return DISP_CENTER;
            case 1 :return DISP_CURSOR;
            case 2 :return DISP_FIX;
            case 3 :case 4 :case 5 :return DISP_CENTER;
            case 6 :case 7 :case 8 :return DISP_CURSOR;
            case 9 :case 10 :case 11 :return DISP_FIX;
            default :return DISP_CENTER;
            }
        }
    }
    /// <summary>
    /// Returns the raw value for the requested mode while keeping the offset within its block:
    /// CatValue 4 with DISP_FIX gives 10, and 10 with DISP_CENTER gives 4. For 0-2 it returns
    /// dispmode as is. An unchanged mode or an out-of-range CatValue returns CatValue unchanged.
    /// </summary>
    public int MakeCatValue(int dispmode) {
        switch (CatValue) {
        case 0 :case 1 :case 2 :return dispmode;
        case 3 :case 4 :case 5 : {
                if (dispmode == DISP_CURSOR) return CatValue + 3;
                if (dispmode == DISP_FIX) return CatValue + 6;
                break;
            }
        case 6 :case 7 :case 8 : {
                if (dispmode == DISP_CENTER) return CatValue - 3;
                if (dispmode == DISP_FIX) return CatValue + 3;
                break;
            }
        case 9 :case 10 :case 11 : {
                if (dispmode == DISP_CENTER) return CatValue - 6;
                if (dispmode == DISP_CURSOR) return CatValue - 3;
                break;
            }
        }
        return CatValue;
    }
}

internal class CatDataScope : CatData {
    public int Sub;
    public int Type;
    public string Value;
    public int Span;
    public int DispMode;
    public int FFT_ATT;
    public int OSC_Level;
    public int OSC_TxLevel;
    public int OSC_Time;
    public int HOLD;
    /// <summary>
    /// SS
    /// </summary>
    /// <param name="s"></param>
    public  static CatDataScope TryParse(string s) {
        if (s.Length == 7) {
            char mode = s[0];
            char type = s[1];
            char p3 = s[2];
            char p4 = s[3];
            char p5 = s[4];
            char p6 = s[5];
            char p7 = s[6];
            // Any first character other than '0' sets Sub to 1.
            CatDataScope data = new CatDataScope() { Cmd = CMD.SS, Sub = (mode == '0') ? 0 : 1 };
            switch (type) {
            case '0' : data.Type = 0; break;
            case '1' : data.Type = 1; break;
            case '2' : data.Type = 2; break;
            case '3' : data.Type = 3; break;
            case '4' : data.Type = 4; break;
            case '5' : data.Type = 5; break;
            case '6' : data.Type = 6; break;
            case '7' : data.Type = 7; break;
            case '8' : data.Type = 8; break;
            default : return null;
            }
            // Type 4 keeps the five trailing characters as raw text in Value.
            if (data.Type == 4) {
                data.Value = new string(new char[] { p3, p4, p5, p6, p7 });
            } else if (data.Type == 5) {
                if (UTL.IsDecChar(p3)) {
                    data.Span = Convert.ToInt32(p3.ToString());
                }
            } else if (data.Type == 6) {
                // The display mode is one hex digit, so 'A' and 'B' reach 10 and 11, the top of
                // DispModeClass's range.
                if (UTL.IsHexChar(p3.ToString())){
                    data.DispMode = int.Parse(p3.ToString(), System.Globalization.NumberStyles.HexNumber);
                }
            } else if (data.Type == 7) {
                // Type 7 packs four single digits in the order FFT_ATT, OSC_Level, OSC_Time,
                // OSC_TxLevel. The last character is not read.
                if (UTL.IsDecChar(p3)) {
                    data.FFT_ATT = Convert.ToInt32(p3.ToString());
                }
                if (UTL.IsDecChar(p4)) {
                    data.OSC_Level = Convert.ToInt32(p4.ToString());
                }
                if (UTL.IsDecChar(p5)) {
                    data.OSC_Time = Convert.ToInt32(p5.ToString());
                }
                if (UTL.IsDecChar(p6)) {
                    data.OSC_TxLevel = Convert.ToInt32(p6.ToString());
                }
            } else if (data.Type == 8) {
                if (UTL.IsDecChar(p3)) {
                    data.HOLD = Convert.ToInt32(p3.ToString());
                }
            }
            return data;
        }
        return null;
    }
    /// <summary>
    /// SS スパン値を設定
    /// </summary>
    /// <param name="sub"></param>
    /// <param name="span"></param>
    /// <returns></returns>
    public  static byte[] CreateValSpan(int sub, int span) {
        // "SS05n0000;" n:0-7
        string s = string.Format("SS{0:0}5{1:0}0000;", sub % 10, span % 10);
        // Example: sub 0, span 3 gives "SS0530000;".
        return Encoding.ASCII.GetBytes(s);
    }
    /// <summary>
    /// SS スコープ動作状態を設定
    /// </summary>
    /// <param name="sub"></param>
    /// <param name="mode"></param>
    /// <returns></returns>
    public static byte[] CreateValMode(int sub, int mode) {
        // "SS06n0000;" n:0-2
        string s = string.Format("SS{0:0}6{1:X}0000;", sub % 10, mode);
        // The mode is written as uppercase hex without reduction, so 10 gives "SS06A0000;", which
        // matches the hex parse of type 6.
        return Encoding.ASCII.GetBytes(s);
    }
    public CatDataScope():base(CMD.Unknown) {
    }
    public static byte[] CreateVal(int sub, int type, string cat_val) {
        // cat_val is inserted as given, for types whose body is free text, such as type 4.
        string s = string.Format("SS{0:0}{1:0}{2};", sub % 10, type % 10, cat_val);
        return Encoding.ASCII.GetBytes(s);
    }
    public static byte[] CreateVal(int sub, int type, int p3) {
        // Writes one digit followed by four zeros, the same shape as CreateValSpan, so (1, 8, 1)
        // gives "SS1810000;".
        string s = string.Format("SS{0:0}{1:0}{2}0000;", sub % 10, type % 10, p3 % 10);
        return Encoding.ASCII.GetBytes(s);
    }
    public static byte[] CreateRead(int sub, int type) {
        // Example: (0, 6) gives "SS06;".
        string s = string.Format("SS{0:0}{1:0};", sub % 10, type % 10);
        return Encoding.ASCII.GetBytes(s);
    }

}
