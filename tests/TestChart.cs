/*
 * Builds a chart canvas on the sample chart at a fixed size and view, and lets tests drive it as a
 * user would. Canvas creates the canvas. Control and Mouse then reach the chart control inside it,
 * and Field reads private state for assertions. PositionShape is a host shape that counts how
 * often it is painted.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using AxCMGeoCtlLib;
using CMGeoCtlLib;
using Torrimex.Navsuite.Geo;
using Torrimex.Navsuite.UICanvas;

namespace Torrimex.Navsuite.Applications.Chart.CMap.Tests
{
    /// <summary>
    /// A chart view on the sample chart, set up as a host sets it up.
    /// </summary>
    internal static class TestChart
    {
        /// <summary>
        /// The path is resolved against the application base directory, so the chart folder has to
        /// be copied beside the test output.
        /// </summary>
        public static readonly string File = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "chart", "chart.xml");
        public static readonly GlobePoint Harbour = P(50.800, -1.100);
        public static readonly GlobePoint Wreck = P(50.8010, -1.0960);
        public static readonly GlobePoint Berth = P(50.8050, -1.0920);
        public static readonly Guid Station = new Guid("c3a0e1f0-5a1b-4d2e-8f00-00000000000b");

        public static GlobePoint P(double lat, double lon)
        {
            return new GlobePoint(new Angle(lat), new Angle(lon));
        }

        public static CMapCanvas Canvas()
        {
            // Every test canvas gets the same 400 by 300 size and the same view call on Harbour,
            // so pixel positions and on-screen results repeat from run to run.
            CMapCanvas canvas = new CMapCanvas("Test", new CMapCM93Manager(File));
            canvas.Size = new Size(400, 300);
            canvas.SetView(20000, Harbour, new Angle(0));
            return canvas;
        }

        public static AxCMapGeoControl Control(CMapCanvas canvas)
        {
            // This relies on the chart control being the canvas's first child; any other child
            // type makes the cast throw.
            return (AxCMapGeoControl)canvas.Controls[0];
        }

        /// <summary>
        /// The user's mouse on the chart control.
        /// </summary>
        public static void Mouse(CMapCanvas canvas, string what, int x, int y, MouseButtons button = MouseButtons.Left)
        {
            // The what argument completes a protected handler name, so "Down" calls OnMouseDown.
            // Looking the method up on Control still runs the chart control's own override, with
            // one click and zero wheel delta. An unknown name leaves GetMethod null, and the
            // Invoke call then throws.
            typeof(Control).GetMethod("OnMouse" + what, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(Control(canvas), new object[] { new MouseEventArgs(button, 1, x, y, 0) });
        }

        public static object Field(object target, Type type, string name)
        {
            // Only fields declared on the given type are found, so a field of a base class needs
            // that base type passed in.
            return type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }
    }

    /// <summary>
    /// A host's shape at a position, recording its draws.
    /// </summary>
    internal class PositionShape : IShape, IPosition
    {
        private readonly GlobePoint _Position;

        public PositionShape(GlobePoint position)
        {
            _Position = position;
        }

        public Angle LatAngle { get { return _Position.LatAngle; } }
        public Angle LonAngle { get { return _Position.LonAngle; } }
        public int Draws { get; private set; }

        public void Draw(IGlobeContext gc)
        {
            // Paints a 6 by 6 red dot centred on the device point; a point at (100, 50) is filled
            // from (97, 47). Draws counts each call, so tests can tell whether the canvas painted
            // the shape.
            Point p = gc.ToDev(_Position);
            gc.Graphics.FillEllipse(Brushes.Red, p.X - 3, p.Y - 3, 6, 6);
            Draws++;
        }
    }
}
