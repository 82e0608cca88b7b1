/*
 * Holds one company's master record as plain auto-properties: names and exchange codes, issue
 * figures, dates and ratios, classification strings and many int fields. No member is computed or
 * checked, so pairs such as BONUSRATIO1 and BONUSRATIO2, or RIGHTS1 and RIGHTS2, are stored
 * independently, and callers must keep them consistent.
 */
using System;

namespace Model
{
    public class GetCashCompanyMaster
    {
        public string COMPANYNAME { get; set; }
        public string COMPANYCODE { get; set; }
        public string CSHORTNAME { get; set; }
        public string INTERNALCODE { get; set; }
        public string CBSECODE { get; set; }
        public string CNSECODE { get; set; }
        public string CNSESERIES { get; set; }
        public string CISINCODE { get; set; }
        public double ISSUESIZE { get; set; }
        public double FACEVALUE { get; set; }
        public double MARKETLOT { get; set; }
        /// <summary>
        /// BOOKDATE, RECORDDATE and CUTDATE cannot be null, so a company with no such date reads as
        /// DateTime.MinValue.
        /// </summary>
        public DateTime BOOKDATE { get; set; }
        public DateTime RECORDDATE { get; set; }
        public DateTime CUTDATE { get; set; }
        public double DIVIDEND { get; set; }
        public double RIGHTS1 { get; set; }
        public double RIGHTS2 { get; set; }
        public double RIGHTSRATE { get; set; }
        public double BONUSRATIO1 { get; set; }
        public double BONUSRATIO2 { get; set; }
        public double PREMIUM { get; set; }
        /// <summary>
        /// NSECTOR is a string despite its N prefix, and CSECTOR is a separate string; neither is
        /// derived from the other.
        /// </summary>
        public string NSECTOR { get; set; }
        public string CSECTOR { get; set; }
        public string COMPULSORYDEMAT { get; set; }
        public double HAIRCUT { get; set; }
        public double VALFACTOR { get; set; }
        public string BLOOMBERGCODE { get; set; }
        public string CUSIPCODE { get; set; }
        public string SEEDOLCODE { get; set; }
        public string REUTERSCODE { get; set; }
        public string INACTIVE { get; set; }
        public string DPINACTIVE { get; set; }
        public string ANALYSTCODE { get; set; }
        public string ANALYSTNAME { get; set; }
        public string NBFCELIGIBLE { get; set; }
        public string EXCLUDESTT { get; set; }
        public double NBFCRATIO { get; set; }
        public double MAXLIMIT { get; set; }
        public string EQUITYORIENTED { get; set; }
        public string CEQUITYORIENTED { get; set; }
        public string NIFITYSCRIP { get; set; }
        public string CNIFITYSCRIP { get; set; }
        /// <summary>
        /// NIFITYSVALFACTOR is a string, while nMtfValFact and NSPLMTFVALFACTOR are doubles, so it
        /// must be parsed before any arithmetic, and a null or non-numeric value has to be handled
        /// at that point.
        /// </summary>
        public string NIFITYSVALFACTOR { get; set; }
        public int NRECORDNO { get; set; }
        public string BONDCOMPANYSTAMP { get; set; }
        /// <summary>
        /// The int members from here on default to 0, so a field that was never set cannot be told
        /// apart from one set to 0.
        /// </summary>
        public int LNEXCHANGESCRIP { get; set; }
        public int LNDPSCRIP { get; set; }
        public string CSCRIPTYPE { get; set; }
        public string CCLEARINGCODE { get; set; }
        public int LNGILTSCRIP { get; set; }
        public int LNRIGHTSSCRIP { get; set; }
        public int nexcludestamp { get; set; }
        public double nMtfValFact { get; set; }
        public int NCASHAPPROVEDSCRIP { get; set; }
        public int NT1SCRIP { get; set; }
        public int NWARRANTSCRIP { get; set; }
        public int NNONTRDMFSCRIP { get; set; }
        public string CCASHBLOOMBERGCODE { get; set; }
        public int NGOVTSECTBILLS { get; set; }
        public double NSPLMTFVALFACTOR { get; set; }
        public int NETFSCRIP { get; set; }
        public int NLIQUIDETFSCRIP { get; set; }
    }
}
