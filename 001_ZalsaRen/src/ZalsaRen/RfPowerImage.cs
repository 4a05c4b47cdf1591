/*
 * Builds eight 286x40 RF power slider backgrounds: four band types for 100W and four for 200W.
 * Each one is a scale image plus a band title. A single instance is created in a static field and
 * shared through GetTable, and FuncSubPopupWindow indexes its arrays by band type 0 to 3.
 */
using System.Drawing;
using System.Windows.Forms;

using NAudio.Wave;

namespace ZalsaRen {
    class RfPowerImage {
        /// <summary>
        /// Created at type initialization, so all eight images are loaded from resources the first
        /// time the class is used.
        /// </summary>
        static private RfPowerImage _Table = new RfPowerImage();   // RfPowerImageクラスのインスタンス
        public Image[] Rf100W_Images;
        public Image[] Rf200W_Images;

        static public RfPowerImage GetTable() {
            return _Table;
        }
         

        public RfPowerImage() {
            Size img_size = new Size(286, 40);
            Rf100W_Images = new Image[4];
            for( int i=0; i<Rf100W_Images.Length; i++ ) {
                Rf100W_Images[i] = cre_RfPowerImage(img_size, false, i);
            }
            Rf200W_Images = new Image[4];
            // The bound reads Rf100W_Images.Length, which equals Rf200W_Images.Length because both
            // arrays have four entries.
            for( int i=0; i<Rf100W_Images.Length; i++ ) {
                Rf200W_Images[i] = cre_RfPowerImage(img_size, true, i);
            }
        }

        /// <summary>
        /// Picks the scale image and its x (44 for 100W, 41 for 200W) and a title per type: 0 HF, 1
        /// 50M, 2 70M, 3 AM. Any other type keeps the HF default. The scale is drawn at y=24 and
        /// the title at (3,3). The loaded images are disposed, and the returned bitmap is kept by
        /// the caller.
        /// </summary>
        static private Image cre_RfPowerImage(Size img_size, bool is200W, int type) {
            string bg_text = "\\FUNC_SUB\\Text\\Memori_RF200W_209x14.png";
            string title_text = "\\FUNC_SUB\\Text\\T_RFpwr_HF_21x12wh.png";
            int bg_text_x = 41;
            if (is200W) {
                bg_text = "\\FUNC_SUB\\Text\\Memori_RF200W_209x14.png";
                bg_text_x = 41;
            }
            else {
                bg_text = "\\FUNC_SUB\\Text\\Memori_RF100W_204x14.png";
                bg_text_x = 44;
            }
            switch (type) {
                case 0:
                    title_text = "\\FUNC_SUB\\Text\\T_RFpwr_HF_21x12wh.png";
                    break;
                case 1:
                    title_text = "\\FUNC_SUB\\Text\\T_Rfpwr_50M_31x12wh.png";
                    break;
                case 2:
                    title_text = "\\FUNC_SUB\\Text\\T_Rfpwr_70M_31x12wh.png";
                    break;
                case 3:
                    title_text = "\\FUNC_SUB\\Text\\T_Rfpwr_AM_21x12wh.png";
                    break;
            }

            Image img = new Bitmap(img_size.Width, img_size.Height);
            using( Image Memori_RF200W = ResourceData.Load(bg_text) )
            using( Image Rfpwr_HF = ResourceData.Load(title_text) )
            using( Graphics gr = Graphics.FromImage(img) ) {
                gr.Clear(ColorStore.DefaultBackColor);
                gr.DrawImage(Memori_RF200W, new Point(bg_text_x, 24));
                gr.DrawImage(Rfpwr_HF, new Point(3, 3));
            }

            return img;
        }
    }

}
