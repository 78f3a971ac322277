/*
 * Tests looking up chart objects at a position and formatting their attributes. FindObjectInfo
 * returns a GeoObjects XML document whose values are already converted to the user's units, and
 * quick mode keeps only the name. FindPhotos returns the bitmaps of the objects at a position.
 * CMapDataXML builds the same XML straight from database object GUIDs, with national names for a
 * non-English culture. Conversions then rewrites each AttributeValue in place by acronym.
 * NauticalFormatProvider handles the "ns." format strings that do the unit conversions.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Xml;
using CMGeoCtlLib;
using Torrimex.Navsuite.Common.UnitConversion;
using Xunit;
using static Torrimex.Navsuite.Applications.Chart.CMap.Tests.TestChart;

namespace Torrimex.Navsuite.Applications.Chart.CMap.Tests
{
    public class ObjectInfoTests
    {
        private static string Value(XmlDocument doc, string acronym)
        {
            // The XPath takes the Value of the first attribute with this acronym, and
            // SelectSingleNode returns null when none matches, so a missing acronym throws here.
            return doc.SelectSingleNode("//GeoAttribute[@Acronym='" + acronym + "']/AttributeValue/@Value").Value;
        }

        [Fact]
        public void ObjectInfoListsTheObjectsAtAPositionInTheUsersUnits()
        {
            using (CMapCanvas canvas = Canvas())
            {
                XmlDocument info = canvas.FindObjectInfo(Wreck, false);
                Assert.Equal("WRECKS", info.SelectSingleNode("//GeoObject/@Acronym").Value);
                Assert.Equal("Wreck of the Marta", Value(info, "OBJNAM"));
                // Depths come back in the user's unit, metres by default, with one decimal.
                Assert.Equal("3.2 m", Value(info, "VALSOU"));
                Assert.Equal("dangerous wreck", info.SelectSingleNode("//GeoAttribute[@Acronym='CATWRK']/AttributeValue/@ValueDictionary").Value);

                // Quick mode keeps only one attribute, the object name.
                XmlDocument quick = canvas.FindObjectInfo(Wreck, true);
                Assert.Equal(1, quick.SelectNodes("//GeoAttribute").Count);
                Assert.Equal("Wreck of the Marta", Value(quick, "OBJNAM"));

                // With no objects at the position, the document is returned but has no root
                // element.
                Assert.Null(canvas.FindObjectInfo(P(50.70, -1.30), false).DocumentElement);
            }
        }

        [Fact]
        public void PhotosAreLoadedForTheObjectsAtAPosition()
        {
            using (CMapCanvas canvas = Canvas())
            {
                Bitmap[] photos = canvas.FindPhotos(Berth);
                Assert.Single(photos);
                Assert.Equal(new Size(48, 32), photos[0].Size);
                // A position whose objects have no photos gives an empty array, not null.
                Assert.Empty(canvas.FindPhotos(Wreck));
            }
        }

        [Fact]
        public void GenerateXMLGivesNationalNamesOutsideEnglishAndNothingForNoObjects()
        {
            object database, helper;
            new CMapCM93Manager(File).GetDatabase(null, out database, out helper);
            // The object is identified by the database's IUnknown pointer together with the
            // object's GUID.
            GOGUID wreck = new GOGUID { IUnkGeoDb = Marshal.GetIUnknownForObject(database), GUID = new Guid("c3a0e1f0-5a1b-4d2e-8f00-000000000007") };
            CMapDataXML data = new CMapDataXML();

            // Under German, attributes get a NationalName and values get a
            // ValueNationalDictionary.
            string xml = data.GenerateXML(new[] { wreck }, false, new CultureInfo("de"));
            Assert.Contains("<GeoAttribute Acronym=\"VALSOU\" NationalName=\"", xml);
            Assert.Contains("ValueNationalDictionary=\"", xml);
            Assert.DoesNotContain("Name = ", xml);
            // An empty GUID array gives an empty string rather than an empty document.
            Assert.Equal("", data.GenerateXML(new GOGUID[0], false, new CultureInfo("en")));
        }

        [Fact]
        public void ConversionsFormatEachKindOfValue()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<GeoObjects><GeoObject>" +
                Attribute("CURVEL", "2") + Attribute("VALSOU", "18.288") + Attribute("HEIGHT", "10") +
                Attribute("SECTR1", "-45") + Attribute("MAXLEN", "45") + Attribute("VALNMR", "10") +
                Attribute("SIGPER", "2.5") + Attribute("DRVAL1", "deep") + Attribute("COLOUR", "3") +
                "</GeoObject></GeoObjects>");
            UnitInfo depth = NauticalFormatProvider.Instance.GetUnitInfo("Depth");
            // The depth unit belongs to the shared provider instance, so it is set back to metres
            // in finally to keep other tests unaffected.
            depth.CurrentUnit = "Fathoms";
            try
            {
                new CMapDataXML().Conversions(doc);
            }
            finally
            {
                depth.CurrentUnit = "Meters";
            }
            Assert.Equal("2.0 kn", Value(doc, "CURVEL"));
            // 18.288 m divided by 1.8288 m per fathom is 10.0 fa.
            Assert.Equal("10.0 fa", Value(doc, "VALSOU"));
            // Heights follow the depth unit's system, so with fathoms chosen, 10 m becomes 32.8
            // ft.
            Assert.Equal("32.8 ft", Value(doc, "HEIGHT"));
            // Bearings are shown from 0 to 360: -45 becomes 315°.
            Assert.Equal("315°", Value(doc, "SECTR1"));
            // MAXLEN stays in metres even when depths are in fathoms.
            Assert.Equal("45.0 m", Value(doc, "MAXLEN"));
            Assert.Equal("10 NM", Value(doc, "VALNMR"));
            Assert.Equal("2.5 s", Value(doc, "SIGPER"));
            // Values that are not numbers, and acronyms with no conversion such as COLOUR, are
            // left as they were.
            Assert.Equal("deep", Value(doc, "DRVAL1"));
            Assert.Equal("3", Value(doc, "COLOUR"));

            doc.LoadXml("<GeoObjects><GeoObject>" + Attribute("HEIGHT", "10") + "</GeoObject></GeoObjects>");
            new CMapDataXML().Conversions(doc);
            // With the depth unit back to metres, heights stay in metres.
            Assert.Equal("10.0 m", Value(doc, "HEIGHT"));

            // The document's values are invariant whatever the user's culture.
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                doc.LoadXml("<GeoObjects><GeoObject>" + Attribute("VALSOU", "18.288") + "</GeoObject></GeoObjects>");
                new CMapDataXML().Conversions(doc);
                // 18.288 is read with invariant rules, and only the output follows the German
                // culture's decimal comma.
                Assert.Equal("18,3 m", Value(doc, "VALSOU"));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        private static string Attribute(string acronym, string value)
        {
            return "<GeoAttribute Acronym=\"" + acronym + "\"><AttributeValue Value=\"" + value + "\"/></GeoAttribute>";
        }

        [Fact]
        public void NauticalFormatsConvertFromSI()
        {
            NauticalFormatProvider ns = NauticalFormatProvider.Instance;
            // The format reads ns.<quantity>.<unit>.+u[pattern]: the input is in SI units, +u adds
            // the unit symbol, and the brackets hold the number pattern.
            Assert.Equal("10.00 fa", string.Format(ns, "{0:ns.Depth.Fathoms.+u[0.00]}", 18.288));
            // With no unit named, the current speed unit is used: 1 m/s is about 1.94 knots, shown
            // as 1.9.
            Assert.Equal("1.9", string.Format(ns, "{0:ns.Speed[0.0]}", 1.0));
            // The Pos option maps -90 into 0 to 360, giving 270.
            Assert.Equal("270°", string.Format(ns, "{0:ns.Bearing.Pos.+u[000]}", -90.0));
            Assert.Equal("1.85 km", string.Format(ns, "{0:ns.DistanceLarge.Kilometers.+u[0.00]}", 1852.0));
            // A standard numeric format with no "ns." prefix is formatted as usual.
            Assert.Equal("1.50", string.Format(ns, "{0:0.00}", 1.5));
            Assert.StartsWith("UTC+00:00\n", string.Format(ns, "{0:ns.UTC}", new DateTime(2026, 12, 14, 0, 0, 0, DateTimeKind.Utc)));
        }
    }
}
