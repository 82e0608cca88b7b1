/*
 * Holds one order-entry change record as public auto-properties with no logic. Each old/new pair
 * is followed by an int ConverterValue member, numbered 1 to 18 in declaration order. The pairs
 * cover client, scrip, side, quantity, rates, option type, account, validity, users, remarks,
 * total value and checked state. A set of single values follows, then the usual module, action,
 * machine, time and user members.
 */
using System;

namespace Model
{
    public class AuditOffOrderEntrySC
    {
        public string COLDCLIENTCODE { get; set; }
        public string CNEWCLIENTCODE { get; set; }
        /// <summary>
        /// Each ConverterValueN sits directly after one old/new pair: ConverterValue1 after the
        /// client-code pair, ConverterValue6 after the quantity pair. Any numbering change must
        /// keep that order. Unset, each reads 0.
        /// </summary>
        public int ConverterValue1 { get; set; }
        public string COLDCLIENTNAME { get; set; }
        public string CNEWCLIENTNAME { get; set; }
        public int ConverterValue2 { get; set; }
        public string COLDSCRIPCODE { get; set; }
        public string CNEWSCRIPCODE { get; set; }
        public int ConverterValue3 { get; set; }
        public string COLDSCRIPNAME { get; set; }
        public string CNEWSCRIPNAME { get; set; }
        public int ConverterValue4 { get; set; }
        public string COLDBUYSELL { get; set; }
        public string CNEWBUYSELL { get; set; }
        public int ConverterValue5 { get; set; }
        /// <summary>
        /// Quantity and rate pairs are doubles, so a quantity of 100 at a rate of 12.5 multiplies
        /// to 1250 only after the caller computes it; NOLDTOTALVALUE and NNEWTOTALVALUE are stored,
        /// not derived.
        /// </summary>
        public double NOLDQUANTITY { get; set; }
        public double NNEWQUANTITY { get; set; }
        public int ConverterValue6 { get; set; }
        public double NOLDOFFRATE { get; set; }
        public double NNEWOFFRATE { get; set; }
        public int ConverterValue7 { get; set; }
        public double NOLDSTRIKEPRICE { get; set; }
        public double NNEWSTRIKEPRICE { get; set; }
        public int ConverterValue8 { get; set; }
        public string COLDOPTIONTYPE { get; set; }
        public string CNEWOPTIONTYPE { get; set; }
        public int ConverterValue9 { get; set; }
        public string COLDCSCSACCOUNTNUMBER { get; set; }
        public string CNEWCSCSACCOUNTNUMBER { get; set; }
        public int ConverterValue10 { get; set; }
        public DateTime DOLDVALIDUPTO { get; set; }
        public DateTime DNEWVALIDUPTO { get; set; }
        public int ConverterValue11 { get; set; }
        public string COLDENTEREDBYUSER { get; set; }
        public string CNEWENTEREDBYUSER { get; set; }
        public int ConverterValue12 { get; set; }
        /// <summary>
        /// NOLDBFSAUDA and NNEWBFSAUDA are ints, unlike the double quantity pair above.
        /// </summary>
        public int NOLDBFSAUDA { get; set; }
        public int NNEWBFSAUDA { get; set; }
        public int ConverterValue13 { get; set; }
        public string COLDREMARKS { get; set; }
        public string CNEWREMARKS { get; set; }
        public int ConverterValue14 { get; set; }
        public double NOLDTOTALVALUE { get; set; }
        public double NNEWTOTALVALUE { get; set; }
        public int ConverterValue15 { get; set; }
        public string COLDCHECKED { get; set; }
        public string CNEWCHECKED { get; set; }
        public int ConverterValue16 { get; set; }
        /// <summary>
        /// The DateTime pairs are non-nullable, so an unset checked-on date reads as
        /// DateTime.MinValue.
        /// </summary>
        public DateTime DOLDCHECKEDON { get; set; }
        public DateTime DNEWCHECKEDON { get; set; }
        public int ConverterValue17 { get; set; }
        public string COLDCHECKEDBYUSER { get; set; }
        public string CNEWCHECKEDBYUSER { get; set; }
        public int ConverterValue18 { get; set; }
        /// <summary>
        /// From here the values are single rather than paired.
        /// </summary>
        public string CBATCHNUMBER { get; set; }
        public double NTRANSACTION { get; set; }
        public string CEXCHANGE { get; set; }
        public string CBOOKTYPE { get; set; }
        public string CBOOKTYPECODE { get; set; }
        public int NEXPORTED { get; set; }
        public int NVALLAN { get; set; }
        /// <summary>
        /// DOLDTRANSACTIONDATE has no DNEW partner, and DOFFDATE has no old/new split.
        /// </summary>
        public DateTime DOLDTRANSACTIONDATE { get; set; }
        public DateTime DOFFDATE { get; set; }
        public string CMODULE { get; set; }
        public string CINTERNALACTION { get; set; }
        public string CMACHINEIP { get; set; }
        public DateTime DMODDATE { get; set; }
        public string CUSERNAME { get; set; }
    }
}
