/*
 * Parses eight-character CF replies in two layouts, chosen by the third character. Mode '0' holds
 * single-digit RX and TX on flags, and mode '1' holds a signed four-digit offset. The two
 * CreateVal overloads build the matching set commands, and CreateRead builds the query, each as
 * ASCII bytes. Any malformed field makes TryParse return null rather than a partly filled object.
 */
using System;
using System.Text;

internal class CatDataClar : CatData {
    public int Sub;
    public int Mode;
    public int RxOn;
    public int TxOn;
    public int ClarOffset;
    /// <summary>
    /// CF のパース
    /// </summary>
    /// <param name="s"></param>
    public  static CatDataClar TryParse(string s) {
        if (s.Length == 8) {
            // Mode 0 ON/OFF
            // Mode 1 OFFSET
            char sub = s[0];
            char mode = s[2];
            // Any sub character other than '0' maps to 1, and s[1] is never read.
            CatDataClar data = new CatDataClar() { Cmd = CMD.CF,Sub = (sub == '0')?0:1 };
            if (mode == '0') {
                data.Mode = 0;
                // In mode 0 only characters 3 and 4 are read, and each must be a single decimal
                // digit.
                if (UTL.IsDecChar(s[3])) {
                    data.RxOn = Convert.ToInt32(s[3].ToString());
                } else return null;
                if (UTL.IsDecChar(s[4])) {
                    data.TxOn = Convert.ToInt32(s[4].ToString());
                } else return null;
                return data;
            } else if (mode == '1') {
                data.Mode = 1;
                // The offset takes five characters, a sign and four digits, so "-0120" becomes
                // ClarOffset -120.
                string p3 = s.Substring(3, 5);  // 
                if (p3[0] == '-' || p3[0] == '+') {
                    if (UTL.IsDecString(p3.Substring(1))) {
                        data.ClarOffset = Convert.ToInt32(p3);
                        return data;
                    }
                }
            }
        }
        // Reached on a wrong length, a mode other than '0' or '1', or an offset without a sign or
        // with non-digits.
        return null;
    }
    /// <summary>
    /// CF 値を設定
    /// </summary>
    /// <param name="sub"></param>
    /// <param name="rx_on"></param>
    /// <param name="tx_on"></param>
    /// <returns></returns>
    public static byte[] CreateVal(int sub, int rx_on,int tx_on) {
        // "CFn00rt000;"
        string s = string.Format("CF{0:0}00{1:0}{2:0}000;", sub%10, rx_on%10,tx_on%10);
        // Example: sub 1, rx_on 1, tx_on 0 gives "CF10010000;".
        return Encoding.ASCII.GetBytes(s);
    }
        /// <summary>
    /// CF 値を設定
    /// </summary>
    /// <param name="sub"></param>
    /// <param name="offset"></param>
    /// <returns></returns>
    public static byte[] CreateVal(int sub,int offset) {
        // "CFn01+0000;"
        string s = string.Format("CF{0:0}01{1:+0000;-0000;+0000};", sub % 10, offset%10000);
        // The format always writes a sign and four digits: offset 50 gives "CF001+0050;" and -1234
        // gives "CF001-1234;". Zero is written as "+0000".
        return Encoding.ASCII.GetBytes(s);
    }
    /// <summary>
    /// CF 値を読み込む
    /// </summary>
    /// <param name="sub"></param>
    /// <returns></returns>
    public static byte[] CreateRead(int sub,int mode) {
        // "CFn0m;"
        string s = string.Format("CF{0:0}0{1:0};", sub%10,mode%10);
        // Example: sub 0, mode 1 gives "CF001;".
        return Encoding.ASCII.GetBytes(s);
    }
    public CatDataClar():base(CMD.Unknown) { }
}
