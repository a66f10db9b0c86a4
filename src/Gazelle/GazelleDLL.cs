/*
 * Wraps the native gz.dll receiver library. Private P/Invoke declarations are exposed through
 * public static methods that mostly forward their arguments and return the native HW_RESULT
 * unchanged. A caller lists devices with GetUSBDeviceList, opens one by its usb_id to get an
 * IntPtr handle, passes that handle to the device calls, and releases it with CloseDevice. Only
 * GetUSBDeviceList, GetFirmwareVersion and GetSerialNumber do their own decoding, turning native
 * byte buffers into managed values.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Gazelle
{
	public class GazelleDLL
	{
    //Flags for FT_ListDevices
    public const uint FT_LIST_NUMBER_ONLY = 0x80000000;
    public const uint FT_LIST_BY_INDEX = 0x40000000;
    public const uint FT_LIST_ALL = 0x20000000;

    //Flags for FT_OpenBy
    public const uint FT_OPEN_BY_SERIAL_NUMBER = 0x00000001;
    public const uint FT_OPEN_BY_DESCRIPTION = 0x00000002;

    //Word Lengths
    public const byte FT_BITS_8 = 8;
    public const byte FT_BITS_7 = 7;

    //Stop Bits
    public const byte FT_STOP_BITS_1 = 0;
    public const byte FT_STOP_BITS_2 = 2;

    //Parity
    public const byte FT_PARITY_NONE = 0;
    public const byte FT_PARITY_ODD = 1;
    public const byte FT_PARITY_EVEN = 2;
    public const byte FT_PARITY_MARK = 3;
    public const byte FT_PARITY_SPACE = 4;

    //Flow Control
    public const UInt16 FT_FLOW_NONE = 0x0000;
    public const UInt16 FT_FLOW_RTS_CTS = 0x0100;
    public const UInt16 FT_FLOW_DTR_DSR = 0x0200;
    public const UInt16 FT_FLOW_XON_XOFF = 0x0400;

    //Events
    public const uint FT_EVENT_RXCHAR = 0x00000001;
    public const uint FT_EVENT_MODEM_STATUS = 0x00000002;
 
    /// <summary>
    /// Managed form of one device record. It is filled field by field from the raw buffer rather
    /// than marshaled as a struct, so its layout need not match the native one.
    /// </summary>
    public struct DeviceList {
      public uint usb_id;
      public uint flags;
      public string description;
    }

    /// <summary>
    /// Byte size of one native device record as GetUSBDeviceList decodes it: a 4-byte usb_id, 4
    /// bytes of flags and a 64-byte description, 4 + 4 + 64 = 72. Changing it shifts every record
    /// offset.
    /// </summary>
    public const int DEVICE_LIST_SIZE = 72;

    /// <summary>
    /// Members take implicit values in order from 0, so OK is 0 and SETTING_NOT_PERMITTED is 5.
    /// Native return codes map by position, so inserting or reordering members changes what each
    /// code means.
    /// </summary>
    public enum HW_RESULT {
        HW_RESULT_OK = 0,                   /* Status OK */
        HW_RESULT_INVALID_DEVICE,           /* Device not recognized */
        HW_RESULT_BATTERY_TOO_LOW,	        /* Battery voltage is too low for operation */
        HW_RESULT_DEVICE_NOT_RESPONDING,    /* No response from the device */
        HW_RESULT_INVALID_PARAMETER,        /* One of provided arguments is invalid */
        HW_RESULT_SETTING_NOT_PERMITTED     /* Setting is not permitted, e.g. sampling rate while acquisition is running */
    }

    /// <summary>
    /// Also numbered implicitly, from 0 to 17; the blank line inside does not affect the numbering.
    /// FT_ListDevices returns this type.
    /// </summary>
    public enum FT_STATUS
    {
      FT_OK = 0,
      FT_INVALID_HANDLE,
      FT_DEVICE_NOT_FOUND,
      FT_DEVICE_NOT_OPENED,
      FT_IO_ERROR,
      FT_INSUFFICIENT_RESOURCES,
      FT_INVALID_PARAMETER,
      FT_INVALID_BAUD_RATE,

      FT_DEVICE_NOT_OPENED_FOR_ERASE,
      FT_DEVICE_NOT_OPENED_FOR_WRITE,
      FT_FAILED_TO_WRITE_DEVICE,
      FT_EEPROM_READ_FAILED,
      FT_EEPROM_WRITE_FAILED,
      FT_EEPROM_ERASE_FAILED,
      FT_EEPROM_NOT_PRESENT,
      FT_EEPROM_NOT_PROGRAMMED,
      FT_INVALID_ARGS,
      FT_OTHER_ERROR
    }




    /// <summary>
    /// The native library calls these delegates with the C calling convention. While a delegate is
    /// registered, the caller must keep it referenced, because the garbage collector does not track
    /// the native copy of the function pointer.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate HW_RESULT Status_Callback(IntPtr sptr, IntPtr uptr); //Status callback function
     
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate HW_RESULT Data_Callback(IntPtr dptr, IntPtr uptr); //Data callback function

    //Function imports from gz.dll
    [DllImport("gz.dll")]
    extern static HW_RESULT HW_GetUSBDeviceList([In, Out]Byte[] deviceList, out uint nElements, out uint nDevices);

    [DllImport("gz.dll")]
    extern static IntPtr HW_OpenUSBDevice(int usb_id);

    [DllImport("gz.dll")]
    extern static void HW_CloseDevice(IntPtr hDevice);

    [DllImport("gz.dll")]
    extern static HW_RESULT HW_GetFirmwareVersion(IntPtr hDevice, out uint nChars, [In, Out]Byte[] version, uint buffer_length);

    [DllImport("gz.dll")]
    extern static HW_RESULT HW_GetSerialNumber(IntPtr hDevice, out uint nChars, [In, Out]Byte[] serial_number, uint buffer_length);

    [DllImport("gz.dll")]
    extern static HW_RESULT HW_GetReceiverInfo(IntPtr hDevice, [In, Out]Byte[] data, out Byte nReceivers);

    [DllImport("gz.dll")]
    extern static HW_RESULT HW_GetBandInfo(IntPtr hDevice, int rx, [In, Out]Byte[] data, out Byte nBands);

    [DllImport("gz.dll")]
    extern static HW_RESULT HW_AddChannel(IntPtr hDevice, Byte rx, Byte ptype, UInt64 hz, uint dmin, out Byte index);

    [DllImport("gz.dll")]
    extern static HW_RESULT HW_RemoveChannel(IntPtr hDevice, Byte rx, Byte ch_idx);

    [DllImport("gz.dll")]
    extern static HW_RESULT HW_ListChannels(IntPtr hDevice, [In, Out]Byte[] data, Byte rx, out Byte nChannels);

    [DllImport("gz.dll")]
    extern static HW_RESULT HW_GetPowerStatus(IntPtr hDevice, [In, Out]Byte[] data);

    [DllImport("gz.dll")]
    extern static HW_RESULT HW_SetSamplingRate(IntPtr hDevice, Byte rx, UInt16 rate);

    [DllImport("gz.dll")]
    extern static HW_RESULT HW_StartData(IntPtr hDevice);

    [DllImport("gz.dll")]
    extern static HW_RESULT HW_StopData(IntPtr hDevice);

    [DllImport("gz.dll")]
    extern static HW_RESULT HW_GetSamplingRate(IntPtr hDevice, Byte rx, out UInt16 rate);

    [DllImport("gz.dll")]
    extern static HW_RESULT HW_SetIFBandwidth(IntPtr hDevice, Byte rx, uint ifbw);

    [DllImport("gz.dll")]
    extern static HW_RESULT HW_GetIFBandwidth(IntPtr hDevice, Byte rx, out uint ifbw);

    [DllImport("gz.dll")]
    extern static HW_RESULT HW_RegisterStatusCallback(IntPtr hDevice, Status_Callback callback, [In, Out]Byte[] UserArg);

    [DllImport("gz.dll")]
    extern static HW_RESULT HW_RegisterDataCallback(IntPtr hDevice, Data_Callback callback, [In, Out]Byte[] UserArg);







    public static HW_RESULT GetUSBDeviceList(out DeviceList[] deviceList, out uint nDevices)
    {
      HW_RESULT hw_result = 0x00;
      UInt32 nElements = 0x00;
      nDevices = 0x00;
      byte[] data;
      ASCIIEncoding aEncoding = new ASCIIEncoding();
      int offset;

      // The first call passes a null buffer only to learn the device count; its result code is
      // overwritten by the second call's.
      hw_result = HW_GetUSBDeviceList(null, out nElements, out nDevices); //get the number of attached devices

      // The buffer holds whole records, so 2 devices give 144 bytes. With 0 devices, both the
      // buffer and the returned list are empty.
      data = new byte[DEVICE_LIST_SIZE * nDevices];
      hw_result = HW_GetUSBDeviceList(data, out nElements, out nDevices); //get the devices in the form of a pointer to a struct

      //convert to a managed struct
      deviceList = new DeviceList[nDevices];
      // Record i starts at 72 * i, with usb_id at +0, flags at +4 and the description at +8.
      // BitConverter reads the integers in the host's byte order.
      for (int i = 0; i < nDevices; i++)
      {
        offset = DEVICE_LIST_SIZE * i;
        deviceList[i] = new DeviceList();
        deviceList[i].usb_id = BitConverter.ToUInt32(data, 0 + offset);
        deviceList[i].flags = BitConverter.ToUInt32(data, 4 + offset);
        // All 64 description bytes are decoded, so any padding after the text stays in the string.
        // ASCIIEncoding turns bytes above 127 into '?'.
        deviceList[i].description = aEncoding.GetString(data, 8 + offset, 64);
      }
      return hw_result;
    }

    /// <summary>
    /// Returns the native handle that the hDevice parameters of the other wrappers expect;
    /// CloseDevice releases it.
    /// </summary>
    public static IntPtr OpenUSBDevice(int usb_id)
    {
      return HW_OpenUSBDevice(usb_id);
    }

    public static void CloseDevice(IntPtr hDevice)
    {
      HW_CloseDevice(hDevice);
    }

    public static string GetFirmwareVersion(IntPtr hDevice)
    {
      // The native call fills up to 128 bytes and reports the character count in nChars. Only
      // those nChars bytes are decoded, so nChars 5 gives a 5-character string. The HW_RESULT is
      // not checked.
      byte[] version = new byte[128];
      UInt32 nChars = 0x00;


      HW_GetFirmwareVersion(hDevice, out nChars, version, 128);
      ASCIIEncoding aEncoding = new ASCIIEncoding();
      return aEncoding.GetString(version, 0, (int)nChars);
    }

    public static string GetSerialNumber(IntPtr hDevice)
    {
      // Follows the GetFirmwareVersion pattern: a 128-byte buffer, of which only nChars bytes are
      // decoded, and an unchecked result.
      byte[] serial_number = new byte[128];
      UInt32 nChars = 0x00;

      HW_GetSerialNumber(hDevice, out nChars, serial_number, 128);
      ASCIIEncoding aEncoding = new ASCIIEncoding();
      return aEncoding.GetString(serial_number, 0, (int)nChars);
    }

    /// <summary>
    /// The native side writes into the caller's array, which is passed [In, Out] with no length.
    /// The array must therefore already be large enough for what the device reports.
    /// </summary>
    public static HW_RESULT GetReceiverInfo(IntPtr hDevice, ref byte[] buffer, out byte nReceivers)
    {
      HW_RESULT hr;
      hr = HW_GetReceiverInfo(hDevice, buffer, out nReceivers);
      return hr;
    }

    public static HW_RESULT GetBandInfo(IntPtr hDevice, int rx, ref byte[] buffer, out byte nBands)
    {
      HW_RESULT hr;
      hr = HW_GetBandInfo(hDevice, rx, buffer, out nBands);
      return hr;
    }

    /// <summary>
    /// The index that comes back is a byte, the same type RemoveChannel takes as ch_idx.
    /// </summary>
    public static HW_RESULT AddChannel(IntPtr hDevice, byte rx, byte ptype, UInt64 hz, uint dmin, out byte index)
    {
      HW_RESULT hr;
      hr = HW_AddChannel(hDevice, rx, ptype, hz, dmin, out index);
      return hr;
    }

    public static HW_RESULT RemoveChannel(IntPtr hDevice, byte rx, byte ch_idx)
    {
      HW_RESULT hr;
      hr = HW_RemoveChannel(hDevice, rx, ch_idx);
      return hr;
    }

    public static HW_RESULT GetChannelList(IntPtr hDevice, ref byte[] buffer, byte rx, out byte nChannels)
    {
      HW_RESULT hr;
      hr = HW_ListChannels(hDevice, buffer, rx, out nChannels);
      return hr;
    }

    public static HW_RESULT GetPowerStatus(IntPtr hDevice, ref byte[] buffer)
    {
        HW_RESULT hr;
        hr = HW_GetPowerStatus(hDevice, buffer);
        return hr;
    }

    public static HW_RESULT SetSamplingRate(IntPtr hDevice, byte rx, UInt16 rate)
    {
        HW_RESULT hr;
        hr = HW_SetSamplingRate(hDevice, rx, rate);
        return hr;
    }

    /// <summary>
    /// Start and Stop act on the whole device handle; unlike the rate and bandwidth calls, neither
    /// takes a receiver index.
    /// </summary>
    public static HW_RESULT Start(IntPtr hDevice)
    {
        HW_RESULT hr;
        hr = HW_StartData(hDevice);
        return hr;
    }

    public static HW_RESULT Stop(IntPtr hDevice)
    {
        HW_RESULT hr;
        hr = HW_StopData(hDevice);
        return hr;
    }

    public static HW_RESULT GetSamplingRate(IntPtr hDevice, byte rx, out UInt16 rate)
    {
        HW_RESULT hr;
        hr = HW_GetSamplingRate(hDevice, rx, out rate);
        return hr;
    }

    public static HW_RESULT SetIFBandwidth(IntPtr hDevice, byte rx, uint ifbw)
    {
        HW_RESULT hr;
        hr = HW_SetIFBandwidth(hDevice, rx, ifbw);
        return hr;
    }

    public static HW_RESULT GetIFBandwidth(IntPtr hDevice, byte rx, out uint ifbw)
    {
        HW_RESULT hr;
        hr = HW_GetIFBandwidth(hDevice, rx, out ifbw);
        return hr;
    }

    public static HW_RESULT RegisterStatusCallback(IntPtr hDevice, Status_Callback callback, [In, Out]Byte[] UserArg)
    {
        HW_RESULT hr;
        hr = HW_RegisterStatusCallback(hDevice, callback, UserArg);
        return hr;
    }

    public static HW_RESULT RegisterDataCallback(IntPtr hDevice, Data_Callback callback, [In, Out]Byte[] UserArg)
    {
        HW_RESULT hr;
        hr = HW_RegisterDataCallback(hDevice, callback, UserArg);
        return hr;
    }   
		
		public class DeviceInfo 
		{
			public UInt32 Type;
			public UInt32 ID;
			public string SerialNumber;
			public string Description;
		}

		public class DeviceListInfoNode	
		{
			public UInt32 Flags;
			public UInt32 Type;
			public UInt32 ID;
			public UInt32 LocId;
			public string SerialNumber;
			public string Description;
			public IntPtr handle;
		}	
    #region Helper Functions
    /// <summary>
    /// Bound by explicit EntryPoint to the FT_ListDevices export of gz.dll; the flags argument
    /// selects how ptr is interpreted.
    /// </summary>
    [DllImport("gz.dll", EntryPoint = "FT_ListDevices")]
    extern static FT_STATUS FT_ListDevices(out UInt32 nDevices, IntPtr ptr, UInt32 flags);

    /// <summary>
    /// new IntPtr() is a zero pointer. With FT_LIST_NUMBER_ONLY, the count is returned through
    /// nDevices.
    /// </summary>
    public static FT_STATUS ListNumberDevices(out UInt32 nDevices)
    {
      FT_STATUS stat;
      IntPtr ptr = new IntPtr();
      stat = FT_ListDevices(out nDevices, ptr, GazelleDLL.FT_LIST_NUMBER_ONLY);
      return stat;
    }

    #endregion

 	}
}
