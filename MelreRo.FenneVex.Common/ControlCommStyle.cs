/*
 * Shared mouse handlers that tint a control's background: enter lightens it, press darkens the
 * original colour, release returns to the light tint and leave restores the original. The colour
 * saved on enter is the reference for the others and is dropped on leave.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MelreRo.FenneVex.Common
{
    /// <summary>
    /// 文字按钮的悬停/按下效果（改变背景色）
    /// </summary>
    public static class ControlCommStyle
    {
        /// <summary>
        /// 悬停中的控件及其原背景色
        /// </summary>
        private static readonly Dictionary<Control, Color> _normalColors = new Dictionary<Control, Color>();

        public static void ControlMouseEnter(object sender, EventArgs e)
        {
            var control = (Control)sender;
            // Saved before tinting, so leave can restore it and down/up can tint from it.
            _normalColors[control] = control.BackColor;
            control.BackColor = ControlPaint.Light(control.BackColor);
        }

        public static void ControlMouseLeave(object sender, EventArgs e)
        {
            var control = (Control)sender;
            // A leave with no recorded enter changes nothing.
            if (_normalColors.ContainsKey(control))
            {
                control.BackColor = _normalColors[control];
                _normalColors.Remove(control);
            }
        }

        public static void ControlMouseDown(object sender, MouseEventArgs e)
        {
            var control = (Control)sender;
            control.BackColor = ControlPaint.Dark(GetNormalColor(control));
        }

        public static void ControlMouseUp(object sender, MouseEventArgs e)
        {
            var control = (Control)sender;
            control.BackColor = ControlPaint.Light(GetNormalColor(control));
        }

        private static Color GetNormalColor(Control control)
        {
            // Without a saved colour, the current background serves as the original.
            return _normalColors.ContainsKey(control) ? _normalColors[control] : control.BackColor;
        }
    }
}
