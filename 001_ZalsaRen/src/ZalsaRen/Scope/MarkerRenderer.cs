/*
 * Draws the scope's marker overlays. Five renderers are built once from bundled images, and Draw
 * consults a MarkerStatus to decide which of them paint into a given marker rectangle. Drawing is
 * gated on three levels: the master Visible flag, then the RX or TX group flag, then each marker's
 * own flag or position. RX markers are drawn first, so TX images land on top wherever they
 * overlap.
 */
using System.Drawing;

namespace ZalsaRen
{
    class MarkerRenderer
    {
        MarkerHeadRenderer RX_1_Renderer;
        SideMarkerRenderer RX_2_Renderer;
        SideMarkerRenderer RX_3_Renderer;

        MarkerHeadRenderer TX_1_Renderer;
        SideMarkerRenderer TX_2_Renderer;

        public MarkerRenderer()
        {
            // Images are loaded once at construction; the integer pair passed to each
            // SideMarkerRenderer is its x and y margin inside the marker rectangle.
            RX_1_Renderer = new MarkerHeadRenderer(ResourceData.Load(@"\Marker\MRK_GrnRX.png"), Color.Lime, 2);
            RX_2_Renderer = new SideMarkerRenderer(
                ResourceData.Load(@"\Marker\MRK_GrnR_Left.png"),
                ResourceData.Load(@"\Marker\MRK_GrnR_Right.png"),
                6,
                36);
            RX_3_Renderer = new SideMarkerRenderer(
                ResourceData.Load(@"\Marker\MRK_GrayTri_Left.png"),
                ResourceData.Load(@"\Marker\MRK_GrayTri_Right.png"),
                10,
                7);

            TX_1_Renderer = new MarkerHeadRenderer(ResourceData.Load(@"\Marker\MRK_RedTX.png"), Color.Red, 18);
            TX_2_Renderer = new SideMarkerRenderer(
                ResourceData.Load(@"\Marker\MRK_RedT_Left.png"),
                ResourceData.Load(@"\Marker\MRK_RedT_Right.png"),
                6,
                55);
        }

        /// <summary>
        /// mrect is the area the markers are placed in; side markers align to its left or right
        /// edge, and head markers receive a center value from stat.
        /// </summary>
        public void Draw(Graphics g, Rectangle mrect, MarkerStatus stat)
        {
            if (stat.Visible)
            {
                if (stat.RX_Visible)
                {
                    if (stat.RX_1_Visible)
                    {
                        RX_1_Renderer.Draw(g, mrect, stat.RX_1_Center);
                    }

                    // SideMarkerPosition.None skips the marker; any other value is handed to the
                    // side renderer, which draws only for Left or Right.
                    if (stat.RX_2_Position != SideMarkerPosition.None)
                    {
                        RX_2_Renderer.Draw(g, mrect, stat.RX_2_Position);
                    }

                    if (stat.RX_3_Position != SideMarkerPosition.None)
                    {
                        RX_3_Renderer.Draw(g, mrect, stat.RX_3_Position);
                    }
                }

                if (stat.TX_Visible)
                {
                    if (stat.TX_1_Visible)
                    {
                        TX_1_Renderer.Draw(g, mrect, stat.TX_1_Center);
                    }

                    if (stat.TX_2_Position != SideMarkerPosition.None)
                    {
                        TX_2_Renderer.Draw(g, mrect, stat.TX_2_Position);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Plain state holder that callers fill between draws; nothing is drawn unless Visible and the
    /// matching group flag are both set.
    /// </summary>
    class MarkerStatus
    {
        public bool Visible;

        public bool RX_Visible;
        public bool RX_1_Visible;
        public int RX_1_Center;
        public SideMarkerPosition RX_2_Position;
        public SideMarkerPosition RX_3_Position;

        public bool TX_Visible;
        public bool TX_1_Visible;
        public int TX_1_Center;
        public SideMarkerPosition TX_2_Position;

        /// <summary>
        /// Visible is not set here, so it keeps the bool default false; together with the false
        /// group flags, a new status draws nothing.
        /// </summary>
        public MarkerStatus()
        {
            this.RX_Visible = false;
            this.RX_1_Visible = false;
            this.RX_1_Center = 570;
            this.RX_2_Position = SideMarkerPosition.Left;
            this.RX_3_Position = SideMarkerPosition.Left;

            this.TX_Visible = false;
            this.TX_1_Visible = false;
            this.TX_1_Center = 570;
            this.TX_2_Position = SideMarkerPosition.Left;
        }
    }
}
