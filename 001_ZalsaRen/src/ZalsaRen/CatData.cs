/*
 * Builds and parses radio-control messages for several command kinds. Binary meter and RAM frames
 * are checked with the CatData block-check helpers, large memory-channel blocks are copied raw by
 * length, and short ASCII replies are decoded from hex or decimal text. Each class pairs a static
 * TryParse with static Create methods that return the request bytes. TryParse returns null on any
 * size or format mismatch. A parsed object starts with CMD.Unknown from its constructor, and its
 * object initializer then sets its own Cmd.
 */
using System;
using System.Windows.Forms;
using System.Text;

namespace ZalsaRen
{
    class CatDataSpecialMeter : CatData
    {
        public int S_MAIN ;
        public int S_SUB ;
        public int PO ;
        public int SWR ;
        public int COMP ;
        public int ALC ;
        public int VDD ;
        public int ID ;
        public int TEMP ;
        public int CW_DET_MAN ;
        public int CW_DET_SUB ;
        public CatDataSpecialMeter() : base(CatData.CMD.Unknown) { }
        /// <summary>
        /// Accepts only a 15-byte frame that passes IsValidBinDataBcc. Bytes 3 through 13 become
        /// the eleven readings, each 0–255; bytes 0–2 and 14 are not stored.
        /// </summary>
        public static CatDataSpecialMeter TryParse(byte[] buff)
        {
            if (buff.Length != 15) return null ;
            bool valid = CatData.IsValidBinDataBcc(buff);
            if (!valid) return null ;
            return new CatDataSpecialMeter() { Cmd = CatData.CMD.SPM , S_MAIN = buff[3] , S_SUB = buff[4] , PO = buff[5] , SWR = buff[6] ,  COMP = buff[7] ,  ALC = buff[8] ,  VDD = buff[9] , ID = buff[10] , TEMP = buff[11] , CW_DET_MAN = buff[12] , CW_DET_SUB = buff[13] } ;
        }
        /// <summary>
        /// Built once when the type is initialized. CreateRead hands out this same array on every
        /// call, so writing into the returned bytes changes every later request.
        /// </summary>
        public static byte[] fix_packet = CreBinDataBcc("SPMT2") ;
        public static byte[] CreateRead()
        {
            return fix_packet ;
        }
    }
    class CatDataSpecialRAM : CatData
    {
        public int Address ;
        public int Data ;
        public CatDataSpecialRAM() : base(CatData.CMD.Unknown) { }
        /// <summary>
        /// Needs an 8-byte frame that passes the block check. Address and Data are big-endian
        /// pairs, so bytes 3 and 4 of 0x12 and 0x34 give Address 0x1234.
        /// </summary>
        public static CatDataSpecialRAM TryParse(byte[] buff)
        {
            if (buff.Length != 8) return null ;
            bool valid = CatData.IsValidBinDataBcc(buff);
            if (!valid) return null ;
            return new CatDataSpecialRAM() { Cmd = CatData.CMD.SPr , Address = buff[3] << 8 | buff[4] , Data = buff[5] << 8 | buff[6] } ;
        }
        /// <summary>
        /// Only the low 16 bits of address survive the byte casts: 0x12345 is sent as 0x23 then
        /// 0x45, and CreBinDataBcc adds its check to the frame.
        /// </summary>
        public static byte[] CreateRead(int address)
        {
            var temp = new byte[] { 0x53,0x50,0x72 ,(byte)(address >> 8),(byte)address};
            return CreBinDataBcc(temp);
        }
    }
    class CatDataMemoryCh : CatData
    {
        public byte[] Payload = new byte[10570];
        public CatDataMemoryCh() : base(CatData.CMD.Unknown) { }
        /// <summary>
        /// The buffer must be exactly two leading bytes plus the 10570-byte payload. Nothing but
        /// the length is checked, and the first two bytes are dropped.
        /// </summary>
        public static CatDataMemoryCh TryParse(byte[] buff)
        {
            if (buff.Length != 10572) return null ;
            var data = new CatDataMemoryCh() { Cmd = CatData.CMD.bin_E8 };
            Array.Copy(buff, 2, data.Payload, 0, data.Payload.Length);
            return data ;
        }
        public static byte[] CreateRead()
        {
            var cmd = string.Format("E8;");
            return Encoding.ASCII.GetBytes(cmd);
        }
        /// <summary>
        /// A payload of the wrong size yields the read request instead of an exception. Otherwise
        /// the result is two fixed bytes, then the payload, then one closing byte, 10573 bytes in
        /// all.
        /// </summary>
        public static byte[] CreateVal(byte[] payload)
        {
            if (payload.Length != 10570) return CreateRead() ;
            var temp = new byte[10573] ;
            temp[0] =  69 ;
            temp[1] =  57 ;
            Array.Copy(payload, 0, temp, 2, payload.Length);
            temp[2+payload.Length] =  59 ;
            return temp ;
        }
    }
    class CatDataMemoryChV2 : CatData
    {
        public byte[] Payload = new byte[10571  + 100];
        public CatDataMemoryChV2() : base(CatData.CMD.Unknown) { }
        /// <summary>
        /// Same layout as CatDataMemoryCh with a payload 100 bytes longer (10671), so the expected
        /// frame is 10673 bytes and a write frame is 10674.
        /// </summary>
        public static CatDataMemoryChV2 TryParse(byte[] buff)
        {
            if (buff.Length != 10573  + 100) return null ;
            var data = new CatDataMemoryChV2() { Cmd = CatData.CMD.bin_E8_V2 };
            Array.Copy(buff, 2, data.Payload, 0, data.Payload.Length);
            return data ;
        }
        public static byte[] CreateRead()
        {
            var cmd = string.Format("E8;");
            return Encoding.ASCII.GetBytes(cmd);
        }
        public static byte[] CreateVal(byte[] payload)
        {
            if (payload.Length !=10571  + 100) return CreateRead() ;
            var temp = new byte[10574  + 100] ;
            temp[0] =  69 ;
            temp[1] =  57 ;
            Array.Copy(payload, 0, temp, 2, payload.Length);
            temp[2+payload.Length] =  59 ;
            return temp ;
        }
    }
    class CatDataJp : CatData
    {
        public string Model ;
        public int  P200 ;
        public int EXP ;
        public int PWR ;
        public int TS ;
        public CatDataJp() : base(CatData.CMD.Unknown) { }
        /// <summary>
        /// Takes the first four characters as Model and requires the rest to be hex. Characters
        /// 4–11 hold four bytes, and the reply is rejected unless the first two bytes are the
        /// bitwise complements of the last two.
        /// </summary>
        public static CatDataJp TryParse(string s)
        {
            if (s.Length < 12) return null ;
            var head= s.Substring(0,4);
            var data= s.Substring(4);
            if (!UTL.IsHexString(data)) return null ;
            var d1 = data.Substring(0,2);
            var d2 = data.Substring(2,2);
            var d3 = data.Substring(4,2);
            var d4 = data.Substring(6,2);
            var b1 = Byte.Parse(d1 , System.Globalization.NumberStyles.HexNumber) ;
            var b2 = Byte.Parse(d2 , System.Globalization.NumberStyles.HexNumber) ;
            var b3 = Byte.Parse(d3 , System.Globalization.NumberStyles.HexNumber) ;
            var b4 = Byte.Parse(d4 , System.Globalization.NumberStyles.HexNumber) ;
            if ( b1 != unchecked((Byte)(~b3)) ) return null ;
            if ( b2 != unchecked((Byte)(~b4)) ) return null ;
            // All four fields come from b2. For b2 = 0x5D (so b4 must be 0xA2), bit 6 gives P200 =
            // 1, bit 5 gives EXP = 0, bits 4–3 give PWR = 3 and bits 2–0 give TS = 5.
            var p200 = ((b2 & 0x40) == 0) ? 0 : 1 ;
            var exp = ((b2 & 0x20) == 0) ? 0 : 1 ;
            var pwr = ((b2 & 0x18) >> 3) ;
            var ts = (b2 & 0x07) ;
            return new CatDataJp() { Cmd = CatData.CMD.JP,  Model = head ,  P200=p200 , EXP=exp, PWR=pwr , TS=ts } ;
        }
        public static byte[] CreateRead1()
        {
            var cmd = string.Format("JP0101;");
            return Encoding.ASCII.GetBytes(cmd);
        }
        public static byte[] CreateRead2()
        {
            var cmd = string.Format("JP0010;");
            return Encoding.ASCII.GetBytes(cmd);
        }
        public static byte[] CreateRead3()
        {
            var cmd = string.Format("JP0710;");
            return Encoding.ASCII.GetBytes(cmd);
        }
    }
    class CatDataAess : CatData
    {
        public int Parameter ;
        public int Value ;
        public CatDataAess() : base(CatData.CMD.Unknown) { }
        /// <summary>
        /// Accepts exactly four decimal digits. The thousands digit becomes Parameter and the
        /// remainder becomes Value, so "3042" gives Parameter 3 and Value 42.
        /// </summary>
        public static CatDataAess TryParse(string s)
        {
            if (s.Length != 4) return null ;
            if (!UTL.IsDecString(s)) return null ;
            var n = System.Convert.ToInt32(s) ;
            return new CatDataAess() { Cmd = CatData.CMD.AS,  Parameter = n / 1000 , Value = n % 1000 } ;
        }
        /// <summary>
        /// Both inputs are cut to fit the four-digit field: param 12 and val 1500 give 2*1000 +
        /// 500, which is sent as AS2500;.
        /// </summary>
        public static byte[] CreateVal(int param,int val)
        {
            var cmd = string.Format("AS{0:0000};", param%10*1000 + val%1000);
            return Encoding.ASCII.GetBytes(cmd);
        }
        /// <summary>
        /// Only the last digit of param is sent, so param 7 and param 17 both produce AS7;.
        /// </summary>
        public static byte[] CreateRead(int param)
        {
            var cmd = string.Format("AS{0:0};", param%10);
            return Encoding.ASCII.GetBytes(cmd);
        }
    }
}
