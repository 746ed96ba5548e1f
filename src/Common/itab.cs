/*
 * Builds a tab control from an itabmenu: a top row of image buttons, one per menu entry, sits
 * above a content area that stacks one white panel per entry, all docked to fill the same space.
 * Clicking a button, or calling SelectTab, switches that button to its selected images, hides the
 * previously shown panel, shows the chosen one and raises TabChanged. Buttons and panels are
 * created only in the constructor, so the menu must already hold all its images. OldSelected
 * records which tab to turn off at the next switch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace fenmevik.Common
{
    class itab : itablelayoutpanel
    {
        private ipanel_flow panelButton = new ipanel_flow();
        private ipanel panelContent = new ipanel();
        private itabmenu menu;
        private List<ibutton> listButton = new List<ibutton>();
        private List<ipanel> listPanel = new List<ipanel>();

        public int Selected;
        public int OldSelected = -1;
        public int NewSelected = -1;
        /// <summary>
        /// Callers fill the tabs through this list; index i is the panel that tab i shows.
        /// </summary>
        public List<ipanel> ContentPanel { get { return listPanel; } }
        


        public event EventHandler TabChanged;

        public itab(itabmenu menu)
        {
            this.menu = menu;

            this.BackColor = Color.Transparent;
            this.panelButton = new ipanel_flow();
            this.panelContent = new ipanel();
            this.panelButton.BackColor = Color.Transparent;
            this.panelContent.BackColor = Color.White;
            this.panelButton.Margin = new Padding(0);
            this.panelContent.Margin = new Padding(0);

            this.panelButton.BorderWidth = 0;
            this.panelContent.BorderWidth = 0;

            this.panelButton.Dock = DockStyle.Fill;
            this.panelContent.Dock = DockStyle.Fill;



            this.BorderWidth = 0;
            this.BackColor = Color.Transparent;
            this.BorderColor = Color.Transparent;
            this.Location = new Point(0, 0);

            this.RowCount = 2;
            this.ColumnCount = 1;

            this.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, Program.GetDpiWidth(100)));
            // The button row is fixed at the menu's button height as given, and the content row,
            // the only percentage row, takes the rest.
            this.RowStyles.Add(new RowStyle(SizeType.Absolute, menu.sizeButton.Height));
            this.RowStyles.Add(new RowStyle(SizeType.Percent, Program.GetDpiHeight(100)));
            this.Controls.Add(panelButton, 0, 0);
            this.Controls.Add(panelContent, 0, 1);

            this.SizeChanged += new EventHandler(itab_SizeChanged);

            for (int i = 0; i < menu.Count; i++)
            {
                ibutton button = new ibutton(menu.sizeButton, menu.Unselected[i], menu.Selected[i]);
                listButton.Add(button);
                panelButton.Controls.Add(button);
                button.Click += button_Click;

                ipanel panel = new ipanel();
                panel.BorderType = BorderType.BorderUp;
                panel.BorderColor = Color.FromArgb(0, 89, 139);
                panel.BorderWidth = Program.GetDpiWidth(2);
                panel.Dock = DockStyle.Fill;
                panel.BackColor = Color.White;
                panelContent.Controls.Add(panel);
                // Every panel starts hidden and only the first is shown; the SelectTab(0) call
                // below then marks the first button as selected.
                panel.Hide();
                listPanel.Add(panel);
                if (i == 0)
                {
                    panel.Show();
                }
            }

            // With an empty menu this call returns at once, because 0 is not below a count of 0,
            // and TabChanged is not raised.
            SelectTab(0);
        }

        /// <summary>
        /// タブをクリックしたら切り替える
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Click(object sender, EventArgs e)
        {
            // Only this control's own buttons are subscribed to this handler, so the index is
            // always found and matches the menu entry.
            int index = listButton.IndexOf((ibutton)sender);
            this.SelectTab(index);
        }

        /// <summary>
        /// タブを切り替える
        /// </summary>
        /// <param name="index"></param>
        public void SelectTab(int index)
        {
            // An index outside the menu is ignored, and TabChanged is not raised.
            if (index < 0 || index >= menu.Count)
            {
                return;
            }

            this.NewSelected = index;
            // Example: with tab 0 showing, SelectTab(2) resets button 0 to its unselected images,
            // hides panel 0, sets button 2 to its selected images and shows panel 2. Selecting the
            // current tab again hides and reshows the same panel and still raises TabChanged.
            if (OldSelected != -1)
            {
                listButton[OldSelected].BackgroundImage = menu.Unselected[OldSelected];
                listButton[OldSelected].RollOverImage = menu.Unselected[OldSelected];
                listButton[OldSelected].PressedImage = menu.Selected[OldSelected];
                listPanel[OldSelected].Hide();
            }
            this.OldSelected = this.NewSelected;

            listButton[NewSelected].BackgroundImage = menu.Selected[NewSelected];
            listButton[NewSelected].RollOverImage = menu.Selected[NewSelected];
            // The pressed image is the other state's image, so a button shows the opposite look
            // while it is held down.
            listButton[NewSelected].PressedImage = menu.Unselected[NewSelected];
            listPanel[NewSelected].Show();
            this.Selected = NewSelected;

            if (TabChanged != null)
            {
                TabChanged(this, new EventArgs());
            }
        }

        private void itab_SizeChanged(object sender, EventArgs e)
        {
        }

    }
}
