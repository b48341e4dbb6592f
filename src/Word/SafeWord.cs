using System;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Word;

namespace ZoteroAddin.Word
{
    /// <summary>
    /// Reaches the running Word or WPS; the toolbar never starts either of them itself.
    /// </summary>
    public static class SafeWord
    {
        public static Application GetApplication(string progName)
        {
            // WPS Writer registers its own ProgID but answers through Word's object model.
            string progId = progName == "WPS" ? "KWps.Application" : "Word.Application";
            try
            {
                return (Application)Marshal.GetActiveObject(progId);
            }
            catch
            {
                throw new Exception("无法连接" + progName + "。请先打开" + progName + "文档!");
            }
        }
    }
}
