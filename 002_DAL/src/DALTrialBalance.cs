/*
 * Serves trial balance and financial summary reports as DataTables by calling the fetch methods of
 * finadetails. Each report method reads the entered financial year, may reconnect ldcommonobj for
 * an earlier year, records an option-history entry through dalLDClassLibrary, runs one fetch with
 * ldcommonobj, writes the entered year back, and then turns ldcommonobj.gcErrormessage or an empty
 * result into an exception. The constructor sets up the connection that all methods share. Each
 * method passes ldcommonobj to DBConnection.Kill in finally, and only the year switch calls
 * Initconnection again inside a method. BalanceConvert changes group summaries in place by adding
 * a per-row flag.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace DAL
{
    /// <summary>
    /// Data access for trial balance and financial summary reports. Each public method records the
    /// run option in history, may switch to an earlier financial year for the fetch, and throws
    /// when the library reports an error or when no rows come back.
    /// </summary>
    public partial class DALTrialBalance : DalDispose
    {
        /// <summary>
        /// Backing field for CurrUserObj, set once by the constructor. The report methods change
        /// its FinancialYear for an earlier-year fetch and write the entered year back after the
        /// fetch returns.
        /// </summary>
        private Model.modUser mCurrUserObj;
        /// <summary>
        /// A plain wrapper over mCurrUserObj with no logic of its own. Every method reads the user
        /// name, the year and the data string through it.
        /// </summary>
        private Model.modUser CurrUserObj
        {
            get
            {
                return mCurrUserObj;
            }
            set
            {
                mCurrUserObj = value;
            }
        }

        /// <summary>
        /// Holds the error text copied from ldcommonobj.gcErrormessage. Each method assigns it just
        /// before its error check, so a later check always tests the text from that same call.
        /// </summary>
        private string lcErrormessage;
        /// <summary>
        /// Shared library object that carries the connection, the working financial year and the
        /// error text. Every fetch receives it, and every method reads gcErrormessage from it
        /// afterwards, so its error state decides whether a report succeeds.
        /// </summary>
        Ldcommon.ldclasslibrary ldcommonobj = null;
        /// <summary>
        /// The connection is opened against LDCOMMON for the given user. Every report method closes
        /// it in its finally block.
        /// </summary>
        public DALTrialBalance(Model.modUser vCurrUserObj)
        {
            // The library object must exist before Initconnection runs, because that call is
            // handed it to set up.
            ldcommonobj = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            // The user object is assigned on the line above so Initconnection gets it. The third
            // argument here is "LDCOMMON", while the year switches in the report methods pass an
            // empty string.
            DBConnection.Initconnection(CurrUserObj, ldcommonobj,"LDCOMMON");
        }

        /// <summary>
        /// Picks the option-history codes from tnAngleselection and OptType, then fetches one of
        /// three summaries. "Selectall" and "SelectMarginall" give the group summary, "Branchwise"
        /// gives the branch summary, and anything else gives the financial summary.
        /// </summary>
        public DataTable getFinancialsummary(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber,
            int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias,
            string tcMainstring, string tcSubstring, int tnIgnorestartdate, int tnIgnoreExchange,
            string tcExchangecode, int tnEntirebranch, string tcBranchcode, string tcFirmFilter,
            int tnEntireZone, string tcZoneFilter, int tnEntireRegion, string tcRegionFilter,
            string OptType = "", int tnBalancegreaterthanzero = 0, int tnClubotheraccounts = 0,
            int tnClubmarginaccounts = 0, string PreFinancialYear = "", int tnIgnoreSubBroker = 0,
            int nAccessFrom = 1, int tnIncludeMarginaccount = 0)
        {
            DataTable dt = null;
            

            // Helper objects are made for each call and are disposed in finally whichever branch
            // runs. LDmaster and alderiaobj are handed only to the plain financial summary fetch
            // at the end of the OptType chain.
            Ldcommon.ldclasslibrary alderiaobj = new Ldcommon.ldclasslibrary();
            Ldcommon.ldclasslibrary LDmaster = new Ldcommon.ldclasslibrary();
            DAL.financialsummary.finadetails objTrialbalancedetails = new DAL.financialsummary.finadetails();

            try
            {
                // Starts as an empty table, and each branch of the OptType chain below replaces it
                // with the fetch result.
                dt = new DataTable();

                // Read from the user object and later written to both ldcommonobj and CurrUserObj.
                // This way the two agree again after the report even if they differed before the
                // call.
                string lcEnteredFinancialYear = CurrUserObj.FinancialYear;

                // Switches to the earlier financial year only when one is given and it differs
                // from the current one. The connection is then set up again for that year. The
                // entered year saved above is what gets restored after the fetch.
                if (!string.IsNullOrWhiteSpace(PreFinancialYear) && PreFinancialYear != CurrUserObj.FinancialYear)
                {
                    string CurrdatasessionId = CurrUserObj.DataString;

                    // The user's year must change before Initconnection so that the reconnection
                    // is made for PreFinancialYear. For example, an entered year A with
                    // PreFinancialYear B connects for B. A PreFinancialYear equal to A, or one
                    // that is empty or blank, skips the switch and keeps the constructor's
                    // connection.
                    CurrUserObj.FinancialYear = PreFinancialYear;
                    string LoaderstrConn = DBConnection.Initconnection(CurrUserObj, ldcommonobj, "");
                }
                // Default history codes are help 221 and module 538. The checks below replace them
                // for the listed options, and a later match wins.
                string lcCondition = "Date From : " + tdStartdate.ToString("dd-MM-yyyy") + " To : " + tdEnddate.ToString("dd-MM-yyyy") + "";
                string moduleHelpCode = "221";
                int moduleCode = 538;
                // These are separate if statements, not else-if, so every block is tested. Each
                // block checks different option values, so for any single tnAngleselection at most
                // one of them fires.
                if ((tnAngleselection == 134 || tnAngleselection == 136))
                {
                    lcCondition = "Date From : " + tdStartdate.ToString("dd-MM-yyyy") + " To : " + tdEnddate.ToString("dd-MM-yyyy") + "";
                    moduleHelpCode = "579";
                    moduleCode = 200;
                }
                if (tnAngleselection == 112)
                {
                    lcCondition = "Date From : " + tdStartdate.ToString("dd-MM-yyyy") + " To : " + tdEnddate.ToString("dd-MM-yyyy") + "";
                    moduleHelpCode = "579";
                    moduleCode = 441;
                }
                if (tnAngleselection == 108)
                {
                    lcCondition = "Date From : " + tdStartdate.ToString("dd-MM-yyyy") + " To : " + tdEnddate.ToString("dd-MM-yyyy") + "";
                    moduleHelpCode = "579";
                    moduleCode = 169;
                }
                // Options 1 and 2 share one pair of codes. For example, tnAngleselection 2 records
                // help 579, module 1914 and the Date From condition.
                if (tnAngleselection == 1 || tnAngleselection == 2)
                {
                    lcCondition = "Date From : " + tdStartdate.ToString("dd-MM-yyyy") + " To : " + tdEnddate.ToString("dd-MM-yyyy") + "";
                    moduleHelpCode = "579";
                    moduleCode = 1914;
                }
                // For options 116 and 137 the module code depends on OptType, and the help code is
                // always 579. Any OptType other than "Sales" or "Branchwise" keeps the default
                // module code. For example, 116 with "Selectall" records help code 579 with module
                // code 538.
                if (tnAngleselection == 116 || tnAngleselection == 137)
                {
                    // OptType here changes only the history text and the module code. The fetch
                    // choice below reads OptType again on its own, so "Branchwise" both logs a
                    // Purchase From condition and selects the branch summary.
                    if (OptType == "Sales")
                    {
                        lcCondition = "Sales From : " + tdStartdate.ToString("dd-MM-yyyy") + " To : " + tdEnddate.ToString("dd-MM-yyyy") + "";
                        moduleCode = 391;
                    }
                    else if (OptType == "Branchwise")
                    {
                        lcCondition = "Purchase From : " + tdStartdate.ToString("dd-MM-yyyy") + " To : " + tdEnddate.ToString("dd-MM-yyyy") + "";
                        moduleCode = 395;
                    }
                    moduleHelpCode = "579";
                }
                if (tnAngleselection == 109)
                {
                    lcCondition = "Date From : " + tdStartdate.ToString("dd-MM-yyyy") + " To : " + tdEnddate.ToString("dd-MM-yyyy") + "";
                    moduleHelpCode = "579";
                    moduleCode = 374;
                }
                // Options 110 and 111 both record module 438 under help 579.
                if (tnAngleselection == 110 || tnAngleselection == 111)
                {
                    lcCondition = "Date From : " + tdStartdate.ToString("dd-MM-yyyy") + " To : " + tdEnddate.ToString("dd-MM-yyyy") + "";
                    moduleHelpCode = "579";
                    moduleCode = 438;
                }
                if (tnAngleselection == 100)
                {
                    lcCondition = "Date From : " + tdStartdate.ToString("dd-MM-yyyy") + " To : " + tdEnddate.ToString("dd-MM-yyyy") + "";
                    // Option 100 is the only one that moves the help code away from both 221 and
                    // 579.
                    moduleHelpCode = "2667";
                    moduleCode = 2670;
                }

                // Only the first code of a comma list is recorded in the option history. For
                // example, "A,B" records "A". A null list records an empty code. The full list
                // still goes to the fetch.
                string Exchgcode = string.Empty;
                if (tcExchangecode != null)
                {
                    // Splitting a string that has no comma gives one element, so Arr[0] is the
                    // whole string. An empty string gives a single empty element, which records an
                    // empty code.
                    string[] Arr = tcExchangecode.Split(',');
                    Exchgcode = Arr[0];
                }
                // History is recorded after any year switch, so it runs with CurrUserObj holding
                // the earlier year when one was chosen.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(moduleHelpCode, lcCondition, moduleCode, string.Empty, Exchgcode, "", 0, true, nAccessFrom);
                // Selectall and SelectMarginall call getFinGroupsummary with the same arguments.
                // They differ only in whether BalanceConvert may run afterwards.
                if (OptType == "Selectall" || OptType == "SelectMarginall")
                {
                    if (OptType == "Selectall")
                    {
                        // The group summary does not take tnIgnorestartdate, the club flags,
                        // tnIgnoreSubBroker or tnIncludeMarginaccount. tnBalancegreaterthanzero
                        // goes last, after ldcommonobj.
                        dt = objTrialbalancedetails.getFinGroupsummary(tdStartdate, tdEnddate, tnIgnorefirmnumber,
                       tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnIgnoreExchange,
                       tcExchangecode, tnEntirebranch, tcBranchcode, tcFirmFilter, tnEntireZone, tcZoneFilter, tnEntireRegion, tcRegionFilter, ldcommonobj, tnBalancegreaterthanzero);

                        // Only group summaries that carry LocalControlBalColumn get the
                        // Balancetype column. BalanceConvert writes into dt itself, so dt1 points
                        // to the same table.
                        if (dt.Columns.Contains("LocalControlBalColumn"))
                        {
                            DataTable dt1 = BalanceConvert(dt);
                        }
                    }
                    else
                    {
                        // SelectMarginall returns the group summary without a Balancetype column,
                        // even when LocalControlBalColumn is present.
                        dt = objTrialbalancedetails.getFinGroupsummary(tdStartdate, tdEnddate, tnIgnorefirmnumber,
                      tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnIgnoreExchange,
                      tcExchangecode, tnEntirebranch, tcBranchcode, tcFirmFilter, tnEntireZone, tcZoneFilter, tnEntireRegion, tcRegionFilter, ldcommonobj, tnBalancegreaterthanzero);
                    }

                }
                else if (OptType == "Branchwise")
                {
                    string tcmainfilter = "";
                    // Takes out the "Ledger.[Account Group]" prefix and the "@@" markers before
                    // the filter goes to the branch-wise fetch. For example, "@@Ledger.[Account
                    // Group]=5" becomes "=5". An empty or blank main string passes an empty
                    // filter.
                    if (!string.IsNullOrWhiteSpace(tcMainstring)) tcmainfilter = tcMainstring.Replace("Ledger.[Account Group]", "").Replace("@@", "");

                    // The branch-wise fetch takes the cleaned filter in place of tcMainstring. It
                    // receives no tcSubstring, tcDbfalias, tnIgnorefirmnumber or balance flag, and
                    // tcFirmFilter goes last, after ldcommonobj.
                    dt = objTrialbalancedetails.getFinbranchdtsummary(tdStartdate, tdEnddate,
                        tnAngleselection, tnDatasessionid, tcBackend, tnIgnoreExchange,
                        tcExchangecode, tnEntirebranch, tcBranchcode, tcmainfilter,
                        tnEntireZone, tcZoneFilter, tnEntireRegion, tcRegionFilter, ldcommonobj, tcFirmFilter);
                }
                else
                {
                    // This is the fallback for every other OptType, including the default empty
                    // string. It is the only fetch given LDmaster and alderiaobj, and it gets an
                    // empty string and 0 in two fixed positions before tnIncludeMarginaccount.
                    dt = objTrialbalancedetails.getFinancialsummary(tdStartdate, tdEnddate, tnIgnorefirmnumber,
                        tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnIgnorestartdate,
                        tnIgnoreExchange, tcExchangecode, tnEntirebranch, tcBranchcode, tcFirmFilter, tnEntireZone, tcZoneFilter,
                        tnEntireRegion, tcRegionFilter, ldcommonobj, LDmaster, alderiaobj, tnClubotheraccounts,
                        tnClubmarginaccounts, tnIgnoreSubBroker, "", 0, tnIncludeMarginaccount);
                }
                // Both the library object and the user object go back to the entered year. This
                // happens before the error and empty-result checks, so those throws leave the user
                // on the year they entered.
                ldcommonobj.gcFinancialyear = lcEnteredFinancialYear;
                CurrUserObj.FinancialYear = lcEnteredFinancialYear;

                // The error check comes before the row check. A fetch that sets error text and
                // also returns no rows therefore throws its own error text, not DataError.
                lcErrormessage = ldcommonobj.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);

                // A fetch that succeeds but returns no rows is reported as DataError instead of an
                // empty table.
                if (dt.Rows.Count <= 0)
                    throw new Exception(ErrorMessenger.DataError);

                return dt;
            }
            finally
            {
                // Runs on success and on any throw, closing the connection held by the shared
                // library object. The helper objects created for this call are disposed here as
                // well.
                DBConnection.Kill(ldcommonobj);
                objTrialbalancedetails.Dispose(); objTrialbalancedetails = null;
                alderiaobj.Dispose(); alderiaobj = null;
                LDmaster.Dispose(); LDmaster = null;
            }
        }

        /// <summary>
        /// Lists the firm numbers and names available to the current user for the current financial
        /// year.
        /// </summary>
        public DataTable getMultiFirmDetails()
        {
            DataTable dt = null;
            try
            {
                // The temp table takes the whole result set of drawfirmproperties through
                // insert-exec. Its columns must match that procedure's output in number and order.
                // Only firmid and firstName are returned, renamed for display.
                string lcSql = "create table #tempdb(";
                // The placeholder columns null1, null2 and null3 exist only so the temp table
                // lines up with the procedure's output. The final select never reads them.
                lcSql = lcSql + "null1 int null,";
                lcSql = lcSql + "firmid int null,";
                lcSql = lcSql + "null2 int null,";
                lcSql = lcSql + "null3 int null,";
                // The procedure's name value has to fit in this 20-character column for the insert
                // to take it.
                lcSql = lcSql + "firstName varchar(20) null";
                lcSql = lcSql + ")";

                lcSql = lcSql + "insert into #tempdb(null1,firmid,null2,null3,firstName)";
                // Single quotes are doubled so the user name and year stay inside their SQL
                // literals. A null value is sent as an empty string.
                lcSql = lcSql + "exec masters_SP.login_funcs.drawfirmproperties'" + (CurrUserObj.UserName ?? "").Replace("'", "''") + "','" + (CurrUserObj.FinancialYear ?? "").Replace("'", "''") + "',1,1";

                // Renames the two kept columns. The alias Firm name needs brackets because it
                // contains a space.
                lcSql = lcSql + "select firmid as Firmnumber,firstName as [Firm name] from ";
                lcSql = lcSql + "#tempdb";

                // The temp table is created, filled and read in this one batch, so the result
                // comes back from a single Ld_Datatable call.
                dt = ldcommonobj.Ld_Datatable(lcSql);

                // The error is captured before WriteToErrorLog runs, so the check below uses the
                // fetch's error even if logging changes gcErrormessage.
                lcErrormessage = ldcommonobj.gcErrormessage;

                // Writes to the error log on every call, including calls with an empty error
                // message. This happens before the error check.
                ldcommonobj.WriteToErrorLog(ldcommonobj.gcErrormessage, "", "GET FIRM DETAILS", ldcommonobj.gcFirmnumber, ldcommonobj.gcUserid, "");

                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }

                // There is no empty-result check here, so a user with no firms gets an empty table
                // instead of DataError.
                return dt;
            }
            finally
            {
                // This method makes no helper objects, so killing the connection is its only
                // cleanup.
                DBConnection.Kill(ldcommonobj);
            }
        }

        /// <summary>
        /// Fetches either the group summary or the summary that also takes the cash and F&amp;O
        /// bill dates.
        /// </summary>
        public DataTable getFinforsummary(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber,
            int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias,
            string tcMainstring, string tcSubstring, int tnEntireexchange, string tcExchangecode,
            int tnEntirebranch, string tcBranchcode, string tcFirmFilter, int tnEntireZone, string tcZoneFilter,
            int tnEntireRegion, string tcRegionFilter, DateTime tdCashBillDate, DateTime tdFoBillDate,
            string OptType, int tnBalancegreaterthanzero)
        {
            // Created before the try so finally can dispose them. LDmaster and alderiaobj go only
            // to the Forsummary fetch.
            Ldcommon.ldclasslibrary alderiaobj = new Ldcommon.ldclasslibrary();
            Ldcommon.ldclasslibrary LDmaster = new Ldcommon.ldclasslibrary();
            DAL.financialsummary.finadetails objTrialbalancedetails = new DAL.financialsummary.finadetails();

            DataTable dt = null;

            try
            {
                dt = new DataTable();
                // These defaults are always replaced, because the if and the else below between
                // them cover every option value.
                string lcCondition = string.Empty;
                string moduleHelpCode = string.Empty;
                int moduleCode = 0;

                // Options 3 and 4 are logged as a sales range under help code 579. Every other
                // option is logged as a date range under help code 221.
                if (tnAngleselection == 3 | tnAngleselection == 4)
                {
                    lcCondition = "Sales From : " + tdStartdate.ToString("dd-MM-yyyy") + " To : " + tdEnddate.ToString("dd-MM-yyyy") + "";
                    moduleHelpCode = "579";
                    moduleCode = 1916;
                }
                else
                {
                    lcCondition = "Date From : " + tdStartdate.ToString("dd-MM-yyyy") + " To : " + tdEnddate.ToString("dd-MM-yyyy") + "";
                    moduleHelpCode = "221";
                    // For example, tnAngleselection 5 logs a Date From condition with help 221 and
                    // module 1787, while option 3 or 4 logs Sales From with module 1916.
                    moduleCode = 1787;
                }

                // Uses the same first-code rule as getFinancialsummary, so "A,B" logs "A".
                string Exchgcode = string.Empty;
                if (tcExchangecode != null)
                {
                    string[] Arr = tcExchangecode.Split(',');
                    Exchgcode = Arr[0];
                }

                // This method has no PreFinancialYear, so history and fetch always run in the
                // current year. The access-from argument is fixed at 1 rather than taken from the
                // caller.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(moduleHelpCode, lcCondition, moduleCode, string.Empty, Exchgcode, "", 0, true, 1);

                // Any OptType other than "Selectall" or "Forsummary" leaves dt as the new empty
                // table. That ends in the DataError exception unless an error message is set
                // first.
                if (OptType == "Selectall")
                {
                    // The group summary here never goes through BalanceConvert, so it has no
                    // Balancetype column even when LocalControlBalColumn is present.
                    dt = objTrialbalancedetails.getFinGroupsummary(tdStartdate, tdEnddate, tnIgnorefirmnumber,
                      tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnEntireexchange,
                       tcExchangecode, tnEntirebranch, tcBranchcode, tcFirmFilter, tnEntireZone, tcZoneFilter, tnEntireRegion, tcRegionFilter, ldcommonobj, tnBalancegreaterthanzero);
                }
                else if (OptType == "Forsummary")
                {
                    // This is the only fetch in this method that gets the two bill dates, LDmaster
                    // and alderiaobj.
                    dt = objTrialbalancedetails.getFinForsummary(tdStartdate, tdEnddate, tnIgnorefirmnumber,
                      tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnEntireexchange,
                       tcExchangecode, tnEntirebranch, tcBranchcode, tcFirmFilter, tnEntireZone, tcZoneFilter, tnEntireRegion, tcRegionFilter,
                       ldcommonobj, LDmaster, alderiaobj, tdCashBillDate, tdFoBillDate);
                }

                // No year is restored here because this method never switches years. The error
                // text still takes precedence over the empty-result check.
                lcErrormessage = ldcommonobj.gcErrormessage;
                if ((ErrorHelper.HasError(lcErrormessage)))
                    throw new Exception(lcErrormessage);

                if (dt.Rows.Count <= 0)
                    throw new Exception(ErrorMessenger.DataError);

                return dt;
            }
            finally
            {
                DBConnection.Kill(ldcommonobj);
                objTrialbalancedetails.Dispose(); objTrialbalancedetails = null;
                alderiaobj.Dispose(); alderiaobj = null;
                LDmaster.Dispose(); LDmaster = null;
            }
        }
        /// <summary>
        /// Fetches exchange-wise debit and credit totals for up to six exchanges. Only the first
        /// exchange code is logged.
        /// </summary>
        public DataTable getExchangewisedrcr(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber,
            int tnAngleselection, int tnDatasessionid, string tcBackend, string tcClientfilter, string tcFirmFilter,
            string tcProductfilter, string tcFirstexchange, string tcSecondexchange, string tcThirdexchange,
            string tcFourthexchange, string tcFifthexchange, string tcSixthexchange, int tnEntireZone, string tcZoneFilter,
            int tnEntireRegion, string tcRegionFilter, int tnEntirebranch, string tcBranchFilter, int tnIgnoreSubBrok,
            string PreFinancialYear = "")
        {
            Ldcommon.ldclasslibrary alderiaobj = new Ldcommon.ldclasslibrary();
            DAL.financialsummary.finadetails objTrialbalancedetails = new DAL.financialsummary.finadetails();

            DataTable dt = null;

            try
            {
                dt = new DataTable();

                // Uses the same switch-and-restore pattern as getFinancialsummary. History is
                // recorded after the switch, so it runs with the earlier year when one is chosen.
                string lcEnteredFinancialYear = CurrUserObj.FinancialYear;

                if (!string.IsNullOrWhiteSpace(PreFinancialYear) && PreFinancialYear != CurrUserObj.FinancialYear)
                {
                    string CurrdatasessionId = CurrUserObj.DataString;

                    CurrUserObj.FinancialYear = PreFinancialYear;
                    DBConnection.Initconnection(CurrUserObj, ldcommonobj, "");
                }

                string Exchgcode = string.Empty;
                // tcFirstexchange may itself be a comma list, and only its first entry is logged.
                // For example, "X,Y" records "X".
                if (tcFirstexchange != null)
                {
                    string[] Arr = tcFirstexchange.Split(',');
                    Exchgcode = Arr[0];
                }
                string lcCondition = "Date From : " + tdStartdate.ToString("dd-MM-yyyy") + " To : " + tdEnddate.ToString("dd-MM-yyyy") + "";
                string moduleHelpCode = "579";
                // The codes are fixed, so every call logs help 579 and module 1203 whatever
                // tnAngleselection is.
                int moduleCode = 1203;
                new dalLDClassLibrary(CurrUserObj).OptionHistory(moduleHelpCode, lcCondition, moduleCode, string.Empty, Exchgcode, "", 0, true, 1);


                // All six exchange arguments go to the fetch unchanged, including nulls. Only the
                // history code was cut down to one entry.
                dt = objTrialbalancedetails.getExchangewisedrcr(tdStartdate, tdEnddate, tnIgnorefirmnumber,
                        tnAngleselection, tnDatasessionid, tcBackend, tcClientfilter, tcFirmFilter,
                        tcProductfilter, tcFirstexchange, tcSecondexchange, tcThirdexchange,
                        tcFourthexchange, tcFifthexchange, tcSixthexchange, tnEntireZone, tcZoneFilter,
                        tnEntireRegion, tcRegionFilter, tnEntirebranch, tcBranchFilter, ldcommonobj,
                        tnIgnoreSubBrok
                        );

                // Restoring the year matters because the user object lives beyond this call. Later
                // calls on this instance compare PreFinancialYear with CurrUserObj.FinancialYear.
                ldcommonobj.gcFinancialyear = lcEnteredFinancialYear;
                CurrUserObj.FinancialYear = lcEnteredFinancialYear;


                lcErrormessage = ldcommonobj.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);

                if (dt.Rows.Count <= 0)
                    throw new Exception(ErrorMessenger.DataError);

                return dt;
            }
            finally
            {
                DBConnection.Kill(ldcommonobj);
                objTrialbalancedetails.Dispose(); objTrialbalancedetails = null;
                alderiaobj.Dispose(); alderiaobj = null;
            }
        }
        /// <summary>
        /// Fetches the multi-firm trial balance. The zone, region and branch arguments are accepted
        /// but are not passed on to the fetch.
        /// </summary>
        public DataTable getMultiFirmTrial(int tnDatasessionid, DateTime tdStartdate, DateTime tdEnddate,
            int tnAngleselection, string tcDbfalias, string tcBackend, string tcHavingfilter,
            int tnGreaterthanzero, string tcMainstring, string tcSubstring, string tcProductfilter,
            string tcFirmFilter, int tnEntireZone, string tcZoneFilter, int tnEntireRegion, string tcRegionFilter,
            int tnEntirebranch, string tcBranchFilter, string PreFinancialYear = "")
        {
            DataTable dt = null;

            // Only the finadetails helper is needed, because mulfinbalance takes no extra library
            // objects.
            DAL.financialsummary.finadetails objTrialbalancedetails = new DAL.financialsummary.finadetails();
            try
            {
                dt = new DataTable();

                // The codes are fixed at help 579 and module 1136. No exchange code is logged, so
                // that argument of OptionHistory is empty.
                string lcCondition = "Date From : " + tdStartdate.ToString("dd-MM-yyyy") + " To : " + tdEnddate.ToString("dd-MM-yyyy") + "";
                string moduleHelpCode = "579";
                int moduleCode = 1136;
                // Here history is recorded before the year switch, while CurrUserObj still holds
                // the entered year.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(moduleHelpCode, lcCondition, moduleCode, "", "", "", 0, true, 1);

                // Captured after the history call but before the switch, which is all the restore
                // below needs.
                string lcEnteredFinancialYear = CurrUserObj.FinancialYear;

                if (!string.IsNullOrWhiteSpace(PreFinancialYear) && PreFinancialYear != CurrUserObj.FinancialYear)
                {
                    string CurrdatasessionId = CurrUserObj.DataString;

                    CurrUserObj.FinancialYear = PreFinancialYear;
                    string LoaderstrConn = DBConnection.Initconnection(CurrUserObj, ldcommonobj, "");
                }

                // mulfinbalance is the only fetch given tcHavingfilter and tnGreaterthanzero.
                dt = objTrialbalancedetails.mulfinbalance(tnDatasessionid, tdStartdate, tdEnddate,
                tnAngleselection, tcDbfalias, tcBackend, tcHavingfilter, tnGreaterthanzero, tcMainstring,
                tcSubstring, tcProductfilter,
                tcFirmFilter, ldcommonobj);

                // Puts both objects back to the entered year before the error check, in the same
                // way as the other switching methods.
                ldcommonobj.gcFinancialyear = lcEnteredFinancialYear;
                CurrUserObj.FinancialYear = lcEnteredFinancialYear;

                lcErrormessage = ldcommonobj.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);

                if (dt.Rows.Count <= 0)
                    throw new Exception(ErrorMessenger.DataError);

                return dt;
            }
            finally
            {
                DBConnection.Kill(ldcommonobj);
                objTrialbalancedetails.Dispose(); objTrialbalancedetails = null;
            }
        }

        /// <summary>
        /// Fetches current and future debit and credit balances up to tdLastdate, optionally for an
        /// earlier financial year.
        /// </summary>
        public DataTable getcurrentandfuturedrcr(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber,
            int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring,
            string tcSubstring, DateTime tdLastdate, int tnIgnoreExchange, string tcSegmentselection, string tcFirmFilter,
            string tcProductfilter, int tnEntireZone, string tcZoneFilter, int tnEntireRegion, string tcRegionFilter,
            int tnEntirebranch, string tcBranchfilter, int tnEntireexchange, string tcExchangecode, int tnIncludeholidays,
            string PreFinancialYear)
        {
            DataTable dt = null;

            Ldcommon.ldclasslibrary alderiaobj = new Ldcommon.ldclasslibrary();
            DAL.financialsummary.finadetails objTrialbalancedetails = new DAL.financialsummary.finadetails();

            try
            {
                dt = new DataTable();

                string lcCondition = string.Empty;
                string moduleHelpCode = string.Empty;
                int moduleCode = 0;

                string lcEnteredFinancialYear = CurrUserObj.FinancialYear;

                // PreFinancialYear has no default in this method, so callers must pass it. Null or
                // blank means no switch.
                if (!string.IsNullOrWhiteSpace(PreFinancialYear) && PreFinancialYear != CurrUserObj.FinancialYear)
                {
                    string CurrdatasessionId = CurrUserObj.DataString;

                    CurrUserObj.FinancialYear = PreFinancialYear;
                    string LoaderstrConn = DBConnection.Initconnection(CurrUserObj, ldcommonobj, "");
                }



                // The exchange code is read after the year switch. Neither step uses the other's
                // result, so their order does not change what gets logged.
                string Exchgcode = string.Empty;
                if (tcExchangecode != null)
                {
                    string[] Arr = tcExchangecode.Split(',');
                    Exchgcode = Arr[0];
                }

                // Options other than 1 and 3 record history with an empty condition, an empty help
                // code and module code 0.
                if (tnAngleselection == 1)
                {
                    lcCondition = "Date From : " + tdStartdate.ToString("dd-MM-yyyy") + " To : " + tdEnddate.ToString("dd-MM-yyyy") + "";
                    moduleHelpCode = "579";
                    moduleCode = 202;
                }
                if (tnAngleselection == 3)
                {
                    lcCondition = "Date From : " + tdStartdate.ToString("dd-MM-yyyy") + " To : " + tdEnddate.ToString("dd-MM-yyyy") + "";
                    moduleHelpCode = "579";
                    moduleCode = 946;
                }

                // When PreFinancialYear differs from the entered year, history is recorded while
                // CurrUserObj holds the earlier year.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(moduleHelpCode, lcCondition, moduleCode, string.Empty, Exchgcode, "", 0, true, 1);

                // tdLastdate and tnIncludeholidays go only to this fetch, and tnIncludeholidays
                // comes after ldcommonobj.
                dt = objTrialbalancedetails.getCurrentandfuturedrcr(tdStartdate, tdEnddate, tnIgnorefirmnumber,
                tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tdLastdate,
                tnIgnoreExchange, tcSegmentselection, tcFirmFilter, tcProductfilter, tnEntireZone, tcZoneFilter,
                tnEntireRegion, tcRegionFilter, tnEntirebranch, tcBranchfilter, tnEntireexchange, tcExchangecode,
                ldcommonobj, tnIncludeholidays);

                // The year is restored after the fetch returns and before the error check.
                ldcommonobj.gcFinancialyear = lcEnteredFinancialYear;
                CurrUserObj.FinancialYear = lcEnteredFinancialYear;

                lcErrormessage = ldcommonobj.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);

                // This method has no empty-result check, so a table with no rows is returned
                // rather than raising DataError.
                return dt;
            }
            finally
            {
                DBConnection.Kill(ldcommonobj);
                objTrialbalancedetails.Dispose(); objTrialbalancedetails = null;
                alderiaobj.Dispose(); alderiaobj = null;
            }
        }

        /// <summary>
        /// Adds a Balancetype column and fills it row by row. A row is true only when its
        /// LocalControlBalColumn is "Dr" and the row before it has a Balance above zero. The table
        /// is changed in place, so the caller's table already carries the new column and the return
        /// value is that same table.
        /// </summary>
        private DataTable BalanceConvert(DataTable dt)
        {
            // Adding a column whose name the table already has throws, so this must run only once
            // per table. The only caller calls it once, right after the fetch.
            dt.Columns.Add("Balancetype", typeof(System.Boolean));
            // Worked example with three rows, all Dr, whose Balance values are 5, -2 and 7. Row 0
            // is false because it has no previous row. Row 1 is true because row 0's Balance of 5
            // is above zero. Row 2 is false because it is the last row. A single-row table
            // therefore gets false everywhere.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // The last row is always false and skips the Dr check.
                if (i == dt.Rows.Count - 1)
                {
                    dt.Rows[i]["Balancetype"] = false;
                    continue;
                }
                // Each row is judged on the previous row's Balance, not its own. So the order the
                // rows arrive in decides which rows are flagged.
                if (i > 0 && Convert.ToString(dt.Rows[i]["LocalControlBalColumn"]) == "Dr" && Convert.ToDouble(dt.Rows[i - 1]["Balance"]) > 0)
                {
                    dt.Rows[i]["Balancetype"] = true;
                }
                else
                {
                    dt.Rows[i]["Balancetype"] = false;
                }
            }
            // Marks the added values as unchanged, so the table carries no pending edits for this
            // column.
            dt.AcceptChanges();
            return dt;
        }
    }
}
