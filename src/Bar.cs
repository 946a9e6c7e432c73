/*
 * Draws a vertical level bar. The lower part runs from the bottom edge up to a height proportional
 * to Value within Min..Max and is filled in the bar colour. The upper part is filled in BackColor.
 * Setting Value clamps it into range and invalidates the control. The Paint handler then
 * recomputes both rectangles from the current size and range, so the two parts always meet and
 * together cover the control.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Mivavan
{
	/// <summary>
	/// Summary description for Bar.
	/// </summary>
	public class Bar : System.Windows.Forms.UserControl
	{
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Range bounds used by GetBarRect and GetFillRect. Max must differ from Min, or the
        /// integer division there throws DivideByZeroException.
        /// </summary>
        private short BarMin = 0;
        private short BarMax = 100;
        private short BarValue = 0;
        private Color BarColor = Color.Blue;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // Bar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Name = "Bar";
            this.Size = new System.Drawing.Size(146, 146);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.Bar_Paint);
            this.ResumeLayout(false);

        }
        #endregion

		/// <summary>
		/// Attaches the bar to c and keeps the default blue bar colour on a white background.
		/// </summary>
		public Bar(Control c)
		{
			InitializeComponent();

            this.Parent = c;
            this.Visible = true;
            this.Enabled = true;
            this.BackColor = Color.White;
		}

        public Bar(Control c, Color bar_color, Color back_color)
        {
            InitializeComponent();

            this.Parent = c;
            this.Visible = true;
            this.Enabled = true;
            this.BarColor = bar_color;
            this.BackColor = back_color;
        }
   
        public short Min
        {
            get
            {
                return this.BarMin;
            }
            set
            {
                this.BarMin = value;
            }
        }

        public short Max
        {
            get
            {
                return this.BarMax;
            }
            set
            {
                this.BarMax = value;
            }
        }

        public short Value
        {
            get
            {
                return this.BarValue;
            }
            set
            {
                // Clamps the value into Min..Max. With the defaults 0..100, a value of 150 is
                // stored as 100 and -5 is stored as 0. Only this setter clamps; Min and Max store
                // their values as given.
                this.BarValue = Math.Max(Math.Min(this.BarMax, value), this.BarMin);
                this.Invalidate();
            }
        }

        /// <summary>
        /// Colour of the lower rectangle. Setting it does not repaint by itself; the new colour
        /// shows at the next invalidation.
        /// </summary>
        public Color ForeColor
        {
            get
            {
                return this.BarColor;
            }
            set
            {
                this.BarColor = value;
            }
        }


        /// <summary>
        /// Left empty so the background is never erased. Bar_Paint covers the whole area with its
        /// two rectangles instead.
        /// </summary>
        protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
        {
        }

        private void Bar_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {   
            Rectangle rcFill;

            // compute bar portion rect
            Rectangle rcBar = GetBarRect();
                        
            // paint bar portion
            using (System.Drawing.SolidBrush br = new System.Drawing.SolidBrush( this.BarColor ))
                e.Graphics.FillRectangle(br,rcBar);

            // compute fill portion rect
            rcFill = GetFillRect();
            
            // paint fill portion
            using (System.Drawing.SolidBrush br = new System.Drawing.SolidBrush( this.BackColor ))
                e.Graphics.FillRectangle(br,rcFill);
            
        }
        
        private Rectangle GetBarRect() {
		
            int height = -this.Height;
			int extent = this.Max - this.Min;
            // Top row of the bar, counted from the top edge. For example, Height 146, range 0..100
            // and Value 25 give (-146*25)/100 + 146 = -36 + 146 = 110, so the bar covers rows 110
            // to 145. Integer division truncates toward zero.
            int ll = (height * (this.BarValue - this.Min)) / extent + this.Height;

            return new System.Drawing.Rectangle(0, ll, this.Width, (this.Height - ll));
        }
        
        private Rectangle GetFillRect() {
			
            int height = -this.Height;
	        int extent = this.Max - this.Min;
	        int ll = (height * (this.BarValue - this.Min)) / extent + this.Height;

            // Uses the same row as GetBarRect, so the background part ends exactly where the bar
            // begins: rows 0 to 109 in that example.
            return new System.Drawing.Rectangle(0, 0, this.Width, ll);
        }
		
	}
}
