/*
 * Pairs a ChargeCode with its description; both are unchecked strings.
 */
namespace Model
{
    public class getchargecodemaster
    {
        public string ChargeCode { get; set; }
        public string Chargedescription { get; set; }
    }
}
