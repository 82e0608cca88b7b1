/*
 * Holds one record as public auto-properties with no logic. The long m_ block stores every value,
 * including prices, charges, taxes and amounts, as a string. The upper-case block that follows
 * holds typed values: NSETTLEMENT, a NOLD/NNEW total-amount pair, order and scrip codes, and the
 * module, action, machine, time and user members. The two blocks are independent, so m_settno and
 * NSETTLEMENT can disagree.
 */
using System;

namespace Model
{
    public class AuditMFNotionalSC
    {
        /// <summary>
        /// All m_ members are strings, so totals must be parsed first. Summing m_SGST "9" and
        /// m_CGST "9" with + gives "99", not 18, and an unset member is null rather than zero.
        /// </summary>
        public string m_tranno { get; set; }
        public string m_amenddate { get; set; }
        public string m_quantity { get; set; }
        public string m_booktype { get; set; }
        public string m_acctopname { get; set; }
        public string m_price { get; set; }
        public string m_across { get; set; }
        public string m_exchrgamt { get; set; }
        public string m_serviceTax { get; set; }
        public string m_scstaxamt { get; set; }
        public string m_samtpui { get; set; }
        public string m_samtpai { get; set; }
        public string m_otax { get; set; }
        public string m_otax1 { get; set; }
        public string m_billamt { get; set; }
        public string m_amtpaisechg { get; set; }
        public string m_Securitiestc { get; set; }
        public string m_noneligamt { get; set; }
        public string m_totstampduty { get; set; }
        public string m_statuscode { get; set; }
        public string m_isin { get; set; }
        public string m_debitamt { get; set; }
        public string m_settno { get; set; }
        public string m_contractno { get; set; }
        public string m_cesscharge { get; set; }
        public string m_brokeramt { get; set; }
        public string m_salamt { get; set; }
        public string m_tersesamt { get; set; }
        public string m_excloseamt { get; set; }
        public string m_remiserclamt { get; set; }
        public string m_settleFlag { get; set; }
        public string m_compcode { get; set; }
        public string m_cancelreason { get; set; }
        public string m_remisier { get; set; }
        public string m_remiserpc { get; set; }
        public string m_createfile { get; set; }
        public string m_writeoff { get; set; }
        public string m_accountcode { get; set; }
        public string m_exchgamt2 { get; set; }
        public string m_transaction_charge { get; set; }
        /// <summary>
        /// m_SGST, m_CGST, m_sebicharge and the other charge strings are not added together
        /// anywhere in this class.
        /// </summary>
        public string m_SGST { get; set; }
        public string m_esop_stamp_duty { get; set; }
        public string m_CGST { get; set; }
        public string m_sebicharge { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPECODE { get; set; }
        /// <summary>
        /// From here the values are typed: NSETTLEMENT is a double and defaults to 0 when unset.
        /// </summary>
        public double NSETTLEMENT { get; set; }
        /// <summary>
        /// NOLDTOTALAMOUNT and NNEWTOTALAMOUNT are the only old/new pair; their difference is the
        /// changed total, such as 1500 old and 1450 new, giving −50.
        /// </summary>
        public double NOLDTOTALAMOUNT { get; set; }
        public double NNEWTOTALAMOUNT { get; set; }
        public string CORDERNUMBER { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CMODULE { get; set; }
        public string CINTERNALACTION { get; set; }
        public string CMACHINEIP { get; set; }
        public DateTime DMODDATE { get; set; }
        public string CUSERNAME { get; set; }
    }
}
