/*
 * Defines the GPS record, a position plus a date and time, that Data uses for its start and stop
 * fields. Each struct is laid out sequentially with one-byte packing, so fields sit in declared
 * order without padding.
 */
using System.Runtime.InteropServices;

namespace Gazelle
{
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Gps
    {
        public GpsPos pos;
        public GpsTime time;
    }

	[StructLayout(LayoutKind.Sequential, Pack = 1)]    
    public struct GpsTime
    {
        public int month;
        public int day;
        public int year;
        public int hour;
        public int minute;
        public int second;
    }

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GpsPos
    {
        public double latitude;
        public double longitude;
        public double altitude;
        public byte fix;
        public byte flags;
    }

}
