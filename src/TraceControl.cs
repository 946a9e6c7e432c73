/*
 * A panel of 15 ColorButtons in three rows, one per trace, and five columns LIVE, PEAK, AVG, FRZ
 * and OFF, plus an X button. A click pops the other buttons of its row and stores that row's mode
 * in state as 4 minus the column, so LIVE is STATE_LIVE and OFF is STATE_OFF. It then raises
 * Return with decision 1 and a copy of state, while X raises decision 2. SetMask sets all three
 * rows from outside. Return needs a handler attached before any button is used, since OnReturn
 * invokes it without a null test.
 */
using System.ComponentModel;
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Drawing;

namespace Mivavan
{
	public class TraceControl : System.Windows.Forms.UserControl
	{
	   public const int STATE_LIVE = 4;
	   public const int STATE_PEAK = 3;
	   public const int STATE_AVERAGE= 2;
	   public const int STATE_FREEZE= 1;
	   public const int STATE_OFF =0;

		
		
		/// <summary>
		/// Indexed [row, column]; button (j, i) sits at x = 3 + 42i, y = 3 + 18j.
		/// </summary>
		private ColorButton[,] Choice= new ColorButton[3,5];
		private string[] ChoiceText = new string[5];
		private Color[] PushColor = new Color[3];
		private Color[] PopColor = new Color[3];
		byte[] state = new byte[5];

		private ColorButton Ok;


		/// <summary>
		/// Copies the first five bytes of the given state, so later clicks do not change an event
		/// already raised; a shorter array throws.
		/// </summary>
		public class ReturnEventArgs: EventArgs
		{
			private int decision;
			private byte[] state = new byte[5];

			public ReturnEventArgs(int decision, byte[] state)
			{
				this.decision=decision;
				for(int i=0;i<5;i++)
				{
				   this.state[i]= state[i];
				}
			}
			public int Decision { get { return decision;}}
			public byte[] State { get {return state;}}
		}


		public delegate void ReturnEventHandler(object sender, ReturnEventArgs e);
		public event ReturnEventHandler Return;

		protected virtual void OnReturn(ReturnEventArgs e)
		{
			Return(this, e);
		}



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
			this.SuspendLayout();
			// 
			// TraceControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Name = "TraceControl";
			this.Size = new System.Drawing.Size(240, 60);
			this.ResumeLayout(false);

		}
		#endregion


		public TraceControl(Control c)
		{
			InitializeComponent();
			this.Parent = c;
            this.Left=0;
			this.Top=205;
			this.Width=240;
			this.Height=60;
		    this.Visible=true;
		    this.Enabled=true;
			ChoiceText[0]="LIVE";
			ChoiceText[1]="PEAK";
			ChoiceText[2]="AVG";
			ChoiceText[3]="FRZ";
			ChoiceText[4]="OFF";
			PushColor[0]=Color.FromArgb(0,192,0);
			PushColor[1]=Color.FromArgb(0,0,192);
			PushColor[2]=Color.FromArgb(192,0,0);
			PopColor[0]=Color.FromArgb(0,64,0);
			PopColor[1]=Color.FromArgb(0,0,64);
			PopColor[2]=Color.FromArgb(64,0,0);

			for(int i=0;i<5;i++)
				for(int j=0;j<3;j++)
				{
					Choice[j,i]= new ColorButton();
					Choice[j,i].Parent=this;
					Choice[j,i].Left=3+i*42;
					Choice[j,i].Top=3+j*18 ;
					Choice[j,i].Width=41 ;
					Choice[j,i].Height=17;
					Choice[j,i].BackColor=PopColor[j] ;
					Choice[j,i].ForeColor=Color.White ;
					Choice[j,i].PushColor=PushColor[j] ;
					Choice[j,i].PopColor=PopColor[j] ;
					Choice[j,i].Enabled=true;
					Choice[j,i].Visible=true;
					Choice[j,i].Text=ChoiceText[i] ;
					Choice[j,i].Type=ColorButton.TYPE_PUSHPOP_STATE ;
					Choice[j,i].Click +=new EventHandler(TraceControl_Click);
					// Tag packs row and column: row 2, column 3 gives 515, which the click handler
					// splits as 515 / 256 = 2 and 515 % 256 = 3.
					Choice[j,i].Tag=256*j+i ;

				}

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


			// Trace 0 starts in LIVE and the other entries in STATE_OFF.
			state[0]=STATE_LIVE;
			state[1]=0;
			state[2]=0;
			state[3]=0;
			state[4]=0;
			
			}


		

		private void Ok_MouseUp(object sender, MouseEventArgs e)
		{
			this.OnReturn(new ReturnEventArgs(2,state));
		}

       public void SetMask(byte[] mask)
	   {
		   int i=0;
		   try
		   {
              
			   // Only the first three mask bytes are used, one per row; each row's other modes are
			   // popped. A value above 4 or a shorter mask throws, and the message shows the row
			   // reached.
			   for(i=0;i<3;i++)
			   {
				   this.state[i]=mask[i];
				   for(int j=0;j<5;j++)
					   this.Choice[i,j].Pop();
				   // The column is 4 minus the mode, so STATE_PEAK (3) pushes column 1, PEAK.
				   this.Choice[i,(4-this.state[i])].Push();
			   }

		   }
		   catch
		   {
			   MessageBox.Show("SetMaskError"+ i.ToString());
			
		   }
	   }

		private void SetButtons()
		{


		}
		private void TraceControl_Click(object sender, EventArgs e)
		{
			ColorButton  l = (ColorButton )sender;
			int row=(int) l.Tag / 256;
			int col=(int) l.Tag % 256;

			// The clicked button itself is left as it is.
			for(int i=0;i<5;i++)
			   if(col!=i) Choice[row,i].Pop();

             state[row]=(byte) (4-col);
			this.OnReturn(new ReturnEventArgs(1,state));
						
		}
	}
}
