/*
 * Produces exposure-limit upload text files from risk data. After checking the connection and the
 * numeric inputs, it builds SQL filter fragments and bind parameters, then reads the firm's
 * finance-plus configuration and the master settings. It gets risk rows from one of two risk
 * functions, with optional ageing. It then walks the sorted risk rows and opens a new file
 * whenever the client or branch changes. For each row it adjusts the margin by the selected rules,
 * and every slot that passes its checks takes limits from a master row or the periodicity table
 * and writes one line.
 */
using System;
using System.Linq;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Reflection;
using Oracle.ManagedDataAccess.Client;

namespace riskdetails
{
   public partial class riskinfo
   {
        /// <summary>
        /// Builds the exposure upload for every client (or branch) in the risk data. Each risk row
        /// is matched against up to 276 master-setting slots and becomes one underscore-separated
        /// line. Returns null and sets gcErrormessage on any failure. On success the message is
        /// "OK" plus the number of files written, and the connection is closed on every exit path.
        /// </summary>
        public DataSet EquateMarginUpload(string tcVersioncontrol, DateTime tdTransactiondate, DateTime tdFopayindate, DateTime tdCashpayindate, double tnLosspercent, double tnProfitpercent, double tnHaircut, double tnOssalespercent, double tnLimitforNetmarginzero, double tnGrossmultiplier, Int32 tnIgnoremastersetting, Int32 tnRegionwisefilecreation, Int32 tnClientsegactivate, Int32 tnIgnoreinstitution, Int32 tnClearstocks, Int32 tnPanexposure, Int32 tnCombinedlimit, Int32 tnIgnoreinactiveclient, Int32 tnIgnoreHaircut, Int32 tnStock2times, Int32 tnNegativeexposure, Int32 tnDailyorSettlementlimit, Int32 tnIgnorespan, Int32 tnLasclient, Int32 tnDirectdeposit, Int32 tnClearbalance, Int32 tnSeperateInternetfile, Int32 tnIncrementalfile, Int32 tnDealerfrontendcode, Int32 tnNegativemargin, Int32 tnAgeing, double tnAgeingamount, Int32 tnChequebouncetimes, Int32 tnIpaddressfile, Int32 tnOnlyfinance, Int32 tnIgnoremax, Int32 tnEntirefirm, string tcFirmFilter, Int32 tnFinancedrrestrict, Int32 tnEntireexchange, string tcExchangeFilter, string tcPeriodicityselected, Int32 tnBalancemargin, Int32 tnProductgroup, string tcFilepath, string tcPositionfile, DataTable toPeriodicity, Ldcommon.ldclasslibrary loLdcommon, int tnClitypeusd, int tnProdtypeusd, int tnBdrcodeusd, int tnClicatusd, int tnChargeInterest, int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, Int32 tnExcludefo, Int32 tnSetoff, string tcExchangecode, double tnChargeabove, Int32 tnIncludemargin, DateTime tdCommoditydate, string tcComFirmnumber, double tnSchemeper, Int32 tnFinanceplusbg, Int32 tnDelaypaycharges, Int32 tnDpcharges, DateTime tdDpstartdate, DateTime tdDpenddate, double tnBentopoolcharge, double tnIntercharge, double tnOffmarket, DateTime tdMarketdate, Int32 tnInpercentage, Int32 tnBothside, Int32 tnPerscriponlyonce, string tcDematfilter, Int32 tnExcludepoa, Ldcommon.ldclasslibrary loAlderia, Ageing.Ageingdetails loAgeing, Int32 tnLoginfirm, Int32 tnSpanchargecode, Int32 tnFuturerceipt, Int32 tnExcludeSuspendedscrip, DateTime tdSpandate, Int32 tnIgnoreprovider, Int32 tnAgeingRunningbalance, Int32 tnIgnorePoabenefitflag, Int32 tnIgnorebounced, Int32 tnTransfermodeclearance, Int32 tnIgnorecusaaccount, Int32 tnAboveage, Int32 tnIgnorePoavaluation, Int32 tnDeducttodayqty, DateTime tdPoadate)
        {
            // Filled only at the end of a successful run. Every failure returns null instead, so
            // callers never see a partly built set.
            DataSet loDataset = new DataSet();
            // Declared outside the try so that the catch block can pass the text of the last query
            // built to the error log.
            String lcSQL = String.Empty;
            // The risk table. It is replaced first by the risk function's result and then by its
            // sorted copy, and that copy is what gets modified and returned.
            DataTable loCreatetable;
            try
            {
                // The caller must hand over an open connection. Every query below runs on
                // loLdcommon.gcConn, and nothing here opens it.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    // Returns without closing anything, since only an open connection could be
                    // closed.
                    loLdcommon.gcErrormessage = "Connection is not opened.";
                    return null;             
                }
                // On a 64-bit OS the method refuses to run in a 32-bit process. It closes the
                // connection before returning null, as the other early exits do.
                if (System.Environment.Is64BitOperatingSystem == true)
                {
                    if (!(System.Environment.Is64BitProcess))
                    {
                        // Only a 32-bit process on a 64-bit OS is refused. On a 32-bit OS the
                        // inner test is never reached.
                        loLdcommon.gcErrormessage = "GL Internally exited";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                            loLdcommon.gcConn.Close();
                        return null;                  
                    }
                }

                // Sorting by scripclase and copying with ToTable gives a physical row order. Later
                // code reads toPeriodicity.Rows[i] by position for slot i + 1, so it depends on
                // this order.
                toPeriodicity.DefaultView.Sort = "scripclase";

                // Setting DefaultView.Sort above changes the view of the caller's own table, which
                // keeps that sort afterwards. ToTable then replaces only the local reference, so
                // the primary key set later lands on this copy, not on the caller's table.
                toPeriodicity = toPeriodicity.DefaultView.ToTable();
                loCreatetable = new DataTable();
                // lcFirmfiltersql holds the penco form of the firm condition and lchtmlsql the
                // firmmast form. Both are appended to the master-setting query.
                string lcFirmfiltersql = String.Empty;
                // Collects the OracleParameter objects made by BindFilterList for the firm and
                // periodicity lists. They are attached only to the master-setting command.
                List<OracleParameter> loFilterparams = new List<OracleParameter>();
                String lcPeriodicitysql = String.Empty;
                String lchtmlsql = String.Empty;
                // Despite its name, lcErrmsg only holds the slot number as text for the output
                // lines.
                String lcErrmsg = String.Empty;
                // Holds the settype read from the periodicity row of the current slot. Only a
                // value of 1 lets the slot write a line.
                double lnPeriodicity = 0.0;
                // lsFile is the bare name of the current output file. fileZip, declared later, is
                // its full path.
                string lsFile = String.Empty;
                // lnns is the working net amount of the current risk row. It is set once per row
                // and can be changed by several slots in turn, so a value replaced in one slot is
                // what the next slot sees.
                double lnns = 0;
                double lnParam1 = 0;
                double lnSpreadper = 0;
                double lnNetexpamt = 0;
                double lnFundingamt = 0;
                double lnGrossExpamt = 0;
                double lnFundedamt = 0;
                double lnParam2 = 0;
                double lnParam3 = 0;
                double lnParam4 = 0;
                double lnParam5 = 0;
                double lnParam6 = 0;
                double lnParam7 = 0;
                double lnFinalexp = 0;
                double lnParam8 = 0;
                double lnParam9 = 0;
                double lnParam10 = 0;
                double lnParam11 = 0;
                double lnDaytradeamt = 0;
                double lnLossamt = 0;
                double lnLossper = 0;
                double lnLossmin = 0;
                double lnProfitamt = 0;
                double lnProfitper = 0;
                double lnMaskedper = 0;
                // lnCreatetable is the base amount of the current slot. Depending on the sign of
                // lnns and the negative-margin option, it comes from ADR coverage, lnns, the
                // net-margin-zero limit or 1. Every amount written to the file is derived from it.
                double lnCreatetable = 0;
                double lnCoverage = 0;
                double lnFundlid = 0;
                string lcGexpcal = string.Empty;
                // The values from lnSameset to lnProfvallesser are assigned only where a master
                // row with param1order 1 is used. The periodicity branches do not reassign them,
                // so they keep the values of the last such slot, or 0 if none has been seen, and
                // those values are written to the line.
                double lnSameset = 0;
                double lnHoldingcontext = 0;
                double lnHoldingcontdel = 0;
                double lnMarvalgreater = 0;
                double lnMarvallesser = 0;
                double lnMarvallesexgrt = 0;
                double lnPremvalgreater = 0;
                double lnPremvallesser = 0;
                double lnPremvallesexgrt = 0;
                double lnSpanvalgreater = 0;
                double lnSpanvallesser = 0;
                double lnSpanvallesexgrt = 0;
                double lnLossvalgreater = 0;
                double lnLossvallesser = 0;
                double lnLossvalequal = 0;
                double lnLossvallesexgrt = 0;
                double lnProfvalgreater = 0;
                double lnProfvallesser = 0;
                double lnFundedper = 0;
                double lnUnderlow = 0;
                double lnUnderhigh = 0;
                double lnUndervalgreater = 0;
                double lnUndervallesser = 0;
                // Written near the end of each line. It holds either the master row's
                // calcparameter in upper case or the fixed "LOSS-PROF-IF" of the periodicity path.
                string lcCalcparameter = string.Empty;
                // ln1 is the 1-based slot number, i + 1 in the slot loop. It is the second key
                // value of the master lookups and the value written after the contract name. It
                // also decides whether a non-positive gross or funded amount becomes 0 (slots 1 to
                // 3) or -1 (slot 4 on).
                int ln1 = 1;

                #region filter option formation selecting fund,firm,poa,benificial and banking details
                // A blank firm filter, or a logged-in-firm run, restricts to the current firm
                // only. Otherwise the list is bound as parameters.
                if (!(tcFirmFilter.Trim() == String.Empty))
                {
                    // The test above trims tcFirmFilter, so a null filter throws there and the
                    // catch block returns null with the exception message. A non-blank list in a
                    // run that is not logged-in-firm becomes named binds. For example, "2~3" gives
                    // penco.firmnumber In (:firm0,:firm1).
                    if (tnLoginfirm == 0)
                    {
                        // The same bind names are used in both the penco and firmmast fragments.
                        // Oracle binds by name (line 339), so one parameter serves both places.
                        string lcFirmbinds = BindFilterList(tcFirmFilter, "firm", loFilterparams);
                        lcFirmfiltersql = lcFirmfiltersql + " And penco.firmnumber In (" + lcFirmbinds + ")";
                        lchtmlsql = lchtmlsql + " And firmmast.firmnumber In (" + lcFirmbinds + ")";
                    }
                    else
                    {
                        // A logged-in-firm run ignores the list and writes the session's own firm
                        // number into both fragments as literal text.
                        lcFirmfiltersql = lcFirmfiltersql + " And penco.firmnumber=" + loLdcommon.gcFirmnumber + "";
                        lchtmlsql = lchtmlsql + " And firmmast.firmnumber=" + loLdcommon.gcFirmnumber + "";
                    }
                }
                else
                {
                    lcFirmfiltersql = lcFirmfiltersql + " And penco.firmnumber=" + loLdcommon.gcFirmnumber + "";
                    lchtmlsql = lchtmlsql + " And firmmast.firmnumber=" + loLdcommon.gcFirmnumber + "";
                }
                // A null or empty periodicity selection adds no scripclase condition at all.
                if (!string.IsNullOrEmpty(tcPeriodicityselected))
                {
                    // The "per" prefix keeps these bind names apart from the "firm" ones in the
                    // shared parameter list.
                    lcPeriodicitysql = lcPeriodicitysql + " And ledg.scripclase In (" + BindFilterList(tcPeriodicityselected, "per", loFilterparams) + " )";
                }
                #endregion filter option formation selecting fund,firm,poa,benificial and banking details

                #region input save validation
                // The input checks run before any data is read. Each one closes the connection and
                // returns null with a message, so a bad value never reaches the file output.
                if (tnLosspercent < 0)
                {
                    // Each check below follows the same pattern: set the message, close the
                    // connection if it is open, and return null. Zero passes every one of them.
                    loLdcommon.gcErrormessage = "Loss percent should be empty / 0 or more than zero";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return null;                 
                }

                // This limit later serves as the floor for credit bases and as the base for a zero
                // lnns without ADR coverage, so only values of zero or more reach that step.
                if (tnLimitforNetmarginzero < 0)
                {
                    loLdcommon.gcErrormessage = "Limit for net margin zero amount should be empty / 0 or more than zero";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return null;
                }

                // The check is on the absolute value, so anything from -100 to 100 passes.
                if (Math.Abs(tnOssalespercent) > 100)
                {
                    loLdcommon.gcErrormessage = "O/S Sales % should be empty / 0 or less than 100";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return null;               
                }

                // A value of 0 passes this check. Line 450 later uses it as the divisor for
                // coverage.
                if (tnGrossmultiplier < 0)
                {
                    loLdcommon.gcErrormessage = "Gross multiplier should be empty / 0 or positive";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return null;                 
                }

                if (tnProfitpercent < 0)
                {
                    loLdcommon.gcErrormessage = "Profit percent should be empty / 0 or positive";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return null;                 
                }
                // tnHaircut is also tested in the stock-twice rule, where 0 selects mpremamt and
                // any other value selects scriptypematrg.
                if (tnHaircut < 0)
                {
                    loLdcommon.gcErrormessage = "Haircut percent should be empty / 0 or positive";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return null;                 
                }
                #endregion input save validation

                // Starts at 1 and is reassigned only as the ageing mode (4 or 2) when ageing is
                // on.
                Int32 lnln = 1;

                // Receives the master settings and is returned as the second table, including any
                // periodicity values copied into its rows during the run.
                DataTable loTemptable = new DataTable();
                DataTable loFileupload = new DataTable();
                DataTable loContracts = new DataTable();
                // These queries match no rows. They only give empty tables with a single string
                // column ("fileupload", "contracts") for the output lists.
                lcSQL = "SELECT '' fileupload FROM dual WHERE 1 = 2";
                // Each query replaces the adapter held on the session, so after this method
                // moDataadapter holds the last adapter created here.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSQL, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(loFileupload);
                lcSQL = "SELECT '' contracts FROM dual WHERE 1 = 2";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSQL, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(loContracts);

                // Loaded twice: first for the zero-year test, then, after Clear, with
                // customervalue for the output lines.
                DataTable lofinanceplus = new DataTable();
                // Matters only when tnFinanceplusbg is 1. There it chooses between the two
                // formulas for rows that are neither stock nor span.
                bool lbzeroyear = false;
                #region select finance plus adr, bank gurantee and master for zero year
                // The first finance-plus row decides the zero-year flag. Rows[0] is read without a
                // count check, so the firm must have a configuration row.
                lcSQL = "SELECT presval pbg,pbgval,birprate as adhic";
                lcSQL = lcSQL + " FROM commoditymargin.finance_plus_configurations";
                lcSQL = lcSQL + " WHERE 1 = 1";
                lcSQL = lcSQL + " AND firmnumber=" + loLdcommon.gcFirmnumber + "";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSQL, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(lofinanceplus);
                if (Convert.ToDouble(lofinanceplus.Rows[0]["pbg"]) != 0)
                {
                    lbzeroyear = true;
                }
                // Clearing the rows leaves Rows[0] pointing at the customervalue row loaded next.
                // Line 1121 and the 4.4.x line format read it for every output line.
                lofinanceplus.Clear();
                #endregion select finance plus adr, bank gurantee and master for zero year

                #region select finance plus adr, bank gurantee and master for master setting
                lcSQL = "SELECT customervalue";
                lcSQL = lcSQL + " FROM commoditymargin.finance_plus_configurations";
                lcSQL = lcSQL + " WHERE firmnumber=" + loLdcommon.gcFirmnumber + "";

                loLdcommon.moDataadapter = new OracleDataAdapter(lcSQL, loLdcommon.gcConn);
                // Filling the cleared table adds a customervalue column next to pbg, pbgval and
                // adhic, which stay null in the new rows. Only Rows[0]["customervalue"] is read
                // later, and an empty result makes that read throw when the first line is written.
                loLdcommon.moDataadapter.Fill(lofinanceplus);
                #endregion select finance plus adr, bank gurantee and master for master setting

                // Caps settype in the master-setting query. Settype 9 is also the value the
                // provider filter and the slot checks test for.
                Int32 lnispan = 9;

                #region select branchwise selection when base branch is given
                string lcBranchwisesql = String.Empty;

                // The branch restriction applies only to branch ids starting with "1", other than
                // "10" itself. Every other login adds no branch filter.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "1")
                {
                    // An empty gcBranchid makes the Substring test above throw, which ends the run
                    // through the catch block.
                    if (loLdcommon.gcBranchid != "10")
                    {
                        if (loLdcommon.gnSubho == 1)
                        {
                            // Example: gaSubbranchho of "101", "102", "" gives " And
                            // substr(msajj_cleints.branchcode, 1, 6) In ('101' , '102' ) ". The
                            // first entry is always added, even when it is blank.
                            lcBranchwisesql = " And substr(msajj_cleints.branchcode, 1, 6) In (";
                            // Branch codes are appended until the next entry is blank. A blank
                            // entry marks the end of the used part of the array.
                            for (int i = 0; i <= loLdcommon.gaSubbranchho.Length - 1; i++)
                            {
                                lcBranchwisesql = lcBranchwisesql + "'" + loLdcommon.gaSubbranchho[i] + "'";
                                if (i + 1 <= loLdcommon.gaSubbranchho.Length - 1)
                                {
                                    if (loLdcommon.gaSubbranchho[i + 1].Trim() != String.Empty)
                                    {
                                        lcBranchwisesql = lcBranchwisesql + " , ";
                                    }
                                    else
                                    {
                                        lcBranchwisesql = lcBranchwisesql + " ) ";
                                        break;
                                    }
                                }
                                else
                                {
                                    // Reached only for the last array entry, so an array with no
                                    // blank entry is closed here.
                                    lcBranchwisesql = lcBranchwisesql + " ) ";
                                }
                            }
                            // Only the first active filter flag is used, in the order of the
                            // else-if chain. The last fallback compares an 8-character branch
                            // prefix.
                            if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 || loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1)
                            {
                                // If only gnRelationshipfilter is set, none of the named branches
                                // matches, so each code is compared with the 8-character branch
                                // prefix. gnCurDealerfilter is tested before gnTeamleaderfilter,
                                // so it wins when both are set.
                                int i = 0;
                                // Example with gnDealerfilter 1 and codes "D1", "D2", "": " And
                                // (msajj_cleints.dealercode ='D1' OR msajj_cleints.dealercode
                                // ='D2' ) ". This group is AND-ed after the sub-branch In list.
                                lcBranchwisesql = lcBranchwisesql + " And (";
                                i = 0;
                                for (i = 0; i <= loLdcommon.gaSubbranchcode.Length - 1; i++)
                                {
                                    if (loLdcommon.gnFamilyfilter == 1)
                                    {
                                        lcBranchwisesql = lcBranchwisesql + "msajj_cleints.familycode ='" + loLdcommon.gaSubbranchcode[i] + "'";
                                    }
                                    else if (loLdcommon.gnSubFamilyfilter == 1)
                                    {
                                        lcBranchwisesql = lcBranchwisesql + "msajj_cleints.subfamilycode ='" + loLdcommon.gaSubbranchcode[i] + "'";
                                    }

                                    else if (loLdcommon.gnDealerfilter == 1)
                                    {
                                        lcBranchwisesql = lcBranchwisesql + "msajj_cleints.dealercode ='" + loLdcommon.gaSubbranchcode[i] + "'";
                                    }

                                    else if (loLdcommon.gnCurDealerfilter == 1)
                                    {
                                        lcBranchwisesql = lcBranchwisesql + "msajj_cleints.cur_dealercode ='" + loLdcommon.gaSubbranchcode[i] + "'";
                                    }

                                    else if (loLdcommon.gnTeamleaderfilter == 1)
                                    {
                                        lcBranchwisesql = lcBranchwisesql + "msajj_cleints.trader ='" + loLdcommon.gaSubbranchcode[i] + "'";
                                    }
                                    else if (loLdcommon.gnIntroducerfilter == 1)
                                    {
                                        lcBranchwisesql = lcBranchwisesql + "msajj_cleints.introducer ='" + loLdcommon.gaSubbranchcode[i] + "'";
                                    }
                                    else
                                    {
                                        lcBranchwisesql = lcBranchwisesql + "substr(msajj_cleints.branchcode, 1, 8) ='" + loLdcommon.gaSubbranchcode[i] + "'";
                                    }

                                    // OR-joins the codes and closes the bracket when the next code
                                    // is blank or the last code is reached. This works the same
                                    // way as the sub-branch list above.
                                    if (i + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
                                    {
                                        if (loLdcommon.gaSubbranchcode[i + 1].Trim() != String.Empty)
                                        {
                                            lcBranchwisesql = lcBranchwisesql + " OR ";
                                        }
                                        else
                                        {
                                            lcBranchwisesql = lcBranchwisesql + " ) ";
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        lcBranchwisesql = lcBranchwisesql + " ) ";
                                    }
                                }
                            }
                        }
                        else
                        {
                            // With no sub-HO setting, the run is limited to the login's own
                            // 6-character branch.
                            lcBranchwisesql = " And substr(msajj_cleints.branchcode, 1, 6) ='" + loLdcommon.gcBranchcode + "'";
                        }
                    }
                }
                #endregion select branchwise selection when base branch is given

                #region select mastersetting
                // Assembles the master-setting query from the firm number, the branch fragment,
                // the settype cap, the exchange/segment/subsegment subquery and the firm and
                // periodicity fragments. Each fragment must begin with " And" itself, because it
                // is appended directly after a condition.
                lcSQL = "select clitype,prodtype,bdrcode,";
                lcSQL = lcSQL + "clicategory,buy_addonper,sell_addonper,";
                lcSQL = lcSQL + "buy_minaddon,sell_minaddon,buy_stlper,sell_stlper,";
                lcSQL = lcSQL + "buy_minstlper,sell_minstlper from ";
                lcSQL = lcSQL + "commoditymargin.setmargin_exp where firmnumber = " + loLdcommon.gcFirmnumber + "";
                lcSQL = lcSQL + " " + lcBranchwisesql;
                lcSQL = lcSQL + " and settype <= " + lnispan + " ";
                lcSQL = lcSQL + "and exchange||segment||subsegment in ";
                // Keeps only exchange, segment and subsegment combinations that the firm has in
                // the session's financial year gnFinancialyear.
                lcSQL = lcSQL + "(Select Distinct Exchange||segment||subsegment from commoditymargin.setmargin_exp where firmnumber = " + loLdcommon.gcFirmnumber + "";
                lcSQL = lcSQL + " and year = " + loLdcommon.gnFinancialyear + " ";
                lcSQL = lcSQL + " ) ";
                // The "1 = 1" guards let a fragment start with " And", and an empty fragment still
                // leaves valid SQL.
                lcSQL = lcSQL + " and 1 = 1" + lchtmlsql;
                lcSQL = lcSQL + " and 1 = 1" + lcFirmfiltersql + lcPeriodicitysql;
                // Unless providers are ignored, only settype 9 rows are loaded. The slot loop
                // checks the same rule again at lines 633 and 700.
                if (tnIgnoreprovider == 0)
                {
                    // With tnIgnoreprovider 1, the cap settype <= 9 is the only settype condition.
                    lcSQL = lcSQL + " and settype = 9";
                }
                // The row order follows the file grouping: branch order for IP-address files,
                // client order otherwise.
                if (tnIpaddressfile == 1)
                {
                    // Row order only shapes the returned settings table. The slot loop reaches
                    // these rows through Rows.Find, which does not depend on order.
                    lcSQL = lcSQL + " order by ";
                    lcSQL = lcSQL + "codebranch,priority";
                }
                else
                {
                    lcSQL = lcSQL + " order by ";
                    lcSQL = lcSQL + "clicode";
                    lcSQL = lcSQL + ",priority";
                }
                // Only lists that went through BindFilterList add parameters. A logged-in-firm or
                // blank-filter run therefore sends only periodicity binds, and a run with neither
                // list sends none.
                OracleCommand loMastercommand = new OracleCommand(lcSQL, loLdcommon.gcConn);
                // Binding by name is needed because the firm and periodicity fragments can reuse
                // names, and their order in the SQL differs from the list order.
                loMastercommand.BindByName = true;
                foreach (OracleParameter loParam in loFilterparams)
                {
                    loMastercommand.Parameters.Add(loParam);
                }
                loLdcommon.moDataadapter = new OracleDataAdapter(loMastercommand);
                loLdcommon.moDataadapter.Fill(loTemptable);
                // An empty master result ends the run before any risk function is called, so no
                // file is written.
                if (loTemptable.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "No Data Found";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return null;
                }
                // The key (clicode, scripclase) is what makes the Rows.Find lookups in the slot
                // loop work. Duplicate pairs in the query result would throw here.
                loTemptable.PrimaryKey = new DataColumn[2] { loTemptable.Columns["clicode"], loTemptable.Columns["scripclase"] };
                #endregion select mastersetting

                #region select risk data from function
                // lnRiskoption 0 and the empty lcClientfilter go to both risk functions together
                // with "ALL".
                Int32 lnRiskoption = 0;
                string lcClientfilter = "";
                // The ageing table. It stays empty when tnAgeing is 0 but is still returned as the
                // fourth table.
                DataTable lodtable = new DataTable();
                // The "ignore max" option picks MarginFundingriskfactor. Otherwise
                // RelMarginFundingriskfactor runs with the extra charge and interest options.
                if (tnIgnoremax == 1)
                {
                    // Takes the firm list tcFirmFilter and the session, and must leave
                    // gcErrormessage starting with "OK" for the run to continue.
                    loCreatetable = MarginFundingriskfactor("ALL", 0, "N", tnHaircut, tdTransactiondate, tnLosspercent, tnProfitpercent, lnRiskoption, 1, tdCashpayindate, tdFopayindate, "", lcClientfilter, false, tnIgnorespan, tnClearbalance, tnOssalespercent, tnClearstocks, tcFirmFilter, "", "", loLdcommon.gcFirmnumber, tnBalancemargin, tnProductgroup, loLdcommon, tnLoginfirm, 0, tnFuturerceipt, tnExcludeSuspendedscrip, tdSpandate, tnIgnorePoabenefitflag, tnChargeInterest, tnCreditInterest, tdIntstartdate, tdIntenddate, tnExcludefo, tnSetoff, tcExchangecode, tnChargeabove, tnIncludemargin, tnTransfermodeclearance, false, 0, 1, false, "", tnIgnorecusaaccount, tnAboveage, tnIgnorePoavaluation, tnDeducttodayqty, tdPoadate);
                }
                else
                {
                    // Unlike the other call, this one also receives the four usd flags, the
                    // commodity date and firm, the scheme percent, the delayed-payment and DP
                    // charge options and the market date.
                    loCreatetable = RelMarginFundingriskfactor("ALL", 0, "N", tnHaircut, tdTransactiondate, tnLosspercent, tnProfitpercent, lnRiskoption, 1, tdCashpayindate, tdFopayindate, "", lcClientfilter, false, tnIgnorespan, tnClearbalance, tnOssalespercent, tnClearstocks, tcFirmFilter, "", "", loLdcommon.gcFirmnumber, tnBalancemargin, tnProductgroup, tnClitypeusd, tnProdtypeusd, tnBdrcodeusd, tnClicatusd, tnChargeInterest, tnCreditInterest, tdIntstartdate, tdIntenddate, tnExcludefo, tnSetoff, tcExchangecode, tnChargeabove, tnIncludemargin, tdCommoditydate, tcComFirmnumber, tnSchemeper, loLdcommon, tnDelaypaycharges, tnDpcharges, tdDpstartdate, tdDpenddate, tnBentopoolcharge, tnIntercharge, tnOffmarket, tdMarketdate, tnInpercentage, tnBothside, tnPerscriponlyonce, tcDematfilter, tnExcludepoa, 0, tnLoginfirm, false, tnSpanchargecode, tnFuturerceipt, tdSpandate, "", tnIgnorecusaaccount, tnIgnorePoabenefitflag, tnAboveage, tnDeducttodayqty, tdPoadate);
                }
                // The risk functions report through gcErrormessage. Anything not starting with
                // "OK" is treated as failure, and their message is kept.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    // A message shorter than two characters makes the Substring test above throw,
                    // so the catch block replaces the risk function's message with its own.
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return null;
                }
                // Checked after the message. A failing function therefore keeps its own message,
                // while an empty but successful one gets "No Data Found In Risk".
                if (loCreatetable.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "No Data Found In Risk";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return null;                                  
                }
                #endregion select risk data from function

                #region select ageing details
                if (tnAgeing != 0)
                {
                    lcClientfilter = "";
                    // Ageing runs firm-wise unless the entire firm is chosen.
                    Int32 lnFirmwise = tnEntirefirm == 1 ? 0 : 1;
                    double lnAgeingvalue = 0;
                    // Running-balance ageing uses mode 4 and plain debtor ageing uses mode 2. Both
                    // calls read the debit side ("DR").
                    lnln = tnAgeingRunningbalance == 1 ? 4 : 2;
                    string lcDebtor = String.Empty;
                    string lcCreditor = String.Empty;
                    string lcAgeingerror = String.Empty;
                    // Both calls receive tdCashpayindate, tnAgeing, the "DR" side, mode lnln,
                    // "ALL" and tcFirmFilter. Ageingacrossyear also gets the market and
                    // transaction dates and tnIgnorebounced.
                    if (tnAgeingRunningbalance == 0)
                    {
                        lodtable = loAgeing.Debtcredanalysis(0, tdCashpayindate, "D", tnAgeing, 0, 0, "DR", lnln, lnAgeingvalue, "ALL", lnFirmwise, "", lcClientfilter, 0, 0, 0, tcFirmFilter, loLdcommon, out lcAgeingerror);
                    }
                    else
                    {
                        lodtable = loAgeing.Ageingacrossyear(0, tdCashpayindate, "D", tnAgeing, 0, 0, "DR", lnln, lnAgeingvalue, "ALL", lnFirmwise, "", lcClientfilter, 0, 0, 0, tdMarketdate, tdTransactiondate, tcFirmFilter, loLdcommon, 0, 0, 0, 0, 0, 0, 0, tnIgnorebounced, 0, 0, 0, 0, out lcDebtor, out lcCreditor, 0, 0, "", 0, out lcAgeingerror, 0);
                    }
                    // Success is judged from the session's message, not from lcAgeingerror. An
                    // ageing routine must report through gcErrormessage for its failure to stop
                    // the run. A client with two ageing rows makes the clicode key below throw,
                    // which also ends the run.
                    if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                    {
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                            loLdcommon.gcConn.Close();
                        return null;
                    }
                    // Keyed on clicode so that line 1003 can find one ageing row per client.
                    lodtable.PrimaryKey = new DataColumn[1] { lodtable.Columns["clicode"] };
                }
                #endregion select ageing details

                // Holds the output folder. Each file path is this folder plus a backslash and
                // lsFile.
                string fileName = string.Empty;
                // Declared outside the loop because one writer stays open across rows until the
                // grouping key changes.
                StreamWriter lsstreamwriter = null;

                #region diff between file path and credate of image file according to station
                // A blank path writes to the user's temp folder. A missing folder is created, and
                // a failure there ends the run.
                if (tcFilepath.Trim() == "")
                {
                    fileName = System.IO.Path.GetTempPath();
                }
                else
                {
                    // Used as given after trimming. A relative path resolves against the process's
                    // current directory.
                    fileName = tcFilepath.Trim();
                }
                if (!Directory.Exists(fileName))
                {
                    try
                    {
                        // CreateDirectory also creates any missing parent folders.
                        DirectoryInfo di = Directory.CreateDirectory(fileName);
                    }
                    catch (Exception e)
                    {
                        loLdcommon.gcErrormessage = "'" + fileName + "' Invalid Path";
                        // The log receives the last query text in lcSQL, which at this point is
                        // the master-setting query, and a blank firm argument.
                        loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, e.StackTrace, loLdcommon.gcErrormessage, "", " ", lcSQL);
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                            loLdcommon.gcConn.Close();
                        return null;
                    }
                }
                #endregion diff between file path and credate of image file according to station

                // Per-client files sort by client code. Branch files sort by expiry and then
                // client. A new file opens whenever the grouping key differs from the previous
                // row.
                if (tnIpaddressfile == 0)
                {
                    // In per-client mode the grouping key clientcode is also the sort key, so all
                    // of a client's rows are contiguous and go into one file.
                    loCreatetable.DefaultView.Sort = "clientcode";
                }
                else
                {
                    // In branch mode the rows are ordered by expirydate and then clientcode, while
                    // a new file starts whenever codebranch differs from the previous row.
                    loCreatetable.DefaultView.Sort = "expirydate,clientcode asc";
                }
                // From here on loCreatetable is the sorted copy. The margin and prcnt changes
                // below are made to it, and it is returned as the third table.
                loCreatetable = loCreatetable.DefaultView.ToTable();                
                // Setting the key throws if any (clicode, scripclase) pair is duplicated or null,
                // and the catch block then ends the run.
                toPeriodicity.PrimaryKey = new DataColumn[2] { toPeriodicity.Columns["clicode"], toPeriodicity.Columns["scripclase"] };
                // The gross multiplier is used as the divisor for coverage, for example market
                // value 300000 / 3 = 100000.
                double lnstackhc = tnGrossmultiplier;              
                // The first row seeds the current client and branch, so the first file opens
                // before the loop. An empty risk table has already returned at line 374.
                string lcComp1 = Convert.ToString(loCreatetable.Rows[0]["clientcode"]);
                // Both keys are read from the first row, although only one of them drives file
                // changes in a given mode.
                string lcFirm1 = Convert.ToString(loCreatetable.Rows[0]["codebranch"]);
                string fileZip = string.Empty;

                if (tnIpaddressfile == 0)
                {
                    // The client file name has the form <yyMMdd>_<client>_Eg.txt. Branch files use
                    // "1203_<yyMMdd>_<branch>_Eg.txt".
                    String ldtzdate = DateTime.Now.ToString("yyMMdd");
                    // Client code "C1  " is trimmed, giving "<yyMMdd>_C1_Eg.txt". The name carries
                    // only the run date, so a second run on the same day writes over the earlier
                    // file for the same client.
                    lsFile = ldtzdate + "_" + lcComp1.Trim() + "_Eg.txt";
                    fileZip = fileName + "\\" + lsFile;
                    // Every name is recorded in loFileupload when its file is opened, so the row
                    // count equals the number of files opened.
                    DataRow dr1 = loFileupload.NewRow();
                    dr1["fileupload"] = fileZip;
                    loFileupload.Rows.Add(dr1);
                }
                else
                {
                    lsFile = "1203_" + DateTime.Now.ToString("yyMMdd") + "_" + lcFirm1.Trim() + "_Eg.txt";
                    fileZip = fileName + "\\" + lsFile;
                    DataRow dr1 = loFileupload.NewRow();
                    dr1["fileupload"] = fileZip;
                    loFileupload.Rows.Add(dr1);
                }
                // This constructor creates or truncates the file and writes UTF-8 text.
                lsstreamwriter = new StreamWriter(fileZip);
                int ln = 0;
                // One pass per risk row. Each continue below applies to the inner slot loop, so
                // the row index is always advanced at the end of the body.
                while (ln <= loCreatetable.Rows.Count - 1)
                {
                    // marginpaid is overwritten first, with or without haircut. The later rules
                    // all start from this value.
                    if (tnIgnoreHaircut == 1)
                    {
                        // marginpaid is reset from the risk function's columns on every row, so
                        // the value the risk function put there is never used here.
                        loCreatetable.Rows[ln]["marginpaid"] = loCreatetable.Rows[ln]["nomarginpaid"];
                    }
                    else
                    {
                        loCreatetable.Rows[ln]["marginpaid"] = loCreatetable.Rows[ln]["markinamount"];
                    }
                    // A change in client (per-client mode) or branch (IP mode) closes the current
                    // file and opens the next one. Each name is also recorded in loFileupload.
                    if ((lcComp1 != Convert.ToString(loCreatetable.Rows[ln]["clientcode"]) && tnIpaddressfile == 0)
                        || (lcFirm1 != Convert.ToString(loCreatetable.Rows[ln]["codebranch"]) && tnIpaddressfile == 1))
                    {
                        // Closing flushes the finished file before the writer is replaced.
                        lsstreamwriter.Close();
                        lcComp1 = Convert.ToString(loCreatetable.Rows[ln]["clientcode"]);
                        lcFirm1 = Convert.ToString(loCreatetable.Rows[ln]["codebranch"]);

                        if (tnIpaddressfile == 0)
                        {
                            String ldtzdate = DateTime.Now.ToString("yyMMdd");
                            lsFile = ldtzdate + "_" + lcComp1.Trim() + "_Eg.txt";
                            fileZip = fileName + "\\" + lsFile;
                            DataRow dr1 = loFileupload.NewRow();
                            dr1["fileupload"] = fileZip;
                            loFileupload.Rows.Add(dr1);
                        }
                        else
                        {
                            lsFile = "1203_" + DateTime.Now.ToString("yyMMdd") + "_" + lcFirm1.Trim() + "_Eg.txt";
                            fileZip = fileName + "\\" + lsFile;
                            DataRow dr1 = loFileupload.NewRow();
                            dr1["fileupload"] = fileZip;
                            loFileupload.Rows.Add(dr1);
                        }
                        lsstreamwriter = new StreamWriter(fileZip);
                    }
                    #region calculate a b c d with stock twice
                    // Example with haircut 0: loss 1000 and HOLDINGQTY 400 give 600, so the scrip
                    // amount is marginpaid 5000 less 300, 200 and 100, which is 4400, tagged " S
                    // ". With loss 100 and holding 250 the shortfall is 150, which is below 300 +
                    // 200 + 100, so 150 is added back to give 4550, tagged " NS ". A larger
                    // shortfall leaves scripamount unchanged.
                    if (tnStock2times == 1)
                    {
                        // "Stock twice" rule. When loss minus holding is zero or more, the scrip
                        // amount is margin less premium, span premium and charge, and the row is
                        // tagged " S ". When the shortfall is smaller than those charges, the
                        // shortfall is added back and the row is tagged " NS ".
                        if (Convert.ToDouble(loCreatetable.Rows[ln]["loss"]) + Convert.ToDouble(loCreatetable.Rows[ln]["HOLDINGQTY"]) * -1 >= 0)
                        {
                            if (tnHaircut == 0)
                            {
                                // scripamount is not read again in this method. The result only
                                // changes the returned risk table.
                                loCreatetable.Rows[ln]["scripamount"] = Convert.ToDouble(loCreatetable.Rows[ln]["marginpaid"]) - Convert.ToDouble(loCreatetable.Rows[ln]["mpremamt"])
                                    - Convert.ToDouble(loCreatetable.Rows[ln]["spanpremiumpaid"]) - Convert.ToDouble(loCreatetable.Rows[ln]["scripcharge"]);
                            }
                            else
                            {
                                // A non-zero haircut subtracts scriptypematrg in place of
                                // mpremamt.
                                loCreatetable.Rows[ln]["scripamount"] = Convert.ToDouble(loCreatetable.Rows[ln]["marginpaid"]) - Convert.ToDouble(loCreatetable.Rows[ln]["scriptypematrg"])
                                    - Convert.ToDouble(loCreatetable.Rows[ln]["spanpremiumpaid"]) - Convert.ToDouble(loCreatetable.Rows[ln]["scripcharge"]);
                            }
                            // prcnt collects one tag for each rule that fires. Trim drops the
                            // trailing space of the previous tag before the next is added, so a
                            // row can read "x S FoStock ".
                            loCreatetable.Rows[ln]["prcnt"] = Convert.ToString(loCreatetable.Rows[ln]["prcnt"]).Trim() + " S ";
                        }
                        else if (Math.Abs(Convert.ToDouble(loCreatetable.Rows[ln]["loss"]) + Convert.ToDouble(loCreatetable.Rows[ln]["HOLDINGQTY"]) * -1) < Convert.ToDouble(loCreatetable.Rows[ln]["scripcharge"]) + Convert.ToDouble(loCreatetable.Rows[ln]["spanpremiumpaid"]) + Convert.ToDouble(loCreatetable.Rows[ln]["mpremamt"]))
                        {

                            if (tnHaircut == 0)
                            {
                                loCreatetable.Rows[ln]["scripamount"] = Convert.ToDouble(loCreatetable.Rows[ln]["marginpaid"]) - Convert.ToDouble(loCreatetable.Rows[ln]["mpremamt"])
                                    - Convert.ToDouble(loCreatetable.Rows[ln]["spanpremiumpaid"]) - Convert.ToDouble(loCreatetable.Rows[ln]["scripcharge"]) + Math.Abs(Convert.ToDouble(loCreatetable.Rows[ln]["loss"]) + Convert.ToDouble(loCreatetable.Rows[ln]["HOLDINGQTY"]) * -1);
                            }
                            else
                            {
                                loCreatetable.Rows[ln]["scripamount"] = Convert.ToDouble(loCreatetable.Rows[ln]["marginpaid"]) - Convert.ToDouble(loCreatetable.Rows[ln]["scriptypematrg"])
                                    - Convert.ToDouble(loCreatetable.Rows[ln]["spanpremiumpaid"]) - Convert.ToDouble(loCreatetable.Rows[ln]["scripcharge"]) + Math.Abs(Convert.ToDouble(loCreatetable.Rows[ln]["loss"]) + Convert.ToDouble(loCreatetable.Rows[ln]["HOLDINGQTY"]) * -1);
                            }
                            loCreatetable.Rows[ln]["prcnt"] = Convert.ToString(loCreatetable.Rows[ln]["prcnt"]).Trim() + " NS ";
                        }
                    }
                    #endregion calculate a b c d with stock twice

                    #region finance plus bank guarantee rule
                    if (tnFinanceplusbg == 1)
                    {
                        // Finance-plus bank guarantee: stock rows take the plain
                        // holding-minus-loss amount with no scrip value. Span rows also deduct the
                        // scrip charge. All other rows depend on the zero-year flag from line 203.
                        if (Convert.ToInt16(loCreatetable.Rows[ln]["SCRIPTYPEMATRG"]) == 1 || Convert.ToString(loCreatetable.Rows[ln]["scripgroup"]).Trim() == "FOR STOCKS")
                        {
                            // Example: loss 1000 and holdingqty 1500 give (1000 - 1500) * -1 = 500
                            // for both marginpaid and lossamount.
                            loCreatetable.Rows[ln]["marginpaid"] = (Convert.ToDouble(loCreatetable.Rows[ln]["loss"]) - Convert.ToDouble(loCreatetable.Rows[ln]["holdingqty"])) * -1;
                            loCreatetable.Rows[ln]["lossamount"] = (Convert.ToDouble(loCreatetable.Rows[ln]["loss"]) - Convert.ToDouble(loCreatetable.Rows[ln]["holdingqty"])) * -1;
                            loCreatetable.Rows[ln]["scripvalue"] = 0;
                            loCreatetable.Rows[ln]["prcnt"] = Convert.ToString(loCreatetable.Rows[ln]["prcnt"]).Trim() + " FoStock ";
                        }
                        else if (Convert.ToInt16(loCreatetable.Rows[ln]["ispan"]) == 1)
                        {
                            // Example: loss 1000, scripcharge 200 and holdingqty 1500 give
                            // marginpaid 700, lossamount 500 and scripvalue 200.
                            loCreatetable.Rows[ln]["marginpaid"] = (Convert.ToDouble(loCreatetable.Rows[ln]["loss"]) - Convert.ToDouble(loCreatetable.Rows[ln]["scripcharge"]) -
                            Convert.ToDouble(loCreatetable.Rows[ln]["holdingqty"])) * -1;
                            loCreatetable.Rows[ln]["lossamount"] = (Convert.ToDouble(loCreatetable.Rows[ln]["loss"]) - Convert.ToDouble(loCreatetable.Rows[ln]["holdingqty"])) * -1;
                            loCreatetable.Rows[ln]["scripvalue"] = Convert.ToDouble(loCreatetable.Rows[ln]["scripcharge"]);
                            loCreatetable.Rows[ln]["prcnt"] = Convert.ToString(loCreatetable.Rows[ln]["prcnt"]).Trim() + " FoSpan ";
                        }
                        else
                        {
                            if (lbzeroyear == true)
                            {
                                // Zero-year formula: holdingqty + mpremamt + scripchargeamt -
                                // loss. Example: 1500 + 300 + 100 - 1000 = 900, with scripvalue
                                // 300 - 100 = 200.
                                loCreatetable.Rows[ln]["marginpaid"] = (Convert.ToDouble(loCreatetable.Rows[ln]["loss"]) - Convert.ToDouble(loCreatetable.Rows[ln]["mpremamt"]) -
                                    Convert.ToDouble(loCreatetable.Rows[ln]["scripchargeamt"]) -
                                Convert.ToDouble(loCreatetable.Rows[ln]["holdingqty"])) * -1;
                                loCreatetable.Rows[ln]["lossamount"] = (Convert.ToDouble(loCreatetable.Rows[ln]["loss"]) - Convert.ToDouble(loCreatetable.Rows[ln]["holdingqty"])) * -1;
                                loCreatetable.Rows[ln]["scripvalue"] = Convert.ToDouble(loCreatetable.Rows[ln]["mpremamt"]) - Convert.ToDouble(loCreatetable.Rows[ln]["scripchargeamt"]);
                            }
                            else
                            {
                                // Without the zero-year flag, scripcharge is added as well. With
                                // scripcharge 200 and the figures above, marginpaid is 1100 and
                                // scripvalue is 300 + 100 - 200 = 200.
                                loCreatetable.Rows[ln]["marginpaid"] = (Convert.ToDouble(loCreatetable.Rows[ln]["loss"]) - Convert.ToDouble(loCreatetable.Rows[ln]["scripcharge"]) -
                                Convert.ToDouble(loCreatetable.Rows[ln]["mpremamt"]) - Convert.ToDouble(loCreatetable.Rows[ln]["scripchargeamt"]) -
                                Convert.ToDouble(loCreatetable.Rows[ln]["holdingqty"])) * -1;
                                // lossamount is holdingqty minus loss in every branch of this
                                // rule. Only marginpaid and scripvalue differ between branches.
                                loCreatetable.Rows[ln]["lossamount"] = (Convert.ToDouble(loCreatetable.Rows[ln]["loss"]) - Convert.ToDouble(loCreatetable.Rows[ln]["holdingqty"])) * -1;
                                loCreatetable.Rows[ln]["scripvalue"] = -Convert.ToDouble(loCreatetable.Rows[ln]["scripcharge"]) + Convert.ToDouble(loCreatetable.Rows[ln]["mpremamt"]) +
                                    Convert.ToDouble(loCreatetable.Rows[ln]["scripchargeamt"]);
                            }
                            loCreatetable.Rows[ln]["prcnt"] = Convert.ToString(loCreatetable.Rows[ln]["prcnt"]).Trim() + " LogHo ";
                        }

                        // Margins strictly between -1 and 1 (other than 0) are pushed out to ±1.
                        // For example, 0.4 becomes 1 and -0.3 becomes -1, so they keep their sign
                        // after rounding.
                        if (Convert.ToDouble(loCreatetable.Rows[ln]["marginpaid"]) > 0)
                        {
                            if (Convert.ToDouble(loCreatetable.Rows[ln]["marginpaid"]) < 1)
                            {
                                loCreatetable.Rows[ln]["marginpaid"] = 1;
                                loCreatetable.Rows[ln]["lossamount"] = 1;
                            }
                        }
                        if (Convert.ToDouble(loCreatetable.Rows[ln]["marginpaid"]) < 0)
                        {
                            if (Convert.ToDouble(loCreatetable.Rows[ln]["marginpaid"]) > -1)
                            {
                                loCreatetable.Rows[ln]["marginpaid"] = -1;
                                loCreatetable.Rows[ln]["lossamount"] = -1;
                            }
                        }

                    }
                    #endregion finance plus bank guarantee rule

                    #region based on trade qty value should be excluign in risk data
                    // A loss at or above the restrict value marks the row as excluded. The note is
                    // appended to prcnt and the limits are still written.
                    if (tnFinancedrrestrict != 0)
                    {
                        // The restrict value is compared with the loss as a number. For example,
                        // restrict 500 marks any row with a loss of 500 or more.
                        if (Convert.ToDouble(loCreatetable.Rows[ln]["loss"]) >= tnFinancedrrestrict)
                        {
                            // scripexclude is set here and not read again in this method. It
                            // reaches the caller through the returned risk table.
                            loCreatetable.Rows[ln]["scripexclude"] = 1;
                            loCreatetable.Rows[ln]["prcnt"] = Convert.ToString(loCreatetable.Rows[ln]["prcnt"]).Trim()
                                + "Trade qty " + tnFinancedrrestrict.ToString() + " exclude";
                        }
                    }
                    #endregion based on trade qty value should be excluign in risk data

                    #region based on option of my setting group select companies masset
                    // lnns is the working net amount for every slot of this row. With "only
                    // finance" it is the negated loss instead of marginpaid.
                    lnns = Convert.ToDouble(loCreatetable.Rows[ln]["marginpaid"]);
                    if (tnOnlyfinance == 1)
                    {
                        // Overrides the haircut and finance-plus choices above, because the slots
                        // then start from the negated loss. For example, loss 2500 gives lnns
                        // -2500.
                        lnns = Convert.ToDouble(loCreatetable.Rows[ln]["loss"]) * -1;
                    }
                    // The cheque-bounce deduction is applied at most once per risk row, on the
                    // first slot that passes.
                    Boolean logrtcnt = true;
                    // Slots 1 to 276 map to scripclase values. ln1 is the key used for the master
                    // lookup.
                    for (int i = 0; i < 276; i++)
                    {
                        ln1 = i + 1;

                        // Looks up the master row by the row's clicode and slot number ln1. A slot
                        // without a master row is skipped before any other work, so it leaves lnns
                        // untouched.
                        DataRow loRow1 = loTemptable.Rows.Find(new object[] { loCreatetable.Rows[ln]["clicode"], ln1 });
                        if (loRow1 == null)
                        {
                            continue;
                        }
                        if (!(Convert.ToInt16(loRow1["settype"]) == 9 || tnIgnoreprovider == 1))
                        {
                            continue;
                        }
                        // A small debit (up to minamount) or a small credit (up to maxamount) is
                        // replaced by the slot's fixed trade amount. Later slots then see the
                        // replaced lnns.
                        if (lnns < 0 && Math.Abs(lnns) <= Convert.ToDouble(loRow1["minamount"]))
                        {
                            // Example: minamount 500, nettradeamt 1000 and lnns -300 turn lnns
                            // into 1000, so the later branches treat the row as a credit. Because
                            // lnns carries across slots, a following slot may replace it again.
                            lnns = Convert.ToDouble(loRow1["nettradeamt"]);
                            loCreatetable.Rows[ln]["prcnt"] = Convert.ToString(loCreatetable.Rows[ln]["prcnt"]).Trim() + " N ";
                        }
                        else if (lnns > 0 && lnns <= Convert.ToDouble(loRow1["maxamount"]))
                        {
                            // Example: maxamount 2000, maxnettradeamt 5000 and lnns 1500 give
                            // 5000. A credit above maxamount is kept as it is.
                            lnns = Convert.ToDouble(loRow1["maxnettradeamt"]);
                            loCreatetable.Rows[ln]["prcnt"] = Convert.ToString(loCreatetable.Rows[ln]["prcnt"]).Trim() + " N ";
                        }

                        // A row with no client code and no scrip name is listed as a missing
                        // contract and this slot is skipped.
                        if (Convert.ToString(loCreatetable.Rows[ln]["clientcode"]) == string.Empty)
                        {
                            // A row with a blank clientcode but a scrip name carries on normally.
                            // Only when both are blank is the row counted as missing.
                            if (Convert.ToString(loCreatetable.Rows[ln]["scripname"]) == string.Empty)
                            {
                                // An entry is added for every slot that reaches this point, so one
                                // risk row can be listed several times, once per slot that has a
                                // master row.
                                DataRow dr = loContracts.NewRow();
                                dr["contracts"] = Convert.ToString(loCreatetable.Rows[ln]["code"])
                                    + " (" + Convert.ToString(loCreatetable.Rows[ln]["clicode"]) + ") Is Not Present";
                                loContracts.Rows.Add(dr);
                                continue;
                            }
                        }

                        // Row i of toPeriodicity is assumed to belong to slot i + 1. This relies
                        // on the sort at line 41.
                        lnPeriodicity = Convert.ToDouble(toPeriodicity.Rows[i]["settype"]);
                        // Starts true for every slot. The option checks below can only clear it,
                        // never set it back.
                        bool lbConsider = true;
                        // Uses the same key as the lookup at the start of the slot, so it finds
                        // the same row and the test below always passes.
                        loRow1 = loTemptable.Rows.Find(new object[] { loCreatetable.Rows[ln]["clicode"], ln1 });

                        if (loRow1 != null)
                        {
                            // A tnChequebouncetimes of -1 switches the deduction off.
                            if (tnChequebouncetimes != -1)
                            {
                                if (logrtcnt == true)
                                {
                                    // Example: instrumentcount 3 with a limit of 2 subtracts
                                    // nomarginpaid from lnns once. The flag is cleared on the
                                    // first slot checked, whether or not the deduction fired, and
                                    // before the institution and status checks. A slot that those
                                    // checks drop still uses up the deduction.
                                    if (Convert.ToInt32(loRow1["instrumentcount"]) >= tnChequebouncetimes)
                                    {
                                        lnns = lnns - Convert.ToDouble(loCreatetable.Rows[ln]["nomarginpaid"]);
                                        loCreatetable.Rows[ln]["prcnt"] = Convert.ToString(loCreatetable.Rows[ln]["prcnt"]).Trim() + " Tran Limt Excd";
                                    }
                                    logrtcnt = false;
                                }
                            }

                            // Institution codes "000", inactive status "IA" and dormant category
                            // "IA" each drop the slot when their option is on.
                            if (tnIgnoreinstitution == 1)
                            {
                                // Any one of the three user codes equal to "000" drops the slot.
                                if (Convert.ToString(loRow1["usercode1"]) == "000" || (Convert.ToString(loRow1["usercode2"]) == "000" || Convert.ToString(loRow1["usercode3"]) == "000"))
                                {
                                    lbConsider = false;
                                }
                            }
                            if (tnIgnoreinactiveclient == 1)
                            {
                                if (Convert.ToString(loRow1["status"]) == "IA")
                                {
                                    lbConsider = false;
                                }
                            }
                            if (tnLasclient == 1)
                            {
                                if (Convert.ToString(loRow1["cat_dormant"]) == "IA")
                                {
                                    lbConsider = false;
                                }
                            }
                            if (Convert.ToInt32(loRow1["settype"]) != 9 && tnIgnoreprovider != 1)
                            {
                                lbConsider = false;
                            }
                        }

                        // Only slots whose periodicity settype is 1 produce output.
                        if (lnPeriodicity != 1 || !lbConsider)
                        {
                            continue;
                        }

                        // Uses the same key as loRow1, so it is always found when this point is
                        // reached. The fallback below therefore runs only when master settings are
                        // ignored.
                        DataRow loRow4 = loTemptable.Rows.Find(new object[2] { loCreatetable.Rows[ln]["clicode"], ln1 });
                        if (loRow4 != null && tnIgnoremastersetting == 0)
                        {
                            // param1order 1 means the master row's own values apply. Otherwise the
                            // periodicity values are used and copied back into the master row, so
                            // the returned settings table shows what was applied.
                            if (Convert.ToInt32(loRow4["param1order"]) == 1)
                            {
                                lnParam1 = Convert.ToDouble(loRow4["param1val"]);
                                lnParam2 = Convert.ToDouble(loRow4["param2val"]);
                                lnParam3 = Convert.ToDouble(loRow4["param3val"]);
                                lnParam4 = Convert.ToDouble(loRow4["param4val"]);
                                lnParam5 = Convert.ToDouble(loRow4["param5val"]);
                                lnParam6 = Convert.ToDouble(loRow4["param6val"]);
                                lnParam7 = Convert.ToDouble(loRow4["param7val"]);
                                lnFinalexp = (lnns > 0 ? lnns : 0) * lnParam1;
                                lnFinalexp = Math.Round(lnFinalexp < 0 ? 0 : lnFinalexp, 0);
                                lnParam8 = Convert.ToDouble(loRow4["param8val"]);
                                lnParam9 = Convert.ToDouble(loRow4["param9val"]);
                                lnParam10 = Convert.ToDouble(loRow4["param10val"]);
                                lnParam11 = Convert.ToDouble(loRow4["param11val"]);
                                lnDaytradeamt = Convert.ToDouble(loRow4["daytradeamt"]);
                                lnLossamt = Convert.ToDouble(loRow4["psv32loss"]);
                                lnLossper = Convert.ToDouble(loRow4["psv33loss"]);
                                lnLossmin = Convert.ToDouble(loRow4["psv34loss"]);
                                lnProfitamt = Convert.ToDouble(loRow4["psv35profit"]);
                                lnProfitper = Convert.ToDouble(loRow4["psv36profit"]);
                                lnMaskedper = Convert.ToDouble(loRow4["psv37masked"]);
                                // psv15 is rounded to two places here, and again to whole units
                                // when it is multiplied by the base in the output line.
                                lnFundlid = Math.Round(Convert.ToDouble(loRow4["psv15"]), 2);
                                lcGexpcal = Convert.ToString(loRow4["gexpcal"]);
                                lnSameset = Convert.ToDouble(loRow4["sameset"]);
                                lnHoldingcontext = Convert.ToDouble(loRow4["holdingcontext"]);
                                lnHoldingcontdel = Convert.ToDouble(loRow4["holdingcontdel"]);
                                lnMarvalgreater = Convert.ToDouble(loRow4["marvalgreater"]);
                                lnMarvallesser = Convert.ToDouble(loRow4["marvallesser"]);
                                lnMarvallesexgrt = Convert.ToDouble(loRow4["marvallesexgrt"]);
                                lnPremvalgreater = Convert.ToDouble(loRow4["premvalgreater"]);
                                lnPremvallesser = Convert.ToDouble(loRow4["premvallesser"]);
                                lnPremvallesexgrt = Convert.ToDouble(loRow4["premvallesexgrt"]);
                                lnSpanvalgreater = Convert.ToDouble(loRow4["spanvalgreater"]);
                                lnSpanvallesser = Convert.ToDouble(loRow4["spanvallesser"]);
                                lnSpanvallesexgrt = Convert.ToDouble(loRow4["spanvallesexgrt"]);
                                lnLossvalgreater = Convert.ToDouble(loRow4["lossvalgreater"]);
                                lnLossvallesser = Convert.ToDouble(loRow4["lossvallesser"]);
                                lnLossvalequal = Convert.ToDouble(loRow4["lossvalequal"]);
                                lnLossvallesexgrt = Convert.ToDouble(loRow4["lossvallesexgrt"]);
                                lnProfvalgreater = Convert.ToDouble(loRow4["profvalgreater"]);
                                lnProfvallesser = Convert.ToDouble(loRow4["profvallesser"]);
                                lnFundedper = Convert.ToDouble(loRow4["fundedper"]);
                                lnUnderlow = Convert.ToDouble(loRow4["psv40under"]);
                                lnUnderhigh = Convert.ToDouble(loRow4["psv41under"]);
                                lnUndervalgreater = Convert.ToDouble(loRow4["undervalgreater"]);
                                lnUndervallesser = Convert.ToDouble(loRow4["undervallesser"]);
                                // Upper-cased, which puts it in the same case as the fixed
                                // "LOSS-PROF-IF" of the periodicity path.
                                lcCalcparameter = Convert.ToString(loRow4["calcparameter"]).ToUpperInvariant();
                                lnSpreadper = Convert.ToDouble(loRow4["lnspreadper"]);
                            }
                            else
                            {
                                // The periodicity columns carry the same settings under other
                                // names: psv1f2f3f4f5 is param1, psv7f1F6 is param5,
                                // psv10f12f13f16 is param8 and psv14 is param10. The periodicity
                                // row is chosen by its position i, not by key.
                                lnParam1 = Convert.ToDouble(toPeriodicity.Rows[i]["psv1f2f3f4f5"]);
                                lnParam2 = Convert.ToDouble(toPeriodicity.Rows[i]["psv2"]);
                                lnParam3 = Convert.ToDouble(toPeriodicity.Rows[i]["param3val"]);
                                lnParam4 = Convert.ToDouble(toPeriodicity.Rows[i]["param4val"]);
                                lnParam5 = Convert.ToDouble(toPeriodicity.Rows[i]["psv7f1F6"]);
                                lnParam6 = Convert.ToDouble(toPeriodicity.Rows[i]["psv8"]);
                                lnParam7 = Convert.ToDouble(toPeriodicity.Rows[i]["psv9"]);
                                lnFinalexp = (lnns > 0 ? lnns : 0) * lnParam1;
                                lnFinalexp = Math.Round(lnFinalexp < 0 ? 0 : lnFinalexp, 0);
                                lnParam8 = Convert.ToDouble(toPeriodicity.Rows[i]["psv10f12f13f16"]);
                                lnParam9 = Convert.ToDouble(toPeriodicity.Rows[i]["psv11"]);
                                lnParam10 = Convert.ToDouble(toPeriodicity.Rows[i]["psv14"]);
                                lnParam11 = Convert.ToDouble(toPeriodicity.Rows[i]["param11val"]);
                                lnDaytradeamt = Convert.ToDouble(toPeriodicity.Rows[i]["daytradeamt"]);
                                // The loss amount is zeroed only when the account-loss code is
                                // "000" on a settype 9 row.
                                lnLossamt = (!(Convert.ToString(loRow1["psv32acloss"]) == "000") || Convert.ToInt32(loRow1["settype"]) != 9) ? Convert.ToDouble(toPeriodicity.Rows[i]["psv32loss"]) : 0;
                                lnLossper = Convert.ToDouble(toPeriodicity.Rows[i]["psv33loss"]);
                                lnLossmin = Convert.ToDouble(toPeriodicity.Rows[i]["psv34loss"]);
                                lnProfitamt = Convert.ToDouble(toPeriodicity.Rows[i]["psv35profit"]);
                                lnProfitper = Convert.ToDouble(toPeriodicity.Rows[i]["psv36profit"]);
                                lnMaskedper = Convert.ToDouble(toPeriodicity.Rows[i]["psv37masked"]);
                                lnFundedper = Convert.ToDouble(toPeriodicity.Rows[i]["fundedper"]);
                                lnUnderlow = Convert.ToDouble(toPeriodicity.Rows[i]["psv40under"]);
                                lnUnderhigh = Convert.ToDouble(toPeriodicity.Rows[i]["psv41under"]);
                                lnUndervalgreater = Convert.ToDouble(toPeriodicity.Rows[i]["undervalgreater"]);
                                lnUndervallesser = Convert.ToDouble(toPeriodicity.Rows[i]["undervallesser"]);
                                // The periodicity path always writes the fixed calcparameter
                                // "LOSS-PROF-IF".
                                lcCalcparameter = "LOSS-PROF-IF";
                                lnSpreadper = Convert.ToDouble(toPeriodicity.Rows[i]["lnspreadper"]);
                                lcGexpcal = Convert.ToString(toPeriodicity.Rows[i]["gexpcal"]);
                                lnFundlid = Math.Round(Convert.ToDouble(toPeriodicity.Rows[i]["psv15"]), 2);
                                // param1order is not rewritten. Later risk rows with the same
                                // clicode take this branch again and read toPeriodicity afresh
                                // rather than the copied values.
                                loRow4["param1val"] = lnParam1;
                                loRow4["param2val"] = lnParam2;
                                loRow4["param3val"] = lnParam3;
                                loRow4["param4val"] = lnParam4;
                                loRow4["param5val"] = lnParam5;
                                loRow4["param6val"] = lnParam6;
                                loRow4["param7val"] = lnParam7;
                                loRow4["param8val"] = lnParam8;
                                loRow4["param9val"] = lnParam9;
                                loRow4["param10val"] = lnParam10;
                                loRow4["param11val"] = lnParam11;
                                loRow4["daytradeamt"] = lnDaytradeamt;
                                loRow4["psv32loss"] = lnLossamt;
                                loRow4["psv33loss"] = lnLossper;
                                loRow4["psv34loss"] = lnLossmin;
                                loRow4["psv35profit"] = lnProfitamt;
                                loRow4["psv36profit"] = lnProfitper;
                                loRow4["psv37masked"] = lnMaskedper;
                                loRow4["fundedper"] = lnFundedper;
                                loRow4["psv40under"] = lnUnderlow;
                                loRow4["psv41under"] = lnUnderhigh;
                                loRow4["undervalgreater"] = lnUndervalgreater;
                                loRow4["undervallesser"] = lnUndervallesser;
                                loRow4["lnspreadper"] = lnSpreadper;
                                loRow4["gexpcal"] = lcGexpcal;
                                loRow4["psv15"] = lnFundlid;
                            }
                        }
                        else
                        {
                            // When no row exists under clicode, the lookup falls back to the
                            // contract code padded to 10 characters, which matches how those keys
                            // are stored.
                            loRow4 = loTemptable.Rows.Find(new object[2] { Convert.ToString(loCreatetable.Rows[ln]["code"]).PadRight(10, ' '), ln1 });
                            // A set tnIgnoremastersetting also fails this test. With that option
                            // on, the periodicity values are used and copied into the padded-code
                            // row when one exists.
                            if (loRow4 != null && tnIgnoremastersetting == 0)
                            {
                                if (Convert.ToInt32(loRow4["param1order"]) == 1)
                                {
                                    lnParam1 = Convert.ToDouble(loRow4["param1val"]);
                                    lnParam2 = Convert.ToDouble(loRow4["param2val"]);
                                    lnParam3 = Convert.ToDouble(loRow4["param3val"]);
                                    lnParam4 = Convert.ToDouble(loRow4["param4val"]);
                                    lnParam5 = Convert.ToDouble(loRow4["param5val"]);
                                    lnParam6 = Convert.ToDouble(loRow4["param6val"]);
                                    lnParam7 = Convert.ToDouble(loRow4["param7val"]);
                                    lnFinalexp = (lnns > 0 ? lnns : 0) * lnParam1;
                                    lnFinalexp = Math.Round(lnFinalexp < 0 ? 0 : lnFinalexp, 0);
                                    lnParam8 = Convert.ToDouble(loRow4["param8val"]);
                                    lnParam9 = Convert.ToDouble(loRow4["param9val"]);
                                    lnParam10 = Convert.ToDouble(loRow4["param10val"]);
                                    lnParam11 = Convert.ToDouble(loRow4["param11val"]);
                                    lnDaytradeamt = Convert.ToDouble(loRow4["daytradeamt"]);
                                    lnLossamt = Convert.ToDouble(loRow4["psv32loss"]);
                                    lnLossper = Convert.ToDouble(loRow4["psv33loss"]);
                                    lnLossmin = Convert.ToDouble(loRow4["psv34loss"]);
                                    lnProfitamt = Convert.ToDouble(loRow4["psv35profit"]);
                                    lnProfitper = Convert.ToDouble(loRow4["psv36profit"]);
                                    lnMaskedper = Convert.ToDouble(loRow4["psv37masked"]);
                                    // This path reads fundlid from the "fundlid" column, while the
                                    // clicode path reads "psv15".
                                    lnFundlid = Math.Round(Convert.ToDouble(loRow4["fundlid"]), 2);
                                    lcGexpcal = Convert.ToString(loRow4["gexpcal"]);
                                    lnSameset = Convert.ToDouble(loRow4["sameset"]);
                                    lnHoldingcontext = Convert.ToDouble(loRow4["holdingcontext"]);
                                    lnHoldingcontdel = Convert.ToDouble(loRow4["holdingcontdel"]);
                                    lnMarvalgreater = Convert.ToDouble(loRow4["marvalgreater"]);
                                    lnMarvallesser = Convert.ToDouble(loRow4["marvallesser"]);
                                    lnMarvallesexgrt = Convert.ToDouble(loRow4["marvallesexgrt"]);
                                    lnPremvalgreater = Convert.ToDouble(loRow4["premvalgreater"]);
                                    lnPremvallesser = Convert.ToDouble(loRow4["premvallesser"]);
                                    lnPremvallesexgrt = Convert.ToDouble(loRow4["premvallesexgrt"]);
                                    lnSpanvalgreater = Convert.ToDouble(loRow4["spanvalgreater"]);
                                    lnSpanvallesser = Convert.ToDouble(loRow4["spanvallesser"]);
                                    lnSpanvallesexgrt = Convert.ToDouble(loRow4["spanvallesexgrt"]);
                                    lnLossvalgreater = Convert.ToDouble(loRow4["lossvalgreater"]);
                                    lnLossvallesser = Convert.ToDouble(loRow4["lossvallesser"]);
                                    lnLossvalequal = Convert.ToDouble(loRow4["lossvalequal"]);
                                    lnLossvallesexgrt = Convert.ToDouble(loRow4["lossvallesexgrt"]);
                                    lnProfvalgreater = Convert.ToDouble(loRow4["profvalgreater"]);
                                    lnProfvallesser = Convert.ToDouble(loRow4["profvallesser"]);
                                    lnFundedper = Convert.ToDouble(loRow4["fundedper"]);
                                    lnUnderlow = Convert.ToDouble(loRow4["psv40under"]);
                                    lnUnderhigh = Convert.ToDouble(loRow4["psv41under"]);
                                    lnUndervalgreater = Convert.ToDouble(loRow4["undervalgreater"]);
                                    lnUndervallesser = Convert.ToDouble(loRow4["undervallesser"]);
                                    lcCalcparameter = Convert.ToString(loRow4["calcparameter"]).ToUpperInvariant();
                                    lnSpreadper = Convert.ToDouble(loRow4["lnspreadper"]);
                                }
                                else
                                {
                                    lnParam1 = Convert.ToDouble(toPeriodicity.Rows[i]["psv1f2f3f4f5"]);
                                    lnParam2 = Convert.ToDouble(toPeriodicity.Rows[i]["psv2"]);
                                    lnParam3 = Convert.ToDouble(toPeriodicity.Rows[i]["param3val"]);
                                    lnParam4 = Convert.ToDouble(toPeriodicity.Rows[i]["param4val"]);
                                    lnParam5 = Convert.ToDouble(toPeriodicity.Rows[i]["psv7f1F6"]);
                                    lnParam6 = Convert.ToDouble(toPeriodicity.Rows[i]["psv8"]);
                                    lnParam7 = Convert.ToDouble(toPeriodicity.Rows[i]["psv9"]);
                                    lnFinalexp = (lnns > 0 ? lnns : 0) * lnParam1;
                                    lnFinalexp = Math.Round(lnFinalexp < 0 ? 0 : lnFinalexp, 0);
                                    lnParam8 = Convert.ToDouble(toPeriodicity.Rows[i]["psv10f12f13f16"]);
                                    lnParam9 = Convert.ToDouble(toPeriodicity.Rows[i]["psv11"]);
                                    lnParam10 = Convert.ToDouble(toPeriodicity.Rows[i]["psv14"]);
                                    lnParam11 = Convert.ToDouble(toPeriodicity.Rows[i]["param11val"]);
                                    lnDaytradeamt = Convert.ToDouble(toPeriodicity.Rows[i]["daytradeamt"]);
                                    lnLossamt = (!(Convert.ToString(loRow1["psv32acloss"]) == "000") || Convert.ToInt32(loRow1["settype"]) != 9) ? Convert.ToDouble(toPeriodicity.Rows[i]["psv32loss"]) : 0;
                                    lnLossper = Convert.ToDouble(toPeriodicity.Rows[i]["psv33loss"]);
                                    lnLossmin = Convert.ToDouble(toPeriodicity.Rows[i]["psv34loss"]);
                                    lnProfitamt = Convert.ToDouble(toPeriodicity.Rows[i]["psv35profit"]);
                                    lnProfitper = Convert.ToDouble(toPeriodicity.Rows[i]["psv36profit"]);
                                    lnMaskedper = Convert.ToDouble(toPeriodicity.Rows[i]["psv37masked"]);
                                    lnFundedper = Convert.ToDouble(toPeriodicity.Rows[i]["fundedper"]);
                                    lnUnderlow = Convert.ToDouble(toPeriodicity.Rows[i]["psv40under"]);
                                    lnUnderhigh = Convert.ToDouble(toPeriodicity.Rows[i]["psv41under"]);
                                    lnUndervalgreater = Convert.ToDouble(toPeriodicity.Rows[i]["undervalgreater"]);
                                    lnUndervallesser = Convert.ToDouble(toPeriodicity.Rows[i]["undervallesser"]);
                                    lcCalcparameter = "LOSS-PROF-IF";
                                    lnSpreadper = Convert.ToDouble(toPeriodicity.Rows[i]["lnspreadper"]);
                                    lcGexpcal = Convert.ToString(toPeriodicity.Rows[i]["gexpcal"]);
                                    lnFundlid = Math.Round(Convert.ToDouble(toPeriodicity.Rows[i]["psv15"]), 2);
                                    if (loRow4 != null)
                                    {
                                        loRow4["param1val"] = lnParam1;
                                        loRow4["param2val"] = lnParam2;
                                        loRow4["param3val"] = lnParam3;
                                        loRow4["param4val"] = lnParam4;
                                        loRow4["param5val"] = lnParam5;
                                        loRow4["param6val"] = lnParam6;
                                        loRow4["param7val"] = lnParam7;
                                        loRow4["param8val"] = lnParam8;
                                        loRow4["param9val"] = lnParam9;
                                        loRow4["param10val"] = lnParam10;
                                        loRow4["param11val"] = lnParam11;
                                        loRow4["daytradeamt"] = lnDaytradeamt;
                                        loRow4["psv32loss"] = lnLossamt;
                                        loRow4["psv33loss"] = lnLossper;
                                        loRow4["psv34loss"] = lnLossmin;
                                        loRow4["psv35profit"] = lnProfitamt;
                                        loRow4["psv36profit"] = lnProfitper;
                                        loRow4["psv37masked"] = lnMaskedper;
                                        loRow4["fundedper"] = lnFundedper;
                                        loRow4["psv40under"] = lnUnderlow;
                                        loRow4["psv41under"] = lnUnderhigh;
                                        loRow4["undervalgreater"] = lnUndervalgreater;
                                        loRow4["undervallesser"] = lnUndervallesser;
                                        loRow4["lnspreadper"] = lnSpreadper;
                                        loRow4["gexpcal"] = lcGexpcal;
                                        loRow4["psv15"] = lnFundlid;
                                    }
                                }
                            }
                            else
                            {
                                // Reached when no padded-code row exists or master settings are
                                // ignored. The settings then come only from the periodicity row at
                                // position i.
                                lnParam1 = Convert.ToDouble(toPeriodicity.Rows[i]["psv1f2f3f4f5"]);
                                lnParam2 = Convert.ToDouble(toPeriodicity.Rows[i]["psv2"]);
                                lnParam3 = Convert.ToDouble(toPeriodicity.Rows[i]["param3val"]);
                                lnParam4 = Convert.ToDouble(toPeriodicity.Rows[i]["param4val"]);
                                lnParam5 = Convert.ToDouble(toPeriodicity.Rows[i]["psv7f1F6"]);
                                lnParam6 = Convert.ToDouble(toPeriodicity.Rows[i]["psv8"]);
                                lnParam7 = Convert.ToDouble(toPeriodicity.Rows[i]["psv9"]);
                                lnFinalexp = (lnns > 0 ? lnns : 0) * lnParam1;
                                lnFinalexp = Math.Round(lnFinalexp < 0 ? 0 : lnFinalexp, 0);
                                lnParam8 = Convert.ToDouble(toPeriodicity.Rows[i]["psv10f12f13f16"]);
                                lnParam9 = Convert.ToDouble(toPeriodicity.Rows[i]["psv11"]);
                                lnParam10 = Convert.ToDouble(toPeriodicity.Rows[i]["psv14"]);
                                lnParam11 = Convert.ToDouble(toPeriodicity.Rows[i]["param11val"]);
                                lnDaytradeamt = Convert.ToDouble(toPeriodicity.Rows[i]["daytradeamt"]);
                                // loRow1, found by clicode, still decides the psv32acloss test
                                // even though the settings come from the periodicity row.
                                lnLossamt = (!(Convert.ToString(loRow1["psv32acloss"]) == "000") || Convert.ToInt32(loRow1["settype"]) != 9) ? Convert.ToDouble(toPeriodicity.Rows[i]["psv32loss"]) : 0;
                                lnLossper = Convert.ToDouble(toPeriodicity.Rows[i]["psv33loss"]);
                                lnLossmin = Convert.ToDouble(toPeriodicity.Rows[i]["psv34loss"]);
                                lnProfitamt = Convert.ToDouble(toPeriodicity.Rows[i]["psv35profit"]);
                                lnProfitper = Convert.ToDouble(toPeriodicity.Rows[i]["psv36profit"]);
                                lnMaskedper = Convert.ToDouble(toPeriodicity.Rows[i]["psv37masked"]);
                                lnFundedper = Convert.ToDouble(toPeriodicity.Rows[i]["fundedper"]);
                                lcCalcparameter = "LOSS-PROF-IF";
                                lnUnderlow = Convert.ToDouble(toPeriodicity.Rows[i]["psv40under"]);
                                lnUnderhigh = Convert.ToDouble(toPeriodicity.Rows[i]["psv41under"]);
                                lnUndervalgreater = Convert.ToDouble(toPeriodicity.Rows[i]["undervalgreater"]);
                                lnUndervallesser = Convert.ToDouble(toPeriodicity.Rows[i]["undervallesser"]);
                                lnSpreadper = Convert.ToDouble(toPeriodicity.Rows[i]["lnspreadper"]);
                                lcGexpcal = Convert.ToString(toPeriodicity.Rows[i]["gexpcal"]);
                                lnFundlid = Math.Round(Convert.ToDouble(toPeriodicity.Rows[i]["psv15"]), 2);
                                // The padded-code lookup may have found nothing. In that case the
                                // values apply to this slot only and nothing is copied back.
                                if (loRow4 != null)
                                {
                                    loRow4["param1val"] = lnParam1;
                                    loRow4["param2val"] = lnParam2;
                                    loRow4["param3val"] = lnParam3;
                                    loRow4["param4val"] = lnParam4;
                                    loRow4["param5val"] = lnParam5;
                                    loRow4["param6val"] = lnParam6;
                                    loRow4["param7val"] = lnParam7;
                                    loRow4["param8val"] = lnParam8;
                                    loRow4["param9val"] = lnParam9;
                                    loRow4["param10val"] = lnParam10;
                                    loRow4["param11val"] = lnParam11;
                                    loRow4["daytradeamt"] = lnDaytradeamt;
                                    loRow4["psv32loss"] = lnLossamt;
                                    loRow4["psv33loss"] = lnLossper;
                                    loRow4["psv34loss"] = lnLossmin;
                                    loRow4["psv35profit"] = lnProfitamt;
                                    loRow4["psv36profit"] = lnProfitper;
                                    loRow4["psv37masked"] = lnMaskedper;
                                    loRow4["fundedper"] = lnFundedper;
                                    loRow4["psv40under"] = lnUnderlow;
                                    loRow4["psv41under"] = lnUnderhigh;
                                    loRow4["undervalgreater"] = lnUndervalgreater;
                                    loRow4["undervallesser"] = lnUndervallesser;
                                    loRow4["lnspreadper"] = lnSpreadper;
                                    loRow4["gexpcal"] = lcGexpcal;
                                    loRow4["psv15"] = lnFundlid;
                                }
                            }
                        }
                        // Ageing zeroes the margin columns when the aged amount reaches the
                        // threshold. lnns was taken earlier, so this changes the returned risk
                        // row, not this slot's limits.
                        if (tnAgeing != 0)
                        {
                            // Example: an aged crore of 150000 against tnAgeingamount 100000
                            // zeroes both columns, while a client with no ageing row is left
                            // alone. The check repeats for every passing slot of the row and gives
                            // the same outcome each time.
                            DataRow loRow5 = lodtable.Rows.Find(new object[1] { loCreatetable.Rows[ln]["clicode"] });
                            if (loRow5 != null)
                            {
                                if (Convert.ToDouble(loRow5["crore"]) >= tnAgeingamount)
                                {
                                    loCreatetable.Rows[ln]["markinamount"] = 0;
                                    loCreatetable.Rows[ln]["nomarginpaid"] = 0;
                                }
                            }
                        }
                        // For a credit, the ADR coverage overrides lnns and the result is floored
                        // at the net-margin-zero limit. For example, lnns 50000 with a limit of
                        // 100000 and param1 2 gives exposure 200000.
                        if (lnns > 0)
                        {
                            // A non-zero adrcoverage replaces lnns as the base in all four cases
                            // of this chain.
                            if (Convert.ToDouble(loRow1["adrcoverage"]) != 0)
                            {
                                lnCreatetable = Convert.ToDouble(loRow1["adrcoverage"]);
                            }
                            else
                            {
                                lnCreatetable = lnns;
                            }
                            lnCoverage = Convert.ToDouble(loCreatetable.Rows[ln]["marketvalue"]) / lnstackhc;
                            // The floor applies to ADR coverage too. Coverage 80000 with a limit
                            // of 100000 gives a base of 100000.
                            lnCreatetable = lnCreatetable > tnLimitforNetmarginzero ? lnCreatetable : tnLimitforNetmarginzero;
                            // Not rounded here; the write rounds it. Every case of this chain
                            // assigns lnFinalexp, so the value computed in the settings block is
                            // always replaced.
                            lnFinalexp = lnCreatetable * lnParam1;
                            // With PAN exposure on, a blank unregistered-above amount forces a
                            // multiplier of 5 on a base of 1, giving exposure 5.
                            if (tnPanexposure == 1)
                            {
                                if (Convert.ToString(loRow1["aboveamtunreg"]).Trim() == string.Empty)
                                {
                                    // lnParam1 stays 5 for the rest of this slot, so the written
                                    // param1 field shows 5. The base of 1 also feeds the gross,
                                    // funded, net and funding amounts below.
                                    lnParam1 = 5;
                                    lnCreatetable = 1;
                                    lnFinalexp = lnCreatetable * lnParam1;
                                }
                            }
                        }
                        else if (lnns == 0)
                        {
                            if (Convert.ToDouble(loRow1["adrcoverage"]) != 0)
                            {
                                lnCreatetable = Convert.ToDouble(loRow1["adrcoverage"]);
                            }
                            else
                            {
                                // With no ADR coverage, a zero lnns uses the limit as its base.
                                // For example, limit 50000 and param1 2 give exposure 100000,
                                // which is clamped at 0 and rounded.
                                lnCreatetable = tnLimitforNetmarginzero;
                            }
                            lnCoverage = lnCreatetable;
                            lnFinalexp = lnCreatetable * lnParam1;
                            lnFinalexp = Math.Round((lnFinalexp < 0 ? 0 : lnFinalexp), 0);
                        }
                        else if (tnNegativemargin == 0)
                        {
                            if (Convert.ToDouble(loRow1["adrcoverage"]) != 0)
                            {
                                lnCreatetable = Convert.ToDouble(loRow1["adrcoverage"]);
                            }
                            else
                            {
                                // Example: lnns -20000 and param1 2 give base -20000 and exposure
                                // -40000. The gross and funded amounts then fall to 0 or -1, net
                                // exposure rises to 1, and funding becomes param4 times -20000.
                                lnCreatetable = lnns;
                            }
                            lnCoverage = lnCreatetable;
                            // Neither clamped nor rounded, so a debit exposure keeps its negative
                            // sign when the write rounds it.
                            lnFinalexp = lnCreatetable * lnParam1;
                        }
                        else
                        {
                            if (Convert.ToDouble(loRow1["adrcoverage"]) != 0)
                            {
                                lnCreatetable = Convert.ToDouble(loRow1["adrcoverage"]);
                            }
                            else
                            {
                                // Negative-margin runs replace a debit base with 1, so param1 3
                                // gives exposure 3.
                                lnCreatetable = 1;
                            }
                            lnCoverage = lnCreatetable;
                            lnFinalexp = lnCreatetable * lnParam1;
                        }

                        // A parameter of -1 is a pass-through marker. It overrides any computed
                        // amount for that field, here and at lines 1093, 1101, 1107 and 1116.
                        if (lnParam1 == -1)
                        {
                            lnFinalexp = -1;
                        }

                        // With negative exposure on, a debit gets gross 0 and multiplier 1.
                        if (tnNegativeexposure == 1 && lnns < 0)
                        {
                            // lnParam2 becomes 1 for the rest of the slot, so the written param2
                            // field reads 1 instead of the setting.
                            lnParam2 = 1;
                            lnGrossExpamt = 0;
                        }
                        else
                        {
                            // Example: base 100000 and param2 4 give 400000. A base of -5 gives 0
                            // at slot 2 and -1 at slot 5.
                            lnGrossExpamt = (lnCreatetable > 0 ? lnCreatetable : 0) * lnParam2;
                            // A non-positive gross becomes -1 from slot 4 onward and 0 for slots 1
                            // to 3. Funded amount follows the same rule.
                            lnGrossExpamt = Math.Round(lnGrossExpamt <= 0 ? (ln1 >= 4 ? -1 : 0) : lnGrossExpamt, 0);
                        }

                        if (lnParam2 == -1)
                        {
                            lnGrossExpamt = -1;
                        }

                        // Example: base 100000 and param3 0.5 give 50000. With param3 0, the
                        // amount becomes 0 for slots 1 to 3 and -1 from slot 4.
                        lnFundedamt = (lnCreatetable > 0 ? lnCreatetable : 0) * lnParam3;
                        lnFundedamt = Math.Round(lnFundedamt <= 0 ? (ln1 >= 4 ? -1 : 0) : lnFundedamt, 0);

                        if (lnParam3 == -1)
                        {
                            lnFundedamt = -1;
                        }

                        // Example: base 100000 and param7 0.2 give 20000. A debit base gives 0,
                        // which the next step raises to 1.
                        lnNetexpamt = (lnCreatetable > 0 ? lnCreatetable : 0) * lnParam7;
                        if (lnParam7 == -1)
                        {
                            lnNetexpamt = -1;
                        }
                        else
                        {
                            // Net exposure never goes below 1 unless it is marked -1.
                            lnNetexpamt = lnNetexpamt <= 0 ? 1 : lnNetexpamt;
                        }

                        // Math.Round without a mode rounds halves to even, so 2.5 becomes 2 and
                        // 3.5 becomes 4. The same applies to every rounded value written below.
                        // Unlike gross, funded and net, funding has no zero clamp, so a debit base
                        // makes it negative.
                        lnFundingamt = Math.Round(lnParam4 == -1 ? -1 : lnParam4 * lnCreatetable);

                        // Direct-deposit files write only contract, slot, rounded base and the
                        // customer value.
                        if (tnDirectdeposit == 1)
                        {
                            lcErrmsg = Convert.ToString(ln1);
                            // Example: contract "C1" at slot 5 with base 100000.4 writes
                            // "C1_5_100000_" followed by the customervalue of the first
                            // finance-plus row.
                            lsstreamwriter.WriteLine(loRow1["contractname"].ToString().Trim() + "_" + lcErrmsg + "_" + Math.Round(lnCreatetable, 0) + "_" + Convert.ToString(lofinanceplus.Rows[0]["customervalue"]));
                        }
                        else
                        {
                            lcErrmsg = Convert.ToString(ln1);
                            // Only versions 4.4.4 and 4.4.5 have a line layout, so any other
                            // version writes an empty file. The field order is fixed for the
                            // upload format, and the spread and loss/profit groups are repeated on
                            // purpose.
                            switch (tcVersioncontrol)
                            {
                                // Any other version string, including null, matches no case. Lines
                                // are then skipped and the files stay empty, while loFileupload
                                // still lists them.
                                case "4.4.4":
                                case "4.4.5":
                                    // Field order: a leading empty field, contract, slot, rounded
                                    // base, an empty field, base times fundedper, an empty field,
                                    // exposure, net, gross, funding, rounded base times rounded
                                    // fundlid, funded amount, then spread and settings. Example:
                                    // base 100000.4 with fundlid 1.6 writes 100000 × 2 = 200000.
                                    // Numbers use ToString with the current culture, so decimals
                                    // follow the machine's number format.
                                    lsstreamwriter.WriteLine("_" + loRow1["contractname"].ToString().Trim()
                                        + "_" + ln1.ToString().Trim() + "_" + Math.Round(lnCreatetable, 0).ToString()
                                        + "__" + Math.Round(lnCreatetable * lnFundedper, 0).ToString()
                                        + "__" + Math.Round(lnFinalexp, 0).ToString()
                                        + "_" + Math.Round(lnNetexpamt, 0).ToString()
                                        + "_" + Math.Round(lnGrossExpamt, 0).ToString()
                                        + "_" + Math.Round(lnFundingamt, 0).ToString()
                                        + "_" + (Math.Round(lnCreatetable, 0) * Math.Round(lnFundlid, 0)).ToString()
                                        + "_" + lnFundedamt.ToString()
                                        + "_" + lnSpreadper.ToString() + "_" + lnSpreadper.ToString() + "_" + lnSpreadper.ToString()
                                        + "_" + lnParam10.ToString() + "_" + lnParam9.ToString()
                                        + "_" + Math.Round(lnParam1, 2) + "_" + lnParam7
                                        + "_" + Math.Round(lnParam2, 2) + "_" + Math.Round(lnParam4, 2)
                                        + "_" + Math.Round(lnFundlid, 2) + "_" + Math.Round(lnParam3, 2)
                                        + "_" + lcGexpcal
                                        + "_" + lnSameset.ToString() + "_" + lnHoldingcontext.ToString() + "_" + lnHoldingcontdel.ToString()
                                        + "_" + lnMarvalgreater.ToString() + "_" + lnMarvallesser.ToString() + "_" + lnMarvallesexgrt.ToString()
                                        + "_" + lnPremvalgreater.ToString() + "_" + lnPremvallesser.ToString() + "_" + lnPremvallesexgrt.ToString()
                                        + "_" + lnSpanvalgreater.ToString() + "_" + lnSpanvallesser.ToString() + "_" + lnSpanvallesexgrt.ToString()
                                        + "_" + lnLossvalgreater.ToString() + "_" + lnLossvallesser.ToString() + "_" + lnLossvalequal.ToString()
                                        + "_" + lnLossvallesexgrt.ToString() + "_" + lnProfvalgreater.ToString() + "_" + lnProfvallesser.ToString()
                                        + "_" + lnLossvallesexgrt.ToString() + "_" + lnProfvalgreater.ToString() + "_" + lnProfvallesser.ToString()
                                        + "_" + lcCalcparameter + "_" + Convert.ToString(lofinanceplus.Rows[0]["customervalue"])
                                        + "_" + lnFundedper + "_" + lnUnderlow + "_" + lnUnderhigh
                                        + "_" + lnUndervalgreater + "_" + lnUndervallesser + "_");
                                    break;
                            }

                        }
                    }
                    #endregion based on option of my setting group select companies masset

                    // Moves to the next risk row only after all 276 slots have been tried.
                    ln = ln + 1;
                }
                // Closes the last file. Earlier files are closed at each key change.
                lsstreamwriter.Close();
                // Example: three files opened gives "OK3".
                loLdcommon.gcErrormessage = "OK" + loFileupload.Rows.Count.ToString();
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                    loLdcommon.gcConn.Close();               
                // Table order in the result is files, settings, risk rows, ageing rows, missing
                // contracts. Callers read them by position.
                loDataset.Tables.Add(loFileupload);
                // Carries any periodicity values copied into master rows during the run.
                loDataset.Tables.Add(loTemptable);
                loDataset.Tables.Add(loCreatetable);
                // Without ageing this is the empty table created before the risk step.
                loDataset.Tables.Add(lodtable);
                loDataset.Tables.Add(loContracts);
                // The connection is already closed here, so a caller that needs more queries must
                // reopen it.
                return loDataset;
            }
            catch (Exception e)
            {
                string moduleName = string.Empty;
                // When the stack trace holds the marker, the text after it is reported as the
                // module position in the error message.
                if (Regex.IsMatch(e.StackTrace, @"8b4c7^[a-z]+[0-9]+"))
                {
                    if (Regex.Match(e.StackTrace, @"8b4c7^[a-z]+[0-9]+").Index > 0)
                    {
                        moduleName = Convert.ToString(e.StackTrace.Substring(e.StackTrace.IndexOf("8b4c7",0)+6));
                    }
                }
                // The message reads "Error :" with the exception text, a new line, then "Module :"
                // with this method's name, followed by "Line" and moduleName. moduleName stays
                // empty unless the marker was found.
                loLdcommon.gcErrormessage = "Error :" + e.Message + System.Environment.NewLine + "Module :"
                                +  System.Reflection.MethodBase.GetCurrentMethod().Name + "Line" + moduleName;

                // Logs with the firm number and the last query text built in lcSQL. The connection
                // is then closed if it is open, and null is returned, so loDataset is dropped.
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, e.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, " ", lcSQL);
                
                if(loLdcommon.gcConn.State==ConnectionState.Open)
                    loLdcommon.gcConn.Close();
                return null;
            }
        }

        /// <summary>
        /// Splits a '~'-separated list into named binds and strips spaces and single quotes from
        /// each item. For example, "A~'B'" with prefix "firm" returns ":firm0,:firm1" and adds
        /// values A and B.
        /// </summary>
        private static string BindFilterList(string tcList, string tcPrefix, List<OracleParameter> toParams)
        {
            // Items are split on '~' only. An empty item between two separators still gets its own
            // bind name and value.
            string[] laItems = tcList.Split('~');
            string[] laNames = new string[laItems.Length];
            for (int i = 0; i < laItems.Length; i++)
            {
                // Names are the prefix plus the item index, such as per0 and per1. The colon is
                // added only to the SQL placeholder, not to the parameter name.
                string lcName = tcPrefix + i.ToString();
                laNames[i] = ":" + lcName;
                // Spaces are trimmed before quotes, so " 'B' " becomes "B", while "' B '" keeps
                // its inner spaces as " B ". Every value is bound as a string.
                toParams.Add(new OracleParameter(lcName, laItems[i].Trim().Trim('\'')));
            }
            // The joined placeholders, such as ":per0,:per1", are spliced into the caller's In
            // (...) list.
            return string.Join(",", laNames);
        }
    }
}
