/*
 * One row of RCBDL data as plain settable properties, with no logic or validation.
 */
namespace Model
{
    /// <summary>ImportRCBDLDataSC: the values the BLL sets and reads on it.</summary>
    public class ImportRCBDLDataSC
    {
        public string CSCRIPCODE { get; set; }
        public string CISINCODE { get; set; }
        public string CFILLER1 { get; set; }
        /// <summary>
        /// NQUANTITY is the only numeric member, a double; every other column stays a string.
        /// </summary>
        public double NQUANTITY { get; set; }
        public string CFILLER2 { get; set; }
        public string CPOOL { get; set; }
        public string CFILLER3 { get; set; }
        public string CBOID { get; set; }
        public string CMESSAGE { get; set; }
    }
}
