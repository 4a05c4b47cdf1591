/*
 * Holds the settings of one channel as public fields, along with optional wake and completion
 * events and a terminate flag. Besides plain storage it derives a few values: span ignores values
 * above 9, IsDefaultWidth and IsDefaultWidth_FT710 compare width with fixed indexes chosen by
 * select_mode and rfil, and IsProcOn combines the mode, the transmit function flag and proc. The
 * debugger display turns width into an entry from the table for its mode group.
 */
using System.Collections.Generic;
using System.Threading;
using System.Diagnostics;

namespace ZalsaRen
{
    /// <summary>
    /// The debugger shows the DebuggerString text for this object.
    /// </summary>
    [DebuggerDisplay("width={DebuggerString}")]
	internal class ChParam
    {
        /// <summary>
        /// Both events are created only when the constructor gets init_event true; otherwise they
        /// stay null.
        /// </summary>
        public AutoResetEvent wup_event;
        public AutoResetEvent comp_event;
        public bool terminate = false;
        public int ch;
        public bool is_Multi = false;

        public DispModeClass center_cursor_fix;
        public int start_freq;
        public int center_freq;

        public int color = 0;
        public int narrow_color = 0;

        public int peak_level;
        public bool is_3dss = true;
        public int MultiLayoutMode = 1;

        public int level;
        public int select_mode = 0;
        public int select_band = 0;
        public int ant;
        public int att = 0;
        public int ipo = 0;
        public int rfil;
        public int agc;
        public int shift = 0;
        public int width;

        public int NB = 0;
        public int DNR = 0;
        public int DNF = 0;
        public int NOTCH = 0;
        public int CONT = 0;
        public int APF = 0;

        public bool vct_on = false;
        public int vct = 0;

        public bool is_function_tx = false;
        public bool is_txon = false;
        public bool rx_mute = false;
        public bool gain_mute = false;
        public bool is_sql = false;
        public bool is_mox = false;
        /// <summary>
        /// Starts at -1 and changes only through span.
        /// </summary>
        private int _span = -1;

        public int af_fft_att = 0;//0 or 1
        public int osc_txlevel;
        public int osc_level;
        public int osc_time;
        public int meter_type = 0;
        public bool meter_analog;

        public int rx_clar;
        public int tx_clar;
        public int offset_clar = 0;

        public int speed = 3;
        public int cont_val;
        public int apf_val = 0;
        public int notch_val;

        public bool is_2dhight = true;
        public bool is_3dhight = true;
        public int dnr_level = 0;

        public int rpt = 0;
        public int tone = 0;
        public int tsq_enc = 0;
        public int Tuner = 0;
        public int bkin = 0;
        public int moni = 0;
        public int proc = 0;

        public MColorCh mcolor_ch = new MColorCh();

        public int gain_volume = 50;
        public bool is_filter_waveon = true;
        /// <summary>
        /// Starts with layout pattern 0.
        /// </summary>
        public RfilOptionClass RfilOption = new RfilOptionClass(0);

        /// <summary>
        /// Modes 0 and 1 use _DebugWidthTable_1, and modes 2, 3, 8, 9, 12, 13 and 14 use
        /// _DebugWidthTable_2; for example, mode 0 with width 3 shows 600Hz(3). A width failing the
        /// range check shows ERR(width), modes 4 to 7, 10 and 11 show DC(width), and any other mode
        /// shows an empty string.
        /// </summary>
        private string DebuggerString
        {
            get
            {
                string name = "";
                switch (select_mode)
                {
                    case 0:
                    case 1:
                        if (UTL.IsInRange(1, width, _DebugWidthTable_1.Length - 1))
                        {
                            name = string.Format("{0}Hz({1})", _DebugWidthTable_1[width], width);
                        }
                        else
                        {
                            name = string.Format("ERR({0})", width);
                        }
                        break;
                    case 2:
                    case 3:
                    case 8:
                    case 9:
                    case 12:
                    case 13:
                    case 14:
                        if (UTL.IsInRange(1, width, _DebugWidthTable_2.Length - 1))
                        {
                            name = string.Format("{0}Hz({1})", _DebugWidthTable_2[width], width);
                        }
                        else
                        {
                            name = string.Format("ERR({0})", width);
                        }
                        break;
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                    case 10:
                    case 11:
                        name = string.Format("DC({0})", width);
                        break;
                }
                return name;
            }
        }

        /// <summary>
        /// Values of 9 or less are stored, negatives included; larger values are ignored and the
        /// old value is kept.
        /// </summary>
        public int span
        {
            get { return _span; }
            set
            {
                if (value <= 9)
                {
                    _span = value;
                }
            }
        }

        /// <summary>
        /// True when width equals the fixed index for the current mode group and rfil; for example,
        /// mode 2 with rfil 2 expects width 11. Modes 4 to 7, 10 and 11 have a value only for rfil
        /// 5, and every other combination gives false.
        /// </summary>
        public bool IsDefaultWidth
        {
            get
            {
                switch (select_mode)
                {
                    case 0:
                    case 1:
                        switch (rfil)
                        {
                            case 1: return width == 1;
                            case 2: return width == 3;
                            case 3: return width == 6;
                            case 4: return width == 20;
                            case 5: return width == 23;
                            default:
                                break;
                        }
                        break;
                    case 2:
                    case 3:
                    case 8:
                    case 9:
                    case 12:
                    case 13:
                    case 14:
                        switch (rfil)
                        {
                            case 1: return width == 6;
                            case 2: return width == 11;
                            case 3: return width == 13;
                            case 4:
                            case 5: return width == 18;
                            default:
                                break;
                        }
                        break;
                    case 4:
                        if (rfil == 5) return width == 2;
                        break;
                    case 5:
                        if (rfil == 5) return width == 1;
                        break;
                    case 6:
                    case 10:
                        if (rfil == 5) return width == 2;
                        break;
                    case 7:
                    case 11:
                        if (rfil == 5) return width == 1;
                        break;
                }
                return false;
            }
        }

        /// <summary>
        /// Like IsDefaultWidth but ignores rfil: modes 0 and 1 expect width 20, and modes 8, 9 and
        /// 14 expect 19.
        /// </summary>
        public bool IsDefaultWidth_FT710
        {
            get
            {
                switch (select_mode)
                {
                    case 0:
                    case 1: return width == 20;
                    case 2:
                    case 3:
                    case 12:
                    case 13: return width == 10;
                    case 8:
                    case 9:
                    case 14: return width == 19;
                    case 4: return width == 2;
                    case 5: return width == 1;
                    case 6:
                    case 10: return width == 3;
                    case 7:
                    case 11: return width == 1;
                }
                return false;
            }
        }

        public bool IsProcOn
        {
            get
            {
                // Only modes 0 and 1 can report true.
                if ((select_mode == 0 || select_mode == 1))
                {
                    // processon == txonの時の、0:OFF以外はProcOnと見なす
                    if (is_function_tx && proc != 0)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// The constructor fills this list with twelve values in insertion order; the last one,
        /// 15000000, comes after 50000000, so the list is not ascending.
        /// </summary>
        public List<int> freqList = new List<int>();
        /// <summary>
        /// Indexed by width; entry 0 is a placeholder, and DebuggerString prints the entries with
        /// an Hz suffix.
        /// </summary>
        static int[] _DebugWidthTable_1 = new[] { -1, 300, 400, 600, 850, 1100, 1200, 1500, 1650, 1800, 1950, 2100, 2250, 2400, 2450, 2500, 2600, 2700, 2800, 2900, 3000, 3200, 3500, 4000 };
        static int[] _DebugWidthTable_2 = new[] { -1, 50, 100, 150, 200, 250, 300, 350, 400, 450, 500, 600, 800, 1200, 1400, 1700, 2000, 2400, 3000, 3200, 3500, 4000 };


        /// <summary>
        /// wup_event starts signaled and comp_event non-signaled, so a first wait on wup_event
        /// passes at once, while a wait on comp_event blocks until it is set.
        /// </summary>
        public ChParam(bool init_event = false)
        {
            if (init_event)
            {
                wup_event = new AutoResetEvent(true);
                comp_event = new AutoResetEvent(false);
            }

            freqList.Add(1800000);
            freqList.Add(3500000);
            freqList.Add(5000000);
            freqList.Add(7000000);
            freqList.Add(10100000);
            freqList.Add(14000000);
            freqList.Add(18068000);
            freqList.Add(21000000);
            freqList.Add(24890000);
            freqList.Add(28000000);
            freqList.Add(50000000);
            freqList.Add(15000000);
        }
    }

}
