/*
 * Holds the shared layout and in-place editors for a six-column memory-channel list whose rows are
 * 31 px high. The constructor computes the column rectangles and fonts, builds four popups (name
 * text box, mode grid, scan/skip pair, display-type pair) and loads the row background images.
 * Each row item calls a NotifyFromItem_* method to open an editor at its column. The editor writes
 * the chosen text into the ListView's active item and then invokes UpdateRowData through
 * UpdateMemoryChannelList. The scroll helpers turn the ScrollContainer's vertical position into
 * visible row indexes and pixel heights, and use them to bring a row fully into view.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace ZalsaRen
{
    /// <summary>
    /// One instance serves every row, so each popup reads and writes whichever item ListView
    /// reports as active at that moment, not the row that opened it.
    /// </summary>
    class MemChShareStyle
    {
        /// <summary>
        /// Not set by the constructor; the owner must assign it before a scan or display-type popup
        /// opens, because those methods pass it to Screen.FromControl.
        /// </summary>
        public frmMemoryChList MemChListFrm;
        public MemoryChListView ListView;
        private MySelect_MListModeButtons Select_MListModeButtons;
        private MySelect_MListScanMemoryButtons Select_MListScanMemoryButtons;
        private MySelect_MListDisplayTypeButtons Select_MListDisplayTypeButtons;
        
        /// <summary>
        /// Callback run after any committed edit; if it is left null, edits change only the row
        /// text.
        /// </summary>
        public Action UpdateRowData;

        /// <summary>
        /// The name editor is three nested parts: the popup hosts layout_box_Name, which hosts
        /// textBoxName.
        /// </summary>
        private PopupBox popupName;
        private TextBoxForTag textBoxName;
        private WellavioBasicBox layout_box_Name;

        private PopupBox popupMode;
        private WellavioFrame layout_box_Mode;

        private PopupBox popupScanMemory;
        private WellavioFrame layout_box_ScanMemory;

        private PopupBox popupDisplayType;
        private WellavioFrame layout_box_DisplayType;

        /// <summary>
        /// Column geometry and fonts. Index 2 holds the mode, 3 the name, 4 scan/skip and 5 the
        /// display type; this class does not edit columns 0 and 1. Rect is mutated in place through
        /// Rect.Size and Rect.X, which compiles only while Rect stays a field of MemChColmnInfo.
        /// </summary>
        public MemChColmnInfo[] ColumnInfo = new MemChColmnInfo[6];

        /// <summary>
        /// Filled once by the constructor from the \Button\s656x31\ folder; this class only loads
        /// them and exposes them to callers.
        /// </summary>
        public Image BG656x31R4_OfHov;
        public Image BG656x31R4_OfHovDISP;
        public Image BG656x31R4_OfHovMODE;
        public Image BG656x31R4_OfHovNAME;
        public Image BG656x31R4_OfHovSCAN;
        public Image BG656x31R4_OfNor;
        public Image BG656x31R4_OfPrs;
        public Image BG656x31R4_OnHov;
        public Image BG656x31R4_OnHovDISP;
        public Image BG656x31R4_OnHovMODE;
        public Image BG656x31R4_OnHovNAME;
        public Image BG656x31R4_OnHovSCAN;
        public Image BG656x31R4_OnNor;
        public Image BG656x31R4_OnPrs;
        
        /// <summary>
        /// Linear hit test that returns the first column whose rectangle contains p, or -1. Every
        /// rectangle spans Y 0..30, so p must be in row-local coordinates. For example, (230, 10)
        /// falls in column 2, which covers X 220..327.
        /// </summary>
        public int GetColIndex(Point p)
        {
            for (int i = 0; i < ColumnInfo.Length; i++)
            {
                if (ColumnInfo[i].Rect.Contains(p))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Every scroll helper reads VerticalScroll.Value or ClientSize from this container and
        /// assumes 31 px rows.
        /// </summary>
        ScrollContainer ScrContainer;

        /// <summary>
        /// Construction order matters: the rectangles and fonts must exist before the setup_*
        /// calls, because the name text box copies column 3's font and size.
        /// </summary>
        public MemChShareStyle(MemoryChListView listView, ScrollContainer scrContainer)
        {
            ListView = listView;
            ScrContainer = scrContainer;

            for (int i = 0; i < ColumnInfo.Length; i++)
            {
                ColumnInfo[i] = new MemChColmnInfo();
            }
            
            // All rows are 31 px high. The widths add up to 656 px across the six columns.
            ColumnInfo[0].Rect.Size = new Size( 76, 31);
            ColumnInfo[1].Rect.Size = new Size(144, 31);
            ColumnInfo[2].Rect.Size = new Size(108, 31);
            ColumnInfo[3].Rect.Size = new Size(156, 31);
            ColumnInfo[4].Rect.Size = new Size( 84, 31);
            ColumnInfo[5].Rect.Size = new Size( 88, 31);

            // Each column starts at the previous column's right edge. This gives X = 0, 76, 220,
            // 328, 484 and 568, with the last column ending at 656.
            for (int i = 1; i < ColumnInfo.Length; i++)
            {
                ColumnInfo[i].Rect.X = ColumnInfo[i - 1].Rect.Right;
            }

            Font font065_YS_TEXT = new Font(FontStore.Table.font065_YS_TEXT.FontFamily, 26, FontStyle.Regular, GraphicsUnit.Pixel);
            Font font065_YM_TEXT = new Font(FontStore.Table.font065_YM_TEXT.FontFamily, 26, FontStyle.Regular, GraphicsUnit.Pixel);

            Font font066Bp1_YS_TEXT = new Font(FontStore.Table.font066Bp1_YS_TEXT.FontFamily, 26, FontStyle.Regular, GraphicsUnit.Pixel);
            Font font066_YM_TEXT = new Font(FontStore.Table.font066_YM_TEXT.FontFamily, 26, FontStyle.Regular, GraphicsUnit.Pixel);

            Font font067Bp2_YS_TEXT = new Font(FontStore.Table.font067Bp2_YS_TEXT.FontFamily, 26, FontStyle.Regular, GraphicsUnit.Pixel);
            Font font067Bp2_YM_TEXT = new Font(FontStore.Table.font067Bp2_YM_TEXT.FontFamily, 26, FontStyle.Regular, GraphicsUnit.Pixel);

            // Column 3, the name, uses the YS face and the other five columns use the YM face;
            // both are 26 px.
            ColumnInfo[0].Font = font065_YM_TEXT;
            ColumnInfo[1].Font = font065_YM_TEXT;
            ColumnInfo[2].Font = font065_YM_TEXT;
            ColumnInfo[3].Font = font065_YS_TEXT;
            ColumnInfo[4].Font = font065_YM_TEXT;
            ColumnInfo[5].Font = font065_YM_TEXT;
            
            // Each setup builds its popup once and attaches handlers once, so the editors are
            // reused for every row.
            setup_TextBoxOnMenu();
            setup_ModeBoxOnMenu();
            setup_ScanMemoryBoxOnMenu();
            setup_DisplayTypeBoxOnMenu();

            string dir = @"\Button\s656x31\";
            BG656x31R4_OfHov = ResourceData.Load(dir + "BG656x31R4_OfHov.png");
            BG656x31R4_OfHovDISP = ResourceData.Load(dir + "BG656x31R4_OfHovDISP.png");
            BG656x31R4_OfHovMODE = ResourceData.Load(dir + "BG656x31R4_OfHovMODE.png");
            BG656x31R4_OfHovNAME = ResourceData.Load(dir + "BG656x31R4_OfHovNAME.png");
            BG656x31R4_OfHovSCAN = ResourceData.Load(dir + "BG656x31R4_OfHovSCAN.png");
            BG656x31R4_OfNor = ResourceData.Load(dir + "BG656x31R4_OfNor.png");
            BG656x31R4_OfPrs = ResourceData.Load(dir + "BG656x31R4_OfPrs.png");
            BG656x31R4_OnHov = ResourceData.Load(dir + "BG656x31R4_OnHov.png");
            BG656x31R4_OnHovDISP = ResourceData.Load(dir + "BG656x31R4_OnHovDISP.png");
            BG656x31R4_OnHovMODE = ResourceData.Load(dir + "BG656x31R4_OnHovMODE.png");
            BG656x31R4_OnHovNAME = ResourceData.Load(dir + "BG656x31R4_OnHovNAME.png");
            BG656x31R4_OnHovSCAN = ResourceData.Load(dir + "BG656x31R4_OnHovSCAN.png");
            BG656x31R4_OnNor = ResourceData.Load(dir + "BG656x31R4_OnNor.png");
            BG656x31R4_OnPrs = ResourceData.Load(dir + "BG656x31R4_OnPrs.png");
        }

        /// <summary>
        /// Ends any open editing. The name is committed or discarded according to updateMemory, and
        /// the mode, scan and display popups are closed without writing anything.
        /// </summary>
        public void CloseEdit(bool updateMemory)
        {
            CloseEditText(updateMemory);
            popupMode.Close();
            popupScanMemory.Close();
            popupDisplayType.Close();
        }

        /// <summary>
        /// Commits the text box to the active row only while the name popup is showing.
        /// </summary>
        public void CloseEditText(bool updateMemory)
        {
            // The Visible check stops a second commit. For example, pressing Enter first closes
            // the popup in PreviewKeyDown, so the KeyUp handler's call to this method then finds
            // the popup hidden and does nothing.
            if (popupName.Visible)
            {
                SetNameField(updateMemory, textBoxName.Text);
                popupName.Close();
            }
        }

        /// <summary>
        /// Writes text into column 3 of the active row; only when updateMemory is true does the
        /// UpdateRowData callback run.
        /// </summary>
        public void SetNameField(bool updateMemory, string text)
        {
            ListView.Items[ListView.ActiveIndex()].setColText(3, text);
            if (updateMemory) UpdateMemoryChannelList();
        }

        /// <summary>
        /// Snapshot of column 3 taken when editing starts. TextChanged writes each keystroke into
        /// the row, so a cancel needs this snapshot to restore the old name.
        /// </summary>
        string beforeEditTextName = "";

        /// <summary>
        /// Records the current name first and then shows the text popup at column 3's rectangle
        /// origin relative to the clicked item, so the editor covers the cell.
        /// </summary>
        public void NotifyFromItem_TextEdit(MemChItemButton sender_item, int col)
        {
            beforeEditTextName = ListView.Items[ListView.ActiveIndex()].getColText(3);
            Point p = ColumnInfo[col].Rect.Location;
            popupName.Show(sender_item, p);
        }

        /// <summary>
        /// Commit flag for the name popup. Opened clears it, Escape sets it, and the Closed handler
        /// reads it to choose between commit and revert, then sets it back to true after a commit.
        /// </summary>
        bool isNameCancel = true;

        private void setup_TextBoxOnMenu()
        {
            textBoxName = new TextBoxForTag();
            textBoxName.AutoSize = false;
            textBoxName.BorderStyle = BorderStyle.None;
            textBoxName.Font = ColumnInfo[3].Font;
            // The box is the name column's 156 px width and 8 px shorter than the row, which gives
            // 156 × 23.
            textBoxName.Size = new Size(ColumnInfo[3].Rect.Size.Width, ColumnInfo[3].Rect.Size.Height - 8);
            textBoxName.BackColor = ColorStore.AreaBlack;
            textBoxName.ForeColor = ColorStore.TextWhite;
            textBoxName.Location = new Point(10,0);
            // Typing stops at 12 characters. Because TextChanged mirrors the box, the row also
            // never gets more than 12 characters from typing.
            textBoxName.MaxLength = 12;

            layout_box_Name = new WellavioBasicBox("layout_box");
            // The host box is limited to the text box's size, so layout cannot grow the popup
            // beyond 156 × 23.
            layout_box_Name.MaximumSize = textBoxName.Size;
            layout_box_Name.BackColor = ColorStore.AreaBlack;
            layout_box_Name.Controls.Add(textBoxName);

            popupName = new PopupBox(layout_box_Name);
            
            // With the flag set (Escape, or a close before Opened cleared it), the snapshot is
            // restored without an update. Otherwise the typed text is committed with an update and
            // the flag is set back to true, ready for the next edit.
            popupName.Closed += (so, ea) =>
            {
                if (isNameCancel)
                    SetNameField(false, beforeEditTextName);
                else
                {
                    SetNameField(true, textBoxName.Text);
                    isNameCancel = true;
                }
            };

            // Runs on each opening. It marks the edit as not cancelled, nudges the popup down,
            // then loads the row's current name into the box.
            popupName.Opened += (so, ea) =>
            {
                isNameCancel = false;
                // Moves the popup 4 px down from wherever Show placed it, which roughly centres
                // the 23 px box in the 31 px row.
                popupName.Location = new Point(popupName.Location.X, popupName.Location.Y + 4);
                string e = ListView.Items[ListView.ActiveIndex()].getColText(3);
                // An empty trim array makes String.TrimEnd remove trailing white space, so padding
                // stored in the row is not shown in the editor. Setting Text also raises
                // TextChanged, which writes the trimmed name back into the row.
                textBoxName.Text = e.TrimEnd(new char[] { });
                // Selecting all before focusing means the first key typed replaces the whole old
                // name.
                textBoxName.SelectAll();
                textBoxName.Focus();
            };
            
            // Enter commits with an update. PreviewKeyDown has usually closed the popup by then,
            // in which case the Visible check turns this into a no-op.
            textBoxName.KeyUp += (so, ea) =>
            {
                Keys key = ea.KeyData;
                switch (key)
                {
                    case Keys.Enter:
                        CloseEditText(true);
                        break;
                }
            };
            
            // Live preview: each change to the box is copied into column 3 of the active row
            // before any commit.
            textBoxName.TextChanged += (so, ea) =>
            {
                ListView.Items[ListView.ActiveIndex()].setColText(3, textBoxName.Text);
            };
            
            // PreviewKeyDown runs before KeyDown and KeyUp, so Enter and Escape are handled here
            // first.
            textBoxName.PreviewKeyDown += (so, ea) =>
            {
                Keys key = ea.KeyCode;
                switch (key)
                {
                    case Keys.Escape:
                        // Marking Escape as an input key keeps the text box receiving the key. The
                        // cancel flag is set before Close so that the Closed handler restores the
                        // snapshot.
                        ea.IsInputKey = true;
                        isNameCancel = true;
                        popupName.Close();
                        break;
                    case Keys.Enter:
                        popupName.Close();
                        break;
                }
            };
        }

        /// <summary>
        /// The anchor is the column's origin moved 4 px left and 132 px up, one less than the 133
        /// px grid height. For column 2 at (220, 0), the popup is shown at (216, -132).
        /// </summary>
        public void NotifyFromItem_ModeSelect(MemChItemButton sender_item, int col)
        {
            Point p = ColumnInfo[col].Rect.Location;
            p.X -= 4;
            p.Y -= 132;
            popupMode.Show(sender_item, p);
        }

        /// <summary>
        /// Clears all fifteen mode buttons. Mode_Buttons must hold at least 15 entries, or this
        /// throws.
        /// </summary>
        private void reset_ModeButtons()
        {
            Select_MListModeButtons.Mode_Buttons[0].ON = false;
            Select_MListModeButtons.Mode_Buttons[1].ON = false;
            Select_MListModeButtons.Mode_Buttons[2].ON = false;
            Select_MListModeButtons.Mode_Buttons[3].ON = false;
            Select_MListModeButtons.Mode_Buttons[4].ON = false;
            Select_MListModeButtons.Mode_Buttons[5].ON = false;
            Select_MListModeButtons.Mode_Buttons[6].ON = false;
            Select_MListModeButtons.Mode_Buttons[7].ON = false;
            Select_MListModeButtons.Mode_Buttons[8].ON = false;
            Select_MListModeButtons.Mode_Buttons[9].ON = false;
            Select_MListModeButtons.Mode_Buttons[10].ON = false;
            Select_MListModeButtons.Mode_Buttons[11].ON = false;
            Select_MListModeButtons.Mode_Buttons[12].ON = false;
            Select_MListModeButtons.Mode_Buttons[13].ON = false;
            Select_MListModeButtons.Mode_Buttons[14].ON = false;
        }


        /// <summary>
        /// Builds a fixed 268 × 133 cyan-framed grid. Each button's handler writes a fixed mode
        /// text into column 2, and Opened must map the same texts back to the same indexes.
        /// </summary>
        private void setup_ModeBoxOnMenu()
        {
            layout_box_Mode = new WellavioFrame("layout_box_Mode");
            layout_box_Mode.MaximumSize = new Size(268, 133);
            layout_box_Mode.MinimumSize = layout_box_Mode.MaximumSize;
            layout_box_Mode.BackColor = ColorStore.AreaGray77;
            layout_box_Mode.FramePadding = new Padding(1);
            layout_box_Mode.FrameColor = ColorStore.FrameCyan;
            layout_box_Mode.Fill = true;

            Select_MListModeButtons = ButtonStore.Get_Select_MListModeButtons();
            int i_x = 2;
            int i_y = 2;
            int i_Y = 0;
            int i_X = 0;

            // Buttons are laid out four per row, left to right, starting at (2, 2), with a 2 px
            // vertical gap and no horizontal gap. With 15 buttons, the grid fills rows of 4, 4, 4
            // and 3.
            for (int i = 0; i < Select_MListModeButtons.Mode_Buttons.Length; i++)
            {
                Y6Button button = Select_MListModeButtons.Mode_Buttons[i];
                // For example, i = 5 gives column 1 and row 1, so the button sits at (Width + 2,
                // Height + 4).
                Point p = new Point(i_X * button.Width  + i_x,
                                    i_Y * (button.Height + 2) + i_y);
                button.Location = p;
                button.ON = false;
                button.DoDraw();
                layout_box_Mode.Controls.Add(button);
                i_X++;
                // After the fourth button in a row, the column resets to 0 and the layout moves
                // down one row.
                if (i_X == 4)
                {
                    i_Y++;
                    i_X = 0;
                }
            }

            popupMode = new PopupBox(layout_box_Mode);
            popupMode.Location = new Point(0, 4);
            // Lights the button matching the active row's column 2 text. Matching is exact and
            // case-sensitive; any other text leaves all fifteen buttons off. The popup then takes
            // focus.
            popupMode.Opened += (so, ea) =>
            {
                string modeName = ListView.GetActiveItem().getColText(2);
                reset_ModeButtons();
                if (string.Equals(modeName, "LSB"))
                    Select_MListModeButtons.Mode_Buttons[0].ON = true;
                else if (string.Equals(modeName, "USB"))
                    Select_MListModeButtons.Mode_Buttons[1].ON = true;
                else if (string.Equals(modeName, "CW-L"))
                    Select_MListModeButtons.Mode_Buttons[2].ON = true;
                else if (string.Equals(modeName, "CW-U"))
                    Select_MListModeButtons.Mode_Buttons[3].ON = true;
                else if (string.Equals(modeName, "AM"))
                    Select_MListModeButtons.Mode_Buttons[4].ON = true;
                else if (string.Equals(modeName, "AM-N"))
                    Select_MListModeButtons.Mode_Buttons[5].ON = true;
                else if (string.Equals(modeName, "FM"))
                    Select_MListModeButtons.Mode_Buttons[6].ON = true;
                else if (string.Equals(modeName, "FM-N"))
                    Select_MListModeButtons.Mode_Buttons[7].ON = true;
                else if (string.Equals(modeName, "DATA-L"))
                    Select_MListModeButtons.Mode_Buttons[8].ON = true;
                else if (string.Equals(modeName, "DATA-U"))
                    Select_MListModeButtons.Mode_Buttons[9].ON = true;
                else if (string.Equals(modeName, "DATA-FM"))
                    Select_MListModeButtons.Mode_Buttons[10].ON = true;
                else if (string.Equals(modeName, "D-FM-N"))
                    Select_MListModeButtons.Mode_Buttons[11].ON = true;
                else if (string.Equals(modeName, "RTTY-L"))
                    Select_MListModeButtons.Mode_Buttons[12].ON = true;
                else if (string.Equals(modeName, "RTTY-U"))
                    Select_MListModeButtons.Mode_Buttons[13].ON = true;
                else if(string.Equals(modeName, "PSK"))
                    Select_MListModeButtons.Mode_Buttons[14].ON = true;
                popupMode.Focus();
            };

            // Every mode handler follows the same pattern: ignore buttons other than the left
            // mouse button, beep, light only this button, write its mode text, run the update, and
            // close. There is no separate commit step.
            Select_MListModeButtons.Mode_Buttons[0].MouseDown += (so, ea) =>
            {
                if (ea.Button != MouseButtons.Left) return;
                BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
                reset_ModeButtons();
                Select_MListModeButtons.Mode_Buttons[0].ON = true;
                ListView.GetActiveItem().setColText(2, "LSB");
                UpdateMemoryChannelList();
                popupMode.Close();
            };
            Select_MListModeButtons.Mode_Buttons[1].MouseDown += (so, ea) =>
            {
                if (ea.Button != MouseButtons.Left) return;
                BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
                reset_ModeButtons();
                Select_MListModeButtons.Mode_Buttons[1].ON = true;
                ListView.GetActiveItem().setColText(2, "USB");
                UpdateMemoryChannelList();
                popupMode.Close();
            };
            Select_MListModeButtons.Mode_Buttons[2].MouseDown += (so, ea) =>
            {
                if (ea.Button != MouseButtons.Left) return;
                BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
                reset_ModeButtons();
                Select_MListModeButtons.Mode_Buttons[2].ON = true;
                ListView.GetActiveItem().setColText(2, "CW-L");
                UpdateMemoryChannelList();
                popupMode.Close();
            };
            Select_MListModeButtons.Mode_Buttons[3].MouseDown += (so, ea) =>
            {
                if (ea.Button != MouseButtons.Left) return;
                BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
                reset_ModeButtons();
                Select_MListModeButtons.Mode_Buttons[3].ON = true;
                ListView.GetActiveItem().setColText(2, "CW-U");
                UpdateMemoryChannelList();
                popupMode.Close();
            };
            Select_MListModeButtons.Mode_Buttons[4].MouseDown += (so, ea) =>
            {
                if (ea.Button != MouseButtons.Left) return;
                BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
                reset_ModeButtons();
                Select_MListModeButtons.Mode_Buttons[4].ON = true;
                ListView.GetActiveItem().setColText(2, "AM");
                UpdateMemoryChannelList();
                popupMode.Close();
            };
            Select_MListModeButtons.Mode_Buttons[5].MouseDown += (so, ea) =>
            {
                if (ea.Button != MouseButtons.Left) return;
                BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
                reset_ModeButtons();
                Select_MListModeButtons.Mode_Buttons[5].ON = true;
                ListView.GetActiveItem().setColText(2, "AM-N");
                UpdateMemoryChannelList();
                popupMode.Close();
            };
            Select_MListModeButtons.Mode_Buttons[6].MouseDown += (so, ea) =>
            {
                if (ea.Button != MouseButtons.Left) return;
                BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
                reset_ModeButtons();
                Select_MListModeButtons.Mode_Buttons[6].ON = true;
                ListView.GetActiveItem().setColText(2, "FM");
                UpdateMemoryChannelList();
                popupMode.Close();
            };
            Select_MListModeButtons.Mode_Buttons[7].MouseDown += (so, ea) =>
            {
                if (ea.Button != MouseButtons.Left) return;
                BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
                reset_ModeButtons();
                Select_MListModeButtons.Mode_Buttons[7].ON = true;
                ListView.GetActiveItem().setColText(2, "FM-N");
                UpdateMemoryChannelList();
                popupMode.Close();
            };
            Select_MListModeButtons.Mode_Buttons[8].MouseDown += (so, ea) =>
            {
                if (ea.Button != MouseButtons.Left) return;
                BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
                reset_ModeButtons();
                Select_MListModeButtons.Mode_Buttons[8].ON = true;
                ListView.GetActiveItem().setColText(2, "DATA-L");
                UpdateMemoryChannelList();
                popupMode.Close();
            };
            Select_MListModeButtons.Mode_Buttons[9].MouseDown += (so, ea) =>
            {
                if (ea.Button != MouseButtons.Left) return;
                BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
                reset_ModeButtons();
                Select_MListModeButtons.Mode_Buttons[9].ON = true;
                ListView.GetActiveItem().setColText(2, "DATA-U");
                UpdateMemoryChannelList();
                popupMode.Close();
            };
            Select_MListModeButtons.Mode_Buttons[10].MouseDown += (so, ea) =>
            {
                if (ea.Button != MouseButtons.Left) return;
                BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
                reset_ModeButtons();
                Select_MListModeButtons.Mode_Buttons[10].ON = true;
                ListView.GetActiveItem().setColText(2, "DATA-FM");
                UpdateMemoryChannelList();
                popupMode.Close();
            };
            Select_MListModeButtons.Mode_Buttons[11].MouseDown += (so, ea) =>
            {
                if (ea.Button != MouseButtons.Left) return;
                BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
                reset_ModeButtons();
                Select_MListModeButtons.Mode_Buttons[11].ON = true;
                ListView.GetActiveItem().setColText(2, "D-FM-N");
                UpdateMemoryChannelList();
                popupMode.Close();
            };
            Select_MListModeButtons.Mode_Buttons[12].MouseDown += (so, ea) =>
            {
                if (ea.Button != MouseButtons.Left) return;
                BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
                reset_ModeButtons();
                Select_MListModeButtons.Mode_Buttons[12].ON = true;
                ListView.GetActiveItem().setColText(2, "RTTY-L");
                UpdateMemoryChannelList();
                popupMode.Close();
            };
            Select_MListModeButtons.Mode_Buttons[13].MouseDown += (so, ea) =>
            {
                if (ea.Button != MouseButtons.Left) return;
                BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
                reset_ModeButtons();
                Select_MListModeButtons.Mode_Buttons[13].ON = true;
                ListView.GetActiveItem().setColText(2, "RTTY-U");
                UpdateMemoryChannelList();
                popupMode.Close();
            };
            Select_MListModeButtons.Mode_Buttons[14].MouseDown += (so, ea) =>
            {
                if (ea.Button != MouseButtons.Left) return;
                BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
                reset_ModeButtons();
                Select_MListModeButtons.Mode_Buttons[14].ON = true;
                ListView.GetActiveItem().setColText(2, "PSK");
                UpdateMemoryChannelList();
                popupMode.Close();
            };
        }

        /// <summary>
        /// The anchor is moved up 37 px and normally left 48 px. The shift is skipped when the
        /// popup's last Right edge equals the width of the form's screen. For example, column 4 at
        /// (484, 0) becomes (436, -37), or (484, -37) in that case.
        /// </summary>
        public void NotifyFromItem_ScanMemorySelect(MemChItemButton sender_item, int col)
        {
            Point p = ColumnInfo[col].Rect.Location;
            Screen s = Screen.FromControl(MemChListFrm);
            int sw = s.Bounds.Width;
            int mw = popupScanMemory.Right;
            int x = 48;

            // popupScanMemory.Right comes from the popup's current bounds, so this comparison is
            // based on where the popup was last placed.
            if (sw == mw)
            {
                x = 0;
            }

            p.X -= x;
            p.Y -= 37;
            popupScanMemory.Show(sender_item, p);
        }

        /// <summary>
        /// Builds a 192 × 44 framed pair. Button 0 writes "SCAN" into column 4 and button 1 writes
        /// "SKIP".
        /// </summary>
        private void setup_ScanMemoryBoxOnMenu()
        {
            layout_box_ScanMemory = new WellavioFrame("layout_box_ScanMemory");
            layout_box_ScanMemory.MaximumSize = new Size(192, 44);
            layout_box_ScanMemory.BackColor = ColorStore.DefaultBackColor;
            layout_box_ScanMemory.FramePadding = new Padding(1);
            layout_box_ScanMemory.FrameColor = ColorStore.FrameCyan;
            layout_box_ScanMemory.Fill = true;

            Select_MListScanMemoryButtons = ButtonStore.Get_Select_MListScanMemoryButtons();
            // The two buttons sit side by side at X 3 and X 95, both 4 px from the top.
            Select_MListScanMemoryButtons.ScanMemory_Buttons[0].Location = new Point(  3, 4);
            layout_box_ScanMemory.Controls.Add(Select_MListScanMemoryButtons.ScanMemory_Buttons[0]);
            Select_MListScanMemoryButtons.ScanMemory_Buttons[1].Location = new Point( 95, 4);
            layout_box_ScanMemory.Controls.Add(Select_MListScanMemoryButtons.ScanMemory_Buttons[1]);

            popupScanMemory = new PopupBox(layout_box_ScanMemory);
            popupScanMemory.Location = new Point(0, 4);
            // Shows the row's column 4 value. Texts other than "SCAN" and "SKIP" are not reset, so
            // both buttons keep the states they had from the last use.
            popupScanMemory.Opened += (so, ea) =>
            {
                string scanMemory = ListView.GetActiveItem().getColText(4);
                if (string.Equals(scanMemory, "SCAN"))
                {
                    Select_MListScanMemoryButtons.ScanMemory_Buttons[0].ON = true;
                    Select_MListScanMemoryButtons.ScanMemory_Buttons[1].ON = false;
                }
                else if (string.Equals(scanMemory, "SKIP"))
                {
                    Select_MListScanMemoryButtons.ScanMemory_Buttons[0].ON = false;
                    Select_MListScanMemoryButtons.ScanMemory_Buttons[1].ON = true;
                }
                popupScanMemory.Focus();
            };
                // These handlers keep the two buttons exclusive on a left click, write the value,
                // run the update and close the popup.
                Select_MListScanMemoryButtons.ScanMemory_Buttons[0].MouseDown += (so, ea) =>
                {
                    if (ea.Button != MouseButtons.Left) return;
                    BeepPlayer.Instance.PlaySoundAsync( Beep.Normal);
                    Select_MListScanMemoryButtons.ScanMemory_Buttons[0].ON = true;
                    Select_MListScanMemoryButtons.ScanMemory_Buttons[1].ON = false;
                    ListView.GetActiveItem().setColText(4, "SCAN");
                    UpdateMemoryChannelList();
                    popupScanMemory.Close();
                };
                Select_MListScanMemoryButtons.ScanMemory_Buttons[1].MouseDown += (so, ea) =>
                {
                    if (ea.Button != MouseButtons.Left) return;
                    BeepPlayer.Instance.PlaySoundAsync( Beep.Normal);
                    Select_MListScanMemoryButtons.ScanMemory_Buttons[0].ON = false;
                    Select_MListScanMemoryButtons.ScanMemory_Buttons[1].ON = true;
                    ListView.GetActiveItem().setColText(4, "SKIP");
                    UpdateMemoryChannelList();
                    popupScanMemory.Close();
                };
        }

        /// <summary>
        /// Uses the same placement rule as the scan popup: 37 px up, and 48 px left unless the
        /// popup's Right equals the screen width.
        /// </summary>
        public void NotifyFromItem_DisplayTypeSelect(MemChItemButton sender_item, int col)
        {
            Point p = ColumnInfo[col].Rect.Location;
            Screen s = Screen.FromControl(MemChListFrm);
            int sw = s.Bounds.Width;
            int mw = popupDisplayType.Right;
            int x = 48;

            if (sw == mw)
            {
                x = 0;
            }

            p.X -= x;
            p.Y -= 37;
            popupDisplayType.Show(sender_item, p);
        }

        /// <summary>
        /// Mirrors the scan/skip popup for column 5, with button 0 writing "FREQ" and button 1
        /// writing "NAME".
        /// </summary>
        private void setup_DisplayTypeBoxOnMenu()
        {
            layout_box_DisplayType = new WellavioFrame("layout_box_DisplayType");
            layout_box_DisplayType.MaximumSize = new Size(192, 44);
            layout_box_DisplayType.BackColor = ColorStore.DefaultBackColor;
            layout_box_DisplayType.FramePadding = new Padding(1);
            layout_box_DisplayType.FrameColor = ColorStore.FrameCyan;
            layout_box_DisplayType.Fill = true;

            Select_MListDisplayTypeButtons = ButtonStore.Get_Select_MListDisplayTypeButtons();
            Select_MListDisplayTypeButtons.DisplayType_Buttons[0].Location = new Point(3, 4);
            layout_box_DisplayType.Controls.Add(Select_MListDisplayTypeButtons.DisplayType_Buttons[0]);
            Select_MListDisplayTypeButtons.DisplayType_Buttons[1].Location = new Point(95, 4);
            layout_box_DisplayType.Controls.Add(Select_MListDisplayTypeButtons.DisplayType_Buttons[1]);

            popupDisplayType = new PopupBox(layout_box_DisplayType);
            popupDisplayType.Location = new Point(0, 4);
            // Only the exact texts "FREQ" and "NAME" change the button states; any other value
            // leaves them as they were last set.
            popupDisplayType.Opened += (so, ea) =>
            {
                string displayType = ListView.GetActiveItem().getColText(5);
                if (string.Equals(displayType, "FREQ"))
                {
                    Select_MListDisplayTypeButtons.DisplayType_Buttons[0].ON = true;
                    Select_MListDisplayTypeButtons.DisplayType_Buttons[1].ON = false;
                }
                else if (string.Equals(displayType, "NAME"))
                {
                    Select_MListDisplayTypeButtons.DisplayType_Buttons[0].ON = false;
                    Select_MListDisplayTypeButtons.DisplayType_Buttons[1].ON = true;
                }
                popupDisplayType.Focus();
            };
                // On a left click, each handler sets the two buttons exclusively, writes column 5,
                // runs the update callback and closes the popup.
                Select_MListDisplayTypeButtons.DisplayType_Buttons[0].MouseDown += (so, ea) =>
                {
                    if (ea.Button != MouseButtons.Left) return;
                    BeepPlayer.Instance.PlaySoundAsync( Beep.Normal);
                    Select_MListDisplayTypeButtons.DisplayType_Buttons[0].ON = true;
                    Select_MListDisplayTypeButtons.DisplayType_Buttons[1].ON = false;
                    ListView.GetActiveItem().setColText(5, "FREQ");
                    UpdateMemoryChannelList();
                    popupDisplayType.Close();
                };

                Select_MListDisplayTypeButtons.DisplayType_Buttons[1].MouseDown += (so, ea) =>
                {
                    if (ea.Button != MouseButtons.Left) return;
                    BeepPlayer.Instance.PlaySoundAsync( Beep.Normal);
                    Select_MListDisplayTypeButtons.DisplayType_Buttons[0].ON = false;
                    Select_MListDisplayTypeButtons.DisplayType_Buttons[1].ON = true;
                    ListView.GetActiveItem().setColText(5, "NAME");
                    UpdateMemoryChannelList();
                    popupDisplayType.Close();
                };
        }

        /// <summary>
        /// Uses 31 px per row, so idx 3 gives a scroll value of 93.
        /// </summary>
        public void SetScrollPos(int idx)
        {
            ScrContainer.VerticalScroll.Value = (31 * idx);   // 上端に来るように、表示のスクロール位置を設定
            ScrContainer.PerformLayout();
        }

        // スクロールの値
        private int GetTopRowDispIndex()
        {
            // Integer division gives the row that owns the top pixel. For example, a scroll value
            // of 100 gives row 3.
            int e = (ScrContainer.VerticalScroll.Value) / 31;
            return e;
        }

        // 上側の項目の表示幅
        private int GetTopRowDispHeight()
        {
            // Counts how many pixels of the top row are still visible: a value of 100 leaves 100 %
            // 31 = 7 px hidden, so 24 px show. Aligned values show the full 31 px.
            int e = 31 - (ScrContainer.VerticalScroll.Value % 31);
            if (e == 0) e = 31;
            return e;
        }

        // 下端に見えている項目のindex
        private int GetBottomRowDispIndex()
        {
            // Full rows below the top row are added, plus one for a partly visible remainder. With
            // value 100 and a client height of 300, there are 276 px below the top row, giving 8
            // full rows and 28 px left over. The result is 3 + 8 + 1 = 12.
            int e = GetTopRowDispIndex() + (ScrContainer.ClientSize.Height - GetTopRowDispHeight()) / 31;
            if ((ScrContainer.ClientSize.Height - GetTopRowDispHeight()) % 31 > 0)
                e += 1;
            return e;
        }

        // 下端に見えている項目の表示高さ
        public int GetBottomRowDispHeight()
        {
            // In the same example, 276 % 31 = 28 px of row 12 show. A remainder of 0 means the
            // last row shows all 31 px.
            int topHeight = GetTopRowDispHeight();
            int f = (ScrContainer.ClientSize.Height - topHeight) % 31;
            if (f == 0) f = 31;
            return f;
        }

        /// <summary>
        /// Scrolls upward until row index is fully visible at the top. This only acts when index is
        /// at or above the current top row.
        /// </summary>
        public void CorrectTopRowDisp(int index)
        //  int index : top
        {
            int topIndex = GetTopRowDispIndex();
            if (topIndex == index)  // 同じ項目の時
            {
                int topHeight = GetTopRowDispHeight();
                if ( 0 <= topHeight && topHeight < 31) // あふれているとき
                {
                    int c = 31 - topHeight;
                    // The AutoScrollPosition getter returns negated offsets while its setter takes
                    // positive ones, hence the sign flips. With value 100, 7 px are hidden, so the
                    // container scrolls to 93, where row 3 starts exactly at the top.
                    ScrContainer.AutoScrollPosition = new Point(-ScrContainer.AutoScrollPosition.X,
                                                                -ScrContainer.AutoScrollPosition.Y - c);
                }
            }
            else if (topIndex > index) // スクロールバーが上に行き過ぎていたら補正
            {
                // This step moves up by whole rows and keeps the partial offset within the row.
                // For example, top 3 and index 1 move the value from 100 to 38, making row 1 the
                // top row with 24 px showing.
                int i = (31   // 項目の高さで
                       * (topIndex - index));    // 見えない部分 頭出し
                ScrContainer.AutoScrollPosition = new Point(-ScrContainer.AutoScrollPosition.X,
                                                            -ScrContainer.AutoScrollPosition.Y - i);
            }
        }

        /// <summary>
        /// Scrolls downward until row index is fully visible at the bottom. This only acts when
        /// index is at or below the current bottom row.
        /// </summary>
        public void CorrectBottomRowDisp(int index)
        //  int index : Bottom
        {
            int btmIndex = GetBottomRowDispIndex();
            if (btmIndex == index)  // 同じ項目の時
            {
                int btmHeight = GetBottomRowDispHeight();
                if ( 0 <= btmHeight && btmHeight < 31) // あふれているとき
                {
                    int c = 31 - btmHeight;
                    // With value 100 and a client height of 300, 28 px of bottom row 12 show, so
                    // the container scrolls 3 px to 103 and row 12's end at 403 meets the view's
                    // bottom edge.
                    ScrContainer.AutoScrollPosition = new Point(-ScrContainer.AutoScrollPosition.X,
                                                                -ScrContainer.AutoScrollPosition.Y + c);
                }
            }
            else if (btmIndex < index)  // btmIndex itemまでが見えるようにする
            {
                // Moves down by whole rows for each row index lies beyond the current bottom. The
                // partial offset is kept, just as in CorrectTopRowDisp.
                int i = 31
                       * (index - btmIndex);    // 見えない部分 補う
                ScrContainer.AutoScrollPosition = new Point(-ScrContainer.AutoScrollPosition.X,
                                                            -ScrContainer.AutoScrollPosition.Y + i);  // 下方向へ移動
            }
        }

        // activeステータスのitemを見えるようにする。
        public void ChangeActiveItem()
        {
            // With no active item, the index falls back to 0.
            MemChItemButton memChItem = ListView.GetActiveItem();
            int itemIndex = 0;
            if (memChItem != null)
                itemIndex = ListView.GetActiveItem().Index;
            
            // This guard also protects the lookups below: btmIndex ≤ itemIndex ≤ Count − 1 keeps
            // Items[btmIndex] in range.
            if (itemIndex <= ListView.Items.Count - 1) // 存在しないitemでないこと
            {
                int btmIndex = GetBottomRowDispIndex();
                // Only acts when the active row is at or below the last visible row; rows higher
                // up are left alone.
                if (btmIndex <= itemIndex)
                {
                    int btmHeight = GetBottomRowDispHeight();
                    // The bottom visible row is activated, not itemIndex itself.
                    ListView.Items[btmIndex].Active();  // 新しいitemを押す(欠けた部分を見えるように表示しなおす)
                    if ( 0 <= btmHeight && btmHeight < 31) // あふれているとき
                    {
                        // When that bottom row is clipped, the row above it is activated last.
                        // This needs btmIndex ≥ 1.
                        ListView.Items[btmIndex-1].Active(); // あふれている部分の上のitemを押す
                    }
                }
            }
        }

        /// <summary>
        /// Single point through which all editors hand off a committed change.
        /// </summary>
        private void UpdateMemoryChannelList()
        {
            // VFOをメモリ-chリストの表示へ反映
            if (UpdateRowData != null) UpdateRowData.Invoke();
        }


    }
}
