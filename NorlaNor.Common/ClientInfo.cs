/*
 * Captures a snapshot of the client machine and app for sending to the server. Create reads the OS
 * version, processor count, runtime version and processor architecture from the current process
 * and combines them with the caller's app version and client id. The plain constructor accepts any
 * values, including nulls, without checks.
 */
using System;

namespace NorlaNor.Common
{
    public class ClientInfo
    {
        public string OsVersion { get; private set; }
        public int ProcessorCount { get; private set; }
        public string DotNetVersion { get; private set; }
        public string ProcessorArchitecture { get; private set; }
        public string ApplicationVersion { get; private set; }
        public string ClientGuid { get; private set; }

        public ClientInfo(string osVersion, int processorCount, string dotNetVersion, 
            string processorArchitecture, string applicationVersion, string clientGuid)
        {
            OsVersion = osVersion;
            ProcessorCount = processorCount;
            DotNetVersion = dotNetVersion;
            ProcessorArchitecture = processorArchitecture;
            ApplicationVersion = applicationVersion;
            ClientGuid = clientGuid;
        }

        public static ClientInfo Create(string appVersion, string clientGuid)
        {
            string osVersion = Environment.OSVersion.VersionString;
            int processorCount = Environment.ProcessorCount;
            // Environment.Version is the common language runtime version, which can differ from
            // the framework product version.
            string dotNetVersion = Environment.Version.ToString();
            // GetEnvironmentVariable returns null when the variable is unset, so
            // ProcessorArchitecture can be null where the OS defines no such variable.
            string processorArchitecture = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");

            ClientInfo clientInfo = new ClientInfo(osVersion, processorCount, dotNetVersion, 
                processorArchitecture, appVersion, clientGuid);

            return clientInfo;
        }
    }
}
