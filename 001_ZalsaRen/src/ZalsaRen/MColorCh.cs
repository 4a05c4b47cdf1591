/*
 * Formats the three MColors entries as key=value lines, writing color plus one and writing
 * narrow_color as 0 when it is below 11, otherwise plus one, so 12 becomes 13.
 */
using System.Text;

namespace ZalsaRen
{
    internal class MColorCh
    {
        public MColor[] MColors = new MColor[3];

        public string CollectLines(int ch)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < MColors.Length; i++)
            {
                sb.AppendFormat("SMENU_MColors_{0}.color={1}\n", i, MColors[i].color + 1);
                if (MColors[i].narrow_color < 11)
                {
                    sb.AppendFormat("SMENU_MColors_{0}.narrow_color={1}\n", i, 0);
                }
                else
                {
                    sb.AppendFormat("SMENU_MColors_{0}.narrow_color={1}\n", i, MColors[i].narrow_color + 1);
                }
            }
            return sb.ToString();
        }

    }
}
