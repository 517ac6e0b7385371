/*
 * Obtains an access token for the Microsoft Translator service by posting client credentials as a
 * form to the token service from the settings, then parsing the JSON reply into AdmAccessToken.
 * The form body is built once in the constructor. Each GetAccessToken call sends a new request and
 * returns a new token, keeping none between calls.
 */
namespace NorlaNor.Translation.MicrosoftTranslatorClient
{
    using System;
    using System.IO;
    using System.Net;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Json;
    using System.Text;

    /// <summary>
    /// Gets access tokens for the Microsoft Translator service from the token service (client credentials grant).
    /// </summary>
    public class AdmAuthentication
    {
        private const string Scope = "http://api.microsofttranslator.com";

        private readonly string requestDetails;

        public AdmAuthentication(string clientId, string clientSecret)
        {
            // Each value is escaped, so a secret containing & or = cannot split the form into
            // extra fields.
            this.requestDetails = String.Format(
                "grant_type=client_credentials&client_id={0}&client_secret={1}&scope={2}",
                Uri.EscapeDataString(clientId),
                Uri.EscapeDataString(clientSecret),
                Uri.EscapeDataString(Scope));
        }

        public AdmAccessToken GetAccessToken()
        {
            var webRequest = WebRequest.Create(Properties.Settings.Default.AccessTokenServiceUrl);
            webRequest.ContentType = "application/x-www-form-urlencoded";
            webRequest.Method = "POST";

            // The escaped form is pure ASCII, so this encoding loses nothing, and ContentLength
            // must hold this byte count before the request stream is opened.
            byte[] bytes = Encoding.ASCII.GetBytes(this.requestDetails);
            webRequest.ContentLength = bytes.Length;
            using (Stream requestStream = webRequest.GetRequestStream())
            {
                requestStream.Write(bytes, 0, bytes.Length);
            }

            using (WebResponse webResponse = webRequest.GetResponse())
            {
                var serializer = new DataContractJsonSerializer(typeof(AdmAccessToken));
                return (AdmAccessToken)serializer.ReadObject(webResponse.GetResponseStream());
            }
        }
    }

    [DataContract]
    public class AdmAccessToken
    {
        [DataMember]
        public string access_token { get; set; }

        [DataMember]
        public string token_type { get; set; }

        [DataMember]
        public string expires_in { get; set; }

        [DataMember]
        public string scope { get; set; }
    }
}
