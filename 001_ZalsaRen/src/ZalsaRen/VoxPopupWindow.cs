using System.Drawing;
using System.Windows.Forms;

namespace ZalsaRen
{
    // VOX ポップアップ (VOX GAIN / VOX DELAY / ANTI VOX)
    class VoxPopupWindow : WellavioBasicBox
    {
        private MyVoxPopupButtons VoxPopupButtons;
        private WellavioPanel VoxTitle;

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
            this.VoxPopupButtons = ButtonStore.GetVoxPopupButtons();
            this.BackColor = ColorStore.DefaultBackColor;

            // タイトル + Ｘボタン
            this.VoxTitle = new WellavioPanel("VoxTitle");
            this.VoxTitle.Location = new Point(4, 4);
            this.VoxTitle.Size = VoxPopupButtons.TitleBar_Gray77_276x16_R3.Size;
            this.VoxTitle.BackgroundImage = VoxPopupButtons.TitleBar_Gray77_276x16_R3;
            Close_Button = VoxPopupButtons.Close_Button;
            Close_Button.Location = new Point(VoxTitle.Width - Close_Button.Width - 1, 0);
            Close_Button.DoDraw();
            this.VoxTitle.Controls.Add(Close_Button);
            this.Controls.Add(this.VoxTitle);

            int y = this.VoxTitle.Bottom;
            cre_Content("VoxGain", "VOX GAIN", 100, TextImages.NumValue.GetTextImage(100, 0), ref y, out VoxGainContent, out VoxGainSlider, out VoxGainValue);
            cre_Content("VoxDelay", "VOX DELAY", 60, TextImages.DelayValue.GetTextImage(3000, 0), ref y, out VoxDelayContent, out VoxDelaySlider, out VoxDelayValue);
            cre_Content("AntiVox", "ANTI VOX", 100, TextImages.NumValue.GetTextImage(100, 0), ref y, out AntiVoxContent, out AntiVoxSlider, out AntiVoxValue);

            this.MaximumSize = new Size(284, y + 4);
            this.Size = this.MaximumSize;
        }

        // 項目名・スライダー・値の一段
        private void cre_Content(string name, string title, int max, Image value_img, ref int y,
            out WellavioBasicBox content, out CustomSlider slider, out WellavioPanel value)
        {
            content = new WellavioBasicBox(name + "Content");
            content.Location = new Point(0, y);
            content.Size = new Size(this.VoxTitle.Width + 8, 44);
            content.BackColor = ColorStore.DefaultBackColor;

            Image back = new Bitmap(content.Width, content.Height);
            using (Graphics g = Graphics.FromImage(back))
            using (Font font = new Font("Arial", 11, FontStyle.Bold, GraphicsUnit.Pixel))
            {
                g.Clear(ColorStore.DefaultBackColor);
                TextRenderer.DrawText(g, title, font, new Point(8, 2), ColorStore.TextWhite, TextFormatFlags.NoPadding);
            }

            slider = new CustomSlider(name + "Slider", 216);
            slider.BackImage = back;
            slider.SliderLocation = new Point(8, 20);
            slider.Size = content.Size;
            slider.MaxValue = max;
            slider.Current = 0;
            slider.DoDraw();
            content.Controls.Add(slider);

            value = new WellavioPanel(name + "Value");
            value.BackColor = ColorStore.AreaBlack;
            value.Size = value_img.Size;
            value.Location = new Point(content.Width - value.Width - 12, 2);
            slider.Controls.Add(value);

            this.Controls.Add(content);
            y = content.Bottom;
        }
    }
}
