/*
 * Draws up to three traces, up to fifteen text lines and two markers over one of four background
 * images, rendering into an off-screen bitmap that is then copied to the control in one step.
 * Callers set the data and pixel ranges, push values with SetPoint or SetPointMax, then call
 * Display; Grid_Paint draws whatever pts holds at that moment. Values become pixels through
 * NormalizeX and NormalizeY when they are set, so a later range change does not move points
 * already stored. A mouse press is reported through Return in pixel coordinates.
 */
namespace Mivavan {
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;

    public class Grid : System.Windows.Forms.UserControl {
        /// <summary>
        /// Carries the pixel position of a mouse press inside the control.
        /// </summary>
        public class ReturnEventArgs : EventArgs {
            private int x;
            private int y;
            public ReturnEventArgs(int x, int y) {
                this.x = x;
                this.y = y;
            }
            public int X {
                get { return x; }
            }
            public int Y {
                get { return y; }
            }
        }
        public delegate void ReturnEventHandler(object sender, ReturnEventArgs e);
        public event ReturnEventHandler Return;

        /// <summary>
        /// These values index imageList1, which holds four background images, so GridType must stay
        /// within 0 to 3 for Grid_Paint.
        /// </summary>
        public const ushort GT_DEFAULT		= 0;
        public const ushort GT_MULTIPATH	= 1;
        public const ushort GT_PERSISTANCE	= 2;
        public const ushort GT_HISTOGRAM	= 3;

	    private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList imageList1;
	
        /// <summary>
        /// GridType keeps its default of 0 here. From the field initializers the ranges come out as
        /// GridRangeY = 0 - 125 = -125, GridRangeX = 200, DataRangeX = 200 and DataRangeY = -30 -
        /// (-110) = 80, so each trace gets 200 points.
        /// </summary>
        public Grid(Control c) {
            // Required for Windows Form Designer support
            //
            InitializeComponent();
		    Parent = c;
		
            // The negative GridRangeY flips the axis, so DataTop maps to pixel row GridTop and
            // larger values are drawn higher.
            GridRangeY = GridTop - GridBottom;
            GridRangeX = GridRight - GridLeft;
            DataRangeX = DataRight - DataLeft;
            DataRangeY = DataTop - DataBottom;
            DataVisible[0] = true;
            DataVisible[1] = false;
            DataVisible[2] = false;
            AllocateArrays(DataRangeX);
            
            TraceColor[0] = new Pen(Color.FromArgb(128, 255, 128));
            TraceColor[1] = new Pen(Color.FromArgb( 96,  96, 255));
            TraceColor[2] = new Pen(Color.FromArgb(255,  96,  96));
        }
        public Grid(Control c, ushort GridType) {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            Parent = c;
            this.GridType = GridType;

            GridRangeY = GridTop - GridBottom;
            GridRangeX = GridRight - GridLeft;
            DataRangeX = DataRight - DataLeft;
            DataRangeY = DataTop - DataBottom;
            DataVisible[0] = true;
            DataVisible[1] = false;
            DataVisible[2] = false;
            AllocateArrays(DataRangeX);
            
            // The three non-default types draw trace 0 in white; the default type keeps the green
            // used by the other constructor.
            switch (GridType) {
                case GT_MULTIPATH:
                case GT_PERSISTANCE:
                case GT_HISTOGRAM:
                    TraceColor[0] = new Pen(Color.White);
                    break;
                default:
                    TraceColor[0] = new Pen(Color.FromArgb( 128, 255, 128));
                    break;
            }
            TraceColor[1] = new Pen(Color.FromArgb( 96,  96, 255));
            TraceColor[2] = new Pen(Color.FromArgb(255,  96,  96));
        }
        /// <summary>
        /// Return is invoked without a null check, so this must only be called once a handler is
        /// attached, as Grid_MouseDown does.
        /// </summary>
        protected virtual void OnReturn(ReturnEventArgs e) {
            Return(this, e);
        }
        /// <summary>
        /// Besides the designer components, this releases the off-screen bitmap, the marker pen and
        /// the three trace pens.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            if (disposing) {
                MemBmp.Dispose();
                p.Dispose();
                foreach (Pen tp in TraceColor)
                    tp.Dispose();
            }
            base.Dispose( disposing );
        }
		#region Windows Form Designer generated code
		private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Grid));
            this.imageList1 = new System.Windows.Forms.ImageList();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageSize = new System.Drawing.Size(205, 125);
            this.imageList1.Images.Clear();
            this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
            this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
            this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource2"))));
            this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource3"))));
            // 
            // Grid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Black;
            this.Name = "Grid";
            this.Size = new System.Drawing.Size(205, 125);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Grid_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Grid_MouseMove);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.Grid_Paint);
            this.ResumeLayout(false);

        }
		#endregion

        private ushort GridType;

        /// <summary>
        /// Pixel range of the drawing area; the Range fields are derived and must be recomputed
        /// through the Set methods whenever a bound changes.
        /// </summary>
        public int GridRangeY;
        public int GridTop = 0;
        public uint GridLeft = 0;
        public uint GridRangeX = 200;
        public int GridBottom = 125;
        public uint GridRight = 200;
        /// <summary>
        /// Up to fifteen overlay text lines, indexed by SetTextLine's pos.
        /// </summary>
        private string[] GridString = new string[15];

        public int DataRangeY;
        /// <summary>
        /// Data-value range mapped onto the pixel range; by default -30 lands on the top edge and
        /// -110 on the bottom.
        /// </summary>
        public int DataTop = -30;
        public int DataBottom = -110;
        public uint DataRangeX;
        public uint DataLeft = 0;
        public uint DataRight = 200;
        private short[][] Data = new short[3][];
        private bool[] DataVisible = new bool[3];
        /// <summary>
        /// Pixel coordinates per trace, one per data column; this is what Grid_Paint draws.
        /// </summary>
        private Point[][] pts = new Point[3][];
        private Pen[] TraceColor = new Pen[3];
        private bool Marker = false;
        private bool Delta = false;
        private Point MarkerPoint;
        private Point DeltaPoint;
        private int HighlightBegin = 0;
        private int HighlightEnd = 200;
        private Pen p = new Pen(Color.White);
        private Point[] DiamondPoints = new Point[4];
        private Point[] DeltaDiamondPoints = new Point[3];
        /// <summary>
        /// Off-screen bitmap with the same 205 by 125 size as the control and its background
        /// images.
        /// </summary>
        private Bitmap MemBmp = new Bitmap(205, 125);
        private int LastX;
        private int LastY;
        private int CurrentX;
        private int CurrentY;
        private int DeltaX;
        private int DeltaY;
        
        /// <summary>
        /// Multipath, persistence and histogram switch trace 0 to white, as the constructor does.
        /// </summary>
        public void SetGridType(ushort GridType) {
            this.GridType = GridType;
            switch (this.GridType) {
                case GT_MULTIPATH:
                case GT_PERSISTANCE:
                case GT_HISTOGRAM:
                    TraceColor[0] = new Pen(Color.White);
                    break;
                default:
                    TraceColor[0] = new Pen(Color.FromArgb( 128, 255, 128));
                    break;
            }
        }
        public ushort GetGridType() {
            return GridType;
        }
        public void TurnMarkerOn() {
            Marker = true;
        }
        public void TurnMarkerOff() {
            Marker = false;
        }
        public void TurnDeltaOn() {
            Delta = true;
        }
        public void TurnDeltaOff() {
            Delta = false;
        }
        /// <summary>
        /// The frequency is mapped and clamped like any data X, so the marker never leaves the grid
        /// horizontally.
        /// </summary>
        public void SetMarker(uint frequency) {
            MarkerPoint.X = (int) NormalizeX(frequency);
        }
        /// <summary>
        /// Y is mapped but not clamped, so a value outside the data range can put the marker off
        /// the grid.
        /// </summary>
        public void SetMarkerY(short rssi) {
            MarkerPoint.Y = (int) NormalizeY(rssi);
        }
        public void SetDelta(uint frequency) {
            DeltaPoint.X = (int) NormalizeX(frequency);
        }
        public void SetDeltaY(short rssi) {
            DeltaPoint.Y = (int) NormalizeY(rssi);
        }
        /// <summary>
        /// trace must be 0, 1 or 2.
        /// </summary>
        public void SetDataVisibility(int trace, bool state) {
            DataVisible[trace] = state;
        }
        /// <summary>
        /// Only the mapping changes; points already in pts keep their old pixels until they are set
        /// again or InitializePoints is called.
        /// </summary>
        public void SetGridRangeX(uint left, uint right) {
            GridLeft = left;
            GridRight = right;
            GridRangeX = GridRight - GridLeft;
        }
        public void SetGridRangeY(int top, int bottom) {
		    GridTop = top;
		    GridBottom = bottom;
            GridRangeY = GridTop - GridBottom;
        }
        /// <summary>
        /// Reallocating replaces every trace, so all three are reset to a flat line on the bottom
        /// edge and earlier points are lost.
        /// </summary>
        public void SetDataRangeX(uint left, uint right) {
            DataLeft = left;
            DataRight = right;
            DataRangeX = DataRight - DataLeft;
            AllocateArrays(DataRangeX);
        }
        /// <summary>
        /// Entry i of each array stands for data column DataLeft + i, so size is the number of
        /// columns.
        /// </summary>
        private void AllocateArrays(uint size) {
            for (int i = 0; i < 3; i++) {
                pts[i] = new Point[size];
                Data[i] = new short[size];
                InitializePoints(i);
            }
        }
        public void SetDataRangeY(int top, int bottom) {
            DataTop = top;
            DataBottom = bottom;
            DataRangeY = DataTop - DataBottom;
        }
        /// <summary>
        /// Left empty so the control is not cleared before Grid_Paint covers it with the full
        /// bitmap.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e) {
            
        }
        /// <summary>
        /// Resets one trace to a flat line: X follows the column (with defaults column 50 is pixel
        /// 50) and Y is the bottom edge GridBottom.
        /// </summary>
        public void InitializePoints(int trace) {
            for (int i = 0; i < pts[trace].Length; i++) {
                pts[trace][i].X = (int) NormalizeX((uint) (i + DataLeft));
                pts[trace][i].Y = GridBottom;
            }
        }
        /// <summary>
        /// pos must be 0 to 14; an empty string is skipped when painting.
        /// </summary>
        public void SetTextLine(int pos, string s) {
            GridString[pos] = s;
        }
        public void MarkHighlightBegin(uint x) {
            
            HighlightBegin = (int) NormalizeX(x);
        }
        public void MarkHighlightEnd(uint x) {
            
            HighlightEnd = (int) NormalizeX(x);
        }
        /// <summary>
        /// x is a zero-based index into the trace, not a data value, so column DataLeft is index 0.
        /// The return value is always 0.
        /// </summary>
        public int SetPoint(int trace, uint x, int y) {
            pts[trace][x].Y = (int) NormalizeY(y);
            return 0;
        }
        /// <summary>
        /// Keeps the smaller pixel Y, meaning the higher value, so repeated calls hold a peak. With
        /// defaults, -50 maps to row 31 and -80 to row 78, so -50 is kept whichever comes first.
        /// </summary>
        public int SetPointMax(int trace, uint x, int y) {
            pts[trace][x].Y = Math.Min((int) NormalizeY(y), pts[trace][x].Y);
            return 0;
        }
        /// <summary>
        /// Drawing happens later in Grid_Paint when the control repaints.
        /// </summary>
        public void Display() {

            Invalidate();
        }
        /// <summary>
        /// Linear map from data columns to pixels with integer truncation, clamped to 0 to
        /// GridRight. With defaults x = 100 gives 200*100/200 + 0 = 100.
        /// </summary>
        private long NormalizeX(uint x) {
            int ret = (int) ((GridRangeX * (x - DataLeft)) / DataRangeX + GridLeft);
            return Math.Min(Math.Max(ret, 0), GridRight);
        }
        /// <summary>
        /// Linear map with no clamping; with defaults -30 gives row 0 and -110 gives (-125 * -80) /
        /// 80 = 125.
        /// </summary>
        private short NormalizeY(int y) {
            return (short) ((GridRangeY * (y - DataTop))  / DataRangeY + GridTop);
        }
        /// <summary>
        /// Layers are drawn in a fixed order: background image, visible traces, text, marker,
        /// delta, then the finished bitmap is copied to the screen.
        /// </summary>
        private void Grid_Paint(object sender, PaintEventArgs e) {
            Pen wp = new Pen(Color.White);
            Pen gp = new Pen(Color.FromArgb(128, 255, 128));
            Pen rp = new Pen(Color.FromArgb(255, 96, 96));
            Pen bp = new Pen(Color.Gray);
             
            Graphics MemGraphics = Graphics.FromImage(MemBmp);
            Image GridBmp = imageList1.Images[GridType];
            MemGraphics.DrawImage(GridBmp, 0, 0);
            GridBmp.Dispose();
            GridBmp = null;

            
            // DrawLines needs at least two points, so a visible trace requires DataRangeX of 2 or
            // more.
            for (int i = 0; i < 3; i++) {
                if (DataVisible[i])
                    MemGraphics.DrawLines(TraceColor[i], pts[i]);
                
            }
            Font f = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
            Brush brush = new SolidBrush(Color.White);
            for (int i = 0; i < 15; i++) {
                if (GridString[i] != "") {
                    MemGraphics.DrawString(GridString[i], f, brush, 5, (float) (5 + ((i - 1) * 10)));
                }
            }

            // Diamond 6 pixels tall and 6 wide whose bottom tip sits on MarkerPoint, so it is
            // drawn just above the point.
            if (Marker) {	
                DiamondPoints[0].X = MarkerPoint.X;
                DiamondPoints[0].Y = MarkerPoint.Y - 6;
                DiamondPoints[1].X = MarkerPoint.X + 3;
                DiamondPoints[1].Y = MarkerPoint.Y - 3;
                DiamondPoints[2].X = MarkerPoint.X;
                DiamondPoints[2].Y = MarkerPoint.Y;
                DiamondPoints[3].X = MarkerPoint.X - 3;
                DiamondPoints[3].Y = MarkerPoint.Y - 3;
                MemGraphics.DrawPolygon(p, DiamondPoints);
            }
            // Triangle whose tip sits on DeltaPoint with a 6-pixel base 4 pixels above it, telling
            // it apart from the marker diamond.
            if (Delta) {
                DeltaDiamondPoints[0].X = DeltaPoint.X;
                DeltaDiamondPoints[0].Y = DeltaPoint.Y;
                DeltaDiamondPoints[1].X = DeltaPoint.X + 3;
                DeltaDiamondPoints[1].Y = DeltaPoint.Y - 4;
                DeltaDiamondPoints[2].X = DeltaPoint.X - 3;
                DeltaDiamondPoints[2].Y = DeltaPoint.Y - 4;
                MemGraphics.DrawPolygon(p, DeltaDiamondPoints);
            }
            e.Graphics.DrawImage(MemBmp, 0, 0);
            MemGraphics.Dispose();
            f.Dispose();
            brush.Dispose();
            wp.Dispose(); gp.Dispose(); rp.Dispose(); bp.Dispose();
	    }
        private void Grid_MouseDown(object sender, MouseEventArgs e) {
            // Multipath's grid has no Return handler.
            if (Return != null) OnReturn(new ReturnEventArgs(e.X, e.Y));
	    }
        private void Grid_MouseMove(object sender, MouseEventArgs e) {
        }
    }
}
