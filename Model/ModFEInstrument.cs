/*
 * Pairs an instrument code with its name as two plain strings.
 */
namespace Model
{
    public class ModFEInstrument
    {
        public string InstrumentCode { get; set; }
        public string InstrumentName { get; set; }
    }
}
