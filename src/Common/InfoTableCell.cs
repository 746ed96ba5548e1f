/*
 * Shows a titled value cell: a bold label on a blue band above a borderless, centred text box,
 * stacked in a one-column, two-row table panel. ForeColor, InfoTitle, InfoText and ReadOnly read
 * and write the label or text box directly. When resized, the panel is inset from the edges, and
 * OnPaint fills the cell white and draws a 4-pixel frame in the same blue as the label.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace fenmevik.Common
{
	public class InfoTableCell : UserControl
	{
		private System.ComponentModel.IContainer components;

		public TableLayoutPanel tableLayoutPanel;
		public itextbox textBox;
		public Label label;

		public new Color ForeColor
        {
			get
            {
				return textBox.ForeColor;
            }
			set
            {
				textBox.ForeColor = value;
            }
        }

		public String InfoTitle
		{
			get
			{
				return label.Text;
			}
			set
            {
				label.Text = value;
            }
		}

		public String InfoText
        {
			get
            {
				return textBox.Text;
            }
			set
            {
				textBox.Text = value;
            }
        }
		public Boolean ReadOnly
		{
			get
            {
				return textBox.ReadOnly;
            }
			set
            {
				textBox.ReadOnly = value;
            }

		}
		public InfoTableCell()
		{
			InitializeComponent();
			this.tableLayoutPanel.Size = this.Size;
		}

		private void InfoTableCell_SizeChanged(object sender, EventArgs e)
		{
			// Leaves 4 pixels on the left and right and 2 at the bottom so the painted frame stays
			// visible; e.g. a 502 x 121 cell gets a 494 x 119 panel at (4, 0).
			this.tableLayoutPanel.Size = new Size(this.Size.Width - 8, this.Size.Height - 2);
			this.tableLayoutPanel.Location = new Point(4, 0);
		}

		protected override void OnPaint(PaintEventArgs pevent)
		{
			//コントロールの内側の領域を決定する
			Rectangle r = new Rectangle(
				//X座標をボーダーの太さ分右にずらす
				this.ClientRectangle.Left + 2,
				//Y座標をボーダーの太さ分下にずらす
				this.ClientRectangle.Top + 2,
				//幅をボーダーの太さの2倍分小さくする
				this.ClientRectangle.Right - 4,
				//高さをボーダーの太さの2倍分小さくする
				this.ClientRectangle.Bottom - 4);

			// コントロールの内側を白く塗る
			pevent.Graphics.FillRectangle(new SolidBrush(Color.White), this.ClientRectangle);

			//コントロールの内側の線を描く
			pevent.Graphics.DrawRectangle(new Pen(Color.FromArgb(168, 197, 219), 4), r);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.textBox = new fenmevik.Common.itextbox();
			this.label = new System.Windows.Forms.Label();
			this.tableLayoutPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanel
			// 
			this.tableLayoutPanel.ColumnCount = 1;
			this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel.Controls.Add(this.textBox, 0, 1);
			this.tableLayoutPanel.Controls.Add(this.label, 0, 0);
			this.tableLayoutPanel.Location = new System.Drawing.Point(0, -1);
			this.tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanel.Name = "tableLayoutPanel";
			this.tableLayoutPanel.RowCount = 2;
			this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 44.31818F));
			this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 55.68182F));
			this.tableLayoutPanel.Size = new System.Drawing.Size(466, 101);
			this.tableLayoutPanel.TabIndex = 0;
			// 
			// textBox
			// 
			this.textBox.BackColor = System.Drawing.Color.White;
			this.textBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBox.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.textBox.Font = new System.Drawing.Font("MS PGothic", 10 * Program.SCALING_FACTOR, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.textBox.Location = new System.Drawing.Point(10, 66);
			this.textBox.Margin = new System.Windows.Forms.Padding(10, 15, 10, 15);
			if(Program.mTabletType == Program.TABLET_TYPE_HP_PRO_10_EE)
            {
				this.textBox.Margin = new System.Windows.Forms.Padding(10, 10, 10, 15);

			}
			this.textBox.Name = "textBox";
			this.textBox.Size = new System.Drawing.Size(446, 20);
			this.textBox.TabIndex = 0;
			this.textBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// label
			// 
			this.label.AutoSize = true;
			this.label.BackColor = System.Drawing.Color.FromArgb(168, 197, 219);
			this.label.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label.Font = new System.Drawing.Font("MS PGothic", 12 * Program.SCALING_FACTOR, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label.Location = new System.Drawing.Point(0, 0);
			this.label.Margin = new System.Windows.Forms.Padding(0);
			this.label.Name = "label";
			this.label.Size = new System.Drawing.Size(466, 44);
			this.label.TabIndex = 1;
			this.label.Text = "infoTitle";
			this.label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// InfoTableCell
			// 
			this.AutoSize = false;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.tableLayoutPanel);
			this.Font = new System.Drawing.Font("MS PGothic", 12 * Program.SCALING_FACTOR, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "InfoTableCell";
			this.Size = new System.Drawing.Size(502, 121);
			this.SizeChanged += new System.EventHandler(this.InfoTableCell_SizeChanged);
			this.tableLayoutPanel.ResumeLayout(false);
			this.tableLayoutPanel.PerformLayout();
			this.ResumeLayout(false);

		}
	}
}
