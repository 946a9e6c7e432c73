using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

namespace Mivavan
{
	/// <summary>
	/// Summary description for PowerCtrl.
	/// </summary>
	public class PowerCtrl : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Panel pVertLeft;
		private System.Windows.Forms.Panel pVertRight;
		private System.Windows.Forms.Panel pTop;
		private System.Windows.Forms.Panel pBottom;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.Timer timer1;

        private bool flasher = true; // Used to flash empty symbol.

		public PowerCtrl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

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

		#region Componenet Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PowerCtrl));
			this.pVertLeft = new System.Windows.Forms.Panel();
			this.pVertRight = new System.Windows.Forms.Panel();
			this.pTop = new System.Windows.Forms.Panel();
			this.pBottom = new System.Windows.Forms.Panel();
			this.imageList1 = new System.Windows.Forms.ImageList();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// pVertLeft
			// 
			this.pVertLeft.BackColor = System.Drawing.Color.Black;
			this.pVertLeft.Location = new System.Drawing.Point(0, 0);
			this.pVertLeft.Name = "pVertLeft";
			this.pVertLeft.Size = new System.Drawing.Size(2, 32);
			// 
			// pVertRight
			// 
			this.pVertRight.BackColor = System.Drawing.Color.White;
			this.pVertRight.Location = new System.Drawing.Point(48, 0);
			this.pVertRight.Name = "pVertRight";
			this.pVertRight.Size = new System.Drawing.Size(2, 32);
			// 
			// pTop
			// 
			this.pTop.BackColor = System.Drawing.Color.Black;
			this.pTop.Location = new System.Drawing.Point(0, 0);
			this.pTop.Name = "pTop";
			this.pTop.Size = new System.Drawing.Size(50, 2);
			// 
			// pBottom
			// 
			this.pBottom.BackColor = System.Drawing.Color.White;
			this.pBottom.Location = new System.Drawing.Point(0, 30);
			this.pBottom.Name = "pBottom";
			this.pBottom.Size = new System.Drawing.Size(50, 2);
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(32, 32);
			this.imageList1.Images.Clear();
			this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
			this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
			// 
			// timer1
			// 
			this.timer1.Enabled = true;
			this.timer1.Interval = 3000;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// PowerCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.Gray;
			this.Controls.Add(this.pBottom);
			this.Controls.Add(this.pTop);
			this.Controls.Add(this.pVertRight);
			this.Controls.Add(this.pVertLeft);
			this.Name = "PowerCtrl";
			this.Size = new System.Drawing.Size(32, 32);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.PowerCtrl_Paint);
			this.ResumeLayout(false);

		}
		#endregion

		private void PowerCtrl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Toggle the state of the flasher variable.
			if(flasher)
				flasher = false;
			else
				flasher = true;

			// If there is no battery support we won't show anything.
			if(!Mivavan.Battery.Coulomb)
				return;

			// If external power then show the plug.
			if(Mivavan.Battery.ExtPower)
			{
				using (Image plug = imageList1.Images[0])
				{
					e.Graphics.DrawImage(plug, 0, 0);
				}
				return;
			}

			// If the power is less than 10% then blink.
			if(Mivavan.Battery.Percent > 10 || flasher)
			{
				using (Image battery = imageList1.Images[1])
				{
					e.Graphics.DrawImage(battery, 0, 0);
				}
				// Draw the level indicator.
				Brush b = new SolidBrush(Color.Red);
				// The fill rises from pixel 27 up to 20 pixels high. At 55 percent, h is 11 and
				// top is 16; at 0 percent nothing is filled.
				int h = (20 * Mivavan.Battery.Percent) / 100;
				int top = 27 - h;
				Rectangle r = new Rectangle(8, top , 16, h);
				e.Graphics.FillRectangle(b, r);
				b.Dispose();
			}
			else
			{
				// The background is not painted, so the off phase clears the symbol itself.
				e.Graphics.Clear(this.BackColor);
			}
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// Flash faster right before going dead.
			if(Mivavan.Battery.Percent < 10 && !Mivavan.Battery.ExtPower)
				timer1.Interval = 500;
			else 
				timer1.Interval = 3000;

			this.Invalidate();
		}

		/// <summary>
		/// The parts not drawn over are left as they were on screen.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			//Don't paint background to avoid flicker
		}
	}
}
