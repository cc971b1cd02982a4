using System.Collections.Generic;

namespace Brimeto.Ems.Io.RoadXML
{
    /// <summary>
    /// Contains defined elements of vertical alignment.
    /// </summary>
    public class VerticalAlignment
    {
        ///<summary>
        ///Gets or sets the starting station.
        ///</summary>
        public double StartStation { get; set; }
        ///<summary>
        ///Gets or sets the ending station.
        ///</summary>
        public double EndStation { get; set; }
        /// <summary>
        /// Collection off all vertical elements in this vertical alignment.
        /// </summary>
        public List<VerticalElement> Elements { get; set; }
    }

    /// <summary>
    /// Base definition of a vertical element.
    /// </summary>
    public class VerticalElement
    {
        ///<summary>
        /// Type of element: Vertical point, Vertical arc
        ///</summary>
        public VerticalElementType ElementType { get; private set; }

        /// <summary>
        /// Gets or sets the <see cref="VerticalKeyinMethodType"/> for keyin method type of the point ir arc.
        /// </summary>
        public VerticalKeyinMethodType KeyinMethod { get; set; }
        /// <summary>
        /// Gets or sets the point or intersection sect of arc at which element is created.
        /// </summary>
        public RoadPointType IntersectionPoint { get; set; }
        /// <summary>
        /// For Vertical point, this value is gradient till next point while for arc this is incoming gradient.
        /// </summary>
        public double GradeIn { get; set; }
        /// <summary>
        /// For vertical point there is no use for this value<see cref="GradeIn"/>. For arc, this value defines the outgoing gradient.
        /// </summary>
        public double GradeOut { get; set; }

        /// <summary>
        /// Initializes the base element of <see cref="VerticalAlignment"/>.
        /// </summary>
        /// <param name="type">Element type of the inheriting class.</param>
        public VerticalElement(VerticalElementType type) { ElementType = type; }
    }

    /// <summary>
    /// Element containing a single point of the vertical alignment. The incoming and outgoing gradient should only be defined by the point.
    /// </summary>
    public class VerticalPoint : VerticalElement
    {
        /// <summary>
        /// Initializes the <see cref="VerticalPoint"/>.
        /// </summary>
        public VerticalPoint() : base(VerticalElementType.VerticalPoint) {}
    }

    /// <summary>
    /// Element describing a circular vertical arc.
    /// </summary>
    public class VerticalArc : VerticalElement
    {
        ///<summary>
        ///Gets or sets the arc radius
        /// </summary>
        public double Radius { get; set; }
        ///<summary>
        ///Gets or sets the arc length
        /// </summary>
        public double Length { get; set; }
        ///<summary>
        ///Gets or sets the arc start point
        /// </summary>
        public RoadPointType StartPoint { get; set; }
        ///<summary>
        ///Gets or sets the arc end point
        /// </summary>
        public RoadPointType EndPoint { get; set; }
        ///<summary>
        /// Gets or sets the arc center point
        ///</summary>
        public RoadPointType CentrePoint { get; set; }
        ///<summary>
        ///Gets or sets the arc sag summit point
        /// </summary>
        public RoadPointType SagSummitPoint { get; set; }
        ///<summary>
        ///Gets or sets the arc K factor
        /// </summary>
        public double KFactor { get; set; }

        ///<summary>
        ///Initializes the <see cref="VerticalArc"/>.
        /// </summary>
        public VerticalArc() : base(VerticalElementType.VerticalArc) {}
    }

    /// <summary>
    /// A station and elevation along the road. VerticalElement.IntersectionPoint uses it, as do the
    /// start, end, centre and sag/summit points of VerticalArc. The constructor sets nothing, so
    /// Station and Elevation start at 0 and ElevationFromPoint at null. A 0 here cannot be told
    /// apart from a value that was never set.
    /// </summary>
    public class RoadPointType
    {
        ///<summary>
        /// Initializes the <see cref="RoadPointType"/>
        /// </summary>
        public RoadPointType()
        {
        }

        ///<summary>
        ///Gets or sets the station.
        /// </summary>
        public double Station { get; set; }
        ///<summary>
        /// Gets or sets the elevation.
        ///</summary>
        public double Elevation { get; set; }
        /// <summary>
        /// Gets or sets the name of the coordinates that this point was related to
        /// </summary>
        public string ElevationFromPoint { get; set; }
    }
}
