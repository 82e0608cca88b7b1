namespace Model
{
    /// <summary>SearchPAN: the values the BLL sets and reads on it.</summary>
    public class SearchPAN
    {
        public string XPAN { get; set; }
        public int NTMKT { get; set; }
        public int SHFT { get; set; }
        public string ClientCode { get; set; }
        public string ClientName { get; set; }
        public string Cpan { get; set; }
        public string BranchCode { get; set; }
        public string TermCode { get; set; }
    }
}
