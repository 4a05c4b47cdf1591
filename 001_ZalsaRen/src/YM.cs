using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

static class YM
{
    public const bool VCLIP = false;
#if DEBUG
    private const bool DEBUG_TIP = false;
    private static ToolTip DebugTip;
#endif
    public const bool OnDebug = false;
    private static List<Control> AppControls = new List<Control>();
    private const bool OnBlend = false;
    private const bool SHOW_NAME = false;

    public static void DebugTipControlAdd(Control ctrl)
    {
        AppControls.Add(ctrl);
#if DEBUG
        if (DebugTip != null)
        {
            DebugTip.SetToolTip(ctrl, ctrl.Name);
        }
#endif
    }

    public static void DebugTipSetup()
    {
#if DEBUG
        if (DEBUG_TIP)
        {
            DebugTip = new ToolTip();
            for (int i = 0; i < AppControls.Count; i++)
            {
                DebugTip.SetToolTip(AppControls[i], AppControls[i].Name);
            }
        }
#endif
    }

    private static Brush Brendbrush = new SolidBrush(Color.FromArgb(30, Color.Orange));

    public static void AppBlend(PaintEventArgs e)
    {
        if (OnBlend)
        {
            for (int i = 0; i < AppControls.Count; i++)
            {
                Rectangle rect = new Rectangle(0,0, AppControls[i].Width, AppControls[i].Height);
                rect = AppControls[i].RectangleToScreen(rect);
                rect = YKKMainForm.Form.RectangleToClient(rect);
                e.Graphics.FillRectangle(Brendbrush, rect);
            }
        }
    }

    public static void ShowName(Control ctrl, PaintEventArgs e)
    {
        if (SHOW_NAME)
        {
            Point pt = new Point(0, 0);
            pt = ctrl.PointToScreen(pt);
            pt = YKKMainForm.Form.PointToClient(pt);
            e.Graphics.DrawString(ctrl.Name, new Font("ＭＳ ゴシック", 6), new SolidBrush(Color.FromArgb(125, Color.Orange)), pt);
        }
    }
}
