/*
 * Marks an input control as invalid by turning it yellow and focusing it, or restores the normal
 * window colour after trimming its text.
 */
using System.Windows.Forms;
using NAudio.Wave;
using NAudio.Mixer;
using NAudio.CoreAudioApi;
using NAudio.CoreAudioApi.Interfaces;

namespace ZalsaRen
{
    class WindowCtrl
    {
        public static void CtrlColorError(Control ctrl)
        {
            ctrl.BackColor = System.Drawing.Color.Yellow;
            ctrl.Select();
        }
        public static void CtrlColorNormal(Control ctrl)
        {
            ctrl.Text = ctrl.Text.Trim();
            ctrl.BackColor = System.Drawing.SystemColors.Window;
        }
    }
}
