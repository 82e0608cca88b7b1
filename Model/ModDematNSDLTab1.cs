/*
 * Holds one row of demat delivery instruction data: settlement, market, client, ISIN, quantity,
 * batch and scrip fields. Most numeric identifiers are typed as double, and an integer Flag sits
 * beside a double NFLAG.
 */
namespace Model
{
    /// <summary>ModDematNSDLTab1: the values the BLL sets and reads on it.</summary>
    public class ModDematNSDLTab1
    {
        public int Flag { get; set; }
        public string EXCHCODE { get; set; }
        public string GROUPCODE { get; set; }
        public double NALLAN { get; set; }
        public double RECTYPE { get; set; }
        public double CHEQUENO { get; set; }
        public double CHEQ_SRL_N { get; set; }
        public string SETT_NO { get; set; }
        public double MKT_TYPE { get; set; }
        public string REC_SETTL { get; set; }
        public double REC_MKT_TP { get; set; }
        public double RECCLIID { get; set; }
        public string OTHDPID { get; set; }
        public string ISIN { get; set; }
        public double DELQTY { get; set; }
        /// <summary>
        /// IEXECDATE is a string, so any date text is stored unparsed.
        /// </summary>
        public string IEXECDATE { get; set; }
        public string DELTYPE { get; set; }
        public string CLIENTNAME { get; set; }
        public string BATCHNUM { get; set; }
        public double TRANSACTION { get; set; }
        public double SUBTRANS { get; set; }
        public string SHORTSCRIP { get; set; }
        /// <summary>
        /// NFLAG and Flag are distinct properties of different types; writing one does not affect
        /// the other.
        /// </summary>
        public double NFLAG { get; set; }
        public string CPREFIX { get; set; }
        public double NTOTENTRIES { get; set; }
    }
}
