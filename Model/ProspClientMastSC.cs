/*
 * Holds the same prospect client details as ProspClientMastParam under upper-case names, without
 * the firm number and financial year.
 */
namespace Model
{
    /// <summary>ProspClientMastSC: the values the BLL sets and reads on it.</summary>
    public class ProspClientMastSC
    {
        public string CPROSPCLIENTCODE { get; set; }
        public string CPROSPCLIENTNAME { get; set; }
        public string CPROSPCLIENTADDRESS1 { get; set; }
        public string CPROSPCLIENTADDRESS2 { get; set; }
        public string CPROSPCLIENTADDRESS3 { get; set; }
        public string CPROSPCLIENTCITY { get; set; }
        public string CPROSPCLIENTCOUNTRY { get; set; }
        public string CPROSPCLIENTEMAILID { get; set; }
        public string CPROSPCLIENTSTATE { get; set; }
        public string CMOBILENO { get; set; }
        public string CTELEPHONE1 { get; set; }
        /// <summary>
        /// NPROSPCLIENTPINCODE is a long, so it reads as 0 when unset and keeps no leading zero.
        /// </summary>
        public long NPROSPCLIENTPINCODE { get; set; }
    }
}
