/*
 * Records one audited change as OLD/NEW pairs of dates, amounts, reference numbers, bank account
 * numbers and remarks, alongside account, operator and ORIGINAL_ fields. Nothing links the two
 * sides of a pair, so whoever fills the object sets each side. Unset DateTime members read
 * DateTime.MinValue and unset doubles read 0, so an old amount of 0 cannot be told apart from one
 * that was never recorded.
 */
using System;

namespace Model
{
    public class HrtBlockAuditSC
    {
        public DateTime DTRANSACTIONDATE { get; set; }
        public DateTime DOLDEBBSEXPIRYDATE { get; set; }
        public DateTime DNEWEBBSEXPIRYDATE { get; set; }
        /// <summary>
        /// DTOLDAWEXPIRYDATE and DTNEWAWEXPIRYDATE do not follow the DOLD/DNEW spelling of the
        /// other date pairs, so code that builds property names from a pattern must treat them
        /// separately.
        /// </summary>
        public DateTime DTOLDAWEXPIRYDATE { get; set; }
        public DateTime DTNEWAWEXPIRYDATE { get; set; }
        public DateTime DOLDEBBSBLOCKDATE { get; set; }
        public DateTime DNEWEBBSBLOCKDATE { get; set; }
        public DateTime DMODDATE { get; set; }
        public double NOLDTAWBLOCKAMOUNT { get; set; }
        public double NNEWTAWBLOCKAMOUNT { get; set; }
        public double NOLDACTIVEBLOCK { get; set; }
        public double NNEWACTIVEBLOCK { get; set; }
        public double NOLDAMOUNTRELEASED { get; set; }
        public double NNEWAMOUNTRELEASED { get; set; }
        public double NOLDTOTALUTILIZED { get; set; }
        public double NNEWTOTALUTILIZED { get; set; }
        public double NOLDEBBSBLOCKAMOUNT { get; set; }
        public double NNEWEBBSBLOCKAMOUNT { get; set; }
        public double NOLDRECONCILED { get; set; }
        public double NNEWRECONCILED { get; set; }
        /// <summary>
        /// NOLDPRODUCTCODE and NNEWPRODUCTCODE are doubles here, while HRRTDetailsSC holds
        /// NPRODUCTCODE as an int, so copying between them needs a conversion. For example, 12.0
        /// converts to 12, but an explicit (int) cast truncates 12.5 to 12.
        /// </summary>
        public double NOLDPRODUCTCODE { get; set; }
        public double NNEWPRODUCTCODE { get; set; }
        public string CRECORDIDENTIFIED { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CSEGMENT { get; set; }
        public string COLDTAWREFERENCENUMBER { get; set; }
        public string CNEWTAWREFERENCENUMBER { get; set; }
        public string COLDEXTERNALREFERENCENUMBER { get; set; }
        public string CNEWEXTERNALREFERENCENUMBER { get; set; }
        public string COLDEBBSREFERENCENUMBER { get; set; }
        public string CNEWEBBSREFERENCENUMBER { get; set; }
        public string CCURRENCYCODE { get; set; }
        public string COLDBANKACCOUNTNUMBER { get; set; }
        public string CNEWBANKACCOUNTNUMBER { get; set; }
        public string COLDREMARKS { get; set; }
        public string CNEWREMARKS { get; set; }
        public double NOLDLDPICKUPAMOUNT { get; set; }
        public double NNEWLDPICKUPAMOUNT { get; set; }
        public string CMODULE { get; set; }
        public string CINTERNALACTION { get; set; }
        public string CUSERNAME { get; set; }
        public string CMACHINEIP { get; set; }
        public string CACCCATEGORY { get; set; }
        public string CACCOUNTCODE { get; set; }
        public string CACCNAME { get; set; }
        public string CACCBRANCH { get; set; }
        public string CACCTRADE { get; set; }
        /// <summary>
        /// CACCFREEZEDT and CACCFREEZETIME are strings, so whatever date or time format they hold
        /// is set by the caller and is not checked here.
        /// </summary>
        public string CACCTFREEZE { get; set; }
        public string CACCFREEZEDT { get; set; }
        public string CACCFREEZETIME { get; set; }
        public string CMODIFYBY { get; set; }
        public string CLEVELNO { get; set; }
        public string COPERATOR { get; set; }
        public string COPERBRANCH { get; set; }
        public string CREASONCODE { get; set; }
        public string CREMARKS { get; set; }
        public string CSCRIP { get; set; }
        /// <summary>
        /// The ORIGINAL_ fields are separate from CMACHINEIP, DMODDATE and CUSERNAME, so one record
        /// can hold two sets of machine, time and user values. ORIGINAL_MODDATE and
        /// ORIGINAL_MODTIME are two distinct DateTime members.
        /// </summary>
        public string ORIGINAL_MACHINEIP { get; set; }
        public DateTime ORIGINAL_MODDATE { get; set; }
        public DateTime ORIGINAL_MODTIME { get; set; }
        public string ORIGINAL_USERNAME { get; set; }
        public string ORIGINAL_UUID { get; set; }
    }
}
