/*
 * Turns the entries of one frame's smi.Mp into a 22-bin dB curve on a Grid laid over a fixed
 * picture, with labels for the MAC, SSID and RSSI above it. NewData is the entry point: it stores
 * the frame, picks the point count, shows the RSSI, sets the grid's X range to 22, runs CalcCFR
 * and asks the grid and the control to redraw. CalcCFR reads the frame only through the smi field
 * that NewData set.
 */
namespace Mivavan
{
using System;

	using System.Drawing;
	
	using System.Windows.Forms;
	
	public class CFR : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.PictureBox pictureBox1;
		private Mivavan.Grid g;


		private System.Windows.Forms.Label lRSSI;
		private System.Windows.Forms.Label lSSID;
		private System.Windows.Forms.Label lMac;

		private string MacText;
		private System.Drawing.Font ThisFont;
		private System.Drawing.Brush ThisBrush;
		private System.Drawing.SolidBrush bb;

		private SingleMacData smi;
		byte[] Mac = new byte[6];
		double[] mp=new double[252];



		#region Component Designer generated code

		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Also releases the font and the two brushes that the constructor creates.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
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

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CFR));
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
			// CFR
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.lRSSI);
			this.Controls.Add(this.lSSID);
			this.Controls.Add(this.lMac);
			this.Controls.Add(this.pictureBox1);
			this.Name = "CFR";
			this.Size = new System.Drawing.Size(240, 270);
			this.ResumeLayout(false);

		}
		#endregion

		public CFR(byte [] mac, uint channel, string ssid)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			Mac = mac;
			this.lSSID.Text = ssid;
		

			g = new Mivavan.Grid(this, 0);
			g.Top=110 ;
            g.Left = 30;
            g.Visible = true;
            g.Visible = true;
			g.BackColor = Color.Red;
			// The Y range 0 to -60 matches the clamp that CalcCFR applies to every value it plots.
			g.SetDataRangeY(0, -60);
			g.SetGridRangeX(2, 202);
			g.SetGridRangeY(2, 122);
			g.BringToFront();
              
			lMac.BackColor =  Color.FromArgb(0,128,0); 
			lSSID.BackColor = Color.FromArgb(0,128,0);
			lRSSI.BackColor = Color.FromArgb(0,128,0);
			MacText = System.BitConverter.ToString(Mac);

			this.lMac.Text = MacText;
			smi = new SingleMacData();

			ThisFont = new System.Drawing.Font(
				System.Drawing.FontFamily.GenericSansSerif, 
				8, System.Drawing.FontStyle.Bold);
	
			ThisBrush = new System.Drawing.SolidBrush(
				System.Drawing.Color.Black);

			bb = new SolidBrush(Color.Orange);
		}

		/// <summary>
		/// Only the labels change; the plotted curve stays until the next NewData.
		/// </summary>
		public void SetParms(byte [] mac, uint channel, string ssid)
		{
			Mac = mac;
			MacText = System.BitConverter.ToString(Mac);
			this.lMac.Text = MacText;
			this.lSSID.Text =  ssid;

		}

		public int NewData(SingleMacData smi_in)
		{
		    this.smi = smi_in;


			uint points;
			// CalcCFR reads this many entries of smi.Mp, so Mp must hold at least 252 entries for
			// OFDM frames and 80 otherwise.
			if(smi.type==SingleMacData.DEMOD_TYPE_OFDM) points = 252; else points=80;
			lRSSI.Text = smi.rssi.ToString();
			g.SetDataRangeX(0, 22);
			 

	        this.CalcCFR(points);
	 
			g.Display();
			this.Invalidate();
		
			return 0;
		}

	    private void CalcCFR(uint points)
	    { 
		    double twopin = -2 * Math.PI/points;
			double[] y = new double[points];
		    double  yo =0;
			Complex w = new Complex(0,0);
		    Complex dcch = new Complex(0,0);
			Complex w1 = new Complex(0,0);
			Complex dcch1 =new Complex(0,0);
			Complex t = new Complex(0,0);
    		Complex t1 = new Complex(0,0);
			t.re = smi.Mp[0].re; t.im = smi.Mp[0].im;
			double offset = t.Arg;
			t.re = smi.Mp[points-1].re; t.im = smi.Mp[points-1].im;
			double offset1 = t.Arg;
			double deltaarg = offset1-offset;
			
			// Wraps the end-to-end phase difference into [-π, π]: 3.0 - (-3.0) = 6.0 becomes 6.0 -
			// 2π ≈ -0.28.
			if(deltaarg > Math.PI) deltaarg -= (2 * Math.PI);
			if(deltaarg < -Math.PI) deltaarg += (2 * Math.PI);
			double arg;

			for(short i=0; i < points; i++)
			{
				y[i] = 0;
				dcch.re = 0;
				dcch.im = 0;
				
				for(short j=0; j < points; j++)
				{
					if (i==0 || j==0)
					{
						w.re = 1;
						w.im = 0;
					}
					else
					{
						w.re = Math.Cos((i*j) * twopin);
						w.im = Math.Sin((i*j) * twopin);
					}
					t1.re = smi.Mp[j].re;
					t1.im = smi.Mp[j].im;
					// arg rises linearly from 0 at the first entry to deltaarg at the last. Each
					// entry is combined with cos(arg) and -sin(arg), then with the kernel w for
					// the angle -2π·i·j/points.
					arg = deltaarg * j/(points-1);
					dcch1.re = Math.Cos(arg);
          dcch1.im =  0 - Math.Sin(arg); 
					t = t1 * dcch1;
			  	dcch += t * w;

				}
				y[i] = dcch.Mag;
				yo = yo + y[i];
			}

			    
			// The window starts 11 bins before smi.PeakPos, and points is added so the sum stays
			// non-negative. With 80 points and PeakPos 5, (5 + 80 - 11) % 80 = 74, so bins 74 to
			// 79 and then 0 to 15 are plotted.
			short peakperturbe = (short)((smi.PeakPos  + points-11) % points);

			short q = peakperturbe;
			short q2;
			short gy;
			for(short i = 0; i<22; i++)
			{
				// A bin with no energy, as in a frame of zero taps, sits at the -60 dB floor.
				q2 = (short)(y[q] > 0 ? 10*Math.Log10(y[q]/yo) : -60);
				// Each bin is scaled by yo, the sum over all bins, and clamped to [-60, 0]. A bin
				// holding a tenth of yo gives 10·log10(0.1) = -10.
				gy = Math.Max(Math.Min((short)0,q2),(short)-60);
				g.SetPoint(0,(ushort) i,gy);
				q++;
				if(q > (points -1)) q=0;
			}


	    }
	
	


	}
}
