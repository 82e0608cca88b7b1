/*
 * Holds where each part of a cheque is placed: the overall height and width, and X/Y positions for
 * the date, payee, amount, amount in words, bearer and account payable. It also holds bank,
 * BRANCH, CRO and CZO codes with their names. All values are strings with no checks.
 */
using System;

namespace Model
{
    /// <summary>PrePrintedChqWinSC: the values DAL and BLL set and read on it.</summary>
    public class PrePrintedChqWinSC
    {
        public string BRANCHCODE { get; set; }
        public string cChequeHeight { get; set; }
        public string cChequeWidth { get; set; }
        public string cChequeDtXPosition { get; set; }
        public string cChequeDtYPosition { get; set; }
        public string cChequePayeeXPosition { get; set; }
        public string cChequePayeeYPosition { get; set; }
        public string cChequeAmtXPosition { get; set; }
        public string cChequeAmtYPosition { get; set; }
        /// <summary>
        /// The amount in words has two X/Y pairs, the second suffixed with 1, and each pair is set
        /// independently.
        /// </summary>
        public string cChequeAmtinWordXPosition { get; set; }
        public string cChequeAmtinWordYPosition { get; set; }
        public string cChequeAmtinWordXPosition1 { get; set; }
        public string cChequeAmtinWordYPosition1 { get; set; }
        public string cChequeBearerXPosition { get; set; }
        public string cChequeBearerYPosition { get; set; }
        public string cAccountPayableXPosition { get; set; }
        public string cAccountPayableYPosition { get; set; }
        /// <summary>
        /// cAccountPayablePrint and cChequeBearerPrint are strings kept beside their position
        /// pairs, and nothing here ties a print value to its position being used.
        /// </summary>
        public string cAccountPayablePrint { get; set; }
        public string cChequeBearerPrint { get; set; }
        public string cBankCode { get; set; }
        public string cBankName { get; set; }
        public string BRANCHNAME { get; set; }
        public string CROCODE { get; set; }
        public string CRONAME { get; set; }
        public string CZOCODE { get; set; }
        public string CZONAME { get; set; }
    }
}
