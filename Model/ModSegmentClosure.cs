/*
 * Holds one client's postal address, terminal code, a special message and a cnewpassword value;
 * every member is a string that reads null until set.
 */
namespace Model
{
    /// <summary>ModSegmentClosure: the values the BLL sets and reads on it.</summary>
    public class ModSegmentClosure
    {

        public string CADDRESS1 { get; set; }
        public string CADDRESS2 { get; set; }
        public string CADDRESS3 { get; set; }
        public string CCITY { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CCOUNTRY { get; set; }
        public string CPINCODE { get; set; }
        public string CSPECIALMESSAGE { get; set; }
        public string CTERMINALCODE { get; set; }
        public string cnewpassword { get; set; }
    }
}
