/*
 * Shows a scrolling list of received items with channel-scan, sort and paging controls, and swaps
 * it for one of six detail screens for a single chosen entry. In list mode a 2500 ms timer steps
 * through BAG.FrequencyList, tuning one frequency per tick. When the list raises Return, the
 * entry's MAC, channel and SSID are stored, the scan stops, BAG is put in mode 2 on that channel,
 * and the multipath screen opens. The row of screen buttons switches between detail controls,
 * which are built on first use and reused. The RT button restores list mode and restarts the scan.
 * Outside callers push list data through NewData and single-entry data through NewSMD.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Mivavan
{
	/// <summary>
	/// Summary description for MAC.
	/// </summary>
	public class MAC : System.Windows.Forms.UserControl
	{
		#region Single Screen Constants
		/// <summary>
		/// Screen ids held by SingleModeScreen and OldScreen and switched on in SetSingleScreen and
		/// NewSMD; SMS_NONE means list mode with no detail screen showing.
		/// </summary>
		private const short SMS_NONE = 0;
		private const short SMS_MULTIPATH = 1;
	    private const short SMS_HT = 2;
	    private const short SMS_CFR = 3;
	    private const short SMS_SEC = 4;
	    private const short SMS_RSSI = 5;
		private const short SMS_AA = 6;
		#endregion
		private System.Windows.Forms.Label ChannelText = new System.Windows.Forms.Label();
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Each tick tunes the next entry of the frequency list (interval 2500 ms, set in
		/// InitializeComponent); it is stopped while a modal dialog is open and while a detail
		/// screen is showing.
		/// </summary>
		public System.Windows.Forms.Timer ChannelChangeTimer;

		private UIList l;
		/// <summary>
		/// Incremented once per construction; nothing in this class decrements it.
		/// </summary>
		public static int Alive=0;
		private ColorButton ChannelBtn;
		private ColorButton FilterBtn;
		private ColorButton SortBtn;
		private ColorButton PageDownBtn;
		private ColorButton PageUpBtn;
		private ColorButton ReturnBtn;
		private ColorButton MultipathBtn;
		private ColorButton HTBtn;
		private ColorButton AABtn;
		private ColorButton CFRBtn;
		private ColorButton SECBtn;
		private ColorButton RSSIBtn;
		/// <summary>
		/// ThisChannel, ThisMAC and ThisSSID describe the selected entry and are passed to every
		/// detail screen; in list mode timer ticks also overwrite ThisChannel for the status line.
		/// </summary>
		private ushort ThisChannel;
		private byte[] ThisMAC = new byte[6];
		private string ThisSSID = "";
		/// <summary>
		/// Detail screens stay null until first chosen in SetSingleScreen, then are kept and
		/// re-parameterised with SetParms instead of being rebuilt.
		/// </summary>
		private CFR cfr;
		private SEC sec;
		private RSSI rssi;
		private Multipath mp;
		private HighThroughput ht;
		private AntennaAlignment aa;
		/// <summary>
		/// Screen that NewSMD routes data to; it starts at multipath, but mp is null until an entry
		/// is chosen, so earlier data is dropped by the null checks.
		/// </summary>
		private short SingleModeScreen = SMS_MULTIPATH;
		/// <summary>
		/// Screen shown before the current call to SetSingleScreen, so that it can be hidden when a
		/// different one is picked.
		/// </summary>
		private short OldScreen=SMS_NONE;
		/// <summary>
		/// Index into BAG.FrequencyList of the frequency the next tick tunes; reset to 0 after each
		/// dialog and whenever the list is flagged as updated.
		/// </summary>
		private ushort ChannelPos;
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
			this.components = new System.ComponentModel.Container();
			this.ChannelChangeTimer = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// ChannelChangeTimer
			// 
			this.ChannelChangeTimer.Interval = 2500;
			this.ChannelChangeTimer.Tick += new System.EventHandler(this.ChannelChangeTimer_Tick);
			// 
			// MAC
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.Navy;
			this.Name = "MAC";
			this.Size = new System.Drawing.Size(240, 264);
			this.ResumeLayout(false);
		}
		#endregion
		/// <summary>
		/// Parents the control to c and docks it to fill; top and left are not used.
		/// </summary>
		public MAC(System.Windows.Forms.Control c,int top,int left)
		{
			InitializeComponent();
			Alive++;
			this.Parent				=c;
			this.Dock				=DockStyle.Fill;

			// The list covers y 52 to 242, the status label y 240 to 253, and the list-mode button
			// row starts at 253.
			l						 = new UIList(this);
			l.Top                    = 52;
			l.Left                   = 0;
			l.Height                 = 190;
			l.Width					 = 240;
			l.Visible				 = true;
			l.Enabled				 = true;
			// Items start sorted by arrival time; SortBtn_Click later replaces this with
			// BAG.SortType.
			l.Sort = UIList.SORT_ARRIVAL;//time

			l.Return                += new UIList.ReturnEventHandler(l_Return);

			// The five list-mode buttons are 48 px wide each, so together they span the full 240
			// px width.
			ChannelBtn				= new ColorButton();
			ChannelBtn.Parent		= this;
			ChannelBtn.Left			= 0;   
			ChannelBtn.Top			= 253;
			ChannelBtn.Width		= 48;
			ChannelBtn.Height		= 17;
			ChannelBtn.BackColor	= Color.Red;
			ChannelBtn.ForeColor	= Color.White;
			ChannelBtn.PushColor			= Color.Pink;
			ChannelBtn.PopColor		= Color.Red;
			ChannelBtn.Enabled		= true;
			ChannelBtn.Visible		= true;
			ChannelBtn.Text			= "CHAN";
			ChannelBtn.Click		+= new System.EventHandler(this.ChannelBtn_Click);
			ChannelBtn.Tag			= -1;

			FilterBtn				= new ColorButton();
			FilterBtn.Parent		= this;
			FilterBtn.Left			= 48;
			FilterBtn.Top			= 253;
			FilterBtn.Width			= 48;
			FilterBtn.Height		= 17;
			FilterBtn.BackColor		= Color.Blue;
			FilterBtn.ForeColor		= Color.White;
			FilterBtn.PushColor			= Color.LightBlue;
			FilterBtn.PopColor		= Color.Blue;
			FilterBtn.Enabled		= true;
			FilterBtn.Visible		= true;
			FilterBtn.Text			= "";
			FilterBtn.Tag			= -1;

			SortBtn					= new ColorButton();
			SortBtn.Parent			= this;
			SortBtn.Left			= 96;
			SortBtn.Top				= 253;
			SortBtn.Width			= 48;
			SortBtn.Height			= 17;
			SortBtn.BackColor		= Color.Green;
			SortBtn.ForeColor		= Color.White;
			SortBtn.PushColor		= Color.LightGreen;
			SortBtn.PopColor		= Color.Green;
			SortBtn.Enabled			= true;
			SortBtn.Visible			= true;
			SortBtn.Text			= "SORT";
			SortBtn.Click			+= new System.EventHandler(this.SortBtn_Click);
			SortBtn.Tag				= -1;

			PageDownBtn				= new ColorButton();
			PageDownBtn.Parent		= this;
			PageDownBtn.Left		= 144;
			PageDownBtn.Top			= 253;
			PageDownBtn.Width		= 48;
			PageDownBtn.Height		= 17;
			PageDownBtn.BackColor	= Color.Brown;
			PageDownBtn.ForeColor	= Color.White;
			PageDownBtn.PushColor		= Color.Tan;
			PageDownBtn.PopColor	= Color.Brown;
			PageDownBtn.Enabled		= true;
			PageDownBtn.Visible		= true;
			PageDownBtn.Text		= "PG DN";
			PageDownBtn.Click		+= new System.EventHandler(this.PageDownBtn_Click);
			PageDownBtn.Tag			= -1;

			PageUpBtn				= new ColorButton();
			PageUpBtn.Parent		= this;
			PageUpBtn.Left			= 192;
			PageUpBtn.Top			= 253;
			PageUpBtn.Width			= 48;
			PageUpBtn.Height		= 17;
			PageUpBtn.BackColor		= Color.Brown;
			PageUpBtn.ForeColor		= Color.White;
			PageUpBtn.PushColor			= Color.Tan;
			PageUpBtn.PopColor		= Color.Brown;
			PageUpBtn.Enabled		= true;
			PageUpBtn.Visible		= true;
			PageUpBtn.Text			= "PG UP";
			PageUpBtn.Click			+= new System.EventHandler(this.PageUpBtn_Click);
			PageUpBtn.Tag			= -1;

			ChannelText.Parent		= this;
			ChannelText.Left		= 0;   
			ChannelText.Top			= 240;
			ChannelText.Width		= 240;
			ChannelText.Height		= 13;
			Font f					= new Font(FontFamily.GenericSansSerif,8,FontStyle.Bold);
			ChannelText.Font		= f;
			ChannelText.BackColor	= Color.Black;
			ChannelText.ForeColor	= Color.FromArgb(255,255,255);
			ChannelText.TextAlign	= ContentAlignment.TopCenter;
			ChannelText.Enabled		= false;
			ChannelText.Visible		= true;
			ChannelText.Text		= "";

			// The detail-mode row sits at y 250, hidden and disabled until SetSingleButtons(true);
			// RT is 35 px and the six screen buttons are 34 px each, 239 px in all.
			ReturnBtn				= new ColorButton();
			ReturnBtn.Parent		= this;
			ReturnBtn.Left			= 0;   
			ReturnBtn.Top			= 250;
			ReturnBtn.Width			= 35;
			ReturnBtn.Height		= 20;
			ReturnBtn.BackColor		= Color.Blue;
			ReturnBtn.ForeColor		= Color.White;
			ReturnBtn.PushColor		= Color.LightBlue;
			ReturnBtn.PopColor		= Color.Blue;
			ReturnBtn.Enabled       = false;
			ReturnBtn.Visible		= false;
			ReturnBtn.Text			= "RT";
			ReturnBtn.Click			+= new System.EventHandler(this.ReturnBtn_Click);
			ReturnBtn.Tag			= -1;

			MultipathBtn			= new ColorButton();
			MultipathBtn.Parent		= this;
			MultipathBtn.Left		= 35;   
			MultipathBtn.Top		= 250;
			MultipathBtn.Width		= 34;
			MultipathBtn.Height		= 20;
			MultipathBtn.BackColor	= Color.FromArgb(0,128,192);
			MultipathBtn.ForeColor	= Color.White;
			MultipathBtn.PushColor		= Color.FromArgb(64,192,255);
			MultipathBtn.PopColor	= Color.FromArgb(0,128,192);
			MultipathBtn.Enabled    = false;
			MultipathBtn.Visible	= false;
			MultipathBtn.Text		= "MP";
			MultipathBtn.Click		+= new System.EventHandler(this.MultipathBtn_Click);
			MultipathBtn.Tag		= -1;

			HTBtn					= new ColorButton();
			HTBtn.Parent			= this;
			HTBtn.Left				= 69;   
			HTBtn.Top				= 250;
			HTBtn.Width				= 34;
			HTBtn.Height			= 20;
			HTBtn.BackColor			= Color.FromArgb(0,192,192);
			HTBtn.ForeColor			= Color.White;
			HTBtn.PushColor			= Color.FromArgb(64,255,255);
			HTBtn.PopColor			= Color.FromArgb(0,192,192);
			HTBtn.Enabled			= false;
			HTBtn.Visible			= false;
			HTBtn.Text				= "HT";
			HTBtn.Click				+= new System.EventHandler(this.HTBtn_Click);
			HTBtn.Tag				= -1;

			CFRBtn					= new ColorButton();
			CFRBtn.Parent			= this;
			CFRBtn.Left				= 103;   
			CFRBtn.Top				= 250;
			CFRBtn.Width			= 34;
			CFRBtn.Height			= 20;
			CFRBtn.BackColor		= Color.FromArgb(0,128,0);
			CFRBtn.ForeColor		= Color.White;
			CFRBtn.PushColor		= Color.FromArgb(64,192,64);
			CFRBtn.PopColor			= Color.FromArgb(0,128,0);
			CFRBtn.Enabled			= false;
			CFRBtn.Visible			= false;
			CFRBtn.Text				= "CFR";
			CFRBtn.Click			+= new System.EventHandler(this.CFRBtn_Click);
			CFRBtn.Tag				= -1;

			SECBtn					= new ColorButton();
			SECBtn.Parent			= this;
			SECBtn.Left				= 137;   
			SECBtn.Top				= 250;
			SECBtn.Width			= 34;
			SECBtn.Height			= 20;
			SECBtn.BackColor		= Color.Lavender;
			SECBtn.ForeColor		= Color.White;
			SECBtn.PushColor		= Color.LightSalmon;
			SECBtn.PopColor			= Color.Lavender;
			SECBtn.Enabled			= false;
			SECBtn.Visible			= false;
			SECBtn.Text				= "SEC";
			SECBtn.Click			+= new System.EventHandler(this.SECBtn_Click);
			SECBtn.Tag				= -1;

			RSSIBtn					= new ColorButton();
			RSSIBtn.Parent			= this;
			RSSIBtn.Left			= 171;   
			RSSIBtn.Top				= 250;
			RSSIBtn.Width			= 34;
			RSSIBtn.Height			= 20;
			RSSIBtn.BackColor		= Color.FromArgb(128,128,64);
			RSSIBtn.ForeColor		= Color.White;
			RSSIBtn.PushColor		= Color.Beige;
			RSSIBtn.PopColor		= Color.FromArgb(128,128,64);
			RSSIBtn.Enabled			= false;
			RSSIBtn.Visible			= false;
			RSSIBtn.Text			= "RSSI";
			RSSIBtn.Click			+= new System.EventHandler(this.RSSIBtn_Click);
			RSSIBtn.Tag				= -1;


			AABtn					= new ColorButton();
			AABtn.Parent			= this;
			AABtn.Left				= 205;   
			AABtn.Top				= 250;
			AABtn.Width				= 34;
			AABtn.Height			= 20;
			AABtn.BackColor			= Color.Black;
			AABtn.ForeColor			= Color.White;
			AABtn.PushColor			= Color.FromArgb(64,64,64);
			AABtn.PopColor			= Color.Black;
			AABtn.Enabled			= false;
			AABtn.Visible			= false;
			AABtn.Text				= "AA";
			AABtn.Click				+= new System.EventHandler(this.AABtn_Click);
			AABtn.Tag				= -1;

			// BAG is put in mode 1 and its saved frequency list is loaded before the timer is
			// enabled, so the first tick already has a list to read.
			BAG.SetMode(1);

			BAG.SetSavedFrequencyList();
			ChannelChangeTimer.Enabled=true;
		}
		void PageUpBtn_Click(object sender, EventArgs e)
		{
			// Pages are numbered from 1; CurrentPage-1 is computed as int, so on page 1 Max(0,1)
			// keeps it at 1 instead of wrapping the ushort.
			l.CurrentPage			=(ushort)Math.Max(l.CurrentPage-1,1);
			UpdateChannelText();
			l.Invalidate();
		}
		void PageDownBtn_Click(object sender, EventArgs e)
		{
			// Clamped to the page count, so on page 3 of 3 it stays on 3.
			l.CurrentPage			=(ushort)Math.Min(l.CurrentPage+1,l.Pages);
			UpdateChannelText();
			l.Invalidate();
		}
		void CFRBtn_Click(object sender, EventArgs e)
		{
			SetSingleScreen(SMS_CFR);
		}
		void SECBtn_Click(object sender, EventArgs e)
		{
			SetSingleScreen(SMS_SEC);
		}
		void RSSIBtn_Click(object sender, EventArgs e)
		{
			SetSingleScreen(SMS_RSSI);
		}
		void MultipathBtn_Click(object sender, EventArgs e)
		{
			SetSingleScreen(SMS_MULTIPATH);
		}
        void HTBtn_Click(object sender, EventArgs e)
		{
			SetSingleScreen(SMS_HT);
		}
		void AABtn_Click(object sender, EventArgs e)
		{
			SetSingleScreen(SMS_AA);
		}
		void ReturnBtn_Click(object sender, EventArgs e)
		{
			// Leaving detail mode: SMS_NONE hides the current screen and the detail buttons, then
			// BAG returns to mode 1 with SimMode 0 and the list controls and scan come back.
			SetSingleScreen(SMS_NONE);
			BAG.SetMode(1);
			BAG.SimMode=0;
			SetMACButtons(true);
			ChannelChangeTimer.Enabled=true;
		}
		void l_Return(object sender, UIList.ReturnEventArgs e)
		{
			// CopyTo keeps the address in the class's own six-byte buffer, so e.Mac must fit in
			// six bytes or CopyTo throws.
			e.Mac.CopyTo(ThisMAC,0);
			ThisChannel				= (ushort)e.Channel;
			ThisSSID				= e.Ssid;
			SetMACButtons(false);
			// The scan is stopped before BAG is switched to mode 2 and tuned to the entry's
			// channel, so no later tick can retune away from it.
			ChannelChangeTimer.Enabled=false;
			BAG.SetMode(2);
			BAG.SetChannel((ushort)e.Channel);
			BAG.SetSingleMacSettings(e.Mac);
			SetSingleScreen(SMS_MULTIPATH);
		}

		/// <summary>
		/// Only the screen selected in SingleModeScreen gets the data; in list mode (SMS_NONE) no
		/// case matches and it is discarded.
		/// </summary>
		public void NewSMD(SingleMacData smi)
		{
			switch(SingleModeScreen)
			{
				case SMS_MULTIPATH:
					if(mp!=null){mp.NewData(smi);}
					break;
				case SMS_HT:
					if(ht!=null){ht.NewData(smi);}
					break;
				case SMS_CFR:
					if(cfr!=null){cfr.NewData(smi);}
					break;
				case SMS_SEC:
					if(sec!=null){sec.NewData(smi);}
					break;
				case SMS_RSSI:
					if(rssi!=null){rssi.NewData(smi);}
					break;
				case SMS_AA:
					if(aa!=null){aa.NewData(smi);}
					break;
			}
		}
		public void RefreshList()
		{
			l.Invalidate();
		}
		/// <summary>
		/// Forwards a packet to the list; the list is not repainted here, and RefreshList does
		/// that.
		/// </summary>
		public void NewData(PacketData m)
		{
			l.NewData(m);
		}

		/// <summary>
		/// Builds or re-parameterises the chosen screen, shows it full size over the control,
		/// records it in SingleModeScreen, then hides the previous screen if it differs.
		/// </summary>
		void  SetSingleScreen(short screen)
		{
			System.Windows.Forms.UserControl act=null;
			// Screen buttons are hidden for SMS_NONE, where ReturnBtn_Click shows the list controls
			// on the same row.
			SetSingleButtons(screen!=SMS_NONE);
			switch(screen)
			{
				case SMS_MULTIPATH:
					// Only the multipath screen sets BAG.SimMode to 2; other screens leave it
					// unchanged until ReturnBtn_Click resets it to 0.
					BAG.SimMode=2;
					if(mp==null){mp			=new Multipath(ThisMAC,ThisChannel,ThisSSID);}
					else{mp.SetParms(ThisMAC,ThisChannel,ThisSSID);}
					act						=mp;
					break;
				case SMS_HT:
					if(ht==null){ht			=new HighThroughput(ThisMAC,ThisChannel,ThisSSID);}
					else{ht.SetParms(ThisMAC,ThisChannel,ThisSSID);}
					act						=ht;
					break;
				case SMS_CFR:
					if(cfr==null){cfr		=new CFR(ThisMAC,ThisChannel,ThisSSID);}
					else{cfr.SetParms(ThisMAC,ThisChannel,ThisSSID);}
					act						=cfr;
					break;
				case SMS_SEC:
					if(sec==null){sec		=new SEC(ThisMAC,ThisChannel,ThisSSID);}
					else{sec.SetParms(ThisMAC,ThisChannel,ThisSSID);}
					act						=sec;
					break;
				case SMS_RSSI:
					if(rssi==null){rssi		=new RSSI(ThisMAC,ThisChannel,ThisSSID);}
					else{rssi.SetParms(ThisMAC,ThisChannel,ThisSSID);}
					act						=rssi;
					break;
				case SMS_AA:
					if(aa==null){aa			=new AntennaAlignment(ThisMAC,ThisChannel,ThisSSID);}
					else{aa.SetParms(ThisMAC,ThisChannel,ThisSSID);}
					act						=aa;
					// The antenna alignment screen runs its own timer while shown, and the switch
					// on OldScreen below turns it off when another screen replaces it.
					aa.EnableTimer(true);
					break;
			}
			// act stays null for SMS_NONE, so nothing is shown and only the old screen is hidden.
			if(act!=null)
			{
				act.Parent					=this;
				act.Enabled					=true;
				act.Visible					=true;
				act.Left					=0;
				act.Top						=0;
				act.Width					=240;
				act.Height					=270;
			}
			SingleModeScreen				=screen;
			// The new screen is shown before the old one is hidden; when the same screen is picked
			// again it is only refreshed with SetParms and stays visible.
			if(OldScreen!=screen)
			{
				switch(OldScreen)
				{
					case SMS_MULTIPATH:
						if(mp!=null){mp.Enabled	=false;mp.Visible=false;}
						break;
					case SMS_HT:
						if(ht!=null){ht.Enabled	=false;ht.Visible=false;}
						break;
					case SMS_CFR:
						if(cfr!=null){cfr.Enabled=false;cfr.Visible=false;}
						break;
					case SMS_SEC:
						if(sec!=null){sec.Enabled=false;sec.Visible=false;}
						break;
					case SMS_RSSI:
						if(rssi!=null){rssi.Enabled=false;rssi.Visible=false;}
						break;
					case SMS_AA:
						if(aa!=null){aa.Enabled=false;aa.Visible=false;aa.EnableTimer(false);}
						break;
				}
			}
			OldScreen=screen;
		}
		/// <summary>
		/// Shows or hides the list and all list-mode controls together, including the status label,
		/// which stays enabled=false as set in the constructor.
		/// </summary>
		void SetMACButtons(bool state)
		{
			l.Enabled			=state;
			l.Visible			=state;
			ChannelBtn.Enabled	=state;
			ChannelBtn.Visible	=state;
			FilterBtn.Enabled	=state;
			FilterBtn.Visible	=state;
			SortBtn.Enabled		=state;
			SortBtn.Visible		=state;
			PageUpBtn.Enabled	=state;
			PageUpBtn.Visible	=state;
			PageDownBtn.Enabled	=state;
			PageDownBtn.Visible	=state;
			ChannelText.Visible	=state;
		}
		/// <summary>
		/// Shows or hides RT and the six detail-screen buttons together.
		/// </summary>
		void SetSingleButtons(bool state)
		{
			ReturnBtn.Enabled	=state;
			ReturnBtn.Visible	=state;
			MultipathBtn.Enabled=state;
			MultipathBtn.Visible=state;
			HTBtn.Enabled		=state;
			HTBtn.Visible		=state;
			CFRBtn.Enabled		=state;
			CFRBtn.Visible		=state;
			SECBtn.Enabled		=state;
			SECBtn.Visible		=state;
			RSSIBtn.Enabled		=state;
			RSSIBtn.Visible		=state;
			AABtn.Enabled		=state;
			AABtn.Visible		=state;
		}
		private void ChannelBtn_Click(object sender, System.EventArgs e) 
		{
			// Scan paused during the modal dialog; afterwards it restarts from the first frequency
			// and the list is emptied, since its items came from the old channel set.
			ChannelChangeTimer.Enabled=false;
			ChannelSelection d		=new ChannelSelection();
			d.ShowDialog();
			d.Dispose();
			ChannelPos=0;
			l.Clear();
			ChannelChangeTimer.Enabled=true;
		}

		private void FilterBtn_Click(object sender, System.EventArgs e) 
		{
			ChannelChangeTimer.Enabled=false;
			Filter d				=new Filter();
			d.ShowDialog();
			d.Dispose();
			ChannelPos=0;
			ChannelChangeTimer.Enabled=true;
		}	
		
		private void SortBtn_Click(object sender, System.EventArgs e) 
		{
			ChannelChangeTimer.Enabled=false;
			// The dialog is given the current BAG.SortType, and afterwards the list takes whatever
			// BAG.SortType then holds.
			Sort d					 = new Sort(BAG.SortType);
			d.ShowDialog();
			d.Dispose();
			l.Sort					 = BAG.SortType;
			ChannelPos				 = 0;
			ChannelChangeTimer.Enabled=true;
		}	

		private void ChannelChangeTimer_Tick(object sender, System.EventArgs e)
		{
			// While BAG.FrequencyListAccess is false the tick does nothing, so the position is
			// held until access returns.
			if(BAG.FrequencyListAccess)
			{
				if(BAG.FrequencyListUpdated)
				{
					// A changed list restarts the scan from its first entry and clears the flag,
					// so the reset happens once per update.
					ChannelPos=0;
					BAG.FrequencyListUpdated=false;
				}
				BAG.SetFrequency(BAG.FrequencyList[ChannelPos]);
				// The frequency value is converted to a channel number only for the status line.
				ThisChannel = BAG.StepToChannel(BAG.FrequencyList[ChannelPos]);
				UpdateChannelText();
				ChannelPos++;
				// Wraps the scan: with a list length of 3 the positions go 0, 1, 2, 0, and so on.
				if(ChannelPos>=BAG.FrequencyListLength){ChannelPos=0;}
			}
		}
		void UpdateChannelText()
		{
            // Gives for example "<Page 2 of 5 > < 37 items> < Ch 6 >".
            ChannelText.Text = "<Page " + 
                l.CurrentPage + 
                " of " + 
                l.Pages + 
                " > < " + 
                l.Count() + 
                " items> < Ch " + 
                ThisChannel + " >";
            ChannelText.Invalidate();
		}
	}
}
