/*
 * Holds one allocation row: account identifiers and status strings, scrip and client details, and
 * two int quantities.
 */
namespace Model
{
    public class getiopallocation
    {
        public string cBoid { get; set; }
        public string cBocategory { get; set; }
        public string cBostatus { get; set; }
        public string cBosubtype { get; set; }
        public string cBoname { get; set; }
        public string cRtareference { get; set; }
        /// <summary>
        /// nCurrentqty and nLockqty are ints, so they hold no fraction and are capped at
        /// Int32.MaxValue.
        /// </summary>
        public int nCurrentqty { get; set; }
        public int nLockqty { get; set; }
        public string cIsincode { get; set; }
        public string cScripcode { get; set; }
        public string cScripname { get; set; }
        public string cClientcode { get; set; }
        public string cClientname { get; set; }
        public string cBranchcode { get; set; }
    }
}
