/*
 * Describes one change to a client's depository account link for an audit view. It holds client
 * code and name, then old and new values for DP code and ID, beneficiary name, default and firm
 * accounts, power of attorney, product, margin and flag fields, plus who made the change. It also
 * carries account audit stamps in two groups, Tb and Acc, each with added, modified, deleted and
 * undeleted times and users. The pairs are set separately, and nothing here compares them.
 */
using System;

namespace Model
{
    public class AuditClDpAccountSC
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string COLDCLIENTDPCODE { get; set; }
        public string CNEWCLIENTDPCODE { get; set; }
        public string COLDCLIENTDPID { get; set; }
        public string CNEWCLIENTDPID { get; set; }
        public string COLDBENIFICIARYACCTNAME { get; set; }
        public string CNEWBENIFICIARYACCTNAME { get; set; }
        public string COLDDEFAULTACCOUNT { get; set; }
        public string CNEWDEFAULTACCOUNT { get; set; }
        public string COLDEXCHCODE { get; set; }
        public string CNEWEXCHCODE { get; set; }
        public string COLDFIRMBENIFICIARYACCT { get; set; }
        public string CNEWFIRMBENIFICIARYACCT { get; set; }
        public string COLDPOWEROFATTORNEY { get; set; }
        public string CNEWPOWEROFATTORNEY { get; set; }
        public string COLDRESTRICTOUTGOING { get; set; }
        public string CNEWRESTRICTOUTGOING { get; set; }
        public string COLDPRODUCTDESCRIPTION { get; set; }
        public string CNEWPRODUCTDESCRIPTION { get; set; }
        public string COLDMARGINBENEFIT { get; set; }
        public string CNEWMARGINBENEFIT { get; set; }
        /// <summary>
        /// The product code pairs are doubles, while the POA, confirmation and transaction number
        /// pairs are ints, so unset pairs read as 0 on both sides and show no change.
        /// </summary>
        public double NOLDPRODUCTCODE { get; set; }
        public double NNEWPRODUCTCODE { get; set; }
        public int NOLDSPICEPOA { get; set; }
        public int NNEWSPICEPOA { get; set; }
        public string COLDWMSFLAG { get; set; }
        public string CNEWWMSFLAG { get; set; }
        /// <summary>
        /// A non-nullable DateTime, so an unset creation date reads as DateTime.MinValue on that
        /// side.
        /// </summary>
        public DateTime DOLDDPIDCREATIONDATE { get; set; }
        public DateTime DNEWDPIDCREATIONDATE { get; set; }
        public int NOLDCONFIRMATIONLETTERRECEIVED { get; set; }
        public int NNEWCONFIRMATIONLETTERRECEIVED { get; set; }
        public string COLDCONFIRMATIONRECEIVEDBY { get; set; }
        public string CNEWCONFIRMATIONRECEIVEDBY { get; set; }
        public int NOLDDPTRANSACTIONNO { get; set; }
        public int NNEWDPTRANSACTIONNO { get; set; }
        public string COLDDPIDCREATEDBY { get; set; }
        public string CNEWDPIDCREATEDBY { get; set; }
        public string CMODULE { get; set; }
        public string CINTERNALACTION { get; set; }
        public DateTime DMODDATE { get; set; }
        public string CLASTMODIFIEDBY { get; set; }
        public string COLDDDPIFLAG { get; set; }
        public string CNEWDDPIFLAG { get; set; }
        public string AccountCode { get; set; }
        public string AccountTitle { get; set; }
        public DateTime TbDate { get; set; }
        public DateTime TbAddedOn { get; set; }
        public string TbAddedBy { get; set; }
        public DateTime TbModifiedOn { get; set; }
        public string TbModifiedBy { get; set; }
        /// <summary>
        /// The deletion and undeletion stamps are non-nullable too, so a record that was never
        /// deleted shows DateTime.MinValue here unless a caller sets something else, and the
        /// matching By string stays null.
        /// </summary>
        public DateTime TbDelOn { get; set; }
        public string TbDelBy { get; set; }
        public DateTime TbUnDelOn { get; set; }
        public string TbUnDelBy { get; set; }
        public DateTime AccDate { get; set; }
        public DateTime AccAddedOn { get; set; }
        public string AccAddedBy { get; set; }
        public DateTime AccModifiedOn { get; set; }
        public string AccModifiedBy { get; set; }
        public DateTime AccDelOn { get; set; }
        public string AccDelBy { get; set; }
        public DateTime AccUnDelOn { get; set; }
        public string AccUnDelBy { get; set; }
    }
}
