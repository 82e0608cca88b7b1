/*
 * Holds one row for beneficiary-to-beneficiary transfers: client and scrip identity, contact and
 * SMS details, sold, short, POA and payout quantities, DP accounts, stock valuation, and a row
 * state and index. No field is derived from another.
 */
namespace Model
{
    /// <summary>BentoBendetails: the values the BLL sets and reads on it.</summary>
    public class BentoBendetails
    {
        public string CCLIENTCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPE { get; set; }
        /// <summary>
        /// The settlement number is an int.
        /// </summary>
        public int NSETTLEMENT { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CISINCODE { get; set; }
        public string CPAYOUTSTATUSQUO { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CTERMCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CMOBILE { get; set; }
        public string CSENDSMS { get; set; }
        public string CINDICATOR { get; set; }
        /// <summary>
        /// This double is stored as given and is not computed from a rate and quantity.
        /// </summary>
        public double NVALUE { get; set; }
        public string CSTDNO { get; set; }
        public string CTEL1 { get; set; }
        public string CTEL2 { get; set; }
        public string CCITY { get; set; }
        public string CSTATE { get; set; }
        public string CSMSMESSAGE { get; set; }
        /// <summary>
        /// The product code is a double here, while the POA and receiving product codes below are
        /// shorts.
        /// </summary>
        public double NPRODUCTCODE { get; set; }
        public string CBUYSELL { get; set; }
        /// <summary>
        /// The sold, short and running-short quantities are independent, and no running total is
        /// kept here.
        /// </summary>
        public double NSOLDQTY { get; set; }
        public double NSHORTQTY { get; set; }
        public string CPOWEROFATTORNEY { get; set; }
        public double NSUMSHORTQTY { get; set; }
        public double NRUNSHORTQTY { get; set; }
        /// <summary>
        /// The POA, payout and mismatch quantities are stored separately, and none is computed
        /// here.
        /// </summary>
        public double NPOAQTY { get; set; }
        public double NPOAALLOCATEQTY { get; set; }
        public string CPOADPCODEID { get; set; }
        public double NPAYOUTQTY { get; set; }
        public double NPAYOUTALLOCQTY { get; set; }
        public double NMISMATCHQTY { get; set; }
        public double NSTKAVAILABLE { get; set; }
        public string CBENDPCODE { get; set; }
        public string CBENDPID { get; set; }
        public string CMARGINACCOUNT { get; set; }
        public string CPOACLIENTDPID { get; set; }
        public string CPOACLIENTDPCODE { get; set; }
        /// <summary>
        /// This is a short, so values outside -32768 to 32767 cannot be held.
        /// </summary>
        public short NPOAPRODUCTCODE { get; set; }
        /// <summary>
        /// The row state is a free string.
        /// </summary>
        public string RowState { get; set; }
        public string CGIVDEPOSITORY { get; set; }
        public double NTOTALSHORTAGE { get; set; }
        public double NSTKPICKUP { get; set; }
        public string CCLIENTDPID { get; set; }
        public string CCLIENTDPCODE { get; set; }
        public string CCLIENTDEPOSITORY { get; set; }
        public short NRECPRODUCTCODE { get; set; }
        /// <summary>
        /// The rate, factor and pickup value are stored doubles, and nothing multiplies them here.
        /// </summary>
        public double nMarketrate { get; set; }
        public double nValfactor { get; set; }
        public double nElmrate { get; set; }
        public double nStkpickupvalue { get; set; }
        public double nStkmovement { get; set; }
        public double NPLEDGEQTY { get; set; }
        /// <summary>
        /// This is an int that defaults to 0.
        /// </summary>
        public int Indexvalue { get; set; }
    }
}
