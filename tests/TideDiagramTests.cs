/*
 * Tests the tide diagram of a test canvas, set to a fixed station and a fixed UTC instant, by
 * reading the text of its private labels. Expected high and low water times come from a
 * fixed-period model. The tests cover local and UTC output, the blank state with tides off, date
 * changes that keep the time of day, and how station times are formatted and roll past midnight.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using CMapSDKInterop.CMCLTides2;
using Xunit;
using static Torrimex.Navsuite.Applications.Chart.CMap.Tests.TestChart;

namespace Torrimex.Navsuite.Applications.Chart.CMap.Tests
{
    public class TideDiagramTests
    {
        /// <summary>
        /// A fixed instant at 06:00 UTC keeps the results independent of the clock.
        /// </summary>
        private static readonly DateTime Now = new DateTime(2026, 12, 14, 6, 0, 0, DateTimeKind.Utc);

        private static string Label(TideDiagram tide, string name)
        {
            return ((Label)Field(tide, typeof(TideDiagram), name)).Text;
        }

        /// <summary>
        /// The station's high waters come every 12.42 hours from 2024-01-01 03:10 UTC.
        /// </summary>
        private static DateTime NextHighWater(DateTime after)
        {
            DateTime reference = new DateTime(2024, 1, 1, 3, 10, 0, DateTimeKind.Utc);
            // The count of periods is rounded up, so the result is the first high water at or
            // after the given time. Thirteen hours after the reference gives 13 / 12.42 ≈ 1.05,
            // rounded up to 2, so the result is the reference plus 24.84 hours.
            return reference.AddHours(12.42 * Math.Ceiling((after - reference).TotalHours / 12.42));
        }

        private static void AssertTime(DateTime expected, string label)
        {
            // Only the time of day is compared, within one minute either way. Text that is not
            // HH:mm, such as "_", makes ParseExact throw.
            TimeSpan shown = DateTime.ParseExact(label, "HH:mm", CultureInfo.InvariantCulture).TimeOfDay;
            Assert.InRange((shown - expected.TimeOfDay).TotalMinutes, -1.0, 1.0);
        }

        private static TideDiagram Diagram(CMapCanvas canvas, bool tides)
        {
            // Tides are switched before the diagram is fetched, and Redraw comes after the station
            // and time are set, ahead of the label checks.
            canvas.TidesCurrents = tides;
            TideDiagram tide = (TideDiagram)canvas.TideDiagram;
            tide.StationID = Station;
            tide.CurrentUtc = Now;
            tide.Redraw();
            return tide;
        }

        [Fact]
        public void DiagramShowsTheStationAndItsNextHighAndLowWater()
        {
            using (CMapCanvas canvas = Canvas())
            using (TideDiagram tide = Diagram(canvas, true))
            {
                DateTime high = NextHighWater(Now);
                // Low water is taken half a period, 6.21 hours, before the high water if that is
                // still after Now, otherwise half a period after it.
                DateTime low = high.AddHours(-6.21) > Now ? high.AddHours(-6.21) : high.AddHours(6.21);
                Assert.Equal("Harbour Entrance", tide.StationName);
                // The station is at UTC+1, so 06:00 UTC shows as 07:00 with "01:00 East", and
                // every expected local time is shifted by one hour.
                Assert.EndsWith("07:00 01:00 East", Label(tide, "lblNowDateValue"));
                AssertTime(high.AddHours(1), Label(tide, "lblTimeValue2"));
                AssertTime(low.AddHours(1), Label(tide, "lblTimeValue3"));
                Assert.Equal("4.70 mtr", Label(tide, "lblWaterLevelValue2"));
                Assert.Equal("0.90 mtr", Label(tide, "lblWaterLevelValue3"));

                // The UTC labels are checked straight after the flag changes, with no further
                // Redraw.
                tide.OutputUtc = true;
                Assert.EndsWith("06:00 UTC", Label(tide, "lblNowDateValue"));
                AssertTime(high, Label(tide, "lblTimeValue2"));
                AssertTime(low, Label(tide, "lblTimeValue3"));
            }
        }

        [Fact]
        public void DiagramStaysBlankWhileTidesAreOff()
        {
            using (CMapCanvas canvas = Canvas())
            using (TideDiagram tide = Diagram(canvas, false))
            {
                Assert.Null(tide.StationName);
                Assert.Equal("_", Label(tide, "lblTimeValue2"));
            }
        }

        [Fact]
        public void SetDateKeepsTheTimeOfDay()
        {
            using (CMapCanvas canvas = Canvas())
            using (TideDiagram tide = Diagram(canvas, true))
            {
                // A local date keeps the station's time of day, 07:00 at UTC+1.
                tide.SetDate(new DateTime(2026, 12, 20));
                Assert.Equal(new DateTime(2026, 12, 20, 6, 0, 0, DateTimeKind.Utc), tide.CurrentUtc);
                Assert.Equal(DateTimeKind.Utc, tide.CurrentUtc.Kind);

                tide.SetDate(new DateTime(2026, 12, 21, 0, 0, 0, DateTimeKind.Utc));
                Assert.Equal(new DateTime(2026, 12, 21), tide.CurrentUtc.Date);
                Assert.Equal(DateTimeKind.Utc, tide.CurrentUtc.Kind);
                // A Local-kind time is refused, while the date-only value above, with unspecified
                // kind, was accepted.
                Assert.Throws<ApplicationException>(() => tide.CurrentUtc = new DateTime(2026, 12, 14, 6, 0, 0, DateTimeKind.Local));
            }
        }

        [Fact]
        public void StationTimesShowTheZoneAndPassMidnight()
        {
            using (CMapCanvas canvas = Canvas())
            using (TideDiagram tide = Diagram(canvas, true))
            {
                DateTime dt = new DateTime(2026, 12, 14, 10, 0, 0);
                // A negative zone offset is shown as East and a positive one as West. A zero
                // offset gets no direction word, only a trailing space.
                Assert.EndsWith("10:00 05:30 East", tide.StationDateStr(dt, -5.5));
                Assert.EndsWith("10:00 05:45 West", tide.StationDateStr(dt, 5.75));
                Assert.EndsWith("10:00 00:00 ", tide.StationDateStr(dt, 0.0));

                // The engine reports 24.5 hours at UTC+1 as 25.5 hours of the 14th.
                ICMCLTidalHLW engine = (ICMCLTidalHLW)Field(tide, typeof(TideDiagram), "_TidalHLW");
                engine.Tidal_InitCurrentDateTime(2026, 12, 14, 24.5);
                double zone;
                Assert.Equal(new DateTime(2026, 12, 15, 1, 30, 0), tide.GetStationDateTime(false, out zone));
                // The zone is reported as -1 for the station's UTC+1, the same sign rule as East
                // above.
                Assert.Equal(-1.0, zone);
                // Exactly 24 hours, and minutes that round up to the next hour.
                engine.Tidal_InitCurrentDateTime(2026, 12, 14, 23.0);
                Assert.Equal(new DateTime(2026, 12, 15), tide.GetStationDateTime(false, out zone));
                engine.Tidal_InitCurrentDateTime(2026, 12, 14, 8.996);
                // 8.996 hours plus the one-hour offset is 9.996 hours, or 9 h 59.76 min, which is
                // shown as 10:00.
                Assert.Equal(new DateTime(2026, 12, 14, 10, 0, 0), tide.GetStationDateTime(false, out zone));
            }
        }
    }
}
