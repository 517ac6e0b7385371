// Stand-in for the Microsoft Translator token service and its V2 SOAP service (Translate, Detect, Speak,
// GetLanguagesForSpeak), working over the small word list in words.tsv.
namespace NorlaNor.StandIns
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Xml.Linq;

    public class TranslatorStandIn : IStandInService
    {
        public const string TokenPath = "/v2/OAuth2-13";
        public const string SoapPath = "/V2/Soap.svc";
        private const string SpeechPath = "/speech/";
        private const int TokenLifetimeSeconds = 600;
        private const int SampleRate = 8000;

        private static readonly XNamespace SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace ServiceNamespace = "http://api.microsofttranslator.com/V2";
        private static readonly XNamespace ArraysNamespace = "http://schemas.microsoft.com/2003/10/Serialization/Arrays";

        private readonly string[] languages;
        private readonly List<string[]> words = new List<string[]>();
        private readonly ConcurrentDictionary<string, DateTime> tokens = new ConcurrentDictionary<string, DateTime>();
        private readonly ConcurrentDictionary<string, byte[]> sounds = new ConcurrentDictionary<string, byte[]>();

        public TranslatorStandIn(string wordListPath)
        {
            string[] lines = File.ReadAllLines(wordListPath, Encoding.UTF8);
            this.languages = lines[0].Split('\t');
            this.words.AddRange(lines.Skip(1).Where(line => line.Trim().Length > 0).Select(line => line.Split('\t')));
        }

        public bool TryHandle(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            if (path.Equals(TokenPath, StringComparison.OrdinalIgnoreCase))
            {
                this.IssueToken(context);
            }
            else if (path.Equals(SoapPath, StringComparison.OrdinalIgnoreCase))
            {
                this.AnswerSoapCall(context);
            }
            else if (path.StartsWith(SpeechPath, StringComparison.OrdinalIgnoreCase))
            {
                byte[] sound;
                if (this.sounds.TryGetValue(path.Substring(SpeechPath.Length), out sound))
                {
                    StandInServer.Respond(context, 200, "audio/wav", sound);
                }
                else
                {
                    StandInServer.Respond(context, 404, "text/plain", "No such sound.");
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        #region Token service

        private void IssueToken(HttpListenerContext context)
        {
            // System.Web's form parser is not used: once it is loaded, Mono's WCF looks for its settings in web.config.
            Dictionary<string, string> form = StandInServer.ReadBody(context.Request).Split('&')
                .Select(pair => pair.Split(new[] { '=' }, 2))
                .ToDictionary(pair => Uri.UnescapeDataString(pair[0]), pair => pair.Length > 1 ? Uri.UnescapeDataString(pair[1].Replace('+', ' ')) : string.Empty);
            string clientId;
            if (!form.ContainsKey("grant_type") || form["grant_type"] != "client_credentials"
                || !form.TryGetValue("client_id", out clientId) || clientId.Length == 0)
            {
                StandInServer.Respond(context, 400, "application/json", "{\"error\":\"invalid_request\",\"error_description\":\"client_credentials and a client_id are required\"}");
                return;
            }

            string token = Guid.NewGuid().ToString("N");
            this.tokens[token] = DateTime.UtcNow.AddSeconds(TokenLifetimeSeconds);
            StandInServer.Respond(context, 200, "application/json", String.Format(
                "{{\"access_token\":\"{0}\",\"token_type\":\"http://schemas.xmlsoap.org/ws/2009/11/swt-token-profile-1.0\",\"expires_in\":\"{1}\",\"scope\":\"{2}\"}}",
                token, TokenLifetimeSeconds, form.ContainsKey("scope") ? form["scope"] : string.Empty));
        }

        private string CheckToken(HttpListenerRequest request)
        {
            string header = request.Headers["Authorization"] ?? string.Empty;
            DateTime expires;
            if (!header.StartsWith("Bearer ") || !this.tokens.TryGetValue(header.Substring(7), out expires))
            {
                return "ArgumentException: Invalid authorization header";
            }

            if (expires < DateTime.UtcNow)
            {
                return "ArgumentException: The incoming token has expired. Get a new access token from the Authorization Server.";
            }

            return null;
        }

        #endregion

        #region V2 SOAP service

        private void AnswerSoapCall(HttpListenerContext context)
        {
            XElement call = XDocument.Parse(StandInServer.ReadBody(context.Request)).Root
                .Element(SoapNamespace + "Body").Elements().First();
            Func<string, string> argument = name => (string)call.Elements().FirstOrDefault(e => e.Name.LocalName == name) ?? string.Empty;

            string tokenError = this.CheckToken(context.Request);
            if (tokenError != null)
            {
                this.RespondFault(context, tokenError);
                return;
            }

            object result;
            switch (call.Name.LocalName)
            {
                case "Translate":
                    result = this.Translate(argument("text"), argument("from"), argument("to"));
                    break;
                case "Detect":
                    result = this.Detect(argument("text"));
                    break;
                case "Speak":
                    if (!this.languages.Contains(argument("language"), StringComparer.OrdinalIgnoreCase))
                    {
                        this.RespondFault(context, "ArgumentOutOfRangeException: 'language' must be a valid language");
                        return;
                    }

                    string id = Guid.NewGuid().ToString("N") + ".wav";
                    // Speak here makes a plain 440 Hz tone rather than speech, as the real service
                    // gives, and keeps it in memory for /speech/ to serve. Its length follows the
                    // text: 10 characters give 8000 * 10 * 8 / 100 = 6400 samples, which is 0.8 s.
                    this.sounds[id] = MakeSound(argument("text"));
                    result = String.Format("http://{0}{1}{2}", context.Request.Url.Authority, SpeechPath, id);
                    break;
                case "GetLanguagesForSpeak":
                    result = this.languages.Select(language => new XElement(ArraysNamespace + "string", language));
                    break;
                default:
                    this.RespondFault(context, "No such operation: " + call.Name.LocalName);
                    return;
            }

            var envelope = new XElement(SoapNamespace + "Envelope",
                new XAttribute(XNamespace.Xmlns + "s", SoapNamespace),
                new XElement(SoapNamespace + "Body",
                    new XElement(ServiceNamespace + (call.Name.LocalName + "Response"),
                        new XElement(ServiceNamespace + (call.Name.LocalName + "Result"), result))));
            StandInServer.Respond(context, 200, "text/xml", envelope.ToString(SaveOptions.DisableFormatting));
        }

        private void RespondFault(HttpListenerContext context, string message)
        {
            var envelope = new XElement(SoapNamespace + "Envelope",
                new XAttribute(XNamespace.Xmlns + "s", SoapNamespace),
                new XElement(SoapNamespace + "Body",
                    new XElement(SoapNamespace + "Fault",
                        new XElement("faultcode", "s:Client"),
                        new XElement("faultstring", message))));
            StandInServer.Respond(context, 500, "text/xml", envelope.ToString(SaveOptions.DisableFormatting));
        }

        /// <summary>Translates word by word; words the list does not hold stay as they are.</summary>
        private string Translate(string text, string from, string to)
        {
            int fromColumn = Array.FindIndex(this.languages, language => language.Equals(from, StringComparison.OrdinalIgnoreCase));
            int toColumn = Array.FindIndex(this.languages, language => language.Equals(to, StringComparison.OrdinalIgnoreCase));
            // An unknown from or to language gives back the text unchanged here, where the real
            // Translate answers with a fault.
            if (fromColumn < 0 || toColumn < 0)
            {
                return text;
            }

            return Regex.Replace(text, @"\w+", match =>
            {
                string[] row = this.words.FirstOrDefault(r => r[fromColumn].Equals(match.Value, StringComparison.OrdinalIgnoreCase));
                if (row == null)
                {
                    return match.Value;
                }

                string word = row[toColumn];
                return Char.IsUpper(match.Value[0]) ? Char.ToUpper(word[0]) + word.Substring(1) : word;
            });
        }

        /// <summary>Chooses the language whose words the text holds most of; the first language when none match.</summary>
        private string Detect(string text)
        {
            // Only the languages in the word list's header can be detected, and a tie goes to the
            // one that comes first.
            string[] textWords = Regex.Matches(text, @"\w+").Cast<Match>().Select(match => match.Value).ToArray();
            int[] matches = new int[this.languages.Length];
            for (int column = 0; column < this.languages.Length; column++)
            {
                matches[column] = textWords.Count(word => this.words.Any(row => row[column].Equals(word, StringComparison.OrdinalIgnoreCase)));
            }

            return this.languages[Array.IndexOf(matches, matches.Max())];
        }

        /// <summary>A WAV tone (8 kHz, 8 bit, mono) lasting 80 ms a character, at least 200 ms.</summary>
        private static byte[] MakeSound(string text)
        {
            int sampleCount = Math.Max(SampleRate / 5, SampleRate * text.Length * 8 / 100);
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                writer.Write(Encoding.ASCII.GetBytes("RIFF"));
                writer.Write(36 + sampleCount);
                writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                writer.Write(16);
                writer.Write((short)1);
                writer.Write((short)1);
                writer.Write(SampleRate);
                writer.Write(SampleRate);
                writer.Write((short)1);
                writer.Write((short)8);
                writer.Write(Encoding.ASCII.GetBytes("data"));
                writer.Write(sampleCount);
                for (int i = 0; i < sampleCount; i++)
                {
                    writer.Write((byte)(128 + 60 * Math.Sin(2 * Math.PI * 440 * i / SampleRate)));
                }

                writer.Flush();
                return stream.ToArray();
            }
        }

        #endregion
    }
}
