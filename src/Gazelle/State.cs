/*
 * Keeps one global status byte whose bits are set and cleared one flag at a time.
 */
namespace Gazelle
{
	public static class State
	{
		public static byte System = 0xE0;

		public const byte STATE_SYSTEM_READY = 0xFF;
		public const byte STATE_DEVICE_CONNECTED = 0x01;
		public const byte STATE_RECEIVERS_AVAILABLE = 0x02;
		public const byte STATE_GPS_LOCKED = 0x04;
		public const byte STATE_CONFIG_LOADED = 0x08;
		public const byte STATE_LOG_LOADED = 0x10;

		public static void SetSystemFlag(byte flag)
		{
			 System |= flag;
		}

		public static void ClearSystemFlag(byte flag)
		{
			// ~ yields an int, so the mask is cast back to byte before clearing the bit.
			System &= (byte)~flag;
		}

		public static void RestoreState()
		{
		}
	}
}
