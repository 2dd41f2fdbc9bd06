/*
 * Receives the OAuth redirect URL from another process through Windows messages. The constructor
 * creates a hidden message-only window titled with a fixed prefix plus the current process id. The
 * sending side finds that window by process id with FindCallbackWindow and delivers the URL as a
 * null-terminated UTF-16 string in a WM_COPYDATA message through SendCallbackMessage. WndProc
 * checks the marker in dwData and completes the TaskCompletionSource handed in by
 * SetCallbackTarget, so the target has to be set before the message arrives. Dispose clears the
 * target and destroys the window.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using VALNEVIK.Huxley.VersionIndependent.Utilities.Logging;

namespace VALNEVIK.Huxley.UI.Framework.OAuth
{
    using Exception = System.Exception;
    public class OAuthCallbackReceiver : NativeWindow, IDisposable
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        // Windows message constants
        private const int WM_COPYDATA = 0x4A;
        /// <summary>
        /// SendCallbackMessage puts this marker in dwData and WndProc requires it, so WM_COPYDATA
        /// messages with any other dwData fall through to default handling.
        /// </summary>
        private const int OAUTH_CALLBACK_MAGIC = 0x4F415554; // "OAUT"
        /// <summary>
        /// A window created with this parent value is message-only: it is never shown and is not
        /// enumerated as a top-level window.
        /// </summary>
        private const int HWND_MESSAGE = -3;

        public const string OAuthCallbackWindowTitlePrefix = "VALNEVIK_ARL_OAuth_Callback_Window_";

        /// <summary>
        /// Completed at most once by WndProc. While it is null, an incoming URL is still
        /// acknowledged to the sender but is not delivered anywhere.
        /// </summary>
        private TaskCompletionSource<string> _callbackTcs;
        private bool _disposed;

        /// <summary>
        /// Managed mirror of the Win32 COPYDATASTRUCT. The sequential layout must match the native
        /// field order for PtrToStructure and StructureToPtr to read and write it correctly.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            public IntPtr lpData;
        }

        public OAuthCallbackReceiver()
        {
            CreateWindow();
        }

        private void CreateWindow()
        {
            var processId = Process.GetCurrentProcess().Id;
            var windowTitle = $"{OAuthCallbackWindowTitlePrefix}{processId}";

            var cp = new CreateParams
            {
                Caption = windowTitle,
                Parent = (IntPtr)HWND_MESSAGE
            };

            CreateHandle(cp);

            Logger.Information($"OAuthCallbackReceiver: Created window with handle {Handle}, title '{windowTitle}'");
            // Lets WM_COPYDATA through the UIPI message filter for this window, so a sender
            // running at lower integrity can still deliver the callback.
            ChangeWindowMessageFilterEx(Handle, WM_COPYDATA, MSGFLT_ALLOW, IntPtr.Zero);
        }

        private const uint MSGFLT_ALLOW = 1;

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern bool ChangeWindowMessageFilterEx(IntPtr hwnd, uint msg, uint action, IntPtr pChangeFilterStruct);

        public void SetCallbackTarget(TaskCompletionSource<string> tcs)
        {
            _callbackTcs = tcs;
        }

        public void ClearCallbackTarget()
        {
            _callbackTcs = null;
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_COPYDATA)
            {
                try
                {
                    var copyData = Marshal.PtrToStructure<COPYDATASTRUCT>(m.LParam);

                    // dwData is pointer-sized, so it is widened to long before it is compared with
                    // the marker.
                    if (copyData.dwData.ToInt64() == OAUTH_CALLBACK_MAGIC)
                    {
                        // Reads up to the terminating null that SendCallbackMessage includes;
                        // cbData is not consulted.
                        var callbackUrl = Marshal.PtrToStringUni(copyData.lpData);
                        Logger.Information($"OAuthCallbackReceiver: Received OAuth callback via WM_COPYDATA, length: {callbackUrl?.Length ?? 0}");

                        _callbackTcs?.TrySetResult(callbackUrl);
                        // A non-zero result tells the sender the message was handled, and
                        // SendCallbackMessage turns it into true.
                        m.Result = (IntPtr)1;
                        return;
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error($"OAuthCallbackReceiver: Error processing WM_COPYDATA: {ex.Message}");
                }
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// Must build the title exactly as CreateWindow does. Returns IntPtr.Zero when that process
        /// has no receiver window.
        /// </summary>
        public static IntPtr FindCallbackWindow(int processId)
        {
            var windowTitle = $"{OAuthCallbackWindowTitlePrefix}{processId}";
            // FindWindow sees top-level windows only; a message-only window is found under HWND_MESSAGE.
            return FindWindowEx((IntPtr)HWND_MESSAGE, IntPtr.Zero, null, windowTitle);
        }

        public static bool SendCallbackMessage(IntPtr targetHwnd, string callbackUrl)
        {
            // cbData counts UTF-16 bytes including the null terminator. For example, "abc" gives
            // (3 + 1) * 2 = 8.
            var cds = new COPYDATASTRUCT
            {
                dwData = new IntPtr(OAUTH_CALLBACK_MAGIC),
                cbData = (callbackUrl.Length + 1) * 2,
                lpData = Marshal.StringToHGlobalUni(callbackUrl)
            };

            // SendMessage blocks until the receiver's WndProc returns and the system has copied
            // the data for the receiver, so both unmanaged buffers can be freed right after it.
            try
            {
                var size = Marshal.SizeOf(cds);
                var ptr = Marshal.AllocHGlobal(size);

                try
                {
                    Marshal.StructureToPtr(cds, ptr, false);
                    var result = SendMessage(targetHwnd, WM_COPYDATA, IntPtr.Zero, ptr);
                    return result != IntPtr.Zero;
                }
                finally
                {
                    Marshal.FreeHGlobal(ptr);
                }
            }
            finally
            {
                Marshal.FreeHGlobal(cds.lpData);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Guards against a second Dispose call, or the finalizer running after an explicit
            // Dispose.
            if (_disposed)
                return;

            if (disposing)
            {
                _callbackTcs = null;
            }

            if (Handle != IntPtr.Zero)
            {
                DestroyHandle();
            }

            _disposed = true;
        }

        ~OAuthCallbackReceiver()
        {
            Dispose(false);
        }
    }
}
