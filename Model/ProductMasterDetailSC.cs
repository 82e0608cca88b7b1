/*
 * Holds one product detail row: product codes and names, a transaction date range, sub-record and
 * segment numbers, and a long list of type, indicator and charge settings, nearly all of them
 * strings. The class has no logic or validation, so each value is whatever was last assigned.
 */
using System;

namespace Model
{
    /// <summary>ProductMasterDetailSC: the values DAL and BLL set and read on it.</summary>
    public class ProductMasterDetailSC
    {
        /// <summary>
        /// Productcode and Cproductcode are strings while nProductcode is an int. The three are
        /// separate, and nothing here keeps them in step.
        /// </summary>
        public string Productcode { get; set; }
        public string Productname { get; set; }
        public string Cprodflag { get; set; }
        public string Cproductcode { get; set; }
        public int nSrNo { get; set; }
        public int nRecontype { get; set; }
        public int nProductcode { get; set; }
        /// <summary>
        /// dTransfromdt and dTranstodt are DateTime.MinValue when not set, and nothing checks their
        /// order.
        /// </summary>
        public DateTime dTransfromdt { get; set; }
        public DateTime dTranstodt { get; set; }
        public int nSubrecode { get; set; }
        public string cSubdescripshort { get; set; }
        public string cSubdescriplong { get; set; }
        public string cFrequency { get; set; }
        public string cOptionname { get; set; }
        public string cWhatfor { get; set; }
        public int nSegcode { get; set; }
        public string cSupername { get; set; }
        public string cTradglimit { get; set; }
        public string cVoucherlim { get; set; }
        public string cBrokision { get; set; }
        public string cOTBChrg { get; set; }
        public string cOTGRecovInd { get; set; }
        public string cOTGCharge { get; set; }
        /// <summary>
        /// nOTGDays and nOTGActiveDays are ints that read 0 when unset, while cOTGRecovInd and
        /// cOTGCharge beside them are strings.
        /// </summary>
        public int nOTGDays { get; set; }
        public int nOTGActiveDays { get; set; }
        public string cBFind { get; set; }
        public string cBrokInstrument { get; set; }
        public string cBalOnDeliv { get; set; }
        public string cSupertType { get; set; }
        public string cMemoType { get; set; }
        public string cIntLedType { get; set; }
        public string cTrialBalType { get; set; }
        public string cChqlst { get; set; }
        public string cBrokAutoProdType { get; set; }
        public string cBrokAutoSubReType { get; set; }
        public string cTurnOverType { get; set; }
        public string cRegIntProd { get; set; }
        public string cRegIntSub { get; set; }
        public string cProMarginType { get; set; }
        public string cBackBrBook { get; set; }
        public string cActiveTable { get; set; }
        /// <summary>
        /// cActivatedDate and cBrokSettDate are strings, not DateTime values, so no date parsing or
        /// checking happens on them here.
        /// </summary>
        public string cActivatedDate { get; set; }
        public string cBrokSettDate { get; set; }
        public string cMarginType { get; set; }
        public string cRestricClientEntry { get; set; }
        public string cPositionProdType { get; set; }
    }
}
