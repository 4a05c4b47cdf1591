/*
 * Keeps labelled snapshots of images. Each DEBUG_COPY call clones the source, puts the
 * string.Format caption in the clone's Tag and appends it to ImageList.
 */
using System.Collections.Generic;
using System.Drawing;

namespace ZalsaRen {
    class ImageDebug {
        public List<Image> ImageList = new List<Image>();

        public void DEBUG_COPY(Image src, string text, params object[] args) {
            var bmp = (Image)src.Clone();
            bmp.Tag = string.Format(text, args);
            ImageList.Add(bmp);
        }
    }
}
