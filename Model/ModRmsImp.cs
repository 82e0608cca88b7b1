/*
 * Holds one client position line as plain properties.
 */
namespace Model
{
    public class ModRmsImp
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CSYMBOL { get; set; }
        public string CTERMINALCODE { get; set; }
        public string CTMID { get; set; }
        /// <summary>
        /// Both dates are strings here, not DateTime, so they sort and compare as text.
        /// </summary>
        public string DEXPIRYDATE { get; set; }
        public string DTRANSACTIONDATE { get; set; }
        public double NQUANTITY { get; set; }
        public double NRMSVALUE { get; set; }
    }
}
