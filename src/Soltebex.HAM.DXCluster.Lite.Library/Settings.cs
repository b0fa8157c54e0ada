using Soltebex.HAM.DXCluster.Lite.Library.Common;

namespace Soltebex.HAM.DXCluster.Lite.Library
{
    /// <summary>
    /// User settings
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// Read the current settings from the settings file
        /// </summary>
        public static void Read()
        {
        }

        /// <summary>
        /// Write the current settings to the file
        /// </summary>
        public static void Write()
        {
        }

        /// <summary>
        /// DXCluster refresh time ( in minutes )
        /// </summary>
        public static int RefreshTime
        { get; set; }

        /// <summary>
        /// can be set to either web1 or web2. Web1 is bandplan sorted and has <50 stations, web2 is spotted time sorted and has 50 stations
        /// </summary>
        public static DXClusterProviderEnum ClusterProvider
        { get; set; }
    }
}
