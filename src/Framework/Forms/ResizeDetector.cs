using System;
using System.Drawing;

namespace VALNEVIK.Huxley.UI.Framework.Forms
{
    /// <summary>
    /// Calculates the hotspot for resizing. Left, Right, Top, Bottom and Corner Cursors are valid (not Undefined or Nowhere).
    /// </summary>
    public class ResizeDetector : IResizeDetector
    {
        /// <summary>
        /// BorderSize value as received in Creation time.
        /// </summary>
        public int BorderSize { get; private set; }

        /// <summary>
        /// Rectangle value as received in Creation time.
        /// </summary>
        public Rectangle Rectangle { get; private set; }

        /// <summary>
        /// Creates a ResizeDetector instance with the specified rectangle and a positive border size (non zero width).
        /// </summary>
        /// <param name="rectangle"></param>
        /// <param name="borderSize"></param>
        /// <exception cref="ArgumentException">Parameter 'borderSize' must be a positive number (equal or grater than 1).</exception>
        public ResizeDetector(Rectangle rectangle, int borderSize)
        {
            if (borderSize <= 0)
                throw new ArgumentException($"{nameof(BorderSize)} must be a positive non-negative value!");

            Rectangle = rectangle;
            BorderSize = borderSize;
        }

        /// <summary>
        /// Calculates the position of the point inside the current rectangle.
        /// </summary>
        /// <param name="cursor"></param>
        /// <returns>IntPtr.Zero (HotSpot.Nowhere) if the position doesn't match any positions.</returns>
        public IntPtr Calculate(Point cursor)
        {
            // Corners are tested before edges because each corner square also lies inside two edge
            // strips.
            if (TopLeft.Contains(cursor))
                return HotSpot.TopLeft;
            if (TopRight.Contains(cursor))
                return HotSpot.TopRight;
            if (BottomLeft.Contains(cursor))
                return HotSpot.BottomLeft;
            if (BottomRight.Contains(cursor))
                return HotSpot.BottomRight;
            if (Top.Contains(cursor))
                return HotSpot.Top;
            if (Left.Contains(cursor))
                return HotSpot.Left;
            if (Right.Contains(cursor))
                return HotSpot.Right;
            if (Bottom.Contains(cursor))
                return HotSpot.Bottom;

            // Zero is the same value as HotSpot.Nowhere.
            return IntPtr.Zero;
        }

        /// <summary>
        /// All regions start at 0,0, so the cursor must be relative to the rectangle. Example: width 100 with border 4
        /// gives a right strip covering x 96 to 99.
        /// </summary>
        private Rectangle Left => new Rectangle(0, 0, BorderSize, Rectangle.Height);
        private Rectangle Right => new Rectangle(Rectangle.Width - BorderSize, 0, BorderSize, Rectangle.Height);

        private Rectangle Top => new Rectangle(0, 0, Rectangle.Width, BorderSize);
        private Rectangle TopLeft => new Rectangle(0, 0, BorderSize, BorderSize);
        private Rectangle TopRight => new Rectangle(Rectangle.Width - BorderSize, 0, BorderSize, BorderSize);

        private Rectangle Bottom => new Rectangle(0, Rectangle.Height - BorderSize, Rectangle.Width, BorderSize);
        private Rectangle BottomLeft => new Rectangle(0, Rectangle.Height - BorderSize, BorderSize, BorderSize);
        private Rectangle BottomRight => new Rectangle(Rectangle.Width - BorderSize, Rectangle.Height - BorderSize, BorderSize, BorderSize);

        /// <summary>
        /// HotSpot values representation as (IntPtr) constants in a native windows descriptive way.
        /// </summary>
        public static class HotSpot
        {
            /// <summary>
            /// 0. Out of the current rectangle.
            /// </summary>
            public static readonly IntPtr Nowhere = new IntPtr(0);

            /// <summary>
            /// 10.
            /// </summary>
            public static readonly IntPtr Left = new IntPtr(10);
            /// <summary>
            /// 11.
            /// </summary>
            public static readonly IntPtr Right = new IntPtr(11);
            /// <summary>
            /// 12.
            /// </summary>
            public static readonly IntPtr Top = new IntPtr(12);
            /// <summary>
            /// 13.
            /// </summary>
            public static readonly IntPtr TopLeft = new IntPtr(13);
            /// <summary>
            /// 14.
            /// </summary>
            public static readonly IntPtr TopRight = new IntPtr(14);
            /// <summary>
            /// 15.
            /// </summary>
            public static readonly IntPtr Bottom = new IntPtr(15);
            /// <summary>
            /// 16.
            /// </summary>
            public static readonly IntPtr BottomLeft = new IntPtr(16);
            /// <summary>
            /// 17.
            /// </summary>
            public static readonly IntPtr BottomRight = new IntPtr(17);
        }
    }
}
