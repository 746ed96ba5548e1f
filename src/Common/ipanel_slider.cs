/*
 * Draws a horizontal slider with a text label at each end, a thin gray track between them and a
 * round knob, and maps the knob position to an integer from 0 to MaxValue. A press on the knob or
 * on the panel arms dragging through bStartMove. Each move turns the pointer X into a value, and
 * CheckValueChanged clamps it and raises SliderValueChanged when it differs from OldValue.
 * MoveSlider then places the knob, and releasing or leaving ends the drag. Layout is redone on
 * every resize, which also returns the knob to the zero end until MoveSlider runs again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace fenmevik.Common
{
    class ipanel_slider : ipanel
    {
        public Label labelMin, labelMax, labelCurrent;
        ipanel panelLine;
        ibutton panelTouch;
        PictureBox icon;
        /// <summary>
        /// Knob diameter and the gap kept between each end label and the track. The knob's size is
        /// fixed from it at construction, while the value maths reads it on every call.
        /// </summary>
        public int MarginLine = 30;
        /// <summary>
        /// Win32 GDI call that builds a rounded-rectangle region; it clips the knob to a circle and
        /// the panel to rounded corners.
        /// </summary>
        [DllImport("Gdi32.dll")]
        private static extern IntPtr CreateRoundRectRgn(
            int nLeftRect, // x-coordinate of upper-left corner
            int nTopRect, // y-coordinate of upper-left corner
            int nRightRect, // x-coordinate of lower-right corner
            int nBottomRect, // y-coordinate of lower-right corner
            int nWidthEllipse, // width of ellipse
            int nHeightEllipse // height of ellipse
         );
        /// <summary>
        /// Min and Max only set the end label texts; neither changes MaxValue or moves the knob.
        /// </summary>
        public string Min
        {
            set { labelMin.Text = value; }
        }
        public string Max
        {
            set { labelMax.Text = value; }
        }
        /// <summary>
        /// Width of each end label. The track length is Width minus two of these and two MarginLine
        /// gaps, so changing it alters the value mapping.
        /// </summary>
        public int TextWidth = 60;
        public delegate void SliderValueChangedHandler(int value);
        public event SliderValueChangedHandler SliderValueChanged;

        /// <summary>
        /// Value is the current position; OldValue is the last value reported through
        /// SliderValueChanged and is used to suppress repeat events.
        /// </summary>
        int Value, OldValue;
        public int SliderValue
        {
            get { return Value; }
            // Moves the knob without clamping, without raising SliderValueChanged and without
            // touching OldValue. MoveSlider ignores a value outside 0..MaxValue, so such a value
            // is stored but the knob stays where it is.
            set
            {
                Value = value;
                MoveSlider(Value);
            }
        }

        /// <summary>
        /// Upper end of the range; the lower end is 0 in every mapping below.
        /// </summary>
        public int MaxValue;

        /// <summary>
        /// Builds the labels, track and knob with placeholder sizes. Their positions come only from
        /// the SizeChanged handler, so nothing lines up until the panel is first resized.
        /// </summary>
        public ipanel_slider(int max)
        {
            this.BorderWidth = 0;
            this.BackColor = Color.LightGray;
            this.MaxValue = max;

            labelMin = new Label();
            labelMin.Size = new Size(TextWidth, 20);
            labelMin.BackColor = Color.LightGray;
            labelMin.AutoSize = false;
            labelMin.TextAlign = ContentAlignment.MiddleCenter;
            labelMin.Font = new Font(Properties.Resources.DefaultFont, 10 * Program.SCALING_FACTOR, FontStyle.Bold);

            labelMax = new Label();
            labelMax.Size = new Size(TextWidth, 20);
            labelMax.BackColor = Color.LightGray;
            labelMax.AutoSize = false;
            labelMax.TextAlign = ContentAlignment.MiddleCenter;
            labelMax.Font = new Font(Properties.Resources.DefaultFont, 10 * Program.SCALING_FACTOR, FontStyle.Bold);

            panelLine = new ipanel();
            panelLine.Size = new Size(TextWidth, 2);
            panelLine.BackColor = Color.Gray;
            panelLine.BorderWidth = 0;
            panelTouch = new ibutton(new Size(MarginLine, MarginLine), Color.Gray);
            panelTouch.Text = "";
            panelTouch.BackColor = Color.Gray;
            panelTouch.Size = new Size(MarginLine, MarginLine);
            panelTouch.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            // With ellipse sizes larger than the 30-pixel square, the region comes out round.
            panelTouch.Region = Region.FromHrgn(CreateRoundRectRgn(0, 0, MarginLine, MarginLine, 90, 90));

            this.Controls.Add(labelMin);
            this.Controls.Add(labelMax);
            this.Controls.Add(panelLine);
            this.Controls.Add(panelTouch);

            labelMin.Text = "-";
            labelMax.Text = "-";

            this.SizeChanged += ipanel_slider_SizeChanged;
            panelLine.MouseDown += panelLine_MouseDown;
            panelTouch.MouseDown += panelTouch_MouseDown;
            panelTouch.MouseMove += panelTouch_MouseMove;
            panelTouch.MouseUp += panelTouch_MouseUp;
            this.panelTouch.MouseLeave += panelTouch_MouseLeave;

            this.EnabledChanged += ipanel_slider_EnabledChanged;
        }

        private void ipanel_slider_EnabledChanged(object sender, EventArgs e)
        {
            // Disabling blanks both end labels. Re-enabling leaves the dashes in place until Min,
            // Max or SetSliderValue sets new text.
            if (!this.Enabled)
            {
                this.labelMin.Text = "-";
                this.labelMax.Text = "-";
            }
        }

        /// <summary>
        /// The x value is relative to the knob, so the knob's own X is added to get a
        /// panel-relative position. The track that MoveSlider places the knob's centre on then maps
        /// onto 0..MaxValue. For example, with Width 400, TextWidth 60 and MarginLine 30 the track
        /// is 220 from X 90; a knob at X 185 with e.X 15 gives 110/220 = 0.5, which is 50 when
        /// MaxValue is 100. Results can fall below 0 or above MaxValue until CheckValueChanged
        /// clamps them.
        /// </summary>
        private int calcuPosFromButton(int x)
        {
            int result = 0;
            float h1 = (this.Width - TextWidth * 2 - MarginLine * 2);
            float h2 = x + panelTouch.Location.X - TextWidth - MarginLine;

            float p = h2 / h1;

            result = (int)(MaxValue * p);
            return result;
        }
        /// <summary>
        /// Same mapping as calcuPosFromButton, but for an X already relative to this panel. With
        /// Width 400 the track is 220 wide from X 90, so e.X 200 gives 110/220 = 0.5, which is 50
        /// of 100. The int cast truncates toward zero, so -0.4 becomes 0 and 50.9 becomes 50.
        /// </summary>
        private int calcuPosFromPosition(int x)
        {
            int result = 0;
            float h1 = (this.Width - TextWidth * 2 - MarginLine * 2);
            float h2 = x - TextWidth - MarginLine;

            float p = h2 / h1;

            result = (int)(MaxValue * p);
            return result;
        }


        /// <summary>
        /// True while a drag is in progress. A press on the knob, the track line or the panel sets
        /// it; a release or leave clears it.
        /// </summary>
        bool bStartMove = false;
        void panelTouch_MouseLeave(object sender, EventArgs e)
        {
            bStartMove = false;
        }

        private void panelTouch_MouseUp(object sender, MouseEventArgs e)
        {
            bStartMove = false;
        }
        /// <summary>
        /// While dragging, e.X arrives relative to the knob, hence calcuPosFromButton. Clamping and
        /// the event come before the knob moves, so MoveSlider receives a value inside 0..MaxValue.
        /// </summary>
        void panelTouch_MouseMove(object sender, MouseEventArgs e)
        {
            if (bStartMove)
            {
                this.Value = calcuPosFromButton(e.X);
                CheckValueChanged();
                MoveSlider(this.Value);
            }
        }

        void panelTouch_MouseDown(object sender, MouseEventArgs e)
        {
            // A press already recomputes the value from where it landed inside the knob. With the
            // knob at X 185 (value 50), a press at e.X 0 gives (185 - 90)/220 = 0.43, which is 43.
            this.Value = calcuPosFromButton(e.X);
            bStartMove = true;
            CheckValueChanged();
            MoveSlider(this.Value);
        }

        /// <summary>
        /// base is not called in these four overrides, so the panel's own MouseUp, MouseLeave,
        /// MouseMove and MouseDown events are not raised to outside subscribers.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            bStartMove = false;
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            bStartMove = false;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (bStartMove)
            {
                this.Value = calcuPosFromPosition(e.X);
                CheckValueChanged();
                MoveSlider(this.Value);
            }
        }

        /// <summary>
        /// A press on the panel background jumps the value straight to the pointer and starts a
        /// drag from there.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            bStartMove = true;

            this.Value = calcuPosFromPosition(e.X);
            CheckValueChanged();
            MoveSlider(this.Value);
        }

        /// <summary>
        /// Clamps Value into 0..MaxValue, then raises SliderValueChanged only when the clamped
        /// value differs from the last reported one. For example, with MaxValue 100 a raw 120
        /// becomes 100, and a second move that also clamps to 100 raises nothing.
        /// </summary>
        private void CheckValueChanged()
        {
            if (Value < 0)
            {
                Value = 0;
            }
            else if (Value >= MaxValue)
            {
                Value = MaxValue;
            }
            if(OldValue != Value)
            {
                OldValue = Value;
                if (SliderValueChanged != null)
                    SliderValueChanged(Value);
            }
        }

        /// <summary>
        /// Only arms dragging; the value does not change until a later move reaches the knob or
        /// panel handlers.
        /// </summary>
        void panelLine_MouseDown(object sender, MouseEventArgs e)
        {
            bStartMove = true;
        }

        /// <summary>
        /// min is only shown as text, and the range still runs from 0 to max. The knob is not
        /// repositioned for the new range.
        /// </summary>
        public void SetSliderValue(int min, int max)
        {
            labelMin.Text = min.ToString();
            labelMax.Text = max.ToString();
            MaxValue = max;
        }

        /// <summary>
        /// Sets the knob's left edge to TextWidth + track * slider / MaxValue + MarginLine / 2,
        /// which puts its centre on the matching track point. With the 400-wide example, slider 50
        /// of 100 gives 60 + 110 + 15 = 185. Out-of-range values leave the knob where it is.
        /// </summary>
        public void MoveSlider(int slider)
        {
            if (slider < 0 || slider > MaxValue)
                return;

            float h1 = (this.Width - TextWidth * 2 - MarginLine * 2);
            float g1 = (float)slider / (float)MaxValue;
            float d1 = TextWidth + (h1 * g1);
            int d2 = (int)d1;

            panelTouch.Location = new Point(d2 + MarginLine / 2, panelTouch.Location.Y);
        }

        void ipanel_slider_SizeChanged(object sender, EventArgs e)
        {
            // The region is built for one size, so it is remade on each resize; corners use an
            // 8-pixel ellipse.
            this.Region = Region.FromHrgn(CreateRoundRectRgn(0, 0, this.Width, this.Height, 8, 8));

            labelMin.Location = new Point(this.BorderWidth, this.BorderWidth);
            labelMin.Size = new Size(TextWidth, this.Height - this.BorderWidth * 2);
            labelMax.Location = new Point(this.Width - TextWidth - this.BorderWidth, this.BorderWidth);
            labelMax.Size = new Size(TextWidth, this.Height - this.BorderWidth * 2);


            // The track starts at TextWidth + MarginLine (BorderWidth is 0), the same origin the
            // value maths uses, so drawn and computed positions agree.
            panelLine.Size = new Size(this.Width - TextWidth * 2 - MarginLine * 2, 2);
            panelLine.Location = new Point(this.BorderWidth + TextWidth + MarginLine, this.Height / 2 - this.BorderWidth);

            // Centres the knob vertically at the value-0 spot, the same X that MoveSlider(0)
            // gives.
            this.panelTouch.Location = new Point(panelLine.Location.X - MarginLine / 2, this.Height / 2 - panelTouch.Height / 2);

        }
    }
}
