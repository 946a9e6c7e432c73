/*
 * Provides a full-height vertical list of clickable panels, centred in its parent, with one
 * selected item shown as a black panel with white text. Up and Down move the selection and wrap at
 * the ends; Return raises ItemChosen with the selected index. A mouse click only moves the
 * selection and raises nothing. Every key action and click plays the same embedded sound. The
 * selection lives in SelectedItem, and each move recolours the old and new panels, which makes
 * ItemPaint redraw their text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Mivavan
{
	/// <summary>
	/// Summary description for Menu.
	/// </summary>
	public class Menu : System.Windows.Forms.UserControl
	{
        public delegate void ChoiceEventHandler(object sender, ChoiceEventArgs e);
        /// <summary>
        /// Carries the index of the chosen item to ItemChosen subscribers.
        /// </summary>
        public class ChoiceEventArgs : EventArgs
        {
            private int choice;

            public ChoiceEventArgs(int choice)
            {
                this.choice = choice;
            }

            public int Choice
            {
                get { return choice; }
            }
        }

		private System.ComponentModel.IContainer components;

        int Items;
        Panel[] Item;
        string[] ItemText;

        /// <summary>
        /// Must stay between 0 and Items - 1, because every selection method indexes Item with it.
        /// It starts at 0, which matches the black first panel set in the constructor.
        /// </summary>
        public int SelectedItem;

		/// <summary>
		/// Parent is assigned before Height is read, because the control takes its parent's height.
		/// This means c must not be null.
		/// </summary>
		public Menu(Control c,int items)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.Parent = c;
			this.Enabled = true;
			this.Visible = true;
			this.Left = 0;
			this.Top = 0;
			this.Height = Parent.Height;
			this.Width = 240;

			Items = items;

            Item = new Panel[Items];
            ItemText = new string[Items];

            // Each item is 20 pixels high with a 10-pixel gap after all but the last. For example,
            // 5 items in a parent 307 pixels high give BlockHeight 140 and Offset 153 - 70 = 83.
            int BlockHeight = Items * 30 - 10;
            int Offset = (this.Height / 2) - (BlockHeight / 2);

            for (int i = 0; i < Items; i++)
            {
				Item[i] = new Panel();
				Item[i].Parent = this;
				Item[i].Top = Offset + (i * 30);
				Item[i].Height = 20;
				Item[i].Left = (0);
				Item[i].Width = this.Width;
				Item[i].Visible = true;
				Item[i].Enabled = true;
				Item[i].Tag = i;
				Item[i].Click += new System.EventHandler(ItemClick);
                Item[i].Paint += new System.Windows.Forms.PaintEventHandler(ItemPaint);

                // Panel 0 starts black because SelectedItem defaults to 0.
                if (i != 0)
                    Item[i].BackColor = Color.Beige;
                else
                    Item[i].BackColor = Color.Black;

                ItemText[i] = "Item " + (i + 1).ToString();
            }

        }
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
			this.SuspendLayout();
			// 
			// Menu
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.Beige;
			this.Name = "Menu";
			this.Size = new System.Drawing.Size(240, 307);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Menu_KeyDown);
			this.ResumeLayout(false);

		}
		#endregion

        private void Menu_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
                if (e.KeyCode == System.Windows.Forms.Keys.Up)
                {
                    SelectPreviousItem();
                    Sound.Play("Mivavan.claves.wav");
                }

                if (e.KeyCode == System.Windows.Forms.Keys.Down)
                {
                    SelectNextItem();
                    Sound.Play("Mivavan.claves.wav");
                }

            // Return is the only way to raise ItemChosen.
            if (e.KeyCode == System.Windows.Forms.Keys.Return)
            {
                ChoiceEventArgs ea = new ChoiceEventArgs(SelectedItem);
                OnItemChosen(ea);
                Sound.Play("Mivavan.claves.wav");
            }
            
            return;
        }

        /// <summary>
        /// The panel index stored in Tag at construction tells which item was clicked. A click
        /// selects the item but does not raise ItemChosen.
        /// </summary>
        private void ItemClick(Object sender, EventArgs e)
        {
            Panel p = (Panel)sender;

            Sound.Play("Mivavan.claves.wav");

            SelectItem((int)p.Tag);

            return;
        }

        private void ItemPaint(Object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Panel p;
            p = (Panel)sender;

            FontStyle fs = FontStyle.Bold;
            Font f = new Font(FontFamily.GenericSansSerif, 12, fs);

            Graphics g = e.Graphics;

            int idx;

            SolidBrush b;
            idx = (int)p.Tag;

            // Text is white on the selected panel and black on the others, matching the background
            // colours set by the selection methods.
            if (idx == SelectedItem)
                b = new SolidBrush(Color.White);
            else
                b = new SolidBrush(Color.Black);

            RectangleF r = new RectangleF(0, 0, p.Width, p.Height);
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;

            g.DrawString(ItemText[idx], f, b, r, sf);
            // The font, brush and format are created on every paint and released here.
            f.Dispose();
            b.Dispose();
            sf.Dispose();
        }

        private void SelectItem(int index)
        {
            // Recolour the old panel before SelectedItem changes, or the old panel stays black.
            Item[SelectedItem].BackColor = Color.Beige;
            SelectedItem = index;
            Item[SelectedItem].BackColor = Color.Black;
        }

        private void SelectPreviousItem()
        {
            Item[SelectedItem].BackColor = Color.Beige;
            SelectedItem--;
            // Wraps to the last item: at 0 with 5 items, the selection becomes 4.
            if (SelectedItem < 0)
                SelectedItem = Items - 1;
            Item[SelectedItem].BackColor = Color.Black;
        }

        private void SelectNextItem()
        {
            Item[SelectedItem].BackColor = Color.Beige;
            SelectedItem++;
            // Wraps to the first item: at 4 with 5 items, the selection becomes 0.
            if (SelectedItem > Items - 1)
                SelectedItem = 0;
            Item[SelectedItem].BackColor = Color.Black;
        }

        public event ChoiceEventHandler ItemChosen;

        protected virtual void OnItemChosen(ChoiceEventArgs e)
        {
            // The event is invoked without a null check, so a handler must be attached before
            // Return is pressed.
            ItemChosen(this, e);
        }
	}
}
