/*
 * Declares user32.dll entry points together with the enums and structures they marshal. One helper
 * switches the system minimize/maximize animation. Structures passed by reference, such as
 * AnimationInfo and WindowPlacement, carry their own size field, which Windows expects to be set
 * before the call.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Utilities
{
	public static class User32
	{
		/// <summary>
		/// Message id that the ref COPYDATASTRUCT overload of SendMessage is meant to carry.
		/// </summary>
		public const int WM_COPYDATA = 0x4A;

		/// <summary>
		/// Mirrors the Win32 WINDOWPLACEMENT layout. Length must hold the structure's marshalled
		/// size before GetWindowPlacement is called.
		/// </summary>
		public struct WindowPlacement
		{
			public int Length;
			public PlacementFlags Flags;
			public ShowWindowEnum ShowCmd;
			public Point MinPosition;
			public Point MaxPosition;
			public NativeMethods.RECT NormalPosition;
		}

		/// <summary>
		/// Negative indexes passed to GetWindowLong and SetWindowLong to choose which window value
		/// is read or written.
		/// </summary>
		public enum Gwl : int
		{
			WndProc = -4,
			HInstance = -6,
			HwndParent = -8,
			Style = -16,
			ExStyle = -20,
			UserData = -21,
			Id = -12
		}

		/// <summary>
		/// Follows the Win32 show commands, so some names share a value: ShowMaximized and Maximize
		/// are both 3.
		/// </summary>
		public enum ShowWindowEnum : int
		{
			Hide = 0,
			ShowNormal = 1,
			ShowMinimized = 2,
			ShowMaximized = 3,
			Maximize = 3,
			ShowNormalNoActivate = 4,
			Show = 5,
			Minimize = 6,
			ShowMinNoActivate = 7,
			ShowNoActivate = 8,
			Restore = 9,
			ShowDefault = 10,
			ForceMinimized = 11
		}

		public enum Spi : uint
		{
			GetAnimation = 0x0048,
			SetAnimation = 0x0049
		}

		[Flags]
		public enum Spif : uint
		{
			None = 0x00,
			UpdateIni = 0x01,
			SendChange = 0x02,
			/// <summary>
			/// SendChange and SendWinIniChange are the same bit.
			/// </summary>
			SendWinIniChange = 0x02
		}

		[Flags]
		public enum LayeredWindowFlags : int
		{
			Alpha = 0x02,
			ColorKey = 0x01
		}

		/// <summary>
		/// Matches ANIMATIONINFO: a byte size followed by an int flag. The private int holds the 0
		/// or 1 that Windows reads, exposed as a bool through IMinAnimate.
		/// </summary>
		public struct AnimationInfo
		{
			public uint cbSize;
			private int iMinAnimate;

			public AnimationInfo(bool enabled)
			{
				// Marshal.SizeOf gives 8 here, a uint plus an int. The same size is passed as
				// uiParam in SetMinimizeMaximizeAnimation.
				cbSize = GetSize();
				iMinAnimate = enabled ? 1 : 0;
			}

			public bool IMinAnimate
			{
				get
				{
					return this.iMinAnimate != 0;
				}
				set
				{
					this.iMinAnimate = value ? 1 : 0;
				}
			}

			public static uint GetSize()
			{
				return (uint)Marshal.SizeOf(typeof(AnimationInfo));
			}
		}

		[Flags]
		public enum PlacementFlags : uint
		{
			SetMinPosition = 0x0001,
			RestoreToMaximized = 0x0002,
			AsyncWindowPlacement = 0x0004
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct COPYDATASTRUCT
		{
			public IntPtr dwData;
			public int cbData;
			public IntPtr lpData;
		}

		[DllImport("user32.dll")]
		public static extern bool EndDialog(IntPtr handle, DialogResult result);

		[DllImport("user32.dll")]
		public static extern IntPtr GetParent(IntPtr handle);

		[DllImport("user32.dll")]
		public static extern void ReleaseCapture();

		[DllImport("user32.dll")]
		public static extern IntPtr GetWindowDC(IntPtr handle);

		[DllImport("user32.dll", EntryPoint = "ReleaseDC")]
		public static extern IntPtr ReleaseWindowDC(IntPtr hWnd, IntPtr deviceContext);

		/// <summary>
		/// Passes its parameters as 32-bit ints and discards the result. The overload below passes
		/// a COPYDATASTRUCT by reference instead.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern void SendMessage(IntPtr handle, int message, int wParam, int lParam);
		
		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		public static extern IntPtr SendMessage(IntPtr hWnd,uint msg,IntPtr wParam,ref COPYDATASTRUCT lParam);

		[DllImport("user32.dll")]
		public static extern int GetClassName(IntPtr handle, StringBuilder className, int maxCount);

		[DllImport("user32.dll")]
		public static extern IntPtr GetForegroundWindow();

		[DllImport("user32.dll")]
		public static extern bool SetForegroundWindow(IntPtr handle);

		[DllImport("user32")]
		public static extern int GetWindowLong(IntPtr handle, Gwl index);

		[DllImport("user32")]
		public static extern int SetWindowLong(IntPtr handle, Gwl index, int newLong);

		[DllImport("user32.dll", SetLastError = true)]
		public static extern bool SystemParametersInfo(Spi action, uint uiParam, ref AnimationInfo pvParam, Spif winIni);

		[DllImport("user32.dll")]
		public static extern bool MoveWindow(IntPtr handle, int x, int y, int width, int height, bool redraw);

		/// <summary>
		/// crKey is a colour key used with ColorKey, and alpha (0 to 255) applies with Alpha. The
		/// flags may combine both.
		/// </summary>
		[DllImport("user32")]
		public static extern int SetLayeredWindowAttributes(IntPtr hWnd, uint crKey, byte alpha, LayeredWindowFlags flags);
		[DllImport("user32")]
		public static extern bool ShowWindow(IntPtr hWnd, ShowWindowEnum flags);

		[DllImport("user32.dll", SetLastError = true)]
		public static extern bool PrintWindow(IntPtr hwnd, IntPtr hDC, uint nFlags);

		[DllImport("user32.dll", SetLastError = true)]
		public static extern bool GetWindowPlacement(IntPtr hWnd, ref WindowPlacement winPlacement);

		/// <summary>
		/// Returns true only when the setting had to be written, and false when it already matched.
		/// GetAnimation first overwrites the value set by the constructor. Only on a mismatch is
		/// the requested value written back, with SendChange. If the read leaves info untouched, it
		/// still holds the requested value, so nothing is written and false comes back.
		/// </summary>
		public static bool SetMinimizeMaximizeAnimation(bool status)
		{
			var info = new User32.AnimationInfo(status);
			User32.SystemParametersInfo(User32.Spi.GetAnimation, AnimationInfo.GetSize(), ref info, User32.Spif.None);
			if (info.IMinAnimate != status) // not yet the value we wanted
			{
				info.IMinAnimate = status;
				User32.SystemParametersInfo(User32.Spi.SetAnimation, AnimationInfo.GetSize(), ref info, User32.Spif.SendChange);
				return true;
			}
			return false;
		}
	}
}
