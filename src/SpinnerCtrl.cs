/*
 * Animates a 32 by 32 spinner. Each timer tick advances index through the four images in ilSpinner
 * and invalidates the control. The Paint handler draws the current image at the origin.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Mivavan
{
	/// <summary>
	/// Summary description for SpinnerCtrl.
	/// </summary>
	public class SpinnerCtrl : System.Windows.Forms.UserControl
	{
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList ilSpinner;
        /// <summary>
        /// Created inside components, so Dispose also disposes this timer.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        private int index = 0;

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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SpinnerCtrl));
            this.ilSpinner = new System.Windows.Forms.ImageList();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // ilSpinner
            // 
            this.ilSpinner.ImageSize = new System.Drawing.Size(32, 32);
            this.ilSpinner.Images.Clear();
            this.ilSpinner.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
            this.ilSpinner.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
            this.ilSpinner.Images.Add(((System.Drawing.Image)(resources.GetObject("resource2"))));
            this.ilSpinner.Images.Add(((System.Drawing.Image)(resources.GetObject("resource3"))));
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // SpinnerCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Gray;
            this.Name = "SpinnerCtrl";
            this.Size = new System.Drawing.Size(32, 32);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.SpinnerCtrl_Paint);
            this.ResumeLayout(false);

        }

		public SpinnerCtrl()
		{
			InitializeComponent();
        }

        private void timer1_Tick(object sender, System.EventArgs e)
        {
            // Wraps after the fourth frame (0, 1, 2, 3, 0), so index always names one of the four
            // images.
            index++;
            if (4 == index)
            {
                index = 0;
            }

            this.Invalidate();
        }

        private void SpinnerCtrl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            using (Image frame = ilSpinner.Images[index])
            {
                e.Graphics.DrawImage(frame, 0, 0);
            }
        }

        /// <summary>
        /// Left empty, so the background is never erased. Each frame is drawn over the full 32 by
        /// 32 area instead.
        /// </summary>
        protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
        {
        }

		

		
	}
}
