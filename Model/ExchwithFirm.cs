/*
 * Firmnumber is a long here, whereas EquateInstrumentSave stores Firmnumber as a string.
 */
namespace Model
{
    public class ExchwithFirm
    {
        public string Exchcode { get; set; }
        public long Firmnumber { get; set; }
        public string Firmname { get; set; }
    }
}
