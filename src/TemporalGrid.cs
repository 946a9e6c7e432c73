/*
 * A UserControl that plots trace 0 as a line over a background image, drawn into an off-screen
 * bitmap and then copied to the screen. NormalizeX and NormalizeY map data values to pixels from
 * the current grid and data ranges, and SetPoint scrolls each new value in at the right end.
 * SetDataRangeX reallocates the points and resets them to GridBottom, so grid ranges must be set
 * before it. A Y value is converted when SetPoint receives it and is not recomputed if the ranges
 * change later.
 */
using System.Windows.Forms;
using System;
using System.Drawing;

namespace Mivavan {
	public class TemporalGrid : System.Windows.Forms.UserControl 
	{
		public short GridRangeY;
		public short GridRangeX = 160;
		public short GridTop;
		public short GridBottom = 120;
		public short GridLeft;
		public short GridRight = 161;
		public const int GT_NORMAL =0;
		public const int GT_SMALL=1;
		short GridType = GT_NORMAL;


		private string[] GridString = new string[15];
        	 
		public short DataRangeY;
		public short DataRangeX;
		public short DataTop = -30;
		public short DataBottom = -110;
		public short DataLeft;
		public short DataRight = 160;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ImageList imageList2;
		
		private short[][] Data =new short[3][];

		bool[] DataVisible = new bool[3];
		private Point[][] pts = new Point[3][];

		private Pen[] TraceColor = new Pen[3];

		private Pen p = new Pen(Color.White);

		private Bitmap MemBmp = new Bitmap(161,120);
		private Bitmap MemBmp2 = new Bitmap(152,64);






		


		#region Component Designer generated code
		private System.ComponentModel.IContainer components;
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TemporalGrid));
			this.imageList1 = new System.Windows.Forms.ImageList();
			this.imageList2 = new System.Windows.Forms.ImageList();
			this.SuspendLayout();
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(161, 120);
			this.imageList1.Images.Clear();
			this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
			// 
			// imageList2
			// 
			this.imageList2.ImageSize = new System.Drawing.Size(152, 64);
			this.imageList2.Images.Clear();
			this.imageList2.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
			// 
			// TemporalGrid
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.Black;
			this.Name = "TemporalGrid";
			this.Size = new System.Drawing.Size(161, 120);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.TemporalGrid_Paint);
			this.ResumeLayout(false);

		}
		#endregion

		public TemporalGrid(Control c)
		{
			
			InitializeComponent();
			this.Parent = c;
            
			GridRangeY = (short) (GridTop - GridBottom);
			GridRangeX = (short) (GridRight - GridLeft);
			DataRangeX = (short) (DataRight -DataLeft);
			DataRangeY = (short) (DataTop - DataBottom);
			
			DataVisible[0]=true ;
			DataVisible[1]=false ;
			DataVisible[2]=false ;
			
			AllocateArrays(160);

			TraceColor[0]=new Pen(Color.FromArgb(0,0,192));
			TraceColor[1]=new Pen(Color.FromArgb(96,96,255));
			TraceColor[2]=new Pen(Color.FromArgb(255,96,96));

  		}

		/// <summary>
		/// Passing GT_SMALL picks the 152 by 64 layout, drawn from the second image list into the
		/// second bitmap. The grid edges are set to fit before the ranges are derived from them.
		/// </summary>
		public TemporalGrid(Control c, short type)
		{
			
			InitializeComponent();
			this.Parent = c;
            this.GridType = type;
			this.GridBottom = 63;
			this.GridRight = 151;
			this.Height=64;
			this.Width=152;
            
			GridRangeY = (short) (GridTop - GridBottom);
			GridRangeX = (short) (GridRight - GridLeft);
			DataRangeX = (short) (DataRight -DataLeft);
			DataRangeY = (short) (DataTop - DataBottom);
			
			DataVisible[0]=true ;
			DataVisible[1]=false ;
			DataVisible[2]=false ;
			
			AllocateArrays(160);

			TraceColor[0]=new Pen(Color.FromArgb(0,0,192));
			TraceColor[1]=new Pen(Color.FromArgb(96,96,255));
			TraceColor[2]=new Pen(Color.FromArgb(255,96,96));

			
		}
		/// <summary>
		/// The trace argument is ignored. Trace 0 shifts one point left, dropping the oldest, and
		/// the new value goes in at the last point of the data range.
		/// </summary>
		public int SetPoint(int trace, short y)
		{
			
              for(int i=0;i<pts[0].Length-1;i++)
			  {
				  pts[0][i].Y = pts[0][i+1].Y;
			  }
			pts[0][pts[0].Length-1].Y = (int)(NormalizeY(y));
			return(0);



		}


		public void SetGridRangeX(short left, short right)
		{
			GridLeft = left;
			GridRight = right;
			
			GridRangeX = (short) (GridRight - GridLeft);
		}
			
		public void SetGridRangeY(short top, short bottom)
		{
			GridTop = top;
			GridBottom = bottom;
			GridRangeY = (short) (GridTop - GridBottom);
		}
	
		public void SetDataRangeX(short left, short right)
		{
			
			DataLeft = left;
			DataRight = right;
	
			DataRangeX = (short) (DataRight -DataLeft);
			
			// There is one point per data unit from DataLeft, and any earlier values are
			// discarded.
			this.AllocateArrays(DataRangeX);
		}

		private void AllocateArrays(short size)
		{
  
			pts[0]= new Point[size];
			Data[0] = new short[size];
			this.InitializePoints(0);

		}
	
		public void SetDataRangeY(short top, short bottom)
		{
			DataTop = top;
			DataBottom = bottom;
			
			DataRangeY = (short) (DataTop - DataBottom);
		}

		public void InitializePoints(int trace)
		{
			for(int i = 0 ; i < pts[trace].Length ; i++)
			{
				pts[trace][i].X  = NormalizeX((short)(i + DataLeft));
				pts[trace][i].Y = GridBottom;
			}
		}
	
		public void Display()
		{
			this.Invalidate(); 
		}

	

		private short NormalizeX(short x)
		{
			
			// Maps linearly with integer truncation, then clamps to [0, GridRight]. With the
			// defaults GridRangeX 161 and DataRangeX 160, x = 80 gives 161 * 80 / 160 = 80.
			// DataRangeX must not be zero.
			int res = (GridRangeX) * (x - DataLeft) / (DataRangeX) + GridLeft;
     		return (short)Math.Min(Math.Max(res, 0), GridRight);
		}
	
		private short NormalizeY(short y)
		{

			// With the defaults GridRangeY = 0 - 120 = -120 and DataRangeY = -30 - (-110) = 80, y
			// = -70 gives -120 * (-40) / 80 = 60. DataTop lands on GridTop and DataBottom on
			// GridBottom; values outside that range are not clamped.
			return (short)((GridRangeY) * (y - DataTop) / DataRangeY + GridTop);

		}
		
		/// <summary>
		/// Left empty so the control is not erased before painting; each paint covers it with the
		/// off-screen bitmap.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}
		

		private void TemporalGrid_Paint(object sender, PaintEventArgs e)
		{

			Pen p = new Pen(Color.White);
			Pen p1 = new Pen(Color.FromArgb(128,255,128));
			Pen p2 = new Pen(Color.FromArgb(255,96,96));
			Pen p3 = new Pen(Color.Gray);

			Graphics g; 
			Image back;

			if(GridType==TemporalGrid.GT_SMALL)
			{
			g = Graphics.FromImage(MemBmp2);
			g.DrawImage(back = this.imageList2.Images[0],0,0);
			}
			else
			{
				g = Graphics.FromImage(MemBmp);
				g.DrawImage(back = this.imageList1.Images[0], 0,0);
		
			}
			// Images[0] is a new copy each time.
			back.Dispose();

			// The constructors allocate only trace 0 and mark only it visible.
			for(int t = 0 ; t < 3 ; t++)
			{
				if(DataVisible[t])
				
				g.DrawLines(TraceColor[t], pts[t]);
				
			}

			if(GridType==TemporalGrid.GT_SMALL)
			{
				e.Graphics.DrawImage(this.MemBmp2,0,0);
			}
			else
			{
				e.Graphics.DrawImage(this.MemBmp,0,0);
			}

			g.Dispose();
			p.Dispose(); p1.Dispose(); p2.Dispose(); p3.Dispose();

		}

			
	
		
	}


}
