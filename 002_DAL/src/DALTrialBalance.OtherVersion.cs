/*
 * Wraps finadetails report builders behind one instance that owns a single ldobj connection
 * object. Each public method writes an OptionHistory entry whose option id depends on
 * tnAngleselection and OptType. Some methods may first point ldobj at another financial year by
 * changing CurrUserObj.FinancialYear and calling DBConnection.Initconnection again. Each runs one
 * finadetails method with ldobj, then restores the year and turns ldobj.gcErrormessage into an
 * exception. Most also throw "No Records To Display" for an empty result, and all pass ldobj to
 * DBConnection.Kill in finally. Because ldobj is reused by every call, whatever one call leaves on
 * it is seen by the next.
 */
#region NameSpaces Reffered
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Model;
using financialsummary;
using DAL;
using Ldcommon;
using System.Data.Common;
#endregion
namespace DAL
{
    public class DALTrialBalance
    {
        /// <summary>
        /// Last gcErrormessage copied from ldobj, checked with ErrorHelper.HasError after each
        /// report call.
        /// </summary>
        string vcLdaMessage;
        Model.modUser vCurrUserObj;
        /// <summary>
        /// Created and initialised once in the constructor, then passed to every finadetails call
        /// and to DBConnection.Kill at the end of each method.
        /// </summary>
        ldclasslibrary ldobj = null;


        #region Constructors

        /// <summary>
        /// ldobj must exist and CurrUserObj must be set before Initconnection receives them; the
        /// returned string is not kept.
        /// </summary>
        public DALTrialBalance(Model.modUser vCurrUserObj)
        {
            ldobj = new ldclasslibrary();
            this.CurrUserObj = vCurrUserObj;
            string lvcConnection = DBConnection.Initconnection(this.CurrUserObj, ldobj, "initconnect" + "." + "exe");
        }

        private Model.modUser CurrUserObj
        {
            get { return vCurrUserObj; }
            set { vCurrUserObj = value; }
        }

        #endregion
        #region  Modify the Dataset
        /// <summary>
        /// Adds a ShowMenu flag to each row. The flag is true only for a row named "Client &amp;
        /// Broker Deposit" that is not the last row and whose previous row has a Deposit Balance
        /// above 0. For example, rows X (Deposit Balance 500), Client &amp; Broker Deposit and a
        /// final row give false, true, false.
        /// </summary>
        private DataTable dsShowBottomMenu(DataTable ldt_Details)
        {

            // Columns.Add throws DuplicateNameException if ShowMenu already exists, so this must
            // run once per table.
            DataColumn dc_Show = ldt_Details.Columns.Add("ShowMenu", typeof(bool));

            for (int i = 0; i < ldt_Details.Rows.Count; i++)
            {
                // The last row is always false, even when it carries the deposit name.
                if (i == ldt_Details.Rows.Count - 1)
                {
                    ldt_Details.Rows[i]["ShowMenu"] = false;
                }
                else
                {
                    // If the deposit row is the first of several rows, i - 1 is -1 and the Rows
                    // indexer throws.
                    if (Convert.ToString(ldt_Details.Rows[i]["Name"]) == "Client & Broker Deposit")
                    {
                        if (Convert.ToDouble(ldt_Details.Rows[i - 1]["Deposit Balance"]) > 0)
                        {
                            ldt_Details.Rows[i]["ShowMenu"] = true;
                        }
                        else
                        {
                            ldt_Details.Rows[i]["ShowMenu"] = false;
                        }
                    }
                    else
                    {
                        ldt_Details.Rows[i]["ShowMenu"] = false;
                    }

                }
            }
            // Commits the flag writes so the rows report no pending changes to callers that
            // inspect RowState.
            ldt_Details.AcceptChanges();
            return ldt_Details;
        }
        #endregion

        #region functions

        /// <summary>
        /// Chooses a finadetails method from OptType. "Summary" and "branchsummary" use
        /// getFinGroupsummary, and only "Summary" adds the ShowMenu flags. "branchwise" uses
        /// getFinbranchdtsummary. Anything else, including the empty default, uses
        /// getFinancialsummary.
        /// </summary>
        public DataTable getFinancialsummary(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid,
                                      string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, int tnIgnorestartdate, int tnIgnoreExchange,
                                      string tcExchangecode, int tnEntirebranch, string tcBranchcode, string tcFirmFilter, int tnEntireZone, string tcZoneFilter,
                                      int tnEntireRegion, string tcRegionFilter, string OptType = "", int tnBalancegreaterthanzero = 0, int tnClubotheraccounts = 0, int tnClubmarginaccounts = 0, string PreFinancialYear = "")
        {
            DataTable tmpObj = null;
            try
            {
                tmpObj = new DataTable();

                // ldclassobj and objMasterNew are new, uninitialised instances passed only to
                // getFinancialsummary. Only ldobj has been through Initconnection.
                Ldcommon.ldclasslibrary ldclassobj = new Ldcommon.ldclasslibrary();
                Ldcommon.ldclasslibrary objMasterNew = new Ldcommon.ldclasslibrary();
                finadetails clspanding = new finadetails();
                string lcOldfinyr = CurrUserObj.FinancialYear;
                // The year is switched only when PreFinancialYear is non-blank and differs.
                // Initconnection is then rerun on ldobj with the changed user, and the original
                // year is kept in lcOldfinyr for the restore below.
                if (!String.IsNullOrWhiteSpace(PreFinancialYear) && PreFinancialYear != CurrUserObj.FinancialYear)
                {
                    string lcOldDataString = CurrUserObj.DataString;
                    CurrUserObj.FinancialYear = PreFinancialYear;
                    string lcConnection = DBConnection.Initconnection(CurrUserObj, ldobj, "");
                }

                // Defaults used for any tnAngleselection not matched below: "Show-Trial-Balance"
                // with option id 538.
                string _optText = "tdStartdate = " + tdStartdate.ToString("yyyy-MM-dd") +
                        " and tdenddate = " + tdEnddate.ToString("yyyy-MM-dd") + " and tcUserid = " + CurrUserObj.UserName;
                string _subOpt = "Show-Trial-Balance";
                int _optionid = 538;
                // The checks are separate ifs over distinct values, so at most one applies. Each
                // keeps the same text and sets the upper-case sub-option with its own id.
                if (tnAngleselection == 134 || tnAngleselection == 136)
                {
                    _optText = "tdStartdate = " + tdStartdate.ToString("yyyy-MM-dd") +
                    " and tdenddate = " + tdEnddate.ToString("yyyy-MM-dd") + " and tcUserid = " + CurrUserObj.UserName;
                    _subOpt = "SHOW-TRIAL-BALANCE";
                    _optionid = 200;
                }
                if (tnAngleselection == 112)
                {
                    _optText = "tdStartdate = " + tdStartdate.ToString("yyyy-MM-dd") +
                    " and tdenddate = " + tdEnddate.ToString("yyyy-MM-dd") + " and tcUserid = " + CurrUserObj.UserName;
                    _subOpt = "SHOW-TRIAL-BALANCE";
                    _optionid = 441;
                }
                if (tnAngleselection == 108)
                {
                    _optText = "tdStartdate = " + tdStartdate.ToString("yyyy-MM-dd") +
                    " and tdenddate = " + tdEnddate.ToString("yyyy-MM-dd") + " and tcUserid = " + CurrUserObj.UserName;
                    _subOpt = "SHOW-TRIAL-BALANCE";
                    _optionid = 169;
                }
                if (tnAngleselection == 1 || tnAngleselection == 2)
                {
                    _optText = "tdStartdate = " + tdStartdate.ToString("yyyy-MM-dd") +
                    " and tdenddate = " + tdEnddate.ToString("yyyy-MM-dd") + " and tcUserid = " + CurrUserObj.UserName;
                    _subOpt = "SHOW-TRIAL-BALANCE";
                    _optionid = 1914;

                }
                // For 116 or 137, the id depends on OptType. "Summary" gives 391 and "branchwise"
                // gives 395. Any other OptType, such as "branchsummary", keeps the default 538 but
                // with the upper-case sub-option.
                if (tnAngleselection == 116 || tnAngleselection == 137)
                {
                    if (OptType == "Summary")
                    {
                        _optText = "tdStartdate = " + tdStartdate.ToString("yyyy-MM-dd") +
                        " and tdenddate = " + tdEnddate.ToString("yyyy-MM-dd") + " and tcUserid = " + CurrUserObj.UserName;
                        _optionid = 391;
                    }
                    else if (OptType == "branchwise")
                    {
                        _optText = "tdStartdate = " + tdStartdate.ToString("yyyy-MM-dd") +
                        " and tdenddate = " + tdEnddate.ToString("yyyy-MM-dd") + " and tcUserid = " + CurrUserObj.UserName;
                        _optionid = 395;
                    }

                    _subOpt = "SHOW-TRIAL-BALANCE";
                }
                if (tnAngleselection == 109)
                {
                    _optText = "tdStartdate = " + tdStartdate.ToString("yyyy-MM-dd") +
                    " and tdenddate = " + tdEnddate.ToString("yyyy-MM-dd") + " and tcUserid = " + CurrUserObj.UserName;
                    _subOpt = "SHOW-TRIAL-BALANCE";
                    _optionid = 374;
                }
                if (tnAngleselection == 110 || tnAngleselection == 111)
                {
                    _optText = "tdStartdate = " + tdStartdate.ToString("yyyy-MM-dd") +
                    " and tdenddate = " + tdEnddate.ToString("yyyy-MM-dd") + " and tcUserid = " + CurrUserObj.UserName;
                    _subOpt = "SHOW-TRIAL-BALANCE";
                    _optionid = 438;
                }
                if (tnAngleselection == 100)
                {
                    _optText = "tdStartdate = " + tdStartdate.ToString("yyyy-MM-dd") +
                    " and tdenddate = " + tdEnddate.ToString("yyyy-MM-dd") + " and tcUserid = " + CurrUserObj.UserName;
                    _subOpt = "EXECUTION-SUMMARY";
                    _optionid = 100;
                }
                string lc_Exchange = string.Empty;
                // Only the first comma-separated code is logged. "A,B" gives "A", and an empty
                // string gives an empty code.
                if (tcExchangecode != null)
                {
                    var split = tcExchangecode.Split(',');
                    lc_Exchange = split[0];
                }
                new dalLDClassLibrary(CurrUserObj).OptionHistory(_subOpt, _optText, _optionid, String.Empty, lc_Exchange, "", 0, true);

                if (OptType == "Summary" || OptType == "branchsummary")
                {
                    if (OptType == "Summary")
                    {
                        tmpObj = clspanding.getFinGroupsummary(tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid,
                                       tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnIgnoreExchange, tcExchangecode, tnEntirebranch, tcBranchcode,
                                       tcFirmFilter, tnEntireZone, tcZoneFilter, tnEntireRegion, tcRegionFilter, this.ldobj, tnBalancegreaterthanzero);
                        // The flags are added only when the result has a Name column, so the table
                        // shape comes from getFinGroupsummary.
                        if (tmpObj.Columns.Contains("Name"))
                            dsShowBottomMenu(tmpObj);
                    }
                    else
                    {
                        tmpObj = clspanding.getFinGroupsummary(tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid,
                         tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnIgnoreExchange, tcExchangecode, tnEntirebranch, tcBranchcode,
                         tcFirmFilter, tnEntireZone, tcZoneFilter, tnEntireRegion, tcRegionFilter, this.ldobj, tnBalancegreaterthanzero);
                    }
                }
                else if (OptType == "branchwise")
                {
                    // Removes the fragment "and mastercodes.chradd = 'Y'" and every "Mflag" from
                    // the filter. String.Replace is case-sensitive, so other spellings stay. A
                    // blank filter becomes an empty string.
                    string lcMainString = "";
                    if (!string.IsNullOrWhiteSpace(tcMainstring))
                        lcMainString = tcMainstring.Replace("and mastercodes.chradd = 'Y'", "").Replace("Mflag", "");

                    tmpObj = clspanding.getFinbranchdtsummary(tdStartdate, tdEnddate, tnAngleselection, tnDatasessionid, tcBackend, tnIgnoreExchange, tcExchangecode,
                    tnEntirebranch, tcBranchcode, lcMainString, tnEntireZone, tcZoneFilter, tnEntireRegion, tcRegionFilter, this.ldobj, tcFirmFilter);
                }
                else
                {
                    // Writes every argument to the application log file before calling
                    // getFinancialsummary; the other branches write no such entry.
                    bllBase.FileWrite(ErrorHelper.ldapplicationlogfile, String.Format("tdstartdate {0}|tdenddate {1}|tnIgnorefirmnumber {2}|tnAngleselection {3}|tnDatasessionid {4}|tcBackend {5}|tcDbfalias {6}|tcMainstring {7}|tcSubstring {8}|tnIgnorestartdate {9}|tnIgnoreExchange {10}|tcExchangecode {11}|tnEntirebranch {12}|tcBranchcode {13}|tcFirmFilter {14}|tnEntireZone {15}|tcZoneFilter {16}|tnEntireRegion {17}|tcRegionFilter {18}|ldclass {19}|objMasterNew {20}|ldclassobj {21}|tnClubotheraccounts {22}|tnClubmarginaccounts {23}", tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnIgnorestartdate, tnIgnoreExchange, tcExchangecode, tnEntirebranch, tcBranchcode, tcFirmFilter, tnEntireZone, tcZoneFilter, tnEntireRegion, tcRegionFilter, ldobj, objMasterNew, ldclassobj, tnClubotheraccounts, tnClubmarginaccounts));
                    tmpObj = clspanding.getFinancialsummary(tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid,
                                  tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnIgnorestartdate, tnIgnoreExchange, tcExchangecode, tnEntirebranch, tcBranchcode,
                                  tcFirmFilter, tnEntireZone, tcZoneFilter, tnEntireRegion, tcRegionFilter, this.ldobj, objMasterNew, ldclassobj, tnClubotheraccounts, tnClubmarginaccounts, 0);


                }

                // These restores sit outside finally, so they run only when the report call
                // returns normally. They come before the error check, so a reported error still
                // leaves the original year in place.
                ldobj.gcFinancialyear = lcOldfinyr;
                CurrUserObj.FinancialYear = lcOldfinyr;
                vcLdaMessage = ldobj.gcErrormessage;
                if (ErrorHelper.HasError(vcLdaMessage))
                    throw new Exception(vcLdaMessage);

                // An empty result is raised as an exception rather than returned.
                if (tmpObj.Rows.Count <= 0)
                    throw new Exception("No Records To Display");

                return tmpObj;
            }
            finally
            {
                DBConnection.Kill(ldobj);


            }
        }
        /// <summary>
        /// Returns the distinct company and firm number pairs in closingtbl for the current user
        /// and financial year, run through ldobj.Ld_Datatable.
        /// </summary>
        public DataTable getMultiFirmDetails()
        {
            DataTable dt = null;
            try
            {
                String sql = "Select distinct closingtbl.company,firmnumber from closingtbl";
                // Both values have their quotes doubled, and Convert.ToString turns a null user
                // name or year into an empty literal instead of throwing.
                sql = sql + " where userid='" + Convert.ToString(this.CurrUserObj.UserName).Replace("'", "''") + "' and tfinancialyear = '" + Convert.ToString(this.CurrUserObj.FinancialYear).Replace("'", "''") + "'";
                dt = ldobj.Ld_Datatable(sql);
                vcLdaMessage = ldobj.gcErrormessage;
                // gcErrormessage is written to the error log on every call, before it is checked,
                // so successful calls are logged as well.
                ldobj.WriteToErrorLog(ldobj.gcErrormessage, "", "Ld_Datatable", ldobj.gcFirmnumber, ldobj.gcUserid, "");

                if (ErrorHelper.HasError(vcLdaMessage))
                    throw new Exception(vcLdaMessage);
                return dt;
            }
            finally
            {
                DBConnection.Kill(ldobj);


            }
        }
        /// <summary>
        /// Summary or "ForSeries" report over the current financial year only; unlike its
        /// neighbours, this method never switches the year.
        /// </summary>
        public DataTable getFinforsummary(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid,
                                      string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, int tnEntireexchange,
                                      string tcExchangecode, int tnEntirebranch, string tcBranchcode, string tcFirmFilter, int tnEntireZone, string tcZoneFilter,
                                      int tnEntireRegion, string tcRegionFilter, DateTime tdCashBillDate, DateTime tdFoBillDate, string OptType, int tnBalancegreaterthanzero)
        {
            DataTable tmpObj = null;
            try
            {
                tmpObj = new DataTable();

                Ldcommon.ldclasslibrary ldclassobj = new Ldcommon.ldclasslibrary();
                Ldcommon.ldclasslibrary objMasterNew = new Ldcommon.ldclasslibrary();
                finadetails clspanding = new finadetails();

                string _optText = "";
                string _subOpt = "";
                int _optionid = 0;

                // The non-short-circuit | evaluates both comparisons, but the outcome is the same
                // as ||: 3 or 4 gives id 1916, and everything else gives 1787 with the mixed-case
                // sub-option.
                if (tnAngleselection == 3 | tnAngleselection == 4)
                {
                    _optText = "tdStartdate = " + tdStartdate.ToString("yyyy-MM-dd") +
                   " and tdenddate = " + tdEnddate.ToString("yyyy-MM-dd") + " and tcUserid = " + CurrUserObj.UserName;
                    _subOpt = "SHOW-TRIAL-BALANCE";
                    _optionid = 1916;
                }
                else
                {
                    _optText = "tdStartdate = " + tdStartdate.ToString("yyyy-MM-dd") +
                   " and tdenddate = " + tdEnddate.ToString("yyyy-MM-dd") + " and tcUserid = " + CurrUserObj.UserName;
                    _subOpt = "Show-Trial-Balance";
                    _optionid = 1787;
                }

                string lc_Exchange = string.Empty;
                if (tcExchangecode != null)
                {
                    var split = tcExchangecode.Split(',');
                    lc_Exchange = split[0];
                }
                new dalLDClassLibrary(CurrUserObj).OptionHistory(_subOpt, _optText, _optionid, String.Empty, lc_Exchange, "", 0, true);

                // An OptType other than "Summary" or "ForSeries" leaves tmpObj as the empty table
                // created above. Unless an error message is present, that ends in "No Records To
                // Display".
                if (OptType == "Summary")
                {
                    tmpObj = clspanding.getFinGroupsummary(tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid,
                                   tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnEntireexchange, tcExchangecode, tnEntirebranch, tcBranchcode,
                                   tcFirmFilter, tnEntireZone, tcZoneFilter, tnEntireRegion, tcRegionFilter, this.ldobj, tnBalancegreaterthanzero);
                }
                else if (OptType == "ForSeries")
                {
                    tmpObj = clspanding.getFinForsummary(tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid,
                                   tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnEntireexchange, tcExchangecode, tnEntirebranch, tcBranchcode,
                                   tcFirmFilter, tnEntireZone, tcZoneFilter, tnEntireRegion, tcRegionFilter, this.ldobj, objMasterNew, ldclassobj, tdCashBillDate, tdFoBillDate);
                }
                vcLdaMessage = ldobj.gcErrormessage;
                if (ErrorHelper.HasError(vcLdaMessage))
                    throw new Exception(vcLdaMessage);

                if (tmpObj.Rows.Count <= 0)
                    throw new Exception("No Records To Display");

                return tmpObj;
            }
            finally
            {
                DBConnection.Kill(ldobj);


            }
        }

        /// <summary>
        /// Debit and credit report split across up to six exchange arguments. Only the first
        /// exchange is logged, under option id 1203.
        /// </summary>
        public DataTable getExchangewisedrcr(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid,
                                         string tcBackend, string tcClientfilter, string tcFirmFilter, string tcProductfilter, string tcFirstexchange, string tcSecondexchange, string tcThirdexchange,
                                         string tcFourthexchange, string tcFifthexchange, string tcSixthexchange, int tnEntireZone, string tcZoneFilter, int tnEntireRegion, string tcRegionFilter,
                                         int tnEntirebranch, string tcBranchFilter, int tnIgnoreSubBrok, string PreFinancialYear = "")
        {
            DataTable tmpObj = null;
            try
            {
                tmpObj = new DataTable();

                Ldcommon.ldclasslibrary ldclassobj = new Ldcommon.ldclasslibrary();
                finadetails clspanding = new finadetails();
                string lcOldfinyr = CurrUserObj.FinancialYear;
                // Same year switch as getFinancialsummary, undone only after the report call
                // returns.
                if (!String.IsNullOrWhiteSpace(PreFinancialYear) && PreFinancialYear != CurrUserObj.FinancialYear)
                {
                    string lcOldDataString = CurrUserObj.DataString;
                    CurrUserObj.FinancialYear = PreFinancialYear;
                    string lcConnection = DBConnection.Initconnection(CurrUserObj, ldobj, "");
                }

                string lc_Exchange = string.Empty;
                if (tcFirstexchange != null)
                {
                    var split = tcFirstexchange.Split(',');
                    lc_Exchange = split[0];
                }
                string _optText = "tdStartdate = " + tdStartdate.ToString("yyyy-MM-dd") +
                       " and tdenddate = " + tdEnddate.ToString("yyyy-MM-dd") + " and tcUserid = " + CurrUserObj.UserName;
                string _subOpt = "SHOW-TRIAL-BALANCE";
                int _optionid = 1203;
                new dalLDClassLibrary(CurrUserObj).OptionHistory(_subOpt, _optText, _optionid, String.Empty, lc_Exchange, "", 0, true);
                tmpObj = clspanding.getExchangewisedrcr(tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid,
                                        tcBackend, tcClientfilter, tcFirmFilter, tcProductfilter, tcFirstexchange, tcSecondexchange, tcThirdexchange,
                                        tcFourthexchange, tcFifthexchange, tcSixthexchange, tnEntireZone, tcZoneFilter, tnEntireRegion, tcRegionFilter,
                                        tnEntirebranch, tcBranchFilter, this.ldobj, tnIgnoreSubBrok);

                ldobj.gcFinancialyear = lcOldfinyr;
                CurrUserObj.FinancialYear = lcOldfinyr;
                vcLdaMessage = ldobj.gcErrormessage;
                if (ErrorHelper.HasError(vcLdaMessage))
                    throw new Exception(vcLdaMessage);

                if (tmpObj.Rows.Count <= 0)
                    throw new Exception("No Records To Display");

                return tmpObj;
            }
            finally
            {
                DBConnection.Kill(ldobj);


            }
        }

        /// <summary>
        /// Multi-firm balance report. The history entry is written before any year switch, so it is
        /// recorded even if Initconnection or the report call fails.
        /// </summary>
        public DataTable getMultiFirmTrial(int tnDatasessionid, DateTime tdStartdate, DateTime tdEnddate, int tnAngleselection, string tcDbfalias, string tcBackend,
                                       string tcHavingfilter, int tnGreaterthanzero, string tcMainstring, string tcSubstring, string tcProductfilter,
                                       string tcFirmFilter, int tnEntireZone, string tcZoneFilter, int tnEntireRegion, string tcRegionFilter,
                                       int tnEntirebranch, string tcBranchFilter, string PreFinancialYear = "")
        {
            DataTable dsTemp = null;
            try
            {
                string _text_finalbalance = "tdStartdate = " + tdStartdate.ToString("yyyy-MM-dd") +
              " and tdenddate = " + tdEnddate.ToString("yyyy-MM-dd") + " and tcUserid = " + CurrUserObj.UserName;
                new dalLDClassLibrary(CurrUserObj).OptionHistory("SHOW-TRIAL-BALANCE", _text_finalbalance, 1136, "Multifirm", "", "", 0, true);



                dsTemp = new DataTable();
                string lcOldfinyr = CurrUserObj.FinancialYear;
                if (!String.IsNullOrWhiteSpace(PreFinancialYear) && PreFinancialYear != CurrUserObj.FinancialYear)
                {
                    string lcOldDataString = CurrUserObj.DataString;
                    CurrUserObj.FinancialYear = PreFinancialYear;
                    string lcConnection = DBConnection.Initconnection(CurrUserObj, ldobj, "");
                }
                finadetails finadetailsobj = new finadetails();
                // Only part of the arguments reaches mulfinbalance, together with the shared
                // ldobj.
                dsTemp = finadetailsobj.mulfinbalance(tnDatasessionid, tdStartdate, tdEnddate, tnAngleselection, tcDbfalias, tcBackend,tcHavingfilter, tnGreaterthanzero, tcMainstring, tcSubstring, tcProductfilter, tcFirmFilter, ldobj);

                // Restores the year before the error check, as in the other methods, and only on
                // the normal path.
                ldobj.gcFinancialyear = lcOldfinyr;
                CurrUserObj.FinancialYear = lcOldfinyr;
                vcLdaMessage = ldobj.gcErrormessage;
                if (ErrorHelper.HasError(vcLdaMessage))
                    throw new Exception(vcLdaMessage);

                if (dsTemp.Rows.Count <= 0)
                    throw new Exception("No Records To Display");


                return dsTemp;

            }
            finally
            {
                DBConnection.Kill(ldobj);


            }
        }
        /// <summary>
        /// PreFinancialYear is required here but still only takes effect when non-blank and
        /// different from the current year.
        /// </summary>
        public DataTable getcurrentandfuturedrcr(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid,
                                          string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, DateTime tdLastdate, int tnIgnoreExchange,
                                          string tcSegmentselection, string tcFirmFilter, string tcProductfilter, int tnEntireZone, string tcZoneFilter, int tnEntireRegion,
                                          string tcRegionFilter, int tnEntirebranch, string tcBranchfilter, int tnEntireexchange, string tcExchangecode, int tnIncludeholidays, string PreFinancialYear)
        {
            DataTable tmpObj = null;
            try
            {
                tmpObj = new DataTable();

                string _optText = string.Empty;
                string _optString = string.Empty;
                int _optid = 0;

                string lcOldfinyr = CurrUserObj.FinancialYear;
                if (!String.IsNullOrWhiteSpace(PreFinancialYear) && PreFinancialYear != CurrUserObj.FinancialYear)
                {
                    string lcOldDataString = CurrUserObj.DataString;
                    CurrUserObj.FinancialYear = PreFinancialYear;
                    string lcConnection = DBConnection.Initconnection(CurrUserObj, ldobj, "");
                }

                string lc_Exchange = string.Empty;
                if (tcExchangecode != null)
                {
                    var split = tcExchangecode.Split(',');
                    lc_Exchange = split[0];
                }
                // Only 1 and 3 set the history fields, with ids 202 and 946. Any other value logs
                // an empty sub-option and text with id 0.
                if (tnAngleselection == 1)
                {
                    _optText = "tdStartdate = " + tdStartdate.ToString("yyyy-MM-dd") +
                   " and tdenddate = " + tdEnddate.ToString("yyyy-MM-dd") + " and tcUserid = " + CurrUserObj.UserName;
                    _optString = "SHOW-TRIAL-BALANCE";
                    _optid = 202;

                }
                if (tnAngleselection == 3)
                {
                    _optText = "tdStartdate = " + tdStartdate.ToString("yyyy-MM-dd") +
                   " and tdenddate = " + tdEnddate.ToString("yyyy-MM-dd") + " and tcUserid = " + CurrUserObj.UserName;
                    _optString = "SHOW-TRIAL-BALANCE";
                    _optid = 946;
                }

                dalLDClassLibrary dalLDClassLibrary = new dalLDClassLibrary(CurrUserObj);
                dalLDClassLibrary.OptionHistory(_optString, _optText, _optid, String.Empty, lc_Exchange, "", 0, true);

                Ldcommon.ldclasslibrary ldclassobj = new Ldcommon.ldclasslibrary();
                finadetails clspanding = new finadetails();
                // This method passes only ldobj; the ldclassobj created just above is not handed
                // to getCurrentandfuturedrcr.
                tmpObj = clspanding.getCurrentandfuturedrcr(tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid,
                                                                               tcBackend, tcDbfalias, tcMainstring, tcSubstring, tdLastdate, tnIgnoreExchange,
                                                                               tcSegmentselection, tcFirmFilter, tcProductfilter, tnEntireZone, tcZoneFilter, tnEntireRegion,
                                                                               tcRegionFilter, tnEntirebranch, tcBranchfilter, tnEntireexchange, tcExchangecode, ldobj, tnIncludeholidays);
                ldobj.gcFinancialyear = lcOldfinyr;
                CurrUserObj.FinancialYear = lcOldfinyr;
                // Unlike the other report methods, an empty result is returned as it is, without
                // the "No Records To Display" exception.
                vcLdaMessage = ldobj.gcErrormessage;
                if (ErrorHelper.HasError(vcLdaMessage))
                    throw new Exception(vcLdaMessage);




                return tmpObj;
            }
            finally
            {
                DBConnection.Kill(ldobj);


            }
        }
        #endregion
    }
}
