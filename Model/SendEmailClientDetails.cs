/*
 * Plain auto-properties with no logic. Email, EmailCC and EmailBCC are each a single string, so a
 * caller must join and split several addresses itself.
 */
namespace Model
{
    /// <summary>SendEmailClientDetails: the values the BLL sets and reads on it.</summary>
    public class SendEmailClientDetails
    {
        public string cClientCode { get; set; }
        public string cClientName { get; set; }
        public string cBranchCode { get; set; }
        public string Email { get; set; }
        public string EmailCC { get; set; }
        public string EmailBCC { get; set; }
        public string cStatus { get; set; }
        public string RowState { get; set; }
        public int urowhandle { get; set; }
    }
}
