using Brimeto.Ems.Cross;

namespace App.Services.ImportExport
{
    /// <summary>
    /// Bit values for the DXF polyline flags group code. They are combined bitwise, so each
    /// constant must stay a distinct power of two.
    /// </summary>
    public class DXFPolylineFlag
    {
        /// <summary>
        /// The polyline is closed
        /// </summary>
        public const int kClosed = 1;
        /// <summary>
        /// Curve-fit vertices have been added
        /// </summary>
        public const int kCurveFitVertices = 2;
        /// <summary>
        /// Spline-fit vertices have been added
        /// </summary>
        public const int kSplineFitVertices = 4;
        /// <summary>
        /// This is a 3D polyline
        /// </summary>
        public const int k3DPolyline = 8;
        /// <summary>
        /// This is a 3D polygon mesh
        /// </summary>
        public const int k3DPolygonMesh = 16;
        /// <summary>
        /// The polygon mesh is closed in the N direction
        /// </summary>
        public const int k3DPolygonMeshIsClosedInTheNDirection = 32;
        /// <summary>
        /// The polyline is a polyface mesh
        /// </summary>
        public const int kPolylineIsAPolyFaceMesh = 64;
        /// <summary>
        /// The linetype pattern is to be generated continuously around the vertices of the polyline
        /// </summary>
        public const int kContinuouslyAroundVerticesOfPolyline = 128;
    }
}
