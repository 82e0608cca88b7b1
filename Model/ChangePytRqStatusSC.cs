/*
 * Represents one payment request row as plain settable properties: its token, client, requested
 * amount, bank details, status and approval fields.
 */
using System;

namespace Model
{
    public class ChangePytRqStatusSC
    {
        /// <summary>
        /// NTOKENNUMBER and NFINANCIALYEAR are double, so whole-number values pass through floating
        /// point. The amounts NAMOUNTREQUESTED and NAPPROVEDCREDIT are double as well, not decimal.
        /// </summary>
        public double NTOKENNUMBER { get; set; }
        public string CCLIENTCODE { get; set; }
        public string FIBSACCT { get; set; }
        public DateTime DREQUESTDATE { get; set; }
        public double NAMOUNTREQUESTED { get; set; }
        public string CREQUESTEDBY { get; set; }
        public string CUSERNOTES { get; set; }
        public string CSTATUS { get; set; }
        public string CBANKCODE { get; set; }
        public string BANKNAME { get; set; }
        public string CBANKMODEOFTRANSFER { get; set; }
        public string CACCEPTEDMODE { get; set; }
        public double NFINANCIALYEAR { get; set; }
        public string CIFSCCODE { get; set; }
        public string CVOUCHERNUMBER { get; set; }
        public string CBANKACCOUNTNUMBER { get; set; }
        public string CREALIZATIONSTATUS { get; set; }
        public string CENTRYDONEAT { get; set; }
        public double NAPPROVEDCREDIT { get; set; }
        public string CAPPROVEDBY { get; set; }
        /// <summary>
        /// DAPPROVEDDATE cannot be null, so when it is left unset it reads as DateTime.MinValue.
        /// </summary>
        public DateTime DAPPROVEDDATE { get; set; }
        public string BRCODE { get; set; }
    }
}
