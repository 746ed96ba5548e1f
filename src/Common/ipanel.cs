/*
 * Extends Panel with its own border drawing and a faked translucency. After SetParent, it
 * snapshots the given control into a bitmap tinted with its own BackColor at half alpha, draws
 * that snapshot when AlphaBlend is set, and retakes it each time it becomes visible. Mouse down,
 * move, up and leave drive a drag tracker that reports vertical movement through DetectScroll and
 * its on/off state through DetectScrollEnableStateChanged. A second class just groups a column
 * type, name and width.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows;
using System.Windows.Forms;

namespace fenmevik.Common
{
	public class ipanel : Panel
	{
		public static Color COLOR_DEFAULT_BORDER = Color.Black;

		public BorderType BorderType;
		public Color BorderColor = COLOR_DEFAULT_BORDER;
		public int BorderWidth = 5;

		public bool AlphaBlend = false;
		private Control frm;
		private Bitmap bmpParent;

		public bool bScreenCheckEnabled;
		public Point ptForCheckScroll;

		//タップ捲りの移動可能時間間隔の判定用
		private long tick;

		public delegate void DetectScrollEnableStateChangedHandler(ipanel panel, bool state);
		public DetectScrollEnableStateChangedHandler DetectScrollEnableStateChanged;

		public delegate void DetectScrollHandler(ipanel panel, int x, int y);
		public DetectScrollHandler DetectScroll;

		protected void initialize()
		{
			this.BorderStyle = BorderStyle.None;
		}

		public ipanel()
		{
			initialize();
		}

		public ipanel(int width, int height)
		{
			initialize();

			this.Size = new Size(width, height);
		}

		public ipanel(int x, int y, int width, int height)
		{
			initialize();

			this.Location = new Point(x, y);
			this.Size = new Size(width, height);
		}

		private void ipanel_VisibleChanged(object sender, EventArgs e)
		{
			Panel thisPanel = (Panel)sender;
			if(thisPanel.Visible && this.AlphaBlend)
			{
				this.RegenerateBackgroundImage();
			}
		}

		/// <summary>
		/// RegenerateBackgroundImage reads frm, so this call is what gives AlphaBlend painting a
		/// snapshot; until then OnPaint falls back to a plain BackColor fill.
		/// </summary>
		public void SetParent(Control frm)
		{
			this.frm = frm;
			this.RegenerateBackgroundImage();
			this.VisibleChanged += ipanel_VisibleChanged;
		}

		protected void RegenerateBackgroundImage()
		{
			if(bmpParent != null)
			{
				bmpParent.Dispose();
			}
			// The new snapshot matches the parent's full size; alpha 128 lays BackColor at roughly
			// half opacity over it, e.g. a white panel over a dark form shows as mid-grey.
			bmpParent = new Bitmap(frm.Width, frm.Height);
			frm.DrawToBitmap(bmpParent, new Rectangle(0, 0, bmpParent.Width, bmpParent.Height));
			Graphics bg = Graphics.FromImage(bmpParent);
			SolidBrush brush = new SolidBrush(Color.FromArgb(128, this.BackColor));
			bg.FillRectangle(brush, 0, 0, frm.Width, frm.Height);
			bg.Dispose();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if(AlphaBlend)
			{
				if(bmpParent != null)
				{
					e.Graphics.DrawImage(bmpParent, 0, 0);
				}
				else
				{
					SolidBrush brush = new SolidBrush(this.BackColor);
					e.Graphics.FillRectangle(brush, this.ClientRectangle);
				}
			}
			if(BorderWidth > 0)
			{
				// BorderUp draws only the top edge, BorderWidth thick; every other value draws all
				// four edges.
				if(BorderType == BorderType.BorderUp)
				{
					ControlPaint.DrawBorder(e.Graphics, ClientRectangle
							, BorderColor, 0, ButtonBorderStyle.Solid
							, BorderColor, BorderWidth, ButtonBorderStyle.Solid
							, BorderColor, 0, ButtonBorderStyle.Solid
							, BorderColor, 0, ButtonBorderStyle.Solid);
				}
				else
				{
					ControlPaint.DrawBorder(e.Graphics, ClientRectangle
							, BorderColor, BorderWidth, ButtonBorderStyle.Solid
							, BorderColor, BorderWidth, ButtonBorderStyle.Solid
							, BorderColor, BorderWidth, ButtonBorderStyle.Solid
							, BorderColor, BorderWidth, ButtonBorderStyle.Solid);
				}
			}
		}

		//タップ捲りチェック
		protected override void OnMouseUp(MouseEventArgs e)
		{
			this.bScreenCheckEnabled = false;

			if(DetectScrollEnableStateChanged != null)
			{
				DetectScrollEnableStateChanged(this, this.bScreenCheckEnabled);
			}

			base.OnMouseUp(e);
		}
		protected override void OnMouseLeave(EventArgs e)
		{
			this.bScreenCheckEnabled = false;

			if(DetectScrollEnableStateChanged != null)
			{
				DetectScrollEnableStateChanged(this, this.bScreenCheckEnabled);
			}

			base.OnMouseLeave(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if(this.bScreenCheckEnabled)
			{
				// Deltas are measured from the last move, not from the press, because the point
				// advances after each event; e.g. pressing at y=100 and moving to 112, then 130,
				// reports 12, then 18.
				int x = e.X - this.ptForCheckScroll.X;
				int y = e.Y - this.ptForCheckScroll.Y;

				// Purely horizontal movement, where y is 0, isn't reported, though the stored
				// point still advances.
				if(DetectScroll != null & y != 0)
				{
					DetectScroll(this, x, y);
				}

				this.ptForCheckScroll = e.Location;
			}
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			this.bScreenCheckEnabled = true;
			if(DetectScrollEnableStateChanged != null)
			{
				DetectScrollEnableStateChanged(this, this.bScreenCheckEnabled);
			}
			this.ptForCheckScroll = e.Location;

			base.OnMouseDown(e);
		}
	}

	public class ipanel_datalist_column_header
	{
		public ipanel_datalist_column_type type;
		public string name;
		public int width;
		public ipanel_datalist_column_header(ipanel_datalist_column_type type, string name, int width)
		{
			this.type = type;
			this.name = name;
			this.width = width;
		}
	}
}
