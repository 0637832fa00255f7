using System.Drawing;
using System.Windows.Forms;

namespace SimpleVideoCompress
{
    /// <summary>
    /// A drawn separator: a dark line with a light line under it, across the control's width.
    /// </summary>
    public class NiceLine : Control
    {
        public NiceLine()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw, true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.DrawLine(SystemPens.ControlDark, 0, 0, Width, 0);
            e.Graphics.DrawLine(SystemPens.ControlLightLight, 0, 1, Width, 1);
        }
    }
}
