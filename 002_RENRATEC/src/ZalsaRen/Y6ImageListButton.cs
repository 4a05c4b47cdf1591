/*
 * Lets a Y6Button switch between several image sets by index: setting ImageIndex copies
 * ImageList[index] into ButtonImages, and ResetSize sizes the control to the first set's OffNormal
 * image.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace ZalsaRen
{
    class Y6ImageListButton : Y6Button
    {
        /// <summary>
        /// -1 means no set has been chosen through ImageIndex.
        /// </summary>
        protected int _InamgeIndex = -1;

        public Y6ImageListButton( string name)
            : base(name)
        {
        }

        /// <summary>
        /// 画像リスト
        /// </summary>
        public List<Y6_Images> ImageList = new List<Y6_Images>();

        /// <summary>
        /// サイズリセット
        /// </summary>
        public void ResetSize()
        {
            // Needs at least one entry in ImageList; with none, ImageList[0] throws.
            this.Size = ImageList[0].OffNormal.Size;
        }

        /// <summary>
        /// 表示イメージリストのインデックス
        /// </summary>
        public int ImageIndex
        {
            get
            {
                return _InamgeIndex;
            }
            set
            {
                // Out-of-range values are ignored and keep the current set, and the setter does
                // not call Draw.
                if (0 <= value && value < ImageList.Count)
                {
                    _InamgeIndex = value;
                    this.ButtonImages = ImageList[value];
                }
            }
        }
    }
}
