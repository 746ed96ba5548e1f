/*
 * Dims its parent with a full-size, black, alpha-blended overlay that hosts one control in front
 * of it. initialize sizes the panel to the parent, attaches it with SetParent and resets the
 * hosted control. The constructor that takes a panel adds that panel after initialize has run, and
 * the View setter swaps the hosted control by removing the old one before adding the new one.
 */
using System.Drawing;
using System.Windows.Forms;

namespace fenmevik.Common
{
    /**
     * 一番手前に表示されるパネルのベースとなるパネルクラス
     */
    class ipanel_popup : ipanel
    {
        protected Control ctrlPopUp;

        public Control View
        {
            set
            {
                // Layout is suspended so that removing the old control and adding the new one
                // cause a single layout pass.
                this.SuspendLayout();
                if (ctrlPopUp != null)
                {
                    this.Controls.Remove(ctrlPopUp);
                }

                ctrlPopUp = value;
                this.Controls.Add(value);

                this.ResumeLayout();
            }
        }

        public void initialize(Control ctrlParent)
        {
            BorderWidth = 0;
            this.BackColor = Color.Black;
            AlphaBlend = true;
            this.Size = new Size(ctrlParent.Width, ctrlParent.Height);
            SetParent(ctrlParent);

            // The hosted control is reset here, so the two-argument constructor must assign its
            // panel after calling initialize.
            ctrlPopUp = null;
        }

        public ipanel_popup(Control ctrlParent)
        {
            initialize(ctrlParent);
        }

        public ipanel_popup(Control ctrlParent, Control panelToDisplay)
        {
            initialize(ctrlParent);
            ctrlPopUp = panelToDisplay;
            ctrlPopUp.SizeChanged += new System.EventHandler(ctrlPopUp_SizeChanged);
            this.Controls.Add(ctrlPopUp); // this add control
        }

        private void ctrlPopUp_SizeChanged(object sender, System.EventArgs e)
        {
        }

        public void Repositioning()
        {
            Invalidate();
        }

        public void SetPopUpPanel(ipanel panel)
        {

        }
    }
}
