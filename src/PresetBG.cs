/*
 * Builds a 240-pixel-wide strip with fourteen numbered channel buttons, an "All" button and an "X"
 * button, placed inside the control passed to the constructor. Releasing any button raises the
 * Return event with a code: the channel number 1 to 14, 0 for All, or -1 for X. The caller
 * subscribes to Return to learn which button was chosen.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Mivavan
{
	/// <summary>
	/// Summary description for PresetBG.
	/// </summary>
	public class PresetBG : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;


		#region Window Scale Method
		
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Designer Support

		/// <summary>
		/// This method is required for Designer support - Do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Font = new Font("Tahoma", 10F, FontStyle.Bold);
			this.label1.Location = new System.Drawing.Point(3, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(172, 17);
			this.label1.Text = "Preset 802.11bg 2.4GHz";
			// 
			// PresetBG
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.label1);
			this.Name = "PresetBG";
			this.Size = new System.Drawing.Size(240, 80);
			this.ResumeLayout(false);

		}
		#endregion

		private System.Windows.Forms.Label label1;
		private ColorButton Ok;
		private ColorButton All;
		/// <summary>
		/// Fifteen slots let channel numbers index the array directly; slot 0 is never filled and
		/// stays null.
		/// </summary>
		private ColorButton[] Channel = new ColorButton[15];


		#endregion // Window Scale Method

		public PresetBG(Control c)
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			// Place the PresetBG in the parent window.
			this.Parent = c;
			this.Left = 0;
			this.Top = 205;
			this.Width = 240;
			// This height of 60 replaces the 80 set by InitializeComponent; the lower button row
			// ends at 38 + 20 = 58.
			this.Height = 60;
			this.Visible = true;
			this.Enabled = true;

			// Setup channel option buttons.
			for(short i=1; i<=14; i++)
			{
				Channel[i] = new ColorButton();
				Channel[i].Parent = this;
				// Buttons fill columns of two, so channel 5 gets left 2 + 2*30 = 62 and top 18,
				// and channel 6 gets left 62 and top 38.
				Channel[i].Left = 2 + (i-1)/2*30;
				Channel[i].Top = 18 + (i-1) % 2 * 20;
				Channel[i].Width = 25;
				Channel[i].Height = 20;
				Channel[i].BackColor = Color.LightGreen;
				Channel[i].ForeColor = Color.White;
				Channel[i].PushColor = Color.LightGreen;
				Channel[i].PopColor = Color.Green;
				Channel[i].Enabled = true;
				Channel[i].Visible = true;
				Channel[i].Text = i.ToString();
				Channel[i].Type = ColorButton.TYPE_SINGLE_STATE;
				Channel[i].MouseUp += new MouseEventHandler(this.Channel_MouseUp);
				// The channel number is stored as a boxed short, which Channel_MouseUp reads back
				// to report the choice.
				Channel[i].Tag = i;
			}

			// Setup the All button
			All = new ColorButton();
			All.Parent = this;
			All.Left = 212;
			All.Top = 18;
			All.Width = 25;
			All.Height = 20;
			All.BackColor = Color.LightGreen;
			All.ForeColor = Color.White;
			All.PushColor = Color.LightGreen;
			All.PopColor = Color.Green;
			All.Enabled = true;
			All.Visible = true;
			All.Text = "All";
			All.Type = ColorButton.TYPE_SINGLE_STATE;
			All.MouseUp += new MouseEventHandler(this.All_MouseUp);
			All.Tag = 0;

            Ok = new ColorButton();
			Ok.Parent = this;
			Ok.Left = 221;
			Ok.Top = 3;
			Ok.Width = 16;
			Ok.Height = 16;
			Ok.BackColor = Color.Red;
			Ok.ForeColor = Color.White;
			Ok.Enabled = true;
			Ok.Visible = true;
			Ok.Text = "X";
			Ok.Type = ColorButton.TYPE_SINGLE_STATE;
			Ok.MouseUp += new MouseEventHandler(this.Ok_MouseUp);
			Ok.Tag = -1;
		}
		
		private void All_MouseUp(object sender, MouseEventArgs e)
		{
			OnReturn(new ReturnEventArgs(0));
		}

		private void Channel_MouseUp(object sender, MouseEventArgs e)
		{
			ColorButton temp = (ColorButton) sender;
			// Convert.ToInt16 turns the boxed Tag back into a number, which widens to int for
			// ReturnEventArgs.
			OnReturn(new ReturnEventArgs(Convert.ToInt16(temp.Tag)));
		}

		private void Ok_MouseUp(object sender, MouseEventArgs e)
		{
			// The value -1 keeps the X button apart from the channel codes 1 to 14 and from All
			// (0).
			OnReturn(new ReturnEventArgs(-1));
		}

		public delegate void ReturnEventHandler(object sender, ReturnEventArgs e);
		public event ReturnEventHandler Return;
		protected virtual void OnReturn(ReturnEventArgs e) { Return(this, e); }

		public class ReturnEventArgs : EventArgs
		{
			/// <summary>
			/// Holds the code reported to Return handlers: 1 to 14, 0 or -1.
			/// </summary>
			int button;
			public ReturnEventArgs(int button) { this.button = button; }
			public int Button { get { return button; } }
		}
	}
}
