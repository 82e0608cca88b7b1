namespace Model
{
    /// <summary>UccBranchwithFirm: the values the BLL sets and reads on it.</summary>
    public class UccBranchwithFirm
    {
        public string BranchCode { get; set; }
        public string BranchName { get; set; }
    }
}
