/*
 * Holds four string settings for one operator and account; CALLOWLDLOGIN is stored as text and
 * never parsed here.
 */
namespace Model
{
    public class GetSubCodesMaster
    {
        public string CFIRMNUMBER { get; set; }
        public string COPERATOR { get; set; }
        public string CACCOUNTCODE { get; set; }
        public string CALLOWLDLOGIN { get; set; }
    }
}
