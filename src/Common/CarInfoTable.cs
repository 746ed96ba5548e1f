/*
 * A user control that shows nine labelled vehicle fields as InfoTableCell controls in a
 * three-by-three table. InitializeComponent builds the table with columns of 400, 400 and 615
 * pixels and rows of 100, places each cell by column and row, and hooks SizeChanged so the table
 * follows the control's size. The ReadOnly property reads or sets eight of the cells together.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace fenmevik.Common
{
    /// <summary>
    /// 車両情報エリア
    /// </summary>
    /// <remarks>
    /// </remarks>
    public class CarInfoTable : System.Windows.Forms.UserControl
    {
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The grid holds, row 0: plate number, chassis number, first registration; row 1: maker,
        /// car type, expiration; row 2: car name, engine type, running distance.
        /// </summary>
        public System.Windows.Forms.TableLayoutPanel tableLayoutPanelCarInfo;
        public InfoTableCell infoTableCellCarPlateNumber;
        public InfoTableCell infoTableCellChassisNumber;
        public InfoTableCell infoTableCellMakerName;
        public InfoTableCell infoTableCellCarType;
        public InfoTableCell infoTableCellCarName;
        public InfoTableCell infoTableCellEngineType;
        public InfoTableCell infoTableCellRunningDistance;
        public InfoTableCell infoTableCellFirstRegistrationDate;
        public InfoTableCell infoTableCellExpirationDate;

        /// <summary>
        /// True only when all eight listed cells are read-only; the running distance cell is
        /// outside this property and keeps its own ReadOnly.
        /// </summary>
        public bool ReadOnly
        {
            get { return(this.infoTableCellCarPlateNumber.ReadOnly
                         && this.infoTableCellMakerName.ReadOnly
                         && this.infoTableCellCarName.ReadOnly
                         && this.infoTableCellChassisNumber.ReadOnly
                         && this.infoTableCellCarType.ReadOnly
                         && this.infoTableCellEngineType.ReadOnly
                         && this.infoTableCellFirstRegistrationDate.ReadOnly
                         && this.infoTableCellExpirationDate.ReadOnly); }
            // Assigns the same flag to the eight cells the getter checks, so reading the property
            // right after a set returns the value that was set.
            set { this.infoTableCellCarPlateNumber.ReadOnly = value;
                  this.infoTableCellMakerName.ReadOnly = value;
                  this.infoTableCellCarName.ReadOnly = value;
                  this.infoTableCellChassisNumber.ReadOnly = value;
                  this.infoTableCellCarType.ReadOnly = value;
                  this.infoTableCellEngineType.ReadOnly = value;
                  this.infoTableCellFirstRegistrationDate.ReadOnly = value;
                  this.infoTableCellExpirationDate.ReadOnly = value;}
        }

        public CarInfoTable()
        {
            InitializeComponent();
        }

        private void CarInfoTable_SizeChanged(object sender, EventArgs e)
        {
            // Keeps the table two pixels narrower than the control and the same height; a
            // 1451-wide control gives a 1449-wide table.
            this.tableLayoutPanelCarInfo.Size = new Size(this.Size.Width - 2,
                                                         this.Size.Height);
        }

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            // components stays null in the shown initialisation, so this branch runs only if
            // something assigns it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanelCarInfo = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanelCarInfo.SuspendLayout();
            this.SuspendLayout();
            #region 追加情報（車両情報表示エリア外側のテーブル）
            this.tableLayoutPanelCarInfo.BackColor = System.Drawing.Color.White;
            this.tableLayoutPanelCarInfo.ColumnCount = 3;
            this.tableLayoutPanelCarInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 400F));
            this.tableLayoutPanelCarInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 400F));
            this.tableLayoutPanelCarInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 615F));
            this.tableLayoutPanelCarInfo.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelCarInfo.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelCarInfo.Name = "tableLayoutPanelCarInfo";
            this.tableLayoutPanelCarInfo.RowCount = 3;
            this.tableLayoutPanelCarInfo.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanelCarInfo.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanelCarInfo.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanelCarInfo.Size = new System.Drawing.Size(1407, 318);
            this.tableLayoutPanelCarInfo.TabIndex = 0;
            #endregion
            #region 車検満了日セル
            this.infoTableCellExpirationDate = new InfoTableCell();
            this.infoTableCellExpirationDate.BackColor = System.Drawing.Color.White;
            this.infoTableCellExpirationDate.Dock = System.Windows.Forms.DockStyle.Top;
            this.infoTableCellExpirationDate.Font = new System.Drawing.Font("MS PGothic", 12 * Program.SCALING_FACTOR, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.infoTableCellExpirationDate.InfoText = "";
            this.infoTableCellExpirationDate.InfoTitle = "車検満了日";
            this.infoTableCellExpirationDate.Location = new System.Drawing.Point(800, 100);
            this.infoTableCellExpirationDate.Margin = new System.Windows.Forms.Padding(0);
            this.infoTableCellExpirationDate.Name = "infoTableCellExpirationDate";
            this.infoTableCellExpirationDate.ReadOnly = false;
            this.infoTableCellExpirationDate.Size = new System.Drawing.Size(615, 100);
            this.infoTableCellExpirationDate.TabIndex = 6;
            this.tableLayoutPanelCarInfo.Controls.Add(this.infoTableCellExpirationDate, 2, 1);
            #endregion
            #region 車両番号セル
            this.infoTableCellCarPlateNumber = new InfoTableCell();
            this.infoTableCellCarPlateNumber.BackColor = System.Drawing.Color.White;
            this.infoTableCellCarPlateNumber.Dock = System.Windows.Forms.DockStyle.Top;
            this.infoTableCellCarPlateNumber.Font = new System.Drawing.Font("MS PGothic", 12 * Program.SCALING_FACTOR, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.infoTableCellCarPlateNumber.InfoText = "";
            this.infoTableCellCarPlateNumber.InfoTitle = "車両番号";
            this.infoTableCellCarPlateNumber.Location = new System.Drawing.Point(0, 0);
            this.infoTableCellCarPlateNumber.Margin = new System.Windows.Forms.Padding(0);
            this.infoTableCellCarPlateNumber.Name = "infoTableCellCarPlateNumber";
            this.infoTableCellCarPlateNumber.ReadOnly = false;
            this.infoTableCellCarPlateNumber.Size = new System.Drawing.Size(400, 100);
            this.infoTableCellCarPlateNumber.TabIndex = 0;
            this.tableLayoutPanelCarInfo.Controls.Add(this.infoTableCellCarPlateNumber, 0, 0);
            #endregion
            #region 初度登録年月セル
            this.infoTableCellFirstRegistrationDate = new InfoTableCell();
            this.infoTableCellFirstRegistrationDate.BackColor = System.Drawing.Color.White;
            this.infoTableCellFirstRegistrationDate.Dock = System.Windows.Forms.DockStyle.Top;
            this.infoTableCellFirstRegistrationDate.Font = new System.Drawing.Font("MS PGothic", 12 * Program.SCALING_FACTOR, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.infoTableCellFirstRegistrationDate.InfoText = "";
            this.infoTableCellFirstRegistrationDate.InfoTitle = "初度登録年月";
            this.infoTableCellFirstRegistrationDate.Location = new System.Drawing.Point(800, 0);
            this.infoTableCellFirstRegistrationDate.Margin = new System.Windows.Forms.Padding(0);
            this.infoTableCellFirstRegistrationDate.Name = "infoTableCellFirstRegistrationDate";
            this.infoTableCellFirstRegistrationDate.ReadOnly = false;
            this.infoTableCellFirstRegistrationDate.Size = new System.Drawing.Size(615, 100);
            this.infoTableCellFirstRegistrationDate.TabIndex = 3;
            this.tableLayoutPanelCarInfo.Controls.Add(this.infoTableCellFirstRegistrationDate, 2, 0);
            #endregion
            #region 車台番号セル
            this.infoTableCellChassisNumber = new InfoTableCell();
            this.infoTableCellChassisNumber.BackColor = System.Drawing.Color.White;
            this.infoTableCellChassisNumber.Dock = System.Windows.Forms.DockStyle.Top;
            this.infoTableCellChassisNumber.Font = new System.Drawing.Font("MS PGothic", 12 * Program.SCALING_FACTOR, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.infoTableCellChassisNumber.InfoText = "";
            this.infoTableCellChassisNumber.InfoTitle = "車台番号";
            this.infoTableCellChassisNumber.Location = new System.Drawing.Point(400, 0);
            this.infoTableCellChassisNumber.Margin = new System.Windows.Forms.Padding(0);
            this.infoTableCellChassisNumber.Name = "infoTableCellChassisNumber";
            this.infoTableCellChassisNumber.ReadOnly = false;
            this.infoTableCellChassisNumber.Size = new System.Drawing.Size(400, 100);
            this.infoTableCellChassisNumber.TabIndex = 1;
            this.tableLayoutPanelCarInfo.Controls.Add(this.infoTableCellChassisNumber, 1, 0);
            #endregion
            #region メーカー名セル
            this.infoTableCellMakerName = new InfoTableCell();
            this.infoTableCellMakerName.BackColor = System.Drawing.Color.White;
            this.infoTableCellMakerName.Dock = System.Windows.Forms.DockStyle.Top;
            this.infoTableCellMakerName.Font = new System.Drawing.Font("MS PGothic", 12 * Program.SCALING_FACTOR, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.infoTableCellMakerName.InfoText = "";
            this.infoTableCellMakerName.InfoTitle = "メーカー名";
            this.infoTableCellMakerName.Location = new System.Drawing.Point(0, 100);
            this.infoTableCellMakerName.Margin = new System.Windows.Forms.Padding(0);
            this.infoTableCellMakerName.Name = "infoTableCellMakerName";
            this.infoTableCellMakerName.ReadOnly = false;
            this.infoTableCellMakerName.Size = new System.Drawing.Size(400, 100);
            this.infoTableCellMakerName.TabIndex = 3;
            this.tableLayoutPanelCarInfo.Controls.Add(this.infoTableCellMakerName, 0, 1);
            #endregion
            #region 車両型式セル
            this.infoTableCellCarType = new InfoTableCell();
            this.infoTableCellCarType.BackColor = System.Drawing.Color.White;
            this.infoTableCellCarType.Dock = System.Windows.Forms.DockStyle.Top;
            this.infoTableCellCarType.Font = new System.Drawing.Font("MS PGothic", 12 * Program.SCALING_FACTOR, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.infoTableCellCarType.InfoText = "";
            this.infoTableCellCarType.InfoTitle = "車両型式";
            this.infoTableCellCarType.Location = new System.Drawing.Point(400, 100);
            this.infoTableCellCarType.Margin = new System.Windows.Forms.Padding(0);
            this.infoTableCellCarType.Name = "infoTableCellCarType";
            this.infoTableCellCarType.ReadOnly = false;
            this.infoTableCellCarType.Size = new System.Drawing.Size(400, 100);
            this.infoTableCellCarType.TabIndex = 4;
            this.tableLayoutPanelCarInfo.Controls.Add(this.infoTableCellCarType, 1, 1);
            #endregion
            #region 車名セル
            this.infoTableCellCarName = new InfoTableCell();
            this.infoTableCellCarName.BackColor = System.Drawing.Color.White;
            this.infoTableCellCarName.Dock = System.Windows.Forms.DockStyle.Top;
            this.infoTableCellCarName.Font = new System.Drawing.Font("MS PGothic", 12 * Program.SCALING_FACTOR, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.infoTableCellCarName.InfoText = "";
            this.infoTableCellCarName.InfoTitle = "車名";
            this.infoTableCellCarName.Location = new System.Drawing.Point(0, 200);
            this.infoTableCellCarName.Margin = new System.Windows.Forms.Padding(0);
            this.infoTableCellCarName.Name = "infoTableCellCarName";
            this.infoTableCellCarName.ReadOnly = false;
            this.infoTableCellCarName.Size = new System.Drawing.Size(400, 100);
            this.infoTableCellCarName.TabIndex = 6;
            this.tableLayoutPanelCarInfo.Controls.Add(this.infoTableCellCarName, 0, 2);
            #endregion
            #region エンジン型式セル
            this.infoTableCellEngineType = new InfoTableCell();
            this.infoTableCellEngineType.BackColor = System.Drawing.Color.White;
            this.infoTableCellEngineType.Dock = System.Windows.Forms.DockStyle.Top;
            this.infoTableCellEngineType.Font = new System.Drawing.Font("MS PGothic", 12 * Program.SCALING_FACTOR, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.infoTableCellEngineType.InfoText = "";
            this.infoTableCellEngineType.InfoTitle = "エンジン型式";
            this.infoTableCellEngineType.Location = new System.Drawing.Point(400, 200);
            this.infoTableCellEngineType.Margin = new System.Windows.Forms.Padding(0);
            this.infoTableCellEngineType.Name = "infoTableCellEngineType";
            this.infoTableCellEngineType.ReadOnly = false;
            this.infoTableCellEngineType.Size = new System.Drawing.Size(400, 100);
            this.infoTableCellEngineType.TabIndex = 7;
            this.tableLayoutPanelCarInfo.Controls.Add(this.infoTableCellEngineType, 1, 2);
            #endregion
            #region 走行距離セル
            this.infoTableCellRunningDistance = new InfoTableCell();
            this.infoTableCellRunningDistance.BackColor = System.Drawing.Color.White;
            this.infoTableCellRunningDistance.Dock = System.Windows.Forms.DockStyle.Top;
            this.infoTableCellRunningDistance.Font = new System.Drawing.Font("MS PGothic", 12 * Program.SCALING_FACTOR, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.infoTableCellRunningDistance.InfoText = "";
            this.infoTableCellRunningDistance.InfoTitle = "走行距離(Km)";
            this.infoTableCellRunningDistance.Location = new System.Drawing.Point(800, 200);
            this.infoTableCellRunningDistance.Margin = new System.Windows.Forms.Padding(0);
            this.infoTableCellRunningDistance.Name = "infoTableCellRunningDistance";
            this.infoTableCellRunningDistance.ReadOnly = false;
            this.infoTableCellRunningDistance.Size = new System.Drawing.Size(615, 100);
            this.infoTableCellRunningDistance.TabIndex = 8;
            this.tableLayoutPanelCarInfo.Controls.Add(this.infoTableCellRunningDistance, 2, 2);
            #endregion
            #region 車両情報エリア
            this.AutoSize = false;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tableLayoutPanelCarInfo);
            this.Name = "CarInfoTable";
            this.Size = new System.Drawing.Size(1451, 483);
            this.SizeChanged += new EventHandler(this.CarInfoTable_SizeChanged);
            #endregion
            this.tableLayoutPanelCarInfo.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
