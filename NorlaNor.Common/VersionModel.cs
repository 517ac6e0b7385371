/*
 * Version payload; the parameterless constructor leaves Version null for filling through its
 * public setter.
 */
namespace NorlaNor.Common
{
    public class VersionModel : IApiReturnData
    {
        // Example: 107.62487.15.0
        public string Version { get; set; }

        public VersionModel(string version)
        {
            Version = version;
        }

        public VersionModel()
        {

        }
    }
}
