/*
 * Draws a filter-passband diagram into a bitmap and lets the mouse adjust one filter control at a
 * time. Radio values arrive through the cat_ methods, which pass them to the ShapeLayout2 and
 * DspFilFreq that both objects hold. ShapeLayout2 turns the DspFilFreq ranges into pixel
 * positions, and buildImage paints them, with Mode and IsTxLayout deciding which parts appear.
 * Mouse wheel and left clicks change the layout value named by whichever *_act flag is set, then
 * report the new value through the matching Move*Event callback. The cat_ setters never repaint,
 * so DoDraw must be called to replace the background image.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ZalsaRen
{
    class FilterShapeArea2 : LayerBox
    {

        /// <summary>
        /// Callbacks raised after a wheel or click change. Each gets the layout's value after
        /// clamping, and a null callback is skipped.
        /// </summary>
        public Action<int> MoveWidthEvent;
        public Action<int> MoveShiftEvent;
        public Action<int> MoveNotchEvent;
        public Action<int> MoveContEvent;
        public Action<int> MoveApfEvent;

        /// <summary>
        /// Last value given to Mode. IsTxLayout reads it to choose which parts to hide.
        /// </summary>
        private int _layoutMode;

        FilterShapes Shapes;
        ShapeLayout2 layout;
        DspFilFreq dspFilFreq;
        RadioType radiotype;


        /// <summary>
        /// Visibility of the four drawing groups. IsTxLayout resets all four to true and then
        /// clears some of them according to the mode.
        /// </summary>
        bool Outline_Visible = true;
        bool Bar_Visible = true;
        bool Label_Visible = true;
        bool More_Visible = true;
        bool _IsAH076H = true;

        /// <summary>
        /// Which control the mouse edits. The public setters keep at most one of these true.
        /// </summary>
        bool _SHIFT_act;
        bool _WIDTH_act;
        bool _NOTCH_act;
        bool _CONT_act;
        bool _APF_act;

        /// <summary>
        /// Set by the owner and read by buildImage. CONT_up chooses the upward contour image
        /// instead of the normal one.
        /// </summary>
        public bool NOTCH_visible;
        public bool CONT_visible;
        public bool CONT_up;

        /// <summary>
        /// _APF_enable is set only by Mode 2 or 3. The APF marker is drawn only when both
        /// _APF_enable and _APF_visible are true.
        /// </summary>
        bool _APF_enable;
        bool _APF_visible;
        bool _isTxLayout;
        public FreqRange GetNarrowBar() { return dspFilFreq.get_narrow_bar(); }

        // コンストラクタ
        public FilterShapeArea2(string name)
            : base(name , 1)
        {
            Shapes = new FilterShapes();
            Shapes.cre_static();
            Shapes.Small = SmallShape;

            dspFilFreq = new DspFilFreq();
            // The layout gets the same FilterShapes and DspFilFreq objects, so width, shift and RF
            // filter values written by the layout and the cat_ parameters set here end up in one
            // DspFilFreq.
            layout = new ShapeLayout2(Shapes , dspFilFreq);

            // Mode runs before SetRadioType can be called, so it uses radiotype's default value.
            // Mode must be set again after SetRadioType for the radio-specific caption table to
            // apply.
            Mode = 0;
            IsTxLayout = false;

        }
        /// <summary>
        /// Only stores the type; nothing is recomputed until Mode is set again.
        /// </summary>
        public void SetRadioType(RadioType rt)
        {
            radiotype = rt;

        }


        public bool SmallShape
        {
            get { return Shapes.Small; }
            set { Shapes.Small = value; }
        }


        /// <summary>
        /// Chooses the width caption table and APF availability for a mode number, re-applies the
        /// TX/RX visibility, and passes the mode and radio type to DspFilFreq. Modes 4–7, 10 and 11
        /// get no width caption. Modes 2, 3, 8, 9, 12, 13 and 14 use the 50–4000 table for FT710
        /// and the 50–3000 table otherwise. Modes 0 and 1 use 300–4000. Any other number leaves the
        /// caption table as it was.
        /// </summary>
        public int Mode
        {
            set
            {
                _APF_enable = false;
                switch (value)
                {

                    case 0:
                    case 1:
                        layout.WidthCaptionTable2 =
                                Shapes.WIDTH_300_4000_CAP_List2;
                        break;

                    case 2:
                    case 3:
                        _APF_enable = true;

                        if ( radiotype == RadioType.FT710 )
                        {
                            layout.WidthCaptionTable2 = Shapes.WIDTH_50_4000_CAP_List2;
                        }
                        else
                        {
                            layout.WidthCaptionTable2 = Shapes.WIDTH_50_3000_CAP_List2;

                        }
                        
                        break;

                    case 8:
                    case 9:
                        if (radiotype == RadioType.FT710)
                        {
                            layout.WidthCaptionTable2 = Shapes.WIDTH_50_4000_CAP_List2;
                        }
                        else
                        {
                            layout.WidthCaptionTable2 = Shapes.WIDTH_50_3000_CAP_List2;

                        }
                        break;

                    case 12:
                    case 13:
                        if (radiotype == RadioType.FT710)
                        {
                            layout.WidthCaptionTable2 = Shapes.WIDTH_50_4000_CAP_List2;
                        }
                        else
                        {
                            layout.WidthCaptionTable2 = Shapes.WIDTH_50_3000_CAP_List2;

                        }
                        break;

                    case 14:
                        if (radiotype == RadioType.FT710)
                        {
                            layout.WidthCaptionTable2 = Shapes.WIDTH_50_4000_CAP_List2;
                        }
                        else
                        {
                            layout.WidthCaptionTable2 = Shapes.WIDTH_50_3000_CAP_List2;

                        }
                        break;

                    case 4:
                    case 5:
                    case 6:
                    case 7:
                    case 10:
                    case 11:

                        layout.WidthCaptionTable2 = null;
                        break;
                }
                // Stored before IsTxLayout is re-applied, because that switch reads _layoutMode.
                _layoutMode = value;
                IsTxLayout = _isTxLayout;
                dspFilFreq.Set_mod_mode( _layoutMode );

                dspFilFreq.Set_radiotype(radiotype);


            }
        }


        void clear_act()
        {
            _SHIFT_act = _WIDTH_act = _NOTCH_act = _CONT_act = _APF_act = false;
        }
        /// <summary>
        /// Setting true clears all five flags first, so only this one stays active; setting false
        /// clears only this flag. The other four act properties follow the same rule.
        /// </summary>
        public bool SHIFT_act
        {
            get { return _SHIFT_act; }
            set
            {
                if (value)
                    clear_act();
                _SHIFT_act = value;
            }
        }
        public bool WIDTH_act
        {
            get { return _WIDTH_act; }
            set
            {
                if (value)
                    clear_act();
                _WIDTH_act = value;
            }
        }
        public bool NOTCH_act
        {
            get { return _NOTCH_act; }
            set
            {
                if (value)
                    clear_act();
                _NOTCH_act = value;
            }
        }
        public bool CONT_act
        {
            get { return _CONT_act; }
            set
            {
                if (value)
                    clear_act();
                _CONT_act = value;
            }
        }
        public bool APF_act
        {
            get { return _APF_act; }
            set
            {
                if (value)
                    clear_act();
                _APF_act = value;
            }
        }

        /// <summary>
        /// Bar_Visible is not included here. In an RX layout for modes 4–7, 10 and 11, only the bar
        /// section runs.
        /// </summary>
        bool Basic_visible
        {
            get { return Outline_Visible | Label_Visible | More_Visible; }
        }

        public bool APF_visible
        {
            get { return _APF_visible; }
            set { _APF_visible = value; }
        }

        /// <summary>
        /// Recomputes the visibility flags from the current mode. TX shows only the outline, and
        /// drops even that for modes 2, 3, 6, 7, 10, 11, 12 and 13. RX shows everything except in
        /// modes 4–7, 10 and 11, where only the bar remains. Example: TX in mode 3 clears all four
        /// flags, so buildImage returns a blank bitmap.
        /// </summary>
        public bool IsTxLayout
        {
            get { return _isTxLayout; }
            set
            {
                _isTxLayout = value;
                // Reset first so that parts hidden for a previous mode or direction do not carry
                // over.
                Outline_Visible = Bar_Visible = Label_Visible = More_Visible = true;
                if (value)
                {
                    Bar_Visible = Label_Visible = More_Visible = false;
                    switch (_layoutMode)
                    {
                        case 0:
                        case 1:
                        case 4:
                        case 5:
                        case 8:
                        case 9:
                        case 14:
                            break;

                        case 2:
                        case 3:
                            Outline_Visible = false;
                            break;

                        case 12:
                        case 13:
                            Outline_Visible = false;
                            break;

                        case 6:
                        case 7:
                        case 10:
                        case 11:
                            Outline_Visible = false;
                            break;
                    }
                }
                else {

                    switch (_layoutMode)
                    {
                        case 4:
                        case 5:
                        case 6:
                        case 7:
                        case 10:
                        case 11:
                            Outline_Visible = false;
                            Label_Visible = false;
                            More_Visible = false;
                            break;
                    }

                }
            }
        }


        /// <summary>
        /// Builds a new bitmap at the control's current size on every call. layout.recalc first
        /// computes points for either the TX band-pass range or the RX passband. The outline,
        /// labels, markers and bar are then painted in that order, each guarded by its own
        /// visibility flag.
        /// </summary>
        Image buildImage()
        {

            Bitmap bmp = new Bitmap(Width, Height);
            layout.recalc(_isTxLayout);

            // The clip area leaves out the leftmost and rightmost pixel columns.
            Rectangle img_rect = new Rectangle(1, 0, Width - 2, Height);
            if (Basic_visible)
            {
                // 中身全部


                if (Outline_Visible)
                {
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        using (Pen MyPen = new Pen(ColorStore.ShapeRed)) {

                            g.SetClip(img_rect); // Graphics画像のCliping Area を全体とする。
                            g.DrawLine( MyPen ,layout.Ceil1,layout.Ceil2);
                            g.DrawLine(MyPen, layout.FloorL1, layout.FloorL2);
                            g.DrawLine(MyPen, layout.FloorR1, layout.FloorR2);

                            g.DrawImage(Shapes.Rise_Red, layout.RisePt);
                            g.DrawImage(Shapes.Fall_Red, layout.FallPt);
                        }
                    }
                }

                // SHIFT, WIDTH
                if (Label_Visible)
                {
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        // SHIFT_Cap_index is kept between 0 and 120 by the layout's SHIFT setter,
                        // one caption image per 20 units of shift.
                        int i = layout.SHIFT_Cap_index;
                        g.DrawImage(Shapes.SHIFT_CAP_List[i], new Point(4, 1));

                        // WIDTH_Caption stays null until refreshPositions finds a caption table,
                        // and it is drawn 12 px above the bottom edge.
                        if (layout.WIDTH_Caption != null)
                            g.DrawImage(layout.WIDTH_Caption, new Point(4, Height - 12));
                    }
                }
                // NOTCH, CONT, APF
                if (More_Visible)
                {
                    // Mask
                    if (NOTCH_visible) HookImage.EraseRect(bmp, layout.rect_NOTCH.Location, (Bitmap)Shapes.NOTCH_Mask);
                    if (CONT_visible) HookImage.EraseRect(bmp, layout.rect_CONT.Location, (Bitmap)Shapes.CONT_Mask);

                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        g.SetClip(img_rect);
                        if (NOTCH_visible)
                            g.DrawImage(Shapes.NOTCH_Red, layout.rect_NOTCH.Location);

                        // Only modes 2 and 3 set _APF_enable, so APF_visible on its own does not
                        // show the marker.
                        if (_APF_enable && _APF_visible)
                        {
                            g.DrawImage(Shapes.APF_Red, layout.rect_APF);
                        }

                        if (CONT_visible)
                        {
                            if (CONT_up)
                                g.DrawImage(Shapes.CONT_up_Blue, layout.rect_CONT.Location);
                            else
                                g.DrawImage(Shapes.CONT_Blue, layout.rect_CONT.Location);
                        }
                    }
                }
            }

            // Bar_Visible is false in every TX layout, so the bar can appear only for RX.
            if (Bar_Visible)
            {
                // 水色バー（FT-710で非表示だった）
                if (radiotype != RadioType.FT710)
                {

                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        using (Brush b = new SolidBrush(ColorStore.BarBlue1)) {
                        
                            g.SetClip(img_rect);
                            g.FillRectangle(b, layout.RFilRct);
                        }
                    }
                }
            }


            return bmp;
        }

        public void cat_SHIFT(int shift)
        {
            // The layout setter clamps the value and recalculates DspFilFreq, but nothing is
            // redrawn here.
            layout.SHIFT = shift;
        }

        public void cat_WIDTH(int index_1orig, bool isdef)
        {
            // WIDTH_default must be set first, because the WIDTH setter calls refreshPositions,
            // which chooses the caption list by WIDTH_default.
            layout.WIDTH_default = isdef;
            layout.WIDTH = index_1orig;
        }

        public void cat_RFIL(int index_1orig)
        {
            // The layout ignores values outside 1–5.
            layout.cat_RFIL(index_1orig);
        }

        public void cat_NOTCH(int value)
        {
            // NOTCH and CONT move only the marker offset; they do not touch DspFilFreq.
            layout.NOTCH = value;
        }

        public void cat_CONT(int value)
        {
            layout.CONT = value;
        }
        public void cat_APF(int value)
        {
            layout.APF = value;
        }

        public void cat_CW_PITCH(int value)
        {
            // Each of these methods stores one DspFilFreq parameter and then calls
            // refreshPositions. That pushes width, shift and RF filter again and recalculates the
            // ranges with the new parameter. DoDraw is still needed to show the result.
            dspFilFreq.cwpitch = value;
            layout.refreshPositions();
        }
        public void cat_PSK_TONE(int value)
        {
            dspFilFreq.psk_tone = value;
            layout.refreshPositions();
        }
        public void cat_DATA_SHIFT(int value)
        {
            dspFilFreq.data_shift = value;
            layout.refreshPositions();
        }
        public void cat_RTTY_MARK(int value)
        {
            dspFilFreq.rtty_mark = value;
            layout.refreshPositions();
        }
        public void cat_RTTY_SHIFT(int value)
        {
            dspFilFreq.rtty_shift = value;
            layout.refreshPositions();
        }
        public void cat_TXBPF_SSB(int value)
        {
            dspFilFreq.txbpf_ssb_index = value;
            layout.refreshPositions();
        }
        public void cat_TXBPF_AM(int value)
        {
            dspFilFreq.txbpf_am_index = value;
            layout.refreshPositions();
        }
        public void cat_TXBPF_PSK_DATA(int value)
        {
            dspFilFreq.txbpf_psk_data_index = value;
            layout.refreshPositions();
        }

        public void LayoutRefresh()
        {
            layout.refreshPositions();
        }

        public int NOTCH { get { return layout.NOTCH; } }
        public int CONT { get { return layout.CONT; } }
        public int APF { get { return layout.APF; } }


        public bool IsAH076H
        {
            get 
            {
                return _IsAH076H; 
            }
            set
            {
                _IsAH076H = value;
                // Forwarded to DspFilFreq and followed by refreshPositions, so the ranges reflect
                // the new setting.
                dspFilFreq.IsAH076H = value;
                layout.refreshPositions();
            }
        }

        // この下がイベント関数
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            // A negative Delta gives one step down; any other value, including zero, gives one
            // step up, however far the wheel turned. Example: Delta -240 gives step -1.
            int step = 1;
            if (e.Delta < 0)
                step = -1;

            // Only the first true act flag is handled, and the setters keep just one true. The
            // callback receives the clamped value, so a shift already at 1200 reports 1200 again.
            if (SHIFT_act)
            {
                layout.move_SHIFT(step);
                if (MoveShiftEvent != null) MoveShiftEvent(layout.SHIFT);
            }
            else if (WIDTH_act)
            {
                layout.move_WIDTH(step);
                if (MoveWidthEvent != null) MoveWidthEvent(layout.WIDTH);
            }
            else if (NOTCH_act)
            {
                layout.move_NOTCH(step);
                if (MoveNotchEvent != null) MoveNotchEvent(layout.NOTCH);
            }
            else if (CONT_act)
            {
                layout.move_CONT(step);
                if (MoveContEvent != null) MoveContEvent(layout.CONT);
            }
            else if (APF_act)
            {
                layout.move_APF(step);
                if (MoveApfEvent != null) MoveApfEvent(layout.APF);
            }
            // Redraws even when no control is active.
            DoDraw();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Only the left button changes a value.
            if (e.Button != MouseButtons.Left)
                return;

            // Each branch converts the click X into a value, stores it through the clamping setter
            // and reports the stored value, so a click beyond the range reports the limit. With no
            // act flag set, the click plays the error beep instead.
            if (SHIFT_act)
            {
                int NSV = layout.PointToSHIFT(e.Location);
                layout.SHIFT = NSV;
                if (MoveShiftEvent != null) MoveShiftEvent(layout.SHIFT);
                BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);

            }
            else if (WIDTH_act)
            {
                int NW = layout.PointToWidth(e.Location);
                // A width is reported, redrawn and beeped only when the click chooses a different
                // width; an unchanged width makes no sound.
                if (layout.WIDTH != NW)
                {
                    layout.WIDTH = NW;

                    if (MoveWidthEvent != null) MoveWidthEvent(layout.WIDTH);
                    DoDraw();
                    BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
                }
            }
            else if (NOTCH_act)
            {
                int NNT = layout.PointToNOTCH(e.Location);
                layout.NOTCH = NNT;

                if (MoveNotchEvent != null) MoveNotchEvent(layout.NOTCH);
                BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);

            }
            else if (CONT_act)
            {
                int NCT = layout.PointToCONT(e.Location);
                layout.CONT = NCT;

                if (MoveContEvent != null) MoveContEvent(layout.CONT);
                BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
            }
            else if (APF_act)
            {
                int NAPF = layout.PointToAPF(e.Location);
                layout.APF = NAPF;

                if (MoveApfEvent != null) MoveApfEvent(layout.APF);
                BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
            }
            else
                BeepPlayer.Instance.PlaySoundAsync(Beep.Error);

            // Runs for every left click, so a width change is drawn twice.
            DoDraw();
        }


        public void DoDraw()
        {
            // Replaces the LayerBox background with a newly built bitmap.
            NewBackgroundImage = buildImage();
        }
        protected override void OnClientSizeChanged(EventArgs e)
        {
            // Rebuilds the bitmap so it matches the new client size.
            DoDraw();
        }

    }

}
