using System;
using System.Drawing;
using System.Windows.Forms;
using fenmevik.Common.OriginalControl;

namespace fenmevik.Common
{
    /// <summary>
    /// Framed combo box on the pattern of TextBoxUserControl. The combo is an ImagedComboBox,
    /// reached as a plain ComboBox (its base item list), so Items.Clear works.
    /// </summary>
    public class DiagReportComboBox1 : UserControl
    {
        public ComboBox comboBox = new ImagedComboBox();

        // true: the combo, and so its drop-down button, takes the full inner height
        public bool bDownButtonLongHeight = false;

        // left and right margin, before DPI scaling
        public int nExtra = 5;

        public DiagReportComboBox1()
        {
            BackColor = Color.White;
            BorderStyle = BorderStyle.FixedSingle;
            Controls.Add(comboBox);
            // Layout also runs when the combo's height changes with its font.
            Layout += (s, e) => SizeRecalculate();
        }

        // コンボボックスのサイズを再計算
        public void SizeRecalculate()
        {
            int margin = Program.GetDpiWidth(nExtra);
            comboBox.Width = ClientSize.Width - margin * 2;
            if (bDownButtonLongHeight)
                comboBox.ItemHeight = ClientSize.Height - 6; // the combo's frame takes 6 px around the item
            comboBox.Location = new Point(margin, (ClientSize.Height - comboBox.Height) / 2);
        }
    }
}
