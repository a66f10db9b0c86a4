/*
 * Holds one channel's tuning and processing settings, plus fixed 4096-entry RSSI sample buffers.
 */
using System;

namespace Gazelle
{
    public class DataProcessor
    {
        public byte Rx;
        public byte Channel;
        public Int64 Hz;
        private double _MHz;
        public byte ProcessingType;
        public double ResDist;
        public Int16 Samples;

        public double MHz {
            set {
                _MHz = value;
                // Setting MHz also sets Hz, truncated, so 915.5 gives 915500000. Assigning Hz
                // directly leaves MHz unchanged.
                Hz = (Int64) (MHz * 1e6);
            }
            get {
                return _MHz;
            }
        }

        public Int16[] Rssi = new Int16[4096];
        public double[] RssiDouble = new double[4096];
    }
}
