/*
 * Holds one key/value entry with descriptive and status strings plus an int type, all as public
 * auto-properties with no logic.
 */
namespace Model
{
    public class modAppWebConfig
    {
        public string cDescription { get; set; }
        public string cKey { get; set; }
        public string cValue { get; set; }
        public int nSoftwareType { get; set; }
        public string cStatus { get; set; }
        public string cIsModified { get; set; }
        public string cAction { get; set; }
    }
}
