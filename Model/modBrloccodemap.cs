/*
 * Holds one client record as seven strings in public auto-properties, each null until a caller
 * sets it.
 */
namespace Model
{
    public class modBrloccodemap
    {
        public string gstinnumber { get; set; }
        public string cClientcode { get; set; }
        public string cClientname { get; set; }
        public string cLbrcode { get; set; }
        public string cLdlocationcode { get; set; }
        public string cKslocationcode { get; set; }
        public string cKSbranchcode { get; set; }
    }
}
