/*
 * Holds two GPS fixes, Start and Stop, and derives values from them. Positions are linearly
 * interpolated by sample index, speed and altitude come from Start alone, and distances come from
 * the two fixes' coordinates. Callers fill both fixes before querying.
 */
using System;

namespace Gazelle
{
    public class GpsData
    {
        public int Month;
        public int Day;
        public int Year;
        public int Hour;
        public int Minute;
        public int Second;
        public double Latitude;
        public double Longitude;
        public double Altitude;
        public double Speed;
        public Boolean Lock3D;
        public Boolean Lock2D;
        public byte Flags;
        private byte _Fix;

        /// <summary>
        /// Setting Fix also sets the lock flags from its bits: 0x02 sets Lock3D and 0x01 sets
        /// Lock2D. For example, 3 sets both, 2 sets only Lock3D and 0 sets neither; other bits stay
        /// in Fix but are ignored.
        /// </summary>
        public byte Fix {
            get { return _Fix; }
            set {
                _Fix = value;
                
                if ((_Fix & 0x02) > 0) {
                    Lock3D = true;
                }
                else {
                    Lock3D = false;
                }

                if ((_Fix & 0x01) > 0) {
                    Lock2D = true;
                }
                else {
                    Lock2D = false;
                }
            }
        }
    }
    
    public class GpsProcessor
    {
        public GpsData Start = new GpsData();
        public GpsData Stop = new GpsData();
 
        public GpsProcessor()
        {
        }
        
        /// <summary>
        /// Linear interpolation, where k = sample_number / samples places the result along Start to
        /// Stop. For example, Start 10.0, Stop 12.0 and sample 25 of 100 give 10.5. Sample 0 gives
        /// Start, and sample equal to samples gives Stop. With samples 0 the double division yields
        /// infinity or NaN.
        /// </summary>
        public double GetLatDegrees(int sample_number, int samples)
        {
            double d = (Stop.Latitude - Start.Latitude);
            double k = (double)sample_number / (double)samples;
            double r = Start.Latitude + (d * k);

            return r;
        }

        public double GetLonDegrees(int sample_number, int samples)
        {
            double d = (Stop.Longitude - Start.Longitude);
            double k = (double)sample_number / (double)samples;
            double r = Start.Longitude + (d * k);

            return r;
        }

        public double GetSpeed()
        {
            return Start.Speed;
        }

        public double GetAltitude()
        {
            return Start.Altitude;
        }

        /// <summary>
        /// The straight-line distance between the Start and Stop fixes, through
        /// Evrafen.Mapping.Distance.
        /// </summary>
        public double DistanceInMeters()
        {
            Evrafen.Mapping.Distance d = new Evrafen.Mapping.Distance(Start.Latitude, Start.Longitude, Stop.Latitude, Stop.Longitude);
            return d.Meters;
        }

        /// <summary>
        /// Builds a new Distance on each call, the same way as DistanceInMeters, and returns its
        /// Feet value.
        /// </summary>
        public double DistanceInFeet()
        {
            Evrafen.Mapping.Distance d = new Evrafen.Mapping.Distance(Start.Latitude, Start.Longitude, Stop.Latitude, Stop.Longitude);
            return d.Feet;
        }
    }
}
