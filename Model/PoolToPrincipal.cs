/*
 * Holds one row of depository and scrip values: codes, Isincode, quantities and the Ccdsl* account
 * fields. The properties are settable and have no logic, so each value is whatever the last writer
 * put there.
 */
namespace Model
{
    /// <summary>PoolToPrincipal: the values the BLL sets and reads on it.</summary>
    public class PoolToPrincipal
    {
        public string CDPCODE { get; set; }
        public string CDPID { get; set; }
        public string Isincode { get; set; }
        public string Compcode { get; set; }
        /// <summary>
        /// Serial, Vallan, Givqty and Trfvallan are ints that default to 0. QuantityInWords is a
        /// separate string, and nothing here keeps it in step with any of them.
        /// </summary>
        public int Serial { get; set; }
        public string Subtrans { get; set; }
        public int Vallan { get; set; }
        public string QuantityInWords { get; set; }
        public string Transaction { get; set; }
        public string Egroup { get; set; }
        public int Givqty { get; set; }
        public string Givdepository { get; set; }
        public string Trfegroup { get; set; }
        public int Trfvallan { get; set; }
        public string Shortscrip { get; set; }
        public string CMarkettype { get; set; }
        public string ICPREFIX { get; set; }
        public string Ccdsldpid { get; set; }
        public string Ccdsldpcode { get; set; }
        public string Ccdslprincipalaccount { get; set; }
    }
}
