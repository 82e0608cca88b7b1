/*
 * Holds analyst master details: codes, names, address, location, type and registration number, as
 * public auto-properties.
 */
namespace Model
{
    public class GetAnalystmaster
    {
        public string ANALYSTCODE { get; set; }
        public string ANALYSTNAME { get; set; }
        public string ADDRESS1 { get; set; }
        public string ADDRESS2 { get; set; }
        public string ADDRESS3 { get; set; }
        public string CITY { get; set; }
        /// <summary>
        /// PINCODE is a double and reads 0 when unset.
        /// </summary>
        public double PINCODE { get; set; }
        public string COUNTRY { get; set; }
        public string STATE { get; set; }
        /// <summary>
        /// Analystcode and AnalystName are distinct from ANALYSTCODE and ANALYSTNAME because C#
        /// names are case-sensitive. Nothing copies values between the two pairs.
        /// </summary>
        public string Analystcode { get; set; }
        public string AnalystName { get; set; }
        public string Type { get; set; }
        public string RegistrationNo { get; set; }
    }
}
