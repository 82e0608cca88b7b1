/*
 * Imports depository transaction files into the database and reads exchange and contract data for
 * the import screens. Both import methods pick a route by depository. For "NSCCL" they run a
 * stored procedure through the Enterprise Library handle lDatabase, passing the file name and
 * directory. Otherwise they call an Oracle procedure on the shared connection ldLibrary.gcConn
 * inside a transaction, which commits only when neither errout nor ldLibrary.gcErrormessage
 * reports an error. Every method reads ldLibrary.gcErrormessage after library or database work and
 * turns a flagged message into an exception. The import methods return that message as a string,
 * while the other methods return null or let it propagate.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.Odbc;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;
using Model;

namespace DAL
{
    public partial class dalImportExchange
    {
        /// <summary>
        /// Returns "Success" or the message of the first exception, so errors never reach the
        /// caller as exceptions. lDatabase is reassigned from CurrUserObj before either route,
        /// which also changes the handle that other methods of this instance use.
        /// </summary>
        public string ImportBenTransaction(string tcDepository, string lcFilename, string Directorypath, DateTime tdtransdate)
        {
            string lcErrorString = null;                       
            lDatabase = DBHelper.GetDatabase(CurrUserObj);
            DbCommand ldCmd = null;
            string lcResult = string.Empty;
            string strSql = string.Empty;
            try
            {
                string bViewLogString = "Exchange File Import";
                // Logs a menu-history entry before importing. If this call throws, the catch below
                // returns its message and no import is attempted.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("MENU", bViewLogString, 2538, "", "", "", 0, true);

                // The comparison is ordinal and case-sensitive, so "nsccl" takes the Oracle route.
                // A null tcDepository throws NullReferenceException, which is returned as a
                // message.
                if (tcDepository.Equals("NSCCL"))
                {
                    // On this route tdtransdate is not passed; the procedure gets the firm,
                    // financial year, file name and directory.
                    ldCmd = lDatabase.GetStoredProcCommand(GlobalVariables.sGenericStoreProcName);
                    lDatabase.AddInParameter(ldCmd, "@psFirmcode", DbType.String, CurrUserObj.FirmNumber);
                    lDatabase.AddInParameter(ldCmd, "@psFinyear", DbType.String, CurrUserObj.FinancialYear);
                    lDatabase.AddInParameter(ldCmd, "@psfilepath", DbType.String, lcFilename);
                    lDatabase.AddInParameter(ldCmd, "@psdirName", DbType.String, Directorypath);
                    // gcErrormessage is read before execution, so an error left by an earlier
                    // library call stops the import before the procedure runs.
                    lcErrormsg = ldLibrary.gcErrormessage;
                   
                    if (ErrorHelper.HasError(lcErrormsg, out lcResult))
                        throw new Exception(lcErrormsg);
                    // Success on this route means only that ExecuteNonQuery did not throw; its row
                    // count is not examined.
                    lDatabase.ExecuteNonQuery(ldCmd);
                }
                else
                {
                    OracleTransaction objTransaction = null;
                    // The transaction is started on the shared library connection, so that
                    // connection must already be open.
                    objTransaction = ldLibrary.gcConn.BeginTransaction();
                    try
                    {
                    // ODP.NET binds parameters by position unless BindByName is set, so the order
                    // of the Add calls below must match the procedure's parameter list.
                    OracleCommand objCommand = new OracleCommand();
                    // errout is sized for 10000 characters and msgout for 10. Both output values
                    // come from the procedure. errout and gcErrormessage are checked afterwards.
                    OracleParameter lcErrorout = new OracleParameter("errout", OracleDbType.Char, 10000);
                    lcErrorout.Direction = ParameterDirection.Output;
                    OracleParameter lcSucessOut = new OracleParameter("msgout", OracleDbType.NChar, 10);
                    lcSucessOut.Direction = ParameterDirection.Output;
                    OracleParameter lcFirmcode = new OracleParameter("pcfirmcode", OracleDbType.Char, 10);
                    OracleParameter lcFilename1 = new OracleParameter("Ppsfilename", OracleDbType.Char);
                    OracleParameter ldTransdate = new OracleParameter("pdTransactiondate", OracleDbType.Date);
                    OracleParameter lcFinyear = new OracleParameter("pcFinyear", OracleDbType.Char, 4);

                    objCommand.Parameters.Clear();
                    objCommand.CommandType = CommandType.StoredProcedure;
                    objCommand.Connection = ldLibrary.gcConn;
                    objCommand.Transaction = objTransaction;
                    strSql = GlobalVariables.sUFSApplProcName;
                    // The output parameters get an empty initial value that the procedure
                    // overwrites.
                    objCommand.Parameters.Add(lcErrorout).Value = "";
                    objCommand.Parameters.Add(lcSucessOut).Value = "";
                    objCommand.Parameters.Add(lcFirmcode).Value = CurrUserObj.FirmNumber;
                    objCommand.Parameters.Add(lcFilename1).Value = lcFilename;
                    objCommand.Parameters.Add(ldTransdate).Value = tdtransdate;
                    objCommand.Parameters.Add(lcFinyear).Value = CurrUserObj.FinancialYear;
                    objCommand.CommandText = strSql;

                    int colCount1 = objCommand.ExecuteNonQuery();
                    // A null errout reads as "null" through the client's own string type.
                    string lcProcError = Convert.ToString(lcErrorout.Value).Trim();
                    // A blank or "null" errout skips HasError. Any other text that HasError flags
                    // aborts the import, and after the rollback that text becomes the returned
                    // message.
                    if (lcProcError != string.Empty && lcProcError != "null" && ErrorHelper.HasError(lcProcError, out lcResult))
                        throw new Exception(lcProcError);
                    lcErrormsg = ldLibrary.gcErrormessage;
                    // The library's own error message is checked again after the call, so an error
                    // recorded there also rolls the work back.
                    if (ErrorHelper.HasError(lcErrormsg, out lcResult))
                        throw new Exception(lcErrormsg);
                    // Commit is reached only after both error checks have passed.
                    objTransaction.Commit();
                    }
                    catch
                    {
                        // Any exception in the block, including the ones thrown by the checks
                        // above, undoes the procedure's work. It is then rethrown so the outer
                        // catch can return its message.
                        objTransaction.Rollback();
                        throw;
                    }
                    finally
                    {
                        // Runs after either commit or rollback.
                        objTransaction.Dispose();
                    }
                }
                // Reached only when the chosen route finished without an exception.
                lcErrorString = "Success";     

            }

            catch(Exception ex)
            {
                lcErrorString = ex.Message;
            }
            finally
            {
                // ldCmd is set only on the NSCCL route and stays null on the Oracle route.
                if (ldCmd != null)
                    ldCmd.Dispose();
            }
            return lcErrorString;
        }

        /// <summary>
        /// Loads a contract master from the file at tcfilePath. Operation "Nse" (case-sensitive)
        /// uses Indiainxscripmaster, and any other value, including null, uses Mcxscripmaster.
        /// Returns the table, or returns null and puts the exception message in mResult.
        /// </summary>
        public DataTable GetMCXContract(string tcExchangecode, string tcfilePath, string Operation, out string mResult, GetDirPath tcOutputlocation)
        {
            string lcContract = "";            
            mResult = null;
            int sec = 0;
            try
            {
                DataTable UFSContractUploadData = new DataTable();
                scripbookactivation.scripbookactive scripactive = new scripbookactivation.scripbookactive();
                string bViewLogString;              
                if (Operation == "Nse") 
                    UFSContractUploadData = scripactive.Indiainxscripmaster(0, tcExchangecode, lcContract, sec, ldLibrary, tcfilePath, new Ldcommon.ldclasslibrary(), new Ldcommon.ldclasslibrary());
                else
                    UFSContractUploadData = scripactive.Mcxscripmaster(0, tcExchangecode, lcContract, sec, ldLibrary, tcfilePath, new Ldcommon.ldclasslibrary(), new Ldcommon.ldclasslibrary());
                // The reader reports failure through ldLibrary.gcErrormessage rather than by
                // throwing, so the message is checked explicitly.
                lcErrormsg = ldLibrary.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormsg))
                    throw new Exception(lcErrormsg);
                 bViewLogString = "NSE Scrip Import";
               
                    // History is logged only after a successful load and always under the "NSE
                    // Scrip Import" label, whichever reader ran.
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("1", bViewLogString, 1428, "", "", "", 0, true);
                return UFSContractUploadData;
            }
            catch (Exception ex)
            {
                mResult = ex.Message;
            }
            finally
            {
                // Runs after both the return and the catch, so ldLibrary is killed whatever the
                // outcome.
                DBConnection.Kill(ldLibrary);
            }
            // Reached only from the catch, after mResult has been set.
            return null;
        }

        /// <summary>
        /// Returns one table of the non-null eximpname values for the current firm, ordered by sno.
        /// It uses lDatabase as it is currently set, and exceptions propagate to the caller.
        /// </summary>
        public DataSet GetExcahgeDetails()
        {
            DataSet Exchangeds = new DataSet();
            DbCommand ldCmd = null;
            string strSql = string.Empty;
            try
            {
                strSql = " Select eximpname from ld_exchangemaster ";
                // Rows whose eximpname equals a single space are excluded together with null
                // values.
                strSql += " Where eximpname is not null and eximpname <> ' '";
                strSql += "  and Firmcode='" + CurrUserObj.FirmNumber + "'";
                strSql += " Order by sno";
                ldCmd = lDatabase.GetSqlStringCommand(strSql);
                Exchangeds = lDatabase.ExecuteDataSet(ldCmd);
               
            }
            finally
            {
                if (ldCmd != null)
                {
                    ldCmd.Dispose();
                }
            }
            return Exchangeds;
        }

        /// <summary>
        /// Follows the same two routes and the same result convention as ImportBenTransaction but
        /// uses the pool procedures. No menu history is logged. tnPayinFile reaches only the NSCCL
        /// procedure.
        /// </summary>
        public string ImportPoolTransaction(string tcDepository, string lcFilename, string Directorypath, int tnPayinFile, DateTime tdtransdate)
        {
            string lcErrorString = null;
           
            lDatabase = DBHelper.GetDatabase(CurrUserObj);
            DbCommand ldCmd = null;
            string lcResult = string.Empty;
            string strSql = string.Empty;
            try
            {               
                if (tcDepository.Equals("NSCCL"))
                {
                    ldCmd = lDatabase.GetStoredProcCommand(GlobalVariables.sCDSLPoolStoreProcName);
                    lDatabase.AddInParameter(ldCmd, "@psFirmcode", DbType.String, CurrUserObj.FirmNumber);
                    lDatabase.AddInParameter(ldCmd, "@psFinyear", DbType.String, CurrUserObj.FinancialYear);
                    lDatabase.AddInParameter(ldCmd, "@psfilepath", DbType.String, lcFilename);
                    lDatabase.AddInParameter(ldCmd, "@psdirName", DbType.String, Directorypath);
                    lDatabase.AddInParameter(ldCmd, "@pnpayin", DbType.Int32, tnPayinFile);
                    // The remaining inputs are fixed: three flags set to 0, and the text "CDSL"
                    // for application type, file type and file date.
                    lDatabase.AddInParameter(ldCmd, "@pnvalidate", DbType.Int32, 0);
                    lDatabase.AddInParameter(ldCmd, "@pcappltype", DbType.String, "CDSL");
                    lDatabase.AddInParameter(ldCmd, "@pnhold", DbType.Int32, 0);
                    lDatabase.AddInParameter(ldCmd, "@pnpaytrf", DbType.Int32, 0);
                    lDatabase.AddInParameter(ldCmd, "@pcfiletype", DbType.String, "CDSL");
                    lDatabase.AddInParameter(ldCmd, "@psfileDate", DbType.String, "CDSL");
                    // As in the ben import, a stale library error stops this import before the
                    // procedure runs.
                    lcErrormsg = ldLibrary.gcErrormessage;
                  
                    if (ErrorHelper.HasError(lcErrormsg, out lcResult))
                        throw new Exception(lcErrormsg);
                    int lnResult = lDatabase.ExecuteNonQuery(ldCmd);
                }
                else
                {
                    OracleTransaction objTransaction = null;
                    objTransaction = ldLibrary.gcConn.BeginTransaction();
                    try
                    {
                    OracleCommand objCommand = new OracleCommand();
                    OracleParameter lcErrorout = new OracleParameter("errout", OracleDbType.Char, 10000);
                    lcErrorout.Direction = ParameterDirection.Output;
                    OracleParameter lcSucessOut = new OracleParameter("msgout", OracleDbType.NChar, 10);
                    lcSucessOut.Direction = ParameterDirection.Output;
                    OracleParameter lcFirmcode = new OracleParameter("pcfirmcode", OracleDbType.Char, 10);
                    OracleParameter lcFilename1 = new OracleParameter("Ppsfilename", OracleDbType.Char);
                    OracleParameter ldTransdate = new OracleParameter("pdTransactiondate", OracleDbType.Date);
                    OracleParameter lcFinyear = new OracleParameter("pcFinyear", OracleDbType.Char, 4);
                    objCommand.Parameters.Clear();
                    objCommand.CommandType = CommandType.StoredProcedure;
                    objCommand.Connection = ldLibrary.gcConn;
                    objCommand.Transaction = objTransaction;
                    // The Oracle pool procedure receives the same six parameters, in the same
                    // positional order, as the ben procedure.
                    strSql = GlobalVariables.sUFSApplPoolProcName;
                    objCommand.Parameters.Add(lcErrorout).Value = "";
                    objCommand.Parameters.Add(lcSucessOut).Value = "";
                    objCommand.Parameters.Add(lcFirmcode).Value = CurrUserObj.FirmNumber;
                    objCommand.Parameters.Add(lcFilename1).Value = lcFilename;
                    objCommand.Parameters.Add(ldTransdate).Value = tdtransdate;
                    objCommand.Parameters.Add(lcFinyear).Value = CurrUserObj.FinancialYear;
                    objCommand.CommandText = strSql;
              
                    int colCount1 = objCommand.ExecuteNonQuery();
                    // A null errout reads as "null" through the client's own string type.
                    string lcProcError = Convert.ToString(lcErrorout.Value).Trim();
                    if (lcProcError != string.Empty && lcProcError != "null" && ErrorHelper.HasError(lcProcError, out lcResult))
                        throw new Exception(lcProcError);
                    lcErrormsg = ldLibrary.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrormsg, out lcResult))
                        throw new Exception(lcErrormsg);
                    // Commits only when both errout and gcErrormessage passed their checks.
                    objTransaction.Commit();
                    }
                    catch
                    {
                        // Undoes the pool procedure's work on any failure, then rethrows so the
                        // outer catch returns the message.
                        objTransaction.Rollback();
                        throw;
                    }
                    finally
                    {
                        objTransaction.Dispose();
                    }
                }
                lcErrorString = "Success";                
            }
            catch(Exception ex)
            {
                lcErrorString = ex.Message; 
            }
            finally
            {
                if (ldCmd != null)
                    ldCmd.Dispose();
            }
            return lcErrorString;
        }

        /// <summary>
        /// Returns the file import/export status table that genfunction builds for the given date
        /// range and flag. Library errors are raised as exceptions to the caller, and ldLibrary is
        /// killed in every case.
        /// </summary>
        public DataTable getFileimpexpstat(int tnTransactiondate, DateTime tdStartdate, DateTime tdEnddate)
        {
            try
            {
                DataTable dtResult = new DataTable();
                genericfunctions.genfunction getfunction= new genericfunctions.genfunction();
                dtResult = getfunction.FileImportExportstat(tnTransactiondate, tdStartdate, tdEnddate, ldLibrary);
                lcErrormsg = ldLibrary.gcErrormessage;
               
                if (ErrorHelper.HasError(lcErrormsg))
                    throw new Exception(lcErrormsg);
                return dtResult;
            }
            finally 
            {
                DBConnection.Kill(ldLibrary);
            }
        }
       
    }
}
