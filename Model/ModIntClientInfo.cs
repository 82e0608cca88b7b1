/*
 * Holds one client's profile row: status and flag values, login and connection settings, and
 * identity, branch and terminal codes. It also carries bank, address and contact details,
 * depository ids, and one string per exchange segment. It ends with participant and category
 * markers and three integer switches. Every value is an independent auto-property with no checks,
 * so unset strings are null and unset ints are 0.
 */
namespace Model
{
    public class ModIntClientInfo
    {
        public string CACTIVE { get; set; }
        /// <summary>
        /// CINDFLAG and CCONNMODE are ints despite their C prefix, so they hold numbers only and
        /// default to 0.
        /// </summary>
        public int CINDFLAG { get; set; }
        public string CPASSWORD { get; set; }
        public int NRESERVED1 { get; set; }
        public int NMAXBCAST { get; set; }
        public string CADMINGROUPCODE { get; set; }
        public string CPARTTYPE { get; set; }
        public int CCONNMODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string BRCODE { get; set; }
        public string CTERMCODE { get; set; }
        public string CCTCLBRANCHCODE { get; set; }
        public string CCTCLIPADDRESS { get; set; }
        public string BRANCHNAME { get; set; }
        public string PANGIR { get; set; }
        public string CBANKNAME { get; set; }
        public string CBANKACCTNUMBER { get; set; }
        /// <summary>
        /// CDATEOFBIRTH and COPENINGDATE are strings, so no date parsing or range check happens on
        /// assignment.
        /// </summary>
        public string CDATEOFBIRTH { get; set; }
        public string ADDRESS1 { get; set; }
        public string ADDRESS2 { get; set; }
        public string CITY { get; set; }
        public string PINCODE { get; set; }
        public string COUNTRY { get; set; }
        public string CTEL1 { get; set; }
        public string CFAX { get; set; }
        public string MOBILE { get; set; }
        public string CSTDNO { get; set; }
        public string EMAIL { get; set; }
        public string DPID { get; set; }
        public string DPCODE { get; set; }
        public string COPENINGDATE { get; set; }
        /// <summary>
        /// CPANNUMBER and PANGIR are separate strings; nothing copies one into the other.
        /// </summary>
        public string CPANNUMBER { get; set; }
        public string CBSECASH { get; set; }
        public string CNSECASH { get; set; }
        public string CNSEFO { get; set; }
        public string CBSEFO { get; set; }
        public string CMCXFO { get; set; }
        public string CNCDXFO { get; set; }
        public string CMCXCUR { get; set; }
        public string CNMCEFO { get; set; }
        public string CNSECURFO { get; set; }
        public string CMCXSPOT { get; set; }
        public string CMCXSXCASH { get; set; }
        public string CMCXSXFO { get; set; }
        public string CINTERNETTRADINGCLIENT { get; set; }
        public string PARTICIPANT { get; set; }
        public string CNSEFOPARTICIPANT { get; set; }
        public string FII { get; set; }
        public string INSTITUTE { get; set; }
        public string WAREHOUSING { get; set; }
        /// <summary>
        /// NNRICLIENT, LOGINALLOWED and MKTDATAALLOWED are ints, so any value, not just 0 or 1, is
        /// stored as given.
        /// </summary>
        public int NNRICLIENT { get; set; }
        public int LOGINALLOWED { get; set; }
        public int MKTDATAALLOWED { get; set; }
    }
}
