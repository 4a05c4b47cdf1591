/*
 * Builds the memory channel list window's title bar and header panels from bitmaps and ready-made
 * buttons supplied by ButtonStore. The constructor composes an initial group title with
 * CreateTitleImage, docks the store's close button into the title bar and places the header panel
 * beneath it. SetTitle later swaps the title bitmap when the list changes between all items and a
 * group. The window creates none of its buttons: every button field refers to an instance held by
 * the button store.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaRen
{
    class MemoryChListWindow
    {
        #region window component
        public KamePanel TitleBar;
        public Y6Button Close_Button;
        public KamePanel ListHeader;
        public Y6Button GetData_Button;
        public Y6Button SendData_Button;
        public Y6Button Recall_Main_Button;
        public Y6Button Recall_Sub_Button;
        public Y6Button M_VfoMain_Button;
        public Y6Button M_VfoSub_Button;
        public Y6Button Main_M_Button;
        public Y6Button Sub_M_Button;
        public Y6Button Erase_Button;
        public Y6Button Restore_Button;
        #endregion

        /// <summary>
        /// GROUP番号イメージ
        /// </summary>
        private readonly string[] GROUP_NO_IMAGE = { 
            @"\M-LIST\Image-TopOfBtn\T_M-LIST_G-1_46x10.png", 
			@"\M-LIST\Image-TopOfBtn\T_M-LIST_G-2_46x10.png", 
			@"\M-LIST\Image-TopOfBtn\T_M-LIST_G-3_46x10.png", 
			@"\M-LIST\Image-TopOfBtn\T_M-LIST_G-4_46x10.png", 
			@"\M-LIST\Image-TopOfBtn\T_M-LIST_G-5_46x10.png",
			@"\M-LIST\Image-TopOfBtn\T_M-LIST_G-PMS_46x10.png" 
		};

        /// <summary>
        /// コンストラクタです
        /// </summary>
        public MemoryChListWindow()
        {
            MyMemoryChListButtons btns = ButtonStore.GetMemoryChListButtons();
            // Starts with the group-style title, passing 5 as the index that CreateTitleImage maps
            // through MemGroupTable.GetGroupNo.
            Image titleImg = CreateTitleImage(true, 5);
            using (Graphics gTitle = Graphics.FromImage(titleImg))
            using (Image textImg = ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_M-LIST_MEMORY_CH_LIST_204x10.png"))
            {
                gTitle.DrawImage(textImg, 206, 2);
            }

            //TitleBarエレメント
            this.TitleBar = new KamePanel("TitleBar");
            this.TitleBar.Location = new Point(2, 3);
            // The panel is 24 pixels narrower and 2 pixels shorter than the bitmap, so the right
            // and bottom edges of the image are cut off.
            this.TitleBar.Size = new Size(titleImg.Size.Width - 24, titleImg.Size.Height - 2);
            this.TitleBar.BackgroundImage = titleImg;
            //Close_Buttonエレメント
            this.Close_Button = btns.Close_Button;
			// Docking right keeps the close button against the title bar's right edge whatever the
			// panel width.
			btns.Close_Button.Dock = DockStyle.Right;
			btns.Close_Button.DoDraw();
            this.TitleBar.Controls.Add(btns.Close_Button);

			//ヘッダーを用意します
			Image headerImg = btns.TITLE_BAR_M_LIST_2nd_ALL_ITEM_656x16R2G77;
            this.ListHeader = new KamePanel("ListHeader");
            // The header sits 3 pixels below the title bar, so the title bar's location and size
            // must be set before this line.
            this.ListHeader.Location = new Point(2, this.TitleBar.Bottom + 3);
            // The header panel takes exactly the size of its background image.
            this.ListHeader.Size = new Size(headerImg.Size.Width, headerImg.Size.Height);
            this.ListHeader.BackgroundImage = headerImg;
            //GetData_Buttonエレメント
            this.GetData_Button = btns.GetData_Button;
            //SendData_Buttonエレメント
            this.SendData_Button = btns.SendData_Button;
            //Recall_Main_Buttonエレメント
            this.Recall_Main_Button = btns.Recall_Main_Button;
            //Recall_Sub_Buttonエレメント
            this.Recall_Sub_Button = btns.Recall_Sub_Button;
            //M_VfoMain_Buttonエレメント
            this.M_VfoMain_Button = btns.M_VfoMain_Button;
            //M_VfoSub_Buttonエレメント
            this.M_VfoSub_Button = btns.M_VfoSub_Button;
            //Main_M_Buttonエレメント
            this.Main_M_Button = btns.Main_M_Button;
            //Sub_M_Buttonエレメント
            this.Sub_M_Button = btns.Sub_M_Button;
            //Erase_Buttonエレメント
            this.Erase_Button = btns.Erase_Button;
            //Restore_Buttonエレメント
            this.Restore_Button = btns.Restore_Button;

        }

        /// <summary>
        /// 全アイテム、グループ番号に応じてタイトル画像を作成して返します
        /// </summary>
        /// <param name="isGroup">全アイテムならfalseを指定</param>
        /// <param name="idx">グループ番号</param>
        private Image CreateTitleImage(bool isGroup, int idx)
        {
            MyMemoryChListButtons btns = ButtonStore.GetMemoryChListButtons();
            // Cloning gives a private bitmap to draw on, so the shared plain title image in the
            // button store stays unmarked and each call returns a new image that the caller owns.
            Bitmap titleImg = (Bitmap)btns.TITLE_BAR_M_LIST_PLAIN_698x16R2G77.Clone();
            using (Graphics gTitle = Graphics.FromImage(titleImg))
            using (Image textImg = ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_M-LIST_MEMORY_CH_LIST_204x10.png"))
            {
                gTitle.DrawImage(textImg, 206, 2);   
                if (isGroup)
                {
                    // The caller's index is converted to a group number, which picks the label
                    // image: number 0 selects G-1 and number 5 selects the PMS label.
                    int numGroup = MemGroupTable.GetGroupNo(idx);
                    using (Image groupImg = ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_M-LIST_GROUP_43x10.png"))
                    {
                        gTitle.DrawImage(groupImg, 538, 2);
                    }
                    // The array has six entries, so a group number of 6 or more draws only the
                    // GROUP label with no number image.
                    if (GROUP_NO_IMAGE.Length > numGroup)
                    {
                        using (Image groupNoImg = ResourceData.Load(GROUP_NO_IMAGE[numGroup]))
                        {
                            gTitle.DrawImage(groupNoImg, 589, 2);
                        }
                    }
                }
            }

            return titleImg;
        }

        /// <summary>
        /// タイトル画像を切り替えます。
        /// </summary>
        public void SetTitle(bool isGroup, int listNumber)
        {
            // The old image is kept until the new one is assigned, so the panel never refers to a
            // disposed bitmap; it is then disposed because each CreateTitleImage call returns a
            // fresh clone.
            Image oldTitleImg = this.TitleBar.BackgroundImage;
            this.TitleBar.BackgroundImage = CreateTitleImage(isGroup, listNumber);
            // Invalidate makes the panel repaint so the new bitmap shows without waiting for
            // another paint.
            this.TitleBar.Invalidate();
            if (oldTitleImg != null)
                oldTitleImg.Dispose();
        }
    }
}
