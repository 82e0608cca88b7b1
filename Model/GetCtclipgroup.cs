/*
 * Holds mixed codes and text. ipgrpcode and remarks are ints, startipad, endipad and Closingdate
 * are strings with no format check here, and selected is a bool that starts false.
 */
namespace Model
{
    public class GetCtclipgroup
    {
        public int ipgrpcode { get; set; }
        /// <summary>
        /// remarks is an int while Reason is a string, so only Reason can hold text.
        /// </summary>
        public int remarks { get; set; }
        public string Reason { get; set; }
        public string ipgrpname { get; set; }
        public string Closingdate { get; set; }
        public string startipad { get; set; }
        public string endipad { get; set; }
        public string code { get; set; }
        public bool selected { get; set; }
        public string CTCLBRANCHCODE { get; set; }
        public string CTCLIPADDRESS { get; set; }
        public string CTCLIPBRANCH { get; set; }
    }
}
