using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Gazelle
{
	/// <summary>
	/// Holds one receiver's identity, bands and scan setup as read from a 20-byte record, plus the
	/// four channel slots the application configures.
	/// </summary>
	public class Receiver
	{
		public byte Slot;						// GPS Hardware slot number
		public byte NumberOfBands;				// Count of scan bands
		public Band[] Bands;					// The list of scanning bands

		public string Serial_Number = "";		// As acquired from the GPS
		public ushort Version_Low;				// As required by the Gazelle, low version number
		public ushort Version_Mid;				// As required by the Gazelle, middle version number
		public ushort Version_High;				// As required by the Gazelle, high version number

		public short MaximumVehicleSpeed = 60;	// The target speed of survey
		public ushort Sampling_Rate;			// Sampling Rate
		public uint Current_IF;					// Intermediate Frequency
		public byte SpeedUnits;					// Speed in miles or kilometers
		public short EffectiveSamplingRate;		// Effective rate across all channels in use
		public uint IfBandwidth;				// Intermediate hardware filter
		
		// The list of channels that the receiver has been configured for
		public Channel[] ScanChannel = new Channel[4];

		public Receiver()
		{
			ScanChannel[0] = new Channel(1);
			ScanChannel[1] = new Channel(2);
			ScanChannel[2] = new Channel(3);
			ScanChannel[3] = new Channel(4);
		}

		/// <summary>
		/// Load runs before the channel slots are created, so it only sets identity fields and must
		/// not touch ScanChannel.
		/// </summary>
		public Receiver(byte[] data, byte rx)
		{
			Load(data, rx);
			ScanChannel[0] = new Channel(1);
			ScanChannel[1] = new Channel(2);
			ScanChannel[2] = new Channel(3);
			ScanChannel[3] = new Channel(4);
		}

		/// <summary>
		/// The caller's array is replaced, not filled; the result always has six lines: speed,
		/// effective rate and one per channel slot.
		/// </summary>
		public string[] GetChannelInfoStrings(ref string[] s)
		{
			s = new string[6];
			s[0] = "Maximum Vehicle Speed   = " + MaximumVehicleSpeed + " " + SpeedUnit.ToString(SpeedUnits);
			s[1] = "Effective Sampling Rate = " + EffectiveSamplingRate + " samples/second";
			for (int i = 0; i < 4; i++)
			{
                if (ScanChannel[i].inuse)
                {
                    s[i + 2] = ScanChannel[i].GetParmString();
                }
                else s[i + 2] = "Channel " + ( i + 1) + " : Not In Use";
			}

			return s;

		}

		public static int GetBufferSize()
		{
			return 20;
		}

		public static int GetBandSize()
		{
			return 52;
		}

		private void Load(byte[] data, byte rx)
		{
			// Each receiver record is 20 bytes, so receiver 2 starts at byte 40 of the shared
			// buffer.
			int offset = rx * GetBufferSize();

			Slot = data[offset++];
			NumberOfBands = data[offset++];
			// Skips four bytes of the record that are not read here.
			offset += 4;
			Version_Low = BitConverter.ToUInt16(data, offset);
			offset += 2;
			Version_Mid = BitConverter.ToUInt16(data, offset);
			offset += 2;
			Version_High = BitConverter.ToUInt16(data, offset);
			offset += 2;
			ASCIIEncoding ascii = new ASCIIEncoding();
			// Takes 8 ASCII bytes as they stand; trailing padding bytes stay in the string.
			Serial_Number = ascii.GetString(data, offset, 8);
			offset += 8;

		}

		/// <summary>
		/// Load the frequency band ranges for the receiver.
		/// </summary>
		public void LoadBands( byte[] data, byte count)
		{
			// Each band is 52 bytes: 8 low, 8 high, 4 step, then eight 4-byte IF bandwidths, all
			// little-endian on Windows.
			int offset = 0;

			Bands = new Band[count];
			for (int i = 0; i < count; i++)
			{
				Bands[i] = new Band();
                Bands[i].LowHz = BitConverter.ToUInt64(data, offset);
				offset += 8;
                Bands[i].HighHz = BitConverter.ToUInt64(data, offset);
				offset += 8;
				Bands[i].StepHz = BitConverter.ToUInt32(data, offset);
				offset += 4;
				for (int j = 0; j < 8; j++)
				{
					Bands[i].IfBwHz[j] = BitConverter.ToUInt32(data, offset);
					offset += 4;
				}
			}

		}

		/// <summary>
		/// Determine effective sampling rate.  
		/// </summary>
		public void SetEffectiveRate()
		{
			// Starting at 1 keeps the result at least 1 whenever a channel is in use, even if
			// every requested rate is zero or negative.
			short highest = 1;
			short count = 0;

			// Find highest requested rate
			for (int i = 0; i < 4; i++)
			{
				if (ScanChannel[i].inuse)
				{
					if (ScanChannel[i].Rate > highest)
					{
						highest = ScanChannel[i].Rate;
					}
					count++;
				}
			}

			// Calculate maximum rate
			if (count > 0)
			{
				short max = 0;
				if (count == 1)
				{
					max = 2000;
				}
				else
				{
					max = (short)(1000 / count);
				}

				// Set to lowest rate
				EffectiveSamplingRate = Math.Min(max, highest);
			}
			else EffectiveSamplingRate = 0;
		}
	}
}
