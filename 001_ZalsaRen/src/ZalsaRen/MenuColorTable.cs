/*
 * Color table for menus built from ColorStore grays, whose public statics MenuRenderer also reads
 * directly. Each gradient begin/end pair returns the same color, so pressed, selected and
 * image-margin areas paint flat. Most overrides wrap their color in FromArgb(0xFF, ...), which
 * keeps the RGB and forces it opaque. The instance fields copy the statics when the table is
 * constructed, so later changes to MenuItem_BackColor or Menu_HoverColor do not reach
 * ImageMarginGradientBegin/End or MenuItemSelected, while the other overrides read the statics on
 * each get.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaRen
{
    internal class MenuColortable : ProfessionalColorTable
    {
        public static Color MenuBar_BackColor        = ColorStore.AreaGray51;
        public static Color MenuText_ForeColor       = ColorStore.TextGray179;
        public static Color MenuText_ForeColorDark   = ColorStore.TextGray77;
        public static Color MenuSelect_ForeColor     = ColorStore.TextWhite;

        public static Color MenuItem_BackColor       = ColorStore.AreaGray77;
        public static Color MenuItem_BaseColor       = ColorStore.AreaGray51;
        public static Color Menu_HoverColor          = ColorStore.AreaGray77;

        public static Color Menu_BorderColor         = ColorStore.AreaGray204;
        public static Color Menu_BorderLightColor    = ColorStore.AreaGray204;

        public static Color color_BorderLight        = ColorStore.AreaGray204;
        public static Color color_BorderCyan    = Color.Cyan;

        Color AreaColor = Color.DarkMagenta;
        Color IconColor = Color.Black;
        Color color_ButtonChecked = Color.Magenta;
        Color color_ButtonPressed = Color.Blue;
        Color color_ButtonSelected = ColorStore.AreaGray77;
        /// <summary>
        /// This is copied once per instance at construction, not read live from MenuItem_BackColor.
        /// </summary>
        Color color_ImageMargin = MenuItem_BackColor;
        /// <summary>
        /// This is also a construction-time copy, of Menu_HoverColor.
        /// </summary>
        Color color_MenuSelected = Menu_HoverColor;

        public override Color ButtonSelectedHighlight
        {
            get
            {
                return Color.FromArgb(0xFF, Menu_HoverColor);
            }
        }

        public override Color ImageMarginGradientBegin
        {
            get
            {
                return Color.FromArgb(0xFF, color_ImageMargin);
            }
        }

        public override Color ImageMarginGradientEnd
        {
            get
            {
                return Color.FromArgb(0xFF, color_ImageMargin);
            }
        }

        public override Color MenuBorder
        {
            get
            {
                // Unlike the other overrides, this returns the static as-is, without forcing
                // alpha.
                return color_BorderLight;
            }
        }

        public override Color MenuItemPressedGradientBegin
        {
            get
            {
                return Color.FromArgb(0xFF, Menu_HoverColor);
            }
        }

        public override Color MenuItemPressedGradientEnd
        {
            get
            {
                return Color.FromArgb(0xFF, Menu_HoverColor);
            }
        }

        public override Color MenuItemSelected
        {
            get
            {
                Console.WriteLine("MenuItemSelected");
                return Color.FromArgb(0xFF, color_MenuSelected);
            }
        }

        public override Color MenuItemSelectedGradientBegin
        {
            get
            {
                return Color.FromArgb(0xFF, Menu_HoverColor);
            }
        }

        public override Color MenuItemSelectedGradientEnd
        {
            get
            {
                return Color.FromArgb(0xFF, Menu_HoverColor);
            }
        }

        public override Color ToolStripDropDownBackground
        {
            get
            {
                // The drop-down background matches MenuItem_BackColor, which is the same gray as
                // the hover color, read live.
                return Color.FromArgb(0xFF, MenuItem_BackColor);
            }
        }
    }
}
