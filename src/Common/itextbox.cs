/*
 * A TextBox that selects all its text when it gets focus and, when the conditions below allow it,
 * first asks ikeyboard to show the on-screen keyboard.
 */
using System;
using System.Windows.Forms;

namespace fenmevik.Common
{
    public class itextbox : TextBox
    {
        
        public ikeyboard_mode keyboard_mode = ikeyboard_mode.hiragana;

        public itextbox()
        {
            this.GotFocus += new EventHandler(itextbox_GotFocus);
            this.LostFocus += new EventHandler(itextbox_LostFocus);
        }

        private void itextbox_LostFocus(object sender, EventArgs e)
        {
        }

        private void itextbox_GotFocus(object sender, EventArgs e)
        {
                // True when the program is not in tablet mode or when the box has no password
                // character, so on a tablet a password box never brings up the keyboard; read-only
                // boxes and PC mode skip the keyboard as well.
                if (!Program.IsTabletMode || (Program.IsTabletMode && this.PasswordChar == '\0'))
                {
                    if (!this.ReadOnly && !Program.forpc) //ReadOnly="false"の時
                    {
                        ikeyboard.ShowKeyboard(true, false);
                    }
                }
            this.SelectAll();
        }
    }
}
