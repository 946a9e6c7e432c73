/*
 * Draws a button with a two-pixel bevel whose face color and raised or sunken look follow an
 * up/down state, with its Text centered in a small sans-serif font. Mouse handlers move the state
 * through Push and Pop according to Type. A single-state button goes down on mouse down and up on
 * mouse up. A push-pop button flips on each mouse down. Any other type goes down and stays down
 * until Pop is called. The pens, font and string format are created once in the constructor and
 * released in Dispose.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace Mivavan
{
	public class ColorButton : System.Windows.Forms.Control
	{
		private System.ComponentModel.IContainer components;
    
		public delegate void ReturnEventHandler(object sender, ReturnEventArgs e);

		public class ReturnEventArgs : EventArgs 
		{
			int state;
			public ReturnEventArgs(int state)
			{
				this.state = state;
			}
			public int State 
			{
				get {return state;}
			}
		}

		public event ReturnEventHandler Return;

		protected virtual void OnButtonPress(ReturnEventArgs e)
		{
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				WhitePen.Dispose();
				BlackPen.Dispose();
				TextFont.Dispose();
				TextFormat.Dispose();
			}
			base.Dispose( disposing );
		}


		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.Click += new System.EventHandler(this.ColorButton_Click);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ColorButton_MouseDown);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ColorButton_MouseUp);
			this.ResumeLayout(false);
		}
		#endregion

		public ColorButton()
		{
			InitializeComponent();
			WhitePen = new Pen(Color.White);
			BlackPen = new Pen(Color.Black);
			TextFont = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular);
			TextFormat = new StringFormat();
			TextFormat.Alignment = StringAlignment.Center;
			TextFormat.LineAlignment = StringAlignment.Center;
		}

		/// <summary>
		/// Values for State; a new button starts at 0, up.
		/// </summary>
		public const int BUTTON_UP = 0;
		public const int BUTTON_DOWN = 1;
		/// <summary>
		/// Values for Type; the default 0 makes a single-state button.
		/// </summary>
		public const int TYPE_SINGLE_STATE = 0;
		public const int TYPE_DOWN_STATE = 1;
		public const int TYPE_PUSHPOP_STATE = 2;
		private Pen WhitePen;
		private Pen BlackPen;
		private Font TextFont;
		private Brush TextBrush;
		private StringFormat TextFormat;
		private int type;
		private int state;
		private Color push_color = Color.Black;
		private Color pop_color = Color.Silver;

		public int Type
		{
			get {return type;}
			set {type = value;}
		}

		public int State
		{
			get {return state;}
			// Setting State directly leaves BackColor as it is; only Push and Pop change both.
			set {state = value;}
		}

		public Color PushColor
		{
			get {return push_color;}
			set {push_color = value;}
		}

		public Color PopColor
		{
			get {return pop_color;}
			set 
			{
				pop_color = value;
				// The face takes the new pop color at once, even while the button is down, whereas
				// PushColor only shows on the next Push.
				this.BackColor = pop_color;
			}
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			Rectangle r = base.ClientRectangle;
			// Up draws black on the bottom and right edges and white on top and left, so the
			// button looks raised; the down branch swaps the pens to look sunken. Each edge is two
			// lines one pixel apart.
			if(state == BUTTON_UP)
			{
				pe.Graphics.DrawLine(BlackPen,1,r.Bottom-2,r.Width-1,r.Bottom-2);
				pe.Graphics.DrawLine(BlackPen,0,r.Bottom-1,r.Width,r.Bottom-1);
				pe.Graphics.DrawLine(BlackPen,r.Right-2,1,r.Right-2,r.Height-1);
				pe.Graphics.DrawLine(BlackPen,r.Right-1,0,r.Right-1,r.Height);
				pe.Graphics.DrawLine(WhitePen,0,0,0,r.Height-2);
				pe.Graphics.DrawLine(WhitePen,1,1,1,r.Height-2);
				pe.Graphics.DrawLine(WhitePen,0,0,r.Width-1,0);
				pe.Graphics.DrawLine(WhitePen,0,1,r.Width-2,1);
			}
			else
			{
				pe.Graphics.DrawLine(WhitePen,1,r.Bottom-2,r.Width-1,r.Bottom-2);
				pe.Graphics.DrawLine(WhitePen,0,r.Bottom-1,r.Width,r.Bottom-1);
				pe.Graphics.DrawLine(WhitePen,r.Right-2,1,r.Right-2,r.Height-1);
				pe.Graphics.DrawLine(WhitePen,r.Right-1,0,r.Right-1,r.Height);
				pe.Graphics.DrawLine(BlackPen,0,0,0,r.Height-2);
				pe.Graphics.DrawLine(BlackPen,1,1,1,r.Height-2);
				pe.Graphics.DrawLine(BlackPen,0,0,r.Width-1,0);
				pe.Graphics.DrawLine(BlackPen,0,1,r.Width-2,1);
			}
			// The brush is made per paint so the text always uses the current ForeColor.
			TextBrush =  new SolidBrush(ForeColor);
			pe.Graphics.DrawString(Text,TextFont,TextBrush,ClientRectangle,TextFormat);
			TextBrush.Dispose();
			base.OnPaint (pe);
		}

		public void Push()
		{
			this.state = BUTTON_DOWN;
			this.BackColor = PushColor;
		}

		public void Pop()
		{
			this.state = BUTTON_UP;
			this.BackColor = pop_color;
		}

		private void ColorButton_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(type == TYPE_SINGLE_STATE)
				Pop();
		}

		private void ColorButton_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Push-pop toggles here and MouseUp leaves it alone; every other type pushes on mouse
			// down.
			if(type == TYPE_PUSHPOP_STATE)
			{
				if(state == BUTTON_UP)
					Push();
				else
					Pop();
			}
			else
				Push();			

		}

		private void ColorButton_Click(object sender, System.EventArgs e)
		{
		
		}

	}
}
