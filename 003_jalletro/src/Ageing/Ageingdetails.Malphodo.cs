/*
 * Builds a stock ageing report from an Oracle database, using the firm, the login and the branch
 * scope held in the shared ldclasslibrary object and its already open connection. Malphodo checks
 * the process and the connection, then turns the caller's day counts into cutoff dates. When SEBI
 * ageing is on, it moves those dates to the first non-holiday day after the transaction date. It
 * then runs one large query of common table expressions and adds a text block to each result row.
 * Getadapter builds a new adapter for each query and stores it in loLdcommon.moDataadapter, and
 * Addparameter binds only the names that query contains. The success and error paths close the
 * connection, so the caller must reopen it before the next call.
 */
using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using System.Data.Common;

namespace Ageing
{
    #region Class_Ageingdetails
    /// <summary>
    ///  This class is used To Get the Ageing Details
    /// </summary>
    ///
    public partial class Ageingdetails
    {
        #region function_Malphodo
        /// <summary>
        ///  This function Used To Get the Ageing Details
        /// </summary>

        /// <param name="tnEntirebranch">tnEntirebranch</param>
        /// <param name="tnEntireproduct">tnEntireproduct</param>
        /// <param name="tcBranchcode">tcBranchcode</param>
        /// <param name="tcProductcode">tcProductcode</param>
        /// <param name="tdTransactiondate">tdTransactiondate</param>
        /// <param name="tcSebiageingdate">tcSebiageingdate</param>
        /// <param name="tcCashpayindate">tcCashpayindate</param>
        /// <param name="tcFopayindate">tcFopayindate</param>
        /// <param name="loLdcommon">Class Library Control -ldclasslibrary</param>
        /// <param name="tnIgnorebounced">tnIgnorebounced</param>
        /// <param name="tnTotaldays1">tnTotaldays1</param>
        /// <param name="tnTotaldays2">tnTotaldays2</param>
        /// <param name="tnTotaldays3">tnTotaldays3</param>
        /// <param name="tnTotaldays4">tnTotaldays4</param>
        /// <param name="tnTotaldays5">tnTotaldays5</param>
        /// <param name="tnTotaldays6">tnTotaldays6</param>
        /// <param name="tnTotaldays7">tnTotaldays7</param>
        /// <param name="tnTotaldays8">tnTotaldays8</param>
        /// <param name="tnTotaldays9">tnTotaldays9</param>
        /// <param name="tnTotaldays10">tnTotaldays10</param>
        /// <param name="tnTotaldays11">tnTotaldays11</param>
        /// <param name="tnTotaldays12">tnTotaldays12</param>
        /// <param name="tdMarketdate">tdMarketdate</param>
        /// <param name="tnSebiAgeing">tnSebiAgeing</param>
        /// <param name="tlTplus2">tlTplus2</param>
        /// <param name="tcBeneficiarydpid">tcBeneficiarydpid</param>
        /// <param name="tcBeneficiarydpcode">tcBeneficiarydpcode</param>
        public DataTable Malphodo(int tnEntirebranch, int tnEntireproduct, string tcBranchcode, string tcProductcode, System.DateTime tdTransactiondate,
                                Ldcommon.ldclasslibrary loLdcommon, int tnIgnorebounced, int tnTotaldays1, int tnTotaldays2, int tnTotaldays3, int tnTotaldays4, int tnTotaldays5, int tnTotaldays6,
                                int tnTotaldays7, int tnTotaldays8, int tnTotaldays9, int tnTotaldays10, int tnTotaldays11, int tnTotaldays12, int tnSebiAgeing,
                                out string tcSebiageingdate, out string tcCashpayindate, out string tcFopayindate, string tcBeneficiarydpid, string tcBeneficiarydpcode,
                                System.DateTime tdMarketdate, out DataTable tblSettlepick, bool tlTplus2, int tnonlyReconciledentries)
        {
            // Returns one row per client name, branch and product with summed bucket columns.
            // Returns null when a check fails or an exception is caught. The failure text, or the
            // final row count, goes to loLdcommon.gcErrormessage. tblSettlepick is created before
            // any check, so the caller gets an empty table rather than null from an early return.
            tblSettlepick = new DataTable();

            // These start as null so every early return leaves them null. The two pay-in strings
            // stay null unless tnSebiAgeing is 1 and the matching holiday query returns a row.
            tcSebiageingdate = null;
            tcCashpayindate = null;
            tcFopayindate = null;

            // Result table. It is filled by the main query and then has its zstring column written
            // row by row before it is returned.
            DataTable ldtbl = new DataTable();
            string lcsqlString = string.Empty;
            string lcParamcommasep = string.Empty;
            string lcBranchcommasep;
            // Empty arrays make Getadapter's two binding loops do nothing for every query run
            // before the branch and product lists are split further down.
            string[] laBranchcode = new string[0];
            string[] laProductcode = new string[0];
            try
            {
                // A 32-bit process on a 64-bit system stops here with a message and returns null.
                // The connection is left as it is.
                if (Environment.Is64BitOperatingSystem)
                {
                    if (!(Environment.Is64BitProcess))
                    {
                        loLdcommon.gcErrormessage = "Please do full install with client torch";
                        return null;
                    }
                }

                // The method never opens the connection itself. A connection that is not already
                // open ends the call with null and a message.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Connection State Closed";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // An empty lcBranchcommasep adds no branch clause to the positions query, and an
                // empty lcParamcommasep skips the exists filter.
                lcBranchcommasep = "";
                lcParamcommasep = string.Empty;
                // Branch scoping applies only when gcBranchid begins with "B" and is not "Baaaa".
                // Any other id sees every branch. An empty gcBranchid makes Substring throw, which
                // the catch turns into a null return.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "B")
                {
                    if (loLdcommon.gcBranchid != "Baaaa")
                        {
                        if (loLdcommon.gnSubho == 1) //The invoker is subbranch ho
                        {
                            int tnCalc;
                            // Up to 75 sub-branches, or an individual login, are written out as a
                            // literal IN list. A larger set is read by a subquery on
                            // mlogin_branches for this firm and user.
                            if (loLdcommon.gaSubbranchho.Length <= 75 || loLdcommon.gnIndividuallogin == 1) //the user have less sub branches
                            {
                                // Trace for entries {"01","02",""}: '01' is added, then '02' is
                                // added, and the loop stops because the next entry is blank. After
                                // the trailing comma is trimmed, the clause is AND
                                // (spositions.branchcode IN ('01','02')).
                                lcBranchcommasep = "AND (spositions.branchcode IN (";
                                for (tnCalc = 0; tnCalc <= (loLdcommon.gaSubbranchho.Length - 1); tnCalc++)
                                {
                                    lcBranchcommasep = lcBranchcommasep + "'" + loLdcommon.gaSubbranchho[tnCalc] + "'" + ",";
                                    // The loop stops at the first entry whose next entry is blank
                                    // after trimming. Entries after a blank one are never added.
                                    // The last entry of the array is always added, since no next
                                    // entry is checked for it.
                                    if (tnCalc + 1 <= loLdcommon.gaSubbranchho.Length - 1)
                                    {
                                        if (loLdcommon.gaSubbranchho[tnCalc + 1].Trim() != string.Empty)
                                        {
                                            lcBranchcommasep += "";
                                        }
                                        else
                                        {
                                            lcBranchcommasep += "";
                                            break;
                                        }
                                    }
                                }
                            }
                            else // the user have more sub branches
                            {
                                // The subquery text ends with a comma, like the literal list. The
                                // shared TrimEnd below removes that comma, and its "))" then
                                // closes both the subquery and the outer group.
                                lcBranchcommasep = "AND (spositions.branchcode IN ";
                                lcBranchcommasep = lcBranchcommasep + "(select distinct mlogin_branches.branchcode from mlogin_branches where mlogin_branches.firm='" + loLdcommon.gcFirmnumber + "' AND mlogin_branches.userid = '" + loLdcommon.gcUserid + "'" + ",";
                                lcBranchcommasep += "";
                            }
                            // Drops the last comma left by either path and closes the IN list and
                            // the opening parenthesis of the clause.
                            lcBranchcommasep = lcBranchcommasep.TrimEnd(',') + "))";

                            // Any of seven login filter flags turns gaSubbranchcode into an OR
                            // group of equality tests. That group is used later inside an exists
                            // test against mbranchmaster.
                            if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 || loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1)
                            {
                                tnCalc = 0;
                                lcParamcommasep += "and (";

                                // Uses the same rule as the sub-branch loop: it stops after an
                                // entry whose next entry is blank.
                                for (tnCalc = 0; tnCalc <= (loLdcommon.gaSubbranchcode.Length - 1); tnCalc++)
                                {
                                    // One column is chosen for all entries by the first flag set,
                                    // in this order: family, subfamily, dealer, current dealer,
                                    // team leader, introducer. When only gnRelationshipfilter is
                                    // set, the chain falls to the last branch and compares
                                    // mbranchmaster.branchcode.
                                    if (loLdcommon.gnFamilyfilter == 1)
                                    {
                                        lcParamcommasep = lcParamcommasep + "mbranchmaster.familycode = '" + loLdcommon.gaSubbranchcode[tnCalc] + "'" + " or ";
                                    }
                                    else if (loLdcommon.gnSubFamilyfilter == 1)
                                    {
                                        lcParamcommasep = lcParamcommasep + "mbranchmaster.subfamilycd = '" + loLdcommon.gaSubbranchcode[tnCalc] + "'" + " or ";
                                    }
                                    else if (loLdcommon.gnDealerfilter == 1)
                                    {
                                        lcParamcommasep = lcParamcommasep + "spositions.dealercode = '" + loLdcommon.gaSubbranchcode[tnCalc] + "'" + " or ";
                                    }
                                    else if (loLdcommon.gnCurDealerfilter == 1)
                                    {
                                        lcParamcommasep = lcParamcommasep + "spositions.curdealercode = '" + loLdcommon.gaSubbranchcode[tnCalc] + "'" + " or ";
                                    }
                                    else if (loLdcommon.gnTeamleaderfilter == 1)
                                    {
                                        lcParamcommasep = lcParamcommasep + "mbranchmaster.teamcode = '" + loLdcommon.gaSubbranchcode[tnCalc] + "'" + " or ";
                                    }
                                    else if (loLdcommon.gnIntroducerfilter == 1)
                                    {
                                        // The introducer code is read from spositions.introducer
                                        // when mbranchmaster.introtype is 'M', and from
                                        // spositions.digintrocode otherwise.
                                        lcParamcommasep = lcParamcommasep + "(CASE WHEN mbranchmaster.introtype='M' then spositions.introducer ELSE spositions.digintrocode END)='" + loLdcommon.gaSubbranchcode[tnCalc] + "'" + " or ";
                                    }
                                    else
                                    {
                                        lcParamcommasep = lcParamcommasep + "mbranchmaster.branchcode = '" + loLdcommon.gaSubbranchcode[tnCalc] + "'" + " or ";
                                    }
                                    if (tnCalc + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
                                    {
                                        if (loLdcommon.gaSubbranchcode[tnCalc + 1].Trim() != string.Empty)
                                        {
                                            lcParamcommasep += "";
                                        }
                                        else
                                        {
                                            lcParamcommasep += "";
                                            break;
                                        }
                                    }
                                }
                                // Removes the four-character " or " left after the last entry. For
                                // example, "and (mbranchmaster.teamcode = 'T1' or " becomes "and
                                // (mbranchmaster.teamcode = 'T1'" before the closing parenthesis
                                // is added.
                                if (lcParamcommasep.EndsWith(" or "))
                                {
                                    lcParamcommasep = lcParamcommasep.Substring(0, lcParamcommasep.Length - 4);
                                }
                                lcParamcommasep += ")";
                            }
                        }
                        else
                        {
                            // A login that is not a sub-branch head office is limited to its own
                            // gcBranchcode.
                            lcBranchcommasep = "AND (spositions.branchcode ='" + loLdcommon.gcBranchcode + "'" + ") ";
                        }
                    }
                }
                string lcFields = string.Empty;

                // Cutoff dates, with D as the transaction date. [0] is D+1. [1]–[6] and [9]–[14]
                // are D minus each day count. [7] and [8] are the day after [1] and [2]. Only [0],
                // [1], [2], [7] and [8] are used in SQL. The others reach the caller only through
                // tcSebiageingdate.
                System.DateTime[] laDate = new DateTime[15];
                // Used as an exclusive upper bound. Comparing payindate < D+1 at midnight takes in
                // every time of day on D itself.
                laDate[0] = tdTransactiondate.AddDays(1);
                // With tnTotaldays1 = 2, laDate[1] is D-2. A negative count moves the date forward
                // instead.
                laDate[1] = tdTransactiondate.AddDays(((tnTotaldays1) * (-1)));
                laDate[2] = tdTransactiondate.AddDays(((tnTotaldays2) * (-1)));
                laDate[3] = tdTransactiondate.AddDays(((tnTotaldays3) * (-1)));
                laDate[4] = tdTransactiondate.AddDays(((tnTotaldays4) * (-1)));
                laDate[5] = tdTransactiondate.AddDays(((tnTotaldays5) * (-1)));
                laDate[6] = tdTransactiondate.AddDays(((tnTotaldays6) * (-1)));
                // With tnTotaldays1 = 2, laDate[7] is D-1, so "payindate < laDate[7]" means on or
                // before D-2. [8] follows [2] in the same way.
                DateTime oldvalue1 = tdTransactiondate.AddDays((tnTotaldays1) * (-1));
                laDate[7] = oldvalue1.AddDays(1);
                DateTime oldvalue2 = tdTransactiondate.AddDays((tnTotaldays2) * (-1));
                laDate[8] = oldvalue2.AddDays(1);
                laDate[9] = tdTransactiondate.AddDays(((tnTotaldays7) * (-1)));
                laDate[10] = tdTransactiondate.AddDays(((tnTotaldays8) * (-1)));
                laDate[11] = tdTransactiondate.AddDays(((tnTotaldays9) * (-1)));
                laDate[12] = tdTransactiondate.AddDays(((tnTotaldays10) * (-1)));
                laDate[13] = tdTransactiondate.AddDays(((tnTotaldays11) * (-1)));
                laDate[14] = tdTransactiondate.AddDays(((tnTotaldays12) * (-1)));
                DataTable ltbl = new DataTable();
                int lnTotaldays = default;
                DataTable ltbl1 = new DataTable();
                DateTime ldFopayinStart;
                DateTime ldCashpayinStart;

                // In SEBI mode, the twelve dates are replaced by holiday-adjusted dates after D,
                // and the F&O and cash pay-in strings are returned.
                if (tnSebiAgeing == 1)
                {
                    lcsqlString = string.Empty;
                    // The firm's fopayin setting decides below which holidays count as non-working
                    // days.
                    lcsqlString = "select fopayin ";
                    lcsqlString += "from msetupa ";
                    lcsqlString += "where firm = :pfirm";

                    loLdcommon.moDataadapter = Getadapter(lcsqlString, loLdcommon, tcBeneficiarydpid, tcBeneficiarydpcode, laBranchcode, laProductcode);
                    loLdcommon.moDataadapter.Fill(ltbl);
                    // No setup row for the firm stops the report. The connection is closed and the
                    // method returns null.
                    if (ltbl.Rows.Count == 0)
                    {
                        loLdcommon.gcErrormessage = "Holidays list not defined for " + loLdcommon.gcFirmnumber + " in MSETUPA";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }

                    // Converted with Convert.ToInt16. Only the value 1 changes the holiday
                    // queries. Every other value, including 0, takes the else branches.
                    lnTotaldays = Convert.ToInt16(ltbl.Rows[0]["fopayin"]);
                    ltbl.Clear();
                    ltbl1 = new DataTable();

                    // F&O pay in date
                    lcsqlString = string.Empty;
                    // The myholiday expression lists the dates to skip. The firm is bound by name
                    // through :pfirm.
                    lcsqlString += "with myholiday as ";
                    lcsqlString += "(";
                    lcsqlString += "SELECT holiday ";
                    lcsqlString += "FROM mbrokerholiday ";
                    lcsqlString += "where firm=:pfirm ";
                    // When fopayin is 1, holidays of type 'W' are left out of the skip list. A
                    // null type counts as 'H' and is still skipped.
                    if (lnTotaldays == 1)
                    {
                        lcsqlString += "and nvl(holidaytype,'H') <> 'W' ";
                        lcsqlString += ") ";
                    }
                    else
                    {
                        lcsqlString += ") ";
                    }
                    // connect by level from dual yields levels 1 to n+1, which become the dates
                    // D+1 to D+n+1. Holidays are removed and the rest are numbered in date order.
                    // Row 0 is the first working day after D. For example, with n = 2 and D+1 a
                    // holiday, the dates D+1 to D+3 leave D+2 first.
                    lcsqlString += "select fopayindate from (select zdate as fopayindate, row_number() over (order by zdate) as dayorder from (";
                    lcsqlString = lcsqlString + "select date'" + tdTransactiondate.ToString("yyyy-MM-dd") + "'+level as zdate ";
                    lcsqlString += "from dual ";
                    lcsqlString = lcsqlString + "connect by level <=" + (tnTotaldays1 + 1).ToString() + ") mydate where zdate not in (select holiday from myholiday)) mydata order by dayorder";
                    loLdcommon.moDataadapter = Getadapter(lcsqlString, loLdcommon, tcBeneficiarydpid, tcBeneficiarydpcode, laBranchcode, laProductcode);
                    loLdcommon.moDataadapter.Fill(ltbl1);
                    // When every date in the window is a holiday, no row comes back. laDate[1] and
                    // [7] keep the values from the subtraction, and tcFopayindate stays null.
                    if (ltbl1.Rows.Count != 0)
                    {
                        ldFopayinStart = Convert.ToDateTime(ltbl1.Rows[0]["fopayindate"]);
                        // laDate[7] is moved along with laDate[1], so it stays exactly one day
                        // after it.
                        laDate[7] = ldFopayinStart.AddDays(1);
                        laDate[1] = Convert.ToDateTime(ltbl1.Rows[0]["fopayindate"]);
                        tcFopayindate = laDate[1].ToString("yyyy-MM-dd");
                    }

                    // Clear removes the rows but keeps the columns. Each later query returns the
                    // same fopayindate column, so the table is reused.
                    ltbl1.Clear();
                    // cash pay in date
                    lcsqlString = string.Empty;
                    lcsqlString = string.Empty;
                    lcsqlString += "with myholiday as ";
                    lcsqlString += "(";
                    lcsqlString += "SELECT holiday ";
                    lcsqlString += "FROM mbrokerholiday ";
                    lcsqlString += "where firm=:pfirm ";
                    if (lnTotaldays == 1)
                    {
                        lcsqlString += "and nvl(holidaytype,'H') <> 'W' ";
                        lcsqlString += ") ";
                    }
                    else
                    {
                        // This cash query, and the ones for the counts 4, 6, 8, 10 and 12, also
                        // skip bank holidays when fopayin is not 1. The queries for odd counts use
                        // broker holidays only.
                        lcsqlString += "union ";
                        lcsqlString += "SELECT holiday ";
                        lcsqlString += "FROM mbankholiday ";
                        lcsqlString += "where firm=:pfirm) ";
                    }
                    lcsqlString += "select fopayindate from (select zdate as fopayindate, row_number() over (order by zdate) as dayorder from (";
                    lcsqlString = lcsqlString + "select date'" + tdTransactiondate.ToString("yyyy-MM-dd") + "'+level as zdate ";
                    lcsqlString += "from dual ";
                    lcsqlString = lcsqlString + "connect by level <=" + (tnTotaldays2 + 1).ToString() + ") mydate where zdate not in (select holiday from myholiday)) mydata order by dayorder";
                    loLdcommon.moDataadapter = Getadapter(lcsqlString, loLdcommon, tcBeneficiarydpid, tcBeneficiarydpcode, laBranchcode, laProductcode);
                    loLdcommon.moDataadapter.Fill(ltbl1);
                    if (ltbl1.Rows.Count != 0)
                    {
                        // The cash pay-in date sets laDate[2] and moves laDate[8] to the following
                        // day. It is returned in yyyy-MM-dd form.
                        ldCashpayinStart = Convert.ToDateTime(ltbl1.Rows[0]["fopayindate"]);
                        laDate[8] = ldCashpayinStart.AddDays(1);
                        laDate[2] = Convert.ToDateTime(ltbl1.Rows[0]["fopayindate"]);
                        tcCashpayindate = laDate[2].ToString("yyyy-MM-dd");
                    }

                    ltbl1.Clear();
                    lcsqlString = string.Empty;
                    lcsqlString += "with myholiday as ";
                    lcsqlString += "(";
                    lcsqlString += "SELECT holiday ";
                    lcsqlString += "FROM mbrokerholiday ";
                    lcsqlString += "where firm=:pfirm ";
                    if (lnTotaldays == 1)
                    {
                        lcsqlString += "and nvl(holidaytype,'H') <> 'W' ";
                        lcsqlString += ") ";
                    }
                    else
                    {
                        lcsqlString += ") ";
                    }
                    lcsqlString += "select fopayindate from (select zdate as fopayindate, row_number() over (order by zdate) as dayorder from (";
                    lcsqlString = lcsqlString + "select date'" + tdTransactiondate.ToString("yyyy-MM-dd") + "'+level as zdate ";
                    lcsqlString += "from dual ";
                    lcsqlString = lcsqlString + "connect by level <=" + (tnTotaldays3 + 1).ToString() + ") mydate where zdate not in (select holiday from myholiday)) mydata order by dayorder";
                    loLdcommon.moDataadapter = Getadapter(lcsqlString, loLdcommon, tcBeneficiarydpid, tcBeneficiarydpcode, laBranchcode, laProductcode);
                    loLdcommon.moDataadapter.Fill(ltbl1);
                    if (ltbl1.Rows.Count != 0)
                    {
                        // From here on, each query only replaces its own laDate entry: [3] to [6]
                        // for counts 3 to 6, and [9] to [14] for counts 7 to 12. No other date is
                        // moved.
                        laDate[3] = Convert.ToDateTime(ltbl1.Rows[0]["fopayindate"]);
                    }

                    ltbl1.Clear();
                    lcsqlString = string.Empty;
                    lcsqlString = string.Empty;
                    lcsqlString += "with myholiday as ";
                    lcsqlString += "(";
                    lcsqlString += "SELECT holiday ";
                    lcsqlString += "FROM mbrokerholiday ";
                    lcsqlString += "where firm=:pfirm ";
                    if (lnTotaldays == 1)
                    {
                        lcsqlString += "and nvl(holidaytype,'H') <> 'W' ";
                        lcsqlString += ") ";
                    }
                    else
                    {
                        lcsqlString += "union ";
                        lcsqlString += "SELECT holiday ";
                        lcsqlString += "FROM mbankholiday ";
                        lcsqlString += "where firm=:pfirm) ";
                    }
                    lcsqlString += "select fopayindate from (select zdate as fopayindate, row_number() over (order by zdate) as dayorder from (";
                    lcsqlString = lcsqlString + "select date'" + tdTransactiondate.ToString("yyyy-MM-dd") + "'+level as zdate ";
                    lcsqlString += "from dual ";
                    lcsqlString = lcsqlString + "connect by level <=" + (tnTotaldays4 + 1).ToString() + ") mydate where zdate not in (select holiday from myholiday)) mydata order by dayorder";
                    loLdcommon.moDataadapter = Getadapter(lcsqlString, loLdcommon, tcBeneficiarydpid, tcBeneficiarydpcode, laBranchcode, laProductcode);
                    loLdcommon.moDataadapter.Fill(ltbl1);
                    if (ltbl1.Rows.Count != 0)
                    {
                        laDate[4] = Convert.ToDateTime(ltbl1.Rows[0]["fopayindate"]);
                    }

                    ltbl1.Clear();
                    lcsqlString = string.Empty;
                    lcsqlString += "with myholiday as ";
                    lcsqlString += "(";
                    lcsqlString += "SELECT holiday ";
                    lcsqlString += "FROM mbrokerholiday ";
                    lcsqlString += "where firm=:pfirm ";
                    if (lnTotaldays == 1)
                    {
                        lcsqlString += "and nvl(holidaytype,'H') <> 'W' ";
                        lcsqlString += ") ";
                    }
                    else
                    {
                        lcsqlString += ") ";
                    }
                    lcsqlString += "select fopayindate from (select zdate as fopayindate, row_number() over (order by zdate) as dayorder from (";
                    lcsqlString = lcsqlString + "select date'" + tdTransactiondate.ToString("yyyy-MM-dd") + "'+level as zdate ";
                    lcsqlString += "from dual ";
                    lcsqlString = lcsqlString + "connect by level <=" + (tnTotaldays5 + 1).ToString() + ") mydate where zdate not in (select holiday from myholiday)) mydata order by dayorder";
                    loLdcommon.moDataadapter = Getadapter(lcsqlString, loLdcommon, tcBeneficiarydpid, tcBeneficiarydpcode, laBranchcode, laProductcode);
                    loLdcommon.moDataadapter.Fill(ltbl1);
                    if (ltbl1.Rows.Count != 0)
                    {
                        laDate[5] = Convert.ToDateTime(ltbl1.Rows[0]["fopayindate"]);
                    }

                    ltbl1.Clear();
                    lcsqlString = string.Empty;
                    lcsqlString = string.Empty;
                    lcsqlString += "with myholiday as ";
                    lcsqlString += "(";
                    lcsqlString += "SELECT holiday ";
                    lcsqlString += "FROM mbrokerholiday ";
                    lcsqlString += "where firm=:pfirm ";
                    if (lnTotaldays == 1)
                    {
                        lcsqlString += "and nvl(holidaytype,'H') <> 'W' ";
                        lcsqlString += ") ";
                    }
                    else
                    {
                        lcsqlString += "union ";
                        lcsqlString += "SELECT holiday ";
                        lcsqlString += "FROM mbankholiday ";
                        lcsqlString += "where firm=:pfirm) ";
                    }
                    lcsqlString += "select fopayindate from (select zdate as fopayindate, row_number() over (order by zdate) as dayorder from (";
                    lcsqlString = lcsqlString + "select date'" + tdTransactiondate.ToString("yyyy-MM-dd") + "'+level as zdate ";
                    lcsqlString += "from dual ";
                    lcsqlString = lcsqlString + "connect by level <=" + (tnTotaldays6 + 1).ToString() + ") mydate where zdate not in (select holiday from myholiday)) mydata order by dayorder";
                    loLdcommon.moDataadapter = Getadapter(lcsqlString, loLdcommon, tcBeneficiarydpid, tcBeneficiarydpcode, laBranchcode, laProductcode);
                    loLdcommon.moDataadapter.Fill(ltbl1);
                    if (ltbl1.Rows.Count != 0)
                    {
                        laDate[6] = Convert.ToDateTime(ltbl1.Rows[0]["fopayindate"]);
                    }

                    ltbl1.Clear();
                    lcsqlString = string.Empty;
                    lcsqlString += "with myholiday as ";
                    lcsqlString += "(";
                    lcsqlString += "SELECT holiday ";
                    lcsqlString += "FROM mbrokerholiday ";
                    lcsqlString += "where firm=:pfirm ";
                    if (lnTotaldays == 1)
                    {
                        lcsqlString += "and nvl(holidaytype,'H') <> 'W' ";
                        lcsqlString += ") ";
                    }
                    else
                    {
                        lcsqlString += ") ";
                    }
                    lcsqlString += "select fopayindate from (select zdate as fopayindate, row_number() over (order by zdate) as dayorder from (";
                    lcsqlString = lcsqlString + "select date'" + tdTransactiondate.ToString("yyyy-MM-dd") + "'+level as zdate ";
                    lcsqlString += "from dual ";
                    lcsqlString = lcsqlString + "connect by level <=" + (tnTotaldays7 + 1).ToString() + ") mydate where zdate not in (select holiday from myholiday)) mydata order by dayorder";
                    loLdcommon.moDataadapter = Getadapter(lcsqlString, loLdcommon, tcBeneficiarydpid, tcBeneficiarydpcode, laBranchcode, laProductcode);
                    loLdcommon.moDataadapter.Fill(ltbl1);
                    if (ltbl1.Rows.Count != 0)
                    {
                        laDate[9] = Convert.ToDateTime(ltbl1.Rows[0]["fopayindate"]);
                    }

                    ltbl1.Clear();
                    lcsqlString = string.Empty;
                    lcsqlString = string.Empty;
                    lcsqlString += "with myholiday as ";
                    lcsqlString += "(";
                    lcsqlString += "SELECT holiday ";
                    lcsqlString += "FROM mbrokerholiday ";
                    lcsqlString += "where firm=:pfirm ";
                    if (lnTotaldays == 1)
                    {
                        lcsqlString += "and nvl(holidaytype,'H') <> 'W' ";
                        lcsqlString += ") ";
                    }
                    else
                    {
                        lcsqlString += "union ";
                        lcsqlString += "SELECT holiday ";
                        lcsqlString += "FROM mbankholiday ";
                        lcsqlString += "where firm=:pfirm) ";
                    }
                    lcsqlString += "select fopayindate from (select zdate as fopayindate, row_number() over (order by zdate) as dayorder from (";
                    lcsqlString = lcsqlString + "select date'" + tdTransactiondate.ToString("yyyy-MM-dd") + "'+level as zdate ";
                    lcsqlString += "from dual ";
                    lcsqlString = lcsqlString + "connect by level <=" + (tnTotaldays8 + 1).ToString() + ") mydate where zdate not in (select holiday from myholiday)) mydata order by dayorder";
                    loLdcommon.moDataadapter = Getadapter(lcsqlString, loLdcommon, tcBeneficiarydpid, tcBeneficiarydpcode, laBranchcode, laProductcode);
                    loLdcommon.moDataadapter.Fill(ltbl1);
                    if (ltbl1.Rows.Count != 0)
                    {
                        laDate[10] = Convert.ToDateTime(ltbl1.Rows[0]["fopayindate"]);
                    }

                    ltbl1.Clear();
                    lcsqlString = string.Empty;
                    lcsqlString += "with myholiday as ";
                    lcsqlString += "(";
                    lcsqlString += "SELECT holiday ";
                    lcsqlString += "FROM mbrokerholiday ";
                    lcsqlString += "where firm=:pfirm ";
                    if (lnTotaldays == 1)
                    {
                        lcsqlString += "and nvl(holidaytype,'H') <> 'W' ";
                        lcsqlString += ") ";
                    }
                    else
                    {
                        lcsqlString += ") ";
                    }
                    lcsqlString += "select fopayindate from (select zdate as fopayindate, row_number() over (order by zdate) as dayorder from (";
                    lcsqlString = lcsqlString + "select date'" + tdTransactiondate.ToString("yyyy-MM-dd") + "'+level as zdate ";
                    lcsqlString += "from dual ";
                    lcsqlString = lcsqlString + "connect by level <=" + (tnTotaldays9 + 1).ToString() + ") mydate where zdate not in (select holiday from myholiday)) mydata order by dayorder";
                    loLdcommon.moDataadapter = Getadapter(lcsqlString, loLdcommon, tcBeneficiarydpid, tcBeneficiarydpcode, laBranchcode, laProductcode);
                    loLdcommon.moDataadapter.Fill(ltbl1);
                    if (ltbl1.Rows.Count != 0)
                    {
                        laDate[11] = Convert.ToDateTime(ltbl1.Rows[0]["fopayindate"]);
                    }

                    ltbl1.Clear();
                    lcsqlString = string.Empty;
                    lcsqlString = string.Empty;
                    lcsqlString += "with myholiday as ";
                    lcsqlString += "(";
                    lcsqlString += "SELECT holiday ";
                    lcsqlString += "FROM mbrokerholiday ";
                    lcsqlString += "where firm=:pfirm ";
                    if (lnTotaldays == 1)
                    {
                        lcsqlString += "and nvl(holidaytype,'H') <> 'W' ";
                        lcsqlString += ") ";
                    }
                    else
                    {
                        lcsqlString += "union ";
                        lcsqlString += "SELECT holiday ";
                        lcsqlString += "FROM mbankholiday ";
                        lcsqlString += "where firm=:pfirm) ";
                    }
                    lcsqlString += "select fopayindate from (select zdate as fopayindate, row_number() over (order by zdate) as dayorder from (";
                    lcsqlString = lcsqlString + "select date'" + tdTransactiondate.ToString("yyyy-MM-dd") + "'+level as zdate ";
                    lcsqlString += "from dual ";
                    lcsqlString = lcsqlString + "connect by level <=" + (tnTotaldays10 + 1).ToString() + ") mydate where zdate not in (select holiday from myholiday)) mydata order by dayorder";
                    loLdcommon.moDataadapter = Getadapter(lcsqlString, loLdcommon, tcBeneficiarydpid, tcBeneficiarydpcode, laBranchcode, laProductcode);
                    loLdcommon.moDataadapter.Fill(ltbl1);
                    if (ltbl1.Rows.Count != 0)
                    {
                        laDate[12] = Convert.ToDateTime(ltbl1.Rows[0]["fopayindate"]);
                    }

                    ltbl1.Clear();
                    lcsqlString = string.Empty;
                    lcsqlString += "with myholiday as ";
                    lcsqlString += "(";
                    lcsqlString += "SELECT holiday ";
                    lcsqlString += "FROM mbrokerholiday ";
                    lcsqlString += "where firm=:pfirm ";
                    if (lnTotaldays == 1)
                    {
                        lcsqlString += "and nvl(holidaytype,'H') <> 'W' ";
                        lcsqlString += ") ";
                    }
                    else
                    {
                        lcsqlString += ") ";
                    }
                    lcsqlString += "select fopayindate from (select zdate as fopayindate, row_number() over (order by zdate) as dayorder from (";
                    lcsqlString = lcsqlString + "select date'" + tdTransactiondate.ToString("yyyy-MM-dd") + "'+level as zdate ";
                    lcsqlString += "from dual ";
                    lcsqlString = lcsqlString + "connect by level <=" + (tnTotaldays11 + 1).ToString() + ") mydate where zdate not in (select holiday from myholiday)) mydata order by dayorder";
                    loLdcommon.moDataadapter = Getadapter(lcsqlString, loLdcommon, tcBeneficiarydpid, tcBeneficiarydpcode, laBranchcode, laProductcode);
                    loLdcommon.moDataadapter.Fill(ltbl1);
                    if (ltbl1.Rows.Count != 0)
                    {
                        laDate[13] = Convert.ToDateTime(ltbl1.Rows[0]["fopayindate"]);
                    }

                    ltbl1.Clear();
                    lcsqlString = string.Empty;
                    lcsqlString = string.Empty;
                    lcsqlString += "with myholiday as ";
                    lcsqlString += "(";
                    lcsqlString += "SELECT holiday ";
                    lcsqlString += "FROM mbrokerholiday ";
                    lcsqlString += "where firm=:pfirm ";
                    if (lnTotaldays == 1)
                    {
                        lcsqlString += "and nvl(holidaytype,'H') <> 'W' ";
                        lcsqlString += ") ";
                    }
                    else
                    {
                        lcsqlString += "union ";
                        lcsqlString += "SELECT holiday ";
                        lcsqlString += "FROM mbankholiday ";
                        lcsqlString += "where firm=:pfirm) ";
                    }
                    lcsqlString += "select fopayindate from (select zdate as fopayindate, row_number() over (order by zdate) as dayorder from (";
                    lcsqlString = lcsqlString + "select date'" + tdTransactiondate.ToString("yyyy-MM-dd") + "'+level as zdate ";
                    lcsqlString += "from dual ";
                    lcsqlString = lcsqlString + "connect by level <=" + (tnTotaldays12 + 1).ToString() + ") mydate where zdate not in (select holiday from myholiday)) mydata order by dayorder";
                    loLdcommon.moDataadapter = Getadapter(lcsqlString, loLdcommon, tcBeneficiarydpid, tcBeneficiarydpcode, laBranchcode, laProductcode);
                    loLdcommon.moDataadapter.Fill(ltbl1);
                    if (ltbl1.Rows.Count != 0)
                    {
                        laDate[14] = Convert.ToDateTime(ltbl1.Rows[0]["fopayindate"]);
                    }

                    lcsqlString = string.Empty;
                    // Twelve dates, each followed by " 00:00 ", in the order [1]–[6] then
                    // [9]–[14]. The cutoffs [0], [7] and [8] are not included. For example, the
                    // string starts with the F&O date, then " 00:00 ", then the cash date.
                    tcSebiageingdate = laDate[1].ToString("yyyy-MM-dd") + " 00:00 " + laDate[2].ToString("yyyy-MM-dd") + " 00:00 " + laDate[3].ToString("yyyy-MM-dd") + " 00:00 " + laDate[4].ToString("yyyy-MM-dd") + " 00:00 " + laDate[5].ToString("yyyy-MM-dd") + " 00:00 " + laDate[6].ToString("yyyy-MM-dd") + " 00:00 " + laDate[9].ToString("yyyy-MM-dd") + " 00:00 " + laDate[10].ToString("yyyy-MM-dd") + " 00:00 " + laDate[11].ToString("yyyy-MM-dd") + " 00:00 " + laDate[12].ToString("yyyy-MM-dd") + " 00:00 " + laDate[13].ToString("yyyy-MM-dd") + " 00:00 " + laDate[14].ToString("yyyy-MM-dd") + " 00:00 ";
                }
                else
                {
                    // The same layout, built from the plain subtraction dates, because no holiday
                    // lookup was made.
                    tcSebiageingdate = laDate[1].ToString("yyyy-MM-dd") + " 00:00 " + laDate[2].ToString("yyyy-MM-dd") + " 00:00 " + laDate[3].ToString("yyyy-MM-dd") + " 00:00 " + laDate[4].ToString("yyyy-MM-dd") + " 00:00 " + laDate[5].ToString("yyyy-MM-dd") + " 00:00 " + laDate[6].ToString("yyyy-MM-dd") + " 00:00 " + laDate[9].ToString("yyyy-MM-dd") + " 00:00 " + laDate[10].ToString("yyyy-MM-dd") + " 00:00 " + laDate[11].ToString("yyyy-MM-dd") + " 00:00 " + laDate[12].ToString("yyyy-MM-dd") + " 00:00 " + laDate[13].ToString("yyyy-MM-dd") + " 00:00 " + laDate[14].ToString("yyyy-MM-dd") + " 00:00 ";
                }

                // report format of the firm
                DataTable ltblsetup = new DataTable();
                // Read for the account period bound to :pyear, which Getadapter takes from
                // gcFinancialyear.
                lcsqlString = "select reportformat ";
                lcsqlString += "from msetupa ";
                lcsqlString += "where firm = :pfirm ";
                lcsqlString += "and accountperiod = :pyear";
                loLdcommon.moDataadapter = Getadapter(lcsqlString, loLdcommon, tcBeneficiarydpid, tcBeneficiarydpcode, laBranchcode, laProductcode);
                loLdcommon.moDataadapter.Fill(ltblsetup);
                // A firm with no report format row for the period gets null and a message, and the
                // connection is closed.
                if (ltblsetup.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "Report format not defined in MSETUPA";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                lcFields = string.Empty;
                // A value that cannot be converted to an unsigned integer throws here, and the
                // catch handles it.
                uint lnReportformat = Convert.ToUInt32(ltblsetup.Rows[0]["reportformat"]);
                // Picks the separator used between entries in zstring: format 5 uses "\n", formats
                // 2, 6, 7, 10 and 11 use "\r\n", and every other format uses "; ".
                switch (lnReportformat)
                {
                    case 5:
                        lcFields = "\n";
                        break;
                    case 6:
                    case 10:
                    case 11:
                        lcFields = "\r\n";
                        break;
                    case 2:
                        lcFields = "\r\n";
                        break;
                    case 7:
                        lcFields = "\r\n";
                        break;
                    default:
                        lcFields = "; ";
                        break;
                }

                string lcProductfilter = string.Empty;
                string lcBranchfilter = string.Empty;
                // When the report is not for all branches, the comma list is split and bound as
                // numbered parameters. For example, "01,02" gives "in (:pbranch0,:pbranch1)".
                // Split always returns at least one element, so an empty tcBranchcode binds a
                // single empty string.
                if (tnEntirebranch == 0)
                {
                    laBranchcode = tcBranchcode.Split(',');
                    lcBranchfilter = "and mypositions.branchcode in (" + Getbindlist(":pbranch", laBranchcode.Length) + ")";
                }

                // Products work the same way: "A,B" gives ":pproduct0,:pproduct1". Getadapter
                // binds each element to the name with the matching index.
                if (tnEntireproduct == 0)
                {
                    laProductcode = tcProductcode.Split(',');
                    lcProductfilter = "and mypositions.pcode in (" + Getbindlist(":pproduct", laProductcode.Length) + ") ";
                }

                // positions of the firm
                lcsqlString = string.Empty;
                // The mypositions expression holds the firm's positions that pass the bounce,
                // account period, branch scope and reconciliation tests.
                lcsqlString += "with mypositions as ";
                lcsqlString += "(";
                lcsqlString += "select spositions.firm, spositions.gcode, ltrim(spositions.branchcode) as branchcode, trim(spositions.pcode) as pcode ";
                lcsqlString += ",spositions.payindate, spositions.netabledoutstandingquantity as quantity, solution.transcode ";
                lcsqlString += "from spositions ";
                // Only positions whose solution has transtype '0311' are kept. Solutions flagged
                // 'DD' are removed a few lines further down.
                lcsqlString += "inner join solution on spositions.firm=solution.firm and solution.transtype='0311' and spositions.solcode=solution.code ";
                // Joins transactions with dealflag '814' on stockrefno equal to contractrefno and
                // on gcode.
                lcsqlString += "left outer join transactions on spositions.firm=transactions.firm and transactions.dealflag='814' ";
                lcsqlString += "and spositions.stockrefno=transactions.contractrefno and spositions.gcode=transactions.gcode ";
                lcsqlString += "where spositions.firm = :pfirm ";
                // With tnIgnorebounced 0, only transactions with ignorebouncedeal 0 pass. With
                // another value, rows holding that value pass as well. Because this test is in the
                // where clause, a position with no matching transaction has a null here and is
                // left out.
                lcsqlString = lcsqlString + "and (transactions.ignorebouncedeal=0 or transactions.ignorebouncedeal=" + tnIgnorebounced;
                // The account period is written in from gnFinancialyear, not from the bound
                // :pyear.
                lcsqlString = lcsqlString + ") and spositions.accountperiod='" + loLdcommon.gnFinancialyear + "' ";
                lcsqlString += "and solution.transflag!='DD' ";
                lcsqlString = lcsqlString + lcBranchcommasep + " ";
                if (lcParamcommasep != string.Empty)
                {
                    // Wraps the filter group so that a position is kept only when its
                    // mbranchmaster row meets one of the OR tests.
                    lcsqlString = lcsqlString + "and exists (select 1 from mbranchmaster where mbranchmaster.branchcode = spositions.branchcode " + lcParamcommasep + ") ";
                }
                // With 0, only transactions whose calc_cflag is null or not 'S' are kept. Any
                // other value also requires reconciliation details.
                if (tnonlyReconciledentries == 0)
                {
                    lcsqlString += "and ( transactions.calc_cflag <> 'S' or transactions.calc_cflag is null) ";
                }
                else
                {
                    // Positions whose recodatemain is null, or equal to the placeholder, are
                    // excluded. Only rows with a real reconciliation date and a transaction on or
                    // before D remain.
                    lcsqlString += "and (NVL(spositions.recodatemain, '01/JAN/2020') <> '01/JAN/2020') ";
                    lcsqlString += "and transactions.transdate<= to_date('" + tdTransactiondate.ToString("yyyy-MM-dd") + "','yyyy-MM-dd') ";
                    lcsqlString += "and ( transactions.bankreference is not null ";
                    // The bank reference must have text before the '['. For example, 'ABC [1]' has
                    // '[' at position 5, so substr takes 3 characters, giving 'ABC'. With no '[',
                    // instr gives 0, the length becomes -2, Oracle returns null, and the row is
                    // dropped.
                    lcsqlString += "and substr(transactions.bankreference,1,instr(transactions.bankreference,'[')-2) is not null) ";
                    lcsqlString += "and ( transactions.calc_cflag <> 'S' or transactions.calc_cflag is null) ";
                }
                lcsqlString += ") ";

                // outstanding quantities up to the transaction date
                lcsqlString += ", mybalance as ";
                lcsqlString += "(";
                lcsqlString += "select mypositions.gcode, mypositions.branchcode, mypositions.pcode, mypositions.payindate ";
                // Quantities are signed: transcode 'D' adds and every other code subtracts.
                // Summing the buckets therefore nets the positions against each other.
                lcsqlString += ",(case when mypositions.transcode = 'D' then mypositions.quantity else -mypositions.quantity end) as quantity ";
                lcsqlString += "from mypositions ";
                // Keeps pay-in dates on or before D.
                lcsqlString = lcsqlString + "where mypositions.payindate < to_date('" + laDate[0].ToString("yyyy-MM-dd") + "','YYYY-MM-DD') ";
                // Only clients with an mclient row for this account period and firm are kept.
                lcsqlString = lcsqlString + "and mypositions.gcode in (select mclient.gcode from mclient where mclient.accountperiod='" + loLdcommon.gnFinancialyear + "' ";
                lcsqlString += "and mclient.firm = :pfirm) ";
                // Both filters are empty strings when the report covers all branches or all
                // products.
                lcsqlString = lcsqlString + " " + lcBranchfilter + " " + lcProductfilter + " ";
                lcsqlString += ") ";

                // ageing buckets
                lcsqlString += ", mybuckets as ";
                lcsqlString += "(";
                lcsqlString += "select mclient.gcname, mybalance.branchcode as branch, mybalance.pcode as product ";
                // dz repeats the mybalance cutoff, so it holds every balance row's quantity.
                lcsqlString = lcsqlString + ",(case when mybalance.payindate < to_date('" + laDate[0].ToString("yyyy-MM-dd") + "','YYYY-MM-DD') ";
                lcsqlString += "then mybalance.quantity else 0 end) as dz ";
                // mz counts pay-ins before laDate[7]. With count 2 and no holiday lookup, a pay-in
                // on D-3 or D-2 counts, and one on D-1 does not.
                lcsqlString = lcsqlString + ",(case when mybalance.payindate < to_date('" + laDate[7].ToString("yyyy-MM-dd") + "','YYYY-MM-DD') ";
                lcsqlString += "then mybalance.quantity else 0 end) as mz ";
                lcsqlString = lcsqlString + ",(case when mybalance.payindate < to_date('" + laDate[8].ToString("yyyy-MM-dd") + "','YYYY-MM-DD') ";
                lcsqlString += "then mybalance.quantity else 0 end) as xm ";
                // ls counts pay-ins on or after laDate[1], and lx on or after laDate[2]. A row
                // paid on D-2 with count 2 falls into both mz and ls.
                lcsqlString = lcsqlString + ",(case when mybalance.payindate >= to_date('" + laDate[1].ToString("yyyy-MM-dd") + "','YYYY-MM-DD') ";
                lcsqlString += "then mybalance.quantity else 0 end) as ls ";
                lcsqlString = lcsqlString + ",(case when mybalance.payindate >= to_date('" + laDate[2].ToString("yyyy-MM-dd") + "','YYYY-MM-DD') ";
                lcsqlString += "then mybalance.quantity else 0 end) as lx ";
                // Every balance row passed the same cutoff, so this adds 1 per row. Its sum is the
                // number of position rows behind each report line.
                lcsqlString = lcsqlString + ",(case when mybalance.payindate < to_date('" + laDate[0].ToString("yyyy-MM-dd") + "','YYYY-MM-DD') then 1 else 0 end) as newlinecount ";
                lcsqlString += "from mybalance ";
                // Rows are labelled with the client's gcname. A gcode with no mclient row for the
                // firm drops out here.
                lcsqlString += "inner join mclient on mclient.firm = :pfirm and mclient.gcode=mybalance.gcode ";
                lcsqlString += ") ";

                // trades of the beneficiary account not yet invoiced
                lcsqlString += ", mytrade as ";
                lcsqlString += "(";
                // Trades for the bound depository id and account whose invoice_no is a single
                // space. Purchases ('P') count as positive and all others as negative.
                lcsqlString += "select trade.gcode, trade.coa_account as branch, trade.productcode as product, trade.trandate ";
                lcsqlString += ",(case when trade.saleorpurchase='P' then trade.quantity else -trade.quantity end) as quantity ";
                lcsqlString += "from trade ";
                lcsqlString += "where trade.firm = :pfirm ";
                lcsqlString += "and trade.beneficiarydpid = :pdpid ";
                lcsqlString += "and trade.beneficiaryaccno = :pdpcode ";
                lcsqlString += "and trade.invoice_no=' ' ";
                // In T+2 mode, dealflag '917' trades are added when their flag is 'I' and the
                // issue is approved.
                if (tlTplus2)
                {
                    lcsqlString += "and (trade.dealflag in ('810','811','812','813','815','816') or (trade.dealflag='917' and trade.flag='I' and trade.issue_approved='Y')) ";
                }
                else
                {
                    lcsqlString += "and trade.dealflag in ('810','811','812','813','815','816') ";
                }
                lcsqlString += ") ";

                // depository holdings
                lcsqlString += ", mydemat as ";
                lcsqlString += "(";
                lcsqlString += "select dematd.gcode, dematd.coa_account as branch, dematd.productcode as product ";
                // In T+2 mode, the full holding is counted, but only for rows with a custodian
                // participant code. Otherwise the pledged quantity, with null treated as 0, is
                // subtracted.
                if (tlTplus2)
                {
                    lcsqlString += ",sum(dematd.quantity) as quantity ";
                }
                else
                {
                    lcsqlString += ",sum(dematd.quantity - nvl(dematd.pledgequantity,0)) as quantity ";
                }
                lcsqlString += "from dematd ";
                if (tlTplus2)
                {
                    lcsqlString += "where dematd.custodianparticipantcode is not null ";
                }
                else
                {
                    lcsqlString += "where 1=1 ";
                }
                lcsqlString += "and dematd.firm = :pfirm ";
                lcsqlString += "and dematd.accountno = :pdpcode ";
                lcsqlString += "and dematd.dpid = :pdpid ";
                // Holdings with a contract date on or before D, summed per client, branch and
                // product.
                lcsqlString = lcsqlString + "and dematd.contractdate < to_date('" + laDate[0].ToString("yyyy-MM-dd") + "','YYYY-MM-DD') ";
                lcsqlString += "group by dematd.gcode, dematd.coa_account, dematd.productcode ";
                lcsqlString += ") ";

                // products under auction or not listed
                lcsqlString += ", myauction as ";
                lcsqlString += "(";
                // Products to exclude: deallist entries for the market date with account type 'P'
                // and a deterioration flag other than '*', together with every product whose
                // auct_iplocode is not 'LIST1'.
                lcsqlString += "select deallist.productcode from deallist ";
                lcsqlString += "where deallist.firm = :pfirm ";
                lcsqlString = lcsqlString + "and deallist.settlement_date = to_date('" + tdMarketdate.ToString("yyyy-MM-dd") + "','YYYY-MM-DD') ";
                lcsqlString += "and deallist.cdslb0dp_hld_acct_type = 'P' and deallist.deterioration_flag <> '*' ";
                lcsqlString += "union ";
                lcsqlString += "select mproduct.pcode from mproduct where mproduct.firm = :pfirm and mproduct.auct_iplocode <> 'LIST1' ";
                lcsqlString += ") ";

                // holdings awaiting settlement
                lcsqlString += ", mysettle as ";
                lcsqlString += "(";
                lcsqlString += "select mydemat.gcode, mydemat.branch, mydemat.product ";
                // Holding minus the summed unbilled trades. The trade-date test is part of the
                // join condition, so a holding with no qualifying trade keeps its full quantity
                // through nvl(...,0).
                lcsqlString += ",mydemat.quantity - nvl(sum(mytrade.quantity),0) as quantity ";
                lcsqlString += "from mydemat ";
                lcsqlString += "inner join mproduct on mproduct.firm = :pfirm and mproduct.pcode=mydemat.product ";
                lcsqlString += "left outer join mytrade on mydemat.gcode=mytrade.gcode and mydemat.branch=mytrade.branch and mydemat.product=mytrade.product ";
                if (tlTplus2)
                {
                    // In T+2 mode, trades count when dated before laDate[7]. Otherwise the cutoff
                    // is laDate[8].
                    lcsqlString = lcsqlString + "and mytrade.trandate < to_date('" + laDate[7].ToString("yyyy-MM-dd") + "','YYYY-MM-DD') ";
                }
                else
                {
                    lcsqlString = lcsqlString + "and mytrade.trandate < to_date('" + laDate[8].ToString("yyyy-MM-dd") + "','YYYY-MM-DD') ";
                }
                // Auction or unlisted products are removed. The inner join to mproduct also drops
                // holdings whose product is not in mproduct.
                lcsqlString += "where mydemat.product not in (select productcode from myauction) ";
                lcsqlString += "group by mydemat.gcode, mydemat.branch, mydemat.product, mydemat.quantity ";
                lcsqlString += ") ";

                // Sorted by the first run of digits in the branch as a number, then client name,
                // then product. For example, 'BR12A' sorts as 12. A branch with no digits gives
                // null, which Oracle puts last in ascending order.
                lcsqlString += "select row_number() over (order by TO_NUMBER(regexp_substr(branch,'[[:digit:]]+')), gcname, product) as result ";
                lcsqlString += ",gcname, branch, product ";
                // Bucket rows carry df as 0, and settlement rows carry only df. Grouping by name,
                // branch and product merges both kinds into one report line.
                lcsqlString += ",sum(dz) as dz, sum(mz) as mz, sum(xm) as xm, sum(ls) as ls, sum(lx) as lx, sum(df) as df, sum(newlinecount) as newlinecount ";
                // This empty text column is filled by the loop below.
                lcsqlString += ",cast(null as varchar2(4000)) as zstring ";
                lcsqlString += "from ";
                lcsqlString += "( ";
                lcsqlString += "select gcname, branch, product, dz, mz, xm, ls, lx, 0 as df, newlinecount from mybuckets ";
                lcsqlString += "union all ";
                lcsqlString += "select mclient.gcname, mysettle.branch, mysettle.product, 0, 0, 0, 0, 0, mysettle.quantity, 0 ";
                lcsqlString += "from mysettle ";
                lcsqlString += "inner join mclient on mclient.firm = :pfirm and mclient.gcode=mysettle.gcode ";
                lcsqlString += ") ";
                lcsqlString += "group by gcname, branch, product ";
                lcsqlString += "order by result";

                // A new adapter is made for the main query. It binds the firm, the depository id
                // and account, and each branch and product code.
                loLdcommon.moDataadapter = Getadapter(lcsqlString, loLdcommon, tcBeneficiarydpid, tcBeneficiarydpcode, laBranchcode, laProductcode);
                loLdcommon.moDataadapter.Fill(ldtbl);

                // settlement pick list
                tblSettlepick = new DataTable();
                lcsqlString = string.Empty;
                // The settlement pick list covers the firm's uninvoiced trades with dealflag 810,
                // 812 or 813 dated on or before D. It has no depository or branch filter and is
                // returned through tblSettlepick.
                lcsqlString += "select trade.gcode, trade.productcode as product, trade.coa_account as branch, trade.trandate as transdate ";
                lcsqlString += ",trade.quantity as tquantity, trade.closingrate, trade.ucc as contractrefno ";
                lcsqlString += "from trade ";
                lcsqlString += "where trade.firm = :pfirm ";
                lcsqlString += "and (trade.dealflag in ('810','812','813')) ";
                lcsqlString += "and trade.invoice_no=' ' ";
                lcsqlString = lcsqlString + "and trade.trandate < to_date('" + laDate[0].ToString("yyyy-MM-dd") + "','YYYY-MM-DD') ";

                loLdcommon.moDataadapter = Getadapter(lcsqlString, loLdcommon, tcBeneficiarydpid, tcBeneficiarydpcode, laBranchcode, laProductcode);
                loLdcommon.moDataadapter.Fill(tblSettlepick);

                string lcformatline; string lcformatgroup; int k;

                lcformatline = string.Empty;
                lcformatgroup = string.Empty;
                // Builds a text block per distinct result value and writes it into zstring. result
                // comes from row_number over grouped rows, so every value is distinct and each row
                // gets a block built from itself. For example, with "; " as separator:
                // "<string>1</string>; <string>; <ALPHA>10; ".
                for (k = 0; k <= (ldtbl.Rows.Count - 1); k++)
                {
                    if (!string.IsNullOrEmpty(Convert.ToString(ldtbl.Rows[k]["result"])))
                    {
                        // A new result value ends the previous block. That block is written into
                        // the row before this one, and a fresh header is started.
                        if (lcformatline != Convert.ToString(ldtbl.Rows[k]["result"]))
                        {
                            if (!string.IsNullOrEmpty(lcformatline))
                            {
                                // This is skipped on the first row, because no block exists yet.
                                ldtbl.Rows[k - 1]["zstring"] = lcformatgroup;
                            }

                            lcformatline = Convert.ToString(ldtbl.Rows[k]["result"]);
                            lcformatgroup = "<string>" + Convert.ToString(ldtbl.Rows[k]["result"]) + "</string>" + lcFields;
                            lcformatgroup += "<string>" + lcFields;
                        }

                        // Appends the trimmed client name as a tag, followed by the dz quantity
                        // and the separator.
                        lcformatgroup = lcformatgroup +
                        "<" + Convert.ToString(ldtbl.Rows[k]["gcname"]).Trim() + ">" +
                        Convert.ToString(ldtbl.Rows[k]["dz"]) +
                        lcFields;
                    }
                }

                // Writes the last block. After the loop, k equals the row count, so k-1 is the
                // last row. With an empty table, lcformatline stays empty and nothing is written.
                if (!string.IsNullOrEmpty(lcformatline))
                {
                    ldtbl.Rows[k - 1]["zstring"] = lcformatgroup;
                }

                // On success, the message field holds the row count rather than an error.
                loLdcommon.gcErrormessage = "Records found in ageing screen " + ldtbl.Rows.Count;
                // The connection is closed on success, so the next call fails its open-state check
                // unless the caller reopens it.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                return ldtbl;
            }
            catch (Exception ex)
            {
                // Finds the first "Ageingdetails" in the stack trace. When it is not at the very
                // start, the text from six characters past it to the end is added to the message.
                string lcMethodname = string.Empty;
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, "Ageingdetails"))
                {
                    if ((System.Text.RegularExpressions.Regex.Match(ex.StackTrace, "Ageingdetails").Index) > 0)
                    {
                        lcMethodname = ex.StackTrace.Substring((System.Text.RegularExpressions.Regex.Match(ex.StackTrace, "Ageingdetails").Index + 6));
                    }
                }

                // The message combines the exception text, this method's name from reflection, and
                // the stack trace fragment.
                loLdcommon.gcErrormessage = "Ageing query problem in store procedure :- " + ex.Message + Environment.NewLine + "Class name Ageingdetails in function " + System.Reflection.MethodBase.GetCurrentMethod().Name + "(at " + lcMethodname;
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                // The log receives the query text that was built last. That is the one that was
                // running, or about to run, when the failure happened.
                loLdcommon.WriteToErrorLog("Ageing query problem in store procedure", ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcsqlString);
                // Out values already set before the failure, such as tcSebiageingdate, are kept.
                // Only the returned table is null.
                return null;
            }
        }
        #endregion

        #region function_Getadapter
        /// <summary>
        ///  This function creates the data adapter and binds the values used by the query
        /// </summary>
        private static OracleDataAdapter Getadapter(string tcQuery, Ldcommon.ldclasslibrary loLdcommon, string tcBeneficiarydpid, string tcBeneficiarydpcode, string[] laBranchcode, string[] laProductcode)
        {
            // Every query runs on the shared connection in loLdcommon. The caller stores each new
            // adapter in moDataadapter, replacing the one before it.
            OracleDataAdapter loDataadapter = new OracleDataAdapter(tcQuery, loLdcommon.gcConn);
            // Parameters are matched by name. A placeholder such as :pfirm, which appears several
            // times in the main query, needs only one bound parameter.
            loDataadapter.SelectCommand.BindByName = true;
            // The same four candidate names are offered for every query. Addparameter binds only
            // those the query text contains, so the holiday queries bind just :pfirm.
            Addparameter(loDataadapter, tcQuery, ":pfirm", loLdcommon.gcFirmnumber);
            Addparameter(loDataadapter, tcQuery, ":pyear", loLdcommon.gcFinancialyear);
            Addparameter(loDataadapter, tcQuery, ":pdpid", tcBeneficiarydpid);
            Addparameter(loDataadapter, tcQuery, ":pdpcode", tcBeneficiarydpcode);
            // Binds :pbranch0, :pbranch1 and so on, in the same order Getbindlist wrote them.
            for (int lnCount = 0; lnCount < laBranchcode.Length; lnCount++)
            {
                Addparameter(loDataadapter, tcQuery, ":pbranch" + lnCount, laBranchcode[lnCount]);
            }
            for (int lnCount = 0; lnCount < laProductcode.Length; lnCount++)
            {
                Addparameter(loDataadapter, tcQuery, ":pproduct" + lnCount, laProductcode[lnCount]);
            }
            return loDataadapter;
        }
        #endregion

        #region function_Addparameter
        /// <summary>
        ///  This function binds a value when the query uses it
        /// </summary>
        private static void Addparameter(OracleDataAdapter loDataadapter, string tcQuery, string tcName, object toValue)
        {
            // The word boundary keeps ":pbranch1" from matching inside ":pbranch10", because the
            // "0" that follows is a word character. Only a name that appears as a whole is bound.
            if (System.Text.RegularExpressions.Regex.IsMatch(tcQuery, System.Text.RegularExpressions.Regex.Escape(tcName) + @"\b"))
            {
                // The leading colon is dropped from the parameter name. A null value is sent as
                // DBNull.Value.
                loDataadapter.SelectCommand.Parameters.Add(new OracleParameter(tcName.Substring(1), toValue ?? DBNull.Value));
            }
        }
        #endregion

        #region function_Getbindlist
        /// <summary>
        ///  This function returns the comma separated bind names for a list of values
        /// </summary>
        private static string Getbindlist(string tcName, int tnCount)
        {
            // Builds comma-separated numbered names. For example, (":pproduct", 3) gives
            // ":pproduct0,:pproduct1,:pproduct2". A count of 0 gives an empty string.
            string lcList = string.Empty;
            for (int lnCount = 0; lnCount < tnCount; lnCount++)
            {
                lcList += (lnCount == 0 ? "" : ",") + tcName + lnCount;
            }
            return lcList;
        }
        #endregion

    }

    #endregion
}
