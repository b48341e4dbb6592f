/*
 * Shows a message through an external launcher at a fixed install path when that file exists, and
 * otherwise in a Windows Forms message box. The error variant differs only in the "error:" prefix
 * it adds to the launcher argument.
 */
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace ZoteroAddin.Zotero
{
    public static class QuickerMessage
    {
        public static void ShowMessage(string msg)
        {
            string quickerPath = @"C:\Program Files\Quicker\QuickerStarter.exe";
            if (File.Exists(quickerPath))
            {
                using (Process p = new Process())
                {
                    p.StartInfo.FileName = quickerPath;
                    // msg is appended unquoted after the command prefix. Disposing the Process
                    // object after Start releases only the handle, not the launched program.
                    p.StartInfo.Arguments = "quicker:showmessage:" + msg;
                    p.Start();
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(msg);
            }
        }

        public static void ShowErrorMessage(string msg)

        {
            string quickerPath = @"C:\Program Files\Quicker\QuickerStarter.exe";
            if (File.Exists(quickerPath))
            {
                using (Process p = new Process())
                {
                    p.StartInfo.FileName = quickerPath;
                    p.StartInfo.Arguments = "quicker:showmessage:" + "error:" + msg;
                    p.Start();
                }
            }
            else
            {
                // Without the launcher, error and plain messages look the same.
                System.Windows.Forms.MessageBox.Show(msg);
            }
        }
    }
}
