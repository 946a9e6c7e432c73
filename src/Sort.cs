/*
 * Dialog that picks how the MAC list is sorted. Each radio button writes BAG.SortType as soon as
 * it becomes checked, so the choice is live before Ok is pressed. Cancel restores the value passed
 * to the constructor. The Ok and Cancel ColorButtons are built in the Load handler rather than by
 * the designer.
 */
namespace Mivavan {
	using System;
	using System.Drawing;
	using System.ComponentModel;
 	using System.Windows.Forms;

	public class Sort : System.Windows.Forms.Form {

  private System.ComponentModel.IContainer components;

        private MainMenu mainMenu1;
    private System.Windows.Forms.RadioButton rbAppearance;
    private System.Windows.Forms.RadioButton rbMAC;
    private System.Windows.Forms.RadioButton rbRSSI;
    private System.Windows.Forms.RadioButton rbSSID;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.RadioButton rbChannel;

        private ColorButton Ok;
        private ColorButton Cancel;
        /// <summary>
        /// The sort type the dialog was opened with, restored by Cancel.
        /// </summary>
        private ushort OldSortType;

        public Sort(ushort sort_type) {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Set Current Sort
            OldSortType = sort_type;
            // Checking the matching button fires its CheckedChanged handler, which writes the same
            // value back to BAG.SortType.
            InitSortType(sort_type);
        }

        /// <summary>
        /// A value with no case leaves the designer's default, Appearance Time, checked while
        /// BAG.SortType stays unchanged.
        /// </summary>
        private void InitSortType(ushort type) {

            switch (type) {

            case UIList.SORT_ARRIVAL:
              rbAppearance.Checked = true;
              break;
            case UIList.SORT_CHANNEL:
              rbChannel.Checked = true;
              break;
            case UIList.SORT_MAC:
              rbMAC.Checked = true;
              break;
            case UIList.SORT_RSSI:
                rbRSSI.Checked = true;
                break;
            case UIList.SORT_SSID:
                rbSSID.Checked = true;
                break;
        }
        }

        /// <summary>
        /// Both buttons sit at y 240, inside the 255-pixel-high client area, 120 pixels apart.
        /// </summary>
        private void Sort_Load(object sender, EventArgs e) {

            Ok = new ColorButton();
            Ok.Parent = this;
            Ok.Left = 20;
            Ok.Top = 240;
            Ok.Width = 80;
            Ok.Height = 20;
            Ok.BackColor = Color.LightGreen;
            Ok.ForeColor = Color.White;
            Ok.PushColor = Color.LightGreen;
            Ok.PopColor = Color.Green;
            Ok.Enabled = true;
            Ok.Visible = true;
            Ok.Text = "Ok";
            Ok.Type = ColorButton.TYPE_SINGLE_STATE;
            Ok.Click += new EventHandler(this.Ok_Click);
            Ok.Tag = 1;

            Cancel = new ColorButton();
            Cancel.Parent = this;
            Cancel.Left = 140;
            Cancel.Top = 240;
            Cancel.Width = 80;
            Cancel.Height = 20;
            Cancel.BackColor = Color.Pink;
            Cancel.ForeColor = Color.White;
            Cancel.PushColor = Color.Pink;
            Cancel.PopColor = Color.Red;
            Cancel.Enabled = true;
            Cancel.Visible = true;
            Cancel.Text = "Cancel";
            Cancel.Type = ColorButton.TYPE_SINGLE_STATE;
            Cancel.Click += new EventHandler(this.Cancel_Click);
            Cancel.Tag = 1;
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

		#region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.rbAppearance = new System.Windows.Forms.RadioButton();
            this.rbMAC = new System.Windows.Forms.RadioButton();
            this.rbRSSI = new System.Windows.Forms.RadioButton();
            this.rbSSID = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.rbChannel = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // rbAppearance
            // 
            this.rbAppearance.Checked = true;
            this.rbAppearance.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.rbAppearance.Location = new System.Drawing.Point(28, 35);
            this.rbAppearance.Name = "rbAppearance";
            this.rbAppearance.Size = new System.Drawing.Size(204, 20);
            this.rbAppearance.TabIndex = 3;
            this.rbAppearance.Text = "Appearance Time";
            this.rbAppearance.CheckedChanged += new System.EventHandler(this.rbAppearance_CheckedChanged);
            // 
            // rbMAC
            // 
            this.rbMAC.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.rbMAC.Location = new System.Drawing.Point(28, 61);
            this.rbMAC.Name = "rbMAC";
            this.rbMAC.Size = new System.Drawing.Size(204, 20);
            this.rbMAC.TabIndex = 4;
            this.rbMAC.TabStop = false;
            this.rbMAC.Text = "MAC Address";
            this.rbMAC.CheckedChanged += new System.EventHandler(this.rbMAC_CheckedChanged);
            // 
            // rbRSSI
            // 
            this.rbRSSI.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.rbRSSI.Location = new System.Drawing.Point(28, 87);
            this.rbRSSI.Name = "rbRSSI";
            this.rbRSSI.Size = new System.Drawing.Size(204, 20);
            this.rbRSSI.TabIndex = 5;
            this.rbRSSI.TabStop = false;
            this.rbRSSI.Text = "RSSI";
            this.rbRSSI.CheckedChanged += new System.EventHandler(this.rbRSSI_CheckedChanged);
            // 
            // rbSSID
            // 
            this.rbSSID.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.rbSSID.Location = new System.Drawing.Point(28, 113);
            this.rbSSID.Name = "rbSSID";
            this.rbSSID.Size = new System.Drawing.Size(204, 20);
            this.rbSSID.TabIndex = 6;
            this.rbSSID.TabStop = false;
            this.rbSSID.Text = "SSID";
            this.rbSSID.CheckedChanged += new System.EventHandler(this.rbSSID_CheckedChanged);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(3, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(229, 20);
            this.label1.Text = "Sort items in MAC List By:";
            // 
            // rbChannel
            // 
            this.rbChannel.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.rbChannel.Location = new System.Drawing.Point(28, 139);
            this.rbChannel.Name = "rbChannel";
            this.rbChannel.Size = new System.Drawing.Size(204, 20);
            this.rbChannel.TabIndex = 8;
            this.rbChannel.TabStop = false;
            this.rbChannel.Text = "Channel";
            this.rbChannel.CheckedChanged += new System.EventHandler(this.rbChannel_CheckedChanged);
            // 
            // Sort
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.ClientSize = new System.Drawing.Size(238, 255);
            this.Controls.Add(this.rbChannel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.rbSSID);
            this.Controls.Add(this.rbRSSI);
            this.Controls.Add(this.rbMAC);
            this.Controls.Add(this.rbAppearance);
            this.Menu = this.mainMenu1;
            this.Name = "Sort";
            this.Text = "Sort";
            this.Load += new System.EventHandler(this.Sort_Load);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// CheckedChanged also fires for the button being unchecked, so only the newly checked one
        /// writes BAG.SortType.
        /// </summary>
        private void rbRSSI_CheckedChanged(object sender, EventArgs e) {
            
            RadioButton b = (RadioButton) sender;
            if (b.Checked) {
                BAG.SortType = UIList.SORT_RSSI;
            }
         }
        private void rbAppearance_CheckedChanged(object sender, EventArgs e) {
            RadioButton b = (RadioButton)sender;
            if (b.Checked) {
                BAG.SortType = UIList.SORT_ARRIVAL;
            }
        }
        private void rbMAC_CheckedChanged(object sender, EventArgs e) {
            RadioButton b = (RadioButton)sender;
            if (b.Checked) {
                BAG.SortType = UIList.SORT_MAC;
            }
        }
        private void rbSSID_CheckedChanged(object sender, EventArgs e) {
            RadioButton b = (RadioButton)sender;
            if (b.Checked) {
                BAG.SortType = UIList.SORT_SSID;
            }
        }

        private void rbChannel_CheckedChanged(object sender, EventArgs e) {

            RadioButton b = (RadioButton)sender;
            if (b.Checked) {
                BAG.SortType = UIList.SORT_CHANNEL;
            }

        }

        /// <summary>
        /// The choice has already been stored in BAG.SortType when the radio button changed, so Ok
        /// only closes the form and Cancel first puts back the sort it was opened with.
        /// </summary>
        private void Ok_Click(object sender, EventArgs e) {
            Close();
        }

        /// <summary>
        /// Undoes any choice the radio buttons already stored, then closes.
        /// </summary>
        private void Cancel_Click(object sender, EventArgs e) {
            BAG.SortType = OldSortType;
            Close();
        }


    }
}
