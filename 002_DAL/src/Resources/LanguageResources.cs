/*
 * Exposes, as static get-only properties, the named strings that data-access code reads under
 * Resources.LanguageResources. These include message texts and pieces whose names end in words
 * such as SELECT, FROM and Where. Every getter returns string.Empty, not null, on each read. The
 * class is internal, so only code in the same assembly reaches it.
 */
namespace DAL.Resources
{
    /// <summary>
    /// The resource strings the code reads as Resources.LanguageResources.Name. Their resource table is not
    /// part of the source, so this class holds no text: every string is empty.
    /// </summary>
    internal static class LanguageResources
    {
        /// <summary>
        /// Using one of these as a String.Format format string gives an empty result whatever
        /// arguments are passed, because an empty format has no placeholders. Concatenation keeps
        /// only the other operands.
        /// </summary>
        public static string ERPJobDoesntExist { get { return string.Empty; } }
        public static string ERPUserWithName { get { return string.Empty; } }
        public static string EmailTRIGGER_ViewAuditLogDesc { get { return string.Empty; } }
        /// <summary>
        /// clsClientInformation builds its 64-bit refusal text from a literal, so what it reports
        /// does not depend on this property.
        /// </summary>
        public static string ErrMsg_64BitServerProcess { get { return string.Empty; } }
        public static string GetDataServiceTaxInvoiceEntry_Validation2 { get { return string.Empty; } }
        /// <summary>
        /// The GroupMenuRoleUser properties hold no statement text. Concatenating any of them, in
        /// any order, yields string.Empty, so while these getters stay as they are, the order in
        /// which pieces are joined cannot change the result.
        /// </summary>
        public static string GroupMenuRoleUser_AuditLogOnQuiry_Where { get { return string.Empty; } }
        public static string GroupMenuRoleUser_AuditProfileQuiry_Columns { get { return string.Empty; } }
        public static string GroupMenuRoleUser_AuditProfileQuiry_FROM { get { return string.Empty; } }
        public static string GroupMenuRoleUser_AuditProfileQuiry_ORDER { get { return string.Empty; } }
        public static string GroupMenuRoleUser_AuditProfileQuiry_SELECT_vt { get { return string.Empty; } }
        public static string GroupMenuRoleUser_ProfileQuiry_Select { get { return string.Empty; } }
        public static string GroupMenuRoleUser_ProfileQuiry_from { get { return string.Empty; } }
        public static string GroupMenuRoleUser_SelectUserTime { get { return string.Empty; } }
        /// <summary>
        /// Each Line-numbered name is an independent getter. The digits are part of the name only,
        /// and no getter reads another, so adding or removing one changes no other value.
        /// </summary>
        public static string GroupMenuRoleUser_UserLogOnQuiry_EndDate1 { get { return string.Empty; } }
        public static string GroupMenuRoleUser_UserLogOnQuiry_EndDate2 { get { return string.Empty; } }
        public static string GroupMenuRoleUser_UserLogOnQuiry_LEFT { get { return string.Empty; } }
        public static string GroupMenuRoleUser_UserLogOnQuiry_Line08 { get { return string.Empty; } }
        public static string GroupMenuRoleUser_UserLogOnQuiry_Line09 { get { return string.Empty; } }
        public static string GroupMenuRoleUser_UserLogOnQuiry_Line13 { get { return string.Empty; } }
        public static string GroupMenuRoleUser_UserLogOnQuiry_Line14 { get { return string.Empty; } }
        public static string GroupMenuRoleUser_UserLogOnQuiry_Line15 { get { return string.Empty; } }
        public static string GroupMenuRoleUser_UserLogOnQuiry_Line16 { get { return string.Empty; } }
        public static string GroupMenuRoleUser_UserLogOnQuiry_Line17 { get { return string.Empty; } }
        public static string GroupMenuRoleUser_UserLogOnQuiry_Line18 { get { return string.Empty; } }
        public static string GroupMenuRoleUser_UserLogOnQuiry_Line19 { get { return string.Empty; } }
        public static string GroupMenuRoleUser_UserLogOnQuiry_Line20 { get { return string.Empty; } }
        public static string GroupMenuRoleUser_UserLogOnQuiry_Line21 { get { return string.Empty; } }
        public static string GroupMenuRoleUser_UserLogOnQuiry_Line22 { get { return string.Empty; } }
        public static string GroupMenuRoleUser_UserLogOnQuiry_Line23 { get { return string.Empty; } }
        public static string GroupMenuRoleUser_UserLogOnQuiry_Line24 { get { return string.Empty; } }
        public static string GroupMenuRoleUser_UserLogOnQuiry_Line25 { get { return string.Empty; } }
        public static string GroupMenuRoleUser_UserLogOnQuiry_Line27 { get { return string.Empty; } }
        public static string GroupMenuRoleUser_UserLogOnQuiry_Line28 { get { return string.Empty; } }
        public static string GroupMenuRoleUser_UserLogOnQuiry_Line29 { get { return string.Empty; } }
        public static string GroupMenuRoleUser_UserLogOnQuiry_Line30 { get { return string.Empty; } }
        public static string GroupMenuRoleUser_UserLogOnQuiry_Line31 { get { return string.Empty; } }
        public static string GroupMenuRoleUser_UserLogOnQuiry_Line32 { get { return string.Empty; } }
        public static string GroupMenuRoleUser_UserLogOnQuiry_Line33 { get { return string.Empty; } }
        public static string GroupMenuRoleUser_UserLogOnQuiry_Line43 { get { return string.Empty; } }
        /// <summary>
        /// ROUND, SELECT, Where1 and Where2 follow the same rule: each read returns the one shared
        /// string.Empty instance, never null.
        /// </summary>
        public static string GroupMenuRoleUser_UserLogOnQuiry_ROUND { get { return string.Empty; } }
        public static string GroupMenuRoleUser_UserLogOnQuiry_SELECT { get { return string.Empty; } }
        public static string GroupMenuRoleUser_UserLogOnQuiry_Where1 { get { return string.Empty; } }
        public static string GroupMenuRoleUser_UserLogOnQuiry_Where2 { get { return string.Empty; } }
        public static string GroupMenuRoleUser_UserLogOnQuiry_didTime { get { return string.Empty; } }
        public static string GroupMenuRoleUser_UserLogOnQuiry_lineCount { get { return string.Empty; } }
        public static string GroupMenuRoleUser_UserLogOnQuiry_notApprove { get { return string.Empty; } }
        public static string GroupMenuRoleUser_UserLogOnQuiry_totaltime { get { return string.Empty; } }
        /// <summary>
        /// The UserLogOn_ properties differ from the UserLogOnQuiry_ ones only by name; their
        /// values are identical.
        /// </summary>
        public static string GroupMenuRoleUser_UserLogOn_GroupOrder { get { return string.Empty; } }
        public static string GroupMenuRoleUser_UserLogOn_ON { get { return string.Empty; } }
        public static string GroupMenuRoleUser_UserLogOn_SELECT_I { get { return string.Empty; } }
        public static string GroupMenuRoleUser_UserLogOn_did { get { return string.Empty; } }
        public static string GroupMenuRoleUser_UserLogOn_group { get { return string.Empty; } }
        public static string GroupMenuRoleUser_UserLogOn_shr { get { return string.Empty; } }
        public static string GroupMenuRoleUser_UserLogOn_union { get { return string.Empty; } }
        /// <summary>
        /// GroupMenuRoloUser_EndDate and GroupMenuRoloUser_date are spelled as they stand. Property
        /// access is bound at compile time, so a caller using a differently spelled name will not
        /// build.
        /// </summary>
        public static string GroupMenuRoloUser_EndDate { get { return string.Empty; } }
        public static string GroupMenuRoloUser_date { get { return string.Empty; } }
        /// <summary>
        /// IndicatesThisRecordAlreadyExists, like ValidCodeAlreadExists and
        /// Ord_Can_Delete_CodeDuplicate, returns empty text, so any caller that shows one of them
        /// to a user shows nothing.
        /// </summary>
        public static string IndicatesThisRecordAlreadyExists { get { return string.Empty; } }
        public static string OpenConnection { get { return string.Empty; } }
        public static string Operation { get { return string.Empty; } }
        /// <summary>
        /// OperationSuccessfulMsg is empty too. clsClientInformation writes its own "Records
        /// Fetched: " and "No Record Found" literals into gcErrormessage, not this value.
        /// </summary>
        public static string OperationSuccessfulMsg { get { return string.Empty; } }
        public static string Ord_Can_Delete_CodeDuplicate { get { return string.Empty; } }
        public static string RecordCounts { get { return string.Empty; } }
        public static string SystemSource_Logon { get { return string.Empty; } }
        /// <summary>
        /// UserLogOnQuiry_SELECT_S, UserLogOn_shr and UserLogOn_unionAll lack the GroupMenuRoleUser
        /// prefix but return the same empty string.
        /// </summary>
        public static string UserLogOnQuiry_SELECT_S { get { return string.Empty; } }
        public static string UserLogOn_shr { get { return string.Empty; } }
        public static string UserLogOn_unionAll { get { return string.Empty; } }
        public static string ValidCode { get { return string.Empty; } }
        public static string ValidCodeAlreadExists { get { return string.Empty; } }
        /// <summary>
        /// The two dalGroupMenuRoleUser names start with a lowercase letter. C# names are
        /// case-sensitive, so callers must match that casing exactly.
        /// </summary>
        public static string dalGroupMenuRoleUserDBA_Quiry_SELECT { get { return string.Empty; } }
        public static string dalGroupMenuRoleUserProfileQuiry_SELECT { get { return string.Empty; } }
        /// <summary>
        /// mdlCommonViewAudit, like every member here, is a get-only property with no backing
        /// field, so its value can change only by editing its getter.
        /// </summary>
        public static string mdlCommonViewAudit { get { return string.Empty; } }
    }
}
