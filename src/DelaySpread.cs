/*
 * Shows the delay spread of one transmitter. Labels give its address, SSID and signal, a Bar shows
 * the current spread, and a TemporalGrid plots it over time. NewData takes each decoded single-MAC
 * record, computes the RMS spread of the sample magnitudes in sample-index units, and updates the
 * labels and both graphics. SetParms switches the shown address and SSID without rebuilding the
 * controls.
 */
#region Using directives

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

#endregion

namespace Mivavan
{
	public class DelaySpread : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label lRSSI;
		private System.Windows.Forms.Label lSSID;
		private System.Windows.Forms.Label lMac;
		private Bar b;
		private TemporalGrid t;
		private string MacText;
		private System.Drawing.Font ThisFont;
		private System.Drawing.Brush ThisBrush;
		private System.Drawing.SolidBrush bb;
		private SingleMacData smi;
		/// <summary>
		/// Also disposes the font and brushes made in the constructor, which are not held by
		/// components.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			if (disposing)
			{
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DelaySpread));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lRSSI = new System.Windows.Forms.Label();
            this.lSSID = new System.Windows.Forms.Label();
            this.lMac = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(0, 49);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(240, 200);
            // 
            // lRSSI
            // 
            this.lRSSI.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.lRSSI.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lRSSI.ForeColor = System.Drawing.Color.White;
            this.lRSSI.Location = new System.Drawing.Point(42, 77);
            this.lRSSI.Name = "lRSSI";
            this.lRSSI.Size = new System.Drawing.Size(168, 13);
            // 
            // lSSID
            // 
            this.lSSID.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.lSSID.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lSSID.ForeColor = System.Drawing.Color.White;
            this.lSSID.Location = new System.Drawing.Point(42, 64);
            this.lSSID.Name = "lSSID";
            this.lSSID.Size = new System.Drawing.Size(168, 13);
            // 
            // lMac
            // 
            this.lMac.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.lMac.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lMac.ForeColor = System.Drawing.Color.White;
            this.lMac.Location = new System.Drawing.Point(42, 51);
            this.lMac.Name = "lMac";
            this.lMac.Size = new System.Drawing.Size(168, 13);
            // 
            // DelaySpread
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.Controls.Add(this.lRSSI);
            this.Controls.Add(this.lSSID);
            this.Controls.Add(this.lMac);
            this.Controls.Add(this.pictureBox1);
            this.Name = "DelaySpread";
            this.Size = new System.Drawing.Size(240, 270);
            this.ResumeLayout(false);
        }
		#endregion
        byte[] Mac = new byte[6];
        double[] mp = new double[252];

		/// <summary>
		/// After the designer controls are built, the Bar is set to a 0 to 70 range, and the
		/// TemporalGrid is given its data and grid ranges.
		/// </summary>
		public DelaySpread(byte[] mac, uint channel, string ssid)
		{
			// Required for Windows Form Designer support
			InitializeComponent();
			Mac = mac;
			lSSID.Text = ssid;
			b = new Bar(this, Color.DarkBlue, Color.FromArgb(166,202,240));
			b.Top = 177;
			b.Left = 202;
			b.Height = 63;
			b.Width = 31;
			b.Visible = true;
			b.Enabled = true;
			b.BringToFront();
			b.Max = 70;
			b.Min = 0;
			b.Value = 0;
			t = new TemporalGrid(this, 1);
			t.Top = 177;
			t.Left = 32;		
			t.Visible = true;
			t.Enabled = true;
			t.SetDataRangeY(700, 0);
			t.SetDataRangeX(0, 160);
			t.SetGridRangeX(2, 150);
			t.SetGridRangeY(2, 62);
			t.BringToFront();
			lMac.BackColor = System.Drawing.Color.FromArgb(0,192,192);
			lSSID.BackColor = System.Drawing.Color.FromArgb(0,192,192);
			lRSSI.BackColor = System.Drawing.Color.FromArgb(0,192,192);
			MacText = BitConverter.ToString(Mac);
			lMac.Text = MacText;
			smi = new SingleMacData();
			ThisFont = new System.Drawing.Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
			ThisBrush = new SolidBrush(System.Drawing.Color.Black);
			bb = new SolidBrush(Color.Orange);
		}

		public void SetParms(byte[] mac, uint channel, string ssid)
		{
			Mac = mac;
			MacText = BitConverter.ToString(Mac);
			lMac.Text = MacText;
			lSSID.Text = ssid;
		}

		/// <summary>
		/// Treats the sample magnitudes as a power-delay profile and computes sqrt(E[i²] - E[i]²)
		/// over sample index i, using 252 samples for OFDM records and 80 otherwise. Each term is
		/// cast to uint before summing, which drops fractions. Example: magnitude 1 at i = 0 and i
		/// = 2 gives sum1 = 2, sum2 = 2, sum = 4, so mean1 = 2, mean2Sq = 1 and the spread is 1.
		/// </summary>
		public int NewData(SingleMacData smi_in)
		{
			smi = smi_in;
			lRSSI.Text = smi.rssi.ToString();

            ushort c;
            uint sum = 0, sum1 = 0, sum2 = 0;
            double mean1, mean2Sq;
            uint rms2;
            if (smi.type == SingleMacData.DEMOD_TYPE_OFDM) c = 252;
            else c = 80;

            for (Int16 i = 0; i < c; i++)
            {
                sum += (uint)(i * i * smi.Mp[i].Mag);
                sum1 += (uint)(smi.Mp[i].Mag);
                sum2 += (uint)(i * smi.Mp[i].Mag);
            }

            // A frame with no energy has every sum 0, and so no spread.
            if (sum1 == 0) sum1 = 1;
            mean1 = (double)sum / sum1;
            mean2Sq = ((double)sum2 / sum1) * ((double)sum2 / sum1);
            double x1 = mean1 - mean2Sq;

            // Rounding can leave x1 just below 0 for a single path.
            rms2 = (uint)Math.Sqrt(Math.Max(x1, 0));

            // The same value drives the Bar and point 0 of the grid, and the label then shows
            // signal/spread, such as -62/3.
            b.Value = (Int16)rms2;
            t.SetPoint(0, (Int16)rms2);

            t.Display();
            lRSSI.Text = smi.rssi.ToString() + "/" + rms2.ToString();
			this.Invalidate();
            return 0;
		}
	}
}
