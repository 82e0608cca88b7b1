namespace Model
{
    public class getclimastdpidmast
    {
        public string CFIRMNUMBER { get; set; }
        public string CLIENTNAME { get; set; }
        public string CLIENTCODE { get; set; }
        public string CTERMINAL { get; set; }
        public string DEBITCOSTMIN { get; set; }
        public string DEBITCOSTPER { get; set; }
        public string CREDITCOSTMIN { get; set; }
        public string CREDITCOSTPER { get; set; }
        public string HOLDINGCOST { get; set; }
        public string PLEDGECOSTMIN { get; set; }
        public string PLEDGECOSTPER { get; set; }
        public string UNPLEDGECOSTMIN { get; set; }
        public string UNPLEDGECOSTPER { get; set; }
        public string cnsdlpoadpid { get; set; }
        public string cnsdlpoadpcode { get; set; }
        public string ccdslpoadpid { get; set; }
        public string ccdslpoadpcode { get; set; }
        public bool nFreezeaccount { get; set; }
    }
}
