#region "Using Directives"
using System;
using Model;
#endregion
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    /// <summary>
    /// Builds query text for user administration and returns it without running it. UserReportQuiry
    /// also writes an audit history entry each time it is called.
    /// </summary>
    public partial class dalGroupMenuRoleUser : DalDispose
    {
        private Database db{get;set;}
        private modUser _CurrUserObj;
        string strSql;
        int iAppId;
        Ldcommon.ldclasslibrary ldcomm = null;
        string DStatus = string.Empty;
        string QueryCriteria = string.Empty;


        /// <summary>
        /// This constructor leaves db unset and opens no connection. Use the single-argument
        /// constructor when a Database is needed.
        /// </summary>
        public dalGroupMenuRoleUser(Model.modUser vCurrUserObj, string PassValue)
        {
            CurrUserObj = vCurrUserObj;
            ldcomm = new Ldcommon.ldclasslibrary();
        }

        public dalGroupMenuRoleUser(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            ldcomm = new Ldcommon.ldclasslibrary();
            db = DBHelper.GetDatabase(CurrUserObj);
            string strConn = DBConnection.Initconnection(CurrUserObj, ldcomm, "");
        }
        private Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside one SQL string literal; for example,
        /// it's becomes it''s. A null input gives null, which concatenation turns into an empty
        /// literal.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }


        public string GroupViewQuiry()
        {
            string lcSql = string.Empty;
            lcSql = "SELECT GroupName,GroupId ";
            lcSql = lcSql + "FROM SecGroupMaster WHERE FirmNumber=" + CurrUserObj.FirmNumber + " ";
            lcSql = lcSql + "AND GroupActiveStatus='A' ORDER BY GroupName";
            return lcSql;
        }

        public string RoleQuiry(string lcGroupId)
        {
            string lcSql = string.Empty;
            lcSql = lcSql + "SELECT A.MenuDescription,A.MenuId,B.GroupId,NVL(B.MenuGroupId,0)MenuGroupId, ";
            lcSql = lcSql + "B.MenuGroupId ActMenuGroup ";
            lcSql = lcSql + "FROM SecMenuMaster A LEFT OUTER JOIN SecGroupMenuRights B ";
            // The group filter sits in the ON clause, so every matching menu row is kept even
            // where the group has no right. NVL then reports 0 for MenuGroupId, while ActMenuGroup
            // keeps the null.
            lcSql = lcSql + "ON A.MenuId=B.MenuId AND B.GroupId='" + EscapeSqlText(lcGroupId) + "' WHERE A.MenuActiveStatus='Y' ";
            // For these two firms the clauses are joined with OR, so menus in the listed groups
            // are returned even when MenuActiveStatus is not 'Y'.
            if ((CurrUserObj.FirmNumber == "0101") || (CurrUserObj.FirmNumber == "0110"))
            {
                lcSql = lcSql + "OR A.MenuGroupId=100 OR A.MenuGroupId=101 OR A.MenuGroupId=102 ";
                lcSql = lcSql + "OR A.MenuGroupId=103 OR A.MenuGroupId=200 OR A.MenuGroupId=201 ";
                lcSql = lcSql + "OR A.MenuGroupId=202 OR A.MenuGroupId=203 OR A.MenuGroupId=204 ";
                lcSql = lcSql + "OR A.MenuGroupId=205 OR A.MenuGroupId=206 ";
                lcSql = lcSql + "OR A.MenuGroupId=207 OR A.MenuGroupId=208 OR A.MenuGroupId= '" + EscapeSqlText(lcGroupId) + "' ";
                lcSql = lcSql + "OR A.MenuGroupId=300 OR A.MenuGroupId=301 OR A.MenuGroupId=302 ";
                lcSql = lcSql + "OR A.MenuGroupId=303 OR A.MenuGroupId=450 ";
            }
            else
                lcSql = lcSql + "AND A.MenuGroupId NOT IN(100,209,255, 309) ";
            // Sorts by MenuDescription, the first selected column.
            lcSql = lcSql + "ORDER BY 1 ";
            return lcSql;
        }
        /// <summary>
        /// Returns menu rights and auto-menu rights as one result with the same five columns.
        /// Column names come from the first branch, and UNION ALL keeps duplicate rows.
        /// </summary>
        public string menuLookup(string lcGroupId)
        {
            string lcSql = string.Empty;
            
            lcSql = lcSql + "SELECT A.MenuDescription,A.MenuId,B.GroupId,NVL(B.MenuGroupId,0) ";
            lcSql = lcSql + "MenuGroupId,B.MenuGroupId ActMenuGroup ";
            lcSql = lcSql + "FROM SecMenuMaster A LEFT OUTER JOIN SecGroupMenuRights B ";
            lcSql = lcSql + "ON A.MenuId=B.MenuId AND B.GroupId='" + EscapeSqlText(lcGroupId) + "' ";
            lcSql = lcSql + "WHERE A.MenuActiveStatus='Y' ";
            lcSql = lcSql + "AND A.MenuGroupId NOT IN (255,309) ";
            lcSql = lcSql + "UNION ALL ";
            lcSql = lcSql + "SELECT A.AutoName MenuDescription,A.AutoId MenuId,B.GroupId, ";
            lcSql = lcSql + "NVL(B.MenuGroupId,0) MenuGroupId,B.MenuGroupId ActMenuGroup ";
            lcSql = lcSql + "FROM SecAutoMenuMaster A LEFT OUTER JOIN SecGroupAutoRights B ";
            lcSql = lcSql + "ON A.AutoId=B.AutoId AND B.GroupId='" + EscapeSqlText(lcGroupId) + "' ";
            lcSql = lcSql + "WHERE A.AutoActiveStatus='Y'";
            return lcSql;
        }

        /// <summary>
        /// A non-blank UserAppr selects the short form, which returns user id, user code as
        /// UserName, and terminal. Null or blank selects the full detail list.
        /// </summary>
        public string UserDetailQuiry(string UserAppr= null)
        {
            string lcSql = string.Empty;
            if (!string.IsNullOrWhiteSpace(UserAppr))
            {
                lcSql = lcSql + "SELECT  A.UserId   ,";
                lcSql = lcSql + "A.UserCode AS UserName    ,";
                lcSql = lcSql + "E.TerminalId    ";
                lcSql = lcSql + "FROM SECUSERMASTER A,SECUSERTERMINALRIGHTS E  ";
                if (CurrUserObj.FirmNumber.Equals("0101"))
                    lcSql = lcSql + "WHERE A.FirmNumber IN (0101, "+ CurrUserObj.FirmNumber + ")";
                // The Oracle (+) marks an outer join, so users without terminal rights still
                // appear with a null TerminalId.
                lcSql = lcSql + "AND A.UserActiveStatus='A' AND A.UserId             =E.UserId(+)  ";
            }
            else
            {
                lcSql = lcSql + "SELECT  A.UserId   ,";
                lcSql = lcSql + "A.UserName    ,";
                lcSql = lcSql + "C.BranchCode  ,";
                lcSql = lcSql + "D.GroupName   ,";
                lcSql = lcSql + "E.TerminalId  ,";
                lcSql = lcSql + "CASE ";
                lcSql = lcSql + "WHEN G.UserActiveStatus ='A' ";
                lcSql = lcSql + "THEN 'ACTIVE' ";
                lcSql = lcSql + "WHEN G.UserActiveStatus='C' ";
                lcSql = lcSql + "THEN 'CLOSED' ";
                lcSql = lcSql + "WHEN G.UserActiveStatus='R' ";
                lcSql = lcSql + "THEN 'REVOKED' ";
                lcSql = lcSql + "END AS G ";
                lcSql = lcSql + "FROM SECUSERMASTER A   ,";
                lcSql = lcSql + "SECUSERBRANCHRIGHTS B  ,";
                lcSql = lcSql + "BRANCHMASTER C   ,";
                lcSql = lcSql + "SECGROUPMASTER D ,";
                lcSql = lcSql + "SECUSERTERMINALRIGHTS E  ,";
                lcSql = lcSql + "TERMINALMASTER F,";
                // SECUSERMASTER is joined a second time as G, on firm and user id, to supply the
                // status label.
                lcSql = lcSql + "SECUSERMASTER G ";
                lcSql = lcSql + "WHERE D.GroupId=A.GroupId   ";
                lcSql = lcSql + "AND D.StatusDesc='U' ";
                lcSql = lcSql + "AND A.UserActiveStatus='A'";
                lcSql = lcSql + "AND A.UserId             =B.UserId(+)       ";
                lcSql = lcSql + "AND B.FirmNumber         =C.FirmNumber(+)   ";
                lcSql = lcSql + "AND B.DefaultBranchCode  =C.BranchCode(+)   ";
                lcSql = lcSql + "AND A.UserId             =E.UserId(+)       ";
                lcSql = lcSql + "AND E.FirmNumber         =F.FirmNumber(+)   ";
                lcSql = lcSql + "AND E.DefTerminal        =F.TerminalId(+)   ";
                if (CurrUserObj.FirmNumber.Equals("0101"))
                    lcSql = lcSql + "AND A.FirmNumber IN (0101, " + CurrUserObj.FirmNumber + ") ";
                lcSql = lcSql + "AND A.FirmNumber         =G.FirmNumber(+)   ";
                lcSql = lcSql + "AND A.UserId             =G.UserId(+)       ";
                // A user is listed when the memo date is empty and the hold code is not 'CA', or
                // when the memo date is at least 90 days old. A null HoldCode fails the <> test,
                // so such users are listed only through the memo date branch.
                lcSql = lcSql + "AND G.UserActiveStatus   IN ('A','R','C')   AND ((A.UserMemoDate IS NULL AND A.HoldCode <> 'CA') OR A.UserMemoDate <= (SYSDATE - 90) ) ";
                // Sorts by UserId, BranchCode, GroupName, TerminalId.
                lcSql = lcSql + "ORDER BY 1,3,4,5 ";
            }
            return lcSql;
        }
        /// <summary>
        /// Only ChkDate "T" adds the date range. Any other value returns accounts from all dates.
        /// </summary>
        public string UserReportQuiry(string ChkDate, DateTime DtFrom, DateTime DtTo)
        {
            DStatus = "S";
            QueryCriteria = "Account Statistics From Date -> " + DtFrom.ToString("dd-MMM-yyyy") +" To  Date-> "+ DtTo.ToString("dd-MMM-yyyy") +" ";
            iAppId = 2156;
            dalLDClassLibrary LDcls = new dalLDClassLibrary(CurrUserObj);
            // The history entry is written before the query text is built, so it is recorded even
            // if the query never runs.
            LDcls.OptionHistory(DStatus, QueryCriteria, iAppId, "", "", "", 0,true,1);
            string lcSql = string.Empty;
            lcSql = lcSql + "SELECT  CTCLID CTCLID   ,";
            lcSql = lcSql + "CLIENT1 ClientId    ,";
            lcSql = lcSql + "CLIENT2 ,";
            lcSql = lcSql + "dpc.description AddDesc    ,";
            lcSql = lcSql + "b.BRANCHNAME BranchId    ,";
            lcSql = lcSql + "CASE ";
            lcSql = lcSql + "WHEN STATUS='A' ";
            lcSql = lcSql + "THEN 'ACTIVE' ";
            lcSql = lcSql + "WHEN STATUS='D' ";
            lcSql = lcSql + "THEN 'DE-ACTIVE' ";
            lcSql = lcSql + "WHEN STATUS='E' ";
            lcSql = lcSql + "THEN 'EXPIRED' ";
            lcSql = lcSql + "WHEN STATUS='C' ";
            lcSql = lcSql + "THEN 'CLOSED' ";
            lcSql = lcSql + "WHEN STATUS='P' ";
            lcSql = lcSql + "THEN 'PENDING' ";
            lcSql = lcSql + "WHEN STATUS='T' ";
            lcSql = lcSql + "THEN 'TEMP' ";
            // Status codes not listed above are returned unchanged.
            lcSql = lcSql + "else  STATUS ";
            lcSql = lcSql + "END AS STATUS ";
            lcSql = lcSql + "FROM ACCOPEN a,"; 
            lcSql = lcSql + "BRANCHMASTER b,"; 
            lcSql = lcSql + "DPCMASTER dpc,"; 
            lcSql = lcSql + "SYSDPSLAP sysdp,"; 
            lcSql = lcSql + "SYSFIRM f ";
            lcSql = lcSql + "WHERE f.firmnumber=b.firmnumber ";
            lcSql = lcSql + "AND f.firmnumber=a.firmnumber ";
            lcSql = lcSql + "AND f.firmnumber             =dpc.firmnumber ";
            lcSql = lcSql + "AND b.branchcode             =a.branchid ";
            // to_number fails in Oracle if any joined CTCLID is not numeric.
            lcSql = lcSql + "AND to_number(a.ctclid)     =sysdp.dpencode(+) ";
            if (ChkDate == "T")
            {
                // Both date bounds are inclusive.
                lcSql = lcSql + "AND ADDDATE >= to_date('" + DtFrom.ToString("dd-MMM-yyyy") + "','dd-MM-yyyy') ";
                lcSql = lcSql + "AND ADDDATE <= to_date('" + DtTo.ToString("dd-MMM-yyyy") + "','dd-MM-yyyy') ";
            }
            // The outer join keeps accounts that have no matching sysdp row.
            lcSql = lcSql + "AND dpc.dpid                 =sysdp.dpid(+) ";
            return lcSql;
        }
    }
}
