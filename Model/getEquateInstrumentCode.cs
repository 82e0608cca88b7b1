/*
 * Three string members, each null until set, with no behaviour.
 */
namespace Model
{
    public class getEquateInstrumentCode
    {
        public string COMMONINSTRUMENTID { get; set; }
        public string SCRIPNAME { get; set; }
        public string ISINCODE { get; set; }
    }
}
