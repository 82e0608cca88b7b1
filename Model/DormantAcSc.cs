/*
 * Describes one client row for dormant account processing: contact and SMS fields, branch and
 * hierarchy codes with names, and e-mail addresses with copy lists. It also holds an active flag,
 * opening and last trade dates, a non-trade day count and a RowState string. Members are plain
 * auto-properties, so any relation between them, such as between the dates and NNONTRADEDAYS, is
 * left to callers.
 */
using System;

namespace Model
{
    public class DormantAcSc
    {
        public string CMOBILE { get; set; }
        /// <summary>
        /// CSENDSMS, CMESSAGE and CSMSMESSAGE are separate strings, so setting one leaves the
        /// others as they were.
        /// </summary>
        public string CSENDSMS { get; set; }
        public string CMESSAGE { get; set; }
        public string CLIENTCODE { get; set; }
        public string CLIENTNAME { get; set; }
        public string BANKBRANCH { get; set; }
        public string BRANCHNAME { get; set; }
        public string CFAMILYCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTERMCODE { get; set; }
        public string CROCODE { get; set; }
        public string CRONAME { get; set; }
        public string CZOCODE { get; set; }
        public string CZONAME { get; set; }
        public string CFAMILY { get; set; }
        public string CSUBFAMILYNAME { get; set; }
        public string CDEALERNAME { get; set; }
        public string CTEAMLEADERNAME { get; set; }
        public string CINTRODUCERNAME { get; set; }
        public string CRELATIONSHIPNAME { get; set; }
        public string Cnationalheadcode { get; set; }
        public string Cnationalheadname { get; set; }
        public string Cregionalheadcode { get; set; }
        public string Cregionalheadname { get; set; }
        public string Cregionalmanagercode { get; set; }
        public string Cregionalmanagername { get; set; }
        public string Careamanagercode { get; set; }
        public string Careamanagername { get; set; }
        public string Cbranchmanagercode { get; set; }
        public string Cbranchmanagername { get; set; }
        public string Cclusterheadcode { get; set; }
        public string Cclusterheadname { get; set; }
        public string Cteammanagercode { get; set; }
        public string Cteammanagername { get; set; }
        public string CEMAIL { get; set; }
        public string CEMAILBCC { get; set; }
        public string CEMAILCC { get; set; }
        public string CSMSMESSAGE { get; set; }
        public string CACTIVECLIENT { get; set; }
        /// <summary>
        /// The four dates are non-nullable. A client with no cash or derivative trade still reports
        /// DateTime.MinValue rather than null, so check for that value before using a date.
        /// </summary>
        public DateTime DOPENINGDATE { get; set; }
        public DateTime DLASTCASHTRADEDATE { get; set; }
        public DateTime DLASTDRVTRADEDATE { get; set; }
        public DateTime DGREATESTDATE { get; set; }
        /// <summary>
        /// NNONTRADEDAYS is an int that starts at 0 and is not derived from the dates in this type.
        /// </summary>
        public int NNONTRADEDAYS { get; set; }
        public string RowState { get; set; }
    }
}
