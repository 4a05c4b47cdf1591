/*
 * Builds a per-channel volume strip with a gain row and a second row that switches between an RF
 * slider and a SQL slider. Each slider has a value image to its right. RF and SQL share one
 * position, and RfVisible chooses which of them shows and updates the channel's RF/SQL button
 * image to match. GainVolume, RflLevel and Sql change only the value images and the gain slider's
 * dark state; slider positions are set through the public slider fields.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaRen
{
    class SliderArea : WellavioBasicBox
    {
        private int _ch;


        public SliderArea(string name, int ch)
            : base(name)
        {
            _ch = ch;
            this.BackColor = ColorStore.AreaGray64;

            GainContent = new WellavioPanel("GainContent");
            GainContent.Location = new Point(27, 0);
            GainContent.Size = new Size(210, 16);

            // The speaker button comes from ButtonStore for this channel; image index 3 is chosen
            // before it is drawn.
            Y6ImageListButton GainSpeaker_Button = ButtonStore.GetVolumeButtons(ch).GainSpeaker_Button;
            GainSpeaker_Button.Location = new Point(2, 0);
            GainSpeaker_Button.ImageIndex = 3;
            GainSpeaker_Button.DoDraw();
            Controls.Add(GainSpeaker_Button);



            GainSlider = new CustomSlider("GainSlider", 206);
            GainSlider.BackImage = null;
            GainSlider.BackColor = ColorStore.AreaGray64;
            GainSlider.SliderLocation = new Point(2, 0);
            GainSlider.Size = GainContent.Size;
            // Gain and SQL sliders run 0 to 100, while the RF slider below stops at 99.
            GainSlider.MaxValue = 100;
            GainSlider.Current = 0;
            GainSlider.DoDraw();
            GainContent.Controls.Add(GainSlider);

            GainValue = new WellavioBasicBox("GainValue");
            GainValue.BackColor = ColorStore.AreaGray64;
            // In GetTextImage the first argument is the value and the second the style, as
            // GainVolume shows. The box is sized to the returned image.
            Image buffGV = TextImages.VolumeValue.GetTextImage(0, 0);
            GainValue.BackgroundImage = buffGV;
            GainValue.Location = new Point(238, 1);
            GainValue.Size = buffGV.Size;
            Controls.Add(GainValue);




            RfContent = new WellavioPanel("RfContent");
            RfContent.Location = new Point(27, 20);
            RfContent.Size = new Size(210, 16);

            Y6ImageListButton RFSQLButton = ButtonStore.GetVolumeButtons(ch).RFSQL_Button;
            RFSQLButton.ImageIndex = 0;
            RFSQLButton.Location = new Point(2, 18);
            RFSQLButton.DoDraw();
            Controls.Add(RFSQLButton);

            RfSlider = new CustomSlider("RfSlider", 206);
            RfSlider.BackImage = null;
            RfSlider.BackColor = ColorStore.AreaGray64;
            RfSlider.SliderLocation = new Point(2, 0);
            // Both RF and SQL sliders take GainContent's size, 210 by 16, which also matches their
            // own panels.
            RfSlider.Size = GainContent.Size;
            RfSlider.MaxValue = 99;
            RfSlider.Current = 0;
            RfSlider.DoDraw();
            RfContent.Controls.Add(RfSlider);

            RfValue = new WellavioBasicBox("RfValue");
            RfValue.BackColor = ColorStore.AreaGray64;
            Image buffRV = TextImages.VolumeValue.GetTextImage(1, 0);
            RfValue.BackgroundImage = buffRV;
            RfValue.Location = new Point(238, 21);
            RfValue.Size = buffRV.Size;
            Controls.Add(RfValue);



            // SqlContent takes RfContent's location and size, so the two panels overlap exactly;
            // only one is meant to be visible.
            SqlContent = new WellavioPanel("SqlContent");
            SqlContent.Location = RfContent.Location;
            SqlContent.Size = RfContent.Size;

            SqlSlider = new CustomSlider("SqlSlider", 206);
            SqlSlider.BackImage = null;
            SqlSlider.BackColor = ColorStore.AreaGray64;
            SqlSlider.SliderLocation = new Point(2, 0);
            SqlSlider.Size = GainContent.Size;
            SqlSlider.MaxValue = 100;
            SqlSlider.Current = 0;
            SqlSlider.DoDraw();
            SqlContent.Controls.Add(SqlSlider);

            SqlValue = new WellavioBasicBox("SqlValue");
            SqlValue.BackColor = ColorStore.AreaGray64;
            Image buffSV = TextImages.VolumeValue.GetTextImage(1, 0);
            SqlValue.BackgroundImage = buffSV;
            // Sits at the same point as RfValue, so the value images swap in place together with
            // the panels.
            SqlValue.Location = new Point(238, 21);
            SqlValue.Size = buffSV.Size;
            Controls.Add(SqlValue);


            Controls.Add(GainContent);
            Controls.Add(SqlContent);
            Controls.Add(RfContent);
            // Going through the property rather than relying on the field's default is what hides
            // the SQL panel and value box and sets the button image. Without it, both rows would
            // start visible.
            RfVisible = true;
        }

        private WellavioPanel GainContent;
        private WellavioPanel RfContent;
        private WellavioPanel SqlContent;
        public CustomSlider GainSlider;
        public CustomSlider RfSlider;
        public CustomSlider SqlSlider;
        private WellavioBasicBox GainValue;
        private WellavioBasicBox RfValue;
        private WellavioBasicBox SqlValue;


        private bool _RfVisible = true;
        public bool RfVisible
        {
            get { return _RfVisible; }
            set
            {
                // Fetched again by the stored channel, because the constructor's local reference
                // is not kept in a field.
                Y6ImageListButton RFSQLButton = ButtonStore.GetVolumeButtons(_ch).RFSQL_Button;
                _RfVisible = value;

                RfValue.Visible = RfContent.Visible = value;
                SqlValue.Visible = SqlContent.Visible = !value;
                // Image index 0 marks RF mode and 1 marks SQL mode.
                RFSQLButton.ImageIndex = value ? 0 : 1;
                RFSQLButton.DoDraw();
            }
        }

        /// <summary>
        /// Muting darkens the slider and picks style 1 for the value image. For example,
        /// GainVolume(40, true) sets Dark to true and shows GetTextImage(40, 1). The slider
        /// position is not changed.
        /// </summary>
        public void GainVolume(int vol, bool mute)
        {
            GainSlider.Dark = mute;
            GainSlider.DoDraw();
            GainValue.NewBackgroundImage = TextImages.VolumeValue.GetTextImage(vol, mute ? 1 : 0);
        }

        /// <summary>
        /// Write-only setters that redraw just the value image; RfSlider.Current and
        /// SqlSlider.Current are left as they are.
        /// </summary>
        public int RflLevel { set { RfValue.NewBackgroundImage = TextImages.VolumeValue.GetTextImage(value, 0); } }
        public int Sql { set { SqlValue.NewBackgroundImage = TextImages.VolumeValue.GetTextImage(value, 0); } }
    }
}
