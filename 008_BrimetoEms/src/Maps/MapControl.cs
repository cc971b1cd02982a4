/*
 * Shows a Map on an Android SurfaceView, draws overlay decorations through a DcHost, and turns
 * touch and pinch input into view changes. Touch events go to the decoration host first and then
 * to the current tool, while pinches go through a ScaleGestureDetector into OnScale. View changes
 * end in QueueInvalidate, which puts a job on the renderer's paint queue. That job recomputes the
 * ViewPort, then either preloads map data and queues a quick pass, or draws onto the locked
 * surface canvas. Navigation mode hooks the position manager and the compass to update Position
 * and Orientation and to swap decorations. Teardown raises a flag that stops queued jobs, waits
 * briefly for a frame in progress, and then releases everything.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Diagnostics;

using Android.Content;
using Android.Util;
using Android.Views;
using Android.Graphics;
using System.Threading.Tasks;
using Brimeto.Ems.Base;
using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Shapes;
using Brimeto.Ems.Bsl.Util;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Maps.Layers;
using Brimeto.Ems.Maps.Renderer;
using Brimeto.Ems.Maps.Renderer.Styles;
using Brimeto.Ems.Maps.Tile;
using Brimeto.Ems.Maps.Decorations;
using Brimeto.Ems.Maps.Tools;
using Brimeto.Ems.Units;
using Brimeto.Ems.Cross.Handler;
using Brimeto.Ems.Cross.Mathematic;
using Brimeto.Ems.Cross.Threading;
using Brimeto.Ems.Cross.Types;

namespace Brimeto.Ems.Maps
{
    /// <summary>
    /// The surface callbacks are implemented only so the control can detach itself when the surface
    /// is destroyed; drawing is driven by the paint queue, not by the surface lifecycle.
    /// </summary>
    [Brimeto.Ems.Cross.Code(
        Brimeto.Ems.Cross.Developers.GuoYang,
        "2015-06-29, update decoration notify, add dpi, update density",
        "2015-06-29, update zoom mechanism",
        "2015-08-20, update positionmanager, shouldn't specific the source type, and shouldn't start position " +
        "and compss at the start point")]
    public class MapControl : SurfaceView, IMapView, ISurfaceHolderCallback, ScaleGestureDetector.IOnScaleGestureListener
    {
        #region Local data

        /// <summary>
        /// Kept so GetDisplayRotation can reach the Activity; a context that is not an Activity
        /// gives zero rotation.
        /// </summary>
        Context _context;
        /// <summary>
        /// Owns the paint queue on which every view recompute and redraw runs; started in Init and
        /// stopped in ReleaseManagedResources.
        /// </summary>
        MapRenderer<Canvas> _renderer;
        /// <summary>
        /// Gets the first chance at each touch, and its DecorationsChanged event triggers a quick
        /// redraw.
        /// </summary>
        DcHost _decoration_host;
        Map _map;
        /// <summary>
        /// Center, tilt and zoom are written by MapViewCalc.UpdateViewInternal through ref
        /// parameters, so setters pass these fields rather than assigning them.
        /// </summary>
        Coordinate _center;
        Degree _tilt;
        float _zoomLevel;
        BaseTool _currentTool;
        /// <summary>
        /// The ViewPort computed by the last paint job; it stays null until the first job runs, so
        /// readers of CurrentView must allow null.
        /// </summary>
        ViewPort _view;
        ScaleGestureDetector _scale_detector;

        /// <summary>
        /// The limits start unbounded and are recomputed by MapViewCalc.UpdateMinMaxZoomLevel
        /// whenever Map is set or raises MapChanged.
        /// </summary>
        float _maxZoomL;
        float _minZoomL;
        const int _margin = 2;
        const int _size = 10;

        // status.
        bool _naviStarted;

        // Basic Decorations.
        DcBase _naviArrow;
        /// <summary>
        /// These buttons and the label are built once; StartNavi and StopNavi add or remove the
        /// navigation ones, EnableZoomButtons handles the zoom pair, and the layout reset methods
        /// move them.
        /// </summary>
        DcPositionLabel _positionLabel;
        DcButton _location;
        DcButton _gps_on;
        DcButton _gps_off;
        DcButton _zoomIn;
        DcButton _zoomOut;
        DcScaleBar _scaleBar;
        DcButton _extents;

        /// <summary>
        /// Mirrors whether the zoom buttons are in the host, so EnableZoomButtons adds or removes
        /// them only when the value changes.
        /// </summary>
        bool _enableZooms;
        readonly object _sync_invalidate = new object();
        /// <summary>
        /// Set once by FreeResources and checked by UpdateView, by QueueInvalidate and inside every
        /// queued job, so no new drawing starts during teardown.
        /// </summary>
        bool _prepare_to_destroy = false;
        /// <summary>
        /// ReDraw signals this when it finishes while teardown is pending, so FreeResources can
        /// stop waiting early.
        /// </summary>
        AutoResetEvent waitHandler = new AutoResetEvent(false);
        /// <summary>
        /// True only while ReDraw is running.
        /// </summary>
        bool isRendering = false;

        /// <summary>
        /// 这是为了panel临时加上的。
        /// </summary>
        public Func<IGnssPositionReading, CoordinateZ> rtxTrans = null;

        // base map layer.
        private BaseLayer baseMapLayer;

        /// <summary>
        /// Chooses which reset method places the basic buttons; any value other than Simple uses
        /// the default layout.
        /// </summary>
        BasicDecorationsLayout _basic_decorations_layout;

        #endregion

        #region Constructors
        /// <summary>
        /// All four constructors call the matching SurfaceView constructor and then run the same
        /// Init.
        /// </summary>
        public MapControl(Context context)
            : base(context)
        {
            Init(context);
        }

        public MapControl(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Init(context);
        }

        public MapControl(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
            Init(context);
        }

        public MapControl(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Init(context);
        }

        /// <summary>
        /// Passes false so that only the unmanaged release runs from the finalizer; managed objects
        /// may already be finalized by then.
        /// </summary>
        ~MapControl()
        {
            FreeResources(false);
        }
        #endregion

        #region InitApis
        private void Init(Context context)
        {
            _context = context;

            this.CanPan = true;
            this.CanZoom = true;
            this.CanTilt = false;
            this.CanAnimate = true;
            _maxZoomL = float.MaxValue;
            _minZoomL = float.MinValue;

            // Dpi is derived from density on Android's 160 dpi baseline; for example, density 2.0
            // gives 320 dpi, and the same density scales fonts.
            DisplayMetrics dm = this.Resources.DisplayMetrics;
            Dpi = dm.Density * 160.0f;
            Density = dm.Density;
            NativeStyleSheet.FontScale = Density;

            // The paint queue starts at once so that any QueueInvalidate made during the rest of
            // setup has a consumer.
            _renderer = new MapRenderer<Canvas>(() => { return new CanvasRenderer(); }, new NativeImageFactory());
            _renderer.StartPaintQueueTask();

            // The host gets a style sheet built from four fixed colour values; once subscribed,
            // each add or remove of a decoration queues a quick redraw.
            _decoration_host = new DcHost(this, new StyleSheet(unchecked((int)0xFF000000), 1870692480, unchecked((int)0xFFFF0000), unchecked((int)0xFF00FF00)));
            _decoration_host.DecorationsChanged += OnDecorationsChanged;

            _view = null;
            // Passing this as the listener routes pinch events, fed from OnTouch, to OnScale,
            // OnScaleBegin and OnScaleEnd.
            _scale_detector = new ScaleGestureDetector(context, this);
            this.Touch += OnTouch;
            Holder.AddCallback(this);

            // Must run before anything touches the button fields, since they are created there.
            InitializeDecorations();

            // Assigned to the field directly, so no previous tool gets a Finish call.
            _currentTool = new PanSelectTool(this, null);

        }

        void InitializeDecorations()
        {
            _naviArrow = new DcNaviArrow("bk_cross_c96.png");
            _naviArrow.CanBeCleared = false;

            // J here is (-1 * 105) / 50, which integer division truncates toward zero to -2;
            // several buttons use the same expression.
            _scaleBar = new DcScaleBar(19, (-1 * 105) / 50);
            _scaleBar.CanBeCleared = false;

            // Builds every button first; only the arrow and the scale bar are added to the host at
            // start.
            InitializeDecorationsUnused();

            AddDecoration(_naviArrow);
            AddDecoration(_scaleBar);

            // The position handler is subscribed here whatever the navigation state, so readings
            // arrive before StartNavi is ever called.
            _auto_navi = false;
            var posMgr = PlatBase.GetManager<IPositionManager>();
            if (posMgr != null)
            {
                posMgr.PositionChanged += OnPositionChanged;
            }
        }

        void InitializeDecorationsUnused()
        {
            // The extents button sets the view to the extents that MapViewCalc reports.
            _extents = new DcButton(2, (-1 * 105) / 50, "bk_extents_c96.png", "grey_extents_c96.png", () =>
                {
                    this.StartExtents();
                });
            _extents.CanBeCleared = true;

            _positionLabel = new DcPositionLabel(-2, 2);
            _positionLabel.CanBeCleared = false;

            _location = new DcButton(2, (-1 * 105) / 50, "g_target_c128.png", "grey_target_c128.png", () =>
            {
                // Does nothing until a position has arrived; it then zooms to the last fix.
                if (Position != null)
                {
                    MapViewCalc.ZoomTo(this, Position.Longitude, Position.Latitude, 1.0f);
                }
            }, 1.5f, 1.5f);
            _location.CanBeCleared = false;

            _zoomOut = new DcButton(2, -19, "g_zoomout_c128.png", "grey_zoomout_c128.png", () =>
            {
                if (this.CanZoom)
                {
                    // Passes the target minus the current level, with NaN coordinates. For
                    // example, 3.4 gives Ceiling(2.4) - 3.4 = -0.4, landing on level 3, and 3.0
                    // gives -1, landing on level 2.
                    MapViewCalc.ZoomTo(this, double.NaN, double.NaN, (float)Math.Ceiling(_zoomLevel - 1.0f) - _zoomLevel);
                }
            });
            _zoomOut.CanBeCleared = false;

            _zoomIn = new DcButton(2, -31, "g_zoomin_c128.png", "grey_zoomin_c128.png", () =>
            {
                if (this.CanZoom)
                {
                    // Snaps up to the next whole level. For example, 3.4 gives Floor(4.4) - 3.4 =
                    // +0.6, landing on level 4, and 3.0 gives +1.
                    MapViewCalc.ZoomTo(this, double.NaN, double.NaN, (float)Math.Floor(_zoomLevel + 1.0f) - _zoomLevel);
                }
            });
            _zoomIn.CanBeCleared = false;

            // The on and off toggles share one slot at (2, -43); StartNavi leaves gps_on in the
            // host and StopNavi leaves gps_off, so tapping one switches to the other state.
            _gps_on = new DcButton(2, -43, "g_gps_on_c128.png", "grey_gps_on_c128.png", () =>
            {
                this.StopNavi();
            });
            _gps_on.CanBeCleared = false;

            _gps_off = new DcButton(2, -43, "g_gps_off_c128.png", "grey_gps_off_c128.png", () =>
            {
                this.StartNavi();
            });
            _gps_off.CanBeCleared = false;
        }

        public void StartExtents()
        {
            float k;
            Coordinate c;
            // If MapViewCalc finds no extents, the view is left unchanged.
            if (MapViewCalc.GetExtentsCenterAndZoomLevel(this, out k, out c))
            {
                MapViewCalc.UpdateViewInternal(this, ref _zoomLevel, ref _center, k, c);
            }
        }

        void ResetBasicDecorations()
        {
            var layout = _basic_decorations_layout;
            switch (layout)
            {
                case BasicDecorationsLayout.Default:
                    ResetBasicDecorationsToDefault();
                    break;
                case BasicDecorationsLayout.Simple:
                    ResetBasicDecorationsToSimple();
                    break;
                default:
                    ResetBasicDecorationsToDefault();
                    break;
            }
        }

        /// <summary>
        /// Restores the positions used at construction: toggles at J -43, the location button at J
        /// -2 and 1.5 times scale, and zoom buttons and label visible.
        /// </summary>
        void ResetBasicDecorationsToDefault()
        {
            _gps_on.I = 2;
            _gps_on.J = -43;

            _gps_off.I = 2;
            _gps_off.J = -43;

            _location.I = 2;
            _location.J = (-1 * 105) / 50;
            _location.HScale = 1.5f;
            _location.VScale = 1.5f;

            _zoomIn.ShowOrHide = true;
            _zoomOut.ShowOrHide = true;
            _positionLabel.ShowOrHide = true;
        }

        /// <summary>
        /// Moves the toggle to J -2 and the location button into the zoom-out slot at J -19, at
        /// normal scale, and hides the zoom buttons and the label.
        /// </summary>
        void ResetBasicDecorationsToSimple()
        {
            _gps_on.I = 2;
            _gps_on.J = -(2);

            _gps_off.I = 2;
            _gps_off.J = -(2);

            _location.I = 2;
            _location.J = -19;
            _location.HScale = 1f;
            _location.VScale = 1f;

            // Only hides them, so the buttons stay in the host and EnableZoomButtons keeps its
            // state.
            _zoomIn.ShowOrHide = false;
            _zoomOut.ShowOrHide = false;
            _positionLabel.ShowOrHide = false;
        }
        #endregion

        /// <summary>
        /// Set once by FreeResources; it keeps Dispose and the finalizer from releasing twice.
        /// </summary>
        public bool IsDisposed
        {
            get;
            private set;
        }

        /// <summary>
        /// With disposing true, managed resources are released as well as unmanaged ones.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            FreeResources(disposing);
            base.Dispose(disposing);
        }


        protected virtual void ReleaseUnmanagedResources()
        {
        }

        /// <summary>
        /// Detaches the surface callback, cancels a pending preload, unhooks and closes everything
        /// in Destroy, and only then disposes the detector and stops the paint queue.
        /// </summary>
        protected virtual void ReleaseManagedResources()
        {
            Holder.RemoveCallback(this);

            // Cancelling before disposing stops the preload continuation, which was registered
            // with this token.
            if(_queueCts != null)
            {
                if(!_queueCts.IsCancellationRequested)
                {
                    _queueCts.Cancel();
                }
                _queueCts.Dispose();
            }
            Destroy();

            _scale_detector.Dispose();
            _renderer.StopPaintQueueTask();
        }

        void Destroy()
        {
            var posMgr = PlatBase.GetManager<IPositionManager>();
            if (posMgr != null)
            {
                posMgr.PositionChanged -= OnPositionChanged;
                if (_naviStarted)
                {
                    posMgr.PositionChanged -= OnPositionChanged;
                }
            }
            // The compass is only running while navigation is on, so it is stopped only then.
            if (_naviStarted)
            {
                var compass = PlatBase.GetDenpendency<ICompass>();
                if (compass != null)
                {
                    compass.OnPositionChanged -= OnCompassValueChanged;
                    compass.Stop();
                }
                _naviStarted = false;
            }

            if (_map != null)
            {
                _map.MapChanged -= _map_MapChanged;
                // Teardown closes the assigned map, so the control ends that map's use when it is
                // released.
                _map.Close();
            }
            this.Position = null;

            if (baseMapLayer != null)
            {
                baseMapLayer.Dispose();
            }

            
            // These two were added in InitializeDecorations and are marked so Clear does not
            // remove them.
            RemoveDecoration(_naviArrow);
            RemoveDecoration(_scaleBar);
        }

        /// <summary>
        /// A new size changes the view, so decoration layout is refreshed and a redraw queued in
        /// the current mode.
        /// </summary>
        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);
            _decoration_host.Invalidate(this);
            QueueInvalidate();
        }

        void FreeResources(bool freeManagedResources)
        {
            // Raised before anything else so that queued jobs exit instead of starting a new
            // frame.
            _prepare_to_destroy = true;
            if(isRendering)
            {
                // Waits up to 2000 ms for ReDraw's signal; the result is ignored, so release goes
                // ahead after a timeout.
                waitHandler.WaitOne(2000);
            }
            if (!IsDisposed)
            {
                if (freeManagedResources)
                {
                    ReleaseManagedResources();
                }
                ReleaseUnmanagedResources();
                IsDisposed = true;
                // Release has already happened here, so the finalizer need not run.
                GC.SuppressFinalize(this);
            }
        }

        public BasicDecorationsLayout BasicDecLayout
        {
            get
            {
                return this._basic_decorations_layout;
            }
            set
            {
                this._basic_decorations_layout = value;
                ResetBasicDecorations();

                // Repositioned buttons only need a quick redraw.
                QueueInvalidate(true);
            }
        }

        public StyleSheet DecorationStyleSheet
        {
            get
            {
                return this._decoration_host.StyleSheet;
            }
            set
            {
                _decoration_host.StyleSheet = value;

                QueueInvalidate(true);
            }
        }

        bool _auto_navi;
        /// <summary>
        /// The setter calls StartNavi(true) or StopNavi(false) before storing, so AutoNavi still
        /// reports the old value during those calls. Automatic mode leaves neither toggle in the
        /// host, while turning it off adds gps_off.
        /// </summary>
        public bool AutoNavi
        {
            get
            {
                return _auto_navi;
            }
            set
            {
                if(value)
                {
                    StartNavi(true);
                }
                else
                {
                    StopNavi(false);
                }

                _auto_navi = value;
            }
        }

        #region ISurfaceHolderCallback Members

        public void SurfaceChanged(ISurfaceHolder holder, Format format, int width, int height)
        {
        }

        public void SurfaceCreated(ISurfaceHolder holder)
        {
        }

        /// <summary>
        /// Errors while detaching are logged and not rethrown.
        /// </summary>
        public void SurfaceDestroyed(ISurfaceHolder holder)
        {
            try
            {
                if (holder != null) holder.RemoveCallback(this);
            }
            catch (Exception exc)
            {
                Brimeto.Ems.Cross.Log.Logger(this).Error(exc.ToString());
            }
        }

        #endregion

        #region IOnScaleGestureListener Members

        /// <summary>
        /// Adds ScaleFactor - 1 to the zoom level while keeping the center; a factor of 1.1 adds
        /// 0.1. Returning true tells the detector the event was consumed, so the next factor is
        /// measured from here.
        /// </summary>
        public bool OnScale(ScaleGestureDetector detector)
        {
            if (this.CanZoom)
            {
                MapViewCalc.UpdateViewInternal(this, ref _zoomLevel,
                    ref _center, _zoomLevel + detector.ScaleFactor - 1.0f, _center);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returning true lets the detector carry on with the gesture.
        /// </summary>
        public bool OnScaleBegin(ScaleGestureDetector detector)
        {
            return true;
        }

        /// <summary>
        /// A full invalidate after the pinch lets map data be preloaded for the final view.
        /// </summary>
        public void OnScaleEnd(ScaleGestureDetector detector)
        {
            if (this.CanZoom)
            {
                this.QueueInvalidate(false);
            }
        }

        /// <summary>
        /// Only events that no decoration consumed reach the scale detector.
        /// </summary>
        void OnTouch(object sender, View.TouchEventArgs e)
        {
            var me = e.Event;
            if (OnBasicTouchEvent(me))
            {
                return;
            }

            _scale_detector.OnTouchEvent(me);
        }

        /// <returns>handled event.</returns>
        bool OnBasicTouchEvent(MotionEvent me)
        {
            var eArgs = new Maps.Tools.TouchEventArgs(me.GetX(), me.GetY());
            if (me.Action == MotionEventActions.Down)
            {
                _quickMode = true;
                if (_decoration_host.OnTouchDown(eArgs))
                {
                    return true;
                }
                OnToolTouchDown(eArgs);

            }
            else if (me.Action == MotionEventActions.Move)
            {
                if (_decoration_host.OnTouchMove(eArgs))
                {
                    return true;
                }
                OnToolTouchMove(eArgs);
            }
            else if (me.Action == MotionEventActions.Up)
            {
                _quickMode = false;
                if (_decoration_host.OnTouchUp(eArgs))
                {
                    return true;
                }
                OnToolTouchUp(eArgs);
                this.QueueInvalidate(false);
            }
            else if (me.Action == MotionEventActions.Pointer2Down)
            {
                this.CurrentTool.Down = false;
            }
            else if (me.Action == MotionEventActions.Pointer3Down)
            {
                this.CurrentTool.Down = false;
            }
            return false;

        }

        void StartNavi(bool auto_navi = false)
        {
            // Hooks position and compass and adds the navigation decorations only on the first
            // start; repeated calls just reset the toggle buttons.
            if (!_naviStarted)
            {
                var posMgr = PlatBase.GetManager<IPositionManager>();
                if (posMgr != null)
                {
                    posMgr.PositionChanged += OnPositionChanged;
                }
                var compass = PlatBase.GetDenpendency<ICompass>();
                if(compass != null)
                {
                    compass.OnPositionChanged += OnCompassValueChanged;
                    compass.Start();
                }

                _naviStarted = true;
                AddDecoration(this._naviArrow);
                AddDecoration(this._positionLabel);
                AddDecoration(this._location);
            }
            // Host is checked so that Remove is only called on a toggle that is currently
            // attached.
            if (_gps_on.Host != null)
            {
                RemoveDecoration(_gps_on);
            }
            if (_gps_off.Host != null)
            {
                RemoveDecoration(this._gps_off);
            }

            // In automatic mode no toggle is shown.
            if (!auto_navi)
            {
                AddDecoration(this._gps_on);
            }
        }

        void StopNavi(bool auto_navi = false)
        {
            // Mirrors StartNavi. Clearing Position makes the location button inert, and lets the
            // next first fix zoom in when AutoNavi is on.
            if (_naviStarted)
            {
                var posMgr = PlatBase.GetManager<IPositionManager>();
                if(posMgr != null)
                {
                    posMgr.PositionChanged -= OnPositionChanged;
                }
                var compass = PlatBase.GetDenpendency<ICompass>();
                if (compass != null)
                {
                    compass.OnPositionChanged -= OnCompassValueChanged;
                    compass.Stop();
                }

                this.Position = null;
                _naviStarted = false;
                RemoveDecoration(this._naviArrow);
                RemoveDecoration(this._positionLabel);
                RemoveDecoration(this._location);
            }
            if (_gps_on.Host != null)
            {
                RemoveDecoration(this._gps_on);
            }
            if (_gps_off.Host != null)
            {
                RemoveDecoration(this._gps_off);
            }

            if (!auto_navi)
            {
                AddDecoration(this._gps_off);
            }
        }

        #endregion

        #region IMapView Members

        public Map Map
        {
            get
            {
                return _map;
            }
            set
            {
                // Assigning the same instance does nothing. Otherwise the old map's handler is
                // removed, limits are recomputed and a full redraw is queued.
                if (_map != value)
                {
                    if (_map != null)
                    {
                        _map.MapChanged -= _map_MapChanged;
                    }
                    _map = value;
                    MapViewCalc.UpdateMinMaxZoomLevel(this, ref _minZoomL, ref _maxZoomL);
                    if (_map != null)
                    {
                        _map.MapChanged += _map_MapChanged;
                    }
                    QueueInvalidate(false);
                }
            }
        }

        /// <summary>
        /// The map changed but the view may not have, so limits are refreshed and only a quick
        /// redraw is queued.
        /// </summary>
        private void _map_MapChanged()
        {
            MapViewCalc.UpdateMinMaxZoomLevel(this, ref _minZoomL, ref _maxZoomL);
            QueueInvalidate(true);
        }

        public Coordinate Center
        {
            get
            {
                return _center;
            }
            set
            {
                // Keeps the current zoom level and moves only the center.
                MapViewCalc.UpdateViewInternal(this, ref _zoomLevel, ref _center, _zoomLevel, value);
            }
        }

        /// <summary>
        /// Read in OnPositionChanged to decide whether to recenter on a new fix.
        /// </summary>
        bool autoScroll;
        /// <summary>
        /// 是否自动跟随位置信息的变化而变化，
        /// </summary>
        public bool AutoScroll
        {
            get { return this.autoScroll; }
            set { this.autoScroll = value; }
        }

        public float ZoomLevel
        {
            get
            {
                return _zoomLevel;
            }
            set
            {
                // Keeps the current center and changes only the zoom.
                MapViewCalc.UpdateViewInternal(this, ref _zoomLevel, ref _center, value, _center);
            }
        }

        public Degree Tilt
        {
            get
            {
                return _tilt;
            }
            set
            {
                // The new value is always stored, but a redraw is queued only when tilting is
                // enabled.
                if (_tilt != value)
                {
                    _tilt = value;
                    if (this.CanTilt) QueueInvalidate();
                }
            }
        }

        public bool CanTilt
        {
            get;
            set;
        }

        public bool CanPan
        {
            get;
            set;
        }

        public bool CanZoom
        {
            get;
            set;
        }

        /// <summary>
        /// True between touch Down and Up; the parameterless QueueInvalidate uses it.
        /// </summary>
        bool _quickMode;
        public bool QuickMode
        {
            get
            {
                return _quickMode;
            }
            set
            {
                _quickMode = value;
            }
        }

        public bool CanAnimate
        {
            get;
            set;
        }

        public ViewPort CurrentView
        {
            get
            {
                return _view;
            }
        }

        public int CurrentWidth
        {
            get
            {
                return this.Width;
            }
        }

        public int CurrentHeight
        {
            get
            {
                return this.Height;
            }
        }

        public float Density
        {
            get;
            private set;
        }

        public float Dpi
        {
            get;
            private set;
        }

        public float MaxZoomLevel
        {
            get
            {
                return _maxZoomL;
            }
            // When a map is set, the value is capped at the map's own maximum; for example, 20
            // with a map maximum of 18 stores 18. Setting Map or a MapChanged event recomputes it
            // anyway.
            set
            {
                if (_map != null)
                {
                    _maxZoomL = Brimeto.Ems.Cross.Mathematic.MathTool.Min(value, _map.MaxZoomLevel);
                }
                else
                {
                    _maxZoomL = value;
                }
            }
        }

        public float MinZoomLevel
        {
            get
            {
                return _minZoomL;
            }
            set
            {
                // Raised to the map's minimum when a map is set.
                if (_map != null)
                {
                    _minZoomL = Brimeto.Ems.Cross.Mathematic.MathTool.Max(value, _map.MinZoomLevel);
                }
                else
                {
                    _minZoomL = value;
                }
            }
        }

        public BaseTool CurrentTool
        {
            get
            {
                return _currentTool;
            }
            set
            {
                // A null tool is rejected; the previous tool is finished before it is replaced.
                Requires.NotNull(value, "CurrentTool");
                if (_currentTool != null)
                {
                    _currentTool.Finish();
                }
                _currentTool = value;
            }
        }

        /// <summary>
        /// Built from position events and cleared by StopNavi and Destroy.
        /// </summary>
        public IGnssPositionReading Position
        {
            get;
            private set;
        }

        /// <summary>
        /// Compass azimuth corrected by the display rotation, in degrees 0 to 360.
        /// </summary>
        public double Orientation
        {
            get;
            private set;
        }

        public bool EnableZoomButtons
        {
            get
            {
                return _enableZooms;
            }
            set
            {
                if (value != _enableZooms)
                {
                    if (value)
                    {
                        AddDecoration(_zoomIn);
                        AddDecoration(_zoomOut);
                    }
                    else
                    {
                        RemoveDecoration(_zoomIn);
                        RemoveDecoration(_zoomOut);
                    }
                    _enableZooms = value;
                }
            }
        }

        #endregion

        #region Apis

        public void UpdateView(float zoom, Coordinate center)
        {
            // Ignored once teardown has begun.
            if (_prepare_to_destroy) return;
            Brimeto.Ems.Maps.MapViewCalc.UpdateViewInternal(this, ref _zoomLevel, ref _center, zoom, center);
        }

        public void QueueInvalidate()
        {
            this.QueueInvalidate(_quickMode);
        }

        /// <summary>
        /// Holds the token for the latest preload; each full invalidate cancels it and makes a new
        /// one.
        /// </summary>
        CancellationTokenSource _queueCts;

        private void QueueInvalidate(bool quick)
        {
            if (_prepare_to_destroy) return;
            // The job does nothing when teardown is pending, or when the recomputed view is null
            // or not different from the old one. In full mode it starts PreloadData and queues a
            // quick pass afterwards; in quick mode it refreshes decoration info and draws.
            _renderer.PaintQueueEnqueue((quick_mode) => 
            {
                if(_prepare_to_destroy)
                {
                    return;
                }
                var oldView = _view;
                _view = Brimeto.Ems.Maps.MapViewCalc.CreateView(this);
                if (_view != null && _view != oldView)
                {
                    if (!quick_mode)
                    {
                        if (_queueCts != null && !_queueCts.IsCancellationRequested)
                        {
                            _queueCts.Cancel();
                            _queueCts.Dispose();
                        }
                        _queueCts = new CancellationTokenSource();
                        _map.PreloadData(_zoomLevel, _center, _view, _queueCts.Token).ContinueWith((t) =>
                        {
                            // IsCompleted is also true for a faulted task, so a failed preload
                            // still queues the quick pass.
                            if(t.IsCompleted)
                            {
                                QueueInvalidate(true);
                            }
                        }, _queueCts.Token);
                    }
                    else
                    {
                        _decoration_host.InvalidateInfo(this);
                        ReDraw();
                    }
                }
            }, 0, quick);
        }

        public void OnToolTouchDown(Maps.Tools.TouchEventArgs args)
        {
            // These forwarders tolerate a missing tool and pass the event on unchanged.
            if (_currentTool != null)
            {
                _currentTool.OnTouchDown(args);
            }
        }

        public void OnToolTouchMove(Maps.Tools.TouchEventArgs args)
        {
            if (_currentTool != null)
            {
                _currentTool.OnTouchMove(args);
            }
        }

        public void OnToolTouchUp(Maps.Tools.TouchEventArgs args)
        {
            if (_currentTool != null)
            {
                _currentTool.OnTouchUp(args);
            }
        }

        public void OnToolDoubleTap(Maps.Tools.TouchEventArgs args)
        {
            if (_currentTool != null)
            {
                _currentTool.OnDoubleTap(args);
            }
        }

        public void ChangeNaviIcon(int type)
        {
            // 0 selects the default arrow icon and 1 the alternate used when element backgrounds
            // are drawn; other values leave the icon unchanged.
            if(type == 0)
            {
                ((DcNaviArrow)this._naviArrow).IconName = "bk_cross_c96.png";
                return;
            }

            if(type == 1)
            {
                ((DcNaviArrow)this._naviArrow).IconName = "bk_cross_green_c96.png";
                return;
            }
        }

        public void ClearDecorations()
        {
            _decoration_host.Clear();
        }

        public void AddDecoration(DcBase decoration)
        {
            // DpiScale is reset on every add; for example, density 3 gives 0.9.
            decoration.DpiScale = this.Density * 0.3f;
            _decoration_host.Add(decoration);
        }

        public void RemoveDecoration(DcBase decoration)
        {
            _decoration_host.Remove(decoration);
        }

        /// <summary>
        /// Matched exactly in GetKnownTileSource and ChangeColor, and as a case-insensitive
        /// substring in GetMapServiceUrlFormat.
        /// </summary>
        public string MapServiceName
        {
            get;
            set;
        }

        bool showBaseMap;
        /// <summary>
        /// 控制是否展示底图
        /// </summary>
        public bool ShowBaseMap
        {
            get { return showBaseMap; }
            set 
            {
                showBaseMap = value;
                // Colours change at once, while the layer swap happens later, when the tile
                // descriptions arrive.
                this.ChangeColor(value);
                if (value)
                {
                    BrimetoMapService.Instance.FetchTileDescriptions().ContinueWith((t) =>
                        {
                            // The layer is replaced only when the fetch ran to completion with a
                            // result; otherwise the flag stays true with no new layer.
                            if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion && t.Result != null)
                            {
                                if(baseMapLayer != null)
                                {
                                    this.Map.RemoveLayer(baseMapLayer);
                                }
                                // The URL template is the first matching item's, or an empty
                                // string when no item name matches.
                                baseMapLayer = new HttpTileLayer(this.GetKnownTileSource(), 40, "BackgroundMapLayer", 
                                    BrimetoMapService.Instance.apiKey, BrimetoMapService.Instance.clientId, 
                                    this.GetMapServiceUrlFormat(t.Result.items));
                                // Index 0 puts the base map beneath every other layer.
                                this.Map.InsertLayer(0, baseMapLayer);

                                QueueInvalidate(false);
                            }
                        });
                }
                else
                {
                    if(baseMapLayer != null)
                    {
                        this.Map.RemoveLayer(baseMapLayer);

                        this.QueueInvalidate(false);
                    }
                }
            }
        }

        private Units.DistanceType _disttype;
        public DistanceType DistanceType
        {
            get { return _disttype; }
            set { _disttype = value; }
        }

        private void ChangeColor(bool showBaseMap)
        {
            // Element backgrounds are drawn only over imagery. The "Brimeto Mapview" service is
            // excluded from this.
            bool drawBackground = showBaseMap && this.MapServiceName != "Brimeto Mapview";
            // Layers without a style sheet are skipped; the decoration sheet and the arrow icon
            // follow the same setting.
            this.Map.Layers.ForEach(x =>
                {
                    if (x.StyleSheet != null)
                    {
                        x.StyleSheet.DrawElementBackground = drawBackground;
                    }
                });
            this.DecorationStyleSheet.DrawElementBackground = drawBackground;
            this.ChangeNaviIcon(drawBackground ? 1 : 0);

            // The host is invalidated directly, since changing style values queues no redraw.
            this._decoration_host.Invalidate(this);
        }

        private string GetMapServiceUrlFormat(List<TileDescriptionItem> items)
        {
            if(items != null)
            {
                // Returns the first item whose name contains the service name, ignoring case.
                foreach(var t in items)
                {
                    if(t.name.ToUpperInvariant().Contains(this.MapServiceName.ToUpperInvariant()))
                    {
                        return t.tile_url_template;
                    }
                }
            }
            return string.Empty;
        }

        private KnownTileSource GetKnownTileSource()
        {
            // An unrecognised name falls back to the same source as the first name.
            if(this.MapServiceName == "DigitalGlobe Imagery")
            {
                return KnownTileSource.DigitalGlobeImagery;
            }
            else if(this.MapServiceName == "Brimeto Mapview")
            {
                return KnownTileSource.BrimetoMapService;
            }
            else
            {
                return KnownTileSource.DigitalGlobeImagery;
            }
        }

        #endregion

        private void ReDraw()
        {
            // Runs on the paint queue; when LockCanvas gives no canvas the frame is skipped, but
            // the flags are still reset.
            isRendering = true;
            var canvas = this.Holder.LockCanvas();
            if (canvas != null)
            {
                _renderer.Render(canvas, _map, _decoration_host, _view, _zoomLevel);
                this.Holder.UnlockCanvasAndPost(canvas);
            }
            isRendering = false;
            if(_prepare_to_destroy)
            {
                // Releases FreeResources early when teardown was waiting on this frame.
                waitHandler.Set();
            }
        }

        void OnDecorationsChanged()
        {
            this.QueueInvalidate(true);
        }

        void OnPositionChanged(object sender, EventArgs<IGnssPositionReading> e)
        {
            try
            {
                CoordinateZ pos;
                // Without rtxTrans the reading's latitude, longitude and height are used as they
                // are.
                if (this.rtxTrans == null)
                {
                    pos = new CoordinateZ(e.Value.Latitude, e.Value.Longitude, (double)e.Value.Height);
                }
                else
                {
                    pos = this.rtxTrans(e.Value);
                }
                // Only the first fix after navigation starts, with AutoNavi on, zooms the view to
                // the position.
                if (Position == null && e.Value != null && this.AutoNavi)
                {
                    MapViewCalc.ZoomTo(this, pos.Longitude, pos.Latitude, 1.0f);
                }

                // The stored reading keeps only latitude, longitude and height from the converted
                // position.
                Position = new Brimeto.Ems.Definition.GnssPositionReading(true)
                                {
                                    Latitude = pos.Latitude,
                                    Longitude = pos.Longitude,
                                    Height = pos.Height,
                                };
                QueueInvalidate(true);

                // Recenters only when the projected position falls outside the current view, so
                // the map does not move while the fix stays visible.
                if(this.autoScroll)
                {
                    var cntr = new Coordinate(this.Position.Latitude, this.Position.Longitude);
                    var x = this._map.Projection.ToViewX(this.Position.Longitude);
                    var y = this._map.Projection.ToViewY(this.Position.Latitude);
                    if(!this.CurrentView.Contains(x, y))
                    {
                        this.Center = cntr;
                    }
                }
            }
            catch(Exception exc)
            {
                // Any failure while handling a reading is logged and the event is dropped.
                Brimeto.Ems.Cross.Log.Logger(this).Error(exc.ToString());
            }
        }

        void OnCompassValueChanged(CompassReading compass_reading)
        {
            // Azimuth plus screen rotation, wrapped; for example, 350 + 90 = 440, and 440 % 360 =
            // 80.
            Orientation = (compass_reading.Azimuth + GetDisplayRotation().Value) % 360.0;
        }

        Degree GetDisplayRotation()
        {
            var atv = _context as Android.App.Activity;
            if (atv == null)
            {
                return Degree.Zero;
            }
            // Android's rotation constants count quarter turns, so the index times 90 gives
            // degrees; for example, index 3 gives 270.
            return (Degree)((int)atv.WindowManager.DefaultDisplay.Rotation * 90);
        }

        /// <summary>
        /// Projects longitude and latitude to view coordinates, then maps them to pixels with the
        /// viewport matrix for the current size; without a view it returns false and -1, -1.
        /// </summary>
        public bool FromGeoXYToScreen(double lat, double lng, out double pixelX, out double pixelY)
        {
            if (this.CurrentView != null)
            {
                double x, y;
                Brimeto.Ems.Shapes.Matrix2D matrix;
                matrix = this.CurrentView.CreateToViewPort(this.CurrentWidth, this.CurrentHeight);
                this.Map.Projection.ToView(lng, lat, out x, out y);
                matrix.Apply(x, y, out pixelX, out pixelY);
                return true;
            }
            else
            {
                pixelX = -1;
                pixelY = -1;
                return false;
            }
        }
    }
    
}
