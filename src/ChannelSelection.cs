/*
 * Lets the user pick which 2.4 GHz and 5 GHz channels go into the frequency list held by BAG. On
 * load it builds numbered check boxes in a grid of five per row, adds a set of ColorButtons, and
 * then ticks the boxes for channels already in BAG.FrequencyList. The band buttons only set or
 * clear boxes. Nothing reaches BAG until Ok_Click copies the boxes into two bool arrays and calls
 * BAG.SetFrequencyList, while Cancel closes without calling BAG. 5 GHz boxes are addressed by
 * their position in AHBand, and AHBandReverse turns a channel number back into that position.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Mivavan
{
	/// <summary>
	/// Summary description for ChannelSelection.
	/// </summary>
	public class ChannelSelection : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MainMenu mainMenu1;
		/// <summary>
		/// Indexed by 2.4 GHz channel number starting at 1, so slot 0 is never filled by the load
		/// loop.
		/// </summary>
		private System.Windows.Forms.CheckBox[] bg_channels = new CheckBox[15];
        /// <summary>
        /// Indexed by position in AHBand, not by channel number: the box at position i shows
        /// channel AHBand[i].
        /// </summary>
        private System.Windows.Forms.CheckBox[] ah_channels = new CheckBox[26];
		private ColorButton SelectBG;
		private ColorButton ClearBG;
		private ColorButton SelectUNIL;
		private ColorButton SelectUNIM;
		private ColorButton SelectUNIH;
		private ColorButton SelectA;
		private ColorButton SelectH;
		private ColorButton ClearAH;
		private ColorButton Ok;
		private ColorButton Cancel;

		/// <summary>
		/// Maps a check box position to its 5 GHz channel number. The loops start at 1, so entry 0
		/// is never used as a channel. For example, position 1 is channel 36 and position 20 is
		/// channel 149.
		/// </summary>
		private int[] AHBand = { 0, 36, 40, 44, 48, 52, 56, 60, 64, 100, 104, 108, 112, 116, 120, 124, 128, 132, 136, 140, 149, 153, 157, 161, 165 };
		/// <summary>
		/// Inverse of AHBand, filled in ChannelSelection_Load. It is indexed by channel number,
		/// sized so 165 fits, and holds the check box position, e.g. AHBandReverse[149] = 20;
		/// channel numbers not in AHBand read as 0.
		/// </summary>
		private int[] AHBandReverse = new int[167];

		/// <summary>
		/// The check boxes and buttons are not created here. InitializeComponent only hooks
		/// ChannelSelection_Load, which builds them, so those fields stay null until the form has
		/// loaded.
		/// </summary>
		public ChannelSelection()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components is disposed only on an explicit Dispose call, where disposing is true,
			// and not on the finalizer path.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChannelSelection));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.SuspendLayout();
            // 
            // ChannelSelection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(338, 372);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Menu = this.mainMenu1;
            this.Name = "ChannelSelection";
            this.Text = "Channel Selection";
            this.Load += new System.EventHandler(this.ChannelSelection_Load);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Builds every control at run time and then reflects the current BAG selection. The steps
		/// must stay in this order, because the final loop reads both box arrays and AHBandReverse.
		/// </summary>
		private void ChannelSelection_Load(object sender, System.EventArgs e)
		{
			BackColor = Color.PeachPuff;

			//
			// Set up Background channels check boxes
			//
			for (int i = 1; i <= BAG.CHANNELCOUNT2GHZ; i++)
			{
				bg_channels[i] = new CheckBox();
				bg_channels[i].Parent = this;
				bg_channels[i].Visible = true;
				bg_channels[i].Enabled = true;
				bg_channels[i].Checked = false;
				bg_channels[i].Text = i.ToString();
				// Five boxes per row, 48 pixels apart and 15 pixels per row. For example, channel
				// 7 gives Left = 5 + 1*48 = 53 and Top = 30 + 1*15 = 45.
				bg_channels[i].Left = 5 + ((i - 1) % 5) * 48;
				bg_channels[i].Top = 30 + ((i - 1) / 5) * 15;
				bg_channels[i].Height = 15;
				bg_channels[i].Width = 40;
			}

			// Creates each 5 GHz box and fills AHBandReverse in the same pass, so a channel gets a
			// reverse entry exactly when it gets a box.
			for (int i = 1; i < BAG.CHANNELCOUNT5GHZ; i++)
			{
				AHBandReverse[AHBand[i]] = i;
				ah_channels[i] = new CheckBox();
				ah_channels[i].Parent = this;
				ah_channels[i].Visible = true;
				ah_channels[i].Enabled = true;
				ah_channels[i].Checked = false;
				// The label shows the channel number, e.g. 149, while the array index stays the
				// position, e.g. 20.
				ah_channels[i].Text = AHBand[i].ToString();
				ah_channels[i].Left = 5 + ((i - 1) % 5) * 48;
				// Same five-per-row grid as the 2.4 GHz boxes, but starting at Top 110, below the
				// 2.4 GHz buttons at Top 80. Position 20 lands at Left 197 and Top 155.
				ah_channels[i].Top = 110 + ((i - 1) / 5) * 15;
				ah_channels[i].Height = 15;
				ah_channels[i].Width = 40;
			}

			// Select All BG
			SelectBG = new ColorButton();
			// Each button is parented to the form, placed at fixed pixel coordinates, given its
			// two colors and wired to its Click handler. The 2.4 GHz pair sits at Top 80.
			SelectBG.Parent = this;
			SelectBG.Left = 20;
			SelectBG.Top = 80;
			SelectBG.Width = 80;
			SelectBG.Height = 20;
			SelectBG.BackColor = Color.LightGreen;
			SelectBG.ForeColor = Color.White;
			SelectBG.PushColor = Color.LightGreen;
			SelectBG.PopColor = Color.Green;
			SelectBG.Enabled = true;
			SelectBG.Visible = true;
			SelectBG.Text = "Select All BG";
			SelectBG.Type = ColorButton.TYPE_SINGLE_STATE;
			SelectBG.Click += new System.EventHandler(this.SelectBG_Click);
			SelectBG.Tag = 1;

			//Clear All BG
			ClearBG = new ColorButton();
			ClearBG.Parent = this;
			ClearBG.Left = 140;
			ClearBG.Top = 80;
			ClearBG.Width = 80;
			ClearBG.Height = 20;
			ClearBG.BackColor = Color.Pink;
			ClearBG.ForeColor = Color.White;
			ClearBG.PushColor = Color.Pink;
			ClearBG.PopColor = Color.Red;
			ClearBG.Enabled = true;
			ClearBG.Visible = true;
			ClearBG.Text = "Clear All BG";
			ClearBG.Type = ColorButton.TYPE_SINGLE_STATE;
			ClearBG.Click += new System.EventHandler(this.ClearBG_Click);
			ClearBG.Tag = 1;

			// Select All A
			SelectA = new ColorButton();
			SelectA.Parent = this;
			// The five 5 GHz band buttons form one row at Top 190, each 46 pixels wide, at Left 5,
			// 51, 97, 143 and 189.
			SelectA.Left = 5;
			SelectA.Top = 190;
			SelectA.Width = 46;
			SelectA.Height = 20;
			SelectA.BackColor = Color.LightGreen;
			SelectA.ForeColor = Color.White;
			SelectA.PushColor = Color.LightGreen;
			SelectA.PopColor = Color.Green;
			SelectA.Enabled = true;
			SelectA.Visible = true;
			SelectA.Text = "All A";
			SelectA.Type = ColorButton.TYPE_SINGLE_STATE;
			SelectA.Click += new System.EventHandler(this.SelectA_Click);
			SelectA.Tag = 1;

			// Select All H
			SelectH = new ColorButton();
			SelectH.Parent = this;
			SelectH.Left = 51;
			SelectH.Top = 190;
			SelectH.Width = 46;
			SelectH.Height = 20;
			SelectH.BackColor = Color.LightGreen;
			SelectH.ForeColor = Color.White;
			SelectH.PushColor = Color.LightGreen;
			SelectH.PopColor = Color.Green;
			SelectH.Enabled = true;
			SelectH.Visible = true;
			SelectH.Text = "All H";
			SelectH.Type = ColorButton.TYPE_SINGLE_STATE;
			SelectH.Click += new System.EventHandler(this.SelectH_Click);
			SelectH.Tag = 1;

			// Select UNIL
			SelectUNIL = new ColorButton();
			SelectUNIL.Parent = this;
			SelectUNIL.Left = 97;
			SelectUNIL.Top = 190;
			SelectUNIL.Width = 46;
			SelectUNIL.Height = 20;
			SelectUNIL.BackColor = Color.LightGreen;
			SelectUNIL.ForeColor = Color.White;
			SelectUNIL.PushColor = Color.LightGreen;
			SelectUNIL.PopColor = Color.Green;
			SelectUNIL.Enabled = true;
			SelectUNIL.Visible = true;
			SelectUNIL.Text = "UNII Lo";
			SelectUNIL.Type = ColorButton.TYPE_SINGLE_STATE;
			SelectUNIL.Click += new System.EventHandler(this.SelectUNIL_Click);
			SelectUNIL.Tag = 1;

			// Select UNIM
			SelectUNIM = new ColorButton();
			SelectUNIM.Parent = this;
			SelectUNIM.Left = 143;
			SelectUNIM.Top = 190;
			SelectUNIM.Width = 46;
			SelectUNIM.Height = 20;
			SelectUNIM.BackColor = Color.LightGreen;
			SelectUNIM.ForeColor = Color.White;
			SelectUNIM.PushColor = Color.LightGreen;
			SelectUNIM.PopColor = Color.Green;
			SelectUNIM.Enabled = true;
			SelectUNIM.Visible = true;
			SelectUNIM.Text = "UNII Mid";
			SelectUNIM.Type = ColorButton.TYPE_SINGLE_STATE;
			SelectUNIM.Click += new System.EventHandler(this.SelectUNIM_Click);
			SelectUNIM.Tag = 1;

			// Select UNIH
			SelectUNIH = new ColorButton();
			SelectUNIH.Parent = this;
			SelectUNIH.Left = 189;
			SelectUNIH.Top = 190;
			SelectUNIH.Width = 46;
			SelectUNIH.Height = 20;
			SelectUNIH.BackColor = Color.LightGreen;
			SelectUNIH.ForeColor = Color.White;
			SelectUNIH.PushColor = Color.LightGreen;
			SelectUNIH.PopColor = Color.Green;
			SelectUNIH.Enabled = true;
			SelectUNIH.Visible = true;
			SelectUNIH.Text = "UNII Hi";
			SelectUNIH.Type = ColorButton.TYPE_SINGLE_STATE;
			SelectUNIH.Click += new System.EventHandler(this.SelectUNIH_Click);
			SelectUNIH.Tag = 1;

			//Clear All AH
			ClearAH = new ColorButton();
			ClearAH.Parent = this;
			ClearAH.Left = 5;
			ClearAH.Top = 215;
			ClearAH.Width = 230;
			ClearAH.Height = 20;
			ClearAH.BackColor = Color.Pink;
			ClearAH.ForeColor = Color.White;
			ClearAH.PushColor = Color.Pink;
			ClearAH.PopColor = Color.Red;
			ClearAH.Enabled = true;
			ClearAH.Visible = true;
			ClearAH.Text = "Clear All AH";
			ClearAH.Type = ColorButton.TYPE_SINGLE_STATE;
			ClearAH.Click += new System.EventHandler(this.ClearAH_Click);
			ClearAH.Tag = 1;

			// OK
			Ok = new ColorButton();
			Ok.Parent = this;
			Ok.Left = 20;
			Ok.Top = 240;
			Ok.Width = 80;
			Ok.Height = 20;
			Ok.BackColor = Color.LightGreen;
			Ok.ForeColor = Color.White;
			Ok.PushColor = Color.LightGreen;
			Ok.PopColor = Color.Green;
			Ok.Enabled = true;
			Ok.Visible = true;
			Ok.Text = "Ok";
			Ok.Type = ColorButton.TYPE_SINGLE_STATE;
			Ok.Click += new System.EventHandler(this.Ok_Click);
			Ok.Tag = 1;

			//Cancel
			Cancel = new ColorButton();
			Cancel.Parent = this;
			Cancel.Left = 140;
			Cancel.Top = 240;
			Cancel.Width = 80;
			Cancel.Height = 20;
			Cancel.BackColor = Color.Pink;
			Cancel.ForeColor = Color.White;
			Cancel.PushColor = Color.Pink;
			Cancel.PopColor = Color.Red;
			Cancel.Enabled = true;
			Cancel.Visible = true;
			Cancel.Text = "Cancel";
			Cancel.Type = ColorButton.TYPE_SINGLE_STATE;
			Cancel.Click += new System.EventHandler(this.Cancel_Click);
			Cancel.Tag = 1;

			// Set the checkboxes for the current channel selection
			int channel;
			// Pre-ticks the boxes for the current selection, so opening the dialog and pressing Ok
			// hands back the same set of checked channels.
			for (int i = 0; i < BAG.FrequencyListLength; i++)
			{
				channel = BAG.StepToChannel(BAG.FrequencyList[i]);
				// Channel numbers up to 14 index bg_channels directly. Higher numbers go through
				// AHBandReverse, e.g. 36 becomes position 1 and 161 becomes position 23.
				if (channel <= 14)
					bg_channels[channel].Checked = true;
				else
					ah_channels[AHBandReverse[channel]].Checked = true;

			}
		}
		/// <summary>
		/// Copies the check box states into arrays indexed the same way as the boxes, passes them
		/// to BAG and closes. Slot 0 of each array stays false.
		/// </summary>
		private void Ok_Click(object sender, System.EventArgs e)
		{
			bool[] bg = new bool[15];
			bool[] ah = new bool[25];
			for (int i = 1; i <= BAG.CHANNELCOUNT2GHZ; i++)
			{
				if (bg_channels[i].Checked)
					bg[i] = true;
				else
					bg[i] = false;
			}
			// Positions 1 to 24 cover the AHBand entries 36 through 165.
			for (int i = 1; i <= 24; i++)
			{
				if (ah_channels[i].Checked)
					ah[i] = true;
				else
					ah[i] = false;
			}

			// In ah, position i stands for channel AHBand[i], not for channel i, so BAG receives
			// positions rather than 5 GHz channel numbers.
			BAG.SetFrequencyList(bg, ah);
			Close();
		}
		// Close without making any changes
		private void Cancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}
		// Clear all AH channels
		private void ClearAH_Click(object sender, System.EventArgs e)
		{
			// Unticks positions 1 to 24, which are all the 5 GHz boxes used by Ok_Click.
			for (int i = 1; i <= 24; i++)
			{
				ah_channels[i].Checked = false;
			}
		}
		/// <summary>
		/// Positions 20 to 23 are channels 149, 153, 157 and 161. Like the other select handlers,
		/// it only ticks boxes and leaves the others unchanged.
		/// </summary>
		private void SelectUNIH_Click(object sender, System.EventArgs e)
		{
			ah_channels[20].Checked = true;
			ah_channels[21].Checked = true;
			ah_channels[22].Checked = true;
			ah_channels[23].Checked = true;
		}
		/// <summary>
		/// Positions 5 to 8 are channels 52, 56, 60 and 64.
		/// </summary>
		private void SelectUNIM_Click(object sender, System.EventArgs e)
		{
			ah_channels[5].Checked = true;
			ah_channels[6].Checked = true;
			ah_channels[7].Checked = true;
			ah_channels[8].Checked = true;
		}
		/// <summary>
		/// Positions 1 to 4 are channels 36, 40, 44 and 48.
		/// </summary>
		private void SelectUNIL_Click(object sender, System.EventArgs e)
		{
			ah_channels[1].Checked = true;
			ah_channels[2].Checked = true;
			ah_channels[3].Checked = true;
			ah_channels[4].Checked = true;
		}
		// Select All 5.4 GHz Channels
		private void SelectH_Click(object sender, System.EventArgs e)
		{
			// Positions 9 to 19 are channels 100 through 140.
			for (int i = 9; i <= 19; i++)
			{
				ah_channels[i].Checked = true;
			}
		}
		private void ClearBG_Click(object sender, System.EventArgs e)
		{
			// Unticks every 2.4 GHz box; the 5 GHz boxes are untouched.
			for (int i = 1; i <= BAG.CHANNELCOUNT2GHZ; i++)
			{
				bg_channels[i].Checked = false;
			}
		}
		// Select All Background Channels
		private void SelectBG_Click(object sender, System.EventArgs e)
		{
			for (int i = 1; i <= BAG.CHANNELCOUNT2GHZ; i++)
			{
				bg_channels[i].Checked = true;
			}
		}
		/// <summary>
		/// Ticks the same positions as the UNII Lo, Mid and Hi buttons together: 1 to 8 and 20 to
		/// 23.
		/// </summary>
		private void SelectA_Click(object sender, System.EventArgs e)
		{
			ah_channels[1].Checked = true;
			ah_channels[2].Checked = true;
			ah_channels[3].Checked = true;
			ah_channels[4].Checked = true;
			ah_channels[5].Checked = true;
			ah_channels[6].Checked = true;
			ah_channels[7].Checked = true;
			ah_channels[8].Checked = true;
			ah_channels[20].Checked = true;
			ah_channels[21].Checked = true;
			ah_channels[22].Checked = true;
			ah_channels[23].Checked = true;

		}
	}
}
