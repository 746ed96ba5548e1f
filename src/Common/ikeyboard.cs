/*
 * Switches the Windows touch keyboard between a numeric and a text layout and shows or hides it.
 * Each show path reads KeyboardLayoutPreference and EdgeTargetDockedState under the TabletTip key
 * in HKEY_CURRENT_USER. It writes back whichever value differs from what is wanted, closing the
 * running pane after each write, and then launches TabTip.exe through ShowKeyboard(). Hiding posts
 * a message to the pane's window, found by class name through the imported user32 FindWindow and
 * PostMessage.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace fenmevik.Common
{
    public static class ikeyboard
    {
        #region KEYBOARD
        #region DLLIMPORT
        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        public static extern IntPtr FindWindow(string sClassName, string sAppName);

        [DllImport("user32.dll", EntryPoint = "PostMessage")]
        public static extern IntPtr PostMessage(int hWnd, UInt32 msg, int wParam, int lParam);
        private static  Process hCurrentProcKey;
        /// <summary>
        /// Hide on-screen input pane.
        /// </summary>
        public static void HideKeyboard()
        {
            // Does nothing on OS versions below 6.2.9200. Otherwise it posts to the window whose
            // class is IPTip_Main_Window.
            System.Version OSVer = new System.Version(6, 2, 9200, 0);
            if (System.Environment.OSVersion.Version >= OSVer)
            {
                PostMessage(FindWindow("IPTip_Main_Window", null).ToInt32(), 274, 61536, 0);
            }
        }
        #endregion
        /// <summary>
        /// Show on-screen input pane, which reades number only.
        /// </summary>
        public static void ShowNumberPad()
        {

            // Registry.GetValue returns null when the key is missing and the given default when
            // only the value is missing. The ?? yields 0 in both cases, and only a stored 1 counts
            // as the numeric layout.
            Int32 n_keyboarLayoutPreference = (Int32)(Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\Software\\Microsoft\\TabletTip\\1.7", "KeyboardLayoutPreference", 0) ?? 0);
            bool isNumericKeyboard = n_keyboarLayoutPreference == 1;

            int n_edgedTargetDockedState = (int)(Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\Software\\Microsoft\\TabletTip\\1.7", "EdgeTargetDockedState", 1) ?? 1);
            // Only a stored 0 counts as undocked; a missing key or value reads as 1.
            bool isNotDocked = n_edgedTargetDockedState == 0;

                // Each differing setting is rewritten and followed by a hide, so one call can hide
                // the pane twice before the final start. With Program.forpc true, the registry is
                // still written but no hide or start happens.
                if (!isNumericKeyboard)
                {
                    Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\Microsoft\TabletTip\1.7", "KeyboardLayoutPreference", 1, Microsoft.Win32.RegistryValueKind.DWord);
                    if (!Program.forpc)
                    {
                        HideKeyboard();
                    }
                }
                if (isNotDocked)
                {
                    Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\Microsoft\TabletTip\1.7", "EdgeTargetDockedState", 1, Microsoft.Win32.RegistryValueKind.DWord);
                    if (!Program.forpc)
                    {
                        HideKeyboard();
                    }
                }

                if (!Program.forpc)
                {
                    ikeyboard.ShowKeyboard();
                }
        }

        /// <summary>
        /// Show on-screen input pane, which reades general text.
        /// </summary>
        public static void ShowNormalPad()
        {
            // Reverse of ShowNumberPad: a stored 1 is reset to 0, while 0 or a missing value is
            // left alone.
            Int32 n_keyboarLayoutPreference = (Int32)(Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\Software\\Microsoft\\TabletTip\\1.7", "KeyboardLayoutPreference", 0) ?? 0);
            bool isNumericKeyboard = n_keyboarLayoutPreference == 1;

            int n_edgedTargetDockedState = (int)(Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\Software\\Microsoft\\TabletTip\\1.7", "EdgeTargetDockedState", 1) ?? 1);
            bool isNotDocked = n_edgedTargetDockedState == 0;

                if (isNumericKeyboard)
                {
                    Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\Microsoft\TabletTip\1.7", "KeyboardLayoutPreference", 0, Microsoft.Win32.RegistryValueKind.DWord);
                    if (!Program.forpc)
                    {
                        HideKeyboard();
                    }
                }
                if (isNotDocked)
                {
                    Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\Microsoft\TabletTip\1.7", "EdgeTargetDockedState", 1, Microsoft.Win32.RegistryValueKind.DWord);
                    if (!Program.forpc)
                    {
                        HideKeyboard();
                    }
                }

                if (!Program.forpc)
                {
                    ikeyboard.ShowKeyboard();
            }
        }

        /// <summary>
        /// With isVisible true, numericKeyboard picks layout value 1 or 0 as ShowNumberPad or
        /// ShowNormalPad would. With isVisible false, it performs the same close as HideKeyboard,
        /// which ignores Program.forpc.
        /// </summary>
        public static void ShowKeyboard(bool isVisible, bool numericKeyboard)
        {
            if (isVisible)
            {

                Int32 n_keyboarLayoutPreference = (Int32)(Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\Software\\Microsoft\\TabletTip\\1.7", "KeyboardLayoutPreference", 0) ?? 0);
                bool isNumericKeyboard = n_keyboarLayoutPreference == 1;

                int n_edgedTargetDockedState = (int)(Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\Software\\Microsoft\\TabletTip\\1.7", "EdgeTargetDockedState", 1) ?? 1);
                bool isNotDocked = n_edgedTargetDockedState == 0;

                // Example: numericKeyboard true with a stored 0 writes 1 and hides. With a stored
                // 1, nothing is written here, and only the docked check and the start follow.
                if (numericKeyboard && !isNumericKeyboard)
                {
                    Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\Microsoft\TabletTip\1.7", "KeyboardLayoutPreference", 1, Microsoft.Win32.RegistryValueKind.DWord);
                    if (!Program.forpc)
                    {
                        ikeyboard.HideKeyboard();
                    }
                }
                else if (!numericKeyboard & isNumericKeyboard)
                {
                    Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\Microsoft\TabletTip\1.7", "KeyboardLayoutPreference", 0, Microsoft.Win32.RegistryValueKind.DWord);
                    if (!Program.forpc)
                    {
                        ikeyboard.HideKeyboard();
                    }
                }

                if (isNotDocked)
                {
                    Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\Microsoft\TabletTip\1.7", "EdgeTargetDockedState", 1, Microsoft.Win32.RegistryValueKind.DWord);
                    if (!Program.forpc)
                    {
                        ikeyboard.HideKeyboard();
                    }
                }
                if (!Program.forpc)
                {
                    ikeyboard.ShowKeyboard();
                }
            }
            else
            {
                System.Version OSVer = new System.Version(6, 2, 9200, 0);
                if (System.Environment.OSVersion.Version >= OSVer)
                {
                    PostMessage(FindWindow("IPTip_Main_Window", null).ToInt32(), 274, 61536, 0);

                }
            }
        }
        /// <summary>
        /// Starts TabTip.exe from a fixed path unless Program.forpc is set; the returned Process is
        /// kept in hCurrentProcKey.
        /// </summary>
        public static void ShowKeyboard()
        {
            if (!Program.forpc)
            {
                hCurrentProcKey = Process.Start(@"C:\Program Files\Common Files\microsoft shared\ink\TabTip.exe");
            }
        }
        #endregion
    }
}
