/*
 * Wraps external report and upload libraries for the transaction book: each method builds a
 * library object, calls it with the shared _objLdcommon connection holder, and gets back a
 * DataTable or a string. After each call the method reads _objLdcommon.gcErrormessage, stores it
 * in gcErrormessage or a local, and throws an Exception with that text when ErrorHelper.HasError
 * flags it. Every method kills the _objLdcommon connection with DBConnection.Kill in a finally
 * block, whether it returns or throws. Many methods first write an audit entry through
 * dalLDClassLibrary.OptionHistory. The OTP pledge confirmation method also writes XML files and
 * runs two exports, initialising the connection again before each one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using Ldcommon;
using Model;
using System.Web.UI.WebControls;
using System.IO;
using System.Data.SqlClient;
using System.Linq;

namespace DAL
{
    public partial class dalTransactionBook : DalDispose
    {
        /// To Get Pledge Pickup Value Data
        public DataTable getpledgepickupvalue(DateTime tdTransactiondate)
        {
            DataTable ldtbl = null;

            // Library calls report failure through gcErrormessage on
            // _objLdcommon. The message is read right after each call and
            // turned into an exception. The finally block kills that connection on every path,
            // including a throw. Here the library is always called with angle selection 1.
            try
            {
                ///Creating obj for dll
                commonregister.Register pcClassLibrary_Obj = new commonregister.Register();

                ///dll function call
                ldtbl = pcClassLibrary_Obj.getPledgepickupvalue(1, tdTransactiondate, _objLdcommon);

                ///dispose dll obj
                pcClassLibrary_Obj.Dispose();

                ///null assigning dll obj
                pcClassLibrary_Obj = null;

                ///To get Error Message from dll
                gcErrormessage = _objLdcommon.gcErrormessage;

                ///Checking if Error found
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }

                // Returned as the library gave it; no row-count check is made here, so an empty or
                // null table reaches the caller.
                return ldtbl;
            }
            finally
            {
                DBConnection.Kill(_objLdcommon);
            }
        }

        /// <summary>
        /// Forwards to getMarginPledgeregister in the library's own argument order: dates before
        /// filters, and the scrip filter before the client filter, the reverse of this method's
        /// parameters.
        /// </summary>
        public DataTable getMarginPledgeRegister(int tnAngleselection, string tcClientFilter, string tcScripFilter,
            DateTime tdStartDt, DateTime tdEndDt, string tcRecordType, bool tlIgnoreDate)
        {
            DataTable ldtbl = null;

            try
            {
                ///Creating obj for dll
                commonregister.Register pcClassLibrary_Obj = new commonregister.Register();
                ///dll function call
                ldtbl = pcClassLibrary_Obj.getMarginPledgeregister(tnAngleselection, _objLdcommon, tdStartDt, tdEndDt, tcScripFilter, tcClientFilter, tlIgnoreDate, tcRecordType);

                ///dispose dll obj
                pcClassLibrary_Obj.Dispose();
                ///null assigning dll obj
                pcClassLibrary_Obj = null;
                ///To get Error Message from dll
                gcErrormessage = _objLdcommon.gcErrormessage;

                ///Checking if Error found (the register reports its row count on success)
                if (!(gcErrormessage ?? "").StartsWith("Total Number of Records") && ErrorHelper.HasError(gcErrormessage))
                {
                    // The ?? "" keeps a null message from throwing in StartsWith. A message such
                    // as "Total Number of Records: 42" counts as success even when HasError would
                    // flag it; any other flagged message is thrown.
                    throw new Exception(gcErrormessage);
                }

                return ldtbl;
            }
            finally
            {
                DBConnection.Kill(_objLdcommon);
            }
        }

        /// to Get the margin peak margin based on selection
        public DataTable getPeakMargin(int tnAngleselection, DateTime tdTranDate, DateTime tdT2date,
            int tnPlusPay, string tcFirmFilter, double tnInt1, double tnInt2, double tnInt3)
        {
            DataTable ldtbl = null;
            // Created outside the try so the finally block can still dispose it when PeakMargin or
            // the error check throws.
            spanmargin.exchangemargin pcClassLibrary_Obj = new spanmargin.exchangemargin();
            try
            {

                ldtbl = pcClassLibrary_Obj.PeakMargin(tdTranDate, tdT2date, tnAngleselection, _objLdcommon,
                    tnPlusPay, tcFirmFilter, tnInt1, tnInt2, tnInt3);

                // On success the object is disposed here and set to null, so the null check in
                // finally skips a second Dispose.
                pcClassLibrary_Obj.Dispose();
                pcClassLibrary_Obj = null;

                gcErrormessage = _objLdcommon.gcErrormessage;

                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }

                return ldtbl;
            }
            finally
            {
                // The connection is killed before the library object is disposed. On a throw from
                // PeakMargin, pcClassLibrary_Obj is still set and gets disposed below.
                DBConnection.Kill(_objLdcommon);
                if (pcClassLibrary_Obj != null)
                {
                    pcClassLibrary_Obj.Dispose();
                }
                pcClassLibrary_Obj = null;
            }
        }//function ends

        /// To Get Pledge Confirmation Data 
        public DataTable getSebimtfOtpPledgeconfirmation(int tnAngleselection, DateTime tdTranDate, DateTime tdT2date,
                                                      int tcselection, DateTime tdTransactiondate, int tnZeroBrokerage,
                                                      int tnIgnoreLMS, int tnIgnoreNRI, int tnIgnoreSEBIMTF, int tnIgnoreNRIUCC)
        {
            DataTable ldtbl = null;

            try
            {

                dradebex.Transactiontransfer pcClassLibrary_Obj = new dradebex.Transactiontransfer();
                // The library takes tnZeroBrokerage before tdTransactiondate, which is the reverse
                // of this method's parameter order. Keep the positions as written when changing
                // either signature.
                ldtbl = pcClassLibrary_Obj.getSebimtfOtpPledgeconfirmation(tnAngleselection, _objLdcommon, tdTranDate, tdT2date,
                tcselection, tnZeroBrokerage, tdTransactiondate, tnIgnoreLMS, tnIgnoreNRI, tnIgnoreSEBIMTF, tnIgnoreNRIUCC);
                pcClassLibrary_Obj.Dispose();
                pcClassLibrary_Obj = null;

                gcErrormessage = _objLdcommon.gcErrormessage;

                if (ErrorHelper.HasError(gcErrormessage))
                	throw new Exception(gcErrormessage);

                return ldtbl;
            }
            finally
            {
                DBConnection.Kill(_objLdcommon);
            }
        }

        /// To upload/execute SEBIMTF file
        public string saveSEBIMtfOTP(string cTradexmlfile, string tcMachineIP, string tcDoneAt, Model.ModPledOTSave _param)
        {
            // Holds the library's result string. It starts empty so a value exists even if the
            // call returns nothing.
            string ldrettbl = string.Empty;
            string lcErrormessage = string.Empty;
            try
            {
                dalLDClassLibrary objDal = new dalLDClassLibrary(this.CurrUserObj);
                // The start of the upload is logged before the library is created, so the entry is
                // written even when the upload then fails. _param is read only at the library
                // call, after this log entry.
                objDal.OptionHistory("TEMPLATE_INSERTION", "SEBIMTF-OTP-PLEDGE-CONFIRMATION Upload excecution started", 2895, "LD", string.Empty, string.Empty, 0, true, 1);
                ///Creating obj for dll
                dradebex.Transactiontransfer pcClassLibrary_Obj = new dradebex.Transactiontransfer();

                ///dll function call
                ldrettbl = pcClassLibrary_Obj.UpdateSebimtfotpPledge(_objLdcommon, cTradexmlfile, tcMachineIP, tcDoneAt, _param.nIncludeagreeno);

                ///dispose dll obj
                pcClassLibrary_Obj.Dispose();
                ///null assigning dll obj
                pcClassLibrary_Obj = null;

                ///To get Error Message from dll
                lcErrormessage = _objLdcommon.gcErrormessage;

                ///Checking if Error found
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }

            }
            finally
            {
                ///To kill connection object of Ldcommon.
                DBConnection.Kill(_objLdcommon);
            }
            // Reached only when HasError did not flag lcErrormessage, so the caller gets the
            // library's result, which may be empty.
            return ldrettbl;
        }

        /// <summary>
        /// Runs the MtfPledgereconciliation upload for the XML file and transaction date, passing
        /// tnmaxposlimit through. Errors are read from _objLdcommon as in the other methods.
        /// </summary>
        public string savePledgorRepledgorbal(string tcXmlFile, string tcMachineIP, string tcDoneAt, DateTime tdTransaction, int tnmaxposlimit)
        {
            string ldrettbl = string.Empty;
            string lcErrormessage = string.Empty;
            try
            {
                dalLDClassLibrary objDal = new dalLDClassLibrary(this.CurrUserObj);
                // Logged before the library call, so a failed upload still leaves a start entry.
                objDal.OptionHistory("PLEDGOR-REPLEDGOR-BALANCE", "PLEDGOR-REPLEDGOR BALANCE Upload excecution started", 2885, "LD", string.Empty, string.Empty, 0, true, 1);
                ///Creating obj for dll
                commonregister.Register pcClassLibrary_Obj = new commonregister.Register();
                ///dll function call
                ldrettbl = pcClassLibrary_Obj.MtfPledgereconciliation(_objLdcommon, tcXmlFile, tdTransaction, tcMachineIP, tcDoneAt,0, tnmaxposlimit);

                ///dispose dll obj
                pcClassLibrary_Obj.Dispose();
                ///null assigning dll obj
                pcClassLibrary_Obj = null;

                ///To get Error Message from dll
                lcErrormessage = _objLdcommon.gcErrormessage;

                ///Checking if Error found
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }

            }
            finally
            {
                ///To kill connection object of Ldcommon.
                DBConnection.Kill(_objLdcommon);
            }
            // The caller receives the message read from _objLdcommon, which on this path HasError
            // did not flag. ldrettbl is filled by the library but only lcErrormessage is returned.
            return lcErrormessage;
        }

        /// <summary>
        /// Fetches OTP pledge confirmation rows, then runs two file exports from them. dtExport
        /// gets the first export's table with the second export's rows merged in. On success the
        /// unchanged fetched table is returned. A failure at any step throws and skips the later
        /// steps.
        /// </summary>
        public DataTable getOTPPledgeConfitmaton(int tnAngleselection, string tcClientFilter, string tcScripFilter,
         DateTime tdStartDt, DateTime tdEndDt, string tcRecordType, bool tlIgnoreDate, out DataTable dtExport)
        {
            DataTable ldtbl = null;
            // The out parameter gets a value up front. Malphodoexport later replaces it with its
            // own table, into which the cdsl rows are merged.
            dtExport = new DataTable();
            ///Creating obj for dll
            commonregister.Register pcClassLibrary_Obj = new commonregister.Register();
            // The library object lives outside the try so the finally block can dispose it on
            // every path, including the throws between the exports.
            try
            {
                
                ///dll function call
                ldtbl = pcClassLibrary_Obj.getOtpPledgeconfirmation(tnAngleselection, _objLdcommon, tdStartDt, tdEndDt, tcScripFilter, tcClientFilter, tlIgnoreDate, tcRecordType);
                ///To get Error Message from dll
                gcErrormessage = _objLdcommon.gcErrormessage;

                ///Checking if Error found
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }

                // A table with no rows is treated as an error and aborts before any file is
                // written. A null table skips this check.
                if (ldtbl != null && ldtbl.Rows.Count == 0)
                {
                    throw new Exception(Messages.ZZ000000120);
                }

                // The full fetched table is written as XML under a name from bllBase.getFileName.
                // Malphodoexport below is given getDownloadPath plus that same name and ".xml".
                string lcFile = bllBase.getFileName();
                XmlFileWriter.DataTableToXml(ldtbl, lcFile, true);
                // Initialises _objLdcommon again before the first export,
                // after the fetch above has used it. The returned string is not read.
                string ldrettbl = DBConnection.Initconnection(CurrUserObj, _objLdcommon, string.Empty);
                #region -----Malphodo Export-----
                // The export's result becomes dtExport. Its message is checked at once, so a
                // failed first export stops before the second one starts.
                dtExport = pcClassLibrary_Obj.Malphodoexport(_objLdcommon, bllBase.getDownloadPath() + lcFile + ".xml", bllBase.getDownloadPath());
                gcErrormessage = _objLdcommon.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage)) throw new Exception(gcErrormessage);

                #endregion -----Malphodo Export-----

                #region -----CDSomp Export-----
                // _objLdcommon is initialised again before the second export,
                // after the first export has used it. The returned string is not read.
                string ldrettbl1 = DBConnection.Initconnection(CurrUserObj, _objLdcommon, string.Empty);
                // Messages.ZZ000000130 holds a '|'-separated list of column names. Only those
                // columns are kept in the second export's XML.
                string lcColumn = Messages.ZZ000000130;
                string[] larrColumn = lcColumn.Split('|');
                string lcOutpufile = "cdslom-" + bllBase.getFileName();
                // A copy is trimmed, because DFXMLCreation removes columns in place and ldtbl must
                // keep all its columns for the return value.
                DataTable ldtNewTable = ldtbl.Copy();
                // Writes the trimmed copy to "cdslom-" plus a new file name. cdslexport then reads
                // that file from the download path, along with tdEndDt.
                DFXMLCreation(string.Empty, ldtNewTable, lcOutpufile, larrColumn, 0);
                DataTable dtExportCdsl = pcClassLibrary_Obj.cdslexport(_objLdcommon, bllBase.getDownloadPath() + lcOutpufile + ".xml", bllBase.getDownloadPath(), tdEndDt);
                gcErrormessage = _objLdcommon.gcErrormessage;
                // The exact text "Export completed successfully" is accepted even if HasError
                // flags it. Any other flagged message throws, and the merge below never runs.
                if (gcErrormessage != "Export completed successfully" && ErrorHelper.HasError(gcErrormessage)) throw new Exception(gcErrormessage);

                // Rows from the second export are added to the first export's table.
                // DataTable.Merge matches rows by primary key where one is defined and appends
                // them otherwise.
                dtExport.Merge(dtExportCdsl);
                #endregion -----CDSomp Export-----

                return ldtbl;
            }
            finally
            {
                // The connection is killed before the shared library object is disposed.
                DBConnection.Kill(_objLdcommon);
                pcClassLibrary_Obj.Dispose();
                pcClassLibrary_Obj = null;
            }
        }
        #region -----User defined funtions-----
        /// <summary>
        /// Keeps only the columns of ldtbl whose names appear exactly (case-sensitive) in
        /// larrColumn, then writes the table as XML under cFileName. For columns {A, B, C} and a
        /// list "A|C", B is removed. The table passed in is changed in place.
        /// </summary>
        private void DFXMLCreation(string ssql, DataTable ldtbl, string cFileName, string[] larrColumn, int nformat)
        {
            List<string> larrColumnList = larrColumn.ToList<string>();
            List<string> RemoveColumnList = new List<string>();
            // Names to drop are collected first and removed afterwards, because removing from
            // Columns while enumerating it would throw InvalidOperationException.
            foreach (DataColumn col in ldtbl.Columns)
            {
                string strCol = larrColumnList.Where(x => x == col.ColumnName).FirstOrDefault();
                if (strCol == null || strCol.Length == 0)
                {
                    RemoveColumnList.Add(col.ColumnName);
                }
            }
            foreach (string Col in RemoveColumnList)
            {
                ldtbl.Columns.Remove(Col);
            }
            // The table is written with the flag false, unlike the true used when the full table
            // is written in getOTPPledgeConfitmaton.
            XmlFileWriter.DataTableToXml(ldtbl, cFileName, false);
        }
        #endregion -----User defined funtions-----

        // Export PO for NSE/BSE File
        public DataTable getPayoutRequestdata(DateTime tdTransdate, DateTime tdStartDt, DateTime tdEndDt, out string tcOutputfile, DateTime dtSpandate)
        {
            DataTable ldtbl = null;
            Galvetro.Kotakaddon pcClassLibrary_Obj = new Galvetro.Kotakaddon();
            try
            {
                ///DEclaring output param
                tcOutputfile = string.Empty;
                ///Calling dll function
                ldtbl = pcClassLibrary_Obj.PayoutRequestdata(tdStartDt, tdEndDt, _objLdcommon, bllBase.getDownloadPath(), tdTransdate, out tcOutputfile, string.Empty, dtSpandate);
                gcErrormessage = _objLdcommon.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                    throw new Exception(gcErrormessage);
                // As in getOTPPledgeConfitmaton, an empty result is raised as an error with
                // Messages.ZZ000000120, while a null table passes through.
                if (ldtbl != null && ldtbl.Rows.Count == 0)
                {
                    throw new Exception(Messages.ZZ000000120);
                }

                string lcFile = bllBase.getFileName();
                // The fetched rows are also written as XML under a new file name, and the table is
                // still returned to the caller.
                XmlFileWriter.DataTableToXml(ldtbl, lcFile, true);
                return ldtbl;
            }
            catch (Exception)
            {
                // A bare throw rethrows the exception with its original stack trace. The finally
                // block runs afterwards.
                throw;
            }
            finally
            {
                DBConnection.Kill(_objLdcommon);
                pcClassLibrary_Obj.Dispose();
                pcClassLibrary_Obj = null;
            }
        }
        public DataTable cashplusfonetoutstandingposition(ModNetPosParam _param)
        {
            DataTable ldtbl = null;
            // Created before the try so the finally block can dispose it whether the fetch
            // succeeds or throws.
            tranpluspos.tranposplus pcclassLibrary_Obj = new tranpluspos.tranposplus();
            try
            {
                dalLDClassLibrary objDal = new dalLDClassLibrary(this.CurrUserObj);
                // The log text embeds the transaction date as dd/MM/yyyy, for example "... Data
                // For 05/03/2024 Fetch clicked.".
                objDal.OptionHistory("CASHPLUS_NETPOSIITON", "Cashplus Netposition Data For " + _param.dtTrans.Date.ToString("dd/MM/yyyy") + " Fetch clicked.", 576, "LD", string.Empty, string.Empty, 0, true, 1);
                // Every filter and flag comes from _param, so a null _param would throw at the log
                // call above, before this one.
                ldtbl = pcclassLibrary_Obj.cashplusfonetoutstandingposition(_param.tnAngleselection, _param.tcClientfilter, _param.tcScripfilter, _param.tcCashhavingfilter, _param.tcFohavingfilter, _param.tcCashTransactiontype, _param.tcFoTransactiontype, _param.tcCashsettlementfilter, _param.tcFosettlementfilter, _objLdcommon, _param.tcNotionalfilter, _param.tlIncludebf, _param.tlBrowsedata, _param.tlOptionsatprevclose);
                gcErrormessage = _objLdcommon.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }
                return ldtbl;
            }
            catch (Exception ex)
            {
                // Callers see a plain Exception carrying only the message. The original exception
                // type and stack trace are not kept.
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(_objLdcommon);
                pcclassLibrary_Obj.Dispose();
                pcclassLibrary_Obj = null;
            }
        }
        public DataTable getDematregister(int tnAngleselection, string tcSettlementfilter, string tcTransactiontype, DateTime tdStartdate, DateTime tdEnddate, string tcScripfilter, string tcClientfilter, bool IsZoom)
        {
            DataTable ldtbl = null;

            try
            {
                ///Creating obj for dll
                commonregister.Register pcClassLibrary_Obj = new commonregister.Register();
                // When CurrUserObj.OleClass is false, the caller's IsZoom and angle selection are
                // overridden: zoom is turned off and selection 2 is used.
                if (CurrUserObj.OleClass == false)
                {
                    IsZoom = false;
                    tnAngleselection = 2;
                }
                string lcMessage = "Demat Register: " + " Fetch clicked.";
                dalLDClassLibrary objDal = new dalLDClassLibrary(this.CurrUserObj);
                // The library call below passes tdStartdate.Date and tdEnddate.Date, so times are
                // dropped: 15:30 on a day becomes 00:00 of that day.
                objDal.OptionHistory("TRANSACTIONBOOK", lcMessage, 1441, "LD", string.Empty, string.Empty, 0, true, 1);
                ///dll function call
                ldtbl = pcClassLibrary_Obj.getDematregister(tnAngleselection, tcSettlementfilter, tcTransactiontype, _objLdcommon,
                tdStartdate.Date, tdEnddate.Date, tcScripfilter, tcClientfilter, IsZoom);

                ///dispose dll obj
                pcClassLibrary_Obj.Dispose();
                ///null assigning dll obj
                pcClassLibrary_Obj = null;
                ///To get Error Message from dll
                gcErrormessage = _objLdcommon.gcErrormessage;

                ///Checking if Error found
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }

                return ldtbl;
            }
            finally
            {
                DBConnection.Kill(_objLdcommon);
            }
        }

        /// <summary>
        /// Logs the fetch, then asks the register library for CUSPA SMS/email rows for one
        /// transaction date and cash settlement filter.
        /// </summary>
        public DataTable CuspaSmsemail(int tnAngleselection, string tcCashsettlementfilter, DateTime tdTransactiondate)
        {
            DataTable ldtbl = null;

            try
            {
                ///Creating obj for dll
                commonregister.Register pcClassLibrary_Obj = new commonregister.Register();
                string lcMessage = "CUSPA SMS/Email: " + " Fetch clicked.";
                dalLDClassLibrary objDal = new dalLDClassLibrary(this.CurrUserObj);
                objDal.OptionHistory("TRANSACTIONBOOK", lcMessage, 1441, "LD", string.Empty, string.Empty, 0, true, 1);
                ///dll function call
                ldtbl = pcClassLibrary_Obj.CuspaSmsemail(tnAngleselection, tcCashsettlementfilter, _objLdcommon, tdTransactiondate);

                ///dispose dll obj
                pcClassLibrary_Obj.Dispose();
                ///null assigning dll obj
                pcClassLibrary_Obj = null;
                ///To get Error Message from dll
                gcErrormessage = _objLdcommon.gcErrormessage;

                ///Checking if Error found
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }

                return ldtbl;
            }
            finally
            {
                DBConnection.Kill(_objLdcommon);
            }
        }

        /// <summary>
        /// The audit entry is written before the library object is created, so it is recorded even
        /// if the fetch fails.
        /// </summary>
        public DataTable getNBFCRegister(int tnAngleselection, string tcSettlementfilter, DateTime tdStartdate, DateTime tdEnddate)
        {
            DataTable ldtbl = null;
            try
            {
                string lcMessage = "Poato NBFC Register: " + " Fetch clicked.";
                dalLDClassLibrary objDal = new dalLDClassLibrary(this.CurrUserObj);
                objDal.OptionHistory("TRANSACTIONBOOK", lcMessage, 1443, "LD", string.Empty, string.Empty, 0, true, 1);
                ///Creating obj for dll
                commonregister.Register pcClassLibrary_Obj = new commonregister.Register();

                ///dll function call
                ldtbl = pcClassLibrary_Obj.getPoatoNbfcregister(tnAngleselection, tcSettlementfilter, _objLdcommon,
               tdStartdate, tdEnddate);

                ///dispose dll obj
                pcClassLibrary_Obj.Dispose();
                ///null assigning dll obj
                pcClassLibrary_Obj = null;
                ///To get Error Message from dll
                gcErrormessage = _objLdcommon.gcErrormessage;

                ///Checking if Error found
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }

                return ldtbl;
            }
            finally
            {
                DBConnection.Kill(_objLdcommon);
            }
        }

        // Notional Register
        public DataTable getNotionalRegister(int tnAngleselection, string tcSettlementfilter, DateTime tdStartdate, DateTime tdEnddate)
        {
            // Same flow as getNBFCRegister: log the fetch, call the register library with the
            // angle selection, settlement filter and date range, then check its message.
            DataTable ldtbl = null;
            try
            {
                string lcMessage = "Notional Register: " + " Fetch clicked.";
                dalLDClassLibrary objDal = new dalLDClassLibrary(this.CurrUserObj);
                objDal.OptionHistory("TRANSACTIONBOOK", lcMessage, 1448, "LD", string.Empty, string.Empty, 0, true, 1);
                ///Creating obj for dll
                commonregister.Register pcClassLibrary_Obj = new commonregister.Register();

                ///dll function call
                ldtbl = pcClassLibrary_Obj.getNotionalregister(tnAngleselection, tcSettlementfilter, _objLdcommon, tdStartdate, tdEnddate);

                ///dispose dll obj
                pcClassLibrary_Obj.Dispose();
                ///null assigning dll obj
                pcClassLibrary_Obj = null;
                ///To get Error Message from dll
                gcErrormessage = _objLdcommon.gcErrormessage;

                ///Checking if Error found
                if (ErrorHelper.HasError(gcErrormessage)) throw new Exception(gcErrormessage);
                // Reached only when the message check did not throw.
                return ldtbl;
            }
            finally
            {
                DBConnection.Kill(_objLdcommon);
            }
        }

        // PLEDGE REGISTRER REPORT
        public DataTable getPledgeRegister(int tnAngleselection, DateTime tdStartdate, DateTime tdEnddate)
        {
            DataTable ldtbl = null;
            // Created on every call, though only the 222 branch uses it. The finally block
            // disposes it on every path.
            pledgeholding.pledge pledgedObj = new pledgeholding.pledge();

            try
            {
                // Selection 222 goes to the pledge holding library with selection 1 and returns
                // early, without the audit entry. All other selections go to the register library
                // with the caller's value.
                if (tnAngleselection == 222)
                {
                    ldtbl = pledgedObj.ExchangeRepledgedetails(1, tdStartdate, tdEnddate, _objLdcommon);
                    gcErrormessage = _objLdcommon.gcErrormessage;
                    if (ErrorHelper.HasError(gcErrormessage))
                        throw new Exception(gcErrormessage);
                    return ldtbl;
                }

                string lcMessage = "Pledge Register: " + " Fetch clicked.";
                dalLDClassLibrary objDal = new dalLDClassLibrary(this.CurrUserObj);
                objDal.OptionHistory("TRANSACTIONBOOK", lcMessage, 1581, "LD", string.Empty, string.Empty, 0, true, 1);
                ///Creating obj for dll
                commonregister.Register pcClassLibrary_Obj = new commonregister.Register();

                ///dll function call
                ldtbl = pcClassLibrary_Obj.getPledgeregister(tnAngleselection, tdStartdate, tdEnddate, _objLdcommon);

                // On this path the register library object is not disposed here or in finally.
                // Only pledgedObj is disposed there.
                gcErrormessage = _objLdcommon.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                    throw new Exception(gcErrormessage);
                return ldtbl;
            }
            finally
            {
                DBConnection.Kill(_objLdcommon);
                pledgedObj.Dispose();
                pledgedObj = null;
            }
        }

        // to fetch the data for cash footing equivalent summary
        public DataTable CashequivalentSummary(DateTime tdStartdate, int tnMargin, int tnCustodian,
           int tnExcludepro, int tnAngleselection, int tnIncludefdrandepi, string tcCommodityfirmnumber,
           int tnGrossDebtorsCreditors, int tnEPN80, int tnExcludedvptrades)
        {
            // Starts as an empty table, but it is replaced by the library's result before the
            // return.
            DataTable ldtbl = new DataTable();
            try
            {
                string lcMessage = "Sebi Enhanced Cash Equivalent Summary: ";
                dalLDClassLibrary objDal = new dalLDClassLibrary(this.CurrUserObj);
                // A start entry is logged with the report date and the current time. A second
                // entry at completion lets the two timestamps show how long the fetch took.
                objDal.OptionHistory("SEBI ENHANCED", lcMessage + tdStartdate.ToString("dd/MM/yyyy") + " Fetch clicked." + System.DateTime.Now.ToString(), 2871, "LD", string.Empty, string.Empty, 0, true, 1);
                ///calling library class call
                jalletro.Sebienreport pcClassLibrary_Obj = new jalletro.Sebienreport();
                // tdStartdate is passed as both start and end date, so the summary always covers
                // that single day.
                ldtbl = pcClassLibrary_Obj.CashequivalentSummary(_objLdcommon, tdStartdate, tdStartdate,
                    tnMargin, tnCustodian, tnExcludepro, tnAngleselection,
                    tnIncludefdrandepi, tcCommodityfirmnumber, tnGrossDebtorsCreditors, tnEPN80, tnExcludedvptrades);
                pcClassLibrary_Obj.Dispose();
                pcClassLibrary_Obj = null;
                ///To get Error Message from dll
                gcErrormessage = _objLdcommon.gcErrormessage;

                ///Checking if Error found
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }
                // Logged only after the message check passes, so a failed fetch leaves a start
                // entry with no completion entry.
                objDal.OptionHistory("SEBI ENHANCED", lcMessage + tdStartdate.ToString("dd/MM/yyyy") + " Fetch process completed = " + System.DateTime.Now.ToString(), 2871, "LD", string.Empty, string.Empty, 0, true, 1);
                return ldtbl;
            }
            finally
            {
                DBConnection.Kill(_objLdcommon);
            }
        }

        // to fetch the data for cash footing equivalent sebimtf zoom
        public DataTable Cashequivalentsebimtfzoom(DateTime tdTrans)
        {
            // Unlike the summary, no audit entry is written. The library is called with the
            // transaction date alone.
            DataTable ldtbl = new DataTable();

            try
            {

                ///calling library class call
                jalletro.Sebienreport pcClassLibrary_Obj = new jalletro.Sebienreport();
                ldtbl = pcClassLibrary_Obj.Cashequivalentsebimtfzoom(_objLdcommon, tdTrans);
                pcClassLibrary_Obj.Dispose();
                pcClassLibrary_Obj = null;
                ///To get Error Message from dll
                gcErrormessage = _objLdcommon.gcErrormessage;

                ///Checking if Error found
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }
                return ldtbl;
            }
            finally
            {
                DBConnection.Kill(_objLdcommon);
            }
        }

        /// to fetch the data for cashequivalent balance
        private DataTable Cashequivalentfootingbalance(DateTime tdStartdate, DateTime tdEnddate,
         int tnMargin, int tnCustodian, int tnExcludepro, string tcFirmfilter, int tnAngleselection,
         int tnIncludefdrandepi, string tcCommodityfirm, int tnGrossDebtorsCreditors,
         int tnEPN80, int tnExcludedvptrades)
        {
            // Takes a full date range and firm filter, unlike the single-day summary, and returns
            // the library's balance table.
            DataTable ldtbl = new DataTable();
            try
            {
                // Initialises _objLdcommon before the library call; the returned string is not
                // read. The finally block still kills the connection afterwards.
                string ldrettbl = DBConnection.Initconnection(CurrUserObj, _objLdcommon, string.Empty);
                ///calling library class call
                jalletro.Sebienreport pcClassLibrary_Obj = new jalletro.Sebienreport();
                ldtbl = pcClassLibrary_Obj.Cashequivalentbalance(_objLdcommon, tdStartdate, tdEnddate, tnMargin,
                     tnCustodian, tnExcludepro, tcFirmfilter, tnAngleselection, tnIncludefdrandepi,
                     tcCommodityfirm, tnGrossDebtorsCreditors, tnEPN80, tnExcludedvptrades);
                pcClassLibrary_Obj.Dispose();
                pcClassLibrary_Obj = null;
                ///To get Error Message from dll
                gcErrormessage = _objLdcommon.gcErrormessage;

                ///Checking if Error found
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }
                return ldtbl;
            }
            finally
            {
                DBConnection.Kill(_objLdcommon);
            }
        }
    }
}
