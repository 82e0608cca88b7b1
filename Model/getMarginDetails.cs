/*
 * Holds one client and instrument margin row; isUpdate defaults to false and ADDMARGINPERCENT to 0
 * until set.
 */
namespace Model
{
    public class getMarginDetails
    {
        public string CCLIENTCODE { get; set; }
        public string COMMONINSTRUMENTID { get; set; }
        public string ISINCODE { get; set; }
        public double ADDMARGINPERCENT { get; set; }
        public bool isUpdate { get; set; }
    }
}
