/*
 * Win32 window message identifiers; SysCommand matches WM_SYSCOMMAND from the Windows API.
 */
namespace VALNEVIK.Huxley.UI.Framework.Utilities.Win32
{
	public static class Messages
	{
		public const int SysCommand = 0x112;
	}
}
