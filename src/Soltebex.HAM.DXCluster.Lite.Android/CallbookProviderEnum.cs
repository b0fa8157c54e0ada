/*
 * Enumerates two callbook providers and an Unknown member.
 */
namespace Soltebex.HAM.DXCluster.Lite.Android
{
    public enum CallbookProviderEnum
    {
        QRZ,
        HamQTH,
        Unknown
    }
}
