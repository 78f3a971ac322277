using System;
using System.Drawing;
using Torrimex.Navsuite.Applications.AbstractChart;
using Torrimex.Navsuite.Geo;
using Torrimex.Navsuite.UICanvas;

namespace Torrimex.Navsuite.Applications.Chart.CMap {
	/// <summary>
	/// GdiCMap.
	/// </summary>
    public class GdiCMap : GdiContext, IDisposable {
        #region Variables

        AxCMGeoCtlLib.AxCMapGeoControl _GeoControl;
        ChartCanvas _ChartCanvas;
		#endregion

        #region Constructor
        /// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="canvas"></param>
		/// <param name="geoControl"></param>
		/// <param name="graphics"></param>
		public GdiCMap(Canvas canvas, AxCMGeoCtlLib.AxCMapGeoControl geoControl, Graphics graphics) : base(graphics) {
			_Canvas = canvas;
			_ChartCanvas = (ChartCanvas)canvas;
			_GeoControl = geoControl;
			_Settings = new GraphicsSettings(Curve.Catenary, new Font("Trebuchet MS", 10F), Pens.Black, Brushes.Black, null);
		}
        #endregion

        #region Methods
		/// <summary>
		/// ToDev.
		/// </summary>
		/// <param name="pos"></param>
		/// <returns></returns>
        public override Point ToDev(GlobePoint pos) {
            // Positions are shifted before going to the control and unshifted on the way back, so
            // ToDev and ToGlobe must stay paired.
            pos = pos.Shifted();
            int x, y;
            _GeoControl.Geo2Dev(pos.LatDeg, pos.LonDeg, out x, out y); 
			return new Point(x, y);
        }

		/// <summary>
		/// ToGlobe.
		/// </summary>
		/// <param name="pt"></param>
		/// <returns></returns>
		public override GlobePoint ToGlobe(Point pt) {
			// CMap uses a bizarre (-1, -1) for cursor
			double latDeg, lonDeg;
			// The control treats (-1, -1) as a request for the cursor position, so a real point at
			// -1 is moved to -2 to avoid being read as the cursor.
			_GeoControl.Dev2Geo((pt.X == -1) ? -2 : pt.X, (pt.Y == -1) ? -2 : pt.Y, out latDeg, out lonDeg);
			// The control works in degrees while GlobePoint is built from radians, e.g. 90 degrees
			// becomes about 1.5708.
			return new GlobePoint(latDeg / (180.0 / Math.PI), lonDeg / (180.0 / Math.PI)).Unshifted();
        }

		/// <summary>
		/// Cursor.
		/// </summary>
		/// <returns></returns>
        public override GlobePoint Cursor() {
            IPosition ip = _Canvas.ControlShape as IPosition;
            // An IPosition control shape wins only while it is still on the top layer; otherwise
            // the control's own cursor is read.
            if(ip != null && _Canvas.TopLayer.Contains(_Canvas.ControlShape)) { // If the control shape is active, then use that.
                return new GlobePoint(ip);
            }
            double latDeg, lonDeg;
           // The (-1, -1) pair asks the control for the cursor instead of a screen point.
           _GeoControl.Dev2Geo(-1, -1, out latDeg, out lonDeg);
			return new GlobePoint(latDeg / (180.0 / Math.PI), lonDeg / (180.0 / Math.PI)).Unshifted();
        }

		/// <summary>
		/// LatPixels.
		/// </summary>
		/// <param name="pos"></param>
		/// <param name="dist"></param>
		/// <returns></returns>
        public override int LatPixels(GlobePoint pos, Distance dist) {
            // Always 0; callers get no pixel size from this context.
            return 0;
        }
		
		/// <summary>
		/// LonPixels.
		/// </summary>
		/// <param name="pos"></param>
		/// <param name="dist"></param>
		/// <returns></returns>
        public override int LonPixels(GlobePoint pos, Distance dist) {
            return 0;
        }
		#endregion

		#region IDisposable Members

		/// <summary>
		/// Dispose.
		/// </summary>
		public void Dispose()
		{
			// Disposes the font made here and drops the references; the geo control and canvas
			// are not disposed here.
			_Canvas = null;
			_ChartCanvas = null;
			_GeoControl = null;
			_Settings?.Font.Dispose();
			_Settings = null;
		}

		#endregion
	}
}
