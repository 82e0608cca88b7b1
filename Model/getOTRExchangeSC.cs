/*
 * Holds one OTR exchange record: trade fields, two quantities, the exchange and minus values, a
 * state code and a message.
 */
namespace Model
{
    /// <summary>getOTRExchangeSC: the values the BLL sets and reads on it.</summary>
    public class getOTRExchangeSC
    {
        public string CRECTYPE { get; set; }
        public string CBUYSELL { get; set; }
        public string CST { get; set; }
        public int NSETTLE { get; set; }
        public string CSYMBOL { get; set; }
        public string CSERIES { get; set; }
        public string CCUSTCODE { get; set; }
        /// <summary>
        /// NQUANTITY and NOURQUANTITY are separate doubles; nothing here compares them or sets
        /// NMINUSVALUE from them.
        /// </summary>
        public double NQUANTITY { get; set; }
        public double NOURQUANTITY { get; set; }
        public double NEXCHVALUE { get; set; }
        public double NMINUSVALUE { get; set; }
        public string cExchOperation { get; set; }
        public int NSTATE { get; set; }
        public string cMessage { get; set; }
    }
}
