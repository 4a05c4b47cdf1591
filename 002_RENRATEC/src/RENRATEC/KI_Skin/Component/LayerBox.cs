using System.Windows.Forms;
using System.Drawing;

namespace ZalsaRen {
	class LayerBox : WellavioBasicBox {
		int _deep = 1;


		//================================================================
		#region constructor

		public LayerBox(string name, int deep)
			: base(name) {
			_deep = deep;
			_Brush = new SolidBrush(Color.White);
		}


		protected override void OnPaintBackground(PaintEventArgs e) {
			MyCounter();
			Graphics g = e.Graphics;



			if(Parent != null) {
				parentImageDraw(g, Left, Top, Parent, 0);
			} 

			if(BackgroundImage != null) {
				g.DrawImage(BackgroundImage, ClientRectangle.Location);
			}

		}


		int parentImageDraw(Graphics g, int srcX, int srcY, Control pa, int d) {
			int D = d+1;
			if(D <= _deep) {
				if(pa.Parent!=null) {
					D = parentImageDraw(g, pa.Left+srcX, pa.Top+srcY, pa.Parent, D);
				}
				if(pa.BackgroundImage!=null) {
						g.DrawImage(pa.BackgroundImage, ClientRectangle, srcX, srcY, Width, Height, GraphicsUnit.Pixel);
				}
			}
			return D;
		}

		#endregion constructor
	}
}
