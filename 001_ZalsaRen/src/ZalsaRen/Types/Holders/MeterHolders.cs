/*
 * Holds meter values and the images used to draw analog and bar meters. MeterValueClass adds and
 * divides field by field, which supports averaging. MeterTypeAnalogImage.Init fills the static
 * Table with scale images, and AnalogMeterClass reads its size from that table, so Init must run
 * first. AnalogMeterClass draws a needle bitmap for each position 0..180 the first time it is
 * asked for and caches it. BarMeterRenderer turns the same 0..180 range into a bar length on a
 * reused bitmap, stretching 1-pixel strips from BarMeterImages.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ZalsaRen
{
    /// <summary>
    /// メーター値 (CatDataSpecialMeter の 9 項目)。3 回の平均に足し算と割り算を使う
    /// </summary>
    class MeterValueClass
    {
        public int S_MAIN;
        public int S_SUB;
        public int PO;
        public int SWR;
        public int COMP;
        public int ALC;
        public int VDD;
        public int ID;
        public int TEMP;

        /// <summary>
        /// Copies the values into an existing instance without allocating a new one.
        /// </summary>
        public void CopyTo(MeterValueClass dst)
        {
            dst.S_MAIN = S_MAIN; dst.S_SUB = S_SUB; dst.PO = PO; dst.SWR = SWR; dst.COMP = COMP;
            dst.ALC = ALC; dst.VDD = VDD; dst.ID = ID; dst.TEMP = TEMP;
        }

        /// <summary>
        /// Returns a new instance and leaves both operands unchanged; int overflow wraps because
        /// arithmetic is unchecked by default.
        /// </summary>
        public static MeterValueClass operator +(MeterValueClass a, MeterValueClass b)
        {
            return new MeterValueClass {
                S_MAIN = a.S_MAIN + b.S_MAIN, S_SUB = a.S_SUB + b.S_SUB, PO = a.PO + b.PO, SWR = a.SWR + b.SWR, COMP = a.COMP + b.COMP,
                ALC = a.ALC + b.ALC, VDD = a.VDD + b.VDD, ID = a.ID + b.ID, TEMP = a.TEMP + b.TEMP };
        }

        /// <summary>
        /// Integer division truncates, so a summed S_MAIN of 100 divided by 3 gives 33. An n of 0
        /// throws DivideByZeroException.
        /// </summary>
        public static MeterValueClass operator /(MeterValueClass a, int n)
        {
            return new MeterValueClass {
                S_MAIN = a.S_MAIN / n, S_SUB = a.S_SUB / n, PO = a.PO / n, SWR = a.SWR / n, COMP = a.COMP / n,
                ALC = a.ALC / n, VDD = a.VDD / n, ID = a.ID / n, TEMP = a.TEMP / n };
        }
    }

    /// <summary>
    /// アナログメーターの目盛り画像 (受信/送信, 100W/200W)
    /// </summary>
    class MeterTypeAnalogImage : MeterTypeImage
    {
        /// <summary>
        /// Null until Init runs, and AnalogMeterClass dereferences it in its constructor.
        /// </summary>
        public static MeterTypeAnalogImage Table;
        public static void Init()
        {
            Table = new MeterTypeAnalogImage();
            Table.cre();
            Table.cre2();
        }

        public void cre()
        {
            // Rx and Tx images come from separate folders. Names ending in comn are single images;
            // the others come in 100W and 200W pairs.
            BAR_ALC_Rcomn = ResourceData.Load(@"\Meter\Analog\Rx\SCL-ANA_ALC_Rcomn.png");
            BAR_COMP_Rcomn = ResourceData.Load(@"\Meter\Analog\Rx\SCL-ANA_COMP_Rcomn.png");
            BAR_ID_R100W = ResourceData.Load(@"\Meter\Analog\Rx\SCL-ANA_ID_R100W.png");
            BAR_ID_R200W = ResourceData.Load(@"\Meter\Analog\Rx\SCL-ANA_ID_R200W.png");
            BAR_PO_R100W = ResourceData.Load(@"\Meter\Analog\Rx\SCL-ANA_PO_R100W.png");
            BAR_PO_R200W = ResourceData.Load(@"\Meter\Analog\Rx\SCL-ANA_PO_R200W.png");
            BAR_SWR_Rcomn = ResourceData.Load(@"\Meter\Analog\Rx\SCL-ANA_SWR_Rcomn.png");
            BAR_TEMP_Rcomn = ResourceData.Load(@"\Meter\Analog\Rx\SCL-ANA_TEMP_Rcomn.png");
            BAR_VDD_R100W = ResourceData.Load(@"\Meter\Analog\Rx\SCL-ANA_VDD_R100W.png");
            BAR_VDD_R200W = ResourceData.Load(@"\Meter\Analog\Rx\SCL-ANA_VDD_R200W.png");
            BAR_ALC_T100W = ResourceData.Load(@"\Meter\Analog\Tx\SCL-ANA_ALC_T100W.png");
            BAR_ALC_T200W = ResourceData.Load(@"\Meter\Analog\Tx\SCL-ANA_ALC_T200W.png");
            BAR_COMP_T100W = ResourceData.Load(@"\Meter\Analog\Tx\SCL-ANA_COMP_T100W.png");
            BAR_COMP_T200W = ResourceData.Load(@"\Meter\Analog\Tx\SCL-ANA_COMP_T200W.png");
            BAR_ID_T100W = ResourceData.Load(@"\Meter\Analog\Tx\SCL-ANA_ID_T100W.png");
            BAR_ID_T200W = ResourceData.Load(@"\Meter\Analog\Tx\SCL-ANA_ID_T200W.png");
            BAR_PO_T100W = ResourceData.Load(@"\Meter\Analog\Tx\SCL-ANA_PO_T100W.png");
            BAR_PO_T200W = ResourceData.Load(@"\Meter\Analog\Tx\SCL-ANA_PO_T200W.png");
            BAR_SWR_T100W = ResourceData.Load(@"\Meter\Analog\Tx\SCL-ANA_SWR_T100W.png");
            BAR_SWR_T200W = ResourceData.Load(@"\Meter\Analog\Tx\SCL-ANA_SWR_T200W.png");
            BAR_TEMP_T100W = ResourceData.Load(@"\Meter\Analog\Tx\SCL-ANA_TEMP_T100W.png");
            BAR_TEMP_T200W = ResourceData.Load(@"\Meter\Analog\Tx\SCL-ANA_TEMP_T200W.png");
            BAR_VDD_T100W = ResourceData.Load(@"\Meter\Analog\Tx\SCL-ANA_VDD_T100W.png");
            BAR_VDD_T200W = ResourceData.Load(@"\Meter\Analog\Tx\SCL-ANA_VDD_T200W.png");
        }
    }

    /// <summary>
    /// アナログメーターの針: 針位置 0..180 ごとの画像 (目盛り画像の上に重ねる)
    /// </summary>
    class AnalogMeterClass
    {
        /// <summary>
        /// The needle range is inclusive, so the cache holds 181 images.
        /// </summary>
        public const int NEEDLE_MAX = 180;
        readonly Image[] _Images = new Image[NEEDLE_MAX + 1];
        readonly Size _Size;

        public AnalogMeterClass()
        {
            // Requires MeterTypeAnalogImage.Init to have set Table.
            _Size = MeterTypeAnalogImage.Table.R100W.POW.Size;
        }

        public Image GetValueImage(int needle)
        {
            // Out-of-range needles are clamped: -5 becomes 0 and 200 becomes 180.
            needle = Math.Max(0, Math.Min(needle, NEEDLE_MAX));
            // Each needle image is drawn once and then reused; this class never disposes them.
            if (_Images[needle] == null)
            {
                // 針の支点は下中央、振れ幅は左右 45 度
                double rad = (needle / (double)NEEDLE_MAX * 90.0 - 45.0) * Math.PI / 180.0;
                // The pivot sits a full image height below the bottom edge. For an image 60 high,
                // the pivot is at y 120 and the length is 118, so needle 90 ends at y 2, while
                // needle 180 ends near y 36.6, about 83.4 pixels to the right.
                PointF center = new PointF(_Size.Width / 2f, _Size.Height * 2f);
                float len = _Size.Height * 2f - 2;
                // Sine gives the sideways offset and cosine is subtracted from y, because screen y
                // grows downward.
                PointF tip = new PointF(center.X + (float)(Math.Sin(rad) * len), center.Y - (float)(Math.Cos(rad) * len));
                Bitmap img = new Bitmap(_Size.Width, _Size.Height);
                using (Graphics g = Graphics.FromImage(img))
                using (Pen pen = new Pen(ColorStore.IndiRed, 2))
                {
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    g.DrawLine(pen, center, tip);
                }
                _Images[needle] = img;
            }
            return _Images[needle];
        }
    }

    /// <summary>
    /// バーメーターの帯 (受信 S, 送信 PO, 選択メーター)
    /// </summary>
    class BarMeterImages
    {
        public Image RxBar = cre_Bar(ColorStore.BarBlue1);
        public Image TxBar = cre_Bar(ColorStore.IndiRed);
        public Image SubBar = cre_Bar(ColorStore.BarOrange1);

        static Image cre_Bar(Color color)
        {
            // A strip 1 pixel wide and BAR_HEIGHT tall, which DrawImage stretches to the bar's
            // length.
            Bitmap img = new Bitmap(1, BarMeterRenderer.BAR_HEIGHT);
            using (Graphics g = Graphics.FromImage(img))
            {
                g.Clear(color);
            }
            return img;
        }
    }

    /// <summary>
    /// バーメーターの描画: 針位置 0..180 を帯の長さにする。BuildImage に描く
    /// </summary>
    class BarMeterRenderer
    {
        public const int BAR_HEIGHT = 5;
        /// <summary>
        /// The upper bar's y; a single-bar Build draws only this row.
        /// </summary>
        const int UPPER_Y = 13;
        const int LOWER_Y = 27;
        /// <summary>
        /// The margin applied on both the left and the right, so the usable width is Width - 16.
        /// </summary>
        const int LEFT = 8;

        readonly BarMeterImages _Images;
        public Image BuildImage;

        public BarMeterRenderer(Size size, BarMeterImages images)
        {
            _Images = images;
            // BuildImage is reused by every Build, so callers must read it after Build returns.
            BuildImage = new Bitmap(size.Width, size.Height);
        }

        /// <summary>
        /// 1 本: 受信は S メーター、送信 (tx) は PO
        /// </summary>
        public void Build(int needle, bool tx)
        {
            using (Graphics g = Graphics.FromImage(BuildImage))
            {
                // Clearing to transparent removes the previous bars before the new ones are drawn.
                g.Clear(Color.Transparent);
                DrawBar(g, tx ? _Images.TxBar : _Images.RxBar, UPPER_Y, needle);
            }
        }

        /// <summary>
        /// 送信中の 2 本: 上は PO、下は選択メーター
        /// </summary>
        public void Build(int po_needle, int sub_needle)
        {
            using (Graphics g = Graphics.FromImage(BuildImage))
            {
                g.Clear(Color.Transparent);
                DrawBar(g, _Images.TxBar, UPPER_Y, po_needle);
                DrawBar(g, _Images.SubBar, LOWER_Y, sub_needle);
            }
        }

        // 帯の長さ (画素)
        int BarLength(int needle)
        {
            needle = Math.Max(0, Math.Min(needle, AnalogMeterClass.NEEDLE_MAX));
            // For a width of 216 the usable width is 200, so needle 90 gives 100 pixels and needle
            // 1 gives 1. Widths under 16 give a non-positive length, and nothing is drawn.
            return (BuildImage.Width - LEFT * 2) * needle / AnalogMeterClass.NEEDLE_MAX;
        }

        void DrawBar(Graphics g, Image bar, int y, int needle)
        {
            int len = BarLength(needle);
            // A zero or negative length skips drawing entirely.
            if (len > 0)
            {
                // Nearest-neighbor sampling keeps the stretched strip solid, without blending at
                // its edges.
                g.InterpolationMode = InterpolationMode.NearestNeighbor;
                g.DrawImage(bar, new Rectangle(LEFT, y, len, BAR_HEIGHT));
            }
        }
    }
}
