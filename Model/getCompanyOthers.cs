namespace Model
{
    public class getCompanyOthers
    {
        public string Caddressprooftypecode { get; set; }
        public string Caddressprooftypedesc { get; set; }
        public string CCOMPANYCODE { get; set; }
        public string CCOMPANYOTHERS { get; set; }
    }
}
