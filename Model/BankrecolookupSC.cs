/*
 * Holds a bank code, its country and its name for lookup results.
 */
namespace Model
{
    public class BankrecolookupSC
    {
        public string CBANKCode { get; set; }
        public string CCOUNTRY { get; set; }
        public string CBANKNAME { get; set; }
    }
}
