/*
 * Turns one period's interest figures into caret-separated journal voucher lines in an export
 * file. It first checks the shared Oracle connection held on loLdcommon, the process bitness and
 * the setup parameters. It then runs one grouped query over the firm's interest table (or its peak
 * variant) joined to Client_where, filters the result into tblJvInterest, and reads the series'
 * last voucher number. Two passes over tblJvInterest write a client line per client, followed by
 * offset and CGST/SGST/IGST/UGST lines, with voucher numbers running on from the first pass into
 * the second. A last query looks for the series row whose lstjvno equals the final voucher number.
 * The finally block disposes the shared adapter and connection and sets both to null on
 * loLdcommon, so each call needs a freshly opened connection.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Data.Common;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using MySql.Data.MySqlClient;
using Oracle.ManagedDataAccess.Client;
using System.Text.RegularExpressions;
using System.Reflection;

namespace DAL
{
    public partial class dalSpanInterestCalculation : DalDispose
    {
        /// <summary>
        /// On success it returns the unfiltered grouped table, named "001", and sets gcErrormessage
        /// to "00 - Total Records to Process : n"; on every failure it returns null with
        /// gcErrormessage set. tcOutputfile gets the export path only on success. tblJvInterest
        /// holds the filtered rows from the moment the query returns data, even if a later step
        /// fails, while tblClientmaster is filled only on success. loLdcommon.gcConn must already
        /// be open on entry, and it is disposed and set to null before the method returns.
        /// </summary>
        public System.Data.DataTable Interestcalculation_gst(DateTime tdStartdate, DateTime tdEnddate, Ldcommon.ldclasslibrary loLdcommon, int tnDatasessionid, string tcFilepath,
            string tcSeriescode, string tcSeriestag, string tcExchcode, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3,
            string tcNarrationline4, string tcSpecialjv, string tcOffsetaccount, DateTime tdJournaldate, string tcSpecialbooktypecode, int tnSpecialvallan,
            int tnAngleselection, out string tcOutputfile, int tnActiveclients, string tcCgstoffsetaccount, string tcSgstoffsetaccount, string tcIgstoffsetaccount, string tcUgstoffsetaccount,
            int tnApplygst, double tnChargeabove, string tcServicestate, string tcIncomeIntoffsetaccount, int tnIncludePeak, out System.Data.DataTable tblClientmaster, int tnNetMethod, out System.Data.DataTable tblJvInterest)
        {
            // Declared outside the try so that the catch block can pass the last statement built
            // to the error log.
            string lcSqlstmt = string.Empty;

            // C# requires out parameters to be assigned on every path. The catch block resets only
            // tcOutputfile, so these two start as null and every early return leaves them null.
            tblClientmaster = null;
            tblJvInterest = null;

            try
            {

                // Stays null on all failure paths and is set only after the export file has been
                // closed.
                tcOutputfile = null;

                // The method never opens a connection itself; it works only through the one
                // already held on loLdcommon. Environment problems are reported with a "18 - "
                // prefix and missing data with "14 - ".
                if (loLdcommon.gcConn.State != System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "18 - " + "Database Not Connected. " + Environment.NewLine + "Please Connect Database.";
                    // Even on this early return the finally block still disposes gcConn and sets
                    // it to null on loLdcommon.
                    return null;
                }

                // Only a 32-bit process on a 64-bit OS is rejected; a 32-bit process on a 32-bit
                // OS passes this check.
                if (Environment.Is64BitOperatingSystem)
                {
                    if (!Environment.Is64BitProcess)
                    {
                        loLdcommon.gcErrormessage = "18 - " + "DLL Is 32Bit." + Environment.NewLine + "Please Run 64 Bit DLL.";
                        if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }

                        return null;
                    }
                }

                System.Data.DataTable lotable = new System.Data.DataTable();

                lotable = loLdcommon.getsetupparameters(1, 1);

                // The method goes on only when the message left by getsetupparameters starts with
                // "OK". A message shorter than two characters makes Substring throw, which lands
                // in the catch.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }

                    if (lotable != null)
                    {
                        lotable.Dispose();
                        lotable = null;
                    }

                    return null;
                }

                // Takes the journal date from the first setup row. An empty setup table makes
                // Rows[0] throw, and that ends in the catch block.
                DateTime ldJvdate = Convert.ToDateTime(lotable.Rows[0]["ljournaldate"]);

                string lcOutputfilepath = string.Empty;

                // A blank or whitespace-only path falls back to the user's temp folder. A null
                // tcFilepath makes Trim throw, which lands in the catch block.
                if (tcFilepath.Trim() == "")
                {
                    lcOutputfilepath = System.IO.Path.GetTempPath();
                }
                else
                {
                    lcOutputfilepath = tcFilepath.Trim();
                }

                // When Createdirectory returns false, this method returns null without writing a
                // message of its own.
                bool llReturn = loLdcommon.Createdirectory(lcOutputfilepath);

                if (!llReturn)
                {
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }

                    return null;
                }

                // lcClientslist is appended directly after the join condition in the main query's
                // WHERE clause. It stays empty, meaning no extra client filter, unless the branch
                // id below calls for one.
                string lcClientslist = "";
                string lcBranchslist = "";
                string lcSubbrokerslist = "";

                // lnTransno holds the running voucher number, and lcTransnumber holds its
                // formatted form as written at the start of each export line.
                int lnTransno;

                string lcCurrentTransno;

                string lcTransnumber;

                System.IO.StreamWriter lcOutput = null;

                string lcOutputfile;
                string lcJvtype;

                string lcLastclientcode;

                // Per-client accumulators for the control-break loops, reset each time the client
                // code changes.
                double lnOffsetamount;
                double lnAmount;
                double lnNetamount = 0;

                Double lnCGST;
                Double lnSGST;
                Double lnIGST;
                Double lnUGST;

                // The rates are read from the current client's row only when tnApplygst is 1.
                // Otherwise they keep the 0 they are initialised with, so every GST amount works
                // out to 0.
                Double lnCGSTrate;
                Double lnSGSTrate;
                Double lnIGSTrate;
                Double lnUGSTrate;

                DataTable dtserviceslno;
                int lnserviceslno2;

                // Branch ids that start with "H", other than "H1", get a branch filter; every
                // other id, including "H1", sees all clients. An empty gcBranchid makes Substring
                // throw.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "H" && loLdcommon.gcBranchid != "H1")
                {
                    // With gnSubho equal to 1 the filter covers the user's sub-branches; otherwise
                    // it is limited to the single gcBranchcode.
                    if (loLdcommon.gnSubho == 1)
                    {
                        int lnSbno = 0;
                        // With 75 or fewer sub-branch entries, or with an individual login, the
                        // lists are built inline from gaSubbranchho. Beyond that the filter falls
                        // back to a subquery on newclient_mstr.
                        if (loLdcommon.gaSubbranchho.Length <= 75 || loLdcommon.gnIndividuallogin == 1)
                        {
                            lcBranchslist = "Select";
                            lcClientslist = "Select";
                            lnSbno = 0;

                            // Each entry is appended in turn. The loop stops either at the last
                            // array element, with no closing text added, or when the entry after
                            // the current one is blank, in which case the closing "From Dual" text
                            // is added first. For example, entries "B1","B2","" add B1 and B2 and
                            // then close.
                            for (lnSbno = 0; lnSbno <= loLdcommon.gaSubbranchho.Length - 1; lnSbno++)
                            {
                                lcBranchslist = lcBranchslist + " '" + loLdcommon.gaSubbranchho[lnSbno] + "' tagname1, ";
                                lcClientslist = lcClientslist + " Case When '" + loLdcommon.gaSubbranchho[lnSbno] + "' ";
                                if (lnSbno + 1 > loLdcommon.gaSubbranchho.Length - 1)
                                {
                                    break;
                                }

                                if (loLdcommon.gaSubbranchho[lnSbno + 1].Trim() != string.Empty)
                                {
                                    lcBranchslist += ",";
                                    lcClientslist += " ELSE";
                                }
                                else
                                {
                                    lcBranchslist += "From Dual";
                                    lcClientslist += " ELSE '#' End tagname2 from dual";
                                    break;
                                }
                            }

                            // Runs when any of the eight filter flags on loLdcommon is 1. It
                            // builds lcSubbrokerslist from gaSubbranchcode using the same stop
                            // rule as the loop above.
                            if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || loLdcommon.gnDealerfilter == 1 ||
                                loLdcommon.gnTeamleaderfilter == 1 || loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1 || loLdcommon.gnCrossdealerfilter == 1)
                            {
                                lnSbno = 0;
                                lcSubbrokerslist += "Select";
                                for (lnSbno = 0; lnSbno <= loLdcommon.gaSubbranchcode.Length - 1; lnSbno++)
                                {
                                    // Every branch of this chain appends the same fragment, so
                                    // which flag is set has no effect on the text built.
                                    if (loLdcommon.gnFamilyfilter == 1)
                                        lcSubbrokerslist = lcSubbrokerslist + " '" + loLdcommon.gaSubbranchcode[lnSbno] + "' tagname1, ";
                                    else if (loLdcommon.gnSubFamilyfilter == 1)
                                        lcSubbrokerslist = lcSubbrokerslist + " '" + loLdcommon.gaSubbranchcode[lnSbno] + "' tagname1, ";
                                    else if (loLdcommon.gnDealerfilter == 1)
                                        lcSubbrokerslist = lcSubbrokerslist + " '" + loLdcommon.gaSubbranchcode[lnSbno] + "' tagname1, ";
                                    else if (loLdcommon.gnCurDealerfilter == 1)
                                        lcSubbrokerslist = lcSubbrokerslist + " '" + loLdcommon.gaSubbranchcode[lnSbno] + "' tagname1, ";
                                    else if (loLdcommon.gnCrossdealerfilter == 1)
                                        lcSubbrokerslist = lcSubbrokerslist + " '" + loLdcommon.gaSubbranchcode[lnSbno] + "' tagname1, ";
                                    else if (loLdcommon.gnTeamleaderfilter == 1)
                                        lcSubbrokerslist = lcSubbrokerslist + " '" + loLdcommon.gaSubbranchcode[lnSbno] + "' tagname1, ";
                                    else if (loLdcommon.gnIntroducerfilter == 1)
                                        lcSubbrokerslist = lcSubbrokerslist + " '" + loLdcommon.gaSubbranchcode[lnSbno] + "' tagname1, ";
                                    else
                                        lcSubbrokerslist = lcSubbrokerslist + " '" + loLdcommon.gaSubbranchcode[lnSbno] + "' tagname1, ";

                                    if (lnSbno + 1 > loLdcommon.gaSubbranchcode.Length - 1)
                                    {
                                        break;
                                    }

                                    if (loLdcommon.gaSubbranchcode[lnSbno + 1].Trim() != string.Empty)
                                    {
                                        lcSubbrokerslist += ",";
                                    }
                                    else
                                    {
                                        lcSubbrokerslist += "From Dual";
                                        break;
                                    }
                                }
                            }

                        }
                        else
                        {
                            // Filters clients to the branches whose newclient_mstr row names the
                            // current user as sub_broker and is not marked deleted. The firm
                            // number and user id are concatenated into the SQL text.
                            lcClientslist = " And cmast.branchcode  IN " + "(select branch_cd from newclient_mstr where firm_number = '" + loLdcommon.gcFirmnumber + "' and tran_cat='BRANCH'" + " and sub_broker = '" + loLdcommon.gcUserid + "' and deleted_ind = 0" + ")";

                            lcBranchslist = "Select branch_cd from newclient_mstr nwclimst where firm_number = '" + loLdcommon.gcFirmnumber + "' and tran_cat='BRANCH'" + " and sub_broker = '" + loLdcommon.gcUserid + "' and deleted_ind = 0 ";
                        }
                    }
                    else
                    {
                        // Single-branch case: clients are limited to loLdcommon.gcBranchcode.
                        lcClientslist = " And cmast.branchcode = '" + loLdcommon.gcBranchcode + "'";
                        lcBranchslist = " Select '" + loLdcommon.gcBranchcode + "' tagname1 from dual";
                    }
                }

                // The main query returns one row per client code. It carries the sums of the inner
                // amounts as ele, elp, cle and clp, together with client-master flags, booktype
                // and jvtype labels, the latest narration, the tnApplygst value and a mahskb
                // value.
                lcSqlstmt = string.Empty;
                // An Oracle optimizer hint asking for parallel execution with degree 4; it does
                // not change the result.
                lcSqlstmt += "Select /*+ Parallel (4) */ ";
                lcSqlstmt += "cmast.cltcode ";
                lcSqlstmt += ", Nvl(cmast.clicontcategory,0) getcon ";
                lcSqlstmt += ", Nvl(cmast.clisecurityaccount,0) geteqty ";
                lcSqlstmt += ", Sum(inte.ldr) ele, Sum(inte.ell) elp ";
                lcSqlstmt += ", Sum(inte.cdr) cle, Sum(inte.cll) clp ";
                lcSqlstmt += ", Case   ";
                // Of the four listed combinations, only 'SPA' with category 0 gives booktype 'A'.
                // The other three give 'I', and any combination not listed gives NULL.
                lcSqlstmt += "   When tcSpecialbooktypecode = 'INT' and Nvl(cmast.clicontcategory, 0)=1  Then 'I'  ";
                lcSqlstmt += "   When tcSpecialbooktypecode = 'INT' and Nvl(cmast.clicontcategory, 0)=0  Then 'I'  ";
                lcSqlstmt += "   When tcSpecialbooktypecode = 'SPA' and Nvl(cmast.clicontcategory, 0)=1  Then 'I'  ";
                lcSqlstmt += "   When tcSpecialbooktypecode = 'SPA' and Nvl(cmast.clicontcategory, 0)=0  Then 'A'  ";
                lcSqlstmt += "   End booktype   ";
                lcSqlstmt += ", Case   ";
                lcSqlstmt += "   When tcSpecialbooktypecode = 'INT' and Nvl(cmast.clicontcategory, 0)=1  Then ''  ";
                lcSqlstmt += "   When tcSpecialbooktypecode = 'INT' and Nvl(cmast.clicontcategory, 0)=0  Then ''  ";
                lcSqlstmt += "   When tcSpecialbooktypecode = 'SPA' and Nvl(cmast.clicontcategory, 0)=1  Then ''  ";
                lcSqlstmt += "   When tcSpecialbooktypecode = 'SPA' and Nvl(cmast.clicontcategory, 0)=0  Then 'Additional'  ";
                // The select list has two columns named jvtype. When a data adapter fills a
                // DataTable it renames the second one (to jvtype1), so reads of "jvtype" further
                // down get the first CASE.
                lcSqlstmt += "  End jvtype,Case   ";
                lcSqlstmt += "   When tcSpecialbooktypecode = 'INT' and Nvl(cmast.clicontcategory, 0)=1  Then ''  ";
                lcSqlstmt += "   When tcSpecialbooktypecode = 'INT' and Nvl(cmast.clicontcategory, 0)=0  Then ''  ";
                lcSqlstmt += "   When tcSpecialbooktypecode = 'SPA' and Nvl(cmast.clicontcategory, 0)=1  Then ''  ";
                lcSqlstmt += "   When tcSpecialbooktypecode = 'SPA' and Nvl(cmast.clicontcategory, 0)=0  Then '-Additional'    ";
                lcSqlstmt += "   When tcSpecialbooktypecode = 'INT' and Nvl(cmast.clicontcategory, 0)=1  Then ''   ";
                lcSqlstmt += "   When tcSpecialbooktypecode = 'INT' and Nvl(cmast.clicontcategory, 0)=0  Then '-N'    ";
                lcSqlstmt += "   End jvtype ";
                // Picks the narration from the files_mstr row with the latest narr_date on or
                // before the end date. The date is passed as 'yyyy-MM-dd' text, so Oracle converts
                // it using the session's date format.
                lcSqlstmt += ", (Select narration from files_mstr fmst where firm_number='" + loLdcommon.gcFirmnumber + "' and fmst.narr_date=(select max(narr_date) from files_mstr where firm_number='" + loLdcommon.gcFirmnumber + "' and narr_date<='" + tdEnddate.ToString("yyyy-MM-dd") + "')) narration ";
                // Puts the tnApplygst flag into every row as the constant column gstinterest.
                lcSqlstmt += ", " + tnApplygst.ToString() + " gstinterest ";
                // Takes mahskb from the client's history row with the latest lstupdatedate on or
                // before the end date, considering only rows whose skb is CSB, NRI or RND.
                lcSqlstmt += ", (Select mahskb from clientmasterhistory_001560 wclimst where firmnumber = '" + loLdcommon.gcFirmnumber + "' and wclimst.cltcode = cmast.cltcode AND wclimst.lstupdatedate = (Select Max(lstupdatedate) from clientmasterhistory_001560 inwclimst where inwclimst.firmnumber = '" + loLdcommon.gcFirmnumber + "' and inwclimst.cltcode = cmast.cltcode and lstupdatedate <= '" + tdEnddate.ToString("yyyy-MM-dd") + "' and skb in ('CSB','NRI','RND'))) mahskb ";
                lcSqlstmt += " from ";
                lcSqlstmt += "(";

                // tnIncludePeak 0 reads inter_int_<firm>; any other value reads
                // inter_intperk_<firm>. Both branches build the same shape of query.
                if (tnIncludePeak == 0)
                {
                    lcSqlstmt += "Select cltcode, Sum(ldr) ldr, Sum(ell) ell, Sum(cdr) cdr, Sum(cll) cll ";
                    lcSqlstmt += "from ";
                    lcSqlstmt += "( ";
                    lcSqlstmt += "";
                    // :booktypecode is a bind variable. The column it fills is dropped by the
                    // grouping select around it.
                    lcSqlstmt += " Select :booktypecode booktype, Nvl(cltcode, '') cltcode ";
                    // ldr adds six amount columns, each null treated as 0. For example, beamt 100
                    // and adamt 20 with the rest null give ldr 120.
                    lcSqlstmt += ", Nvl(beamt, 0) + Nvl(gdrecamt, 0) + Nvl(gdrlieuamt, 0) + Nvl(adamt, 0) + Nvl(upfrontamt, 0) + Nvl(termfeeamt, 0) ldr ";
                    lcSqlstmt += ", Nvl(licbeamt, 0) + Nvl(licgdrecamt, 0) + Nvl(licgdrlieuamt, 0) + Nvl(ell, 0) ell ";
                    // cdr is negated here: invbeamt 30 and junkamt 5 with the rest null give cdr
                    // -35.
                    lcSqlstmt += ", -(Nvl(invbeamt, 0) + Nvl(invgdrecamt, 0) + Nvl(invgdrlieuamt, 0) + Nvl(cdr, 0) + Nvl(junkamt, 0) + Nvl(innertermfeeamt, 0)) cdr ";
                    lcSqlstmt += ", Nvl(licinvbeamt, 0) + Nvl(licinvgdrecamt, 0) + Nvl(licinvgdrlieuamt, 0) + Nvl(cll, 0) cll ";
                    lcSqlstmt += "from inter_int_" + loLdcommon.gcFirmnumber + " ";
                    lcSqlstmt += "Where firmnumber = '" + loLdcommon.gcFirmnumber + "' ";
                    // Only rows whose record date falls on the end date and whose from date falls
                    // on the start date are summed. Trunc removes the time part before the
                    // comparison.
                    lcSqlstmt += "and Trunc(recorddate) = '" + tdEnddate.ToString("yyyy-MM-dd") + "' And Trunc(fromdate) = '" + tdStartdate.ToString("yyyy-MM-dd") + "' ";
                    // Series and tag are passed as bind variables, and the same names appear in
                    // every UNION part.
                    lcSqlstmt += "and series = :seriescode and tag = :seriestag ";
                    lcSqlstmt += "";
                    lcSqlstmt += ") Group By cltcode ";

                    // tnSpecialvallan 0 adds a VAL part that puts vaamt into ldr and licvaamt into
                    // cll. The value 1 instead puts vaamt into both ell and cdr, and any other
                    // value adds no VAL part.
                    if (tnSpecialvallan == 0)
                    {
                        // UNION drops duplicate rows, so a VAL group identical in all five columns
                        // to the main group for the same client is counted only once.
                        lcSqlstmt += "Union ";
                        lcSqlstmt += "Select cltcode, Sum(ldr) ldr, Sum(ell) ell, Sum(cdr) cdr, Sum(cll) cll ";
                        lcSqlstmt += "from ";
                        lcSqlstmt += "( ";
                        lcSqlstmt += "";
                        lcSqlstmt += " Select 'VAL' booktype, Nvl(cltcode, '') cltcode ";
                        lcSqlstmt += ", Nvl(vaamt, 0) ldr ";
                        lcSqlstmt += ", 0 ell ";
                        lcSqlstmt += ", 0 cdr ";
                        lcSqlstmt += ", Nvl(licvaamt, 0) cll ";
                        lcSqlstmt += "from inter_int_" + loLdcommon.gcFirmnumber + " ";
                        lcSqlstmt += "Where firmnumber = '" + loLdcommon.gcFirmnumber + "' ";
                        lcSqlstmt += "and Trunc(recorddate) = '" + tdEnddate.ToString("yyyy-MM-dd") + "' And Trunc(fromdate) = '" + tdStartdate.ToString("yyyy-MM-dd") + "' ";
                        lcSqlstmt += "and series = :seriescode and tag = :seriestag ";
                        lcSqlstmt += "";
                        lcSqlstmt += ") Group By cltcode ";
                    }

                    if (tnSpecialvallan == 1)
                    {
                        lcSqlstmt += "Union ";
                        lcSqlstmt += "Select cltcode, Sum(ldr) ldr, Sum(ell) ell, Sum(cdr) cdr, Sum(cll) cll ";
                        lcSqlstmt += "from ";
                        lcSqlstmt += "( ";
                        lcSqlstmt += "";
                        lcSqlstmt += " Select 'VAL' booktype, Nvl(cltcode, '') cltcode ";
                        lcSqlstmt += ", 0 ldr ";
                        lcSqlstmt += ", Nvl(vaamt, 0) ell ";
                        lcSqlstmt += ", Nvl(vaamt, 0) cdr ";
                        lcSqlstmt += ", 0 cll ";
                        lcSqlstmt += "from inter_int_" + loLdcommon.gcFirmnumber + " ";
                        lcSqlstmt += "Where firmnumber = '" + loLdcommon.gcFirmnumber + "' ";
                        lcSqlstmt += "and Trunc(recorddate) = '" + tdEnddate.ToString("yyyy-MM-dd") + "' And Trunc(fromdate) = '" + tdStartdate.ToString("yyyy-MM-dd") + "' ";
                        lcSqlstmt += "and series = :seriescode and tag = :seriestag ";
                        lcSqlstmt += "";
                        lcSqlstmt += ") Group By cltcode ";
                    }
                }
                else
                {
                    lcSqlstmt += "Select cltcode, Sum(ldr) ldr, Sum(ell) ell, Sum(cdr) cdr, Sum(cll) cll ";
                    lcSqlstmt += "from ";
                    lcSqlstmt += "( ";
                    lcSqlstmt += "";
                    lcSqlstmt += " Select :booktypecode booktype, Nvl(cltcode, '') cltcode ";
                    lcSqlstmt += ", Nvl(beamt, 0) + Nvl(gdrecamt, 0) + Nvl(gdrlieuamt, 0) + Nvl(adamt, 0) + Nvl(upfrontamt, 0) + Nvl(termfeeamt, 0) ldr ";
                    lcSqlstmt += ", Nvl(licbeamt, 0) + Nvl(licgdrecamt, 0) + Nvl(licgdrlieuamt, 0) + Nvl(ell, 0) ell ";
                    lcSqlstmt += ", -(Nvl(invbeamt, 0) + Nvl(invgdrecamt, 0) + Nvl(invgdrlieuamt, 0) + Nvl(cdr, 0) + Nvl(junkamt, 0) + Nvl(innertermfeeamt, 0)) cdr ";
                    lcSqlstmt += ", Nvl(licinvbeamt, 0) + Nvl(licinvgdrecamt, 0) + Nvl(licinvgdrlieuamt, 0) + Nvl(cll, 0) cll ";
                    // The peak table name is also built from the firm number, just like the
                    // regular table.
                    lcSqlstmt += "from inter_intperk_" + loLdcommon.gcFirmnumber + " ";
                    lcSqlstmt += "Where firmnumber = '" + loLdcommon.gcFirmnumber + "' ";
                    lcSqlstmt += "and Trunc(recorddate) = '" + tdEnddate.ToString("yyyy-MM-dd") + "' And Trunc(fromdate) = '" + tdStartdate.ToString("yyyy-MM-dd") + "' ";
                    lcSqlstmt += "and series = :seriescode and tag = :seriestag ";
                    lcSqlstmt += "";
                    lcSqlstmt += ") Group By cltcode ";

                    if (tnSpecialvallan == 0)
                    {
                        lcSqlstmt += "Union ";
                        lcSqlstmt += "Select cltcode, Sum(ldr) ldr, Sum(ell) ell, Sum(cdr) cdr, Sum(cll) cll ";
                        lcSqlstmt += "from ";
                        lcSqlstmt += "( ";
                        lcSqlstmt += "";
                        lcSqlstmt += " Select 'VAL' booktype, Nvl(cltcode, '') cltcode ";
                        lcSqlstmt += ", Nvl(vaamt, 0) ldr ";
                        lcSqlstmt += ", 0 ell ";
                        lcSqlstmt += ", 0 cdr ";
                        lcSqlstmt += ", Nvl(licvaamt, 0) cll ";
                        lcSqlstmt += "from inter_intperk_" + loLdcommon.gcFirmnumber + " ";
                        lcSqlstmt += "Where firmnumber = '" + loLdcommon.gcFirmnumber + "' ";
                        lcSqlstmt += "and Trunc(recorddate) = '" + tdEnddate.ToString("yyyy-MM-dd") + "' And Trunc(fromdate) = '" + tdStartdate.ToString("yyyy-MM-dd") + "' ";
                        lcSqlstmt += "and series = :seriescode and tag = :seriestag ";
                        lcSqlstmt += "";
                        lcSqlstmt += ") Group By cltcode ";
                    }

                    if (tnSpecialvallan == 1)
                    {
                        lcSqlstmt += "Union ";
                        lcSqlstmt += "Select cltcode, Sum(ldr) ldr, Sum(ell) ell, Sum(cdr) cdr, Sum(cll) cll ";
                        lcSqlstmt += "from ";
                        lcSqlstmt += "( ";
                        lcSqlstmt += "";
                        lcSqlstmt += " Select 'VAL' booktype, Nvl(cltcode, '') cltcode ";
                        lcSqlstmt += ", 0 ldr ";
                        lcSqlstmt += ", Nvl(vaamt, 0) ell ";
                        lcSqlstmt += ", Nvl(vaamt, 0) cdr ";
                        lcSqlstmt += ", 0 cll ";
                        lcSqlstmt += "from inter_intperk_" + loLdcommon.gcFirmnumber + " ";
                        lcSqlstmt += "Where firmnumber = '" + loLdcommon.gcFirmnumber + "' ";
                        lcSqlstmt += "and Trunc(recorddate) = '" + tdEnddate.ToString("yyyy-MM-dd") + "' And Trunc(fromdate) = '" + tdStartdate.ToString("yyyy-MM-dd") + "' ";
                        lcSqlstmt += "and series = :seriescode and tag = :seriestag ";
                        lcSqlstmt += "";
                        lcSqlstmt += ") Group By cltcode ";
                    }
                }

                // The union of the two parts is aliased inte and joined to Client_where on
                // cltcode. lcClientslist then adds the branch filter right after that join
                // condition.
                lcSqlstmt += ") inte ";
                lcSqlstmt += ", Client_where cmast ";
                lcSqlstmt += "where inte.cltcode = cmast.cltcode ";
                lcSqlstmt += lcClientslist;
                lcSqlstmt += "Group By ";
                lcSqlstmt += "cmast.cltcode ";
                // Orders by the first column, cltcode, so all rows of one client are adjacent for
                // the control-break loops.
                lcSqlstmt += "Order By 1 ";
                OracleDataAdapter loInterestadapter = new OracleDataAdapter(lcSqlstmt, loLdcommon.gcConn);
                // ODP.NET binds parameters by position by default. Binding by name lets each
                // repeated :seriescode and :seriestag in the SQL take the one value added here.
                loInterestadapter.SelectCommand.BindByName = true;
                // A null argument is sent as DBNull.Value, so the comparison in SQL matches no
                // rows instead of throwing.
                loInterestadapter.SelectCommand.Parameters.Add("booktypecode", OracleDbType.Varchar2).Value = (object)tcSpecialbooktypecode ?? DBNull.Value;
                loInterestadapter.SelectCommand.Parameters.Add("seriescode", OracleDbType.Varchar2).Value = (object)tcSeriescode ?? DBNull.Value;
                loInterestadapter.SelectCommand.Parameters.Add("seriestag", OracleDbType.Varchar2).Value = (object)tcSeriestag ?? DBNull.Value;
                // The adapter is stored on loLdcommon so the finally block can dispose it. Each
                // later query replaces it, and the finally block disposes whichever adapter is
                // stored last.
                loLdcommon.moDataadapter = loInterestadapter;
                DataTable toDt = new DataTable();
                int nrows = loLdcommon.moDataadapter.Fill(toDt);
                // Zero rows ends the method with "14 - No Data Found". The connection is closed
                // and null is returned.
                if (toDt.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "14" + " - " + "No Data Found";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }

                    if (lotable != null)
                    {
                        lotable.Dispose();
                        lotable = null;
                    }

                    if (toDt != null)
                    {
                        toDt.Dispose();
                        toDt = null;
                    }

                    if (tblClientmaster != null)
                    {
                        tblClientmaster.Dispose();
                        tblClientmaster = null;
                    }

                    return null;
                }

                toDt.TableName = "001";
                // In a DataView filter AND binds tighter than OR. A row therefore passes if it is
                // not one of the three listed codes and has ele not 0, or if elp, cle or cdp is
                // not 0 whatever its code.
                toDt.DefaultView.RowFilter = "cltcode <> 'ZZZ9978' and cltcode <> 'XXXZZZ9978' and cltcode <> 'YYYYZZZ9978' and ele <> 0 or elp <>0 or cle <>0 or cdp <> 0";
                tblJvInterest = new System.Data.DataTable();
                // ToTable copies the filtered view into a new table. toDt itself keeps every row,
                // and that full table is what the method returns.
                tblJvInterest = toDt.DefaultView.ToTable();

                DataTable toDt002;
                toDt002 = new DataTable();
                lcSqlstmt = "";
                // Reads the series' last voucher number for the firm, financial year, series code
                // and tag. A null lstjvno becomes 0, and if several rows match only the first is
                // used.
                lcSqlstmt += " Select seriescode, tagname, Nvl(lstjvno, 0) lstjvno ";
                lcSqlstmt += "from intjourseries_" + loLdcommon.gcFirmnumber + " where firmnumber =  '" + loLdcommon.gcFirmnumber + "' ";
                lcSqlstmt += " and financialyear = '" + loLdcommon.gcFinancialyear + "' and seriescode = :seriescode and tagname = :seriestag";
                OracleDataAdapter loSeriesadapter = new OracleDataAdapter(lcSqlstmt, loLdcommon.gcConn);
                loSeriesadapter.SelectCommand.BindByName = true;
                loSeriesadapter.SelectCommand.Parameters.Add("seriescode", OracleDbType.Varchar2).Value = (object)tcSeriescode ?? DBNull.Value;
                loSeriesadapter.SelectCommand.Parameters.Add("seriestag", OracleDbType.Varchar2).Value = (object)tcSeriestag ?? DBNull.Value;
                loLdcommon.moDataadapter = loSeriesadapter;
                loLdcommon.moDataadapter.Fill(toDt002);
                // No matching series row ends the method with "14 - No Series Selected for
                // Posting" before any file is created.
                if (toDt002.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "14" + " - " + "No Series Selected for Posting";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }

                    if (lotable != null)
                    {
                        lotable.Dispose();
                        lotable = null;
                    }

                    if (toDt != null)
                    {
                        toDt.Dispose();
                        toDt = null;
                    }

                    if (tblClientmaster != null)
                    {
                        tblClientmaster.Dispose();
                        tblClientmaster = null;
                    }

                    if (toDt002 != null)
                    {
                        toDt002.Dispose();
                        toDt002 = null;
                    }

                    return null;
                }

                // Starting point of the numbering: the first voucher written is lstjvno + 1,
                // because the number is incremented before each voucher.
                lnTransno = Convert.ToInt32(toDt002.Rows[0]["lstjvno"]);

                lcCurrentTransno = lnTransno.ToString().Trim();

                // Format: an apostrophe, then the series code padded to 5 characters, then the
                // number padded to 7 digits with zeros. Series "INT" with number 42 gives 'INT
                // 0000042. A code longer than 5 characters is not cut.
                lcTransnumber = "'" + tcSeriescode.PadRight(5, ' ') + lcCurrentTransno.PadLeft(7, '0');

                lcOutput = null;

                // The file name carries only today's date, so a second run on the same day writes
                // to the same path. StreamWriter with a path replaces any existing file.
                lcOutputfile = lcOutputfilepath + @"\export_" + DateTime.Now.ToString("ddMMyyyy") + ".001";

                lcOutput = new System.IO.StreamWriter(lcOutputfile);

                lcJvtype = string.Empty;
                lcLastclientcode = string.Empty;

                lnOffsetamount = 0;
                lnAmount = 0;
                lnNetamount = 0;

                lnCGST = 0;
                lnSGST = 0;
                lnIGST = 0;
                lnUGST = 0;

                lnCGSTrate = 0;
                lnSGSTrate = 0;
                lnIGSTrate = 0;
                lnUGSTrate = 0;

                // First pass. Rows are summed per client, and when the client code changes the
                // previous client's voucher is written. The last client is written after the loop.
                for (int i = 0; i <= tblJvInterest.Rows.Count - 1; i++)
                {
                    // lcLastclientcode is empty for the first row, so this block runs with
                    // lnAmount 0. It writes nothing then and only loads the first client's jvtype
                    // and rates.
                    if ((lcLastclientcode != Convert.ToString(tblJvInterest.Rows[i]["cltcode"])) || lcLastclientcode == "")
                    {
                        // A client whose summed amount is exactly 0 gets no lines and uses no
                        // voucher number.
                        if (lnAmount != 0)
                        {
                            // The number is incremented before writing, so each client voucher
                            // gets the next number and the series row's lstjvno is never reused.
                            lnTransno = lnTransno + 1;
                            lcCurrentTransno = lnTransno.ToString().Trim();

                            lcTransnumber = @"'" + tcSeriescode.PadRight(5, ' ') + lcCurrentTransno.PadLeft(7, '0');

                            // The GST is worked out on the finished client's amount, using the
                            // rates loaded when that client started. For example, 1000 at 9% CGST
                            // and 9% SGST gives 90 each.
                            lnCGST = lnCGST + Math.Round(lnAmount * lnCGSTrate / 100, 2);
                            lnSGST = lnSGST + Math.Round(lnAmount * lnSGSTrate / 100, 2);
                            lnIGST = lnIGST + Math.Round(lnAmount * lnIGSTrate / 100, 2);
                            lnUGST = lnUGST + Math.Round(lnAmount * lnUGSTrate / 100, 2);

                            // lnNetamount was reset to 0 when this client started, so here it ends
                            // up as just the total GST. In the example above it is 180.
                            lnNetamount = lnNetamount + lnCGST + lnSGST + lnIGST + lnUGST;

                            // Client line with 16 fields ending in a caret. The amount is always
                            // written positive, with the sign shown as DR or CR. In the example
                            // the line shows 1180 DR. Row i - 1 is the last row of the finished
                            // client, and its withtds value goes in the fifteenth field.
                            lcOutput.WriteLine(lcTransnumber + "^" + tdJournaldate.ToString("dd-MMM-yyyy") + "^" + tcExchcode + "^" + tnSpecialvallan.ToString() + "^" + tcSpecialbooktypecode + "^" + lcJvtype + "^" + tcSpecialjv + "^" + lcLastclientcode + "^" + Math.Abs(lnAmount + lnNetamount).ToString() + "^" + ((lnAmount + lnNetamount) > 0 ? "DR" : "CR") + "^" + tcNarrationline1 + "^" + tcNarrationline2 + "^" + tcNarrationline3 + "^" + tcNarrationline4 + "^" + Convert.ToString(tblJvInterest.Rows[i - 1]["withtds"]) + "^" + tnApplygst.ToString() + "^");

                            // The offset carries the same running total as the client amount
                            // without the GST, on the opposite side. 1000 positive gives 1000 CR,
                            // so together with the CGST 90 CR and SGST 90 CR lines it balances the
                            // 1180 DR.
                            if (lnOffsetamount != 0)
                            {
                                lcOutput.WriteLine(lcTransnumber + "^" + tdJournaldate.ToString("dd-MMM-yyyy") + "^" + tcExchcode + "^" + tnSpecialvallan.ToString() + "^" + tcSpecialbooktypecode + "^" + lcJvtype + "^" + tcSpecialjv + "^" + tcOffsetaccount + "^" + Math.Abs(lnOffsetamount).ToString() + "^" + (lnOffsetamount > 0 ? "CR" : "DR") + "^" + tcNarrationline1 + "^" + tcNarrationline2 + "^" + tcNarrationline3 + "^" + tcNarrationline4 + "^" + Convert.ToString(tblJvInterest.Rows[i - 1]["withtds"]) + "^" + tnApplygst.ToString() + "^");
                            }

                            // Each tax line goes to its own offset account. A positive tax is a
                            // CR, and a zero tax writes no line.
                            if (lnCGST != 0)
                            {
                                lcOutput.WriteLine(lcTransnumber + "^" + tdJournaldate.ToString("dd-MMM-yyyy") + "^" + tcExchcode + "^" + tnSpecialvallan.ToString() + "^" + tcSpecialbooktypecode + "^" + lcJvtype + "^" + tcSpecialjv + "^" + tcCgstoffsetaccount + "^" + Math.Abs(lnCGST).ToString() + "^" + (lnCGST > 0 ? "CR" : "DR") + "^" + tcNarrationline1 + "^" + tcNarrationline2 + "^" + tcNarrationline3 + "^" + tcNarrationline4 + "^" + Convert.ToString(tblJvInterest.Rows[i - 1]["withtds"]) + "^" + tnApplygst.ToString() + "^");
                            }

                            if (lnSGST != 0)
                            {
                                lcOutput.WriteLine(lcTransnumber + "^" + tdJournaldate.ToString("dd-MMM-yyyy") + "^" + tcExchcode + "^" + tnSpecialvallan.ToString() + "^" + tcSpecialbooktypecode + "^" + lcJvtype + "^" + tcSpecialjv + "^" + tcSgstoffsetaccount + "^" + Math.Abs(lnSGST).ToString() + "^" + (lnSGST > 0 ? "CR" : "DR") + "^" + tcNarrationline1 + "^" + tcNarrationline2 + "^" + tcNarrationline3 + "^" + tcNarrationline4 + "^" + Convert.ToString(tblJvInterest.Rows[i - 1]["withtds"]) + "^" + tnApplygst.ToString() + "^");
                            }

                            if (lnIGST != 0)
                            {
                                lcOutput.WriteLine(lcTransnumber + "^" + tdJournaldate.ToString("dd-MMM-yyyy") + "^" + tcExchcode + "^" + tnSpecialvallan.ToString() + "^" + tcSpecialbooktypecode + "^" + lcJvtype + "^" + tcSpecialjv + "^" + tcIgstoffsetaccount + "^" + Math.Abs(lnIGST).ToString() + "^" + (lnIGST > 0 ? "CR" : "DR") + "^" + tcNarrationline1 + "^" + tcNarrationline2 + "^" + tcNarrationline3 + "^" + tcNarrationline4 + "^" + Convert.ToString(tblJvInterest.Rows[i - 1]["withtds"]) + "^" + tnApplygst.ToString() + "^");
                            }

                            if (lnUGST != 0)
                            {
                                lcOutput.WriteLine(lcTransnumber + "^" + tdJournaldate.ToString("dd-MMM-yyyy") + "^" + tcExchcode + "^" + tnSpecialvallan.ToString() + "^" + tcSpecialbooktypecode + "^" + lcJvtype + "^" + tcSpecialjv + "^" + tcUgstoffsetaccount + "^" + Math.Abs(lnUGST).ToString() + "^" + (lnUGST > 0 ? "CR" : "DR") + "^" + tcNarrationline1 + "^" + tcNarrationline2 + "^" + tcNarrationline3 + "^" + tcNarrationline4 + "^" + Convert.ToString(tblJvInterest.Rows[i - 1]["withtds"]) + "^" + tnApplygst.ToString() + "^");
                            }
                        }

                        // Resets the per-client state before the new client's rows are summed.
                        lnOffsetamount = 0;

                        lcJvtype = Convert.ToString(tblJvInterest.Rows[i]["jvtype"]);

                        lnAmount = 0;
                        lnNetamount = 0;
                        lnCGST = 0;
                        lnSGST = 0;
                        lnIGST = 0;
                        lnUGST = 0;

                        // The rates come from the new client's first row. With tnApplygst other
                        // than 1 they stay at 0 and no tax lines are written.
                        if (tnApplygst == 1)
                        {
                            lnCGSTrate = Convert.ToDouble(tblJvInterest.Rows[i]["cgstrate11"]);
                            lnSGSTrate = Convert.ToDouble(tblJvInterest.Rows[i]["sgstrate13"]);
                            lnIGSTrate = Convert.ToDouble(tblJvInterest.Rows[i]["igstrate15"]);
                            lnUGSTrate = Convert.ToDouble(tblJvInterest.Rows[i]["ugstrate17"]);
                        }

                        lcLastclientcode = Convert.ToString(tblJvInterest.Rows[i]["cltcode"]);
                    }

                    // Set again for every row, so at the next break lcJvtype holds the value from
                    // the client's last row.
                    lcLastclientcode = Convert.ToString(tblJvInterest.Rows[i]["cltcode"]);
                    lcJvtype = Convert.ToString(tblJvInterest.Rows[i]["jvtype"]);

                    // Adds ldr minus cdr for each row. For example, ldr 500 and cdr 200 add 300,
                    // and ldr 0 with cdr -35 adds 35.
                    lnAmount = lnAmount + Convert.ToDouble(tblJvInterest.Rows[i]["ldr"]) - Convert.ToDouble(tblJvInterest.Rows[i]["cdr"]);
                    // The offset uses exactly the same running total as the client amount.
                    lnOffsetamount = lnOffsetamount + Convert.ToDouble(tblJvInterest.Rows[i]["ldr"]) - Convert.ToDouble(tblJvInterest.Rows[i]["cdr"]);
                }

                // Writes the last client after the loop. When tblJvInterest is empty nothing is
                // written and no number is used.
                if (lnAmount != 0)
                {
                    lnTransno = lnTransno + 1;
                    lcCurrentTransno = lnTransno.ToString().Trim();

                    lcTransnumber = @"'" + tcSeriescode.PadRight(5, ' ') + lcCurrentTransno.PadLeft(7, '0');
                    lnCGST = lnCGST + Math.Round(lnAmount * lnCGSTrate / 100, 2);
                    lnSGST = lnSGST + Math.Round(lnAmount * lnSGSTrate / 100, 2);
                    lnIGST = lnIGST + Math.Round(lnAmount * lnIGSTrate / 100, 2);
                    lnUGST = lnUGST + Math.Round(lnAmount * lnUGSTrate / 100, 2);
                    lnNetamount = lnNetamount + lnCGST + lnSGST + lnIGST + lnUGST;
                    // Same layout as the in-loop client line, but withtds is taken from the
                    // table's final row.
                    lcOutput.WriteLine(lcTransnumber + "^" + tdJournaldate.ToString("dd-MMM-yyyy") + "^" + tcExchcode + "^" + tnSpecialvallan.ToString() + "^" + tcSpecialbooktypecode + "^" + lcJvtype + "^" + tcSpecialjv + "^" + lcLastclientcode + "^" + Math.Abs(lnAmount + lnNetamount).ToString() + "^" + ((lnAmount + lnNetamount) > 0 ? "DR" : "CR") + "^" + tcNarrationline1 + "^" + tcNarrationline2 + "^" + tcNarrationline3 + "^" + tcNarrationline4 + "^" + Convert.ToString(tblJvInterest.Rows[tblJvInterest.Rows.Count - 1]["withtds"]) + "^" + tnApplygst.ToString() + "^");
                }

                // Unlike the in-loop writes, the last client's offset line also needs
                // lnOffsetamount above tnChargeabove. With tnChargeabove 100, an offset of 80
                // writes no line, and a negative offset is skipped whenever tnChargeabove is 0 or
                // more.
                if (lnOffsetamount != 0 && lnOffsetamount > tnChargeabove)
                {
                    lcOutput.WriteLine(lcTransnumber + "^" + tdJournaldate.ToString("dd-MMM-yyyy") + "^" + tcExchcode + "^" + tnSpecialvallan.ToString() + "^" + tcSpecialbooktypecode + "^" + lcJvtype + "^" + tcSpecialjv + "^" + tcOffsetaccount + "^" + Math.Abs(lnOffsetamount).ToString() + "^" + (lnOffsetamount > 0 ? "CR" : "DR") + "^" + tcNarrationline1 + "^" + tcNarrationline2 + "^" + tcNarrationline3 + "^" + tcNarrationline4 + "^" + Convert.ToString(tblJvInterest.Rows[tblJvInterest.Rows.Count - 1]["withtds"]) + "^" + tnApplygst.ToString() + "^");
                }

                // These tax lines sit outside the lnAmount check, but the taxes were reset to 0 at
                // the last break, so they are non-zero only when the last client's amount was.
                if (lnCGST != 0)
                {
                    lcOutput.WriteLine(lcTransnumber + "^" + tdJournaldate.ToString("dd-MMM-yyyy") + "^" + tcExchcode + "^" + tnSpecialvallan.ToString() + "^" + tcSpecialbooktypecode + "^" + lcJvtype + "^" + tcSpecialjv + "^" + tcCgstoffsetaccount + "^" + Math.Abs(lnCGST).ToString() + "^" + (lnCGST > 0 ? "CR" : "DR") + "^" + tcNarrationline1 + "^" + tcNarrationline2 + "^" + tcNarrationline3 + "^" + tcNarrationline4 + "^" + Convert.ToString(tblJvInterest.Rows[tblJvInterest.Rows.Count - 1]["withtds"]) + "^" + tnApplygst.ToString() + "^");
                }

                if (lnSGST != 0)
                {
                    lcOutput.WriteLine(lcTransnumber + "^" + tdJournaldate.ToString("dd-MMM-yyyy") + "^" + tcExchcode + "^" + tnSpecialvallan.ToString() + "^" + tcSpecialbooktypecode + "^" + lcJvtype + "^" + tcSpecialjv + "^" + tcSgstoffsetaccount + "^" + Math.Abs(lnSGST).ToString() + "^" + (lnSGST > 0 ? "CR" : "DR") + "^" + tcNarrationline1 + "^" + tcNarrationline2 + "^" + tcNarrationline3 + "^" + tcNarrationline4 + "^" + Convert.ToString(tblJvInterest.Rows[tblJvInterest.Rows.Count - 1]["withtds"]) + "^" + tnApplygst.ToString() + "^");
                }

                if (lnIGST != 0)
                {
                    lcOutput.WriteLine(lcTransnumber + "^" + tdJournaldate.ToString("dd-MMM-yyyy") + "^" + tcExchcode + "^" + tnSpecialvallan.ToString() + "^" + tcSpecialbooktypecode + "^" + lcJvtype + "^" + tcSpecialjv + "^" + tcIgstoffsetaccount + "^" + Math.Abs(lnIGST).ToString() + "^" + (lnIGST > 0 ? "CR" : "DR") + "^" + tcNarrationline1 + "^" + tcNarrationline2 + "^" + tcNarrationline3 + "^" + tcNarrationline4 + "^" + Convert.ToString(tblJvInterest.Rows[tblJvInterest.Rows.Count - 1]["withtds"]) + "^" + tnApplygst.ToString() + "^");
                }

                if (lnUGST != 0)
                {
                    lcOutput.WriteLine(lcTransnumber + "^" + tdJournaldate.ToString("dd-MMM-yyyy") + "^" + tcExchcode + "^" + tnSpecialvallan.ToString() + "^" + tcSpecialbooktypecode + "^" + lcJvtype + "^" + tcSpecialjv + "^" + tcUgstoffsetaccount + "^" + Math.Abs(lnUGST).ToString() + "^" + (lnUGST > 0 ? "CR" : "DR") + "^" + tcNarrationline1 + "^" + tcNarrationline2 + "^" + tcNarrationline3 + "^" + tcNarrationline4 + "^" + Convert.ToString(tblJvInterest.Rows[tblJvInterest.Rows.Count - 1]["withtds"]) + "^" + tnApplygst.ToString() + "^");
                }

                // Second pass setup. The withtds value for that field now comes from dpmast where
                // dpid equals the firm number, not from the rows.
                dtserviceslno = new DataTable();

                lcSqlstmt = string.Empty;
                lcSqlstmt += "select d.withtds from dpmast d where d.dpid = '" + loLdcommon.gcFirmnumber + "'";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstmt, loLdcommon.gcConn);
                nrows = loLdcommon.moDataadapter.Fill(dtserviceslno);
                lnserviceslno2 = 0;
                // No dpmast row leaves the value at 0.
                if (dtserviceslno.Rows.Count != 0)
                {
                    // A DBNull value or one outside the Int16 range throws here, and that lands in
                    // the catch block.
                    lnserviceslno2 = Convert.ToInt16(dtserviceslno.Rows[0]["withtds"]);
                }

                // The accumulators and rates are reset for the second pass, but lnTransno carries
                // on from the first pass, so the two passes never share a voucher number.
                lcJvtype = string.Empty;
                lcLastclientcode = string.Empty;

                lnOffsetamount = 0;
                lnAmount = 0;
                lnNetamount = 0;

                lnCGST = 0;
                lnSGST = 0;
                lnIGST = 0;
                lnUGST = 0;

                lnCGSTrate = 0;
                lnSGSTrate = 0;
                lnIGSTrate = 0;
                lnUGSTrate = 0;

                // Second pass over the same rows. It sums only cdr per client and writes a second
                // set of vouchers in the same control-break way as the first pass.
                for (int i = 0; i <= tblJvInterest.Rows.Count - 1; i++)
                {
                    // As in the first pass, the first row only loads the new client's jvtype and
                    // rates.
                    if ((lcLastclientcode != Convert.ToString(tblJvInterest.Rows[i]["cltcode"])) || lcLastclientcode == "")
                    {
                        if (lnAmount != 0)
                        {
                            lnTransno = lnTransno + 1;
                            lcCurrentTransno = lnTransno.ToString().Trim();

                            lcTransnumber = @"'" + tcSeriescode.PadRight(5, ' ') + lcCurrentTransno.PadLeft(7, '0');

                            // Same GST rule as the first pass, applied to the summed cdr. For
                            // example, -35 at 9% CGST gives -3.15.
                            lnCGST = lnCGST + Math.Round(lnAmount * lnCGSTrate / 100, 2);
                            lnSGST = lnSGST + Math.Round(lnAmount * lnSGSTrate / 100, 2);
                            lnIGST = lnIGST + Math.Round(lnAmount * lnIGSTrate / 100, 2);
                            lnUGST = lnUGST + Math.Round(lnAmount * lnUGSTrate / 100, 2);
                            lnNetamount = lnNetamount + lnCGST + lnSGST + lnIGST + lnUGST;

                            // Here the amount keeps its sign, and the DR or CR text carries a
                            // "(+S.Tax)" suffix. The example above writes -38.15 CR(+S.Tax).
                            lcOutput.WriteLine(lcTransnumber + "^" + tdJournaldate.ToString("dd-MMM-yyyy") + "^" + tcExchcode + "^" + tnSpecialvallan.ToString() + "^" + tcSpecialbooktypecode + "^" + lcJvtype + "^" + tcSpecialjv + "^" + lcLastclientcode + "^" + (lnAmount + lnNetamount).ToString() + "^" + ((lnAmount + lnNetamount) > 0 ? "DR(+S.Tax)" : "CR(+S.Tax)") + "^" + tcNarrationline1 + "^" + tcNarrationline2 + "^" + tcNarrationline3 + "^" + tcNarrationline4 + "^" + lnserviceslno2.ToString() + "^" + tnApplygst.ToString() + "^");

                            if (lnOffsetamount != 0)
                            {
                                // Offset and tax lines in this pass have no DR/CR field, so they
                                // carry 15 fields instead of 16.
                                lcOutput.WriteLine(lcTransnumber + "^" + tdJournaldate.ToString("dd-MMM-yyyy") + "^" + tcExchcode + "^" + tnSpecialvallan.ToString() + "^" + tcSpecialbooktypecode + "^" + lcJvtype + "^" + tcSpecialjv + "^" + tcOffsetaccount + "^" + Math.Abs(lnOffsetamount).ToString() + "^" + tcNarrationline1 + "^" + tcNarrationline2 + "^" + tcNarrationline3 + "^" + tcNarrationline4 + "^" + lnserviceslno2.ToString() + "^" + tnApplygst.ToString() + "^");
                            }

                            if (lnCGST != 0)
                            {
                                // Only this in-loop CGST line puts "189B" in the last field when
                                // tnAngleselection is 2, and "25" otherwise. Every other line in
                                // this pass writes tnApplygst there.
                                lcOutput.WriteLine(lcTransnumber + "^" + tdJournaldate.ToString("dd-MMM-yyyy") + "^" + tcExchcode + "^" + tnSpecialvallan.ToString() + "^" + tcSpecialbooktypecode + "^" + lcJvtype + "^" + tcSpecialjv + "^" + tcCgstoffsetaccount + "^" + lnCGST.ToString() + "^" + tcNarrationline1 + "^" + tcNarrationline2 + "^" + tcNarrationline3 + "^" + tcNarrationline4 + "^" + lnserviceslno2.ToString() + "^" + (tnAngleselection == 2 ? "189B" : "25") + "^");
                            }

                            if (lnSGST != 0)
                            {
                                // The SGST, IGST and UGST lines write the tax with its sign, not
                                // its absolute value.
                                lcOutput.WriteLine(lcTransnumber + "^" + tdJournaldate.ToString("dd-MMM-yyyy") + "^" + tcExchcode + "^" + tnSpecialvallan.ToString() + "^" + tcSpecialbooktypecode + "^" + lcJvtype + "^" + tcSpecialjv + "^" + tcSgstoffsetaccount + "^" + lnSGST.ToString() + "^" + tcNarrationline1 + "^" + tcNarrationline2 + "^" + tcNarrationline3 + "^" + tcNarrationline4 + "^" + lnserviceslno2.ToString() + "^" + tnApplygst.ToString() + "^");
                            }

                            if (lnIGST != 0)
                            {
                                lcOutput.WriteLine(lcTransnumber + "^" + tdJournaldate.ToString("dd-MMM-yyyy") + "^" + tcExchcode + "^" + tnSpecialvallan.ToString() + "^" + tcSpecialbooktypecode + "^" + lcJvtype + "^" + tcSpecialjv + "^" + tcIgstoffsetaccount + "^" + lnIGST.ToString() + "^" + tcNarrationline1 + "^" + tcNarrationline2 + "^" + tcNarrationline3 + "^" + tcNarrationline4 + "^" + lnserviceslno2.ToString() + "^" + tnApplygst.ToString() + "^");
                            }

                            if (lnUGST != 0)
                            {
                                lcOutput.WriteLine(lcTransnumber + "^" + tdJournaldate.ToString("dd-MMM-yyyy") + "^" + tcExchcode + "^" + tnSpecialvallan.ToString() + "^" + tcSpecialbooktypecode + "^" + lcJvtype + "^" + tcSpecialjv + "^" + tcUgstoffsetaccount + "^" + lnUGST.ToString() + "^" + tcNarrationline1 + "^" + tcNarrationline2 + "^" + tcNarrationline3 + "^" + tcNarrationline4 + "^" + lnserviceslno2.ToString() + "^" + tnApplygst.ToString() + "^");
                            }

                        }

                        // Resets the per-client state for the new client in the second pass.
                        lnOffsetamount = 0;

                        lcJvtype = Convert.ToString(tblJvInterest.Rows[i]["jvtype"]);

                        lnAmount = 0;
                        lnNetamount = 0;
                        lnCGST = 0;
                        lnSGST = 0;
                        lnIGST = 0;
                        lnUGST = 0;

                        // As in the first pass, rates are loaded only when tnApplygst is 1.
                        if (tnApplygst == 1)
                        {
                            lnCGSTrate = Convert.ToDouble(tblJvInterest.Rows[i]["cgstrate11"]);
                            lnSGSTrate = Convert.ToDouble(tblJvInterest.Rows[i]["sgstrate13"]);
                            lnIGSTrate = Convert.ToDouble(tblJvInterest.Rows[i]["igstrate15"]);
                            lnUGSTrate = Convert.ToDouble(tblJvInterest.Rows[i]["ugstrate17"]);
                        }

                        lcLastclientcode = Convert.ToString(tblJvInterest.Rows[i]["cltcode"]);
                    }

                    lcLastclientcode = Convert.ToString(tblJvInterest.Rows[i]["cltcode"]);
                    lcJvtype = Convert.ToString(tblJvInterest.Rows[i]["jvtype"]);

                    // Each row adds only cdr, so both the client amount and the offset equal the
                    // client's cdr total.
                    lnAmount = lnAmount + Convert.ToDouble(tblJvInterest.Rows[i]["cdr"]);
                    lnOffsetamount = lnOffsetamount + Convert.ToDouble(tblJvInterest.Rows[i]["cdr"]);
                }

                // Writes the second pass's last client, using the same voucher-numbering and GST
                // steps as inside the loop.
                if (lnAmount != 0)
                {
                    lnTransno = lnTransno + 1;
                    lcCurrentTransno = lnTransno.ToString().Trim();

                    lcTransnumber = @"'" + tcSeriescode.PadRight(5, ' ') + lcCurrentTransno.PadLeft(7, '0');

                    lnCGST = lnCGST + Math.Round(lnAmount * lnCGSTrate / 100, 2);
                    lnSGST = lnSGST + Math.Round(lnAmount * lnSGSTrate / 100, 2);
                    lnIGST = lnIGST + Math.Round(lnAmount * lnIGSTrate / 100, 2);
                    lnUGST = lnUGST + Math.Round(lnAmount * lnUGSTrate / 100, 2);

                    lnNetamount = lnNetamount + lnCGST + lnSGST + lnIGST + lnUGST;

                    lcOutput.WriteLine(lcTransnumber + "^" + tdJournaldate.ToString("dd-MMM-yyyy") + "^" + tcExchcode + "^" + tnSpecialvallan.ToString() + "^" + tcSpecialbooktypecode + "^" + lcJvtype + "^" + tcSpecialjv + "^" + lcLastclientcode + "^" + (lnAmount + lnNetamount).ToString() + "^" + ((lnAmount + lnNetamount) > 0 ? "DR(+S.Tax)" : "CR(+S.Tax)") + "^" + tcNarrationline1 + "^" + tcNarrationline2 + "^" + tcNarrationline3 + "^" + tcNarrationline4 + "^" + lnserviceslno2.ToString() + "^" + tnApplygst.ToString() + "^");
                }

                // The same tnChargeabove threshold as at the end of the first pass applies here.
                // The offset is written with its sign.
                if (lnOffsetamount != 0 && lnOffsetamount > tnChargeabove)
                {
                    lcOutput.WriteLine(lcTransnumber + "^" + tdJournaldate.ToString("dd-MMM-yyyy") + "^" + tcExchcode + "^" + tnSpecialvallan.ToString() + "^" + tcSpecialbooktypecode + "^" + lcJvtype + "^" + tcSpecialjv + "^" + tcOffsetaccount + "^" + lnOffsetamount.ToString() + "^" + tcNarrationline1 + "^" + tcNarrationline2 + "^" + tcNarrationline3 + "^" + tcNarrationline4 + "^" + lnserviceslno2.ToString() + "^" + tnApplygst.ToString() + "^");
                }

                // In this closing CGST line the last field is tnApplygst, not the angle-selection
                // text.
                if (lnCGST != 0)
                {
                    lcOutput.WriteLine(lcTransnumber + "^" + tdJournaldate.ToString("dd-MMM-yyyy") + "^" + tcExchcode + "^" + tnSpecialvallan.ToString() + "^" + tcSpecialbooktypecode + "^" + lcJvtype + "^" + tcSpecialjv + "^" + tcCgstoffsetaccount + "^" + lnCGST.ToString() + "^" + tcNarrationline1 + "^" + tcNarrationline2 + "^" + tcNarrationline3 + "^" + tcNarrationline4 + "^" + lnserviceslno2.ToString() + "^" + tnApplygst.ToString() + "^");
                }

                if (lnSGST != 0)
                {
                    lcOutput.WriteLine(lcTransnumber + "^" + tdJournaldate.ToString("dd-MMM-yyyy") + "^" + tcExchcode + "^" + tnSpecialvallan.ToString() + "^" + tcSpecialbooktypecode + "^" + lcJvtype + "^" + tcSpecialjv + "^" + tcSgstoffsetaccount + "^" + lnSGST.ToString() + "^" + tcNarrationline1 + "^" + tcNarrationline2 + "^" + tcNarrationline3 + "^" + tcNarrationline4 + "^" + lnserviceslno2.ToString() + "^" + tnApplygst.ToString() + "^");
                }

                if (lnIGST != 0)
                {
                    lcOutput.WriteLine(lcTransnumber + "^" + tdJournaldate.ToString("dd-MMM-yyyy") + "^" + tcExchcode + "^" + tnSpecialvallan.ToString() + "^" + tcSpecialbooktypecode + "^" + lcJvtype + "^" + tcSpecialjv + "^" + tcIgstoffsetaccount + "^" + lnIGST.ToString() + "^" + tcNarrationline1 + "^" + tcNarrationline2 + "^" + tcNarrationline3 + "^" + tcNarrationline4 + "^" + lnserviceslno2.ToString() + "^" + tnApplygst.ToString() + "^");
                }

                if (lnUGST != 0)
                {
                    lcOutput.WriteLine(lcTransnumber + "^" + tdJournaldate.ToString("dd-MMM-yyyy") + "^" + tcExchcode + "^" + tnSpecialvallan.ToString() + "^" + tcSpecialbooktypecode + "^" + lcJvtype + "^" + tcSpecialjv + "^" + tcUgstoffsetaccount + "^" + lnUGST.ToString() + "^" + tcNarrationline1 + "^" + tcNarrationline2 + "^" + tcNarrationline3 + "^" + tcNarrationline4 + "^" + lnserviceslno2.ToString() + "^" + tnApplygst.ToString() + "^");
                }

                // The series table is cleared and reused for the confirming query.
                toDt002.Clear();

                lcSqlstmt = string.Empty;
                lcSqlstmt += " Select seriescode, tagname, lstjvno ";
                lcSqlstmt += "from intjourseries_" + loLdcommon.gcFirmnumber + " where firmnumber =  '" + loLdcommon.gcFirmnumber + "' ";
                // The final voucher number is concatenated into the SQL. For example, lstjvno 40
                // with three vouchers written needs a row whose lstjvno is 43, while with no
                // vouchers written the row read earlier with 40 still matches.
                lcSqlstmt += " and financialyear = '" + loLdcommon.gcFinancialyear + "' and seriescode = :seriescode and tagname = :seriestag and lstjvno = " + lnTransno.ToString().Trim() + "";
                OracleDataAdapter loLastseriesadapter = new OracleDataAdapter(lcSqlstmt, loLdcommon.gcConn);
                loLastseriesadapter.SelectCommand.BindByName = true;
                loLastseriesadapter.SelectCommand.Parameters.Add("seriescode", OracleDbType.Varchar2).Value = (object)tcSeriescode ?? DBNull.Value;
                loLastseriesadapter.SelectCommand.Parameters.Add("seriestag", OracleDbType.Varchar2).Value = (object)tcSeriestag ?? DBNull.Value;
                loLdcommon.moDataadapter = loLastseriesadapter;
                loLdcommon.moDataadapter.Fill(toDt002);
                // No such row ends with "14 - Current Transaction no. series not found." and null.
                // The lines already written stay in the closed file.
                if (toDt002.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "14 - Current Transaction no. series not found.";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }

                    // Closing the writer flushes the lines written so far before it is disposed.
                    if (lcOutput != null)
                    {
                        lcOutput.Close();
                    }

                    if (lcOutput != null)
                    {
                        lcOutput.Dispose();
                        lcOutput = null;
                    }

                    // The working tables are cleared and dropped, but toDt is not returned on this
                    // path.
                    dtserviceslno.Clear();
                    toDt002.Clear();
                    lotable.Clear();
                    toDt.Clear();

                    dtserviceslno = null;
                    toDt002 = null;
                    lotable = null;
                    toDt = null;
                    lcSqlstmt = null;
                    return null;
                }

                // Closing flushes the buffered lines, so the file is complete before its path is
                // returned.
                if (lcOutput != null)
                {
                    lcOutput.Close();
                }

                tcOutputfile = lcOutputfile;
                // Copies all rows of tblJvInterest but keeps only the cltcode, booktype and jvtype
                // columns. Passing false for distinct keeps any duplicate rows.
                tblClientmaster = tblJvInterest.DefaultView.ToTable("NewTable", false, "cltcode", "booktype", "jvtype");

                // The connection is closed here, and the finally block then disposes it.
                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                if (lcOutput != null)
                {
                    lcOutput.Dispose();
                    lcOutput = null;
                }

                dtserviceslno.Clear();
                toDt002.Clear();
                lotable.Clear();

                dtserviceslno = null;
                toDt002 = null;
                lotable = null;
                lcSqlstmt = null;

                // The count is of toDt, the unfiltered query result, not of the filtered rows used
                // for the vouchers.
                loLdcommon.gcErrormessage = "00" + " - " + "Total Records to Process : " + toDt.Rows.Count.ToString();
                // toDt is returned undisposed, so the caller owns it.
                return toDt;
            }
            catch (Exception ex)
            {

                // The line text stays empty unless the stack trace contains "line" past its first
                // character.
                string extrace = string.Empty;

                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, @"line"))
                {
                    if (Regex.Match(ex.StackTrace, @"line").Index > 0)
                    {
                        // Takes everything in the stack trace from six characters after the first
                        // "line" to its end.
                        extrace = Convert.ToString(ex.StackTrace.Substring((ex.StackTrace.IndexOf(@"line", 0) + 6)));
                    }
                }

                // The message names this method through reflection, followed by whatever line text
                // was extracted above.
                loLdcommon.gcErrormessage = "Exception Error : " + ex.Message + Environment.NewLine + "Error in function " + MethodBase.GetCurrentMethod().Name + " and Line No. " + extrace;

                // The log entry records the method name, stack trace, message, financial year and
                // the last SQL built before the failure.
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, "", loLdcommon.gcFinancialyear, lcSqlstmt);

                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                // The output path is cleared even if the export file was already created.
                tcOutputfile = null;
                return null;
            }
            finally
            {
                // Runs after every return, the early ones included. It disposes the adapter last
                // stored on loLdcommon and sets it to null.
                if (loLdcommon.moDataadapter != null)
                {
                    loLdcommon.moDataadapter.Dispose();
                    loLdcommon.moDataadapter = null;
                }

                // gcConn is disposed and set to null on the shared object, so a caller must set a
                // new open connection before calling any method that reads its State.
                if (loLdcommon.gcConn != null)
                {
                    loLdcommon.gcConn.Dispose();
                    loLdcommon.gcConn = null;
                }
            }
        }
    }
}
