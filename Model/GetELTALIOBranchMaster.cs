namespace Model
{
    public class GetELTALIOBranchMaster
    {
        public string CTCLBRANCHCODE { get; set; }
        public string ctclregcode { get; set; }
        public string branchcode { get; set; }
        public string Branchname { get; set; }
        public string regionname { get; set; }
        public string code { get; set; }
        public string selected { get; set; }
    }
}
