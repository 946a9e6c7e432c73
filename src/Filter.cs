/*
 * Dialog form holding the filter settings: an inactivity timeout, a choice about the security list
 * and an RSSI threshold, all laid out by InitializeComponent when the form is built. The Ok and
 * Cancel buttons are ColorButton instances built in Filter_Load, not by the designer, so they
 * exist only once the form has loaded. Both of their handlers simply close the form. The Edit
 * Security List button opens a Security form as a modal dialog and disposes it when it returns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Mivavan
{
	public class Filter : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.CheckBox cbInactivity;
		private System.Windows.Forms.CheckBox cbSecurity;
		private System.Windows.Forms.RadioButton rbInList;
		private System.Windows.Forms.RadioButton rbNotInList;
		private System.Windows.Forms.CheckBox cbThreshold;
		private System.Windows.Forms.NumericUpDown nudRemove;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button bSecurity;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.NumericUpDown nudRSSI;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Created in Filter_Load, not in InitializeComponent, so these stay null until the form's
		/// Load event has run.
		/// </summary>
		private ColorButton	Ok;
		private ColorButton	Cancel;

		public Filter()
		{
			InitializeComponent();
		}

		private void Filter_Load(object sender, System.EventArgs e)
		{
			Ok			= new ColorButton();
			// Setting Parent places the button in this form's controls. Top 240 puts both buttons
			// below the RSSI row at y 172.
			Ok.Parent	= this;
			Ok.Left		= 20;
			Ok.Top		= 240;
			Ok.Width	= 80;
			Ok.Height	= 20;
			Ok.BackColor= Color.LightGreen;
			Ok.ForeColor= Color.White;
			Ok.PushColor= Color.LightGreen;
			Ok.PopColor	= Color.Green;
			Ok.Enabled	= true;
			Ok.Visible	= true;
			Ok.Text		= "Ok";
			Ok.Type		= ColorButton.TYPE_SINGLE_STATE;
			Ok.Click	+= new System.EventHandler(this.Ok_Click);
			Ok.Tag		= 1;

			Cancel			= new ColorButton();
			Cancel.Parent	= this;
			Cancel.Left		= 140;
			Cancel.Top		= 240;
			Cancel.Width	= 80;
			Cancel.Height	= 20;
			Cancel.BackColor= Color.Pink;
			Cancel.ForeColor= Color.White;
			Cancel.PushColor= Color.Pink;
			Cancel.PopColor	= Color.Red;
			Cancel.Enabled	= true;
			Cancel.Visible	= true;
			Cancel.Text		= "Cancel";
			Cancel.Type		= ColorButton.TYPE_SINGLE_STATE;
			Cancel.Click	+= new System.EventHandler(this.Cancel_Click);
			Cancel.Tag		= 1;
		}

		private void bSecurity_Click(object sender, System.EventArgs e)
		{
			Security box2 = new Security();

			// ShowDialog blocks until the Security form closes. A modally shown form is hidden,
			// not disposed, when it closes, so Dispose is needed to release it.
			box2.ShowDialog();
			box2.Dispose();
		}

		private void cbSecurity_CheckedChanged(object sender, System.EventArgs e)
		{
			// The list options apply only while filtering by the security list.
			rbInList.Enabled	= cbSecurity.Checked;
			rbNotInList.Enabled	= cbSecurity.Checked;
		}

		private void Ok_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void Cancel_Click(object sender, EventArgs e)
		{
			this.Close();

		}
		#region Windows Form Designer generated code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Child components are released only on an explicit Dispose call, not on the finalizer
			// path.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}		 

		/// <summary>
		/// Designer-built layout. nudRemove allows 5 to 120 seconds and starts at 60. In nudRSSI's
		/// Decimal arrays the last int -2147483648 sets the sign bit, so the range is -100 to -40
		/// dBm and it starts at -100. The security radio buttons, with "not in list" checked, start
		/// disabled; checking the Security box enables them.
		/// </summary>
		private void InitializeComponent() 
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.cbInactivity = new System.Windows.Forms.CheckBox();
			this.cbSecurity = new System.Windows.Forms.CheckBox();
			this.rbInList = new System.Windows.Forms.RadioButton();
			this.rbNotInList = new System.Windows.Forms.RadioButton();
			this.cbThreshold = new System.Windows.Forms.CheckBox();
			this.nudRemove = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.bSecurity = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.nudRSSI = new System.Windows.Forms.NumericUpDown();
			this.SuspendLayout();
			// 
			// cbInactivity
			// 
			this.cbInactivity.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.cbInactivity.Location = new System.Drawing.Point(3, 3);
			this.cbInactivity.Name = "cbInactivity";
			this.cbInactivity.Size = new System.Drawing.Size(100, 20);
			this.cbInactivity.TabIndex = 1;
			this.cbInactivity.Text = "Inactivity";
			// 
			// cbSecurity
			// 
			this.cbSecurity.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.cbSecurity.Location = new System.Drawing.Point(3, 49);
			this.cbSecurity.Name = "cbSecurity";
			this.cbSecurity.Size = new System.Drawing.Size(115, 25);
			this.cbSecurity.TabIndex = 2;
			this.cbSecurity.Text = "Security";
			this.cbSecurity.CheckedChanged += new System.EventHandler(this.cbSecurity_CheckedChanged);
			// 
			// rbInList
			// 
			this.rbInList.Enabled = false;
			this.rbInList.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.rbInList.Location = new System.Drawing.Point(16, 68);
			this.rbInList.Name = "rbInList";
			this.rbInList.Size = new System.Drawing.Size(206, 20);
			this.rbInList.TabIndex = 3;
			this.rbInList.TabStop = false;
			this.rbInList.Text = "Show MAC's in Security List";
			// 
			// rbNotInList
			// 
			this.rbNotInList.Checked = true;
			this.rbNotInList.Enabled = false;
			this.rbNotInList.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.rbNotInList.Location = new System.Drawing.Point(16, 94);
			this.rbNotInList.Name = "rbNotInList";
			this.rbNotInList.Size = new System.Drawing.Size(214, 23);
			this.rbNotInList.TabIndex = 4;
			this.rbNotInList.Text = "Show MAC\'s Not In Security List";
			// 
			// cbThreshold
			// 
			this.cbThreshold.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.cbThreshold.Location = new System.Drawing.Point(3, 149);
			this.cbThreshold.Name = "cbThreshold";
			this.cbThreshold.Size = new System.Drawing.Size(157, 20);
			this.cbThreshold.TabIndex = 5;
			this.cbThreshold.Text = "RSSI Threshold";
			// 
			// nudRemove
			// 
			this.nudRemove.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.nudRemove.Location = new System.Drawing.Point(126, 26);
			this.nudRemove.Maximum = new System.Decimal(new int[] {
																	  120,
																	  0,
																	  0,
																	  0});
			this.nudRemove.Minimum = new System.Decimal(new int[] {
																	  5,
																	  0,
																	  0,
																	  0});
			this.nudRemove.Name = "nudRemove";
			this.nudRemove.Size = new System.Drawing.Size(58, 20);
			this.nudRemove.TabIndex = 7;
			this.nudRemove.Value = new System.Decimal(new int[] {
																	60,
																	0,
																	0,
																	0});
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.label2.Location = new System.Drawing.Point(16, 26);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(110, 20);
			this.label2.Text = "Remove MAC after ";
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.label3.Location = new System.Drawing.Point(183, 26);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(55, 20);
			this.label3.Text = "seconds.";
			// 
			// bSecurity
			// 
			this.bSecurity.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.bSecurity.Location = new System.Drawing.Point(32, 123);
			this.bSecurity.Name = "bSecurity";
			this.bSecurity.Size = new System.Drawing.Size(198, 20);
			this.bSecurity.TabIndex = 10;
			this.bSecurity.Text = "Edit Security List";
			this.bSecurity.Click += new System.EventHandler(this.bSecurity_Click);
			// 
			// label4
			// 
			this.label4.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.label4.Location = new System.Drawing.Point(203, 172);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(35, 20);
			this.label4.Text = "dBm.";
			// 
			// label5
			// 
			this.label5.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.label5.Location = new System.Drawing.Point(16, 172);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(111, 20);
			this.label5.Text = "Show MAC\'s above ";
			// 
			// nudRSSI
			// 
			this.nudRSSI.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.nudRSSI.Location = new System.Drawing.Point(133, 172);
			this.nudRSSI.Maximum = new System.Decimal(new int[] {
																	40,
																	0,
																	0,
																	-2147483648});
			this.nudRSSI.Minimum = new System.Decimal(new int[] {
																	100,
																	0,
																	0,
																	-2147483648});
			this.nudRSSI.Name = "nudRSSI";
			this.nudRSSI.Size = new System.Drawing.Size(58, 20);
			this.nudRSSI.TabIndex = 13;
			this.nudRSSI.Value = new System.Decimal(new int[] {
																  100,
																  0,
																  0,
																  -2147483648});
			// 
			// Filter
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.ClientSize = new System.Drawing.Size(238, 255);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.nudRSSI);
			this.Controls.Add(this.bSecurity);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.nudRemove);
			this.Controls.Add(this.cbThreshold);
			this.Controls.Add(this.rbNotInList);
			this.Controls.Add(this.rbInList);
			this.Controls.Add(this.cbSecurity);
			this.Controls.Add(this.cbInactivity);
			this.Menu = this.mainMenu1;
			this.Name = "Filter";
			this.Text = "Filter";
			this.Load += new System.EventHandler(this.Filter_Load);
			this.ResumeLayout(false);

		}
		#endregion

	}
	
}
