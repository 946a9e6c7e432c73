/*
 * Lists the security settings of one access point in a list box, above MAC, SSID and RSSI labels.
 * NewData rebuilds the list from the privacy flag of a SingleMacData. When RSN.Valid is set, it
 * also adds entries from the static RSN fields. Because RSN is shared, the constructor and
 * SetParms clear RSN.Valid, so a new access point shows no RSN details left over from a previous
 * one.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Mivavan
{
	/// <summary>
	/// Security Information for a given Mac Address.
	/// </summary>
	public class SEC : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lRSSI;
		private System.Windows.Forms.Label lSSID;
		private System.Windows.Forms.Label lMac;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.ListBox lbSecurity;

		private byte[] Mac = new byte[6];
		private string MacText;

		private Font ThisFont;
		private Brush ThisBrush;
		private SolidBrush bb;

		private SingleMacData smi;

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SEC));
			this.lRSSI = new System.Windows.Forms.Label();
			this.lSSID = new System.Windows.Forms.Label();
			this.lMac = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.lbSecurity = new System.Windows.Forms.ListBox();
			this.SuspendLayout();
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
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(0, 49);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(240, 200);
			// 
			// lbSecurity
			// 
			this.lbSecurity.BackColor = System.Drawing.Color.Teal;
			this.lbSecurity.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.lbSecurity.ForeColor = System.Drawing.Color.Yellow;
			this.lbSecurity.Location = new System.Drawing.Point(3, 94);
			this.lbSecurity.Name = "lbSecurity";
			this.lbSecurity.Size = new System.Drawing.Size(234, 132);
			this.lbSecurity.TabIndex = 4;
			// 
			// SEC
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.Teal;
			this.Controls.Add(this.lbSecurity);
			this.Controls.Add(this.lRSSI);
			this.Controls.Add(this.lSSID);
			this.Controls.Add(this.lMac);
			this.Controls.Add(this.pictureBox1);
			this.Name = "SEC";
			this.Size = new System.Drawing.Size(240, 270);
			this.ResumeLayout(false);

		}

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

		public SEC(byte[] mac, uint channel, string ssid)
		{
			InitializeComponent();

			// Keeps the caller's array itself, not a copy.
			this.Mac = mac;

			lSSID.Text = ssid;

			lMac.BackColor = Color.FromArgb(0, 128, 128);
			lSSID.BackColor = Color.FromArgb(0, 128, 128);
			lRSSI.BackColor = Color.FromArgb(0, 128, 128);

			// Rendered as hyphen-separated hex pairs.
			MacText = BitConverter.ToString(Mac);
			lMac.Text = MacText;

			// RSN is cleared whenever a new access point is shown, as HighThroughput does with HTData.
			RSN.Valid = false;

			smi = new SingleMacData();

			ThisFont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 8, 
				System.Drawing.FontStyle.Bold);

			ThisBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
			bb = new System.Drawing.SolidBrush(System.Drawing.Color.Orange);
		}

		public void SetParms(byte[] mac, uint channel, string ssid)
		{
			this.Mac = mac;

			MacText = BitConverter.ToString(Mac);
			lMac.Text = MacText;
			lSSID.Text = ssid;

			// Until RSN.Valid is set again elsewhere, NewData lists only the heading and privacy
			// lines.
			RSN.Valid = false;
		}

		public int NewData(SingleMacData smi_in)
		{
			smi = smi_in;

			lRSSI.Text = smi.rssi.ToString();

			// The list is rebuilt from scratch on each call, so entries never accumulate.
			lbSecurity.Items.Clear();
			string cipherSuites = "";

			lbSecurity.Items.Add("Security Information");
			lbSecurity.Items.Add("-----------------------------------");
			
			if(smi.Wep == true)
			{
				lbSecurity.Items.Add("Privacy: Enabled ");
			}
			else
			{
				lbSecurity.Items.Add("Privacy: Disabled");
			}
			
			if(RSN.Valid == true)
			{
				lbSecurity.Items.Add("Version: " + RSN.Version.ToString());

				lbSecurity.Items.Add("Group Cipher Suite: " + RSN.GroupCipherSuiteString);

				// At most 8 suites are listed even if the count is higher; each name gets a prefix
				// of three spaces.
				for(int p=0; p<(Math.Min((int)RSN.PairwiseCipherSuiteCount,8)); p++)
				{
					cipherSuites = cipherSuites + "   " + RSN.PairwiseCipherSuiteStrings[p];
				}
				lbSecurity.Items.Add("Pairwise Cipher Suite: " + cipherSuites);
				// The same buffer is emptied and reused for the AKM suites.
				cipherSuites = "";
				for(int p=0; p<(Math.Min((int)RSN.AKMSuiteCount,8)); p++)
				{
					cipherSuites = cipherSuites + "   " + RSN.AKMSuiteStrings[p];
				}
				lbSecurity.Items.Add("AKM Suite: " + cipherSuites);
				lbSecurity.Items.Add("RSN Capabilities: ");

				lbSecurity.Items.Add("     Pre-Auth: " + RSN.PreAuth.ToString() + "     No Pairwise: " + RSN.NoPair.ToString());
				lbSecurity.Items.Add("     PTKSA Replay Ctr: " + RSN.PTKSA.ToString() + "     GTKSA Replay Ctr: " + RSN.GTKSA.ToString());
			}

			// Queues a repaint after the list and RSSI label change.
			this.Invalidate();

			return(0);
		}
	}
}
