/*
 * Holds one record of cheque status strings (CCHQRETCODE and four status columns) plus an integer
 * NDEFAULT, with no logic; unset strings stay null.
 */
namespace Model
{
    public class ModChequeStatusSC
    {
        public string CCHQRETCODE { get; set; }
        public string CFIRSTSTATUS { get; set; }
        public string CSECONDSTATUS { get; set; }
        public string CTHIRDSTATUS { get; set; }
        public string CFINALSTATUS { get; set; }
        public int NDEFAULT { get; set; }
    }
}
