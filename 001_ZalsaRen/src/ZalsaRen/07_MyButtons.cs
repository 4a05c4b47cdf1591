/*
 * Builds the title-bar images and button objects used by five popup windows, each class holding
 * its own title bar, close button and, for some, a row of multi-state buttons. Every cre_ method
 * takes a share instance: when share is null it loads and composes images from resources,
 * otherwise it reuses the image objects already built on share. Multi-state buttons get six images
 * (on/off crossed with normal, hover and pressed), each made by ButtonStore.cre_Button from a
 * background name and a label file. A share instance must already have run the same cre_ method,
 * since its fields and array elements are read directly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;




namespace ZalsaRen
{
#region MyDnr
    /// <summary>
    /// Holds the 276x16 title bar and close button for the MyDnr popup.
    /// </summary>
    class MyDnrPopupButtons
    {
        /// <summary>
        /// Built by cre_TitleBar, or taken by reference from a share instance.
        /// </summary>
        public Image TitleBar_Gray77_276x16_R3;

        public Y6Button Close_Button;


        /// <summary>
        /// Loads the gray 9-patch, stretches it to width 276, then stretches that result to height
        /// 16, giving a 276x16 image.
        /// </summary>
        public void cre_TitleBar(MyDnrPopupButtons share)
        {
            if (share == null)
            {
                // Both using blocks dispose the source and the width-stretched image once the
                // final image exists, so only the 276x16 result is kept.
                using (Image src_img = ResourceData.Load(@"\etc\9-patch_Gray77_R3.png"))
                using (Image stretched_w_img = ImageUtil.CreateStretchWidthImage(src_img, 4, 276))
                {
                    TitleBar_Gray77_276x16_R3 = ImageUtil.CreateStretchHeightImage(stretched_w_img, 4, 16);
                }
            }
            else
            {
                // Both instances then refer to the same Image object, so it must not be disposed
                // while either popup still draws with it.
                TitleBar_Gray77_276x16_R3 = share.TitleBar_Gray77_276x16_R3;
            }
        }

        public void cre_Close_H14R3(MyDnrPopupButtons share)
        {
            this.Close_Button = ButtonStore.cre_Close_H14R3("MyDnrPopupButtons.Close_Button");
        }
    }
#endregion //MyDnr

#region MyNotch
    /// <summary>
    /// Holds the 182x16 title bar, close button and two notch-width buttons for the MyNotch popup.
    /// </summary>
    class MyNotchPopupButtons
    {
        public Image TitleBar_Gray77_182x16_R3;

        public Y6Button Close_Button;

        /// <summary>
        /// The const may be declared after this field because it is a compile-time value; elements
        /// stay null until cre_NotchWidthBtn runs.
        /// </summary>
        public Y6Button[] NotchWidth_Buttons = new Y6Button[NOTCH_WIDE_NUM];
        public const int NOTCH_WIDE_NUM = 2;


        /// <summary>
        /// Same composition as the other title bars, but stretched to width 182 instead of 276.
        /// </summary>
        public void cre_TitleBar(MyNotchPopupButtons share)
        {
            if (share == null)
            {
                using (Image src_img = ResourceData.Load(@"\etc\9-patch_Gray77_R3.png"))
                using (Image stretched_w_img = ImageUtil.CreateStretchWidthImage(src_img, 4, 182))
                {
                    TitleBar_Gray77_182x16_R3 = ImageUtil.CreateStretchHeightImage(stretched_w_img, 4, 16);
                }
            }
            else
            {
                TitleBar_Gray77_182x16_R3 = share.TitleBar_Gray77_182x16_R3;
            }
        }

        public void cre_Close_20x16R2(MyNotchPopupButtons share)
        {
            this.Close_Button = ButtonStore.cre_Close_20x16R2("MyNotchPopupButtons.Close_Button");
        }

        public void cre_NotchWidthBtn(MyNotchPopupButtons share)
        {
            for (int i = 0; i < this.NotchWidth_Buttons.Length; i++)
            {
                string body_filename = "";
                // Index selects the label file, 0 for narrow and 1 for wide; raising
                // NOTCH_WIDE_NUM needs a matching case here.
                switch (i)
                {
                    case 0: body_filename = @"\FilterPopup\Button\T_IF_NOTCH_NARROW_80x12"; break;
                    case 1: body_filename = @"\FilterPopup\Button\T_IF_NOTCH_WIDE_80x12Y"; break;
                }

                string BG88x30_body = "BG88x30";
                string BN88x30_body = "BN88x30";

                // Each button gets an indexed name, for example "NotchWidth_Buttons(1)" for i = 1.
                Y6Button btn = new Y6Button(String.Format("NotchWidth_Buttons({0})", i));

                if (share == null)
                {
                    btn.ButtonImages = new Y6_Images();
                    // On-state images join "BG88x30" with an "r3_Bl2oBk" suffix, so On_Normal uses
                    // "BG88x30r3_Bl2oBk_OnNor"; off-state images join "BN88x30" with a gray
                    // suffix, such as "BN88x30_Gr77oBk_OfNor".
                    btn.ButtonImages.On_Normal = ButtonStore.cre_Button(BG88x30_body + "r3_Bl2oBk_OnNor", body_filename, 4, 9);
                    btn.ButtonImages.OffNormal = ButtonStore.cre_Button(BN88x30_body + "_Gr77oBk_OfNor", body_filename, 4, 9);
                    btn.ButtonImages.On_Hover = ButtonStore.cre_Button(BG88x30_body + "r3_Bl2oBk_OnHov", body_filename, 4, 9);
                    btn.ButtonImages.OffHover = ButtonStore.cre_Button(BN88x30_body + "_Gr102oBk_OfHov", body_filename, 4, 9);
                    btn.ButtonImages.On_Pressed = ButtonStore.cre_Button(BG88x30_body + "r3_Bl2oBk_OnPrs", body_filename, 4, 9);
                    btn.ButtonImages.OffPressed = ButtonStore.cre_Button(BN88x30_body + "_Gr51oBk_OfPrs", body_filename, 4, 9);
                }
                else
                {
                    // Reuses the whole Y6_Images object of the matching button on share, so
                    // share.NotchWidth_Buttons[i] must already be set or this line throws.
                    btn.ButtonImages = share.NotchWidth_Buttons[i].ButtonImages;
                }

                // The button's size is taken from its off-normal image in both branches.
                btn.Size = btn.ButtonImages.OffNormal.Size;

                this.NotchWidth_Buttons[i] = btn;
            }
        }
    }
#endregion //MyNotch

#region MyCont
    /// <summary>
    /// Holds the 276x16 title bar and close button for the MyCont popup, built the same way as
    /// MyDnr.
    /// </summary>
    class MyContPopupButtons
    {
        public Image TitleBar_Gray77_276x16_R3;

        public Y6Button Close_Button;


        public void cre_TitleBar(MyContPopupButtons share)
        {
            if (share == null)
            {
                using (Image src_img = ResourceData.Load(@"\etc\9-patch_Gray77_R3.png"))
                using (Image stretched_w_img = ImageUtil.CreateStretchWidthImage(src_img, 4, 276))
                {
                    TitleBar_Gray77_276x16_R3 = ImageUtil.CreateStretchHeightImage(stretched_w_img, 4, 16);
                }
            }
            else
            {
                TitleBar_Gray77_276x16_R3 = share.TitleBar_Gray77_276x16_R3;
            }
        }

        public void cre_Close_H14R3(MyContPopupButtons share)
        {
            this.Close_Button = ButtonStore.cre_Close_H14R3("MyContPopupButtons.Close_Button");
        }
    }
#endregion //MyCont

#region MyApf
    /// <summary>
    /// Holds the 276x16 title bar, close button and three APF-width buttons for the MyApf popup.
    /// </summary>
    class MyApfPopupButtons
    {
        public Image TitleBar_Gray77_276x16_R3;

        public Y6Button Close_Button;

        /// <summary>
        /// Filled by cre_ApfWidthBtn; three slots, one per width setting.
        /// </summary>
        public Y6Button[] ApfWidth_Buttons = new Y6Button[APF_WIDTH_NUM];
        public const int APF_WIDTH_NUM = 3;


        public void cre_TitleBar(MyApfPopupButtons share)
        {
            if (share == null)
            {
                using (Image src_img = ResourceData.Load(@"\etc\9-patch_Gray77_R3.png"))
                using (Image stretched_w_img = ImageUtil.CreateStretchWidthImage(src_img, 4, 276))
                {
                    TitleBar_Gray77_276x16_R3 = ImageUtil.CreateStretchHeightImage(stretched_w_img, 4, 16);
                }
            }
            else
            {
                TitleBar_Gray77_276x16_R3 = share.TitleBar_Gray77_276x16_R3;
            }
        }

        public void cre_Close_H14R3(MyApfPopupButtons share)
        {
            this.Close_Button = ButtonStore.cre_Close_H14R3("MyApfPopupButtons.Close_Button");
        }

        /// <summary>
        /// Same steps as cre_NotchWidthBtn, over three label files instead of two.
        /// </summary>
        public void cre_ApfWidthBtn(MyApfPopupButtons share)
        {
            for (int i = 0; i < this.ApfWidth_Buttons.Length; i++)
            {
                string body_filename = "";
                switch (i)
                {
                    // Index 0, 1 and 2 pick the narrow, medium and wide label files in that order;
                    // the loop bound is the array length.
                    case 0: body_filename = @"\FilterPopup\Button\T_APF_WIDTH_NARROW_80x12"; break;
                    case 1: body_filename = @"\FilterPopup\Button\T_APF_WIDTH_MIDIUM_80x12Y"; break;
                    case 2: body_filename = @"\FilterPopup\Button\T_APF_WIDTH_WIDE_80x12"; break;
                }

                string BG88x30_body = "BG88x30";
                string BN88x30_body = "BN88x30";

                Y6Button btn = new Y6Button(String.Format("ApfWidth_Buttons({0})", i));

                if (share == null)
                {
                    btn.ButtonImages = new Y6_Images();
                    btn.ButtonImages.On_Normal = ButtonStore.cre_Button(BG88x30_body + "r3_Bl2oBk_OnNor", body_filename, 4, 9);
                    btn.ButtonImages.OffNormal = ButtonStore.cre_Button(BN88x30_body + "_Gr77oBk_OfNor", body_filename, 4, 9);
                    btn.ButtonImages.On_Hover = ButtonStore.cre_Button(BG88x30_body + "r3_Bl2oBk_OnHov", body_filename, 4, 9);
                    btn.ButtonImages.OffHover = ButtonStore.cre_Button(BN88x30_body + "_Gr102oBk_OfHov", body_filename, 4, 9);
                    btn.ButtonImages.On_Pressed = ButtonStore.cre_Button(BG88x30_body + "r3_Bl2oBk_OnPrs", body_filename, 4, 9);
                    btn.ButtonImages.OffPressed = ButtonStore.cre_Button(BN88x30_body + "_Gr51oBk_OfPrs", body_filename, 4, 9);
                }
                else
                {
                    // Shares the image set of share's button at the same index, so share must have
                    // run cre_ApfWidthBtn first.
                    btn.ButtonImages = share.ApfWidth_Buttons[i].ButtonImages;
                }

                btn.Size = btn.ButtonImages.OffNormal.Size;

                this.ApfWidth_Buttons[i] = btn;
            }
        }
    }
#endregion //MyApf

#region MyNb
    /// <summary>
    /// Holds the title bar, close button and two rows of three image-list buttons for the MyNb
    /// popup.
    /// </summary>
    class MyNbPopupButtons
    {
        public Image TitleBar_Gray77_276x16_R3;

        public Y6Button Close_Button;

        /// <summary>
        /// The buttons exist from construction; C# rejects the initializer at compile time if its
        /// three entries do not match NB_WIDTH_NUM.
        /// </summary>
        public Y6ImageListButton[] NbWidth_Buttons = new Y6ImageListButton[NB_WIDTH_NUM] { new Y6ImageListButton("NbWidth_Button(0)"), new Y6ImageListButton("NbWidth_Button(1)"), new Y6ImageListButton("NbWidth_Button(2)") };
        public const int NB_WIDTH_NUM = 3;

        /// <summary>
        /// Same construction as NbWidth_Buttons, with three entries checked against
        /// NB_REJECTION_NUM.
        /// </summary>
        public Y6ImageListButton[] NbRejection_Buttons = new Y6ImageListButton[NB_REJECTION_NUM] { new Y6ImageListButton("NbRejection_Button(0)"), new Y6ImageListButton("NbRejection_Button(1)"), new Y6ImageListButton("NbRejection_Button(2)") };
        public const int NB_REJECTION_NUM = 3;


        public void cre_TitleBar(MyNbPopupButtons share)
        {
            if (share == null)
            {
                using (Image src_img = ResourceData.Load(@"\etc\9-patch_Gray77_R3.png"))
                using (Image stretched_w_img = ImageUtil.CreateStretchWidthImage(src_img, 4, 276))
                {
                    TitleBar_Gray77_276x16_R3 = ImageUtil.CreateStretchHeightImage(stretched_w_img, 4, 16);
                }
            }
            else
            {
                TitleBar_Gray77_276x16_R3 = share.TitleBar_Gray77_276x16_R3;
            }
        }

        public void cre_Close_H14R3(MyNbPopupButtons share)
        {
            this.Close_Button = ButtonStore.cre_Close_H14R3("MyNbPopupButtons.Close_Button");
        }

        /// <summary>
        /// Each width button gets a list of two image sets, one per label file; index 0 holds the
        /// first file, such as "T_NB_W_1ms_80x12", and index 1 the second.
        /// </summary>
        public void cre_NbWidthBtn(MyNbPopupButtons share)
        {
            if (share == null)
            {
                // The three arrays fill buttons 0, 1 and 2 in order; the middle entry uses the
                // label files whose names end in Y.
                string[] b = new string[] { @"\FilterPopup\Button\T_NB_W_1ms_80x12", @"\FilterPopup\Button\T_NB_W_NARROW_80x12" };
                NbWidth_Buttons[0].ImageList = cre_BG88x30_Images(b);

                string[] y = new string[] { @"\FilterPopup\Button\T_NB_W_3ms_80x12Y", @"\FilterPopup\Button\T_NB_W_MEDIUM_80x12Y" };
                NbWidth_Buttons[1].ImageList = cre_BG88x30_Images(y);

                string[] r = new string[] { @"\FilterPopup\Button\T_NB_W_10ms_80x12", @"\FilterPopup\Button\T_NB_W_WIDE_80x12" };
                NbWidth_Buttons[2].ImageList = cre_BG88x30_Images(r);
            }
            else
            {
                for (int i = 0; i < NbWidth_Buttons.Length; i++)
                {
                    // Copies the List reference itself, so both popups hold one list and a change
                    // to it shows in both.
                    NbWidth_Buttons[i].ImageList = share.NbWidth_Buttons[i].ImageList;
                }
            }
            // Runs in both branches so that sizing and the initial image apply whether the lists
            // were built or shared.
            foreach (Y6ImageListButton btn in NbWidth_Buttons)
            {
                btn.ResetSize();
                // Starts each button on the first image set of its list, the first label file
                // passed to cre_BG88x30_Images.
                btn.ImageIndex = 0;
            }
        }

        /// <summary>
        /// Same as cre_NbWidthBtn, but with the rejection label files and the NbRejection_Buttons
        /// row.
        /// </summary>
        public void cre_NbRejectionBtn(MyNbPopupButtons share)
        {
            if (share == null)
            {
                // Each button pairs two label files; the first becomes its image set at index 0.
                string[] b = new string[] { @"\FilterPopup\Button\T_NB_R_10dB_80x12", @"\FilterPopup\Button\T_NB_R_LOW_80x12" };
                NbRejection_Buttons[0].ImageList = cre_BG88x30_Images(b);

                string[] y = new string[] { @"\FilterPopup\Button\T_NB_R_30dB_80x12Y", @"\FilterPopup\Button\T_NB_R_MID_80x12Y" };
                NbRejection_Buttons[1].ImageList = cre_BG88x30_Images(y);

                string[] r = new string[] { @"\FilterPopup\Button\T_NB_R_40dB_80x12", @"\FilterPopup\Button\T_NB_R_HIGH_80x12" };
                NbRejection_Buttons[2].ImageList = cre_BG88x30_Images(r);
            }
            else
            {
                for (int i = 0; i < NbRejection_Buttons.Length; i++)
                {
                    NbRejection_Buttons[i].ImageList = share.NbRejection_Buttons[i].ImageList;
                }
            }

            // Runs in both branches, as in cre_NbWidthBtn, so every rejection button starts at
            // image index 0.
            foreach (Y6ImageListButton btn in NbRejection_Buttons)
            {
                btn.ResetSize();
                btn.ImageIndex = 0;
            }
        }



        /// <summary>
        /// Returns one Y6_Images per filename in input order, each holding the same six background
        /// names used by the single-image buttons; an empty array gives an empty list.
        /// </summary>
        private List<Y6_Images> cre_BG88x30_Images(string[] filenames)
        {
            List<Y6_Images> list = new List<Y6_Images>();

            string BG88x30_body = "BG88x30";
            string BN88x30_body = "BN88x30";
            foreach (string filename in filenames)
            {
                Y6_Images images = new Y6_Images();
                // Every call passes the same background name for a given state, so only the label
                // file differs between entries of the list.
                images.On_Normal = ButtonStore.cre_Button(BG88x30_body + "r3_Bl2oBk_OnNor", filename, 4, 9);
                images.OffNormal = ButtonStore.cre_Button(BN88x30_body + "_Gr77oBk_OfNor", filename, 4, 9);
                images.On_Hover = ButtonStore.cre_Button(BG88x30_body + "r3_Bl2oBk_OnHov", filename, 4, 9);
                images.OffHover = ButtonStore.cre_Button(BN88x30_body + "_Gr102oBk_OfHov", filename, 4, 9);
                images.On_Pressed = ButtonStore.cre_Button(BG88x30_body + "r3_Bl2oBk_OnPrs", filename, 4, 9);
                images.OffPressed = ButtonStore.cre_Button(BN88x30_body + "_Gr51oBk_OfPrs", filename, 4, 9);

                list.Add(images);
            }

            return list;
        }
    }
#endregion //MyNb
}
