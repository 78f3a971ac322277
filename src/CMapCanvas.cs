/*
 * Shows a chart from an ActiveX chart control that fills the canvas, and connects it to the base
 * chart canvas's view, mouse, drawing, settings and guard-zone handling. The view state (scale,
 * centre, azimuth, data scale) lives in the control: it is read with GetParams, written back whole
 * with PutParams, and the azimuth is also cached in _LastAzimuth. Drawing has two passes. The
 * control paints the chart, then raises SelfDraw, where the canvas draws its own layers into a
 * bitmap and blits it onto the control's memory DC. Points cross between the canvas and the
 * control through Shifted and Unshifted. Mouse, draw, view and antigrounding events only arrive
 * after RegisterEvents.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Reflection;
using AxCMGeoCtlLib;
using CMGeoCtlLib;
using CMapSDKInterop.GeoDatabase;
using CMapSDKInterop.CompStorage;
using Torrimex;
using Torrimex.Navsuite;
using Torrimex.Navsuite.Applications.AbstractChart;
using Torrimex.Navsuite.Geo;
using Torrimex.Navsuite.Logging;
using Torrimex.Navsuite.PPI;
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.SharedLocalModules;
using Torrimex.Toolkit.SettingsPanel;
using Torrimex.Toolkit.LanguageTranslation;
using Torrimex.Navsuite.UICanvas;
using System.Xml;
using System.IO;
using System.Globalization;

namespace Torrimex.Navsuite.Applications.Chart.CMap
{
    public class CMapCanvas : ChartCanvas
    {
        /// <summary>
        /// Holds the five values GetParams returns, in the order it returns them. La and Fi are
        /// integer angles that are passed through Angle.Nrm when a GlobePoint is built from them.
        /// </summary>
        private struct Params
        {
            public double Scale;
            public int La;
            public int Fi;
            public int Azimuth;
            public int DataScale;
        }
        /// <summary>
        /// Key-state bits from the mouse message's nFlags. At least one of this bit and the
        /// middle-button bit must be set for a mouse event to count as a click.
        /// </summary>
        private const int MK_LBUTTON = 0x0001;
        private const int MK_MBUTTON = 0x0010;
        /// <summary>
        /// Byte size of one danger-object record in the antigrounding buffer. The alarm count is
        /// the buffer length divided by this, so a 60-byte buffer reports 3 objects.
        /// </summary>
        private const int DangerObjectRecordSize = 20;
        private GdiCMap _GdiCMap;
        private AxCMapGeoControl axGeoCtl;
        private ICMapGeoControl2 axGeoCtl2;
        private CMapSettings _Settings;
        private CMapCM93Manager _CM93Manager;
        private System.ComponentModel.Container components = null;
        private bool _ShowRadarArea = false;
        /// <summary>
        /// Last azimuth in degrees sent to the control. SetView and the Azimuth setter update it,
        /// the Azimuth getter returns it, and the CenterChart setter passes it back so that moving
        /// the centre keeps the rotation.
        /// </summary>
        private double _LastAzimuth = 0.0;
        private bool _Disposed = false;
        /// <summary>
        /// Only cleared, never set again here, so the PPI is sized once, on the first SelfDraw that
        /// has the radar overlay active.
        /// </summary>
        private bool _PPISizeUnknown = true;
        /// <summary>
        /// Records whether the handlers are hooked, so that the Implementation setter can put a
        /// replacement control back into the same state.
        /// </summary>
        private bool _EventsRegistered = false;
        /// <summary>
        /// Culture passed to the XML generator in FindObjectInfo.
        /// </summary>
        private CultureInfo _Language = new CultureInfo("en", false);

        /// <summary>
        /// InitializeComponent must run first because the drawing context, the COM interface and
        /// the settings all use the control it creates. The implementation must be a
        /// CMapCM93Manager, or the cast throws InvalidCastException.
        /// </summary>
        public CMapCanvas(string viewName, object implementation)
            : base(viewName)
        {
            InitializeComponent();
            _CM93Manager = (CMapCM93Manager) implementation;
            _GdiCMap = new GdiCMap(this, this.axGeoCtl, null);
            // Replaces the 496×352 designer size. The hosted control is docked to fill, so it
            // follows this size.
            Size = new Size(100, 100);
            // GetOcx returns the control's underlying COM object. The second interface is what
            // SetLayerVisibility calls.
            axGeoCtl2 = (ICMapGeoControl2)axGeoCtl.GetOcx();
            _Settings = new CMapSettings(this, axGeoCtl);
            // Pairs with the Unregister call in CleanUp.
            SettingsManager.Instance.Register(_Settings);
        }

        public override void CleanUp()
        {
            SettingsManager.Instance.Unregister(_Settings);
            base.CleanUp();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The flag makes repeated calls do nothing. _IsValid is cleared before anything is
            // torn down.
            if (!_Disposed)
            {
                _Disposed = true;
                _IsValid = false;
                if (disposing)
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }
                }
                // Only the reference to the manager is dropped; the canvas does not dispose the
                // manager.
                if (_CM93Manager != null)
                {
                    _CM93Manager = null;
                }
                if (_Settings != null)
                {
                    _Settings.Dispose();
                    _Settings = null;
                }
                if (_GdiCMap != null)
                {
                    _GdiCMap.Dispose();
                    _GdiCMap = null;
                }
                if (axGeoCtl2 != null)
                {
                    // FinalReleaseComObject drops every runtime-callable-wrapper reference at
                    // once, before the ActiveX host that owns the control is disposed.
                    if (Marshal.IsComObject(axGeoCtl2))
                        Marshal.FinalReleaseComObject(axGeoCtl2);
                    axGeoCtl2 = null;
                }
                if (axGeoCtl != null)
                {
                    axGeoCtl.Dispose();
                    axGeoCtl = null;
                }
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CMapCanvas));
            this.axGeoCtl = new AxCMapGeoControl();
            ((System.ComponentModel.ISupportInitialize)(this.axGeoCtl)).BeginInit();
            this.SuspendLayout();
            // 
            // axGeoCtl
            // 
            this.axGeoCtl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.axGeoCtl.Enabled = true;
            this.axGeoCtl.Location = new System.Drawing.Point(0, 0);
            this.axGeoCtl.Name = "axGeoCtl";
            this.axGeoCtl.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axGeoCtl.OcxState")));
            this.axGeoCtl.Size = new System.Drawing.Size(496, 352);
            this.axGeoCtl.TabIndex = 1;
            axGeoCtl.Padding = new Padding(0);
            axGeoCtl.Margin = new Padding(0);
            // 
            // CMapCanvas
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)),
                ((System.Byte)(224)), ((System.Byte)(224)));
            this.Controls.Add(this.axGeoCtl);
            this.Name = "CMapCanvas";
            this.Size = new System.Drawing.Size(496, 352);
            ((System.ComponentModel.ISupportInitialize)(this.axGeoCtl)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The base registration runs before the flag is set and before the control's handlers are
        /// hooked.
        /// </summary>
        public override void RegisterEvents()
        {
            base.RegisterEvents();
            _EventsRegistered = true;

            try
            {
                // The try block swallows any failure, so the control's events may be left unhooked
                // without notice.
                axGeoCtl.MouseAction += new _ICMapGeoControlEvents_MouseActionEventHandler(axGeoCtl_MouseAction);
                axGeoCtl.SelfDraw += new _ICMapGeoControlEvents_SelfDrawEventHandler(axGeoCtl_SelfDraw);
                axGeoCtl.ViewChanged += new _ICMapGeoControlEvents_ViewChangedEventHandler(axGeoCtl_ViewChanged);
                // The antigrounding handler is hooked only when the "+CGZ" feature is on.
                // UnregisterEvents checks the same feature, so the two calls stay symmetric only
                // while that setting does not change between them.
                if (AppSettingsHelper.Feature("+CGZ"))
                {
                    axGeoCtl.Antigrounding += new _ICMapGeoControlEvents_AntigroundingEventHandler(axGeoCtl_Antigrounding);
                }
            }
            catch (Exception)
            {
                //Do nothing
            }
        }

        public override void UnregisterEvents()
        {
            base.UnregisterEvents();
            _EventsRegistered = false;

            // A fresh delegate removes the earlier one because delegates compare equal when their
            // target and method match.
            axGeoCtl.MouseAction -= new _ICMapGeoControlEvents_MouseActionEventHandler(axGeoCtl_MouseAction);
            axGeoCtl.SelfDraw -= new _ICMapGeoControlEvents_SelfDrawEventHandler(axGeoCtl_SelfDraw);
            axGeoCtl.ViewChanged -= new _ICMapGeoControlEvents_ViewChangedEventHandler(axGeoCtl_ViewChanged);
            if (AppSettingsHelper.Feature("+CGZ"))
            {
                axGeoCtl.Antigrounding -= new _ICMapGeoControlEvents_AntigroundingEventHandler(axGeoCtl_Antigrounding);
            }
        }

        /// <summary>
        /// Turns the control's mouse message into canvas pixel coordinates. The geo point is
        /// normalised, unshifted and mapped through the drawing context, so ViewHandler sees the
        /// same coordinates as for any other canvas.
        /// </summary>
        private void axGeoCtl_MouseAction(object sender, _ICMapGeoControlEvents_MouseActionEvent e)
        {
            GlobePoint gp = (new GlobePoint(Angle.Nrm(e.nGeoPointFi), Angle.Nrm(e.nGeoPointLa))).Unshifted();
            Point xy = this.GetContext().ToDev(gp);

            // With MK_LBUTTON | MK_MBUTTON = 0x0011, a set left or middle bit gives 1 click and
            // anything else gives 0. MouseButtons is the static button state of the form control,
            // not a field of the event.
            int clicks = ((e.nFlags & (MK_LBUTTON | MK_MBUTTON)) == 0) ? 0 : 1;
            MouseEventArgs args = new MouseEventArgs(MouseButtons, clicks, xy.X, xy.Y, 0);

            e.bHandled = 1;     // Eat the message

            // Messages other than move, left down and left up are ignored but still marked
            // handled.
            switch (e.uMsg)
            {
                case (int)(winmessage.WM_MOUSEMOVE):
                    ViewHandler.MouseMove(this, args);
                    break;
                case (int)(winmessage.WM_LBUTTONDOWN):
                    // Browsing stays true while the left button is held and is cleared on release.
                    _Viewport.Browsing = true;
                    ViewHandler.MouseDown(this, args);
                    break;
                case (int)(winmessage.WM_LBUTTONUP):
                    _Viewport.Browsing = false;
                    ViewHandler.MouseUp(this, args);
                    break;
            }
        }

        private void axGeoCtl_SelfDraw(object sender, _ICMapGeoControlEvents_SelfDrawEvent e)
        {
            // A zero memory DC means there is nothing to draw into, so the method returns before
            // taking the lock.
            if (e.hdcMem == 0)
            {
                return;
            }

            lock (this)
            {
                if (_PPI.Disposed)
                {
                    return;
                }

                // Get CMap's hdc
                Graphics grfxScreen = Graphics.FromHdc(new IntPtr(e.hdcMem));
                Image image;

                // With the radar overlay active, layers are drawn onto the PPI snapshot so they
                // sit over the radar image. Otherwise they go onto a new transparent bitmap the
                // size of the canvas.
                if (RadarOverlayActive)
                {
                    // Sizing needs the current canvas size and Resolution. Resolution queries the
                    // control, so this is deferred to the first draw rather than done in the
                    // constructor.
                    if (_PPISizeUnknown)
                    {
                        if (_PPI != null)
                        {
                            _PPI.SetSize(this.Size, this.Resolution);
                        }
                        _PPISizeUnknown = false;
                    }
                    image = _PPI.Snapshot;
                }
                else
                {
                    image = new Bitmap(Width, Height);
                }

                // Create an image for double buffering
                Graphics g = Graphics.FromImage(image);
                try
                {
                    // GetContext updates the shared context's size. Giving it the buffer's
                    // Graphics makes DrawLayers paint into the bitmap, not onto the screen.
                    IGlobeContext gc = this.GetContext();
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    gc.Graphics = g;
                    DrawLayers(gc);
                    if (_ShowRadarArea)
                    {
                        DrawRadarArea(g);
                    }
                }
                finally
                {
                    // Blit the memory bitmap to CMap's hdc
                    Rectangle srcRect = new Rectangle(0, 0, this.Width, this.Height);
                    // The target rectangle starts near the canvas centre with a negative height,
                    // so the bitmap is drawn vertically mirrored. For a 496×352 canvas it is x
                    // −246, y 174, width 496, height −352. These offsets and the flip fit the
                    // coordinate mapping of the control's memory DC and must change along with it.
                    Rectangle destRect = new Rectangle((-this.Width / 2) + 2, (this.Height / 2) - 2, this.Width, -this.Height);
                    grfxScreen.DrawImage(image, destRect, srcRect, GraphicsUnit.Pixel);
                    g.Dispose();
                    // Both kinds of image are disposed here, the PPI snapshot included.
                    image.Dispose();
                    grfxScreen.Dispose();
                }
            }
        }

        /// <summary>
        /// Draws four circles of radius ScanConvertRadius, centred on the corners of a square that
        /// starts at TopLeft with side ImageSize − 1. With TopLeft (100, 50), r 20 and ImageSize
        /// 201, the first bounding box is (80, 30) 40×40 and the others are 200 pixels to the
        /// right, below, or both.
        /// </summary>
        private void DrawRadarArea(Graphics g)
        {
            Point topLeft = _PPI.TopLeft;
            int r = _PPI.ScanConvertRadius;
            int d = r * 2;
            topLeft.Offset(-r, -r);
            int imageSize = _PPI.ImageSize - 1;
            Pen pen = Pens.Teal;
            g.DrawEllipse(pen, topLeft.X, topLeft.Y, d, d);
            g.DrawEllipse(pen, topLeft.X + imageSize, topLeft.Y, d, d);
            g.DrawEllipse(pen, topLeft.X + imageSize, topLeft.Y + imageSize, d, d);
            g.DrawEllipse(pen, topLeft.X, topLeft.Y + imageSize, d, d);
        }

        /// <summary>
        /// Left empty so the canvas paints nothing itself. Because base.OnPaint is not called, the
        /// Paint event is not raised either. All drawing goes through SelfDraw.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
        }

        private void axGeoCtl_ViewChanged(object sender, _ICMapGeoControlEvents_ViewChangedEvent e)
        {
            // Runs on every view change the control reports, including those caused by PutParams
            // calls in this class.
            UpdateInfoBar();
        }

        private void axGeoCtl_Antigrounding(object sender, _ICMapGeoControlEvents_AntigroundingEvent e)
        {
            // Acts only while the guard zone is on and the event's task is 1. With no object
            // buffer the alarm is raised without a count. A byte array adds the record count. Any
            // other object type raises nothing.
            if (GuardZone && e.task == 1)
            {
                if (e.pObjects == null)
                {
                    SharedModuleManager.RaiseAlarm("Vessel.DangerInGuardZone");
                }
                else
                {
                    var objectBuffer = e.pObjects as byte[];
                    if (objectBuffer != null)
                    {
                        var length = objectBuffer.Length / DangerObjectRecordSize;
                        SharedModuleManager.RaiseAlarm("Vessel.DangerInGuardZone", length.ToString());
                    }
                }
            }
        }

        public override void Redraw()
        {
            if (axGeoCtl != null)
            {
                axGeoCtl.Invalidate();
                // Instead of using GeoCtl.RedrawWindow(), we use the winform direct,
                // because we are doing our own second pass drawing (the first pass being done
                // by CMap's DrawBack and the second pass being done by CMap's SelfDraw)
            }
        }

        public object GetOcx()
        {
            return axGeoCtl.GetOcx();
        }

        /// <summary>
        /// Always returns the same GdiCMap instance, with its size refreshed to the canvas first.
        /// Callers therefore share its state, including the Graphics that SelfDraw assigns.
        /// </summary>
        public override IGlobeContext GetContext()
        {
            _GdiCMap.Size = this.Size;
            return _GdiCMap;
        }

        public override double Resolution
        {
            get
            {
                // A double divided into an int gives a double. For example, a data scale of 1000
                // at map scale 50000 gives 0.02. MapScale makes a second GetParams call.
                int dataScale = axGeoCtl.get_Property(tagGC_PROPERTY.GC_DATASCALE);   // map units per metre
                return (dataScale / this.MapScale);
            }
        }

        public override void SetCursor(Cursor cursor)
        {
            base.SetCursor(cursor);
            // Gives the control the same cursor handle, so the cursor matches over the hosted
            // control.
            axGeoCtl.set_Property(tagGC_PROPERTY.GC_MOUSECURSOR, cursor.Handle.ToInt32());
        }

        public override ITideDiagram TideDiagram
        {
            get
            {
                // Each read creates a new diagram bound to the chart database manager.
                TideDiagram tideDiagram = new TideDiagram();
                tideDiagram.SetDatabaseManager(_CM93Manager);
                return tideDiagram;
            }
        }

        private Params GetParameters()
        {
            Params p = new Params();
            // Reads the whole view in one call into a struct. Setters change one value and pass
            // the other values back as read.
            axGeoCtl.GetParams(out p.Scale, out p.La, out p.Fi, out p.Azimuth, out p.DataScale);
            return p;
        }

        /// <summary>
        /// Moves the centre to a screen point offset from the middle and returns that offset in
        /// pixels. Top beats Bottom and Left beats Right when both bits are set. For a 496×352
        /// canvas with PanFactor 0.25 and Top|Left: panFactor 0.5, ofsy −88 so dy 88, ofsx −124 so
        /// dx 124. The new centre is (122, 86) and the result is (−124, −88).
        /// </summary>
        protected override Size PanChart(CanvasArea direction)
        {
            if (direction == CanvasArea.Centre || direction == CanvasArea.None)
            {
                // A centre or empty area does not pan, and the chart stays where it is.
                return Size.Empty;
            }

            double panFactor = PanFactor * 2.0;     // 1.0 Means shift by one screen (full width) - too much !
            double dx = this.Width / 2.0;
            double dy = this.Height / 2.0;
            double ofsx = 0.0;
            double ofsy = 0.0;

            if (((int)direction & (int)CanvasArea.Top) != 0)
            {
                ofsy = -(dy * panFactor);
            }
            else if (((int)direction & (int)CanvasArea.Bottom) != 0)
            {
                ofsy = (dy * panFactor);
            }
            dy += ofsy;

            if (((int)direction & (int)CanvasArea.Left) != 0)
            {
                ofsx = -(dx * panFactor);
            }
            else if (((int)direction & (int)CanvasArea.Right) != 0)
            {
                ofsx = (dx * panFactor);
            }
            dx += ofsx;

            // Subtracting 1.5 before truncating moves the centre pixel up and left, for example
            // 124 becomes 122.
            Point newCenterScreen = new Point((int)(dx - 1.5), (int)(dy - 1.5));
            this.Center = GetContext().ToGlobe(newCenterScreen);

            return new Size(Convert.ToInt32(ofsx), Convert.ToInt32(ofsy));
        }

        /// <summary>
        /// The rotation goes through the Azimuth setter, and the change from the old azimuth is
        /// returned.
        /// </summary>
        protected override Angle RotateChart(Angle newAzimuth)
        {
            Angle oldAzimuth = Azimuth;
            Azimuth = newAzimuth;
            return newAzimuth - oldAzimuth;
        }


        public override void SetView(double scale, GlobePoint center, Angle azimuth)
        {
            if (axGeoCtl != null)
            {
                // The centre is shifted into the control's frame. That shifted point is what is
                // sent to the control and what is published to the chart handler.
                center = center.Shifted();
                azimuth.To360();
                Params p = GetParameters();
                // The assignment inside the call stores the normalised azimuth in the cache at the
                // moment it is sent. The data scale is kept from the control's current value.
                axGeoCtl.PutParams(scale, center.LonDeg, center.LatDeg, _LastAzimuth = azimuth.InDeg, p.DataScale);
                ChartHandler settings = SharedModuleManager.ChartHandler;
                // Publishes the view under this canvas's SettingsID, so the chart handler holds
                // the same centre and scale as the control.
                settings.Dispatcher(SettingsID).Center = center;
                settings.Dispatcher(SettingsID).MapScale = scale;
            }
        }

        protected override GlobePoint CenterChart
        {
            get
            {
                Params p = GetParameters();
                // Fi is the latitude and La the longitude. Both are normalised before the point is
                // unshifted back to the canvas frame.
                return new GlobePoint(Angle.Nrm(p.Fi), Angle.Nrm(p.La)).Unshifted();
            }
            set
            {
                if (axGeoCtl != null)
                {
                    GlobePoint sp = value.Shifted();
                    Params p = GetParameters();
                    // Keeps the current scale and data scale, and uses the cached azimuth rather
                    // than the one GetParams returned.
                    axGeoCtl.PutParams(p.Scale, sp.LonDeg, sp.LatDeg, _LastAzimuth, p.DataScale);
                    ChartHandler settings = SharedModuleManager.ChartHandler;
                    settings.Dispatcher(SettingsID).Center = sp;
                }
            }
        }

        [Obfuscation(Feature = "renaming")]
        [SettingAttribute]
        public override Angle Azimuth
        {
            // Returns the cache without asking the control, so it shows only azimuths set through
            // this class.
            get { return new Angle(_LastAzimuth); }
            set
            {
                if (axGeoCtl != null)
                {
                    value.To360();
                    // After normalising to 0–360, an unchanged azimuth skips the PutParams call.
                    if (_LastAzimuth != value.InDeg)
                    {
                        Params p = GetParameters();
                        axGeoCtl.PutParams(p.Scale, p.La, p.Fi, _LastAzimuth = value.InDeg, p.DataScale);
                    }
                }
            }
        }

        [SettingAttribute]
        [Obfuscation(Feature = "renaming")]
        public bool ShowRadarArea
        {
            // SelfDraw reads this on the next draw. Setting it does not redraw.
            get { return _ShowRadarArea; }
            set { _ShowRadarArea = value; }
        }

        [Obfuscation(Feature = "renaming")]
        [SettingAttribute]
        public override double MapScale
        {
            get { return GetParameters().Scale; }
            set
            {
                if (axGeoCtl != null)
                {
                    Params p = GetParameters();
                    // Passes back the azimuth read from the control, not the cached one, then
                    // publishes the new scale for this view.
                    axGeoCtl.PutParams(value, p.La, p.Fi, p.Azimuth, p.DataScale);
                    ChartHandler settings = SharedModuleManager.ChartHandler;
                    settings.Dispatcher(SettingsID).MapScale = value;
                }
            }
        }

        public override object Implementation
        {
            get { return GetOcx(); }
            set
            {
                // The new control takes the old one's place in Controls, behind the COM interface
                // and the drawing context, with the event handlers the old one had.
                bool registered = _EventsRegistered;
                if (registered)
                {
                    UnregisterEvents();
                }
                // The old control is only removed from Controls. This setter does not dispose it
                // or release its COM interface, though the old drawing context is disposed. The
                // value must be an AxCMapGeoControl, or the cast throws.
                Controls.Remove(axGeoCtl);
                axGeoCtl = (AxCMapGeoControl)value;
                axGeoCtl2 = (ICMapGeoControl2)axGeoCtl.GetOcx();
                _GdiCMap.Dispose();
                _GdiCMap = new GdiCMap(this, axGeoCtl, null);
                Controls.Add(axGeoCtl);
                if (registered)
                {
                    RegisterEvents();
                }
            }
        }

        public override ScaleState ScaleState
        {
            get
            {
                double scale = MapScale;
                // A scale at or below MaxZoomIn gives Max, and one of 100,000,000 or more gives
                // Min. Anything between, such as 50,000,000, asks the control for the state at the
                // current centre.
                if (scale <= MaxZoomIn)
                {
                    return ScaleState.Max;
                }
                else if (scale >= 100 * 1000 * 1000)
                {
                    return ScaleState.Min;
                }
                return GetCMapScaleState(Center);
            }
        }

        protected override string GetPhotoXPath()
        {
            // Selects the Value of every GeoAttribute whose Acronym is PICREP.
            return "//GeoAttribute[@Acronym='PICREP']/AttributeValue/@Value";
        }

        /// <summary>
        /// Reads each named stream from the chart database's compound storage and decodes it as a
        /// bitmap. A missing database or storage returns null, which differs from the empty array
        /// returned when no photo loads. A name that has no stream, is empty, reads zero bytes or
        /// fails to decode is skipped, and failures are logged at Info level.
        /// </summary>
        protected override Bitmap[] GetAerialPhoto(List<string> names)
        {
            IGeoDatabaseInternal database = null;
            IStorage storage = null;
            IStream stream = null;
            object dbOcx;
            object dbcn = null;
            try
            {
                _CM93Manager.GetDatabase(null, out dbOcx, out dbcn);
                database = (IGeoDatabaseInternal)dbOcx;
                if (database == null)
                {
                    return null;
                }
                object store;
                database.GetStorage(out store);
                if (store == null)
                {
                    return null;
                }

                storage = (IStorage)store;
                STATSTG stat;

                List<Bitmap> images = new List<Bitmap>();
                foreach (string name in names)
                {
                    try
                    {
                        // Opens the stream with mode 0, which is read access.
                        storage.OpenStream(name, IntPtr.Zero, 0, 0, out stream);
                        if (stream == null)
                        {
                            continue;
                        }
                        // The MemoryStream stays open because a GDI+ Bitmap built from a stream
                        // uses that stream for as long as the bitmap lives.
                        MemoryStream imgStream = new MemoryStream();
                        stream.Stat(out stat, 0);
                        if (0 == stat.cbSize)
                        {
                            continue;
                        }
                        byte[] buffer = new byte[stat.cbSize];
                        if (0 == stream.Read(buffer, (uint)stat.cbSize))
                        {
                            continue;
                        }
                        imgStream.Write(buffer, 0, (int)stat.cbSize);
                        images.Add(new Bitmap(imgStream));
                    }
                    catch (Exception ex)
                    {
                        TraceLogFilter.Default.WriteLine(System.Diagnostics.TraceLevel.Info,
                           "Could not load CMap photo \"{0}\" {1}", name, ex.ToString());
                    }
                    finally
                    {
                        // Each stream is released once its photo is read or skipped, so the
                        // finally block below finds none still held.
                        if (stream != null && Marshal.IsComObject(stream))
                            Marshal.ReleaseComObject(stream);
                        stream = null;
                    }
                }
                return images.ToArray();
            }
            finally
            {
                // Each COM object is released only if it was obtained and really is a COM object,
                // whether the method returns early, succeeds or throws.
                if (database != null && Marshal.IsComObject(database))
                {
                    Marshal.ReleaseComObject(database);
                }
                if (dbcn != null && Marshal.IsComObject(dbcn))
                {
                    Marshal.ReleaseComObject(dbcn);
                }
                if (storage != null && Marshal.IsComObject(storage))
                {
                    Marshal.ReleaseComObject(storage);
                }
                if (stream != null && Marshal.IsComObject(stream))
                {
                    Marshal.ReleaseComObject(stream);
                }
            }
        }

        /// <summary>
        /// Searches the control around the point, within _QueryAreaSizeInPixels, and turns the hits
        /// into XML. Any failure, including a buffer that is not a byte array, is logged as a
        /// warning and returns null, or the still-empty document if the failure came after it was
        /// created. An empty generated string returns an empty document.
        /// </summary>
        public override XmlDocument FindObjectInfo(GlobePoint pos, bool quickInfo)
        {
            int la = pos.LonAngle.InNrm;
            int fi = pos.LatAngle.InNrm;
            XmlDocument xmlDoc = null;
            try
            {
                object buffer;
                axGeoCtl.SearchGeoObjects(la, fi, _QueryAreaSizeInPixels, out buffer);
                byte[] rawBuffer = buffer as byte[];
                int GOGUIDSize = Marshal.SizeOf(typeof(GOGUID));
                // Integer division drops any partial trailing record. For example, a 50-byte
                // buffer with a 16-byte record size gives 3 records.
                int objectCount = rawBuffer.Length/GOGUIDSize;
                GOGUID[] goGuidList = new GOGUID[objectCount];


                try
                {
                    // The raw bytes of the whole records are copied straight into the pinned array,
                    // so the buffer layout must match GOGUID byte for byte.
                    unsafe
                    {
                        fixed (GOGUID* pGoGuidList = goGuidList)
                        {
                            byte* pRawBuffer = (byte*)pGoGuidList;
                            for (int i = 0; i < objectCount * GOGUIDSize; i++)
                            {
                                *pRawBuffer++ = rawBuffer[i];
                            }
                        }
                    }
                }
                catch { }

                xmlDoc = new XmlDocument();
                CMapDataXML cmapDataXml = new CMapDataXML();
                string dataString = cmapDataXml.GenerateXML(goGuidList, quickInfo, this._Language);
                if (String.IsNullOrEmpty(dataString))
                {
                    return xmlDoc;
                }
                xmlDoc.LoadXml(dataString);
                // Conversions run only after the generated XML has loaded.
                cmapDataXml.Conversions(xmlDoc);
            }
            catch (Exception ex)
            {
                TraceLogFilter.Default.WriteLine(TraceLevel.Warning, "FindObjectInfo failed {0}", ex.ToString());
            }
            return xmlDoc;
        }

        private ScaleState GetCMapScaleState(GlobePoint pos)
        {
            // Uses the normalised integer longitude and latitude, in the same order as the search
            // in FindObjectInfo.
            int la = pos.LonAngle.InNrm;
            int fi = pos.LatAngle.InNrm;
            tagGC_SCALESTATE scaleState = axGeoCtl.GetScaleState(la, fi);
            // In CM93 there is no difference between Far and Usable
            return (ScaleState)((int)scaleState & ~(int)ScaleState.Far);
        }

        public override void SetShallowContour(Depth depth)
        {
            // The contour setters forward the depth to the settings in metres, whatever unit the
            // display uses.
            _Settings.ShallowContourDepth = depth.InMeters;
        }

        public override void SetSafetyContour(Depth depth)
        {
            _Settings.SafetyContourDepth = depth.InMeters;
        }

        public override void SetDeepContour(Depth depth)
        {
            _Settings.DeepContourDepth = depth.InMeters;
        }

        public override void SetAngleDelay(Angle angle)
        {
            // Convert.ToInt32 rounds to even, so 2.5° becomes 2 and 3.5° becomes 4.
            AngleDelay = Convert.ToInt32(angle.InDeg);
        }

        public override void SetCenterRadius(double pct)
        {
            CenterRadius = pct;
        }

        public override void SetLookAheadRadius(double pct)
        {
            LookAheadRadius = pct;
        }

        public override void SetDepthUnits(DepthUnits units)
        {
            CMapDepthUnits cmapUnits;
            switch (units)
            {
                // Any unlisted unit falls through to metres, for both the control unit and the
                // translated label.
                default:
                case DepthUnits.Meters:
                    cmapUnits = CMapDepthUnits.Meters;
                    _DepthUnitLabel = LT.Get("depth_mtr");
                    break;
                case DepthUnits.Feet:
                    cmapUnits = CMapDepthUnits.Feet;
                    _DepthUnitLabel = LT.Get("depth_ft");
                    break;
                case DepthUnits.FathomsFeet:
                    cmapUnits = CMapDepthUnits.FathomsFeet;
                    _DepthUnitLabel = LT.Get("depth_fa");
                    break;
            }
            _Settings.DepthUnits = cmapUnits;
        }

        public override IChartSettings Settings
        {
            get
            {
                return _Settings;
            }
        }

        public override ChartDetail Detail
        {
            get
            {
                int detail;
                string scheme;
                // Only the detail level is used. The scheme returned for this view is ignored, and
                // the setter passes null for it.
                _CM93Manager.GetDisplay(ViewName, out detail, out scheme);
                return (ChartDetail)detail;
            }
            set
            {
                _CM93Manager.PutDisplay(ViewName, (int)value, null);
            }
        }

        protected override void SetVessel(GlobePoint pos, Torrimex.Navsuite.Geo.Vector vec)
        {
            // Sends the position in degrees, the course in degrees and the speed in knots to the
            // control.
            axGeoCtl.PutVesselCenter(pos.LonDeg, pos.LatDeg, vec.Course.InDeg, vec.Speed.InKnots);
        }

        [SettingAttribute]
        [Obfuscation(Feature = "renaming")]
        public bool AllDangerObjects
        {
            // Only a stored value of 1 reads as true.
            get { return axGeoCtl.get_Property(tagGC_PROPERTY.GC_ALL_SYMBOLISED_OBJECTS) == 1; }
            set { axGeoCtl.set_Property(tagGC_PROPERTY.GC_ALL_SYMBOLISED_OBJECTS, value ? 1 : 0); }
        }

        /// <summary>
        /// The half width is cut to whole degrees and the look-ahead to whole minutes, so 7.9° and
        /// 5.5 min are sent as 7 and 5. Both limits are set before look-ahead and antigrounding are
        /// switched on, and the base class is updated last.
        /// </summary>
        protected override void ActivateGuardZone(Angle halfWidth, Duration lookAhead)
        {
            axGeoCtl.set_Property(tagGC_PROPERTY.GC_ANTIGROUNDING_LA_HALF_WIDTH, (int)halfWidth.InDeg);
            axGeoCtl.set_Property(tagGC_PROPERTY.GC_ANTIGROUNDING_LA_MINUTES, (int)lookAhead.InMinutes);
            axGeoCtl.set_Property(tagGC_PROPERTY.GC_ANTIGROUNDING_LOOK_AHEAD, 1);
            axGeoCtl.set_Property(tagGC_PROPERTY.GC_ANTIGROUNDING, 1);

            base.ActivateGuardZone(halfWidth, lookAhead);
        }

        protected override void DeactivateGuardZone()
        {
            // Only the two switches are cleared. The width and minutes set earlier stay in the
            // control.
            axGeoCtl.set_Property(tagGC_PROPERTY.GC_ANTIGROUNDING_LOOK_AHEAD, 0);
            axGeoCtl.set_Property(tagGC_PROPERTY.GC_ANTIGROUNDING, 0);

            base.DeactivateGuardZone();
        }

        /// <summary>
        /// Enabling passes the layer in the last list and disabling passes it in the middle one,
        /// each time with the other list empty. A failure is logged as a warning and does not
        /// propagate.
        /// </summary>
        protected override void SetLayerVisibility(int layerID, bool enable)
        {
            try
            {
                string id = "MAX Pro";
                if (enable)
                {
                    axGeoCtl2.ModifySupplementarySectionsList(id, new int[0], new int[] { layerID });
                }
                else
                {
                    axGeoCtl2.ModifySupplementarySectionsList(id, new int[] { layerID }, new int[0]);
                }
            }
            catch
            {
                TraceLogFilter.Default.WriteLine(TraceLevel.Warning, "ModifySupplementarySectionsList failed");
            }
        }

        public override string ToString()
        {
            // For a view named Main this gives "CMap(Main)".
            return string.Format("CMap({0})", ViewName);
        }
    }
}
