/*
 * These methods build SQL statements as plain strings from resource-file fragments and return them
 * to the caller; none of them runs the query itself. The three audit builders first record an
 * option-history entry through dalLDClassLibrary for CurrUserObj. They assign the shared
 * OptionFormName, OptionMethodName and OptionId members before that call. When ChkDate equals
 * Resources.Resource.ChkTrue, the date range is formatted with YMDDateFormt and spliced directly
 * into the SQL text between fragments. Each result is only valid SQL if the fragments are appended
 * in exactly the order shown.
 */
using System;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common; 

namespace DAL
{
    public partial class dalGroupMenuRoleUser
    {
        #region GroupUserMenuRole


        /// <summary>
        /// Returns a single resource fragment unchanged. Unlike the audit builders below, it writes
        /// no option-history entry.
        /// </summary>
        public string DBAuserQuiry()
        {
            string strSqlstmt = string.Empty;
            strSqlstmt = Resources.LanguageResources.dalGroupMenuRoleUserDBA_Quiry_SELECT;
            return strSqlstmt;
        }
        /// <summary>
        /// Appending to an empty string gives just the profile fragment, so this returns that
        /// resource text as is, with no history entry.
        /// </summary>
        public string getDBAProfile()
        {
            string strSqlstmt = string.Empty;
            strSqlstmt += Resources.LanguageResources.dalGroupMenuRoleUserProfileQuiry_SELECT;
            return strSqlstmt;
        }
        
        /// <summary>
        /// Every call writes a history entry with the fixed id 2158, even if the returned query is
        /// never executed. It then joins the select and from fragments.
        /// </summary>
        public string ProfileQuiry()
        {
            #region
            OptionFormName = Resources.LanguageResources.mdlCommonViewAudit;
            OptionMethodName = Resources.LanguageResources.EmailTRIGGER_ViewAuditLogDesc;
            OptionId = 2158;

            // OptionHistory reads the three member values set just above, so they must be assigned
            // before this call. The remaining arguments are the same constants in all three
            // builders.
            new dalLDClassLibrary(CurrUserObj).OptionHistory(OptionFormName, OptionMethodName, OptionId, Resources.LanguageResources.SystemSource_Logon, "", "", 0, true);
           
            string strSqlstmt = string.Empty;
            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_ProfileQuiry_Select;
            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_ProfileQuiry_from;
            #endregion
            return strSqlstmt;
        }
        /// <summary>
        /// ChkDate is compared by string equality with ChkTrue. Any other value, including null,
        /// leaves the date filter out, and the query then covers all rows its fragments select.
        /// </summary>
        public string AuditProfileQuiry(string ChkDate, DateTime DtFrom, DateTime DtTo)
        {
            #region
            OptionFormName = Resources.LanguageResources.mdlCommonViewAudit;
            // The dates are written into the history description even when ChkDate disables the
            // filter, so the log can show a range the query did not use.
            OptionMethodName = "Date From: '" + DtFrom.ToString(Resources.Resource.YMDDateFormt) + "' Date To: '" + DtTo.ToString(Resources.Resource.YMDDateFormt) + "'";
            OptionId = 2161;

            new dalLDClassLibrary(CurrUserObj).OptionHistory(OptionFormName, OptionMethodName, OptionId, Resources.LanguageResources.SystemSource_Logon, "", "", 0, true);
           
            string strSqlstmt = string.Empty;
            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_AuditProfileQuiry_SELECT_vt;
            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_SelectUserTime;
            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_AuditProfileQuiry_Columns;
            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_AuditProfileQuiry_FROM;

            // With ChkTrue, the text gains the where fragment, then DtFrom formatted, then the
            // date fragment, then the end-date fragment, then DtTo formatted, then the date
            // fragment again. The dates are inserted as text, not as parameters.
            if (ChkDate == Resources.Resource.ChkTrue)
            {
                strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_AuditLogOnQuiry_Where + DtFrom.ToString(Resources.Resource.YMDDateFormt) + Resources.LanguageResources.GroupMenuRoloUser_date;
                strSqlstmt += Resources.LanguageResources.GroupMenuRoloUser_EndDate + DtTo.ToString(Resources.Resource.YMDDateFormt) + Resources.LanguageResources.GroupMenuRoloUser_date;
            }

            // The ORDER fragment must come after the optional filter, so any new condition has to
            // be appended before this line.
            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_AuditProfileQuiry_ORDER;
            #endregion
            return strSqlstmt;
        }

        /// <summary>
        /// Builds a statement of two blocks with their own date filters and logs history id 2164.
        /// DtFrom and DtTo feed both the log text and, when enabled, both filters.
        /// </summary>
        public string UserLogOnQuiry(string ChkDate, DateTime DtFrom, DateTime DtTo)
        {
            #region
            OptionFormName = Resources.LanguageResources.mdlCommonViewAudit;
            OptionMethodName = "Date From: '" + DtFrom.ToString(Resources.Resource.YMDDateFormt) + "' Date To: '" + DtTo.ToString(Resources.Resource.YMDDateFormt) + "'";
            OptionId = 2164;

            new dalLDClassLibrary(CurrUserObj).OptionHistory(OptionFormName, OptionMethodName, OptionId, Resources.LanguageResources.SystemSource_Logon, "", "", 0, true);
           
            string strSqlstmt = string.Empty;
            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_UserLogOn_SELECT_I;
            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_UserLogOnQuiry_SELECT;
            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_UserLogOn_did;
            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_UserLogOnQuiry_ROUND;
            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_UserLogOnQuiry_totaltime;
            // Fragments up to this point form the first block, and its optional filter is appended
            // after the Line09 fragment.
            strSqlstmt += Resources.LanguageResources.UserLogOn_unionAll;
            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_UserLogOn_shr;
            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_UserLogOnQuiry_Line08;
            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_UserLogOnQuiry_Line09;

            // The same ChkTrue test is applied once for each block, using the Where1/EndDate1
            // fragments here and Where2/EndDate2 below, so both blocks always filter on the same
            // range.
            if (ChkDate == Resources.Resource.ChkTrue)
            {
                strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_UserLogOnQuiry_Where1 + DtFrom.ToString(Resources.Resource.YMDDateFormt) + Resources.LanguageResources.GroupMenuRoloUser_date;
                strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_UserLogOnQuiry_EndDate1 + DtTo.ToString(Resources.Resource.YMDDateFormt) + Resources.LanguageResources.GroupMenuRoloUser_date;
            }

            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_UserLogOn_union;
            strSqlstmt += Resources.LanguageResources.UserLogOnQuiry_SELECT_S;
            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_UserLogOnQuiry_didTime;
            // The Line13 to Line15 fragments are appended again further down. A change to those
            // resources affects both places.
            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_UserLogOnQuiry_Line13;
            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_UserLogOnQuiry_Line14;
            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_UserLogOnQuiry_Line15;
            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_UserLogOnQuiry_Line16;
            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_UserLogOnQuiry_Line17;
            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_UserLogOnQuiry_Line18;
            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_UserLogOnQuiry_Line19;
            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_UserLogOnQuiry_Line20;
            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_UserLogOnQuiry_Line21;
            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_UserLogOnQuiry_Line22;
            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_UserLogOnQuiry_Line23;
            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_UserLogOnQuiry_Line24;
            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_UserLogOnQuiry_Line25;
            // The totaltime fragment also appears in the first block, so editing it alters both
            // blocks.
            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_UserLogOnQuiry_totaltime;
            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_UserLogOnQuiry_Line27;
            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_UserLogOnQuiry_Line28;
            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_UserLogOnQuiry_Line29;
            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_UserLogOnQuiry_Line30;
            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_UserLogOnQuiry_Line31;
            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_UserLogOnQuiry_Line32;
            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_UserLogOnQuiry_Line33;

            if (ChkDate == Resources.Resource.ChkTrue)
            {
                strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_UserLogOnQuiry_Where2 + DtFrom.ToString(Resources.Resource.YMDDateFormt) + Resources.LanguageResources.GroupMenuRoloUser_date;
                strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_UserLogOnQuiry_EndDate2 + DtTo.ToString(Resources.Resource.YMDDateFormt) + Resources.LanguageResources.GroupMenuRoloUser_date;
            }

            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_UserLogOnQuiry_LEFT;
            strSqlstmt += Resources.LanguageResources.UserLogOn_shr;
            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_UserLogOnQuiry_Line13;
            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_UserLogOnQuiry_Line14;
            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_UserLogOnQuiry_Line15;
            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_UserLogOnQuiry_lineCount;
            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_UserLogOnQuiry_notApprove;
            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_UserLogOn_ON;
            // This is the only SQL written inline. It matches S and G rows on DID and SHR and
            // keeps only G rows with APPROVED_STATUS 'R'. It depends on the S and G aliases and
            // column names defined in the surrounding resource fragments.
            strSqlstmt += "S.DID = G.DID AND S.SHR = G.SHR AND G.APPROVED_STATUS = 'R' ";
            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_UserLogOnQuiry_Line43;
            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_UserLogOn_group;
            // The group order fragment closes the statement, so anything added after the grouping
            // fragment must still come before it.
            strSqlstmt += Resources.LanguageResources.GroupMenuRoleUser_UserLogOn_GroupOrder;
            #endregion
            return strSqlstmt;
        }
        #endregion

    }

}
