using System;
using SQLite.Net.Attributes;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.DomainModel
{
    /// <summary>
    /// Entity representation of the Coordinate Systems database table.
    /// The Crs entity properties are 1:1 with the corresponding columns in
    /// the Crs SQLite table.
    /// </summary>
    [Table("Entity_Crs")]
    [Code(Developers.Peter)]
    class CrsEntity : TimestampedEntity, IReadOnlyEntity
    {
        /// <summary>Unique identifier (PK).</summary>
        [Column("Code")]
        [PrimaryKey]
        public int Code { get; set; }

        /// <summary>An array of 15 chars with a description of the coordinate system.</summary>
        [Indexed]
        [Column("Name")]
        public String Name { get; set; }

        /// <summary>Value indicating the area of use (FK).</summary>
        [Indexed]
        [Column("AreaCode")]
        public Int32 AreaCode { get; set; }

        /// <summary>Value indicating whether or not it is a projected or ecef coordinate system (LL, ECEF, NONEARTH, PROJ).</summary>
        [Indexed]
        [Column("Type")]
        public String Type { get; set; }

        /// <summary>Description of ellipsoid.</summary>
        [Column("Ellipsoid_Name")]
        public String Ellipsoid_Name { get; set; }

        /// <summary>Parameters describing the ellipsoid.</summary>
        [Column("Ellipsoid_Parameters")]
        public Double[] Ellipsoid_Parameters { get; set; }

        /// <summary>Method used to transform between WGS84/geocentric and coordinate systems ("MOLDEN","", "ABRIDGED","","FULLMATRIX","","TRIVIAL","","TFM_LONG_WAVE")</summary>
        [Column("ToWgs84_Method")]
        public String ToWgs84_Method { get; set; }

        /// <summary>Parameters describing the toWgs86 transformation.</summary>
        [Column("ToWgs84_Parameters")]
        public Double[] ToWgs84_Parameters { get; set; }

        /// <summary>Projection type used as input for the projection object.</summary>
        [Column("Proj_Name")]
        public String Proj_Name { get; set; }

        /// <summary>Parameter names used as input for the projection process.</summary>
        [Column("Proj_Para_Names")]
        public String[] Proj_Parameter_Names { get; set; }

        /// <summary>Parameter values used as input for the projection process.</summary>
        [Column("Proj_Para_Values")]
        public Double[] Proj_Parameter_Values { get; set; }

        /// <summary>Transform methodology ("NONE", "BURSA_WOLF", "COLOM_PITMAN","HDTTRANS")</summary>
        [Column("PT_Method")]
        public String PlaneTransform_Method { get; set; }

        /// <summary>Plane transform parameters ("TRANS_PARAM_BURSA_WOLF": "RX", "RY", "RZ", "DX", "DY", "DZ", "MBM_SCALE"; "TRANS_PARAM_COLOM_PITMAN": "VR_SCALE", "VR_A0", "VR_A1", "VR_A2", "VR_B1", "VR_B2"; "TRANS_PARAM_HDTTRANS": "RX", "RY", "RZ", "DX", "DY", "DZ", "PPM")</summary>
        [Column("PT_Parameters")]
        public Double[] PlaneTransform_Parameters { get; set; }

        /// <summary>Transform methodology ("NONE", "PARAMETERIZED_FITTING", "NRCAN_6_PARAM_FITTING"):</summary>
        [Column("EF_Method")]
        public String ElevationFitting_Method { get; set; }

        /// <summary>Plane transform parameters ("NRCAN_6_PARAM_FITTING""MODEL_TYPE", "ELLIP_HEIGHT_AVG", "ELLIP_HEIGHT_STD_DEV", "ELLIP_HEIGHT_RMS", "ELLIP_HEIGHT_MEDIAN", "ELLIP_HEIGHT_MIN", "ELLIP_HEIGHT_MAX", "LATITUDE_BOUND", "LONGITUDE_BOUND", "INTERNAL_BOUND", "NORMALIZATION_ALLOWED", "C_MATRIX_INDEX", "CHECK_POINT_DEV_RMS", "CHECK_POINT_DEV_MEDIAN", "CHECK_POINT_DEV_MIN", "CHECK_POINT_DEV_MAX", "ERR_VS_ELLIP_HT_SLOPE", "ERR_VS_ELLIP_HT_BIAS", "SLOPE_BIAS_CORRELATION", "CALIBRATION_METHOD"; "PARAMETERIZED_FITTING" "XI_SHIFT", "ETA_SHIFT", "XI_TILT", "ETA_TILT", "XI_ETA_COEF", "XI_XI_COEF", "ETA_ETA_COEF", "NORMALIZATION_ALLOWED", "LATITUDE_BOUND", "LONGITUDE_BOUND", "CHECK_POINT_DEV_RMS", "CHECK_POINT_DEV_MEDIAN", "CHECK_POINT_DEV_MIN", "CHECK_POINT_DEV_MAX", "ERR_VS_ELLIP_HT_SLOPE", "ERR_VS_ELLIP_HT_BIAS", "SLOPE_BIAS_CORRELATION", "CALIBRATION_METHOD" )</summary>
        [Column("EF_Parameters")]
        public Double[] ElevationFitting_Parameters { get; set; }

        /// <summary>Height above ellipsoid for map projection surface. H(m) for coordinates used in projection = H(m) + CS_PH</summary>
        [Column("PH")]
        public Double ProjectionHeight { get; set; }

        /// <summary>Longitude of prime meridian east of Greenwich (degrees).</summary>
        [Column("PrimeMeridian")]
        public Double PrimeMeridian { get; set; }

        /// <summary>Angular units. Only degrees currently supported.</summary>
        [Column("AngleUnit_Name")]
        public String AngleUnit_Name { get; set; }

        /// <summary>Angular degrees per unit. Only 1 currently supported.</summary>
        [Column("AngleUnit_PerUnit")]
        public Double AngleUnit_PerUnit { get; set; }

        /// <summary>Linear units. Only meters currently supported.</summary>
        [Column("LinearUnit_Name")]
        public String LinearUnit_Name { get; set; }

        /// <summary>Linear meters per unit. Only 1 currently supported.</summary>
        [Column("LinearUnit_PerUnit")]
        public Double LinearUnit_PerUnit { get; set; }

        /// <summary>
        /// Value indicating whether or not ="TRUE"/ modifications through the api are allowed.
        /// </summary>
        [Column("ReadOnly")]
        [Indexed]
        public Boolean ReadOnly { get; set; }
    }
}
