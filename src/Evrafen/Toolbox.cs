/*
 * Static helpers that copy numbers and ASCII strings into a caller's byte array at an offset, draw
 * or fill rounded rectangles with GDI+, pick a font size that fits text into an area, and reverse
 * byte order. The copiers use BitConverter, so values land in the machine's byte order, and most
 * of them return the byte count so callers can advance their offset. The three rounded-rectangle
 * methods build the same eight-segment path.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Evrafen
{
    static class Toolbox
    {
        /// <summary>
        /// Copies all 8 bytes of src to dest at offset. Unlike most overloads it returns no count,
        /// so callers advance by 8 themselves. dest needs room for offset + 8, or BlockCopy throws
        /// an ArgumentException.
        /// </summary>
        public static void ToBytes(ulong src, ref byte[] dest, short offset)
        {
            byte[] temp = BitConverter.GetBytes(src);
            Buffer.BlockCopy(temp, 0, dest, offset, 8);
        }
        /// <summary>
        /// Returns 4, the width callers add to their offset.
        /// </summary>
        public static uint ToBytes(uint src, ref byte[] dest, short offset)
        {
            byte[] temp = BitConverter.GetBytes(src);
            Buffer.BlockCopy(temp, 0, dest, offset, 4);
            return (4);
        }
        public static uint ToBytes(ushort src, ref byte[] dest, short offset)
        {
            byte[] temp = BitConverter.GetBytes(src);
            Buffer.BlockCopy(temp, 0, dest, offset, 2);
            return (2);
        }
        /// <summary>
        /// Writes 2 bytes and, like the ulong overload, returns no count.
        /// </summary>
        public static void ToBytes(short src, ref byte[] dest, short offset)
        {
            byte[] temp = BitConverter.GetBytes(src);
            Buffer.BlockCopy(temp, 0, dest, offset, 2);
        }
        public static uint ToBytes(int src, ref byte[] dest, short offset)
        {
            byte[] temp = BitConverter.GetBytes(src);
            Buffer.BlockCopy(temp, 0, dest, offset, 4);
            return ((uint)temp.Length);
        }
        /// <summary>
        /// Return number of bytes that will be needed to store string
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static uint HowManyBytes(string src)
        {
            // This is the same count ToBytes(string) writes, so a length can be stored ahead of
            // the text.
            byte[] temp = System.Text.Encoding.ASCII.GetBytes(src);
             return ((uint)temp.Length);
       }
        /// <summary>
        /// Copies the ASCII bytes with no length prefix or terminator, so a reader needs the length
        /// from elsewhere. FormatReceiverInformation writes it just before the text.
        /// </summary>
        public static uint ToBytes(string src, ref byte[] dest, short offset)
        {
            byte[] temp = System.Text.Encoding.ASCII.GetBytes(src);
            Buffer.BlockCopy(temp, 0, dest, offset, temp.Length);
            return ((uint)temp.Length);
        }
        public static uint ToBytes(double d, ref byte[] dest, short offset)
        {
            byte[] tmp = BitConverter.GetBytes(d);
            Buffer.BlockCopy(tmp, 0, dest, offset, tmp.Length);
            return ((uint)tmp.Length);
        }
        /// <summary>
        /// Strokes a rounded frame 20 pixels outside the control on every side. c.Left and c.Top
        /// are relative to the control's parent, so g must draw in the parent's coordinates.
        /// </summary>
        public static void EnclosingRoundRect(Graphics g, Pen p, Control c)
        {
            int x = c.Left - 20;
            int y = c.Top - 20;
            int w = c.Width + 40;
            int h = c.Height + 40;
            // The corner radius is a third of the smaller padded side, using integer division. For
            // a 100x50 control, w = 140 and h = 90, so radius = min(46, 30) = 30.
            int radius = Math.Min(h / 3, w / 3);
            GraphicsPath gp = new GraphicsPath();

            if (radius * 3 > h)
                radius = h / 3;
            if (radius * 3 > w)
                radius = w / 3;

            // Each corner is a quarter arc of diameter radius * 2, taken clockwise from the top
            // edge. GraphicsPath joins each segment to the next with a straight line, and
            // CloseFigure joins the last arc back to the start.
            gp.AddLine(x + radius, y, x + w - radius * 2, y);
            gp.AddArc(x + w - radius * 2, y, radius * 2, radius * 2, 270, 90);
            gp.AddLine(x + w, y + radius, x + w, y + h - radius * 2);
            gp.AddArc(x + w - radius * 2, y + h - radius * 2, radius * 2, radius * 2, 0, 90);
            gp.AddLine(x + w - radius * 2, y + h, x + radius, y + h);
            gp.AddArc(x, y + h - radius * 2, radius * 2, radius * 2, 90, 90);
            gp.AddLine(x, y + h - radius * 2, x, y + radius);
            gp.AddArc(x, y, radius * 2, radius * 2, 180, 90);
            gp.CloseFigure();

            g.DrawPath(p, gp);
            gp.Dispose();
        }
        public static void DrawRoundRect(Graphics g, Pen p, float x, float y, float width, float height, float radius)
        {
            GraphicsPath gp = new GraphicsPath();

            // Caps the radius at a third of each side. For example, height 30 with radius 20 gives
            // 60 > 30, so the radius becomes 10.
            if (radius * 3 > height)
                radius = height / 3;
            if (radius * 3 > width)
                radius = width / 3;

            gp.AddLine(x + radius, y, x + width - radius * 2, y);
            gp.AddArc(x + width - radius * 2, y, radius * 2, radius * 2, 270, 90);
            gp.AddLine(x + width, y + radius, x + width, y + height - radius * 2);
            gp.AddArc(x + width - radius * 2, y + height - radius * 2, radius * 2, radius * 2, 0, 90);
            gp.AddLine(x + width - radius * 2, y + height, x + radius, y + height);
            gp.AddArc(x, y + height - radius * 2, radius * 2, radius * 2, 90, 90);
            gp.AddLine(x, y + height - radius * 2, x, y + radius);
            gp.AddArc(x, y, radius * 2, radius * 2, 180, 90);
            gp.CloseFigure();

            g.DrawPath(p, gp);
            gp.Dispose();
        }
        /// <summary>
        /// Builds the same outline as DrawRoundRect but fills it with b.
        /// </summary>
        public static void FillRoundRect(Graphics g, Brush b, float x, float y, float width, float height, float radius)
        {
            GraphicsPath gp = new GraphicsPath();

            if (radius * 3 > height)
                radius = height / 3;
            if (radius * 3 > width)
                radius = width / 3;

            gp.AddLine(x + radius, y, x + width - radius * 2, y);
            gp.AddArc(x + width - radius * 2, y, radius * 2, radius * 2, 270, 90);
            gp.AddLine(x + width, y + radius, x + width, y + height - radius * 2);
            gp.AddArc(x + width - radius * 2, y + height - radius * 2, radius * 2, radius * 2, 0, 90);
            gp.AddLine(x + width - radius * 2, y + height, x + radius, y + height);
            gp.AddArc(x, y + height - radius * 2, radius * 2, radius * 2, 90, 90);
            gp.AddLine(x, y + height - radius * 2, x, y + radius);
            gp.AddArc(x, y, radius * 2, radius * 2, 180, 90);
            gp.CloseFigure();

            g.FillPath(b, gp);
            gp.Dispose();
        }
        public static Font MaxFont(double minFontSize, double maxFontSize, SizeF layoutSize, string s, Font f)
        {
            // Truncates to whole pixels, so 120.9 x 40.5 becomes 120 x 40.
            Size sz = new Size((int)layoutSize.Width, (int)layoutSize.Height);
            return (MaxFont(minFontSize, maxFontSize, sz, s, f));
        }
        /// <summary>
        /// Returns a font of f's family and style, sized for s to fit layoutSize and clamped to
        /// [minFontSize, maxFontSize]. If the two limits are equal, the result is a new font at
        /// that size. If maxFontSize is below minFontSize, f comes back unchanged. Otherwise the
        /// result is a new Font that the caller owns.
        /// </summary>
        public static Font MaxFont(double minFontSize, double maxFontSize, Size layoutSize, string s, Font f)
        {
            SizeF strSize = new SizeF();

            if(maxFontSize == minFontSize)
            {
                f = new Font(f.FontFamily, (float)minFontSize, f.Style);
            }
            strSize = TextRenderer.MeasureText(s, f);
            if (maxFontSize <= minFontSize) 
                return (f);

            // A single proportional step, with no re-measure against the layout. If s measures
            // 100x20 at 10 pt in a 200x40 area, both ratios are 2, giving 20 pt; a maxFontSize of
            // 18 clamps that to 18.
            float hRatio = layoutSize.Height / strSize.Height;
            float wRatio = layoutSize.Width / strSize.Width;
            float ratio = (hRatio < wRatio) ? hRatio : wRatio;
            float newSize = f.Size * ratio;
            if (newSize < minFontSize)
                newSize = (float)minFontSize;
            else if (newSize > maxFontSize)
                newSize = (float)maxFontSize;

            f = new Font(f.FontFamily, newSize, f.Style);
            strSize = TextRenderer.MeasureText(s, f);

            return (f);
        }
        /// <summary>
        /// The unchecked cast makes results with the high bit set negative; for example, 0x12FF
        /// gives 0xFF12, which is -238.
        /// </summary>
        public static Int16 FlipShort(Int16 a)
        {
            // Swaps the two bytes, e.g. 0x1234 becomes 0x3412.
            return ((Int16)(((a & 0xFF) << 8) | ((a >> 8) & 0xFF)));
        }
        /// <summary>
        /// Reverses the four bytes whatever the machine's byte order, because BitConverter writes
        /// and reads in the same order. For example, 0x12345678 becomes 0x78563412.
        /// </summary>
        public static Int32 FlipInt32(Int32 a)
        {
            byte[] t1 = new byte[4];
            byte[] t2 = new byte[4];
            
            ToBytes(a, ref t1, 0);
            for(int i = 0; i < 4; i++)
            {
                t2[i] = t1[3 - i];
            }

            return (BitConverter.ToInt32(t2, 0));
        }
    }
}
