/*
 * Reads client detail rows from an Oracle schema whose name comes from the firm number on the
 * shared ldclasslibrary object. Each method builds its SQL by prefixing every table with that
 * schema and binds the client key as a named parameter. It fills a DataTable through the adapter
 * stored on the same shared object. The outcome is reported in two ways: the returned table, or
 * null, and a text message in gcErrormessage. Callers need an open connection first. Some failure
 * paths close that connection, so the caller may have to reopen it before the next call.
 */
using DAL;
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Reflection;
using Ldcommon;
namespace DAL
{
    /// <summary>
    /// Stateless holder for the query methods; every connection, adapter, message and log call goes
    /// through the ldclasslibrary argument.
    /// </summary>
    public  class clsClientInformation
    {
        #region getsmsdetail
        /// <summary>
        /// Returns the uniqueencode rows with ucc_flag 1 that are joined to client_mast, or null
        /// with the reason in gcErrormessage; tcbranchcode is not used in the query.
        /// </summary>
        public DataTable getsmsdetail(string tcClientCode, string tcbranchcode, ldclasslibrary loldclasslibrary)
        {
            // A closed connection returns at once without touching the connection or logging.
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Error in databse connection";
                return null;
            }

            // A 32-bit process on a 64-bit OS is refused, and unlike the closed-connection case
            // this path also closes the connection.
            if (Environment.Is64BitOperatingSystem == true && Environment.Is64BitProcess == false)
            {
                loldclasslibrary.gcErrormessage = "Application cannot run in 32 / 64 bit combination";

                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return null;
            }
            string lstrsql = string.Empty;

            var loSql = new StringBuilder();
            var lods = new DataSet();
            var lodt = new DataTable();
            int liErrLine = 0;


            try
            {

                // The schema name is concatenated, not bound, because Oracle bind variables cannot
                // name a schema or table.
                loSql.Append(" Select a.deldate,b.BSENET_CLICODE,a.deleted from "+loldclasslibrary.gcFirmnumber+".uniqueencode a ");
                loSql.Append(" , "+loldclasslibrary.gcFirmnumber+".client_mast b  ");
                loSql.Append(" where a.BSENET_CLICODE = b.BSENET_CLICODE ");
                loSql.Append(" AND a.ucc_flag = 1 ");
                // The subquery gives the latest deldate recorded for the bound client code, and
                // the outer rows are kept only where their deldate equals that value.
                loSql.Append(" AND A.deldate = (SELECT MAX(deldate) FROM "+loldclasslibrary.gcFirmnumber+".uniqueencode where BSENET_CLICODE=:tcClientCode group by  BSENET_CLICODE) ");

                loldclasslibrary.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(loSql.ToString(), loldclasslibrary.gcConn);
                // Named binding makes ":tcClientCode" match the parameter by name rather than by
                // position in the command text.
                loldclasslibrary.moDataadapter.SelectCommand.BindByName = true;
                loldclasslibrary.moDataadapter.SelectCommand.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("tcClientCode", (object)tcClientCode ?? DBNull.Value));
                loldclasslibrary.moDataadapter.Fill(lodt);
                lods.Tables.Add(lodt);

                // An empty result is treated as a failure: the connection is closed and null is
                // returned, so callers cannot tell "no data" from an error except by the message
                // text.
                if (lodt.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    loldclasslibrary.gcErrormessage = "Record is not available";
                   
                    return null;
                }
                // On success the message holds the count, for example "No. of Rows return: 1", so
                // gcErrormessage is not empty even when nothing failed.
                loldclasslibrary.gcErrormessage = ("No. of Rows return: " + lodt.Rows.Count).ToString();
             

                return lodt;
            }
            catch (System.Exception Excep)
            {
                liErrLine = 0;
                // Line extraction runs only when the stack trace contains "line" followed by
                // digits at a position past the start; otherwise the reported line stays 0.
                if (System.Text.RegularExpressions.Regex.IsMatch(Excep.StackTrace, "line [0-9]+"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(Excep.StackTrace, "line [0-9]+").Index > 0)
                    {
                        liErrLine = Convert.ToInt32(Excep.StackTrace.Substring(Excep.StackTrace.IndexOf("line", 0) + 6));
                    }
                }
                loldclasslibrary.gcErrormessage = "" + Excep.Message + Environment.NewLine + "In:" + MethodBase.GetCurrentMethod().Name + " - at error line no:" + liErrLine;
                // The failed SQL text is passed to the error log together with the method name,
                // firm number and user id.
                loldclasslibrary.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, Excep.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, loSql.ToString());
                return null;

            }

        }
        #endregion getsmsdetail

        #region getuserdefinedetail
        /// <summary>
        /// Returns one merged profile row for the client identified by cInternalCode, with the same
        /// connection, bitness, empty-result and error handling as getsmsdetail; tcClientCode and
        /// tcbranchcode are not bound.
        /// </summary>
        public DataTable getuserdefinedetail(string tcClientCode, string tcbranchcode, string cInternalCode, ldclasslibrary loldclasslibrary)
        {
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Error in databse connection";
                return null;
            }

            if (Environment.Is64BitOperatingSystem == true && Environment.Is64BitProcess == false)
            {
                loldclasslibrary.gcErrormessage = "Application cannot run in 32 / 64 bit combination";

                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return null;
            }
            string lstrsql = string.Empty;

            var loSql = new StringBuilder();
            var lods = new DataSet();
            var lodt = new DataTable();
            int liErrLine = 0;


            try
            {

                loSql.Append("SELECT a.clictbid FKLINKCODE,a.clileng ACCEXPIRE,b.msource TALKIND,b.fkmktid DEALERCODE, ");
                loSql.Append("	( ");
                // Each account is mapped to a label ('8' to Hni, '9' to Ri, the DEM/DER variants
                // to Inst, anything else to Retail), and the alphabetically first label is kept,
                // with earliest accopendt breaking ties. For example, Retail and Hni accounts give
                // Hni. The result is null when this pid has a group-12 account or any closed
                // account.
                loSql.Append("		SELECT	MIN(CASE accgrpcd WHEN '8' THEN 'Hni' WHEN '9' THEN 'Ri' WHEN 'DEM' THEN 'Inst' WHEN 'DER' THEN 'Inst' WHEN 'DERR' THEN 'Inst' WHEN 'DEMR' THEN 'Inst' else 'Retail'	END) KEEP (DENSE_RANK FIRST ORDER BY (CASE accgrpcd WHEN '8' THEN 'Hni' WHEN '9' THEN 'Ri' WHEN 'DEM' THEN 'Inst' WHEN 'DER' THEN 'Inst' WHEN 'DERR' THEN 'Inst' WHEN 'DEMR' THEN 'Inst' else 'Retail'	END), accopendt ASC)	accgrpcd	 ");
                loSql.Append("		FROM "+loldclasslibrary.gcFirmnumber+".multisubbrokerac WHERE pid=a.pid  ");
                loSql.Append("		AND pid NOT IN ( SELECT pid FROM "+loldclasslibrary.gcFirmnumber+".multisubbrokerac WHERE (accgrpcd='12') OR accclosedt IS NOT NULL) ");
                loSql.Append("	) TERMSCODE,  ");
                // The three status flags are added as '1'/'0' values. For example, a dematstatus
                // starting with 'A' alone sums to 1. A sum of 0 selects the registered address
                // columns (CLIREG*), and any other sum selects the CLIADDRESS columns; the same
                // test is repeated for each address field below.
                loSql.Append("	(CASE WHEN (CASE WHEN SUBSTR(c.dematstatus,1,1) = 'A' THEN '1' ELSE '0' END + CASE WHEN D.CDSLSTATUS= 'A' THEN '1' ELSE '0' END + CASE WHEN SUBSTR(E.DPSTATUS,1,1) = 'A' THEN '1' ELSE '0' END)=0 	THEN  ");
                // DISCOUNTTERMS is 'Y' when a registered address line has non-blank text;
                // otherwise it depends on whether h.cliaddress is set.
                loSql.Append("	(CASE WHEN ((LENGTH(TRIM(g.cliregaadd1)) > 0 AND  TRIM(g.cliregaadd1) IS NOT NULL ) OR  (LENGTH(TRIM(g.cliregaadd2)) > 0 AND TRIM(g.cliregaadd1) IS NOT NULL ) OR  (LENGTH(TRIM(g.cliregaadd3)) > 0  AND TRIM(g.cliregaadd1) IS NOT NULL )) THEN 'Y' ELSE 'N' END) ");
                loSql.Append("	ELSE (CASE WHEN h.cliaddress IS NOT NULL THEN 'Y' ELSE 'N' END) END) DISCOUNTTERMS, ");
                loSql.Append("	(CASE WHEN (CASE WHEN SUBSTR(c.dematstatus,1,1) = 'A' THEN '1' ELSE '0' END + CASE WHEN D.CDSLSTATUS= 'A' THEN '1' ELSE '0' END + CASE WHEN SUBSTR(E.DPSTATUS,1,1) = 'A' THEN '1' ELSE '0' END)=0 	THEN  CLIREGADD1 ELSE CLIADDRESS END)   ADDL1, ");
                loSql.Append("	(CASE WHEN (CASE WHEN SUBSTR(c.dematstatus,1,1) = 'A' THEN '1' ELSE '0' END + CASE WHEN D.CDSLSTATUS= 'A' THEN '1' ELSE '0' END + CASE WHEN SUBSTR(E.DPSTATUS,1,1) = 'A' THEN '1' ELSE '0' END)=0 	THEN  CLIREGADD2 ELSE CLIADDRESS2 END) ADDL2, ");
                loSql.Append("	(CASE WHEN (CASE WHEN SUBSTR(c.dematstatus,1,1) = 'A' THEN '1' ELSE '0' END + CASE WHEN D.CDSLSTATUS= 'A' THEN '1' ELSE '0' END + CASE WHEN SUBSTR(E.DPSTATUS,1,1) = 'A' THEN '1' ELSE '0' END)=0 	THEN  CLIREGADD3 ELSE CLIADDRESS3 END) ADDL3,  ");
                loSql.Append("	(CASE WHEN (CASE WHEN SUBSTR(c.dematstatus,1,1) = 'A' THEN '1' ELSE '0' END + CASE WHEN D.CDSLSTATUS= 'A' THEN '1' ELSE '0' END + CASE WHEN SUBSTR(E.DPSTATUS,1,1) = 'A' THEN '1' ELSE '0' END)=0 	THEN  CLIREGPIN ELSE CLIPIN END) PINCD,  ");
                loSql.Append("	(CASE WHEN (CASE WHEN SUBSTR(c.dematstatus,1,1) = 'A' THEN '1' ELSE '0' END + CASE WHEN D.CDSLSTATUS= 'A' THEN '1' ELSE '0' END + CASE WHEN SUBSTR(E.DPSTATUS,1,1) = 'A' THEN '1' ELSE '0' END)=0 	THEN  CLIREGPHONE1 ELSE CLIPHONE1 END) PHONE1, ");
                loSql.Append("	(CASE WHEN (CASE WHEN SUBSTR(c.dematstatus,1,1) = 'A' THEN '1' ELSE '0' END + CASE WHEN D.CDSLSTATUS= 'A' THEN '1' ELSE '0' END + CASE WHEN SUBSTR(E.DPSTATUS,1,1) = 'A' THEN '1' ELSE '0' END)=0 	THEN  CLIREGGPERSON ELSE CLIGUARDIAN END) GPERSON,  ");
                loSql.Append("	cliasonwith CLIASONWITH, cliason1 CLIASON1, cliason2 CLIASON2, cliason3 CLIASON3, cliason4 CLIASON4, cliason5 CLIASON5, cliason6 CLIASON6, cliason7 CLIASON7, ");
                loSql.Append("	cliason8 CLIASON8, cliason9 CLIASON9, cliason10 CLIASON10, cliason11 CLIASON11, cliason12 CLIASON12, cliason13 CLIASON13, cliason14 CLIASON14, ");
                loSql.Append("	cliason15 CLIASON15, cliason16 CLIASON16, cliason17 CLIASON17, cliason18 CLIASON18, cliason19 CLIASON19, cliason20 CLIASON20, cliason21 CLIASON21, ");
                // Keys shorter than 15 characters are left-padded with zeros to 15, and the first
                // 10 characters are kept. For example, 'ABC123' becomes '000000000ABC123' and then
                // '000000000A'. Keys of 15 or more characters are returned as they are.
                loSql.Append("	(CASE WHEN LENGTH(sankeyno)<15 THEN substr((lpad(sankeyno ,15,'0')),0,10) ELSE sankeyno END) SANKEYNO, ");
                // When PURCREDIATE is 0, clilstchgdt is formatted in its place; both use
                // day/month/year and 24-hour time.
                loSql.Append("	(CASE WHEN PURCREDIATE=0 THEN TO_CHAR(clilstchgdt,'DD/MM/YYYY HH24:MI:SS') ELSE TO_CHAR(PURCREDIATE,'DD/MM/YYYY HH24:MI:SS') END) PURCREDIATE ");
                loSql.Append("FROM	" + loldclasslibrary.gcFirmnumber + ".client3 a, " + loldclasslibrary.gcFirmnumber + ".client1 b, " + loldclasslibrary.gcFirmnumber + ".client2 c, " + loldclasslibrary.gcFirmnumber + ".client4 g, " + loldclasslibrary.gcFirmnumber + ".client5 h, ");
                // D and E are the clidp rows at the latest cliactivefrom for status 1 and status
                // 2, each joined to CLISLOTS. Because they are comma-joined without a join
                // condition, a missing D or E row makes the whole result empty.
                loSql.Append("	(SELECT * FROM " + loldclasslibrary.gcFirmnumber + ".clidp WHERE fkcliid=:cInternalCode AND cliactivefrom IN (SELECT MAX(cliactivefrom) FROM " + loldclasslibrary.gcFirmnumber + ".clidp INNER JOIN " + loldclasslibrary.gcFirmnumber + ".CLISLOTS ON CLISLOTS.CLISNO=CLIDP.CLISNO  ");
                loSql.Append("	WHERE CLIDP.CLISTATUS=1 AND fkcliid=:cInternalCode )) D, ");
                loSql.Append("	(SELECT * FROM " + loldclasslibrary.gcFirmnumber + ".clidp WHERE fkcliid=:cInternalCode AND cliactivefrom IN (SELECT MAX(cliactivefrom) FROM " + loldclasslibrary.gcFirmnumber + ".clidp INNER JOIN " + loldclasslibrary.gcFirmnumber + ".CLISLOTS ON CLISLOTS.CLISNO=CLIDP.CLISNO ");
                loSql.Append("	WHERE CLIDP.CLISTATUS=2 AND fkcliid=:cInternalCode )) E ");
                loSql.Append("WHERE  a.fkclientid=b.CLICTBID AND b.CLICTBID=:cInternalCode ");
                // Chooses one pid by a four-digit sort key built from subgroup, sub-broker flag,
                // primary-account match and default_pid, then by earliest accopendt. For example,
                // a non-I subgroup, sub-broker 'A', the primary pid and default_pid 1 give '1122',
                // which sorts ahead of a non-primary pid's '1112'? No: '1112' sorts first, so a
                // non-primary pid with otherwise equal values wins over the primary one.
                loSql.Append("AND a.pid=(SELECT MIN(pid) KEEP (DENSE_RANK FIRST ORDER BY ( ( CASE NVL(g.subgrpcode,'R') WHEN 'I' THEN '2' ELSE '1' END ) || ( CASE b.lsubbrokerid WHEN 'A' THEN '1' WHEN 'N' THEN '4' ELSE '2' END )  || ( CASE WHEN (pid = a.fkprimacid) THEN '2' ELSE '1' END )  || ( CASE (default_pid) WHEN 1 THEN '2' ELSE '3' END ) ),accopendt ASC) ");
                loSql.Append("			FROM " + loldclasslibrary.gcFirmnumber + ".multisubbrokerac ");
                loSql.Append("			WHERE bsenetclicode=a.clicode  AND fkclientid=a.fkclientid AND (accgrpcd IN ('8','9') OR accgrpcd like 'INS%')  ");
                loSql.Append("			AND pid NOT IN (SELECT pid FROM " + loldclasslibrary.gcFirmnumber + ".multisubbrokerac WHERE accgrpcd='12' AND accclosedt IS NOT NULL)  ");
                // Only accounts open today qualify; a null close date is replaced by a far-future
                // date so open-ended accounts pass.
                loSql.Append("			AND SYSDATE BETWEEN accopendt AND NVL(accclosedt,'31-DEC-2071')) ");
                loSql.Append("AND g.clicode=a.clicode ");
                loSql.Append("AND h.clio10code=a.clicode ");
                // h is limited to the client5 row with the latest ACTIVEFROM for the client code.
                loSql.Append("AND (H.ACTIVEFROM IN  (SELECT MAX(ACTIVEFROM) AS MAX_DATE FROM " + loldclasslibrary.gcFirmnumber + ".client5 WHERE clio10code=a.clicode GROUP BY clio10code)) ");
                loSql.Append("AND c.CLIONID=b.CLICTBID");

              
                loldclasslibrary.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(loSql.ToString(), loldclasslibrary.gcConn);
                loldclasslibrary.moDataadapter.SelectCommand.BindByName = true;
                // One named parameter covers every ":cInternalCode" occurrence in the text, which
                // works only because BindByName is set to true first.
                loldclasslibrary.moDataadapter.SelectCommand.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("cInternalCode", (object)cInternalCode ?? DBNull.Value));
                loldclasslibrary.moDataadapter.Fill(lodt);
                lods.Tables.Add(lodt);

                // As in getsmsdetail, no matching row closes the connection and returns null.
                if (lodt.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    loldclasslibrary.gcErrormessage = "Record is not available";

                    return null;
                }
                loldclasslibrary.gcErrormessage = ("No. of Rows return: " + lodt.Rows.Count).ToString();


                return lodt;
            }
            catch (System.Exception Excep)
            {
                liErrLine = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(Excep.StackTrace, "line [0-9]+"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(Excep.StackTrace, "line [0-9]+").Index > 0)
                    {
                        liErrLine = Convert.ToInt32(Excep.StackTrace.Substring(Excep.StackTrace.IndexOf("line", 0) + 6));
                    }
                }
                // The message combines the exception text, the method name from reflection and the
                // extracted line number, and it overwrites any earlier message.
                loldclasslibrary.gcErrormessage = "" + Excep.Message + Environment.NewLine + "In:" + MethodBase.GetCurrentMethod().Name + " - at error line no:" + liErrLine;
                loldclasslibrary.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, Excep.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, loSql.ToString());
                return null;

            }

        }
        #endregion getuserdefinedetail
    }

}
