using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Gazelle
{
	/// <summary>
	/// Codes for Channel.ProcessType; any other value is shown as "NOT DEFINED".
	/// </summary>
	public static class ProcessingType
	{
		public const byte NONE = 0;
		public const byte UNIFORM_SPATIAL_SAMPLING = 1;
		public const byte UNCORRELATED_SPATIAL_SAMPLING = 2;
		public const byte TEMPORAL_SAMPLING = 3;

		public static string ToString(byte type)
		{
			string tmp = "";
			
			switch (type)
			{
				case NONE:
					tmp = "NONE";
					break;
				case UNIFORM_SPATIAL_SAMPLING:
					tmp = "Uniform Spatial Sampling";
					break;
				case UNCORRELATED_SPATIAL_SAMPLING:
					tmp = "Uncorrelated Spatial Sampling";
					break;
				case TEMPORAL_SAMPLING:
					tmp = "Temporal Sampling";
					break;
				default :
					tmp = "NOT DEFINED";
					break;
			}

			return tmp;
		}
	}

	/// <summary>
	/// Static wrapper around the device handle; it supports one open device at a time and keeps the
	/// last status and data packets.
	/// </summary>
	public static class Gazelle
	{
		// Firmware version in ASCII and unicode null terminated strings
		public static string FirmwareVersion = "Not Acquired";		// Firmware Version in printable format
		public static char[] chFirmwareVersion = new char[16];

		// GPS serial number in ASCII and unicode null terminated strings
		public static string SerialNumber = "Not Acquired";			// GPS Serial Number in printable format
		public static char[] chSerialNumber = new char[6];

		// GPS USB handle is the key to all GPS API calls
		private static IntPtr GzHandle;

		// Has the GPS contacted the application
		public static bool ItsAlive = false;
		public static bool PacketReceived = false;

		// Data packets 
		public static StatusPkg Status = new StatusPkg();
		public static Status status;
		public static Data data;


		// Flags to indicate that the data has been obtained and will be used
		public static bool StatusUpdated = false;
		public static bool DataUpdated = false;

		// GPS device API callbacks
		public static GazelleDLL.Status_Callback callback_delegate = new GazelleDLL.Status_Callback(Status_Callback);
		public static GazelleDLL.Data_Callback data_callback_delegate = new GazelleDLL.Data_Callback(Data_Callback);

		// GPS Common
		public static Receiver[] Receivers = null;
		public static byte NumberOfReceivers = 0;
		public static byte NumberOfChannels = 0;
		public static bool OnBatteryPower = false;
		public static short BatteryLevel = 0;


		/// <summary>
		/// Get the list of GPS USB devices.  Set the serial number of the GPS.
		/// Open the first GPS device.
		/// </summary>
		public static bool Connect()
		{
			// The device is addressed by the usb_id of the first listed entry; others are ignored.
			GazelleDLL.DeviceList[] device = null;
			UInt32 count = 0;

			try
			{
				GazelleDLL.GetUSBDeviceList(out device, out count);

				// Return if there is not at least one GPS device
				if (count == 0)
				{
					MessageBox.Show("Gazelle Not Detected.");
					return false;
				}

				// Warn user that there are more that one GPS devices
				if (count > 1) MessageBox.Show("Multiple Gazelles Found, Will Connect To First.");

				// Open the first GPS device
				GzHandle = GazelleDLL.OpenUSBDevice((int)device[0].usb_id);

				// See if valid GPS handle was opened.
				if (GzHandle != IntPtr.Zero)
				{
					// Register the GPS device status and data callback routines
                    Status.updated = false;
					GazelleDLL.RegisterStatusCallback(GzHandle, callback_delegate, null);
					GazelleDLL.RegisterDataCallback(GzHandle, data_callback_delegate, null);

					return true;
				}

			}
			catch
			{
				MessageBox.Show("Gazelle Drivers Not Loaded. Post-Processing of Existing Log Files Available.");
			}
			

			return false; 


		}

		/// <summary>
		/// Close the GPS device using the handle
		/// </summary>
		public static void Disconnect()
		{
			// Errors on close are swallowed so shutdown continues even if the device is gone or
			// was never opened.
			try
			{
				GazelleDLL.CloseDevice(GzHandle);
			}
			catch
			{
			}

		}

		/// <summary>
		/// Get the firmware version of the GPS module and convert it to a printable string
		/// </summary>
		public static string GetFirmwareVersion()
		{
			FirmwareVersion = GazelleDLL.GetFirmwareVersion(GzHandle);

			return FirmwareVersion;
		}

		/// <summary>
		/// Get the serial number from the GPS module and convert it to a printable string
		/// </summary>
		public static string GetSerialNumber()
		{
			SerialNumber = GazelleDLL.GetSerialNumber(GzHandle);

			return SerialNumber;
		}

		public static void  GetReceiverInfo()
		{
			byte[] data = null;
			byte[] band = null;
			byte count = 0;

			// First call only learns the receiver count; the buffer is then sized to 20 bytes per
			// receiver and the call repeated.
			GazelleDLL.HW_RESULT result = GazelleDLL.GetReceiverInfo(GzHandle, ref data, out NumberOfReceivers);
			if (result == GazelleDLL.HW_RESULT.HW_RESULT_OK)
			{
				// Create the receiver structures
				Receivers = new Receiver[NumberOfReceivers];

				// Get the receiver structures
				data = new byte[Receiver.GetBufferSize() * NumberOfReceivers];
				result = GazelleDLL.GetReceiverInfo(GzHandle, ref data, out NumberOfReceivers);

				if (result == GazelleDLL.HW_RESULT.HW_RESULT_OK)
				{
					for (byte i = 0; i < NumberOfReceivers; i++)
					{
						Receivers[i] = new Receiver(data, i);

						// Get band info
						band = new byte[Receiver.GetBandSize() * Receivers[i].NumberOfBands];
						result = GazelleDLL.GetBandInfo(GzHandle, i, ref band, out count);
						Receivers[i].LoadBands(band, count);

						// Set sampling and cic rates to default
						SetSamplingRate(i, 256);

						// Set if bandwitdh to default
						if (count > 0) SetIFBandwidth(i, Receivers[i].Bands[0].IfBwHz[0]);

						// Get sampling and cic rates
						Receivers[i].Sampling_Rate = GetSamplingRate(i);

						// Ge if bandwidth
						Receivers[i].Current_IF = GetIFBandwidth(i);
					}
				}

			}
		}

		/// <summary>
		/// Set the sampling rate on the GPS hardware receiver. 
		/// Sampling rate cannot exceed 256 with current firmware.
		/// </summary>
		public static void SetSamplingRate(byte rx, ushort rate)
		{
			GazelleDLL.SetSamplingRate(GzHandle, rx, rate);
		}


		/// <summary>
		/// Load the configuration into the GPS after disconnect/connect. 
		/// </summary>
		public static void LoadConfiguration()
		{

			// Clear all the channels in the GPS
			for ( byte rx = 0; rx < NumberOfReceivers; rx++ )
			{
				ClearChannels(rx);

				// Add channels from the Gazelle object that are turned on
				for ( byte ch = 0; ch < 4; ch++)
				{
					if ( Receivers[rx].ScanChannel[ch].inuse)
					{
						AddChannel(rx, ch);
					}
				}

				// Set GPS scanning rate
				SetSamplingRate(rx, (ushort)Receivers[rx].EffectiveSamplingRate );

				// Set GPS IF bandwidth
				SetIFBandwidth(rx, Receivers[rx].IfBandwidth);
			}

		}

		public static void GetChannelList( byte rx )
		{
			byte[] channellist = null;

			GazelleDLL.HW_RESULT result = GazelleDLL.GetChannelList(GzHandle, ref channellist, rx, out NumberOfChannels );
			if (result == GazelleDLL.HW_RESULT.HW_RESULT_OK)
			{
				// Get the receiver structures
				channellist = new byte[Channel.GetBufferSize() * NumberOfChannels];
                result = GazelleDLL.GetChannelList(GzHandle, ref channellist, rx, out NumberOfChannels);

			}
		}

		public static void AddChannel( byte rx, byte ch)
		{
			byte index;

			GazelleDLL.AddChannel(GzHandle, rx, Receivers[rx].ScanChannel[ch].ProcessType,
				Receivers[rx].ScanChannel[ch].Hz, Receivers[rx].ScanChannel[ch].d_min, out index);
			Receivers[rx].ScanChannel[ch].index = index;
		}

		public static void RemoveChannel(byte rx, byte ch)
		{
			GazelleDLL.RemoveChannel(GzHandle, rx, Receivers[rx].ScanChannel[ch].index);
		}

		public static void ClearChannels(byte rx)
		{
			// Clear all channels for the receiver in the GPS
			int len = Channel.GetBufferSize();
			// Buffer holds up to four channel records, matching the four scan slots.
			byte[] buffer = new byte[len * 4];

			// Get channel list
			GazelleDLL.HW_RESULT result = GazelleDLL.GetChannelList(GzHandle, ref buffer, rx, out NumberOfChannels );
			if ( result == GazelleDLL.HW_RESULT.HW_RESULT_OK)
			{
				byte ch = 0;
				for (int i = 0; i < NumberOfChannels; i++)
				{
					// The channel index is the first byte of each 14-byte record, so channel i is
					// read at byte i*14.
					ch = buffer[(i * len)];
					result = GazelleDLL.RemoveChannel(GzHandle, rx, ch);
				}
			}
		}

		public static void GetPowerStatus()
		{
			byte[] buffer = new byte[9];

			GazelleDLL.HW_RESULT result = GazelleDLL.GetPowerStatus(GzHandle, ref buffer);

			if ( result == GazelleDLL.HW_RESULT.HW_RESULT_OK)
			{
				// Bit 0x04 set means external power; clear means battery.
				if ((buffer[0] & 0x04)  > 0)
				{
					Gazelle.OnBatteryPower = false;
				}
				else
				{
					Gazelle.OnBatteryPower = true;
				}
				// Level is the signed 16-bit value at bytes 1 and 2, clamped to 0..100, so 130
				// reads as 100 and -5 as 0.
				BatteryLevel = BitConverter.ToInt16(buffer, 1);
				BatteryLevel = (short)Math.Max(0, Math.Min(100, (int)BatteryLevel));
			}
		}

		public static void Start()
		{
			GazelleDLL.Start(GzHandle);
		}

		public static void Stop()
		{
			GazelleDLL.Stop(GzHandle);
		}

		/// <summary>
		/// Returns 0 when the device call fails, which cannot be told apart from a reported rate of
		/// 0.
		/// </summary>
		public static ushort GetSamplingRate(byte rx)
		{
			ushort rate;

			GazelleDLL.HW_RESULT result = GazelleDLL.GetSamplingRate(GzHandle, rx, out rate);
			if (result == GazelleDLL.HW_RESULT.HW_RESULT_OK)
			{
				return rate;
			}
			else return 0;
		}

		public static void SetIFBandwidth(byte rx, uint ifbw)
		{
			GazelleDLL.SetIFBandwidth(GzHandle, rx, ifbw);
		}

		public static uint GetIFBandwidth(byte rx)
		{
			uint ifbw;

			GazelleDLL.HW_RESULT result = GazelleDLL.GetIFBandwidth(GzHandle, rx, out ifbw);
			if (result == GazelleDLL.HW_RESULT.HW_RESULT_OK)
			{
				return ifbw;
			}
			else return 0;
		}


		// Callback from status transition API
		public static GazelleDLL.HW_RESULT Status_Callback(IntPtr sptr, IntPtr uptr)
		{
			// Convert the pointer to structure we can use
			status = (Status)Marshal.PtrToStructure(sptr, typeof(Status));

			Marshal.DestroyStructure(sptr, typeof(Status));
			StatusUpdated = true;

            // Report the new status record to interested parties.
            NewStatus(status);

			// Log the status structure
			Log.WriteStatus(status);

			return (GazelleDLL.HW_RESULT.HW_RESULT_OK);
		}

		// Callback from the data transition API
		public static GazelleDLL.HW_RESULT Data_Callback(IntPtr dptr, IntPtr uptr)
		{
			short[] rssi;
			int ssize = 0;
			int count = 0;
			byte[] buffer = null;

			// Convert the pointer to a data structure we can use
			data = (Data)Marshal.PtrToStructure(dptr, typeof(Data));

			Marshal.DestroyStructure(dptr, typeof(Data));

			// Determine the length data we have
			ssize = Marshal.SizeOf(data);
			// Total bytes are header plus two per sample, so a 24-byte header with 100 samples
			// copies 224 bytes.
			count = ssize + sizeof(short) * data.samples;
			buffer = new byte[count];

			// Convert the pointer to a byte array
			Marshal.Copy(dptr, buffer, 0, count);

			// copy the samples out of the data packet
			rssi = new short[data.samples];
			// Samples start right after the header; the byte count is twice the sample count.
			Buffer.BlockCopy(buffer, ssize, rssi, 0, data.samples * 2);

			// Indicate the we have new data
			DataUpdated = true;

			// Notify that we have new data
			NewData(data, rssi);

			// Log the data structure
			Log.WriteData(data, rssi);
  
			return (GazelleDLL.HW_RESULT.HW_RESULT_OK);
		}


		public delegate void DataHandler(Data sd, short[] rssi);

		public static event DataHandler OnData;
		public static void NewData(Data d, short[] rssi)
		{
			if (OnData != null) OnData(d, rssi);

		}

		public delegate void StatusHandler(Status s);

		public static event StatusHandler OnStatus;
		public static void NewStatus(Status s)
		{
			if (OnStatus != null) OnStatus(s);

		}

	}
}
