/*
 * Supplies the group master column keys as compile-time string constants, so code that reads those
 * columns names a member instead of repeating the column text. Because they are const, each value
 * is copied into every caller at build time: a changed value takes effect only after the
 * assemblies that use it are rebuilt, while renaming a member alone leaves the column key
 * unchanged.
 */
namespace BLL
{
    /// <summary>
    /// Column keys of the group master rows (bllClientInformation.GroupMasterMapper), a table that comes from the
    /// database: each holds its own member name (the build's rule for names whose values no file
    /// shows).
    /// </summary>
    public static class getGroupMasterKeys
    {
        /// <summary>
        /// Most stems here have a code key and a name key with the same stem; dealer has two such
        /// pairs, the C pair and the Cur pair, and these are distinct keys.
        /// </summary>
        public const string CDealercode = "CDealercode";
        public const string CDealername = "CDealername";
        public const string CIntroducercode = "CIntroducercode";
        public const string CIntroducername = "CIntroducername";
        public const string CInvestorcode = "CInvestorcode";
        public const string CInvestorname = "CInvestorname";
        public const string CPoacategorycode = "CPoacategorycode";
        public const string CPoacategoryname = "CPoacategoryname";
        public const string CRealFamilycode = "CRealFamilycode";
        public const string CRealFamilyname = "CRealFamilyname";
        public const string CRelationshipcode = "CRelationshipcode";
        public const string CRelationshipname = "CRelationshipname";
        public const string CSubFamilycode = "CSubFamilycode";
        public const string CSubFamilyname = "CSubFamilyname";
        public const string CTeamleadercode = "CTeamleadercode";
        public const string CTeamleadername = "CTeamleadername";
        public const string Cidproofcode = "Cidproofcode";
        public const string Cidproofname = "Cidproofname";
        public const string CurDealercode = "CurDealercode";
        public const string CurDealername = "CurDealername";
        /// <summary>
        /// Familycode stands alone with no Familyname key, and it is separate from the CRealFamily
        /// and CSubFamily pairs.
        /// </summary>
        public const string Familycode = "Familycode";
        /// <summary>
        /// NoofDirectors and PartnersUid, like nFreezeaccount at the end, are single keys with no
        /// code and name partner.
        /// </summary>
        public const string NoofDirectors = "NoofDirectors";
        public const string PartnersUid = "PartnersUid";
        /// <summary>
        /// The referred codes run from 1 to 20 and are listed in string order, so 10 to 19 sit
        /// between 1 and 2 and 20 between 2 and 3; the order has no effect, since each constant is
        /// used by name.
        /// </summary>
        public const string Referredcode1 = "Referredcode1";
        public const string Referredcode10 = "Referredcode10";
        public const string Referredcode11 = "Referredcode11";
        public const string Referredcode12 = "Referredcode12";
        public const string Referredcode13 = "Referredcode13";
        public const string Referredcode14 = "Referredcode14";
        public const string Referredcode15 = "Referredcode15";
        public const string Referredcode16 = "Referredcode16";
        public const string Referredcode17 = "Referredcode17";
        public const string Referredcode18 = "Referredcode18";
        public const string Referredcode19 = "Referredcode19";
        public const string Referredcode2 = "Referredcode2";
        public const string Referredcode20 = "Referredcode20";
        public const string Referredcode3 = "Referredcode3";
        public const string Referredcode4 = "Referredcode4";
        public const string Referredcode5 = "Referredcode5";
        public const string Referredcode6 = "Referredcode6";
        public const string Referredcode7 = "Referredcode7";
        public const string Referredcode8 = "Referredcode8";
        public const string Referredcode9 = "Referredcode9";
        /// <summary>
        /// The referred names mirror the codes one for one, so Referredname7 pairs with
        /// Referredcode7, giving twenty pairs in all.
        /// </summary>
        public const string Referredname1 = "Referredname1";
        public const string Referredname10 = "Referredname10";
        public const string Referredname11 = "Referredname11";
        public const string Referredname12 = "Referredname12";
        public const string Referredname13 = "Referredname13";
        public const string Referredname14 = "Referredname14";
        public const string Referredname15 = "Referredname15";
        public const string Referredname16 = "Referredname16";
        public const string Referredname17 = "Referredname17";
        public const string Referredname18 = "Referredname18";
        public const string Referredname19 = "Referredname19";
        public const string Referredname2 = "Referredname2";
        public const string Referredname20 = "Referredname20";
        public const string Referredname3 = "Referredname3";
        public const string Referredname4 = "Referredname4";
        public const string Referredname5 = "Referredname5";
        public const string Referredname6 = "Referredname6";
        public const string Referredname7 = "Referredname7";
        public const string Referredname8 = "Referredname8";
        public const string Referredname9 = "Referredname9";
        /// <summary>
        /// The lowercase n prefix is part of the key text and must be kept as written.
        /// </summary>
        public const string nFreezeaccount = "nFreezeaccount";
    }
}
