/*
 * A plain holder for one spot; the loaders fill DXCallSign, Frequency, UTCstr, Spotter and
 * Comments as raw strings, and only the HTML source sets DXCountry.
 */
using System;

namespace Soltebex.HAM.DXCluster.Lite.Library.Entities
{
    public class DXClusterItem
    {
        public Int64 Id { get; set; }
        public String DXCallSign { get; set; }
        public String Frequency { get; set; }
        public DateTime UTC { get; set; }
        public String UTCstr { get; set; }
        public String Spotter { get; set; }
        public String DXCountry { get; set; }
        public String SpotCountry { get; set; }
        public String Comments { get; set; }
        public String RawString { get; set; }
    }
}
