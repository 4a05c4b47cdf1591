/*
 * Shows up to ten QMB entries as buttons in two columns, plus a button that switches between 5-
 * and 10-channel lists and a delete button. QmbList holds the data. The window flips entry flags
 * (Checked, IsDisplayed, IsValidData), repaints the buttons, and reports changes through
 * ChangeQmbListCh and DeleteQmbList. The public mouse handlers act only on left clicks, and each
 * accepted click ends in a normal or error beep. InitialSetting pushes the list's first ten items
 * onto the buttons.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaRen
{
    internal class QmbListWindow : WellavioBasicBox
    {
        /// <summary>
        /// Receives copies of the items collected by DeleteCh.
        /// </summary>
        public Action<List<QmbDataItem>> DeleteQmbList;
        /// <summary>
        /// Receives QmbList.MaxCount after the list type is switched.
        /// </summary>
        public Action<int> ChangeQmbListCh;

        private int _ch;
        
        public WellavioBasicBox calloutWindow;

        public WellavioPanel Title;
        public QmbControl[] QmbListButton;
        public Y6Button ChButton;
        public Y6Button DeleteButton;

        private MyQmbButtons QmbButtons = new MyQmbButtons() ;

        public QmbDataCollection QmbList = new QmbDataCollection();

        private const int CH_BUTTON_START_X_LEFT = 4;
        private const int CH_BUTTON_START_X_RIGHT = 352;
        private const int BUTTON_START_Y = 25;
        private const int BUTTON_MARGIN = 3;
        private const int BUTTON_HEIGHT = 31;
        private const int BASE_WIDTH = 774 ;
        private const int BASE_HEIGHT = 196;

        public int Ch { get => _ch; set => _ch = value; }
        public int ch { get; set; }

        public Y6Button Close_Button;

        public QmbListWindow(string name) : base (name)
        {
            QmbButtons = ButtonStore.GetQmbButtons() ;

            this.BackColor = ColorStore.DefaultBackColor;

            // The text is drawn onto a copy of the stored title bar, not onto the stored image
            // itself.
            Image TitleBar = new Bitmap(QmbButtons.TitleBar_Gray77_776x16_R2);
            using (Graphics grQmbListWindow = Graphics.FromImage(TitleBar))
            {
                using (Image tnQmbListWindow = ResourceData.Load(@"\QmbList\Text\T_Q-LIST_QMB_LIST_120x10.png"))
                {
                    grQmbListWindow.DrawImage(tnQmbListWindow, 289, 3);
                }
            }

            Title = new WellavioPanel("Title");
            Title.Location = new Point(4, 4);
            Title.Size = TitleBar.Size;
            Title.BackgroundImage = TitleBar;

            Close_Button = QmbButtons.Close_Button;
            Close_Button.Location = new Point(Title.Width - QmbButtons.Close_Button.Width - 1, 1);
            Close_Button.DoDraw();
            Title.Controls.Add(Close_Button);

            this.Controls.Add(Title);

            QmbListButton = QmbButtons.QmbButtons;
            // Buttons 0 to 4 fill the left column and 5 to 9 the right. Each row sits 34 pixels
            // (31 + 3) below the previous one: y = 25, 59, 93, 127, 161.
            for (int i = 0; i < 10; i++)
            {
                QmbListButton[i].Location = new Point((i < 5 ? CH_BUTTON_START_X_LEFT : CH_BUTTON_START_X_RIGHT)
                                                    , BUTTON_START_Y + BUTTON_HEIGHT * (i % 5) + BUTTON_MARGIN * (i%5));
                this.Controls.Add(QmbListButton[i]);
            }

            ChButton = QmbButtons.ChButton;                      
            // Placed in the top-right corner, 4 pixels from the right edge.
            ChButton.Location = new Point(BASE_WIDTH - ChButton.Width - CH_BUTTON_START_X_LEFT, BUTTON_START_Y + 1);
            this.Controls.Add(ChButton);

            DeleteButton = QmbButtons.DeleteButton;
            // Placed in the bottom-right corner, 4 pixels from the right edge and 5 from the
            // bottom of the 196-pixel window.
            DeleteButton.Location = new Point(BASE_WIDTH - DeleteButton.Width - CH_BUTTON_START_X_LEFT, BASE_HEIGHT - CH_BUTTON_START_X_LEFT - DeleteButton.Height - 1);
            this.Controls.Add(DeleteButton);

            this.MaximumSize = new Size(BASE_WIDTH, BASE_HEIGHT);
            this.Size = this.MaximumSize;
        }

        /// <summary>
        /// Lights ChButton for the 10-channel list and applies the matching visibility. It then
        /// unchecks each of the first ten items and draws it on its button, stopping at the first
        /// missing item.
        /// </summary>
        public void InitialSetting()
        {
            ChButton.ON = QmbList.QmbListType == QmbConst.QmbListType.QMB_LIST_10CH;

            SetQmbListDisplayedByQmbListType();

            for (int i = 0; i < 10; i++)
            {
                QmbDataItem item = QmbList.GetItem(i);
                if (item == null) break;
                item.Checked = false;

                SetButton(item);
            }
        }

        /// <summary>
        /// NumString is parsed as a 1-based number and mapped to button index 0 to 9, so "3" lands
        /// on button 2. Numbers outside 1 to 10 are ignored, and a non-numeric NumString makes
        /// int.Parse throw.
        /// </summary>
        public void SetButton(QmbDataItem item)
        {
            int target = int.Parse(item.NumString);

            if (target < 1 || target > 10)
            {
                return;
            }
            target -= 1;

            QmbListButton[target].SetParameter(item);
            QmbListButton[target].DoDraw();
        }

        /// <summary>
        /// Repaints every button from its current data; the data itself is left as is.
        /// </summary>
        public void ClearQmbListButton()
        {
            foreach (QmbControl item in QmbListButton)
            {
                item.Refresh();
            }
        }

        public void RefreshQmbList()
        {
            foreach (QmbControl item in QmbListButton)
            {
                item.Refresh();
            }
        }

        /// <summary>
        /// Toggles the delete mark only on an entry that is both shown and valid; any other entry
        /// just gets an error beep.
        /// </summary>
        public void ClickQmbRecord(object so, MouseEventArgs ea)
        {
            if (ea.Button != MouseButtons.Left)
            {
                return;
            }

            QmbControl qmbControl = (QmbControl)so;

            if (qmbControl.Data.IsDisplayed && qmbControl.Data.IsValidData)
            {
                qmbControl.Data.Checked = !qmbControl.Data.Checked;
                qmbControl.Refresh();
                BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
            }
            else
            {
                BeepPlayer.Instance.PlaySoundAsync(Beep.Error);
            }
        }

        /// <summary>
        /// Flips ChButton and the list type, and any type other than 5CH becomes 5CH. Visibility of
        /// items 5 and up follows the new type before the buttons repaint and the new MaxCount is
        /// reported.
        /// </summary>
        public void ChangeCh(object so, MouseEventArgs ea)
        {
            if (ea.Button != MouseButtons.Left)
            {
                return;
            }

            Y6Button btn = so as Y6Button;
            btn.ON = !btn.ON;
            QmbList.QmbListType = (QmbList.QmbListType == QmbConst.QmbListType.QMB_LIST_5CH ? QmbConst.QmbListType.QMB_LIST_10CH : QmbConst.QmbListType.QMB_LIST_5CH);
            SetQmbListDisplayedByQmbListType();
            RefreshQmbList();

            if (this.ChangeQmbListCh != null)
            {
                this.ChangeQmbListCh(QmbList.MaxCount);
            }

            BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
        }

        /// <summary>
        /// Items 0 to 4 are not touched. Items from 5 up to the first null from GetItem are shown
        /// only in the 10-channel list.
        /// </summary>
        private void SetQmbListDisplayedByQmbListType()
        {
            int i = 5;
            QmbDataItem item;

            while ((item = QmbList.GetItem(i)) != null)
            {
                item.IsDisplayed = (QmbList.QmbListType == QmbConst.QmbListType.QMB_LIST_10CH);
                i++;
            }
        }

        /// <summary>
        /// Needs at least one checked item among the first MaxCount; otherwise it only beeps an
        /// error. In 5-channel mode, the hidden items from 5 up are first marked invalid and
        /// unchecked, and copies of those that were valid are collected. Then every item whose
        /// button is ON is copied and deleted, scanning from the last index down so that deletions
        /// do not shift indexes still to be visited.
        /// </summary>
        public void DeleteCh(object so, MouseEventArgs ea)
        {
            if (ea.Button != MouseButtons.Left)
            {
                return;
            }

            if (!CheckDeleteFlag())
            {
                BeepPlayer.Instance.PlaySoundAsync(Beep.Error);
                return; // 削除フラグON(選択)が存在しない場合は何もしない
            }

            BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);

            bool[] valid = new bool[10];
            List<QmbDataItem> itemList = new List<QmbDataItem>();

            // 未登録チャンネルに登録があれば、登録順位（１～５）に従って並び替える。
            if (QmbList.QmbListType == QmbConst.QmbListType.QMB_LIST_5CH)
            {
                QmbDataItem item;
                int i = 5;

                while ((item = QmbList.GetItem(i)) != null)
                {
                    valid[i] = item.IsValidData; 
                    item.IsValidData = false;
                    item.Checked = false;
                    i++;
                }

                // Walking backward and inserting at the front leaves these copies in ascending
                // index order; only slots 5 to 9 can be true here.
                for (int j = valid.Length - 1; j >= 0; j--)
                {
                    if (valid[j])
                    {
                        item = new QmbDataItem();
                        item.Copy(QmbList.GetItem(j));
                        itemList.Insert(0, item);
                    }
                }
            }

            // Inserting at the front while walking down puts the deleted items, in ascending
            // order, ahead of the hidden ones collected above.
            for (int i = QmbList.MaxCount - 1; i >= 0; i--)
            {
                if (QmbListButton[i].ON)
                {
                    QmbDataItem item = new QmbDataItem();
                    item.Copy(QmbList.GetItem(i));
                    itemList.Insert(0, item);
                    QmbList.Delete(i);
                }
            }

            RefreshQmbList();

            if (DeleteQmbList != null)
            {
                DeleteQmbList(itemList);
            }
        }

        /// <summary>
        /// 削除フラグONになっているQMBがあるかどうか確認する
        /// </summary>
        /// <returns>true:削除フラグON、false:削除フラグに異常</returns>
        private bool CheckDeleteFlag()
        {
            // Scans only the first MaxCount items and stops at the first checked one.
            bool ret = false;

            for (int i = 0; i < QmbList.MaxCount; i++)
            {
                if (QmbList.GetItem(i).Checked)
                {
                    ret = true;
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Adds to QmbList, then repaints every button so the change shows.
        /// </summary>
        public void AddQmbListItem(QmbDataItem item)
        {
            QmbList.Add(item);
            RefreshQmbList();
        }

        private void memo()
        {
            WellavioLabel memo = new WellavioLabel("test_label", FontStore.Table.font066_YM_TEXT, 0, 0, 26, true);
            memo.BackColor = ColorStore.AreaBlack;
            memo.ForeColor = System.Drawing.Color.Lime;
            memo.Size = new System.Drawing.Size(300, 35);
            memo.Text = "MMq/0 7.0 LSB";
        }
    }
}
