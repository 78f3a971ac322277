using System;
using System.Reflection;
using Torrimex.Toolkit.SettingsPanel;

namespace Torrimex.Navsuite.SharedLocalModules
{
    /// <summary>
    /// A chart's settings.
    /// </summary>
    public interface IChartSettings
    {
        IChartSettings CopyTo(IChartSettings settings);
    }

    public static class ChartSettings
    {
        /// <summary>
        /// Copies every [Setting] property that both settings objects have, by name and type.
        /// </summary>
        public static void CopyTo(IChartSettings from, IChartSettings to)
        {
            foreach (PropertyInfo source in from.GetType().GetProperties())
            {
                if (!source.IsDefined(typeof(SettingAttribute), true) || !source.CanRead)
                {
                    continue;
                }
                PropertyInfo target = to.GetType().GetProperty(source.Name, source.PropertyType);
                if (target != null && target.CanWrite && target.IsDefined(typeof(SettingAttribute), true))
                {
                    target.SetValue(to, source.GetValue(from, null), null);
                }
            }
        }
    }

    public enum ChartPalette
    {
        DayBright,
        DayWhiteBackground,
        Night
    }

    /// <summary>
    /// How much the chart shows, as the CM93 display detail.
    /// </summary>
    public enum ChartDetail
    {
        Base = 0,
        Standard = 1,
        All = 2
    }

    public enum DepthUnits
    {
        Meters,
        Feet,
        FathomsFeet
    }

    /// <summary>
    /// Light sector lines: none, on, or on with their details.
    /// </summary>
    public enum LightSector
    {
        None = 0,
        On = 1,
        Detailed = 2
    }

    public enum VesselGraphics
    {
        Symbol,
        Outline
    }

    public enum Orientation
    {
        NorthUp,
        CourseUp
    }

    /// <summary>
    /// Where the own ship is put when the view recentres on it: in the centre, or back so that
    /// more is seen ahead.
    /// </summary>
    public enum VesselOffsetEnum
    {
        Centered,
        LookAhead
    }

    public enum RangeBearingMode
    {
        Off,
        FromVessel,
        FromCursor
    }

    /// <summary>
    /// How usable the chart's data is at the view's scale.
    /// </summary>
    public enum ScaleState
    {
        Usable = 0,
        Far = 1,
        Max = 2,
        Min = 4
    }
}
