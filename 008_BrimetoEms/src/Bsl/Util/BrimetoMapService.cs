/*
 * Fetches the map tile service catalogue in two steps. It first obtains an application access
 * token through Auth, then issues an authenticated GET and deserializes the JSON into a
 * TileDescription. The class is a lazily created, process-wide singleton, and the last successful
 * result is also kept in the TileDescription property. Failures at any stage are logged or
 * absorbed and surface as a null result instead of an exception.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Brimeto.Ems.Definition;
using static Brimeto.Ems.Cross.Log;

namespace Brimeto.Ems.Bsl.Util
{
    /// <summary>
    /// Brimeto map servicepublic
    /// </summary>
    class BrimetoMapService
    {
        /// <summary>
        /// Overwritten on every successful fetch. A failed fetch leaves the previous value in
        /// place.
        /// </summary>
        public TileDescription TileDescription { get; set; }

        private string host = "https://cloud.api.example/utilities/tilebroker/1.0";
        public string clientId = "YOUR_CLIENT_ID";
        public string apiKey = "YOUR_API_KEY";

        private readonly string tpaasAuthUrl = "https://id.example/oauth/token/";
        private readonly string tpaasClientKey = "YOUR_CLIENT_KEY";
        private readonly string tpaasClientSecret = "YOUR_CLIENT_SECRET";

        private Auth auth;

        /// <summary>
        /// Private so that Instance is the only way to obtain the service and its single Auth
        /// object.
        /// </summary>
        private BrimetoMapService()
        {
            auth = new Auth();
        }

        private static BrimetoMapService instance;

        public static BrimetoMapService Instance
        {
            get
            {
                // Uses double-checked locking. The outer test skips the lock once the instance
                // exists, and the inner test stops a thread that waited on the lock from creating
                // a second instance.
                if (instance == null)
                {
                    lock (objLock)
                    {
                        if (instance == null)
                        {
                            instance = new BrimetoMapService();
                            return instance;
                        }
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Returns a task backed by a TaskCompletionSource that the token continuation completes.
        /// Every branch sets a result, so callers receive null on failure rather than a faulted
        /// task.
        /// </summary>
        public System.Threading.Tasks.Task<TileDescription> FetchTileDescriptions()
        {
            try
            {
                var result = new TaskCompletionSource<TileDescription>();
                auth.GetApplicationAccessTokenAsync(tpaasAuthUrl, tpaasClientKey, tpaasClientSecret).ContinueWith(t =>
                {
                    // A faulted or cancelled token request falls through to the final else and
                    // resolves to null.
                    if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                    {
                        if (t.Result != null)
                        {
                            try
                            {
                            using (var httpClient = new System.Net.Http.HttpClient())
                            {
                                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", t.Result.access_token);
                                httpClient.DefaultRequestHeaders.Add("X-API-TOKEN", apiKey);

                                Uri requestUri = new Uri(host + "/services.json?client_id=" + clientId);
                                HttpRequestMessage messageGetFiles = new HttpRequestMessage(HttpMethod.Get, requestUri);;
                                // Blocks the continuation's thread until the response arrives,
                                // which keeps the request, the read and the deserialization in
                                // sequence.
                                HttpResponseMessage apiResponseFiles = httpClient.SendAsync(messageGetFiles).Result;
                                if (apiResponseFiles.IsSuccessStatusCode)
                                {
                                    var task = apiResponseFiles.Content.ReadAsStringAsync();
                                    // The property is assigned before the task completes, so
                                    // anyone reading it after awaiting sees the same object.
                                    TileDescription = JsonConvert.DeserializeObject<TileDescription>(task.Result);
                                    result.TrySetResult(TileDescription);
                                }
                                else
                                {
                                    result.TrySetResult(null);
                                }
                            };
                            }
                            catch (Exception e)
                            {
                                Logger(this).Error(e.ToString());
                                result.TrySetResult(null);
                            }
                        }
                        else
                        {
                            result.TrySetResult(null);
                        }
                    }
                    else
                    {
                        result.TrySetResult(null);
                    }
                });
                return result.Task;

            }
            catch (Exception ex)
            {
                // Catches only errors raised while starting the token request. Errors after that
                // point are handled inside the continuation.
                Logger(this).Error(ex.ToString());
                return System.Threading.Tasks.Task.FromResult<TileDescription>(null);
            }
        }

        private static object objLock = new object();
    }
}
