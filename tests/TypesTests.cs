/*
 * Checks the main form's building blocks without opening a window: composed LCD value images,
 * select-button sizes and shared images, meter averaging and bar drawing, frequency limits and AF
 * scale labels. The static constructor loads fonts and text images only if they are not already
 * loaded. SamePixels compares a single char image against a slice of a composed image.
 */
using System.Drawing;
using Xunit;
using ZalsaRen;

// The rules the button sets and the data and image holders carry for the main form:
// LCD value images, button sets per radio model, meters, frequency limits, scope scale texts.
public class TypesTests
{
    static TypesTests()
    {
        if (FontStore.Table == null) FontStore.Init();
        if (TextImages.NumValue == null) TextImages.Init();
    }

    /// <summary>
    /// Compares b with the region of a starting at column ax, row 0; a must be at least ax plus b's
    /// width wide.
    /// </summary>
    static bool SamePixels(Image a, int ax, Image b)
    {
        var ba = (Bitmap)a; var bb = (Bitmap)b;
        for (int y = 0; y < bb.Height; y++)
            for (int x = 0; x < bb.Width; x++)
                if (ba.GetPixel(ax + x, y) != bb.GetPixel(x, y)) return false;
        return true;
    }

    [Fact]
    public void ValueImageIsItsCharImagesRightAlignedInTheColorAsked()
    {
        var img = TextImages.SNumValue.GetTextImage(-5, 1);   // as the CONT level at its default
        var five = TextImages.SNumValue.GetCharImage('5', 1);
        // -5 fills three character cells, right-aligned: a space, the minus, then the 5.
        Assert.Equal(new Size(five.Width * 3, five.Height), img.Size);
        Assert.True(SamePixels(img, 0, TextImages.SNumValue.GetCharImage(' ', 1)));
        Assert.True(SamePixels(img, five.Width, TextImages.SNumValue.GetCharImage('-', 1)));
        Assert.True(SamePixels(img, five.Width * 2, five));
        // The same char in color 0 must differ from color 1.
        Assert.False(SamePixels(img, five.Width * 2, TextImages.SNumValue.GetCharImage('5', 0)));
    }

    [Fact]
    public void SelectButtonsTakeTheSmallImagesForFtdx10AndShareThemBetweenChannels()
    {
        var main = ButtonStore.Get_Select_ANT_etc_Buttons(0).AGC_Buttons;
        var sub = ButtonStore.Get_Select_ANT_etc_Buttons(1).AGC_Buttons;
        // Both channels use the same image object, not copies.
        Assert.Same(main[2].ButtonImages, sub[2].ButtonImages);

        Y6Button_VS.ChangeButtonsVSize(main, VSize.Custom1);     // FTDX10, FT-710
        Assert.Equal(new Size(47, 24), main[0].Size);
        Y6Button_VS.ChangeButtonsVSize(main, VSize.Normal);
        Assert.Equal(new Size(88, 30), main[0].Size);
    }

    [Fact]
    public void MeterAverageAndBarLengthFollowTheNeedle()
    {
        var a = new MeterValueClass { S_MAIN = 30, PO = 3 };
        var b = new MeterValueClass { S_MAIN = 60, PO = 3 };
        // Sum, then divide: S_MAIN (30+60+90)/3 = 60, and PO (3+3+0)/3 = 2.
        var avg = (a + b + new MeterValueClass { S_MAIN = 90 }) / 3;
        Assert.Equal(60, avg.S_MAIN);
        Assert.Equal(2, avg.PO);

        var bar = new BarMeterRenderer(new Size(196, 42), new BarMeterImages());
        bar.Build(90, false);                                     // half of 180
        var img = (Bitmap)bar.BuildImage;
        // The bar starts at x = 8, so a value of 90 fills up to 8+89 and leaves 8+91 empty.
        Assert.NotEqual(0, img.GetPixel(8 + 89, 15).A);
        Assert.Equal(0, img.GetPixel(8 + 91, 15).A);
        bar.Build(180, 0);                                        // TX: PO full, the other meter empty
        Assert.NotEqual(0, img.GetPixel(8 + 179, 15).A);
        // Row 29 belongs to the second meter, which stays empty.
        Assert.Equal(0, img.GetPixel(9, 29).A);
    }

    [Fact]
    public void FreqLimitNarrowsInputUntilReset()
    {
        var lim = FreqLimit.Instance[1];
        lim.SetLimit(7200000, 7000000);
        Assert.True(lim.IS_RANGE(7100000));
        Assert.False(lim.IS_RANGE(14000000));
        lim.ResetLimit();
        Assert.True(lim.IS_RANGE(14000000));
        // After the reset, the full range applies again, and anything past FreqConst.MAX is still
        // out.
        Assert.False(lim.IS_RANGE(FreqConst.MAX + 1));
        Assert.False(FreqLimit.Instance[0].IS_RANGE(FreqConst.MIN - 1));
    }

    [Fact]
    public void AfScaleTextsGoBetweenTheTwoEndItems()
    {
        var bar = new FooterBar2();
        for (int i = 0; i < 11; i++) bar.Items.Add(new FooterItem2());
        // Nine labels fill items 1 to 9; the two end items stay empty.
        bar.RefreshImportList3(new[] { "0", "", "1.0", "", "2.0", "", "3.0", "", "4.0k" });
        Assert.Equal("", bar.Items[0].Text);
        Assert.Equal("0", bar.Items[1].Text);
        Assert.Equal("4.0k", bar.Items[9].Text);
        Assert.Equal("", bar.Items[10].Text);
    }
}
