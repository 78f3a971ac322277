using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Torrimex.Toolkit.LanguageTranslation;
using Torrimex.Navsuite.Applications.AbstractChart;
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Common.UnitConversion;
using Torrimex.Navsuite.SharedLocalModules;

using CMAdapter;
using CMapSDKInterop.CMCLTides2;
using CMapSDKInterop.GeoDatabase;
using CMapSDKInterop.GeoDict2;
using CMapSDKInterop.GeoTypes;
using CMapSDKInterop.UserInterface;

namespace Torrimex.Navsuite.Applications.Chart.CMap
{
    /// <summary>
    /// Summary description for TideDiagram.
    /// </summary>
    public partial class TideDiagram : System.Windows.Forms.UserControl, ITideDiagram
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblWaterLevel1;
        private AxCMapTidalDiagram axTideDiagram;
        private Panel pnlText;
        private Label lblTimeValue1;
        private Label lblWaterLevelValue3;
        private Label lblWaterLevelValue2;
        private Label lblWaterLevelValue1;
        private Label lblTimeValue3;
        private Label lblTimeValue2;
        private Label lblGroup2;
        private Label lblGroup1;
        private Label lblWaterLevel3;
        private Label lblWaterLevel2;
        private Label lblNow;
        private Label lblNowDateValue;
        private Label lblUnit;
        private Label lblXAxisTime;
        private Label lblNowWaterLevelValue;
        private Label lblNowWaterLevel;
        private Label lblNowTimeValue;
        private Label lblWarning;

        private readonly string East = LT.Get("East");
        private readonly string West = LT.Get("West");
        private ICMCLTidalHLW _TidalHLW;
        private CMGeoCtlLib.CMapCM93Manager _CM93Manager;
        private CM93v3Database _Database;
        private string _Name = null;
        private Guid _StationID = Guid.Empty;
        private DateTime _CurrentUTC;
        private DepthHeightUnits _Units;
        private bool _OutputUtc = false;

        public TideDiagram()
        {
            InitializeComponent();
            _TidalHLW = (ICMCLTidalHLW)new CMCLTides2Class();
            _CurrentUTC = DateTimeProvider.NSDateTime.Instance.UtcNow;

            // For this product, the cursor row is hidden. The mouse handler still writes to the
            // hidden labels.
            if (AppSettingsHelper.Product == ProductCode.AceAce)
            {
                lblGroup1.Visible = false;
                lblWaterLevel1.Visible = false;
                lblWaterLevelValue1.Visible = false;
                lblTimeValue1.Visible = false;
            }
        }

        public DateTime CurrentUtc
        {
            get
            {
                return _CurrentUTC;
            }
            set
            {
				// Only UTC times are accepted; any other Kind throws.
				if (value.Kind != DateTimeKind.Utc) throw new ApplicationException();
                _CurrentUTC = value;
            }
        }

        /// <summary>
        /// Returns the engine's current time as station local time, with Kind Unspecified. zone is
        /// the engine's offset in hours.
        /// </summary>
        public DateTime GetStationDateTime(bool reinit, out double zone)
        {
            // The time which has previously been set through Tidal_SetGeoObject has already been converted
            // to the station time
            if (reinit)
            {
                // With reinit, the engine's current time is first reset to _CurrentUTC. Without
                // it, the call reads back whatever time the engine last held, which may be a high
                // or low water time set by GetTimeOfNextHighLowWater.
                _TidalHLW.Tidal_InitCurrentDateTime(_CurrentUTC.Year, _CurrentUTC.Month, _CurrentUTC.Day,
                    _CurrentUTC.TimeOfDay.TotalHours);
            }

            int year, month, day;
            double hours;

            _TidalHLW.Tidal_GetCurrentTimeAsLocal(out year, out month, out day, out hours, out zone);

            bool nextDay = false;
            // The tides engine can report an hour of 24 or more for an event on the following day.
            // For example, 30.5 becomes 06:30, and one day is added after the DateTime is built.
            // The hour must be brought below 24 first, or the DateTime constructor throws.
            if (hours >= 24.0) // Special case: the Tides code can return something like 6am on the next day
            {
                hours -= 24.0;
                nextDay = true;
            }
            int hour = (int)hours;
            // Fractional hours become minutes by rounding, so 6.25 gives 06:15 and 9.996 gives
            // 10:00. Seconds are always zero.
            DateTime dt = new DateTime(year, month, day, hour, 0, 0, DateTimeKind.Unspecified).AddMinutes(Convert.ToInt32(60.0 * (hours - hour)));
            if (nextDay)
            {
                dt = dt.AddDays(1.0);
            }
            return dt;
        }

        public void SetDatabaseManager(object mgr)
        {
            _CM93Manager = (CMGeoCtlLib.CMapCM93Manager)mgr;
            ((CMGeoCtlLib.ICMapCM93Manager)_CM93Manager).GetDatabase(null, out object db, out object UIHelper);
            _Database = (CM93v3Database)db;

            // The diagram shares this engine instance, so engine time and GMT settings made here
            // also affect what it draws.
            axTideDiagram.Init(_TidalHLW);
            axTideDiagram.DrawOffset = 3;
        }

        public bool OutputUtc
        {
            get
            {
                return _OutputUtc;
            }

            set
            {
                // The panel redraws only when the mode actually changes.
                if (_OutputUtc != value)
                {
                    _OutputUtc = value;
                    Redraw();
                }
            }
        }

        public string StationName
        {
            get
            {
                return _Name;
            }
        }

        public void SetDate(DateTime input)
        {
            if (input.Kind == DateTimeKind.Utc)
            {
                DateTime timeOnly = DateTimeProvider.NSDateTime.Instance.UtcNow;
                // A UTC input keeps the present UTC wall-clock time and only replaces the date.
                CurrentUtc = new DateTime(input.Year, input.Month, input.Day, timeOnly.Hour, timeOnly.Minute,
                    timeOnly.Second, DateTimeKind.Utc);
            }
            else
            {
                // The pass in local is from the native local time widget. We need to return the UTC time at which 
                // this happens at the station
                double zone;
                // Only the date comes from the widget. The time of day is kept from the station's
                // current local time, so picking a date does not move the clock.
                DateTime oldTime = GetStationDateTime(true, out zone);
                DateTime parameterised = new DateTime(input.Year, input.Month, input.Day, oldTime.Hour, oldTime.Minute,
                    oldTime.Second);
                // Adding zone turns station local time into UTC. ZoneStr treats a positive zone as
                // West, so a station at zone 5 showing 10:00 is 15:00 UTC.
                parameterised = parameterised.AddHours(zone);

                CurrentUtc = DateTime.SpecifyKind(parameterised, DateTimeKind.Utc);
            }
        }

        public string StationDateStr(DateTime dt, double zone)
        {
            string time = DateTimeStrLocal(dt);
            return string.Format("{0:ddd} {1} {2}", dt, time, this.ZoneStr(zone));
        }

        public string UtcDateStr()
        {
            string time = DateTimeStrUtc(_CurrentUTC);
            return string.Format("{0:ddd} {1} UTC", _CurrentUTC, time);
        }

        private string DateTimeStrLocal(DateTime dt)
        {
            string strFormat = NauticalFormatProvider.Instance.GetUnitInfo("TimeLocal").CurrentUnit == "12L" ?
                "hh:mm tt" : "HH:mm";
            return string.Format(NauticalFormatProvider.Instance, "{0:ns.DateLocal} {1:" + strFormat + "}", dt, dt);
        }

        private string DateTimeStrUtc(DateTime dt)
        {
            // Need to supress the UTC offset returned by ns.UTC
            string utcDateTime = string.Format(NauticalFormatProvider.Instance, "{0:ns.UTC}", dt);
            // The text before the first newline holds the UTC offset and is dropped. If there is
            // no newline, IndexOf returns -1 and the whole string is kept.
            string dtOnly = utcDateTime.Substring(utcDateTime.IndexOf('\n') + 1);
            string utcFormat = NauticalFormatProvider.Instance.GetUnitInfo("TimeLocal").CurrentUnit == "12L" ?
                "hh:mm tt" : "HH:mm";
            return dtOnly + string.Format(" {0:" + utcFormat + "}", dt);
        }

        private string ZoneStr(double zone)
        {
            // Negative zones are East and positive zones are West; zero has no suffix. For
            // example, -5.5 gives "05:30 East".
            string dir = zone == 0.0 ? "" : (zone < 0.0 ? East : West);
            zone = Math.Abs(zone);
            int hour = (int)zone;
            // The fraction is rounded to minutes, so 5.75 gives 05:45.
            int minute = Convert.ToInt32(60.0 * (zone - hour));
            return string.Format("{0:00}:{1:00} {2}", hour, minute, dir);
        }

        private bool IsTidesEnabled()
        {
            ICM93v3GeoDatabaseSupplementaryDataManager sda = (ICM93v3GeoDatabaseSupplementaryDataManager)_Database;
            uint state = sda.GetSectionState(SupplementarySectionIDs.PRSP_TIDES);
            // Tides count as enabled only when bit 0 of the section state is set. When it is
            // clear, Redraw does nothing and the labels keep their old text.
            return (0 != (state & 1u));
        }

        private void SetPalette()
        {
            ChartPalette palette = SharedModuleManager.ChartHandler.ChartPalette;
            Color[] aPalette = null;
            switch (palette)
            {
                case ChartPalette.DayBright:
                case ChartPalette.DayWhiteBackground:
                    aPalette = new Color[20];

                    // top level colors 
                    aPalette[0] = Color.FromArgb(0, 0, 0, 0);
                    aPalette[1] = Color.FromArgb(0, 128, 0, 0);
                    aPalette[2] = Color.FromArgb(0, 0, 128, 0);
                    aPalette[3] = Color.FromArgb(0, 192, 128, 0);
                    aPalette[4] = Color.FromArgb(0, 0, 0, 128);
                    aPalette[5] = Color.FromArgb(0, 0, 128, 128);
                    aPalette[6] = Color.FromArgb(0, 128, 0, 128);
                    aPalette[7] = Color.FromArgb(0, 192, 192, 192);
                    aPalette[8] = Color.FromArgb(0, 128, 128, 128);
                    aPalette[9] = Color.FromArgb(0, 255, 0, 0);
                    aPalette[10] = Color.FromArgb(0, 0, 192, 0);
                    aPalette[11] = Color.FromArgb(0, 255, 192, 0);
                    aPalette[12] = Color.FromArgb(0, 0, 0, 255);
                    aPalette[13] = Color.FromArgb(0, 0, 255, 255);
                    aPalette[14] = Color.FromArgb(0, 255, 0, 255);
                    aPalette[15] = Color.FromArgb(0, 255, 255, 255);

                    // general colors for day palettes 
                    aPalette[16] = Color.FromArgb(0, 0, 0, 0);
                    aPalette[17] = Color.FromArgb(0, 128, 128, 128);
                    aPalette[18] = Color.FromArgb(0, 160, 160, 164);
                    aPalette[19] = Color.FromArgb(0, 255, 251, 240);
                    break;
                case ChartPalette.Night:
                    aPalette = new Color[20];

                    // top level colors 
                    aPalette[0] = Color.FromArgb(0, 48, 48, 0);
                    aPalette[1] = Color.FromArgb(0, 64, 0, 0);
                    aPalette[2] = Color.FromArgb(0, 0, 64, 0);
                    aPalette[3] = Color.FromArgb(0, 92, 64, 0);
                    aPalette[4] = Color.FromArgb(0, 0, 0, 128);
                    aPalette[5] = Color.FromArgb(0, 0, 32, 32);
                    aPalette[6] = Color.FromArgb(0, 128, 0, 128);
                    aPalette[7] = Color.FromArgb(0, 32, 32, 32);
                    aPalette[8] = Color.FromArgb(0, 64, 64, 64);
                    aPalette[9] = Color.FromArgb(0, 64, 0, 0);
                    aPalette[10] = Color.FromArgb(0, 0, 64, 0);
                    aPalette[11] = Color.FromArgb(0, 64, 64, 0);
                    aPalette[12] = Color.FromArgb(0, 0, 0, 255);
                    aPalette[13] = Color.FromArgb(0, 0, 64, 64);
                    aPalette[14] = Color.FromArgb(0, 255, 0, 255);
                    aPalette[15] = Color.FromArgb(0, 56, 56, 56);

                    // general colors for night palettes 
                    aPalette[16] = Color.FromArgb(0, 0, 0, 0);
                    aPalette[17] = Color.FromArgb(0, 0, 0, 0);
                    aPalette[18] = Color.FromArgb(0, 64, 64, 64);
                    aPalette[19] = Color.FromArgb(0, 64, 64, 64);
                    break;
            }
            // For any other palette, the control keeps whatever palette it had before.
            if (aPalette != null)
            {
                axTideDiagram.put_Palette(aPalette);
            }
        }
                 
        public Guid StationID
        {
            get
            {
                return _StationID;
            }
            set
            {
                _StationID = value;
            }
        }

        public void Redraw()
        {
            if (IsTidesEnabled())
            {
                SetPalette();
                // The cursor values are reset on every redraw until the mouse next reports a
                // position.
                lblTimeValue1.Text = lblWaterLevelValue1.Text = "_";
                DateTime dateTimeViewpoint = _CurrentUTC;

                double utcHours = dateTimeViewpoint.Hour + dateTimeViewpoint.Minute / 60.0;

                // Date time can be set a number of different ways, depending on which bits of information you have
                // available.
                // When setting the Control:
                //  - which one of (stationId, datetime) 
                // is authorative (settings one sets both)
                // Notes:
                // - When Tidal_InitCurrentDateTime is called, the GeoObject (if set) must have GMT true
                // - when geoObject is set, we automatically update TDL to a correct date time.

                axTideDiagram.CurrentDateTime = dateTimeViewpoint;
                // The engine's current time is set in UTC before the station is attached.
                // Tidal_SetGeoObject then converts it to station time, and
                // GetStationDateTime(false) reads that value back.
                _TidalHLW.Tidal_InitCurrentDateTime(dateTimeViewpoint.Year, dateTimeViewpoint.Month, dateTimeViewpoint.Day,
                                                    utcHours);
                axTideDiagram.IsInputTimeGMT = true;
                _TidalHLW.Tidal_SetInputTimeGMTStatus(1);

                IGeoObject stationObject = ((IGeoDatabase)_Database).GetObjectByGUID(ref _StationID);
                axTideDiagram.SetGeoObject(stationObject);
                // The station object is given to both the diagram control and the engine, so the
                // curve and the label values are computed for the same station.
                _TidalHLW.Tidal_SetGeoObject(stationObject);

                SetDepthUnits();

                lblUnit.Text = DepthHeightUnitStr();
                lblXAxisTime.Text = LT.Get(_OutputUtc ? "_utcTime" : "_stationTime");
                lblWarning.Text = _OutputUtc ? "" : LT.Get("_DSTWarning");

                DateTime stationDateTimeViewpoint;
                double zone;

                if (_OutputUtc)
                {
                    lblNowDateValue.Text = UtcDateStr();
                    lblNowTimeValue.Text = TimeStr(_CurrentUTC);
                }
                else
                {
                    // reinit is false because Tidal_SetGeoObject has just converted the engine
                    // time to station time.
                    stationDateTimeViewpoint = GetStationDateTime(false, out zone);

                    lblNowDateValue.Text = StationDateStr(stationDateTimeViewpoint, zone);
                    lblNowTimeValue.Text = TimeStr(stationDateTimeViewpoint);
                }

                // Now update Cursor & Next H/L water labels
                double level;
                // This predicts the level at the engine's current time, so it has to run before
                // GetTimeOfNextHighLowWater moves that time.
                _TidalHLW.Tidal_PredictSingle(out level);
                lblNowWaterLevelValue.Text = DepthHeightStr(level);

                DateTime timeHW, timeLW;
                double levelHW, levelLW;

                // When the search fails, the high and low water labels keep their previous text.
                if (GetTimeOfNextHighLowWater(out timeHW, out levelHW, out timeLW, out levelLW))
                {
                    lblTimeValue2.Text = TimeStr(timeHW);
                    lblTimeValue3.Text = TimeStr(timeLW);
                    lblWaterLevelValue2.Text = DepthHeightStr(levelHW);
                    lblWaterLevelValue3.Text = DepthHeightStr(levelLW);
                }

                IGeoAttribute attr = stationObject.GetAttribute(CMapDataXML.ObjectNameCode);
                attr.VariantValue(out object vt);
                _Name = vt as string;

                // GetTimeOfNextHighLowWater moves the engine time and forces output to GMT. Both
                // are restored here before the diagram redraws.
                _TidalHLW.Tidal_InitCurrentDateTime(dateTimeViewpoint.Year, dateTimeViewpoint.Month, dateTimeViewpoint.Day, utcHours);
                axTideDiagram.IsOutputTimeGMT = _OutputUtc;
                // The output mode is applied only after the search, because the search sets output
                // to GMT itself.
                _TidalHLW.Tidal_SetOutputTimeGMTStatus(_OutputUtc ? (byte)1 : (byte)0);

                axTideDiagram.Redraw();
            }
        }

        private bool GetTimeOfNextHighLowWater(out DateTime timeHW, out double levelHW, out DateTime timeLW, out double levelLW)
        {
            // On a false return, the levels are 0 and the times are default(DateTime).
            levelHW = levelLW = 0.0;
            timeHW = timeLW = new DateTime();
            ArrayList HWaters = new ArrayList();
            ArrayList LWaters = new ArrayList();

            // We are in UTC mode. But methodology assumes we are in Local mode. Sort of...
            // what we really want to do it get all the info for the day in UTC time. We are going to have
            // to ask for data for the next 3 days to be sure to get all the hits in a given UTC day.

            DateTime dt = _CurrentUTC;
            bool bHWFound = false;
            bool bLWFound = false;

            // High and low times are fetched in GMT so they can be compared with _CurrentUTC.
            _TidalHLW.Tidal_SetOutputTimeGMTStatus(1);
            // This runs at most three passes, with i at 2, 1 and 0. Each pass moves the engine one
            // day further on.
            for (int i = 3; i-- > 0; )
            {
                // Any nonzero status from the engine ends the search with false.
                if (ACMCLTidalHLW.Tidal_GetTimesOfHighLow(_TidalHLW, HWaters, LWaters) != 0)
                {
                    return false;
                }

                // Now find the first high/low waters greater than our configured date
                for (int j = 0; j < HWaters.Count && !bHWFound; ++j)
                {
                    WaterLevels waterMark = (WaterLevels)HWaters[j];
                    timeHW = FromTidesWaterLevels(waterMark);

                    // Have to be greater than because we want to find water marks which fall AFTER the
                    // current viewpoint
                    if (timeHW > _CurrentUTC)
                    {
                        if (!_OutputUtc)
                        {
                            // Converting to station time re-initialises the engine to this event.
                            // That is why the next day is set explicitly at the end of the pass,
                            // and why Redraw re-initialises afterwards.
                            _TidalHLW.Tidal_InitCurrentDateTime(waterMark.Year, waterMark.Month,
                                                                waterMark.Day, waterMark.Hours);
                            timeHW = GetStationDateTime(false, out double zone);
                        }

                        bHWFound = true;
                        levelHW = waterMark.WaterLevel;
                    }
                }

                for (int j = 0; j < LWaters.Count && !bLWFound; ++j)
                {
                    WaterLevels waterMark = (WaterLevels)LWaters[j];
                    timeLW = FromTidesWaterLevels(waterMark);

                    // Have to be greater than because we want to find water marks which fall AFTER the
                    // current viewpoint
                    if (timeLW > _CurrentUTC)
                    {
                        if (!_OutputUtc)
                        {
                            _TidalHLW.Tidal_InitCurrentDateTime(waterMark.Year, waterMark.Month,
                                                                waterMark.Day, waterMark.Hours);
                            timeLW = GetStationDateTime(false, out double zone);
                        }

                        bLWFound = true;
                        levelLW = waterMark.WaterLevel;
                    }
                }

                // Have we found a valid result, if so return it
                if (bHWFound)
                {
                    // The method returns only when both a high and a low have been found. Each is
                    // the first one after the current time, so they may come from different
                    // passes.
                    if (bLWFound)
                    {
                        return true;
                    }
                }

                // increment date by a day
                dt = dt.AddDays(1.0);
                // The next day keeps the same UTC time of day.
                _TidalHLW.Tidal_InitCurrentDateTime(dt.Year, dt.Month, dt.Day, dt.Hour + dt.Minute /60.0);
                // The lists are cleared so the next pass does not scan the previous day's events
                // again.
                HWaters.Clear();
                LWaters.Clear();
            }

            // If three passes find no high or low water after the current time, the outputs keep
            // their default values or a partial match.
            return false;
        }

        private DateTime FromTidesWaterLevels(WaterLevels waterLevel)
        {
            // We know the exact time in UTC, but if we want to convert to an offset, we need to apply a delta
            // The problem is overlapping days. We need to clamp the time to between 0 and 23:59:59. WaterLevel.Hours
            // Is presented to use as a strange double; e.g.9.0666666666666664 to represent the time. Instead of
            // messing with that, let's just to a take the day, ignoring time and then fill in the  hours mins and 
            // secs.
            // Failing to get the right time leads to wonky H/L water moving around on the graph because it is too
            // far out.

            double h = waterLevel.Hours % 24;
            return new DateTime(waterLevel.Year, waterLevel.Month, waterLevel.Day, (int)h,
                                        (int)((h - (int)h) * 60), 0, 0, DateTimeKind.Utc);
        }

        private string DepthHeightStr(double val)
        {
            switch (_Units)
            {
                case DepthHeightUnits.DepthHeightUnits_Fathoms:
                    return val.ToString("0.00", LT.NumberFmt) + " fa";
                case DepthHeightUnits.DepthHeightUnits_Feet:
                    return val.ToString("0.0", LT.NumberFmt) + " ft";
                default:
                    return val.ToString("0.00", LT.NumberFmt) + " mtr";
            }
        }

        private string DepthHeightUnitStr()
        {
            return NauticalFormatProvider.Instance.GetUnitInfo("Depth").CurrentDisplayUnit;
        }

        private void SetDepthUnits()
        {
            // Any display unit other than Feet or Fathoms falls back to metres.
            _Units = DepthHeightUnits.DepthHeightUnits_Metres;  // default
            switch (NauticalFormatProvider.Instance.GetUnitInfo("Depth").CurrentDisplayUnit)
            {
                case "Feet":
                    _Units = DepthHeightUnits.DepthHeightUnits_Feet;
                    break;
                case "Fathoms":
                    _Units = DepthHeightUnits.DepthHeightUnits_Fathoms;
                    break;
            }

            object v = _Units;
            // The diagram's own depth format follows the same unit as the labels.
            axTideDiagram.put_Setting(AppearanceID.AP_TIDETBL_DEPTHUNITFMT, ref v);
            v = "%.2f";
            axTideDiagram.put_Setting(AppearanceID.AP_TIDETBL_SPEEDUNITFMT, ref v);
        }

        private void axTideDiagram_MouseAction(object sender, CMapSDKInterop.CMCLTides2._ICMCLTidalDiagramEvents_MouseActionEvent e)
        {
            // The cursor time is shown exactly as the control reports it, with no zone conversion
            // here.
            DateTime dt = new DateTime(e.Year, e.Month, e.Day, e.Hours, e.Minutes, 0, DateTimeKind.Unspecified);
            lblTimeValue1.Text = TimeStr(dt);
            lblWaterLevelValue1.Text = DepthHeightStr(e.TideHeight);
        }

        private string TimeStr(DateTime dt)
        {
            string format = NauticalFormatProvider.Instance.GetUnitInfo("TimeLocal").CurrentUnit == "12L" ?
                "hh:mm tt" : "HH:mm";
            // 12-hour or 24-hour display follows the TimeLocal unit setting, in the current
            // culture.
            return dt.ToString(format);
        }
    }
}
