/*
 * P/Invoke binding to the GDI GetPixel call, which returns a device context pixel's COLORREF
 * packed into an int.
 */
using System;
using System.Security;
using System.Runtime.InteropServices;
using System.Drawing;

namespace VALNEVIK.Huxley.UI.Utilities
{
	public static class Gdi32
	{
		[DllImport("gdi32.dll")]
		public static extern int GetPixel(IntPtr hDc, int x, int y);
	}
}
