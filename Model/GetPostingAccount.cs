namespace Model
{
    /// <summary>GetPostingAccount: the values the BLL sets and reads on it.</summary>
    public class GetPostingAccount
    {
        public string CHARGECODE { get; set; }
        public string INTERNALDESCRIPTION { get; set; }
        public string POSTINGACCOUNT { get; set; }
        public int NRECORDNO { get; set; }
    }
}
