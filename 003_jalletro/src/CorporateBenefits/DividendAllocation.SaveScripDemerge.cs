/*
 * Reads a depository demerge file and a new-scrip file, each as XML. It looks up the settlement
 * master for the transfer book type, and also for the POA book type when POA stock is set. For
 * every holder row it queues debit and credit legs in parallel lists and writes audit lines to a
 * CSV. Most holder quantities are spread over the matching trade rows of a sauda XML file. After
 * the loop it closes the CSV and sends the queued legs and de-duplicated status and settlement
 * rows to Oracle as array-bound statements inside one transaction. It then commits and copies the
 * CSV to the server. The connection, error message and data adapter all live on the shared
 * loldclasslibrary object, and every failure path closes that connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Data;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;

namespace CorporateBenefits
{
    public partial class DividendAllocation
    {
        /// <summary>
        /// Demerges one depository file into holder allocations. On success it returns "CN-000000"
        /// with the data committed and the CSV copied to the server. On any failure it returns
        /// null, puts the reason in gcErrormessage and closes the connection.
        /// </summary>
        public String SaveScripdemerge(ldclasslibrary loldclasslibrary, DateTime tdUptodate, String tcExchange, String tcBooktypecode, String tcTrnfBooktypecode, int tnSettlement, String tcScripcode, String tcFilepath, string tcDemergefile, int tnMaincompanyclose, Ldcommon.ldclasslibrary loAlderia, String tcPOABooktypecode, Boolean tlPoastock, DateTime tdEntrydate,string tcNewscripfile,string tcSaudaFile,string tcIsincode)
        {
            // Stays null until the audit CSV is opened, after both settlement lookups have passed.
            var log = (StreamWriter)null;
            // Holds the holder rows from tcDemergefile. The loop reads ISIN, DEP_BALANCE_LD,
            // BAL_QTSN, SCRIPCODE, HOLDQTY, BENHOLDERNO, CLN_ID, JOINTHOLDERNO, QTY, CLIENTNAME,
            // DPID, POADPID, ENTITLEDQTY and ORG_SCHME_NM, so a file missing any column it reaches
            // throws into the catch.
            DataTable demergefile = new DataTable();
            // Rows from tcNewscripfile, searched by NEWISIN. Only their RATIO column is used.
            DataTable ldtnewscrip = new DataTable();
            // A single command object is reused for every bulk statement below. Its text,
            // parameters and ArrayBindCount are reset before each ExecuteNonQuery.
            OracleCommand lcbulkCommit = loldclasslibrary.gcConn.CreateCommand();
            // Remains null until BeginTransaction, so the catch can tell whether there is anything
            // to roll back.
            OracleTransaction Transaction = null;
            // Always holds the most recent SQL text, including the sequence queries. The catch
            // passes it to the error log, so the logged statement is the one that was running or
            // had just run.
            String lcsql = "";
            // The Today value is only a placeholder. It is overwritten with SETTLEMENTDATE before
            // any row is processed.
            DateTime ldtrefusalagainstdate=DateTime.Today;
            // Set inside the loop from tcTrnfBooktypecode. That argument never changes, so every
            // row of one run gets the same status code.
            String lcExDividend = "";
            // These three values are filled only when tlPoastock is true and otherwise stay empty
            // and 0. The POA insert below binds them whenever POA legs were queued, whatever the
            // flag.
            String lcPOASubbooktypecode = "";
            String lcHolderno = "";
            int lnJointholder = 0;

            // Early returns inside the try skip the catch. Any exception, including one thrown by
            // a Convert call on a bad file value, goes to the catch, which rolls back, logs and
            // closes the connection.
            try
            {
                // The method never opens the connection itself, so the caller must pass it already
                // open.
                if (loldclasslibrary.gcConn.State!=ConnectionState.Open)
                {
                    // Failure is signalled by the null return, not by the message prefix, which is
                    // the same text the success path returns.
                    loldclasslibrary.gcErrormessage = "CN-000000 : Database connection not opened.";
                    return null;
                }

                // This is the condition to avoid Type Mismatch Error
                if (System.Environment.Is64BitOperatingSystem)
                {
                    // On a 64-bit OS the call must run in a 64-bit process. Otherwise the method
                    // stops with this message before any file or database work.
                    if (System.Environment.Is64BitProcess == false)
                    {
                        loldclasslibrary.gcErrormessage = "CN-000000 : Error in Oracle DLL: Compile this file with 64bit environment";
                        // Each failure path closes the shared connection, so a caller that retries
                        // must reopen it.
                        if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                            loldclasslibrary.gcConn.Close();
                        return null;
                    }
                }

                // A path made only of spaces passes this check and then fails the File.Exists test
                // below.
                if (string.IsNullOrEmpty(tcDemergefile))
                {
                    loldclasslibrary.gcErrormessage = "File name not specified for Demerge File.";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    return null;
                }

                if (!System.IO.File.Exists(tcDemergefile))
                {
                    // The message puts the trimmed path on its own line between two fixed
                    // sentences.
                    loldclasslibrary.gcErrormessage = "File name not found for Demerge File." + System.Environment.NewLine + tcDemergefile.Trim() + System.Environment.NewLine + "The file from depository is not found.";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    return null;
                }

                // The demerge file is validated first, so when both paths are bad only the demerge
                // error is reported.
                if (string.IsNullOrEmpty(tcNewscripfile))
                {
                    loldclasslibrary.gcErrormessage = "File name not specified for New Scrip File.";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    return null;
                }

                if (!System.IO.File.Exists(tcNewscripfile))
                {
                    loldclasslibrary.gcErrormessage = "File name not found for New Scrip File." + System.Environment.NewLine + tcNewscripfile.Trim() + System.Environment.NewLine + "The file from depository is not found.";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    return null;
                }

                // ReadXml infers the table schema from the file. Malformed XML throws into the
                // catch before any transaction exists.
                ldtnewscrip.ReadXml(tcNewscripfile);
                demergefile.ReadXml(tcDemergefile);
                // Starts empty, becomes the output folder, and later the full CSV path once the
                // file name is appended.
                var lcSplitfile = "";
                // The folder is created before the empty-path check below, which then falls back
                // to the temp folder. The trailing separator on tcFilepath is taken as given.
                var llRetval = loldclasslibrary.Createdirectory(tcFilepath);

                // Createdirectory reports failure through its return value, not an exception, so
                // the method turns it into the "#ERR" message here.
                if (llRetval == false)
                {
                    loldclasslibrary.gcErrormessage = "#ERR : while creating folder";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    return null;
                }

                // GetTempPath ends with a directory separator, so the file name can be appended to
                // either choice without inserting one.
                if (tcFilepath.Trim() == "") lcSplitfile = System.IO.Path.GetTempPath();
                else lcSplitfile = tcFilepath.Trim();

                // The table assigned here is immediately replaced by the lookup result.
                var ldtrecweek = new DataTable();
                // The lookup for the transfer book type must succeed even when POA stock is used.
                // Its rows are also needed as the settlement date source when tlPoastock is false.
                ldtrecweek = loAlderia.getSettlementmaster(1, 10, tcExchange,tcTrnfBooktypecode, tnSettlement, tdUptodate, loldclasslibrary);
                // getSettlementmaster signals success by leaving a message that starts with "OK".
                // Any other prefix is treated as an error, and the message it set is kept for the
                // caller. The message must be at least two characters long, or Substring throws
                // and control passes to the catch block.
                if(loldclasslibrary.gcErrormessage.Substring(0,2) != "OK") // Generate Only Error
                {
                    // A failed lookup returns null without replacing gcErrormessage, so the caller
                    // sees the text the lookup wrote.
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    return null;
                }

                // The POA lookup runs only after the transfer lookup has passed, and any failure
                // here exits the same way.
                if(tlPoastock==true)
                {
                    ldtrecweek = new DataTable();
                    ldtrecweek = loAlderia.getSettlementmaster(1, 10, tcExchange, tcPOABooktypecode, tnSettlement, tdUptodate, loldclasslibrary);
                    if(loldclasslibrary.gcErrormessage.Substring(0,2) != "OK") // Generate Only Error
                    {
                        if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                            loldclasslibrary.gcConn.Close();
                        return null;
                    }
                    // Only the first returned row is read. An "OK" message with no rows would make
                    // Rows[0] throw into the catch.
                    lcPOASubbooktypecode = Convert.ToString(ldtrecweek.Rows[0]["SUBBOOKTYPECODE"]);
                    lcHolderno = Convert.ToString(ldtrecweek.Rows[0]["HOLDERNO"]);
                    // Convert.ToInt32 throws on a DBNull JOINTHOLDER, so the POA master row must
                    // carry a joint holder number.
                    lnJointholder = Convert.ToInt32(ldtrecweek.Rows[0]["JOINTHOLDER"]);
                }

                // With POA stock, ldtrecweek was replaced by the POA book type lookup. So the
                // settlement date used as the company-close key comes from the POA settlement, not
                // the transfer one.
                ldtrefusalagainstdate = Convert.ToDateTime(ldtrecweek.Rows[0]["SETTLEMENTDATE"]);

                // The file name combines the user id and the current time to the second, so two
                // runs by the same user within one second would write to the same file.
                lcSplitfile += "Dividendallocationfile-" + loldclasslibrary.gcUserid.Trim() + "-" + System.DateTime.Now.ToString("yyyyMMddhhmmss") + ".csv";

                // StreamWriter creates the file, or overwrites one already at the same path, and
                // writes UTF-8 text.
                log = new StreamWriter(lcSplitfile);
                // The transaction starts only after every file and lookup check has passed. Oracle
                // sequence values drawn under it are still consumed if it is later rolled back.
                Transaction = loldclasslibrary.gcConn.BeginTransaction();
                // Parameterized for Committing - Bulk Commit //////////////////////////////////////////////////////
                List<long> lnactcode = new List<long>();
                // TRANSCODE for each queued leg, in step with lnactcode. Index k of lnactcode,
                // lnactcode2, lcheadline, lnqty, lcdrccindi, lcbooktypecode, lcsubbooktypecode,
                // lnjoint, ldespinqty, ldtrecdate and lnslipno all describe the same SECURITYDET
                // row, so every branch adds to all of them together.
                List<long> lnactcode2 = new List<long>();
                // Holds one entry per debit/credit pair, so it is half the length of lnactcode and
                // sets the row count of the MARKERSLIPNO update.
                List<long> lnactcode3 = new List<long>();
                List<Double> lnqty = new List<Double>();
                List<String> lcbooktypecode = new List<String>();
                List<String> lcsubbooktypecode = new List<String>();
                List<String> lcheadline = new List<String>();
                // The 1-based demerge row number, added once per leg. The update keeps only the
                // even indexes so that its length matches lnactcode3.
                List<int> lnslipno = new List<int>();
                List<String> lcdrccindi = new List<String>();
                List<int> lnjoint = new List<int>();
                List<Double> ldespinqty = new List<double>();
                List<DateTime> ldtrecdate = new List<DateTime>();
                // The lists ending in 6 (and lnactcode7 and lnactcode8) use the same layout as the
                // lists above, with lnactcode8 playing the role of lnactcode3. They only collect
                // rows whose DEP_BALANCE_LD is not "Y" and are written with the POA book type.
                List<int> lnjoint6 = new List<int>();
                List<long> lnactcode6 = new List<long>();
                List<long> lnactcode7 = new List<long>();
                List<long> lnactcode8 = new List<long>();
                List<double> lnqty6 = new List<double>();
                List<string> lcbooktypecode6 = new List<string>();
                List<string> lcsubbooktypecode6 = new List<string>();
                List<string> lcheadline6 = new List<string>();
                List<int> lnslipno6 = new List<int>();
                List<string> lcdrccindi6 = new List<string>();
                // Reused for every sequence fetch. Each fetch either replaces it with a new table
                // or clears it first, so Rows[0] is always the latest value.
                var ldtsecuritydet = new DataTable();
                // These five lists form the BENSETTLEMENT rows, with one entry for each new
                // lcsettlementkey.
                List<String> lcExchange = new List<string>();
                List<String> lcBooktypecode = new List<string>();
                List<String> lcScripcode = new List<string>();
                List<String> lcsettlementkey = new List<string>();
                List<int> lcsettlementno = new List<int>();
                // ISIN status rows for BENISINSTATUS, kept unique by lcisinkey.
                List<string> lcisincode = new List<string>();
                List<string> lcisinexdividend = new List<string>();
                List<string> lcisinkey = new List<string>();
                // Scrip status rows for BENSCRIPSTATUS, kept unique by lcscripkey.
                List<string> lcscripisincode = new List<string>();
                List<string> lcscripexdividend = new List<string>();
                List<string> lcscripcodelist = new List<string>();
                List<string> lcscripkey = new List<string>();
                // POSTRANSETTLEMENT rows, kept unique by lcpostkey.
                List<string> lcpostexchange = new List<string>();
                List<int> lnpostsettlementno = new List<int>();
                List<string> lcpostbooktypecode = new List<string>();
                List<string> lcpostscripcode = new List<string>();
                List<string> lcpostkey = new List<string>();
                // Guards against posting the same trade row twice in the company-close legs.
                List<string> lcdemergekey = new List<string>();
                // Guards against writing the company-close audit lines twice.
                List<string> lccompanyclosekey = new List<string>();
                // The same value is written into every audit line of the run.
                var lnrecordtype = 13;
                // Overwritten with each new SETTLEMENTSEQ value. Its only use is the audit line
                // written right after it.
                long lnmarkerslipno = 0;

                // This file gets no existence check like the other two. A missing or unreadable
                // path throws from ReadXml into the catch, which rolls back the transaction that
                // was just begun.
                var dtsaudafile = new DataTable();
                // The sauda file is loaded after the transaction begins. An empty file makes the
                // method return without writing to the database and closes the connection.
                dtsaudafile.ReadXml(tcSaudaFile);
                if (dtsaudafile.Rows.Count == 0)
                {
                    loldclasslibrary.gcErrormessage = "#ERR : No records found in Sauda File";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    return null;
                }

                // Rows are processed in file order. lnrow + 1 becomes the slip number of every leg
                // the row produces.
                for (int lnrow = 0; lnrow <= demergefile.Rows.Count - 1; lnrow++)
                {
                    DataRow drdemerge = demergefile.Rows[lnrow];
                    // "INVESTOR" rows are skipped entirely, so the INVESTOR checks inside the
                    // audit line never match in this loop.
                    if (!Convert.ToString(drdemerge["ISIN"]).Trim().Equals("INVESTOR"))
                    {
                        // Compared exactly with "Y", without trimming or case folding. Any other
                        // value sends the row to the POA branch below, provided BAL_QTSN is 0.
                        if (Convert.ToString(drdemerge["DEP_BALANCE_LD"]) == "Y")
                        {
                            // A row with a non-zero BAL_QTSN queues no SECURITYDET legs but still
                            // gets its audit line and key entries. A non-numeric value makes
                            // Convert.ToInt16 throw into the catch.
                            if (Convert.ToInt16(drdemerge["BAL_QTSN"]) == 0)
                            {
                                // Every holder row must find its scrip in the new-scrip file as
                                // NEWISIN. Otherwise the whole run stops, and only the ratio from
                                // the first match is used.
                                var newscripfileqty = ldtnewscrip.Select("NEWISIN='" + Convert.ToString(drdemerge["SCRIPCODE"]) + "'");

                                // DataTable.Select returns an empty array rather than null when
                                // nothing matches, so the Count test is the check that decides.
                                if (newscripfileqty == null || newscripfileqty.Count() == 0)
                                {
                                    // The run stops at the first holder whose scrip is missing.
                                    // Nothing queued so far has been sent to the database.
                                    loldclasslibrary.gcErrormessage = "#ERR : While Accessing data from New Scrip File";
                                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                                        loldclasslibrary.gcConn.Close();
                                    return null;
                                }
                                // Finds the trade rows for this holder's ISIN. Their order in the
                                // sauda file sets the order in which the holding is spread.
                                var ldtsplit1 = dtsaudafile.Select("ISINCODE='" + Convert.ToString(drdemerge["ISIN"]) + "'");
                                if (ldtsplit1 != null)
                                {
                                    // A holder with no matching trade rows queues no legs here but
                                    // still gets its audit line below.
                                    if (ldtsplit1.Count() > 0)
                                    {
                                        // The quantity given to the current trade row.
                                        var nsdlsumqty = 0.0;
                                        // A running total of the quantity already given out for
                                        // this holder. It starts at 0, which is how the first row
                                        // is told apart in the test below.
                                        var nsdlslipinteger = 0.0;

                                        // HOLDQTY is the total quantity to allocate across the
                                        // matching trade rows.
                                        var slipno = Convert.ToInt64(drdemerge["HOLDQTY"]);
                                        // Every leg of this holder uses this ratio, whichever
                                        // trade row it belongs to.
                                        var newscripqty = Convert.ToDouble(newscripfileqty[0]["RATIO"]);

                                        // Example: three trade rows with ISINCODE padded to 10
                                        // characters and a HOLDQTY of 150. Then 3 < 150, so
                                        // llfraction is true and every BENQTY for this holder
                                        // becomes 0.0001.
                                        var trnasactionnocheck = Convert.ToInt64(dtsaudafile.Compute("count(TRANSCODE)", "ISINCODE='" + Convert.ToString(drdemerge["ISIN"]).PadRight(10,' ') + "'"));

                                        // When fewer trade records exist for the ISIN than the
                                        // held quantity, every benefit quantity for this holder is
                                        // written as the token 0.0001 instead of the ratio-based
                                        // figure. The count matches ISINCODE padded to 10
                                        // characters, while the Select above matches the unpadded
                                        // ISIN.
                                        var llfraction = trnasactionnocheck < slipno;

                                        // Spreads HOLDQTY over the trade rows in file order, each
                                        // row taking at most its own SLIPNO, until the holding is
                                        // used up. Example: HOLDQTY 150 with rows of SLIPNO 100
                                        // and 100. The first row takes 100, the second takes the
                                        // remaining 50, and any further rows take nothing.
                                        for (int i = 0; i <= ldtsplit1.Count() - 1; i++)
                                        {
                                            // After the running total reaches HOLDQTY, the
                                            // remaining trade rows fall through without queuing
                                            // anything or drawing a sequence value.
                                            if (slipno > nsdlslipinteger)
                                            {
                                                // The first row compares with >= and later rows with
                                                // >, but when the remainder equals SLIPNO both
                                                // branches give the same quantity.
                                                if ((nsdlslipinteger == 0 && slipno >= Convert.ToDouble(ldtsplit1[i]["SLIPNO"])) || (nsdlslipinteger > 0 && (slipno - nsdlslipinteger) > Convert.ToDouble(ldtsplit1[i]["SLIPNO"])))
                                                {
                                                    // The trade row is fully covered, so it takes its
                                                    // whole SLIPNO.
                                                    nsdlsumqty = Convert.ToDouble(ldtsplit1[i]["SLIPNO"]);
                                                }
                                                else
                                                {
                                                    // Only the remainder is left. In the 150 example the
                                                    // second row gets 150 - 100 = 50.
                                                    nsdlsumqty = (slipno - nsdlslipinteger);
                                                }

                                                // Records To Add
                                                ldtsecuritydet = new DataTable();
                                                // One round trip draws both the shared SECACTCODE
                                                // for the pair and the debit leg's TRANSCODE.
                                                lcsql = "SELECT SECACTCODESEQ.NEXTVAL SECACTCODE, TRANSCODESEQ.NEXTVAL TRANSCODE FROM DUAL";
                                                // The adapter is stored on the shared library
                                                // object, so every fetch replaces whatever adapter
                                                // was there before.
                                                loldclasslibrary.moDataadapter = new OracleDataAdapter(lcsql, loldclasslibrary.gcConn);
                                                loldclasslibrary.moDataadapter.Fill(ldtsecuritydet);

                                                // lnactcode3 keeps one SECACTCODE per pair for the
                                                // MARKERSLIPNO update. lnactcode receives the same
                                                // code once for each leg.
                                                lnactcode3.Add(Convert.ToInt64(ldtsecuritydet.Rows[0]["SECACTCODE"]));
                                                lnactcode.Add(Convert.ToInt64(ldtsecuritydet.Rows[0]["SECACTCODE"]));
                                                lnactcode2.Add(Convert.ToInt64(ldtsecuritydet.Rows[0]["TRANSCODE"]));
                                                lcheadline.Add("5003");
                                                lnqty.Add(nsdlsumqty);
                                                lcdrccindi.Add("D");
                                                // The HOLDERNO column receives BENHOLDERNO on the
                                                // debit leg, because lcbooktypecode is bound to
                                                // :LCHOLDERNO.
                                                lcbooktypecode.Add(Convert.ToString(drdemerge["BENHOLDERNO"]));
                                                // Bound to :LCSCRIPCODE, so the SCRIPCODE column
                                                // holds the holder's scrip.
                                                lcsubbooktypecode.Add(Convert.ToString(drdemerge["SCRIPCODE"]));
                                                lnjoint.Add(Convert.ToInt32(drdemerge["JOINTHOLDERNO"]));
                                                // DBNull converts to an empty string too, so a
                                                // missing or blank RECDATE both fall back to
                                                // tdUptodate.
                                                ldtrecdate.Add(ldtsplit1[i]["RECDATE"].ToString() == "" ? tdUptodate : Convert.ToDateTime(ldtsplit1[i]["RECDATE"]));
                                                // Benefit quantity is DEMERGEDPER percent of the
                                                // new-scrip ratio, rounded to 4 places. Example: 40
                                                // * 2.5 / 100 = 1.0.
                                                ldespinqty.Add(llfraction ? 0.0001 : Math.Round(Convert.ToDouble(ldtsplit1[i]["DEMERGEDPER"]) * newscripqty / 100, 4));
                                                // The debit leg and its credit leg carry the same
                                                // slip number. The update relies on this when it
                                                // keeps every other element.
                                                lnslipno.Add(lnrow + 1);
                                                // This second copy of the SECACTCODE belongs to the
                                                // credit leg that is queued next, keeping lnactcode
                                                // the same length as lnactcode2.
                                                lnactcode.Add(Convert.ToInt64(ldtsecuritydet.Rows[0]["SECACTCODE"]));

                                                // The credit leg shares the debit's SECACTCODE but
                                                // needs its own TRANSCODE, so only the transaction
                                                // sequence is advanced here.
                                                ldtsecuritydet = new DataTable();
                                                lcsql = "SELECT TRANSCODESEQ.NEXTVAL TRANSCODE FROM DUAL";
                                                loldclasslibrary.moDataadapter = new OracleDataAdapter(lcsql, loldclasslibrary.gcConn);
                                                loldclasslibrary.moDataadapter.Fill(ldtsecuritydet);

                                                lnactcode2.Add(Convert.ToInt64(ldtsecuritydet.Rows[0]["TRANSCODE"]));
                                                // The credit leg puts the padded ISIN in the
                                                // ISINCODE column, where the debit leg has "5003".
                                                lcheadline.Add(Convert.ToString(drdemerge["ISIN"]).PadRight(10, ' '));
                                                lnqty.Add(nsdlsumqty);
                                                lcsubbooktypecode.Add(Convert.ToString(drdemerge["SCRIPCODE"]));
                                                lcdrccindi.Add("C");
                                                // The credit goes to CLN_ID, while the debit was on
                                                // BENHOLDERNO.
                                                lcbooktypecode.Add(Convert.ToString(drdemerge["CLN_ID"]));
                                                lnjoint.Add(Convert.ToInt32(drdemerge["JOINTHOLDERNO"]));
                                                ldtrecdate.Add(ldtsplit1[i]["RECDATE"].ToString() == "" ? tdUptodate : Convert.ToDateTime(ldtsplit1[i]["RECDATE"]));
                                                ldespinqty.Add(llfraction ? 0.0001 : Math.Round(Convert.ToDouble(ldtsplit1[i]["DEMERGEDPER"]) * newscripqty / 100, 4));
                                                lnslipno.Add(lnrow + 1);
                                                // The running total moves forward only after both
                                                // legs are queued, so the next trade row sees the
                                                // reduced remainder.
                                                nsdlslipinteger += nsdlsumqty;

                                                // With the main company closing, each distinct trade
                                                // row also gets a credit of the parent scrip to the
                                                // holder and a debit against the trade's book type.
                                                // The composite key stops the same trade row from
                                                // being posted twice when several holders match it.
                                                if (tnMaincompanyclose.Equals(1))
                                                {
                                                    // The key uses only trade row values plus
                                                    // tcScripcode, so a later holder matching the same
                                                    // trade row skips this block even though its own
                                                    // pair was still queued.
                                                    if (lcdemergekey.IndexOf(tcScripcode + "-" + ldtsplit1[i]["ISIN"].ToString() + "-" + ldtsplit1[i]["RECDATE"] + "-" + ldtsplit1[i]["SLIPNO"] + "-" + ldtsplit1[i]["DEMERGEDPER"]) < 0)
                                                    {
                                                        lcdemergekey.Add(tcScripcode + "-" + ldtsplit1[i]["ISIN"].ToString() + "-" + ldtsplit1[i]["RECDATE"] + "-" + ldtsplit1[i]["SLIPNO"] + "-" + ldtsplit1[i]["DEMERGEDPER"]);

                                                        ldtsecuritydet = new DataTable();
                                                        // A new SECACTCODE is drawn, so this company-close
                                                        // pair gets its own entry in lnactcode3 and its own
                                                        // marker in the update.
                                                        lcsql = "SELECT SECACTCODESEQ.NEXTVAL SECACTCODE, TRANSCODESEQ.NEXTVAL TRANSCODE FROM DUAL";
                                                        loldclasslibrary.moDataadapter = new OracleDataAdapter(lcsql, loldclasslibrary.gcConn);
                                                        loldclasslibrary.moDataadapter.Fill(ldtsecuritydet);

                                                        lnactcode3.Add(Convert.ToInt64(ldtsecuritydet.Rows[0]["SECACTCODE"]));
                                                        lnactcode.Add(Convert.ToInt64(ldtsecuritydet.Rows[0]["SECACTCODE"]));
                                                        lnactcode2.Add(Convert.ToInt64(ldtsecuritydet.Rows[0]["TRANSCODE"]));
                                                        lcheadline.Add("5003");
                                                        lnqty.Add(nsdlsumqty);
                                                        // The parent scrip tcScripcode goes into SCRIPCODE
                                                        // here, in place of the holder's demerged scrip.
                                                        lcsubbooktypecode.Add(tcScripcode);
                                                        lcdrccindi.Add("C");
                                                        lcbooktypecode.Add(Convert.ToString(drdemerge["BENHOLDERNO"]));
                                                        lnjoint.Add(Convert.ToInt32(drdemerge["JOINTHOLDERNO"]));
                                                        ldtrecdate.Add(ldtsplit1[i]["RECDATE"].ToString() == "" ? tdUptodate : Convert.ToDateTime(ldtsplit1[i]["RECDATE"]));
                                                        // BENQTY on these legs is the raw DEMERGEDPER, not
                                                        // scaled by the new-scrip ratio and not replaced by
                                                        // 0.0001.
                                                        ldespinqty.Add(Convert.ToDouble(ldtsplit1[i]["DEMERGEDPER"]));
                                                        lnslipno.Add(lnrow + 1);
                                                        lnactcode.Add(Convert.ToInt64(ldtsecuritydet.Rows[0]["SECACTCODE"]));

                                                        // Clear keeps the SECACTCODE and TRANSCODE columns
                                                        // from the previous fill, so the TRANSCODE read
                                                        // below still resolves when only DEMERGETRANSSEQ is
                                                        // selected.
                                                        ldtsecuritydet.Clear();
                                                        // The debit leg of the company-close pair takes its
                                                        // TRANSCODE from DEMERGETRANSSEQ, unlike every other
                                                        // SECURITYDET leg.
                                                        lcsql = "SELECT DEMERGETRANSSEQ.NEXTVAL TRANSCODE FROM DUAL";
                                                        loldclasslibrary.moDataadapter = new OracleDataAdapter(lcsql, loldclasslibrary.gcConn);
                                                        loldclasslibrary.moDataadapter.Fill(ldtsecuritydet);

                                                        lnactcode2.Add(Convert.ToInt64(ldtsecuritydet.Rows[0]["TRANSCODE"]));
                                                        // The unpadded ISIN from the trade row is used here,
                                                        // while the holder legs use the padded demerge ISIN.
                                                        lcheadline.Add(Convert.ToString(ldtsplit1[i]["ISIN"]));
                                                        lnqty.Add(nsdlsumqty);
                                                        lcsubbooktypecode.Add(tcScripcode);
                                                        lcdrccindi.Add("D");
                                                        // The trade row's BOOKTYPECODE is bound as the
                                                        // holder for this debit.
                                                        lcbooktypecode.Add(Convert.ToString(ldtsplit1[i]["BOOKTYPECODE"]));
                                                        lnjoint.Add(Convert.ToInt32(drdemerge["JOINTHOLDERNO"]));
                                                        ldtrecdate.Add(ldtsplit1[i]["RECDATE"].ToString() == "" ? tdUptodate : Convert.ToDateTime(ldtsplit1[i]["RECDATE"]));
                                                        ldespinqty.Add(Convert.ToDouble(ldtsplit1[i]["DEMERGEDPER"]));
                                                        lnslipno.Add(lnrow + 1);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // One audit line is written for every DEP_BALANCE_LD = "Y" row,
                            // whatever its BAL_QTSN value. The SETTLEMENTSEQ value is the marker
                            // slip number carried in that line.
                            ldtsecuritydet = new DataTable();
                            // SETTLEMENTSEQ supplies the marker slip number. Its value is read
                            // under the SECACTCODE alias because of how the query names its
                            // columns.
                            lcsql = "SELECT SETTLEMENTSEQ.NEXTVAL SECACTCODE, TRANSCODESEQ.NEXTVAL TRANSCODE FROM DUAL";
                            loldclasslibrary.moDataadapter = new OracleDataAdapter(lcsql, loldclasslibrary.gcConn);
                            loldclasslibrary.moDataadapter.Fill(ldtsecuritydet);
                            lnmarkerslipno = Convert.ToInt64(ldtsecuritydet.Rows[0]["SECACTCODE"]);
                            // The fields are joined with commas and no quoting, so a value that
                            // contains a comma shifts the later columns. A DPID shorter than two
                            // characters makes Substring throw into the catch. Otherwise any DPID
                            // not starting with "IN" is labelled CDSL.
                            log.WriteLine(tcExchange + "," + tcTrnfBooktypecode + "," + tnSettlement + "," + Convert.ToString(lnmarkerslipno) + "," + Convert.ToString(ldtsecuritydet.Rows[0]["TRANSCODE"]) + "," + tdEntrydate.ToString("dd-MM-yyyy")
                                + ",D," + Convert.ToString(drdemerge["SCRIPCODE"]) + "," + Convert.ToString(drdemerge["ISIN"]).PadRight(10, ' ') + ",0," + Convert.ToString(drdemerge["ORG_SCHME_NM"])
                                + ",," + Convert.ToString(Convert.ToDouble(drdemerge["QTY"])) + "," + (Convert.ToString(drdemerge["ISIN"]).Trim() == "INVESTOR" ? "" : Convert.ToString(drdemerge["CLIENTNAME"]))
                                + "," + (Convert.ToString(drdemerge["ISIN"]).Trim() == "INVESTOR" ? "" : Convert.ToString(drdemerge["DPID"])) + ",0,0," + tdEntrydate.ToString("dd-MM-yyyy")
                                + "," + (Convert.ToString(drdemerge["DPID"]).Substring(0, 2) == "IN" ? "NSDL" : "CDSL") + "," + (Convert.ToString(drdemerge["DPID"]).Substring(0, 2) == "IN" ? "NSDL" : "CDSL")
                                + "," + Convert.ToString(drdemerge["ISIN"]).PadRight(10, ' ') + ",8007," + lnrecordtype + ",0103," + Convert.ToString(drdemerge["JOINTHOLDERNO"]) + ",," + Convert.ToString(drdemerge["CLN_ID"]) + ",Demerge Transactions");

                            // Company-close lines are written once per scrip, ISIN, settlement
                            // date and entitled quantity. The two lines below share one marker
                            // slip number so they can be tied together in the audit file.
                            if (tnMaincompanyclose.Equals(1))
                            {
                                // ldtrefusalagainstdate is the same for the whole run, so in
                                // practice the key is unique per ISIN and entitled quantity.
                                if (lccompanyclosekey.IndexOf(tcScripcode + "-" + drdemerge["ISIN"].ToString() + "-" + ldtrefusalagainstdate + "-" + drdemerge["ENTITLEDQTY"]) < 0)
                                {
                                    lccompanyclosekey.Add(tcScripcode + "-" + drdemerge["ISIN"].ToString() + "-" + ldtrefusalagainstdate + "-" + drdemerge["ENTITLEDQTY"]);

                                    ldtsecuritydet = new DataTable();
                                    // One fetch supplies the marker for this pair of lines and the
                                    // transaction number of the first line.
                                    lcsql = "SELECT SETTLEMENTSEQ.NEXTVAL SECACTCODE, DEMERGETRANSSEQ.NEXTVAL TRANSCODE FROM DUAL";
                                    loldclasslibrary.moDataadapter = new OracleDataAdapter(lcsql, loldclasslibrary.gcConn);
                                    loldclasslibrary.moDataadapter.Fill(ldtsecuritydet);
                                    lnmarkerslipno = Convert.ToInt64(ldtsecuritydet.Rows[0]["SECACTCODE"]);
                                    // This line uses ENTITLEDQTY, tcIsincode and POADPID in place
                                    // of the holder's QTY, scheme name and DPID, and has 1 where
                                    // the holder line has 0 in the second of its paired numeric
                                    // fields.
                                    log.WriteLine(tcExchange + "," + tcTrnfBooktypecode + "," + tnSettlement + "," + Convert.ToString(lnmarkerslipno) + "," + Convert.ToString(ldtsecuritydet.Rows[0]["TRANSCODE"]) + "," + tdEntrydate.ToString("dd-MM-yyyy")
                                        + ",D," + tcScripcode + "," + Convert.ToString(drdemerge["ISIN"]).PadRight(10, ' ') + ",0," + tcIsincode
                                        + "," + Convert.ToString(Convert.ToDouble(drdemerge["ENTITLEDQTY"])) + ",," + Convert.ToString(drdemerge["CLIENTNAME"])
                                        + "," + Convert.ToString(drdemerge["POADPID"]) + ",0,1," + tdEntrydate.ToString("dd-MM-yyyy")
                                        + "," + (Convert.ToString(drdemerge["POADPID"]).Substring(0, 2) == "IN" ? "NSDL" : "CDSL") + "," + (Convert.ToString(drdemerge["POADPID"]).Substring(0, 2) == "IN" ? "NSDL" : "CDSL")
                                        + "," + Convert.ToString(drdemerge["ISIN"]).PadRight(10, ' ') + ",8007," + lnrecordtype + ",0103," + Convert.ToString(drdemerge["JOINTHOLDERNO"]) + ",," + Convert.ToString(drdemerge["CLN_ID"]) + ",Demerge Transactions");

                                    ldtsecuritydet = new DataTable();
                                    // The second line keeps the marker from above but takes its
                                    // transaction number from POSTRANSSEQ.
                                    lcsql = "SELECT POSTRANSSEQ.NEXTVAL TRANSCODE FROM DUAL";
                                    loldclasslibrary.moDataadapter = new OracleDataAdapter(lcsql, loldclasslibrary.gcConn);
                                    loldclasslibrary.moDataadapter.Fill(ldtsecuritydet);
                                    // The credit line leaves the client name and DP id empty, and
                                    // writes the ISIN unpadded in its later ISIN field and
                                    // BENHOLDERNO as the last code.
                                    log.WriteLine(tcExchange + "," + tcTrnfBooktypecode + "," + tnSettlement + "," + Convert.ToString(lnmarkerslipno) + "," + Convert.ToString(ldtsecuritydet.Rows[0]["TRANSCODE"]) + "," + tdEntrydate.ToString("dd-MM-yyyy")
                                        + ",D," + tcScripcode + ",C," + tcIsincode + ",," + Convert.ToString(Convert.ToDouble(drdemerge["ENTITLEDQTY"])) + ",,," + tdEntrydate.ToString("dd-MM-yyyy")
                                        + "," + (Convert.ToString(drdemerge["POADPID"]).Substring(0, 2) == "IN" ? "NSDL" : "CDSL") + "," + (Convert.ToString(drdemerge["POADPID"]).Substring(0, 2) == "IN" ? "NSDL" : "CDSL")
                                        + "," + Convert.ToString(drdemerge["ISIN"]) + ",8007," + lnrecordtype + ",0103," + Convert.ToString(drdemerge["JOINTHOLDERNO"]) + ",," + Convert.ToString(drdemerge["BENHOLDERNO"]) + ",Demerge Transactions");
                                }
                            }
                        }
                        else if (Convert.ToInt16(drdemerge["BAL_QTSN"]) == 0)
                        {
                            // Non-"Y" rows with a BAL_QTSN of 0 move their whole QTY without
                            // splitting it over trade rows. They write no audit line and queue no
                            // record date or benefit quantity, since the POA insert fixes both.
                            ldtsecuritydet = new DataTable();
                            lcsql = "SELECT SECACTCODESEQ.NEXTVAL SECACTCODE, TRANSCODESEQ.NEXTVAL TRANSCODE FROM DUAL";
                            loldclasslibrary.moDataadapter = new OracleDataAdapter(lcsql, loldclasslibrary.gcConn);
                            loldclasslibrary.moDataadapter.Fill(ldtsecuritydet);

                            // One entry per POA pair, used later as the MARKERSLIPNO value.
                            lnactcode8.Add(Convert.ToInt64(ldtsecuritydet.Rows[0]["SECACTCODE"]));
                            lnactcode6.Add(Convert.ToInt64(ldtsecuritydet.Rows[0]["SECACTCODE"]));
                            lnactcode7.Add(Convert.ToInt64(ldtsecuritydet.Rows[0]["TRANSCODE"]));
                            lcheadline6.Add("5003");
                            // QTY is taken as it is, and the credit leg below carries the same
                            // amount.
                            lnqty6.Add(Convert.ToDouble(drdemerge["QTY"]));
                            lcdrccindi6.Add("D");
                            lcbooktypecode6.Add(Convert.ToString(drdemerge["BENHOLDERNO"]));
                            lcsubbooktypecode6.Add(Convert.ToString(drdemerge["SCRIPCODE"]));
                            lnjoint6.Add(Convert.ToInt32(drdemerge["JOINTHOLDERNO"]));
                            lnslipno6.Add(lnrow + 1);
                            lnactcode6.Add(Convert.ToInt64(ldtsecuritydet.Rows[0]["SECACTCODE"]));

                            ldtsecuritydet = new DataTable();
                            lcsql = "SELECT TRANSCODESEQ.NEXTVAL TRANSCODE FROM DUAL";
                            loldclasslibrary.moDataadapter = new OracleDataAdapter(lcsql, loldclasslibrary.gcConn);
                            loldclasslibrary.moDataadapter.Fill(ldtsecuritydet);

                            lnactcode7.Add(Convert.ToInt64(ldtsecuritydet.Rows[0]["TRANSCODE"]));
                            lcheadline6.Add(Convert.ToString(drdemerge["ISIN"]).PadRight(10, ' '));
                            lnqty6.Add(Convert.ToDouble(drdemerge["QTY"]));
                            lcsubbooktypecode6.Add(Convert.ToString(drdemerge["SCRIPCODE"]));
                            lcdrccindi6.Add("C");
                            lcbooktypecode6.Add(Convert.ToString(drdemerge["CLN_ID"]));
                            lnjoint6.Add(Convert.ToInt32(drdemerge["JOINTHOLDERNO"]));
                            lnslipno6.Add(lnrow + 1);
                        }

                        // Book types 5027 to 5029 get a longer status code than the default
                        // "0103". The same code is used for both the ISIN and the scrip status
                        // rows.
                        if((tcTrnfBooktypecode == "5027" || tcTrnfBooktypecode == "5028" || tcTrnfBooktypecode == "5029"))
                        {
                            // The status is chosen again for each row, but it always gives the
                            // same result for a given run.
                            lcExDividend = "0101020101";
                        }
                        else
                        {
                            lcExDividend = "0103";
                        }

                        // These key lists de-duplicate rows for the status and settlement tables,
                        // each of which gets one row per key. IndexOf scans the whole list, so the
                        // cost grows with the square of the number of distinct keys.
                        if (lcsettlementkey.IndexOf(tcExchange + "-" + tcTrnfBooktypecode + "-" + Convert.ToString(drdemerge["SCRIPCODE"]) + "-" + tnSettlement) < 0)
                        {
                            // The exchange, book type and settlement are fixed for the run, so
                            // this key effectively yields one BENSETTLEMENT row per distinct
                            // SCRIPCODE.
                            lcsettlementkey.Add(tcExchange + "-" + tcTrnfBooktypecode + "-" + Convert.ToString(drdemerge["SCRIPCODE"]) + "-" + tnSettlement);
                            lcExchange.Add(tcExchange);
                            lcBooktypecode.Add(tcTrnfBooktypecode);
                            lcScripcode.Add(Convert.ToString(drdemerge["SCRIPCODE"]));
                            lcsettlementno.Add(tnSettlement);
                        }

                        if (lcisinkey.IndexOf(Convert.ToString(drdemerge["ISIN"]) + "-" + lcExDividend) < 0)
                        {
                            // Since lcExDividend is constant, the key gives one BENISINSTATUS row
                            // per distinct ISIN. INVESTOR rows never get here.
                            lcisinkey.Add(Convert.ToString(drdemerge["ISIN"]) + "-" + lcExDividend);
                            lcisincode.Add(Convert.ToString(drdemerge["ISIN"]));
                            lcisinexdividend.Add(lcExDividend);
                        }

                        // The "5003" entries mirror the "5003" headline on the debit legs, so that
                        // code gets status rows alongside the real ISINs.
                        if (lcisinkey.IndexOf("5003-" + lcExDividend) < 0)
                        {
                            // Added at most once per run, when the first non-INVESTOR row is
                            // reached.
                            lcisinkey.Add("5003-" + lcExDividend);
                            lcisincode.Add("5003");
                            lcisinexdividend.Add(lcExDividend);
                        }

                        if (lcscripkey.IndexOf(Convert.ToString(drdemerge["ISIN"]) + "-" + Convert.ToString(drdemerge["SCRIPCODE"]) + "-" + lcExDividend) < 0)
                        {
                            // One BENSCRIPSTATUS row for each distinct ISIN and scrip pair.
                            lcscripkey.Add(Convert.ToString(drdemerge["ISIN"]) + "-" + Convert.ToString(drdemerge["SCRIPCODE"]) + "-" + lcExDividend);
                            lcscripisincode.Add(Convert.ToString(drdemerge["ISIN"]));
                            lcscripexdividend.Add(lcExDividend);
                            lcscripcodelist.Add(Convert.ToString(drdemerge["SCRIPCODE"]));
                        }

                        if (lcscripkey.IndexOf("5003-" + Convert.ToString(drdemerge["SCRIPCODE"]) + "-" + lcExDividend) < 0)
                        {
                            // Each distinct scrip also gets a "5003" row.
                            lcscripkey.Add("5003-" + Convert.ToString(drdemerge["SCRIPCODE"]) + "-" + lcExDividend);
                            lcscripisincode.Add("5003");
                            lcscripexdividend.Add(lcExDividend);
                            lcscripcodelist.Add(Convert.ToString(drdemerge["SCRIPCODE"]));
                        }

                        if (lcpostkey.IndexOf(tcExchange + "-" + tnSettlement + "-" + tcTrnfBooktypecode + "-" + Convert.ToString(drdemerge["SCRIPCODE"])) < 0)
                        {
                            // The key is built from the same four values as lcsettlementkey in a
                            // different order, so these lists always hold the same rows as the
                            // settlement lists.
                            lcpostkey.Add(tcExchange + "-" + tnSettlement + "-" + tcTrnfBooktypecode + "-" + Convert.ToString(drdemerge["SCRIPCODE"]));
                            lcpostexchange.Add(tcExchange);
                            lnpostsettlementno.Add(tnSettlement);
                            lcpostbooktypecode.Add(tcTrnfBooktypecode);
                            lcpostscripcode.Add(Convert.ToString(drdemerge["SCRIPCODE"]));
                        }
                    }
                }

                // The audit file is closed before any database write. It therefore stays on disk
                // even if the transaction is later rolled back.
                if (log != null)
                    log.Close();

                // Array binding needs every parameter to carry ArrayBindCount values. This repeats
                // a single value, such as the firm or exchange, that many times.
                Func<string, string, int, OracleParameter> udfRepeatparam = (tcName, tcValue, tnCount) => new OracleParameter(tcName, OracleDbType.Char, Enumerable.Repeat(tcValue, tnCount).ToArray(), ParameterDirection.Input);

                // These parameter objects are reused by each statement below with new Value
                // arrays. The collection is cleared between statements so names from the previous
                // statement are not bound again.
                OracleParameter objactcode = new OracleParameter(":LNACTCODE", OracleDbType.NChar, 10, ParameterDirection.Input);
                // The command never sets BindByName, so ODP.NET binds parameters by position. Each
                // statement below must add them in the order its placeholders appear, whatever
                // their names.
                OracleParameter objtranscode = new OracleParameter(":LNTRANSCODE", OracleDbType.NChar, 10, ParameterDirection.Input);
                OracleParameter objqty = new OracleParameter(":LNQTY", OracleDbType.Long, 17, ParameterDirection.Input);
                OracleParameter objholderno = new OracleParameter(":LCHOLDERNO", OracleDbType.Char, 4, ParameterDirection.Input);
                OracleParameter objdrcrindi = new OracleParameter(":LCDRCRINDI", OracleDbType.Char, 1, ParameterDirection.Input);
                OracleParameter objisincode = new OracleParameter(":LCISINCODE", OracleDbType.Char, 10, ParameterDirection.Input);
                OracleParameter objscripcode = new OracleParameter(":LCSCRIPCODE", OracleDbType.Char, 10, ParameterDirection.Input);
                OracleParameter objjoint = new OracleParameter(":LNJOINTHOLDERNO", OracleDbType.NChar, 2, ParameterDirection.Input);
                // Carries the ratio-based or 0.0001 benefit quantity as a double.
                OracleParameter objbenqty = new OracleParameter(":LNBENQTY", OracleDbType.Double, ParameterDirection.Input);
                // Binds the DateTime array of per-leg record dates.
                OracleParameter objrecorddate = new OracleParameter(":LDRECORDDATE", OracleDbType.Date, ParameterDirection.Input);
                // No direction is given, so it uses the default, which is input.
                OracleParameter objexdividend = new OracleParameter(":LCEXDIVIDEND", OracleDbType.Char);
                OracleParameter objexchange = new OracleParameter(":LCEXCHANGE", OracleDbType.Char, 4, ParameterDirection.Input);
                OracleParameter objsettlementno = new OracleParameter(":LNSETTLEMENTNO", OracleDbType.Int32, 1, ParameterDirection.Input);
                OracleParameter objbooktypecode = new OracleParameter(":LCBOOKTYPECODE", OracleDbType.Char, 4, ParameterDirection.Input);

                // When no "Y" row produced legs, both the SECURITYDET insert and the marker update
                // are skipped.
                if (lnactcode.Count > 0)
                {
                    // INSERT ... SELECT from SETTLEMENTMASTER takes SUBBOOKTYPECODE and
                    // SETTLEMENTDATE from the master. Each bound element inserts one row per
                    // matching master row, and none when the settlement is missing.
                    lcsql = "INSERT INTO SECURITYDET (FIRMNO,EXCHANGE,BOOKTYPECODE,SETTLEMENT_NO,SECACTCODE,TRANSCODE,SCRIPCODE,RECORD_DATE,ISINCODE,QTY,DRCRINDI,BENQTY,HOLDERNO,JOINTHOLDERNO,SUBBOOKTYPECODE,SETTLEMENTDATE,BENSTATUS,BENPOSTYPE,BENCOMMENT,SYSDATE1)";
                    // tnSettlement is an int, so it is placed straight into the text. All the
                    // string values go through parameters.
                    lcsql += " SELECT :LCFIRMNO0,:LCEXCHANGE0,:LCBOOKTYPE0," + tnSettlement + ",:LNACTCODE,:LNTRANSCODE,:LCSCRIPCODE,:LDRECORDDATE,:LCISINCODE,:LNQTY,:LCDRCRINDI,:LNBENQTY,:LCHOLDERNO,:LNJOINTHOLDERNO";
                    // The literal BENSTATUS, BENPOSTYPE and comment values are the same for every
                    // inserted leg.
                    lcsql += ",SUBBOOKTYPECODE,SETTLEMENTDATE,'0103','8007','Demerge Transactions',SYSDATE FROM SETTLEMENTMASTER";
                    // Every element binds the same exchange and book type, so each leg copies
                    // SUBBOOKTYPECODE and SETTLEMENTDATE from the same master rows.
                    lcsql += " WHERE EXCHANGE = :LCEXCHANGE1 AND BOOKTYPECODE = :LCBOOKTYPE1 AND SETTLEMENT_NO = " + tnSettlement;

                    lcbulkCommit.CommandType = CommandType.Text;
                    lcbulkCommit.CommandText = lcsql;
                    // ArrayBindCount sends all queued legs in one round trip. Each array added
                    // below must have exactly this many elements.
                    lcbulkCommit.ArrayBindCount = lnactcode.Count;
                    // The three repeated constants are added first because their placeholders come
                    // first in the SELECT list.
                    lcbulkCommit.Parameters.Add(udfRepeatparam(":LCFIRMNO0", loldclasslibrary.gcFirmnumber, lnactcode.Count));
                    lcbulkCommit.Parameters.Add(udfRepeatparam(":LCEXCHANGE0", tcExchange, lnactcode.Count));
                    lcbulkCommit.Parameters.Add(udfRepeatparam(":LCBOOKTYPE0", tcTrnfBooktypecode, lnactcode.Count));
                    // Each per-leg array added here has lnactcode.Count elements, which matches
                    // ArrayBindCount. A mismatch would make ExecuteNonQuery throw into the catch
                    // and roll everything back.
                    objactcode.Value = lnactcode.ToArray();
                    lcbulkCommit.Parameters.Add(objactcode);
                    objtranscode.Value = lnactcode2.ToArray();
                    lcbulkCommit.Parameters.Add(objtranscode);
                    objscripcode.Value = lcsubbooktypecode.ToArray();
                    lcbulkCommit.Parameters.Add(objscripcode);
                    objrecorddate.Value = ldtrecdate.ToArray();
                    lcbulkCommit.Parameters.Add(objrecorddate);
                    objisincode.Value = lcheadline.ToArray();
                    lcbulkCommit.Parameters.Add(objisincode);
                    objqty.Value = lnqty.ToArray();
                    lcbulkCommit.Parameters.Add(objqty);
                    objdrcrindi.Value = lcdrccindi.ToArray();
                    lcbulkCommit.Parameters.Add(objdrcrindi);
                    objbenqty.Value = ldespinqty.ToArray();
                    lcbulkCommit.Parameters.Add(objbenqty);
                    // The lcbooktypecode list holds holder numbers and is bound to :LCHOLDERNO.
                    objholderno.Value = lcbooktypecode.ToArray();
                    lcbulkCommit.Parameters.Add(objholderno);
                    objjoint.Value = lnjoint.ToArray();
                    lcbulkCommit.Parameters.Add(objjoint);
                    lcbulkCommit.Parameters.Add(udfRepeatparam(":LCEXCHANGE1", tcExchange, lnactcode.Count));
                    lcbulkCommit.Parameters.Add(udfRepeatparam(":LCBOOKTYPE1", tcTrnfBooktypecode, lnactcode.Count));
                    // One call inserts all the holder and company-close legs.
                    lcbulkCommit.ExecuteNonQuery();
                    lcbulkCommit.Parameters.Clear();

                    // The UPDATE is bound once per allocation pair, using lnactcode3 as the marker
                    // and lnslipno as BENSLIPNO.
                    lcsql = "UPDATE SECURITYDET SET MARKERSLIPNO = :LNACTCODE WHERE FIRMNO = :LCFIRMNO0 AND EXCHANGE = :LCEXCHANGE0";
                    // The match uses TOSETTLEMENT_NO and BENSLIPNO, which the insert above does
                    // not list, so only rows already carrying those values get a marker.
                    lcsql += " AND BOOKTYPECODE = :LCBOOKTYPE0 AND SETTLEMENT_NO = " + tnSettlement + " AND TOSETTLEMENT_NO = " + tnSettlement + " AND BENSLIPNO = :LNSLIPNO";
                    // The TRANSCODE must also appear in BOOKTYPE for the same exchange, book type
                    // and settlement.
                    lcsql += " AND TRANSCODE IN (SELECT TRANSCODE FROM BOOKTYPE WHERE EXCHANGE = :LCEXCHANGE1 AND BOOKTYPECODE = :LCBOOKTYPE1 AND SETTLEMENT_NO = " + tnSettlement + ")";

                    lcbulkCommit.CommandType = CommandType.Text;
                    lcbulkCommit.CommandText = lcsql;
                    // One element per pair, so the count is half the number of inserted legs.
                    lcbulkCommit.ArrayBindCount = lnactcode3.Count;
                    // Created fresh for each update, unlike the shared parameter objects.
                    OracleParameter objslipno = new OracleParameter(":LNSLIPNO", OracleDbType.Char, 4, ParameterDirection.Input);
                    objactcode.Value = lnactcode3.ToArray();
                    lcbulkCommit.Parameters.Add(objactcode);
                    lcbulkCommit.Parameters.Add(udfRepeatparam(":LCFIRMNO0", loldclasslibrary.gcFirmnumber, lnactcode3.Count));
                    lcbulkCommit.Parameters.Add(udfRepeatparam(":LCEXCHANGE0", tcExchange, lnactcode3.Count));
                    lcbulkCommit.Parameters.Add(udfRepeatparam(":LCBOOKTYPE0", tcTrnfBooktypecode, lnactcode3.Count));
                    // Keeps the slip number of the first leg of each pair. Example: two holder
                    // pairs give [1,1,2,2], which becomes [1,2]. One holder pair plus one
                    // company-close pair for row 1 give [1,1,1,1], which becomes [1,1], matching
                    // two lnactcode3 entries.
                    objslipno.Value = lnslipno.Where((x, i) => i % 2 == 0).ToArray();
                    lcbulkCommit.Parameters.Add(objslipno);
                    lcbulkCommit.Parameters.Add(udfRepeatparam(":LCEXCHANGE1", tcExchange, lnactcode3.Count));
                    lcbulkCommit.Parameters.Add(udfRepeatparam(":LCBOOKTYPE1", tcTrnfBooktypecode, lnactcode3.Count));
                    // The parameters stay attached after this update. Each later statement clears
                    // them before adding its own.
                    lcbulkCommit.ExecuteNonQuery();
                }

                // This block runs whenever POA legs were queued, even if the holder block above
                // did nothing.
                if (lnactcode6.Count > 0)
                {
                    lcsql = "INSERT INTO SECURITYDET (FIRMNO,EXCHANGE,BOOKTYPECODE,SETTLEMENT_NO,RECORD_DATE,SECACTCODE,TRANSCODE,SCRIPCODE,ISINCODE,QTY,DRCRINDI,BENQTY,HOLDERNO,JOINTHOLDERNO,SUBBOOKTYPECODE,SETTLEMENTDATE,BENSTATUS,BENPOSTYPE,BENCOMMENT,SYSDATE1)";
                    // The record date for POA rows is always the entry date, formatted to match
                    // the DD-MM-YYYY mask. BENQTY is always 0 on these rows.
                    lcsql += " SELECT :LCFIRMNO0,:LCEXCHANGE0,:LCBOOKTYPE0," + tnSettlement + ",TO_DATE('" + tdEntrydate.ToString("dd-MM-yyyy") + "','DD-MM-YYYY')";
                    // BENQTY is written as the literal 0.
                    lcsql += ",:LNACTCODE,:LNTRANSCODE,:LCSCRIPCODE,:LCISINCODE,:LNQTY,:LCDRCRINDI,0,:LCHOLDERNO,:LNJOINTHOLDERNO";
                    lcsql += ",SUBBOOKTYPECODE,SETTLEMENTDATE,'0103','8007','Demerge Transactions',SYSDATE FROM SETTLEMENTMASTER";
                    // The POA settlement row is chosen by the sub book type, holder and joint
                    // holder read from the POA settlement master earlier.
                    lcsql += " WHERE SUBBOOKTYPECODE = :LCSUBBOOKTYPE1 AND HOLDERNO = :LCPOAHOLDERNO1 AND JOINTHOLDER = " + lnJointholder;

                    // A POA leg uses the POA book type as BOOKTYPECODE, while the settlement
                    // number and exchange stay the same as for the transfer legs.
                    lcbulkCommit.CommandType = CommandType.Text;
                    lcbulkCommit.CommandText = lcsql;
                    // The clear comes after the array count is set but before any parameter is
                    // added, which is the order that matters.
                    lcbulkCommit.ArrayBindCount = lnactcode6.Count;
                    lcbulkCommit.Parameters.Clear();
                    lcbulkCommit.Parameters.Add(udfRepeatparam(":LCFIRMNO0", loldclasslibrary.gcFirmnumber, lnactcode6.Count));
                    lcbulkCommit.Parameters.Add(udfRepeatparam(":LCEXCHANGE0", tcExchange, lnactcode6.Count));
                    lcbulkCommit.Parameters.Add(udfRepeatparam(":LCBOOKTYPE0", tcPOABooktypecode, lnactcode6.Count));
                    objactcode.Value = lnactcode6.ToArray();
                    lcbulkCommit.Parameters.Add(objactcode);
                    objtranscode.Value = lnactcode7.ToArray();
                    lcbulkCommit.Parameters.Add(objtranscode);
                    objscripcode.Value = lcsubbooktypecode6.ToArray();
                    lcbulkCommit.Parameters.Add(objscripcode);
                    objisincode.Value = lcheadline6.ToArray();
                    lcbulkCommit.Parameters.Add(objisincode);
                    objqty.Value = lnqty6.ToArray();
                    lcbulkCommit.Parameters.Add(objqty);
                    objdrcrindi.Value = lcdrccindi6.ToArray();
                    lcbulkCommit.Parameters.Add(objdrcrindi);
                    objholderno.Value = lcbooktypecode6.ToArray();
                    lcbulkCommit.Parameters.Add(objholderno);
                    objjoint.Value = lnjoint6.ToArray();
                    lcbulkCommit.Parameters.Add(objjoint);
                    // These two are bound last because their placeholders come last, in the WHERE
                    // clause.
                    lcbulkCommit.Parameters.Add(udfRepeatparam(":LCSUBBOOKTYPE1", lcPOASubbooktypecode, lnactcode6.Count));
                    lcbulkCommit.Parameters.Add(udfRepeatparam(":LCPOAHOLDERNO1", lcHolderno, lnactcode6.Count));
                    lcbulkCommit.ExecuteNonQuery();
                    lcbulkCommit.Parameters.Clear();

                    // The text is the same as the earlier marker update, but the book type values
                    // bound below are the POA ones.
                    lcsql = "UPDATE SECURITYDET SET MARKERSLIPNO = :LNACTCODE WHERE FIRMNO = :LCFIRMNO0 AND EXCHANGE = :LCEXCHANGE0";
                    lcsql += " AND BOOKTYPECODE = :LCBOOKTYPE0 AND SETTLEMENT_NO = " + tnSettlement + " AND TOSETTLEMENT_NO = " + tnSettlement + " AND BENSLIPNO = :LNSLIPNO";
                    lcsql += " AND TRANSCODE IN (SELECT TRANSCODE FROM BOOKTYPE WHERE EXCHANGE = :LCEXCHANGE1 AND BOOKTYPECODE = :LCBOOKTYPE1 AND SETTLEMENT_NO = " + tnSettlement + ")";

                    lcbulkCommit.CommandType = CommandType.Text;
                    lcbulkCommit.CommandText = lcsql;
                    // Holds one element per POA pair.
                    lcbulkCommit.ArrayBindCount = lnactcode8.Count;
                    OracleParameter objslipno6 = new OracleParameter(":LNSLIPNO", OracleDbType.Char, 4, ParameterDirection.Input);
                    objactcode.Value = lnactcode8.ToArray();
                    lcbulkCommit.Parameters.Add(objactcode);
                    lcbulkCommit.Parameters.Add(udfRepeatparam(":LCFIRMNO0", loldclasslibrary.gcFirmnumber, lnactcode8.Count));
                    lcbulkCommit.Parameters.Add(udfRepeatparam(":LCEXCHANGE0", tcExchange, lnactcode8.Count));
                    lcbulkCommit.Parameters.Add(udfRepeatparam(":LCBOOKTYPE0", tcPOABooktypecode, lnactcode8.Count));
                    // The same halving as before: every POA row queues exactly two legs with the
                    // same slip number.
                    objslipno6.Value = lnslipno6.Where((x, i) => i % 2 == 0).ToArray();
                    lcbulkCommit.Parameters.Add(objslipno6);
                    lcbulkCommit.Parameters.Add(udfRepeatparam(":LCEXCHANGE1", tcExchange, lnactcode8.Count));
                    lcbulkCommit.Parameters.Add(udfRepeatparam(":LCBOOKTYPE1", tcPOABooktypecode, lnactcode8.Count));
                    lcbulkCommit.ExecuteNonQuery();
                }

                // Every insert from here to the commit runs on the connection holding the
                // transaction begun before the loop. An exception in any of them sends control to
                // the catch block, which rolls them back together.
                if (lcisincode.Count > 0)
                {
                    // Inserts one row per distinct status key collected in the loop.
                    lcsql = "INSERT INTO BENISINSTATUS (FIRMNO,ISINCODE,BENSTATUS,SYSDATE1) VALUES (:LCFIRMNO0,:LCISINCODE,:LCEXDIVIDEND,SYSDATE)";
                    lcbulkCommit.CommandText = lcsql;
                    lcbulkCommit.ArrayBindCount = lcisincode.Count();
                    lcbulkCommit.Parameters.Clear();
                    objisincode.Value = lcisincode.ToArray();
                    // The exdividend values are single-character-wide codes of either length,
                    // bound as Char without a fixed size.
                    objexdividend.Value = lcisinexdividend.ToArray();
                    lcbulkCommit.Parameters.Add(udfRepeatparam(":LCFIRMNO0", loldclasslibrary.gcFirmnumber, lcisincode.Count));
                    lcbulkCommit.Parameters.Add(objisincode);
                    lcbulkCommit.Parameters.Add(objexdividend);
                    lcbulkCommit.ExecuteNonQuery();
                }

                if (lcscripisincode.Count > 0)
                {
                    // Reuses the shared ISIN and scrip parameter objects with the scrip status
                    // arrays.
                    lcsql = "INSERT INTO BENSCRIPSTATUS (FIRMNO,ISINCODE,SCRIPCODE,BENSTATUS,SYSDATE1) VALUES (:LCFIRMNO0,:LCISINCODE,:LCSCRIPCODE,:LCEXDIVIDEND,SYSDATE)";
                    lcbulkCommit.CommandText = lcsql;
                    lcbulkCommit.ArrayBindCount = lcscripisincode.Count();
                    lcbulkCommit.Parameters.Clear();
                    objisincode.Value = lcscripisincode.ToArray();
                    objscripcode.Value = lcscripcodelist.ToArray();
                    objexdividend.Value = lcscripexdividend.ToArray();
                    lcbulkCommit.Parameters.Add(udfRepeatparam(":LCFIRMNO0", loldclasslibrary.gcFirmnumber, lcscripisincode.Count));
                    lcbulkCommit.Parameters.Add(objisincode);
                    lcbulkCommit.Parameters.Add(objscripcode);
                    lcbulkCommit.Parameters.Add(objexdividend);
                    lcbulkCommit.ExecuteNonQuery();
                }

                if (lcExchange.Count() > 0)
                {
                    // Writes the settlement rows one per distinct scrip, since the other key parts
                    // are fixed for the run.
                    lcsql = "INSERT INTO BENSETTLEMENT (FIRMNO,EXCHANGE,BOOKTYPECODE,SETTLEMENT_NO,SCRIPCODE,SYSDATE1) VALUES (:LCFIRMNO0,:LCEXCHANGE,:LCBOOKTYPECODE,:LNSETTLEMENTNO,:LCSCRIPCODE,SYSDATE)";
                    lcbulkCommit.CommandText = lcsql;
                    lcbulkCommit.ArrayBindCount = lcExchange.Count();
                    lcbulkCommit.Parameters.Clear();
                    objexchange.Value = lcExchange.ToArray();
                    objsettlementno.Value = lcsettlementno.ToArray();
                    objbooktypecode.Value = lcBooktypecode.ToArray();
                    objscripcode.Value = lcScripcode.ToArray();
                    lcbulkCommit.Parameters.Add(udfRepeatparam(":LCFIRMNO0", loldclasslibrary.gcFirmnumber, lcExchange.Count));
                    lcbulkCommit.Parameters.Add(objexchange);
                    lcbulkCommit.Parameters.Add(objbooktypecode);
                    lcbulkCommit.Parameters.Add(objsettlementno);
                    lcbulkCommit.Parameters.Add(objscripcode);
                    lcbulkCommit.ExecuteNonQuery();
                }

                if (lcpostexchange.Count > 0)
                {
                    lcsql = "INSERT INTO POSTRANSETTLEMENT (FIRMNO,EXCHANGE,BOOKTYPECODE,SETTLEMENT_NO,SCRIPCODE,SYSDATE1) VALUES (:LCFIRMNO0,:LCEXCHANGE,:LCBOOKTYPECODE,:LNSETTLEMENTNO,:LCSCRIPCODE,SYSDATE)";
                    lcbulkCommit.CommandText = lcsql;
                    // The count comes from lcpostscripcode, which always has the same length as
                    // lcpostexchange because both grow under the same key test.
                    lcbulkCommit.ArrayBindCount = lcpostscripcode.Count();
                    lcbulkCommit.Parameters.Clear();
                    objexchange.Value = lcpostexchange.ToArray();
                    objsettlementno.Value = lnpostsettlementno.ToArray();
                    objbooktypecode.Value = lcpostbooktypecode.ToArray();
                    objscripcode.Value = lcpostscripcode.ToArray();
                    lcbulkCommit.Parameters.Add(udfRepeatparam(":LCFIRMNO0", loldclasslibrary.gcFirmnumber, lcpostscripcode.Count));
                    lcbulkCommit.Parameters.Add(objexchange);
                    lcbulkCommit.Parameters.Add(objbooktypecode);
                    lcbulkCommit.Parameters.Add(objsettlementno);
                    lcbulkCommit.Parameters.Add(objscripcode);
                    lcbulkCommit.ExecuteNonQuery();
                }

                // The server copy happens only after the commit, so a failed copy returns null
                // while the database changes remain committed.
                Transaction.Commit();

                // CopyFiletoServer gets the full local path of the CSV, which has already been
                // closed and holds every audit line.
                var lcCertfile = CopyFiletoServer(lcSplitfile, loldclasslibrary);
                if (lcCertfile == false)
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    return null;
                }
                // On success the connection is left open for the caller, unlike on every failure
                // path.
                return "CN-000000";
            }
            catch (Exception e)
            {
                // Line is taken from the text after the first ":line" in the stack trace and
                // defaults to 0 when the trace has no source line information.
                int Linenumber = 0;
                // Rolls back only when a transaction was started and is still bound to a
                // connection. Failures before BeginTransaction have nothing to undo.
                if (Transaction != null && Transaction.Connection != null)
                    Transaction.Rollback();

                // The dot in the pattern matches any character, so the test only checks that some
                // ".cs:line" style text is present.
                if (System.Text.RegularExpressions.Regex.IsMatch(e.StackTrace, ".cs:line"))
                {
                    // A match at index 0 would mean the trace starts with the marker, and parsing
                    // is then skipped, leaving 0.
                    if (System.Text.RegularExpressions.Regex.Match(e.StackTrace, ".cs:line").Index > 0)
                    {
                        int.TryParse(new string(e.StackTrace.Substring(e.StackTrace.IndexOf(":line", 0) + 6).TakeWhile(char.IsDigit).ToArray()), out Linenumber);
                    }
                }
                //Error in Execution. So return Error Message
                loldclasslibrary.gcErrormessage = "BD-000000:" + e.Message + Environment.NewLine + "Error occurred in:" + System.Reflection.MethodBase.GetCurrentMethod().Name + ":Line:" + Linenumber;
                // The error log receives the method name, the trace, the composed message, the
                // firm, the user and the last SQL text.
                loldclasslibrary.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, e.StackTrace, loldclasslibrary.gcErrormessage,
                    loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, lcsql);
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    loldclasslibrary.gcConn.Close();
                // The message set above stays in gcErrormessage for the caller to read after this
                // null return.
                return null;
            }
        }
    }
}
