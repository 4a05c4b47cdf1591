/*
 * Builds the VOX popup from three stacked sections: gain, delay and anti-VOX. AddSection creates
 * one section per call: a title bar with the name drawn on it, a value panel on that bar, and a
 * content box holding a CustomSlider. The section is returned through out parameters, and the
 * first title also receives the close button.
 */
using System.Drawing;
using System.Drawing.Text;

namespace ZalsaRen
{
	/* VOX ポップアップ: VOX GAIN / VOX DELAY / ANTI VOX の 3 つのスライダー (MoniPopupWindow と同じ作り) */
	class VoxPopupWindow : WellavioBasicBox
	{
		const int SECTION_HEIGHT = 60;

		MyVoxPopupButtons VoxPopupButtons;

		public WellavioBasicBox VoxGainContent;
		public CustomSlider VoxGainSlider;
		public WellavioPanel VoxGainValue;

		public WellavioBasicBox VoxDelayContent;
		public CustomSlider VoxDelaySlider;
		public WellavioPanel VoxDelayValue;

		public WellavioBasicBox AntiVoxContent;
		public CustomSlider AntiVoxSlider;
		public WellavioPanel AntiVoxValue;

		public Y6Button Close_Button;

		public VoxPopupWindow(string name)
			: base(name)
		{
			VoxPopupButtons = ButtonStore.GetVoxPopupButtons();
			BackColor = ColorStore.DefaultBackColor;

			// Only the first section's title is kept, to hold the close button.
			WellavioPanel title = AddSection(0, "VOX GAIN", 100, TextImages.NumValue.GetTextImage(100, 0),
				out VoxGainContent, out VoxGainSlider, out VoxGainValue);
			AddSection(1, "VOX DELAY", 60, TextImages.DelayValue.GetTextImage(3000, 0),
				out VoxDelayContent, out VoxDelaySlider, out VoxDelayValue);
			AddSection(2, "ANTI VOX", 100, TextImages.NumValue.GetTextImage(100, 0),
				out AntiVoxContent, out AntiVoxSlider, out AntiVoxValue);

			// Ｘボタン
			Close_Button = VoxPopupButtons.Close_Button;
			// The close button sits 1 px from the right and top of the first title bar.
			Close_Button.Location = new Point(title.Width - Close_Button.Width - 1, 1);
			Close_Button.DoDraw();
			title.Controls.Add(Close_Button);

			// Three sections of 60 px plus the 4 px top margin give a height of 184.
			MaximumSize = new Size(284, SECTION_HEIGHT * 3 + 4);
			Size = MaximumSize;
		}

		WellavioPanel AddSection(int index, string text, int max_value, Image value_image,
			out WellavioBasicBox content, out CustomSlider slider, out WellavioPanel value)
		{
			// Section tops are 4, 64 and 124.
			int top = 4 + index * SECTION_HEIGHT;

			// タイトル
			Image backImg = new Bitmap(VoxPopupButtons.TitleBar_Gray77_276x16_R3);
			using (Graphics g = Graphics.FromImage(backImg))
			using (Font font = new Font(FontStore.Table.font11.FontFamily, 10, FontStyle.Regular, GraphicsUnit.Pixel))
			using (Brush brush = new SolidBrush(ColorStore.TextWhite)) {
				g.TextRenderingHint = TextRenderingHint.AntiAlias;
				g.DrawString(text, font, brush, 96, 3);
			}
			var title = new WellavioPanel(text + "Title");
			title.Location = new Point(4, top);
			title.Size = backImg.Size;
			title.BackgroundImage = backImg;

			content = new WellavioBasicBox(text + "Content");
			content.Location = new Point(0, title.Bottom);
			// The content fills the rest of the 60 px section below the title.
			content.Size = new Size(title.Width, SECTION_HEIGHT - title.Height);
			content.BackColor = ColorStore.DefaultBackColor;
			Controls.Add(title);
			Controls.Add(content);

			// スライダー
			Image gaugeImg = new Bitmap(content.Width, content.Height);
			using (Graphics g = Graphics.FromImage(gaugeImg)) {
				g.Clear(ColorStore.DefaultBackColor);
			}
			// The slider spans the whole content box. Its 216 px bar starts at (34, 6) and maps
			// 0..max_value.
			slider = new CustomSlider(text + "Slider", 216);
			slider.BackImage = gaugeImg;
			slider.SliderLocation = new Point(34, 6);
			slider.Size = content.Size;
			slider.MaxValue = max_value;
			// Setting Current raises no callback, so the owner must fill in the real values.
			slider.Current = 0;
			slider.DoDraw();
			content.Controls.Add(slider);

			// 値
			value = new WellavioPanel(text + "Value");
			value.BackColor = ColorStore.AreaBlack;
			value.Location = new Point(204, 3);
			// The panel takes its size from a sample text image for 100, or 3000 for the delay
			// section, and is placed on the title bar.
			value.Size = value_image.Size;
			title.Controls.Add(value);
			return title;
		}
	}
}
