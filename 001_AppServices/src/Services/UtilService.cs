namespace App.Services.Services
{
    using Brimeto.Ems.Definition;
    using Brimeto.Ems;
    using App.Services.Interface;
    using App.Services.Poco;
    using static Brimeto.Ems.Cross.Log;
    using App.Services.Utils;
    using Brimeto.Ems.Lsi;
    using System;
    using System.Collections.Generic;
    using Brimeto.Ems.Bsi.Sensors;
    using System.Composition;

    /// <summary>
    /// Exported once and shared, so every importer gets the same instance and the same config and
    /// instrument managers.
    /// </summary>
    [Export(typeof(IUtilService)), Shared]
    public class UtilService : ServiceBase, IUtilService
    {
        private IConfigureManager configManager;
        private IGnssInstrumentManager instrumentManager;

        /// <summary>
        /// The pictures folder path comes from a named export, so a string must be exported under
        /// exactly this contract name or composition fails.
        /// </summary>
        [ImportingConstructor]
        public UtilService(IConfigureManager configManager, IGnssInstrumentManager instrumentManager, [Import("PicturesDirectoryPath")]string picturesDirPath)
        {
            this.configManager = configManager;
            this.instrumentManager = instrumentManager;
            this.picturesDirPath = picturesDirPath;
        }

        private string picturesDirPath;
        public string PicturesDirPath
        {
            get { return picturesDirPath; }
        }

        /// <summary>
        /// The backup is produced by the config manager; this only passes its returned string back.
        /// </summary>
        public string CreateDatabaseBackup()
        {
            return configManager.CreateDatabaseBackup();
        }

        #region IService Members

        /// <summary>      
        /// Get the LicenseOnlineCheckDate object from configure.
        /// </summary>
        /// <returns>the LicenseOnlineCheckDate object</returns>
        public DateTime GetLicenseOnlineCheckDate()
        {
            // Any failure, including a stored value that cannot be deserialized, is logged and
            // reported as DateTime.MinValue, so callers cannot tell a corrupt value from a check
            // that never ran.
            try
            {
                string date = null;

                if (!configManager.TryGetValue(ConfigTags.LicenseOnlineCheckDate,
                    out date).IsSuccess())
                {
                    // A missing key is seeded with DateTime.MinValue, so the first read after
                    // install always yields MinValue.
                    return CreateLicenseOnlineCheckDate();
                }

                return date.DeserialContent<DateTime>();
            }
            catch (Exception ex)
            {
                Logger<UtilService>(this).Error(ex.ToString());
                return DateTime.MinValue;
            }
        }

        /// <summary>      
        /// Create a new LicenseOnlineCheckDate object.
        /// </summary>
        /// <returns>the new LicenseOnlineCheckDate object </returns>
        private DateTime CreateLicenseOnlineCheckDate()
        {
            // Every path out of this method returns DateTime.MinValue; the Add and the read-back
            // only decide whether the key is left in the store.
            string date = DateTime.MinValue.SerialContent<DateTime>();
            if (configManager.Add(ConfigTags.LicenseOnlineCheckDate, date).IsSuccess())
            {
                string dateConfigure = null;
                // The value is read back after adding it, and if the read fails the key is removed
                // so the next call tries to seed it again.
                if (!configManager.TryGetValue(ConfigTags.LicenseOnlineCheckDate, out dateConfigure).IsSuccess())
                {
                    // if error, it is nothing to do.
                    configManager.Remove(ConfigTags.LicenseOnlineCheckDate);
                    return DateTime.MinValue;
                }
                else
                    return DateTime.MinValue;
            }
            else
                return DateTime.MinValue;
        }

        /// <summary>
        /// Set the LicenseOnlineCheckDate object which is in configure .
        /// </summary>
        /// <param name="date">The LicenseOnlineCheckDate object</param>
        /// <returns>if success, return true, else return false.</returns>
        public bool SetLicenseOnlineCheckDate(DateTime date)
        {
            try
            {
                string strDate = date.SerialContent<DateTime>();
                // Update only, with no Add, so this relies on the key already existing, as
                // GetLicenseOnlineCheckDate seeds it.
                return configManager.Update(ConfigTags.LicenseOnlineCheckDate, strDate).IsSuccess();
            }
            catch (Exception ex)
            {
                Logger<UtilService>(this).Error(ex.ToString());
                return false;
            }
        }

        /// <summary>      
        /// Get the LicenseOpticalCheckDate object from configure.
        /// </summary>
        /// <returns>the LicenseOpticalCheckDate object</returns>
        public DateTime GetOpticalLicenseDate()
        {
            try
            {
                string DateOfLicence;
                if (!configManager.TryGetValue(ConfigTags.OpticalLicenseDate, out DateOfLicence).IsSuccess())
                {
                    return CreateOpticalLicenseDate();
                }

                return DateOfLicence.DeserialContent<DateTime>();
            }
            catch (Exception ex)
            {
                Logger<UtilService>(this).Error(ex.ToString());
                // new DateTime(0001,1,1) is the same value as DateTime.MinValue, so both license
                // dates share one "never checked" marker.
                return new DateTime(0001,1,1);
            }
        }

        /// <summary>      
        /// Create a new OpticalLicenseDate object.
        /// </summary>
        /// <returns>the new OpticalLicenseDate object </returns>
        private DateTime CreateOpticalLicenseDate()
        {
            // Seeds the key with year 1, January 1, which is DateTime.MinValue.
            string date = new DateTime(0001, 1, 1).SerialContent<DateTime>();
            if (configManager.Add(ConfigTags.OpticalLicenseDate, date).IsSuccess())
            {
                string dateConfigure;
                if (!configManager.TryGetValue(ConfigTags.OpticalLicenseDate, out dateConfigure).IsSuccess())
                {
                    // if error, it is nothing to do.
                    configManager.Remove(ConfigTags.OpticalLicenseDate);
                    return new DateTime(0001, 1, 1);
                }
                else
                    return new DateTime(0001, 1, 1);
            }
            else
                return new DateTime(0001, 1, 1);
        }

        /// <summary>
        /// Set the OpticalLicenseDate object which is in configure .
        /// </summary>
        /// <param name="date">The OpticalLicenseDate object</param>
        /// <returns>if success, return true, else return false.</returns>
        public bool SetOpticalLicenseDate(DateTime date)
        {
            try
            {
                string strDate = date.SerialContent<DateTime>();
                // Update only, so the key must already exist, as GetOpticalLicenseDate seeds it.
                return configManager.Update(ConfigTags.OpticalLicenseDate, strDate).IsSuccess();
            }
            catch (Exception ex)
            {
                Logger<UtilService>(this).Error(ex.ToString());
                return false;
            }
        }
        /// <summary>
        /// Gets the instrument type
        /// </summary>
        /// <returns></returns>
        public PositionInstrumentType GetInstrumentType()
        {
            try
            {
                string instrumentType = null;

                if (!configManager.TryGetValue(ConfigTags.InstrumentType,
                    out instrumentType).IsSuccess())
                {
                    // A missing instrument type returns the enum default and nothing is written to
                    // the store, unlike the other getters, which seed their key.
                    return default(PositionInstrumentType);
                }

                return instrumentType.DeserialContent<PositionInstrumentType>();
            }
            catch (Exception ex)
            {
                Logger<UtilService>(this).Error(ex.ToString());
                return default(PositionInstrumentType);
            }
        }

        /// <summary>
        /// Sets the instrument type
        /// </summary>
        /// <param name="instrumentType"></param>
        /// <returns></returns>
        public bool SetInstrumentType(PositionInstrumentType instrumentType)
        {
            try
            {
                string instrumentTypeString = instrumentType.SerialContent<PositionInstrumentType>();

                string type;
                // The setter adds the key when it is absent, so it works even before any read.
                if (!configManager.TryGetValue(ConfigTags.InstrumentType,
                   out type).IsSuccess())
                {
                    return configManager.Add(ConfigTags.InstrumentType, instrumentTypeString).IsSuccess();
                }
                else
                    return configManager.Update(ConfigTags.InstrumentType, instrumentTypeString).IsSuccess();
            }
            catch (Exception ex)
            {
                Logger<UtilService>(this).Error(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// gets the language
        /// </summary>
        /// <returns></returns>
        public LanguagePoco GetLanguage()
        {
            // Declared outside the try block so the catch can log the raw stored text that failed
            // to deserialize.
            string language = string.Empty;
            try
            {
               

                if (!configManager.TryGetValue(ConfigTags.Language,
                   out language).IsSuccess())
                {
                    return CreateLanguage();
                }
                else
                {
                    return language.DeserialContent<LanguagePoco>();
                }
            }
            catch (Exception ex)
            {
                Logger<UtilService>(this).Error(ex.ToString());
                Logger<UtilService>(this).Error(language);

                
                // Null is returned on failure, so callers must check for null.
                return null;
            }

        }

        /// <summary>
        /// Sets the language
        /// </summary>
        /// <param name="languagePoco"></param>
        /// <returns></returns>
        public bool SetLanguage(LanguagePoco languagePoco)
        {
            try
            {
                string languageString = languagePoco.SerialContent<LanguagePoco>();

                // Update only; if the key was never seeded by GetLanguage, this probably fails and
                // returns false.
                return configManager.Update(ConfigTags.Language, languageString).IsSuccess();
            }
            catch (Exception ex)
            {
                Logger<UtilService>(this).Error(ex.ToString());
                return false;
            }
        }


        /// <summary>
        /// Create a new languageData object.
        /// </summary>
        /// <returns>the new languageData object </returns>
        private LanguagePoco CreateLanguage()
        {
            // The seeded default language is LanguageList.Auto.
            LanguagePoco language = new LanguagePoco(){Language=LanguageList.Auto};
            string languageString = language.SerialContent<LanguagePoco>();
            if (configManager.Add(ConfigTags.Language, languageString).IsSuccess())
            {
                string LanguagefromConfigure;
                if (!configManager.TryGetValue(ConfigTags.Language, out LanguagefromConfigure).IsSuccess())
                {
                    // if error, it is nothing to do.
                    configManager.Remove(ConfigTags.Language);
                    return null;
                }
                else
                    return language;
            }
            else
                return null;
        }

        /// <summary>
        /// Gets the camera view parameters
        /// </summary>
        /// <returns></returns>
        public CameraViewParameter GetCameraViewParameters()
        {
            // Kept outside the try block so a bad stored string can be logged as it is.
            string cameraViewParAsString = string.Empty;
            try
            {
               

                if (!configManager.TryGetValue(ConfigTags.CameraViewParameters,
                   out cameraViewParAsString).IsSuccess())
                {
                    return CreateCameraViewParameters();
                }
                else
                {
                    return cameraViewParAsString.DeserialContent<CameraViewParameter>();

                   
                }
            }
            catch (Exception ex)
            {
                Logger<UtilService>(this).Error(ex.ToString());
                Logger<UtilService>(this).Error(cameraViewParAsString);
                return null;
            }

        }

        /// <summary>
        /// Sets the camera view parameters
        /// </summary>
        /// <param name="cameraViewParameter"></param>
        /// <returns></returns>
        public bool SetCameraViewParameters(CameraViewParameter cameraViewParameter)
        {
            try
            {
                string versionString = string.Empty;
                if (!configManager.TryGetValue(ConfigTags.CameraViewParameters,
                    out versionString).IsSuccess())
                {
                    // The key is seeded first because Update on its own needs an existing key; the
                    // result of seeding is ignored.
                    CreateCameraViewParameters();
                }
                string cameraViewParString = cameraViewParameter.SerialContent<CameraViewParameter>();

                return configManager.Update(ConfigTags.CameraViewParameters, cameraViewParString).IsSuccess();

            }
            catch (Exception ex)
            {
                Logger<UtilService>(this).Error(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Create a new CameraViewParameters object.
        /// </summary>
        /// <returns>the new CameraViewParameters object </returns>
        private CameraViewParameter CreateCameraViewParameters()
        {
            CameraViewParameter cameraViewParameter = GetCameraViewGenericParameters();
            string cameraViewParString = cameraViewParameter.SerialContent<CameraViewParameter>();
            if (configManager.Add(ConfigTags.CameraViewParameters, cameraViewParString).IsSuccess())
            {
                string cameraViewParAsString;
                if (!configManager.TryGetValue(ConfigTags.CameraViewParameters, out cameraViewParAsString).IsSuccess())
                {
                    // if error, it is nothing to do.
                    configManager.Remove(ConfigTags.CameraViewParameters);
                    return null;
                }
                else
                    return cameraViewParameter;
            }
            else
                return null;
        }

        /// <summary>
        /// Gets generic camera view parameters
        /// These are not based on instrument calibration and looks good in majority situation
        /// </summary>
        /// <returns></returns>
        public CameraViewParameter GetCameraViewGenericParameters()
        {
            // Fixed generic coefficients used as the seeded default; they are not derived from any
            // instrument calibration.
            return  new CameraViewParameter(){Ax= -12,Bx=1525,Ay=-177,By=3172};
        }


        /// <summary>
        /// Gets the version No
        /// </summary>
        /// <returns></returns>
        public int GetVersionNoSaved()
        {
            try
            {
                string versionString;

                if (!configManager.TryGetValue(ConfigTags.VersionNoSaved,
                    out versionString).IsSuccess())
                {
                    // A missing saved version is seeded as 0, so a fresh install reads version 0.
                    return CreateVersionNoSaved();
                }
                else
                    return versionString.DeserialContent<int>();
            }
            catch (Exception ex)
            {
                Logger<UtilService>(this).Error(ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// Sets the version No
        /// </summary>
        /// <param name="versionNoSaved"></param>
        /// <returns></returns>
        public bool SetVersionNoSaved(int versionNoSaved)
        {
            try
            {
                string versionString = versionNoSaved.SerialContent<int>();

                // Update only; GetVersionNoSaved must have seeded the key first.
                return configManager.Update(ConfigTags.VersionNoSaved, versionString).IsSuccess();
            }
            catch (Exception ex)
            {
                Logger<UtilService>(this).Error(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Create a new version No 
        /// </summary>
        /// <returns>the new version no </returns>
        private int CreateVersionNoSaved()
        {
            // All paths return 0 whether the Add and read-back succeed or not.
            string versionString = 0.SerialContent<int>();
            if (configManager.Add(ConfigTags.VersionNoSaved, versionString).IsSuccess())
            {
                string version;
                if (!configManager.TryGetValue(ConfigTags.VersionNoSaved, out version).IsSuccess())
                {
                    // if error, it is nothing to do.
                    configManager.Remove(ConfigTags.VersionNoSaved);
                    return 0;
                }
                else
                    return 0;
            }
            else
                return 0;
        }


        /// <summary>
        /// Gets the MapSetting
        /// </summary>
        /// <returns></returns>
        public MapSettingsPoco GetMapSettings()
        {
            try
            {
                string mapSettingString;

                if (!configManager.TryGetValue(ConfigTags.MapSettings,
                    out mapSettingString).IsSuccess())
                {
                    return CreateMapSettings();
                }
                else
                    return mapSettingString.DeserialContent<MapSettingsPoco>();
            }
            catch (Exception ex)
            {
                Logger<UtilService>(this).Error(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Sets the Map Setting
        /// </summary>
        /// <param name="poco"></param>
        /// <returns></returns>
        public bool SetMapSettings(MapSettingsPoco poco)
        {
            try
            {
                string mapSettingString = poco.SerialContent<MapSettingsPoco>();

                // Update only; the key exists only after GetMapSettings has run once.
                return configManager.Update(ConfigTags.MapSettings, mapSettingString).IsSuccess();
            }
            catch (Exception ex)
            {
                Logger<UtilService>(this).Error(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Create a new MapSetting 
        /// </summary>
        /// <returns>the new MapSetting </returns>
        private MapSettingsPoco CreateMapSettings()
        {
            MapSettingsPoco mapSettingsPoco = new MapSettingsPoco();
            // Default zoom is 18 for both the map and the road map.
            mapSettingsPoco.ZoomLevel = 18;
            mapSettingsPoco.RoadMapZoomLevel = 18;
            mapSettingsPoco.AutoScroll = false;       // autoscroll off by default.
            mapSettingsPoco.OnlineMap = false;
            mapSettingsPoco.MapSource = string.Empty;

            string mapSettingString = mapSettingsPoco.SerialContent<MapSettingsPoco>();
            if (configManager.Add(ConfigTags.MapSettings, mapSettingString).IsSuccess())
            {
                string mapsetting;
                if (!configManager.TryGetValue(ConfigTags.MapSettings, out mapsetting).IsSuccess())
                {
                    // if error, it is nothing to do.
                    configManager.Remove(ConfigTags.MapSettings);
                    return null;
                }
                else
                    return mapSettingsPoco;
            }
            else
                return null;
        }

        /// <summary>
        /// Gets the Post Processing Directory
        /// </summary>
        /// <returns></returns>
        public string GetPostProcessingDirectory()
        {
            try
            {
                string directory;

                if (!configManager.TryGetValue(ConfigTags.PostProcessingDirectory,
                    out directory).IsSuccess())
                {
                    // A missing folder is seeded and resolved through
                    // CreatePostProcessingDirectory.
                    return CreatePostProcessingDirectory();
                }
                else
                    return directory.DeserialContent<string>();
            }
            catch (Exception ex)
            {
                Logger<UtilService>(this).Error(ex.ToString());
                return string.Empty;
            }
        }

        /// <summary>
        /// Sets the Post Processing Directory
        /// </summary>
        /// <param name="directory"></param>
        /// <returns></returns>
        public bool SetPostProcessingDirectory(string directory)
        {
            try
            {
                string tempDirectory;
                if (!configManager.TryGetValue(ConfigTags.PostProcessingDirectory,
                    out tempDirectory).IsSuccess())
                {
                    // The key is seeded before Update because Update needs an existing key.
                    CreatePostProcessingDirectory();
                }
                string directoryString = directory.SerialContent<string>();

                return configManager.Update(ConfigTags.PostProcessingDirectory, directoryString).IsSuccess();
            }
            catch (Exception ex)
            {
                Logger<UtilService>(this).Error(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// creates new download path from manual settings or default settings
        /// </summary>
        /// <returns></returns>
        private string CreatePostProcessingDirectory()
        {
            // The stored default is an empty string, but on success the caller gets the instrument
            // manager's DownloadDirectory, so stored and returned values differ until Set is
            // called.
            string directoryString = string.Empty.SerialContent<string>();
            if (configManager.Add(ConfigTags.PostProcessingDirectory, directoryString).IsSuccess())
            {
                string directory;
                if (!configManager.TryGetValue(ConfigTags.PostProcessingDirectory, out directory).IsSuccess())
                {
                    configManager.Remove(ConfigTags.PostProcessingDirectory);
                    return string.Empty;
                }
                else
                    return instrumentManager.DownloadDirectory;
            }
            else
                return string.Empty;
        }


        /// <summary>
        /// to check the intrument location is in china
        /// </summary>
        /// <param name="position">GCJ02 position</param>
        /// <param name="wkt">Wkt string </param>
        /// <returns></returns>
        public bool IsInChina(PointPoco position, string wkt)
        {
            // Any nonzero winding number counts as inside. With a counter-clockwise ring the
            // result is +1 inside, with a clockwise ring it is -1; both count.
            return wn_PnPoly(position,ReadWkt(wkt)) != 0;

        }

        /// <summary>
        /// Read Text 
        /// </summary>
        /// <param name="wkt"></param>
        /// <returns></returns>
        private List<PointPoco> ReadWkt(string wkt)
        {
            List<PointPoco> points = new List<PointPoco>();
            
            // Only the text between the last "(" and the first ")" is parsed, so only one ring is
            // read. Example: "POLYGON((1 2,3 4))" gives "1 2" and "3 4".
            var pointsLong_Lat = wkt.Substring(wkt.LastIndexOf("(") + 1, wkt.IndexOf(")") - wkt.LastIndexOf("(") - 1).Split(',');

            foreach (var pointsLong_Lat_temp in pointsLong_Lat)
            {
                // Each vertex must be "lon lat" separated by a single space; a point missing
                // either part throws IndexOutOfRangeException.
                var point = pointsLong_Lat_temp.Trim().Split(' ');
                points.Add(new PointPoco()
                {
                    Longitude = point[0].Trim().DoubleParse(),

                    Latitude = point[1].Trim().DoubleParse()
                });
            }
            return points;

        }

        /// <summary>
        /// To check the (P2, P0, P1)triangles are clockwise or not ,
        /// </summary>
        /// <param name="P0"></param>
        /// <param name="P1"></param>
        /// <param name="P2"></param>
        /// <returns> >0 for P2 left of the line through P0 and P1
        ///         =0 for P2  on the line
        ///         <0 for P2  right of the line</returns>
        private double isLeft(PointPoco p0, PointPoco p1, PointPoco p2)
        {
            // This is the 2D cross product. Example: p0=(0,0), p1=(1,0), p2=(0,1) gives 1*1-0*0=1,
            // which is positive, so p2 is left.
            return ((p1.Longitude - p0.Longitude) * (p2.Latitude - p0.Latitude)
                    - (p2.Longitude - p0.Longitude) * (p1.Latitude - p0.Latitude));

        }

        /// <summary>
        /// Crossing number test for a point in a polygon
        /// </summary>
        /// <param name="P">Point </param>
        /// <param name="V">Polygon vertex points</param>
        /// <returns>0 = outside, 1 = inside</returns>
        private double cn_PnPoly(PointPoco p, List<PointPoco> v)
        {
            // The edge test is half-open, lower end included and upper end excluded, so a vertex
            // lying exactly on the ray height is counted once.
            int cn = 0;    // the  crossing number counter
                           // loop through all edges of the polygon

            for (int i = 0; i < v.Count - 1; i++)
            {

                // edge from V[i] to V[i+1]
                if (((v[i].Latitude.CompareTo(p.Latitude) <= 0) && (v[i + 1].Latitude.CompareTo(p.Latitude) > 0))     // an upward crossing
                    || ((v[i].Latitude.CompareTo(p.Latitude) > 0) && (v[i + 1].Latitude.CompareTo(p.Latitude) <= 0)))    // a downward crossing
                {
                    // compute  the actual edge-ray intersect x-coordinate
                    double vt = (p.Latitude - v[i].Latitude) / (v[i + 1].Latitude - v[i].Latitude);
                    // The crossing counts only where the edge meets the horizontal line strictly
                    // to the right of the point.
                    if (p.Longitude.CompareTo((v[i].Longitude + vt * (v[i + 1].Longitude - v[i].Longitude))) < 0) // P.x <intersect
                         ++cn;   // a valid crossing of y=P.y right of P.x

                }
            }
            return (cn & 1);    // 0 if even (out), and 1 if odd (in)
        }


        /// <summary>
        /// Winding number test for a point in a polygon
        /// </summary>
        /// <param name="P">a Point </param>
        /// <param name="V"> a vertex points of a polygon V[n+1] with V[n]=V[0]</param>
        /// <returns>wn</returns>
        private int wn_PnPoly(PointPoco P, List<PointPoco> V)
        {
            // Edges run from V[i] to V[i+1] only, so the ring must repeat its first vertex at the
            // end or the closing edge is skipped.
            int wn = 0;    // the  winding number counter

            // loop through all edges of the polygon
            for (int i = 0; i < V.Count - 1; i++)
            {   // edge from V[i] to V[i+1]
                // Edges with the same half-open rule as the crossing test; horizontal edges never
                // change wn.
                if (V[i].Latitude.CompareTo(P.Latitude) <= 0)
                {          // start y <= P.y
                    if (V[i + 1].Latitude.CompareTo(P.Latitude) > 0)      // an upward crossing
                        if (isLeft(V[i], V[i + 1], P).CompareTo(0) > 0)  // P left of  edge
                            ++wn;            // have  a valid up intersect
                }
                else
                {                        // start y > P.y (no test needed)
                    // Downward edges subtract one, so points inside a ring with either orientation
                    // give a nonzero total.
                    if (V[i + 1].Latitude.CompareTo(P.Latitude) <= 0)     // a downward crossing
                        if (isLeft(V[i], V[i + 1], P).CompareTo(0) < 0)  // P right of  edge
                            --wn;            // have  a valid down intersect
                }
            }
            return wn;
        }

        #endregion
    }
}
