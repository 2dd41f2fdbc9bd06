namespace VALNEVIK.Huxley.UI.Utilities
{
    using System;
    using System.Runtime.InteropServices;
    using System.Text;
    using IntPtr = System.IntPtr;

    /// <summary>
    /// Provides message box extensions for localising the STANDARD message box
    /// as required by HUXLEY. Literally the localised message box type cannot be
    /// employed in every scenario as there are cases which require customization of
    /// the UI that requires non-stanard UI; via a custom message box XAML file.
    /// </summary>
    public static class MessageBoxEx
    {
        /// <summary>
        /// The name of the message box window class.
        /// </summary>
        private const string MessageBoxClassName = "#32770";

        /// <summary>
        /// The delegate prototype used for callback within the WIN32 message box.
        /// This code has been optimized for VS2015 use. Hence early preparation for a
        /// platform invoke macro to support delegate marshalling and pinning has not
        /// been required.
        /// </summary>
        /// <param name="hWnd">The target message box handle.</param>
        /// <param name="lParam">Special parameters used for custom message pumping for message specific actions.</param>
        /// <returns>If the enumeration and callback process has completed.</returns>
        private delegate bool EnumWindowsCallback(IntPtr hWnd, ref SearchData lParam);

        /// <summary>
        /// A struct to pass into the user 32 method that more generically declares.
        /// </summary>
        private struct SearchData
        {
            // You can put any dialog-specific information you want here.
            public IntPtr ParentHandle;
            /// <summary>
            /// Stays zero when no matching window is found; callers must check for IntPtr.Zero.
            /// </summary>
            public IntPtr ResultHandle;
            /// <summary>
            /// "#32770" is the standard Windows dialog class, so any dialog with that parent
            /// matches, not only message boxes.
            /// </summary>
            public string ClassName;
        }

        /// <summary>
        /// Enumerates all the working windows that are currently operational under
        /// the calling apps arena and engages the registered callback delegate for
        /// processing the message queues on a per window handle basis.
        /// </summary>
        /// <param name="callback">The application defined callback delegate.</param>
        /// <param name="searchData">The message context data, such as window handles.</param>
        /// <returns>If the callback was successful processed; otherwise false.</returns>
        [DllImport("user32.dll")]
        static extern bool EnumWindows(EnumWindowsCallback callback, ref SearchData searchData);

        /// <summary>
        /// The callback that is registered within the user32.dll caller. This
        /// method is engaged to determine if a valid 'search' has been made within
        /// the user32.dll class to discover window handles and class names. For the original
        /// class name, see the definition of MessageBoxClassName.
        /// </summary>
        /// <param name="currentHandle">The handle of the current window being processed.</param>
        /// <param name="searchData">The message context data, such as window handles.</param>
        /// <returns>If the window and callback method have been found to satisfy the requirements.</returns>
        private static bool Callback(IntPtr currentHandle, ref SearchData searchData)
        {
            bool result = false;

            if (User32.GetParent(currentHandle) == searchData.ParentHandle)
            {
                StringBuilder sb = new StringBuilder(1024);
                // Class names fit well within 1024 characters, so the name is never cut short.
                User32.GetClassName(currentHandle, sb, sb.Capacity);

                if (sb.ToString() == searchData.ClassName)
                {
                    searchData.ResultHandle = currentHandle;
                    result = true;
                }
            }

            // EnumWindows stops when the callback returns false, so returning the negation ends
            // the scan at the first match.
            return !result;
        }

        /// <summary>
        /// Retrieves a handle to an open message box for a given parent window (the current caller).
        /// </summary>
        /// <param name="parentHandle">The parent handle that owns the current message window.</param>
        /// <returns>A handle to a message box window, if an open one is found matching the parameters provided.</returns>
        public static IntPtr GetOpenDialog(IntPtr parentHandle)
        {
            // The search data is passed by ref so the callback's ResultHandle write reaches this
            // copy.
            SearchData searchData = new SearchData { ParentHandle = parentHandle, ClassName = MessageBoxClassName };

            // The delegate is only used during this synchronous call, so it needs no pinning
            // beyond the call.
            EnumWindows(Callback, ref searchData);

            return searchData.ResultHandle;
        }
    }
}
