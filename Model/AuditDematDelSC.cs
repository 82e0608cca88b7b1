/*
 * Holds one flat record of demat-related values as public auto-properties with no logic, so any
 * combination of set and unset members is accepted. It carries two blocks: m_-prefixed and other
 * mixed-case string members, then upper-case members typed as string, double or DateTime. The two
 * blocks are independent, so m_Exchange and CEXCHCODE, or m_Quantity and NRECEIVEDQUANTITY, can
 * hold unrelated values. The last members record module, action, time, user and machine for the
 * record.
 */
using System;

namespace Model
{
    public class AuditDematDelSC
    {
        /// <summary>
        /// Every member in this block is a string, including m_Quantity, m_Price and the date and
        /// time fields, so callers must parse before comparing or adding. As strings, "9" sorts
        /// after "10".
        /// </summary>
        public string ds_Branch { get; set; }
        public string m_Tsdate { get; set; }
        public string m_CreateFile { get; set; }
        public string m_AccountCode { get; set; }
        public string m_Name { get; set; }
        public string Remisier { get; set; }
        public string Telem { get; set; }
        public string m_AmendedUser { get; set; }
        public string m_VerifyUser { get; set; }
        public string m_DelUser { get; set; }
        public string m_Amenddate { get; set; }
        public string m_VeriDateTime { get; set; }
        public string m_DelDateTime { get; set; }
        public string m_Ordertime { get; set; }
        public string m_Tsno { get; set; }
        public string m_SubBrokerCode { get; set; }
        public string m_SecCode { get; set; }
        public string m_Exchange { get; set; }
        public string m_BookType { get; set; }
        public string m_Settno { get; set; }
        public string m_Quantity { get; set; }
        public string m_Price { get; set; }
        public string m_Contractno { get; set; }
        public string m_Filename { get; set; }
        public string m_ScfTransNo { get; set; }
        public string m_UCC { get; set; }
        /// <summary>
        /// From here values are typed. Unset strings are null, unset doubles are 0, and unset
        /// DateTimes are DateTime.MinValue.
        /// </summary>
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPE { get; set; }
        public double NVALLAN { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public DateTime DDIODATE { get; set; }
        public double NRECEIVEDQUANTITY { get; set; }
        public double NGIVENQUANTITY { get; set; }
        /// <summary>
        /// NCHEQUENUMBER is a double, so any leading zeros are lost: a value "000123" parsed into
        /// it reads back as 123. Integers stay exact only up to 9,007,199,254,740,992.
        /// </summary>
        public double NCHEQUENUMBER { get; set; }
        public string CISINCODE { get; set; }
        public string CDIRECTCLIENTCODE { get; set; }
        public string CDIRECTNAME { get; set; }
        public string CCLIENTDPCODE { get; set; }
        public string CCLIENTDPID { get; set; }
        public string CDPNAME { get; set; }
        public double NTRANSACTION { get; set; }
        public double NSUBTRANS { get; set; }
        public string CDEMATSTATUS { get; set; }
        public string CDESCRIPTION { get; set; }
        public double NDEMATTRANSACTION { get; set; }
        public string CTRANSFERFLAG { get; set; }
        public DateTime DTRANSFERDATE { get; set; }
        public string CRECDEPOSITORY { get; set; }
        public string CGIVDEPOSITORY { get; set; }
        public string CALLOCATIONCODE { get; set; }
        public string CTRANSFEREXCHANGECODE { get; set; }
        public string CTRANSFERBOOKTYPECODE { get; set; }
        public double NTRANSFERSETTLEMENT { get; set; }
        /// <summary>
        /// These have no NOLD counterparts. NTRANSACTION and NSUBTRANS above are held separately,
        /// and nothing keeps either pair in step.
        /// </summary>
        public double NNEWTRANSACTION { get; set; }
        public double NNEWSUBTRANS { get; set; }
        public string CPOOLTOPOOL { get; set; }
        public double NORIGINATEDFROM { get; set; }
        public string CLOCKRECORD { get; set; }
        public string CPRINCIPAL { get; set; }
        public string CPREVIOUSYEAR { get; set; }
        public double NPRODUCTCODE { get; set; }
        public double NSENDAUTOSMS { get; set; }
        public string BRCODE { get; set; }
        public double NAUTORELEASE { get; set; }
        public string CPREFIX { get; set; }
        /// <summary>
        /// N7INCLUDE, NEARLYPAYIN, NAUTORELEASE and NSENDAUTOSMS are doubles, so a reader testing
        /// them as flags compares against 0 and gets 0 when they were never set.
        /// </summary>
        public double N7INCLUDE { get; set; }
        public double NEARLYPAYIN { get; set; }
        public string CMODULE { get; set; }
        public string CINTERNALACTION { get; set; }
        public DateTime DMODDATE { get; set; }
        public string CUSERNAME { get; set; }
        public string CMACHINEIP { get; set; }
    }
}
