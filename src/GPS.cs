/*
 * Shows one GPS record as text in nine bold value labels beside nine fixed captions on a 240 x 218
 * panel. The constructor lays the labels out and attaches the panel to its parent. The caller then
 * passes each GPSData to Update, which rewrites every value label from that record's fields. No
 * state is kept between calls except the label texts.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Mivavan
{
	/// <summary>
	/// The GPS tab: position, altitude, date and time, satellites, DOP and lock of the latest GPS
	/// record. Every value shows "--" until the first Update.
	/// </summary>
	public class GPS : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label lLatitude;
		private System.Windows.Forms.Label lLongitude;
		private System.Windows.Forms.Label lAltitude;
		private System.Windows.Forms.Label lDate;
		private System.Windows.Forms.Label lTime;
		private System.Windows.Forms.Label lVisSats;
		private System.Windows.Forms.Label lTrkSats;
		private System.Windows.Forms.Label lDop;
		private System.Windows.Forms.Label lLock;

		#region Disposer

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.lLatitude = new System.Windows.Forms.Label();
			this.lLongitude = new System.Windows.Forms.Label();
			this.lAltitude = new System.Windows.Forms.Label();
			this.lDate = new System.Windows.Forms.Label();
			this.lTime = new System.Windows.Forms.Label();
			this.lVisSats = new System.Windows.Forms.Label();
			this.lTrkSats = new System.Windows.Forms.Label();
			this.lDop = new System.Windows.Forms.Label();
			this.lLock = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(12, 10);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(100, 18);
			this.label1.Text = "Latitude";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(12, 28);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(100, 18);
			this.label2.Text = "Longitude";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(12, 46);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(100, 18);
			this.label3.Text = "Altitude";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(12, 64);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(100, 18);
			this.label4.Text = "Date";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(12, 82);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(100, 18);
			this.label5.Text = "Time (GPS)";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(12, 100);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(100, 18);
			this.label6.Text = "Satellites Visible";
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(12, 118);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(100, 18);
			this.label7.Text = "Satellites Tracked";
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(12, 136);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(100, 18);
			this.label8.Text = "DOP";
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(12, 154);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(100, 18);
			this.label9.Text = "Lock";
			// 
			// lLatitude
			// 
			this.lLatitude.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.lLatitude.Location = new System.Drawing.Point(118, 10);
			this.lLatitude.Name = "lLatitude";
			this.lLatitude.Size = new System.Drawing.Size(116, 18);
			this.lLatitude.Text = "--";
			// 
			// lLongitude
			// 
			this.lLongitude.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.lLongitude.Location = new System.Drawing.Point(118, 28);
			this.lLongitude.Name = "lLongitude";
			this.lLongitude.Size = new System.Drawing.Size(116, 18);
			this.lLongitude.Text = "--";
			// 
			// lAltitude
			// 
			this.lAltitude.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.lAltitude.Location = new System.Drawing.Point(118, 46);
			this.lAltitude.Name = "lAltitude";
			this.lAltitude.Size = new System.Drawing.Size(116, 18);
			this.lAltitude.Text = "--";
			// 
			// lDate
			// 
			this.lDate.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.lDate.Location = new System.Drawing.Point(118, 64);
			this.lDate.Name = "lDate";
			this.lDate.Size = new System.Drawing.Size(116, 18);
			this.lDate.Text = "--";
			// 
			// lTime
			// 
			this.lTime.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.lTime.Location = new System.Drawing.Point(118, 82);
			this.lTime.Name = "lTime";
			this.lTime.Size = new System.Drawing.Size(116, 18);
			this.lTime.Text = "--";
			// 
			// lVisSats
			// 
			this.lVisSats.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.lVisSats.Location = new System.Drawing.Point(118, 100);
			this.lVisSats.Name = "lVisSats";
			this.lVisSats.Size = new System.Drawing.Size(116, 18);
			this.lVisSats.Text = "--";
			// 
			// lTrkSats
			// 
			this.lTrkSats.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.lTrkSats.Location = new System.Drawing.Point(118, 118);
			this.lTrkSats.Name = "lTrkSats";
			this.lTrkSats.Size = new System.Drawing.Size(116, 18);
			this.lTrkSats.Text = "--";
			// 
			// lDop
			// 
			this.lDop.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.lDop.Location = new System.Drawing.Point(118, 136);
			this.lDop.Name = "lDop";
			this.lDop.Size = new System.Drawing.Size(116, 18);
			this.lDop.Text = "--";
			// 
			// lLock
			// 
			this.lLock.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.lLock.Location = new System.Drawing.Point(118, 154);
			this.lLock.Name = "lLock";
			this.lLock.Size = new System.Drawing.Size(116, 18);
			this.lLock.Text = "--";
			// 
			// GPS
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(224)), ((System.Byte)(128)));
			this.ForeColor = System.Drawing.Color.Black;
			this.Controls.Add(this.lLock);
			this.Controls.Add(this.lDop);
			this.Controls.Add(this.lTrkSats);
			this.Controls.Add(this.lVisSats);
			this.Controls.Add(this.lTime);
			this.Controls.Add(this.lDate);
			this.Controls.Add(this.lAltitude);
			this.Controls.Add(this.lLongitude);
			this.Controls.Add(this.lLatitude);
			this.Controls.Add(this.label9);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Name = "GPS";
			this.Size = new System.Drawing.Size(240, 218);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Placed at top, left in c, below the tab menu; it fills the 240 x 218 tab area.
		/// </summary>
		public GPS(Control c, int top, int left)
		{
			// This has to run first, because the label fields stay null until InitializeComponent
			// creates them.
			InitializeComponent();

			this.Parent = c;
			this.Top = top;
			this.Left = left;
			this.Enabled = true;
			this.Visible = true;
			this.Show();
			this.Focus();
		}

		/// <summary>
		/// Shows the fields GPSData.Load filled. Latitude is a magnitude with the hemisphere in
		/// LatitudeSign; longitude is signed, negative for west.
		/// </summary>
		public void Update(GPSData g)
		{
			// A null record leaves the last values on screen, so each label keeps "--" until the
			// first non-null record arrives.
			if (g == null)
			{
				return;
			}

			// LatitudeSign 0 gives N and any other value gives S. For example, LatDegrees 51.5
			// with sign 1 shows "51.50000° S".
			lLatitude.Text = g.LatDegrees.ToString("0.00000") + "\u00B0 " + ((g.LatitudeSign == 0) ? "N" : "S");
			// The figure is the absolute value of LonDegrees, but the hemisphere comes from the
			// sign of Longitude. For example, LonDegrees -0.12345 with a negative Longitude shows
			// "0.12345° W".
			lLongitude.Text = Math.Abs(g.LonDegrees).ToString("0.00000") + "\u00B0 " + ((g.Longitude < 0) ? "W" : "E");
			// A non-zero AltitudeDirection is taken as below the reference (like LatitudeSign).
			lAltitude.Text = ((g.AltitudeDirection == 0) ? "" : "-") + g.Altitude.ToString() + " m";
			// The year is padded to four digits and the month and day to two each.
			lDate.Text = g.Year.ToString("0000") + "-" + g.Month.ToString("00") + "-" + g.Day.ToString("00");
			// Each part is padded to two digits, so 9, 5 and 3 show as "09:05:03".
			lTime.Text = g.Hour.ToString("00") + ":" + g.Minute.ToString("00") + ":" + g.Second.ToString("00");
			lVisSats.Text = g.VisSats.ToString();
			lTrkSats.Text = g.TrkSats.ToString();
			lDop.Text = g.Dop.ToString();
			// If both flags are set, 3D wins. If neither is set, the label shows "None".
			if (g.Lock3D)
			{
				lLock.Text = "3D";
			}
			else if (g.Lock2D)
			{
				lLock.Text = "2D";
			}
			else
			{
				lLock.Text = "None";
			}
		}
	}
}
