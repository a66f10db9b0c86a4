using System.Drawing;
using System.Drawing.Drawing2D;

namespace Evrafen
{
    /// <summary>
    /// Text drawing helpers for the charts.
    /// </summary>
    public static class Draw
    {
        /// <summary>
        /// Draws text turned counter-clockwise by angle degrees, centred in box. box.X and box.Y
        /// are the lower-left corner on screen; at 90 degrees box.Width runs up the screen along
        /// the text and box.Height to its right. The Graphics is left as it was found.
        /// </summary>
        public static void BoxRotatedText(Graphics g, string text, float angle, Font font, Brush brush, Rectangle box)
        {
            GraphicsState state = g.Save();
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;

            g.TranslateTransform(box.X, box.Y);
            g.RotateTransform(-angle);
            g.DrawString(text, font, brush, new RectangleF(0, 0, box.Width, box.Height), sf);
            g.Restore(state);
        }
    }
}
