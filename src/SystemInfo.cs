/*
 * Shows a fill-docked panel with the software version, the firmware version and serial number
 * passed in, and a disabled list of the RF bands held in BAG.Rf.
 */
using System;
using System.Windows.Forms;

namespace Mivavan
{
    public class SystemInfo : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbFW;
        private System.Windows.Forms.TextBox tbSN;
        private System.Windows.Forms.ListBox lbBands;
        private System.Windows.Forms.TextBox tbSoftwareVersion;
        private System.Windows.Forms.Label label3;

        #region NON_DESIGNER_CODE
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }
		
        #endregion

        #region DESIGNER_CODE
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tbFW = new System.Windows.Forms.TextBox();
            this.tbSN = new System.Windows.Forms.TextBox();
            this.lbBands = new System.Windows.Forms.ListBox();
            this.tbSoftwareVersion = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.SuspendLayout();
      
            this.label1.Location = new System.Drawing.Point(12, 98);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(113, 20);
            this.label1.Text = "Firmware Version";

            this.label2.Location = new System.Drawing.Point(12, 128);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 20);
            this.label2.Text = "Serial Number";

            this.tbFW.Location = new System.Drawing.Point(125, 98);
            this.tbFW.Name = "tbFW";
            this.tbFW.ReadOnly = true;
            this.tbFW.Size = new System.Drawing.Size(100, 23);
            this.tbFW.TabIndex = 2;
            this.tbFW.Text = "Not Acquired";

            this.tbSN.Location = new System.Drawing.Point(125, 125);
            this.tbSN.Name = "tbSN";
            this.tbSN.ReadOnly = true;
            this.tbSN.Size = new System.Drawing.Size(100, 23);
            this.tbSN.TabIndex = 3;
            this.tbSN.Text = "Not Acquired";

            this.lbBands.Enabled = false;
            this.lbBands.Location = new System.Drawing.Point(12, 156);
            this.lbBands.Name = "lbBands";
            this.lbBands.Size = new System.Drawing.Size(213, 98);
            this.lbBands.TabIndex = 6;

            this.tbSoftwareVersion.Location = new System.Drawing.Point(125, 69);
            this.tbSoftwareVersion.Name = "tbSoftwareVersion";
            this.tbSoftwareVersion.ReadOnly = true;
            this.tbSoftwareVersion.Size = new System.Drawing.Size(100, 23);
            this.tbSoftwareVersion.TabIndex = 10;
            this.tbSoftwareVersion.Text = "2.00.02";

            this.label3.Location = new System.Drawing.Point(12, 69);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(113, 20);
            this.label3.Text = "Software Version";

            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((System.Int32)(((System.Byte)(128)))), ((System.Int32)(((System.Byte)(192)))), ((System.Int32)(((System.Byte)(255)))));
            this.Controls.Add(this.tbSoftwareVersion);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lbBands);
            this.Controls.Add(this.tbSN);
            this.Controls.Add(this.tbFW);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "SystemInfo";
            this.Size = new System.Drawing.Size(228, 267);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// InitializeComponent must run first because it creates the text boxes and the list filled
        /// here. The control attaches itself to c, shows itself and takes focus as soon as it is
        /// constructed.
        /// </summary>
        public SystemInfo(System.Windows.Forms.Control c,string fw,string sn)
        {
            InitializeComponent();

            this.Parent = c;
            this.Enabled = true;
            this.Visible = true;
            this.Dock = DockStyle.Fill;
            this.Show();
            this.Focus();

            tbFW.Text = fw;
            tbSN.Text = sn;
            lbBands.Items.Add("RF Bands Available");
            lbBands.Items.Add("------------------");
            {
                // CBands sets how many CBand entries are read, and zero leaves only the two header
                // lines.
                ushort NumB = BAG.Rf.CBands;
                string s;
                double start, stop;
                for (ushort i = 0; i < NumB; i++)
                {
                    // Band edges are divided by 20 before they are printed as MHz, so a stored
                    // Start of 48000 is listed as 2400 MHz.
                    start = (double)BAG.Rf.CBand[i].Start / 20.0;
                    stop = (double)BAG.Rf.CBand[i].Stop / 20.0;
                    s = start.ToString() + " MHz to " + stop.ToString() + " MHz";
                    lbBands.Items.Add(s);
                }
            }
        }
    }
}
