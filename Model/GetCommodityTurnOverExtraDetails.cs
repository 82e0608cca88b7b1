/*
 * Holds a CHARGECODE and its INTERNALDESCRIPTION as strings.
 */
namespace Model
{
    public class GetCommodityTurnOverExtraDetails
    {
        public string CHARGECODE { get; set; }
        public string INTERNALDESCRIPTION { get; set; }
    }
}
