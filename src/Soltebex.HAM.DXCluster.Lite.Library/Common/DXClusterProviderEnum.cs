/*
 * Defines three named values: two numbered web entries and Custom.
 */
namespace Soltebex.HAM.DXCluster.Lite.Library.Common
{
    public enum DXClusterProviderEnum
    {
        Web1,
        Web2,
        Custom
    }
}
