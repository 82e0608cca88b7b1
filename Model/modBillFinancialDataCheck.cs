/*
 * Carries one row of debit, credit, ledger and difference doubles with client codes, all as public
 * auto-properties with no logic.
 */
using System;

namespace Model
{
    public class modBillFinancialDataCheck
    {
        public string CExchCode { get; set; }
        public string CBooktype { get; set; }
        public string CBooktypeCode { get; set; }
        public int NSettlement { get; set; }
        /// <summary>
        /// DTranDate is a DateTime that reads DateTime.MinValue until assigned.
        /// </summary>
        public DateTime DTranDate { get; set; }
        public double NDebitValue { get; set; }
        public double NCreditValue { get; set; }
        public double NExDebitValue { get; set; }
        public double NExCreditValue { get; set; }
        public double NLedgerDr { get; set; }
        public double NLedgerCr { get; set; }
        /// <summary>
        /// NDifference is stored as given: the class does not compute it from the debit, credit or
        /// ledger values, so it stays 0 unless set.
        /// </summary>
        public double NDifference { get; set; }
        public string CClientCode { get; set; }
        public string CClientName { get; set; }
        public string CFamilyName { get; set; }
        public string CBranchCode { get; set; }
        public string CTermCode { get; set; }
        public string CDealerCode { get; set; }
        public string CTeamLeader { get; set; }
        public string CIntroducerCode { get; set; }
        public string CRelationshipCode { get; set; }
        public string CSubFamily { get; set; }
    }
}
