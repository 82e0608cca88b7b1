using System;

namespace Model
{
    /// <summary>getPaymentDetermination: the values the BLL sets and reads on it.</summary>
    public class getPaymentDetermination
    {
        public string BranchCode { get; set; }
        public string BankCode { get; set; }
        public int NROWNUMBER { get; set; }
        public string BankName { get; set; }
        public string FromBranch { get; set; }
        public string ToBranch { get; set; }
        public DateTime ValidityDate { get; set; }
        public string Rowids { get; set; }
    }
}
