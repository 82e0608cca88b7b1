/*
 * Data-access operations for institutional trade restore, unmark and customer markup screens,
 * which either run PKGLDSERVICE stored procedures and small SQL queries directly or hand off to
 * exchangecontract routines. Every method reads firm and year values from the shared ObjLdCommon
 * object. The three Execute methods assign the shared db field via DBHelper.GetDatabase and report
 * failure as a returned string. The exchangecontract wrappers instead read
 * ObjLdCommon.gcErrormessage after the call and turn a non-empty error into an exception.
 * GetBatchnumber and Getfilepath query through whatever db currently holds, since they never
 * assign it themselves.
 */
using System;
using System.Data;
using System.Data.Common;
using Ldcommon;
using contract;
using System.Net.Mail;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
namespace DAL
{
    public partial class dalInstitutionalsummary
    {
        /// <summary>
        /// Records an option-history entry for DEBIT or CREDIT requests, then runs
        /// PROC_CashRestoremarket. It returns "Success" when no exception occurred, ignoring the
        /// affected-row count, or "Error in Trade Entry" followed by the exception message.
        /// </summary>
        public String ExecuteProcCashRestoremarket(string tcExchcode,
            string tcBooktype, string tcBooktypecode, int tnSettlement, string tcClientcode,
            string tcScripcode, string tcBuySell, int tninstitutionlot,
            int tninstitutionmarker, int tnBlockdeal, string tcOptionType)
        {
            string returnValue = null;
            // This call sits outside the try block, so a failure here propagates to the caller
            // instead of becoming the error string.
            db = DBHelper.GetDatabase(CurrUserObj);
            DbCommand cmd = null;
            try
            {
                // The history entry is written only for these two values, and before the procedure
                // runs. DEBIT is logged as "DELIVERY" with id 1435, and CREDIT as "CASH" with id
                // 1437. Any other value, including null, skips logging but still runs the
                // procedure.
                if (!string.IsNullOrWhiteSpace(tcOptionType) && (tcOptionType == "DEBIT" || tcOptionType == "CREDIT"))
                {
                    dalLDClassLibrary objinstitutionalql = new dalLDClassLibrary(CurrUserObj);
                    string menuDesc = "INSTITUTIONAL";
                    // If OptionHistory throws, the catch below turns it into the returned error
                    // string and the procedure is never executed.
                    objinstitutionalql.OptionHistory(menuDesc, "Exchange : " + tcExchcode + "\r" +
                        "Book Type :" + tcBooktypecode + "\r" + "Settlement : " + "\r" +
                        Convert.ToString(tnSettlement) + "\r" +
                       "Client : " + tcClientcode + " " + "Scrip : " + tcScripcode + "\r" +
                       "Type : " + (tcOptionType == "DEBIT" ? "DELIVERY" : "CASH") + "Institution marker : " + Convert.ToString(tninstitutionmarker), (tcOptionType == "DEBIT" ? 1435 : 1437), "A", "", "", 0, true);
                }
                cmd = db.GetStoredProcCommand("PKGLDSERVICE.PROC_CashRestoremarket");
                db.AddInParameter(cmd, "TCFIRMNUMBER", DbType.String, ObjLdCommon.gcFirmnumber);
                db.AddInParameter(cmd, "TCEXCHCODE", DbType.String, tcExchcode);
                // The procedure's TCBOOKTYPE receives the book type code argument, not tcBooktype.
                db.AddInParameter(cmd, "TCBOOKTYPE", DbType.String, tcBooktypecode);
                db.AddInParameter(cmd, "TNSETTLEMENT", DbType.Int32, tnSettlement);
                db.AddInParameter(cmd, "TCCLIENTCODE", DbType.String, tcClientcode);
                db.AddInParameter(cmd, "TCSCRIP", DbType.String, tcScripcode);
                db.AddInParameter(cmd, "TCBUYSELL", DbType.String, tcBuySell);
                db.AddInParameter(cmd, "TNINSTITUTIONLOT", DbType.Int32, tninstitutionlot);
                db.AddInParameter(cmd, "TNINSTITUTIONMARKER", DbType.Int32, tninstitutionmarker);
                db.AddInParameter(cmd, "TNBLOCKDEALTYPE", DbType.Int32, tnBlockdeal);
                // Any database exception here is caught below, and the command is disposed in
                // finally whether the call succeeded or not.
                int result = db.ExecuteNonQuery(cmd);
                returnValue = "Success";
            }
            catch (Exception ex)
            {
                returnValue = "Error in Trade Entry" + ex.Message;
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return returnValue;
        }

        /// <summary>
        /// Same pattern as the cash restore, but for PROC_FoInstitutionalRestore, without any
        /// history logging. The strike price and option type are passed in addition to the common
        /// identifiers.
        /// </summary>
        public String ExecuteProcFoRestoremarket(string tcExchcode,
           string tcBooktypecode, int tnSettlement, string tcClientcode,
           string tcScripcode, string tcBuySell,
           int tninstitutionmarker, double tnStrikePrice, string tcOptiontype)
        {
            string returnValue = null;
            db = DBHelper.GetDatabase(CurrUserObj);
            DbCommand cmd = null;
            try
            {
                // This procedure names its exchange and marker parameters TCEXCHANGE and
                // TCINSTITUTIONMARKER, unlike the cash procedure's TCEXCHCODE and
                // TNINSTITUTIONMARKER.
                cmd = db.GetStoredProcCommand("PKGLDSERVICE.PROC_FoInstitutionalRestore");
                db.AddInParameter(cmd, "TCFIRMNUMBER", DbType.String, ObjLdCommon.gcFirmnumber);
                db.AddInParameter(cmd, "TCEXCHANGE", DbType.String, tcExchcode);
                db.AddInParameter(cmd, "TCBOOKTYPE", DbType.String, tcBooktypecode);
                db.AddInParameter(cmd, "TNSETTLEMENT", DbType.Int32, tnSettlement);
                db.AddInParameter(cmd, "TCCLIENTCODE", DbType.String, tcClientcode);
                db.AddInParameter(cmd, "TCSCRIP", DbType.String, tcScripcode);
                db.AddInParameter(cmd, "TCBUYSELL", DbType.String, tcBuySell);
                db.AddInParameter(cmd, "TCSTRIKEPRICE", DbType.Double, tnStrikePrice);
                db.AddInParameter(cmd, "TCOPTIONTYPE", DbType.String, tcOptiontype);
                db.AddInParameter(cmd, "TCINSTITUTIONMARKER", DbType.Int32, tninstitutionmarker);

                int result = db.ExecuteNonQuery(cmd);
                returnValue = "Success";
            }
            catch (Exception ex)
            {
                returnValue = "Error in Trade Entry" + ex.Message;
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return returnValue;           
        }

        /// <summary>
        /// Runs PROC_Institutionunmark for one client, scrip and settlement, using the same
        /// "Success" or error-string convention as the restore methods.
        /// </summary>
        public String ExecuteProcinstunmark(string tcExchcode,
           string tcBooktype, string tcBooktypecode, int tnSettlement, string tcClientcode,
           string tcScripcode, int tninstitutionmarker)
        {
            string returnValue = null;
            db = DBHelper.GetDatabase(CurrUserObj);
            DbCommand cmd = null;
            try
            {
                cmd = db.GetStoredProcCommand("PKGLDSERVICE.PROC_Institutionunmark");
                db.AddInParameter(cmd, "TCFIRMNUMBER", DbType.String, ObjLdCommon.gcFirmnumber);
                // Unlike the restore procedures, this one also receives the current financial year
                // from ObjLdCommon.
                db.AddInParameter(cmd, "TCFINYEAR", DbType.String, ObjLdCommon.gcFinancialyear);
                db.AddInParameter(cmd, "TCEXCHCODE", DbType.String, tcExchcode);
                db.AddInParameter(cmd, "TCBOOKTYPE", DbType.String, tcBooktypecode);
                db.AddInParameter(cmd, "TNSETTLEMENT", DbType.Int32, tnSettlement);
                db.AddInParameter(cmd, "TCCLIENTCODE", DbType.String, tcClientcode);
                db.AddInParameter(cmd, "TCSCRIP", DbType.String, tcScripcode);
                db.AddInParameter(cmd, "TNINSTITUTIONMARKER", DbType.Int32, tninstitutionmarker);
                int result = db.ExecuteNonQuery(cmd);
                returnValue = "Success";
            }
            catch (Exception ex)
            {
                returnValue = "Error in Trade Entry" + ex.Message;
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return returnValue;
        }
        /// <summary>
        /// Logs the request to option history, then builds the BSE 6a/7a data through
        /// exchangecontract.bse6a7a, which also sets the out file name. There is no catch, so every
        /// exception reaches the caller. The connection is always killed in finally.
        /// </summary>
        public DataTable Getbse6a7afile(string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdtrandate, string tcExchangeOperation, string tcOddlotbooktypecode, int tnOddlotsettlement, string tcResponsefile, string tcFilepath, out string tcBSE6a7afile, bool IsZoomCall, string[] tcZoomMenuDetails, int tnNewFormat)
        {
            try
            {
                string menuDescription = string.Empty;
                string otherInfo = string.Empty;
                int optedMenuId = 0;

                DataTable dtbse6a7a;
                exchangecontract objBSE6a7a = new exchangecontract();

                if (IsZoomCall)
                {
                    // Zoom details are positional: index 0 is the history info text, index 1 the
                    // description, and index 2 a numeric menu id. Convert.ToInt32 throws if that
                    // id is not numeric.
                    if (tcZoomMenuDetails != null && tcZoomMenuDetails.Length > 0)
                    {
                        otherInfo = tcZoomMenuDetails[0];
                        if (tcZoomMenuDetails.Length > 1)
                            menuDescription = tcZoomMenuDetails[1];
                        if (tcZoomMenuDetails.Length > 2)
                            optedMenuId = Convert.ToInt32(tcZoomMenuDetails[2]);
                    }

                    // A recognised menu id replaces any description supplied at index 1. With only
                    // one element, the id stays 0 and the description stays empty.
                    if (optedMenuId == 1435)
                        menuDescription = "CUSTOMER DELIVERY MARKUP";
                    else if (optedMenuId == 1437)
                        menuDescription = "CUSTOMER CASH MARKUP";
                }
                else
                {
                    // Non-zoom calls always log under menu id 2362 with fixed text.
                    otherInfo = "CUSTOMER DELIVERY MARKUP";
                    menuDescription = "CUSTOMER DELIVERY MARKUP";
                    optedMenuId = 2362;
                }

                if (!string.IsNullOrWhiteSpace(menuDescription))
                {
                    // The suffix is added only when a description exists, e.g. "CUSTOMER CASH
                    // MARKUP :: Transaction Date : <dd-MMM-yyyy>; Exchange : ...". An empty
                    // description is logged empty.
                    menuDescription = menuDescription + " :: Transaction Date : " + tdtrandate.ToString("dd-MMM-yyyy") +
                        "; Exchange : " + tcExchangecode +
                        "; Book Type :" + tcBooktypecode + ";Settlement :" + tnSettlement;
                }
                new dalLDClassLibrary(CurrUserObj).OptionHistory(otherInfo, menuDescription, optedMenuId, "A", "", "", 0, true);

                dtbse6a7a = null;
                dtbse6a7a = objBSE6a7a.bse6a7a(ObjLdCommon, tcExchangecode, tcBooktypecode, tnSettlement, tdtrandate, tcExchangeOperation, tcOddlotbooktypecode, tnOddlotsettlement, tcResponsefile, tcFilepath, out tcBSE6a7afile, tnNewFormat);

                // bse6a7a reports failure through gcErrormessage rather than by throwing, so the
                // message must be checked before the table is used.
                errormsg = ObjLdCommon.gcErrormessage;
                if (ErrorHelper.HasError(errormsg))
                    throw new Exception(errormsg);

                // A single-row result may be an error carrier: a non-empty ERROR column is thrown
                // as the message. Results with two or more rows are returned without checking
                // ERROR.
                if (dtbse6a7a != null && dtbse6a7a.Rows.Count.Equals(1))
                {
                    if (!string.IsNullOrWhiteSpace(Convert.ToString(dtbse6a7a.Rows[0]["ERROR"])))
                    {
                        errormsg = Convert.ToString(dtbse6a7a.Rows[0]["ERROR"]);
                        throw new Exception(errormsg);
                    }
                }
                else if (dtbse6a7a == null || dtbse6a7a.Rows.Count == 0)
                    throw new Exception("No Data Available For Selected Values");

                return dtbse6a7a;
            }
            finally
            {
                DBConnection.Kill(ObjLdCommon);
            }

        }

        /// <summary>
        /// Thin wrapper over exchangecontract.Custmarkupsum. It converts the error left in
        /// gcErrormessage into an exception and kills the connection in finally.
        /// </summary>
        public DataTable CustMrkupsum(string tcClientfilter, DateTime tdTransactiondate, string tcCashclientfilter, string tcTrantype)
        {
            try
            {
                DataTable dt = null;
                exchangecontract objeconnect = new exchangecontract();
                dt = objeconnect.Custmarkupsum(ObjLdCommon, tcClientfilter, tdTransactiondate, tcCashclientfilter, tcTrantype);
                errormsg = ObjLdCommon.gcErrormessage;
                if (ErrorHelper.HasError(errormsg))
                    throw new Exception(errormsg);
                return dt;
            }
            finally
            {
                DBConnection.Kill(ObjLdCommon);
            }
        }

        /// <summary>
        /// Runs UpdateCustmakupsum and throws if it left an error. Otherwise it returns
        /// gcErrormessage as-is, which is whatever non-error value it held. Unlike the neighbouring
        /// wrappers, it does not kill the connection afterwards.
        /// </summary>
        public string UpdtCustMrkupsum(string tcExchange, string tcBooktype, string tnSettlement, DateTime tdTrandate,
            string tcSaudaType, string tcXmlFilename, string tcClientfilter, string tcscripfilter, int tnClearingexchange)
        {
            exchangecontract objeconnect = new exchangecontract();
            objeconnect.UpdateCustmakupsum(ObjLdCommon, tcExchange, tcBooktype, tnSettlement, tdTrandate,
                tcSaudaType, tcXmlFilename, tcClientfilter, tcscripfilter, tnClearingexchange);
            errormsg = ObjLdCommon.gcErrormessage;
            if (ErrorHelper.HasError(errormsg))
            {
                throw new Exception(errormsg);
            }
            return errormsg;
        }

        /// <summary>
        /// Chooses between cash and derivative STP generation with tbCashsegment, then applies the
        /// usual gcErrormessage check and connection kill.
        /// </summary>
        public DataSet GetSTpClient(string tcCashsettlementfilter, string tcExCashsettlementfilter, string tcFilepath, string tcClientfilter, DateTime tdTransactiondate, string tcFileformat, int tnBatchno,
            string tcExportforprovider, bool tbCashsegment, int tnSinglestp)
        {
            try
            {
                DataSet ds = null;
                exchangecontract objconnect = new exchangecontract();
                if (tbCashsegment)
                {
                    // Only the cash path passes today's date and the single-STP flag; DerStp takes
                    // neither.
                    ds = objconnect.Stp(ObjLdCommon, tcCashsettlementfilter, tcExCashsettlementfilter, tcFilepath, tcClientfilter, tdTransactiondate, tcFileformat, tnBatchno, tcExportforprovider, DateTime.Today, tnSinglestp);
                }
                else
                {
                    ds = objconnect.DerStp(ObjLdCommon, tcCashsettlementfilter, tcExCashsettlementfilter, tcFilepath, tcClientfilter, tdTransactiondate, tcFileformat, tnBatchno, tcExportforprovider);
                }
                errormsg = ObjLdCommon.gcErrormessage;
                if (ErrorHelper.HasError(errormsg))
                {
                    throw new Exception(errormsg);
                }
                return ds;
            }
            finally
            {
                DBConnection.Kill(ObjLdCommon);
            }
        }

        /// <summary>
        /// Returns a one-row table holding the highest batch number for the firm. For example, no
        /// rows or a null maximum yields 0, and a maximum of 7 yields 7.
        /// </summary>
        public DataTable GetBatchnumber()
        {
            DataSet ds = new DataSet();
            DbCommand Dbcmd = null;
            string Qrystr = string.Empty;
            try
            {
                // nvl maps a null maximum to 0, and decode then returns 0 for that case and
                // max(batchno) otherwise.
                Qrystr = "select decode(nvl(max(batchno),0),0,0,max(batchno)) batchno from ldnewserviceprovider where firmno =";
                Qrystr = Qrystr + " :firmno";
                Dbcmd = db.GetSqlStringCommand(Qrystr);
                db.AddInParameter(Dbcmd, "firmno", DbType.String, ObjLdCommon.gcFirmnumber);
                // DBHelper.AddCursor attaches a cursor named cursor1 to the command before
                // ExecuteDataSet fills the DataSet.
                DBHelper.AddCursor(ref Dbcmd, "cursor1");
                ds = db.ExecuteDataSet(Dbcmd);
            }
            catch (Exception ex)
            {
                // Rethrowing as a plain Exception keeps only the message, so callers cannot catch
                // the original exception type.
                throw new Exception(ex.Message);
            }
            finally
            {
                if (Dbcmd != null)
                    Dbcmd.Dispose();
            }
            // Reached only when no exception occurred; it returns the first table, whose single
            // row carries the batchno column.
            return ds.Tables[0];

        }
        /// <summary>
        /// Reads the file path configured under paramtype SERVICEPROVIDER for the current firm and
        /// the given financial year. It uses the same cursor and rethrow handling as
        /// GetBatchnumber.
        /// </summary>
        public DataTable Getfilepath(string tcFinancialyear)
        {
            DataSet ds = new DataSet();
            string Qrystr = string.Empty;
            DbCommand Dbcmd = null;
            try
            {
                Qrystr = "select filepath from ldparameter where paramtype='SERVICEPROVIDER' and firmno = ";
                Qrystr = Qrystr + " :firmno" + " and finyear = :finyear";
                Dbcmd = db.GetSqlStringCommand(Qrystr);
                db.AddInParameter(Dbcmd, "firmno", DbType.String, ObjLdCommon.gcFirmnumber);
                db.AddInParameter(Dbcmd, "finyear", DbType.String, tcFinancialyear);
                DBHelper.AddCursor(ref Dbcmd, "cursor1");
                ds = db.ExecuteDataSet(Dbcmd);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                if (Dbcmd != null)
                    Dbcmd.Dispose();
            }
            // The table may hold zero or several rows; callers decide which filepath to use.
            return ds.Tables[0];

        } 
    }

}
