/*
 * Drives the survey device from a Windows Forms window. On load it restores the saved
 * configuration list and the log, connects, reads firmware, serial and receiver details, and loads
 * the current configuration file if it exists. Only then does it subscribe to the driver's status
 * and data events, which arrive off the UI thread and reach ShowStatus and ShowData through
 * BeginInvoke. A one-second timer polls power and refreshes the log fields and button states.
 * Flags in State.System, together with the local scanning flag, decide which controls are enabled.
 * Channel edits, configuration saving and loading, logging, scanning and post-processing a log
 * with LogProcessor all end by redrawing through ShowReceiver, ShowConfig, ShowLog or
 * UpdateControls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Evrafen.Averaging;
using Evrafen.Mapping;

namespace Gazelle
{
    /// <summary>
    /// The main window: device and GPS status, receiver settings, scan channels, saved
    /// configurations, the survey log, scanning and the live RSSI display.
    /// </summary>
    public class Main : Form
    {
        private IContainer components;

        private Label lFirmware;
        private Label lSerial;
        private Label lPower;
        private ListBox lbReceivers;
        private Label lLock;
        private Label lSatellites;
        private Label lUtc;
        private Label lLatitude;
        private Label lLongitude;
        private Label lSpeed;
        private NumericUpDown nudSpeed;
        private ComboBox cbUnits;
        private Label lIfBandwidth;
        private ComboBox cbIfBandwidth;
        private ListBox lbChannelInfo;
        private Button btnEdit1;
        private Button btnEdit2;
        private Button btnEdit3;
        private Button btnEdit4;
        private Button btnRemove1;
        private Button btnRemove2;
        private Button btnRemove3;
        private Button btnRemove4;
        private TextBox tbConfigName;
        private Button btnSaveConfig;
        private ComboBox cbConfigs;
        private Button btnLoadConfig;
        private Label lConfig;
        private Button btnLogFile;
        private CheckBox cbOverwrite;
        private Button btnLogOn;
        private Button btnLogOff;
        private Label lLogStatus;
        private Label lLogName;
        private Label lLogSize;
        private Button btnStart;
        private Button btnStop;
        private Button btnResetPeaks;
        private Button btnPostProcess;
        private GroupBox gbDevice;
        private GroupBox gbGps;
        private GroupBox gbReceiver;
        private GroupBox gbChannels;
        private GroupBox gbConfig;
        private GroupBox gbLog;
        private GroupBox gbScan;
        private Panel panelBar;
        private Panel panelTemporal;
        private Timer timer1;

        /// <summary>
        /// Both are addressed by scan channel slot 0 to 3 and are drawn inside panelBar and
        /// panelTemporal.
        /// </summary>
        private BarChart barChart;
        private Temporal temporal;

        /// <summary>
        /// Index of the receiver whose settings, channels and live data are shown.
        /// </summary>
        private int selectedRx = 0;
        /// <summary>
        /// True between StartScan and StopScan; while it is set, channel editing and the Start
        /// button are disabled.
        /// </summary>
        private bool scanning = false;
        /// <summary>
        /// Set while ShowReceiver writes the receiver controls. ReceiverSetting_Changed then
        /// ignores the change events those writes raise, rather than copying half-updated values
        /// back and calling ShowReceiver again.
        /// </summary>
        private bool showing = false;

        public Main()
        {
            this.InitializeComponent();
            // MPH must be item 0 and KPH item 1, because ShowReceiver and ReceiverSetting_Changed
            // map units to these indexes.
            this.cbUnits.Items.Add(SpeedUnit.ToString(SpeedUnit.MPH));
            this.cbUnits.Items.Add(SpeedUnit.ToString(SpeedUnit.KPH));
            this.barChart = new BarChart(this.panelBar);
            this.barChart.Dock = DockStyle.Fill;
            this.temporal = new Temporal(this.panelTemporal, 4, 0);
            this.temporal.Dock = DockStyle.Fill;
            // Slide events from the trace step through the receivers; see temporal_Slide.
            this.temporal.Slide += new Temporal.SlideEventHandler(this.temporal_Slide);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool Connected
        {
            // Tests the connected bit only; other flags in State.System do not affect it.
            get { return (State.System & State.STATE_DEVICE_CONNECTED) != 0; }
        }

        private Receiver SelectedReceiver
        {
            // Null when no receiver exists at the index, as with no device connected, where
            // NumberOfReceivers is 0; UpdateControls then disables the receiver group.
            get { return selectedRx < Gazelle.NumberOfReceivers ? Gazelle.Receivers[selectedRx] : null; }
        }

        private void Main_Load(object sender, EventArgs e)
        {
            // The configuration list and the log are restored before connecting, so the log flag
            // and the current configuration are known even without a device.
            Configuration.RestoreConfiguration();
            Log.RestoreLog();
            if (Log.Valid) State.SetSystemFlag(State.STATE_LOG_LOADED);

            if (Gazelle.Connect())
            {
                State.SetSystemFlag(State.STATE_DEVICE_CONNECTED);
                Gazelle.GetFirmwareVersion();
                Gazelle.GetSerialNumber();
                Gazelle.GetReceiverInfo();
                if (Gazelle.NumberOfReceivers > 0)
                {
                    State.SetSystemFlag(State.STATE_RECEIVERS_AVAILABLE);
                    for (int i = 0; i < Gazelle.NumberOfReceivers; i++)
                    {
                        // Each receiver's IfBandwidth starts from the device's current IF, so the
                        // IF box shows the device's setting.
                        Gazelle.Receivers[i].IfBandwidth = Gazelle.Receivers[i].Current_IF;
                    }
                }
            }
            // The device details are shown before the configuration loads, and ShowReceiver runs
            // again after loading with the configured channels.
            ShowDevice();

            string config = Configuration.GetCurrentConfigFilename();
            // An empty name or a missing file only refreshes the configuration list.
            if (config.Length > 0 && File.Exists(config))
            {
                LoadConfig(Configuration.CurrentConfigIndex);
            }
            else
            {
                ShowConfig();
            }

            // The driver events are wired only after the window has been filled.
            Gazelle.OnStatus += new Gazelle.StatusHandler(this.Gazelle_OnStatus);
            Gazelle.OnData += new Gazelle.DataHandler(this.Gazelle_OnData);
            // Called once directly to fill the power and log fields without waiting for the first
            // 1000 ms tick.
            timer1_Tick(this, EventArgs.Empty);
        }

        private void Main_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The timer and driver handlers are removed first, so no tick or BeginInvoke reaches
            // the closing window; the scan is then stopped and the log closed before
            // disconnecting.
            timer1.Stop();
            Gazelle.OnStatus -= new Gazelle.StatusHandler(this.Gazelle_OnStatus);
            Gazelle.OnData -= new Gazelle.DataHandler(this.Gazelle_OnData);
            if (scanning) StopScan();
            if (Log.LogStatus == Log.LS_OPEN) Log.Close();
            Gazelle.Disconnect();
        }

        private void ShowDevice()
        {
            lFirmware.Text = "Firmware Version : " + Gazelle.FirmwareVersion;
            lSerial.Text = "Serial Number : " + Gazelle.SerialNumber;
            lbReceivers.Items.Clear();
            for (int i = 0; i < Gazelle.NumberOfReceivers; i++)
            {
                Receiver rx = Gazelle.Receivers[i];
                // Receivers are numbered from 1, and the serial drops trailing NUL and space
                // padding; each band adds its band string.
                string s = "Rx " + (i + 1) + " : Slot " + rx.Slot + " : SN " + rx.Serial_Number.TrimEnd('\0', ' ');
                for (int b = 0; b < rx.NumberOfBands; b++)
                {
                    s += " : " + rx.Bands[b].GetBandString();
                }
                lbReceivers.Items.Add(s);
            }
            // Selecting index 0 does not redraw when selectedRx is already 0, because the
            // selection handler ignores the same index, so ShowReceiver is called directly.
            if (lbReceivers.Items.Count > 0) lbReceivers.SelectedIndex = 0;
            ShowReceiver();
        }

        /// <summary>
        /// Shows the selected receiver's settings, channel lines and chart labels.
        /// </summary>
        private void ShowReceiver()
        {
            Receiver rx = SelectedReceiver;
            showing = true;
            cbIfBandwidth.Items.Clear();
            lbChannelInfo.Items.Clear();
            if (rx != null)
            {
                // NumericUpDown throws on values outside its range, so the stored speed is clamped
                // to 0..200; a stored 250 shows as 200.
                nudSpeed.Value = Math.Max(nudSpeed.Minimum, Math.Min(nudSpeed.Maximum, rx.MaximumVehicleSpeed));
                cbUnits.SelectedIndex = rx.SpeedUnits == SpeedUnit.KPH ? 1 : 0;
                if (rx.NumberOfBands > 0)
                {
                    // The IF choices come from the first band only, with zero entries skipped;
                    // they are added as uint, which ReceiverSetting_Changed casts back.
                    foreach (uint ifbw in rx.Bands[0].IfBwHz)
                    {
                        if (ifbw != 0) cbIfBandwidth.Items.Add(ifbw);
                    }
                }
                // The stored value is boxed as uint so that it compares equal to a list entry.
                cbIfBandwidth.SelectedItem = rx.IfBandwidth;
                string[] lines = null;
                lbChannelInfo.Items.AddRange(rx.GetChannelInfoStrings(ref lines));
            }
            // Unused slots get an empty label; a used slot at 150000000 Hz shows 150.000.
            for (int i = 0; i < 4; i++)
            {
                string mhz = "";
                if (rx != null && rx.ScanChannel[i].inuse) mhz = (rx.ScanChannel[i].Hz / 1e6).ToString("F3");
                barChart.NewLabel(i, mhz);
                temporal.ChannelStr[i] = mhz;
            }
            barChart.Display();
            temporal.Invalidate();
            // Cleared before UpdateControls, so user edits are handled again from here on.
            showing = false;
            UpdateControls();
        }

        private void ShowConfig()
        {
            lConfig.Text = Configuration.Title + "\n" + Configuration.Date + "\n" + Configuration.Time;
            string[] names;
            Configuration.GetDeviceConfigList(out names);
            cbConfigs.Items.Clear();
            cbConfigs.Items.AddRange(names);
            // The saved index is selected only when the list is long enough to hold it.
            if (Configuration.CurrentConfigIndex < names.Length) cbConfigs.SelectedIndex = Configuration.CurrentConfigIndex;
        }

        private void ShowLog()
        {
            lLogStatus.Text = Log.GetStatusString();
            lLogStatus.BackColor = Log.GetColor();
            lLogName.Text = Log.Valid ? Log.Name() : "";
            lLogSize.Text = Log.FileSize;
        }

        /// <summary>
        /// Enables the controls that the device, the log and the system state allow.
        /// </summary>
        internal void UpdateControls()
        {
            bool receiver = SelectedReceiver != null;
            gbReceiver.Enabled = receiver;
            // Channel edits are blocked while scanning.
            gbChannels.Enabled = receiver && !scanning;
            btnLogFile.Enabled = Log.LogStatus != Log.LS_OPEN;
            btnLogOn.Enabled = Log.Valid && Log.LogStatus != Log.LS_OPEN;
            btnLogOff.Enabled = Log.LogStatus == Log.LS_OPEN;
            // Start needs State.System to equal STATE_SYSTEM_READY exactly, not merely to contain
            // it, so any flag set or cleared by the load, GPS, configuration or log actions
            // changes the result.
            btnStart.Enabled = State.System == State.STATE_SYSTEM_READY && !scanning;
            btnStop.Enabled = scanning;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            if (Connected)
            {
                // Power is polled only while connected; the log fields and button states refresh
                // on every tick.
                Gazelle.GetPowerStatus();
                lPower.Text = "Power : " + (Gazelle.OnBatteryPower ? "Battery" : "External") + " , Battery Level " + Gazelle.BatteryLevel + " %";
            }
            ShowLog();
            UpdateControls();
        }

        /// <summary>
        /// Comes on the driver's thread; the window shows it on its own.
        /// </summary>
        private void Gazelle_OnStatus(Status s)
        {
            // BeginInvoke needs the window handle, so events that come before it exists are
            // dropped; the call is queued without making the driver thread wait.
            if (IsHandleCreated) BeginInvoke(new Gazelle.StatusHandler(ShowStatus), s);
        }

        internal void ShowStatus(Status s)
        {
            if (s.Lock != 0)
            {
                // The GPS lock flag feeds State.System, which UpdateControls compares for the
                // Start button.
                State.SetSystemFlag(State.STATE_GPS_LOCKED);
                lLock.Text = "GPS : Locked";
            }
            else
            {
                State.ClearSystemFlag(State.STATE_GPS_LOCKED);
                lLock.Text = "GPS : No Lock";
            }
            lSatellites.Text = "Satellites : " + s.satellites;
            lLatitude.Text = "Latitude : " + s.latitude.ToString("F6");
            lLongitude.Text = "Longitude : " + s.longitude.ToString("F6");
            // Date and time are zero-padded, with the year to four digits.
            lUtc.Text = string.Format("UTC : {0:D4}-{1:D2}-{2:D2} {3:D2}:{4:D2}:{5:D2}", s.year, s.month, s.day, s.hour, s.minute, s.second);
            UpdateControls();
        }

        /// <summary>
        /// Comes on the driver's thread; the window shows it on its own.
        /// </summary>
        private void Gazelle_OnData(Data d, short[] rssi)
        {
            if (IsHandleCreated) BeginInvoke(new Gazelle.DataHandler(ShowData), d, rssi);
        }

        /// <summary>
        /// Shows the mean level of a packet of the selected receiver on the bar and trace of the
        /// scan channel that the device knows by d.channel.
        /// </summary>
        internal void ShowData(Data d, short[] rssi)
        {
            Receiver rx = SelectedReceiver;
            // Packets of other receivers are ignored; d.rx is compared with the 0-based
            // selectedRx.
            if (rx == null || d.rx != selectedRx) return;
            for (int slot = 0; slot < 4; slot++)
            {
                // A slot matches when it is in use and its device index equals d.channel; a packet
                // that matches no slot is dropped.
                if (rx.ScanChannel[slot].inuse && rx.ScanChannel[slot].index == d.channel)
                {
                    double[] levels = new double[rssi.Length];
                    for (int i = 0; i < rssi.Length; i++) levels[i] = rssi[i];
                    Average average = new Average();
                    Location start = new Location(d.start.pos.latitude, d.start.pos.longitude);
                    Location stop = new Location(d.stop.pos.latitude, d.stop.pos.longitude);
                    if (average.NewData(start, stop, levels, levels.Length))
                    {
                        // The mean is rounded to a whole level, so -87.6 becomes -88, and drives
                        // both the bar and the trace of that slot.
                        int level = (int)Math.Round(average.Mean);
                        barChart.NewData(slot, level);
                        temporal.SetPoint(slot, (short)level);
                    }
                    return;
                }
            }
        }

        private void lbReceivers_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignores a cleared selection (-1) and a reselection of the receiver already shown.
            if (lbReceivers.SelectedIndex >= 0 && lbReceivers.SelectedIndex != selectedRx)
            {
                selectedRx = lbReceivers.SelectedIndex;
                ShowReceiver();
            }
        }

        private void temporal_Slide(object sender, Temporal.SlideEventArgs e)
        {
            int n = Gazelle.NumberOfReceivers;
            // Steps one receiver in the slide direction and wraps round. n is added because C# %
            // keeps the sign: with 3 receivers, index 0 and direction -1 give (0 - 1 + 3) % 3 = 2.
            // Setting SelectedIndex redraws through lbReceivers_SelectedIndexChanged.
            if (n > 0) lbReceivers.SelectedIndex = (selectedRx + e.Direction + n) % n;
        }

        private void ReceiverSetting_Changed(object sender, EventArgs e)
        {
            Receiver rx = SelectedReceiver;
            // Returns while ShowReceiver is writing the controls, so only user changes are copied
            // into the receiver.
            if (showing || rx == null) return;
            rx.MaximumVehicleSpeed = (short)nudSpeed.Value;
            rx.SpeedUnits = cbUnits.SelectedIndex == 1 ? SpeedUnit.KPH : SpeedUnit.MPH;
            if (cbIfBandwidth.SelectedItem != null) rx.IfBandwidth = (uint)cbIfBandwidth.SelectedItem;
            // Redrawing refreshes the channel lines and chart labels from the changed receiver.
            ShowReceiver();
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            // Tag holds the 1-based channel number "1" to "4", and the editor also gets the
            // receiver number counted from 1.
            byte ch = byte.Parse((string)((Control)sender).Tag);
            using (ChannelEditor editor = new ChannelEditor((byte)(selectedRx + 1), ch))
            {
                editor.ShowDialog(this);
            }
            // The effective rate is recomputed from the channels however the dialog was closed.
            SelectedReceiver.SetEffectiveRate();
            ShowReceiver();
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            RemoveChannel(byte.Parse((string)((Control)sender).Tag));
        }

        /// <summary>
        /// ch is 1-based, as on the buttons.
        /// </summary>
        internal void RemoveChannel(byte ch)
        {
            // The local channel is cleared even when not connected. When connected, the device
            // gets 0-based receiver and channel numbers, so Remove 3 clears slot 2.
            SelectedReceiver.ScanChannel[ch - 1].inuse = false;
            if (Connected) Gazelle.RemoveChannel((byte)selectedRx, (byte)(ch - 1));
            // Recomputed because the set of channels in use has changed.
            SelectedReceiver.SetEffectiveRate();
            ShowReceiver();
        }

        private void btnSaveConfig_Click(object sender, EventArgs e)
        {
            // The configuration list splits each line at its first comma, so a name holds none.
            if (tbConfigName.Text.Trim().Length == 0 || tbConfigName.Text.Contains(","))
            {
                MessageBox.Show("Enter a name for the configuration, without commas.");
                return;
            }
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "Gazelle configurations (*.cfg)|*.cfg|All files (*.*)|*.*";
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                SaveConfig(tbConfigName.Text.Trim(), dialog.FileName);
            }
        }

        /// <summary>
        /// Writes the setup as the TOKEN:value lines that ConfigurationParser reads, and makes it
        /// the current configuration.
        /// </summary>
        internal void SaveConfig(string name, string path)
        {
            // The same date and time go into Configuration and into the file, so the label matches
            // what was saved.
            DateTime now = DateTime.Now;
            Configuration.Title = name;
            Configuration.Date = now.ToString("yyyy-MM-dd");
            Configuration.Time = now.ToString("HH:mm:ss");
            using (StreamWriter sw = new StreamWriter(path))
            {
                // BOF comes first, then the identity, name, date and time. Each receiver follows
                // as RXn (from 1) with its settings and four CHn blocks, each with seven lines
                // after it, where ACTIVE or INACTIVE carries the in-use flag. EOF comes last.
                sw.WriteLine("BOF:");
                sw.WriteLine("ID:Gazelle Configuration");
                sw.WriteLine("NAME:" + Configuration.Title);
                sw.WriteLine("DATE:" + Configuration.Date);
                sw.WriteLine("TIME:" + Configuration.Time);
                for (int r = 0; r < Gazelle.NumberOfReceivers; r++)
                {
                    Receiver rx = Gazelle.Receivers[r];
                    sw.WriteLine("RX" + (r + 1) + ":");
                    sw.WriteLine("IN:");
                    sw.WriteLine("MVS:" + rx.MaximumVehicleSpeed);
                    sw.WriteLine("UNITS:" + rx.SpeedUnits);
                    sw.WriteLine("IFBW:" + rx.IfBandwidth);
                    sw.WriteLine("ESR:" + rx.EffectiveSamplingRate);
                    for (int c = 0; c < 4; c++)
                    {
                        Channel ch = rx.ScanChannel[c];
                        sw.WriteLine("CH" + (c + 1) + ":");
                        sw.WriteLine(ch.inuse ? "ACTIVE:" : "INACTIVE:");
                        sw.WriteLine("FREQ:" + ch.Hz);
                        sw.WriteLine("PTYPE:" + ch.ProcessType);
                        sw.WriteLine("RATE:" + ch.Rate);
                        sw.WriteLine("MIND:" + ch.d_min);
                        sw.WriteLine("SAMPLES:" + ch.Samples);
                        sw.WriteLine("LAMBDAX100:" + ch.LambdaX100);
                    }
                }
                sw.WriteLine("EOF:");
            }
            // Registers the file under the name, flags a configuration as loaded, and refreshes
            // the list and buttons.
            Configuration.AddDeviceConfig(name, path);
            State.SetSystemFlag(State.STATE_CONFIG_LOADED);
            ShowConfig();
            UpdateControls();
        }

        private void btnLoadConfig_Click(object sender, EventArgs e)
        {
            if (cbConfigs.SelectedIndex >= 0) LoadConfig(cbConfigs.SelectedIndex);
        }

        /// <summary>
        /// Makes the saved configuration at index current and feeds its file to the parser.
        /// </summary>
        internal void LoadConfig(int index)
        {
            Configuration.SetCurrentConfig(index);
            ConfigurationParser parser = new ConfigurationParser();
            using (StreamReader sr = new StreamReader(Configuration.GetCurrentConfigFilename()))
            {
                // The loop body is empty because ParseToken consumes each line. Reading stops at
                // end of file or when the parser reports EOF, so lines after EOF: are never read.
                while (!sr.EndOfStream && parser.ParseToken(sr.ReadLine()) != ConfigurationParser.EOF)
                {
                }
            }
            // Effective rates are recomputed from the parsed channels for every receiver.
            SetEffectiveRates();
            State.SetSystemFlag(State.STATE_CONFIG_LOADED);
            ShowConfig();
            ShowReceiver();
        }

        private static void SetEffectiveRates()
        {
            for (int i = 0; i < Gazelle.NumberOfReceivers; i++)
            {
                Gazelle.Receivers[i].SetEffectiveRate();
            }
        }

        private void btnLogFile_Click(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            // No overwrite prompt, so an existing file may be chosen; the Overwrite box sets
            // Log.WriteMode to append to it or overwrite it.
            dialog.OverwritePrompt = false;
            dialog.Filter = "Gazelle logs (*.gzl)|*.gzl|All files (*.*)|*.*";
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                Log.Filename = dialog.FileName;
                // Picking a file only sets the name and the log flag; logging starts with Log On.
                State.SetSystemFlag(State.STATE_LOG_LOADED);
                ShowLog();
                UpdateControls();
            }
        }

        private void cbOverwrite_CheckedChanged(object sender, EventArgs e)
        {
            Log.WriteMode = cbOverwrite.Checked ? Log.WM_OVERWRITE : Log.WM_APPEND;
        }

        private void btnLogOn_Click(object sender, EventArgs e)
        {
            Log.Open();
            ShowLog();
            UpdateControls();
        }

        private void btnLogOff_Click(object sender, EventArgs e)
        {
            Log.Close();
            ShowLog();
            UpdateControls();
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            StartScan();
        }

        /// <summary>
        /// Loads the configuration into the device and starts its data.
        /// </summary>
        internal void StartScan()
        {
            // Rates are recomputed and the configuration is loaded into the device before it
            // starts, so the scan runs the channels shown.
            SetEffectiveRates();
            Gazelle.LoadConfiguration();
            Gazelle.Start();
            scanning = true;
            // ShowReceiver ends in UpdateControls, which now disables the channel group and Start.
            ShowReceiver();
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            StopScan();
        }

        internal void StopScan()
        {
            Gazelle.Stop();
            scanning = false;
            UpdateControls();
        }

        private void btnResetPeaks_Click(object sender, EventArgs e)
        {
            barChart.ResetWatermarks();
            temporal.ClearWatermarks();
        }

        private void btnPostProcess_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "Gazelle logs (*.gzl)|*.gzl|All files (*.*)|*.*";
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                // A new LogProcessor is made for each file, since its record list and counts build
                // up within one instance.
                LogProcessor processor = new LogProcessor();
                if (processor.Process(dialog.FileName))
                {
                    MessageBox.Show("Wrote " + processor.Points + " survey points to " + processor.PointsFile + "\nand "
                        + processor.DataRecords + " data records to " + processor.ForecasterFile, "Post-Process");
                }
                else
                {
                    MessageBox.Show(dialog.FileName + " is not a Gazelle log file.", "Post-Process");
                }
            }
        }

        /// <summary>
        /// Builds the controls and wires their events. The Tag strings "1" to "4" on the edit and
        /// remove buttons give the channel for btnEdit_Click and btnRemove_Click, and three
        /// receiver controls share ReceiverSetting_Changed. nudSpeed allows 0 to 200, and timer1
        /// ticks every 1000 ms from creation.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.lFirmware = new Label();
            this.lSerial = new Label();
            this.lPower = new Label();
            this.lbReceivers = new ListBox();
            this.lLock = new Label();
            this.lSatellites = new Label();
            this.lUtc = new Label();
            this.lLatitude = new Label();
            this.lLongitude = new Label();
            this.lSpeed = new Label();
            this.nudSpeed = new NumericUpDown();
            this.cbUnits = new ComboBox();
            this.lIfBandwidth = new Label();
            this.cbIfBandwidth = new ComboBox();
            this.lbChannelInfo = new ListBox();
            this.btnEdit1 = new Button();
            this.btnEdit2 = new Button();
            this.btnEdit3 = new Button();
            this.btnEdit4 = new Button();
            this.btnRemove1 = new Button();
            this.btnRemove2 = new Button();
            this.btnRemove3 = new Button();
            this.btnRemove4 = new Button();
            this.tbConfigName = new TextBox();
            this.btnSaveConfig = new Button();
            this.cbConfigs = new ComboBox();
            this.btnLoadConfig = new Button();
            this.lConfig = new Label();
            this.btnLogFile = new Button();
            this.cbOverwrite = new CheckBox();
            this.btnLogOn = new Button();
            this.btnLogOff = new Button();
            this.lLogStatus = new Label();
            this.lLogName = new Label();
            this.lLogSize = new Label();
            this.btnStart = new Button();
            this.btnStop = new Button();
            this.btnResetPeaks = new Button();
            this.btnPostProcess = new Button();
            this.gbDevice = new GroupBox();
            this.gbGps = new GroupBox();
            this.gbReceiver = new GroupBox();
            this.gbChannels = new GroupBox();
            this.gbConfig = new GroupBox();
            this.gbLog = new GroupBox();
            this.gbScan = new GroupBox();
            this.panelBar = new Panel();
            this.panelTemporal = new Panel();
            this.timer1 = new Timer(this.components);
            this.gbDevice.SuspendLayout();
            this.gbGps.SuspendLayout();
            this.gbReceiver.SuspendLayout();
            this.gbChannels.SuspendLayout();
            this.gbConfig.SuspendLayout();
            this.gbLog.SuspendLayout();
            this.gbScan.SuspendLayout();
            ((ISupportInitialize)(this.nudSpeed)).BeginInit();
            this.SuspendLayout();
            // 
            // gbDevice
            // 
            this.gbDevice.Controls.Add(this.lFirmware);
            this.gbDevice.Controls.Add(this.lSerial);
            this.gbDevice.Controls.Add(this.lPower);
            this.gbDevice.Controls.Add(this.lbReceivers);
            this.gbDevice.Location = new Point(12, 12);
            this.gbDevice.Name = "gbDevice";
            this.gbDevice.Size = new Size(610, 250);
            this.gbDevice.TabIndex = 0;
            this.gbDevice.TabStop = false;
            this.gbDevice.Text = "Device";
            // 
            // gbGps
            // 
            this.gbGps.Controls.Add(this.lLock);
            this.gbGps.Controls.Add(this.lSatellites);
            this.gbGps.Controls.Add(this.lUtc);
            this.gbGps.Controls.Add(this.lLatitude);
            this.gbGps.Controls.Add(this.lLongitude);
            this.gbGps.Location = new Point(12, 270);
            this.gbGps.Name = "gbGps";
            this.gbGps.Size = new Size(610, 95);
            this.gbGps.TabIndex = 1;
            this.gbGps.TabStop = false;
            this.gbGps.Text = "GPS";
            // 
            // gbReceiver
            // 
            this.gbReceiver.Controls.Add(this.lSpeed);
            this.gbReceiver.Controls.Add(this.nudSpeed);
            this.gbReceiver.Controls.Add(this.cbUnits);
            this.gbReceiver.Controls.Add(this.lIfBandwidth);
            this.gbReceiver.Controls.Add(this.cbIfBandwidth);
            this.gbReceiver.Location = new Point(12, 373);
            this.gbReceiver.Name = "gbReceiver";
            this.gbReceiver.Size = new Size(610, 75);
            this.gbReceiver.TabIndex = 2;
            this.gbReceiver.TabStop = false;
            this.gbReceiver.Text = "Receiver";
            // 
            // gbChannels
            // 
            this.gbChannels.Controls.Add(this.lbChannelInfo);
            this.gbChannels.Controls.Add(this.btnEdit1);
            this.gbChannels.Controls.Add(this.btnEdit2);
            this.gbChannels.Controls.Add(this.btnEdit3);
            this.gbChannels.Controls.Add(this.btnEdit4);
            this.gbChannels.Controls.Add(this.btnRemove1);
            this.gbChannels.Controls.Add(this.btnRemove2);
            this.gbChannels.Controls.Add(this.btnRemove3);
            this.gbChannels.Controls.Add(this.btnRemove4);
            this.gbChannels.Location = new Point(12, 456);
            this.gbChannels.Name = "gbChannels";
            this.gbChannels.Size = new Size(610, 250);
            this.gbChannels.TabIndex = 3;
            this.gbChannels.TabStop = false;
            this.gbChannels.Text = "Scan Channels";
            // 
            // gbConfig
            // 
            this.gbConfig.Controls.Add(this.tbConfigName);
            this.gbConfig.Controls.Add(this.btnSaveConfig);
            this.gbConfig.Controls.Add(this.cbConfigs);
            this.gbConfig.Controls.Add(this.btnLoadConfig);
            this.gbConfig.Controls.Add(this.lConfig);
            this.gbConfig.Location = new Point(12, 714);
            this.gbConfig.Name = "gbConfig";
            this.gbConfig.Size = new Size(610, 105);
            this.gbConfig.TabIndex = 4;
            this.gbConfig.TabStop = false;
            this.gbConfig.Text = "Configuration";
            // 
            // gbLog
            // 
            this.gbLog.Controls.Add(this.btnLogFile);
            this.gbLog.Controls.Add(this.cbOverwrite);
            this.gbLog.Controls.Add(this.btnLogOn);
            this.gbLog.Controls.Add(this.btnLogOff);
            this.gbLog.Controls.Add(this.lLogStatus);
            this.gbLog.Controls.Add(this.lLogName);
            this.gbLog.Controls.Add(this.lLogSize);
            this.gbLog.Location = new Point(635, 12);
            this.gbLog.Name = "gbLog";
            this.gbLog.Size = new Size(645, 105);
            this.gbLog.TabIndex = 5;
            this.gbLog.TabStop = false;
            this.gbLog.Text = "Log";
            // 
            // gbScan
            // 
            this.gbScan.Controls.Add(this.btnStart);
            this.gbScan.Controls.Add(this.btnStop);
            this.gbScan.Controls.Add(this.btnResetPeaks);
            this.gbScan.Controls.Add(this.btnPostProcess);
            this.gbScan.Location = new Point(635, 125);
            this.gbScan.Name = "gbScan";
            this.gbScan.Size = new Size(645, 70);
            this.gbScan.TabIndex = 6;
            this.gbScan.TabStop = false;
            this.gbScan.Text = "Scan";
            // 
            // lFirmware
            // 
            this.lFirmware.ForeColor = Color.White;
            this.lFirmware.Location = new Point(15, 30);
            this.lFirmware.Name = "lFirmware";
            this.lFirmware.Size = new Size(580, 24);
            this.lFirmware.TabIndex = 7;
            this.lFirmware.Text = "Firmware Version :";
            // 
            // lSerial
            // 
            this.lSerial.ForeColor = Color.White;
            this.lSerial.Location = new Point(15, 58);
            this.lSerial.Name = "lSerial";
            this.lSerial.Size = new Size(580, 24);
            this.lSerial.TabIndex = 8;
            this.lSerial.Text = "Serial Number :";
            // 
            // lPower
            // 
            this.lPower.ForeColor = Color.White;
            this.lPower.Location = new Point(15, 86);
            this.lPower.Name = "lPower";
            this.lPower.Size = new Size(580, 24);
            this.lPower.TabIndex = 9;
            this.lPower.Text = "Power :";
            // 
            // lbReceivers
            // 
            this.lbReceivers.IntegralHeight = false;
            this.lbReceivers.Location = new Point(15, 116);
            this.lbReceivers.Name = "lbReceivers";
            this.lbReceivers.Size = new Size(580, 124);
            this.lbReceivers.TabIndex = 10;
            this.lbReceivers.SelectedIndexChanged += new EventHandler(this.lbReceivers_SelectedIndexChanged);
            // 
            // lLock
            // 
            this.lLock.ForeColor = Color.White;
            this.lLock.Location = new Point(15, 30);
            this.lLock.Name = "lLock";
            this.lLock.Size = new Size(180, 24);
            this.lLock.TabIndex = 11;
            this.lLock.Text = "GPS : No Lock";
            // 
            // lSatellites
            // 
            this.lSatellites.ForeColor = Color.White;
            this.lSatellites.Location = new Point(200, 30);
            this.lSatellites.Name = "lSatellites";
            this.lSatellites.Size = new Size(180, 24);
            this.lSatellites.TabIndex = 12;
            this.lSatellites.Text = "Satellites : 0";
            // 
            // lUtc
            // 
            this.lUtc.ForeColor = Color.White;
            this.lUtc.Location = new Point(385, 30);
            this.lUtc.Name = "lUtc";
            this.lUtc.Size = new Size(215, 24);
            this.lUtc.TabIndex = 13;
            this.lUtc.Text = "UTC :";
            // 
            // lLatitude
            // 
            this.lLatitude.ForeColor = Color.White;
            this.lLatitude.Location = new Point(15, 60);
            this.lLatitude.Name = "lLatitude";
            this.lLatitude.Size = new Size(280, 24);
            this.lLatitude.TabIndex = 14;
            this.lLatitude.Text = "Latitude :";
            // 
            // lLongitude
            // 
            this.lLongitude.ForeColor = Color.White;
            this.lLongitude.Location = new Point(300, 60);
            this.lLongitude.Name = "lLongitude";
            this.lLongitude.Size = new Size(300, 24);
            this.lLongitude.TabIndex = 15;
            this.lLongitude.Text = "Longitude :";
            // 
            // lSpeed
            // 
            this.lSpeed.ForeColor = Color.White;
            this.lSpeed.Location = new Point(15, 33);
            this.lSpeed.Name = "lSpeed";
            this.lSpeed.Size = new Size(95, 24);
            this.lSpeed.TabIndex = 16;
            this.lSpeed.Text = "Max Speed";
            // 
            // nudSpeed
            // 
            this.nudSpeed.Location = new Point(110, 30);
            this.nudSpeed.Maximum = new decimal(new int[] { 200, 0, 0, 0 });
            this.nudSpeed.Name = "nudSpeed";
            this.nudSpeed.Size = new Size(85, 26);
            this.nudSpeed.TabIndex = 17;
            this.nudSpeed.ValueChanged += new EventHandler(this.ReceiverSetting_Changed);
            // 
            // cbUnits
            // 
            this.cbUnits.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbUnits.Location = new Point(200, 30);
            this.cbUnits.Name = "cbUnits";
            this.cbUnits.Size = new Size(85, 28);
            this.cbUnits.TabIndex = 18;
            this.cbUnits.SelectedIndexChanged += new EventHandler(this.ReceiverSetting_Changed);
            // 
            // lIfBandwidth
            // 
            this.lIfBandwidth.ForeColor = Color.White;
            this.lIfBandwidth.Location = new Point(300, 33);
            this.lIfBandwidth.Name = "lIfBandwidth";
            this.lIfBandwidth.Size = new Size(100, 24);
            this.lIfBandwidth.TabIndex = 19;
            this.lIfBandwidth.Text = "IF BW (Hz)";
            // 
            // cbIfBandwidth
            // 
            this.cbIfBandwidth.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbIfBandwidth.Location = new Point(405, 30);
            this.cbIfBandwidth.Name = "cbIfBandwidth";
            this.cbIfBandwidth.Size = new Size(190, 28);
            this.cbIfBandwidth.TabIndex = 20;
            this.cbIfBandwidth.SelectedIndexChanged += new EventHandler(this.ReceiverSetting_Changed);
            // 
            // lbChannelInfo
            // 
            this.lbChannelInfo.IntegralHeight = false;
            this.lbChannelInfo.Location = new Point(15, 30);
            this.lbChannelInfo.Name = "lbChannelInfo";
            this.lbChannelInfo.Size = new Size(580, 130);
            this.lbChannelInfo.TabIndex = 21;
            // 
            // btnEdit1
            // 
            this.btnEdit1.Location = new Point(15, 168);
            this.btnEdit1.Name = "btnEdit1";
            this.btnEdit1.Size = new Size(140, 32);
            this.btnEdit1.TabIndex = 22;
            this.btnEdit1.Tag = "1";
            this.btnEdit1.Text = "Edit 1";
            this.btnEdit1.UseVisualStyleBackColor = true;
            this.btnEdit1.Click += new EventHandler(this.btnEdit_Click);
            // 
            // btnEdit2
            // 
            this.btnEdit2.Location = new Point(161, 168);
            this.btnEdit2.Name = "btnEdit2";
            this.btnEdit2.Size = new Size(140, 32);
            this.btnEdit2.TabIndex = 23;
            this.btnEdit2.Tag = "2";
            this.btnEdit2.Text = "Edit 2";
            this.btnEdit2.UseVisualStyleBackColor = true;
            this.btnEdit2.Click += new EventHandler(this.btnEdit_Click);
            // 
            // btnEdit3
            // 
            this.btnEdit3.Location = new Point(307, 168);
            this.btnEdit3.Name = "btnEdit3";
            this.btnEdit3.Size = new Size(140, 32);
            this.btnEdit3.TabIndex = 24;
            this.btnEdit3.Tag = "3";
            this.btnEdit3.Text = "Edit 3";
            this.btnEdit3.UseVisualStyleBackColor = true;
            this.btnEdit3.Click += new EventHandler(this.btnEdit_Click);
            // 
            // btnEdit4
            // 
            this.btnEdit4.Location = new Point(453, 168);
            this.btnEdit4.Name = "btnEdit4";
            this.btnEdit4.Size = new Size(140, 32);
            this.btnEdit4.TabIndex = 25;
            this.btnEdit4.Tag = "4";
            this.btnEdit4.Text = "Edit 4";
            this.btnEdit4.UseVisualStyleBackColor = true;
            this.btnEdit4.Click += new EventHandler(this.btnEdit_Click);
            // 
            // btnRemove1
            // 
            this.btnRemove1.Location = new Point(15, 205);
            this.btnRemove1.Name = "btnRemove1";
            this.btnRemove1.Size = new Size(140, 32);
            this.btnRemove1.TabIndex = 26;
            this.btnRemove1.Tag = "1";
            this.btnRemove1.Text = "Remove 1";
            this.btnRemove1.UseVisualStyleBackColor = true;
            this.btnRemove1.Click += new EventHandler(this.btnRemove_Click);
            // 
            // btnRemove2
            // 
            this.btnRemove2.Location = new Point(161, 205);
            this.btnRemove2.Name = "btnRemove2";
            this.btnRemove2.Size = new Size(140, 32);
            this.btnRemove2.TabIndex = 27;
            this.btnRemove2.Tag = "2";
            this.btnRemove2.Text = "Remove 2";
            this.btnRemove2.UseVisualStyleBackColor = true;
            this.btnRemove2.Click += new EventHandler(this.btnRemove_Click);
            // 
            // btnRemove3
            // 
            this.btnRemove3.Location = new Point(307, 205);
            this.btnRemove3.Name = "btnRemove3";
            this.btnRemove3.Size = new Size(140, 32);
            this.btnRemove3.TabIndex = 28;
            this.btnRemove3.Tag = "3";
            this.btnRemove3.Text = "Remove 3";
            this.btnRemove3.UseVisualStyleBackColor = true;
            this.btnRemove3.Click += new EventHandler(this.btnRemove_Click);
            // 
            // btnRemove4
            // 
            this.btnRemove4.Location = new Point(453, 205);
            this.btnRemove4.Name = "btnRemove4";
            this.btnRemove4.Size = new Size(140, 32);
            this.btnRemove4.TabIndex = 29;
            this.btnRemove4.Tag = "4";
            this.btnRemove4.Text = "Remove 4";
            this.btnRemove4.UseVisualStyleBackColor = true;
            this.btnRemove4.Click += new EventHandler(this.btnRemove_Click);
            // 
            // tbConfigName
            // 
            this.tbConfigName.Location = new Point(15, 30);
            this.tbConfigName.Name = "tbConfigName";
            this.tbConfigName.Size = new Size(250, 26);
            this.tbConfigName.TabIndex = 30;
            // 
            // btnSaveConfig
            // 
            this.btnSaveConfig.Location = new Point(275, 27);
            this.btnSaveConfig.Name = "btnSaveConfig";
            this.btnSaveConfig.Size = new Size(150, 32);
            this.btnSaveConfig.TabIndex = 31;
            this.btnSaveConfig.Text = "Save Config";
            this.btnSaveConfig.UseVisualStyleBackColor = true;
            this.btnSaveConfig.Click += new EventHandler(this.btnSaveConfig_Click);
            // 
            // cbConfigs
            // 
            this.cbConfigs.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbConfigs.Location = new Point(15, 67);
            this.cbConfigs.Name = "cbConfigs";
            this.cbConfigs.Size = new Size(250, 28);
            this.cbConfigs.TabIndex = 32;
            // 
            // btnLoadConfig
            // 
            this.btnLoadConfig.Location = new Point(275, 64);
            this.btnLoadConfig.Name = "btnLoadConfig";
            this.btnLoadConfig.Size = new Size(150, 32);
            this.btnLoadConfig.TabIndex = 33;
            this.btnLoadConfig.Text = "Load Config";
            this.btnLoadConfig.UseVisualStyleBackColor = true;
            this.btnLoadConfig.Click += new EventHandler(this.btnLoadConfig_Click);
            // 
            // lConfig
            // 
            this.lConfig.ForeColor = Color.White;
            this.lConfig.Location = new Point(435, 25);
            this.lConfig.Name = "lConfig";
            this.lConfig.Size = new Size(165, 75);
            this.lConfig.TabIndex = 34;
            // 
            // btnLogFile
            // 
            this.btnLogFile.Location = new Point(15, 27);
            this.btnLogFile.Name = "btnLogFile";
            this.btnLogFile.Size = new Size(110, 32);
            this.btnLogFile.TabIndex = 35;
            this.btnLogFile.Text = "Log File";
            this.btnLogFile.UseVisualStyleBackColor = true;
            this.btnLogFile.Click += new EventHandler(this.btnLogFile_Click);
            // 
            // cbOverwrite
            // 
            this.cbOverwrite.ForeColor = Color.White;
            this.cbOverwrite.Location = new Point(135, 32);
            this.cbOverwrite.Name = "cbOverwrite";
            this.cbOverwrite.Size = new Size(115, 24);
            this.cbOverwrite.TabIndex = 36;
            this.cbOverwrite.Text = "Overwrite";
            this.cbOverwrite.CheckedChanged += new EventHandler(this.cbOverwrite_CheckedChanged);
            // 
            // btnLogOn
            // 
            this.btnLogOn.Location = new Point(255, 27);
            this.btnLogOn.Name = "btnLogOn";
            this.btnLogOn.Size = new Size(90, 32);
            this.btnLogOn.TabIndex = 37;
            this.btnLogOn.Text = "Log On";
            this.btnLogOn.UseVisualStyleBackColor = true;
            this.btnLogOn.Click += new EventHandler(this.btnLogOn_Click);
            // 
            // btnLogOff
            // 
            this.btnLogOff.Location = new Point(355, 27);
            this.btnLogOff.Name = "btnLogOff";
            this.btnLogOff.Size = new Size(90, 32);
            this.btnLogOff.TabIndex = 38;
            this.btnLogOff.Text = "Log Off";
            this.btnLogOff.UseVisualStyleBackColor = true;
            this.btnLogOff.Click += new EventHandler(this.btnLogOff_Click);
            // 
            // lLogStatus
            // 
            this.lLogStatus.BackColor = Color.Silver;
            this.lLogStatus.Location = new Point(455, 27);
            this.lLogStatus.Name = "lLogStatus";
            this.lLogStatus.Size = new Size(175, 32);
            this.lLogStatus.TabIndex = 39;
            this.lLogStatus.Text = "N/A";
            this.lLogStatus.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lLogName
            // 
            this.lLogName.ForeColor = Color.White;
            this.lLogName.Location = new Point(15, 68);
            this.lLogName.Name = "lLogName";
            this.lLogName.Size = new Size(400, 24);
            this.lLogName.TabIndex = 40;
            // 
            // lLogSize
            // 
            this.lLogSize.ForeColor = Color.White;
            this.lLogSize.Location = new Point(420, 68);
            this.lLogSize.Name = "lLogSize";
            this.lLogSize.Size = new Size(210, 24);
            this.lLogSize.TabIndex = 41;
            // 
            // btnStart
            // 
            this.btnStart.Location = new Point(15, 25);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new Size(110, 35);
            this.btnStart.TabIndex = 42;
            this.btnStart.Text = "Start";
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += new EventHandler(this.btnStart_Click);
            // 
            // btnStop
            // 
            this.btnStop.Location = new Point(135, 25);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new Size(110, 35);
            this.btnStop.TabIndex = 43;
            this.btnStop.Text = "Stop";
            this.btnStop.UseVisualStyleBackColor = true;
            this.btnStop.Click += new EventHandler(this.btnStop_Click);
            // 
            // btnResetPeaks
            // 
            this.btnResetPeaks.Location = new Point(255, 25);
            this.btnResetPeaks.Name = "btnResetPeaks";
            this.btnResetPeaks.Size = new Size(130, 35);
            this.btnResetPeaks.TabIndex = 44;
            this.btnResetPeaks.Text = "Reset Peaks";
            this.btnResetPeaks.UseVisualStyleBackColor = true;
            this.btnResetPeaks.Click += new EventHandler(this.btnResetPeaks_Click);
            // 
            // btnPostProcess
            // 
            this.btnPostProcess.Location = new Point(395, 25);
            this.btnPostProcess.Name = "btnPostProcess";
            this.btnPostProcess.Size = new Size(140, 35);
            this.btnPostProcess.TabIndex = 47;
            this.btnPostProcess.Text = "Post-Process";
            this.btnPostProcess.UseVisualStyleBackColor = true;
            this.btnPostProcess.Click += new EventHandler(this.btnPostProcess_Click);
            // 
            // panelBar
            // 
            this.panelBar.Location = new Point(635, 205);
            this.panelBar.Name = "panelBar";
            this.panelBar.Size = new Size(645, 330);
            this.panelBar.TabIndex = 45;
            // 
            // panelTemporal
            // 
            this.panelTemporal.Location = new Point(635, 545);
            this.panelTemporal.Name = "panelTemporal";
            this.panelTemporal.Size = new Size(645, 274);
            this.panelTemporal.TabIndex = 46;
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 1000;
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            // 
            // Main
            // 
            this.AutoScaleDimensions = new SizeF(10F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.SlateGray;
            this.ClientSize = new Size(1292, 830);
            this.Controls.Add(this.panelTemporal);
            this.Controls.Add(this.panelBar);
            this.Controls.Add(this.gbScan);
            this.Controls.Add(this.gbLog);
            this.Controls.Add(this.gbConfig);
            this.Controls.Add(this.gbChannels);
            this.Controls.Add(this.gbReceiver);
            this.Controls.Add(this.gbGps);
            this.Controls.Add(this.gbDevice);
            this.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Name = "Main";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Gazelle";
            this.FormClosing += new FormClosingEventHandler(this.Main_FormClosing);
            this.Load += new EventHandler(this.Main_Load);
            ((ISupportInitialize)(this.nudSpeed)).EndInit();
            this.gbDevice.ResumeLayout(false);
            this.gbGps.ResumeLayout(false);
            this.gbReceiver.ResumeLayout(false);
            this.gbChannels.ResumeLayout(false);
            this.gbConfig.ResumeLayout(false);
            this.gbConfig.PerformLayout();
            this.gbLog.ResumeLayout(false);
            this.gbScan.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
