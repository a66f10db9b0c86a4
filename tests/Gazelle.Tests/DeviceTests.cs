/*
 * Exercises connecting to a Gazelle device. A good open yields firmware, serial and two receivers
 * with their bands, while an open forced to fail through an environment variable leaves Connect
 * returning false. Disconnect and the variable reset run in finally blocks, so a failing assertion
 * doesn't leave the connection or the variable behind for other tests.
 */
using System;
using Xunit;

namespace Gazelle.Tests
{
    public class DeviceTests
    {
        [Fact]
        public void ConnectReadsFirmwareSerialAndTwoReceiversWithTheirBands()
        {
            Assert.True(Gazelle.Connect());
            try
            {
                Assert.NotEqual("", Gazelle.GetFirmwareVersion());
                Assert.True(Gazelle.GetSerialNumber().Length >= 6);
                // Receivers and their bands are read only after this call, so it must come before
                // the checks below.
                Gazelle.GetReceiverInfo();

                Assert.Equal(2, Gazelle.NumberOfReceivers);
                Assert.Equal(8, Gazelle.Receivers[0].Serial_Number.Length);
                Assert.Equal("136 - 174   Step: 12.5 kHz", Gazelle.Receivers[0].Bands[0].GetBandString());
                Assert.Equal(400000000UL, Gazelle.Receivers[1].Bands[0].LowHz);
                Assert.Equal(256, Gazelle.Receivers[0].Sampling_Rate);
                Assert.Equal(Gazelle.Receivers[1].Bands[0].IfBwHz[0], Gazelle.Receivers[1].Current_IF);
            }
            finally
            {
                Gazelle.Disconnect();
            }
        }

        [Fact]
        public void ADeviceThatCannotBeOpenedIsNotConnected()
        {
            Environment.SetEnvironmentVariable("GZ_OPEN_FAILS", "1");
            try
            {
                Assert.False(Gazelle.Connect());
            }
            finally
            {
                Environment.SetEnvironmentVariable("GZ_OPEN_FAILS", null);
            }
        }
    }
}
