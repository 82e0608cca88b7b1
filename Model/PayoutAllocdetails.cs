/*
 * Holds one client-and-scrip row of quantities, values, depository identifiers and status flags as
 * public auto-properties. There is no constructor or logic, so strings start null and the int and
 * double fields start at 0 until a caller fills them.
 */
namespace Model
{
    public class PayoutAllocdetails
    {
        public string CCLIENTCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CEXCHCODE { get; set; }
        public string CEXCHOPERATION { get; set; }
        public string CBOOKTYPECODE { get; set; }
        public string CBOOKTYPE { get; set; }
        /// <summary>
        /// NSETTLEMENT is an int, while NDEL beside it is a string; NDEL holds text even though its
        /// prefix matches the numeric fields.
        /// </summary>
        public int NSETTLEMENT { get; set; }
        public string NDEL { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        /// <summary>
        /// Quantity fields such as NDELQTY, NHOLD and NTOBEGIVEN are doubles. Whole counts stay
        /// exact up to 2^53, but any product or ratio computed from them can carry binary rounding
        /// error.
        /// </summary>
        public double NDELQTY { get; set; }
        public double NDELVALUE { get; set; }
        public double NHOLD { get; set; }
        public string CDEMATGRADE { get; set; }
        public double NTOBEGIVEN { get; set; }
        public double NINTERRETENTION { get; set; }
        public double NBENACCT { get; set; }
        public double NFROMEXCHANGE { get; set; }
        public double NRUNNINGFROMEXCHANGE { get; set; }
        public double NEXDELIVERY { get; set; }
        public double NPICKUP { get; set; }
        public double NPICKUPDED { get; set; }
        public string CBENACCTEXIST { get; set; }
        public double FINBALANCE { get; set; }
        public string CPAYOUTSTATUS { get; set; }
        public string CPOAACCOUNT { get; set; }
        public string CISINCODE { get; set; }
        public string CBENDPCODE { get; set; }
        public string CBENDPID { get; set; }
        public string CGIVDEPOSITORY { get; set; }
        public string CCLIENTDPCODE { get; set; }
        public string CCLIENTDPID { get; set; }
        public string CCLIENTGIVDEPOSITORY { get; set; }
        /// <summary>
        /// NPRODUCTCODE is an int here, a double in PaymentStopSC and a long in PledgeUnpledgeSC.
        /// Moving a value between these classes needs a cast, and a cast from double to int drops
        /// the fraction.
        /// </summary>
        public int NPRODUCTCODE { get; set; }
        public double NMARKETRATE { get; set; }
        public double NBENTRANSFER { get; set; }
        public string CCDSLPLEDGEEDPID { get; set; }
        public string CCDSLPLEDGEEDPCODE { get; set; }
        public string CNSDLPLEDGEEDPID { get; set; }
        public string CNSDLPLEDGEEDPCODE { get; set; }
        public string CCDSLSEBIMTFPLEDGEEDPID { get; set; }
        public string CCDSLSEBIMTFPLEDGEEDPCODE { get; set; }
        public string CNSDLSEBIMTFPLEDGEEDPID { get; set; }
        public string CNSDLSEBIMTFPLEDGEEDPCODE { get; set; }
        public double nTobehold { get; set; }
        public double nOtpqty { get; set; }
        public double nReqqty { get; set; }
        public double nvalfactor { get; set; }
        public string cProducttype { get; set; }
        public double nRightsscrip { get; set; }
        public double nMarklot { get; set; }
        public int Ugrowhandle { get; set; }
    }
}
