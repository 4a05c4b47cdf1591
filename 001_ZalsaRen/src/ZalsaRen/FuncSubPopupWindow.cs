/*
 * Builds a per-channel popup made of eight content boxes: repeater, encode/decode, receive filter,
 * tone frequency, RF power, AESS, AESSCF and group. Every box sits at (0,0) inside the window, so
 * all of them overlap in the same area. Buttons come from ButtonStore for the given channel.
 * Sliders get a background bitmap, either composed here or taken from the shared RfPowerImage
 * table. After construction, ChangeRfPow_FreqType picks one of four RF power band types, stores it
 * in _RfPower_Type and calls Change100W_200W, which uses that index to swap the slider background
 * and range. ChangeRFilLayout re-lays the filter buttons that the constructor already added to
 * RFilContent.
 */
using System.Drawing;
using System.Windows.Forms;
using NAudio.Wave;


namespace ZalsaRen {
    //----------------------------------------------------------
    // ファンクション・サブポップアップウィンドウ
    //----------------------------------------------------------
    class FuncSubPopupWindow : WellavioBasicBox {
        MyFuncSubPopupButtons FuncSubPopupButtons;
        public WellavioBasicBox RptContent;   // RPTのポップアップ
        public WellavioBasicBox EncDecContent;// EnDeCのポップアップ
        public WellavioBasicBox RFilContent; // RFilのポップアップ
        public WellavioBasicBox ToneFreqContent; // ToneFreqのポップアップ
        public WellavioBasicBox RfPowerContent; // RfPowerのポップアップ
        public WellavioBasicBox GroupContent; // Groupのポップアップ
        public WellavioBasicBox AessContent; // Aessのポップアップ
        public WellavioBasicBox AesscfContent; // Aesscfのポップアップ
        public CustomSlider ToneFreqSlider;
        public CustomSlider RfPowerSlider;
        public CustomSlider AessSlider;

        /// <summary>
        /// Band index 0 to 3 used to pick from Rf100W_Images or Rf200W_Images. It is set by
        /// ChangeRfPow_FreqType and read by Change100W_200W, and it starts at 0 to match the
        /// constructor's cur_freq_type.
        /// </summary>
        int _RfPower_Type = 0;

        //----------------------------------------------------------
        // ファンクション・サブポップアップウィンドウを作る
        //----------------------------------------------------------
        public FuncSubPopupWindow( string name, int ch, ChParam chParam ) : base( name ) {
            FuncSubPopupButtons = ButtonStore.GetFuncSubPopupButtons(ch);
            int button_space_w = 6;

            BackColor = ColorStore.DefaultBackColor;

            RptContent = new WellavioBasicBox("RptContent");
            RptContent.Location = new Point(0, 0);
            RptContent.Size = new Size(286, 40);
            RptContent.BackColor = ColorStore.DefaultBackColor;
            this.Controls.Add(RptContent);

            Point RCpoint = new Point(5, 5);

            // Repeater buttons are placed left to right in index order 2, 0, 1, starting at (5,5).
            // After each one the point moves by the button width plus 6 px; for example, a 90 px
            // button at x=5 puts the next one at x=101.
            Y6Button rpt_toggle_1 = FuncSubPopupButtons.Rpt_Buttons[2];
            rpt_toggle_1.Location = RCpoint;
            RptContent.Controls.Add(rpt_toggle_1);
            RCpoint.Offset(button_space_w + rpt_toggle_1.Width, 0);

            Y6Button rpt_shift = FuncSubPopupButtons.Rpt_Buttons[0];
            rpt_shift.Location = RCpoint;
            RptContent.Controls.Add(rpt_shift);
            RCpoint.Offset(button_space_w + rpt_shift.Width, 0);

            Y6Button rpt_toggle_2 = FuncSubPopupButtons.Rpt_Buttons[1];
            rpt_toggle_2.Location = RCpoint;
            RptContent.Controls.Add(rpt_toggle_2);
            RCpoint.Offset(button_space_w + rpt_toggle_2.Width, 0);

            //---------------
            // ENC/DEC（コンテンツ）
            //---------------
            EncDecContent = new WellavioBasicBox("EncDecContent");
            EncDecContent.Location = new Point(0, 0);
            EncDecContent.Size = new Size(286, 40);
            EncDecContent.BackColor = ColorStore.DefaultBackColor;
            this.Controls.Add(EncDecContent);

            Point ENpoint = new Point(5, 5);

            // Same left-to-right packing as the repeater row, with encode/decode buttons in index
            // order 0, 2, 1.
            Y6Button encdeg_enc = FuncSubPopupButtons.EncDec_Buttons[0];
            encdeg_enc.Location = ENpoint;
            EncDecContent.Controls.Add(encdeg_enc);
            ENpoint.Offset(button_space_w + encdeg_enc.Width, 0);

            Y6Button encdeg_dec = FuncSubPopupButtons.EncDec_Buttons[2];
            encdeg_dec.Location = ENpoint;
            EncDecContent.Controls.Add(encdeg_dec);
            ENpoint.Offset(button_space_w + encdeg_dec.Width, 0);

            Y6Button encdeg_no = FuncSubPopupButtons.EncDec_Buttons[1];
            encdeg_no.Location = ENpoint;
            EncDecContent.Controls.Add(encdeg_no);
            ENpoint.Offset(button_space_w + encdeg_no.Width, 0);

            //---------------
            // RFil（コンテンツ）
            //---------------
            RFilContent = new WellavioBasicBox("RFilContent");
            RFilContent.Location = new Point(0, 0);
            RFilContent.Size = new Size(286, 40);
            RFilContent.BackColor = ColorStore.DefaultBackColor;
            this.Controls.Add(RFilContent);

            // Maps the channel's filter layout pattern to an image index: 0 gives 0, 1 and 2 give
            // 1, 3 gives 2, and any other value gives 0. Every visible filter button gets this
            // same index.
            int layout_pattern = chParam.RfilOption.LayoutPattern;
            int layout_pattern_img_idx = 0;
            switch (layout_pattern)
            {
                case 0:
                    layout_pattern_img_idx = 0;
                    break;
                case 1:
                    layout_pattern_img_idx = 1;
                    break;
                case 2:
                    layout_pattern_img_idx = 1;
                    break;
                case 3:
                    layout_pattern_img_idx = 2;
                    break;
                default:
                    layout_pattern_img_idx = 0;
                    break;
            }


            // Every filter button is hidden and added to RFilContent first, and only the ones the
            // pattern needs are shown below. ChangeRFilLayout depends on all of them already being
            // children of RFilContent.
            for (int i = 0; i < FuncSubPopupButtons.RFil_Buttons.Length; i++)
            {
                FuncSubPopupButtons.RFil_Buttons[i].Visible = false;
                RFilContent.Controls.Add(FuncSubPopupButtons.RFil_Buttons[i]);
            }

            Point RFpoint = new Point(5, 5);

            // Button 0 appears only for patterns 1 and 3, and button 2 only for patterns 2 and 3.
            // Buttons 1, 3 and 4 always appear. Pattern 0 therefore shows three buttons, patterns
            // 1 and 2 show four, and pattern 3 shows five. ReSize runs after ImageIndex is set, so
            // the Width used for the offset matches the new image.
            if (layout_pattern == 1 || layout_pattern == 3)
            {
                Y6ImageListButton rfil_narrow_1 = FuncSubPopupButtons.RFil_Buttons[0];
                rfil_narrow_1.Location = RFpoint;
                rfil_narrow_1.ImageIndex = layout_pattern_img_idx;
                rfil_narrow_1.ReSize();
                RFpoint.Offset(button_space_w + rfil_narrow_1.Width, 0);
                rfil_narrow_1.Visible = true;
            }

            Y6ImageListButton btnsharp = FuncSubPopupButtons.RFil_Buttons[1];
            btnsharp.Location = RFpoint;
            btnsharp.ImageIndex = layout_pattern_img_idx;
            btnsharp.ReSize();
            RFpoint.Offset(button_space_w + btnsharp.Width, 0);
            btnsharp.Visible = true;

            if (layout_pattern == 2 || layout_pattern == 3)
            {
                Y6ImageListButton btnnarrow_3 = FuncSubPopupButtons.RFil_Buttons[2];
                btnnarrow_3.Location = RFpoint;
                btnnarrow_3.ImageIndex = layout_pattern_img_idx;
                btnnarrow_3.ReSize();
                RFpoint.Offset(button_space_w + btnnarrow_3.Width, 0);
                btnnarrow_3.Visible = true;
            }

            Y6ImageListButton btnnarrow_2 = FuncSubPopupButtons.RFil_Buttons[3];
            btnnarrow_2.Location = RFpoint;
            btnnarrow_2.ImageIndex = layout_pattern_img_idx;
            btnnarrow_2.ReSize();
            RFpoint.Offset(button_space_w + btnnarrow_2.Width, 0);
            btnnarrow_2.Visible = true;

            Y6ImageListButton btnnarrow_1 = FuncSubPopupButtons.RFil_Buttons[4];
            btnnarrow_1.Location = RFpoint;
            btnnarrow_1.ImageIndex = layout_pattern_img_idx;
            btnnarrow_1.ReSize();
            RFpoint.Offset(button_space_w + btnnarrow_1.Width, 0);
            btnnarrow_1.Visible = true;

            //---------------
            // Tone Fig/CDCSS Fig（コンテンツ）
            //---------------
            ToneFreqContent = new WellavioBasicBox("ToneFreqContent");
            ToneFreqContent.Location = new Point(0, 0);
            ToneFreqContent.Size = new Size(286, 42);
            ToneFreqContent.BackColor = ColorStore.DefaultBackColor;
            this.Controls.Add(ToneFreqContent);

            // The background bitmap matches the content size (286x42), is cleared to the default
            // colour, and has the scale image drawn at y=27 under the slider. Only the loaded
            // scale image and the Graphics are disposed. TFImage itself stays alive as the
            // slider's BackImage.
            Image TFImage = new Bitmap(ToneFreqContent.Width, ToneFreqContent.Height);
            using (Image TONE_FREQ = ResourceData.Load("\\FUNC_SUB\\Text\\Memori_T_FREQ_277x14.png"))
            using (Graphics TFgr = Graphics.FromImage(TFImage))
            {
                TFgr.Clear(ColorStore.DefaultBackColor);
                TFgr.DrawImage(TONE_FREQ, new Point(0, 27));
            }

            ToneFreqSlider = new CustomSlider("ToneFreqSlider", 262);
            ToneFreqSlider.BackImage = TFImage;
            ToneFreqSlider.SliderLocation = new Point(8, 6);
            ToneFreqSlider.Size = ToneFreqContent.Size;
            // The slider's range is 0 to 49 and it starts at 0. DoDraw comes after all properties
            // are set so the first render uses them.
            ToneFreqSlider.MaxValue = 49;
            ToneFreqSlider.Current = 0;
            ToneFreqSlider.DoDraw();
            ToneFreqContent.Controls.Add(ToneFreqSlider);

            //---------------
            // RF Power（コンテンツ）
            //---------------
            RfPowerContent = new WellavioBasicBox("RfPowerContent");
            RfPowerContent.Location = new Point(0, 0);
            RfPowerContent.Size = new Size(286, 40);
            RfPowerContent.BackColor = ColorStore.DefaultBackColor;
            this.Controls.Add(RfPowerContent);

            // The initial RF power setup uses the 100W values (x 40, image max 95) and band 0.
            // Change100W_200W repeats these numbers for its 100W case, so a change here should be
            // mirrored there. The 206 passed to the CustomSlider constructor is set only here.
            int cur_freq_type =0;
            int slider_x_100w = 40;
            int slider_max_100w = 206;
            int slider_max_100w_img_x = 95;

            int slider_x = slider_x_100w;
            int slider_max = slider_max_100w;
            int slider_max_img = slider_max_100w_img_x;

            RfPowerImage rfp_image = RfPowerImage.GetTable();
            Image rfp_image_bg = rfp_image.Rf100W_Images[cur_freq_type];
            RfPowerSlider = new CustomSlider("RfPowerSlider", slider_max);
            RfPowerSlider.BackImage = rfp_image_bg;
            RfPowerSlider.SliderLocation = new Point(slider_x, 4);
            RfPowerSlider.Size = RfPowerContent.Size;
            RfPowerSlider.MaxValue = slider_max_img;
            RfPowerSlider.Current = 0;
            RfPowerSlider.DoDraw();
            RfPowerContent.Controls.Add(RfPowerSlider);

            //---------------
            // AESS（コンテンツ）
            //---------------
            AessContent = new WellavioBasicBox("AessContent");
            AessContent.Location = new Point(0, 0);
            AessContent.Size = new Size(286, 42);
            AessContent.BackColor = ColorStore.DefaultBackColor;
            this.Controls.Add(AessContent);

            // Same composition as the tone slider: scale image at (38,26) on a 286x42 bitmap,
            // slider at x=34, range 0 to 20.
            Image Aess_Image = new Bitmap(AessContent.Width, AessContent.Height);
            using (Image aess_ratio_bg = ResourceData.Load("\\FUNC_SUB\\Text\\Memori_AESS_RATIO_214x14.png"))
            using (Graphics Aess_Gr = Graphics.FromImage(Aess_Image))
            {
                Aess_Gr.Clear(ColorStore.DefaultBackColor);
                Aess_Gr.DrawImage(aess_ratio_bg, new Point(38, 26));
            }

            AessSlider = new CustomSlider("AessSlider", 216);
            AessSlider.BackImage = Aess_Image;
            AessSlider.SliderLocation = new Point(34, 6);
            AessSlider.Size = AessContent.Size;
            AessSlider.MaxValue = 20;
            AessSlider.Current = 0;
            AessSlider.DoDraw();
            AessContent.Controls.Add(AessSlider);


            //---------------
            // AESSCF（コンテンツ）
            //---------------
            AesscfContent = new WellavioBasicBox("AesscfContent");
            AesscfContent.Location = new Point(0, 0);
            AesscfContent.Size = new Size(190, 38);
            AesscfContent.BackColor = ColorStore.DefaultBackColor;
            this.Controls.Add(AesscfContent);

            // The AESSCF and group boxes each hold two buttons, at x=4 and x=98.
            FuncSubPopupButtons.Aesscf_Buttons[0].Location = new Point(4, 4);
            AesscfContent.Controls.Add(FuncSubPopupButtons.Aesscf_Buttons[0]);
            FuncSubPopupButtons.Aesscf_Buttons[1].Location = new Point(98, 4);
            AesscfContent.Controls.Add(FuncSubPopupButtons.Aesscf_Buttons[1]);


            GroupContent = new WellavioBasicBox("GroupContent");
            GroupContent.Location = new Point(0, 0);
            GroupContent.Size = new Size(192, 44);
            GroupContent.BackColor = ColorStore.DefaultBackColor;
            this.Controls.Add(GroupContent);

            FuncSubPopupButtons.Group_Buttons[0].Location = new Point(4, 6);
            GroupContent.Controls.Add(FuncSubPopupButtons.Group_Buttons[0]);
            FuncSubPopupButtons.Group_Buttons[1].Location = new Point(98, 6);
            GroupContent.Controls.Add(FuncSubPopupButtons.Group_Buttons[1]);


            // これがないとコンテンツの追加ができない
            this.MaximumSize = new Size(284, 64);
            this.Size  = this.MaximumSize;
        }

        //---------------
        // RfPower周波数帯タイプの変更
        //---------------
        public void ChangeRfPow_FreqType(bool is200W, bool isAm, int freq) {
            if( isAm ) {
                if( _RfPower_Type != 3 ) {
                    _RfPower_Type = 3;
                    Change100W_200W( is200W );
                }
            }
            else if( freq >= 70000000 ) {
                if( _RfPower_Type != 2 ) {
                    _RfPower_Type = 2;
                    Change100W_200W( is200W );
                }
            }
            else if( freq >= 48000000 ) {
                if( _RfPower_Type != 1 ) {
                    _RfPower_Type = 1;
                    Change100W_200W( is200W );
                }
            }
            else {
                _RfPower_Type = 0;
                Change100W_200W( is200W );
            }
        }

        //---------------
        // RfPower 100W⇔200W タイプの変更
        //---------------
        public void Change100W_200W( bool is200W ) {
            int slider_x_100w = 40;
            int slider_max_100w_img_x = 95;

            int slider_x_200w = 36;
            int slider_max_200w_img_x = 195;

            int slider_x = slider_x_100w;
            int slider_max_img = slider_max_100w_img_x;

            RfPowerImage rfp_image = RfPowerImage.GetTable();

            Image rfp_image_bg = rfp_image.Rf100W_Images[_RfPower_Type];
            if( is200W ) {
                slider_x = slider_x_200w;
                slider_max_img = slider_max_200w_img_x;
                rfp_image_bg = rfp_image.Rf200W_Images[_RfPower_Type];
            }

            RfPowerSlider.BackImage = rfp_image_bg;
            RfPowerSlider.SliderLocation = new Point(slider_x, 4);
            RfPowerSlider.Size = RfPowerContent.Size;
            RfPowerSlider.MaxValue = slider_max_img;
            // Clamps the current value when the range shrinks. For example, switching from 200W at
            // 150 to 100W leaves it at 95. Switching up leaves Current as it is.
            if (RfPowerSlider.Current > RfPowerSlider.MaxValue) {
                RfPowerSlider.Current = RfPowerSlider.MaxValue;
            }
            RfPowerSlider.DoDraw();

        }

        //---------------
        // R-Filレイアウト（スイッチ幅）の変更
        //---------------
        public void ChangeRFilLayout(int mode_idx) {
            int button_space_w = 6;

            int layout_pattern_img_idx = 0;

            switch( mode_idx )
            {
                case 0:
                    layout_pattern_img_idx = 0;
                    break;
                case 1:
                    layout_pattern_img_idx = 1;
                    break;
                case 2:
                    layout_pattern_img_idx = 1;
                    break;
                case 3:
                    layout_pattern_img_idx = 2;
                    break;
                case 4:
                    layout_pattern_img_idx = 0;
                    break;
                case 5:
                    layout_pattern_img_idx = 0;
                    break;
                case 6:
                    layout_pattern_img_idx = 0;
                    break;
                case 7:
                    layout_pattern_img_idx = 1;
                    break;
                default:
                    layout_pattern_img_idx = 0;
                    break;
            }


            // Hiding every button first keeps buttons from an earlier layout from staying visible
            // at stale positions.
            for (int i = 0; i < FuncSubPopupButtons.RFil_Buttons.Length; i++)
            {
                FuncSubPopupButtons.RFil_Buttons[i].Visible = false;
            }


            // Packing restarts at (5,5) and moves right by width plus 6 px after each shown
            // button, as in the constructor.
            Point RFpoint = new Point(5, 5);

            if (mode_idx == 1 || mode_idx == 3 || mode_idx == 5 || mode_idx == 7) {
                Y6ImageListButton btnnarrow_0 = FuncSubPopupButtons.RFil_Buttons[0];
                btnnarrow_0.Location = RFpoint;
                btnnarrow_0.ImageIndex = layout_pattern_img_idx;
                btnnarrow_0.ReSize();
                RFpoint.Offset(button_space_w + btnnarrow_0.Width, 0);
                btnnarrow_0.Visible = true;
            }

            if ((mode_idx == 0) || (mode_idx == 1) || (mode_idx == 2) || (mode_idx == 3) || 
                (mode_idx == 6) || (mode_idx == 7) )
            {
                Y6ImageListButton btnsharp = FuncSubPopupButtons.RFil_Buttons[1];
                btnsharp.Location = RFpoint;
                btnsharp.ImageIndex = layout_pattern_img_idx;
                btnsharp.ReSize();
                RFpoint.Offset(button_space_w + btnsharp.Width, 0);
                btnsharp.Visible = true;
            }

            if (mode_idx == 2 || mode_idx == 3)
            {
                Y6ImageListButton btnnarrow_3 = FuncSubPopupButtons.RFil_Buttons[2];
                btnnarrow_3.Location = RFpoint;
                btnnarrow_3.ImageIndex = layout_pattern_img_idx;
                btnnarrow_3.ReSize();
                RFpoint.Offset(button_space_w + btnnarrow_3.Width, 0);
                btnnarrow_3.Visible = true;
            }

            Y6ImageListButton btnnarrow_2 = FuncSubPopupButtons.RFil_Buttons[3];
            btnnarrow_2.Location = RFpoint;
            btnnarrow_2.ImageIndex = layout_pattern_img_idx;
            btnnarrow_2.ReSize();
            RFpoint.Offset(button_space_w + btnnarrow_2.Width, 0);
            btnnarrow_2.Visible = true;

            Y6ImageListButton btnnarrow_1 = FuncSubPopupButtons.RFil_Buttons[4];
            btnnarrow_1.Location = RFpoint;
            btnnarrow_1.ImageIndex = layout_pattern_img_idx;
            btnnarrow_1.ReSize();
            RFpoint.Offset(button_space_w + btnnarrow_1.Width, 0);
            btnnarrow_1.Visible = true;

        }

    }


}
