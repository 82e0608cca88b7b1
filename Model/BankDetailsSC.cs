/*
 * Holds one bank-account record for a client as plain auto-properties with no logic, so each value
 * is whatever a caller last assigned. No property is derived from another, and the setters can be
 * called in any order.
 */
using System;

namespace Model
{
    /// <summary>BankDetailsSC: the values DAL and BLL set and read on it.</summary>
    public class BankDetailsSC
    {
        public string BankName { get; set; }
        public string Cbankactno { get; set; }
        /// <summary>
        /// This is filled independently of Cbankactno. Nothing here masks the account number, so
        /// the two can disagree.
        /// </summary>
        public string cMaskedbankactno { get; set; }
        public string Nbankacttype { get; set; }
        public string Cbranchcode { get; set; }
        public string Cbankmicrcode { get; set; }
        public string Cpoagiven { get; set; }
        public string Crtgsname { get; set; }
        public string Cifsccode { get; set; }
        public string Productname { get; set; }
        public string Cdefaultmode { get; set; }
        /// <summary>
        /// When unassigned this is an int that defaults to 0, not to an absent value.
        /// </summary>
        public int Ntrannumber { get; set; }
        public string Cwmsflag { get; set; }
        public string BankCode { get; set; }
        public int Nproductcode { get; set; }
        /// <summary>
        /// Cdefault is a bool, while Default_Bank further down is a string. The class does not keep
        /// the two in step.
        /// </summary>
        public bool Cdefault { get; set; }
        public string cNACHUMRN { get; set; }
        public string cupiid { get; set; }
        public string CActive { get; set; }
        public string cOptforupi { get; set; }
        public string BankCurrencyCode { get; set; }
        public string BankSegmentCode { get; set; }
        /// <summary>
        /// This is nullable, so null means no start date was given, which is distinct from
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? BankStartDate { get; set; }
        public string BankAccNo { get; set; }
        public string BankAccType { get; set; }
        public string BankAdd1 { get; set; }
        public string BankAdd2 { get; set; }
        public string BankAdd3 { get; set; }
        public string BankMICR { get; set; }
        public string BankIFSC { get; set; }
        public string BankModeofOperation { get; set; }
        public string Default_Bank { get; set; }
        public string FileCompleted { get; set; }
        public string CopyofCheque { get; set; }
        public string CopyEBA { get; set; }
        public int DPSegAcFlag { get; set; }
        public string Sr_No { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// This is kept as text, so the class does no date parsing or validation.
        /// </summary>
        public string CreatedOn { get; set; }
        public string IPAddress { get; set; }
        public string IssuingMobNo { get; set; }
        public string IssuingMpin { get; set; }
        public bool Cdelbankflag { get; set; }
    }
}
