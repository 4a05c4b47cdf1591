/*
 * Creates the option buttons of the scope, filter and PTT/RF selection popups. Every set comes
 * from MyButtonImages.cre_SelectButtons, given a name, a label array and either the share
 * instance's matching array or null to render new images. Fixed-size sets pass false and a Size;
 * the ANT group passes true with no size. MySelect_Speed_Span_Buttons.SIZE (60x30) is also used by
 * the level, time and ATT sets, so changing it resizes all of them.
 */
using System.Drawing;

namespace ZalsaRen
{
    /// <summary>
    /// スコープの SPEED / SPAN 選択
    /// </summary>
    class MySelect_Speed_Span_Buttons
    {
        public Y6Button[] Speed_Buttons;
        public Y6Button[] Span_Buttons;

        // setup_speedPopup は 304x32 に 5 個, setup_spanPopup は 182x131 に 3 列で並べる
        // (AF スコープの LvlTimePopupWindow, AttPopupWindow も 60 幅の列に並べる)
        public static readonly Size SIZE = new Size(60, 30);

        public void cre_Speed(MySelect_Speed_Span_Buttons share)
        {
            // The five labels are passed to the image helper as the strings they are.
            Speed_Buttons = MyButtonImages.cre_SelectButtons("Speed_Buttons", new string[] { ":", ";", "<", "=", ">" }, share?.Speed_Buttons, false, SIZE);
        }

        public void cre_Span(MySelect_Speed_Span_Buttons share)
        {
            // Labels come from SpanClass.TextList, so the number of span buttons follows that
            // list's length.
            Span_Buttons = MyButtonImages.cre_SelectButtons("Span_Buttons", SpanClass.TextList, share?.Span_Buttons, false, SIZE);
        }
    }

    /// <summary>
    /// ANT / AGC / ATT / IPO / R.FIL 選択 (FTDX10, FT-710 は Custom1 の大きさ)
    /// </summary>
    class MySelect_ANT_etc_Buttons
    {
        public Y6Button[] ANT_Buttons;
        public Y6Button[] AGC_Buttons;
        public Y6Button[] ATT_Buttons;
        public Y6Button[] IPO_Buttons;
        public Y6Button[] RFIL_Buttons;

        public void cre(MySelect_ANT_etc_Buttons share)
        {
            // These label arrays have no unset entry at index 0, unlike the matching image lists
            // in MyOpeButtons. The same value therefore sits one index lower here; ANT1 is index 0
            // here but 1 there.
            ANT_Buttons = MyButtonImages.cre_SelectButtons("ANT_Buttons", new string[] { "ANT1", "ANT2", "ANT3" }, share?.ANT_Buttons, true);
            AGC_Buttons = MyButtonImages.cre_SelectButtons("AGC_Buttons", new string[] { "OFF", "AUTO", "FAST", "MID", "SLOW" }, share?.AGC_Buttons, true);
            ATT_Buttons = MyButtonImages.cre_SelectButtons("ATT_Buttons", new string[] { "OFF", "6dB", "12dB", "18dB" }, share?.ATT_Buttons, true);
            IPO_Buttons = MyButtonImages.cre_SelectButtons("IPO_Buttons", new string[] { "IPO", "AMP1", "AMP2" }, share?.IPO_Buttons, true);
            RFIL_Buttons = MyButtonImages.cre_SelectButtons("RFIL_Buttons", new string[] { "12k", "3k", "1.2k", "600", "300" }, share?.RFIL_Buttons, true);
        }
    }

    /// <summary>
    /// AF スコープ (OSC) の LEVEL / TX LEVEL / TIME 選択
    /// </summary>
    class MySelect_Level_Time_Buttons
    {
        public Image TitleBar_Gray77_114x16_R3;
        public Image TitleBar_Gray77_54x16_R3;
        public Y6Button Close_Button;
        public Y6Button[] Level_Buttons;
        public Y6Button[] txLevel_Buttons;
        public Y6Button[] Time_Buttons;

        public void cre_TitleBar(MySelect_Level_Time_Buttons share)
        {
            TitleBar_Gray77_114x16_R3 = (share == null) ? MyButtonImages.cre_TitleBar(MyButtonImages.Gray77_R3, 114, 16) : share.TitleBar_Gray77_114x16_R3;
            TitleBar_Gray77_54x16_R3 = (share == null) ? MyButtonImages.cre_TitleBar(MyButtonImages.Gray77_R3, 54, 16) : share.TitleBar_Gray77_54x16_R3;
        }

        /// <summary>
        /// share is not used; a new close button is made on every call.
        /// </summary>
        public void cre_Close_H14R3(MySelect_Level_Time_Buttons share)
        {
            Close_Button = ButtonStore.cre_Close_H14R3("MySelect_Level_Time_Buttons.Close_Button");
        }

        public void cre_Level(MySelect_Level_Time_Buttons share)
        {
            // Both sets show the same labels but are separate buttons, each reusing its own array
            // from share.
            string[] level = { "LOW", "MID", "HIGH" };
            Level_Buttons = MyButtonImages.cre_SelectButtons("Level_Buttons", level, share?.Level_Buttons, false, MySelect_Speed_Span_Buttons.SIZE);
            txLevel_Buttons = MyButtonImages.cre_SelectButtons("txLevel_Buttons", level, share?.txLevel_Buttons, false, MySelect_Speed_Span_Buttons.SIZE);
        }

        public void cre_Time(MySelect_Level_Time_Buttons share)
        {
            // Six time buttons, each 60x30.
            Time_Buttons = MyButtonImages.cre_SelectButtons("Time_Buttons", new string[] { "1ms", "3ms", "10ms", "30ms", "100ms", "300ms" }, share?.Time_Buttons, false, MySelect_Speed_Span_Buttons.SIZE);
        }
    }

    /// <summary>
    /// AF スコープ (FFT) の ATT 選択
    /// </summary>
    class MySelect_Att_Buttons
    {
        public Image TitleBar_Gray77_174x16_R3;
        public Y6Button Close_Button;
        public Y6Button[] Att_Buttons;

        public void cre_TitleBar(MySelect_Att_Buttons share)
        {
            TitleBar_Gray77_174x16_R3 = (share == null) ? MyButtonImages.cre_TitleBar(MyButtonImages.Gray77_R3, 174, 16) : share.TitleBar_Gray77_174x16_R3;
        }

        public void cre_Close_H14R3(MySelect_Att_Buttons share)
        {
            Close_Button = ButtonStore.cre_Close_H14R3("MySelect_Att_Buttons.Close_Button");
        }

        public void cre_Att(MySelect_Att_Buttons share)
        {
            // Three ATT buttons at the common 60x30 size.
            Att_Buttons = MyButtonImages.cre_SelectButtons("Att_Buttons", new string[] { "0dB", "10dB", "20dB" }, share?.Att_Buttons, false, MySelect_Speed_Span_Buttons.SIZE);
        }
    }

    /// <summary>
    /// DSP フィルタ波形の選択
    /// </summary>
    class MySelect_FilterDsp_Buttons
    {
        public Y6Button[] DspWave_Buttons;

        public void cre_DspWaveBtn(MySelect_FilterDsp_Buttons share)
        {
            DspWave_Buttons = MyButtonImages.cre_SelectButtons("DspWave_Buttons", new string[] { "WAVE ON", "WAVE OFF" }, share?.DspWave_Buttons);
        }
    }

    /// <summary>
    /// DSP フィルタ波形の選択 (波形表示なし)
    /// </summary>
    class MySelect_DspWaveNashi_Buttons
    {
        public Y6Button[] DspWaveNashi_Buttons;

        public void cre_DspWaveNashiBtn(MySelect_DspWaveNashi_Buttons share)
        {
            // Same labels as MySelect_FilterDsp_Buttons, but separate buttons with their own
            // share.
            DspWaveNashi_Buttons = MyButtonImages.cre_SelectButtons("DspWaveNashi_Buttons", new string[] { "WAVE ON", "WAVE OFF" }, share?.DspWaveNashi_Buttons);
        }
    }

    /// <summary>
    /// PTT / MOX (疑似MOX) 選択
    /// </summary>
    class MySelect_PttMoxPopup_Buttons
    {
        public Y6Button[] PttMox_Buttons;

        public void cre_PttMoxBtn(MySelect_PttMoxPopup_Buttons share)
        {
            // Two buttons in label order: index 0 is PTT and index 1 is MOX.
            PttMox_Buttons = MyButtonImages.cre_SelectButtons("PttMox_Buttons", new string[] { "PTT", "MOX" }, share?.PttMox_Buttons);
        }
    }

    /// <summary>
    /// RF / SQL 選択
    /// </summary>
    class MySelect_RfSqlPopup_Buttons
    {
        public Y6Button[] RfSql_Buttons;

        public void cre_RfSqlBtn(MySelect_RfSqlPopup_Buttons share)
        {
            RfSql_Buttons = MyButtonImages.cre_SelectButtons("RfSql_Buttons", new string[] { "RF", "SQL" }, share?.RfSql_Buttons);
        }
    }
}
