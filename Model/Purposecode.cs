/*
 * Holds a purpose in two forms: NCODE with CPURPOSE, and PurCode with PurDesc and PurOrder.
 */
namespace Model
{
    public class Purposecode
    {
        public int NCODE { get; set; }
        public string CPURPOSE { get; set; }
        public string PurCode { get; set; }
        public string PurDesc { get; set; }
        public string PurOrder { get; set; }
    }
}
