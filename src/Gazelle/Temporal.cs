/*
 * Draws a scrolling RSSI strip chart for a block of up to four traces and reports horizontal mouse
 * swipes as Slide events. Callers store readings with SetPoint, which keeps only the latest two
 * per trace and sets NewData. A one-second timer then calls AdvanceData, whose paint shifts the
 * data bitmap right by one time step and draws the newest segment at its left edge. Resize lays
 * out the grid from the control size and rebuilds two bitmaps: a full-size background with grid
 * lines, and a grid-size data layer whose DeepPink pixels turn transparent when overlaid. Every
 * paint composes the two layers, then draws titles, axis labels, the channel legend and a dashed
 * line at the highest reading seen.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

namespace Gazelle
{
    /// <summary>
    /// Strip chart for up to four RSSI traces. New readings land at the left edge of the plot, and
    /// older ones scroll right by one time step on each paint that AdvanceData asks for.
    /// </summary>
    public class Temporal : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Sets both the number of x-axis labels (0 through 20) and the length of each trace's row
        /// in rssi, though the drawing reads only entries 0 and 1 of each row.
        /// </summary>
        private const int num_pts = 21;
        /// <summary>
        /// Sets the number of rows in rssi, TraceMac and the legend slots. StartTrace plus
        /// ActiveTraces must not exceed it, because Paint indexes rssi by trace.
        /// </summary>
        private const int num_traces = 4;

        /// <summary>
        /// Sets how many consecutive traces, starting at StartTrace, Paint draws.
        /// </summary>
        private int ActiveTraces = 1;
        /// <summary>
        /// Per trace, entry 0 holds the latest reading and entry 1 the one before; every entry
        /// starts at -120.
        /// </summary>
        private int[][] rssi = new int[num_traces][];
        private string[] TraceMac = new string[num_traces];
        private bool[] NewDataPt = new bool[num_traces];
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer timer1;
        /// <summary>
        /// Set by SetPoint and cleared by timer1_Tick once it has asked for a scroll, so several
        /// readings arriving within one tick produce a single step.
        /// </summary>
        private bool NewData;
        /// <summary>
        /// Set by AdvanceData and cleared by Paint after scrolling. Invalidate requests merge, so
        /// two AdvanceData calls before one paint scroll only once.
        /// </summary>
        private bool Advancing;

        private SolidBrush BlackBrush = new SolidBrush(System.Drawing.Color.Black);
        private SolidBrush WhiteBrush = new SolidBrush(System.Drawing.Color.White);
        private SolidBrush BlueBrush = new SolidBrush(System.Drawing.Color.Blue);
        private SolidBrush GrayBrush = new SolidBrush(System.Drawing.Color.DarkGray);
        private System.Drawing.StringFormat sf = new StringFormat();
        private System.Drawing.RectangleF rf = new RectangleF();
        private System.Drawing.Pen GridPen = new Pen(System.Drawing.Color.DarkBlue, 2.0f);
        private System.Drawing.Pen WhitePen1 = new Pen(System.Drawing.Color.White, 1.0f);
        private System.Drawing.Pen WhitePen3 = new Pen(System.Drawing.Color.White, 3.0f);
        private System.Drawing.Pen WhiteDashPen = new Pen(System.Drawing.Color.White, 1.0f);
        private System.Drawing.Pen BlueDashPen = new Pen(System.Drawing.Color.Blue, 1.0f);
        private System.Drawing.Pen BlackPen1 = new Pen(System.Drawing.Color.Gray, 1.0f);
        private System.Drawing.Pen BlackPen5 = new Pen(System.Drawing.Color.Black, 5.0f);
        private System.Drawing.Pen GrayPen1 = new Pen(System.Drawing.Color.DarkGray, 1.0f);
        private System.Drawing.Pen GrayPen3 = new Pen(System.Drawing.Color.DarkGray, 3.0f);
        private System.Drawing.Pen BrightWhite = new Pen(System.Drawing.Color.White);
        private System.Drawing.Pen ThisPen;
        private System.DateTime dt = System.DateTime.Now;

        /// <summary>
        /// Holds the full-control background with the grid lines and frame. Each paint draws on a
        /// copy, so this bitmap stays unchanged.
        /// </summary>
        private Bitmap BaseBmp = new Bitmap(100, 100);
        /// <summary>
        /// Holds the scrolling trace layer, sized to the grid by Resize. DeepPink pixels mark empty
        /// area and are keyed out in OverlayData.
        /// </summary>
        private Bitmap DataBmp = new Bitmap(100, 100);
        
        /// <summary>
        /// Holds GridTop minus GridBottom in pixels, which is negative once laid out. NormalizeY
        /// multiplies by it, so higher readings become smaller offsets from the top.
        /// </summary>
        public int GridRangeY;
        public int GridTop;
        public int GridLeft;
        public int GridRight;
        public int GridHeight;
        
        /// <summary>
        /// Grid width in pixels. The defaults of 200 here and 125 for GridBottom only apply until
        /// the first Resize.
        /// </summary>
        public uint GridRangeX = 200;
        public int GridBottom = 125;

        public string TopLegendStr = "RSSI vs. Time";
        public string LeftLegendStr = "RSSI (dBm)";
        public string RightLegendStr = "";
        public string BottomLegendStr ="Time (seconds)";
        private Rectangle BottomLegendRect = new Rectangle();
        private Rectangle TopLegendRect = new Rectangle();
        private Rectangle TickRect = new Rectangle();

        /// <summary>
        /// These are recomputed from DataTop/DataBottom and DataRight/DataLeft in the constructor,
        /// and DataRangeY again in SetYRange.
        /// </summary>
        public int DataRangeY = 90;
        public uint DataRangeX = 20;
        public int DataTop = -30;
        public int DataBottom = -120;
        public uint DataRight = 20;
        public uint DataLeft = 0;

        public Rectangle Leg = new Rectangle();

        private Pen[] TraceColor = new Pen[10];
        private SolidBrush[] TraceBrush = new SolidBrush[10];

        Font Font10 = new Font(FontFamily.GenericSansSerif,10.0F, FontStyle.Bold,
   GraphicsUnit.Point);
        Font Font12 = new Font(FontFamily.GenericSansSerif,12.0F, FontStyle.Bold,
   GraphicsUnit.Point);
        Font LegFont = new Font(FontFamily.GenericSerif, 12.0F, GraphicsUnit.Point);
        /// <summary>
        /// TickFont, LegFont and TitleFont are reassigned in Temporal_Resize from the laid-out
        /// sizes.
        /// </summary>
        Font TickFont = new Font(FontFamily.GenericSerif, 12.0F, GraphicsUnit.Point);
        Font TitleFont = new Font(FontFamily.GenericSerif, 14.0F, GraphicsUnit.Point);

        private int StartTrace;

        private Rectangle[] ChannelLegendRect = { 
                                                    new Rectangle(),
                                                    new Rectangle(),
                                                    new Rectangle(),
                                                    new Rectangle()};

        /// <summary>
        /// Holds the legend text for slots 0 to 3, drawn in the TraceBrush of the same slot
        /// regardless of StartTrace.
        /// </summary>
        public string[] ChannelStr = new string[num_traces];
        /// <summary>
        /// Holds the highest accepted reading so far, kept within DataBottom..DataTop. Paint draws
        /// it as the dashed HI line.
        /// </summary>
        public short HiWatermark = -120;



        /// <summary>
        /// Leg is laid out here from the designer height while GridLeft is still 0; Temporal_Resize
        /// recomputes it along with all other layout. trace_index picks the first rssi row to draw,
        /// and traces says how many rows follow it.
        /// </summary>
        public Temporal(Control c, int traces, int trace_index)
        {
            InitializeComponent();

            this.Parent = c;
            ActiveTraces = traces;
            Leg.X = GridLeft;
            Leg.Width = (int)GridRangeX;
            Leg.Y = 25 * this.Height / 40;
            Leg.Height = 14 * this.Height / 40;
            // With the defaults, DataRangeY = -30 - (-120) = 90 and DataRangeX = 20 - 0 = 20.
            DataRangeY = DataTop - DataBottom;
            DataRangeX = DataRight - DataLeft;

            AllocateArray();
            InitializePoints();

            TraceColor[0] = new Pen(System.Drawing.Color.Green, 3.0f);
            TraceColor[1] = new Pen(System.Drawing.Color.Red, 3.0f);
            TraceColor[2] = new Pen(System.Drawing.Color.PowderBlue, 3.0f);
            TraceColor[3] = new Pen(System.Drawing.Color.Yellow, 3.0f);
            TraceColor[4] = new Pen(System.Drawing.Color.Turquoise, 3.0f);
            TraceColor[5] = new Pen(System.Drawing.Color.Tan, 3.0f);
            TraceColor[6] = new Pen(System.Drawing.Color.White, 3.0f);
            TraceColor[7] = new Pen(System.Drawing.Color.Brown, 3.0f);
            TraceColor[8] = new Pen(System.Drawing.Color.Chartreuse, 3.0f);
            TraceColor[9] = new Pen(System.Drawing.Color.Crimson, 3.0f);

            TraceBrush[0] = new SolidBrush(System.Drawing.Color.Green);
            TraceBrush[1] = new SolidBrush(System.Drawing.Color.Red);
            TraceBrush[2] = new SolidBrush(System.Drawing.Color.PowderBlue);
            TraceBrush[3] = new SolidBrush(System.Drawing.Color.Yellow);
            TraceBrush[4] = new SolidBrush(System.Drawing.Color.Turquoise);
            TraceBrush[5] = new SolidBrush(System.Drawing.Color.Tan);
            TraceBrush[6] = new SolidBrush(System.Drawing.Color.White);
            TraceBrush[7] = new SolidBrush(System.Drawing.Color.Brown);
            TraceBrush[8] = new SolidBrush(System.Drawing.Color.Chartreuse);
            TraceBrush[9] = new SolidBrush(System.Drawing.Color.Crimson);

            for (int i = 0; i < num_traces; ++i ) TraceMac[i] = "";

            WhiteDashPen.DashStyle = DashStyle.Dash;

            StartTrace = trace_index;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components owns timer1, so disposing it also stops and frees the timer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void Temporal_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            int y_total = 0;

            g.FillRectangle( new SolidBrush( Color.Gray ), ClientRectangle);

            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;

            // Paint works on a copy of BaseBmp, so the background can be reused unchanged on the
            // next paint.
            Bitmap bmp = new Bitmap(BaseBmp);
            Graphics bmpG = Graphics.FromImage(bmp);
            // Only the paint that AdvanceData asks for scrolls the data and draws the new segment;
            // other repaints show it as it stands.
            if (Advancing)
            {
                Graphics dataG = Graphics.FromImage(DataBmp);

                // One time step in pixels. With GridRangeX 217 and DataRangeX 20, the shift is
                // 217 * 1 / 20 = 10.
                int shift = (int)NormalizeX(1);
                // The shift is drawn from a copy because DataBmp is itself the target of dataG.
                // Placing the copy at x = shift moves every earlier segment one step right, and
                // whatever passes the right edge is lost.
                Bitmap oldData = new Bitmap(DataBmp);
                dataG.DrawImageUnscaled(oldData, shift, 0, DataBmp.Width - shift, DataBmp.Height);
                oldData.Dispose();

                // Refilling the vacated left strip with the key colour keeps that strip
                // transparent in the overlay.
                dataG.FillRectangle(new SolidBrush(Color.DeepPink), new Rectangle(0, 0, shift, DataBmp.Height));

                int trace;
                long x1, x2;
                short y1, y2;

                // Each trace gets a dot for its latest reading at x = 0 and a line to its previous
                // reading one step to the right, which meets the segment drawn on the last scroll.
                // Rows and colours both use the same index.
                for (trace = StartTrace; trace < StartTrace + ActiveTraces; ++trace)
                {
                    x1 = NormalizeX(0);
                    x2 = NormalizeX(1);

                    // NormalizeY yields an offset from the grid top. That matches DataBmp
                    // coordinates, since the layer is placed at GridTop.
                    y1 = NormalizeY(rssi[trace][0]);
                    y2 = NormalizeY(rssi[trace][1]);

                    dataG.FillEllipse(TraceBrush[trace], x1 - 2, y1 - 2, 4, 4);
                    dataG.DrawLine(TraceColor[trace], x1, y1, x2, y2);
                }
                dataG.Dispose();
                Advancing = false;
            }
            OverlayData(bmpG);
            g.DrawImage(bmp, 0, 0);

            // top legend
            g.DrawString(TopLegendStr, TitleFont, WhiteBrush, TopLegendRect, sf);

            // data points, tick marks and bottom legend
            long xp;
            // Each x-label box is half the grid wide, NormalizeX(10), and is centred on its tick.
            // For example, with a grid 217 px wide starting at x 36, label 10 is centred at 36 +
            // 108 = 144.
            RectangleF rf = new RectangleF(0, GridBottom, NormalizeX(10), Height / 10);
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
            // The 21 labels 0..20 span DataRangeX, so with the default range, label 20 falls on
            // GridRight.
            for (uint i = 0; i < num_pts; ++i)
            {
                xp = GridLeft + NormalizeX(i);
                rf.X = xp - rf.Width / 2.0f;
                g.DrawString(i.ToString(), LegFont, WhiteBrush, rf, sf); 
                g.DrawLine(GrayPen1, xp, GridTop, xp, GridBottom);
            }
            g.DrawString(BottomLegendStr, TitleFont, WhiteBrush, BottomLegendRect, sf);

            Rectangle sp = new Rectangle(0, this.Height, this.Height, GridLeft / 2);
            Evrafen.Draw.BoxRotatedText(g, "RSSI (dBm)", 90, LegFont, Brushes.White, sp);
            DrawChannelLegend(g);
            int field_val;
            int field_step = 10;
            // The ten y labels are fixed at -120 to -30 in steps of 10, placed from GridBottom up
            // to GridTop in ninths. This matches the ten grid lines of InitializeBaseBitmap, and
            // the labels do not follow DataTop or DataBottom.
            for (int i = 0; i < 10; ++i)
            {
                field_val = -120 + (i * field_step);
                y_total = GridBottom - GridHeight * i / 9;
                TickRect.Y = y_total - TickRect.Height / 2;
                g.DrawString(field_val.ToString(), TickFont, Brushes.White, TickRect, sf);
            }
            // Adding GridTop turns the grid-relative offset into control coordinates.
            y_total = GetHiWatermarkY() + GridTop;
            g.DrawLine(BlueDashPen, GridLeft, y_total, GridRight, y_total);
            g.DrawString("HI", LegFont, BlueBrush, new RectangleF(GridRight,
                y_total - Height / 20, Width / 20, Height / 10), sf);
            bmpG.Dispose();
            bmp.Dispose();
        }

        /// <summary>
        /// Draws all four legend slots, including empty ones, using the centred format that Paint
        /// left in sf.
        /// </summary>
        private void DrawChannelLegend(Graphics g)
        {
            for (int i = 0; i < num_traces; ++i)
            {
                g.DrawString(ChannelStr[i], LegFont, TraceBrush[i], ChannelLegendRect[i], sf);
            }
        }

        /// <summary>
        /// SetColorKey with DeepPink as both bounds makes only that exact colour transparent, so
        /// untouched and freshly cleared data pixels show the grid beneath. After Resize, the
        /// source rectangle equals DataBmp's size, so the layer is drawn unscaled.
        /// </summary>
        private void OverlayData(Graphics g)
        {
            Color transparent = Color.DeepPink;
            Color newcolor = Color.DeepPink;
            ImageAttributes wAttributes = new ImageAttributes();
            wAttributes.SetColorKey(transparent, newcolor, ColorAdjustType.Default);

            Rectangle rect = new Rectangle(GridLeft, GridTop, (int)GridRangeX, GridHeight);
 
            g.DrawImage(DataBmp, rect, 0, 0, GridRangeX, GridHeight,
                GraphicsUnit.Pixel, wAttributes);
        }

        /// <summary>
        /// For example, 362 x 150 gives GridTop 30, GridBottom 120, GridRangeY -90, GridHeight 90,
        /// GridLeft 36, GridRight 253 and GridRangeX 217.
        /// </summary>
        private void Temporal_Resize(object sender, System.EventArgs e)
        {
            // grid vertical range
            GridTop = 2 * this.Height / 10;
            GridBottom = 8 * this.Height / 10;

            GridRangeY = GridTop - GridBottom;
            GridHeight = Math.Abs(GridTop - GridBottom);

            // grid horizontal range
            GridLeft = this.Width / 10;
            GridRight = 7 * this.Width / 10;
            GridRangeX = (uint)(GridRight - GridLeft);

            Leg.X = GridLeft;
            Leg.Width = (int)GridRangeX;
            Leg.Y = 25 * this.Height / 40;
            Leg.Height = 14 * this.Height / 40;

            TickFont = Evrafen.Toolbox.MaxFont(4, 24, new Size(3 * GridLeft / 4, 5 * this.Height / 10), "XXXXX", TickFont);
            TickRect = new Rectangle(GridLeft / 2, GridBottom, GridLeft / 2 - 5, this.Height);
            LegFont = Evrafen.Toolbox.MaxFont(4, 24, new Size(GridLeft, 8 * this.Height / 10), "XXXXX", LegFont);
            TitleFont = Evrafen.Toolbox.MaxFont(4, 24, new Size(GridLeft, 8 * this.Height / 10), "XXXXX", TitleFont);

            // The bottom legend fills the lower half of the band below the grid; the top legend
            // fills the whole band above it.
            BottomLegendRect = new Rectangle(GridLeft, Height - ((Height - GridBottom) / 2), (int)GridRangeX, (Height - GridBottom)/2);
            TopLegendRect = new Rectangle(GridLeft, 0, (int)GridRangeX, GridTop);
            for (int i = 0; i < num_traces; ++i)
            {
                // Legend slots stack in the right fifth of the control, each 20% of the height
                // tall, starting 10% down.
                ChannelLegendRect[i].X = 8 * this.Width / 10;
                ChannelLegendRect[i].Y = (20 * i + 10) * this.Height / 100;
                ChannelLegendRect[i].Width = 2 * this.Width/10 - 10;
                ChannelLegendRect[i].Height = 20 * this.Height/100;
            }

            // Rebuilding DataBmp at the new grid size discards all plotted history, so the chart
            // restarts empty after every resize.
            InitializePoints();
            // base bitmap
            InitializeBaseBitmap(this.Width, this.Height);

            // data bitmap
            InitializeDataBitmap((int)GridRangeX, GridHeight);

        }

        private void InitializeDataBitmap(int w, int h)
        {
            // A zero or negative size keeps the previous bitmap.
            if (w <= 0 || h <= 0) return;
            DataBmp.Dispose();
            DataBmp = new Bitmap(w, h);

            Graphics g = Graphics.FromImage(DataBmp);
            // Starts fully keyed out, so no trace shows until the first scroll.
            g.FillRectangle(new SolidBrush(Color.DeepPink), 0, 0, DataBmp.Width, DataBmp.Height);
            g.Dispose();
        }

        private void InitializeBaseBitmap(int w, int h)
        {
            if (w <= 0 || h <= 0) return;

            BaseBmp.Dispose();
            BaseBmp = new Bitmap(w, h);

            // sometimes this gets new'ed after a resize before the initialization
            if (TraceColor[0] == null) return;

            // Past the guard, BaseBmp is filled black and gets ten horizontal lines at ninths of
            // the grid height plus a 3 px white frame. If the guard returned, the new bitmap stays
            // blank until the next resize.
            Graphics g = Graphics.FromImage(BaseBmp);
            g.FillRectangle(new SolidBrush(Color.Black), ClientRectangle);

            ThisPen = BrightWhite;

            rf.X = 0;
            rf.Width = GridLeft;
            rf.Height = this.Height / 20;

            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;

            int y_total;
            for (int i = 0; i < 10; ++i)
            {
                y_total = GridTop + (i * GridHeight / 9);
                g.DrawLine(BlackPen1, GridLeft, y_total, GridRight, y_total);
            }
            g.DrawRectangle(WhitePen3, GridLeft, GridTop, GridRangeX, GridHeight);
            g.Dispose();
        }

        /// <summary>
        /// Stores a reading for trace 0..3 by shifting the two-entry history. Readings of -150 or
        /// below are still plotted but never move the watermark. Only a later timer tick scrolls
        /// the chart, so of several calls within one tick, only the last two readings per trace are
        /// drawn. Always returns 0.
        /// </summary>
        public int SetPoint(int trace, short y)
        {
            rssi[trace][1] = rssi[trace][0];
            rssi[trace][0] = y;
            if (y > -150) UpdateWatermarks(y);
            NewData = true;
            return 0;
        }

        /// <summary>
        /// Forces one scroll step, which happens on the next paint.
        /// </summary>
        public void AdvanceData()
        {
            Advancing = true;
            Invalidate();
        }

        /// <summary>
        /// Only ever raises the mark, clamped into DataBottom..DataTop. For example, -20 with
        /// DataTop -30 stores -30, and -90 against a mark of -60 changes nothing.
        /// </summary>
        private void UpdateWatermarks(short rssi)
        {
            if (rssi > HiWatermark)
            {
                HiWatermark = (short)(Math.Min(Math.Max(rssi, DataBottom), DataTop));
            }
        }

        /// <summary>
        /// Resets the mark to DataBottom, so the next accepted reading above that sets a new mark.
        /// </summary>
        public void ClearWatermarks()
        {
            HiWatermark = (short)DataBottom;
            Invalidate();
        }

        private short GetHiWatermarkY()
        {
            return NormalizeY(HiWatermark);
        }

        /// <summary>
        /// Returns the slot whose TraceMac compares equal to s, or -1. Slots start as empty
        /// strings, so an empty s matches slot 0, and a null s throws.
        /// </summary>
        private int GetTraceIndex(string s)
        {
            for (int i = 0; i < num_traces; ++i)
            {
                if (s.CompareTo(TraceMac[i]) == 0)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Maps a time step to pixels from the grid left, clamped to 0..GridRangeX. The arithmetic
        /// is unsigned. For example, with GridRangeX 217, step 20 gives 217 * 20 / 20 = 217, the
        /// right edge.
        /// </summary>
        private long NormalizeX(uint x)
        {
            int tmp_val = (int)(GridRangeX * (x - DataLeft) / DataRangeX);
            return Math.Min(Math.Max(tmp_val, 0), GridRangeX);
        }

        /// <summary>
        /// Maps dBm to a pixel offset below the grid top. With GridRangeY -90 and DataRangeY 90:
        /// -30 gives 0, -75 gives -90 * -45 / 90 = 45, -120 gives 90, and -10 gives -20, which is
        /// clamped to 0. DataRangeY must not be zero.
        /// </summary>
        private short NormalizeY(int y)
        {
            short tmp_val = (short)(GridRangeY * (y - DataTop) / DataRangeY);
            return (short)Math.Min(Math.Max((int)tmp_val, 0), GridHeight);
        }

        /// <summary>
        /// Gives each of the four traces a row of num_pts readings at -120, the bottom of the
        /// default range.
        /// </summary>
        private void AllocateArray()
        {
            for (int i = 0; i < num_traces; ++i)
            {
                rssi[i] = new int[num_pts];
                for (int j = 0; j < num_pts; ++j)
                    rssi[i][j] = -120;
            }
        }

        /// <summary>
        /// Clears each trace's NewDataPt flag. It is called from the constructor and on every
        /// resize.
        /// </summary>
        private void InitializePoints()
        {
            for (int i = 0; i < num_traces; ++i)
            {
                for (uint j = 0; j < num_pts; ++j)
                {
                }
                NewDataPt[i] = false;
            }
        }

        /// <summary>
        /// Runs every 1000 ms from construction on, but scrolls only if SetPoint stored something
        /// since the last tick, so the chart stands still without new data.
        /// </summary>
        private void timer1_Tick(object sender, System.EventArgs e)
        {
            if (NewData)
            {
                AdvanceData();
                NewData = false;
            }
        }
        /// <summary>
        /// Hold the press and release positions of the last mouse gesture; only the x values decide
        /// a slide.
        /// </summary>
        private int x1, y1, x2, y2;

        private void Temporal_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            x1 = e.X;
            y1 = e.Y;
        }

        /// <summary>
        /// A horizontal drag of more than 50 px raises Slide with 1 for rightward and -1 for
        /// leftward. A drag of 50 px or less, or purely vertical movement, raises nothing.
        /// </summary>
        private void Temporal_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            x2 = e.X;
            y2 = e.Y;

            if (x2 - x1 > 50)
            {
                OnSlide(new SlideEventArgs(1));
            }
            if (x2 - x1 < -50)
            {
                OnSlide(new SlideEventArgs(-1));
            }
        }


        /// <summary>
        /// Carries the swipe direction, 1 or -1 as raised by Temporal_MouseUp.
        /// </summary>
        public class SlideEventArgs : System.EventArgs
        {
            // Constructors

            public SlideEventArgs(int direction)
            {
                this.direction = direction;
            }


            public int Direction { get { return direction;} }
            int direction;
        } // SlideEventArgs




        public delegate void SlideEventHandler(object sender, SlideEventArgs e);

        public event SlideEventHandler Slide;


        /// <summary>
        /// Copying Slide to a local before the null check means a handler removed between the check
        /// and the call cannot cause a null invocation.
        /// </summary>
        protected virtual void OnSlide(SlideEventArgs e)
        {
            // Invokes the delegates.
            SlideEventHandler handler = Slide;
            if (handler != null)
                handler(this, e);
        }


        /// <summary>
        /// Changes the mapping used by NormalizeY and the watermark clamp. It does not invalidate,
        /// so the new scale appears only at the next paint, and segments already drawn keep their
        /// old positions. top must differ from bottom.
        /// </summary>
        public void SetYRange(int top, int bottom)
        {
            DataTop = top;
            DataBottom = bottom;
            DataRangeY = DataTop - DataBottom;
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();

            this.timer1.Enabled = true;
            this.timer1.Interval = 1000;
            this.timer1.Tick += new EventHandler(timer1_Tick);
            //
            // Temporal
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(255)), ((System.Byte)(192)));
            this.DoubleBuffered = true;
            this.Name = "Temporal";
            this.Size = new System.Drawing.Size(362, 150);
            this.Paint += new System.Windows.Forms.PaintEventHandler(Temporal_Paint);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Temporal_MouseDown);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Temporal_MouseUp);
            this.Resize += new System.EventHandler(this.Temporal_Resize);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
