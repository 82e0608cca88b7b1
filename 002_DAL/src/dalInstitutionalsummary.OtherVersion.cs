/*
 * Data access for the institutional summary screens. It fills a breakup table through Oracle
 * stored procedures and reads it back, deletes one contract's rows from that table, and hands
 * block file generation to an exchange contract helper. Every method works through one shared
 * library object created in the constructor. That object carries the Oracle connection, the firm
 * number and year, and the last error text. Errors from the upload and the helper are reported
 * through that object's gcErrormessage, not as exceptions, so each caller copies it and throws
 * when ErrorHelper.HasError reports one.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Linq;
using System.Data;
using System.Data.OleDb;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Web;
using alderia.BLL;
using System.Web.UI;
using System.Web.UI.WebControls;
using Z.Utility;
using Model;
using alderia.Common;
using Oracle.ManagedDataAccess.Client;
using System.Data.Common;

namespace DAL
{
    /// <summary>
    /// Each instance is bound to one user, whose modUser object selects both the library connection
    /// and the Enterprise Library database.
    /// </summary>
    public class dalInstitutionalsummary
    {
        private Database gDatabase;
        /// <summary>
        /// Holds the error text last copied from objLDClassLibrary, so it can be checked and thrown
        /// as an exception.
        /// </summary>
        private string gcErrormessage;
        private Model.modUser gCurrUserObj;
        
        /// <summary>
        /// Shared by every method here and passed to the upload, to the contract helper and to
        /// DBConnection.Kill. Its gcConn, gcFirmnumber, gcFinancialyear and gcErrormessage are read
        /// directly.
        /// </summary>
        Ldcommon.ldclasslibrary objLDClassLibrary = null;

        /// <summary>
        /// The library object must exist before Initconnection, which receives it together with the
        /// connection name "FTNSE_OPERATION". The Database is resolved only after that.
        /// </summary>
        public dalInstitutionalsummary(Model.modUser vCurrUserObj)
        {
            objLDClassLibrary = new Ldcommon.ldclasslibrary();

            CurrUserObj = vCurrUserObj;
            DBConnection.Initconnection(CurrUserObj, objLDClassLibrary, "FTNSE_OPERATION");
            gDatabase = DBHelper.GetDatabase(CurrUserObj);
        }

        private Model.modUser CurrUserObj
        {
            get { return gCurrUserObj; }
            set { gCurrUserObj = value; }
        }

        /// <summary>
        /// Doubles each single quote so the value fits inside a SQL string literal. For example,
        /// O'Neil becomes O''Neil. A null stays null, and C# concatenation turns null into an empty
        /// string, so the literal becomes ''.
        /// </summary>
        private static string QuoteSql(string tcValue)
        {
            return tcValue == null ? null : tcValue.Replace("'", "''");
        }

        //Get Omgeobreakup Data
        public System.Data.DataTable GetOmgeoBreakup(string tcExchcode, string tcBooktype
                                    , string tcBooktypecode
                                    , int tnSettlement
                                    , DateTime tdTrandate
                                    , string tcNewfilename
                                    , Model.GetDirPath tcOutputlocation)
        {
            string vcLastOperation = string.Empty;
            string lcSQLCmd = string.Empty;
            DbCommand lDbCommand = null;
            DataSet lDataSet = null;

            // The Database is fetched again here rather than reusing the one set in the
            // constructor.
            gDatabase = DBHelper.GetDatabase(CurrUserObj);

            string tcOutputlocationt = tcOutputlocation.DirPath;
            string ftpLocation = bllBase.getDownloadPath();

            // The file upload runs before either procedure. Its outcome is known only through the
            // library's gcErrormessage, which is checked next.
            ftpservertransfer.WebRequestput.Serverfileupload("", ftpLocation + tcNewfilename, tcNewfilename, objLDClassLibrary);
            gcErrormessage = objLDClassLibrary.gcErrormessage;

            // A reported upload error stops the method before any procedure runs.
            if (ErrorHelper.HasError(gcErrormessage))
            {
                throw new System.Exception(gcErrormessage);
            }

            string lcStatement = string.Empty;

            OracleCommand lOracleCommand = objLDClassLibrary.gcConn.CreateCommand();
            try
            {
                // The first procedure gets eight parameters: firm number, financial year, scheme,
                // book type, book type code, settlement, file name and the output directory path.
                lOracleCommand.CommandText = "LSERVERDEV.EOD_GEO_PACK.FT_EOD_OMNIpx";

                lOracleCommand.CommandType = CommandType.StoredProcedure;

                OracleParameter lParam1 = new OracleParameter("FIRMNUMBER", OracleDbType.Char, 10);
                lParam1.Value = objLDClassLibrary.gcFirmnumber;
                lOracleCommand.Parameters.Add(lParam1);

                OracleParameter lParam2 = new OracleParameter("FIRMYEAR", OracleDbType.Char, 9);
                lParam2.Value = objLDClassLibrary.gcFinancialyear;
                lOracleCommand.Parameters.Add(lParam2);

                OracleParameter lParam3 = new OracleParameter("NSCH", OracleDbType.Char, 100);
                lParam3.Value = tcExchcode;
                lOracleCommand.Parameters.Add(lParam3);

                OracleParameter lParam4 = new OracleParameter("CBKT", OracleDbType.Char, 100);
                lParam4.Value = tcBooktype;
                lOracleCommand.Parameters.Add(lParam4);

                OracleParameter lParam5 = new OracleParameter("CBKTCD", OracleDbType.Char, 100);
                lParam5.Value = tcBooktypecode;
                lOracleCommand.Parameters.Add(lParam5);

                OracleParameter lParam6 = new OracleParameter("CNSTRNO", OracleDbType.NChar, 100);
                lParam6.Value = tnSettlement;
                lOracleCommand.Parameters.Add(lParam6);

                OracleParameter lParam7 = new OracleParameter("CFILENAME", OracleDbType.Char, 100);
                lParam7.Value = tcNewfilename;
                lOracleCommand.Parameters.Add(lParam7);

                OracleParameter lParam8 = new OracleParameter("vcPathname", OracleDbType.Char, 100);
                lParam8.Value = tcOutputlocationt;
                lOracleCommand.Parameters.Add(lParam8);

                int lresult = lOracleCommand.ExecuteNonQuery();

                // The same command runs a second procedure. Clearing the parameters and re-adding
                // the first six objects in their original order matters, because ODP.NET binds by
                // position unless BindByName is set. The date is then appended as the seventh
                // parameter.
                lOracleCommand.CommandText = "LSERVERDEV.EOD_TRANDATE_PACK.INSERTDATE";
                lOracleCommand.Parameters.Clear();
                lOracleCommand.Parameters.Add(lParam1);
                lOracleCommand.Parameters.Add(lParam2);
                lOracleCommand.Parameters.Add(lParam3);
                lOracleCommand.Parameters.Add(lParam4);
                lOracleCommand.Parameters.Add(lParam5);
                lOracleCommand.Parameters.Add(lParam6);

                OracleParameter lParam9 = new OracleParameter("tdtrandate", OracleDbType.Date, 100);
                lParam9.Value = tdTrandate;
                lOracleCommand.Parameters.Add(lParam9);
                int lresult1 = lOracleCommand.ExecuteNonQuery();

                // Reads back the rows in EOD_GEO_ISINBALANCE, ordered by POA_OMGEOTRFREFNO.
                // Newline separators keep each column name apart from the next line's leading
                // comma and from FROM.
                lcSQLCmd = "SELECT FROM_CLIENTID" + "\n";
                lcSQLCmd += ", FROM_CLIENTINSIDNO" + "\n";
                lcSQLCmd += ", FROM_MARKETTYPE" + "\n";
                lcSQLCmd += ", FROM_BOOKTYPE" + "\n";
                lcSQLCmd += ", CUST_CONTRACTNUMBER" + "\n";
                lcSQLCmd += ", TO_CLIENTID" + "\n";
                lcSQLCmd += ", TO_INSIDNUMBER" + "\n";
                lcSQLCmd += ", TO_SCRIPCODE" + "\n";
                lcSQLCmd += ", TO_SCRIPNAME" + "\n";
                lcSQLCmd += ", TO_CLEARINGSTAGE" + "\n";
                lcSQLCmd += ", FROM_SCHEMENAME" + "\n";
                lcSQLCmd += ", FROM_EXCHANGE" + "\n";
                lcSQLCmd += ", FROM_SCRIP_CD" + "\n";
                lcSQLCmd += ", FROM_ISINCODE" + "\n";
                lcSQLCmd += ", FROM_SCRIP_NAME" + "\n";
                lcSQLCmd += ", FROM_INSTRUMENttype" + "\n";
                lcSQLCmd += ", FROM_BROKERID" + "\n";
                lcSQLCmd += ", TO_BROKERID" + "\n";
                lcSQLCmd += ", FROM_SETTLEMENTNO" + "\n";
                lcSQLCmd += ", FROM_TRADEQTY" + "\n";
                lcSQLCmd += ", TO_BOOKTYPE" + "\n";
                lcSQLCmd += ", TRADE_QTY" + "\n";
                lcSQLCmd += ", FROM_NONPOQTY" + "\n";
                lcSQLCmd += ", TO_EXTERNALREFNO" + "\n";
                lcSQLCmd += ", TO_IMEIENTRYNO" + "\n";
                lcSQLCmd += ", TO_MARKETTYPE" + "\n";
                lcSQLCmd += ", TO_SCHEMENAME" + "\n";
                lcSQLCmd += ", PQ_SCHEME_CD" + "\n";
                lcSQLCmd += ", TO_TRADEQTY" + "\n";
                lcSQLCmd += ", MATCHED_QTY" + "\n";
                lcSQLCmd += ", POA_OMGEOTRFREFNO" + "\n";
                lcSQLCmd += ", POA_OMGEOREFNO" + "\n";
                lcSQLCmd += ", FROM_SETTLEMENTTYPE" + "\n";
                lcSQLCmd += ", FROM_BROKERTAGGING" + "\n";
                lcSQLCmd += ", FROM_CLIENTTAGGING" + "\n";
                lcSQLCmd += "FROM EOD_GEO_ISINBALANCE ORDER BY POA_OMGEOTRFREFNO";

                lDbCommand = gDatabase.GetSqlStringCommand(lcSQLCmd);
                // A cursor parameter named "cur_arg" is attached before execution. ContractCancel
                // uses the same pattern for its delete.
                DBHelper.AddCursor(ref lDbCommand, "cur_arg");
                lDataSet = gDatabase.ExecuteDataSet(lDbCommand);

                lOracleCommand.Dispose();
                lOracleCommand = null;
            }
            catch (Exception Ex)
            {
                vcLastOperation = "Deltrf " + Ex.Message;
                // The bare throw rethrows the original exception with its stack trace intact.
                throw;
            }
            finally
            {
                if (lDbCommand != null) lDbCommand.Dispose();
            }

            // lDataSet is always set when this line is reached, because any failure above has
            // already thrown. Only the first table of the result is returned.
            return lDataSet.Tables[0];
        }

        /// <summary>
        /// Logs the request, then deletes the breakup rows that match scheme, book type, settlement
        /// and contract number. Returns the affected row count, or 0 when an error is swallowed.
        /// </summary>
        public int ContractCancel(string tcExchcode, string tcBooktype
                                   , int tnSettlement, string tcContractnumber
                                   , int tnZoomMenuUniqueID)
        {
            int lResult = 0;

            DbCommand lDbCommand = null;
            string lcstatement = string.Empty;
            try
            {

                dalLDClassLibrary objlib = new dalLDClassLibrary(CurrUserObj);
                string vcMarkTypeCode = "INSTSUM";

                // The history entry is written before the delete, so the attempt is recorded even
                // if the delete then fails.
                objlib.OptionHistory(vcMarkTypeCode, "Schem: " + tcExchcode + ", Booktype: " + tcBooktype + ", Settlementno: " + Convert.ToString(tnSettlement) + ", Contractnumber: " + tcContractnumber, tnZoomMenuUniqueID, "L", "", "", 0, true);
                // The firm number is used as the schema prefix for the table.
                lcstatement = "delete from " + objLDClassLibrary.gcFirmnumber + ".EOD_GEO_ISINBALANCE";

                lcstatement += " where from_schemename = '" + QuoteSql(tcExchcode) + "'  ";
                lcstatement += " and from_booktype ='" + QuoteSql(tcBooktype) + "' ";
                // The settlement is an int and is inserted without quotes. For example, 1234
                // produces "from_settlementno =1234".
                lcstatement += " and from_settlementno =" + tnSettlement + " ";
                lcstatement += " and cust_contractnumber = '" + QuoteSql(tcContractnumber) + "'";

                lDbCommand = gDatabase.GetSqlStringCommand(lcstatement);
                DBHelper.AddCursor(ref lDbCommand, "cur_arg");
                lResult = gDatabase.ExecuteNonQuery(lDbCommand);
            }
            catch (Exception Ex)
            {
                // A new exception carrying only the message is thrown when ErrorHelper.HasError
                // accepts the text. Otherwise the exception is dropped and lResult stays 0.
                if (ErrorHelper.HasError(Ex.Message)) throw new System.Exception(Ex.Message);
            }
            finally
            {
                if (lDbCommand != null) lDbCommand.Dispose();
            }

            return lResult;
        }


        //Get Block yes Omgeobreakup Data
        public System.Data.DataTable GetBlockOmgeoClient(string tcExchangecode
                                    , string tcBooktypecode
                                    , int tnSettlement
                                    , DateTime tdtrandate
                                    , string tcExchangeOperation
                                    , string tcFilepath
                                    , out string tcBlockfile
                                    , int tnBlockfile
                                    , int tnMenuUniqueID)
        {



            System.Data.DataTable DTfile = null;

            try
            {

                // A menu ID of 2365 logs under "INSTSUMBLCKYES" with only the transaction date.
                // Any other ID logs scheme, book type, settlement and date under "INSTSUM". The
                // date format dd-MMM-yyyy gives a two-digit day, an abbreviated month name and a
                // four-digit year.
                if (tnMenuUniqueID == 2365)
                {
                    dalLDClassLibrary objlib = new dalLDClassLibrary(CurrUserObj);
                    string vcMarkTypeCode = "INSTSUMBLCKYES";
                    objlib.OptionHistory(vcMarkTypeCode, "Services is called for generate file with transaction date: " + tdtrandate.ToString("dd-MMM-yyyy") + " having Block YES", tnMenuUniqueID, "L", "", "", 0, true);
                }


                else
                {
                    dalLDClassLibrary objlib = new dalLDClassLibrary(CurrUserObj);
                    string vcMarkTypeCode = "INSTSUM";
                    objlib.OptionHistory(vcMarkTypeCode, "Schem: " + tcExchangecode + ", Booktype: " + tcBooktypecode + ", Settlementno: " + Convert.ToString(tnSettlement) + ", Transactiondate: " + tdtrandate.ToString("dd-MMM-yyyy"), tnMenuUniqueID, "L", "", "", 0, true);
                }
                // The shared library object is passed along, so the helper uses the same
                // connection and reports its errors through gcErrormessage.
                contract.exchangecontract tolib = new contract.exchangecontract();
                DTfile = tolib.BlockOmgeobreakup(objLDClassLibrary
                                                     , tcExchangecode
                                                     , tcBooktypecode
                                                     , tnSettlement
                                                     , tdtrandate
                                                     , tcExchangeOperation
                                                     , tcFilepath
                                                     , out tcBlockfile
                                                     , tnBlockfile);

                // The helper's errors are read from the library object after it returns. A
                // reported error becomes an exception instead of returning DTfile.
                gcErrormessage = objLDClassLibrary.gcErrormessage;

                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new System.Exception(gcErrormessage);
                }
                return DTfile;
            }

            finally
            {
                // There is no catch here, so Kill runs on the shared library object both after a
                // normal return and before an exception leaves the method.
                DBConnection.Kill(objLDClassLibrary);
            }

        }
    }

}
