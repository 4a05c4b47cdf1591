/*
 * Holds one band's receiver settings as plain integers and turns them into either one batch of CAT
 * command bytes or a readable text dump. An item is filled from a ChParam plus a separate
 * frequency, or by copying another item field by field. SetAllCat and SetAllCat_unuse build their
 * requests in a private MemoryStream subclass in a fixed order: mode, frequency, AGC, break-in,
 * clarifier, RF path, tuner, filters, DSP, contour/APF, then repeater. They log the bytes as ASCII
 * and hand the whole array to CatWriteParam.Request in one call. Flags chosen from the mode decide
 * which groups go in.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;

namespace ZalsaRen {
    /// <summary>
    /// Two-value switch type that several int fields below are read and written through by casting.
    /// </summary>
    class clsBandDataEnum {
        public enum ENUM_ON_OFF { E_OFF = 0, E_ON };
    }

    /// <summary>
    /// Settings for one band. Every field is a raw int, and the switch properties only cast in and
    /// out, so none of the ranges in the trailing comments is checked here.
    /// </summary>
    class BandDataItem {
        private int m_FREQ;     //8
        private int m_Ant; 	// 0..3
        private int m_Att; 	// 0..3
        private int m_Ipo; 	// 0:IPO, 1:AMP1, 2:AMP2
        private int m_Rfil; 	// 0..3
        private int m_Tuner; 	// 0:TUN OFF, 1:TUN ON

        private int m_vcTune; 	// VCTUN		0:OFF, 1:RX, 2:TX/RX
        private int m_Agc; 	// AGC		0:OFF, 1:FAST, 2:MID, 3:SLOW
        private int m_BkIn; 	// BKIN		0:OFF,1:SEMI, 2:FULL
        private int m_CLAR_RX;  // 0:OFF:1:ON
        private int m_CLAR_TX;	// 0:OFF:1:ON
        private int m_CLAR_OFFSET; // [hz]

        private int m_Wave;	//0..7
        private int m_ContourEn; 	//CONT(E.CONT):	0:OFF, 1:ON
        private int m_Contour;   	//CONT.VALUE	50..3200Hz, 50Hz step
        private int m_Dnf; 	//DNF		0:OFF, 1:ON
        private int m_DnrLev; 	//DNR.level	0..15
        private int m_DnrEn; 	//DNR		0:OFF, 1:ON
        private int m_Moni;		//0:MONI.OFF, 1:MONI.ON
        private int m_Nb; 	//NB		0:OFF, 1:NB1, 2:NB2
        private int m_NotchEn; 	//NOTCH.En	0:NOTCH.OFF, 1:NOTCH.ON
        private int m_Notch;	//NOTCH.value	1..320 (step=100Hz)
        private int m_Shift;	//SHIFT		0x08:Max, 0x7F:Center, 0xF7:Min
        private int m_Width; 	//WIDTH		1.8kHz:0x0D(13), 2.5kHz:0x13(19)

        private int m_Rpt; 	//RPT-OFS	-600kHz~600kHz, 10kHz step
        private int m_Tone; 	//Tone		0x05..0x34 (1.8~162.2 Hz)
        private int m_TsqEnc; 	//TSQ/ENC	0:OFF, 1:TSQ, 2:ENC

        private int m_Apf;      // 0: OFF, 1: EN
        private int m_ApfFreq;  // -250~250Hz, 10Hz step

        public int FREQ { get { return m_FREQ; } set { m_FREQ = value; } }

        public int ANT { get { return m_Ant; } set { m_Ant = value; } }

        public int ATT { get { return m_Att; } set { m_Att = value; } }

        public int IPO { get { return m_Ipo; } set { m_Ipo = value;} }

        public int RFIL { get { return m_Rfil;} set { m_Rfil = value; } }

        /// <summary>
        /// The cast does not check range, here or in the other switch properties. A stored value
        /// other than 0 or 1 reads back as an unnamed ENUM_ON_OFF value and prints as its number.
        /// </summary>
        public clsBandDataEnum.ENUM_ON_OFF TUNER { get { return (clsBandDataEnum.ENUM_ON_OFF)m_Tuner; } set { m_Tuner = (int)value; } }

        public clsBandDataEnum.ENUM_ON_OFF VCTUNE { get { return (clsBandDataEnum.ENUM_ON_OFF)m_vcTune; } set { m_vcTune = (int)value; } }

        public int AGC { get { return m_Agc; } set { m_Agc = value; } }

        public clsBandDataEnum.ENUM_ON_OFF BK_IN { get { return (clsBandDataEnum.ENUM_ON_OFF)m_BkIn; } set { m_BkIn = (int)value; } }

        public clsBandDataEnum.ENUM_ON_OFF CLAR_RX { get { return (clsBandDataEnum.ENUM_ON_OFF)m_CLAR_RX; } set { m_CLAR_RX = (int)value; } }

        public clsBandDataEnum.ENUM_ON_OFF CLAR_TX { get { return (clsBandDataEnum.ENUM_ON_OFF)m_CLAR_TX; } set { m_CLAR_TX = (int)value; } }

        public int CLAR_OFFSET { get { return m_CLAR_OFFSET; } set { m_CLAR_OFFSET = value; } }

        public int WAVE { get { return m_Wave; } set { m_Wave = value; } }

        public clsBandDataEnum.ENUM_ON_OFF CONTOUR_EN { get { return (clsBandDataEnum.ENUM_ON_OFF)m_ContourEn; } set { m_ContourEn = (int)value; } }

        public int CONTOUR { get { return m_Contour; } set { m_Contour = value; } }

        public clsBandDataEnum.ENUM_ON_OFF DNF { get { return (clsBandDataEnum.ENUM_ON_OFF)m_Dnf; } set { m_Dnf = (int)value; } }

        public int DNR_LEV { get { return m_DnrLev; } set { m_DnrLev = value; } }

        public clsBandDataEnum.ENUM_ON_OFF DNR_EN { get { return (clsBandDataEnum.ENUM_ON_OFF)m_DnrEn; } set { m_DnrEn = (int)value; } }

        public clsBandDataEnum.ENUM_ON_OFF MONI { get { return (clsBandDataEnum.ENUM_ON_OFF)m_Moni; } set { m_Moni = (int)value; } }

        public clsBandDataEnum.ENUM_ON_OFF NB { get { return (clsBandDataEnum.ENUM_ON_OFF)m_Nb; } set { m_Nb = (int)value; } }

        public clsBandDataEnum.ENUM_ON_OFF NOTCH_EN { get { return (clsBandDataEnum.ENUM_ON_OFF)m_NotchEn; } set { m_NotchEn = (int)value; } }

        public int  NOTCH { get { return m_Notch; } set { m_Notch = value; } }

        public int SHIFT { get { return m_Shift; } set { m_Shift = value; } }

        public int WIDTH { get { return m_Width; } set { m_Width = value; } }

        public int RPT { get { return m_Rpt; } set { m_Rpt = value; } }

        public int TONE { get { return m_Tone; } set { m_Tone = value; } }

        public int TSQ_ENC { get { return m_TsqEnc; } set { m_TsqEnc = value; } }

        public clsBandDataEnum.ENUM_ON_OFF APF { get { return (clsBandDataEnum.ENUM_ON_OFF)m_Apf; } set { m_Apf = (int)value; } }

        public int APF_FREQ { get { return m_ApfFreq; } set { m_ApfFreq = value; } }

        /// <summary>
        /// Leaves every field at 0, which reads as E_OFF through the switch properties.
        /// </summary>
        public BandDataItem() {

        }
        /// <summary>
        /// Copies the ChParam fields one to one and takes the frequency from freq. A null chparam
        /// gives the same all-zero item as the default constructor.
        /// </summary>
        public BandDataItem (ChParam chparam, int freq) {
            if (chparam != null) {
                if (chparam.CONT == 1 && chparam.APF == 1) {
                    Console.WriteLine("chparam bp");
                }
                this.m_FREQ = freq;
                this.m_Ant = chparam.ant;
                this.m_Att = chparam.att;
                this.m_Ipo = chparam.ipo;
                this.m_Rfil = chparam.rfil;
                this.m_Tuner = chparam.Tuner;


                // vct_on is a bool, so only 0 or 1 can be stored here, even though the field
                // comment lists a value 2.
                this.m_vcTune = (chparam.vct_on) ? 1 : 0;
                this.m_Agc = chparam.agc;
                this.m_BkIn = chparam.bkin;
                this.m_CLAR_RX = chparam.rx_clar;
                this.m_CLAR_TX = chparam.tx_clar;
                this.m_CLAR_OFFSET = chparam.offset_clar;

                // select_mode becomes the mode index that the batch builders switch on and convert
                // with ModeConverter.Table.IndexToCatValue.
                this.m_Wave = chparam.select_mode;
                this.m_ContourEn = chparam.CONT;
                this.m_Contour = chparam.cont_val;
                this.m_Dnf = chparam.DNF;
                this.m_DnrEn = chparam.DNR;
                this.m_DnrLev = chparam.dnr_level;
                this.m_Moni = chparam.moni;
                this.m_Nb = chparam.NB;
                this.m_NotchEn = chparam.NOTCH;
                this.m_Notch = chparam.notch_val;
                this.m_Shift = chparam.shift;
                this.m_Width = chparam.width;

                this.m_Rpt = chparam.rpt;
                this.m_Tone = chparam.tone;
                this.m_TsqEnc = chparam.tsq_enc;

                this.m_Apf = chparam.APF;
                this.m_ApfFreq = chparam.apf_val;
            }
        }

        /// <summary>
        /// Copies field by field; reading the other instance's private fields is allowed because it
        /// is the same class. A null source gives an all-zero item.
        /// </summary>
        public BandDataItem(BandDataItem bandDataItem) {
            if (bandDataItem != null) {
                if (bandDataItem.m_ContourEn == 1 && bandDataItem.m_Apf == 1) {
                    Console.WriteLine("bandDataItem bp");
                }
                this.m_FREQ = bandDataItem.m_FREQ;
                this.m_Ant = bandDataItem.m_Ant;
                this.m_Att = bandDataItem.m_Att;
                this.m_Ipo = bandDataItem.m_Ipo;
                this.m_Rfil = bandDataItem.m_Rfil;
                this.m_Tuner = bandDataItem.m_Tuner;

                this.m_vcTune = bandDataItem.m_vcTune;
                this.m_Agc = bandDataItem.m_Agc;
                this.m_BkIn = bandDataItem.m_BkIn;
                this.m_CLAR_RX = bandDataItem.m_CLAR_RX;
                this.m_CLAR_TX = bandDataItem.m_CLAR_TX;
                this.m_CLAR_OFFSET = bandDataItem.m_CLAR_OFFSET;

                this.m_Wave = bandDataItem.m_Wave;
                this.m_ContourEn = bandDataItem.m_ContourEn;
                this.m_Contour = bandDataItem.m_Contour;
                this.m_Dnf = bandDataItem.m_Dnf;
                this.m_DnrEn = bandDataItem.m_DnrEn;
                this.m_DnrLev = bandDataItem.m_DnrLev;
                this.m_Moni = bandDataItem.m_Moni;
                this.m_Nb = bandDataItem.m_Nb;
                this.m_NotchEn = bandDataItem.m_NotchEn;
                this.m_Notch = bandDataItem.m_Notch;
                this.m_Shift = bandDataItem.m_Shift;
                this.m_Width = bandDataItem.m_Width;

                this.m_Rpt = bandDataItem.m_Rpt;
                this.m_Tone = bandDataItem.m_Tone;
                this.m_TsqEnc = bandDataItem.m_TsqEnc;

                this.m_Apf = bandDataItem.m_Apf;
                this.m_ApfFreq = bandDataItem.m_ApfFreq;
            }
        }

        /// <summary>
        /// Builds the full command batch, with groups chosen by m_Wave. When part is true every
        /// Request is skipped, so an empty array is still passed to catWriteParam. Always returns
        /// true.
        /// </summary>
        public bool SetAllCat_unuse(int ch, CatWriteParam catWriteParam, VfoAB vfoab = null, bool part = false) {
            MyMemoryStream stream = new MyMemoryStream();

            bool apf_exist = false;
            bool shift_size_exist = false;
            bool cont_en_exist = false;
            bool rpt_exist = false;

            // USB and LSB set apf_exist. AM and AM_NAR set shift_size_exist, which leaves out
            // shift and width. FM and RTTY, with their variants, also set cont_en_exist, which
            // leaves out the DNR, DNF, notch and contour block, and rpt_exist, which adds repeater
            // offset and tone. DATA, DIG, the CW modes and any unlisted mode leave all four false.
            switch (m_Wave) {
                case ( ModeConverter.MODE_USB):
                case ( ModeConverter.MODE_LSB):
                    apf_exist = true;
                    break;
                case ( ModeConverter.MODE_AM):
                case ( ModeConverter.MODE_AM_NAR):
                    shift_size_exist = true;
                    break;
                case ( ModeConverter.MODE_FM):
                case ( ModeConverter.MODE_FM_NAR):
                    shift_size_exist = true;
                    cont_en_exist = true;
                    rpt_exist = true;
                    break;
                case ( ModeConverter.MODE_RTTY):
                case ( ModeConverter.MODE_RTTY_REV):
                    shift_size_exist = true;
                    cont_en_exist = true;
                    rpt_exist = true;
                    break;
                case ( ModeConverter.MODE_DATA):
                case ( ModeConverter.MODE_DATA_REV):
                case ( ModeConverter.MODE_DIG):
                    break;
                case (ModeConverter.MODE_CQ_CW):
                    break;
                case (ModeConverter.MODE_CQ_CW_R):
                    break;
            }

            Console.WriteLine("BAND {0}",m_FREQ);
            // The mode command is written first, ahead of the frequency and the mode-dependent
            // commands.
            if(!part) stream.Request(CatDataMode.CreateVal(ch, ModeConverter.Table.IndexToCatValue(m_Wave)));
            if (!part) {
                // Only the frequency uses the channel mapped by GetVfoOutboundCh; every other
                // command keeps ch. Request2 also logs the frequency bytes.
                if (vfoab == null)
                    stream.Request2(CatDataFreq.CreateVal(ch, m_FREQ));
                else
                    stream.Request2(CatDataFreq.CreateVal(vfoab.GetVfoOutboundCh(ch), m_FREQ));
            }
            if(!part) stream.Request(CatDataAGC.CreateVal(ch, m_Agc));
            // The break-in, tuner and monitor commands are built without the channel argument.
            if(!part) stream.Request(CatDataBreakIn.CreateVal(m_BkIn));
            if(!part) stream.Request(CatDataClar.CreateVal(ch, m_CLAR_RX, m_CLAR_TX));
            if(!part) stream.Request(CatDataClar.CreateVal(ch, m_CLAR_OFFSET));
            if(!part) stream.Request(CatDataAnt.CreateVal(ch,m_Ant));
            if(!part) stream.Request(CatDataAtt.CreateVal(ch, m_Att));
            if(!part) stream.Request(CatDataPA.CreateVal(ch, m_Ipo));
            if(!part) stream.Request(CatDataRF.CreateVal(ch, m_Rfil));

            if(!part) stream.Request(CatDataTune.CreateVal(m_Tuner));
            if(!part) stream.Request(CatDataVct.CreateVal(ch, m_vcTune, 0));
            if(!part) stream.Request(CatDataMonitorLevel.CreateVal(0, m_Moni));
            if (!shift_size_exist) {
                if(!part) stream.Request(CatDataShift.CreateVal(ch, m_Shift));
                if(!part) stream.Request(CatDataWidth.CreateVal(ch, m_Width));
            }
            if(!part) stream.Request(CatDataNB.CreateVal(ch, m_Nb));
            if (!cont_en_exist) {
                if(!part) stream.Request(CatDataDNR.CreateVal(ch, m_DnrEn));
                if(!part) stream.Request(CatDataRL.CreateVal(ch, m_DnrLev));
                if(!part) stream.Request(CatDataDNF.CreateVal(ch, m_Dnf));
                // The same CreateVal is called twice. The first call passes the notch value offset
                // by 1000, so m_Notch 15 gives 1015; the second passes the raw on/off flag.
                if(!part) stream.Request(CatDataNOTCH.CreateVal(ch, 1000 + m_Notch));
                if(!part) stream.Request(CatDataNOTCH.CreateVal(ch, m_NotchEn));
                // In USB or LSB with contour on, APF is switched off (index 2, value 0) before the
                // contour enable (index 0) and contour value (index 1) are written.
                if (m_ContourEn == 1 & apf_exist) {
                    if(!part) stream.Request(CatDataCONT_APF.CreateVal(ch, 2,0));
                    if(!part) stream.Request(new byte[0]);
                }
                if(!part) stream.Request(CatDataCONT_APF.CreateVal(ch,0, m_ContourEn));
                if(!part) stream.Request(CatDataCONT_APF.CreateVal(ch, 1, m_Contour));
            }
            // With APF on, contour is switched off (index 0, value 0) before APF is set. If both
            // are enabled in USB, the batch sends APF 0, contour 1, contour value, contour 0, APF
            // 1, so it ends with contour off and APF on.
            if (apf_exist) {
                if (m_Apf == 1) {
                    if (!cont_en_exist) if(!part) stream.Request(CatDataCONT_APF.CreateVal(ch, 0, 0));
                    if(!part) stream.Request(CatDataCONT_APF.CreateVal(ch, 2, m_Apf));
                } else {
                    if(!part) stream.Request(CatDataCONT_APF.CreateVal(ch, 2, 0));
                }
            }

            // Repeater offset, CTCSS tone number and tone-squelch mode are added only for the FM
            // and RTTY modes.
            if (rpt_exist) {
                if(!part) stream.Request(CatDataRptOffset.CreateVal(ch, m_Rpt));
                if(!part) stream.Request(CatDataCTCSS_Number.CreateVal(ch, 0,m_Tone));
                if(!part) stream.Request(CatDataCTCSS.CreateVal(ch, m_TsqEnc));
            }

            // The bytes are decoded as ASCII for the log only; ToArray is called again for the
            // send, and both calls return the same bytes.
            byte[] request_byte = stream.ToArray();
            string request_string = Encoding.ASCII.GetString(request_byte);
            Console.WriteLine("SEND CAT: {0}", request_string);
            catWriteParam.Request(stream.ToArray());

            return true;
        }

        /// <summary>
        /// Same batch builder with more switches. Here part drops only the mode, frequency and
        /// repeater commands, and set_tune_moni false drops the tuner and monitor commands.
        /// cont_apf_ex gates the steps that switch APF off before contour, or contour off before
        /// APF. Always returns true.
        /// </summary>
        public bool SetAllCat(int ch, CatWriteParam catWriteParam, bool cont_apf_ex, bool set_tune_moni = true, VfoAB vfoab = null, bool part = false) {
            MyMemoryStream stream = new MyMemoryStream();
            bool apf_exist = false;
            bool shift_size_exist = false;
            bool cont_en_exist = false;
            bool rpt_exist = false;

            switch (m_Wave) {
                case ( ModeConverter.MODE_USB):
                case ( ModeConverter.MODE_LSB):
                    apf_exist = true;
                    break;
                case ( ModeConverter.MODE_AM):
                case ( ModeConverter.MODE_AM_NAR):
                    shift_size_exist = true;
                    break;
                case ( ModeConverter.MODE_FM):
                case ( ModeConverter.MODE_FM_NAR):
                    shift_size_exist = true;
                    cont_en_exist = true;
                    rpt_exist = true;
                    break;
                case ( ModeConverter.MODE_RTTY):
                case ( ModeConverter.MODE_RTTY_REV):
                    shift_size_exist = true;
                    cont_en_exist = true;
                    rpt_exist = true;
                    break;
                case ( ModeConverter.MODE_DATA):
                case ( ModeConverter.MODE_DATA_REV):
                case ( ModeConverter.MODE_DIG):
                    break;
                case (ModeConverter.MODE_CQ_CW):
                    break;
                case (ModeConverter.MODE_CQ_CW_R):
                    break;
            }

            Console.WriteLine("BAND {0}",m_FREQ);
            apf_exist = true;
            shift_size_exist = false;
            cont_en_exist = false;
            rpt_exist = true;
            if(!part) stream.Request(CatDataMode.CreateVal(ch, ModeConverter.Table.IndexToCatValue(m_Wave)));
            if (!part) {
                if (vfoab == null)
                    stream.Request2(CatDataFreq.CreateVal(ch, m_FREQ));
                else
                    stream.Request2(CatDataFreq.CreateVal(vfoab.GetVfoOutboundCh(ch), m_FREQ));
            }
            // Unlike SetAllCat_unuse, these commands are written whether or not part is set.
            stream.Request(CatDataAGC.CreateVal(ch, m_Agc));
            stream.Request(CatDataBreakIn.CreateVal(m_BkIn));
            stream.Request(CatDataClar.CreateVal(ch, m_CLAR_RX, m_CLAR_TX));
            stream.Request(CatDataClar.CreateVal(ch, m_CLAR_OFFSET));
            stream.Request(CatDataAnt.CreateVal(ch, m_Ant));
            stream.Request(CatDataAtt.CreateVal(ch, m_Att));
            stream.Request(CatDataPA.CreateVal(ch, m_Ipo));
            stream.Request(CatDataRF.CreateVal(ch, m_Rfil));

            if(set_tune_moni) stream.Request(CatDataTune.CreateVal(m_Tuner));
            stream.Request(CatDataVct.CreateVal(ch, m_vcTune, 0));
            if(set_tune_moni) stream.Request(CatDataMonitorLevel.CreateVal(0, m_Moni));
            if (!shift_size_exist) {
                stream.Request(CatDataShift.CreateVal(ch, m_Shift));
                stream.Request(CatDataWidth.CreateVal(ch, m_Width));
            }
            stream.Request(CatDataNB.CreateVal(ch, m_Nb));
            if (!cont_en_exist) {
                stream.Request(CatDataDNR.CreateVal(ch, m_DnrEn));
                stream.Request(CatDataRL.CreateVal(ch, m_DnrLev));
                stream.Request(CatDataDNF.CreateVal(ch, m_Dnf));
                stream.Request(CatDataNOTCH.CreateVal(ch, 1000 + m_Notch));
                stream.Request(CatDataNOTCH.CreateVal(ch, m_NotchEn));
                // & binds tighter than &&, so this reads cont_apf_ex && (m_ContourEn == 1 &
                // apf_exist). Without cont_apf_ex, the APF-off step before the contour commands is
                // skipped.
                if (cont_apf_ex && m_ContourEn == 1 & apf_exist) {
                    stream.Request(CatDataCONT_APF.CreateVal(ch, 2,0));
                    stream.Request(new byte[0]);
                }
                stream.Request(CatDataCONT_APF.CreateVal(ch,0, m_ContourEn));
                stream.Request(CatDataCONT_APF.CreateVal(ch, 1, m_Contour));
            }
            if (apf_exist) {
                if (m_Apf == 1) {
                    // With cont_apf_ex false, contour keeps the state written above, and APF is
                    // then set on as well.
                    if (cont_apf_ex && !cont_en_exist)
                        stream.Request(CatDataCONT_APF.CreateVal(ch, 0, 0));
                    stream.Request(CatDataCONT_APF.CreateVal(ch, 2, m_Apf));
                }
                else {
                    stream.Request(CatDataCONT_APF.CreateVal(ch, 2, 0));
                }
            }

            if (rpt_exist) {
                // part drops these three commands even when rpt_exist holds.
                if (!part) stream.Request(CatDataRptOffset.CreateVal(ch, m_Rpt));
                if (!part) stream.Request(CatDataCTCSS_Number.CreateVal(ch, 0, m_Tone));
                if (!part) stream.Request(CatDataCTCSS.CreateVal(ch, m_TsqEnc));
            }
            byte[] request_byte = stream.ToArray();
            string request_string = Encoding.ASCII.GetString(request_byte);
            Console.WriteLine("SEND CAT: {0}", request_string);
            catWriteParam.Request(stream.ToArray());
            return true;
        }

        /// <summary>
        /// Builds a multi-line dump grouped under FREQ, RF, MODEM, DSP and FM Option headings, one
        /// tab-indented "name = value" per line. The contour, DNR and notch values share a line
        /// with their switches, for example "\tCONTOUR = E_ON Value = 100". Int values fall to
        /// BasicFormat's default branch, and switch properties print their enum member name.
        /// </summary>
        public string FormatString() {
            string strData;
            strData = "FREQ" + "\r\n" + clsMemDataBase.BasicFormat("\tFREQ", FREQ) + "\r\n" +
            "RF" + "\r\n" + clsMemDataBase.BasicFormat("\tANT", ANT) + "\r\n" +
            clsMemDataBase.BasicFormat("\tATT", ATT) + "\r\n" + clsMemDataBase.BasicFormat("\tIP0", IPO) + "\r\n" +
            clsMemDataBase.BasicFormat("\tR.FIL", RFIL) + "\r\n" + clsMemDataBase.BasicFormat("\tTUNER", TUNER) + "\r\n" +
            clsMemDataBase.BasicFormat("\tVC TUNE", VCTUNE) + "\r\n" +
            "MODEM" + "\r\n" + clsMemDataBase.BasicFormat("\tAGC", AGC) + "\r\n" + clsMemDataBase.BasicFormat("\tBK_IN", BK_IN) + "\r\n" +
            clsMemDataBase.BasicFormat("\tRX_CLAR", CLAR_RX) + "\r\n" + clsMemDataBase.BasicFormat("\tTX_CLAR", CLAR_TX) + "\r\n" +
            clsMemDataBase.BasicFormat("\tWAVE", WAVE) + "\r\n" +
            "DSP" + "\r\n" + clsMemDataBase.BasicFormat("\tCONTOUR", CONTOUR_EN) +
            clsMemDataBase.BasicFormat(" Value", CONTOUR) + "\r\n" + clsMemDataBase.BasicFormat("\tDNF", DNF) + "\r\n" +
            clsMemDataBase.BasicFormat("\tDNR", DNR_EN) + clsMemDataBase.BasicFormat(" Value", DNR_LEV) + "\r\n" +
            clsMemDataBase.BasicFormat("\tMONI", MONI) + "\r\n" +
            clsMemDataBase.BasicFormat("\tNB", NB) + "\r\n" + clsMemDataBase.BasicFormat("\tNOTCH", NOTCH_EN) +
            clsMemDataBase.BasicFormat(" Value", NOTCH) + "\r\n" +
            clsMemDataBase.BasicFormat("\tSHIFT", SHIFT) + "\r\n" + clsMemDataBase.BasicFormat("\tWIDTH", WIDTH) + "\r\n" +
            "FM Option" + "\r\n" + clsMemDataBase.BasicFormat("\tRPT", RPT) + "\r\n" + clsMemDataBase.BasicFormat("\tTONE", TONE) + "\r\n" +
            clsMemDataBase.BasicFormat("\tTSQ_ENC", TSQ_ENC);
            return strData;                
        }

        /// <summary>
        /// Picks a format by the runtime type name. Byte, UInt16 and UInt32 print as hex padded to
        /// 2, 4 or 8 digits, followed by the decimal in braces: byte 10 gives "name = 0A {\"10\"}".
        /// Strings, ints, enums and anything else print as "name = value". A null Val throws at
        /// GetType.
        /// </summary>
        public static string BasicFormat(string strName, Object Val) {
            String strData = "";

            System.Type strType = Val.GetType();

            switch (strType.Name.ToUpper()) {
                case "STRING": strData = strName + " = " + Val; break;
                case "BYTE": strData = strName + " = " + Convert.ToByte(Val).ToString("X2") + " {\"" + Convert.ToByte(Val).ToString() + "\"}"; break;
                case "UINT16": strData = strName + " = " + Convert.ToUInt16(Val).ToString("X4") + " {\"" + Convert.ToUInt16(Val).ToString() + "\"}"; break;
                case "UINT32": strData = strName + " = " + Convert.ToUInt32(Val).ToString("X8") + " {\"" + Convert.ToUInt32(Val).ToString() + "\"}"; break;
                default: strData = strName + " = " + Val; break;
            }
            return strData;
        }

        /// <summary>
        /// Append-only buffer the batch builders write into. Request writes the whole array at the
        /// current position; Request2 logs it as ASCII first.
        /// </summary>
        class MyMemoryStream : MemoryStream {
            public void Request(byte[] data) {
                this.Write(data, 0, data.Length);
            }
            public void Request2(byte[] data) {
                string str = Encoding.ASCII.GetString(data);
                Console.WriteLine("Request2(mem): {0}", str);
                Request(data);
            }
        }

    }
}
