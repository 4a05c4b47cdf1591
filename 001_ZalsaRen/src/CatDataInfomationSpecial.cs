/*
 * Parses 25-character replies that share one column layout across several commands. It keeps the
 * frequency, the clarifier offset and the RX/TX clarifier flags. It also builds set and query
 * commands whose prefix is the CMD name. Each failed check prints an error through PutError and
 * returns null.
 */
using System;
using System.Text;

internal class CatDataInfomationSpecial : CatData {
    public int Freq;
    public int ClarOffset;
    public bool RxClarOn;
    public bool TxClarOn;

    static CatDataInfomationSpecial PutError(string s) {
        Console.WriteLine("ERR: {0}",s);
        return null;
    }
    /// <summary>
    /// 25桁の応答のパース
    /// </summary>
    public  static CatDataInfomationSpecial TryParse(CMD cmd,string s) {
        if (s.Length == 25) {
            // Cmd comes from the caller, so one parser serves every command that uses this layout.
            CatDataInfomationSpecial data = new CatDataInfomationSpecial() { Cmd = cmd };
            // Only p2 through p5 are checked and stored. The other slices are cut but not kept.
            string p1 = s.Substring(0, 3);  // 01-99
            string p2 = s.Substring(3, 9);  // 000000030-470000000
            string p3 = s.Substring(12, 5); // -9999 - +9999
            string p4 = s.Substring(17, 1); // Rx Clr 0/1
            string p5 = s.Substring(18, 1); // Tx Clr 0/1
            string p6 = s.Substring(19, 1); // Mode
            string p7 = s.Substring(20, 1); // Not use
            string p8 = s.Substring(21, 1); // CTCSS 0-1
            string p9 = s.Substring(22, 2); // CTCSS Tone 00-49
            string p10 = s.Substring(24, 1); // Rpt 0-2
 
            // p2 周波数
            if (UTL.IsDecString(p2)) {
                data.Freq = Convert.ToInt32(p2);
            } else { return PutError(string.Format("P2 must be a Number")); }

            // p4 Rx Clar ON/OFF
            if (p4 == "0" || p4 == "1") {
                data.RxClarOn = (p4 == "1") ? true : false;
            } else {
                return PutError(string.Format("P4 must be 0 or 1"));
            }
            // p5 Tx Clar ON/OFF
            if (p5 == "0" || p5 == "1") {
                data.TxClarOn = (p5 == "1") ? true : false;
            } else {
                return PutError(string.Format("P5 must be 0 or 1"));
            }

            // p3 +9999 - -9999
            if (p3[0] == '-' || p3[0] == '+') {
                if(UTL.IsDecString(p3.Substring(1))){
                    data.ClarOffset = Convert.ToInt32(p3);
                    return data;
                }else{ return PutError(string.Format("P3 must be a -+Number")); }
            } else { return PutError(string.Format("P3[0] must be - or +")); }
        }
        // A wrong length also prints an error before returning null.
        return PutError(string.Format("Length must be 25")); ;
    }
    public  static byte[] CreateVal(CMD cmd,int freq, int clar) {
        // "{0}000000000;"
        string s = string.Format("{0}{1:000000000};",cmd.ToString(),freq);
        return Encoding.ASCII.GetBytes(s);
    }
    public  static byte[] CreateRead(CMD cmd) {
        // "{0};"
        string s = string.Format("{0};",cmd.ToString());
        return Encoding.ASCII.GetBytes(s);
    }
    public CatDataInfomationSpecial():base(CMD.Unknown) { }

}
