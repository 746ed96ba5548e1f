/*
 * Holds graph series data, loads two kinds of semicolon-separated text tables into parallel lists,
 * and provides a Button that paints itself from colors or from background, rollover and pressed
 * images. GText_DTC reads a whole file at once and keeps rows until the first short line.
 * GText_SystemSearch reads UTF-16 name;count lines and adds up the positive counts. ibutton stores
 * its press and hover state in its mouse overrides and invalidates after each change. OnPaint then
 * chooses what to draw from that state, and the Capture events let an owner react before the base
 * Button does.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Collections.Concurrent;
using System.Drawing.Imaging;

namespace fenmevik.Common
{
    /// <summary>
    /// No field has an initializer, so every list stays null until a caller assigns it.
    /// </summary>
    public class G2RItem
    {
        public int index;
        public string strDesc;
        public string strUnit;
        public string strMinValue;
        public string strMaxValue;
        public int gnTypeValue;

        public List<string> gstrData;
        public List<Point> m_GraphData;
        public List<double> gdouData;
        public List<int> gnyPotion;
        public List<ListViewStruct> ListViewSt;
        public List<ListViewStruct> ppDisplayListSt;
        public List<int> listIndex;
        public List<int> gnTableUnCheck;
        public List<string> listStrMin;
        public List<string> listStrMax;

        public double gdouTextMinValue;
        public double gdouTextMaxValue;
        public double gdouGraphMinValue;
        public double gdouGraphMaxValue;
        public int gdouTextMinIndex;
        public int gdouTextMaxIndex;
        public int gdouGraphMinIndex;
        public int gdouGraphMaxIndex;
        public List<int> gstrGraphMinValue;
        public List<int> gstrGraphMaxValue;

        public List<string> gstrGraphMinString;
        public List<string> gstrGraphMaxString;

        public List<int> gnTypeValueV2;
        public List<UInt16> gdwGraphType;
    }

    class GText_DTC
    {
        /// <summary>
        /// listCode, listText and listEtc are parallel: index i in all three is one parsed row, so
        /// this count is the row count.
        /// </summary>
        public int count_error { get { return listCode.Count; } }
        public List<string> listCode = new List<string>();
        public List<string> listText = new List<string>();
        public List<string> listEtc = new List<string>();

        public GText_DTC(string path)
        {
            FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
            FileInfo fileinfo = new FileInfo(path);

            byte[] tablebuf = new byte[(int)fs.Length];
            fs.Read(tablebuf, 0, (int)fs.Length);
            // The UTF-8 text is replaced by a Shift_JIS decode of the same bytes when
            // Program.forpc is true.
            string t = Encoding.UTF8.GetString(tablebuf, 0, (int)fs.Length);
            if (Program.forpc)
                t = Encoding.GetEncoding("Shift_JIS").GetString(tablebuf, 0, (int)fs.Length);

            // Only '\n' splits lines, so with CRLF endings the '\r' stays on the third field:
            // "P01;Text;X\r" stores "X\r" in listEtc.
            string[] ss = t.Split('\n');
            foreach (string sss in ss)
            {
                string[] s2 = sss.Split(';');
                // This is a break, not a continue, so the first line with fewer than three fields
                // ends the parse, including a blank line or the empty piece after a trailing
                // newline; any fields after the third are ignored.
                if (s2.Length < 3)
                    break;
                listCode.Add(s2[0]);
                listText.Add(s2[1]);
                listEtc.Add(s2[2]);
            }
            fs.Dispose();
        }
    }

    class GText_SystemSearch
    {
        public FileInfo fileInfo;
        /// <summary>
        /// Only positive counts are added here, while listCount keeps every parsed value.
        /// </summary>
        public int count_total;
        public List<string> listSystem;
        public List<int> listCount;
        public int count_system { get { return listSystem.Count; } }

        public GText_SystemSearch(string path)
        {
            // The StreamReader decodes as UTF-16 little-endian unless the file starts with a byte
            // order mark, which then decides the encoding.
            using (StreamReader reader = new StreamReader(path, Encoding.Unicode))
            {
                fileInfo = new FileInfo(path);
                listSystem = new List<string>();
                listCount = new List<int>();
                string one_line = reader.ReadLine();
                while (one_line != null)
                {
                    // Each line needs at least two fields, the second an integer; otherwise the
                    // indexing or Int32.Parse throws and construction fails. For "Engine;3" then
                    // "Body;-1", listCount is [3, -1] and count_total is 3.
                    string[] onetemp = one_line.Split(';');
                    listSystem.Add(onetemp[0]);
                    listCount.Add(Int32.Parse(onetemp[1]));
                    if (Int32.Parse(onetemp[1]) > 0) count_total += Int32.Parse(onetemp[1]);
                    one_line = reader.ReadLine();
                }
            }
        }
    }

    public class ibutton : Button
    {
        /// <summary>
        /// The three images are used only on the image paint path, which is chosen by is_image.
        /// </summary>
        public Image RollOverImage;
        public Image PressedImage;

        /// <summary>
        /// is_image is set only by the image constructors, and OnPaint uses it to pick between
        /// color drawing and image drawing.
        /// </summary>
        public bool is_image = false;
        public bool is_pressed = false;
        public bool is_point_in_rect = false;
        public bool is_default = false;

        /// <summary>
        /// These hold the mouse-up point in client coordinates and are set before CaptureMouseUp
        /// fires, so its handlers can read them.
        /// </summary>
        public int ReleaseX = 0;
        public int ReleaseY = 0;

        public event EventHandler CaptureMouseDown;
        public event EventHandler CaptureMouseMove;
        public event EventHandler CaptureMouseUp;


        /// <summary>
        /// Returns a new bitmap filled with one solid color; the caller owns it and must dispose
        /// it.
        /// </summary>
        public Bitmap ImageFromColor(Color clr, Size sz)
        {
            Bitmap img = new Bitmap(sz.Width, sz.Height);
            Graphics gm = Graphics.FromImage(img);
            gm.FillRectangle(new SolidBrush(clr), 0, 0, img.Width, img.Height);
            gm.Dispose();
            return img;
        }

        public ibutton(System.Drawing.Size size, System.Drawing.Color colorBack, System.Drawing.Color colorRoll, System.Drawing.Color colorPress)
        {
            initializeFromColor(size);
            this.BackColor = colorBack;
            this.FlatAppearance.MouseOverBackColor = colorRoll;
            this.FlatAppearance.MouseDownBackColor = colorPress;
        }
        /// <summary>
        /// The rollover color is the same as the back color, so hovering shows no change.
        /// </summary>
        public ibutton(System.Drawing.Size size, System.Drawing.Color colorBack, System.Drawing.Color colorPress)
        {
            initializeFromColor(size);
            this.BackColor = colorBack;
            this.FlatAppearance.MouseOverBackColor = colorBack;
            this.FlatAppearance.MouseDownBackColor = colorPress;
        }

        /// <summary>
        /// The colors are set before initializeFromColor, which is harmless because that method
        /// does not touch colors.
        /// </summary>
        public ibutton(System.Drawing.Size size, System.Drawing.Color color)
        {
            this.BackColor = color;
            this.FlatAppearance.MouseOverBackColor = color;
            this.initializeFromColor(size);
        }
        public ibutton(System.Drawing.Size size,
                System.Drawing.Image imageBack,
                System.Drawing.Image imageRoll,
                System.Drawing.Image imagePress)
        {
            this.initializeFromImage(size);
            this.BackgroundImage = imageBack;
            this.RollOverImage = imageRoll;
            this.PressedImage = imagePress;
        }
        public ibutton(System.Drawing.Size size,
                System.Drawing.Image imageBack,
                System.Drawing.Image imagePress)
        {
            this.initializeFromImage(size);
            this.BackgroundImage = imageBack;
            this.RollOverImage = imageBack;
            this.PressedImage = imagePress;
        }

        /// <summary>
        /// The Stretch layout is set here, but the image paint path already scales every image to
        /// the full client area.
        /// </summary>
        public ibutton(System.Drawing.Size size, System.Drawing.Image image)
        {
            this.initializeFromImage(size);
            this.BackgroundImage = image;
            this.RollOverImage = image;
            this.PressedImage = image;
            this.BackgroundImageLayout = ImageLayout.Stretch;
        }
        void initialize()
        {
            this.TabStop = false;
        }
        /// <summary>
        /// The color path draws Text centered, so "C" appears on color buttons. The image path
        /// never draws text, so "I" is never shown.
        /// </summary>
        void initializeFromColor(System.Drawing.Size size)
        {
            this.initialize();
            this.Size = size;
            this.Text = "C";
            this.TextAlign = ContentAlignment.MiddleCenter;
            this.Click += new EventHandler(ibutton_Click);
        }
        /// <summary>
        /// Unlike initializeFromColor, this does not call initialize, so image buttons keep the
        /// default TabStop.
        /// </summary>
        void initializeFromImage(System.Drawing.Size size)
        {
            this.is_image = true;
            this.Size = size;
            this.Text = "I";
            this.Click += new EventHandler(ibutton_Click);
        }
        protected override void OnMouseMove(MouseEventArgs mevent)
        {
            if (CaptureMouseMove != null) CaptureMouseMove(this, mevent);
            base.OnMouseMove(mevent);
        }
        /// <summary>
        /// is_pressed is set before Invalidate so the repaint shows the pressed state.
        /// CaptureMouseDown is raised before the base call, so owners see the press before standard
        /// Button handling.
        /// </summary>
        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            this.is_pressed = true;
            this.Invalidate();
            if (this.CaptureMouseDown != null) this.CaptureMouseDown(this, e);
            base.OnMouseDown(e);
        }
        protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            this.is_pressed = false;
            this.Invalidate();
            ReleaseX = e.X;
            ReleaseY = e.Y;
            if (this.CaptureMouseUp != null) this.CaptureMouseUp(this, e);
            base.OnMouseUp(e);
        }
        /// <summary>
        /// Hover state drives the rollover image; the leave override clears it the same way.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            this.is_point_in_rect = true;
            this.Invalidate();
            base.OnMouseEnter(e);
        }
        protected override void OnMouseLeave(EventArgs e)
        {
            this.is_point_in_rect = false;
            this.Invalidate();
            base.OnMouseLeave(e);
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            // On the color path the standard button is painted first. Then the interior is filled
            // inset 3 px on each side, so a 100x40 button fills (3,3,94,34) and the base border
            // stays visible, and finally Text is centered over the whole client area.
            if (this.is_image == false)
            {

                base.OnPaint(e);
                Graphics gm = e.Graphics;
                Rectangle rect_backColor = new Rectangle(this.ClientRectangle.X + 3, this.ClientRectangle.Y + 3,
                                                                    this.ClientRectangle.Width - 6, this.ClientRectangle.Height - 6);
                gm.FillRectangle(new SolidBrush(this.BackColor), rect_backColor);

                StringFormat stringFormat = new StringFormat();
                stringFormat.Alignment = StringAlignment.Center;
                stringFormat.LineAlignment = StringAlignment.Center;
                gm.DrawString(this.Text, this.Font, new SolidBrush(this.ForeColor), this.ClientRectangle, stringFormat);
            }
            else
            {
                // Only one image is drawn, with priority pressed, then hover, then background. The
                // fallback needs BackgroundImage to be set.
                base.OnPaintBackground(e);
                if (this.is_pressed && this.PressedImage != null)
                {
                    // The source is the whole image and the destination the whole control, so
                    // images stretch to the control size without keeping their aspect ratio.
                    e.Graphics.DrawImage(this.PressedImage, new Rectangle(0, 0, this.Width, this.Height), new Rectangle(0, 0, this.PressedImage.Width, this.PressedImage.Height), GraphicsUnit.Pixel);
                }
                else if (this.is_point_in_rect == true && this.RollOverImage != null)
                {
                    e.Graphics.DrawImage(this.RollOverImage, new Rectangle(0, 0, this.Width, this.Height), new Rectangle(0, 0, this.RollOverImage.Width, this.RollOverImage.Height), GraphicsUnit.Pixel);
                }
                else
                {
                    e.Graphics.DrawImage(this.BackgroundImage, new Rectangle(0, 0, this.Width, this.Height), new Rectangle(0, 0, this.BackgroundImage.Width, this.BackgroundImage.Height), GraphicsUnit.Pixel);
                }
            }
        }

        #region Component Designer generated code
        
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // ibutton
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ibutton_Paint);
            this.ResumeLayout(false);

        }
        #endregion

        private void ibutton_Click(Object sender, EventArgs e)
        {
        }

        private void ibutton_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
        }
    }
}
