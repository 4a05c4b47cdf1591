/*
 * Builds the bitmaps and Y6Button objects for the memory-channel list window: two title bar
 * images, Get Data and Send Data buttons, a close button, and a row of eight smaller action
 * buttons. Most cre_ methods take a share instance. When share is null, images are loaded from
 * resources and captions are painted onto them. When it is not null, the new buttons reuse the
 * image objects already held by share, so several windows draw from one set of bitmaps, and share
 * must have run the same cre_ method first or its fields are still null. cre_Buttons passes one
 * template set of backgrounds through cre_Images once per caption.
 */
using System.Drawing;

namespace ZalsaRen
{
    class MyMemoryChListButtons
    {
        public Image TITLE_BAR_M_LIST_PLAIN_698x16R2G77;
        public Y6Button Close_Button;
        public Image TITLE_BAR_M_LIST_2nd_ALL_ITEM_656x16R2G77;
        public Y6Button GetData_Button;
        public Y6Button SendData_Button;
        /// <summary>
        /// Recall_Main, M_VfoMain and Main_M are Y6Button_VS and get a second image set in
        /// ButtonImages_C1 plus VS = VSize.Custom1 in cre_Buttons; the other action buttons hold
        /// only ButtonImages.
        /// </summary>
        public Y6Button_VS Recall_Main_Button;
        public Y6Button Recall_Sub_Button;
        public Y6Button_VS M_VfoMain_Button;
        public Y6Button M_VfoSub_Button;
        public Y6Button_VS Main_M_Button;
        public Y6Button Sub_M_Button;
        public Y6Button Erase_Button;
        public Y6Button Restore_Button;

        public static bool shareColorPanelVisible = true;

        /// <summary>
        /// With no share, both title bar fields are filled from the resource files. With a share,
        /// they point at share's own Image objects, so disposing one instance's title bar images
        /// disposes the other's too.
        /// </summary>
        public void cre_TitleBar(MyMemoryChListButtons share)
        {
            // TITLE_BAR_M_LIST_PLAIN
            if (share == null)
            {
                using (Image org_cap =                ResourceData.Load(@"\M-LIST\Image-TitleBar\TITLE_BAR_M-LIST_PLAIN_698x16R2G77.png"))
                using (var resize = ImageUtil.CreateStretchWidthImage(org_cap, 4, 458))
                {
                    TITLE_BAR_M_LIST_PLAIN_698x16R2G77 =  ResourceData.Load(@"\M-LIST\Image-TitleBar\TITLE_BAR_M-LIST_PLAIN_698x16R2G77.png");
                }
                // TITLE_BAR_M_LIST_2nd_ALL_ITEM
                using (Image org_cap =                ResourceData.Load(@"\M-LIST\Image-TitleBar\TITLE_BAR_M-LIST_2nd_ALL_ITEM_656x16R2G77.png"))
                using (var resize = ImageUtil.CreateStretchWidthImage(org_cap, 4, 458))
                {
                    TITLE_BAR_M_LIST_2nd_ALL_ITEM_656x16R2G77 = ResourceData.Load(@"\M-LIST\Image-TitleBar\TITLE_BAR_M-LIST_2nd_ALL_ITEM_656x16R2G77.png");
                }
            }
            else
            {
                TITLE_BAR_M_LIST_PLAIN_698x16R2G77 = share.TITLE_BAR_M_LIST_PLAIN_698x16R2G77;
                TITLE_BAR_M_LIST_2nd_ALL_ITEM_656x16R2G77 = share.TITLE_BAR_M_LIST_2nd_ALL_ITEM_656x16R2G77;
            }
        }

        /// <summary>
        /// share is not consulted here, so every instance gets its own button from ButtonStore
        /// rather than a shared image set.
        /// </summary>
        public void cre_Close_H14R3(MyMemoryChListButtons share)
        {
            Close_Button = ButtonStore.cre_Close_H14R3("MyMemoryChListButtons.Close_Button");
        }

        public void cre_GetData(MyMemoryChListButtons share)
        {
            GetData_Button = new Y6Button("GetData_Button");
            // For each of three states: load a background, paint the caption image at (3,3)
            // directly into that background through Graphics.FromImage, then store the same Image
            // in both the On and the Off slot, so the button looks the same whether toggled on or
            // off.
            if (share == null)
            {
                GetData_Button.ButtonImages = new Y6_Images();
                // b is not disposed because it becomes the stored state image; each later state
                // loads a fresh background into b instead of drawing on the previous one.
                Image b = ResourceData.Load(@"\M-LIST\Image-Button\BN150x30_Gr77oBk_OfNor.png");
                using (Graphics g = Graphics.FromImage(b))
                using (Image top =                    ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_M-LIST_GET-DATA_144x24B.png"))
                {
                    g.DrawImage(top, 3, 3);
                }
                GetData_Button.ButtonImages.On_Normal = b;
                GetData_Button.ButtonImages.OffNormal = b;

                b = ResourceData.Load(@"\M-LIST\Image-Button\BN150x30_Gr102oBk_OfHov.png");
                using (Graphics g = Graphics.FromImage(b))
                using (Image top =                    ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_M-LIST_GET-DATA_144x24B.png"))
                {
                    g.DrawImage(top, 3, 3);
                }
                GetData_Button.ButtonImages.On_Hover = b;
                GetData_Button.ButtonImages.OffHover = b;

                b = ResourceData.Load(@"\M-LIST\Image-Button\BN150x30_Gr51oBk_OfPrs.png");
                using (Graphics g = Graphics.FromImage(b))
                using (Image top =                    ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_M-LIST_GET-DATA_144x24B.png"))
                {
                    g.DrawImage(top, 3, 3);
                }
                GetData_Button.ButtonImages.On_Pressed = b;
                GetData_Button.ButtonImages.OffPressed = b;
            }
            else
            {
                // The whole Y6_Images object is shared by reference, so share.GetData_Button must
                // already have been created, or this throws NullReferenceException.
                GetData_Button.ButtonImages = share.GetData_Button.ButtonImages;
            }
            // In both branches OffNormal holds the background with the caption painted on it, so
            // the button takes the background's dimensions.
            GetData_Button.Size = GetData_Button.ButtonImages.OffNormal.Size;
        }

        public void cre_SendData(MyMemoryChListButtons share)
        {
            SendData_Button = new Y6Button("SendData_Button");
            // This button gets images only for the three Off slots (normal, hover, pressed), each
            // a background with the Send Data caption painted at (3,3); the On slots stay as a new
            // Y6_Images leaves them.
            if (share == null)
            {
                SendData_Button.ButtonImages = new Y6_Images();
                Image b = ResourceData.Load(@"\M-LIST\Image-Button\BN150x30_Gr77oBk_OfNor.png");
                using (Graphics g = Graphics.FromImage(b))
                using (Image top =                    ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_M-LIST_SEND-DATA_144x24B.png"))
                {
                    g.DrawImage(top, 3, 3);
                }
                SendData_Button.ButtonImages.OffNormal = b;

                b = ResourceData.Load(@"\M-LIST\Image-Button\BN150x30_Gr102oBk_OfHov.png");
                using (Graphics g = Graphics.FromImage(b))
                using (Image top =                    ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_M-LIST_SEND-DATA_144x24B.png"))
                {
                    g.DrawImage(top, 3, 3);
                }
                SendData_Button.ButtonImages.OffHover = b;

                b = ResourceData.Load(@"\M-LIST\Image-Button\BN150x30_Gr51oBk_OfPrs.png");
                using (Graphics g = Graphics.FromImage(b))
                using (Image top =                    ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_M-LIST_SEND-DATA_144x24B.png"))
                {
                    g.DrawImage(top, 3, 3);
                }
                SendData_Button.ButtonImages.OffPressed = b;
            }
            else
            {
                // Same by-reference sharing as GetData, with the same requirement that
                // share.SendData_Button already exists.
                SendData_Button.ButtonImages = share.SendData_Button.ButtonImages;
            }
            SendData_Button.Size = SendData_Button.ButtonImages.OffNormal.Size;
        }

        public void cre_Recall_Main(MyMemoryChListButtons share)
        {
            // cre_Buttons builds all eight action buttons at once and does not read share, so each
            // instance gets its own composed bitmaps.
            cre_Buttons();
        }

        public void cre_Recall_Sub(MyMemoryChListButtons share)
        {
        }

        public void cre_M_VfoMain(MyMemoryChListButtons share)
        {
        }

        public void cre_M_VfoSub(MyMemoryChListButtons share)
        {
        }

        public void cre_Main_M(MyMemoryChListButtons share)
        {
        }

        public void cre_Sub_M(MyMemoryChListButtons share)
        {
        }

        public void cre_Erase(MyMemoryChListButtons share)
        {
        }

        public void cre_Restore(MyMemoryChListButtons share)
        {
        }

        public void cre_Buttons()
        {
            // One template set: the three On slots and OffNormal all point at a single
            // normal-state image, while OffHover and OffPressed get their own backgrounds.
            // cre_Images copies every background before painting, so base_bi stays free of
            // captions and can be reused for each button.
            Y6_Images base_bi = new Y6_Images();
            base_bi.On_Normal   = base_bi.On_Hover   = base_bi.On_Pressed   = base_bi.OffNormal = ResourceData.Load(@"\Button\s88x30\BN88x30_Gr77oBk_OfNor.png");
            base_bi.OffHover    =                                             ResourceData.Load(@"\Button\s88x30\BN88x30_Gr102oBk_OfHov.png");
            base_bi.OffPressed  =                                             ResourceData.Load(@"\Button\s88x30\BN88x30_Gr51oBk_OfPrs.png");

            // For each Y6Button_VS, ButtonImages takes the first caption and ButtonImages_C1 the
            // second, and VS is set to VSize.Custom1; unlike the single-set buttons, no Size is
            // assigned to these three here.
            Recall_Main_Button = new Y6Button_VS("Recall_Main_Button");
            // The caption images are disposed when the using block ends. This is fine because
            // cre_Images has already drawn them into new bitmaps and keeps no reference to them.
            using (Image w_cap  = ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_M-LIST_RECALL-MAIN_80x18.png"))
            using (Image gr_cap = ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_M-LIST_RECALL-MAIN_80x18G128.png"))
            {
                Recall_Main_Button.ButtonImages = cre_Images(base_bi, w_cap, gr_cap);
            }
            using (Image w_cap  = ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_M-LIST_RECALL_80x18.png"))
            using (Image gr_cap = ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_M-LIST_RECALL_80x18G128.png"))
            {
                Recall_Main_Button.ButtonImages_C1 = cre_Images(base_bi, w_cap, gr_cap);
            }
            Recall_Main_Button.VS = VSize.Custom1;

            Recall_Sub_Button  = new Y6Button_VS("Recall_Sub_Button");
            using (Image w_cap  = ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_M-LIST_RECALL-SUB_80x18.png"))
            using (Image gr_cap = ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_M-LIST_RECALL-SUB_80x18G128.png"))
            {
                Recall_Sub_Button.ButtonImages = cre_Images(base_bi, w_cap, gr_cap);
            }
            // Single-set buttons take their Size from the OffNormal composite, which has the
            // template background's dimensions because new Bitmap copies it at the same size.
            Recall_Sub_Button.Size = Recall_Sub_Button.ButtonImages.OffNormal.Size;

            M_VfoMain_Button = new Y6Button_VS("M_VfoMain_Button");
            using (Image w_cap  = ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_M-LIST_M-VFO-MAIN_80x18.png"))
            using (Image gr_cap = ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_M-LIST_M-VFO-MAIN_80x18G128.png"))
            {
                M_VfoMain_Button.ButtonImages = cre_Images(base_bi, w_cap, gr_cap);
            }
            using (Image w_cap  = ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_M-LIST_M-VFO_80x18.png"))
            using (Image gr_cap = ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_M-LIST_M-VFO_80x18G128.png"))
            {
                M_VfoMain_Button.ButtonImages_C1 = cre_Images(base_bi, w_cap, gr_cap);
            }
            M_VfoMain_Button.VS = VSize.Custom1;

            M_VfoSub_Button = new Y6Button("M_VfoSub_Button");
            using (Image w_cap = ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_M-LIST_M-VFO-SUB_80x18.png"))
            using (Image gr_cap = ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_M-LIST_M-VFO-SUB_80x18G128.png"))
            {
                M_VfoSub_Button.ButtonImages = cre_Images(base_bi, w_cap, gr_cap);
            }
            M_VfoSub_Button.Size = M_VfoSub_Button.ButtonImages.OffNormal.Size;

            Main_M_Button = new Y6Button_VS("Main_M_Button");
            using (Image w_cap  = ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_M-LIST_MAIN-M_80x18.png"))
            using (Image gr_cap = ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_M-LIST_MAIN-M_80x18G128.png"))
            {
                Main_M_Button.ButtonImages = cre_Images(base_bi, w_cap, gr_cap);
            }
            using (Image w_cap  = ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_M-LIST_VFO-M_80x18.png"))
            using (Image gr_cap = ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_M-LIST_VFO-M_80x18G128.png"))
            {
                Main_M_Button.ButtonImages_C1 = cre_Images(base_bi, w_cap, gr_cap);
            }
            Main_M_Button.VS = VSize.Custom1;

            Sub_M_Button = new Y6Button("Sub_M_Button");
            using (Image w_cap = ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_M-LIST_SUB-M_80x18.png"))
            using (Image gr_cap = ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_M-LIST_SUB-M_80x18G128.png"))
            {
                Sub_M_Button.ButtonImages = cre_Images(base_bi, w_cap, gr_cap);
            }
            Sub_M_Button.Size = Sub_M_Button.ButtonImages.OffNormal.Size;

            Erase_Button = new Y6Button("Erase_Button");
            using (Image w_cap = ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_M-LIST_ERASE_80x18.png"))
            using (Image gr_cap = ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_M-LIST_ERASE_80x18G128.png"))
            {
                Erase_Button.ButtonImages = cre_Images(base_bi, w_cap, gr_cap);
            }
            Erase_Button.Size = Erase_Button.ButtonImages.OffNormal.Size;

            Restore_Button = new Y6Button("Restore_Button");
            using (Image w_cap = ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_M-LIST_RESTORE_80x18.png"))
            using (Image gr_cap = ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_M-LIST_RESTORE_80x18G128.png"))
            {
                Restore_Button.ButtonImages = cre_Images(base_bi, w_cap, gr_cap);
            }
            Restore_Button.Size = Restore_Button.ButtonImages.OffNormal.Size;

        }

        /// <summary>
        /// Copies each background with new Bitmap, so base_bi is never changed, then paints a
        /// caption at (4,6). The three Off states get w_cap over their own normal, hover and
        /// pressed backgrounds. For the On states only one bitmap is made, from On_Normal with
        /// gr_cap, and it fills On_Normal, On_Hover and On_Pressed, so an On button looks the same
        /// in every state. With base_bi from cre_Buttons, On_Normal is the normal background, so an
        /// On button shows the normal background with the gr_cap caption.
        /// </summary>
        public Y6_Images cre_Images(Y6_Images base_bi, Image w_cap, Image gr_cap)
        {
            Image img;
            Y6_Images bi = new Y6_Images();
            img = new Bitmap(base_bi.OffNormal);
            using (Graphics g = Graphics.FromImage(img))
            {
                g.DrawImage(w_cap, 4, 6);
            }
            bi.OffNormal = img;
            img = new Bitmap(base_bi.OffHover);
            using (Graphics g = Graphics.FromImage(img))
            {
                g.DrawImage(w_cap, 4, 6);
            }
            bi.OffHover = img;
            img = new Bitmap(base_bi.OffPressed);
            using (Graphics g = Graphics.FromImage(img))
            {
                g.DrawImage(w_cap, 4, 6);
            }
            bi.OffPressed = img;
            img = new Bitmap(base_bi.On_Normal);
            using (Graphics g = Graphics.FromImage(img))
            {
                g.DrawImage(gr_cap, 4, 6);
            }
            // The same Image is stored in all three On slots, so drawing on one of them later
            // would show up in all three.
            bi.On_Normal = img;
            bi.On_Hover = img;
            bi.On_Pressed = img;
            return bi;
        }
    }
}
