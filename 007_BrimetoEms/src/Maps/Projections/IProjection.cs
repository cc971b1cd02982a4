using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Maps.Projections
{
	/// <summary>
	/// Converts between geographic and view coordinates and between zoom level and zoom factor.
	/// ToView and ToGeo are meant to be inverses, as are ToZoomFactor and ToZoomLevel.
	/// </summary>
	[Code(Developers.Peter)]
	public interface IProjection
    {
        #region Methods
        /// <summary>
        /// Transform geo coordinates to view.
        /// </summary>
        /// <param name="geoX">Geo x.</param>
        /// <param name="geoY">Geo y.</param>
        /// <param name="viewX">View x.</param>
        /// <param name="viewY">View y.</param>
        void ToView(double geoX, double geoY, out double viewX, out double viewY);

        /// <summary>
        /// Transform view coordinate to geo.
        /// </summary>
        /// <param name="viewX">View x.</param>
        /// <param name="viewY">View y.</param>
        /// <param name="geoX">Geo x.</param>
        /// <param name="geoY">Geo y.</param>
        void ToGeo(double viewX, double viewY, out double geoX, out double geoY);

        /// <summary>
        /// Transform geo x coordinate to view.
        /// </summary>
        /// <param name="geoX">Geo x.</param>
        double ToViewX(double geoX);

        /// <summary>
        /// Transform geo y coordinate to view.
        /// </summary>
        /// <param name="geoY">Geo y.</param>
        double ToViewY(double geoY);

        /// <summary>
        /// Transform view x to geo x.
        /// </summary>
        /// <param name="viewX">View x.</param>
        double ToGeoX(double viewX);

        /// <summary>
        /// Transform view y to geo y.
        /// </summary>
        /// <param name="viewY">View y.</param>
        double ToGeoY(double viewY);

        /// <summary>
        /// Transform zoom level to zoom factor.
        /// </summary>
        /// <param name="zoomLevel">Zoom level.</param>
        double ToZoomFactor(double zoomLevel);

        /// <summary>
        /// Transform zoom factor to zoom level.
        /// </summary>
        /// <param name="zoomFactor"> Zoom factor.</param>
        double ToZoomLevel(double zoomFactor);

        /// <summary>
        /// Get resolution.
        /// </summary>
        /// <param name="geoY">Geo y.</param>
        /// <param name="zoomLevel">Zoom level.</param>
        double ToResolution(double geoY, double zoomLevel);
        #endregion

        #region Properties
        /// <summary>
        /// Direction for longitude, positive angle is counter-clockwise direction.
        /// </summary>
        bool DirectionX { get; }

        /// <summary>
        /// Direction for latitude, positive angle is counter-clockwise direction.
        /// </summary>
        bool DirectionY { get; }

        /// <summary>
        /// Min zoom level.
        /// </summary>
        float MinZoomLevel { get; }

        /// <summary>
        /// Max zoom level.
        /// </summary>
        float MaxZoomLevel { get; }

        /// <summary>
        /// Max geo x.
        /// </summary>
        double MaxGeoX { get; }

        /// <summary>
        /// Max geo y.
        /// </summary>
        double MaxGeoY { get; }

        /// <summary>
        /// Min geo x.
        /// </summary>
        double MinGeoX { get; }

        /// <summary>
        /// Min geo y.
        /// </summary>
        double MinGeoY { get; }
        #endregion
    }
}
