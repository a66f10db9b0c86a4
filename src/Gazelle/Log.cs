/*
 * Writes a binary log in which every record passes through Write as a one-byte ID, a two-byte
 * length and that many payload bytes. Open creates the file (or truncates it under WM_OVERWRITE)
 * and writes header records with the identity, firmware version, serial number, a one-byte ID_FV
 * record and the receiver layout. If the file exists in append mode, Open writes no header; both
 * paths then record the scan requirements. While the log is open, WriteStatus and WriteData each
 * pack one record in a local buffer, and Close marks the log closed before releasing the writer
 * and stream. The file name is persisted through Save and Restore, and the static state drives
 * GetStatusString and GetColor.
 */
namespace Gazelle
{
    using Evrafen;
    using System;
    using System.Drawing;
    using System.IO;
    using System.Threading;
    using System.Windows.Forms;

    public static class Log
    {
        /// <summary>
        /// LS_NONE is the initial value, LS_CLOSED is set by the Filename setter and Close, and
        /// LS_OPEN is set by Open. Write drops records only in LS_CLOSED.
        /// </summary>
        public const int LS_NONE = 0;
        public const int LS_CLOSED = 1;
        public const int LS_OPEN = 2;
        public const int WM_APPEND = 0;
        public const int WM_OVERWRITE = 1;
        /// <summary>
        /// These IDs go in the first byte of a record: the first five come from Open's header,
        /// ID_STATUS from WriteStatus, ID_DATA from WriteData and ID_REQUIRE from
        /// WriteScanRequirements.
        /// </summary>
        public const byte ID_IDSTR = 0;
        public const byte ID_FV = 1;
        public const byte ID_FWV = 2;
        public const byte ID_SN = 3;
        public const byte ID_RX = 0x10;
        public const byte ID_STATUS = 160;
        public const byte ID_DATA = 0xa1;
        public const byte ID_REQUIRE = 0xa2;
        /// <summary>
        /// The payload of the ID_IDSTR record that starts every log.
        /// </summary>
        public const string IDENTITY = "BVSGAZELLE";
        /// <summary>
        /// The writer and fs stay null until the first Open.
        /// </summary>
        private static BinaryWriter LogFile = null;
        private static string _Filename = "";
        public static bool Valid = false;
        /// <summary>
        /// The file length, refreshed after each Write and by RestoreLog and reset to 0 when
        /// Filename is set. FileSize holds the same figure as text.
        /// </summary>
        public static long Bytes = 0L;
        /// <summary>
        /// Holds one of the LS_ values.
        /// </summary>
        public static int LogStatus = LS_NONE;
        public static int WriteMode = WM_APPEND;
        public static string FileSize = "0 bytes";
        /// <summary>
        /// Set by a successful Write; nothing in this class clears it.
        /// </summary>
        public static bool WriteComplete = false;
        private static FileStream fs;

        public static string Filename
        {
            get
            {
                return _Filename;
            }
            // Persists the name under "LogFile", resets Bytes and sets LS_CLOSED, so Write drops
            // records until the next Open.
            set
            {
                _Filename = value;
                Bytes = 0L;
                LogStatus = LS_CLOSED;
                Save.Write("LogFile", _Filename);
                if (_Filename.Length > 0)
                {
                    Valid = true;
                }
                else
                {
                    Valid = false;
                }
            }
        }

        /// <summary>
        /// Bypasses the setter, so nothing is saved back and LogStatus is unchanged. Bytes is taken
        /// from the file only when the file exists.
        /// </summary>
        public static void RestoreLog()
        {
            _Filename = Restore.Read("LogFile", "");
            if (_Filename.Length > 0)
            {
                if (File.Exists(Filename))
                {
                    FileInfo info = new FileInfo(Filename);
                    Bytes = info.Length;
                }
                Valid = true;
            }
            else
            {
                Bytes = 0L;
                Valid = false;
            }
        }

        public static string GetStatusString()
        {
            switch (LogStatus)
            {
                case LS_NONE:
                    return "N/A";

                case LS_CLOSED:
                    return "CLOSED";

                case LS_OPEN:
                    return "LOG ON";
            }
            return "???";
        }

        /// <summary>
        /// Silver for LS_NONE or any unknown value, red when closed, lime when open.
        /// </summary>
        public static Color GetColor()
        {
            Color silver = Color.Silver;
            switch (LogStatus)
            {
                case LS_NONE:
                    silver = Color.Silver;
                    break;

                case LS_CLOSED:
                    return Color.Red;

                case LS_OPEN:
                    return Color.Lime;

                default:
                    return silver;
            }
            return silver;
        }

        public static void Open()
        {
            // FileMode.Create truncates an existing file, so overwrite mode discards old records.
            // An empty Filename makes the FileStream constructor throw.
            if (!File.Exists(Filename) || (WriteMode == WM_OVERWRITE))
            {
                fs = new FileStream(Filename, FileMode.Create);
                LogFile = new BinaryWriter(fs);
                LogStatus = LS_OPEN;
                // The 1024-byte buffer is reused for each header record. Write copies only the
                // count each call returns, so leftover bytes from earlier records never reach the
                // file.
                byte[] buffer = new byte[0x400];
                uint bytes = 0;
                bytes = Toolbox.ToBytes(IDENTITY, ref buffer, 0);
                // LogStatus must already be LS_OPEN here, because Write drops records while the
                // status is closed.
                Write(ID_IDSTR, buffer, bytes);
                bytes = Toolbox.ToBytes(Gazelle.FirmwareVersion, ref buffer, 0);
                Write(ID_FWV, buffer, bytes);
                bytes = Toolbox.ToBytes(Gazelle.SerialNumber, ref buffer, 0);
                Write(ID_SN, buffer, bytes);
                buffer[0] = 1;
                Write(ID_FV, buffer, 1);
                FormatReceiverInformation(ref buffer, out bytes);
                Write(ID_RX, buffer, bytes);
            }
            else
            {
                fs = new FileStream(Filename, FileMode.Append);
                LogFile = new BinaryWriter(fs);
                LogStatus = LS_OPEN;
            }
            // Runs in both branches, so every session, including an appended one, writes an
            // ID_REQUIRE record as soon as it opens.
            WriteScanRequirements();
        }

        /// <summary>
        /// Packs the receiver count, then for each receiver: slot, band count, 52 bytes per band (8
        /// + 8 + 4 + eight 4-byte IfBwHz entries), three 2-byte version fields, a 2-byte serial
        /// length and the serial text. One receiver with 4 bands and an 8-character serial takes 1
        /// + 2 + 208 + 6 + 2 + 8 = 227 bytes, which must fit in the caller's buffer.
        /// </summary>
        private static void FormatReceiverInformation(ref byte[] buffer, out uint len)
        {
            short index = 0;
            buffer[index++] = Gazelle.NumberOfReceivers;
            for (int i = 0; i < Gazelle.NumberOfReceivers; i++)
            {
                buffer[index++] = Gazelle.Receivers[i].Slot;
                buffer[index++] = Gazelle.Receivers[i].NumberOfBands;
                for (int j = 0; j < Gazelle.Receivers[i].NumberOfBands; j++)
                {
                    Toolbox.ToBytes(Gazelle.Receivers[i].Bands[j].LowHz, ref buffer, index);
                    index += 8;
                    Toolbox.ToBytes(Gazelle.Receivers[i].Bands[j].HighHz, ref buffer, index);
                    index += 8;
                    Toolbox.ToBytes(Gazelle.Receivers[i].Bands[j].StepHz, ref buffer, index);
                    index += 4;
                    for (int k = 0; k < 8; k++)
                    {
                        Toolbox.ToBytes(Gazelle.Receivers[i].Bands[j].IfBwHz[k], ref buffer, index);
                        index += 4;
                    }
                }
                Toolbox.ToBytes(Gazelle.Receivers[i].Version_Low, ref buffer, index);
                index += 2;
                Toolbox.ToBytes(Gazelle.Receivers[i].Version_Mid, ref buffer, index);
                index += 2;
                Toolbox.ToBytes(Gazelle.Receivers[i].Version_High, ref buffer, index);
                index += 2;
                uint serialLength = Toolbox.HowManyBytes(Gazelle.Receivers[i].Serial_Number);
                // ToBytes(uint) copies four bytes but index moves by only two. The next write
                // lands on the upper two bytes, so the record keeps a two-byte length.
                Toolbox.ToBytes(serialLength, ref buffer, index);
                index += 2;
                Toolbox.ToBytes(Gazelle.Receivers[i].Serial_Number, ref buffer, index);
                index += (short) serialLength;
            }
            len = (uint) index;
        }

        /// <summary>
        /// Each field advances offset by the width its ToBytes overload returns, so the field types
        /// set the layout; satellites and Lock take one byte each. The ulong and short overloads
        /// return no count and cannot be used in this pattern.
        /// </summary>
        public static void WriteStatus(Status s)
        {
            short offset = 0;
            byte[] buffer = new byte[0x400];
            uint written = Toolbox.ToBytes(s.latitude, ref buffer, offset);
            offset += (short) written;
            written = Toolbox.ToBytes(s.longitude, ref buffer, offset);
            offset += (short) written;
            written = Toolbox.ToBytes(s.altitude, ref buffer, offset);
            offset += (short) written;
            buffer[offset++] = s.satellites;
            buffer[offset++] = s.Lock;
            written = Toolbox.ToBytes(s.hour, ref buffer, offset);
            offset += (short) written;
            written = Toolbox.ToBytes(s.minute, ref buffer, offset);
            offset += (short) written;
            written = Toolbox.ToBytes(s.second, ref buffer, offset);
            offset += (short) written;
            written = Toolbox.ToBytes(s.month, ref buffer, offset);
            offset += (short) written;
            written = Toolbox.ToBytes(s.day, ref buffer, offset);
            offset += (short) written;
            written = Toolbox.ToBytes(s.year, ref buffer, offset);
            offset += (short) written;
            Write(ID_STATUS, buffer, (uint) offset);
        }

        /// <summary>
        /// Layout: rx and channel bytes, then hz as an 8-byte double. Start and stop each follow as
        /// latitude, longitude, altitude, fix and flags bytes, and hour to year. Then come
        /// proc_type, res_dist and samples, and finally rssi copied raw at two bytes per value. All
        /// of it must fit in 8192 bytes, or BlockCopy throws.
        /// </summary>
        public static void WriteData(Data d, short[] rssi)
        {
            short offset = 0;
            uint written = 0;
            byte[] buffer = new byte[0x2000];
            buffer[offset++] = d.rx;
            buffer[offset++] = d.channel;
            written = Toolbox.ToBytes((double) d.hz, ref buffer, offset);
            offset += (short) written;
            written = Toolbox.ToBytes(d.start.pos.latitude, ref buffer, offset);
            offset += (short) written;
            written = Toolbox.ToBytes(d.start.pos.longitude, ref buffer, offset);
            offset += (short) written;
            written = Toolbox.ToBytes(d.start.pos.altitude, ref buffer, offset);
            offset += (short) written;
            buffer[offset++] = d.start.pos.fix;
            buffer[offset++] = d.start.pos.flags;
            written = Toolbox.ToBytes(d.start.time.hour, ref buffer, offset);
            offset += (short) written;
            written = Toolbox.ToBytes(d.start.time.minute, ref buffer, offset);
            offset += (short) written;
            written = Toolbox.ToBytes(d.start.time.second, ref buffer, offset);
            offset += (short) written;
            written = Toolbox.ToBytes(d.start.time.month, ref buffer, offset);
            offset += (short) written;
            written = Toolbox.ToBytes(d.start.time.day, ref buffer, offset);
            offset += (short) written;
            written = Toolbox.ToBytes(d.start.time.year, ref buffer, offset);
            offset += (short) written;
            written = Toolbox.ToBytes(d.stop.pos.latitude, ref buffer, offset);
            offset += (short) written;
            written = Toolbox.ToBytes(d.stop.pos.longitude, ref buffer, offset);
            offset += (short) written;
            written = Toolbox.ToBytes(d.stop.pos.altitude, ref buffer, offset);
            offset += (short) written;
            buffer[offset++] = d.stop.pos.fix;
            buffer[offset++] = d.stop.pos.flags;
            written = Toolbox.ToBytes(d.stop.time.hour, ref buffer, offset);
            offset += (short) written;
            written = Toolbox.ToBytes(d.stop.time.minute, ref buffer, offset);
            offset += (short) written;
            written = Toolbox.ToBytes(d.stop.time.second, ref buffer, offset);
            offset += (short) written;
            written = Toolbox.ToBytes(d.stop.time.month, ref buffer, offset);
            offset += (short) written;
            written = Toolbox.ToBytes(d.stop.time.day, ref buffer, offset);
            offset += (short) written;
            written = Toolbox.ToBytes(d.stop.time.year, ref buffer, offset);
            offset += (short) written;
            buffer[offset++] = d.proc_type;
            written = Toolbox.ToBytes(d.res_dist, ref buffer, offset);
            offset += (short) written;
            written = Toolbox.ToBytes(d.samples, ref buffer, offset);
            offset += (short) written;
            Buffer.BlockCopy(rssi, 0, buffer, offset, rssi.Length * 2);
            offset += (short) (rssi.Length * 2);
            Write(ID_DATA, buffer, (uint) offset);
        }

        /// <summary>
        /// Layout: receiver count, then for each receiver SpeedUnits, MaximumVehicleSpeed and
        /// EffectiveSamplingRate (5 bytes) followed by exactly four 8-byte scan-channel entries.
        /// Two receivers give 1 + 2 * (5 + 32) = 75 bytes.
        /// </summary>
        public static void WriteScanRequirements()
        {
            byte[] buffer = new byte[0x400];
            short index = 0;
            buffer[index] = Gazelle.NumberOfReceivers;
            index++;
            for (int i = 0; i < Gazelle.NumberOfReceivers; i++)
            {
                buffer[index] = Gazelle.Receivers[i].SpeedUnits;
                index++;
                Toolbox.ToBytes(Gazelle.Receivers[i].MaximumVehicleSpeed, ref buffer, index);
                index += 2;
                Toolbox.ToBytes(Gazelle.Receivers[i].EffectiveSamplingRate, ref buffer, index);
                index += 2;
                for (int j = 0; j < 4; j++)
                {
                    // inuse is stored as 0xFF for true and 0 for false.
                    if (Gazelle.Receivers[i].ScanChannel[j].inuse)
                    {
                        buffer[index] = 0xff;
                    }
                    else
                    {
                        buffer[index] = 0;
                    }
                    index++;
                    buffer[index] = Gazelle.Receivers[i].ScanChannel[j].ProcessType;
                    index++;
                    Toolbox.ToBytes(Gazelle.Receivers[i].ScanChannel[j].LambdaX100, ref buffer, index);
                    index += 2;
                    Toolbox.ToBytes(Gazelle.Receivers[i].ScanChannel[j].Rate, ref buffer, index);
                    index += 2;
                    Toolbox.ToBytes(Gazelle.Receivers[i].ScanChannel[j].Samples, ref buffer, index);
                    index += 2;
                }
            }
            Write(ID_REQUIRE, buffer, (uint) index);
        }

        /// <summary>
        /// BinaryWriter writes the ushort length little-endian. Records are dropped while LogFile
        /// is null or LogStatus is LS_CLOSED. No buffer here exceeds 8192 bytes, so the ushort
        /// length holds every record.
        /// </summary>
        public static void Write(byte id, byte[] data, uint bytes)
        {
            if ((LogFile != null) && (LogStatus != LS_CLOSED))
            {
                LogFile.Write(id);
                LogFile.Write((ushort) bytes);
                LogFile.Write(data, 0, (int) bytes);
                FileSize = fs.Length.ToString() + " bytes";
                Bytes = fs.Length;
                WriteComplete = true;
            }
        }

        public static string Name()
        {
            FileInfo info = new FileInfo(Filename);
            return info.Name;
        }

        /// <summary>
        /// Needs a prior Open, since LogFile and fs are null until then. The status changes first,
        /// so any Write that checks it after this point drops its record; the writer and stream are
        /// closed after a 100 ms pause.
        /// </summary>
        public static void Close()
        {
            LogStatus = LS_CLOSED;
            Thread.Sleep(100);
            LogFile.Close();
            fs.Close();
        }
    }
}
