/*
 * Hosts the main screen: a six-tab menu, a spinner, a power control, a hidden log panel and one
 * page at a time for the chosen tab. The data comes from records raised by a hidden Portal. Each
 * record goes through p_NewRecord, which lets BAG process it and answers some record IDs with the
 * next request. It then uses Invoke to run NewData, which passes BAG's latest data to the current
 * page and logs the record. Switching tabs disposes the current page and builds a new one. A
 * one-second watchdog timer ends the application if BAG.ItsAlive is false at its fourth tick.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

namespace Mivavan
{
	/// <summary>
	/// Summary description for ControlPanel.
	/// </summary>
	public class ControlPanel : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Signature used to pass a record ID from p_NewRecord to NewData through Invoke.
        /// </summary>
        public delegate void NewDataCallback(int type);

        private System.ComponentModel.IContainer components;

        private PowerCtrl pc;
        private SpinnerCtrl sc;

        private TabMenu tm;
        private LogPanel lp;

		private Portal p;

        /// <summary>
        /// Tab index of the page that currently exists. SetChoice, ClearChoice and NewData all
        /// branch on it.
        /// </summary>
        private int CurrentChoice;


        private MAC ml;
        private Spectrum sp;
        private Authorization au;
        private GPS gps;
        private SystemInfo si;
        private Power pwr;

        /// <summary>
        /// ID, data and length of the last record. They are written in p_NewRecord just before
        /// Invoke and read by NewData only for logging.
        /// </summary>
        private byte RecID;
        private byte[] RecData;
        private uint RecLength;

        /// <summary>
        /// Cleared by Stop. While it is false, p_NewRecord still processes records but no longer
        /// calls NewData.
        /// </summary>
        private bool Running = true;

        /// <summary>
        /// Number of watchdog ticks counted so far; see WatchDog_Tick.
        /// </summary>
        private int WatchDogCount;
        private System.Windows.Forms.ImageList ilMacList;
        private System.Windows.Forms.ImageList ilSpectrum;
        private System.Windows.Forms.ImageList ilSystemInfo;
        private System.Windows.Forms.ImageList ilGPS;
        private System.Windows.Forms.ImageList ilPower;
        private System.Windows.Forms.Timer WatchDog;
        private System.Windows.Forms.ImageList ilSecurity;
        public ControlPanel(Control c)
		{
         
			InitializeComponent();

            this.Parent = c;
            this.Enabled = true;
            this.Visible = true;
            this.Left = 0;
            this.Top = 0;
            this.Dock = DockStyle.Fill;
            this.Show();
            this.Focus();

            // The portal stays hidden. In this class, its NewRecord event is the only route by
            // which records arrive.
            p = new Portal();
            p.NewRecord += new Portal.RecordEventHandler(p_NewRecord);
            p.Parent = this;
            p.Visible = false;
            p.Hide();

            BAG.SetPortalReference(ref p);
            // Sleep blocks the calling thread, so no painting or timer ticks are handled during
            // either pause. The firmware-version request is sent between the two pauses.
            System.Threading.Thread.Sleep(2000);

            BAG.GetFirmwareVersion();

            System.Threading.Thread.Sleep(1000);
           

            
           // Tab menu over the top 52 rows. Most pages built in SetChoice are passed the same 52.
           tm = new TabMenu(6);
           tm.ItemChosen += new TabMenu.ChoiceEventHandler(tm_ItemChosen);
           tm.Parent = this;
           
           tm.Enabled = true;
           tm.Visible = true;
           tm.Left = 0;
           tm.Top = 0;
           tm.Height = 52;
           tm.Width = 240;
           tm.Show();
           tm.Focus();

            // Tab indices here must match the cases in SetChoice, ClearChoice and NewData: 0 MAC,
            // 1 Security, 2 GPS, 3 System Information, 4 Power, 5 Spectrum.
            tm.UpdateTab(0, "MAC Information", ilMacList, Color.FromArgb(0, 0, 128));
            tm.UpdateTab(1, "Security", ilSecurity, Color.Silver);
            tm.UpdateTab(2, "GPS", ilGPS, Color.Black, Color.FromArgb(0, 224, 128));
            tm.UpdateTab(3, "System Information", ilSystemInfo, Color.White, Color.FromArgb(128, 0, 0));
            tm.UpdateTab(4, "Power", ilPower, Color.Yellow, Color.FromArgb(228, 128, 64));
            tm.UpdateTab(5, "Spectrum", ilSpectrum, Color.FromArgb(0, 64, 0));

            // CurrentChoice is set to match the selected tab, so the first ClearChoice targets tab
            // 0.
            tm.SetTab(0);
            CurrentChoice = 0;

            sc = new SpinnerCtrl();
            sc.Parent = this;
            sc.Enabled = true;
            sc.Visible = true;
            sc.Left = 170;
            sc.Top = 0;
            sc.Show();
            sc.Focus();
            // The spinner at x 170 and the power control at x 205 share row 0 with the 240-wide
            // tab menu. BringToFront keeps them drawn above it.
            sc.BringToFront();

            pc = new PowerCtrl();
            pc.Parent = this;
            pc.Enabled = true;
            pc.Visible = true;
            pc.Left = 205;
            pc.Top = 0;
            pc.Show();
            pc.Focus();
            pc.BringToFront();

            // The log panel is created hidden; EnableLogPanel and DisableLogPanel toggle it.
            lp = new LogPanel(this, 0, 230);
            lp.Enabled = false;
            lp.Visible = false;
            
		}

        /// <summary>
        /// Requests GPS power off, then polls BAG.GPSPowerIsOff every 250 ms. It gives up after
        /// four polls, about one second, whether or not the power is off.
        /// </summary>
        public void Stop()
        {
            Running = false;
            BAG.SetGPSPower(0, ref p);

            int t = 0;
            while (true != BAG.GPSPowerIsOff)
            {
                System.Threading.Thread.Sleep(250);
                t++;
                if (t == 4)
                {
                    return;
                }
            }
            
        }

        /// <summary>
        /// Disposes the old page before creating the new one, so only one page exists at a time.
        /// </summary>
        private void tm_ItemChosen(object sender, TabMenu.ChoiceEventArgs e)
        {
            ClearChoice(CurrentChoice);
            CurrentChoice = e.Choice;
            SetChoice(CurrentChoice);
        }

        /// <summary>
        /// Shows the log panel, then rebuilds the current page by disposing it and creating it
        /// again.
        /// </summary>
        public void EnableLogPanel()
        {
            lp.Enabled=true;
            lp.Visible=true;
            lp.Show();
            lp.Focus();

            ClearChoice(CurrentChoice);
            SetChoice(CurrentChoice);
        }

        public void DisableLogPanel()
        {
            lp.Enabled = false;
            lp.Visible = false;

            ClearChoice(CurrentChoice);
            SetChoice(CurrentChoice);
        }

        /// <summary>
        /// Creates the page for the given choice; indices outside 0..5 create nothing. Every page
        /// except System Information and Power receives 52, the tab menu height.
        /// </summary>
        private void SetChoice(int choice)
        {
            switch (choice)
            {
                case 0:
                    ml = new MAC(this, 52, 0);
                    break;
                case 1:
                    au = new Authorization(this, 52, 0, Color.Plum);
                    break;
                
                case 2:
                    gps = new GPS(this, 52, 0);
                    break;

                case 3:
                    // The firmware version and serial number are read from BAG at the moment this
                    // tab is built.
                    si = new SystemInfo(this, BAG.FirmwareVersion, BAG.SerialNumber);
                    break;

                case 4:
                    pwr = new Power(this);
                    break;

                case 5:
                    sp = new Spectrum(this, 52, 0, Color.Black);
                    break;
            }
           
        }

        /// <summary>
        /// Disposes the page for the given choice if one was ever created. The fields are not set
        /// to null afterwards, which is why NewData also checks CurrentChoice before using them.
        /// </summary>
        private void ClearChoice(int choice)
        {
            switch (choice)
            {
                case 0:
                    if (ml != null)
                    {
                        // The MAC page's channel-change timer is disabled before disposal so it
                        // stops firing.
                        ml.ChannelChangeTimer.Enabled = false;
                        ml.Dispose();
                    }
                    break;

                case 1:
                    if (au != null)
                    {
                        au.Dispose();
                    }
                    break;
                
                case 2:
                    if (gps != null)
                    {
                        gps.Dispose();
                    }
                    break;

                case 3:
                    if (si != null)
                    {
                        si.Dispose();
                    }
                    break;

                case 4:
                    if (pwr != null)
                    {
                        pwr.Dispose();
                    }
                    break;

                case 5:
                    if (sp != null)
                    {
                        sp.Dispose();
                    }
                    break;
            }
        }
        
        /// <summary>
        /// Runs for every record the portal raises. A record that BAG.ProcessRecord rejects with -1
        /// is dropped before any reply or UI update.
        /// </summary>
        private void p_NewRecord(object sender, Portal.RecordEventArgs e)
        {
            
            

            if(BAG.ProcessRecord(e.ID, e.Data, e.Length) == -1)
                return;

            // Stored in fields because NewData receives only the ID but logs the whole record.
            RecID = (byte) e.ID;
            RecData = e.Data;
            RecLength = e.Length;
            // Some IDs are answered with a follow-up request to BAG. ID 1 asks for the serial
            // number, ID 2 turns GPS power on and ID 9 asks for band data. For ID 3, scan data is
            // reset when the first data byte is 3.
            switch (e.ID)
            {
                case 1:
                   
                    BAG.GetSerialNumber(ref p);
                    break;

                
                case 2:
                    BAG.SetGPSPower(1, ref p);
                    break;


                case 3:
                    // An ID 3 record must carry at least one data byte.
                    if (e.Data[0] == 3)
                    {
                        BAG.InitializeScanData();
                    }
                    break;

                
                case 9:
                    BAG.GetBandData(ref p);
                   
                    break;


                case 16:
                    break;
            }
            
            // Invoke runs NewData on the thread that owns this control's handle and waits for it
            // to finish, so the Rec fields still hold this record while it is logged.
            if(true == Running && null != this)
                this.Invoke(new NewDataCallback(NewData), new object[] {e.ID} );

        }

        

        /// <summary>
        /// Routes BAG's parsed data to the visible page by record ID: 16 for GPS, 17 and 18 for
        /// MAC, 19 for Spectrum. Each update needs both the matching CurrentChoice and a page that
        /// has been created.
        /// </summary>
        private void NewData(int type)
        {
            switch (type)
            {
                case 16:
                    if (CurrentChoice == 2 && gps != null)
                    {
                        gps.Update(BAG.ThisGPS);
                    }
                    break;

                
                case 17:
                    if (CurrentChoice == 0 && ml != null)
                    {
                        ml.NewData(BAG.ThisMAC);
                    }
                    break;

                case 18:
                    if (CurrentChoice == 0 && ml != null)
                    {
                        ml.NewSMD(BAG.SingleMAC);
                    }
                    break;

                case 19:
                    if (CurrentChoice == 5 && sp != null)
                    {
                        sp.Update(BAG.SpecData);
                    }
                    break;

                case 1:
                    break;


            }
            // Every record that reaches this point is logged while the log panel is logging,
            // whatever its ID.
            if (lp.Logging)
                lp.Log(RecID, RecData, RecLength);
            
            this.Invalidate();
        }

        private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
        }

        /// <summary>
        /// Counts ticks until the count reaches 3. On the next tick, the fourth, it disables itself
        /// and checks BAG.ItsAlive once. If that is false, it closes the portal, shows a message
        /// and exits the application. With the 1000 ms interval, the check comes about four seconds
        /// after the timer starts.
        /// </summary>
        private void WatchDog_Tick(object sender, System.EventArgs e)
        {
            if (3 == this.WatchDogCount)
            {
                this.WatchDog.Enabled = false;
                if (!BAG.ItsAlive)
                {
                    p.Close();
                    MessageBox.Show("Cannot connect to the hardware. Battery may not be charged. A/C plug may be disconnected. iPAQ may need a soft reset to free connection. Communications cable may not be connected.", "Cannot Connect To Hardware!");
                    Application.Exit();
                }
            }
            else
            {
                this.WatchDogCount++;
            }
        }


    

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                } 
            }

            base.Dispose( disposing );
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlPanel));
            this.ilMacList = new System.Windows.Forms.ImageList();
            this.ilSpectrum = new System.Windows.Forms.ImageList();
            this.ilSystemInfo = new System.Windows.Forms.ImageList();
            this.ilGPS = new System.Windows.Forms.ImageList();
            this.ilPower = new System.Windows.Forms.ImageList();
            this.WatchDog = new System.Windows.Forms.Timer();
            this.ilSecurity = new System.Windows.Forms.ImageList();
            this.SuspendLayout();
            // 
            // ilMacList
            // 
            this.ilMacList.ImageSize = new System.Drawing.Size(32, 32);
            this.ilMacList.Images.Clear();
            this.ilMacList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
            this.ilMacList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
            this.ilMacList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource2"))));
            this.ilMacList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource3"))));
            this.ilMacList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource4"))));
            // 
            // ilSpectrum
            // 
            this.ilSpectrum.ImageSize = new System.Drawing.Size(32, 32);
            this.ilSpectrum.Images.Clear();
            this.ilSpectrum.Images.Add(((System.Drawing.Image)(resources.GetObject("resource5"))));
            this.ilSpectrum.Images.Add(((System.Drawing.Image)(resources.GetObject("resource6"))));
            this.ilSpectrum.Images.Add(((System.Drawing.Image)(resources.GetObject("resource7"))));
            this.ilSpectrum.Images.Add(((System.Drawing.Image)(resources.GetObject("resource8"))));
            this.ilSpectrum.Images.Add(((System.Drawing.Image)(resources.GetObject("resource9"))));
            // 
            // ilSystemInfo
            // 
            this.ilSystemInfo.ImageSize = new System.Drawing.Size(32, 32);
            this.ilSystemInfo.Images.Clear();
            this.ilSystemInfo.Images.Add(((System.Drawing.Image)(resources.GetObject("resource10"))));
            this.ilSystemInfo.Images.Add(((System.Drawing.Image)(resources.GetObject("resource11"))));
            this.ilSystemInfo.Images.Add(((System.Drawing.Image)(resources.GetObject("resource12"))));
            this.ilSystemInfo.Images.Add(((System.Drawing.Image)(resources.GetObject("resource13"))));
            this.ilSystemInfo.Images.Add(((System.Drawing.Image)(resources.GetObject("resource14"))));
            // 
            // ilGPS
            // 
            this.ilGPS.ImageSize = new System.Drawing.Size(32, 32);
            this.ilGPS.Images.Clear();
            this.ilGPS.Images.Add(((System.Drawing.Image)(resources.GetObject("resource15"))));
            this.ilGPS.Images.Add(((System.Drawing.Image)(resources.GetObject("resource16"))));
            this.ilGPS.Images.Add(((System.Drawing.Image)(resources.GetObject("resource17"))));
            this.ilGPS.Images.Add(((System.Drawing.Image)(resources.GetObject("resource18"))));
            this.ilGPS.Images.Add(((System.Drawing.Image)(resources.GetObject("resource19"))));
            // 
            // ilPower
            // 
            this.ilPower.ImageSize = new System.Drawing.Size(32, 32);
            this.ilPower.Images.Clear();
            this.ilPower.Images.Add(((System.Drawing.Image)(resources.GetObject("resource20"))));
            this.ilPower.Images.Add(((System.Drawing.Image)(resources.GetObject("resource21"))));
            this.ilPower.Images.Add(((System.Drawing.Image)(resources.GetObject("resource22"))));
            this.ilPower.Images.Add(((System.Drawing.Image)(resources.GetObject("resource23"))));
            this.ilPower.Images.Add(((System.Drawing.Image)(resources.GetObject("resource24"))));
            // 
            // WatchDog
            // 
            this.WatchDog.Enabled = true;
            this.WatchDog.Interval = 1000;
            this.WatchDog.Tick += new System.EventHandler(this.WatchDog_Tick);
            // 
            // ilSecurity
            // 
            this.ilSecurity.ImageSize = new System.Drawing.Size(32, 32);
            this.ilSecurity.Images.Clear();
            this.ilSecurity.Images.Add(((System.Drawing.Image)(resources.GetObject("resource25"))));
            this.ilSecurity.Images.Add(((System.Drawing.Image)(resources.GetObject("resource26"))));
            this.ilSecurity.Images.Add(((System.Drawing.Image)(resources.GetObject("resource27"))));
            this.ilSecurity.Images.Add(((System.Drawing.Image)(resources.GetObject("resource28"))));
            this.ilSecurity.Images.Add(((System.Drawing.Image)(resources.GetObject("resource29"))));
            // 
            // ControlPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(0)),((System.Byte)(64)),((System.Byte)(0)));
            this.ForeColor = System.Drawing.Color.Red;
            this.Name = "ControlPanel";
            this.Size = new System.Drawing.Size(240, 270);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
