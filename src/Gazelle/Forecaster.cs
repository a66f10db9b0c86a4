/*
 * Builds fixed-size binary records (ID, serial number, GPS, RF range, single frequency, RSSI
 * data), each returned through an out byte array. Except the ID record, each starts with a
 * two-byte length field written by Toolbox.ToBytes, then a type byte and payload. Each ends with a
 * one-byte XOR of everything before it. Skipped fields stay zero because every buffer is cleared
 * first. In every record the length field equals the buffer size minus two, so it counts the bytes
 * that follow it.
 */
using System;
using System.Text;
using Gazelle;
using Evrafen;

namespace Gazelle
{
    public static class Forecaster
    {
        //0x8000	42	56	53	43	4F	59	4F	54	45	31	31	31	31	C9
        public static void MakeIdRecord(out byte[] IdBuffer)
        {
            short offset = 0;
            IdBuffer = new byte[23];
            Array.Clear(IdBuffer, 0, IdBuffer.Length);
            // The first six bytes stay zero; the length field and the 15 fixed bytes after it fill
            // the remaining 17 bytes exactly. This record's last byte is a constant, not a
            // computed checksum.
            offset = 6;
            Toolbox.ToBytes((Int16)0x0f, ref IdBuffer, offset); offset += 2;
            IdBuffer[offset++] = 0x80;
            IdBuffer[offset++] = 0x42;
            IdBuffer[offset++] = 0x56;
            IdBuffer[offset++] = 0x53;
            IdBuffer[offset++] = 0x43;
            IdBuffer[offset++] = 0x4f;
            IdBuffer[offset++] = 0x59;
            IdBuffer[offset++] = 0x4f;
            IdBuffer[offset++] = 0x54;
            IdBuffer[offset++] = 0x45;
            IdBuffer[offset++] = 0x31;
            IdBuffer[offset++] = 0x31;
            IdBuffer[offset++] = 0x31;
            IdBuffer[offset++] = 0x31;
            IdBuffer[offset++] = 0xc9;
        }

        public static void MakeSnRecord(string sn, out byte[] SnBuffer)
        {
            short offset = 0;
            SnBuffer = new byte[16];
            Array.Clear(SnBuffer, 0, SnBuffer.Length);
            Toolbox.ToBytes((Int16)0x0e, ref SnBuffer, offset); offset += 2;
            SnBuffer[offset++] = 0x81;
            // Takes exactly the first six characters of sn, so a string shorter than six
            // characters makes GetBytes throw ArgumentOutOfRangeException.
            System.Text.Encoding.UTF8.GetBytes(sn, 0, 6, SnBuffer, offset); offset += 6;
            offset += 6; // skip year

            // XOR over bytes 0 to 14, written at index 15, so XOR-ing the whole 16-byte record
            // gives zero; the same scheme ends every record below.
            byte chksum = 0;
            for (short i = 0; i < offset; i++)
                chksum ^= SnBuffer[i];
            SnBuffer[offset++] = chksum;
        }
        // 9A 00 40 40 48 61(start) 0A 01 00 00 1D 28 13 42 63 8B 51 9D 7E BC 7C 94
        //42 63 8B 51 9D 7E BC 7C 00 A0 01 F0 00 4B 00 7F 6F D3 03 FF FF FF FF FF FF
        //FF FF FF FF FF FF FF FF FF FF FF FF 03 00 00 00 00 00 00 00 00 1F 00 01 00
        //00 00 00 00 00 00 00 52 54 03 00 33 00 02 00 00 06 00 00 07 00 03 00 02 00
        //00 11 71 1D 52 54 00 00 00 00 41 3A 2D 32 2E 34 7B 31 5D 53 50 57
        public static void MakeGpsRecord(GpsProcessor gp, out byte[] GpsBuffer)
        {
            short offset = 0;
            GpsBuffer = new byte[156];
            Array.Clear(GpsBuffer, 0, GpsBuffer.Length);
            Toolbox.ToBytes((Int16)0x9a, ref GpsBuffer, offset); offset += 2;
            GpsBuffer[offset++] = 0x00;
            GpsBuffer[offset++] = 0x40;
            GpsBuffer[offset++] = 0x40;
            GpsBuffer[offset++] = 0x48;
            GpsBuffer[offset++] = 0x61;
            GpsBuffer[offset++] = (byte)gp.Start.Month;
            GpsBuffer[offset++] = (byte)gp.Start.Day;
            // The year goes through Toolbox.FlipShort before being written, unlike the single-byte
            // month, day and time fields.
            Toolbox.ToBytes(Toolbox.FlipShort((Int16)gp.Start.Year), ref GpsBuffer, offset);offset += 2;
            GpsBuffer[offset++] = (byte)gp.Start.Hour;
            GpsBuffer[offset++] = (byte)gp.Start.Minute;
            GpsBuffer[offset++] = (byte)gp.Start.Second;
            offset += 4; // skip 100th;
            //start
	        Toolbox.ToBytes(Toolbox.FlipInt32((Int32)(gp.Start.Latitude*3600000)), ref GpsBuffer, offset); offset += 4;
            Toolbox.ToBytes(Toolbox.FlipInt32((Int32)(gp.Start.Longitude * 3600000)), ref GpsBuffer, offset); offset += 4;
            offset += 4; //sat does not use height
            offset += 4; //vel does not use height
	        //end
            Toolbox.ToBytes(Toolbox.FlipInt32((Int32)(gp.Stop.Latitude * 3600000)), ref GpsBuffer, offset); offset += 4;
            Toolbox.ToBytes(Toolbox.FlipInt32((Int32)(gp.Stop.Longitude * 3600000)), ref GpsBuffer, offset); offset += 4;
            offset += 4; //sat does not use height
            offset += 4; //vel does not use height
	        //satelite
	        offset += 2;  //max_x_dm
	        offset += 2;  //max_y_dm
	        offset += 2;  //avg_x_dm
	        offset += 2;  //avg_y_dm
	        offset += 1; // number_of_satelites
	        offset += 1; // Fix_type; ';
            offset += 72; // sat_mask;

            // Lock3D wins when both flags are set; with neither set, the byte at index 132 keeps
            // its cleared value of zero.
            if (gp.Start.Lock3D)
                GpsBuffer[offset] = 0xe0; //bBit7FixValid  bBit6Single2d bBit5:1_3dFormat;
            else if (gp.Start.Lock2D)
                GpsBuffer[offset] =  0xc0;
            offset++;

            GpsBuffer[offset++] = 0x0; //bGps_status; 0X25
            //velocity
            offset += 8; // ECEF
            // altitude number_of_leapsecond;
            offset++;
            // Hearbeat pps_count[5];
            offset += 9;
            // maxFailTimeStamp
            // Pll status
            offset++;

            // Here offset is 153, so the checksum lands at index 153 and the last two of the 156
            // bytes remain zero.
            byte chksum = 0;
            for (short i = 0; i < offset; i++)
                chksum ^= GpsBuffer[i];
             GpsBuffer[offset++] = chksum;

        }

        public static void MakeRfInfoRecord(Receiver rx, out byte[] RfBuffer)
        {
            short offset = 0; 
            RfBuffer = new byte[17];
            Array.Clear(RfBuffer, 0, RfBuffer.Length);
            Toolbox.ToBytes((Int16)0x0f, ref RfBuffer, offset); offset += 2;
            RfBuffer[offset++] = 1;
            RfBuffer[offset++] = 1; 
            // The range is the lowest LowHz and highest HighHz across all bands, in kHz. A
            // receiver with no bands writes 0 for both.
            uint min = GetMinKHz(rx);
            Toolbox.ToBytes(min, ref RfBuffer, offset); offset += 4;
            uint max = GetMaxKHz(rx);
            Toolbox.ToBytes(max, ref RfBuffer, offset); offset += 4;
            ushort span = 256;
            Toolbox.ToBytes(span, ref RfBuffer, offset); offset += 2;
            // Two reserved bytes stay zero, putting the checksum at index 16, the last byte.
            offset += 2;
            byte chksum = 0;
            for (short i = 0; i < offset; i++)
                chksum ^= RfBuffer[i];
            RfBuffer[offset++] = chksum;
        }

        /// <summary>
        /// Scans only the first NumberOfBands entries of Bands, starting from entry 0. Integer
        /// division truncates, so 88,500,999 Hz gives 88,500 kHz. The final uint cast keeps only
        /// the low 32 bits of a larger quotient.
        /// </summary>
        private static uint GetMinKHz(Receiver rx)
        {
            if (rx.NumberOfBands == 0)
                return 0;
            UInt64 min = rx.Bands[0].LowHz;
            for(byte i = 1; i < rx.NumberOfBands; i++)
                if (rx.Bands[i].LowHz < min)
                    min = rx.Bands[i].LowHz;
            return (uint)(min/1000);
        }

        /// <summary>
        /// Mirrors GetMinKHz but tracks the largest HighHz, with the same zero result for no bands
        /// and the same truncating division.
        /// </summary>
        private static uint GetMaxKHz(Receiver rx)
        {
            if (rx.NumberOfBands == 0)
                return 0;
            UInt64 max = rx.Bands[0].HighHz;
            for (byte i = 1; i < rx.NumberOfBands; i++)
                if (rx.Bands[i].HighHz > max)
                    max = rx.Bands[i].HighHz;
            return (uint)(max/1000);
        }

        public static void MakeSingleInfoRecord(double mhz, out byte[] SiBuffer)
        {
            short offset = 0;
            SiBuffer = new byte[12];
            Array.Clear(SiBuffer, 0, SiBuffer.Length);
            Toolbox.ToBytes((Int16)0x0a, ref SiBuffer, offset); offset += 2;
            SiBuffer[offset++] = 0x05;
            // MHz is converted to kHz and truncated by the uint cast, so 100.5 becomes 100,500.
            uint freq = (uint)(mhz * 1000.0);
            Toolbox.ToBytes(freq, ref SiBuffer, offset); offset += 4;
            // Four bytes after the frequency stay zero; the checksum then sits at index 11.
            offset += 4;
            byte chksum = 0;
            for (short i = 0; i < offset; i++)
                chksum ^= SiBuffer[i];
            SiBuffer[offset++] = chksum;

        }

        public static void MakeSingleDataRecord(Int16 index, Int16 len, DataProcessor data, out byte[] SdBuffer)
        {
            short offset = 0;
            // The buffer has len + 4 bytes: the length field, the type byte, len RSSI bytes and
            // the checksum. With index 20 and len 10, it is 14 bytes long, holds 12 in its length
            // field, copies Rssi[20] through Rssi[29] and puts the checksum at index 13.
            SdBuffer = new byte[len+4];
            Array.Clear(SdBuffer, 0, SdBuffer.Length);
            Toolbox.ToBytes((Int16)(len+2), ref SdBuffer, offset); offset += 2;
            SdBuffer[offset++] = 0x02;
            Int16 i;
            // Rssi must hold at least index + len entries. Each value is cast to a single byte.
            for (i = index; i < (index + len); i++)
                SdBuffer[offset++] = (byte)data.Rssi[i];
            byte chksum = 0;
            for (i = 0; i < offset; i++)
                chksum ^= SdBuffer[i];
            SdBuffer[offset++] = chksum;
        }
    }
}
