/*
 * Builds the controls of the FUNCTION screen: a title bar image, a close button, a menu title
 * button, eight thin colored bars and 26 value buttons in three rows. Each cre_ method takes
 * another MyFuncButtons as share. When share is null the images are rendered here; otherwise the
 * image objects already held by that instance are reused, so the share instance must have run the
 * same cre_ method first. Button sizes are always read back from their images, so shared buttons
 * end up the same size. The close button and the color bars ignore share and are built new for
 * each instance.
 */
using System.Drawing;

namespace ZalsaRen
{
    /// <summary>
    /// FUNCTION 画面のボタン
    /// </summary>
    class MyFuncButtons
    {
        /// <summary>
        /// Either rendered by cre_TitleBar at 604x16 or the very same Image object held by the
        /// share instance.
        /// </summary>
        public Image TitleBar_Gray77_604x16_R2;
        public Y6Button Close_Button;
        public Y6Button SMenuTitle_Button = new Y6Button("SMenuTitle_Button");

        // 段の下の色帯
        public KameFillImageBox Function_bar_Orange;
        public KameFillImageBox Function_bar_Blue_l;
        public KameFillImageBox Function_bar_Blue_s;
        public KameFillImageBox Function_bar_Red;
        public KameFillImageBox Function_bar_Cyan_l;
        public KameFillImageBox Function_bar_Cyan_s;
        public KameFillImageBox Function_bar_Gold;
        public KameFillImageBox Function_bar_Green;

        // 1段目
        public Y6RValButton RfPower_Button = new Y6RValButton("RfPower_Button");
        public Y6RValButton MoniLevel_Button = new Y6RValButton("MoniLevel_Button");
        public Y6RValButton DnrLevel_Button = new Y6RValButton("DnrLevel_Button");
        public Y6RValButton NbLevel_Button = new Y6RValButton("NbLevel_Button");
        public Y6RValButton VoxGain_Button = new Y6RValButton("VoxGain_Button");
        public Y6RValButton VoxDelay_Button = new Y6RValButton("VoxDelay_Button");
        public Y6RValButton AntiVox_Button = new Y6RValButton("AntiVox_Button");
        // 2段目
        public Y6RValButton MemCh_Button = new Y6RValButton("MemCh_Button");
        public Y6RValButton Group_Button = new Y6RValButton("Group_Button");
        public Y6RValButton RFil_Button = new Y6RValButton("RFil_Button");
        public Y6RValButton Rpt_Button = new Y6RValButton("Rpt_Button");
        public Y6RValButton MicEq_Button = new Y6RValButton("MicEq_Button");
        public Y6RValButton EncDec_Button = new Y6RValButton("EncDec_Button");
        public Y6RValButton ToneFreq_Button = new Y6RValButton("ToneFreq_Button");
        // 3段目
        public Y6RValButton QmbList_Button = new Y6RValButton("QmbList_Button");
        public Y6RValButton RadioSetting_Button = new Y6RValButton("RadioSetting_Button");
        public Y6RValButton CwSetting_Button = new Y6RValButton("CwSetting_Button");
        public Y6RValButton OpeSetting_Button = new Y6RValButton("OpeSetting_Button");
        public Y6RValButton DspSetting_Button = new Y6RValButton("DspSetting_Button");
        public Y6RValButton ExtSetting_Button = new Y6RValButton("ExtSetting_Button");
        public Y6RValButton Aess_Button = new Y6RValButton("Aess_Button");
        public Y6RValButton Aesscf_Button = new Y6RValButton("Aesscf_Button");
        public Y6RValButton RecPlay_Button = new Y6RValButton("RecPlay_Button");
        public Y6RValButton Scan_Button = new Y6RValButton("Scan_Button");
        public Y6RValButton Decode_Button = new Y6RValButton("Decode_Button");
        public Y6RValButton StepSlider_Button = new Y6RValButton("StepSlider_Button");

        public void cre_TitleBar(MyFuncButtons share)
        {
            // With a share only the reference is copied, not the pixels, so both instances draw
            // the same Image object.
            TitleBar_Gray77_604x16_R2 = (share == null) ? MyButtonImages.cre_TitleBar(MyButtonImages.Gray77_R2, 604, 16) : share.TitleBar_Gray77_604x16_R2;
        }

        /// <summary>
        /// The share argument is not used here: every instance gets its own close button from
        /// ButtonStore, named after this class.
        /// </summary>
        public void cre_Close_H14R3(MyFuncButtons share)
        {
            Close_Button = ButtonStore.cre_Close_H14R3("MyFuncButtons.Close_Button");
        }

        public void cre_SMenuTitle(MyFuncButtons share)
        {
            if (share == null)
            {
                // The normal state is a 98x16 title bar in the R2 gray style, and the hover states
                // are replaced just below.
                SMenuTitle_Button.ButtonImages = new Y6_Images(MyButtonImages.cre_TitleBar(MyButtonImages.Gray77_R2, 98, 16));
                // The loaded hover image is disposed at the end of the using block, so it is first
                // copied into a new Bitmap. On_Hover and OffHover then both point to that one
                // copy.
                using (Image hover = MyButtonImages.cre_TitleBar(@"\etc\9-patch_Gray95_R3.png", 98, 16))
                {
                    SMenuTitle_Button.ButtonImages.On_Hover = SMenuTitle_Button.ButtonImages.OffHover = new Bitmap(hover);
                }
            }
            else
            {
                // Reuses the whole image set, so share.SMenuTitle_Button must already have images
                // or reading OffNormal below throws.
                SMenuTitle_Button.ButtonImages = share.SMenuTitle_Button.ButtonImages;
            }
            // Size follows OffNormal, which is 98x16 when the images are built here.
            SMenuTitle_Button.Size = SMenuTitle_Button.ButtonImages.OffNormal.Size;
        }

        /// <summary>
        /// Bars ignore share: each call renders new bitmaps, so each instance owns its own eight
        /// bars.
        /// </summary>
        public void cre_ColorBar(MyFuncButtons share)
        {
            Function_bar_Orange = cre_Bar("Function_bar_Orange", ColorStore.FuncBarOrange, 704);
            Function_bar_Blue_l = cre_Bar("Function_bar_Blue_l", ColorStore.FuncBarBlue, 705);
            Function_bar_Blue_s = cre_Bar("Function_bar_Blue_s", ColorStore.FuncBarBlue, 301);
            Function_bar_Red = cre_Bar("Function_bar_Red", ColorStore.FuncBarRed, 99);
            Function_bar_Cyan_l = cre_Bar("Function_bar_Cyan_l", ColorStore.FuncBarCyan, 200);
            Function_bar_Cyan_s = cre_Bar("Function_bar_Cyan_s", ColorStore.FuncBarCyan, 99);
            Function_bar_Gold = cre_Bar("Function_bar_Gold", ColorStore.FuncBarGold, 503);
            Function_bar_Green = cre_Bar("Function_bar_Green", ColorStore.FuncBarGreen, 200);
        }

        /// <summary>
        /// Makes a bar width pixels wide and 3 high, filled with one color. For example,
        /// Function_bar_Red gets a 99x3 bitmap, and its box is sized 99x3 to match.
        /// </summary>
        static KameFillImageBox cre_Bar(string name, Color color, int width)
        {
            Bitmap img = new Bitmap(width, 3);
            using (Graphics g = Graphics.FromImage(img))
            {
                g.Clear(color);
            }
            KameFillImageBox bar = new KameFillImageBox(name);
            bar.BackgroundImage = img;
            bar.Size = img.Size;
            return bar;
        }

        public void cre_FuncButtons(MyFuncButtons share)
        {
            // share?. yields null for every button when share is null, so each button then renders
            // its own images from its label.
            cre_Func(RfPower_Button, "RF POWER", share?.RfPower_Button);
            cre_Func(MoniLevel_Button, "MONI LEVEL", share?.MoniLevel_Button);
            cre_Func(DnrLevel_Button, "DNR LEVEL", share?.DnrLevel_Button);
            cre_Func(NbLevel_Button, "NB LEVEL", share?.NbLevel_Button);
            cre_Func(VoxGain_Button, "VOX GAIN", share?.VoxGain_Button);
            cre_Func(VoxDelay_Button, "VOX DELAY", share?.VoxDelay_Button);
            cre_Func(AntiVox_Button, "ANTI VOX", share?.AntiVox_Button);
            cre_Func(MemCh_Button, "MEM CH", share?.MemCh_Button);
            cre_Func(Group_Button, "GROUP", share?.Group_Button);
            cre_Func(RFil_Button, "R.FIL", share?.RFil_Button);
            cre_Func(Rpt_Button, "RPT", share?.Rpt_Button);
            cre_Func(MicEq_Button, "MIC EQ", share?.MicEq_Button);
            cre_Func(EncDec_Button, "ENC/DEC", share?.EncDec_Button);
            cre_Func(ToneFreq_Button, "TONE FREQ", share?.ToneFreq_Button);
            cre_Func(QmbList_Button, "QMB LIST", share?.QmbList_Button);
            cre_Func(RadioSetting_Button, "RADIO SETTING", share?.RadioSetting_Button);
            cre_Func(CwSetting_Button, "CW SETTING", share?.CwSetting_Button);
            cre_Func(OpeSetting_Button, "OPE SETTING", share?.OpeSetting_Button);
            cre_Func(DspSetting_Button, "DSP SETTING", share?.DspSetting_Button);
            cre_Func(ExtSetting_Button, "EXT SETTING", share?.ExtSetting_Button);
            cre_Func(Aess_Button, "AESS", share?.Aess_Button);
            cre_Func(Aesscf_Button, "AESS CF", share?.Aesscf_Button);
            cre_Func(RecPlay_Button, "REC/PLAY", share?.RecPlay_Button);
            cre_Func(Scan_Button, "SCAN", share?.Scan_Button);
            cre_Func(Decode_Button, "DECODE", share?.Decode_Button);
            cre_Func(StepSlider_Button, "STEP", share?.StepSlider_Button);
        }

        /// <summary>
        /// Gives one function button its image set, rendered from the label text or taken from the
        /// matching shared button. It also starts the button with an empty ValueText.
        /// </summary>
        static void cre_Func(Y6RValButton btn, string text, Y6RValButton share)
        {
            btn.ButtonImages = (share == null) ? MyButtonImages.Func(text) : share.ButtonImages;
            btn.Size = btn.ButtonImages.OffNormal.Size;
            btn.ValueText = string.Empty;
        }
    }
}
