/*
 * Exposes the display options of one C-Map chart view as properties. Chart-feature properties read
 * and write presentation parameters or control properties on the ActiveX geo control through small
 * helpers that turn bools into 1 or 0. Application properties forward to the canvas. The
 * constructor stores both objects, registers the instance with the settings manager and then
 * pushes a fixed baseline through the same setters. Dispose unregisters the instance and drops
 * both references, after which any property that touches the control or canvas dereferences null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Torrimex.Navsuite.Geo;
using Torrimex.Navsuite.UICanvas;
using Torrimex.Navsuite.SharedLocalModules;
using AxCMGeoCtlLib;

namespace Torrimex.Navsuite.Applications.Chart.CMap
{
    /// <summary>
    /// Settings for CMap chart. Multiple instances do not share settings.
    /// </summary>
    public class CMapSettings : Torrimex.Navsuite.SharedLocalModules.IChartSettings, IDisposable
    {
        #region Fields

        /// <summary>
        /// Set on the first Dispose call so later calls skip the teardown, and the instance is
        /// unregistered at most once.
        /// </summary>
        private bool _Disposed = false;

        /// <summary>
        /// Our canvas.
        /// </summary>
        private CMapCanvas _Canvas = null;

        /// <summary>
        /// The CMap object that our canvas is based on.
        /// </summary>
        AxCMapGeoControl _GeoControl = null;

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="canvas">Our CMap canvas</param>
        /// <param name="geoControl">CMap viewer object</param>
        public CMapSettings(CMapCanvas canvas, AxCMapGeoControl geoControl)
        {
            // Both fields are assigned before ApplyFixedSettings runs, because it and the property
            // setters it calls read them.
            _Canvas = canvas;
            _GeoControl = geoControl;

            // Registration happens before the baseline is written, so this instance is already
            // registered while ApplyFixedSettings runs.
            Torrimex.Toolkit.SettingsPanel.SettingsManager.Instance.Register(this);
            // With a null geoControl this call changes nothing, and the control keeps whatever
            // state it already had.
            ApplyFixedSettings();
        }

        /// <summary>
        /// Copy the entire (shared + unshared) settings onto another settings object.
        /// </summary>
        public IChartSettings CopyTo(IChartSettings settings)
        {
            // ChartSettings.CopyTo does the copying. The method returns the same target object it
            // was given, so a call can be chained or used inline.
            ChartSettings.CopyTo(this, settings);
            return settings;
        }

        /// <summary>
        /// Apply constant settings that we never want to change.
        /// </summary>
        public void ApplyFixedSettings()
        {
            // The whole baseline is skipped when there is no control. When there is one, the
            // canvas must also be non-null, because the Soundings and ShowCPA setters below go
            // through _Canvas.
            if (_GeoControl != null)
            {
                SetBoolGCP(tagGC_PROPERTY.GCP_PROPPAGE, true); // Not sure why, but folks seem to need this to be on.
                _GeoControl.set_Property(tagGC_PROPERTY.GCP_ORIENTATION, 0); // North-up
                _GeoControl.set_Property(tagGC_PROPERTY.GCP_BACKGROUND_COLOR, 0); // Black
                _GeoControl.set_Property(tagGC_PROPERTY.GCP_ZOOMLIMIT_UPPER, 0); // 0 appears to be no upper limit.
                _GeoControl.set_Property(tagGC_PROPERTY.GCP_ZOOMLIMIT_LOWER, 1000); // We allow users to zoom out an awful lot.
                _GeoControl.set_Property(tagGC_PROPERTY.GCP_ENABLE_ZOOMLIMIT, 1); // Don't let the user to zoom out too far.
                _GeoControl.PutPresentationParam(tagGP_PARAMS.GP_RESPECT_CHART_ORDER, 0); // Off
                _GeoControl.PutPresentationParam(tagGP_PARAMS.GP_TEXT_SHADOW, 1); // On
                _GeoControl.PutPresentationParam(tagGP_PARAMS.GP_NOTE_PRIO, 0); // Turn off overzoom image
                // These lines use the public properties rather than raw parameters, so the
                // inversions in those setters apply. For example, ShallowSoundings = true stores 0
                // in GP_USE_SHALLOW_AREA_COLORS.
                TextNational = false;  // Turn off chart "national" text...user gets hard copy publication instead.
                // The value comes from application settings, so it can differ between runs, unlike
                // the constants around it.
                TextImportant = Torrimex.Navsuite.Common.AppSettingsHelper.ShowNavigationText;  // Turn on essential highway marks.
                // Going through the Soundings setter also reassigns the canvas center, which
                // triggers a redraw during construction.
                Soundings = true; // Show soundings
                SafeContourOnly = false; // Show all depths. This differs from the safety contour.
                // ShowCPA is a canvas property, so this line changes the canvas and not the
                // control.
                ShowCPA = false;
                OverscaleIndicator = false;
                // Written as a double through SetDoubleParam, unlike the integer flags above.
                OverscaleFactor = 1.0;
                ShallowSoundings = true; // Do not blank out soundings at ship's draft. 
                PlainDepthContour = false;  // Use shaded depth contour lines.
                TideInfo = false; // Off by default
                // All four anti-clutter parameters start at 1. The AntiClutter setter later writes
                // only the first two, so the sounding and sounding-form parameters keep this
                // value.
                _GeoControl.PutPresentationParam(tagGP_PARAMS.GP_ANTI_CLUTTER, 1);
                _GeoControl.PutPresentationParam(tagGP_PARAMS.GP_ANTI_CLUTTER_HEADING, 1);
                _GeoControl.PutPresentationParam(tagGP_PARAMS.GP_ANTI_CLUTTER_SOUNDING, 1);
                _GeoControl.PutPresentationParam(tagGP_PARAMS.GP_ANTI_CLUTTER_SOUNDING_FORM, 1);
            }
        }

        #region Properties that control display of chart features

        /// <summary>
        /// Anti-clutter, to hide soundings and headings if they will clutter the chart display.
        /// </summary>
        [Torrimex.Toolkit.SettingsPanel.Setting]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool AntiClutter
        {
            // The stored value is a bool after a set and 1 from the fixed settings; either reads
            // back as what it holds.
            get { return Convert.ToBoolean(_GeoControl.GetPresentationParam(tagGP_PARAMS.GP_ANTI_CLUTTER)); }
            // One value is written to both the general and the heading anti-clutter parameters.
            // The getter reads back only the general one.
            set {
                _GeoControl.PutPresentationParam(tagGP_PARAMS.GP_ANTI_CLUTTER, value);
                _GeoControl.PutPresentationParam(tagGP_PARAMS.GP_ANTI_CLUTTER_HEADING, value);
            }
        }

        /// <summary>
        /// Shallow contour depth setting.
        /// </summary>
        [System.Reflection.Obfuscation(Feature = "renaming")]
        [Torrimex.Toolkit.SettingsPanel.Setting]
        public double ShallowContourDepth
        {
            // Read straight from the control through GetDoubleParam, with no check for a missing
            // control.
            get
            {
                return GetDoubleParam(tagGP_PARAMS.GP_SHDEPTHCONTOUR);
            }
            // SetDoubleParam ignores the write when there is no control.
            set
            {
                SetDoubleParam(tagGP_PARAMS.GP_SHDEPTHCONTOUR, value);
            }
        }

        /// <summary>
        /// Safety contour depth setting.
        /// </summary>
        [Torrimex.Toolkit.SettingsPanel.Setting]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public double SafetyContourDepth
        {
            get
            {
                return GetDoubleParam(tagGP_PARAMS.GP_SAFEDEPTHCONTOUR);
            }
            // Writes the same depth to both the safety contour and the safety depth parameters, so
            // they stay equal after every set. The getter reads only GP_SAFEDEPTHCONTOUR.
            set
            {
                SetDoubleParam(tagGP_PARAMS.GP_SAFEDEPTHCONTOUR, value);
                SetDoubleParam(tagGP_PARAMS.GP_SAFETYDEPTH, value);
            }
        }

        /// <summary>
        /// Deep contour depth setting.
        /// </summary>
        [Torrimex.Toolkit.SettingsPanel.Setting]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public double DeepContourDepth
        {
            get
            {
                return GetDoubleParam(tagGP_PARAMS.GP_DEEPDEPTHCONTOUR);
            }
            set
            {
                SetDoubleParam(tagGP_PARAMS.GP_DEEPDEPTHCONTOUR, value);
            }
        }

        /// <summary>
        /// Two shades instead of four.
        /// </summary>
        [Torrimex.Toolkit.SettingsPanel.Setting]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool TwoShades {
            // A plain mapping: true stores 1 and any non-zero value reads as true.
            get { return GetBoolParam(tagGP_PARAMS.GP_SHOW_TWO_SHADES); }
            set { SetBoolParam(tagGP_PARAMS.GP_SHOW_TWO_SHADES, value); }
        }

        /// <summary>
        /// Pattern shallow areas (as opposed to a solid color).
        /// </summary>
        [Torrimex.Toolkit.SettingsPanel.Setting]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool ShallowPattern { 
            get { return GetBoolParam(tagGP_PARAMS.GP_SHOW_SHALLOW_PATTERN); } 
            set { SetBoolParam(tagGP_PARAMS.GP_SHOW_SHALLOW_PATTERN, value); }
        }

        /// <summary>
        /// Safety contour.
        /// </summary>
        [Torrimex.Toolkit.SettingsPanel.Setting]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool SafeContour {
            // Inverted mapping: SafeContour = true stores 0 in GP_PLAIN_SAFETY_CONTOUR, and a
            // stored 1 reads as false.
            get { return !GetBoolParam(tagGP_PARAMS.GP_PLAIN_SAFETY_CONTOUR); } 
            set { SetBoolParam(tagGP_PARAMS.GP_PLAIN_SAFETY_CONTOUR, !value); }
        }

        /// <summary>
        /// Safety contour only, blank depth soundings above the contour depth.
        /// </summary>
        [Torrimex.Toolkit.SettingsPanel.Setting]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool SafeContourOnly { 
            // Not inverted, unlike SafeContour just above.
            get { return GetBoolParam(tagGP_PARAMS.GP_SAFETY_CONTOUR_ONLY); }
            set { SetBoolParam(tagGP_PARAMS.GP_SAFETY_CONTOUR_ONLY, value); }
        }

        /// <summary>
        /// Soundings.
        /// </summary>
        [Torrimex.Toolkit.SettingsPanel.Setting]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool ShallowSoundings { 
            // Inverted: ShallowSoundings = true stores 0 in GP_USE_SHALLOW_AREA_COLORS, and a
            // stored 1 reads back as false.
            get { return !GetBoolParam(tagGP_PARAMS.GP_USE_SHALLOW_AREA_COLORS); } 
            set { SetBoolParam(tagGP_PARAMS.GP_USE_SHALLOW_AREA_COLORS, !value); }
        }

        /// <summary>
        /// Soundings.
        /// </summary>
        [Torrimex.Toolkit.SettingsPanel.Setting]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool SafeSoundings { 
            // Inverted: SafeSoundings = true stores 0 in GP_PLAIN_SAFETY_SOUNDINGS.
            get { return !GetBoolParam(tagGP_PARAMS.GP_PLAIN_SAFETY_SOUNDINGS); } 
            set { SetBoolParam(tagGP_PARAMS.GP_PLAIN_SAFETY_SOUNDINGS, !value); }
        }

        /// <summary>
        /// Plain depth contour.
        /// </summary>
        [Torrimex.Toolkit.SettingsPanel.Setting]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool PlainDepthContour {
            // Not inverted, so PlainDepthContour = false in the baseline stores 0.
            get { return GetBoolParam(tagGP_PARAMS.GP_SHOW_PLAIN_DEPTH_CONTOUR); }
            set { SetBoolParam(tagGP_PARAMS.GP_SHOW_PLAIN_DEPTH_CONTOUR, value); }
        }

        /// <summary>
        /// Show light characteristics.
        /// </summary>
        [Torrimex.Toolkit.SettingsPanel.Setting]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool LightsInfo {
            get { return GetBoolParam(tagGP_PARAMS.GP_SHOW_LIGHTINFO); }
            set { SetBoolParam(tagGP_PARAMS.GP_SHOW_LIGHTINFO, value); }
        }

        /// <summary>
        /// Controls display of lightsector lines.
        /// </summary>
        [Torrimex.Toolkit.SettingsPanel.Setting]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool LightSectorsOn { 
            // Any LightSector value other than None counts as on.
            get { return LightSectors != LightSector.None; }
            // Setting true always selects LightSector.On, so any other detail level chosen through
            // LightSectors is replaced. Setting false selects None.
            set { LightSectors = value?LightSector.On:LightSector.None; }
        }

        /// <summary>
        /// Which lightsector details are shown.
        /// </summary>
        public LightSector LightSectors
        {
            // The raw integer from the control is cast to the enum without a range check. Reading
            // needs a control, while the setter below skips the write when there is none.
            get { return (LightSector)_GeoControl.GetPresentationParam(tagGP_PARAMS.GP_SHOW_LIGHTSECTOR_LINES); }
            set
            {
                if (_GeoControl != null)
                {
                    // The enum is stored as its integer value, which the getter casts back.
                    _GeoControl.PutPresentationParam(tagGP_PARAMS.GP_SHOW_LIGHTSECTOR_LINES, (int)value);
                }
            }
        }

        /// <summary>
        /// Important text.
        /// </summary>
        [Torrimex.Toolkit.SettingsPanel.Setting]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool TextImportant {
            // Written once in the baseline from the application setting, and later by user
            // changes.
            get { return GetBoolParam(tagGP_PARAMS.GP_SHOW_TEXT_ESSENTIAL); }
            set { SetBoolParam(tagGP_PARAMS.GP_SHOW_TEXT_ESSENTIAL, value); }
        }

        /// <summary>
        /// Other text.
        /// </summary>
        [Torrimex.Toolkit.SettingsPanel.Setting]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool TextOther {
            // Also set by ChartText together with TextGeneric.
            get { return GetBoolParam(tagGP_PARAMS.GP_SHOW_TEXT_OTHER); }
            set { SetBoolParam(tagGP_PARAMS.GP_SHOW_TEXT_OTHER, value); }
        }

        /// <summary>
        /// Generic text.
        /// </summary>
        [Torrimex.Toolkit.SettingsPanel.Setting]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool TextGeneric {
            // Inverted: TextGeneric = true stores 0 in GP_SHOW_TEXT_DISPLAY_BASE.
            get { return !GetBoolParam(tagGP_PARAMS.GP_SHOW_TEXT_DISPLAY_BASE); }
            set { SetBoolParam(tagGP_PARAMS.GP_SHOW_TEXT_DISPLAY_BASE, !value); }
        }

        /// <summary>
        /// National text.
        /// </summary>
        [Torrimex.Toolkit.SettingsPanel.Setting]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool TextNational { 
            // Not inverted. The baseline sets it to false, which stores 0.
            get { return GetBoolParam(tagGP_PARAMS.GP_SHOW_NATIONAL_TEXT);  }
            set { SetBoolParam(tagGP_PARAMS.GP_SHOW_NATIONAL_TEXT, value); }
        }
        
        /// <summary>
        /// Show overzoom indicator when showing areas with overzoomed imagery.
        /// </summary>
        [Torrimex.Toolkit.SettingsPanel.Setting]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool OverscaleIndicator {
            // The baseline writes false, storing 0.
            get { return GetBoolParam(tagGP_PARAMS.GP_OVERZOOM_INDICATOR); }
            set { SetBoolParam(tagGP_PARAMS.GP_OVERZOOM_INDICATOR, value); }
        }

        /// <summary>
        /// Overscale factor.
        /// </summary>
        [Torrimex.Toolkit.SettingsPanel.Setting]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public double OverscaleFactor {
            // Read as a double and written unchanged. The baseline value is 1.0.
            get { return GetDoubleParam(tagGP_PARAMS.GP_OVERZOOM_FACTOR); }
            set { SetDoubleParam(tagGP_PARAMS.GP_OVERZOOM_FACTOR, value); }
        }


        /// <summary>
        /// Show isolated dangers.
        /// </summary>
        [System.Reflection.Obfuscation(Feature = "renaming")]
        [Torrimex.Toolkit.SettingsPanel.Setting]
        public bool ShowIsolatedDangers
        {
            get
            {
                // The setter writes 1 or 0; a missing value reads as false.
                return Convert.ToBoolean(_GeoControl.GetPresentationParam(tagGP_PARAMS.GP_ISOLATED_DANGERS_SHALLOW));
            }

            set { _GeoControl.PutPresentationParam(tagGP_PARAMS.GP_ISOLATED_DANGERS_SHALLOW, value ? 1 : 0); }

        }

        /// <summary>
        /// Depth units.
        /// </summary>
        [Torrimex.Toolkit.SettingsPanel.Setting]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public CMapDepthUnits DepthUnits {
            // The getter casts the stored world-unit integer to CMapDepthUnits and reads only the
            // world parameter.
            get { return (CMapDepthUnits)_GeoControl.GetPresentationParam(tagGP_PARAMS.GP_DEPTH_UNIT_WORLD); }
            set
            {
                // Both the world and user depth-unit parameters get the same integer. For example,
                // Feet stores 1 in each.
                _GeoControl.PutPresentationParam(tagGP_PARAMS.GP_DEPTH_UNIT_WORLD, (int)value);
                _GeoControl.PutPresentationParam(tagGP_PARAMS.GP_DEPTH_UNIT_USER, (int)value);
            }
        }

        /// <summary>
        /// Lat lon grid
        /// </summary>
        [Torrimex.Toolkit.SettingsPanel.Setting]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool LatLonGrid
        {
            // Any grid value other than Off reads as true. A stored ScaleBar (1) alone reads true,
            // as does Lines (4).
            get { return (Grid)_GeoControl.get_Property(tagGC_PROPERTY.GCP_GRID) != Grid.Off; }
            set
            {
                if (_GeoControl != null)
                {
                    _GeoControl.set_Property(tagGC_PROPERTY.GCP_GRID, value ? (int)Grid.On : (int)Grid.Off);
                }
            }
        }

        /// <summary>
        /// Soundings
        /// </summary>
        [Torrimex.Toolkit.SettingsPanel.Setting]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool Soundings {
            // Backed by a control property rather than a presentation parameter, so it goes
            // through the GCP helpers.
            get { return GetBoolGCP(tagGC_PROPERTY.GCP_SOUNDING); }
            set {
                // When there is no control this write is skipped, but the next line still touches
                // _Canvas.
                SetBoolGCP(tagGC_PROPERTY.GCP_SOUNDING, value);
                _Canvas.Center = _Canvas.Center; // To make the chart redraw immediately.
            }
        }

        /// <summary>
        /// Show CMap's boundaries of individual cells/memberships
        /// </summary>
        [System.Reflection.Obfuscation(Feature = "renaming")]
        [Torrimex.Toolkit.SettingsPanel.Setting]
        public bool ShowMapBoundaries {
            get { return !GetBoolParam(tagGP_PARAMS.GP_HIDE_CELL_FRAME); }
            // Inverted: showing boundaries stores 0 in GP_HIDE_CELL_FRAME.
            set { SetBoolParam(tagGP_PARAMS.GP_HIDE_CELL_FRAME, !value);
                // Every set, true or false, also writes GCP_OUTLINE as 0.
                SetBoolGCP(tagGC_PROPERTY.GCP_OUTLINE, false);
            }
        }

        #endregion

        #region Properties needed by Application

        /// <summary>
        /// This property and the ones below keep no state of their own and forward straight to the
        /// canvas, so their values are whatever the canvas holds.
        /// </summary>
        [Torrimex.Toolkit.SettingsPanel.Setting()]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public double MapScale
        {
            // Forwarded to the canvas, so reading after Dispose dereferences a null _Canvas.
            get { return _Canvas.MapScale; }
            set { _Canvas.MapScale = value; }
        }

        [System.Reflection.Obfuscation(Feature = "renaming")]
        [Torrimex.Toolkit.SettingsPanel.Setting()]
        public GlobePoint Center
        {
            get { return _Canvas.Center; }
            // Same canvas property that the Soundings setter reassigns to force a redraw.
            set { _Canvas.Center = value; }
        }

        [Torrimex.Toolkit.SettingsPanel.Setting()]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool ShowBoat
        {
            get { return _Canvas.ShowBoat; }
            set { _Canvas.ShowBoat = value; }
        }

        [Torrimex.Toolkit.SettingsPanel.Setting()]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool GuardZone
        {
            get { return _Canvas.GuardZone; }
            set { _Canvas.GuardZone = value; }
        }

        [System.Reflection.Obfuscation(Feature = "renaming")]
        [Torrimex.Toolkit.SettingsPanel.Setting()]
        public bool PredictorLine
        {
            get { return _Canvas.PredictorLine; }
            set { _Canvas.PredictorLine = value; }
        }

        [System.Reflection.Obfuscation(Feature = "renaming")]
        [Torrimex.Toolkit.SettingsPanel.Setting()]
        public VesselGraphics VesselGraphics
        {
            get { return _Canvas.VesselGraphics; }
            set { _Canvas.VesselGraphics = value; }
        }

        [System.Reflection.Obfuscation(Feature = "renaming")]
        [Torrimex.Toolkit.SettingsPanel.Setting()]
        public Orientation Orientation
        {
            get { return _Canvas.Orientation; }
            set { _Canvas.Orientation = value; }
        }

        [System.Reflection.Obfuscation(Feature = "renaming")]
        [Torrimex.Toolkit.SettingsPanel.Setting()]
        public VesselOffsetEnum VesselOffset
        {
            get { return _Canvas.VesselOffset; }
            set { _Canvas.VesselOffset = value; }
        }

        [Torrimex.Toolkit.SettingsPanel.Setting()]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public ChartDetail Detail
        {
            get { return _Canvas.Detail; }
            set { _Canvas.Detail = value; }
        }

        [Torrimex.Toolkit.SettingsPanel.Setting()]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool RadarOverlay
        {
            // Maps to the canvas property RadarOverlayPreference, which has a different name from
            // this one.
            get { return _Canvas.RadarOverlayPreference; }
            set { _Canvas.RadarOverlayPreference = value; }
        }

        [Torrimex.Toolkit.SettingsPanel.Setting()]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool PhotoOverlay
        {
            get { return _Canvas.PhotoOverlay; }
            set { _Canvas.PhotoOverlay = value; }
        }

        /// <summary>
        /// Unlike its neighbours in this region, TideInfo is a presentation parameter on the
        /// control and not a canvas property.
        /// </summary>
        [System.Reflection.Obfuscation(Feature = "renaming")]
        [Torrimex.Toolkit.SettingsPanel.Setting()]
        public bool TideInfo
        {
            // The baseline sets this to false, so it starts at 0.
            get { return GetBoolParam(tagGP_PARAMS.GP_SHOW_TIDE_INFO); }
            set { SetBoolParam(tagGP_PARAMS.GP_SHOW_TIDE_INFO, value); }
        }

        [Torrimex.Toolkit.SettingsPanel.Setting()]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool ShowTargetHistory
        {
            get { return _Canvas.ShowTargetHistory; }
            set { _Canvas.ShowTargetHistory = value; }
        }

        [Torrimex.Toolkit.SettingsPanel.Setting()]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool ShowMarpaTargets
        {
            // Maps to the canvas property MarpaTargets.
            get { return _Canvas.MarpaTargets; }
            set { _Canvas.MarpaTargets = value; }
        }

        [Torrimex.Toolkit.SettingsPanel.Setting()]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool ObjectInfo
        {
            get { return _Canvas.ObjectInfo; }
            set { _Canvas.ObjectInfo = value; }
        }

        [Torrimex.Toolkit.SettingsPanel.Setting()]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public RangeBearingMode RangeBearingMode
        {
            get { return _Canvas.RangeBearingMode; }
            set { _Canvas.RangeBearingMode = value; }
        }

        [Torrimex.Toolkit.SettingsPanel.Setting()]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public int RadarOpacity
        {
            // The int is passed to the canvas without range checks here.
            get { return _Canvas.RadarOpacity; }
            set { _Canvas.RadarOpacity = value; }
        }

        [Torrimex.Toolkit.SettingsPanel.Setting()]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool ShowCPA
        {
            get { return _Canvas.ShowCPA; }
            set { _Canvas.ShowCPA = value; }
        }

        [Torrimex.Toolkit.SettingsPanel.Setting()]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool ShowTrack
        {
            get { return _Canvas.ShowTrack; }
            set
            {
                // A MasterStatusException from the canvas is caught and dropped. In that case the
                // set has no effect here, and the getter keeps reporting the canvas value.
                try
                {
                    _Canvas.ShowTrack = value;
                }
                catch (Torrimex.Navsuite.ServerStatusTracking.MasterStatusException)
                {
                }
            }
        }

        /// <summary>
        /// From here on the properties carry no Setting attribute, unlike those above.
        /// </summary>
        public bool ShowMarpaTargetData { get { return _Canvas.ShowMarpaTargetData; } set { _Canvas.ShowMarpaTargetData = value; } }

        /// <summary>
        /// Same as TextGeneric and TextOther for backward compatibility.
        /// </summary>
        public bool ChartText { get { return TextGeneric; } set { TextGeneric = TextOther = value; } }

        /// <summary>
        /// Terrain.
        /// </summary>
        public bool Terrain { get { return _Canvas.Terrain; } set { _Canvas.Terrain = value; } }

        /// <summary>
        /// Ports and marinas.
        /// </summary>
        public bool PortsMarinas { get { return _Canvas.PortsMarinas; } set { _Canvas.PortsMarinas = value; } }

        /// <summary>
        /// Tides and currents.
        /// </summary>
        public bool TidesCurrents { get { return _Canvas.TidesCurrents; } set { _Canvas.TidesCurrents = value; } }

        /// <summary>
        /// Roads and POIs.
        /// </summary>
        public bool RoadsPOI { get { return _Canvas.RoadsPOI; } set { _Canvas.RoadsPOI = value; } }

        /// <summary>
        /// GMDSS areas.
        /// </summary>
        public bool GMDSSAreas { get { return _Canvas.GMDSSAreas; } set { _Canvas.GMDSSAreas = value; } }

        /// <summary>
        /// SAR stations.
        /// </summary>
        public bool SARStations { get { return _Canvas.SARStations; } set { _Canvas.SARStations = value; } }

        #endregion

        #region Helper methods

        /// <summary>
        /// Casts the control's return value to double, with no check for a missing control.
        /// </summary>
        private double GetDoubleParam(tagGP_PARAMS p)
        {
            return (double)_GeoControl.GetPresentationParam(p);
        }

        /// <summary>
        /// When there is no control the write is skipped silently, so setters never fail for that
        /// reason.
        /// </summary>
        private void SetDoubleParam(tagGP_PARAMS p, double val)
        {
            if (_GeoControl != null)
            {
                _GeoControl.PutPresentationParam(p, val);
            }
        }

        /// <summary>
        /// Stores true as 1 and false as 0, the form that GetBoolParam expects.
        /// </summary>
        private void SetBoolParam(tagGP_PARAMS p, bool val)
        {
            if (_GeoControl != null)
            {
                _GeoControl.PutPresentationParam(p, val?1:0);
            }
        }

        /// <summary>
        /// Any non-zero integer reads as true. For example, a stored 2 returns true.
        /// </summary>
        private bool GetBoolParam(tagGP_PARAMS p)
        {
            return (int)_GeoControl.GetPresentationParam(p) != 0;
        }

        /// <summary>
        /// The same 1/0 encoding as SetBoolParam, applied to control properties instead of
        /// presentation parameters.
        /// </summary>
        private void SetBoolGCP(tagGC_PROPERTY p, bool val)
        {
            if (_GeoControl != null)
            {
                _GeoControl.set_Property(p, val?1:0);
            }
        }

        private bool GetBoolGCP(tagGC_PROPERTY p)
        {
            // Any non-zero control property value counts as true.
            return _GeoControl.get_Property(p) != 0;
        }
        #endregion

        /// <summary>
        /// Overridden to aid in debugging.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // After Dispose, _Canvas is null, and string concatenation treats null as empty, so
            // the result is " settings".
            return _Canvas + " settings";
        }

        #region Private enums

        /// <summary>
        /// Grid options that are supported by CMap.
        /// </summary>
        [Flags]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        private enum Grid
        {
            /// <summary>
            /// No grid.
            /// </summary>
            Off = 0,
            /// <summary>
            /// Scale bar.
            /// </summary>
            ScaleBar = 1,
            /// <summary>
            /// Lines.
            /// </summary>
            Lines = 4,
            /// <summary>
            /// Show grid and scale bar.
            /// </summary>
            On = Lines + ScaleBar
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Dispose of managed and unmanaged resources
        /// </summary>
        public void Dispose()
        {
            // The flag makes Dispose safe to call again. Only the first call clears the fields and
            // unregisters.
            if (!_Disposed)
            {
                _Disposed = true;
                // After this, getters that read the control or canvas directly dereference null,
                // and setters guarded by a null check do nothing.
                _GeoControl = null;
                _Canvas = null;
                // Unregistration comes after the references are cleared, so the instance is
                // already detached from the control when the manager drops it.
                Torrimex.Toolkit.SettingsPanel.SettingsManager.Instance.Unregister(this);
            }
        }

        #endregion
    }

    /// <summary>
    /// Depth units.
    /// </summary>
    [System.Reflection.Obfuscation(Feature = "renaming")]
    public enum CMapDepthUnits
    {
        /// <summary>
        /// Values run 0 to 3 in declaration order. DepthUnits casts them directly to and from the
        /// control's integers, so reordering them changes what is stored.
        /// </summary>
        Meters, Feet, FathomsFeet, FathomsFractured
    }

    /// <summary>
    /// GoMapper.Guid struct.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=4)]
    internal struct GOGUID
    {
        /// <summary>
        /// Sequential layout with Pack=4 keeps the fields in this order. The pointer comes first
        /// and the 16-byte Guid follows it, at offset 4 in a 32-bit process or 8 in a 64-bit one.
        /// </summary>
        public IntPtr IUnkGeoDb;
        public Guid GUID;
    }
}
