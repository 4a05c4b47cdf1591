/*
 * Builds enlarged images by stretching along one axis. The first and last margin pixels of the
 * source are copied unchanged, and one middle column or row is repeated to fill the gap between
 * them. Each method returns a new Bitmap that the caller owns. The two methods can be chained to
 * stretch both ways, as the frequency popup's title bar does.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ZalsaRen
{
    class ImageUtil
    {

        /// <summary>
        /// The result is width pixels wide and src.Height tall. With margin 4 and width 180,
        /// columns 0..3 come from the left edge and the middle source column is copied 172 times
        /// into x 4..175. The last 4 source columns then land at x 176..179. If width is under 2 *
        /// margin, the loop never runs and the right edge is drawn at x = margin.
        /// </summary>
        public static Image CreateStretchWidthImage(Image src,int margin,int width)
        {
            Rectangle left_rect = new Rectangle(0, 0, margin, src.Height);
            Rectangle right_rect = new Rectangle(src.Width - margin, 0, margin, src.Height);
            // This is a one pixel wide column at the horizontal midpoint, for example column 6 of
            // a 12 pixel wide source.
            Rectangle center_rect = new Rectangle(src.Width / 2, 0,1, src.Height);

            Bitmap dest = new Bitmap(width, src.Height);


            using (var srcBitmap = new Bitmap(src))
            using (var left_bmp = srcBitmap.Clone(left_rect, srcBitmap.PixelFormat))
            using (var right_bmp = srcBitmap.Clone(right_rect, srcBitmap.PixelFormat))
            using (var center_bmp = srcBitmap.Clone(center_rect, srcBitmap.PixelFormat))
            using (var g = Graphics.FromImage(dest))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic; //拡大用

                g.DrawImage(left_bmp, left_rect); // left

                int rep_cnt = width - margin *2;

                Rectangle dest_rect = center_rect;

                dest_rect.X = margin;
                // center_bmp is already cropped to that column, so its source coordinates start at
                // 0.
                center_rect.X = 0;
                for (int i = 0; i < rep_cnt; i++)
                {
                    g.DrawImage(center_bmp, dest_rect, center_rect, GraphicsUnit.Pixel); // center

                    dest_rect.X += 1;
                }

                Rectangle right_dest_rect = right_rect;
                // After the loop, dest_rect.X equals margin + rep_cnt, which is width - margin,
                // where the right edge begins.
                right_dest_rect.X = dest_rect.X;
                // right_bmp is cropped too, so it is read from its own x 0.
                right_rect.X = 0;
                g.DrawImage(right_bmp, right_dest_rect, right_rect, GraphicsUnit.Pixel); // right
            }

            return dest;
        }

        /// <summary>
        /// This mirrors CreateStretchWidthImage with rows instead of columns. With margin 4 and
        /// height 16, rows 4..11 repeat the middle source row and the bottom edge starts at y 12.
        /// </summary>
        public static Image CreateStretchHeightImage(Image src, int margin, int height)
        {
            Rectangle top_rect = new Rectangle(0, 0, src.Width, margin);
            Rectangle bottom_rect = new Rectangle(0, src.Height - margin, src.Width, margin);
            Rectangle center_rect = new Rectangle(0, src.Height / 2, src.Width, 1);

            Bitmap dest = new Bitmap(src.Width, height);


            using (var srcBitmap = new Bitmap(src))
            using (var top_bmp = srcBitmap.Clone(top_rect, srcBitmap.PixelFormat))
            using (var bottom_bmp = srcBitmap.Clone(bottom_rect, srcBitmap.PixelFormat))
            using (var center_bmp = srcBitmap.Clone(center_rect, srcBitmap.PixelFormat))
            using (var g = Graphics.FromImage(dest))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic; //拡大用

                g.DrawImage(top_bmp, top_rect); // top

                int rep_cnt = height - margin * 2;

                Rectangle dest_rect = center_rect;

                dest_rect.Y = margin;
                center_rect.Y = 0;
                for (int i = 0; i < rep_cnt; i++)
                {
                    g.DrawImage(center_bmp, dest_rect, center_rect, GraphicsUnit.Pixel); // center

                    dest_rect.Y += 1;
                }

                Rectangle bottom_dest_rect = bottom_rect;
                bottom_dest_rect.Y = dest_rect.Y;
                bottom_rect.Y = 0;
                g.DrawImage(bottom_bmp, bottom_dest_rect, bottom_rect, GraphicsUnit.Pixel); // bottom
            }

            return dest;
        }
    }
}
