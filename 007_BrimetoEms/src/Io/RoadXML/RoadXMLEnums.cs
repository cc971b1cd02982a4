namespace Brimeto.Ems.Io.RoadXML
{
	public enum CrosssectionInterpolationMethodType
	{
		Elevation = 0,
		CrossSlope = 1
	}

	public enum DefinitionType
	{
		Road = 0,
		Alignment = 1,
		Polyline = 2
	}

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
		ExistingPointAndCentrePoint = 8
	}

	public enum HorizKeyinSpiralMethodType
	{
		RadiusAndLength = 0,
		RadiusAndEndStation = 1
	}

	public enum HorizKeyinStraightMethodType
	{
		AzimuthAndLength = 0,
		AzimuthAndEndStation = 1,
		UserDefinedCoordinates = 2,
		ExistingPoint = 3
	}

	public enum HorizontalElementType
	{
		Arc = 0,
		EntrySpiral = 1,
		ExitSpiral = 2,
		Straight = 3,
		Line = Straight
	}

	public enum PICurveType
	{
		PI = 0,
		Circular = 1,
		SpiralArcSpiral = 2,
		SpiralSpiral = 3
	}

	public enum PIKeyinMethodType
	{
		UserDefinedCoordinates = 0,
		ExistingPoint = 1
	}

	public enum RoadStartMethodType
	{
		UserDefinedCoordinates = 0,
		ExistingPoint = 1
	}

	/// <summary>
	/// The explicit values are stored in files, so they must not be reordered.
	/// </summary>
	public enum SpiralDefnType
	{
		Clothoid = 0,
		Cubic = 1,
		Bloss = 2,
		KoreanCubicParabola = 3,
		NSWCubicParabola = 4
	}

	/// <summary>
	/// None is 1, not 0, so a default zero value means UserDefined.
	/// </summary>
	public enum TemplateType
	{
		UserDefined = 0,
		None = 1,
		Interpolate = 2
	}

	public enum VerticalElementType
	{
		VerticalArc = 0,
		VerticalAsymmetricParabola = 1,
		VerticalParabola = 2,
		VerticalPoint = 3,
		// Other names the callers use.
		Arc = VerticalArc,
		AsymmetricParabola = VerticalAsymmetricParabola,
		Parabola = VerticalParabola
	}

	public enum VerticalKeyinMethodType
	{
		VPI = 0,
		StartAndEndPoints = 1
	}
}
