using System.Drawing;
using System.Windows.Forms;
using Xunit;
using ZalsaRen;

// The rules of the control library that the popups and the frequency display rest on,
// through the real controls on a shown form (Xvfb).
public class ControlsTests
{
    // A button that can be pressed from the test (the mouse press of APaintCtrl).
    class PressButton : Y6Button
    {
        public PressButton(string name) : base(name) { }
        /// <summary>
        /// OnMouseDown is protected, so a subclass exposes the press.
        /// </summary>
        public void Press() { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0)); }
    }

    class DragSlider : CustomSlider
    {
        public DragSlider(string name, int length) : base(name, length) { }
        public void Press(int x) { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, 5, 0)); }
    }

    class TypeBox : TextBoxForTag
    {
        /// <summary>
        /// True when the key was not handled, that is, accepted into the text.
        /// </summary>
        public bool Type(char c) { var e = new KeyPressEventArgs(c); OnKeyPress(e); return !e.Handled; }
    }

    [Fact]
    public void PopupClosesWhenFocusMovesOutsideButNotInside()
    {
        using (var form = new Form { Size = new Size(400, 300) }) {
            var ground = new WellavioPanelNoDraw("ground") { Dock = DockStyle.Fill };
            var outside = new PressButton("outside") { Location = new Point(300, 200), Size = new Size(20, 20) };
            ground.Controls.Add(outside);
            form.Controls.Add(ground);

            var inside = new PressButton("inside") { Size = new Size(20, 20) };
            var popup = new WellavioBasicBox("popup") { Size = new Size(100, 50) };
            popup.Controls.Add(inside);
            // Children lose focusability, so pressing inside leaves the focus on the popup.
            popup.StripFocusChildren();
            form.Show();
            Application.DoEvents();

            // as show_smenuWindow opens it
            ground.GetTopLevelLayer().Controls.Add(popup);
            popup.Focus();
            // The popup closes itself once the active control moves outside it, and clears
            // ActiveChangingWaitControl.
            popup.ActiveControlChanging = popup.cre_ActiveChangingAutoCloseHandler();
            Global.WellavioEvent.ActiveChangingWaitControl = popup;
            Application.DoEvents();

            inside.Press();   // its focus was stripped: the popup keeps the focus
            Application.DoEvents();
            Assert.Same(ground, popup.Parent);

            outside.Press();  // takes the focus: the popup closes
            Application.DoEvents();
            Assert.Null(popup.Parent);
            Assert.Null(Global.WellavioEvent.ActiveChangingWaitControl);
        }
    }

    [Fact]
    public void SliderMapsPositionToValueAndReportsOnlyUserChanges()
    {
        // Bar 200 px from x 10 with max 100: ValueToX(30) = 10 + 200 × 30 / 100 = 70, and x 110
        // maps back to 50.
        var slider = new DragSlider("slider", 200) { SliderLocation = new Point(10, 6), Size = new Size(220, 40), MaxValue = 100 };
        int reported = -1;
        slider.CurrentChanged = (so, v) => reported = v;

        slider.Current = 30;              // from the radio: not reported back
        Assert.Equal(-1, reported);
        Assert.Equal(70, slider.ValueToX(30));

        slider.Press(110);                // middle of the bar
        Assert.Equal(50, slider.Current);
        Assert.Equal(50, reported);

        slider.Press(500);                // past the end: the maximum
        Assert.Equal(100, reported);
        slider.Press(0);                  // before the start: zero
        Assert.Equal(0, reported);

        slider.Current = 250;             // out of range from code: clamped
        Assert.Equal(100, slider.Current);
    }

    [Fact]
    public void FrequencyClickFindsTheDigitAndHalf()
    {
        var freq = new AFreqCtrl("FreqCaption", 34) { Width = 330 };

        // Each digit splits by y into an upper half (UP) and a lower half (DOWN).
        var mhz = freq.GetAFreqCtrlMouseEventStatus(new Point(50, 5));   // MHz digits
        Assert.Equal(AFreqCtrl.FiledID.MHZ_2, mhz.Filed);
        Assert.Equal(AFreqCtrl.AFreqCtrlMouseEventStatus.CLICK_RANGE.UP, mhz.ClickRange);

        var khz = freq.GetAFreqCtrlMouseEventStatus(new Point(140, 30)); // 10 kHz digit, lower half
        Assert.Equal(AFreqCtrl.FiledID.KHZ2, khz.Filed);
        Assert.Equal(AFreqCtrl.AFreqCtrlMouseEventStatus.CLICK_RANGE.DOWN, khz.ClickRange);

        Assert.Equal(AFreqCtrl.FiledID.HZ3, freq.GetAFreqCtrlMouseEventStatus(new Point(300, 5)).Filed);
        // Points outside every digit give null, so callers must check for it.
        Assert.Null(freq.GetAFreqCtrlMouseEventStatus(new Point(329, 5)));  // right of the last digit
    }

    [Fact]
    public void MemoryTagTakesOnlyAsciiAsTheRadioStoresIt()
    {
        var box = new TypeBox();
        Assert.True(box.Type('A'));
        Assert.True(box.Type(' '));
        Assert.True(box.Type('\b'));   // editing keys pass
        Assert.False(box.Type('あ'));   // not ASCII: AH068.O_TAG would store '?'
    }
}
