/*
 * Holds one row of demat transfer data. Exchange, group, client, scrip, depository and ISIN codes
 * are strings, and counts, serials and quantities are doubles. It also carries an integer Flag and
 * a TC_VALUE string, with no logic linking any of them.
 */
namespace Model
{
    /// <summary>ModDematCDSLTab1: the values the BLL sets and reads on it.</summary>
    public class ModDematCDSLTab1
    {
        public string TC_VALUE { get; set; }
        public int Flag { get; set; }
        public string EXCHCODE { get; set; }
        public string GROUPCODE { get; set; }
        public double NALLAN { get; set; }
        public string CLIENTOCODE { get; set; }
        public string CLIENTNAME { get; set; }
        public string COMPCODE { get; set; }
        public string SHORTSCRIP { get; set; }
        /// <summary>
        /// SERIAL, TRANSACTION, SUBTRANS and NSERIALCOUNT are doubles, so whole numbers are exact
        /// only up to 2^53; 9,007,199,254,740,993 stored here reads back as 9,007,199,254,740,992.
        /// </summary>
        public double SERIAL { get; set; }
        public string TRFEGROUP { get; set; }
        public double TRFVALLAN { get; set; }
        public string DPCODE { get; set; }
        public string DPID { get; set; }
        public string ISINCODE { get; set; }
        public double GIVQTY { get; set; }
        public double NCDSLUSN { get; set; }
        public string TRANSFERFLAG { get; set; }
        public string RECDEPOSITORY { get; set; }
        public string GIVDEPOSITORY { get; set; }
        public double TRANSACTION { get; set; }
        public double SUBTRANS { get; set; }
        public string POOLTOPOOL { get; set; }
        public string CPREFIX { get; set; }
        public double NORIGINATEDFROM { get; set; }
        /// <summary>
        /// FROMDPCODE and FROMDPID sit beside DPCODE and DPID as separate values; none of them is
        /// copied from another.
        /// </summary>
        public string FROMDPCODE { get; set; }
        public string FROMDPID { get; set; }
        public string CBENACCOUNT { get; set; }
        public double NSERIALCOUNT { get; set; }
    }
}
