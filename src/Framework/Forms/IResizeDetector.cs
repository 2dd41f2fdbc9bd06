/*
 * Computes an IntPtr value from a cursor position, for detecting resizes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Framework.Forms

{
    public interface IResizeDetector
    {
        IntPtr Calculate(Point cursor);
    }
}
