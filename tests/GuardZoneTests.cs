/*
 * Tests the guard zone alarm, which is raised through the static SharedModuleManager.Alarm event.
 * Each test subscribes Record, which stores every alarm as "id text", and unsubscribes in a
 * finally block so later tests do not get these alarms. The first test triggers the alarm by
 * publishing an own ship position. The second calls the private antigrounding handler through
 * reflection with hand-built events. The last test checks the layout of the objects dialog and
 * what closing it releases.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using AxCMGeoCtlLib;
using Torrimex.Navsuite.Geo;
using Torrimex.Navsuite.SharedLocalModules;
using Xunit;
using static Torrimex.Navsuite.Applications.Chart.CMap.Tests.TestChart;

namespace Torrimex.Navsuite.Applications.Chart.CMap.Tests
{
    public class GuardZoneTests
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so each test starts with an
        /// empty list.
        /// </summary>
        private readonly List<string> _Alarms = new List<string>();

        private void Record(string id, string text)
        {
            _Alarms.Add(id + " " + text);
        }

        [Fact]
        public void DangerAheadRaisesTheAlarmWhileTheZoneIsOn()
        {
            CMapCanvas canvas = Canvas();
            SharedModuleManager.Alarm += Record;
            try
            {
                canvas.RegisterEvents();
                canvas.GuardZone = true;
                Vector east = new Vector(new Angle(90), Speed.Knots(10));
                // Own ship is moving east at 10 knots from this position, and the zone is on, so
                // one alarm with text "1" is expected.
                SharedModuleManager.PublishOwnShip(P(50.8010, -1.1000), east);
                Assert.Equal(new[] { "Vessel.DangerInGuardZone 1" }, _Alarms);
                canvas.GuardZone = false;
                SharedModuleManager.PublishOwnShip(P(50.8010, -1.1000), east);
                // With the zone off, the same update raises no second alarm.
                Assert.Single(_Alarms);
            }
            finally
            {
                SharedModuleManager.Alarm -= Record;
                canvas.CleanUp();
                canvas.Dispose();
            }
        }

        [Fact]
        public void OnlyTaskOneWithTheZoneOnRaisesTheAlarm()
        {
            using (CMapCanvas canvas = Canvas())
            {
                // The handler is private, so it is found by name, and renaming it breaks this
                // test.
                MethodInfo handler = typeof(CMapCanvas).GetMethod("axGeoCtl_Antigrounding", BindingFlags.Instance | BindingFlags.NonPublic);
                SharedModuleManager.Alarm += Record;
                try
                {
                    canvas.GuardZone = true;
                    // Only the task 1 events with a null or byte array payload raise an alarm,
                    // giving texts "" and "2". Task 2 and a string payload raise nothing.
                    foreach (object[] e in new[] { new object[] { 2, new byte[40] }, new object[] { 1, null }, new object[] { 1, new byte[45] }, new object[] { 1, "objects" } })
                    {
                        handler.Invoke(canvas, new object[] { null, new _ICMapGeoControlEvents_AntigroundingEvent((int)e[0], e[1]) });
                    }
                    canvas.GuardZone = false;
                    // With the zone off, even a valid task 1 event raises no alarm.
                    handler.Invoke(canvas, new object[] { null, new _ICMapGeoControlEvents_AntigroundingEvent(1, new byte[20]) });
                }
                finally
                {
                    SharedModuleManager.Alarm -= Record;
                }
                Assert.Equal(new[] { "Vessel.DangerInGuardZone ", "Vessel.DangerInGuardZone 2" }, _Alarms);
            }
        }

        [Fact]
        public void ObjectsDialogShowsBothInspectorsAndCloses()
        {
            GuardZoneObjectsForm form = new GuardZoneObjectsForm();
            form.Show();
            Assert.Same(form.GZObjects, form.GZObjects.axDanger.Parent);
            Assert.Equal(DockStyle.Left, form.GZObjects.axDanger.Dock);
            Assert.Equal(DockStyle.Right, form.GZObjects.axWarning.Dock);
            form.Close();
            // Closing the dialog disposes the form and clears its axWarning reference, but
            // GZObjects must still be disposed here.
            Assert.True(form.IsDisposed);
            Assert.Null(form.GZObjects.axWarning);
            form.GZObjects.Dispose();
        }
    }
}
