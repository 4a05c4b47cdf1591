/*
 * Parses twelve-character FD replies into sub, type and nine-digit frequency fields, and builds FD
 * set and query commands. TryParse returns null on a wrong length or a non-digit field. Only a bad
 * frequency is also printed to the console, through PutError.
 */
using System;
using System.Text;

/// <summary>
/// 応答を表す
/// </summary>
internal class CatDataFreqData : CatData {
    public int Sub;
    public int Type;
    public int Freq;

    static CatDataFreqData PutError(string s) {
        Console.WriteLine("ERR: {0}",s);
        return null;
    }
    /// <summary>
    /// FD のパース
    /// </summary>
    public  static CatDataFreqData TryParse(string s) {
        if (s.Length == 12) {
            // Sub Recvr Freq
            CatDataFreqData data = new CatDataFreqData() { Cmd = CMD.FD };
            // Character 1 is skipped, matching the literal '0' that CreateVal and CreateRead write
            // between sub and type.
            string p1 = s.Substring(0, 1);  // Sub = 0-1
            string p3 = s.Substring(2, 1);  // Recv = 0-1
            string p4 = s.Substring(3, 9);  // Freq = 000000000-999999999
            if (UTL.IsDecString(p4)) {
                // Nine digits stay within int range, at most 999999999.
                data.Freq = Convert.ToInt32(p4);
            } else { return PutError(string.Format("p4 must be a Number")); }
            if (UTL.IsDecString(p1)) {
                data.Sub = Convert.ToInt32(p1);
            } else return null;

            if (UTL.IsDecString(p3)) {
                data.Type = Convert.ToInt32(p3);
            } else return null;
            return data;
        }
        return null;
    }
    public static byte[] CreateVal(int sub, int type, int freq) {
        // Example: sub 0, type 1, freq 14074000 gives "FD001014074000;". The freq value is
        // zero-padded to nine digits but is not reduced.
        string s = string.Format("FD{0:0}0{1:0}{2:000000000};", sub % 10, type % 10, freq);
        return Encoding.ASCII.GetBytes(s);
    }
    public static byte[] CreateRead(int sub, int type) {
        string s = string.Format("FD{0:0}0{1:0};", sub % 10, type % 10);
        return Encoding.ASCII.GetBytes(s);
    }
    public CatDataFreqData():base(CMD.Unknown) {
    }
}
