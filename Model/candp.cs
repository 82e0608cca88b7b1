/*
 * Holds one row of eighteen string properties and nothing else. Every field, including activedt
 * and mastdate, is null until set, and no date parsing happens here.
 */
namespace Model
{
    /// <summary>candp: the values the BLL sets and reads on it.</summary>
    public class candp
    {
        public string CCLIENTCODE { get; set; }
        public string CDEPOSITORY { get; set; }
        public string CDPNAME { get; set; }
        public string CDPID { get; set; }
        /// <summary>
        /// CDPCODE and the later DPCODE are separate properties, and assigning one does not change
        /// the other.
        /// </summary>
        public string CDPCODE { get; set; }
        public string CDEFAULT { get; set; }
        public string CACTIVE { get; set; }
        public string CFILLER1 { get; set; }
        public string REC_CODE { get; set; }
        public string reg_no { get; set; }
        public string ref_no { get; set; }
        public string DPNAME { get; set; }
        public string DPCODE { get; set; }
        public string DPTYPE { get; set; }
        public string boid { get; set; }
        public string DEFAULTDP { get; set; }
        public string activedt { get; set; }
        public string mastdate { get; set; }
    }
}
