/*
 * Describes one change to a client master record for an audit view. It holds the current client
 * code and name, the old code and name, and old and new values for family, dealer, team leader,
 * introducer, relationship, exchange, investor group, account type and branch, plus who changed it
 * and when.
 */
using System;

namespace Model
{
    public class AuditClientMasterSC
    {
        public string CCLIENTCODE { get; set; }
        public string COLDCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string COLDCLIENTNAME { get; set; }
        public string CNEWCLIENTNAME { get; set; }
        public string COLDFAMILY { get; set; }
        public string CNEWFAMILY { get; set; }
        public string COLDSUBFAMILY { get; set; }
        public string CNEWSUBFAMILY { get; set; }
        public string COLDDEALERCODE { get; set; }
        public string CNEWDEALERCODE { get; set; }
        public string COLDTEAMLEADER { get; set; }
        public string CNEWTEAMLEADER { get; set; }
        public string COLDINTRODUCERCODE { get; set; }
        public string CNEWINTRODUCERCODE { get; set; }
        public string COLDRELATIONSHIPCODE { get; set; }
        public string CNEWRELATIONSHIPCODE { get; set; }
        /// <summary>
        /// The stock exchange codes are doubles on both sides, so an unset pair reads as 0 and 0.
        /// </summary>
        public double NOLDSTOCKEXCHANGECODE { get; set; }
        public double NNEWSTOCKEXCHANGECODE { get; set; }
        public string COLDINVESTORGROUP { get; set; }
        public string CNEWINVESTORGROUP { get; set; }
        public string COLDCURDEALERCODE { get; set; }
        public string CNEWCURDEALERCODE { get; set; }
        public string COLDACCOUNTTYPE { get; set; }
        public string CNEWACCOUNTTYPE { get; set; }
        public string COLDBRANCHCODE { get; set; }
        public string CNEWBRANCHCODE { get; set; }
        public string CMODULE { get; set; }
        public string CINTERNALACTION { get; set; }
        public string CMACHINEIP { get; set; }
        /// <summary>
        /// Non-nullable, so an unset modification time reads as DateTime.MinValue.
        /// </summary>
        public DateTime DMODIFIEDDATE { get; set; }
        public string CMODIFIEDBY { get; set; }
    }
}
