/*
 * Maps one coordinate system zone to a row of the SQLite table Entity_Crs_Zone through SQLite.Net
 * attributes. A row holds the projection type, EPSG codes, units, latitude and longitude extents,
 * datum, geoid and grid file names, projection parameters and a read-only flag. Name, SystemID,
 * GroupID and ReadOnly are indexed for lookups. The class adds no behavior; timestamps come from
 * TimestampedEntity.
 */
using SQLite.Net.Attributes;
using System;
using Brimeto.Ems.CoreX;
using Brimeto.Ems.Cross;


namespace Brimeto.Ems.DomainModel.CoreX
{
    /// <summary>
    /// The table name is matched against existing databases, so changing it stops rows from
    /// mapping.
    /// </summary>
    [Table("Entity_Crs_Zone")]
    [Code(Developers.Peter)]
    class ZoneEntity : TimestampedEntity, IReadOnlyEntity
    {
        /// <summary>
        /// NotNull and indexed but not a primary key, so unlike ZoneGroupEntity this mapping does
        /// not force zone names to be unique.
        /// </summary>
        [Column("Name")]
        [NotNull]
        [Indexed]
        public String Name
        {
            get;
            set;
        }

        [Column("SystemID")]
        [Indexed]
        [DefaultID]
        public Int32 SystemID
        {
            get;
            set;
        }

        /// <summary>
        /// An indexed integer, so zones can be found by group without a scan.
        /// </summary>
        [Column("GroupID")]
        [Indexed]
        [DefaultID]
        public Int32 GroupID
        {
            get;
            set;
        }


        [Column("Type")]
        public ProjectionType Type
        {
            get;
            set;
        }

        /// <summary>
        /// EPSG code of the projected coordinate system. The next column holds the compound
        /// system's code.
        /// </summary>
        [Column("ProjCSEPSG")]
        [DefaultID]
        public Int32 ProjCSEPSG
        {
            get;
            set;
        }

        [Column("CompdCSEPSG")]
        [DefaultID]
        public Int32 CompdCSEPSG
        {
            get;
            set;
        }

        [Column("SouthAzimuth")]
        [DefaultBool]
        public Boolean SouthAzimuth
        {
            get;
            set;
        }


        [Column("GridOrientation")]
        [DefaultGridOrientType]
        public GridOrientType GridOrientation
        {
            get;
            set;
        }

        [Column("HorizontalUnits")]
        [DefaultLengthUnitsType]
        public LengthUnitsType HorizontalUnits
        {
            get;
            set;
        }

        [Column("VerticalUnits")]
        [DefaultLengthUnitsType]
        public LengthUnitsType VerticalUnits
        {
            get;
            set;
        }

        /// <summary>
        /// The four extents are separate double columns: minimum and maximum latitude, then minimum
        /// and maximum longitude.
        /// </summary>
        [Column("MinimumLatitude")]
        [DefaultDouble]
        public Double MinimumLatitude
        {
            get;
            set;
        }

        [Column("MaximumLatitude")]
        [DefaultDouble]
        public Double MaximumLatitude
        {
            get;
            set;
        }

        [Column("MinimumLongitude")]
        [DefaultDouble]
        public Double MinimumLongitude
        {
            get;
            set;
        }

        [Column("MaximumLongitude")]
        [DefaultDouble]
        public Double MaximumLongitude
        {
            get;
            set;
        }


        /// <summary>
        /// NotNull, so inserting a zone without a datum reference fails at the database.
        /// </summary>
        [Column("DatumRef")]
        [NotNull]
        public DatumReference DatumRef
        {
            get;
            set;
        }

        /// <summary>
        /// The geoid and grid columns store file names as strings, not file contents.
        /// </summary>
        [Column("Geoid")]
        [DefaultString]
        public String Geoid
        {
            get;
            set;
        }

        [Column("ShiftGridFile")]
        [DefaultString]
        public String ShiftGridFile
        {
            get;
            set;
        }

        /// <summary>
        /// These projection parameters are plain doubles. Which of them a zone uses depends on its
        /// Type.
        /// </summary>
        [Column("OriginLatitude")]
        [DefaultDouble]
        public Double OriginLatitude
        {
            get;
            set;
        }

        [Column("OriginLongitude")]
        [DefaultDouble]
        public Double OriginLongitude
        {
            get;
            set;
        }

        [Column("FalseNorthing")]
        [DefaultDouble]
        public Double FalseNorthing
        {
            get;
            set;
        }

        [Column("FalseEasting")]
        [DefaultDouble]
        public Double FalseEasting
        {
            get;
            set;
        }

        [Column("ScaleFactor")]
        [DefaultDouble]
        public Double ScaleFactor
        {
            get;
            set;
        }

        /// <summary>
        /// Named north and south parallels stored as separate columns.
        /// </summary>
        [Column("NorthParallel")]
        [DefaultDouble]
        public Double NorthParallel
        {
            get;
            set;
        }

        [Column("SouthParallel")]
        [DefaultDouble]
        public Double SouthParallel
        {
            get;
            set;
        }

        [Column("Rectified")]
        [DefaultBool]
        public Boolean Rectified
        {
            get;
            set;
        }

        [Column("OriginType")]
        [DefaultOriginType]
        public OriginType OriginType
        {
            get;
            set;
        }

        [Column("AzimuthType")]
        [DefaultAzimuthType]
        public AzimuthType AzimuthType
        {
            get;
            set;
        }

        [Column("Azimuth")]
        [DefaultDouble]
        public Double Azimuth
        {
            get;
            set;
        }

        [Column("DenmarkZone")]
        [DefaultDenmarkZoneType]
        public DenmarkZoneType DenmarkZone
        {
            get;
            set;
        }

        [Column("ProjectionGridFile")]
        [DefaultString]
        public String ProjectionGridFile
        {
            get;
            set;
        }

        /// <summary>
        /// The north and east shift grids are kept as two separate file names.
        /// </summary>
        [Column("UKNGNorthShiftGridFile")]
        [DefaultString]
        public String UKNGNorthShiftGridFile
        {
            get;
            set;
        }

        [Column("UKNGEastShiftGridFile")]
        [DefaultString]
        public String UKNGEastShiftGridFile
        {
            get;
            set;
        }

        /// <summary>
        /// Two latitude and longitude pairs, stored as four independent double columns.
        /// </summary>
        [Column("PointOneLatitude")]
        [DefaultDouble]
        public Double PointOneLatitude
        {
            get;
            set;
        }

        [Column("PointOneLongitude")]
        [DefaultDouble]
        public Double PointOneLongitude
        {
            get;
            set;
        }

        [Column("PointTwoLatitude")]
        [DefaultDouble]
        public Double PointTwoLatitude
        {
            get;
            set;
        }

        [Column("PointTwoLongitude")]
        [DefaultDouble]
        public Double PointTwoLongitude
        {
            get;
            set;
        }


        /// <summary>
        /// Indexed so read-only rows can be filtered quickly. This flag sits alongside the
        /// IReadOnlyEntity interface.
        /// </summary>
        [Column("ReadOnly")]
        [DefaultBool]
        [Indexed]
        public Boolean ReadOnly
        {
            get;
            set;
        }
    }
}
