/*
 * Builds a panel of volume rows, where each setup_ method adds a KameBasicBox container at the
 * given point and fills it with a CustomSlider of the same size. The RxCh and BEEP rows first
 * place a speaker icon button at the point, then shift their container right by the icon's width.
 * The public fields stay null until the matching setup method runs. Calling a method again adds a
 * second set of controls and repoints the field at the new ones.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaRen
{
    internal class AudioSetupWindow: KameBasicBox
    {
        public KameBasicBox TX_Content;
        public CustomSlider TX_Slider;
        public KameBasicBox TXMONI_Content;
        public CustomSlider TXMONI_Slider;
        public KameBasicBox AMP_Content;
        public CustomSlider AMP_Slider;
        public Y6ImageListButton BEEP_Icon;
        public KameBasicBox BEEP_Content;
        public CustomSlider BEEP_Slider;
        public Y6ImageListButton[] RxCh_Icon = new Y6ImageListButton[2];
        public KameBasicBox[] RxCh_Content = new KameBasicBox[2];
        public CustomSlider[] RxCh_Slider = new CustomSlider[2];

        /// <summary>
        /// Shared by every row container, and each slider copies its container's size, so every
        /// slider covers its whole row.
        /// </summary>
        private Size ContentSize = new Size(240, 28); // 240x28

        /// <summary>
        /// The default constructor uses the system control color as background, while the named
        /// constructor leaves the background as the base class sets it.
        /// </summary>
        public AudioSetupWindow() : base("AudioSetupWindow")
        {
            BackColor = SystemColors.Control;
        }
        public AudioSetupWindow(string name):base(name)
        {
        }
        public void setup_TX(Point loc)
        {
            // TX
            TX_Content = new KameBasicBox("TX_Content");
            this.Controls.Add(TX_Content);
            TX_Content.Location = loc;
            TX_Content.Size = ContentSize;
            TX_Content.BackColor = BackColor;
            // This later assignment wins, so the TX container shows BlueViolet rather than the
            // window color.
            TX_Content.BackColor = Color.BlueViolet;

            TX_Slider = new CustomSlider("TX_Slider", 216);
            TX_Slider.BackColor = this.BackColor;
            TX_Slider.SliderLocation = new Point(9, 6);
            // The slider takes the container's full size at the container's origin, so it fills
            // the row.
            TX_Slider.Size = TX_Content.Size;
            TX_Slider.MaxValue = 100;
            TX_Slider.Current = 0;
            TX_Slider.DoDraw();
            TX_Content.Controls.Add(TX_Slider);
        }
        /// <summary>
        /// ch indexes the two-element RxCh arrays, so only 0 and 1 are valid; other values throw
        /// IndexOutOfRangeException at the first array store.
        /// </summary>
        public void setup_RxCh(Point loc, int ch)
        {
            // RxCh
            RxCh_Content[ch] = new KameBasicBox(String.Format("RxCh_Content[{0}]", ch));
            this.Controls.Add(RxCh_Content[ch]);
            // A fresh button set is created on every call, and only its GainSpeaker_Button is kept
            // and added to this window.
            RxCh_Icon[ch] = ButtonStore.CreateVolumeButtons().GainSpeaker_Button;
            // The icon sits 6 pixels below the row's top edge.
            RxCh_Icon[ch].Location = new Point(loc.X, loc.Y + 6);
            RxCh_Icon[ch].ImageIndex = 3;
            RxCh_Icon[ch].DoDraw();
            this.Controls.Add(RxCh_Icon[ch]);
            // loc is a struct copy, so shifting X moves only this row's container and leaves the
            // caller's Point unchanged; for example, loc (10,40) with a 24-pixel icon puts the
            // container at (34,40).
            loc.X += RxCh_Icon[ch].Width;
            RxCh_Content[ch].Location = loc;
            RxCh_Content[ch].Size = ContentSize;
            RxCh_Content[ch].BackColor = BackColor;
            var str = String.Format("RxCh_Slider[{0}]", ch);
            RxCh_Slider[ch] = new CustomSlider(str, 216);
            RxCh_Slider[ch].BackColor = this.BackColor;
            RxCh_Slider[ch].SliderLocation = new Point(9, 6);
            RxCh_Slider[ch].Size = RxCh_Content[ch].Size;
            RxCh_Slider[ch].MaxValue = 100;
            RxCh_Slider[ch].Current = 0;
            RxCh_Slider[ch].DoDraw();
            RxCh_Content[ch].Controls.Add(RxCh_Slider[ch]);
        }
        public void setup_TXMONI(Point loc)
        {
            // TXMONI
            TXMONI_Content = new KameBasicBox("TXMONI_Content");
            this.Controls.Add(TXMONI_Content);
            TXMONI_Content.Location = loc;
            TXMONI_Content.Size = ContentSize;
            TXMONI_Content.BackColor = BackColor;
            // The same override as the TX row, so this container is BlueViolet too.
            TXMONI_Content.BackColor = Color.BlueViolet;

            TXMONI_Slider = new CustomSlider("TXMONI_Slider", 216);
            TXMONI_Slider.BackColor = this.BackColor;
            TXMONI_Slider.SliderLocation = new Point(9, 6);
            TXMONI_Slider.Size = TXMONI_Content.Size;
            TXMONI_Slider.MaxValue = 100;
            TXMONI_Slider.Current = 0;
            TXMONI_Slider.DoDraw();
            TXMONI_Content.Controls.Add(TXMONI_Slider);
        }
        /// <summary>
        /// The AMP row has no icon and keeps the window background.
        /// </summary>
        public void setup_AMP(Point loc)
        {
            // AMP
            AMP_Content = new KameBasicBox("AMP_Content");
            this.Controls.Add(AMP_Content);
            AMP_Content.Location = loc;
            AMP_Content.Size = ContentSize;
            AMP_Content.BackColor = BackColor;

            AMP_Slider = new CustomSlider("AMP_Slider", 216);
            AMP_Slider.BackColor = this.BackColor;
            AMP_Slider.SliderLocation = new Point(9, 6);
            AMP_Slider.Size = AMP_Content.Size;
            // The AMP slider runs 0 to 30, while the other rows run 0 to 100.
            AMP_Slider.MaxValue = 30;
            AMP_Slider.Current = 0;
            AMP_Slider.DoDraw();
            AMP_Content.Controls.Add(AMP_Slider);
        }
        public void setup_BEEP(Point loc)
        {
            // BEEP
            BEEP_Content = new KameBasicBox("BEEP_Content");
            this.Controls.Add(BEEP_Content);
            // This uses the same icon-then-shift layout as setup_RxCh, with its own freshly
            // created button.
            BEEP_Icon = ButtonStore.CreateVolumeButtons().GainSpeaker_Button;
            BEEP_Icon.Location = new Point(loc.X, loc.Y + 6);
            BEEP_Icon.ImageIndex = 3;
            BEEP_Icon.DoDraw();
            this.Controls.Add(BEEP_Icon);
            loc.X += BEEP_Icon.Width;
            BEEP_Content.Location = loc;
            BEEP_Content.Size = ContentSize;
            BEEP_Content.BackColor = BackColor;

            BEEP_Slider = new CustomSlider("BEEP_Slider", 216);
            BEEP_Slider.BackColor = this.BackColor;
            BEEP_Slider.SliderLocation = new Point(9, 6);
            BEEP_Slider.Size = BEEP_Content.Size;
            BEEP_Slider.MaxValue = 100;
            BEEP_Slider.Current = 0;
            BEEP_Slider.DoDraw();
            BEEP_Content.Controls.Add(BEEP_Slider);
        }
    }
}
