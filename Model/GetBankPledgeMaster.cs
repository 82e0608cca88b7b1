/*
 * Holds a bank pledge master entry: pledgee code and name, funding amount, agreement number,
 * closure date, depository ids and int preference, exchange and record numbers.
 */
using System;

namespace Model
{
    public class GetBankPledgeMaster
    {
        public string CPLEDGEECODE { get; set; }
        public string CPLDEGEENAME { get; set; }
        public double NFUNDINGALLOWED { get; set; }
        public string CAGREENMENTNUMBER { get; set; }
        /// <summary>
        /// DCLOSUREDATE is not nullable, so an unset value reads DateTime.MinValue.
        /// </summary>
        public DateTime DCLOSUREDATE { get; set; }
        public string CPLEDGEDPCODE { get; set; }
        public string CPLEDGEDPID { get; set; }
        public string CDEPOSITORYNAME { get; set; }
        public int NPREFERENCE { get; set; }
        public int NEXCHANGE { get; set; }
        public int NRECORDNO { get; set; }
    }
}
