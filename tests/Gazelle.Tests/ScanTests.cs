/*
 * Runs a full scan from the Main form into a log file, then decodes the log's records by byte
 * offset. Also checks the log's append and overwrite modes, the five-flag gate on Start, and
 * layout and repaint in the BarChart and Temporal charts. Private chart state (bar values, legend
 * rectangles, the strip bitmap) is read by reflection through Field, so renaming those fields
 * breaks these tests. Gazelle.Receivers, Log.Filename and State.System are static and shared, so
 * each test sets what it relies on before acting.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace Gazelle.Tests
{
    public class ScanTests
    {
        /// <summary>
        /// Reads a private instance field by name; GetField returns null for a missing name, so a
        /// wrong name ends in a NullReferenceException.
        /// </summary>
        private static T Field<T>(object control, string name)
        {
            return (T)control.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control);
        }

        /// <summary>
        /// Bars holds one value per bar, in ScanChannel order, and an empty bar holds -120.
        /// </summary>
        private static int[] Bars(Main main)
        {
            return Field<int[]>(Field<BarChart>(main, "barChart"), "CurrentValue");
        }

        /// <summary>
        /// Returns only the record ids, in the order they appear in the file.
        /// </summary>
        private static byte[] Ids(string path)
        {
            return TestData.Records(path).Select(r => r.Key).ToArray();
        }

        [Fact]
        public void ScanWithTheLogOnWritesHeaderRequirementsStatusAndData()
        {
            string path = TestData.TempFile(".gzl");
            try
            {
                using (Main main = TestData.OpenMain())
                {
                    Channel ch = Gazelle.Receivers[0].ScanChannel[1];
                    ch.inuse = true;
                    ch.Hz = 150000000;
                    ch.ProcessType = ProcessingType.TEMPORAL_SAMPLING;
                    ch.Rate = 100;
                    Log.Filename = path;
                    // The two flags that a real run sets by loading a log and a configuration are
                    // set by hand here; the device, receiver and GPS flags come from startup.
                    State.SetSystemFlag(State.STATE_LOG_LOADED | State.STATE_CONFIG_LOADED);
                    TestData.Find<CheckBox>(main, "cbOverwrite").Checked = true;
                    TestData.Find<Button>(main, "btnLogOn").PerformClick();

                    Button start = TestData.Find<Button>(main, "btnStart");
                    // Start becomes enabled only once all five flags are set, which here means
                    // waiting for the GPS lock.
                    Assert.True(TestData.Pump(() => start.Enabled, 8000));
                    start.PerformClick();
                    // A bar above -120 shows that data for ScanChannel[1] has reached the chart.
                    Assert.True(TestData.Pump(() => Bars(main)[1] > -120, 5000));
                    TestData.Find<Button>(main, "btnStop").PerformClick();
                    TestData.Find<Button>(main, "btnLogOff").PerformClick();
                    Assert.Equal("CLOSED", TestData.Find<Label>(main, "lLogStatus").Text);
                    main.Close();
                }

                List<KeyValuePair<byte, byte[]>> records = TestData.Records(path);
                // The first six records are the header: id string, firmware, serial, then the
                // ID_FV, ID_RX and ID_REQUIRE records.
                Assert.Equal(new byte[] { Log.ID_IDSTR, Log.ID_FWV, Log.ID_SN, Log.ID_FV, Log.ID_RX, Log.ID_REQUIRE },
                    records.Take(6).Select(r => r.Key).ToArray());
                Assert.Equal("BVSGAZELLE", Encoding.ASCII.GetString(records[0].Value));
                Assert.Equal("GZ-SIM 1.04", Encoding.ASCII.GetString(records[1].Value));
                // The first byte of the ID_RX record is 2, the number of receivers found at
                // startup.
                Assert.Equal(2, records[4].Value[0]);
                Assert.Contains(records, r => r.Key == Log.ID_STATUS);

                // Data layout: byte 0 is the receiver, byte 1 the channel index, offset 2 the
                // frequency as a double, byte 110 the processing type, and offset 115 the sample
                // count, with 2 bytes per sample from 117, so 100 samples make 317 bytes.
                byte[] data = records.First(r => r.Key == Log.ID_DATA).Value;
                Assert.Equal(0, data[0]);
                Assert.Equal(Gazelle.Receivers[0].ScanChannel[1].index, data[1]);
                Assert.Equal(150e6, BitConverter.ToDouble(data, 2));
                Assert.Equal(ProcessingType.TEMPORAL_SAMPLING, data[110]);
                ushort samples = BitConverter.ToUInt16(data, 115);
                Assert.Equal(100, samples);
                Assert.Equal(117 + 2 * samples, data.Length);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void AppendKeepsTheRecordsAndOverwriteStartsAnew()
        {
            string path = TestData.TempFile(".gzl");
            try
            {
                // A single receiver with one band replaces the global list, so the header written
                // below is the same on every run.
                Receiver rx = new Receiver();
                rx.LoadBands(TestData.Band(144000000, 148000000), 1);
                rx.NumberOfBands = 1;
                Gazelle.Receivers = new Receiver[] { rx };
                Gazelle.NumberOfReceivers = 1;
                Log.Filename = path;

                Log.WriteMode = Log.WM_OVERWRITE;
                Log.Open();
                Log.Close();
                byte[] header = Ids(path);
                Assert.Equal(6, header.Length);

                // Appending adds only a new ID_REQUIRE record and no second header.
                Log.WriteMode = Log.WM_APPEND;
                Log.Open();
                Log.Close();
                Assert.Equal(header.Concat(new byte[] { Log.ID_REQUIRE }).ToArray(), Ids(path));

                // Overwriting cuts the file back to the six header records alone.
                Log.WriteMode = Log.WM_OVERWRITE;
                Log.Open();
                Log.Close();
                Assert.Equal(header, Ids(path));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void StartStaysDisabledUntilAllFiveFlagsAreSet()
        {
            using (Main main = TestData.OpenMain())
            {
                Button start = TestData.Find<Button>(main, "btnStart");
                byte[] flags = { State.STATE_DEVICE_CONNECTED, State.STATE_RECEIVERS_AVAILABLE, State.STATE_GPS_LOCKED,
                                 State.STATE_CONFIG_LOADED, State.STATE_LOG_LOADED };
                foreach (byte flag in flags)
                {
                    // Each pass clears exactly one of the five bits from STATE_SYSTEM_READY, and
                    // Start must stay disabled every time.
                    State.System = (byte)(State.STATE_SYSTEM_READY & ~flag);
                    main.UpdateControls();
                    Assert.False(start.Enabled);
                }
                State.System = State.STATE_SYSTEM_READY;
                main.UpdateControls();
                Assert.True(start.Enabled);
                main.Close();
            }
        }

        [Fact]
        public void ChartsPlacedBelowTheirParentsTopKeepTheBottomLegendInside()
        {
            using (Form form = new Form())
            {
                BarChart bar = new BarChart(form);
                bar.Bounds = new Rectangle(0, 100, 400, 300);
                // ClientRectangle starts at 0,0, so a legend laid out with the chart's Top offset
                // of 100 or 400 would fall outside it.
                Assert.True(bar.ClientRectangle.Contains(Field<Rectangle>(bar, "BottomLegendRect")));
                Temporal strip = new Temporal(form, 1, 0);
                strip.Bounds = new Rectangle(0, 400, 400, 200);
                Assert.True(strip.ClientRectangle.Contains(Field<Rectangle>(strip, "BottomLegendRect")));
            }
        }

        /// <summary>
        /// Reads DataBmp column by column as ARGB ints, so two calls can be compared element by
        /// element.
        /// </summary>
        private static int[] Pixels(Temporal strip)
        {
            Bitmap data = Field<Bitmap>(strip, "DataBmp");
            List<int> pixels = new List<int>();
            for (int x = 0; x < data.Width; x++)
                for (int y = 0; y < data.Height; y++)
                    pixels.Add(data.GetPixel(x, y).ToArgb());
            return pixels.ToArray();
        }

        [Fact]
        public void StripChartScrollsOnlyWhenNewDataAdvancesIt()
        {
            using (Form form = new Form())
            {
                Temporal strip = new Temporal(form, 1, 0);
                strip.Size = new Size(400, 200);
                // The form is shown and its messages are pumped so the strip has a size and a
                // handle before it is drawn.
                form.Show();
                Application.DoEvents();
                strip.SetPoint(0, -60);
                strip.AdvanceData();
                strip.Update();
                int[] drawn = Pixels(strip);
                // At least one pixel that is not DeepPink shows that the -60 point was drawn.
                Assert.Contains(drawn, p => p != Color.DeepPink.ToArgb());

                // Reset Peaks repaints the chart with no new reading.
                strip.ClearWatermarks();
                strip.Update();
                // With no AdvanceData in between, a repaint must leave the bitmap exactly as it
                // was and must not scroll it.
                Assert.Equal(drawn, Pixels(strip));
                form.Close();
            }
        }

        [Fact]
        public void DataPacketMovesTheBarOfItsOwnChannel()
        {
            using (Main main = TestData.OpenMain())
            {
                Channel ch = Gazelle.Receivers[0].ScanChannel[2];
                ch.inuse = true;
                // Index 0 is given to ScanChannel[2], so a packet for channel 0 must move bar 2
                // and not bar 0.
                ch.index = 0;
                Data d = new Data();
                d.rx = 0;
                d.channel = 0;
                main.ShowData(d, new short[] { -60, -60, -60 });
                Assert.Equal(new[] { -120, -120, -60, -120 }, Bars(main));

                d.rx = 1;
                // A packet from receiver 2 with the same channel number leaves receiver 1's bar
                // unchanged.
                main.ShowData(d, new short[] { -40 });
                Assert.Equal(-60, Bars(main)[2]);
                main.Close();
            }
        }
    }
}
