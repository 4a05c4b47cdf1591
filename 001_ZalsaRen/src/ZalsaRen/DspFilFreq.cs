/*
 * Computes frequency ranges in Hz for three filter bars (the receive DSP filter, the receive
 * crystal filter and the transmit band-pass filter), and converts such frequencies into pixel X
 * positions. DspFilFreq keeps its operating state in public fields, while Set_mod_mode maps an
 * external mode code to the private ModMode. RecalcStatus then combines those fields with the
 * static tables to refill Range1, RfilBarRange and TxBpfRange. These three ranges are stored
 * results, so they go stale after any field or mode change until RecalcStatus runs again;
 * get_narrow_bar, by contrast, is computed afresh on each call. Table lookups index fixed-size
 * arrays with public fields, so those indexes must stay within each table's rows.
 */
using System;

namespace ZalsaRen
{
    //-----------------------------------------
    // フィルタ表示領域の描画定数
    //-----------------------------------------
    internal class FilterAreaConst
    {
        /// <summary>
        /// Left edge of the frequency axis in pixels; freq2pt_x adds DRAW_START_X to every
        /// converted frequency.
        /// </summary>
        public const int DRAW_START_X = 103;
        public const int DRAW_START_Y = 24;
        /// <summary>
        /// freq2px divides by this value, so it acts as Hz per pixel: 20 Hz maps to one pixel.
        /// </summary>
        public const int PIX_PER_HZ = 20;

        // 周波数をピクセル数に変換する
        public static int freq2px(int freq)
        {
            // Divides in double and rounds with Math.Round's default round-half-to-even rule: 1500
            // Hz gives 75, 30 Hz (1.5) gives 2, and 50 Hz (2.5) also gives 2. Negative offsets
            // give negative pixel counts.
            return (int)Math.Round(freq / (double)PIX_PER_HZ);
        }

        // 周波数を描画X座標に変換する
        public static int freq2pt_x(int freq)
        {
            // Shifts the pixel count by the area's left edge: 1500 Hz gives 75 + 103 = 178, and
            // -1500 Hz gives 28, which lies left of the axis start.
            return freq2px(freq) + DRAW_START_X;
        }
    }

    struct FreqRange
    {
        public int Lower;
        public int Upper;

        public int width { get { return Upper - Lower; } }
        /// <summary>
        /// The midpoint uses integer division, which truncates toward zero: Lower 300 and Upper
        /// 2700 give 1500, and Lower -25 and Upper 0 give 12 + (-25) = -13.
        /// </summary>
        public int center { get { return (Upper - Lower) / 2 + Lower; } }
    }

    //-----------------------------------------
    // DSP帯域フィルターと送信フィルターの周波数を保持するクラス
    //-----------------------------------------
    internal class DspFilFreq
    {
        // モード
        private enum ModMode
        {
            LSB = 0,    // S-L
            USB,        // S-U
            CW_L,       // CW-L
            CW_U,       // CW-U
            DATA_L,     // DATA-L
            DATA_U,     // DATA-U
            RTTY_L,     // RTTY-L
            RTTY_U,     // RTTY-U
            PSK,        // PSK
            AMFM        // AM/FM
        }
        /// <summary>
        /// The enum numbers differ from the external codes that Set_mod_mode accepts, and the field
        /// reads as LSB (0) until that method sets it.
        /// </summary>
        private ModMode mod_mode;

        // 受信IF フィルタ bank templete struct
        private struct fbank
        {
            public int width;	// 帯域幅
            /// <summary>
            /// The code uses hpf as the lower edge and lpf as the upper edge. In every row of both
            /// tables, lpf - hpf equals width; the SSB table has 23 rows (width_index 0..22).
            /// </summary>
            public int hpf;	// ハイカット
            /// <summary>
            /// In the data table, hpf is -width/2 and lpf is +width/2, offsets that data_filcenter
            /// adds to a mode-dependent center. That table has 21 rows (0..20).
            /// </summary>
            public int lpf;	// ローカット
        }

        // 受信IF フィルタ bank 定義表 ( 周波数は *.328kHz の値ではなく Hz として扱う )
        private static readonly fbank[] _ssbfils_Table = new fbank[]
		{
			new fbank(){ width = 300, hpf = 1350, lpf = 1650 },
			new fbank(){ width = 400, hpf = 1300, lpf = 1700 },
			new fbank(){ width = 600, hpf = 1200, lpf = 1800 },
			new fbank(){ width = 850, hpf = 1075, lpf = 1925 },
			new fbank(){ width = 1100, hpf = 700, lpf = 1800 },
			new fbank(){ width = 1200, hpf = 675, lpf = 1875 },
			new fbank(){ width = 1500, hpf = 600, lpf = 2100 },
			new fbank(){ width = 1650, hpf = 550, lpf = 2200 },
			new fbank(){ width = 1800, hpf = 500, lpf = 2300 },
			new fbank(){ width = 1950, hpf = 450, lpf = 2400 },
			new fbank(){ width = 2100, hpf = 400, lpf = 2500 },
			new fbank(){ width = 2250, hpf = 350, lpf = 2600 },
			new fbank(){ width = 2400, hpf = 300, lpf = 2700 },
			new fbank(){ width = 2450, hpf = 280, lpf = 2730 },
			new fbank(){ width = 2500, hpf = 260, lpf = 2760 },
			new fbank(){ width = 2600, hpf = 220, lpf = 2820 },
			new fbank(){ width = 2700, hpf = 180, lpf = 2880 },
			new fbank(){ width = 2800, hpf = 140, lpf = 2940 },
			new fbank(){ width = 2900, hpf = 100, lpf = 3000 },
			new fbank(){ width = 3000, hpf =   0, lpf = 3000 },
			new fbank(){ width = 3200, hpf =   0, lpf = 3200 },
			new fbank(){ width = 3500, hpf =   0, lpf = 3500 },
			new fbank(){ width = 4000, hpf =   0, lpf = 4000 }
		};

        // DATA受信IFフィルタ bank定義表( 周波数は *.328kHz の値ではなく Hz として扱う )
        // CW、RTTY、PSK 運用時は保持している offset (中心周波数からの変位量)を更に加算したものを使用する
        private static readonly fbank[] _datfils_ofst_Table = new fbank[]
		{
			new fbank(){ width = 50, hpf = -25, lpf =  25 },
			new fbank(){ width = 100, hpf = -50, lpf =  50 },
			new fbank(){ width = 150, hpf = -75, lpf =  75 },
			new fbank(){ width = 200, hpf = -100, lpf = 100 },
			new fbank(){ width = 250, hpf = -125, lpf = 125 },
			new fbank(){ width = 300, hpf = -150, lpf = 150 },
			new fbank(){ width = 350, hpf = -175, lpf = 175 },
			new fbank(){ width = 400, hpf = -200, lpf = 200 },
			new fbank(){ width = 450, hpf = -225, lpf = 225 },
			new fbank(){ width = 500, hpf = -250, lpf = 250 },
			new fbank(){ width = 600, hpf = -300, lpf = 300 },
			new fbank(){ width = 800, hpf = -400, lpf = 400 },
			new fbank(){ width = 1200, hpf = -600, lpf = 600 },
			new fbank(){ width = 1400, hpf = -700, lpf = 700 },
			new fbank(){ width = 1700, hpf = -850, lpf = 850 },
			new fbank(){ width = 2000, hpf = -1000, lpf = 1000 },
			new fbank(){ width = 2400, hpf = -1200, lpf = 1200 },
			new fbank(){ width = 3000, hpf = -1500, lpf = 1500 },
			new fbank(){ width = 3200, hpf = -1600, lpf = 1600 },
			new fbank(){ width = 3500, hpf = -1750, lpf = 1750 },
			new fbank(){ width = 4000, hpf = -2000, lpf = 2000 }
		};

        // AH-028（クリスタルフィルタ） table templete struct
        private struct rfil
        {
            /// <summary>
            /// Both rfil tables hold five rows selected by rfil_index (0..4), and they differ only
            /// in the second row's bandwidth (600 vs 500 Hz) and ofst.
            /// </summary>
            public int bw;			// 帯域幅
            /// <summary>
            /// Serves as the bar center only in LSB/USB (negated for LSB in get_narrow_bar); other
            /// modes derive the center from pitch, mark, tone or shift.
            /// </summary>
            public int center_freq;	// 中心周波数
            public int ofst;		// アキュムレータ値
        }

        // AH-028（クリスタルフィルタ） 定義表
        private static readonly rfil[] _rfils_Table = new rfil[5]
		{
			new rfil(){ bw = 300, center_freq = 1500, ofst = 0x00a0 },
			new rfil(){ bw = 600, center_freq = 1500, ofst = 0x0118 },
			new rfil(){ bw = 1200, center_freq = 1280, ofst = 0x0258 },
			new rfil(){ bw = 3000, center_freq = 1500, ofst = 0x05c8 },
			new rfil(){ bw = 12000, center_freq = 1500, ofst = 0x05c8 }
		};
        // AH-076H（CWフィルタ） 定義表
        private static readonly rfil[] _rfils_AH076H_Table = new rfil[5]
		{
			new rfil(){ bw = 300, center_freq = 1500, ofst = 0x00a0 },
			new rfil(){ bw = 500, center_freq = 1500, ofst = 0x00f0 },
			new rfil(){ bw = 1200, center_freq = 1280, ofst = 0x0258 },
			new rfil(){ bw = 3000, center_freq = 1500, ofst = 0x05c8 },
			new rfil(){ bw = 12000, center_freq = 1500, ofst = 0x05c8 }
		};



        // TXBPFフィルタ bank templete struct
        private struct txbpf
        {
            public int width;	        // 帯域幅
            /// <summary>
            /// Each row spans center_freq ± width/2: the first row gives 50..3050 Hz, and the other
            /// four are centered on 1500 Hz.
            /// </summary>
            public int center_freq;	    // 中心周波数
        }

        // TXBPFフィルタ bank 定義表
        private static readonly txbpf[] _txbpf_Table = new txbpf[5]
		{
			new txbpf(){ width = 3000, center_freq = 1550 },
			new txbpf(){ width = 2800, center_freq = 1500 },
			new txbpf(){ width = 2600, center_freq = 1500 },
			new txbpf(){ width = 2400, center_freq = 1500 },
			new txbpf(){ width = 2200, center_freq = 1500 }
		};

        //------------------------------
        // メンバー
        //------------------------------
        public int width_index;
        /// <summary>
        /// Shift in Hz. Most ranges add it to the center; get_narrow_bar subtracts it for LSB,
        /// CW_L, RTTY_L, DATA_L and PSK and ignores it for AM/FM. The width_index field above
        /// indexes the SSB table in LSB/USB and the data table in every other mode.
        /// </summary>
        public int ifshift;
        /// <summary>
        /// Row in the selected crystal-filter table, 0..4; no method here clamps it.
        /// </summary>
        public int rfil_index;
        public int cwpitch;
        public int rtty_mark;
        public int rtty_shift;
        public int psk_tone;
        public int data_shift;

        /// <summary>
        /// Rows in _txbpf_Table (0..4) that txbpf_filcenter picks for SSB, AM/FM and PSK/DATA
        /// respectively; CW and RTTY always use row 0.
        /// </summary>
        public int txbpf_ssb_index;
        public int txbpf_am_index;
        public int txbpf_psk_data_index;

        // 周波数区間
        public FreqRange Range1;                                        // 周波数域1(受信DSPフィルタ表示部分)
        /// <summary>
        /// Range1, RfilBarRange and TxBpfRange are written only by RecalcStatus and copied by
        /// Clone.
        /// </summary>
        public FreqRange RfilBarRange;                                  // 周波数域2(受信RFフィルタ表示部分)
        public FreqRange TxBpfRange;                                    // 周波数域3(送信BPフィルタ表示部分)


        private RadioType radio_type { get; set; }

        /// <summary>
        /// Makes get_narrow_bar and get_rfil_bar_cnt read _rfils_AH076H_Table instead of
        /// _rfils_Table.
        /// </summary>
        private bool _IsAH076H;

        //////////////////////////////////
        // メソッド
        //////////////////////////////////
        public void Set_radiotype(RadioType rt)
        {
            this.radio_type = rt;
        }

        public void Set_mod_mode(int mode)
        {
            // Codes 4-7, 10 and 11 all become AMFM. Any unlisted code, such as 15 or -1, leaves
            // the previous mode in place.
            switch (mode)
            {
                case 0 /* MOD_MODE_LSB */: mod_mode = ModMode.LSB; break;
                case 1 /* MOD_MODE_USB */: mod_mode = ModMode.USB; break;
                case 2 /* MOD_MODE_CW_L */: mod_mode = ModMode.CW_L; break;
                case 3 /* MOD_MODE_CW_U */: mod_mode = ModMode.CW_U; break;
                case 8 /* MOD_MODE_DATA_L */: mod_mode = ModMode.DATA_L; break;
                case 9 /* MOD_MODE_DATA_U */: mod_mode = ModMode.DATA_U; break;
                case 12 /* MOD_MODE_RTTY_L */: mod_mode = ModMode.RTTY_L; break;
                case 13 /* MOD_MODE_RTTY_U */: mod_mode = ModMode.RTTY_U; break;
                case 14 /* MOD_MODE_PSK */: mod_mode = ModMode.PSK; break;
                case 4:
                case 5:
                case 6:
                case 7:
                case 10:
                case 11: mod_mode = ModMode.AMFM; break;
                default: break;
            }
        }

        /// <summary>
        /// フィルタ情報を再計算する
        /// </summary>
        public void RecalcStatus()
        {
            // LSB/USB use the fixed SSB edges, while every other mode, AM/FM included, goes
            // through the offset table.
            if (mod_mode == ModMode.LSB || mod_mode == ModMode.USB)
            {
                Range1 = ssb_filcenter();
            }
            else
            {
                // 周波数域1(受信DSPフィルタ表示部分)
                Range1 = data_filcenter();
            }
            // 周波数域2(受信RFフィルタ表示部分)
            RfilBarRange = get_rfil_bar_cnt();

            // 周波数域3(送信BPフィルタ表示部分)
            TxBpfRange = txbpf_filcenter();
        }

        /// <summary>
        /// 現在のインスタンスをコピーする
        /// </summary>
        public DspFilFreq Clone()
        {
            // Copies every member, including the cached ranges, so the copy needs no RecalcStatus;
            // since FreqRange is a struct, the ranges are copied by value.
            return new DspFilFreq
            {
                mod_mode = this.mod_mode,
                width_index = this.width_index,
                ifshift = this.ifshift,
                rfil_index = this.rfil_index,
                cwpitch = this.cwpitch,
                rtty_mark = this.rtty_mark,
                rtty_shift = this.rtty_shift,
                psk_tone = this.psk_tone,
                data_shift = this.data_shift,
                txbpf_ssb_index = this.txbpf_ssb_index,
                txbpf_am_index = this.txbpf_am_index,
                txbpf_psk_data_index = this.txbpf_psk_data_index,
                _IsAH076H = this._IsAH076H,
                Range1 = this.Range1,
                RfilBarRange = this.RfilBarRange,
                TxBpfRange = this.TxBpfRange,
                radio_type = this.radio_type
            };
        }

        /// <summary>
        /// 現在のモードでIFフィルタのインデックスの最大値を返す。
        /// </summary>
        public int GetMaxWidthIndex_inMode()
        {
            // Returns 22 for LSB/USB and 20 for every other mode, matching the table that
            // RecalcStatus uses for Range1.
            if (this.mod_mode == ModMode.USB || this.mod_mode == ModMode.LSB)
            {
                return _ssbfils_Table.Length - 1;
            }

            return _datfils_ofst_Table.Length - 1;
        }

        #region プロパティ

        public bool IsAH076H
        {
            get
            {
                return _IsAH076H;
            }
            set
            {
                _IsAH076H = value;
            }
        }
        #endregion

        /// <summary>
        /// 周波数区間(クリスタルフィルタ部分)
        /// </summary>
        public FreqRange get_narrow_bar()
        {
            // Chooses the table the same way get_rfil_bar_cnt does, indexing it directly with
            // rfil_index.
            rfil[] Table = _rfils_Table;
            if (_IsAH076H)
            {
                Table = _rfils_AH076H_Table;
            }

            double center = 0;
            int bw = Table[this.rfil_index].bw;
            int width;
            int tmp_width;
            switch (mod_mode)
            {
                case ModMode.LSB: // LSB
                    center = -Table[this.rfil_index].center_freq;
                    // LSB mirrors the center below zero and subtracts ifshift. Row 3 (3000 Hz at
                    // 1500) with ifshift 100 gives -1500 ± 1500 - 100 = -3100..-100.
                    return new FreqRange { Lower = (int)(center - (bw / 2.0)) + (-ifshift), Upper = (int)(center + (bw / 2.0)) + (-ifshift) };

                case ModMode.USB: // USB
                    center = Table[this.rfil_index].center_freq;
                    // USB with the same row and no shift gives 0..3000.
                    return new FreqRange { Lower = (int)(center - (bw / 2.0)) + ifshift, Upper = (int)(center + (bw / 2.0)) + ifshift };

                case ModMode.CW_L: // CW-L
                case ModMode.CW_U: // CW-U
                    int width_index_count = this.width_index;
                    if (width_index_count >= _datfils_ofst_Table.Length)
                    {
                        width_index_count = _datfils_ofst_Table.Length - 1;
                    }

                    width = _datfils_ofst_Table[width_index_count].width;
                    // The narrower of the DSP width and the crystal bandwidth decides where the CW
                    // bar sits.
                    tmp_width = (width < bw) ? width : bw;

                    // When that width is at least cwpitch, the center is (cwpitch - tmp_width) / 2
                    // in integer math; otherwise it stays 0. Width 2000, bw 1200 and pitch 700
                    // give (700 - 1200) / 2 = -250.
                    if (tmp_width >= this.cwpitch)
                    {
                        // 受信フィルタ帯域幅が送信フィルタ帯域幅以上の場合は受信帯域の中心がCWピッチ
                        center = (this.cwpitch - tmp_width) / 2;
                    }
                    // CW-U flips the sign, so the same case gives +250.
                    if (mod_mode == ModMode.CW_U)
                    {
                        center *= -1.0;
                    }

                    if (mod_mode == ModMode.CW_L)
                    {
                        // For the example above, CW-L gives -250 ± 600 = -850..350 minus ifshift,
                        // and CW-U gives 250 ± 600 = -350..850 plus ifshift.
                        return new FreqRange { Lower = (int)(center - (bw / 2.0)) + (-ifshift), Upper = (int)(center + (bw / 2.0)) + (-ifshift) };
                    }
                    else
                    {
                        return new FreqRange { Lower = (int)(center - (bw / 2.0)) + ifshift, Upper = (int)(center + (bw / 2.0)) + ifshift };
                    }

                case ModMode.RTTY_L: // RTTY-L
                    // Negation comes before the integer division, so shift 170 gives -85. RTTY-U
                    // below uses the same center and differs only in the sign applied to ifshift.
                    center = -(this.rtty_shift) / 2;
                    // The (int) cast truncates toward zero: center -85 with bw 300 gives -235..65.
                    return new FreqRange { Lower = (int)(center - (bw / 2.0)) + (-ifshift), Upper = (int)(center + (bw / 2.0)) + (-ifshift) };

                case ModMode.RTTY_U: // RTTY-U
                    center = -(this.rtty_shift) / 2;
                    return new FreqRange { Lower = (int)(center - (bw / 2.0)) + ifshift, Upper = (int)(center + (bw / 2.0)) + ifshift };

                case ModMode.AMFM: // AM、FM
                    center = 0;
                    // AM/FM centers the bar on zero and ignores ifshift.
                    return new FreqRange { Lower = (int)(center - (bw / 2.0)), Upper = (int)(center + (bw / 2.0)) };

                case ModMode.PSK: // PSK
                    center = 0;
                    // PSK also centers on zero but subtracts ifshift, like the lower-side modes.
                    return new FreqRange { Lower = (int)(center - (bw / 2.0)) + (-ifshift), Upper = (int)(center + (bw / 2.0)) + (-ifshift) };

                case ModMode.DATA_L: // DATA-L
                    // DATA-L places the bar at -data_shift, and DATA-U at +data_shift.
                    center = -this.data_shift;
                    return new FreqRange { Lower = (int)(center - (bw / 2.0)) + (-ifshift), Upper = (int)(center + (bw / 2.0)) + (-ifshift) };

                case ModMode.DATA_U: // DATA-U
                    center = this.data_shift;
                    return new FreqRange { Lower = (int)(center - (bw / 2.0)) + ifshift, Upper = (int)(center + (bw / 2.0)) + ifshift };

                default:
                    // Reached only for a ModMode value outside the listed cases; center is still 0
                    // at this point.
                    return new FreqRange { Lower = (int)(center - (bw / 2.0)) + ifshift, Upper = (int)(center + (bw / 2.0)) + ifshift };

            }

        }

        /// <summary>
        /// 周波数区間2(受信RFフィルタ表示部分)
        /// </summary>
        private FreqRange get_rfil_bar_cnt()
        {
            // Unlike get_narrow_bar, this method adds ifshift in every mode, including AM/FM and
            // the lower-side modes.
            rfil[] Table = _rfils_Table;
            if (_IsAH076H)
            {
                Table = _rfils_AH076H_Table;
            }

            double center = 0;
            int ofst = 0;
            int bw = Table[this.rfil_index].bw;
            int width;
            int tmp_width;
            int width_index_count;

            switch (mod_mode)
            {
                case ModMode.LSB: // LSB
                case ModMode.USB: // USB
                    // Both sidebands use the table center unsigned: rfil_index 1 (600 Hz at 1500)
                    // with no shift gives 1200..1800.
                    center = Table[this.rfil_index].center_freq;
                    break;

                case ModMode.CW_L: // CW-L
                case ModMode.CW_U: // CW-U
                    width_index_count = this.width_index;
                    if (width_index_count >= _datfils_ofst_Table.Length)
                    {
                        width_index_count = _datfils_ofst_Table.Length - 1;
                    }

                    width = _datfils_ofst_Table[width_index_count].width;
                    // tmp_width ends up as the smaller of the DSP width and bw, as in
                    // get_narrow_bar.
                    tmp_width = width;
                    if (width < bw)
                    {
                        ofst = Table[this.rfil_index].ofst;
                    }
                    else
                    {
                        tmp_width = bw;
                        ofst = Table[this.rfil_index].ofst;
                    }

                    // A filter narrower than the pitch puts the center on the pitch itself: width
                    // 500, bw 600 and pitch 700 give 700, so 400..1000. Otherwise the center is
                    // (cwpitch + bw) / 2, so width 2000, bw 1200 and pitch 700 give 950, so
                    // 350..1550.
                    if (tmp_width < this.cwpitch)
                    {
                        center = this.cwpitch;
                    }
                    else
                    {
                        center = (this.cwpitch + bw) / 2;
                    }

                    break;

                case ModMode.RTTY_L: // RTTY-L
                case ModMode.RTTY_U: // RTTY-U
                    // Midpoint between mark and mark + shift, with integer halving: mark 2125 and
                    // shift 170 give 2210.
                    center = this.rtty_mark + (this.rtty_shift / 2);
                    break;

                case ModMode.AMFM: // AM、FM
                    center = 0;
                    break;

                case ModMode.PSK: // PSK
                    center = this.psk_tone;
                    break;

                case ModMode.DATA_L: // DATA-L
                case ModMode.DATA_U: // DATA-U
                    // Both DATA sidebands use +data_shift here, whereas get_narrow_bar negates it
                    // for DATA-L.
                    center = this.data_shift;
                    break;
            }

            return new FreqRange { Lower = (int)(center - (bw / 2.0)) + this.ifshift, Upper = (int)(center + (bw / 2.0)) + this.ifshift };
        }

        /// <summary>
        /// 周波数区間1(受信DSPフィルタ表示部分)
        /// </summary>
        private FreqRange data_filcenter()
        {
            // An index past the last row is clamped to row 20 (4000 Hz); the CW branches of the
            // two bar methods clamp the same way.
            int width_index_count = this.width_index;
            if (width_index_count >= _datfils_ofst_Table.Length)
            {
                width_index_count = _datfils_ofst_Table.Length - 1;
            }

            int lpf = _datfils_ofst_Table[width_index_count].lpf;
            int hpf = _datfils_ofst_Table[width_index_count].hpf;

            int width = _datfils_ofst_Table[width_index_count].width;
            double center = 0;

            switch (mod_mode)
            {
                case ModMode.CW_L: // CW-L
                case ModMode.CW_U: // CW-U
                    // Uses the DSP width alone, with no cap from the crystal bandwidth. Width 500
                    // and pitch 700 give center 700, so 450..950; width 2000 gives (2000 + 700) /
                    // 2 = 1350, so 350..2350. Each center also gets ifshift added.
                    if (width < cwpitch)
                    {
                        center = this.cwpitch + this.ifshift;
                    }
                    else
                    {
                        center = (width + this.cwpitch) / 2 + this.ifshift;
                    }
                    break;

                case ModMode.RTTY_L: // RTTY-L
                case ModMode.RTTY_U: // RTTY-U
                    // rtty_shift / 2 is integer division, done before the values are summed into
                    // the double.
                    center = this.ifshift + this.rtty_mark + this.rtty_shift / 2;
                    break;

                case ModMode.PSK: // PSK
                    center = this.ifshift + this.psk_tone;
                    break;

                case ModMode.DATA_L: // DATA-L
                case ModMode.DATA_U: // DATA-U
                    center = this.ifshift + this.data_shift;
                    break;
            }
            // AM/FM matches no case and keeps center 0, giving -width/2..+width/2 with no ifshift.
            return new FreqRange { Lower = (int)center + hpf, Upper = (int)center + lpf };
        }

        /// <summary>
        /// 周波数区間１（受信DSPフィルタ表示部分)
        /// </summary>
        private FreqRange ssb_filcenter()
        {
            // width_index is used without clamping, so it must lie in 0..22, the bound that
            // GetMaxWidthIndex_inMode reports.
            int width_idx = this.width_index;

            // Both edges move with the shift: row 12 (300..2700) with ifshift 100 gives 400..2800,
            // and the width is unchanged.
            int ifsft = this.ifshift;

            // 帯域幅は同じだけど　HPF LPFは変える
            return new FreqRange { Lower = _ssbfils_Table[width_idx].hpf + ifsft, Upper = _ssbfils_Table[width_idx].lpf + ifsft };
        }

        /// <summary>
        /// 周波数区間3(送信BPフィルタ表示部分)
        /// </summary>
        private FreqRange txbpf_filcenter()
        {
            // Starts at row 0, which CW and RTTY keep because no case matches them.
            int BpfInd = 0;
            switch (mod_mode)
            {
                case ModMode.LSB: // LSB
                case ModMode.USB: // USB
                    BpfInd = this.txbpf_ssb_index;
                    break;

                case ModMode.AMFM: // AM、FM
                    BpfInd = this.txbpf_am_index;
                    break;

                case ModMode.DATA_L: // DATA-L
                case ModMode.DATA_U: // DATA-U
                case ModMode.PSK: // PSK
                    BpfInd = this.txbpf_psk_data_index;
                    break;
            }

            txbpf bpf = _txbpf_Table[BpfInd];
            // The half-width uses integer division: row 3 (2400 wide at 1500) gives 300..2700, and
            // row 0 gives 50..3050.
            return new FreqRange { Lower = bpf.center_freq - (bpf.width / 2), Upper = bpf.center_freq + (bpf.width / 2) };
        }


    }
}
