/*
 * Exposes the current skin, its font and palette, an enable switch and a change event.
 */
using System;

namespace VALNEVIK.Huxley.UI.Framework.Skin
{
	public interface ISkinManager
	{
		event EventHandler SkinChanged;
		bool IsEnabled { get; set; }
		ISkinFont SkinFont { get; }
		HuxleySkin CurrentSkin { get; set; }
		ISkinPalette SkinPalette { get; }
	}
}
