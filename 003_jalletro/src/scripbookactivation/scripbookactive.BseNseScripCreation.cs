/*
 * Loads two delimited files into in-memory tables, decides for each row what to write, and applies
 * the writes in one Oracle transaction before returning a result table. BseNseScripcreation first
 * loads three lookup tables with firm-filtered queries. It then reads a pipe-separated file into a
 * detail table and a comma-separated file into a working table, testing each line against those
 * lookups. A decision pass fills two groups of parallel lists plus a seven-list outcome log.
 * Array-bound commands write every group, a final query fills the returned table and the
 * transaction commits; any exception rolls back and returns null. After the first check, every
 * exit closes the caller's connection, so the caller must reopen it before the next call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Oracle.ManagedDataAccess.Client;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;

namespace scripbookactivation
{
    public partial class scripbookactive
    {
        /// <summary>
        /// Takes the two file paths and the shared holder of connection, firm number, adapter and
        /// error text. Returns the table filled by the closing query, an empty table when the
        /// outcome log got no entries, or null on any failure, with the reason in gcErrormessage.
        /// Either file may be missing, but not both. On success gcErrormessage becomes "MSG" plus
        /// the detail table's row count, for example "MSG12", and that count includes rows loaded
        /// from the database as well as rows added from the first file.
        /// </summary>
        public DataTable BseNseScripcreation(string tcBseExchangefile, string tcNseExchangefile, Ldcommon.ldclasslibrary loLdcommon)
        {
            string lcSQLStatement = String.Empty;
            string lcVersion = String.Empty;
            DataTable BseNseScrip = new DataTable();
            string lcIsin = String.Empty;
            // One reader variable serves both files in turn; each read block closes it before
            // moving on, and each early return for a malformed line closes it first.
            StreamReader lsr_readfile = null;
            DataTable scriptaipinglist = new DataTable();
            DataTable dtstaticdata = new DataTable();
            // Stays null until BeginTransaction runs, so the catch block can tell whether there is
            // a transaction to roll back; failures before that point skip the rollback.
            OracleTransaction tra = null;
            // The command is created before the connection state is checked. It is reused for
            // every write below, with its text, ArrayBindCount and parameters replaced each time.
            OracleCommand cmd = loLdcommon.gcConn.CreateCommand();
            // The seven lists segmentlst, lcScode, lcIsinnew, lcSname, lcRemark, lnQty and
            // lnMrgnMul make up the outcome log. Every branch that logs appends exactly one item
            // to each of them, so all seven stay the same length. The closing insert binds them
            // together with ArrayBindCount set to the length of lcSname, so a branch that skipped
            // one of them would break that insert.
            List<string> segmentlst; List<string> lcScode; List<string> lcIsinnew; List<string> lcSname; List<string> lcRemark;
            List<long> lnQty; List<long> lnMrgnMul;
            DataTable scripdetailForExchangefile; string lcCheck; string[] lcList; DataRow dr; DataRow drfind; DataRow[] droo; DataRow[] drostd; DataRow[] drosstd;
            DataTable ltacScripmstctln; string lcScripInitialCode; string[] lcScripInitialList; bool alreadythere; DataRow[] lrlScript; DataRow[] drostd1; DataRow[] lrlStdlot;
            DataRow lrriScripmstctln; DataRow[] lrrstd; DataRow lrMSEG; DataRow lrlScript1new;

            // Second-stage lists. In the detail loop, lcScodenew, lcKeycode, lcIsinnewnew,
            // lcSnamenew, lcBsecode, lnMrgnMulnew, lcMStdQty, the three date lists and
            // lcSegmentcations always grow together. lcScodensenew, lcLinkcode, lcNsesymbol,
            // lcMSEGType, lcSerieslist and lcMarketlist grow together wherever a link is queued.
            // lcNsesymbolnew and lcNsesymbolupd are filled only in the working-table pass.
            List<string> lcScodenew; List<string> lcIsinnewnew; List<string> lcSnamenew; List<long> lnMrgnMulnew; List<int> lcMStdQty;
            List<string> lcttListingdate; List<string> lcttIssuedate; List<string> lcttExpirydate; List<string> lcBsecode; List<string> lcSegmentcations;
            List<string> lcKeycode; List<string> lcSerieslist; List<string> lcNsesymbol; List<string> lcLinkcode; List<string> lcNsesymbolnew;
            List<string> lcNsesymbolupd; List<string> lcScodensenew; List<string> lcMSEGType; List<string> lcMarketlist;
            OracleParameter pcSegment; OracleParameter pcScode; OracleParameter pcSname; OracleParameter pcIsinnew; OracleParameter pcScodenew; OracleParameter pnMrgnMul; OracleParameter pnQty; OracleParameter pcttListingdate; OracleParameter pcttIssuedate; OracleParameter pcttExpirydate; OracleParameter pcSeries; OracleParameter pcNsesymbol; OracleParameter pcMSEGType; OracleParameter pcBsecode; OracleParameter pcSegmentflag; OracleParameter pcSegmentflag1;
            DataTable dtsequence; string lcSeries; string lcMarket; string lcNewcode; string lcExistcode; string lcMSEGType1; string[] lcFsegmentlist; string[] lcEqserieslist;
            DataRow drat; DataRow[] lrlScripmstctln; DataRow[] lrloctree; DataRow[] lrloctree2; DataRow[] lrMstd; DataRow[] drv1; DataRow[] lrlScripmstctln1;
            DataRow[] lrlNsemap; DataRow[] lrlScript1; DataRow[] lrlAuctionScript;

            try
            { 
                // No work is attempted without an open connection. This is the one early exit that
                // leaves the connection state as it found it; all later exits close it.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = Dataaccess.Errormessages(1);
                    return null;
                }

                // Refuses to run when the operating system is 64-bit but the process is 32-bit. On
                // a 32-bit system, or in a 64-bit process, the check passes.
                if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                {
                    loLdcommon.gcErrormessage = Dataaccess.Errormessages(205);
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null;
                }

                // Fails only when both paths are missing. If one file is present, its read block
                // runs below, and the other block is skipped by its own File.Exists test.
                if (!File.Exists(tcBseExchangefile))
                {
                    if (!File.Exists(tcNseExchangefile))
                    {
                        loLdcommon.gcErrormessage = Dataaccess.Errormessages(14214811);
                        if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                        return null;
                    }
                }

                // The log lists and the detail table are created only after the entry checks pass.
                segmentlst = new List<string>(); lcScode = new List<string>(); lcIsinnew = new List<string>(); lcSname = new List<string>(); lcRemark = new List<string>();
                lnQty = new List<long>(); lnMrgnMul = new List<long>(); scripdetailForExchangefile = new DataTable();
                // The transaction is started on the shared connection and attached to cmd, so
                // every ExecuteNonQuery below belongs to it. It is committed only after every
                // write and the closing query have succeeded.
                cmd.CommandType = CommandType.Text; tra = loLdcommon.gcConn.BeginTransaction(); cmd.Transaction = tra;

                // Builds a query from fragments fetched by numeric key, with the firm number
                // spliced in between quotes, and loads the result into dtstaticdata. This table is
                // probed with Select filters in the first file pass, in the working-table pass and
                // in both decision loops.
                lcSQLStatement = Dataaccess.Errormessages(14214892);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14214969);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14215032);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14215117);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14215200);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14215275);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14215344);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14215413) + loLdcommon.gcFirmnumber + "'";
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14215480);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14215577);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14215666);
                // Each query replaces loLdcommon.moDataadapter, so when the call ends that shared
                // field holds whichever adapter ran last.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSQLStatement, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(dtstaticdata);

                // Second firm-filtered snapshot, loaded into scriptaipinglist. It is searched by
                // the 20-character field-3 value, by a 10-character padded value, by a
                // 12-character padded value, and by a key made of a padded value followed by a
                // series code.
                lcSQLStatement = Dataaccess.Errormessages(14215731);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14214969);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14215032);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14215826);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14215907);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14215980);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14216053);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14216130);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14216260);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14216345);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14216394);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14216461);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14216546);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14216655);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14216720);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14216803);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14216910) + loLdcommon.gcFirmnumber + "'";
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14216969);
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSQLStatement, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(scriptaipinglist);

                // Loads the detail table. The first file pass adds rows to it, and the first
                // decision loop walks every row in it, whether loaded here or added from the file.
                lcSQLStatement = string.Empty;
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14165901);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(2278522);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14201753);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(2120676);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14201818);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14201885);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14201954);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14202023);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14217046);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14166303);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14166350);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14166397);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14202090);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14202155);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14202218);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14202289);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14202354);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14202419);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14202492);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(7152780);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14202559);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14202620);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14202687);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14202756);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(7152823);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14202821);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14167191);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(537808);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(537829);
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSQLStatement, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(scripdetailForExchangefile);
                // Rows.Find in the first file pass searches this primary-key column. The key has
                // one column, named by the fetched text.
                scripdetailForExchangefile.PrimaryKey = new DataColumn[] { scripdetailForExchangefile.Columns[Dataaccess.Errormessages(576044)] };

                // First file pass. Each line is split on '|' and must yield exactly 27 fields. The
                // first line with any other count aborts the whole call: the reader and the
                // connection are closed and null is returned.
                if (File.Exists(tcBseExchangefile))
                {
                    lsr_readfile = File.OpenText(tcBseExchangefile); lcCheck = String.Empty;
                    // Peek returns -1 only at end of stream, so the loop reads every line,
                    // including a trailing blank line. A blank line splits into one field and so
                    // fails the 27-field check.
                    while (lsr_readfile.Peek() != -1)
                    {
                        lcList = lsr_readfile.ReadLine().Split('|');
                        if (lcList.Length != 27)
                        {
                            lsr_readfile.Close();
                            loLdcommon.gcErrormessage = Dataaccess.Errormessages(10589577);
                            if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                            return null;
                        }
                        // A new row is made for every line, but it reaches the table only through
                        // the single Rows.Add in the accepting branch. A row that is never added
                        // is just discarded.
                        dr = scripdetailForExchangefile.NewRow();
                        // A line is considered only when field 0 starts with 5, 6 or 9, field 17
                        // starts with INF and field 12 is exactly EQ. Every other line is skipped
                        // without a log entry.
                        if (lcList[0].ToString().StartsWith("5") || lcList[0].ToString().StartsWith("6") || lcList[0].ToString().StartsWith("9"))
                        {
                            if (lcList[17].StartsWith("INF"))
                            {
                                if (lcList[12].ToString().Equals("EQ"))
                                {
                                    // lcCheck maps field 0 to a lookup key by subtracting an
                                    // offset chosen by its first digit. For example, 512345 gives
                                    // 12345, 612345 gives 212345 and 912345 gives 12345.
                                    // Convert.ToInt64 throws on non-numeric text, which sends the
                                    // call to the catch block and rolls everything back.
                                    if (lcList[0].ToString().StartsWith("5")) { lcCheck = Convert.ToString(Convert.ToInt64(lcList[0]) - 500000); }
                                    else if (lcList[0].ToString().StartsWith("6")) { lcCheck = Convert.ToString(Convert.ToInt64(lcList[0]) - 400000); }
                                    else if (lcList[0].ToString().StartsWith("9")) { lcCheck = Convert.ToString(Convert.ToInt64(lcList[0]) - 900000); }

                                    // Two probes decide the branch. drfind looks up field 17 as
                                    // the detail table's primary key. droo searches dtstaticdata
                                    // for lcCheck trimmed and right-padded to 10 characters, so
                                    // 12345 is compared as 12345 followed by five spaces.
                                    drfind = scripdetailForExchangefile.Rows.Find(lcList[17]);
                                    droo = dtstaticdata.Select(Dataaccess.Errormessages(14217109) + lcCheck.Trim().PadRight(10, ' ') + "'");
                                    // A dtstaticdata hit on lcCheck takes priority over every
                                    // other test. The line is only logged, with its own remark,
                                    // and is never added to the detail table.
                                    if (Enumerable.Count(droo) > 0)
                                    {
                                        // Log entry layout used throughout this pass. Field 3 is
                                        // forced to exactly 20 characters by padding and then
                                        // cutting. The quantity comes from field 9. The multiplier
                                        // is field 8 divided by 100 with integer division, so
                                        // 12399 becomes 123.
                                        segmentlst.Add("|26|35|"); lcScode.Add(lcList[0]); lcIsinnew.Add((lcList[3]).PadRight(20,' ').Substring(0, 20)); lcSname.Add(lcList[17]);
                                        lcRemark.Add(Dataaccess.Errormessages(14217136));
                                        lnQty.Add(Convert.ToInt64(lcList[9])); lnMrgnMul.Add(Convert.ToInt64(lcList[8]) / 100);
                                    }
                                    else if (drfind == null)
                                    {
                                        // Replace removes every occurrence of IN, not only a
                                        // leading one. It updates both lcIsin, which the catch
                                        // block quotes in its error text, and field 3 itself, so
                                        // every later lookup and log entry for this line uses the
                                        // stripped value.
                                        lcIsin = (lcList[3]).Replace("IN", ""); lcList[3] = (lcList[3]).Replace("IN", "");
                                        // Looks for the stripped, upper-cased 20-character field-3
                                        // value first in the detail table and then in
                                        // dtstaticdata. A hit in either place logs the line under
                                        // the same remark.
                                        drostd = scripdetailForExchangefile.Select(Dataaccess.Errormessages(14217177) + ((lcList[3]).PadRight(20, ' ').Substring(0, 20)).ToUpper() + "'");
                                        if (Enumerable.Count(drostd) == 0)
                                        {
                                            drostd = dtstaticdata.Select(Dataaccess.Errormessages(14217206) + ((lcList[3]).PadRight(20, ' ').Substring(0, 20)).ToUpper() + "'");
                                            if (Enumerable.Count(drostd) == 0)
                                            {
                                                // A value too wide for its target is logged instead
                                                // of added. The limits are field 8 above 9999999999
                                                // after dividing by 100, or field 9 above 9999999.
                                                // For example, a field 8 of 1000000000100 gives
                                                // 10000000001, which exceeds the first limit, so the
                                                // field 9 test is not reached.
                                                if (Convert.ToInt64(lcList[8]) / 100 > 9999999999L)
                                                {
                                                    segmentlst.Add("|26|35|"); lcScode.Add(lcList[0]); lcIsinnew.Add((lcList[3]).PadRight(20,' ').Substring(0, 20)); lcSname.Add(lcList[17]);
                                                    lcRemark.Add(Dataaccess.Errormessages(14217239));
                                                    lnQty.Add(Convert.ToInt64(lcList[9])); lnMrgnMul.Add(Convert.ToInt64(lcList[8]) / 100);
                                                }
                                                else if (Convert.ToInt64(lcList[9]) > 9999999L)
                                                {
                                                    segmentlst.Add("|26|35|"); lcScode.Add(lcList[0]); lcIsinnew.Add((lcList[3]).PadRight(20,' ').Substring(0, 20)); lcSname.Add(lcList[17]);
                                                    lcRemark.Add(Dataaccess.Errormessages(14217308));
                                                    lnQty.Add(Convert.ToInt64(lcList[9])); lnMrgnMul.Add(Convert.ToInt64(lcList[8]) / 100);

                                                }
                                                else {

                                                // Adds the line only when no detail row already
                                                // carries lcCheck in the filtered column. For
                                                // example, 512345 and 912345 both map to 12345, so
                                                // the second of the two is dropped here without any
                                                // log entry.
                                                drosstd = scripdetailForExchangefile.Select(Dataaccess.Errormessages(14217377) + lcCheck + "'");
                                                if (Enumerable.Count(drosstd) == 0)
                                                {
                                                    // Copies fields 0 through 25 into the new row column
                                                    // by column. lcCheck goes into two columns, field 3
                                                    // is stored stripped, fixed at 20 characters and
                                                    // upper-cased, and field 8 is stored divided by 100.
                                                    // Field 26 is not stored.
                                                    dr[Dataaccess.Errormessages(14203406)] = lcList[0]; dr[Dataaccess.Errormessages(533213)] = lcCheck; dr[Dataaccess.Errormessages(21585)] = lcList[1]; dr[Dataaccess.Errormessages(14167230)] = lcCheck;
                                                    dr[Dataaccess.Errormessages(2121841)] = (lcList[3]).PadRight(20, ' ').Substring(0, 20).ToUpper();
                                                    dr[Dataaccess.Errormessages(14167247)] = lcList[4]; dr[Dataaccess.Errormessages(8611589)] = lcList[5]; dr[Dataaccess.Errormessages(14167285)] = lcList[6]; dr[Dataaccess.Errormessages(14167306)] = lcList[7];
                                                    dr[Dataaccess.Errormessages(14167327)] = Convert.ToInt64(lcList[8]) / 100; dr[Dataaccess.Errormessages(14167348)] = lcList[9];
                                                    dr[Dataaccess.Errormessages(14167369)] = lcList[10];
                                                    dr[Dataaccess.Errormessages(7153249)] = lcList[11]; dr[Dataaccess.Errormessages(620566)] = lcList[12]; dr[Dataaccess.Errormessages(14167413)] = lcList[13];
                                                    dr[Dataaccess.Errormessages(14202915)] = lcList[14]; dr[Dataaccess.Errormessages(14202932)] = lcList[15]; dr[Dataaccess.Errormessages(9643707)] = lcList[16]; dr[Dataaccess.Errormessages(7751890)] = lcList[17];
                                                    dr[Dataaccess.Errormessages(7153266)] = lcList[18]; dr[Dataaccess.Errormessages(14202949)] = lcList[19]; dr[Dataaccess.Errormessages(14202962)] = lcList[20];
                                                    dr[Dataaccess.Errormessages(14202981)] = lcList[21]; dr[Dataaccess.Errormessages(14203002)] = lcList[22]; dr[Dataaccess.Errormessages(7153283)] = lcList[23];
                                                    dr[Dataaccess.Errormessages(14203019)] = lcList[24]; dr[Dataaccess.Errormessages(14203032)] = lcList[25];
                                                    // Once added, the row is visible to the later probes
                                                    // in this same pass. That is how a second line with
                                                    // the same lcCheck or the same field-3 value is
                                                    // caught.
                                                    scripdetailForExchangefile.Rows.Add(dr);

                                                }
                                                }
                                            }
                                            else
                                            {
                                                // Field-3 value found in dtstaticdata: the line is
                                                // logged with the stripped field 3 and is not added.
                                                segmentlst.Add("|26|35|"); lcScode.Add(lcList[0]); lcIsinnew.Add((lcList[3]).PadRight(20,' ').Substring(0, 20)); lcSname.Add(lcList[17]);
                                                lcRemark.Add(Dataaccess.Errormessages(14217406));
                                                lnQty.Add(Convert.ToInt64(lcList[9])); lnMrgnMul.Add(Convert.ToInt64(lcList[8]) / 100);

                                            }
                                        }
                                        else {
                                            // Field-3 value already present in the detail table:
                                            // the line is logged under the same remark as a
                                            // dtstaticdata hit and is not added.
                                            segmentlst.Add("|26|35|"); lcScode.Add(lcList[0]); lcIsinnew.Add((lcList[3]).PadRight(20,' ').Substring(0, 20)); lcSname.Add(lcList[17]);
                                            lcRemark.Add(Dataaccess.Errormessages(14217406));
                                            lnQty.Add(Convert.ToInt64(lcList[9])); lnMrgnMul.Add(Convert.ToInt64(lcList[8]) / 100);
                                        }
                                    }
                                    else
                                    {
                                        // Field 17 is already a detail key, while lcCheck is
                                        // absent from dtstaticdata. The line is logged with a
                                        // remark of its own. Field 3 still contains any IN here,
                                        // because stripping happens only in the branch above.
                                        segmentlst.Add("|26|35|"); lcScode.Add(lcList[0]); lcIsinnew.Add((lcList[3]).PadRight(20,' ').Substring(0, 20)); lcSname.Add(lcList[17]);
                                        lcRemark.Add(Dataaccess.Errormessages(14217447));
                                        lnQty.Add(Convert.ToInt64(lcList[9])); lnMrgnMul.Add(Convert.ToInt64(lcList[8]) / 100);
                                    }
                                }

                            }
                        }
                    }
                    // Closes the first file once every line has been read.
                    lsr_readfile.Close();
                }
                // Loads the working table for the second file. Its three-column primary key holds
                // one row per combination of key value, padded field 0 and series code. Rows.Add
                // throws ConstraintException when a second row repeats all three, which sends the
                // call to the catch block and a rollback.
                ltacScripmstctln = new DataTable();

                lcSQLStatement = string.Empty;
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14217486);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14217561);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(2264609);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(2264538);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14217634);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(537808);
                lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(537829);
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSQLStatement, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(ltacScripmstctln);
                ltacScripmstctln.PrimaryKey = new DataColumn[] { ltacScripmstctln.Columns[Dataaccess.Errormessages(576044)], ltacScripmstctln.Columns[Dataaccess.Errormessages(14217701)], ltacScripmstctln.Columns[Dataaccess.Errormessages(8386462)] };
                // Cleared before the file is read, and again for each line inside the loop.
                lcScripInitialCode = String.Empty;

                ////// nse exchnage file read start
                if (File.Exists(tcNseExchangefile))
                {
                    // Second file pass. Each line is split on commas and must give exactly 5
                    // fields. A line with any other count closes the reader and the connection and
                    // returns null.
                    lsr_readfile = File.OpenText(tcNseExchangefile);
                    while (lsr_readfile.Peek() != -1)
                    {
                        lcScripInitialList = lsr_readfile.ReadLine().Split(',');
                        if (lcScripInitialList.Length != 5)
                        {
                            lsr_readfile.Close();
                            loLdcommon.gcErrormessage = Dataaccess.Errormessages(14217726);
                            if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                            return null;
                        }
                        // Reset on every line, so a line with an unaccepted field 1 carries
                        // nothing over from the previous line.
                        lcScripInitialCode = String.Empty;

                        // A line whose field 0 equals one fixed fetched text is passed over. So is
                        // any line whose field 1 matches neither of the two accepted series codes.
                        if (lcScripInitialList[0] != Dataaccess.Errormessages(14217801))
                        {

                            if ((Convert.ToString(lcScripInitialList[1]) == Dataaccess.Errormessages(7135244)) || (Convert.ToString(lcScripInitialList[1]) == Dataaccess.Errormessages(7137531)))
                            {
                                // lcScripInitialCode takes whichever of the two accepted codes
                                // field 1 holds. The code and field 1 are therefore equal for
                                // every line that gets past this point.
                                if (Convert.ToString(lcScripInitialList[1]) == Dataaccess.Errormessages(7135244)) { lcScripInitialCode = Dataaccess.Errormessages(7135244); }
                                else if (Convert.ToString(lcScripInitialList[1]) == Dataaccess.Errormessages(7137531)) { lcScripInitialCode = Dataaccess.Errormessages(7137531); }

                                // A line with the second accepted code is dropped when the working
                                // table answers the fetched filter built from its padded field 0.
                                // Lines with the first code always go on to the next check.
                                alreadythere = true;
                                if (lcScripInitialCode == Dataaccess.Errormessages(7137531))
                                {
                                    lrlScript = ltacScripmstctln.Select(Dataaccess.Errormessages(14217832) + lcScripInitialList[0].Trim().PadRight(10, ' ') + Dataaccess.Errormessages(14217861));
                                    if (Enumerable.Count(lrlScript) > 0)
                                    {
                                        alreadythere = false;
                                    }
                                }
                                if ((alreadythere))
                                {

                                    // Skips the line when the working table already has a row with
                                    // the same field 2 (with IN removed, trimmed and fixed at 20
                                    // characters) and the same field 0 (trimmed and padded to 10).
                                    // Otherwise exactly one row is added by one of the three
                                    // branches below.
                                    drostd1 = ltacScripmstctln.Select(Dataaccess.Errormessages(14217910) + lcScripInitialList[2].Replace("IN", "").Trim().PadRight(20, ' ').Substring(0, 20) + Dataaccess.Errormessages(14217937) + lcScripInitialList[0].Trim().PadRight(10, ' ') + "'");
                                    if (Enumerable.Count(drostd1) == 0)
                                    {
                                        // The scriptaipinglist probe by field 2, and then the
                                        // dtstaticdata probe by field 4, decide which branch
                                        // builds the row.
                                        lrlStdlot = scriptaipinglist.Select(Dataaccess.Errormessages(14217980) + lcScripInitialList[2].Replace("IN", "").Trim().PadRight(20, ' ').Substring(0, 20) + "'");
                                        if (Enumerable.Count(lrlStdlot) == 0)
                                        {
                                            // The new row stores field 0 trimmed and padded to 10,
                                            // the series code, field 2 stripped of IN, trimmed,
                                            // fixed at 20 characters and upper-cased, then field
                                            // 3, and finally field 4 in the column that is part of
                                            // the primary key.
                                            lrriScripmstctln = ltacScripmstctln.NewRow();
                                            lrriScripmstctln[Dataaccess.Errormessages(14217701)] = lcScripInitialList[0].Trim().PadRight(10, ' ');
                                            lrriScripmstctln[Dataaccess.Errormessages(8386462)] = lcScripInitialCode;
                                            lrriScripmstctln[Dataaccess.Errormessages(2121841)] = lcScripInitialList[2].Replace("IN", "").Trim().PadRight(20, ' ').Substring(0, 20).ToUpper();
                                            lrriScripmstctln[Dataaccess.Errormessages(533213)] = lcScripInitialList[3];
                                            lrriScripmstctln[Dataaccess.Errormessages(576044)] = lcScripInitialList[4];
                                            ltacScripmstctln.Rows.Add(lrriScripmstctln);
                                        }
                                        else
                                        {
                                            // Reached when scriptaipinglist already knows the
                                            // field-2 value. dtstaticdata is then searched for
                                            // field 4 to pick between the two remaining branches.
                                            lrrstd = dtstaticdata.Select(Dataaccess.Errormessages(14218013) + Convert.ToString(lcScripInitialList[4]) + "'");
                                            if (Enumerable.Count(lrrstd) == 0)
                                            {
                                                lrMSEG = ltacScripmstctln.NewRow();
                                                lrMSEG[Dataaccess.Errormessages(14217701)] = lcScripInitialList[0].Trim().PadRight(10, ' ');
                                                lrMSEG[Dataaccess.Errormessages(8386462)] = lcScripInitialList[1];
                                                lrMSEG[Dataaccess.Errormessages(2121841)] = lcScripInitialList[2].Replace("IN", "").Trim().PadRight(20, ' ').Substring(0, 20).ToUpper();
                                                lrMSEG[Dataaccess.Errormessages(533213)] = lcScripInitialList[3];
                                                lrMSEG[Dataaccess.Errormessages(576044)] = lcScripInitialList[4];
                                                ltacScripmstctln.Rows.Add(lrMSEG);
                                            }
                                            else
                                            {
                                                lrlScript1new = ltacScripmstctln.NewRow();
                                                lrlScript1new[Dataaccess.Errormessages(14217701)] = lcScripInitialList[0].Trim().PadRight(10, ' ');
                                                lrlScript1new[Dataaccess.Errormessages(8386462)] = lcScripInitialList[1];
                                                lrlScript1new[Dataaccess.Errormessages(2121841)] = lcScripInitialList[2].Replace("IN", "").Trim().PadRight(20, ' ').Substring(0, 20).ToUpper();
                                                lrlScript1new[Dataaccess.Errormessages(533213)] = lcScripInitialList[3];
                                                lrlScript1new[Dataaccess.Errormessages(576044)] = lcScripInitialList[4];
                                                ltacScripmstctln.Rows.Add(lrlScript1new);
                                            }
                                        }
                                    }
                                }
                            }

                        }

                    }
                    // Closes the second file after its last line.
                    lsr_readfile.Close();
                }

                // Second-stage lists start empty. The blocks below test their Count values to
                // decide which writes run.
                lcScodenew = new List<string>(); lcIsinnewnew = new List<string>(); lcSnamenew = new List<string>(); lnMrgnMulnew = new List<long>(); lcMStdQty = new List<int>();
                lcttListingdate = new List<string>(); lcttIssuedate = new List<string>(); lcttExpirydate = new List<string>(); lcBsecode = new List<string>(); lcSegmentcations = new List<string>();
                lcKeycode = new List<string>(); lcSerieslist = new List<string>(); lcNsesymbol = new List<string>(); lcLinkcode = new List<string>(); lcNsesymbolnew = new List<string>();
                lcNsesymbolupd = new List<string>(); lcScodensenew = new List<string>(); lcMSEGType = new List<string>(); lcMarketlist = new List<string>();

                // Parameters are created once and reused by every command. Each command clears the
                // collection, assigns arrays from the matching lists as values, and re-adds only
                // the parameters it needs. pcScode is fixed at 10 characters.
                pcSegment = new OracleParameter(Dataaccess.Errormessages(14218038), OracleDbType.Char);
                pcScode = new OracleParameter(Dataaccess.Errormessages(14195133), OracleDbType.Char, 10);
                pcSname = new OracleParameter(Dataaccess.Errormessages(6503646), OracleDbType.Char);
                pcIsinnew = new OracleParameter(Dataaccess.Errormessages(14218053), OracleDbType.Char);
                pcScodenew = new OracleParameter(Dataaccess.Errormessages(533482), OracleDbType.Char);
                pnMrgnMul = new OracleParameter(Dataaccess.Errormessages(14173009), OracleDbType.NChar);
                pnQty = new OracleParameter(Dataaccess.Errormessages(14195087), OracleDbType.NChar);
                pcttListingdate = new OracleParameter(Dataaccess.Errormessages(14218082), OracleDbType.Char);
                pcttIssuedate = new OracleParameter(Dataaccess.Errormessages(14218105), OracleDbType.Char);
                pcttExpirydate = new OracleParameter(Dataaccess.Errormessages(14218132), OracleDbType.Char);
                pcSeries = new OracleParameter(Dataaccess.Errormessages(14218159), OracleDbType.Char);
                pcNsesymbol = new OracleParameter(Dataaccess.Errormessages(14218184), OracleDbType.Char);
                pcMSEGType = new OracleParameter(Dataaccess.Errormessages(14218209), OracleDbType.Char);
                pcBsecode = new OracleParameter(Dataaccess.Errormessages(14218238), OracleDbType.Char);
                pcSegmentflag = new OracleParameter(Dataaccess.Errormessages(7754816), OracleDbType.Char);
                pcSegmentflag1 = new OracleParameter(Dataaccess.Errormessages(14195274), OracleDbType.Char);

                // dtsequence is cleared before each fill, so Rows[0] always holds the value from
                // the latest draw.
                dtsequence = new DataTable();
                lcSeries = String.Empty;
                lcMarket = String.Empty;

                // lcFsegmentlist holds 16 values, starting with EQ. A detail row whose 14167285
                // column (field 6 for file rows) is in the list adds one segment flag to
                // lcSegmentcations, and any other row adds the alternative flag. lcEqserieslist
                // holds 4 codes, the first being the first accepted series code. Membership picks
                // the first series and market pair, otherwise the second pair.
                lcFsegmentlist = new string[] { "EQ", Dataaccess.Errormessages(568787), Dataaccess.Errormessages(3637), Dataaccess.Errormessages(533249), Dataaccess.Errormessages(3933020), Dataaccess.Errormessages(568771), Dataaccess.Errormessages(4095448), Dataaccess.Errormessages(996352), Dataaccess.Errormessages(3597813), Dataaccess.Errormessages(2355358), Dataaccess.Errormessages(568766), Dataaccess.Errormessages(14203423), Dataaccess.Errormessages(14203428), Dataaccess.Errormessages(568782), Dataaccess.Errormessages(568774), Dataaccess.Errormessages(14203433) };
                lcEqserieslist = new string[] { Dataaccess.Errormessages(7135244), Dataaccess.Errormessages(14218484), Dataaccess.Errormessages(14218489), Dataaccess.Errormessages(14174764) };

                // First decision loop, over every detail row. A row whose 7751890 column (field 17
                // for file rows) matches dtstaticdata reuses that code. Otherwise the row may get
                // a newly drawn code, reuse a code found in scriptaipinglist, or only be logged.
                for (int lnRow = 0; lnRow <= scripdetailForExchangefile.Rows.Count - 1; lnRow++)
                {
                    drat = scripdetailForExchangefile.Rows[lnRow];
                    lrlScripmstctln = dtstaticdata.Select(Dataaccess.Errormessages(14218013) + Convert.ToString(drat[Dataaccess.Errormessages(7751890)]) + "'");
                    if (Enumerable.Count(lrlScripmstctln) == 0)
                    {
                        // lcSeries and lcMarket are reset for each row, so a row without
                        // working-table matches carries nothing from the previous one.
                        lcSeries = String.Empty;
                        lcMarket = String.Empty;
                        // lrloctree collects the working-table rows that share this row's 576044
                        // column value. Each one is a candidate link for the code chosen below.
                        lrloctree = ltacScripmstctln.Select(Dataaccess.Errormessages(14218259) + Convert.ToString(drat[Dataaccess.Errormessages(576044)]) + "'");
                        // The probes run in order. First, scriptaipinglist by the 2121841 column
                        // with IN removed and fixed at 20 characters; a hit only logs the row.
                        // Next, by the 533213 column padded to 10; a hit reuses that row's code.
                        // Last, by the 14203406 column padded to 12; a hit there does nothing at
                        // all, with no log entry.
                        lrloctree2 = scriptaipinglist.Select(Dataaccess.Errormessages(14217980) + Convert.ToString(drat[Dataaccess.Errormessages(2121841)]).Replace("IN", "").Trim().PadRight(20, ' ').Substring(0, 20) + "'");
                        if (Enumerable.Count(lrloctree2) == 0)
                        {
                            lrMstd = scriptaipinglist.Select(Dataaccess.Errormessages(8883573) + Convert.ToString(drat[Dataaccess.Errormessages(533213)]).Trim().PadRight(10, ' ') + "'");
                            if (Enumerable.Count(lrMstd) == 0)
                            {
                                lrrstd = scriptaipinglist.Select(Dataaccess.Errormessages(14218284) + Convert.ToString(drat[Dataaccess.Errormessages(14203406)]).Trim().PadRight(12, ' ') + "'");
                                if (Enumerable.Count(lrrstd) == 0)
                                {
                                    // Draws a number from the sequence query. The new code is a
                                    // fetched prefix plus the number left-padded with zeros to 7
                                    // digits, so 42 becomes the prefix followed by 0000042. A
                                    // number longer than 7 digits is kept whole.
                                    dtsequence.Clear();
                                    lcSQLStatement = Dataaccess.Errormessages(14218317);
                                    loLdcommon.moDataadapter = new OracleDataAdapter(lcSQLStatement, loLdcommon.gcConn);
                                    loLdcommon.moDataadapter.Fill(dtsequence);
                                    lcNewcode = Dataaccess.Errormessages(14218447) + Convert.ToString(dtsequence.Rows[0][Dataaccess.Errormessages(7153094)]).Trim().PadLeft(7, '0');
                                    // Queues the row for the insert and update blocks. The 533213
                                    // column is padded to 10 and the 14203406 column to 12,
                                    // matching the widths used by the lookups.
                                    lcScodenew.Add(lcNewcode);
                                    lcKeycode.Add(Convert.ToString(drat[Dataaccess.Errormessages(576044)]));
                                    lcIsinnewnew.Add(Convert.ToString(drat[Dataaccess.Errormessages(2121841)]));
                                    lcSnamenew.Add(Convert.ToString(drat[Dataaccess.Errormessages(533213)]).Trim().PadRight(10, ' '));
                                    lcBsecode.Add(Convert.ToString(drat[Dataaccess.Errormessages(14203406)]).Trim().PadRight(12, ' '));
                                    lnMrgnMulnew.Add(Convert.ToInt64(drat[Dataaccess.Errormessages(14167327)]));
                                    // Convert.ToInt32 on the 14167762 column throws when the value
                                    // is non-numeric or outside the int range. Either failure ends
                                    // in the catch block and a full rollback.
                                    lcMStdQty.Add(Convert.ToInt32(drat[Dataaccess.Errormessages(14167762)]));
                                    // Dates are queued as text. A blank column gives an empty
                                    // string. Any other value is parsed by Convert.ToDateTime and
                                    // rewritten in one fetched format, and text that does not
                                    // parse throws.
                                    lcttListingdate.Add(!string.IsNullOrWhiteSpace(Convert.ToString(drat[Dataaccess.Errormessages(14218454)])) ? Convert.ToDateTime(drat[Dataaccess.Errormessages(14218454)]).ToString(Dataaccess.Errormessages(2126828)) : "");
                                    lcttIssuedate.Add(!string.IsNullOrWhiteSpace(Convert.ToString(drat[Dataaccess.Errormessages(14167413)])) ? Convert.ToDateTime(drat[Dataaccess.Errormessages(14167413)]).ToString(Dataaccess.Errormessages(2126828)) : "");
                                    lcttExpirydate.Add(!string.IsNullOrWhiteSpace(Convert.ToString(drat[Dataaccess.Errormessages(14218467)])) ? Convert.ToDateTime(drat[Dataaccess.Errormessages(14218467)]).ToString(Dataaccess.Errormessages(2126828)) : "");
                                    // Exactly one segment flag is added per queued row, keeping
                                    // lcSegmentcations the same length as lcScodenew.
                                    if (lcFsegmentlist.Contains(Convert.ToString(drat[Dataaccess.Errormessages(14167285)]).Trim())) { lcSegmentcations.Add(Dataaccess.Errormessages(6132699)); }
                                    else { lcSegmentcations.Add(Dataaccess.Errormessages(3114497)); }
                                    // Logs the queued row with its real quantity and multiplier,
                                    // unlike the link entries below, which log zeros.
                                    segmentlst.Add("|26|35|");
                                    lcScode.Add(Convert.ToString(drat[Dataaccess.Errormessages(533213)]).Trim().PadRight(10, ' '));
                                    lcIsinnew.Add(Convert.ToString(drat[Dataaccess.Errormessages(2121841)]));
                                    lcSname.Add(Convert.ToString(drat[Dataaccess.Errormessages(7751890)]));
                                    lcRemark.Add(Dataaccess.Errormessages(621399));
                                    lnQty.Add(Convert.ToInt64(drat[Dataaccess.Errormessages(14167762)]));
                                    lnMrgnMul.Add(Convert.ToInt64(drat[Dataaccess.Errormessages(14167327)]));
                                    // For each matching working-table row, that row's series code
                                    // picks lcSeries and lcMarket. The link is queued only when
                                    // scriptaipinglist lacks the key formed by the field-0 value
                                    // padded to 10 followed by lcSeries padded to 2.
                                    if (Enumerable.Count(lrloctree) > 0)
                                    {
                                        for (int lnNse = 0; Enumerable.Count(lrloctree) > lnNse; lnNse++)
                                        {
                                            if (lcEqserieslist.Contains(Convert.ToString(lrloctree[lnNse][Dataaccess.Errormessages(8386462)])))
                                            { lcSeries = Dataaccess.Errormessages(7135244); lcMarket = Dataaccess.Errormessages(6132426); }
                                            else
                                            { lcSeries = Dataaccess.Errormessages(7137531); lcMarket = Dataaccess.Errormessages(2126661); }
                                            drv1 = scriptaipinglist.Select(Dataaccess.Errormessages(14218284) + Convert.ToString(lrloctree[lnNse][Dataaccess.Errormessages(14217701)]).Trim().PadRight(10, ' ') + lcSeries.PadRight(2, ' ') + "'");
                                            if (Enumerable.Count(drv1) == 0)
                                            {
                                                // Links reuse lcNewcode, so every link points at the
                                                // code just drawn for this row. Each queued link
                                                // also writes a log entry with zero quantity and
                                                // multiplier.
                                                lcScodensenew.Add(lcNewcode);
                                                lcLinkcode.Add(Convert.ToString(drat[Dataaccess.Errormessages(533213)]).Trim().PadRight(10, ' '));
                                                lcNsesymbol.Add(Convert.ToString(lrloctree[lnNse][Dataaccess.Errormessages(14217701)]).Trim().PadRight(10, ' '));
                                                lcMSEGType.Add(Convert.ToString(lrloctree[lnNse][Dataaccess.Errormessages(14217701)]).Trim().PadRight(10, ' ') + lcSeries.PadRight(2, ' '));
                                                lcSerieslist.Add(lcSeries);
                                                lcMarketlist.Add(lcMarket);
                                                segmentlst.Add(Dataaccess.Errormessages(11677269));
                                                lcScode.Add(Convert.ToString(drat[Dataaccess.Errormessages(533213)]).Trim().PadRight(10, ' '));
                                                lcIsinnew.Add(Convert.ToString(drat[Dataaccess.Errormessages(2121841)]));
                                                lcSname.Add(Convert.ToString(drat[Dataaccess.Errormessages(7751890)]));
                                                lcRemark.Add(Dataaccess.Errormessages(621399));
                                                lnQty.Add(0); lnMrgnMul.Add(0);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // The 10-character value is already known to scriptaipinglist, so
                                // its code column is reused and no new number is drawn. The rest
                                // mirrors the new-code branch, except that every matching
                                // working-table row becomes a link without the key check.
                                lcScodenew.Add(Convert.ToString(lrMstd[0][Dataaccess.Errormessages(14195076)]));
                                lcKeycode.Add(Convert.ToString(drat[Dataaccess.Errormessages(576044)]));
                                lcIsinnewnew.Add(Convert.ToString(drat[Dataaccess.Errormessages(2121841)]));
                                lcSnamenew.Add(Convert.ToString(drat[Dataaccess.Errormessages(533213)]).Trim().PadRight(10, ' '));
                                lcBsecode.Add(Convert.ToString(drat[Dataaccess.Errormessages(14203406)]).Trim().PadRight(12, ' '));
                                lnMrgnMulnew.Add(Convert.ToInt64(drat[Dataaccess.Errormessages(14167327)]));
                                lcMStdQty.Add(Convert.ToInt32(drat[Dataaccess.Errormessages(14167762)]));
                                lcttListingdate.Add(!string.IsNullOrWhiteSpace(Convert.ToString(drat[Dataaccess.Errormessages(14218454)])) ? Convert.ToDateTime(drat[Dataaccess.Errormessages(14218454)]).ToString(Dataaccess.Errormessages(2126828)) : "");
                                lcttIssuedate.Add(!string.IsNullOrWhiteSpace(Convert.ToString(drat[Dataaccess.Errormessages(14167413)])) ? Convert.ToDateTime(drat[Dataaccess.Errormessages(14167413)]).ToString(Dataaccess.Errormessages(2126828)) : "");
                                lcttExpirydate.Add(!string.IsNullOrWhiteSpace(Convert.ToString(drat[Dataaccess.Errormessages(14218467)])) ? Convert.ToDateTime(drat[Dataaccess.Errormessages(14218467)]).ToString(Dataaccess.Errormessages(2126828)) : "");
                                if (lcFsegmentlist.Contains(Convert.ToString(drat[Dataaccess.Errormessages(14167285)]).Trim())) { lcSegmentcations.Add(Dataaccess.Errormessages(6132699)); }
                                else { lcSegmentcations.Add(Dataaccess.Errormessages(3114497)); }
                                segmentlst.Add("|26|35|");
                                lcScode.Add(Convert.ToString(drat[Dataaccess.Errormessages(533213)]).Trim().PadRight(10, ' '));
                                lcIsinnew.Add(Convert.ToString(drat[Dataaccess.Errormessages(2121841)]));
                                lcSname.Add(Convert.ToString(drat[Dataaccess.Errormessages(7751890)]));
                                lcRemark.Add(Dataaccess.Errormessages(621399));
                                lnQty.Add(Convert.ToInt64(drat[Dataaccess.Errormessages(14167762)]));
                                lnMrgnMul.Add(Convert.ToInt64(drat[Dataaccess.Errormessages(14167327)]));
                                if (Enumerable.Count(lrloctree) > 0)
                                {
                                    for (int lnNse = 0; Enumerable.Count(lrloctree) > lnNse; lnNse++)
                                    {
                                        if (lcEqserieslist.Contains(Convert.ToString(lrloctree[lnNse][Dataaccess.Errormessages(8386462)])))
                                        { lcSeries = Dataaccess.Errormessages(7135244); lcMarket = Dataaccess.Errormessages(6132426); }
                                        else
                                        { lcSeries = Dataaccess.Errormessages(7137531); lcMarket = Dataaccess.Errormessages(2126661); }
                                        lcScodensenew.Add(Convert.ToString(lrMstd[0][Dataaccess.Errormessages(14195076)]));
                                        lcLinkcode.Add(Convert.ToString(drat[Dataaccess.Errormessages(533213)]).Trim().PadRight(10, ' '));
                                        lcNsesymbol.Add(Convert.ToString(lrloctree[lnNse][Dataaccess.Errormessages(14217701)]).Trim().PadRight(10, ' '));
                                        lcMSEGType.Add(Convert.ToString(lrloctree[lnNse][Dataaccess.Errormessages(14217701)]).Trim().PadRight(10, ' ') + lcSeries.PadRight(2, ' '));
                                        lcSerieslist.Add(lcSeries);
                                        lcMarketlist.Add(lcMarket);
                                        segmentlst.Add(Dataaccess.Errormessages(11677269));
                                        lcScode.Add(Convert.ToString(drat[Dataaccess.Errormessages(533213)]).Trim().PadRight(10, ' '));
                                        lcIsinnew.Add(Convert.ToString(drat[Dataaccess.Errormessages(2121841)]));
                                        lcSname.Add(Convert.ToString(drat[Dataaccess.Errormessages(7751890)]));
                                        lcRemark.Add(Dataaccess.Errormessages(621399));
                                        lnQty.Add(0); lnMrgnMul.Add(0);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The 2121841 column value is already in scriptaipinglist: the row is
                            // only logged, with zero quantity and multiplier.
                            segmentlst.Add("|26|35|");
                            lcScode.Add(Convert.ToString(drat[Dataaccess.Errormessages(533213)]).Trim().PadRight(10, ' '));
                            lcIsinnew.Add(Convert.ToString(drat[Dataaccess.Errormessages(2121841)]));
                            lcSname.Add(Convert.ToString(drat[Dataaccess.Errormessages(7751890)]));
                            lcRemark.Add(Dataaccess.Errormessages(14218494));
                            lnQty.Add(0); lnMrgnMul.Add(0);
                        }
                    }
                    else
                    {
                        // dtstaticdata match: the existing code is reused. The row is queued only
                        // when scriptaipinglist lacks its 14203406 value padded to 12. The key and
                        // the 10-character value come from the dtstaticdata row, not the detail
                        // row. This path queues no links.
                        lcExistcode = Convert.ToString(lrlScripmstctln[0][Dataaccess.Errormessages(14195076)]);
                        lrlScripmstctln1 = scriptaipinglist.Select(Dataaccess.Errormessages(14218284) + Convert.ToString(drat[Dataaccess.Errormessages(14203406)]).Trim().PadRight(12, ' ') + "'");
                        if (Enumerable.Count(lrlScripmstctln1) == 0)
                        {
                            lcScodenew.Add(lcExistcode);
                            lcKeycode.Add(Convert.ToString(lrlScripmstctln[0][Dataaccess.Errormessages(576044)]));
                            lcIsinnewnew.Add(Convert.ToString(drat[Dataaccess.Errormessages(2121841)]));
                            lcSnamenew.Add(Convert.ToString(lrlScripmstctln[0][Dataaccess.Errormessages(619801)]).Trim().PadRight(10, ' '));
                            lcBsecode.Add(Convert.ToString(drat[Dataaccess.Errormessages(14203406)]).Trim().PadRight(12, ' '));
                            lnMrgnMulnew.Add(Convert.ToInt64(drat[Dataaccess.Errormessages(14167327)]));
                            lcMStdQty.Add(Convert.ToInt32(drat[Dataaccess.Errormessages(14167762)]));
                            lcttListingdate.Add(!string.IsNullOrWhiteSpace(Convert.ToString(drat[Dataaccess.Errormessages(14218454)])) ? Convert.ToDateTime(drat[Dataaccess.Errormessages(14218454)]).ToString(Dataaccess.Errormessages(2126828)) : "");
                            lcttIssuedate.Add(!string.IsNullOrWhiteSpace(Convert.ToString(drat[Dataaccess.Errormessages(14167413)])) ? Convert.ToDateTime(drat[Dataaccess.Errormessages(14167413)]).ToString(Dataaccess.Errormessages(2126828)) : "");
                            lcttExpirydate.Add(!string.IsNullOrWhiteSpace(Convert.ToString(drat[Dataaccess.Errormessages(14218467)])) ? Convert.ToDateTime(drat[Dataaccess.Errormessages(14218467)]).ToString(Dataaccess.Errormessages(2126828)) : "");
                            if (lcFsegmentlist.Contains(Convert.ToString(drat[Dataaccess.Errormessages(14167285)]).Trim())) { lcSegmentcations.Add(Dataaccess.Errormessages(6132699)); }
                            else { lcSegmentcations.Add(Dataaccess.Errormessages(3114497)); }
                            segmentlst.Add("|26|35|");
                            lcScode.Add(Convert.ToString(drat[Dataaccess.Errormessages(533213)]).Trim().PadRight(10, ' '));
                            lcIsinnew.Add(Convert.ToString(drat[Dataaccess.Errormessages(2121841)]));
                            lcSname.Add(Convert.ToString(drat[Dataaccess.Errormessages(7751890)]));
                            lcRemark.Add(Dataaccess.Errormessages(621399));
                            lnQty.Add(Convert.ToInt64(drat[Dataaccess.Errormessages(14167762)]));
                            lnMrgnMul.Add(Convert.ToInt64(drat[Dataaccess.Errormessages(14167327)]));
                        }
                    }
                }

                // Sorts the working table by the 14217701 column and replaces it with a copy in
                // that order, so the loop below visits those values in sequence.
                ltacScripmstctln.DefaultView.Sort = Dataaccess.Errormessages(14217701);
                ltacScripmstctln = ltacScripmstctln.DefaultView.ToTable();
                // The working-table pass runs only when the detail table is empty, that is, when
                // the detail query returned nothing and the first file added nothing. So whenever
                // this pass fills lcScodenew, lcSnamenew stays empty, and the first write block
                // relies on exactly that.
                if (scripdetailForExchangefile.Rows.Count == 0)
                {
                    if (ltacScripmstctln.Rows.Count > 0)
                    {
                        for (int lnNserow = 0; lnNserow <= ltacScripmstctln.Rows.Count - 1; lnNserow++)
                        {
                            drat = ltacScripmstctln.Rows[lnNserow];
                            alreadythere = true;
                            // The same rule as in the file pass applies: a row with the second
                            // accepted series code is skipped when the working table answers the
                            // fetched filter for its padded value.
                            if (Convert.ToString(drat[Dataaccess.Errormessages(8386462)]) == Dataaccess.Errormessages(7137531))
                            {
                                lrlScript = ltacScripmstctln.Select(Dataaccess.Errormessages(14217832) + Convert.ToString(drat[Dataaccess.Errormessages(14217701)]).Trim().PadRight(10, ' ') + Dataaccess.Errormessages(14217861));
                                if (Enumerable.Count(lrlScript) > 0)
                                { alreadythere = false; }
                            }
                            if (alreadythere)
                            {
                                // lcSeries and lcMarket are set anew for each row before any
                                // lookup uses them.
                                if (lcEqserieslist.Contains(Convert.ToString(drat[Dataaccess.Errormessages(8386462)])))
                                { lcSeries = Dataaccess.Errormessages(7135244); lcMarket = Dataaccess.Errormessages(6132426); }
                                else
                                { lcSeries = Dataaccess.Errormessages(7137531); lcMarket = Dataaccess.Errormessages(2126661); }

                                // The symbol lookup cuts to 10 characters after padding.
                                lrlNsemap = scriptaipinglist.Select(Dataaccess.Errormessages(14218537) + Convert.ToString(drat[Dataaccess.Errormessages(14217701)]).Trim().PadRight(10, ' ').Substring(0, 10) + "'");
                                // No scriptaipinglist row has this padded value. Next,
                                // scriptaipinglist is probed by the 2121841 column, and only a
                                // miss there goes on to assign or reuse a code.
                                if (Enumerable.Count(lrlNsemap) == 0)
                                {
                                    lrlScript1 = scriptaipinglist.Select(Dataaccess.Errormessages(14217980) + Convert.ToString(drat[Dataaccess.Errormessages(2121841)]).Replace("IN", "").Trim().PadRight(20, ' ').Substring(0, 20) + "'");
                                    if (Enumerable.Count(lrlScript1) == 0)
                                    {
                                        // When more than one working-table row shares this 2121841
                                        // value and the current row carries the second series
                                        // code, the row is logged with its own remark and skipped.
                                        // With the first code, or with a single row, processing
                                        // continues.
                                        lrlAuctionScript = ltacScripmstctln.Select(Dataaccess.Errormessages(14218560) + Convert.ToString(drat[Dataaccess.Errormessages(2121841)]).Replace("IN", "").Trim().PadRight(20, ' ').Substring(0, 20) + "'");
                                        if (Enumerable.Count(lrlAuctionScript) > 1)
                                        {
                                            if (lcSeries == Dataaccess.Errormessages(7137531))
                                            {
                                                segmentlst.Add(Dataaccess.Errormessages(11677269));
                                                lcScode.Add(Convert.ToString(drat[Dataaccess.Errormessages(14217701)]));
                                                lcIsinnew.Add(Convert.ToString(drat[Dataaccess.Errormessages(2121841)]).Replace("IN", ""));
                                                lcSname.Add(Convert.ToString(drat[Dataaccess.Errormessages(7751890)]));
                                                lcRemark.Add(Dataaccess.Errormessages(14218589));
                                                lnQty.Add(0); lnMrgnMul.Add(0);
                                                continue;
                                            }
                                        }
                                        // A dtstaticdata match on the 7751890 column decides
                                        // between reusing that code and drawing a new one.
                                        lrlScripmstctln = dtstaticdata.Select(Dataaccess.Errormessages(14218013) + Convert.ToString(drat[Dataaccess.Errormessages(7751890)]) + "'");
                                        if (Enumerable.Count(lrlScripmstctln) == 0)
                                        {
                                            // Draws a new code the same way as the first loop: the
                                            // fetched prefix plus the number zero-padded to 7
                                            // digits.
                                            dtsequence.Clear();
                                            lcSQLStatement = Dataaccess.Errormessages(14218317);
                                            loLdcommon.moDataadapter = new OracleDataAdapter(lcSQLStatement, loLdcommon.gcConn);
                                            loLdcommon.moDataadapter.Fill(dtsequence);
                                            lcNewcode = Dataaccess.Errormessages(14218447) + Convert.ToString(dtsequence.Rows[0][Dataaccess.Errormessages(7153094)]).Trim().PadLeft(7, '0');
                                            // Queues the new code with the 2121841 value fixed at
                                            // 20 characters, and the padded 14217701 value twice.
                                            // One copy pairs with lcNsesymbolnew for the insert,
                                            // the other with lcKeycode for the update. lcSnamenew
                                            // is never touched on this path.
                                            lcScodenew.Add(lcNewcode);
                                            lcIsinnewnew.Add(Convert.ToString(drat[Dataaccess.Errormessages(2121841)]).Trim().PadRight(20, ' ').Substring(0, 20));
                                            lcNsesymbolnew.Add(Convert.ToString(drat[Dataaccess.Errormessages(14217701)]).Trim().PadRight(10, ' '));
                                            lcNsesymbolupd.Add(Convert.ToString(drat[Dataaccess.Errormessages(14217701)]).Trim().PadRight(10, ' '));
                                            lcKeycode.Add(Convert.ToString(drat[Dataaccess.Errormessages(7751890)]));
                                            lcMSEGType1 = Convert.ToString(drat[Dataaccess.Errormessages(14217701)]).Trim().PadRight(10, ' ') + lcSeries.PadRight(2, ' ');
                                            // The link is queued only when scriptaipinglist does
                                            // not answer the filter built on the padded value plus
                                            // the series code. Otherwise only a log entry with a
                                            // separate remark is written.
                                            drostd = scriptaipinglist.Select(Dataaccess.Errormessages(14218662) + lcMSEGType1 + Dataaccess.Errormessages(14218697));
                                            if (Enumerable.Count(drostd) == 0)
                                            {
                                                lcScodensenew.Add(Convert.ToString(lcNewcode));
                                                lcLinkcode.Add(Convert.ToString(drat[Dataaccess.Errormessages(14217701)]).Trim().PadRight(10, ' '));
                                                lcNsesymbol.Add(Convert.ToString(drat[Dataaccess.Errormessages(14217701)]).Trim().PadRight(10, ' '));
                                                lcMSEGType.Add(Convert.ToString(drat[Dataaccess.Errormessages(14217701)]).Trim().PadRight(10, ' ') + lcSeries);
                                                lcSerieslist.Add(lcSeries);
                                                lcMarketlist.Add(lcMarket);
                                                segmentlst.Add(Dataaccess.Errormessages(11677269));
                                                lcScode.Add(Convert.ToString(drat[Dataaccess.Errormessages(14217701)]));
                                                lcIsinnew.Add(Convert.ToString(drat[Dataaccess.Errormessages(2121841)]).Replace("IN", ""));
                                                lcSname.Add(Convert.ToString(drat[Dataaccess.Errormessages(7751890)]));
                                                lcRemark.Add(Dataaccess.Errormessages(621399));
                                                lnQty.Add(0); lnMrgnMul.Add(0);
                                            }
                                            else
                                            {
                                                segmentlst.Add(Dataaccess.Errormessages(11677269));
                                                lcScode.Add(Convert.ToString(drat[Dataaccess.Errormessages(14217701)]));
                                                lcIsinnew.Add(Convert.ToString(drat[Dataaccess.Errormessages(2121841)]).Replace("IN", ""));
                                                lcSname.Add(Convert.ToString(drat[Dataaccess.Errormessages(7751890)]));
                                                lcRemark.Add(Dataaccess.Errormessages(14218777));
                                                lnQty.Add(0); lnMrgnMul.Add(0);
                                            }
                                        }
                                        else
                                        {
                                            // dtstaticdata already holds the row: the link takes
                                            // its code and its 14218840 column, with no new number
                                            // drawn.
                                            lcScodensenew.Add(Convert.ToString(lrlScripmstctln[0][Dataaccess.Errormessages(14195076)]));
                                            lcLinkcode.Add(Convert.ToString(lrlScripmstctln[0][Dataaccess.Errormessages(14218840)]).Trim().PadRight(10, ' '));
                                            lcNsesymbol.Add(Convert.ToString(drat[Dataaccess.Errormessages(14217701)]).Trim().PadRight(10, ' '));
                                            lcMSEGType.Add(Convert.ToString(drat[Dataaccess.Errormessages(14217701)]).Trim().PadRight(10, ' ') + lcSeries);
                                            lcSerieslist.Add(lcSeries);
                                            lcMarketlist.Add(lcMarket);
                                            segmentlst.Add(Dataaccess.Errormessages(11677269));
                                            lcScode.Add(Convert.ToString(drat[Dataaccess.Errormessages(14217701)]));
                                            lcIsinnew.Add(Convert.ToString(drat[Dataaccess.Errormessages(2121841)]).Replace("IN", ""));
                                            lcSname.Add(Convert.ToString(drat[Dataaccess.Errormessages(7751890)]));
                                            lcRemark.Add(Dataaccess.Errormessages(621399));
                                            lnQty.Add(0); lnMrgnMul.Add(0);
                                        }
                                    }
                                    else
                                    {
                                        // The 2121841 value is already in scriptaipinglist: the
                                        // row is logged with its own remark and nothing is queued.
                                        segmentlst.Add(Dataaccess.Errormessages(11677269));
                                        lcScode.Add(Convert.ToString(drat[Dataaccess.Errormessages(14217701)]));
                                        lcIsinnew.Add(Convert.ToString(drat[Dataaccess.Errormessages(2121841)]).Replace("IN", ""));
                                        lcSname.Add(Convert.ToString(drat[Dataaccess.Errormessages(7751890)]));
                                        lcRemark.Add(Dataaccess.Errormessages(14218857));
                                        lnQty.Add(0); lnMrgnMul.Add(0);
                                    }
                                }
                                else
                                {
                                    // The padded value is already mapped in scriptaipinglist, and
                                    // the first mapped row supplies the code and the link. The
                                    // link is queued when the key from the padded value and series
                                    // code is missing from scriptaipinglist, or when the working
                                    // table answers the fetched filter for that value. Otherwise
                                    // nothing is queued or logged.
                                    drosstd = dtstaticdata.Select(Dataaccess.Errormessages(14218013) + Convert.ToString(drat[Dataaccess.Errormessages(7751890)]) + "'");
                                    lcMSEGType1 = Convert.ToString(drat[Dataaccess.Errormessages(14217701)]).Trim().PadRight(10, ' ') + lcSeries;
                                    drostd1 = scriptaipinglist.Select(Dataaccess.Errormessages(14218662) + lcMSEGType1 + Dataaccess.Errormessages(14218697));
                                    lrlStdlot = ltacScripmstctln.Select(Dataaccess.Errormessages(14218744) + Convert.ToString(drat[Dataaccess.Errormessages(14217701)]).Trim().PadRight(10, ' ') + "'");
                                    if (Enumerable.Count(drostd1) == 0 || Enumerable.Count(lrlStdlot) >= 1)
                                    {
                                        // When dtstaticdata lacks this row's 7751890 value, the
                                        // mapped row's link column and this row's key are also
                                        // queued as an update pair, appended together so they stay
                                        // the same length.
                                        if (Enumerable.Count(drosstd) == 0)
                                        {
                                            lcNsesymbolupd.Add(Convert.ToString(lrlNsemap[0][Dataaccess.Errormessages(14218840)]));
                                            lcKeycode.Add(Convert.ToString(drat[Dataaccess.Errormessages(7751890)]));
                                        }
                                        lcScodensenew.Add(Convert.ToString(lrlNsemap[0][Dataaccess.Errormessages(14195076)]));
                                        lcLinkcode.Add(Convert.ToString(lrlNsemap[0][Dataaccess.Errormessages(14218840)]));
                                        // If the mapped row's 443551 column is blank, this row's
                                        // own value, trimmed and padded to 10, is used both as the
                                        // queued value and as the start of the lcMSEGType key.
                                        lcNsesymbol.Add(string.IsNullOrWhiteSpace(Convert.ToString(lrlNsemap[0][Dataaccess.Errormessages(443551)])) ? Convert.ToString(drat[Dataaccess.Errormessages(14217701)]).Trim().PadRight(10, ' ') : Convert.ToString(lrlNsemap[0][Dataaccess.Errormessages(443551)]));
                                        lcMSEGType.Add((string.IsNullOrWhiteSpace(Convert.ToString(lrlNsemap[0][Dataaccess.Errormessages(443551)])) ? Convert.ToString(drat[Dataaccess.Errormessages(14217701)]).Trim().PadRight(10, ' ') : Convert.ToString(lrlNsemap[0][Dataaccess.Errormessages(443551)])) + lcSeries);
                                        lcSerieslist.Add(lcSeries);
                                        lcMarketlist.Add(lcMarket);
                                        segmentlst.Add(Dataaccess.Errormessages(11677269));
                                        lcScode.Add(Convert.ToString(drat[Dataaccess.Errormessages(14217701)]));
                                        lcIsinnew.Add(Convert.ToString(drat[Dataaccess.Errormessages(2121841)]).Replace("IN", ""));
                                        lcSname.Add(Convert.ToString(drat[Dataaccess.Errormessages(7751890)]));
                                        lcRemark.Add(Dataaccess.Errormessages(621399));
                                        lnQty.Add(0); lnMrgnMul.Add(0);
                                    }
                                }
                            }
                        }
                    }
                }
                // BindByName matches parameters by name, so the order of Add calls need not follow
                // the order of placeholders in a statement. With ArrayBindCount set, every
                // parameter holds an array, and the statement runs once per array index.
                cmd.BindByName = true;

                // Working-table path only. lcScodenew, lcIsinnewnew and lcNsesymbolnew were
                // appended together, so all three arrays have the ArrayBindCount length.
                if (lcScodenew.Count > 0 && lcSnamenew.Count == 0)
                {
                    if (lcNsesymbolnew.Count > 0)
                    {
                        lcSQLStatement = Dataaccess.Errormessages(14218944);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(4325273) + loLdcommon.gcFirmnumber + Dataaccess.Errormessages(14218991);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14219129);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14219293);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(4324881);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14219410);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14219435);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(4323802);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14219639);
                        cmd.CommandText = lcSQLStatement;
                        cmd.ArrayBindCount = Convert.ToInt32(lcScodenew.Count);
                        cmd.Parameters.Clear();
                        pcScode.Value = lcScodenew.ToArray();
                        pcIsinnew.Value = lcIsinnewnew.ToArray();
                        pcScodenew.Value = lcNsesymbolnew.ToArray();
                        cmd.Parameters.Add(pcScode);
                        cmd.Parameters.Add(pcIsinnew);
                        cmd.Parameters.Add(pcScodenew);
                        cmd.ExecuteNonQuery();
                    }
                }

                // Detail path. Four statements run over the length of lcScodenew, and every list
                // bound here was appended in step with lcScodenew in the first decision loop.
                if (lcScodenew.Count > 0)
                {
                    if (lcSnamenew.Count > 0)
                    {
                        // The first statement binds the code, the 20-character value, the
                        // 10-character value, the multiplier, the quantity and the three date
                        // strings.
                        lcSQLStatement = Dataaccess.Errormessages(14218944);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(4325273) + loLdcommon.gcFirmnumber + Dataaccess.Errormessages(14218991);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14219859);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14220037);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14219293);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(4324881);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14219410);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14220247);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(4323802);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14220509);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14220777);
                        cmd.CommandText = lcSQLStatement;
                        cmd.ArrayBindCount = Convert.ToInt32(lcScodenew.Count);
                        cmd.Parameters.Clear();
                        pcScode.Value = lcScodenew.ToArray();
                        pcIsinnew.Value = lcIsinnewnew.ToArray();
                        pcScodenew.Value = lcSnamenew.ToArray();
                        pnMrgnMul.Value = lnMrgnMulnew.ToArray();
                        // lcMStdQty holds int values and lnMrgnMulnew holds long values, even
                        // though both parameters were declared as NChar.
                        pnQty.Value = lcMStdQty.ToArray();
                        pcttListingdate.Value = lcttListingdate.ToArray();
                        pcttIssuedate.Value = lcttIssuedate.ToArray();
                        pcttExpirydate.Value = lcttExpirydate.ToArray();
                        cmd.Parameters.Add(pcScode);
                        cmd.Parameters.Add(pcIsinnew);
                        cmd.Parameters.Add(pcScodenew);
                        cmd.Parameters.Add(pnMrgnMul);
                        cmd.Parameters.Add(pnQty);
                        cmd.Parameters.Add(pcttListingdate);
                        cmd.Parameters.Add(pcttIssuedate);
                        cmd.Parameters.Add(pcttExpirydate);
                        cmd.ExecuteNonQuery();

                        // The second statement pairs each queued code with its 12-character value.
                        lcSQLStatement = Dataaccess.Errormessages(14220828);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14199290) + loLdcommon.gcFirmnumber + Dataaccess.Errormessages(14220877);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14220990);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14221083);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(4347344);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(9357464);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14221315);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(1336940);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14221465);
                        cmd.CommandText = lcSQLStatement;
                        cmd.ArrayBindCount = Convert.ToInt32(lcScodenew.Count);
                        cmd.Parameters.Clear();
                        pcScode.Value = lcScodenew.ToArray();
                        pcBsecode.Value = lcBsecode.ToArray();
                        cmd.Parameters.Add(pcScode);
                        cmd.Parameters.Add(pcBsecode);
                        cmd.ExecuteNonQuery();

                        // The third statement binds the same lcSegmentcations array to two
                        // differently named parameters, so the statement can use the flag in two
                        // places.
                        lcSQLStatement = Dataaccess.Errormessages(14221671);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(4325273) + loLdcommon.gcFirmnumber + Dataaccess.Errormessages(14221724);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14221990);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14222150);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14222334);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14222403);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14222725);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14222857);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14222932) + loLdcommon.gcFirmnumber + "'";
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(13519383);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14223007);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14223179);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14223236);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14222725);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14223558);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14223623) + loLdcommon.gcFirmnumber + Dataaccess.Errormessages(14223686);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14223717);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(4347344);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(9357464);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14223947);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(7142982);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14224191);
                        cmd.CommandText = lcSQLStatement;
                        cmd.ArrayBindCount = Convert.ToInt32(lcScodenew.Count);
                        cmd.Parameters.Clear();
                        pcScode.Value = lcScodenew.ToArray();
                        pcBsecode.Value = lcBsecode.ToArray();
                        pcScodenew.Value = lcSnamenew.ToArray();
                        pcSegmentflag.Value = lcSegmentcations.ToArray();
                        pcSegmentflag1.Value = lcSegmentcations.ToArray();
                        cmd.Parameters.Add(pcScode);
                        cmd.Parameters.Add(pcBsecode);
                        cmd.Parameters.Add(pcScodenew);
                        cmd.Parameters.Add(pcSegmentflag);
                        cmd.Parameters.Add(pcSegmentflag1);
                        cmd.ExecuteNonQuery();

                        // The fourth statement needs only the codes and the segment flag, again
                        // bound twice.
                        lcSQLStatement = Dataaccess.Errormessages(14224517);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(4325273) + loLdcommon.gcFirmnumber + Dataaccess.Errormessages(14224588);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14224754);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14224795);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14222334);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14222403);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14222725);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14222857);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14222932) + loLdcommon.gcFirmnumber + "'";
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(13519383);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14224929);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14223179);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14223236);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14222725);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14223558);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14223623) + loLdcommon.gcFirmnumber + Dataaccess.Errormessages(14225050);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14225083);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14225329);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14225382);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14225409);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14206586);
                        lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14225589);
                        cmd.CommandText = lcSQLStatement;
                        cmd.ArrayBindCount = Convert.ToInt32(lcScodenew.Count);
                        cmd.Parameters.Clear();
                        pcScode.Value = lcScodenew.ToArray();
                        pcSegmentflag.Value = lcSegmentcations.ToArray();
                        pcSegmentflag1.Value = lcSegmentcations.ToArray();
                        cmd.Parameters.Add(pcScode);
                        cmd.Parameters.Add(pcSegmentflag);
                        cmd.Parameters.Add(pcSegmentflag1);
                        cmd.ExecuteNonQuery();
                    }
                }

                // Links from either decision pass. Three statements run over the length of
                // lcScodensenew, and all six link lists grew together, so their arrays match.
                if (lcScodensenew.Count > 0)
                {
                    lcSQLStatement = Dataaccess.Errormessages(14220828);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14199290) + loLdcommon.gcFirmnumber + Dataaccess.Errormessages(14225769);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14225935);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14221083);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(4347344);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14226089);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14221315);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(1336940);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14226110);
                    cmd.CommandText = lcSQLStatement;
                    cmd.ArrayBindCount = Convert.ToInt32(lcScodensenew.Count);
                    cmd.Parameters.Clear();
                    pcScode.Value = lcScodensenew.ToArray();
                    pcSeries.Value = lcSerieslist.ToArray();
                    pcNsesymbol.Value = lcNsesymbol.ToArray();
                    pcMSEGType.Value = lcMSEGType.ToArray();
                    cmd.Parameters.Add(pcScode);
                    // pcNsesymbol is added before pcSeries here but after it in the next
                    // statement. Name binding makes the order irrelevant.
                    cmd.Parameters.Add(pcNsesymbol);
                    cmd.Parameters.Add(pcSeries);
                    cmd.Parameters.Add(pcMSEGType);
                    cmd.ExecuteNonQuery();

                    lcSQLStatement = Dataaccess.Errormessages(14221671);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(4325273) + loLdcommon.gcFirmnumber + Dataaccess.Errormessages(14226332);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14226652);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14222150);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14222334);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14226822);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14222725);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14227144);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14222932) + loLdcommon.gcFirmnumber + "'";
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(13519383);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14223007);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14223179);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14227219);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14222725);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14227541);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14223623) + loLdcommon.gcFirmnumber + Dataaccess.Errormessages(14223686);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14227606);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(4347344);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(9357464);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14227894);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(7142982);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14228134);
                    cmd.CommandText = lcSQLStatement;
                    cmd.ArrayBindCount = Convert.ToInt32(lcScodensenew.Count);
                    cmd.Parameters.Clear();
                    pcScode.Value = lcScodensenew.ToArray();
                    pcSeries.Value = lcSerieslist.ToArray();
                    pcNsesymbol.Value = lcNsesymbol.ToArray();
                    pcScodenew.Value = lcLinkcode.ToArray();
                    // lcMarketlist goes to both flag parameters, as lcSegmentcations did in the
                    // detail path.
                    pcSegmentflag.Value = lcMarketlist.ToArray();
                    pcSegmentflag1.Value = lcMarketlist.ToArray();
                    cmd.Parameters.Add(pcScode);
                    cmd.Parameters.Add(pcSeries);
                    cmd.Parameters.Add(pcNsesymbol);
                    cmd.Parameters.Add(pcScodenew);
                    cmd.Parameters.Add(pcSegmentflag);
                    cmd.Parameters.Add(pcSegmentflag1);
                    cmd.ExecuteNonQuery();

                    lcSQLStatement = Dataaccess.Errormessages(14224517);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(4325273) + loLdcommon.gcFirmnumber + Dataaccess.Errormessages(14228472);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14224754);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14224795);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14222334);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14226822);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14222725);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14227144);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14222932) + loLdcommon.gcFirmnumber + "'";
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(13519383);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14224929);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14223179);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14227219);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14222725);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14227541);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14223623) + loLdcommon.gcFirmnumber + Dataaccess.Errormessages(14225050);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14228638);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14225329);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14225382);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14225409);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14206586);
                    lcSQLStatement = lcSQLStatement + Dataaccess.Errormessages(14228884);
                    cmd.CommandText = lcSQLStatement;
                    cmd.ArrayBindCount = Convert.ToInt32(lcScodensenew.Count);
                    cmd.Parameters.Clear();
                    pcScode.Value = lcScodensenew.ToArray();
                    pcSegmentflag.Value = lcMarketlist.ToArray();
                    pcSegmentflag1.Value = lcMarketlist.ToArray();
                    cmd.Parameters.Add(pcScode);
                    cmd.Parameters.Add(pcSegmentflag);
                    cmd.Parameters.Add(pcSegmentflag1);
                    cmd.ExecuteNonQuery();
                }

                // Key updates. When lcSnamenew has items, the detail path binds lcSnamenew alone
                // and then together with lcKeycode; both grew together in the first loop, so their
                // lengths agree.
                if (lcKeycode.Count > 0)
                {
                    if (lcSnamenew.Count > 0)
                    {
                        cmd.CommandText = Dataaccess.Errormessages(14205935);
                        cmd.CommandText = cmd.CommandText + Dataaccess.Errormessages(6503795) + loLdcommon.gcFirmnumber + Dataaccess.Errormessages(14229064);
                        cmd.CommandText = cmd.CommandText + Dataaccess.Errormessages(14229185);
                        cmd.CommandText = cmd.CommandText + Dataaccess.Errormessages(12934872);
                        cmd.CommandText = cmd.CommandText + Dataaccess.Errormessages(14229323);
                        cmd.CommandType = CommandType.Text;
                        cmd.BindByName = true;
                        // ArrayBindCount follows lcSnamenew, and its array is the only one bound
                        // for this statement.
                        cmd.ArrayBindCount = Enumerable.Count(lcSnamenew);
                        cmd.Parameters.Clear();
                        cmd.Parameters.Add(pcScodenew).Value = lcSnamenew.ToArray();
                        cmd.ExecuteNonQuery();

                        cmd.CommandText = Dataaccess.Errormessages(14205935);
                        cmd.CommandText = cmd.CommandText + Dataaccess.Errormessages(6503795) + loLdcommon.gcFirmnumber + Dataaccess.Errormessages(14229390);
                        cmd.CommandText = cmd.CommandText + Dataaccess.Errormessages(14206108);
                        cmd.CommandText = cmd.CommandText + Dataaccess.Errormessages(14206159);
                        cmd.CommandText = cmd.CommandText + Dataaccess.Errormessages(14200839);
                        cmd.CommandText = cmd.CommandText + Dataaccess.Errormessages(14206438);
                        cmd.CommandText = cmd.CommandText + Dataaccess.Errormessages(14206463);
                        cmd.CommandText = cmd.CommandText + Dataaccess.Errormessages(14206586);
                        cmd.CommandText = cmd.CommandText + Dataaccess.Errormessages(14206611);
                        cmd.CommandType = CommandType.Text;
                        cmd.BindByName = true;
                        // Counting lcKeycode here gives the same number as lcSnamenew, because
                        // both were appended together.
                        cmd.ArrayBindCount = Enumerable.Count(lcKeycode);
                        cmd.Parameters.Clear();
                        cmd.Parameters.Add(pcScodenew).Value = lcSnamenew.ToArray();
                        cmd.Parameters.Add(pcSname).Value = lcKeycode.ToArray();
                        cmd.ExecuteNonQuery();
                    }
                    // Runs only when lcSnamenew is empty, so the two update pairs never both run
                    // in one call. Here lcNsesymbolupd and lcKeycode were appended in pairs during
                    // the working-table pass.
                    if (lcNsesymbolupd.Count > 0)
                    {
                        if (lcSnamenew.Count == 0)
                        {
                            cmd.CommandText = Dataaccess.Errormessages(14205935);
                            cmd.CommandText = cmd.CommandText + Dataaccess.Errormessages(6503795) + loLdcommon.gcFirmnumber + Dataaccess.Errormessages(14229064);
                            cmd.CommandText = cmd.CommandText + Dataaccess.Errormessages(14229185);
                            cmd.CommandText = cmd.CommandText + Dataaccess.Errormessages(12934872);
                            cmd.CommandText = cmd.CommandText + Dataaccess.Errormessages(14229323);
                            cmd.CommandType = CommandType.Text;
                            cmd.BindByName = true;
                            cmd.ArrayBindCount = Enumerable.Count(lcNsesymbolupd);
                            cmd.Parameters.Clear();
                            cmd.Parameters.Add(pcScodenew).Value = lcNsesymbolupd.ToArray();
                            cmd.ExecuteNonQuery();

                            cmd.CommandText = Dataaccess.Errormessages(14205935);
                            cmd.CommandText = cmd.CommandText + Dataaccess.Errormessages(6503795) + loLdcommon.gcFirmnumber + Dataaccess.Errormessages(14229390);
                            cmd.CommandText = cmd.CommandText + Dataaccess.Errormessages(14206108);
                            cmd.CommandText = cmd.CommandText + Dataaccess.Errormessages(14206159);
                            cmd.CommandText = cmd.CommandText + Dataaccess.Errormessages(14200839);
                            cmd.CommandText = cmd.CommandText + Dataaccess.Errormessages(14206438);
                            cmd.CommandText = cmd.CommandText + Dataaccess.Errormessages(14206463);
                            cmd.CommandText = cmd.CommandText + Dataaccess.Errormessages(14206586);
                            cmd.CommandText = cmd.CommandText + Dataaccess.Errormessages(14229532);
                            cmd.CommandType = CommandType.Text;
                            cmd.BindByName = true;
                            cmd.ArrayBindCount = Enumerable.Count(lcNsesymbolupd);
                            cmd.Parameters.Clear();
                            cmd.Parameters.Add(pcScodenew).Value = lcNsesymbolupd.ToArray();
                            cmd.Parameters.Add(pcSname).Value = lcKeycode.ToArray();
                            cmd.ExecuteNonQuery();
                        }
                    }
                }

                // Writes the whole outcome log in one array-bound insert. lcRemark goes through
                // pcBsecode and the log codes through pcScodenew, which works because parameters
                // are matched by name. The returned table is then filled from one fetched query,
                // so an empty log leaves it with no rows.
                if (lcSname.Count > 0)
                {
                    cmd.CommandText = Dataaccess.Errormessages(14229662);
                    cmd.CommandText = cmd.CommandText + Dataaccess.Errormessages(14229715);
                    cmd.CommandText = cmd.CommandText + Dataaccess.Errormessages(14229903) + loLdcommon.gcFirmnumber + Dataaccess.Errormessages(14229928);
                    cmd.CommandType = CommandType.Text;
                    cmd.BindByName = true;
                    cmd.ArrayBindCount = Enumerable.Count(lcSname);
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(pcScodenew).Value = lcScode.ToArray();
                    cmd.Parameters.Add(pcIsinnew).Value = lcIsinnew.ToArray();
                    cmd.Parameters.Add(pcSname).Value = lcSname.ToArray();
                    cmd.Parameters.Add(pcBsecode).Value = lcRemark.ToArray();
                    // Each segmentlst entry is either the literal |26|35| used for rows from the
                    // first file and the first decision loop, or the fetched text used for link
                    // entries.
                    cmd.Parameters.Add(pcSegment).Value = segmentlst.ToArray();
                    cmd.Parameters.Add(pnMrgnMul).Value = lnMrgnMul.ToArray();
                    cmd.Parameters.Add(pnQty).Value = lnQty.ToArray();
                    cmd.ExecuteNonQuery();
                    lcSQLStatement = Dataaccess.Errormessages(14230236);
                    loLdcommon.moDataadapter = new OracleDataAdapter(lcSQLStatement, loLdcommon.gcConn);
                    loLdcommon.moDataadapter.Fill(BseNseScrip);
                }
                // Commit comes only after every write and the closing query succeed, so any
                // exception before this point leaves nothing committed.
                tra.Commit();
                loLdcommon.gcErrormessage = "MSG" + scripdetailForExchangefile.Rows.Count.ToString();
                if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                return BseNseScrip;
            }
            catch (Exception ex)
            {
                // Rolls back only if the transaction was started. Failures during the entry checks
                // have no transaction to undo.
                if (tra != null) { tra.Rollback(); }
                lcVersion = String.Empty;
                // When the stack trace contains ltsrc past its first character, lcVersion takes
                // the trace text starting six characters after the first match of a fetched
                // marker. Otherwise it stays empty. The value is shown after the LINE NO label in
                // the message.
                if (Regex.IsMatch(ex.StackTrace, "ltsrc"))
                {
                    if (Regex.Match(ex.StackTrace, "ltsrc").Index > 0)
                    {
                        lcVersion = Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf(Dataaccess.Errormessages(23263), 0) + 6));
                    }
                }
                // lcIsin holds the last stripped field-3 value from the first file pass, or is
                // empty if no line reached that branch. It is placed straight before the exception
                // message.
                loLdcommon.gcErrormessage = "Error while uploading BACE/CBSE " + lcIsin + ex.Message + Environment.NewLine + "Function: " + MethodBase.GetCurrentMethod().Name + " LINE NO: " + lcVersion;
                // The log entry records the method name, stack trace, built message, firm number
                // and whichever SQL text was assigned last. Some commands set CommandText
                // directly, so for those the logged text may belong to an earlier statement.
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, "normal", lcSQLStatement);
                // Closes the connection and returns null for every caught failure, matching the
                // early-exit paths.
                if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                return null;
            }
        }
    }
}
