using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Mivavan
{
	/// <summary>
	/// The Security tab. Lists the transmitters seen (BAG.MacList) with a check box each; a ticked
	/// transmitter has a copy in BAG.AuthList. The check box above turns BAG.SecurityCheck on and
	/// off, and the list below shows the transmitters BAG has found unauthorised. Everything is
	/// read once, when the tab is built.
	/// </summary>
	public class Authorization : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.CheckBox cbSecurityCheck;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ListView lvMacs;
		private System.Windows.Forms.ColumnHeader chAddress;
		private System.Windows.Forms.ColumnHeader chSSID;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ListBox lbUnauth;

		// Set while the list is being filled, so the initial check marks do not count as changes.
		private bool Filling;

		#region Disposer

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
		#endregion

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.cbSecurityCheck = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.lvMacs = new System.Windows.Forms.ListView();
			this.chAddress = new System.Windows.Forms.ColumnHeader();
			this.chSSID = new System.Windows.Forms.ColumnHeader();
			this.label2 = new System.Windows.Forms.Label();
			this.lbUnauth = new System.Windows.Forms.ListBox();
			this.SuspendLayout();
			// 
			// cbSecurityCheck
			// 
			this.cbSecurityCheck.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.cbSecurityCheck.Location = new System.Drawing.Point(4, 4);
			this.cbSecurityCheck.Name = "cbSecurityCheck";
			this.cbSecurityCheck.Size = new System.Drawing.Size(232, 20);
			this.cbSecurityCheck.TabIndex = 0;
			this.cbSecurityCheck.Text = "Security Check";
			this.cbSecurityCheck.CheckedChanged += new System.EventHandler(this.cbSecurityCheck_CheckedChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(4, 26);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(232, 16);
			this.label1.Text = "Tick the authorized transmitters";
			// 
			// chAddress
			// 
			this.chAddress.Text = "Address";
			this.chAddress.Width = 132;
			// 
			// chSSID
			// 
			this.chSSID.Text = "SSID";
			this.chSSID.Width = 76;
			// 
			// lvMacs
			// 
			this.lvMacs.CheckBoxes = true;
			this.lvMacs.Columns.Add(this.chAddress);
			this.lvMacs.Columns.Add(this.chSSID);
			this.lvMacs.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lvMacs.FullRowSelect = true;
			this.lvMacs.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvMacs.Location = new System.Drawing.Point(4, 42);
			this.lvMacs.Name = "lvMacs";
			this.lvMacs.Size = new System.Drawing.Size(232, 104);
			this.lvMacs.TabIndex = 1;
			this.lvMacs.View = System.Windows.Forms.View.Details;
			this.lvMacs.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvMacs_ItemChecked);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(4, 150);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(232, 16);
			this.label2.Text = "Unauthorized transmitters detected";
			// 
			// lbUnauth
			// 
			this.lbUnauth.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lbUnauth.Location = new System.Drawing.Point(4, 166);
			this.lbUnauth.Name = "lbUnauth";
			this.lbUnauth.Size = new System.Drawing.Size(232, 48);
			this.lbUnauth.TabIndex = 2;
			// 
			// Authorization
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.lbUnauth);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.lvMacs);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.cbSecurityCheck);
			this.Name = "Authorization";
			this.Size = new System.Drawing.Size(240, 218);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Placed at top, left in c, below the tab menu, with background back. The lists are taken
		/// from BAG here, once.
		/// </summary>
		public Authorization(Control c, int top, int left, Color back)
		{
			InitializeComponent();

			this.Parent = c;
			this.Top = top;
			this.Left = left;
			this.BackColor = back;
			this.Enabled = true;
			this.Visible = true;

			Filling = true;

			cbSecurityCheck.Checked = BAG.SecurityCheck;

			// The record thread adds to BAG's lists while this runs; ToArray takes a snapshot
			// without enumerating them.
			List<PacketData> auth = BAG.AuthList;
			foreach (PacketData m in BAG.MacList.ToArray())
			{
				ListViewItem item = new ListViewItem(new string[] { m.strAddress[1], m.strSSID });
				item.Tag = m;
				item.Checked = (auth.Find(delegate(PacketData a) { return a.strAddress[1] == m.strAddress[1]; }) != null);
				lvMacs.Items.Add(item);
			}

			foreach (PacketData u in BAG.UnauthList.ToArray())
			{
				lbUnauth.Items.Add(u.strAddress[1]);
			}

			Filling = false;

			this.Show();
			this.Focus();
		}

		private void cbSecurityCheck_CheckedChanged(object sender, System.EventArgs e)
		{
			BAG.SecurityCheck = cbSecurityCheck.Checked;
		}

		/// <summary>
		/// Ticking adds a copy of the transmitter to BAG.AuthList, unticking removes the copy with
		/// the same address. The record thread walks BAG.AuthList, so a changed copy of the list
		/// replaces it rather than the list being changed in place.
		/// </summary>
		private void lvMacs_ItemChecked(object sender, System.Windows.Forms.ItemCheckedEventArgs e)
		{
			if (Filling)
			{
				return;
			}

			PacketData m = (PacketData)e.Item.Tag;
			List<PacketData> auth = new List<PacketData>(BAG.AuthList);
			auth.RemoveAll(delegate(PacketData a) { return a.strAddress[1] == m.strAddress[1]; });
			if (e.Item.Checked)
			{
				auth.Add(new PacketData(m));
			}
			BAG.AuthList = auth;
		}
	}
}
