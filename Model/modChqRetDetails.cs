/*
 * Carries one voucher row of bank, client, amount, cheque, message and status fields as public
 * auto-properties, with no logic.
 */
using System;

namespace Model
{
    /// <summary>modChqRetDetails: the values DAL and BLL set and read on it.</summary>
    public class modChqRetDetails
    {
        public string CBANKCODE { get; set; }
        public string CBANKNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CVOUCHERNUMBER { get; set; }
        /// <summary>
        /// DVOUCHERDATE and DCHEQUEDATE are nullable DateTimes, so an unset date is null, not
        /// DateTime.MinValue as in modChqRetAuditDetails.
        /// </summary>
        public DateTime? DVOUCHERDATE { get; set; }
        public string CACCOUNTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        /// <summary>
        /// The amounts, NCASHBANKTYPE and NTOKENNUMBER are nullable doubles, so null and 0 are
        /// distinct.
        /// </summary>
        public double? NVOUCHERAMOUNT { get; set; }
        public double? NVOUCHERDR { get; set; }
        public double? NVOUCHERCR { get; set; }
        public string CHEQUENO { get; set; }
        public string CDESCRIPT1 { get; set; }
        public string CDESCRIPT2 { get; set; }
        public string CDESCRIPT3 { get; set; }
        public string CDESCRIPT4 { get; set; }
        public double? NCASHBANKTYPE { get; set; }
        public double? NTOKENNUMBER { get; set; }
        public string CSTATUS { get; set; }
        public string CBOXNO { get; set; }
        public DateTime? DCHEQUEDATE { get; set; }
        public string CREASON { get; set; }
        /// <summary>
        /// The txt...MESSAGE strings are separate properties from CFIRSTMESSAGE through
        /// CFINALMESSAGE below, and the class copies nothing between the two sets.
        /// </summary>
        public string txtFIRSTMESSAGE { get; set; }
        public string txtSECONDMESSAGE { get; set; }
        public string txtTHIRDMESSAGE { get; set; }
        public string txtFINALMESSAGE { get; set; }
        public string CREMARK1 { get; set; }
        public string CREMARK2 { get; set; }
        public string CRECEIPTSTATUS { get; set; }
        public string CUSERNAME { get; set; }
        public string CFIRSTMESSAGE { get; set; }
        public string CSECONDMESSAGE { get; set; }
        public string CTHIRDMESSAGE { get; set; }
        public string CFINALMESSAGE { get; set; }
        /// <summary>
        /// FirstSelected to FinalSelected are strings, so any text is accepted, whereas
        /// modChqRetAuditDetails keeps comparable values as ints.
        /// </summary>
        public string FirstSelected { get; set; }
        public string SecondSelected { get; set; }
        public string ThirdSelected { get; set; }
        public string FinalSelected { get; set; }
        public string CMACHINEIP { get; set; }
    }
}
