using System;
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
    }
}
