/*
 * Builds one large Oracle query over pledge, transaction, scrip and dealer-hierarchy tables, runs
 * it, and returns the rows as a DataTable, optionally also writing each row to a text file.
 * Control runs from guard checks (open connection, process bitness, output folder) to SQL
 * fragments built from the session state in ldclasslibrary, then setup and seed lookups, query
 * assembly, fill and file output. The ldclasslibrary instance is shared state: it supplies the
 * connection, adapter, branch arrays and filter flags, and receives gcErrormessage. Every exit
 * after the first guard closes the connection, so the caller must open it before each call.
 */
using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using System.Reflection;
using System.IO;
using Ldcommon;
using System.Text.RegularExpressions;

namespace boltonweb
{
    public partial class boltfreectcl
    {
        #region "Positions"
        /// <summary>
        /// Returns the filled table and the written file path through tcFinancialfile, or null for
        /// both on any failure, with the reason left in loLdcommon.gcErrormessage. tcClientlike is
        /// pasted into the WHERE clause as given, so it must carry its own leading " and ".
        /// tcFirmFilter is an SQL predicate in which every "firmnumber" token is rewritten to a
        /// qualified column. A null tcFilepath or tcFirmFilter throws inside the try and ends in
        /// the catch path.
        /// </summary>
        public DataTable Financialposition(string tcFilepath, ldclasslibrary loLdcommon, int tnEntireclient, string tcClientlike, int tnOnlyactiveclient
          , string tcFirmFilter, out string tcFinancialfile, string tcVersionnumber, int tnClearbalance, DateTime tdFinancialupto, string tcExchangecode, int tnProductcode
          , string tcProductfilter, bool tlGeneratefile, int tnIgnoreprovider, DateTime tdStartdate, int tnExcludeSuspendedscrip, int tnLoginfirm, double tnHaircut
          , int tnDatasessionid)
        {
            // Declared outside the try so the catch block can close a half-written file.
            StreamWriter FILE_ID = null;
            // Kept outside the try so the catch block can log the last SQL text built. It is still
            // empty if the failure comes before the first query.
            string MYSQLR = string.Empty;

            // Precondition: the caller opens gcConn. The connection is not open here, so nothing
            // is closed on this exit.
            if (loLdcommon.gcConn.State != ConnectionState.Open)
            {
                // The message text comes from errorhandler for the given code. Callers read
                // gcErrormessage rather than an exception.
                loLdcommon.gcErrormessage = new errorhandler().errorprocess(1);
                tcFinancialfile = null;
                return null;
            }

            // A 32-bit process on a 64-bit OS is refused with its own errorhandler code before any
            // database work is done.
            if (Environment.Is64BitOperatingSystem)
            {
                if (!Environment.Is64BitProcess)
                {
                    loLdcommon.gcErrormessage = new errorhandler().errorprocess(205);
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();

                    tcFinancialfile = null;
                    return null;
                }

            }

            // Any exception from here on, including database, conversion and file errors, lands in
            // the single catch below, which logs it and returns null.
            try
            {
                    #region "declaration"
                    // A blank or whitespace path falls back to the system temp folder. The file
                    // name is later appended by plain concatenation, so a supplied folder needs
                    // its own trailing separator.
                    string lcPath;
                    if (string.IsNullOrEmpty(tcFilepath.Trim()))
                        lcPath = Path.GetTempPath();
                    else
                        lcPath = tcFilepath.Trim();

                    // A missing folder is created here. Creation failure is logged with an empty
                    // SQL text and ends the call.
                    if (!Directory.Exists(lcPath))
                   {
                    try
                        {
                        Directory.CreateDirectory(lcPath);
                       }
                    catch (Exception e)
                       {
                        loLdcommon.gcErrormessage ="Unable to create directory "+ lcPath + " \r\n ";
                        loLdcommon.WriteToErrorLog("boltfree",e.StackTrace, loLdcommon.gcErrormessage, "",
                            "boltwebcontrols", MYSQLR);
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                            loLdcommon.gcConn.Close();

                        tcFinancialfile = null;
                        return null;
                    }
                    }

                    // Per-hierarchy filter fragments. They start empty so that, without a firm
                    // filter, concatenating them adds nothing to the SQL. Each group holds value,
                    // sales-contract and hold-code variants for one alias family.
                    double lnhaircutratio = 0;
                    string lcCategoryvalue = string.Empty;
                    string lcCategorysalcontract = string.Empty;
                    string lcCategoryholdcodevalue = string.Empty;
                    string lcCategoryholdcodesalcontract = string.Empty;

                    string lcFamilyvalue = string.Empty;
                    string lcFamilysalcontract = string.Empty;
                    string lcFamilyholdcodevalue = string.Empty;
                    string lcFamilyholdcodesalcontract = string.Empty;

                    string lcSubFamilyvalue = string.Empty;
                    string lcSubFamilysalcontract = string.Empty;
                    string lcSubFamilyholdcodevalue = string.Empty;
                    string lcSubFamilyholdcodesalcontract = string.Empty;

                    string lcDealervalue = string.Empty;
                    string lcDealersalcontract = string.Empty;
                    string lcDealerholdcodevalue = string.Empty;
                    string lcDealerholdcodesalcontract = string.Empty;
                    string lcDealerholdcodelist = string.Empty;

                    string lcDealercategoryvalue = string.Empty;
                    string lcDealercategorysalcontract = string.Empty;
                    string lcDealercategoryholdcodevalue = string.Empty;
                    string lcDealercategoryholdcodesalcontract = string.Empty;

                    string lcCurDealervalue = string.Empty;
                    string lcCurDealersalcontract = string.Empty;
                    string lcCurDealerholdcodevalue = string.Empty;
                    string lcCurDealerholdcodesalcontract = string.Empty;

                    // Quoted, comma-joined sub-branch lists used inside "in (...)" clauses when
                    // the login is a head office with sub-branches.
                    string lcSubbranchholdcode = string.Empty;
                    string lcSubbranch = string.Empty;

                    string lcVersiondatestringdex = string.Empty;
                    // Set only for head-office logins other than the central one. It turns on the
                    // extra branch restriction in the family join.
                    bool lltrail = false;
                    int ln;
                    #endregion

                // tnHaircut is a percentage and the arithmetic is done in double. For example, 20
                // gives (100-20)/100 = 0.8, and 0 gives a ratio of 1.
                if (tnHaircut != 0)
                    lnhaircutratio = (100 - tnHaircut) / 100;
                else
                    lnhaircutratio = 1;

                    // The first character of gcBranchid marks a head-office login. An empty
                    // gcBranchid makes Substring throw, which ends in the catch path.
                    if (loLdcommon.gcBranchid.Substring(0, 1) == ldclasslibrary.BRANCH_HO)
                    {
                        if (loLdcommon.gcBranchid != ldclasslibrary.BRANCH_CENTRALLE)
                        {
                            lltrail = true;
                            // With sub-head-office mode on, the branch lists come from
                            // gaSubbranchho, which must hold at least one element because index 0
                            // is read unconditionally.
                            if (loLdcommon.gnSubho == 1)
                            {
                                // Seeds both lists with the first element in quotes. The loop then
                                // appends IS_ARRAY_COMMA plus each later quoted element.
                                lcSubbranchholdcode = BOLDConstTypes.IS_START_SQUOT + loLdcommon.gaSubbranchho[0] + BOLDConstTypes.IS_START_SQUOT;
                                lcSubbranch = BOLDConstTypes.IS_START_SQUOT + loLdcommon.gaSubbranchho[0] + BOLDConstTypes.IS_START_SQUOT;
                                for (ln = 1; ln <= loLdcommon.gaSubbranchho.Length - 1; ln++)
                                {
                                    lcSubbranchholdcode = lcSubbranchholdcode + BOLDConstTypes.IS_ARRAY_COMMA + BOLDConstTypes.IS_START_SQUOT + loLdcommon.gaSubbranchho[ln] + BOLDConstTypes.IS_START_SQUOT;
                                    lcSubbranch = lcSubbranch + BOLDConstTypes.IS_ARRAY_COMMA + BOLDConstTypes.IS_START_SQUOT + loLdcommon.gaSubbranchho[ln] + BOLDConstTypes.IS_START_SQUOT;

                                    // Lookahead: if a next element exists and is non-blank,
                                    // IS_COMMA is appended. At the first blank element,
                                    // IS_CLOSE_BRACKET is appended and the loop stops. For
                                    // ["A","B",""], element 'A' is seeded, 'B' is added at index
                                    // 1, and index 2 is blank, so the bracket is appended and the
                                    // loop breaks.
                                    if (ln + 1 <= loLdcommon.gaSubbranchho.Length - 1)
                                    {
                                        if (loLdcommon.gaSubbranchho[ln + 1].Trim() != string.Empty)
                                        {
                                            lcSubbranchholdcode = lcSubbranchholdcode + BOLDConstTypes.IS_COMMA;
                                            lcSubbranch = lcSubbranch + BOLDConstTypes.IS_COMMA;
                                        }
                                        else
                                        {
                                            lcSubbranchholdcode = lcSubbranchholdcode + BOLDConstTypes.IS_CLOSE_BRACKET;
                                            lcSubbranch = lcSubbranch + BOLDConstTypes.IS_CLOSE_BRACKET;

                                            break;
                                        }
                                    }
                                }

                                // A dealer join list is built only when some hierarchy filter flag
                                // is set. Without one, lcDealerholdcodelist stays empty and adds
                                // nothing to the query.
                                if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || 
                                    loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 || 
                                    loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1)
                                {
                                    // One flag decides the join constant for every sub-branch
                                    // code. The order of precedence is family, sub-family, dealer,
                                    // current dealer, team leader, introducer, and otherwise
                                    // relationship. If two flags are set, the earlier one wins.
                                    ln = 0;
                                    lcDealerholdcodelist = BOLDConstTypes.IS_FROM_DEALER;
                                    for (ln = 0; ln <= loLdcommon.gaSubbranchcode.Length - 1; ln++)
                                    {
                                        if (loLdcommon.gnFamilyfilter == 1)
                                            lcDealerholdcodelist = lcDealerholdcodelist + BOLDConstTypes.IS_JOIN_CLIENTFAMILYDEALER_ID + BOLDConstTypes.IS_START_SQUOT + loLdcommon.gaSubbranchcode[ln] + BOLDConstTypes.IS_START_SQUOT + BOLDConstTypes.IS_COMMA;
                                        else if (loLdcommon.gnSubFamilyfilter == 1)
                                            lcDealerholdcodelist = lcDealerholdcodelist + BOLDConstTypes.IS_JOIN_CLIENTSUBFAMILYDEALER_ID + BOLDConstTypes.IS_START_SQUOT + loLdcommon.gaSubbranchcode[ln] + BOLDConstTypes.IS_START_SQUOT + BOLDConstTypes.IS_COMMA;
                                        else if (loLdcommon.gnDealerfilter == 1)
                                            lcDealerholdcodelist = lcDealerholdcodelist + BOLDConstTypes.IS_JOIN_CLIENTDEALER_ID + BOLDConstTypes.IS_START_SQUOT + loLdcommon.gaSubbranchcode[ln] + BOLDConstTypes.IS_START_SQUOT + BOLDConstTypes.IS_COMMA;
                                        else if (loLdcommon.gnCurDealerfilter == 1)
                                            lcDealerholdcodelist = lcDealerholdcodelist + BOLDConstTypes.IS_JOIN_CLIENTCURDEALER_ID + BOLDConstTypes.IS_START_SQUOT + loLdcommon.gaSubbranchcode[ln] + BOLDConstTypes.IS_START_SQUOT + BOLDConstTypes.IS_COMMA;
                                        else if (loLdcommon.gnTeamleaderfilter == 1)
                                            lcDealerholdcodelist = lcDealerholdcodelist + BOLDConstTypes.IS_JOIN_CLIENTTEAMLEADER_ID + BOLDConstTypes.IS_START_SQUOT + loLdcommon.gaSubbranchcode[ln] + BOLDConstTypes.IS_START_SQUOT + BOLDConstTypes.IS_COMMA;
                                        else if (loLdcommon.gnIntroducerfilter == 1)
                                            lcDealerholdcodelist = lcDealerholdcodelist + BOLDConstTypes.IS_JOIN_CLIENTINTRODUCER_ID + BOLDConstTypes.IS_START_SQUOT + loLdcommon.gaSubbranchcode[ln] + BOLDConstTypes.IS_START_SQUOT + BOLDConstTypes.IS_COMMA;
                                        else
                                            lcDealerholdcodelist = lcDealerholdcodelist + BOLDConstTypes.IS_JOIN_CLIENTRELATIONSHIP_ID + BOLDConstTypes.IS_START_SQUOT + loLdcommon.gaSubbranchcode[ln] + BOLDConstTypes.IS_START_SQUOT + BOLDConstTypes.IS_COMMA;

                                        // The same stop-at-first-blank lookahead as above. A blank
                                        // entry ends the list with IS_CLOSE_BRACKET, and later
                                        // codes are ignored.
                                        if (ln + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
                                        {
                                            if (loLdcommon.gaSubbranchcode[ln + 1].Trim() != string.Empty)
                                            {
                                                lcDealerholdcodelist = lcDealerholdcodelist + BOLDConstTypes.IS_COMMA;
                                            }
                                            else
                                            {
                                                lcDealerholdcodelist = lcDealerholdcodelist + BOLDConstTypes.IS_CLOSE_BRACKET;

                                                break;
                                            }
                                        }
                                    }
                                }
                            } //gnSubho==1
                            else
                            {
                                // Without sub-head-office mode, the single gcBranchcode fills both
                                // branch lists, and the dealer join list binds every hierarchy
                                // join constant to that same code.
                                lcSubbranchholdcode = BOLDConstTypes.IS_START_SQUOT + loLdcommon.gcBranchcode + BOLDConstTypes.IS_START_SQUOT;
                                lcSubbranch = BOLDConstTypes.IS_START_SQUOT + loLdcommon.gcBranchcode + BOLDConstTypes.IS_START_SQUOT;
                                lcDealerholdcodelist = BOLDConstTypes.IS_FROM_DEALER +
                                BOLDConstTypes.IS_JOIN_DEALER_ID + BOLDConstTypes.IS_START_SQUOT + loLdcommon.gcBranchcode + BOLDConstTypes.IS_START_SQUOT +
                                BOLDConstTypes.IS_JOIN_SEMIDEALER_ID1 + BOLDConstTypes.IS_START_SQUOT + loLdcommon.gcBranchcode + BOLDConstTypes.IS_START_SQUOT +
                                BOLDConstTypes.IS_JOIN_SEMIDEALER_ID2 + BOLDConstTypes.IS_START_SQUOT + loLdcommon.gcBranchcode + BOLDConstTypes.IS_START_SQUOT +
                                BOLDConstTypes.IS_JOIN_CLIENTFAMILYDEALER_ID + BOLDConstTypes.IS_START_SQUOT + loLdcommon.gcBranchcode + BOLDConstTypes.IS_START_SQUOT +
                                BOLDConstTypes.IS_JOIN_CLIENTSUBFAMILYDEALER_ID + BOLDConstTypes.IS_START_SQUOT + loLdcommon.gcBranchcode + BOLDConstTypes.IS_START_SQUOT +
                                BOLDConstTypes.IS_JOIN_CLIENTDEALER_ID + BOLDConstTypes.IS_START_SQUOT + loLdcommon.gcBranchcode + BOLDConstTypes.IS_START_SQUOT +
                                BOLDConstTypes.IS_JOIN_CLIENTCURDEALER_ID + BOLDConstTypes.IS_START_SQUOT + loLdcommon.gcBranchcode + BOLDConstTypes.IS_START_SQUOT +
                                BOLDConstTypes.IS_JOIN_CLIENTRELATIONSHIP_ID + BOLDConstTypes.IS_START_SQUOT + loLdcommon.gcBranchcode + BOLDConstTypes.IS_START_SQUOT +
                                BOLDConstTypes.IS_JOIN_CLIENTINTRODUCER_ID + BOLDConstTypes.IS_START_SQUOT + loLdcommon.gcBranchcode + BOLDConstTypes.IS_START_SQUOT +
                                BOLDConstTypes.IS_JOIN_CLIENTTEAMLEADER_ID + BOLDConstTypes.IS_START_SQUOT + loLdcommon.gcBranchcode + BOLDConstTypes.IS_START_SQUOT;
                            }
                        }
                    }

                    // Adds the stamp-certified column to the select only when setup parameter
                    // bolt55 equals "S".
                    bool llIsRDM = false;
                    // Reads setup group 5 for this data session. That call reports through
                    // gcErrormessage, whose first two characters must equal SUCCESS for the run to
                    // continue. The table must have a row 0, which is read below.
                    DataTable lotempsetup = loLdcommon.getsetupparameters(tnDatasessionid, 5);
                    if (loLdcommon.gcErrormessage.Substring(0, 2) != ldclasslibrary.SUCCESS)
                    {
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                            loLdcommon.gcConn.Close();

                        tcFinancialfile = null;
                        return null;
                    }

                    llIsRDM = (System.Convert.ToString(lotempsetup.Rows[0]["bolt55"]) == "S" ? true : false);

                    DataTable lotemp = new DataTable();
                    // The seed table's versionseed is aliased versiondate. Row 0 is read
                    // unconditionally below, so an empty seed table throws into the catch path.
                    MYSQLR = @"select versionseed versiondate from seed_table";
                    loLdcommon.moDataadapter = new OracleDataAdapter(MYSQLR, loLdcommon.gcConn);
                    int rows = loLdcommon.moDataadapter.Fill(lotemp);


                    // Applies only when bolt18 is non-blank and not later than versiondate. It
                    // builds a clause excluding trades on the version date if versiondate is no
                    // more than 12 hours after bolt18. For example, a 10:00 bolt18 with an 18:00
                    // version time on the same day qualifies, while a version time the next
                    // evening does not.
                    if (!string.IsNullOrEmpty(System.Convert.ToString(lotempsetup.Rows[0]["bolt18"]).Trim()))
                        if (!string.IsNullOrEmpty(System.Convert.ToString(lotempsetup.Rows[0]["bolt18"]).Trim()))
                            if (System.Convert.ToDateTime(lotempsetup.Rows[0]["bolt18"]) <= System.Convert.ToDateTime(lotemp.Rows[0]["versiondate"]))
                            {
                                if (System.Convert.ToDateTime(lotempsetup.Rows[0]["bolt18"]).AddHours(12) >= System.Convert.ToDateTime(lotemp.Rows[0]["versiondate"]))
                                {
                                    lcVersiondatestringdex = "and " + "to_char(bstk_tran.trandate,'yyyymmdd')!='" + System.Convert.ToDateTime(lotemp.Rows[0]["versiondate"]).ToString("yyyyMMdd") + "'";
                                }
                            }


                    // Every "firmnumber" token in tcFirmFilter is replaced with the matching
                    // column of each hierarchy alias. For example, "firmnumber in ('01')" becomes
                    // " and dealingmvvmvdealer.dealercode in ('01')" for lcDealervalue.
                    // String.Replace rewrites every occurrence, so any other text containing that
                    // token is rewritten too.
                    if (!tcFirmFilter.Trim().Equals(string.Empty))
                        {
                            lcCategoryvalue = lcCategoryvalue + " and " + tcFirmFilter.Replace("firmnumber", "dealingmvvmvcategory.memcode") + "";
                            lcCategorysalcontract = lcCategorysalcontract + " and " + tcFirmFilter.Replace("firmnumber", "dealingmvvmvcategory2.memcode") + "";
                            lcCategoryholdcodevalue = lcCategoryholdcodevalue + " and " + tcFirmFilter.Replace("firmnumber", "dealingmvvmvholdcategory.memcode") + "";
                            lcCategoryholdcodesalcontract = lcCategoryholdcodesalcontract + " and " + tcFirmFilter.Replace("firmnumber", "dealingmvvmvholdcategory.memcode") + "";

                            lcFamilyvalue = lcFamilyvalue + " and " + tcFirmFilter.Replace("firmnumber", "dealingmvvmvfamily.dealercode") + "";
                            lcFamilysalcontract = lcFamilysalcontract + " and " + tcFirmFilter.Replace("firmnumber", "dealingmvvmvfamily.dealercode") + "";
                            lcFamilyholdcodevalue = lcFamilyholdcodevalue + " and " + tcFirmFilter.Replace("firmnumber", "dealingmvvmvholdfamily.dealercode") + "";
                            lcFamilyholdcodesalcontract = lcFamilyholdcodesalcontract + " and " + tcFirmFilter.Replace("firmnumber", "dealingmvvmvholdfamily.dealercode") + "";

                            lcSubFamilyvalue = lcSubFamilyvalue + " and " + tcFirmFilter.Replace("firmnumber", "dealingmvvmvsubfamily.branchcode") + "";
                            lcSubFamilysalcontract = lcSubFamilysalcontract + " and " + tcFirmFilter.Replace("firmnumber", "dealingmvvmvsubfamily.branchcode") + "";
                            lcSubFamilyholdcodevalue = lcSubFamilyholdcodevalue + " and " + tcFirmFilter.Replace("firmnumber", "dealingmvvmvholdsubfamily.branchcode") + "";
                            lcSubFamilyholdcodesalcontract = lcSubFamilyholdcodesalcontract + " and " + tcFirmFilter.Replace("firmnumber", "dealingmvvmvholdsubfamily.branchcode") + "";

                            lcDealervalue = lcDealervalue + " and " + tcFirmFilter.Replace("firmnumber", "dealingmvvmvdealer.dealercode") + "";
                            lcDealersalcontract = lcDealersalcontract + " and " + tcFirmFilter.Replace("firmnumber", "dealingmvvmvsubbranch.dealercode") + "";
                            lcDealerholdcodevalue = lcDealerholdcodevalue + " and " + tcFirmFilter.Replace("firmnumber", "dealingmvvmvholddealer.dealercode") + "";
                            lcDealerholdcodesalcontract = lcDealerholdcodesalcontract + " and " + tcFirmFilter.Replace("firmnumber", "dealingmvvmvholdsubbranch.dealercode") + "";

                            lcDealercategoryvalue = lcDealercategoryvalue + " and " + tcFirmFilter.Replace("firmnumber", "dealingmvvmvdealcategory.memcode") + "";
                            lcDealercategorysalcontract = lcDealercategorysalcontract + " and " + tcFirmFilter.Replace("firmnumber", "dealingmvvmvdealercategory.memcode") + "";
                            lcDealercategoryholdcodevalue = lcDealercategoryholdcodevalue + " and " + tcFirmFilter.Replace("firmnumber", "dealingmvvmvholddealcategory.memcode") + "";
                            lcDealercategoryholdcodesalcontract = lcDealercategoryholdcodesalcontract + " and " + tcFirmFilter.Replace("firmnumber", "dealingmvvmvholddealercategory.memcode") + "";

                            lcCurDealervalue = lcCurDealervalue + " and " + tcFirmFilter.Replace("firmnumber", "dealingmvvmvcurdealer.curdealercode") + "";
                            lcCurDealersalcontract = lcCurDealersalcontract + " and " + tcFirmFilter.Replace("firmnumber", "dealingmvvmvsalescontractcurdealer.curdealercode") + "";
                            lcCurDealerholdcodevalue = lcCurDealerholdcodevalue + " and " + tcFirmFilter.Replace("firmnumber", "dealingmvvmvholdcurdealer.curdealercode") + "";
                            lcCurDealerholdcodesalcontract = lcCurDealerholdcodesalcontract + " and " + tcFirmFilter.Replace("firmnumber", "dealingmvvmvholdcurdealer.curdealercode") + "";
                        }

                    DataTable lotemp2 = new DataTable();
                    // Loads the scrip master for the current firm only. The first row also
                    // supplies the history day count used below.
                    MYSQLR = "select scripid,sescripid,synonymfor,scripname,exchangecode,scripcategory,colorcode,cfscripcode,isin,marketlot,marginper,hscode,history from scripmaster";
                    MYSQLR = MYSQLR + " where firmnumber=" + BOLDUserInfo.DatabaseDelimiter + loLdcommon.gcFirmnumber + BOLDUserInfo.DatabaseDelimiter;
                    loLdcommon.moDataadapter = new OracleDataAdapter(MYSQLR, loLdcommon.gcConn);
                    int rows2 = loLdcommon.moDataadapter.Fill(lotemp2);
                    // No scrip rows for the firm ends the call with a NOCONTAIN/NODATAFOUND
                    // message naming the firm.
                    if (lotemp2.Rows.Count == 0)
                    {
                        loLdcommon.gcErrormessage = ldclasslibrary.NOCONTAIN + loLdcommon.gcFirmnumber + ldclasslibrary.NODATAFOUND;
                            if (loLdcommon.gcConn.State == ConnectionState.Open)
                                loLdcommon.gcConn.Close();

                        tcFinancialfile = null;
                        return null;
                        }

                    // Only the first scrip row's history is used. It becomes the minimum gap, in
                    // days, between bdppm_entryperiodfrom and tdt in the filters below. A null or
                    // out-of-range value throws into the catch path.
                    int lniDays = System.Convert.ToInt16(lotemp2.Rows[0]["history"]);

                    string lcfilename = string.Empty;
                    // The file name is built only when a file is requested. Otherwise lcfilename
                    // stays empty, and that empty string is what the caller receives in
                    // tcFinancialfile. The name holds the trimmed user id and the current time
                    // formatted with REPORT_PATH.
                    if (tlGeneratefile == true)
                    {
                        lcfilename = lcPath + @"I_FWOD_" + loLdcommon.gcUserid.Trim() + "_" + DateTime.Now.ToString(ldclasslibrary.REPORT_PATH) + ldclasslibrary.TEXT_FILE;
                    }

                    DataTable lotemp3 = new DataTable();

                    // Null becomes empty, and single quotes are doubled before the code is wrapped
                    // in the database delimiter, so the value can sit inside an SQL string
                    // literal.
                    string lcExchangeliteral = BOLDUserInfo.DatabaseDelimiter + (tcExchangecode ?? string.Empty).Replace("'", BOLDConstTypes.IS_DOUBLE_SINGLEQUOT) + BOLDUserInfo.DatabaseDelimiter;

                    #region Holding
                    // Holding section: builds the select list for positions taken from the pledge
                    // master joined to the adjusted transaction set.
                    MYSQLR = string.Empty;
                    MYSQLR += "select bdppm_boid acctno,bstk_isin isin,bstk_scripname scripname,bstk_exchange exchange,0 drcr,bstk_setno settno";
                    MYSQLR += ",bstk_batchno bstk_batchno,0 trannumber";
                    // Equity (product code 1) multiplies by the traded quantity. Any other code
                    // multiplies by the unallocated quantity.
                    if (tnProductcode == 1) //Equity
                        MYSQLR += ",bstk_qty*securitybalancemvvmvtradedqty balanceqty";
                    else
                        MYSQLR += ",bstk_qty*securitybalancemvvmvunallocatedqty balanceqty";

                    MYSQLR += ",(securitybalancemvvmvrate*bstk_qty) basevalue";
                    // Scrip category '4' values the row at rate times the per-row haircut
                    // percentage times quantity. For example, rate 100, bstk_hc 20 and qty 10 give
                    // 100*20/100*10 = 200. Other categories use rate times unallocated quantity.
                    MYSQLR += ",case when scripmaster_scripcategory='4' then securitybalancemvvmvrate*bstk_hc/100*bstk_qty else securitybalancemvvmvrate*securitybalancemvvmvunallocatedqty end hairvalue";
                    // The balance date is the same constant for every row: tdFinancialupto
                    // formatted by SQLDateFormat and parsed back with 'dd-mm-yyyy'. SQLDateFormat
                    // must produce that pattern.
                    MYSQLR += ",to_date(" + BOLDUserInfo.DatabaseDelimiter + ldclasslibrary.SQLDateFormat(tdFinancialupto) + BOLDUserInfo.DatabaseDelimiter + ",'dd-mm-yyyy') balancedate";
                    MYSQLR += ",'" + loLdcommon.gcFirmnumber + "' firmnumber";
                    MYSQLR += ",printflag";
                    MYSQLR += ",scrip_cd";
                    MYSQLR += ",scripmaster.isin scripmaster_isin";
                    // Scrip names beginning with the literal 'INE99999999' lose their first 11
                    // characters. All other names pass through unchanged.
                    MYSQLR += ",case when substr(trim(scripmaster.scripname),1,11)='INE99999999' then substr(trim(scripmaster.scripname),12) else scripmaster.scripname end scripmaster_scripname";
                    // When an exchange code was passed, the column takes exchange.whereclause up
                    // to its first '~', or the whole clause if there is none. In Oracle an empty
                    // literal is null, so length() is null, the test fails, and the else branch
                    // yields the empty literal.
                    MYSQLR += ",case when length(" + lcExchangeliteral + ")>0 then case when instr(trim(exchange.whereclause),'~')>0 then substr(trim(exchange.whereclause),1,instr(trim(exchange.whereclause),'~')-1) else exchange.whereclause end else " + lcExchangeliteral + " end";
                    MYSQLR += ",'" + loLdcommon.gcUserid + "' userid";
                    // This column exists only when tnIgnoreprovider is 0, so the result's column
                    // set depends on that flag.
                    if (tnIgnoreprovider == 0)
                        MYSQLR += ",case when client_clientmaster_provclientid='I' then 'CLBO' else 'RISK' end";
                    MYSQLR += ",case when prodmasters.prodcode='Syndicate' then print(quansynqty) else quantity end";
                    MYSQLR += ",clienttype";
                    MYSQLR += ",realisedvalue";

                    // In RDM mode the certified flag is mapped to STRINGONE when it equals YES,
                    // and to STRINGZERO otherwise.
                    if (llIsRDM)
                        MYSQLR += ",case when securities_stamparicertified='" + ldclasslibrary.YES + "' then '" + ldclasslibrary.STRINGONE + "' else '" + ldclasslibrary.STRINGZERO + "' end as securities_stamparicertified"; 

                    // A null bill status is reported as STRINGZERO, so consumers never see null in
                    // this column.
                    MYSQLR += ",case when client_clientmaster.billstatus is not null then client_clientmaster.billstatus else '" + ldclasslibrary.STRINGZERO + "' end billstatus";

              
                    MYSQLR += " from tbl_bpledge_master";
                    // The derived bstk_tran subtracts any matching pledge quantity from each
                    // transaction and keeps a running total ordered by rmknumber and series. For
                    // example, qty 100 with pledge 30 gives QTY 70, and a following qty 50 with no
                    // pledge gives RUNNINGQTY 120. Pledges match only sell rows that are unbilled
                    // and pledged in a different month from the trade.
                    MYSQLR += " left outer join (SELECT BSTK_TRAN.RMKNUMBER,BSTK_TRAN.BS,BSTK_TRAN.TRANDATE,BSTK_TRAN.SCRIP_CD,BSTK_TRAN.BOID,BSTK_TRAN.ISIN,BSTK_TRAN.SETNO,BSTK_TRAN.TRAN_CD,BSTK_TRAN.TRANNO,BSTK_TRAN.INTERNALREFNO,BSTK_TRAN.TERMINALCODE,"
                            + "BSTK_TRAN.CONTRACTRATE,BSTK_TRAN.PRODCODE,BSTK_TRAN.QTY-NVL(TBL_BPLEDGE_MASTER.QTY,0) QTY,SUM(BSTK_TRAN.QTY-NVL(TBL_BPLEDGE_MASTER.QTY,0))OVER (ORDER BY BSTK_TRAN.RMKNUMBER,BSTK_TRAN.SERIES) RUNNINGQTY,BSTK_TRAN.FIRMNUMBER,BSTK_TRAN.SETPREFIX,BSTK_TRAN.TRANDESC,BSTK_TRAN.SERIES,BSTK_TRAN.SYNDICATETYPE,"
                            + "BSTK_TRAN.DELIVERYSTATEMENTNUMBER,BSTK_TRAN.USERID,BSTK_TRAN.BATCHNO,BSTK_TRAN.WKT,BSTK_TRAN.BSTK_NAMC,BSTK_TRAN.TOTPOOL"
                            + ",CASE WHEN BSTK_TRAN.HAIRCUTPER=100 THEN 100 ELSE BSTK_TRAN.HAIRCUTPER END BSTK_HC "
                            + "FROM BSTK_TRAN LEFT OUTER JOIN TBL_BPLEDGE_MASTER ON TBL_BPLEDGE_MASTER.BSTK_Tran_rmknumber = BSTK_TRAN.RMKNUMBER AND TBL_BPLEDGE_MASTER.BSTK_Tran_TRAN_CD = BSTK_TRAN.TRAN_CD AND BSTK_TRAN.BS='S' and "
                            + "(TBL_BPLEDGE_MASTER.BSTK_BillingFlag = 'N' OR TBL_BPLEDGE_MASTER.BSTK_BillingFlag IS NULL) AND (TBL_BPLEDGE_MASTER.BSTK_BILLINGCODE = 'N' OR TBL_BPLEDGE_MASTER.BSTK_BILLINGCODE IS NULL) AND "
                            + "TO_CHAR(BSTK_TRAN.TRANDATE, 'YYYYMM') <> TO_CHAR(TBL_BPLEDGE_MASTER.BSTK_TRANDATE, 'YYYYMM')) bstk_tran";
                    // Join rule: same rmknumber and tran_cd, a sell, an unbilled pledge, and
                    // either no running quantity or a running quantity above the pledged quantity.
                    MYSQLR += " on (tbl_bpledge_master.bstk_tran_rmknumber=bstk_tran.rmknumber and tbl_bpledge_master.bstk_tran_tran_cd=bstk_tran.tran_cd and (bstk_tran.runningqty is null or bstk_tran.runningqty>tbl_bpledge_master.qty) and bstk_tran.bs='S' and (tbl_bpledge_master.bstk_billingflag='N' or tbl_bpledge_master.bstk_billingflag is null) and (tbl_bpledge_master.bstk_billingcode='N' or tbl_bpledge_master.bstk_billingcode is null)";

                    // When setup bolt18 is set, only transactions on that calendar day join. Both
                    // sides are compared as 'DD-Mon-YYYY' text, so DATE_FORMAT_DDMMMYYYY must
                    // render the same text as Oracle's format.
                    if (!System.Convert.ToString(lotempsetup.Rows[0]["bolt18"]).Trim().Equals(string.Empty))
                            MYSQLR += " and TO_CHAR(bstk_tran.trandate,'DD-Mon-YYYY') ='" + System.Convert.ToDateTime(lotempsetup.Rows[0]["bolt18"]).ToString(ldclasslibrary.DATE_FORMAT_DDMMMYYYY) + "'";

                    MYSQLR += ")";

                    // Hold-family membership must start by the last day of the month before the
                    // upto date and still run on the upto date. For an upto date on the 15th, the
                    // start bound is the last day of the previous month.
                    MYSQLR += " left outer join dealingmvvmvholdfamily dealingmvvmvholdfamily2 on dealingmvvmvholdfamily2.clientcode=bdppm_boid and dealingmvvmvholdfamily2.familystartdate<=last_day(add_months(to_date(" + BOLDUserInfo.DatabaseDelimiter + ldclasslibrary.SQLDateFormat(tdFinancialupto) + BOLDUserInfo.DatabaseDelimiter + ",'dd-mm-yyyy'),-1)) AND DEALINGMVVMVHOLDFAMILY2.FAMILYENDDATE >= to_date(" + BOLDUserInfo.DatabaseDelimiter + ldclasslibrary.SQLDateFormat(tdFinancialupto) + BOLDUserInfo.DatabaseDelimiter + ",'dd-mm-yyyy')";

                    // Category rows of member type F and filter type C attach to the hold-family's
                    // dealer code, within the same previous-month and upto-date window.
                    MYSQLR += " left outer join dealingmvvmvcategory dealingmvvmvholdcategory on dealingmvvmvholdcategory.membertype='F' and dealingmvvmvholdcategory.filtertype='C' and dealingmvvmvholdcategory.clientcode=dealingmvvmvholdfamily2.dealercode";
                    MYSQLR += " and  dealingmvvmvholdcategory.startdate<=last_day(add_months(to_date(" + BOLDUserInfo.DatabaseDelimiter + ldclasslibrary.SQLDateFormat(tdFinancialupto) + BOLDUserInfo.DatabaseDelimiter + ",'dd-mm-yyyy'),-1))";
                    MYSQLR += " and  dealingmvvmvholdcategory.enddate>=to_date(" + BOLDUserInfo.DatabaseDelimiter + ldclasslibrary.SQLDateFormat(tdFinancialupto) + BOLDUserInfo.DatabaseDelimiter + ",'dd-mm-yyyy')";

                    // Unlike the alias above, this family join uses the upto date for both bounds,
                    // so a membership that began during the current month still matches.
                    MYSQLR += " left outer join dealingmvvmvholdfamily on dealingmvvmvholdfamily.clientcode=bdppm_boid and familystartdate<=to_date(" + BOLDUserInfo.DatabaseDelimiter + ldclasslibrary.SQLDateFormat(tdFinancialupto) + BOLDUserInfo.DatabaseDelimiter + ",'dd-mm-yyyy') and familyenddate>=to_date(" + BOLDUserInfo.DatabaseDelimiter + ldclasslibrary.SQLDateFormat(tdFinancialupto) + BOLDUserInfo.DatabaseDelimiter + ",'dd-mm-yyyy') ";

                    MYSQLR += " left outer join dealingmvvmvholdsubfamily on dealingmvvmvholdsubfamily.clientcode=bdppm_boid and subfamilystartdate<=to_date(" + BOLDUserInfo.DatabaseDelimiter + ldclasslibrary.SQLDateFormat(tdFinancialupto) + BOLDUserInfo.DatabaseDelimiter + ",'dd-mm-yyyy') and subfamilyenddate>=to_date(" + BOLDUserInfo.DatabaseDelimiter + ldclasslibrary.SQLDateFormat(tdFinancialupto) + BOLDUserInfo.DatabaseDelimiter + ",'dd-mm-yyyy') ";

                    // Dealer, sub-branch and sub-broker hold joins share the previous-month start
                    // bound. The sub-broker join chains off the sub-branch's dealer code.
                    MYSQLR += " left outer join dealingmvvmvholddealer on dealingmvvmvholddealer.clientcode=bdppm_boid and familystartdate<=last_day(add_months(to_date(" + BOLDUserInfo.DatabaseDelimiter + ldclasslibrary.SQLDateFormat(tdFinancialupto) + BOLDUserInfo.DatabaseDelimiter + ",'dd-mm-yyyy'),-1)) and familyenddate>=to_date(" + BOLDUserInfo.DatabaseDelimiter + ldclasslibrary.SQLDateFormat(tdFinancialupto) + BOLDUserInfo.DatabaseDelimiter + ",'dd-mm-yyyy') ";

                    MYSQLR += " left outer join dealingmvvmvholdsubbranch on dealingmvvmvholdsubbranch.clientcode=bdppm_boid and subbrokerstartdate<=last_day(add_months(to_date(" + BOLDUserInfo.DatabaseDelimiter + ldclasslibrary.SQLDateFormat(tdFinancialupto) + BOLDUserInfo.DatabaseDelimiter + ",'dd-mm-yyyy'),-1)) and subbrokerenddate>=to_date(" + BOLDUserInfo.DatabaseDelimiter + ldclasslibrary.SQLDateFormat(tdFinancialupto) + BOLDUserInfo.DatabaseDelimiter + ",'dd-mm-yyyy') ";
                    // Dealer categories use member type D and are keyed on the hold dealer's code.
                    MYSQLR += " left outer join dealingmvvmvholddealcategory on dealingmvvmvholddealcategory.membertype='D' and dealingmvvmvholddealcategory.filtertype='C' and dealingmvvmvholddealcategory.startdate<=last_day(add_months(to_date(" + BOLDUserInfo.DatabaseDelimiter + ldclasslibrary.SQLDateFormat(tdFinancialupto) + BOLDUserInfo.DatabaseDelimiter + ",'dd-mm-yyyy'),-1)) and dealingmvvmvholddealcategory.enddate>=to_date(" + BOLDUserInfo.DatabaseDelimiter + ldclasslibrary.SQLDateFormat(tdFinancialupto) + BOLDUserInfo.DatabaseDelimiter + ",'dd-mm-yyyy') and dealingmvvmvholddealcategory.clientcode = dealingmvvmvholddealer.dealercode";

                    MYSQLR += " left outer join dealingmvvmvholdsubbroker on dealingmvvmvholdsubbroker.clientcode=dealingmvvmvholdsubbranch.dealercode and subbrokerstartdate<=last_day(add_months(to_date(" + BOLDUserInfo.DatabaseDelimiter + ldclasslibrary.SQLDateFormat(tdFinancialupto) + BOLDUserInfo.DatabaseDelimiter + ",'dd-mm-yyyy'),-1)) and subbrokerenddate>=to_date(" + BOLDUserInfo.DatabaseDelimiter + ldclasslibrary.SQLDateFormat(tdFinancialupto) + BOLDUserInfo.DatabaseDelimiter + ",'dd-mm-yyyy') ";

                    // Current-dealer assignment is matched on the upto date alone, like the
                    // current family join.
                    MYSQLR += " left outer join dealingmvvmvholdcurdealer on dealingmvvmvholdcurdealer.clientcode=bdppm_boid and curdealerstartdate<=to_date(" + BOLDUserInfo.DatabaseDelimiter + ldclasslibrary.SQLDateFormat(tdFinancialupto) + BOLDUserInfo.DatabaseDelimiter + ",'dd-mm-yyyy') and curdealerenddate>=to_date(" + BOLDUserInfo.DatabaseDelimiter + ldclasslibrary.SQLDateFormat(tdFinancialupto) + BOLDUserInfo.DatabaseDelimiter + ",'dd-mm-yyyy') ";

                    MYSQLR += " left outer join client_clientmaster";
                    MYSQLR += " on (bdppm_boid=clientcode)";
                    MYSQLR += " left outer join scripmaster";
                    // Scrip master is limited to the current firm even when a firm filter covers
                    // several firms.
                    MYSQLR += " on (bstk_tran_scrip_cd=scripcode and bstk_tran_series=securities_series and scripmaster.firmnumber='" + loLdcommon.gcFirmnumber + "')";
                    MYSQLR += " left outer join securities on (securities.scripid=scripmaster.scripid)";
                    // The text returned by ldclasslibrary.TableJoinString for the branch id is
                    // followed directly by the column name, so the helper's output must form a
                    // valid predicate prefix with that column.
                    MYSQLR += " " + ldclasslibrary.TableJoinString(loLdcommon.gcBranchid, "bstk_tran.branchid") + "bstk_tran.branchid";
                    // Family filter rows apply on the trade date. gnFamilyfilter chooses whether
                    // the login branch is matched against branchcode or against filtercode.
                    MYSQLR += " left outer join client_familyfilter";
                    MYSQLR += " on (" + ldclasslibrary.TableJoinString(loLdcommon.gcHoid, "client_familyfilter.hoid") + "client_familyfilter.hoid and client_familyfilter.clientcode=bstk_tran.clientcode and client_familyfilter.familystartdate<=trandate and client_familyfilter.familyenddate>=trandate";
                    if (loLdcommon.gnFamilyfilter == 1)
                        MYSQLR += " and " + ldclasslibrary.TableJoinString(loLdcommon.gcBranchid, "client_familyfilter.branchcode") + "client_familyfilter.branchcode";
                    else
                        MYSQLR += " and " + ldclasslibrary.TableJoinString(loLdcommon.gcBranchid, "client_familyfilter.filtercode") + "client_familyfilter.filtercode";

                    MYSQLR += ")";

                    // Family membership is resolved on the trade date. The family code comes from
                    // client_familyfilter.filtercode when gnFamilyfilter is 1 and from branchcode
                    // otherwise, the reverse of the branch matching in the previous join.
                    MYSQLR += " left outer join " + loLdcommon.gcSchemaname + "dealingmvvmvfamily on (" + ldclasslibrary.TableJoinString(loLdcommon.gcHoid, "dealingmvvmvfamily.hoid") + "dealingmvvmvfamily.hoid and dealingmvvmvfamily.memberstartdate<=trandate and dealingmvvmvfamily.memberenddate>=trandate";
                    if (loLdcommon.gnFamilyfilter == 1)
                        MYSQLR += " and " + ldclasslibrary.TableJoinString(loLdcommon.gcBranchid, "dealingmvvmvfamily.branchcode") + "dealingmvvmvfamily.branchcode and dealingmvvmvfamily.familycode=trim(client_familyfilter.filtercode)";
                    else
                        MYSQLR += " and " + ldclasslibrary.TableJoinString(loLdcommon.gcBranchid, "dealingmvvmvfamily.branchcode") + "dealingmvvmvfamily.branchcode and dealingmvvmvfamily.familycode=trim(client_familyfilter.branchcode)";

                    // For head-office logins other than central, an exact BRANCH_HO id restricts
                    // the family branch to the sub-branch list. Any other head-office id restricts
                    // it to gcBranchcode. Both cases also pin the firm.
                    if (lltrail == true)
                    {
                        if (loLdcommon.gcBranchid == ldclasslibrary.BRANCH_HO)
                            MYSQLR += " and " + ldclasslibrary.TableJoinString(loLdcommon.gcBranchid, "dealingmvvmvfamily.branchcode") + "dealingmvvmvfamily.branchcode in (" + lcSubbranchholdcode + ") and dealingmvvmvfamily.firmnumber=" + BOLDUserInfo.DatabaseDelimiter + loLdcommon.gcFirmnumber + BOLDUserInfo.DatabaseDelimiter;
                        else
                        {
                            MYSQLR += " and " + ldclasslibrary.TableJoinString(loLdcommon.gcBranchid, "dealingmvvmvfamily.branchcode") + "dealingmvvmvfamily.branchcode=" + BOLDUserInfo.DatabaseDelimiter + loLdcommon.gcBranchcode + BOLDUserInfo.DatabaseDelimiter + " and dealingmvvmvfamily.firmnumber=" + BOLDUserInfo.DatabaseDelimiter + loLdcommon.gcFirmnumber + BOLDUserInfo.DatabaseDelimiter;
                        }
                    }
                    MYSQLR += ")";


                    // These category joins quote dates with plain single quotes instead of
                    // DatabaseDelimiter, and they use the same previous-month start window as the
                    // hold joins.
                    MYSQLR += " left outer join dealingmvvmvcategory on dealingmvvmvcategory.membertype='F' and dealingmvvmvcategory.filtertype='C' and dealingmvvmvcategory.clientcode=dealingmvvmvfamily.familycode";
                    MYSQLR += " and  dealingmvvmvcategory.startdate<=last_day(add_months(to_date('" + ldclasslibrary.SQLDateFormat(tdFinancialupto) + "','dd-mm-yyyy'),-1))";
                    MYSQLR += " and  dealingmvvmvcategory.enddate>=to_date('" + ldclasslibrary.SQLDateFormat(tdFinancialupto) + "','dd-mm-yyyy')";

                    MYSQLR += " left outer join " + loLdcommon.gcSchemaname + "dealingmvvmvsubfamily on " + ldclasslibrary.TableJoinString(loLdcommon.gcHoid, "dealingmvvmvsubfamily.hoid") + "dealingmvvmvsubfamily.hoid and " + ldclasslibrary.TableJoinString(loLdcommon.gcBranchid, "dealingmvvmvsubfamily.branchcode") + "dealingmvvmvsubfamily.branchcode and dealingmvvmvsubfamily.subfamilycode=dealingmvvmvfamily.dealercode and dealingmvvmvsubfamily.membertype='F' and dealingmvvmvsubfamily.memberstartdate<=trandate and dealingmvvmvsubfamily.memberenddate>=trandate";
                    // Trading-session dealer rows hang off the sub-family's dealer code.
                    // lcDealervalue is appended inside the ON clause, so the firm filter blanks
                    // dealer columns rather than dropping rows.
                    MYSQLR += " left outer join " + loLdcommon.gcSchemaname + "dealingmvvmvdealer on (" + ldclasslibrary.TableJoinString(loLdcommon.gcHoid, "dealingmvvmvdealer.hoid") + "dealingmvvmvdealer.hoid and dealingmvvmvdealer.sessiontype='" + ldclasslibrary.TRADING + "' and " + ldclasslibrary.TableJoinString(loLdcommon.gcBranchid, "dealingmvvmvdealer.branchcode") + "dealingmvvmvdealer.branchcode and dealingmvvmvdealer.dealercode=dealingmvvmvsubfamily.dealercode and dealingmvvmvdealer.membertype='F' and dealingmvvmvdealer.memberstartdate<=trandate and dealingmvvmvdealer.memberenddate>=trandate ";
                    MYSQLR += " and dealingmvvmvdealer.firmnumber=" + BOLDUserInfo.DatabaseDelimiter + loLdcommon.gcFirmnumber + BOLDUserInfo.DatabaseDelimiter + " " + lcDealervalue + ")";

                    // lcDealercategoryvalue is likewise appended to this join's condition, not to
                    // the WHERE clause.
                    MYSQLR += " left outer join dealingmvvmvcategory dealingmvvmvdealcategory on dealingmvvmvdealcategory.membertype='D' and dealingmvvmvdealcategory.filtertype='C' and dealingmvvmvdealcategory.clientcode=dealingmvvmvdealer.dealercode";
                    MYSQLR += " and  dealingmvvmvdealcategory.startdate<=last_day(add_months(to_date('" + ldclasslibrary.SQLDateFormat(tdFinancialupto) + "','dd-mm-yyyy'),-1))";
                    MYSQLR += " and  dealingmvvmvdealcategory.enddate>=to_date('" + ldclasslibrary.SQLDateFormat(tdFinancialupto) + "','dd-mm-yyyy')";
                    MYSQLR += " " + lcDealercategoryvalue + "";
                    MYSQLR += " left outer join atmaster";
                    MYSQLR += " on (" + ldclasslibrary.TableJoinString(loLdcommon.gcHoid, "atmaster.hoid") + "atmaster.hoid and dealingmvvmvdealer.firmnumber=atmaster.firmnumber and atmaster.levelname='SUBBRLEDGER' and dealingmvvmvdealer.dealercode=atmaster.dealercode)";

                    // A sales contract matches when the transaction's client is the contract code
                    // and the trade date falls within the contract period.
                    MYSQLR += " left outer join dealingmvvmvsalescontract";
                    MYSQLR += " on (dealingmvvmvsalescontract.hoid=" + BOLDUserInfo.DatabaseDelimiter + loLdcommon.gcHoid + BOLDUserInfo.DatabaseDelimiter + " and dealingmvvmvsalescontract.sccode=bstk_tran.clientcode and dealingmvvmvsalescontract.branchcode=" + BOLDUserInfo.DatabaseDelimiter + loLdcommon.gcBranchid + BOLDUserInfo.DatabaseDelimiter + " and BSTK_TRAN.trandate between dealingmvvmvsalescontract.startdate and dealingmvvmvsalescontract.enddate)";

                    // The sales-contract hierarchy chain (family2, subfamily2, subbranch2,
                    // subbranch3) requires each level's period to cover the period of the level
                    // before it.
                    MYSQLR += " left outer join " + loLdcommon.gcSchemaname + "dealingmvvmvfamily dealingmvvmvfamily2 on (dealingmvvmvfamily2.hoid=" + BOLDUserInfo.DatabaseDelimiter + loLdcommon.gcHoid + BOLDUserInfo.DatabaseDelimiter + " and dealingmvvmvfamily2.memberstartdate<=dealingmvvmvsalescontract.startdate and dealingmvvmvfamily2.memberenddate>=dealingmvvmvsalescontract.enddate and dealingmvvmvfamily2.branchcode=" + BOLDUserInfo.DatabaseDelimiter + loLdcommon.gcBranchid + BOLDUserInfo.DatabaseDelimiter + " and dealingmvvmvfamily2.firmnumber=" + BOLDUserInfo.DatabaseDelimiter + loLdcommon.gcFirmnumber + BOLDUserInfo.DatabaseDelimiter + " and dealingmvvmvfamily2.familycode=dealingmvvmvsalescontract.familycode)";

                    MYSQLR += " left outer join dealingmvvmvcategory dealingmvvmvcategory3 on dealingmvvmvcategory3.membertype='F' and dealingmvvmvcategory3.filtertype='C' and dealingmvvmvcategory3.clientcode=dealingmvvmvsalescontract.familycode and  dealingmvvmvcategory3.startdate<=last_day(add_months(to_date('" + ldclasslibrary.SQLDateFormat(tdFinancialupto) + "','dd-mm-yyyy'),-1)) and dealingmvvmvcategory3.enddate>=to_date('" + ldclasslibrary.SQLDateFormat(tdFinancialupto) + "','dd-mm-yyyy')";

                    MYSQLR += " left outer join dealingmvvmvsubbranch dealingmvvmvsubfamily2 on dealingmvvmvsubfamily2.hoid=" + BOLDUserInfo.DatabaseDelimiter + loLdcommon.gcHoid + BOLDUserInfo.DatabaseDelimiter + " and dealingmvvmvsubfamily2.subbrokerstartdate<=dealingmvvmvfamily2.memberstartdate and dealingmvvmvsubfamily2.subbrokerenddate>=dealingmvvmvfamily2.memberenddate and dealingmvvmvsubfamily2.branchcode=" + BOLDUserInfo.DatabaseDelimiter + loLdcommon.gcBranchid + BOLDUserInfo.DatabaseDelimiter + " and dealingmvvmvsubfamily2.firmnumber=" + BOLDUserInfo.DatabaseDelimiter + loLdcommon.gcFirmnumber + BOLDUserInfo.DatabaseDelimiter + " and dealingmvvmvsubfamily2.dealercode=dealingmvvmvfamily2.dealercode";
                    MYSQLR += " left outer join dealingmvvmvsubbranch dealingmvvmvsubbranch2 on dealingmvvmvsubbranch2.hoid=" + BOLDUserInfo.DatabaseDelimiter + loLdcommon.gcHoid + BOLDUserInfo.DatabaseDelimiter + " and dealingmvvmvsubbranch2.subbrokerstartdate<=dealingmvvmvsubfamily2.subbrokerstartdate and dealingmvvmvsubbranch2.subbrokerenddate>=dealingmvvmvsubfamily2.subbrokerenddate and dealingmvvmvsubbranch2.branchcode=" + BOLDUserInfo.DatabaseDelimiter + loLdcommon.gcBranchid + BOLDUserInfo.DatabaseDelimiter + " and dealingmvvmvsubbranch2.firmnumber=" + BOLDUserInfo.DatabaseDelimiter + loLdcommon.gcFirmnumber + BOLDUserInfo.DatabaseDelimiter + " and dealingmvvmvsubbranch2.dealerbranchcode=dealingmvvmvsubfamily2.dealerbranchcode and dealingmvvmvsubbranch2.dealercode=dealingmvvmvsubfamily2.dealercode";
                    MYSQLR += " left outer join dealingmvvmvdealer dealingmvvmvsubbranch3 on (dealingmvvmvsubbranch3.hoid=" + BOLDUserInfo.DatabaseDelimiter + loLdcommon.gcHoid + BOLDUserInfo.DatabaseDelimiter + " and dealingmvvmvsubbranch3.sessiontype='" + ldclasslibrary.TRADING + "' and dealingmvvmvsubbranch3.memberstartdate<=dealingmvvmvsubbranch2.subbrokerstartdate and dealingmvvmvsubbranch3.memberenddate>=dealingmvvmvsubbranch2.subbrokerenddate and dealingmvvmvsubbranch3.branchcode=" + BOLDUserInfo.DatabaseDelimiter + loLdcommon.gcBranchid + BOLDUserInfo.DatabaseDelimiter + " and dealingmvvmvsubbranch3.firmnumber=" + BOLDUserInfo.DatabaseDelimiter + loLdcommon.gcFirmnumber + BOLDUserInfo.DatabaseDelimiter + " and dealingmvvmvsubbranch3.dealerbranchcode=dealingmvvmvsubbranch2.dealerbranchcode and dealingmvvmvsubbranch3.dealercode=dealingmvvmvsubbranch2.dealercode";
                    MYSQLR += " and dealingmvvmvsubbranch3.firmnumber=" + BOLDUserInfo.DatabaseDelimiter + loLdcommon.gcFirmnumber + BOLDUserInfo.DatabaseDelimiter + ")";

                    MYSQLR += " left outer join dealingmvvmvcategory dealingmvvmvdealercategory on dealingmvvmvdealercategory.membertype='D' and dealingmvvmvdealercategory.filtertype='C' and dealingmvvmvdealercategory.clientcode=dealingmvvmvsubbranch3.dealercode";
                    MYSQLR += " and  dealingmvvmvdealercategory.startdate<=last_day(add_months(to_date('" + ldclasslibrary.SQLDateFormat(tdFinancialupto) + "','dd-mm-yyyy'),-1))";
                    MYSQLR += " and  dealingmvvmvdealercategory.enddate>=to_date('" + ldclasslibrary.SQLDateFormat(tdFinancialupto) + "','dd-mm-yyyy')";

                    MYSQLR += " left outer join atmaster atmaster2";
                    MYSQLR += " on (" + ldclasslibrary.TableJoinString(loLdcommon.gcHoid, "atmaster2.hoid") + "atmaster2.hoid and dealingmvvmvsubbranch3.firmnumber=atmaster2.firmnumber and atmaster2.levelname='SUBBRLEDGER' and dealingmvvmvsubbranch3.dealercode=atmaster2.dealercode)";
                    MYSQLR += " left outer join atmaster atmaster3";
                    // Accounting-group ledger rows are looked up by the client's acctgroup within
                    // the current firm.
                    MYSQLR += " on (" + ldclasslibrary.TableJoinString(loLdcommon.gcHoid, "atmaster3.hoid") + "atmaster3.hoid and atmaster3.firmnumber='" + loLdcommon.gcFirmnumber + "' and atmaster3.levelname='ACCOUNTINGGROUP' and atmaster3.code=client_clientmaster.acctgroup)";
                    MYSQLR += " left outer join dealingmvvmvcurdealer";
                    // Current dealer is matched on the trade date and, in the next join, again for
                    // the sales-contract client.
                    MYSQLR += " on (" + ldclasslibrary.TableJoinString(loLdcommon.gcHoid, "dealingmvvmvcurdealer.hoid") + "dealingmvvmvcurdealer.hoid and dealingmvvmvcurdealer.clientcode=bstk_tran.clientcode and dealingmvvmvcurdealer.curdealerstartdate<=trandate and dealingmvvmvcurdealer.curdealerenddate>=trandate";
                    MYSQLR += " and " + ldclasslibrary.TableJoinString(loLdcommon.gcBranchid, "dealingmvvmvcurdealer.branchcode") + "dealingmvvmvcurdealer.branchcode)";
                    MYSQLR += " left outer join dealingmvvmvsalescontractcurdealer";
                    MYSQLR += " on (" + ldclasslibrary.TableJoinString(loLdcommon.gcHoid, "dealingmvvmvsalescontractcurdealer.hoid") + "dealingmvvmvsalescontractcurdealer.hoid and dealingmvvmvsalescontractcurdealer.clientcode=dealingmvvmvsalescontract.clientcode and dealingmvvmvsalescontractcurdealer.curdealerstartdate<=trandate and dealingmvvmvsalescontractcurdealer.curdealerenddate>=trandate";
                    MYSQLR += " and " + ldclasslibrary.TableJoinString(loLdcommon.gcBranchid, "dealingmvvmvsalescontractcurdealer.branchcode") + "dealingmvvmvsalescontractcurdealer.branchcode)";

                    MYSQLR += " left outer join client_branchmaster";
                    MYSQLR += " on (" + ldclasslibrary.TableJoinString(loLdcommon.gcHoid, "client_branchmaster.hoid") + "client_branchmaster.hoid and client_clientmaster.clientbranch=client_branchmaster.branchcode and client_clientmaster.firmnumber=client_branchmaster.firmnumber";
                    MYSQLR += " and client_branchmaster.firmnumber=" + BOLDUserInfo.DatabaseDelimiter + loLdcommon.gcFirmnumber + BOLDUserInfo.DatabaseDelimiter + ")";
                    MYSQLR += " left outer join prodmasters";
                    // Transactions with bs 'D' map to product code '8', and all others to '10'.
                    MYSQLR += " on " + ldclasslibrary.TableJoinString(loLdcommon.gcHoid, "prodmasters.hoid") + "prodmasters.hoid and case when bstk_tran.bs='D' then '8' else '10' end=prodmasters.prodcode";

                    MYSQLR += " left outer join exchange";
                    // The exchange row is fixed to code 'BSECSE' for the current firm, whatever
                    // tcExchangecode holds. It feeds the whereclause column above.
                    MYSQLR += " on (exchange.firmnumber='" + loLdcommon.gcFirmnumber + "' and exchange.exchangecode='BSECSE')";

                    MYSQLR += " left outer join client_serviceproviders";
                    // Provider rows are limited to the CSP_DPHOLDING service for the current firm.
                    MYSQLR += " on (" + ldclasslibrary.TableJoinString(loLdcommon.gcHoid, "client_serviceproviders.hoid") + "client_serviceproviders.hoid and bstk_Tran.clientcode=client_serviceproviders.clientcode and client_serviceproviders.firmnumber='" + loLdcommon.gcFirmnumber + "' and client_serviceproviders.servicecode='" + ldclasslibrary.CSP_DPHOLDING + "')";

                    // Appends the dealer join list built earlier. It is empty for logins without
                    // head-office filtering.
                    MYSQLR += "" + lcDealerholdcodelist + "";

                    // Keeps only rows whose joined bstk_tran carries no running quantity.
                    MYSQLR += " where bstk_tran.runningqty is null";
                    MYSQLR += " and " + ldclasslibrary.TableJoinString(loLdcommon.gcHoid, "bstk_tran.hoid") + "bstk_tran.hoid='" + loLdcommon.gcHoid + "'";
                    // Repeats the head-office test from the top. Sub-head-office mode restricts
                    // branchid to the sub-branch list, and otherwise to gcBranchid itself.
                    if (loLdcommon.gcBranchid.Substring(0, 1) == ldclasslibrary.BRANCH_HO && loLdcommon.gcBranchid != ldclasslibrary.BRANCH_CENTRALLE)
                    {
                        if (loLdcommon.gnSubho == 1)
                            MYSQLR += " " + ldclasslibrary.TableJoinString(loLdcommon.gcBranchid, "bstk_tran.branchid") + "bstk_tran.branchid in (" + lcSubbranchholdcode + ") and bstk_tran.firmnumber=" + BOLDUserInfo.DatabaseDelimiter + loLdcommon.gcFirmnumber + BOLDUserInfo.DatabaseDelimiter;
                        else
                        {
                            MYSQLR += " " + ldclasslibrary.TableJoinString(loLdcommon.gcBranchid, "bstk_tran.branchid") + "bstk_tran.branchid=" + BOLDUserInfo.DatabaseDelimiter + loLdcommon.gcBranchid + BOLDUserInfo.DatabaseDelimiter + " and bstk_tran.firmnumber=" + BOLDUserInfo.DatabaseDelimiter + loLdcommon.gcFirmnumber + BOLDUserInfo.DatabaseDelimiter;
                        }
                    }
                    MYSQLR += " " + tcClientlike + "";

                    // With a firm filter, its "firmnumber" tokens become bstk_tran.firmnumber.
                    // Otherwise rows are limited to the login firm.
                    if (!tcFirmFilter.Trim().Equals(string.Empty))
                        MYSQLR += " and " + tcFirmFilter.Replace("firmnumber", "bstk_tran.firmnumber") + "";
                    else
                        MYSQLR += " and bstk_tran.firmnumber='" + loLdcommon.gcFirmnumber + "'";

                    // A row passes only if its entry-period start is at least lniDays after tdt.
                    // With history 5, a gap of 4 days is excluded.
                    MYSQLR += " and (bstk_tran.bdppm_entryperiodfrom-bstk_tran.tdt)>=" + Convert.ToInt64(lniDays);

                    MYSQLR += ") a ";

                    // Market-value side: the security balance subquery supplies rate and traded
                    // quantity per account and scrip, matched to the holding rows on boid, scrip
                    // and firm.
                    MYSQLR += " left join (select bstk_crref,bdppm_delrefno,scrip_cd,boid,bstk_tran.isin,PRODUCTCODE,LEDGERCODE,securities_internationalsecurityidentificationnumber";
                    MYSQLR += ",bs,tran_cd,BLOCK_TRAN_CD,drcr,DELIVERYSTATEMENTNUMBER,securities_stamparicertified,firmnumber,trandate,bstk_namc as clientname,trannumber,dmid,QTY";
                    MYSQLR += ",scripmaster_sebiscripcode,realisedvalue,bdppm_entryperiodfrom,bdppm_entryperiodto,boagno,clientcattype,c_designation";
                    MYSQLR += ",BROKERAGE,STTAMT,SERVICETAX,STAMPCHRG,TRANNO,nvl(securitybalance.printflag," + BOLDUserInfo.DatabaseDelimiter + "N" + BOLDUserInfo.DatabaseDelimiter + ")";

                    // Both product branches take market value, falling back to rate. Only the
                    // quantity source differs, as in the holding select.
                    if (tnProductcode == 1) //Equity
                    {
                        MYSQLR += ",nvl(securitybalance.marketvalue,rate) rate";
                        MYSQLR += ",nvl(securitybalance.tradedqty,0) tradedqty";
                    }
                    else
                    {
                        MYSQLR += ",nvl(securitybalance.marketvalue,rate) rate";
                        MYSQLR += ",nvl(securitybalance.unallocatedqty,0) as tradedqty";
                    }
                    MYSQLR += " from (select bdppm_boid,bstk_tran.bstk_crref,bstk_tran.bdppm_delrefno,bstk_tran.scrip_cd,bstk_tran.boid,bstk_tran.isin,PRODUCTCODE,LEDGERCODE,bstk_tran.SECURITIES_INTERNATIONALSECURITYIDENTIFICATIONNUMBER";
                    MYSQLR += ",bstk_tran.bs,tran_cd,BLOCK_TRAN_CD,bstk_tran.drcr,DELIVERYSTATEMENTNUMBER,bstk_tran.securities_stamparicertified,bstk_tran.firmnumber,bstk_tran.trandate,bstk_tran.bstk_namc,trannumber,dmid,QTY";
                    MYSQLR += ",scripmaster_sebiscripcode,realisedvalue,bdppm_entryperiodfrom,bdppm_entryperiodto,bstk_tran.boagno,clientcattype,c_designation";
                    MYSQLR += ",LEDGERBROKERAGE as BROKERAGE,STTAMT,SERVICETAX,STAMPCHRG,bstk_tran.TRANNO";
                    // Inside the subquery, the haircut percentage is exposed under the name rate.
                    // The nvl above uses it when marketvalue is null.
                    MYSQLR += ",bstk_hc as rate";
                    // Only transactions with positive ledger brokerage enter the balance subquery.
                    MYSQLR += " from bstk_tran where ledgerbrokerage > 0 ";

                     

                    if (!tcFirmFilter.Trim().Equals(string.Empty))
                        MYSQLR += " and " + tcFirmFilter.Replace("firmnumber", "bstk_tran.firmnumber") + "";
                    else
                        MYSQLR += " and bstk_tran.firmnumber='" + loLdcommon.gcFirmnumber + "'";
                    // The parentheses are assembled piecewise. With tnLoginfirm 0 and
                    // tnExcludeSuspendedscrip 1, the text reads "AND (bs='S' or
                    // employeeaccount='Y') and (securities.active='A')". With neither flag set, it
                    // reads "AND (bs='S')".
                    MYSQLR += " AND (bstk_tran.bs='S'";
                    if (tnLoginfirm == 0)
                        MYSQLR += " or employeeaccount='Y'";
                    if (tnExcludeSuspendedscrip == 1)
                        MYSQLR += ") and (securities.active='A'";
                    MYSQLR += ")";
                    
                    // The same lniDays gap is enforced inside the subquery and again on the join.
                    // Negative market values are excluded by the join condition.
                    MYSQLR += " and (bstk_tran.bdppm_entryperiodfrom-bstk_tran.tdt)>=" + Convert.ToInt64(lniDays) + ") securitybalance on securitybalance.boid=a.acctno and securitybalance.scrip_cd=a.scrip_cd and securitybalance.firmnumber='" + loLdcommon.gcFirmnumber +
                    "' and securitybalance.marketvalue>=0";

                    MYSQLR += " and (securitybalance.bdppm_entryperiodfrom-securitybalance.tdt)>=" + Convert.ToInt64(lniDays);

                    // Unless tnEntireclient is 1, both the join and the outer filter require
                    // printflag to equal STRINGY.
                    if (tnEntireclient != 1)
                        MYSQLR += " and printflag=" + BOLDUserInfo.DatabaseDelimiter + ldclasslibrary.STRINGY + BOLDUserInfo.DatabaseDelimiter;

                    // Only rows with a negative transaction amount are returned.
                    MYSQLR += " where a.transactionamt<0 ";

                    if (tnEntireclient != 1)
                        MYSQLR += " and a.printflag=" + BOLDUserInfo.DatabaseDelimiter + ldclasslibrary.STRINGY + BOLDUserInfo.DatabaseDelimiter + "";

                    // The exchange code is quote-doubled again here because it is placed into the
                    // SQL directly, not through lcExchangeliteral.
                    if (!string.IsNullOrEmpty(tcExchangecode))
                        MYSQLR += " and a.exchange=" + BOLDUserInfo.DatabaseDelimiter + tcExchangecode.Replace("'", BOLDConstTypes.IS_DOUBLE_SINGLEQUOT) + BOLDUserInfo.DatabaseDelimiter + "";

                    // File output sorts by printflag first, and screen output by drcr. In both
                    // cases 'S' rows come first and null balance dates sort last.
                    if (tlGeneratefile == true)
                    {
                        MYSQLR += " order by printflag,decode(a.bs,'S',0,1), decode(balancedate,null,1,0),balancedate,scrip_cd";
                    }
                    else
                    {
                        MYSQLR += " order by drcr,decode(a.bs,'S',0,1), decode(balancedate,null,1,0),balancedate,scrip_cd";
                    }
                    #endregion

                    MYSQLR += ") ";
                    // Final ordering folds typeclient 3 into 0. Values 1, 3 and 2 therefore come
                    // out as 3, 1, 2.
                    MYSQLR += " ORDER BY CASE WHEN typeclient = 3 then 0 else typeclient end,drcr,decode(a.bs,'S',0,1), decode(balancedate,null,1,0),balancedate,scrip_cd";
                    // The adapter is stored back on loLdcommon, replacing the one used for the
                    // earlier lookups.
                    loLdcommon.moDataadapter = new OracleDataAdapter(MYSQLR, loLdcommon.gcConn);
                    int rows3 = loLdcommon.moDataadapter.Fill(lotemp3);
                    if (tlGeneratefile == true)
                    {
                        // StreamWriter replaces any existing file of the same name. The timestamp
                        // in the name keeps repeated runs apart.
                        FILE_ID = new StreamWriter(lcfilename);
                        for (int i = 0; i <= lotemp3.Rows.Count - 1; i++)
                        {
                            // Each row becomes the trimmed xmlstring, then '^', then the amount
                            // formatted with n2 (grouping and two decimals in the current
                            // culture), then '$'. For example, 1234.5 prints as 1,234.50 under a
                            // culture that groups with commas.
                            FILE_ID.WriteLine(System.Convert.ToString(lotemp3.Rows[i]["xmlstring"]).Trim() + "^" + string.Format("{0:n2}",
                                (System.Convert.ToDouble(lotemp3.Rows[i]["transactionamt"]))).Trim() + "$");
                        }
                        // If writing throws before this point, the writer is closed in the catch
                        // block instead.
                        if (FILE_ID != null)
                            FILE_ID.Close();
                    }
                    tcFinancialfile = lcfilename;
                    // On success the message is SUCCESS followed by the row count, so the same
                    // two-character prefix check used after getsetupparameters identifies success
                    // here.
                    loLdcommon.gcErrormessage = ldclasslibrary.SUCCESS + lotemp3.Rows.Count;
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                            loLdcommon.gcConn.Close();

                        return lotemp3;
                
            }
            catch (Exception e)
            {
                int lnElementContent = 0;

                // Takes the first "line N" text in the stack trace. A match at position 0 is
                // ignored, leaving the number at 0.
                Match loLinematch = Regex.Match(e.StackTrace ?? string.Empty, @"line (\d+)");
                if (loLinematch.Success && loLinematch.Index > 0)
                {
                    int.TryParse(loLinematch.Groups[1].Value, out lnElementContent);
                }

                // The user message combines fixed text, the exception message, this method's name
                // and the parsed source line.
                loLdcommon.gcErrormessage = @"Unable to create Financial Position file. Kindly Contact your Service Provider." 
                    + "\r\n " + " " + e.Message + Environment.NewLine + " " 
                    + MethodBase.GetCurrentMethod().Name + " " + " Line No. " + lnElementContent;

                    // Logs the firm, the user and the last SQL text built, so a failing query can
                    // be inspected from the error log.
                    loLdcommon.WriteToErrorLog("boltfree",e.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber,
                        loLdcommon.gcUserid, MYSQLR);
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();

                    // Closes any file left open when the failure happened mid-write, so the
                    // partial file is not kept locked.
                    if (FILE_ID != null)
                        FILE_ID.Close();

                    // Failure contract: null table and null file path, with the reason in
                    // gcErrormessage.
                    tcFinancialfile = null;
                    return null;
            }
        }
        #endregion
    }
}
