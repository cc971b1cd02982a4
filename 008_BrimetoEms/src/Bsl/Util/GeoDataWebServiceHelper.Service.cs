using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Brimeto.Ems.Cross;
using static Brimeto.Ems.Cross.Log;

namespace Brimeto.Ems.Bsl.Util
{
    /// <summary>
    /// The web service part of the helper: a token from the identity service, then the geodetic
    /// data list, which is kept as the cache file the list properties read.
    /// </summary>
    partial class GeoDataWebServiceHelper
    {
        /// <summary>
        /// False when the token or the list cannot be had; the cache file is then left as it was.
        /// </summary>
        private bool RefreshGeoData()
        {
            try
            {
                using (var httpClient = new HttpClient())
                {
                    var tokenRequest = new HttpRequestMessage(HttpMethod.Post, TokenUrl);
                    tokenRequest.Headers.TryAddWithoutValidation("Authorization", BasicAuth);
                    HttpResponseMessage tokenResponse = httpClient.SendAsync(tokenRequest).Result;
                    if (!tokenResponse.IsSuccessStatusCode)
                        throw new Exception(tokenResponse.ToString());
                    var token = Newtonsoft.Json.JsonConvert.DeserializeObject<TokenInfo>(tokenResponse.Content.ReadAsStringAsync().Result);

                    httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token.access_token);
                    HttpResponseMessage listResponse = httpClient.GetAsync(GeodeticApiUrl).Result;
                    if (!listResponse.IsSuccessStatusCode)
                        throw new Exception(listResponse.ToString());

                    File.WriteAllText(geoListCache, listResponse.Content.ReadAsStringAsync().Result, Encoding.UTF8);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Logger(this).Error(ex.ToString());
                return false;
            }
        }
    }
}
