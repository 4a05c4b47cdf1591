/*
 * Builds a callout shape, an 80 by 50 box with a 20 by 10 triangle pointing up or down, as a
 * Region and paints it into ShapeImage. CreateShapeImage fills the outer shape in the border color
 * and then a shrunken copy in the back color, so the border is the band left between the two.
 */
using System.Windows.Forms;
using System.Drawing;

namespace ZalsaRen {
	class ShapeRectangularCallout {
		/// <summary>
		/// Down puts the box at the top with the triangle below it at y 50; any other direction
		/// puts the triangle on top and starts the box at y 10.
		/// </summary>
		public ShapeRectangularCallout( ArrowDirection direction = ArrowDirection.Up) {
			BackColor = SystemColors.Control;
			BorderColor = SystemColors.ActiveBorder;
			BorderWidth = 2;
			Direction = direction;
			if (Direction == ArrowDirection.Down) {
				Box = new Rectangle(0, 0, 80, 50);
				Tri = new Rectangle(35, Box.Height, 20, 10);
			}
			else {
				Tri = new Rectangle(35, 0, 20, 10);
				Box = new Rectangle(0, Tri.Height, 80, 50);
			}
		}
		/// <summary>
		/// Direction still holds its zero value, ArrowDirection.Left, and Tri is empty, so Box ends
		/// up at (0, 0, 80, 50).
		/// </summary>
		public ShapeRectangularCallout() {
			BackColor = SystemColors.Control;
			BorderColor = SystemColors.ActiveBorder;
			BorderWidth = 2;
			if (Direction == ArrowDirection.Down) {
				Box = new Rectangle(0, 0, 80, 50);
			}
			else {
				Box = new Rectangle(0, Tri.Height, 80, 50);
			}
		}

		public Color BackColor;
		public Color BorderColor;
		public int BorderWidth;
		public ArrowDirection Direction;

		public Rectangle Tri;
		public Rectangle Box;
		public Image ShapeImage;

		public Region CreateShapeImage(int tri_adj = 0) {
			ShapeImage = new Bitmap(Box.Width, Box.Height + Tri.Height);
			using (Graphics g = Graphics.FromImage(ShapeImage)) {
				using (Brush backb = new SolidBrush(BackColor))
				using (Brush borderb = new SolidBrush(BorderColor)) {
					int BW2 = BorderWidth;
					Rectangle ntri = Tri;
					Rectangle nbox = Box;
					if (Direction == ArrowDirection.Down) {
						// With BorderWidth 2 the inner triangle moves 3 pixels toward the box, and
						// tri_adj changes that shift. The box shrinks by 2 on each side, so (0,
						// 10, 80, 50) becomes (2, 12, 76, 46).
						ntri.Y -= (BW2 * 2 - 1 - tri_adj);
						nbox.X += BW2; nbox.Y += BW2; nbox.Width -= BW2 * 2; nbox.Height -= BW2 * 2;
					}
					else {
						ntri.Y += (BW2 * 2 - 1 + tri_adj);
						nbox.X += BW2; nbox.Y += BW2; nbox.Width -= BW2 * 2; nbox.Height -= BW2 * 2;
					}
					ShapeRectangularCallout local_border_shape = new ShapeRectangularCallout(Direction) { Tri = ntri, Box = nbox };
					Region ret = createRegion();
					g.FillRegion(borderb, ret);
					g.FillRegion(backb, local_border_shape.createRegion());
					// The outer region is returned for the caller to use and own.
					return ret;
				}
			}
		}

		Region createRegion() {
			Point[] pointList;
			if (Direction == ArrowDirection.Down) {
				// Base on Tri.Y and tip at the bottom center: for Tri (35, 50, 20, 10) the points
				// are (35, 50), (45, 60) and (55, 50).
				pointList = new Point[] { new Point(Tri.X, Tri.Y), new Point(Tri.X + Tri.Width / 2, Tri.Bottom), new Point(Tri.Right, Tri.Y) };
			}
			else {
				pointList = new Point[] { new Point(Tri.X, Tri.Bottom), new Point(Tri.X + Tri.Width / 2, Tri.Y), new Point(Tri.Right, Tri.Bottom) };
			}
			System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath(System.Drawing.Drawing2D.FillMode.Winding);
			gp.AddPolygon(pointList);

			System.Drawing.Region myRegion = new Region(gp);
			myRegion.Union(Box);
			return myRegion;
		}
	}

}
