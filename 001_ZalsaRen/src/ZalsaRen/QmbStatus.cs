/*
 * Tracks the current QMB position (qmbIndex) while the operation mode is Qmb, and moves it as the
 * user steps, shifts, deletes or resizes the list. The methods that take the mode by ref switch to
 * Vfo and set qmbIndex to -1 once the position is lost, and three of them also report this through
 * restoreVfo. Return values give the index now displayed, or -1 when none is.
 */
using System.Collections.Generic;

namespace ZalsaRen
{
    internal class QmbStatus
    {
        private int qmbIndex { get; set; }

        public int QmbIndex
        {
            get { return qmbIndex; }
            set { qmbIndex = value; }
        }

        private QmbListWindow QmbList;

        public int freq { get; set; }
        public QmbDataItem selectedQmbDataItem { get; set; }

        public QmbStatus(QmbListWindow qmbList)
        {
            this.QmbList = qmbList;
            this.qmbIndex = 0;
        }

        /// <summary>
        /// From any mode other than Qmb, it starts at item 0 and enters Qmb; in Qmb, it moves one
        /// item on. An item that is missing, hidden or invalid ends the walk in Vfo with -1.
        /// Example: with items 0 and 1 usable and item 2 missing, successive calls starting from
        /// Vfo return 0, 1, then -1.
        /// </summary>
        public int SelectQmb(BandDataItem bandData, ref OperationMode _mode, ref BandDataItem outVfoBandData)
        {
            int displayedQmbIndex = -1;
            QmbDataItem item = null;
            OperationMode orgMode = _mode;

            // メモリー１件目を参照
            if (_mode != OperationMode.Qmb)
            {
                this.qmbIndex = 0;
                item = QmbList.QmbList.GetItem(this.qmbIndex);
                _mode = OperationMode.Qmb;
            }
            else
            {

                // 次のメモリー情報のレーンを参照
                item = QmbList.QmbList.GetItem(++this.qmbIndex);
            }

            // 次の候補がなければメモリーモード終了
            if (item == null || !item.IsDisplayed || !item.IsValidData)
            {
                _mode = OperationMode.Vfo;
                this.qmbIndex = -1;
            }
            else
            {
                this.selectedQmbDataItem = item;
                this.freq = item.Freq;
                displayedQmbIndex = this.qmbIndex;
            }

            // Only when this call moved from Vfo into Qmb is bandData copied to outVfoBandData;
            // otherwise that argument is left as passed.
            if (orgMode == OperationMode.Vfo && _mode == OperationMode.Qmb)
            {
                outVfoBandData = bandData;
            }

            return displayedQmbIndex;
        }

        /// <summary>
        /// Steps in the direction given by upper, working on a copy of the index. Nothing changes
        /// unless GetNextItem finds a shown, valid item at a different index. A return of -1
        /// therefore means either no move or not in Qmb mode.
        /// </summary>
        public int SelectQmbForAction(OperationMode _mode, bool upper)
        {
            int qmbIndex = this.qmbIndex;
            int displayedQmbIndex = -1;
            QmbDataItem item = null;

            if (_mode != OperationMode.Qmb)
            {
                return -1;
            }

            item = QmbList.QmbList.GetNextItem(ref qmbIndex , upper);

            if (item != null && item.IsDisplayed && item.IsValidData)
            {
                if (qmbIndex != this.qmbIndex)
                {
                    this.qmbIndex = qmbIndex;
                    displayedQmbIndex = this.qmbIndex;
                    this.selectedQmbDataItem = item;
                    this.freq = item.Freq;
                }
            }

            return displayedQmbIndex;
        }


        /// <summary>
        /// With first set, it jumps to item 0 and returns 0 without checking the list. Otherwise it
        /// moves one item on and falls back to Vfo, setting restoreVfo, when that item is missing,
        /// hidden or invalid.
        /// </summary>
        public int ShiftQmb(bool first, ref OperationMode _mode, out bool restoreVfo)
        {
            restoreVfo = false;
            if (_mode != OperationMode.Qmb)
            {
                return -1;
            }

            // 先頭要素に設定(リストがなくても先頭として使用する)
            if (first)
            {
                this.qmbIndex = 0;
                return this.qmbIndex;
            }

            int displayedQmbIndex = -1;
            QmbDataItem item = null;

            // 次のメモリー情報を参照
            item = QmbList.QmbList.GetItem(++this.qmbIndex);

            // 次の候補がなければVFOモードへ
            if (item == null || !item.IsDisplayed || !item.IsValidData)
            {
                _mode = OperationMode.Vfo;
                restoreVfo = true;
                this.qmbIndex = -1;
            }
            else
            {
                displayedQmbIndex = this.qmbIndex;
            }

            return displayedQmbIndex;
        }

        /// <summary>
        /// QMB画面下部の削除ボタンを押した際の処理
        /// </summary>
        /// <param name="list">削除対象のQMBリスト</param>
        public int DeleteQmb(List<QmbDataItem> list, ref OperationMode _mode, out bool restoreVfo)
        {
            restoreVfo = false;
            if (_mode != OperationMode.Qmb)
            {
                return -1;
            }

            int displayedQmbIndex = -1;
            int qmbDeletedCount = 0;
            QmbDataItem item = null;

            // 削除の場合はインデックスをずらす必要があるので、削除対象のリストが降順となっていることを前提に処理する
            foreach (QmbDataItem item2 in list)
            {
                int target;
                // NumString is 1-based, and entries that do not parse are skipped. Each deleted
                // entry before the current position moves it down by one: at current index 3,
                // deleting "1" and "2" gives 3 - 2 = 1.
                if (int.TryParse(item2.NumString, out target))
                {
                    target -= 1;

                    // The current item itself was deleted, so VFO restore is flagged and counting
                    // stops.
                    if (this.qmbIndex == target)
                    {
                        restoreVfo = true;
                        this.qmbIndex = -1;
                        break;
                    }
                    else if (this.qmbIndex > target)
                    {
                        qmbDeletedCount++;
                    }
                }
            }
            
            this.qmbIndex -= qmbDeletedCount;

            // Reads the item at the adjusted position; a missing, hidden or invalid item drops
            // back to Vfo.
            item = QmbList.QmbList.GetItem(this.qmbIndex);

            // 次の候補がなければVFOモードへ
            if (item == null || !item.IsDisplayed || !item.IsValidData)
            {
                _mode = OperationMode.Vfo;
                restoreVfo = true;
                this.qmbIndex = -1;
            }
            else
            {
                displayedQmbIndex = this.qmbIndex;
            }

            return displayedQmbIndex;
        }


        /// <summary>
        /// QMB画面左下側、登録チャンネル数変更ボタンを押した際の処理
        /// </summary>
        /// <param name="max">登録チャンネル指定数</param>
        public void ChangeQmbCh(int max, ref OperationMode _mode, out bool restoreVfo)
        {
            restoreVfo = false;
            if (_mode != OperationMode.Qmb)
            {
                return;
            }

            // A position at or past the new count no longer exists. At index 7, switching to 5
            // channels returns to Vfo, while index 4 stays in Qmb.
            if (max <= this.qmbIndex)
            {
                restoreVfo = true;
                _mode = OperationMode.Vfo;
                this.qmbIndex = -1;
            }
        }
    }
}
