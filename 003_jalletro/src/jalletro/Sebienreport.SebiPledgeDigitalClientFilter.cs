/*
 * Builds a per-client report table by composing one long Oracle SQL query, running it, and turning
 * each distinct client in its result into a row of a second table. The query comes from
 * StringTable fragments joined with caller values and session values taken from the shared
 * loLdcommon object. There are two query shapes, chosen by tnDaytodaypledge. The caller must open
 * loLdcommon.gcConn first. Every exit after the first check closes that connection and leaves
 * failure text in loLdcommon.gcErrormessage. The method returns null for a closed connection, a
 * 32-bit process on a 64-bit OS, an empty first result, or any exception.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;

namespace jalletro
{
    public partial class Sebienreport
    {
        /// <summary>
        /// Returns a new DataTable on success and null on every failure, with the reason in
        /// loLdcommon.gcErrormessage. The method also replaces loLdcommon.moDataadapter and, on
        /// every path after the first check, closes loLdcommon.gcConn, so the caller must reopen
        /// the connection before the next database call. loLdcommon.gcBranchid, gcFirmnumber,
        /// gnFinancialyear and gcFinancialyear are read as the current session's values and go into
        /// the query text and the output rows.
        /// </summary>
        public DataTable Sebipledgedigitalclifilter(DateTime tdTransactiondate, Ldcommon.ldclasslibrary loLdcommon, int tnIncludemarginaccount, int tnReconciledbalanceonly, int tnIncludebenmarginaccount, DateTime tdMarketdate, string tcClientfilter, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, string tcDigitalprovider, string tcFilepath, Ldcommon.ldclasslibrary loAldeRia, DateTime tdSpandate, int tnRecomade, int tnIgnoreeconfirm, int tnDaytodaypledge, DateTime tdBentopoolstartdate, DateTime tdBentopoolenddate, int tnSegmentactivation, string tcOperation, DateTime tdFuturedate, int tnEntireClientDetails, int tnExcludesebiexceptional, int tnFutureflag, DateTime tdHoldingdate, int tnIncludebentopoolstk)
        {
            // Set to null up front so the catch block's log call always has a value, even when the
            // failure comes before any query text is built.
            string lcSql = null;
            DataTable loTbl;
            DataTable loBeapesentryreport;
            string lcSubbranchho;
            string lcSubbranchcode;
            int lnCount;
            string lcExpirymarket;
            string lcClientfilter;
            string lcStartclientname;
            string lcEndclientname;
            // Holds the client code of the last row added to the output, so later rows with the
            // same code can be skipped.
            string lcRejectclient;
            string lcRmscripfilepath;
            int lnRowcount;
            DataRow dr;
            // Filled only inside the catch block, from the stack trace, to add location detail to
            // the error message.
            string lcErrorinfo;

            try
            {
                // The method never opens the connection itself, so this is a precondition on the
                // caller. The connection is not open on this path, so there is nothing to close
                // before returning null.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = StringTable.Get(1);
                    return null;
                }

                // Rejects a 32-bit process on a 64-bit OS before any query runs. Unlike the check
                // above, this path closes the open connection before returning null.
                if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                {
                    loLdcommon.gcErrormessage = "You are using a 32 bit application in a 64 bit operating system. Install a 64 bit application to proceed.";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // The main query's result is loaded into this table. It is the source of the
                // per-client loop further down.
                loTbl = new DataTable();
                // An empty lcSubbranchho is valid: when gcBranchid does not start with "H", or
                // equals "HO", nothing is added here, and the later query steps append an empty
                // string after their fixed fragment.
                lcSubbranchho = string.Empty;
                lcSubbranchcode = string.Empty;

                // Substring(0, 1) needs gcBranchid to hold at least one character; an empty value
                // throws and ends in the catch block, which returns null.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "H" && loLdcommon.gcBranchid != "HO")
                {
                    // When gnSubho is 1, the fragment is built from every entry of gaSubbranchho;
                    // otherwise it is built from the single gcBranchcode in the else branch below.
                    if (loLdcommon.gnSubho == 1)
                    {
                        // Starts with a fixed opening fragment, then adds one wrapped entry per
                        // array element. An empty gaSubbranchho array leaves only this opening
                        // fragment.
                        lcSubbranchho = StringTable.Get(25546);
                        lnCount = 0;
                        // Worked trace for {"A", "B", ""}: "A" is wrapped and followed by the
                        // 24611 joiner because "B" is not blank. "B" is wrapped and followed by
                        // the 24620 closer because the next entry is blank, and the loop breaks,
                        // so the blank entry is never added. With no blank entry, the last element
                        // gets neither joiner nor closer.
                        while (lnCount <= loLdcommon.gaSubbranchho.Length - 1)
                        {
                            lcSubbranchho = lcSubbranchho + StringTable.Get(446363) + loLdcommon.gaSubbranchho[lnCount] + StringTable.Get(8864);
                            if (lnCount + 1 <= loLdcommon.gaSubbranchho.Length - 1)
                            {
                                // The unary plus in [+lnCount + 1] has no effect; the index is
                                // simply the next element. Trim() means an entry of only spaces
                                // counts as blank and ends the list.
                                if (loLdcommon.gaSubbranchho[+lnCount + 1].Trim() != string.Empty)
                                {
                                    lcSubbranchho = lcSubbranchho + StringTable.Get(24611);
                                }
                                else
                                {
                                    lcSubbranchho = lcSubbranchho + StringTable.Get(24620);
                                    // Ends the walk at the first blank entry, so any entries after
                                    // it are never added.
                                    break;
                                }
                            }
                            lnCount = lnCount + 1;
                        }
                        if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 || loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1)
                        {
                            lcSubbranchcode = lcSubbranchcode + StringTable.Get(25546);
                            lnCount = 0;
                            while (lnCount <= loLdcommon.gaSubbranchcode.Length - 1)
                            {
                                if (loLdcommon.gnFamilyfilter == 1)
                                {
                                    lcSubbranchcode = lcSubbranchcode + StringTable.Get(25559) + loLdcommon.gaSubbranchcode[lnCount] + StringTable.Get(8864);
                                }
                                else if (loLdcommon.gnSubFamilyfilter == 1)
                                {
                                    lcSubbranchcode = lcSubbranchcode + StringTable.Get(25592) + loLdcommon.gaSubbranchcode[lnCount] + StringTable.Get(8864);
                                }
                                else if (loLdcommon.gnDealerfilter == 1)
                                {
                                    lcSubbranchcode = lcSubbranchcode + StringTable.Get(25631) + loLdcommon.gaSubbranchcode[lnCount] + StringTable.Get(8864);
                                }
                                else if (loLdcommon.gnCurDealerfilter == 1)
                                {
                                    lcSubbranchcode = lcSubbranchcode + StringTable.Get(25672) + loLdcommon.gaSubbranchcode[lnCount] + StringTable.Get(8864);
                                }
                                else if (loLdcommon.gnTeamleaderfilter == 1)
                                {
                                    lcSubbranchcode = lcSubbranchcode + StringTable.Get(25721) + loLdcommon.gaSubbranchcode[lnCount] + StringTable.Get(8864);
                                }
                                else if (loLdcommon.gnIntroducerfilter == 1)
                                {
                                    lcSubbranchcode = lcSubbranchcode + StringTable.Get(25764) + loLdcommon.gaSubbranchcode[lnCount] + StringTable.Get(8864);
                                }
                                else
                                {
                                    lcSubbranchcode = lcSubbranchcode + StringTable.Get(25815) + loLdcommon.gaSubbranchcode[lnCount] + StringTable.Get(8864);
                                }
                                if (lnCount + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
                                {
                                    if (loLdcommon.gaSubbranchcode[+lnCount + 1].Trim() != string.Empty)
                                    {
                                        lcSubbranchcode = lcSubbranchcode + StringTable.Get(24611);
                                    }
                                    else
                                    {
                                        lcSubbranchcode = lcSubbranchcode + StringTable.Get(24620);
                                        break;
                                    }
                                }
                                lnCount = lnCount + 1;
                            }
                        }
                    }
                    else
                    {
                        // Used when the sub-HO flag is off: a single fragment that wraps
                        // gcBranchcode, with no list and no joiners.
                        lcSubbranchho = StringTable.Get(446570) + loLdcommon.gcBranchcode + StringTable.Get(8864);
                    }
                }

                // Each single quote is doubled so a value placed inside a quoted SQL literal keeps
                // the quote as a character instead of ending the literal. For example, O'Neil
                // becomes O''Neil. Null values are passed over.
                if (tcStartclientcode != null) tcStartclientcode = tcStartclientcode.Replace("'", "''");
                if (tcEndclientcode != null) tcEndclientcode = tcEndclientcode.Replace("'", "''");
                if (tcStartclientname != null) tcStartclientname = tcStartclientname.Replace("'", "''");
                if (tcEndclientname != null) tcEndclientname = tcEndclientname.Replace("'", "''");
                if (tcOperation != null) tcOperation = tcOperation.Replace("'", "''");

                lcExpirymarket = StringTable.Get(14329336) + tcOperation.Replace(StringTable.Get(371), StringTable.Get(14329381)) + StringTable.Get(417);

                // All three filter pieces start empty, so when no client filter and no code range
                // are given, the query steps that append them add only their fixed fragment.
                lcClientfilter = string.Empty;
                lcStartclientname = string.Empty;
                lcEndclientname = string.Empty;

                if (!string.IsNullOrEmpty(tcClientfilter))
                {
                    if (tnDaytodaypledge == 0)
                    {
                        lcClientfilter = loLdcommon.Inputstringsplitter(tcClientfilter, 26);
                    }
                    else
                    {
                        lcClientfilter = loLdcommon.Inputstringsplitter(tcClientfilter, 39);
                    }

                    // Despite their names, lcStartclientname and lcEndclientname hold filter text
                    // for different parts of the query, not client names. lcEndclientname goes
                    // into the first subquery, lcStartclientname into the middle ones, and
                    // lcClientfilter into the outer filter.
                    lcStartclientname = loLdcommon.Inputstringsplitter(tcClientfilter, 25);
                    lcEndclientname = loLdcommon.Inputstringsplitter(tcClientfilter, 24);
                }

                // The code range is added only when both bounds are non-empty after quote
                // doubling. A single bound is ignored, with no error. The range is appended after
                // any text from tcClientfilter, so both restrictions apply together.
                if (!string.IsNullOrEmpty(tcStartclientcode) && !string.IsNullOrEmpty(tcEndclientcode))
                {
                    // The client-filter range clause also follows the pledge mode, using different
                    // surrounding fragments in each mode. The two name pieces below use one form
                    // in both modes.
                    if (tnDaytodaypledge == 0)
                    {
                        lcClientfilter = lcClientfilter + StringTable.Get(14401628) + tcStartclientcode + StringTable.Get(14401711) + tcEndclientcode + StringTable.Get(417);
                    }
                    else
                    {
                        lcClientfilter = lcClientfilter + StringTable.Get(14401794) + tcStartclientcode + StringTable.Get(7070851) + tcEndclientcode + StringTable.Get(417);
                    }
                    // Each of the three pieces gets its own range clause from different fragments,
                    // matching the part of the query it is later placed in. The same two bounds
                    // are used in all three.
                    lcStartclientname = lcStartclientname + StringTable.Get(10399437) + tcStartclientcode + StringTable.Get(7070459) + tcEndclientcode + StringTable.Get(417);
                    lcEndclientname = lcEndclientname + StringTable.Get(10258369) + tcStartclientcode + StringTable.Get(10258418) + tcEndclientcode + StringTable.Get(417);
                }

                // Keeps a non-null starting point, since every step below adds to lcSql.
                lcSql = string.Empty;

                // tnDaytodaypledge 0 selects the first query shape; any other value selects the
                // else branch. The two branches follow the same step order and differ in a few
                // fragment keys and extra steps. A change to one branch usually needs the matching
                // change in the other, checked fragment by fragment.
                if (tnDaytodaypledge == 0)
                {
                    lcSql = lcSql + StringTable.Get(14401883) + StringTable.Get(14401930) + StringTable.Get(14402062) + StringTable.Get(398684)
                        + StringTable.Get(14402155) + StringTable.Get(8633221) + StringTable.Get(14402291) + StringTable.Get(14402402)
                        + StringTable.Get(14402544) + StringTable.Get(14255856) + StringTable.Get(14402678) + StringTable.Get(14402818)
                        + StringTable.Get(14402972) + StringTable.Get(14403112);
                    // Integer flags are added as their decimal text, so tnIncludemarginaccount 1
                    // becomes the character 1 between the two fragments.
                    lcSql = lcSql + StringTable.Get(14403270) + tnIncludemarginaccount + StringTable.Get(14403317);
                    // In this branch the session financial year follows fragment 8651674; the
                    // other branch uses 4565416 in the same place.
                    lcSql = lcSql + StringTable.Get(8651674) + loLdcommon.gnFinancialyear + StringTable.Get(5262);
                    lcSql = lcSql + StringTable.Get(14403382) + StringTable.Get(14403530) + StringTable.Get(14403686);
                    // tnExcludesebiexceptional 1 adds extra fragments at several points in both
                    // branches. They are spread through the query, so a change to one such point
                    // may need matching changes at the others.
                    if (tnExcludesebiexceptional == 1)
                    {
                        lcSql = lcSql + StringTable.Get(14403844) + StringTable.Get(14403967) + StringTable.Get(14404111);
                    }
                    lcSql = lcSql + StringTable.Get(14404251) + loLdcommon.gcFirmnumber + StringTable.Get(8864);
                    // Dates are written as two-digit day, culture month abbreviation and
                    // four-digit year, then closed with fragment 27717. The month text comes from
                    // the current thread culture, so it must match what the database accepts for
                    // this text.
                    lcSql = lcSql + StringTable.Get(11965605) + tdTransactiondate.ToString("dd-MMM-yyyy") + StringTable.Get(27717);
                    lcSql = lcSql + StringTable.Get(14330923);
                    // tnRecomade is placed into two separate steps in a row, each with its own
                    // closing fragment.
                    lcSql = lcSql + StringTable.Get(14331111) + tnRecomade + StringTable.Get(14257754);
                    lcSql = lcSql + StringTable.Get(14331303) + tnRecomade + StringTable.Get(14257951);
                    // tnReconciledbalanceonly appears twice in one step, split by fragment
                    // 6141483.
                    lcSql = lcSql + StringTable.Get(14331495) + tnReconciledbalanceonly + StringTable.Get(6141483) + tnReconciledbalanceonly + StringTable.Get(26674);
                    // First use of the client filter pieces: lcEndclientname goes here, in this
                    // subquery only.
                    lcSql = lcSql + StringTable.Get(5262) + lcEndclientname;
                    // The name range is added only when both name bounds are non-empty. The same
                    // pair of steps is repeated at each place the query needs it, using the bounds
                    // whose quotes were doubled above.
                    if (!string.IsNullOrEmpty(tcStartclientname) && !string.IsNullOrEmpty(tcEndclientname))
                    {
                        lcSql = lcSql + StringTable.Get(457661) + tcStartclientname + StringTable.Get(8864);
                        lcSql = lcSql + StringTable.Get(457708) + tcEndclientname + StringTable.Get(8864);
                    }
                    lcSql = lcSql + StringTable.Get(14404326);
                    if (tnExcludesebiexceptional == 1)
                    {
                        lcSql = lcSql + StringTable.Get(14340178);
                    }
                    lcSql = lcSql + StringTable.Get(1721566) + StringTable.Get(14332793) + StringTable.Get(14404453) + StringTable.Get(14404518)
                        + StringTable.Get(14404591) + StringTable.Get(14404646) + StringTable.Get(14404745) + StringTable.Get(14404860);
                    if (tnExcludesebiexceptional == 1)
                    {
                        lcSql = lcSql + StringTable.Get(14404943) + StringTable.Get(14405070) + StringTable.Get(14405220);
                    }
                    lcSql = lcSql + StringTable.Get(8660319) + loLdcommon.gcFirmnumber + StringTable.Get(8864);
                    lcSql = lcSql + StringTable.Get(14405366);
                    lcSql = lcSql + StringTable.Get(8660509) + tdTransactiondate.ToString("dd-MMM-yyyy") + StringTable.Get(27717);
                    lcSql = lcSql + StringTable.Get(14405459) + tdTransactiondate.ToString("dd-MMM-yyyy") + StringTable.Get(27717);
                    if (tnExcludesebiexceptional == 1)
                    {
                        lcSql = lcSql + StringTable.Get(14340178);
                    }
                    lcSql = lcSql + StringTable.Get(14405570) + StringTable.Get(14405611) + StringTable.Get(14405696)
                        + StringTable.Get(9021431) + StringTable.Get(14405747) + StringTable.Get(14406031);
                    if (tnExcludesebiexceptional == 1)
                    {
                        lcSql = lcSql + StringTable.Get(14404943) + StringTable.Get(14406130) + StringTable.Get(14406290);
                    }
                    lcSql = lcSql + StringTable.Get(14406450) + loLdcommon.gcFirmnumber + StringTable.Get(8864);
                    // tdSpandate is used at this one place in the query.
                    lcSql = lcSql + StringTable.Get(14406555) + tdSpandate.ToString("dd-MMM-yyyy") + StringTable.Get(27717);
                    if (tnExcludesebiexceptional == 1)
                    {
                        lcSql = lcSql + StringTable.Get(14406674);
                    }
                    lcSql = lcSql + StringTable.Get(9601456) + StringTable.Get(14406793) + StringTable.Get(14406894) + StringTable.Get(14406941)
                        + StringTable.Get(14407046) + StringTable.Get(14407151) + StringTable.Get(14407254) + StringTable.Get(11584);
                    // tnIncludemarginaccount is used a second time here, with a different closing
                    // fragment from its first use.
                    lcSql = lcSql + StringTable.Get(14407404) + tnIncludemarginaccount + StringTable.Get(1721820);
                    lcSql = lcSql + StringTable.Get(14407477) + StringTable.Get(14407609) + StringTable.Get(460702) + StringTable.Get(14407680)
                        + StringTable.Get(14407767) + StringTable.Get(14407852) + StringTable.Get(14407963) + StringTable.Get(14408111)
                        + StringTable.Get(14408214) + StringTable.Get(2400215) + StringTable.Get(14408364) + StringTable.Get(14408407)
                        + StringTable.Get(14408494) + StringTable.Get(14408597);
                    lcSql = lcSql + StringTable.Get(1193605) + loLdcommon.gcFirmnumber + StringTable.Get(8864);
                    lcSql = lcSql + StringTable.Get(1193688) + StringTable.Get(14408656) + StringTable.Get(14348683) + StringTable.Get(14408767);
                    // Both tnIncludebentopoolstk and tnEntireClientDetails must be 1 to pick the
                    // first fragment. Any other combination picks the second. The same two-flag
                    // test controls the extra blocks further down.
                    if (tnIncludebentopoolstk == 1 && tnEntireClientDetails == 1)
                    {
                        lcSql = lcSql + StringTable.Get(14408838);
                    }
                    else
                    {
                        lcSql = lcSql + StringTable.Get(14408895);
                    }
                    lcSql = lcSql + StringTable.Get(14408940) + StringTable.Get(14409047) + StringTable.Get(14409142) + StringTable.Get(14409245)
                        + StringTable.Get(14409379) + StringTable.Get(14409496) + StringTable.Get(4387608) + StringTable.Get(14409692)
                        + StringTable.Get(14409793) + StringTable.Get(14409931) + StringTable.Get(14410050);
                    // tnIncludebenmarginaccount is placed into the query only at this point.
                    lcSql = lcSql + StringTable.Get(14410177) + tnIncludebenmarginaccount + StringTable.Get(26674);
                    lcSql = lcSql + StringTable.Get(14410307) + StringTable.Get(14410388);
                    // Both arms add tdMarketdate the same way. They differ only in the first
                    // fragment of the step before it, chosen by tnEntireClientDetails.
                    if (tnEntireClientDetails == 1)
                    {
                        lcSql = lcSql + StringTable.Get(1687121) + StringTable.Get(14410505) + StringTable.Get(14410628);
                        lcSql = lcSql + StringTable.Get(441879) + tdMarketdate.ToString("dd-MMM-yyyy") + StringTable.Get(27717);
                    }
                    else
                    {
                        lcSql = lcSql + StringTable.Get(14410735) + StringTable.Get(14410505) + StringTable.Get(14410628);
                        lcSql = lcSql + StringTable.Get(441879) + tdMarketdate.ToString("dd-MMM-yyyy") + StringTable.Get(27717);
                    }
                    lcSql = lcSql + StringTable.Get(11020504);
                    lcSql = lcSql + StringTable.Get(14410826) + loLdcommon.gcFirmnumber + StringTable.Get(8864);
                    lcSql = lcSql + StringTable.Get(14410911);
                    if (tnExcludesebiexceptional == 1)
                    {
                        lcSql = lcSql + StringTable.Get(14404943) + StringTable.Get(14411026) + StringTable.Get(14411166);
                    }
                    lcSql = lcSql + StringTable.Get(408187) + loLdcommon.gcFirmnumber + StringTable.Get(8864);
                    // Only this branch has this step. The first character of the quote-doubled
                    // tcOperation is compared with a fragment, and when it matches one more clause
                    // is added. An empty tcOperation throws on Substring and ends in the catch
                    // block.
                    if (tcOperation.Substring(0, 1) == StringTable.Get(568771))
                    {
                        lcSql = lcSql + StringTable.Get(14411308);
                    }
                    if (tnExcludesebiexceptional == 1)
                    {
                        lcSql = lcSql + StringTable.Get(14340178);
                    }
                    // tnEntireClientDetails chooses the date used at this point: tdHoldingdate
                    // when it is 1, tdTransactiondate otherwise. The surrounding fragments are the
                    // same in both cases.
                    if (tnEntireClientDetails == 1)
                    {
                        lcSql = lcSql + StringTable.Get(14411476) + tdHoldingdate.ToString("dd-MMM-yyyy") + StringTable.Get(1706228);
                    }
                    else
                    {
                        lcSql = lcSql + StringTable.Get(14411476) + tdTransactiondate.ToString("dd-MMM-yyyy") + StringTable.Get(1706228);
                    }
                    // tdFuturedate and tnFutureflag are placed in two steps in a row, so the date
                    // is always present whatever the flag value.
                    lcSql = lcSql + StringTable.Get(14411569) + tdFuturedate.ToString("dd-MMM-yyyy") + StringTable.Get(248299);
                    lcSql = lcSql + StringTable.Get(14411656) + tnFutureflag + StringTable.Get(14411689);
                    // Only this branch adds this fragment before the sub-branch step.
                    lcSql = lcSql + StringTable.Get(1863255);
                    // The sub-branch text is changed before use: each occurrence of one fragment
                    // is replaced by another, so the same built text can fit this part of the
                    // query. An empty lcSubbranchho adds nothing after fragment 2095286.
                    lcSql = lcSql + StringTable.Get(2095286) + lcSubbranchho.Replace(StringTable.Get(3189125), StringTable.Get(7092698));
                    // Second client filter piece, lcStartclientname, placed in this middle
                    // subquery and again in the optional block below.
                    lcSql = lcSql + StringTable.Get(5262) + lcStartclientname;
                    if (!string.IsNullOrEmpty(tcStartclientname) && !string.IsNullOrEmpty(tcEndclientname))
                    {
                        lcSql = lcSql + StringTable.Get(457661) + tcStartclientname + StringTable.Get(8864);
                        lcSql = lcSql + StringTable.Get(457708) + tcEndclientname + StringTable.Get(8864);
                    }
                    lcSql = lcSql + StringTable.Get(14411752) + StringTable.Get(14411835) + StringTable.Get(14411912)
                        + StringTable.Get(14412015) + StringTable.Get(14412096);
                    // Extra block for when both tnIncludebentopoolstk and tnEntireClientDetails
                    // are 1. It repeats the firm, market-date, sub-branch and client filters
                    // inside itself, and is the only place that uses tdBentopoolstartdate and
                    // tdBentopoolenddate.
                    if (tnIncludebentopoolstk == 1 && tnEntireClientDetails == 1)
                    {
                        lcSql = lcSql + StringTable.Get(1455163) + StringTable.Get(14412203) + StringTable.Get(14412308) + StringTable.Get(14412401)
                            + StringTable.Get(14412502) + StringTable.Get(14412603) + StringTable.Get(14412718) + StringTable.Get(7164683)
                            + StringTable.Get(14336769) + StringTable.Get(14336858) + StringTable.Get(14338666) + StringTable.Get(14338804)
                            + StringTable.Get(14338956) + StringTable.Get(11020504);
                        lcSql = lcSql + StringTable.Get(14410826) + loLdcommon.gcFirmnumber + StringTable.Get(8864);
                        lcSql = lcSql + StringTable.Get(14410911) + StringTable.Get(9095507) + StringTable.Get(14339110)
                            + StringTable.Get(1260072) + StringTable.Get(14339231) + StringTable.Get(1260296);
                        lcSql = lcSql + StringTable.Get(14412882) + StringTable.Get(14412997) + StringTable.Get(14410628);
                        lcSql = lcSql + StringTable.Get(441879) + tdMarketdate.ToString("dd-MMM-yyyy") + StringTable.Get(27717);
                        lcSql = lcSql + StringTable.Get(1778296) + loLdcommon.gcFirmnumber + StringTable.Get(8864);
                        lcSql = lcSql + StringTable.Get(14339342) + StringTable.Get(14339423);
                        // The two bentopool dates are closed with fragment 2010 instead of 27717,
                        // unlike most earlier dates.
                        lcSql = lcSql + StringTable.Get(14339506) + tdBentopoolstartdate.ToString("dd-MMM-yyyy") + StringTable.Get(2010);
                        lcSql = lcSql + StringTable.Get(10854200) + tdBentopoolenddate.ToString("dd-MMM-yyyy") + StringTable.Get(2010);
                        lcSql = lcSql + StringTable.Get(14339595) + StringTable.Get(14339656) + StringTable.Get(8029641) + StringTable.Get(14339719)
                            + StringTable.Get(14339820) + StringTable.Get(14339913) + StringTable.Get(14340004);
                        lcSql = lcSql + StringTable.Get(14340089) + tdTransactiondate.ToString("dd-MMM-yyyy") + StringTable.Get(2010);
                        lcSql = lcSql + StringTable.Get(14340178);
                        lcSql = lcSql + StringTable.Get(2095286) + lcSubbranchho.Replace(StringTable.Get(3189125), StringTable.Get(7092698));
                        lcSql = lcSql + StringTable.Get(5262) + lcStartclientname;
                        if (!string.IsNullOrEmpty(tcStartclientname) && !string.IsNullOrEmpty(tcEndclientname))
                        {
                            lcSql = lcSql + StringTable.Get(457661) + tcStartclientname + StringTable.Get(8864);
                            lcSql = lcSql + StringTable.Get(457708) + tcEndclientname + StringTable.Get(8864);
                        }
                        lcSql = lcSql + StringTable.Get(14411752) + StringTable.Get(14411835) + StringTable.Get(14411912)
                            + StringTable.Get(14412015) + StringTable.Get(14413556);
                    }
                    // Added whether or not the optional block ran, so it does not depend on the
                    // two flags.
                    lcSql = lcSql + StringTable.Get(65466);
                    if (tnIncludebentopoolstk == 1 && tnEntireClientDetails == 1)
                    {
                        lcSql = lcSql + StringTable.Get(14413633) + StringTable.Get(14413668) + StringTable.Get(14413785) + StringTable.Get(14413890)
                            + StringTable.Get(14413999) + StringTable.Get(14414118) + StringTable.Get(14414215) + StringTable.Get(14414340)
                            + StringTable.Get(38639) + StringTable.Get(14414425) + StringTable.Get(14414518) + StringTable.Get(14414605)
                            + StringTable.Get(14414694) + StringTable.Get(36354);
                    }
                    lcSql = lcSql + StringTable.Get(14414775) + StringTable.Get(14414822) + StringTable.Get(14414960) + StringTable.Get(14415102)
                        + StringTable.Get(14415236) + StringTable.Get(14415357) + StringTable.Get(14415478) + StringTable.Get(291925)
                        + StringTable.Get(14415579) + StringTable.Get(14415741) + StringTable.Get(14415937) + StringTable.Get(291925)
                        + StringTable.Get(14415579) + StringTable.Get(14416038) + StringTable.Get(14416234) + StringTable.Get(291925)
                        + StringTable.Get(14416398) + StringTable.Get(14416560) + StringTable.Get(14416756) + StringTable.Get(14416883)
                        + StringTable.Get(14417031) + StringTable.Get(14417158) + StringTable.Get(14417314) + StringTable.Get(14417415)
                        + StringTable.Get(14417623) + StringTable.Get(14417736) + StringTable.Get(14417861) + StringTable.Get(14418043)
                        + StringTable.Get(14418229) + StringTable.Get(11975240) + StringTable.Get(14418407) + StringTable.Get(14418579);
                    // tdMarketdate is used again here, closed with fragment 2454889.
                    lcSql = lcSql + StringTable.Get(14344555) + tdMarketdate.ToString("dd-MMM-yyyy") + StringTable.Get(2454889);
                    lcSql = lcSql + StringTable.Get(14418737) + StringTable.Get(14418848) + StringTable.Get(14419024)
                        + StringTable.Get(14419204) + StringTable.Get(401738);
                    lcSql = lcSql + StringTable.Get(13047899) + loLdcommon.gcFirmnumber + StringTable.Get(8864);
                    lcSql = lcSql + StringTable.Get(14419309);
                    lcSql = lcSql + StringTable.Get(14344668) + loLdcommon.gcFirmnumber + StringTable.Get(8864);
                    lcSql = lcSql + StringTable.Get(14419457) + tdTransactiondate.ToString("dd-MMM-yyyy") + StringTable.Get(2454889);
                    lcSql = lcSql + StringTable.Get(5262) + lcClientfilter;
                    if (!string.IsNullOrEmpty(tcStartclientname) && !string.IsNullOrEmpty(tcEndclientname))
                    {
                        lcSql = lcSql + StringTable.Get(457661) + tcStartclientname + StringTable.Get(8864);
                        lcSql = lcSql + StringTable.Get(457708) + tcEndclientname + StringTable.Get(8864);
                    }
                    lcSql = lcSql + StringTable.Get(31290) + StringTable.Get(14419570) + StringTable.Get(14419621) + StringTable.Get(13018659)
                        + StringTable.Get(14419732) + StringTable.Get(14419857) + StringTable.Get(7858596) + StringTable.Get(14419962)
                        + StringTable.Get(14420035) + StringTable.Get(13018659) + StringTable.Get(14420112) + StringTable.Get(14419857)
                        + StringTable.Get(7858596) + StringTable.Get(14419962) + StringTable.Get(14420235) + StringTable.Get(14420312)
                        + StringTable.Get(1708595) + StringTable.Get(14420381) + StringTable.Get(14350545) + StringTable.Get(14350594)
                        + StringTable.Get(14350740) + StringTable.Get(14350859) + StringTable.Get(14350964) + StringTable.Get(14351128);
                    lcSql = lcSql + StringTable.Get(14351276) + loLdcommon.gcFirmnumber + StringTable.Get(8864);
                    lcSql = lcSql + StringTable.Get(15616) + lcExpirymarket + StringTable.Get(14351387);
                    lcSql = lcSql + StringTable.Get(14068885) + StringTable.Get(14420521) + StringTable.Get(14420620) + StringTable.Get(398684)
                        + StringTable.Get(886399) + StringTable.Get(14420719) + StringTable.Get(14420834) + StringTable.Get(14420990)
                        + StringTable.Get(14421146) + StringTable.Get(14421302) + StringTable.Get(14421442) + StringTable.Get(14421561)
                        + StringTable.Get(14421713) + StringTable.Get(14421853) + StringTable.Get(14421993) + StringTable.Get(14422133)
                        + StringTable.Get(14422269) + StringTable.Get(14422417) + StringTable.Get(14422573) + StringTable.Get(14422719)
                        + StringTable.Get(14422832) + StringTable.Get(14422972) + StringTable.Get(14423087) + StringTable.Get(14423247)
                        + StringTable.Get(14423401) + StringTable.Get(14423575) + StringTable.Get(14423749) + StringTable.Get(14423923)
                        + StringTable.Get(14424081) + StringTable.Get(14424219) + StringTable.Get(14424389) + StringTable.Get(14451305)
                        + StringTable.Get(14451396) + StringTable.Get(14451495) + StringTable.Get(14424551) + StringTable.Get(14424662)
                        + StringTable.Get(14424763) + StringTable.Get(14424864) + StringTable.Get(14424963) + StringTable.Get(14425062)
                        + StringTable.Get(14425163) + StringTable.Get(14425272) + StringTable.Get(14425379) + StringTable.Get(14425561)
                        + StringTable.Get(14425676) + StringTable.Get(14425816) + StringTable.Get(14425917) + StringTable.Get(14426053)
                        + StringTable.Get(14426180) + StringTable.Get(14426269) + StringTable.Get(14426382);
                    // tnEntireClientDetails 1 picks a six-fragment step and any other value picks
                    // a five-fragment step.
                    if (tnEntireClientDetails == 1)
                    {
                        lcSql = lcSql + StringTable.Get(14426457) + StringTable.Get(14426540) + StringTable.Get(14426661)
                            + StringTable.Get(14426760) + StringTable.Get(14426887) + StringTable.Get(14427006);
                    }
                    else
                    {
                        lcSql = lcSql + StringTable.Get(14427077) + StringTable.Get(14427162) + StringTable.Get(14427285)
                            + StringTable.Get(14427376) + StringTable.Get(14427506);
                    }
                    lcSql = lcSql + StringTable.Get(401738);
                    lcSql = lcSql + StringTable.Get(9048285) + loLdcommon.gcFirmnumber + StringTable.Get(8864);
                    lcSql = lcSql + StringTable.Get(14427627);
                    // This step is added only when tnEntireClientDetails is exactly 0, so a value
                    // such as 2 gets the else step at 385 but skips this one.
                    if (tnEntireClientDetails == 0)
                    {
                        lcSql = lcSql + StringTable.Get(14427803) + StringTable.Get(14427904) + StringTable.Get(14428038)
                            + StringTable.Get(14428194) + StringTable.Get(14428342);
                    }
                    lcSql = lcSql + StringTable.Get(10423672) + StringTable.Get(14428592);
                    lcSql = lcSql + StringTable.Get(1631927) + loLdcommon.gcFirmnumber + StringTable.Get(8864);
                    lcSql = lcSql + StringTable.Get(14428711);
                    lcSql = lcSql + StringTable.Get(14428853) + loLdcommon.gcFirmnumber + StringTable.Get(8864);
                    lcSql = lcSql + StringTable.Get(14428962);
                    // tnSegmentactivation adds its two fragments only when it equals 1.
                    if (tnSegmentactivation == 1)
                    {
                        lcSql = lcSql + StringTable.Get(14429098) + StringTable.Get(14429205);
                    }
                    lcSql = lcSql + StringTable.Get(14451596);
                    lcSql = lcSql + StringTable.Get(14451705) + loLdcommon.gcFirmnumber + StringTable.Get(8864);
                    lcSql = lcSql + StringTable.Get(14451806) + StringTable.Get(6173368);
                    lcSql = lcSql + StringTable.Get(14375002) + loLdcommon.gcFirmnumber + StringTable.Get(8864);
                    lcSql = lcSql + StringTable.Get(14429399);
                    // tnIgnoreeconfirm has three outcomes: 1 adds one fragment, 2 adds another,
                    // and any other value adds nothing, leaving the query without either.
                    if (tnIgnoreeconfirm == 1)
                    {
                        lcSql = lcSql + StringTable.Get(11597940);
                    }
                    else if (tnIgnoreeconfirm == 2)
                    {
                        lcSql = lcSql + StringTable.Get(11598031);
                    }
                    lcSql = lcSql + StringTable.Get(14429510);
                    lcSql = lcSql + StringTable.Get(14429633) + loLdcommon.gcFirmnumber + StringTable.Get(8864);
                    // The query ends with a last transaction-date restriction and closing
                    // fragments. The text is then complete and no further step changes it.
                    lcSql = lcSql + StringTable.Get(14429736) + tdTransactiondate.ToString("dd-MMM-yyyy") + StringTable.Get(2454889);
                    lcSql = lcSql + StringTable.Get(554651) + StringTable.Get(14429866) + StringTable.Get(14429921);
                }
                else
                {
                    lcSql = lcSql + StringTable.Get(14401883) + StringTable.Get(398360) + StringTable.Get(14402062) + StringTable.Get(398684)
                        + StringTable.Get(14402155) + StringTable.Get(8633221) + StringTable.Get(14402291) + StringTable.Get(14402402)
                        + StringTable.Get(14402544) + StringTable.Get(14255856) + StringTable.Get(14402678) + StringTable.Get(14402818)
                        + StringTable.Get(14402972) + StringTable.Get(14403112);
                    lcSql = lcSql + StringTable.Get(14403270) + tnIncludemarginaccount + StringTable.Get(14403317);
                    // The financial year follows fragment 4565416 here, not the 8651674 of the
                    // other branch.
                    lcSql = lcSql + StringTable.Get(4565416) + loLdcommon.gnFinancialyear + StringTable.Get(5262);
                    lcSql = lcSql + StringTable.Get(14403382) + StringTable.Get(14403530) + StringTable.Get(14403686);
                    if (tnExcludesebiexceptional == 1)
                    {
                        lcSql = lcSql + StringTable.Get(14403844) + StringTable.Get(14403967) + StringTable.Get(14404111);
                    }
                    lcSql = lcSql + StringTable.Get(14404251) + loLdcommon.gcFirmnumber + StringTable.Get(8864);
                    lcSql = lcSql + StringTable.Get(11965605) + tdTransactiondate.ToString("dd-MMM-yyyy") + StringTable.Get(27717);
                    lcSql = lcSql + StringTable.Get(14330923);
                    lcSql = lcSql + StringTable.Get(14331111) + tnRecomade + StringTable.Get(14257754);
                    lcSql = lcSql + StringTable.Get(14331303) + tnRecomade + StringTable.Get(14257951);
                    lcSql = lcSql + StringTable.Get(14331495) + tnReconciledbalanceonly + StringTable.Get(6141483) + tnReconciledbalanceonly + StringTable.Get(26674);
                    lcSql = lcSql + StringTable.Get(5262) + lcEndclientname;
                    if (!string.IsNullOrEmpty(tcStartclientname) && !string.IsNullOrEmpty(tcEndclientname))
                    {
                        lcSql = lcSql + StringTable.Get(457661) + tcStartclientname + StringTable.Get(8864);
                        lcSql = lcSql + StringTable.Get(457708) + tcEndclientname + StringTable.Get(8864);
                    }
                    lcSql = lcSql + StringTable.Get(14404326);
                    if (tnExcludesebiexceptional == 1)
                    {
                        lcSql = lcSql + StringTable.Get(14340178);
                    }
                    // Same as the other branch except for one key in the middle (14431019 here,
                    // 14404646 there).
                    lcSql = lcSql + StringTable.Get(1721566) + StringTable.Get(14332793) + StringTable.Get(14404453) + StringTable.Get(14404518)
                        + StringTable.Get(14404591) + StringTable.Get(14431019) + StringTable.Get(14404745) + StringTable.Get(14404860);
                    if (tnExcludesebiexceptional == 1)
                    {
                        lcSql = lcSql + StringTable.Get(14404943) + StringTable.Get(14405070) + StringTable.Get(14405220);
                    }
                    lcSql = lcSql + StringTable.Get(8660319) + loLdcommon.gcFirmnumber + StringTable.Get(8864);
                    lcSql = lcSql + StringTable.Get(14405366);
                    lcSql = lcSql + StringTable.Get(8660509) + tdTransactiondate.ToString("dd-MMM-yyyy") + StringTable.Get(27717);
                    lcSql = lcSql + StringTable.Get(14405459) + tdTransactiondate.ToString("dd-MMM-yyyy") + StringTable.Get(27717);
                    if (tnExcludesebiexceptional == 1)
                    {
                        lcSql = lcSql + StringTable.Get(14340178);
                    }
                    lcSql = lcSql + StringTable.Get(14405570) + StringTable.Get(14405611) + StringTable.Get(14405696)
                        + StringTable.Get(9021431) + StringTable.Get(14405747) + StringTable.Get(14406031);
                    if (tnExcludesebiexceptional == 1)
                    {
                        lcSql = lcSql + StringTable.Get(14404943) + StringTable.Get(14406130) + StringTable.Get(14406290);
                    }
                    lcSql = lcSql + StringTable.Get(14406450) + loLdcommon.gcFirmnumber + StringTable.Get(8864);
                    lcSql = lcSql + StringTable.Get(14406555) + tdSpandate.ToString("dd-MMM-yyyy") + StringTable.Get(27717);
                    if (tnExcludesebiexceptional == 1)
                    {
                        lcSql = lcSql + StringTable.Get(14406674);
                    }
                    lcSql = lcSql + StringTable.Get(9601456) + StringTable.Get(14406793) + StringTable.Get(14406894) + StringTable.Get(14406941)
                        + StringTable.Get(14407046) + StringTable.Get(14407151) + StringTable.Get(14407254) + StringTable.Get(11584);
                    lcSql = lcSql + StringTable.Get(14407404) + tnIncludemarginaccount + StringTable.Get(1721820);
                    lcSql = lcSql + StringTable.Get(14407477) + StringTable.Get(14407609) + StringTable.Get(460702) + StringTable.Get(14407680)
                        + StringTable.Get(14407767) + StringTable.Get(14407852) + StringTable.Get(14407963) + StringTable.Get(14408111)
                        + StringTable.Get(14408214) + StringTable.Get(2400215) + StringTable.Get(14408364) + StringTable.Get(14408407)
                        + StringTable.Get(14408494) + StringTable.Get(14408597);
                    lcSql = lcSql + StringTable.Get(1193605) + loLdcommon.gcFirmnumber + StringTable.Get(8864);
                    lcSql = lcSql + StringTable.Get(1193688) + StringTable.Get(14408656) + StringTable.Get(14348683) + StringTable.Get(14408767);
                    if (tnIncludebentopoolstk == 1 && tnEntireClientDetails == 1)
                    {
                        lcSql = lcSql + StringTable.Get(14408838);
                    }
                    else
                    {
                        lcSql = lcSql + StringTable.Get(14408895);
                    }
                    lcSql = lcSql + StringTable.Get(14408940) + StringTable.Get(14409047) + StringTable.Get(14409142) + StringTable.Get(14409245)
                        + StringTable.Get(14409379) + StringTable.Get(14409496) + StringTable.Get(4387608) + StringTable.Get(14409692)
                        + StringTable.Get(14409793) + StringTable.Get(14409931) + StringTable.Get(14410050);
                    lcSql = lcSql + StringTable.Get(14410177) + tnIncludebenmarginaccount + StringTable.Get(26674);
                    lcSql = lcSql + StringTable.Get(14410307) + StringTable.Get(14410388);
                    if (tnEntireClientDetails == 1)
                    {
                        lcSql = lcSql + StringTable.Get(1687121) + StringTable.Get(14410505) + StringTable.Get(14410628);
                        lcSql = lcSql + StringTable.Get(441879) + tdMarketdate.ToString("dd-MMM-yyyy") + StringTable.Get(27717);
                    }
                    else
                    {
                        lcSql = lcSql + StringTable.Get(14410735) + StringTable.Get(14410505) + StringTable.Get(14410628);
                        lcSql = lcSql + StringTable.Get(441879) + tdMarketdate.ToString("dd-MMM-yyyy") + StringTable.Get(27717);
                    }
                    lcSql = lcSql + StringTable.Get(11020504);
                    lcSql = lcSql + StringTable.Get(14410826) + loLdcommon.gcFirmnumber + StringTable.Get(8864);
                    lcSql = lcSql + StringTable.Get(14410911);
                    if (tnExcludesebiexceptional == 1)
                    {
                        lcSql = lcSql + StringTable.Get(14404943) + StringTable.Get(14411026) + StringTable.Get(14411166);
                    }
                    lcSql = lcSql + StringTable.Get(408187) + loLdcommon.gcFirmnumber + StringTable.Get(8864);
                    if (tnExcludesebiexceptional == 1)
                    {
                        lcSql = lcSql + StringTable.Get(14340178);
                    }
                    if (tnEntireClientDetails == 1)
                    {
                        lcSql = lcSql + StringTable.Get(14411476) + tdHoldingdate.ToString("dd-MMM-yyyy") + StringTable.Get(1706228);
                    }
                    else
                    {
                        lcSql = lcSql + StringTable.Get(14411476) + tdTransactiondate.ToString("dd-MMM-yyyy") + StringTable.Get(1706228);
                    }
                    lcSql = lcSql + StringTable.Get(14411569) + tdFuturedate.ToString("dd-MMM-yyyy") + StringTable.Get(248299);
                    lcSql = lcSql + StringTable.Get(14411656) + tnFutureflag + StringTable.Get(14411689);
                    lcSql = lcSql + StringTable.Get(2095286) + lcSubbranchho.Replace(StringTable.Get(3189125), StringTable.Get(7092698));
                    lcSql = lcSql + StringTable.Get(5262) + lcStartclientname;
                    if (!string.IsNullOrEmpty(tcStartclientname) && !string.IsNullOrEmpty(tcEndclientname))
                    {
                        lcSql = lcSql + StringTable.Get(457661) + tcStartclientname + StringTable.Get(8864);
                        lcSql = lcSql + StringTable.Get(457708) + tcEndclientname + StringTable.Get(8864);
                    }
                    lcSql = lcSql + StringTable.Get(14411752) + StringTable.Get(14411835) + StringTable.Get(14411912)
                        + StringTable.Get(14412015) + StringTable.Get(14412096);
                    if (tnIncludebentopoolstk == 1 && tnEntireClientDetails == 1)
                    {
                        // Unlike the other branch, this block does not end with the firm-number
                        // step and does not add fragment 8029641 later, so the two optional blocks
                        // are not the same text.
                        lcSql = lcSql + StringTable.Get(1455163) + StringTable.Get(14412203) + StringTable.Get(14412308) + StringTable.Get(14412401)
                            + StringTable.Get(14412502) + StringTable.Get(14412603) + StringTable.Get(14412718) + StringTable.Get(7164683)
                            + StringTable.Get(14336769) + StringTable.Get(14336858) + StringTable.Get(14338666) + StringTable.Get(14338804)
                            + StringTable.Get(14338956);
                        lcSql = lcSql + StringTable.Get(9095507) + StringTable.Get(14339110) + StringTable.Get(1260072)
                            + StringTable.Get(14339231) + StringTable.Get(1260296);
                        lcSql = lcSql + StringTable.Get(14412882) + StringTable.Get(14412997) + StringTable.Get(14410628);
                        lcSql = lcSql + StringTable.Get(441879) + tdMarketdate.ToString("dd-MMM-yyyy") + StringTable.Get(27717);
                        lcSql = lcSql + StringTable.Get(1778296) + loLdcommon.gcFirmnumber + StringTable.Get(8864);
                        lcSql = lcSql + StringTable.Get(14339342) + StringTable.Get(14339423);
                        lcSql = lcSql + StringTable.Get(14339506) + tdBentopoolstartdate.ToString("dd-MMM-yyyy") + StringTable.Get(2010);
                        lcSql = lcSql + StringTable.Get(10854200) + tdBentopoolenddate.ToString("dd-MMM-yyyy") + StringTable.Get(2010);
                        lcSql = lcSql + StringTable.Get(14339595) + StringTable.Get(14339656) + StringTable.Get(14339719)
                            + StringTable.Get(14339820) + StringTable.Get(14339913) + StringTable.Get(14340004);
                        lcSql = lcSql + StringTable.Get(14340089) + tdTransactiondate.ToString("dd-MMM-yyyy") + StringTable.Get(2010);
                        lcSql = lcSql + StringTable.Get(14340178);
                        lcSql = lcSql + StringTable.Get(2095286) + lcSubbranchho.Replace(StringTable.Get(3189125), StringTable.Get(7092698));
                        lcSql = lcSql + StringTable.Get(5262) + lcStartclientname;
                        if (!string.IsNullOrEmpty(tcStartclientname) && !string.IsNullOrEmpty(tcEndclientname))
                        {
                            lcSql = lcSql + StringTable.Get(457661) + tcStartclientname + StringTable.Get(8864);
                            lcSql = lcSql + StringTable.Get(457708) + tcEndclientname + StringTable.Get(8864);
                        }
                        lcSql = lcSql + StringTable.Get(14411752) + StringTable.Get(14411835) + StringTable.Get(14411912)
                            + StringTable.Get(14412015) + StringTable.Get(14413556);
                    }
                    lcSql = lcSql + StringTable.Get(65466);
                    if (tnIncludebentopoolstk == 1 && tnEntireClientDetails == 1)
                    {
                        lcSql = lcSql + StringTable.Get(14413633) + StringTable.Get(14413668) + StringTable.Get(14413785) + StringTable.Get(14413890)
                            + StringTable.Get(14413999) + StringTable.Get(14414118) + StringTable.Get(14414215) + StringTable.Get(14414340)
                            + StringTable.Get(38639) + StringTable.Get(14414425) + StringTable.Get(14414518) + StringTable.Get(14414605)
                            + StringTable.Get(14414694) + StringTable.Get(36354);
                    }
                    // Only this branch has this step. It adds a firm-number restriction closed
                    // with fragment 242985, then a transaction-date restriction closed with 2010,
                    // before the section shared with the other branch.
                    lcSql = lcSql + StringTable.Get(14341182) + StringTable.Get(14341233) + StringTable.Get(14341367)
                        + StringTable.Get(14341499) + StringTable.Get(14341643) + StringTable.Get(14341825);
                    lcSql = lcSql + StringTable.Get(14341957) + loLdcommon.gcFirmnumber + StringTable.Get(242985);
                    lcSql = lcSql + StringTable.Get(14342078);
                    lcSql = lcSql + StringTable.Get(2664578) + tdTransactiondate.ToString("dd-MMM-yyyy") + StringTable.Get(2010);
                    lcSql = lcSql + StringTable.Get(14342203) + StringTable.Get(14342312) + StringTable.Get(14342421) + StringTable.Get(146897)
                        + StringTable.Get(14414775) + StringTable.Get(14431157) + StringTable.Get(14431301) + StringTable.Get(14431465)
                        + StringTable.Get(14431605) + StringTable.Get(14431755) + StringTable.Get(14431973) + StringTable.Get(291925)
                        + StringTable.Get(14432084) + StringTable.Get(14432252) + StringTable.Get(14432454) + StringTable.Get(291925)
                        + StringTable.Get(14432084) + StringTable.Get(14432584) + StringTable.Get(14432786) + StringTable.Get(14432911)
                        + StringTable.Get(291925) + StringTable.Get(14432084) + StringTable.Get(14433045) + StringTable.Get(14433247)
                        + StringTable.Get(14433354) + StringTable.Get(14433614) + StringTable.Get(14433727) + StringTable.Get(14433985)
                        + StringTable.Get(14434066) + StringTable.Get(1453986) + StringTable.Get(14434280) + StringTable.Get(14434414)
                        + StringTable.Get(14434594) + StringTable.Get(14434772) + StringTable.Get(11975240) + StringTable.Get(14434962)
                        + StringTable.Get(14435140);
                    lcSql = lcSql + StringTable.Get(14344555) + tdMarketdate.ToString("dd-MMM-yyyy") + StringTable.Get(2454889);
                    lcSql = lcSql + StringTable.Get(14435304) + StringTable.Get(14435375) + StringTable.Get(14435541) + StringTable.Get(401738);
                    lcSql = lcSql + StringTable.Get(13047899) + loLdcommon.gcFirmnumber + StringTable.Get(8864);
                    lcSql = lcSql + StringTable.Get(14435701);
                    lcSql = lcSql + StringTable.Get(14435855) + loLdcommon.gcFirmnumber + StringTable.Get(8864);
                    lcSql = lcSql + StringTable.Get(14435962) + tdTransactiondate.ToString("dd-MMM-yyyy") + StringTable.Get(2454889);
                    lcSql = lcSql + StringTable.Get(5262) + lcClientfilter;
                    if (!string.IsNullOrEmpty(tcStartclientname) && !string.IsNullOrEmpty(tcEndclientname))
                    {
                        lcSql = lcSql + StringTable.Get(457661) + tcStartclientname + StringTable.Get(8864);
                        lcSql = lcSql + StringTable.Get(457708) + tcEndclientname + StringTable.Get(8864);
                    }
                    lcSql = lcSql + StringTable.Get(31290) + StringTable.Get(14419570) + StringTable.Get(14419621) + StringTable.Get(13018659)
                        + StringTable.Get(14419732) + StringTable.Get(14419857) + StringTable.Get(7858596) + StringTable.Get(14419962)
                        + StringTable.Get(14420035) + StringTable.Get(13018659) + StringTable.Get(14420112) + StringTable.Get(14419857)
                        + StringTable.Get(7858596) + StringTable.Get(14419962) + StringTable.Get(14420235) + StringTable.Get(14420312)
                        + StringTable.Get(1708595) + StringTable.Get(14420381) + StringTable.Get(14350545) + StringTable.Get(14350594)
                        + StringTable.Get(14350740) + StringTable.Get(14350859) + StringTable.Get(14350964) + StringTable.Get(14351128);
                    lcSql = lcSql + StringTable.Get(14351276) + loLdcommon.gcFirmnumber + StringTable.Get(8864);
                    lcSql = lcSql + StringTable.Get(15616) + lcExpirymarket + StringTable.Get(14351387);
                    // Almost the same as the long step in the other branch, but a few fragment
                    // keys differ and the 14451305 to 14451495 group sits at a different position,
                    // so the two cannot be treated as one.
                    lcSql = lcSql + StringTable.Get(14068885) + StringTable.Get(14420521) + StringTable.Get(14420620) + StringTable.Get(398684)
                        + StringTable.Get(6928354) + StringTable.Get(14420719) + StringTable.Get(14420834) + StringTable.Get(14420990)
                        + StringTable.Get(14421146) + StringTable.Get(14421302) + StringTable.Get(14421442) + StringTable.Get(14421561)
                        + StringTable.Get(14421713) + StringTable.Get(14421853) + StringTable.Get(14421993) + StringTable.Get(14422133)
                        + StringTable.Get(14422269) + StringTable.Get(14422417) + StringTable.Get(14451305) + StringTable.Get(14451396)
                        + StringTable.Get(14451495) + StringTable.Get(14422573) + StringTable.Get(14422719) + StringTable.Get(14422832)
                        + StringTable.Get(14422972) + StringTable.Get(14423087) + StringTable.Get(14423247) + StringTable.Get(14423401)
                        + StringTable.Get(14423575) + StringTable.Get(14423749) + StringTable.Get(14423923) + StringTable.Get(14424081)
                        + StringTable.Get(14424219) + StringTable.Get(14424389) + StringTable.Get(14424551) + StringTable.Get(14424662)
                        + StringTable.Get(14424763) + StringTable.Get(14424864) + StringTable.Get(14424963) + StringTable.Get(14425062)
                        + StringTable.Get(14425163) + StringTable.Get(14425272) + StringTable.Get(14425379) + StringTable.Get(14425561)
                        + StringTable.Get(14436094) + StringTable.Get(14425816) + StringTable.Get(14425917) + StringTable.Get(14426053)
                        + StringTable.Get(14426180) + StringTable.Get(14426269) + StringTable.Get(14426382);
                    if (tnEntireClientDetails == 1)
                    {
                        lcSql = lcSql + StringTable.Get(14426457) + StringTable.Get(14426540) + StringTable.Get(14426661)
                            + StringTable.Get(14426760) + StringTable.Get(14426887) + StringTable.Get(14427006);
                    }
                    else
                    {
                        lcSql = lcSql + StringTable.Get(14427077) + StringTable.Get(14427162) + StringTable.Get(14427285)
                            + StringTable.Get(14427376) + StringTable.Get(14427506);
                    }
                    lcSql = lcSql + StringTable.Get(401738);
                    lcSql = lcSql + StringTable.Get(9048285) + loLdcommon.gcFirmnumber + StringTable.Get(8864);
                    lcSql = lcSql + StringTable.Get(14427627);
                    if (tnEntireClientDetails == 0)
                    {
                        lcSql = lcSql + StringTable.Get(14427803) + StringTable.Get(14427904) + StringTable.Get(14428038)
                            + StringTable.Get(14428194) + StringTable.Get(14428342);
                    }
                    lcSql = lcSql + StringTable.Get(10423672) + StringTable.Get(14428592);
                    lcSql = lcSql + StringTable.Get(1631927) + loLdcommon.gcFirmnumber + StringTable.Get(8864);
                    lcSql = lcSql + StringTable.Get(14428711);
                    lcSql = lcSql + StringTable.Get(14428853) + loLdcommon.gcFirmnumber + StringTable.Get(8864);
                    lcSql = lcSql + StringTable.Get(14428962);
                    if (tnSegmentactivation == 1)
                    {
                        lcSql = lcSql + StringTable.Get(14429098) + StringTable.Get(14429205);
                    }
                    lcSql = lcSql + StringTable.Get(14451596);
                    lcSql = lcSql + StringTable.Get(14451705) + loLdcommon.gcFirmnumber + StringTable.Get(8864);
                    lcSql = lcSql + StringTable.Get(14451806) + StringTable.Get(6173368);
                    lcSql = lcSql + StringTable.Get(14375002) + loLdcommon.gcFirmnumber + StringTable.Get(8864);
                    lcSql = lcSql + StringTable.Get(14429399);
                    if (tnIgnoreeconfirm == 1)
                    {
                        lcSql = lcSql + StringTable.Get(11597940);
                    }
                    else if (tnIgnoreeconfirm == 2)
                    {
                        lcSql = lcSql + StringTable.Get(11598031);
                    }
                    lcSql = lcSql + StringTable.Get(14429510);
                    lcSql = lcSql + StringTable.Get(14429633) + loLdcommon.gcFirmnumber + StringTable.Get(8864);
                    lcSql = lcSql + StringTable.Get(14429736) + tdTransactiondate.ToString("dd-MMM-yyyy") + StringTable.Get(2454889);
                    lcSql = lcSql + StringTable.Get(554651) + StringTable.Get(14429866) + StringTable.Get(14429921);
                }

                // The adapter is stored in the shared loLdcommon.moDataadapter field, which
                // replaces any adapter left there by earlier calls. It runs on the connection
                // checked at the top of the method.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                // Fill loads every row of the composed query into loTbl. A database error here,
                // such as bad SQL text or a missing object, is thrown and handled by the catch
                // block.
                loLdcommon.moDataadapter.Fill(loTbl);

                // An empty result is treated as a user-facing failure, not an empty report: the
                // message is set, the connection is closed and null is returned, so callers must
                // check for null.
                if (loTbl.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "There is no pledge detail available for the selected criteria.";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // This table is both the layout of the output and its starting content. The second
                // query sets its columns, and any rows that query returns stay ahead of the rows
                // added below.
                loBeapesentryreport = new DataTable();

                // This query takes no caller values. It is built only from fragments, so it
                // returns the same column layout on every call.
                lcSql = StringTable.Get(2278258) + StringTable.Get(2278323) + StringTable.Get(1444105) + StringTable.Get(537045)
                    + StringTable.Get(2278386) + StringTable.Get(2278453) + StringTable.Get(2278522) + StringTable.Get(2120339)
                    + StringTable.Get(2278587) + StringTable.Get(2278656) + StringTable.Get(2278723) + StringTable.Get(2278784)
                    + StringTable.Get(2278851) + StringTable.Get(2278914) + StringTable.Get(2278981) + StringTable.Get(2279050)
                    + StringTable.Get(2279095) + StringTable.Get(2279156) + StringTable.Get(2279217) + StringTable.Get(2279288)
                    + StringTable.Get(537808) + StringTable.Get(2279349);

                // The shared adapter field is replaced again, now with the adapter for the layout
                // query.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(loBeapesentryreport);

                lcRejectclient = string.Empty;
                // Walks loTbl in the order the main query returned it. Because only the previous
                // added client code is remembered, only repeats next to each other are merged.
                for (lnRowcount = 0; lnRowcount <= loTbl.Rows.Count - 1; lnRowcount++)
                {
                    lcRmscripfilepath = string.Empty;
                    if (tcDigitalprovider == StringTable.Get(3782965))
                    {
                        // The file path is tcFilepath, a fragment, the transaction date as eight
                        // digits (ddMMyyyy: day, month, four-digit year), another fragment, the
                        // trimmed client code and a closing fragment. Both arms of the
                        // tcDigitalprovider test build it the same way.
                        lcRmscripfilepath = tcFilepath + StringTable.Get(14451931) + tdTransactiondate.ToString("ddMMyyyy") + StringTable.Get(588692) + Convert.ToString(loTbl.Rows[lnRowcount][StringTable.Get(318174)]).Trim() + StringTable.Get(14451942);
                    }
                    else
                    {
                        lcRmscripfilepath = tcFilepath + StringTable.Get(14451931) + tdTransactiondate.ToString("ddMMyyyy") + StringTable.Get(588692) + Convert.ToString(loTbl.Rows[lnRowcount][StringTable.Get(318174)]).Trim() + StringTable.Get(14451942);
                    }

                    // A row is added when no code has been remembered yet or the cell differs from
                    // the last added code. For example, codes A, A, B, A give rows for A, B and A:
                    // the second A is skipped and the last A is added again.
                    if (string.IsNullOrEmpty(lcRejectclient) || !lcRejectclient.Equals(loTbl.Rows[lnRowcount][StringTable.Get(318174)]))
                    {
                        dr = loBeapesentryreport.NewRow();
                        // Session values from loLdcommon: gcFirmnumber here and gcFinancialyear on
                        // the next line, the string form and not the gnFinancialyear number used
                        // in the query.
                        dr[StringTable.Get(2279412)] = loLdcommon.gcFirmnumber;
                        dr[StringTable.Get(2279427)] = loLdcommon.gcFinancialyear;
                        dr[StringTable.Get(1444771)] = loTbl.Rows[lnRowcount][StringTable.Get(318174)];
                        dr[StringTable.Get(569798)] = loTbl.Rows[lnRowcount][StringTable.Get(569815)];
                        // Fixed value from a fragment, the same on every output row.
                        dr[StringTable.Get(2279444)] = StringTable.Get(14451965);
                        dr[StringTable.Get(2279472)] = tdTransactiondate;
                        // These columns start as empty text or zero; this method never fills them
                        // with data.
                        dr[StringTable.Get(21585)] = "";
                        dr[StringTable.Get(21543)] = "";
                        dr[StringTable.Get(21562)] = 0;
                        dr[StringTable.Get(443436)] = lcRmscripfilepath;
                        dr[StringTable.Get(2279491)] = "";
                        dr[StringTable.Get(2279504)] = "";
                        dr[StringTable.Get(2279523)] = loTbl.Rows[lnRowcount][StringTable.Get(2279523)];
                        dr[StringTable.Get(2279540)] = loTbl.Rows[lnRowcount][StringTable.Get(2279559)];
                        dr[StringTable.Get(2279576)] = loTbl.Rows[lnRowcount][StringTable.Get(2279576)];
                        dr[StringTable.Get(2279589)] = 0;
                        dr[StringTable.Get(2279608)] = loTbl.Rows[lnRowcount][StringTable.Get(2279621)];
                        dr[StringTable.Get(1335201)] = loTbl.Rows[lnRowcount][StringTable.Get(533267)];
                        dr[StringTable.Get(318087)] = loTbl.Rows[lnRowcount][StringTable.Get(318087)];

                        // File.Exists returns false, without throwing, for a missing file and also
                        // for an empty or malformed path or one the process cannot access. All of
                        // these give the second status value.
                        if (File.Exists(lcRmscripfilepath))
                        {
                            dr[StringTable.Get(2279636)] = StringTable.Get(2279659);
                        }
                        else
                        {
                            dr[StringTable.Get(2279636)] = StringTable.Get(2279674);
                        }

                        // The row is added to the table before its client code is remembered. If
                        // the add throws, the catch block runs and the code is never recorded.
                        loBeapesentryreport.Rows.Add(dr);
                        // The code is remembered only for rows that were added. Skipped rows never
                        // change it, so a run of the same code gives one row.
                        lcRejectclient = Convert.ToString(loTbl.Rows[lnRowcount][StringTable.Get(318174)]);
                    }
                }
                // The connection is closed on success too, matching every other exit, so each call
                // leaves gcConn closed.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // DefaultView.ToTable() returns a new table holding the view's rows. No sort or
                // filter is set on the view here, so it has the same rows in the same order.
                return loBeapesentryreport.DefaultView.ToTable();
            }
            catch (Exception loException)
            {
                // The error details start empty, so the message below still builds when the stack
                // trace has no match for the pattern.
                lcErrorinfo = string.Empty;

                // Location details are added only when the pattern matches after the first
                // character of the stack trace. A match at the very start gives Index 0 and leaves
                // lcErrorinfo empty.
                if (Regex.IsMatch(loException.StackTrace, StringTable.Get(23252)))
                {
                    if (Regex.Match(loException.StackTrace, StringTable.Get(23252)).Index > 0)
                    {
                        // Takes the stack trace text from the first match of fragment 23263, moved
                        // forward six characters, to the end, and adds it to the message as
                        // location detail.
                        lcErrorinfo = Convert.ToString(loException.StackTrace.Substring(loException.StackTrace.IndexOf(StringTable.Get(23263), 0) + 6));
                    }
                }
                // The message has a fragment, the exception text, a new line, another fragment,
                // this method's name from reflection, a third fragment and any location detail
                // from above.
                loLdcommon.gcErrormessage = StringTable.Get(23276) + loException.Message + Environment.NewLine + StringTable.Get(23323) + MethodBase.GetCurrentMethod().Name + StringTable.Get(23342) + lcErrorinfo;
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, loException.StackTrace, loLdcommon.gcErrormessage, "", StringTable.Get(5262), lcSql);
                // The connection is closed on the error path too, so the caller always gets it
                // closed after a failure past the first check.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return null;
            }
        }
    }
}
