/*
 * Battery status panel that fills its parent and is redrawn every three seconds by a timer. All
 * values come from the static Battery class at paint time. When Battery.Coulomb is set, it draws a
 * percentage bar along with voltages, accuracy and power source; otherwise it shows only a low or
 * ok message. Each paint creates its own fonts, brushes, pen and format and disposes them before
 * returning.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Mivavan
{
	/// <summary>
	/// The Power Tab of the tab control
	/// </summary>
	public class Power : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer timer1;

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

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// timer1
			// 
			this.timer1.Enabled = true;
			this.timer1.Interval = 3000;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// Power
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(128)), ((System.Byte)(64)));
			this.Name = "Power";
			this.Size = new System.Drawing.Size(228, 267);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.Power_Paint);
			this.ResumeLayout(false);

		}

		public Power(Control c)
		{
			InitializeComponent();

			// Setting the parent first gives Dock Fill a container to size against.
			this.Parent = c;

			this.Enabled = true;
			this.Visible = true;
			this.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Show();
			this.Focus();
		}

		private void Power_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Outline and fill start identical; only the fill's width is scaled below.
			Rectangle scaleRectangle = new Rectangle(50, 150, 140, 30);
			Rectangle valueRectangle = new Rectangle(50, 150, 140, 30);

			RectangleF textRectangle = new RectangleF(10, 150, 220, 30);

			Font Monospace8	= new System.Drawing.Font(FontFamily.GenericMonospace, 8, 
				                                               System.Drawing.FontStyle.Bold);

			SolidBrush BlackBrush	= new System.Drawing.SolidBrush(System.Drawing.Color.Black);
			SolidBrush RedBrush		= new System.Drawing.SolidBrush(System.Drawing.Color.Red);
			SolidBrush WhiteBrush	= new System.Drawing.SolidBrush(System.Drawing.Color.White);
			Pen BlackPen            = new System.Drawing.Pen(System.Drawing.Color.Black);

			StringFormat sf = new StringFormat();
			sf.LineAlignment = StringAlignment.Center;
			sf.Alignment     = StringAlignment.Center;
			
			
			// The P flag is drawn near the bottom edge in either branch.
			if(Battery.UseCapacity == true)
			{
				e.Graphics.DrawString("P", Monospace8, BlackBrush,
					new PointF(10, 250), sf);
			}

			if(Battery.Coulomb == true)
			{
				e.Graphics.FillRectangle(WhiteBrush, scaleRectangle);
				// Integer arithmetic: 37% gives 140*37/100 = 51 pixels of red.
				valueRectangle.Width = ((valueRectangle.Width*Battery.Percent)/100);
				e.Graphics.FillRectangle(RedBrush, valueRectangle);
				e.Graphics.DrawRectangle(BlackPen, scaleRectangle);


				// textRectangle still has Y 150 here, so the percentage is centred on the bar.
				e.Graphics.DrawString(Battery.Percent.ToString() + "%", Monospace8, BlackBrush,
					textRectangle, sf);

				// Later lines reuse the same rectangle, moved to Y 40, 60, 80 and 100.
				textRectangle.Y = 40;
				e.Graphics.DrawString("Battery Voltage = " + Battery.BatteryVoltage.ToString() + " mV", 
					Monospace8, BlackBrush,
					textRectangle, sf);

				textRectangle.Y = 60;
				e.Graphics.DrawString("Supply Voltage = " + Battery.SupplyVoltage.ToString() + " mV", 
					Monospace8, BlackBrush,
					textRectangle, sf);

				textRectangle.Y = 80;
				if(Battery.Accurate == false)
				{
					e.Graphics.DrawString("Inaccurate", Monospace8, BlackBrush,
						textRectangle, sf);
				}
				else
				{
					e.Graphics.DrawString("Accurate", Monospace8, BlackBrush,
						textRectangle, sf);
				}
				textRectangle.Y = 100;
				if(Battery.ExtPower == false)
				{
					e.Graphics.DrawString("Internal Power", Monospace8, BlackBrush,
						textRectangle, sf);
				}
				else
				{
					e.Graphics.DrawString("External Power", Monospace8, BlackBrush,
						textRectangle, sf);
				}
			}
			else
			{
				// Without coulomb data only the low or ok state is shown.
				textRectangle.Y = 40;

				if(Battery.Low == true)
				{
					e.Graphics.DrawString("Battery is Low", Monospace8, BlackBrush,
						textRectangle, sf);
				}
				else
				{
					e.Graphics.DrawString("Battery is Ok", Monospace8, BlackBrush,
						textRectangle, sf);
				}
			}
			Monospace8.Dispose();
			BlackBrush.Dispose();
			RedBrush.Dispose();
			WhiteBrush.Dispose();
			BlackPen.Dispose();
			sf.Dispose();
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// Queues Power_Paint, which rereads Battery.
			this.Invalidate();
		}

	}
}
