/*
 * Holds CSELECT and branch, location, region and zone codes as strings. NLOCCODE alone is numeric:
 * a double that defaults to 0.
 */
namespace Model
{
    public class GetCommonMaster
    {
        public string CSELECT { get; set; }
        public string CCODE { get; set; }
        public string CBRANCHNAME { get; set; }
        public string CLOCATIONCODE { get; set; }
        /// <summary>
        /// NLOCCODE is a double while CLOCATIONCODE is a string, so they are not interchangeable
        /// without conversion.
        /// </summary>
        public double NLOCCODE { get; set; }
        public string CREGIONCODE { get; set; }
        public string CZONALCODE { get; set; }
    }
}
