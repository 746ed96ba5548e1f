/*
 * Wraps a borderless itextbox in a bordered white box. Whenever the box is resized, the text box
 * is stretched to the width minus a margin on each side and centered vertically.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace fenmevik.Common
{
    public class TextBoxUserControl : UserControl
    {
        private System.ComponentModel.IContainer components;
        public itextbox itextbox;

        public int textBoxMargin = Program.GetDpiWidth(5);

        public TextBoxUserControl()
        {
            // VSが自動作成するコード
            InitializeComponent();
        }

        // テキストボックスのサイズを再計算
        public void SizeRecalculate()
        {
            this.itextbox.Width = this.Width - textBoxMargin*2;
            // The top offset is half the leftover height minus one scaled pixel. With the
            // designer's 45-high box, an 18-high text box and GetDpiHeight(1) returning 1, the top
            // is (45-18-1)/2 = 13.
            this.itextbox.Location = new Point(textBoxMargin, (this.Height - this.itextbox.Height-Program.GetDpiHeight(1))/2);
        }

        // サイズ変更
        private void TextBoxUserControl_SizeChanged(object sender, EventArgs e)
        {
            // テキストボックスをセンタリング
            SizeRecalculate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.itextbox = new itextbox();
            this.SuspendLayout();
            // 
            // itextbox
            // 
            this.itextbox.BorderStyle = BorderStyle.None;
            this.itextbox.Location = new Point(13, 13);
            this.itextbox.Name = "itextbox";
            this.itextbox.Size = new Size(176, 18);
            this.itextbox.TabIndex = 0;
            // 
            // TextBoxUserControl
            // 
            this.AutoSize = false;
            this.BackColor = Color.White;
            this.BorderStyle = BorderStyle.FixedSingle;
            this.Controls.Add(this.itextbox);
            this.Name = "TextBoxUserControl";
            this.Size = new Size(226, 45);
            this.SizeChanged += new EventHandler(this.TextBoxUserControl_SizeChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
