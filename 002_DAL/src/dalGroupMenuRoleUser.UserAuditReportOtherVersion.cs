/*
 * Builds, but does not run, the SQL text for a user audit report, after first writing an
 * option-history entry for the request. The query joins three branches with UNION ALL, two over
 * userlog and one over userlogdays30. Each branch drops rows for certain user codes, hosts and
 * events, and keeps a row only if its usercode, date1, password and eventExe concatenate to a key
 * found in a matching subquery. The caller runs the returned string.
 */
using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;

namespace DAL
{
    public partial class dalGroupMenuRoleUser : DalDispose
    {
        #region "Get Property"
        /// <summary>
        /// ChkDate is compared case-sensitively with "TRUE", so any other value, including "true"
        /// or null, leaves every branch without date bounds.
        /// </summary>
        public string UserAuditRepQuiry(string ChkDate, DateTime DtFrom, DateTime DtTo)
        {
            OptionFormName = "Audit Report";
            OptionMethodName = "Details From : " + DtFrom.ToString("dd-MMM-yyyy") +
                                       " To : " + DtTo.ToString("dd-MMM-yyyy") + ".";
            OptionId = 2160;

            // The history entry is written before the query is built, so it is recorded even if
            // the caller never runs the query.
            new dalLDClassLibrary(CurrUserObj).OptionHistory(OptionFormName, OptionMethodName, OptionId, "", "", "", 0, true, 1);
            string m_xStatement = string.Empty;

            // Only this branch wraps usercode in isnull, so a null usercode gives an empty prefix
            // in EventExecuted here.
            m_xStatement += "select date1 as xDate, [password] as TimeCol, cast(entityCode as int) SequenceCol, ";
            m_xStatement += "(isnull(userlog.usercode,'') + ' : ' + hostname + ' ' + eventExe) as EventExecuted, xyear as Year, siteid as SiteId from userlog ";
            m_xStatement += "where Left(usercode, 4) not in ('BSE_', 'NSE_') and usercode <> 'DSE' ";
            m_xStatement += "and upper(usercode) <> 'MGR' and upper(hostname) <> 'LDSMSSERVERCOLL' ";
            m_xStatement += "and eventExe <> 'ALLOCATION CONFIRM' and upper(hostname) not like 'BATCH%' ";
            m_xStatement += "and upper(hostname) not like 'SERVER%' and upper(hostname) <> 'TESTPC.EXAMPLE' ";

            // Rows match by one concatenated string, not by comparing each column, so the four
            // values must add up to exactly the same text.
            m_xStatement += "and usercode + (date1) + ([password]) + (EventExe) in (select usercode + (date1) + ([password]) + (EventExe) from userog where Left(usercode, 4) not in ('BSE_', 'NSE_') ";
            m_xStatement += "and usercode <> 'DSE' and upper(usercode) <> 'MGR' and upper(hostname) <> 'LDSMSSERVERCOLL' and eventExe <> 'ALLOCATION CONFIRM' ";
            m_xStatement += "and upper(hostname) not like 'BATCH%' and upper(hostname) not like 'SERVER%' ";
            m_xStatement += "and upper(hostname) <> 'TESTPC.EXAMPLE' ";
            if (ChkDate == "TRUE")
            {
                // The dates go into the SQL as literal text in the form day, abbreviated month,
                // four-digit year. The month abbreviation comes from the current culture, and the
                // server must be able to parse it.
                m_xStatement = m_xStatement + " and userlog.date1 >= '" + DtFrom.ToString("dd-MMM-yyyy") + "'";
                m_xStatement = m_xStatement + " and userlog.date1 <= '" + DtTo.ToString("dd-MMM-yyyy") + "'";
            }

            m_xStatement += ") ";

            // With UNION ALL, duplicate rows across branches are kept. The column count and order
            // must match the first branch.
            m_xStatement += " union all select date1 as xDate,[password] as TimeCol, cast(entityCode as int) SequenceCol,  ";
            m_xStatement += "(usercode + ' : ' + hostname + ' ' + eventExe) as EventExecuted, xyear as Year,  siteid as SiteId from userlog ";
            m_xStatement += "WHERE (Left(usercode, 4) NOT IN ('BSE_', 'NSE_')) ";
            m_xStatement += "AND (usercode <> 'DSE') AND (UPPER(usercode) <> 'MGR') AND (UPPER(hostname) <> 'LDSMSSERVERCOLL') ";
            m_xStatement += "AND (eventExe <> 'ALLOCATION CONFIRM') AND (UPPER(hostname) NOT LIKE 'BATCH%') AND (UPPER(hostname) NOT LIKE 'SERVER%') ";

            m_xStatement += "and usercode + (date1) + ([password]) +(EventExe) in ";

            m_xStatement += "(select usercode + (date1) + ([password]) +(EventExe)  from userog where Left(usercode, 4) not in ('BSE_', 'NSE_') ";
            m_xStatement += "and usercode <> 'DSE' and upper(usercode) <> 'MGR' and upper(hostname) <> 'LDSMSSERVERCOLL' and eventExe <> 'ALLOCATION CONFIRM' ";
            m_xStatement += "and upper(hostname) not like 'BATCH%' and upper(hostname) not like 'SERVER%' ";
            m_xStatement += "and upper(hostname) <> 'TESTPC.EXAMPLE' ";
            if (ChkDate == "TRUE")
            {
                m_xStatement = m_xStatement + " and userlog.date1 >= '" + DtFrom.ToString("dd-MMM-yyyy") + "'";
                m_xStatement = m_xStatement + " and userlog.date1 <= '" + DtTo.ToString("dd-MMM-yyyy") + "'";
            }

            m_xStatement += " ) ";

            m_xStatement += " union all select date1 as xDate,[password] as TimeCol, cast(entityCode as int) SequenceCol,  ";
            m_xStatement += "(usercode + ' : ' + hostname + ' ' + eventExe) as EventExecuted, xyear as Year,  siteid as SiteId from userlogdays30 ";
            m_xStatement += "WHERE (Left(usercode, 4) NOT IN ('BSE_', 'NSE_')) ";
            m_xStatement += "AND (usercode <> 'DSE') AND (UPPER(usercode) <> 'MGR') AND (UPPER(hostname) <> 'LDSMSSERVERCOLL') ";
            m_xStatement += "AND (eventExe <> 'ALLOCATION CONFIRM') AND (UPPER(hostname) NOT LIKE 'BATCH%') AND (UPPER(hostname) NOT LIKE 'SERVER%') ";

            m_xStatement += "and usercode + (date1) + ([password]) +(EventExe) in ";

            m_xStatement += "(select usercode + (date1) + ([password]) +(EventExe)  from userog where Left(usercode, 4) not in ('BSE_', 'NSE_') ";
            m_xStatement += "and usercode <> 'DSE' and upper(usercode) <> 'MGR' and upper(hostname) <> 'LDSMSSERVERCOLL' and eventExe <> 'ALLOCATION CONFIRM' ";
            m_xStatement += "and upper(hostname) not like 'BATCH%' and upper(hostname) not like 'SERVER%' ";
            m_xStatement += "and upper(hostname) <> 'TESTPC.EXAMPLE' ";
            if (ChkDate == "TRUE")
            {
                m_xStatement = m_xStatement + " and userlogdays30.date1 >= '" + DtFrom.ToString("dd-MMM-yyyy") + "'";
                m_xStatement = m_xStatement + " and userlogdays30.date1 <= '" + DtTo.ToString("dd-MMM-yyyy") + "'";
            }

            // This closes the third subquery. Any clause added after it would apply to the outer
            // query of this branch only.
            m_xStatement += " ) ";

            return m_xStatement;
        }
        #endregion
    }
}
