using System;

namespace Torrimex.Navsuite.Applications.AbstractChart
{
    /// <summary>
    /// A chart's tide diagram, as the host uses it: pick the station and the date, then Redraw.
    /// </summary>
    public interface ITideDiagram
    {
        Guid StationID { get; set; }
        DateTime CurrentUtc { get; set; }
        bool OutputUtc { get; set; }
        string StationName { get; }
        void SetDate(DateTime input);
        void Redraw();
    }
}
