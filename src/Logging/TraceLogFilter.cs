using System.Diagnostics;

namespace Torrimex.Navsuite.Logging
{
    /// <summary>
    /// Writes log lines to System.Diagnostics.Trace when they are at or above the filter's level.
    /// </summary>
    public class TraceLogFilter
    {
        public static readonly TraceLogFilter Default = new TraceLogFilter();

        public TraceLevel Level { get; set; } = TraceLevel.Info;

        public void WriteLine(TraceLevel level, string format, params object[] args)
        {
            if (level != TraceLevel.Off && level <= Level)
            {
                Trace.WriteLine(string.Format(format, args), level.ToString());
            }
        }
    }
}
