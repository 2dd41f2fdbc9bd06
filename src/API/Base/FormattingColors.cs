/*
 * Fixed colours for input fields. Standard fields follow system colours, while mandatory,
 * read-only and pre-filled fields use set RGB values.
 */
using System.Drawing;

namespace VALNEVIK.Huxley.UI.API.Base
{
    public static class FormattingColors
    {

        public static readonly Color StandardFieldBackColor = SystemColors.Window;
        public static readonly Color StandardFieldBorderColor = SystemColors.ActiveBorder;
        public static readonly Color MandatoryFieldBackColor = Color.FromArgb(255, 242, 226);
        public static readonly Color MandatoryFieldBorderColor = Color.FromArgb(231, 118, 0);
        public static readonly Color ReadOnlyFieldBackColor = Color.FromArgb(240, 240, 240);
        public static readonly Color ReadOnlyFieldBorderColor = Color.FromArgb(169, 169, 169);
        /// <summary>
        /// The four-argument form sets alpha to 255, fully opaque, which matches the three-argument
        /// colours above.
        /// </summary>
        public static readonly Color PreFilledFieldForeColor = Color.FromArgb(255, 52, 120, 181);
        public static readonly Color PreFilledFieldBackColor = Color.FromArgb(255, 204, 226, 248);
        public static readonly Color PreFilledFieldBorderColor = Color.FromArgb(255, 124, 175, 221);

    }
}
