/*
 * Shows a strip of picture-box tabs above a caption label and reports which tab is chosen. The
 * constructor builds NumTabs blank tabs, and each tab needs UpdateTab with an image list before it
 * can be shown or selected. SetTab sets the old tab back to image 0, shows image 4 on the new one,
 * sets the caption and its colors, and raises ItemChosen. A tab click or the Left and Right keys
 * call it, play a sound and start a timer that steps the tab through images 1 to 4.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

namespace Mivavan
{
	/// <summary>
	/// Summary description for TabMenu.
	/// </summary>
	public class TabMenu : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel TabPanel;
		private System.Windows.Forms.Timer timerAnimation;
		private System.Windows.Forms.Label lblTabCaption;
    
		public TabMenu(int tabs)
		{
			InitializeComponent();
			NumTabs = tabs;
			SetupDefaultTabs();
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
			this.TabPanel = new System.Windows.Forms.Panel();
			this.timerAnimation = new System.Windows.Forms.Timer();
			this.lblTabCaption = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// TabPanel
			// 
			this.TabPanel.BackColor = System.Drawing.Color.Silver;
			this.TabPanel.Location = new System.Drawing.Point(0, 0);
			this.TabPanel.Name = "TabPanel";
			this.TabPanel.Size = new System.Drawing.Size(240, 32);
			// 
			// timerAnimation
			// 
			this.timerAnimation.Interval = 333;
			this.timerAnimation.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// lblTabCaption
			// 
			this.lblTabCaption.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.lblTabCaption.Location = new System.Drawing.Point(0, 32);
			this.lblTabCaption.Name = "lblTabCaption";
			this.lblTabCaption.Size = new System.Drawing.Size(240, 20);
			this.lblTabCaption.Text = "TAB 0";
			this.lblTabCaption.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// TabMenu
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.lblTabCaption);
			this.Controls.Add(this.TabPanel);
			this.Name = "TabMenu";
			this.Size = new System.Drawing.Size(240, 55);
			this.Resize += new System.EventHandler(this.TabMenu_Resize);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TabMenu_KeyDown);
			this.ResumeLayout(false);
		}
		#endregion

		int SelectedTab;
		int NumTabs;
		ImageList[] Images;
		string[] Caption;
		Color[] TabForeColor;
		Color[] TabBackColor;
		PictureBox[] Tab;
		/// <summary>
		/// Next animation image to show; runs 1 to 4 and is reset to 1 when the animation ends.
		/// </summary>
		int frame = 1;
		ScreenOrientation CurrentOrientation = ScreenOrientation.Angle270;

		private void SetupDefaultTabs()
		{
			Tab = new PictureBox[NumTabs];
			Images = new ImageList[NumTabs];
			Caption = new string[NumTabs];
			TabForeColor = new Color[NumTabs];
			TabBackColor = new Color[NumTabs];
			SelectedTab = 0;

			// Tabs share 160 pixels of the 240-pixel panel, so four tabs are 40 pixels wide;
			// NumTabs must be positive. Integer division drops any remainder, so three tabs of 53
			// pixels cover 159.
			int tabWidth = 160/NumTabs;
			for(int ctr=0;ctr<NumTabs;ctr++)
			{
				Tab[ctr] = new PictureBox();
				Images[ctr] = new ImageList();
				Tab[ctr].Parent = TabPanel;
				Tab[ctr].Top =0;
				Tab[ctr].Left = ctr*tabWidth;
				Tab[ctr].Width = tabWidth;
				Tab[ctr].Height = 32;
				Tab[ctr].Visible = true;
				// Tag holds the tab's index so TabClick can pass it to SetTab.
				Tab[ctr].Tag = ctr;
				Tab[ctr].Click+=new EventHandler(TabClick);
				Tab[ctr].SizeMode = PictureBoxSizeMode.StretchImage;
				Caption[ctr] = "";
				TabForeColor[ctr] = Color.White;
				TabBackColor[ctr] = Color.Black;
			}

		}

		/// <summary>
		/// Image 0 of the list is shown at once; SetTab and the timer also read images 1 to 4, so
		/// the list needs at least five. This overload keeps the default white caption color.
		/// </summary>
		public void UpdateTab(int index, string caption, ImageList il, Color bc)
		{
			Images[index] = il;
			Caption[index] = caption;
			TabBackColor[index] = bc;
			Tab[index].Image = Images[index].Images[0];
		}

		public void UpdateTab(int index, string caption, ImageList il, Color fc, Color bc)
		{
			Images[index] = il;
			Caption[index] = caption;
			TabForeColor[index] = fc;
			TabBackColor[index] = bc;
			Tab[index].Image = Images[index].Images[0];
		}

		public event ChoiceEventHandler ItemChosen;

		public delegate void ChoiceEventHandler(
			object sender, ChoiceEventArgs e);

		public class ChoiceEventArgs : EventArgs 
		{
			private int choice;
			public ChoiceEventArgs(int choice)
			{
				this.choice = choice;
			}
			public int Choice 
			{
				get {return choice;}
			}
		}

		protected virtual void OnItemChosen(ChoiceEventArgs e)
		{
			ItemChosen(this, e);
		}

		private void TabClick(object sender, EventArgs e)
		{
			PictureBox pb = (PictureBox)sender;			
			SetTab((int)pb.Tag);
			Sound.Play("Mivavan.claves.wav");
			timerAnimation.Enabled = true;
		}

		public void SetTab(int index)
		{
			// The previously selected tab must already have an image list, which on the first call
			// means tab 0.
			Tab[SelectedTab].Image = Images[SelectedTab].Images[0];
			SelectedTab = index;
			Tab[SelectedTab].Image = Images[SelectedTab].Images[4];
			lblTabCaption.Text = Caption[SelectedTab];
			lblTabCaption.ForeColor = TabForeColor[SelectedTab];
			lblTabCaption.BackColor = TabBackColor[SelectedTab];
			OnItemChosen(new ChoiceEventArgs(SelectedTab));
		}

		private void timer1_Tick(object sender, EventArgs e)
		{
			// Each 333 ms tick shows the next frame; after frame 4, the same image SetTab set, the
			// timer stops, so one animation takes four ticks.
			Tab[SelectedTab].Image = Images[SelectedTab].Images[frame];
			this.Invalidate();
			if(frame==4)
			{
				frame = 1;
				timerAnimation.Enabled = false;
			}
			else
				frame++;
		}

		private void TabMenu_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.Left:
					DecTab();
					break;
				case Keys.Right:
					IncTab();
 					break;
				case Keys.Up:
					break;
				case Keys.Down:
					break;
				case Keys.Enter:
					break;
			}
		}

		private void IncTab()
		{
			// Wraps to the first tab after the last; DecTab wraps the other way.
			int tab = SelectedTab+1;
			if(tab > NumTabs-1)
				tab = 0;
			SetTab(tab);
			Sound.Play("Mivavan.claves.wav");
			timerAnimation.Enabled = true;
		}

		private void DecTab()
		{
			int tab = SelectedTab-1;
			if(tab <0)
				tab = NumTabs-1;
			SetTab(tab);
			Sound.Play("Mivavan.claves.wav");
			timerAnimation.Enabled = true;
		}

		private void TabMenu_Resize(object sender, System.EventArgs e)
		{
			ScreenOrientation so = Microsoft.WindowsCE.Forms.SystemSettings
				.ScreenOrientation;
		}

		private void AdjustForOrientation(ScreenOrientation so)
		{
			switch(so)
			{
				// Only Angle0 and Angle90 move the tabs, in 32-pixel steps across or down; 90, 180
				// and 270 each show a message box with the angle.
				case ScreenOrientation.Angle0:
					for(int ctr=0;ctr<NumTabs;ctr++)
					{
						Tab[ctr].Top =0;
						Tab[ctr].Left = ctr*32;
					}
					break;
				case ScreenOrientation.Angle90:
					System.Windows.Forms.MessageBox.Show("90");
					for(int ctr=0;ctr<NumTabs;ctr++)
					{
						Tab[ctr].Left =0;
						Tab[ctr].Top = ctr*32;
					}
					break;
				case ScreenOrientation.Angle180:
					System.Windows.Forms.MessageBox.Show("180");
					break;
				case ScreenOrientation.Angle270:
					System.Windows.Forms.MessageBox.Show("270");
					break;
			} //end switch
		}
	}
}
