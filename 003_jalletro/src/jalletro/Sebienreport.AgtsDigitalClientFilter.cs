/*
 * Lists the head branches that have qualifying agtsdigital_transport rows, and, unless
 * tnIgnoreExtra is nonzero, agtsdigital_transport_hist rows as well. It joins each branch to the
 * login firm's firm_mstr details and turns it into a digital_document_log-shaped row carrying a
 * folder path and whether that folder exists. Control runs in a fixed order: connection and
 * bitness checks, then SQL fragments for branch, exchange, book type, settlement, firm and dates,
 * then one of two query shapes chosen by tnAngleselection, then the row copy. All shared state
 * lives on loLdcommon: connection, firm, user, branch arrays, data adapter and error message.
 */
using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;
namespace jalletro
{
    public partial class Sebienreport
    {
        /// <summary>
        /// Returns null on every failure and sets loLdcommon.gcErrormessage. Callers must read that
        /// message to tell a closed connection, wrong bitness, no rows and an exception apart. A
        /// query is built only when the absolute value of tnAngleselection is 1, 2 or 3.
        /// </summary>
        public DataTable Agtsdigitalclifilter(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode,
            int tnStartsettlement, int tnEndSettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber,
            int tnAngleselection, int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring,
            int tnIgnoreexchange, string tchavingfilter, string tcTransactiontype, Boolean tlIgnorebroughtforward,
            string tcClientfilter, int tnIgnoreExtra, int tnMarkethistory, DateTime tdMarketdate, string tcFirmfilter,
            Ldcommon.ldclasslibrary loLdcommon, string tcProductfilter, string tcScripfilter, Ldcommon.ldclasslibrary loAldeRia,
            int tnNonemailclientonly, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname,
            string tcMainfilter, string tcDigitalprovider, string tcFilepath)

        {
            // Declared outside the try so the catch can pass the last SQL text to the error log.
            string lcSqlQuery7 = string.Empty;
            try
            {
                // The connection must already be open when this is called; the method never opens
                // it. Every later exit closes it, so a caller running this twice must reopen the
                // connection between calls.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    // gcErrormessage is the only report of why null came back. This path leaves
                    // the connection untouched, because it is not open.
                    loLdcommon.gcErrormessage = "Connection fail";

                    return null;
                }

                // On a 64-bit OS, a 32-bit process is refused. On a 32-bit OS the check is skipped
                // entirely.
                if (Environment.Is64BitOperatingSystem)
                {
                    if (Environment.Is64BitProcess == false)
                    {
                        loLdcommon.gcErrormessage = "Not a 64 Bit Application";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }
                }

                DataTable loTransds = new DataTable();

                // lcBranch restricts the live agtsdigital_transport query and lcBranchho restricts
                // the history query. Both stay empty, which means no branch restriction, unless
                // gcBranchid starts with "1" and is not exactly "10".
                string lcBranch = "", lcBranchho = "", lcFiltration = "";
                // An empty gcBranchid makes Substring throw, which lands in the catch and returns
                // null.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "1")
                {
                    if (loLdcommon.gcBranchid != "10")
                    {
                        // When gnSubho is 1, the allowed branches come from gaSubbranchho.
                        // Otherwise only gcBranchcode is allowed, in the else branch further down.
                        if (loLdcommon.gnSubho == 1)
                        {
                            int I = 0;
                            // A list of up to 75 entries, or any individual login, is written out
                            // as OR-ed equality tests. Longer lists instead use a subquery on
                            // security_group_new_table keyed by the login firm and user.
                            if (loLdcommon.gaSubbranchho.Length <= 75 || loLdcommon.gnIndividuallogin == 1)
                            {

                                lcBranch = " and (";
                                lcBranchho = " and (";
                                // Example with gaSubbranchho {"B1","B2",""} and tnAngleselection
                                // 1: at I=0 it appends Branch_code = 'B1' and, because "B2" is not
                                // blank, adds " or". At I=1 it appends B2 and, because the next
                                // entry is blank, closes with ")" and stops. The result is " and (
                                // Branch_code = 'B1'  or Branch_code = 'B2' )".
                                for (I = 0; I <= loLdcommon.gaSubbranchho.Length - 1; I++)
                                {
                                    // Selection 1 filters the live table on Branch_code, and
                                    // selections 2 and 3 filter it on Mbranchcode. The history
                                    // clause always uses Branchcode.
                                    switch (tnAngleselection)
                                    {
                                        case 1:
                                            lcBranch = lcBranch + " Branch_code = '" + loLdcommon.gaSubbranchho[I] + "' ";
                                            break;
                                        case 2:
                                        case 3:
                                            lcBranch = lcBranch + " Mbranchcode = '" + loLdcommon.gaSubbranchho[I] + "' ";
                                            break;
                                    }

                                    lcBranchho = lcBranchho + " Branchcode = '" + loLdcommon.gaSubbranchho[I] + "' ";
                                    // Looks one entry ahead. A non-blank next entry adds " or"; a
                                    // blank one closes the group and ends the loop early, so a
                                    // blank entry marks the end of the list.
                                    if (I + 1 <= loLdcommon.gaSubbranchho.Length - 1)
                                    {
                                        if (loLdcommon.gaSubbranchho[I + 1].Trim() != string.Empty)
                                        {
                                            lcBranch = lcBranch + " or";
                                            lcBranchho = lcBranchho + " or";
                                        }
                                        else
                                        {
                                            lcBranch = lcBranch + ")";
                                            lcBranchho = lcBranchho + ")";
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        // Reached on the last array entry, closing the parentheses
                                        // when the list has no blank terminator.
                                        lcBranch = lcBranch + ")";
                                        lcBranchho = lcBranchho + ")";
                                    }
                                }
                            }
                            else
                            {
                                // Same column choice per selection as the list form, but
                                // membership comes from the user's security groups for the current
                                // firm.
                                switch (tnAngleselection)
                                {
                                    case 1:
                                        lcBranch = " and branch_head_ho in (select securitygroupname from security_group_new_table where";
                                        lcBranch = lcBranch + " firm_number = '" + loLdcommon.gcFirmnumber + "' and userid = '" + loLdcommon.gcUserid + "' ";
                                        lcBranch += ")";
                                        break;
                                    case 2:
                                    case 3:
                                        lcBranch = " and Mbranchcode in (select securitygroupname from security_group_new_table where";
                                        lcBranch = lcBranch + " firm_number = '" + loLdcommon.gcFirmnumber + "' and userid = '" + loLdcommon.gcUserid + "' ";
                                        lcBranch += ")";
                                        break;
                                }
                                // History rows are matched on Branchcode against the same
                                // security-group subquery.
                                lcBranchho = " and Branchcode in (select securitygroupname from security_group_new_table where";
                                lcBranchho = lcBranchho + " firm_number = '" + loLdcommon.gcFirmnumber + "' and userid = '" + loLdcommon.gcUserid + "' ";
                                lcBranchho += ")";
                            }

                            if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 ||
                                loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1 || loLdcommon.gnCrossdealerfilter == 1)
                            {
                                I = 0;
                                lcFiltration = lcFiltration + " and (";
                                for (I = 0; I <= loLdcommon.gaSubbranchcode.Length - 1; I++)
                                {
                                    if (loLdcommon.gnFamilyfilter == 1)
                                    {
                                        lcFiltration = lcFiltration + " family_code = '" + loLdcommon.gaSubbranchcode[I] + "' ";
                                    }
                                    else if (loLdcommon.gnSubFamilyfilter == 1)
                                    {
                                        lcFiltration = lcFiltration + " subbroker_code ='" + loLdcommon.gaSubbranchcode[I] + "' ";
                                    }
                                    else if (loLdcommon.gnDealerfilter == 1)
                                    {
                                        lcFiltration = lcFiltration + " dealer_code ='" + loLdcommon.gaSubbranchcode[I] + "' ";
                                    }
                                    else if (loLdcommon.gnCurDealerfilter == 1)
                                    {
                                        lcFiltration = lcFiltration + " cur_dealer_code ='" + loLdcommon.gaSubbranchcode[I] + "' ";
                                    }
                                    else if (loLdcommon.gnCrossdealerfilter == 1)
                                    {
                                        lcFiltration = lcFiltration + " dealer_code ='" + loLdcommon.gaSubbranchcode[I] + "' or Crossdealer_code='" + loLdcommon.gaSubbranchcode[I] + "' ";
                                    }
                                    else if (loLdcommon.gnTeamleaderfilter == 1)
                                    {
                                        lcFiltration = lcFiltration + " team_leader_code ='" + loLdcommon.gaSubbranchcode[I] + "' ";
                                    }
                                    else if (loLdcommon.gnIntroducerfilter == 1)
                                    {
                                        lcFiltration = lcFiltration + " introducer_code ='" + loLdcommon.gaSubbranchcode[I] + "' ";
                                    }
                                    else
                                    {
                                        lcFiltration = lcFiltration + " relationship_code ='" + loLdcommon.gaSubbranchcode[I] + "' ";
                                    }

                                    if (I + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
                                    {
                                        if (loLdcommon.gaSubbranchcode[I + 1].Trim() != string.Empty)
                                        {
                                            lcFiltration = lcFiltration + " or";
                                        }
                                        else
                                        {
                                            lcFiltration = lcFiltration + ")";
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Without sub-branch access only gcBranchcode is allowed, on the same
                            // column per selection as above.
                            switch (tnAngleselection)
                            {
                                case 1:
                                    lcBranch = " and Branch_code ='" + loLdcommon.gcBranchcode + "' ";
                                    break;
                                case 2:
                                case 3:
                                    lcBranch = " and Mbranchcode = '" + loLdcommon.gcBranchcode + "' ";
                                    break;
                            }
                            lcBranchho = " and Branchcode = '" + loLdcommon.gcBranchcode + "' ";
                        }
                    }
                }

                // lcProductFilter and lcProductFilterho receive product-type exclusions only for
                // selection 1. lcExtraquery holds the optional history UNION ALL part.
                string lcProductFilter = string.Empty, lcExtraquery = string.Empty, lcProductFilterho = string.Empty;
                string lcExchangeinFilterho = null, lcScripinFilterho = null;
                // Picks the column that every generic fragment below is built on. Selection 1 uses
                // EXCHANGE_CODE, and selections 2 and 3 use MEXCHANGECODE. The "1" variants, which
                // go into the history part, use SCRIP_CODE. Any other value leaves both names
                // null.
                switch (Math.Abs(tnAngleselection))
                {
                    case 1:
                        lcExchangeinFilterho = "EXCHANGE_CODE";
                        lcScripinFilterho = "SCRIP_CODE";
                        break;
                    case 2:
                    case 3:
                        lcExchangeinFilterho = "MEXCHANGECODE";
                        lcScripinFilterho = "SCRIP_CODE";
                        break;
                }

                // Compared as a literal value against particulars in the selection 1 query, so
                // rows whose particulars text equals EXCHANGE_CODE are excluded.
                string lcExchangeinFilterhoho = "EXCHANGE_CODE";
                // When tnEntireexchange is 0, tcExchangecode is split on "$$" into OR-ed IN tests.
                // For example, "('N','B')$$('M')" becomes " and (EXCHANGE_CODE IN  ('N','B') or
                // EXCHANGE_CODE IN  ('M'))" under selection 1, so each segment must already be a
                // parenthesised list. A nonzero tnEntireexchange adds nothing.
                string lcExchangeFilter = tnEntireexchange == 0 ? " and (" + lcExchangeinFilterho + " IN  " + tcExchangecode.Replace("$$", " or " + lcExchangeinFilterho + " IN  ") + ")" : "";
                string lcExchangeFilter1 = tnEntireexchange == 0 ? " and (" + lcScripinFilterho + " IN  " + tcExchangecode.Replace("$$", " or " + lcScripinFilterho + " IN  ") + ")" : "";
                // The book-type clause needs both tnEntireexchange and tnEntirebooktype to be 0.
                // It splits tcBooktypecode on "$$" the same way as the exchange clause.
                string lcBooktypeFilter = tnEntireexchange == 0 && tnEntirebooktype == 0 ? " and (" + lcExchangeinFilterho + " IN " + tcBooktypecode.Replace("$$", " or " + lcExchangeinFilterho + " IN ") + ")" : "";
                string lcBooktypeFilter1 = tnEntireexchange == 0 && tnEntirebooktype == 0 ? " and (" + lcScripinFilterho + " IN " + tcBooktypecode.Replace("$$", " or " + lcScripinFilterho + " IN ") + ")" : "";
                string lcSettlementfilter = "", lcSettlementfilter1 = "";
                // A settlement range is applied only when tnEntireexchange is 0 and neither end is
                // 0. For example, 5 and 5 give " and <column> = 5 ", while 3 and 7 give ">= 3 and
                // <= 7". The numbers are written unquoted.
                if (tnEntireexchange == 0 && tnStartsettlement != 0 && tnEndSettlement != 0)
                {
                    if (tnStartsettlement == tnEndSettlement)
                    {
                        lcSettlementfilter = " and " + lcExchangeinFilterho + " = " + tnStartsettlement + " ";
                        lcSettlementfilter1 = " and " + lcScripinFilterho + " = " + tnStartsettlement + " ";
                    }
                    else
                    {

                        lcSettlementfilter = " and " + lcExchangeinFilterho + " >= " + tnStartsettlement + " and " + lcExchangeinFilterho + " <= " + tnEndSettlement + " ";
                        lcSettlementfilter1 = " and " + lcScripinFilterho + " >= " + tnStartsettlement + " and " + lcScripinFilterho + " <= " + tnEndSettlement + " ";
                    }
                }

                // With a nonzero tnIgnorefirmnumber, tcFirmfilter is split on "$$" into OR-ed
                // equality tests. Only an opening quote is added before each segment, so each
                // segment must carry its own closing quote: "F1'$$F2'" gives " and (<column> =
                // 'F1' or <column> = 'F2')". With 0, the login firm gcFirmnumber is used instead.
                string lcFilterFilter = tnIgnorefirmnumber != 0 ? " and (" + lcExchangeinFilterho + " = '" + tcFirmfilter.Replace("$$", " or " + lcExchangeinFilterho + " = '") + ")" : " and " + lcExchangeinFilterho + " = '" + loLdcommon.gcFirmnumber + "' ";
                string lcFilterFilter1 = tnIgnorefirmnumber != 0 ? " and (" + lcScripinFilterho + " = '" + tcFirmfilter.Replace("$$", " or " + lcScripinFilterho + " = '") + ")" : " and " + lcScripinFilterho + " = '" + loLdcommon.gcFirmnumber + "' ";

                string lcBroughtforwardfilter = "", lcBroughtforwardfilter1 = "";
                // DateTime equality includes the time of day, so the single-date form is used only
                // when both values match to the tick. Dates are written as yyyy/MM/dd strings, and
                // the "/" there is the current culture's date separator.
                if (tdStartdate == tdEnddate)
                {
                    lcBroughtforwardfilter = " and " + lcExchangeinFilterho + "='" + tdStartdate.ToString("yyyy/MM/dd") + "'";
                    lcBroughtforwardfilter1 = " and " + lcScripinFilterho + "='" + tdStartdate.ToString("yyyy/MM/dd") + "'";
                }
                else
                {
                    lcBroughtforwardfilter = " and " + lcExchangeinFilterho + " >= '" + tdStartdate.ToString("yyyy/MM/dd") + "' and " + lcExchangeinFilterho + " <= '" + tdEnddate.ToString("yyyy/MM/dd") + "'";
                    lcBroughtforwardfilter1 = " and " + lcScripinFilterho + " >= '" + tdStartdate.ToString("yyyy/MM/dd") + "' and " + lcScripinFilterho + " <= '" + tdEnddate.ToString("yyyy/MM/dd") + "'";
                }

                string lcStartclientcode = "", lcEndclientcode = "", lcClientfilterinfilter = "", lcClientfilterinfilter1 = "", lcProductfilter_1 = "", lcSymbolfilter_1 = "";
                // Inputstringsplitter in modes 1, 2 and 8 turns tcClientfilter into three pieces
                // that are appended to the SQL exactly as returned. The mode 8 piece goes into the
                // history part, the mode 1 piece into the selection 1 live part, and the mode 2
                // piece into the selection 2/3 live part.
                if (!string.IsNullOrEmpty(tcClientfilter))
                {
                    lcStartclientcode = loLdcommon.Inputstringsplitter(tcClientfilter, 1);
                    lcEndclientcode = loLdcommon.Inputstringsplitter(tcClientfilter, 2);
                    lcClientfilterinfilter = loLdcommon.Inputstringsplitter(tcClientfilter, 8);
                }

                // Single quotes are doubled, so a value like A'B stays inside its SQL literal.
                // Null or empty values pass through unchanged, and the range clauses below are
                // added only when both ends of a range are non-empty.
                string lcStartclientnamesql = string.IsNullOrEmpty(tcStartclientname) ? tcStartclientname : tcStartclientname.Replace("'", "''");
                string lcEndclientnamesql = string.IsNullOrEmpty(tcEndclientname) ? tcEndclientname : tcEndclientname.Replace("'", "''");
                string lcStartclientcodesql = string.IsNullOrEmpty(tcStartclientcode) ? tcStartclientcode : tcStartclientcode.Replace("'", "''");
                string lcEndclientcodesql = string.IsNullOrEmpty(tcEndclientcode) ? tcEndclientcode : tcEndclientcode.Replace("'", "''");

                // These column names are used as literal values. Selection 1 excludes rows whose
                // PRODUCT_TYPE (MPRODUCTTYPE in the history part) equals any of these six strings.
                string lcProductinFilter2 = "PRODUCT_CODE",
                lcSymbol_1Filter = "SCRIP_CODE", lcProductname_1Filter = "MPRODUCT_NAME",
                lcSymbolname_1Filter = "MSCRIP_NAME", lcCdslattribute4 = "CDSLSCRIP_ATTRIBUTE4", lcCdslattribute5 = "CDSLSCRIP_ATTRIBUTE5";

                loTransds = new DataTable();
                // Switches on the absolute value, so -1 builds the selection 1 query. Any value
                // other than 1, 2 or 3 leaves lcSqlQuery7 empty.
                switch (Math.Abs(tnAngleselection))
                {
                    case 1:
                        lcProductFilter = " and PRODUCT_TYPE <> '" + lcProductinFilter2 + "' and PRODUCT_TYPE <> '" + lcSymbol_1Filter + "' and PRODUCT_TYPE <> '" + lcProductname_1Filter + "' ";
                        lcProductFilter = lcProductFilter + " and PRODUCT_TYPE <> '" + lcSymbolname_1Filter + "' and PRODUCT_TYPE <> '" + lcCdslattribute4 + "' and PRODUCT_TYPE <> '" + lcCdslattribute5 + "' ";
                        lcProductFilterho = " and MPRODUCTTYPE <> '" + lcProductinFilter2 + "' and MPRODUCTTYPE <> '" + lcSymbol_1Filter + "' and MPRODUCTTYPE <> '" + lcProductname_1Filter + "' ";
                        lcProductFilterho = lcProductFilterho + " and MPRODUCTTYPE <> '" + lcSymbolname_1Filter + "' and MPRODUCTTYPE <> '" + lcCdslattribute4 + "' and MPRODUCTTYPE <> '" + lcCdslattribute5 + "' ";
                        lcExtraquery = "";
                        // When tnIgnoreExtra is 0, agtsdigital_transport_hist rows are appended
                        // through UNION ALL with the same five columns, so the two parts line up.
                        // The history part uses the "1" filter variants, lcBranchho and
                        // lcProductFilterho.
                        if (tnIgnoreExtra == 0)
                        {
                            lcExtraquery = " union all";
                            lcExtraquery += " select head_branch, branchname";
                            lcExtraquery += ", cifnumber, client_name";
                            lcExtraquery += ", firm_number";
                            lcExtraquery += " from agtsdigital_transport_hist b";
                            // NOT LIKE 'CCL-%' drops rows whose custodian_code starts with CCL-. A
                            // null custodian_code also fails this test here, whereas selection 2/3
                            // wraps the column in nvl and keeps such rows.
                            lcExtraquery = lcExtraquery + " where custodian_code not like 'CCL-%' " + lcExchangeFilter1;
                            lcExtraquery = lcExtraquery + lcBooktypeFilter1 + lcSettlementfilter1 + lcFilterFilter1 + lcBranchho + lcProductFilterho;
                            lcExtraquery = lcExtraquery + tcMainstring + tcSubstring + lcBroughtforwardfilter1 + lcClientfilterinfilter + lcSymbolfilter_1 + " ";
                            // These particulars codes are excluded in both the live and history
                            // parts. The list is written out literally in four places in this
                            // method, and all four must match.
                            lcExtraquery += " and particulars not in ('BFA','BFS','PBF','PBS','MGD','CGD','MGI','CGI','DDN') ";
                            // nvl turns a null qty into 0, so rows without a quantity are dropped
                            // as well.
                            lcExtraquery += " and nvl(qty, 0) <> 0 ";
                            // Loginoperatorfilter supplies the login-based restriction on
                            // cifnumber and branch_code. Its text is appended after a single
                            // space.
                            lcExtraquery = lcExtraquery + " " + loLdcommon.Loginoperatorfilter("cifnumber", "branch_code", 1, true);
                            // The name range is applied only when both ends are given; a single
                            // end adds nothing.
                            if (!string.IsNullOrEmpty(tcStartclientname))
                            {
                                if (!string.IsNullOrEmpty(tcEndclientname))
                                {
                                    lcExtraquery = lcExtraquery + " and client_name >= '" + lcStartclientnamesql + "' ";
                                    lcExtraquery = lcExtraquery + " and client_name <= '" + lcEndclientnamesql + "' ";
                                }
                            }
                            if (!string.IsNullOrEmpty(tcStartclientcode))
                            {
                                if (!string.IsNullOrEmpty(tcEndclientcode))
                                {
                                    lcExtraquery = lcExtraquery + " and b.cifnumber >= '" + lcStartclientcodesql + "' ";
                                    lcExtraquery = lcExtraquery + " and b.cifnumber <= '" + lcEndclientcodesql + "' ";
                                }
                            }
                            // tcMainfilter is appended last to the history part and again to the
                            // live part. Because it follows a complete condition, it must either
                            // be empty or begin with "and".
                            lcExtraquery = lcExtraquery + " " + tcMainfilter;
                        }
                        // The outer query selects distinct branch and firm details. Because
                        // cifnumber and client_name are not selected, many client rows per branch
                        // collapse into one row per distinct head_branch and firm-detail
                        // combination.
                        lcSqlQuery7 += "select distinct x.head_branch, x.branchname, f.DAP_Links, f.mca, f.DP_REGRATI_NO, f.isprocessed, f.mseatsemail, f.nselocation from (";
                        lcSqlQuery7 += " select head_branch, branchname";
                        lcSqlQuery7 += ", cifnumber, client_name";
                        lcSqlQuery7 += ", firm_number";
                        lcSqlQuery7 = lcSqlQuery7 + " from agtsdigital_transport a where nvl(particulars, ' ') <> '" + lcExchangeinFilterhoho + "' ";
                        lcSqlQuery7 += " and custodian_code not like 'CCL-%' ";
                        lcSqlQuery7 = lcSqlQuery7 + lcProductFilter + lcExchangeFilter;
                        lcSqlQuery7 = lcSqlQuery7 + lcBooktypeFilter + lcSettlementfilter + lcFilterFilter + lcBranch;
                        // The mode 1 piece of tcClientfilter, held in lcStartclientcode, is
                        // appended here as raw SQL text.
                        lcSqlQuery7 = lcSqlQuery7 + tcMainstring + tcSubstring + lcBroughtforwardfilter + lcStartclientcode + lcClientfilterinfilter1 + " ";
                        lcSqlQuery7 += " and particulars not in ('BFA','BFS','PBF','PBS','MGD','CGD','MGI','CGI','DDN') ";
                        lcSqlQuery7 += " and nvl(qty, 0) <> 0 ";
                        if (!string.IsNullOrEmpty(tcStartclientname))
                        {
                            if (!string.IsNullOrEmpty(tcEndclientname))
                            {
                                lcSqlQuery7 = lcSqlQuery7 + " and client_name >= '" + lcStartclientnamesql + "' ";
                                lcSqlQuery7 = lcSqlQuery7 + " and client_name <= '" + lcEndclientnamesql + "' ";
                            }
                        }
                        if (!string.IsNullOrEmpty(tcStartclientcode))
                        {
                            if (!string.IsNullOrEmpty(tcEndclientcode))
                            {
                                lcSqlQuery7 = lcSqlQuery7 + " and a.cifnumber >= '" + lcStartclientcodesql + "' ";
                                lcSqlQuery7 = lcSqlQuery7 + " and a.cifnumber <= '" + lcEndclientcodesql + "' ";
                            }
                        }
                        lcSqlQuery7 = lcSqlQuery7 + " " + tcMainfilter;
                        lcSqlQuery7 = lcSqlQuery7 + " " + loLdcommon.Loginoperatorfilter("cifnumber", "branch_code", 1, true);
                        // A null head_branch could never satisfy the join on head_branch below, so
                        // such live rows are removed early.
                        lcSqlQuery7 += " and head_branch is not null ";
                        lcSqlQuery7 += lcExtraquery;
                        // Inner join to firm_mstr: branches with no firm_mstr row for the login
                        // firm whose active is 0 or null drop out of the result.
                        lcSqlQuery7 += ") x inner join (";
                        lcSqlQuery7 += " select";
                        // DAP_Links is built in SQL by concatenating http_link, nse_member_code
                        // and a trailing "/". Oracle treats a null operand of || as empty, so a
                        // null part does not null the whole link.
                        lcSqlQuery7 += " head_branch, http_link||nse_member_code||'/' DAP_Links,";
                        lcSqlQuery7 += " firm_number,";
                        lcSqlQuery7 += " nse_member_code,";
                        lcSqlQuery7 += " user_defined2 mca,";
                        lcSqlQuery7 += " dp_rtanumber DP_REGRATI_NO,";
                        // isprocessed is the constant 0 for every row and is later copied into
                        // Isprocessed.
                        lcSqlQuery7 += " 0 isprocessed,";
                        lcSqlQuery7 += " mseatsemail,";
                        lcSqlQuery7 += " nselocation";
                        lcSqlQuery7 += " from firm_mstr";
                        lcSqlQuery7 += " where NVL(active, 0) = 0";
                        lcSqlQuery7 = lcSqlQuery7 + " and firm_number = '" + loLdcommon.gcFirmnumber + "' ";
                        lcSqlQuery7 += ") f on f.head_branch = x.head_branch";
                        // Keeps only rows for the login firm whose clients exist in client_mstr
                        // for that firm and whose cl_status is not 'C'.
                        lcSqlQuery7 += " where x.firm_number in (select firm_number from firm_mstr";
                        lcSqlQuery7 = lcSqlQuery7 + " where firm_number = '" + loLdcommon.gcFirmnumber + "' ";
                        lcSqlQuery7 += ")";
                        lcSqlQuery7 += " and x.cifnumber in (select client_code from client_mstr";
                        lcSqlQuery7 += " where client_code is not null";
                        lcSqlQuery7 = lcSqlQuery7 + " and firm_number = '" + loLdcommon.gcFirmnumber + "' ";
                        lcSqlQuery7 += ")";
                        lcSqlQuery7 += " and x.cifnumber in (select client_code from client_mstr";
                        lcSqlQuery7 = lcSqlQuery7 + " where firm_number = '" + loLdcommon.gcFirmnumber + "' ";
                        lcSqlQuery7 += " and nvl(cl_status, ' ') <> 'C'";
                        // dont_send_billemail, with null read as 0, must equal
                        // tnNonemailclientonly. Passing 0 keeps clients with 0 or null; passing 1
                        // keeps only those with 1.
                        lcSqlQuery7 = lcSqlQuery7 + " and nvl(dont_send_billemail, 0) = " + tnNonemailclientonly + " ";
                        lcSqlQuery7 += ")";
                        // Sorted by head_branch, and this order carries through to the returned
                        // table.
                        lcSqlQuery7 += " order by";
                        lcSqlQuery7 += " x.head_branch";
                        break;
                    case 2:
                    case 3:
                        // Selection 2/3 requires a nonzero, non-null a.qty, a non-null mbranchcode
                        // and a non-blank mproductcode. It applies no product-type exclusion to
                        // the live part.
                        string lcColumnname = "a.qty";
                        string lcColumnfilter = " and nvl(" + lcColumnname + ", 0) <> 0 and " + lcColumnname + " is not null ";
                        string lcExtrafilter = " a.mbranchcode is not null";
                        lcExtraquery = "";
                        if (tnIgnoreExtra == 0)
                        {
                            lcExtraquery = " union all";
                            lcExtraquery += " select";
                            lcExtraquery += " head_branch, branchname, cifnumber, client_name";
                            lcExtraquery += ", firm_number";
                            lcExtraquery += " from agtsdigital_transport_hist b";
                            // Unlike selection 1, a null custodian_code passes here, because nvl
                            // turns it into a blank before NOT LIKE is tested.
                            lcExtraquery = lcExtraquery + " where nvl(custodian_code, ' ') not like 'CCL-%' " + lcExchangeFilter1;
                            lcExtraquery = lcExtraquery + lcBooktypeFilter1 + lcSettlementfilter1 + lcFilterFilter1 + lcBranchho + lcProductFilterho;
                            lcExtraquery = lcExtraquery + tcMainstring + tcSubstring + lcBroughtforwardfilter1 + lcClientfilterinfilter + lcSymbolfilter_1 + " ";
                            lcExtraquery += " and particulars not in ('BFA','BFS','PBF','PBS','MGD','CGD','MGI','CGI','DDN') ";
                            lcExtraquery += " and nvl(qty, 0) <> 0 ";
                            lcExtraquery = lcExtraquery + " " + loLdcommon.Loginoperatorfilter("cifnumber", "branch_code", 1, true);
                            if (!string.IsNullOrEmpty(tcStartclientname))
                            {
                                if (!string.IsNullOrEmpty(tcEndclientname))
                                {
                                    lcExtraquery = lcExtraquery + " and client_name >= '" + lcStartclientnamesql + "' ";
                                    lcExtraquery = lcExtraquery + " and client_name <= '" + lcEndclientnamesql + "' ";
                                }
                            }
                            if (!string.IsNullOrEmpty(tcStartclientcode) && !string.IsNullOrEmpty(tcEndclientcode))
                            {
                                lcExtraquery = lcExtraquery + " and b.cifnumber >= '" + lcStartclientcodesql + "' ";
                                lcExtraquery = lcExtraquery + " and b.cifnumber <= '" + lcEndclientcodesql + "' ";
                            }
                            lcExtraquery = lcExtraquery + " " + tcMainfilter;
                        }
                        lcSqlQuery7 += "select distinct x.head_branch, x.branchname, f.DAP_Links, f.mca, f.DP_REGRATI_NO, f.isprocessed, f.mseatsemail, f.nselocation from (";
                        lcSqlQuery7 += " select head_branch, branchname";
                        lcSqlQuery7 += ", cifnumber, client_name";
                        lcSqlQuery7 += ", firm_number";
                        lcSqlQuery7 += " from agtsdigital_transport a";
                        lcSqlQuery7 += " where particulars not in ('BFA','BFS','PBF','PBS','MGD','CGD','MGI','CGI','DDN')";
                        lcSqlQuery7 += " and nvl(mproductcode, ' ') <> ' '";
                        lcSqlQuery7 += " and custodian_code not like 'CCL-%'";
                        // Here the login filter comes straight after the fixed conditions, and the
                        // generic fragments follow it.
                        lcSqlQuery7 = lcSqlQuery7 + " " + loLdcommon.Loginoperatorfilter("cifnumber", "branch_code", 1, true);
                        // lcExtrafilter starts with a space, which gives " and a.mbranchcode is
                        // not null".
                        lcSqlQuery7 = lcSqlQuery7 + " and" + lcExtrafilter + lcColumnfilter;
                        lcSqlQuery7 = lcSqlQuery7 + lcExchangeFilter + lcBooktypeFilter + lcSettlementfilter + lcFilterFilter + lcBranch;
                        // The mode 2 piece of tcClientfilter, held in lcEndclientcode, is appended
                        // here as raw SQL text.
                        lcSqlQuery7 = lcSqlQuery7 + tcMainstring + tcSubstring + lcBroughtforwardfilter + lcEndclientcode + lcProductfilter_1 + " ";
                        if (!string.IsNullOrEmpty(tcStartclientname) && !string.IsNullOrEmpty(tcEndclientname))
                        {
                            lcSqlQuery7 = lcSqlQuery7 + " and client_name >= '" + lcStartclientnamesql + "' ";
                            lcSqlQuery7 = lcSqlQuery7 + " and client_name <= '" + lcEndclientnamesql + "' ";
                        }
                        if (!string.IsNullOrEmpty(tcStartclientcode))
                        {
                            if (!string.IsNullOrEmpty(tcEndclientcode))
                            {
                                lcSqlQuery7 = lcSqlQuery7 + " and cifnumber >= '" + lcStartclientcodesql + "' ";
                                lcSqlQuery7 = lcSqlQuery7 + " and cifnumber <= '" + lcEndclientcodesql + "' ";
                            }
                        }
                        lcSqlQuery7 = lcSqlQuery7 + " " + tcMainfilter;
                        lcSqlQuery7 += lcExtraquery;
                        lcSqlQuery7 += ") x inner join (";
                        lcSqlQuery7 += " select";
                        lcSqlQuery7 += " head_branch, http_link||nse_member_code||'/' DAP_Links,";
                        lcSqlQuery7 += " firm_number,";
                        lcSqlQuery7 += " nse_member_code,";
                        lcSqlQuery7 += " user_defined2 mca,";
                        lcSqlQuery7 += " dp_rtanumber DP_REGRATI_NO,";
                        lcSqlQuery7 += " 0 isprocessed,";
                        lcSqlQuery7 += " mseatsemail,";
                        lcSqlQuery7 += " nselocation";
                        lcSqlQuery7 += " from firm_mstr";
                        lcSqlQuery7 += " where NVL(active, 0) = 0";
                        lcSqlQuery7 = lcSqlQuery7 + " and firm_number = '" + loLdcommon.gcFirmnumber + "' ";
                        lcSqlQuery7 += ") f on f.head_branch = x.head_branch";
                        lcSqlQuery7 += " where x.firm_number in (select firm_number from firm_mstr";
                        lcSqlQuery7 = lcSqlQuery7 + " where firm_number = '" + loLdcommon.gcFirmnumber + "' ";
                        lcSqlQuery7 += ")";
                        lcSqlQuery7 += " and x.cifnumber in (select client_code from client_mstr";
                        lcSqlQuery7 += " where client_code is not null";
                        lcSqlQuery7 = lcSqlQuery7 + " and firm_number = '" + loLdcommon.gcFirmnumber + "' ";
                        lcSqlQuery7 += ")";
                        lcSqlQuery7 += " and x.cifnumber in (select client_code from client_mstr";
                        lcSqlQuery7 = lcSqlQuery7 + " where firm_number = '" + loLdcommon.gcFirmnumber + "' ";
                        lcSqlQuery7 += " and nvl(cl_status, ' ') <> 'C'";
                        lcSqlQuery7 = lcSqlQuery7 + " and nvl(dont_send_billemail, 0) = " + tnNonemailclientonly + " ";
                        lcSqlQuery7 += ")";
                        lcSqlQuery7 += " order by";
                        lcSqlQuery7 += " x.head_branch";
                        break;
                }

                // The adapter is stored on the shared loLdcommon and is replaced by the next
                // query's adapter. Because the connection is already open, Fill leaves it open.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlQuery7, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(loTransds);
                // An empty branch list is reported as "No Data Found" and returns null rather than
                // an empty table.
                if (loTransds.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "No Data Found";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                DataTable loTransdsrateel = new DataTable();
                lcSqlQuery7 = "select Firm_Number,";
                lcSqlQuery7 += " Financial_Year,";
                lcSqlQuery7 += " head_branch,";
                lcSqlQuery7 += " BranchName,";
                lcSqlQuery7 += " Document_Type,";
                lcSqlQuery7 += " Statementperiod,";
                lcSqlQuery7 += " Accountheadcode,";
                lcSqlQuery7 += " Accountheadname,";
                lcSqlQuery7 += " annualturnover,";
                lcSqlQuery7 += " File_Path,";
                lcSqlQuery7 += " mbranchaddress,";
                lcSqlQuery7 += " mregaddress,";
                lcSqlQuery7 += " DAP_Links,";
                lcSqlQuery7 += " mca_no,";
                lcSqlQuery7 += " DP_REGRATI_NO,";
                lcSqlQuery7 += " AG_ID,";
                lcSqlQuery7 += " Isprocessed,";
                lcSqlQuery7 += " email,";
                lcSqlQuery7 += " nselocation,";
                lcSqlQuery7 += " Fileexists";
                lcSqlQuery7 += " from digital_document_log";
                // "1 = 2" matches no row, so Fill only creates digital_document_log's columns in
                // loTransdsrateel. Each name assigned below must exist among those columns, or the
                // catch is reached.
                lcSqlQuery7 += " where 1 = 2";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlQuery7, loLdcommon.gcConn);
                int lnResult = loLdcommon.moDataadapter.Fill(loTransdsrateel);
                // Builds one output row per branch row, in the order the query returned them.
                for (int loI = 0; loI <= loTransds.Rows.Count - 1; loI++)
                {
                    string lcFilesname = string.Empty;

                    // Only a raw value of 1 uses the plain folder; -1, 2 and 3 go under ELTALIO.
                    // For example, tcFilepath D:\out with head_branch " B01 " gives
                    // D:\out\Hard_Copy_CMR\B01\. head_branch is trimmed, and the path always ends
                    // with a backslash.
                    if (tnAngleselection == 1)
                    {
                        lcFilesname = tcFilepath + "\\Hard_Copy_CMR\\" + Convert.ToString(loTransds.Rows[loI]["head_branch"]).Trim() + "\\";
                    }
                    else
                    {
                        lcFilesname = tcFilepath + "\\Hard_Copy_CMR\\ELTALIO\\" + Convert.ToString(loTransds.Rows[loI]["head_branch"]).Trim() + "\\";
                    }

                    // NewRow takes its columns from the schema loaded above. The row becomes part
                    // of the table only at Rows.Add.
                    DataRow loDatarow = loTransdsrateel.NewRow();
                    // Firm number and financial year come from the session, not from the query
                    // row.
                    loDatarow["Firm_Number"] = loLdcommon.gcFirmnumber;
                    loDatarow["Financial_Year"] = loLdcommon.gcFinancialyear;
                    loDatarow["head_branch"] = loTransds.Rows[loI]["head_branch"];
                    loDatarow["BranchName"] = loTransds.Rows[loI]["BranchName"];
                    // Several fields are fixed: Document_Type is DIGITAL, Statementperiod is the
                    // end date, account and address fields are empty, and annualturnover and AG_ID
                    // are 0.
                    loDatarow["Document_Type"] = "DIGITAL";
                    loDatarow["Statementperiod"] = tdEnddate;
                    loDatarow["Accountheadcode"] = "";
                    loDatarow["Accountheadname"] = "";
                    loDatarow["annualturnover"] = 0;
                    loDatarow["File_Path"] = lcFilesname;
                    loDatarow["mbranchaddress"] = "";
                    loDatarow["mregaddress"] = "";
                    // Query aliases are mapped to log column names here: mca goes to mca_no and
                    // mseatsemail goes to email.
                    loDatarow["DAP_Links"] = loTransds.Rows[loI]["DAP_Links"];
                    loDatarow["mca_no"] = loTransds.Rows[loI]["mca"];
                    loDatarow["DP_REGRATI_NO"] = loTransds.Rows[loI]["DP_REGRATI_NO"];
                    loDatarow["AG_ID"] = 0;
                    loDatarow["Isprocessed"] = loTransds.Rows[loI]["isprocessed"];
                    loDatarow["email"] = loTransds.Rows[loI]["mseatsemail"];
                    loDatarow["nselocation"] = loTransds.Rows[loI]["nselocation"];
                    // The check runs on the machine executing this code. A missing folder, an
                    // invalid path or a lack of permission all yield No.
                    if (System.IO.Directory.Exists(lcFilesname))
                    {
                        loDatarow["Fileexists"] = "Yes";
                    }
                    else
                    {
                        loDatarow["Fileexists"] = "No";
                    }

                    loTransdsrateel.Rows.Add(loDatarow);
                }

                // Closed before returning, so the success path leaves the connection in the same
                // state as the failure paths.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                // DefaultView has no sort or filter set, so ToTable returns a new table holding
                // every row in insertion order.
                return loTransdsrateel.DefaultView.ToTable();
            }
            catch (Exception e)
            {
                // Builds a position hint from the stack trace for the error message.
                string loErrorpath = string.Empty;
                // The pattern matches any occurrence of "lin", since the leading colon and the
                // trailing e are both optional. The hint is taken only when the first match is not
                // at index 0.
                if (System.Text.RegularExpressions.Regex.IsMatch(e.StackTrace, @"(:*line*)"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(e.StackTrace, @"(:*line*)").Index > 0)
                    {
                        // Takes the text starting six characters past the first ":g". If ":g" is
                        // absent, IndexOf gives -1 and the text starts at index 5.
                        loErrorpath = Convert.ToString(e.StackTrace.Substring(e.StackTrace.IndexOf(":g", 0) + 6));
                    }
                }

                // GetCurrentMethod().Name yields Agtsdigitalclifilter, naming this method in both
                // the message and the log entry.
                loLdcommon.gcErrormessage = "Error Found: " + e.Message + Environment.NewLine + "Function Name: " + System.Reflection.MethodBase.GetCurrentMethod().Name +
                 "Error position: " + loErrorpath;
                // lcSqlQuery7 holds whichever query was built last, either the branch query or the
                // schema query, or the text built so far. The log therefore shows the SQL in play
                // when the failure happened.
                loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, e.StackTrace, loLdcommon.gcErrormessage, "", " ", lcSqlQuery7);
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // As on the other failure paths, the caller gets null and reads the cause from
                // gcErrormessage.
                return null;
            }
        }
    }
}
