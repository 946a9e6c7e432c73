/*
 * Draws up to three line traces, text lines, a marker and a delta symbol into a 150x97 off-screen
 * bitmap, then copies that bitmap to the control on paint. Callers set the data ranges, store
 * samples by index with SetPoint or SetPointMax, and call Display to queue a repaint. NormalizeX
 * and NormalizeY map data values linearly onto pixels, so ranges must be set before the points and
 * markers that depend on them. SetDataRangeX reallocates every trace and discards stored samples.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Mivavan
{
	public partial class GridMP : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Top minus bottom in pixels, -97 by default, so larger data values map to smaller pixel
		/// Y, higher on screen.
		/// </summary>
		public int GridRangeY;

		public int GridTop;

		public int GridBottom = 97;

		/// <summary>
		/// Clamp limit for NormalizeX, matching the bitmap width.
		/// </summary>
		private static int GridWidth = 150;

		public int GridRight = 150;

		public int GridLeft;

		public int GridRangeX = 150;

		private string[] GridString = new string[15];

		/// <summary>
		/// Top minus bottom in data units: -30 - (-110) = 80 by default.
		/// </summary>
		public int DataRangeY;

		public int DataTop = -30;

		public int DataBottom = -110;

		public uint DataRangeX;

		public uint DataRight = 200;

		public uint DataLeft;

		private short[][] Data = new short[3][];

		private bool[] DataVisible = new bool[3];

		/// <summary>
		/// Per-trace pixel points; X is fixed at allocation and only Y changes with data.
		/// </summary>
		private System.Drawing.Point[][] pts = new Point[3][];

		private System.Drawing.Pen[] TraceColor = new Pen[3];

		private System.Drawing.Point MarkerPoint;

		private System.Drawing.Point DeltaPoint;

		private bool Marker;

		private bool Delta;

		private int HighlightBegin;

		private int HighlightEnd = 150;

		private int LastX;

		private int LastY;

		private int CurrentX;

		private int CurrentY;

		private int DeltaX;

		private int DeltaY;

		private System.Drawing.Pen p = new Pen(Color.White);

		private Point[] DiamondPoints = new Point[4];

		private Point[] DeltaDiamondPoints = new Point[3];

		private System.Drawing.Bitmap MemBmp = new Bitmap(150, 97);

		public GridMP(System.Windows.Forms.Control c)
		{
			InitializeComponent();

			this.Parent = c;

			// Ranges must exist before AllocateArrays, because InitializePoints divides by
			// DataRangeX.
			GridRangeY = GridTop - GridBottom;
			GridRangeX = GridRight - GridLeft;

			DataRangeX = DataRight - DataLeft;
			DataRangeY = DataTop - DataBottom;

			DataVisible[0] = true;
			DataVisible[1] = false;
			DataVisible[2] = false;

			// Indices past DataRight (200) map beyond the grid and clamp to x = 150.
			AllocateArrays(2000);

			TraceColor[0] = new Pen(Color.FromArgb(128, 255, 128));
			TraceColor[1] = new Pen(Color.FromArgb(96, 96, 255));
			TraceColor[2] = new Pen(Color.FromArgb(255, 96, 96));

			this.Width = 150;
			this.Height = 97;
		}

		public void TurnMarkerOn()
		{
			Marker = true;
		}

		public void TurnMarkerOff()
		{
			Marker = false;
		}

		public void TurnDeltaOn()
		{
			Delta = true;
		}

		public void TurnDeltaOff()
		{
			Delta = false;
		}

		/// <summary>
		/// The pixel is computed once, so a later SetDataRangeX does not move the marker; set the
		/// range first.
		/// </summary>
		public void SetMarker(uint frequency)
		{
			MarkerPoint.X = (int)NormalizeX(frequency);
		}

		public void SetMarkerY(short rssi)
		{
			MarkerPoint.Y = (int)NormalizeY(rssi);
		}

		public void SetDelta(uint frequency)
		{
			DeltaPoint.X = (int)NormalizeX(frequency);
		}

		public void SetDeltaY(short rssi)
		{
			DeltaPoint.Y = (int)NormalizeY(rssi);
		}

		public void SetDataVisibility(int trace, bool state)
		{
			DataVisible[trace] = state;
		}

		/// <summary>
		/// right must not be below left. The uint difference is both the X span and each trace's
		/// length, so 0..252 gives 252 points indexed 0..251.
		/// </summary>
		public void SetDataRangeX(uint left, uint right)
		{
			DataLeft = left;
			DataRight = right;
			DataRangeX = DataRight - DataLeft;

			AllocateArrays(DataRangeX);
		}

		private void AllocateArrays(uint size)
		{
			for(int t=0; t<3; t++)
			{
				pts[t] = new Point[size];
				Data[t] = new short[size];
				InitializePoints(t);
			}
		}
			
		public void SetDataRangeY(int top, int bottom)
		{
			DataTop = top;
			DataBottom = bottom;
			DataRangeY = DataTop - DataBottom;
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// Insure that the background is not redrawn otherwise the control flickers
		}

		/// <summary>
		/// Point x stands for data value DataLeft + x and starts at the grid bottom, giving a flat
		/// line.
		/// </summary>
		public void InitializePoints(int trace)
		{
			for(int x=0; x<pts[trace].Length; x++)
			{
				pts[trace][x].X = (int)NormalizeX((uint)(x + DataLeft));
				pts[trace][x].Y = GridBottom;
			}
		}

		public void SetTextLine(int pos, string s)
		{
			GridString[pos] = s;
		}

		public void MarkHighlightBegin(uint x)
		{
			HighlightBegin = (int)NormalizeX(x);
		}

		public void MarkHighlightEnd(uint x)
		{
			HighlightEnd = (int)NormalizeX(x);
		}

		/// <summary>
		/// x is an index into the trace, not a data value; its pixel X was fixed by
		/// InitializePoints.
		/// </summary>
		public int SetPoint(int trace, uint x, int y)
		{
			pts[trace][x].Y = (int)NormalizeY(y);
			return(0);
		}

		public int SetPointMax(int trace, uint x, int y)
		{
			// Keeps the smaller pixel Y, which is the higher point, so this acts as a running
			// maximum. With the default ranges, -70 (pixel 48) followed by -90 (pixel 72) leaves
			// 48.
			pts[trace][x].Y = Math.Min((int)NormalizeY(y), pts[trace][x].Y);
			return(0);
		}

		public void Display()
		{
			this.Invalidate();
		}

		private long NormalizeX(uint x)
		{
			// The product is computed in long. With the defaults, x = 100 gives 150*100/200 = 75,
			// which is then clamped to 0..150.
			int pixelX = (int)(GridRangeX*(long)(x - DataLeft)/DataRangeX + GridLeft);
         return(Math.Min(Math.Max(pixelX, 0), GridWidth));
		}

		private short NormalizeY(int y)
		{
			int pixelY;

			// Not clamped. With the defaults, -30 maps to 0, -110 to 97, and -70 to -97*-40/80 =
			// 48 after integer division.
			pixelY = GridRangeY*(y - DataTop)/DataRangeY + GridTop;

			return((short)pixelY);
		}

		private void Grid_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Pen WhitePen			= new Pen(Color.White);
			Pen GreenPen			= new Pen(Color.FromArgb(128, 255, 128));
			Pen RedPen				= new Pen(Color.FromArgb(255, 96, 96));
			Pen GrayPen				= new Pen(Color.Gray);

			Graphics MemGraphics = Graphics.FromImage(MemBmp);
			
			// Images[0] is a new copy each time.
			Image GridBmp = imageList1.Images[0];
			MemGraphics.DrawImage(GridBmp, 0, 0);
			GridBmp.Dispose();

			for(int t=0; t<3; t++)
			{
				if(DataVisible[t])
				{
					// Each visible trace is drawn through all of its points, including untouched
					// ones still at GridBottom.
					MemGraphics.DrawLines(TraceColor[t], pts[t]);
				}
			}

			Font SansSerif8			= new System.Drawing.Font(FontFamily.GenericSansSerif, 8, 
				System.Drawing.FontStyle.Bold);

			Brush WhiteBrush		= new System.Drawing.SolidBrush(System.Drawing.Color.White);

			for(int line=0; line<15; line++)
			{
				if(GridString[line] != "")
				{
					MemGraphics.DrawString(GridString[line], SansSerif8, WhiteBrush, 
						5, 5+(line-1)*10);
				}
			}

			if(Marker == true)
			{
				// Diamond whose bottom tip sits on the marker, 6 pixels tall and 6 wide.
				DiamondPoints[0].X = MarkerPoint.X;
				DiamondPoints[0].Y = MarkerPoint.Y - 6;
				DiamondPoints[1].X = MarkerPoint.X + 3;
				DiamondPoints[1].Y = MarkerPoint.Y - 3;
				DiamondPoints[2].X = MarkerPoint.X;
				DiamondPoints[2].Y = MarkerPoint.Y;
				DiamondPoints[3].X = MarkerPoint.X - 3;
				DiamondPoints[3].Y = MarkerPoint.Y - 3;
				MemGraphics.DrawPolygon(p,DiamondPoints);
			}

			if(Delta == true)
			{
				// Downward-pointing triangle with its tip on the delta point, 4 pixels tall and 6
				// wide.
				DeltaDiamondPoints[0].X = DeltaPoint.X;
				DeltaDiamondPoints[0].Y = DeltaPoint.Y;
				DeltaDiamondPoints[1].X = DeltaPoint.X + 3;
				DeltaDiamondPoints[1].Y = DeltaPoint.Y - 4;
				DeltaDiamondPoints[2].X = DeltaPoint.X - 3;
				DeltaDiamondPoints[2].Y = DeltaPoint.Y - 4;
				MemGraphics.DrawPolygon(p, DeltaDiamondPoints);
			}

			// The screen receives only the completed bitmap.
			e.Graphics.DrawImage(MemBmp, 0, 0);
			MemGraphics.Dispose();
			SansSerif8.Dispose();
			WhiteBrush.Dispose();
			WhitePen.Dispose(); GreenPen.Dispose(); RedPen.Dispose(); GrayPen.Dispose();
		}

		private void Grid_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}

		private void Grid_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}
	}
}
