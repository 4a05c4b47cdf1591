/*
 * Holds numbered setting codes and two views that pack those codes into bit fields of a raw byte
 * record. Each view's constructor takes a clsBytePtr and keeps pointers made with OffsetPtr at
 * fixed offsets. Each property reads one byte or 16-bit word through its pointer, masks and shifts
 * out its field, and casts it to an enum or number. Setters read the byte, change only their own
 * bits and write it back, so other fields in the same byte keep their values. The classes hold no
 * setting values of their own; all state sits behind the pointers, and ZeroInit and Copy work on
 * ten bytes from the first one.
 */
using System;

namespace ZalsaRen
{
	/// <summary>
	/// The numeric value of each member is the raw code stored in a bit field, so members must not
	/// be reordered. A member named OVF_NUMBER follows the last real code and equals the count of
	/// real codes; for example, ENUM_ANT_SELECT.OVF_NUMBER is 3.
	/// </summary>
	class clsEle_ENUM
	{
		public enum ENUM_PWR
		{
			E_50W = 0,
			E_HF,
			E_10W,
			E_NO_LIMIT
		};
		public enum ENUM_RPT_SETTING
		{
			E_MINUS	= 0,
			E_SIMP,
			E_PLUS,
			OVF_NUMBER
		}
		public enum ENUM_ANT_SELECT
		{
			E_ANT1 = 0,
			E_ANT2,
			E_ANT3,
			OVF_NUMBER
		}
		public enum ENUM_ON_OFF
		{
			E_OFF = 0,
			E_ON
		};
		public enum ENUM_TONE_SETTING
		{
			E_OFF = 0,
			E_CTCSS_ENC,
			E_CTCSS_ENC_DEC,
			OVF_NUMBER
		};
		public enum ENUM_ATT_SETTING
		{
			E_OFF = 0,
			E_6dB,
			E_12dB,
			E_18dB
		};
		public enum ENUM_MODE_SELECT
		{
			E_LSB = 0,
			E_USB,
			E_CW_U,
			E_CW_L,
			E_AM,
			E_FM,
			E_RTTY_L,
			E_RTTY_U,
			E_PKT,
			E_DATA_L,
			E_DATA_U,
			E_DATA_FM,
			OVF_NUMBER
		};
        /// <summary>
        /// The numbering differs from ENUM_MODE_SELECT from index 5 on: 5 is E_AM_N_v2 here but
        /// E_FM there. A cast between the two enums by number therefore changes the mode.
        /// </summary>
        public enum ENUM_MODE_SELECTv2
        {
            E_LSB_v2 = 0,
            E_USB_v2,
            E_CW_U_v2,
            E_CW_L_v2,
            E_AM_v2,
            E_AM_N_v2,
            E_FM_v2,
            E_FM_N_v2,
            E_DATA_L_v2,
            E_DATA_U_v2,
            E_DATA_FM_v2,
            E_DATA_FM_N_v2,
            E_RTTY_L_v2,
            E_RTTY_U_v2,
            E_PKT_v2,
            OVF_NUMBER_v2
        };
		public enum ENUM_SSB_MODE
		{
			E_LSB = 0,
			E_USB
		};
		public enum ENUM_CW_MODE
		{
			E_CW_L = 0,
			E_CW_U
		};
		public enum ENUM_NARROW_SETTING
		{
			E_WIDE = 0,
			E_NARROW
		};
		public enum ENUM_IPO_SELECT
		{
			E_IPO1 = 0,
			E_IPO2,
			E_AMP1,
			E_AMP2
		};
		public enum ENUM_AGC_SETTING
		{
			E_AUTO = 0,
			E_FAST,
			E_MID,
			E_SLOW
		};
		public enum ENUM_RFIL_SETTING
		{
			E_AUTO = 0,
			E_300Hz,
			E_600Hz,
			E_1_2kHz,
			E_3kHz,
			E_12kHz
		};
		public enum ENUM_P200
		{
			E_200W = 0,
			E_100W
		};
		/// <summary>
		/// Only E_USA is given explicitly; the rest count up from it, so E_EU_B3 is 7.
		/// </summary>
		public enum ENUM_TS
		{
			E_USA = 0
			, E_JA
			, E_UK
			, E_EU_B2
			, E_THAI
			, E_CHN
			, E_EXP
            , E_EU_B3
		};
		public enum ENUM_EXP
		{
			E_TX_EXP_OFF = 0,
			E_TX_EXP_ON,
		};
		public enum ENUM_WIDTH
		{
			E_300Hz_50Hz = 0,
			E_400Hz_100Hz,
			E_600Hz_150Hz,
			E_850Hz_200Hz,
			E_1100Hz_250Hz,
			E_1200Hz_300Hz,
			E_1500Hz_350Hz,
			E_1650Hz_400Hz,
			E_1800Hz_450Hz,
			E_1950Hz_500Hz,
			E_2100Hz_600Hz,
			E_2250Hz_800Hz,
			E_2400Hz_1200Hz,
			E_2450Hz_1400Hz,
			E_2500Hz_1700Hz,
			E_2600Hz_2000Hz,
			E_2700Hz_2400Hz,
			E_2800Hz_3000Hz,
			E_2900Hz_3200Hz,
			E_3000Hz_3500Hz,
			E_3200Hz_4000Hz,
			E_3500Hz,
			E_4000Hz,
			/// <summary>
			/// These aliases mark index ranges within the list above. Narrow SSB covers 0 to 7 (300
			/// to 1650 Hz) and wide SSB covers 8 to 22. Narrow CW/RTTY/DATA covers 0 to 8 and wide
			/// covers 9 to 20, so each narrow range ends just before its wide range begins.
			/// </summary>
			NAR_MIN_SSB = E_300Hz_50Hz,
			NAR_MAX_SSB = E_1650Hz_400Hz,
			MIN_SSB = E_1800Hz_450Hz,
			MAX_SSB = E_4000Hz,
			NAR_MIN_CW_RTTY_DATA = E_300Hz_50Hz,
			NAR_MAX_CW_RTTY_DATA = E_1800Hz_450Hz,
			MIN_CW_RTTY_DATA = E_1950Hz_500Hz,
			MAX_CW_RTTY_DATA_v2 = E_3200Hz_4000Hz
		};
		public enum ScanType {SCAN=0,SKIP}
		public enum DisplayType {FREQ=0,NAME}
		public enum MemChDataStatus {BLANK=0,DELETE,UNDEFINED,VALID}
		public enum MChType {MCH=0,MP_L,MP_U}
	}
	/// <summary>
	/// The debugger shows O_WAVE in its summary of an instance. Properties read flag bytes one to
	/// seven only. Bytes eight to ten still have pointers and are included by ZeroInit and Copy.
	/// </summary>
	[System.Diagnostics.DebuggerDisplay("O_WAVE={O_WAVE}")]
	class clsEle_COMMON
	{
		protected clsBytePtr m_OPR_FLG1;
		protected clsBytePtr m_OPR_FLG2;
		protected clsBytePtr m_OPR_FLG3;
		protected clsBytePtr m_OPR_FLG4;
		protected clsBytePtr m_OPR_FLG5;
		protected clsBytePtr m_OPR_FLG6;
		protected clsBytePtr m_OPR_FLG7;
		protected clsBytePtr m_OPR_FLG8;
		protected clsBytePtr m_OPR_FLG9;
		protected clsBytePtr m_OPR_FLG10;

		/// <summary>
		/// Each pointer addresses one byte at offsets 0 to 9 from p, so p must have at least ten
		/// bytes behind it.
		/// </summary>
		public clsEle_COMMON(clsBytePtr p)
		{
			m_OPR_FLG1 = p.OffsetPtr(0);
			m_OPR_FLG2 = p.OffsetPtr(1);
			m_OPR_FLG3 = p.OffsetPtr(2);
			m_OPR_FLG4 = p.OffsetPtr(3);
			m_OPR_FLG5 = p.OffsetPtr(4);
			m_OPR_FLG6 = p.OffsetPtr(5);
			m_OPR_FLG7 = p.OffsetPtr(6);
			m_OPR_FLG8 = p.OffsetPtr(7);
			m_OPR_FLG9 = p.OffsetPtr(8);
			m_OPR_FLG10 = p.OffsetPtr(9);
		}

		/// <summary>
		/// Clearing all ten bytes puts every property at its zero code: E_LSB, E_CW_L, wave E_LSB,
		/// all flags off, E_ANT1, E_MINUS, tone off, ATT off, E_IPO1 and DNR level 0.
		/// </summary>
		public void ZeroInit()
		{
            m_OPR_FLG1.FillBytes(0, 10);
		}

		/// <summary>
		/// Copies the whole ten-byte record from src in one call, including the three bytes that
		/// have no property.
		/// </summary>
		public void Copy(clsEle_COMMON src)
		{
			m_OPR_FLG1.Copy(src.m_OPR_FLG1, 10);
		}
		/// <summary>
		/// Any value above E_LSB sets bit 7 and any other value clears it. The same single-bit
		/// pattern is used by every on/off and narrow property below, each with its own mask.
		/// </summary>
		public clsEle_ENUM.ENUM_SSB_MODE O_SSB_MODE			// bit 7
		{
			get
			{
				if ((m_OPR_FLG1.GetAt(0) & 0x80) > 0)
					return clsEle_ENUM.ENUM_SSB_MODE.E_USB;
				else
					return clsEle_ENUM.ENUM_SSB_MODE.E_LSB;
			}
			set
			{
				if (value > clsEle_ENUM.ENUM_SSB_MODE.E_LSB)
					m_OPR_FLG1.U8 = (byte)(m_OPR_FLG1.GetAt(0) | 0x80);
				else
					m_OPR_FLG1.U8 = (byte)(m_OPR_FLG1.GetAt(0) & ~0x80);
			}
		}
		public clsEle_ENUM.ENUM_CW_MODE O_CW_MODE			// bit 6
		{
			get
			{
				if ((m_OPR_FLG1.GetAt(0) & 0x40) > 0)
					return clsEle_ENUM.ENUM_CW_MODE.E_CW_U;
				else
					return clsEle_ENUM.ENUM_CW_MODE.E_CW_L;
			}
			set
			{
				if (value > clsEle_ENUM.ENUM_CW_MODE.E_CW_L)
					m_OPR_FLG1.U8 = (byte)(m_OPR_FLG1.GetAt(0) | 0x40);
				else
					m_OPR_FLG1.U8 = (byte)(m_OPR_FLG1.GetAt(0) & ~0x40);
			}
		}
		/// <summary>
		/// The low nibble can hold 0 to 15, but only 0 to 11 are defined codes, so a raw 12 to 15
		/// reads back as an undefined enum value. The setter keeps the high nibble and ORs in the
		/// value without masking it, so the value must be below 16. Example: byte 0xC0 written with
		/// E_FM (5) becomes 0xC5.
		/// </summary>
		public clsEle_ENUM.ENUM_MODE_SELECT O_WAVE			// bit 3-0
		{
			get
			{
				return ((clsEle_ENUM.ENUM_MODE_SELECT)(m_OPR_FLG1.GetAt(0) & 0x0f));
			}
			set
			{
				m_OPR_FLG1.U8 = (byte)((m_OPR_FLG1.GetAt(0) & 0xf0) | (byte)value);
			}
		}
		/// <summary>
		/// The second flag byte uses bits 7 and 4 to 0; bits 6 and 5 have no property.
		/// </summary>
		public clsEle_ENUM.ENUM_ON_OFF O_SCAN_SKIP			// bit 7
		{
			get
			{
				if( (m_OPR_FLG2.GetAt(0) & 0x80 ) > 0 )
					return clsEle_ENUM.ENUM_ON_OFF.E_ON;
				else
					return clsEle_ENUM.ENUM_ON_OFF.E_OFF;
			}
			set
			{
				if( value > clsEle_ENUM.ENUM_ON_OFF.E_OFF )
					m_OPR_FLG2.U8 = (byte)(m_OPR_FLG2.GetAt(0) | 0x80);
				else
					m_OPR_FLG2.U8 = (byte)(m_OPR_FLG2.GetAt(0) & ~0x80);
			}
		}
		public clsEle_ENUM.ENUM_ON_OFF O_RX_CLAR			// bit 4
		{
			get
			{
				if( (m_OPR_FLG2.GetAt(0) & 0x10 ) > 0 )
					return clsEle_ENUM.ENUM_ON_OFF.E_ON;
				else
					return clsEle_ENUM.ENUM_ON_OFF.E_OFF;
			}
			set
			{
				if( value > clsEle_ENUM.ENUM_ON_OFF.E_OFF )
					m_OPR_FLG2.U8 = (byte)(m_OPR_FLG2.GetAt(0) | 0x10);
				else
					m_OPR_FLG2.U8 = (byte)(m_OPR_FLG2.GetAt(0) & ~0x10);
			}
		}
		public clsEle_ENUM.ENUM_ON_OFF O_TX_CLAR			// bit 3
		{
			get
			{
				if( (m_OPR_FLG2.GetAt(0) & 0x8 ) > 0 )
					return clsEle_ENUM.ENUM_ON_OFF.E_ON;
				else
					return clsEle_ENUM.ENUM_ON_OFF.E_OFF;
			}
			set
			{
				if( value > clsEle_ENUM.ENUM_ON_OFF.E_OFF )
					m_OPR_FLG2.U8 = (byte)(m_OPR_FLG2.GetAt(0) | 0x8);
				else
					m_OPR_FLG2.U8 = (byte)(m_OPR_FLG2.GetAt(0) & ~0x8);
			}
		}
		public clsEle_ENUM.ENUM_ON_OFF O_TUNER				// bit 2
		{
			get
			{
				if( (m_OPR_FLG2.GetAt(0) & 0x4 ) > 0 )
					return clsEle_ENUM.ENUM_ON_OFF.E_ON;
				else
					return clsEle_ENUM.ENUM_ON_OFF.E_OFF;
			}
			set
			{
				if( value > clsEle_ENUM.ENUM_ON_OFF.E_OFF )
					m_OPR_FLG2.U8 = (byte)(m_OPR_FLG2.GetAt(0) | 0x4);
				else
					m_OPR_FLG2.U8 = (byte)(m_OPR_FLG2.GetAt(0) & ~0x4);
			}
		}
		public clsEle_ENUM.ENUM_ON_OFF O_vcTUNE				// bit 1
		{
			get
			{
				if( (m_OPR_FLG2.GetAt(0) & 0x2 ) > 0 )
					return clsEle_ENUM.ENUM_ON_OFF.E_ON;
				else
					return clsEle_ENUM.ENUM_ON_OFF.E_OFF;
			}
			set
			{
				if( value > clsEle_ENUM.ENUM_ON_OFF.E_OFF )
					m_OPR_FLG2.U8 = (byte)(m_OPR_FLG2.GetAt(0) | 0x2);
				else
					m_OPR_FLG2.U8 = (byte)(m_OPR_FLG2.GetAt(0) & ~0x2);
			}
		}
		public clsEle_ENUM.ENUM_ON_OFF O_USA_5MHz			// bit 0
		{
			get
			{
				if( (m_OPR_FLG2.GetAt(0) & 0x1 ) > 0 )
					return clsEle_ENUM.ENUM_ON_OFF.E_ON;
				else
					return clsEle_ENUM.ENUM_ON_OFF.E_OFF;
			}
			set
			{
				if( value > clsEle_ENUM.ENUM_ON_OFF.E_OFF )
					m_OPR_FLG2.U8 = (byte)(m_OPR_FLG2.GetAt(0) | 0x1);
				else
					m_OPR_FLG2.U8 = (byte)(m_OPR_FLG2.GetAt(0) & ~0x1);
			}
		}
		/// <summary>
		/// The getter masks 0xc0 and shifts right by 6, so a byte of 0x80 reads as 2 (E_ANT3). The
		/// setter keeps bits 5 to 0 and shifts the value left by 6; the final byte cast drops
		/// anything above bit 7. Example: a value of 5 becomes 0x140, and then 0x40 after the cast.
		/// </summary>
		public clsEle_ENUM.ENUM_ANT_SELECT O_ANT			// bit 7-6
		{
			get
			{
				return ((clsEle_ENUM.ENUM_ANT_SELECT)((m_OPR_FLG3.GetAt(0) & 0xc0) >> 6));
			}
			set
			{
				m_OPR_FLG3.U8 = (byte)((m_OPR_FLG3.GetAt(0) & 0x3f) | ((byte)value)<<6);
			}
		}
		/// <summary>
		/// Bits 3-2 of the third byte are taken with mask 0x0c and kept clear of the rest with
		/// 0xf3. Example: E_PLUS (2) written into 0x01 gives 0x09.
		/// </summary>
		public clsEle_ENUM.ENUM_RPT_SETTING O_RPT			// bit 3-2
		{
			get
			{
				return ((clsEle_ENUM.ENUM_RPT_SETTING)((m_OPR_FLG3.GetAt(0) & 0xc) >> 2));
			}
			set
			{
				m_OPR_FLG3.U8 = (byte)((m_OPR_FLG3.GetAt(0) & 0xf3) | ((byte)value)<<2);
			}
		}
		public clsEle_ENUM.ENUM_ON_OFF O_NB					// bit 1
		{
			get
			{
				if ((m_OPR_FLG3.GetAt(0) & 0x2) > 0)
					return clsEle_ENUM.ENUM_ON_OFF.E_ON;
				else
					return clsEle_ENUM.ENUM_ON_OFF.E_OFF;
			}
			set
			{
				if (value > clsEle_ENUM.ENUM_ON_OFF.E_OFF)
					m_OPR_FLG3.U8 = (byte)(m_OPR_FLG3.GetAt(0) | 0x2);
				else
					m_OPR_FLG3.U8 = (byte)(m_OPR_FLG3.GetAt(0) & ~0x2);
			}
		}
		/// <summary>
		/// Three bits can hold 0 to 7, but only codes 0 to 2 are defined. Raw values of 3 or more
		/// read back as undefined enum values. The setter keeps bits 7-6 and 2-0 with mask 0xc7.
		/// </summary>
		public clsEle_ENUM.ENUM_TONE_SETTING O_TONE			// bit 5-3
		{
			get
			{
				return ((clsEle_ENUM.ENUM_TONE_SETTING)((m_OPR_FLG4.GetAt(0) & 0x38) >> 3));
			}
			set
			{
				m_OPR_FLG4.U8 = (byte)((m_OPR_FLG4.GetAt(0) & 0xc7) | ((byte)value)<<3);
			}
		}
		/// <summary>
		/// The two bits hold exactly the four ATT codes. The setter ORs the value in unmasked, so
		/// the value must stay below 4.
		/// </summary>
		public clsEle_ENUM.ENUM_ATT_SETTING O_ATT			// bit 1-0
		{
			get
			{
				return ((clsEle_ENUM.ENUM_ATT_SETTING)(m_OPR_FLG4.GetAt(0) & 0x3));
			}
			set
			{
				m_OPR_FLG4.U8 = (byte)((m_OPR_FLG4.GetAt(0) & 0xfc) | (byte)value);
			}
		}
		/// <summary>
		/// The fifth byte carries narrow flags at bits 7, 5, 4, 3, 2 and 1; bits 6 and 0 have no
		/// property. A set bit means E_NARROW.
		/// </summary>
		public clsEle_ENUM.ENUM_NARROW_SETTING O_SSB_NAR	// bit 7
		{
			get
			{
				if ((m_OPR_FLG5.GetAt(0) & 0x80) > 0)
					return clsEle_ENUM.ENUM_NARROW_SETTING.E_NARROW;
				else
					return clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE;
			}
			set
			{
				if (value > clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE)
					m_OPR_FLG5.U8 = (byte)(m_OPR_FLG5.GetAt(0) | 0x80);
				else
					m_OPR_FLG5.U8 = (byte)(m_OPR_FLG5.GetAt(0) & ~0x80);
			}
		}
		public clsEle_ENUM.ENUM_NARROW_SETTING O_CW_NAR	// bit 5
		{
			get
			{
				if ((m_OPR_FLG5.GetAt(0) & 0x20) > 0)
					return clsEle_ENUM.ENUM_NARROW_SETTING.E_NARROW;
				else
					return clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE;
			}
			set
			{
				if (value > clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE)
					m_OPR_FLG5.U8 = (byte)(m_OPR_FLG5.GetAt(0) | 0x20);
				else
					m_OPR_FLG5.U8 = (byte)(m_OPR_FLG5.GetAt(0) & ~0x20);
			}
		}
		public clsEle_ENUM.ENUM_NARROW_SETTING O_FM_NAR	// bit 4
		{
			get
			{
				if ((m_OPR_FLG5.GetAt(0) & 0x10) > 0)
					return clsEle_ENUM.ENUM_NARROW_SETTING.E_NARROW;
				else
					return clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE;
			}
			set
			{
				if (value > clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE)
					m_OPR_FLG5.U8 = (byte)(m_OPR_FLG5.GetAt(0) | 0x10);
				else
					m_OPR_FLG5.U8 = (byte)(m_OPR_FLG5.GetAt(0) & ~0x10);
			}
		}
		public clsEle_ENUM.ENUM_NARROW_SETTING O_RTTY_NAR	// bit 3
		{
			get
			{
				if ((m_OPR_FLG5.GetAt(0) & 0x8) > 0)
					return clsEle_ENUM.ENUM_NARROW_SETTING.E_NARROW;
				else
					return clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE;
			}
			set
			{
				if (value > clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE)
					m_OPR_FLG5.U8 = (byte)(m_OPR_FLG5.GetAt(0) | 0x8);
				else
					m_OPR_FLG5.U8 = (byte)(m_OPR_FLG5.GetAt(0) & ~0x8);
			}
		}
		public clsEle_ENUM.ENUM_NARROW_SETTING O_PKT_NAR	// bit 2
		{
			get
			{
				if ((m_OPR_FLG5.GetAt(0) & 0x4) > 0)
					return clsEle_ENUM.ENUM_NARROW_SETTING.E_NARROW;
				else
					return clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE;
			}
			set
			{
				if (value > clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE)
					m_OPR_FLG5.U8 = (byte)(m_OPR_FLG5.GetAt(0) | 0x4);
				else
					m_OPR_FLG5.U8 = (byte)(m_OPR_FLG5.GetAt(0) & ~0x4);
			}
		}
		public clsEle_ENUM.ENUM_NARROW_SETTING O_AM_NAR	// bit 1
		{
			get
			{
				if ((m_OPR_FLG5.GetAt(0) & 0x2) > 0)
					return clsEle_ENUM.ENUM_NARROW_SETTING.E_NARROW;
				else
					return clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE;
			}
			set
			{
				if (value > clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE)
					m_OPR_FLG5.U8 = (byte)(m_OPR_FLG5.GetAt(0) | 0x2);
				else
					m_OPR_FLG5.U8 = (byte)(m_OPR_FLG5.GetAt(0) & ~0x2);
			}
		}
		public clsEle_ENUM.ENUM_ON_OFF O_TAG				// bit 7
		{
			get
			{
				if( (m_OPR_FLG6.GetAt(0) & 0x80 ) > 0 )
					return clsEle_ENUM.ENUM_ON_OFF.E_ON;
				else
					return clsEle_ENUM.ENUM_ON_OFF.E_OFF;
			}
			set
			{
				if( value > clsEle_ENUM.ENUM_ON_OFF.E_OFF )
					m_OPR_FLG6.U8 = (byte)(m_OPR_FLG6.GetAt(0) | 0x80);
				else
					m_OPR_FLG6.U8 = (byte)(m_OPR_FLG6.GetAt(0) & ~0x80);
			}
		}
		/// <summary>
		/// The two low bits hold exactly the four IPO codes. The value is ORed in unmasked, so it
		/// must stay below 4.
		/// </summary>
		public clsEle_ENUM.ENUM_IPO_SELECT O_IPO			// bit 1-0
		{
			get
			{
				return ((clsEle_ENUM.ENUM_IPO_SELECT)(m_OPR_FLG6.GetAt(0) & 0x3));
			}
			set
			{
				m_OPR_FLG6.U8 = (byte)((m_OPR_FLG6.GetAt(0) & 0xfc) | (byte)value);
			}
		}
		/// <summary>
		/// Bit 4 of the seventh byte shares the byte with O_DNR_Level in bits 3-0.
		/// </summary>
		public clsEle_ENUM.ENUM_ON_OFF O_DNR_EN			// bit 4
		{
			get
			{
				if ((m_OPR_FLG7.GetAt(0) & 0x10) > 0)
					return clsEle_ENUM.ENUM_ON_OFF.E_ON;
				else
					return clsEle_ENUM.ENUM_ON_OFF.E_OFF;
			}
			set
			{
				if (value > clsEle_ENUM.ENUM_ON_OFF.E_OFF)
					m_OPR_FLG7.U8 = (byte)(m_OPR_FLG7.GetAt(0) | 0x10);
				else
					m_OPR_FLG7.U8 = (byte)(m_OPR_FLG7.GetAt(0) & ~0x10);
			}
		}
		/// <summary>
		/// A raw level of 0 to 15 is stored in the low nibble. The setter does not mask the value,
		/// so 16 or more would also set bit 4, which O_DNR_EN reads.
		/// </summary>
		public byte O_DNR_Level
		{
			get
			{
				return ((byte)(m_OPR_FLG7.GetAt(0) & 0xf));
			}
			set
			{
				m_OPR_FLG7.U8 = (byte)((m_OPR_FLG7.GetAt(0) & 0xf0) | value);
			}
		}
	}
	/// <summary>
	/// Views a ten-byte record laid out as follows: two flag bytes at offsets 0 and 1, 16-bit words
	/// at 2 and 4, two width bytes at 6 and 7, and a 16-bit word at 8.
	/// </summary>
	class clsEle_MODE
	{
		protected clsBytePtr m_OPR_FLG1;
		protected clsBytePtr m_OPR_FLG2;
		protected clsBytePtr m_OPR_CONT;
		protected clsBytePtr m_OPR_NOTCH;
		protected clsBytePtr m_OPR_WIDTH_NAR;
		protected clsBytePtr m_OPR_WIDTH;
		protected clsBytePtr m_OPR_SHIFT;

		/// <summary>
		/// Shows the raw byte as two hex digits; for example, 0x0C gives "WIDTH_NAR=0C". OPR_WIDTH
		/// is virtual, so a subclass can replace its text.
		/// </summary>
		public string OPR_WIDTH_NAR
		{
			get
			{
				return (string.Format("WIDTH_NAR={0:X2}", m_OPR_WIDTH_NAR.U8));
			}
		}
		public virtual string OPR_WIDTH
		{
			get
			{
				return (string.Format("WIDTH={0:X2}", m_OPR_WIDTH.U8));
			}
		}
		/// <summary>
		/// Offsets 3 and 5 get no pointer because the 16-bit words read at 2 and 4 also take those
		/// bytes. The SHIFT word at 8 ends the record at byte 9.
		/// </summary>
		public clsEle_MODE(clsBytePtr p)
		{
			m_OPR_FLG1 = p.OffsetPtr(0);
			m_OPR_FLG2 = p.OffsetPtr(1);
			m_OPR_CONT = p.OffsetPtr(2);
			m_OPR_NOTCH = p.OffsetPtr(4);
			m_OPR_WIDTH_NAR = p.OffsetPtr(6);
			m_OPR_WIDTH = p.OffsetPtr(7);
			m_OPR_SHIFT = p.OffsetPtr(8);
		}

		/// <summary>
		/// The ten bytes cleared here cover every field, up to and including the SHIFT word.
		/// </summary>
		public void ZeroInit()
		{
			m_OPR_FLG1.FillBytes(0, 10);
		}

		public void Copy(clsEle_MODE src)
		{
			m_OPR_FLG1.Copy(src.m_OPR_FLG1, 10);
		}
		// OPR_FLG1
		public clsEle_ENUM.ENUM_ON_OFF O_XXX_NOTCH		// bit 7
		{
			// The first flag byte has on/off flags at bits 7, 6, 5, 1 and 0; bits 4 to 2 have no
			// property here.
			get
			{
				if ((m_OPR_FLG1.GetAt(0) & 0x80) > 0)
					return clsEle_ENUM.ENUM_ON_OFF.E_ON;
				else
					return clsEle_ENUM.ENUM_ON_OFF.E_OFF;
			}
			set
			{
				if (value > clsEle_ENUM.ENUM_ON_OFF.E_OFF)
					m_OPR_FLG1.U8 = (byte)(m_OPR_FLG1.GetAt(0) | 0x80);
				else
					m_OPR_FLG1.U8 = (byte)(m_OPR_FLG1.GetAt(0) & ~0x80);
			}
		}
		public clsEle_ENUM.ENUM_ON_OFF O_XXX_CONT		// bit 6
		{
			get
			{
				if ((m_OPR_FLG1.GetAt(0) & 0x40) > 0)
					return clsEle_ENUM.ENUM_ON_OFF.E_ON;
				else
					return clsEle_ENUM.ENUM_ON_OFF.E_OFF;
			}
			set
			{
				if (value > clsEle_ENUM.ENUM_ON_OFF.E_OFF)
					m_OPR_FLG1.U8 = (byte)(m_OPR_FLG1.GetAt(0) | 0x40);
				else
					m_OPR_FLG1.U8 = (byte)(m_OPR_FLG1.GetAt(0) & ~0x40);
			}
		}
		public clsEle_ENUM.ENUM_ON_OFF O_XXX_APF		// bit 5
		{
			get
			{
				if ((m_OPR_FLG1.GetAt(0) & 0x20) > 0)
					return clsEle_ENUM.ENUM_ON_OFF.E_ON;
				else
					return clsEle_ENUM.ENUM_ON_OFF.E_OFF;
			}
			set
			{
				if (value > clsEle_ENUM.ENUM_ON_OFF.E_OFF)
					m_OPR_FLG1.U8 = (byte)(m_OPR_FLG1.GetAt(0) | 0x20);
				else
					m_OPR_FLG1.U8 = (byte)(m_OPR_FLG1.GetAt(0) & ~0x20);
			}
		}
		public clsEle_ENUM.ENUM_ON_OFF O_XXX_BK_IN		// bit 1
		{
			get
			{
				if ((m_OPR_FLG1.GetAt(0) & 0x2) > 0)
					return clsEle_ENUM.ENUM_ON_OFF.E_ON;
				else
					return clsEle_ENUM.ENUM_ON_OFF.E_OFF;
			}
			set
			{
				if (value > clsEle_ENUM.ENUM_ON_OFF.E_OFF)
					m_OPR_FLG1.U8 = (byte)(m_OPR_FLG1.GetAt(0) | 0x2);
				else
					m_OPR_FLG1.U8 = (byte)(m_OPR_FLG1.GetAt(0) & ~0x2);
			}
		}
		public clsEle_ENUM.ENUM_ON_OFF O_XXX_MONI		// bit 0
		{
			get
			{
				if ((m_OPR_FLG1.GetAt(0) & 0x1) > 0)
					return clsEle_ENUM.ENUM_ON_OFF.E_ON;
				else
					return clsEle_ENUM.ENUM_ON_OFF.E_OFF;
			}
			set
			{
				if (value > clsEle_ENUM.ENUM_ON_OFF.E_OFF)
					m_OPR_FLG1.U8 = (byte)(m_OPR_FLG1.GetAt(0) | 0x1);
				else
					m_OPR_FLG1.U8 = (byte)(m_OPR_FLG1.GetAt(0) & ~0x1);
			}
		}
		// OPR_FLG2
		public clsEle_ENUM.ENUM_ON_OFF O_XXX_DNF			// bit 7
		{
			// The second flag byte holds DNF at bit 7, AGC_OFF at bit 6, AGC in bits 5-4 and RFIL
			// in bits 2-0. Bit 3 has no property.
			get
			{
				if( (m_OPR_FLG2.GetAt(0) & 0x80 ) > 0 )
					return clsEle_ENUM.ENUM_ON_OFF.E_ON;
				else
					return clsEle_ENUM.ENUM_ON_OFF.E_OFF;
			}
			set
			{
				if( value > clsEle_ENUM.ENUM_ON_OFF.E_OFF )
					m_OPR_FLG2.U8 = (byte)(m_OPR_FLG2.GetAt(0) | 0x80);
				else
					m_OPR_FLG2.U8 = (byte)(m_OPR_FLG2.GetAt(0) & ~0x80);
			}
		}
		public clsEle_ENUM.ENUM_ON_OFF O_XXX_AGC_OFF		// bit 6
		{
			get
			{
				if ((m_OPR_FLG2.GetAt(0) & 0x40) > 0)
					return clsEle_ENUM.ENUM_ON_OFF.E_ON;
				else
					return clsEle_ENUM.ENUM_ON_OFF.E_OFF;
			}
			set
			{
				if (value > clsEle_ENUM.ENUM_ON_OFF.E_OFF)
					m_OPR_FLG2.U8 = (byte)(m_OPR_FLG2.GetAt(0) | 0x40);
				else
					m_OPR_FLG2.U8 = (byte)(m_OPR_FLG2.GetAt(0) & ~0x40);
			}
		}
		public clsEle_ENUM.ENUM_AGC_SETTING O_XXX_AGC	// bit 5-4
		{
			get
			{
				// The getter masks 0x30 and shifts right by 4, so 0x20 reads as E_MID. The four
				// AGC codes fill the two bits, and the setter keeps the other bits with mask 0xcf.
				return ((clsEle_ENUM.ENUM_AGC_SETTING)((m_OPR_FLG2.GetAt(0) & 0x30) >> 4));
			}
			set
			{
				m_OPR_FLG2.U8 = (byte)((m_OPR_FLG2.GetAt(0) & 0xcf) | ((byte)value)<<4);
			}
		}
		public clsEle_ENUM.ENUM_RFIL_SETTING O_XXX_RFIL	// bit 2-0
		{
			get
			{
				// Three bits hold 0 to 7, but only 0 to 5 are defined. The converters below send a
				// raw 6 or 7 to their def argument.
				return ((clsEle_ENUM.ENUM_RFIL_SETTING)(m_OPR_FLG2.GetAt(0) & 0x7));
			}
			set
			{
				m_OPR_FLG2.U8 = (byte)((m_OPR_FLG2.GetAt(0) & 0xf8) | (byte)value);
			}
		}
		/// <summary>
		/// The switch reads the code once and moves it at most one step. AUTO, 300 Hz and 600 Hz
		/// stay as they are. 1.2 kHz (3) becomes 3 kHz (4), and 3 kHz (4) becomes 12 kHz (5).
		/// E_12kHz and the raw values 6 and 7 fall to default and become def.
		/// </summary>
		public void RFIL_Convert_forImport(clsEle_ENUM.ENUM_RFIL_SETTING def)
		{
			switch (O_XXX_RFIL)
			{
				case clsEle_ENUM.ENUM_RFIL_SETTING.E_AUTO:
				case clsEle_ENUM.ENUM_RFIL_SETTING.E_300Hz:
				case clsEle_ENUM.ENUM_RFIL_SETTING.E_600Hz:
					break;
				case clsEle_ENUM.ENUM_RFIL_SETTING.E_1_2kHz:
					O_XXX_RFIL = (clsEle_ENUM.ENUM_RFIL_SETTING)(O_XXX_RFIL + 1);	// 1.2k => 3kHz
					break;
				case clsEle_ENUM.ENUM_RFIL_SETTING.E_3kHz:
					O_XXX_RFIL = (clsEle_ENUM.ENUM_RFIL_SETTING)(O_XXX_RFIL+ 1);	// 3k => 12kHz
					break;
				default:
					O_XXX_RFIL = def;
					break;
			}
		}
		/// <summary>
		/// This mostly reverses the import mapping: 12 kHz (5) becomes 4, and 3 kHz (4) becomes 3.
		/// A 1.2 kHz record therefore goes to 3 kHz on import and returns to 1.2 kHz here. A stored
		/// 1.2 kHz and the raw values 6 and 7 become def.
		/// </summary>
		public void RFIL_Convert_for_AH076H(clsEle_ENUM.ENUM_RFIL_SETTING def)
		{
			switch (O_XXX_RFIL)
			{
				case clsEle_ENUM.ENUM_RFIL_SETTING.E_AUTO:
				case clsEle_ENUM.ENUM_RFIL_SETTING.E_300Hz:
				case clsEle_ENUM.ENUM_RFIL_SETTING.E_600Hz:
					break;
				case clsEle_ENUM.ENUM_RFIL_SETTING.E_1_2kHz:
					O_XXX_RFIL = def;												// 1.2k => default
					break;
				case clsEle_ENUM.ENUM_RFIL_SETTING.E_3kHz:
					O_XXX_RFIL = (clsEle_ENUM.ENUM_RFIL_SETTING)(O_XXX_RFIL- 1);	// 3k => 1.2kHz
					break;
				case clsEle_ENUM.ENUM_RFIL_SETTING.E_12kHz:
					O_XXX_RFIL = (clsEle_ENUM.ENUM_RFIL_SETTING)(O_XXX_RFIL- 1);	// 12kHz => 3kHz
					break;
				default:
					O_XXX_RFIL = def;
					break;
			}
		}
		/// <summary>
		/// The current code is read once into rfil, and the loop stops at the first match, so def
		/// is written at most once. Duplicates in the list do nothing extra, and an empty list
		/// leaves the setting unchanged.
		/// </summary>
		public void RFIL_Invalid_Convert(clsEle_ENUM.ENUM_RFIL_SETTING[] invalid_rfil, clsEle_ENUM.ENUM_RFIL_SETTING def)
		{
			clsEle_ENUM.ENUM_RFIL_SETTING rfil = O_XXX_RFIL;
			foreach (clsEle_ENUM.ENUM_RFIL_SETTING v in invalid_rfil)
			{
				if (rfil == v)
				{
					O_XXX_RFIL = def;
					break;
				}
			}
		}
		// CONT
		public uint O_XXX_CONT_VAL
		{
			get
			{
				// The stored word counts units of ten, so a stored 150 reads as 1500.
				return (uint)(m_OPR_CONT.GetAtB16(0x00) * 10);
			}
			set
			{
				// Division by ten truncates: writing 1234 stores 123, which reads back as 1230. A
				// quotient above 65535 keeps only its low 16 bits when the ushort cast is
				// unchecked.
				m_OPR_CONT.B16 = (ushort)(value / 10);
			}
		}
		// NOTCH
		public uint O_XXX_NOTCH_VAL
		{
			get
			{
				// Uses the same times-ten scaling as O_XXX_CONT_VAL, with the same truncation on
				// write.
				return (uint)(m_OPR_NOTCH.GetAtB16(0x00) * 10);
			}
			set
			{
				m_OPR_NOTCH.B16 = (ushort)(value / 10);
			}
		}
		// WIDTH_NAR
		public clsEle_ENUM.ENUM_WIDTH O_XXX_WIDTH_NAR_VAL
		{
			get
			{
				// The whole byte is used as an ENUM_WIDTH index with no range check. Bytes above
				// 22 (E_4000Hz) read back as undefined values. The NAR_MIN and NAR_MAX aliases
				// give the narrow range.
				return ((clsEle_ENUM.ENUM_WIDTH)(m_OPR_WIDTH_NAR.GetAt(0)));
			}
			set
			{
				m_OPR_WIDTH_NAR.U8 = (byte)value;
			}
		}
		// WIDTH
		public clsEle_ENUM.ENUM_WIDTH O_XXX_WIDTH_VAL
		{
			get
			{
				// Uses the whole byte as an ENUM_WIDTH index, like WIDTH_NAR. The MIN_ and MAX_
				// aliases give the wide ranges.
				return ((clsEle_ENUM.ENUM_WIDTH)(m_OPR_WIDTH.GetAt(0)));
			}
			set
			{
				m_OPR_WIDTH.U8 = (byte)value;
			}
		}
		// SHIFT
		public Int16 O_XXX_SHIFT_VAL
		{
			get
			{
				// The signed value is stored as its 16-bit two's-complement pattern. Example: -100
				// is written as 0xFF9C and reads back as -100.
				return ((Int16)(m_OPR_SHIFT.GetAtB16(0x00)));
			}
			set
			{
				m_OPR_SHIFT.B16 = (ushort)(value);
			}
		}
	}
}
