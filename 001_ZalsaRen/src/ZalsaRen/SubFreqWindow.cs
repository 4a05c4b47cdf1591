/*
 * Builds a 40-pixel strip docked to the top of its parent that shows the sub frequency, its
 * underline, VFO, MODE and TX buttons, and a 10-pixel-high row of five status buttons. A caption
 * control and a hidden input control share the same spot, and the caption keeps a reference to the
 * input in its Tag. SetSmoke tints the strip's controls with a translucent colour, optionally
 * leaving VFO and MODE untinted. SetMode and SetShowFreq switch the caption between frequency
 * display and memory-tag display and ask for a repaint.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace ZalsaRen
{
    class SubFreqWindow : WellavioBasicBox
    {
        private MySubOpeButtons SubOpeButtons;
        /// <summary>
        /// A 321x10 strip at x = 77 along the top edge that holds the five status buttons in one
        /// row.
        /// </summary>
        private WellavioBasicBox OpeModeArea_G2_2;  //overray

        public AFreqCtrl SubFreqCaption;
        public AFreqCtrl SubFreqInput;
        public WellavioImageListBox SubFreqUnderline;


        public SubFreqWindow(string name)
            : base(name)
        {
            this.Dock = DockStyle.Top;
            this.Height = 40;
            this.BackColor = ColorStore.AreaBlack;

            this.Visible = true;

            this.SubOpeButtons = ButtonStore.GetSubOpeButtons();

            //overray
            this.OpeModeArea_G2_2 = new WellavioBasicBox("OpeModeArea_G2_2");
            this.OpeModeArea_G2_2.Location = new Point(77, 0);
            this.OpeModeArea_G2_2.Size = new Size(321, 10);
            this.OpeModeArea_G2_2.BackColor = ColorStore.AreaBlack;

            // These buttons are docked Left so that the container lines them up with the spacers
            // between them.
            SubOpeButtons.RecMsg_Button.Dock = DockStyle.Left;
            SubOpeButtons.RptShift_Button.Dock = DockStyle.Left;
            SubOpeButtons.TsqEnc_Button.Dock = DockStyle.Left;
            SubOpeButtons.TxBusy_Button.Dock = DockStyle.Left;
            SubOpeButtons.HISWR_Button.Dock = DockStyle.Left;

            // Docked controls are laid out in reverse order of addition, so the last added,
            // RecMsg, takes the leftmost slot and HISWR, added first, ends up rightmost.
            OpeModeArea_G2_2.Controls.Add(SubOpeButtons.HISWR_Button);
            OpeModeArea_G2_2.Controls.Add(SpaceGen.NewSpace(5));
            OpeModeArea_G2_2.Controls.Add(SubOpeButtons.TxBusy_Button);
            OpeModeArea_G2_2.Controls.Add(SpaceGen.NewSpace(5));

            OpeModeArea_G2_2.Controls.Add(SubOpeButtons.TsqEnc_Button);
            OpeModeArea_G2_2.Controls.Add(SpaceGen.NewSpace(6));
            OpeModeArea_G2_2.Controls.Add(SubOpeButtons.RptShift_Button);
            OpeModeArea_G2_2.Controls.Add(SpaceGen.NewSpace(6));

            OpeModeArea_G2_2.Controls.Add(SubOpeButtons.RecMsg_Button);

            WellavioPanel.DockFree(this.SubOpeButtons.HISWR_Button, 1);
            WellavioPanel.DockFree(this.SubOpeButtons.TxBusy_Button, 1);
            WellavioPanel.DockFree(this.SubOpeButtons.TsqEnc_Button, 1);
            WellavioPanel.DockFree(this.SubOpeButtons.RptShift_Button, 0);
            WellavioPanel.DockFree(this.SubOpeButtons.RecMsg_Button, 1);

            SubOpeButtons.HISWR_Button.Invalidate();
            SubOpeButtons.TxBusy_Button.Invalidate();
            SubOpeButtons.TsqEnc_Button.Invalidate();
            SubOpeButtons.RptShift_Button.Invalidate();
            SubOpeButtons.RecMsg_Button.Invalidate();

            // The caption is the control shown normally; the input created below sits at the same
            // location with the same width and starts hidden.
            this.SubFreqCaption = new AFreqCtrl("SubFreqCaption", 24);
            SubFreqCaption.Width = 330;
            SubFreqCaption.Location = new Point(66, 12);
            SubFreqCaption.BackColor = ColorStore.AreaBlack;
            SubFreqCaption.SetupFreqFont(FontStore.Table.fontSubFreq, 24, new Point(0, -6));
            SubFreqCaption.SetupTagFont(FontStore.Table.fontSubMemTagItalic_Sla0, 24, 14);

            this.SubFreqUnderline = new WellavioImageListBox("SubFreqUnderline");
            SubFreqUnderline.ImageList.Add(OpeWindowImageStore.FreqUnderLine1);
            SubFreqUnderline.ImageList.Add(OpeWindowImageStore.FreqUnderLine2);
            // Index 1 is used both as the default image and as the current one, so the second
            // underline image shows at start.
            SubFreqUnderline.DefaultImage = SubFreqUnderline.ImageList[1];
            SubFreqUnderline.ResetSize();
            SubFreqUnderline.ImageIndex = 1;
            SubFreqUnderline.IsDefault = false;
            // Uses the caption's Bottom, so the caption's location must already be set; the
            // underline then overlaps the caption's bottom by 2 pixels.
            SubFreqUnderline.Location = new Point(60, SubFreqCaption.Bottom - 2);
            SubFreqUnderline.BackColor = ColorStore.AreaBlack;

            SubFreqInput = new AFreqCtrl("SubFreqInput", 24);
            SubFreqInput.Width = 330;
            SubFreqInput.Location = new Point(66, 12);
            SubFreqInput.SetupFreqFont(FontStore.Table.fontSubFreq, 24, new Point(0, -6));
            SubFreqInput.HilightEnable = false;
            SubFreqInput.Visible = false;

            // Stores the input control in the caption's Tag, which is the only link between the
            // two kept in this class.
            SubFreqCaption.Tag = SubFreqInput;
            this.Controls.Add(SubFreqCaption);
            this.Controls.Add(SubFreqInput);

            this.Controls.Add(OpeModeArea_G2_2);

            SubOpeButtons.TX_Button.DoDraw();
            SubOpeButtons.MODE_Button.DoDraw();

            SubOpeButtons.MODE_Button.Dock = DockStyle.Left;
            SubOpeButtons.TX_Button.Dock = DockStyle.Left;

            // Marks the VFO button as the B side of a VFO A/B pair.
            Boolean vfoB = true;
            SubOpeButtons.VFO_Button.Location = new Point(0, 0);
            SubOpeButtons.VFO_Button.IsVfoAB = vfoB;
            SubOpeButtons.VFO_Button.vfoType = VfoType.VfoB;

            // Among the controls docked Left here, MODE is added after TX, so MODE takes the
            // leftmost docked position.
            this.Controls.Add(SubOpeButtons.TX_Button);
            this.Controls.Add(SubOpeButtons.VFO_Button);
            this.Controls.Add(SubOpeButtons.MODE_Button);

            this.Controls.Add(SpaceGen.NewSpace(3));

            this.Controls.Add(SubFreqUnderline);

            // Raises the VFO button, which is not docked, above the docked controls it may
            // overlap.
            SubOpeButtons.VFO_Button.BringToFront();

            int spaceX = 18;
            WellavioPanel.DockFree(this.SubOpeButtons.MODE_Button, spaceX);
            WellavioPanel.DockFree(this.SubOpeButtons.VFO_Button, 1);
            WellavioPanel.DockFree(this.SubOpeButtons.TX_Button, 1);

            // TX and RecMsg are hidden only after they have been added and placed, so they keep
            // their place in the layout.
            SubOpeButtons.TX_Button.Visible = false;
            SubOpeButtons.RecMsg_Button.Visible = false;

            SpaceGen.Clear();
        }

        /// <summary>
        /// Tints the caption, input, underline and TX button with the shared smoke colour when
        /// smoke is true and removes it when false. With part_open true, VFO and MODE are always
        /// untinted, whatever smoke says. The status-row buttons are never touched here.
        /// </summary>
        public void SetSmoke(Boolean smoke, Boolean part_open = false)
        {
            Color color = ColorStore.MySmokeAlpha;
            SubFreqCaption.SetBlendChildlen(smoke, color);
            SubFreqInput.SetBlendChildlen(smoke, color);
            SubFreqUnderline.SetBlendChildlen(smoke, color);

            SubOpeButtons.TX_Button.SetBlendChildlen(smoke, color);

            if (part_open == true)
            {
                SubOpeButtons.VFO_Button.SetBlendChildlen(false, color);
                SubOpeButtons.MODE_Button.SetBlendChildlen(false, color);
            }
            else
            {
                SubOpeButtons.VFO_Button.SetBlendChildlen(smoke, color);
                SubOpeButtons.MODE_Button.SetBlendChildlen(smoke, color);
            }
        }

        /// <summary>
        /// Passes the mode and index (default -1) to the VFO button so it can redraw. Only MChTag
        /// turns on the caption's tag mode and stores the tag text. Every other mode turns tag mode
        /// off and ignores tag, leaving the old TagText in place.
        /// </summary>
        public void SetMode(ZalsaRen.OperationMode mode, String tag, int index = -1)
        {
            SubOpeButtons.VFO_Button.OpeMode = mode;
            SubOpeButtons.VFO_Button.OpeIndex = index;
            SubOpeButtons.VFO_Button.Invalidate();

            // つぶさず
            switch (mode)
            {
                case OperationMode.MChTag:
                    this.SubFreqCaption.IsTagMode = true;
                    this.SubFreqCaption.TagText = tag;
                    break;

                case OperationMode.Vfo:
                case OperationMode.MCh:
                case OperationMode.MT:
                case OperationMode.Emg:
                default:
                    this.SubFreqCaption.IsTagMode = false;
                    break;
            }
            this.SubFreqCaption.Invalidate();
        }

        /// <summary>
        /// Turns off tag mode so the caption shows the frequency again. It leaves the VFO button
        /// and the stored TagText unchanged.
        /// </summary>
        public void SetShowFreq()
        {
            this.SubFreqCaption.IsTagMode = false;
            this.SubFreqCaption.Invalidate();
        }
    }
}
