using System;
using Brimeto.Ems.Cross;
using Brimeto.Ems.CoreX;
using SQLite.Net.Attributes;

namespace Brimeto.Ems.DomainModel.CoreX
{
    /// <summary>
    /// Datum record with local and global EPSG codes, a seven-parameter transformation
    /// (translations, rotations, ppm scale) and grid shift files. Name and Ellipsoid are NotNull;
    /// the other columns carry Default attributes, so rows may omit them. Name is indexed but is
    /// not the primary key, and no other column is marked as one, so several rows may share a name.
    /// The Direction value decides which way the translation, rotation and scale are applied, so
    /// changing it reverses the transformation.
    /// </summary>
    [Table("Entity_Crs_Datum")]	
    [Code(Developers.Peter)]
    class DatumEntity : TimestampedEntity, IReadOnlyEntity
    {
        /// <summary>Gets or sets the name of the datum.</summary>	
        [Column("Name")]
        [Indexed]
        [NotNull]
        public string Name { get; set; }
        
        /// <summary>Gets or sets the database system id of the datum.</summary>
        [Column("SystemID")]        
        [Indexed]
        [DefaultID]
        public Int32 SystemID { get; set; }

        /// <summary>Gets or sets the type of the datum.</summary>
        [Column("Type")]
        [DefaultDatumType]
        public DatumType Type { get; set; }

        /// <summary>Gets or sets the local geog coordinate system EPSG code.</summary>
        [Column("LocalGeogCSEPSG")]
        [DefaultID]
        public int LocalGeogCSEPSG { get; set; }

        /// <summary>Gets or sets the local geoc coordinate system EPSG code.</summary>
        [Column("LocalGeocCSEPSG")]        
        [DefaultID]
        public int LocalGeocCSEPSG { get; set; }

        /// <summary>Gets or sets the local geog datum EPSG code.</summary>
        [DefaultID]
        [Column("LocalDatumEPSG")]
        public int LocalDatumEPSG { get; set; }

        /// <summary>Gets or sets the datum transformation EPSG code.</summary>        
        [Column("DatumTransfoEPSG")]   
        [DefaultID]
        public int DatumTransfoEPSG { get; set; }

        /// <summary>Gets or sets the global geog coordinate system EPSG code.</summary>        
        [Column("GlobalGeogCSEPSG")]   
        [DefaultID]

        public int GlobalGeogCSEPSG { get; set; }

        /// <summary>Gets or sets the global geoc coordinate system EPSG code.</summary>        
        [Column("GlobalGeocCSEPSG")]   
        [DefaultID]
        public int GlobalGeocCSEPSG { get; set; }

        /// <summary>Gets or sets the global local geog datum EPSG code.</summary>        
        [Column("GlobalDatumEPSG")]   
        [DefaultID]
        public int GlobalDatumEPSG { get; set; }

        /// <summary>Gets or sets whether the datum is the default for the initial creation of existing dbx.</summary>        
        [Column("Default")]   
        [DefaultBool]
        public bool Default { get; set; }

        /// <summary>Gets or sets the ellipsoid name.</summary>                
        [Column("Ellipsoid")]
        [NotNull]
        public string Ellipsoid { get; set; }
        
        /// <summary> Gets or sets the datum transformation direction.</summary>        
        [Column("Direction")]
        [DefaultDatumDirectionType]
        public DatumDirectionType Direction { get; set; }

        /// <summary>Gets or sets the X translation.</summary>        
        [Column("TranslationX")]   
        [DefaultDouble]
        public double TranslationX { get; set; }

        /// <summary>Gets or sets the Y translation.</summary>        
        [Column("TranslationY")]   
        [DefaultDouble]
        public double TranslationY { get; set; }

        /// <summary>Gets or sets the Z translation.</summary>        
        [Column("TranslationZ")]   
        [DefaultDouble]
        public double TranslationZ { get; set; }

        /// <summary>Gets or sets the X rotation.</summary>                
        [Column("RotationX")]
        [DefaultDouble]
        public double RotationX { get; set; }

        /// <summary>Gets or sets the Y rotation.</summary>        
        [Column("RotationY")]   
        [DefaultDouble]
        public double RotationY { get; set; }

        /// <summary>Gets or sets the Z rotation.</summary>                
        [Column("RotationZ")]
        [DefaultDouble]
        public double RotationZ { get; set; }

        /// <summary>Gets or sets the ppm scale differential.</summary>        
        [Column("Scaleppm")]   
        [DefaultDouble]
        public double Scaleppm { get; set; }

        /// <summary>Gets or sets the transformation grid file name.</summary>        
        [Column("FileName")]   
        [DefaultString]
        public string FileName { get; set; }

        /// <summary>Gets or sets the latitude shift grid file name.</summary>        
        [Column("LatitudeShiftGridFileName")]   
        [DefaultString]
        public string LatitudeShiftGridFileName { get; set; }

        /// <summary>Gets or sets the longitude shift grid file name.</summary>        
        [Column("LongitudeShiftGridFileName")]   
        [DefaultString]
        public string LongitudeShiftGridFileName { get; set; }

        /// <summary>Gets or sets the height shift grid file name.</summary>        
        [Column("HeightShiftGridFileName")]   
        [DefaultString]
        public string HeightShiftGridFileName { get; set; }

        /// <summary>
        /// Value indicating whether or not ="TRUE"/ modifications through the api are allowed.
        /// </summary>
        [Indexed]
        [Column("ReadOnly")]
        [DefaultBool]
        public bool ReadOnly { get; set; }
    }
}
