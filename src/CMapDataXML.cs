using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using CMapSDKInterop.GeoDatabase;
using CMapSDKInterop.GeoDict2;

namespace Torrimex.Navsuite.Applications.Chart.CMap {
	/// <summary>
	/// CMapDataXML.
	/// </summary>
	internal class CMapDataXML {
		/// <summary>
		/// The attribute code of an object's name (OBJNAM).
		/// </summary>
		internal const int ObjectNameCode = 116;

		#region Constructor
		internal CMapDataXML() {
		}
		#endregion

		// This function is defective since it doesn't actually parse the xml string
		// and simply does a do-all replace.
		private string Localize(string xml) {
			return xml.Replace("Name = \"", "NationalName=\"").Replace("ValueDictionary = \"","ValueNationalDictionary=\"");
		}

		/// <summary>
		/// Describes the chart objects of the records as XML: a GeoObject element an object, holding a
		/// GeoAttribute element an attribute with its AttributeValue. Quick info lists only each
		/// object's name; a language other than English gets the national names. With no objects the
		/// result is an empty string.
		/// </summary>
		internal string GenerateXML(GOGUID[] objects, bool quickInfo, CultureInfo language) {
			StringBuilder xml = new StringBuilder("<GeoObjects>");
			int count = 0;
			foreach (GOGUID record in objects) {
				IGeoDatabase database = (IGeoDatabase)Marshal.GetObjectForIUnknown(record.IUnkGeoDb);
				Guid id = record.GUID;
				IGeoObject geoObject = database.GetObjectByGUID(ref id);
				if (geoObject == null) {
					continue;
				}
				count++;
				xml.AppendFormat("<GeoObject Acronym=\"{0}\" Name = \"{1}\">", SecurityElement.Escape(geoObject.ClassAcronym),
					SecurityElement.Escape(GeoDictionary.ClassName(geoObject.ClassAcronym)));
				for (int i = 0; i < geoObject.AttributeCount; i++) {
					IGeoAttribute attribute = geoObject.GetAttributeByIndex(i);
					if (quickInfo && attribute.Code != ObjectNameCode) {
						continue;
					}
					object value;
					attribute.VariantValue(out value);
					xml.AppendFormat("<GeoAttribute Acronym=\"{0}\" Name = \"{1}\"><AttributeValue Value=\"{2}\" ValueDictionary = \"{3}\"/></GeoAttribute>",
						SecurityElement.Escape(attribute.Acronym), SecurityElement.Escape(attribute.Name),
						SecurityElement.Escape(Convert.ToString(value, CultureInfo.InvariantCulture)),
						SecurityElement.Escape(GeoDictionary.ValueMeaning(attribute.Acronym, value)));
				}
				xml.Append("</GeoObject>");
			}
			if (count == 0) {
				return String.Empty;
			}
			xml.Append("</GeoObjects>");
			return language.TwoLetterISOLanguageName == "en" ? xml.ToString() : Localize(xml.ToString());
		}

		/// <summary>
		/// Rewrites each GeoAttribute's Value in place as display text in the user's units, so it
		/// must run after the document is loaded and before it is shown; a value already rewritten
		/// no longer parses and is left as is.
		/// </summary>
		internal void Conversions(System.Xml.XmlDocument doc) {
            System.Xml.XmlElement root = doc.DocumentElement;

            System.Xml.XPath.XPathNavigator nav = root.CreateNavigator();

            // Height and clearance follow the depth unit choice: metres when depth shows metres,
            // otherwise always feet.
            bool meters = Common.UnitConversion.NauticalFormatProvider.Instance.GetUnitInfo("Depth").CurrentDisplayUnit == "Meters";

            // Loop around geo objects
            System.Xml.XPath.XPathNodeIterator it = nav.Evaluate("//GeoAttribute[AttributeValue/@Value]") as System.Xml.XPath.XPathNodeIterator;
            if (it != null && it.Count > 0) {
                while (it.MoveNext()) {
                    string acronym = it.Current.SelectSingleNode("@Acronym").Value;
                    System.Xml.XPath.XPathNavigator valueNav = it.Current.SelectSingleNode("AttributeValue/@Value");

					bool localize = true; // Flag to determine whether to localize the value
					double val;
                    // Values are written in the invariant culture. Values that do not parse as
                    // numbers, and acronyms with no case below, keep their raw text.
                    if (Double.TryParse(valueNav.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out val)) {
						string format = string.Empty;
						switch (acronym) {
							case "CURVEL":
							case "SPELIM":
								// The raw speed is taken as knots and converted to metres per
								// second before formatting, e.g. 2 knots becomes about 1.03 m/s.
								val = Geo.Speed.Knots(val).InMetersPerSecond;
								format = "{0:ns.Speed.+u[0.0]}";
								break;

							case "MAXDRA":
							case "VALSOU":
							case "DRVAL1":
							case "DRVAL2":
								format = "{0:ns.Depth.+u[0.0]}";
								break;

							case "HEIGHT":
							case "VERCLR":
								format = meters ? "{0:ns.Depth.+u[0.0]}" : "{0:ns.Depth.Feet.+u[0.0]}";
								break;

							case "SECTR1":
							case "SECTR2":
							case "ORIENT":
								format = "{0:ns.Bearing.Var.Pos.+u[000]}";
								break;

							case "MAXLEN":
								format = "{0:ns.DistanceSmall.+u[0.0]}";
								break;

							case "VALNMR":
								// The raw value is taken as nautical miles and converted to
								// metres, e.g. 1.5 NM becomes 2778 m.
								val = Geo.Distance.NM(val).InMeters;
								format = "{0:ns.DistanceLarge.+u[0]}";
								break;

							case "SIGPER":
								format = "{0:0.#} s";
								// A signal period is always shown in seconds, so it bypasses the
								// nautical provider.
								localize = false;
								break;
                        }

						if (format != String.Empty) {
							// A formatting or SetValue failure is swallowed, leaving that
							// attribute's raw value and moving on to the next.
							try {
                                valueNav.SetValue(localize ? String.Format(Common.UnitConversion.NauticalFormatProvider.Instance, format, val) : String.Format(format, val));
							} catch {}
						}
					}
                }
            }
        }
	}
}
