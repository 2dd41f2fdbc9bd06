/*
 * Bit flags for rectangle corners; combined members are bitwise ORs of the four single bits, for
 * example All is 1|2|4|8 = 15 and TopLeftBottomRight is 1|8 = 9.
 */
using System;

namespace VALNEVIK.Huxley.UI.Utilities
{
	[Flags]
	public enum Corner
	{
		All = TopLeft | TopRight | BottomLeft | BottomRight,
		BottomLeft = 0x4,
		BottomRight = 0x8,
		None = 0x0,
		TopLeft = 0x1,
		TopRight = 0x2,
		TopLeftBottomRight = TopLeft | BottomRight,
		TopRightBottomLeft = BottomLeft | TopRight,
		TopLeftTopRight = TopLeft | TopRight,
		BottomLeftBottomRight = BottomLeft | BottomRight
	}
}
