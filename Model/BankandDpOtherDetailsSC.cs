/*
 * Gathers a client's interest, cost, DP, registration, custodian and auto-pool settings in one
 * flat property bag. Each property stands alone: nothing computes, validates or links values, so
 * rates, minimums and their percentage counterparts are stored side by side exactly as assigned.
 */
using System;

namespace Model
{
    /// <summary>BankandDpOtherDetailsSC: the values DAL and BLL set and read on it.</summary>
    public class BankandDpOtherDetailsSC
    {
        /// <summary>
        /// Rates and costs from here through Nunpledgecostminpercent are doubles, so fractional
        /// percentages are kept. Each minimum and its percent field are set separately.
        /// </summary>
        public double Ninterestrate { get; set; }
        public double Ngraceperiod { get; set; }
        public double Ncreditinterest { get; set; }
        public double Ndrcostmin { get; set; }
        public double Ndrcostminpercent { get; set; }
        public double Ncrcostmin { get; set; }
        public double Ncrcostminpercent { get; set; }
        public double Nholdingcost { get; set; }
        public double Npledgecostmin { get; set; }
        public double Npledgecostminpercent { get; set; }
        public double Nunpledgecostmin { get; set; }
        public double Nunpledgecostminpercent { get; set; }
        public string Cpayoutstatus { get; set; }
        public string Cinterestfrequency { get; set; }
        public string Cmsbank { get; set; }
        public string PriorityGrade { get; set; }
        /// <summary>
        /// This bool defaults to false when not assigned.
        /// </summary>
        public bool Ninterexchangeiv { get; set; }
        public string cchequprintname { get; set; }
        /// <summary>
        /// The NSDL and CDSL DP identifiers are plain strings in separate pairs, and none is
        /// checked against the others.
        /// </summary>
        public string Nsdpid { get; set; }
        public string lcNsdlPoaDpcode { get; set; }
        public string Csdpid { get; set; }
        public string lcCdslPoaDpcode { get; set; }
        /// <summary>
        /// This is an int flag, unlike the bool CHrtClient below.
        /// </summary>
        public int NBankInvestClient { get; set; }
        public bool CHrtClient { get; set; }
        /// <summary>
        /// These two rates are doubles held apart from Ninterestrate, and nothing here chooses
        /// between them.
        /// </summary>
        public double nFointerestrate { get; set; }
        public double nCurinterestrate { get; set; }
        /// <summary>
        /// These four are ints, so fractional values cannot be held. nBenefitpercentage stores
        /// whole percentage points only.
        /// </summary>
        public int NCahmargin { get; set; }
        public int NPledgebenefit { get; set; }
        public int NEpibenefit { get; set; }
        public int nBenefitpercentage { get; set; }
        public string cNsdlddpiDpId { get; set; }
        public string cNsdlddpiDpcode { get; set; }
        public string cCdslddpiDpId { get; set; }
        public string cCdslddpiDpcode { get; set; }
        public string AuthorizedPerson { get; set; }
        public string DRFCheque { get; set; }
        public string Retail { get; set; }
        public string FinInstitution { get; set; }
        public string PMSReg { get; set; }
        /// <summary>
        /// The registration numbers and dates are all strings, so the date fields accept any text.
        /// </summary>
        public string PMSRegNo { get; set; }
        public string PMSRegDt { get; set; }
        public string MFReg { get; set; }
        public string MFRegNo { get; set; }
        public string MFRegDt { get; set; }
        public string FIIReg { get; set; }
        public string FIIRegNo { get; set; }
        public string FIIRegDt { get; set; }
        public string MarginShortfall { get; set; }
        public string TradingLimit { get; set; }
        public string ObligationRelease { get; set; }
        public string MarginType { get; set; }
        public string SubscriptionType { get; set; }
        /// <summary>
        /// PAN is an unvalidated string.
        /// </summary>
        public string PAN { get; set; }
        public string BranchMICR { get; set; }
        public string BranchCode { get; set; }
        public string CustodianBankCode { get; set; }
        public string CustodianBranchCode { get; set; }
        public string CustodianAccNo { get; set; }
        public string CustodianIFSC { get; set; }
        public string BusinessType { get; set; }
        public string FIICategory { get; set; }
        public string FIIDate { get; set; }
        public string AccRemarks { get; set; }
        public string AccountSource { get; set; }
        /// <summary>
        /// The auto-pool values are four independent strings, and none is derived from another.
        /// </summary>
        public string AutoPoolAccount { get; set; }
        public string AutoPoolConstant { get; set; }
        public string AutoPoolAccno { get; set; }
        public string AutoPoolNclCustCode { get; set; }
        public string DefSettlementSeg { get; set; }
    }
}
