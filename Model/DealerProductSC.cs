/*
 * Holds a product code, its description and a FLAG string for a dealer.
 */
namespace Model
{
    public class DealerProductSC
    {
        public string PRODUCTCODE { get; set; }
        public string PRODUCTDESCRIPTION { get; set; }
        public string FLAG { get; set; }
    }
}
