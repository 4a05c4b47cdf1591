/*
 * Keeps the values of the shift, width, RF filter, notch, contour and APF controls and turns them
 * into pixel geometry for drawing. Setters clamp their input. refreshPositions writes width, shift
 * and RF filter index into a DspFilFreq shared with the caller, recalculates its ranges, and
 * chooses the width caption. recalc reads the ranges produced by the last refreshPositions to
 * place the outline, bar and marker rectangles. The PointTo methods map a mouse X back to a
 * control value without storing it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ZalsaRen
{
    class ShapeLayout2
    {
        private FilterShapes Shapes;
        private DspFilFreq ref_dspFilFreq;

        public List<Image>[] WidthCaptionTable2;

        // : Consts
        private const int MIN_X = 1;
        /// <summary>
        /// The drawing area spans x 1 to 394. Marker X positions are offsets added to the *_MIN_X
        /// values.
        /// </summary>
        private const int MAX_X = 394;
        private const int NOTCH_MIN_X = MIN_X + 98;
        private const int CONT_MIN_X = MIN_X + 94;
        private const int CONT_MAX_X = 254;
        private const int APF_MIN_X = MIN_X + 120;
        private const int APF_MAX_X = 146;

        /// <summary>
        /// Used both as the shift change per wheel step and as the value per pixel when a click is
        /// converted.
        /// </summary>
        private const int SHIFT_PIX_PAR_VALUE = 20;
        private const int SHIFT_VALUE_MIN = -1200;
        private const int SHIFT_VALUE_MAX = +1200;


        // SHIFT
        private int SHIFT_value = 0;
        public int SHIFT_Cap_index;


        // WIDTH
        private const int WIDTH_VALUE_MIN = 1;
        private const int WIDTH_VALUE_MAX = 23;
        /// <summary>
        /// Zero-based; the public WIDTH is this value plus one.
        /// </summary>
        private int WIDTH_index = 0;
        public Image WIDTH_Caption;

        // RFIL
        private int RFIL_index = 1;
        private const int RFIL_VALUE_MIN = 1;
        private const int RFIL_VALUE_MAX = 5;
        private const int BLUE_12KHZ_WIDTH = 394;
        /// <summary>
        /// True only for RF filter index 4 (value 5), which draws the bar across the full width.
        /// </summary>
        private bool BLUE_full;

        // NOTCH
        private int NOTCH_value = 1;
        /// <summary>
        /// Pixel offset from NOTCH_MIN_X, computed as (value - 1) / 2.
        /// </summary>
        private int NOTCH_pos = 80;

        // CONT
        private int CONT_value = 1;
        /// <summary>
        /// Pixel offset from CONT_MIN_X.
        /// </summary>
        private int CONT_pos = 300;

        // APF
        private int APF_index;          // Cursorの位置に対応する
        private int APF_value;          // 値

        public bool WIDTH_default = true;


        // Layout変更出力
        public Rectangle rect_NOTCH;
        public Rectangle rect_CONT;
        public Rectangle rect_APF;

        public Point Ceil1;
        public Point Ceil2;
        public Point FloorL1;
        public Point FloorL2;
        public Point FloorR1;
        public Point FloorR2;
        public Point RisePt;
        public Point FallPt;
        public Rectangle RFilRct;   // 水色


        // :Ctors
        public ShapeLayout2(FilterShapes sh, DspFilFreq dspFilFreq)
        {
            Shapes = sh;
            ref_dspFilFreq = dspFilFreq;

        }


        /// <summary>
        /// MemberwiseClone copies fields one level deep. The copy shares the same FilterShapes,
        /// DspFilFreq and caption table, so refreshPositions on the copy changes the shared
        /// DspFilFreq.
        /// </summary>
        public ShapeLayout2 CloneLayout()
        {
            ShapeLayout2 layout = (ShapeLayout2)this.MemberwiseClone();

            return layout;
        }

        // :SHIFT
        public int SHIFT { // VALUE
            get { return SHIFT_value; }
            set {
                if (value < SHIFT_VALUE_MIN)
                    SHIFT_value = SHIFT_VALUE_MIN;
                else if (SHIFT_VALUE_MAX < value)
                    SHIFT_value = SHIFT_VALUE_MAX;
                else SHIFT_value = value;
                refreshPositions();

                // Integer division: shift -1190 gives 10 / 20 = 0, shift 0 gives 60, and shift
                // 1200 gives 120.
                SHIFT_Cap_index = (SHIFT_value - SHIFT_VALUE_MIN) / SHIFT_PIX_PAR_VALUE;
            }
        }

        public void move_SHIFT(int step)
        {
            // One step moves 20. The setter clamps, so a step up from 1190 gives 1200.
            int NSV = SHIFT_value + (step * SHIFT_PIX_PAR_VALUE);
            SHIFT = NSV;
        }


        /// <summary>
        /// Each pixel between the click and the passband centre counts as 20, added to the current
        /// shift. Example: shift 100 and a click 5 px right of centre give 200. The result is
        /// clamped to ±1200.
        /// </summary>
        public int PointToSHIFT(Point location) {

            int center = FilterAreaConst.freq2pt_x(ref_dspFilFreq.Range1.center);

            int dfp = location.X - center;
            int dft = SHIFT_value + (dfp * SHIFT_PIX_PAR_VALUE);

            // 丸め込みは無い見たい
            if (dft < SHIFT_VALUE_MIN)
                dft = SHIFT_VALUE_MIN;
            else if (dft > SHIFT_VALUE_MAX)
                dft = SHIFT_VALUE_MAX;
            return dft;
        }


        // :WIDTH
        public int WIDTH {    // VALUE
            get { return WIDTH_index + 1; }
            // Clamped to 1–23, then capped by the mode's maximum index. Example: 30 becomes index
            // 22, then maxv if maxv is smaller.
            set {
                if (value < WIDTH_VALUE_MIN) // 1
                    WIDTH_index = 0;
                else if (WIDTH_VALUE_MAX < value)    // 23 (Wide)
                    WIDTH_index = 22;
                else 
                    WIDTH_index = value - 1;

                int maxv = ref_dspFilFreq.GetMaxWidthIndex_inMode();
                if (maxv < WIDTH_index)
                    WIDTH_index = maxv ;

                refreshPositions();
            }
        }

        public void move_WIDTH(int step)
        {
            int NW = WIDTH + step;
            WIDTH = NW;
        }

        /// <summary>
        /// Returns a 1-based width. A click inside the passband ±3 px narrows: indexes from the
        /// current one downward are tried on chk_freq until the click falls outside the passband,
        /// and 1 is returned if none does. A click outside widens: indexes from the current one up
        /// to 22 are tried until the click falls strictly inside, and the mode's maximum is the
        /// default.
        /// </summary>
        public int PointToWidth(Point location)
        {
            Rectangle img_rect = new Rectangle(FilterAreaConst.freq2pt_x(ref_dspFilFreq.Range1.Lower) - 3, 0,
                FilterAreaConst.freq2px(ref_dspFilFreq.Range1.width) + 6, 0);

            int iret = 0;
            if (img_rect.X <= location.X && location.X <= img_rect.Right)
            {
                iret = 0;

                DspFilFreq chk_freq = ref_dspFilFreq.Clone();

                int ti = chk_freq.width_index;
                for (int i = ti; i >= 0; i--)
                {
                    chk_freq.width_index = i;
                    chk_freq.RecalcStatus();
                    int px1 = FilterAreaConst.freq2pt_x(chk_freq.Range1.Lower);
                    int px2 = FilterAreaConst.freq2pt_x(chk_freq.Range1.Upper);

                    if ( location.X < px1  || px2 < location.X ){
                        iret = i;
                        break;
                    }

                }
            }
            else
            {
                iret = ref_dspFilFreq.GetMaxWidthIndex_inMode();

                DspFilFreq chk_freq = ref_dspFilFreq.Clone();

                int ti = chk_freq.width_index;

                for (int i = ti; i <= 22; i++)
                {
                    chk_freq.width_index = i;
                    chk_freq.RecalcStatus();
                    int px1 = FilterAreaConst.freq2pt_x(chk_freq.Range1.Lower);
                    int px2 = FilterAreaConst.freq2pt_x(chk_freq.Range1.Upper);

                    if (px1 < location.X && location.X < px2)
                    {
                        iret = i;
                        break;
                    }

                }
            }

            return iret + 1;
        }


        // :RFIL

        public void cat_RFIL(int index_1orig)
        {
            // Out-of-range values are ignored, leaving the previous index and bar unchanged.
            if (RFIL_VALUE_MIN <= index_1orig && index_1orig <= RFIL_VALUE_MAX)
            {
                RFIL_index = index_1orig - 1;
                BLUE_full = (RFIL_index == 4);
                refreshPositions();
            }
        }

        public int NOTCH {
            get { return NOTCH_value; }
            set
            {
                if (value < 1)
                    NOTCH_value = 1;
                else if (320 < value)
                    NOTCH_value = 320;
                else NOTCH_value = value;
                // Values 1–320 map to offsets 0–159. Example: 101 gives 50.
                NOTCH_pos = (NOTCH_value-1) / 2;
            }
        }

        public void move_NOTCH(int step)
        {
            int NV = NOTCH_value + step;
            NOTCH = NV;
        }

        public int PointToNOTCH(Point location)
        {
            int ploc = location.X;

            // Inverse of the NOTCH offset, measured from the marker's centre as dif * 2 + 1. The
            // result is not clamped here; the NOTCH setter clamps it to 1–320.
            int X_min = NOTCH_MIN_X + (Shapes.NOTCH_Red.Width / 2);
            int X_max = 258 + (Shapes.NOTCH_Red.Width / 2);
            int dif = ploc - X_min;    
            int dd = dif * 2 + 1;            // 2で割って1足してオリジナル登録値…
            return dd;

        }

        public int CONT
        {
            get { return CONT_value; }
            set
            {
                if (value < 50)
                    CONT_value = 50;
                else if (3200 < value)
                    CONT_value = 3200;
                else CONT_value = value;
                // Scales 50–3200 onto 159 pixels. Example: 1600 gives 79.5, truncated to 79.
                double r1 = CONT_value / 3200.0;
                double r2 = (CONT_MAX_X - CONT_MIN_X) * r1;
                CONT_pos = (int)r2;
            }
        }

        public void move_CONT(int step)
        {
            int CV = CONT_value + (step*50);
            CONT = CV;
        }

        public int PointToCONT(Point location)
        {
            int ploc = location.X;

            int X_min = CONT_MIN_X + (Shapes.CONT_Blue.Width / 2);
            int X_max = CONT_MAX_X + (Shapes.CONT_Blue.Width / 2);
            // The click offset is divided by the 160-pixel span and multiplied by 3200, then 49 is
            // added and the result is cut to a multiple of 50. Example: offset 80 gives 1600, plus
            // 49 is 1649, which becomes 1600. The CONT setter raises results below 50 to 50.
            double fr = X_max - X_min + 1;
            int dif = ploc - X_min;
            double rt = dif / fr;
            double al = rt * 3200.0;

            int kk = (int)al + 50 - 1;
            kk = (kk / 50) * 50;
            
            return kk;
        }


        // :APF
        public int APF
        {
            get { return APF_index; }
            set
            {
                // APF holds an index from 0 to 50. The drawn position uses the value that
                // clsAPF.IndexToVal returns for it.
                if (value < 0)
                    APF_index = 0;
                else if (50 < value)
                    APF_index = 50;
                else APF_index = value;
                APF_value = clsAPF.IndexToVal(APF_index);
                refreshPositions();
            }
        }

        public void move_APF(int step)
        {
            int AF = APF_index + step;
            APF = AF;
        }

        public int PointToAPF(Point location)
        {
            // Measures the offset from the CW pitch pixel at 20 per pixel, clamps it to ±250, and
            // converts it to an index through clsAPF.
            int center = FilterAreaConst.freq2pt_x(ref_dspFilFreq.cwpitch);

            int dfp = location.X - center;
            int dft = dfp * SHIFT_PIX_PAR_VALUE;

            // 丸め込みは無い見たい
            if (dft < -250)
                dft = -250;
            else if (dft > 250)
                dft = 250;

            int iii = clsAPF.ValToIndex(dft);
            return iii;
        }


        /// <summary>
        /// Pushes width, shift and RF filter into DspFilFreq and recalculates it. Caption list 1 is
        /// used when WIDTH_default is true and list 0 otherwise. An index beyond the list keeps the
        /// previous caption.
        /// </summary>
        public void refreshPositions()
        {
            if (ref_dspFilFreq != null)
            {
                ref_dspFilFreq.width_index = WIDTH_index;
                ref_dspFilFreq.ifshift = SHIFT_value;
                ref_dspFilFreq.rfil_index = RFIL_index;
                ref_dspFilFreq.RecalcStatus();
            }

            if (WidthCaptionTable2 != null)
            {
                List<Image> ll = WidthCaptionTable2[WIDTH_default ? 1 : 0];
                if ( WIDTH_index < ll.Count )
                    WIDTH_Caption = ll[WIDTH_index];
            }
        }


        //  :Image作成
        public void recalc( bool is_txbpf)
        {
            // All shapes start on row 24. With is_txbpf set, the TX band-pass range replaces the
            // passband for the outline.
            const int draw_y = 24;

            Point img_loc = new Point(MIN_X, draw_y);

            Rectangle rect_rise = new Rectangle(img_loc, Shapes.Rise_Red.Size);
            Rectangle rect_fall = new Rectangle(img_loc, Shapes.Fall_Red.Size);
            rect_NOTCH = new Rectangle(img_loc, Shapes.NOTCH_Red.Size);
            rect_CONT = new Rectangle(img_loc, Shapes.CONT_Blue.Size);
            rect_APF = new Rectangle(img_loc, Shapes.APF_Red.Size);

            int x11 = FilterAreaConst.freq2pt_x(ref_dspFilFreq.Range1.Lower);
            int x12 = FilterAreaConst.freq2px(ref_dspFilFreq.Range1.width);

            int y11 = rect_rise.Top;

            if (is_txbpf)
            {
                x11 = FilterAreaConst.freq2pt_x(ref_dspFilFreq.TxBpfRange.Lower);
                x12 = FilterAreaConst.freq2px(ref_dspFilFreq.TxBpfRange.width);
            }

            // The ceiling spans the band on the rise image's top row. The rise image sits just
            // left of the lower edge and the fall image starts at the upper edge. The floor lines
            // run on the rise image's bottom row, from x -1 to the rise image and from the fall
            // image to MAX_X.
            Ceil1 = new Point(x11, y11);
            Ceil2 = new Point(x11 + x12, y11);


            int y5 = rect_rise.Bottom - 1;
            int lm = x11 - rect_rise.Width;
            int rm = x11 + x12 + rect_fall.Width;
            FloorL1 = new Point(MIN_X - 2, y5);
            FloorL2 = new Point(lm, y5);
            FloorR1 = new Point(rm, y5);
            FloorR2 = new Point(MAX_X, y5);

            RisePt = new Point(x11 - rect_rise.Width, y11);
            FallPt = new Point(x11 + x12, y11);

            // Rfil
            if (BLUE_full)
            {
                // The bar is 3 px tall, directly under the rise image.
                RFilRct = new Rectangle(new Point(1,rect_rise.Bottom), new Size(BLUE_12KHZ_WIDTH, 3));
            }
            else
            {
                RFilRct = new Rectangle(
                new Point(FilterAreaConst.freq2pt_x(ref_dspFilFreq.RfilBarRange.Lower), rect_rise.Bottom),
                new Size(FilterAreaConst.freq2px(ref_dspFilFreq.RfilBarRange.width), 3));
            }


            // NOTCH
            rect_NOTCH.X = NOTCH_pos + NOTCH_MIN_X;

            // CONT
            rect_CONT.X = CONT_pos + CONT_MIN_X;
            // Only CONT is lifted 4 px above the row; NOTCH and APF stay at y 24. APF is placed
            // one pixel left of the pixel for cwpitch plus APF_value.
            rect_CONT.Y = rect_rise.Top - 4;

            // APF
            rect_APF.X = FilterAreaConst.freq2pt_x(APF_value + ref_dspFilFreq.cwpitch) - 1;
        }
    }
}
