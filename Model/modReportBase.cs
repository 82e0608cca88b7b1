namespace Model
{
    public class modReportBase
    {
        public string CPRODUCTFILTER { get; set; }
        public int nAngleselection { get; set; }
        public string cClientcode { get; set; }
    }
}
