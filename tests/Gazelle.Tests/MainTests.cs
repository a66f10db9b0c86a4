/*
 * xUnit tests that drive the Main form and the ChannelEditor by finding their controls by name
 * through TestData. Each test checks both the text shown on screen and the static values behind it
 * in Gazelle.Receivers, State and Configuration. These statics outlive each form, so a test sets
 * or clears the values it depends on before asserting. The tests cover startup device information,
 * the GPS status callback, per-receiver settings, channel editing with its effective sampling
 * rate, and saving and reloading a configuration, including after a restart.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Gazelle.Tests
{
    public class MainTests
    {
        /// <summary>
        /// Returns whether any bit of the given mask is set in the static State.System byte; a bit
        /// seen here may have been left set by an earlier test.
        /// </summary>
        private static bool Flag(byte flag)
        {
            return (State.System & flag) != 0;
        }

        [Fact]
        public void StartUpShowsFirmwareSerialAndReceiversWithTheirBands()
        {
            using (Main main = TestData.OpenMain())
            {
                Assert.True(Flag(State.STATE_DEVICE_CONNECTED) && Flag(State.STATE_RECEIVERS_AVAILABLE));
                Assert.Equal("Firmware Version : GZ-SIM 1.04", TestData.Find<Label>(main, "lFirmware").Text);
                Assert.Equal("Serial Number : GZ104217", TestData.Find<Label>(main, "lSerial").Text);
                Assert.Equal("Power : Battery , Battery Level 100 %", TestData.Find<Label>(main, "lPower").Text);
                ListBox receivers = TestData.Find<ListBox>(main, "lbReceivers");
                // Each line gives the 1-based receiver number, then the slot starting at 0, the
                // serial, the band limits and the tuning step.
                Assert.Equal("Rx 1 : Slot 0 : SN RXV10001 : 136 - 174   Step: 12.5 kHz", receivers.Items[0]);
                Assert.Equal("Rx 2 : Slot 1 : SN RXU20002 : 400 - 470   Step: 12.5 kHz", receivers.Items[1]);
                // At startup, receiver 2's current IF value and its IfBandwidth setting agree.
                Assert.Equal(Gazelle.Receivers[1].Current_IF, Gazelle.Receivers[1].IfBandwidth);
                main.Close();
            }
        }

        [Fact]
        public void StatusCallbackShowsTheFixAndSetsTheGpsFlag()
        {
            // The flag is cleared first, so the wait below proves that the status callback of this
            // run set it, not an earlier test.
            State.ClearSystemFlag(State.STATE_GPS_LOCKED);
            using (Main main = TestData.OpenMain())
            {
                // Pump is given a condition and 8000 as its limit, and returns false if the flag
                // never appears, which fails the test.
                Assert.True(TestData.Pump(() => Flag(State.STATE_GPS_LOCKED), 8000));
                Assert.Equal("GPS : Locked", TestData.Find<Label>(main, "lLock").Text);
                Assert.StartsWith("Latitude : 45.0", TestData.Find<Label>(main, "lLatitude").Text);
                Assert.Equal("Longitude : -75.000000", TestData.Find<Label>(main, "lLongitude").Text);
                // Only the current year is pinned, so the check does not depend on the exact time
                // of the fix.
                Assert.StartsWith("UTC : " + DateTime.UtcNow.Year, TestData.Find<Label>(main, "lUtc").Text);
                main.Close();
            }
        }

        [Fact]
        public void ReceiverSettingsGoToTheSelectedReceiver()
        {
            using (Main main = TestData.OpenMain())
            {
                // Selecting index 1 makes receiver 2 the target of the controls set next, which is
                // why the asserts read Gazelle.Receivers[1].
                TestData.Find<ListBox>(main, "lbReceivers").SelectedIndex = 1;
                TestData.Find<NumericUpDown>(main, "nudSpeed").Value = 80;
                TestData.Find<ComboBox>(main, "cbUnits").SelectedIndex = 1;
                ComboBox ifbw = TestData.Find<ComboBox>(main, "cbIfBandwidth");
                // The IF bandwidth choices are listed for the selected receiver: 6000, 15000 and
                // 30000.
                Assert.Equal(new object[] { 6000u, 15000u, 30000u }, ifbw.Items.Cast<object>().ToArray());
                ifbw.SelectedIndex = 2;

                Receiver rx = Gazelle.Receivers[1];
                Assert.Equal(80, rx.MaximumVehicleSpeed);
                Assert.Equal(SpeedUnit.KPH, rx.SpeedUnits);
                Assert.Equal(30000u, rx.IfBandwidth);
                // Receiver 1 keeps its speed of 60, which shows that the settings went only to the
                // selected receiver.
                Assert.Equal(60, Gazelle.Receivers[0].MaximumVehicleSpeed);
                Assert.Equal("Maximum Vehicle Speed   = 80 km/h", TestData.Find<ListBox>(main, "lbChannelInfo").Items[0]);
                main.Close();
            }
        }

        /// <summary>
        /// Fills in and closes a ChannelEditor for receiver 1 and channel ch, both counted from 1,
        /// so channel 1 lands in ScanChannel[0].
        /// </summary>
        private static void EditChannel(byte ch, string mhz, string method, string field, string value)
        {
            using (ChannelEditor editor = new ChannelEditor(1, ch))
            {
                editor.Show();
                TestData.Find<TextBox>(editor, "tbFrequency").Text = mhz;
                TestData.Find<RadioButton>(editor, method).Checked = true;
                TestData.Find<TextBox>(editor, field).Text = value;
                TestData.Find<Button>(editor, "btnDone").PerformClick();
            }
            // The effective rate is recomputed after the editor closes, because the callers assert
            // EffectiveSamplingRate right after each edit.
            Gazelle.Receivers[0].SetEffectiveRate();
        }

        [Fact]
        public void EditedChannelsTakeTheirMethodsRatesAndRemoveRecomputesTheRate()
        {
            using (Main main = TestData.OpenMain())
            {
                Receiver rx = Gazelle.Receivers[0];
                // Speed and units are set here so the rate worked below does not depend on what
                // earlier tests left.
                rx.MaximumVehicleSpeed = 60;
                rx.SpeedUnits = SpeedUnit.MPH;

                // 150 MHz is 2 m; 40 samples over 40 lambdas at 60 mph (26.8 m/s) need 14 a second.
                EditChannel(1, "150", "rbUSS", "tbSamples", "40");
                // Worked: 40.00 lambdas (LambdaX100 4000) of 2 m is 80 m, or one sample per 2 m;
                // 26.8 m/s divided by 2 m is 13.4, stored as 14. A d_min of 2 << 24 is the 2 m
                // wavelength scaled by 2^24.
                Channel spatial = rx.ScanChannel[0];
                Assert.True(spatial.inuse);
                Assert.Equal(ProcessingType.UNIFORM_SPATIAL_SAMPLING, spatial.ProcessType);
                Assert.Equal(14, spatial.Rate);
                Assert.Equal(2u << 24, spatial.d_min);
                Assert.Equal(4000, spatial.LambdaX100);
                Assert.Equal(14, rx.EffectiveSamplingRate);

                // Temporal sampling takes the rate typed in directly, without the speed and
                // wavelength step.
                EditChannel(2, "160", "rbUTS", "tbSamplesPerSecond", "700");
                Assert.Equal(ProcessingType.TEMPORAL_SAMPLING, rx.ScanChannel[1].ProcessType);
                Assert.Equal(160000000UL, rx.ScanChannel[1].Hz);
                Assert.Equal(700, rx.ScanChannel[1].Rate);
                // The channel keeps 700, but the receiver's effective rate stops at 500.
                Assert.Equal(500, rx.EffectiveSamplingRate);

                // RemoveChannel counts from 1, so removing channel 2 frees ScanChannel[1], and the
                // rate falls back to channel 1's 14.
                main.RemoveChannel(2);
                Assert.False(rx.ScanChannel[1].inuse);
                Assert.Equal(14, rx.EffectiveSamplingRate);
                // Items[0] holds the speed line, and the line for channel 2 sits at Items[3].
                Assert.Equal("Channel 2 : Not In Use", TestData.Find<ListBox>(main, "lbChannelInfo").Items[3]);
                main.Close();
            }
        }

        [Fact]
        public void SavedConfigurationLoadsBackAlsoAfterARestart()
        {
            // The file is removed in finally even when an assert fails.
            string path = TestData.TempFile(".cfg");
            try
            {
                using (Main main = TestData.OpenMain())
                {
                    Receiver rx = Gazelle.Receivers[1];
                    rx.MaximumVehicleSpeed = 45;
                    rx.SpeedUnits = SpeedUnit.KPH;
                    rx.IfBandwidth = 15000;
                    Channel ch = rx.ScanChannel[2];
                    ch.inuse = true;
                    ch.Hz = 433925000;
                    ch.ProcessType = ProcessingType.UNIFORM_SPATIAL_SAMPLING;
                    ch.Rate = 9;
                    ch.d_min = 12345678;
                    ch.Samples = 50;
                    ch.LambdaX100 = 4000;
                    // Saving both writes the file and sets the config-loaded flag.
                    main.SaveConfig("Route 7", path);
                    Assert.True(Flag(State.STATE_CONFIG_LOADED));

                    // These values are changed after saving, so the reload below must bring the
                    // saved ones back.
                    rx.MaximumVehicleSpeed = 10;
                    ch.inuse = false;
                    ch.Hz = 0;
                    main.LoadConfig(Configuration.CurrentConfigIndex);
                    AssertSaved();
                    main.Close();
                }
                // Clearing the static title makes the check after the restart prove that the title
                // is read back at startup and is not left over in memory.
                Configuration.Title = "";
                using (Main main = TestData.OpenMain())
                {
                    AssertSaved();
                    // The config label starts with the title, followed by a newline.
                    Assert.StartsWith("Route 7\n", TestData.Find<Label>(main, "lConfig").Text);
                    main.Close();
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void TheDefaultConfigurationListKeepsItsEntriesWhenItsSavedNameIsLost()
        {
            // The list file holds one "name,path" line per configuration.
            string list = Directory.GetCurrentDirectory() + "\\config.gaz";
            File.WriteAllText(list, "Route 7,/surveys/route7.cfg\n");
            // Blanking the stored list filename makes RestoreConfiguration fall back to config.gaz
            // in the current directory.
            Save.Write("ConfigInfoFilename", "");
            Configuration.RestoreConfiguration();
            string[] names;
            // GetDeviceConfigList returns the entry count and fills names in file order.
            Assert.Equal(1, Configuration.GetDeviceConfigList(out names));
            Assert.Equal("Route 7", names[0]);
        }

        /// <summary>
        /// Checks receiver 2 against the values saved above. Channel 1 must stay off, and the
        /// effective rate of 9 comes from the one channel that is in use.
        /// </summary>
        private static void AssertSaved()
        {
            Receiver rx = Gazelle.Receivers[1];
            Channel ch = rx.ScanChannel[2];
            Assert.Equal("Route 7", Configuration.Title);
            Assert.Equal(45, rx.MaximumVehicleSpeed);
            Assert.Equal(SpeedUnit.KPH, rx.SpeedUnits);
            Assert.Equal(15000u, rx.IfBandwidth);
            Assert.True(ch.inuse);
            Assert.False(rx.ScanChannel[0].inuse);
            Assert.Equal(433925000UL, ch.Hz);
            Assert.Equal(ProcessingType.UNIFORM_SPATIAL_SAMPLING, ch.ProcessType);
            Assert.Equal(9, ch.Rate);
            Assert.Equal(12345678u, ch.d_min);
            Assert.Equal(50, ch.Samples);
            Assert.Equal(4000, ch.LambdaX100);
            Assert.Equal(9, rx.EffectiveSamplingRate);
        }
    }
}
