using System;
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Navsuite.Applications.AbstractChart;
using Torrimex.Navsuite.Geo;

namespace Torrimex.Navsuite.UICanvas
{
    /// <summary>
    /// The window messages a canvas forwards to its view handler.
    /// </summary>
    public enum winmessage
    {
        WM_MOUSEMOVE = 0x200,
        WM_LBUTTONDOWN = 0x201,
        WM_LBUTTONUP = 0x202
    }

    /// <summary>
    /// Parts of the canvas, as pan directions.
    /// </summary>
    [Flags]
    public enum CanvasArea
    {
        None = 0,
        Centre = 1,
        Top = 2,
        Bottom = 4,
        Left = 8,
        Right = 16
    }

    /// <summary>
    /// The user's hold on the view.
    /// </summary>
    public class Viewport
    {
        /// <summary>
        /// True while the user moves the chart, so the own ship does not take the view back.
        /// </summary>
        public bool Browsing { get; set; }
    }

    /// <summary>
    /// Mouse handling of a chart view: dragging with the button held moves the chart so that the
    /// position grabbed stays under the mouse.
    /// </summary>
    public class ViewHandler
    {
        private readonly ChartCanvas _Canvas;
        private GlobePoint _Grabbed;

        public ViewHandler(ChartCanvas canvas)
        {
            _Canvas = canvas;
        }

        public void MouseDown(object sender, MouseEventArgs e)
        {
            _Grabbed = _Canvas.GetContext().ToGlobe(e.Location);
        }

        public void MouseMove(object sender, MouseEventArgs e)
        {
            // The click count is 1 while a button is held.
            if (_Grabbed != null && e.Clicks > 0)
            {
                Drag(e.Location);
            }
        }

        public void MouseUp(object sender, MouseEventArgs e)
        {
            if (_Grabbed != null)
            {
                Drag(e.Location);
                _Grabbed = null;
            }
        }

        private void Drag(Point mouse)
        {
            IGlobeContext gc = _Canvas.GetContext();
            Point grabbed = gc.ToDev(_Grabbed);
            if (grabbed != mouse)
            {
                Point centre = gc.ToDev(_Canvas.Center);
                centre.Offset(grabbed.X - mouse.X, grabbed.Y - mouse.Y);
                _Canvas.Center = gc.ToGlobe(centre);
            }
        }
    }
}
