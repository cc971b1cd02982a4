using System.Collections.Generic;

namespace Brimeto.Ems.Io.RoadXML
{
    /// <summary>
    /// Gets or sets horizontal alignment defined by elements.
    /// </summary>
    public class HorizontalAlignment
    {
        ///<summary>
        /// Gets or sets the starting station.
        ///</summary>
        public double StartStation { get; set; }
        ///<summary>
        /// Gets or sets the ending station.
        ///</summary>
        public double EndStation { get; set; }
        ///<summary>
        /// Gets or sets the <see cref="StartPoint"/> for the horizontal alignment.
        ///</summary>
        public StartPoint StartPoint { get; set; }
        ///<summary>
        /// Collection of <see cref="HorizontalElement"/> for the horizontal alignment.
        ///</summary>
        public List<HorizontalElement> Elements { get; set; }
        ///<summary>
        /// Gets or sets the spiral definition type.
        ///</summary>
        public SpiralDefnType spiralType { get; set; }
    }

    /// <summary>
    /// Arc type horizontal element.
    /// </summary>
    public class ArcElement : HorizontalElement
    {
        /// <summary>
        /// Keyin method for Arc type horizontal element.
        /// </summary>
        public HorizKeyinArcMethodType KeyinMethod { get; set; }
        /// <summary>
        /// Direction of Arc type horizontal element.
        /// </summary>
        public DirectionType Direction { get; set; }
        ///<summary>
        /// Gets or sets the length of the arc.
        ///</summary>
        public double Length { get; set; }
        ///<summary>
        ///Gets or sets the radius of the arc.
        ///</summary>
        public double Radius { get; set; }
        ///<summary>
        /// Gets or sets the angle.
        ///</summary>
        public double Angle { get; set; }
        /// <summary>
        /// Gets or sets the end coordinates with reference of point.
        /// </summary>
        public string EndCoordinatesFromPoint { get; set; }

        ///<summary>
        /// Initializes the <see cref="ArcElement"/>.
        ///</summary>  
        public ArcElement() : base(HorizontalElementType.Arc) {}
    }

    /// <summary>
    /// Spiral type of horizonatal element.
    /// </summary>
    public class SpiralType : HorizontalElement
    {
        /// <summary>
        /// Keyin method of spiral horizontal element.
        /// </summary>
        public HorizKeyinSpiralMethodType KeyinMethod { get; set; }
        /// <summary>
        /// direction of spiral element.
        /// </summary>
        public DirectionType Direction { get; set; }
        ///<summary>
        /// Gets or sets the spiral length.
        ///</summary>
        public double Length { get; set; }
        ///<summary>
        /// Gets or sets the starting radius of the spiral element.
        ///</summary>
        public double StartRadius { get; set; }
        ///<summary>
        /// Gets or sets the angle of the spiral element.
        ///</summary>
        public double Angle { get; set; }
        ///<summary>
        /// Gets or sets the end radius of the spiral element.
        ///</summary>
        public double EndRadius { get; set; }
        ///<summary>
        /// Gets or sets the TransitionXc of the spiral.
        ///</summary>
        public double TransitionXc { get; set; }

        ///<summary>
        /// Initializes the <see cref="SpiralType"/>.
        ///</summary>
        ///<param name="type">Type of spiral element.</param>
        public SpiralType(HorizontalElementType type) : base(type) {}
    }

    /// <summary>
    /// Straight element of horizontal alignment.
    /// </summary>
    public class Straight : HorizontalElement
    {
        /// <summary>
        /// Keyin method of straight element.
        /// </summary>
        public HorizKeyinStraightMethodType KeyinMethod { get; set; }
        ///<summary>
        /// Gets or sets the length of the straight element.
        ///</summary>
        public double Length { get; set; }
        /// <summary>
        /// End coordinate with reference of point.
        /// </summary>
        public string EndCoordinatesFromPoint { get; set; }

        /// <summary>
        /// Initializes a <see cref="Straight"/> element of <see cref="HorizontalAlignment"/>.
        /// </summary>
        public Straight() : base(HorizontalElementType.Straight) {}
    }

    /// <summary>
    /// Base class for defining horizontal element.
    /// </summary>
    public class HorizontalElement
    {
        /// <summary>
        /// Type of element: Straight, Arc, Spiral or TransitionSpiral
        /// </summary>
        public HorizontalElementType ElementType { get; private set; }


        ///<summary>
        /// Gets or sets the starting station.
        ///</summary>
        public double StartStation { get; set; }
        ///<summary>
        /// Gets or sets the starting Azimuth / Bearing Angle.
        ///</summary>
        public double StartAzimuth { get; set; }
        ///<summary>
        /// Gets or sets the starting <see cref="Coord2DType"/> coordinated of horizontal element.
        ///</summary>
        public Coord2DType StartCoordinate { get; set; }

        ///<summary>
        /// Gets or sets the ending station.
        ///</summary>
        public double EndStation { get; set; }
        ///<summary>
        /// Gets or sets the ending Azimuth / Bearing Angle.
        ///</summary>
        public double EndAzimuth { get; set; }
        ///<summary>
        /// Gets or sets the ending <see cref="Coord2DType"/> coordinated of horizontal element.
        ///</summary>
        public Coord2DType EndCoordinate { get; set; }

        ///<summary>
        /// Initializes the horizontal element with <see cref="HorizontalElementType">Element type.</see>
        ///</summary>
        ///<param name="type"><see cref="HorizontalElementType">Element type.</see></param>
        public HorizontalElement(HorizontalElementType type)
        {
            // The setter is private, so this is the only place the type is set and it stays fixed
            // for the object's life. Readers can switch on it to know which subclass to cast to.
            // ArcElement always passes Arc and Straight always passes Straight. SpiralType takes
            // the value from its caller, so the caller decides which element type a spiral
            // reports. The stations and azimuths start at 0 and both coordinates at null until
            // assigned.
            ElementType = type;
        }
        
    }

    /// <summary>
    /// Contains PIs to create horizontal alignment not elements.
    /// </summary>
    public class HorizontalAlignmentPIs
    {
        /// <summary>
        /// Gets or sets the starting PI.
        /// </summary>
        public StartPI StartPI { get; set; }
        /// <summary>
        /// Collection of all the PIs ending with 2 <see cref="PI"/>s where first is before of the alignment and second last is after end of the alignment.
        /// </summary>
        public List<PI> PIs { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="SpiralDefnType"/> of all spirals created in this alignment.
        /// </summary>
        public SpiralDefnType spiralType { get; set; }
    }

    /// <summary>
    /// Stores the first point of the alignment. The first straitgh element will lay on the bearing of this point and the next point.
    /// </summary>
    public class StartPI
    {
        /// <summary>
        /// Gets or sets the keyin method of this point.
        /// </summary>
        public PIKeyinMethodType KeyinMethod { get; set; }
        /// <summary>
        /// Gets or sets the station of this point.
        /// </summary>
        public double StartStation { get; set; }
        /// <summary>
        /// Gets or sets the coordinates of this point.
        /// </summary>
        public Coord2DType PICoordinate { get; set; }
        /// <summary>
        /// Gets or sets the point name which will be used as reference to this point.
        /// </summary>
        public string PICoordinatesFromPoint { get; set; }
    }

    /// <summary>
    /// Stores an individual PI which laterwith <see cref="PI.CurveType">defined curve type</see> and parameters will form the horizontal alignment.
    /// </summary>
    public class PI
    {
        /// <summary>
        /// Gets or sets the curve type of this PI.
        /// </summary>
        public PICurveType CurveType { get; set; }
        /// <summary>
        /// Gets or sets the keyin method of this point.
        /// </summary>
        public PIKeyinMethodType KeyinMethod { get; set; }
        /// <summary>
        /// Gets or sets the coordinates of this point.
        /// </summary>
        public Coord2DType PICoordinate { get; set; }
        /// <summary>
        /// Gets or sets the radius of curve.
        /// </summary>
        public double ArcRadius { get; set; }
        /// <summary>
        /// Gets or sets the length of curve.
        /// </summary>
        public double ArcLength { get; set; }
        /// <summary>
        /// Gets or sets the Spiral in length.
        /// </summary>
        public double SpiralInLength { get; set; }
        ///<summary>
        ///Gets or sets the Spiral out length.
        /// </summary>
        public double SpiralOutLength { get; set; }
        /// <summary>
        /// Gets or sets the point name which will be used as reference to this point.
        /// </summary>
        public string PICoordinatesFromPoint { get; set; }
    }
}
