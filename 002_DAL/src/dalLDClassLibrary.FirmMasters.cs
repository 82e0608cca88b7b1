/*
 * Provides the firm-level lookups for the data layer. Each public method either builds an Oracle
 * query or hands its arguments to a shared library object, runs it through m_DALInitconnection,
 * and returns the rows as a DataTable or a single int. After every call the method copies the
 * connection's gcErrormessage into lcErrormessage and throws if ErrorHelper reports an error, so
 * database failures reach the caller as exceptions rather than as empty results. Every method
 * calls DBConnection.Kill on the shared connection in its finally block, ending the session after
 * one call whether it succeeded or failed; only LD_DataTable lets the caller skip this.
 * User-dependent queries quote fields of m_CurrUserObj after passing them through
 * EscapeSqlLiteral.
 */
using System;
using System.Linq;
using System.Data;
using Model;
using System.IO;

using System.Data.Common;
using Oracle.ManagedDataAccess.Client;



namespace DAL
{
    public partial class dalLDClassLibrary
    {

        /// <summary>
        /// Writes one ACCLOG row for the current login inside its own transaction on the shared
        /// connection, then ends the session.
        /// </summary>
        private void addEntryInLoginHistory()
        {
            try
            {

                OracleTransaction myTransaction = null;
                // The command is attached to this transaction, and the Commit after the insert is
                // what makes the row permanent.
                myTransaction = m_DALInitconnection.gcConn.BeginTransaction();
                OracleCommand myCommand = new OracleCommand();
                myCommand = new OracleCommand();
                myCommand.CommandType = CommandType.Text;
                myCommand.Connection = m_DALInitconnection.gcConn;
                myCommand.Transaction = myTransaction;


                myCommand.CommandText = "INSERT INTO  ACCLOG (UNQINDEX, USERNAME, TSESSION, LOGINDT, IPADRESS, USERDESKTOP, SYNCDT, IPADDRESSDATE) ";

                // UNQINDEX is computed inside the same statement as one more than the current
                // maximum, with NVL turning an empty table's NULL into 0. An empty ACCLOG gives 1,
                // and a maximum of 41 gives 42. LOGINDT and IPADDRESSDATE take the database clock,
                // and USERDESKTOP is the fixed text 'WebLogin'.
                myCommand.CommandText += " values((SELECT NVL(MAX(UNQINDEX),0)+1 FROM ACCLOG), :USER_NAME ,:TSESSION , SYSDATE, :IPADDRESS ,  'WebLogin' , '' , sysdate)";
                OracleParameter username_param = myCommand.Parameters.Add("USER_NAME", "<user-name>");
                OracleParameter tsession_param = myCommand.Parameters.Add("TSESSION", "<session>");

                int rowsAffected = myCommand.ExecuteNonQuery();

                myTransaction.Commit();

            }
            catch (Exception) { }
            finally
            {
                // Runs after the commit and also after any failure, so the session is ended either
                // way.
                DBConnection.Kill(m_DALInitconnection);
            }
        }






     
        /// <summary>
        /// Runs caller-supplied query text on the shared connection. KillSession defaults to true.
        /// Passing false leaves the session open so several queries can run in a row, and ending it
        /// is then up to the caller. There is no catch, so the error exception reaches the caller
        /// after the finally block has run.
        /// </summary>
        public DataTable LD_DataTable(string vQuery,bool KillSession=true)
        {

            DataTable dt = null;
            try
            {
                dt = m_DALInitconnection.Ld_Datatable(vQuery);
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);
                return dt;
            }
            finally
            {
                if(KillSession)
                DBConnection.Kill(m_DALInitconnection);
            }
        }



        public DataTable Personalbalance(string tcClientcode, int tnAngleselection)
        {
            DataTable dtbl = null;

            try
            {
                dtbl = new DataTable();
                Ldcommon.ldclasslibrary _objectConn = new Ldcommon.ldclasslibrary();
                financialsummary.finadetails _objectfinadetails = new financialsummary.finadetails();
                // The balance query is delegated to finadetails, which receives the shared
                // connection; the error check below reads gcErrormessage from that same
                // connection.
                dtbl = _objectfinadetails.Personalbalance(tcClientcode, tnAngleselection, m_DALInitconnection);
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);
                return dtbl;
            }
            catch (Exception ex)
            {
                // Callers receive a plain Exception carrying only the message, so the original
                // exception type and stack trace are not passed on.
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }

        }

        public DataTable GetRegionmaster(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring)
        {
            DataTable dtbl = null;

            try
            {
                dtbl = new DataTable();
                Ldcommon.ldclasslibrary _objectConn = new Ldcommon.ldclasslibrary();
                // Delegates to the Ldcommon library with the shared connection, then applies the
                // same gcErrormessage check as the other methods.
                dtbl = _objectConn.getRegionmaster(tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring, m_DALInitconnection);
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);
                return dtbl;
            }

            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }

        }

        public DataTable GetZonalMaster(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring)
        {
            DataTable dtbl = null;

            try
            {
                dtbl = new DataTable();
                Ldcommon.ldclasslibrary _objectConn = new Ldcommon.ldclasslibrary();
                // Follows the same pattern as GetRegionmaster, calling the zonal lookup instead.
                dtbl = _objectConn.getZonalmaster(tnAngleselection,tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring, m_DALInitconnection);
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);
                return dtbl;
            }

            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }

        }


        public int getCommodityFlag()
        {
            DataTable dtbl = null;

            try
            {
                // Stays 0 unless the query returns at least one row.
                int Commodity = 0;
                dtbl = new DataTable();
                // Asks the database function AddOns.ALLOW_COMMODITYSERVICES for the current user,
                // financial year and firm, joining FRMPARTY to match on the year.
                string qry = "Select AddOns.ALLOW_COMMODITYSERVICES(U.GCUser, FR.FINANCIALYEAR, U.GCFIRMNO) FROM Users U INNER JOIN FRMPARTY FR ON U.GCFIRMNO = FR.GCFirmno";
                // Each escaped value is closed by the leading quote of the next fragment, so the
                // three fragments together form three quoted literals.
                qry += " WHERE U.GCUser='" + EscapeSqlLiteral(m_CurrUserObj.UserName);
                qry += "' AND FR.FINANCIALYEAR='" + EscapeSqlLiteral(m_CurrUserObj.FinancialYear);
                qry += "' AND U.GCFIRMNO='" + EscapeSqlLiteral(m_CurrUserObj.FirmNumber) + "'";
                dtbl = m_DALInitconnection.Ld_Datatable(qry);
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);
                if (dtbl != null && dtbl.Rows.Count > 0)
                    Commodity = Convert.ToInt32(dtbl.Rows[0][0]);
                return Commodity;
            }

            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }

        }

        /// <summary>used to get the financial years</summary>
        public DataTable getFinancialyearlist(string tcFirmfilter)
        {
            DataTable dtTable = new DataTable();
            string strSQL = string.Empty;
            try
            {
                string strFirmfilter = string.Empty; 

                if (!string.IsNullOrEmpty(tcFirmfilter))
                {
                    // A comma-separated list becomes an IN list. For example, "01,02" is escaped,
                    // then each comma becomes "','", giving IN('01','02').
                    strFirmfilter = " AND G.GCFIRMNO IN('" + EscapeSqlLiteral(tcFirmfilter).Replace(",", "','") + "')";
                }

                // The outer select starts from dual and left-joins the derived table F on the
                // always-true 'a' = 'a'. It therefore returns every row of F, or a single row of
                // nulls if F is empty.
                strSQL = "SELECT F.GCFirmno, F.GCName AS Firmname FROM dual LEFT OUTER JOIN ";
                strSQL += "(SELECT  G.GCFIRMNO, G.GCName ";
                strSQL += "FROM Users U ";
                strSQL += "INNER JOIN FRMPARTY FR ";
                strSQL += "ON U.GCFIRMNO = FR.GCFirmno ";
                strSQL += "AND U.GCEnteredBy = FR.GCEnteredBy ";
                // Builds the FRMPARTY year from the user's year by dropping its first two
                // characters and prefixing '20'. For example, 'ab1234' becomes '201234'.
                strSQL += "AND '20' || SUBSTR(U.GCfinyear, 3) = FR.financialyear ";
                strSQL += "AND U.GCFIRMNO = FR.GCFirmno ";
                strSQL += "AND U.state = 1  ";
                strSQL += "AND FR.state = 1 ";
                strSQL += "INNER JOIN GROUPS G ";
                strSQL += "ON U.GCFIRMNO = G.GCFirmno  ";
                strSQL += "AND U.GCEnteredBy = G.GCEnteredBy  ";
                strSQL += "AND G.state = 1 ";
                // Only Users rows whose GCKEY is 'LDIFT' pass this join.
                strSQL += "AND U.GCKEY = 'LDIFT' ";
                // UserGroup is left-joined, so users without a matching group row are kept at this
                // stage.
                strSQL += "LEFT OUTER JOIN UserGroup UG ON U.GCFirmno = UG.Firmnumber ";
                strSQL += "AND U.GCFinYEAR = UG.FinancialYear ";
                strSQL += "AND U.GCUser = UG.GCUser ";
                strSQL += "WHERE U.GCUser ='" + EscapeSqlLiteral(m_CurrUserObj.UserName) + "'";
                strSQL += strFirmfilter;
                // A NULL Mailflag maps to 'true', so only rows whose Mailflag is exactly 'false'
                // are returned by this branch.
                strSQL += "AND (Case WHEN Mailflag IS NULL THEN 'true' WHEN Mailflag IS NOT NULL THEN Mailflag END) = 'false'";
                strSQL += "Union all ";
                // The union adds one row with firm number '00' and the company name for each
                // LocalDesk row, alongside the user's firms.
                strSQL += "Select '00', GCCompanyName As Firmname from LocalDesk) F ON 'a' = 'a' ";

                // Logs the SQL text before running it, then logs the row count after it runs.
                m_DALInitconnection.WriteToSqlLog("Load Financial Years", "", "", "", "", strSQL);
                dtTable = m_DALInitconnection.Ld_Datatable(strSQL);
                m_DALInitconnection.WriteToSqlLog("Load Financial Years", "", "", "", "", dtTable.Rows.Count.ToString());

                // The earliest and latest dtcreated values are logged only when the result has
                // rows and carries a column of that name.
                if (dtTable != null && dtTable.Rows.Count > 0 && dtTable.Columns.Contains("dtcreated"))
                {
                    //Log
                    m_DALInitconnection.WriteToSqlLog("Load Financial Years", "", "", "", "", dtTable.AsEnumerable().Min(prop => prop.Field<DateTime>("dtcreated")).ToString("dd/MM/yyyy HH:mm:ss"));
                    m_DALInitconnection.WriteToSqlLog("Load Financial Years", "", "", "", "", dtTable.AsEnumerable().Max(prop => prop.Field<DateTime>("dtcreated")).ToString("dd/MM/yyyy HH:mm:ss"));
                }
              
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);
                return dtTable;
            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }
        }


        public DataTable GetFirmMaster(string AddCond = "")
        {
            DataTable dtbl = null;

            try
            {
                dtbl = new DataTable();
                // Lists the firms the current user may open for the current financial year, with
                // the same Users/FRMPARTY/GROUPS joins as the financial-year query.
                string strSQL = "SELECT GF.GCFirmno,";
                strSQL += " GF.GCName AS Firmname";
                strSQL += " FROM Users U";
                strSQL += " INNER JOIN FRMPARTY FR";
                strSQL += " ON U.GCFIRMNO = FR.GCFirmno";
                strSQL += " AND U.GCEnteredBy = FR.GCEnteredBy";
                strSQL += " AND '20' || SUBSTR(U.GCfinyear, 3) = FR.financialyear";
                strSQL += " AND U.GCFIRMNO = FR.GCFirmno";
                strSQL += " AND U.state = 1 ";
                strSQL += "AND FR.state = 1";
                strSQL += " INNER JOIN GROUPS GF";
                strSQL += " ON U.GCFIRMNO = GF.GCFirmno ";
                strSQL += " AND U.GCEnteredBy = GF.GCEnteredBy  ";
                strSQL += " AND GF.state = 1";
                strSQL += " AND U.GCKEY = 'LDIFT'";
                strSQL += " WHERE U.GCUser='" + EscapeSqlLiteral(m_CurrUserObj.UserName);
                // AddCond is appended right after the closing quote, so it must start with a space
                // and its own AND or other connective.
                strSQL += "' AND FR.FINANCIALYEAR='" + EscapeSqlLiteral(m_CurrUserObj.FinancialYear) + "'" + AddCond;
                dtbl = m_DALInitconnection.Ld_Datatable(strSQL);
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                // Writes to the error log on every call, before the error check, using whatever
                // gcErrormessage currently holds.
                m_DALInitconnection.WriteToErrorLog(m_DALInitconnection.gcErrormessage, "", "GetFirmMaster", m_DALInitconnection.gcFirmnumber, m_DALInitconnection.gcUserid, "");
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);
                return dtbl;
            }

            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }

        }


        public DataTable GetFirmBank(string AddCond = "")
        {
            DataTable dtbl = null;

            try
            {
                dtbl = new DataTable();
                string strSQL = string.Empty;
                // Lists bank masters from custmast where Islocaldesk is 'v', ordered by party
                // name. The firm's ODINDEX setting is reported as BankIndex on every row.
                strSQL += "Select mas.GCParty as Bankname,mas.GCMqualifier as BankAccNo,Mas.GCMTags as Ifsccode,Gsetup.GCSettingValue AS BankIndex,";
                // Enabled is 'true' only when the setting value is 0. With the left join, a firm
                // that has no ODINDEX row gets NULL and therefore 'false'.
                strSQL += "Case WHEN Gsetup.GCSettingValue=0 then 'true' ELSE 'false' END AS Enabled ";
                strSQL += "From custmast Mas ";
                strSQL = strSQL + "Left Outer Join FrmSetup Gsetup On Gsetup.GCFirmNo = '" + EscapeSqlLiteral(m_CurrUserObj.FirmNumber) + "' And Gsetup.GCSettingName='ODINDEX' ";
                strSQL += "Where Mas.Islocaldesk = 'v' ";
                // Appends the operator filter built by the connection, with every occurrence of
                // the text ISLIVE renamed to MAMLIVE.
                strSQL += m_DALInitconnection.Loginoperatorfilter("Mas.", "Mas.", 1, true).Replace("ISLIVE", "MAMLIVE");
                // AddCond goes in before the ORDER BY, so it must be a WHERE-clause fragment with
                // a leading space.
                strSQL += AddCond;
                strSQL += "Order by Mas.GcParty ";
                dtbl = m_DALInitconnection.Ld_Datatable(strSQL);

                lcErrormessage = m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);
                return dtbl;
            }

            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }

        }


        public DataTable getAccountlisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcOrdercriteria, string tcMainstring, string tcSubstring)
        {
            DataTable dtbl = null;
            try
            {
                Ldcommon.ldclasslibrary _objectConn = new Ldcommon.ldclasslibrary();
                // The account list comes entirely from the Ldcommon library, which runs it on the
                // shared connection.
                dtbl = _objectConn.getAccountlisttable(tnAngleselection, tnDatasessionid, tcDbfalias, tcOrdercriteria, tcMainstring, tcSubstring, m_DALInitconnection);
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);
                return dtbl;
            }

            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }

        }


        public DataTable getSourceBankMaster(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, int tnOrder)
        {
            DataTable dtbl = null;
            try
            {
                string strSQL = string.Empty;
                // Wraps tcMainstring as a derived table, so that string must supply the inner
                // query and the closing parenthesis. BankIndex is ROWNUM, numbering rows 1, 2, 3
                // in the order the inner query returns them.
                strSQL += " SELECT GCParty AS BankName,GCMqualifier AS BankAccNo, GCMTags AS IfscCode, ROWNUM AS BankIndex,";
                // Enabled is 'true' only for rows whose ISLIVE is 'T'; any other value, including
                // NULL, gives 'false'.
                strSQL += " CASE WHEN ISLIVE = 'T' THEN 'true' ELSE 'false' END AS Enabled FROM (";
                strSQL += tcMainstring ;
                dtbl = m_DALInitconnection.Ld_Datatable(strSQL);
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);
                return dtbl;
            }

            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }

        }






    }
}
