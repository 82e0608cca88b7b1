/*
 * Pairs a DP code and id with its depository name and product code.
 */
namespace Model
{
    public class BenIDList
    {
        public string BenDPCode { get; set; }
        public string BenDPId { get; set; }
        public string Depositoryname { get; set; }
        public int Productcode { get; set; }
    }
}
