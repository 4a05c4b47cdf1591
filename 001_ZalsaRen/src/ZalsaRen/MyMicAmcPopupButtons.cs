/*
 * Builds and keeps the images and Y6Button objects for a popup. It makes two title-bar backgrounds
 * from 9-patch resources, close and pin buttons from ButtonStore, and two groups of buttons whose
 * six state images join a shared background name with a text resource picked by index. It also
 * builds a title button with up and down arrow overlays. cre_TitleBar must run before
 * cre_ProcTypeTitle, because the title copies both title-bar images. The results sit in public
 * fields, and nothing here disposes them.
 */
using System.Drawing;

namespace ZalsaRen
{
    class MyMicAmcPopupButtons
    {
        /// <summary>
        /// Set only by cre_TitleBar. The title button uses the Gray77 bar behind its normal images
        /// and the Gray95 bar behind its hover and pressed images.
        /// </summary>
        public Image TitleBar_Gray77_276x16_R3;
        public Image TitleBar_Gray95_276x16_R3;

        /// <summary>
        /// TitleBar_Gray77_276x16_R3 と TitleBar_Gray95_276x16_R3 を作成
        /// </summary>
        public void cre_TitleBar()
        {
            // Each 9-patch is stretched to 276 wide first, then to 16 high. The width-only image
            // is disposed, so only the final 276x16 image is kept in the field.
            using (Image im = ResourceData.Load(@"\etc\9-patch_Gray77_R3.png"))
            {
                using (Image im2 = ImageUtil.CreateStretchWidthImage(im, 4, 276))
                {
                    this.TitleBar_Gray77_276x16_R3 = ImageUtil.CreateStretchHeightImage(im2, 4, 16);
                }
            }

            using (Image im = ResourceData.Load(@"\etc\9-patch_Gray95_R3.png"))
            {
                using (Image im2 = ImageUtil.CreateStretchWidthImage(im, 4, 276))
                {
                    this.TitleBar_Gray95_276x16_R3 = ImageUtil.CreateStretchHeightImage(im2, 4, 16);
                }
            }
        }

        /// <summary>
        /// Close_Button作成
        /// </summary>
        public void cre_Close_20x16R2()
        {
            // Each call replaces the field with a new button and does not dispose the old one.
            this.Close_Button = ButtonStore.cre_Close_20x16R2("MyMicAmcPopupButtons.Close_Button");
        }

        /// <summary>
        /// Pin_Button作成
        /// </summary>
        public void cre_Pin_20x16R2()
        {
            this.Pin_Button = ButtonStore.cre_Pin_20x16R2("MyMicAmcPopupButtons.Pin_Button");
        }

        /// <summary>
        /// Length is fixed by PROC_TYPE_NUM, and every slot stays null until cre_ProcTypeBtn runs.
        /// </summary>
        public Y6Button[] ProcType_Buttons = new Y6Button[PROC_TYPE_NUM];

        /// <summary>
        /// ProcType_Buttonsの作成
        /// </summary>
        public void cre_ProcTypeBtn()
        {
            // The index picks the text resource: 0 gives COMP and 1 gives AMC. Adding an index
            // means adding a matching case.
            for (int Sw = 0; Sw < this.ProcType_Buttons.Length; ++Sw)
            {
                string prtTyp = "";

                switch (Sw)
                {
                    case 0: //IF_OPT_COMP
                        prtTyp = @"\AppToolPopup\Button\T_PROC_COMP_80x12";
                        break;
                    case 1: //IF_OPT_AMC
                        prtTyp = @"\AppToolPopup\Button\T_PROC_AMC_80x12Y";
                        break;
                }

                // On-state names use the BG prefix and Off-state names use the BN prefix. For
                // example, On_Normal resolves to "BG88x30r3_Bl2oBk_OnNor" with the COMP or AMC
                // text.
                string bnOn = "BG88x30";
                string bnOff = "BN88x30";

                Y6Button loBtn = new Y6Button(string.Format("ProcType_Button({0})",Sw));
                loBtn.ButtonImages = new Y6_Images();

                loBtn.ButtonImages.On_Normal = ButtonStore.cre_Button(bnOn + "r3_Bl2oBk_OnNor", prtTyp, 4, 9);
                loBtn.ButtonImages.OffNormal = ButtonStore.cre_Button(bnOff + "_Gr77oBk_OfNor", prtTyp, 4, 9);
                loBtn.ButtonImages.On_Hover = ButtonStore.cre_Button(bnOn + "r3_Bl2oBk_OnHov", prtTyp, 4, 9);
                loBtn.ButtonImages.OffHover = ButtonStore.cre_Button(bnOff + "_Gr102oBk_OfHov", prtTyp, 4, 9);
                loBtn.ButtonImages.On_Pressed = ButtonStore.cre_Button(bnOn + "r3_Bl2oBk_OnPrs", prtTyp, 4, 9);
                loBtn.ButtonImages.OffPressed = ButtonStore.cre_Button(bnOff + "_Gr51oBk_OfPrs", prtTyp, 4, 9);
                // The size comes from OffNormal alone, so all six state images are expected to
                // share its size.
                loBtn.Size = loBtn.ButtonImages.OffNormal.Size;

                this.ProcType_Buttons[Sw] = loBtn;
            }
        }

        /// <summary>
        /// プロテクション切替ボタン
        /// </summary>
        public const int PROC_TYPE_NUM = 2;


        /// <summary>
        /// Length is fixed by AMC_RELEASE_TIME_NUM, and slots stay null until cre_AmcReleaseTimeBtn
        /// runs.
        /// </summary>
        public Y6Button[] AmcReleaseTime_Buttons = new Y6Button[AMC_RELEASE_TIME_NUM];

        /// <summary>
        /// AmcReleaseTime_Buttonsの作成
        /// </summary>
        public void cre_AmcReleaseTimeBtn()
        {
            // The index picks the text: 0 gives FAST, 1 gives MID and 2 gives SLOW. The background
            // names are the same as for ProcType_Buttons.
            for (int Sw = 0; Sw < this.AmcReleaseTime_Buttons.Length; ++Sw)
            {
                string amcRelTim = "";

                switch (Sw)
                {
                    case 0:
                        amcRelTim = @"\AppToolPopup\Button\T_AMC_FAST_80x12";
                        break;
                    case 1:
                        amcRelTim = @"\AppToolPopup\Button\T_AMC_MID_80x12Y";
                        break;
                    case 2:
                        amcRelTim = @"\AppToolPopup\Button\T_AMC_SLOW_80x12";
                        break;
                }

                string bnOn = "BG88x30";
                string bnOff = "BN88x30";

                Y6Button loBtn = new Y6Button(string.Format("AmcReleaseTime_Buttons({0})", Sw));
                loBtn.ButtonImages = new Y6_Images();

                loBtn.ButtonImages.On_Normal = ButtonStore.cre_Button(bnOn + "r3_Bl2oBk_OnNor", amcRelTim, 4, 9);
                loBtn.ButtonImages.OffNormal = ButtonStore.cre_Button(bnOff + "_Gr77oBk_OfNor", amcRelTim, 4, 9);
                loBtn.ButtonImages.On_Hover = ButtonStore.cre_Button(bnOn + "r3_Bl2oBk_OnHov", amcRelTim, 4, 9);
                loBtn.ButtonImages.OffHover = ButtonStore.cre_Button(bnOff + "_Gr102oBk_OfHov", amcRelTim, 4, 9);
                loBtn.ButtonImages.On_Pressed = ButtonStore.cre_Button(bnOn + "r3_Bl2oBk_OnPrs", amcRelTim, 4, 9);
                loBtn.ButtonImages.OffPressed = ButtonStore.cre_Button(bnOff + "_Gr51oBk_OfPrs", amcRelTim, 4, 9);
                loBtn.Size = loBtn.ButtonImages.OffNormal.Size;

                this.AmcReleaseTime_Buttons[Sw] = loBtn;
            }
        }

        /// <summary>
        /// Must equal the number of cases in cre_AmcReleaseTimeBtn's switch.
        /// </summary>
        public const int AMC_RELEASE_TIME_NUM = 3;

        public Y6Button ProcTypeTitle_Button;

        /// <summary>
        /// プロテクションタイトル作成
        /// </summary>
        public void cre_ProcTypeTitle()
        {
            this.ProcTypeTitle_Button = new Y6Button("ProcTypeTitle_Button");

            // Drawing goes onto fresh copies, so the shared title-bar fields are left unchanged.
            // The copies can be disposed at the end because cre_updown makes its own bitmaps from
            // them.
            using (Image titleOn = new Bitmap(this.TitleBar_Gray77_276x16_R3))
            using (Image titleOff = new Bitmap(this.TitleBar_Gray95_276x16_R3))
            using (Image title = ResourceData.Load(@"\AppToolPopup\Text\T_PROT_TIME_78x10.png"))
            {
                using (Graphics g = Graphics.FromImage(titleOn))
                {
                    // The same text image is drawn at the same spot (93,3) on both backgrounds.
                    g.DrawImage(title, 93, 3);
                }
                using (Graphics g = Graphics.FromImage(titleOff))
                {
                    g.DrawImage(title, 93, 3);
                }

                using (Image im_up = ResourceData.Load(@"\S_MENU\Text\UP_11x6_White.png"))
                using (Image im_dn = ResourceData.Load(@"\S_MENU\Text\DN_11x6_White.png"))
                {
                    this.ProcTypeTitle_Button.ButtonImages = new Y6_Images();

                    // The On states show the up arrow and the Off states show the down arrow.
                    // Chained assignments make hover and pressed share one Image object in each
                    // state.
                    this.ProcTypeTitle_Button.ButtonImages.On_Normal = cre_updown(im_up, titleOn);
                    this.ProcTypeTitle_Button.ButtonImages.OffNormal = cre_updown(im_dn, titleOn);
                    this.ProcTypeTitle_Button.ButtonImages.On_Hover =
                    this.ProcTypeTitle_Button.ButtonImages.On_Pressed = cre_updown(im_up, titleOff);
                    this.ProcTypeTitle_Button.ButtonImages.OffHover =
                    this.ProcTypeTitle_Button.ButtonImages.OffPressed = cre_updown(im_dn, titleOff);
                    // The title starts in the On state, so the up arrow shows first.
                    this.ProcTypeTitle_Button.ON = true;
                }
            }

            // This is read after the using blocks. That works because the state images are new
            // bitmaps from cre_updown, not the disposed sources.
            this.ProcTypeTitle_Button.Size = this.ProcTypeTitle_Button.ButtonImages.OffNormal.Size;
        }

        private static Image cre_updown(Image updown_image, Image back)
        {
            // Returns a new bitmap that the caller owns, so the background image is never changed.
            Image retVal = new Bitmap(back);

            using (Graphics g = Graphics.FromImage(retVal))
            {
                if (updown_image != null)
                {
                    // The arrow sits 4 px from the right and top edges. With a 276-wide back and
                    // an 11-wide arrow, x = 276 - 11 - 4 = 261. A null arrow gives a plain copy.
                    g.DrawImage(updown_image, new Point(back.Width - updown_image.Width - 4, 4));
                }
            }

            return retVal;
        }

        /// <summary>
        /// Set by cre_Close_20x16R2 and cre_Pin_20x16R2, and null until those run.
        /// </summary>
        public Y6Button Close_Button;
        public Y6Button Pin_Button;
    }
}
