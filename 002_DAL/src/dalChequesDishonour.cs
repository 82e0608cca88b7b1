/*
 * Data access for cheque dishonour, margin debit and pledge reports, plus a stored-procedure
 * posting step. The constructor creates a private ldclasslibrary (_UserObj) and initialises it
 * through DBConnection.Initconnection. That object then carries the connection, firm number and
 * error message to every report component. Most methods follow the same sequence: log an
 * OptionHistory entry, call a component or run SQL on _UserObj's connection, read
 * _UserObj.gcErrormessage and throw if ErrorHelper.HasError reports it. In every method
 * DBConnection.Kill runs in the finally block, along with disposal of any component the method
 * created. FoFarmonth also uploads a file and wraps its procedure call in a transaction that it
 * commits or rolls back.
 */
using System;
using System.Linq;
using System.Data;
using System.Reflection;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;
using paymentrelease;
using jalletro;
using Inspection;
using spanmargin;

namespace DAL
{
    public partial class dalChequesDishonour : DalDispose
    {

        /// <summary>
        /// Backing field for CurrUserObj; it supplies the firm number, financial year and the
        /// database passed to DBHelper.
        /// </summary>
        Model.modUser _CurrUserObj;
        Database SqlDatabase;
        /// <summary>
        /// Created by the constructor before Initconnection so it can be initialised there. Each
        /// method passes it to its component and then reads gcErrormessage from it, so it must not
        /// be replaced between a call and that read.
        /// </summary>
        ldclasslibrary _UserObj = null;
        string _ErrorMessage = string.Empty;
        /// <summary>
        /// Shared result field for the report methods; Saveexchangespandebit declares a local of
        /// the same name that hides it.
        /// </summary>
        DataTable _SourceData = new DataTable();
        /// <summary>
        /// The user object is stored before Initconnection runs, because Initconnection receives it
        /// together with _UserObj.
        /// </summary>
        public dalChequesDishonour(Model.modUser vCurrentObj)
        {
            this._UserObj = new ldclasslibrary();

            CurrUserObj = vCurrentObj;

            string _msg = DBConnection.Initconnection(CurrUserObj, _UserObj, "");
        }
        /// <summary>
        /// Plain pass-through to _CurrUserObj with no checks, so a null user object is stored as
        /// is.
        /// </summary>
        Model.modUser CurrUserObj
        {
            get
            {
                return this._CurrUserObj;
            }
            set
            {
                this._CurrUserObj = value;
            }
        }

        /// <summary>
        /// ShowMsg defaults to true, which makes a null table from the component raise an exception
        /// carrying its message.
        /// </summary>
        public DataTable GetChequeDishonourDet(DateTime tdStartDate, DateTime tdEndDate, string tcClientcode, bool ShowMsg = true)
        {
            // Created before the try block so the finally block can dispose it on every path that
            // reaches the try.
            chequeprint.Cqprint obj = new chequeprint.Cqprint();
            try
            {
                // A non-blank client code logs the client-wise entry, with the code written after
                // a "Start Date : " label. Otherwise the entry carries both dates in dd-MMM-yyyy
                // form.
                if (!string.IsNullOrWhiteSpace(tcClientcode))
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("Cheque Dishonour - Cheque Dishonour Client Wise Proccess", "Start Date : " + tcClientcode + "", 2775, "", "", "", 0, true, 1);
                else
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("Cheque Dishonour", " Start Date : " + tdStartDate.ToString("dd-MMM-yyyy") + "  End Date : " + tdEndDate.ToString("dd-MMM-yyyy") + " ", 1195, "", "", "", 0, true, 1);
                // The component receives the dates and the client code even when the client-wise
                // history entry was logged.
                _SourceData = obj.Chequedishonour(_UserObj, tdStartDate, tdEndDate, tcClientcode);
                _ErrorMessage = _UserObj.gcErrormessage;
                // The report gives no table back on every failure, its message then being the
                // reason; on success its message counts the rows. With ShowMsg false a failure is
                // ignored and whatever table came back is returned.
                if (ShowMsg ? _SourceData == null : false)
                    throw new Exception(_ErrorMessage);
            }
            finally
            {
                // Kill runs before the component is disposed, on both success and failure.
                DBConnection.Kill(_UserObj);
                obj.Dispose();
                obj = null;
            }
            // With ShowMsg false this may be null.
            return _SourceData;
        }

        public void FoFarmonth(string cExchange, DateTime ldStartDate, string tcSeriescode, string tcNarrationline1, string tcNarrationline2,
                                  string tcNarrationline3, string tcNarrationline4, string tcOffsetaccount, string OptionName)
        {
            // Declared outside the try block so the catch and finally blocks can roll back and
            // dispose whatever was created before a failure.
            OracleTransaction moTransaction = null;
            OracleCommand moSqlcommand = null;
            try
            {
                // OptionName is split on '~': part 1 is the file uploaded and passed as tcDppath,
                // and part 2 goes in as tcOutputfile. For "x~in.txt~out.txt" these are "in.txt"
                // and "out.txt". A string with fewer than three parts throws
                // IndexOutOfRangeException before any upload or database work.
                string[] tcfilename = OptionName.Split('~');
                string downlpath = bllBase.getDownloadPath();
                // Uploads the file from the download folder under its own name. The error check
                // that follows stops the method before a transaction is opened.
                ftpservertransfer.WebRequestput.Serverfileupload("", downlpath + tcfilename[1], tcfilename[1], _UserObj);
                _ErrorMessage = _UserObj.gcErrormessage;
                if (ErrorHelper.HasError(_ErrorMessage))
                    throw new Exception(_ErrorMessage);
                string tcCommandText = "Sp_fo_en_farmonth";
                // Command, connection and transaction all come from _UserObj.gcConn, so the
                // procedure runs inside a transaction on the connection that Initconnection set
                // up.
                moSqlcommand = _UserObj.gcConn.CreateCommand();
                moSqlcommand.CommandText = tcCommandText;
                moSqlcommand.CommandType = CommandType.StoredProcedure;
                moSqlcommand.Connection = _UserObj.gcConn;
                moTransaction = _UserObj.gcConn.BeginTransaction();
                moSqlcommand.Transaction = moTransaction;

                //Filename Declaration
                var fileName = bllBase.getFileName();
                //Register all input parameters
                moSqlcommand.Parameters.Add(new OracleParameter("tcFirmnumber", OracleDbType.Varchar2, CurrUserObj.FirmNumber, ParameterDirection.Input));
                // BindByName is not set, so ODP.NET binds these parameters by position. The order
                // of the Add calls must match the procedure's parameter list; inserting one in the
                // middle shifts every later value.
                moSqlcommand.Parameters.Add(new OracleParameter("tcfinyear", OracleDbType.Varchar2, CurrUserObj.FinancialYear, ParameterDirection.Input));
                moSqlcommand.Parameters.Add(new OracleParameter("tcPartyunicode", OracleDbType.Varchar2, cExchange, ParameterDirection.Input));
                // The exchange code, exchange id and percentage are always sent as empty or zero
                // here.
                OracleParameter moparTcExch = moSqlcommand.Parameters.Add(new OracleParameter("tcExchgcode", OracleDbType.Varchar2, "", ParameterDirection.Input));
                OracleParameter moparTnexchgunkid = moSqlcommand.Parameters.Add(new OracleParameter("tnexchgunkid", OracleDbType.Decimal, 0d, ParameterDirection.Input));
                OracleParameter moparTdstartdate = moSqlcommand.Parameters.Add(new OracleParameter("tdstartdate", OracleDbType.Date, ldStartDate, ParameterDirection.Input));
                OracleParameter moparTcSeriescode = moSqlcommand.Parameters.Add(new OracleParameter("tcSeriescode", OracleDbType.Varchar2, tcSeriescode, ParameterDirection.Input));
                OracleParameter moparTcoffsetValue = moSqlcommand.Parameters.Add(new OracleParameter("tcoffsetaccount", OracleDbType.Varchar2, tcOffsetaccount, ParameterDirection.Input));
                OracleParameter moparTnispercentageval = moSqlcommand.Parameters.Add(new OracleParameter("tnispercentage", OracleDbType.Decimal, 0, ParameterDirection.Input));
                OracleParameter moparTcnarration1 = moSqlcommand.Parameters.Add(new OracleParameter("tcnarration1", OracleDbType.Varchar2, tcNarrationline1, ParameterDirection.Input));
                OracleParameter moparTcnarration2 = moSqlcommand.Parameters.Add(new OracleParameter("tcnarration2", OracleDbType.Varchar2, tcNarrationline2, ParameterDirection.Input));
                OracleParameter moparTcnarration3 = moSqlcommand.Parameters.Add(new OracleParameter("tcnarration3", OracleDbType.Varchar2, tcNarrationline3, ParameterDirection.Input));
                OracleParameter moparTcnarration4 = moSqlcommand.Parameters.Add(new OracleParameter("tcnarration4", OracleDbType.Varchar2, tcNarrationline4, ParameterDirection.Input));
                OracleParameter moparTcDppath = moSqlcommand.Parameters.Add(new OracleParameter("tcDppath", OracleDbType.Varchar2, tcfilename[1], ParameterDirection.Input));
                moSqlcommand.Parameters.Add(new OracleParameter("tcpath", OracleDbType.Varchar2, fileName, ParameterDirection.Input));
                OracleParameter moparTcCommon = moSqlcommand.Parameters.Add(new OracleParameter("tcCommonfile", OracleDbType.Varchar2, "DuplicateCDSLSetinFile", ParameterDirection.Input));
                // The output file name from OptionName is passed as an input value; the procedure
                // returns no output parameter.
                OracleParameter moparOutput = moSqlcommand.Parameters.Add(new OracleParameter("tcOutputfile", OracleDbType.Varchar2, tcfilename[2], ParameterDirection.Input));

                int moRowsaffected = moSqlcommand.ExecuteNonQuery();
                // The commit runs only after ExecuteNonQuery returns without throwing, so a
                // procedure error leaves the work uncommitted.
                moTransaction.Commit();
            }
            catch (Exception moException)
            {
                // Rolls back only when a transaction was begun and still has a connection.
                // Failures from the split, the upload or the error check happen before
                // BeginTransaction, so they skip the rollback.
                if (moTransaction != null && moTransaction.Connection != null)
                    moTransaction.Rollback();
                throw moException;
            }
            finally
            {
                // Runs after commit or rollback; the transaction and command are then passed by
                // reference to the disposal helpers.
                DBConnection.Kill(_UserObj);
                OraTranDispose(ref moTransaction);
                CmdDispose(ref moSqlcommand);
            }
        }

        public DataTable GetVarMarginDetails(DateTime tdStartDate, DateTime tdEndDate, string tcClientcode)
        {
            // All four components are created up front so the finally block can dispose each of
            // them, although a call uses only one.
            paymentrelease.paymentdetermination epifunds = new paymentrelease.paymentdetermination();
            jalletro.Sebienreport objnew = new jalletro.Sebienreport();
            Inspection.Inspectionofbooksofaccounts reportObj = new Inspection.Inspectionofbooksofaccounts();
            commonsegregaton.commonexseg Objvarnetworth = new commonsegregaton.commonexseg();
            try
            {
                // tcClientcode may pack several values separated by "||". A null tcClientcode
                // throws here, before the history entry is written.
                string[] tcMasterString = tcClientcode.Split(new string[] { "||" }, StringSplitOptions.None);
                string desccode = "Start Date : " + tdStartDate.ToString("dd-MMM-yyyy") + "  End Date : " + tdEndDate.ToString("dd-MMM-yyyy") + "";
                string moduleoption = "Segregation Percentage";
                int optnid = 577;
                // Keeps DateTime.MinValue unless a non-"CDSL" string with at least three parts
                // supplies a date in part 1.
                DateTime tdDpcDate; tdDpcDate = new DateTime();
                string tcdate = string.Empty;
                int tnGenprs = 0, tnAllguys = 0, tnClientInit = 0, tnConsolidate = 0;
                new dalLDClassLibrary(CurrUserObj).OptionHistory(moduleoption, desccode, optnid, "", "", "", 0, true, 1);
                // With fewer than three parts the whole string stays as the client code, and the
                // consolidation, date and flag values keep their defaults.
                if (tcMasterString != null && tcMasterString.Length >= 3)
                {
                    tcClientcode = tcMasterString[0];
                    if (tcClientcode == "CDSL")
                        tcdate = Convert.ToString(tcMasterString[1]);
                    else
                        tdDpcDate = Convert.ToDateTime(tcMasterString[1]);

                    // Part 2 must be an integer or Convert.ToInt32 throws.
                    tnConsolidate = Convert.ToInt32(tcMasterString[2]);

                    // For "CDSL" with six or more parts, part 3 sets tnGenprs and part 5 holds
                    // letter flags. Part 5 replaces the part 2 value: "YAC" sets consolidate, all
                    // and client-init each to 1, while "A" sets only the all flag, leaving
                    // consolidate at 0.
                    if (tcMasterString.Length >= 6 && tcClientcode == "CDSL")
                    {
                        tnGenprs = Convert.ToInt32(tcMasterString[3]);
                        tnConsolidate = Convert.ToString(tcMasterString[5]).Contains("Y") ? 1 : 0;
                        tnAllguys = Convert.ToString(tcMasterString[5]).Contains("A") ? 1 : 0;
                        tnClientInit = Convert.ToString(tcMasterString[5]).Contains("C") ? 1 : 0;
                    }

                }

                // The first matching literal picks the component. The first two literals call
                // VariableNetworth with mode 1 and 2, "CDSL" calls Epifunds, "NSDL" calls
                // Downstream, and any other code goes to getVarmargindetails.
                if (tcClientcode == "Fairmont")
                {
                    _SourceData = Objvarnetworth.VariableNetworth(tdStartDate, tdEndDate, _UserObj, 1);
                }
                else if (tcClientcode == "Westbury")
                {
                    _SourceData = Objvarnetworth.VariableNetworth(tdStartDate, tdEndDate, _UserObj, 2);
                }
                else if (tcClientcode == "CDSL")
                {
                    _SourceData = epifunds.Epifunds(tdStartDate, tdEndDate, _UserObj, tnConsolidate, 0, tcdate, tnGenprs,
                        tnAllguys, tnClientInit);
                }
                else if (tcClientcode == "NSDL")
                {
                    _SourceData = objnew.Downstream(_UserObj, tdStartDate, tdDpcDate, tdEndDate, tnConsolidate);
                }
                else
                {
                    _SourceData = reportObj.getVarmargindetails(tdStartDate, tdEndDate, _UserObj, tcClientcode);
                }
                // Every branch reports errors through the same _UserObj, so one check covers
                // whichever component ran.
                _ErrorMessage = _UserObj.gcErrormessage;
                if (ErrorHelper.HasError(_ErrorMessage))
                    throw new Exception(_ErrorMessage);
            }
            finally
            {
                // Disposes all four components whether or not they were used, and whether or not
                // an exception is propagating.
                DBConnection.Kill(_UserObj);
                Objvarnetworth.Dispose();
                Objvarnetworth = null;
                epifunds.Dispose();
                epifunds = null;
                objnew.Dispose();
                objnew = null;
                reportObj.Dispose();
                reportObj = null;
            }
            return _SourceData;
        }

        public DataTable GetManualSpanJVDet(string tcExchane, string Operation, DateTime tdStartDate, DateTime tdEndDate,
                                                  string cSegmentPermitted, string cOptionName, int tnOnlyothershort)
        {
            // Declared outside the try block so the finally block can dispose the command if it
            // was created.
            System.Data.Common.DbCommand moDbCommand = null;
            spanmargin.exchangemargin newexchangeclass = new spanmargin.exchangemargin();
            try
            {
                string desccode = "Start Date : " + tdStartDate.ToString("dd-MMM-yyyy") + "  End Date : " + tdEndDate.ToString("dd-MMM-yyyy") + " ";
                string moduleoption = "Margin Debit";
                int optnid = 2619;
                // "NFAST" and "NSDL" change only the option id of the history entry; the
                // description and option name are the same text.
                if (cOptionName == "NFAST")
                {
                    desccode = "Start Date : " + tdStartDate.ToString("dd-MMM-yyyy") + "  End Date : " + tdEndDate.ToString("dd-MMM-yyyy") + " ";
                    moduleoption = "Margin Debit";
                    optnid = 2942;
                }
                else if (cOptionName == "NSDL")
                {
                    desccode = "Start Date : " + tdStartDate.ToString("dd-MMM-yyyy") + "  End Date : " + tdEndDate.ToString("dd-MMM-yyyy") + " ";
                    moduleoption = "Margin Debit";
                    optnid = 2983;
                }
                new dalLDClassLibrary(CurrUserObj).OptionHistory(moduleoption, desccode, optnid, "", "", "", 0, true, 1);
                int _Consolidateexsegpres = 0;
                DataSet ldsDt = new DataSet();
                string tcCommandText = string.Empty;
                // nvl turns a null column into 0. The bind variable :tcFirmnumber is filled from
                // _UserObj.gcFirmnumber.
                tcCommandText = "Select nvl(LM.CONSOLIDATEEXSEGPRESCRIPTION ,0) as LCONSOLIDATEEXSEGPRESCRIPTION ";
                tcCommandText += " From LEDGERUPDATESETINGS LM";
                tcCommandText += " Where LM.TRANSACTIONYEAR = :tcFirmnumber";

                SqlDatabase = DBHelper.GetDatabase(CurrUserObj);
                moDbCommand = SqlDatabase.GetSqlStringCommand(tcCommandText);
                SqlDatabase.AddInParameter(moDbCommand, "tcFirmnumber", DbType.String, _UserObj.gcFirmnumber);
                DBHelper.AddCursor(ref moDbCommand, "tocursor");
                ldsDt = SqlDatabase.ExecuteDataSet(moDbCommand);
                // Only the first row is read, and Convert.ToInt16 throws on a value outside the
                // Int16 range; an empty result leaves 0.
                DataTable dtrealised = ldsDt.Tables[0];
                if (dtrealised != null && dtrealised.Rows.Count > 0)
                {
                    _Consolidateexsegpres = Convert.ToInt16(dtrealised.Rows[0]["LCONSOLIDATEEXSEGPRESCRIPTION"]);
                }
                // Maps the Operation/segment pair to a numeric setting, defaulting to 1. For
                // example, "EXISTDEB" with "CURR" gives 7 and "EXCHPEAK" with "NF" gives 13. Any
                // segment value other than "CURR" or "NF" always yields 1.
                int tnCurrentsetting = 1;
                if (Operation == "PEAKMARGIN" && cSegmentPermitted == "CURR")
                    tnCurrentsetting = 2;
                else if (Operation == "EXISTPEAK" && cSegmentPermitted == "CURR")
                    tnCurrentsetting = 3;
                else if (Operation == "EXISTDEB" && cSegmentPermitted == "CURR")
                    tnCurrentsetting = 7;
                else if (Operation == "EXISTSPAN" && cSegmentPermitted == "CURR")
                    tnCurrentsetting = 4;
                else if (Operation == "EXCHPEAK" && cSegmentPermitted == "CURR")
                    tnCurrentsetting = 5;
                else if (Operation == "EXCHEXIST" && cSegmentPermitted == "CURR")
                    tnCurrentsetting = 6;
                else if (Operation == "ONLYSPAN" && cSegmentPermitted == "CURR")
                    tnCurrentsetting = 8;
                else if (Operation == "ONLYEXPOSURE" && cSegmentPermitted == "CURR")
                    tnCurrentsetting = 9;
                else if (Operation == "ONLYPEAK" && cSegmentPermitted == "CURR")
                    tnCurrentsetting = 10;
                else if (Operation == "OTHERDEB" && cSegmentPermitted == "CURR")
                    tnCurrentsetting = 11;
                else if (Operation == "OTHEREXC" && cSegmentPermitted == "CURR")
                    tnCurrentsetting = 12;
                else if (Operation == "EXCHPEAK" && cSegmentPermitted == "NF")
                    tnCurrentsetting = 13;
                else if (Operation == "EXISTPEAK" && cSegmentPermitted == "NF")
                    tnCurrentsetting = 14;

                // Only "NFAST" uses ExchangePeakdebit, which also receives Operation and
                // tnOnlyothershort. For every other option name tnOnlyothershort is not passed on.
                if (cOptionName == "NFAST")
                    _SourceData = newexchangeclass.ExchangePeakdebit(tdStartDate, tdEndDate,
                        tnCurrentsetting, _UserObj, tcExchane, Operation, tnOnlyothershort);
                else
                    _SourceData = newexchangeclass.ExchangeSpandebit(tdStartDate, tdEndDate,
                        tnCurrentsetting, _UserObj, tcExchane);
                _ErrorMessage = _UserObj.gcErrormessage;
                if (ErrorHelper.HasError(_ErrorMessage))
                    throw new Exception(_ErrorMessage);
            }
            finally
            {
                // Runs on both paths, disposing the command through the ref helper and then the
                // component.
                DBConnection.Kill(_UserObj);
                DBCmdDispose(ref moDbCommand);
                newexchangeclass.Dispose();
                newexchangeclass = null;
            }
            return _SourceData;
        }

        public DataTable Saveexchangespandebit(string tcSeriescode, string tcExchcode, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3,
                                              string tcNarrationline4, string tcSpecialjv, string tcOffsetaccount, DateTime tdJournaldate,
                                              DateTime tdReversaldate, out string tcOutputfile, string tcXmlfile)
        {
            // This local hides the shared field, and nothing fills it, so the method always
            // returns an empty table. The result of the save comes back through tcOutputfile.
            DataTable _SourceData = new DataTable();
            spanmargin.exchangemargin newexchangeclass = new spanmargin.exchangemargin();
            // Assigned before the try block so the out parameter is set even when the component
            // throws.
            tcOutputfile = string.Empty;
            int tnCdslexchgbranch = 0;
            string tcDownlpath = bllBase.getDownloadPath();
            // Evaluates to "Saveexchangespandebit", the name of this method, and is passed to the
            // component.
            string fnname = System.Reflection.MethodBase.GetCurrentMethod().Name;
            try
            {
                bool moFlag = newexchangeclass.Saveexchangespandebit(_UserObj, tnCdslexchgbranch, tcDownlpath, tcSeriescode,
                                       fnname, tcExchcode, tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4, tcSpecialjv,
                                       tcOffsetaccount, tdJournaldate, tdReversaldate, ref tcOutputfile, tcXmlfile);
                // The boolean result of the save is not checked; failure is detected only through
                // gcErrormessage.
                string _Errormessage = _UserObj.gcErrormessage;
                if (ErrorHelper.HasError(_Errormessage))
                    throw new Exception(_Errormessage);
            }
            finally
            {
                DBConnection.Kill(_UserObj);
                newexchangeclass.Dispose();
                newexchangeclass = null;
            }
            return _SourceData;
        }
        public DataTable GetClientPldgeDetails(DateTime tdTransdate, DateTime tdMarketdate, int tnExchangepledge, out string lcXmlFileName)
        {
            Sebienreport obj = new Sebienreport();
            try
            {
                DataTable _Srcdata = new DataTable();
                DataTable _ExpPsrc = new DataTable();
                // The out parameter is set inside the try block; on a thrown exception the caller
                // never sees it.
                lcXmlFileName = string.Empty;
                String dbstr = "Transaction Date : " + tdTransdate.ToString("dd-MMM-yyyy") + " ";
                string moduleoption = "Party Level Pledge";
                int optnid = 2777;
                // An argument of 0 logs an "Exchange Pledge" entry; any other value keeps the
                // "Party Level Pledge" entry.
                if (tnExchangepledge == 0)
                {
                    dbstr = "Transaction Date : " + tdTransdate.ToString("dd-MMM-yyyy") + " ";
                    moduleoption = "Exchange Pledge";
                    optnid = 2628;
                }
                new dalLDClassLibrary(CurrUserObj).OptionHistory(moduleoption, dbstr, optnid, "", "", "", 0, true, 1);
                _Srcdata = obj.SebiBankPledge_unpledge(tdTransdate, tdMarketdate, _UserObj, tnExchangepledge);
                _ErrorMessage = _UserObj.gcErrormessage;
                if (ErrorHelper.HasError(_ErrorMessage))
                    throw new Exception(_ErrorMessage);

                // Each call gets a new name from a GUID. The file is written under Downloads in
                // the application base directory, while only the bare name, without folder or
                // ".xml", is returned through lcXmlFileName.
                string xmlFilename = "Pldg_Expg" + "exp" + Guid.NewGuid().ToString();
                String fpath = String.Format("{0}Downloads\\", AppDomain.CurrentDomain.BaseDirectory) + xmlFilename;
                // For exchange pledges with rows, only rows whose LEXPOSUREBL is above zero are
                // written. If none qualify, no file is created, although the name is still
                // returned. Field<decimal> throws if that column holds DBNull or a non-decimal
                // type.
                if (tnExchangepledge == 0 && _Srcdata != null && _Srcdata.Rows.Count > 0)
                {
                    var dvSourceFy = _Srcdata.AsEnumerable().Where(y => y.Field<decimal>("LEXPOSUREBL") > 0);
                    if (dvSourceFy != null && dvSourceFy.Count() > 0)
                    { _ExpPsrc = dvSourceFy.CopyToDataTable(); _ExpPsrc.TableName = "ExportExcPledgeScrip"; _ExpPsrc.WriteXml(fpath + ".xml", XmlWriteMode.WriteSchema); }
                }
                else
                {
                    // Also reached for an exchange pledge with an empty table, which produces an
                    // XML file with a schema and no rows.
                    _Srcdata.TableName = "ExportExcPledgeScrip";
                    _Srcdata.WriteXml(fpath + ".xml", XmlWriteMode.WriteSchema);
                }
                lcXmlFileName = xmlFilename;
                // Returns the full component table, not the filtered copy written to the file.
                return _Srcdata;
            }
            catch (Exception ex)
            {
                // Any failure, including the component's error message, is rethrown as a plain
                // Exception carrying only the message text.
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(_UserObj);
                obj.Dispose();
                obj = null;
            }
        }


        public DataTable ExportExcPledgeScrip(DateTime tdTransactiondate, string tcFilepath, string tcFilename, string tcExchangecode,
                                             string tcOperation, out string tcSebiExchfile, out string tcPledgeexportfile, out string tcCDSLExpfile)
        {
            jalletro.Sebienreport obj = new jalletro.Sebienreport();
            // All three outputs start empty, so whichever output the chosen component does not set
            // stays empty.
            tcCDSLExpfile = tcPledgeexportfile = tcSebiExchfile = string.Empty;
            try
            {
                String desccode = "Transaction Date : " + tdTransactiondate.ToString("dd-MMM-yyyy") + "  ";
                string moduleoption = "Party Level Pledge";
                int optnid = 2777;
                // Only when both the exchange code and the operation are blank is the call treated
                // as an exchange pledge.
                if (string.IsNullOrWhiteSpace(tcExchangecode) && string.IsNullOrWhiteSpace(tcOperation))
                {
                    desccode = "Transaction Date : " + tdTransactiondate.ToString("dd-MMM-yyyy") + "  ";
                    moduleoption = "Exchange Pledge";
                    optnid = 2628;
                }

                new dalLDClassLibrary(CurrUserObj).OptionHistory(moduleoption, desccode, optnid, "", "", "", 0, true, 1);

                DataTable _ExpPsrc = new DataTable();
                // The same test picks the export. The full path is tcFilepath joined directly to
                // tcFilename, so the folder must already end with a separator. Each export also
                // receives a fresh ldclasslibrary besides _UserObj.
                if (string.IsNullOrWhiteSpace(tcExchangecode) && string.IsNullOrWhiteSpace(tcOperation))
                    _ExpPsrc = obj.SebiBankPledge_unpledge_export(tdTransactiondate, _UserObj, tcFilepath, tcFilepath + tcFilename, out tcSebiExchfile, new Ldcommon.ldclasslibrary(), out tcCDSLExpfile);
                else
                    _ExpPsrc = obj.SebiClientPledgeexport(tdTransactiondate, _UserObj, tcFilepath, tcFilepath + tcFilename, tcExchangecode, tcOperation, out tcSebiExchfile, out tcPledgeexportfile, new Ldcommon.ldclasslibrary());

                _ErrorMessage = _UserObj.gcErrormessage;
                if (ErrorHelper.HasError(_ErrorMessage))
                    throw new Exception(_ErrorMessage);
                // Returning from inside the try block still runs the finally block before the
                // caller gets the table.
                return _ExpPsrc;
            }
            finally
            {
                DBConnection.Kill(_UserObj);
                obj.Dispose();
                obj = null;
            }
        }

        public DataTable GetClientWisePledgeUnpledge(DateTime tdStartDate, DateTime tdEndDate)
        {
            DataTable _Retobj = new DataTable();
            string tsCommand = string.Empty;
            try
            {
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Client Wise Pledge/Unpledge", "Transaction Date : " + tdStartDate.ToString("dd-MMM-yyyy") + "  End Date : " + tdEndDate.ToString("dd-MMM-yyyy") + " "
                                                               , 2798, "", "", "", 0, true, 1);
                // Reads the pledge rows directly rather than through a component, and
                // gcErrormessage is not consulted.
                tsCommand = " Select LYEARINFO.LYEARNUMBER  , LYEARINFO.LPARTYCODE,LYEARINFO.LTRANSORUNTRANS ,LYEARINFO.LSCRIPCODE";
                tsCommand += ", LYEARINFO.LYEARINFOUNIQUENO ,LYEARINFO.LISIN , LYEARINFO.LEXCHANGECODE, LYEARINFO.LPLEDGEETYPECODE";
                tsCommand += ", LYEARINFO.LTRANSACTIONDATE , LYEARINFO.LOPENING , LYEARINFO.LSALEQTY , LYEARINFO.LBALANCEQTY,LYEARINFO.LREMARKS";
                tsCommand += ", LYEARINFO.LPAYINOUTCODE , LYEARINFO.LTRANSACTIONNO ,LYEARINFO.LEXCHPAYOUT , lyearinfo.LUNIQUENO ,LYEARINFO.LCREATEDBY";
                tsCommand += ", LYEARINFO.LAUTHORISEDBY , lyearinfo.LEDITEDBY ,LYEARINFO.LSETTFLAG ,LYEARINFO.LCREATEDON ,LYEARINFO.LEDITEDON ";
                tsCommand += ",LYEARINFO.LAUTHORISEDON ,LYEARINFO.LMACHINENETBIOSNM ,LYEARINFO.LDEPOSITORYCODE ,LYEARINFO.LISPLEDGEFLAG ";
                tsCommand += " From DSEMAIL.LYEARINFO  where";
                tsCommand += " LEDGERACCOUNT = :tcFirmnumber ";
                // Both bounds are inclusive and compare only the date part. The month abbreviation
                // comes from the current culture's dd-MMM-yyyy formatting, so it must match what
                // Oracle's 'Mon' format accepts.
                tsCommand += " And LYEARINFO.LTRANSACTIONDATE >= to_date('" + tdStartDate.ToString("dd-MMM-yyyy") + "','dd-Mon-yyyy')";
                tsCommand += " and  LYEARINFO.LTRANSACTIONDATE <=to_date('" + tdEndDate.ToString("dd-MMM-yyyy") + "','dd-Mon-yyyy')";
                tsCommand += " And LDELETEFLAG ='N' ";
                // Rows whose script code is a single space are left out, along with any row whose
                // LDELETEFLAG is not 'N'.
                tsCommand += " And LYEARINFO.LSCRIPCODE <> ' '";
                tsCommand += "Order by   LYEARINFO.LPARTYCODE";
                // Runs on _UserObj.gcConn without a transaction; the single bind value is the firm
                // number from CurrUserObj.
                OracleCommand moSelectCommand = new OracleCommand(tsCommand, _UserObj.gcConn);
                moSelectCommand.Parameters.Add(new OracleParameter("tcFirmnumber", OracleDbType.Varchar2, CurrUserObj.FirmNumber, ParameterDirection.Input));
                // The adapter is stored on _UserObj; Fill adds the result rows to _Retobj and
                // returns their count.
                _UserObj.moDataadapter = new OracleDataAdapter(moSelectCommand);
                int _rowsaffected = _UserObj.moDataadapter.Fill(_Retobj);
            }
            catch (Exception ex)
            {
                // Any failure, including an Oracle error, is rethrown as a plain Exception with
                // only its message.
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(_UserObj);
            }
            return _Retobj;
        }
    }
}
