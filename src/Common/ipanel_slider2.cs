/*
 * Wraps a standard TrackBar in a one-row, three-column table with a label on each side, and
 * forwards its value changes through SliderValueChanged. The left label shows the number last set
 * through Value, and the right label shows the maximum last set through Maximum. Drags by the user
 * move the track but leave both labels as they are. The middle column is resized on every
 * SizeChanged to take whatever width the two 80-pixel label columns leave.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace fenmevik.Common
{
    class ipanel_slider2 : TableLayoutPanel
    {
        public Label labelMin, labelMax, labelCurrent;
        ipanel panelLine;
        ibutton panelTouch;
        PictureBox icon;
        public int MarginLine = 30;
        [DllImport("Gdi32.dll")]
        private static extern IntPtr CreateRoundRectRgn(
            int nLeftRect, // x-coordinate of upper-left corner
            int nTopRect, // y-coordinate of upper-left corner
            int nRightRect, // x-coordinate of lower-right corner
            int nBottomRect, // y-coordinate of lower-right corner
            int nWidthEllipse, // width of ellipse
            int nHeightEllipse // height of ellipse
         );
        public string Min
        {
            set { labelMin.Text = value; }
        }
        public string Max
        {
            set { labelMax.Text = value; }
        }

        private TrackBar track = null;
        private ColumnStyle col1, col2, col3;

        /// <summary>
        /// Width in pixels of each side column.
        /// </summary>
        private int WIDTH_LABEL = 80;
        public int Minimum
        {
            set { track.Minimum = value; }
        }
        public int Maximum
        {
            set { 
                track.Maximum = value;
                labelMax.Text = value.ToString();
                // A value of 1 or less hides the whole control, for example Maximum 1; a value of
                // 2 or more shows it again.
                if (value <= 1)
                    this.Hide();
                else
                    this.Show();
            }
        }
        public int Value
        {
            set
            {
                // TrackBar throws if the value lies outside its Minimum..Maximum. A change made
                // here also raises SliderValueChanged through track_ValueChanged.
                track.Value = value;
                labelMin.Text = value.ToString();
            }
        }
        public int TextWidth = 60;
        public delegate void SliderValueChangedHandler(int value);
        public event SliderValueChangedHandler SliderValueChanged;

        public ipanel_slider2(int max)
        {
            track = new TrackBar();
            track.Dock = DockStyle.Fill;
            track.Margin = new Padding(0);
            track.Minimum = 0;
            track.Maximum = max;
            // With TickFrequency and LargeChange at 1, every position gets a tick and each page
            // step moves by one.
            track.TickFrequency = 1;
            track.LargeChange = 1;
            track.AutoSize = true;
            track.ValueChanged += track_ValueChanged;

            labelMin = new Label();
            labelMin.Size = new Size(TextWidth, WIDTH_LABEL);
            labelMin.BackColor = Color.FromArgb(50, Color.LightGray);
            labelMin.AutoSize = false;
            labelMin.TextAlign = ContentAlignment.MiddleCenter;
            labelMin.Font = new Font(Properties.Resources.DefaultFont, 13 * Program.SCALING_FACTOR, FontStyle.Bold);
            labelMin.Padding = new Padding(0);
            labelMin.AutoSize = true;
            labelMin.Dock = DockStyle.Fill;
            labelMin.Text = "0";

            labelMax = new Label();
            labelMax.Size = new Size(TextWidth, WIDTH_LABEL);
            labelMax.BackColor = Color.FromArgb(50, Color.LightGray);
            labelMax.AutoSize = false;
            labelMax.TextAlign = ContentAlignment.MiddleCenter;
            labelMax.Font = new Font(Properties.Resources.DefaultFont, 13 * Program.SCALING_FACTOR, FontStyle.Bold);
            labelMax.Padding = new Padding(0);
            labelMax.AutoSize = true;
            labelMax.Dock = DockStyle.Fill;

            this.RowCount = 1;
            this.ColumnCount = 3;

            col1 = new ColumnStyle(SizeType.Absolute, WIDTH_LABEL);
            // The middle width of 100 is a placeholder until the first SizeChanged replaces it.
            col2 = new ColumnStyle(SizeType.Absolute, 100);
            col3 = new ColumnStyle(SizeType.Absolute, WIDTH_LABEL);

            this.ColumnStyles.Add(col1);
            this.ColumnStyles.Add(col2);
            this.ColumnStyles.Add(col3);

            this.Controls.Add(labelMin, 0, 0);
            this.Controls.Add(track, 1, 0);
            this.Controls.Add(labelMax, 2, 0);            
            this.SizeChanged += ipanel_slider2_SizeChanged;
        }

        private void ipanel_slider2_SizeChanged(object sender, EventArgs e)
        {
            // ColumnStyles is indexed by position, so all three styles are removed and re-added;
            // adding only the new middle style would put it after col3. With Width 400 the middle
            // column gets 400 - 160 = 240.
            this.ColumnStyles.Remove(col1);
            this.ColumnStyles.Remove(col2);
            this.ColumnStyles.Remove(col3);

            col2 = new ColumnStyle(SizeType.Absolute, this.Width - WIDTH_LABEL * 2);

            this.ColumnStyles.Add(col1);
            this.ColumnStyles.Add(col2);
            this.ColumnStyles.Add(col3);
        }

        private void track_ValueChanged(object sender, EventArgs e)
        {
            // Fires for programmatic changes as well as drags. Setting Value, or calling
            // SetSliderValue or MoveSlider, notifies subscribers whenever the value actually
            // changes.
            if (SliderValueChanged != null)
                SliderValueChanged(track.Value);
        }


        /// <summary>
        /// Maximum is set before Value so that current fits the new range when it is assigned.
        /// Unlike the Maximum and Value properties, this method does not update the labels.
        /// </summary>
        public void SetSliderValue(int current, int max)
        {
            track.Minimum = 0;
            track.Maximum = max;
            track.Value = current;
        }

        /// <summary>
        /// Values outside 0..Maximum are dropped silently instead of reaching TrackBar, which would
        /// throw.
        /// </summary>
        public void MoveSlider(int slider)
        {
            if (slider < 0 || slider > track.Maximum)
                return;


            track.Value = slider;
        }
    }
}
