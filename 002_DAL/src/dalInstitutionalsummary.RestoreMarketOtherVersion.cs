/*
 * Runs institutional restore and unmark stored procedures, and drives exchange-file,
 * customer-markup and STP exports through helper objects. It also reads batch numbers and file
 * directories for the current firm. The stored-procedure methods take a fresh database handle into
 * the shared objDatabase field and bind the firm number from dcLib alongside the caller's values.
 * They return an empty string on success and a message starting with "Error:" on failure instead
 * of throwing. The helper-backed methods pass dcLib into the helper and copy dcLib.gcErrormessage
 * into gcErrormessage, then throw when ErrorHelper reports an error. They always call
 * DBConnection.Kill(dcLib) in finally. GetBatchnumber and Getfilepath do not reassign objDatabase,
 * so they run against whatever handle the field holds when they are called.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using MySql.Data.MySqlClient;
using DAL;
using Model;
using Ldclasslibrary = Ldcommon.ldclasslibrary;
using Ldcommon;
using System.ServiceModel;
namespace DAL
{
    public partial class dalInstitutionalsummary : DalDispose
    {
        #region Declarations

        /// <summary>
        /// Runs LdCashRestoremarket for one client, scrip and settlement. Exceptions are caught and
        /// turned into the returned text, so callers must test for an empty string rather than
        /// catch.
        /// </summary>
        public String ExecuteProcCashRestoremarket(string tcExchcode, string tcBooktype, string tcBooktypecode, int tnSettlement, string tcClientcode, string tcScripcode, string tcBuySell, int tninstitutionlot, int tninstitutionmarker, int tnBlockdeal, string tcOptionType, int lnTerminalfilter, string lcTerminalnumber, int lnEltalioTerminalfilter, string lcEltalioTerminalnumber, int tnClearingmethod)
        {

            string lcResult = null;
            // Overwrites the shared objDatabase field on every call, and later methods that only
            // read the field use this handle.
            objDatabase = DBHelper.GetDatabase(CurrUserObj);
            DbCommand loCommand = null;
            try
            {
                // An option-history entry is written only for option type PE or CE, before the
                // procedure runs. CE logs "Call" with code 1435 and PE logs "Put" with code 1437.
                // For example, "CE" for client C1 gives a description containing "ClientCode :C1"
                // and "OptionType : Call". If this logging throws, the catch returns the error
                // text and the procedure is never executed.
                if (!string.IsNullOrWhiteSpace(tcOptionType) && (tcOptionType == "PE" || tcOptionType == "CE")) new dalLDClassLibrary(CurrUserObj).OptionHistory(Enums_Backoffice.FormName.ClientinfoAll.GetStringValue(), "Exchange :" + tcExchcode + ", Branch :" + tcBooktypecode +
                                                    ", Settlement:" + Convert.ToString(tnSettlement) + ", ClientCode :" +
                                                    tcClientcode + ", ScripCode :" + tcScripcode + ", OptionType : "
                                                    + (tcOptionType == "CE" ? "Call" : "Put") + ", Institution marker: " + Convert.ToString(tninstitutionmarker), tcOptionType == "CE" ? 1435 : 1437, string.Empty, string.Empty, string.Empty, 0, true, 1);
                loCommand = objDatabase.GetStoredProcCommand("LdCashRestoremarket");

                // The firm number comes from dcLib and not from the caller, so each call is scoped
                // to the session's firm.
                objDatabase.AddInParameter(loCommand, "@TcFirmnumber", DbType.String, dcLib.gcFirmnumber);
                objDatabase.AddInParameter(loCommand, "@TcExchcode", DbType.String, tcExchcode);
                objDatabase.AddInParameter(loCommand, "@TcBooktypecode", DbType.String, tcBooktypecode);
                objDatabase.AddInParameter(loCommand, "@TnSettlement", DbType.Int32, tnSettlement);
                objDatabase.AddInParameter(loCommand, "@TcClientcode", DbType.String, tcClientcode);
                objDatabase.AddInParameter(loCommand, "@TcScripcode", DbType.String, tcScripcode);
                objDatabase.AddInParameter(loCommand, "@TcBuySell", DbType.String, tcBuySell);
                objDatabase.AddInParameter(loCommand, "@Tninstitutionlot", DbType.Int32, tninstitutionlot);
                objDatabase.AddInParameter(loCommand, "@Tninstitutionmarker", DbType.Int32, tninstitutionmarker);
                objDatabase.AddInParameter(loCommand, "@TnBlockdeal", DbType.Int32, tnBlockdeal);
                objDatabase.AddInParameter(loCommand, "@TnTerminalfilter", DbType.Int32, lnTerminalfilter);
                objDatabase.AddInParameter(loCommand, "@TcTerminalnumber", DbType.String, lcTerminalnumber);
                objDatabase.AddInParameter(loCommand, "@TnEltalioTerminalfilter", DbType.Int32, lnEltalioTerminalfilter);
                objDatabase.AddInParameter(loCommand, "@TcEltalioTerminalnumber", DbType.String, lcEltalioTerminalnumber);
                // The clearing method is bound here as a 16-bit integer, while the two methods
                // below bind it as a 32-bit integer.
                objDatabase.AddInParameter(loCommand, "@TnClearingmethod", DbType.Int16, tnClearingmethod);
                int li_val = objDatabase.ExecuteNonQuery(loCommand);
                // Reaching this line means the procedure completed without an exception. Any
                // exception instead yields "Error:Unable to fetch data, " plus its message, so
                // null is never returned.
                lcResult = string.Empty;
            }
            catch (Exception e) {
                lcResult = "Error:Unable to fetch data, " + e.Message;
            } // try/catch
            finally
            {
                // Disposes the command on success and on failure alike. The null check covers an
                // exception raised before GetStoredProcCommand returned.
                if (loCommand != null)
                    loCommand.Dispose();
            } // try/catch

            return lcResult;
        }

        /// <summary>
        /// Futures-and-options counterpart of the cash restore. It runs LdFoRestoremarket with
        /// strike price and option type as parameters and writes no option-history entry. It has
        /// the same empty-string-or-error-text result.
        /// </summary>
        public String ExecuteProcFoRestoremarket(string tcExchcode, string tcBooktypecode, int tnSettlement, string tcClientcode, string tcScripcode, string tcBuySell, int tninstitutionmarker, double tnStrikePrice, string tcOptiontype,int lnTerminalfilter, string lcTerminalnumber, int lnEltalioTerminalfilter, string lcEltalioTerminalnumber, int tnclearingmethod)
        {

            string lcResult = null;
            objDatabase = DBHelper.GetDatabase(CurrUserObj);
            DbCommand loCommand = null;
            try {
                loCommand = objDatabase.GetStoredProcCommand("LdFoRestoremarket");

                objDatabase.AddInParameter(loCommand, "@tcfirmnumber", DbType.String, dcLib.gcFirmnumber);
                objDatabase.AddInParameter(loCommand, "@tcexchcode", DbType.String, tcExchcode);
                objDatabase.AddInParameter(loCommand, "@tcbooktypecode", DbType.String, tcBooktypecode);
                objDatabase.AddInParameter(loCommand, "@tnsettlement", DbType.Int32, tnSettlement);
                objDatabase.AddInParameter(loCommand, "@tcclientcode", DbType.String, tcClientcode);
                objDatabase.AddInParameter(loCommand, "@tcscripcode", DbType.String, tcScripcode);
                objDatabase.AddInParameter(loCommand, "@tcbuysell", DbType.String, tcBuySell);
                // The strike price is sent as a double, matching the parameter type.
                objDatabase.AddInParameter(loCommand, "@tnStrikePrice", DbType.Double, tnStrikePrice);
                objDatabase.AddInParameter(loCommand, "@tcOptiontype", DbType.String, tcOptiontype);
                objDatabase.AddInParameter(loCommand, "@Tninstitutionmarker", DbType.Int32, tninstitutionmarker);
                objDatabase.AddInParameter(loCommand, "@TnTerminalfilter", DbType.Int32, lnTerminalfilter);
                objDatabase.AddInParameter(loCommand, "@TcTerminalnumber", DbType.String, lcTerminalnumber);
                objDatabase.AddInParameter(loCommand, "@TnEltalioTerminalfilter", DbType.Int32, lnEltalioTerminalfilter);
                objDatabase.AddInParameter(loCommand, "@TcEltalioTerminalnumber", DbType.String, lcEltalioTerminalnumber);
                objDatabase.AddInParameter(loCommand, "@TnClearingmethod", DbType.Int32, tnclearingmethod);

                int li_val = objDatabase.ExecuteNonQuery(loCommand);
                lcResult = string.Empty;
            }
            catch (Exception e)
            {
                lcResult = "Error:Unable to fetch data, " + e.Message;
            } // try/catch
            finally
            {
                if (loCommand != null)
                    loCommand.Dispose();
            } // try/catch

            return lcResult;
        }


        /// <summary>
        /// Runs LpInstUnmark with the same error-string convention as the restore methods. Unlike
        /// them it also sends the session's financial year from dcLib, and it has no buy/sell, lot
        /// or terminal parameters.
        /// </summary>
        public String ExecuteProcinstunmark(string tcExchcode, string tcBooktype, string tcBooktypecode, int tnSettlement, string tcClientcode, string tcScripcode, int tninstitutionmarker, int tnclearingmethod)
        {

            string lcResult = null;
            objDatabase = DBHelper.GetDatabase(CurrUserObj);
            DbCommand loCommand = null;
            try
            {
                loCommand = objDatabase.GetStoredProcCommand("LpInstUnmark");

                objDatabase.AddInParameter(loCommand, "@TcFirmnumber", DbType.String, dcLib.gcFirmnumber);
                 objDatabase.AddInParameter(loCommand, "@TcFinancialyear", DbType.String, dcLib.gcFinancialyear);
                  objDatabase.AddInParameter(loCommand, "@TcExchcode", DbType.String, tcExchcode);
                objDatabase.AddInParameter(loCommand, "@TcBooktypecode", DbType.String, tcBooktypecode);
                objDatabase.AddInParameter(loCommand, "@TnSettlement", DbType.Int32, tnSettlement);
                objDatabase.AddInParameter(loCommand, "@TcClientcode", DbType.String, tcClientcode);
                objDatabase.AddInParameter(loCommand, "@TcScripcode", DbType.String, tcScripcode);
                objDatabase.AddInParameter(loCommand, "@Tninstitutionmarker", DbType.Int32, tninstitutionmarker);
                objDatabase.AddInParameter(loCommand, "@TnClearingmethod", DbType.Int32, tnclearingmethod);
               
                int li_val = objDatabase.ExecuteNonQuery(loCommand);
                lcResult = string.Empty;
            }
            catch (Exception e)
            {
                lcResult = "Error:Unable to fetch data, " + e.Message;
            } // try/catch
            finally
            {
                if (loCommand != null)
                    loCommand.Dispose();
            } // try/catch

            return lcResult;
        }

		/// <summary>
		/// Writes an option-history entry and then has Exchangeexport.bse6a7a build the file, whose
		/// name comes back through tcBSE6a7afile. Unlike the procedure methods above, failures are
		/// thrown to the caller rather than returned as text.
		/// </summary>
		public DataTable Getbse6a7afile(string tcExchangecode, string tcBooktypecode, int tnSettlement, System.DateTime tdtrandate, string tcExchangeOperation, string tcOddlotbooktypecode, int tnOddlotsettlement, string tcResponsefile, string tcFilepath, out string tcBSE6a7afile, bool IsZoomCall, string[] tcZoomMenuDetails, string tcT1booktypecode, int tnT1Settlement, string tcOddlotT1booktypecode, int tnT1OddlotSettlement, int tnClearingmethod)
        {
            Bse6a7a_Otr_cpdeals.Exchangeexport loBse = new Bse6a7a_Otr_cpdeals.Exchangeexport();
            try
            {
                string lcFormdesc = string.Empty;
                string lcfomrtcod = string.Empty;
                int lnformcode = 0;
                // For zoom calls, positions 0, 1 and 2 of tcZoomMenuDetails give the form code,
                // description and numeric code, and missing positions keep their defaults. For
                // example, {"X","Desc","1437"} yields code 1437. A third element that is not an
                // integer makes Convert.ToInt32 throw.
                if (IsZoomCall)
                {
                    if (tcZoomMenuDetails != null && tcZoomMenuDetails.Length > 0)
                    {
                        lcfomrtcod = tcZoomMenuDetails[0];
                        if (tcZoomMenuDetails.Length >= 2)
                        {
                            lcFormdesc = tcZoomMenuDetails[1];

                        }
                        if (tcZoomMenuDetails.Length > 2)
                        {
                            lnformcode = Convert.ToInt32(tcZoomMenuDetails[2]);
                        }

                    }
                    // Codes 1435 and 1437 replace any description taken from the array. Any other
                    // code keeps the array's description, or an empty one if only one element was
                    // given.
                    if (lnformcode == 1435)
                        lcFormdesc = "BSE 143 file generating";
                    else if (lnformcode == 1437)
                        lcFormdesc = "NSE 3AFILE GENERATING";

                }
                else
                {
                    // Non-zoom calls always log the same fixed form code, description and code
                    // 2362.
                    lcfomrtcod = "NI1325426";
                    lcFormdesc = "UPLOAD CPINST SPLIT FOR BSE 6A7A";
                    lnformcode = 2362;
                }
                // Context is appended only to a non-blank description. A trade date of 5 March
                // gives "Trandate: 05/03/yyyy"-style text followed by exchange, book type and
                // settlement. A blank description is logged unchanged.
                if (!string.IsNullOrWhiteSpace(lcFormdesc))
                    lcFormdesc = lcFormdesc + ", Trandate: " + tdtrandate.ToString("dd/MM/yyyy") + ", ExchCode: " + tcExchangecode + ", BookType: " +
                                             tcBooktypecode + ", Settlement:" + tnSettlement.ToString();
                new dalLDClassLibrary(CurrUserObj).OptionHistory(lcfomrtcod, lcFormdesc, lnformcode, string.Empty, string.Empty, string.Empty, 0, true, 1);

                DataTable ldtbResult = null;
                // If bse6a7a throws, the exception propagates and the finally block still releases
                // the connection and the exporter.
                ldtbResult = loBse.bse6a7a(dcLib, tcExchangecode, tcBooktypecode, tnSettlement, tdtrandate,
                                                        tcExchangeOperation, tcOddlotbooktypecode,
                                                        tnOddlotsettlement, tcResponsefile, tcFilepath,out tcBSE6a7afile, tcT1booktypecode,
                                                        tnT1Settlement, tcOddlotT1booktypecode,
                                                        tnT1OddlotSettlement, tnClearingmethod);

                // The exporter reports failures through dcLib.gcErrormessage rather than by
                // throwing. Copying it into gcErrormessage keeps it readable on this object after
                // the throw.
                gcErrormessage = dcLib.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                    throw new Exception(gcErrormessage);
                else if (ldtbResult != null && ldtbResult.Rows.Count.Equals(1))
                {
                    // A single-row result is treated as a status row: a non-blank cmessage becomes
                    // the thrown error, while a blank one lets the row be returned as data. That
                    // row must have a cmessage column, or the indexer throws.
                    if (!string.IsNullOrWhiteSpace(Convert.ToString(ldtbResult.Rows[0]["cmessage"])))
                    {
                        gcErrormessage = Convert.ToString(ldtbResult.Rows[0]["cmessage"]);
                        throw new Exception(gcErrormessage);
                    }
                }
                else if (ldtbResult == null || ldtbResult.Rows.Count == 0)
                    throw new Exception("No Records available for this date/product");


                return ldtbResult;
            }
            finally
            {
                // Runs on every path, including the throws above, so the connection is always
                // released and the exporter disposed.
                DBConnection.Kill(dcLib);
                loBse.Dispose();
                loBse = null;
            }
        }

        /// <summary>
        /// Delegates to exchangecontract.Custmarkupsum with the session dcLib. It converts an error
        /// reported through dcLib into an exception and releases the connection in finally.
        /// </summary>
        public DataTable CustMrkupsum(string tcClientfilter, System.DateTime tdTransactiondate, string tcCashclientfilter,string tcTrantype)
        {
            try
            {
                DataTable ldtbResult = null;
                contract.exchangecontract loCust = new contract.exchangecontract();
                // The helper's table is returned as is. It is not checked for null or zero rows,
                // unlike in Getbse6a7afile.
                ldtbResult = loCust.Custmarkupsum(dcLib, tcClientfilter, tdTransactiondate, tcCashclientfilter,tcTrantype);
                gcErrormessage = dcLib.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                    throw new Exception(gcErrormessage);
                return ldtbResult;
            }
            finally
            {
                DBConnection.Kill(dcLib);
            }
        }

        /// <summary>
        /// Passes the settlement as a string to UpdateCustmakupsum. An error reported through dcLib
        /// is thrown, so the return is reached only when ErrorHelper found no error in
        /// gcErrormessage. The string returned is whatever gcErrormessage held at that point.
        /// </summary>
        public string UpdtCustMrkupsum(string tcExchange, string tcBooktype, string tnSettlement, System.DateTime tdTrandate,
                                       string tcSaudaType, string tcXmlFilename, string tcClientfilter, string tcscripfilter,int tnClearingexchange)
        {
            try
            {
                contract.exchangecontract loCust = new contract.exchangecontract();
                loCust.UpdateCustmakupsum(dcLib, tcExchange, tcBooktype, tnSettlement, tdTrandate, tcSaudaType, tcXmlFilename,
                                          tcClientfilter, tcscripfilter, tnClearingexchange);

                gcErrormessage = dcLib.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                    throw new Exception(gcErrormessage);
            }
            finally
            {
                DBConnection.Kill(dcLib);
            }
            return gcErrormessage;
        }

        /// <summary>
        /// tbCashsegment picks the export: Stp for cash, DerStp otherwise. In both cases the error
        /// check and the connection release that follow are the same.
        /// </summary>
        public DataSet GetSTpClient(string tcCashsettlementfilter, string tcExCashsettlementfilter, string tcFilepath,
                                     string tcClientfilter, System.DateTime tdTransactiondate, string tcFileformat,
                                     int tnBatchno, string tcExportforprovider, bool tbCashsegment, int tnSinglestp,int tnNewformat,int tnIgnoretradebrkup,int tnClearingmethod)
        {
            try
            {
                DataSet ldtsResult = null;
                Stp.Stpexport loStp = new Stp.Stpexport(); 
                if (tbCashsegment)
                {
                    // Only the cash export receives today's date, tnSinglestp and
                    // tnIgnoretradebrkup.
                    ldtsResult = loStp.Stp(dcLib, tcCashsettlementfilter, tcExCashsettlementfilter, tcFilepath, tcClientfilter,
                                             tdTransactiondate, tcFileformat, tnBatchno, tcExportforprovider, DateTime.Today, tnSinglestp,tnNewformat,tnIgnoretradebrkup,tnClearingmethod);
                }

                else
                {                                         
                    // The derivative export takes neither of those two flags, so values passed for
                    // them have no effect on this path.
                    ldtsResult = loStp.DerStp(dcLib, tcCashsettlementfilter, tcExCashsettlementfilter, tcFilepath, tcClientfilter,
                                                 tdTransactiondate, tcFileformat, tnBatchno, tcExportforprovider,tnNewformat,tnClearingmethod);
                }
                gcErrormessage = dcLib.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }
                return ldtsResult;
            }
            finally
            {
                DBConnection.Kill(dcLib);
            }
        }

        /// <summary>
        /// Reads the distinct ORDERNO values from stppath for the session's firm, with a null
        /// ORDERNO read as 0. The first table of the result is returned.
        /// </summary>
        public DataTable GetBatchnumber()
        {
            DataSet ldtsResult = new DataSet();
            DbCommand loCommand = null;
            string lcSql = string.Empty;
            try
            {
                lcSql = "Select distinct ifnull(ORDERNO,0) as batch from stppath " +
                        "";
                // Single quotes in the firm number are doubled so the value stays inside the SQL
                // literal, and a null firm number becomes an empty string.
                lcSql = lcSql + " where FirmNo = '" + (dcLib.gcFirmnumber ?? string.Empty).Replace("'", "''") + "')Temp";

                loCommand = objDatabase.GetSqlStringCommand(lcSql);
                // Adds a result cursor named cursor_result through DBHelper before execution, and
                // the rows are read back from it.
                DBHelper.AddCursor(ref loCommand, "cursor_result");
                ldtsResult = objDatabase.ExecuteDataSet(loCommand);
            }
            catch (Exception e)
            {
                // Rethrows as a plain Exception that carries only the message. Callers lose the
                // original exception type and cannot catch by it.
                throw new Exception(e.Message);

            }
            finally
            {
                if (loCommand != null)
                    loCommand.Dispose();
            }
            return ldtsResult.Tables[0];
        }

        /// <summary>
        /// Lists distinct directory and file entries from trxfile for the session's firm and the
        /// given financial year, and returns the first table of the result.
        /// </summary>
        public DataTable Getfilepath(string tcFinancialyear)
        {
            DataSet ldtbResult = new DataSet();
            string lcSql = string.Empty;
            DbCommand loCommand = null;
            try
            {
                lcSql = "Select distinct cdirectory,cFilename,cDirectoryName,ctype from trxfile " +
                            "";

                // A name must contain one of the five listed fragments and must not contain
                // "-Report". For example, "CPRecon" is kept and "CPRecon-Report" is dropped. Both
                // the firm number and the year have their single quotes doubled.
                lcSql = lcSql + " where cDirectoryName not like '%-Report%' and (cDirectoryName like '%CPStpBrokerFiles%' or cDirectoryName like '%Timing%'  or cDirectoryName like '%StpCommon%' or cDirectoryName like '%CPRecon%' or cDirectoryName like '%reconfiles%' ) and firmnumber = '" + (dcLib.gcFirmnumber ?? string.Empty).Replace("'", "''") + "' and finyear = '" + (tcFinancialyear ?? string.Empty).Replace("'", "''") + "')Temp";

                loCommand = objDatabase.GetSqlStringCommand(lcSql);
                DBHelper.AddCursor(ref loCommand, "cursor_result");
                ldtbResult = objDatabase.ExecuteDataSet(loCommand);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                if (loCommand != null)
                    loCommand.Dispose();
            } // try/catch
            return ldtbResult.Tables[0];
        }
        #endregion
    }
}
