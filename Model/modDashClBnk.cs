namespace Model
{
    public class modDashClBnk
    {
        public string CBANKCODE { get; set; }
        public string CBANKNAME { get; set; }
        public string CACCOUNTNUMBER { get; set; }
        public string CBANKACCOUNTTYPE { get; set; }
        public string CIFSICODE { get; set; }
        public string CDEFAULT { get; set; }
        public string CPOWEROFATTORNEY { get; set; }
        public string CNACHNO { get; set; }
        public string CMICRBANKCODE { get; set; }
        public string CCHEQUEPRINTNAME { get; set; }
    }
}
