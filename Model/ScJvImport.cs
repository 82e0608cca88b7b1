/*
 * Holds one row of public auto-properties with no logic, in three groups: prefixed members
 * (inSelected through CreationDateTime), capitalised members (Slipnumber through Company_Ifsccode)
 * and three trailing ic/id members. The first group uses double for inamount, while the second
 * uses decimal for Rate, Quantity and Amount, so sums across groups need explicit casts. Every
 * DateTime member is non-nullable and reads DateTime.MinValue when never set.
 */
using System;

namespace Model
{
    public class ScJvImport
    {
        public int inSelected { get; set; }
        public string icvoucherno { get; set; }
        public DateTime idvoucherdate { get; set; }
        public string icexchange { get; set; }
        public int insettlement { get; set; }
        public string icBookTypecode { get; set; }
        public string icbranchcode { get; set; }
        public string icspecialjv { get; set; }
        public string icclientcode { get; set; }
        public double inamount { get; set; }
        public string icdrcrindicator { get; set; }
        public string icnarration1 { get; set; }
        public string icnarration2 { get; set; }
        public string icnarration3 { get; set; }
        public string icnarration4 { get; set; }
        public int inentryindicator { get; set; }
        public int inproductcode { get; set; }
        public int insubproductcode { get; set; }
        public string icstatus { get; set; }
        /// <summary>
        /// isError and SourceUpdated are plain bools that default to false. Nothing in this class
        /// sets them.
        /// </summary>
        public bool isError { get; set; }
        public int inPrintChrg1 { get; set; }
        public int inPrintChrg2 { get; set; }
        /// <summary>
        /// This is a long, while inPrintChrg1 and inPrintChrg2 are int, so only this one can hold
        /// values beyond the int range.
        /// </summary>
        public long inPrintChrg3 { get; set; }
        public bool SourceUpdated { get; set; }
        /// <summary>
        /// Written with the System prefix even though the file already imports System. It is the
        /// same DateTime type as idvoucherdate.
        /// </summary>
        public System.DateTime CreationDateTime { get; set; }
        public string Slipnumber { get; set; }
        public string Seriesdesc { get; set; }
        public System.DateTime Tradingdate { get; set; }
        public System.DateTime Transactiondate { get; set; }
        public string Fromclientacctype { get; set; }
        public string Fromclientsubtype { get; set; }
        public string Fromclientcode { get; set; }
        public string Fromclientname { get; set; }
        public string Toclientacctype { get; set; }
        public string Toclientsubtype { get; set; }
        public string Toclientcode { get; set; }
        public string Toclientname { get; set; }
        public string Securitycode { get; set; }
        public string ISIN { get; set; }
        public string Security_Description { get; set; }
        public string Security_Category { get; set; }
        public decimal Rate { get; set; }
        public decimal Quantity { get; set; }
        public decimal Amount { get; set; }
        public string Systemrefno { get; set; }
        public string Client_refno { get; set; }
        public decimal Rate2 { get; set; }
        public decimal Amount2 { get; set; }
        public decimal Charges { get; set; }
        public decimal Interest { get; set; }
        /// <summary>
        /// Spelled ClosegRate. Use this exact name when mapping by property name.
        /// </summary>
        public decimal ClosegRate { get; set; }
        public decimal ClosingObligation { get; set; }
        public decimal Dailymarketto_market { get; set; }
        public decimal Netclosingobligation { get; set; }
        public string Company_Bankacname { get; set; }
        public string Company_Bankacno { get; set; }
        public string Company_Bankname { get; set; }
        public string Company_Ifsccode { get; set; }
        public string icMakerChecker { get; set; }
        public string icInvoiceNumber { get; set; }
        public System.DateTime idInvoiceDate { get; set; }
    }
}
