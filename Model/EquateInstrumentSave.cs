/*
 * Bundles five settable values with no logic; ADDMARGINPERCENT is a double that reads as zero when
 * never assigned.
 */
namespace Model
{
    public class EquateInstrumentSave
    {
        public string ClientCode { get; set; }
        public string Firmnumber { get; set; }
        public string COMMONINSTRUMENTID { get; set; }
        public string ISINCODE { get; set; }
        public double ADDMARGINPERCENT { get; set; }
    }
}
