/*
 * Turns an HTML string into styled Android text, picking the parsing call that suits the running
 * OS version.
 */
using Android.Runtime;
using Android.OS;
using Android.Text;

namespace Soltebex.HAM.DXCluster.Lite.Android
{
    public class Util
    {
        #pragma warning disable CA1422
        public static ISpanned FromHtml(string html)
        {
            // From API 24 (N) the flags overload is used, and legacy mode keeps the block spacing
            // of the older single-argument call.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.N)
                return Html.FromHtml(html, FromHtmlOptions.ModeLegacy);
            else
                return Html.FromHtml(html);
        }
        #pragma warning restore CA1422
    }
}
