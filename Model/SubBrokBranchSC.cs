namespace Model
{
    /// <summary>SubBrokBranchSC: the values the BLL sets and reads on it.</summary>
    public class SubBrokBranchSC
    {
        public string Branchcode { get; set; }
        public string Branchname { get; set; }
        public string Crocode { get; set; }
        public string Croname { get; set; }
        public string Czocode { get; set; }
        public string Czoname { get; set; }
    }
}
