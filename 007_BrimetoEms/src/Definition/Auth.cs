/*
 * Fetches an application access token from an authorization endpoint and caches it in memory. The
 * HTTP request uses Basic credentials and a client_credentials form body. Until the cached copy
 * expires, every call returns that copy without another request. The async method only runs the
 * blocking fetch on a task.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using System.Security.Cryptography;
using System.Collections.Generic;

using Brimeto.Ems.Cross;
using Brimeto.Ems.Bsi.Platform;

namespace Brimeto.Ems.Definition
{
  class Auth
  {
    /// <summary>
    /// Stays null until the first successful fetch. A refresh replaces the whole object.
    /// </summary>
    TokenInfo applicationToken;

    bool IsTokenNotExistOrExpired()
    {
      if (applicationToken == null)
      {
        return true;
      }

      // Uses less-or-equal, so a token stamped to expire at 11:00:00 counts as expired at exactly
      // 11:00:00.
      if (applicationToken.expiredTime <= DateTime.Now)
      {
        return true;
      }

      return false;
    }
    public TokenInfo GetApplicationAccessToken(string authUrl, string clientKey, string clientSecret)
    {
      // While a cached token is valid, authUrl, clientKey and clientSecret are ignored, even if
      // they differ from the first call.
      if (IsTokenNotExistOrExpired())
      {
        Uri uri = new Uri(authUrl);

        using (var client = new HttpClient())
        {
          client.DefaultRequestHeaders.Accept.Clear();
          client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

          // The key and secret are joined by a colon, encoded as UTF-8 and then Base64, which is
          // the HTTP Basic scheme.
          string credential = clientKey + ":" + clientSecret;

          client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(credential)));

          var pairs = new List<KeyValuePair<string, string>>()
          {
            new KeyValuePair<string, string>("grant_type", "client_credentials")
          };
          var content = new FormUrlEncodedContent(pairs);

          HttpResponseMessage response = client.PostAsync(uri.AbsoluteUri, content).Result;

          // A non-success status throws here, before applicationToken is assigned, so any earlier
          // cached token is kept.
          response.EnsureSuccessStatusCode();

          string responseBody = response.Content.ReadAsStringAsync().Result;
          Token token = PlatBase.JsonNetSerializer.Deserialize<Token>(responseBody);


          // The expiry uses local time after the response arrives. For example, expires_in 3600
          // received at 10:00:05 expires at 11:00:05.
          applicationToken = new TokenInfo()
          {
            token_type = token.token_type,
            expires_in = token.expires_in,
            access_token = token.access_token,
            expiredTime = DateTime.Now.AddSeconds(token.expires_in)
          };
        }
      }

      return applicationToken;
    }

    public Task<TokenInfo> GetApplicationAccessTokenAsync(string authUrl, string clientKey, string clientSecret)
    {
      // The blocking HTTP work runs on a task, so the caller's thread is not held.
      return Task.Factory.StartNew(() =>
      {
        return GetApplicationAccessToken(authUrl, clientKey, clientSecret);
      });
    }
  }

  public class Token
  {
    public string token_type;
    public int expires_in;
    public string access_token;
  }

  public class TokenInfo : Token
  {
    public DateTime expiredTime;
  }
}
