/*
 * Shows a small yellow form with a bold list box, set up by the designer code, and two colored
 * buttons that are built in code once the form loads. The constructor runs InitializeComponent,
 * which hooks Security_Load. Security_Load then creates Ok and Cancel side by side below the list,
 * and either button just closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Mivavan
{
	public class Security : System.Windows.Forms.Form
	{
		private ColorButton Ok;
		private ColorButton Cancel;

		private System.ComponentModel.IContainer components;
			
		public Security()
		{
			InitializeComponent();
		}

		private void Security_Load(object sender, System.EventArgs e)
		{
			//Кнопка ОК
			Ok = new ColorButton();
			// Setting Parent puts the button on this form, so no Controls.Add call is needed; Top
			// 240 keeps it below the list box, which ends at 27 + 171 = 198.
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
			Ok.Click += new EventHandler(Ok_Click);
			Ok.Tag = 1;
		
			//Кнопка ОТМЕНА
			Cancel = new ColorButton();
			Cancel.Parent = this;
			// Ok spans 20 to 100, so Left 140 leaves a 40-pixel gap between the buttons.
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
			Cancel.Click += new EventHandler(Cancel_Click);
			Cancel.Tag = 1;
		}
		
		private void Ok_Click(object sender, EventArgs e)
		{
			// Ok and Cancel do the same thing here: each only closes the form.
			this.Close();
		}
		private void Cancel_Click(object sender, EventArgs e)
		{
			this.Close();
		}
	    
		#region код, автоматически созданный конструктором форм Windows

		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.ListBox lbSecurityList;
		
		/// <summary>
		/// Освободить все используемые ресурсы.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Код, автоматически созданный конструктором форм Windows

		/// <summary>
		/// Требуемый метод для поддержки конструктора - не изменяйте 
		/// содержимое этого метода с помощью редактора кода.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.lbSecurityList = new System.Windows.Forms.ListBox();
			this.SuspendLayout();
			// 
			// lbSecurityList
			// 
			this.lbSecurityList.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.lbSecurityList.Location = new System.Drawing.Point(19, 27);
			this.lbSecurityList.Name = "lbSecurityList";
			this.lbSecurityList.Size = new System.Drawing.Size(156, 171);
			this.lbSecurityList.TabIndex = 0;
			// 
			// Security
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(128)));
			this.ClientSize = new System.Drawing.Size(238, 255);
			this.Controls.Add(this.lbSecurityList);
			this.Menu = this.mainMenu1;
			this.Name = "Security";
			this.Text = "Security";
			this.Load += new System.EventHandler(Security_Load);
			this.ResumeLayout(false);

		}

		#endregion

		#endregion
	}
}
