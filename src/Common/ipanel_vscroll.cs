/*
 * Provides a touch-drag vertical scroller. panelContent is the visible viewport, and Content
 * inside it moves up and down by changing its Y between -(Content.Height - panelContent.Height)
 * and 0. Controls added to this panel after construction are moved into Content, and any that are
 * ipanels get their drag events hooked like Content's own. DetectScrollEnableStateChanged starts
 * or ends a drag, and DetectScroll moves Content by the change in screen mouse Y. A fast release
 * hands over to a timer that keeps moving Content and slows it to a stop.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace fenmevik.Common
{
    class ipanel_vscroll : ipanel
    {
        public ipanel Content, panelHeader, panelContent, panelScroll, panelScrollButton;
        /// <summary>
        /// The header and viewport start 0 pixels high, which leaves a scroll range of -700..0 for
        /// the default 700-high Content.
        /// </summary>
        private Size SIZE_DEFAULT_HEADER = new Size(500, 0);
        private Size SIZE_DEFAULT_CONENT_PANEL = new Size(500, 0);
        private Size SIZE_DEFAULT_CONTENT = new Size(500, 700);

        public int WIDTH_SCROLL = 20;
        /// <summary>
        /// Screen position of the mouse at the last drag step. Deltas are measured against it, so
        /// it is reset whenever a drag starts or ends.
        /// </summary>
        private Point ptOldMouse;
        private bool scrollEnabled;

        /// <summary>
        /// Moves this whole control within its parent, not Content; a Y of 120 places it at -120.
        /// </summary>
        public Point ScrollPosition { set {
                this.Location = new Point(this.Location.X, -1 * value.Y);
            } }

        /// <summary>
        /// During a drag, the last step in pixels; during a fling, the per-tick step, counting
        /// toward 0.
        /// </summary>
        private int oldmove;
        private Timer timerForceMove;
        /// <summary>
        /// ForceMoveGravity is the step a release must exceed to start a fling, and ForceMoveSpeed
        /// is the starting fling step in pixels per tick. ForceMoveSteping sets how many ticks pass
        /// between one-pixel slowdowns.
        /// </summary>
        private static int ForceMoveGravity = 10, ForceMoveSpeed = 12, ForceMoveSteping = 4;
        /// <summary>
        /// Counts ticks between slowdowns in ForceMove; it is not reset when a new fling starts.
        /// </summary>
        private int TempCount;

        public ipanel_vscroll()
        {
            this.BorderWidth = 2;
            this.BorderColor = Color.DeepPink;

            this.panelHeader = new ipanel();
            this.panelHeader.BorderWidth = 0;
            this.panelHeader.Size = this.SIZE_DEFAULT_HEADER;
            this.panelHeader.Location = new Point(0, 0);

            this.panelContent = new ipanel();
            this.panelContent.BorderWidth = 0;
            this.panelContent.Size = this.SIZE_DEFAULT_CONENT_PANEL;
            this.panelContent.BackColor = Color.Transparent;
            
            this.Content = new ipanel();
            this.Content.BorderWidth = 0;
            this.Content.BackColor = Color.White;
            this.Content.Size = this.SIZE_DEFAULT_CONTENT;
            this.Content.Location = new Point(0, 0);
            this.Content.DetectScroll += panel_DetectScroll;
            this.Content.DetectScrollEnableStateChanged += panel_DetectScrollEnableStateChanged;
            

            this.panelScroll = new ipanel();
            this.panelScroll.BorderWidth = 0;
            this.panelScroll.BackColor = Color.LightGray;
            // The scroll strip sits just right of the viewport and takes its height, which is 0 at
            // this point.
            this.panelScroll.Location = new Point(this.panelContent.Width, 0);
            this.panelScroll.Size = new Size(this.WIDTH_SCROLL, this.panelContent.Height);

            this.panelScrollButton = new ipanel();
            this.panelScrollButton.BorderWidth = 0;
            this.panelScrollButton.BackColor = Color.Gray;
            // The thumb is inset by 2 pixels on each side, making it 16 pixels square with
            // WIDTH_SCROLL 20.
            this.panelScrollButton.Location = new Point(2, 2);
            this.panelScrollButton.Size = new Size(this.WIDTH_SCROLL - 4, this.WIDTH_SCROLL - 4);

            this.panelScroll.Controls.Add(this.panelScrollButton);
            this.panelContent.Controls.Add(this.Content);

            this.Controls.Add(this.panelHeader);
            this.Controls.Add(this.panelContent);
            this.Controls.Add(this.panelScroll);

            // Subscribed after the header, viewport and strip were added, so those three stay
            // direct children; only later additions are moved into Content.
            this.ControlAdded += vscroll_ControlAdded;
            this.Disposed += ipanel_vscroll_Disposed;
        }

        /// <summary>
        /// The fling timer exists only after the first fling, hence the null check.
        /// </summary>
        private void ipanel_vscroll_Disposed(object sender, EventArgs e)
        {
            if(timerForceMove != null)
            {
                timerForceMove.Stop();
                timerForceMove.Dispose();
            }
        }

        private void vscroll_ControlAdded(object sender, ControlEventArgs e)
        {
            // Adding the control to Content takes it out of this panel's Controls, since a control
            // has one parent.
            this.Content.Controls.Add(e.Control);
            if (e.Control is ipanel)
            {
                ((ipanel)e.Control).DetectScroll += panel_DetectScroll;
                ((ipanel)e.Control).DetectScrollEnableStateChanged += panel_DetectScrollEnableStateChanged;
            }
        }
        public void panel_DetectScrollEnableStateChanged(ipanel panel, bool enabled)
        {
            this.scrollEnabled = enabled;
            this.ptOldMouse = Control.MousePosition;
            // A new drag clears the last step. On release, a step beyond ±ForceMoveGravity becomes
            // a fixed ±ForceMoveSpeed fling, so -15 becomes -12, while 8 starts no fling. The
            // timer is created once and is not restarted while it is already running.
            if (scrollEnabled)
            {
                oldmove = 0;
            }
            else
            {
                if (oldmove > ForceMoveGravity || oldmove < -1 * ForceMoveGravity)
                {
                    if (oldmove < 0)
                        oldmove = -1 * ForceMoveSpeed;
                    else if (oldmove > 0)
                        oldmove = ForceMoveSpeed;

                    if (timerForceMove == null)
                    {
                        timerForceMove = new Timer();
                        timerForceMove.Tick += ForceMove;
                    }
                    if(timerForceMove.Enabled)
                        return;
                    timerForceMove.Interval = 10;
                    timerForceMove.Enabled = true;
                    timerForceMove.Start();
                }
            }
        }

        /// <summary>
        /// Any drag step cancels a running fling. x and y are not read; the movement comes from the
        /// global mouse position.
        /// </summary>
        public void panel_DetectScroll(ipanel panel, int x, int y)
        {
            if (timerForceMove != null)
                timerForceMove.Stop();

            int delta_x = Control.MousePosition.X - this.ptOldMouse.X;
            int delta_y = Control.MousePosition.Y - this.ptOldMouse.Y;

            if (delta_y != 0 && scrollEnabled)
            {
                // Content shorter than the viewport is pinned to the top. Otherwise the new Y is
                // clamped: with heights 700 and 500 the range is -200..0, so from -150 a step of
                // -80 stops at -200, and a step of +30 lands on -120.
                if (this.Content.Height < this.panelContent.Height)
                {
                    this.Content.Location = new Point(0, 0);
                    this.oldmove = 0;
                }
                else if (this.Content.Location.Y + delta_y < -1 * (this.Content.Height - this.panelContent.Height))
                {
                    Point ptMove = new Point(this.Content.Location.X, -1 * (this.Content.Height - this.panelContent.Height));
                    this.Content.Location = ptMove;
                    this.oldmove = 0;

                }
                else if (this.Content.Location.Y + delta_y > 0)
                {
                    Point ptMove = new Point(this.Content.Location.X, 0);
                    this.Content.Location = ptMove;
                    this.oldmove = 0;

                }
                else
                {
                    Point ptMove = new Point(this.Content.Location.X, this.Content.Location.Y + delta_y);
                    this.Content.Location = ptMove;
                    // Only an unclamped step is kept for a fling; hitting either end sets it to
                    // zero.
                    this.oldmove = delta_y;
                }
            }

            this.ptOldMouse = Control.MousePosition;
        }

        private void ForceMove(Object sender, EventArgs e)
        {
            try
            {
                // BeginInvoke only queues the work, so this catch sees errors from queuing, not
                // from the body that runs later.
                this.BeginInvoke((MethodInvoker)(() =>
                {
                    TempCount++;
                    // Every fifth tick the step moves one pixel toward 0, and once it is 0 the
                    // timer stops. A starting step of 12 therefore runs about five ticks at each
                    // size from 12 down to 1.
                    if (TempCount > ForceMoveSteping)
                    {
                        TempCount = 0;
                        if (oldmove < 0)
                            oldmove++;
                        else if (oldmove > 0)
                            oldmove--;
                        else
                        {
                            timerForceMove.Stop();
                            return;
                        }
                    }

                    // Reaching either end snaps Content to it and ends the fling; Update repaints
                    // immediately.
                    if (this.Content.Location.Y + oldmove < -1 * (this.Content.Height - this.panelContent.Height))
                    {
                        Point ptMove = new Point(this.Content.Location.X, -1 * (this.Content.Height - this.panelContent.Height));
                        this.Content.Location = ptMove;
                        timerForceMove.Stop();
                        this.Update();
                    }
                    else if (this.Content.Location.Y + oldmove > 0)
                    {
                        Point ptMove = new Point(this.Content.Location.X, 0);
                        this.Content.Location = ptMove;
                        timerForceMove.Stop();
                        this.Update();
                    }
                    else
                    {
                        Point ptMove = new Point(this.Content.Location.X, this.Content.Location.Y + oldmove);
                        this.Content.Location = ptMove;
                        this.Update();
                    }
                }));
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Negative Y is ignored. The end test uses this control's Height, while the clamp uses
        /// panelContent's. With Content 700, Height 520 and viewport 500, Y 300 gives 820 &gt; 700
        /// and snaps to -200, while Y 100 moves Content to -100.
        /// </summary>
        public void ScrollToPoint(Point pt)
        {
            if (pt.Y >= 0)
            {
                if (pt.Y + this.Height > this.Content.Height)
                {
                    pt = new Point(this.Content.Location.X, -1 * (this.Content.Height - this.panelContent.Height));
                    this.Content.Location = pt;
                }
                else
                {
                    pt = new Point(this.Content.Location.X, -1 * pt.Y);
                    this.Content.Location = pt;
                }
            }
        }

        public void ScrollToTop()
        {
            Point ptMove = new Point(this.Content.Location.X, 0);
            this.Content.Location = ptMove;
        }
        /// <summary>
        /// When Content is shorter than the viewport the result is positive: 400 in 500 gives Y
        /// 100, pushing Content down.
        /// </summary>
        public void ScrollToBottom()
        {
            Point ptMove = new Point(this.Content.Location.X, -1 * (this.Content.Height - this.panelContent.Height));
            this.Content.Location = ptMove;
        }

        public void ScrollToTop_Animation()
        {
           
        }
        public void ScrollToBottom_Animation()
        {
            
        }
        
    }
}
