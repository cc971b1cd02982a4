/*
 * Contract for the service that catalogues and builds coordinate reference systems. It exposes
 * lists of ellipsoids, datums, geoid models, grids and global datum EPSG codes. It resolves ICrs
 * instances by id, by system and zone name, from JXL text or from bytes. It creates, saves and
 * deletes customized systems, and checks for geodata files and downloads them asynchronously.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;

namespace Brimeto.Ems.Lsi
{
    [Code(Developers.Peter)]
    public interface ICrsManager : IManager
    {
        #region properties
        Ellipsoid Wgs84Ellipsoid { get; }
        Datum Wgs84Datum { get; }
        string CustomizedSystem { get; }
        IReadOnlyList<Ellipsoid> EllipsoidList { get; }
        IReadOnlyList<Datum> DatumList { get; }
        IReadOnlyList<GeoidModel> GeoidModelList { get; }
        IReadOnlyList<ShiftGrid> ShiftGridList { get; }
        IReadOnlyList<DatumGrid> DatumGridList { get; }
        IReadOnlyList<ProjectionGrid> ProjectionGridList { get; }
        IReadOnlyList<int> ItrfGlobalDatumEpsgList { get; }
        IReadOnlyList<int> CsdGlobalDatumEpsgList { get; }
        string GeodataDirPath { get; }
        #endregion

        IReadOnlyList<ProjParamDesc> GetParamDescsByType(ProjectionTypes type);
        IReadOnlyList<string> GetSystemNames();
        IReadOnlyList<string> GetZoneNamesOfSystem(string system);
        IReadOnlyList<ICrs> GetAllCustomizedSystem();
        int GetCrsIdByName(string system, string name);
        void GetJxlFromCrs(XElement environmentElement, CoordinateSystemType coordinateSystemType, ICrs crs, bool isSouthAzimuthGridOnly);
        /// <summary>
        /// Signature counterpart of GetCrsFromBytes: one turns an ICrs into a byte array and the
        /// other takes a byte array back.
        /// </summary>
        byte[] GetBytesFromCrs(ICrs crs);
        ICrs GetCrsById(int id);
        ICrs GetCrsFromJxl(string jxlXml);
        ICrs GetCrsByName(string system, string name);
        ICrs GetCrsFromBytes(byte[] bytes);

        /// <summary>
        /// When omitted, projectedCrsEpsg and compoundCrsEpsg default to 0.
        /// </summary>
        ICrs CreateCustomizedCrs(string name, Datum datum, GeoidModel geoid, ShiftGrid shiftGrid, Projection projection, HorizontalAdjustment horiAdjust, VerticalAdjustment vertAdjustint, int projectedCrsEpsg=0, int compoundCrsEpsg=0);

        /// <summary>
        /// Saving takes the ICrs itself while deletion goes by id; both report through ReturnCode.
        /// </summary>
        ReturnCode SaveCustomizedCrs(ICrs crs);
        ReturnCode DeleteCustomizedCrs(int id);

        bool GeofileExists(string fileName);
        /// <summary>
        /// Runs as a Task yielding a ReturnCode. Progress reports go through the IProgress
        /// argument, and ct lets the caller cancel.
        /// </summary>
        Task<ReturnCode> DownloadGeodataAsync(string fileName, IProgress<DownloadProgress> progessReporter, CancellationToken ct);
    }
}
