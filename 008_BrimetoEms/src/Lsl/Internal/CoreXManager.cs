/*
 * Wraps the native coordinate-system database and transformer libraries behind static lookups. The
 * static constructor loads the native libraries, loads the coordinate system database from the
 * bundled Csd.xml asset, sets the geodata folder and creates the two callbacks that later lookups
 * pass to the native calls. Each lookup follows the same pattern: build an empty container, call
 * the native function, and on a no-error code return the container's result. On any other code it
 * logs and returns null. Calling Load triggers this setup, and cleanup runs in the finalizer of a
 * private object held in a static field.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

using Java.Lang;

using Brimeto.Ems.Bsi.Platform;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Internal;
using Brimeto.GeodeticXWrapper;

namespace Brimeto.Ems.Lsl.Internal
{
    using System.Resources;
    using Brimeto.CsdManagementWrapper;

    [Code(Developers.Null)]
    static class CoreXManager
    {
        /// <summary>
        /// Its finalizer is the only place the native database is uninitialized and the callbacks
        /// disposed. The single instance is kept alive by the static field, so this runs only when
        /// the runtime finalizes that object.
        /// </summary>
        class Destructor
        {
            /// <summary>
            /// The database is uninitialized first, then the callbacks that its lookups were given
            /// are disposed.
            /// </summary>
            ~Destructor()
            {
                CsdManagement.csmUninitNewCSD();
                EmbeddedDataCallback.Dispose();
                FileListCallBack.Dispose();
            }
        }
        /// <summary>
        /// Static field initializers run before the static constructor body, so this object exists
        /// even if the setup below throws.
        /// </summary>
        static readonly Destructor Finalise = new Destructor();
        /// <summary>
        /// Assigned at the end of the static constructor, then passed to every native lookup that
        /// takes callbacks, as is FileListCallBack.
        /// </summary>
        static CSharpEmbeddedDataCallback EmbeddedDataCallback;
        static CSharpFileListCallback FileListCallBack;

        static CoreXManager() {
            // The two native libraries are loaded before their C# wrapper libraries, and all four
            // before any wrapper call below.
            Runtime run = Runtime.GetRuntime();
            //load library
            run.LoadLibrary("CsdManagement");
            run.LoadLibrary("GeodeticX");
            run.LoadLibrary("CsdManagementCSWrapper");
            run.LoadLibrary("GeodeticXCSWrapper");

            // load coreX database
            using (var reader = new StreamReader(ResourcesProvider.GetAsset("Csd.xml"))) {
                string csdXml = reader.ReadToEnd();
                // The whole XML text goes to the native loader. Any result other than no-error
                // fails the check, with the XML attached as the value.
                Requires.That((CsdManagement.csmLoadCoordinateSystemDatabase(csdXml) == csmErrorCode.ecsmCSS_NO_ERROR), csdXml, "load csd.xml fail");
            }

            // config data folder
            string geodataPath = Configuration.GeodataDirPath + Path.DirectorySeparatorChar;
            CsdManagement.csmSetGeodataPath(geodataPath);
            EmbeddedDataCallback = new CSharpEmbeddedDataCallback();
            FileListCallBack = new CSharpFileListCallback();
        }

        /// <summary>
        /// The body is empty on purpose. Calling it only makes the runtime run the static
        /// constructor, which lets callers choose when the libraries and database load.
        /// </summary>
        internal static void Load() {
        }

        #region System & Zone

        /// <summary>
        /// The native list is one string of entries split on STRING_SEPARATOR, with empty entries
        /// dropped. Each entry is split on ITEM_SEPERATOR and only its second field is kept, so an
        /// entry "x&lt;item-sep&gt;Name" yields "Name". Any error code gives an empty array rather
        /// than null.
        /// </summary>
        public static string[] GetSystemNames() {
            var system = new CSMStringListContainer();
            if (CsdManagement.csmGetListOfZoneGroups(system) == csmErrorCode.ecsmCSS_NO_ERROR) {
                return system.stringList
                             .Split(new[] {
                                 CsdManagement.STRING_SEPARATOR
                             }, StringSplitOptions.RemoveEmptyEntries)
                             .Select(s => s.Split(CsdManagement.ITEM_SEPERATOR)[1])
                             .ToArray();
            } else {
                return new string[] {
                };
            }
        }

        /// <summary>
        /// Parses the zone list of the named system the same way as GetSystemNames.
        /// </summary>
        public static string[] GetZoneNamesOfSystem(string system) {
            var zone = new CSMStringListContainer();
            if (CsdManagement.csmGetListOfZones(system, zone) == csmErrorCode.ecsmCSS_NO_ERROR) {
                return
                    zone.stringList.Split(new[] {
                        CsdManagement.STRING_SEPARATOR
                    }, StringSplitOptions.RemoveEmptyEntries)
                        .Select(s => s.Split(CsdManagement.ITEM_SEPERATOR)[1])
                        .ToArray();
            } else {
                return new string[] {
                };
            }
        }

        public static ICoordinateSystem GetCrsByName(string system, string zone) {
            var result = csmErrorCode.ecsmCSS_INTERNAL_ERROR_SYSTEM_FAILURE;
            var zoneNode = new CSMCoordinateSystemContainer();
            // A null, empty or blank system skips the database lookup and returns an empty
            // coordinate system. In that case zone is ignored.
            if (string.IsNullOrWhiteSpace(system)) {
                result = CsdManagement.csmGetEmptyCoordinateSystem(zoneNode);
            } else {
                result = CsdManagement.csmGetCoordinateSystemFromCSDSelectionDefaults(system, zone, false, FileListCallBack, EmbeddedDataCallback, zoneNode);
            }
            if (result == csmErrorCode.ecsmCSS_NO_ERROR) {
                return zoneNode.GetSelectedRecord();
            } else {
                Log.Logger("CoreXManager").Error("Select Zone by {0} {1} fail", system, zone);
            }
            return null;
        }

        public static ICoordinateSystem GetCrsById(int id) {
            var zoneNode = new CSMCoordinateSystemContainer();
            // The int is cast to uint, so a negative id wraps, for example -1 becomes 4294967295.
            if (CsdManagement.csmGetCoordinateSystemFromCSDSelectionDefaultsById((uint)id, false, FileListCallBack, EmbeddedDataCallback, zoneNode) == csmErrorCode.ecsmCSS_NO_ERROR) {
                return zoneNode.GetSelectedRecord();
            } else {
                Log.Logger("CoreXManager").Error("Select Zone by {0} fail", id);
            }
            return null;
        }

        /// <summary>
        /// Goes from coordinate system to CSIB blob to transformer. A zero-length blob counts as
        /// failure. The logged value is always the CSIB result, so a failed transformer creation
        /// logs the no-error code.
        /// </summary>
        public static IGeodeticXTransformer GetTransformer(ICoordinateSystem crs) {
            var icsCrs = crs;
            if (icsCrs == null) {
                return null;
            }
            var csib = new CSMCsibBlobContainer();
            var result = CsdManagement.csmGetCSIBFromCoordinateSystem(icsCrs, false, FileListCallBack, EmbeddedDataCallback, csib);
            if (result == csmErrorCode.ecsmCSS_NO_ERROR && csib.CSIBDataLength > 0) {
                // Copies the blob out of native memory before handing it to GeodeticX.
                var data = IntPtrToSBytes(csib.pCSIBData, (Int32)csib.CSIBDataLength);
                PointerPointer_IGeodeticXTransformer transformer = new PointerPointer_IGeodeticXTransformer();
                if (GeodeticX.geoCreateTransformer(new GEOCsibBlobContainer(data), transformer) == geoErrorCode.egeo_NO_ERROR) {
                    return transformer.@get();
                }
            }
            Log.Logger("CoreXManager").Error("Create transformer error: {0}", result);
            return null;
        }

        public static IGeodeticXTransformer GetTransformer(byte[] csib) {
            // A null or empty blob returns null without logging.
            if (csib == null || (csib != null && csib.Length == 0)) {
                return null;
            }
            var transformer = new PointerPointer_IGeodeticXTransformer();
            // The Array cast reinterprets the byte array as sbyte without copying it.
            var result = GeodeticX.geoCreateTransformer(new GEOCsibBlobContainer((sbyte[])(Array)csib), transformer);
            if (result == geoErrorCode.egeo_NO_ERROR) {
                return transformer.@get();
            }
            Log.Logger("CoreXManager").Error("Create transformer error: {0}", result);
            return null;
        }

        /// <summary>
        /// Copies length bytes from the pointer, then casts each byte to sbyte. Values from 128 to
        /// 255 become negative, for example 200 becomes -56.
        /// </summary>
        static internal sbyte[] IntPtrToSBytes(IntPtr value, int length) {
            var data = new byte[length];
            Marshal.Copy(value, data, 0, length);
            var sdata = new sbyte[data.Length];
            for (var i = 0; i < data.Length; i++) {
                sdata[i] = (sbyte)data[i];
            }
            return sdata;
        }

        public static ICoordinateSystem GetCrsFromJxl(string jxlXml) {
            var zoneNode = new CSMCoordinateSystemContainer();
            var result = CsdManagement.csmGetCoordinateSystemFromJxlFile(jxlXml, false, FileListCallBack, EmbeddedDataCallback, zoneNode);
            if (result == csmErrorCode.ecsmCSS_NO_ERROR) {
                return zoneNode.GetSelectedRecord();
            }
            Log.Logger("CoreXManager").Error("Get Crs from Jxl fail: {0}", result);
            return null;
        }

        public static byte[] GetCsibFromCrs(ICoordinateSystem ics) {
            var csib = new CSMCsibBlobContainer();
            var result = CsdManagement.csmGetCSIBFromCoordinateSystem(ics, false, FileListCallBack, EmbeddedDataCallback, csib);
            if (result == csmErrorCode.ecsmCSS_NO_ERROR) {
                // Reinterprets the copied sbyte array as byte[]. A zero-length blob gives an empty
                // array.
                return (byte[])(Array)IntPtrToSBytes(csib.pCSIBData, (int)csib.CSIBDataLength);
            }
            Log.Logger("CoreXManager").Error("Get Csib from Ics fail: {0}", result);
            return null;
        }

        public static ICoordinateSystem GetCrsFromCsib(byte[] csib) {
            // Unlike GetTransformer(byte[]), this makes a converted sbyte copy of the input.
            var cts = new CSMCsibBlobContainer(Array.ConvertAll<byte, sbyte>(csib, x => (sbyte)x));
            var zoneNode = new CSMCoordinateSystemContainer();
            var result = CsdManagement.csmImportCoordSysFromCsib(cts, zoneNode);
            if (result == csmErrorCode.ecsmCSS_NO_ERROR) {
                return zoneNode.GetSelectedRecord();
            }
            Log.Logger("CoreXManager").Error("Get crs from csib fail: {0}", result);
            return null;
        }

        #endregion System & Zone
    }

    public class CSharpFileListCallback : CppFileListCallback
    {
        public CSharpFileListCallback() {
        }
        /// <summary>
        /// Returns true for every file, whatever its name, number or type.
        /// </summary>
        public override bool FileListCallback(string arg0, ushort arg1, csmGeodataFileType arg2) {
            return true;
        }
    }
    public class CSharpEmbeddedDataCallback : CppEmbeddedDataCallback
    {
        public CSharpEmbeddedDataCallback() {
        }
        /// <summary>
        /// Every request gets a new, empty container.
        /// </summary>
        public override CSMEmbeddedDataContainer EmbeddedDataCallback(string arg0, uint arg1, csmGeodataFileType arg2) {
            return new CSMEmbeddedDataContainer();
        }
    }
}
