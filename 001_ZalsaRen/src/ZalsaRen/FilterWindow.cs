/*
 * Builds one channel's filter panel as three docked bands: a header toolbar with the slider area
 * and the WIDTH and SHIFT buttons, a black graph body, and a footer with two rows of buttons plus
 * the VC tune window. The body layers a filter shape area over a fixed bitmap that also backs
 * GraphVram. SizeMode switches the body height and the shape's small form. WaveOn shows or hides
 * that bitmap, and ClearDraw wipes it. BlueButton_StateChange keeps the five blue buttons
 * exclusive and resets the shape area's matching flags.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaRen
{
	class FilterWindow : KameFrame
	{
		/// <summary>
		/// These are the pixel dimensions of the off-screen graph bitmap. GraphArea_G2_1 uses it as
		/// its background, and GraphVram is set up on it.
		/// </summary>
		const int BITMAP_WIDTH  = 1920;
		const int BITMAP_HEIGHT = 120;
		public HookImage GraphVram;
		Image GraphBmp;
		public LayerBox GraphArea_G2_1;
		public FilterShapeArea2 ShapeArea_G2_1_2;
		FilterSizeMode _SizeMode;
		public const int SMALL_HEIGHT = 76;
		public const int LARGE_HEIGHT = 106;
		
		KameFrame HeadToolBar_G1;
		public KameFrame BodyArea_G2;
		public KameFrame FootToolbar_G3;
		public SliderArea SliderArea_G1_2;
		
		public VCTuneWindow		VCTuneWnd;
		
		MyFilterButtons 		FilterButtons;
		public FilterWindow(int ch, String name):base(name){
			this.Fill = true;
			this.Height = 225;
			
			//---Head(G1)-TOP-エリア
			HeadToolBar_G1 = new KameFrame("HeadToolBar_G1");
			HeadToolBar_G1.Dock = DockStyle.Top;
			HeadToolBar_G1.Fill = true;
			HeadToolBar_G1.Height = 42;
			HeadToolBar_G1.BackColor = ColorStore.AreaGray64;
			
			//---Body(G2)-TOP-エリア
			BodyArea_G2 = new KameFrame("BodyArea_G2");
			BodyArea_G2.Dock = DockStyle.Top;
			BodyArea_G2.Fill = true;
			BodyArea_G2.BackColor = ColorStore.AreaBlack;
			BodyArea_G2.FramePadding = new Padding(1);
			BodyArea_G2.FrameColor = ColorStore.FrameGray179;
			
			//CanvasLayerBox
			GraphArea_G2_1	= new LayerBox("GraphArea_G2_1", 1);
			GraphArea_G2_1.Dock = DockStyle.Fill;
			GraphVram = new HookImage();
			// A single premultiplied ARGB bitmap is shared by GraphVram and the background image.
			// Whatever is drawn through GraphVram shows in the graph area while WaveOn is true.
			Bitmap bmp = new Bitmap(BITMAP_WIDTH, BITMAP_HEIGHT, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
			GraphVram.Setup( bmp );
			GraphBmp = bmp;
			GraphArea_G2_1.BackgroundImage = GraphBmp;
			BodyArea_G2.Controls.Add( GraphArea_G2_1 );
			//下層の描画レイヤ
			ShapeArea_G2_1_2 = new FilterShapeArea2(String.Format("ShapeArea_G2_1_2(ch={0})", ch));
			ShapeArea_G2_1_2.Dock = DockStyle.Fill;
			GraphArea_G2_1.Controls.Add( ShapeArea_G2_1_2 );
			
			
			//---Foot(G3)-BOTTOM-エリア
			FootToolbar_G3 = new KameFrame("FootToolbar_G3");
			FootToolbar_G3.Dock = DockStyle.Fill;
			FootToolbar_G3.Fill = true;
			FootToolbar_G3.BackColor = ColorStore.AreaGray64;
			
			//---
			this.Controls.Add( FootToolbar_G3 );
			this.Controls.Add( BodyArea_G2 );
			this.Controls.Add( HeadToolBar_G1 );
			// This must come after BodyArea_G2 and ShapeArea_G2_1_2 exist, because the setter
			// writes to both of them.
			this.SizeMode = FilterSizeMode.Large;
			
			//---G3準備
			FilterButtons = ButtonStore.GetFilterButtons( ch );
			FilterButtons.SHIFT_Button.DoDraw();
			FilterButtons.WIDTH_Button.DoDraw();
			FilterButtons.SHIFT_Button.Dock = DockStyle.Left;
			FilterButtons.WIDTH_Button.Dock = DockStyle.Left;
			
			//---G1準備
			//SLIDER_AREA
			SliderArea_G1_2 = new SliderArea("SliderArea_G1_2", ch);
			SliderArea_G1_2.Dock = DockStyle.Left;
			SliderArea_G1_2.Size = new Size(262, 36);
			
			//---G1追加
			HeadToolBar_G1.Controls.Add( SliderArea_G1_2 );
			HeadToolBar_G1.Controls.Add( SpaceGen.NewSpace(2) );
			HeadToolBar_G1.Controls.Add( FilterButtons.WIDTH_Button );
			HeadToolBar_G1.Controls.Add( SpaceGen.NewSpace(2) );
			HeadToolBar_G1.Controls.Add( FilterButtons.SHIFT_Button );
			HeadToolBar_G1.Controls.Add( SpaceGen.NewSpace(2) );
			
			//---位置修正
			int idx = 3;//Header(HQ2000)との間のスペースのために、半拍ずらす
			idx += 3;//HeaderBarの後ろに入る
			
			// With idx at 6, the slider area is passed 3 and the WIDTH and SHIFT buttons are
			// passed 6.
			KamePanel.DockFree(SliderArea_G1_2,   idx-3);
			KamePanel.DockFree(FilterButtons.WIDTH_Button, idx);
			KamePanel.DockFree(FilterButtons.SHIFT_Button,   idx);
			
			//ここまで上段
			
			FilterButtons.NB_Button.DoDraw();
			FilterButtons.DNR_Button.DoDraw();
			FilterButtons.DNF_Button.DoDraw();
			FilterButtons.NOTCH_Button.DoDraw();
			FilterButtons.CONT_Button.DoDraw();
			FilterButtons.APF_Button.DoDraw();
			
			//--- 100%拡張時の位置とめんどくさい差分を埋める。
			int locX = 2;
			int locY = 2;
			FilterButtons.NB_Button.Location = new Point(locX, locY);
			locX = FilterButtons.NB_Button.Width + FilterButtons.NB_Button.Location.X + 2;
			FilterButtons.DNR_Button.Location = new Point(locX, locY);
			locX = FilterButtons.DNR_Button.Width + FilterButtons.DNR_Button.Location.X + 2;
			FilterButtons.DNF_Button.Location = new Point(locX, locY);
			locX = FilterButtons.DNF_Button.Width + FilterButtons.DNF_Button.Location.X + 2;
			FilterButtons.NOTCH_Button.Location = new Point(locX, locY);
			locX = FilterButtons.NOTCH_Button.Width + FilterButtons.NOTCH_Button.Location.X + 2;
			FilterButtons.CONT_Button.Location = new Point(locX, locY);
			locX = FilterButtons.CONT_Button.Width + FilterButtons.CONT_Button.Location.X + 2;
			FilterButtons.APF_Button.Location = new Point(locX, locY);
			//---
			
			FootToolbar_G3.Controls.Add( FilterButtons.APF_Button );
			FootToolbar_G3.Controls.Add( FilterButtons.CONT_Button );
			FootToolbar_G3.Controls.Add( FilterButtons.NOTCH_Button );
			FootToolbar_G3.Controls.Add( FilterButtons.DNF_Button );
			FootToolbar_G3.Controls.Add( FilterButtons.DNR_Button );
			FootToolbar_G3.Controls.Add( FilterButtons.NB_Button );
			
			//ここから下段。残りの余剰エリアにスペースを含ませながら配置してゆく。
			//この中にはM/VCボタンとTX/RXボタンの2つがある。
			Y6ActVariableButton vctuneButton	= ButtonStore.GetVctButtons( ch ).VCTUNE_Button;
			
			vctuneButton.PrimVisible	= true;
			vctuneButton.SecondVisible	= true;
			vctuneButton.Location 		= new Point(2, 41);
			vctuneButton.DoDraw();
			FootToolbar_G3.Controls.Add( vctuneButton );
			
			var vctWnd					= new VCTuneWindow("VCTuneWnd", ch);
			VCTuneWnd					= vctWnd;
			vctWnd.PrimVisible			= true;
			vctWnd.SecondVisible		= true;
			vctWnd.Location 			= new Point(73, 43);
			vctWnd.BackColor			= ColorStore.AreaGray64;
			FootToolbar_G3.Controls.Add( vctWnd );
			
			Y6TxRxButton TxRxButtons	= ButtonStore.GetChButtons( ch ).RX_Button;
			// The TX/RX button on the second row is aligned 2 pixels to the right of the APF
			// button's x.
			TxRxButtons.Location 		= new Point(FilterButtons.APF_Button.Location.X + 2, 41);
			TxRxButtons.DoDraw();
			FootToolbar_G3.Controls.Add( TxRxButtons ); //ここまで下段
			
			SpaceGen.Clear();
			
			// This draws the shape once, after SizeMode has already set SmallShape.
			ShapeArea_G2_1_2.DoDraw();
		}
		
		/// <summary>
		/// sender must be a Y6ActButton; otherwise the as cast yields null and the Equals call
		/// throws. Only SHIFT, WIDTH, NOTCH, CONT and APF form the exclusive group, so NB, DNR and
		/// DNF are never turned off here.
		/// </summary>
		public void BlueButton_StateChange( object sender ) {
			Y6ActButton senderButton = sender as Y6ActButton;
			Y6ActButton[] blueButtons = new Y6ActButton[]{
				FilterButtons.SHIFT_Button, FilterButtons.WIDTH_Button,
				FilterButtons.NOTCH_Button, FilterButtons.CONT_Button, FilterButtons.APF_Button
			};
			for( int i=0; i<blueButtons.Length; i++  ){
				// Only the other buttons that are currently active are switched off and redrawn,
				// and the sender keeps its state.
				if( !senderButton.Equals(blueButtons[i]) && blueButtons[i].ACT ){
					blueButtons[i].ACT = false;
					blueButtons[i].DoDraw();
				}
			}
			
			// All five flags are cleared, including the one for the sender's own button. Any flag
			// for the button that stays active has to be set after this call.
			ShapeArea_G2_1_2.SHIFT_act = false;
			ShapeArea_G2_1_2.WIDTH_act = false;
			ShapeArea_G2_1_2.NOTCH_act = false;
			ShapeArea_G2_1_2.CONT_act = false;
			ShapeArea_G2_1_2.APF_act = false;
		}
		
		//以下プロパティ
		public FilterSizeMode SizeMode {
			get{return _SizeMode;}
			// Any value other than Small takes the else branch and gives the large shape with a
			// body height of 106.
			set{
				_SizeMode = value;
				if(value == FilterSizeMode.Small ){
					ShapeArea_G2_1_2.SmallShape = true;
					BodyArea_G2.Height = SMALL_HEIGHT;
				}else{
					ShapeArea_G2_1_2.SmallShape = false;
					BodyArea_G2.Height = LARGE_HEIGHT;
				}
			}
		}
		
		//波の描画をする/しないの切り替え
		public bool WaveOn {
			// This only swaps the background image. Turning it off keeps the bitmap and its
			// pixels, so turning it back on shows the last drawing again.
			set{
				if( value ){
					GraphArea_G2_1.BackgroundImage = GraphBmp;
				}else{
					GraphArea_G2_1.BackgroundImage = null;
				}
			}
		}
		
		/// <summary>
		/// Clears the shared graph bitmap through ScopeBitmap.Clear, and the null check skips the
		/// call when GraphBmp is null.
		/// </summary>
		public void ClearDraw() {
			Image canvas = GraphBmp;
			if( canvas != null ) {
				ScopeBitmap.Clear( canvas );
			}
		}
	}
}
