/*
 * A TableLayoutPanel that starts transparent, with no cell borders and no margin, and paints a
 * solid border of BorderWidth pixels in BorderColor on all four sides.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace fenmevik.Common
{
    class itablelayoutpanel : TableLayoutPanel
    {
        public static Color COLOR_DEFAULT_BORDER = Color.Black;
        public Color BorderColor = COLOR_DEFAULT_BORDER;
        /// <summary>
        /// Defaults to 5 pixels; a value of 0 or less turns the border off.
        /// </summary>
        public int BorderWidth = 5;

        public itablelayoutpanel()
        {
            this.BackColor = Color.Red;
            this.Size = this.Size;
            this.BackColor = Color.Transparent;
            this.CellBorderStyle = TableLayoutPanelCellBorderStyle.None;
            this.Margin = new Padding(0, 0, 0, 0);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (BorderWidth > 0)
            {
                // The border is drawn within the client rectangle, not outside it.
                ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle,
                    BorderColor, BorderWidth, ButtonBorderStyle.Solid,
                    BorderColor, BorderWidth, ButtonBorderStyle.Solid,
                    BorderColor, BorderWidth, ButtonBorderStyle.Solid,
                    BorderColor, BorderWidth, ButtonBorderStyle.Solid);
            }
        }
    }
}
