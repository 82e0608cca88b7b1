/*
 * Describes one depository link for an account, with two bool flags that read false when not set.
 */
namespace Model
{
    public class DPEntity
    {
        public bool IsDefault { get; set; }
        public string CLDPID { get; set; }
        public string oowncode { get; set; }
        public string dpcode { get; set; }
        public string dpid { get; set; }
        public bool IsPowerOfAttorney { get; set; }
    }
}
