/*
 * Reads and saves the demat (DP) account mappings of clients for the firm of the current user.
 * Each read method builds a SQL string, runs it through the Enterprise Library database chosen for
 * that user and returns a DataSet, disposing the command in a finally block. GetdpidDetails writes
 * a mapping through a stored procedure and returns a status string instead of throwing. The
 * constructor must run first, since every method uses m_AldeRiaDB and CurrUserObj, which it sets.
 * Text values are quoted into the SQL through EscapeSqlValue, while FirmNumber is inserted as it
 * stands.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using Model;
using System.IO;
using System.Security.Cryptography;

namespace DAL
{
    public partial class dalclientdpidmaster
    {
        /// <summary>
        /// Database resolved once per instance from the current user and shared by every query and
        /// the stored procedure call below.
        /// </summary>
        Database m_AldeRiaDB;
        string strqry;
        private Model.modUser m_CurrUserObj;
        ldclasslibrary lDclasslibrary = null;

        public dalclientdpidmaster(Model.modUser vCurrUserObj)
        {
            lDclasslibrary = new ldclasslibrary();
            // Assigned before GetDatabase, because that call reads CurrUserObj to pick the
            // database.
            CurrUserObj = vCurrUserObj;
            m_AldeRiaDB = DBHelper.GetDatabase(CurrUserObj);
        }

        private Model.modUser CurrUserObj
        {
            get
            {
                return m_CurrUserObj;
            }
            set
            {
                m_CurrUserObj = value;
            }
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside its quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil; null stays null, and null concatenates as empty text, so the clause
        /// becomes = ''.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns the DP mappings of the firm, either all of them (AllRecords false) or those of
        /// one client (AllRecords true). In both shapes count(*) over() repeats the total row count
        /// in every row as reccount. Count is set to 0 and not changed afterwards, so callers read
        /// the total from reccount. Exceptions are not caught; they propagate after the command is
        /// disposed, and in that case no history entry is written.
        /// </summary>
        public DataSet GetClientDPID(Nullable<int> vRecordnumber, bool AllRecords, string ccliencode, out int Count)
        {

            DataSet dsResults = new DataSet();
            DbCommand objCommand = null;
            string queryExecutorname = string.Empty;
            string lcQry = string.Empty;
            string qry = string.Empty;
            ldclasslibrary lclasslibrary = new ldclasslibrary();

            // Initconnection receives the same lclasslibrary instance whose Loginoperatorfilter is
            // appended below, so it is called before the query is built.
            DBConnection.Initconnection(CurrUserObj, lclasslibrary, "");
            try
            {
                Count = 0;
                // This branch ignores ccliencode and returns every mapping of the firm, narrowed
                // by the operator filter.
                if (AllRecords == false)
                {
                    lcQry = "";
                    lcQry = lcQry + " Select count(*) over() as reccount, dpid,dpcode,entrydate,userentered,terminal";
                    lcQry = lcQry + ",benacno ,cdslpoaid ,cdslpoacode,cdsldpid ,cdsldpcode ,cdslcltaccno";
                    lcQry = lcQry + ",drcostmin ,drcostminper ,crcostmin ,crcostminper ,pledgecostmin";
                    lcQry = lcQry + ",pledgecostminper ,unpledgecostmin,unpledgecostminper ,holdingcost";
                    lcQry = lcQry + ",dpdetail ,lastediteddt";
                    lcQry = lcQry + ",lasteditedby ,lastediteddevice ,authorisedon ,reason ,authorisenote ,authorise ";
                    lcQry = lcQry + ",nsdldpid ,nsdlpoaid ,nsdlpoacode,isnsdlpoaacc ,loginlogouttype ";
                    // The "1=1" lets every later condition start with " and".
                    lcQry = lcQry + " from qry_ClientmstDpmapMster where 1=1 and LoginDMPCODE = '" + CurrUserObj.FirmNumber + "'";
                    lcQry += lclasslibrary.Loginoperatorfilter("loginname", "logindmpcode", 1, true);
                    // QueryCreator receives the finished query wrapped in a one-element array, and
                    // its result replaces lcQry.
                    string[] lastrArray = { lcQry };
                    lcQry = DBHelper.QueryCreator(lastrArray);
              
                }
                else
                {
                    // The inner query numbers its rows by dpid as RowNo and applies distinct. The
                    // outer select then counts the remaining rows, so reccount reflects the rows
                    // left after distinct.
                    lcQry = "Select count(*) over() as reccount,* from ";
                    lcQry = lcQry + "( Select distinct ROW_NUMBER() OVER(ORDER BY dpid) AS RowNo";
                    lcQry = lcQry + ",dpid,dpcode,entrydate,userentered,terminal";
                    lcQry = lcQry + ",benacno ,cdslpoaid ,cdslpoacode,cdsldpid ,cdsldpcode ,cdslcltaccno";
                    lcQry = lcQry + ",drcostmin ,drcostminper ,crcostmin ,crcostminper ,pledgecostmin";
                    lcQry = lcQry + ",pledgecostminper ,unpledgecostmin,unpledgecostminper ,holdingcost";
                    lcQry = lcQry + ",dpdetail ,lastediteddt";
                    lcQry = lcQry + ",lasteditedby ,lastediteddevice ,authorisedon ,reason ,authorisenote ,authorise ";
                    lcQry = lcQry + ",nsdldpid ,nsdlpoaid ,nsdlpoacode,isnsdlpoaacc ,loginlogouttype  ";
                    lcQry = lcQry + " from qry_ClientmstDpmapMster where 1=1 and LoginDMPCODE = '" + CurrUserObj.FirmNumber + "'";
                    // The client filter is used only in this branch, and the operator filter is
                    // not applied here.
                    lcQry = lcQry + " and clientcode = '" + EscapeSqlValue(ccliencode) + "') t";
                }
                objCommand = m_AldeRiaDB.GetSqlStringCommand(lcQry);
                // Two result cursors are registered on the command, while the other queries in
                // this class register only RESULTS_CUR.
                DBHelper.AddCursor(ref objCommand, Constants.RESULTS_CUR);
                DBHelper.AddCursor(ref objCommand, Constants.RESULTS_CUR1);
                dsResults = m_AldeRiaDB.ExecuteDataSet(objCommand);

                // An empty client code is logged as "New Entry". A null code does not equal
                // string.Empty, so it falls to the second branch and is logged as empty text.
                string Logquerystring3 = "ClientCodes of ClientDetails Modifiy: " + (ccliencode == string.Empty ? "New Entry" : ccliencode);
                short Logapplicationcode3 = 1385;

                // The history entry is written only after the query has succeeded, and it uses a
                // fixed application code.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(Constants.CLIENTCODE, Logquerystring3, Logapplicationcode3, Constants.BLANKSTRING, "", "", 0, true);

            }
            finally
            {
                if (objCommand != null)
                    objCommand.Dispose();

            }
            return dsResults;
        }

        /// <summary>
        /// Returns the DP rows of one client within the firm, narrowed by the operator filter and
        /// ordered by dpid, with the total repeated in reccount.
        /// </summary>
        public DataSet GetDPMasterGrid(string lcClientCode)
        {

            DataSet dsResults = new DataSet();
            DbCommand objCommand = null;
            string queryExecutorname = string.Empty;
            string lcQry = string.Empty;
            string qry = string.Empty;
            ldclasslibrary lclasslibrary = new ldclasslibrary();
            DBConnection.Initconnection(CurrUserObj, lclasslibrary, "");
            try
            {
                lcQry = "Select count(*) over() as reccount,dpid,dpcode,drcostmin,drcostminper,crcostmin,crcostminper ,";
                lcQry += "pledgecostmin,pledgecostminper,unpledgecostmin,unpledgecostminper,holdingcost,dpdetail,";
                lcQry += "benacno,cdslpoaid,cdslpoacode,cdsldpid,cdsldpcode,cdslcltaccno,nsdldpid,nsdlpoaid,nsdlpoacode,";
                lcQry += "isnsdlpoaacc,loginlogouttype";
                lcQry += " from qry_ClientmstDpmapMster where clientcode = '" + EscapeSqlValue(lcClientCode) + "' and logindmpcode = '" + CurrUserObj.FirmNumber + "'";
                lcQry += lclasslibrary.Loginoperatorfilter("loginname", "logindmpcode", 1, true);
                // The order by is appended after the operator filter so that it stays the last
                // clause of the statement.
                lcQry += " order by dpid";
                objCommand = m_AldeRiaDB.GetSqlStringCommand(lcQry);
                DBHelper.AddCursor(ref objCommand, Constants.RESULTS_CUR);
                dsResults = m_AldeRiaDB.ExecuteDataSet(objCommand);

            }
            finally
            {
                if (objCommand != null)
                    objCommand.Dispose();

            }
            return dsResults;
        }


        /// <summary>
        /// Fetches one DP master row by dpid, together with its special account code and name from
        /// Tblspaccts. The firm condition sits in the ON clause of the left join, so it only limits
        /// which Tblspaccts rows match; it never removes tbldpmaster rows. benacno, cdslpoaid and
        /// cdslpoacode are selected both raw and wrapped in isnull(...,''), so the DataSet holds
        /// two columns for each.
        /// </summary>
        public DataSet GetDPMaster(string dpid)
        {

            DataSet dsResults = new DataSet();
            DbCommand objCommand = null;
            string queryExecutorname = string.Empty;
            string lcQry = string.Empty;
            string qry = string.Empty;


            try
            {
                lcQry = "select a.dpcode,a.details,tmpspacctid, b.tmpspacctcode,tmpspname,BENACNO,cdslpoaid,cdslpoacode,";
                lcQry = lcQry + "isnull(benacno,'') as benacno,isnull(cdslpoaid,'') as cdslpoaid,isnull(cdslpoacode,'') as cdslpoacode,";
                lcQry = lcQry + "cdsldpid,cdsldpcode,cdslcltaccno,nsdldpid,nsdlpoaid,nsdlpoacode,isnsdlpoaacc";
                lcQry = lcQry + " from tbldpmaster a ";
                lcQry = lcQry + " left join Tblspaccts b on a.tmpspacctid = b.tmpspacctno";
                lcQry = lcQry + " and logindmpcode = '" + CurrUserObj.FirmNumber + "'";
                lcQry = lcQry + " where a.dpid = '" + EscapeSqlValue(dpid) + "'";

                objCommand = m_AldeRiaDB.GetSqlStringCommand(lcQry);
                DBHelper.AddCursor(ref objCommand, Constants.RESULTS_CUR);
                dsResults = m_AldeRiaDB.ExecuteDataSet(objCommand);
            }
            finally
            {
                if (objCommand != null)
                    objCommand.Dispose();

            }
            return dsResults;
        }

        /// <summary>
        /// Proposes the next dpid for the firm as the highest numeric dpid plus one; for example, a
        /// highest dpid of 41 yields 42. When the firm has no rows, max returns NULL and the dpid
        /// column is NULL. A dpid that is not numeric makes the convert raise a database error.
        /// </summary>
        public DataSet getDPMaster()
        {

            DataSet dsResults = new DataSet();
            DbCommand objCommand = null;
            string queryExecutorname = string.Empty;
            string lcQry = string.Empty;
            string qry = string.Empty;


            try
            {
                lcQry = "Select max(convert(int,dpid))+1  as dpid from qry_ClientmstDpmapMster";
                lcQry = lcQry + " where logindmpcode = '" + CurrUserObj.FirmNumber + "'";

                objCommand = m_AldeRiaDB.GetSqlStringCommand(lcQry);
                DBHelper.AddCursor(ref objCommand, Constants.RESULTS_CUR);
                dsResults = m_AldeRiaDB.ExecuteDataSet(objCommand);
            }
            finally
            {
                if (objCommand != null)
                    objCommand.Dispose();

            }
            return dsResults;
        }

        /// <summary>
        /// Lists the distinct demat accounts of one client in the firm from QRY_CLIENTDIRMAPMSTER,
        /// covering both the CDSL and NSDL columns.
        /// </summary>
        public DataSet getDematDetails(string tcClientcode)
        {

            DataSet dsResults = new DataSet();
            DbCommand objCommand = null;
            string queryExecutorname = string.Empty;
            string lcQry = string.Empty;
            string qry = string.Empty;


            try
            {
                lcQry = "select distinct tmpspacctcode,benacno,tmpspname,cdslpoaid,cdslpoacode,cdsldpid,cdsldpcode,cdslcltaccno";
                lcQry = lcQry + ",nsdldpid,nsdlpoaid,nsdlpoacode,isnsdlpoaacc ";
                lcQry = lcQry + " from QRY_CLIENTDIRMAPMSTER where 1=1";
                lcQry = lcQry + " and clientcode = '" + EscapeSqlValue(tcClientcode) + "'";
                lcQry = lcQry + " and LOGINDMPCODE = '" + CurrUserObj.FirmNumber + "'";

                objCommand = m_AldeRiaDB.GetSqlStringCommand(lcQry);
                DBHelper.AddCursor(ref objCommand, Constants.RESULTS_CUR);
                dsResults = m_AldeRiaDB.ExecuteDataSet(objCommand);
            }
            finally
            {
                if (objCommand != null)
                    objCommand.Dispose();

            }
            return dsResults;
        }

        /// <summary>
        /// Saves one DP mapping through the stored procedure. It returns Constants.SUCCESSFULSAVE
        /// on success, and otherwise the message of any exception, so callers compare the result
        /// with that constant. The ACTION value comes from vAddressParam.icuseraction, not from
        /// UserAction.
        /// </summary>
        public string GetdpidDetails(ClientmasterSplitdpid vAddressParam, string UserAction)
        {
            string lcReturnResult = null;

            DbCommand objCommand = null;

            try
            {
                string logquerystring = string.Empty;

                // A null vAddressParam is still logged. Reading its fields afterwards throws, and
                // that exception is caught below, so its message becomes the return value.
                if (vAddressParam != null)
                {
                    string Clientcode = Convert.ToString(vAddressParam.icclientcode);
                    string ArcDpid = Convert.ToString(vAddressParam.icclientdpid);
                    string ArcDpcode = Convert.ToString(vAddressParam.icclientdpcode);

                    logquerystring = "Clientcode:" + Clientcode + ",Dpid:" + ArcDpid + ",Dpcode:" + ArcDpcode;
                }
                else
                    logquerystring = "No value Coming";

                string Logquerystring2 = logquerystring;
                int Logapplicationcode2 = 1385;

                // The history entry is written before the procedure runs, so an attempt is logged
                // even when the save then fails.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(Constants.DPMASTER, Logquerystring2, Logapplicationcode2, Constants.BLANKSTRING, "", "", 0, true);

                objCommand = m_AldeRiaDB.GetStoredProcCommand(Constants.USP_CLIENTDPID);

                m_AldeRiaDB.AddInParameter(objCommand, "FIRMNUMBER", DbType.String, vAddressParam.icfirmnumber);
                m_AldeRiaDB.AddInParameter(objCommand, "ACTION", DbType.String, vAddressParam.icuseraction);
                // Only the first four characters of FinancialYear are passed; a shorter value
                // throws, and that exception is returned as its message.
                m_AldeRiaDB.AddInParameter(objCommand, "YEAR", DbType.String, CurrUserObj.FinancialYear.Substring(0, 4));
                m_AldeRiaDB.AddInParameter(objCommand, "CLIENTCODE", DbType.String, vAddressParam.icclientcode);
                m_AldeRiaDB.AddInParameter(objCommand, "TERMINALID", DbType.String, vAddressParam.iccterminal);
                // Blank or whitespace-only text values are sent as Constants.SPACE rather than
                // null or empty. DPDETAIL is the exception and is passed as it stands.
                m_AldeRiaDB.AddInParameter(objCommand, "DPID", DbType.String, string.IsNullOrWhiteSpace(vAddressParam.icclientdpid) ? Constants.SPACE : vAddressParam.icclientdpid);
                m_AldeRiaDB.AddInParameter(objCommand, "DPCODE", DbType.String, string.IsNullOrWhiteSpace(vAddressParam.icclientdpcode) ? Constants.SPACE : vAddressParam.icclientdpcode);
                m_AldeRiaDB.AddInParameter(objCommand, "BENACNO", DbType.String, string.IsNullOrWhiteSpace(vAddressParam.icclientbenac) ? Constants.SPACE : vAddressParam.icclientbenac);
                // The cost fields are passed as doubles directly from vAddressParam.
                m_AldeRiaDB.AddInParameter(objCommand, "DRCOSTMIN", DbType.Double, vAddressParam.icdrcostmin);
                m_AldeRiaDB.AddInParameter(objCommand, "DRCOSTMINPER", DbType.Double, vAddressParam.icdrcostminper);
                m_AldeRiaDB.AddInParameter(objCommand, "CRCOSTMIN", DbType.Double, vAddressParam.iccrcostmin);
                m_AldeRiaDB.AddInParameter(objCommand, "CRCOSTMINPER", DbType.Double, vAddressParam.iccrcostminper);
                m_AldeRiaDB.AddInParameter(objCommand, "PLEDGECOSTMIN", DbType.Double, vAddressParam.icpledgecostmin);
                m_AldeRiaDB.AddInParameter(objCommand, "PLEDGECOSTMINPER", DbType.Double, vAddressParam.icpledgecostminper);
                m_AldeRiaDB.AddInParameter(objCommand, "UNPLEDGECOSTMIN", DbType.Double, vAddressParam.icunpledgecostmin);
                m_AldeRiaDB.AddInParameter(objCommand, "UNPLEDGECOSTMINPER", DbType.Double, vAddressParam.icunpledgecostminper);
                m_AldeRiaDB.AddInParameter(objCommand, "HOLDINGCOST", DbType.Double, vAddressParam.icholdingcost);
                m_AldeRiaDB.AddInParameter(objCommand, "DPDETAIL", DbType.String, vAddressParam.icDpDeatil);
                m_AldeRiaDB.AddInParameter(objCommand, "NSDLPOAID", DbType.String, (string.IsNullOrWhiteSpace(vAddressParam.icnsdlpoaid)) ? Constants.SPACE : vAddressParam.icnsdlpoaid);
                m_AldeRiaDB.AddInParameter(objCommand, "NSDLPOACODE", DbType.String, (string.IsNullOrWhiteSpace(vAddressParam.icnsdlpoacode)) ? Constants.SPACE : vAddressParam.icnsdlpoacode);
                m_AldeRiaDB.AddInParameter(objCommand, "CDSLPOAID", DbType.String, (string.IsNullOrWhiteSpace(vAddressParam.iccsdslpoaid)) ? Constants.SPACE : vAddressParam.iccsdslpoaid);
                m_AldeRiaDB.AddInParameter(objCommand, "CDSLPOACODE", DbType.String, (string.IsNullOrWhiteSpace(vAddressParam.iccdslpoacode)) ? Constants.SPACE : vAddressParam.iccdslpoacode);
                // The procedure returns no rows, so success is judged only by the absence of an
                // exception.
                m_AldeRiaDB.ExecuteNonQuery(objCommand);
                lcReturnResult = Constants.SUCCESSFULSAVE;
            }
            catch (Exception lcError)
            {
                lcReturnResult = lcError.Message;
            }
            finally
            {
                if (objCommand != null)
                    objCommand.Dispose();

            }
            return lcReturnResult;
        }

        /// <summary>
        /// Appends one line to a text file whose path is the download path followed by the literal
        /// file name. Opening with append set to true creates the file if it is absent.
        /// </summary>
        private void WriteDownloadLog(string read)
        {
            string path = "c:\\ARQ_Error_Log.txt";
            string FilePath = bllBase.getDownloadPath() + path.ToString().Trim();
            System.IO.StreamWriter file = new System.IO.StreamWriter(FilePath, true);
            try
            {
                file.WriteLine(read);
            }
            finally
            {
                // Disposing the writer flushes the line and releases the file, even when WriteLine
                // throws.
                if (file != null)
                    ((IDisposable)file).Dispose();
            }
        }
    }
}
