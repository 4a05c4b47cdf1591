/*
 * Parses a 25-character MR memory reply into channel, frequency, clarifier, mode, function, tone
 * and repeater fields. It builds MR read commands either from a number or from three-character
 * text. CreateWite_TEST rebuilds an MW command from the same fields, in the column order the
 * parser reads. A static slot lets one object be stored and fetched through ChangeMemory_TEST and
 * GetMemory_TEST. Failed checks print an error and return null, except a bad mode character, which
 * returns null silently.
 */
using System;
using System.Text;

internal class CatDataMemoryRead : CatData {
    public string Channel;
    public int Freq;
    public int ClarOffset;
    public bool RxClarOn;
    public bool TxClarOn;
    public int Mode;
    public int Function;
    public int Signaling;
    public int RptShift;

    static CatDataMemoryRead PutError(string s) {
        Console.WriteLine("ERR: {0}",s);
        return null;
    }
    /// <summary>
    /// MR のパース
    /// </summary>
    /// <param name="s"></param>
    public static CatDataMemoryRead TryParse(string s) {
        if (s.Length == 25) {
            string p1 = s.Substring(0, 3);  // チャンネル
            string p2 = s.Substring(3, 9);  // 000000030-470000000
            string p3 = s.Substring(12,5); // -9999 - +9999
            string p4 = s.Substring(17,1); // Rx Clr 0/1
            string p5 = s.Substring(18,1); // Tx Clr 0/1
            string p6 = s.Substring(19,1); // Mode
            string p7 = s.Substring(20,1); // Function
            string p8 = s.Substring(21,1); // CTCSS 0-1
            string p9 = s.Substring(22,2); // CTCSS Tone 00-49
            string p10 = s.Substring(24,1); // Rpt 0-2

            // Every slice is printed once the length check passes, so replies that later fail a
            // check are still logged.
            System.Console.WriteLine("{0} P1={1} P2={2} P3={3} P4={4} P5={5} P6={6} P7={7} P8={8} P9={9} P10={10}","MR",p1,p2,p3,p4,p5,p6,p7,p8,p9,p10);
 
            CatDataMemoryRead data = new CatDataMemoryRead() { Cmd = CMD.MR };
            // Channel keeps the raw three characters without any check.
            data.Channel = p1;
            // p2
            if (UTL.IsDecString(p2)) {
                data.Freq = Convert.ToInt32(p2);
            } else { return PutError(string.Format("P2 must be a Number")); }

            // p3 
            if (p3[0] == '-' || p3[0] == '+') {
                if (UTL.IsDecString(p3.Substring(1))) {
                    // A sign plus four digits, so "-0060" gives ClarOffset -60.
                    data.ClarOffset = Convert.ToInt32(p3);
                } else { return PutError(string.Format("P3 must be a -+Number")); }
            } else { return PutError(string.Format("P3[0] must be - or +")); }
            // p4 Rx Clar
            if (p4 == "0" || p4 == "1") {
                data.RxClarOn = (p4 == "1") ? true : false;
            } else { return PutError(string.Format("P4 must be 0 or 1")); }
            // p5 Tx Clar
            if (p5 == "0" || p5 == "1") {
                data.TxClarOn = (p5 == "1") ? true : false;
            } else { return PutError(string.Format("P5 must be 0 or 1")); }

            // p6 Mode 
            switch (p6[0]) {
                case '1': data.Mode = 1; break;
                case '2': data.Mode = 2; break;
                case '3': data.Mode = 3; break;
                case '4': data.Mode = 4; break;
                case '5': data.Mode = 5; break;
                case '6': data.Mode = 6; break;
                case '7': data.Mode = 7; break;
                case '8': data.Mode = 8; break;
                case '9': data.Mode = 9; break;
                case 'A': data.Mode = 10; break;
                case 'B': data.Mode = 11; break;
                case 'C': data.Mode = 12; break;
                case 'D': data.Mode = 13; break;
                case 'E': data.Mode = 14; break;
                case 'F': data.Mode = 15; break;
                default: return null; 
            }
            // p7 Function (RX Only)
            if (UTL.IsDecString(p7)) {
                data.Function = Convert.ToInt32(p7);
            } else { return PutError(string.Format("p7 must be a Number")); }
            // p8 Tone Only
            if (UTL.IsDecString(p8)) {
                // Signaling is taken from p8 alone, and the two p9 characters are not stored.
                data.Signaling = Convert.ToInt32(p8);
            } else { return PutError(string.Format("P8 must be a Number")); }
            // p10 Rpt Only
            if (UTL.IsDecString(p10)) {
                data.RptShift = Convert.ToInt32(p10);
            } else { return PutError(string.Format("P10 must be a Number")); }
            return data;
        }
        return PutError(string.Format("Length must be 25")); ;
    }
    public static byte[] CreateRead(int number) {
        // ""MR001;"
        string s = string.Format("MR{0:000};",number%1000);
        return Encoding.ASCII.GetBytes(s);
    }
    public static byte[] CreateRead(string numberD3) {
        // ""MR001;"
        string s = string.Format("MR{0};",numberD3);
        return Encoding.ASCII.GetBytes(s);
    }
    public byte[] CreateWite_TEST() {
        // Channel must hold at least three characters, and it is null on a freshly constructed
        // object.
        string p1 = Channel.Substring(0,3);  // WWW チャンネル
        string p2 = Freq.ToString("D9");     // FFFFFFFFF 000000030-470000000
        // Forces a sign and four digits, matching the five-character p3 slice the parser reads.
        string p3 = ClarOffset.ToString("+0000;-0000;+0000");    // +-OOOO -9999 - +9999
        string p4 = RxClarOn ? "1" : "0"; // Rx Clr R
        string p5 = TxClarOn ? "1" : "0"; // Tx Clr T
        // Writes an uppercase hex digit, the inverse of the parser's mode switch, so 10 gives "A".
        string p6 = Mode.ToString("X1");    // Mode N
        string p7 = "0"; // Function F        : Not use
        // Signaling is written with plain ToString, while p7 is always "0" and p9 is always "00".
        string p8 = Signaling.ToString();  // Signaling CTCSS CC
        string p9 = "00";  // Not use CT
        string p10 = RptShift.ToString();  // Rpt R

        // wwwffffffffff+-oooortfcrr
        // "MW078145000000-060001000;"
        string s = "MW" + p1 + p2 + p3 + p4 + p5 + p6 + p7 + p8 + p9 + p10+";";
        System.Console.WriteLine(s);
        return Encoding.ASCII.GetBytes(s);
    }
    /// <summary>
    /// Shared across all instances; it holds whatever ChangeMemory_TEST last stored and is null
    /// until then.
    /// </summary>
    public static CatDataMemoryRead cat_test;
    public static void ChangeMemory_TEST(CatDataMemoryRead cat) { cat_test = cat; }
    public static CatDataMemoryRead GetMemory_TEST(){ return cat_test;} 

    public CatDataMemoryRead():base(CMD.Unknown) { }
}
