/*
 * Holds eight string values with no logic; each defaults to null until set.
 */
namespace Model
{
    public class ExchangeMaster
    {
        public string CODE { get; set; }
        public string OPERATION { get; set; }
        public string Cexchange { get; set; }
        public string Cprod { get; set; }
        public string Cinstname { get; set; }
        public string Clegend { get; set; }
        public string Cexchname { get; set; }
        public string CSEGMENTPERMITTED { get; set; }
    }
}
