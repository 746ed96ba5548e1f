/*
 * Draws a radio button as a flat, tab-like block. When checked it has a dark blue fill, an 8-pixel
 * frame and larger white text. When unchecked it has a gray fill, a thin light border and smaller
 * gray text. OnPaint replaces the standard glyph entirely, and each click also plays a click
 * sound.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace fenmevik.Common
{
    public class MyRadioButton : RadioButton
    {
        /// <summary>
        /// Point sizes are multiplied by Program.SCALING_FACTOR so the text scales with the
        /// display; the checked state uses 12 and the unchecked state 11.
        /// </summary>
        Font mActiveFont = new Font(fenmevik.Properties.Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Bold);
        Font mInactiveFont = new Font(fenmevik.Properties.Resources.DefaultFont, 11 * Program.SCALING_FACTOR, FontStyle.Bold);
        Color mActiveBackColor = Color.FromArgb(0, 70, 150);
        Color mInactiveBackColor = Color.FromArgb(150, 150, 150);
        Color mActiveBorderColor = Color.FromArgb(0, 70, 150);
        Color mInactiveBorderColor = Color.LightGray;
        Color mActiveForeColor = Color.White;
        Color mInactiveForeColor = Color.FromArgb(100, 100, 100);

        public MyRadioButton()
        {
            // Subscribed here so the sound plays on every click, including a click on a button
            // that is already checked.
            this.Click += new EventHandler(MyRadioButton_Click);
        }        

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ResumeLayout(false);

        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            if(Checked){
                // The rectangle is inset by 4 on each side and drawn with an 8-wide pen. For a
                // 100x40 client the rectangle is (4,4,92,32), and the pen, centered on its edges,
                // covers the outer 8 pixels, so the frame sits flush with the control's edge.
                Rectangle rect = new Rectangle(this.ClientRectangle.Left + 4, this.ClientRectangle.Top + 4, this.ClientRectangle.Right - 8, this.ClientRectangle.Bottom - 8);                
                pevent.Graphics.FillRectangle(new SolidBrush(mActiveBackColor), this.ClientRectangle);
                pevent.Graphics.DrawRectangle(new Pen(mActiveBorderColor,8),rect);

                StringFormat style = new StringFormat();
                style.Alignment = StringAlignment.Center;
                style.LineAlignment = StringAlignment.Center;
                pevent.Graphics.DrawString(this.Text, mActiveFont,new SolidBrush(mActiveForeColor), this.ClientRectangle,style);
            }
            else{
                pevent.Graphics.FillRectangle(new SolidBrush(mInactiveBackColor), this.ClientRectangle);
                Rectangle rect = new Rectangle(this.ClientRectangle.Left, this.ClientRectangle.Top, this.ClientRectangle.Right, this.ClientRectangle.Bottom);                
                pevent.Graphics.DrawRectangle(new Pen(mInactiveBorderColor, 1), rect);                
				
                StringFormat style = new StringFormat();
                style.Alignment = StringAlignment.Center;
                style.LineAlignment = StringAlignment.Center;
                pevent.Graphics.DrawString(this.Text, mInactiveFont,new SolidBrush(mInactiveForeColor), this.ClientRectangle,style);                
            }
        }

        // クリック音
        private void MyRadioButton_Click(object sender, EventArgs e)
        {
            Program.PlaySound(Data.MapPath(Data.PathApplication() + "\\Sounds\\BUTTON_CLICK.wav"));
        }
    }
}
