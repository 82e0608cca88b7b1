/*
 * Holds one row of thirty-four properties: string codes and names, doubles for stock, values,
 * limits and running totals, and three ints.
 */
namespace Model
{
    /// <summary>exchben: the values the BLL sets and reads on it.</summary>
    public class exchben
    {
        public string COMPCODE { get; set; }
        public string DPID { get; set; }
        public string CLIENTOCODE { get; set; }
        public string DPCODE { get; set; }
        public string CCLIENTDEPOSITORY { get; set; }
        public double NBENSTOCK { get; set; }
        public double NLEDBALANCE { get; set; }
        public double NVALFACTOR { get; set; }
        public double NMAXLIMIT { get; set; }
        public double NMAXALLOWED { get; set; }
        public double MARKET { get; set; }
        public double NSTOCKVALUE { get; set; }
        /// <summary>
        /// NRUNQTY, NRUNVALUE, NRUNSTOCK and NRUNFREEVALUE are stored fields, and nothing here
        /// accumulates them, so they hold only the totals assigned.
        /// </summary>
        public double NRUNQTY { get; set; }
        public double NSUMSCRIP { get; set; }
        public double NRUNVALUE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CTERMCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public double NBANKPLEDGESTOCK { get; set; }
        /// <summary>
        /// NSELLQTY and NFREEQTY are ints while the other quantities are doubles. A value like 2.5
        /// cannot be stored here, and assigning a double needs an explicit cast that truncates
        /// toward zero, turning 2.5 into 2.
        /// </summary>
        public int NSELLQTY { get; set; }
        public int NFREEQTY { get; set; }
        public double NEXCHMAXLIMIT { get; set; }
        public double NFREEVALUE { get; set; }
        public double NRUNSTOCK { get; set; }
        public int NSORTORD { get; set; }
        public double NRUNFREEVALUE { get; set; }
        public double NPLEDGESTOCK { get; set; }
    }
}
