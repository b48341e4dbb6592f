using System;

namespace ZoteroAddin.Win
{
    // Custom exception class that encapsulate the exception raiesd by
    // some Windows APIs.
    public class WinEventHookException : Exception
    {
        /// <summary>
        /// Thrown when the Windows event hook cannot be installed.
        /// </summary>
        public WinEventHookException()
        {
        }


        public WinEventHookException(string message)
            : base(message)
        {
        }
    }
}
