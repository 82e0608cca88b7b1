/*
 * Holds tax exemption and category codes with their descriptions, all as strings.
 */
namespace Model
{
    public class getTaxExemptionSC
    {
        public string CTaxCode { get; set; }
        public string CTaxDescription { get; set; }
        public string ccategoryCode { get; set; }
        public string ccategorydesc { get; set; }
        /// <summary>
        /// TaxExemptionCode and TaxExemptionDesc sit beside CTaxCode and CTaxDescription, with no
        /// link between the two pairs.
        /// </summary>
        public string TaxExemptionCode { get; set; }
        public string TaxExemptionDesc { get; set; }
        public string UccCategoryCode { get; set; }
    }
}
