/*
 * Persists settings as named values under an EVRAFEN_Gazelle subkey of the current user's registry
 * hive, with Save writing and Restore reading. Each Write or Read overload opens the key into a
 * static field, passes one value through the matching Value overload and closes the key again.
 * Value calls therefore rely on a successful Open having set that field first. Save creates the
 * key when it is missing, while Restore opens it read-only and falls back to the caller's default
 * when the key or the value is absent. Booleans are stored as 1 or 0.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Gazelle
{
	internal static class Save
	{
		/// <summary>
		/// Shared key handle filled by Open and used by every Value overload and Close, so a Value
		/// call needs a preceding successful Open.
		/// </summary>
		private static RegistryKey rk;

		/// <summary>
		/// Open for writes.
		/// </summary>
		public static short Open()
		{
			// Opened writable so the SetValue calls in the Value overloads can succeed.
			rk = Registry.CurrentUser.OpenSubKey("EVRAFEN_Gazelle", true);

			if (rk == null)
			{
				// Reached only when the subkey does not exist yet, so the first save creates it.
				rk = Registry.CurrentUser.CreateSubKey("EVRAFEN_Gazelle");
				if (rk == null)
				{
					// A -1 result makes every Write overload skip the write and return -1 itself.
					return -1;
				}
			}
			return 0;
		}

		/// <summary>
		/// Close the reg file
		/// </summary>
		public static void Close()
		{
			rk.Close();
		}

		public static short Value(string name, short value)
		{
			// Without a kind argument, SetValue stores a value that is not an int as its ToString
			// text, so this short is saved as a string that Restore's Convert.ToInt16 parses back.
			rk.SetValue(name, value);

            return 0;
		}

		public static short Value(string name, ushort value)
		{

			// Stored as text for the same reason as the short overload, and read back through
			// Convert.ToUInt16.
			rk.SetValue(name, value);

            return 0;
		}

		public static short Value(string name, uint value)
		{
			rk.SetValue(name, value);

            return 0;
		}

        public static short Value(string name, int value)
        {

            // Saved as a 64-bit QWord, so reading returns a long, which Restore's Convert.ToInt32
            // narrows back for values in int range.
            rk.SetValue(name, value, RegistryValueKind.QWord);

            return 0;
        }

        public static short Value(string name, string value)
        {

            rk.SetValue(name, value);

            return 0;
        }

        public static short Value(string name, bool value)
        {
            if (value)
            {
                // The int 1 or 0 is stored as a DWord, the form Restore's bool overload casts back
                // with (int).
                rk.SetValue(name, 1);
            }
            else
            {
                rk.SetValue(name, 0);
            }
            return 0;
        }


        public static short Write(string name, short value)
        {
            // Opening and closing around each single value keeps the key from staying open between
            // calls.
            if (Open() == 0)
            {
                Value(name, value);
                Close();

                return 0;
            }
            else
            {
                return -1;
            }

        }

		public static short Write(string name, ushort value)
		{
            if (Open() == 0)
            {
                Value(name, value);
                Close();

                return 0;
            }
            else
            {
                return -1;
            }

        }

        public static short Write(string name, uint value)
        {
            if (Open() == 0)
            {
                Value(name, value);
                Close();

                return 0;
            }
            else
            {
                return -1;
            }
        }

        public static short Write(string name, int value)
        {
            if (Open() == 0)
            {
                Value(name, value);
                Close();

                return 0;
            }
            else
            {
                return -1;
            }
        }

        public static short Write(string name, string value)
        {

            if (Open() == 0)
            {
                Value(name, value);
                Close();

                return 0;
            }
            else
            {
                return -1;
            }

        }

        public static short Write(string name, bool value)
        {

            if (Open() == 0)
            {
                Value(name, value);
                Close();

                return 0;
            }
            else
            {
                return -1;
            }

        }

    }


    internal static class Restore
    {
        private static RegistryKey rk;
        private static object s;

        /// <summary>
        /// Open for reads.
        /// </summary>
        public static short Open()
        {
            // Read-only access. A missing subkey is not created here, and the -1 result makes each
            // Read overload return its default.
            rk = Registry.CurrentUser.OpenSubKey("EVRAFEN_Gazelle", false);

            if (rk == null)
            {
                return (-1);
            }
            return 0;
        }

        /// <summary>
        /// Close the reg file
        /// </summary>
        public static void Close()
        {
            // The null check lets Close run safely even when Open found no key.
            if (rk != null) rk.Close();
        }

        public static short Value(string name, short def)
        {
            if (rk != null)
            {
                // GetValue returns def when the name is absent, so Convert sees either the stored
                // text or the default.
                s = rk.GetValue(name, def);

                return ( Convert.ToInt16(s));
            }
            return def;
        }

        public static ushort Value(string name, ushort def)
        {
            if (rk != null)
            {
                s = rk.GetValue(name, def);

                return (Convert.ToUInt16(s));
            }
            return def;
        }

        public static uint Value(string name, uint def)
        {
            if (rk != null)
            {
                s = rk.GetValue(name, def);

                return (Convert.ToUInt32(s));
            }
            return def;
        }

        public static int Value(string name, int def)
        {
            if (rk != null)
            {
                s = rk.GetValue(name, def);

                return (Convert.ToInt32(s));
            }
            return def;
        }

        public static string Value(string name, string value)
        {
            if (rk != null)
            {
                // Returns the default when the name is absent. Otherwise it casts the stored
                // object to string.
                return (string)(rk.GetValue(name, value));
            }
            else
            {
                return value;
            }

        }

        public static bool Value(string name, bool value)
        {
            if (rk != null)
            {
                int i;
                // The default is turned into 1 or 0 so GetValue can hand back an int when the name
                // is missing, e.g. default true with no stored value gives 1 and returns true.
                if (value)
                {
                    i = 1;
                }
                else
                {
                    i = 0;
                }
                // The cast expects the DWord written by Save's bool overload, where any nonzero
                // value means true.
                int b = (int)rk.GetValue(name, i);

                if (b != 0)
                {
                    return true;
                }
                return false;
            }
            return value;
        }


        public static short Read(string name, short value)
        {
            short ret = value;

            // When the key cannot be opened, the default passed in is returned unchanged.
            if (Open() == 0)
            {
                ret = Value(name, value);
                Close();
            }
            return ret;
        }

        public static ushort Read(string name, ushort value)
        {
            ushort ret = value;

            if (Open() == 0)
            {
                ret = Value(name, value);
                Close();
            }
            return ret;

        }

        public static uint Read(string name, uint value)
        {
            uint ret = value;

            if (Open() == 0)
            {
                ret = Value(name, value);
                Close();
            }
            return ret;

        }

        public static int Read(string name, int value)
        {
            int ret = value;

            if (Open() == 0)
            {
                ret = Value(name, value);
                Close();
            }
            return ret;

        }

        public static string Read(string name, string value)
        {
            string s = value;

            if (Open() == 0)
            {
                s = Value(name, value);
                Close();
            }
            return s;

        }

        public static bool Read(string name, bool value)
        {
            bool b = value;

            if (Open() == 0)
            {
                b = Value(name, value);
                Close();
            }
            return b;

        }

    }
}
