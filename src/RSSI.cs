/*
 * Displays the received signal strength of one station, identified by its MAC address, in three
 * ways: a number label, a vertical Bar and a TemporalGrid trace. The constructor builds the
 * designer labels first. It then adds the Bar and the grid with fixed positions and ranges, and
 * fills in the MAC and SSID text, which SetParms can change later. Each NewData call pushes one
 * sample to all three displays and repaints.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Mivavan
{
    public class RSSI : System.Windows.Forms.UserControl
    {
        private byte[] Mac = new byte[6];
        private double[] mp = new double[252]; //averaging buffer (allow 5 secs for turn on)
        private Bar b;
        private TemporalGrid t;
        private string MacText;
        private Font ThisFont;
        private Brush ThisBrush;
        private SolidBrush bb;
        private SingleMacData smi;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lRSSI;
        private System.Windows.Forms.Label lSSID;
        private System.Windows.Forms.Label lMac;
        private System.Windows.Forms.PictureBox pictureBox1;

        /// <summary>
        /// InitializeComponent must run first because it creates the labels whose colours and text
        /// are set below. The Bar spans -100 (Min) to -20 (Max) and starts at the floor, which
        /// matches the grid's Y data range of -20 to -100, so both show the same scale.
        /// </summary>
        public RSSI(byte[] mac,uint channel, string ssid)
        {
            InitializeComponent();

            b = new Bar(this);
            b.Top = 113;
            b.Left = 202;
            b.Height = 121;
            b.Width = 31;
            b.Visible = true;
            b.Enabled = true;
            b.BringToFront();
            b.Max = -20;
            b.Min = -100;
            b.Value = -100;

            t = new TemporalGrid(this);
            t.Top = 113;
            t.Left = 32;
            t.Visible = true;
            t.Enabled = true;
            t.SetDataRangeY(-20, -100);
            t.SetDataRangeX(0, 160);
            t.SetGridRangeX(2, 202);
            t.SetGridRangeY(2, 122);
            t.BringToFront();

            ThisFont = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
            ThisBrush = new SolidBrush(Color.Black);
            bb = new SolidBrush(Color.Orange);
            Color c = Color.FromArgb(128, 128, 64);
            lMac.BackColor = c;
            lSSID.BackColor = c;
            lRSSI.BackColor = c;

            // The caller's array is kept by reference, not copied. BitConverter.ToString renders
            // the bytes as hyphen-separated hex, e.g. 00-1A-2B-3C-4D-5E.
            Mac = mac;
            MacText = BitConverter.ToString(Mac);
            lMac.Text = MacText;
            lSSID.Text = ssid;

            smi = new SingleMacData();
        }

        public void SetParms(byte[] mac, uint channel, string ssid)
        {
            Mac = mac;
            MacText = BitConverter.ToString(Mac);
            lMac.Text = MacText;
            lSSID.Text = ssid;
        }

        /// <summary>
        /// Stores the sample and shows its rssi in the label, the bar and the grid. It calls
        /// Display after SetPoint, then Invalidate to repaint the control, and always returns 0.
        /// </summary>
        public int NewData(SingleMacData smi_in)
        {
            smi = smi_in;
            lRSSI.Text = smi.rssi.ToString();
            b.Value = smi.rssi;
            t.SetPoint(0, smi.rssi);
            t.Display();
            this.Invalidate();
            return 0;
        }

        #region NON_DESIGNER_CODE
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }
        #endregion

        #region DESIGNER_CODE

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RSSI));
            this.lRSSI = new System.Windows.Forms.Label();
            this.lSSID = new System.Windows.Forms.Label();
            this.lMac = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // lRSSI
            // 
            this.lRSSI.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);;
            this.lRSSI.ForeColor = System.Drawing.Color.White;
            this.lRSSI.Location = new System.Drawing.Point(42, 77);
            this.lRSSI.Name = "lRSSI";
            this.lRSSI.Size = new System.Drawing.Size(168, 13);
            // 
            // lSSID
            // 
            this.lSSID.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);;
            this.lSSID.ForeColor = System.Drawing.Color.White;
            this.lSSID.Location = new System.Drawing.Point(42, 64);
            this.lSSID.Name = "lSSID";
            this.lSSID.Size = new System.Drawing.Size(168, 13);
            // 
            // lMac
            // 
            this.lMac.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);;
            this.lMac.ForeColor = System.Drawing.Color.White;
            this.lMac.Location = new System.Drawing.Point(42, 51);
            this.lMac.Name = "lMac";
            this.lMac.Size = new System.Drawing.Size(168, 13);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(0, 49);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(240, 200);
            // 
            // RSSI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((System.Int32)(((System.Byte)(128)))), ((System.Int32)(((System.Byte)(128)))), ((System.Int32)(((System.Byte)(64)))));
            this.Controls.Add(this.lRSSI);
            this.Controls.Add(this.lSSID);
            this.Controls.Add(this.lMac);
            this.Controls.Add(this.pictureBox1);
            this.Name = "RSSI";
            this.Size = new System.Drawing.Size(240, 270);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
