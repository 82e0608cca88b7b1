/*
 * Holds three independent string codes for a row, each null until assigned.
 */
namespace Model
{
    public class tblCashBank
    {
        public string OOWNCODE { get; set; }
        public string FIBSACCT { get; set; }
        public string CBRANCHCODE { get; set; }
    }
}
