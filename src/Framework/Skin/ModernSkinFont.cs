using System;
using System.Drawing;
using System.Drawing.Text;

#pragma warning disable CA2213

namespace VALNEVIK.Huxley.UI.Framework.Skin
{
    /// <summary>
    /// Fonts are created on first access and the same instance is handed out on every read, so
    /// callers must not dispose a returned Font. Sizes are in pixels, not points, so H1 is 24 px.
    /// </summary>
    public class ModernSkinFont : ISkinFont, IDisposable
    {
        private readonly object _lock = new object();
        
        private Font _h1;
        private Font _h2;
        private Font _h3;
        private Font _h4;
        private Font _paragraph;
        private Font _labels;
        private Font _icons;
        private Font _commandCentre;
        
        private bool _disposed;
        
        /// <summary>
        ///     Highlight message. Only to be used once per page or dialog.
        /// </summary>
        public Font H1 => GetOrCreate(ref _h1, () => new Font(FontName.SegoeSemibold, 24, GraphicsUnit.Pixel));

        /// <summary>
        ///     Page title. Only to be used once per page or dialog.
        /// </summary>
        public Font H2 => GetOrCreate(ref _h2, () => new Font(FontName.SegoeSemibold, 20, GraphicsUnit.Pixel));

        /// <summary>
        ///     For room dividers, or to introduce component in a dialog or page.
        /// </summary>
        public Font H3 => GetOrCreate(ref _h3, () => new Font(FontName.SegoeSemibold, 16, GraphicsUnit.Pixel));

        /// <summary>
        ///     For subtitles throughout the app.
        /// </summary>
        public Font H4 => GetOrCreate(ref _h4, () => new Font(FontName.SegoeSemibold, 12,GraphicsUnit.Pixel));

        /// <summary>
        ///     The base font to use for paragraphs, forms, dialogs, etc.
        /// </summary>
        public Font Paragraph =>
            GetOrCreate(ref _paragraph, () => new Font(FontName.Segoe, 14, GraphicsUnit.Pixel));

        /// <summary>
        ///     The base font to use for labels.
        /// </summary>
        public Font Labels => GetOrCreate(ref _labels, () => new Font(FontName.Segoe, 12, GraphicsUnit.Pixel));

        /// <summary>
        ///     System Icons
        /// </summary>
        public Font Icons => GetOrCreate(ref _icons, () => new Font(FontManager.Instance.GetFont(FontName.FluentSystemIcons), 20, GraphicsUnit.Pixel));

        public Font CommandCentre => GetOrCreate(ref _commandCentre, () => new Font(FontName.SegoeSemibold, 14, GraphicsUnit.Pixel));

        /// <summary>
        /// After Dispose every accessor throws, including for fonts that were already created.
        /// </summary>
        private Font GetOrCreate(ref Font field, Func<Font> factory)
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(nameof(ModernSkinFont));
            }

            // Fast path without the lock once the font exists.
            if (field != null)
            {
                return field;
            }

            lock (_lock)
            {
                // Rechecked under the lock so two first callers share one Font and the factory
                // runs only once.
                return field ?? (field = factory());
            }
        }

        #region IDisposable

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            // Set before releasing, so accessors throw instead of handing out disposed fonts.
            _disposed = true;

            _h1?.Dispose();
            _h2?.Dispose();
            _h3?.Dispose();
            _h4?.Dispose();
            _paragraph?.Dispose();
            _labels?.Dispose();
            _icons?.Dispose();
            _commandCentre?.Dispose();
        }

        #endregion
    }
}
