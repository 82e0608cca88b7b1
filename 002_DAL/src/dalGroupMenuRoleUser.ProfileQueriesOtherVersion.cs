/*
 * Builds Oracle SQL text over the DBA_USERS, DBA_AUDIT_TRAIL and DBA_AUDIT_SESSION views and
 * returns it for the caller to run. The three report methods first set the shared OptionFormName,
 * OptionMethodName and OptionId fields and pass them with CurrUserObj to
 * dalLDClassLibrary.OptionHistory, so a history entry is written before the text is built.
 */
#region

using System;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using Model;
using Oracle.ManagedDataAccess.Client;

#endregion

namespace DAL
{
    public partial class dalGroupMenuRoleUser : DalDispose
    {
        #region GroupMenuRoleUser
        /// <summary>
        /// Matches the account name case-insensitively by upper-casing both sides.
        /// </summary>
        public string DBAuserQuiry()
        {
            var Qstr = string.Empty;
            Qstr = @"SELECT * FROM DBA_USERS WHERE uppER(username)=uppeR('fosysuser') ";
            return Qstr;
        }

        /// <summary>
        /// Compares the name exactly and keeps only OPEN accounts, so a locked or expired account
        /// yields no profile row.
        /// </summary>
        public string getDBAProfile()
        {
            var Qstr = string.Empty;
            Qstr = @"select profile from dba_users where username = 'FOSYSUSER' and account_status = 'OPEN'";
            return Qstr;
        }

        #endregion

        #region Security Profile
        public string ProfileQuiry()
        {
            OptionFormName = "P";
            OptionMethodName = @"DailySecprofileRpt";
            OptionId = 2158;
            var OL = new dalLDClassLibrary(CurrUserObj);
            // Logs the request before the query is built; if this call throws, no SQL is returned.
            OL.OptionHistory(OptionFormName, OptionMethodName, OptionId, "", "", "", 0, true, 1);
            var Qstr = string.Empty;
            Qstr = @"SELECT  PROFILE, USERNAME, ACCOUNT_STATUS, COMMENTS, LOCK_DATE, EXPIRY_DATE, CREATED FROM DBA_USERS";
            Qstr = Qstr + @" WHERE USERNAME NOT IN ('SYS','SYSTEM') ORDER BY PROFILE";
            return Qstr;
        }

        public string AuditProfileQuiry(string ChkDate, DateTime DtFrom, DateTime DtTo)
        {
            OptionFormName = "P";
            // The logged name carries the requested range even when ChkDate leaves the query
            // unfiltered.
            OptionMethodName = @"AuditProfileRpt(" + DtFrom.ToString("dd-MMM-yyyy") + "-" + DtTo.ToString("dd-MMM-yyyy") + ")";
            OptionId = 2161;
            var OL = new dalLDClassLibrary(CurrUserObj);
            OL.OptionHistory(OptionFormName, OptionMethodName, OptionId, "", "", "", 0, true, 1);
            var Qstr = string.Empty;
            Qstr = @"SELECT   A.ACTION_NAME, A.ACTION, A.USERHOST, A.USERNAME,  A.COMMENT$TEXT, A.TIMESTAMP FROM DBA_AUDIT_TRAIL A";
            Qstr = Qstr + @" WHERE A.ACTION_NAME IN ('CREATE PROFILE','ALTER PROFILE','DROP PROFILE')";
            // Only the exact value "Y" adds the date filter; any other value, null included,
            // returns profile events over all time.
            if (ChkDate == "Y")
            {
                Qstr = Qstr + @" AND Trunc(TIMESTAMP)>='" + DtFrom.ToString("dd-MMM-yyyy") + "'";
                // The upper bound is exclusive on the truncated day: a range from day D to day D+2
                // returns events from D and D+1 only.
                Qstr = Qstr + @" AND Trunc(TIMESTAMP)<'" + DtTo.ToString("dd-MMM-yyyy") + "'";
            }
            Qstr = Qstr + @" ORDER BY TIMESTAMP";
            return Qstr;
        }
        #endregion

        #region User LogOn
        public string UserLogOnQuiry(string ChkDate, DateTime DtFrom, DateTime DtTo)
        {
            OptionFormName = "P";
            OptionMethodName = @"DailyUserLogOnRpt(" + DtFrom.ToString("dd-MMM-yyyy") + "-" + DtTo.ToString("dd-MMM-yyyy") + ")";
            OptionId = 2164;
            var OL = new dalLDClassLibrary(CurrUserObj);
            OL.OptionHistory(OptionFormName, OptionMethodName, OptionId, "", "", "", 0, true, 1);
            var Qstr = string.Empty;
            Qstr = @"SELECT OS_USERNAME, USERHOST, USERNAME, SESSIONID, STATUS, LOGON, ACTION, ACTION_NAME, COMMENT$TEXT FROM ( ";
            Qstr = Qstr + @"SELECT     OS_USERNAME, USERHOST, USERNAME, SESSIONID, TIMESTAMP,  'Logon' STATUS, TIMESTAMP LOGON, RETURNCODE,  ACTION, ACTION_NAME, COMMENT$TEXT FROM DBA_AUDIT_SESSION";
            // The filter sits inside the subquery, so it opens with WHERE rather than AND.
            if (ChkDate == "Y")
            {
                Qstr = Qstr + @" WHERE Trunc(TIMESTAMP)>='" + DtFrom.ToString("dd-MMM-yyyy") + "'";
                Qstr = Qstr + @" AND Trunc(TIMESTAMP)<'" + DtTo.ToString("dd-MMM-yyyy") + "'";
            }
            // Closes the derived table; the outer select drops TIMESTAMP and RETURNCODE.
            Qstr = Qstr + @")";

            Qstr = Qstr + @" WHERE STATUS='Logon' OR (STATUS='Logoff' AND LOGON IS NULL)";
            return Qstr;
        }
        #endregion
    }
}
