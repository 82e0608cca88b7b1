/*
 * Holds one row of pool movement values, with the dates and numbers nullable so that an absent
 * value stays null rather than 0. The nested enmFields repeats the sixteen property names in
 * property order. Nothing ties the two lists together, so a change to one must be mirrored in the
 * other.
 */
namespace Model
{
    /// <summary>modPoolDetails: the values the BLL sets and reads on it.</summary>
    public class modPoolDetails
    {
        public string CBENDPCODE { get; set; }
        public string CBENDPID { get; set; }
        public System.DateTime? DTRANSACTIONDATE { get; set; }
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPE { get; set; }
        public double? NSETTLEMENT { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CISINCODE { get; set; }
        public double? NRECQTY { get; set; }
        public double? NGIVQTY { get; set; }
        public double? NDEMATTRANSACT { get; set; }
        public string CDESCRIPTION { get; set; }
        public double? NBALANCE { get; set; }

        /// <summary>The result columns the fields are read from, by the fields' names.</summary>
        public enum enmFields
        {
            /// <summary>
            /// Values run from 0 in declaration order: CBENDPCODE is 0, NRECQTY 11 and NBALANCE 15,
            /// and ToString gives the member name, for example "NRECQTY". Inserting or reordering
            /// members shifts every later number.
            /// </summary>
            CBENDPCODE,
            CBENDPID,
            DTRANSACTIONDATE,
            CEXCHCODE,
            CBOOKTYPE,
            NSETTLEMENT,
            CSCRIPCODE,
            CSCRIPNAME,
            CCLIENTCODE,
            CCLIENTNAME,
            CISINCODE,
            NRECQTY,
            NGIVQTY,
            NDEMATTRANSACT,
            CDESCRIPTION,
            NBALANCE
        }
    }
}
