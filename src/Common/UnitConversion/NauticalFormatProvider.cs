using System;
using System.Collections.Generic;
using System.Globalization;

namespace Torrimex.Navsuite.Common.UnitConversion
{
    /// <summary>
    /// A unit of a quantity: its name, the symbol shown after values, and how many of it make one
    /// SI unit (metre, metre per second, degree).
    /// </summary>
    public class Unit
    {
        public Unit(string name, string symbol, double perSI)
        {
            Name = name;
            Symbol = symbol;
            PerSI = perSI;
        }

        public string Name { get; private set; }
        public string Symbol { get; private set; }
        public double PerSI { get; private set; }
    }

    /// <summary>
    /// The units of one quantity and the one the user has chosen.
    /// </summary>
    public class UnitInfo
    {
        private readonly Unit[] _Units;
        private Unit _Current;

        public UnitInfo(params Unit[] units)
        {
            _Units = units;
            _Current = units[0];
        }

        /// <summary>
        /// The name of the unit values are shown in, e.g. "Meters", or "24L" / "12L" for TimeLocal.
        /// </summary>
        public string CurrentUnit
        {
            get { return _Current.Name; }
            set
            {
                Unit unit = Find(value);
                if (unit == null)
                {
                    throw new ArgumentException("Unknown unit " + value);
                }
                _Current = unit;
            }
        }

        public string CurrentDisplayUnit
        {
            get { return _Current.Name; }
        }

        internal Unit Current
        {
            get { return _Current; }
        }

        internal Unit Find(string name)
        {
            return Array.Find(_Units, u => u.Name == name);
        }
    }

    /// <summary>
    /// Formats SI values in the user's units. A format "ns.Quantity[.Unit][.Option]...[.+u][[number format]]"
    /// converts the value to the named unit, or else the quantity's current one, formats it with the
    /// bracketed number format and, with +u, appends the unit's symbol. Options: Pos shows a bearing
    /// from 0 to 360; Var would apply the magnetic variation, of which nothing is known here.
    /// ns.DateLocal shows a date, ns.UTC "UTC+00:00" and the date on a second line. Other formats
    /// are ordinary .NET formats.
    /// </summary>
    public class NauticalFormatProvider : IFormatProvider, ICustomFormatter
    {
        public static readonly NauticalFormatProvider Instance = new NauticalFormatProvider();

        private const string Prefix = "ns.";

        private readonly Dictionary<string, UnitInfo> _Quantities = new Dictionary<string, UnitInfo>
        {
            { "Depth", new UnitInfo(new Unit("Meters", " m", 1.0), new Unit("Feet", " ft", 1.0 / 0.3048), new Unit("Fathoms", " fa", 1.0 / 1.8288)) },
            { "Speed", new UnitInfo(new Unit("Knots", " kn", 3600.0 / 1852.0), new Unit("MetersPerSecond", " m/s", 1.0)) },
            { "DistanceSmall", new UnitInfo(new Unit("Meters", " m", 1.0), new Unit("Feet", " ft", 1.0 / 0.3048)) },
            { "DistanceLarge", new UnitInfo(new Unit("NauticalMiles", " NM", 1.0 / 1852.0), new Unit("Kilometers", " km", 0.001)) },
            { "Bearing", new UnitInfo(new Unit("Degrees", "°", 1.0)) },
            { "TimeLocal", new UnitInfo(new Unit("24L", "", 1.0), new Unit("12L", "", 1.0)) },
        };

        public UnitInfo GetUnitInfo(string quantity)
        {
            return _Quantities[quantity];
        }

        public object GetFormat(Type formatType)
        {
            return formatType == typeof(ICustomFormatter) ? this : null;
        }

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            if (format == null || !format.StartsWith(Prefix))
            {
                IFormattable formattable = arg as IFormattable;
                return formattable != null ? formattable.ToString(format, culture) : Convert.ToString(arg, culture);
            }

            string numberFormat = null;
            int bracket = format.IndexOf('[');
            if (bracket >= 0)
            {
                numberFormat = format.Substring(bracket + 1, format.LastIndexOf(']') - bracket - 1);
                format = format.Substring(0, bracket);
            }
            string[] parts = format.Substring(Prefix.Length).Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            switch (parts[0])
            {
                case "DateLocal":
                    return ((DateTime)arg).ToString("d", culture);
                case "UTC":
                    return "UTC+00:00\n" + ((DateTime)arg).ToString("d", culture);
            }

            UnitInfo info = GetUnitInfo(parts[0]);
            Unit unit = info.Current;
            bool symbol = false;
            bool positive = false;
            for (int i = 1; i < parts.Length; i++)
            {
                if (parts[i] == "+u")
                {
                    symbol = true;
                }
                else if (parts[i] == "Pos")
                {
                    positive = true;
                }
                else if (info.Find(parts[i]) != null)
                {
                    unit = info.Find(parts[i]);
                }
            }

            double value = Convert.ToDouble(arg, culture) * unit.PerSI;
            if (positive)
            {
                value %= 360.0;
                if (value < 0.0)
                {
                    value += 360.0;
                }
            }
            string text = value.ToString(numberFormat, culture);
            return symbol ? text + unit.Symbol : text;
        }
    }
}
