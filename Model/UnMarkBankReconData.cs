/*
 * Holds the inputs and result text for one operation as settable properties. The two bool members
 * default to false and all the others to null.
 */
namespace Model
{
    /// <summary>UnMarkBankReconData: the values the BLL sets and reads on it.</summary>
    public class UnMarkBankReconData
    {
        public string ErrorFlag { get; set; }
        public string ExchangeCode { get; set; }
        public string OPERATION { get; set; }
        public string FileImport { get; set; }
        public string Reason { get; set; }
        public string BankCode { get; set; }
        public bool isMutualFund { get; set; }
        public string lcmainfilename { get; set; }
        /// <summary>
        /// NSelect holds only true or false and starts as false.
        /// </summary>
        public bool NSelect { get; set; }
        public string CFILETYPE { get; set; }
        public string tcoutputfile { get; set; }
    }
}
