/*
 * Holds one client's account number and name, client ID and group fields, all as strings.
 */
namespace Model
{
    public class getSubFinClientlisttable
    {
        public string CCLIENTCODE { get; set; }
        /// <summary>
        /// AccountNo and ClientID are separate from CCLIENTCODE, and nothing copies values between
        /// them.
        /// </summary>
        public string AccountNo { get; set; }
        public string AccountName { get; set; }
        public string ClientID { get; set; }
        public string GroupCode { get; set; }
        public string GroupDescription { get; set; }
        public string TallySubGroup { get; set; }
        public string TallyGroupName { get; set; }
    }
}
