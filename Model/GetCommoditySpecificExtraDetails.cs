/*
 * Holds a CHARGECODE and its INTERNALDESCRIPTION, both strings.
 */
namespace Model
{
    public class GetCommoditySpecificExtraDetails
    {
        public string CHARGECODE { get; set; }
        public string INTERNALDESCRIPTION { get; set; }
    }
}
