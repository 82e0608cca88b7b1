/*
 * Builds, without running it, an Oracle query for the user audit report and returns it as SQL
 * text, after writing an option-history entry for the call. The query unions branch-mapping rows
 * from UsrBranchMap with each trimmed user name's latest landing or logout time from
 * USERLANDINGDET. When ChkDate is "Y", an inclusive date range limits the rows.
 */
using System;

using System.Diagnostics;

using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace DAL
{
    public partial class dalGroupMenuRoleUser
    {

        /// <summary>
        /// These fields are overwritten at the start of every call and passed to OptionHistory.
        /// </summary>
        int OptionId;
        string OptionFormName, OptionMethodName;
        string sPrgName, sParam;

        /// <summary>
        /// Date filters apply only when ChkDate equals "Y" exactly. Any other value, null included,
        /// leaves every branch unfiltered, though DtFrom and DtTo are still logged.
        /// </summary>
        public string UserAuditRepQuiry(string ChkDate, DateTime DtFrom, DateTime DtTo)
        {
            // Frame 0 is this method, so the text reads "UserAuditRepQuiry -> " plus the runtime
            // class name and ".cs".
            this.sPrgName = new StackTrace().GetFrame(0).GetMethod().Name + " -> " + GetType().Name + ".cs"; ;

            this.sParam = "DtFrom = " + DtFrom.ToString("dd/MM/yyyy") + " And DtTo =" + DtTo.ToString("dd/MM/yyyy") + " And UserName =" ;

            OptionId = (int)EnumMenu.MenuOption_Enum.UserAuditReport;

            dalLDClassLibrary LDClassObj = new dalLDClassLibrary(CurrUserObj);

            // The history entry is written before any SQL is built, so each call is recorded
            // whether or not the query is later run.
            LDClassObj.OptionHistory(sPrgName, sParam, OptionId, "Y", "", "", 0, true);


            string strSql = string.Empty;

            strSql = strSql + "  SELECT UserName, TO_CHAR(Insert_DateTime,'DD/MM/YYYY hh:mi:ss') AS Insert_DateTime, ";

            strSql = strSql + " Entm_Name, BranchCode, BranchName ";

            strSql = strSql + "   FROM ";

            strSql = strSql + " ClientDb.UsrBranchMap A WHERE 1=1 ";

            // This line and the next form one BETWEEN clause. TRUNC drops the time of day, so rows
            // at any hour on DtTo still fall inside the range.
            if (ChkDate == "Y") strSql = strSql + " AND TRUNC(Insert_DateTime) BETWEEN TO_DATE('" + DtFrom.ToString("dd/MM/yyyy") + "','DD/MM/YYYY') ";

            if (ChkDate == "Y") strSql = strSql + " AND TO_DATE('" + DtTo.ToString("dd/MM/yyyy") + "','DD/MM/YYYY') ";

            // The second branch takes each user's latest activity time and removes it where the
            // same user and time already appear in UsrBranchMap.
            strSql = strSql + " UNION ";

            strSql = strSql + " SELECT B.USERNAME , TO_CHAR(B.LANDINGTIME,'DD/MM/YYYY hh:mi:ss') AS LANDINGTIME, ";

            strSql = strSql + "  '' AS EntmName, '' AS BranchCode, '' AS BranchName";

            strSql = strSql + " FROM ";

            strSql = strSql + " (SELECT TRIM(USERNAME) AS USERNAME,MAX(LANDINGTIME) AS LANDINGTIME";

            strSql = strSql + " FROM ( SELECT USERNAME,LANDINGTIME FROM CLASSLIB.USERLANDINGDET";

            // Logout times are counted along with landing times, except rows whose OPTIONID is
            // '659'.
            strSql = strSql + " UNION SELECT USERNAME,LOGOUTTIME FROM CLASSLIB.USERLANDINGDET WHERE OPTIONID <>'659')";

            strSql = strSql + " GROUP BY TRIM(USERNAME) ";

            // MINUS removes a row only when both the name and the timestamp match.
            strSql = strSql + " MINUS ";

            strSql = strSql + "  SELECT DISTINCT A.UserName,A.Insert_DateTime ";
           
            strSql = strSql + "  FROM ";

            strSql = strSql + " ClientDb.UsrBranchMap A WHERE 1=1 ";

            if (ChkDate == "Y") strSql = strSql + " AND TRUNC(Insert_DateTime) BETWEEN TO_DATE('" + DtFrom.ToString("dd/MM/yyyy") + "','DD/MM/YYYY') ";

            if (ChkDate == "Y") strSql = strSql + " AND TO_DATE('" + DtTo.ToString("dd/MM/yyyy") + "','DD/MM/YYYY') ";

            strSql = strSql + " ) B ";

            // The third branch filters the latest activity time by date instead of subtracting.
            // UNION also drops duplicate rows across branches.
            strSql = strSql + " UNION ";

            strSql = strSql + "  SELECT B.USERNAME,TO_CHAR(B.Insert_DateTime,'DD/MM/YYYY hh:mi:ss') AS Insert_DateTime,'' AS EntmName, '' AS BranchCode, '' AS BranchName  FROM (SELECT TRIM(USERNAME) AS USERNAME,MAX(LANDINGTIME) AS Insert_DateTime";

            strSql = strSql + " FROM ( SELECT USERNAME,LANDINGTIME FROM CLASSLIB.USERLANDINGDET";

            strSql = strSql + " UNION SELECT USERNAME,LOGOUTTIME FROM CLASSLIB.USERLANDINGDET WHERE OPTIONID <>'659')";

            strSql = strSql + " GROUP BY TRIM(USERNAME) ";

            strSql = strSql + " ) B WHERE 1=1 ";


            if (ChkDate == "Y") strSql = strSql + " AND TRUNC(Insert_DateTime) BETWEEN TO_DATE('" + DtFrom.ToString("dd/MM/yyyy") + "','DD/MM/YYYY') ";

            if (ChkDate == "Y") strSql = strSql + " AND TO_DATE('" + DtTo.ToString("dd/MM/yyyy") + "','DD/MM/YYYY') ";

            // Insert_DateTime is text at this point, so rows sort day-first as strings, not in
            // time order.
            strSql = strSql + " ORDER BY  UserName,Insert_DateTime ";

            return strSql;
        }
      

    }
}
