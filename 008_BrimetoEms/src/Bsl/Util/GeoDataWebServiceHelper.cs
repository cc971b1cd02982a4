/*
 * Holds the list of downloadable geodetic data files, each described by GeodeticDataInfo, and
 * keeps that list in a JSON file named geolist.json under the given cache folder.
 * ListGeodeticDatas serves the list from memory first and falls back to the cache file.
 * RefreshGeoDataList reloads from that file only after RefreshGeoData reports success.
 * GetMD5HashFromFile produces a lowercase hex digest of a local file, or null on error.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Brimeto.Ems.Cross;
using static Brimeto.Ems.Cross.Log;

namespace Brimeto.Ems.Bsl.Util
{
    /// <summary>
    /// This helper is to download geodetic data
    /// by using Web Service get data list
    /// </summary>
    partial class GeoDataWebServiceHelper
    {
        private readonly string GeodeticApiUrl = "https://api.geodata.example/geodeticdataservice/0.1/service.json";
        private readonly string TokenUrl = "https://identity.geodata.example/token?grant_type=password&username=YOUR_USERNAME&password=YOUR_PASSWORD";
        private readonly string BasicAuth = "Basic YOUR_BASE64_CREDENTIALS"; //base64(key:secret)
        /// <summary>
        /// The field names match the snake_case keys of an OAuth token response, so Newtonsoft
        /// fills them by name.
        /// </summary>
        internal class TokenInfo
        {
            public string token_type;
            public int expires_in;
            public string refresh_token;
            public string access_token;
        }
        

        /// <summary>
        /// A geo data info class
        /// </summary>
        public class GeodeticDataInfo
        {
            /// <summary>
            /// Fields map by name to the JSON keys of each entry in the cached list.
            /// </summary>
            public string url;
            public string file_name;
            public int file_size;
            public string md5;
        }
        /// <summary>
        /// Full path of the cached list file, fixed at construction.
        /// </summary>
        private string geoListCache;
        private string geoDir;
        /// <summary>
        /// The in-memory copy. It is null until loaded, and an empty list counts as not loaded.
        /// </summary>
        private List<GeodeticDataInfo> geoList;

        /// <summary>
        /// Constrcutor
        /// </summary>
        /// <param name="cache">cache folder</param>
        /// <param name="dir">the folder of geodetic data stores</param>
        public GeoDataWebServiceHelper(string cache, string dir)
        {
            geoListCache = System.IO.Path.Combine(cache, "geolist.json");
            geoDir = dir;
        }

        /// <summary>
        /// Get whole geodetic data infos
        /// </summary>
        public List<GeodeticDataInfo> ListGeodeticDatas
        {
            get
            {
                // An empty list is treated like a missing one, so the cache file is re-read on
                // each access until it yields entries. If the file is absent, the result is null
                // rather than an empty list.
                if (geoList != null && geoList.Count > 0)
                    return geoList;
                else
                {
                    if (System.IO.File.Exists(geoListCache))
                    {
                        using (StreamReader sr = new StreamReader(new FileStream(geoListCache, FileMode.Open, FileAccess.Read), Encoding.UTF8))
                        {
                            geoList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<GeodeticDataInfo>>(sr.ReadToEnd());
                            return geoList;
                        }
                    }
                    else
                        return null;
                }
            }
        }

        public List<GeodeticDataInfo> RefreshGeoDataList()
        {
            // RefreshGeoData runs first. The cache is re-read only when that call succeeds and the
            // file exists; otherwise null is returned and geoList keeps its previous content.
            if (RefreshGeoData() && System.IO.File.Exists(geoListCache))
            {
                using (StreamReader sr = new StreamReader(new FileStream(geoListCache, FileMode.Open, FileAccess.Read), Encoding.UTF8))
                {
                    geoList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<GeodeticDataInfo>>(sr.ReadToEnd());
                    return geoList;
                }
            }
            else
                return null;
        }

        /// <summary>
        /// Get the MD5 value of a fiile
        /// </summary>
        /// <param name="fileName">a file name</param>
        /// <returns>md5 vlaue, null if exception happened</returns>
        private string GetMD5HashFromFile(string fileName)
        {
            try
            {
                using (FileStream file = new FileStream(fileName, FileMode.Open))
                {
                    // MD5 yields 16 bytes, so a successful result is 32 hex characters: two per
                    // byte, with leading zeros kept by the x2 format.
                    MD5 md5 = new MD5CryptoServiceProvider();
                    byte[] retVal = md5.ComputeHash(file);
                    StringBuilder sb = new StringBuilder();

                    for (int i = 0; i < retVal.Length; i++)
                    {
                        sb.Append(retVal[i].ToString("x2").ToLower());
                    }

                    return sb.ToString();
                }
            }
            catch (Exception e)
            {
                // Any failure, such as a missing or locked file, is logged and turned into null.
                Logger(this).ErrorException("GetMD5HashFromFile fail, error:", e);

                return null;
            }

        }
    }
}
