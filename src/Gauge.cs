using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Mivavan
{
	/// <summary>
	/// Needle meter for the Antenna Alignment screen. It spans -100 dBm (left) to -20 dBm (right)
	/// on a half circle, with a white needle for the current level and a red mark for the held
	/// peak. The owner places it (Top, Left) and decides when the peak rises or is reset.
	/// </summary>
	public class Gauge : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;

		private const short GaugeMin = -100;
		private const short GaugeMax = -20;

		private short GaugeValue = GaugeMin;
		private short GaugePeak = GaugeMin;

		// Centre and radius of the scale arc; the bottom 20 pixels hold the two text readouts.
		private const int CenterX = 120;
		private const int CenterY = 102;
		private const int Radius = 82;

		private Bitmap MemBmp = new Bitmap(240, 130);
		private Font ScaleFont;
		private Font TextFont;

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				MemBmp.Dispose();
				ScaleFont.Dispose();
				TextFont.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// Gauge
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.Black;
			this.Name = "Gauge";
			this.Size = new System.Drawing.Size(240, 130);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.Gauge_Paint);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Starts with the needle and the peak at -100 dBm.
		/// </summary>
		public Gauge(Control c)
		{
			InitializeComponent();

			this.Parent = c;
			this.Visible = true;
			this.Enabled = true;

			ScaleFont = new Font("Tahoma", 7F, FontStyle.Regular);
			TextFont = new Font("Tahoma", 8F, FontStyle.Bold);
		}

		/// <summary>
		/// Current level in dBm, held to -100..-20.
		/// </summary>
		public void SetValue(short v)
		{
			this.GaugeValue = Clamp(v);
			this.Invalidate();
		}

		/// <summary>
		/// Held peak in dBm, held to -100..-20. SetPeak(-100) resets it.
		/// </summary>
		public void SetPeak(short v)
		{
			this.GaugePeak = Clamp(v);
			this.Invalidate();
		}

		private static short Clamp(short v)
		{
			return Math.Max(Math.Min(v, GaugeMax), GaugeMin);
		}

		/// <summary>
		/// Point at distance r from the centre for a level in dBm: -100 lies left of the centre,
		/// -60 straight above it and -20 to the right.
		/// </summary>
		private static PointF LevelPoint(double dbm, float r)
		{
			double a = Math.PI * (1.0 - (dbm - GaugeMin) / (double)(GaugeMax - GaugeMin));
			return new PointF((float)(CenterX + r * Math.Cos(a)), (float)(CenterY - r * Math.Sin(a)));
		}

		/// <summary>
		/// Left empty because Gauge_Paint covers the whole control from the bitmap.
		/// </summary>
		protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
		{
		}

		private void Gauge_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Graphics g = Graphics.FromImage(MemBmp);
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			g.Clear(this.BackColor);

			Pen ScalePen = new Pen(Color.Gray, 2);
			Pen NeedlePen = new Pen(Color.White, 3);
			Pen PeakPen = new Pen(Color.Red, 3);
			SolidBrush WhiteBrush = new SolidBrush(Color.White);
			SolidBrush RedBrush = new SolidBrush(Color.Red);

			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Center;
			sf.LineAlignment = StringAlignment.Center;

			// Scale: the arc, a tick every 10 dBm and a dBm label every 20 dBm.
			g.DrawArc(ScalePen, CenterX - Radius, CenterY - Radius, 2 * Radius, 2 * Radius, 180, 180);
			for (int dbm = GaugeMin; dbm <= GaugeMax; dbm += 10)
			{
				float len = (dbm % 20 == 0) ? 8 : 4;
				g.DrawLine(ScalePen, LevelPoint(dbm, Radius), LevelPoint(dbm, Radius - len));
				if (dbm % 20 == 0)
				{
					PointF lp = LevelPoint(dbm, Radius + 12);
					g.DrawString(dbm.ToString(), ScaleFont, WhiteBrush, lp.X, lp.Y, sf);
				}
			}

			// Peak mark across the arc, then the needle over it.
			g.DrawLine(PeakPen, LevelPoint(GaugePeak, Radius - 14), LevelPoint(GaugePeak, Radius + 4));
			g.DrawLine(NeedlePen, new PointF(CenterX, CenterY), LevelPoint(GaugeValue, Radius - 10));
			g.FillEllipse(WhiteBrush, CenterX - 5, CenterY - 5, 10, 10);

			// Readouts under the hub.
			g.DrawString(GaugeValue.ToString() + " dBm", TextFont, WhiteBrush, 60, 120, sf);
			g.DrawString("Peak " + GaugePeak.ToString() + " dBm", TextFont, RedBrush, 180, 120, sf);

			e.Graphics.DrawImage(MemBmp, 0, 0);

			sf.Dispose();
			RedBrush.Dispose();
			WhiteBrush.Dispose();
			PeakPen.Dispose();
			NeedlePen.Dispose();
			ScalePen.Dispose();
			g.Dispose();
		}
	}
}
