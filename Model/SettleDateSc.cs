namespace Model
{
    public class SettleDateSc
    {
        public string DSTARTDATE { get; set; }
        public string DENDDATE { get; set; }
        public string CBOOKTYPECODE { get; set; }
    }
}
