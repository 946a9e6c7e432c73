/*
 * Shows 802.11n high-throughput capability and information fields for one station in a tabbed user
 * control. The owner calls the constructor or SetParms to set the MAC and SSID; both reset HTData.
 * For each sample the owner then calls NewData, which updates the RSSI label and invalidates the
 * selected tab page. Each page's Paint handler checks HTData.ValidCapFlag or HTData.ValidInfoFlag,
 * then reads fields of HT_Cap or HT_Info and draws caption/value pairs into the shared TextLine
 * grid. HTData, HT_Cap and HT_Info are used through their type names with no instance, so their
 * state is static and shared by every instance of this control.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Mivavan
{
    /// <summary>
    /// Fixed-size control of 240 by 270 pixels at 96 DPI. A 100-pixel header image has three labels
    /// laid over it, and below it sits a 150-pixel-high tab control starting at y=100.
    /// </summary>
    public class HighThroughput : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Hex text of Mac from BitConverter.ToString, with upper-case byte pairs joined by
        /// hyphens: bytes 0x0A, 0xFF give "0A-FF", and six bytes give 17 characters. It is rebuilt
        /// only when Mac is reassigned, so a caller changing the array's contents later does not
        /// update it.
        /// </summary>
        private string MacText;
        /// <summary>
        /// The six-byte array made here is replaced by the caller's array reference in the
        /// constructor and in SetParms. The array is not copied, and its length is whatever the
        /// caller passes.
        /// </summary>
        private byte[] Mac = new byte[6];
        /// <summary>
        /// Most recent sample given to NewData; it is null until the first call. In this class only
        /// its rssi value is read.
        /// </summary>
        private SingleMacData smi;

        /// <summary>
        /// Body font for the caption and value rows. It is created once per control, shared by all
        /// paint handlers and released in Dispose.
        /// </summary>
        private Font ThisFont = new Font(FontFamily.GenericSansSerif, 8 , FontStyle.Bold);
        /// <summary>
        /// Same face with underline, used for page titles and for the no-data message.
        /// </summary>
        private Font TitleFont = new Font(FontFamily.GenericSansSerif, 8 , FontStyle.Bold | FontStyle.Underline);
        /// <summary>
        /// One brush for all drawn text; it is released in Dispose together with the fonts.
        /// </summary>
        private SolidBrush ThisBrush = new SolidBrush(Color.DarkGreen);
        /// <summary>
        /// Title band across the full 240-pixel width at the top of each page. It is drawn with sf,
        /// so the title is centred in it.
        /// </summary>
        private RectangleF TitleText = new RectangleF(0, 0, 240, 15);
        /// <summary>
        /// Band at y=45, drawn only when a page has no valid data. It is centred with sf so the
        /// message sits inside the page area.
        /// </summary>
        private RectangleF MsgText = new RectangleF(0, 45, 240, 15);
        /// <summary>
        /// Layout grid indexed [column, row]: column 0 holds captions and column 1 holds "= value"
        /// text. It is filled in the constructor, and no paint handler uses a row above 6.
        /// </summary>
        private RectangleF[,] TextLine = new RectangleF[2,10];
        /// <summary>
        /// Centres text both ways. It is passed only for the title and no-data rectangles, so row
        /// text is drawn from the top-left of its cell.
        /// </summary>
        private StringFormat sf = new StringFormat();

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Header image docked at the top; the three labels below sit over it at y=51, 64 and 77.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lRSSI;
        private System.Windows.Forms.Label lSSID;
        private System.Windows.Forms.Label lMac;
        /// <summary>
        /// Holds eleven pages. Each page draws its content in its own Paint handler rather than
        /// through child controls.
        /// </summary>
        private System.Windows.Forms.TabControl tabControl1;
        /// <summary>
        /// The Caps, XmitBF and ASC pages are gated by HTData.ValidCapFlag, while the Info pages
        /// are gated by HTData.ValidInfoFlag.
        /// </summary>
        private System.Windows.Forms.TabPage tpCaps;
        private System.Windows.Forms.TabPage tpCaps2;
        private System.Windows.Forms.TabPage tpInfo1;
        private System.Windows.Forms.TabPage tpCaps3;
        private System.Windows.Forms.TabPage tpCaps4;
        private System.Windows.Forms.TabPage tpXmitBF1;
        private System.Windows.Forms.TabPage tpXmitBF2;
        private System.Windows.Forms.TabPage tpXmitBF3;
        private System.Windows.Forms.TabPage tpASC;
        private System.Windows.Forms.TabPage tpInfo2;
        private System.Windows.Forms.TabPage tpInfo3;

        /// <summary>
        /// Builds the control for one station. InitializeComponent must run first because it
        /// creates the labels and tab control that the following lines write to; touching them
        /// earlier would throw NullReferenceException.
        /// </summary>
        public HighThroughput(
            byte[] mac,
            uint channel,
            string ssid
            )
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // Set once here; sf is shared by every paint handler, so changing it changes all page
            // titles and no-data messages.
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;

            // set up 3 label backgrounds
            lMac.BackColor = Color.FromArgb(128,128,255);
            lSSID.BackColor = Color.FromArgb(128,128,255);
            lRSSI.BackColor = Color.FromArgb(128,128,255);

            // Stores the caller's reference. A null mac makes BitConverter.ToString on the next
            // line throw ArgumentNullException before any label text is set.
            Mac = mac;
            MacText = BitConverter.ToString(Mac);
            lMac.Text = MacText;
            lSSID.Text = ssid;

            // Resets the shared static HTData state. Because it is static, the reset is seen by
            // every HighThroughput instance, not only this one.
            HTData.Reset();

            // Precomputes the 2 by 10 grid with x = j*120 + 5 and y = 20 + count*15, each cell 120
            // by 12. For example, TextLine[1,3] is at (125, 65). Row 6, the last one any page
            // uses, spans y=110 to 122, inside the 124-pixel page height; row 7 would start at
            // y=125, below it.
            for (int j = 0; j < 2; j++)
            {
                for (int count = 0; count < 10; count++)
                {
                    TextLine[j,count] = new RectangleF(
                        (j * 120) + 5,
                        20 + (count * 15),
                        120,
                        12
                        );
                }
            }
        }
        /// <summary>
        /// Points an existing control at another station without recreating it. Unlike the
        /// constructor, it leaves the grid and label colours unchanged; it resets HTData and
        /// repaints only the visible page. Other pages paint when they are next shown.
        /// </summary>
        public void SetParms(
            byte[] mac,
            uint channel,
            string ssid
            )
        {
            // As in the constructor, the array is stored by reference and MacText is rebuilt from
            // it; a null mac throws before either label changes.
            Mac = mac;
            MacText = BitConverter.ToString(Mac);
            lMac.Text = MacText;
            lSSID.Text = ssid;

            HTData.Reset();
            // SelectedIndex is valid here because the designer adds eleven pages and sets it to 0.
            // Only that page is queued for repaint.
            tabControl1.TabPages[tabControl1.SelectedIndex].Invalidate();
        }
        /// <summary>
        /// Takes a new sample, stores it, shows its RSSI and queues a repaint of the visible page.
        /// It returns 0 on every path. A null smi_in throws NullReferenceException when rssi is
        /// read, after smi has already been set to null.
        /// </summary>
        public int NewData(SingleMacData smi_in)
        {
            smi = smi_in;

            // The RSSI is shown with plain ToString, with no units or formatting added.
            lRSSI.Text = smi.rssi.ToString();

            // Page content comes from HTData, HT_Cap and HT_Info rather than from smi, so the
            // repaint shows whatever that static state holds at paint time.
            tabControl1.TabPages[tabControl1.SelectedIndex].Invalidate();

            return 0;
        }

        #region Tab Drawing

        /// <summary>
        /// Paints the first capability page; the designer attaches it to tpCaps. Every page handler
        /// follows the same pattern: it draws the title, then either caption/value rows or the
        /// centred no-data message.
        /// </summary>
        private void tabPage1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            string s;
            // Row counter. It is post-incremented in the value call, so a caption and its value
            // share a row and the next pair moves 15 pixels down.
            short index = 0;
            e.Graphics.DrawString("802.11n HT Capabilities", TitleFont, ThisBrush, TitleText, sf);
            // When the flag is false, no HT_Cap field is read and only the no-data message is
            // drawn under the title.
            if( HTData.ValidCapFlag)
            {
                // LDPC_Coding_Capability
                if( HT_Cap.LDPC_Coding_Capability )
                    s = "SUPPORTED";
                else
                    s = "NOT SUPPORTED";

                e.Graphics.DrawString("LPDC Coding Caps", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);
                // Supported Channel Width Set
                if( HT_Cap.Supported_Channel_Width_Set )
                    s = "20 MHz,40MHz";
                else
                    s = "20 MHz only";

                e.Graphics.DrawString("Channel Widths", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // The SM power save wording comes from an HTData helper rather than being chosen
                // here.
                s = HTData.GetSMPowerSaveText();
                e.Graphics.DrawString("SM Power Save", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);
                // Greenfield
                if( HT_Cap.Greenfield )
                    s = "YES";
                else
                    s = "NO";
                e.Graphics.DrawString("Greenfield Support", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);
                // ShortGI_20MHz
                if( HT_Cap.ShortGI_20MHz )
                    s = "YES";
                else
                    s = "NO";

                e.Graphics.DrawString("Short GI 20 MHz", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);
                // ShortGI_40MHz
                if( HT_Cap.ShortGI_40MHz )
                    s = "YES";
                else
                    s = "NO";

                e.Graphics.DrawString("Short GI 40 MHz", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // HT-Delayed_Block_Ack
                if( HT_Cap.HT_Delayed_Block_Ack )
                    s = "SUPPORTED";
                else
                    s = "NOT SUPPORTED";

                // Seventh and last row on this page, index 6, at y=110.
                e.Graphics.DrawString("HT Delayed Block Ack", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);
            }
            else
            {
                e.Graphics.DrawString("(No Data Available)", TitleFont, ThisBrush, MsgText, sf);
            }
        }
        /// <summary>
        /// Second capability page, with the same layout and gating as tabPage1_Paint.
        /// </summary>
        private void tpCaps2_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            string s;
            short index = 0;
            e.Graphics.DrawString("802.11n HT Capabilities", TitleFont, ThisBrush, TitleText, sf);
            if( HTData.ValidCapFlag)
            {
                // TxSTBC
                if( HT_Cap.TxSTBC )
                    s = "YES";
                else
                    s = "NO";

                e.Graphics.DrawString("Tx STBC Support", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // RxSTBC
                s = HTData.GetRxSTBCText();
                e.Graphics.DrawString("Rx STBC Support", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // Max_AMSDU_Len
                s = HT_Cap.Max_A_MSDU_Len.ToString();
                e.Graphics.DrawString("Max A-MSDU Length", ThisFont, ThisBrush, TextLine[0, index]);
                // Max_A_MSDU_Len is printed with ToString as stored, not mapped to words like the
                // neighbouring rows.
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // DSSS_CCK_Mode_In_40MHz
                if( HT_Cap.DSSS_CCK_Mode_In_40MHz )
                    s = "USED/ALLOWED";
                else
                    s = "NOT USED/NOT ALLOWED";

                e.Graphics.DrawString("DSSS/CCK 40 MHz", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // 40M_Intolerant
                s = HT_Cap.FortyMHz_Intolerant.ToString();
                // FortyMHz_Intolerant is also printed with ToString, so the row shows whatever its
                // type prints rather than a Yes/No choice made here.
                e.Graphics.DrawString("40 MHz Intolerant", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // PSMP Support
                if( HT_Cap.PSMP_Support )
                    s = "Yes";
                else
                    s = "No";
                e.Graphics.DrawString("PSMP Support", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // LSIG_TXOP_Supported
                if( HT_Cap.L_SIG_TXOP_Protection_Support )
                    s = "Supported";
                else
                    s = "Not Supported";

                e.Graphics.DrawString("L-SIG TXOP Protect", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);
            }
            else
            {
                e.Graphics.DrawString("(No Data Available)", TitleFont, ThisBrush, MsgText, sf);
            }
        }
        /// <summary>
        /// Third capability page. Four of its seven rows print raw values with ToString, two map
        /// flags to Supported text, and the last row takes HTData's PCO transition time text.
        /// </summary>
        private void tpCaps3_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            string s;
            short index = 0;
            e.Graphics.DrawString("802.11n HT Capabilities", TitleFont, ThisBrush, TitleText, sf);
            if( HTData.ValidCapFlag)
            {
                // Max_Rx_A-MPDU_Factor
                s = HT_Cap.Max_Rx_A_MPDU_Factor.ToString();
                // The factor is printed as stored, with no conversion applied here.
                e.Graphics.DrawString("Max Rx A-MPDU Factor", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // Min_MPDU_Start_Spacing
                s = HT_Cap.Min_MPDU_Start_Spacing.ToString();
                e.Graphics.DrawString("Min MPDU Start Spacing", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // HighestSupportedDataRate
                s = HT_Cap.HighestSupportedDataRate.ToString();
                e.Graphics.DrawString("Highest Data Rates", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // TxMaxStreams
                s = HT_Cap.TxMaxSpatialStreams.ToString();
                e.Graphics.DrawString("Tx Max Spatial Streams", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // TxUnequalMods
                if( HT_Cap.Tx_Unequal_Modulation )
                    s = "Supported";
                else
                    s = "Not Supported";

                e.Graphics.DrawString("Tx Unequal Mods", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // PCO
                if( HT_Cap.PCO )
                    s = "Supported";
                else
                    s = "Not Supported";

                e.Graphics.DrawString("PCO", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // PCOTransitionTime
                s = HTData.GetPCOTransitionTimeText();
                e.Graphics.DrawString("PCO Transition Time", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);
            }
            else
            {
                e.Graphics.DrawString("(No Data Available)", TitleFont, ThisBrush, MsgText, sf);
            }
        }
        /// <summary>
        /// Fourth capability page, with three rows under the same ValidCapFlag gate.
        /// </summary>
        private void tpCaps4_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            string s;
            short index = 0;
            e.Graphics.DrawString("802.11n HT Capabilities", TitleFont, ThisBrush, TitleText, sf);
            if( HTData.ValidCapFlag)
            {
                // MCS_Feedback
                s = HTData.GetMCSFeedbackText();
                e.Graphics.DrawString("MCS Feedback", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);
                // HTC_Support
                if( HT_Cap.HTC_Support )
                    s = "Supported";
                else
                    s = "Not Supported";

                e.Graphics.DrawString("+HTC", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // RD_Responder
                if( HT_Cap.RD_Responder )
                    s = "Supported";
                else
                    s = "Not Supported";

                e.Graphics.DrawString("RD Responder", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);
            }
            else
            {
                e.Graphics.DrawString("(No Data Available)", TitleFont, ThisBrush, MsgText, sf);
            }
        }
        /// <summary>
        /// First beamforming page. Six flags go through SupportString, and the calibration wording
        /// comes from HTData.
        /// </summary>
        private void tpXmitBF1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            string s;
            short index = 0;
            e.Graphics.DrawString("802.11n Beamforming", TitleFont, ThisBrush, TitleText, sf);
            if( HTData.ValidCapFlag)
            {
                // TBC_ITR
                s = SupportString(HT_Cap.TBC_ITR);
                e.Graphics.DrawString("Implicit TxBF Recieve", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // TBC_RSS
                s = SupportString(HT_Cap.TBC_RSS);
                e.Graphics.DrawString("Receive Stagger Sounding", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // TBC_TSS
                s = SupportString(HT_Cap.TBC_TSS);
                e.Graphics.DrawString("Xmit Stagger Sounding", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // TBC_RN
                s = SupportString(HT_Cap.TBC_RN);
                e.Graphics.DrawString("Receive NDP", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // TBC_TN
                s = SupportString(HT_Cap.TBC_TN);
                e.Graphics.DrawString("Xmit NDP", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // TBC_IT
                s = SupportString(HT_Cap.TBC_IT);
                e.Graphics.DrawString("Implicit TxBF", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // TBC_Calibrate
                s = HTData.GetCalibrateText();
                e.Graphics.DrawString("Calibration", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);
            }
            else
            {
                e.Graphics.DrawString("(No Data Available)", TitleFont, ThisBrush, MsgText, sf);
            }
        }
        /// <summary>
        /// Second beamforming page: three flags go through SupportString, three feedback fields go
        /// through HTData.GetFeedbackText, and the grouping text comes from HTData.
        /// </summary>
        private void tpXmitBF2_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            string s;
            short index = 0;
            e.Graphics.DrawString("802.11n Beamforming", TitleFont, ThisBrush, TitleText, sf);
            if( HTData.ValidCapFlag)
            {
                // TBC_ECT
                s = SupportString(HT_Cap.TBC_ECT);
                e.Graphics.DrawString("Explicit CSI TxBF", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // TBC_ENBFMC
                s = SupportString(HT_Cap.TBC_ENBFMC);
                e.Graphics.DrawString("Exp NonComp Feedbk Mtrx", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // TBC_ECBFMC
                s = SupportString(HT_Cap.TBC_ECBFMC);
                e.Graphics.DrawString("Exp Comp Feedbk Mtrx", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // TBC_ETCF
                s = HTData.GetFeedbackText(HT_Cap.TBC_ETCF);
                // One formatter serves all three feedback fields, so any change to its wording
                // appears on each of these rows.
                e.Graphics.DrawString("Explicit TxBF CSI Feedbck", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // TBC_ENBFM
                s = HTData.GetFeedbackText(HT_Cap.TBC_ENBFM);
                e.Graphics.DrawString("Explicit NC Fdbck Mtrx", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // TBC_ECBFM
                s = HTData.GetFeedbackText(HT_Cap.TBC_ECBFM);
                e.Graphics.DrawString("Explicit Comp Fdbck Mtrx", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // TBC_MG
                s = HTData.MinimalGroupingText();
                e.Graphics.DrawString("Minimal Grouping", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);
            }
            else
            {
                e.Graphics.DrawString("(No Data Available)", TitleFont, ThisBrush, MsgText, sf);
            }
        }
        /// <summary>
        /// Third beamforming page. Each field is shown as its stored value plus one, cast to UInt16
        /// before ToString; for example, a stored 0 prints "1" and a stored 3 prints "4".
        /// </summary>
        private void tpXmitBF3_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            string s;
            short index = 0;
            e.Graphics.DrawString("802.11n Beamforming", TitleFont, ThisBrush, TitleText, sf);
            if( HTData.ValidCapFlag)
            {
                // TBC_CSINBAS
                s = ((UInt16)(HT_Cap.TBC_CSI_NBAS + 1)).ToString();
                // The addition happens before the cast. In C#'s default unchecked context, a sum
                // of 65536 would become 0 when cast to UInt16.
                e.Graphics.DrawString("CSI Num Ant Supported", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // TBC_NBFM_NBAS
                s = ((UInt16)(HT_Cap.TBC_NBFM_NBAS + 1)).ToString();
                e.Graphics.DrawString("NC Fdbck Mtrx Ant Sup", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // TBC_CBFM_NBAS
                s = ((UInt16)(HT_Cap.TBC_CBFM_NBAS + 1)).ToString();
                e.Graphics.DrawString("Comp Fdbck Mtrx Ant Sup", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // TBC_CSI_Max_Rows
                s = ((UInt16)(HT_Cap.TBC_CSI_Max_Rows + 1)).ToString();
                e.Graphics.DrawString("CSI Max Rows", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // TBC_CEC
                s = ((UInt16)(HT_Cap.TBC_CEC + 1)).ToString();
                e.Graphics.DrawString("Space/Time Streams", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);
            }
            else
            {
                e.Graphics.DrawString("(No Data Available)", TitleFont, ThisBrush, MsgText, sf);
            }
        }
        /// <summary>
        /// Antenna selection page. All seven rows are flags passed through SupportString, and the
        /// page reuses the beamforming heading.
        /// </summary>
        private void tpASC_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            string s;
            short index = 0;
            e.Graphics.DrawString("802.11n Beamforming", TitleFont, ThisBrush, TitleText, sf);
            if( HTData.ValidCapFlag)
            {
                // Antenna_Selection
                s = SupportString(HT_Cap.Antenna_Selection);
                e.Graphics.DrawString("Ant Select", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // TACBO_Explicit_CSI_Feedback
                s = SupportString(HT_Cap.TACBO_Explicit_CSI_Feedback);
                e.Graphics.DrawString("Exp CSI Fdbck Tx Asel", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // TACBO_Antenna_Indices_Feedback
                s = SupportString(HT_Cap.TACBO_Antenna_Indices_Feedback);
                e.Graphics.DrawString("Ant Ind Fdbck Tx Asel", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // Explicit_CSI_Feedback
                s = SupportString(HT_Cap.Explicit_CSI_Feedback);
                e.Graphics.DrawString("Exp CSI Fdbck", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // Antenna_Indices_Feedback
                s = SupportString(HT_Cap.Antenna_Indices_Feedback);
                e.Graphics.DrawString("Ant Ind Fdbck", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // Rx_ASEL
                s = SupportString(HT_Cap.Rx_ASEL);
                e.Graphics.DrawString("Rx ASEL", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // Xmit_Sounding_PPDU
                s = SupportString(HT_Cap.Xmit_Sounding_PPDU);
                e.Graphics.DrawString("Xmit Sndng PPDU's", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);
            }
            else
            {
                e.Graphics.DrawString("(No Data Available)", TitleFont, ThisBrush, MsgText, sf);
            }
        }
        /// <summary>
        /// First information page. It is gated by ValidInfoFlag instead of ValidCapFlag, so it can
        /// show data while the capability pages show the no-data message, or the reverse.
        /// </summary>
        private void tpInfo1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            string s;
            short index = 0;
            e.Graphics.DrawString("802.11n HT Information", TitleFont, ThisBrush, TitleText, sf);
            if( HTData.ValidInfoFlag)
            {
                // PrimaryChannel
                s = HT_Info.PrimaryChannel.ToString();
                e.Graphics.DrawString("Primary Channel", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // SecChOff
                s = HTData.SecondaryChannelOffsetText();
                e.Graphics.DrawString("Sec Ch Off", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // STAChannelWidth
                if( HT_Info.StaChannelWidth == 0 )
                    s = "20 MHz";
                else
                    s = "Any";

                // StaChannelWidth is compared with 0: a value of 0 prints "20 MHz" and every other
                // value prints "Any".
                e.Graphics.DrawString("STA Ch Width", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // RIFS_Mode
                if( HT_Info.RIFS_Mode )
                    s = "Permitted";
                else
                    s = "Prohibited";

                e.Graphics.DrawString("RIFS", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // PSMP_STAs_Only
                if( HT_Info.PSMP_STAS_Only )
                    s = "True";
                else
                    s = "False";
                e.Graphics.DrawString("PSMP STAS Only", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // ServiceIntervalGranularity
                s = HT_Info.ServiceIntervalGranularity.ToString();
                // Granularity here and operating mode below are printed as stored values with
                // ToString.
                e.Graphics.DrawString("Srvc Int Gran", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // OperatingMode
                s = HT_Info.OperatingMode.ToString();
                e.Graphics.DrawString("Operating Mode", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);
            }
            else
            {
                e.Graphics.DrawString("(No Data Available)", TitleFont, ThisBrush, MsgText, sf);
            }
        }
        /// <summary>
        /// Second information page. Its seven flag rows, indices 0 to 6, are the most any page
        /// draws.
        /// </summary>
        private void tpInfo2_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            string s;
            short index = 0;
            e.Graphics.DrawString("802.11n HT Information", TitleFont, ThisBrush, TitleText, sf);
            if( HTData.ValidInfoFlag)
            {
                // NonGreenfieldStasPresent
                if( HT_Info.NonGreenfieldStasPresent )
                    s = "Yes";
                else
                    s = "No";

                e.Graphics.DrawString("Non-Greenfield Pres", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // XmitBurstLimit
                if( HT_Info.XmitBurstLimit )
                    s = "Yes";
                else
                    s = "No";

                e.Graphics.DrawString("Xmit Burst Limit", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // OBSS_NonHT_STAs_Present
                if( HT_Info.OBSS_NonHT_STAS_Present )
                    s = "Yes";
                else
                    s = "No";

                e.Graphics.DrawString("OBSS Non-HT STA's", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // DualBeacon
                if( HT_Info.DualBeacon )
                    s = "Yes";
                else
                    s = "No";
                e.Graphics.DrawString("Dual Beacon", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // DualCTSProtection
                if( HT_Info.DualCTSProtection )
                    s = "Required";
                else
                    s = "Not Required";

                // Dual CTS protection maps to Required or Not Required instead of Yes or No.
                e.Graphics.DrawString("Dual CTS Protect", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // SecondaryBeacon
                if( HT_Info.SecondaryBeacon )
                    s = "Yes";
                else
                    s = "No";
                e.Graphics.DrawString("Sec Beacon", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // LSIG_TXOP_Protection_Full_Support
                if( HT_Info.L_SIG_TXOP_Protection_Full_Support )
                    s = "Yes";
                else
                    s = "No";
                e.Graphics.DrawString("L-SIG TXOP Prot Full", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);
            }
            else
            {
                e.Graphics.DrawString("(No Data Available)", TitleFont, ThisBrush, MsgText, sf);
            }
        }
        /// <summary>
        /// Third information page, with two rows.
        /// </summary>
        private void tpInfo3_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            string s;
            short index = 0;
            e.Graphics.DrawString("802.11n HT Information", TitleFont, ThisBrush, TitleText, sf);
            if( HTData.ValidInfoFlag)
            {
                // PCO_Active
                if( HT_Info.PCO_Active )
                    s = "Yes";
                else
                    s = "No";

                e.Graphics.DrawString("PCO Active", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);

                // PCO_Phase
                if( HT_Info.PCO_Phase )
                    s = "40 MHz";
                else
                    s = "20 MHz";

                // A true PCO phase prints "40 MHz" and a false one prints "20 MHz".
                e.Graphics.DrawString("PCO Phase", ThisFont, ThisBrush, TextLine[0, index]);
                e.Graphics.DrawString("= " + s, ThisFont, ThisBrush, TextLine[1, index++]);
            }
            else
            {
                e.Graphics.DrawString("(No Data Available)", TitleFont, ThisBrush, MsgText, sf);
            }
        }

        /// <summary>
        /// Maps a flag to "Supported" or "Not Supported". The beamforming and antenna pages use it,
        /// so their flag rows share one wording.
        /// </summary>
        private string SupportString(bool b)
        {
            if( b )
                return "Supported";
            else
                return "Not Supported";
        }

        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The fonts, brush and StringFormat created in field initialisers are not part of
            // components, so they are disposed here as well.
            if( disposing )
            {
                // InitializeComponent never assigns components, so it stays null and this branch
                // is skipped.
                if(components != null)
                {
                    components.Dispose();
                }
                // After these calls any paint handler would draw with released objects, so the
                // control must not be painted once it is disposed.
                ThisFont.Dispose();
                TitleFont.Dispose();
                ThisBrush.Dispose();
                sf.Dispose();
            }
            // Runs whether or not disposing is true, so the base control's own cleanup always
            // happens; the objects above are released only on the disposing path.
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HighThroughput));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lRSSI = new System.Windows.Forms.Label();
            this.lSSID = new System.Windows.Forms.Label();
            this.lMac = new System.Windows.Forms.Label();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tpCaps = new System.Windows.Forms.TabPage();
            this.tpCaps2 = new System.Windows.Forms.TabPage();
            this.tpInfo1 = new System.Windows.Forms.TabPage();
            this.tpCaps3 = new System.Windows.Forms.TabPage();
            this.tpCaps4 = new System.Windows.Forms.TabPage();
            this.tpXmitBF1 = new System.Windows.Forms.TabPage();
            this.tpXmitBF2 = new System.Windows.Forms.TabPage();
            this.tpXmitBF3 = new System.Windows.Forms.TabPage();
            this.tpASC = new System.Windows.Forms.TabPage();
            this.tpInfo2 = new System.Windows.Forms.TabPage();
            this.tpInfo3 = new System.Windows.Forms.TabPage();
            this.tabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(240, 100);
            // 
            // lRSSI
            // 
            this.lRSSI.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lRSSI.ForeColor = System.Drawing.Color.White;
            this.lRSSI.Location = new System.Drawing.Point(42, 77);
            this.lRSSI.Name = "lRSSI";
            this.lRSSI.Size = new System.Drawing.Size(168, 13);
            // 
            // lSSID
            // 
            this.lSSID.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lSSID.ForeColor = System.Drawing.Color.White;
            this.lSSID.Location = new System.Drawing.Point(42, 64);
            this.lSSID.Name = "lSSID";
            this.lSSID.Size = new System.Drawing.Size(168, 13);
            // 
            // lMac
            // 
            this.lMac.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lMac.ForeColor = System.Drawing.Color.White;
            this.lMac.Location = new System.Drawing.Point(42, 51);
            this.lMac.Name = "lMac";
            this.lMac.Size = new System.Drawing.Size(168, 13);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tpCaps);
            this.tabControl1.Controls.Add(this.tpCaps2);
            this.tabControl1.Controls.Add(this.tpCaps3);
            this.tabControl1.Controls.Add(this.tpCaps4);
            this.tabControl1.Controls.Add(this.tpXmitBF1);
            this.tabControl1.Controls.Add(this.tpXmitBF2);
            this.tabControl1.Controls.Add(this.tpXmitBF3);
            this.tabControl1.Controls.Add(this.tpASC);
            this.tabControl1.Controls.Add(this.tpInfo1);
            this.tabControl1.Controls.Add(this.tpInfo2);
            this.tabControl1.Controls.Add(this.tpInfo3);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tabControl1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.tabControl1.Location = new System.Drawing.Point(0, 100);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(240, 150);
            this.tabControl1.TabIndex = 9;
            // 
            // tpCaps
            // 
            this.tpCaps.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.tpCaps.Location = new System.Drawing.Point(4, 22);
            this.tpCaps.Name = "tpCaps";
            this.tpCaps.Size = new System.Drawing.Size(232, 124);
            this.tpCaps.Text = "Caps 1";
            this.tpCaps.Paint += new System.Windows.Forms.PaintEventHandler(this.tabPage1_Paint);
            // 
            // tpCaps2
            // 
            this.tpCaps2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.tpCaps2.Location = new System.Drawing.Point(4, 22);
            this.tpCaps2.Name = "tpCaps2";
            this.tpCaps2.Size = new System.Drawing.Size(232, 124);
            this.tpCaps2.Text = "Caps 2";
            this.tpCaps2.Paint += new System.Windows.Forms.PaintEventHandler(this.tpCaps2_Paint);
            // 
            // tpInfo1
            // 
            this.tpInfo1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.tpInfo1.Location = new System.Drawing.Point(4, 22);
            this.tpInfo1.Name = "tpInfo1";
            this.tpInfo1.Size = new System.Drawing.Size(232, 124);
            this.tpInfo1.Text = "Info Pg 1";
            this.tpInfo1.Paint += new System.Windows.Forms.PaintEventHandler(this.tpInfo1_Paint);
            // 
            // tpCaps3
            // 
            this.tpCaps3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.tpCaps3.Location = new System.Drawing.Point(4, 22);
            this.tpCaps3.Name = "tpCaps3";
            this.tpCaps3.Size = new System.Drawing.Size(232, 124);
            this.tpCaps3.Text = "Caps 3";
            this.tpCaps3.Paint += new System.Windows.Forms.PaintEventHandler(this.tpCaps3_Paint);
            // 
            // tpCaps4
            // 
            this.tpCaps4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.tpCaps4.Location = new System.Drawing.Point(4, 22);
            this.tpCaps4.Name = "tpCaps4";
            this.tpCaps4.Size = new System.Drawing.Size(232, 124);
            this.tpCaps4.Text = "Caps 4";
            this.tpCaps4.Paint += new System.Windows.Forms.PaintEventHandler(this.tpCaps4_Paint);
            // 
            // tpXmitBF1
            // 
            this.tpXmitBF1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.tpXmitBF1.Location = new System.Drawing.Point(4, 22);
            this.tpXmitBF1.Name = "tpXmitBF1";
            this.tpXmitBF1.Size = new System.Drawing.Size(232, 124);
            this.tpXmitBF1.Text = "Xmit BF 1";
            this.tpXmitBF1.Paint += new System.Windows.Forms.PaintEventHandler(this.tpXmitBF1_Paint);
            // 
            // tpXmitBF2
            // 
            this.tpXmitBF2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.tpXmitBF2.Location = new System.Drawing.Point(4, 22);
            this.tpXmitBF2.Name = "tpXmitBF2";
            this.tpXmitBF2.Size = new System.Drawing.Size(232, 124);
            this.tpXmitBF2.Text = "Xmit BF 2";
            this.tpXmitBF2.Paint += new System.Windows.Forms.PaintEventHandler(this.tpXmitBF2_Paint);
            // 
            // tpXmitBF3
            // 
            this.tpXmitBF3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.tpXmitBF3.Location = new System.Drawing.Point(4, 22);
            this.tpXmitBF3.Name = "tpXmitBF3";
            this.tpXmitBF3.Size = new System.Drawing.Size(232, 124);
            this.tpXmitBF3.Text = "Xmit BF 3";
            this.tpXmitBF3.Paint += new System.Windows.Forms.PaintEventHandler(this.tpXmitBF3_Paint);
            // 
            // tpASC
            // 
            this.tpASC.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.tpASC.Location = new System.Drawing.Point(4, 22);
            this.tpASC.Name = "tpASC";
            this.tpASC.Size = new System.Drawing.Size(232, 124);
            this.tpASC.Text = "Ant Sel Caps";
            this.tpASC.Paint += new System.Windows.Forms.PaintEventHandler(this.tpASC_Paint);
            // 
            // tpInfo2
            // 
            this.tpInfo2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.tpInfo2.Location = new System.Drawing.Point(4, 22);
            this.tpInfo2.Name = "tpInfo2";
            this.tpInfo2.Size = new System.Drawing.Size(232, 124);
            this.tpInfo2.Text = "Info Pg 2";
            this.tpInfo2.Paint += new System.Windows.Forms.PaintEventHandler(this.tpInfo2_Paint);
            // 
            // tpInfo3
            // 
            this.tpInfo3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.tpInfo3.Location = new System.Drawing.Point(4, 22);
            this.tpInfo3.Name = "tpInfo3";
            this.tpInfo3.Size = new System.Drawing.Size(232, 124);
            this.tpInfo3.Text = "Info Pg 3";
            this.tpInfo3.Paint += new System.Windows.Forms.PaintEventHandler(this.tpInfo3_Paint);
            // 
            // HighThroughput
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.lRSSI);
            this.Controls.Add(this.lSSID);
            this.Controls.Add(this.lMac);
            this.Controls.Add(this.pictureBox1);
            this.Name = "HighThroughput";
            this.Size = new System.Drawing.Size(240, 270);
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
