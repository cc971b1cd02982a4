using System;
using Brimeto.Ems.Base;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Maps.Animation;
using Brimeto.Ems.Shapes;

namespace Brimeto.Ems.Maps
{
    /// <summary>
    /// View arithmetic of a map view: the zoom factor of the projection is in pixels per view
    /// unit, and the view is centred on the view's Center.
    /// </summary>
    [Code(Developers.Peter)]
    public static class MapViewCalc
    {
        private const int AnimationSteps = 10;
        private const int AnimationMilliseconds = 300;

        /// <summary>
        /// The part of the map the view shows at its center, zoom level and size; null while the view has no map or center yet.
        /// </summary>
        public static ViewPort CreateView(IMapView mapView)
        {
            if (mapView.Map?.Projection == null || mapView.Center == null) return null;
            var projection = mapView.Map.Projection;
            double cx, cy;
            projection.ToView(mapView.Center.Longitude, mapView.Center.Latitude, out cx, out cy);
            var factor = projection.ToZoomFactor(mapView.ZoomLevel);
            var halfWidth = mapView.CurrentWidth / 2.0 / factor;
            var halfHeight = mapView.CurrentHeight / 2.0 / factor;
            return new ViewPort(new EnvelopeD(cx - halfWidth, cy - halfHeight, cx + halfWidth, cy + halfHeight));
        }

        /// <summary>
        /// Zooms in one level at once, keeping the map point under pixel (x, y) in place.
        /// </summary>
        public static void ZoomAt(IMapView mapView, float x, float y)
        {
            float zoom;
            Coordinate center;
            ZoomInAround(mapView, x, y, out zoom, out center);
            mapView.UpdateView(zoom, center);
        }

        /// <summary>
        /// The animated form of <see cref="ZoomAt"/>.
        /// </summary>
        public static void ZoomTo(IMapView mapView, float x, float y)
        {
            float zoom;
            Coordinate center;
            ZoomInAround(mapView, x, y, out zoom, out center);
            Animate(mapView, zoom, center);
        }

        /// <summary>
        /// Moves the view, animated, to (lon, lat) while changing the zoom level by deltaZoom; NaN
        /// keeps the current center.
        /// </summary>
        public static void ZoomTo(IMapView mapView, double lon, double lat, float deltaZoom)
        {
            var center = double.IsNaN(lon) || double.IsNaN(lat) ? mapView.Center : new Coordinate(lat, lon);
            var zoom = Math.Max(mapView.MinZoomLevel, Math.Min(mapView.MaxZoomLevel, mapView.ZoomLevel + deltaZoom));
            Animate(mapView, zoom, center);
        }

        /// <summary>
        /// Moves the view to newCenter at newZoom, the zoom kept within the view's limits, and
        /// asks for a redraw when anything changed.
        /// </summary>
        public static void UpdateViewInternal(IMapView mapView, ref float zoomLevel, ref Coordinate center, float newZoom, Coordinate newCenter)
        {
            newZoom = Math.Max(mapView.MinZoomLevel, Math.Min(mapView.MaxZoomLevel, newZoom));
            if (newZoom.Equals(zoomLevel) && ReferenceEquals(newCenter, center))
                return;
            zoomLevel = newZoom;
            center = newCenter;
            mapView.QueueInvalidate();
        }

        /// <summary>
        /// The zoom limits of the view's map (its projection's); unchanged without a map.
        /// </summary>
        public static void UpdateMinMaxZoomLevel(IMapView mapView, ref float minZoomLevel, ref float maxZoomLevel)
        {
            if (mapView.Map == null || mapView.Map.Projection == null)
                return;
            minZoomLevel = mapView.Map.MinZoomLevel;
            maxZoomLevel = mapView.Map.MaxZoomLevel;
        }

        /// <summary>
        /// The center and zoom level that show the extents of all visible layers in the view;
        /// false when no layer has an extent.
        /// </summary>
        public static bool GetExtentsCenterAndZoomLevel(IMapView mapView, out float zoomLevel, out Coordinate center)
        {
            zoomLevel = mapView.ZoomLevel;
            center = mapView.Center;
            var extents = GetMaxEnvelope(mapView);
            if (extents == null)
                return false;
            var projection = mapView.Map.Projection;
            var width = Math.Abs(projection.ToViewX(extents.Right) - projection.ToViewX(extents.Left));
            var height = Math.Abs(projection.ToViewY(extents.Top) - projection.ToViewY(extents.Bottom));
            var factor = Math.Min(mapView.CurrentWidth / width, mapView.CurrentHeight / height);
            zoomLevel = (float)Math.Max(mapView.MinZoomLevel, Math.Min(mapView.MaxZoomLevel, projection.ToZoomLevel(factor)));
            center = extents.Center;
            return true;
        }

        /// <summary>
        /// The extents of all visible layers of the view's map; null when no layer has an extent.
        /// </summary>
        public static EnvelopeLL GetMaxEnvelope(IMapView mapView)
        {
            EnvelopeLL extents = null;
            foreach (var layer in mapView.Map.Layers)
            {
                var box = layer.IsVisible ? layer.BoundingBox : null;
                if (box != null && !box.IsEmpty)
                    extents = extents == null ? box.Clone() : extents.Combine(box);
            }
            return extents;
        }

        private static void ZoomInAround(IMapView mapView, float x, float y, out float zoom, out Coordinate center)
        {
            var projection = mapView.Map.Projection;
            zoom = Math.Min(mapView.MaxZoomLevel, mapView.ZoomLevel + 1);
            double px, py, cx, cy;
            mapView.CurrentView.CreateFromViewPort(mapView.CurrentWidth, mapView.CurrentHeight).Apply(x, y, out px, out py);
            projection.ToView(mapView.Center.Longitude, mapView.Center.Latitude, out cx, out cy);
            var ratio = projection.ToZoomFactor(mapView.ZoomLevel) / projection.ToZoomFactor(zoom);
            double lon, lat;
            projection.ToGeo(px + (cx - px) * ratio, py + (cy - py) * ratio, out lon, out lat);
            center = new Coordinate(lat, lon);
        }

        private static void Animate(IMapView mapView, float zoom, Coordinate center)
        {
            var start = mapView.Center;
            var animator = new ZoomToAnimator(AnimationSteps, AnimationMilliseconds, mapView.ZoomLevel, zoom,
                start.Latitude, center.Latitude, start.Longitude, center.Longitude,
                (z, lat, lon) => mapView.UpdateView(z, new Coordinate(lat, lon)), null);
            animator.Start();
        }
    }
}
