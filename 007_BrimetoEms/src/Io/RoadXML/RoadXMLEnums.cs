/*
 * Value sets for road alignment definitions: horizontal and vertical elements, key-in methods,
 * spirals and templates. Every base member has an explicit value starting at 0, and the aliases
 * reuse them.
 */
namespace Brimeto.Ems.Io.RoadXML
{
	public enum CrosssectionInterpolationMethodType
	{
		Elevation = 0,
		CrossSlope = 1,
		Template = 2
	}

	public enum DefinitionType
	{
		Road = 0,
		Alignment = 1,
		Polyline = 2,
		DefinedInLocalCoordinateSystem = 3
	}

	/// <summary>
	/// Right is 0 and Left 1 here, while LineDirection has Right +1 and Left -1, so a cast between
	/// the two does not map sides.
	/// </summary>
	public enum DirectionType
	{
		Right = 0,
		Left = 1
	}

	public enum HorizKeyinArcMethodType
	{
		RadiusAndLength = 0,
		RadiusAndEndStation = 1,
		DeltaAngleAndRadius = 2,
		DeflectionAngleAndLength = 3,
		DeflectionAngleAndEndStation = 4,
		EndCoordinates = 5,
		ExistingPoint = 6,
		EndCoordinatesAndCentrePointCoordinates = 7,
		ExistingPointAndCentrePoint = 8,
		NorthEastAzLenRad = 9
	}

	public enum HorizKeyinSpiralMethodType
	{
		RadiusAndLength = 0,
		RadiusAndEndStation = 1,
		NorthEastAzLenRadInOut = 2
	}

	public enum HorizKeyinStraightMethodType
	{
		AzimuthAndLength = 0,
		AzimuthAndEndStation = 1,
		UserDefinedCoordinates = 2,
		ExistingPoint = 3,
		NorthEastLength = 4
	}

	public enum HorizontalElementType
	{
		Arc = 0,
		EntrySpiral = 1,
		ExitSpiral = 2,
		Straight = 3,
		/// <summary>
		/// Line aliases Straight (3), and Spiral's explicit 4 matches what the implicit rule would
		/// give after it.
		/// </summary>
		Line = Straight,
		Spiral = 4,
		SpiralCompound = 5
	}

	public enum PICurveType
	{
		PI = 0,
		Circular = 1,
		SpiralArcSpiral = 2,
		SpiralSpiral = 3,
		// Other names the callers use.
		Tangent = PI,
		SimpleCurve = Circular,
		CompoundCurve = SpiralArcSpiral,
		Spiral = SpiralSpiral
	}

	public enum PIKeyinMethodType
	{
		UserDefinedCoordinates = 0,
		ExistingPoint = 1,
		PI = UserDefinedCoordinates
	}

	public enum RoadStartMethodType
	{
		UserDefinedCoordinates = 0,
		ExistingPoint = 1,
		NorthEast = UserDefinedCoordinates
	}

	public enum SpiralDefnType
	{
		Clothoid = 0,
		Cubic = 1,
		Bloss = 2,
		KoreanCubicParabola = 3,
		NSWCubicParabola = 4,
		SevenParameter = 5
	}

	/// <summary>
	/// UserDefined, not None, is 0, so an unset TemplateType reads UserDefined, the same value as
	/// AdvanceTemplate.
	/// </summary>
	public enum TemplateType
	{
		UserDefined = 0,
		None = 1,
		Interpolate = 2,
		AdvanceTemplate = UserDefined
	}

	public enum VerticalElementType
	{
		VerticalArc = 0,
		VerticalAsymmetricParabola = 1,
		VerticalParabola = 2,
		VerticalPoint = 3,
		// Other names the callers use.
		Arc = VerticalArc,
		Parabola = VerticalParabola
	}

	public enum VerticalKeyinMethodType
	{
		VPI = 0,
		StartAndEndPoints = 1,
		StationAndElevation = VPI
	}
}
