/*
 * Five string members, each null until assigned, with no behaviour of their own.
 */
namespace Model
{
    public class getFirmSecuritySC
    {
        public string cFirmnumber { get; set; }
        public string cRestrict { get; set; }
        public string cFirmname { get; set; }
        public string CFyear { get; set; }
        public string cOperator { get; set; }
    }
}
