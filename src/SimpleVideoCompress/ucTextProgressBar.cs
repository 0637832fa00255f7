using System;
using System.Drawing;
using System.Windows.Forms;

namespace SimpleVideoCompress
{
    /// <summary>
    /// A progress bar that draws a text (lblText) over its bar. Value is drawn clamped to
    /// [0, Maximum], so a value past the end fills the bar instead of throwing.
    /// </summary>
    public class ucTextProgressBar : UserControl
    {
        private int value = 0;
        private int maximum = 100;
        private string text = "";

        public ucTextProgressBar()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            BorderStyle = BorderStyle.FixedSingle;
        }

        public int Value
        {
            get { return value; }
            set { this.value = value; Invalidate(); }
        }

        public int Maximum
        {
            get { return maximum; }
            set { maximum = value; Invalidate(); }
        }

        public string lblText
        {
            get { return text; }
            set { text = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int filled = maximum <= 0 ? 0 : (int)((long)ClientSize.Width * Math.Max(0, Math.Min(value, maximum)) / maximum);
            e.Graphics.FillRectangle(new SolidBrush(Activation.AppUtilities.BrandColor), 0, 0, filled, ClientSize.Height);
            TextRenderer.DrawText(e.Graphics, text, Font, ClientRectangle, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
