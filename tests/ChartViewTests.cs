/*
 * Tests the chart canvas through its public surface: converting between pixels and globe
 * positions, setting scale, centre and azimuth, panning, scale state and info text, dragging,
 * following own ship, drawing layers, and teardown. Each test builds its own canvas with the
 * shared Canvas helper, and the assertions need it to start as a 400 by 300 view at 1:20,000 with
 * Harbour at pixel (200, 150). Mouse raises control events by name, and Field reads private fields
 * declared on ChartCanvas, so renaming those members breaks these tests.
 */
using AxCMGeoCtlLib;
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Navsuite.Geo;
using Torrimex.Navsuite.PPI;
using Torrimex.Navsuite.SharedLocalModules;
using Torrimex.Navsuite.UICanvas;
using Torrimex.Navsuite.Applications.AbstractChart;
using Torrimex.Toolkit.SettingsPanel;
using Xunit;
using static Torrimex.Navsuite.Applications.Chart.CMap.Tests.TestChart;

namespace Torrimex.Navsuite.Applications.Chart.CMap.Tests
{
    public class ChartViewTests
    {
        [Fact]
        public void ContextConvertsBetweenScreenAndGlobe()
        {
            using (CMapCanvas canvas = Canvas())
            {
                IGlobeContext gc = canvas.GetContext();
                // The new canvas is centred on Harbour, so Harbour falls on the middle pixel of
                // the 400 by 300 view.
                Assert.Equal(new Point(200, 150), gc.ToDev(Harbour));
                // This point lies a little north of Harbour, whose latitude is 50.8, so a smaller
                // Y means the first view is drawn north-up.
                Assert.True(gc.ToDev(P(50.801, -1.100)).Y < 150);
                // A point inside the view must survive the pixel to globe to pixel round trip
                // unchanged.
                Assert.Equal(new Point(50, 60), gc.ToDev(gc.ToGlobe(new Point(50, 60))));
                // (-1, -1) is a point, not the cursor.
                Assert.Equal(new Point(-2, -2), gc.ToDev(gc.ToGlobe(new Point(-1, -1))));

                // The cursor follows mouse moves even with no button held and before
                // RegisterEvents is called.
                Mouse(canvas, "Move", 30, 40, MouseButtons.None);
                Assert.Equal(new Point(30, 40), gc.ToDev(gc.Cursor()));
                PositionShape shape = new PositionShape(Berth);
                // Setting ControlShape alone leaves the cursor at the mouse position.
                canvas.ControlShape = shape;
                Assert.Equal(new Point(30, 40), gc.ToDev(gc.Cursor()));
                canvas.TopLayer.Add(shape);
                // Once the control shape is also on the top layer, Cursor() reports the shape's
                // position instead of the mouse.
                Assert.Equal(gc.ToDev(Berth), gc.ToDev(gc.Cursor()));
            }
        }

        [Fact]
        public void ViewIsSetAndEachPartChangesAlone()
        {
            using (CMapCanvas canvas = Canvas())
            {
                // The azimuth of -30 degrees reads back as 330, so the canvas keeps azimuths in
                // the 0 to 360 range.
                canvas.SetView(25000, P(50.79, -1.11), new Angle(-30));
                Assert.Equal(25000, canvas.MapScale);
                Assert.Equal(330, canvas.Azimuth.InDeg);
                Assert.Equal(50.79, canvas.Center.LatDeg, 6);
                Assert.Equal(-1.11, canvas.Center.LonDeg, 6);
                // The shared dispatcher for this canvas's SettingsID mirrors the view, so other
                // modules see the same scale.
                ChartDispatcher shared = SharedModuleManager.ChartHandler.Dispatcher(canvas.SettingsID);
                Assert.Equal(25000, shared.MapScale);

                // Scale and azimuth each change on their own here, and the centre must stay where
                // it was.
                canvas.MapScale = 50000;
                canvas.Azimuth = new Angle(90);
                Assert.Equal(50.79, canvas.Center.LatDeg, 6);
                Assert.Equal(-1.11, canvas.Center.LonDeg, 6);
                Assert.Equal(50000, shared.MapScale);

                canvas.Center = Harbour;
                Assert.Equal(90, canvas.Azimuth.InDeg);
                Assert.Equal(50000, canvas.MapScale);
                Assert.Equal(50.8, shared.Center.LatDeg, 6);
                // Rotate sets the azimuth to the given angle and returns the signed turn from the
                // old one: from 90 to 30 it returns -60.
                Assert.Equal(-60, canvas.Rotate(new Angle(30)).InDeg, 9);
                Assert.Equal(30, canvas.Azimuth.InDeg);
            }
        }

        [Fact]
        public void PanMovesByHalfTheViewTopAndLeftWinning()
        {
            using (CMapCanvas canvas = Canvas())
            {
                IGlobeContext gc = canvas.GetContext();
                // Centre is not a pan direction, so the offset is zero and Harbour stays on the
                // middle pixel.
                Assert.Equal(Size.Empty, canvas.Pan(CanvasArea.Centre));
                Assert.Equal(new Point(200, 150), gc.ToDev(Harbour));

                // Panning right moves by half the 400 pixel width and not at all vertically.
                Assert.Equal(new Size(200, 0), canvas.Pan(CanvasArea.Right));
                Assert.Equal(new Point(2, 152), gc.ToDev(Harbour));

                canvas.Center = Harbour;
                // With all four flags set, Top wins over Bottom and Left wins over Right, giving
                // half the width and half the height, both negative.
                Assert.Equal(new Size(-200, -150), canvas.Pan(CanvasArea.Top | CanvasArea.Bottom | CanvasArea.Left | CanvasArea.Right));
                Assert.Equal(new Point(402, 302), gc.ToDev(Harbour));
            }
        }

        [Fact]
        public void ScaleStateComesFromTheBoundsThenTheChart()
        {
            using (CMapCanvas canvas = Canvas())
            {
                // At the starting 1:20,000 the scale is within bounds, and the chart reports it as
                // usable.
                Assert.Equal(ScaleState.Usable, canvas.ScaleState);
                // Scales below the lower bound (more zoomed in) report Max, and scales above the
                // upper bound report Min, without asking the chart.
                canvas.MapScale = 500;
                Assert.Equal(ScaleState.Max, canvas.ScaleState);
                canvas.MapScale = 100 * 1000 * 1000;
                Assert.Equal(ScaleState.Min, canvas.ScaleState);
                // 5000 lies within the bounds, so the chart decides, and it reports overscale,
                // which also maps to Max.
                canvas.MapScale = 5000;
                Assert.Equal(ScaleState.Max, canvas.ScaleState);
                // InfoText only changes when UpdateInfoBar is called, and it then adds the
                // overscale note after the depth units.
                canvas.UpdateInfoBar();
                Assert.Equal("1:5,000  Depths in metres  Overscale", canvas.InfoText);
                // The chart says Far here, which CM93 counts as usable.
                canvas.MapScale = 300000;
                Assert.Equal(ScaleState.Usable, canvas.ScaleState);
            }
        }

        [Fact]
        public void DraggingKeepsTheGrabbedPositionUnderTheMouse()
        {
            using (CMapCanvas canvas = Canvas())
            {
                // The mouse handlers for dragging are attached by RegisterEvents.
                canvas.RegisterEvents();
                Viewport viewport = (Viewport)Field(canvas, typeof(ChartCanvas), "_Viewport");
                // Pressing at Harbour's pixel grabs Harbour and starts browsing.
                Mouse(canvas, "Down", 200, 150);
                Assert.True(viewport.Browsing);
                Mouse(canvas, "Move", 260, 120);
                Mouse(canvas, "Up", 250, 110);
                Assert.False(viewport.Browsing);
                // Harbour ends up under the release point, not the last move point, so the view
                // follows the mouse right up to the button release.
                Assert.Equal(new Point(250, 110), canvas.GetContext().ToDev(Harbour));
                // Moving without a button held moves nothing.
                Mouse(canvas, "Move", 10, 10, MouseButtons.None);
                Assert.Equal(new Point(250, 110), canvas.GetContext().ToDev(Harbour));

                // A new implementation takes the old one's place and its mouse.
                canvas.Implementation = new AxCMapGeoControl { Dock = DockStyle.Fill };
                canvas.SetView(20000, Harbour, new Angle(0));
                // The canvas hands the mouse to the new control, and Control must return it.
                Assert.Same(canvas.Implementation, Control(canvas));
                Mouse(canvas, "Down", 200, 150);
                Mouse(canvas, "Up", 250, 110);
                Assert.Equal(new Point(250, 110), canvas.GetContext().ToDev(Harbour));
                // CleanUp comes before the using block ends because events were registered.
                canvas.CleanUp();
            }
        }

        [Fact]
        public void OwnShipIsFollowedUnlessBrowsing()
        {
            using (CMapCanvas canvas = Canvas())
            {
                canvas.RegisterEvents();
                canvas.Orientation = SharedLocalModules.Orientation.CourseUp;
                // Course changes smaller than the 10 degree delay do not turn the view: the course
                // of 8 leaves azimuth 0, while 20 turns it to 20.
                canvas.SetAngleDelay(new Angle(10));
                canvas.SetCenterRadius(50);
                SharedModuleManager.PublishOwnShip(Harbour, new Vector(new Angle(8), Speed.Knots(6)));
                Assert.Equal(0, canvas.Azimuth.InDeg);
                SharedModuleManager.PublishOwnShip(Harbour, new Vector(new Angle(20), Speed.Knots(6)));
                Assert.Equal(20, canvas.Azimuth.InDeg);

                // This point is 180 pixels right of centre, well beyond the centre radius of 50.
                GlobePoint away = canvas.GetContext().ToGlobe(new Point(380, 150));
                Mouse(canvas, "Down", 5, 5);
                SharedModuleManager.PublishOwnShip(away, new Vector(new Angle(20), Speed.Knots(6)));
                // While the button is held the view is browsing, so the ship's new position does
                // not pull the view along.
                Assert.Equal(new Point(380, 150), canvas.GetContext().ToDev(away));
                Mouse(canvas, "Up", 5, 5);

                canvas.SetLookAheadRadius(40);
                canvas.VesselOffset = VesselOffsetEnum.LookAhead;
                SharedModuleManager.PublishOwnShip(away, new Vector(new Angle(20), Speed.Knots(6)));
                // In look-ahead mode under course-up, the ship is expected straight below the
                // centre, 60 pixels down.
                Assert.Equal(new Point(200, 210), canvas.GetContext().ToDev(away));

                canvas.UnregisterEvents();
                SharedModuleManager.PublishOwnShip(Harbour, new Vector(new Angle(200), Speed.Knots(6)));
                // After UnregisterEvents, a course of 200 no longer turns the view, so the azimuth
                // stays 20.
                Assert.Equal(20, canvas.Azimuth.InDeg);
                canvas.CleanUp();
            }
        }

        [Fact]
        public void LayersAreDrawnOverTheChart()
        {
            // The canvas needs a shown form of real size to get a handle and paint.
            using (Form form = new Form { ClientSize = new Size(400, 300) })
            using (CMapCanvas canvas = Canvas())
            {
                canvas.Dock = DockStyle.Fill;
                form.Controls.Add(canvas);
                canvas.RegisterEvents();
                PositionShape shape = new PositionShape(Harbour);
                canvas.TopLayer.Add(shape);
                canvas.RadarOverlayPreference = true;
                canvas.ShowRadarArea = true;
                form.Show();
                Control(canvas).Refresh();
                Assert.True(shape.Draws > 0);
                // The radar picture is a private field of ChartCanvas, and its image size here
                // matches the 300 pixel client height.
                RadarPicture ppi = (RadarPicture)Field(canvas, typeof(ChartCanvas), "_PPI");
                Assert.Equal(300, ppi.ImageSize);

                canvas.CleanUp();
                int draws = shape.Draws;
                Control(canvas).Refresh();
                // After CleanUp, refreshing no longer draws the shape, so the draw count stays the
                // same.
                Assert.Equal(draws, shape.Draws);
            }
        }

        [Fact]
        public void CleanUpLeavesTheProgramAndDisposeReleasesAll()
        {
            // No using block here, because the test disposes the canvas itself, twice.
            CMapCanvas canvas = Canvas();
            CMapSettings settings = (CMapSettings)canvas.Settings;
            Assert.Single(SettingsManager.Instance.Settings, settings);
            canvas.RegisterEvents();
            canvas.CleanUp();
            // CleanUp removes the canvas's settings from the program-wide SettingsManager.
            Assert.DoesNotContain(settings, SettingsManager.Instance.Settings);
            SharedModuleManager.PublishOwnShip(P(50.9, -1.0), new Vector(new Angle(0), Speed.Knots(6)));
            // After CleanUp, own ship updates no longer move the view, so the centre keeps
            // Harbour's latitude.
            Assert.Equal(50.8, canvas.Center.LatDeg, 6);

            canvas.Dispose();
            // A second Dispose must not throw.
            canvas.Dispose();
            Assert.Equal(" settings", settings.ToString());
        }
    }
}
