/*
 * Talks to a coordinate-system web service to list geoid models, look up one geoid's data file,
 * ask for a file's size and download that file into a local folder. Each public method builds its
 * own HttpClient, reads TPaaSApplicationToken for the bearer header and blocks on the response, so
 * every call is synchronous. The data lines up so that a GeoidSystemId from ListGeodeticDatas can
 * be passed to GetGeoDataInfo. Its GeoidFileName then names the file for GetGeoDataFileSize and
 * DowloadGeodeticData. Errors are logged and mapped to a per-method fallback value instead of
 * being thrown.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http.Headers;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using static Brimeto.Ems.Cross.Log;

namespace Brimeto.Ems.Bsl.Util
{
    class GeoDataWebServiceHelperV2
    {
        private string baseUrl = "https://cloud.api.example/coordinates/1.0";

        private readonly string tpaasAuthUrl = "https://id.example/oauth/token/";
        private readonly string tpaasClientKey = "YOUR_CLIENT_KEY";
        private readonly string tpaasClientSecret = "YOUR_CLIENT_SECRET";

        /// <summary>
        /// A geo data info class
        /// </summary>
        ///
        internal class GeoidX
        {
            public string GeoidName { get; set; }
            public int GeoidSystemId { get; set; }
        }

        /// <summary>
        /// Adds the file name, which only the per-geoid lookup returns.
        /// </summary>
        internal class GeoidInfo : GeoidX
        {
            public string GeoidFileName { get; set; }
        }

        private string geoDir;
        private Auth auth;
        /// <summary>
        /// Constrcutor
        /// </summary>
        /// <param name="dir">the folder of geodetic data stores</param>
        public GeoDataWebServiceHelperV2(string dir)
        {
            geoDir = dir;
            auth = new Auth();
        }

        /// <summary>
        /// Each read calls auth.GetApplicationAccessToken with the fixed client credentials, and
        /// every request method reads it once per call.
        /// </summary>
        private TokenInfo TPaaSApplicationToken
        {
            get
            {
                return auth.GetApplicationAccessToken(tpaasAuthUrl, tpaasClientKey, tpaasClientSecret);
            }
        }

        /// <summary>
        /// Maps the service's JSON array onto GeoidX. An HTTP error is raised as an exception so
        /// the catch logs the response and returns an empty list, which means callers cannot tell a
        /// failure from a service that lists nothing.
        /// </summary>
        public List<GeoidX> ListGeodeticDatas()
        {
            try
            {
                using (var httpClient = new System.Net.Http.HttpClient())
                {
                    httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", TPaaSApplicationToken.access_token);

                    Uri requestUri = new Uri(baseUrl + "/coordinatesystems/geoids");
                    System.Net.Http.HttpRequestMessage messageGetFiles = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Get, requestUri);
                    System.Net.Http.HttpResponseMessage apiResponseFiles = httpClient.SendAsync(messageGetFiles).Result;
                    if (!apiResponseFiles.IsSuccessStatusCode)
                        throw new Exception(apiResponseFiles.ToString());

                    return Newtonsoft.Json.JsonConvert.DeserializeObject<List<GeoidX>>(apiResponseFiles.Content.ReadAsStringAsync().Result);
                };
            }
            catch (Exception ex)
            {
                Logger(this).Error(ex.ToString());
                return new List<GeoidX>();
            }
        }

        /// <summary>
        /// Appends the id to the path, e.g. 42 gives /coordinatesystems/geoids/42. Any failure,
        /// including a non-success status, yields null.
        /// </summary>
        public GeoidInfo GetGeoDataInfo(int id)
        {
            try
            {
                using (var httpClient = new System.Net.Http.HttpClient())
                {
                    httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", TPaaSApplicationToken.access_token);

                    Uri requestUri = new Uri(baseUrl + "/coordinatesystems/geoids/" + id);
                    System.Net.Http.HttpRequestMessage messageGetFiles = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Get, requestUri);
                    System.Net.Http.HttpResponseMessage apiResponseFiles = httpClient.SendAsync(messageGetFiles).Result;
                    if (!apiResponseFiles.IsSuccessStatusCode)
                        throw new Exception(apiResponseFiles.ToString());

                    return Newtonsoft.Json.JsonConvert.DeserializeObject<GeoidInfo>(apiResponseFiles.Content.ReadAsStringAsync().Result);
                };
            }
            catch (Exception ex)
            {
                Logger(this).Error(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Parses the body as a bare JSON number, so a response of 123456 returns 123456. A return
        /// of -1 marks any failure.
        /// </summary>
        public long GetGeoDataFileSize(string fileName)
        {
            try
            {
                using (var httpClient = new System.Net.Http.HttpClient())
                {
                    httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", TPaaSApplicationToken.access_token);

                    Uri requestUri = new Uri(baseUrl + "/coordinatesystems/geodataFiles/size?filename=" + fileName);
                    System.Net.Http.HttpRequestMessage messageGetFiles = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Get, requestUri);
                    System.Net.Http.HttpResponseMessage apiResponseFiles = httpClient.SendAsync(messageGetFiles).Result;
                    if (!apiResponseFiles.IsSuccessStatusCode)
                        throw new Exception(apiResponseFiles.ToString());

                    return Newtonsoft.Json.JsonConvert.DeserializeObject<long>(apiResponseFiles.Content.ReadAsStringAsync().Result);
                };
            }
            catch (Exception ex)
            {
                Logger(this).Error(ex.ToString());
                return -1;
            }
        }

        /// <summary>
        /// Streams the file into name.tmp beside the target and moves it into place only after the
        /// stream ends without cancellation, so the final name never holds a partial download.
        /// fileSize is used only for progress figures. Returns false for a blank name, a missing
        /// folder, cancellation or any error.
        /// </summary>
        public bool DowloadGeodeticData(string fileName, long fileSize, System.Threading.CancellationToken ct, IProgress<DownloadProgress> progessReporter = null)
        {
            if (String.IsNullOrWhiteSpace(fileName))
            {
                return false;
            }

            if (!System.IO.Directory.Exists(geoDir))
                return false;

            string filePath = System.IO.Path.Combine(geoDir, fileName);

            try
            {
                using (var httpClient = new System.Net.Http.HttpClient())
                {
                    httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", TPaaSApplicationToken.access_token);

                    Uri requestUri = new Uri(baseUrl + "/coordinatesystems/geodataFiles?filename=" + fileName);
                    System.Net.Http.HttpRequestMessage messageGetFiles = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Get, requestUri);
                    // ResponseHeadersRead returns once the headers arrive, so the body is read
                    // chunk by chunk below instead of being buffered whole. The token also cancels
                    // the wait for headers.
                    using (var task = httpClient.SendAsync(messageGetFiles, System.Net.Http.HttpCompletionOption.ResponseHeadersRead, ct))
                    {
                        System.Net.Http.HttpResponseMessage apiResponseFiles = task.Result;
                        if (!apiResponseFiles.IsSuccessStatusCode)
                            throw new Exception(apiResponseFiles.ToString());

                        // An initial zero-byte report lets the caller show the total before any
                        // data arrives.
                        if (progessReporter != null)
                            progessReporter.Report(new DownloadProgress(fileName, 0, fileSize));

                        byte[] buffer = new byte[16384];
                        int read = 0;
                        int lastProgress = 0;
                        using (Stream contentStream = apiResponseFiles.Content.ReadAsStreamAsync().Result)
                        using (var fs = new System.IO.FileStream(filePath + ".tmp", System.IO.FileMode.Create, System.IO.FileAccess.Write))
                        {
                            int length = contentStream.Read(buffer, 0, buffer.Length);
                            // Cancellation is checked only between chunks, so a Read already in
                            // progress finishes first.
                            while (length > 0 && !ct.IsCancellationRequested)
                            {
                                fs.Write(buffer, 0, length);

                                if (progessReporter != null)
                                {
                                    read += length;

                                    // Computes the integer percent of fileSize and reports only
                                    // when it rises. With fileSize 1,000,000, the first 16384-byte
                                    // chunk gives 1 and is reported; a later chunk that stays at
                                    // the same percent is not.
                                    int progress = (int)((double)read / fileSize * 100);
                                    if (progress > lastProgress)
                                    {
                                        progessReporter.Report(new DownloadProgress(fileName, read, fileSize));
                                        lastProgress = progress;
                                    }
                                }

                                length = contentStream.Read(buffer, 0, buffer.Length);
                            }
                        }

                        // On cancellation, both the temporary file and any existing file at the
                        // final path are deleted, so a cancelled download also removes the
                        // previously stored copy.
                        if (ct.IsCancellationRequested)
                        {
                            if (System.IO.File.Exists(filePath))
                                System.IO.File.Delete(filePath);
                            if (System.IO.File.Exists(filePath + ".tmp"))
                                System.IO.File.Delete(filePath + ".tmp");
                            return false;
                        }

                        // File.Move does not overwrite an existing file, so the old copy is
                        // removed first.
                        if (System.IO.File.Exists(filePath))
                            System.IO.File.Delete(filePath);

                        System.IO.File.Move(filePath + ".tmp", filePath);

                        if (System.IO.File.Exists(filePath + ".tmp"))
                            System.IO.File.Delete(filePath + ".tmp");

                        return true;
                    };
                }
            }
            catch (Exception ex)
            {
                // Failures, including a cancelled header wait surfacing through task.Result, clean
                // up both files the same way a cancellation does.
                Logger(this).ErrorException(fileName + " downloading fail:", ex);
                if (System.IO.File.Exists(filePath))
                    System.IO.File.Delete(filePath);
                if (System.IO.File.Exists(filePath + ".tmp"))
                    System.IO.File.Delete(filePath + ".tmp");

                return false;
            }
        }
    }
}
