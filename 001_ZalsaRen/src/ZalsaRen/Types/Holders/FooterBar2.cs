/*
 * Holds the row of text labels along the bottom edge of the scope and draws them.
 * RefreshImportList writes texts into the middle of the row. DrawTextList skips the centre label
 * and, when the row is narrow, every odd label. The variants ending in 3 serve a row whose end
 * labels are aligned to the edges.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ZalsaRen
{
    /// <summary>
    /// スコープ下端の目盛り文字の並び (FooterItem2 の一覧)
    /// </summary>
    class FooterBar2
    {
        public List<FooterItem2> Items = new List<FooterItem2>();

        /// <summary>
        /// 目盛りの文字を設定 (文字が項目より少なければ中央に寄せる)
        /// </summary>
        public void RefreshImportList(string[] text_list)
        {
            // With 11 items and 5 texts, the offset is 3 and items 3..7 are filled. When there are
            // more texts than items, the offset is 0 and the loop stops at Items.Count.
            int offset = Math.Max(0, (Items.Count - text_list.Length) / 2);
            for (int i = 0; i < text_list.Length && i + offset < Items.Count; i++)
            {
                Items[i + offset].Text = text_list[i];
            }
        }

        /// <summary>
        /// 目盛りの文字を描く。中央 (周波数) は別に描くので除く。狭いときは一つおき
        /// </summary>
        public void DrawTextList(Graphics g, Font font, bool narrow)
        {
            // With 11 items the centre is 5; a narrow row then draws 0, 2, 4, 6, 8 and 10. With 10
            // items the centre is also 5.
            int center = Items.Count / 2;
            for (int i = 0; i < Items.Count; i++)
            {
                if (i == center) continue;
                if (narrow && (i % 2) != 0) continue;
                Items[i].Refresh(g, font);
            }
        }

        /// <summary>
        /// AF スコープ (両端に項目がある並び) の文字を設定
        /// </summary>
        public void RefreshImportList3(string[] text_list)
        {
            // Behaves exactly like RefreshImportList.
            RefreshImportList(text_list);
        }

        /// <summary>
        /// AF スコープの文字を描く: 左端は左寄せ、右端は右寄せ、ほかは中央
        /// </summary>
        public void DrawTextList3(Graphics g, Font font)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                // With a single item, only the left-aligned call runs.
                if (i == 0) Items[i].Refresh_L(g, font);
                else if (i == Items.Count - 1) Items[i].Refresh_R(g, font);
                else Items[i].Refresh(g, font);
            }
        }
    }
}
