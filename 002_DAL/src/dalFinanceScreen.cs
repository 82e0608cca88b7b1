/*
 * Wraps external finance, inspection and depository components, plus a few direct SQL queries, and
 * returns their results as DataTables, DataSets or paths of written text files. Most methods share
 * one pattern: they pass the instance's ObjLDClass into an external component, then read its
 * gcErrormessage and throw when ErrorHelper.HasError flags it. In a finally block they dispose the
 * component and pass ObjLDClass to DBConnection.Kill. Methods that take a previous financial year
 * write it into _CurrentUser.FinancialYear, initialise the connection again, and restore the
 * captured year on ObjLDClass and _CurrentUser when they finish. The four raw-query methods use
 * the Enterprise Library Database in DB and do not touch ObjLDClass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Oracle;
using System.Data;
using System.Data.Common;
using Model;
using crossmonth;
using Inspection;
using System.IO;
using financialstatement;

namespace DAL
{
    public partial class dalFinanceScreen : DalDispose
    {
        /// <summary>
        /// Enterprise Library database obtained for the current user; only the direct-query methods
        /// (getAccountsAccCriteria, getFirmNumbers, getFinalSumAccCriteria, getFirmWithoutCurrent)
        /// run commands on it.
        /// </summary>
        Database DB;
        /// <summary>
        /// Supplies FirmNumber, UserName and FinancialYear to the queries. The year-switching
        /// methods overwrite FinancialYear for the length of one call and put the captured value
        /// back in both their try and finally blocks.
        /// </summary>
        private Model.modUser _CurrentUser { get; set; }
        /// <summary>
        /// Library object shared by every component call on this instance: it carries the
        /// connection set up by DBConnection.Initconnection, reports failures through
        /// gcErrormessage, and has its gcFinancialyear reset after year switches.
        /// </summary>
        private Ldcommon.ldclasslibrary ObjLDClass = null;

        /// <summary>
        /// The user is stored before anything else because both GetDatabase and Initconnection read
        /// it. The string returned by Initconnection is kept in a local and is not read here.
        /// </summary>
        public dalFinanceScreen(Model.modUser currUser)
        {
            _CurrentUser = currUser;
            DB = DBHelper.GetDatabase(_CurrentUser);
            ObjLDClass = new Ldcommon.ldclasslibrary();
            string error = DBConnection.Initconnection(_CurrentUser, ObjLDClass, "");
        }

        /// <summary>
        /// Passes the arguments through to the inspection component's Financedigitalclifilter. It
        /// also supplies the download path, a new separate ldclasslibrary, and tcImportedfile
        /// resolved by bllBase.getDownloadPathPath. It returns the component's table unchanged.
        /// </summary>
        public DataTable Financedigitalclifilter(string tcClientFilter, int tnSortorder, DateTime tdStartdate, DateTime tdEnddate, int tnAngleselection, string tcClientnamefilter, string tcDigitalprovider, bool tlDigital, int tnPrintonlybounced, int tnPrintonlyFailures, DateTime tdTransactiondate, int tnIgnoreeconfirm, int tnIncludeinstitution, int tnImportedfile, string tcImportedfile)
        {
            DataTable ldtDigitaldetails = new DataTable();
            Inspection.Inspectionofbooksofaccounts external = new Inspection.Inspectionofbooksofaccounts();
            try
            {
                ldtDigitaldetails = external.Financedigitalclifilter(ObjLDClass, tcClientFilter, tnSortorder, tdStartdate, tdEnddate, tnAngleselection, tcClientnamefilter, tcDigitalprovider, bllBase.getDownloadPath(), new Ldcommon.ldclasslibrary(), tlDigital, tnPrintonlybounced, tnPrintonlyFailures, tdTransactiondate, tnIgnoreeconfirm, tnIncludeinstitution, tnImportedfile, bllBase.getDownloadPathPath(tcImportedfile));

                // The component reports failure in gcErrormessage instead of throwing, so the text
                // is checked and turned into an exception here.
                string retstring = ObjLDClass.gcErrormessage;
                if (ErrorHelper.HasError(retstring))
                    throw new Exception(retstring);
            }
            finally
            {
                // The finally block runs on both success and the thrown error, so the connection
                // is killed and the component disposed either way.
                DBConnection.Kill(ObjLDClass);
                external.Dispose();
                external = null;
            }
            return ldtDigitaldetails;
        }

        /// <summary>
        /// Fetches digital statement rows through financestmt, writes them to a text file with
        /// dalContracts.DigitalDatFile, and returns the full path of that file. The path depends on
        /// DigitalFileName, ReportLocation and the firm number, as traced below.
        /// </summary>
        public string getFinStatmntDatFiles(Model.FinanceFilterCriteria objFinanceFilterCriteria, Model.FinancialGridFilter objFinanceGridCriteria, string ReportLocation, int tnPrintacctwithouttran, string DigitalFileName = "")
        {
            financialstatement.financestmt external = new financialstatement.financestmt();
            Ldcommon.ldclasslibrary ObjAldeRia = new Ldcommon.ldclasslibrary();
            string DigitalErr = string.Empty;
            int llRetVar = 0;
            string lcStatement = string.Empty; Int32 lnDbFiles = 0;
            string tcDownloadFile = string.Empty;
            DataTable dtDigitaldetails = new DataTable();
            try
            {
                // Formatting to "yyyy/MM/dd" and parsing back keeps only the calendar date. For
                // example, 5 April 14:30 becomes 5 April 00:00 before it reaches the component.
                DateTime tdStartDt = DateTime.ParseExact(objFinanceFilterCriteria.StartDate.ToString("yyyy/MM/dd"), "yyyy/MM/dd", new System.Globalization.CultureInfo("en-GB"));
                DateTime tdEndDt = DateTime.ParseExact(objFinanceFilterCriteria.EndDate.ToString("yyyy/MM/dd"), "yyyy/MM/dd", new System.Globalization.CultureInfo("en-GB"));
                // When OptionType is set, strSub is the client filter. Otherwise strMain is
                // upper-cased and " IN(" is rewritten to "=(". For example, "clientcode in('a1')"
                // becomes "CLIENTCODE=('A1')"; note that quoted values are upper-cased too. A
                // SortingBy of "Client Code" maps to 1 and any other value maps to 2.
                if (objFinanceGridCriteria.OptionType != null)
                    dtDigitaldetails = external.Financedigitalclifilter(ObjLDClass, objFinanceGridCriteria.strSub,
                        objFinanceFilterCriteria.SortingBy == "Client Code" ? 1 : 2, tdStartDt, tdEndDt,
                        objFinanceFilterCriteria.OnlyClient, 1, "", "", ReportLocation, ObjAldeRia,
                        objFinanceFilterCriteria.tnParticularExchange,
                        objFinanceFilterCriteria.ExchangeName, objFinanceFilterCriteria.IncludeMargin,
                        tnPrintacctwithouttran, objFinanceFilterCriteria.tnIgnoreinactiveclient);
                else
                    dtDigitaldetails = external.Financedigitalclifilter(ObjLDClass, objFinanceGridCriteria.strMain.ToUpper().Replace(" IN(", "=("),
                    objFinanceFilterCriteria.SortingBy == "Client Code" ? 1 : 2, tdStartDt, tdEndDt,
                    objFinanceFilterCriteria.OnlyClient, 1, "", "", ReportLocation, ObjAldeRia,
                    objFinanceFilterCriteria.tnParticularExchange,
                    objFinanceFilterCriteria.ExchangeName, objFinanceFilterCriteria.IncludeMargin,
                    tnPrintacctwithouttran, objFinanceFilterCriteria.tnIgnoreinactiveclient);

                // Checked before any file path is built, so a component error stops the method
                // before a file is written.
                string lcerrorMessage = ObjLDClass.gcErrormessage;
                if (ErrorHelper.HasError(lcerrorMessage))
                {
                    throw new Exception(lcerrorMessage);
                }

                // The default is a GUID-named .txt file in the download folder, and a non-blank
                // DigitalFileName replaces the GUID. Both are replaced again below when
                // ReportLocation is given.
                tcDownloadFile = bllBase.getDownloadPath() + @"\" + Guid.NewGuid().ToString() + ".txt";
                if (!string.IsNullOrWhiteSpace(DigitalFileName))
                    tcDownloadFile = bllBase.getDownloadPath() + @"\" + DigitalFileName + ".txt";

                // A non-blank ReportLocation takes priority over the download folder and is
                // created if it does not exist.
                if (!string.IsNullOrWhiteSpace(ReportLocation))
                {
                    if (!Directory.Exists(ReportLocation))
                        Directory.CreateDirectory(ReportLocation);

                    // For firm "3", the name is "Im_" followed by the start and end dates as
                    // ddMMyy. For example, 1 Apr 2023 to 31 Mar 2024 gives "Im_010423310324.txt".
                    // This branch appends the name to ReportLocation with no separator, so
                    // ReportLocation must end with a backslash. The other two branches insert one
                    // themselves.
                    if (_CurrentUser.FirmNumber == "3") 
                        tcDownloadFile = ReportLocation + "Im_" + tdStartDt.ToString("ddMMyy") + tdEndDt.ToString("ddMMyy") + ".txt";
                    else if (!string.IsNullOrWhiteSpace(DigitalFileName))
                        tcDownloadFile = ReportLocation + "\\" + DigitalFileName + ".txt";
                    else
                        tcDownloadFile = ReportLocation + "\\" + Guid.NewGuid().ToString() + ".txt";
                }

                // The list returned by DigitalDatFile is kept in a local and is not examined. The
                // method returns the chosen path whatever that list contains.
                List<string> errorMessage = new dalContracts(_CurrentUser).DigitalDatFile(dtDigitaldetails, tcDownloadFile, "", "", 0, 0);
            }
            finally
            {
                // Both the financestmt component and the extra ldclasslibrary created for this
                // call are disposed here, whether or not the call threw.
                DBConnection.Kill(ObjLDClass);
                external.Dispose();
                external = null;
                ObjAldeRia.Dispose();
                ObjAldeRia = null;
            }
            return tcDownloadFile;
        }

        /// <summary>
        /// Forwards the arguments to financestmt.getClientlisttable, with ObjLDClass added as the
        /// last argument. It turns any flagged gcErrormessage into an exception.
        /// </summary>
        public DataTable getClientlisttable(Int32 tnAngleselection, int tnDatasessionid, string tcDbfalias, string OrderCriteria, string tcMainstring, string tcSubstring, string tcBackend)
        {
            DataTable dtGetView = new DataTable();
            financestmt objExt = new financestmt();
            try
            {
                dtGetView = objExt.getClientlisttable(tnAngleselection, tnDatasessionid, tcDbfalias, OrderCriteria, tcMainstring, tcSubstring, tcBackend, ObjLDClass);
                string strErrormsg = ObjLDClass.gcErrormessage;
                if (ErrorHelper.HasError(strErrormsg))
                {
                    throw new Exception(strErrormsg);
                }

            }
            finally
            {
                objExt.Dispose();
                objExt = null;
                DBConnection.Kill(ObjLDClass);
            }

            return dtGetView;
        }

        /// <summary>
        /// Fetches the financial statement DataSet, optionally for an earlier financial year. Angle
        /// 13 discards the sub-filter. Every argument is logged before the component is called, and
        /// the user's year is restored afterwards.
        /// </summary>
        public DataSet GetFinancialstatement(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, int tnIgnorestartdate, int tnIgnoreExchange, int tnParticularexchange, string tcExchangecode, int tnParticularbranch, string tcBranchcode, string tcFirmFilter, int tnEconfirmFlag, int tnPrintacctwithouttran, string tcPreFinYear = "", int tnShowLedgerDetails = 0)
        {
            DataSet dtGetView = new DataSet();
            financestmt objExt = new financestmt();
            // Captured before any switch, so that both the try and finally blocks can restore the
            // year the user had on entry.
            string finyr = _CurrentUser.FinancialYear;
            try
            {
                string strErrormsg = string.Empty;
                // Runs only when a different, non-blank year is requested. Setting FinancialYear
                // and then calling Initconnection again points ObjLDClass at that year for the
                // component call below.
                if (!string.IsNullOrWhiteSpace(tcPreFinYear) && tcPreFinYear != _CurrentUser.FinancialYear)
                {
                    string strChanges = _CurrentUser.DataString;
                    _CurrentUser.FinancialYear = tcPreFinYear;
                    string error = DBConnection.Initconnection(_CurrentUser, ObjLDClass, "");
                }

                // For angle selection 13, any sub-filter the caller passed is dropped.
                if (tnAngleselection == 13)
                {
                    tcSubstring = "";
                }
                // The log line joins the arguments with "|" in the order they are passed to
                // getFinancialstatement. ObjLDClass and tcPreFinYear are not included.
                bllBase.WriteLog("GetFinancialstatement", tdStartdate.ToString() + "|" + tdEnddate.ToString() + "|" +
                    tnIgnorefirmnumber.ToString() + "|" + tnAngleselection.ToString() + "|" + tnDatasessionid.ToString() + "|" + tcBackend + "|" +
                    tcDbfalias + "|" + tcMainstring + "|" + tcSubstring + "|" + tnIgnorestartdate.ToString() + "|" + tnIgnoreExchange.ToString() + "|" + tnParticularexchange.ToString() + "|" +
                    tcExchangecode + "|" + tnParticularbranch.ToString() + "|" + tcBranchcode + "|" + tcFirmFilter + "|" + tnEconfirmFlag.ToString() +
                    "|" + tnPrintacctwithouttran.ToString() + "|" + tnShowLedgerDetails.ToString(), "Financial");

                dtGetView = objExt.getFinancialstatement(tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnIgnorestartdate, tnIgnoreExchange, tnParticularexchange, tcExchangecode, tnParticularbranch, tcBranchcode, tcFirmFilter, ObjLDClass, tnEconfirmFlag, tnPrintacctwithouttran, tnShowLedgerDetails);

                // The year is restored before the error check, so it is already back in place if
                // the check throws. The finally block repeats the restore for exceptions raised by
                // the component itself.
                ObjLDClass.gcFinancialyear = finyr;
                _CurrentUser.FinancialYear = finyr;

                strErrormsg = ObjLDClass.gcErrormessage;
                // A message that begins with "OK" counts as success even if HasError would flag
                // it.
                if (!strErrormsg.StartsWith("OK") && ErrorHelper.HasError(strErrormsg))
                {
                    throw new Exception(strErrormsg);
                }
            }
            finally
            {
                ObjLDClass.gcFinancialyear = finyr;
                _CurrentUser.FinancialYear = finyr;
                DBConnection.Kill(ObjLDClass);
                objExt.Dispose();
                objExt = null;
            }
            return dtGetView;
        }

        /// <summary>
        /// Lists accounts through financestmt.getClientlisttable using fixed arguments: angle 50,
        /// session 0, and a fixed order-criteria string passed exactly as written. The caller's
        /// strFilterCriteria is the main string.
        /// </summary>
        public DataTable getAccounts(string strFilterCriteria)
        {
            DataTable dtGetView = null;
            financestmt objExt = new financestmt();

            try
            {
                dtGetView = objExt.getClientlisttable(50, 0, "", "1=1 /*n4||v*> AND AC.act_name /*n2||v*> 'A'", strFilterCriteria, "", "", ObjLDClass);
                string strErrormsg = ObjLDClass.gcErrormessage;
                if (ErrorHelper.HasError(strErrormsg))
                {
                    throw new Exception(strErrormsg);
                }
                // The return inside try still runs the finally block, so the connection is killed
                // after the table has been taken.
                return dtGetView;
            }
            finally
            {
                DBConnection.Kill(ObjLDClass);
                objExt.Dispose();
                objExt = null;
            }
        }

        /// <summary>
        /// Executes caller-supplied SQL text on DB after DBHelper.AddCursor has been applied to the
        /// command. It returns the filled DataSet. The command is disposed in finally, including
        /// when execution throws.
        /// </summary>
        public DataSet getAccountsAccCriteria(string strQuery)
        {
            DataSet dsGetView;
            DbCommand dbCmd = null;

            try
            {
                dbCmd = DB.GetSqlStringCommand(strQuery);
                DBHelper.AddCursor(ref dbCmd);
                dsGetView = DB.ExecuteDataSet(dbCmd);
            }
            finally
            {
                if (dbCmd != null)
                    dbCmd.Dispose();
            }

            return dsGetView;
        }

        /// <summary>
        /// Forwards to financestmt.getClientsubInformation. The tcBackend argument is not passed
        /// on, and a flagged gcErrormessage becomes an exception.
        /// </summary>
        public DataTable getClientSubInfo(Int32 tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, string tcBackend)
        {
            financestmt objGetSub = new financestmt();
            try
            {
                DataTable dtGetView = new DataTable();
                dtGetView = objGetSub.getClientsubInformation(tnAngleselection, tnDatasessionid, tcDbfalias,
                    tcMainstring, tcSubstring, ObjLDClass);

                string strErrormsg = ObjLDClass.gcErrormessage;
                if (ErrorHelper.HasError(strErrormsg))
                {
                    throw new Exception(strErrormsg);
                }
                return dtGetView;
            }
            finally
            {
                DBConnection.Kill(ObjLDClass);
                objGetSub.Dispose();
                objGetSub = null;
            }
        }

        /// <summary>
        /// Returns every OWNER_ADDRESS row with ACTIVE 'N', followed by any ACTIVE 'Y' row whose
        /// BROKER_CODE equals ClientCode.
        /// </summary>
        public DataSet getFirmNumbers(string ClientCode)
        {
            DataSet dsGetView;
            DbCommand dbCmd = null;
            StringBuilder strQuery = new StringBuilder();
            try
            {
                // A null ClientCode becomes an empty string, and single quotes are doubled before
                // the value goes into the literal. For example, O'K becomes O''K.
                strQuery.Append(string.Format("SELECT BROKERNAME,BROKER_CODE FROM RESAPP.OWNER_ADDRESS WHERE ACTIVE = 'N' union all SELECT BROKERNAME,BROKER_CODE FROM RESAPP.OWNER_ADDRESS WHERE ACTIVE = 'Y' and BROKER_CODE = '{0}'", (ClientCode ?? "").Replace("'", "''")));
                dbCmd = DB.GetSqlStringCommand(Convert.ToString(strQuery));
                DBHelper.AddCursor(ref dbCmd);
                dsGetView = DB.ExecuteDataSet(dbCmd);
            }
            finally
            {
                if (dbCmd != null)
                    dbCmd.Dispose();
            }
            return dsGetView;
        }

        /// <summary>
        /// Runs the caller's SQL text in the same way as getAccountsAccCriteria: AddCursor is
        /// applied, the DataSet is filled, and the command is disposed in finally.
        /// </summary>
        public DataSet getFinalSumAccCriteria(string strQuery)
        {
            DataSet dsGetView;
            DbCommand dbCmd = null;

            try
            {
                dbCmd = DB.GetSqlStringCommand(strQuery);
                DBHelper.AddCursor(ref dbCmd);
                dsGetView = DB.ExecuteDataSet(dbCmd);
            }
            finally
            {
                if (dbCmd != null)
                    dbCmd.Dispose();
            }

            return dsGetView;
        }

        /// <summary>
        /// Returns the name and code of every owner_address row except the current user's firm
        /// number.
        /// </summary>
        public DataSet getFirmWithoutCurrent()
        {
            DataSet dsGetView;
            DbCommand dbCmd = null;
            StringBuilder strQuery = new StringBuilder();
            try
            {
                strQuery.Append(string.Format("select BrokerName,broker_Code from resapp.owner_address where broker_code <> '{0}'", _CurrentUser.FirmNumber));
                dbCmd = DB.GetSqlStringCommand(Convert.ToString(strQuery));
                DBHelper.AddCursor(ref dbCmd);
                dsGetView = DB.ExecuteDataSet(dbCmd);
            }
            finally
            {
                if (dbCmd != null)
                    dbCmd.Dispose();
            }
            return dsGetView;
        }

        /// <summary>
        /// Forwards to financestmt.getClientsegactivate. Both dates are first converted by
        /// bllBase.ConvetDateSeperator, and a flagged gcErrormessage becomes an exception.
        /// </summary>
        public DataTable getclientsegactivate(Int32 tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, string tcBackend, DateTime tdStartdate, DateTime tdEnddate, int tnParticularExchange, string tcExchange, int tnEconfirmFlag,
            int tnPrintacctwithouttran, int tnOnlyactiveclients)
        {
            financestmt objGetSub = new financestmt();
            try
            {
                DataTable dtGetView = new DataTable();
                dtGetView = objGetSub.getClientsegactivate(tnAngleselection, tnDatasessionid, tcDbfalias,
                    tcMainstring, tcSubstring, tcBackend, ObjLDClass, bllBase.ConvetDateSeperator(tdStartdate),
                    bllBase.ConvetDateSeperator(tdEnddate), tnParticularExchange, tcExchange, tnEconfirmFlag,
                    tnPrintacctwithouttran,tnOnlyactiveclients);

                string strErrormsg = ObjLDClass.gcErrormessage;
                if (ErrorHelper.HasError(strErrormsg))
                {
                    throw new Exception(strErrormsg);
                }
                return dtGetView;
            }
            finally
            {
                DBConnection.Kill(ObjLDClass);
                objGetSub.Dispose();
                objGetSub = null;
            }
        }

        /// <summary>
        /// Returns ledger rows from the inspection component, switching to PreFinancialYear when it
        /// differs from the user's year. Product "10007" goes to getWeeklyledger and any other
        /// product goes to getInspectionledger.
        /// </summary>
        public DataTable getSubFinClientlisttable(DateTime tdStartDate, DateTime tdEndDate, string tcClientCode, string tcClientcodefilter, string PreFinancialYear, string tcProductfilter, int tnVirtualLedger, int tnEPN80, int tnIncludemarginacc, int tnIncludereverseepi, int tnImportedfile, string tcImportedfile)
        {
            DataTable dtGetView = new DataTable();
            Inspection.Inspectionofbooksofaccounts objGetSub = new Inspection.Inspectionofbooksofaccounts();
            string finyr = _CurrentUser.FinancialYear;
            try
            {
                string strErrormsg = string.Empty;

                // Same year switch as GetFinancialstatement: the user's year is overwritten and
                // the connection initialised again, and the captured finyr is restored in finally.
                if (!string.IsNullOrWhiteSpace(PreFinancialYear) && PreFinancialYear != _CurrentUser.FinancialYear)
                {
                    string strChanges = _CurrentUser.DataString;
                    _CurrentUser.FinancialYear = PreFinancialYear;
                    string error = DBConnection.Initconnection(_CurrentUser, ObjLDClass, "");
                }

                Ldcommon.ldclasslibrary ObjLDCommon = new Ldcommon.ldclasslibrary();
                Ldcommon.ldclasslibrary ObjAldeRiaClass = new Ldcommon.ldclasslibrary();
                // On the "10007" path, the imported file name is resolved through
                // bllBase.getDownloadPathPath. gcErrormessage is read only on the other path.
                if (tcProductfilter == "10007")
                {
                    dtGetView = objGetSub.getWeeklyledger(ObjLDClass, tdStartDate, tdEndDate, tcClientCode, tcClientcodefilter, "", "", tnVirtualLedger, tnEPN80, tnIncludemarginacc, tnIncludereverseepi, tnImportedfile, bllBase.getDownloadPathPath(tcImportedfile));
                }
                else
                {
                    dtGetView = objGetSub.getInspectionledger(ObjLDClass, tdStartDate, tdEndDate, tcClientCode, tcClientcodefilter, tcProductfilter, tnVirtualLedger, tnEPN80, tnIncludemarginacc);
                    // The year is restored before the error check, so a thrown error leaves it in
                    // place. The finally block does the same again.
                    ObjLDClass.gcFinancialyear = finyr;
                    _CurrentUser.FinancialYear = finyr;
                    strErrormsg = ObjLDClass.gcErrormessage;
                    if (ErrorHelper.HasError(strErrormsg))
                    {
                        throw new Exception(strErrormsg);
                    }
                }
            }
            finally
            {
                ObjLDClass.gcFinancialyear = finyr;
                _CurrentUser.FinancialYear = finyr;
                objGetSub.Dispose();
                objGetSub = null;
                DBConnection.Kill(ObjLDClass);
            }
            return dtGetView;
        }
        /// <summary>
        /// Fetches weekly ledger rows and splits them by the value of column "a". Rows with "L"
        /// become table 0 and rows with "S" become table 1. Rows with any other value, or a null
        /// value, are left out of the result.
        /// </summary>
        public DataSet getWeeklyFinanceStock(DateTime tdStartDate, DateTime tdEndDate, string tcClientCode, string tcClientcodefilter, string PreFinancialYear, string tcProductfilter, int tnVirtualLedger, int tnEPN80, int tnIncludemarginacc, int tnIncludereverseepi, int tnImportedfile, string tcImportedfile)
        {
            DataSet dtResult = new DataSet();
            DataTable dtGetView = new DataTable();
            Inspection.Inspectionofbooksofaccounts objGetSub = new Inspection.Inspectionofbooksofaccounts();
            string finyr = _CurrentUser.FinancialYear;
            try
            {
                // The year switch is done before getWeeklyledger runs, so that call uses the
                // requested year's connection.
                if (!string.IsNullOrWhiteSpace(PreFinancialYear) && PreFinancialYear != _CurrentUser.FinancialYear)
                {
                    string strChanges = _CurrentUser.DataString;
                    _CurrentUser.FinancialYear = PreFinancialYear;
                    string error = DBConnection.Initconnection(_CurrentUser, ObjLDClass, "");

                }

                dtGetView = objGetSub.getWeeklyledger(ObjLDClass, tdStartDate, tdEndDate, tcClientCode, tcClientcodefilter, "", "", tnVirtualLedger, tnEPN80, tnIncludemarginacc, tnIncludereverseepi, tnImportedfile, bllBase.getDownloadPathPath(tcImportedfile));
                string strErrormsg = ObjLDClass.gcErrormessage;
                DataTable clLedger = new DataTable();
                DataTable clStock = new DataTable();
                var query = dtGetView.AsEnumerable();
                var result = query.Where(myRow => myRow.Field<string>("a") == "L");

                // The Count check matters because CopyToDataTable throws when the sequence has no
                // rows.
                if (result != null && result.Count() > 0)
                    clLedger = result.CopyToDataTable();
                if (clLedger == null)
                    clLedger = dtGetView.Clone();

                // The same enumerable is filtered again, this time for stock rows marked "S".
                result = query.Where(myRow => myRow.Field<string>("a") == "S");
                if (result != null && result.Count() > 0)
                    clStock = result.CopyToDataTable();
                if (clStock == null)
                    clStock = dtGetView.Clone();
                result = null; query = null;
                // The order of the tables is significant: ledger first, then stock.
                dtResult.Tables.Add(clLedger);
                dtResult.Tables.Add(clStock);
                ObjLDClass.gcFinancialyear = finyr;
                _CurrentUser.FinancialYear = finyr;
            }
            finally
            {
                ObjLDClass.gcFinancialyear = finyr;
                _CurrentUser.FinancialYear = finyr;
                DBConnection.Kill(ObjLDClass);
                objGetSub.Dispose();
                objGetSub = null;
            }
            return dtResult;
        }
       

        /// <summary>
        /// Builds a client filter, fetches digital details for today's transaction date, sorts
        /// them, and has dalContracts.DigitalDatFile write them in chunks of chunksize. It returns
        /// the list that the writer produces.
        /// </summary>
        public List<string> Financedigitalclifilter(DateTime tdStartDate, DateTime tdEndDate, string tcClientCode, string tcClientCodeFilter, string FileName, int tnPrintonlybounced, int tnPrintonlyFailures, DateTime tdTransactiondate, int tnIgnoreeconfirm, int chunksize, string lcDownloadDir, int tnIncludeinstitution, int tnImportedfile, string tcImportedfile)
        {
            DataTable ldtDigitaldetails = new DataTable();
            Inspection.Inspectionofbooksofaccounts downloadexternal = new Inspection.Inspectionofbooksofaccounts();
            try
            {
                // The caller's tdTransactiondate is always replaced with today's date before use.
                tdTransactiondate = DateTime.Today;
                string contclicodefilter = "";
                // An exact client code gives an equality fragment with its quotes doubled. A
                // non-blank tcClientCodeFilter replaces that fragment entirely.
                if (!string.IsNullOrWhiteSpace(tcClientCode))
                    contclicodefilter = "AND co.CLIENTCODE = '" + tcClientCode.Replace("'", "''") + "'";
                if (!string.IsNullOrWhiteSpace(tcClientCodeFilter))
                {
                    // The regex removes one leading character when it is not an upper-case A–Z
                    // letter, and each "*" then becomes "%". For example, "*AB*" becomes "AB*" and
                    // then the pattern 'AB%'.
                    contclicodefilter = System.Text.RegularExpressions.Regex.Replace(tcClientCodeFilter, @"^[^A-Z]", "");
                    contclicodefilter = "/*n3||i*> AND /*n4||v*> Like'" + contclicodefilter.Replace("*", "%").Replace("'", "''") + "'";
                }
                // Unlike the other callers, this one joins the download path and tcImportedfile
                // directly instead of using getDownloadPathPath. The digital flag is passed as
                // true.
                ldtDigitaldetails = downloadexternal.Financedigitalclifilter(ObjLDClass, contclicodefilter, 0, tdStartDate, tdEndDate, 1, "", "", "", new Ldcommon.ldclasslibrary(), true, tnPrintonlybounced, tnPrintonlyFailures, tdTransactiondate, tnIgnoreeconfirm, tnIncludeinstitution, tnImportedfile, bllBase.getDownloadPath() + tcImportedfile);

                string retstring = ObjLDClass.gcErrormessage;
                if (ErrorHelper.HasError(retstring))
                    throw new Exception(retstring);
                // The user's connection_name for the current firm is looked up with the user
                // name's quotes doubled. The first row, trimmed, becomes the output directory, but
                // only when the caller gave none.
                DataTable dtConnectionData = new dalLDClassLibrary(_CurrentUser).LD_DataTable("select connection_name from resapp.firm_connection where firm_number = " + _CurrentUser.FirmNumber + " and username = '" + (_CurrentUser.UserName ?? "").Replace("'", "''") + "'", true);
                if (string.IsNullOrWhiteSpace(lcDownloadDir) && dtConnectionData != null && dtConnectionData.Rows.Count > 0)
                    lcDownloadDir = Convert.ToString(dtConnectionData.Rows[0][0]).Trim();

                // ToTable on the sorted view produces a new table whose rows are physically
                // ordered by contractid, client_id and client_type. That order is what
                // DigitalDatFile receives.
                ldtDigitaldetails.DefaultView.Sort = "contractid,client_id,client_type";
                ldtDigitaldetails = ldtDigitaldetails.DefaultView.ToTable();
                return new dalContracts(_CurrentUser).DigitalDatFile(ldtDigitaldetails, FileName, lcDownloadDir, "", chunksize, 0);                
            }
            finally
            {
                downloadexternal.Dispose();
                downloadexternal = null;
                DBConnection.Kill(ObjLDClass);
            }
        }

        /// <summary>
        /// Builds the data set for a weekly ledger and stock screen. Its contents depend on
        /// tcProductfilter: "10007" gives five tables; "10008", "10010" and "10011" give digital
        /// details only; any other product gives the weekly stock set.
        /// </summary>
        public DataSet getWeeklyLedgerStock(DateTime tdStartDate, DateTime tdEndDate, string tcClientCode, string tcClientcodefilter, string PreFinancialYear, string tcProductfilter, int tnVirtualLedger, int tnPrintonlybounced, int tnPrintonlyFailures, DateTime tdTransactiondate, int tnIgnoreeconfirm, int tnEpn80, int tnIncludemarginacc, int tnIncludeinstitution, int tnIncludereverseepi, int tnImportedfile, string tcImportedfile)
        {
            DataSet dtResult = new DataSet();
            DataTable dtDigitaldetails = new DataTable();
            DataTable dtGetView = new DataTable();
            DataTable clLedger = new DataTable();
            DataTable clStock = new DataTable();
            DataSet dsGetView = new DataSet();
            Ldcommon.ldclasslibrary ObjAldeRia = new Ldcommon.ldclasslibrary();
            Inspection.Inspectionofbooksofaccounts external = new Inspection.Inspectionofbooksofaccounts();
            string finyr = _CurrentUser.FinancialYear;
            try
            {
                // Only the part of PreFinancialYear before the first "|" is compared with the
                // user's year, but the whole string is stored in FinancialYear. For example, "A|B"
                // is compared as "A" and stored as "A|B".
                if (!string.IsNullOrWhiteSpace(PreFinancialYear) && PreFinancialYear.Split('|')[0] != _CurrentUser.FinancialYear)
                {
                    string strChanges = _CurrentUser.DataString;
                    _CurrentUser.FinancialYear = PreFinancialYear;
                    string error = DBConnection.Initconnection(_CurrentUser, ObjLDClass, "");
                }
                // There are three outcomes. With a code filter, tcClientCode1 gets a pattern
                // fragment, tcClientCode is cleared and tcClientcodefilter stays non-empty. With
                // virtual ledger 1 or a blank code, all three are emptied. With an exact code,
                // tcClientCode1 gets an equality fragment and tcClientcodefilter ends empty.
                string tcClientCode1 = "", contclicodefilter = "";
                if (!string.IsNullOrWhiteSpace(tcClientcodefilter))
                {
                    contclicodefilter = System.Text.RegularExpressions.Regex.Replace(tcClientcodefilter, @"^[^A-Z]", "");
                    contclicodefilter = "'" + contclicodefilter.Replace("*", "%").Replace("'", "''") + "'";
                    tcClientcodefilter = tcClientcodefilter;
                    tcClientCode1 = "/*n4||v*> AND m.clientcode /*n5||v*> " + contclicodefilter + "";
                    tcClientCode = "";
                }
                else
                {
                    if (tnVirtualLedger == 1 || string.IsNullOrWhiteSpace(tcClientCode))
                    {
                        tcClientCode1 = "";
                        tcClientCode = "";
                        tcClientcodefilter = "";
                    }
                    else
                    {
                        tcClientCode1 = "/*n4||v*> AND m.clientcode = '" + tcClientCode.Replace("'", "''") + "'";
                        tcClientcodefilter = tcClientCode;
                        tcClientCode = tcClientCode;
                        // This overwrites the assignment two lines above, so the later
                        // IsNullOrEmpty(tcClientcodefilter) tests are true only in the code-filter
                        // case.
                        tcClientcodefilter = "";
                    }
                }
                // On the "10007" path the calls run in sequence: digital details, then the weekly
                // ledger split into ledger and stock rows, then the weekly stock tables. All of
                // them end up in one five-table set.
                if (tcProductfilter == "10007")
                {
                    dtDigitaldetails = external.Financedigitalclifilter(ObjLDClass, tcClientCode1, 0, tdStartDate, tdEndDate, 1, "", "", "", ObjAldeRia, false, tnPrintonlybounced, tnPrintonlyFailures, tdTransactiondate, tnIgnoreeconfirm, tnIncludeinstitution, tnImportedfile, bllBase.getDownloadPathPath(tcImportedfile));
                    string retstring = ObjLDClass.gcErrormessage;
                    if (ErrorHelper.HasError(retstring))
                        throw new Exception("Exception in getting Digital details");
                    // Each later component call in this branch follows its own Initconnection on
                    // ObjLDClass. When a year switch happened, these calls still see the switched
                    // FinancialYear, because it is restored only at the end of the method.
                    string error = DBConnection.Initconnection(_CurrentUser, ObjLDClass, "");
                    // In the code-filter case, the pattern fragment is passed in the fifth
                    // argument slot and the plain filter is left blank. Otherwise the (empty)
                    // filter string is passed in the fourth slot.
                    if (!string.IsNullOrEmpty(tcClientcodefilter))
                        dtGetView = external.getWeeklyledger(ObjLDClass, tdStartDate, tdEndDate, tcClientCode, "", tcClientCode1, "", tnVirtualLedger, tnEpn80, tnIncludemarginacc, tnIncludereverseepi, tnImportedfile, bllBase.getDownloadPathPath(tcImportedfile));
                    else
                        dtGetView = external.getWeeklyledger(ObjLDClass, tdStartDate, tdEndDate, tcClientCode, tcClientcodefilter, "", "", tnVirtualLedger, tnEpn80, tnIncludemarginacc, tnIncludereverseepi, tnImportedfile, bllBase.getDownloadPathPath(tcImportedfile));
                    retstring = ObjLDClass.gcErrormessage;
                    // A "NO DATA FOUND" message means an empty result and is not treated as an
                    // error.
                    if (ErrorHelper.HasError(retstring) && !retstring.Contains("NO DATA FOUND"))
                        throw new Exception(retstring);
                    var query = dtGetView.AsEnumerable();
                    var result = query.Where(myRow => myRow.Field<string>("a") == "L");

                    if (result != null && result.Count() > 0)
                        clLedger = result.CopyToDataTable();
                    // With no matching rows, the table becomes a row-less clone of dtGetView, so
                    // callers still get its columns.
                    if (clLedger == null || clLedger.Rows.Count == 0)
                        clLedger = dtGetView.Clone();

                    result = query.Where(myRow => myRow.Field<string>("a") == "S");
                    if (result != null && result.Count() > 0)
                        clStock = result.CopyToDataTable();
                    if (clStock == null || clStock.Rows.Count == 0)
                        clStock = dtGetView.Clone();
                    result = null; query = null;

                    string tnError = DBConnection.Initconnection(_CurrentUser, ObjLDClass, "");
                    // getWeeklystock uses the same two-way choice of filter arguments as the
                    // ledger call above.
                    if (!string.IsNullOrEmpty(tcClientcodefilter))
                        dsGetView = external.getWeeklystock(ObjLDClass, tdStartDate, tdEndDate, tcClientCode, "", tcClientCode1, "", "", "", tnImportedfile, tcImportedfile);
                    else
                        dsGetView = external.getWeeklystock(ObjLDClass, tdStartDate, tdEndDate, tcClientCode, tcClientcodefilter, "", "", "", "", tnImportedfile, tcImportedfile);
                    retstring = ObjLDClass.gcErrormessage;
                    if (ErrorHelper.HasError(retstring) && !retstring.Contains("NO DATA FOUND"))
                        throw new Exception(retstring);

                    // The procedures' tables come back under the same default names; the set
                    // names them afresh, as its callers read them by position.
                    foreach (DataTable loTable in new[] { dtDigitaldetails, clLedger, clStock, dsGetView.Tables[0].Copy(), dsGetView.Tables[1].Copy() })
                    {
                        loTable.TableName = "";
                        dtResult.Tables.Add(loTable);
                    }

                    // dsGetView is pointed at the combined set, so the single return at the end
                    // serves every branch. A DataSet is expected to hold at least two tables here,
                    // because the loop reads Tables[0] and Tables[1].
                    dsGetView = new DataSet();
                    dsGetView = dtResult;
                }
                else
                {
                    // For these three products, the call arguments are logged and then
                    // Digitaldetails.xml in the download folder is read if it exists. The
                    // component is called only when the file is absent.
                    if (tcProductfilter == "10008" || tcProductfilter == "10010" || tcProductfilter == "10011")
                    {
                        bllBase.WriteLog("AUEditedit_G3054_Event160", tcClientCode1 + "|" + 0.ToString() + "|" + tdStartDate.ToString() + "|" + tdEndDate.ToString() + "|" + 1.ToString() + "||||" +
                            ObjAldeRia?.ToString() + "|" + false.ToString() + "|" + tnPrintonlybounced.ToString() + "|" + tnPrintonlyFailures.ToString() + "|" +
                            tdTransactiondate.ToString() + "|" + tnIgnoreeconfirm.ToString() + "|" + tnIncludeinstitution.ToString() + "|" + tnImportedfile.ToString() + "|" +
                            bllBase.getDownloadPathPath(tcImportedfile), "Financial");
                        if (File.Exists(bllBase.getDownloadPath() + @"\Digitaldetails.xml"))
                            dtDigitaldetails.ReadXml(bllBase.getDownloadPath() + @"\Digitaldetails.xml");
                        else
                            dtDigitaldetails = external.Financedigitalclifilter(ObjLDClass, tcClientCode1, 0, tdStartDate, tdEndDate, 1, "", "", "", ObjAldeRia, false, tnPrintonlybounced, tnPrintonlyFailures, tdTransactiondate, tnIgnoreeconfirm, tnIncludeinstitution, tnImportedfile, bllBase.getDownloadPathPath(tcImportedfile));
                        string retstring = ObjLDClass.gcErrormessage;
                        if (ErrorHelper.HasError(retstring) && !retstring.Contains("NO DATA FOUND"))
                            throw new Exception(retstring);
                        // This guard keeps the following Copy from failing if the component
                        // returned null.
                        if (dtDigitaldetails == null)
                            dtDigitaldetails = new DataTable();
                        dsGetView = new DataSet();
                        // A copy is added because a DataTable can belong to only one DataSet. The
                        // result is a set holding just the digital details.
                        dsGetView.Tables.Add(dtDigitaldetails.Copy());
                    }
                    else
                    {
                        // For any other product, the weekly stock set is returned exactly as the
                        // component produced it, with no error check.
                        dsGetView = external.getWeeklystock(ObjLDClass, tdStartDate, tdEndDate, tcClientCode, tcClientcodefilter, "", "", "", "", tnImportedfile, tcImportedfile);
                    }
                }
                ObjLDClass.gcFinancialyear = finyr;
                _CurrentUser.FinancialYear = finyr;
            }
            finally
            {
                // Runs whether or not an exception was thrown, so the user's entry year is always
                // restored before the connection is killed.
                ObjLDClass.gcFinancialyear = finyr;
                _CurrentUser.FinancialYear = finyr;
                ObjAldeRia.Dispose();
                ObjAldeRia = null;
                external.Dispose();
                external = null;
                DBConnection.Kill(ObjLDClass);
            }
            return dsGetView;
        }

        /// <summary>
        /// Picks a depository lookup from tcNSDL_CDSL. "NSDL" and "CDSL" give bill details for an
        /// integer voucher. "NSLD" gives NSDL voucher details, and any other value gives CDSL
        /// voucher details. Only the last two fill tcGridDtl.
        /// </summary>
        public DataTable getNSDLVoucherDetails(string tcNSDL_CDSL, string tcFinYear, string tcVoucherNo, string tcClientCode, int tnFees, DateTime tdStartDt, DateTime tdEndDt, out DataTable tcGridDtl)
        {
            DataTable dtDetailShow = null;
            nsdlcdsl.externaldpdetails objExternal = new nsdlcdsl.externaldpdetails();
            try
            {
                // The out parameter is set to an empty table first, so on the bill paths the
                // caller receives an empty grid rather than an unassigned value.
                tcGridDtl = new DataTable();
                if (tcNSDL_CDSL == "NSDL")
                {
                    // Convert.ToInt32 throws FormatException for non-numeric text such as "12A"
                    // and returns 0 for null. The exception is thrown before the component is
                    // called.
                    int voucherNo = Convert.ToInt32(tcVoucherNo);
                    dtDetailShow = objExternal.getNSDLBillDetails(voucherNo, tnFees, tcClientCode, tdStartDt, tdEndDt, ObjLDClass);
                }
                else if (tcNSDL_CDSL == "CDSL")
                {
                    int voucherNo = Convert.ToInt32(tcVoucherNo);
                    dtDetailShow = objExternal.getCDSLBillDetails(voucherNo, tnFees, tcClientCode, tdStartDt, tdEndDt, ObjLDClass);
                }
                else if (tcNSDL_CDSL == "NSLD")
                {
                    dtDetailShow = objExternal.getNSDLVoucherDetails(tcFinYear, tcVoucherNo, tcClientCode, ObjLDClass, ref tcGridDtl);
                }
                else
                {
                    dtDetailShow = objExternal.getCDSLVoucherDetails(tcFinYear, tcVoucherNo, tcClientCode, ObjLDClass, ref tcGridDtl);
                }

                // A flagged message becomes an exception after any branch, and the finally block
                // still disposes the component and kills the connection.
                if (ErrorHelper.HasError(ObjLDClass.gcErrormessage))
                    throw new Exception(ObjLDClass.gcErrormessage);


            }
            finally
            {
                objExternal.Dispose();
                objExternal = null;
                DBConnection.Kill(ObjLDClass);
            }

            return dtDetailShow;
        }


    }
}
