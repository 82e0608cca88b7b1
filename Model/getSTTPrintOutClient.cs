/*
 * Holds one client's code, name, identifiers and two address sets, all as strings except the
 * correspondence pin code.
 */
namespace Model
{
    /// <summary>getSTTPrintOutClient: the values the BLL sets and reads on it.</summary>
    public class getSTTPrintOutClient
    {

        public string ADDRESS1 { get; set; }
        public string ADDRESS2 { get; set; }
        public string ADDRESS3 { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CCORRADDRESS1 { get; set; }
        public string CCORRADDRESS2 { get; set; }
        public string CCORRADDRESS3 { get; set; }
        public string CCORRCOUNTRY { get; set; }
        public string CCORRSTATE { get; set; }
        public string CITY { get; set; }
        /// <summary>
        /// CITY and CITY1 are separate strings, and nothing here copies one into the other.
        /// </summary>
        public string CITY1 { get; set; }
        public string CMAPINID { get; set; }
        public string COUNTRY { get; set; }
        public string CPANGIR { get; set; }
        public string CPREFIX { get; set; }
        public string CSTATE { get; set; }
        public string CTERMCODE { get; set; }
        /// <summary>
        /// The pin codes differ in type. NCORRPINCODE is a double and drops leading zeros, while
        /// PINCODE is a string and keeps the text exactly as set.
        /// </summary>
        public double NCORRPINCODE { get; set; }
        public string PINCODE { get; set; }
    }
}
