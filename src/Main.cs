/*
 * Main window of a Windows CE application. On load it hides the splash picture, creates the
 * control panel and enlarges the window. A timer calls BAG.GetBatteryLevel every 3000 ms. The
 * toolbar's first button turns the panel's log view on or off, and its second copies the client
 * area into a bitmap. That bitmap is saved under a numbered name kept by Restore and Save. Closing
 * the form stops the panel.
 */
using Microsoft.WindowsCE.Forms;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace Mivavan
{
	public class Main : System.Windows.Forms.Form
	{

        /// <summary>
        /// Set only in OpenControlRoom, which Main_Load calls, so the toolbar and Closing handlers
        /// depend on Load having run.
        /// </summary>
        private ControlPanel cp;

        private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolBar tbMain;
		private System.Windows.Forms.ImageList ilToolbar;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.PictureBox pbSplash;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.ImageList ilSpectrumA;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.ImageList ilSpectrumBG;
		private System.Windows.Forms.ImageList ilMacList;
		private System.Windows.Forms.ToolBarButton tbbRecord;
		private System.Windows.Forms.ToolBarButton tbbSnapshot;
		private System.Windows.Forms.Label lMain;
        private System.Windows.Forms.SaveFileDialog saveSnapDialog;

        /// <summary>
        /// Native GDI block copy from coredll.dll. ScreenCapture uses it to copy pixels from the
        /// form's device context into a bitmap's.
        /// </summary>
        [DllImportAttribute("coredll.dll")]
        private static extern bool BitBlt(IntPtr hdcDest, int nXDest, int nYDest, int nWidth, int nHeight, IntPtr hdcSrc, int nXSrc, int nYSrc, Int32 dwRop);

		public Main()
		{			
			InitializeComponent();
		}

		private void Main_Load(object sender, System.EventArgs e)
		{

            // The splash is hidden before the panel is built, so it does not stay docked over the
            // panel.
            this.pbSplash.Visible = false;
            this.pbSplash.Enabled = false;

            this.OpenControlRoom();

            lMain.Visible = false;
        }

		private void timer1_Tick(object sender, System.EventArgs e)
		{
            
            BAG.GetBatteryLevel();
        }

		private void Main_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
            
        }

        private void Main_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
        }

        private void OpenControlRoom()
        {
            // The panel receives this form, so it must be built before the window is resized on
            // the next lines.
            this.cp = new ControlPanel(this);
            // A desktop toolbar takes its height from the client area, which a Windows CE one does
            // not: the panel docks below it and the window grows by that height.
            this.cp.BringToFront();
            this.ClientSize = new Size(this.ClientSize.Width, this.ClientSize.Height + this.tbMain.Height);
        }

		private void tbMain_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			int i;
			
			// The index follows the order in which InitializeComponent adds the buttons: 0 is
			// tbbRecord (toggle) and 1 is tbbSnapshot. Reordering them changes what each click
			// does.
			i = this.tbMain.Buttons.IndexOf(e.Button);

			switch(i)
			{

                case 0:

                    // For a toggle button, Pushed already holds the state after this click.
                    if (this.tbMain.Buttons[i].Pushed)
                    {
                        this.cp.EnableLogPanel();
                    }
                    else
                    {
                        this.cp.DisableLogPanel();
                    }

                    break;

                case 1: ScreenCapture(); break;
			}
		}

        private void ScreenCapture()
        {
            System.Drawing.Graphics mFormGraphics = this.CreateGraphics();
            // The bitmap matches the client rectangle, so the copy below fills it exactly.
            System.Drawing.Image myImage = new System.Drawing.Bitmap(this.ClientRectangle.Width, this.ClientRectangle.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            Graphics dstgfx = Graphics.FromImage(myImage);
             
            IntPtr srcDC = mFormGraphics.GetHdc();
            IntPtr dstDC = dstgfx.GetHdc();

            BitBlt(dstDC, 0, 0, ClientRectangle.Width, ClientRectangle.Height, srcDC, 0, 0, 0xCC0020);

            // Both device contexts are released before their Graphics objects are disposed and
            // before the bitmap is saved.
            mFormGraphics.ReleaseHdc(srcDC);
            dstgfx.ReleaseHdc(dstDC);
            mFormGraphics.Dispose();
            dstgfx.Dispose();

            // Falls back to 1 when Restore.Open does not return 0. If the stored counter is 4, the
            // suggested name is "B4.bmp" and 5 is written back after saving.
            int nextNumber = 1;
            if (Restore.Open() == 0)
            {
                nextNumber = Restore.Value("Snapshot_Counter", 1);
                Restore.Close();
            }

            this.saveSnapDialog.FileName = "B" + nextNumber.ToString() + ".bmp";
            // On cancel the bitmap is freed and the method returns, with no counter change and no
            // sound.
            if (this.saveSnapDialog.ShowDialog() != DialogResult.OK)
            {
                myImage.Dispose();
                return;
            }

            string path = this.saveSnapDialog.FileName;
            myImage.Save(path, ImageFormat.Bmp);
            myImage.Dispose();
            
            if (Save.Open() == 0)
            {
                // The increment is based on the number that was read, not on the file name the
                // user picked.
                Save.Value("Snapshot_Counter", nextNumber + 1);
                Save.Close();
            }
            
            Sound.Play("Mivavan.camera.wav");
        }

		private void Main_Resize(object sender, System.EventArgs e)
		{
            		
		}

		private void Main_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
            // Stops the panel created in OpenControlRoom before the form closes.
            this.cp.Stop();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Main));
            this.tbMain = new System.Windows.Forms.ToolBar();
            this.tbbRecord = new System.Windows.Forms.ToolBarButton();
            this.tbbSnapshot = new System.Windows.Forms.ToolBarButton();
            this.ilToolbar = new System.Windows.Forms.ImageList();
            this.timer1 = new System.Windows.Forms.Timer();
            this.pbSplash = new System.Windows.Forms.PictureBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.ilSpectrumA = new System.Windows.Forms.ImageList();
            this.ilSpectrumBG = new System.Windows.Forms.ImageList();
            this.ilMacList = new System.Windows.Forms.ImageList();
            this.lMain = new System.Windows.Forms.Label();
            this.saveSnapDialog = new System.Windows.Forms.SaveFileDialog();
            this.tabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbMain
            // 
            this.tbMain.Buttons.Add(this.tbbRecord);
            this.tbMain.Buttons.Add(this.tbbSnapshot);
            this.tbMain.ImageList = this.ilToolbar;
            this.tbMain.Name = "tbMain";
            this.tbMain.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tbMain_ButtonClick);
            // 
            // tbbRecord
            // 
            this.tbbRecord.ImageIndex = 2;
            this.tbbRecord.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.tbbRecord.Tag = "1";
            this.tbbRecord.ToolTipText = "Begin logging";
            // 
            // tbbSnapshot
            // 
            this.tbbSnapshot.ImageIndex = 3;
            this.tbbSnapshot.Tag = "3";
            // 
            // ilToolbar
            // 
            this.ilToolbar.Images.Clear();
            this.ilToolbar.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
            this.ilToolbar.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
            this.ilToolbar.Images.Add(((System.Drawing.Image)(resources.GetObject("resource2"))));
            this.ilToolbar.Images.Add(((System.Drawing.Image)(resources.GetObject("resource3"))));
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 3000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // pbSplash
            // 
            this.pbSplash.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pbSplash.Image = ((System.Drawing.Image)(resources.GetObject("pbSplash.Image")));
            this.pbSplash.Location = new System.Drawing.Point(0, 24);
            this.pbSplash.Name = "pbSplash";
            this.pbSplash.Size = new System.Drawing.Size(238, 251);
            this.pbSplash.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(200, 100);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Location = new System.Drawing.Point(4, 25);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(192, 71);
            this.tabPage1.Text = "tabPage1";
            // 
            // tabPage2
            // 
            this.tabPage2.Location = new System.Drawing.Point(4, 25);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(192, 71);
            this.tabPage2.Text = "tabPage2";
            // 
            // ilSpectrumA
            // 
            this.ilSpectrumA.ImageSize = new System.Drawing.Size(32, 32);
            this.ilSpectrumA.Images.Clear();
            this.ilSpectrumA.Images.Add(((System.Drawing.Image)(resources.GetObject("resource4"))));
            this.ilSpectrumA.Images.Add(((System.Drawing.Image)(resources.GetObject("resource5"))));
            this.ilSpectrumA.Images.Add(((System.Drawing.Image)(resources.GetObject("resource6"))));
            this.ilSpectrumA.Images.Add(((System.Drawing.Image)(resources.GetObject("resource7"))));
            this.ilSpectrumA.Images.Add(((System.Drawing.Image)(resources.GetObject("resource8"))));
            // 
            // ilSpectrumBG
            // 
            this.ilSpectrumBG.ImageSize = new System.Drawing.Size(32, 32);
            this.ilSpectrumBG.Images.Clear();
            this.ilSpectrumBG.Images.Add(((System.Drawing.Image)(resources.GetObject("resource9"))));
            this.ilSpectrumBG.Images.Add(((System.Drawing.Image)(resources.GetObject("resource10"))));
            this.ilSpectrumBG.Images.Add(((System.Drawing.Image)(resources.GetObject("resource11"))));
            this.ilSpectrumBG.Images.Add(((System.Drawing.Image)(resources.GetObject("resource12"))));
            this.ilSpectrumBG.Images.Add(((System.Drawing.Image)(resources.GetObject("resource13"))));
            // 
            // ilMacList
            // 
            this.ilMacList.ImageSize = new System.Drawing.Size(32, 32);
            this.ilMacList.Images.Clear();
            this.ilMacList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource14"))));
            this.ilMacList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource15"))));
            this.ilMacList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource16"))));
            this.ilMacList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource17"))));
            this.ilMacList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource18"))));
            // 
            // lMain
            // 
            this.lMain.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.lMain.Location = new System.Drawing.Point(12, 146);
            this.lMain.Name = "lMain";
            this.lMain.Size = new System.Drawing.Size(214, 20);
            this.lMain.Text = "LOADING SYSTEM...";
            this.lMain.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // saveSnapDialog
            // 
            this.saveSnapDialog.Filter = "Bitmap files|*.bmp|All files|*.*";
            // 
            // Main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(238, 275);
            this.Controls.Add(this.lMain);
            this.Controls.Add(this.pbSplash);
            this.Controls.Add(this.tbMain);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Main";
            this.Text = "Beetle B/A/N/G";
            this.Load += new System.EventHandler(this.Main_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.Main_Paint);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Main_Closing);
            this.Resize += new System.EventHandler(this.Main_Resize);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Main_KeyDown);
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
	}
}
