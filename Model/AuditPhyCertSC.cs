/*
 * Holds one change record for a physical certificate as public auto-properties with no logic.
 * NTRANSACTIONNO identifies the record, and nearly every other member is an old/new pair of
 * matching type covering client, scrip, account, certificate, registrar, quantity, authorisation,
 * a chain of status dates, rejection, conversion, charges and voucher. CMACHINEIP, DMODDATE and
 * CUSERNAME close the record. Nothing in the class orders the dates, so a return date earlier than
 * a send date is accepted.
 */
using System;

namespace Model
{
    public class AuditPhyCertSC
    {
        /// <summary>
        /// NTRANSACTIONNO is an int, so it holds values up to 2,147,483,647, and it reads 0 when
        /// unset.
        /// </summary>
        public int NTRANSACTIONNO { get; set; }
        public string COLDCLIENTCODE { get; set; }
        public string COLDCLIENTNAME { get; set; }
        public string CNEWCLIENTCODE { get; set; }
        public string CNEWCLIENTNAME { get; set; }
        public string COLDSCRIPCODE { get; set; }
        public string CNEWSCRIPCODE { get; set; }
        public string COLDSCRIPNAME { get; set; }
        public string CNEWSCRIPNAME { get; set; }
        public string COLDCSCSACCOUNTNUMBER { get; set; }
        public string CNEWCSCSACCOUNTNUMBER { get; set; }
        public string COLDCSCSCLEARINGID { get; set; }
        public string CNEWCSCSCLEARINGID { get; set; }
        /// <summary>
        /// Every DateTime pair here is non-nullable, so each unset step in the chain reads
        /// DateTime.MinValue instead of null.
        /// </summary>
        public DateTime DOLDENTRYDATE { get; set; }
        public DateTime DNEWENTRYDATE { get; set; }
        public string COLDCERTIFICATENUMBER { get; set; }
        public string CNEWCERTIFICATENUMBER { get; set; }
        public string COLDRTACODE { get; set; }
        public string CNEWRTACODE { get; set; }
        /// <summary>
        /// NOLDQUANTITY and NNEWQUANTITY are ints while the converted-quantity pair further down is
        /// double; assigning a converted quantity of 10.5 into the int pair needs an explicit cast
        /// and drops the .5.
        /// </summary>
        public int NOLDQUANTITY { get; set; }
        public int NNEWQUANTITY { get; set; }
        public string COLDREGACCOUNTNO { get; set; }
        public string CNEWREGACCOUNTNO { get; set; }
        public DateTime DOLDRECEIPTDATE { get; set; }
        public DateTime DNEWRECEIPTDATE { get; set; }
        public string COLDENTEREDBY { get; set; }
        public string CNEWENTEREDBY { get; set; }
        /// <summary>
        /// Authorisation, current status and conversion are int pairs, not booleans, so any integer
        /// can be stored.
        /// </summary>
        public int NOLDAUTHORIZED { get; set; }
        public int NNEWAUTHORIZED { get; set; }
        public DateTime DOLDAUTHORIZEDDATE { get; set; }
        public DateTime DNEWAUTHORIZEDDATE { get; set; }
        public string COLDAUTHORIZEDBY { get; set; }
        public string CNEWAUTHORIZEDBY { get; set; }
        public DateTime DOLDSENDDATE { get; set; }
        public DateTime DNEWSENDDATE { get; set; }
        public DateTime DOLDACKNOWLEDGEDATE { get; set; }
        public DateTime DNEWACKNOWLEDGEDATE { get; set; }
        public DateTime DOLDRETURNEDDATE { get; set; }
        public DateTime DNEWRETURNEDDATE { get; set; }
        public int NOLDCURRENTSTATUS { get; set; }
        public int NNEWCURRENTSTATUS { get; set; }
        public string COLDREJECTIONREASON { get; set; }
        public string CNEWREJECTIONREASON { get; set; }
        public int NOLDDEMATCONVERSION { get; set; }
        public int NNEWDEMATCONVERSION { get; set; }
        public DateTime DOLDDEPOSITDATE { get; set; }
        public DateTime DNEWDEPOSITDATE { get; set; }
        public double NOLDQUANTITYCONVERTED { get; set; }
        public double NNEWQUANTITYCONVERTED { get; set; }
        public double NOLDEVENTCODE { get; set; }
        public double NNEWEVENTCODE { get; set; }
        public DateTime DOLDVERIFIEDDATE { get; set; }
        public DateTime DNEWVERIFIEDDATE { get; set; }
        public string COLDPORTFOLIONAME { get; set; }
        public string CNEWPORTFOLIONAME { get; set; }
        /// <summary>
        /// Charge and charges-authorised pairs are doubles, while COLDCHARGESPOSTED and
        /// CNEWCHARGESPOSTED are strings.
        /// </summary>
        public double NOLDCHARGES { get; set; }
        public double NNEWCHARGES { get; set; }
        public double NOLDCHARGESAUTHORIZED { get; set; }
        public double NNEWCHARGESAUTHORIZED { get; set; }
        public DateTime DOLDCHARGESAUTHORIZEDDATE { get; set; }
        public DateTime DNEWCHARGESAUTHORIZEDDATE { get; set; }
        public string COLDCHARGESAUTHORIZEDBY { get; set; }
        public string CNEWCHARGESAUTHORIZEDBY { get; set; }
        public string COLDCHARGESPOSTED { get; set; }
        public string CNEWCHARGESPOSTED { get; set; }
        public string COLDVOUCHERNUMBER { get; set; }
        public string CNEWVOUCHERNUMBER { get; set; }
        /// <summary>
        /// These three members hold one value each; there is no module or action member in this
        /// class.
        /// </summary>
        public string CMACHINEIP { get; set; }
        public DateTime DMODDATE { get; set; }
        public string CUSERNAME { get; set; }
    }
}
