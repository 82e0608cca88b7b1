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
        public string DBAuserQuiry()
        {
            var Qstr = string.Empty;
            Qstr = @"SELECT * FROM DBA_USERS WHERE uppER(username)=uppeR('fosysuser') ";
            return Qstr;
        }

        public string getDBAProfile()
        {
            var Qstr = string.Empty;
            // Returns no row unless the account status is OPEN.
            Qstr = @"select profile from dba_users where username = 'FOSYSUSER' and account_status = 'OPEN'";
            return Qstr;
        }

        #endregion

        #region Security Profile
        public string ProfileQuiry()
        {
            c19080ea47f98ca1a67340cc14003628e = "P";
            c9d7ee70163c8882380ed65b2d9b49c09 = @"DailySecprofileRpt";
            c6cd26bdf5c0dfabf42880becc0b8f5f7 = 2158;
            var OL = new dalLDClassLibrary(CurrUserObj);
            // The run is recorded in option history while the query text is built, before any
            // query runs.
            OL.OptionHistory(c19080ea47f98ca1a67340cc14003628e, c9d7ee70163c8882380ed65b2d9b49c09, c6cd26bdf5c0dfabf42880becc0b8f5f7, "", "", "", 0, true, 1);
            var Qstr = string.Empty;
            Qstr = @"SELECT  PROFILE, USERNAME, ACCOUNT_STATUS, COMMENTS, LOCK_DATE, EXPIRY_DATE, CREATED FROM DBA_USERS";
            Qstr = Qstr + @" WHERE USERNAME NOT IN ('SYS','SYSTEM') ORDER BY PROFILE";
            return Qstr;
        }

        public string AuditProfileQuiry(string ChkDate, DateTime DtFrom, DateTime DtTo)
        {
            c19080ea47f98ca1a67340cc14003628e = "P";
            // Both dates go into the history entry even when ChkDate is not "Y" and no date filter
            // is applied.
            c9d7ee70163c8882380ed65b2d9b49c09 = @"AuditProfileRpt(" + DtFrom.ToString("dd-MMM-yyyy") + "-" + DtTo.ToString("dd-MMM-yyyy") + ")";
            c6cd26bdf5c0dfabf42880becc0b8f5f7 = 2161;
            var OL = new dalLDClassLibrary(CurrUserObj);
            OL.OptionHistory(c19080ea47f98ca1a67340cc14003628e, c9d7ee70163c8882380ed65b2d9b49c09, c6cd26bdf5c0dfabf42880becc0b8f5f7, "", "", "", 0, true, 1);
            var Qstr = string.Empty;
            Qstr = @"SELECT   A.ACTION_NAME, A.ACTION, A.USERHOST, A.USERNAME,  A.COMMENT$TEXT, A.TIMESTAMP FROM DBA_AUDIT_TRAIL A";
            Qstr = Qstr + @" WHERE A.ACTION_NAME IN ('CREATE PROFILE','ALTER PROFILE','DROP PROFILE')";
            // Only the exact value "Y" turns on the date filter; any other value, including null,
            // returns every matching event.
            if (ChkDate == "Y")
            {
                // The upper bound is exclusive on whole days, so a range from the 1st to the 5th
                // returns events from the 1st through the 4th.
                Qstr = Qstr + @" AND Trunc(TIMESTAMP)>='" + DtFrom.ToString("dd-MMM-yyyy") + "'";
                Qstr = Qstr + @" AND Trunc(TIMESTAMP)<'" + DtTo.ToString("dd-MMM-yyyy") + "'";
            }
            Qstr = Qstr + @" ORDER BY TIMESTAMP";
            return Qstr;
        }
        #endregion

        #region User LogOn
        public string UserLogOnQuiry(string ChkDate, DateTime DtFrom, DateTime DtTo)
        {
            c19080ea47f98ca1a67340cc14003628e = "P";
            c9d7ee70163c8882380ed65b2d9b49c09 = @"DailyUserLogOnRpt(" + DtFrom.ToString("dd-MMM-yyyy") + "-" + DtTo.ToString("dd-MMM-yyyy") + ")";
            c6cd26bdf5c0dfabf42880becc0b8f5f7 = 2164;
            var OL = new dalLDClassLibrary(CurrUserObj);
            OL.OptionHistory(c19080ea47f98ca1a67340cc14003628e, c9d7ee70163c8882380ed65b2d9b49c09, c6cd26bdf5c0dfabf42880becc0b8f5f7, "", "", "", 0, true, 1);
            var Qstr = string.Empty;
            // The outer select leaves out TIMESTAMP and RETURNCODE.
            Qstr = @"SELECT OS_USERNAME, USERHOST, USERNAME, SESSIONID, STATUS, LOGON, ACTION, ACTION_NAME, COMMENT$TEXT FROM ( ";
            Qstr = Qstr + @"SELECT     OS_USERNAME, USERHOST, USERNAME, SESSIONID, TIMESTAMP,  'Logon' STATUS, TIMESTAMP LOGON, RETURNCODE,  ACTION, ACTION_NAME, COMMENT$TEXT FROM DBA_AUDIT_SESSION";
            if (ChkDate == "Y")
            {
                // Same exclusive upper day as the audit profile report.
                Qstr = Qstr + @" WHERE Trunc(TIMESTAMP)>='" + DtFrom.ToString("dd-MMM-yyyy") + "'";
                Qstr = Qstr + @" AND Trunc(TIMESTAMP)<'" + DtTo.ToString("dd-MMM-yyyy") + "'";
            }
            Qstr = Qstr + @")";

            Qstr = Qstr + @" WHERE STATUS='Logon' OR (STATUS='Logoff' AND LOGON IS NULL)";
            return Qstr;
        }
        #endregion
    }
}
