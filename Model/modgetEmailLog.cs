/*
 * Holds one mail-log row as flat public properties: identifiers, many code and name string pairs,
 * and three address fields, each with a masked companion. Every member is an independent
 * auto-property, so nothing keeps pairs in step. Setting a code never fills its name, and setting
 * an address never fills its masked twin.
 */
using System;
namespace Model
{
    public class modgetEmailLog
    {
        public string cBrcode { get; set; }
        /// <summary>
        /// Kept as text, unlike dTransactiondate below, which is a DateTime; no parsing or format
        /// check happens here, so any string a caller stores comes back unchanged.
        /// </summary>
        public string dMailerdate { get; set; }
        public string cClientcode { get; set; }
        public string cClientname { get; set; }
        public string cReportcode { get; set; }
        public string cReportname { get; set; }
        public string cSender { get; set; }
        public DateTime dTransactiondate { get; set; }
        public string cFilename { get; set; }
        public string cCategory { get; set; }
        public string cTermcode { get; set; }
        public string cFamily { get; set; }
        public string cSubcode { get; set; }
        public string cSubFamily { get; set; }
        public string cDealercode { get; set; }
        public string cTeamleader { get; set; }
        public string cIntroducercode { get; set; }
        public string cRelationshipcode { get; set; }
        public string cRegionname { get; set; }
        public string cZonalcode { get; set; }
        public string cZonalname { get; set; }
        public string cBranchname { get; set; }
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
        /// Each address has a Masked counterpart held in a separate string, so code that shows or
        /// sends one of them must pick the right property itself.
        /// </summary>
        public string CEMAIL { get; set; }
        public string MaskedCEMAIL { get; set; }
        public string CEMAILBCC { get; set; }
        public string MaskedCEMAILBCC { get; set; }
        public string CEMAILCC { get; set; }
        public string MaskedCEMAILCC { get; set; }
    }
}
