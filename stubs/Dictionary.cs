// Stand-in for the CMap SDK (object dictionary, unit and appearance enums): written for this project
// from its callers, not the maker's code.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace CMapSDKInterop.GeoDict2
{
    /// <summary>
    /// The chart dictionary: class names, attribute codes and names, and the meanings of enumerated values.
    /// </summary>
    public static class GeoDictionary
    {
        private static readonly Dictionary<string, string> Classes = new Dictionary<string, string>
        {
            { "SOUNDG", "Sounding" },
            { "DEPARE", "Depth area" },
            { "WRECKS", "Wreck" },
            { "OBSTRN", "Obstruction" },
            { "UWTROC", "Underwater rock" },
            { "LIGHTS", "Light" },
            { "CURENT", "Current - non-gravitational" },
            { "BERTHS", "Berth" },
            { "T_HMON", "Tide station - harmonic prediction" },
        };

        private static readonly Dictionary<string, KeyValuePair<int, string>> Attributes =
            new Dictionary<string, KeyValuePair<int, string>>();

        private static readonly Dictionary<string, string[]> Enumerations = new Dictionary<string, string[]>
        {
            // Index = value; index 0 is unused.
            { "CATWRK", new[] { "", "non-dangerous wreck", "dangerous wreck", "distributed remains of wreck",
                "wreck showing mast/masts", "wreck showing any portion of hull or superstructure" } },
            { "COLOUR", new[] { "", "white", "black", "red", "green", "blue", "yellow", "grey", "brown",
                "amber", "violet", "orange", "magenta", "pink" } },
        };

        static GeoDictionary()
        {
            Add("CATWRK", 71, "Category of wreck");
            Add("COLOUR", 75, "Colour");
            Add("CURVEL", 84, "Current velocity");
            Add("DRVAL1", 87, "Depth range value 1");
            Add("DRVAL2", 88, "Depth range value 2");
            Add("HEIGHT", 95, "Height");
            Add("MAXLEN", 99, "Maximum length");
            Add("OBJNAM", 116, "Object name");
            Add("ORIENT", 117, "Orientation");
            Add("PICREP", 119, "Pictorial representation");
            Add("SECTR1", 136, "Sector limit one");
            Add("SECTR2", 137, "Sector limit two");
            Add("SIGPER", 142, "Signal period");
            Add("VALNMR", 178, "Value of nominal range");
            Add("VALSOU", 179, "Value of sounding");
            Add("TS_ZONE", 401, "Time zone (hours, positive West)");
            Add("TS_MEAN", 402, "Mean water level");
            Add("TS_AMPL", 403, "Tidal amplitude");
            Add("TS_HWREF", 404, "Time of a high water (UTC)");
        }

        private static void Add(string acronym, int code, string name)
        {
            Attributes[acronym] = new KeyValuePair<int, string>(code, name);
        }

        /// <summary>
        /// The object class's name; the acronym itself when unknown.
        /// </summary>
        public static string ClassName(string classAcronym)
        {
            string name;
            return classAcronym != null && Classes.TryGetValue(classAcronym, out name) ? name : classAcronym;
        }

        /// <summary>
        /// The text of an enumerated attribute value; empty for attributes that are not enumerated.
        /// </summary>
        public static string ValueMeaning(string attributeAcronym, object value)
        {
            string[] meanings;
            if (attributeAcronym == null || value == null || !Enumerations.TryGetValue(attributeAcronym, out meanings))
            {
                return string.Empty;
            }
            double number;
            if (!double.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Float,
                CultureInfo.InvariantCulture, out number))
            {
                return string.Empty;
            }
            int index = (int)Math.Round(number);
            return index > 0 && index < meanings.Length ? meanings[index] : string.Empty;
        }

        internal static int AttributeCode(string acronym)
        {
            KeyValuePair<int, string> entry;
            return Attributes.TryGetValue(acronym, out entry) ? entry.Key : 0;
        }

        internal static string AttributeName(string acronym)
        {
            KeyValuePair<int, string> entry;
            return Attributes.TryGetValue(acronym, out entry) ? entry.Value : acronym;
        }
    }
}

namespace CMapSDKInterop.GeoTypes
{
    public enum DepthHeightUnits
    {
        DepthHeightUnits_Metres,
        DepthHeightUnits_Feet,
        DepthHeightUnits_Fathoms
    }
}

namespace CMapSDKInterop.UserInterface
{
    public enum AppearanceID
    {
        AP_TIDETBL_DEPTHUNITFMT,
        AP_TIDETBL_SPEEDUNITFMT
    }
}
