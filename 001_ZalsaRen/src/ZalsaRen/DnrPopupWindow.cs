/*
 * Builds a one-section popup: a title bar holding a DNR level label, the channel's close button
 * and a value panel, above a content box with a single 0-to-14 slider on a scale image. The
 * content height is derived from the title height, so the block ends at y=64, which is also the
 * popup's height.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaRen
{
	class DnrPopupWindow : KameBasicBox
	{
		MyDnrPopupButtons DnrPopupButtons;
		KamePanel DnrLevelTitle;
		public KameBasicBox DnrLevelContent;

		public CustomSlider DnrLevelSlider;
		public KamePanel DnrLevelValue;
		public Y6Button Close_Button;
		
		/// <summary>
		/// ch selects the channel's button set, which supplies both the title bar bitmap and the
		/// close button.
		/// </summary>
		public DnrPopupWindow( String name, int ch ) :base(name){
			DnrPopupButtons = ButtonStore.GetDnrPopupButtons( ch );

			this.BackColor = ColorStore.DefaultBackColor;
			
			//タイトルバーをつくる
			Image TitleImg = new Bitmap( DnrPopupButtons.TitleBar_Gray77_276x16_R3 );
			// The label is drawn onto a copy of the set's title bitmap, at x=98, so the stored
			// bitmap stays untouched.
			using( Graphics g = Graphics.FromImage( TitleImg ) ) {
				using( var drawBmp = ResourceData.Load("\\FilterPopup\\Text\\T_DNR_LEVEL_78x10.png") ) {
					g.DrawImage( drawBmp, 98, 3 );
				}
			}
			
			DnrLevelTitle = new KamePanel("DnrLevelTitle");
			DnrLevelTitle.Location = new Point( 4, 4 );
			DnrLevelTitle.Size = TitleImg.Size;
			DnrLevelTitle.BackgroundImage = TitleImg;
			
			Close_Button = DnrPopupButtons.Close_Button;
			DnrPopupButtons.Close_Button.Location = new Point(DnrLevelTitle.Width - DnrPopupButtons.Close_Button.Width - 1, 1);
			DnrPopupButtons.Close_Button.DoDraw();
			DnrLevelTitle.Controls.Add( DnrPopupButtons.Close_Button );
			
			//スライダのコンテンツ部分
			DnrLevelContent = new KameBasicBox("DnrLevelContent");
			DnrLevelContent.Location = new Point( 0, DnrLevelTitle.Bottom );
			// 65 - (5 + H) gives 60 - H, so with the title at y=4 the content bottom lands at 64
			// whatever the title height H is.
			DnrLevelContent.Size = new Size( DnrLevelTitle.Width, 65 - (5 + DnrLevelTitle.Height) );
			DnrLevelContent.BackColor = ColorStore.DefaultBackColor;
			
			this.Controls.Add( DnrLevelTitle );
			this.Controls.Add( DnrLevelContent );
			
			// The back image is filled with the default back color before the scale is drawn at
			// (33,26), so the uncovered area blends with the popup.
			Image bmp2 = new Bitmap(DnrLevelContent.Width, DnrLevelContent.Height);
			using( Graphics g = Graphics.FromImage( bmp2 ) ) {
				using( var drawBmp = ResourceData.Load("\\FilterPopup\\Text\\Memori_DNR_LEVEL_218x14.png") ) {
					g.Clear( ColorStore.DefaultBackColor );
					g.DrawImage( drawBmp, new Point(33,26) );
				}
			}
			
			//スライダを作る
			DnrLevelSlider = new CustomSlider("DnrLevelSlider" ,226);
			DnrLevelSlider.BackImage = bmp2;
			DnrLevelSlider.SliderLocation = new Point(27, 6);
			DnrLevelSlider.Size = DnrLevelContent.Size;
			DnrLevelSlider.MaxValue = 14;
			DnrLevelSlider.Current = 0;
			DnrLevelSlider.DoDraw();
			DnrLevelContent.Controls.Add( DnrLevelSlider );
			
			//このポップアップウィンドウの大きさの設定
			{
				//NRlevelの数値表示パネルを作る
				Image levelText = TextImages.NumValue.GetTextImage(DnrLevelSlider.MaxValue, 0);
				DnrLevelValue = new KamePanel("DnrLevelValue");
				DnrLevelValue.BackColor = ColorStore.AreaBlack;
				DnrLevelValue.Location = new Point( 204, 3 );
				DnrLevelValue.Size = levelText.Size;
				DnrLevelTitle.Controls.Add( DnrLevelValue );
				
				this.MaximumSize = new Size(284, 64);
				// The height of 64 equals the content's bottom edge computed above.
				this.Size = this.MaximumSize;
			}			
		}
	}
}
