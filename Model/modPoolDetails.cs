namespace Model
{
    /// <summary>modPoolDetails: the values the BLL sets and reads on it.</summary>
    public class modPoolDetails
    {
        public string CBENDPCODE { get; set; }
        public string CBENDPID { get; set; }
        public string DTRANSACTIONDATE { get; set; }
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPE { get; set; }
        public string NSETTLEMENT { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CISINCODE { get; set; }
        public string NRECQTY { get; set; }
        public string NGIVQTY { get; set; }
        public string NDEMATTRANSACT { get; set; }
        public string CDESCRIPTION { get; set; }
        public string NBALANCE { get; set; }
    }
}
