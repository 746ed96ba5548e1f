/*
 * Wraps a FlowLayoutPanel that fills the control, so children added to this panel are laid out in
 * flow order inside it. The ControlAdded handler moves each newly added control into the flow
 * panel and, for ibutton children, hooks their capture mouse events to this panel's mouse
 * handlers. AutoScroll is forwarded to the inner panel, and OnPaint draws an optional solid border
 * from the inherited BorderWidth and BorderColor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace fenmevik.Common
{
    public class ipanel_flow : ipanel
    {
        private FlowLayoutPanel panelFlow;

        private Color COLOR_DEFAULT_BACKGROUND = Color.White;
        private Color COLOR_DEFAULT_FOREGROUND = Color.Black;

        private Color COLOR_FLOW_BACKGROUND = Color.Transparent;
        private Color COLOR_FLOW_FOREGROUND = Color.Black;

        public ipanel_flow()
        {
            // The border is off by default; OnPaint draws one only once BorderWidth is set above
            // 0.
            BorderStyle = BorderStyle.None;
            BorderWidth = 0;
            this.BackColor = COLOR_DEFAULT_BACKGROUND;
            this.ForeColor = COLOR_DEFAULT_FOREGROUND;

            panelFlow = new FlowLayoutPanel();
            panelFlow.BorderStyle = BorderStyle.None;

            // A transparent inner panel lets the outer panel's background show through behind the
            // children.
            panelFlow.BackColor = COLOR_FLOW_BACKGROUND;
            panelFlow.ForeColor = COLOR_FLOW_FOREGROUND;

            panelFlow.Dock = DockStyle.Fill;
            panelFlow.MouseMove += new MouseEventHandler(panelFlow_MouseMove);
            panelFlow.MouseDown += new MouseEventHandler(panelFlow_MouseDown);
            panelFlow.MouseUp += new MouseEventHandler(panelFlow_MouseUp);

            // The flow panel is added before ControlAdded is hooked, so it stays a direct child
            // instead of being moved into itself.
            this.Controls.Add(panelFlow);
            this.ControlAdded += new ControlEventHandler(ipanel_flow_ControlAdded);
        }

        /// <summary>
        /// Scrolling is done by the inner flow panel, which holds the children.
        /// </summary>
        public override bool AutoScroll { get => panelFlow.AutoScroll; set => panelFlow.AutoScroll = value; }
        bool mdown = false;
        Point old = new Point();
        private void panelFlow_MouseUp(object sender, MouseEventArgs e)
        {
        }
        int movex = 0;
        int movey = 0;
        private void panelFlow_MouseDown(object sender, MouseEventArgs e)
        {
        }

        private void panelFlow_MouseMove(object sender, MouseEventArgs e)
        {
        }

        private void ipanel_flow_ControlAdded(object sender, ControlEventArgs e)
        {
            if (e.Control is ibutton)
            {
                ibutton ibtn = (ibutton)e.Control;
                ibtn.CaptureMouseDown += new EventHandler(ibtn_CaptureMouseDown);
                ibtn.CaptureMouseMove += new EventHandler(ibtn_CaptureMouseMove);
                ibtn.CaptureMouseUp += new EventHandler(ibtn_CaptureMouseUp);
            }
            // Adding to the flow panel's collection takes the control out of this panel's own
            // Controls, so the flow panel remains the only direct child.
            panelFlow.Controls.Add(e.Control);
        }

        private void ibtn_CaptureMouseDown(object sender, EventArgs e)
        {
            // The cast assumes ibutton passes MouseEventArgs with its capture events.
            panelFlow_MouseDown(sender, (MouseEventArgs)e);
        }

        private void ibtn_CaptureMouseMove(object sender, EventArgs e)
        {
            panelFlow_MouseMove(sender, (MouseEventArgs)e);
        }

        private void ibtn_CaptureMouseUp(object sender, EventArgs e)
        {
            panelFlow_MouseUp(sender, (MouseEventArgs)e);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ipanel_flow
            // 
            this.BackColorChanged += new System.EventHandler(this.ipanel_flow_BackColorChanged);
            this.ResumeLayout(false);

        }

        private void ipanel_flow_BackColorChanged(object sender, EventArgs e)
        {
            foreach (Control c in this.Controls)
            {
                // After reparenting, the flow panel is the direct child, so this recolours it
                // rather than the controls inside it.
                c.BackColor = this.BackColor;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // All four sides are drawn solid with the same colour and width.
            if (BorderWidth > 0)
                ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle, BorderColor, BorderWidth, ButtonBorderStyle.Solid,
                                                                                BorderColor, BorderWidth, ButtonBorderStyle.Solid,
                                                                                BorderColor, BorderWidth, ButtonBorderStyle.Solid,
                                                                                BorderColor, BorderWidth, ButtonBorderStyle.Solid);
        }
    }
}
