/*
 * Holds one client row for a dated batch as plain properties. The row carries grouping codes, a
 * series of double balances and amounts, status and remark text, a file name, and a long list of
 * matching code and name pairs. No amount is derived from another, so nTotalbalance and the rest
 * must be filled by whoever builds the row. The stock row model carries the same code and name
 * pairs and also has nBatchNumber and cClientcode.
 */
using System;

namespace Model
{
    /// <summary>ModSebiFlushClient: the values the BLL sets and reads on it.</summary>
    public class ModSebiFlushClient
    {
        public DateTime dTransactiondate { get; set; }
        /// <summary>
        /// An int here but a short on the stock row model, so a batch number such as 40000 fits
        /// here but not there.
        /// </summary>
        public int nBatchNumber { get; set; }
        public string cClientcode { get; set; }
        public string cClientname { get; set; }
        public string cBranchcode { get; set; }
        public string cFamilycode { get; set; }
        public string cDealercode { get; set; }
        public string cIntroducercode { get; set; }
        public string cTermcode { get; set; }
        public string cSubfamily { get; set; }
        public string cRelationshipcode { get; set; }
        public double nFinancialbalance { get; set; }
        public double nCollateral { get; set; }
        public double nSecuritybalance { get; set; }
        /// <summary>
        /// Not computed from the balances above it, and nothing keeps it equal to their sum.
        /// </summary>
        public double nTotalbalance { get; set; }
        public double nDematmargin { get; set; }
        public double nOsbalance { get; set; }
        public double nStockpayin { get; set; }
        public double nTurnover { get; set; }
        public double nFundretention { get; set; }
        public double nFundsettle { get; set; }
        public double nSecuritiessettle { get; set; }
        public double nInterestamount { get; set; }
        public double nCurfinbalance { get; set; }
        /// <summary>
        /// cbouncestatus and cremarks are free strings with no limit on their values here.
        /// </summary>
        public string cbouncestatus { get; set; }
        public string cremarks { get; set; }
        public string cFileName { get; set; }
        /// <summary>
        /// From here the code and name properties come in pairs that are set independently, so a
        /// code may carry a null name.
        /// </summary>
        public string Careamanagercode { get; set; }
        public string Careamanagername { get; set; }
        public string Cbranchmanagercode { get; set; }
        public string Cbranchmanagername { get; set; }
        public string Cbranchname { get; set; }
        public string Cclusterheadcode { get; set; }
        public string Cclusterheadname { get; set; }
        public string Cdealername { get; set; }
        public string Cfamilyname { get; set; }
        public string Cintroducername { get; set; }
        public string Cnationalheadcode { get; set; }
        public string Cnationalheadname { get; set; }
        public string Cregionalheadcode { get; set; }
        public string Cregionalheadname { get; set; }
        public string Cregionalmanagercode { get; set; }
        public string Cregionalmanagername { get; set; }
        public string Crelationshipname { get; set; }
        public string Crocode { get; set; }
        public string Croname { get; set; }
        public string Csubfamilyname { get; set; }
        public string Cteamleadername { get; set; }
        public string Cteammanagercode { get; set; }
        public string Cteammanagername { get; set; }
        public string Czocode { get; set; }
        public string Czoname { get; set; }
        public string OwnerPassword { get; set; }
        /// <summary>
        /// A double that defaults to 0 and is separate from nCollateral and the other amounts.
        /// </summary>
        public double nPledgevalue { get; set; }
    }
}
