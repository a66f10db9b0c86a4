/*
 * Draws a live bar chart of up to four readings, with a peak marker over each bar, a labelled tick
 * scale, bar labels, a rotated "RSSI (dBm)" axis legend, a frequency legend and a title. Callers
 * push readings and labels by bar index, and each reading update invalidates the control. Resize
 * works out the plot rectangle, tick and legend boxes, fonts and the offscreen bitmap from the
 * control size. Paint then draws the frame, bars and peak markers into that bitmap and copies it
 * to the screen in one call.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Gazelle
{
    public class BarChart : UserControl
    {
        #region Variable Declarations
        private IContainer components;

        /// <summary>
        /// Offscreen image the whole chart is drawn into; it stays 100x100 until a Resize with a
        /// positive size replaces it with one the size of the control.
        /// </summary>
        Bitmap MemBmp = new Bitmap(100, 100);

        Rectangle BarArea = new Rectangle();
        Rectangle[] BarRect;
        Pen White2 = new Pen(Brushes.White, 2);

        Rectangle LeftLegendRect = new Rectangle();
        Rectangle BottomLegendRect = new Rectangle();
        Rectangle TopLegendRect = new Rectangle();
        Rectangle RightLegendRect = new Rectangle();

        Rectangle TickRect = new Rectangle();

        public string TopTitle = "";
        public int MaxVal = -30;
        public int MinVal = -120;

        int[] CurrentValue = new int[4];
        int[] CurrentPeak = new int[4];

        string[] BarLabel = new string[4];

        public int Divisions = 10;
        int BarWidth, BarSpacing;
        public int NumberOfBars = 4;

        Font TickFont = new Font(FontFamily.GenericSerif, 12, GraphicsUnit.Point);
        Font LegFont = new Font(FontFamily.GenericSerif, 12, GraphicsUnit.Point);
        Font TitleFont = new Font(FontFamily.GenericSerif, 14, GraphicsUnit.Point);

        /// <summary>
        /// Value range that ValueToPhysicalY scales readings against; it is set here and not from
        /// MaxVal or MinVal.
        /// </summary>
        Range Value = new Range(-30, -120);
        Range Px = new Range();
        Range Py = new Range();

        #endregion        
        #region Functions
        /// <summary>
        /// Readings and peaks start at MinVal, the bottom tick of the scale, and labels start empty
        /// so DrawString never gets null.
        /// </summary>
        public BarChart(Control c)
        {
            InitializeComponent();
            this.Parent = c;
            for (int i = 0; i < 4; i++)
            {
                CurrentValue[i] = MinVal;
                CurrentPeak[i] = MinVal;
                BarLabel[i] = "";
            }
        }

        /// <summary>
        /// pos must be 0 to 3, the size of the arrays, or an IndexOutOfRangeException is thrown.
        /// The peak only ever rises here; ResetWatermarks is the only way to lower it.
        /// </summary>
        public void NewData(int pos, int val)
        {
            CurrentValue[pos] = val;
            if (val > CurrentPeak[pos])
            {
                CurrentPeak[pos] = val;
            }
            Invalidate();
        }

        /// <summary>
        /// No Invalidate here, so a new label shows on the next repaint, for example after NewData
        /// or Display.
        /// </summary>
        public void NewLabel(int pos, string val)
        {
            BarLabel[pos] = val;
        }

        /// <summary>
        /// Order matters: the frame and grid come first, then the bars over them, then the peak
        /// lines on top of the bars.
        /// </summary>
        private void BarChart_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = Graphics.FromImage(MemBmp);
            DrawChart(g);

            DrawData(g);

            DrawWatermarks(g);

            e.Graphics.DrawImage(MemBmp, 0, 0);
            g.Dispose();
        }

        private void DrawChart(Graphics g)
        {
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Far;
            sf.LineAlignment = StringAlignment.Center;

            // The full black fill repaints the whole background, which is why OnPaintBackground
            // does nothing.
            g.FillRectangle(Brushes.Black, 0, 0, this.Width, this.Height);

            g.DrawRectangle(White2, BarArea);
            int d = 0;
            RectangleF rect = new RectangleF();

            // With MaxVal -30, MinVal -120 and Divisions 10, boxSize is 90 / 9 = 10, so the labels
            // run -120, -110, up to -30 from bottom to top. Divisions of 1 would divide by zero.
            int boxSize = (MaxVal - MinVal) / (Divisions - 1);
            for (int i = 0; i < Divisions; i++)
            {
                int y = MinVal + i * boxSize;
                // i = 0 gives the bottom edge and i = Divisions - 1 gives the top edge, so the
                // first and last gridlines sit on the frame.
                d = BarArea.Bottom - BarArea.Height * i / (Divisions - 1);
                g.DrawLine(Pens.DarkGray, BarArea.Left, d, BarArea.Right, d);
                // Centers the label box on the gridline. It is drawn right-aligned, so the text
                // ends 5 px left of the plot.
                TickRect.Y = d - (TickRect.Height / 2);
                g.DrawString(y.ToString(), TickFont, Brushes.White, TickRect, sf);
            }

            //left legend
            LeftLegendRect = new Rectangle(0, BarArea.Bottom, BarArea.Height, BarArea.Left / 2);
            // The width is the plot height and the height is half the left margin, which suits
            // text turned by 90 degrees.
            Evrafen.Draw.BoxRotatedText(g, "RSSI (dBm)", 90, LegFont, Brushes.White, LeftLegendRect);

            //bottom legend
            sf.Alignment = StringAlignment.Center;
            //bar numbers
            for (int i = 0; i < NumberOfBars; i++)
            {
                // Uses the same X as GetBarRect, so each label sits centered under its bar, in the
                // upper half of the strip below the plot.
                rect.X = BarArea.Left + BarWidth / 2 + i * BarSpacing;
                rect.Width = BarWidth;
                rect.Y = BarArea.Bottom + 5;
                rect.Height = (this.Height - BarArea.Bottom) / 2 - 10;
                g.DrawString(BarLabel[i], TickFont, Brushes.White, rect, sf);
            }

            //top legend
            g.DrawString("Frequency (MHz)", LegFont, Brushes.White, BottomLegendRect, sf);
            g.DrawString(TopTitle, TitleFont, Brushes.White, TopLegendRect, sf);
        }

        private void DrawData(Graphics g)
        {
            for (int i = 0; i < NumberOfBars; i++)
            {
                g.FillRectangle(Brushes.Green, GetBarRect(i, CurrentValue[i]));
            }
        }

        private void DrawWatermarks(Graphics g)
        {
            Rectangle sbr = new Rectangle();
            for (int i = 0; i < NumberOfBars; i++)
            {
                sbr = GetBarRect(i, CurrentPeak[i]);
                // Only the top edge of the peak rectangle is drawn, as a line across the bar's
                // width.
                g.DrawLine(Pens.Lime, sbr.Left, sbr.Top, sbr.Right, sbr.Top);
            }
        }

        // creates the initial bar zone
        private void BarChart_Load(object sender, EventArgs e)
        {
            // The plot takes 15% of the width as the left margin, 10% of the height as the top
            // margin, and 80% by 70% of the control.
            BarArea.X = 15 * this.Width / 100;
            BarArea.Y = 10 * this.Height / 100;
            BarArea.Height = 70 * this.Height / 100;
            BarArea.Width = 80 * this.Width / 100;
            BarRect = new Rectangle[4];

            BarSpacing = BarArea.Width / NumberOfBars;
            BarWidth = BarSpacing / 2;
            for (int i = 0; i < NumberOfBars; i++)
            {
                BarRect[i].X = BarArea.Left + BarWidth / 2 + i * BarSpacing;
                BarRect[i].Width = BarWidth;
                BarRect[i].Y = BarArea.Bottom;
                BarRect[i].Height = 0;
            }

        }

        public void Display()
        {
            Invalidate();
        }

        private void BarChart_Resize(object sender, EventArgs e)
        {
            // Skipped when either side is zero, as a minimized control would have, since a Bitmap
            // cannot have a zero dimension.
            if ((this.Width > 0) && (this.Height > 0))
            {
                MemBmp.Dispose();
                MemBmp = new Bitmap(this.Width, this.Height);
                BarArea.X = 15 * this.Width / 100;
                BarArea.Y = 10 * this.Height / 100;
                BarArea.Height = 70 * this.Height / 100;
                BarArea.Width = 80 * this.Width / 100;
                Px.min = BarArea.X;
                Px.max = BarArea.Right;
                Py.min = BarArea.Y;
                Py.max = BarArea.Bottom;
                // For the designer size of 485x311, BarArea is (72, 31, 388, 217). BarSpacing is
                // 97 and BarWidth is 48, so bar 0 starts at x 96 and bar 3 at x 387.
                BarSpacing = BarArea.Width / NumberOfBars;
                BarWidth = BarSpacing / 2;
                // Resize can run before Load has created BarRect.
                if (BarRect != null)
                {
                    for (int i = 0; i < NumberOfBars; i++)
                    {
                        BarRect[i].X = BarArea.Left + BarWidth / 2 + i * BarSpacing;
                        BarRect[i].Width = BarWidth;
                        BarRect[i].Y = BarArea.Bottom;
                        BarRect[i].Height = 0;
                    }
                }
                // This is a tenth of the plot height. It sizes the tick and legend fonts and is
                // not the value step used in DrawChart.
                int boxSize = BarArea.Height / Divisions;
                TickFont = Evrafen.Toolbox.MaxFont(4, 24, new Size(3 * BarArea.Left / 4, 5 * boxSize / 10), "XXXXX", TickFont);
                // Y is a placeholder; DrawChart sets Y for each gridline before drawing.
                TickRect = new Rectangle(BarArea.Left / 2, BarArea.Bottom, BarArea.Left / 2 - 5, boxSize);

                LegFont = Evrafen.Toolbox.MaxFont(4, 24, new Size(BarArea.Left, (int)(8 * boxSize) / 10), "XXXXX", LegFont);
                TitleFont = Evrafen.Toolbox.MaxFont(4, 24, new Size(BarArea.Left, (int)(8 * boxSize) / 10), "XXXXX", TitleFont);

                LeftLegendRect = new Rectangle(0, BarArea.Bottom, BarArea.Height, BarArea.Left / 2);
                // The lower half of the space below the plot; the bar labels use the upper half.
                BottomLegendRect = new Rectangle(BarArea.Left, this.Height - (this.Height - BarArea.Bottom) / 2, BarArea.Width, (this.Height - BarArea.Bottom) / 2);
                TopLegendRect = new Rectangle(BarArea.Left, 0, BarArea.Width, BarArea.Top);
                Invalidate();
            }
        }


        private Rectangle GetBarRect(int bar, int val)
        {
            Rectangle rect = new Rectangle();
            // The bar rises from the plot's bottom edge to the Y of its value, so the height is
            // the distance between them.
            rect.X = BarArea.Left + BarWidth / 2 + bar * BarSpacing;
            rect.Width = BarWidth;
            rect.Y = ValueToPhysicalY(val);
            rect.Height = BarArea.Bottom - rect.Y;
            return rect;
        }

        private int ValueToPhysicalY(int Vy)
        {
            // Multiplies before dividing so integer division does not drop the fraction before
            // scaling.
            int Py1 = Py.delta * (Value.max - Vy) / Value.delta + Py.min;
            // Clamping keeps out-of-range readings on the plot's top or bottom edge instead of
            // drawing outside it.
            return Math.Min(Math.Max(Py1, Py.min), Py.max);
        }


        #endregion

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
        public void ResetWatermarks()
        {
            // Lowers all four peaks to MinVal, whatever NumberOfBars is, then repaints.
            for (int i = 0; i < 4; i++)
            {
                CurrentPeak[i] = MinVal;
            }
            this.Invalidate();
        }
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is released here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // BarChart
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.DoubleBuffered = true;
            this.Name = "BarChart";
            this.Size = new System.Drawing.Size(485, 311);
            this.Load += new System.EventHandler(this.BarChart_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.BarChart_Paint);
            this.Resize += new System.EventHandler(this.BarChart_Resize);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
