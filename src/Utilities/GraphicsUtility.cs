/*
 * Drawing helpers for WinForms: a cached check for 120-DPI (125%) displays, a builder that traces
 * a rectangle's outline with any mix of rounded and square corners, and an extension that fills
 * and strokes a rounded rectangle. RoundedRect returns a GraphicsPath for the caller to use and
 * dispose, while DrawRoundedRectangle builds, paints and disposes its own.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Utilities
{    

    /// <summary>
    /// This class contains utility methods to work with graphics object.
    /// </summary>
    public static class GraphicsUtility
    {
        #region Methods

        /// <summary>
        /// Shared by all callers and null until the first query.
        /// </summary>
        private static bool? _is125PercentDisplay;
        public static bool Is125PercentDisplay(Control control)
        {
            // Only the first call measures; later calls return that answer whatever control they
            // pass. 120 DPI is 125% of the 96-DPI baseline.
            if (_is125PercentDisplay == null)
            {
                _is125PercentDisplay = GetCurrentDPISetting(control) == 120;
            }

            return _is125PercentDisplay.Value;
        }

        private static int GetCurrentDPISetting(Control control)
        {
            int result = 0;
            using (Graphics graphics = control.CreateGraphics())
            {
                result = (int)graphics.DpiX;
            }

            return result;
        }

        /// <summary>
        /// Return a GraphicsPath object that represents a round corner rectangle
        /// </summary>
        /// <param name="rect">Defines the rectangle scope.</param>
        /// <param name="cornerradius">The radius.</param>
        /// <param name="margin">The margin.</param>
        /// <param name="roundedcorners">Which corners to round</param>
        /// <returns>Path to be converted to graphics path with rounded corners.</returns>
        public static GraphicsPath RoundedRect(RectangleF rect, 
                                               int cornerradius,
                                               int margin,
                                               Corner roundedcorners)
        {
            //define the corner rectangles
            RectangleF corner;

            //defining points for the end of an arc
            PointF start;
            PointF end;

            //the return path
            var path = new GraphicsPath();

            // Walks the outline clockwise from the top-left corner, inside rect shrunk by margin
            // on every side. Each corner is either a 90° arc in a square of side 2*radius, or two
            // straight legs of length radius meeting at the square corner, so the edge lines
            // always start and end radius in from each corner. Example: rect (0,0,100,50), margin
            // 2 and radius 5 give a top line from (7,2) to (93,2) and a top-right arc box at
            // (88,2), 10 by 10.
            float x = rect.X;
            float y = rect.Y;
            float width = rect.Width;
            float height = rect.Height;
            int m = margin;
            int ch = cornerradius;

            //top left
            path.StartFigure();
            // Corner is tested bitwise, so any combination of corner flags can be rounded at once.
            if ((roundedcorners & Corner.TopLeft) > 0)
            {
                //top left arc  
                corner = new RectangleF(x + m, y + m, 2 * ch, 2 * ch);
                // GDI+ measures angles clockwise from the positive x axis, so 180 to 270 sweeps
                // the top-left quarter; the other corners start at 270, 0 and 90.
                path.AddArc(corner, 180, 90);  
            }
            else
            {
                // For a square corner the path runs up the left edge to the corner point, then
                // right along the top, ending where the arc would have ended.
                start = new PointF(x + m, y + m + ch);
                end = new PointF(x + m, y + m);
                path.AddLine(start, end);
                start = new PointF(x + m, y + m);
                end = new PointF(x + m + ch, y + m);
                path.AddLine(start, end);
            }

            start = new PointF(x + m + ch, y + m);
            end = new PointF(x + width - m - ch, y + m);
            path.AddLine(start, end);     //top line

            //top right
            if ((roundedcorners & Corner.TopRight) > 0)
            {
                //top right arc  
                corner = new RectangleF(x + width - m - 2 * ch, y + m, 2 * ch, 2 * ch);
                path.AddArc(corner, 270, 90);  
            }
            else
            {
                start = new PointF(x + width - m - ch, y + m);
                end = new PointF(x + width - m, y + m);
                path.AddLine(start, end);
                start = new PointF(x + width - m, y + m);
                end = new PointF(x + width - m, y + m + ch);
                path.AddLine(start, end);
            }

            start = new PointF(x + width - m, y + m + ch);
            end = new PointF(x + width - m, y + height - m - ch);
            path.AddLine(start, end);    //right line

            //bottom right
            if ((roundedcorners & Corner.BottomRight) > 0)
            {
                //bottom right arc  
                corner = new RectangleF(x + width - m - 2 * ch, y + height - m - 2 * ch, 2 * ch, 2 * ch);
                path.AddArc(corner, 0, 90);  
            }
            else
            {
                start = new PointF(x + width - m, y + height - m - ch);
                end = new PointF(x + width - m, y + height - m);
                path.AddLine(start, end);
                start = new PointF(x + width - m, y + height - m);
                end = new PointF(x + width - m - ch, y + height - m);
                path.AddLine(start, end);
            }

            start = new PointF(x + width - m - ch, y + height - m);
            end = new PointF(x + m + ch, y + height - m);
            path.AddLine(start, end);    //bottom line

            //bottom left
            if ((roundedcorners & Corner.BottomLeft) > 0)
            {
                //bottom left arc   
                corner = new RectangleF(x + m, y + height - m - 2 * ch, 2 * ch, 2 * ch);
                path.AddArc(corner, 90, 90);  
            }
            else
            {
                start = new PointF(x + m + ch, y + height - m);
                end = new PointF(x + m, y + height - m);
                path.AddLine(start, end);
                start = new PointF(x + m, y + height - m);
                end = new PointF(x + m, y + height - m - ch);
                path.AddLine(start, end);
            }

            start = new PointF(x + m, y + height - m - ch);
            end = new PointF(x + m, y + m + ch);
            path.AddLine(start, end);    //left line

            // CloseFigure joins the left line's end back to the figure's first point.
            path.CloseFigure();
            return path;
        }
    #endregion

    /// <summary>
    /// Draws a filled rectangle with rounded corners.
    /// </summary>
        public static void DrawRoundedRectangle(this Graphics gfx, Rectangle bounds, int cornerRadius, Pen drawPen, Color fillColor)
       {
            // The outline is pulled in by the pen width rounded up, so the stroke stays inside the
            // given bounds; a 1.5 pen on (0,0,100,40) draws on (2,2,96,36).
            int strokeOffset = Convert.ToInt32(Math.Ceiling(drawPen.Width));
            bounds = Rectangle.Inflate(bounds, -strokeOffset, -strokeOffset);

            // Sets round caps on the caller's pen, and the change stays on that pen after the
            // call.
            drawPen.EndCap = drawPen.StartCap = System.Drawing.Drawing2D.LineCap.Round;

            using var gfxPath = new GraphicsPath();

            // Here cornerRadius is the side of each arc's box, that is the corner's diameter,
            // unlike RoundedRect, which uses a box twice the radius.
            gfxPath.AddArc(bounds.X, bounds.Y, cornerRadius, cornerRadius, 180, 90);
            gfxPath.AddArc(bounds.X + bounds.Width - cornerRadius, bounds.Y, cornerRadius, cornerRadius, 270, 90);
            gfxPath.AddArc(bounds.X + bounds.Width - cornerRadius, bounds.Y + bounds.Height - cornerRadius, cornerRadius, cornerRadius, 0, 90);
            gfxPath.AddArc(bounds.X, bounds.Y + bounds.Height - cornerRadius, cornerRadius, cornerRadius, 90, 90);
            gfxPath.CloseAllFigures();

            using var fillBrush = new SolidBrush(fillColor);
            // The path is filled first and stroked second, so the outline is drawn over the edge
            // of the fill.
            gfx.FillPath(fillBrush, gfxPath);
            gfx.DrawPath(drawPen, gfxPath);
        }
    }
}
