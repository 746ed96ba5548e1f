/*
 * Hosts the settings tab control inside a window panel and saves its company, printer and password
 * settings when the panel's close is clicked. InitShow selects the first tab and hides the others.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using fenmevik.Common;
using fenmevik.Properties;

namespace fenmevik
{
    class panel_settings : ipanel_window
    {
        MyTabUserControl myTabUserControl = new MyTabUserControl();
        public panel_settings()
        {
            this.Title = "環境設定";
            this.MainBackColor = Color.White;

            // Saving is tied to ClickClose, so changes made in the tabs are written when the user
            // closes the panel, in the order company, printer, password.
            this.ClickClose += new EventHandler(Panel_settings_ClickClose);


            // 座標を直す
            this.myTabUserControl.Location = Program.GetDpiPoint(new Point(20, 10));
            // The tab control starts at design point (20, 10), and its size is the panel's current
            // Width and Height minus those offsets, taken before conversion by GetDpiSize.
            this.myTabUserControl.Size = Program.GetDpiSize(new Size(this.Width - 20, this.Height - 10));

            this.Controls.Add(this.myTabUserControl);

    
        }

        private void Panel_settings_ClickClose(object sender, EventArgs e)
        {

            this.myTabUserControl.SaveCompanySettings();
            this.myTabUserControl.SavePrinterSettings();

            this.myTabUserControl.SavePasswordSettings();
        }


        private void InitializeComponent()
        {
            this.SuspendLayout();
            //
            // panel_settings
            //
            this.VisibleChanged += new System.EventHandler(this.panel_settings_VisibleChanged);
            this.ResumeLayout(false);

        }


        /// <summary>
        /// Checks radio button 1 and shows panel 1, unchecks and hides 2 to 4, and touches 5 and 6
        /// only when Program.forpc is true.
        /// </summary>
        public void InitShow() {
            this.myTabUserControl.myRadioButton1.Checked = true;
            this.myTabUserControl.myTabPanel1.Visible = true;
            this.myTabUserControl.myRadioButton2.Checked = false;
            this.myTabUserControl.myTabPanel2.Visible = false;
            this.myTabUserControl.myRadioButton3.Checked = false;
            this.myTabUserControl.myTabPanel3.Visible = false;
            this.myTabUserControl.myRadioButton4.Checked = false;
            this.myTabUserControl.myTabPanel4.Visible = false;
            if (Program.forpc)
            {
                this.myTabUserControl.myRadioButton5.Checked = false;
                this.myTabUserControl.myTabPanel5.Visible = false;
                this.myTabUserControl.myRadioButton6.Checked = false;
                this.myTabUserControl.myTabPanel6.Visible = false;
            }

        }


        private void panel_settings_VisibleChanged(object sender, EventArgs e)
        {
        }
    }
}
