/*
 * Shows a strip of buttons for picking a preset channel and reports the pick through the Return
 * event. The constructor builds thirteen channel buttons whose Text and Tag both hold a channel
 * number from ChannelFromIndex. It also adds an All button and a close button. Each button's
 * MouseUp handler calls OnReturn with a ReturnEventArgs: the channel number for a channel button,
 * 0 for All and -1 for the close button.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Mivavan
{
	/// <summary>
	/// Summary description for PresetA.
	/// </summary>
	public class PresetA : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Must have a subscriber before any button is released. OnReturn raises it without a null
        /// check, so with no subscriber it throws NullReferenceException.
        /// </summary>
        public event ReturnEventHandler Return;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;

        private ColorButton[] Channel = new ColorButton[13];
        /// <summary>
        /// Channel numbers by button index. Index 12, channel 165, is placed separately from the
        /// grid.
        /// </summary>
        private short[] ChannelFromIndex = new short[13] { 36, 40, 44, 48, 52, 56, 60, 64, 149, 153, 157, 161, 165 };

        private ColorButton Ok;
        private ColorButton All;

		public PresetA(Control c)
		{
			InitializeComponent();

			this.Parent = c;
			this.Left = 0;
			this.Top = 205;
			this.Width = 240;
			this.Height = 60;
			this.Visible = true;
			this.Enabled = true;

            short v;
            // The first twelve channels form a grid of six columns by two rows: i/2 picks the
            // column, spaced 33 pixels apart, and i%2 picks the row. For i = 5 (channel 56), that
            // gives Left 2 + 2*33 = 68 and Top 18 + 20 = 38.
            for(short i=0; i<12; i++)
            {
                v = ChannelFromIndex[i];

                Channel[i] = new ColorButton();
                Channel[i].Parent = this;
                Channel[i].Left = 2 + (i/2)*33;
                Channel[i].Top = 18 + (i%2)*20;
                Channel[i].Width = 30;
                Channel[i].Height = 20;
                Channel[i].BackColor = Color.LightGreen;
                Channel[i].ForeColor = Color.White;
                Channel[i].PushColor = Color.LightGreen;
                Channel[i].PopColor = Color.Green;
                Channel[i].Enabled = true;
                Channel[i].Visible = true;
                Channel[i].Text = v.ToString();
                Channel[i].Type = ColorButton.TYPE_SINGLE_STATE;
                Channel[i].MouseUp += new MouseEventHandler(Channel_MouseUp);
                // Tag holds the boxed short that Channel_MouseUp unboxes. Storing any other type
                // there would make that cast throw InvalidCastException.
                Channel[i].Tag = v;
            }

            // The last channel sits in the bottom row at the right, under the All button.
            v = ChannelFromIndex[12];
            Channel[12] = new ColorButton();
            Channel[12].Parent = this;
            Channel[12].Left = 200;
            Channel[12].Top = 38;
            Channel[12].Width = 30;
            Channel[12].Height = 20;
            Channel[12].BackColor = Color.LightGreen;
            Channel[12].ForeColor = Color.White;
            Channel[12].PushColor = Color.LightGreen;
            Channel[12].PopColor = Color.Green;
            Channel[12].Enabled = true;
            Channel[12].Visible = true;
            Channel[12].Text = v.ToString();
            Channel[12].Type = ColorButton.TYPE_SINGLE_STATE;
            Channel[12].MouseUp += new MouseEventHandler(Channel_MouseUp);
            Channel[12].Tag = v;


            // ALL Button
            this.All = new ColorButton();
            this.All.Parent = this;
            this.All.Left = 207;
            this.All.Top = 18;
            this.All.Width = 30;
            this.All.Height = 20;
            this.All.BackColor = Color.LightGreen;
            this.All.ForeColor = Color.White;
            this.All.PushColor = Color.LightGreen;
            this.All.PopColor = Color.Green;
            this.All.Enabled = true;
            this.All.Visible = true;
            this.All.Text = "All";
            this.All.Type = ColorButton.TYPE_SINGLE_STATE;
            this.All.MouseUp += new MouseEventHandler(All_MouseUp);
            // The Tags of All and Ok are boxed ints that no handler reads. Their return codes come
            // from their own handlers.
            this.All.Tag = 0;

            // OK Button
            this.Ok = new ColorButton();
            this.Ok.Parent = this;
            this.Ok.Left = 221;
            this.Ok.Top = 3;
            this.Ok.Width = 16;
            this.Ok.Height = 16;
            this.Ok.BackColor = Color.Red;
            this.Ok.ForeColor = Color.White;
            this.Ok.Enabled = true;
            this.Ok.Visible = true;
            this.Ok.Text = "X";
            this.Ok.Type = ColorButton.TYPE_SINGLE_STATE;
            this.Ok.MouseUp += new MouseEventHandler(Ok_MouseUp);
            this.Ok.Tag = -1;
		}

        private void All_MouseUp(object sender, MouseEventArgs e)
        {
            OnReturn(new ReturnEventArgs(0));
        }

        /// <summary>
        /// The channel number travels in the button's Tag, so one handler serves all thirteen
        /// channel buttons.
        /// </summary>
        private void Channel_MouseUp(object sender, MouseEventArgs e)
        {
            ColorButton CB = (ColorButton) sender;
            OnReturn(new ReturnEventArgs((short)(CB.Tag)));
            return;
        }
        
        private void Ok_MouseUp(object sender, MouseEventArgs e)
        {
            OnReturn(new ReturnEventArgs(-1));
        }


        protected virtual void OnReturn(ReturnEventArgs e)
        {
            Return(this, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose( disposing );
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(172, 17);
            this.label1.Text = "Preset 802.11a 5GHz";
            // 
            // PresetA
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.label1);
            this.Name = "PresetA";
            this.Size = new System.Drawing.Size(240, 80);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Carries the chosen channel number, 0 for All or -1 for the close button. It cannot be
        /// changed after construction.
        /// </summary>
        public class ReturnEventArgs : EventArgs
        {
            private int button;

            public ReturnEventArgs(int button)
            {

                this.button = button;
            }

            public int Button
            {
                get
                {
                    return this.button;
                }
              
            }
        }
       
        public delegate void ReturnEventHandler(object sender, ReturnEventArgs e);
    }
}
