/*
 * Keeps a paged, sortable list of stations seen on the current channel and draws five rows per
 * page. NewData merges each report into MacList by the address text in strAddress[1]. It adds an
 * entry only when the address is new and on BAG.CurrentChannel, then recomputes Pages and
 * re-sorts. SortList applies the comparer chosen by Sort and invalidates. UIList_Paint draws the
 * rows of CurrentPage into MemBmp and then copies that bitmap to the screen. A click is mapped
 * through ItemRect to a list index and raised as the Return event with that entry's MAC, channel
 * and SSID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace Mivavan
{
	public class UIList : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Holds the entries built in NewData, matched by strAddress[1]. Their order is whatever
        /// the last sort, or arrival, left.
        /// </summary>
        private List<PacketData> MacList = new List<PacketData>();
        private SolidBrush WhiteBrush = new SolidBrush( Color.White );
        private SolidBrush RedBrush = new SolidBrush( Color.Red );
        private SolidBrush YellowBrush = new SolidBrush( Color.Yellow );
        private SolidBrush GreenBrush = new SolidBrush(Color.FromArgb(0,255,0));
        private SolidBrush GrayBrush = new SolidBrush(Color.Gray);
        /// <summary>
        /// Hit areas of the five visible rows. The constructor fills them and Normalize reads them.
        /// </summary>
        private Rectangle[] ItemRect = new Rectangle[5];
        private ushort _Sort = SORT_ARRIVAL;
        /// <summary>
        /// Follows (Count - 1) / 5 + 1, so an empty list still has one page. CurrentPage is not
        /// range-checked here, so callers keep it within 1..Pages.
        /// </summary>
        public ushort Pages = 1;
        public ushort CurrentPage = 1;
        /// <summary>
        /// Off-screen buffer that each paint draws into before a single copy to the control.
        /// </summary>
        private Bitmap MemBmp = new Bitmap(239, 215);
        private System.Windows.Forms.ImageList imageList1;

        public const ushort SORT_ARRIVAL = 1 ;
        public const ushort SORT_MAC = 2;
        public const ushort SORT_RSSI = 3;
        public const ushort SORT_SSID = 4;
        public const ushort SORT_CHANNEL = 5;
        
        /// <summary>
        /// Adds itself to c's controls by setting Parent. Rows sit 35 px apart, each 32 px tall and
        /// full width, at Y values 14, 49, 84, 119 and 154.
        /// </summary>
        public UIList(Control c)
		{
			InitializeComponent();

            this.Parent = c;
            for (int i = 0; i <= 4; i++) {
                ItemRect[i].X = 0;
                ItemRect[i].Y = 14 + i * 35;
                ItemRect[i].Width = 240;
                ItemRect[i].Height = 32;
            }
		}

        public int NewData(PacketData mi)
        {
            // incoming is what gets adjusted and stored below; mi itself is not changed here.
            PacketData incoming = new PacketData(mi);

            bool noDup = true;
            // The loop does not stop at a match, so every entry with the same address text is
            // updated. A non-AP entry takes the AP flag and channel from the report. The signal is
            // updated only when the entry is on the current channel. An AP report always replaces
            // the SSID.
            foreach (PacketData m in MacList){
                if (m.strAddress[1] == (incoming.strAddress[1])) {
                    if (!m.Ap) {
                        m.Ap = incoming.Ap;
                        // A channel of 0 is treated as the current BAG channel.
                        if (incoming.channel == 0) {
                            incoming.channel = (byte)BAG.CurrentChannel;
                        }
                        m.channel = incoming.channel;
                    }
                    if (m.channel == BAG.CurrentChannel) {
                        m.rssi = incoming.rssi;
                    }
                    if (incoming.Ap) {
                        // This is so that if Hidden AP's are named in the middle they
                        //	will be renamed with their proper name
                        m.strSSID = incoming.strSSID;
                    }
                    noDup = false;
                }
            }

            // A new station on another channel is not added, but Pages is still recomputed. For
            // example, 6 entries give (6 - 1) / 5 + 1 = 2 pages, and 5 entries give 1.
            if (noDup) {
                if (incoming.channel == 0) {
                    incoming.channel = (byte)BAG.CurrentChannel;
                }
                if (incoming.channel == BAG.CurrentChannel) {
                    MacList.Add(incoming);
                }
                Pages = (ushort)( (MacList.Count - 1)/5 + 1);
            }
            // Re-sorting on each report keeps every page in the chosen order. SortList also
            // invalidates, so each report triggers a repaint.
            SortList();
            return MacList.Count;
        }

        /// <summary>
        /// Resets paging along with the list so that painting and clicks start again from page 1.
        /// </summary>
        public void Clear()
        {
            MacList.Clear();
            CurrentPage = 1;
            Pages = 1;
            Invalidate();
        }

        public ushort Sort
        {
            get
            {
                return _Sort;
            }

            // Any value re-sorts at once. A value outside 1..5 matches no case and only repaints.
            set
            {
                _Sort = value;
                SortList();
            }
        }

        public void SortList()
        {
            switch (_Sort) {
                // Arrival leaves the list as it is. New entries are appended, but after another
                // sort that sort's order stays until the next sort.
                case SORT_ARRIVAL:
                    break;
                case SORT_MAC:
                    SortListByMAC();
                    break;
                case SORT_RSSI:
                    SortListByRSSI();
                    break;
                case SORT_SSID:
                    SortListBySSID();
                    break;
                case SORT_CHANNEL:
                    SortListByChannel();
                    break;
            }
            
            Invalidate();
        }

        /// <summary>
        /// Each sort uses a fresh comparer. List.Sort is not stable, so entries that compare equal
        /// can swap places between sorts.
        /// </summary>
        void SortListByMAC()
        {
            MacComparer mc = new MacComparer();
            MacList.Sort(mc);
        }

        void SortListByRSSI()
        {
            RSSIComparer mc = new RSSIComparer();
            MacList.Sort(mc);
        }

        void SortListBySSID()
        {
            SsidComparer mc = new SsidComparer();
            MacList.Sort(mc);
        }

        void SortListByChannel()
        {
            ChannelComparer mc = new ChannelComparer();
            MacList.Sort(mc);
        }
        public int Count()
        {
            return MacList.Count;
        }


		/// <summary>
		/// Skips the default fill, because the paint handler covers the area from MemBmp.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
            
		}

        /// <summary>
        /// Indices into Left, the column x positions for row number/AP, channel/UN,
        /// address/SSID/manufacturer, and signal.
        /// </summary>
        enum ItemPart 
        {
            Ch, Sig, Radio, SSid
        };
        /// <summary>
        /// Indices into Line, the three text lines of a row. They start at 15, 25 and 35 and move
        /// down 35 px per row.
        /// </summary>
        enum LinePart
        {
            start, second, third
        };
        private void UIList_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Graphics gg = Graphics.FromImage(MemBmp);
            // Image 0 is the background. The using block disposes the returned image once it has
            // been drawn.
            using (Image background = imageList1.Images[0])
            {
                gg.DrawImage(background, 0, 0);
            }

            Brush br;
            StringFormat fmt = new StringFormat();
            fmt.Alignment = StringAlignment.Center;
            fmt.LineAlignment = StringAlignment.Center;

            Font My8F = new Font(FontFamily.GenericSerif, 7, FontStyle.Regular);
            RectangleF re = new RectangleF();

            int[] Left = new int[4];
            Left[(int)ItemPart.Ch] = 10;
            Left[(int)ItemPart.Sig] = 30;
            Left[(int)ItemPart.Radio] = 50;
            Left[(int)ItemPart.SSid] = 195;

            int[] Line = new int[3];
            Line[(int) LinePart.start] = 15;
            Line[(int) LinePart.second] = 25;
            Line[(int) LinePart.third] = 35;

            // First list index on the current page. For example, page 3 starts at index 10, and
            // the loop draws at most indices 10..14, stopping early at the end of the list.
            ushort p = (ushort) ( (this.CurrentPage-1) * 5);
            int txt;
            for (ushort i = p; i < Math.Min((p + 5), MacList.Count); i++) {
                // Draws the signal bars at x 195, 5 px above the third line, and returns the
                // colour used for all text in this row.
                br = PlotRSSI(MacList[i].rssi, Left[(int) ItemPart.SSid], Line[(int) LinePart.third]-5, gg);
                // Row numbers count from 1 across pages, so each shows its list index plus one.
                txt = i + 1;
                gg.DrawString(txt.ToString(), My8F, br, Left[(int)ItemPart.Ch], (float)Line[(int)LinePart.start]);
                if (MacList[i].Ap) {
                    gg.DrawString("AP", My8F, br, Left[(int)ItemPart.Ch], (float)Line[(int)LinePart.third], fmt);
                }

                if (MacList[i].channel == 0) {
                    // A gray block behind the channel text marks entries whose channel is still 0.
                    gg.FillRectangle(GrayBrush, 25, Line[(int)LinePart.start], 21, 33);
                }
                gg.DrawString(MacList[i].channel.ToString(), My8F, br, Left[(int)ItemPart.Sig], (float)Line[(int)LinePart.start]);
                if (!MacList[i].auth) {
                    gg.DrawString("UN", My8F, br, Left[(int)ItemPart.Sig], (float)Line[(int)LinePart.third]);
                }
                gg.DrawString(MacList[i].strAddress[1], My8F, br, Left[(int)ItemPart.Radio], (float)Line[(int)LinePart.start]);
                re.X = Left[(int)ItemPart.Radio];
                re.Y = Line[(int)LinePart.second];
                re.Width = 150;
                re.Height = 10;
                gg.DrawString(MacList[i].strSSID, My8F, br, re);
                re.X = Left[(int)ItemPart.Radio];
                re.Y = Line[(int)LinePart.third];
                re.Width = 150;
                re.Height = 10;
                gg.DrawString(MacList[i].strManufacturer, My8F, br, re);
                // When the channel's noise entry is not -130, the reading minus noise is shown
                // after the reading. For example, rssi -60 with noise -95 shows "-60  35".
                if (BAG.Noise[MacList[i].channel] != -130) {
                    int noise = BAG.Noise[MacList[i].channel];
                    int sn = MacList[i].rssi - noise;
                    gg.DrawString(MacList[i].rssi.ToString() + "  " + sn.ToString(), My8F, br, Left[(int)ItemPart.SSid], (float)Line[(int)LinePart.start]);
                }
                else {
                    gg.DrawString(MacList[i].rssi.ToString(), My8F, br, Left[(int)ItemPart.SSid], (float)Line[(int)LinePart.start]);
                }
                Line[(int)LinePart.start] += 35;
                Line[(int)LinePart.second] += 35;
                Line[(int)LinePart.third] += 35;
            }
            // The finished buffer is copied in one step rather than drawing each row on screen.
            e.Graphics.DrawImage(MemBmp, 0, 0);


            gg.Dispose();
            fmt.Dispose();
            My8F.Dispose();
        }

        /// <summary>
        /// Return is invoked without a null check, so a handler must be attached before any row is
        /// clicked.
        /// </summary>
        protected virtual void OnReturn(ReturnEventArgs e)
        {
            Return(this, e);
        }

        /// <summary>
        /// Carries the clicked entry's MAC, channel and SSID. The MAC array is passed on as a
        /// reference, not copied.
        /// </summary>
        public class ReturnEventArgs : EventArgs
        {
            private byte[] mac = new byte[6];
            private uint channel;
            private string ssid;

            public ReturnEventArgs(byte[] mac, uint channel, string ssid)
            {
                this.mac = mac;
                this.channel = channel;
                this.ssid = ssid;
            }

            public byte[] Mac
            {
                get
                {
                    return mac;
                }
            }

            public uint Channel
            {
                get
                {
                    return channel;
                }
            }

            public string Ssid
            {
                get
                {
                    return ssid;
                }
            }

        }
        public delegate void ReturnEventHandler(object sender, ReturnEventArgs e);
        public event ReturnEventHandler Return;


        private void UIList_MouseDown(object sender, MouseEventArgs e)
        {
            // Normalize returns -1 outside every row, and can return an index past the end on a
            // partly filled last page, hence both checks.
            int i = Normalize(new Point(e.X, e.Y));
            if (i < MacList.Count && i != -1) {
                Sound.Play("Mivavan.claves.wav");
                OnReturn(new ReturnEventArgs(MacList[i].mac, MacList[i].channel, MacList[i].strSSID));
            }
        }

        /// <summary>
        /// Adds the page offset to the row whose rectangle holds the point. For example, a click at
        /// y = 60 on page 2 hits row 1 and returns 6. A point in a gap between rows, such as y =
        /// 47, gives -1.
        /// </summary>
        private int Normalize( Point p)
        {
            ushort i = (ushort) ((CurrentPage-1)*5);
            for (int c = 0; c <= 4; c++) {
                if (ItemRect[c].Contains(p)) {
                    return (i + c);
                }
            }
            return -1;
        }

        /// <summary>
        /// Draws up to six bars, each 3 px right of the last and 2 px taller, one for every 10
        /// above -90. The returned colour follows the highest band reached: red above -90, yellow
        /// above -70, green above -50, and white at -90 or below. For example, -65 draws three bars
        /// and returns yellow.
        /// </summary>
        private Brush PlotRSSI(int rssi, int x, int y, Graphics g)
        {
            int brush = -1;
            if (rssi > -90) {
                g.FillRectangle(RedBrush, x, y + 12, 2, 2);
                brush = 0;
            }
            if (rssi > -80) {
                g.FillRectangle(RedBrush, x + 3, y+ 10, 2, 4);
            }
            if (rssi > -70) {
                g.FillRectangle(YellowBrush, x +6, y + 8, 2, 6);
                brush = 1;
            }
            if (rssi > -60 ) {
                g.FillRectangle(YellowBrush , x +9, y + 6, 2, 8);
            }
            if (rssi > -50 ) {
                g.FillRectangle(GreenBrush, x +12, y + 4, 2, 10);
                brush = 2;
            }
            if (rssi > -40) {
                g.FillRectangle(GreenBrush, x+15, y + 2, 2, 12);
            }
            switch (brush) {
                case 0:
                    return RedBrush;
                case 1:
                    return YellowBrush;
                case 2:
                    return GreenBrush;
                default:
                    return WhiteBrush;
            }
        }
        /// <summary>
        /// Uses the same bar layout at fixed x positions 220..235, one bar for every 10 above 0 of
        /// the signal-to-noise value, and returns no colour.
        /// </summary>
        private void PlotSN(int sn, int y, Graphics g)
        {
            // This one is hard coded which is kind of ugly
            if (sn > 0)	{
                g.FillRectangle(RedBrush, 220, y + 12, 2, 2);
            }
            if (sn > 10) {
                g.FillRectangle(RedBrush, 223, y + 10, 2, 4);
            }
            if (sn > 20) {
                g.FillRectangle(YellowBrush, 226, y + 8, 2, 6);
            }
            if (sn > 30) {
                g.FillRectangle(YellowBrush, 229, y + 6, 2, 8);
            }
            if (sn > 40) {
                g.FillRectangle(GreenBrush, 232, y + 4, 2, 10);
            }
            if (sn > 50) {
                g.FillRectangle(GreenBrush, 235, y + 2, 2, 12);
            }
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UIList));
            this.imageList1 = new System.Windows.Forms.ImageList();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageSize = new System.Drawing.Size(238, 190);
            this.imageList1.Images.Clear();
            this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
            // 
            // UIList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Navy;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "UIList";
            this.Size = new System.Drawing.Size(240, 190);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(UIList_MouseDown);
            this.Paint += new System.Windows.Forms.PaintEventHandler(UIList_Paint);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }


        #endregion
    }


}
