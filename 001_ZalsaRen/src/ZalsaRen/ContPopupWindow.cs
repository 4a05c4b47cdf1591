/*
 * Builds a fixed-size popup with two stacked sections, level and width. Each section is a title
 * bar with a value panel, followed by a content box that holds a slider drawn over a scale image.
 * The level title also carries the channel's close button. Each content height is derived from its
 * title height, so the level block ends at y=64 and the width block ends at y=125, which is the
 * popup's own height.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaRen
{
	class ContPopupWindow : KameBasicBox
	{
		MyContPopupButtons ContPopupButtons;
		public KamePanel ContLevelTitle;
		private KameBasicBox ContLebvelContent;
		private KamePanel ContWidthTitle;
		private KameBasicBox ContWidthContent;

		public CustomSlider ContLevelSlider;
		public KamePanel ContLevelValue;
		public CustomSlider ContWidthSlider;
		public KamePanel ContWidthValue;
		public Y6Button Close_Button;
		
		/// <summary>
		/// ch selects which channel's button set is fetched, so the close button and title bar
		/// bitmap are taken from that set rather than created here.
		/// </summary>
		public ContPopupWindow( String name, int ch ) :base(name){
			ContPopupButtons = ButtonStore.GetContPopupButtons( ch );

			this.BackColor = ColorStore.DefaultBackColor;
			
			//タイトルバーをつくる
			Image TitleImg = new Bitmap( ContPopupButtons.TitleBar_Gray77_276x16_R3 );
			// TitleImg is a new Bitmap copied from the set's title bar, so drawing the label at
			// (81,3) leaves the set's own image unchanged.
			using( Graphics g = Graphics.FromImage( TitleImg ) ) {
				using( var drawBmp = ResourceData.Load("\\FilterPopup\\Text\\T_IF_CONT_LEVEL_113x10.png") ) {
					g.DrawImage( drawBmp, 81, 3 );
				}
			}
			
			ContLevelTitle = new KamePanel("ContLevelTitle");
			ContLevelTitle.Location = new Point( 4, 4 );
			ContLevelTitle.Size = TitleImg.Size;
			ContLevelTitle.BackgroundImage = TitleImg;
			
			//close button
			Close_Button = ContPopupButtons.Close_Button;
			// Right-aligned inside the title bar with a 1-pixel margin on top and right: x = title
			// width - button width - 1. For example, a 276-pixel title and a 14-pixel button put
			// it at x=261.
			ContPopupButtons.Close_Button.Location = new Point(ContLevelTitle.Width - ContPopupButtons.Close_Button.Width - 1, 1);
			ContPopupButtons.Close_Button.DoDraw();
			ContLevelTitle.Controls.Add( ContPopupButtons.Close_Button );
			
			//スライダのコンテンツ部分
			ContLebvelContent = new KameBasicBox("ContLevelContent");
			ContLebvelContent.Location = new Point( ContLevelTitle.Left, ContLevelTitle.Bottom );
			// The height is 60 minus the title height H, so with the title at y=4 the content ends
			// at 4 + H + (60 - H) = 64 for any H.
			ContLebvelContent.Size = new Size( ContLevelTitle.Width, 65 - (5 + ContLevelTitle.Height) );
			ContLebvelContent.BackColor = ColorStore.DefaultBackColor;
			
			this.Controls.Add( ContLevelTitle );
			this.Controls.Add( ContLebvelContent );

			{//レベルスライダ部分
				// The slider's back image is the size of the content box and is cleared to the
				// default back color, so the area around the scale image matches the popup.
				Image bmp2 = new Bitmap(ContLebvelContent.Width, ContLebvelContent.Height);
				using( Graphics g = Graphics.FromImage( bmp2 ) ) {
					using( var drawBmp = ResourceData.Load("\\FilterPopup\\Text\\Memori_CONT_LEVEL_259x12.png") ) {
						g.Clear( ColorStore.DefaultBackColor );
						g.DrawImage( drawBmp, new Point(6,26) );
					}
				}
				
				//スライダを作る
				ContLevelSlider = new CustomSlider("ContLevelSlider" ,256);
				ContLevelSlider.BackImage = bmp2;
				ContLevelSlider.SliderLocation = new Point(10, 6);
				ContLevelSlider.Size = ContLebvelContent.Size;
				ContLevelSlider.MaxValue = 60;//フィルタレベルの最大値は60
				ContLevelSlider.Current = 0;
				ContLevelSlider.DoDraw();
				ContLebvelContent.Controls.Add( ContLevelSlider );
			}
			
			{
				//NRlevelの数値表示パネルを作る
				Image levelText = TextImages.SNumValue.GetTextImage(ContLevelSlider.MaxValue, 0);
				ContLevelValue = new KamePanel("ContLevelValue");
				ContLevelValue.BackColor = ColorStore.AreaBlack;
				ContLevelValue.Location = new Point(205, 3);
				ContLevelValue.Size = levelText.Size;
				ContLevelTitle.Controls.Add( ContLevelValue );
			}


			//---
			//タイトルバーをつくる2
			Image TitleImg2 = new Bitmap( ContPopupButtons.TitleBar_Gray77_276x16_R3 );
			using( Graphics g = Graphics.FromImage( TitleImg2 ) ) {
				using( var drawBmp = ResourceData.Load("\\FilterPopup\\Text\\T_IF_CONT_WIDTH_109x10.png") ) {
					g.DrawImage( drawBmp, 83, 3 );
				}
			}
			
			ContWidthTitle = new KamePanel("ContWidthTitle");
			// The width title starts where the level content ends, at y=64.
			ContWidthTitle.Location = new Point( 4, ContLebvelContent.Bottom );
			ContWidthTitle.Size = TitleImg2.Size;
			ContWidthTitle.BackgroundImage = TitleImg2;
			
			//スライダのコンテンツ部分2
			ContWidthContent = new KameBasicBox("ContWidthContent");
			ContWidthContent.Location = new Point( ContWidthTitle.Left, ContWidthTitle.Bottom );
			// The height is 125 minus the title's bottom, so with the title at y=64 the content
			// ends at exactly 125, matching the popup's maximum height set below.
			ContWidthContent.Size = new Size( ContWidthTitle.Width, 125 - (ContWidthTitle.Top + ContWidthTitle.Height) );
			ContWidthContent.BackColor = ColorStore.DefaultBackColor;
			
			this.Controls.Add( ContWidthTitle );
			this.Controls.Add( ContWidthContent );
			
			{//ピークフィルタレベルスライダ部分
			Image ContWidthBmp = new Bitmap(ContWidthContent.Width, ContWidthContent.Height);
			using( Graphics g = Graphics.FromImage( ContWidthBmp ) ) {
				using( var drawBmp = ResourceData.Load("\\FilterPopup\\Text\\Memori_CONT_WIDTH_247x14.png") ) {
					g.Clear( ColorStore.DefaultBackColor );
					g.DrawImage( drawBmp, new Point(15,26) );
				}
			}
			
			//スライダを作る
			ContWidthSlider = new CustomSlider("ContWidthSlider" ,256);
			ContWidthSlider.BackImage = ContWidthBmp;
			ContWidthSlider.SliderLocation = new Point(9, 6);
			ContWidthSlider.Size = ContLebvelContent.Size;
			ContWidthSlider.MaxValue = 10;
			ContWidthSlider.Current = 0;
			ContWidthSlider.DoDraw();
			ContWidthContent.Controls.Add( ContWidthSlider );
			}
			
			//NRlevelの数値表示パネルを作る
			Image widthText = TextImages.NumValue.GetTextImage(ContWidthSlider.MaxValue, 0);
			ContWidthValue = new KamePanel("ContWidthValue");
			ContWidthValue.BackColor = ColorStore.AreaBlack;
			ContWidthValue.Location = new Point( 205, 3 );
			ContWidthValue.Size = widthText.Size;
			ContWidthTitle.Controls.Add( ContWidthValue );
			
			
			//このポップアップウィンドウの大きさの設定
			this.MaximumSize = new Size(284, 125);
			// Size is copied from MaximumSize, so the popup opens at its full 284x125 and cannot
			// grow beyond it.
			this.Size = this.MaximumSize;
		}
	}
}
