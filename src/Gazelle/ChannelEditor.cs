/*
 * Edits one scan channel of one receiver held in the shared Gazelle.Receivers collection. The
 * constructor keeps the receiver and channel numbers, and the Load handler reads the receiver's
 * first band to set the allowed frequency range and pre-fills the fields when the channel is
 * already in use. The Done handler checks the frequency and the settings for the chosen averaging
 * method, works out the rate and spacing values, writes them into the channel, marks it in use and
 * closes the form. Both handlers index with rx - 1 and ch - 1.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Gazelle
{
    public class ChannelEditor : Form
    {
        private IContainer components;

        private Label lReceiver;

        private TextBox tbFrequency;

        private Label label2;

        private RadioButton rbMUD;

        private RadioButton rbUSS;

        private RadioButton rbUTS;

        private Button btnDone;

        private Label label3;

        private TextBox tbSamples;

        private TextBox tbSamplesPerSecond;

        private TextBox tbLambda;

        private Label label5;

        private Label label6;

        private PictureBox pictureBox1;

        private PictureBox pictureBox2;

        private Label label4;

        private Label label7;

        private NumericUpDown nudLambdas;

        private Panel panel1;

        private Panel panel2;

        private Label label1;

        private TextBox tbChannelIndex;

        /// <summary>
        /// Receiver and channel numbers count from 1; each lookup subtracts one before indexing.
        /// </summary>
        private byte rx;
        private byte ch;

        /// <summary>
        /// Speed of light in metres per second; divided by a frequency in Hz it gives the
        /// wavelength in metres, e.g. 150 MHz gives 2 m.
        /// </summary>
        private double c = 300000000.0;
        /// <summary>
        /// Set by the Load handler from the receiver's first band and checked by the Done handler,
        /// so a click before Load runs compares against 0.
        /// </summary>
        private double low_mhz;
        private double high_mhz;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls and wires the Load and Done handlers; the
        /// minimum-uncorrelated-distance radio button and its spin box start hidden and disabled.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ChannelEditor));
            this.lReceiver = new Label();
            this.tbFrequency = new TextBox();
            this.label2 = new Label();
            this.rbMUD = new RadioButton();
            this.rbUSS = new RadioButton();
            this.rbUTS = new RadioButton();
            this.btnDone = new Button();
            this.label3 = new Label();
            this.tbSamples = new TextBox();
            this.tbSamplesPerSecond = new TextBox();
            this.tbLambda = new TextBox();
            this.label5 = new Label();
            this.label6 = new Label();
            this.pictureBox1 = new PictureBox();
            this.pictureBox2 = new PictureBox();
            this.label4 = new Label();
            this.label7 = new Label();
            this.nudLambdas = new NumericUpDown();
            this.panel1 = new Panel();
            this.panel2 = new Panel();
            this.label1 = new Label();
            this.tbChannelIndex = new TextBox();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((ISupportInitialize)(this.nudLambdas)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // lReceiver
            // 
            this.lReceiver.Dock = DockStyle.Fill;
            this.lReceiver.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lReceiver.ForeColor = Color.White;
            this.lReceiver.Location = new Point(0, 0);
            this.lReceiver.Name = "lReceiver";
            this.lReceiver.Size = new Size(759, 69);
            this.lReceiver.TabIndex = 0;
            this.lReceiver.Text = "Receiver";
            this.lReceiver.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // tbFrequency
            // 
            this.tbFrequency.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.tbFrequency.Location = new Point(385, 128);
            this.tbFrequency.Name = "tbFrequency";
            this.tbFrequency.Size = new Size(121, 26);
            this.tbFrequency.TabIndex = 2;
            this.tbFrequency.TextAlign = HorizontalAlignment.Right;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = Color.White;
            this.label2.Location = new Point(23, 131);
            this.label2.Name = "label2";
            this.label2.Size = new Size(84, 20);
            this.label2.TabIndex = 3;
            this.label2.Text = "Frequency";
            // 
            // rbMUD
            // 
            this.rbMUD.AutoSize = true;
            this.rbMUD.Enabled = false;
            this.rbMUD.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.rbMUD.ForeColor = Color.White;
            this.rbMUD.Location = new Point(27, 343);
            this.rbMUD.Name = "rbMUD";
            this.rbMUD.Size = new Size(321, 24);
            this.rbMUD.TabIndex = 8;
            this.rbMUD.Text = "MINIMUM UNCORRELATED DISTANCE";
            this.rbMUD.UseVisualStyleBackColor = true;
            this.rbMUD.Visible = false;
            // 
            // rbUSS
            // 
            this.rbUSS.AutoSize = true;
            this.rbUSS.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.rbUSS.ForeColor = Color.White;
            this.rbUSS.Location = new Point(27, 294);
            this.rbUSS.Name = "rbUSS";
            this.rbUSS.Size = new Size(259, 24);
            this.rbUSS.TabIndex = 5;
            this.rbUSS.Text = "UNIFORM SPATIAL SAMPLING";
            this.rbUSS.UseVisualStyleBackColor = true;
            // 
            // rbUTS
            // 
            this.rbUTS.AutoSize = true;
            this.rbUTS.Checked = true;
            this.rbUTS.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.rbUTS.ForeColor = Color.White;
            this.rbUTS.Location = new Point(27, 248);
            this.rbUTS.Name = "rbUTS";
            this.rbUTS.Size = new Size(280, 24);
            this.rbUTS.TabIndex = 3;
            this.rbUTS.TabStop = true;
            this.rbUTS.Text = "UNIFORM TEMPORAL SAMPLING";
            this.rbUTS.UseVisualStyleBackColor = true;
            // 
            // btnDone
            // 
            this.btnDone.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnDone.Location = new Point(322, 11);
            this.btnDone.Name = "btnDone";
            this.btnDone.Size = new Size(114, 51);
            this.btnDone.TabIndex = 10;
            this.btnDone.Text = "DONE";
            this.btnDone.UseVisualStyleBackColor = true;
            this.btnDone.Click += new EventHandler(this.btnDone_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = Color.White;
            this.label3.Location = new Point(524, 128);
            this.label3.Name = "label3";
            this.label3.Size = new Size(42, 20);
            this.label3.TabIndex = 10;
            this.label3.Text = "MHz";
            // 
            // tbSamples
            // 
            this.tbSamples.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.tbSamples.Location = new Point(385, 294);
            this.tbSamples.Name = "tbSamples";
            this.tbSamples.Size = new Size(121, 26);
            this.tbSamples.TabIndex = 6;
            this.tbSamples.Text = "40";
            this.tbSamples.TextAlign = HorizontalAlignment.Right;
            // 
            // tbSamplesPerSecond
            // 
            this.tbSamplesPerSecond.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.tbSamplesPerSecond.Location = new Point(385, 250);
            this.tbSamplesPerSecond.Name = "tbSamplesPerSecond";
            this.tbSamplesPerSecond.Size = new Size(121, 26);
            this.tbSamplesPerSecond.TabIndex = 4;
            this.tbSamplesPerSecond.Text = "250";
            this.tbSamplesPerSecond.TextAlign = HorizontalAlignment.Right;
            // 
            // tbLambda
            // 
            this.tbLambda.BackColor = Color.SlateGray;
            this.tbLambda.BorderStyle = BorderStyle.None;
            this.tbLambda.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.tbLambda.ForeColor = Color.White;
            this.tbLambda.Location = new Point(609, 297);
            this.tbLambda.Name = "tbLambda";
            this.tbLambda.ReadOnly = true;
            this.tbLambda.Size = new Size(49, 19);
            this.tbLambda.TabIndex = 7;
            this.tbLambda.Text = "40";
            this.tbLambda.TextAlign = HorizontalAlignment.Right;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label5.ForeColor = Color.White;
            this.label5.Location = new Point(524, 296);
            this.label5.Name = "label5";
            this.label5.Size = new Size(79, 20);
            this.label5.TabIndex = 16;
            this.label5.Text = "Samples /";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label6.ForeColor = Color.White;
            this.label6.Location = new Point(524, 250);
            this.label6.Name = "label6";
            this.label6.Size = new Size(135, 20);
            this.label6.TabIndex = 17;
            this.label6.Text = "Samples / second";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new Point(664, 293);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(25, 25);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 19;
            this.pictureBox1.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Enabled = false;
            this.pictureBox2.Image = ((Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new Point(516, 340);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new Size(25, 25);
            this.pictureBox2.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox2.TabIndex = 20;
            this.pictureBox2.TabStop = false;
            this.pictureBox2.Visible = false;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Underline, GraphicsUnit.Point, ((byte)(0)));
            this.label4.ForeColor = Color.White;
            this.label4.Location = new Point(305, 194);
            this.label4.Name = "label4";
            this.label4.Size = new Size(180, 20);
            this.label4.TabIndex = 22;
            this.label4.Text = "AVERAGING METHOD";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Enabled = false;
            this.label7.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label7.ForeColor = Color.White;
            this.label7.Location = new Point(547, 345);
            this.label7.Name = "label7";
            this.label7.Size = new Size(71, 20);
            this.label7.TabIndex = 23;
            this.label7.Text = "/ Sample";
            this.label7.Visible = false;
            // 
            // nudLambdas
            // 
            this.nudLambdas.DecimalPlaces = 2;
            this.nudLambdas.Enabled = false;
            this.nudLambdas.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.nudLambdas.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this.nudLambdas.Location = new Point(385, 341);
            this.nudLambdas.Maximum = new decimal(new int[] { 5, 0, 0, 65536 });
            this.nudLambdas.Minimum = new decimal(new int[] { 3, 0, 0, 65536 });
            this.nudLambdas.Name = "nudLambdas";
            this.nudLambdas.Size = new Size(121, 26);
            this.nudLambdas.TabIndex = 9;
            this.nudLambdas.TextAlign = HorizontalAlignment.Right;
            this.nudLambdas.Value = new decimal(new int[] { 3, 0, 0, 65536 });
            this.nudLambdas.Visible = false;
            // 
            // panel1
            // 
            this.panel1.BackColor = Color.LightSlateGray;
            this.panel1.Controls.Add(this.lReceiver);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(759, 69);
            this.panel1.TabIndex = 26;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnDone);
            this.panel2.Dock = DockStyle.Bottom;
            this.panel2.Location = new Point(0, 385);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(759, 73);
            this.panel2.TabIndex = 27;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = Color.White;
            this.label1.Location = new Point(23, 89);
            this.label1.Name = "label1";
            this.label1.Size = new Size(152, 20);
            this.label1.TabIndex = 28;
            this.label1.Text = "Scan Channel Index";
            // 
            // tbChannelIndex
            // 
            this.tbChannelIndex.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.tbChannelIndex.Location = new Point(385, 86);
            this.tbChannelIndex.Name = "tbChannelIndex";
            this.tbChannelIndex.ReadOnly = true;
            this.tbChannelIndex.Size = new Size(121, 26);
            this.tbChannelIndex.TabIndex = 1;
            this.tbChannelIndex.TextAlign = HorizontalAlignment.Right;
            // 
            // ChannelEditor
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.SlateGray;
            this.ClientSize = new Size(759, 458);
            this.Controls.Add(this.tbChannelIndex);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.nudLambdas);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.tbLambda);
            this.Controls.Add(this.tbSamplesPerSecond);
            this.Controls.Add(this.tbSamples);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.rbUTS);
            this.Controls.Add(this.rbUSS);
            this.Controls.Add(this.rbMUD);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbFrequency);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ChannelEditor";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "`";
            this.Load += new EventHandler(this.ChannelEditor_Load);
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            ((ISupportInitialize)(this.pictureBox2)).EndInit();
            ((ISupportInitialize)(this.nudLambdas)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public ChannelEditor(byte rx, byte ch)
        {
            this.rx = rx;
            this.ch = ch;
            // The numbers are stored before the controls exist, and the Load handler that reads
            // them is wired here.
            this.InitializeComponent();
        }

        /// <summary>
        /// A failed check shows a message and returns before any channel field is written, leaving
        /// the form open for another try.
        /// </summary>
        private void btnDone_Click(object sender, EventArgs e)
        {
            var newFreqmhz = 0.0;
            // Only a frequency inside the range shown at the top is taken.
            if (!double.TryParse(this.tbFrequency.Text, out newFreqmhz) || newFreqmhz < low_mhz || newFreqmhz > high_mhz)
            {
                MessageBox.Show("Frequency must be between " + low_mhz.ToString("F02") + " and " + high_mhz.ToString("F02") + " MHz", "Invalid Frequency");
                return;
            }
            var newFreqhz = newFreqmhz * 1000000;
            // Example: 150 MHz becomes 150000000 Hz, and 300000000 / 150000000 gives a 2 m
            // wavelength.
            double WaveLength = c / newFreqhz;

            short NewSamples = 0;
            double MetersPerSecond = 0.0;

            //Set the units to user settings
            if (Gazelle.Receivers[rx - 1].SpeedUnits == SpeedUnit.MPH)
            {
                // Miles per hour are 0.44704 m/s each. Otherwise km/h, e.g. 100
                // km/h = 27.78 m/s.
                MetersPerSecond = Gazelle.Receivers[rx - 1].MaximumVehicleSpeed * 0.44704;
            }
            else
            {
                // Converts km/h to m/s: 100 km/h times 1000, divided by 3600, gives 27.78 m/s.
                MetersPerSecond = Gazelle.Receivers[rx - 1].MaximumVehicleSpeed * 1000.0 / 3600.0;
            }

            if (rbUTS.Checked == true)
            {
                short rate;
                // Accepts 0 to 2000 inclusive; text that is not a number, or that is out of the
                // short range, fails TryParse and is refused.
                if (!short.TryParse(this.tbSamplesPerSecond.Text, out rate) || rate > 2000 || rate < 0)
                {
                    MessageBox.Show("Rate must between 0 and 2000", "Invalid Rate");
                    return;
                }

                Gazelle.Receivers[rx - 1].ScanChannel[ch - 1].ProcessType = ProcessingType.TEMPORAL_SAMPLING;
                Gazelle.Receivers[rx - 1].ScanChannel[ch - 1].Rate = rate;
            }
            else if (rbUSS.Checked == true)
            {
                // A failed parse leaves NewSamples at 0, which the next check refuses.
                short.TryParse(this.tbSamples.Text, out NewSamples);
                if (NewSamples <= 0)
                {
                    MessageBox.Show("You must enter a valid entry for samples.");
                    return;
                }
                short lambda = 0;
                // tbLambda is read-only and the shown code only ever sets it to 40.
                short.TryParse(this.tbLambda.Text, out lambda);
                if (lambda > 0)
                {
                    Gazelle.Receivers[rx - 1].ScanChannel[ch - 1].ProcessType = ProcessingType.UNIFORM_SPATIAL_SAMPLING;
                    Gazelle.Receivers[rx - 1].ScanChannel[ch - 1].Samples = NewSamples;
                    Gazelle.Receivers[rx - 1].ScanChannel[ch - 1].LambdaX100 = (short)(lambda * 100);
                    // Samples per second are speed times samples over the span of lambda
                    // wavelengths, plus one, then truncated: 27.78 m/s, 40 samples, lambda 40 and
                    // a 2 m wavelength give 27.78 × 40 / 80 + 1 = 14.89, so 14.
                    Gazelle.Receivers[rx - 1].ScanChannel[ch - 1].Rate = (short)(((MetersPerSecond * NewSamples) / (lambda * WaveLength)) + 1);
                    // Sample spacing in metres, scaled by 2^24: 40 × 2 / 40 = 2 m, stored as
                    // 33554432.
                    Gazelle.Receivers[rx - 1].ScanChannel[ch - 1].d_min = (uint)((lambda * WaveLength / NewSamples) * (Math.Pow(2, 24)));
                }
                else
                {
                    MessageBox.Show("You must enter a valid entry for lambda.");
                    return;
                }
            }
            else
            {
                // Reached when neither of the other two buttons is checked, which means rbMUD was
                // checked by the Load handler.
                Gazelle.Receivers[rx - 1].ScanChannel[ch - 1].ProcessType = ProcessingType.UNCORRELATED_SPATIAL_SAMPLING;
                Gazelle.Receivers[rx - 1].ScanChannel[ch - 1].LambdaX100 = (short)(((double)nudLambdas.Value) * 100);
                double lambda = (double)nudLambdas.Value;
                // With 0.3 lambdas and a 2 m wavelength: 27.78 / 0.6 + 1 = 47.3, truncated to 47;
                // d_min is 0.6 × 2^24, truncated to 10066329.
                Gazelle.Receivers[rx - 1].ScanChannel[ch - 1].Rate = (short)((MetersPerSecond / (lambda * WaveLength)) + 1);
                Gazelle.Receivers[rx - 1].ScanChannel[ch - 1].d_min = (uint)((lambda * WaveLength) * (Math.Pow(2, 24)));
            }

            // Written only once every check above has passed, so a refused entry leaves the
            // channel as it was.
            Gazelle.Receivers[rx - 1].ScanChannel[ch - 1].Hz = (uint)(newFreqmhz * 1000000);
            // Marking the channel in use makes the next Load restore these values instead of the
            // defaults.
            Gazelle.Receivers[rx - 1].ScanChannel[ch - 1].inuse = true;
            this.Close();
        }

        private void ChannelEditor_Load(object sender, EventArgs e)
        {
            // Only the first band sets the range; band limits are in Hz and are shown in MHz.
            low_mhz = Gazelle.Receivers[rx - 1].Bands[0].LowHz / 1000000.0;
            string range = low_mhz.ToString("F02");
            range += "-";
            high_mhz = Gazelle.Receivers[rx - 1].Bands[0].HighHz / 1000000.0;
            range += high_mhz.ToString("F02");
            range += " MHz";

            string slot = Gazelle.Receivers[rx - 1].Slot.ToString();
            lReceiver.Text = "Rx # " + rx + " , Slot # " + slot + " , Range : " + range;

            tbChannelIndex.Text = ch.ToString();

            if (Gazelle.Receivers[rx - 1].ScanChannel[ch - 1].inuse == true)
            {
                this.tbFrequency.Text = (Gazelle.Receivers[rx - 1].ScanChannel[ch - 1].Hz / 1000000.0).ToString("F04");
                switch (Gazelle.Receivers[rx - 1].ScanChannel[ch - 1].ProcessType)
                {
                    case ProcessingType.UNCORRELATED_SPATIAL_SAMPLING:
                        this.rbMUD.Checked = true;
                        this.tbSamplesPerSecond.Text = "";
                        this.tbSamples.Text = "100";
                        this.tbLambda.Text = "40";
                        double lambdas = Gazelle.Receivers[rx - 1].ScanChannel[ch - 1].LambdaX100 / 100.0;
                        // The clamp keeps the value inside the spin box's 0.3 to 0.5 range, since
                        // a Value outside Minimum or Maximum throws.
                        this.nudLambdas.Value = (decimal)Math.Max(0.3, Math.Min(lambdas, 0.5));
                        return;
                    case ProcessingType.UNIFORM_SPATIAL_SAMPLING:
                        this.rbUSS.Checked = true;
                        this.tbSamplesPerSecond.Text = "";
                        this.tbSamples.Text = Gazelle.Receivers[rx - 1].ScanChannel[ch - 1].Samples.ToString();
                        this.tbLambda.Text = "40";
                        this.nudLambdas.Value = 0.3M;
                        return;
                    case ProcessingType.TEMPORAL_SAMPLING:
                        this.rbUTS.Checked = true;
                        this.tbSamplesPerSecond.Text = Gazelle.Receivers[rx - 1].ScanChannel[ch - 1].Rate.ToString();
                        this.tbSamples.Text = "100";
                        this.tbLambda.Text = "40";
                        this.nudLambdas.Value = 0.3M;
                        return;
                    // An unknown type keeps the designer defaults: temporal sampling at 250
                    // samples per second.
                    default:
                        return;
                }
            }
            else
            {
                // An unused channel starts at the bottom of the band, so pressing Done at once
                // passes the range check.
                this.tbFrequency.Text = low_mhz.ToString("F04");
            }
        }

    }
}
