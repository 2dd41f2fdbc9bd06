/*
 * P/Invoke declarations for user32 calls covering painting, device contexts, window placement and
 * visibility, message sending, mouse tracking and last-input time, with their struct types taken
 * from NativeMethods.
 */
using System;
using System.Security;
using System.Runtime.InteropServices;

namespace VALNEVIK.Huxley.UI.Utilities
{

   public static class Win32APIs 
   {
      /// <summary>
      /// Matches the Windows SW_RESTORE show command, for passing as cmdShow to ShowWindow.
      /// </summary>
      public const int SwRestore = 9;

	  /// <summary>
	  /// Each BeginPaint must be paired with an EndPaint on the same window handle and the same
	  /// PAINTSTRUCT.
	  /// </summary>
	  [DllImport("User32.dll")]
	  public static extern IntPtr BeginPaint(IntPtr p, ref NativeMethods.PAINTSTRUCT ps);

	  [DllImport("User32.dll")]
	  public static extern int EndPaint(IntPtr p, ref NativeMethods.PAINTSTRUCT ps);

	  [DllImport("user32.dll")]
	  public static extern int SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, long lParam);

	  /// <summary>
	  /// A DC from GetWindowDC covers the whole window, including the non-client area, and must be
	  /// handed back with ReleaseDC.
	  /// </summary>
	  [DllImport("user32.dll")]
	  public static extern IntPtr GetWindowDC(IntPtr hWnd);

	  [DllImport("user32.dll")]
	  public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

	  [DllImport("user32.dll")]
	  public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);

	  [DllImport("user32")]
	  public static extern bool TrackMouseEvent(NativeMethods.TRACKMOUSEEVENT lpEventTrack);

	  [DllImport("user32.dll")]
	  public static extern bool InvalidateRect(IntPtr hwnd, IntPtr lpRect, bool bErase);

	  [DllImport("USER32.dll")]
	  public static extern bool ShowWindow(IntPtr hWnd, int cmdShow);

	   /// <summary>
	   /// SetLastError lets callers read Marshal.GetLastWin32Error after a zero handle is returned;
	   /// passing null for either string matches any class or title.
	   /// </summary>
	   [DllImport("user32.dll", SetLastError = true)]
	   public static extern IntPtr FindWindow(string lpClassName, string lpWindowName); 

	   /// <summary>
	   /// Fills the LASTINPUTINFO struct with the tick count of the last user input, which callers
	   /// can use to measure idle time.
	   /// </summary>
	   [DllImport("user32.dll")]
	   public static extern bool GetLastInputInfo(ref NativeMethods.LASTINPUTINFO plii);

	}
}
