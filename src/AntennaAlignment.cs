/*
 * Shows a live signal meter for one station. It passes the current and peak readings to a Gauge,
 * shows the MAC text, SSID and raw reading in labels, and repeats a sound faster as the signal
 * gets stronger. Each NewData call clamps the reading, raises the peak if needed, redraws the
 * gauge and recomputes the sound stride. timer1_Tick runs every 50 ms, counts ticks and plays the
 * sound on each stride-th tick. NewData clears the NoResponse flag and the timer sets it again, so
 * about 40 ticks without data silence the sound. The stride, count and no-response fields are
 * static, so all instances share them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;


namespace Mivavan
{
	public class AntennaAlignment : System.Windows.Forms.UserControl
	{
		private Gauge t;
		private ColorButton b;

		private string MacText;
		private byte[] Mac = new byte[6];
		private double[] mp = new double[252];
		private System.Drawing.Font ThisFont;
		private System.Drawing.Brush ThisBrush;
		private System.Drawing.SolidBrush bb;
		private short ThisRSSI = -100;
		private short PeakRSSI = -100;
		private SingleMacData smi;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lRSSI;
        private System.Windows.Forms.Label lSSID;
        private System.Windows.Forms.Label lMac;
        private System.Windows.Forms.Timer timer1;

		public AntennaAlignment(byte[] mac, uint channel, string ssid)
		{
			// This call is required by the Windows Form Designer.
            InitializeComponent();

            this.t = new Gauge(this);
            this.t.Top = 90;
            this.t.Left = 0;
            this.t.Visible = true;
            this.t.Enabled = true;
            this.t.BringToFront();

            this.b = new ColorButton();
            b.Parent = this;
            b.Left = 70;
            b.Top = 225;
            b.Width = 100;
            b.Height = 20;
            b.BackColor = Color.LightGreen;
            b.ForeColor = Color.White;
            b.PushColor = Color.LightGreen;
            b.PopColor = Color.Green;
            b.Enabled = true;
            b.Visible = true;
            b.Text = "Reset Peak";
            b.Type = ColorButton.TYPE_SINGLE_STATE;
            b.MouseUp += new MouseEventHandler(this.b_MouseUp);
            b.Tag = -1;
            b.BringToFront();

			ThisFont = new Font(System.Drawing.FontFamily.GenericSansSerif , 8, System.Drawing.FontStyle.Bold);
			ThisBrush = new SolidBrush(Color.Black);
			bb = new SolidBrush(Color.Orange);

			Color c = Color.FromArgb(0, 0, 0);
			this.lMac.BackColor = c;
			this.lSSID.BackColor = c;
			this.lRSSI.BackColor = c;
									
			
				Mac = mac;
				// BitConverter.ToString renders the bytes as hyphen-separated hex pairs. Mac holds
				// the caller's array reference, not a copy of it.
				MacText = BitConverter.ToString(Mac);
				lMac.Text = MacText;
				lSSID.Text = ssid;

			

			smi = new SingleMacData();
		}

		private void b_MouseUp(object sender, MouseEventArgs e)
		{
			// -100 is the floor of the clamped range, so the next reading above -100 becomes the
			// new peak.
			this.PeakRSSI = -100;
			t.SetPeak(PeakRSSI);
			t.Invalidate();
		}
	
        /// <summary>
        /// Changes the shown station without touching the peak or the sound state.
        /// </summary>
        public void SetParms(byte[] mac, uint channel, string ssid)
        {
            Mac = mac;
            MacText = BitConverter.ToString(Mac);
            lMac.Text = MacText;
            lSSID.Text = ssid;
        }

		public int NewData(SingleMacData smi_in) 
		{
			smi = smi_in;
            // Clears the shared flag. timer1_Tick sets it again on every tick, so it only counts
            // ticks that pass between NewData calls.
            NoResponse = false;

			lRSSI.Text = smi.rssi.ToString();


			// Clamps the reading to -100..-20, the range handed to the gauge. For example, -110
			// becomes -100 and -10 becomes -20. The label above still shows the raw value.
			ThisRSSI = Math.Min(Math.Max((short)-100, smi.rssi), (short)-20);

			if (ThisRSSI > PeakRSSI) {
				PeakRSSI = ThisRSSI;
				t.SetPeak(PeakRSSI);
			}
			t.SetValue(ThisRSSI);
			t.Invalidate();

			GenerateSound(ThisRSSI);
			
			return 0;
		}

        static private uint stride = 1;
        static private uint count = 0;
        /// <summary>
        /// Maps the clamped reading to the number of 50 ms ticks between sounds, using stride =
        /// max(4, |rssi|*2/10) - 3 with integer division. At -20 this gives 4-3 = 1, a sound on
        /// every tick. At -50 it gives 10-3 = 7, and at -100 it gives 20-3 = 17, about 0.85 s
        /// apart. It also replaces the silence value 1000 set by the timer.
        /// </summary>
        private void GenerateSound(short rssi) 
        {
            // The smaller the stride number the faster the site is played out.
            stride = Math.Max(4, (uint)(Math.Abs(rssi)*2)/10)-3;
        }

		/// <summary>
		/// Skips the default background fill.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

        /// <summary>
        /// Static, so every instance shares it. Each tick sets it to true, and NewData clears it.
        /// </summary>
        static bool NoResponse = true;
        static uint NoResponseCount = 0;
		private void pictureBox1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
        
		}

        private void timer1_Tick(object sender, EventArgs e)
        {
            /** Silence the sound when no info is received from the Driver **/
            // Note, 20 Hz is the rate of the timer to use the NoResponseCount sentinel. ~2 sec
            if (NoResponse) {
                // 40 ticks at 50 ms make about two seconds without data. Stride 1000 then acts as
                // a silence marker until the next NewData recomputes it.
                NoResponseCount++;
                if (NoResponseCount >= 40) {
                    stride = 1000;
                }
            }
            else {
                NoResponse = true;
                NoResponseCount = 0;
            }

            if (stride != 1000) {
                // count keeps running across stride changes, so the first sound after a change
                // falls on the next multiple of the new stride.
                count++;
                if (count % stride == 0)
                    Sound.Play("Mivavan.claves.wav");
            }
        }

        /// <summary>
        /// Starts or stops the tick that drives both the sounds and the silence countdown.
        /// </summary>
        public void EnableTimer(bool enable) {
            timer1.Enabled = enable;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                // These three are created in the constructor, so they exist whenever this runs.
                ThisFont.Dispose();
                ThisBrush.Dispose();
                bb.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AntennaAlignment));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lRSSI = new System.Windows.Forms.Label();
            this.lSSID = new System.Windows.Forms.Label();
            this.lMac = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(0, 49);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(240, 200);
            this.pictureBox1.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox1_Paint);
            // 
            // lRSSI
            // 
            this.lRSSI.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lRSSI.ForeColor = System.Drawing.Color.White;
            this.lRSSI.Location = new System.Drawing.Point(42, 77);
            this.lRSSI.Name = "lRSSI";
            this.lRSSI.Size = new System.Drawing.Size(168, 13);
            // 
            // lSSID
            // 
            this.lSSID.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lSSID.ForeColor = System.Drawing.Color.White;
            this.lSSID.Location = new System.Drawing.Point(42, 64);
            this.lSSID.Name = "lSSID";
            this.lSSID.Size = new System.Drawing.Size(168, 13);
            // 
            // lMac
            // 
            this.lMac.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lMac.ForeColor = System.Drawing.Color.White;
            this.lMac.Location = new System.Drawing.Point(42, 51);
            this.lMac.Name = "lMac";
            this.lMac.Size = new System.Drawing.Size(168, 13);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 50;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // AntennaAlignment
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this.lRSSI);
            this.Controls.Add(this.lSSID);
            this.Controls.Add(this.lMac);
            this.Controls.Add(this.pictureBox1);
            this.Name = "AntennaAlignment";
            this.Size = new System.Drawing.Size(240, 270);
            this.ResumeLayout(false);
        }
        #endregion
        
	} // End Class
} // End Namespace

	/// <summary>
	/// One reading as handed to NewData. Only rssi is read there, and it is widened from a signed
	/// byte to short before clamping.
	/// </summary>
	public struct SingleMacData {
		public uint timestamp;
		public byte active;
		public byte[] mac;
		public byte channel;
		public sbyte rssi;
	}
