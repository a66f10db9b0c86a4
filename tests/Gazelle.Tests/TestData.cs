using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Gazelle.Tests
{
    static class TestData
    {
        /// <summary>
        /// One 52-byte band record as the device hands it to Receiver.LoadBands.
        /// </summary>
        public static byte[] Band(ulong lowHz, ulong highHz)
        {
            byte[] b = new byte[52];
            BitConverter.GetBytes(lowHz).CopyTo(b, 0);
            BitConverter.GetBytes(highHz).CopyTo(b, 8);
            BitConverter.GetBytes(12500u).CopyTo(b, 16);
            BitConverter.GetBytes(15000u).CopyTo(b, 20);
            return b;
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Opens the main window as the program does; its Load connects to the stand-in.
        /// </summary>
        public static Main OpenMain()
        {
            Main main = new Main();
            main.Show();
            Application.DoEvents();
            return main;
        }

        /// <summary>
        /// Runs the window's messages until the condition holds or the time is up.
        /// </summary>
        public static bool Pump(Func<bool> until, int milliseconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!until() && watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Application.DoEvents();
            return until();
        }

        /// <summary>
        /// The records of a log file: id byte, ushort length and payload.
        /// </summary>
        public static List<KeyValuePair<byte, byte[]>> Records(string path)
        {
            List<KeyValuePair<byte, byte[]>> records = new List<KeyValuePair<byte, byte[]>>();
            using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
            {
                while (reader.BaseStream.Position < reader.BaseStream.Length)
                {
                    byte id = reader.ReadByte();
                    ushort length = reader.ReadUInt16();
                    records.Add(new KeyValuePair<byte, byte[]>(id, reader.ReadBytes(length)));
                }
            }
            return records;
        }

        public static string TempFile(string extension)
        {
            return Path.Combine(Path.GetTempPath(), "gazelle-test-" + Guid.NewGuid().ToString("N") + extension);
        }
    }
}
