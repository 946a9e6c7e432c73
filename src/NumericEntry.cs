/*
 * Keypad strip placed at y 205 of its parent, where an overlay image receives touches that are
 * mapped to 15 rectangles. Buttons 1 to 10 append digits to the entry label, and 12 and 15 delete
 * the last character and add a decimal point. Buttons 11, 13 and 14 raise Return with a decision
 * code (-1, 1 and 2), and 13 and 14 also carry the parsed value.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Mivavan
{
	/// <summary>
	/// Summary description for NumericEntry.
	/// </summary>
	public class NumericEntry : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Indexed from 1 to ButtonCount; slot 0 stays an empty rectangle and is never tested.
		/// </summary>
		private System.Drawing.Rectangle []ButtonRect;
		public class ReturnEventArgs:EventArgs
		{
			private int decision;
			private double value;
			public ReturnEventArgs(int decision,double value)
			{
				this.decision=decision;
				this.value=value;
			}
			public int Decision{get{return(this.decision);}}
			public double Value{get{return(this.value);}}
		}
		public delegate void ReturnEventHandler(object sender, ReturnEventArgs e);
		/// <summary>
		/// Raised with decision -1 and value 0 from button 11, 1 from button 13 and 2 from button
		/// 14, the last two with the parsed entry.
		/// </summary>
		public event ReturnEventHandler Return;
		protected virtual void OnReturn(ReturnEventArgs e)
		{
			Return(this,e);
		}

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.PictureBox Overlay;
		private int ButtonCount=15;
		private System.Windows.Forms.Label EntryField;

		public NumericEntry(System.Windows.Forms.Control c)
		{
			
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.Parent				=c;
			this.Left				=0;
			this.Top				=205;
			this.Width				=240;
			this.Height				=60;
			this.Visible			=true;
			this.Enabled			=true;
			ButtonRect=new System.Drawing.Rectangle[ButtonCount+1];
			// Six 22 px columns from x 96, 23 px apart: column b gives index 2b+1 on the top row
			// (y 7) and 2b+2 on the bottom row (y 30); the first three columns also place wide
			// buttons 13 to 15 at x 7, 37 and 67 on the bottom row.
			for(int b=0;b<6;b++)
			{
				this.ButtonRect[b*2+1].X=96+b*23;
				this.ButtonRect[b*2+1].Y=7;
				this.ButtonRect[b*2+1].Width=22;
				this.ButtonRect[b*2+1].Height=22;
				this.ButtonRect[b*2+2].X=96+b*23;
				this.ButtonRect[b*2+2].Y=30;
				this.ButtonRect[b*2+2].Width=22;
				this.ButtonRect[b*2+2].Height=22;
				if(b<=2)
				{
					this.ButtonRect[13+b].X=7+b*30;
					this.ButtonRect[13+b].Y=30;
					this.ButtonRect[13+b].Width=28;
					this.ButtonRect[13+b].Height=22;
				}
			}
		}

		void NumericEntry_MouseDown(object sender, MouseEventArgs e)
		{
		}

		private void Overlay_MouseDown(object sender, MouseEventArgs e)
		{
			int b;
			b=GetButtonIndex(e.X,e.Y);
			if(b==-1){return;}
			HandleEntryPanel(b);
		}

		int GetButtonIndex(int x,int y)
		{
			Point p=new Point(x,y);
            // Returns the first rectangle containing the point, or -1; the overlay sits at 0,0, so
            // its mouse coordinates match the rectangles.
            for(int b = 1; b <= ButtonCount; b++)
			{
				if(ButtonRect[b].Contains(p)){return(b);}
			}
			return(-1);
		}

		void HandleEntryPanel(int ButtonIndex)
		{
			int digit;
			double value;
			if(ButtonIndex<=10)
			{
				// Index 10 maps to digit 0: button 3 appends "3" and button 10 appends "0".
				digit=ButtonIndex%10;
				EntryField.Text=EntryField.Text + digit.ToString();
			}
			else
			{
				switch(ButtonIndex)
				{
					case 11://ok
						OnReturn(new ReturnEventArgs(-1,0));
						break;
					case 12:
						if(EntryField.Text.Length>=1)
						{
							EntryField.Text=EntryField.Text.Remove(EntryField.Text.Length-1,1);
						}
						break;
					// With no number entered yet (empty or only the point) recall and store do
					// nothing.
					case 13://recall
						if(double.TryParse(EntryField.Text,out value))
							OnReturn(new ReturnEventArgs(1,value));
						break;
					case 14://store
						if(double.TryParse(EntryField.Text,out value))
							OnReturn(new ReturnEventArgs(2,value));
						break;
					case 15:
						int g=EntryField.Text.IndexOf('.');
						// Only one decimal point is allowed; a second press leaves the text as it
						// is.
						if(g==-1){EntryField.Text=EntryField.Text + ".";}
						break;
				}
			}
		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(
                    typeof(NumericEntry));
			this.Overlay = new System.Windows.Forms.PictureBox();
			this.EntryField = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// Overlay
			// 
			this.Overlay.Image = (System.Drawing.Image)(resources.GetObject("Overlay.Image"));
			this.Overlay.Location = new System.Drawing.Point(0, 0);
			this.Overlay.Name = "Overlay";
			this.Overlay.Size = new System.Drawing.Size(240, 60);
			this.Overlay.MouseDown += new System.Windows.Forms.MouseEventHandler(Overlay_MouseDown);
			// 
			// EntryField
			// 
			this.EntryField.BackColor = System.Drawing.SystemColors.WindowText;
			this.EntryField.Font = new System.Drawing.Font("Tahoma", 12.0f, 
                System.Drawing.FontStyle.Bold);
			this.EntryField.ForeColor = System.Drawing.Color.White;
			this.EntryField.Location = new System.Drawing.Point(8, 8);
			this.EntryField.Name = "EntryField";
			this.EntryField.Size = new System.Drawing.Size(86, 20);
			this.EntryField.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// NumericEntry
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.EntryField);
			this.Controls.Add(this.Overlay);
			this.Name = "NumericEntry";
			this.Size = new System.Drawing.Size(240, 60);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.NumericEntry_MouseDown);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
