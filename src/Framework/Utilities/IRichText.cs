/*
 * Text with an optional style and color that resolves its font and foreground color against
 * defaults the caller passes in.
 */
using System.Drawing;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
	public interface IRichText
	{
		string Text { get; }

		FontStyle? FontStyle { get; }

		Color? TextColor { get; }

		Font Font { get; }

		Font GetFont(Font defaultFont);

		Color GetForeColor(Color defaultColor);
	}
}
