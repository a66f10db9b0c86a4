/*
 * Reads a configuration file one "TOKEN:value" line at a time and writes the values into the
 * shared Configuration fields and the Gazelle.Receivers array. Tags such as RX2 and CH3 carry no
 * value. They set which receiver and scan channel later lines apply to, and that selection
 * persists across calls, so the caller must feed lines in file order through one parser instance.
 * The return value tells the caller whether a separator was found and whether the end-of-file
 * token was reached.
 */
using System;
using System.Windows.Forms;

namespace Gazelle
{
    public class ConfigurationParser
    {

        /// <summary>
        /// These are state codes for CurrentState. A new parser holds zero, which equals
        /// STATE_NONE, until a BOF token sets STATE_BOF.
        /// </summary>
        private const ushort STATE_NONE = 0;
        private const ushort STATE_BOF = 1;

        /// <summary>
        /// ParseToken returns this sentinel for the EOF token. Because it is negative and not -1,
        /// it cannot be confused with a colon index or with the no-colon result.
        /// </summary>
        public static int EOF = -9999;

        /// <summary>
        /// Holds the selected receiver number, and CH# sets the channel number below. Once set,
        /// each is 1 to 4 and is used as a one-based index. Both stay 0 until the first RX# or CH#
        /// token.
        /// </summary>
        private byte CurrentReceiver; //RX# tag
        private byte CurrentChannel; //CH# tag
        private Boolean ReceiverInstalled;
        private Boolean ChannelInUse;


        private UInt16 CurrentState;


        public ConfigurationParser()
        {

        }

        /// <summary>
        /// takes a string that represents a token, and parses it.
        /// </summary>
        /// <param name="s">token</param>
        /// <returns>index of the ':' separator (the token value starts after it), or EOF at the end-of-file token</returns>
        public int ParseToken(string s)
        {
            int i;
            string Token;
            string Value;

            // Only the first colon splits the line, so values may contain colons: "TIME:12:30:05"
            // gives token TIME and value "12:30:05". Without a colon, IndexOf returns -1, nothing
            // is changed and -1 is returned.
            i = s.IndexOf(":");
            if (i >= 0)
            {
                Token = s.Substring(0, i);
                Value = "";
                // Matching is exact and case-sensitive. Unknown tokens fall through, and only the
                // colon index is returned.
                switch (Token)  //compare token types
                {
                    case "BOF":
                        CurrentState = ConfigurationParser.STATE_BOF;
                        break;
                    case "EOF":
                        i = EOF;
                        break;
                    case "ID":
                        Value = s.Substring(i + 1);
                        // A mismatch only shows a warning. Parsing carries on and later tokens are
                        // still applied.
                        if (!Value.StartsWith("Gazelle"))
                        {
                            MessageBox.Show("This file is not a Gazelle configuration file.");
                        }
                        break;
                    case "NAME":
                        Configuration.Title = s.Substring(i + 1);
                        break;
                    case "DATE":
                        Configuration.Date = s.Substring(i + 1);
                        break;
                    case "TIME":
                        Configuration.Time = s.Substring(i + 1);
                        break;
                    // Receiver and channel tags only select a target for the lines that follow.
                    // Anything after their colon is ignored.
                    case "RX1":
                        CurrentReceiver = 1;
                        break;
                    case "RX2":
                        CurrentReceiver = 2;
                        break;
                    case "RX3":
                        CurrentReceiver = 3;
                        break;
                    case "RX4":
                        CurrentReceiver = 4;
                        break;
                    case "CH1":
                        CurrentChannel = 1;
                        break;
                    case "CH2":
                        CurrentChannel = 2;
                        break;
                    case "CH3":
                        CurrentChannel = 3;
                        break;
                    case "CH4":
                        CurrentChannel = 4;
                        break;
                    case "IN":
                        ReceiverInstalled = true;
                        break;
                    case "NI":
                        ReceiverInstalled = false;
                        break;
                    case "MVS":
                        Value = s.Substring(i + 1);
                        // Receiver numbers above Gazelle.NumberOfReceivers are skipped, so with
                        // two receivers the settings that follow RX3 are dropped. Parse throws on
                        // text that is not a number or is out of range for the target type, such
                        // as "40000" for Int16, and the exception reaches the caller.
                        if (CurrentReceiver <= Gazelle.NumberOfReceivers)
                        {
                            Gazelle.Receivers[CurrentReceiver - 1].MaximumVehicleSpeed = Int16.Parse(Value);
                        }
                        break;
                    case "UNITS":
                        Value = s.Substring(i + 1);
                        if (CurrentReceiver <= Gazelle.NumberOfReceivers)
                        {
                            Gazelle.Receivers[CurrentReceiver - 1].SpeedUnits = byte.Parse(Value);
                        }
                        break;
                    case "IFBW":
                        Value = s.Substring(i + 1);
                        if (CurrentReceiver <= Gazelle.NumberOfReceivers)
                        {
                            Gazelle.Receivers[CurrentReceiver - 1].IfBandwidth = uint.Parse(Value);
                        }
                        break;
                    case "ESR":
                        Value = s.Substring(i + 1);
                        if (CurrentReceiver <= Gazelle.NumberOfReceivers)
                        {
                            Gazelle.Receivers[CurrentReceiver - 1].Sampling_Rate = ushort.Parse(Value);
                        }
                        break;
                    case "ACTIVE":
                        if (CurrentReceiver <= Gazelle.NumberOfReceivers)
                        {
                            // Uses both selections: after RX2 and CH3, this marks
                            // Receivers[1].ScanChannel[2] in use. Any value after the colon is
                            // ignored.
                            Gazelle.Receivers[CurrentReceiver - 1].ScanChannel[CurrentChannel - 1].inuse = true;
                        }
                        break;
                    case "INACTIVE":
                        if (CurrentReceiver <= Gazelle.NumberOfReceivers)
                        {
                            Gazelle.Receivers[CurrentReceiver - 1].ScanChannel[CurrentChannel - 1].inuse = false;
                        }
                        break;
                    case "FREQ":
                        Value = s.Substring(i + 1);
                        if (CurrentReceiver <= Gazelle.NumberOfReceivers)
                        {
                            // Channel settings need a CH# tag earlier in the file, because
                            // CurrentChannel - 1 is the index.
                            Gazelle.Receivers[CurrentReceiver - 1].ScanChannel[CurrentChannel - 1].Hz = ulong.Parse(Value);
                        }
                        break;
                    case "PTYPE":
                        Value = s.Substring(i + 1);
                        if (CurrentReceiver <= Gazelle.NumberOfReceivers)
                        {
                            Gazelle.Receivers[CurrentReceiver - 1].ScanChannel[CurrentChannel - 1].ProcessType = byte.Parse(Value);
                        }
                        break;
                    case "RATE":
                        Value = s.Substring(i + 1);
                        if (CurrentReceiver <= Gazelle.NumberOfReceivers)
                        {
                            Gazelle.Receivers[CurrentReceiver - 1].ScanChannel[CurrentChannel - 1].Rate =
                                Int16.Parse(Value);
                        }
                        break;
                    case "MIND":
                        Value = s.Substring(i + 1);
                        if (CurrentReceiver <= Gazelle.NumberOfReceivers)
                        {
                            Gazelle.Receivers[CurrentReceiver - 1].ScanChannel[CurrentChannel - 1].d_min =
                                uint.Parse(Value);
                        }
                        break;
                    case "SAMPLES":
                        Value = s.Substring(i + 1);
                        if (CurrentReceiver <= Gazelle.NumberOfReceivers)
                        {
                            Gazelle.Receivers[CurrentReceiver - 1].ScanChannel[CurrentChannel - 1].Samples =
                                Int16.Parse(Value);
                        }
                        break;
                    case "LAMBDAX100":
                        Value = s.Substring(i + 1);
                        if (CurrentReceiver <= Gazelle.NumberOfReceivers)
                        {
                            Gazelle.Receivers[CurrentReceiver - 1].ScanChannel[CurrentChannel - 1].LambdaX100
                                = Int16.Parse(Value);
                        }
                        break;
                }
            }

            // Returns the colon index, -1 when there is no colon, or EOF.
            return i;

        }

    }
}
