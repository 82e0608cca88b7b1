/*
 * Supports offline order entry. It fetches closing market rates and company/book-type lists
 * through ldclasslibrary, loads joined mi_stt data for a refresh, and writes grid rows into
 * ldbatchclosure inside one Oracle transaction. The two lookup methods use the ldclasslibrary
 * connection set up by the constructor and call DBConnection.Kill in finally. GetRefreshData and
 * SaveOfflineEntry open their own OracleConnection from DBHelper.GetMyconn. Each public method
 * except SaveOfflineEntry logs the call through dalLDClassLibrary.OptionHistory. Bound values pass
 * through ToDbValue, so empty values become NULL.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;
using System.Data.Common;
using Ldcommon;

namespace DAL
{
    public class dalOfflineOrderEntry
    {
        private Database moDatabase;
        private string gcErrormessage;
        ldclasslibrary clsldLibrary = null;
        private modUser goUser;
        public dalOfflineOrderEntry(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            clsldLibrary = new ldclasslibrary();
            moDatabase = DBHelper.GetDatabase(CurrUserObj);
            string ret = DBConnection.Initconnection(CurrUserObj, clsldLibrary, "");
        }

        private modUser CurrUserObj { get { return goUser; } set { goUser = value; } }
        /// <summary>
        /// The arguments a, b and c are ignored, and the library is always called with 0, true and
        /// 0.
        /// </summary>
        public DataTable Closingmarketrate(int a,bool b,int c) 
        {
            DataTable dt = new DataTable();
            try
            {
                dt = clsldLibrary.Closingmarketrate(0,true,0);
                string cFuncName = ".Closing rate";
                int nDoesAlreadyExts = 81;
                dalLDClassLibrary dalLD = new dalLDClassLibrary(CurrUserObj);
                // Logging happens before the error checks, so the call is recorded even when the
                // lookup then fails.
                dalLD.OptionHistory("AldeRia Start", cFuncName, nDoesAlreadyExts, " ", "", "", 0, true);
                gcErrormessage = clsldLibrary.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage)) throw new Exception(gcErrormessage);
                // A null or empty table is treated as a failure, so a normal return always carries
                // at least one row.
                if (dt == null || dt.Rows.Count <= 0) throw new Exception("No Data Found In Market Rate Table!!");
                return dt;
            }
            catch (Exception ex)
            {
                // The rewrap keeps only the message text and drops the original exception type and
                // stack trace.
                throw new Exception(ex.Message);
            }
            finally
            {
                
                // Kill runs on success and on failure, after the return value has been chosen.
                DBConnection.Kill(clsldLibrary);
            }
        }

        public DataTable CompanyForExchange_Booktype(string tcExchangecode, string tcBooktypecode, int tnFullstkcode, string tcDbfalias, int tnIndexorder, int tnDatasessionid, string tcMainstring, int tnAngleselection) 
        {
            DataTable dt = new DataTable();
            try
            {

                dt = clsldLibrary.CompanyForExchange_Booktype(tcExchangecode, tcBooktypecode, tnFullstkcode, tcDbfalias, tnIndexorder, tnDatasessionid, tcMainstring, tnAngleselection);
                // The error text is read right after the lookup but checked only after the logging
                // call.
                gcErrormessage = clsldLibrary.gcErrormessage;
                string cFuncName = ".Closing rate";
                int nDoesAlreadyExts = 81;
                dalLDClassLibrary dalLD = new dalLDClassLibrary(CurrUserObj);
                dalLD.OptionHistory("AldeRia Start", cFuncName, nDoesAlreadyExts, " ", "", "", 0, true);
                if (ErrorHelper.HasError(gcErrormessage)) throw new Exception(gcErrormessage);
                // A lookup with no rows is reported as an exception rather than as an empty table.
                if (dt == null || dt.Rows.Count <= 0)throw new Exception(" No Company Detail Found In _Table!!");
               
               
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally 
            {
                
                DBConnection.Kill(clsldLibrary);
            }
        }
        public DataTable GetRefreshData(DateTime previousdate)
        {
            String strCon = string.Empty;
            string strSql = string.Empty;
            // This method uses a private OracleConnection, not the library's. It is opened before
            // the try, so a failed Open reaches the caller without the cleanup in finally.
            strCon = DBHelper.GetMyconn(CurrUserObj);
            OracleConnection con = new OracleConnection(strCon);
            con.Open();
            OracleTransaction objtrans = null;
            DataSet closingMarketRateDataset = new DataSet();
            try
            {
                DataTable dt = new DataTable();
                // The transaction is only begun and disposed. The query reads and writes nothing.
                objtrans = con.BeginTransaction();
                OracleCommand cmd = con.CreateCommand();
               
               
                strSql = string.Empty;
                // The query joins mi_stt to gen_cat on book-type code and exchange, and to
                // client_brok_details on firm and exchange. Book type 'D' is shown as DAY instead
                // of its gen_cat description.
                strSql = strSql + @"select trim(mi_stt.exchcode) as Exchange,trim(cl_base.exallowed) as Segment,trim(mi_stt.booktypecode) as BookType,
                            trim(mi_stt.scripcode) as ScriptCode,trim(mi_stt.scripname) as ScriptName,
                            (case when mi_stt.booktypecode = 'D' then 'DAY' else booktype.description end) as BookTypeDescription,mi_stt.lotsize as Lotsize,
                            mi_stt.searchname,mi_stt.scripgroup,mi_stt.definition ";
                strSql = strSql + @" from nsecashclient.mi_stt mi_stt 
                inner join nsecashclient.gen_cat booktype 
                on booktype.code = mi_stt.booktypecode and booktype.exchcode = mi_stt.exchcode  
                inner join nsecashclient.client_brok_details cl_base 
                on cl_base.firmid = mi_stt.firmid and cl_base.exchcode = mi_stt.exchcode ";
                strSql = strSql + @" where cl_base.firmid = :firmid ";
                strSql = strSql + @" and mi_stt.nsesymbol like :nsesymbol ";
                // decode keeps gen_cat rows with any non-null firmid when primaryserver is 0.
                // Otherwise only rows whose firmid equals the bound firm are kept.
                strSql = strSql + @" and booktype.firmid = decode(booktype.primaryserver,0,booktype.firmid,:firmid) ";
                strSql = strSql + @" order by ScriptCode,BookType";


                DataTable dtMaster = new DataTable();
                // The adapter is stored on the shared library object, replacing whatever
                // moDataadapter held before.
                clsldLibrary.moDataadapter = new OracleDataAdapter(strSql, con);
                // BindByName lets the one firmid parameter supply both :firmid placeholders in the
                // query.
                clsldLibrary.moDataadapter.SelectCommand.BindByName = true;
                clsldLibrary.moDataadapter.SelectCommand.Parameters.Add(new OracleParameter("firmid", ToDbValue(CurrUserObj.FirmNumber)));
                // The LIKE pattern is the DateTime's culture-dependent Convert.ToString text plus
                // a trailing %, so rows match when nsesymbol starts with that text.
                clsldLibrary.moDataadapter.SelectCommand.Parameters.Add(new OracleParameter("nsesymbol", Convert.ToString(previousdate) + "%"));
                clsldLibrary.moDataadapter.Fill(dtMaster);
                string cFuncName = ".Offline Order Entry : Refresh";
                int nDoesAlreadyExts = 81;
                dalLDClassLibrary dalLD = new dalLDClassLibrary(CurrUserObj);
                dalLD.OptionHistory("AldeRia Start", cFuncName, nDoesAlreadyExts, " ", "", "", 0, true);
                return dtMaster;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
               
                strSql = string.Empty;
                closingMarketRateDataset = null;
                DBConnection.Kill(clsldLibrary);
                if (objtrans != null) objtrans.Dispose();
                // The private connection is disposed on every exit once it has been opened.
                con.Dispose();
            }
        }
        public string SaveOfflineEntry(ModOfflineOrderEntry formParam, List<ModOfflineOrderEntryGrid> gridParam)
        {
            string retMessage = string.Empty;
            string strCon = string.Empty;
            string strError = string.Empty;
            strCon = DBHelper.GetMyconn(CurrUserObj);
            OracleConnection con = new OracleConnection(strCon);
            // The connection is opened before the try, so a connection failure reaches the caller
            // without passing through the rollback handling.
            con.Open();
            OracleTransaction objtrans = null;
            DataSet closingMarketRateDataset = new DataSet();
            try
            {
                
                objtrans = con.BeginTransaction();
                OracleCommand cmd = con.CreateCommand();
                // The next transaction number is one above the current maximum in ldbatchclosure.
                // nvl turns an empty table into 0, so the first row then gets 1.
                strError += @"select nvl(max(transactno),0)  from ldbatchclosure";
                cmd.CommandText = strError;
                int transactno = Convert.ToInt32(cmd.ExecuteScalar()) + 1;
                if (transactno == 0)
                {
                       transactno = 1;
                }
                strError = string.Empty;
                cmd.CommandType = CommandType.Text;
                cmd.Transaction = objtrans;
                cmd.Connection = con;
                // Parameters are matched to placeholders by name, not by position.
                cmd.BindByName = true;
                // Each grid row becomes one insert with its own transactno, all under one
                // transaction. A failure on any row rolls back every earlier row of this call. An
                // empty list inserts nothing and still commits and reports success.
                foreach (ModOfflineOrderEntryGrid item in gridParam)
                {
                    strError += @"insert into ldbatchclosure (transactiondate,firmid,cscriptcode,cclientcode,exchcode,booktype,setno,cbsflag,quantity,batchnumber,transactno,price,ordertype,
                                    ENTDT,ENTUSERID,ACKDT,ACKUSERID,CSOURCE,CIPADDRESS,CPROCESSFLAG,LASTPROCESSDT,CNARRATION,CSETTLETYPE,CPREVTRANSDATE,DENTRYTIME) values (";
                    // Both dates are sent as dd-MMM-yyyy text and parsed back with DD-MON-YYYY, so
                    // the month abbreviation produced by ToString has to be one TO_DATE accepts.
                    strError += @"TO_DATE(:transactiondate, 'DD-MON-YYYY') ,";
                    strError += ":firmid,";
                    strError += ":cscriptcode,";
                    strError += ":cclientcode,";
                    strError += ":exchcode,";
                    strError += ":booktype,";
                    strError += ":setno,";
                    strError += ":cbsflag, ";
                    strError += ":quantity, ";
                    strError += ":batchnumber,";
                    strError += ":transactno, ";
                    strError += ":price, ";
                    strError += ":ordertype, ";
                    // The entry time, source 'W', process flag 0 and the remaining fixed columns
                    // are written as literals. In Oracle, '' is stored as NULL.
                    strError += "SYSDATE,";
                    strError += ":username,";
                    strError += "'',";
                    strError += "'',";
                    strError += "'W',";
                    strError += "'',";
                    strError += "0,";
                    strError += "'',";
                    strError += "'',";
                    strError += "'',";
                    strError += @"TO_DATE(:prevtransdate, 'DD-MON-YYYY'),";
                    strError += "SYSDATE)";

                    cmd.CommandText = strError;
                    // Clearing is needed because the same command object is reused for every row.
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(new OracleParameter("transactiondate", formParam.TransactionDate.ToString("dd-MMM-yyyy")));
                    cmd.Parameters.Add(new OracleParameter("firmid", ToDbValue(CurrUserObj.FirmNumber)));
                    cmd.Parameters.Add(new OracleParameter("cscriptcode", ToDbValue(item.ScriptCode)));
                    cmd.Parameters.Add(new OracleParameter("cclientcode", ToDbValue(item.clientCode)));
                    cmd.Parameters.Add(new OracleParameter("exchcode", ToDbValue(formParam.Exchcode)));
                    cmd.Parameters.Add(new OracleParameter("booktype", ToDbValue(formParam.BookType)));
                    cmd.Parameters.Add(new OracleParameter("setno", ToDbValue(formParam.Settlement)));
                    cmd.Parameters.Add(new OracleParameter("cbsflag", ToDbValue(item.BS)));
                    cmd.Parameters.Add(new OracleParameter("quantity", ToDbValue(item.Quantity)));
                    cmd.Parameters.Add(new OracleParameter("batchnumber", ToDbValue(formParam.BatchNumber)));
                    cmd.Parameters.Add(new OracleParameter("transactno", ToDbValue(transactno)));
                    cmd.Parameters.Add(new OracleParameter("price", ToDbValue(item.Price)));
                    cmd.Parameters.Add(new OracleParameter("ordertype", ToDbValue(item.OT)));
                    cmd.Parameters.Add(new OracleParameter("username", ToDbValue(CurrUserObj.UserName)));
                    cmd.Parameters.Add(new OracleParameter("prevtransdate", formParam.PreviousTransactionDtae.ToString("dd-MMM-yyyy")));
                    int count = cmd.ExecuteNonQuery();
                    // For example, with a stored maximum of 41, three grid rows receive 42, 43 and
                    // 44.
                    transactno++;
                    strError = string.Empty;
                }
                objtrans.Commit();
                cmd.Dispose();
                cmd = null;
                retMessage = "Successfully inserted data into table";
            }
            catch (Exception ex)
            {
                // Rollback undoes every row this call has inserted so far.
                objtrans.Rollback();
                // A message starting with "Abondant Transaction" is replaced by a fixed retry
                // prompt. Any other failure is rethrown with its message text only.
                if (ex.Message.StartsWith("Abondant Transaction"))
                {
                    throw new Exception("Abondant Transaction, Try again ");
                }
                else
                {
                    throw new Exception(ex.Message);
                }
            }
            finally
            {
                if (objtrans != null) objtrans.Dispose();
                con.Dispose();
            }
            return retMessage;
        }

        /// <summary>
        /// Converts any value to text and maps null or empty text to DBNull, so blank fields are
        /// stored as NULL. Other values, numbers included, are bound as strings: for example, 0
        /// becomes "0".
        /// </summary>
        private static object ToDbValue(object value)
        {
            string text = Convert.ToString(value);
            return string.IsNullOrEmpty(text) ? (object)DBNull.Value : text;
        }
    }
}
