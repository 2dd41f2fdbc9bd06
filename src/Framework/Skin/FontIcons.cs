/*
 * Maps icon types to glyph strings of an icon font and renders such strings into transparent
 * bitmaps. The IconType overload resolves the glyph through GetIcon and IconMap, then passes it to
 * the string overload. That overload measures the text on a throwaway 1x1 bitmap, then draws it
 * anti-aliased into an image sized to fit. The overload taking a Size and Padding skips measuring
 * and draws into a fixed-size image without anti-aliasing. Each returned Image is newly created
 * and belongs to the caller, who disposes it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Framework.Skin
{
    public static class FontIcons
    {
        /// <summary>
        /// Code points in the Unicode private-use range, which show as icons only when the Font
        /// passed in is the matching icon font.
        /// </summary>
        public const string DrillDown = "\uf582";
        public const string ChevronUp = "\uf2b6";
        public const string ChevronDown = "\uf2a3";
        public const string Print = "\uf62A";
        public const string SendTo = "\uf699";
        public const string Jornal = "\ue871";
        public const string Layout = "\uecd3";
        public const string Register = "\ue553";
        public const string Attachments = "\uF1A9";
        public const string Refresh = "\uF13D";
        public const string Help = "\uF63D";
        public const string Online = "\uF2E4";
        public const string Checkmark = "\uF294";
        public const string Close = "\uF367";
        public const string Warning = "\uEE3B";
        public const string Error = "\uE5ED";
        public const string Info = "\uE5ED";
        public const string Spelling = "\ued39";
        public const string Arrow_Left = "\uF184";
        public const string Arrow_Up = "\uF19C";
        public const string Arrow_Right = "\uF1A2";
        public const string Arrow_Down = "\uF2A1";
        public const string Search = "\uEA7C";

        /// <summary>
        /// Returns an empty string for icon types missing from IconMap, e.g. NotSet, and drawing
        /// that yields an empty one-pixel image.
        /// </summary>
        public static string GetIcon(IconType iconType)
        {
            return IconMap.TryGetValue(iconType, out var icon)
                ? icon
                : string.Empty;
        }
        
        public static Image CreateImageFromText(IconType iconType, Font font, Color color, int paddingLeft = 0, int paddingRight = 0)
        {
            return CreateImageFromText(GetIcon(iconType), font, color, paddingLeft, paddingRight);
        }
        
        public static Image CreateImageFromText(string iconText, Font font, Color color, int paddingLeft = 0, int paddingRight = 0)
        {
            SizeF textSize;

            // The 1x1 bitmap only supplies a Graphics for measuring, and both are disposed before
            // the real image is created.
            using (var image = new Bitmap(1, 1))
            {
                using (var drawing = Graphics.FromImage(image))
                using (var format = new StringFormat())
                {
                    // Measuring uses a 100 by 100 layout box and keeps only the bounds of the
                    // first range. With no ranges, the default empty rectangle gives a zero size.
                    var rect = new RectangleF(0f, 0f, 100f, 100f);
                    format.SetMeasurableCharacterRanges(new[] { new CharacterRange(0, iconText.Length)});
                    var region = drawing.MeasureCharacterRanges(iconText, font, rect, format).Select(r => r.GetBounds(drawing)).FirstOrDefault();

                    textSize = new SizeF(region.Width, region.Height);
                }
            }

            // Width is the measured width truncated plus both paddings, e.g. 15.7 wide with
            // paddings 2 and 3 gives 20 pixels; the height has no padding. Empty text gives at
            // least one pixel each way.
            var result = new Bitmap(Math.Max(1, (int)textSize.Width + paddingLeft + paddingRight), Math.Max(1, (int)textSize.Height), PixelFormat.Format32bppArgb);
            
            using (var drawing = Graphics.FromImage(result))
            {
                drawing.Clear(Color.Transparent);
                drawing.SmoothingMode = SmoothingMode.AntiAlias;
                drawing.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

                using (Brush textBrush = new SolidBrush(color))
                {
                    // Drawing starts at x equal to paddingLeft and y zero, so the left padding
                    // becomes empty columns and the right padding is left after the glyph.
                    drawing.DrawString(iconText, font, textBrush, new Point(paddingLeft, 0));
                }
            }

            return result;
        }

        /// <summary>
        /// The caller fixes the image size, and text is laid out in the box left after padding,
        /// e.g. 24 by 24 with padding 4 on each side gives a 16 by 16 box at (4,4).
        /// </summary>
        public static Image CreateImageFromText(string iconText, Font font, Color color, Size size, Padding padding)
        {
            var result = new Bitmap(size.Width, size.Height, PixelFormat.Format32bppArgb);
            
            using (var drawing = Graphics.FromImage(result))
            {
                drawing.Clear(Color.Transparent);
                drawing.SmoothingMode = SmoothingMode.Default;
                // SingleBitPerPixel sets glyph pixels fully on or off, giving hard edges unlike
                // the anti-aliased overload.
                drawing.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixel;

                using (Brush textBrush = new SolidBrush(color))
                {
                    var bounds = new Rectangle(
                        padding.Left,
                        padding.Top,
                        size.Width - padding.Left - padding.Right,
                        size.Height - padding.Top - padding.Bottom);
                    
                    drawing.DrawString(iconText, font, textBrush, bounds);
                }
            }

            return result;
        }

        /// <summary>
        /// Covers fourteen icon types. Constants without an entry here, such as Close or the arrow
        /// glyphs, can only be drawn by passing the string to a string overload.
        /// </summary>
        private static readonly Dictionary<IconType, string> IconMap = new Dictionary<IconType, string>
        {
            { IconType.DrillDown, DrillDown },
            { IconType.ChevronUp, ChevronUp },
            { IconType.ChevronDown, ChevronDown },
            { IconType.Print, Print },
            { IconType.SendTo, SendTo },
            { IconType.Jornal, Jornal },
            { IconType.Layout, Layout },
            { IconType.Register, Register },
            { IconType.Attachments, Attachments },
            { IconType.Refresh, Refresh },
            { IconType.Help, Help},
            { IconType.Online, Online},
            { IconType.Spelling, Spelling},
            { IconType.Search, Search}
        };

    }
}
