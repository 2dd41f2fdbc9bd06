/*
 * Holds text with an optional font, font style and colour, and resolves each against defaults the
 * caller supplies. A set Font wins over a bare FontStyle, which is applied to the default font
 * only while no Font is set.
 */
using System;
using System.Drawing;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
	public class RichText : IRichText
	{
		#region private members
		private FontStyle? _fontStyle;
		#endregion
		#region properties

		public Font Font { get; set; }

		/// <summary>
		/// Returns the set Font's style when there is one; the stored style is read only while Font
		/// is null.
		/// </summary>
		public FontStyle? FontStyle
		{
			get
			{
				if (Font != null)
				{
					return Font.Style;
				}
				else
				{
					return _fontStyle;
				}
			}
			set
			{
				_fontStyle = value;
				if (Font != null && value.HasValue)
				{
					// Font is replaced by a restyled copy rather than changed in place.
					Font = new Font(Font, value.Value);
				}
			}
		}

		public Color? TextColor { get; set; }

        #region IRichText Members

        public String Text { get; set; }

        #endregion

        #endregion

        #region constructors
        public RichText(String text)
		{
			Text = text;
		}

		public RichText(String text, FontStyle style)
			: this(text)
		{
			FontStyle = style;
		}

		public RichText(String text, Font font)
			: this(text)
		{
			Font = font;
		}

		public RichText(String text, Color textColor)
			: this(text)
		{
			TextColor = textColor;
		}

		public RichText(String text, Color textColor, Font font)
			: this(text, textColor)
		{
			Font = font;
		}

		/// <summary>
		/// Chains through the style constructor, so the style is stored while no Font exists.
		/// </summary>
		public RichText(String text, Color textColor, FontStyle fontStyle)
			: this(text, fontStyle)
		{
			TextColor = textColor;
		}

		#endregion

		#region public methods

		public Font GetFont(Font defaultFont)
		{
			if (Font != null)
			{
				return Font;
			}
			else
			{
				if (FontStyle != null)
				{
					return new Font(defaultFont, FontStyle.Value);
				}
				else
				{
					return defaultFont;
				}
			}
		}

		public Color GetForeColor(Color defaultColor)
		{
			if (TextColor != null)
			{
				return TextColor.Value;
			}
			else
			{
				return defaultColor;
			}
		}



		#endregion


	}
}
