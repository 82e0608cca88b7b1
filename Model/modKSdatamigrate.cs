/*
 * Import row made entirely of strings, so no member is parsed or checked.
 */
namespace Model
{
    public class modKSdatamigrate
    {
        public string CCLIENTCODE { get; set; }
        public string CFIRMNUMBER { get; set; }
        /// <summary>
        /// Stored as a string, so its format is whatever the source supplied and it is never
        /// converted to DateTime here.
        /// </summary>
        public string DDATEOFIMP { get; set; }
        public string CBATCHNUMBER { get; set; }
        public string CSTATUS { get; set; }
        public string CPROCEDURE { get; set; }
        /// <summary>
        /// CREMARK1 to CREMARK12 are independent fields with no order or meaning enforced by this
        /// type.
        /// </summary>
        public string CREMARK1 { get; set; }
        public string CREMARK2 { get; set; }
        public string CREMARK3 { get; set; }
        public string CREMARK4 { get; set; }
        public string CREMARK5 { get; set; }
        public string CREMARK6 { get; set; }
        public string CREMARK7 { get; set; }
        public string CREMARK8 { get; set; }
        public string CREMARK9 { get; set; }
        public string CREMARK10 { get; set; }
        public string CREMARK11 { get; set; }
        public string CREMARK12 { get; set; }
    }
}
