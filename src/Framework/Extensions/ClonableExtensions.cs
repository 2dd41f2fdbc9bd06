/*
 * Calls ICloneable.Clone and casts the copy to TObject; a mismatched type throws
 * InvalidCastException.
 */
using System;

namespace VALNEVIK.Huxley.UI.Framework.Extensions
{
    public static class ClonableExtensions
    {
        public static TObject Clone<TObject>(this ICloneable clonable) => (TObject)clonable.Clone();
    }
}
