/*
 * Carries one collateral record as plain auto-properties: exchange and book type, values and
 * dates, client and scrip details, then a long run of hierarchy codes and names. Nothing is
 * validated or computed here, so NTOTCOLLVAL is never derived from NCollValue, NEstValue or
 * NHAIRCUT in this class, and whatever sets these members must keep them consistent.
 */
using System;

namespace Model
{
    public class GetCashCollateral
    {
        public string CExchCode { get; set; }
        public string CBookType { get; set; }
        public double NCollValue { get; set; }
        /// <summary>
        /// The three DateTime members cannot be null, so an unset date reads as DateTime.MinValue,
        /// and code that tests for a missing date must compare against that value.
        /// </summary>
        public DateTime DInstDate { get; set; }
        public DateTime DExpiryDate { get; set; }
        public DateTime DColRecDate { get; set; }
        public string CClientCode { get; set; }
        public string CClientName { get; set; }
        public string CInstrumentType { get; set; }
        public string CInstName { get; set; }
        public string CIssueBank { get; set; }
        public double NEstValue { get; set; }
        public string Ccollateral { get; set; }
        public double NHAIRCUT { get; set; }
        public double NTOTCOLLVAL { get; set; }
        public double NMKTRATE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        /// <summary>
        /// NQUANTITY is an int, so it holds whole numbers only, up to int.MaxValue (2,147,483,647).
        /// </summary>
        public int NQUANTITY { get; set; }
        /// <summary>
        /// CFamilyName here and Cfamilyname below differ only in letter case; C# treats them as two
        /// separate properties, so anything that matches member names without regard to case cannot
        /// tell them apart.
        /// </summary>
        public string CFamilyName { get; set; }
        public string CBranchCode { get; set; }
        public string CTermCode { get; set; }
        public string CDealerCode { get; set; }
        public string CTeamLeader { get; set; }
        public string CIntroducer { get; set; }
        public string CRelationship { get; set; }
        public string CSubFamily { get; set; }
        public string Cregioncode { get; set; }
        public string Czonalcode { get; set; }
        public string Cregionname { get; set; }
        public string Czonalname { get; set; }
        public string Cbranchname { get; set; }
        public string Cfamilyname { get; set; }
        public string Csubfamilyname { get; set; }
        public string Cteamleadername { get; set; }
        public string Cintroducername { get; set; }
        public string Crelationshipname { get; set; }
        public string Cdealername { get; set; }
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
    }
}
