/*
 * A panel at the same position and size as TraceControl, with threshold and delay spin boxes and
 * ON/OFF radio buttons whose changes go straight to BAG. Return reports 2 for the X button, 5 when
 * the trigger is turned on and 6 when it is turned off. Like TraceControl's event, it needs a
 * handler before use. The constructor rebuilds the threshold range around BAG.SpecParms.RefLevel,
 * replacing the range set in InitializeComponent.
 */
namespace Mivavan {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    public class TriggerControl : UserControl {

        private ColorButton Ok;

        public class ReturnEventArgs : EventArgs {
		   private int decision;

		   public ReturnEventArgs(int decision) {
			   this.decision=decision;
		   }
		
		   public int Decision { get { return decision;}}
	   }

        public delegate void ReturnEventHandler(object sender, ReturnEventArgs e);
        public event ReturnEventHandler Return;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.NumericUpDown nudThreshold;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown nudDelay;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton rbOn;
        private System.Windows.Forms.RadioButton rbOff;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;

	    public TriggerControl(Control c) {
            InitializeComponent();
		    this.Parent = c;
            this.Left=0;
		    this.Top=205;
		    this.Width=240;
		    this.Height=60;
            this.Visible=true;
            this.Enabled=true;

            Ok= new ColorButton();
			Ok.Parent=this;
			Ok.Left=221;
			Ok.Top=3 ;
			Ok.Width=16 ;
			Ok.Height=16;
			Ok.BackColor=Color.Red ;
			Ok.ForeColor=Color.White ;
			Ok.Enabled=true;
			Ok.Visible=true;
			Ok.Text="X" ;
			Ok.Type=ColorButton.TYPE_SINGLE_STATE ;
			Ok.MouseUp += new MouseEventHandler(Ok_MouseUp);
			Ok.Tag=-1 ;

            // The ValueChanged handler is already attached here, so if these lines change the
            // value, BAG.SetTriggerLevel is called during construction.
            nudThreshold.Maximum = BAG.SpecParms.RefLevel;
            nudThreshold.Minimum = BAG.SpecParms.RefLevel - 20;
            nudThreshold.Value = BAG.SpecParms.RefLevel;

        }

        private void Ok_MouseUp(object sender, MouseEventArgs e) {
		    this.OnReturn(new ReturnEventArgs(2));
	    }

        protected virtual void OnReturn(ReturnEventArgs e) {
		   Return(this, e);
	    }	

        private void rbOn_CheckedChanged(object sender, EventArgs e) {
            RadioButton l = (RadioButton) sender;
            // CheckedChanged also fires on the button that becomes unchecked; this test keeps one
            // Return per switch.
            if(l.Checked) {
               BAG.SetSpan(20.0);
               BAG.SetTriggerOn();
               this.OnReturn(new ReturnEventArgs(5));
            }
        }

        private void rbOff_CheckedChanged(object sender, EventArgs e) {
            RadioButton l = (RadioButton) sender;
            if(l.Checked) {
               BAG.SetTriggerOff();
               this.OnReturn(new ReturnEventArgs(6));
            }

        }

        private void nudThreshold_ValueChanged(object sender, EventArgs e) {
            // The cast to short drops any fraction of the spin box value.
            BAG.SetTriggerLevel((short)nudThreshold.Value);
        }

        private void nudDelay_ValueChanged(object sender, EventArgs e) {
            // The spin box counts in the units shown on its label, and the value sent to BAG is
            // eight times that, so the maximum of 10 sends 80.
            BAG.SetTriggerDelay((ushort)(nudDelay.Value * 8));
        }

        protected override void Dispose( bool disposing ) {
            if( disposing ) {
                if(components != null) {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }


        /// <summary>
        /// rbOff is checked before its handler is attached, so building the control does not turn
        /// the trigger off or raise Return.
        /// </summary>
        private void InitializeComponent() {
            this.nudThreshold = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.nudDelay = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.rbOn = new System.Windows.Forms.RadioButton();
            this.rbOff = new System.Windows.Forms.RadioButton();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.SuspendLayout();

            this.nudThreshold.BackColor = System.Drawing.Color.White;
            this.nudThreshold.Font = new System.Drawing.Font(new System.Drawing.FontFamily("Tahoma"), 8F, System.Drawing.FontStyle.Bold);
            this.nudThreshold.Increment = new System.Decimal(new int[] {5, 0, 0, 0});
            this.nudThreshold.Location = new System.Drawing.Point(66, 11);
            this.nudThreshold.Maximum = new System.Decimal(new int[] {20, 0, 0, -2147483648});
            this.nudThreshold.Minimum = new System.Decimal(new int[] {90, 0, 0, -2147483648});
            this.nudThreshold.Name = "nudThreshold";
            this.nudThreshold.Size = new System.Drawing.Size(58, 20);
            this.nudThreshold.TabIndex = 0;
            this.nudThreshold.Value = new System.Decimal(new int[] {80, 0, 0, -2147483648});
            this.nudThreshold.ValueChanged += new System.EventHandler(this.nudThreshold_ValueChanged);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font(new System.Drawing.FontFamily("Tahoma"), 8F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(3, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(63, 20);
            this.label1.Text = "Threshold";
            // 
            // nudDelay
            // 
            this.nudDelay.Font = new System.Drawing.Font(new System.Drawing.FontFamily("Tahoma"), 8F, System.Drawing.FontStyle.Bold);
            this.nudDelay.Location = new System.Drawing.Point(66, 37);
            this.nudDelay.Maximum = new System.Decimal(new int[] {10, 0, 0, 0});
            this.nudDelay.Name = "nudDelay";
            this.nudDelay.Size = new System.Drawing.Size(58, 20);
            this.nudDelay.TabIndex = 2;
            this.nudDelay.ValueChanged += new System.EventHandler(this.nudDelay_ValueChanged);
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font(new System.Drawing.FontFamily("Tahoma"), 8F, System.Drawing.FontStyle.Bold);
            this.label2.Location = new System.Drawing.Point(3, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(36, 20);
            this.label2.Text = "Delay";
            // 
            // rbOn
            // 
            this.rbOn.Font = new System.Drawing.Font(new System.Drawing.FontFamily("Tahoma"), 8F, System.Drawing.FontStyle.Bold);
            this.rbOn.Location = new System.Drawing.Point(183, 22);
            this.rbOn.Name = "rbOn";
            this.rbOn.Size = new System.Drawing.Size(54, 19);
            this.rbOn.TabIndex = 4;
            this.rbOn.TabStop = false;
            this.rbOn.Text = "ON";
            this.rbOn.CheckedChanged += new System.EventHandler(this.rbOn_CheckedChanged);
            // 
            // rbOff
            // 
            this.rbOff.Checked = true;
            this.rbOff.Font = new System.Drawing.Font(new System.Drawing.FontFamily("Tahoma"), 8F, System.Drawing.FontStyle.Bold);
            this.rbOff.Location = new System.Drawing.Point(183, 40);
            this.rbOff.Name = "rbOff";
            this.rbOff.Size = new System.Drawing.Size(54, 19);
            this.rbOff.TabIndex = 5;
            this.rbOff.Text = "OFF";
            this.rbOff.CheckedChanged += new System.EventHandler(this.rbOff_CheckedChanged);
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font(new System.Drawing.FontFamily("Tahoma"), 8F, System.Drawing.FontStyle.Bold);
            this.label3.Location = new System.Drawing.Point(130, 14);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(37, 20);
            this.label3.Text = "dBm";
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font(new System.Drawing.FontFamily("Tahoma"), 8F, System.Drawing.FontStyle.Bold);
            this.label4.Location = new System.Drawing.Point(130, 40);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(47, 20);
            this.label4.Text = "x .1 us";
            // 
            // TriggerControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.DarkGoldenrod;
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.rbOff);
            this.Controls.Add(this.rbOn);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.nudDelay);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.nudThreshold);
            this.Name = "TriggerControl";
            this.Size = new System.Drawing.Size(240, 60);
            this.ResumeLayout(false);
        }
    }
}
