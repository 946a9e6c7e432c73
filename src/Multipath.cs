/*
 * Shows the multipath profile of one access point: MAC, SSID and RSSI labels over a picture, plus
 * a Grid instance g that receives per-tap energy. NewData takes a SingleMacData and picks the tap
 * count from its demodulation type. It then rescales each tap to a share of the total energy,
 * writes it to g and repaints. SetParms changes the labelled identity without touching the plot.
 * Fonts and brushes created in the constructor are released in Dispose.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

namespace Mivavan
{
	/// <summary>
	/// Multi Path Estimation Profile for a given MacAddress
	/// </summary>
	public class Multipath : System.Windows.Forms.UserControl
	{
		private const int DPISETTING=72;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ImageList mpimageList;

		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label lMac;
		private System.Windows.Forms.Label lSSID;
		private System.Windows.Forms.Label lRSSI;

		private byte[] Mac = new byte[6];
		private string MacText;

		private Font ThisFont;
		private Font RotatedFont;
		private Brush ThisBrush;
		private SolidBrush bb;

		/// <summary>
		/// Holds the scaled taps; 252 entries fit the larger tap count.
		/// </summary>
		private double[] mp = new Double[252];
		private SingleMacData smi;

		private Grid g;

		#region Disposer

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
				// These four objects are created in the constructor and released only here.
				ThisFont.Dispose();
				RotatedFont.Dispose();
				ThisBrush.Dispose();
				bb.Dispose();
			}
			base.Dispose( disposing );
		}
		
		#endregion

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Multipath));
			this.mpimageList = new System.Windows.Forms.ImageList();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.lMac = new System.Windows.Forms.Label();
			this.lSSID = new System.Windows.Forms.Label();
			this.lRSSI = new System.Windows.Forms.Label();
			this.SuspendLayout();

			// 
			// mpimageList
			// 
			this.mpimageList.ImageSize = new System.Drawing.Size(16, 16);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(0, 49);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(240, 200);
			// 
			// lMac
			// 
			this.lMac.BackColor = System.Drawing.Color.Navy;
			this.lMac.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.lMac.ForeColor = System.Drawing.Color.White;
			this.lMac.Location = new System.Drawing.Point(46, 51);
			this.lMac.Name = "lMac";
			this.lMac.Size = new System.Drawing.Size(168, 13);
			// 
			// lSSID
			// 
			this.lSSID.BackColor = System.Drawing.Color.Navy;
			this.lSSID.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.lSSID.ForeColor = System.Drawing.Color.White;
			this.lSSID.Location = new System.Drawing.Point(46, 64);
			this.lSSID.Name = "lSSID";
			this.lSSID.Size = new System.Drawing.Size(168, 13);
			// 
			// lRSSI
			// 
			this.lRSSI.BackColor = System.Drawing.Color.Navy;
			this.lRSSI.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.lRSSI.ForeColor = System.Drawing.Color.White;
			this.lRSSI.Location = new System.Drawing.Point(46, 77);
			this.lRSSI.Name = "lRSSI";
			this.lRSSI.Size = new System.Drawing.Size(168, 13);
			// 
			// Multipath
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.Navy;
			this.Controls.Add(this.lRSSI);
			this.Controls.Add(this.lSSID);
			this.Controls.Add(this.lMac);
			this.Controls.Add(this.pictureBox1);
			this.Name = "Multipath";
			this.Size = new System.Drawing.Size(240, 270);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.Multipath_Paint);
			this.ResumeLayout(false);

		}

		public Multipath(byte[] mac, uint channel, string ssid)
		{
			InitializeComponent();

			// Keeps the caller's array itself, not a copy.
			this.Mac = mac;

			lSSID.Text = ssid;

			g = new Grid(this, 1);
	
			g.Top = 110;
			g.Left = 30;
			g.Visible = true;
			g.Visible = true;
			g.BackColor = System.Drawing.Color.Red;
			// A Y span of 0..100 matches the scaling in NewData.
			g.SetDataRangeY(100, 0);
			g.SetDataRangeX(0, 252);
			g.SetGridRangeX(6, 198);
			g.SetGridRangeY(7, 117);

			g.BringToFront();

			lMac.BackColor = Color.FromArgb(0, 128, 192);
			lSSID.BackColor = Color.FromArgb(0, 128, 192);
			lRSSI.BackColor = Color.FromArgb(0, 128, 192);
			
			// BitConverter.ToString renders the bytes as hyphen-separated hex pairs, such as
			// 00-1A-2B.
			MacText = BitConverter.ToString(Mac);
			lMac.Text = MacText;

			smi = new SingleMacData();

			ThisFont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 8, 
				System.Drawing.FontStyle.Bold);

			RotatedFont = CreateRotatedFont("Tahoma", 270);

			ThisBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
			bb = new System.Drawing.SolidBrush(System.Drawing.Color.Orange);
		}

		public void SetParms(byte[] mac, uint channel, string ssid)
		{
			this.Mac = mac;

			MacText = BitConverter.ToString(Mac);
			lMac.Text = MacText;
			lSSID.Text = ssid;
		}

		public int NewData(SingleMacData smi_in)
		{
			double mpsum = 0;
			uint numTaps;

			smi = smi_in;

			// 252 taps for OFDM and 80 otherwise; smi.Mp must hold at least that many entries.
			if(smi.type == SingleMacData.DEMOD_TYPE_OFDM)
			{
				numTaps = 252;
			}
			else
			{
				numTaps = 80;
			}

			lRSSI.Text = smi.rssi.ToString();

			// The X range follows the tap count on every call.
			g.SetDataRangeX(0, numTaps);
			// Normalises each tap by the total energy. An all-zero profile makes mpsum 0, so it
			// is taken as 1 and every tap plots at 0.
			for(int i=0; i<numTaps; i++)
			{
				mpsum = mpsum + smi.Mp[i].MagSq;
			}
			if(mpsum == 0) mpsum = 1;

			for(uint i=0; i<numTaps; i++)
			{
				// Each tap becomes its share of total energy times 200, so a tap holding half the
				// energy plots at 100, the top of the Y range.
				mp[i] = smi.Mp[i].MagSq / mpsum;
				mp[i] *= 100;
				mp[i] *= 2;
				// Taps are rotated by numTaps/8 with wrap-around. For 252 taps the shift is 31, so
				// tap 0 lands at 31 and tap 221 at 0; for 80 taps the shift is 10.
				g.SetPoint(0, (i+numTaps/8)%numTaps, (int)mp[i]);
			}

			g.Display();

			this.Invalidate();

			return(0);		
		}

		private void Multipath_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		}

		private Font CreateRotatedFont(string fontname, int angleInDegrees)
		{
			LogFont logFont = new LogFont();

			Graphics gx = this.CreateGraphics();


			// A negative height asks for pixel character height; 8 points at 96 dpi gives -8*96/72
			// = -10.67, truncated to -10.
			logFont.Height = (int)(-1*8 * gx.DpiY/DPISETTING);
			gx.Dispose();
			// Escapement is in tenths of a degree, so 270 becomes 2700.
			logFont.Escapement = angleInDegrees * 10;
			logFont.Orientation = logFont.Escapement;
			logFont.Width = 0;
			logFont.Weight = 0;
			logFont.Italic = 0;
			logFont.Underline = 0;
			logFont.StrikeOut = 0;
			logFont.CharSet = LogFontCharSet.Default;
			logFont.OutPrecision = LogFontPrecision.Default;
			logFont.ClipPrecision = LogFontClipPrecision.Default;
			logFont.Quality = LogFontQuality.ClearType;
			logFont.PitchAndFamily = 0;
			logFont.FaceName = fontname;
			
			// Mono's Font.FromLogFont takes only its own LOGFONT, and a desktop font has no
			// escapement, so the font is built from the LOGFONT's face and pixel height.
			return new Font(logFont.FaceName, -logFont.Height, GraphicsUnit.Pixel);
		}
	}
}
