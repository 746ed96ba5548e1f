/*
 * A panel that paints a thick frame around its background once a tab button is linked, in the same
 * blue that MyRadioButton uses when checked.
 */
using System.Windows.Forms;
using System.Drawing;

namespace fenmevik.Common
{
    public class MyTabPanel : Panel
    {
        public MyRadioButton myTabButton;
        public Color mBorderColor = Color.FromArgb(0, 70, 150);

        public MyTabPanel()
        {
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // With no linked button nothing is painted here, because the base background painting
            // is never called.
            if (myTabButton != null)
            {
                Rectangle rect = new Rectangle(this.ClientRectangle.Left + 4, this.ClientRectangle.Top + 4, this.ClientRectangle.Right - 8, this.ClientRectangle.Bottom - 8);
                e.Graphics.FillRectangle(new SolidBrush(this.BackColor), this.ClientRectangle);
                e.Graphics.DrawRectangle(new Pen(mBorderColor, 8), rect);
            }
        }
    }
}
