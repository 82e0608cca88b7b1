/*
 * Runs three client-code and deal routines of contract.exchangecontract on a connection prepared
 * once in the constructor, and uploads a trade file so a stored procedure can load it into a
 * table. The three DataTable methods all follow the same steps: pass the shared gobjldcommon to
 * the contract, check its gcErrormessage and throw if it reports an error, save the result as a
 * uniquely named XML file, and call DBConnection.Kill on gobjldcommon in a finally block. Only the
 * constructor runs Initconnection, so each of those calls after the first reuses an object that
 * has already been passed to Kill. CopyTradeFiletoServer works on a library object supplied by the
 * caller and returns a bool instead of throwing.
 */
using System;
using System.Linq;
using Oracle.ManagedDataAccess.Client;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
namespace DAL
{
    public partial class dalClientIdModification
    {
        /// <summary>
        /// Shared context for the whole instance, holding the connection and the gcErrormessage
        /// that the contract methods fill in; it is created and initialised only in the
        /// constructor.
        /// </summary>
        Ldcommon.ldclasslibrary gobjldcommon = null;
        /// <summary>
        /// User kept for building dalLDClassLibrary, which writes the audit history entries.
        /// </summary>
        Model.modUser objCurruser = null;
        /// <summary>
        /// Prepares the connection on gobjldcommon for this user, passing an empty string as the
        /// third argument.
        /// </summary>
        public dalClientIdModification(Model.modUser currUser)
        {
            string initconn;
            gobjldcommon = new Ldcommon.ldclasslibrary();
            objCurruser = currUser;
            initconn = DBConnection.Initconnection(currUser,gobjldcommon, string.Empty);
        }

        /// <summary>
        /// Writes an audit entry under code 2353, then runs the client code change in the contract
        /// with the shared context and returns the contract's table.
        /// </summary>
        public DataTable Clientcodechange(int tnDatasessionid
                                        , string tcExchangecode
                                        , string tcBooktypecode
                                        , int tnSettlement
                                        , DateTime tdTransactiondate
                                        , string tcBooktype
                                        , string tcExchangeOperation
                                        , string tcOddlotbooktypecode
                                        , string tcOddlotBooktype
                                        , int tnOddlotSettlement,int tnIgnoreInstitution
                                        , int tnFamilyinstmovement)
        {
            DataTable ldt;
            contract.exchangecontract loexchangecontract;
            System.Data.DataTable ldtToXmlFile;
            try
            {
                var dalldlib = new dalLDClassLibrary(objCurruser);
                // The audit entry is written before the contract runs, so it is recorded even when
                // the work that follows fails. In the dd/MM/yyyy format the slash is the current
                // culture's date separator.
                dalldlib.OptionHistory(Constants.gccmManualPosting, "Client Code Modification process executed for the transaction date =  " + tdTransactiondate.ToString("dd/MM/yyyy") + " ... " + "Streamline Client Code Processing", 2353, "", "", "", 0, true);
                loexchangecontract = new contract.exchangecontract();
                // This empty table is replaced by whatever the contract returns on the next line.
                ldt = new DataTable();
                // Besides gobjldcommon, two new ldclasslibrary instances are passed; afterwards
                // only gobjldcommon's gcErrormessage is checked for an error.
                ldt = loexchangecontract.Clientcodechange	(tnDatasessionid, tcExchangecode , tcBooktypecode ,tnSettlement ,gobjldcommon, tdTransactiondate ,tcBooktype  
                                                                ,tcExchangeOperation ,tcOddlotbooktypecode  ,tcOddlotBooktype  ,tnOddlotSettlement ,new Ldcommon.ldclasslibrary()
                                                                ,new Ldcommon.ldclasslibrary()
                                                                ,tnIgnoreInstitution, tnFamilyinstmovement);


                // The contract reports failure through gcErrormessage and not by throwing.
                // Checking it before the XML write means a failed run leaves no file and reaches
                // the caller as an Exception.
                if (ErrorHelper.HasError(gobjldcommon.gcErrormessage))
                    throw new Exception(gobjldcommon.gcErrormessage);
                ldtToXmlFile = ldt;
                // A new Guid in the name keeps files from separate calls from overwriting one
                // another; CLIENTCHID marks the file's origin.
                DALHelper.DataTableToXml("CLIENTCHID" + Guid.NewGuid().ToString() + ".xml", ldtToXmlFile); 
                return ldt;
            }
            finally
            {
              // Runs on success, on the thrown error message, and on any exception from the
              // contract.
              DBConnection.Kill(gobjldcommon);
            }
        }

        /// <summary>
        /// Export variant of Clientcodechange that writes no audit entry. The contract fills
        /// tcClientcodeFiletoimport, and tcFilepath and tcClichnXmlfile are passed on unchanged.
        /// </summary>
        public DataTable Clientcodechangeexport(int tnDatasessionid
                                        , string tcExchangecode
                                        , string tcBooktypecode
                                        , int tnSettlement
                                        , DateTime tdTransactiondate
                                        , string tcFilepath
                                        , string tcBooktype
                                        , string tcExchangeOperation
                                        , out string tcClientcodeFiletoimport
                                        , string tcOddlotbooktypecode
                                        , string tcOddlotBooktype
                                        , int tnOddlotSettlement,int tnIgnoreInstitution
                                        , int tnFamilyinstmovement,
                                          string tcClichnXmlfile)
        {
            DataTable ldt;
            contract.exchangecontract loexchangecontract;
            System.Data.DataTable ldtToXmlFile;
            try
            {
                loexchangecontract = new contract.exchangecontract();
                ldt = new DataTable();
                ldt = loexchangecontract.Clientcodechangeexport(tnDatasessionid, tcExchangecode, tcBooktypecode, tnSettlement, gobjldcommon, tdTransactiondate
                                                                , tcFilepath
                                                                , tcBooktype
                                                                , tcExchangeOperation, out tcClientcodeFiletoimport, tcOddlotbooktypecode, tcOddlotBooktype
                                                                , tnOddlotSettlement, new Ldcommon.ldclasslibrary(), new Ldcommon.ldclasslibrary()
                                                                , tnIgnoreInstitution, tnFamilyinstmovement, tcClichnXmlfile);
                                                                
                if (ErrorHelper.HasError(gobjldcommon.gcErrormessage))
                    throw new Exception(gobjldcommon.gcErrormessage);
                ldtToXmlFile = ldt;
                // The CLIENTCHIDEXP prefix keeps export snapshots apart from those of
                // Clientcodechange.
                DALHelper.DataTableToXml("CLIENTCHIDEXP" + Guid.NewGuid().ToString() + ".xml", ldtToXmlFile);
                return ldt;
            }
            finally
            {
              DBConnection.Kill(gobjldcommon);
            }
        }

        /// <summary>
        /// _FormTypeName chooses both the audit text and which contract method runs, Cpdeals or
        /// Otrdeals; both take the same arguments.
        /// </summary>
        public DataTable Cpdeals(   Int32 tnDatasessionid
                                  , String tcExchangecode
                                  , String tcBooktypecode
                                  , Int32 tnSettlement
                                  , DateTime tdTransactiondate
                                  , String tcTradefile
                                  , Int32 tnTerminalfile
                                  , String tcBooktype
                                  , String tcExchangeOperation
                                  , String tcOddlotbooktypecode
                                  , String tcOddlotBooktype
                                  , Int32 tnOddlotSettlement
                                  , String tcFilepath
                                  , out String tcClientcodeFiletoimport
                                  ,Model.FormTypeName _FormTypeName)
        {
            DataTable ldt;
            contract.exchangecontract loexchangecontract;
            System.Data.DataTable ldtToXmlFile;
            try
            {
                // frmCPDeals is logged under code 2355, and any other form type is logged as other
                // deals under code 2356.
                if (_FormTypeName == Model.FormTypeName.frmCPDeals)
                    new dalLDClassLibrary(objCurruser).OptionHistory(Constants.gccmManualPosting, "Side Payment orders executed for the Transaction Date =  " + tdTransactiondate.ToString("dd/MM/yyyy") + " ... " + "Segregation Process Successfully Executed", 2355, "", "", "", 0, true);
                else
                    new dalLDClassLibrary(objCurruser).OptionHistory(Constants.gccmManualPosting, "Other Deals orders executed for the Transaction Date =  " + tdTransactiondate.ToString("dd/MM/yyyy") + " ... " + "Streamline Other Deals Processing", 2356, "", "", "", 0, true);



                loexchangecontract = new contract.exchangecontract();
                ldt = new DataTable();
                // A ref argument must be assigned before the call. This also makes the out value
                // empty when neither branch below runs.
                tcClientcodeFiletoimport = String.Empty;
                // A form type that is neither frmCPDeals nor frmOtherDeals calls no contract; the
                // empty table from above is still checked, written to XML and returned.
                if (_FormTypeName == Model.FormTypeName.frmCPDeals)
                    ldt = loexchangecontract.Cpdeals	(tnDatasessionid
                                                    , tcExchangecode
                                                    , tcBooktypecode
                                                    , tnSettlement
                                                    , gobjldcommon
                                                    , tdTransactiondate
                                                    , tcTradefile
                                                    , tnTerminalfile
                                                    , tcBooktype
                                                    , tcExchangeOperation
                                                    , tcOddlotbooktypecode
                                                    , tcOddlotBooktype
                                                    , tnOddlotSettlement
                                                    , new Ldcommon.ldclasslibrary()
                                                    , new Ldcommon.ldclasslibrary()
                                                    , tcFilepath
                                                    , ref tcClientcodeFiletoimport);
                else if (_FormTypeName == Model.FormTypeName.frmOtherDeals)
                    ldt = loexchangecontract.Otrdeals	(tnDatasessionid
                                                    , tcExchangecode
                                                    , tcBooktypecode
                                                    , tnSettlement
                                                    , gobjldcommon
                                                    , tdTransactiondate
                                                    , tcTradefile
                                                    , tnTerminalfile
                                                    , tcBooktype
                                                    , tcExchangeOperation
                                                    , tcOddlotbooktypecode
                                                    , tcOddlotBooktype
                                                    , tnOddlotSettlement
                                                    , new Ldcommon.ldclasslibrary()
                                                    , new Ldcommon.ldclasslibrary()
                                                    , tcFilepath
                                                    , ref tcClientcodeFiletoimport);
                                      
                if (ErrorHelper.HasError(gobjldcommon.gcErrormessage))
                    throw new Exception(gobjldcommon.gcErrormessage);
                ldtToXmlFile = ldt;
                // Both branches write their snapshot under the same OTHERDEALS prefix.
                DALHelper.DataTableToXml("OTHERDEALS" + Guid.NewGuid().ToString() + ".xml", ldtToXmlFile); 
                return ldt;
            }
            finally
            {
              DBConnection.Kill(gobjldcommon);
            }
        }

        /// <summary>
        /// Uploads the trade file under a random server name, then calls a stored procedure inside
        /// a transaction on loldclasslibrary's connection. It returns true only when both steps
        /// succeed; on failure it leaves the reason in loldclasslibrary.gcErrormessage and writes
        /// it to the error log.
        /// </summary>
        public bool CopyTradeFiletoServer(string tcTradefilename, Ldcommon.ldclasslibrary  loldclasslibrary, string tcExchangecode, DateTime tdTransactiondate, int tnTerminalfile)
        {
            Oracle.ManagedDataAccess.Client.OracleTransaction loOraTran = null;
            string lcServerfilename;
            try
            {
                // GetRandomFileName plus ".txt" gives a new server name on each call; the same
                // name is then passed to the procedure as p_filename.
                lcServerfilename = System.IO.Path.GetRandomFileName() + ".txt";
                ftpservertransfer.WebRequestput.Serverfileupload("", tcTradefilename, lcServerfilename, loldclasslibrary);
                // The upload reports success by a message that starts with "NO", as in "NO_ERR". A
                // message shorter than two characters makes Substring throw, and the general catch
                // below then returns false.
                if (loldclasslibrary.gcErrormessage.Substring(0, 2) != "NO")
                    return false;


                OracleCommand loOraCommand;
                loOraCommand = new OracleCommand();

                loOraCommand.CommandText = "ADMIN.TRANSFERTOFILE.SERVERFILETOTABLE";
                loOraCommand.CommandType = CommandType.StoredProcedure;
                loOraCommand.Connection = loldclasslibrary.gcConn;
                // BeginTransaction needs gcConn to be open already; nothing in this method opens
                // it.
                loOraTran = loldclasslibrary.gcConn.BeginTransaction();
                loOraCommand.Transaction = loOraTran;

                // Fixed-length Char parameters: 10 characters for the firm number, 9 for the
                // financial year and 4 for the exchange code.
                OracleParameter p_firmnumber = new OracleParameter("p_firmnumber", OracleDbType.Char, 10);
                p_firmnumber.Value = loldclasslibrary.gcFirmnumber;
                loOraCommand.Parameters.Add(p_firmnumber);

                OracleParameter p_financialyear = new OracleParameter("p_financialyear", OracleDbType.Char, 9);
                p_financialyear.Value = loldclasslibrary.gcFinancialyear; ;
                loOraCommand.Parameters.Add(p_financialyear);

                OracleParameter p_exchange = new OracleParameter("p_exchange", OracleDbType.Char, 4);
                p_exchange.Value = tcExchangecode;
                loOraCommand.Parameters.Add(p_exchange);

                OracleParameter p_transactiondate = new OracleParameter("p_transactiondate", OracleDbType.Date, 15);
                // Taking the Date part drops the time of day, so any time becomes midnight of the
                // same date, whatever the current culture.
                p_transactiondate.Value = tdTransactiondate.Date;
                loOraCommand.Parameters.Add(p_transactiondate);

                OracleParameter p_filename = new OracleParameter("p_filename", OracleDbType.Char, 100);
                p_filename.Value = lcServerfilename;
                loOraCommand.Parameters.Add(p_filename);

                OracleParameter p_oracledmpdir = new OracleParameter("p_oracledmpdir", OracleDbType.Char, 100);
                p_oracledmpdir.Value = loldclasslibrary.gcOracledmpdir;
                loOraCommand.Parameters.Add(p_oracledmpdir);

                OracleParameter p_tnterminalfile = new OracleParameter("p_tnterminalfile", OracleDbType.Int16, 4);
                p_tnterminalfile.Value = tnTerminalfile;
                loOraCommand.Parameters.Add(p_tnterminalfile);

                // The row count is not checked; a return with no exception counts as success and
                // the transaction is committed.
                int jRet = loOraCommand.ExecuteNonQuery();
                loOraTran.Commit();

                // Resets the message so the caller sees success after the commit, whatever text
                // the upload left there.
                loldclasslibrary.gcErrormessage = "NO_ERR";

                return true;
            }
            catch (OracleException OraSQLExp)
            {

                // Composes the log detail from the Oracle error code and message, separated by
                // Constants.CrLf.
                String lcErrmsgLog = "PLSQL ERROR#" + OraSQLExp.ErrorCode + Constants.CrLf + "Message: " + OraSQLExp.Message;
                // loOraTran is still null when the failure comes before BeginTransaction, so there
                // is then nothing to roll back.
                if (loOraTran != null)
                {
                    loOraTran.Rollback();
                }

                // The connection is closed only on the error paths; on success it is left open for
                // the caller.
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }

                // Sets gcErrormessage from the Oracle message text before that message is written
                // to the error log.
                OracleErrortrap.oraerror.Oraclegenericerror(OraSQLExp.Message, loldclasslibrary);
                loldclasslibrary.WriteToErrorLog("clsadmin_dal_Cpclientchange.CopyTradeFiletoServer", OraSQLExp.StackTrace, loldclasslibrary.gcErrormessage,
                                              loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid + loldclasslibrary.gcLoginipaddress, lcErrmsgLog);

                return false;

            }
            catch (Exception exp)
            {
                String lcDiaginfo = string.Empty;
                if (System.Text.RegularExpressions.Regex.IsMatch(exp.StackTrace, "cs:line"))
                {
                    if ((System.Text.RegularExpressions.Regex.Match(exp.StackTrace, "cs:line").Index) > 0)
                    {
                        lcDiaginfo = Convert.ToString(exp.StackTrace.Substring(exp.StackTrace.IndexOf("cs:line", 0) + 6));
                    }

                }
                // The UNEXPECTED_ERROR prefix marks failures that are not Oracle errors.
                // GetCurrentMethod here returns the name of this method.
                loldclasslibrary.gcErrormessage = "UNEXPECTED_ERROR: clsadmin_dal_Cpclientchange.CopyTradeFiletoServer -> " + exp.Message + Environment.NewLine + "Source: " + System.Reflection.MethodBase.GetCurrentMethod().Name + " in file: " + lcDiaginfo;

                if (loOraTran != null)
                {

                    loOraTran.Rollback();
                }

                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }

                // Unlike the Oracle branch, passes an empty string as the last log argument,
                // because no Oracle error detail exists here.
                loldclasslibrary.WriteToErrorLog("clsadmin_dal_Cpclientchange.CopyTradeFiletoServer", exp.StackTrace, loldclasslibrary.gcErrormessage,
                                          loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid + loldclasslibrary.gcLoginipaddress, "");
                return false;
            }
        }

        
    }
}
