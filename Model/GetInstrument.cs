/*
 * Holds INSTRUMENT and EXPIRYDAY, both strings.
 */
namespace Model
{
    public class GetInstrument
    {
        public string INSTRUMENT { get; set; }
        public string EXPIRYDAY { get; set; }
    }
}
