/*
 * Builds one large Oracle SQL statement from numbered text fragments returned by SqlText.Get, runs
 * it on the connection held in loLdcommon and returns the rows as a DataTable. The method first
 * checks the process bitness and that the caller has already opened gcConn. It then builds
 * OR-chained branch filter strings from the head-office and sub-branch settings on loLdcommon, and
 * picks one of two statement shapes by tnBounceContract. Values spliced into the SQL go through
 * EscapeSqlLiteral. The connection is closed before any return that follows a successful open
 * check, and failures come back as null with the reason in gcErrormessage.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;
namespace dalvezo
{
    public partial class rel
    {
        /// <summary>
        /// Returns a copy of the fetched rows, or null when a guard fails or any exception is
        /// thrown. Either way it leaves a status text in loLdcommon.gcErrormessage, so callers read
        /// that field to tell the outcomes apart. Of the parameters, the query reads only
        /// tdTransactiondate, loLdcommon and tnBounceContract.
        /// </summary>
        public DataTable CommodityOutsourcestaticwithnewformat_gst(DateTime tdTransactiondate, DateTime tdTranlessdate, Ldcommon.ldclasslibrary loLdcommon, int tnDatasessionid, string tcImportClientList, Ldcommon.ldclasslibrary loAldeRia, int tnBounceContract)
        {
         	// Declared before the try so the catch block can pass whatever SQL has been built so
         	// far to the error log.
         	string lcSql = string.Empty;
            string loFirmbranch = null;
            string loFirmbranch1 = null;
            string loFirmbranch2 = null;
            string loFirmbranch3 = null;
            int lnCount;
            DataTable dtbl;
            int lnCurrentLineNumber;
            try
            {
            // Only a 32-bit process on a 64-bit OS is rejected here. A 64-bit process, or any
            // process on a 32-bit OS, goes on. On rejection the open connection is closed and null
            // is returned before any SQL is built.
            if( Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                	loLdcommon.gcErrormessage = "This process requires that the APPLICATION be x64 NOT Any CPU. Using Any CPU will allocate 2GB to the host before expansion. Please also use equal or more RAM to allow loading of tables in memory." + " " + "If you have not explicitly set the appplication to be x64 then you will probably get an error on the first data load.";
                	if (loLdcommon.gcConn.State == ConnectionState.Open)
		                {
	            		loLdcommon.gcConn.Close();
    	            }
		            return null;
            }

            // The method never opens the connection itself, so the caller must open gcConn first.
            // A closed or broken connection returns null without touching it.
            if( loLdcommon.gcConn.State != ConnectionState.Open)
            {
                loLdcommon.gcErrormessage = "Connection Error";
                return null;
            }

            // All four filter strings start empty. Unless the head-office branch below fills them,
            // they add nothing when concatenated into the SQL.
            loFirmbranch = string.Empty;
            loFirmbranch1 = string.Empty;
            loFirmbranch2 = string.Empty;
            loFirmbranch3 = string.Empty;
            // Only branch ids that begin with "H" and are not exactly "HOUS" get branch filters.
            // An empty gcBranchid makes Substring throw, which lands in the catch and returns
            // null.
            if( loLdcommon.gcBranchid.Substring(0, 1) == "H")
            {
                if( loLdcommon.gcBranchid != "HOUS")
                {
                    // With gnSubho set to 1 the filters are OR chains over the gaSubbranchho and
                    // gaSubbranchcode arrays. Otherwise each filter is a single clause for
                    // gcBranchcode.
                    if (loLdcommon.gnSubho == 1)
                    {
                        // The three head-office chains start from the same fragment, and each
                        // array entry then appends its own " or column ='code' " clause for a
                        // different column.
                        loFirmbranch = SqlText.Get(24456);
                        loFirmbranch2 = SqlText.Get(24456);
                        loFirmbranch3 = SqlText.Get(24456);
                        // Each entry is appended before the next one is inspected, so the first
                        // entry is always added, even if blank. A blank entry after it ends the
                        // chain. For {"A1","B2","","C3"}, A1 and B2 are added, the loop breaks on
                        // seeing "" and C3 is never reached.
                        for (lnCount = 0; lnCount <= loLdcommon.gaSubbranchho.Length - 1; lnCount++)
                        {
                            loFirmbranch = loFirmbranch + " or a.mk_brho_cd ='" + EscapeSqlLiteral(loLdcommon.gaSubbranchho[lnCount]) + "' ";
                            loFirmbranch2 = loFirmbranch2 + " or br_ho_cd ='" + EscapeSqlLiteral(loLdcommon.gaSubbranchho[lnCount]) + "' ";
                            loFirmbranch3 = loFirmbranch3 + " or subho_cd ='" + EscapeSqlLiteral(loLdcommon.gaSubbranchho[lnCount]) + "' ";
                            // Looks ahead one entry. Both branches add the same space, and the
                            // only difference is that a blank next entry stops the loop.
                            if( lnCount + 1 <= loLdcommon.gaSubbranchho.Length - 1)
                            {
                                if( loLdcommon.gaSubbranchho[lnCount + 1].Trim() != string.Empty)
                                {
                                    loFirmbranch += " ";
                                    loFirmbranch2 += " ";
                                    loFirmbranch3 += " ";
                                }
                                else
                                {
                                    loFirmbranch += " ";
                                    loFirmbranch2 += " ";
                                    loFirmbranch3 += " ";
                                    break;
                                }

                            }
                        }
                        // The second chain over gaSubbranchcode is built only when at least one of
                        // these eight filter flags equals 1. Its loop still starts at the first
                        // array entry.
                        if ((loLdcommon.gnFamilyfilter == 1) || (loLdcommon.gnSubFamilyfilter == 1) || (loLdcommon.gnDealerfilter == 1) || (loLdcommon.gnTeamleaderfilter == 1) || (loLdcommon.gnIntroducerfilter == 1) || (loLdcommon.gnRelationshipfilter == 1) || (loLdcommon.gnCurDealerfilter == 1) || (loLdcommon.gnCrossdealerfilter == 1))
                        {
                            // The chain starts from a fixed fragment, and each pass then adds one
                            // clause whose column depends on the filter flags.
                            loFirmbranch1 += SqlText.Get(25546);
                            for (lnCount = 0; lnCount <= loLdcommon.gaSubbranchcode.Length - 1; lnCount++)
                            {
                                // If several flags are set, only the first in this order picks the
                                // column: family, subfamily, dealer, current dealer, cross dealer,
                                // team leader, introducer. The final else is reached only when the
                                // relationship flag alone is set, because the outer test
                                // guarantees at least one flag.
                                if( loLdcommon.gnFamilyfilter == 1)
                                {
                                    loFirmbranch1 += " or a.mk_brfa_cd ='" + EscapeSqlLiteral(loLdcommon.gaSubbranchcode[lnCount]) + "' ";
                                }
                                else if( loLdcommon.gnSubFamilyfilter == 1)
                                {
                                    loFirmbranch1 += " or a.vrbrsbrid ='" + EscapeSqlLiteral(loLdcommon.gaSubbranchcode[lnCount]) + "' ";
                                }
                                else if( loLdcommon.gnDealerfilter == 1)
                                {
                                    loFirmbranch1 += " or a.mk_brch_cd ='" + EscapeSqlLiteral(loLdcommon.gaSubbranchcode[lnCount]) + "' ";
                                }
                                else if( loLdcommon.gnCurDealerfilter == 1)
                                {
                                    loFirmbranch1 += " or br_cd ='" + EscapeSqlLiteral(loLdcommon.gaSubbranchcode[lnCount]) + "' ";
                                }
                                else if( loLdcommon.gnCrossdealerfilter == 1)
                                {
                                    // The cross-dealer clause writes the same escaped code twice,
                                    // with a fragment from SqlText between the two copies.
                                    loFirmbranch1 += " or a.mk_brch_cd ='" + EscapeSqlLiteral(loLdcommon.gaSubbranchcode[lnCount]) + SqlText.Get(218907) + EscapeSqlLiteral(loLdcommon.gaSubbranchcode[lnCount]) + "' ";
                                }
                                else if( loLdcommon.gnTeamleaderfilter == 1)
                                {
                                    loFirmbranch1 += " or a.mk_brte_cd ='" + EscapeSqlLiteral(loLdcommon.gaSubbranchcode[lnCount]) + "' ";
                                }
                                else if( loLdcommon.gnIntroducerfilter == 1)
                                {
                                    loFirmbranch1 += " or a.mk_brin_cd ='" + EscapeSqlLiteral(loLdcommon.gaSubbranchcode[lnCount]) + "' ";
                                }
                                else
                                {
                                    loFirmbranch1 += " or a.mk_brre_cd ='" + EscapeSqlLiteral(loLdcommon.gaSubbranchcode[lnCount]) + "' ";
                                }
                                // Same look-ahead rule as the head-office loop: a blank next entry
                                // appends a space and stops the chain.
                                if( lnCount + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
                                {
                                    if( loLdcommon.gaSubbranchcode[lnCount + 1].Trim() != string.Empty)
                                    {
                                        loFirmbranch1 += " ";
                                    }
                                    else
                                    {
                                        loFirmbranch1 += " ";
                                        break;
                                    }

                                }
                            }
                        }
                    }
                    else
                    {
                        // The closing quote is a char literal, which C# concatenates as text. In
                        // this mode loFirmbranch1 stays empty, so only the head-office and
                        // sub-head-office clauses apply.
                        loFirmbranch = " or  a.mk_brho_cd ='" + EscapeSqlLiteral(loLdcommon.gcBranchcode) + '\'' + " ";
                        loFirmbranch2 = " or br_ho_cd ='" + EscapeSqlLiteral(loLdcommon.gcBranchcode) + '\'' + " ";
                        loFirmbranch3 = " or subho_cd ='" + EscapeSqlLiteral(loLdcommon.gcBranchcode) + '\'' + " ";
                    }



                }
            }
            dtbl = new DataTable();
            
            // A value of 0 selects the first statement shape, and any other value selects the
            // second. Only the first shape uses the branch filter strings. The second filters on
            // firm number, financial year and transaction date instead.
            if(tnBounceContract.Equals(0))
            {
                lcSql += SqlText.Get(13017519);
                lcSql += SqlText.Get(13017558);
                lcSql += SqlText.Get(13017653);
                lcSql += SqlText.Get(13017748);
                lcSql += SqlText.Get(13017799);
                lcSql += SqlText.Get(1503172);
                lcSql += SqlText.Get(10457414);
                lcSql += SqlText.Get(2486992);
                lcSql += SqlText.Get(13017920);
                lcSql += SqlText.Get(13018011);
                lcSql += SqlText.Get(1747011);
                // The escaped firm number is followed only by its closing quote and a space. The
                // fragment in front of it holds the rest of the comparison.
                lcSql += SqlText.Get(13018120) + EscapeSqlLiteral(loLdcommon.gcFirmnumber) + "' ";
                // The transaction date is written as eight digits, year then month then day,
                // between two fragments. Any time-of-day part of tdTransactiondate is dropped.
                lcSql += SqlText.Get(13018205) + tdTransactiondate.ToString("yyyyMMdd") + SqlText.Get(2454889);
                // The branch chain is added directly after the fragment, with no separator of its
                // own. Each clause the loops add already starts with " or ".
                lcSql += SqlText.Get(13018302) + loFirmbranch2;
                lcSql += SqlText.Get(8275127);
                lcSql += SqlText.Get(13018393);
                lcSql += SqlText.Get(13018458);
                lcSql += SqlText.Get(13018531);
                lcSql += SqlText.Get(13018570);
                // From here the firm number, transaction date and branch filter are applied a
                // second time, to a later part of the statement, using mostly the same fragments
                // as above.
                lcSql += SqlText.Get(13017653);
                lcSql += SqlText.Get(13018659);
                lcSql += SqlText.Get(13017799);
                lcSql += SqlText.Get(1503172);
                lcSql += SqlText.Get(10457414);
                lcSql += SqlText.Get(2486992);
                lcSql += SqlText.Get(13017920);
                lcSql += SqlText.Get(13018011);
                lcSql += SqlText.Get(1747011);
                // Must carry the same escaped firm number as the earlier part, so both parts
                // select the same firm.
                lcSql += SqlText.Get(13018120) + EscapeSqlLiteral(loLdcommon.gcFirmnumber) + "' ";
                lcSql += SqlText.Get(13018205) + tdTransactiondate.ToString("yyyyMMdd") + SqlText.Get(2454889);
                lcSql += SqlText.Get(13018716) + loFirmbranch2;
                lcSql += SqlText.Get(389730);
                lcSql += SqlText.Get(13018393);
                lcSql += SqlText.Get(13030631);
                lcSql += SqlText.Get(13030700);
                lcSql += SqlText.Get(13030739);
                lcSql += SqlText.Get(13030832);
                lcSql += SqlText.Get(3430825);
                lcSql += SqlText.Get(13030925);
                lcSql += SqlText.Get(3431050);
                lcSql += SqlText.Get(577417);
                lcSql += SqlText.Get(3431115);
                lcSql += SqlText.Get(13031044);
                lcSql += SqlText.Get(13031133);
                lcSql += SqlText.Get(3327896);
                lcSql += SqlText.Get(10718716) + EscapeSqlLiteral(loLdcommon.gcFirmnumber) + "' ";
                // Same date value as the earlier parts, but followed by a different closing
                // fragment.
                lcSql += SqlText.Get(13031240) + tdTransactiondate.ToString("yyyyMMdd") + SqlText.Get(27717);
                // The third use of the head-office branch chain in this shape.
                lcSql += SqlText.Get(5262) + loFirmbranch2;
                lcSql += SqlText.Get(2562948);
                lcSql += SqlText.Get(13031341);
                lcSql += SqlText.Get(13031412);
                lcSql += SqlText.Get(13018880);
                lcSql += SqlText.Get(13031483);
                lcSql += SqlText.Get(13019119);
                lcSql += SqlText.Get(13019210);
                lcSql += SqlText.Get(13031669);
                lcSql += SqlText.Get(13019467);
                lcSql += SqlText.Get(13019562);
                lcSql += SqlText.Get(13019716);
                lcSql += SqlText.Get(13019870);
                lcSql += SqlText.Get(13020024);
                lcSql += SqlText.Get(13020127);
                lcSql += SqlText.Get(13020242);
                lcSql += SqlText.Get(53209);
                lcSql += SqlText.Get(13020351);
                lcSql += SqlText.Get(905499);
                lcSql += SqlText.Get(32169);
                lcSql += SqlText.Get(62322);
                lcSql += SqlText.Get(13020537);
                lcSql += SqlText.Get(53209);
                lcSql += SqlText.Get(13020608);
                lcSql += SqlText.Get(56994);
                lcSql += SqlText.Get(34953);
                lcSql += SqlText.Get(22390);
                lcSql += SqlText.Get(13020784);
                lcSql += SqlText.Get(53209);
                lcSql += SqlText.Get(13020855);
                lcSql += SqlText.Get(56994);
                lcSql += SqlText.Get(34953);
                lcSql += SqlText.Get(22390);
                lcSql += SqlText.Get(13021041);
                lcSql += SqlText.Get(53209);
                lcSql += SqlText.Get(13021114);
                lcSql += SqlText.Get(56994);
                lcSql += SqlText.Get(34953);
                lcSql += SqlText.Get(22390);
                lcSql += SqlText.Get(13021292);
                lcSql += SqlText.Get(34718);
                lcSql += SqlText.Get(13021365);
                lcSql += SqlText.Get(56994);
                lcSql += SqlText.Get(1927344);
                lcSql += SqlText.Get(11971007);
                lcSql += SqlText.Get(13021595);
                lcSql += SqlText.Get(13021652);
                lcSql += SqlText.Get(13021711);
                lcSql += SqlText.Get(13031861);
                lcSql += SqlText.Get(13031920);
                lcSql += SqlText.Get(13031979);
                lcSql += SqlText.Get(34718);
                lcSql += SqlText.Get(13032090);
                lcSql += SqlText.Get(13032209);
                lcSql += SqlText.Get(56994);
                lcSql += SqlText.Get(34953);
                lcSql += SqlText.Get(22390);
                lcSql += SqlText.Get(13032322);
                lcSql += SqlText.Get(13021991);
                lcSql += SqlText.Get(13022044);
                lcSql += SqlText.Get(13032391);
                lcSql += SqlText.Get(13032502);
                lcSql += SqlText.Get(13032613);
                lcSql += SqlText.Get(13032710);
                lcSql += SqlText.Get(13032884);
                lcSql += SqlText.Get(13022367);
                // Firm number again, this time escaped into a later part of the statement.
                lcSql += SqlText.Get(13022444) + EscapeSqlLiteral(loLdcommon.gcFirmnumber) + "' ";
                lcSql += SqlText.Get(13033056);
                lcSql += SqlText.Get(13022701);
                lcSql += SqlText.Get(13022770) + EscapeSqlLiteral(loLdcommon.gcFirmnumber) + "' ";
                // The family or dealer chain and the sub-head-office chain are appended back to
                // back. Both are empty outside head-office sub-branch mode.
                lcSql += SqlText.Get(13033266) + loFirmbranch1 + loFirmbranch3;
                lcSql += SqlText.Get(13023019);
                // The last firm-number filter in this shape. Every firm value in the statement
                // comes from gcFirmnumber.
                lcSql += SqlText.Get(13023082) + EscapeSqlLiteral(loLdcommon.gcFirmnumber) + "' ";
                lcSql += SqlText.Get(13023165);
                lcSql += SqlText.Get(13016489);
                lcSql += SqlText.Get(13023282);
                lcSql += SqlText.Get(13023434);
                lcSql += SqlText.Get(131092);
                lcSql += SqlText.Get(13033472);
                lcSql += SqlText.Get(13023697);
            }
            else
            {
                // The second shape starts here. It uses no branch filter strings at all.
                lcSql += SqlText.Get(13033630);
                lcSql += SqlText.Get(13023791);
                lcSql += SqlText.Get(13023941);
                lcSql += SqlText.Get(485813);
                lcSql += SqlText.Get(13024071);
                lcSql += SqlText.Get(918464);
                lcSql += SqlText.Get(359180);
                lcSql += SqlText.Get(194834);
                lcSql += SqlText.Get(13024221);
                lcSql += SqlText.Get(227697);
                lcSql += SqlText.Get(13024308);
                lcSql += SqlText.Get(4861540);
                lcSql += SqlText.Get(82605);
                lcSql += SqlText.Get(228555);
                lcSql += SqlText.Get(13024452);
                lcSql += SqlText.Get(13024529);
                // Firm number and financial year are paired in this shape. The same pair repeats
                // for the second part of the statement.
                lcSql += SqlText.Get(13012568) + EscapeSqlLiteral(loLdcommon.gcFirmnumber) + "' ";
                // gcFinancialyear goes through the same quote doubling as the firm number.
                lcSql += SqlText.Get(13012675) + EscapeSqlLiteral(loLdcommon.gcFinancialyear) + "' ";
                lcSql += SqlText.Get(13024675);
                // Same eight-digit date format as the first shape.
                lcSql += SqlText.Get(13012788) + tdTransactiondate.ToString("yyyyMMdd") + SqlText.Get(2454889);
                lcSql += SqlText.Get(13024794);
                lcSql += SqlText.Get(2562948);
                lcSql += SqlText.Get(13024903);
                lcSql += SqlText.Get(13025026);
                lcSql += SqlText.Get(13026059);
                lcSql += SqlText.Get(13011542);
                lcSql += SqlText.Get(13025330);
                lcSql += SqlText.Get(7154936);
                lcSql += SqlText.Get(13011923);
                lcSql += SqlText.Get(4861540);
                lcSql += SqlText.Get(13012077);
                lcSql += SqlText.Get(228555);
                lcSql += SqlText.Get(13026112);
                lcSql += SqlText.Get(13012424);
                lcSql += SqlText.Get(13012568) + EscapeSqlLiteral(loLdcommon.gcFirmnumber) + "' ";
                lcSql += SqlText.Get(13012675) + EscapeSqlLiteral(loLdcommon.gcFinancialyear) + "' ";
                // Date for the second part, closed by the same fragment as the third date filter
                // in the first shape.
                lcSql += SqlText.Get(13012788) + tdTransactiondate.ToString("yyyyMMdd") + SqlText.Get(27717);
                lcSql += SqlText.Get(13012924);
                lcSql += SqlText.Get(389730);
                lcSql += SqlText.Get(13026185);
                lcSql += SqlText.Get(13026306);
                lcSql += SqlText.Get(13018880);
                lcSql += SqlText.Get(13033673);
                lcSql += SqlText.Get(13019119);
                lcSql += SqlText.Get(13026615);
                lcSql += SqlText.Get(13033849);
                lcSql += SqlText.Get(13019467);
                lcSql += SqlText.Get(13026932);
                lcSql += SqlText.Get(13027051);
                lcSql += SqlText.Get(13027170);
                lcSql += SqlText.Get(13020024);
                lcSql += SqlText.Get(13020127);
                lcSql += SqlText.Get(13020242);
                lcSql += SqlText.Get(53209);
                lcSql += SqlText.Get(13034037);
                lcSql += SqlText.Get(56994);
                lcSql += SqlText.Get(34953);
                lcSql += SqlText.Get(22390);
                lcSql += SqlText.Get(13034225);
                lcSql += SqlText.Get(53209);
                lcSql += SqlText.Get(13034296);
                lcSql += SqlText.Get(56994);
                lcSql += SqlText.Get(34953);
                lcSql += SqlText.Get(22390);
                lcSql += SqlText.Get(13034476);
                lcSql += SqlText.Get(34718);
                lcSql += SqlText.Get(13028214);
                lcSql += SqlText.Get(56994);
                lcSql += SqlText.Get(1927344);
                lcSql += SqlText.Get(11971007);
                lcSql += SqlText.Get(13028406);
                lcSql += SqlText.Get(13028469);
                lcSql += SqlText.Get(13028534);
                lcSql += SqlText.Get(13021770);
                lcSql += SqlText.Get(13021835);
                lcSql += SqlText.Get(13028599);
                lcSql += SqlText.Get(13034553);
                lcSql += SqlText.Get(13028862);
                lcSql += SqlText.Get(13034618);
                lcSql += SqlText.Get(13034766);
                lcSql += SqlText.Get(4014376);
                // The shared firm-number fragment is reused here with the same escaping.
                lcSql += SqlText.Get(13022444) + EscapeSqlLiteral(loLdcommon.gcFirmnumber) + "' ";
                lcSql += SqlText.Get(13029386);
                lcSql += SqlText.Get(13034908);
                lcSql += SqlText.Get(4014145);
                lcSql += SqlText.Get(13029659);
                lcSql += SqlText.Get(13029786);
                lcSql += SqlText.Get(13029909);
                lcSql += SqlText.Get(13029978);
                lcSql += SqlText.Get(13030101);
                lcSql += SqlText.Get(13030218);
                lcSql += SqlText.Get(13030337);
                lcSql += SqlText.Get(13030487);
            }
			// The adapter is stored on loLdcommon, replacing any earlier one. Fill does not close
			// a connection that was already open when it started, so the explicit close below is
			// still needed.
			loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
            loLdcommon.moDataadapter.Fill(dtbl);
            // Gives the fetched table a fixed name regardless of which statement shape ran.
            dtbl.TableName = "ADDON_STAGING";
            // Even on success gcErrormessage is overwritten with the row count, with no space
            // between. For 42 rows it reads "Count of Rows Returned42".
            loLdcommon.gcErrormessage = "Count of Rows Returned" + dtbl.Rows.Count.ToString();
            if( loLdcommon.gcConn.State == ConnectionState.Open)
            {
                loLdcommon.gcConn.Close();
            }
            // No filter or sort is set on the view, so the copy holds the same rows in the same
            // order as dtbl.
            return dtbl.DefaultView.ToTable();
        }
        catch( Exception ex)
        {
            // Stays 0 unless the stack trace carries a "line " marker followed by a digit, after a
            // first character.
            lnCurrentLineNumber = 0;
            // Regex check.
            if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, "line \\d").Equals(true))
            {
                // Get the first match result
                if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, "line \\d").Index > 0)
                {
                    lnCurrentLineNumber = Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(ex.StackTrace, "line \\d+").Value.Substring(5));
                }

            }
            // The message gives the exception text, this method's name taken by reflection, and
            // the parsed number, or 0 when none was found.
            loLdcommon.gcErrormessage = "Error: " + ex.Message + Environment.NewLine + " Error in " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Function. Line Number " + lnCurrentLineNumber;
            // The partial SQL in lcSql is logged alongside the firm and user. If the failure
            // happened while the statement was being built, the log shows how far the build got.
            loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcSql);
            // Closes the connection on failure as well, so an exception never leaves gcConn open.
            if( loLdcommon.gcConn.State == ConnectionState.Open)
            {
                loLdcommon.gcConn.Close();
            }
            // A null return here looks the same as the guard failures. Only gcErrormessage,
            // starting with "Error: ", identifies this case.
            return null;
        }
        }

        /// <summary>
        /// Doubles each single quote so a value stays inside its quoted SQL literal. For example
        /// "AB'C" becomes "AB''C". A null input returns null, and concatenating null into the SQL
        /// adds nothing, which leaves an empty literal ('').
        /// </summary>
        private static string EscapeSqlLiteral(string tcValue)
        {
            return tcValue == null ? null : tcValue.Replace("'", "''");
        }
    }
}
