/*
 * Holds one OTR record with a string RowId, trade and customer fields, a total, contract, state
 * code, confirmation flag and message.
 */
namespace Model
{
    /// <summary>getOTRLdSC: the values the BLL sets and reads on it.</summary>
    public class getOTRLdSC
    {
        public string RowId { get; set; }
        public string CRECTYPE { get; set; }
        public string CBUYSELL { get; set; }
        public string CST { get; set; }
        public int NSETTLE { get; set; }
        public string CSYMBOL { get; set; }
        public string CSERIES { get; set; }
        public string CCUSTCODE { get; set; }
        public double NQUANTITY { get; set; }
        public double NTOTALVLAUE { get; set; }
        public string CPARTCODE { get; set; }
        public int NCONTRACT { get; set; }
        /// <summary>
        /// NSTATE and NCONTRACT are ints that read 0 until set, so an unset state looks like state
        /// 0.
        /// </summary>
        public int NSTATE { get; set; }
        public string cConfirmationFlag { get; set; }
        public string CDPCODE { get; set; }
        public string cMessage { get; set; }
        public string cExchOperation { get; set; }
    }
}
