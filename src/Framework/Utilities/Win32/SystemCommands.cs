/*
 * Command codes carried by a SysCommand message, matching the Windows SC_MAXIMIZE, SC_MINIMIZE and
 * SC_RESTORE values.
 */
namespace VALNEVIK.Huxley.UI.Framework.Utilities.Win32
{
	public static class SystemCommands
	{
		public const int Maximize = 0xF030;
		public const int Minimize = 0xF020;
		public const int Restore = 0xF120;
	}
}
