/*
 * Holds one group record as auto-properties with no logic. It has family, sub-family, dealer, team
 * leader, introducer, relationship and investor code and name pairs, twenty numbered referred
 * codes with matching names, ten user-defined strings and a few flags. The nested DataPropertyName
 * class gives string constants only for CGroupcode and CGroupname.
 */
using System;

namespace Model
{
    /// <summary>getGroupMasterSC: the values DAL and BLL set and read on it.</summary>
    public class getGroupMasterSC
    {
        /// <summary>
        /// Each code member has a matching name member, but they are independent storage. A filler
        /// that changes a code must change its name too, or the two fall out of step.
        /// </summary>
        public string Familycode { get; set; }
        public string Familyname { get; set; }
        public string CSubFamilycode { get; set; }
        public string CSubFamilyname { get; set; }
        public string CDealercode { get; set; }
        public string CDealername { get; set; }
        public string CTeamleadercode { get; set; }
        public string CTeamleadername { get; set; }
        public string CIntroducercode { get; set; }
        public string CIntroducername { get; set; }
        public string CRelationshipcode { get; set; }
        public string CRelationshipname { get; set; }
        public string CInvestorcode { get; set; }
        public string CInvestorname { get; set; }
        public string CReferredBy { get; set; }
        /// <summary>
        /// NoofDirectors is an int and reads 0 until set.
        /// </summary>
        public int NoofDirectors { get; set; }
        /// <summary>
        /// PartnersUid and MaskedPartnersUid are separate strings. Nothing here derives the masked
        /// value from the other, so the caller must set both.
        /// </summary>
        public string PartnersUid { get; set; }
        public string Userdefine21 { get; set; }
        public string Userdefine22 { get; set; }
        public string Userdefine23 { get; set; }
        public string Userdefine24 { get; set; }
        public string Userdefine25 { get; set; }
        public string Userdefine26 { get; set; }
        public string Userdefine27 { get; set; }
        public string Userdefine28 { get; set; }
        public string Userdefine29 { get; set; }
        public string Userdefine30 { get; set; }
        /// <summary>
        /// Referredcode1 to Referredcode20 pair by number with Referredname1 to Referredname20.
        /// These are forty distinct properties, not arrays, so code that handles them must name
        /// each one or use reflection.
        /// </summary>
        public string Referredcode1 { get; set; }
        public string Referredcode2 { get; set; }
        public string Referredcode3 { get; set; }
        public string Referredcode4 { get; set; }
        public string Referredcode5 { get; set; }
        public string Referredcode6 { get; set; }
        public string Referredcode7 { get; set; }
        public string Referredcode8 { get; set; }
        public string Referredcode9 { get; set; }
        public string Referredcode10 { get; set; }
        public string Referredcode11 { get; set; }
        public string Referredcode12 { get; set; }
        public string Referredcode13 { get; set; }
        public string Referredcode14 { get; set; }
        public string Referredcode15 { get; set; }
        public string Referredcode16 { get; set; }
        public string Referredcode17 { get; set; }
        public string Referredcode18 { get; set; }
        public string Referredcode19 { get; set; }
        public string Referredcode20 { get; set; }
        public string Referredname1 { get; set; }
        public string Referredname2 { get; set; }
        public string Referredname3 { get; set; }
        public string Referredname4 { get; set; }
        public string Referredname5 { get; set; }
        public string Referredname6 { get; set; }
        public string Referredname7 { get; set; }
        public string Referredname8 { get; set; }
        public string Referredname9 { get; set; }
        public string Referredname10 { get; set; }
        public string Referredname11 { get; set; }
        public string Referredname12 { get; set; }
        public string Referredname13 { get; set; }
        public string Referredname14 { get; set; }
        public string Referredname15 { get; set; }
        public string Referredname16 { get; set; }
        public string Referredname17 { get; set; }
        public string Referredname18 { get; set; }
        public string Referredname19 { get; set; }
        public string Referredname20 { get; set; }
        public string CGroupcode { get; set; }
        public string CGroupname { get; set; }
        public string Cidproofcode { get; set; }
        public string Cidproofname { get; set; }
        public string CPoacategorycode { get; set; }
        public string CPoacategoryname { get; set; }
        /// <summary>
        /// CurDealercode and CurDealername share names with getCurDealerMasterSC, but they are
        /// members of this class, and values are not shared between the two types.
        /// </summary>
        public string CurDealercode { get; set; }
        public string CurDealername { get; set; }
        public string MaskedPartnersUid { get; set; }
        /// <summary>
        /// CRealFamilycode and CRealFamilyname are separate from Familycode and Familyname; nothing
        /// here keeps them in line.
        /// </summary>
        public string CRealFamilycode { get; set; }
        public string CRealFamilyname { get; set; }
        public bool nFreezeaccount { get; set; }
        public static class DataPropertyName
        {
            /// <summary>
            /// The constant values equal the property names, so nameof would give the same text.
            /// Renaming a property without changing its string here would break any lookup made
            /// through the constant.
            /// </summary>
            public const string CGroupcode = "CGroupcode";
            public const string CGroupname = "CGroupname";
        }
    }
}
