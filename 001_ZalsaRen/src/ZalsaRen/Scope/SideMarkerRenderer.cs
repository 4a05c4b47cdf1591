/*
 * Draws one of two images against the left or right inner edge of a marker rectangle, inset by
 * fixed margins. The source rectangles cover each whole image at its natural size, so nothing is
 * scaled; both images must be non-null, since their sizes are read at construction.
 */
using System.Drawing;

namespace ZalsaRen
{
    class SideMarkerRenderer
    {
        int Margin_X;
        int Margin_Y;

        Image Left_Image;
        Rectangle Left_Rect;

        Image Right_Image;
        Rectangle Right_Rect;


        public SideMarkerRenderer(Image left_img, Image right_img, int margin_x, int margin_y)
        {
            Left_Image = left_img;
            Left_Rect.Size = left_img.Size;
            Right_Image = right_img;
            Right_Rect.Size = right_img.Size;
            Margin_X = margin_x;
            Margin_Y = margin_y;
        }

        /// <summary>
        /// Left puts the image Margin_X in from mrect.X, and Right mirrors it; for example, mrect
        /// from 0 to 1499 with a 20 px image and margin 6 gives x 1473. Both use mrect.Y +
        /// Margin_Y, and any other position value draws nothing.
        /// </summary>
        public void Draw(Graphics g, Rectangle mrect, SideMarkerPosition pos)
        {
            switch (pos)
            {
                case SideMarkerPosition.Left:
                    {
                        Rectangle trect = new Rectangle(
                            mrect.X + Margin_X,
                            mrect.Y + Margin_Y,
                            Left_Rect.Width,
                            Left_Rect.Height);
                        g.DrawImage(Left_Image, trect, Left_Rect, GraphicsUnit.Pixel);
                        break;
                    }
                case SideMarkerPosition.Right:
                    {
                        Rectangle trect = new Rectangle(
                            mrect.Right - Right_Rect.Width - Margin_X,
                            mrect.Y + Margin_Y,
                            Right_Rect.Width,
                            Right_Rect.Height);
                        g.DrawImage(Right_Image, trect, Right_Rect, GraphicsUnit.Pixel);
                        break;
                    }
            }
        }
    }
}
