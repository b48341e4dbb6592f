using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace ZoteroAddin.Zotero
{
    public static class Commander
    {
        [DllImport("user32.dll")]
        static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Zotero's dialog opens behind Word, so Zotero's window is brought forward. Without a
        /// Zotero window nothing happens.
        /// </summary>
        public static void ActivateDocPrefWind()
        {
            foreach (Process p in Process.GetProcessesByName("zotero"))
            {
                if (p.MainWindowHandle != IntPtr.Zero)
                {
                    SetForegroundWindow(p.MainWindowHandle);
                    return;
                }
            }
        }
    }
}
