/*
 * Holds the button size and two parallel image lists, unselected and selected, for an itab; index
 * i in both lists belongs to tab i. AddMenuButtonImage appends to both lists at once, which keeps
 * them the same length, and Count reads that length.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace fenmevik.Common
{
    class itabmenu
    {
        public Size sizeButton;
        private List<Image> listUnselected;
        private List<Image> listSelected;
        
        public int Count
        {
            get { return this.listSelected.Count; }
        }
        /// <summary>
        /// Returns the live list, so a change made through it alters the menu.
        /// </summary>
        public List<Image> Unselected
        {
            get { return this.listUnselected; }
        }
        public List<Image> Selected
        {
            get { return this.listSelected; }
        }

        public itabmenu(Size sizeButton)
        {
            this.sizeButton = sizeButton;

            this.listUnselected = new List<Image>();
            this.listSelected = new List<Image>();
        }

        public void AddMenuButtonImage(Image imgUnselected, Image imgSelected)
        {
            this.listUnselected.Add(imgUnselected);
            this.listSelected.Add(imgSelected);
        }
    }
}
