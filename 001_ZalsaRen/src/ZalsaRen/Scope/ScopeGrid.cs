/*
 * Draws the scope grids and footer tick lines with shared static pens. Every method splits the
 * width into columns the same way: it halves the width and places VGRID_LINE_COUNT vertical
 * positions symmetrically around the center using Math.Round. The grid methods then draw
 * horizontal rows at a fixed pitch from top. The _Line variants draw only the bottom line and
 * ticks, and store each tick's end point into the FooterBar2 items, which is how footer labels get
 * their x positions. Methods taking an Image open and close their own Graphics; ScopeGrid_Line
 * draws on the caller's Graphics.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ZalsaRen
{
    /// <summary>
    /// The pens are created once and shared by all calls.
    /// </summary>
    class ScopeGridClass
    {
        static Pen pGray1 = new Pen(ColorStore.AreaGray64, 1.0f);
        static Pen pWhite1 = new Pen(ColorStore.GridWhite, 1.0f);
        static Pen pWhite2 = new Pen(ColorStore.GridGray179, 1.0f);
        static Pen pWhite3 = new Pen(ColorStore.GridGray179, 2.0f);

        /// <summary>
        /// Full 2D grid: nine gray rows 18 px apart, nine gray columns reaching down to the end of
        /// the row block, a white rule below the block, and ticks plus a white line at top +
        /// height. With is2d false, only the ticks and the bottom line are drawn.
        /// </summary>
        public static void ScopeGrid(Image img, int top, int left, int width, int height, bool is2d)
        {
            using (Graphics g = Graphics.FromImage(img))
            {
                const int HGRID_MARGIN_PX = 18;
                const int HGRID_LINE_COUNT = 9;

                const int VGRID_LINE_COUNT = 9;

                List<int> vgrid = new List<int>();
                // Columns are computed per half. With width 1499, mwidth is 749 and harf is 5, and
                // the loops give 150, 300, 449, 599, then 749 for the center, then 899, 1049,
                // 1198, 1348, nine values in all; positions 0 and width are never included.
                int mwidth = width / 2;
                int harf = (VGRID_LINE_COUNT + 1) / 2;
                for (int i = 1; i < harf; i++)
                {
                    double x = ((double)i / harf) * mwidth;
                    x = Math.Round(x);
                    vgrid.Add((int)x);
                }

                // The center column is added separately so that it lands exactly on mwidth.
                vgrid.Add(mwidth);

                for (int i = 1; i < harf; i++)
                {
                    double x = ((double)i / harf) * mwidth + mwidth;
                    x = Math.Round(x);
                    vgrid.Add((int)x);
                }

                Point p1 = new Point(left, top);
                Point p2 = new Point(left + width - 1, top);

                for (int i = 0; i < HGRID_LINE_COUNT; i++)
                {
                    // The offset comes before drawing, so the first row is at top + 18 and the
                    // ninth at top + 162; no line is drawn at top itself.
                    p1.Offset(0, HGRID_MARGIN_PX);
                    p2.Offset(0, HGRID_MARGIN_PX);

                    if (is2d)
                    {
                        g.DrawLine(pGray1, p1, p2);
                    }
                }

                // One more step puts the lower edge of the block at top + 180, where the white
                // rule is drawn; WellavioScopeLayer2D copies rows 0 to 180 of this image for its
                // upper area.
                p1.Offset(0, HGRID_MARGIN_PX);
                p2.Offset(0, HGRID_MARGIN_PX);

                int hItemYEnd = p2.Y;

                for (int i = 0; i < VGRID_LINE_COUNT; i++)
                {
                    Point pv1 = new Point(left + vgrid[i], top);
                    Point pv2 = new Point(pv1.X, hItemYEnd);

                    if (is2d)
                    {
                        g.DrawLine(pGray1, pv1, pv2);
                    }


                    // Ticks hang 2 px below the bottom line, one per column, and are drawn even
                    // when is2d is false.
                    Point pb = new Point(left + vgrid[i], top + height);
                    Point pb2 = new Point(pb.X, pb.Y + 2);
                    g.DrawLine(pWhite1, pb, pb2);
                }

                if (is2d)
                {
                    g.DrawLine(pWhite1, p1, p2);
                }

                int bottomY = top + height;
                p1 = new Point(left, bottomY);
                p2 = new Point(left + width - 1, bottomY);

                g.DrawLine(pWhite1, p1, p2);
            }
        }

        /// <summary>
        /// Nine-column footer variant. It draws 3 px ticks with the 2 px pen downward from top +
        /// height, plus a bottom line, and stores each tick's end into fbar.Items[i] with Y forced
        /// to 2, so fbar must hold at least nine items. The footers call it with top and height 0,
        /// so the line and ticks begin at row 0.
        /// </summary>
        public static void ScopeGrid_Line(Graphics g, int top, int left, int width, int height, bool is2d, FooterBar2 fbar)
        {
            const int VGRID_LINE_COUNT = 9;

            List<int> vgrid = new List<int>();
            int mwidth = width / 2;
            int harf = (VGRID_LINE_COUNT + 1) / 2;
            for (int i = 1; i < harf; i++)
            {
                double x = ((double)i / harf) * mwidth;
                x = Math.Round(x);
                vgrid.Add((int)x);
            }

            vgrid.Add(mwidth);

            for (int i = 1; i < harf; i++)
            {
                double x = ((double)i / harf) * mwidth + mwidth;
                x = Math.Round(x);
                vgrid.Add((int)x);
            }

            Point p1 = new Point(left, top);
            Point p2 = new Point(left + width - 1, top);

            int hItemYEnd = p2.Y;

            for (int i = 0; i < VGRID_LINE_COUNT; i++)
            {
                Point pv1 = new Point(left + vgrid[i], top);
                Point pv2 = new Point(pv1.X, hItemYEnd);

                Point pb = new Point(left + vgrid[i], top + height);
                Point pb2 = new Point(pb.X, pb.Y + 3);
                g.DrawLine(pWhite3, pb, pb2);

                // Setting CenterPoint.Y directly works because FooterItem2 is a class: the whole
                // Point is assigned first, then its Y is overwritten in place.
                FooterItem2 item = fbar.Items[i];
                item.CenterPoint = pb2;
                item.CenterPoint.Y = 2;
            }

            int bottomY = top + height;
            p1 = new Point(left, bottomY);
            p2 = new Point(left + width - 1, bottomY);

            g.DrawLine(pWhite2, p1, p2);
        }


        /// <summary>
        /// Three columns at a quarter, half and three quarters of the width (for example 150, 300,
        /// 450 for width 600) and eight rows 13 px apart, from top + 13 to top + 104. Unlike the
        /// other grids, it takes no extra step, so the columns end at the last row and no white
        /// rule, ticks or bottom line are drawn.
        /// </summary>
        public static void ScopeGrid_OSC(Image img, int top, int left, int width, int height)
        {
            using (Graphics g = Graphics.FromImage(img))
            {
                const int HGRID_MARGIN_PX = 13;
                const int HGRID_LINE_COUNT = 8;

                const int VGRID_LINE_COUNT = 3;

                List<int> vgrid = new List<int>();
                int mwidth = width / 2;
                int harf = (VGRID_LINE_COUNT + 1) / 2;
                for (int i = 1; i < harf; i++)
                {
                    double x = ((double)i / harf) * mwidth;
                    x = Math.Round(x);
                    vgrid.Add((int)x);
                }

                vgrid.Add(mwidth);

                for (int i = 1; i < harf; i++)
                {
                    double x = ((double)i / harf) * mwidth + mwidth;
                    x = Math.Round(x);
                    vgrid.Add((int)x);
                }

                Point p1 = new Point(left, top);
                Point p2 = new Point(left + width - 1, top);

                for (int i = 0; i < HGRID_LINE_COUNT; i++)
                {
                    p1.Offset(0, HGRID_MARGIN_PX);
                    p2.Offset(0, HGRID_MARGIN_PX);

                    g.DrawLine(pGray1, p1, p2);
                }

                int hItemYEnd = p2.Y;

                for (int i = 0; i < VGRID_LINE_COUNT; i++)
                {
                    Point pv1 = new Point(left + vgrid[i], top);
                    Point pv2 = new Point(pv1.X, hItemYEnd);

                    g.DrawLine(pGray1, pv1, pv2);
                }
            }
        }

        /// <summary>
        /// Seven columns at eighths of the width (for example 100 to 700 in steps of 100 for width
        /// 800) and three rows 13 px apart. The block edge falls at top + 52, where the white rule
        /// is drawn, followed by ticks and a bottom line as in ScopeGrid.
        /// </summary>
        public static void ScopeGrid_AF_FFT(Image img, int top, int left, int width, int height)
        {
            using (Graphics g = Graphics.FromImage(img))
            {
                const int HGRID_MARGIN_PX = 13;
                const int HGRID_LINE_COUNT = 3;

                const int VGRID_LINE_COUNT = 7;

                List<int> vgrid = new List<int>();
                int mwidth = width / 2;
                int harf = (VGRID_LINE_COUNT + 1) / 2;
                for (int i = 1; i < harf; i++)
                {
                    double x = ((double)i / harf) * mwidth;
                    x = Math.Round(x);
                    vgrid.Add((int)x);
                }

                vgrid.Add(mwidth);

                for (int i = 1; i < harf; i++)
                {
                    double x = ((double)i / harf) * mwidth + mwidth;
                    x = Math.Round(x);
                    vgrid.Add((int)x);
                }

                Point p1 = new Point(left, top);
                Point p2 = new Point(left + width - 1, top);

                for (int i = 0; i < HGRID_LINE_COUNT; i++)
                {
                    p1.Offset(0, HGRID_MARGIN_PX);
                    p2.Offset(0, HGRID_MARGIN_PX);

                    g.DrawLine(pGray1, p1, p2);
                }

                p1.Offset(0, HGRID_MARGIN_PX);
                p2.Offset(0, HGRID_MARGIN_PX);

                int hItemYEnd = p2.Y;

                for (int i = 0; i < VGRID_LINE_COUNT; i++)
                {
                    Point pv1 = new Point(left + vgrid[i], top);
                    Point pv2 = new Point(pv1.X, hItemYEnd);

                    g.DrawLine(pGray1, pv1, pv2);


                    Point pb = new Point(left + vgrid[i], top + height);
                    Point pb2 = new Point(pb.X, pb.Y + 2);
                    g.DrawLine(pWhite1, pb, pb2);
                }

                g.DrawLine(pWhite1, p1, p2);

                int bottomY = top + height;
                p1 = new Point(left, bottomY);
                p2 = new Point(left + width - 1, bottomY);

                g.DrawLine(pWhite1, p1, p2);
            }
        }

        /// <summary>
        /// Seven-column footer variant; it fills fbar.Items 1 to 7 and leaves items 0 and 8
        /// untouched, so fbar needs at least eight items.
        /// </summary>
        public static void ScopeGrid_AF_FFT_Line(Image img, int top, int left, int width, int height, FooterBar2 fbar)
        {
            using (Graphics g = Graphics.FromImage(img))
            {
                const int VGRID_LINE_COUNT = 7;

                List<int> vgrid = new List<int>();
                int mwidth = width / 2;
                int harf = (VGRID_LINE_COUNT + 1) / 2;
                for (int i = 1; i < harf; i++)
                {
                    double x = ((double)i / harf) * mwidth;
                    x = Math.Round(x);
                    vgrid.Add((int)x);
                }

                vgrid.Add(mwidth);

                for (int i = 1; i < harf; i++)
                {
                    double x = ((double)i / harf) * mwidth + mwidth;
                    x = Math.Round(x);
                    vgrid.Add((int)x);
                }

                Point p1 = new Point(left, top);
                Point p2 = new Point(left + width - 1, top);

                int hItemYEnd = p2.Y;

                for (int i = 0; i < VGRID_LINE_COUNT; i++)
                {
                    Point pv1 = new Point(left + vgrid[i], top);
                    Point pv2 = new Point(pv1.X, hItemYEnd);

                    Point pb = new Point(left + vgrid[i], top + height);
                    Point pb2 = new Point(pb.X, pb.Y + 3);
                    g.DrawLine(pWhite3, pb, pb2);

                    FooterItem2 item = fbar.Items[i + 1];
                    item.CenterPoint = pb2;
                    item.CenterPoint.Y = 2;
                }

                int bottomY = top + height;
                p1 = new Point(left, bottomY);
                p2 = new Point(left + width - 1, bottomY);

                g.DrawLine(pWhite2, p1, p2);
            }
        }
    }
}
