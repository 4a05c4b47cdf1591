/*
 * Creates title bars, close buttons and option buttons for several small popups. Most methods take
 * no share and render new images on every call; only the meter popup can reuse another instance's
 * images. Title bars here are all 276x16 in the R3 gray style. Close buttons come from ButtonStore
 * in two shapes, each named after the class that owns it.
 */
using System.Drawing;

namespace ZalsaRen
{
    /// <summary>
    /// MONI ポップアップ
    /// </summary>
    class MyMoniPopupButtons
    {
        public Image TitleBar_Gray77_276x16_R3;
        public Y6Button Close_Button;

        public void cre_TitleBar()
        {
            TitleBar_Gray77_276x16_R3 = MyButtonImages.cre_TitleBar(MyButtonImages.Gray77_R3, 276, 16);
        }

        public void cre_Close_H14R3()
        {
            Close_Button = ButtonStore.cre_Close_H14R3("MyMoniPopupButtons.Close_Button");
        }
    }

    /// <summary>
    /// CW SPEED/PITCH ポップアップ
    /// </summary>
    class MySpeedPitchPopupButtons
    {
        public Image TitleBar_Gray77_276x16_R3;
        public Y6Button Close_Button;

        public void cre_TitleBar()
        {
            TitleBar_Gray77_276x16_R3 = MyButtonImages.cre_TitleBar(MyButtonImages.Gray77_R3, 276, 16);
        }

        public void cre_Close_20x16R2()
        {
            Close_Button = ButtonStore.cre_Close_20x16R2("MySpeedPitchPopupButtons.Close_Button");
        }
    }

    /// <summary>
    /// VOX ポップアップ
    /// </summary>
    class MyVoxPopupButtons
    {
        public Image TitleBar_Gray77_276x16_R3;
        public Y6Button Close_Button;

        public void cre_TitleBar()
        {
            TitleBar_Gray77_276x16_R3 = MyButtonImages.cre_TitleBar(MyButtonImages.Gray77_R3, 276, 16);
        }

        public void cre_Close_20x16R2()
        {
            Close_Button = ButtonStore.cre_Close_20x16R2("MyVoxPopupButtons.Close_Button");
        }
    }

    /// <summary>
    /// SPLIT ポップアップ (クイックスプリット周波数入力, スプリット周波数表示)
    /// </summary>
    class MySplitPopupButtons
    {
        public Image TitleBar_Gray77_276x16_R3;
        public Y6Button Close_Button;
        // クイックスプリット入力 (CAT の値の順): [0] OFF, [1] ON
        public Y6Button[] QS_Input_Buttons;
        // スプリット周波数表示: [0] 通常, [1] シンプレックス表示 (WSJT-X)
        public Y6Button[] SplitFreqDisp_Buttons;

        public void cre_TitleBar()
        {
            TitleBar_Gray77_276x16_R3 = MyButtonImages.cre_TitleBar(MyButtonImages.Gray77_R3, 276, 16);
        }

        public void cre_Close_H14R3()
        {
            Close_Button = ButtonStore.cre_Close_H14R3("MySplitPopupButtons.Close_Button");
        }

        public void cre_QSInputBtn()
        {
            // Passing null as share makes every instance render its own OFF and ON images.
            QS_Input_Buttons = MyButtonImages.cre_SelectButtons("QS_Input_Buttons", new string[] { "OFF", "ON" }, null);
        }

        public void cre_SplitFreqDispBtn()
        {
            // Also rendered fresh per instance, with the two labels in the order given in the
            // field comment.
            SplitFreqDisp_Buttons = MyButtonImages.cre_SelectButtons("SplitFreqDisp_Buttons", new string[] { "NORMAL", "SIMPLEX" }, null);
        }
    }

    /// <summary>
    /// メーター選択ポップアップ: Meter_Buttons は ChParam.meter_type の順
    /// </summary>
    class MyMeterPopupButtons
    {
        public Y6Button[] Meter_Buttons;
        public Y6Button Analog_Buttons;

        /// <summary>
        /// Seven labels, so Meter_Buttons has seven entries, each sized by SIZE.
        /// </summary>
        public static readonly string[] METER_TEXT = { "PO", "ALC", "SWR", "COMP", "ID", "VDD", "TEMP" };

        // setup_MeterPopup は 2 ずつ重ねて 316x32 (6 個) / 368x32 (7 個) に並べる
        public static readonly Size SIZE = new Size(54, 30);

        public void cre_MeterBtn(MyMeterPopupButtons share)
        {
            Meter_Buttons = MyButtonImages.cre_SelectButtons("Meter_Buttons", METER_TEXT, share?.Meter_Buttons, false, SIZE);
            // ANALOG is a single button. The shared button is wrapped in a one-element array so
            // the array-based helper can reuse its images, and element 0 of the result is kept.
            Analog_Buttons = MyButtonImages.cre_SelectButtons("Analog_Buttons", new string[] { "ANALOG" }, (share == null) ? null : new Y6Button[] { share.Analog_Buttons })[0];
        }
    }
}
