/*
 * Builds the bitmap sets for three groups of on-screen buttons: the clarifier RX/TX pair with its
 * group label, the filter buttons, and the mode and band selection buttons. Each group class has a
 * creation method that takes another instance of the same class. When that argument is null, it
 * loads background PNGs through ResourceData.Load and draws a text glyph onto them with GDI+,
 * using font families from FontStore.Table and colors from ColorStore. Otherwise it takes the
 * image sets from the given instance instead of drawing new ones. In both cases each button's Size
 * is then read from its OffNormal image, so the image set must be assigned before that line runs.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;

namespace ZalsaRen
{
/// <summary>
/// Holds the clarifier group label image and the RX and TX buttons; cre must run before any of them
/// are drawn.
/// </summary>
class MyClarButtons
{

#region[CLAR Button]
	/// <summary>
	/// Group label image, either drawn in cre or taken from the shared instance.
	/// </summary>
	public Image ClarGroupImage;

	public Y6Button Clar_RX_Button = new Y6Button("Clar_RX_Button");
	public Y6Button Clar_TX_Button = new Y6Button("Clar_TX_Button");

	/// <summary>
	/// Fills the label and both buttons in three independent blocks, each choosing between drawing
	/// and sharing on share == null. A non-null share needs to have run cre already: Size reads
	/// OffNormal from the images taken from it, and a null ButtonImages there throws
	/// NullReferenceException.
	/// </summary>
	public void cre(MyClarButtons share)
	{

		//ClarGroupImage
		if(share == null){
		const string Text = "`";
		
		// The loaded image is drawn on directly and kept as ClarGroupImage, so it is not disposed
		// here.
		Image imgCG = ResourceData.Load(@"\Button\s174x24\BN174x24_NonoWh.png");

		// Text origin 23 px from the left edge, at the top.
		Point Pos16  = new Point(0+23, 0);
		using(Graphics g = Graphics.FromImage(imgCG)){
			using(SolidBrush fontbrush16 = new SolidBrush(ColorStore.TextWhite)){
			// GraphicsUnit.Pixel makes the 7 a pixel height rather than a point size.
			using(Font font16 = new Font(FontStore.Table.font03Text.FontFamily, 7, FontStyle.Regular, GraphicsUnit.Pixel)){
				g.SmoothingMode = SmoothingMode.AntiAlias;//None
				g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
			
				g.DrawString(Text, font16, fontbrush16, Pos16);
			}}
		}

		ClarGroupImage = imgCG;
		} else{
		ClarGroupImage = share.ClarGroupImage;
		}
		
		if(share == null){
		const string Text = "r";
		Y6_Images Images = new Y6_Images();
		// Six states, On/Off by Normal/Hover/Pressed. The On states use orange text and the Off
		// states white. Both pressed states share the pressed background and use TextOrange2 and
		// TextBlack instead.
		Images.On_Normal = cre_Button("BN40x15_BkoGr128_Nor", ColorStore.TextOrange, Text);
		Images.OffNormal = cre_Button("BN40x15_BkoGr128_Nor", ColorStore.TextWhite, Text);
		Images.On_Hover = cre_Button("BN40x15_Gr77oWh_Hov", ColorStore.TextOrange, Text);
		Images.OffHover = cre_Button("BN40x15_Gr77oWh_Hov", ColorStore.TextWhite, Text);
		Images.On_Pressed = cre_Button("BN40x15_Gr204oWh_Prs", ColorStore.TextOrange2, Text);
		Images.OffPressed = cre_Button("BN40x15_Gr204oWh_Prs", ColorStore.TextBlack, Text);
		Clar_RX_Button.ButtonImages = Images;
		} else{
		Clar_RX_Button.ButtonImages = share.Clar_RX_Button.ButtonImages;
		}
		// Button size follows the background bitmap rather than a fixed value.
		Clar_RX_Button.Size = Clar_RX_Button.ButtonImages.OffNormal.Size;
		
		if(share == null){
		const string Text = "t";
		Y6_Images Images = new Y6_Images();
		Images.On_Normal = cre_Button("BN40x15_BkoGr128_Nor", ColorStore.TextOrange, Text);
		Images.OffNormal = cre_Button("BN40x15_BkoGr128_Nor", ColorStore.TextWhite, Text);
		Images.On_Hover = cre_Button("BN40x15_Gr77oWh_Hov", ColorStore.TextOrange, Text);
		Images.OffHover = cre_Button("BN40x15_Gr77oWh_Hov", ColorStore.TextWhite, Text);
		Images.On_Pressed = cre_Button("BN40x15_Gr204oWh_Prs", ColorStore.TextOrange2, Text);
		Images.OffPressed = cre_Button("BN40x15_Gr204oWh_Prs", ColorStore.TextBlack, Text);
		Clar_TX_Button.ButtonImages = Images;
		} else{
		Clar_TX_Button.ButtonImages = share.Clar_TX_Button.ButtonImages;
		}
		Clar_TX_Button.Size = Clar_TX_Button.ButtonImages.OffNormal.Size;

	}

	/// <summary>
	/// Loads a background from the s40x15 folder by file name, draws the text centred in 22 px
	/// type, and returns the loaded image itself with the text on it.
	/// </summary>
	private static Image cre_Button(string png, Color fore_color, string text)
	{
		const int FontSize  = 22;

		//40x15
		Image imgCR = ResourceData.Load(@"\Button\s40x15\"+png+".png");

		//Font
		RectangleF bound_br = new Rectangle(new Point(1,1-2), imgCR.Size);

		// The bound passed to DrawString starts at (1,-1) with the full image size, so centring
		// moves the text 1 px right and 1 px up. For a 40x15 image the centre goes from (20,7.5)
		// to (21,6.5).
		StringFormat sf = new StringFormat();
		sf.Alignment = StringAlignment.Center;
		sf.LineAlignment = StringAlignment.Center;

		using(Graphics g = Graphics.FromImage(imgCR)){
		using(SolidBrush fontbrush_br = new SolidBrush(fore_color)){
		using(Font font_br = new Font(FontStore.Table.font055Text.FontFamily, FontSize, FontStyle.Regular, GraphicsUnit.Pixel)){
			g.SmoothingMode = SmoothingMode.AntiAlias;//None
			g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

			//Font
			g.DrawString(text, font_br, fontbrush_br, bound_br, sf);
		}}
		}

		return imgCR;
	}
#endregion


}//class
}//namespace




namespace ZalsaRen
{


/// <summary>
/// Creates the image sets for the eight filter buttons; cre_FilterButtons fills them, either by
/// drawing or by taking them from another instance.
/// </summary>
class MyFilterButtons
{

/// <summary>
/// Chooses the background files, font size and indicator offset used by cre_ActButton.
/// </summary>
public enum Y6Act_ButtonSize
{
s60x30,s60x24,s60x18
}

public Y6ActButton SHIFT_Button = new Y6ActButton("SHIFT_Button");
public Y6ActButton WIDTH_Button = new Y6ActButton("WIDTH_Button");
public Y6ActButton NB_Button = new Y6ActButton("NB_Button");
public Y6ActButton DNR_Button = new Y6ActButton("DNR_Button");
public Y6ActButton DNF_Button = new Y6ActButton("DNF_Button");
public Y6ActButton NOTCH_Button = new Y6ActButton("NOTCH_Button");
public Y6ActButton CONT_Button = new Y6ActButton("CONT_Button");
public Y6ActButton APF_Button = new Y6ActButton("APF_Button");

public void SetPattern(int ptn)
{
	switch(ptn){
	case 00+1:
		break;
	case 00+2:
		break;
	case 00+3:
		break;
	case 00+4:
		break;
	case 00+5:
		break;
	case 00+6:
		break;
	case 00+7:
		break;
	case 00+8:
		break;
	}
}
/// <summary>
/// SHIFT and WIDTH get the no-indicator set from cre_ActNiButton. The other six use cre_ActButton
/// at s60x30. As in the clarifier class, a non-null share must already hold its images.
/// </summary>
public void cre_FilterButtons(MyFilterButtons share)
{
		//SHIFT
		if(share == null){
		const string Text = "a";
		SHIFT_Button.ButtonImages = cre_ActNiButton(Text);
		} else{
		SHIFT_Button.ButtonImages = share.SHIFT_Button.ButtonImages;
		}
		SHIFT_Button.Size = SHIFT_Button.ButtonImages.OffNormal.Size;

		//WIDTH
		if(share == null){
		const string Text = "b";
		WIDTH_Button.ButtonImages = cre_ActNiButton(Text);
		} else{
		WIDTH_Button.ButtonImages = share.WIDTH_Button.ButtonImages;
		}
		WIDTH_Button.Size = WIDTH_Button.ButtonImages.OffNormal.Size;

		//NB
		if(share == null){
		const string Text = "c";
		NB_Button.ButtonImages = cre_ActButton(Text,Y6Act_ButtonSize.s60x30);
		} else{
		NB_Button.ButtonImages = share.NB_Button.ButtonImages;
		}
		NB_Button.Size = NB_Button.ButtonImages.OffNormal.Size;

		//DNR
		if(share == null){
		const string Text = "d";
		DNR_Button.ButtonImages = cre_ActButton(Text,Y6Act_ButtonSize.s60x30);
		} else{
		DNR_Button.ButtonImages = share.DNR_Button.ButtonImages;
		}
		DNR_Button.Size = DNR_Button.ButtonImages.OffNormal.Size;

		//DNF
		if(share == null){
		const string Text = "e";
		DNF_Button.ButtonImages = cre_ActButton(Text,Y6Act_ButtonSize.s60x30);
		} else{
		DNF_Button.ButtonImages = share.DNF_Button.ButtonImages;
		}
		DNF_Button.Size = DNF_Button.ButtonImages.OffNormal.Size;

		//NOTCH
		if(share == null){
		const string Text = "f";
		NOTCH_Button.ButtonImages = cre_ActButton(Text,Y6Act_ButtonSize.s60x30);
		} else{
		NOTCH_Button.ButtonImages = share.NOTCH_Button.ButtonImages;
		}
		NOTCH_Button.Size = NOTCH_Button.ButtonImages.OffNormal.Size;

		//CONT
		if(share == null){
		const string Text = "g";
		CONT_Button.ButtonImages = cre_ActButton(Text,Y6Act_ButtonSize.s60x30);
		} else{
		CONT_Button.ButtonImages = share.CONT_Button.ButtonImages;
		}
		CONT_Button.Size = CONT_Button.ButtonImages.OffNormal.Size;

		//APF
		if(share == null){
		const string Text = "h";
		APF_Button.ButtonImages = cre_ActButton(Text,Y6Act_ButtonSize.s60x30);
		} else{
		APF_Button.ButtonImages = share.APF_Button.ButtonImages;
		}
		APF_Button.Size = APF_Button.ButtonImages.OffNormal.Size;

}







//----------------------------------
public static Y6Act_Images cre_ActButton(string s,Y6Act_ButtonSize size)
{
// The initial values equal the s60x30 case, so a size outside the three cases falls back to them.
int ON_ChgTexX = 19;
int ON_ChgTexY = 5;
int FontSize = 12;
string Back_Image_OfNor = @"\Button\s60x30+2\BG60x30+2_GroGr_OfNor.png";
string Back_Image_OfHov = @"\Button\s60x30+2\BG60x30+2_GroGr_OfHov.png";
string Back_Image_OfPrs = @"\Button\s60x30+2\BG60x30+2_GroGr_OfPrs.png";
string Back_Image_OnNor = @"\Button\s60x30+2\BG60x30+2_BloG26_OnNor.png";
string Back_Image_OnHov = @"\Button\s60x30+2\BG60x30+2_BloG26_OnHov.png";
string Back_Image_OnPrs = @"\Button\s60x30+2\BG60x30+2_BloG26_OnPrs.png";
// Only the Off background paths, the font size and the indicator offsets depend on size. The On
// background paths keep their initial 60x30+2 values for every size.
switch(size){
case Y6Act_ButtonSize.s60x30:
	//60x30
		Back_Image_OfNor = @"\Button\s60x30+2\BG60x30+2_GroGr_OfNor.png";
		Back_Image_OfHov = @"\Button\s60x30+2\BG60x30+2_GroGr_OfHov.png";
		Back_Image_OfPrs = @"\Button\s60x30+2\BG60x30+2_GroGr_OfPrs.png";
		FontSize = 12;
		ON_ChgTexX = 19;
		ON_ChgTexY = 5;
	break;
case Y6Act_ButtonSize.s60x24:
	//60x24r4i
		Back_Image_OfNor = @"\Button\s60x24r4i\BG60x24r4i_GroGr_Nor.png";
		Back_Image_OfHov = @"\Button\s60x24r4i\BG60x24r4i_GroGr_Hov.png";
		Back_Image_OfPrs = @"\Button\s60x24r4i\BG60x24r4i_GroGr_Prs.png";
		FontSize = 10;
		ON_ChgTexX = 17;
		ON_ChgTexY = 2;
	break;
case Y6Act_ButtonSize.s60x18:
	//60x18r4i
		Back_Image_OfNor = @"\Button\s60x18r4i\BG60x18r4i_GroGr_Nor.png";
		Back_Image_OfHov = @"\Button\s60x18r4i\BG60x18r4i_GroGr_Hov.png";
		Back_Image_OfPrs = @"\Button\s60x18r4i\BG60x18r4i_GroGr_Prs.png";
		FontSize = 7;
		ON_ChgTexX = 17;
		ON_ChgTexY = 1;
	break;
}

//Indi
using(Image UpIndi = ResourceData.Load (@"\Indi\Indi26x8_R255.png")){

//NotOn
using(Image imgOfNor = ResourceData.Load(Back_Image_OfNor)){
using(Image imgOfHov = ResourceData.Load(Back_Image_OfHov)){
using(Image imgOfPrs = ResourceData.Load(Back_Image_OfPrs)){
// FilterChangeBmp returns a copy of each background with the indicator drawn at (ON_ChgTexX,
// ON_ChgTexY), for example (19,5) at s60x30. The using blocks dispose every loaded and stamped
// image when the method returns. This is acceptable because cre_FilterStat draws onto its own new
// Bitmap copies first.
using(Image imgOfIndNor = FilterChangeBmp(imgOfNor, UpIndi, ON_ChgTexX, ON_ChgTexY)){
using(Image imgOfIndHov = FilterChangeBmp(imgOfHov, UpIndi, ON_ChgTexX, ON_ChgTexY)){
using(Image imgOfIndPrs = FilterChangeBmp(imgOfPrs, UpIndi, ON_ChgTexX, ON_ChgTexY)){

//On
using(Image imgOnNor = ResourceData.Load(Back_Image_OnNor)){
using(Image imgOnHov = ResourceData.Load(Back_Image_OnHov)){
using(Image imgOnPrs = ResourceData.Load(Back_Image_OnPrs)){
using(Image imgOnIndNor = FilterChangeBmp(imgOnNor, UpIndi, ON_ChgTexX, ON_ChgTexY)){
using(Image imgOnIndHov = FilterChangeBmp(imgOnHov, UpIndi, ON_ChgTexX, ON_ChgTexY)){
using(Image imgOnIndPrs = FilterChangeBmp(imgOnPrs, UpIndi, ON_ChgTexX, ON_ChgTexY)){

//Not On
Image[] OfNor_st = new Image[]{ imgOfNor, imgOfIndNor };
Image[] OfHov_st = new Image[]{ imgOfHov, imgOfIndHov };
Image[] OfPrs_st = new Image[]{ imgOfPrs, imgOfIndPrs };

//On
Image[] OnNor_st = new Image[]{ imgOnNor, imgOnIndNor };
Image[] OnHov_st = new Image[]{ imgOnHov, imgOnIndHov };
Image[] OnPrs_st = new Image[]{ imgOnPrs, imgOnIndPrs };

// In each pair, index 0 is the plain background and index 1 the copy with the indicator. The On_*
// states take index 1 and the Off* states take index 0. The plain states use the Of backgrounds
// and the Act_* states use the On backgrounds, giving twelve state images plus a disabled one.
Y6Act_Images Images = new Y6Act_Images();
	// The disabled image is the plain Off normal background with gray 77 text.
	Images.Dis_Image = cre_FilterStat(OfNor_st[0], ColorStore.TextGray77, s, FontSize);

	Images.On_Normal = cre_FilterStat(OfNor_st[1], ColorStore.TextWhite, s, FontSize);
	Images.OffNormal = cre_FilterStat(OfNor_st[0], ColorStore.TextWhite, s, FontSize);
	Images.On_Hover = cre_FilterStat(OfHov_st[1], ColorStore.TextWhite, s, FontSize);
	Images.OffHover = cre_FilterStat(OfHov_st[0], ColorStore.TextWhite, s, FontSize);
	// Pressed states use gray 153 text on the plain set and TextBlue1 on the Act set.
	Images.On_Pressed = cre_FilterStat(OfPrs_st[1], ColorStore.TextGray153, s, FontSize);
	Images.OffPressed = cre_FilterStat(OfPrs_st[0], ColorStore.TextGray153, s, FontSize);

	Images.Act_On_Normal = cre_FilterStat(OnNor_st[1], ColorStore.TextWhite, s, FontSize);
	Images.Act_OffNormal = cre_FilterStat(OnNor_st[0], ColorStore.TextWhite, s, FontSize);
	Images.Act_On_Hover = cre_FilterStat(OnHov_st[1], ColorStore.TextWhite, s, FontSize);
	Images.Act_OffHover = cre_FilterStat(OnHov_st[0], ColorStore.TextWhite, s, FontSize);
	Images.Act_On_Pressed = cre_FilterStat(OnPrs_st[1], ColorStore.TextBlue1, s, FontSize);
	Images.Act_OffPressed = cre_FilterStat(OnPrs_st[0], ColorStore.TextBlue1, s, FontSize);

return Images;
}}}}}}
}}}}}}
}
}
//





//----------------------------------
public static Y6Act_Images cre_ActNiButton(string s)
{
// Same state layout as cre_ActButton, but with the NI backgrounds, no indicator stamp, a fixed 12
// px font, and text centred on both axes by cre_FilterStatNi.
string Back_Image_OfNor = @"\Button\s60x30+2\BG60x30+2NI_GroGr_OfNor.png";
string Back_Image_OfHov = @"\Button\s60x30+2\BG60x30+2NI_GroGr_OfHov.png";
string Back_Image_OfPrs = @"\Button\s60x30+2\BG60x30+2NI_GroGr_OfPrs.png";
string Back_Image_OnNor = @"\Button\s60x30+2\BG60x30+2NI_BloG26_OnNor.png";
string Back_Image_OnHov = @"\Button\s60x30+2\BG60x30+2NI_BloG26_OnHov.png";
string Back_Image_OnPrs = @"\Button\s60x30+2\BG60x30+2NI_BloG26_OnPrs.png";

//NotOn
using(Image imgOfNor = ResourceData.Load(Back_Image_OfNor)){
using(Image imgOfHov = ResourceData.Load(Back_Image_OfHov)){
using(Image imgOfPrs = ResourceData.Load(Back_Image_OfPrs)){

//On
using(Image imgOnNor = ResourceData.Load(Back_Image_OnNor)){
using(Image imgOnHov = ResourceData.Load(Back_Image_OnHov)){
using(Image imgOnPrs = ResourceData.Load(Back_Image_OnPrs)){

Y6Act_Images Images = new Y6Act_Images();
	Images.Dis_Image = cre_FilterStatNi(imgOfNor, ColorStore.TextGray77, s, 12);

	// The chained assignment stores one Image object in both the On_ and Off slots, so these
	// buttons look the same whether on or off. Disposing one slot would also dispose the other.
	Images.On_Normal = Images.OffNormal = cre_FilterStatNi(imgOfNor, ColorStore.TextWhite, s, 12);
	Images.On_Hover = Images.OffHover = cre_FilterStatNi(imgOfHov, ColorStore.TextWhite, s, 12);
	Images.On_Pressed = Images.OffPressed = cre_FilterStatNi(imgOfPrs, ColorStore.TextGray153, s, 12);

	Images.Act_On_Normal = Images.Act_OffNormal = cre_FilterStatNi(imgOnNor, ColorStore.TextWhite, s, 12);
	Images.Act_On_Hover = Images.Act_OffHover = cre_FilterStatNi(imgOnHov, ColorStore.TextWhite, s, 12);
	Images.Act_On_Pressed = Images.Act_OffPressed = cre_FilterStatNi(imgOnPrs, ColorStore.TextBlue1, s, 12);

return Images;
}}}
}}}
}
//


private static Image FilterChangeBmp(Image base_bmp,Image up_indi, int x,int y)
{
// Works on a copy so that base_bmp stays unmarked, since the same background is also used as the
// plain index-0 variant.
Image Chg = new Bitmap(base_bmp);
using(Graphics g = Graphics.FromImage(Chg)){
	g.DrawImage(up_indi, new Point(x,y));
}
return Chg;
}

/// <summary>
/// Draws text onto a copy of base_bmp, centred horizontally and top-aligned, with its top edge at a
/// y offset chosen by font size: 12 gives 16, 10 gives 11, 7 gives 9, and any other size gives 16.
/// The x offset is always 1. Because the rectangle keeps the full image width but starts at x 1, a
/// 60 px wide image centres the text at x 31 instead of 30.
/// </summary>
private static Image cre_FilterStat(Image base_bmp,Color fore_color, string text, int font_size)
{
int ChgPosX = 0;
int ChgPosY = 0;
Image Chg = new Bitmap(base_bmp);

if(font_size == 12){
	ChgPosX = 0+1;
	ChgPosY = 16;
} else if(font_size == 10){
	ChgPosX = 0+1;
	ChgPosY = 11;
} else if(font_size == 7){
	ChgPosX = 0+1;
	ChgPosY = 9;
} else{
	ChgPosX = 0+1;
	ChgPosY = 16;
}

//Font
RectangleF bound = new Rectangle(new Point(ChgPosX,ChgPosY), Chg.Size);

//String
StringFormat sf = new StringFormat();
sf.Alignment = StringAlignment.Center;
sf.LineAlignment = StringAlignment.Near;

using(Graphics g = Graphics.FromImage(Chg)){
using(SolidBrush fontbrush = new SolidBrush(fore_color)){
using(Font font = new Font(FontStore.Table.font03Text.FontFamily, font_size, FontStyle.Regular, GraphicsUnit.Pixel)){
	// No smoothing plus SingleBitPerPixel gives hard-edged glyphs, unlike the antialiased text in
	// the clarifier and mode/band buttons.
	g.SmoothingMode = SmoothingMode.None;
	g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixel;

	//Font
	g.DrawString(text, font, fontbrush, bound, sf);
}}
}

return Chg;
}

/// <summary>
/// Like cre_FilterStat, but centred on both axes within a rectangle offset by (1,1), whatever the
/// font size.
/// </summary>
private static Image cre_FilterStatNi(Image base_bmp,Color fore_color, string text, int font_size)
{
Image Chg = new Bitmap(base_bmp);

//Font
RectangleF bound = new Rectangle(new Point(1,1), Chg.Size);

//String
StringFormat sf = new StringFormat();
sf.Alignment = StringAlignment.Center;
sf.LineAlignment = StringAlignment.Center;

using(Graphics g = Graphics.FromImage(Chg)){
using(SolidBrush fontbrush = new SolidBrush(fore_color)){
using(Font font = new Font(FontStore.Table.font03Text.FontFamily, font_size, FontStyle.Regular, GraphicsUnit.Pixel)){
	g.SmoothingMode = SmoothingMode.None;
	g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixel;

	//Font
	g.DrawString(text, font, fontbrush, bound, sf);
}}
}

return Chg;
}




}//class
}//namespace



namespace ZalsaRen
{
/// <summary>
/// Creates the mode and band selection button arrays; cre_Mode and cre_Band are independent and
/// each can draw or share.
/// </summary>
class MySelect_Mode_Band_Buttons
{
/// <summary>
/// One button per entry of ModeConverter.Table.FontTextList.
/// </summary>
public Y6Button[] Mode_Buttons;
public void cre_Mode(MySelect_Mode_Band_Buttons share)
{
	string[] FontText = ModeConverter.Table.FontTextList;
	// When share is given, its Mode_Buttons must already exist and be at least as long as
	// FontTextList.
	Mode_Buttons = cre_Buttons(FontText, share != null, (share != null) ? share.Mode_Buttons : null);
}

public Y6Button[] Band_Buttons;
public void cre_Band(MySelect_Mode_Band_Buttons share)
{
	// Twelve band buttons, one per glyph string.
	string[] FontText = new string[]{"a","b","c","d","e","f","g","h","i","j","k","l"};
	Band_Buttons = cre_Buttons(FontText, share != null, (share != null) ? share.Band_Buttons : null);
}

/// <summary>
/// Builds one new Y6Button per text, all named "Band_Mode", and draws or shares only their images.
/// When sharing, share_buttons must have at least font_text.Length entries. Otherwise indexing
/// throws IndexOutOfRangeException, and a null array throws NullReferenceException. An empty
/// font_text gives an empty array.
/// </summary>
private static Y6Button[] cre_Buttons(string[] font_text, bool is_share, Y6Button[] share_buttons)
{
	Y6Button[] buttons = new Y6Button[font_text.Length];
	for(int i=0; i<font_text.Length; i++){
		string text = font_text[i];

		Y6Button b = new Y6Button("Band_Mode");
		if(is_share == false){
			b.ButtonImages = cre_ButtonImages(text);
		} else{
			b.ButtonImages = share_buttons[i].ButtonImages;
		}
		b.Size = b.ButtonImages.OffNormal.Size;

		buttons[i] = b;
	}

	return buttons;
}

/// <summary>
/// Loads six backgrounds, rounded for On and square for Off. It draws the same text on each and
/// disposes the loaded images once the drawn copies exist.
/// </summary>
private static Y6_Images cre_ButtonImages(string s)
{
string Back_Image_OnNor = @"\Button\s60x24\BG60x24r3+3_Bl2oGr_OnNor.png";
string Back_Image_OfNor = @"\Button\s60x24\BG60x24+3_GroGr_OfNor.png";
string Back_Image_OnHov = @"\Button\s60x24\BG60x24r3+3_Bl2oGr_OnHov.png";
string Back_Image_OfHov = @"\Button\s60x24\BG60x24+3_GroGr_OfHov.png";
string Back_Image_OnPrs = @"\Button\s60x24\BG60x24r3+3_Bl2oGr_OnPrs.png";
string Back_Image_OfPrs = @"\Button\s60x24\BG60x24+3_GroGr_OfPrs.png";

//On
using(Image imgOnNor = ResourceData.Load(Back_Image_OnNor)){
using(Image imgOfNor = ResourceData.Load(Back_Image_OfNor)){
using(Image imgOnHov = ResourceData.Load(Back_Image_OnHov)){
using(Image imgOfHov = ResourceData.Load(Back_Image_OfHov)){
using(Image imgOnPrs = ResourceData.Load(Back_Image_OnPrs)){
using(Image imgOfPrs = ResourceData.Load(Back_Image_OfPrs)){

Y6_Images Images = new Y6_Images();

	// On states use white text with a black shadow and Off states black text with none;
	// Color.Empty makes cre_Button skip the shadow. Pressed states invert this: gray 128 with a
	// white shadow when on, and plain white when off.
	Images.On_Normal = cre_Button(imgOnNor, ColorStore.TextWhite, s, ColorStore.TextShadowBlack);
	Images.OffNormal = cre_Button(imgOfNor, ColorStore.TextBlack, s, Color.Empty);

	Images.On_Hover = cre_Button(imgOnHov, ColorStore.TextWhite, s, ColorStore.TextShadowBlack);
	Images.OffHover = cre_Button(imgOfHov, ColorStore.TextBlack, s, Color.Empty);

	Images.On_Pressed = cre_Button(imgOnPrs, ColorStore.TextGray128, s, ColorStore.TextShadowWhite);
	Images.OffPressed = cre_Button(imgOfPrs, ColorStore.TextWhite, s, Color.Empty);

return Images;
}//using
}//using
}//using
}//using
}//using
}//using
}


/// <summary>
/// Draws 32 px centred text onto a copy of back. The bound starts at (0,-2), so the text sits 2 px
/// above centre.
/// </summary>
private static Image cre_Button(Image back, Color fore_color,
	string text, Color shadow)
{
const int FontSize = 32;
int ChgPosX = 0+0;
int ChgPosY = 0-2;
Image Chg = new Bitmap(back);

//Font
RectangleF bound = new Rectangle(new Point(ChgPosX,ChgPosY), Chg.Size);

StringFormat sf = new StringFormat();
sf.Alignment = StringAlignment.Center;
sf.LineAlignment = StringAlignment.Center;

using(Graphics g = Graphics.FromImage(Chg)){
using(SolidBrush shadowbrush = new SolidBrush(shadow)){
using(SolidBrush fontbrush = new SolidBrush(fore_color)){
using(Font font = new Font(FontStore.Table.font045Text.FontFamily, FontSize, FontStyle.Regular, GraphicsUnit.Pixel)){
	g.SmoothingMode = SmoothingMode.AntiAlias;//None
	g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

	// The shadow is drawn first, shifted 1 px right and down, so the main text covers it. The
	// transform is then shifted back by (-1,-1) so the main text lands at the unshifted position.
	if(shadow != Color.Empty){
	//Shadow
	g.TranslateTransform(1,1);//ShadowXY
	g.DrawString(text, font, shadowbrush, bound, sf);
	g.TranslateTransform(-1,-1);//ShadowXY
	}

	//Font
	g.DrawString(text, font, fontbrush, bound, sf);
}}}
}

return Chg;
}



}//class
}
