using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using CMapSDKInterop.GeoDatabase;
using Torrimex.Navsuite.Geo;
using Torrimex.Navsuite.PPI;
using Torrimex.Navsuite.SharedLocalModules;
using Torrimex.Navsuite.UICanvas;
using Torrimex.Toolkit.LanguageTranslation;
using Orientation = Torrimex.Navsuite.SharedLocalModules.Orientation;

namespace Torrimex.Navsuite.Applications.AbstractChart
{
    /// <summary>
    /// A chart view: the chart an implementation draws, the program's layers over it, and the view
    /// following the own ship.
    /// </summary>
    public abstract class ChartCanvas : Canvas
    {
        protected bool _IsValid = true;
        protected Viewport _Viewport = new Viewport();
        protected RadarPicture _PPI = new RadarPicture();
        protected int _QueryAreaSizeInPixels = 10;
        protected string _DepthUnitLabel = LT.Get("depth_mtr");

        private readonly string _ViewName;
        private readonly ViewHandler _ViewHandler;
        private bool _GuardZone;
        private bool _Terrain;
        private bool _PortsMarinas;
        private bool _TidesCurrents;
        private bool _RoadsPOI;
        private bool _GMDSSAreas;
        private bool _SARStations;

        protected ChartCanvas(string viewName)
        {
            _ViewName = viewName;
            _ViewHandler = new ViewHandler(this);
            PanFactor = 0.5;
            MaxZoomIn = 500.0;
            ShowBoat = true;
            AngleDelay = 10;
            CenterRadius = 50.0;
            LookAheadRadius = 50.0;
            GuardZoneHalfWidth = new Angle(10.0);
            GuardZoneLookAhead = Duration.Minutes(6.0);
        }

        #region View

        public string ViewName
        {
            get { return _ViewName; }
        }

        /// <summary>
        /// The id of this view's shared state (SharedModuleManager.ChartHandler.Dispatcher).
        /// </summary>
        public string SettingsID
        {
            get { return _ViewName; }
        }

        public ViewHandler ViewHandler
        {
            get { return _ViewHandler; }
        }

        /// <summary>
        /// The scale at which the chart is fully zoomed in.
        /// </summary>
        public double MaxZoomIn { get; set; }

        /// <summary>
        /// The share of the view a pan moves it by.
        /// </summary>
        public double PanFactor { get; set; }

        public GlobePoint Center
        {
            get { return CenterChart; }
            set
            {
                CenterChart = value;
                Redraw();
            }
        }

        public Size Pan(CanvasArea direction)
        {
            Size shift = PanChart(direction);
            Redraw();
            return shift;
        }

        public Angle Rotate(Angle newAzimuth)
        {
            Angle turn = RotateChart(newAzimuth);
            Redraw();
            return turn;
        }

        protected abstract GlobePoint CenterChart { get; set; }
        protected abstract Size PanChart(CanvasArea direction);
        protected abstract Angle RotateChart(Angle newAzimuth);
        public abstract void SetView(double scale, GlobePoint center, Angle azimuth);
        public abstract Angle Azimuth { get; set; }
        public abstract double MapScale { get; set; }
        public abstract ScaleState ScaleState { get; }
        public abstract object Implementation { get; set; }
        public abstract IGlobeContext GetContext();

        /// <summary>
        /// Screen pixels per metre on the ground.
        /// </summary>
        public abstract double Resolution { get; }

        public virtual void Redraw()
        {
            Invalidate();
        }

        public virtual void SetCursor(Cursor cursor)
        {
            Cursor = cursor;
        }

        /// <summary>
        /// The view's info text: scale, depth unit and, when the chart is not usable at this scale,
        /// why.
        /// </summary>
        public string InfoText { get; private set; }

        /// <summary>
        /// Raised when the info text changes.
        /// </summary>
        public event EventHandler InfoBarChanged;

        public void UpdateInfoBar()
        {
            string text = string.Format("1:{0:N0}  {1}", MapScale, _DepthUnitLabel);
            ScaleState state = ScaleState;
            if (state != ScaleState.Usable)
            {
                text += "  " + LT.Get("scale_" + state);
            }
            InfoText = text;
            EventHandler changed = InfoBarChanged;
            if (changed != null)
            {
                changed(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Chart data

        public abstract IChartSettings Settings { get; }
        public abstract ChartDetail Detail { get; set; }
        public abstract ITideDiagram TideDiagram { get; }
        public abstract XmlDocument FindObjectInfo(GlobePoint pos, bool quickInfo);
        protected abstract string GetPhotoXPath();
        protected abstract Bitmap[] GetAerialPhoto(List<string> names);

        /// <summary>
        /// The photos of the chart objects at a position.
        /// </summary>
        public Bitmap[] FindPhotos(GlobePoint pos)
        {
            XmlDocument info = FindObjectInfo(pos, false);
            List<string> names = new List<string>();
            if (info != null && info.DocumentElement != null)
            {
                foreach (XmlNode name in info.SelectNodes(GetPhotoXPath()))
                {
                    names.Add(name.Value);
                }
            }
            return names.Count == 0 ? new Bitmap[0] : GetAerialPhoto(names) ?? new Bitmap[0];
        }

        public abstract void SetShallowContour(Depth depth);
        public abstract void SetSafetyContour(Depth depth);
        public abstract void SetDeepContour(Depth depth);
        public abstract void SetDepthUnits(DepthUnits units);

        #endregion

        #region Layers

        protected abstract void SetLayerVisibility(int layerID, bool enable);

        public bool Terrain
        {
            get { return _Terrain; }
            set { SetLayerVisibility((int)SupplementarySectionIDs.PRSP_TERRAIN, _Terrain = value); }
        }

        public bool PortsMarinas
        {
            get { return _PortsMarinas; }
            set { SetLayerVisibility((int)SupplementarySectionIDs.PRSP_PORTS_MARINAS, _PortsMarinas = value); }
        }

        public bool TidesCurrents
        {
            get { return _TidesCurrents; }
            set { SetLayerVisibility((int)SupplementarySectionIDs.PRSP_TIDES, _TidesCurrents = value); }
        }

        public bool RoadsPOI
        {
            get { return _RoadsPOI; }
            set { SetLayerVisibility((int)SupplementarySectionIDs.PRSP_ROADS_POI, _RoadsPOI = value); }
        }

        public bool GMDSSAreas
        {
            get { return _GMDSSAreas; }
            set { SetLayerVisibility((int)SupplementarySectionIDs.PRSP_GMDSS_AREAS, _GMDSSAreas = value); }
        }

        public bool SARStations
        {
            get { return _SARStations; }
            set { SetLayerVisibility((int)SupplementarySectionIDs.PRSP_SAR_STATIONS, _SARStations = value); }
        }

        #endregion

        #region Radar

        /// <summary>
        /// Whether the user wants the radar picture under the chart's layers.
        /// </summary>
        public bool RadarOverlayPreference { get; set; }

        public bool RadarOverlayActive
        {
            get { return RadarOverlayPreference; }
        }

        public int RadarOpacity { get; set; }

        #endregion

        #region Guard zone

        /// <summary>
        /// Half the width of the guard zone ahead of the own ship.
        /// </summary>
        public Angle GuardZoneHalfWidth { get; set; }

        /// <summary>
        /// How far ahead the guard zone reaches, as time at the own ship's speed.
        /// </summary>
        public Duration GuardZoneLookAhead { get; set; }

        public bool GuardZone
        {
            get { return _GuardZone; }
            set
            {
                if (value)
                {
                    ActivateGuardZone(GuardZoneHalfWidth, GuardZoneLookAhead);
                }
                else
                {
                    DeactivateGuardZone();
                }
            }
        }

        protected virtual void ActivateGuardZone(Angle halfWidth, Duration lookAhead)
        {
            _GuardZone = true;
        }

        protected virtual void DeactivateGuardZone()
        {
            _GuardZone = false;
        }

        #endregion

        #region Own ship

        public bool ShowBoat { get; set; }
        public Orientation Orientation { get; set; }
        public VesselOffsetEnum VesselOffset { get; set; }

        /// <summary>
        /// How far, in degrees, the course may turn from the chart's up before a course-up chart follows.
        /// </summary>
        public int AngleDelay { get; protected set; }

        /// <summary>
        /// The share of the view, in percent about its centre, the own ship may move in before the
        /// view recentres on it.
        /// </summary>
        public double CenterRadius { get; protected set; }

        /// <summary>
        /// With the look-ahead offset, how far ahead of the own ship the view recentres, in percent
        /// of half the view.
        /// </summary>
        public double LookAheadRadius { get; protected set; }

        public abstract void SetAngleDelay(Angle angle);
        public abstract void SetCenterRadius(double pct);
        public abstract void SetLookAheadRadius(double pct);
        protected abstract void SetVessel(GlobePoint pos, Vector vec);

        public virtual void RegisterEvents()
        {
            SharedModuleManager.OwnShip += OnOwnShip;
        }

        public virtual void UnregisterEvents()
        {
            SharedModuleManager.OwnShip -= OnOwnShip;
        }

        private void OnOwnShip(GlobePoint pos, Vector vec)
        {
            if (!ShowBoat)
            {
                return;
            }
            SetVessel(pos, vec);
            if (_Viewport.Browsing)
            {
                return;
            }
            if (Orientation == Orientation.CourseUp && Math.Abs((vec.Course - Azimuth).InDeg) > AngleDelay)
            {
                Rotate(vec.Course);
            }

            IGlobeContext gc = GetContext();
            Point vessel = gc.ToDev(pos);
            double half = Math.Min(Width, Height) / 2.0;
            if (Math.Abs(vessel.X - Width / 2) > half * CenterRadius / 100.0 || Math.Abs(vessel.Y - Height / 2) > half * CenterRadius / 100.0)
            {
                GlobePoint center = pos;
                if (VesselOffset == VesselOffsetEnum.LookAhead)
                {
                    // The point ahead along the course, as it lies on the screen.
                    double ahead = half * LookAheadRadius / 100.0;
                    double turn = (vec.Course - Azimuth).InDeg * Math.PI / 180.0;
                    center = gc.ToGlobe(new Point(vessel.X + (int)Math.Round(ahead * Math.Sin(turn)), vessel.Y - (int)Math.Round(ahead * Math.Cos(turn))));
                }
                Center = center;
            }
        }

        #endregion

        #region Settings the rest of the program reads

        public bool PredictorLine { get; set; }
        public VesselGraphics VesselGraphics { get; set; }
        public bool ShowTargetHistory { get; set; }
        public bool MarpaTargets { get; set; }
        public bool ObjectInfo { get; set; }
        public RangeBearingMode RangeBearingMode { get; set; }
        public bool ShowCPA { get; set; }
        public bool ShowTrack { get; set; }
        public bool ShowMarpaTargetData { get; set; }
        public bool PhotoOverlay { get; set; }

        #endregion

        /// <summary>
        /// Leaves the program's feeds and stops drawing the radar picture; the host calls it
        /// before it closes the view.
        /// </summary>
        public virtual void CleanUp()
        {
            UnregisterEvents();
            lock (this)
            {
                _PPI.Dispose();
            }
        }
    }
}
