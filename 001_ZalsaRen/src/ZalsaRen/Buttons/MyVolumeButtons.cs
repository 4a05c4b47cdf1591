/*
 * Draws the images for the speaker icon and the RF/SQL button beside the volume slider at run time
 * instead of loading them. cre and cre_sp pass a draw function to cre_Drawn, which either renders
 * one image set per index or takes the list from a shared instance. The buttons show the image
 * chosen by ImageIndex.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ZalsaRen
{
    /// <summary>
    /// 音量スライダー横のボタン (スピーカーアイコン、RF/SQL 切替)
    /// </summary>
    class MyVolumeButtons
    {
        // スピーカー: 0 大, 1 中, 2 小, 3 音量0, 4 ミュート
        public Y6ImageListButton GainSpeaker_Button = new Y6ImageListButton("GainSpeaker_Button");
        // 0 RF, 1 SQL
        public Y6ImageListButton RFSQL_Button = new Y6ImageListButton("RFSQL_Button");

        /// <summary>
        /// The speaker button is built first, then RF/SQL. Both end with ResetSize so the button
        /// size follows the chosen image.
        /// </summary>
        public void cre(MyVolumeButtons share)
        {
            cre_sp(share);
            // スピーカーと同じ大きさ (スライダーは x=27 から)
            string[] texts = { "RF", "SQL" };
            // The lambda turns index 0 or 1 into the "RF" or "SQL" label, so the number of images
            // equals texts.Length.
            cre_Drawn(RFSQL_Button, texts.Length, (i, color) => cre_Label(texts[i], color), share?.RFSQL_Button);
            RFSQL_Button.ImageIndex = 0;
            RFSQL_Button.ResetSize();
        }

        public void cre_sp(MyVolumeButtons share)
        {
            cre_Drawn(GainSpeaker_Button, 5, cre_Speaker, share?.GainSpeaker_Button);
            // Index 3 draws the speaker with no wave arcs.
            GainSpeaker_Button.ImageIndex = 3;
            GainSpeaker_Button.ResetSize();
        }

        // share があればその画像を共有、なければ draw で白 (通常) とシアン (ホバー・押下) を描く
        static void cre_Drawn(Y6ImageListButton btn, int count, System.Func<int, Color, Image> draw, Y6ImageListButton share)
        {
            // Each index gets a white normal image and one cyan image. That cyan image is shared
            // by hover and pressed in both the on and off states.
            if (share == null)
            {
                for (int i = 0; i < count; i++)
                {
                    Y6_Images img = new Y6_Images(draw(i, ColorStore.TextWhite));
                    img.On_Hover = img.OffHover = img.On_Pressed = img.OffPressed = draw(i, ColorStore.TextCyan);
                    btn.ImageList.Add(img);
                }
            }
            else
            {
                // The list object is shared, so later changes to either button's ImageList affect
                // both.
                btn.ImageList = share.ImageList;
            }
        }

        static Image cre_Label(string text, Color color)
        {
            // A 24x18 label on a gray background, with the text centred both ways in a 12 px font.
            Bitmap bmp = new Bitmap(24, 18);
            using (Graphics g = Graphics.FromImage(bmp))
            using (SolidBrush brush = new SolidBrush(color))
            using (Font font = new Font(FontStore.Table.font03Text.FontFamily, 12, FontStyle.Regular, GraphicsUnit.Pixel))
            {
                g.Clear(ColorStore.AreaGray64);
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                g.DrawString(text, font, brush, new Rectangle(0, 0, 24, 18),
                    new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center });
            }
            return bmp;
        }

        // スピーカー形と音の波 (level 0:3本 1:2本 2:1本 3:なし 4:×)
        static Image cre_Speaker(int level, Color color)
        {
            // The speaker body is a fixed polygon with its front edge at x=11. The waves are arcs
            // centred at (11, 9).
            Bitmap bmp = new Bitmap(24, 18);
            using (Graphics g = Graphics.FromImage(bmp))
            using (SolidBrush brush = new SolidBrush(color))
            using (Pen pen = new Pen(color, 1.5f))
            {
                g.Clear(ColorStore.AreaBlack);
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.FillPolygon(brush, new Point[] { new Point(2, 6), new Point(6, 6), new Point(11, 2), new Point(11, 16), new Point(6, 12), new Point(2, 12) });
                if (level == 4)
                {
                    g.DrawLine(pen, 14, 6, 20, 12);
                    g.DrawLine(pen, 20, 6, 14, 12);
                }
                else
                {
                    // Level 0 draws three arcs of radius 3, 6 and 9. Level 1 draws radius 3 and 6,
                    // level 2 draws radius 3, and level 3 draws none. Each arc spans -45 to +45
                    // degrees, so it opens to the right.
                    for (int i = 0; i < 3 - level; i++)
                    {
                        int r = 3 + i * 3;
                        g.DrawArc(pen, 11 - r, 9 - r, r * 2, r * 2, -45, 90);
                    }
                }
            }
            return bmp;
        }
    }
}
