/*
 * Maps the fields of a memory-channel image held in a byte buffer onto typed properties, and
 * converts between a base layout and a v2 layout. Each element class holds clsBytePtr views at
 * fixed offsets into a shared buffer, so property reads and writes go straight to those bytes.
 * clsEle_COMMONv2 and clsEle_MODEv2 translate to and from the base clsEle_COMMON and clsEle_MODE.
 * The v2 forms pack the wave and its narrow flag into one nibble and keep a single width number,
 * where the base forms keep separate enums. AH068H_MemCatData owns the whole image, with a
 * one-byte key at offset 0 and user data from offset 1, and shifts every later byte by that key in
 * Encode and Decode.
 */
using System;
using System.Text;
using System.Diagnostics;

namespace ZalsaRen
{
	/// <summary>
	/// Typed view over a 20-byte record: a CTCSS byte at 0, a byte at 1, a 16-bit clarifier at 2, a
	/// 32-bit frequency at 4 and a 12-byte tag at 8. ZeroInit and Copy both span 20 bytes because
	/// the tag ends at 8 + 12 = 20.
	/// </summary>
	[DebuggerDisplay("O_FREQ={O_FREQ}")]
	class clsEle_Other
	{
		private clsBytePtr m_OPR_CTCSS;
		private clsBytePtr m_OPR_CTCSS_XX;
		private clsBytePtr m_OPR_CLAR;
		private clsBytePtr m_OPR_FREQ;
		private clsBytePtr m_OPR_FREQ_TAG;

		public clsEle_Other(clsBytePtr p)
		{
			m_OPR_CTCSS = p.OffsetPtr(0);
			m_OPR_CTCSS_XX = p.OffsetPtr(1);
			m_OPR_CLAR = p.OffsetPtr(2);
			m_OPR_FREQ = p.OffsetPtr(4);
			m_OPR_FREQ_TAG = p.OffsetPtr(8);
		}

		/// <summary>
		/// Clears the whole record from the first field through the last tag byte.
		/// </summary>
		public void ZeroInit()
		{
			m_OPR_CTCSS.FillBytes(0, 20);
		}

		public byte O_CTCSS
		{
			get { return m_OPR_CTCSS.GetAt(0); }
			set { m_OPR_CTCSS.U8 = (byte)value; }
		}

		public Int16 O_CLAR
		{
			get
			{
				UInt16 tmp;
				tmp = (UInt16)m_OPR_CLAR.GetAtB16(0);
				// Values at or above 0x8000 are negative in two's complement; 0xFFF6 gives
				// ((0xFFF6 ^ 0xFFFF) + 1) * -1 = -10.
				if (tmp < 0x8000)
				{
					return (Int16)tmp;
				}
				return (Int16)(((tmp ^ 0xffff) + 1) * -1);
			}
			set
			{
				UInt16 tmp = 0;
				
				// The XOR only touches bit 16, which the mask then drops, so the stored value is
				// the low 16 bits of the two's-complement form: -10 becomes 0xFFF6 and reads back
				// as -10.
				tmp = (UInt16)((value ^ 0x10000) & 0xFFFF);
				m_OPR_CLAR.B16 = tmp;
			}
		}

		public UInt32 O_FREQ
		{
			get { return m_OPR_FREQ.GetAtB32(0); }
			set { m_OPR_FREQ.SetAtB32(0, value); }
		}

		public String O_TAG
		{
			get
			{
				// All 12 bytes are returned, so zero padding after a short tag stays in the string
				// as '\0' characters.
				byte[] buff = new byte[12];
				for (int i = 0; i < 12; i++)
				{
					buff[i] = m_OPR_FREQ_TAG.GetAt(i);
				}
				return Encoding.ASCII.GetString(buff);
			}
			set
			{
				// Encoding.ASCII turns non-ASCII characters into '?'. Only the first 12 bytes are
				// written and the rest of the field is zero-filled, so "ABC" leaves nine zero
				// bytes.
				byte[] buff = Encoding.ASCII.GetBytes(value);
				for (int i = 0; i < 12; i++)
				{
					if (buff.Length > i)
					{
						m_OPR_FREQ_TAG.SetAt(i, buff[i]);
					}
					else
					{
						m_OPR_FREQ_TAG.SetAt(i, 0);
					}
				}
			}
		}

		/// <summary>
		/// Copies the full 20-byte record from src's buffer position into this one.
		/// </summary>
		public void Copy(clsEle_Other src)
		{
			m_OPR_CTCSS.Copy(src.m_OPR_CTCSS, 20);
		}
	}

	/// <summary>
	/// Reads the mode byte of a base COMMON element as a v2 code. The low nibble of m_OPR_FLG1
	/// selects both the wave and, for AM and FM, the narrow setting, and every write here keeps the
	/// high nibble.
	/// </summary>
	class clsEle_COMMONv2 : clsEle_COMMON
	{
		public clsEle_COMMONv2(clsBytePtr p)
			: base(p)
		{
		}

		public clsEle_ENUM.ENUM_MODE_SELECT O_WAVEv2
		{
			get
			{
				// The nibble indexes all 16 entries of waveToMode, so any stored byte maps to a
				// mode; for example, 0x37 gives index 7, which is E_FM.
				int b = m_OPR_FLG1.U8 & 0x0F;
				return waveToMode[b];
			}
			set
			{
				int b = (int)modeToWave[(int)value];
				// The mode's integer value indexes the 13-entry modeToWave. Only the low nibble is
				// cleared before the code is ORed in, so the upper four flag bits survive.
				m_OPR_FLG1.U8 = (byte)(m_OPR_FLG1.U8 & 0xF0 | (byte)b);
			}
		}

		public clsEle_ENUM.ENUM_NARROW_SETTING O_AM_NARv2
		{// AH-068H only
			get
			{
				// Only code 5 is narrow AM; code 4, the other AM entry in waveToMode, reads as
				// wide.
				if ((m_OPR_FLG1.U8 & 0x0f) == 0x05)
				{
					return clsEle_ENUM.ENUM_NARROW_SETTING.E_NARROW;
				}
				return clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE;
			}
			set
			{
				Console.WriteLine("####### O_AM_NAR set property is NOT Support!! #######");
				O_AM_NAR = value;
			}
		}
		public clsEle_ENUM.ENUM_NARROW_SETTING O_FM_NARv2
		{// AH-068H only
			get
			{
				// Codes 7 and 0x0B are the narrow entries for FM and DATA_FM; codes 6 and 10 read
				// as wide.
				switch (m_OPR_FLG1.U8 & 0x0f)
				{
					case 0x07:
					case 0x0B:
						return clsEle_ENUM.ENUM_NARROW_SETTING.E_NARROW;
					default:
						return clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE;
				}
			}
			set
			{
				Console.WriteLine("####### O_FM_NAR set property is NOT Support!! #######");
				O_FM_NAR = value;
			}
		}

		/// <summary>
		/// Converts a base COMMON element into this layout. Copy runs first, so the wave code and
		/// narrow code written afterward are what ends up in the low nibble. For E_FM with a narrow
		/// O_FM_NAR the nibble becomes 7, which O_WAVEv2 reads back as E_FM and O_FM_NARv2 as
		/// narrow. A wide source keeps whatever code O_WAVEv2 wrote.
		/// </summary>
		public void ImportBaseCommon(clsEle_COMMON src)
		{
			Copy(src);
			O_WAVEv2 = src.O_WAVE;
			switch (src.O_WAVE)
			{
				case clsEle_ENUM.ENUM_MODE_SELECT.E_AM:
					if (src.O_AM_NAR == clsEle_ENUM.ENUM_NARROW_SETTING.E_NARROW)
					{
						m_OPR_FLG1.U8 = (byte)(m_OPR_FLG1.U8 & 0xF0 | 0x05);
					}
					break;
				case clsEle_ENUM.ENUM_MODE_SELECT.E_FM:
					if (src.O_FM_NAR == clsEle_ENUM.ENUM_NARROW_SETTING.E_NARROW)
					{
						m_OPR_FLG1.U8 = (byte)(m_OPR_FLG1.U8 & 0xF0 | 0x07);
					}
					break;
				// DATA_FM takes its narrow setting from the source's FM flag, since the base form
				// has no separate one for it.
				case clsEle_ENUM.ENUM_MODE_SELECT.E_DATA_FM:
					if (src.O_FM_NAR == clsEle_ENUM.ENUM_NARROW_SETTING.E_NARROW)
					{
						m_OPR_FLG1.U8 = (byte)(m_OPR_FLG1.U8 & 0xF0 | 0x0B);
					}
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Reverse of ImportBaseCommon: after the raw copy, the nibble is decoded into the base's
		/// separate wave, AM-narrow and FM-narrow properties. Both narrow values are written every
		/// time, so a mode such as USB (code 1) exports both as wide.
		/// </summary>
		public void ExportBaseCommon(clsEle_COMMON dest)
		{
			dest.Copy(this);
			dest.O_WAVE = O_WAVEv2;
			dest.O_AM_NAR = O_AM_NARv2;
			dest.O_FM_NAR = O_FM_NARv2;
		}

		/// <summary>
		/// Indexed by the stored nibble 0 to 15. The pairs 4/5, 6/7 and 10/11 share a mode, with
		/// the second of each pair being the narrow form, and 15 falls back to E_LSB.
		/// </summary>
		static clsEle_ENUM.ENUM_MODE_SELECT[] waveToMode =
		{
			clsEle_ENUM.ENUM_MODE_SELECT.E_LSB,
			clsEle_ENUM.ENUM_MODE_SELECT.E_USB,
			clsEle_ENUM.ENUM_MODE_SELECT.E_CW_L,
			clsEle_ENUM.ENUM_MODE_SELECT.E_CW_U,
			clsEle_ENUM.ENUM_MODE_SELECT.E_AM,
			clsEle_ENUM.ENUM_MODE_SELECT.E_AM,
			clsEle_ENUM.ENUM_MODE_SELECT.E_FM,
			clsEle_ENUM.ENUM_MODE_SELECT.E_FM,
			clsEle_ENUM.ENUM_MODE_SELECT.E_DATA_L,
			clsEle_ENUM.ENUM_MODE_SELECT.E_DATA_U,
			clsEle_ENUM.ENUM_MODE_SELECT.E_DATA_FM,
			clsEle_ENUM.ENUM_MODE_SELECT.E_DATA_FM,
			clsEle_ENUM.ENUM_MODE_SELECT.E_RTTY_L,
			clsEle_ENUM.ENUM_MODE_SELECT.E_RTTY_U,
			clsEle_ENUM.ENUM_MODE_SELECT.E_PKT,
			clsEle_ENUM.ENUM_MODE_SELECT.E_LSB
		};

		/// <summary>
		/// Indexed by the integer value of ENUM_MODE_SELECT, giving the code that O_WAVEv2 stores
		/// in the nibble.
		/// </summary>
		static clsEle_ENUM.ENUM_MODE_SELECTv2[] modeToWave =
		{
			clsEle_ENUM.ENUM_MODE_SELECTv2.E_LSB_v2,
			clsEle_ENUM.ENUM_MODE_SELECTv2.E_USB_v2,
			clsEle_ENUM.ENUM_MODE_SELECTv2.E_CW_L_v2,
			clsEle_ENUM.ENUM_MODE_SELECTv2.E_CW_U_v2,
			clsEle_ENUM.ENUM_MODE_SELECTv2.E_AM_v2,
			clsEle_ENUM.ENUM_MODE_SELECTv2.E_FM_v2,
			clsEle_ENUM.ENUM_MODE_SELECTv2.E_RTTY_L_v2,
			clsEle_ENUM.ENUM_MODE_SELECTv2.E_RTTY_U_v2,
			clsEle_ENUM.ENUM_MODE_SELECTv2.E_PKT_v2,
			clsEle_ENUM.ENUM_MODE_SELECTv2.E_DATA_L_v2,
			clsEle_ENUM.ENUM_MODE_SELECTv2.E_DATA_U_v2,
			clsEle_ENUM.ENUM_MODE_SELECTv2.E_DATA_FM_v2,
			clsEle_ENUM.ENUM_MODE_SELECTv2.E_LSB_v2
		};
	}

	/// <summary>
	/// Keeps a single width number in m_OPR_WIDTH_NAR instead of separate wide and narrow enum
	/// selections, and converts to and from the base enum form according to the wave.
	/// </summary>
	class clsEle_MODEv2 : clsEle_MODE
	{
		public clsEle_MODEv2(clsBytePtr p)
			: base(p)
		{
		}

		/// <summary>
		/// Shows the raw stored number, for example "WIDTH=2400".
		/// </summary>
		public override string OPR_WIDTH
		{
			get
			{
				return String.Format("WIDTH={0}", m_OPR_WIDTH_NAR.B16);
			}
		}

		/// <summary>
		/// Translates a width enum into the stored number. LSB and USB store the first figure in
		/// the enum name; CW, RTTY, PKT and DATA store the second. So E_850Hz_200Hz stores 850 or
		/// 200. AM and FM ignore enum_width and store 9000 or 16000, and any other wave keeps the
		/// starting value 300.
		/// </summary>
		public void O_XXX_WIDTH_from_ENUM(clsEle_ENUM.ENUM_WIDTH enum_width, clsEle_ENUM.ENUM_MODE_SELECT wave, bool is_nar)
		{
			int val = 300;
			switch (wave)
			{
				case clsEle_ENUM.ENUM_MODE_SELECT.E_LSB:
				case clsEle_ENUM.ENUM_MODE_SELECT.E_USB:
					switch (enum_width)
					{
						case clsEle_ENUM.ENUM_WIDTH.NAR_MIN_SSB: val = 300; break;
						case clsEle_ENUM.ENUM_WIDTH.E_400Hz_100Hz: val = 400; break;
						case clsEle_ENUM.ENUM_WIDTH.E_600Hz_150Hz: val = 600; break;
						case clsEle_ENUM.ENUM_WIDTH.E_850Hz_200Hz: val = 850; break;
						case clsEle_ENUM.ENUM_WIDTH.E_1100Hz_250Hz: val = 1100; break;
						case clsEle_ENUM.ENUM_WIDTH.E_1200Hz_300Hz: val = 1200; break;
						case clsEle_ENUM.ENUM_WIDTH.E_1500Hz_350Hz: val = 1500; break;
						case clsEle_ENUM.ENUM_WIDTH.E_1650Hz_400Hz: val = 1650; break;
						// MIN_SSB and NAR_MIN_SSB carry no figures in their names; here they map
						// to 1800 and 300.
						case clsEle_ENUM.ENUM_WIDTH.MIN_SSB: val = 1800; break;
						case clsEle_ENUM.ENUM_WIDTH.E_1950Hz_500Hz: val = 1950; break;
						case clsEle_ENUM.ENUM_WIDTH.E_2100Hz_600Hz: val = 2100; break;
						case clsEle_ENUM.ENUM_WIDTH.E_2250Hz_800Hz: val = 2250; break;
						case clsEle_ENUM.ENUM_WIDTH.E_2400Hz_1200Hz: val = 2400; break;
						case clsEle_ENUM.ENUM_WIDTH.E_2450Hz_1400Hz: val = 2450; break;
						case clsEle_ENUM.ENUM_WIDTH.E_2500Hz_1700Hz: val = 2500; break;
						case clsEle_ENUM.ENUM_WIDTH.E_2600Hz_2000Hz: val = 2600; break;
						case clsEle_ENUM.ENUM_WIDTH.E_2700Hz_2400Hz: val = 2700; break;
						case clsEle_ENUM.ENUM_WIDTH.E_2800Hz_3000Hz: val = 2800; break;
						case clsEle_ENUM.ENUM_WIDTH.E_2900Hz_3200Hz: val = 2900; break;
						case clsEle_ENUM.ENUM_WIDTH.E_3000Hz_3500Hz: val = 3000; break;
						case clsEle_ENUM.ENUM_WIDTH.E_3200Hz_4000Hz: val = 3200; break;
						case clsEle_ENUM.ENUM_WIDTH.E_3500Hz: val = 3500; break;
						case clsEle_ENUM.ENUM_WIDTH.E_4000Hz: val = 4000; break;
						// Any unlisted enum stores 3000, which reads back as E_3000Hz_3500Hz.
						default: val = 3000; break;
					}
					break;
				case clsEle_ENUM.ENUM_MODE_SELECT.E_CW_U:
				case clsEle_ENUM.ENUM_MODE_SELECT.E_CW_L:
				case clsEle_ENUM.ENUM_MODE_SELECT.E_RTTY_L:
				case clsEle_ENUM.ENUM_MODE_SELECT.E_RTTY_U:
				case clsEle_ENUM.ENUM_MODE_SELECT.E_PKT:
				case clsEle_ENUM.ENUM_MODE_SELECT.E_DATA_L:
				case clsEle_ENUM.ENUM_MODE_SELECT.E_DATA_U:
					switch (enum_width)
					{
						// In this group NAR_MIN_SSB stores 50 and MIN_SSB stores 450.
						case clsEle_ENUM.ENUM_WIDTH.NAR_MIN_SSB: val = 50; break;
						case clsEle_ENUM.ENUM_WIDTH.E_400Hz_100Hz: val = 100; break;
						case clsEle_ENUM.ENUM_WIDTH.E_600Hz_150Hz: val = 150; break;
						case clsEle_ENUM.ENUM_WIDTH.E_850Hz_200Hz: val = 200; break;
						case clsEle_ENUM.ENUM_WIDTH.E_1100Hz_250Hz: val = 250; break;
						case clsEle_ENUM.ENUM_WIDTH.E_1200Hz_300Hz: val = 300; break;
						case clsEle_ENUM.ENUM_WIDTH.E_1500Hz_350Hz: val = 350; break;
						case clsEle_ENUM.ENUM_WIDTH.E_1650Hz_400Hz: val = 400; break;
						case clsEle_ENUM.ENUM_WIDTH.MIN_SSB: val = 450; break;
						case clsEle_ENUM.ENUM_WIDTH.E_1950Hz_500Hz: val = 500; break;
						case clsEle_ENUM.ENUM_WIDTH.E_2100Hz_600Hz: val = 600; break;
						case clsEle_ENUM.ENUM_WIDTH.E_2250Hz_800Hz: val = 800; break;
						case clsEle_ENUM.ENUM_WIDTH.E_2400Hz_1200Hz: val = 1200; break;
						case clsEle_ENUM.ENUM_WIDTH.E_2450Hz_1400Hz: val = 1400; break;
						case clsEle_ENUM.ENUM_WIDTH.E_2500Hz_1700Hz: val = 1700; break;
						case clsEle_ENUM.ENUM_WIDTH.E_2600Hz_2000Hz: val = 2000; break;
						case clsEle_ENUM.ENUM_WIDTH.E_2700Hz_2400Hz: val = 2400; break;
						case clsEle_ENUM.ENUM_WIDTH.E_2800Hz_3000Hz: val = 3000; break;
						case clsEle_ENUM.ENUM_WIDTH.E_2900Hz_3200Hz: val = 3200; break;
						case clsEle_ENUM.ENUM_WIDTH.E_3000Hz_3500Hz: val = 3500; break;
						case clsEle_ENUM.ENUM_WIDTH.E_3200Hz_4000Hz: val = 4000; break;
						// E_3500Hz, E_4000Hz and any other unlisted enum land here. PKT gets 3200
						// and the rest get 500, which read back as E_2900Hz_3200Hz and
						// E_1950Hz_500Hz.
						default:
							if(wave == clsEle_ENUM.ENUM_MODE_SELECT.E_PKT)
							{
								val = 3200;
							}
							else
							{
								val = 500;
							}
							break;
					}
					break;
				case clsEle_ENUM.ENUM_MODE_SELECT.E_AM:
					val = 9000;
					break;
				case clsEle_ENUM.ENUM_MODE_SELECT.E_FM:
				case clsEle_ENUM.ENUM_MODE_SELECT.E_DATA_FM:
					val = 16000;
					break;
				default:
					break;
			}
			m_OPR_WIDTH_NAR.B16 = (UInt16)val;
		}

		/// <summary>
		/// Inverse of O_XXX_WIDTH_from_ENUM: matches the stored number against the table for the
		/// wave's group. For example, USB with 2400 gives E_2400Hz_1200Hz, while CW with 2400 gives
		/// E_2700Hz_2400Hz.
		/// </summary>
		public clsEle_ENUM.ENUM_WIDTH O_XXX_WIDTH_VAL_to_ENUM(clsEle_ENUM.ENUM_MODE_SELECT wave)
		{
			int val = m_OPR_WIDTH_NAR.B16;
			switch (wave)
			{
				case clsEle_ENUM.ENUM_MODE_SELECT.E_LSB:
				case clsEle_ENUM.ENUM_MODE_SELECT.E_USB:
					switch (val)
					{
						case 300: return clsEle_ENUM.ENUM_WIDTH.NAR_MIN_SSB;
						case 400: return clsEle_ENUM.ENUM_WIDTH.E_400Hz_100Hz;
						case 600: return clsEle_ENUM.ENUM_WIDTH.E_600Hz_150Hz;
						case 850: return clsEle_ENUM.ENUM_WIDTH.E_850Hz_200Hz;
						case 1100: return clsEle_ENUM.ENUM_WIDTH.E_1100Hz_250Hz;
						case 1200: return clsEle_ENUM.ENUM_WIDTH.E_1200Hz_300Hz;
						case 1500: return clsEle_ENUM.ENUM_WIDTH.E_1500Hz_350Hz;
						case 1650: return clsEle_ENUM.ENUM_WIDTH.E_1650Hz_400Hz;
						case 1800: return clsEle_ENUM.ENUM_WIDTH.MIN_SSB;
						case 1950: return clsEle_ENUM.ENUM_WIDTH.E_1950Hz_500Hz;
						case 2100: return clsEle_ENUM.ENUM_WIDTH.E_2100Hz_600Hz;
						case 2250: return clsEle_ENUM.ENUM_WIDTH.E_2250Hz_800Hz;
						case 2400: return clsEle_ENUM.ENUM_WIDTH.E_2400Hz_1200Hz;
						case 2450: return clsEle_ENUM.ENUM_WIDTH.E_2450Hz_1400Hz;
						case 2500: return clsEle_ENUM.ENUM_WIDTH.E_2500Hz_1700Hz;
						case 2600: return clsEle_ENUM.ENUM_WIDTH.E_2600Hz_2000Hz;
						case 2700: return clsEle_ENUM.ENUM_WIDTH.E_2700Hz_2400Hz;
						case 2800: return clsEle_ENUM.ENUM_WIDTH.E_2800Hz_3000Hz;
						case 2900: return clsEle_ENUM.ENUM_WIDTH.E_2900Hz_3200Hz;
						case 3000: return clsEle_ENUM.ENUM_WIDTH.E_3000Hz_3500Hz;
						case 3200: return clsEle_ENUM.ENUM_WIDTH.E_3200Hz_4000Hz;
						case 3500: return clsEle_ENUM.ENUM_WIDTH.E_3500Hz;
						case 4000: return clsEle_ENUM.ENUM_WIDTH.E_4000Hz;
						// An unmatched number defaults to E_3000Hz_3500Hz, the same enum that the
						// writer's default of 3000 maps back to.
						default: return clsEle_ENUM.ENUM_WIDTH.E_3000Hz_3500Hz;
					}
				case clsEle_ENUM.ENUM_MODE_SELECT.E_CW_U:
				case clsEle_ENUM.ENUM_MODE_SELECT.E_CW_L:
				case clsEle_ENUM.ENUM_MODE_SELECT.E_RTTY_L:
				case clsEle_ENUM.ENUM_MODE_SELECT.E_RTTY_U:
				case clsEle_ENUM.ENUM_MODE_SELECT.E_PKT:
				case clsEle_ENUM.ENUM_MODE_SELECT.E_DATA_L:
				case clsEle_ENUM.ENUM_MODE_SELECT.E_DATA_U:
					switch (val)
					{
						case 50: return clsEle_ENUM.ENUM_WIDTH.NAR_MIN_SSB;
						case 100: return clsEle_ENUM.ENUM_WIDTH.E_400Hz_100Hz;
						case 150: return clsEle_ENUM.ENUM_WIDTH.E_600Hz_150Hz;
						case 200: return clsEle_ENUM.ENUM_WIDTH.E_850Hz_200Hz;
						case 250: return clsEle_ENUM.ENUM_WIDTH.E_1100Hz_250Hz;
						case 300: return clsEle_ENUM.ENUM_WIDTH.E_1200Hz_300Hz;
						case 350: return clsEle_ENUM.ENUM_WIDTH.E_1500Hz_350Hz;
						case 400: return clsEle_ENUM.ENUM_WIDTH.E_1650Hz_400Hz;
						case 450: return clsEle_ENUM.ENUM_WIDTH.MIN_SSB;
						case 500: return clsEle_ENUM.ENUM_WIDTH.E_1950Hz_500Hz;
						case 600: return clsEle_ENUM.ENUM_WIDTH.E_2100Hz_600Hz;
						case 800: return clsEle_ENUM.ENUM_WIDTH.E_2250Hz_800Hz;
						case 1200: return clsEle_ENUM.ENUM_WIDTH.E_2400Hz_1200Hz;
						case 1400: return clsEle_ENUM.ENUM_WIDTH.E_2450Hz_1400Hz;
						case 1700: return clsEle_ENUM.ENUM_WIDTH.E_2500Hz_1700Hz;
						case 2000: return clsEle_ENUM.ENUM_WIDTH.E_2600Hz_2000Hz;
						case 2400: return clsEle_ENUM.ENUM_WIDTH.E_2700Hz_2400Hz;
						case 3000: return clsEle_ENUM.ENUM_WIDTH.E_2800Hz_3000Hz;
						case 3200: return clsEle_ENUM.ENUM_WIDTH.E_2900Hz_3200Hz;
						case 3500: return clsEle_ENUM.ENUM_WIDTH.E_3000Hz_3500Hz;
						case 4000: return clsEle_ENUM.ENUM_WIDTH.E_3200Hz_4000Hz;
						// For an unmatched number, PKT, DATA_L and DATA_U give E_2900Hz_3200Hz,
						// and CW and RTTY give E_1950Hz_500Hz.
						default:
							if(wave == clsEle_ENUM.ENUM_MODE_SELECT.E_PKT ||
								wave == clsEle_ENUM.ENUM_MODE_SELECT.E_DATA_L ||
								wave == clsEle_ENUM.ENUM_MODE_SELECT.E_DATA_U)
							{
								return clsEle_ENUM.ENUM_WIDTH.E_2900Hz_3200Hz;
							}
							return clsEle_ENUM.ENUM_WIDTH.E_1950Hz_500Hz;
					}
				// AM and FM return a fixed enum without looking at the stored number, so 9000 and
				// 16000 are never matched.
				case clsEle_ENUM.ENUM_MODE_SELECT.E_AM:
					return clsEle_ENUM.ENUM_WIDTH.E_400Hz_100Hz;
				case clsEle_ENUM.ENUM_MODE_SELECT.E_FM:
				case clsEle_ENUM.ENUM_MODE_SELECT.E_DATA_FM:
					return clsEle_ENUM.ENUM_WIDTH.E_600Hz_150Hz;
				default:
					break;
			}
			// Waves outside the listed groups reach here.
			return clsEle_ENUM.ENUM_WIDTH.E_3000Hz_3500Hz;
		}

		/// <summary>
		/// True only when the stored number is in the narrow subset for the wave's group: 300, 400,
		/// 600, 1100, 1200, 1500 or 1650 for LSB/USB, or the listed steps from 50 to 450 for CW,
		/// RTTY, PKT and DATA. AM, FM and any other wave give false.
		/// </summary>
		public bool IsNarWidthVal(clsEle_ENUM.ENUM_MODE_SELECT wave)
		{
			int val = m_OPR_WIDTH_NAR.B16;
			switch (wave)
			{
				case clsEle_ENUM.ENUM_MODE_SELECT.E_LSB:
				case clsEle_ENUM.ENUM_MODE_SELECT.E_USB:
					switch (val)
					{
						case 300:
						case 400:
						case 600:
						case 1100:
						case 1200:
						case 1500:
						case 1650:
							return true;
					}
					break;
				case clsEle_ENUM.ENUM_MODE_SELECT.E_CW_U:
				case clsEle_ENUM.ENUM_MODE_SELECT.E_CW_L:
				case clsEle_ENUM.ENUM_MODE_SELECT.E_RTTY_L:
				case clsEle_ENUM.ENUM_MODE_SELECT.E_RTTY_U:
				case clsEle_ENUM.ENUM_MODE_SELECT.E_PKT:
				case clsEle_ENUM.ENUM_MODE_SELECT.E_DATA_L:
				case clsEle_ENUM.ENUM_MODE_SELECT.E_DATA_U:
					switch (val)
					{
						case 50:
						case 100:
						case 150:
						case 200:
						case 250:
						case 300:
						case 350:
						case 400:
						case 450:
							return true;
					}
					break;
			}
			return false;
		}

		/// <summary>
		/// Picks the source's narrow or wide enum according to nar and stores it as the single
		/// width number for wave. Copy runs first, so that number is the last write. For example,
		/// narrow USB with O_XXX_WIDTH_NAR_VAL = E_1650Hz_400Hz stores 1650.
		/// </summary>
		public void ImportBaseMode(clsEle_MODE srcMODE, clsEle_ENUM.ENUM_NARROW_SETTING nar, clsEle_ENUM.ENUM_MODE_SELECT wave)
		{
			Copy(srcMODE);
			if (nar == clsEle_ENUM.ENUM_NARROW_SETTING.E_NARROW)
			{
				O_XXX_WIDTH_from_ENUM(srcMODE.O_XXX_WIDTH_NAR_VAL, wave, true);
			}
			else
			{
				O_XXX_WIDTH_from_ENUM(srcMODE.O_XXX_WIDTH_VAL, wave, false);
			}
		}

		/// <summary>
		/// The v2 width becomes whichever base enum nar selects, and the other enum gets a fixed
		/// value, because the v2 layout keeps only one width. When narrow is active, wide is set to
		/// E_3200Hz_4000Hz; when wide is active, narrow is set to E_600Hz_150Hz.
		/// </summary>
		public void ExportBaseMode(clsEle_MODE destMODE, clsEle_ENUM.ENUM_NARROW_SETTING nar, clsEle_ENUM.ENUM_MODE_SELECT wave)
		{
			destMODE.Copy(this);
			if (nar == clsEle_ENUM.ENUM_NARROW_SETTING.E_NARROW)
			{
				destMODE.O_XXX_WIDTH_NAR_VAL = O_XXX_WIDTH_VAL_to_ENUM(wave);
				destMODE.O_XXX_WIDTH_VAL = clsEle_ENUM.ENUM_WIDTH.E_3200Hz_4000Hz;
			}
			else
			{
				destMODE.O_XXX_WIDTH_VAL = O_XXX_WIDTH_VAL_to_ENUM(wave);
				destMODE.O_XXX_WIDTH_NAR_VAL = clsEle_ENUM.ENUM_WIDTH.E_600Hz_150Hz;
			}
		}
	}

	/// <summary>
	/// Two configuration bytes. Every property decodes bit fields of the second byte: 0x40 for
	/// P200, 0x20 for EXP, bits 3 and 4 for PWR and bits 0 to 2 for TS. m_SPEC1 is only copied.
	/// </summary>
	class clsEle_Spec
	{
		private clsBytePtr m_SPEC1;
		private clsBytePtr m_SPEC2;

		public clsEle_Spec(clsBytePtr p)
		{
			m_SPEC1 = p.OffsetPtr(0);
			m_SPEC2 = p.OffsetPtr(1);
		}

		public clsEle_ENUM.ENUM_P200 P200
		{
			get
			{
				// A set 0x40 bit reads as E_100W and a clear one as E_200W.
				if ((m_SPEC2.GetAt(0) & 0x40) > 0)
				{
					return clsEle_ENUM.ENUM_P200.E_100W;
				}
				return clsEle_ENUM.ENUM_P200.E_200W;
			}
			set
			{
				// Any enum whose integer value is above zero sets the bit; zero clears it.
				if (value > 0)
				{
					m_SPEC2.U8 |= 0x40;
				}
				else
				{
					m_SPEC2.U8 = (byte)(m_SPEC2.GetAt(0) & ~0x40);
				}
			}
		}

		public clsEle_ENUM.ENUM_EXP EXP
		{
			get
			{
				if ((m_SPEC2.GetAt(0) & 0x20) > 0)
				{
					return clsEle_ENUM.ENUM_EXP.E_TX_EXP_ON;
				}
				return clsEle_ENUM.ENUM_EXP.E_TX_EXP_OFF;
			}
			set
			{
				if (value > 0)
				{
					m_SPEC2.U8 |= 0x20;
				}
				else
				{
					m_SPEC2.U8 = (byte)(m_SPEC2.GetAt(0) & ~0x20);
				}
			}
		}

		public clsEle_ENUM.ENUM_PWR PWR
		{
			get { return (clsEle_ENUM.ENUM_PWR)((m_SPEC2.GetAt(0) & 0x18) >> 3); }
			// Clears bits 3 and 4 with 0xE7, then ORs in the value shifted left by 3, so value 2
			// gives 0x10. The value is not masked, so it is expected in 0 to 3.
			set { m_SPEC2.U8 = (byte)((m_SPEC2.GetAt(0) & 0xE7) | ((int)value << 3)); }
		}

		public clsEle_ENUM.ENUM_TS TS
		{
			get { return (clsEle_ENUM.ENUM_TS)(m_SPEC2.GetAt(0) & 0x07); }
			// Replaces bits 0 to 2 and keeps the upper five bits. The cast value is not masked, so
			// it is expected in 0 to 7.
			set { m_SPEC2.U8 = (byte)((m_SPEC2.GetAt(0) & 0xF8) | (byte)value); }
		}

		/// <summary>
		/// Copies one byte from each of src's two positions.
		/// </summary>
		public void Copy(clsEle_Spec src)
		{
			m_SPEC1.Copy(src.m_SPEC1, 1);
			m_SPEC2.Copy(src.m_SPEC2, 1);
		}
	}

	/// <summary>
	/// Holds a whole memory image of MEMCATALL_SIZE bytes: byte 0 is the key used by Encode and
	/// Decode, and channel data begins at offset 1.
	/// </summary>
	class AH068H_MemCatData : clsMemDataBase
	{
		public const int MEMCATALL_SIZE = 10570;

		private clsBytePtr m_Rand;

		public AH068H_MemUserData m_MemUserData;

		public AH068H_MemCatData()
		{
			var buff = new byte[MEMCATALL_SIZE];
			SetData(buff);
			SetDataRef();
		}
		/// <summary>
		/// A buffer shorter than MEMCATALL_SIZE makes the constructor return before SetData, which
		/// leaves m_MemUserData null; a longer buffer is accepted as given.
		/// </summary>
		public AH068H_MemCatData(byte[] buff)
		{
			if(buff.Length < MEMCATALL_SIZE)
			{
				return;
			}
			SetData(buff);
			SetDataRef();
		}

		/// <summary>
		/// Prints channels 0 to mno_max - 1, numbered from M-01. Each line shows the frequency and,
		/// for every mode group, the narrow flag as an integer plus both width strings.
		/// </summary>
		public void DebugDump(int mno_max)
		{
			var mem = m_MemUserData;
			for(int i = 0; i < mno_max; i++)
			{
				var ch = mem.m_MR_CH_AREA[i];
				Console.WriteLine("M-{0:00}: F={1} {2} {3} {4} {5} {6} {7}",
					i + 1, ch.OTHER.O_FREQ,
					String.Format("O_SSB_NAR={0} O_SSB_{1} O_SSB_{2}",
						(int)ch.Common.O_SSB_NAR, ch.SSB.OPR_WIDTH_NAR, ch.SSB.OPR_WIDTH),
					String.Format("O_CW_NAR={0} O_CW_{1} O_CW_{2}",
						(int)ch.Common.O_CW_NAR, ch.CW.OPR_WIDTH_NAR, ch.CW.OPR_WIDTH),
					String.Format("O_RTTY_NAR={0} O_RTTY_{1} O_RTTY_{2}",
						(int)ch.Common.O_RTTY_NAR, ch.RTTY.OPR_WIDTH_NAR, ch.RTTY.OPR_WIDTH),
					String.Format("O_PKT_NAR={0} O_DATA_{1} O_DATA_{2}",
						(int)ch.Common.O_PKT_NAR, ch.DATA.OPR_WIDTH_NAR, ch.DATA.OPR_WIDTH),
					String.Format("O_AM_NAR={0} O_AM_{1} O_AM_{2}",
						(int)ch.Common.O_AM_NAR, ch.AM.OPR_WIDTH_NAR, ch.AM.OPR_WIDTH),
					String.Format("O_FM_NAR={0} O_FM_{1} O_FM_{2} ",
						(int)ch.Common.O_FM_NAR, ch.FM.OPR_WIDTH_NAR, ch.FM.OPR_WIDTH)
				);
			}
		}

		/// <summary>
		/// Both constructors call this right after SetData; it takes its views from DataPtr, with
		/// the key at offset 0 and user data at offset 1.
		/// </summary>
		protected void SetDataRef()
		{
			m_Rand = DataPtr.OffsetPtr(0);

			m_MemUserData = new AH068H_MemUserData(DataPtr.OffsetPtr(1 + 0));
		}

		/// <summary>
		/// Copies the bytes into a new array, so the clone and this object do not share a buffer
		/// and edits to one leave the other unchanged.
		/// </summary>
		public AH068H_MemCatData CloneData()
		{
			byte[] data = new byte[this.GetData().Length];
			Array.Copy(this.GetData(), data, data.Length);
			return new AH068H_MemCatData(data);
		}

		public byte Rand
		{
			get { return m_Rand.GetAt(0); }
			set { m_Rand.U8 = value; }
		}

		/// <summary>
		/// The key is byte 0 of the data itself, so the output's first byte equals the input's.
		/// </summary>
		public byte[] GetEcodeData()
		{
			return Encode(GetData(), Rand);
		}

		/// <summary>
		/// Byte 0 becomes the key, and the key is added to each later byte modulo 256: with rand
		/// 0x20, 0xF0 becomes 0x10. An empty array throws at tmp[0].
		/// </summary>
		public static byte[] Encode(byte[] data, byte rand)
		{
			byte[] tmp = new byte[data.Length];
			tmp[0] = rand;
			for (int i = 1; i < data.Length; i++)
			{
				tmp[i] = (byte)((data[i] + rand) & 0xFF);
			}
			return tmp;
		}

		/// <summary>
		/// Reads the key from byte 0 and subtracts it from each later byte, adding 256 when the
		/// difference is negative. For example, 0x10 with key 0x20 gives 0x10 + 256 - 0x20 = 0xF0,
		/// undoing Encode.
		/// </summary>
		public static byte[] Decode(byte[] data)
		{
			byte[] tmp = new byte[data.Length];
			byte rand = data[0];
			tmp[0] = rand;
			for (int i = 1; i < data.Length; i++)
			{
				if (data[i] - rand < 0)
				{
					tmp[i] = (byte)((data[i] + 256 - rand) & 0xFF);
				}
				else
				{
					tmp[i] = (byte)((data[i] - rand) & 0xFF);
				}
			}
			return tmp;
		}

	}
}
