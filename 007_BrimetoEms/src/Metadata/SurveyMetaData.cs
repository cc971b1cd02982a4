/*
 * Survey metadata whose store keys all come from one shared MetadataKeys object. The constructor
 * passes that object to the generic Metadata base, and callers read key strings as fields, grouped
 * into general keys and per-geometry groups for points, lines and polygons.
 */
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Metadata
{
	[Code(Developers.Peter)]
	public class SurveyMetaData : Metadata<SurveyMetaData.MetadataKeys>
	{
		public SurveyMetaData()
			: base(MetadataKeys.Instance)
		{ }

		/// <summary>
		/// Strongly typed store names
		/// </summary>
		public class MetadataKeys
		{
			/// <summary>
			/// Backing field for the lazily built single MetadataKeys object.
			/// </summary>
			private static MetadataKeys instance;

			/// <summary>
			/// Built on first read and reused afterwards. The private constructor leaves this
			/// property as the only way to get an instance.
			/// </summary>
			public static MetadataKeys Instance
			{
				get
				{
					if (instance == null)
					{
						instance = new MetadataKeys();
					}
					return instance;
				}
			}

			public readonly PointKeys Point = new PointKeys();

			public readonly LineKeys Line = new LineKeys();

			public readonly PolygonKeys Polygon = new PolygonKeys();

			public readonly string Name = "name";

			public readonly string Code = "code";

			public readonly string Description = "description";

			public readonly string Keywords = "keywords";

			public readonly string Link = "link";

			/// <summary>
			/// The Software key is stored under "creator", not "software".
			/// </summary>
			public readonly string Software = "creator";

			private MetadataKeys()
			{ }

			/// <summary>
			/// Every point key value carries a "point." prefix, which keeps it apart from the
			/// general keys above.
			/// </summary>
			public class PointKeys
			{
				// Antenna height
				public readonly string AntennaHeight = "point.antennaheight";

				// Horizontal precision
				public readonly string HPrecision = "point.hprecision";

				// Vertical precision
				public readonly string VPrecision = "point.vprecision";

				// PDOP
				public readonly string PDOP = "point.pdop";

				// Solution type
				public readonly string SolutionType = "point.solutiontype";

				// Photo (point only)
                public readonly string Photo = "point.photo";

				public PointKeys()
				{ }
			}

			public class LineKeys
			{
				public LineKeys()
				{ }
			}

			public class PolygonKeys
			{
				public PolygonKeys()
				{ }
			}
		}
	}
}
