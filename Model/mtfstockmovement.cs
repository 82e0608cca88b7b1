/*
 * Holds one client row: many code and name string pairs, one transaction date and one integer
 * count. Every member is an independent auto-property with no logic. No name is ever looked up
 * from its code here; whoever builds the object must fill both.
 */
using System;

namespace Model
{
    /// <summary>mtfstockmovement: the values the BLL sets and reads on it.</summary>
    public class mtfstockmovement
    {
        public string cClientcode { get; set; }
        public string cClientname { get; set; }
        public string cBranchcode { get; set; }
        public string cFamilycode { get; set; }
        public string cSubgroupcode { get; set; }
        public string cTerminalcode { get; set; }
        public string cSubFamily { get; set; }
        public string cDealercode { get; set; }
        public string cTeamleadercode { get; set; }
        public string cIntroducercode { get; set; }
        public string cRelationshipcode { get; set; }
        public string cFamilyname { get; set; }
        public string cSubFamilyname { get; set; }
        public string cDealername { get; set; }
        public string cTeamleadername { get; set; }
        public string cIntroducername { get; set; }
        public string cRelationshipname { get; set; }
        public string cNationalheadcode { get; set; }
        public string cNationalheadname { get; set; }
        public string cRegionalheadcode { get; set; }
        public string cRegionalheadname { get; set; }
        public string cRegionalmanagercode { get; set; }
        public string cRegionalmanagername { get; set; }
        public string cAreamanagercode { get; set; }
        public string cAreamanagername { get; set; }
        public string cBranchmanagercode { get; set; }
        public string cBranchmanagername { get; set; }
        public string cClusterheadcode { get; set; }
        public string cClusterheadname { get; set; }
        public string cTeammanagercode { get; set; }
        public string cTeammanagername { get; set; }
        /// <summary>
        /// A DateTime, so an unset value reads DateTime.MinValue rather than null.
        /// </summary>
        public DateTime dTransactiondate { get; set; }
        /// <summary>
        /// An int count: 0 when unset, whole numbers only, capped at 2,147,483,647.
        /// </summary>
        public int nMTfstocks { get; set; }
    }
}
