using System;
using System.Drawing;

namespace VALNEVIK.Huxley.UI.Framework.Skin
{
    /// <summary>
    /// A disposable set of skin fonts: four heading levels, plus paragraph, labels, icons and
    /// command centre fonts.
    /// </summary>
    public interface ISkinFont : IDisposable
    {
        Font H1 { get; }

        Font H2 { get; }

        Font H3 { get; }

        Font H4 { get; }

        Font Paragraph { get; }

        Font Labels { get; }

        Font Icons { get; }

        Font CommandCentre { get; }
    }
}
