/*
 * Holds one imported row of string identifiers, double quantity and transaction numbers, and a
 * CMESSAGE string.
 */
namespace Model
{
    /// <summary>ImportNSEPrnDataSC: the values the BLL sets and reads on it.</summary>
    public class ImportNSEPrnDataSC
    {
        public string CBENIFICIARY { get; set; }
        public string CISINCODE { get; set; }
        public string CDEPO { get; set; }
        public string CRECTYPE { get; set; }
        public string CBOOKTYPE { get; set; }
        public string CSYMBOL { get; set; }
        public string CSERIES { get; set; }
        public string CTRANTYPE { get; set; }
        public double NVALLAN { get; set; }
        public double NRECQTY { get; set; }
        public double NRECEIVABLE { get; set; }
        /// <summary>
        /// NTRANSNO is a double, which holds integers exactly only up to 2^53, that is
        /// 9,007,199,254,740,992.
        /// </summary>
        public double NTRANSNO { get; set; }
        public string CMESSAGE { get; set; }
    }
}
