/*
 * Holds a single format header as a flat set of public properties with no methods. It covers
 * client and account keys, buy and sell defaults, thirteen numbered header and footer slots,
 * exchange prefix and suffix strings, file and email settings, and a record number. Every value is
 * independent and nothing validates or links them, so callers must fill each slot they later read.
 */
namespace Model
{
    /// <summary>GetQueryFIIConfHeaderSC: the values the BLL sets and reads on it.</summary>
    public class GetQueryFIIConfHeaderSC
    {
        public string CCLIENTCODE { get; set; }
        public string OOWNCODE { get; set; }
        public string FIBSACCT { get; set; }
        public string CTERMCODE { get; set; }
        public string BRCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CSEGMENT { get; set; }
        /// <summary>
        /// NFORMATNUMBER reads 0 when not set, so a real 0 cannot be told apart from an unassigned
        /// value.
        /// </summary>
        public int NFORMATNUMBER { get; set; }
        public string CBUYDEFAULT { get; set; }
        public string CSELLDEFAULT { get; set; }
        public string CBUYDEFAULT1 { get; set; }
        public string CSELLDEFAULT1 { get; set; }
        public string CSQUAREOFFBUYDEFAULT { get; set; }
        public string CSQUAREOFFSELLDEFAULT { get; set; }
        /// <summary>
        /// CHEADER1 to CHEADER13 are separate properties, not a collection, so code that walks them
        /// must name each one. An unset slot is null, not empty.
        /// </summary>
        public string CHEADER1 { get; set; }
        public string CHEADER2 { get; set; }
        public string CHEADER3 { get; set; }
        public string CHEADER4 { get; set; }
        public string CHEADER5 { get; set; }
        public string CHEADER6 { get; set; }
        public string CHEADER7 { get; set; }
        public string CHEADER8 { get; set; }
        public string CHEADER9 { get; set; }
        public string CHEADER10 { get; set; }
        public string CHEADER11 { get; set; }
        public string CHEADER12 { get; set; }
        public string CHEADER13 { get; set; }
        /// <summary>
        /// CFOOTER1 to CFOOTER13 match the header slots one for one and also start as null.
        /// </summary>
        public string CFOOTER1 { get; set; }
        public string CFOOTER2 { get; set; }
        public string CFOOTER3 { get; set; }
        public string CFOOTER4 { get; set; }
        public string CFOOTER5 { get; set; }
        public string CFOOTER6 { get; set; }
        public string CFOOTER7 { get; set; }
        public string CFOOTER8 { get; set; }
        public string CFOOTER9 { get; set; }
        public string CFOOTER10 { get; set; }
        public string CFOOTER11 { get; set; }
        public string CFOOTER12 { get; set; }
        public string CFOOTER13 { get; set; }
        /// <summary>
        /// The plain and the 1-suffixed prefix and suffix pairs are separate properties, so setting
        /// one pair leaves the other untouched.
        /// </summary>
        public string CEXCHPREFIXVALUE { get; set; }
        public string CEXCHSUFIXVALUE { get; set; }
        public string CEXCHPREFIXVALUE1 { get; set; }
        public string CEXCHSUFIXVALUE1 { get; set; }
        public string CFILETYPE { get; set; }
        public string CBUYSELLSEPERATE { get; set; }
        public string CTRADEWISEDETAILS { get; set; }
        public string CGROUPBYTOTAL { get; set; }
        public string CVERTICALCONTRACT { get; set; }
        public string CFILESEPRATOR { get; set; }
        public string CFILENAMEING { get; set; }
        public string CEMAILID { get; set; }
        public string CSUBJECT { get; set; }
        public string CEMAILBODY { get; set; }
        public string CEXCHANGECASE { get; set; }
        public string CSHOWHEADER { get; set; }
        /// <summary>
        /// NRECORDNO is 0 when the object is built without it.
        /// </summary>
        public int NRECORDNO { get; set; }
    }
}
