using System.Collections.Generic;
using System.Diagnostics;
using Torrimex.Navsuite.Geo;
using Torrimex.Navsuite.Logging;

namespace Torrimex.Navsuite.SharedLocalModules
{
    public delegate void AlarmHandler(string id, string text);

    public delegate void OwnShipHandler(GlobePoint position, Vector vector);

    /// <summary>
    /// What the program's modules share: alarms, the chart views' state and the own ship's position.
    /// </summary>
    public static class SharedModuleManager
    {
        private static readonly ChartHandler _ChartHandler = new ChartHandler();

        /// <summary>
        /// Raised for each alarm; the host shows it.
        /// </summary>
        public static event AlarmHandler Alarm;

        /// <summary>
        /// Raised for each own-ship position from the navigation sensors.
        /// </summary>
        public static event OwnShipHandler OwnShip;

        public static ChartHandler ChartHandler
        {
            get { return _ChartHandler; }
        }

        public static void RaiseAlarm(string id)
        {
            RaiseAlarm(id, null);
        }

        public static void RaiseAlarm(string id, string text)
        {
            TraceLogFilter.Default.WriteLine(TraceLevel.Warning, "Alarm {0} {1}", id, text);
            AlarmHandler alarm = Alarm;
            if (alarm != null)
            {
                alarm(id, text);
            }
        }

        /// <summary>
        /// Hands a new own-ship position to every view that listens.
        /// </summary>
        public static void PublishOwnShip(GlobePoint position, Vector vector)
        {
            OwnShipHandler ownShip = OwnShip;
            if (ownShip != null)
            {
                ownShip(position, vector);
            }
        }
    }

    /// <summary>
    /// The state the chart views share with the rest of the program.
    /// </summary>
    public class ChartHandler
    {
        private readonly Dictionary<string, ChartDispatcher> _Views = new Dictionary<string, ChartDispatcher>();

        public ChartPalette ChartPalette { get; set; }

        /// <summary>
        /// The shared state of one view, by its settings id.
        /// </summary>
        public ChartDispatcher Dispatcher(string settingsId)
        {
            lock (_Views)
            {
                ChartDispatcher view;
                if (!_Views.TryGetValue(settingsId, out view))
                {
                    view = new ChartDispatcher();
                    _Views.Add(settingsId, view);
                }
                return view;
            }
        }
    }

    /// <summary>
    /// A chart view's position and scale, as the rest of the program sees them.
    /// </summary>
    public class ChartDispatcher
    {
        public GlobePoint Center { get; set; }

        public double MapScale { get; set; }
    }
}
