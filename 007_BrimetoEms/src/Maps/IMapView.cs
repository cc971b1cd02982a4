/*
 * Declares the map view contract: the displayed Map and its camera state of center, tilt and zoom
 * within min and max bounds. It also covers gesture switches, screen metrics, the GNSS position
 * and orientation, and the active tool that receives touch events. Decorations are kept in a list
 * with its own layout and style sheet.
 */
using Brimeto.Ems.Base;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Maps.Decorations;
using Brimeto.Ems.Maps.Renderer.Styles;
using Brimeto.Ems.Maps.Tools;
using Brimeto.Ems.Shapes;
using Brimeto.Ems.Units;

namespace Brimeto.Ems.Maps
{
	[Code(Developers.Joshua)]
	public enum BasicDecorationsLayout : byte
    {
        Default = 0,
        /// <summary>
        /// Value 1; Plain carries the same value, so the two compare equal.
        /// </summary>
        Simple,
        /// <summary>
        /// Plain is the app's name for Simple.
        /// </summary>
        Plain = Simple
    }

    [Code(Developers.Peter)]
    public interface IMapView
    {
        BasicDecorationsLayout BasicDecLayout { get; set; }
        StyleSheet DecorationStyleSheet { get; set; }
        bool AutoNavi { get; set; }
        Map Map { get; set; }

        Coordinate Center { get; set; }

        Degree Tilt { get; set; }

        /// <summary>
        /// Bounded by MinZoomLevel and MaxZoomLevel, which are settable on the view.
        /// </summary>
        float ZoomLevel { get; set; }

        bool CanTilt { get; set; }

        bool CanPan { get; set; }

        bool CanZoom { get; set; }

        bool CanAnimate { get; set; }

        bool QuickMode { get; set; }

        ViewPort CurrentView { get; }

        int CurrentWidth { get; }

        int CurrentHeight { get; }

        float Density { get; }

        float Dpi { get; }

        IGnssPositionReading Position { get; }

        double Orientation { get; }

        float MaxZoomLevel { get; set; }

        float MinZoomLevel { get; set; }

        BaseTool CurrentTool { get; set; }

        bool EnableZoomButtons { get; set; }

        DistanceType DistanceType { get; set; }

        /// <summary>
        /// The three touch entry points receive the down, move and up phases for CurrentTool.
        /// </summary>
        void OnToolTouchDown(Tools.TouchEventArgs args);

        void OnToolTouchMove(Tools.TouchEventArgs args);

        void OnToolTouchUp(Tools.TouchEventArgs args);

        void QueueInvalidate();

        /// <summary>
        /// Sets zoom and center in one call instead of through the two separate setters.
        /// </summary>
        void UpdateView(float zoom, Coordinate center);

        /// <summary>
        /// Decorations are managed as a list: add, remove, or clear them all.
        /// </summary>
        void ClearDecorations();

        void AddDecoration(DcBase decoration);

        void RemoveDecoration(DcBase decoration);
    }
}
