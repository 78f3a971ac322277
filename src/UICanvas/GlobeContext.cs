using System.Drawing;
using Torrimex.Navsuite.Geo;

namespace Torrimex.Navsuite.UICanvas
{
    /// <summary>
    /// Drawing on a canvas in globe coordinates.
    /// </summary>
    public interface IGlobeContext
    {
        Graphics Graphics { get; set; }
        Size Size { get; set; }
        GraphicsSettings Settings { get; }
        Point ToDev(GlobePoint pos);
        GlobePoint ToGlobe(Point pt);
        GlobePoint Cursor();
        int LatPixels(GlobePoint pos, Distance dist);
        int LonPixels(GlobePoint pos, Distance dist);
    }

    /// <summary>
    /// A globe context drawing with GDI+; the chart supplies the projection.
    /// </summary>
    public abstract class GdiContext : IGlobeContext
    {
        protected Canvas _Canvas;
        protected GraphicsSettings _Settings;

        protected GdiContext(Graphics graphics)
        {
            Graphics = graphics;
        }

        public Graphics Graphics { get; set; }

        public Size Size { get; set; }

        public GraphicsSettings Settings
        {
            get { return _Settings; }
        }

        public abstract Point ToDev(GlobePoint pos);
        public abstract GlobePoint ToGlobe(Point pt);
        public abstract GlobePoint Cursor();
        public abstract int LatPixels(GlobePoint pos, Distance dist);
        public abstract int LonPixels(GlobePoint pos, Distance dist);
    }

    /// <summary>
    /// How lines between two positions are drawn.
    /// </summary>
    public enum Curve
    {
        Catenary
    }

    /// <summary>
    /// The pens, brushes and font shapes draw with.
    /// </summary>
    public class GraphicsSettings
    {
        public GraphicsSettings(Curve curve, Font font, Pen pen, Brush brush, Brush fill)
        {
            Curve = curve;
            Font = font;
            Pen = pen;
            Brush = brush;
            Fill = fill;
        }

        public Curve Curve { get; private set; }
        public Font Font { get; private set; }
        public Pen Pen { get; private set; }
        public Brush Brush { get; private set; }
        public Brush Fill { get; private set; }
    }
}
