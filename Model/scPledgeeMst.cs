/*
 * Holds one row of values as plain auto-properties with no logic, so every member starts as null
 * or 0 and keeps whatever the caller assigns.
 */
namespace Model
{
    /// <summary>scPledgeeMst: the values the BLL sets and reads on it.</summary>
    public class scPledgeeMst
    {
        public string Cdpcode { get; set; }
        public string Cdpid { get; set; }
        /// <summary>
        /// Cpledgeename and CPLEDGEENAME are two separate properties because C# names are
        /// case-sensitive, so setting one leaves the other unchanged.
        /// </summary>
        public string Cpledgeename { get; set; }
        public string nPLEDGEECODE { get; set; }
        public string CPLEDGEENAME { get; set; }
        public string CPLEDGEEADD1 { get; set; }
        public string CPLEDGEEADD2 { get; set; }
        public string CPLEDGEEADD3 { get; set; }
        public string CPLEDGEECITY { get; set; }
        public string CPLEDGEESTATE { get; set; }
        /// <summary>
        /// Because this is an int, a value with leading zeros such as 012345 is kept as 12345.
        /// </summary>
        public int NPLEDGEEPINCODE { get; set; }
        public string CPLEDGEEAADHAARNO { get; set; }
        public string pannumber { get; set; }
        public string CPLEDGEEPHONE1 { get; set; }
        public string CPLEDGEEPHONE2 { get; set; }
        public string CPLEDGEEEMAIL { get; set; }
        public string CPLEDGEEMOBILENO { get; set; }
        public long nSTSLSLIMIT { get; set; }
        public string CPLEDGEETYPEDESC { get; set; }
        public string cREGISTRATIONNO { get; set; }
        public string cINTRODUCERNAME { get; set; }
    }
}
