/*
 * Holds one row of client values as plain auto-properties with no logic. Nearly all are strings,
 * with PINCODE an int and NTOTALCOUNTER a double. The second group of code-style strings repeats
 * the pattern of the first with different names, and nothing here keeps overlapping values such as
 * BRCODE and CBRCODE in step.
 */
namespace Model
{
    public class FTClientMasterExp
    {
        public string CACTIVE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string BRCODE { get; set; }
        public string CTERMCODE { get; set; }
        public string CCTCLBRANCHCODE { get; set; }
        public string BRANCHNAME { get; set; }
        public string PANGIR { get; set; }
        public string ADDRESS1 { get; set; }
        public string ADDRESS2 { get; set; }
        public string CITY { get; set; }
        /// <summary>
        /// PINCODE is an int, so any leading zero in the source text is lost once stored, and an
        /// unset value reads zero.
        /// </summary>
        public int PINCODE { get; set; }
        public string COUNTRY { get; set; }
        public string CTEL1 { get; set; }
        public string CFAX { get; set; }
        public string MOBILE { get; set; }
        public string CSTDNO { get; set; }
        public string EMAIL { get; set; }
        public string DPID { get; set; }
        public string DPCODE { get; set; }
        /// <summary>
        /// NTOTALCOUNTER is a double that defaults to zero.
        /// </summary>
        public double NTOTALCOUNTER { get; set; }
        public string CINTERNETTRADINGCLIENT { get; set; }
        public string PARTICIPANT { get; set; }
        public string CNSEFOPARTICIPANT { get; set; }
        public string FII { get; set; }
        public string INSTITUTE { get; set; }
        public string WAREHOUSING { get; set; }
        /// <summary>
        /// Response is an ordinary settable string with no fixed values.
        /// </summary>
        public string Response { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CTERMINALCODE { get; set; }
        /// <summary>
        /// CBRCODE is a separate property from BRCODE; setting one leaves the other unchanged.
        /// </summary>
        public string CBRCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CSUBCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CEXCHANGE { get; set; }
        public string CSEGMENT { get; set; }
        public string COPERATION { get; set; }
    }
}
