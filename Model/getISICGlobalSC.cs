/*
 * Holds one ISIC lookup row as strings, with three code and description pairs beside the shared
 * cLookupCode and cLookupDesc fields.
 */
namespace Model
{
    public class getISICGlobalSC
    {
        public string CisicCode { get; set; }
        public string CisicDesc { get; set; }
        public string CisicRating { get; set; }
        /// <summary>
        /// Kept as a string, so no numeric range or format is enforced on it here.
        /// </summary>
        public string Nriskfactor { get; set; }
        public string IConstCode { get; set; }
        public string IConsDesc { get; set; }
        public string cGlobalIsicCode { get; set; }
        public string cGlobalIsicDesc { get; set; }
        public int? SNO { get; set; }
        public string cLookupCode { get; set; }
        public string cLookupDesc { get; set; }
    }
}
