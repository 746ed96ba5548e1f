using System;
using System.Drawing;
using System.Windows.Forms;

namespace fenmevik.Common.OriginalControl
{
    /// <summary>
    /// Frame holding an ImagedComboBox as its direct child, so handlers of the combo reach this
    /// control through the combo's Parent.
    /// </summary>
    public class DiagReportComboBox : UserControl
    {
        public ImagedComboBox imagedComboBox = new ImagedComboBox();

        private int comboMargin = Program.GetDpiWidth(5);

        public DiagReportComboBox()
        {
            Controls.Add(imagedComboBox);
            // Layout also runs when the combo's height changes with its font.
            Layout += (s, e) => SizeRecalculate();
        }

        // コンボボックスのサイズを再計算: 左右に余白を残し、縦は中央
        public void SizeRecalculate()
        {
            imagedComboBox.Size = new Size(Width - comboMargin * 2, imagedComboBox.Height);
            imagedComboBox.Location = new Point(comboMargin, (Height - imagedComboBox.Height) / 2);
        }
    }
}
