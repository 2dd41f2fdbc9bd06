/*
 * Shared font registry that copies embedded TrueType resources into a per-user local application
 * data folder and loads them into a private font collection. Register extracts the file through
 * EnsureFontFile and adds it, logging instead of throwing on any failure. GetFont searches the
 * loaded fonts first, then falls back to an installed system family. UnregisterAll disposes the
 * collection, and the next Register starts a new one.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Reflection;
using VALNEVIK.Huxley.UI.Framework.Extensions;
using VALNEVIK.Huxley.VersionIndependent.Utilities.Logging;

namespace VALNEVIK.Huxley.UI.Framework.Skin
{
    using Exception = System.Exception;
    public class FontManager : IFontManager
    {
        public static IFontManager Instance { get; } = new FontManager();
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
        private static readonly string AppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

        private PrivateFontCollection _fonts = null;

        private FontManager()
        {
        }

        public FontFamily GetFont(string fontName)
        {
            // Names compare case-insensitively. If no loaded font matches, or none is loaded, the
            // installed Segoe family is returned, or null when that is missing too.
            var fontFamily = _fonts?.Families.FirstOrDefault(x => string.Equals(x.Name, fontName, StringComparison.OrdinalIgnoreCase));
            return fontFamily ?? FontFamily.Families.FirstOrDefault(x => string.Equals(x.Name, FontName.Segoe, StringComparison.OrdinalIgnoreCase));
        }

        public void Register(string fileName)
        {
            try
            {
                var fi = EnsureFontFile(fileName);
                
                // Lazy load this object, so it only happens on demand
                _fonts = _fonts ?? new PrivateFontCollection();
                _fonts.AddFontFile(fi.FullName);
            }
            catch (Exception e)
            {
                Logger.ErrorException($"Error registering font file '{fileName}': {e.Message}", e);
            }
        }

        private FileInfo EnsureFontFile(string fileName)
        {
            var filePath = Path.Combine(AppData, @"VALNEVIK\AccountRight\Fonts", fileName);
            var targetFile = new FileInfo(filePath);
            
            if (!targetFile.Extension.EndsWith("ttf", StringComparison.OrdinalIgnoreCase))
            {
                // Only True Font files, ie *.ttf, are supported
                throw new ArgumentException("File extension is invalid. File is not in True Font format");
            }

            // An existing file that IsLocked reports as locked is reused as is. Otherwise the
            // embedded resource is written over it, so an unlocked copy is rewritten on every
            // registration.
            if (targetFile.Exists && targetFile.IsLocked())
            {
                return targetFile;
            }
            
            // The resource name is the fixed prefix plus fileName, and the lookup is
            // case-sensitive, so fileName must match the embedded name exactly.
            var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("VALNEVIK.Huxley.UI.Framework.Skin.Fonts." + fileName);
            if (stream == null)
            {
                throw new FileNotFoundException("File was not found in assembly. Is it an embedded resource?");
            }
            
            if (!targetFile.Directory.Exists)
            {
                targetFile.Directory.Create();
            }

            using (stream)
            using (var handle = targetFile.Create())
            {
                stream.CopyTo(handle);
            }

            return targetFile;
        }

        /// <summary>
        /// After this, GetFont returns the system fallback until a font is registered again.
        /// </summary>
        public void UnregisterAll()
        {
            _fonts?.Dispose();
            _fonts = null;
        }
    }
}
