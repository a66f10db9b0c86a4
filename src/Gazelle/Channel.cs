using System.Windows.Forms;

namespace Gazelle
{
	/// <summary>
	/// One of the four scan slots a receiver holds; only slots marked inuse are sent to the device.
	/// </summary>
	public class Channel
	{
		public bool inuse = false;
		public byte index;							// GPS Hardware index
		public ulong Hz;							// Center Frequency
		public byte ProcessType;					// 0 == none, 1 == uniform spatial samples (meters), 
													// 2 == uncorrelated spatial samples (meters), 
													// 3 == temporal samples
		public short Rate;							// Requested sampling spacing -- samples/second or meters
		public uint d_min;							// Uncorrelated Spatial Sampling uncorrelatedness (meters)
		public short Samples;						// Down sampled rate in Hz
		public short LambdaX100;					// Effective range -- xx.xx meters

		/// <summary>
		/// The index starts as the slot number 1 to 4 and is replaced by the index the device
		/// returns when the channel is added.
		/// </summary>
		public Channel(byte index)
		{
			this.index = index;
		}

		public string GetParmString()
		{
			string tmp = "";
			double mhz;

			tmp = "Channel " + index + " : ";
			mhz = (double)Hz / 1e6;
			tmp += ( "   " + mhz.ToString("F04") + " MHz" );
			tmp += ("   " + ProcessingType.ToString(ProcessType));
			tmp += "   Req: " + Rate + "samples/sec";

			return tmp;
		}

		/// <summary>
		/// Bytes per channel record returned by the device channel list; the first byte of each
		/// record is the channel index used for removal.
		/// </summary>
		public static int GetBufferSize()
		{
			return 14;
		}
	}
}
