/*
 * Shows a panel that steps through a list of numeric levels and reports the user's choice. The
 * caller fills the 1-based Levels table with AddEntry or AddEntryRange, may pick a start with
 * SetDefault, and listens to Return. A mouse down on the overlay image is mapped to one of four
 * hit rectangles. These step the current level up or down, cancel or confirm, play a sound and
 * raise Return with a decision code and the level shown.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

namespace Mivavan
{
	/// <summary>
	/// Summary description for LevelEntry.
	/// </summary>
	public class LevelEntry : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.PictureBox Overlay;
		private System.Windows.Forms.Label EntryField;
		private System.Windows.Forms.Label Title;
    
		/// <summary>
		/// Places itself at (0,205) in the given parent, 240 by 60. Levels and ButtonRect leave
		/// index 0 unused so level and button numbers start at 1. ButtonCount is already 4 here
		/// because field initializers run before the constructor body.
		/// </summary>
		public LevelEntry(Control c, int levels)
		{
			InitializeComponent();
			this.Parent = c;
			this.Left = 0;
			this.Top = 205;
			this.Width = 240;
			this.Height = 60;
			this.Visible = true;
			this.Enabled = true;
			LevelCount = levels;
			Levels = new int[LevelCount+1];
			CurrentLevel = 1;
			EntryField.Text = "";
			ButtonRect = new Rectangle[ButtonCount+1];
			// With ButtonCount 4 this lays out a 2 by 2 grid of 46 by 23 rectangles numbered down
			// each column: 1 at (142,7), 2 at (142,30), 3 at (188,7), 4 at (188,30).
			for(ushort col=0;col<=(ButtonCount/2)-1;col++)
			{
				for(ushort row=1;row<=ButtonCount/2;row++)
				{
					ButtonRect[col*(ButtonCount/2)+row].X = 142+col*46;
					ButtonRect[col*(ButtonCount/2)+row].Y = 7+(row-1)*23;
					ButtonRect[col*(ButtonCount/2)+row].Width = 46;
					ButtonRect[col*(ButtonCount/2)+row].Height = 23;
				}
			}
		}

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LevelEntry));
			this.Overlay = new System.Windows.Forms.PictureBox();
			this.EntryField = new System.Windows.Forms.Label();
			this.Title = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// Overlay
			// 
			this.Overlay.Image = ((System.Drawing.Image)(resources.GetObject("Overlay.Image")));
			this.Overlay.Location = new System.Drawing.Point(0, 0);
			this.Overlay.Name = "Overlay";
			this.Overlay.Size = new System.Drawing.Size(240, 60);
			this.Overlay.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Overlay_MouseDown);
			// 
			// EntryField
			// 
			this.EntryField.BackColor = System.Drawing.SystemColors.WindowText;
			this.EntryField.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.EntryField.ForeColor = System.Drawing.Color.White;
			this.EntryField.Location = new System.Drawing.Point(8, 31);
			this.EntryField.Name = "EntryField";
			this.EntryField.Size = new System.Drawing.Size(133, 21);
			this.EntryField.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// Title
			// 
			this.Title.BackColor = System.Drawing.SystemColors.WindowText;
			this.Title.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.Title.ForeColor = System.Drawing.Color.White;
			this.Title.Location = new System.Drawing.Point(8, 8);
			this.Title.Name = "Title";
			this.Title.Size = new System.Drawing.Size(133, 21);
			this.Title.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// LevelEntry
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.Title);
			this.Controls.Add(this.EntryField);
			this.Controls.Add(this.Overlay);
			this.Name = "LevelEntry";
			this.Size = new System.Drawing.Size(240, 60);
			this.ResumeLayout(false);
		}
		#endregion

		private Rectangle[] ButtonRect;
		private int ButtonCount = 4;
		private int LevelCount;
		private int CurrentLevel;
		private int[] Levels;

		#region Event Definition

		public delegate void ReturnEventHandler(object sender, ReturnEventArgs e);

		public class ReturnEventArgs : EventArgs 
		{
			int decision;
			int value;
			public ReturnEventArgs(int decision, int value)
			{
				this.decision = decision;
				this.value = value;
			}
			public int Decision 
			{
				get {return decision;}
			}
			public int Value 
			{
				get {return value;}
			}
		}

		public event ReturnEventHandler Return;

		protected virtual void OnReturn(ReturnEventArgs e)
		{
			Return(this, e);
		}

		#endregion Event Definition

		public void AddTitle(string s)
		{
			Title.Text=s;
		}

		public int AddEntry(int index, int level)
		{
			int retval=0;
			// Index should lie in 1..LevelCount, the slots the panel steps through; the result is
			// always 0.
			Levels[index] = level;
			return retval;
		}

		public int AddEntryRange(int start, int stop)
		{
			int retval=0;
			int LevelValue = start;
			// Fills from slot 1 with consecutive values, stopping at stop or at LevelCount,
			// whichever comes first; later slots keep 0. For start 5, stop 7 and ten levels, slots
			// 1 to 3 get 5, 6 and 7, then LevelValue 8 passes stop.
			for(int ctr=1;ctr<=LevelCount;ctr++)
			{
				Levels[ctr] = LevelValue++;
				if(LevelValue>stop)
				{
					break;
				}
			}
			return retval;
		}

		private int GetPreviousEntry()
		{
			// Clamped to 1..LevelCount, so stepping past either end keeps showing the end level.
			CurrentLevel = Math.Max(1,CurrentLevel-1);
			return Levels[CurrentLevel];
		}

 		private int GetNextEntry()
		{
			CurrentLevel = Math.Min(LevelCount, CurrentLevel+1);
			return Levels[CurrentLevel];
		}


		private void Overlay_MouseDown(object sender, MouseEventArgs e)
		{
			int ButtonIndex = GetButtonIndex(e.X,e.Y);
			if(ButtonIndex==-1)
				return;
			HandleEntryPanel(ButtonIndex);
		}

		private int GetButtonIndex(int x, int y)
		{
			Point pt = new Point(x,y);
			for(int ctr=1;ctr<=ButtonCount;ctr++)
			{
				// Rectangle.Contains excludes the right and bottom edges, so a point on a shared
				// border matches only one button.
				if(ButtonRect[ctr].Contains(pt)==true)
					return ctr;
			}
			return -1;
		}

		/// <summary>
		/// Decision is 1 for a step, -1 for cancel, 2 for ok. Ok while EntryField is still empty,
		/// as it is until a step or SetDefault fills it, returns as cancel. Convert.ToInt16 throws
		/// on levels outside the Int16 range.
		/// </summary>
		private void HandleEntryPanel(int ButtonIndex)
		{
			switch(ButtonIndex)
			{
				case 1:				//up
					EntryField.Text = GetNextEntry().ToString();
					Sound.Play("Mivavan.claves.wav");
					OnReturn(new ReturnEventArgs(1,Convert.ToInt16(EntryField.Text)));
 					break;
				case 2:				//down
					EntryField.Text = GetPreviousEntry().ToString();
					Sound.Play("Mivavan.claves.wav");
					OnReturn(new ReturnEventArgs(1,Convert.ToInt16(EntryField.Text)));
 					break;
				case 3:				//cancel
					Sound.Play("Mivavan.claves.wav");
					OnReturn(new ReturnEventArgs(-1,0));
					break;
				case 4:				//ok
					Sound.Play("Mivavan.claves.wav");
					if(EntryField.Text.Length==0)
						OnReturn(new ReturnEventArgs(-1,0));
					else
						OnReturn(new ReturnEventArgs(2,Convert.ToInt16(EntryField.Text)));
					break;

			}
		}

		/// <summary>
		/// Returns -1 and changes nothing for an index outside 1..LevelCount; otherwise shows that
		/// level and returns 0.
		/// </summary>
		public int SetDefault(int index)
		{
			int retval=-1;
			if(index>0 && index <= LevelCount)
			{
				CurrentLevel = index;
				EntryField.Text = Levels[CurrentLevel].ToString();
				retval=0;
			}
			return retval;
		}

		/// <summary>
		/// Returns the first slot holding value, or -1; slot 0 is never searched.
		/// </summary>
		public int GetIndex(int value)
		{
			for(short ctr=1;ctr<=LevelCount;ctr++)
			{
				if(value == Levels[ctr])
					return ctr;
			}
			return -1;
		}

	}
}
