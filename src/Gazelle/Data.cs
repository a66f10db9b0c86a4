using System;
using System.Runtime.InteropServices;

namespace Gazelle
{
    /// <summary>
    /// This structure holds detects from a particular Chanel
    /// for a particular GPS receiver
    /// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Data
    {
        public byte rx;
        public byte channel; //Scan Channel
        /// <summary>
        /// This is a long, while the configured channel frequency is a ulong. A value above
        /// long.MaxValue would not survive a copy between the two.
        /// </summary>
        public long hz; //freq
        public Gps start;
        public Gps stop;
        public byte proc_type;
        public uint res_dist; //res_dist
        public ushort samples; //total samples calculated
    }

    /// <summary>
    /// This structure contains GPS Status information that comes in 
    /// from the VHF receiver when you request status.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Status
    {
        public double latitude;
        public double longitude;
        public double altitude;
        public byte Lock; //is GPS locked on
        public byte satellites; //number of satellites locked onto
        public int month;
        public int day;
        public int year;
        public int hour;
        public int minute;
        public int second;
    }


    /// <summary>
    /// Has no StructLayout attribute, so the runtime default layout applies. The updated flag lets
    /// a reader see that a new status has arrived.
    /// </summary>
    public struct StatusPkg
    {
        public double latitude;
        public double longitude;
        public double altitude;
        public byte Lock; //is GPS locked on
        public byte satellites; //number of satellites locked onto
        public short month;
        public short day;
        public short year;
        public short hour;
        public short minute;
        public short second;
        public Boolean updated; //set to true when data from VHF has been written to this structure
    }
}
