/*
 * A plain row carrier of scrip, client and hierarchy codes with quantity doubles. No logic sits
 * here, so strings default to null and numbers default to 0.
 */
using System;

namespace Model
{
    /// <summary>PledgeReqDetails: the values the BLL sets and reads on it.</summary>
    public class PledgeReqDetails
    {
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CBENDPID { get; set; }
        public string CBENDPCODE { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALER { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CBRANCHNAME { get; set; }
        public string CROCODE { get; set; }
        public string CRONAME { get; set; }
        public string CZOCODE { get; set; }
        public string CZONAME { get; set; }
        public double NTOTALQUANTITY { get; set; }
        public double NQUANTITYPASSED { get; set; }
        public double NQUANTITYUNPLEDGE { get; set; }
        /// <summary>
        /// NBALANCEQTY is stored rather than computed from NTOTALQUANTITY, NQUANTITYPASSED and
        /// NQUANTITYUNPLEDGE, so code that changes those must update it too.
        /// </summary>
        public double NBALANCEQTY { get; set; }
        public string CISINCODE { get; set; }
        /// <summary>
        /// Indexvalue is an int that defaults to 0. NDOCKETNUMBER is a double, so displaying it may
        /// need an integer format to avoid a decimal part.
        /// </summary>
        public int Indexvalue { get; set; }
        public double NDOCKETNUMBER { get; set; }
        public double NMARKETRATE { get; set; }
    }
}
