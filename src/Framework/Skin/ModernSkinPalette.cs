/*
 * Supplies the Modern skin's fixed colours as read-only properties, each parsed from a hex string
 * by ColorTranslator.FromHtml on every read, so nothing is cached and each read yields a fresh
 * Color value.
 */
using System.Drawing;

namespace VALNEVIK.Huxley.UI.Framework.Skin
{
    public class ModernSkinPalette : ISkinPalette
    {
        /// <summary>
        /// Uses the named system colour instead of a hex string, so its alpha is zero and it keeps
        /// the Transparent name.
        /// </summary>
        public Color Transparent => Color.Transparent;

        public Color Black => ColorTranslator.FromHtml("#000000");

        public Color White => ColorTranslator.FromHtml("#ffffff");

        /// <summary>
        /// Within each group the names run from Strongest to Weakest as the colours go from dark to
        /// light; six-digit strings give fully opaque colours.
        /// </summary>
        public Color NeutralStrongest => ColorTranslator.FromHtml("#070708");
        /// <summary>
        /// Each Disabled variant is a lighter shade than the matching enabled colour.
        /// </summary>
        public Color NeutralStrongestDisabled => ColorTranslator.FromHtml("#838384");
        public Color NeutralWeak => ColorTranslator.FromHtml("#cccccc");

        public Color BrandStrong => ColorTranslator.FromHtml("#a130f5");
        public Color BrandStrongDisabled => ColorTranslator.FromHtml("#d098fa");
        public Color BrandStronger => ColorTranslator.FromHtml("#6100a5");
        public Color BrandWeaker => ColorTranslator.FromHtml("#fadbff");
        /// <summary>
        /// With eight hex digits the first pair is read as alpha: 0x80 is 128 of 255, about half,
        /// over the same red, green and blue as BrandStrong.
        /// </summary>
        public Color BrandStrongTransparency => ColorTranslator.FromHtml("#80A130F5"); // 50% Opacity

        /// <summary>
        /// Mixed upper and lower case in these strings makes no difference, because the hex parse
        /// ignores case.
        /// </summary>
        public Color NeutralWeakest => ColorTranslator.FromHtml("#f6f6f6");
        public Color NeutralWeakestAlt => ColorTranslator.FromHtml("#fafafa");
        public Color NeutralWeaker => ColorTranslator.FromHtml("#e5e5e5");
        public Color NeutralBase => ColorTranslator.FromHtml("#a5a5a7");
        public Color NeutralStronger => ColorTranslator.FromHtml("#232428");
        public Color NeutralStrong => ColorTranslator.FromHtml("#74767B");


        public Color DangerStrongest => ColorTranslator.FromHtml("#570200");
        public Color DangerStronger => ColorTranslator.FromHtml("#8F0300");
        public Color DangerStrong => ColorTranslator.FromHtml("#CC0000");
        public Color DangerBase => ColorTranslator.FromHtml("#FF4040");
        public Color DangerWeaker => ColorTranslator.FromHtml("#FFC9C2");
        public Color DangerWeakest => ColorTranslator.FromHtml("#FFE6E0");

        public Color WarningStrongest => ColorTranslator.FromHtml("#4D2A00");
        public Color WarningStronger => ColorTranslator.FromHtml("#704500");
        public Color WarningStrong => ColorTranslator.FromHtml("#9E6C00");
        public Color WarningBase => ColorTranslator.FromHtml("#FFC200");
        public Color WarningWeaker => ColorTranslator.FromHtml("#FFF1C2");
        public Color WarningWeakest => ColorTranslator.FromHtml("#FFF8E0");

        public Color InfoStrongest => ColorTranslator.FromHtml("#003E70");
        public Color InfoStronger => ColorTranslator.FromHtml("#005B94");
        public Color InfoStrong => ColorTranslator.FromHtml("#007DB8");
        public Color InfoBase => ColorTranslator.FromHtml("#1FC7FF");
        public Color InfoWeaker => ColorTranslator.FromHtml("#C7F1FF");
        public Color InfoWeakest => ColorTranslator.FromHtml("#E5F9FF");

        public Color SuccessWeakest => ColorTranslator.FromHtml("#e7fdf1");
    }
}
