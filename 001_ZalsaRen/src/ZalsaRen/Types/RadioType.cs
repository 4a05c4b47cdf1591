namespace ZalsaRen
{
    /* 接続先の無線機 */
    enum RadioType
    {
        FTDX10,
        FT710,
        FTDX101,
        FTDX3000 = FTDX101,     // 同じ 2 受信機の機種 (レイアウトの判定はこの名前)
        FT857,
    }

    /* モード (表示順: ModeConverter の DispOrderItems と同じ並び) */
    enum Mode
    {
        LSB,
        USB,
        CW_L,
        CW_U,
        AM_WIDE,
        AM_N,
        FM_WIDE,
        FM_N,
        DATA_L,
        DATA_U,
        DATA_FM,
        D_FM_N,
        RTTY_L,
        RTTY_U,
        PSK,
        NONE,

        // 別名 (RFIL ポップアップの旧い表記、値は同じモード番号)
        DATA = AM_WIDE,
        PKT_USB = AM_N,
        OTHER_DATA = FM_WIDE,
        DATA_MMODE = FM_N,
        C4FM_VW = DATA_FM,
    }
}

namespace ZalsaRen
{
    /* スコープの M1～M3 色設定 (MColorCh) */
    struct MColor
    {
        public int color;
        public int narrow_color;
    }
}
