/*
 * Describes a geodetic datum by the reference ellipsoid it uses and how positions are transformed
 * to or from it. Each public constructor picks one DatumTransformationTypes value and fills only
 * the properties that kind uses: three translations for Molodensky; translations, three rotations
 * and a scale for seven-parameter; latitude, longitude and height grid file names for a grid
 * datum; or a single file name for an RTCM datum. Properties a constructor does not touch keep
 * their default values, so readers should branch on Type first. EPSG codes are not part of
 * construction and are attached afterwards through SetEPSGs.
 */
namespace Brimeto.Ems.Lsi
{
    using System;
    using Cross;
    using Units;

    [Code(Developers.Peter)]
    public class Datum
    {
        /// <summary>
        /// Shared placeholder built by the private constructor: Type is None and Ellipsoid is null.
        /// SetEPSGs is public, so calling it on this instance changes it for every holder of
        /// Datum.None.
        /// </summary>
        public static readonly Datum None = new Datum("None");

        /// <summary>
        /// Molodensky form. Direction is stored without a check, and each translation must pass
        /// IsValidCoreXValue. Rotations, Scale and all file names stay at their defaults.
        /// </summary>
        public Datum([Be] string name, [Be] Ellipsoid ellipsoid, [Be] DatumTransformationDirections direction, double transX,
                     double transY, double transZ)
        {
            Requires.NotNull(ellipsoid, "ellipsoid");
            Requires.Argument(Defaults.IsValidCoreXValue(transX),"transX","transX has to be valid value");
            Requires.Argument(Defaults.IsValidCoreXValue(transY),"transY","transY has to be valid value");
            Requires.Argument(Defaults.IsValidCoreXValue(transZ),"transZ","transZ has to be valid value");
            Name = name;
            Ellipsoid = ellipsoid;
            Type = DatumTransformationTypes.Molodensky;
            Direction = direction;
            TranslationX = transX;
            TranslationY = transY;
            TranslationZ = transZ;
        }

        /// <summary>
        /// Seven-parameter form: the same checks as the Molodensky constructor, plus the three
        /// rotations (checked through Radian.Value) and the scale.
        /// </summary>
        public Datum([Be] string name, [Be] Ellipsoid ellipsoid, [Be] DatumTransformationDirections direction, double transX,
                     double transY, double transZ, [Be] Radian rotationX, [Be] Radian rotationY, [Be] Radian rotationZ, double scale)
        {
            Requires.NotNull(ellipsoid, "ellipsoid");
            Requires.Argument(Defaults.IsValidCoreXValue(transX), "transX", "transX has to be valid value");
            Requires.Argument(Defaults.IsValidCoreXValue(transY), "transY", "transY has to be valid value");
            Requires.Argument(Defaults.IsValidCoreXValue(transZ), "transZ", "transZ has to be valid value");
            Requires.Argument(Defaults.IsValidCoreXValue(rotationX.Value), "rotationX", "rotationX has to be valid value");
            Requires.Argument(Defaults.IsValidCoreXValue(rotationY.Value), "rotationY", "rotationY has to be valid value");
            Requires.Argument(Defaults.IsValidCoreXValue(rotationZ.Value), "rotationZ", "rotationZ has to be valid value");
            Requires.Argument(Defaults.IsValidCoreXValue(scale), "scale", "scale has to be valid value");
            Name = name;
            Ellipsoid = ellipsoid;
            Type = DatumTransformationTypes.SevenParameter;
            Direction = direction;
            TranslationX = transX;
            TranslationY = transY;
            TranslationZ = transZ;
            RotationX = rotationX;
            RotationY = rotationY;
            RotationZ = rotationZ;
            Scale = scale;
        }

        /// <summary>
        /// Grid form. The latitude and longitude grid names must not be blank. The height grid is
        /// optional, and a null becomes an empty string, so HeightFileName is never null for this
        /// type. Direction and all numeric parameters keep their defaults.
        /// </summary>
        public Datum([Be] string name, [Be] Ellipsoid ellipsoid, [Be] string latFileName, [Be] string lonFileName, string heightFileName)
        {
            Requires.NotNull(ellipsoid,"ellipsoid");
            Requires.NotNullOrWhiteSpace(latFileName, "latFileName");
            Requires.NotNullOrWhiteSpace(lonFileName, "lonFileName");
            Name = name;
            Ellipsoid = ellipsoid;
            Type = DatumTransformationTypes.GridDatum;
            LatFilename = latFileName;
            LonFilename = lonFileName;
            HeightFileName = heightFileName ?? "";
        }

        /// <summary>
        /// RTCM form: only the file name is checked against null, so an empty name and a null
        /// ellipsoid are both accepted here.
        /// </summary>
        public Datum([Be] string name, [Be] Ellipsoid el, [Be] string rtdFileName)
        {
            Requires.NotNull(rtdFileName,"Rtd file name");
            Name = name;
            Ellipsoid = el;
            RtdFileName = rtdFileName;
            Type = DatumTransformationTypes.RtcmDatum;
        }

        /// <summary>
        /// Internal WGS84 form with no argument checks and no transformation parameters.
        /// </summary>
        internal Datum([Be] string name, [Be] Ellipsoid el)
        {
            Name = name;
            Ellipsoid = el;
            Type = DatumTransformationTypes.WGS84;
        }

        /// <summary>
        /// Used only for None; it skips every check.
        /// </summary>
        private Datum([Be] string name)
        {
            Name = name;
            Ellipsoid = null;
            Type = DatumTransformationTypes.None;
        }

        [Be]
        public string Name { get; private set; }
        [Be]
        public Ellipsoid Ellipsoid { get; private set; }
        public DatumTransformationTypes Type { get; private set; }
        public DatumTransformationDirections Direction { get; private set; }
        public double TranslationX { get; private set; }
        public double TranslationY { get; private set; }
        public double TranslationZ { get; private set; }
        public Radian RotationX { get; private set; }
        public Radian RotationY { get; private set; }
        public Radian RotationZ { get; private set; }
        public double Scale { get; private set; }
        public string MRFilename { get; private set; }
        // ReSharper disable once InconsistentNaming
        public string LatFilename { get; private set; }
        // ReSharper disable once InconsistentNaming
        public string LonFilename {get;private set;}
        public string HeightFileName { get; private set; }
        public string RtdFileName { get; private set; }

        /// <summary>
        /// These codes are 0 until SetEPSGs assigns them.
        /// </summary>
        public int LocalGeogCSEPSG { get; private set; }
        public int LocalGeocCSEPSG { get; private set; }
        public int LocalDatumEPSG { get; private set; }

        public int DatumTransforEPSG { get; private set; }

        public int GlobalGeogCSEPSG { get; private set; }

        public int GlobalGeocCSEPSG { get; private set; }

        public int GlobalDatumEPSG { get; private set; }

        /// <summary>
        /// Overwrites all seven codes on every call, so an omitted argument resets its code to 0.
        /// For example, after SetEPSGs(localDatum: 5, globalDatum: 7), a later SetEPSGs(localDatum:
        /// 6) leaves GlobalDatumEPSG at 0, not 7.
        /// </summary>
        public void SetEPSGs(int localGeogCS = 0, int localGeocCS = 0, int localDatum = 0, int datumTransfor = 0, int globalGeogCS = 0, int globalGeocCS = 0, int globalDatum = 0)
        {
            LocalGeogCSEPSG = localGeogCS;
            LocalGeocCSEPSG = localGeocCS;
            LocalDatumEPSG = localDatum;
            DatumTransforEPSG = datumTransfor;
            GlobalGeogCSEPSG = globalGeogCS;
            GlobalGeocCSEPSG = globalGeocCS;
            GlobalDatumEPSG = globalDatum;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
