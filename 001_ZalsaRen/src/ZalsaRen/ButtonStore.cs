/*
 * Lazily builds and caches the button sets and shared button images for the UI, so each set is
 * built once and then handed out again on every later request. Most sets exist once per channel in
 * two-slot static arrays indexed by 0 or 1. On the first request for a slot, the getter creates an
 * instance, runs its cre_ build steps in a fixed order, and passes the other slot's instance as a
 * source, which is null if that channel has not been built yet. The other sets are single static
 * instances, except those from CreateVolumeButtons, which are new on every call and kept in a
 * list. The cre_Close and cre_Pin factories compose icon-on-background images once into static
 * Y6_Images caches, and each Y6Button they return refers to that shared cache.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaRen
{
    /// <summary>
    /// ボタンと画像を管理するクラスです。
    /// </summary>
    internal class ButtonStore
    {
        #region メンバー

        /// <summary>
        /// Per-channel caches. Each array has exactly two slots, 0 and 1, and a slot stays null
        /// until its getter first runs for that channel. The getters index these arrays directly
        /// before doing anything else, so a ch outside 0..1, including a negative one, throws
        /// IndexOutOfRangeException.
        /// </summary>
        private static MyCwIndicator[] _CwIndicators = new MyCwIndicator[2];
        private static MyChButtons[] _ChBUttons = new MyChButtons[2];
        private static MyOpeButtons[] _OpeButtons = new MyOpeButtons[2];
        private static MyClarButtons[] _ClarButtons = new MyClarButtons[2];
        private static MyFilterButtons[] _FilterButtons = new MyFilterButtons[2];
        private static MySmenuButtons[] _SmenuButtons = new MySmenuButtons[2];
        private static MyVolumeButtons[] _VolumeButtons = new MyVolumeButtons[2];
        private static MyVctSliderButtons[] _VctSliderButtons = new MyVctSliderButtons[2];
        private static MyVctButtons[] _VctButtons = new MyVctButtons[2];
        private static MyPttButtons[] _PttButtons = new MyPttButtons[2];
        private static MyOpeModeButtons[] _OpeModeButtons = new MyOpeModeButtons[2];
        private static MyFuncButtons[] _FuncButtons = new MyFuncButtons[2];

        /// <summary>
        /// Single instances shared by every caller. Each starts null and is assigned once by its
        /// getter, after its build steps have run. No method in this class sets any of these fields
        /// back to null.
        /// </summary>
        private static AppToolButtonsClass _AppToolButtons;
        private static MyMoniPopupButtons _MoniPopupButtons = null;
        private static MySpeedPitchPopupButtons _SpeedPitchPopupButtons = null;
        private static MySplitPopupButtons _SplitPopupButtons = null;
        private static MyMicAmcPopupButtons _MicAcmPopupButtons = null;
        private static MyVoxPopupButtons _VoxPopupButtons = null;
        /// <summary>
        /// Popup button sets kept per channel, following the same two-slot, lazily filled pattern
        /// as the arrays above.
        /// </summary>
        private static MyNbPopupButtons[] _NbPopupButtons = new MyNbPopupButtons[2];
        private static MyDnrPopupButtons[] _DnrPopupButtons = new MyDnrPopupButtons[2];
        private static MyNotchPopupButtons[] _NotchPopupButtons = new MyNotchPopupButtons[2];
        private static MyContPopupButtons[] _ContPopupButtons = new MyContPopupButtons[2];
        private static MyApfPopupButtons[] _ApfPopupButtons = new MyApfPopupButtons[2];
        private static MySelect_FilterDsp_Buttons[] _Select_FilterDspButtons = new MySelect_FilterDsp_Buttons[2];
        private static MySelect_DspWaveNashi_Buttons[] _Select_DspWavNashiButtons = new MySelect_DspWaveNashi_Buttons[2];
        private static MySelect_PttMoxPopup_Buttons[] _Select_PttMoxButtons = new MySelect_PttMoxPopup_Buttons[2];
        private static MySelect_RfSqlPopup_Buttons[] _Select_RfSqlButtons = new MySelect_RfSqlPopup_Buttons[2];

        /// <summary>
        /// More per-channel selection caches, mixed with single layout and menu instances that are
        /// not tied to a channel.
        /// </summary>
        private static MyMeterPopupButtons[] _MeterPopupButtons = new MyMeterPopupButtons[2];
        private static MyLayoutPopupButtons _LayoutPopupButtons = null;
        private static MySingleLayoutPopupButtons _SingleLayoutPopupButtons = null;
        private static MyLayoutMenuButtons _LayoutMenuButtons = null;
        private static MySelect_Speed_Span_Buttons[] _Select_SpeSpaButtons = new MySelect_Speed_Span_Buttons[2];

        private static MySelect_Mode_Band_Buttons[] _Select_ModeBandButtons = new MySelect_Mode_Band_Buttons[2];
        private static MySelect_ANT_etc_Buttons[] _Select_ANT_etc_Buttons = new MySelect_ANT_etc_Buttons[2];
        private static MySelect_Level_Time_Buttons[] _Select_levTimeButtons = new MySelect_Level_Time_Buttons[2];
        private static MySelect_Att_Buttons[] _Select_AttButtons = new MySelect_Att_Buttons[2];
        private static MyFuncSubPopupButtons[] _FuncSubPopupButtons = new MyFuncSubPopupButtons[2];
        private static MyFixStartFreqInputPopupButtons[] _FixStartFreqInputPopupButtons = new MyFixStartFreqInputPopupButtons[2];
        private static MyChTuningPopupButtons[] _ChTuningPopupButtons = new MyChTuningPopupButtons[2];
        private static MyVersionButtons _VersionButtons = null;
        private static MyMemoryChListButtons _MemoryChListButtons = null;

        /// <summary>
        /// Composed image sets for close and pin buttons. Each is built on the first call to the
        /// matching cre_ factory and then shared by reference with every button that factory
        /// creates later.
        /// </summary>
        private static Y6_Images Close_H14R3_ButtonImages;
        private static Y6_Images Close_20x16R2_ButtonImages;
        private static Y6_Images Pin_20x16R2_ButtonImages;
        private static Y6_Images Close_Gray26_51_20x16R2_ButtonImages;

        /// <summary>
        /// Single memory-list selection sets. Their getters take no channel, so there is only one
        /// of each for the whole application.
        /// </summary>
        private static MySelect_MListModeButtons _Select_MListModeButtons = null;
        private static MySelect_MListScanMemoryButtons _Select_MListScanMemoryButtons = null;
        private static MySelect_MListDisplayTypeButtons _Select_MListDisplayTypeButtons = null;
        private static MySelect_MListGetDataButtons _Select_MListGetDataButtons = null;
        private static MySelect_MListGettingDataButtons _Select_MListGettingDataButtons = null;
        private static MySelect_MListSendDataButtons _Select_MListSendDataButtons = null;
        private static MySelect_MListSendingDataButtons _Select_MListSendingDataButtons = null;
        private static MySelect_MListAllMemoryClearButtons _Select_MListAllMemoryClearButtons = null;
        private static MySubOpeButtons _SubOpeButtons = null;
        /// <summary>
        /// Unlike the per-channel caches, this list gains one entry on every CreateVolumeButtons
        /// call. Its first entry serves as the source for all later entries.
        /// </summary>
        private static List<MyVolumeButtons> _GeneralVolumeButtons = new List<MyVolumeButtons>();
        /// <summary>
        /// Image cache for the close button made by cre_Close_Right_Gray77_95H16R2. It is filled on
        /// that method's first call, like the other Y6_Images fields.
        /// </summary>
        private static Y6_Images Close_Right_Gray77_95H16R2_ButtonImages;
        private static MyQmbButtons _QmbButtons = null;
        #endregion


        #region メソッド

        /// <summary>
        /// Returns the CW indicator for channel ch, building it on first use. Later calls with the
        /// same ch return the same object, so state set on it by one caller is seen by every other
        /// caller.
        /// </summary>
        public static MyCwIndicator GetCwIndicator(int ch)
        {
            if (_CwIndicators[ch] == null)
            {
                // The source is the other channel's slot: slot 1 for ch 0, slot 0 for ch 1. Only
                // this getter fills these slots, so the first channel requested gets null and the
                // second gets the first channel's instance.
                MyCwIndicator src = (ch == 0) ? _CwIndicators[1] : _CwIndicators[0];
                MyCwIndicator cwid = new MyCwIndicator();
                cwid.cre(src);
                // Stored only after cre returns, so a later call returns this instance without
                // rebuilding it.
                _CwIndicators[ch] = cwid;
            }
            return _CwIndicators[ch];
        }

        /// <summary>
        /// Builds a button face by loading a background image and drawing a label image onto it at
        /// (offset_x, offset_y). The result is not cached; each call loads and composes a new
        /// image.
        /// </summary>
        public static Image cre_Button(string btn_png, string label_png, int offset_x, int offset_y)
        {
            // The background is looked up under \Button\s88x30\ with ".png" appended. label_png
            // below only gets ".png" appended, so it must carry its own folder path.
            Image imgBtn = ResourceData.Load(@"\Button\s88x30\" + btn_png + ".png");
            // The Graphics draws straight onto the loaded background and is disposed at the end of
            // the block. The image itself is returned undisposed, so the caller owns it.
            using (Graphics graphBtn = Graphics.FromImage(imgBtn))
            {
                // The label image is disposed right after drawing, which is fine because its
                // pixels have already been rendered into the background.
                using (Image img = ResourceData.Load(label_png + ".png"))
                {
                    // Example: with offset_x 10, offset_y 5 and a 40x12 label, the destination is
                    // the rectangle from (10,5) to (50,17), and the source is the whole label.
                    Rectangle rc_dst = new Rectangle(new Point(offset_x, offset_y), img.Size);
                    Rectangle rc_src = new Rectangle(Point.Empty, img.Size);
                    // Source and destination sizes match and the unit is pixels, so the label is
                    // copied at its natural size without scaling. Parts falling outside the
                    // background are clipped.
                    graphBtn.DrawImage(img, rc_dst, rc_src, GraphicsUnit.Pixel);
                }
            }
            return imgBtn;
        }

        /// <summary>
        /// Same lazy per-channel pattern as GetCwIndicator. The other channel's instance, possibly
        /// null, goes to cre as its source.
        /// </summary>
        public static MyOpeModeButtons GetOpeModeButtons(int ch)
        {
            if (_OpeModeButtons[ch] == null)
            {
                MyOpeModeButtons src = (ch == 0) ? _OpeModeButtons[1] : _OpeModeButtons[0];
                MyOpeModeButtons btns = new MyOpeModeButtons();
                btns.cre(src);
                _OpeModeButtons[ch] = btns;
            }
            return _OpeModeButtons[ch];
        }

        /// <summary>
        /// One tool-button set for the whole application. On the first call, the five build steps
        /// run in this order on a new instance. The field is assigned only after all five return,
        /// so an exception in any step leaves it null and the next call starts over.
        /// </summary>
        public static AppToolButtonsClass GetAppToolButtons()
        {
            if (_AppToolButtons == null)
            {
                AppToolButtonsClass atbs = new AppToolButtonsClass();
                atbs.cre_TopHeaderIcon();
                atbs.cre_Alert();
                atbs.cre_Remote();
                atbs.cre_ButtonStat3();
                atbs.cre_SysButton();
                _AppToolButtons = atbs;
            }
            return _AppToolButtons;
        }

        /// <summary>
        /// Channel button set built by six cre_ steps. Each step is handed the same src: the other
        /// channel's set, or null if that channel has not been built.
        /// </summary>
        public static MyChButtons GetChButtons(int ch)
        {
            if (_ChBUttons[ch] == null)
            {
                MyChButtons src = (ch == 0) ? _ChBUttons[1] : _ChBUttons[0];
                MyChButtons chbs = new MyChButtons();
                chbs.cre_Center(src);
                chbs.cre_Speed(src);
                chbs.cre_Span(src);
                chbs.cre_3DSS_etc(src);
                chbs.cre_Smenu(src);
                chbs.cre_RXTX(src);
                _ChBUttons[ch] = chbs;
            }
            return _ChBUttons[ch];
        }

        /// <summary>
        /// Operation button set per channel. cre_Vfo is the only step here that gets no source; the
        /// other seven receive the other channel's set or null.
        /// </summary>
        public static MyOpeButtons GetOpeButtons(int ch)
        {
            if (_OpeButtons[ch] == null)
            {
                MyOpeButtons src = (ch == 0) ? _OpeButtons[1] : _OpeButtons[0];
                MyOpeButtons bs = new MyOpeButtons();
                bs.cre_Vfo();
                bs.cre_Rx(src);
                bs.cre_Mode(src);
                bs.cre_Band(src);
                bs.cre_Qmb(src);
                bs.cre_SUB_MAIN(src);
                bs.cre_Param(src);
                bs.cre_Mem(src);
                _OpeButtons[ch] = bs;
            }
            return _OpeButtons[ch];
        }

        /// <summary>
        /// Clarifier button set per channel, built by a single cre step that gets the other
        /// channel's set or null.
        /// </summary>
        public static MyClarButtons GetClarButtons(int ch)
        {
            if (_ClarButtons[ch] == null)
            {
                MyClarButtons src = (ch == 0) ? _ClarButtons[1] : _ClarButtons[0];
                MyClarButtons cbs = new MyClarButtons();
                cbs.cre(src);
                _ClarButtons[ch] = cbs;
            }
            return _ClarButtons[ch];
        }

        /// <summary>
        /// Filter button set per channel, built by cre_FilterButtons with the other channel's set,
        /// or null, as source.
        /// </summary>
        public static MyFilterButtons GetFilterButtons(int ch)
        {
            if (_FilterButtons[ch] == null)
            {
                MyFilterButtons src = (ch == 0) ? _FilterButtons[1] : _FilterButtons[0];
                MyFilterButtons fbs = new MyFilterButtons();
                fbs.cre_FilterButtons(src);
                _FilterButtons[ch] = fbs;
            }
            return _FilterButtons[ch];
        }

        /// <summary>
        /// The monitor popup buttons exist once for the whole application, not per channel, so
        /// their build steps take no source argument.
        /// </summary>
        public static MyMoniPopupButtons GetMoniPopupButtons()
        {
            if (_MoniPopupButtons == null)
            {
                MyMoniPopupButtons mpub = new MyMoniPopupButtons();
                mpub.cre_TitleBar();
                mpub.cre_Close_H14R3();
                _MoniPopupButtons = mpub;
            }
            return _MoniPopupButtons;
        }

        /// <summary>
        /// Single speed/pitch popup set. It is built by a title bar step and the 20x16R2 close
        /// step, and cached on first call.
        /// </summary>
        public static MySpeedPitchPopupButtons GetSpeedPitchPopupButtons()
        {
            if (_SpeedPitchPopupButtons == null)
            {
                MySpeedPitchPopupButtons sppb = new MySpeedPitchPopupButtons();
                sppb.cre_TitleBar();
                sppb.cre_Close_20x16R2();

                _SpeedPitchPopupButtons = sppb;
            }
            return _SpeedPitchPopupButtons;
        }

        /// <summary>
        /// Single VOX popup set, built by the same two steps as the speed/pitch set: a title bar
        /// and the 20x16R2 close step.
        /// </summary>
        public static MyVoxPopupButtons GetVoxPopupButtons()
        {
            if (_VoxPopupButtons == null)
            {
                MyVoxPopupButtons vxb = new MyVoxPopupButtons();

                vxb.cre_TitleBar();
                vxb.cre_Close_20x16R2();
                _VoxPopupButtons = vxb;
            }
            return _VoxPopupButtons;
        }

        /// <summary>
        /// Single split popup set. Besides the title bar and H14R3 close step, it builds a QS input
        /// button and a split frequency display button.
        /// </summary>
        public static MySplitPopupButtons GetSplitPopupButtons()
        {
            if (_SplitPopupButtons == null)
            {
                MySplitPopupButtons spb = new MySplitPopupButtons();
                spb.cre_TitleBar();
                spb.cre_Close_H14R3();
                spb.cre_QSInputBtn();
                spb.cre_SplitFreqDispBtn();
                _SplitPopupButtons = spb;
            }
            return _SplitPopupButtons;
        }

        /// <summary>
        /// Single mic/AMC popup set, cached in _MicAcmPopupButtons. It runs six steps, including
        /// close and pin buttons and the processing-type and AMC release time buttons.
        /// </summary>
        public static MyMicAmcPopupButtons GetMicAmcPopupButtons()
        {
            if (_MicAcmPopupButtons == null)
            {
                MyMicAmcPopupButtons maspb = new MyMicAmcPopupButtons();

                maspb.cre_TitleBar();
                maspb.cre_Close_20x16R2();
                maspb.cre_Pin_20x16R2();
                maspb.cre_ProcTypeBtn();
                maspb.cre_AmcReleaseTimeBtn();
                maspb.cre_ProcTypeTitle();
                _MicAcmPopupButtons = maspb;
            }
            return _MicAcmPopupButtons;
        }

        /// <summary>
        /// Noise blanker popup set per channel. All four steps receive the other channel's set, or
        /// null if that channel was never requested.
        /// </summary>
        public static MyNbPopupButtons GetNbPopupButtons(int ch)
        {
            if (_NbPopupButtons[ch] == null)
            {
                MyNbPopupButtons src = (ch == 0) ? _NbPopupButtons[1] : _NbPopupButtons[0];
                MyNbPopupButtons nbpb = new MyNbPopupButtons();

                nbpb.cre_TitleBar(src);
                nbpb.cre_Close_H14R3(src);
                nbpb.cre_NbWidthBtn(src);
                nbpb.cre_NbRejectionBtn(src);
                _NbPopupButtons[ch] = nbpb;
            }
            return _NbPopupButtons[ch];
        }

        /// <summary>
        /// Function sub-popup set per channel. Five steps each receive the same src taken from the
        /// opposite slot.
        /// </summary>
        public static MyFuncSubPopupButtons GetFuncSubPopupButtons(int ch)
        {
            if (_FuncSubPopupButtons[ch] == null)
            {
                MyFuncSubPopupButtons src = (ch == 0) ? _FuncSubPopupButtons[1] : _FuncSubPopupButtons[0];
                MyFuncSubPopupButtons fsb = new MyFuncSubPopupButtons();
                fsb.cre_RptBtn(src);
                fsb.cre_EncDecBtn(src);
                fsb.cre_RFilBtn(src);
                fsb.cre_GroupBtn(src);
                fsb.cre_AesscfBtn(src);
                _FuncSubPopupButtons[ch] = fsb;
            }
            return _FuncSubPopupButtons[ch];
        }

        /// <summary>
        /// Per-channel popup with only a title bar and H14R3 close step, each given the opposite
        /// slot's set as source.
        /// </summary>
        public static MyDnrPopupButtons GetDnrPopupButtons(int ch)
        {
            if (_DnrPopupButtons[ch] == null)
            {
                MyDnrPopupButtons src = (ch == 0) ? _DnrPopupButtons[1] : _DnrPopupButtons[0];
                MyDnrPopupButtons dnpb = new MyDnrPopupButtons();

                dnpb.cre_TitleBar(src);
                dnpb.cre_Close_H14R3(src);

                _DnrPopupButtons[ch] = dnpb;
            }
            return _DnrPopupButtons[ch];
        }

        /// <summary>
        /// Notch popup set per channel. It uses the 20x16R2 close step rather than H14R3, and adds
        /// a notch width button.
        /// </summary>
        public static MyNotchPopupButtons GetNotchPopupButtons(int ch)
        {
            if (_NotchPopupButtons[ch] == null)
            {
                MyNotchPopupButtons src = (ch == 0) ? _NotchPopupButtons[1] : _NotchPopupButtons[0];
                MyNotchPopupButtons ntpb = new MyNotchPopupButtons();

                ntpb.cre_TitleBar(src);
                ntpb.cre_Close_20x16R2(src);
                ntpb.cre_NotchWidthBtn(src);
                _NotchPopupButtons[ch] = ntpb;
            }
            return _NotchPopupButtons[ch];
        }

        /// <summary>
        /// APF popup set per channel: a title bar, an H14R3 close step and a width button, all
        /// sourced from the opposite slot.
        /// </summary>
        public static MyApfPopupButtons GetApfPopupButtons(int ch)
        {
            if (_ApfPopupButtons[ch] == null)
            {
                MyApfPopupButtons src = (ch == 0) ? _ApfPopupButtons[1] : _ApfPopupButtons[0];
                MyApfPopupButtons apfpb = new MyApfPopupButtons();

                apfpb.cre_TitleBar(src);
                apfpb.cre_Close_H14R3(src);
                apfpb.cre_ApfWidthBtn(src);
                _ApfPopupButtons[ch] = apfpb;
            }

            return _ApfPopupButtons[ch];
        }

        /// <summary>
        /// Per-channel popup built from a title bar and an H14R3 close step only, like the DNR set.
        /// </summary>
        public static MyContPopupButtons GetContPopupButtons(int ch)
        {
            if (_ContPopupButtons[ch] == null)
            {
                MyContPopupButtons src = (ch == 0) ? _ContPopupButtons[1] : _ContPopupButtons[0];
                MyContPopupButtons cntpb = new MyContPopupButtons();

                cntpb.cre_TitleBar(src);
                cntpb.cre_Close_H14R3(src);

                _ContPopupButtons[ch] = cntpb;
            }
            return _ContPopupButtons[ch];
        }

        /// <summary>
        /// S-menu button set per channel, built by ten steps. Every step receives the same src from
        /// the opposite slot, or null if that channel has not been built.
        /// </summary>
        public static MySmenuButtons GetSmenuButtons(int ch)
        {
            if (_SmenuButtons[ch] == null)
            {
                MySmenuButtons src = (ch == 0) ? _SmenuButtons[1] : _SmenuButtons[0];
                MySmenuButtons smbs = new MySmenuButtons();
                smbs.cre_MainSub(src);
                smbs.cre_TitleBar(src);
                smbs.cre_Close_H14R3(src);
                smbs.cre_Marker(src);
                smbs.cre_Hisens(src);

                smbs.cre_ColorTitle(src);
                smbs.cre_DColor(src);
                smbs.cre_NColor(src);
                smbs.cre_M123(src);
                smbs.cre_AH076HColor(src);
                _SmenuButtons[ch] = smbs;
            }
            return _SmenuButtons[ch];
        }

        /// <summary>
        /// Function button set per channel. Five build steps run in order, each handed the opposite
        /// slot's set or null.
        /// </summary>
        public static MyFuncButtons GetFuncButtons(int ch)
        {
            if (_FuncButtons[ch] == null)
            {
                MyFuncButtons src = (ch == 0) ? _FuncButtons[1] : _FuncButtons[0];
                MyFuncButtons fbs = new MyFuncButtons();
                fbs.cre_TitleBar(src);
                fbs.cre_Close_H14R3(src);
                fbs.cre_SMenuTitle(src);
                fbs.cre_ColorBar(src);
                fbs.cre_FuncButtons(src);

                _FuncButtons[ch] = fbs;
            }

            return _FuncButtons[ch];
        }

        /// <summary>
        /// Per-channel volume set built with cre. These live in the two-slot array and are separate
        /// from the sets made by CreateVolumeButtons, which use cre_sp and go into a list.
        /// </summary>
        public static MyVolumeButtons GetVolumeButtons(int ch)
        {
            if (_VolumeButtons[ch] == null)
            {
                MyVolumeButtons src = (ch == 0) ? _VolumeButtons[1] : _VolumeButtons[0];
                MyVolumeButtons vbs = new MyVolumeButtons();
                vbs.cre(src);
                _VolumeButtons[ch] = vbs;
            }
            return _VolumeButtons[ch];
        }

        /// <summary>
        /// Creates a new volume set on every call, with no reuse by slot. Callers that need the
        /// same set again must keep the returned reference themselves.
        /// </summary>
        public static MyVolumeButtons CreateVolumeButtons()
        {
            MyVolumeButtons src = null;
            // The first set ever created is the source for every later one. On the very first call
            // the list is empty, so src stays null.
            if (_GeneralVolumeButtons.Count > 0)
            {
                src = _GeneralVolumeButtons[0];
            }

            MyVolumeButtons vbs = new MyVolumeButtons();
            vbs.cre_sp(src);
            // Added only after cre_sp returns, so an exception there leaves the list unchanged.
            // Nothing in this class removes entries, so the list grows by one per call.
            _GeneralVolumeButtons.Add(vbs);

            return vbs;
        }

        /// <summary>
        /// Per-channel VCT slider set, built by one cre step with the opposite slot's set or null
        /// as source.
        /// </summary>
        public static MyVctSliderButtons GetVctSliderButtons(int ch)
        {
            if (_VctSliderButtons[ch] == null)
            {
                MyVctSliderButtons src = (ch == 0) ? _VctSliderButtons[1] : _VctSliderButtons[0];
                MyVctSliderButtons vbs = new MyVctSliderButtons();
                vbs.cre(src);
                _VctSliderButtons[ch] = vbs;
            }
            return _VctSliderButtons[ch];
        }

        /// <summary>
        /// Per-channel VCT button set, built the same way as the slider set.
        /// </summary>
        public static MyVctButtons GetVctButtons(int ch)
        {
            if (_VctButtons[ch] == null)
            {
                MyVctButtons src = (ch == 0) ? _VctButtons[1] : _VctButtons[0];
                MyVctButtons vbs = new MyVctButtons();
                vbs.cre(src);
                _VctButtons[ch] = vbs;
            }
            return _VctButtons[ch];
        }

        /// <summary>
        /// Per-channel PTT button set, built by cre with the other channel's set as source.
        /// </summary>
        public static MyPttButtons GetPttButtons(int ch)
        {
            if (_PttButtons[ch] == null)
            {
                MyPttButtons src = (ch == 0) ? _PttButtons[1] : _PttButtons[0];
                MyPttButtons bs = new MyPttButtons();
                bs.cre(src);
                _PttButtons[ch] = bs;
            }
            return _PttButtons[ch];
        }

        /// <summary>
        /// Single layout menu set, built on first call by cre_LayoutBtn and reused afterwards.
        /// </summary>
        public static MyLayoutMenuButtons GetMyLayoutMenuButtons()
        {
            if (_LayoutMenuButtons == null)
            {
                MyLayoutMenuButtons mlmb = new MyLayoutMenuButtons();
                mlmb.cre_LayoutBtn();

                _LayoutMenuButtons = mlmb;
            }
            return _LayoutMenuButtons;
        }

        /// <summary>
        /// Single layout popup set, built by its own cre_LayoutBtn and cached separately from the
        /// menu set above.
        /// </summary>
        public static MyLayoutPopupButtons GetMyLayoutPopupButtons()
        {
            if (_LayoutPopupButtons == null)
            {
                MyLayoutPopupButtons mlpb = new MyLayoutPopupButtons();
                mlpb.cre_LayoutBtn();

                _LayoutPopupButtons = mlpb;
            }
            return _LayoutPopupButtons;
        }

        /// <summary>
        /// Single-layout popup set, cached in its own field and also built by a single
        /// cre_LayoutBtn step.
        /// </summary>
        public static MySingleLayoutPopupButtons GetMySingleLayoutPopupButtons()
        {
            if (_SingleLayoutPopupButtons == null)
            {
                MySingleLayoutPopupButtons slpb = new MySingleLayoutPopupButtons();
                slpb.cre_LayoutBtn();

                _SingleLayoutPopupButtons = slpb;
            }
            return _SingleLayoutPopupButtons;
        }

        /// <summary>
        /// Single version-dialog button set. Its only build step is cre_Close.
        /// </summary>
        public static MyVersionButtons GetMyVersionButtons()
        {
            if (_VersionButtons == null)
            {
                MyVersionButtons vb = new MyVersionButtons();
                vb.cre_Close();

                _VersionButtons = vb;
            }
            return _VersionButtons;
        }

        /// <summary>
        /// Meter popup set per channel, built by cre_MeterBtn with the opposite slot's set or null.
        /// </summary>
        public static MyMeterPopupButtons GetMyMeterPopupButtons(int ch)
        {
            if (_MeterPopupButtons[ch] == null)
            {
                MyMeterPopupButtons src = (ch == 0) ? _MeterPopupButtons[1] : _MeterPopupButtons[0];
                MyMeterPopupButtons mpb = new MyMeterPopupButtons();
                mpb.cre_MeterBtn(src);
                _MeterPopupButtons[ch] = mpb;
            }
            return _MeterPopupButtons[ch];
        }

        /// <summary>
        /// One instance per channel serves both the speed and the span selection. The two wrappers
        /// below return this same object, so a change made through one is visible through the
        /// other.
        /// </summary>
        public static MySelect_Speed_Span_Buttons GetSelect_CenSpeSpaButtons(int ch)
        {
            if (_Select_SpeSpaButtons[ch] == null)
            {
                MySelect_Speed_Span_Buttons src = (ch == 0) ? _Select_SpeSpaButtons[1] : _Select_SpeSpaButtons[0];
                MySelect_Speed_Span_Buttons scsbs = new MySelect_Speed_Span_Buttons();

                scsbs.cre_Speed(src);
                scsbs.cre_Span(src);

                _Select_SpeSpaButtons[ch] = scsbs;
            }
            return _Select_SpeSpaButtons[ch];
        }

        /// <summary>
        /// Alias: returns exactly what GetSelect_CenSpeSpaButtons returns for ch, including
        /// building it on first use.
        /// </summary>
        public static MySelect_Speed_Span_Buttons Get_Select_SpeedButtons(int ch)
        {
            return GetSelect_CenSpeSpaButtons(ch);
        }

        /// <summary>
        /// Same alias as above. Speed and span callers receive the identical per-channel instance.
        /// </summary>
        public static MySelect_Speed_Span_Buttons Get_Select_SpanButtons(int ch)
        {
            return GetSelect_CenSpeSpaButtons(ch);
        }

        /// <summary>
        /// Level/time selection set per channel. Title bar and close steps run before the level and
        /// time steps, all with the opposite slot as source.
        /// </summary>
        public static MySelect_Level_Time_Buttons GetSelect_LvlTimeButtons(int ch)
        {
            if (_Select_levTimeButtons[ch] == null)
            {
                MySelect_Level_Time_Buttons src = (ch == 0) ? _Select_levTimeButtons[1] : _Select_levTimeButtons[0];
                MySelect_Level_Time_Buttons sltbs = new MySelect_Level_Time_Buttons();

                sltbs.cre_TitleBar(src);
                sltbs.cre_Close_H14R3(src);

                sltbs.cre_Level(src);
                sltbs.cre_Time(src);
                _Select_levTimeButtons[ch] = sltbs;
            }
            return _Select_levTimeButtons[ch];
        }

        /// <summary>
        /// Alias for GetSelect_LvlTimeButtons. The level and time callers share one instance per
        /// channel.
        /// </summary>
        public static MySelect_Level_Time_Buttons Get_Select_LevelButtons(int ch)
        {
            return GetSelect_LvlTimeButtons(ch);
        }

        /// <summary>
        /// Alias for GetSelect_LvlTimeButtons, returning the same object as Get_Select_LevelButtons
        /// for the same ch.
        /// </summary>
        public static MySelect_Level_Time_Buttons Get_Select_TimeButtons(int ch)
        {
            return GetSelect_LvlTimeButtons(ch);
        }

        /// <summary>
        /// Attenuator selection set per channel: a title bar, an H14R3 close step and the
        /// attenuator buttons.
        /// </summary>
        public static MySelect_Att_Buttons GetSelect_AttButtons(int ch)
        {
            if (_Select_AttButtons[ch] == null)
            {
                MySelect_Att_Buttons src = (ch == 0) ? _Select_AttButtons[1] : _Select_AttButtons[0];
                MySelect_Att_Buttons sabs = new MySelect_Att_Buttons();

                sabs.cre_TitleBar(src);
                sabs.cre_Close_H14R3(src);
                sabs.cre_Att(src);
                _Select_AttButtons[ch] = sabs;
            }
            return _Select_AttButtons[ch];
        }

        /// <summary>
        /// Alias for GetSelect_AttButtons; both names return the same cached instance.
        /// </summary>
        public static MySelect_Att_Buttons Get_Select_AttButtons(int ch)
        {
            return GetSelect_AttButtons(ch);
        }

        /// <summary>
        /// RF/SQL selection set per channel, built by one step with the opposite slot's set or
        /// null.
        /// </summary>
        public static MySelect_RfSqlPopup_Buttons GetSelect_RfSqlButtons(int ch)
        {
            if (_Select_RfSqlButtons[ch] == null)
            {
                MySelect_RfSqlPopup_Buttons src = (ch == 0) ? _Select_RfSqlButtons[1] : _Select_RfSqlButtons[0];
                MySelect_RfSqlPopup_Buttons scsbs = new MySelect_RfSqlPopup_Buttons();

                scsbs.cre_RfSqlBtn(src);

                _Select_RfSqlButtons[ch] = scsbs;
            }
            return _Select_RfSqlButtons[ch];
        }

        /// <summary>
        /// Alias for GetSelect_RfSqlButtons.
        /// </summary>
        public static MySelect_RfSqlPopup_Buttons Get_Select_RfSqlButtons(int ch)
        {
            return GetSelect_RfSqlButtons(ch);
        }

        /// <summary>
        /// The cache field is _Select_FilterDspButtons and the type is MySelect_FilterDsp_Buttons,
        /// while the method names say DspWave. All of them refer to this one per-channel set.
        /// </summary>
        public static MySelect_FilterDsp_Buttons GetSelect_DspWaveButtons(int ch)
        {
            if (_Select_FilterDspButtons[ch] == null)
            {
                MySelect_FilterDsp_Buttons src = (ch == 0) ? _Select_FilterDspButtons[1] : _Select_FilterDspButtons[0];
                MySelect_FilterDsp_Buttons scsbs = new MySelect_FilterDsp_Buttons();

                scsbs.cre_DspWaveBtn(src);

                _Select_FilterDspButtons[ch] = scsbs;
            }
            return _Select_FilterDspButtons[ch];
        }

        /// <summary>
        /// Alias for GetSelect_DspWaveButtons.
        /// </summary>
        public static MySelect_FilterDsp_Buttons Get_Select_DspWaveButtons(int ch)
        {
            return GetSelect_DspWaveButtons(ch);
        }

        /// <summary>
        /// Per-channel set cached in _Select_DspWavNashiButtons. It is separate from the DspWave
        /// set above and built by its own step.
        /// </summary>
        public static MySelect_DspWaveNashi_Buttons GetSelect_DspWaveNashiButtons(int ch)
        {
            if (_Select_DspWavNashiButtons[ch] == null)
            {
                MySelect_DspWaveNashi_Buttons src = (ch == 0) ? _Select_DspWavNashiButtons[1] : _Select_DspWavNashiButtons[0];
                MySelect_DspWaveNashi_Buttons sdwbs = new MySelect_DspWaveNashi_Buttons();

                sdwbs.cre_DspWaveNashiBtn(src);

                _Select_DspWavNashiButtons[ch] = sdwbs;
            }
            return _Select_DspWavNashiButtons[ch];
        }

        /// <summary>
        /// Alias for GetSelect_DspWaveNashiButtons.
        /// </summary>
        public static MySelect_DspWaveNashi_Buttons Get_Select_DspWaveNashiButtons(int ch)
        {
            return GetSelect_DspWaveNashiButtons(ch);
        }

        /// <summary>
        /// PTT/MOX selection set per channel, built by cre_PttMoxBtn with the opposite slot's set
        /// or null.
        /// </summary>
        public static MySelect_PttMoxPopup_Buttons GetSelect_PttMoxButtons(int ch)
        {
            if (_Select_PttMoxButtons[ch] == null)
            {
                MySelect_PttMoxPopup_Buttons src = (ch == 0) ? _Select_PttMoxButtons[1] : _Select_PttMoxButtons[0];
                MySelect_PttMoxPopup_Buttons spmbs = new MySelect_PttMoxPopup_Buttons();

                spmbs.cre_PttMoxBtn(src);

                _Select_PttMoxButtons[ch] = spmbs;
            }
            return _Select_PttMoxButtons[ch];
        }

        /// <summary>
        /// Alias for GetSelect_PttMoxButtons.
        /// </summary>
        public static MySelect_PttMoxPopup_Buttons Get_Select_PttMoxButtons(int ch)
        {
            return GetSelect_PttMoxButtons(ch);
        }

        /// <summary>
        /// Mode/band selection set per channel. The mode and band steps both receive the other
        /// channel's set or null. There is no second-name alias for this one.
        /// </summary>
        public static MySelect_Mode_Band_Buttons Get_Select_ModeBandButtons(int ch)
        {
            if (_Select_ModeBandButtons[ch] == null)
            {
                MySelect_Mode_Band_Buttons src = (ch == 0) ? _Select_ModeBandButtons[1] : _Select_ModeBandButtons[0];
                MySelect_Mode_Band_Buttons smbs = new MySelect_Mode_Band_Buttons();

                smbs.cre_Mode(src);
                smbs.cre_Band(src);

                _Select_ModeBandButtons[ch] = smbs;
            }
            return _Select_ModeBandButtons[ch];
        }

        /// <summary>
        /// Per-channel selection set built by a single cre step, sourced from the opposite slot
        /// like the others.
        /// </summary>
        public static MySelect_ANT_etc_Buttons Get_Select_ANT_etc_Buttons(int ch)
        {
            if (_Select_ANT_etc_Buttons[ch] == null)
            {
                MySelect_ANT_etc_Buttons src = (ch == 0) ? _Select_ANT_etc_Buttons[1] : _Select_ANT_etc_Buttons[0];
                MySelect_ANT_etc_Buttons scsbs = new MySelect_ANT_etc_Buttons();

                scsbs.cre(src);

                _Select_ANT_etc_Buttons[ch] = scsbs;
            }
            return _Select_ANT_etc_Buttons[ch];
        }

        /// <summary>
        /// Kept per channel like the others, but each channel's set is built on its own. No source
        /// from the other slot is passed, and its three steps take no argument.
        /// </summary>
        public static MyFixStartFreqInputPopupButtons GeFixStartFreqInputPopupButtons(int ch)
        {
            if (_FixStartFreqInputPopupButtons[ch] == null)
            {
                MyFixStartFreqInputPopupButtons fsfpb = new MyFixStartFreqInputPopupButtons();

                fsfpb.cre_TitleBar();
                fsfpb.cre_Close_Gray26_51_20x16R2();
                fsfpb.cre_ValueArea();

                _FixStartFreqInputPopupButtons[ch] = fsfpb;
            }
            return _FixStartFreqInputPopupButtons[ch];
        }

        /// <summary>
        /// Per-channel channel/tuning popup set, built on its own without a source. Its close step
        /// is named for 20x18, not 20x16R2.
        /// </summary>
        public static MyChTuningPopupButtons GetChTuningPopupButtons(int ch)
        {
            if (_ChTuningPopupButtons[ch] == null)
            {
                MyChTuningPopupButtons chpb = new MyChTuningPopupButtons();

                chpb.cre_TitleBar();
                chpb.cre_Close_Gray26_51_20x18();
                chpb.cre_ChButton();
                chpb.cre_TuningButton();
                chpb.cre_Separator();

                _ChTuningPopupButtons[ch] = chpb;
            }
            return _ChTuningPopupButtons[ch];
        }

        /// <summary>
        /// Single memory-channel list set. Each of the twelve steps receives _MemoryChListButtons,
        /// which is still null at that point because the field is assigned only after all steps
        /// finish.
        /// </summary>
        public static MyMemoryChListButtons GetMemoryChListButtons()
        {
            if (_MemoryChListButtons == null)
            {
                MyMemoryChListButtons mlb = new MyMemoryChListButtons();

                mlb.cre_TitleBar(_MemoryChListButtons);
                mlb.cre_Close_H14R3(_MemoryChListButtons);

                mlb.cre_GetData(_MemoryChListButtons);
                mlb.cre_SendData(_MemoryChListButtons);

                mlb.cre_Recall_Main(_MemoryChListButtons);
                mlb.cre_Recall_Sub(_MemoryChListButtons);

                mlb.cre_M_VfoMain(_MemoryChListButtons);
                mlb.cre_M_VfoSub(_MemoryChListButtons);

                mlb.cre_Main_M(_MemoryChListButtons);
                mlb.cre_Sub_M(_MemoryChListButtons);

                mlb.cre_Erase(_MemoryChListButtons);
                mlb.cre_Restore(_MemoryChListButtons);

                _MemoryChListButtons = mlb;
            }
            return _MemoryChListButtons;
        }

        /// <summary>
        /// Single memory-list mode selection set. Its one step receives the field, which is still
        /// null here, and the instance is stored afterwards.
        /// </summary>
        public static MySelect_MListModeButtons Get_Select_MListModeButtons()
        {
            if (_Select_MListModeButtons == null)
            {
                MySelect_MListModeButtons mdb = new MySelect_MListModeButtons();

                mdb.cre_Mode(_Select_MListModeButtons);

                _Select_MListModeButtons = mdb;
            }
            return _Select_MListModeButtons;
        }

        /// <summary>
        /// Single scan-memory selection set, following the same build-then-store pattern as the
        /// mode set.
        /// </summary>
        public static MySelect_MListScanMemoryButtons Get_Select_MListScanMemoryButtons()
        {
            if (_Select_MListScanMemoryButtons == null)
            {
                MySelect_MListScanMemoryButtons mdb = new MySelect_MListScanMemoryButtons();

                mdb.cre_ScanMemory(_Select_MListScanMemoryButtons);

                _Select_MListScanMemoryButtons = mdb;
            }
            return _Select_MListScanMemoryButtons;
        }

        /// <summary>
        /// Single display-type selection set, built by cre_DisplayType and then cached.
        /// </summary>
        public static MySelect_MListDisplayTypeButtons Get_Select_MListDisplayTypeButtons()
        {
            if (_Select_MListDisplayTypeButtons == null)
            {
                MySelect_MListDisplayTypeButtons mdb = new MySelect_MListDisplayTypeButtons();

                mdb.cre_DisplayType(_Select_MListDisplayTypeButtons);

                _Select_MListDisplayTypeButtons = mdb;
            }
            return _Select_MListDisplayTypeButtons;
        }

        /// <summary>
        /// Single get-data selection set, built by cre_GetData on first call.
        /// </summary>
        public static MySelect_MListGetDataButtons Get_Select_MListGetDataButtons()
        {
            if (_Select_MListGetDataButtons == null)
            {
                MySelect_MListGetDataButtons mdb = new MySelect_MListGetDataButtons();

                mdb.cre_GetData(_Select_MListGetDataButtons);

                _Select_MListGetDataButtons = mdb;
            }
            return _Select_MListGetDataButtons;
        }

        /// <summary>
        /// Single send-data selection set, built by cre_SendData on first call.
        /// </summary>
        public static MySelect_MListSendDataButtons Get_Select_MListSendDataButtons()
        {
            if (_Select_MListSendDataButtons == null)
            {
                MySelect_MListSendDataButtons mdb = new MySelect_MListSendDataButtons();

                mdb.cre_SendData(_Select_MListSendDataButtons);

                _Select_MListSendDataButtons = mdb;
            }
            return _Select_MListSendDataButtons;
        }

        /// <summary>
        /// Single getting-data selection set, cached separately from the get-data set above.
        /// </summary>
        public static MySelect_MListGettingDataButtons Get_Select_MListGettingDataButtons()
        {
            if (_Select_MListGettingDataButtons == null)
            {
                MySelect_MListGettingDataButtons mdb = new MySelect_MListGettingDataButtons();

                mdb.cre_GettingData(_Select_MListGettingDataButtons);

                _Select_MListGettingDataButtons = mdb;
            }
            return _Select_MListGettingDataButtons;
        }

        /// <summary>
        /// Single sending-data selection set, cached separately from the send-data set above.
        /// </summary>
        public static MySelect_MListSendingDataButtons Get_Select_MListSendingDataButtons()
        {
            if (_Select_MListSendingDataButtons == null)
            {
                MySelect_MListSendingDataButtons mdb = new MySelect_MListSendingDataButtons();

                mdb.cre_SendingData(_Select_MListSendingDataButtons);

                _Select_MListSendingDataButtons = mdb;
            }
            return _Select_MListSendingDataButtons;
        }

        /// <summary>
        /// Single all-memory-clear selection set. Its build step is also named cre_GetData on its
        /// own type.
        /// </summary>
        public static MySelect_MListAllMemoryClearButtons Get_Select_MListAllMemoryClearButtons()
        {
            if (_Select_MListAllMemoryClearButtons == null)
            {
                MySelect_MListAllMemoryClearButtons mdb = new MySelect_MListAllMemoryClearButtons();

                mdb.cre_GetData(_Select_MListAllMemoryClearButtons);

                _Select_MListAllMemoryClearButtons = mdb;
            }
            return _Select_MListAllMemoryClearButtons;
        }

        /// <summary>
        /// Single sub-operation set. cre runs first, then the mode, VFO and TX steps; the field is
        /// set only after all four return.
        /// </summary>
        public static MySubOpeButtons GetSubOpeButtons()
        {
            if (_SubOpeButtons == null)
            {
                MySubOpeButtons sopeb = new MySubOpeButtons();
                sopeb.cre();
                sopeb.cre_Mode();
                sopeb.cre_Vfo();
                sopeb.cre_Tx();
                _SubOpeButtons = sopeb;
            }

            return _SubOpeButtons;
        }

        /// <summary>
        /// Makes a new separator image box on each call, with no caching. Type 0 picks
        /// Line02x26_Bk, type 1 picks Line02x24_Bk, and any other value, including negatives, picks
        /// Line02x20_Bk.
        /// </summary>
        public static KameFillImageBox cre_Separator(int type, DockStyle ds = DockStyle.Left)
        {
            Image img;
            if (type == 0)
            {
                img = ResourceData.Load(@"\Line\Line02x26_Bk.png");
            }
            else if (type == 1)
            {
                img = ResourceData.Load(@"\Line\Line02x24_Bk.png");
            }
            else
            {
                img = ResourceData.Load(@"\Line\Line02x20_Bk.png");
            }

            KameFillImageBox kfib = new KameFillImageBox("sepa");
            kfib.BackgroundImage = img;
            kfib.BackgroundImageLayout = ImageLayout.Center;
            // The box is exactly the image's size and centers the image, so it shows no
            // stretching. Dock defaults to Left unless ds says otherwise.
            kfib.Size = img.Size;
            kfib.Dock = ds;

            return kfib;
        }

        /// <summary>
        /// Returns a new close button named name. The image set behind it is composed only on the
        /// first call and then shared by every button made here.
        /// </summary>
        public static Y6Button cre_Close_H14R3(string name)
        {
            if (Close_H14R3_ButtonImages == null)
            {
                // The hover/pressed background is loaded and disposed inside this block. That is
                // safe to do because cre_Close makes new bitmaps from it before disposal.
                using (Image img1 = ResourceData.Load(@"\S_MENU\Button\RightH14R3_HovPrs.png"))
                {
                    // A blank bitmap the same size as the hover background, used as the background
                    // for the normal states so they show only the X.
                    using (Image imgClose2 = new Bitmap(img1.Width, img1.Height))
                    {
                        using (Image imgClose = ResourceData.Load(@"\S_MENU\Text\X_10x10_White.png"))
                        {
                            Y6_Images Y6img = new Y6_Images();
                            // Normal states, on and off, show the X on the blank bitmap. Hover and
                            // pressed states, on and off, show the X on the hover background. Each
                            // group shares one image object.
                            Y6img.On_Normal = Y6img.OffNormal = cre_Close(imgClose, imgClose2);
                            Y6img.On_Hover = Y6img.On_Pressed = Y6img.OffHover = Y6img.OffPressed = cre_Close(imgClose, img1);

                            Close_H14R3_ButtonImages = Y6img;
                        }
                    }
                }
            }

            Y6Button btn = new Y6Button(name);
            btn.BackColor = ColorStore.AreaBlack;
            btn.ButtonImages = Close_H14R3_ButtonImages;
            // Size follows OffNormal, which cre_Close made as a copy of the blank bitmap, so the
            // button matches the background image's size.
            btn.Size = btn.ButtonImages.OffNormal.Size;

            return btn;
        }

        /// <summary>
        /// Same pattern as cre_Close_H14R3, but the hover background is
        /// Right_Gray77-95_20x16R2_HovPrs. Its images go into a separate cache.
        /// </summary>
        public static Y6Button cre_Close_20x16R2(string name)
        {
            if (Close_20x16R2_ButtonImages == null)
            {
                using (Image img = ResourceData.Load(@"\S_MENU\Button\Right_Gray77-95_20x16R2_HovPrs.png"))
                {
                    using (Image imgClose2 = new Bitmap(img.Width, img.Height))
                    {
                        using (Image imgClose = ResourceData.Load(@"\S_MENU\Text\X_10x10_White.png"))
                        {
                            Y6_Images Y6img = new Y6_Images();
                            Y6img.On_Normal = Y6img.OffNormal = cre_Close(imgClose, imgClose2);
                            Y6img.On_Hover = Y6img.On_Pressed = Y6img.OffHover = Y6img.OffPressed = cre_Close(imgClose, img);

                            Close_20x16R2_ButtonImages = Y6img;
                        }
                    }
                }
            }

            Y6Button btn = new Y6Button(name);
            btn.BackColor = ColorStore.AreaBlack;
            btn.ButtonImages = Close_20x16R2_ButtonImages;
            btn.Size = btn.ButtonImages.OffNormal.Size;

            return btn;
        }

        /// <summary>
        /// Returns a new bitmap copied from back with close_image drawn near its top-right corner.
        /// If close_image is null, the result is a plain copy of back.
        /// </summary>
        private static Image cre_Close(Image close_image, Image back)
        {
            Image imgClose2 = new Bitmap(back);
            using (Graphics graph2 = Graphics.FromImage(imgClose2))
            {
                if (close_image != null)
                {
                    // The icon's right edge sits 3 pixels in from back's right edge and its top 2
                    // pixels down. Example: a 20-wide back and a 10-wide icon give x = 20 - 10 - 3
                    // = 7 and y = 2.
                    graph2.DrawImage(close_image, new Point(back.Width - close_image.Width - 3, 2));
                }
            }
            return imgClose2;
        }

        /// <summary>
        /// Returns a new pin toggle button. Unlike the close buttons, on and off states use
        /// different icons, so the image shows the toggle state.
        /// </summary>
        public static Y6Button cre_Pin_20x16R2(string name)
        {
            if (Pin_20x16R2_ButtonImages == null)
            {
                using (Image img = ResourceData.Load(@"\S_MENU\Button\Right_Gray77-95_20x16R2_HovPrs.png"))
                {
                    using (Image imgPin2 = new Bitmap(img.Width, img.Height))
                    {
                        using (Image imgPin = ResourceData.Load(@"\etc\Pin_FIX_16x16.png"))
                        {
                            using (Image imgPin_off = ResourceData.Load(@"\etc\Pin_FREE_16x16.png"))
                            {
                                Y6_Images Y6img = new Y6_Images();
                                // On states use the FIX pin and Off states use the FREE pin.
                                // Normal states are drawn on the blank bitmap, and hover/pressed
                                // states on the hover background.
                                Y6img.On_Normal = cre_Pin(imgPin, imgPin2);
                                Y6img.OffNormal = cre_Pin(imgPin_off, imgPin2);
                                Y6img.On_Hover = Y6img.On_Pressed = cre_Pin(imgPin, img);
                                Y6img.OffHover = Y6img.OffPressed = cre_Pin(imgPin_off, img);

                                Pin_20x16R2_ButtonImages = Y6img;
                            }
                        }
                    }
                }
            }

            Y6Button btn = new Y6Button(name);
            btn.BackColor = ColorStore.AreaBlack;
            btn.ButtonImages = Pin_20x16R2_ButtonImages;
            btn.Size = btn.ButtonImages.OffNormal.Size;

            return btn;
        }

        /// <summary>
        /// Like cre_Close, it copies back and draws pin_image onto the copy. If pin_image is null,
        /// back is returned unchanged as a copy.
        /// </summary>
        private static Image cre_Pin(Image pin_image, Image back)
        {
            Image imgPin2 = new Bitmap(back);
            using (Graphics graph2 = Graphics.FromImage(imgPin2))
            {
                if (pin_image != null)
                {
                    // The pin is flush with the right edge and one pixel above the top, so its top
                    // row is clipped. Example: a 20-wide back and a 16-wide pin give x = 4 and y =
                    // -1.
                    graph2.DrawImage(pin_image, new Point(back.Width - pin_image.Width, -1));
                }
            }
            return imgPin2;
        }

        /// <summary>
        /// Close button for the Gray26-51 background. It uses the same compose-once-then-share
        /// pattern and a separate cache.
        /// </summary>
        public static Y6Button cre_Close_Gray26_51_20x16R2(string name)
        {
            if (Close_Gray26_51_20x16R2_ButtonImages == null)
            {
                using (Image img = ResourceData.Load(@"\S_MENU\Button\Right_Gray26-51_20x16R2_HovPrs.png"))
                {
                    using (Image imgClose2 = new Bitmap(img.Width, img.Height))
                    {
                        using (Image imgClose = ResourceData.Load(@"\S_MENU\Text\X_10x10_White.png"))
                        {
                            Y6_Images Y6img = new Y6_Images();
                            Y6img.On_Normal = Y6img.OffNormal = cre_Close(imgClose, imgClose2);
                            Y6img.On_Hover = Y6img.On_Pressed = Y6img.OffHover = Y6img.OffPressed = cre_Close(imgClose, img);

                            Close_Gray26_51_20x16R2_ButtonImages = Y6img;
                        }
                    }
                }
            }

            Y6Button btn = new Y6Button(name);
            btn.BackColor = ColorStore.AreaBlack;
            btn.ButtonImages = Close_Gray26_51_20x16R2_ButtonImages;
            btn.Size = btn.ButtonImages.OffNormal.Size;

            return btn;
        }

        /// <summary>
        /// Close button whose hover background comes from the QmbList folder rather than S_MENU.
        /// Its X icon is still the shared S_MENU white X.
        /// </summary>
        public static Y6Button cre_Close_Right_Gray77_95H16R2(string name)
        {
            if (Close_Right_Gray77_95H16R2_ButtonImages == null)
            {
                using (Image img = ResourceData.Load(@"\QmbList\Button\Right_Gray77-95H16R2_HovPrs.png"))
                {
                    using (Image imgClose2 = new Bitmap(img.Width, img.Height))
                    {
                        using (Image imgClose = ResourceData.Load(@"\S_MENU\Text\X_10x10_White.png"))
                        {
                            Y6_Images Y6img = new Y6_Images();
                            Y6img.On_Normal = Y6img.OffNormal = cre_Close(imgClose, imgClose2);
                            Y6img.On_Hover = Y6img.On_Pressed = Y6img.OffHover = Y6img.OffPressed = cre_Close(imgClose, img);

                            Close_Right_Gray77_95H16R2_ButtonImages = Y6img;
                        }
                    }
                }
            }

            Y6Button btn = new Y6Button(name);
            btn.BackColor = ColorStore.AreaBlack;
            btn.ButtonImages = Close_Right_Gray77_95H16R2_ButtonImages;
            btn.Size = btn.ButtonImages.OffNormal.Size;

            return btn;
        }

        /// <summary>
        /// Single QMB button set. Unlike the other getters, no build step runs here, and the new
        /// instance is stored exactly as constructed.
        /// </summary>
        public static MyQmbButtons GetQmbButtons()
        {
            if (_QmbButtons == null)
            {
                MyQmbButtons src = _QmbButtons;
                MyQmbButtons qmb = new MyQmbButtons();
                _QmbButtons = qmb;
            }
            return _QmbButtons;
        }

        #endregion
    }
}
