/*
 * Combo box that paints each item as an image followed by its text. The constructor makes the list
 * owner-drawn and selection-only. It then hands the base item list and the height callback to the
 * collection behind the hiding Items property. OnDrawItem reads items back from the base list as
 * ComboBoxItem.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace fenmevik.Common.OriginalControl
{
    /// <summary>
    /// Owner-drawn drop-down list that draws each ComboBoxItem's image, then its text.
    /// Items go through ComboCollection, which writes into the base item list.
    /// </summary>
    public class ImagedComboBox : ComboBox
    {
        public new ComboCollection<ComboBoxItem> Items { get; private set; }

        public ImagedComboBox()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
            DropDownStyle = ComboBoxStyle.DropDownList;
            Items = new ComboCollection<ComboBoxItem>();
            // Code that sees this control as a plain ComboBox still reaches base.Items directly,
            // since the new Items hides it only through this type.
            Items.ItemsBase = base.Items;
            Items.UpdateItems = ImagedComboBox_UpdateItems;
        }

        // アイテム更新時: 一番高い画像が収まる高さにする
        private void ImagedComboBox_UpdateItems(object sender, EventArgs e)
        {
            // ItemHeight only grows: each pass raises it to the tallest image, and removing tall
            // items does not shrink it.
            foreach (ComboBoxItem item in base.Items)
                ItemHeight = Math.Max(ItemHeight, item.Image.Height);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0)
            {
                ComboBoxItem item = (ComboBoxItem)base.Items[e.Index];
                Image img = item.Image;
                // The image sits at the left edge, centered vertically; with bounds height 20 and
                // image height 16 the top offset is 2 px. The text rectangle starts at the image's
                // right edge.
                e.Graphics.DrawImage(img, e.Bounds.X, e.Bounds.Y + (e.Bounds.Height - img.Height) / 2, img.Width, img.Height);
                Rectangle rcText = new Rectangle(e.Bounds.X + img.Width, e.Bounds.Y, e.Bounds.Width - img.Width, e.Bounds.Height);
                TextRenderer.DrawText(e.Graphics, item.ToString(), e.Font, rcText, e.ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
            }
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }
    }
}
