/*
 * Tracks which top-level window has the foreground and exposes its thread id, process id, Process
 * object, title and module name. Enable installs a foreground-change hook through SetWinEventHook
 * and takes an immediate snapshot. Each later foreground change calls back into WinEventProc,
 * which refreshes the snapshot in update and, unless EnableRaisingEvents is false, raises Changed.
 * Disable removes the hook, and Dispose calls Disable. The title and module name are read on
 * demand from the stored handle and Process rather than cached.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.ComponentModel;

namespace ZoteroAddin.Win
{
    // Helper class for Windows API
    [DesignerCategory("")]
    [DefaultProperty("Enabled")]
    public class ActiveWindowWatcher : System.ComponentModel.Component
    {
        /// <summary>
        /// Records whether the hook is installed; outside design mode only Enable and Disable
        /// change it.
        /// </summary>
        private bool                enabled;
        private int                 processId;
        private int                 threadId;
        private Process             process;
        /// <summary>
        /// Foreground window handle captured by the last update; WindowTitle reads the title from
        /// this handle each time it is asked.
        /// </summary>
        private IntPtr              hWnd;

        private delegate void WinEventDelegate(
            IntPtr hWinEventHook, uint eventType,
            IntPtr hwnd, int idObject, int idChild,
            uint dwEventThread, uint dwmsEventTime);

        /// <summary>
        /// Kept in a field so the delegate handed to native code stays reachable; otherwise the
        /// garbage collector could reclaim it while the hook still calls it.
        /// </summary>
        private WinEventDelegate    dele = null;
        private IntPtr              m_hhook = IntPtr.Zero;

        /// <summary>
        /// Out-of-context hooks deliver callbacks on the thread that set the hook, through its
        /// message loop, so that thread must keep pumping messages.
        /// </summary>
        const uint WINEVENT_OUTOFCONTEXT = 0;

        const uint EVENT_SYSTEM_FOREGROUND = 3;

        [DllImport("user32.dll")]
        static extern IntPtr SetWinEventHook(
            uint eventMin, uint eventMax, IntPtr
            hmodWinEventProc, WinEventDelegate lpfnWinEventProc,
            uint idProcess, uint idThread, uint dwFlags);

        [DllImport("user32.dll")]
        static extern bool UnhookWinEvent(IntPtr hWinEventHook);

        [DllImport("user32.dll")]
        static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        static extern int GetWindowText(IntPtr hWnd, System.Text.StringBuilder lpString, int nMaxCount);

        [DllImport("user32.dll")]
        static extern int GetWindowTextLength(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern int GetWindowThreadProcessId (
            IntPtr hWnd, out int ProcessId);


        /// <summary>
        /// Ignores every event argument and re-queries the foreground window, so the snapshot
        /// reflects the current state rather than the window named in the event.
        /// </summary>
        void WinEventProc (
                IntPtr hWinEventHook,   // handle to the event hook
                uint   eventType,       // event type
                IntPtr hwnd,            // handle to the window that generates an event
                int    idObject,        // identifies the object
                int    idChild,         // identifies the child
                uint   dwEventThread,   // ID of the thread
                uint   dwmsEventTime )  // time, in milliseconds, when the event occurred
        {
            update();
        }

        void update()
        {
            processId = 0;
            threadId = 0;

            // get id and title of the window
            hWnd = GetForegroundWindow();
            // Returns the id of the thread that created the window and writes the owning process
            // id through the out parameter.
            threadId = GetWindowThreadProcessId(hWnd, out processId);

            // get the running process by id; the one it replaces is released
            process?.Dispose();
            process = System.Diagnostics.Process.GetProcessById(processId);

            // The snapshot is refreshed even when events are turned off; only the notification is
            // skipped.
            if (EnableRaisingEvents)
            {
                // raise event that active window has changed
                Changed?.Invoke(this, new System.EventArgs());
            }
        }

        void hook()
        {
            dele = new WinEventDelegate(WinEventProc);

            // Passing the same event as both minimum and maximum limits the hook to foreground
            // changes. Process and thread ids of zero request events from every process and
            // thread.
            m_hhook = SetWinEventHook(
                EVENT_SYSTEM_FOREGROUND, EVENT_SYSTEM_FOREGROUND,
                IntPtr.Zero, dele, 0, 0, WINEVENT_OUTOFCONTEXT);

            // Check whether the hook function was set successfully
            if(m_hhook == IntPtr.Zero)
                throw new WinEventHookException("Error when setting Windows event hook.");

        }

        void unhook()
        {
            UnhookWinEvent(m_hhook);
            dele = null;
        }


        [Category("Read-Only Properties")]
        [Description("The ID of the process associated with the currently active window.")]
        [DefaultValue(0)]
        public int ProcessId
        {
            get { return processId; }
        }


        [Category("Read-Only Properties")]
        [Description("The ID of the thread associated with the currently active window.")]
        [DefaultValue(0)]
        public int ThreadId
        {
            get { return threadId; }
        }


        [Category("Read-Only Properties")]
        [Description("An object representing the process associated with the currently active window.")]
        [DefaultValue(null)]
        public Process Process
        {
            get { return process; }
        }

        
        [Category("Read-Only Properties")]
        [Description("The title of currently active window.")]
        [DefaultValue(null)]
        public string WindowTitle
        {
            get
            {
                // Returns an empty string until a first snapshot has been taken.
                if (process == null) return "";
                // Adds one character for the terminating null that GetWindowText writes, so an
                // 11-character title gets a 12-character buffer.
                var title = new System.Text.StringBuilder(GetWindowTextLength(hWnd) + 1);
                GetWindowText(hWnd, title, title.Capacity);
                return title.ToString();
            }
        }

        
        [Category("Read-Only Properties")]
        [Description("The name of the module (executable) associated with the currenctly active window.")]
        [DefaultValue(null)]
        public string ModuleName
        {
            // Returns an empty string when no process has been captured, or when its modules can't
            // be read, as with an elevated process.
            get
            {
                try { return process != null ? process.MainModule . ModuleName : ""; }
                catch (Win32Exception) { return ""; }
            }
        }


        /// <summary>
        /// Constructor.
        /// </summary>
        public ActiveWindowWatcher()
        {
            enabled           = false;
            // Events are raised by default, so Changed fires as soon as the component is enabled.
            EnableRaisingEvents = true;
            processId         = 0;
            threadId          = 0;
            process           = null;
        }
	

        [Category("Behavior")]
        [Description("Indicates whether the component is enabled or not.")]
        [DefaultValue(false)]
        public bool Enabled
        {
            get { return enabled; }
            set
            {
                // In the designer only the flag is stored, so no hook is installed while a form is
                // being edited.
                if (this.DesignMode)
                    enabled = value;
                else
                {
                    // Acts only on a real transition; assigning the current value again does
                    // nothing.
                    if (enabled && !value) Disable();
                    if (!enabled &  value) Enable();
                }
            }
        }


        [Category("Misc")]
        [Description("Indicates whether or not the component will trigger events.")]
        [DefaultValue(true)]
        public bool EnableRaisingEvents { get; set; }


        /// <summary>
        /// Enables the hook and updates the process information.
        /// </summary>
        public void Enable()
        {
            // The hook is set before the snapshot, so a hook failure throws before any state
            // changes and enabled stays false.
            hook();
            update();
            enabled = true;
        }

        /// <summary>
        /// Disables the hook.
        /// </summary>
        public void Disable()
        {
            unhook();
            enabled = false;
        }

        /// <summary>
        /// Raised when the currently active windows changed.
        /// </summary>
        [Description("Occurs when the currently active window changes.")]
        public event EventHandler Changed;


        /// <summary>
        /// Disable runs whether disposing is true or false, so the hook is removed on either path.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            Disable();
            base.Dispose(disposing);
        }

    }
}
