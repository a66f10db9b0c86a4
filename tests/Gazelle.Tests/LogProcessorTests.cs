/*
 * Builds a small log through the Log writer and post-processes it with LogProcessor, then checks
 * the averaged CSV points and the byte layout of the forecaster file. A second test shows that a
 * file which is not a log is refused without writing either output. WriteLog sets up the static
 * Gazelle receiver state, opens the log, writes three data records through WriteData and closes
 * it. Fix supplies the GPS fixes each record starts and stops at.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Gazelle.Tests
{
    public class LogProcessorTests
    {
        private static Gps Fix(double latitude)
        {
            Gps g = new Gps();
            g.pos.latitude = latitude;
            g.pos.longitude = -75.0;
            g.pos.fix = 0x03;
            g.time.year = 2026;
            return g;
        }

        private static void WriteData(byte channel, byte type, double from, double to, uint resDist, short[] rssi)
        {
            Data d = new Data();
            d.channel = channel;
            d.hz = 150000000;
            d.start = Fix(from);
            d.stop = Fix(to);
            d.proc_type = type;
            d.res_dist = resDist;
            d.samples = (ushort)rssi.Length;
            Log.WriteData(d, rssi);
        }

        private static string WriteLog()
        {
            byte[] info = new byte[20];
            "RXV10001".Select(c => (byte)c).ToArray().CopyTo(info, 12);
            info[1] = 1;
            Receiver rx = new Receiver(info, 0);
            rx.LoadBands(TestData.Band(136000000, 174000000), 1);
            // Only channels 0 and 1 are in use. Channel 0 groups 4 samples per point, so its 8
            // samples give two points.
            rx.ScanChannel[0].inuse = true;
            rx.ScanChannel[0].ProcessType = ProcessingType.UNIFORM_SPATIAL_SAMPLING;
            rx.ScanChannel[0].Samples = 4;
            rx.ScanChannel[1].inuse = true;
            rx.ScanChannel[1].ProcessType = ProcessingType.TEMPORAL_SAMPLING;
            Gazelle.Receivers = new Receiver[] { rx };
            Gazelle.NumberOfReceivers = 1;
            Gazelle.SerialNumber = "GZ104217";

            string path = TestData.TempFile(".gzl");
            Log.Filename = path;
            Log.WriteMode = Log.WM_OVERWRITE;
            Log.Open();
            // About 111 m north in a second, one sample each 10 m.
            WriteData(0, ProcessingType.UNIFORM_SPATIAL_SAMPLING, 45.0, 45.001, 10u << 24,
                new short[] { -60, -62, -64, -66, -70, -72, -74, -76 });
            WriteData(1, ProcessingType.TEMPORAL_SAMPLING, 45.001, 45.002, 0, new short[] { -80, -90 });
            // This record adds no point row, since the CSV holds only three.
            WriteData(2, ProcessingType.UNCORRELATED_SPATIAL_SAMPLING, 45.002, 45.003, 1u << 24, new short[] { -50 });
            Log.Close();
            return path;
        }

        /// <summary>
        /// XOR of count bytes from start, compared with each record's stored checksum byte.
        /// </summary>
        private static byte Xor(byte[] b, int start, int count)
        {
            byte x = 0;
            for (int i = start; i < start + count; i++) x ^= b[i];
            return x;
        }

        [Fact]
        public void LogPostProcessesToAveragedPointsAndAForecasterFile()
        {
            string path = WriteLog();
            LogProcessor processor = new LogProcessor();
            try
            {
                Assert.True(processor.Process(path));
                Assert.Equal("RXV10001", processor.Receivers[0].Serial_Number);
                Assert.Equal(4, processor.Requirements.Rx[0].Channel[0].Samples);

                string[][] points = File.ReadAllLines(processor.PointsFile).Skip(1).Select(l => l.Split(',')).ToArray();
                Assert.Equal(3, points.Length);
                // Latitude is column 3, and both spatial points fall strictly inside the first
                // record's 45.0 to 45.001 span.
                double first = double.Parse(points[0][3]), second = double.Parse(points[1][3]);
                Assert.True(45.0 < first && first < second && second < 45.001);
                // Mean, DbMean, Median, Min, Max of -60..-66, then of -70..-76.
                Assert.Equal(new[] { "0", "0", "150.0000" }, points[0].Take(3));
                // The mean is taken in linear power: -60, -62, -64 and -66 give -62.44, while the
                // plain dB mean is -63. The median takes the upper middle of the sorted values,
                // -62, and the last column is the population spread, sqrt(5) ≈ 2.24.
                Assert.Equal(new[] { "-62.44", "-63.00", "-62.00", "-66.00", "-60.00", "2.24" }, points[0].Skip(5));
                Assert.Equal(new[] { "-73.00", "-72.00", "-76.00", "-70.00" }, points[1].Skip(6).Take(4));
                // The temporal point stands midway between its fixes.
                Assert.Equal(new[] { "0", "1", "150.0000", "45.0015000", "-75.0000000" }, points[2].Take(5));
                // The same rules apply to two samples: mean -85, median -80 as the upper element,
                // spread 5.
                Assert.Equal(new[] { "-85.00", "-80.00", "-90.00", "-80.00", "5.00" }, points[2].Skip(6));

                byte[] fcs = File.ReadAllBytes(processor.ForecasterFile);
                // Record sizes in file order, whose sum of 583 must equal the file length.
                int[] sizes = { 23, 16, 17, 12, 156, 12, 12, 156, 6, 12, 156, 5 };
                Assert.Equal(sizes.Sum(), fcs.Length);
                Assert.Equal(0x80, fcs[8]);
                int offset = 0;
                foreach (int size in sizes)
                {
                    // Records of 156 bytes keep their checksum at byte 153, the others in their
                    // last byte, and the first record is not checked.
                    int checksum = size == 156 ? 153 : size - 1;
                    if (offset > 0) Assert.Equal(fcs[offset + checksum], Xor(fcs, offset, checksum));
                    offset += size;
                }
                // The first GPS record holds the start fix, then the stop fix, in thousandths of seconds.
                int gps = 23 + 16 + 17 + 12;
                Assert.Equal(new byte[] { 0x09, 0xA7, 0xEC, 0x80 }, fcs.Skip(gps + 18).Take(4));
                Assert.Equal(new byte[] { 0x09, 0xA7, 0xFA, 0x90 }, fcs.Skip(gps + 34).Take(4));
            }
            finally
            {
                File.Delete(path);
                File.Delete(processor.PointsFile);
                File.Delete(processor.ForecasterFile);
            }
        }

        [Fact]
        public void AFileThatIsNotAGazelleLogIsRefusedAndNothingIsWritten()
        {
            string path = TestData.TempFile(".gzl");
            File.WriteAllText(path, "BOF:\nID:Gazelle Configuration\nEOF:\n");
            try
            {
                Assert.False(new LogProcessor().Process(path));
                // The outputs would be named by changing the input's extension, so their absence
                // shows nothing was written.
                Assert.False(File.Exists(Path.ChangeExtension(path, ".csv")));
                Assert.False(File.Exists(Path.ChangeExtension(path, ".fcs")));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
