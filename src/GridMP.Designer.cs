namespace Mivavan
{
	partial class GridMP
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GridMP));
			this.imageList1 = new System.Windows.Forms.ImageList();
			this.SuspendLayout();
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(150, 97);
			this.imageList1.Images.Clear();
			this.imageList1.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
			// 
			// GridMP
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.Black;
			this.Name = "GridMP";
			this.Size = new System.Drawing.Size(205, 125);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Grid_MouseDown);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Grid_MouseMove);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.Grid_Paint);
			this.ResumeLayout(false);

		}

		private System.Windows.Forms.ImageList imageList1;
	}
}
