namespace NorlaNor.Windows.App
{
    using System;
    using System.IO;
    using System.Net;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Formatters.Binary;

    /// <summary>
    /// Serializes cookies.
    /// </summary>
    public class WebCookiesManager : IWebCookiesManager
    {
        /// <summary>
        /// The cookies file name.
        /// </summary>
        protected const string CookiesFileName = "Cookies.dat";

        /// <summary>
        /// The local file manager.
        /// </summary>
        protected readonly ILocalFilesManager LocalFilesManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="WebCookiesManager"/> class.
        /// </summary>
        /// <param name="localFilesManager">File manager.</param>
        public WebCookiesManager(ILocalFilesManager localFilesManager)
        {
            this.LocalFilesManager = localFilesManager;
        }

        /// <summary>
        /// Gets the cookies file location.
        /// </summary>
        public string CookiesFileLocation
        {
            get
            {
                return this.LocalFilesManager.GetFullFileLocation(CookiesFileName);
            }
        }

        /// <summary>
        /// Store cookies to disk.
        /// </summary>
        /// <param name="cookies">Cookie container, which should be stored.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public void StoreCookiesToDisk(CookieContainer cookies)
        {
            // Synchronized locks on this instance, so a store and a restore on the same manager
            // never interleave.
            var formatter = new BinaryFormatter();
            // File.Create replaces any existing cookies file in full.
            using (Stream stream = File.Create(this.CookiesFileLocation))
            {
                formatter.Serialize(stream, cookies);
            }
        }

        /// <summary>
        /// Restrore cookies from disk.
        /// </summary>
        /// <returns>Restored cookies.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public CookieContainer RestoreCookiesFromDisk()
        {
            var formatter = new BinaryFormatter();
            // The binder decides for every type in the stream. A type it rejects stops
            // deserialization with a SerializationException.
            formatter.Binder = new CookiesSerializationBinder();
            CookieContainer result = null;
            // OpenRead throws when the file is missing, so callers check for the file first.
            using (Stream stream = File.OpenRead(this.CookiesFileLocation))
            {
                result = (CookieContainer)formatter.Deserialize(stream);
            }

            return result;
        }

        /// <summary>
        /// Clear stored cookies.
        /// </summary>
        public void ClearCookies()
        {
            if (File.Exists(this.CookiesFileLocation))
            {
                File.Delete(this.CookiesFileLocation);
            }
        }

        /// <summary>
        /// Allows only the types a cookie container is built of.
        /// </summary>
        private sealed class CookiesSerializationBinder : SerializationBinder
        {
            /// <summary>
            /// Namespaces whose types may be restored.
            /// </summary>
            private static readonly string[] AllowedNamespaces = { "System.Net", "System.Collections" };

            /// <summary>
            /// Single types which may be restored.
            /// </summary>
            private static readonly string[] AllowedTypes = { "System.Object", "System.String", "System.Uri", "System.DateTime", "System.Boolean", "System.Int32", "System.Int64", "System.Globalization.CompareInfo" };

            /// <summary>
            /// Rejects any type not expected in a cookies file.
            /// </summary>
            /// <param name="assemblyName">Assembly name.</param>
            /// <param name="typeName">Type name.</param>
            /// <returns>Null to use the default binding.</returns>
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Only the simple assembly name is compared, e.g. "mscorlib, Version=..." gives
                // "mscorlib".
                var assembly = (assemblyName ?? string.Empty).Split(',')[0].Trim();
                var name = typeName ?? string.Empty;
                // Array suffixes are stripped, so "System.Net.Cookie[]" is judged as
                // "System.Net.Cookie".
                while (name.EndsWith("[]"))
                {
                    name = name.Substring(0, name.Length - 2);
                }

                // A backtick or '[' starts generic arguments. Generic types pass only by an exact
                // AllowedTypes match, never by namespace.
                var genericIndex = name.IndexOfAny(new[] { '`', '[' });
                // A nested type is judged by its outer type, e.g. "System.Net.CookieCollection+X"
                // by "System.Net.CookieCollection".
                var outerName = (genericIndex >= 0 ? name.Substring(0, genericIndex) : name).Split('+')[0];
                var lastDot = outerName.LastIndexOf('.');
                // The namespace must match exactly, so "System.Net.Sockets" or
                // "System.Collections.Generic" does not count as an allowed namespace.
                var typeNamespace = lastDot < 0 ? string.Empty : outerName.Substring(0, lastDot);

                // Both the assembly and the name have to pass. An allowed name from any other
                // assembly is rejected.
                var isKnownAssembly = assembly == "mscorlib" || assembly == "System";
                var isAllowed = Array.IndexOf(AllowedTypes, name) >= 0
                    || (genericIndex < 0 && Array.IndexOf(AllowedNamespaces, typeNamespace) >= 0);
                if (isKnownAssembly && isAllowed)
                {
                    // Returning null leaves the formatter to resolve the type itself.
                    return null;
                }

                throw new SerializationException("Unexpected type in cookies file: " + typeName);
            }
        }
    } 
}
