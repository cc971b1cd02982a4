/*
 * Wraps synchronous HTTP calls to two remote services that look up, issue and register codes tied
 * to a hardware serial number. Each public method builds an HttpWebRequest from a static base URL,
 * calls GetResponse, reads the whole body and deserializes it with Json.NET into the nested
 * Response or PopnRegistration types. GetDetails and GetHistory send GET requests with the stored
 * NetworkCredential and let exceptions reach the caller. GetPasscode and RequestWarranty POST a
 * JSON body, log any exception and return null instead. The methods share only the static URL and
 * credential fields, so they may be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using Newtonsoft.Json;
using Brimeto.Ems.Cross;

namespace Pandora
{
    public class WebServices
    {
        protected static string Host = "https://support.vendor.example/services/PopnServices/v1/popns";
        protected static string Swerve_dev = "http://dev-swerve.vendor.example/service/api/popn";
        protected static string Swerve = "https://swerve.vendor.example/Service/api/popn";
        

        protected static string UserName = "<USERNAME>";
        protected static string Password = "<PASSWORD>";

        /// <summary>
        /// Appends POPN to Host as one path segment, for example Host/ABC. A failed call makes
        /// GetResponse throw a WebException, which is not caught here.
        /// </summary>
        public static Response GetDetails(string POPN)
        {
            HttpWebRequest request = WebRequest.Create(string.Format(CultureInfo.InvariantCulture, "{0}/{1}", Host, POPN)) as HttpWebRequest;
            request.UserAgent = "POPN client";
            request.Credentials = new NetworkCredential(UserName, Password);
            request.Method = "GET";
            HttpWebResponse response = request.GetResponse() as HttpWebResponse;
            StreamReader stream = new StreamReader(response.GetResponseStream());
            Response result = JsonConvert.DeserializeObject<Response>(stream.ReadToEnd());

            return result;
        }

        /// <summary>
        /// POSTs {"hardwareSN": SN} to the same URL that GetDetails reads, and parses the reply
        /// into the same Response shape.
        /// </summary>
        public static Response GetPasscode(string POPN, string SN)
        {
            try
            {
                HttpWebRequest request = WebRequest.Create(string.Format(CultureInfo.InvariantCulture, "{0}/{1}", Host, POPN)) as HttpWebRequest;
                request.UserAgent = "POPN client";
                // A null Proxy sends the request directly instead of through any system proxy.
                request.Proxy = null;
                // This assignment is overwritten on the next line, so only the named credential is
                // sent.
                request.Credentials = CredentialCache.DefaultCredentials;
                request.Credentials = new NetworkCredential(UserName, Password);
                request.Method = "POST";


                var jsonToSend = new GetPasswordInput(SN);
                request.ContentType = "application/json";
                // The body must be written and the stream closed before GetResponse, because that
                // call sends the request.
                using (StreamWriter w = new StreamWriter(request.GetRequestStream()))
                {
                    w.Write(JsonConvert.SerializeObject(jsonToSend));
                    w.Flush();
                    w.Close();
                }
                HttpWebResponse response = request.GetResponse() as HttpWebResponse;
                StreamReader stream = new StreamReader(response.GetResponseStream());
                Response result = JsonConvert.DeserializeObject<Response>(stream.ReadToEnd());
                return result;
            }
            catch (Exception ex)
            {
                Log.Logger("GetPasscode").Error(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Passes SN as the hardwareSN query parameter. The body is read as a JSON array, with each
        /// element mapped to a Response.
        /// </summary>
        public static List<Response> GetHistory(string SN)
        {         
            HttpWebRequest request = WebRequest.Create(string.Format(CultureInfo.InvariantCulture, "{0}?hardwareSN={1}", Host, SN)) as HttpWebRequest;
            request.UserAgent = "POPN client";
            request.Credentials = new NetworkCredential(UserName, Password);
            request.Method = "GET";
            HttpWebResponse response = request.GetResponse() as HttpWebResponse;
            StreamReader stream = new StreamReader(response.GetResponseStream());
            List<Response> result = JsonConvert.DeserializeObject<List<Response>>(stream.ReadToEnd());

            return result;
        }

        public static PopnRegistration RequestWarranty(requestType type, string POPN, string combineSns, string version)
        {
            // Any enum value other than register or verify leaves typeReq empty, which produces an
            // empty segment in the URL, as in Swerve//4/POPN.
            string typeReq = string.Empty;
            switch(type)
            {
                case requestType.register:
                    typeReq = "register";
                    break;

                case requestType.verify:
                    typeReq = "verify";
                    break;
            }

            try
            {
                var splitversion = version.Replace("V", "").Split(".", StringSplitOptions.None);
                version = splitversion[0] + "." + splitversion[1] + "." + splitversion[2];
                combineSns = combineSns.ToUpper();

                // Builds the URL as Swerve/register/4/POPN or Swerve/verify/4/POPN. No credentials
                // are set on this request.
                HttpWebRequest request = WebRequest.Create(string.Format(CultureInfo.InvariantCulture, "{0}/{1}/{2}/{3}", Swerve, typeReq, "4", POPN)) as HttpWebRequest;
                request.UserAgent = "POPN client";
                request.ContentType = "application/json";
                request.Method = "POST";

                // The body carries the upper-cased serials and the trimmed version under the keys
                // SerialNumber and AppVersion.
                var jsonToSend = "{\"SerialNumber\":\"" + combineSns + "\",\"AppVersion\":\"" + version+ "\"}";

                using (StreamWriter w = new StreamWriter(request.GetRequestStream()))
                {
                    w.Write(jsonToSend);
                    w.Flush();
                    w.Close();
                }
                HttpWebResponse response = request.GetResponse() as HttpWebResponse;
                StreamReader stream = new StreamReader(response.GetResponseStream());
                PopnRegistration result = JsonConvert.DeserializeObject<PopnRegistration>(stream.ReadToEnd());
                return result;
            }
            catch (Exception ex)
            {
                // Failures from both request types are logged under this one logger name.
                Log.Logger("VerifyWarranty").Error(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Json.NET serializes the public field under its own name, which gives
        /// {"hardwareSN":"..."}.
        /// </summary>
        private class GetPasswordInput
        {
            public string hardwareSN;
            public GetPasswordInput(string SN)
            {
                hardwareSN = SN;
            }
        }

        /// <summary>
        /// Json.NET fills these public fields by matching property names in the reply. Fields that
        /// are absent from the reply stay null.
        /// </summary>
        public class Response
        {
            public string popn;
            public string partNumber;
            public string hardwareSN;
            public string optionId;
            public string passCode;
            public string passcodeGenerationUTC;
        }

        public class PopnRegistration
        {
            public string Popn { get; set; }

            public string SerialNumber { get; set; }

            public bool ValidWarranty { get; set; }

            /// <summary>
            /// Because this is a non-nullable DateTime, it stays DateTime.MinValue when the reply
            /// omits it.
            /// </summary>
            public DateTime ExpirationDate { get; set; }

            public string OptionId { get; set; }

            public string Passcode { get; set; }

            public string PasscodeGenerationUTC { get; set; }
        }

        /// <summary>
        /// The switch in RequestWarranty turns these values into the register or verify URL
        /// segment.
        /// </summary>
        public enum requestType
        {
            register,
            verify
        }
    }
}
