/*
 * Builds and parses the ASCII text of CAT protocol commands, each a command prefix, a fixed-width
 * parameter and a ';' terminator. The base class holds only the CMD tag. Each subclass covers one
 * command, with some of these three static members: TryParse turns a received parameter string
 * into a typed object, CreateVal builds a set message and CreateRead builds a read query. Numbers
 * are fitted into fixed-width fields with % and zero-padded format strings, so out-of-range values
 * wrap rather than widen the message. The one piece of shared state is
 * CatDataFreq.Sub_is_0_static, which changes which frequency command every later CreateVal call
 * emits.
 */
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Tags a parsed or created message with its command; subclasses add their decoded fields and keep
/// Cmd as the type's identity.
/// </summary>
class CatData
{
    /* CAT protocol commands. */
    public enum CMD
    {
        /// <summary>
        /// Unknown sits below the real commands, so any value from AB upward is a real command.
        /// </summary>
        Unknown = -1,
        /// <summary>
        /// AB is pinned to 0, so each following name takes the next integer in declaration order;
        /// inserting or reordering names shifts every later value.
        /// </summary>
        AB = 0,
        AC,
        AG,
        AI,
        AL,
        AM,
        AN,
        AV,
        AO,
        AS,
        BA,
        BC,
        BD,
        BG,
        BI,
        BM,
        BP,
        BS,
        BU,
        BY,
        CA,
        CF,
        CH,
        CM,
        CN,
        CO,
        CS,
        CT,
        DA,
        DN,
        DP,
        DS,
        DT,
        ED,
        EK,
        EM,
        EN,
        EU,
        EX,
        FA,
        FB,
        FD,
        FI,
        FO,
        FK,
        FR,
        FS,
        FT,
        GT,
        HR,
        HW,
        ID,
        IF,
        IS,
        KC,
        KM,
        KP,
        KR,
        KS,
        KY,
        LK,
        LM,
        MA,
        MB,
        MC,
        MD,
        MG,
        MK,
        ML,
        MR,
        MS,
        MT,
        MW,
        MX,
        NA,
        NB,
        NL,
        NR,
        OI,
        OS,
        PA,
        PB,
        PC,
        PE,
        PL,
        PR,
        PS,
        QI,
        QR,
        QS,
        RA,
        RC,
        RD,
        RF,
        RG,
        RI,
        RI_V2,
        RL,
        RM,
        RO,
        RS,
        RT,
        RU,
        SC,
        SD,
        SF,
        SH,
        SM,
        SQ,
        SS,
        ST,
        SV,
        SY,
        TS,
        TX,
        UL,
        UP,
        VD,
        VF,
        VG,
        VM,
        VS,
        VT,
        VX,
        XT,
        ZI,
        bin_E8,
        bin_E8_V2,
        SPM,
        SPr,
        JP,
        /// <summary>
        /// Always one past the last command, so the range 0 to MAX_CMD-1 covers every real command
        /// and can size per-command arrays.
        /// </summary>
        MAX_CMD
    }

    /// <summary>
    /// Stays Unknown unless a constructor argument or a TryParse initializer sets it.
    /// </summary>
    public CatData.CMD Cmd = CatData.CMD.Unknown;

    /// <summary>
    /// Subclasses without their own constructor reach this with the default and then set Cmd in an
    /// object initializer.
    /// </summary>
    public CatData(CatData.CMD c=CatData.CMD.Unknown)
    {
        this.Cmd = c;
    }

    /// <summary>
    /// Encodes the text as ASCII and hands it to the byte overload, so the checksum is taken over
    /// the ASCII bytes.
    /// </summary>
    public static byte[] CreBinDataBcc(string s)
    {
        return CreBinDataBcc(Encoding.ASCII.GetBytes(s));
    }
    /// <summary>
    /// Output is src, then a one-byte additive checksum, then ';', so it is always two bytes longer
    /// than the input; an empty input gives a zero checksum followed by ';'.
    /// </summary>
    public static byte[] CreBinDataBcc(byte[] src)
    {
        byte[] dst = new byte[src.Length + 2];
        src.CopyTo(dst, 0);
        byte sum = 0;
        for (int i=0; i<src.Length; i++)
        {
            // Byte addition wraps modulo 256; for "AB" the sum is 0x41 + 0x42 = 0x83.
            sum += src[i];
        }
        dst[src.Length] = sum;
        // The terminator goes after the checksum, so the checksum byte is never part of its own
        // sum.
        dst[src.Length+1] = (byte)';';
        return dst;
    }
    /// <summary>
    /// Treats the last byte as the checksum of all bytes before it, so the caller must pass the
    /// data plus checksum with any ';' already removed.
    /// </summary>
    public static bool IsValidBinDataBcc(byte[] src)
    {
        // A single byte cannot hold both data and checksum, so anything shorter than two bytes is
        // rejected.
        if (src.Length < 2) return false;
        byte sum = 0;
        for (int i = 0; i < src.Length-1; i++)
        {
            sum += src[i];
        }
        // The same wrapping byte sum as CreBinDataBcc, compared with the final byte.
        return sum == src[src.Length - 1];
    }

    /// <summary>
    /// Only 0 selects "AI0;"; any other value, negative ones included, gives "AI1;".
    /// </summary>
    public static byte[] AutoInfomation(int e)
    {
        string s;
        if (e==0)
        {
            s = String.Format("AI0;");
            return Encoding.ASCII.GetBytes(s);
        }
        s = String.Format("AI1;");
        return Encoding.ASCII.GetBytes(s);
    }
    /// <summary>
    /// Returns a fresh empty array rather than null, so callers can still read Length.
    /// </summary>
    public static byte[] ZeroData()
    {
        byte[] c;
        c = new byte[0];
        return c;
    }
    /// <summary>
    /// A message with no command letters at all, just the terminator.
    /// </summary>
    public static byte[] NullCommand()
    {
        string s;
        s = String.Format(";");
        return Encoding.ASCII.GetBytes(s);
    }
    /// <summary>
    /// The parameterless overload builds the read query rather than a set command.
    /// </summary>
    public static byte[] AutoInfomation()
    {
        string s;
        s = String.Format("AI;");
        return Encoding.ASCII.GetBytes(s);
    }
}

/* ID コマンド */
class CatDataID : CatData
{
    public int Id = 0;
    /// <summary>
    /// Accepts only four decimal characters and returns null otherwise; for example, "1234" gives
    /// Id 1234. With four digits the % 10000 never changes the value.
    /// </summary>
    public static CatDataID TryParse(string s)
    {
        if (s.Length == 4 && UTL.IsDecString(s))
        {
            int id = Convert.ToInt32(s);
            return new CatDataID() { Cmd = CatData.CMD.ID, Id = (id % 10000) };
        }
        return null;
    }
    public static byte[] CreateRead()
    {
        string s;
        s = String.Format("ID;");
        return Encoding.ASCII.GetBytes(s);
    }
};

/* VS コマンド */
class CatDataVfoSel : CatData
{
    public int Sub = 0;
    /// <summary>
    /// The parameter is one decimal digit and becomes Sub directly; any other length gives null.
    /// </summary>
    public static CatDataVfoSel TryParse(string s)
    {
        if (s.Length == 1 && UTL.IsDecString(s))
        {
            int val = Convert.ToInt32(s);
            return new CatDataVfoSel() { Cmd = CatData.CMD.VS, Sub = (val % 10) };
        }
        return null;
    }

    /// <summary>
    /// Keeps only the last decimal digit, so 12 becomes "VS2;".
    /// </summary>
    public static byte[] CreateVal(int val)
    {
        string s;
        s = String.Format("VS{0:0};", val % 10);
        return Encoding.ASCII.GetBytes(s);
    }
    public static byte[] CreateRead()
    {
        string s;
        s = String.Format("VS;");
        return Encoding.ASCII.GetBytes(s);
    }

}

/* FA, FB コマンド */
class CatDataFreq : CatData
{
    /// <summary>
    /// Static, so setting it affects every later CreateVal call from anywhere in the program.
    /// </summary>
    public static bool Sub_is_0_static;

    public CatDataFreq() : base(CMD.Unknown) { }

    /// <summary>
    /// Builds a nine-digit zero-padded frequency message; with the flag false, sub 0 and 7074000
    /// give "FA007074000;", and with the flag true the same call gives "FB007074000;".
    /// </summary>
    public static byte[] CreateVal(int sub, int val)
    {
        string s;
        // When the flag is set, the FA/FB choice is reversed: a nonzero sub selects FA.
        if (Sub_is_0_static)
        {
            s = String.Format("{0}{1:000000000};", (sub != 0) ? "FA" : "FB", val);
            return Encoding.ASCII.GetBytes(s);
        }
        s = String.Format("{0}{1:000000000};", (sub == 0) ? "FA" : "FB", val);
        return Encoding.ASCII.GetBytes(s);
    }

}

/* EO コマンド */
class CatDataEncOffset : CatData
{
    public CatDataEncOffset() : base(CMD.Unknown) { }
    /// <summary>
    /// Sends the magnitude plus a scale digit: 0 for units, 1 for thousands, 2 for millions. For
    /// example, -2500 becomes v=2 with w=1, so the message is "EO00-1002;".
    /// </summary>
    public static byte[] CreateVal(int val)
    {
        int v = val, w = 0;
        if (v<0) v *= -1;
        // Integer division drops the remainder below the chosen unit, so 2999 is sent as 2
        // thousands.
        if (v>=1000000) { w = 2; v /= 1000000; }
        else if (v>=1000) { w = 1; v /= 1000; }
        string s;
        // The sign comes from the original val, because v has already been made positive.
        s = String.Format("EO00{0}{1}{2:000};", (val >= 0) ? "+" : "-", w, v);
        return Encoding.ASCII.GetBytes(s);
    }
}

/* AN コマンド */
class CatDataAnt : CatData
{
    public int Sub = 0;
    public int Number = 0;
    public CatDataAnt() : base(CMD.Unknown) { }
    /// <summary>
    /// Expects three digits: the hundreds digit becomes Sub, the tens digit becomes Number, and the
    /// units digit is ignored, so "120" gives Sub 1 and Number 2.
    /// </summary>
    public static CatDataAnt TryParse(string s)
    {
        if (s.Length == 3 && UTL.IsDecString(s))
        {
            int val = Convert.ToInt32(s);
            return new CatDataAnt() { Cmd = CatData.CMD.AN, Sub = (val / 100), Number = ((val % 100) / 10) };
        }
        return null;
    }
    /// <summary>
    /// Writes only two digits, sub then value, so sub 1 and val 3 give "AN13;", one digit shorter
    /// than the form TryParse reads.
    /// </summary>
    public static byte[] CreateVal(int sub, int val)
    {
        string s;
        s = String.Format("AN{0:00};", (sub % 10) * 10 + (val % 10));
        return Encoding.ASCII.GetBytes(s);
    }
    /// <summary>
    /// The read query carries only the sub digit.
    /// </summary>
    public static byte[] CreateRead(int sub)
    {
        string s;
        s = String.Format("AN{0:0};", sub % 10);
        return Encoding.ASCII.GetBytes(s);
    }
}

/* RA コマンド */
class CatDataAtt : CatData
{
    public int Sub = 0;
    public int Att = 0;
    public CatDataAtt() : base(CMD.Unknown) { }
    /// <summary>
    /// Two digits: the tens digit is Sub and the units digit is Att, so "12" gives Sub 1 and Att 2.
    /// </summary>
    public static CatDataAtt TryParse(string s)
    {
        if (s.Length == 2 && UTL.IsDecString(s))
        {
            int val = Convert.ToInt32(s);
            return new CatDataAtt() { Cmd = CatData.CMD.RA, Sub = (val / 10), Att = (val % 10) };
        }
        return null;
    }
    /// <summary>
    /// Packs the last digit of each argument as sub*10+val, and {0:00} keeps a leading zero, so sub
    /// 0 and val 2 give "RA02;".
    /// </summary>
    public static byte[] CreateVal(int sub, int val)
    {
        string s;
        s = String.Format("RA{0:00};", (sub % 10) * 10 + (val % 10));
        return Encoding.ASCII.GetBytes(s);
    }
    public static byte[] CreateRead(int sub)
    {
        string s;
        s = String.Format("RA{0:0};", sub % 10);
        return Encoding.ASCII.GetBytes(s);
    }
}

/* PA コマンド */
class CatDataPA : CatData
{
    public int Sub = 0;
    public int Pa = 0;
    public CatDataPA() : base(CMD.Unknown) { }
    /// <summary>
    /// Same two-digit layout as the RA command: the tens digit is Sub, the units digit is Pa.
    /// </summary>
    public static CatDataPA TryParse(string s)
    {
        if (s.Length == 2 && UTL.IsDecString(s))
        {
            int val = Convert.ToInt32(s);
            return new CatDataPA() { Cmd = CatData.CMD.PA, Sub = (val / 10), Pa = (val % 10) };
        }
        return null;
    }
    public static byte[] CreateVal(int sub, int val)
    {
        string s;
        s = String.Format("PA{0:00};", (sub % 10) * 10 + (val % 10));
        return Encoding.ASCII.GetBytes(s);
    }
    public static byte[] CreateRead(int sub)
    {
        string s;
        s = String.Format("PA{0:0};", sub % 10);
        return Encoding.ASCII.GetBytes(s);
    }
}

/* RF コマンド */
class CatDataRF : CatData
{
    public int Sub = 0;
    public int Fil = 0;
    public CatDataRF() : base(CMD.Unknown) { }
    /// <summary>
    /// The first character must be a decimal digit; '0' selects Sub 0 and any other digit selects
    /// Sub 1.
    /// </summary>
    public static CatDataRF TryParse(string s)
    {
        if (s.Length == 2)
        {
            char[] c = s.ToCharArray();
            if (UTL.IsDecChar(c[0]))
            {
                CatDataRF re = new CatDataRF() { Cmd = CatData.CMD.RF, Sub = ((c[0] == '0') ? 0 : 1) };
                // The second character is mapped in reverse order, '6' through '9' then 'A', to
                // Fil 5 down to 1; any other character makes the whole parse return null.
                switch (c[1])
                {
                    case '6': re.Fil = 5; break;
                    case '7': re.Fil = 4; break;
                    case '8': re.Fil = 3; break;
                    case '9': re.Fil = 2; break;
                    case 'A': re.Fil = 1; break;
                    default: return null;
                }
                return re;
            }
        }
        return null;
    }
    /// <summary>
    /// Ids 1 to 5 are sent as digits 5 down to 1; for example, sub 0 and id 2 give "RF04;".
    /// </summary>
    public static byte[] CreateVal(int sub, int id)
    {
        // Any id outside 1 to 5 keeps this default of 1.
        int val = 1;
        switch (id)
        {
            case 1: val = 5; break;
            case 2: val = 4; break;
            case 3: val = 3; break;
            case 4: val = 2; break;
            case 5: val = 1; break;
        }
        string s;
        s = String.Format("RF{0:00};", (sub % 10) * 10 + (val % 10));
        return Encoding.ASCII.GetBytes(s);
    }
    public static byte[] CreateRead(int sub)
    {
        string s;
        s = String.Format("RF{0:0};", sub % 10);
        return Encoding.ASCII.GetBytes(s);
    }
}

/* SH コマンド */
class CatDataWidth : CatData
{
    public int Sub = 0;
    public int Width = 0;
    public CatDataWidth() : base(CMD.Unknown) { }
    /// <summary>
    /// Four digits: the thousands digit is Sub and the last two digits are Width, while the
    /// hundreds digit is ignored. For example, "1012" gives Sub 1 and Width 12.
    /// </summary>
    public static CatDataWidth TryParse(string s)
    {
        if (s.Length == 4 && UTL.IsDecString(s))
        {
            int val = Convert.ToInt32(s);
            return new CatDataWidth() { Cmd = CatData.CMD.SH, Sub = (val / 1000), Width = (val % 100) };
        }
        return null;
    }
    /// <summary>
    /// Writes the sub digit, a literal 0, then two width digits, so sub 1 and width 12 give
    /// "SH1012;".
    /// </summary>
    public static byte[] CreateVal(int sub, int width)
    {
        string s;
        s = String.Format("SH{0:0}0{1:00};", sub % 10, width % 100);
        return Encoding.ASCII.GetBytes(s);
    }
    public static byte[] CreateRead(int sub)
    {
        string s;
        s = String.Format("SH{0:0};", sub % 10);
        return Encoding.ASCII.GetBytes(s);
    }
}

/* IS コマンド　符号で＋、−を表す為、32bitインテジャにて扱う。　IS00+0600; など*/
class CatDataShift : CatData
{
    public int Sub = 0;
    public int Shift = 0;
    public CatDataShift() : base(CMD.Unknown) { }
    /// <summary>
    /// Expects seven characters: a sub selector, one ignored character, a sign, and four digits.
    /// For example, "00+0600" gives Sub 0 and Shift 600.
    /// </summary>
    public static CatDataShift TryParse(string s)
    {
        if (s.Length == 7)
        {
            // Any character other than '0' in the first position means Sub 1.
            char c1 = s[0], c2 = s[2];
            string n = s.Substring(3, 4);
            if (c2 == '-' || c2 == '+')
            {
                if (UTL.IsDecString(n))
                {
                    // The sign character is put back in front of the digits so Convert.ToInt32
                    // returns a signed value, and "-0600" gives -600.
                    int p = Convert.ToInt32(c2.ToString() + n);
                    return new CatDataShift() { Cmd = CatData.CMD.IS, Sub = ((c1 == '0') ? 0 : 1), Shift = p };
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Writes sub, a literal 0, the sign, then four digits; for example, sub 0 and shift 600 give
    /// "IS00+0600;".
    /// </summary>
    public static byte[] CreateVal(int sub, int shift)
    {
        string s;
        // A '+' is added only for non-negative values, because the format already writes the minus
        // sign: -600 % 10000 is -600, which formats as "-0600".
        s = String.Format("IS{0:0}0{1}{2:0000};", sub % 10, (shift<0) ? "" : "+", shift%10000);
        return Encoding.ASCII.GetBytes(s);
    }
    public static byte[] CreateRead(int sub)
    {
        string s;
        s = String.Format("IS{0:0};", sub % 10);
        return Encoding.ASCII.GetBytes(s);
    }
}

/* AGC */
class CatDataAGC : CatData
{
    public int Sub = 0;
    public int AGCval = 0;
    public CatDataAGC() : base(CMD.Unknown) { }
    /// <summary>
    /// Both characters must be digits; the first selects Sub 0 or 1, and the second is mapped to an
    /// AGCval from 0 to 4.
    /// </summary>
    public static CatDataAGC TryParse(string s)
    {
        if (s.Length == 2 && UTL.IsDecString(s))
        {
            char[] c = s.ToCharArray();
            // Tagged GT even though the class handles AGC; the GT prefix is also what CreateVal
            // writes.
            CatDataAGC re = new CatDataAGC() { Cmd = CatData.CMD.GT, Sub = ((c[0] == '0') ? 0 : 1) };
            switch (c[1])
            {
                case '0': re.AGCval = 0; break;     //AGC OFF
                case '1': re.AGCval = 2; break;
                case '2': re.AGCval = 3; break;
                case '3': re.AGCval = 4; break;
                // Digits 4, 5 and 6 all collapse to AGCval 1, so the exact digit cannot be
                // recovered; '7' to '9' fall to default and give null.
                case '4': re.AGCval = 1; break;
                case '5': re.AGCval = 1; break;
                case '6': re.AGCval = 1; break;
                default: return null;
            }
            return re;
        }
        return null;
    }
    /// <summary>
    /// Maps an AGCval back to its wire digit, sends id 1 as digit 4, and sends any unlisted id as
    /// 0; for example, sub 1 and id 3 give "GT12;".
    /// </summary>
    public static byte[] CreateVal(int sub, int id)
    {
        int val = 0;
        switch (id){
            case 0: val = 0; break;     //off
            case 1: val = 4; break;     //fust
            case 2: val = 1; break;     //f
            case 3: val = 2; break;     //m
            case 4: val = 3; break;     //s
        }
        string s;
        s = String.Format("GT{0:00};", (sub % 10) * 10 + (val % 10));
        return Encoding.ASCII.GetBytes(s);
    }
    public static byte[] CreateRead(int sub)
    {
        string s;
        s = String.Format("GT{0:0};", sub % 10);
        return Encoding.ASCII.GetBytes(s);
    }
}

/* AC, 内臓オートチューナ */
class CatDataTune : CatData
{
    public int Tuner = 0;
    /// <summary>
    /// Three digits, of which only the last becomes Tuner, so "001" gives Tuner 1.
    /// </summary>
    public static CatDataTune TryParse(string s)
    {
        if (s.Length == 3 && UTL.IsDecString(s))
        {
            int val = Convert.ToInt32(s);
            return new CatDataTune() { Cmd = CatData.CMD.AC, Tuner = (val % 10) };
        }
        return null;
    }
    /// <summary>
    /// The first two parameter digits are always written as "00", followed by the last digit of
    /// val.
    /// </summary>
    public static byte[] CreateVal(int val)
    {
        string s;
        s = String.Format("AC00{0:0};", val % 10);
        return Encoding.ASCII.GetBytes(s);
    }
    public static byte[] CreateRead()
    {
        string s;
        s = String.Format("AC;");
        return Encoding.ASCII.GetBytes(s);
    }
}

/* VX コマンド */
class CatDataVox : CatData
{
    public int On = 0;
    /// <summary>
    /// A single digit stored as On unchanged.
    /// </summary>
    public static CatDataVox TryParse(string s)
    {
        if (s.Length == 1 && UTL.IsDecString(s))
        {
            int on = Convert.ToInt32(s);
            return new CatDataVox() { Cmd = CatData.CMD.VX, On = on };
        }
        return null;
    }

    public static byte[] CreateVal(int on)
    {
        string s;
        s = String.Format("VX{0:0};", on % 10);
        return Encoding.ASCII.GetBytes(s);
    }
    public static byte[] CreateRead()
    {
        string s;
        s = String.Format("VX;");
        return Encoding.ASCII.GetBytes(s);
    }

}

/* VG コマンド */
class CatDataVoxGain : CatData
{
    public int Level = 0;
    /// <summary>
    /// Three digits stored as Level unchanged, so the range is 0 to 999.
    /// </summary>
    public static CatDataVoxGain TryParse(string s)
    {
        if (s.Length == 3 && UTL.IsDecString(s))
        {
            int val = Convert.ToInt32(s);
            return new CatDataVoxGain() { Cmd = CatData.CMD.VG, Level = val };
        }
        return null;
    }

    /// <summary>
    /// level % 1000 keeps the three-digit field; for example, 1005 is sent as "VG005;".
    /// </summary>
    public static byte[] CreateVal(int level)
    {
        string s;
        s = String.Format("VG{0:000};", level % 1000);
        return Encoding.ASCII.GetBytes(s);
    }
    public static byte[] CreateRead()
    {
        string s;
        s = String.Format("VG;");
        return Encoding.ASCII.GetBytes(s);
    }

}

/* VD コマンド */
class CatDataVoxDelay : CatData
{
    public int Time_index = 0;
    /// <summary>
    /// Two digits become Time_index unchanged; CreateVal pads index % 100 back to two digits, so 5
    /// is sent as "VD05;".
    /// </summary>
    public static CatDataVoxDelay TryParse(string s)
    {
        if (s.Length == 2 && UTL.IsDecString(s))
        {
            int val = Convert.ToInt32(s);
            return new CatDataVoxDelay() { Cmd = CatData.CMD.VD, Time_index = val };
        }
        return null;
    }

    public static byte[] CreateVal(int index)
    {
        string s;
        s = String.Format("VD{0:00};", index % 100);
        return Encoding.ASCII.GetBytes(s);
    }
    public static byte[] CreateRead()
    {
        string s;
        s = String.Format("VD;");
        return Encoding.ASCII.GetBytes(s);
    }

}

/* AV コマンド */
class CatDataAntiVox : CatData
{
    public int Level = 0;
    /// <summary>
    /// Same three-digit layout as the VG command; 0 to 999 fits, and larger levels wrap.
    /// </summary>
    public static CatDataAntiVox TryParse(string s)
    {
        if (s.Length == 3 && UTL.IsDecString(s))
        {
            int val = Convert.ToInt32(s);
            return new CatDataAntiVox() { Cmd = CatData.CMD.AV, Level = val };
        }
        return null;
    }

    public static byte[] CreateVal(int level)
    {
        string s;
        s = String.Format("AV{0:000};", level % 1000);
        return Encoding.ASCII.GetBytes(s);
    }
    public static byte[] CreateRead()
    {
        string s;
        s = String.Format("AV;");
        return Encoding.ASCII.GetBytes(s);
    }

}

/* MG コマンド */
class CatDataMicGain : CatData
{
    public int Gain = 0;
    /// <summary>
    /// Three digits, so the % 1000 never changes a parsed Gain; CreateVal relies on it to keep the
    /// field width.
    /// </summary>
    public static CatDataMicGain TryParse(string s)
    {
        if (s.Length == 3 && UTL.IsDecString(s))
        {
            int val = Convert.ToInt32(s);
            return new CatDataMicGain() { Cmd = CatData.CMD.MG, Gain = (val % 1000) };
        }
        return null;
    }
    public static byte[] CreateVal(int val)
    {
        string s;
        s = String.Format("MG{0:000};", val % 1000);
        return Encoding.ASCII.GetBytes(s);
    }
    public static byte[] CreateRead()
    {
        string s;
        s = String.Format("MG;");
        return Encoding.ASCII.GetBytes(s);
    }

}

/* PR コマンド */
class CatDataProc : CatData
{
    public int MicEq = 0;
    public int On = 0;
    public CatDataProc() : base(CMD.Unknown) { }
    /// <summary>
    /// The tens digit is MicEq and the units digit is On, so "11" gives MicEq 1 and On 1.
    /// </summary>
    public static CatDataProc TryParse(string s)
    {
        if (s.Length == 2 && UTL.IsDecString(s))
        {
            int val = Convert.ToInt32(s);
            return new CatDataProc() { Cmd = CatData.CMD.PR, MicEq = (val / 10), On = (val % 10) };
        }
        return null;
    }
    public static byte[] CreateVal(int miceq, int on)
    {
        string s;
        s = String.Format("PR{0:00};", (miceq % 10) * 10 + (on % 10));
        return Encoding.ASCII.GetBytes(s);
    }
    public static byte[] CreateRead(int miceq)
    {
        string s;
        s = String.Format("PR{0:0};", miceq %10);
        return Encoding.ASCII.GetBytes(s);
    }
}

/* BI コマンド */
class CatDataBreakIn : CatData
{
    public int On = 0;
    /// <summary>
    /// A single digit stored as On, and CreateVal writes the last digit back.
    /// </summary>
    public static CatDataBreakIn TryParse(string s)
    {
        if (s.Length == 1 && UTL.IsDecString(s))
        {
            int val = Convert.ToInt32(s);
            return new CatDataBreakIn() { Cmd = CatData.CMD.BI, On = val };
        }
        return null;
    }
    public static byte[] CreateVal(int val)
    {
        string s;
        s = String.Format("BI{0:0};", val % 10);
        return Encoding.ASCII.GetBytes(s);
    }
    public static byte[] CreateRead()
    {
        string s;
        s = String.Format("BI;");
        return Encoding.ASCII.GetBytes(s);
    }
}

/* ML コマンド */
class CatDataMonitorLevel : CatData
{
    public int Mode = 0;
    public int Number = 0;
    /// <summary>
    /// Four digits: the thousands digit is Mode and the last three digits are Number, so "1050"
    /// gives Mode 1 and Number 50.
    /// </summary>
    public static CatDataMonitorLevel TryParse(string s)
    {
        if (s.Length == 4 && UTL.IsDecString(s))
        {
            int val = Convert.ToInt32(s);
            return new CatDataMonitorLevel() { Cmd = CatData.CMD.ML, Mode = (val / 1000), Number = (val % 1000) };
        }
        return null;
    }
    /// <summary>
    /// Packs mode*1000 plus a three-digit value, so mode 1 and val 50 give "ML1050;".
    /// </summary>
    public static byte[] CreateVal(int mode, int val)
    {
        string s;
        s = String.Format("ML{0:0000};", (mode%10)*1000 + (val % 1000));
        return Encoding.ASCII.GetBytes(s);
    }
    public static byte[] CreateRead(int mode)
    {
        string s;
        s = String.Format("ML{0:0};", mode % 10);
        return Encoding.ASCII.GetBytes(s);
    }
}

/* CS コマンド */
class CatDataCwSpot : CatData
{
    public int On = 0;
    /// <summary>
    /// The same one-digit on/off layout as the other single-digit commands.
    /// </summary>
    public static CatDataCwSpot TryParse(string s)
    {
        if (s.Length == 1 && UTL.IsDecString(s))
        {
            int val = Convert.ToInt32(s);
            return new CatDataCwSpot() { Cmd = CatData.CMD.CS, On = val };
        }
        return null;
    }
    public static byte[] CreateVal(int on)
    {
        string s;
        s = String.Format("CS{0:0};", on % 10);
        return Encoding.ASCII.GetBytes(s);
    }
    public static byte[] CreateRead()
    {
        string s;
        s = String.Format("CS;");
        return Encoding.ASCII.GetBytes(s);
    }
}

/* SY コマンド */
class CatDataSync : CatData
{
    public int On = 0;
    /// <summary>
    /// One digit stored as On; any other length gives null.
    /// </summary>
    public static CatDataSync TryParse(string s)
    {
        if (s.Length == 1 && UTL.IsDecString(s))
        {
            int val = Convert.ToInt32(s);
            return new CatDataSync() { Cmd = CatData.CMD.SY, On = val };
        }
        return null;
    }
    public static byte[] CreateVal(int on)
    {
        string s;
        s = String.Format("SY{0:0};", on % 10);
        return Encoding.ASCII.GetBytes(s);
    }
    public static byte[] CreateRead()
    {
        string s;
        s = String.Format("SY;");
        return Encoding.ASCII.GetBytes(s);
    }
}

/* ST コマンド */
class CatDataSplit : CatData
{
    public int On = 0;
    /// <summary>
    /// One digit stored as On, and CreateVal writes only the last digit of its argument.
    /// </summary>
    public static CatDataSplit TryParse(string s)
    {
        if (s.Length == 1 && UTL.IsDecString(s))
        {
            int val = Convert.ToInt32(s);
            return new CatDataSplit() { Cmd = CatData.CMD.ST, On = val };
        }
        return null;
    }
    public static byte[] CreateVal(int on)
    {
        string s;
        s = String.Format("ST{0:0};", on % 10);
        return Encoding.ASCII.GetBytes(s);
    }
    public static byte[] CreateRead()
    {
        string s;
        s = String.Format("ST;");
        return Encoding.ASCII.GetBytes(s);
    }
}

/* TS コマンド */
class CatDataTxw : CatData
{
    public int On = 0;
    /// <summary>
    /// The last single-digit command in this group, with the same parse and build rules as the ones
    /// above.
    /// </summary>
    public static CatDataTxw TryParse(string s)
    {
        if (s.Length == 1 && UTL.IsDecString(s))
        {
            int val = Convert.ToInt32(s);
            return new CatDataTxw() { Cmd = CatData.CMD.TS, On = val };
        }
        return null;
    }
    public static byte[] CreateVal(int on)
    {
        string s;
        s = String.Format("TS{0:0};", on % 10);
        return Encoding.ASCII.GetBytes(s);
    }
    public static byte[] CreateRead()
    {
        string s;
        s = String.Format("TS;");
        return Encoding.ASCII.GetBytes(s);
    }
}
