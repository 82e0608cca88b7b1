namespace Model
{
    public class GetSubfamily
    {
        public string branchcode { get; set; }
        public string CoLevelambit { get; set; }
        public string problino { get; set; }
        public string superTag { get; set; }
        public string Relationship { get; set; }
        public string SubFamilyName { get; set; }
        public string CoLevel { get; set; }
        public string Problyname { get; set; }
        public string Description { get; set; }
        public string SIcode { get; set; }
        public string TransSubFamilyName { get; set; }
        public string TransDescription { get; set; }
        public string setting_ownbranch { get; set; }
        public string Staff { get; set; }
        public string selected { get; set; }
        public string code { get; set; }
        public string OOWNCODE { get; set; }
        public string FIBSACCT { get; set; }
        public string BRCODE { get; set; }
        public string CINTERESTCODE { get; set; }
    }
}
