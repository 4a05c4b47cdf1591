/*
 * Maps one 90-byte memory-channel record onto typed element views and converts it between the
 * radio's stored layout and the flat ChParam form used elsewhere. The constructor keeps the record
 * pointer and builds a common block, six per-mode blocks and an other block at fixed offsets, each
 * from a pointer offset into that record. When the FT-710 flag is set it uses the v2 classes for
 * the common and mode blocks. GetChParam and SetMemData translate between the record and ChParam,
 * and Import and Export move data between a v1-layout and a v2-layout record. ResetInvalidData and
 * the SpecialConvert methods rewrite out-of-range or radio-specific fields in place, and static
 * test routines fill, dump, encode and decode whole memory sets.
 */
using System;
using System.Diagnostics;

namespace ZalsaRen
{
    /// <summary>
    /// AH068Hのメモリチャンネルの構造体
    /// </summary>
    [DebuggerDisplay("{Common} {OTHER}")]
    class AH068H_MemChData
    {
        /// <summary>
        /// AH068H_MemChDataのレングス
        /// </summary>
        public const int SIZE = 90;

        ///先頭アドレスの保持変数
        private clsBytePtr _Buffp;

        /// <summary>
        /// Set once in the constructor. When true, Common and the six mode blocks are built from
        /// the v2 classes. Import casts this record's blocks to those classes, and Export casts the
        /// source record's blocks, so each method needs the right kind of record on the right side.
        /// </summary>
        private bool _FT710fmt;

        /// <summary>
        /// MEMチャンネルエリアのクラス
        /// </summary>
        public clsEle_COMMON Common;               //アプリMEMエリアのCOMMON

        /// <summary>
        /// Six mode blocks of ten bytes each sit back to back at offsets 10 through 60. GetChParam
        /// and SetMemData pick one of them from Common.O_WAVE. DATA-FM uses the FM block and PKT
        /// uses the DATA block, so those waves have no block of their own.
        /// </summary>
        public clsEle_MODE SSB;               //アプリMEMエリアのSSB
        public clsEle_MODE CW;                //アプリMEMエリアのCW
        public clsEle_MODE RTTY;              //アプリMEMエリアのRTTY
        public clsEle_MODE DATA;              //アプリMEMエリアのDATA
        public clsEle_MODE AM;                //アプリMEMエリアのAM
        public clsEle_MODE FM;                //アプリMEMエリアのFM

        /// <summary>
        /// Starts at offset 70, which leaves 20 bytes up to SIZE. It holds the frequency, clarifier
        /// offset, CTCSS byte and tag, and all modes share it.
        /// </summary>
        public clsEle_Other OTHER;            //アプリMEMエリアのOther

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AH068H_MemChData(clsBytePtr p, bool ft710)
        {
            // The flag must be stored before SetDataRef runs, because SetDataRef reads it to
            // choose between the v1 and v2 element classes.
            _FT710fmt = ft710;
            this._Buffp = p;
            this.SetDataRef(p);
        }

        /// <summary>
        /// 各エレメントのオブジェクト化
        /// </summary>
        protected void SetDataRef(clsBytePtr p)
        {
            // The offsets are the same in both branches: Common at 0, SSB at 10, CW 20, RTTY 30,
            // DATA 40, AM 50, FM 60, and OTHER at 70. The FT-710 layout changes only which classes
            // read the bytes, not where each block starts.
            if (_FT710fmt)
            {
                //各エレメントのオブジェクト化
                Common = new clsEle_COMMONv2(p.OffsetPtr(0));
                SSB = new clsEle_MODEv2(p.OffsetPtr(10));
                CW = new clsEle_MODEv2(p.OffsetPtr(20));
                RTTY = new clsEle_MODEv2(p.OffsetPtr(30));
                DATA = new clsEle_MODEv2(p.OffsetPtr(40));
                AM = new clsEle_MODEv2(p.OffsetPtr(50));
                FM = new clsEle_MODEv2(p.OffsetPtr(60));
            }
            else
            {
                //各エレメントのオブジェクト化
                Common = new clsEle_COMMON(p.OffsetPtr(0));
                SSB = new clsEle_MODE(p.OffsetPtr(10));
                CW = new clsEle_MODE(p.OffsetPtr(20));
                RTTY = new clsEle_MODE(p.OffsetPtr(30));
                DATA = new clsEle_MODE(p.OffsetPtr(40));
                AM = new clsEle_MODE(p.OffsetPtr(50));
                FM = new clsEle_MODE(p.OffsetPtr(60));
            }

            // OTHER is built from the same class in both layouts, so it sits outside the branch
            // and is created last on every path.
            OTHER = new clsEle_Other(p.OffsetPtr(70));
        }

        /// <summary>
        /// 別のAH068H_MemCH_Dataからインポート
        /// </summary>
        public void Import(AH068H_MemChData src)
        {
            (this.Common as clsEle_COMMONv2).ImportBaseCommon(src.Common);

            (this.SSB as clsEle_MODEv2).ImportBaseMode(src.SSB, src.Common.O_SSB_NAR,
                                       clsEle_ENUM.ENUM_MODE_SELECT.E_LSB);
            (this.CW as clsEle_MODEv2).ImportBaseMode(src.CW, src.Common.O_CW_NAR,
                                       clsEle_ENUM.ENUM_MODE_SELECT.E_CW_L);
            (this.RTTY as clsEle_MODEv2).ImportBaseMode(src.RTTY, this.Common.O_RTTY_NAR,
                                       clsEle_ENUM.ENUM_MODE_SELECT.E_RTTY_L);
            (this.DATA as clsEle_MODEv2).ImportBaseMode(src.DATA, this.Common.O_PKT_NAR,
                                       clsEle_ENUM.ENUM_MODE_SELECT.E_PKT);
            (this.AM as clsEle_MODEv2).ImportBaseMode(src.AM, src.Common.O_AM_NAR,
                                       clsEle_ENUM.ENUM_MODE_SELECT.E_AM);
            (this.FM as clsEle_MODEv2).ImportBaseMode(src.FM, src.Common.O_FM_NAR,
                                       clsEle_ENUM.ENUM_MODE_SELECT.E_FM);

            //V2では狭帯域エレメントは無効化
            this.Common.O_SSB_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE;
            // These resets follow the per-mode imports above, so each ImportBaseMode received its
            // narrow flag before the flags were forced to wide. Import expects this record to have
            // been built with the FT-710 flag, because the as casts give null for v1 element
            // classes and the calls above would then throw.
            this.Common.O_CW_NAR  = clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE;
            this.Common.O_RTTY_NAR= clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE;
            this.Common.O_PKT_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE;
            this.Common.O_AM_NAR  = clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE;
            this.Common.O_FM_NAR  = clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE;

            // OTHER has the same class in both formats, so it is copied whole instead of going
            // through a converter.
            this.OTHER.Copy(src.OTHER);
        }

        /// <summary>
        /// 別のAH068H_MemCH_DataにエクスポートV2->V1
        /// </summary>
        public void Export(AH068H_MemChData src)
        {
            (src.Common as clsEle_COMMONv2).ExportBaseCommon(this.Common);
            
            // Export runs opposite to Import: src is the v2 record and this is the v1 target. For
            // SSB, CW, RTTY and DATA, the narrow flag is derived from the v2 width and written
            // into this.Common before ExportBaseMode runs. Because the flags are assigned after
            // ExportBaseCommon, whatever that call left in these four flags is replaced.
            clsEle_MODEv2 SSBv2 = src.SSB as clsEle_MODEv2;
            // IsNarWidthVal is asked with the SSB selector E_LSB. True becomes E_NARROW and false
            // becomes E_WIDE in the v1 common block.
            var sb_ssb = SSBv2.IsNarWidthVal(clsEle_ENUM.ENUM_MODE_SELECT.E_LSB);
            this.Common.O_SSB_NAR = sb_ssb ? clsEle_ENUM.ENUM_NARROW_SETTING.E_NARROW : clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE;
            // The flag just chosen is passed to ExportBaseMode together with the same selector, so
            // the export sees the same narrow decision that is stored in Common.
            SSBv2.ExportBaseMode(this.SSB, this.Common.O_SSB_NAR, clsEle_ENUM.ENUM_MODE_SELECT.E_LSB);

            clsEle_MODEv2 CWv2 = src.CW as clsEle_MODEv2;
            // CW follows the same pattern, using E_CW_L as the selector for both the width test
            // and the export.
            var sb_cw = CWv2.IsNarWidthVal(clsEle_ENUM.ENUM_MODE_SELECT.E_CW_L);
            this.Common.O_CW_NAR = sb_cw ? clsEle_ENUM.ENUM_NARROW_SETTING.E_NARROW : clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE;
            CWv2.ExportBaseMode(this.CW, this.Common.O_CW_NAR, clsEle_ENUM.ENUM_MODE_SELECT.E_CW_L);

            clsEle_MODEv2 RTTYv2 = src.RTTY as clsEle_MODEv2;
            // RTTY follows the same pattern, using E_RTTY_L for both the test and the export.
            var sb_rt = RTTYv2.IsNarWidthVal(clsEle_ENUM.ENUM_MODE_SELECT.E_RTTY_L);
            this.Common.O_RTTY_NAR = sb_rt ? clsEle_ENUM.ENUM_NARROW_SETTING.E_NARROW : clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE;
            RTTYv2.ExportBaseMode(this.RTTY, this.Common.O_RTTY_NAR, clsEle_ENUM.ENUM_MODE_SELECT.E_RTTY_L);

            clsEle_MODEv2 DATAv2 = src.DATA as clsEle_MODEv2;
            // DATA uses E_DATA_L here for both the test and the export, while Import passes E_PKT
            // for the same block.
            var sb_da = DATAv2.IsNarWidthVal(clsEle_ENUM.ENUM_MODE_SELECT.E_DATA_L);
            this.Common.O_PKT_NAR = sb_da ? clsEle_ENUM.ENUM_NARROW_SETTING.E_NARROW : clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE;
            (src.DATA as clsEle_MODEv2).ExportBaseMode(this.DATA, this.Common.O_PKT_NAR, clsEle_ENUM.ENUM_MODE_SELECT.E_DATA_L);

            clsEle_MODEv2 AMv2 = src.AM as clsEle_MODEv2;
            // AM and FM get no IsNarWidthVal test. They export with whatever narrow flag
            // this.Common already holds after ExportBaseCommon.
            AMv2.ExportBaseMode(this.AM, this.Common.O_AM_NAR, clsEle_ENUM.ENUM_MODE_SELECT.E_AM);

            clsEle_MODEv2 FMv2 = src.FM as clsEle_MODEv2;
            FMv2.ExportBaseMode(this.FM, this.Common.O_FM_NAR, clsEle_ENUM.ENUM_MODE_SELECT.E_FM);

            // OTHER is copied last, unchanged, just as in Import.
            this.OTHER.Copy(src.OTHER);
        }

        /// <summary>
        /// バンドメモリのエレメントから、dataPSにセットする値を返します。
        /// </summary>
        /// <param name="freq">メモリチャンネルのFREQ</param>
        public ChParam GetChParam(out uint freq)
        {
            // ChParam is constructed with false. Any field that the switches below skip, such as
            // IPO2 or an unlisted repeat or tone value, keeps whatever that constructor set.
            ChParam param = new ChParam(false);
            clsEle_MODE mode = null;
            // freq is assigned first because an out parameter must be set on every path, including
            // the early null return.
            freq = 0;
            // The wave chooses which mode block feeds the per-mode fields. LSB and USB use SSB,
            // CW-L and CW-U use CW, AM uses AM, and FM and DATA-FM share FM. RTTY-L and RTTY-U use
            // RTTY, and PKT, DATA-L and DATA-U share DATA.
            switch (this.Common.O_WAVE)
            {
                case clsEle_ENUM.ENUM_MODE_SELECT.E_LSB:
                case clsEle_ENUM.ENUM_MODE_SELECT.E_USB:
                    mode = this.SSB;
                    break;
                case clsEle_ENUM.ENUM_MODE_SELECT.E_CW_U:
                case clsEle_ENUM.ENUM_MODE_SELECT.E_CW_L:
                    mode = this.CW;
                    break;
                case clsEle_ENUM.ENUM_MODE_SELECT.E_AM:
                    mode = this.AM;
                    break;
                case clsEle_ENUM.ENUM_MODE_SELECT.E_FM:
                case clsEle_ENUM.ENUM_MODE_SELECT.E_DATA_FM:
                    mode = this.FM;
                    break;
                case clsEle_ENUM.ENUM_MODE_SELECT.E_RTTY_L:
                case clsEle_ENUM.ENUM_MODE_SELECT.E_RTTY_U:
                    mode = this.RTTY;
                    break;
                case clsEle_ENUM.ENUM_MODE_SELECT.E_PKT:
                case clsEle_ENUM.ENUM_MODE_SELECT.E_DATA_L:
                case clsEle_ENUM.ENUM_MODE_SELECT.E_DATA_U:
                    mode = this.DATA;
                    break;
                // Any wave not listed above leaves mode null, including raw values beyond the enum
                // that came from a damaged record.
                default:
                    //S_METER
                    mode = null;
                    break;

            }

            //無効なデータは送信しない
            if (mode == null)
            {
                // The caller gets null instead of a partly filled ChParam, with freq left at 0.
                // Callers must test the result before use.
                return null;
            }

            ///Freq
            freq = this.OTHER.O_FREQ;

            ///ANT
            param.ant = (int)this.Common.O_ANT + 1;

            ///ATT
            param.att = (int)this.Common.O_ATT;

            ///IPO
            switch (this.Common.O_IPO)
            {
                // IPO is translated case by case, not by casting: IPO1 becomes 0, AMP1 becomes 1
                // and AMP2 becomes 2. SetMemData reads back exactly this numbering.
                case clsEle_ENUM.ENUM_IPO_SELECT.E_IPO1:
                    param.ipo = 0;
                    break;
                case clsEle_ENUM.ENUM_IPO_SELECT.E_AMP1:
                    param.ipo = 1;
                    break;
                case clsEle_ENUM.ENUM_IPO_SELECT.E_AMP2:
                    param.ipo = 2;
                    break;
                // IPO2 has no ChParam value. A console message is written and param.ipo keeps its
                // constructed value.
                case clsEle_ENUM.ENUM_IPO_SELECT.E_IPO2:
                   //not supported
                    System.Console.WriteLine("Not supported(IPO2).");
                    break;
            } 

            ///RFIL
            param.rfil = (int)mode.O_XXX_RFIL;
            // The tuner switch is a plain enum cast. The vc-tune switch becomes a bool that is
            // true for any stored value above zero.
            param.Tuner = (int)this.Common.O_TUNER;
            param.vct_on = this.Common.O_vcTUNE > 0;
            // ChParam folds the on/off field and the AGC level into one number. It is 0 when the
            // on/off field is not E_ON; otherwise it is the stored level plus one. For example,
            // stored level 1 with the field at E_ON gives agc 2. SetMemData undoes this by
            // subtracting one.
            if (mode.O_XXX_AGC_OFF == clsEle_ENUM.ENUM_ON_OFF.E_ON)
            {
                param.agc = (int)mode.O_XXX_AGC + 1;
            } else
            {
                param.agc = 0;
            } 
            
            // Break-in comes from the selected mode block, while the clarifier switches come from
            // Common and the offset from OTHER. The clarifier settings therefore apply whatever
            // the mode.
            param.bkin = (int)mode.O_XXX_BK_IN;
            param.rx_clar = (int)this.Common.O_RX_CLAR;
            param.tx_clar= (int)this.Common.O_TX_CLAR;
            param.offset_clar = this.OTHER.O_CLAR;

            ///MODE_SELECT
            switch (this.Common.O_WAVE)
            {
                // select_mode numbering: 0 LSB, 1 USB, 2 CW-L, 3 CW-U, 4/5 AM wide/narrow, 6/7 FM
                // wide/narrow, 8 DATA-L, 9 DATA-U, 10/11 DATA-FM wide/narrow, 12 RTTY-L, 13
                // RTTY-U, 14 PKT. The switch in SetMemData is the inverse of this table.
                case clsEle_ENUM.ENUM_MODE_SELECT.E_LSB:
                    param.select_mode = 0;
                    break;
                case clsEle_ENUM.ENUM_MODE_SELECT.E_USB:
                    param.select_mode = 1;
                    break;
                case clsEle_ENUM.ENUM_MODE_SELECT.E_CW_L:
                    param.select_mode = 2;
                    break;
                case clsEle_ENUM.ENUM_MODE_SELECT.E_CW_U:
                    param.select_mode = 3;
                    break;
                case clsEle_ENUM.ENUM_MODE_SELECT.E_AM:
                    // AM carries its width class in select_mode, so the narrow flag picks 4 or 5
                    // here and also picks the width field further down.
                    if (this.Common.O_AM_NAR == clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE)
                    {
                        //通常
                        param.select_mode = 4;
                    }
                    else
                    {
                        //狭
                        param.select_mode = 5;
                    }
                    break;
                // FM works the same way as AM, with 6 for wide and 7 for narrow, using O_FM_NAR.
                case clsEle_ENUM.ENUM_MODE_SELECT.E_FM:
                    if (this.Common.O_FM_NAR == clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE)
                    {
                        //通常
                        param.select_mode = 6;
                    }
                    else
                    {
                        //狭
                        param.select_mode = 7;
                    }
                    break;
                case clsEle_ENUM.ENUM_MODE_SELECT.E_RTTY_L:
                    param.select_mode = 12;
                    break;
                case clsEle_ENUM.ENUM_MODE_SELECT.E_RTTY_U:
                    param.select_mode = 13;
                    break;
                case clsEle_ENUM.ENUM_MODE_SELECT.E_PKT:
                    param.select_mode = 14;
                    break;
                case clsEle_ENUM.ENUM_MODE_SELECT.E_DATA_L:
                    param.select_mode = 8;
                    break;
                case clsEle_ENUM.ENUM_MODE_SELECT.E_DATA_U:
                    param.select_mode = 9;
                    break;
                case clsEle_ENUM.ENUM_MODE_SELECT.E_DATA_FM:
                    // DATA-FM reads the FM narrow flag because it shares the FM block, giving 10
                    // for wide and 11 for narrow.
                    if (this.Common.O_FM_NAR == clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE)
                    {
                        //通常
                        param.select_mode = 10;
                    }
                    else
                    {
                        //狭
                        param.select_mode = 11;
                    }
                    break;
                default: //S_METER
                    param.select_mode = 0;
                    break;
            }

            ///CONT
            param.CONT = (int)mode.O_XXX_CONT;
            // The contour value is passed through as an integer without scaling, unlike the notch
            // value below.
            param.cont_val = (int)mode.O_XXX_CONT_VAL;

            ///DNF
            param.DNF = (int)mode.O_XXX_DNF;

            ///DNR
            param.DNR = (int)this.Common.O_DNR_EN;
            // The DNR switch and level come from Common, so every mode shares them.
            // ResetInvalidData raises a stored level of 0 to 1.
            param.dnr_level = this.Common.O_DNR_Level;

            ///MONI
            param.moni = (int)mode.O_XXX_MONI;

            ///NB
            param.NB = (int)this.Common.O_NB;

            ///NOTCH
            param.NOTCH = (int)mode.O_XXX_NOTCH;
            // Integer division truncates. A stored 1500 gives 150, and so does 1505, so
            // multiplying by ten in SetMemData brings back 1500, not 1505.
            param.notch_val = (int)mode.O_XXX_NOTCH_VAL / 10;  //入力値はNOTCH_VAL[Hz]を10分の1にして送信します

            ///SHIFT
            param.shift = mode.O_XXX_SHIFT_VAL;

            // Width is the stored width index plus one, taken from the narrow or wide field
            // according to that mode family's narrow flag. For example, stored index 5 in the
            // chosen field becomes width 6. PKT, DATA-L and DATA-U follow O_PKT_NAR, and DATA-FM
            // follows O_FM_NAR rather than a flag of its own.
            switch (this.Common.O_WAVE)
            {
                case clsEle_ENUM.ENUM_MODE_SELECT.E_LSB:
                case clsEle_ENUM.ENUM_MODE_SELECT.E_USB:
                    if (this.Common.O_SSB_NAR == clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE)
                    {
                        //Hz数(通常幅)
                        param.width = (int)mode.O_XXX_WIDTH_VAL + 1;
                    }
                    else
                    {
                        //Hz数(狭幅)
                        param.width = (int)mode.O_XXX_WIDTH_NAR_VAL + 1;
                    }
                    break;
                case clsEle_ENUM.ENUM_MODE_SELECT.E_CW_U:
                case clsEle_ENUM.ENUM_MODE_SELECT.E_CW_L:
                    if (this.Common.O_CW_NAR == clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE)
                    {
                        param.width = (int)mode.O_XXX_WIDTH_VAL + 1;
                    }
                    else
                    {
                        param.width = (int)mode.O_XXX_WIDTH_NAR_VAL + 1;
                    }
                    break;
                case clsEle_ENUM.ENUM_MODE_SELECT.E_AM:
                    if (this.Common.O_AM_NAR == clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE)
                    {
                        param.width = (int)mode.O_XXX_WIDTH_VAL + 1;
                    }
                    else
                    {
                        param.width = (int)mode.O_XXX_WIDTH_NAR_VAL + 1;
                    }
                    break;
                case clsEle_ENUM.ENUM_MODE_SELECT.E_FM:
                    if (this.Common.O_FM_NAR == clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE)
                    {
                        param.width = (int)mode.O_XXX_WIDTH_VAL + 1;
                    }
                    else
                    {
                        param.width = (int)mode.O_XXX_WIDTH_NAR_VAL + 1;
                    }
                    break;
                case clsEle_ENUM.ENUM_MODE_SELECT.E_RTTY_L:
                case clsEle_ENUM.ENUM_MODE_SELECT.E_RTTY_U:
                    // RTTY-L and RTTY-U share the RTTY flag, so both sidebands read the same width
                    // field.
                    if (this.Common.O_RTTY_NAR == clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE)
                    {
                        param.width = (int)mode.O_XXX_WIDTH_VAL + 1;
                    }
                    else
                    {
                        param.width = (int)mode.O_XXX_WIDTH_NAR_VAL + 1;
                    }
                    break;
                case clsEle_ENUM.ENUM_MODE_SELECT.E_PKT:
                case clsEle_ENUM.ENUM_MODE_SELECT.E_DATA_L:
                case clsEle_ENUM.ENUM_MODE_SELECT.E_DATA_U:
                    if (this.Common.O_PKT_NAR == clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE)
                    {
                        param.width = (int)mode.O_XXX_WIDTH_VAL + 1;
                    }
                    else
                    {
                        param.width = (int)mode.O_XXX_WIDTH_NAR_VAL + 1;
                    }
                    break;
                case clsEle_ENUM.ENUM_MODE_SELECT.E_DATA_FM:
                    if (this.Common.O_FM_NAR == clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE)
                    {
                        param.width = (int)mode.O_XXX_WIDTH_VAL + 1;
                    }
                    else
                    {
                        param.width = (int)mode.O_XXX_WIDTH_NAR_VAL + 1;
                    }
                    break;
                default: //S_METER
                    break;
            }

            ///RPT
            switch (this.Common.O_RPT)
            {
                // Repeat shift maps SIMP, PLUS and MINUS to 0, 1 and 2. Any other stored value
                // leaves param.rpt as constructed.
                case clsEle_ENUM.ENUM_RPT_SETTING.E_SIMP:
                    param.rpt = 0;
                    break;
                case clsEle_ENUM.ENUM_RPT_SETTING.E_PLUS:
                    param.rpt = 1;
                    break;
                case clsEle_ENUM.ENUM_RPT_SETTING.E_MINUS:
                    param.rpt = 2;
                    break;
                default:
                    break;
            }

            // Tone mode maps off, encode-plus-decode and encode-only to 0, 1 and 2, the same
            // numbers SetMemData accepts. Other stored values leave tsq_enc untouched.
            switch (this.Common.O_TONE)
            {
                case clsEle_ENUM.ENUM_TONE_SETTING.E_OFF:
                    param.tsq_enc = 0;
                    break;
                case clsEle_ENUM.ENUM_TONE_SETTING.E_CTCSS_ENC_DEC:
                    param.tsq_enc = 1;
                    break;
                case clsEle_ENUM.ENUM_TONE_SETTING.E_CTCSS_ENC:
                    param.tsq_enc = 2;
                    break;
                default:
                    break;
            }
            // The CTCSS byte is passed through unchanged. ResetInvalidData keeps it between 0 and
            // 49.
            param.tone = (int)this.OTHER.O_CTCSS;

            ///APF
            param.APF = (int)mode.O_XXX_APF;

            // On this path param is always non-null; only the unlisted-wave case returns null.
            return param;
        }

        /// <summary>
        /// dataPSから受け取った値をバンドメモリに入力します。
        /// </summary>
        /// <param name="freq">dataPSのint型FREQ</param>
        /// <param name="chparam">dataPSから受け取った値(intに変換済)</param>
        public void SetMemData(uint freq, ChParam chparam)
        {
            // mode is set in every branch of the next switch, including the default, so the many
            // mode.* writes below never reach a null block.
            clsEle_MODE mode = null;
            int width;

            // This is the inverse of the select_mode table in GetChParam. For AM, FM and DATA-FM
            // it also sets the matching narrow flag, because those modes carry their width class
            // in select_mode, not in the width number.
            switch (chparam.select_mode)
            {
                case 0:
                    //LSB
                    this.Common.O_WAVE = clsEle_ENUM.ENUM_MODE_SELECT.E_LSB;
                    mode = this.SSB;
                    break;
                case 1:
                    //USB
                    this.Common.O_WAVE = clsEle_ENUM.ENUM_MODE_SELECT.E_USB;
                    mode = this.SSB;
                    break;
                case 2:
                    //CW-L
                    this.Common.O_WAVE = clsEle_ENUM.ENUM_MODE_SELECT.E_CW_L;
                    mode = this.CW;
                    break;
                case 3:
                    //CW-U
                    this.Common.O_WAVE = clsEle_ENUM.ENUM_MODE_SELECT.E_CW_U;
                    mode = this.CW;
                    break;
                case 4:
                    this.Common.O_WAVE = clsEle_ENUM.ENUM_MODE_SELECT.E_AM;
                    this.Common.O_AM_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE;
                    mode = this.AM;
                    break;
                case 5:
                    this.Common.O_WAVE = clsEle_ENUM.ENUM_MODE_SELECT.E_AM;
                    this.Common.O_AM_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_NARROW;
                    mode = this.AM;
                    break;
                case 6:
                    this.Common.O_WAVE = clsEle_ENUM.ENUM_MODE_SELECT.E_FM;
                    this.Common.O_FM_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE;
                    mode = this.FM;
                    break;
                case 7:
                    this.Common.O_WAVE = clsEle_ENUM.ENUM_MODE_SELECT.E_FM;
                    this.Common.O_FM_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_NARROW;
                    mode = this.FM;
                    break;
                case 8:
                    this.Common.O_WAVE = clsEle_ENUM.ENUM_MODE_SELECT.E_DATA_L;
                    mode = this.DATA;
                    break;
                case 9:
                    this.Common.O_WAVE = clsEle_ENUM.ENUM_MODE_SELECT.E_DATA_U;
                    mode = this.DATA;
                    break;
                case 10:
                    this.Common.O_WAVE = clsEle_ENUM.ENUM_MODE_SELECT.E_DATA_FM;
                    this.Common.O_FM_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE;
                    mode = this.FM;
                    break;
                case 11:
                    this.Common.O_WAVE = clsEle_ENUM.ENUM_MODE_SELECT.E_DATA_FM;
                    this.Common.O_FM_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_NARROW;
                    mode = this.FM;
                    break;
                case 12:
                    this.Common.O_WAVE = clsEle_ENUM.ENUM_MODE_SELECT.E_RTTY_L;
                    mode = this.RTTY;
                    break;
                case 13:
                    this.Common.O_WAVE = clsEle_ENUM.ENUM_MODE_SELECT.E_RTTY_U;
                    mode = this.RTTY;
                    break;
                case 14:
                    this.Common.O_WAVE = clsEle_ENUM.ENUM_MODE_SELECT.E_PKT;
                    mode = this.DATA;
                    break;
                // Any other select_mode, whether negative or above 14, falls back to LSB on the
                // SSB block instead of being rejected.
                default://S_METER
                    this.Common.O_WAVE = clsEle_ENUM.ENUM_MODE_SELECT.E_LSB;
                    mode = this.SSB;
                    break;
            }

            // ChParam width is one-based and the stored width index is zero-based, so ChParam
            // width 8 becomes index 7. A width of 0 gives -1, which is cast to the enum as is.
            width = chparam.width - 1;
            //入力されたモードごとに適切なデータをセットする
            switch (this.Common.O_WAVE)
            {
                // For SSB, index 7 or below counts as narrow. ChParam width 8 gives index 7, sets
                // O_SSB_NAR to narrow, stores 7 in the narrow field, and puts MIN_SSB in the wide
                // field, which is the low end of the FT-710 wide range checked in
                // ResetInvalidData. Index 8 or more goes to the wide field instead, and the narrow
                // field is set to NAR_MIN_SSB.
                case clsEle_ENUM.ENUM_MODE_SELECT.E_LSB:
                case clsEle_ENUM.ENUM_MODE_SELECT.E_USB:
                    //WIDTH
                    if (width <= 7)
                    {
                        //狭幅
                        this.Common.O_SSB_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_NARROW;
                        mode.O_XXX_WIDTH_NAR_VAL = (clsEle_ENUM.ENUM_WIDTH)width;
                        mode.O_XXX_WIDTH_VAL = clsEle_ENUM.ENUM_WIDTH.MIN_SSB;
                    }
                    else
                    {
                        //通常幅
                        this.Common.O_SSB_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE;
                        mode.O_XXX_WIDTH_VAL = (clsEle_ENUM.ENUM_WIDTH)width;
                        mode.O_XXX_WIDTH_NAR_VAL = clsEle_ENUM.ENUM_WIDTH.NAR_MIN_SSB;
                    }

                    break;
                // CW, RTTY and DATA split at 8 instead of 7. ChParam width 9 gives index 8 and is
                // still narrow, while width 10 gives index 9 and is wide. The unused field is set
                // to E_1950Hz_500Hz or NAR_MIN_SSB, as the branch requires.
                case clsEle_ENUM.ENUM_MODE_SELECT.E_CW_U:
                case clsEle_ENUM.ENUM_MODE_SELECT.E_CW_L:
                    //WIDTH
                    if (width <= 8)
                    {
                        //狭幅
                        this.Common.O_CW_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_NARROW;
                        mode.O_XXX_WIDTH_NAR_VAL = (clsEle_ENUM.ENUM_WIDTH)width;
                        mode.O_XXX_WIDTH_VAL = clsEle_ENUM.ENUM_WIDTH.E_1950Hz_500Hz;
                    }
                    else
                    {
                        //通常幅
                        this.Common.O_CW_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE;
                        mode.O_XXX_WIDTH_VAL = (clsEle_ENUM.ENUM_WIDTH)width;
                        mode.O_XXX_WIDTH_NAR_VAL = clsEle_ENUM.ENUM_WIDTH.NAR_MIN_SSB;
                    }
                    break;
                // AM does not compare the width number. The narrow flag, already set from
                // select_mode, decides which field receives it, and the other field keeps its
                // previous value.
                case clsEle_ENUM.ENUM_MODE_SELECT.E_AM:
                    //WIDTH
                    if (this.Common.O_AM_NAR == clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE)
                    {
                        //通常幅
                        mode.O_XXX_WIDTH_VAL = (clsEle_ENUM.ENUM_WIDTH)width;

                    }
                    else
                    {
                        //狭幅
                        mode.O_XXX_WIDTH_NAR_VAL = (clsEle_ENUM.ENUM_WIDTH)width;
                    }
                    break;
                // FM and, below, DATA-FM behave like AM, routing by O_FM_NAR as set by select_mode
                // 6, 7, 10 or 11.
                case clsEle_ENUM.ENUM_MODE_SELECT.E_FM:
                    //WIDTH
                    if (this.Common.O_FM_NAR == clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE)
                    {
                        //通常幅
                        mode.O_XXX_WIDTH_VAL = (clsEle_ENUM.ENUM_WIDTH)width;

                    }
                    else
                    {
                        //狭幅
                        mode.O_XXX_WIDTH_NAR_VAL = (clsEle_ENUM.ENUM_WIDTH)width;
                    }
                    break;
                case clsEle_ENUM.ENUM_MODE_SELECT.E_RTTY_L:
                case clsEle_ENUM.ENUM_MODE_SELECT.E_RTTY_U:
                    //WIDTH
                    if (width <= 8)
                    {
                        //狭幅
                        this.Common.O_RTTY_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_NARROW;
                        mode.O_XXX_WIDTH_NAR_VAL = (clsEle_ENUM.ENUM_WIDTH)width;
                        mode.O_XXX_WIDTH_VAL = clsEle_ENUM.ENUM_WIDTH.E_1950Hz_500Hz;
                    }
                    else
                    {
                        //通常幅
                        this.Common.O_RTTY_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE;
                        mode.O_XXX_WIDTH_VAL = (clsEle_ENUM.ENUM_WIDTH)width;
                        mode.O_XXX_WIDTH_NAR_VAL = clsEle_ENUM.ENUM_WIDTH.NAR_MIN_SSB;
                    }
                    break;
                // PKT, DATA-L and DATA-U share the DATA block and O_PKT_NAR, so all three use the
                // same split at index 8.
                case clsEle_ENUM.ENUM_MODE_SELECT.E_PKT:
                case clsEle_ENUM.ENUM_MODE_SELECT.E_DATA_L:
                case clsEle_ENUM.ENUM_MODE_SELECT.E_DATA_U:
                    //WIDTH
                    if (width <= 8)
                    {
                        //狭幅
                        this.Common.O_PKT_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_NARROW;
                        mode.O_XXX_WIDTH_NAR_VAL = (clsEle_ENUM.ENUM_WIDTH)width;
                        mode.O_XXX_WIDTH_VAL = clsEle_ENUM.ENUM_WIDTH.E_1950Hz_500Hz;
                    }
                    else
                    {
                        //通常幅
                        this.Common.O_PKT_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE;
                        mode.O_XXX_WIDTH_VAL = (clsEle_ENUM.ENUM_WIDTH)width;
                        mode.O_XXX_WIDTH_NAR_VAL = clsEle_ENUM.ENUM_WIDTH.NAR_MIN_SSB;
                    }
                    break;
                case clsEle_ENUM.ENUM_MODE_SELECT.E_DATA_FM:
                    //WIDTH
                    if (this.Common.O_FM_NAR == clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE)
                    {
                        //通常幅
                        mode.O_XXX_WIDTH_VAL = (clsEle_ENUM.ENUM_WIDTH)width;

                    }
                    else
                    {
                        //狭幅
                        mode.O_XXX_WIDTH_NAR_VAL = (clsEle_ENUM.ENUM_WIDTH)width;
                    }
                    break;
                default: //S_METER
                    break;
            }

            // The frequency is stored unchanged. SetDefaultMemData puts 7000000 here for 7 MHz, so
            // the unit is hertz.
            this.OTHER.O_FREQ = freq;

            // ChParam antennas are one-based, so ant 1 is stored as 0, the inverse of the plus one
            // in GetChParam.
            this.Common.O_ANT = (clsEle_ENUM.ENUM_ANT_SELECT)(chparam.ant - 1);

            this.Common.O_ATT = (clsEle_ENUM.ENUM_ATT_SETTING)chparam.att;

            // ipo values outside 0 to 2 match no case and leave O_IPO at its previous setting.
            switch (chparam.ipo)
            {
                case 0:
                    this.Common.O_IPO = clsEle_ENUM.ENUM_IPO_SELECT.E_IPO1;
                    break;
                case 1:
                    this.Common.O_IPO = clsEle_ENUM.ENUM_IPO_SELECT.E_AMP1;
                    break;
                case 2:
                    this.Common.O_IPO = clsEle_ENUM.ENUM_IPO_SELECT.E_AMP2;
                    break;
            }

            // The per-mode fields below are written only into the block chosen by select_mode. The
            // other five mode blocks keep their previous contents.
            mode.O_XXX_RFIL = (clsEle_ENUM.ENUM_RFIL_SETTING)chparam.rfil;
            this.Common.O_TUNER = (clsEle_ENUM.ENUM_ON_OFF)chparam.Tuner;
            // The bool is turned back into the enum through the integer values of E_ON and E_OFF.
            this.Common.O_vcTUNE = (clsEle_ENUM.ENUM_ON_OFF)(chparam.vct_on ? (int)clsEle_ENUM.ENUM_ON_OFF.E_ON : (int)clsEle_ENUM.ENUM_ON_OFF.E_OFF);


            // agc 0 sets the on/off field to E_OFF and leaves the stored level as it was. agc 3,
            // for example, sets the field to E_ON and stores level 2.
            if (chparam.agc == 0)
            {
                mode.O_XXX_AGC_OFF = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
            }
            else
            {
                mode.O_XXX_AGC_OFF = clsEle_ENUM.ENUM_ON_OFF.E_ON;
                mode.O_XXX_AGC = (clsEle_ENUM.ENUM_AGC_SETTING)(chparam.agc - 1);
            }

            mode.O_XXX_BK_IN = (clsEle_ENUM.ENUM_ON_OFF)chparam.bkin;
            this.Common.O_RX_CLAR = (clsEle_ENUM.ENUM_ON_OFF)chparam.rx_clar;
            this.Common.O_TX_CLAR = (clsEle_ENUM.ENUM_ON_OFF)chparam.tx_clar;
            // The offset is cast to short. ResetInvalidData later zeroes anything beyond plus or
            // minus 9999.
            this.OTHER.O_CLAR = (short)chparam.offset_clar;

            mode.O_XXX_CONT = (clsEle_ENUM.ENUM_ON_OFF)chparam.CONT;
            mode.O_XXX_CONT_VAL = (uint)chparam.cont_val;

            mode.O_XXX_DNF = (clsEle_ENUM.ENUM_ON_OFF)chparam.DNF;
            this.Common.O_DNR_EN = (clsEle_ENUM.ENUM_ON_OFF)chparam.DNR;
            // The level is cast to byte. A level of 0 is stored as is; only ResetInvalidData turns
            // it into 1.
            this.Common.O_DNR_Level = (byte)chparam.dnr_level;
            mode.O_XXX_MONI = (clsEle_ENUM.ENUM_ON_OFF)chparam.moni;
            this.Common.O_NB = (clsEle_ENUM.ENUM_ON_OFF)chparam.NB;

            // As a worked case, a ChParam notch_val of 150 is stored as 1500, matching the
            // division in GetChParam.
            mode.O_XXX_NOTCH = (clsEle_ENUM.ENUM_ON_OFF)chparam.NOTCH;
            //受け取った値は [1]で扱うので10倍して[10]にする
            mode.O_XXX_NOTCH_VAL = (uint)(chparam.notch_val * 10);
            // Shift is cast to short without a range check here. ResetInvalidData zeroes it if it
            // falls outside plus or minus 3000.
            mode.O_XXX_SHIFT_VAL = (short)chparam.shift;

            // rpt and tsq_enc values outside 0 to 2 match no case, so the current repeat and tone
            // settings stay in place.
            switch (chparam.rpt)
            {
                case 0:
                    this.Common.O_RPT = clsEle_ENUM.ENUM_RPT_SETTING.E_SIMP;
                    break;
                case 1:
                    this.Common.O_RPT = clsEle_ENUM.ENUM_RPT_SETTING.E_PLUS;
                    break;
                case 2:
                    this.Common.O_RPT = clsEle_ENUM.ENUM_RPT_SETTING.E_MINUS;
                    break;
                default:
                    break;
            }

            // The CTCSS byte is written before the tone mode, but neither assignment depends on
            // the other.
            this.OTHER.O_CTCSS = (byte)chparam.tone;
            switch (chparam.tsq_enc)
            {
                case 0:
                    this.Common.O_TONE = clsEle_ENUM.ENUM_TONE_SETTING.E_OFF;
                    break;
                case 1:
                    this.Common.O_TONE = clsEle_ENUM.ENUM_TONE_SETTING.E_CTCSS_ENC_DEC;
                    break;
                case 2:
                    this.Common.O_TONE = clsEle_ENUM.ENUM_TONE_SETTING.E_CTCSS_ENC;
                    break;
                default:
                    break;
            }

            // APF, like break-in, monitor, notch and contour, is written only to the selected mode
            // block.
            mode.O_XXX_APF = (clsEle_ENUM.ENUM_ON_OFF)chparam.APF;
        }

        /// <summary>
        /// オリジナルのMemDataにクリアした時の値を入力する
        /// </summary>
        public void SetDefaultMemData()
        {
            //0クリア
            this.Common.ZeroInit();
            // Every block is zeroed first, so any field not named below ends up holding zero, or
            // the zero-valued member for enum fields.
            this.SSB.ZeroInit();
            this.CW.ZeroInit();
            this.RTTY.ZeroInit();
            this.DATA.ZeroInit();
            this.AM.ZeroInit();
            this.FM.ZeroInit();
            this.OTHER.ZeroInit();

            // The defaults are then written over the zeroed record. Common gets CW-U, simplex
            // repeat and AMP1, and each mode block gets its filter, its AGC on/off field and,
            // where set, width and CONT/NOTCH values of 1500. All of these fall inside the ranges
            // ResetInvalidData enforces.
            this.Common.O_CW_MODE = clsEle_ENUM.ENUM_CW_MODE.E_CW_U;
            this.Common.O_RPT = clsEle_ENUM.ENUM_RPT_SETTING.E_SIMP;
            this.Common.O_IPO = clsEle_ENUM.ENUM_IPO_SELECT.E_AMP1;
            this.SSB.O_XXX_WIDTH_NAR_VAL = clsEle_ENUM.ENUM_WIDTH.E_1500Hz_350Hz;
            this.SSB.O_XXX_AGC_OFF = clsEle_ENUM.ENUM_ON_OFF.E_ON;
            this.SSB.O_XXX_RFIL = clsEle_ENUM.ENUM_RFIL_SETTING.E_3kHz;
            // CW and FM have the monitor switched on by default. SSB, RTTY, DATA and AM keep the
            // zeroed value.
            this.CW.O_XXX_MONI = clsEle_ENUM.ENUM_ON_OFF.E_ON;
            this.CW.O_XXX_AGC_OFF = clsEle_ENUM.ENUM_ON_OFF.E_ON;
            this.CW.O_XXX_RFIL = clsEle_ENUM.ENUM_RFIL_SETTING.E_600Hz;
            this.CW.O_XXX_CONT_VAL = 1500;
            this.CW.O_XXX_NOTCH_VAL = 1500;
            this.CW.O_XXX_WIDTH_NAR_VAL = clsEle_ENUM.ENUM_WIDTH.E_1200Hz_300Hz;
            this.CW.O_XXX_WIDTH_VAL = clsEle_ENUM.ENUM_WIDTH.E_2100Hz_600Hz;
            this.RTTY.O_XXX_AGC_OFF = clsEle_ENUM.ENUM_ON_OFF.E_ON;
            this.RTTY.O_XXX_RFIL = clsEle_ENUM.ENUM_RFIL_SETTING.E_600Hz;
            this.RTTY.O_XXX_CONT_VAL = 1500;
            this.RTTY.O_XXX_NOTCH_VAL = 1500;
            this.RTTY.O_XXX_WIDTH_NAR_VAL = clsEle_ENUM.ENUM_WIDTH.E_1200Hz_300Hz;
            this.RTTY.O_XXX_WIDTH_VAL = clsEle_ENUM.ENUM_WIDTH.E_2100Hz_600Hz;
            this.DATA.O_XXX_AGC_OFF = clsEle_ENUM.ENUM_ON_OFF.E_ON;
            this.DATA.O_XXX_RFIL = clsEle_ENUM.ENUM_RFIL_SETTING.E_600Hz;
            this.DATA.O_XXX_CONT_VAL = 1500;
            this.DATA.O_XXX_NOTCH_VAL = 1500;
            this.DATA.O_XXX_WIDTH_NAR_VAL = clsEle_ENUM.ENUM_WIDTH.E_1200Hz_300Hz;
            this.DATA.O_XXX_WIDTH_VAL = clsEle_ENUM.ENUM_WIDTH.E_2100Hz_600Hz;
            // AM is the only block given an explicit AGC level, E_SLOW. The others keep the zeroed
            // level.
            this.AM.O_XXX_AGC_OFF = clsEle_ENUM.ENUM_ON_OFF.E_ON;
            this.AM.O_XXX_AGC = clsEle_ENUM.ENUM_AGC_SETTING.E_SLOW;
            // AM and FM get the 12 kHz filter, the same value ResetInvalidData always forces on
            // those two blocks.
            this.AM.O_XXX_RFIL = clsEle_ENUM.ENUM_RFIL_SETTING.E_12kHz;
            this.AM.O_XXX_CONT_VAL = 1500;
            this.AM.O_XXX_NOTCH_VAL = 1500;
            this.FM.O_XXX_MONI = clsEle_ENUM.ENUM_ON_OFF.E_ON;
            this.FM.O_XXX_AGC_OFF = clsEle_ENUM.ENUM_ON_OFF.E_ON;
            this.FM.O_XXX_RFIL = clsEle_ENUM.ENUM_RFIL_SETTING.E_12kHz;
            this.FM.O_XXX_CONT_VAL = 1500;
            this.FM.O_XXX_NOTCH_VAL = 1500;
            this.OTHER.O_CTCSS = 0;
            // After defaulting, OTHER's clarifier and tag stay zeroed, while CTCSS is explicitly
            // set to 0 and the frequency to 7 MHz.
            this.OTHER.O_FREQ = 7000000;  //7MHzにセット
        }

        /// <summary>
        /// Sets the filter of all six mode blocks to E_AUTO and leaves Common and OTHER untouched.
        /// </summary>
        public void ZeroFieldFT710()
        {
            // The array holds references to the six blocks in a fixed order, so the loop writes
            // through to each one.
            clsEle_MODE[] elements = new clsEle_MODE[] { SSB, CW, RTTY, DATA, AM, FM };

            foreach (clsEle_MODE e in elements)
            {
                e.O_XXX_RFIL = clsEle_ENUM.ENUM_RFIL_SETTING.E_AUTO; //V2拡張フィールド
            }

        }
  
        /// <summary>
        /// Repairs out-of-range fields in place and does not report whether anything changed.
        /// Common checks run first, then a loop over the six mode blocks, then OTHER. radio chooses
        /// between the FT-710 width rules and the rules applied for every other RadioType value.
        /// </summary>
        public void ResetInvalidData(RadioType radio)
        {
            ///共通エリアの無効値チェック
            if ((int)this.Common.O_WAVE >= 12)
            {
                // Twelve waves are valid, raw 0 to 11, which is the same set GetChParam accepts.
                // Anything higher is reset to LSB.
                this.Common.O_WAVE = clsEle_ENUM.ENUM_MODE_SELECT.E_LSB;
            }

            // Antenna, repeat and tone each accept raw 0 to 2. Higher values fall back to ANT1,
            // simplex and tone off.
            if ((int)this.Common.O_ANT >= 3)
            {
                this.Common.O_ANT = clsEle_ENUM.ENUM_ANT_SELECT.E_ANT1;
            }

            if ((int)this.Common.O_RPT >= 3)
            {
                this.Common.O_RPT = clsEle_ENUM.ENUM_RPT_SETTING.E_SIMP;
            }

            if ((int)this.Common.O_TONE >= 3)
            {
                this.Common.O_TONE = clsEle_ENUM.ENUM_TONE_SETTING.E_OFF;
            }

            // A DNR level of 0 is raised to 1. Other levels, however large, are not checked.
            if (this.Common.O_DNR_Level == 0)
            {
                this.Common.O_DNR_Level = 1;
            }

            // Inside the loop, blocks are told apart with Equals against the fields, so each
            // iteration can apply the rules for its mode.
            clsEle_MODE[] elements = new clsEle_MODE[] { SSB, CW, RTTY, DATA, AM, FM };

            foreach (clsEle_MODE e in elements)
            {
                //DATA/RTTYの場合、BK_INをOFFに設定
                if (e.Equals(DATA) || e.Equals(RTTY))
                {
                    // Break-in is forced off for DATA and RTTY on every call, whatever was stored.
                    e.O_XXX_BK_IN = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                }

                //SSB/CW/RTTY/DATA/FM/AM期限チェック
                if (e.Equals(SSB))
                {
                    // The filter is checked before the widths because the width repairs for other
                    // radios switch on O_XXX_RFIL. By then, SSB, CW, RTTY and DATA filters have
                    // already been pulled into the E_300Hz to E_12kHz range.
                    if (!UTL.IsInRange(clsEle_ENUM.ENUM_RFIL_SETTING.E_300Hz, e.O_XXX_RFIL,
                       clsEle_ENUM.ENUM_RFIL_SETTING.E_12kHz))
                    {
                        e.O_XXX_RFIL = clsEle_ENUM.ENUM_RFIL_SETTING.E_3kHz;
                    }
                }
                else if (e.Equals(CW) || e.Equals(RTTY) || e.Equals(DATA))
                {
                    // For CW, RTTY and DATA, an out-of-range filter becomes 600 Hz instead of
                    // SSB's 3 kHz.
                    if (!UTL.IsInRange(clsEle_ENUM.ENUM_RFIL_SETTING.E_300Hz, e.O_XXX_RFIL,
                           clsEle_ENUM.ENUM_RFIL_SETTING.E_12kHz))
                    {
                        e.O_XXX_RFIL = clsEle_ENUM.ENUM_RFIL_SETTING.E_600Hz;
                    }
                }
                else //AM/FM
                {
                    // AM and FM are set to 12 kHz unconditionally, whatever they held before.
                    e.O_XXX_RFIL = clsEle_ENUM.ENUM_RFIL_SETTING.E_12kHz;
                }

                // CONT and NOTCH values outside 1 to 3200 become 1500. A zeroed field holding 0 is
                // therefore replaced with 1500 as well.
                if (!UTL.IsInRange(1u, e.O_XXX_CONT_VAL, 3200u))
                {
                    e.O_XXX_CONT_VAL = 1500;
                }

                if (!UTL.IsInRange(1u, e.O_XXX_NOTCH_VAL, 3200u))
                {
                    e.O_XXX_NOTCH_VAL = 1500;
                }

                ///FT-710が接続されている場合はFT-710仕様に準拠する。その他無接続時やFT-DX-5000等はFT-DX-5000準拠
                if (radio == RadioType.FT710) {
                    
                    //SSB/CW/RTTY/DATA/FM/AM期限チェック
                    if (e.Equals(SSB))
                    {
                        //第一引数以上、第二引数以下
                        if (!UTL.IsInRange(clsEle_ENUM.ENUM_WIDTH.NAR_MIN_SSB, e.O_XXX_WIDTH_NAR_VAL,
                                     clsEle_ENUM.ENUM_WIDTH.E_1650Hz_400Hz))
                        {
                            // FT-710 SSB: an out-of-range narrow width sets the SSB flag to narrow
                            // and the narrow field to E_1500Hz_350Hz. An out-of-range wide width
                            // sets the flag to wide. When both fail, the wide check runs second,
                            // so the flag ends up wide.
                            this.Common.O_SSB_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_NARROW;
                            //後述のメモリ状態により帯域合わせは行われない
                            e.O_XXX_WIDTH_NAR_VAL = clsEle_ENUM.ENUM_WIDTH.E_1500Hz_350Hz;
                        }

                        //第一引数以上、第二引数以下
                        if (!UTL.IsInRange(clsEle_ENUM.ENUM_WIDTH.MIN_SSB, e.O_XXX_WIDTH_VAL,
                                     clsEle_ENUM.ENUM_WIDTH.E_4000Hz))
                        {
                            // The wide replacement is E_3000Hz_3500Hz, which lies inside the
                            // MIN_SSB to E_4000Hz range just checked.
                            this.Common.O_SSB_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE;
                            e.O_XXX_WIDTH_VAL = clsEle_ENUM.ENUM_WIDTH.E_3000Hz_3500Hz;
                        }
                    }
                    else if (e.Equals(CW) || e.Equals(RTTY) || e.Equals(DATA))
                    {
                        // flagInval records whether either width was repaired. The family's narrow
                        // flag is rewritten only in that case.
                        bool flagInval = false;

                        //第一引数以上、第二引数以下
                        if (!UTL.IsInRange(clsEle_ENUM.ENUM_WIDTH.NAR_MIN_SSB, e.O_XXX_WIDTH_NAR_VAL,
                                     clsEle_ENUM.ENUM_WIDTH.MIN_SSB))
                        {
                            // The narrow range for these modes runs from NAR_MIN_SSB to MIN_SSB.
                            // Anything outside it becomes E_1950Hz_500Hz.
                            flagInval = true;

                            //狭帯域門限
                            e.O_XXX_WIDTH_NAR_VAL = clsEle_ENUM.ENUM_WIDTH.E_1950Hz_500Hz;
                        }

                        //第一引数以上、第二引数以下
                        if (!UTL.IsInRange(clsEle_ENUM.ENUM_WIDTH.E_1950Hz_500Hz, e.O_XXX_WIDTH_VAL,
                                     clsEle_ENUM.ENUM_WIDTH.E_3200Hz_4000Hz))
                        {
                            // The wide range runs from E_1950Hz_500Hz to E_3200Hz_4000Hz. Anything
                            // outside it becomes E_2900Hz_3200Hz.
                            flagInval = true;

                            //狭帯域門限
                            e.O_XXX_WIDTH_VAL = clsEle_ENUM.ENUM_WIDTH.E_2900Hz_3200Hz;
                        }

                        if (flagInval)
                        {
                            if (e.Equals(CW))
                            {
                                this.Common.O_CW_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_NARROW;
                            }
                            else if (e.Equals(RTTY))
                            {
                                this.Common.O_RTTY_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_NARROW;
                            }
                            else if (e.Equals(DATA))
                            {
                                // After a repair, CW and RTTY get the narrow flag while DATA gets
                                // the wide flag in this FT-710 branch.
                                this.Common.O_PKT_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE;
                            }
                        }

                    }
                    else //AM/FM
                    {
                        //NOP

                    }
                } else {
                    //SSB/CW/RTTY/DATA/FM/AM期限チェック
                    if (e.Equals(SSB))
                    {
                        //第一引数以上、第二引数以下
                        if (!UTL.IsInRange(clsEle_ENUM.ENUM_WIDTH.NAR_MIN_SSB, e.O_XXX_WIDTH_NAR_VAL,
                                     clsEle_ENUM.ENUM_WIDTH.E_1650Hz_400Hz))
                        {
                            // For other radios, the replacement narrow width depends on the
                            // filter: 300 Hz gives NAR_MIN_SSB, 600 Hz gives E_600Hz_150Hz, 1.2
                            // kHz gives E_1200Hz_300Hz, and both 3 kHz and 12 kHz give
                            // E_1500Hz_350Hz. The three narrow filters set the SSB flag to narrow
                            // and the two wide ones set it to wide. Any other filter value leaves
                            // width and flag unchanged.
                            switch (e.O_XXX_RFIL) {
                                case clsEle_ENUM.ENUM_RFIL_SETTING.E_300Hz:
                                    this.Common.O_SSB_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_NARROW;
                                    e.O_XXX_WIDTH_NAR_VAL = clsEle_ENUM.ENUM_WIDTH.NAR_MIN_SSB;
                                    break;
                                case clsEle_ENUM.ENUM_RFIL_SETTING.E_600Hz:
                                    this.Common.O_SSB_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_NARROW;
                                    e.O_XXX_WIDTH_NAR_VAL = clsEle_ENUM.ENUM_WIDTH.E_600Hz_150Hz;
                                    break;
                                case clsEle_ENUM.ENUM_RFIL_SETTING.E_1_2kHz:
                                    this.Common.O_SSB_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_NARROW;
                                    e.O_XXX_WIDTH_NAR_VAL = clsEle_ENUM.ENUM_WIDTH.E_1200Hz_300Hz;
                                    break;
                                case clsEle_ENUM.ENUM_RFIL_SETTING.E_3kHz:
                                    this.Common.O_SSB_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE;
                                    e.O_XXX_WIDTH_NAR_VAL = clsEle_ENUM.ENUM_WIDTH.E_1500Hz_350Hz;
                                    break;
                                case clsEle_ENUM.ENUM_RFIL_SETTING.E_12kHz:
                                    this.Common.O_SSB_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE;
                                    e.O_XXX_WIDTH_NAR_VAL = clsEle_ENUM.ENUM_WIDTH.E_1500Hz_350Hz;
                                    break;
                                default:
                                    break;
                            }

                        }

                        //第一引数以上、第二引数以下
                        if (!UTL.IsInRange(clsEle_ENUM.ENUM_WIDTH.MIN_SSB, e.O_XXX_WIDTH_VAL,
                                     clsEle_ENUM.ENUM_WIDTH.E_4000Hz))
                        {
                            // Wide SSB repair: 12 kHz gives E_3500Hz and every other listed filter
                            // gives E_3000Hz_3500Hz. The flag follows the same split by filter as
                            // the narrow repair, so when both widths fail, both switches set the
                            // same flag.
                            switch (e.O_XXX_RFIL) {
                                case clsEle_ENUM.ENUM_RFIL_SETTING.E_300Hz:
                                    this.Common.O_SSB_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_NARROW;
                                    e.O_XXX_WIDTH_VAL = clsEle_ENUM.ENUM_WIDTH.E_3000Hz_3500Hz;
                                    break;
                                case clsEle_ENUM.ENUM_RFIL_SETTING.E_600Hz:
                                    this.Common.O_SSB_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_NARROW;
                                    e.O_XXX_WIDTH_VAL = clsEle_ENUM.ENUM_WIDTH.E_3000Hz_3500Hz;
                                    break;
                                case clsEle_ENUM.ENUM_RFIL_SETTING.E_1_2kHz:
                                    this.Common.O_SSB_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_NARROW;
                                    e.O_XXX_WIDTH_VAL = clsEle_ENUM.ENUM_WIDTH.E_3000Hz_3500Hz;
                                    break;
                                case clsEle_ENUM.ENUM_RFIL_SETTING.E_3kHz:
                                    this.Common.O_SSB_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE;
                                    e.O_XXX_WIDTH_VAL = clsEle_ENUM.ENUM_WIDTH.E_3000Hz_3500Hz;
                                    break;
                                case clsEle_ENUM.ENUM_RFIL_SETTING.E_12kHz:
                                    this.Common.O_SSB_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE;
                                    e.O_XXX_WIDTH_VAL = clsEle_ENUM.ENUM_WIDTH.E_3500Hz;
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    else if (e.Equals(CW) || e.Equals(RTTY) || e.Equals(DATA))
                    {
                        // As in the FT-710 branch, flagInval gathers whether either width was
                        // repaired, and only then is the family flag touched.
                        bool flagInval = false;

                        //第一引数以上、第二引数以下
                        if (!UTL.IsInRange(clsEle_ENUM.ENUM_WIDTH.NAR_MIN_SSB, e.O_XXX_WIDTH_NAR_VAL,
                                     clsEle_ENUM.ENUM_WIDTH.MIN_SSB))
                        {
                            flagInval = true;

                            // The narrow replacement for CW, RTTY and DATA uses the same filter
                            // table as the SSB narrow repair: NAR_MIN_SSB, E_600Hz_150Hz or
                            // E_1200Hz_300Hz for the narrow filters, and E_1500Hz_350Hz for 3 kHz
                            // and 12 kHz.
                            switch (e.O_XXX_RFIL)
                            {
                                case clsEle_ENUM.ENUM_RFIL_SETTING.E_300Hz:
                                    //狭帯域門限
                                    e.O_XXX_WIDTH_NAR_VAL = clsEle_ENUM.ENUM_WIDTH.NAR_MIN_SSB;
                                    break;
                                case clsEle_ENUM.ENUM_RFIL_SETTING.E_600Hz:
                                    //狭帯域門限
                                    e.O_XXX_WIDTH_NAR_VAL = clsEle_ENUM.ENUM_WIDTH.E_600Hz_150Hz;
                                    break;
                                case clsEle_ENUM.ENUM_RFIL_SETTING.E_1_2kHz:
                                    //狭帯域門限
                                    e.O_XXX_WIDTH_NAR_VAL = clsEle_ENUM.ENUM_WIDTH.E_1200Hz_300Hz;
                                    break;
                                case clsEle_ENUM.ENUM_RFIL_SETTING.E_3kHz:
                                    //狭帯域門限
                                    e.O_XXX_WIDTH_NAR_VAL = clsEle_ENUM.ENUM_WIDTH.E_1500Hz_350Hz;
                                    break;
                                case clsEle_ENUM.ENUM_RFIL_SETTING.E_12kHz:
                                    //狭帯域門限
                                    e.O_XXX_WIDTH_NAR_VAL = clsEle_ENUM.ENUM_WIDTH.E_1500Hz_350Hz;
                                    break;
                                default:
                                    break;
                            }
                        }

                        //第一引数以上、第二引数以下
                        if (!UTL.IsInRange(clsEle_ENUM.ENUM_WIDTH.E_1950Hz_500Hz, e.O_XXX_WIDTH_VAL,
                                     clsEle_ENUM.ENUM_WIDTH.E_3200Hz_4000Hz))
                        {
                            flagInval = true;

                            // Wide repair: 1.2 kHz gives E_2400Hz_1200Hz and every other listed
                            // filter gives E_2800Hz_3000Hz.
                            switch (e.O_XXX_RFIL)
                            {
                                case clsEle_ENUM.ENUM_RFIL_SETTING.E_300Hz:
                                    //狭帯域門限
                                    e.O_XXX_WIDTH_VAL = clsEle_ENUM.ENUM_WIDTH.E_2800Hz_3000Hz;
                                    break;
                                case clsEle_ENUM.ENUM_RFIL_SETTING.E_600Hz:
                                    //狭帯域門限
                                    e.O_XXX_WIDTH_VAL = clsEle_ENUM.ENUM_WIDTH.E_2800Hz_3000Hz;
                                    break;
                                case clsEle_ENUM.ENUM_RFIL_SETTING.E_1_2kHz:
                                    //狭帯域門限
                                    e.O_XXX_WIDTH_VAL = clsEle_ENUM.ENUM_WIDTH.E_2400Hz_1200Hz;
                                    break;
                                case clsEle_ENUM.ENUM_RFIL_SETTING.E_3kHz:
                                    //狭帯域門限
                                    e.O_XXX_WIDTH_VAL = clsEle_ENUM.ENUM_WIDTH.E_2800Hz_3000Hz;
                                    break;
                                case clsEle_ENUM.ENUM_RFIL_SETTING.E_12kHz:
                                    //狭帯域門限
                                    e.O_XXX_WIDTH_VAL = clsEle_ENUM.ENUM_WIDTH.E_2800Hz_3000Hz;
                                    break;
                                default:
                                    break;
                            }
                        }

                        if (flagInval)
                        {
                            // After a repair, the flag is first set to wide and then switched to
                            // narrow when the filter is 300 Hz, 600 Hz or 1.2 kHz; with 3 kHz or
                            // 12 kHz it stays wide. In this branch DATA follows the same rule as
                            // CW and RTTY.
                            if (e.Equals(CW))
                            {
                                this.Common.O_CW_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE;

                                switch (e.O_XXX_RFIL)
                                {
                                    case clsEle_ENUM.ENUM_RFIL_SETTING.E_300Hz:
                                    case clsEle_ENUM.ENUM_RFIL_SETTING.E_600Hz:
                                    case clsEle_ENUM.ENUM_RFIL_SETTING.E_1_2kHz:
                                        //狭帯域門限
                                        this.Common.O_CW_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_NARROW;
                                        break;
                                    default:
                                        break;
                                }
                            }
                            else if (e.Equals(RTTY))
                            {
                                this.Common.O_RTTY_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE;

                                switch (e.O_XXX_RFIL)
                                {
                                    case clsEle_ENUM.ENUM_RFIL_SETTING.E_300Hz:
                                    case clsEle_ENUM.ENUM_RFIL_SETTING.E_600Hz:
                                    case clsEle_ENUM.ENUM_RFIL_SETTING.E_1_2kHz:
                                        //狭帯域門限
                                        this.Common.O_RTTY_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_NARROW;
                                        break;
                                    default:
                                        break;
                                }
                            }
                            else if (e.Equals(DATA))
                            {
                                this.Common.O_PKT_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE;

                                switch (e.O_XXX_RFIL)
                                {
                                    case clsEle_ENUM.ENUM_RFIL_SETTING.E_300Hz:
                                    case clsEle_ENUM.ENUM_RFIL_SETTING.E_600Hz:
                                    case clsEle_ENUM.ENUM_RFIL_SETTING.E_1_2kHz:
                                        //狭帯域門限
                                        this.Common.O_PKT_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_NARROW;
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                    }
                    else //AM/FM
                    {
                        //NOP

                    }
                }

                //-3000以上、+3000以下
                if (!UTL.IsInRange(-3000, e.O_XXX_SHIFT_VAL, 3000))
                {
                    // A shift outside plus or minus 3000 is reset to 0. This happens for all six
                    // blocks, after the width checks.
                    e.O_XXX_SHIFT_VAL = 0;
                }

            }

            //PANELのチェックは省略

            //Othersエリアのチェック
            if (!UTL.IsInRange(0, this.OTHER.O_CTCSS, 49))
            {
                // CTCSS values outside 0 to 49 become 0, the same value SetDefaultMemData uses.
                this.OTHER.O_CTCSS = 0;
            }

            if (!UTL.IsInRange(-9999, this.OTHER.O_CLAR, 9999))
            {
                // Clarifier offsets outside plus or minus 9999 become 0.
                this.OTHER.O_CLAR = 0;
            }
        }

        /// <summary>
        /// FT-857系CATコマンドALOで送信する前に、仕様の異なる箇所をFT-MDX5000用に上書きしておきます。
        /// </summary>
        public void SpecialConvert_for_SendAH076H()
        {
            // Before sending, vc-tune is forced off and the antenna is set to ANT1. The
            // overwritten values are lost from this record, so SpecialConvert_for_RecvAH076H needs
            // an untouched copy to restore them.
            Common.O_vcTUNE = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
            Common.O_ANT = clsEle_ENUM.ENUM_ANT_SELECT.E_ANT1;
            // Each block converts its filter with a fallback: 3 kHz for SSB, 600 Hz for CW, RTTY
            // and DATA, and 12 kHz for AM and FM. These are the same per-mode fallbacks
            // ResetInvalidData uses.
            SSB.RFIL_Convert_for_AH076H(clsEle_ENUM.ENUM_RFIL_SETTING.E_3kHz);
            CW.RFIL_Convert_for_AH076H(clsEle_ENUM.ENUM_RFIL_SETTING.E_600Hz);
            RTTY.RFIL_Convert_for_AH076H(clsEle_ENUM.ENUM_RFIL_SETTING.E_600Hz);
            DATA.RFIL_Convert_for_AH076H(clsEle_ENUM.ENUM_RFIL_SETTING.E_600Hz);
            AM.RFIL_Convert_for_AH076H(clsEle_ENUM.ENUM_RFIL_SETTING.E_12kHz);
            FM.RFIL_Convert_for_AH076H(clsEle_ENUM.ENUM_RFIL_SETTING.E_12kHz);
        }

        /// <summary>
        /// Each block replaces any filter value listed in invalid_rfil, using the same per-mode
        /// fallbacks as the send conversion and ResetInvalidData.
        /// </summary>
        public void SpecialConvert_Sanitize(clsEle_ENUM.ENUM_RFIL_SETTING[] invalid_rfil)
        {
            SSB.RFIL_Invalid_Convert(invalid_rfil, clsEle_ENUM.ENUM_RFIL_SETTING.E_3kHz);
            CW.RFIL_Invalid_Convert(invalid_rfil, clsEle_ENUM.ENUM_RFIL_SETTING.E_600Hz);
            RTTY.RFIL_Invalid_Convert(invalid_rfil, clsEle_ENUM.ENUM_RFIL_SETTING.E_600Hz);
            DATA.RFIL_Invalid_Convert(invalid_rfil, clsEle_ENUM.ENUM_RFIL_SETTING.E_600Hz);
            AM.RFIL_Invalid_Convert(invalid_rfil, clsEle_ENUM.ENUM_RFIL_SETTING.E_12kHz);
            FM.RFIL_Invalid_Convert(invalid_rfil, clsEle_ENUM.ENUM_RFIL_SETTING.E_12kHz);
        }

        public void SpecialConvert_for_RecvAH076H(AH068H_MemChData orig_XXX_CH_AREA)
        {
            // vc-tune and antenna are copied back from orig_XXX_CH_AREA, which must be a record
            // that has not been through SpecialConvert_for_SendAH076H. The filters are then
            // converted per block with the same fallbacks used on sending.
            Common.O_vcTUNE = orig_XXX_CH_AREA.Common.O_vcTUNE;
            Common.O_ANT = orig_XXX_CH_AREA.Common.O_ANT;
            SSB.RFIL_Convert_forImport(clsEle_ENUM.ENUM_RFIL_SETTING.E_3kHz);
            CW.RFIL_Convert_forImport(clsEle_ENUM.ENUM_RFIL_SETTING.E_600Hz);
            RTTY.RFIL_Convert_forImport(clsEle_ENUM.ENUM_RFIL_SETTING.E_600Hz);
            DATA.RFIL_Convert_forImport(clsEle_ENUM.ENUM_RFIL_SETTING.E_600Hz);
            AM.RFIL_Convert_forImport(clsEle_ENUM.ENUM_RFIL_SETTING.E_12kHz);
            FM.RFIL_Convert_forImport(clsEle_ENUM.ENUM_RFIL_SETTING.E_12kHz);
        }

        /// <summary>
        /// 本クラスのデータをString型にフォーマットして返す
        /// </summary>
        /// <returns>フォーマットによるデータ</returns>
        public string FormatString()
        {
            // Dumps every field as an area heading followed by tab-indented label and value lines,
            // each ending in CRLF and formatted by BasicFormat. The O_DNR line shows the DNR level
            // field. Common's O_TAG and OTHER's O_TAG are printed separately.
            return "COMMON\r\n"
              + clsMemDataBase.BasicFormat("\tO_SSB_MODE", this.Common.O_SSB_MODE) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_CW_MODE", this.Common.O_CW_MODE) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_WAVE", this.Common.O_WAVE) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_SCAN_SKIP", this.Common.O_SCAN_SKIP) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_RX_CLAR", this.Common.O_RX_CLAR) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_TX_CLAR", this.Common.O_TX_CLAR) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_TUNER", this.Common.O_TUNER) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_vcTUNE", this.Common.O_vcTUNE) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_USA_5MHz", this.Common.O_USA_5MHz) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_ANT", this.Common.O_ANT) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_RPT", this.Common.O_RPT) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_NB", this.Common.O_NB) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_TONE", this.Common.O_TONE) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_ATT", this.Common.O_ATT) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_SSB_NAR", this.Common.O_SSB_NAR) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_CW_NAR", this.Common.O_CW_NAR) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_FM_NAR", this.Common.O_FM_NAR) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_RTTY_NAR", this.Common.O_RTTY_NAR) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_PKT_NAR", this.Common.O_PKT_NAR) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_AM_NAR", this.Common.O_AM_NAR) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_TAG", this.Common.O_TAG) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_IPO", this.Common.O_IPO) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_DNR_EN", this.Common.O_DNR_EN) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_DNR", this.Common.O_DNR_Level) + "\r\n"
              + "SSB\r\n"
              + clsMemDataBase.BasicFormat("\tO_SSB_NOTCH", this.SSB.O_XXX_NOTCH) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_SSB_CONT", this.SSB.O_XXX_CONT) + "\r\n"
              + clsMemDataBase.BasicFormat("\t-O_SSB_APF", this.SSB.O_XXX_APF) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_SSB_BK_IN", this.SSB.O_XXX_BK_IN) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_SSB_MONI", this.SSB.O_XXX_MONI) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_SSB_DNF", this.SSB.O_XXX_DNF) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_SSB_AGC_OFF", this.SSB.O_XXX_AGC_OFF) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_SSB_AGC", this.SSB.O_XXX_AGC) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_SSB_RFIL", this.SSB.O_XXX_RFIL) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_SSB_CONT_VAL", this.SSB.O_XXX_CONT_VAL) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_SSB_NOTCH_VAL", this.SSB.O_XXX_NOTCH_VAL) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_SSB_WIDTH_NAR_VAL", this.SSB.O_XXX_WIDTH_NAR_VAL) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_SSB_WIDTH_VAL", this.SSB.O_XXX_WIDTH_VAL) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_SSB_SHIFT_VAL", this.SSB.O_XXX_SHIFT_VAL) + "\r\n"
              + "CW\r\n"
              + clsMemDataBase.BasicFormat("\tO_CW_NOTCH", this.CW.O_XXX_NOTCH) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_CW_CONT", this.CW.O_XXX_CONT) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_CW_APF", this.CW.O_XXX_APF) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_CW_BK_IN", this.CW.O_XXX_BK_IN) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_CW_MONI", this.CW.O_XXX_MONI) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_CW_DNF", this.CW.O_XXX_DNF) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_CW_AGC_OFF", this.CW.O_XXX_AGC_OFF) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_CW_AGC", this.CW.O_XXX_AGC) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_CW_RFIL", this.CW.O_XXX_RFIL) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_CW_CONT_VAL", this.CW.O_XXX_CONT_VAL) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_CW_NOTCH_VAL", this.CW.O_XXX_NOTCH_VAL) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_CW_WIDTH_NAR_VAL", this.CW.O_XXX_WIDTH_NAR_VAL) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_CW_WIDTH_VAL", this.CW.O_XXX_WIDTH_VAL) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_CW_SHIFT_VAL", this.CW.O_XXX_SHIFT_VAL) + "\r\n"
              + "RTTY\r\n"
              + clsMemDataBase.BasicFormat("\tO_RTTY_NOTCH", this.RTTY.O_XXX_NOTCH) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_RTTY_CONT", this.RTTY.O_XXX_CONT) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_RTTY_APF", this.RTTY.O_XXX_APF) + "\r\n"
              + clsMemDataBase.BasicFormat("\t-O_RTTY_BK_IN", this.RTTY.O_XXX_BK_IN) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_RTTY_MONI", this.RTTY.O_XXX_MONI) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_RTTY_DNF", this.RTTY.O_XXX_DNF) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_RTTY_AGC_OFF", this.RTTY.O_XXX_AGC_OFF) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_RTTY_AGC", this.RTTY.O_XXX_AGC) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_RTTY_RFIL", this.RTTY.O_XXX_RFIL) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_RTTY_CONT_VAL", this.RTTY.O_XXX_CONT_VAL) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_RTTY_NOTCH_VAL", this.RTTY.O_XXX_NOTCH_VAL) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_RTTY_WIDTH_NAR_VAL", this.RTTY.O_XXX_WIDTH_NAR_VAL) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_RTTY_WIDTH_VAL", this.RTTY.O_XXX_WIDTH_VAL) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_RTTY_SHIFT_VAL", this.RTTY.O_XXX_SHIFT_VAL) + "\r\n"
              + "DATA\r\n"
              + clsMemDataBase.BasicFormat("\tO_DATA_NOTCH", this.DATA.O_XXX_NOTCH) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_DATA_CONT", this.DATA.O_XXX_CONT) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_DATA_APF", this.DATA.O_XXX_APF) + "\r\n"
              + clsMemDataBase.BasicFormat("\t-O_DATA_BK_IN", this.DATA.O_XXX_BK_IN) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_DATA_MONI", this.DATA.O_XXX_MONI) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_DATA_DNF", this.DATA.O_XXX_DNF) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_DATA_AGC_OFF", this.DATA.O_XXX_AGC_OFF) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_DATA_AGC", this.DATA.O_XXX_AGC) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_DATA_RFIL", this.DATA.O_XXX_RFIL) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_DATA_CONT_VAL", this.DATA.O_XXX_CONT_VAL) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_DATA_NOTCH_VAL", this.DATA.O_XXX_NOTCH_VAL) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_DATA_WIDTH_NAR_VAL", this.DATA.O_XXX_WIDTH_NAR_VAL) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_DATA_WIDTH_VAL", this.DATA.O_XXX_WIDTH_VAL) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_DATA_SHIFT_VAL", this.DATA.O_XXX_SHIFT_VAL) + "\r\n"
              + "AM\r\n"
              + clsMemDataBase.BasicFormat("\tO_AM_NOTCH", this.AM.O_XXX_NOTCH) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_AM_CONT", this.AM.O_XXX_CONT) + "\r\n"
              + clsMemDataBase.BasicFormat("\t-O_AM_APF", this.AM.O_XXX_APF) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_AM_BK_IN", this.AM.O_XXX_BK_IN) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_AM_MONI", this.AM.O_XXX_MONI) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_AM_DNF", this.AM.O_XXX_DNF) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_AM_AGC_OFF", this.AM.O_XXX_AGC_OFF) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_AM_AGC", this.AM.O_XXX_AGC) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_AM_RFIL", this.AM.O_XXX_RFIL) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_AM_CONT_VAL", this.AM.O_XXX_CONT_VAL) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_AM_NOTCH_VAL", this.AM.O_XXX_NOTCH_VAL) + "\r\n"
              + clsMemDataBase.BasicFormat("\t-O_AM_WIDTH_NAR_VAL", this.AM.O_XXX_WIDTH_NAR_VAL) + "\r\n"
              + clsMemDataBase.BasicFormat("\t-O_AM_WIDTH_VAL", this.AM.O_XXX_WIDTH_VAL) + "\r\n"
              + clsMemDataBase.BasicFormat("\t-O_AM_SHIFT_VAL", this.AM.O_XXX_SHIFT_VAL) + "\r\n"
              + "FM\r\n"
              + clsMemDataBase.BasicFormat("\tO_FM_NOTCH", this.FM.O_XXX_NOTCH) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_FM_CONT", this.FM.O_XXX_CONT) + "\r\n"
              + clsMemDataBase.BasicFormat("\t-O_FM_APF", this.FM.O_XXX_APF) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_FM_BK_IN", this.FM.O_XXX_BK_IN) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_FM_MONI", this.FM.O_XXX_MONI) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_FM_DNF", this.FM.O_XXX_DNF) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_FM_AGC_OFF", this.FM.O_XXX_AGC_OFF) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_FM_AGC", this.FM.O_XXX_AGC) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_FM_RFIL", this.FM.O_XXX_RFIL) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_FM_CONT_VAL", this.FM.O_XXX_CONT_VAL) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_FM_NOTCH_VAL", this.FM.O_XXX_NOTCH_VAL) + "\r\n"
              + clsMemDataBase.BasicFormat("\t-O_FM_WIDTH_NAR_VAL", this.FM.O_XXX_WIDTH_NAR_VAL) + "\r\n"
              + clsMemDataBase.BasicFormat("\t-O_FM_WIDTH_VAL", this.FM.O_XXX_WIDTH_VAL) + "\r\n"
              + clsMemDataBase.BasicFormat("\t-O_FM_SHIFT_VAL", this.FM.O_XXX_SHIFT_VAL) + "\r\n"
              + "OTHER\r\n"
              + clsMemDataBase.BasicFormat("\tO_CTCSS", this.OTHER.O_CTCSS) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_CLAR", this.OTHER.O_CLAR) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_FREQ", this.OTHER.O_FREQ) + "\r\n"
              + clsMemDataBase.BasicFormat("\tO_TAG", this.OTHER.O_TAG) + "\r\n";
        }

        /// <summary>
        /// テストプログラム
        /// </summary>
        public static void do_test()
        {
            // Test of the channel map: builds a blank memory image, fills the header, the channel
            // flags and every MR and PMS record, then round-trips one channel through ChParam.
            System.Console.WriteLine("*** MEM CH MAP TEST ***");
            // A zero-filled 10570-byte array is wrapped by AH068H_MemCatData. The user-data object
            // it exposes supplies the channel records filled below.
            byte[] recv_data = new byte[10570];
            AH068H_MemCatData memCat = new AH068H_MemCatData(recv_data);
            AH068H_MemUserData user = memCat.m_MemUserData;
            // The header fields get fixed test values before any channel is touched.
            memCat.Rand = 18;
            user.EquipData = 0x0169;
            user.m_Spec.P200 = clsEle_ENUM.ENUM_P200.E_100W;
            user.m_Spec.EXP = clsEle_ENUM.ENUM_EXP.E_TX_EXP_ON;
            user.m_Spec.PWR = clsEle_ENUM.ENUM_PWR.E_HF;
            user.m_Spec.TS = clsEle_ENUM.ENUM_TS.E_JA;
            user.MR_CH_No = 0x1234;
            // i % 2 > 0 holds only for odd i, so indices 1, 3, up to 127 are marked true and even
            // ones false. The same pattern is used for both flag sets.
            for (int i = 0; i < 128; i++)
            {
                user.SetMR_USE(i, (i % 2 > 0));
            }
            for (int i = 0; i < 128; i++)
            {
                user.SetMR_CLR(i, (i % 2 > 0));
            }

            //MemChData
            for (int i = 0; i < 99; i++)
            {
                // All 99 MR records receive the same values. Each mode block gets distinct widths
                // and shifts, and CW-L is the selected wave, so GetChParam below reads the CW
                // block.
                AH068H_MemChData ch = user.m_MR_CH_AREA[i];
                ch.Common.O_SSB_MODE = clsEle_ENUM.ENUM_SSB_MODE.E_USB;
                ch.Common.O_CW_MODE = clsEle_ENUM.ENUM_CW_MODE.E_CW_L;
                ch.Common.O_WAVE = clsEle_ENUM.ENUM_MODE_SELECT.E_CW_L;
                ch.Common.O_SCAN_SKIP = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.Common.O_RX_CLAR = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.Common.O_TX_CLAR = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.Common.O_TUNER = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.Common.O_vcTUNE = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.Common.O_USA_5MHz = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.Common.O_ANT = clsEle_ENUM.ENUM_ANT_SELECT.E_ANT1;
                ch.Common.O_RPT = clsEle_ENUM.ENUM_RPT_SETTING.E_MINUS;
                ch.Common.O_NB = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.Common.O_TONE = clsEle_ENUM.ENUM_TONE_SETTING.E_OFF;
                ch.Common.O_ATT = clsEle_ENUM.ENUM_ATT_SETTING.E_OFF;
                ch.Common.O_SSB_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE;
                ch.Common.O_CW_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE;
                ch.Common.O_FM_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE;
                ch.Common.O_RTTY_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE;
                ch.Common.O_PKT_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE;
                ch.Common.O_AM_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE;
                ch.Common.O_TAG = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.Common.O_IPO = clsEle_ENUM.ENUM_IPO_SELECT.E_IPO1;
                ch.Common.O_DNR_EN = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                // The DNR level of 0, and the CONT and NOTCH values of 0 in the other blocks, are
                // values ResetInvalidData would replace. The test writes them without calling it.
                ch.Common.O_DNR_Level = 0;
                ch.SSB.O_XXX_NOTCH = clsEle_ENUM.ENUM_ON_OFF.E_ON;
                ch.SSB.O_XXX_CONT = clsEle_ENUM.ENUM_ON_OFF.E_ON;
                ch.SSB.O_XXX_APF = clsEle_ENUM.ENUM_ON_OFF.E_ON;
                ch.SSB.O_XXX_BK_IN = clsEle_ENUM.ENUM_ON_OFF.E_ON;
                ch.SSB.O_XXX_MONI = clsEle_ENUM.ENUM_ON_OFF.E_ON;
                ch.SSB.O_XXX_DNF = clsEle_ENUM.ENUM_ON_OFF.E_ON;
                ch.SSB.O_XXX_AGC_OFF = clsEle_ENUM.ENUM_ON_OFF.E_ON;
                ch.SSB.O_XXX_AGC = clsEle_ENUM.ENUM_AGC_SETTING.E_MID;
                ch.SSB.O_XXX_RFIL = clsEle_ENUM.ENUM_RFIL_SETTING.E_12kHz;
                ch.SSB.O_XXX_CONT_VAL = 300;
                ch.SSB.O_XXX_NOTCH_VAL = 600;
                ch.SSB.O_XXX_WIDTH_NAR_VAL = clsEle_ENUM.ENUM_WIDTH.E_400Hz_100Hz;
                ch.SSB.O_XXX_WIDTH_VAL = clsEle_ENUM.ENUM_WIDTH.E_2600Hz_2000Hz;
                // The shifts range over -3000, -2000, -1000, 1000, 2000 and 3000 across the six
                // blocks, all within the limit ResetInvalidData allows.
                ch.SSB.O_XXX_SHIFT_VAL = -3000;
                ch.CW.O_XXX_NOTCH = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.CW.O_XXX_CONT = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.CW.O_XXX_APF = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.CW.O_XXX_BK_IN = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.CW.O_XXX_MONI = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.CW.O_XXX_DNF = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.CW.O_XXX_AGC_OFF = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.CW.O_XXX_AGC = clsEle_ENUM.ENUM_AGC_SETTING.E_AUTO;
                ch.CW.O_XXX_RFIL = clsEle_ENUM.ENUM_RFIL_SETTING.E_AUTO;
                ch.CW.O_XXX_CONT_VAL = 0;
                ch.CW.O_XXX_NOTCH_VAL = 0;
                ch.CW.O_XXX_WIDTH_NAR_VAL = clsEle_ENUM.ENUM_WIDTH.E_600Hz_150Hz;
                ch.CW.O_XXX_WIDTH_VAL = clsEle_ENUM.ENUM_WIDTH.E_2700Hz_2400Hz;
                ch.CW.O_XXX_SHIFT_VAL = -2000;
                ch.RTTY.O_XXX_NOTCH = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.RTTY.O_XXX_CONT = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.RTTY.O_XXX_APF = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.RTTY.O_XXX_BK_IN = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.RTTY.O_XXX_MONI = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.RTTY.O_XXX_DNF = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.RTTY.O_XXX_AGC_OFF = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.RTTY.O_XXX_AGC = clsEle_ENUM.ENUM_AGC_SETTING.E_AUTO;
                ch.RTTY.O_XXX_RFIL = clsEle_ENUM.ENUM_RFIL_SETTING.E_AUTO;
                ch.RTTY.O_XXX_CONT_VAL = 0;
                ch.RTTY.O_XXX_NOTCH_VAL = 0;
                ch.RTTY.O_XXX_WIDTH_NAR_VAL = clsEle_ENUM.ENUM_WIDTH.E_850Hz_200Hz;
                ch.RTTY.O_XXX_WIDTH_VAL = clsEle_ENUM.ENUM_WIDTH.E_2800Hz_3000Hz;
                ch.RTTY.O_XXX_SHIFT_VAL = -1000;
                ch.DATA.O_XXX_NOTCH = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.DATA.O_XXX_CONT = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.DATA.O_XXX_APF = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.DATA.O_XXX_BK_IN = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.DATA.O_XXX_MONI = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.DATA.O_XXX_DNF = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.DATA.O_XXX_AGC_OFF = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.DATA.O_XXX_AGC = clsEle_ENUM.ENUM_AGC_SETTING.E_AUTO;
                ch.DATA.O_XXX_RFIL = clsEle_ENUM.ENUM_RFIL_SETTING.E_AUTO;
                ch.DATA.O_XXX_CONT_VAL = 0;
                ch.DATA.O_XXX_NOTCH_VAL = 0;
                ch.DATA.O_XXX_WIDTH_NAR_VAL = clsEle_ENUM.ENUM_WIDTH.E_1100Hz_250Hz;
                ch.DATA.O_XXX_WIDTH_VAL = clsEle_ENUM.ENUM_WIDTH.E_2900Hz_3200Hz;
                ch.DATA.O_XXX_SHIFT_VAL = 1000;
                ch.AM.O_XXX_NOTCH = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.AM.O_XXX_CONT = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.AM.O_XXX_APF = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.AM.O_XXX_BK_IN = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.AM.O_XXX_MONI = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.AM.O_XXX_DNF = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.AM.O_XXX_AGC_OFF = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.AM.O_XXX_AGC = clsEle_ENUM.ENUM_AGC_SETTING.E_AUTO;
                ch.AM.O_XXX_RFIL = clsEle_ENUM.ENUM_RFIL_SETTING.E_AUTO;
                ch.AM.O_XXX_CONT_VAL = 0;
                ch.AM.O_XXX_NOTCH_VAL = 0;
                ch.AM.O_XXX_WIDTH_NAR_VAL = clsEle_ENUM.ENUM_WIDTH.E_1200Hz_300Hz;
                ch.AM.O_XXX_WIDTH_VAL = clsEle_ENUM.ENUM_WIDTH.E_3000Hz_3500Hz;
                ch.AM.O_XXX_SHIFT_VAL = 2000;
                ch.FM.O_XXX_NOTCH = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.FM.O_XXX_CONT = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.FM.O_XXX_APF = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.FM.O_XXX_BK_IN = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.FM.O_XXX_MONI = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.FM.O_XXX_DNF = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.FM.O_XXX_AGC_OFF = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.FM.O_XXX_AGC = clsEle_ENUM.ENUM_AGC_SETTING.E_AUTO;
                ch.FM.O_XXX_RFIL = clsEle_ENUM.ENUM_RFIL_SETTING.E_AUTO;
                ch.FM.O_XXX_CONT_VAL = 0;
                ch.FM.O_XXX_NOTCH_VAL = 0;
                ch.FM.O_XXX_WIDTH_NAR_VAL = clsEle_ENUM.ENUM_WIDTH.E_1500Hz_350Hz;
                ch.FM.O_XXX_WIDTH_VAL = clsEle_ENUM.ENUM_WIDTH.E_3200Hz_4000Hz;
                ch.FM.O_XXX_SHIFT_VAL = 3000;
                // CTCSS 49 and clarifier 9990 lie within the limits ResetInvalidData enforces, at
                // or close to their top ends.
                ch.OTHER.O_CTCSS = 49;
                ch.OTHER.O_CLAR = 9990;
                ch.OTHER.O_FREQ = 1400000;
                ch.OTHER.O_TAG = "0123456789AB";
            }

            //PMS ch
            for (int i = 0; i < 18; i++)
            {
                // The 18 PMS records follow the same pattern, but with LSB as the wave and every
                // SSB switch off.
                AH068H_MemChData ch = user.m_PMS_CH_AREA[i];
                ch.Common.O_SSB_MODE = clsEle_ENUM.ENUM_SSB_MODE.E_USB;
                ch.Common.O_CW_MODE = clsEle_ENUM.ENUM_CW_MODE.E_CW_L;
                ch.Common.O_WAVE = clsEle_ENUM.ENUM_MODE_SELECT.E_LSB;
                ch.Common.O_SCAN_SKIP = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.Common.O_RX_CLAR = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.Common.O_TX_CLAR = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.Common.O_TUNER = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.Common.O_vcTUNE = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.Common.O_USA_5MHz = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.Common.O_ANT = clsEle_ENUM.ENUM_ANT_SELECT.E_ANT1;
                ch.Common.O_RPT = clsEle_ENUM.ENUM_RPT_SETTING.E_MINUS;
                ch.Common.O_NB = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.Common.O_TONE = clsEle_ENUM.ENUM_TONE_SETTING.E_OFF;
                ch.Common.O_ATT = clsEle_ENUM.ENUM_ATT_SETTING.E_OFF;
                ch.Common.O_SSB_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE;
                ch.Common.O_CW_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE;
                ch.Common.O_FM_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE;
                ch.Common.O_RTTY_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE;
                ch.Common.O_PKT_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE;
                ch.Common.O_AM_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE;
                ch.Common.O_TAG = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.Common.O_IPO = clsEle_ENUM.ENUM_IPO_SELECT.E_IPO1;
                ch.Common.O_DNR_EN = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.Common.O_DNR_Level = 0;
                ch.SSB.O_XXX_NOTCH = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.SSB.O_XXX_CONT = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.SSB.O_XXX_APF = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.SSB.O_XXX_BK_IN = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.SSB.O_XXX_MONI = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.SSB.O_XXX_DNF = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.SSB.O_XXX_AGC_OFF = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.SSB.O_XXX_AGC = clsEle_ENUM.ENUM_AGC_SETTING.E_AUTO;
                ch.SSB.O_XXX_RFIL = clsEle_ENUM.ENUM_RFIL_SETTING.E_AUTO;
                ch.SSB.O_XXX_CONT_VAL = 0;
                ch.SSB.O_XXX_NOTCH_VAL = 0;
                ch.SSB.O_XXX_WIDTH_NAR_VAL = clsEle_ENUM.ENUM_WIDTH.E_400Hz_100Hz;
                ch.SSB.O_XXX_WIDTH_VAL = clsEle_ENUM.ENUM_WIDTH.E_2600Hz_2000Hz;
                ch.SSB.O_XXX_SHIFT_VAL = -3000;
                ch.CW.O_XXX_NOTCH = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.CW.O_XXX_CONT = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.CW.O_XXX_APF = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.CW.O_XXX_BK_IN = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.CW.O_XXX_MONI = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.CW.O_XXX_DNF = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.CW.O_XXX_AGC_OFF = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.CW.O_XXX_AGC = clsEle_ENUM.ENUM_AGC_SETTING.E_AUTO;
                ch.CW.O_XXX_RFIL = clsEle_ENUM.ENUM_RFIL_SETTING.E_AUTO;
                ch.CW.O_XXX_CONT_VAL = 0;
                ch.CW.O_XXX_NOTCH_VAL = 0;
                ch.CW.O_XXX_WIDTH_NAR_VAL = clsEle_ENUM.ENUM_WIDTH.E_600Hz_150Hz;
                ch.CW.O_XXX_WIDTH_VAL = clsEle_ENUM.ENUM_WIDTH.E_2700Hz_2400Hz;
                ch.CW.O_XXX_SHIFT_VAL = -2000;
                ch.RTTY.O_XXX_NOTCH = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.RTTY.O_XXX_CONT = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.RTTY.O_XXX_APF = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.RTTY.O_XXX_BK_IN = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.RTTY.O_XXX_MONI = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.RTTY.O_XXX_DNF = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.RTTY.O_XXX_AGC_OFF = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.RTTY.O_XXX_AGC = clsEle_ENUM.ENUM_AGC_SETTING.E_AUTO;
                ch.RTTY.O_XXX_RFIL = clsEle_ENUM.ENUM_RFIL_SETTING.E_AUTO;
                ch.RTTY.O_XXX_CONT_VAL = 0;
                ch.RTTY.O_XXX_NOTCH_VAL = 0;
                ch.RTTY.O_XXX_WIDTH_NAR_VAL = clsEle_ENUM.ENUM_WIDTH.E_850Hz_200Hz;
                ch.RTTY.O_XXX_WIDTH_VAL = clsEle_ENUM.ENUM_WIDTH.E_2800Hz_3000Hz;
                ch.RTTY.O_XXX_SHIFT_VAL = -1000;
                ch.DATA.O_XXX_NOTCH = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.DATA.O_XXX_CONT = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.DATA.O_XXX_APF = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.DATA.O_XXX_BK_IN = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.DATA.O_XXX_MONI = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.DATA.O_XXX_DNF = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.DATA.O_XXX_AGC_OFF = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.DATA.O_XXX_AGC = clsEle_ENUM.ENUM_AGC_SETTING.E_AUTO;
                ch.DATA.O_XXX_RFIL = clsEle_ENUM.ENUM_RFIL_SETTING.E_AUTO;
                ch.DATA.O_XXX_CONT_VAL = 0;
                ch.DATA.O_XXX_NOTCH_VAL = 0;
                ch.DATA.O_XXX_WIDTH_NAR_VAL = clsEle_ENUM.ENUM_WIDTH.E_1100Hz_250Hz;
                ch.DATA.O_XXX_WIDTH_VAL = clsEle_ENUM.ENUM_WIDTH.E_2900Hz_3200Hz;
                ch.DATA.O_XXX_SHIFT_VAL = 1000;
                ch.AM.O_XXX_NOTCH = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.AM.O_XXX_CONT = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.AM.O_XXX_APF = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.AM.O_XXX_BK_IN = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.AM.O_XXX_MONI = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.AM.O_XXX_DNF = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.AM.O_XXX_AGC_OFF = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.AM.O_XXX_AGC = clsEle_ENUM.ENUM_AGC_SETTING.E_AUTO;
                ch.AM.O_XXX_RFIL = clsEle_ENUM.ENUM_RFIL_SETTING.E_AUTO;
                ch.AM.O_XXX_CONT_VAL = 0;
                ch.AM.O_XXX_NOTCH_VAL = 0;
                ch.AM.O_XXX_WIDTH_NAR_VAL = clsEle_ENUM.ENUM_WIDTH.E_1200Hz_300Hz;
                ch.AM.O_XXX_WIDTH_VAL = clsEle_ENUM.ENUM_WIDTH.E_3000Hz_3500Hz;
                ch.AM.O_XXX_SHIFT_VAL = 2000;
                ch.FM.O_XXX_NOTCH = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.FM.O_XXX_CONT = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.FM.O_XXX_APF = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.FM.O_XXX_BK_IN = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.FM.O_XXX_MONI = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.FM.O_XXX_DNF = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.FM.O_XXX_AGC_OFF = clsEle_ENUM.ENUM_ON_OFF.E_OFF;
                ch.FM.O_XXX_AGC = clsEle_ENUM.ENUM_AGC_SETTING.E_AUTO;
                ch.FM.O_XXX_RFIL = clsEle_ENUM.ENUM_RFIL_SETTING.E_AUTO;
                ch.FM.O_XXX_CONT_VAL = 0;
                ch.FM.O_XXX_NOTCH_VAL = 0;
                ch.FM.O_XXX_WIDTH_NAR_VAL = clsEle_ENUM.ENUM_WIDTH.E_1500Hz_350Hz;
                ch.FM.O_XXX_WIDTH_VAL = clsEle_ENUM.ENUM_WIDTH.E_3200Hz_4000Hz;
                ch.FM.O_XXX_SHIFT_VAL = 3000;
                ch.OTHER.O_CTCSS = 49;
                ch.OTHER.O_CLAR = 9990;
                // 0xFFFFFFFF is the largest uint, giving the PMS frequency field its maximum
                // value.
                ch.OTHER.O_FREQ = 0xFFFFFFFF;
                ch.OTHER.O_TAG = "ABCDEFGHIJKL";
            }

            //AreaSum
            memCat.m_MemUserData.SetSUM();

            // The checksum has already been set over the filled records. Channel 0 is now
            // converted to ChParam and printed through BandDataItem.
            uint cat_freq = 0;
            // Channel 0's wave is CW-L and its CW flag is wide, so width comes from CW's
            // O_XXX_WIDTH_VAL plus one. The notch value 0 divides to 0.
            ChParam param = user.m_MR_CH_AREA[0].GetChParam(out cat_freq);
            BandDataItem bandItem = new BandDataItem(param, (int)cat_freq);
            System.Console.WriteLine(bandItem.FormatString());
            // The same param is reused with select_mode 0, so it is written into channel 1 as LSB
            // on the SSB block. The width carried over from CW then decides SSB narrow or wide by
            // the index-7 rule, and NOTCH is set to 1 before the write.
            param.select_mode = 0;
            param.NOTCH = 1;
            user.m_MR_CH_AREA[1].SetMemData(10000, param);
            // The second call passes the same frequency and param, so it writes the same values
            // into the same fields of channel 1.
            param.select_mode = 0; 
            user.m_MR_CH_AREA[1].SetMemData(10000, param);
            // The printed dump shows channel 1 after both writes, including the SSB narrow flag
            // chosen from the carried-over width.
            System.Console.WriteLine(user.m_MR_CH_AREA[1].FormatString());
        }

        /// <summary>
        /// テストプログラム
        /// </summary>
        public static void do_test(CatDataMemoryCh cat_mem)
        {
            // Test on received data: Decode turns the CAT payload into the raw byte image, which
            // is then wrapped the same way as the blank buffer in the other test.
            byte[] recv_data = AH068H_MemCatData.Decode(cat_mem.Payload);
            AH068H_MemCatData memCat = new AH068H_MemCatData(recv_data);

            AH068H_MemUserData user = memCat.m_MemUserData;

            System.Console.WriteLine("*** Validation ***");
            // The stored SUM is printed in two-digit hex before validation. SetSUM recomputes it
            // after the dumps, and it is printed again so the two can be compared.
            System.Console.WriteLine("_user.SUM={0:X2}", user.SUM);
            if (user.DataValidation())
            {
                System.Console.WriteLine("OK");
            }
            else
            {
                System.Console.WriteLine("NG");
            }
            System.Console.WriteLine(user.FormatString());

            //MemChData
            for (int i = 0; i < 99; i++)
            {
                AH068H_MemChData ch = user.m_MR_CH_AREA[i];
                System.Console.WriteLine(ch.FormatString());
            }

            //PMS ch
            for (int i = 0; i < 18; i++)
            {
                AH068H_MemChData ch = user.m_PMS_CH_AREA[i];
                System.Console.WriteLine(ch.FormatString());
            }

            user.SetSUM();
            System.Console.WriteLine("_user.SUM={0:X2}", user.SUM);

            System.Console.WriteLine("*** ENCODE ***");
            // GetEcodeData produces the encoded image, and its bytes are printed in two-digit hex.
            byte[] Write_data = memCat.GetEcodeData();
            for (int i = 0; i < Write_data.Length; i++)
            {
                // A CRLF is written before byte 0 and every tenth byte after it, giving rows of
                // ten.
                if (i % 10 == 0) { System.Console.Write("\r\n"); }
                System.Console.Write("{0:X2} ", Write_data[i]);
            }
            CatDataMemoryCh.CreateVal(Write_data);

            System.Console.WriteLine("*** DECODE ***");
            // The encoded bytes are wrapped again, GetData's output is printed in the same
            // ten-per-row layout, and the byte count is printed at the end.
            AH068H_MemCatData decode_W_Mem = new AH068H_MemCatData(Write_data);
            byte[] Check_data = decode_W_Mem.GetData();
            for (int i = 0; i < Check_data.Length; i++)
            {
                if (i % 10 == 0) { System.Console.Write("\r\n"); }
                System.Console.Write("{0:X2} ", Check_data[i]);
            }
            System.Console.Write("\r\n{0}byte\r\n", Check_data.Length);
        }
    }
}
