/*
 * Stores a printed cheque and summary layout: line and column values, date position values, and
 * the bank, BRANCH, CRO and CZO codes with their names. Every value is a string with no
 * validation, including those whose names read as counts or columns. A reader must parse and
 * range-check them before using them as numbers.
 */
using System;

namespace Model
{
    /// <summary>PrePrintChequeSetupSC: the values DAL and BLL set and read on it.</summary>
    public class PrePrintChequeSetupSC
    {
        /// <summary>
        /// cLengthOfContract and the cLines* and cCol* values are strings, so a blank or
        /// non-numeric value passes through this class unchanged.
        /// </summary>
        public string cLengthOfContract { get; set; }
        public string cLinesToBeLeft { get; set; }
        public string cClientName { get; set; }
        public string cClientCode { get; set; }
        public string cColOfDesc { get; set; }
        public string cColOfChequeNo { get; set; }
        public string cLinesBefChq { get; set; }
        public string cPartyName { get; set; }
        public string cChequeDate { get; set; }
        public string cLinesBefAmtInWrds { get; set; }
        public string cAmtInWrdCol { get; set; }
        public string cAmtInFigCol { get; set; }
        public string cLineBefSumm { get; set; }
        public string cChqCol { get; set; }
        public string cVouDateCol { get; set; }
        public string cCliCodeNameCol { get; set; }
        /// <summary>
        /// cSideWays, cBankNmBelowChqNm and cDateNameDiffLine are strings rather than bools, so
        /// their accepted values are set by whoever writes and reads them.
        /// </summary>
        public string cSideWays { get; set; }
        public string cLineBetWrdLine { get; set; }
        public string cClientAddr { get; set; }
        public string cLineBetDatenAccName { get; set; }
        public string cBankAccCol { get; set; }
        public string cNotOverCol { get; set; }
        public string cBankNmBelowChqNm { get; set; }
        public string cDateNameDiffLine { get; set; }
        /// <summary>
        /// The date position values come as separate strings: cSecondD, cFirstM, cSecondM and
        /// cFirstY through cFourthY. No cFirstD property exists here.
        /// </summary>
        public string cSecondD { get; set; }
        public string cFirstM { get; set; }
        public string cSecondM { get; set; }
        public string cFirstY { get; set; }
        public string cSecondY { get; set; }
        public string cThirdY { get; set; }
        public string cFourthY { get; set; }
        /// <summary>
        /// Codes and names come in pairs: cBankCode with cBankName, BRANCHCODE with BRANCHNAME,
        /// CROCODE with CRONAME, and CZOCODE with CZONAME. Nothing links a code to its name, so
        /// both must be set together.
        /// </summary>
        public string BRANCHCODE { get; set; }
        public string cBankCode { get; set; }
        public string cBankName { get; set; }
        public string BRANCHNAME { get; set; }
        public string CROCODE { get; set; }
        public string CRONAME { get; set; }
        public string CZOCODE { get; set; }
        public string CZONAME { get; set; }
    }
}
