/*
 * Bundles the parameters of one run into a single object: several dates, many integer switches, a
 * few doubles and strings, and one bool. It only stores values. No property checks its range or
 * refers to another, so callers must fill every value they rely on. Unset ints read 0, doubles
 * 0.0, strings null and dates DateTime.MinValue.
 */
using System;

namespace Model
{
    public class ModContractParam
    {
        public int tnSebimtfProductcode { get; set; }
        /// <summary>
        /// tnSebimtfProductType is a string, unlike tnSebimtfProductcode, so it accepts any text
        /// rather than a number.
        /// </summary>
        public string tnSebimtfProductType { get; set; }
        public DateTime tdFinancedate { get; set; }
        public DateTime tdVardate { get; set; }
        /// <summary>
        /// tlMarketrate is the only bool here; it defaults to false.
        /// </summary>
        public bool tlMarketrate { get; set; }
        public int tnTransfertomarginaccount { get; set; }
        public string OptionTyp { get; set; }
        public int tnClearbalance { get; set; }
        public DateTime tdTodaydate { get; set; }
        public DateTime tdMarketdate { get; set; }
        public int tnClearstocks { get; set; }
        /// <summary>
        /// tnManualvalfactor, tnRiskpercentage, tnRetaintionpercentage and tnAdditionalpercentage
        /// are unbounded doubles, so values such as -5 or 150 are stored exactly as given.
        /// </summary>
        public double tnManualvalfactor { get; set; }
        public double tnRiskpercentage { get; set; }
        public int tnTransfermodeclearance { get; set; }
        public double tnRetaintionpercentage { get; set; }
        public int tnRetaintiononvar { get; set; }
        public int tnFundedstockatcost { get; set; }
        public int tnIncludePoastock { get; set; }
        public int tnIgnoreELM { get; set; }
        public int tnAngleSelection { get; set; }
        public int tnPledgeenabled { get; set; }
        public int tnExcludestockforshortage { get; set; }
        public int tnMtfvalfactor { get; set; }
        public int tnCollatscripvalfactor { get; set; }
        public double tnAdditionalpercentage { get; set; }
        public int tnUseAgreementnumber { get; set; }
        public int tnDeductMargin { get; set; }
        public int tnUseFinancedebit { get; set; }
        public int tnUseMarginaccount { get; set; }
        public int tnFundedstkglval { get; set; }
        public int tnVaratlower { get; set; }
        public int tnIgnoreMTM { get; set; }
        public int tnMaximumMasterLimit { get; set; }
        public int tnClearMtfcash { get; set; }
        public int tnNewcircular { get; set; }
        public int tnGrossPayin { get; set; }
        public int tnPaymenttransfer { get; set; }
        public string tcCashbankcode { get; set; }
        public int tnUseCommonSequence { get; set; }
        public int tnMultiexchange { get; set; }
        public string tcFileName { get; set; }
    }
}
