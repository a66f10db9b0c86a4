/*
 * Reads a Gazelle survey log as a flat list of id, length and payload records and checks that the
 * first record identifies the file. It then walks the list twice. The first pass picks up the
 * header records (firmware, serial number, file version and receivers); when a kind repeats, the
 * last one wins. The second pass keeps the log's order: each requirements record replaces
 * Requirements and restarts the per-channel spatial averagers, so it governs only the data records
 * after it. Every data record is parsed into a DataProcessor and GpsProcessor pair, averaged into
 * rows of the points file, and copied as three records into the Forecaster file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Evrafen.Averaging;
using Evrafen.Mapping;

namespace Gazelle
{
    /// <summary>
    /// Post-processes a survey log written by Log: averaged survey points go to a .csv file and the
    /// data to a Forecaster .fcs file, both beside the log.
    /// </summary>
    public class LogProcessor
    {
        public string FirmwareVersion = "";
        public string SerialNumber = "";
        public byte FileVersion;
        /// <summary>
        /// Empty until a receiver record is read; the Forecaster header then gets one RF info
        /// record per entry.
        /// </summary>
        public Receiver[] Receivers = new Receiver[0];
        /// <summary>
        /// Null until the second pass meets a requirements record; until then
        /// GetChannelRequirements returns null and new spatial runs start with 0 samples.
        /// </summary>
        public ScanRequirements Requirements;

        public string PointsFile = "";
        public string ForecasterFile = "";
        /// <summary>
        /// Rows written to the points file, counted in WritePoint; one data record can add none,
        /// one or several.
        /// </summary>
        public int Points;
        /// <summary>
        /// Counts every data record copied to the Forecaster file, whatever its processing type.
        /// </summary>
        public int DataRecords;

        /// <summary>
        /// Every record of the log in file order, filled by ReadRecords; both passes of Process
        /// walk it.
        /// </summary>
        private List<KeyValuePair<byte, byte[]>> records = new List<KeyValuePair<byte, byte[]>>();
        /// <summary>
        /// One FortyLambda per receiver and channel, keyed Rx * 256 + Channel. A spatial run
        /// carries on across that channel's data records until the next requirements record clears
        /// it.
        /// </summary>
        private Dictionary<int, FortyLambda> spatial = new Dictionary<int, FortyLambda>();

        /// <summary>
        /// Returns false, and writes nothing, when the file is not a Gazelle log.
        /// </summary>
        public bool Process(string logPath)
        {
            ReadRecords(logPath);
            // Needs at least one record, the identity id first, and its payload equal to
            // Log.IDENTITY as ASCII; anything else leaves both output files unwritten.
            if (records.Count == 0 || records[0].Key != Log.ID_IDSTR || Encoding.ASCII.GetString(records[0].Value) != Log.IDENTITY)
            {
                return false;
            }
            foreach (KeyValuePair<byte, byte[]> record in records)
            {
                switch (record.Key)
                {
                    case Log.ID_FWV:
                        FirmwareVersion = Encoding.ASCII.GetString(record.Value);
                        break;
                    case Log.ID_SN:
                        SerialNumber = Encoding.ASCII.GetString(record.Value);
                        break;
                    case Log.ID_FV:
                        FileVersion = record.Value[0];
                        break;
                    case Log.ID_RX:
                        Receivers = ReadReceivers(record.Value);
                        break;
                }
            }

            // ChangeExtension keeps the folder and base name, so survey.gzl gives survey.csv and
            // survey.fcs; existing files of those names are replaced.
            PointsFile = Path.ChangeExtension(logPath, ".csv");
            ForecasterFile = Path.ChangeExtension(logPath, ".fcs");
            using (StreamWriter points = new StreamWriter(PointsFile))
            using (FileStream forecaster = new FileStream(ForecasterFile, FileMode.Create))
            {
                byte[] buffer;
                // The header names the three identifying columns and the eight values that
                // WritePoint appends, in the same order.
                points.WriteLine("Rx,Channel,MHz,Latitude,Longitude,Mean,DbMean,Median,Min,Max,StdDev");
                // The id record, the serial number record and one RF info record per receiver all
                // come ahead of any data.
                Forecaster.MakeIdRecord(out buffer);
                forecaster.Write(buffer, 0, buffer.Length);
                Forecaster.MakeSnRecord(SerialNumber, out buffer);
                forecaster.Write(buffer, 0, buffer.Length);
                foreach (Receiver rx in Receivers)
                {
                    Forecaster.MakeRfInfoRecord(rx, out buffer);
                    forecaster.Write(buffer, 0, buffer.Length);
                }

                foreach (KeyValuePair<byte, byte[]> record in records)
                {
                    if (record.Key == Log.ID_REQUIRE)
                    {
                        Requirements = ReadRequirements(record.Value);
                        // Clearing the averagers drops any partly filled spatial run, so later
                        // points are averaged with the new sample counts.
                        spatial.Clear();
                    }
                    else if (record.Key == Log.ID_DATA)
                    {
                        DataProcessor dp;
                        GpsProcessor gp;
                        ReadData(record.Value, out dp, out gp);
                        AveragePoints(dp, gp, points);

                        // Each data record becomes three Forecaster records in a fixed order:
                        // frequency info, the GPS start and stop fixes, then the RSSI data record
                        // built from dp.
                        Forecaster.MakeSingleInfoRecord(dp.MHz, out buffer);
                        forecaster.Write(buffer, 0, buffer.Length);
                        Forecaster.MakeGpsRecord(gp, out buffer);
                        forecaster.Write(buffer, 0, buffer.Length);
                        Forecaster.MakeSingleDataRecord(0, dp.Samples, dp, out buffer);
                        forecaster.Write(buffer, 0, buffer.Length);
                        DataRecords++;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Reads id, ushort length and payload until the end; a record cut short ends the list.
        /// </summary>
        private void ReadRecords(string path)
        {
            using (BinaryReader reader = new BinaryReader(File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                // Three bytes is the smallest record: one id byte and a two-byte length that
                // BinaryReader reads little-endian. When a length runs past the end, ReadBytes
                // returns only the bytes left, which puts the stream at its end and stops the
                // loop.
                while (reader.BaseStream.Length - reader.BaseStream.Position >= 3)
                {
                    byte id = reader.ReadByte();
                    byte[] payload = reader.ReadBytes(reader.ReadUInt16());
                    records.Add(new KeyValuePair<byte, byte[]>(id, payload));
                }
            }
        }

        /// <summary>
        /// The layout of Log.FormatReceiverInformation.
        /// </summary>
        private static Receiver[] ReadReceivers(byte[] b)
        {
            int offset = 0;
            // The first byte is the receiver count. Each receiver then takes 2 + GetBandSize() *
            // bands + 8 + serial length bytes: slot, band count, the band blocks, three version
            // words, the serial length word and the ASCII serial.
            Receiver[] receivers = new Receiver[b[offset++]];
            for (int i = 0; i < receivers.Length; i++)
            {
                Receiver rx = new Receiver();
                rx.Slot = b[offset++];
                rx.NumberOfBands = b[offset++];
                byte[] bands = new byte[Receiver.GetBandSize() * rx.NumberOfBands];
                Array.Copy(b, offset, bands, 0, bands.Length);
                rx.LoadBands(bands, rx.NumberOfBands);
                offset += bands.Length;
                // These words are read with BitConverter, in the machine's byte order.
                rx.Version_Low = BitConverter.ToUInt16(b, offset);
                rx.Version_Mid = BitConverter.ToUInt16(b, offset + 2);
                rx.Version_High = BitConverter.ToUInt16(b, offset + 4);
                int length = BitConverter.ToUInt16(b, offset + 6);
                offset += 8;
                rx.Serial_Number = Encoding.ASCII.GetString(b, offset, length);
                offset += length;
                receivers[i] = rx;
            }
            return receivers;
        }

        /// <summary>
        /// The layout of Log.WriteScanRequirements.
        /// </summary>
        private static ScanRequirements ReadRequirements(byte[] b)
        {
            int offset = 0;
            ScanRequirements sr = new ScanRequirements();
            // Each receiver block is 37 bytes: units (1), maximum speed and effective rate (2 +
            // 2), then four 8-byte channel blocks of in-use flag, process type, lambda x 100, rate
            // and samples.
            sr.NumberOfReceivers = b[offset++];
            for (int i = 0; i < sr.NumberOfReceivers; i++)
            {
                RxRequirements rx = new RxRequirements();
                rx.SpeedUnits = b[offset++];
                rx.MaximumVehicleSpeed = BitConverter.ToInt16(b, offset);
                rx.EffectiveSamplingRate = BitConverter.ToInt16(b, offset + 2);
                offset += 4;
                for (int j = 0; j < 4; j++)
                {
                    ChannelRequirements ch = new ChannelRequirements();
                    ch.inuse = b[offset++] != 0;
                    ch.ProcessType = b[offset++];
                    ch.LambdaX100 = BitConverter.ToInt16(b, offset);
                    ch.Rate = BitConverter.ToInt16(b, offset + 2);
                    ch.Samples = BitConverter.ToInt16(b, offset + 4);
                    offset += 6;
                    rx.Channel[j] = ch;
                }
                sr.Rx[i] = rx;
            }
            return sr;
        }

        /// <summary>
        /// The layout of Log.WriteData: rx, channel, hz as double, the start and stop fixes,
        /// process type, res_dist, samples and the RSSI values.
        /// </summary>
        private static void ReadData(byte[] b, out DataProcessor dp, out GpsProcessor gp)
        {
            dp = new DataProcessor();
            gp = new GpsProcessor();
            dp.Rx = b[0];
            dp.Channel = b[1];
            // Hz is stored as a double in bytes 2 to 9; 450125000.0 becomes 450.125 MHz.
            dp.MHz = BitConverter.ToDouble(b, 2) / 1e6;
            // Each fix is 50 bytes (three doubles, two bytes, six ints), so the start fix fills
            // bytes 10 to 59, the stop fix 60 to 109, and the process type sits at 110.
            ReadFix(b, 10, gp.Start);
            ReadFix(b, 60, gp.Stop);
            dp.ProcessingType = b[110];
            // res_dist is metres in the fixed point, 24 fraction bits, in which ChannelEditor writes d_min.
            dp.ResDist = BitConverter.ToUInt32(b, 111) / 16777216.0;
            // Samples is the ushort at 115 and the RSSI values follow from 117, two bytes each, so
            // sample i sits at 117 + 2 * i; RssiDouble holds the same values for the averagers.
            dp.Samples = (short)BitConverter.ToUInt16(b, 115);
            for (int i = 0; i < dp.Samples; i++)
            {
                dp.Rssi[i] = BitConverter.ToInt16(b, 117 + 2 * i);
                dp.RssiDouble[i] = dp.Rssi[i];
            }
        }

        /// <summary>
        /// Latitude, longitude and altitude are doubles at +0, +8 and +16, fix and flags are bytes
        /// at +24 and +25, then hour, minute, second, month, day and year are ints from +26 in
        /// steps of 4.
        /// </summary>
        private static void ReadFix(byte[] b, int offset, GpsData fix)
        {
            fix.Latitude = BitConverter.ToDouble(b, offset);
            fix.Longitude = BitConverter.ToDouble(b, offset + 8);
            fix.Altitude = BitConverter.ToDouble(b, offset + 16);
            fix.Fix = b[offset + 24];
            fix.Flags = b[offset + 25];
            fix.Hour = BitConverter.ToInt32(b, offset + 26);
            fix.Minute = BitConverter.ToInt32(b, offset + 30);
            fix.Second = BitConverter.ToInt32(b, offset + 34);
            fix.Month = BitConverter.ToInt32(b, offset + 38);
            fix.Day = BitConverter.ToInt32(b, offset + 42);
            fix.Year = BitConverter.ToInt32(b, offset + 46);
        }

        /// <summary>
        /// The scan requirements of a device channel: Gazelle.LoadConfiguration adds the channels
        /// in use in slot order, so the device's channel k is the k-th slot in use.
        /// </summary>
        private ChannelRequirements GetChannelRequirements(byte rx, byte channel)
        {
            if (Requirements != null && rx < Requirements.NumberOfReceivers)
            {
                int k = 0;
                foreach (ChannelRequirements ch in Requirements.Rx[rx].Channel)
                {
                    // Because && skips k++ for unused slots, k counts only slots in use. With
                    // slots 0 and 2 in use, channel 1 passes slot 0 (k was 0) and matches slot 2;
                    // a channel past the last slot in use gives null.
                    if (ch.inuse && k++ == channel) return ch;
                }
            }
            return null;
        }

        private void AveragePoints(DataProcessor dp, GpsProcessor gp, StreamWriter points)
        {
            Location start = new Location(gp.Start.Latitude, gp.Start.Longitude);
            Location stop = new Location(gp.Stop.Latitude, gp.Stop.Longitude);
            // Records of any other processing type add no row but still reach the Forecaster file.
            if (dp.ProcessingType == ProcessingType.UNIFORM_SPATIAL_SAMPLING)
            {
                // Channel is a byte, so the key is unique for each pair; receiver 1, channel 2
                // gives 258.
                int key = dp.Rx * 256 + dp.Channel;
                FortyLambda fl;
                if (!spatial.TryGetValue(key, out fl))
                {
                    ChannelRequirements ch = GetChannelRequirements(dp.Rx, dp.Channel);
                    fl = new FortyLambda();
                    // A new run takes the frequency and the required sample count, or 0 when no
                    // requirements match this channel.
                    fl.InitRun(dp.MHz, ch == null ? 0 : (int)ch.Samples);
                    spatial[key] = fl;
                }
                // One call may complete any number of averaged points, so the queue is drained
                // after every record and rows keep their output order.
                fl.NewData(start, stop, dp.RssiDouble, dp.Samples, dp.ResDist, dp.ResDist);
                while (fl.OutputQ.Count > 0)
                {
                    AveragedSample s = (AveragedSample)fl.OutputQ.Dequeue();
                    WritePoint(points, dp, s.Latitude, s.Longitude, s.Mean, s.DbMean, s.Median, s.Min, s.Max, s.StdDev);
                }
            }
            else if (dp.ProcessingType == ProcessingType.TEMPORAL_SAMPLING)
            {
                // Temporal records are averaged one by one with a fresh Average, giving at most
                // one row, placed at a.MidLat and a.MidLon.
                Average a = new Average();
                if (a.NewData(start, stop, dp.RssiDouble, dp.Samples))
                {
                    WritePoint(points, dp, a.MidLat, a.MidLon, a.Mean, a.DbMean, a.Median, a.Min, a.Max, a.StdDev);
                }
            }
        }

        private void WritePoint(StreamWriter points, DataProcessor dp, params double[] values)
        {
            StringBuilder line = new StringBuilder();
            // Invariant culture keeps the decimal point a full stop, so commas only separate
            // columns.
            line.Append(dp.Rx).Append(',').Append(dp.Channel).Append(',').Append(dp.MHz.ToString("F4", CultureInfo.InvariantCulture));
            for (int i = 0; i < values.Length; i++)
            {
                // The first two values are latitude and longitude with seven decimals and the rest
                // have two; receiver 0, channel 1 at 450.125 MHz starts 0,1,450.1250.
                line.Append(',').Append(values[i].ToString(i < 2 ? "F7" : "F2", CultureInfo.InvariantCulture));
            }
            points.WriteLine(line.ToString());
            Points++;
        }
    }
}
