/*
 * Pairs a firm number with an NSelect bool that defaults to false.
 */
namespace Model
{
    public class DelInactiveClients
    {
        public string lcFirmNum { get; set; }
        public bool NSelect { get; set; }
    }
}
