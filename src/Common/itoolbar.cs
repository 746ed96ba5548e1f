/*
 * A flow panel that builds toolbar buttons on request, either colour or image buttons with or
 * without a hover state, adds each one to itself and keeps it in a list. All buttons share one
 * click handler. That handler copies the button's release position into ReleaseX and ReleaseY and
 * then raises ClikToolbarButton, so handlers can read from the toolbar where the press ended.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace fenmevik.Common
{
    class itoolbar : ipanel_flow
    {
        private List<Button> listBtn = null;
        /// <summary>
        /// Applied as the margin of each button when it is created; if it is never set, it is all
        /// zeros.
        /// </summary>
        public Padding defaultPadding;
        public ipanel_flow_items_align items_align;
        public int ReleaseX = 0;
        public int ReleaseY = 0;

        public event EventHandler ClikToolbarButton;


        public Padding ButtonPadding
        {
            get
            {
                // With no buttons yet, the getter falls back to the toolbar's own margin.
                if (this.listBtn.Count > 0)
                {
                    return this.listBtn[0].Margin;
                }
                return this.Margin;
            }
            set
            {
                // Only buttons already added are changed; buttons added later still get
                // defaultPadding. Every list entry is an ibutton, because only the Add methods
                // fill the list.
                foreach (ibutton btn in listBtn)
                {
                    btn.Margin = value;
                }
            }
        }


        public itoolbar()
        {
            this.listBtn = new List<Button>();

            items_align = ipanel_flow_items_align.Left;
        }

        public ibutton AddColorButton(Size size, String title, Font fontTitle, Color colorTitle, Color colorNormal, Color colorPress)
        {
            ibutton btn = new ibutton(size, colorNormal, colorPress);

            btn.Text = title;
            btn.Font = fontTitle;
            btn.ForeColor = colorTitle;

            btn.Margin = defaultPadding;
            
            btn.Click += button_Click;
            this.Controls.Add(btn);

            listBtn.Add(btn);
            return btn;
        }

        public ibutton AddColorButton(Size size, String title, Font fontTitle, Color colorTitle, Color colorNormal, Color colorHover, Color colorPress)
        {
            ibutton btn = new ibutton(size, colorNormal, colorHover, colorPress);

            btn.Text = title;
            btn.Font = fontTitle;
            btn.ForeColor = colorTitle;

            btn.Margin = defaultPadding;

            btn.Click += button_Click;
            this.Controls.Add(btn);

            listBtn.Add(btn);
            return btn;
        }

        public ibutton AddImageButton(Size size, String title, Image colorNormal, Image colorPress)
        {
            ibutton btn = new ibutton(size, colorNormal, colorPress);

            btn.Text = title;

            btn.Margin = defaultPadding;

            btn.Click += button_Click;
            this.Controls.Add(btn);

            listBtn.Add(btn);
            return btn;
        }

        public ibutton AddImageButton(Size size, String title, Image colorNormal, Image colorHover, Image colorPress)
        {
            ibutton btn = new ibutton(size, colorNormal, colorHover, colorPress);

            btn.Text = title;

            btn.Margin = defaultPadding;

            btn.Click += button_Click;
            this.Controls.Add(btn);

            listBtn.Add(btn);
            return btn;
        }


        private void button_Click(object sender, EventArgs e)
        {

            ibutton btn = (ibutton)sender;
            // Copied before the event is raised, so a handler that reads ReleaseX and ReleaseY
            // sees this click's values.
            this.ReleaseX = btn.ReleaseX;
            this.ReleaseY = btn.ReleaseY;

            // Any exception from a handler is swallowed, including the one raised when nothing is
            // subscribed and the event is null.
            try
            {
                ClikToolbarButton(sender, e);
            }
            catch (Exception) { }
        }
    }
}
