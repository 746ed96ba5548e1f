namespace fenmevik
{
    partial class MyTabUserControl
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を、破棄しない場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.myTabPanel1 = new fenmevik.Common.MyTabPanel();
            this.myTabPanel2 = new fenmevik.Common.MyTabPanel();
            this.myTabPanel3 = new fenmevik.Common.MyTabPanel();
            this.myTabPanel4 = new fenmevik.Common.MyTabPanel();
            this.myTabPanel5 = new fenmevik.Common.MyTabPanel();
            this.myTabPanel6 = new fenmevik.Common.MyTabPanel();
            this.myRadioButton1 = new fenmevik.Common.MyRadioButton();
            this.myRadioButton2 = new fenmevik.Common.MyRadioButton();
            this.myRadioButton3 = new fenmevik.Common.MyRadioButton();
            this.myRadioButton4 = new fenmevik.Common.MyRadioButton();
            this.myRadioButton5 = new fenmevik.Common.MyRadioButton();
            this.myRadioButton6 = new fenmevik.Common.MyRadioButton();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            if (!Program.forpc)
            {
                this.tableLayoutPanel1.Controls.Add(this.myRadioButton1, 0, 0);
                this.tableLayoutPanel1.Controls.Add(this.myRadioButton2, 0, 1);
                this.tableLayoutPanel1.Controls.Add(this.myRadioButton3, 0, 2);
                this.tableLayoutPanel1.Controls.Add(this.myRadioButton4, 0, 3);
            }
            else
            {
                this.tableLayoutPanel1.Controls.Add(this.myRadioButton1, 0, 0);
                this.tableLayoutPanel1.Controls.Add(this.myRadioButton2, 0, 1);
                this.tableLayoutPanel1.Controls.Add(this.myRadioButton5, 0, 2);
                this.tableLayoutPanel1.Controls.Add(this.myRadioButton3, 0, 3);
                this.tableLayoutPanel1.Controls.Add(this.myRadioButton4, 0, 4);
                this.tableLayoutPanel1.Controls.Add(this.myRadioButton6, 0, 5);
            }
            this.tableLayoutPanel1.Font = new System.Drawing.Font("MS PGothic", 12F * Program.SCALING_FACTOR, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.tableLayoutPanel1.ForeColor = System.Drawing.Color.White;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(6, 16);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            if (Program.forpc)
            {
                this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
                this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            }

            this.tableLayoutPanel1.Size = new System.Drawing.Size(411, 120);
            this.tableLayoutPanel1.TabIndex = 22;

            //
            // myTabPanel1
            // 
            this.myTabPanel1.BackColor = System.Drawing.Color.White;
            this.myTabPanel1.Location = new System.Drawing.Point(434, 9);
            this.myTabPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.myTabPanel1.Name = "myTabPanel1";
            this.myTabPanel1.Size = new System.Drawing.Size(320, 49);
            this.myTabPanel1.TabIndex = 0;
            //
            // myTabPanel2
            // 
            this.myTabPanel2.Location = new System.Drawing.Point(434, 68);
            this.myTabPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.myTabPanel2.Name = "myTabPanel2";
            this.myTabPanel2.Size = new System.Drawing.Size(320, 63);
            this.myTabPanel2.TabIndex = 0;
            // 
            // myTabPanel3
            // 
            this.myTabPanel3.Location = new System.Drawing.Point(434, 142);
            this.myTabPanel3.Margin = new System.Windows.Forms.Padding(0);
            this.myTabPanel3.Name = "myTabPanel3";
            this.myTabPanel3.Size = new System.Drawing.Size(320, 51);
            this.myTabPanel3.TabIndex = 0;
            // 
            // myTabPanel4
            // 
            this.myTabPanel4.Location = new System.Drawing.Point(434, 142);
            this.myTabPanel4.Margin = new System.Windows.Forms.Padding(0);
            this.myTabPanel4.Name = "myTabPanel4";
            this.myTabPanel4.Size = new System.Drawing.Size(320, 51);
            this.myTabPanel4.TabIndex = 0;

            if (Program.forpc)
            {
                this.myTabPanel5.Location = new System.Drawing.Point(434, 142);
                this.myTabPanel5.Margin = new System.Windows.Forms.Padding(0);
                this.myTabPanel5.Name = "myTabPanel5";
                this.myTabPanel5.Size = new System.Drawing.Size(320, 51);
                this.myTabPanel5.TabIndex = 0;

                this.myTabPanel6.Location = new System.Drawing.Point(434, 142);
                this.myTabPanel6.Margin = new System.Windows.Forms.Padding(0);
                this.myTabPanel6.Name = "myTabPanel6";
                this.myTabPanel6.Size = new System.Drawing.Size(320, 51);
                this.myTabPanel6.TabIndex = 0;
            }
            // 
            // myRadioButton1
            // 
            this.myRadioButton1.Appearance = System.Windows.Forms.Appearance.Button;
            this.myRadioButton1.AutoSize = true;
            this.myRadioButton1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.myRadioButton1.Font = new System.Drawing.Font("MS PGothic", 12F * Program.SCALING_FACTOR, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.myRadioButton1.ForeColor = System.Drawing.Color.White;
            this.myRadioButton1.Location = new System.Drawing.Point(0, 0);
            this.myRadioButton1.Margin = new System.Windows.Forms.Padding(0);
            this.myRadioButton1.Name = "myRadioButton1";
            this.myRadioButton1.Size = new System.Drawing.Size(411, 40);
            this.myRadioButton1.TabIndex = 0;
            this.myRadioButton1.TabStop = true;
            this.myRadioButton1.Text = "会社情報";
            this.myRadioButton1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.myRadioButton1.UseVisualStyleBackColor = true;
            this.myRadioButton1.CheckedChanged += new System.EventHandler(this.radioButtonTab1_CheckedChanged);
            // 
            // myRadioButton2
            // 
            this.myRadioButton2.Appearance = System.Windows.Forms.Appearance.Button;
            this.myRadioButton2.AutoSize = true;
            this.myRadioButton2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.myRadioButton2.Font = new System.Drawing.Font("MS PGothic", 12F * Program.SCALING_FACTOR, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.myRadioButton2.ForeColor = System.Drawing.Color.White;
            this.myRadioButton2.Location = new System.Drawing.Point(0, 40);
            this.myRadioButton2.Margin = new System.Windows.Forms.Padding(0);
            this.myRadioButton2.Name = "myRadioButton2";
            this.myRadioButton2.Size = new System.Drawing.Size(411, 40);
            this.myRadioButton2.TabIndex = 1;
            this.myRadioButton2.TabStop = true;
            this.myRadioButton2.Text = "作業担当者登録";
            this.myRadioButton2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.myRadioButton2.UseVisualStyleBackColor = true;
            this.myRadioButton2.CheckedChanged += new System.EventHandler(this.radioButton2_CheckedChanged);
            // 
            // myRadioButton3
            // 
            this.myRadioButton3.AutoSize = true;
            this.myRadioButton3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.myRadioButton3.Font = new System.Drawing.Font("MS PGothic", 12F * Program.SCALING_FACTOR, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.myRadioButton3.ForeColor = System.Drawing.Color.White;
            this.myRadioButton3.Location = new System.Drawing.Point(0, 80);
            this.myRadioButton3.Margin = new System.Windows.Forms.Padding(0);
            this.myRadioButton3.Name = "myRadioButton3";
            this.myRadioButton3.Size = new System.Drawing.Size(411, 40);
            this.myRadioButton3.TabIndex = 2;
            this.myRadioButton3.TabStop = true;
            this.myRadioButton3.Text = "プリンター選択";
            this.myRadioButton3.UseVisualStyleBackColor = true;
            this.myRadioButton3.CheckedChanged += new System.EventHandler(this.radioButton3_CheckedChanged);
            // 
            // myRadioButton4
            // 
            this.myRadioButton4.AutoSize = true;
            this.myRadioButton4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.myRadioButton4.Font = new System.Drawing.Font("MS PGothic", 12F * Program.SCALING_FACTOR, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.myRadioButton4.ForeColor = System.Drawing.Color.White;
            this.myRadioButton4.Location = new System.Drawing.Point(0, 80);
            this.myRadioButton4.Margin = new System.Windows.Forms.Padding(0);
            this.myRadioButton4.Name = "myRadioButton4";
            this.myRadioButton4.Size = new System.Drawing.Size(411, 40);
            this.myRadioButton4.TabIndex = 3;
            this.myRadioButton4.TabStop = true;

            if(!Program.forpc) { this.myRadioButton4.Text ="診断レポート印刷"; } else { this.myRadioButton4.Text ="診断レポート設定"; }

            this.myRadioButton4.UseVisualStyleBackColor = true;
            this.myRadioButton4.CheckedChanged += new System.EventHandler(this.radioButton4_CheckedChanged);


            //
            // PCのみの設定v2
            //
            if(Program.forpc)
            {
                this.myRadioButton5.AutoSize = true;
                this.myRadioButton5.Dock = System.Windows.Forms.DockStyle.Fill;
                this.myRadioButton5.Font = new System.Drawing.Font("MS PGothic", 12F * Program.SCALING_FACTOR, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
                this.myRadioButton5.ForeColor = System.Drawing.Color.White;
                this.myRadioButton5.Location = new System.Drawing.Point(0, 80);
                this.myRadioButton5.Margin = new System.Windows.Forms.Padding(0);
                this.myRadioButton5.Name = "myRadioButton5";
                this.myRadioButton5.Size = new System.Drawing.Size(411, 40);
                this.myRadioButton5.TabIndex = 4;
                this.myRadioButton5.TabStop = true;
                this.myRadioButton5.Text = "画面サイズ設定";
                this.myRadioButton5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                this.myRadioButton5.UseVisualStyleBackColor = true;
                this.myRadioButton5.CheckedChanged += new System.EventHandler(this.radioButton5_CheckedChanged);

                this.myRadioButton6.AutoSize = true;
                this.myRadioButton6.Dock = System.Windows.Forms.DockStyle.Fill;
                this.myRadioButton6.Font = new System.Drawing.Font("MS PGothic", 12F * Program.SCALING_FACTOR, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
                this.myRadioButton6.ForeColor = System.Drawing.Color.White;
                this.myRadioButton6.Location = new System.Drawing.Point(0, 80);
                this.myRadioButton6.Margin = new System.Windows.Forms.Padding(0);
                this.myRadioButton6.Name = "myRadioButton6";
                this.myRadioButton6.Size = new System.Drawing.Size(411, 40);
                this.myRadioButton6.TabIndex = 5;
                this.myRadioButton6.TabStop = true;
                this.myRadioButton6.Text = "パスワード設定";
                this.myRadioButton6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                this.myRadioButton6.UseVisualStyleBackColor = true;
                this.myRadioButton6.CheckedChanged += new System.EventHandler(this.radioButton6_CheckedChanged);
            }

            // 
            // MyTabUserControl
            // 
            this.AutoSize = false;
            this.Controls.Add(this.myTabPanel1);
            this.Controls.Add(this.myTabPanel2);
            this.Controls.Add(this.myTabPanel3);
            this.Controls.Add(this.myTabPanel4);

            if (Program.forpc) {
                this.Controls.Add(this.myTabPanel5);
                this.Controls.Add(this.myTabPanel6);
            }

            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "MyTabUserControl";
            this.Size = new System.Drawing.Size(837, 235);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        public fenmevik.Common.MyTabPanel myTabPanel1;     //会社情報
        public fenmevik.Common.MyTabPanel myTabPanel2;     //作業者登録
        public fenmevik.Common.MyTabPanel myTabPanel3;     //プリンター設定
        public fenmevik.Common.MyTabPanel myTabPanel4;     //診断レポート
        public fenmevik.Common.MyTabPanel myTabPanel5;     //画面サイズ
        public fenmevik.Common.MyTabPanel myTabPanel6;     //パスワード

        public fenmevik.Common.MyRadioButton myRadioButton1;     //会社情報
        public fenmevik.Common.MyRadioButton myRadioButton2;     //作業者
        public fenmevik.Common.MyRadioButton myRadioButton3;     //プリンター
        public fenmevik.Common.MyRadioButton myRadioButton4;     //診断レポート
        public fenmevik.Common.MyRadioButton myRadioButton5;     //画面サイズ
        public fenmevik.Common.MyRadioButton myRadioButton6;     //パスワード
    }
}
