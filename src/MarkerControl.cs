/*
 * Builds a 240 by 60 marker panel inside a caller-supplied parent and reports every button press
 * through a single Return event. The constructor lays out nine ColorButtons at fixed positions,
 * two rows of four plus a small X in the corner, and wires each one to a handler. Each handler
 * updates the shared status field and calls OnReturn with a BTN_ code, or -1 for the X. A listener
 * therefore tells presses apart by ReturnEventArgs.Button. On/Off and Track forward their own
 * State, and the other buttons send 1.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Mivavan
{
    public class MarkerControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// InitializeComponent runs before the parent is set. The panel is then placed at a fixed
		/// 0,205 with default anchoring, so it does not move when the parent is resized.
		/// </summary>
		public MarkerControl(Control c)
		{
			InitializeComponent();

			this.Parent = c;
			this.Left = 0;
			this.Top = 205;
			this.Width = 240;
			this.Height = 60;
			this.Visible = true;
			this.Enabled = true;

			// On/Off is a push-pop button, and OnOff_Click reads its toggled State. The Tag values
			// given here and below are never read in this class, which tells buttons apart by
			// handler and BTN_ code instead.
			OnOff = new ColorButton();
			OnOff.Parent = this;
			OnOff.Left = 3;
			OnOff.Top = 3;
			OnOff.Width = 45;
			OnOff.Height = 30;
			OnOff.BackColor = Color.Green;
			OnOff.ForeColor = Color.White;
			OnOff.PushColor = Color.LightGreen;
			OnOff.PopColor = Color.Green;
			OnOff.Enabled = true;
			OnOff.Visible = true;
			OnOff.Text = "On";
			OnOff.Type = ColorButton.TYPE_PUSHPOP_STATE;
			OnOff.Click += new System.EventHandler(this.OnOff_Click);
			OnOff.Tag = 0;


			Center = new ColorButton();
			Center.Parent = this;
			Center.Left = 58;
			Center.Top = 3;
			Center.Width = 45;
			Center.Height = 30;
			Center.BackColor = Color.LightGreen;
			Center.ForeColor = Color.White;
			Center.PushColor = Color.LightGreen;
			Center.PopColor = Color.Green;
			Center.Enabled = true;
			Center.Visible = true;
			Center.Text = "Center";
			Center.Type = ColorButton.TYPE_SINGLE_STATE;
			Center.Click += new System.EventHandler(this.Center_Click);
			Center.Tag = 1;


			Peak = new ColorButton();
			Peak.Parent = this;
			Peak.Left = 113;
			Peak.Top = 3;
			Peak.Width = 45;
			Peak.Height = 30;
			Peak.BackColor = Color.LightGreen;
			Peak.ForeColor = Color.White;
			Peak.PushColor = Color.LightGreen;
			Peak.PopColor = Color.Green;
			Peak.Enabled = true;
			Peak.Visible = true;
			Peak.Text = "Peak";
			Peak.Type = ColorButton.TYPE_SINGLE_STATE;
			Peak.Click += new System.EventHandler(this.Peak_Click);
			Peak.Tag = 2;


			Track = new ColorButton();
			Track.Parent = this;
			Track.Left = 168;
			Track.Top = 3;
			Track.Width = 45;
			Track.Height = 30;
			Track.BackColor = Color.LightGreen;
			Track.ForeColor = Color.White;
			Track.PushColor = Color.LightGreen;
			Track.PopColor = Color.Green;
			Track.Enabled = true;
			Track.Visible = true;
			Track.Text = "Track";
			Track.Type = ColorButton.TYPE_PUSHPOP_STATE;
			Track.Click += new System.EventHandler(this.Track_Click);
			Track.Tag = 2;



			// The second row holds four shorter buttons, 20 pixels high. Each one always reports
			// status 1 with its own BTN_ code.
			LeftFast = new ColorButton();
			LeftFast.Parent = this;
			LeftFast.Left = 3;
			LeftFast.Top = 35;
			LeftFast.Width = 45;
			LeftFast.Height = 20;
			LeftFast.BackColor = Color.Blue;
			LeftFast.ForeColor = Color.White;
			LeftFast.PushColor = Color.Blue;
			LeftFast.PopColor = Color.DarkBlue;
			LeftFast.Enabled = true;
			LeftFast.Visible = true;
			LeftFast.Text = "<<";
			LeftFast.Type = ColorButton.TYPE_SINGLE_STATE;
			LeftFast.Click += new System.EventHandler(this.LeftFast_Click);
			LeftFast.Tag = 2;


			LeftSlow = new ColorButton();
			LeftSlow.Parent = this;
			LeftSlow.Left = 58;
			LeftSlow.Top = 35;
			LeftSlow.Width = 45;
			LeftSlow.Height = 20;
			LeftSlow.BackColor = Color.Blue;
			LeftSlow.ForeColor = Color.White;
			LeftSlow.PushColor = Color.Blue;
			LeftSlow.PopColor = Color.DarkBlue;
			LeftSlow.Enabled = true;
			LeftSlow.Visible = true;
			LeftSlow.Text = "<";
			LeftSlow.Type = ColorButton.TYPE_SINGLE_STATE;
			LeftSlow.Click += new System.EventHandler(this.LeftSlow_Click);
			LeftSlow.Tag = 2;



			RightSlow = new ColorButton();
			RightSlow.Parent = this;
			RightSlow.Left = 113;
			RightSlow.Top = 35;
			RightSlow.Width = 45;
			RightSlow.Height = 20;
			RightSlow.BackColor = Color.Blue;
			RightSlow.ForeColor = Color.White;
			RightSlow.PushColor = Color.Blue;
			RightSlow.PopColor = Color.DarkBlue;
			RightSlow.Enabled = true;
			RightSlow.Visible = true;
			RightSlow.Text = ">";
			RightSlow.Type = ColorButton.TYPE_SINGLE_STATE;
			RightSlow.Click += new System.EventHandler(this.RightSlow_Click);
			RightSlow.Tag = 2;



			RightFast = new ColorButton();
			RightFast.Parent = this;
			RightFast.Left = 168;
			RightFast.Top = 35;
			RightFast.Width = 45;
			RightFast.Height = 20;
			RightFast.BackColor = Color.Blue;
			RightFast.ForeColor = Color.White;
			RightFast.PushColor = Color.Blue;
			RightFast.PopColor = Color.DarkBlue;
			RightFast.Enabled = true;
			RightFast.Visible = true;
			RightFast.Text = ">>";
			RightFast.Type = ColorButton.TYPE_SINGLE_STATE;
			RightFast.Click += new System.EventHandler(this.RightFast_Click);
			RightFast.Tag = 2;


			// The X button is subscribed to MouseUp rather than Click, and its Type is left at the
			// ColorButton default.
			Ok = new ColorButton();
			Ok.Parent = this;
			Ok.Left = 221;
			Ok.Top = 3;
			Ok.Width = 16;
			Ok.Height = 16;
			Ok.BackColor = Color.Red;
			Ok.ForeColor = Color.White;
			Ok.PushColor = Color.DarkRed;
			Ok.PopColor = Color.Red;
			Ok.Enabled = true;
			Ok.Visible = true;
			Ok.Text = "X";
			Ok.MouseUp +=new MouseEventHandler(Ok_MouseUp);
			Ok.Tag = -1;
		}



		/// <summary>
		/// Reports button -1 with whatever status the last press left, without changing status. For
		/// example, after Track has sent its State, X resends that same State.
		/// </summary>
		private void Ok_MouseUp(object sender, MouseEventArgs e)
		{
			this.OnReturn(new ReturnEventArgs(-1,status));
		}

		private void OnOff_Click(object sender, System.EventArgs e)
		{
			ColorButton b = (ColorButton)sender;
			// status takes the toggled state from the button itself, so the value sent depends on
			// how ColorButton tracks push-pop presses. It stays in status until another handler
			// overwrites it.
			status = b.State;
			this.OnReturn(new ReturnEventArgs(BTN_ONOFF,status));
		}

		private void Center_Click(object sender, System.EventArgs e)
		{
			ColorButton b = (ColorButton)sender;
			// Momentary buttons always send status 1, which overwrites any state left by On/Off or
			// Track.
			status = 1;
			this.OnReturn(new ReturnEventArgs(BTN_CENTER,status));
		}

		private void Peak_Click(object sender, System.EventArgs e)
		{
			ColorButton b = (ColorButton)sender;
			status = 1;
			this.OnReturn(new ReturnEventArgs(BTN_PEAK,status));
		}

		private void Track_Click(object sender, System.EventArgs e)
		{
			ColorButton b = (ColorButton)sender;
			status = b.State;
			this.OnReturn(new ReturnEventArgs(BTN_TRACK,status));
		}

		private void LeftFast_Click(object sender, System.EventArgs e)
		{
			ColorButton b = (ColorButton)sender;
			status = 1;
			this.OnReturn(new ReturnEventArgs(BTN_LEFT_FAST,status));
		}

		private void LeftSlow_Click(object sender, System.EventArgs e)
		{
			ColorButton b = (ColorButton)sender;
			status = 1;
			this.OnReturn(new ReturnEventArgs(BTN_LEFT_SLOW,status));
		}

		private void RightFast_Click(object sender, System.EventArgs e)
		{
			ColorButton b = (ColorButton)sender;
			status = 1;
			this.OnReturn(new ReturnEventArgs(BTN_RIGHT_FAST,status));
		}


		private void RightSlow_Click(object sender, System.EventArgs e)
		{
			ColorButton b = (ColorButton)sender;
			status = 1;
			this.OnReturn(new ReturnEventArgs(BTN_RIGHT_SLOW,status));
		}

		/// <summary>
		/// Raises Return with button -1 and the current status, the same as the X button.
		/// </summary>
		private void MarkerControl_Return(object sender, EventArgs e)
		{
			this.OnReturn(new ReturnEventArgs(-1,status));		
		}

		#region class ReturnEventArgs
		/// <summary>
		/// An immutable pair of the BTN_ code (or -1) and the status sent with it. Both values are
		/// fixed at construction.
		/// </summary>
		public class ReturnEventArgs : EventArgs
		{
			// local variables
			int button, status;

			// constructor
			public ReturnEventArgs(int button,int status)
			{
				this.button = button;
				this.status = status;
			}

			// property
			public int Button
			{
				get { return button; }
			}
			public int Status
			{
				get { return status; }
			}
		}
		#endregion
		#region class ReturnEventHandler
		public delegate void ReturnEventHandler(object sender, ReturnEventArgs e);
		#endregion

		/// <summary>
		/// Codes start at 1. The value -1 is sent by the X button and by MarkerControl_Return, and
		/// 0 is never sent.
		/// </summary>
		public const int BTN_ONOFF = 1;
		public const int BTN_CENTER = 2;
		public const int BTN_PEAK = 3;
		public const int BTN_TRACK = 4;
		public const int BTN_LEFT_FAST = 5;
		public const int BTN_LEFT_SLOW = 6;
		public const int BTN_RIGHT_FAST = 7;
		public const int BTN_RIGHT_SLOW = 8;

		private System.ComponentModel.IContainer components;

		public ColorButton OnOff;
		public ColorButton Center;
		public ColorButton Peak;
		public ColorButton Track;
		public ColorButton Ok;
		public ColorButton LeftFast;
		public ColorButton LeftSlow;
		public ColorButton RightFast;
		public ColorButton RightSlow;
		/// <summary>
		/// The last status sent by any handler. It starts at 0 and is shared by all buttons.
		/// </summary>
		private int status=0;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The container is disposed only on the managed path, and base.Dispose runs in both
			// cases.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// MarkerControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Name = "MarkerControl";
			this.Size = new System.Drawing.Size(240, 60);
			this.ResumeLayout(false);

		}
		#endregion
	
		public event ReturnEventHandler Return;

		/// <summary>
		/// Return is invoked directly, so at least one handler must be subscribed before any button
		/// is pressed. With no subscriber, the null delegate throws NullReferenceException.
		/// </summary>
		protected virtual void OnReturn(ReturnEventArgs e)
		{
			Return(this,e);
		}


	}
}
