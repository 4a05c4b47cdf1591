/*
 * Holds the memory-channel rows and tracks which one is active. Rows report activation through
 * NotifyFromItem_ActiveChanged, which switches the previous row off, fires ChangeActiveItem and
 * records the new row. After the list scrolls, ActiveVpos moves the active selection to the edge
 * of the visible area.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ZalsaRen
{
    class MemoryChListView : WellavioPanel
    {
        public List<MemChItemButton> Items;
        public MemoryChListView(string name)
            :
            base(name)
        {
            _ActiveItem = null;
            BackColor = ColorStore.AreaDeepBlue;
            Items = new List<MemChItemButton>();
        }
        /// <summary>
        /// Index is the row's position in Items at the time of adding. The panel's height grows to
        /// count × this row's height, which assumes all rows are equally tall.
        /// </summary>
        public void Add(MemChItemButton item)
        {
            item.Index = Items.Count;
            Items.Add(item);
            Height = item.Height * Items.Count;
            item.Dock = DockStyle.Bottom;
            item.BringToFront();
            item.AllowFocus = false;
            Controls.Add(item);
        }
        public MemChItemButton GetActiveItem()
        {
            return _ActiveItem;
        }
        /// <summary>
        /// ChangeActiveItem fires only when a different row was already active, so the first
        /// activation raises no callback. A row reporting itself OFF clears the active row.
        /// </summary>
        public void NotifyFromItem_ActiveChanged(MemChItemButton sender_item)
        {
            if (sender_item.ON)
            {
                if (_ActiveItem != null)
                {
                    if (!_ActiveItem.Equals(sender_item))
                    {
                        if (ChangeActiveItem != null)
                        {
                            ChangeActiveItem(sender_item);
                        }
                        _ActiveItem.ON = false;
                        _ActiveItem.Invalidate();
                    }
                }
                _ActiveItem = sender_item;
                Console.WriteLine("ActiveIndex={0}", _ActiveItem.Index);
            }
            else
            {
                _ActiveItem = null;
            }
        }
        /// <summary>
        /// y is the scroll offset and list_height the visible height. For diff &lt; 0, top =
        /// ceiling(y / row height): with 31-pixel rows, y=70 gives 3. That row becomes active if
        /// the active index is above it. For diff &gt; 0, bottom = floor((y+list_height)/height)-1:
        /// y=62 and list_height=310 give 11. That row becomes active if the active index is below
        /// it.
        /// </summary>
        public void ActiveVpos(int y, int diff, int list_height)
        {
            if (_ActiveItem == null)
            {
                return;
            }
            if (diff < 0)
            {
                int item_height = Items[0].Height;
                int top;
                if (y % item_height == 0)       // 余りなし
                {
                    top = y / item_height;
                }
                else
                {
                    top = y / item_height + 1;  // 余りあり
                }
                // 上端リスト以下？
                if ((ActiveIndex() - 1) >= top)
                {
                    Items[top].Active();
                }
            }
            else if (diff > 0)
            {
                int item_height = Items[0].Height;
                int bottom = (y + list_height) / item_height - 1;
                // 下端リスト以上？
                if ((ActiveIndex() + 1) <= bottom)
                {
                    Items[bottom].Active();
                }
            }
            return;
        }
        /// <summary>
        /// Requires an active row, because _ActiveItem is dereferenced directly.
        /// </summary>
        public int ActiveIndex()
        {
            return _ActiveItem.Index;
        }
        MemChItemButton _ActiveItem;
        public Action<MemChItemButton> ChangeActiveItem;


    }
}
