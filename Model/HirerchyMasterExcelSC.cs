/*
 * Holds one row of string code, name, address and contact columns plus an int NROWNUMBER, and
 * every string starts as null.
 */
namespace Model
{
    public class HirerchyMasterExcelSC
    {
        public string ACODE { get; set; }
        public string ANAME { get; set; }
        public string COPTIONALCODE { get; set; }
        public string COPTIONALNAME { get; set; }
        public string AADDRESS1 { get; set; }
        public string AADDRESS2 { get; set; }
        public string AADDRESS3 { get; set; }
        public string ACITY { get; set; }
        public string APINCODE { get; set; }
        public string ACOUNTRY { get; set; }
        public string ASTATE { get; set; }
        public string AEMAIL { get; set; }
        public string AEMAILCC { get; set; }
        public string AEMAILBC { get; set; }
        public string AMOBILE { get; set; }
        /// <summary>
        /// NROWNUMBER is the only non-string member and reads 0 until set, so row 0 and an unset
        /// row look alike.
        /// </summary>
        public int NROWNUMBER { get; set; }
    }
}
