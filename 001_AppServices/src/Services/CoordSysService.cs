using System;
using System.Collections.Generic;
using System.Composition;
using System.Linq;
using App.Services.Interface;
using App.Services.Utils;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;

namespace App.Services.Services
{
    [Shared]
    [Export(typeof(ICoordSysService))]
    public class CoordSysService : ServiceBase, ICoordSysService
    {
        private ICrsManager crsManager;
        private IConfigureManager configManager;

        private ICrs defaultCrs;

        /// <summary>
        /// Importing constructor
        /// </summary>
        [ImportingConstructor]
        public CoordSysService(ICrsManager crsManager, IConfigureManager configManager)
        {
            this.crsManager = crsManager;
            this.configManager = configManager;
        }

        /// <summary>
        /// get all supported ellipsoids.
        /// </summary>
        public IReadOnlyList<Ellipsoid> SupportedEllipsoids
        {
            get { return crsManager.EllipsoidList; }
        }

        /// <summary>
        /// get all supported datums.
        /// </summary>
        public IReadOnlyList<Datum> SupportedDatums
        {
            get { return crsManager.DatumList; }
        }

        /// <summary>
        /// get all supported geoid
        /// </summary>
        public IReadOnlyList<GeoidModel> SupportedGeoids
        {
            get { return crsManager.GeoidModelList; }
        }

        /// <summary>
        /// get all supported shift grid.
        /// </summary>
        public IReadOnlyList<ShiftGrid> SupportedShiftGrids
        {
            get { return crsManager.ShiftGridList; }
        }

        /// <summary>
        /// get itrf global datum epsg id.
        /// </summary>
        public IReadOnlyList<int> GlobalDatumEPSGIDList
        {
            get { return crsManager.ItrfGlobalDatumEpsgList; }
        }

        /// <summary>
        /// get crs global datum epsg id.
        /// </summary>
        public IReadOnlyList<int> DatabaseGlobalDatumEPSGIDList
        {
            get { return crsManager.CsdGlobalDatumEpsgList; }
        }

        /// <summary>
        /// Get projection parameters by projection type.
        /// </summary>
        public IReadOnlyList<ProjParamDesc> GetParamDescsByType(ProjectionTypes type)
        {
            return crsManager.GetParamDescsByType(type);
        }

        /// <summary>
        /// get all supported projection grids.
        /// </summary>
        public IReadOnlyList<ProjectionGrid> SupportedProjectionGrids
        {
            get { return crsManager.ProjectionGridList; }
        }

        /// <summary>
        /// get all supported datum grids.
        /// </summary>
        public IReadOnlyList<DatumGrid> SupportedDatumGrids
        {
            get { return crsManager.DatumGridList; }
        }

        /// <summary>
        /// Datum for wgs84.
        /// </summary>
        public Datum Wgs84Datum
        {
            get { return crsManager.Wgs84Datum; }
        }

        /// <summary>
        /// Ellipsoid for wgs84.
        /// </summary>
        public Ellipsoid Wgs84Ellipsoid
        {
            get { return crsManager.Wgs84Ellipsoid; }
        }

        /// <summary>
        /// create a new coordinate system with specified parameter.
        /// </summary>
        /// <param name="name">the name of new coordinate system.</param>
        /// <param name="datum">the datum of coordinate system.</param>
        /// <param name="geoid">the geoid model of coordinate system.</param>
        /// <param name="shiftGrid">the shift grid of coordinate system.</param>
        /// <param name="projection">the projection of coordinate system.</param>
        /// <param name="horiAdjust">the horizontal adjustment method.</param>
        /// <param name="vertAdjust">the vertical adjustment method.</param>
        /// <returns>null if created failed, otherwise return the created coordinate system</returns>
        public ICrs CreateCoordSys(string name, Datum datum, GeoidModel geoid, ShiftGrid shiftGrid, Projection projection, HorizontalAdjustment horiAdjust, VerticalAdjustment vertAdjust)
        {
            var createdCrs = crsManager.CreateCustomizedCrs(name, datum, geoid, shiftGrid, projection, horiAdjust, vertAdjust);
            if (null == createdCrs)
            {
                return null;
            }

            // A system that is created but fails to save is discarded and null is returned, so
            // callers never receive an unsaved system from this method.
            if (crsManager.SaveCustomizedCrs(createdCrs).IsSuccess())
            {
                return createdCrs;
            }

            return null;
        }

        /// <summary>
        /// create a new coordinate system with specified parameter. but not save.
        /// </summary>
        /// <param name="name">the name of new coordinate system.</param>
        /// <param name="datum">the datum of coordinate system.</param>
        /// <param name="geoid">the geoid model of coordinate system.</param>
        /// <param name="shiftGrid">the shift grid of coordinate system.</param>
        /// <param name="projection">the projection of coordinate system.</param>
        /// <param name="horiAdjust">the horizontal adjustment method.</param>
        /// <param name="vertAdjust">the vertical adjustment method.</param>
        /// <returns>null if created failed, otherwise return the created coordinate system</returns>
        public ICrs CreateCoordSysOnly(string name, Datum datum, GeoidModel geoid, ShiftGrid shiftGrid, Projection projection, HorizontalAdjustment horiAdjust, VerticalAdjustment vertAdjust)
        {
            // Unlike CreateCoordSys, nothing is persisted; call SaveCoordSys to keep the result.
            return crsManager.CreateCustomizedCrs(name, datum, geoid, shiftGrid, projection, horiAdjust, vertAdjust);
        }

        /// <summary>
        /// save the coordinate system.
        /// </summary>
        /// <param name="crs">the coordinate system to be saved.</param>
        /// <returns>the result code of saving</returns>
        public ReturnCode SaveCoordSys(ICrs crs)
        {
            return crsManager.SaveCustomizedCrs(crs);
        }

        /// <summary>
        /// check whether crs is able to transform 
        /// </summary>
        /// <param name="crsId">the id of the crs </param>
        /// <returns>return is crs is able to transform.</returns>
        public bool CheckCrsCanTransform(int crsId)
        {
            // Id 0 is treated as no system and is never transformable; an id that resolves to null
            // is also reported as not transformable.
            if (crsId == 0)
            {
                return false;
            }

            var crs = GetCrsInfoById(crsId);

            if (crs != null && crs.CanTransform)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Get crs by crs id.
        /// </summary>
        /// <param name="crsId">the crs id</param>
        /// <returns>Get crs by crs id.</returns>
        public ICrs GetCrsInfoById(int crsId)
        {
            // Id 0 is short-circuited to null without querying the manager.
            if (crsId == 0)
            {
                return null;
            }

            return crsManager.GetCrsById(crsId);
        }

        /// <summary>
        /// get lost geo file list of the crs
        /// </summary>
        /// <param name="crsId">the crs id</param>
        /// <returns>the lost geo file list</returns>
        public IReadOnlyList<string> GeoFileDowloadListByCrs(int crsId)
        {
            var files = new List<string>();
            if (crsId == 0)
            {
                return files;
            }

            // Only predefined geofiles that the manager reports as absent are listed; an id of 0
            // or an id with no matching system gives an empty list.
            files.AddRange(crsManager.GetCrsById(crsId)?.PreDefinedGeofiles.Where(x => !crsManager.GeofileExists(x)) ?? Enumerable.Empty<string>());
            return files;
        }

        /// <summary>
        /// get lost geo file list of the crs
        /// </summary>
        /// <param name="crsId">the crs id</param>
        /// <returns>the lost geo file list</returns>
        public IReadOnlyList<string> CustomizedGeoFileLostList(int crsId)
        {
            var files = new List<string>();
            if (crsId == 0)
            {
                return files;
            }

            // Same as the predefined-file check, but for geofiles referenced by the system's
            // customized definition.
            files.AddRange(crsManager.GetCrsById(crsId)?.CustomizedGeofiles.Where(x => !crsManager.GeofileExists(x)) ?? Enumerable.Empty<string>());
            return files;
        }

        /// <summary>
        /// Delete a coordinate system with specified name from automatic customized crs.
        /// </summary>
        /// <param name="name">The name of Crs to be deleted</param>
        /// <returns>the result code of deletion</returns>
        public ReturnCode DeleteCoordSysByName(string name)
        {
            // The name is resolved only within the customized system, so predefined systems cannot
            // be deleted through this method.
            return crsManager.DeleteCustomizedCrs(crsManager.GetCrsIdByName(crsManager.CustomizedSystem, name));
        }

        /// <summary>
        /// Delete a customized coordinate system 
        /// </summary>
        /// <param name="id">the id of coordinate system.</param>
        /// <returns></returns>
        public ReturnCode DeleteCoordSysById(int id)
        {
            return crsManager.DeleteCustomizedCrs(id);
        }

        /// <summary>
        /// Update one or more parameters of a coordinate system, requires coordinate system name existed.
        /// </summary>
        /// <param name="name">the name of new coordinate system.</param>
        /// <param name="datum">the datum of coordinate system.</param>
        /// <param name="geoid">the geoid model of coordinate system.</param>
        /// <param name="shiftGrid">the shift grid of coordinate system.</param>
        /// <param name="projection">the projection of coordinate system.</param>
        /// <param name="horiAdjust">the horizontal adjustment method.</param>
        /// <param name="vertAdjust">the vertical adjustment method.</param>
        /// <returns></returns>
        public ICrs UpdateCoordSys(string name, Datum datum, GeoidModel geoid, ShiftGrid shiftGrid, Projection projection, HorizontalAdjustment horiAdjust, VerticalAdjustment vertAdjust)
        {
            // The update is a delete followed by a create under the same name, so if deletion
            // succeeds but creation or saving fails, the old system is gone and null is returned;
            // if the name does not exist, deletion fails and nothing is created.
            if (DeleteCoordSysByName(name).IsSuccess())
            {
                return CreateCoordSys(name, datum, geoid, shiftGrid, projection, horiAdjust, vertAdjust);
            }

            return null;
        }

        /// <summary>
        /// Get a coordinate sytem by its system name and zone name
        /// </summary>
        /// <param name="system">the system name.</param>
        /// <param name="zone">the zone name.</param>
        /// <returns>a specific coordinate system info.</returns>
        public ICrs GetCoordSys(string system, string zone)
        {
            return crsManager.GetCrsByName(system, zone);
        }

        #region IPECrsService Methods
        /// <summary>
        /// get the list of all coordinate system systems.
        /// </summary>
        /// <param name="withCustomized">whether contain the customized system.</param>
        /// <returns></returns>
        public List<string> ListCoordSys(bool withCustomized = false)
        {
            var systems = crsManager.GetSystemNames();
            // With customized systems included, the manager's order is kept; without them, the
            // customized system name is removed and the rest is sorted alphabetically.
            if (withCustomized)
            {
                return systems.ToList();
            }

            var filtSystems = systems.ToList();
            filtSystems.Remove(crsManager.CustomizedSystem);
            filtSystems.Sort();
            return filtSystems;
        }

        /// <summary>
        /// get the list of all coordinate system with system.
        /// </summary>
        /// <param name="system">the system name.</param>
        /// <returns></returns>
        public IReadOnlyList<string> GetZoneNamesOfSystem(string system)
        {
            try
            {
                var res = crsManager.GetZoneNamesOfSystem(system).ToList();
                // The reserved default system is hidden from zone listings so it cannot be picked
                // or edited like a user system; any failure from the manager is logged and yields
                // an empty list instead of throwing.
                res.Remove("DefaultCrs_");
                return res;
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
                return new List<string>();
            }
        }

        /// <summary>
        /// get crs id by system and name.
        /// </summary>
        /// <param name="system">the system name</param>
        /// <param name="name">the crs name.</param>
        /// <returns></returns>
        public int GetCrsIdByName(string system, string name)
        {
            // Blank system or name returns 0, the same id value the other methods treat as no
            // system.
            if (string.IsNullOrWhiteSpace(system) || string.IsNullOrWhiteSpace(name))
            {
                return 0;
            }

            return crsManager.GetCrsIdByName(system, name);
        }
        #endregion

        #region ICSConfig Methods
        /// <summary>
        /// Serialize the crs into bytes.
        /// </summary>
        /// <param name="crs">the crs.</param>
        /// <returns>the byte array of the crs.</returns>
        public byte[] GetBytesFromCrs(ICrs crs)
        {
            return crsManager.GetBytesFromCrs(crs);
        }

        /// <summary>
        /// deserialize the bytes to crs.
        /// </summary>
        /// <param name="bytes">the byte array to deserialize.</param>
        /// <returns>the crs.</returns>
        public ICrs GetCrsFromBytes(byte[] bytes)
        {
            return crsManager.GetCrsFromBytes(bytes);
        }

        /// <summary>
        /// Get all crs from the customized system. 
        /// </summary>
        /// <returns></returns>
        public IReadOnlyList<ICrs> GetAllCustomizedSystem()
        {
            return crsManager.GetAllCustomizedSystem();
        }

        /// <summary>
        /// Transform from one system to another system
        /// </summary>
        /// <param name="crs">the crs to be transform.</param>
        /// <param name="from">the lat/lon/height of from type coordinate system.</param>
        /// <param name="fromType">the from type.</param>
        /// <param name="toType">the to type.</param>
        /// <returns>the lat/lon/height of to type coordinate system.</returns>
        public double[] Transform(ICrs crs, double[] from, CoordinateTypes fromType, CoordinateTypes toType)
        {
            if (crs == null)
            {
                this.Logger().Error("crs is null in coordinate system transform");
                // All failures return three NaNs instead of null, so callers can always index the
                // result; a from array shorter than three elements is not guarded and will throw.
                return new double[] { double.NaN, double.NaN, double.NaN };
            }

            var to = new double[3];
            // A source height equal to its type's default is sent as 0 so the engine always gets a
            // usable height; a default output height is then reported as NaN, meaning no height is
            // available rather than a height of zero.
            if (crs.Transform(fromType, from[0], from[1], from[2].IsDefaultValue() ? 0 : from[2], toType, out to[0], out to[1], out to[2]))
            {
                if (to[2].IsDefaultValue())
                {
                    to[2] = double.NaN;
                }

                return to;
            }

            this.Logger().Error("Coordinate system transformation return false, fromType is " + fromType.ToString() + " toType is " + toType.ToString());
            return new double[] { double.NaN, double.NaN, double.NaN };
        }

        /// <summary>
        /// Transform from one system to another system
        /// </summary>
        /// <param name="crs">the crs to be transform.</param>
        /// <param name="from">the lat/lon/height of from type coordinate system.</param>
        /// <param name="fromType">the from type.</param>
        /// <param name="fromTime">the from time of from coordinate system.</param>
        /// <param name="toType">the to type.</param>
        /// <param name="toTime">the to time of to coordinate system.</param>
        /// <returns>the lat/lon/height of to type coordinate system.</returns>
        public double[] Transform(ICrs crs, double[] from, CoordinateTypes fromType, ref double fromTime, CoordinateTypes toType, ref double toTime)
        {
            if (crs == null)
            {
                this.Logger().Error("crs is null in coordinate system transform");
                return new double[] { double.NaN, double.NaN, double.NaN };
            }

            var to = new double[3];
            // The epoch overload passes both times by reference, so the engine may adjust the
            // caller's fromTime and toTime; the height handling matches the overload without
            // times.
            if (crs.Transform(fromType, ref fromTime, from[0], from[1], from[2].IsDefaultValue() ? 0 : from[2], toType, ref toTime, out to[0], out to[1], out to[2]))
            {
                if (to[2].IsDefaultValue())
                {
                    to[2] = double.NaN;
                }

                return to;
            }

            this.Logger().Error("Coordinate system transformation return false, fromType is " + fromType.ToString() + " toType is " + toType.ToString());
            return new double[] { double.NaN, double.NaN, double.NaN };
        }

        /// <summary>
        /// get the combined factor of crs.
        /// </summary>
        /// <param name="crs">crs info.</param>
        /// <param name="fromType">the type info.</param>
        /// <param name="lat">the latitude of coord info.</param>
        /// <param name="lon">the longitude of coord.</param>
        /// <param name="height">the height of point</param>
        /// <returns>the scale factor of Crs.</returns>
        public double GetCombinedFactor(ICrs crs, CoordinateTypes fromType, double lat, double lon, double height)
        {
            double combinedFactor = 1.0;

            // 1.0 is the neutral factor, so a failed computation leaves distances unscaled rather
            // than reporting an error; the crs argument is not null-checked here.
            if (crs.CombinedFactor(fromType, lat, lon, height, out combinedFactor))
            {
                return combinedFactor;
            }
            else
            {
                return 1.0;
            }
        }

        public string GeodataDirPath => crsManager.GeodataDirPath;

        public bool GeofileExists(string fileName)
        {
            return crsManager.GeofileExists(fileName);
        }

        public System.Threading.Tasks.Task<ReturnCode> DownloadGeodataAsync(string fileName, IProgress<DownloadProgress> progessReporter, System.Threading.CancellationToken ct)
        {
            return crsManager.DownloadGeodataAsync(fileName, progessReporter, ct);
        }

        public string CustomizedSystem => crsManager.CustomizedSystem;
        #endregion

        /// <summary>
        /// Init projection parameter default value.
        /// </summary>
        /// <param name="paramDescs">projection param desc list.</param>
        /// <returns>projection param default value.</returns>
        public object[] GetDefaultParamValue(IReadOnlyList<ProjParamDesc> paramDescs)
        {
            // One value per descriptor, in the same order. Each default is cast to the type its
            // ValueType declares, so a mismatched default throws InvalidCastException; an unlisted
            // ValueType leaves its slot null.
            var values = new object[paramDescs.Count];
            for (int i = 0; i < paramDescs.Count; i++)
            {
                if (paramDescs[i].ValueType == ProjParamDesc.ValueTypes.String)
                {
                    values[i] = (string)paramDescs[i].Default;
                }
                else if (paramDescs[i].ValueType == ProjParamDesc.ValueTypes.Double)
                {
                    values[i] = (double)paramDescs[i].Default;
                }
                else if (paramDescs[i].ValueType == ProjParamDesc.ValueTypes.Bool)
                {
                    values[i] = (bool)paramDescs[i].Default;
                }
                else if (paramDescs[i].ValueType == ProjParamDesc.ValueTypes.GridFile)
                {
                    values[i] = (string)paramDescs[i].Default;
                }
                else if (paramDescs[i].ValueType == ProjParamDesc.ValueTypes.Int)
                {
                    values[i] = (int)paramDescs[i].Default;
                }
            }

            return values;
        }

        /// <summary>
        /// Get the default crs of the PE.
        /// </summary>
        public ICrs DefaultCrs
        {
            get
            {
                // Lazy initialisation with no locking; the class is shared, so concurrent first
                // reads may each run creation, and a failed attempt leaves null so every later
                // read tries again.
                if (defaultCrs == null)
                {
                    GetDefaultCrs();
                }

                return defaultCrs;
            }
        }

        /// <summary>
        /// Get the default crs of the PE.
        /// </summary>
        private void GetDefaultCrs()
        {
            try
            {
                // The default system lives in the customized system under the reserved zone name
                // "DefaultCrs_"; it is created on first use and then read back, so the cached
                // value is the stored copy rather than the object passed to creation.
                defaultCrs = GetCoordSys(crsManager.CustomizedSystem, "DefaultCrs_");
                if (defaultCrs == null)
                {
                    // The datum and projection are copied from a fixed predefined zone, and the
                    // first supported geoid and shift grid are used; if that zone is missing or
                    // either list is empty, the exception is logged and defaultCrs stays null, so
                    // the next access retries.
                    var sys = crsManager.GetCrsByName("China/CGCS2000", "CGCS2000 - 3-deg GK CM 108E");
                    CreateCoordSys("DefaultCrs_", sys.Datum, SupportedGeoids[0], SupportedShiftGrids[0], sys.Projection, HorizontalAdjustment.None, VerticalAdjustment.None);
                    defaultCrs = GetCoordSys(crsManager.CustomizedSystem, "DefaultCrs_");
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        public string GetPassword()
        {
            try
            {
                string value;
                // A missing entry is treated as first use: an empty password is stored and
                // returned. A stored value is deserialised with the same helper SetPassword uses
                // to serialise, so the two must stay paired.
                var result = configManager.TryGetValue(ConfigTags.CoordinateSystemEncryption, out value);
                if (!result.IsSuccess())
                {
                    return CreatePassword();
                }

                return ServiceMethod.DeserialContent<string>(value);
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
                // Null here signals an exception, which callers must tell apart from the empty
                // string meaning no password set.
                return null;
            }
        }

        public bool SetPassword(string password)
        {
            try
            {
                var values = ServiceMethod.SerialContent<string>(password);
                return configManager.Update(ConfigTags.CoordinateSystemEncryption, values).IsSuccess();
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
                return false;
            }
        }

        private string CreatePassword()
        {
            var values = ServiceMethod.SerialContent(string.Empty);
            // After adding, the entry is read back to confirm it is retrievable; if not, it is
            // removed so the next call starts again from a missing entry, and null is returned.
            var result = configManager.Add(ConfigTags.CoordinateSystemEncryption, values, false);
            if (result.IsSuccess())
            {
                string value;
                var res = configManager.TryGetValue(ConfigTags.CoordinateSystemEncryption, out value);
                if (!res.IsSuccess())
                {
                    configManager.Remove(ConfigTags.CoordinateSystemEncryption);
                    return null;
                }

                // An empty string means a new, unset password, while null means the entry could
                // not be created or read.
                return string.Empty;
            }

            return null;
        }
    }
}
