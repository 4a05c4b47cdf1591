/*
 * Keeps a fixed ten-slot list of frequency and mode entries and builds the buttons that show them.
 * QmbDataCollection owns exactly ten QmbDataItem objects and changes only their contents. Add
 * shifts entries one slot right and copies the new one into slot 0, and Delete shifts later slots
 * left. Numbering renumbers the slots 1 to 10 and hides those beyond the 5- or 10-channel limit.
 * QmbControl renders one item onto clones of shared button bitmaps, drawing number, frequency and
 * mode in fixed 12-pixel character cells, and MyQmbButtons creates ten such controls plus title
 * bar, close, channel-count and delete buttons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace ZalsaRen
{
    //----------------------------------------------------------
    class QmbConst
    {
        /// <summary>
        /// Selects how many of the ten slots are shown, five or ten; setting
        /// QmbDataCollection.QmbListType maps it to MaxCount.
        /// </summary>
        public enum QmbListType
        {
            QMB_LIST_5CH,
            QMB_LIST_10CH
        };

        /// <summary>
        /// MAX_COUNT is the number of slots that always exist in a collection; MAX_5CH and MAX_10CH
        /// are the visible limits.
        /// </summary>
        public const int MAX_COUNT = 10;
        public const int MAX_5CH = 5;
        public const int MAX_10CH = 10;
    }

    //----------------------------------------------------------
    class QmbDataItem
    {
        /// <summary>
        /// IsDisplayed decides whether the button shows anything at all, IsValidData whether it
        /// holds a real entry rather than a placeholder, and Checked drives the ON state only when
        /// the data is valid.
        /// </summary>
        public bool IsDisplayed { get; set; }
        public bool IsValidData { get; set; }
        public bool Checked { get; set; }
        public String NumString { get; set; }
        public String FreqString { get; set; }
        public Mode Mode { get; set; }
        public int Freq { get; set; }
        public BandDataItem BandData { get; set; }

        /// <summary>
        /// A new item is shown but empty: no frequency, Mode.NONE, not valid; NumString and
        /// BandData are left unset.
        /// </summary>
        public QmbDataItem()
        {
            InitialData();
        }

        /// <summary>
        /// FreqString is computed once here, so setting Freq later does not update the displayed
        /// text.
        /// </summary>
        public QmbDataItem(int freq, Mode mode, BandDataItem bandDataItem)
        {
            InitialData();
            this.Freq = freq;

            FreqString = GetFreqString(freq);

            this.Mode = mode;
            IsValidData = true;
            BandData = bandDataItem;
        }
        
        /// <summary>
        /// Splits the integer into millions, thousands and units, padding the last two groups to
        /// three digits: 14074000 gives 14, 74 and 0, and the text 14.074.000.
        /// </summary>
        private String GetFreqString(int freq)
        {
            int freqM = freq / 1000000;
            freq = freq - (freqM * 1000000);
            int freqK = freq / 1000;
            int freqH = freq - (freqK * 1000); 

            return String.Format("{0}.{1:000}.{2:000}", freqM, freqK, freqH);
        }

        /// <summary>
        /// Resets everything except NumString and BandData, which keep whatever they held.
        /// </summary>
        public void InitialData()
        {
            IsDisplayed = true;
            IsValidData = false;
            Checked = false;
            FreqString = "";
            Freq = 0;
            Mode = Mode.NONE;
        }

        /// <summary>
        /// Copies field by field so the destination keeps its identity, and any reference to a slot
        /// object stays pointed at that slot while its contents move; BandData is shared by
        /// reference.
        /// </summary>
        public void Copy(QmbDataItem src)
        {
            IsDisplayed=src.IsDisplayed;
            IsValidData=src.IsValidData;
            Checked=src.Checked;
            NumString=src.NumString;
            FreqString=src.FreqString;
            Mode=src.Mode;
            Freq=src.Freq;
            BandData=src.BandData;
        }
    }

    //----------------------------------------------------------
    class QmbDataCollection
    {
        /// <summary>
        /// After construction this always holds MAX_COUNT items; no method adds or removes elements
        /// later, only their contents change.
        /// </summary>
        private List<QmbDataItem> QmbDataList = new List<QmbDataItem>();
        private QmbConst.QmbListType _QmbListType;

        /// <summary>
        /// Number of leading slots that are displayed; it is derived from QmbListType and read by
        /// Numbering, Shift and Delete.
        /// </summary>
        public int MaxCount { get; set; }

        public QmbConst.QmbListType QmbListType
        {
            get
            {
                return _QmbListType;
            }
            set
            {
                // Only MaxCount is updated here; the IsDisplayed flags of existing slots change
                // the next time Numbering runs, through Add or Delete.
                _QmbListType = value;

                if (this.QmbListType == QmbConst.QmbListType.QMB_LIST_5CH)
                {
                    this.MaxCount = QmbConst.MAX_5CH;
                }
                else
                {
                    this.MaxCount = QmbConst.MAX_10CH;
                }
            }
        }

        public QmbDataCollection()
        {
            // Defaults to the ten-channel layout.
            QmbListType = QmbConst.QmbListType.QMB_LIST_10CH;
            Initial();
        }


        public QmbDataCollection(QmbConst.QmbListType qmbListType)
        {
            QmbListType = qmbListType;
            Initial();
        }


        /// <summary>
        /// Must run after QmbListType is set, because Numbering reads MaxCount to decide which
        /// slots are displayed.
        /// </summary>
        private void Initial()
        {
            for (int i = 0; i < QmbConst.MAX_COUNT; ++i)
            {
                QmbDataList.Add(new QmbDataItem());
            }
            Numbering();
        }

        /// <summary>
        /// The newest entry goes to slot 0: the right shift drops old slot 9 and moves 0..8 to
        /// 1..9, then the copy overwrites slot 0. Numbering is needed afterwards because Copy also
        /// carried NumString and IsDisplayed into each slot. In the 5-channel layout, entries
        /// pushed past slot 4 stay in the list but are hidden.
        /// </summary>
        public void Add(QmbDataItem qmbDataItem)
        {
            Shift(false, 0);
            QmbDataList[0].Copy(qmbDataItem);
            Numbering();

        }

        /// <summary>
        /// With left true, slots startIndex..end move down one place and the last slot is cleared;
        /// startIndex must be at least 1 because slot startIndex-1 is overwritten. With left false,
        /// slots startIndex..end-1 move up one place, the last slot's content is lost, and slot
        /// startIndex keeps its old content for the caller to overwrite.
        /// </summary>
        public void Shift(bool left, int startIndex)
        {
            QmbDataItem dummyData = new QmbDataItem();
            int count = QmbDataList.Count;

            if (left)
            {
                for (int i = startIndex; i < count; i++)
                {
                    QmbDataList[i - 1].Copy(QmbDataList[i]);
                }
                // Numbering later recomputes IsDisplayed for every slot and overrides this flag
                // when it runs.
                if (MaxCount == QmbConst.MAX_5CH)
                {
                    dummyData.IsDisplayed = false; // 5ch の場合は末尾のボタンを非表示にしておく
                }
                QmbDataList[count - 1].Copy(dummyData);
            }
            else
            {
                for (int i = count - 1; i > startIndex; i--)
                {
                    QmbDataList[i].Copy(QmbDataList[i - 1]);
                }
            }
        }

        /// <summary>
        /// Removes the entry at index by pulling later slots left: Delete(2) moves 3..9 into 2..8
        /// and clears slot 9, and Delete(9) only clears the last slot. Slots at MaxCount and beyond
        /// are then marked invalid. In the 5-channel layout, this means slot 5's entry is pulled
        /// into view at slot 4 and everything past slot 4 is discarded.
        /// </summary>
        public void Delete(int index)
        {
            Shift(true, index + 1);
            DeleteUnnecessaryData(MaxCount);
            Numbering();
        }

        /// <summary>
        /// Marks slots from limit to the end as invalid without clearing their values; with limit
        /// 10 nothing changes.
        /// </summary>
        private void DeleteUnnecessaryData(int limit)
        {
            int count = QmbDataList.Count;

            for (int i = limit; i < count; i++)
            {
                QmbDataList[i].IsValidData = false;
            }
        }


        /// <summary>
        /// Returns null for any index outside 0..MAX_COUNT-1 instead of throwing.
        /// </summary>
        public QmbDataItem GetItem(int index)
        {
            if (index < 0 || index >= QmbConst.MAX_COUNT || QmbDataList.Count <= index)
            {
                return null;
            }
            return QmbDataList[index];
        }

        /// <summary>
        /// Steps index once in the requested direction, then walks with wrap-around for at most
        /// MAX_COUNT probes until it finds a slot that is both displayed and valid; index is
        /// updated by reference to the chosen slot. If no such slot exists, the loop just ends and
        /// the slot at the final index is returned, so callers must still check IsValidData.
        /// </summary>
        public QmbDataItem GetNextItem(ref int index, bool upper)
        {
            int updown;
            if (upper)
            {
                updown = 1;
                index = index + updown;
            }
            else
            {
                updown = -1;
                index = index + updown;
            }

            for (int c = 0; c < QmbConst.MAX_COUNT; c++)
            {
                if (upper)
                {
                    if (index >= QmbConst.MAX_COUNT)
                    {
                        index = 0;
                    }
                }
                else
                {
                    // Wrapping downward sets index to MAX_COUNT, which GetItem rejects with null;
                    // the step at the end of that iteration then lands on the last slot, 9.
                    if (index < 0)
                    {
                        index = QmbConst.MAX_COUNT;
                    }
                }

                QmbDataItem qmbItem = GetItem(index);
                if (qmbItem != null && qmbItem.IsDisplayed && qmbItem.IsValidData)
                {
                    break;
                }
                index = index + updown;
            }
            // An upward search can leave index at MAX_COUNT after its last step; it is folded back
            // to 0 so the list access stays in range.
            if (index >= QmbConst.MAX_COUNT)
            {
                index = 0;
            }
            return QmbDataList[index];
        }

        /// <summary>
        /// NumString becomes the 1-based slot number, and IsDisplayed is true only below MaxCount:
        /// with MaxCount 5, slots 0..4 show as 1..5 and slots 5..9 are hidden.
        /// </summary>
        private void Numbering()
        {
            for (int i = 0; i < QmbDataList.Count; i++)
            {
                QmbDataList[i].NumString = (i + 1).ToString();
                QmbDataList[i].IsDisplayed = (i < MaxCount);
            }
        }
    }

    //----------------------------------------------------------
    class QmbControl : Y6Button
    {
        /// <summary>
        /// Button face layout in pixels: text cells are 12 wide, starting 11 from the left and 8
        /// from the top, and the check mark is placed at that same origin.
        /// </summary>
        const int leftMargin = 11;
        const int topMargin = 8;
        const int pitch = 12;
        public QmbDataItem Data;
        /// <summary>
        /// Indexed directly by the integer value of Mode; SetMode uses it only when the mode is not
        /// Mode.NONE.
        /// </summary>
        private string[] ModeString = { "LSB", "USB", "CW-L", "CW-U", "AM", "AM-N", "FM", "FM-N", "DATA-L", "DATA-U", "DATA-FM", "D-FM-N", "RTTY-L", "RTTY-U", "PSK" };
        /// <summary>
        /// Template bitmaps shared by every QmbControl and built once by the first constructor;
        /// instances only draw on clones, so the templates stay unmarked.
        /// </summary>
        private static Y6_Images PlaneButtonImages;

        public QmbControl(String name)
            : base(name)
        {

            // On and off variants load the same background file; the On variants differ only by
            // the check mark that CreatePlaneImage overlays.
            using (Image imgOn_WH_BG = ResourceData.Load(@"\QmbList\Button\BG344x31R4_QMB_Nor.png"))
            using (Image imgOn_WH_PC = ResourceData.Load(@"\QmbList\Button\BG344x31R4_QMB_Nor.png"))
            using (Image imgOn_WH_BG_Hov = ResourceData.Load(@"\QmbList\Button\BG344x31R4_QMB_Hov.png"))
            using (Image imgOn_WH_PC_Hov = ResourceData.Load(@"\QmbList\Button\BG344x31R4_QMB_Hov.png"))
            using (Image imgOn_WH_BG_Clk = ResourceData.Load(@"\QmbList\Button\BG344x31R4_QMB_Prs.png"))
            using (Image imgOn_WH_PC_Clk = ResourceData.Load(@"\QmbList\Button\BG344x31R4_QMB_Prs.png"))
            {
                if (PlaneButtonImages == null)
                {
                    PlaneButtonImages = new Y6_Images();

                    PlaneButtonImages.On_Normal = CreatePlaneImage(imgOn_WH_BG,true);
                    PlaneButtonImages.OffNormal = CreatePlaneImage(imgOn_WH_PC,false);
                    PlaneButtonImages.On_Hover = CreatePlaneImage(imgOn_WH_BG_Hov,true);
                    PlaneButtonImages.OffHover = CreatePlaneImage(imgOn_WH_PC_Hov,false);
                    PlaneButtonImages.On_Pressed = CreatePlaneImage(imgOn_WH_BG_Clk,true);
                    PlaneButtonImages.OffPressed = CreatePlaneImage(imgOn_WH_PC_Clk,false);
                }

                Y6_Images imgSrc = new Y6_Images();

                imgSrc.On_Normal = (Bitmap)PlaneButtonImages.On_Normal.Clone();
                imgSrc.OffNormal = (Bitmap)PlaneButtonImages.OffNormal.Clone();
                imgSrc.On_Hover = (Bitmap)PlaneButtonImages.On_Hover.Clone();
                imgSrc.OffHover = (Bitmap)PlaneButtonImages.OffHover.Clone();
                imgSrc.On_Pressed = (Bitmap)PlaneButtonImages.On_Pressed.Clone();
                imgSrc.OffPressed = (Bitmap)PlaneButtonImages.OffPressed.Clone();

                this.ButtonImages = imgSrc;
            }

        }

        /// <summary>
        /// Returns a new bitmap copy of back, so the loaded source can be disposed by the caller;
        /// when check is true, the check mark image is drawn on top at the text origin.
        /// </summary>
        private Image CreatePlaneImage(Image back,bool check)
        {

            Image destBitmap = new Bitmap(back);

            if (check)
            {
                using (Graphics g = Graphics.FromImage(destBitmap))
                {

                    using (Image backCk = ResourceData.Load(@"\QmbList\Button\CK-MARK_11x18G255Bk.png"))
                    {
                        // チェックマークを重ねる
                        g.DrawImage(backCk, new Point(leftMargin, topMargin));
                    }
                }
            }
            return destBitmap;
        }

        //-----------------
        //
        //-----------------
        public void SetParameter(QmbDataItem qmbDataItem)
        {
            // Stores the reference, not a copy, and redraws at once; later changes to the same
            // item appear only after another Refresh.
            Data = qmbDataItem;
            this.Refresh();
        }
        //-----------------
        //
        //-----------------
        public override void Refresh()
        {
            // Builds a fresh set of bitmaps from the templates, writes number, frequency and mode
            // onto them, and only then swaps the set into ButtonImages. The old set is disposed
            // after DoDraw, so the button never paints with disposed images.
            Y6_Images srcImageclone = new Y6_Images();

            // Hidden and empty slots both use one off-normal clone for all six states, so hover
            // and press give no visual change and the check mark never appears.
            if (Data.IsDisplayed == false)
            {
                srcImageclone.OffNormal = (Bitmap)PlaneButtonImages.OffNormal.Clone();
                srcImageclone.On_Normal = srcImageclone.On_Hover = srcImageclone.OffHover = srcImageclone.On_Pressed = srcImageclone.OffPressed = srcImageclone.OffNormal;
            }
            else if (Data.IsValidData == true)
            {
                srcImageclone.On_Normal = (Bitmap)PlaneButtonImages.On_Normal.Clone();
                srcImageclone.OffNormal = (Bitmap)PlaneButtonImages.OffNormal.Clone();
                srcImageclone.On_Hover = (Bitmap)PlaneButtonImages.On_Hover.Clone();
                srcImageclone.OffHover = (Bitmap)PlaneButtonImages.OffHover.Clone();
                srcImageclone.On_Pressed = (Bitmap)PlaneButtonImages.On_Pressed.Clone();
                srcImageclone.OffPressed = (Bitmap)PlaneButtonImages.OffPressed.Clone();
            }
            else
            {
                srcImageclone.OffNormal = (Bitmap)PlaneButtonImages.OffNormal.Clone();
                srcImageclone.On_Normal = srcImageclone.On_Hover = srcImageclone.OffHover = srcImageclone.On_Pressed = srcImageclone.OffPressed = srcImageclone.OffNormal;
            }

            Image[] imageClones = { srcImageclone.On_Normal, srcImageclone.OffNormal, srcImageclone.On_Hover, srcImageclone.OffHover, srcImageclone.On_Pressed, srcImageclone.OffPressed };
            foreach (var imageClone in imageClones)
            {
                if (imageClone != null)
                {
                    SetNumber(imageClone, Data.NumString);	// チャンネル番号を描く
                    SetFreq(imageClone, Data.FreqString);  // 周波数を描く
                    SetMode(imageClone, Data.Mode);        // モードを描く
                }
            }

            SetOn();

            Y6_Images oldImage = ButtonImages;
            ButtonImages = srcImageclone;
            DoDraw();
            DisposeImages(oldImage);
        }

        /// <summary>
        /// ON mirrors Checked only for valid entries; an empty slot is always shown as off, even if
        /// Checked was set.
        /// </summary>
        private void SetOn()
        {

            if (Data.IsValidData == true)
            {
                ON = Data.Checked;
            }
            else
            {
                ON = false;
            }

        }

        private void DisposeImages(Y6_Images y6_Images)
        {
            if (y6_Images != null)
            {
                Image[] images = { y6_Images.On_Normal, y6_Images.OffNormal, y6_Images.On_Hover, y6_Images.OffHover, y6_Images.On_Pressed, y6_Images.OffPressed };
                foreach (Image image in images)
                {
                    if (image != null)
                    {
                        image.Dispose();
                    }
                }
            }
        }

        //-------------------------------------------
        // 番号を描く
        //-------------------------------------------
        private void SetNumber(Image back, String number)
        {
            if (Data.IsDisplayed)
            {
                // Right-aligned to end in cell 2: "1" sits in cell 2, and "10" fills cells 1 and
                // 2.
                DrawStringReverse(back, number, 2);
            }
        }

        //-------------------------------------------
        // 周波数を描く
        //-------------------------------------------
        private void SetFreq(Image back, String freq)
        {
            if (Data.IsDisplayed)
            {
                String FreqString;

                if (Data.IsValidData)
                {
                    FreqString = Data.FreqString;
                }
                else
                {
                    FreqString = "--.---.---";
                }
                // Right-aligned to end in cell 15: a ten-character value such as 14.074.000 spans
                // cells 6 to 15, and the dash placeholder has the same shape.
                DrawStringReverse(back, FreqString, 15);
            }
        }

        //-------------------------------------------
        // モードを描く
        //-------------------------------------------
        private void SetMode(Image back, Mode mode)
        {
            if (Data.IsDisplayed)
            {
                String modeString;

                // Mode text is left-aligned from cell 19; Mode.NONE or an empty slot shows dashes
                // instead of indexing ModeString.
                if (Data.IsValidData && mode != Mode.NONE)
                {
                    modeString = ModeString[(int)mode];
                }
                else
                {
                    modeString = "--------";
                }
                DrawString(back, modeString, 19);
            }
        }

        /// <summary>
        /// Draws one character per cell from cell startBlock rightward: character i goes to x = 11
        /// + 12*(startBlock+i), so cell 19 starts at x 239. Drawing each character separately keeps
        /// the spacing fixed whatever the font's own widths. Exceptions are written to the console,
        /// and the image keeps whatever was drawn so far.
        /// </summary>
        private void DrawString(Image back, String str, int startBlock)
        {
            try
            {
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(back))
                {
                    using (System.Drawing.Font squuareFont = new System.Drawing.Font(FontStore.Table.font065_YM_TEXT.FontFamily, 26, FontStyle.Regular, GraphicsUnit.Pixel))
                    {
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                        g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                        for (int i = 0; i < str.Length; i++)
                        {
                            System.Windows.Forms.TextRenderer.DrawText(g,
                                str[i].ToString(), // 描く文字
                                squuareFont, // フォント
                                    new Point(leftMargin + pitch * startBlock + pitch * i, topMargin), // 描く位置
                                    ColorStore.TextWhite, // 文字色
                                    TextFormatFlags.NoPrefix | TextFormatFlags.NoPadding
                                );
                        }
                    }

                }

            }
            catch (Exception e)
            {

                Console.WriteLine(e.Message);
            }

        }

        /// <summary>
        /// Right-aligns str so its last character lands in cell startBlock: loop value i puts
        /// str[Length-1-i] at x = 11 + 12*(startBlock-i). For "10" with startBlock 2, '1' goes to x
        /// 23 and '0' to x 35.
        /// </summary>
        private void DrawStringReverse(Image back, String str, int startBlock)
        {
            try
            {
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(back))
                {
                    using (System.Drawing.Font squuareFont = new System.Drawing.Font(FontStore.Table.font065_YM_TEXT.FontFamily, 26, FontStyle.Regular, GraphicsUnit.Pixel))
                    {
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                        g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                        for (int i = str.Length - 1; i >= 0; i--)
                        {
                            System.Windows.Forms.TextRenderer.DrawText(g,
                                str[str.Length - (1 + i)].ToString(), // 描く文字
                                squuareFont, // フォント
                                    new Point(leftMargin + pitch * startBlock - pitch * i, topMargin), // 描く位置
                                    ColorStore.TextWhite, // 文字色
                                    TextFormatFlags.NoPrefix | TextFormatFlags.NoPadding
                                );
                        }
                    }

                }

            }
            catch (Exception e)
            {

                Console.WriteLine(e.Message);
            }

        }

    }
    //----------------------------------------------------------
    class MyQmbButtons
    {
        public Image TitleBar_Gray77_776x16_R2;
        public Y6Button Close_Button;
        public QmbControl[] QmbButtons;
        public Y6Button ChButton;
        public Y6Button DeleteButton;


        //-------------
        // Constructor
        //-------------
        public MyQmbButtons()
        {
            cre_TitleBar();
            cre_Close();
            cre_QmbButtons();
            cre_ChButton();
            cre_DeleteButton();

        }

        //---------------
        // Panel Createor
        //---------------
        public void cre_TitleBar()
        {
            TitleBar_Gray77_776x16_R2 = ResourceData.Load(@"\QmbList\Title\TITLE_BAR_Q-LIST_PLAIN_766x16R2G77.png");
        }

        //----------------
        // UI Creator
        //----------------
        public void cre_Close()
        {
            Close_Button = ButtonStore.cre_Close_Right_Gray77_95H16R2("Close");
        }

        public void cre_QmbButtons()
        {
            // Always creates ten buttons, matching QmbConst.MAX_COUNT, whichever channel layout is
            // in use; hiding is decided per item.
            QmbButtons = new QmbControl[10];
            for (int i = 0; i < QmbButtons.Length; i++)
            {
                QmbButtons[i] = new QmbControl("QmbButtons" + (i + 1).ToString());
                // Each button starts with its own blank item: shown, not valid and with an empty
                // number. It therefore renders dashes for frequency and mode and no channel number
                // until real data is set.
                QmbDataItem qmbDataItem = new QmbDataItem();

                qmbDataItem.IsValidData = false;
                qmbDataItem.Checked = false;
                qmbDataItem.NumString = "";
                qmbDataItem.FreqString = "";
                qmbDataItem.Mode = Mode.NONE;

                // Size comes from the template off-normal bitmap, so all ten buttons match the
                // background image.
                QmbButtons[i].Size = QmbButtons[i].ButtonImages.OffNormal.Size;
                QmbButtons[i].SetParameter(qmbDataItem);
            }
        }

        public void cre_ChButton()
        {
            // The off state shows the 5ch label and the on state the 10ch label, because
            // cre_Button puts its second argument on the off images and its third on the on
            // images.
            ChButton = cre_Button("Ch Button", @"\QmbList\Text\T_Q_LIST_5ch_60x13.png", @"\QmbList\Text\T_Q_LIST_10chB_60x13.png");
        }

        public void cre_DeleteButton()
        {
            // Delete shows the same label in both states.
            DeleteButton = cre_Button("Ch Button", @"\QmbList\Text\T_Q_LIST_DELETE_60x13.png", @"\QmbList\Text\T_Q_LIST_DELETE_60x13.png");
        }

        /// <summary>
        /// Loads six separate bitmaps, one per state, because a label is drawn directly onto each;
        /// one shared bitmap would carry both labels. They are not disposed here, since the
        /// returned button keeps them as its ButtonImages.
        /// </summary>
        private Y6Button cre_Button(String name,String offonTextImage,String onTextImage)
        {

            Image imgOn_G77oBk_OfNor = ResourceData.Load(@"\QmbList\Button\BN70x29r4_G77oBk_OfNor.png");
            Image imgOfOffNormal = ResourceData.Load(@"\QmbList\Button\BN70x29r4_G77oBk_OfNor.png");
            Image imgOn_G10oBk_OfNor_Hov = ResourceData.Load(@"\QmbList\Button\BN70x29r4_G102oBk_OfHov.png");
            Image imgOfOffHover = ResourceData.Load(@"\QmbList\Button\BN70x29r4_G102oBk_OfHov.png");
            Image imgOn_WH_GCO_ClkState = ResourceData.Load(@"\QmbList\Button\BN70x29r4_G51oBk_OfPrs.png");
            Image imgOfOffClk = ResourceData.Load(@"\QmbList\Button\BN70x29r4_G51oBk_OfPrs.png");

            Y6_Images srcImage = new Y6_Images();

            srcImage.On_Normal = imgOn_G77oBk_OfNor;
            srcImage.OffNormal = imgOfOffNormal;
            srcImage.On_Hover = imgOn_G10oBk_OfNor_Hov;
            srcImage.OffHover = imgOfOffHover;
            srcImage.On_Pressed = imgOn_WH_GCO_ClkState;
            srcImage.OffPressed = imgOfOffClk;

            Image[] imageONs = { srcImage.On_Normal, srcImage.On_Hover, srcImage.On_Pressed };
            Image[] imageOFFs = { srcImage.OffNormal, srcImage.OffHover, srcImage.OffPressed };

            // Both label images are drawn at offset (5, 9) on each button face and disposed once
            // drawn.
            using (Image imgQmbTextOn = ResourceData.Load(onTextImage))
            {

                using (Image imgQmbTextOff = ResourceData.Load(offonTextImage))
                {
                    foreach (var imageONx in imageONs)
                    {

                        using (Graphics g = Graphics.FromImage(imageONx))
                        {
                            // texrtを重ねる
                            g.DrawImage(imgQmbTextOn, new Point(5, 9));
                        }
                    }

                    foreach (var imageOFFx in imageOFFs)
                    {
                        using (Graphics g = Graphics.FromImage(imageOFFx))
                        {
                            // texrtを重ねる
                            g.DrawImage(imgQmbTextOff, new Point(5, 9));
                        }
                    }
                }
            }

            Y6Button yb = new Y6Button(name);
            yb.BackColor = ColorStore.AreaGray77;
            yb.ButtonImages = srcImage;
            yb.Size = yb.ButtonImages.OffNormal.Size;
            return yb;
        }

    }
    //----------------------------------------------------------
}
