/*
 * Converts between latitude and longitude, spherical Mercator meters, pixels at a power-of-two
 * zoom level, and tile indices. Each composite conversion chains the basic ones; for example,
 * LatLonToTile goes through meters and then pixels. Pixel y counts down from the top of the map
 * while meters and tile y count up from the bottom, so RevertPixelY flips between them. The
 * instance members implement IProjection with a separate view space 2^15 units across and
 * fractional zoom levels.
 */
using Brimeto.Ems.Base;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Cross.Mathematic;
using Brimeto.Ems.Maps.Tile;
using Brimeto.Ems.Shapes;
using Brimeto.Ems.Units;
using System;
using static System.Math;

namespace Brimeto.Ems.Maps.Projections
{
    [Code(Developers.Peter)]
    internal class WebMercator : IProjection
    {
        public const int DefaultZoom = 15;
        public const int TileSize = 256;

        public const int MinLevel = 0;
        public const int MaxLevel = 31;

        public const double MinLatitude = -85.05112878;
        public const double MaxLatitude = 85.05112878;
        public const double MinLongitude = -180;
        public const double MaxLongitude = 180;

        /// <summary>
        /// Equals 2 to the power DefaultZoom, the width of the view space used by ToView and ToGeo.
        /// </summary>
        private const double Pow2_DefaultZoom = 32768;
        private const double InitialResolution = 156543.03392804097;
        private const double OriginShift = 20037508.342789244;
        private const double RadToDeg = 180 / PI;

        /// <summary>
        /// Latitude is clipped first so the log stays finite. Longitude scales linearly, so 90
        /// degrees gives half of OriginShift, and latitude 0 gives tan(45°) = 1, so y = 0.
        /// </summary>
        public static PointD LatLonToMeters(Coordinate latlon)
        {
            var lat = latlon.Latitude.Clip(MinLatitude, MaxLatitude);
            var mx = latlon.Longitude * OriginShift / 180;
            var my = Log(Tan((90 + lat) * PI / 360)) / (PI / 180) * OriginShift / 180;
            return new PointD(mx, my);
        }

        /// <summary>
        /// Inverts LatLonToMeters, using MaxLongitude as the constant 180; no clipping is applied
        /// to the meter input.
        /// </summary>
        public static Coordinate MetersToLatLon(PointD m)
        {
            var lon = m.X / OriginShift * MaxLongitude;
            var lat = m.Y / OriginShift * MaxLongitude;
            lat = RadToDeg * (2 * Atan(Exp(lat * PI / MaxLongitude)) - 0.5 * PI);
            return new Coordinate(lat, lon);
        }

        public static PointD PixelsToMeters(Point p, int level)
        {
            var res = LevelToResolution(level);
            return new PointD(p.X * res - OriginShift, RevertPixelY(p.Y, level) * res - OriginShift);
        }

        /// <summary>
        /// Offsets meters by OriginShift so the map starts at 0, then divides by the level
        /// resolution and truncates. At level 0 the full span of 2 × OriginShift covers 256 pixels,
        /// so the north edge lands on pixel y 0 after the flip.
        /// </summary>
        public static Point MetersToPixels(PointD m, int level)
        {
            var res = LevelToResolution(level);
            return new Point((int)((m.X + OriginShift) / res), RevertPixelY((int)((m.Y + OriginShift) / res), level));
        }

        /// <summary>
        /// Integer division truncates, so at level 1 pixel x 300 falls in tile 1.
        /// </summary>
        public static TileIndex PixelsToTile(Point p, int level)
        {
            return new TileIndex(p.X / TileSize, RevertPixelY(p.Y, level) / TileSize, level, TileSystem.Google);
        }

        public static Point TileToPixels(TileIndex t)
        {
            return new Point(t.X * TileSize, RevertPixelY(t.Y * TileSize, t.Level));
        }

        public static TileIndex MetersToTile(PointD m, int level)
        {
            return PixelsToTile(MetersToPixels(m, level), level);
        }

        public static PointD TileToMeters(TileIndex t)
        {
            return PixelsToMeters(TileToPixels(t), t.Level);
        }

        public static TileIndex LatLonToTile(Coordinate latlon, int level)
        {
            return MetersToTile(LatLonToMeters(latlon), level);
        }

        public static Coordinate TileToLatLon(TileIndex t)
        {
            return MetersToLatLon(TileToMeters(t));
        }

        public static EnvelopeD TileToExtent(TileIndex t)
        {
            return new EnvelopeD(TileToMeters(t), TileToMeters(t.Move(1, 1)));
        }

        public static EnvelopeLL TileToBoundingBox(TileIndex t)
        {
            return new EnvelopeLL(TileToLatLon(t), TileToLatLon(t.Move(1, 1)));
        }

        /// <summary>
        /// Snaps an extent outward to whole tiles, from the corner of the tile holding Min to the
        /// far corner of the tile holding Max.
        /// </summary>
        public static EnvelopeD ExtentToTilesExtent(EnvelopeD extent, int level)
        {
            var min = MetersToTile(extent.Min, level);
            var max = MetersToTile(extent.Max, level);
            return new EnvelopeD(TileToMeters(min), TileToMeters(max.Move(1, 1)));
        }

        public static EnvelopeLL ExtentToTilesExtent(EnvelopeLL boundingBox, int level)
        {
            var min = LatLonToTile(boundingBox.Min(), level);
            var max = LatLonToTile(boundingBox.Max(), level);
            return new EnvelopeLL(TileToLatLon(min), TileToLatLon(max.Move(1, 1)));
        }

        /// <summary>
        /// Each level halves the resolution: level 1 gives InitialResolution / 2, and level 3 gives
        /// one eighth.
        /// </summary>
        public static double LevelToResolution(int level)
        {
            return InitialResolution / (1 << level);
        }

        /// <summary>
        /// Finds the first level finer than the given resolution and returns the level before it,
        /// or 0 when the resolution is coarser than level 0. For InitialResolution × 0.1, level 4
        /// (0.0625) is the first finer one, so 3 is returned; level 3's exact value also returns 3.
        /// Only levels below MaxLevel - 1 are scanned before the exception is thrown.
        /// </summary>
        public static int ResolutionToLevel(double resolution)
        {
            for (var i = 0; i < MaxLevel - 1; i++)
            {
                if (resolution > LevelToResolution(i))
                    return i == 0 ? 0 : i - 1;
            }

            throw new ArgumentOutOfRangeException(nameof(resolution), "resolution beyond supported range");
        }

        public static TileRange ExtentToTileRange(EnvelopeLL boundingBox, int level)
        {
            var min = LatLonToTile(boundingBox.Min(), level);
            var max = LatLonToTile(boundingBox.Max(), level);
            // Counts are inclusive, so an extent inside a single tile yields a 1 by 1 range.
            return new TileRange(min.X, min.Y, level, max.X - min.X + 1, max.Y - min.Y + 1);
        }

        public static TileRange ExtentToTileRange(EnvelopeD extent, int level)
        {
            var min = MetersToTile(extent.Min, level);
            var max = MetersToTile(extent.Max, level);
            return new TileRange(min.X, min.Y, level, max.X - min.X + 1, max.Y - min.Y + 1);
        }

        /// <summary>
        /// Scales the level resolution by the cosine of latitude, so at 60 degrees it is half the
        /// equator value.
        /// </summary>
        public static double CalcGroundResolution(double latitude, int level)
        {
            latitude = latitude.Clip(MinLatitude, MaxLatitude);
            return Cos(latitude.ToRadian()) * InitialResolution / (1 << level);
        }

        public static double CalcMapScale(double latitude, int level, int screenDpi)
        {
            // Divides by 0.0254 meters per inch to turn meters per pixel into a scale at the given
            // dots per inch.
            return CalcGroundResolution(latitude, level) * screenDpi / 0.0254;
        }

        public static int CalcMapSize(int level)
        {
            return TileSize << level;
        }

        public static bool IsSizePower2(int tileSize)
        {
            // A power of two has exactly one bit set, so clearing the lowest set bit leaves 0: 256
            // passes, while 255 and 0 do not.
            return tileSize != 0 && (tileSize & (tileSize - 1)) == 0;
        }

        private static int RevertPixelY(int y, int level)
        {
            return CalcMapSize(level) - y;
        }

        public void ToView(double geoX, double geoY, out double viewX, out double viewY)
        {
            var phi = geoY.ToRadian();
            viewX = (geoX + MaxLongitude) / 360 * Pow2_DefaultZoom;
            // Longitude -180 maps to 0 and 180 maps to 32768. At the equator tan 0 + 1/cos 0 = 1,
            // its log is 0, and viewY is 16384, the middle.
            viewY = (1 - Log(Tan(phi) + 1 / Cos(phi)) / PI) / 2 * Pow2_DefaultZoom;
        }

        public void ToGeo(double viewX, double viewY, out double geoX, out double geoY)
        {
            var intersection = PI * (1 - 2 * viewY / Pow2_DefaultZoom);
            geoX = viewX / Pow2_DefaultZoom * 360 - MaxLongitude;
            geoY = RadToDeg * Atan(Sinh(intersection));
        }

        public double ToViewX(double geoX)
        {
            return (geoX + MaxLongitude) / 360 * Pow2_DefaultZoom;
        }

        public double ToViewY(double geoY)
        {
            var phi = geoY.ToRadian();
            return (1 - Log(Tan(phi) + 1 / Cos(phi)) / PI) / 2 * Pow2_DefaultZoom;
        }

        public double ToGeoX(double viewX)
        {
            return viewX / Pow2_DefaultZoom * 360 - MaxLongitude;
        }

        public double ToGeoY(double viewY)
        {
            var intersection = PI * (1 - 2 * viewY / Pow2_DefaultZoom);
            return RadToDeg * Atan(Sinh(intersection));
        }

        /// <summary>
        /// Zoom level 15 gives 256 and each extra level doubles it, so 16 gives 512; ToZoomLevel
        /// inverts this.
        /// </summary>
        public double ToZoomFactor(double zoomLevel)
        {
            return Pow(2, zoomLevel - DefaultZoom) * TileSize;
        }

        public double ToZoomLevel(double zoomFactor)
        {
            return Log(zoomFactor / TileSize, 2) + DefaultZoom;
        }

        /// <summary>
        /// Works like CalcGroundResolution but accepts fractional zoom levels through Pow.
        /// </summary>
        public double ToResolution(double geoY, double zoomLevel)
        {
            geoY = geoY.Clip(MinLatitude, MaxLatitude);
            return Cos(geoY.ToRadian()) * InitialResolution / Pow(2, zoomLevel);
        }

        #region IProjection

        public bool DirectionX { get { return true; } }
        public bool DirectionY { get { return false; } }

        public float MinZoomLevel { get { return MinLevel; } }
        public float MaxZoomLevel { get { return MaxLevel; } }

        public double MaxGeoX { get { return MaxLongitude; } }
        public double MaxGeoY { get { return MaxLatitude; } }
        public double MinGeoX { get { return MinLongitude; } }
        public double MinGeoY { get { return MinLatitude; } }

        #endregion
    }
}
