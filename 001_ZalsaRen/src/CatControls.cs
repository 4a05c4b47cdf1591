/*
 * Builds and parses the ASCII command strings for radio settings. Most classes pair a static
 * TryParse with CreateRead/CreateVal builders. TryParse turns a reply's field string into a typed
 * object with its Cmd set, or returns null when the length or characters don't fit. The builders
 * format a query or set command ending in ';' and return its ASCII bytes. Values are packed as
 * fixed-width decimal digits (hex for the RI reader) and split back with integer division and
 * modulo. Extended settings go through CatDataEx: its TryParse separates a six-digit id from a
 * payload, and Id_Parse picks the subclass whose EXID matches under the shared static IdIndex,
 * which must be set before building or dispatching.
 */
using System;
using System.Net.Sockets;
using System.Text;
using ZalsaRen;

//
// IC-705 CLASS
//
class CatDataRadioInformation : CatData
{
    /// <summary>
    /// Upper hex digit of the two-character field; On receives the lower one.
    /// </summary>
    public int Indi;
    public int On;

    //文字列解析
    public static CatDataRadioInformation TryParse(String s)
    {
        //RIコマンドかどうか
        if (s.Length == 2 && UTL.IsHexString(s))
        {
            // Parsing as hex lets either character be 0-9 or A-F. For "2A" the value is 42, so
            // Indi becomes 2 (42 >> 4) and On becomes 10 (42 & 0x0F).
            int a = Int32.Parse(s, System.Globalization.NumberStyles.HexNumber);
            // The object initializer runs after the constructor, so Cmd ends up RI even though the
            // constructor passes CMD.Unknown; every TryParse in this file relies on the same
            // ordering.
            return new CatDataRadioInformation { Cmd = CMD.RI, Indi = (a >> 4), On = a & 0x0F };
        }

        //解析失敗
        return null;
    }

    public static byte[] CreateRead(int indi)
    {
        // {0:X1} writes indi as at least one uppercase hex digit, so indi 10 gives "RIA;" and indi
        // 3 gives "RI3;"; values above 15 take more than one digit.
        string cmdString = string.Format("RI{0:X1};", indi);
        return System.Text.Encoding.ASCII.GetBytes(cmdString);
    }

    public CatDataRadioInformation() : base(CMD.Unknown)
    {
    }
}

class CatDataRadioInformationV2 : CatData
{
    /// <summary>
    /// Each of these fields receives one decimal digit of the eight-digit reply, picked by a modulo
    /// that drops the digits to its left and a division that drops those to its right.
    /// </summary>
    public int Hi_SWR;
    public int REC_PLAY;
    public int TX_RX;
    public int Tune;
    public int Scan_Stat;
    public int Busy;

    //文字列解析
    //[Hi SWR][REC PLAY][TX RX][Tune/Scan/Split][Scan state][Busy]
    //2桁毎に区切ると、INDICACON = Hi_Swr REC_PLAY TX_RX On_2digit Stat_2digit
    public static CatDataRadioInformationV2 TryParse(String s)
    {
        //文字が一致する場合
        if (s.Length == 8 && UTL.IsDecString(s))
        {
            // Tracing "01203456" gives i = 1203456: Hi_SWR = 203456... no, (1203456 % 10000000) /
            // 1000000 = 1, REC_PLAY = 2, TX_RX = 0, Tune = 4, Scan_Stat = 5, Busy = 6. The first
            // digit and the fifth digit ('3' here) are not stored in any field.
            int i = System.Convert.ToInt32(s);
            return new CatDataRadioInformationV2
            {
                Cmd = CMD.RI_V2,
                Hi_SWR      = (i%10000000)/1000000,
                REC_PLAY    = (i%1000000)/100000,
                TX_RX       = (i%100000)/10000,
                Tune        = (i%1000)/100,
                Scan_Stat   = (i%100)/10,
                Busy        = (i%10)
            };
        }

        //解析失敗
        return null;
    }

    public static byte[] CreateRead(int indi)
    {
        // Builds the same "RI" query as CatDataRadioInformation.CreateRead; only the reply layout
        // the two classes parse differs.
        string cmdString = string.Format("RI{0:X1};", indi);
        return System.Text.Encoding.ASCII.GetBytes(cmdString);
    }

    public CatDataRadioInformationV2() : base(CMD.Unknown)
    {
    }
}

class CatDataRptOffset : CatData
{
    //IC-705ではメインサブは使用不可だがSO5で操作するため、SガM交互で呼び出す。
    //メインサブ
    public int Sub;
    //ON値
    public int Shift;

    public static CatDataRptOffset TryParse(String s)
    {
        //文字が一致する場合
        if (s.Length == 2 && UTL.IsDecString(s))
        {
            int i = System.Convert.ToInt32(s);
            // A two-digit field splits into tens and units: "12" gives Sub 1 and Shift 2.
            return new CatDataRptOffset { Cmd = CMD.OS, Sub = i / 10, Shift=i %10 };
        }
        //解析失敗
        return null;
    }

    public static byte[] CreateVal(int sub, int shift)
    {
        // Each argument is reduced modulo 10 so it fills exactly one digit place; CreateVal(1, 2)
        // gives "OS12;", the same layout TryParse splits.
        string cmdString = string.Format("OS{0:0}{1:0};", sub%10, shift%10);
        return System.Text.Encoding.ASCII.GetBytes(cmdString);
    }

    public static byte[] CreateRead(int sub)
    {
        // A read carries only the sub digit, e.g. "OS1;", which corresponds to the first digit
        // TryParse reads into Sub.
        string cmdString = string.Format("OS{0:0};", sub%10);
        return System.Text.Encoding.ASCII.GetBytes(cmdString);
    }

    public CatDataRptOffset() : base(CMD.Unknown)
    {
    }
}

class CatDataCTCSS : CatData
{
    //IC-705ではメインサブは使用不可だがSO5で操作するため、SガM交互で呼び出す。
    //メインサブ
    public int Sub;
    //ON値
    public int CTCSS;

    public static CatDataCTCSS TryParse(String s)
    {
        //文字が一致する場合
        if (s.Length == 2 && UTL.IsDecString(s))
        {
            int i = System.Convert.ToInt32(s);
            // Same tens/units split as the offset reply: "01" gives Sub 0 and CTCSS 1.
            return new CatDataCTCSS { Cmd = CMD.CT, Sub = i/10, CTCSS = i%10 };
        }
        //解析失敗
        return null;
    }

    public static byte[] CreateVal(int sub, int ctcss)
    {
        // CreateVal(0, 1) yields "CT01;", the mirror of TryParse.
        string cmdString = string.Format("CT{0:0}{1:0};", sub%10, ctcss%10);
        return System.Text.Encoding.ASCII.GetBytes(cmdString);
    }

    public static byte[] CreateRead(int sub)
    {
        string cmdString = string.Format("CT{0:0};", sub%10);
        return System.Text.Encoding.ASCII.GetBytes(cmdString);
    }

    public CatDataCTCSS() : base(CMD.Unknown)
    {
    }
}

class CatDataCTCSS_Number : CatData
{
    //IC-705ではメインサブは使用不可だがSO5で操作するため、SガM交互で呼び出す。
    //メインサブ
    public int Sub;
    public int Mode;
    /// <summary>
    /// Three-digit index taken from the last three places of the reply, so it ranges 0 to 999.
    /// </summary>
    public int Freq_index;

    public static CatDataCTCSS_Number TryParse(String s)
    {
        //文字が一致する場合
        if (s.Length == 5 && UTL.IsDecString(s))
        {
            int i = System.Convert.ToInt32(s);
            // Five digits split as one sub digit, one mode digit and a three-digit index: "10067"
            // gives Sub 1, Mode 0 and Freq_index 67.
            return new CatDataCTCSS_Number { Cmd = CMD.CN, Sub = i / 10000 , Mode = (i/1000)%10, Freq_index = i%1000 };
        }
        //解析失敗
        return null;
    }

    public static byte[] CreateVal(int sub, int mode, int val)
    {
        // {2:000} pads the index to three places, so CreateVal(1, 0, 67) produces "CN10067;", the
        // layout TryParse reads back.
        string cmdString = string.Format("CN{0:0}{1:0}{2:000};", sub%10, mode%10, val%1000);
        return System.Text.Encoding.ASCII.GetBytes(cmdString);
    }

    public static byte[] CreateRead(int sub, int mode)
    {
        // The read sends sub and mode only; TryParse expects the reply to add the three index
        // digits.
        string cmdString = string.Format("CN{0:0}{1:0};", sub%10, mode%10);
        return System.Text.Encoding.ASCII.GetBytes(cmdString);
    }

    public CatDataCTCSS_Number() : base(CMD.Unknown)
    {
    }
}

class CatDataKeyPitch : CatData
{
    /// <summary>
    /// Holds the raw two-digit number from the reply; no conversion to a pitch value happens in
    /// this class.
    /// </summary>
    public int index_300_1050_10step;
    public static CatDataKeyPitch TryParse(String s)
    {
        //文字が一致する場合
        if (s.Length == 2 && UTL.IsDecString(s))
        {
            int index_300_1050_10step = System.Convert.ToInt32(s);
            return new CatDataKeyPitch { Cmd = CMD.KP, index_300_1050_10step = index_300_1050_10step };
        }
        //解析失敗
        return null;
    }

    public static byte[] CreateVal(int val)
    {
        // val % 100 keeps two digits and {0:00} zero-pads them, so 5 becomes "KP05;" and 105 also
        // becomes "KP05;".
        string cmdString = string.Format("KP{0:00};", val%100);
        return System.Text.Encoding.ASCII.GetBytes(cmdString);
    }

    public static byte[] CreateRead()
    {
        // No parameter: the query is the bare command, and TryParse expects a two-digit answer.
        string cmdString = string.Format("KP;");
        return System.Text.Encoding.ASCII.GetBytes(cmdString);
    }

    public CatDataKeyPitch() : base(CMD.Unknown)
    {
    }
}

class CatDataKeySpeed : CatData
{
    public int speed_wpm;
    public static CatDataKeySpeed TryParse(String s)
    {
        //文字が一致する場合
        if (s.Length == 3 && UTL.IsDecString(s))
        {
            // The three-digit field is taken whole, so "025" gives 25.
            int speed_wpm = System.Convert.ToInt32(s);
            return new CatDataKeySpeed { Cmd = CMD.KS, speed_wpm = speed_wpm };
        }
        //解析失敗
        return null;
    }

    public static byte[] CreateVal(int val)
    {
        // Zero-padded to three places, so 25 becomes "KS025;".
        string cmdString = string.Format("KS{0:000};", val % 1000);
        return System.Text.Encoding.ASCII.GetBytes(cmdString);
    }

    public static byte[] CreateRead()
    {
        string cmdString = string.Format("KS;");
        return System.Text.Encoding.ASCII.GetBytes(cmdString);
    }

    public CatDataKeySpeed() : base(CMD.Unknown)
    {
    }
}

class CatDataAmcOut : CatData
{
    public int Level;
    public static CatDataAmcOut TryParse(String s)
    {
        //文字が一致する場合
        if (s.Length == 3 && UTL.IsDecString(s))
        {
            // AO, PL and PC share this shape: a three-digit field parsed whole, "050" giving 50.
            int i = System.Convert.ToInt32(s);
            return new CatDataAmcOut { Cmd = CMD.AO, Level = i };
        }
        //解析失敗
        return null;
    }

    public static byte[] CreateVal(int level)
    {
        // level % 1000 keeps the value within the three digits TryParse accepts back; 50 becomes
        // "AO050;".
        string cmdString = string.Format("AO{0:000};", level % 1000);
        return System.Text.Encoding.ASCII.GetBytes(cmdString);
    }

    public static byte[] CreateRead()
    {
        string cmdString = string.Format("AO;");
        return System.Text.Encoding.ASCII.GetBytes(cmdString);
    }

    public CatDataAmcOut() : base(CMD.Unknown)
    {
    }
}

class CatDataProcLevel : CatData
{
    public int Level;
    public static CatDataProcLevel TryParse(String s)
    {
        //文字が一致する場合
        if (s.Length == 3 && UTL.IsDecString(s))
        {
            int i = System.Convert.ToInt32(s);
            return new CatDataProcLevel { Cmd = CMD.PL, Level = i };
        }
        //解析失敗
        return null;
    }

    public static byte[] CreateVal(int level)
    {
        // Same three-digit layout as AO: 7 becomes "PL007;".
        string cmdString = string.Format("PL{0:000};", level % 1000);
        return System.Text.Encoding.ASCII.GetBytes(cmdString);
    }

    public static byte[] CreateRead()
    {
        string cmdString = string.Format("PL;");
        return System.Text.Encoding.ASCII.GetBytes(cmdString);
    }

    public CatDataProcLevel() : base(CMD.Unknown)
    {
    }
}

class CatDataZeroIn : CatData
{
    public static byte[] CreateVal(int sub)
    {
        // This class has only this builder and no TryParse; sub 1 gives "ZI1;".
        string cmdString = string.Format("ZI{0:0};", sub%10);
        return System.Text.Encoding.ASCII.GetBytes(cmdString);
    }

    public CatDataZeroIn() : base(CMD.Unknown)
    {
    }
}

class CatDataReadMeter : CatData
{
    /// <summary>
    /// Meter is the leading digit of the seven-digit reply, and Value0 and Value1 are the two
    /// three-digit groups after it.
    /// </summary>
    public int Meter;
    public int Value0;
    public int Value1;

    public static CatDataReadMeter TryParse(String s)
    {
        //文字が一致する場合
        if (s.Length == 7 && UTL.IsDecString(s))
        {
            //[メータ種別][S][SWR][ALC][ALC-Hi][COMP][サスペンドレベル][VD][ID]
            int i = System.Convert.ToInt32(s);
            // Tracing "1012345": Meter = (1012345 / 1000000) % 10 = 1, Value0 = (1012345 / 1000) %
            // 1000 = 12, Value1 = 1012345 % 1000 = 345.
            return new CatDataReadMeter { Cmd = CMD.RM, Meter = (i / 1000000)%10, Value0 = (i / 1000) % 1000, Value1 = i % 1000 };
        }
        //解析失敗
        return null;
    }

    public static byte[] CreateRead(int meter)
    {
        // The meter digit is the only argument, e.g. "RM1;"; TryParse reads the first digit of the
        // reply into Meter.
        string cmdString = string.Format("RM{0:0};", meter%10);
        return System.Text.Encoding.ASCII.GetBytes(cmdString);
    }

    public CatDataReadMeter() : base(CMD.Unknown)
    {
    }
}

class CatDataPowerControl : CatData
{
    public int Power;
    public static CatDataPowerControl TryParse(String s)
    {
        //文字が一致する場合
        if (s.Length == 3 && UTL.IsDecString(s))
        {
            int power = System.Convert.ToInt32(s);
            // The whole three-digit field is the power value: "010" gives 10.
            return new CatDataPowerControl { Cmd = CMD.PC, Power = power };
        }
        //解析失敗
        return null;
    }

    public static byte[] CreateVal(int power)
    {
        // power % 1000 is zero-padded to three places, so 10 becomes "PC010;".
        string cmdString = string.Format("PC{0:000};", power % 1000);
        return System.Text.Encoding.ASCII.GetBytes(cmdString);
    }

    public static byte[] CreateRead()
    {
        string cmdString = string.Format("PC;");
        return System.Text.Encoding.ASCII.GetBytes(cmdString);
    }

    public CatDataPowerControl() : base(CMD.Unknown)
    {
    }
}

class CatDataNL : CatData
{
    public int Level;
    public static CatDataNL TryParse(String s)
    {
        //文字が一致する場合
        if (s.Length == 4 && UTL.IsDecString(s))
        {
            int level = System.Convert.ToInt32(s);
            // The four-digit field's leading digit is discarded by level % 1000: "0123" gives
            // Level 123. This matches the fixed "0" that CreateVal writes before the three-digit
            // level.
            return new CatDataNL { Cmd = CMD.NL, Level = level%1000 };
        }
        //解析失敗
        return null;
    }

    public static byte[] CreateVal(int level)
    {
        // CreateVal(123) gives "NL0123;", the four-digit layout TryParse expects.
        string cmdString = string.Format("NL0{0:000};", level % 1000);
        return System.Text.Encoding.ASCII.GetBytes(cmdString);
    }

    public static byte[] CreateRead()
    {
        // The read also carries the fixed leading 0.
        string cmdString = string.Format("NL0;");
        return System.Text.Encoding.ASCII.GetBytes(cmdString);
    }

    public CatDataNL() : base(CMD.Unknown)
    {
    }
}

class CatDataRL : CatData
{
    public int Sub;
    public int Level;
    public static CatDataRL TryParse(String s)
    {
        //文字が一致する場合
        if (s.Length == 3 && UTL.IsDecString(s))
        {
            int i = System.Convert.ToInt32(s);
            // Three digits: one sub digit, then two level digits, so "105" gives Sub 1 and Level
            // 5.
            return new CatDataRL { Cmd = CMD.RL, Sub = i/100, Level = i%100 };
        }
        //解析失敗
        return null;
    }

    public static byte[] CreateVal(int sub, int level)
    {
        // CreateVal(1, 5) yields "RL105;", the layout TryParse splits.
        string cmdString = string.Format("RL{0:0}{1:00};", sub%10, level%100);
        return System.Text.Encoding.ASCII.GetBytes(cmdString);
    }

    public static byte[] CreateRead(int sub)
    {
        string cmdString = string.Format("RL{0:0};", sub%10);
        return System.Text.Encoding.ASCII.GetBytes(cmdString);
    }

    public CatDataRL() : base(CMD.Unknown)
    {
    }
}

//
//拡張読み書き用
//
class CatDataEx : CatData
{
    /// <summary>
    /// Shared by every extended-setting subclass through its EXID property. The values 1, 2 and 3
    /// pick EXID1, EXID2 and EXID3; any other value falls back to EXID1. Changing it alters every
    /// later CreateRead, CreateVal and Id_Parse comparison at once, so it has to be set before
    /// commands are built or replies dispatched.
    /// </summary>
    public static int IdIndex = 1;

    /// <summary>
    /// id_num is the whole six-digit id; id_a, id_b and id_c are its three two-digit pairs.
    /// </summary>
    public int id_num;
    public int id_a;
    public int id_b;
    public int id_c;
    /// <summary>
    /// Text after the six id digits, possibly empty; the subclass parsers check its length and
    /// characters themselves.
    /// </summary>
    public string payload;
    public static CatDataEx TryParse(String s)
    {
        //文字が一致する場合
        if (s.Length >= 6)
        {
            // Only the first six characters must be digits; the rest is kept unchecked as payload.
            string s_num = s.Substring(0, 6);

            //後が数字で構成されているかどうか
            if (UTL.IsDecString(s_num))
            {
                // Tracing "0123457": id_num is 12345, id_a is 1, id_b is 23, id_c is 45 and
                // payload is "7". A string of exactly six digits leaves payload as "", which every
                // subclass parser here rejects by its length check.
                int i = System.Convert.ToInt32(s_num);

                return new CatDataEx
                {
                    Cmd = CMD.EX,
                    id_num = i,
                    id_a = i / 10000,
                    id_b = (i / 100) % 100,
                    id_c = i % 100,
                    payload = s.Substring(6)
                };
            }
        }
        //解析失敗
        return null;
    }

    public static byte[] CreateVal(int num, string payload)
    {
        // num % 1000000 is padded to six digits, then payload is appended unchanged:
        // CreateVal(12345, "7") gives "EX0123457;".
        string cmdString = string.Format("EX{0:000000}{1};", num%1000000, payload);
        return System.Text.Encoding.ASCII.GetBytes(cmdString);
    }

    public static byte[] CreateVal(int a, int b, int c, string payload)
    {
        // Builds the id from three zero-padded pairs: CreateVal(1, 23, 45, "7") also gives
        // "EX0123457;", so either overload addresses the same setting.
        string cmdString = string.Format("EX{0:00}{1:00}{2:00}{3};", a % 100, b % 100, c % 100, payload);
        return System.Text.Encoding.ASCII.GetBytes(cmdString);
    }

    public static byte[] CreateRead(int num)
    {
        // A read is the six-digit id with no payload: CreateRead(12345) gives "EX012345;".
        string cmdString = string.Format("EX{0:000000};", num % 1000000);
        return System.Text.Encoding.ASCII.GetBytes(cmdString);
    }

    public static byte[] CreateRead(int a, int b, int c)
    {
        // Pair form of the read: CreateRead(1, 23, 45) gives the same "EX012345;".
        string cmdString = string.Format("EX{0:00}{1:00}{2:00};", a % 100, b % 100, c % 100);
        return System.Text.Encoding.ASCII.GetBytes(cmdString);
    }

    //値のコピー
    public void Export( CatDataEx ex_base )
    {
        // Copies every field the base parser filled into a subclass instance, so the typed result
        // still carries Cmd (EX) and the id fields alongside its own value, replacing the
        // CMD.Unknown set by its constructor.
        ex_base.Cmd = this.Cmd;
        ex_base.id_num = this.id_num;
        ex_base.id_a = this.id_a;
        ex_base.id_b = this.id_b;
        ex_base.id_c = this.id_c;
        ex_base.payload = this.payload;
    }

    /// <summary>
    /// Compares id_num with each subclass's EXID for the current IdIndex, in this fixed order, and
    /// returns the first match's parse result. Null comes back both when no EXID matches and when
    /// the matching subclass rejects the payload. payload must be non-null, as TryParse leaves it.
    /// Ids need only be distinct within one IdIndex: 30301 is PROC_TYPE's under index 1 but
    /// AMC_RELEASE_TIME's under indexes 2 and 3.
    /// </summary>
    public CatDataEx Id_Parse()
    {
        if (this.id_num == CatDataEx_NB_WIDTH.EXID)
        {
            return CatDataEx_NB_WIDTH.TryParse(this);
        }

        if (this.id_num == CatDataEx_NB_REJECTION.EXID)
        {
            return CatDataEx_NB_REJECTION.TryParse(this);
        }

        if (this.id_num == CatDataEx_IF_NOTCH_WIDTH.EXID)
        {
            return CatDataEx_IF_NOTCH_WIDTH.TryParse(this);
        }

        if (this.id_num == CatDataEx_COUNTOUR_LEVEL.EXID)
        {
            return CatDataEx_COUNTOUR_LEVEL.TryParse(this);
        }

        if (this.id_num == CatDataEx_COUNTOUR_WIDTH.EXID)
        {
            return CatDataEx_COUNTOUR_WIDTH.TryParse(this);
        }

        if (this.id_num == CatDataEx_APF_WIDTH.EXID)
        {
            return CatDataEx_APF_WIDTH.TryParse(this);
        }

        if (this.id_num == CatDataEx_PROC_TYPE.EXID)
        {
            return CatDataEx_PROC_TYPE.TryParse(this);
        }

        if (this.id_num == CatDataEx_AMC_RELEASE_TIME.EXID)
        {
            return CatDataEx_AMC_RELEASE_TIME.TryParse(this);
        }

        if (this.id_num == CatDataEx_QUICK_SPLIT_INPUT.EXID)
        {
            return CatDataEx_QUICK_SPLIT_INPUT.TryParse(this);
        }

        if (this.id_num == CatDataEx_QUICK_SPLIT_FREQ.EXID)
        {
            return CatDataEx_QUICK_SPLIT_FREQ.TryParse(this);
        }

        if (this.id_num == CatDataEx_PSK_TONE.EXID)
        {
            return CatDataEx_PSK_TONE.TryParse(this);
        }

        if (this.id_num == CatDataEx_DATA_SHIFT_SSB.EXID)
        {
            return CatDataEx_DATA_SHIFT_SSB.TryParse(this);
        }

        if (this.id_num == CatDataEx_MARK_FREQUENCY.EXID)
        {
            return CatDataEx_MARK_FREQUENCY.TryParse(this);
        }

        if (this.id_num == CatDataEx_SHIFT_FREQUENCY.EXID)
        {
            return CatDataEx_SHIFT_FREQUENCY.TryParse(this);
        }

        if (this.id_num == CatDataEx_SSB_TX_BPF_SEL.EXID)
        {
            return CatDataEx_SSB_TX_BPF_SEL.TryParse(this);
        }

        if (this.id_num == CatDataEx_AM_TX_BPF_SEL.EXID)
        {
            return CatDataEx_AM_TX_BPF_SEL.TryParse(this);
        }

        if (this.id_num == CatDataEx_PSK_DATA_TX_BPF_SEL.EXID)
        {
            return CatDataEx_PSK_DATA_TX_BPF_SEL.TryParse(this);
        }

        // Reached when id_num equals none of the EXID values for the current IdIndex.
        return null;
    }

    public CatDataEx() : base(CMD.Unknown)
    {
    }
}
class CatDataEx_PSK_TONE : CatDataEx
{
    //00000040-00000042 SP0000000 0 00020234 0 PSKトーン周波数
    const int EXID1 = 10404;
    const int EXID2 = 10407;
    const int EXID3 = 10419;

    /// <summary>
    /// Every subclass uses this selector pattern. CreateRead, CreateVal and Id_Parse all read the
    /// id through it, so they use the same id at any given moment.
    /// </summary>
    public static int EXID { get { switch (CatDataEx.IdIndex) { case 1: return EXID1; case 2: return EXID2; case 3: return EXID3; default: return EXID1; } } }

    public int Tone_index;
    public static CatDataEx_PSK_TONE TryParse(CatDataEx src)
    {
        string s = src.payload;

        //文字が一致する場合
        if (s.Length == 1 && UTL.IsDecString(s))
        {
            int tone_index = System.Convert.ToInt32(s);
            // The subclass object is new and filled by Export from src; src itself is left
            // unchanged.
            var ret = new CatDataEx_PSK_TONE { Tone_index = tone_index };
            src.Export(ret);
            return ret;
        }
        //解析失敗
        return null;
    }

    public static byte[] CreateRead()
    {
        return CatDataEx.CreateRead(EXID);
    }

    public static byte[] CreateVal(int tone_index)
    {
        // tone_index % 10 formatted with {0:0} gives the single-digit payload TryParse accepts
        // back; 3 becomes "EX" + id + "3;".
        return CatDataEx.CreateVal(EXID, string.Format("{0:0}", tone_index%10));
    }
}

class CatDataEx_DATA_SHIFT_SSB : CatDataEx
{
    //00000041-00000043 SP0000000 0 00020234 1 DATA SSBシフト量
    const int EXID1 = 10405;
    const int EXID2 = 10408;
    const int EXID3 = 10420;

    public static int EXID { get { switch (CatDataEx.IdIndex) { case 1: return EXID1; case 2: return EXID2; case 3: return EXID3; default: return EXID1; } } }

    public int Shift;
    public static CatDataEx_DATA_SHIFT_SSB TryParse(CatDataEx src)
    {
        string s = src.payload;

        //文字が一致する場合
        if (s.Length == 4 && UTL.IsDecString(s))
        {
            // The four-digit payload is taken whole: "0050" gives 50.
            int shift = System.Convert.ToInt32(s);
            var ret = new CatDataEx_DATA_SHIFT_SSB { Shift = shift };
            src.Export(ret);
            return ret;
        }
        //解析失敗
        return null;
    }

    public static byte[] CreateRead()
    {
        return CatDataEx.CreateRead(EXID);
    }

    public static byte[] CreateVal(int shift)
    {
        // shift % 10000 with {0:0000}: 50 becomes the payload "0050", matching TryParse's length
        // check.
        return CatDataEx.CreateVal(EXID, string.Format("{0:0000}", shift%10000));
    }
}
class CatDataEx_MARK_FREQUENCY : CatDataEx
{
    //00000051-00000053 SP0000000 1 00020235 3 マークキー周波数
    const int EXID1 = 10513;
    /// <summary>
    /// EXID2 and EXID3 are equal, so IdIndex 2 and 3 address the same id for this setting.
    /// </summary>
    const int EXID2 = 10515;
    const int EXID3 = 10515;

    public static int EXID { get { switch (CatDataEx.IdIndex) { case 1: return EXID1; case 2: return EXID2; case 3: return EXID3; default: return EXID1; } } }

    public int Freq_index;
    public static CatDataEx_MARK_FREQUENCY TryParse(CatDataEx src)
    {
        string s = src.payload;

        //文字が一致する場合
        if (s.Length == 1 && UTL.IsDecString(s))
        {
            int freq_index = System.Convert.ToInt32(s);
            var ret = new CatDataEx_MARK_FREQUENCY { Freq_index = freq_index};
            src.Export(ret);
            return ret;
        }
        //解析失敗
        return null;
    }

    public static byte[] CreateRead()
    {
        return CatDataEx.CreateRead(EXID);
    }

    public static byte[] CreateVal(int freq_index)
    {
        // Single-digit payload, as TryParse requires.
        return CatDataEx.CreateVal(EXID, string.Format("{0:0}", freq_index%10));
    }
}

class CatDataEx_NB_WIDTH : CatDataEx
{
    //00003010-00003012 SP0000000 0 00010003 4 NB 幅
    //00003011-00003013 SP0000000 0 00010001 2 NB 幅
    //00003020-00003022 SP0000000 0 00010002 4 NB 幅
    const int EXID1 = 30104;
    const int EXID2 = 30101;
    const int EXID3 = 30203;

    /// <summary>
    /// IdIndex 3 gives 30203, which COUNTOUR_WIDTH uses only under indexes 1 and 2, so the ids stay
    /// distinct within each index.
    /// </summary>
    public static int EXID { get { switch (CatDataEx.IdIndex) { case 1: return EXID1; case 2: return EXID2; case 3: return EXID3; default: return EXID1; } } }

    public int Width_index;
    public static CatDataEx_NB_WIDTH TryParse(CatDataEx src)
    {
        string s = src.payload;

        //文字が一致する場合
        if (s.Length == 1 && UTL.IsDecString(s))
        {
            int width_index = System.Convert.ToInt32(s);
            var ret = new CatDataEx_NB_WIDTH { Width_index = width_index };
            src.Export(ret);
            return ret;
        }
        //解析失敗
        return null;
    }

    public static byte[] CreateRead()
    {
        return CatDataEx.CreateRead(EXID);
    }

    public static byte[] CreateVal(int width_index)
    {
        // {0} with % 10 gives one digit for arguments 0 to 9, matching TryParse's one-character
        // check.
        return CatDataEx.CreateVal(EXID, string.Format("{0}", width_index%10));
    }

}

class CatDataEx_NB_REJECTION : CatDataEx
{
    //00003011-00003013 SP0000000 0 00010001 3 NB 減衰レベル
    //00003012-00003014 SP0000000 0 00010003 5 NB 減衰レベル
    //00003021-00003023 SP0000000 0 00010002 3 NB 減衰レベル
    const int EXID1 = 30105;
    const int EXID2 = 30102;
    const int EXID3 = 30202;

    public static int EXID { get { switch (CatDataEx.IdIndex) { case 1: return EXID1; case 2: return EXID2; case 3: return EXID3; default: return EXID1; } } }

    public int Level_index;
    public static CatDataEx_NB_REJECTION TryParse(CatDataEx src)
    {
        string s = src.payload;

        //文字が一致する場合
        if (s.Length == 1 && UTL.IsDecString(s))
        {
            int level_index = System.Convert.ToInt32(s);
            var ret = new CatDataEx_NB_REJECTION { Level_index = level_index };
            src.Export(ret);
            return ret;
        }
        //解析失敗
        return null;
    }

    public static byte[] CreateRead()
    {
        return CatDataEx.CreateRead(EXID);
    }

    public static byte[] CreateVal(int level_index)
    {
        // Same single-digit payload as the NB width.
        return CatDataEx.CreateVal(EXID, string.Format("{0}", level_index%10));
    }
}

class CatDataEx_QUICK_SPLIT_INPUT : CatDataEx
{
    //00003015-00003017 SP0000000 0 00010003 5 QUICKスプリット入力
    //00003014-00003016 SP0000000 0 00010001 4 QUICKスプリット入力
    //00003020-00003022 SP0000000 0 00010002 6 QUICKスプリット入力
    const int EXID1 = 30116;
    const int EXID2 = 30113;
    const int EXID3 = 30115;

    public static int EXID { get { switch (CatDataEx.IdIndex) { case 1: return EXID1; case 2: return EXID2; case 3: return EXID3; default: return EXID1; } } }

    public int enable_index;
    public static CatDataEx_QUICK_SPLIT_INPUT TryParse(CatDataEx src)
    {
        string s = src.payload;

        //文字が一致する場合
        if (s.Length == 1 && UTL.IsDecString(s))
        {
            int enable_index = System.Convert.ToInt32(s);
            var ret = new CatDataEx_QUICK_SPLIT_INPUT { enable_index = enable_index };
            src.Export(ret);
            return ret;
        }
        //解析失敗
        return null;
    }

    public static byte[] CreateRead()
    {
        return CatDataEx.CreateRead(EXID);
    }

    public static byte[] CreateVal(int enable)
    {
        // One-digit payload; an argument of 1 becomes "1".
        return CatDataEx.CreateVal(EXID, string.Format("{0}", enable % 10) );
    }
}
class CatDataEx_QUICK_SPLIT_FREQ : CatDataEx
{
    //00003016-00003018 SP0000000 0 00010003 6 QUICKスプリット周波数
    //00003015-00003017 SP0000000 0 00010001 5 QUICKスプリット周波数
    //00003021-00003023 SP0000000 0 00010002 7 QUICKスプリット周波数
    const int EXID1 = 30117;
    const int EXID2 = 30114;
    const int EXID3 = 30116;

    public static int EXID { get { switch (CatDataEx.IdIndex) { case 1: return EXID1; case 2: return EXID2; case 3: return EXID3; default: return EXID1; } } }

    public int Freq;
    public static CatDataEx_QUICK_SPLIT_FREQ TryParse(CatDataEx src)
    {
        string s = src.payload;

        //文字が一致する場合
        if (s.Length == 3)
        {
            // The payload is a sign followed by two digits. The sign is checked here, and only the
            // remaining two characters go to IsDecString.
            char c = s[0];

            if (c == '-' || c == '+')
            {
                if (UTL.IsDecString(s.Substring(1)))
                {
                    // Convert.ToInt32 accepts the leading sign, so "+05" gives 5 and "-10" gives
                    // -10.
                    int freq = System.Convert.ToInt32(s);
                    var ret = new CatDataEx_QUICK_SPLIT_FREQ { Freq = freq };
                    src.Export(ret);
                    return ret;
                }
            }
        }
        //解析失敗
        return null;
    }

    public static byte[] CreateRead()
    {
        return CatDataEx.CreateRead(EXID);
    }

    public static byte[] CreateVal(int freq)
    {
        // The three-section format always writes a sign and two digits: 5 gives "+05", -10 gives
        // "-10" and 0 gives "+00". freq % 100 runs first, so -123 becomes -23 and then "-23".
        return CatDataEx.CreateVal(EXID, string.Format("{0:+00;-00;+00}", freq % 100));
    }
}
class CatDataEx_APF_WIDTH : CatDataEx
{
    //00003020-00003022 SP0000000 0 00010001 0 APF 通過帯域幅
    //00003020-00003022 SP0000000 0 00010002 0 APF 通過帯域幅
    //00003020-00003022 SP0000000 0 00010003 3 APF 通過帯域幅
    const int EXID1 = 30201;
    /// <summary>
    /// EXID1 and EXID2 are equal, so IdIndex 1 and 2 address the same id here.
    /// </summary>
    const int EXID2 = 30201;
    const int EXID3 = 30204;

    public static int EXID { get { switch (CatDataEx.IdIndex) { case 1: return EXID1; case 2: return EXID2; case 3: return EXID3; default: return EXID1; } } }

    public int Width;
    public static CatDataEx_APF_WIDTH TryParse(CatDataEx src)
    {
        string s = src.payload;

        //文字が一致する場合
        if (s.Length == 1 && UTL.IsDecString(s))
        {
            int width = System.Convert.ToInt32(s);
            var ret = new CatDataEx_APF_WIDTH { Width = width };
            src.Export(ret);
            return ret;
        }
        //解析失敗
        return null;
    }

    public static byte[] CreateRead()
    {
        return CatDataEx.CreateRead(EXID);
    }

    public static byte[] CreateVal(int width)
    {
        // One-digit payload: width % 10 formatted with {0}.
        return CatDataEx.CreateVal(EXID, string.Format("{0}", width%10));
    }
}
class CatDataEx_COUNTOUR_LEVEL : CatDataEx
{
    //00003021-00003023 SP0000000 0 00010001 1 コンター 値
    //00003021-00003023 SP0000000 0 00010002 1 コンター 値
    //00003025-00003027 SP0000000 0 00010003 5 コンター 値 
    const int EXID1 = 30202;
    /// <summary>
    /// EXID1 and EXID2 are equal here as well.
    /// </summary>
    const int EXID2 = 30202;
    const int EXID3 = 30205;

    public static int EXID { get { switch (CatDataEx.IdIndex) { case 1: return EXID1; case 2: return EXID2; case 3: return EXID3; default: return EXID1; } } }

    public int Level;
    public static CatDataEx_COUNTOUR_LEVEL TryParse(CatDataEx src)
    {
        string s = src.payload;

        //文字が一致する場合
        if (s.Length == 3)
        {
            char c = s[0];

            if (c == '-' || c== '+')
            {
                if (UTL.IsDecString(s.Substring(1)))
                {
                    // Parsed like the quick-split frequency: "-03" gives -3 and "+12" gives 12.
                    int level = System.Convert.ToInt32(s);
                    var ret = new CatDataEx_COUNTOUR_LEVEL { Level = level };
                    src.Export(ret);
                    return ret;
                }
            }
        }
        //解析失敗
        return null;
    }

    public static byte[] CreateRead()
    {
        return CatDataEx.CreateRead(EXID);
    }

    public static byte[] CreateVal(int level)
    {
        // Same signed two-digit payload as the quick-split frequency: level 3 becomes "+03".
        return CatDataEx.CreateVal( EXID, string.Format("{0:+00;-00;+00}", level % 100));
    }
}
class CatDataEx_COUNTOUR_WIDTH : CatDataEx
{
    //00003022-00003024 SP0000000 0 00010001 2 コンター 幅
    //00003022-00003024 SP0000000 0 00010002 2 コンター 幅
    //00003026-00003028 SP0000000 0 00010003 6 コンター 幅 
    const int EXID1 = 30203;
    /// <summary>
    /// EXID1 and EXID2 are equal, so IdIndex 1 and 2 share this id.
    /// </summary>
    const int EXID2 = 30203;
    const int EXID3 = 30206;

    public static int EXID { get { switch (CatDataEx.IdIndex) { case 1: return EXID1; case 2: return EXID2; case 3: return EXID3; default: return EXID1; } } }

    public int Width;
    public static CatDataEx_COUNTOUR_WIDTH TryParse(CatDataEx src)
    {
        string s = src.payload;

        //文字が一致する場合
        if (s.Length == 2 && UTL.IsDecString(s))
        {
            // Two-digit payload taken whole: "07" gives 7.
            int width = System.Convert.ToInt32(s);
            var ret = new CatDataEx_COUNTOUR_WIDTH { Width = width };
            src.Export(ret);
            return ret;
        }
        //解析失敗
        return null;
    }

    public static byte[] CreateRead()
    {
        return CatDataEx.CreateRead(EXID);
    }

    public static byte[] CreateVal(int width)
    {
        // width % 100 with {0:00} pads back to two digits: 7 becomes "07".
        return CatDataEx.CreateVal(EXID, string.Format(      "{0:00}", width % 100  ) );
    }
}

class CatDataEx_IF_NOTCH_WIDTH : CatDataEx
{
    //00003023-00003025 SP0000000 0 00010001 3 IF ノッチ幅
    //00003023-00003025 SP0000000 0 00010002 3 IF ノッチ幅
    //00003026-00003028 SP0000000 0 00010003 6 IF ノッチ幅
    const int EXID1 = 30205;
    const int EXID2 = 30204;
    /// <summary>
    /// Under IdIndex 3 this equals APF_WIDTH's EXID1, but the two never compete because APF_WIDTH
    /// then uses 30204.
    /// </summary>
    const int EXID3 = 30201;

    public static int EXID { get { switch (CatDataEx.IdIndex) { case 1: return EXID1; case 2: return EXID2; case 3: return EXID3; default: return EXID1; } } }

    public int Mode;
    public static CatDataEx_IF_NOTCH_WIDTH TryParse(CatDataEx src)
    {
        string s = src.payload;

        //文字が一致する場合
        if (s.Length == 1 && UTL.IsDecString(s))
        {
            int mode = System.Convert.ToInt32(s);
            var ret = new CatDataEx_IF_NOTCH_WIDTH { Mode = mode };
            src.Export(ret);
            return ret;
        }
        //解析失敗
        return null;
    }

    public static byte[] CreateRead()
    {
        return CatDataEx.CreateRead(EXID);
    }

    public static byte[] CreateVal(int mode)
    {
        // One-digit payload from mode % 10.
        return CatDataEx.CreateVal(EXID, string.Format("{0}", mode % 10));
    }
}
class CatDataEx_PROC_TYPE : CatDataEx
{
    //00003030-00003032 SP0000000 0 00010001 0 メーター切り替え(SSB･AM受信時)
    //機種ごとに使い分け　メーター切り替え or speech_processor_type 0:FILTER_W  1:AMC 2:NR/PBT/APF
    const int EXID1 = 30301;
    const int EXID2 = -30301;
    const int EXID3 = -30301;

    public static int EXID { get { switch (CatDataEx.IdIndex) { case 1: return EXID1; case 2: return EXID2; case 3: return EXID3; default: return EXID1; } } }

    public int select_index;
    public static CatDataEx_PROC_TYPE TryParse(CatDataEx src)
    {
        string s = src.payload;

        //文字が一致する場合
        if (s.Length == 1 && UTL.IsDecString(s))
        {
            // One-digit selection value, passed through as read.
            int select_index = System.Convert.ToInt32(s);
            var ret = new CatDataEx_PROC_TYPE { select_index = select_index };
            src.Export(ret);
            return ret;
        }
        //解析失敗
        return null;
    }

    public static byte[] CreateRead()
    {
        return CatDataEx.CreateRead(EXID);
    }

    public static byte[] CreateVal(int select)
    {
        // select % 10 gives the one-digit payload TryParse accepts back.
        return CatDataEx.CreateVal(EXID, string.Format("{0}", select % 10));
    }

}

class CatDataEx_AMC_RELEASE_TIME : CatDataEx
{
    //00003031-00003033 SP0000000 0 00010001 1 AMCリリース時間
    //00003030-00003032 SP0000000 0 00010002 0 AMCリリース時間
    //00003030-00003032 SP0000000 0 00010003 0 AMCリリース時間
    const int EXID1 = 30302;
    /// <summary>
    /// EXID2 and EXID3 are equal; this value is PROC_TYPE's EXID1, which applies only under IdIndex
    /// 1, when this class uses 30302.
    /// </summary>
    const int EXID2 = 30301;
    const int EXID3 = 30301;

    public static int EXID { get { switch (CatDataEx.IdIndex) { case 1: return EXID1; case 2: return EXID2; case 3: return EXID3; default: return EXID1; } } }

    public int time_index;
    public static CatDataEx_AMC_RELEASE_TIME TryParse(CatDataEx src)
    {
        string s = src.payload;

        //文字が一致する場合
        if (s.Length == 1 && UTL.IsDecString(s))
        {
            // One-digit index taken whole.
            int time_index = System.Convert.ToInt32(s);
            var ret = new CatDataEx_AMC_RELEASE_TIME { time_index = time_index };
            src.Export(ret);
            return ret;
        }
        //解析失敗
        return null;
    }

    public static byte[] CreateRead()
    {
        return CatDataEx.CreateRead(EXID);
    }

    public static byte[] CreateVal(int time)
    {
        return CatDataEx.CreateVal(EXID, string.Format("{0}", time % 10));
    }
}
class CatDataEx_SHIFT_FREQUENCY : CatDataEx
{
    //00003022-00003024 SP0000000 0 00010003 4 シフトキー周波数
    //00003022-00003024 SP0000000 0 00010001 4 シフトキー周波数
    //00003022-00003024 SP0000000 0 00010002 4 シフトキー周波数
    const int EXID1 = 10514;
    /// <summary>
    /// EXID2 and EXID3 are equal, so IdIndex 2 and 3 share this id.
    /// </summary>
    const int EXID2 = 10516;
    const int EXID3 = 10516;

    public static int EXID { get { switch (CatDataEx.IdIndex) { case 1: return EXID1; case 2: return EXID2; case 3: return EXID3; default: return EXID1; } } }

    public int Freq_index;
    public static CatDataEx_SHIFT_FREQUENCY TryParse(CatDataEx src)
    {
        string s = src.payload;

        //文字が一致する場合
        if (s.Length == 1 && UTL.IsDecString(s))
        {
            // One-digit index, parsed the same way as the mark frequency.
            int freq_index = System.Convert.ToInt32(s);
            var ret = new CatDataEx_SHIFT_FREQUENCY { Freq_index = freq_index };
            src.Export(ret);
            return ret;
        }
        //解析失敗
        return null;
    }

    public static byte[] CreateRead()
    {
        return CatDataEx.CreateRead(EXID);
    }

    public static byte[] CreateVal(int freq_index)
    {
        // Mirrors TryParse: freq_index % 10 formatted as one digit.
        return CatDataEx.CreateVal(EXID, string.Format("{0:0}", freq_index%10));
    }
}
