/*
 * Imports a notional-pool settlement file for one exchange, book type and settlement, and turns it
 * into slip entries written to the database. After checks on the process, connection, setup dates,
 * depository, exchange operation and file, one of two parsers runs on the file: a fixed-width
 * parser for one exchange operation and a comma-separated parser for the other. Each parsed row is
 * matched through the ISIN list to the company list, and each match becomes a slip entry. Slip
 * numbers are drawn from counters in a slip-book XML table, and each counter advance is saved in
 * its own committed transaction. The entries are then written with one array-bound statement
 * inside a single transaction. Results come back through the return value and the out table, and
 * status through loLdcommon.gcErrormessage; the shared connection is closed before most exits.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;

#endregion

namespace DematInsertion
{
    public partial class DematInsert
    {
        /// <summary>
        /// Returns the parsed file rows, and sets tblNotpltopl to the slip-entry table. On any
        /// failure both come back null, gcErrormessage holds the reason, and the caller must reopen
        /// gcConn before using it again. tcFiletoimport is null on every path.
        /// </summary>
        public DataTable Notionalpooltopoolconversion(int tnDatasessionid, string tcExchangecode, string tcBooktypecode, int tnSettlement, Ldcommon.ldclasslibrary loLdcommon, string tcRcbdlfile, DateTime tdTransactiondate, string tcFilepath, string tcBackend, string tcBooktype, string tcDepository, string tcExchangeOperation, out string tcFiletoimport, int tnDirectpayoutallocation, string tcNsdlbooktype, string tcCdslbooktype, Ldcommon.ldclasslibrary loAldeRia, Ldcommon.ldclasslibrary loLdmasters, DateTime tdExecutiondate, string tcSlipbookxmlfile, string tcFiletype, out DataTable tblNotpltopl)
        {
            // Out parameters must be assigned before any return, so both start as null and every
            // early exit reports nothing.
            tblNotpltopl = null;
            tcFiletoimport = null;

            // Only a 32-bit process on a 64-bit OS is refused; on a 32-bit OS this check is
            // skipped entirely.
            if (Environment.Is64BitOperatingSystem)
            {
                if (!Environment.Is64BitProcess)
                {
                    loLdcommon.gcErrormessage = StringTable.Get(205);
                    if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                    return null;
                }
            }

            // The connection must already be open when the method is called. This is the one
            // failure that leaves the connection as it is.
            if (loLdcommon.gcConn.State != ConnectionState.Open)
            {
                loLdcommon.gcErrormessage = StringTable.Get(1);
                return null;
            }

            var lotblprc = new DataTable();
            var lotblisinf = new DataTable();
            var lotblsety = new DataTable();
            var lotblnotpl = new DataTable();
            // Declared outside the try so the catch block can close a file left open by either
            // parser.
            StreamReader lorealDataReader = null;
            // Kept outside the try so the catch block can log the last SQL text that was
            // assembled.
            string lcsql = string.Empty;
            try
            {
                DataTable lotbl = new DataTable();
                // Every helper call is followed by the same test: its success is judged by the
                // first two characters of gcErrormessage matching a string-table code. A message
                // shorter than two characters makes Substring throw, which ends in the catch
                // block.
                lotbl = loLdcommon.getsetupparameters(1, 1);
                if (loLdcommon.gcErrormessage.Substring(0, 2) != StringTable.Get(21467))
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                    return null;
                }

                // Only one depository value is accepted; the error message appends the trimmed
                // value that was given.
                if (tcDepository.Trim() != StringTable.Get(1335884))
                {
                    loLdcommon.gcErrormessage =
                        StringTable.Get(7137893) +
                        tcDepository.Trim();
                    if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                    return null;
                }

                // The execution date must lie within the two dates in the first setup row, both
                // ends inclusive. An empty setup table makes Rows[0] throw.
                if (tdExecutiondate <
                        (Convert.ToDateTime(lotbl.Rows[0][StringTable.Get(1445558)])) ||
                    tdExecutiondate >
                    (Convert.ToDateTime(lotbl.Rows[0][StringTable.Get(1445581)])))
                {
                    loLdcommon.gcErrormessage = StringTable.Get(7138006);
                    if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                    return null;
                }

                // Only two exchange operations pass. The first later selects the fixed-width
                // parser, and the other the comma-separated parser.
                if (tcExchangeOperation.Trim() != StringTable.Get(3637))
                {
                    if (tcExchangeOperation.Trim() != StringTable.Get(21625))
                    {
                        loLdcommon.gcErrormessage = StringTable.Get(7138127);
                        if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                        return null;
                    }
                }

                if (string.IsNullOrEmpty(tcRcbdlfile))
                {
                    loLdcommon.gcErrormessage = StringTable.Get(7132288);
                    if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                    return null;
                }

                // The file must exist now; it is opened only after the master data loads.
                if (File.Exists(tcRcbdlfile) == false)
                {
                    loLdcommon.gcErrormessage = StringTable.Get(7132504) + tcRcbdlfile +
                                                StringTable.Get(443029);
                    if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                    return null;
                }

                const int lnSlipbookno = 5;

                var lotblsettlement = loAldeRia.getSettlementmaster(tnDatasessionid, lnSlipbookno, tcExchangecode, tcBooktypecode,
                    tnSettlement, DateTime.Now, loLdcommon);

                if (loLdcommon.gcErrormessage.Substring(0, 2) != StringTable.Get(21467))
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                    return null;
                }

                // A settlement lookup with no rows is an error, even though the rows themselves
                // are not used below.
                if (lotblsettlement.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = StringTable.Get(1172145);
                    if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                    return null;
                }

                var lcpath = string.Empty;
                // A blank path falls back to the system temp folder, and a missing folder is
                // created.
                if (tcFilepath.Trim() == "")
                {
                    lcpath = Path.GetTempPath();
                }
                else
                {
                    lcpath = tcFilepath.Trim();
                }
                if (Directory.Exists(lcpath) == false)
                {
                    var llcreatedir = loLdcommon.Createdirectory(lcpath);
                    // If Createdirectory fails, the method returns with whatever message that
                    // helper set.
                    if (llcreatedir == false) return null;
                }

                lotblprc = loAldeRia.getcompanylisttable(8, 1, StringTable.Get(2126206), StringTable.Get(619801), "", "",
                    loLdcommon);
                if (loLdcommon.gcErrormessage.Substring(0, 2) != StringTable.Get(21467))
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                    return null;
                }

                // Setting the primary key lets Rows.Find look up companies by the key the ISIN
                // rows carry. Duplicate key values would throw here.
                lotblprc.PrimaryKey = new[] {lotblprc.Columns[StringTable.Get(619801)]};

                // The ISIN master is filtered by the backend argument, so only ISINs for that
                // backend can match file rows.
                lotblisinf = loLdmasters.getIsinmaster(1, 1,
                    StringTable.Get(6496322), StringTable.Get(5262), StringTable.Get(5262), tcBackend, 1, loLdcommon);
                if (loLdcommon.gcErrormessage.Substring(0, 2) != StringTable.Get(21467))
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                    return null;
                }

                if (tcExchangeOperation.Trim() == StringTable.Get(3637))
                {
                    lcsql = string.Empty;
                    lcsql = StringTable.Get(7132588);
                    lcsql = lcsql + StringTable.Get(2120676);
                    lcsql = lcsql + StringTable.Get(2120552);
                    lcsql = lcsql + StringTable.Get(7132657);
                    lcsql = lcsql + StringTable.Get(1592319);
                    lcsql = lcsql + StringTable.Get(7132722);
                    lcsql = lcsql + StringTable.Get(7132785);
                    lcsql = lcsql + StringTable.Get(7132842);
                    lcsql = lcsql + StringTable.Get(7132907);
                    lcsql = lcsql + StringTable.Get(1444607);
                    lcsql = lcsql + StringTable.Get(537808);
                    lcsql = lcsql + StringTable.Get(537829);
                    // The adapter is stored on the shared session, replacing any adapter it held.
                    // Filling from this query gives lotblnotpl the columns that NewRow relies on
                    // below, and any rows the query returns come before the file rows.
                    loLdcommon.moDataadapter = new OracleDataAdapter(lcsql, loLdcommon.gcConn);
                    loLdcommon.moDataadapter.Fill(lotblnotpl);

                    lcsql = string.Empty;
                    lcsql = StringTable.Get(7132966);
                    lcsql = lcsql + StringTable.Get(7138220);
                    lcsql = lcsql + StringTable.Get(7133194);
                    lcsql = lcsql + StringTable.Get(7138265);
                    lcsql = lcsql + StringTable.Get(546439);
                    lcsql = lcsql + StringTable.Get(5093061);
                    lcsql = lcsql + StringTable.Get(7138338);
                    lcsql = lcsql + StringTable.Get(537808);
                    lcsql = lcsql + StringTable.Get(537829);
                    loLdcommon.moDataadapter = new OracleDataAdapter(lcsql, loLdcommon.gcConn);
                    // The same slip-entry query is used in both branches, so lotblsety has one
                    // layout whichever parser runs.
                    loLdcommon.moDataadapter.Fill(lotblsety);

                    var lcline = string.Empty;
                    // The file is read until Peek reports the end. Each line is fixed-width and
                    // must be at least 124 characters long; a shorter line makes Substring throw
                    // and aborts the whole import.
                    lorealDataReader = File.OpenText(tcRcbdlfile);

                    while (lorealDataReader.Peek() != -1)
                    {
                        lcline = lorealDataReader.ReadLine();
                        var lnbalance = 0.0;

                        // A line is kept only if characters 60–71 parse as a number and characters
                        // 108–123 are blank. Header, trailer and flagged lines drop out this way.
                        if (Double.TryParse(lcline.Substring(60, 12), out lnbalance) == false) continue;
                        if (string.IsNullOrEmpty(lcline.Substring(108, 16).Trim()) == false) continue;

                        var lotrow = lotblnotpl.NewRow();
                        // Fields are cut at fixed offsets: 0–6, 7–18 and 19–59. The 12-character
                        // field at 7 becomes the value later used for the ISIN lookup.
                        lotrow[StringTable.Get(533213)] = lcline.Substring(0, 7);
                        lotrow[StringTable.Get(576044)] = lcline.Substring(7, 12);
                        lotrow[StringTable.Get(3930441)] = lcline.Substring(19, 41);

                        if (Double.TryParse(lcline.Substring(60, 12), out lnbalance) == true)
                        {
                            // The status column starts with a fixed string-table value, and a
                            // marker is added to it later if no company matches.
                            lotrow[StringTable.Get(576063)] = Convert.ToDouble(lcline.Substring(60, 12));
                            lotrow[StringTable.Get(1444701)] = StringTable.Get(5262);
                        }
                        else
                        {
                            lotrow[StringTable.Get(576063)] = 0;
                            lotrow[StringTable.Get(1444701)] = StringTable.Get(7133784);
                        }
                        // The remaining slices cover 72–73, 74–77, 78–107 and 108–123. The last
                        // slice is always blank here because of the earlier filter.
                        lotrow[StringTable.Get(7133873)] = lcline.Substring(72, 2);
                        lotrow[StringTable.Get(7133890)] = lcline.Substring(74, 4);
                        lotrow[StringTable.Get(7133901)] = lcline.Substring(78, 30);
                        lotrow[StringTable.Get(6496442)] = lcline.Substring(108, 16);
                        lotblnotpl.Rows.Add(lotrow);
                    }

                    var iCount = 1;
                    // The loop walks every row, including any rows the query returned. A row with
                    // no ISIN match is left unchanged and produces no slip entry.
                    for (var iEachRowIt = 0; iEachRowIt <= lotblnotpl.Rows.Count - 1; iEachRowIt++)
                    {

                        var lotrowsProvair =
                            lotblisinf.Select(StringTable.Get(6496343) + lotblnotpl.Rows[iEachRowIt][StringTable.Get(576044)] +
                                              StringTable.Get(8864));

                        if (lotrowsProvair.Length > 0)
                        {
                            // Only the first ISIN match is used; its key finds the company in the
                            // keyed company table.
                            var oLrowCompany = lotblprc.Rows.Find(lotrowsProvair[0][StringTable.Get(619801)]);

                            if (oLrowCompany != null)
                            {
                                var lorowtoadd = lotblsety.NewRow();
                                // The slip entry stores the index of its source row, so the entry
                                // can be traced back to the lotblnotpl row.
                                lorowtoadd[StringTable.Get(7133918)] = iEachRowIt;
                                lorowtoadd[StringTable.Get(576044)] = lotblnotpl.Rows[iEachRowIt][StringTable.Get(576044)];
                                lorowtoadd[StringTable.Get(533213)] = lotrowsProvair[0][StringTable.Get(619801)];
                                lorowtoadd[StringTable.Get(2121841)] = oLrowCompany[StringTable.Get(2738125)];
                                lorowtoadd[StringTable.Get(576063)] = lotblnotpl.Rows[iEachRowIt][StringTable.Get(576063)];
                                lorowtoadd[StringTable.Get(2121748)] = StringTable.Get(5262);
                                lotblsety.Rows.Add(lorowtoadd);
                            }
                            else
                            {
                                // A row whose ISIN is known but whose company is missing keeps its
                                // place, and a string-table marker is appended to its trimmed
                                // status.
                                lotblnotpl.Rows[iEachRowIt][StringTable.Get(1444701)] =
                                    lotblnotpl.Rows[iEachRowIt][StringTable.Get(1444701)].ToString().Trim() + StringTable.Get(7134205);
                            }
                        }
                        iCount++;
                    }
                }
                else
                {
                    lcsql = string.Empty;
                    lcsql = StringTable.Get(6361188);
                    lcsql = lcsql + StringTable.Get(7134530);
                    lcsql = lcsql + StringTable.Get(7134595);
                    lcsql = lcsql + StringTable.Get(7134636);
                    lcsql = lcsql + StringTable.Get(537321);
                    lcsql = lcsql + StringTable.Get(6360154);
                    lcsql = lcsql + StringTable.Get(2120676);
                    lcsql = lcsql + StringTable.Get(2120552);
                    lcsql = lcsql + StringTable.Get(7134701);
                    lcsql = lcsql + StringTable.Get(7134750);
                    lcsql = lcsql + StringTable.Get(7134807);
                    lcsql = lcsql + StringTable.Get(7134880);
                    lcsql = lcsql + StringTable.Get(7131871);
                    lcsql = lcsql + StringTable.Get(1444607);
                    lcsql = lcsql + StringTable.Get(537808);
                    lcsql = lcsql + StringTable.Get(537829);

                    loLdcommon.moDataadapter = new OracleDataAdapter(lcsql, loLdcommon.gcConn);
                    // A different query supplies the columns for the comma-separated layout.
                    loLdcommon.moDataadapter.Fill(lotblnotpl);

                    lcsql = string.Empty;
                    lcsql = StringTable.Get(7132966);
                    lcsql = lcsql + StringTable.Get(7138220);
                    lcsql = lcsql + StringTable.Get(7133194);
                    lcsql = lcsql + StringTable.Get(7138265);
                    lcsql = lcsql + StringTable.Get(546439);
                    lcsql = lcsql + StringTable.Get(5093061);
                    lcsql = lcsql + StringTable.Get(7138338);
                    lcsql = lcsql + StringTable.Get(537808);
                    lcsql = lcsql + StringTable.Get(537829);
                    loLdcommon.moDataadapter = new OracleDataAdapter(lcsql, loLdcommon.gcConn);
                    loLdcommon.moDataadapter.Fill(lotblsety);


                    var lcnotionalpooltype = string.Empty;

                    // The book type chooses which pool-type text a file row must carry. An
                    // unrecognised book type maps to an empty string, so only rows whose second
                    // field is blank pass the filter below.
                    var lcbooktypecode = tcBooktypecode.Trim();
                    if (lcbooktypecode == StringTable.Get(6132426) ||
                        lcbooktypecode == StringTable.Get(6132431))
                    {
                        lcnotionalpooltype = StringTable.Get(21625);
                    }
                    else if (lcbooktypecode == StringTable.Get(2126661))
                    {
                        lcnotionalpooltype = StringTable.Get(2126666);
                    }
                    else if (lcbooktypecode == StringTable.Get(7135085))
                    {
                        lcnotionalpooltype = StringTable.Get(998947);
                    }
                    else if (lcbooktypecode == StringTable.Get(529799))
                    {
                        lcnotionalpooltype = StringTable.Get(7138401);
                    }
                    else if (lcbooktypecode == StringTable.Get(529804))
                    {
                        lcnotionalpooltype = StringTable.Get(2355394);
                    }
                    else if (lcbooktypecode == StringTable.Get(529809))
                    {
                        lcnotionalpooltype = StringTable.Get(7135105);
                    }
                    else if (lcbooktypecode == StringTable.Get(2355809))
                    {
                        lcnotionalpooltype = StringTable.Get(2355361);
                    }
                    else
                    {
                        lcnotionalpooltype = "";
                    }


                    var iCount = 1;
                    lorealDataReader = File.OpenText(tcRcbdlfile);
                    // The first line is read and discarded as a header. A file with only a header
                    // produces no rows.
                    var oBReload = lorealDataReader.ReadLine();
                    while (lorealDataReader.Peek() != -1)
                    {
                        var lnbalance = 0.0;
                        // Fields are split on every comma, with no quoting. A row with fewer
                        // fields than are indexed below, up to field 8 or field 10, throws and
                        // aborts the run.
                        var strAll = lorealDataReader.ReadLine().Split(',');

                        // Rows must match the pool type in field 1 and the depository in field 8;
                        // the field is trimmed, but the argument is compared as given. Field 2
                        // must equal the settlement, and Convert.ToInt32 throws on a non-integer
                        // there.
                        if (Convert.ToString(strAll[1]).Trim() != lcnotionalpooltype) continue;
                        if (Convert.ToString(strAll[8]).Trim() != tcDepository) continue;
                        if (Convert.ToInt32(strAll[2]) != tnSettlement) continue;

                        // The file type decides which field must hold a number: field 7 for the
                        // one matched type, and field 10 for every other type. A row whose chosen
                        // field does not parse is skipped.
                        if (tcFiletype == StringTable.Get(7135359))
                        {
                            if (!Double.TryParse(strAll[7], out lnbalance)) continue;
                        }
                        else
                        {
                            if (!Double.TryParse(strAll[10], out lnbalance)) continue;
                        }

                        var lotrow = lotblnotpl.NewRow();
                        lotrow[StringTable.Get(1444701)] = StringTable.Get(5262);
                        lotrow[StringTable.Get(2121841)] = StringTable.Get(5262);
                        lotrow[StringTable.Get(6361312)] = strAll[0];
                        lotrow[StringTable.Get(21543)] = strAll[1];

                        if (Double.TryParse(strAll[2], out lnbalance))
                        {
                            lotrow[StringTable.Get(23093)] = strAll[2];
                            if (Convert.ToInt32(strAll[2]) != tnSettlement)
                            {
                                lotrow[StringTable.Get(1444701)] = StringTable.Get(7135110);
                            }
                        }
                        else
                        {
                            lotrow[StringTable.Get(23093)] = 0;
                            lotrow[StringTable.Get(1444701)] = StringTable.Get(7135177);
                        }


                        // Field 6 goes into the column the ISIN lookup reads later; fields 3–5 are
                        // copied as text.
                        lotrow[StringTable.Get(5906399)] = strAll[3];
                        lotrow[StringTable.Get(443551)] = strAll[4];
                        lotrow[StringTable.Get(443566)] = strAll[5];
                        lotrow[StringTable.Get(576044)] = strAll[6];

                        if (Double.TryParse(strAll[7], out lnbalance))
                        {
                            lotrow[StringTable.Get(7135254)] = strAll[7];
                        }
                        else
                        {
                            lotrow[StringTable.Get(7135254)] = 0;
                            lotrow[StringTable.Get(1444701)] = StringTable.Get(7135277);
                        }

                        lotrow[StringTable.Get(7135348)] = strAll[8];
                        // For the matched file type, fields 9 and 10 are not read; their columns
                        // get the default string and 0.
                        if (tcFiletype == StringTable.Get(7135359))
                        {
                            lotrow[StringTable.Get(7135368)] = StringTable.Get(5262);
                            lotrow[StringTable.Get(7135393)] = 0;
                        }
                        else
                        {
                            lotrow[StringTable.Get(7135368)] = strAll[9];
                            if (Double.TryParse(strAll[10], out lnbalance))
                            {
                                lotrow[StringTable.Get(7135393)] = strAll[10];
                            }
                            else
                            {
                                lotrow[StringTable.Get(7135393)] = 0;
                                lotrow[StringTable.Get(1444701)] = StringTable.Get(7135408);
                            }
                        }

                        // The sequence column is the settlement plus the running count of accepted
                        // rows. For example, with settlement 1234, the first row kept gets 1235
                        // and the third gets 1237.
                        lotrow[StringTable.Get(7132154)] = tnSettlement + iCount;
                        lotblnotpl.Rows.Add(lotrow);
                        iCount = iCount + 1;
                    }

                    iCount = 1;
                    // Works like the fixed-width matching, but it also writes the company value
                    // back into the file row. The quantity comes from the column that held field 7
                    // or field 10, following the same file-type choice.
                    for (var iEachRowIt = 0; iEachRowIt <= lotblnotpl.Rows.Count - 1; iEachRowIt++)
                    {
                        var lotrowsProvair =
                            lotblisinf.Select(StringTable.Get(6496343) + lotblnotpl.Rows[iEachRowIt][StringTable.Get(576044)] +
                                              StringTable.Get(8864));

                        if (lotrowsProvair.Length > 0)
                        {
                            var oLrowCompany = lotblprc.Rows.Find(lotrowsProvair[0][StringTable.Get(619801)]);

                            if (oLrowCompany != null)
                            {
                                lotblnotpl.Rows[iEachRowIt][StringTable.Get(2121841)] = oLrowCompany[StringTable.Get(2738125)];

                                var lorowtoadd = lotblsety.NewRow();
                                lorowtoadd[StringTable.Get(7133918)] = iEachRowIt;
                                lorowtoadd[StringTable.Get(576044)] = lotblnotpl.Rows[iEachRowIt][StringTable.Get(576044)];
                                lorowtoadd[StringTable.Get(533213)] = lotrowsProvair[0][StringTable.Get(619801)];
                                lorowtoadd[StringTable.Get(2121841)] = oLrowCompany[StringTable.Get(2738125)];

                                if (tcFiletype == StringTable.Get(7135359))
                                {
                                    lorowtoadd[StringTable.Get(576063)] = lotblnotpl.Rows[iEachRowIt][StringTable.Get(7135254)];
                                }
                                else
                                {
                                    lorowtoadd[StringTable.Get(576063)] = lotblnotpl.Rows[iEachRowIt][StringTable.Get(7135393)];
                                }

                                lorowtoadd[StringTable.Get(2121748)] = StringTable.Get(5262);
                                lotblsety.Rows.Add(lorowtoadd);
                            }
                            else
                            {
                                lotblnotpl.Rows[iEachRowIt][StringTable.Get(1444701)] =
                                    lotblnotpl.Rows[iEachRowIt][StringTable.Get(1444701)].ToString().Trim() + StringTable.Get(7134205);
                            }
                        }
                        iCount = iCount + 1;
                    }
                }

                DataRow[] lotrows = null;

                var lotSlipBookfmt = new DataTable();
                // Slip-book counters are read from the XML file into memory. The increments below
                // change only this in-memory table, never the file.
                lotSlipBookfmt.ReadXml(tcSlipbookxmlfile);

                var lccommand = loLdcommon.gcConn.CreateCommand();
                OracleTransaction lctransaction = null;

                var oCExchangeBook = StringTable.Get(7138406);
                var lnlastslipno = 0;
                var lnrequiredslipnos = 0;
                var lclastslipalphakey = string.Empty;
                var lbslipnoupdated = false;

                // Candidate slip books are those for the given depository, a fixed exchange-book
                // value and the exchange code, in the order the file lists them.
                lotrows =
                    lotSlipBookfmt.Select(StringTable.Get(7138411) + tcDepository + StringTable.Get(7138434) +
                                          oCExchangeBook + StringTable.Get(2125115) + tcExchangecode +
                                          StringTable.Get(8864));

                for (var icnt = 0; icnt <= lotrows.Length - 1; icnt++)
                {
                    // The first book that still has room is taken: its counter plus its base value
                    // must not exceed its limit. For example, with base 1000, counter 4 and limit
                    // 1010, 1004 ≤ 1010 passes, the counter becomes 5, and the slip number is
                    // 1005.
                    if (Convert.ToInt32(lotrows[icnt][StringTable.Get(2124558)]) +
                        Convert.ToInt32(lotrows[icnt][StringTable.Get(2127215)]) <= Convert.ToInt32(lotrows[icnt][StringTable.Get(7138469)]))
                    {
                        lotrows[icnt][StringTable.Get(2124558)] = Convert.ToInt32(lotrows[icnt][StringTable.Get(2124558)]) + 1;
                        // The chosen book also gives the batch size used when deciding to take
                        // another slip number.
                        lnrequiredslipnos = Convert.ToInt32(lotrows[icnt][StringTable.Get(7138498)]);

                        lccommand.CommandType = CommandType.Text;
                        lctransaction = null;
                        // The counter update runs in its own transaction, committed at once, so it
                        // stays saved even if a later step fails.
                        lctransaction = loLdcommon.gcConn.BeginTransaction();
                        lccommand.Transaction = lctransaction;
                        lccommand.CommandText = StringTable.Get(2124569);
                        lccommand.CommandText += StringTable.Get(2124727);
                        lccommand.CommandText += StringTable.Get(2124881);

                        lccommand.Parameters.Clear();
                        // The update is bound to the new counter, the session's firm number and
                        // the book row's identifying columns.
                        lccommand.Parameters.Add(StringTable.Get(1593930), lotrows[icnt][StringTable.Get(2124558)]);
                        lccommand.Parameters.Add(StringTable.Get(532319), loLdcommon.gcFirmnumber);
                        lccommand.Parameters.Add(StringTable.Get(532338), lotrows[icnt][StringTable.Get(21543)]);
                        lccommand.Parameters.Add(StringTable.Get(532357), lotrows[icnt][StringTable.Get(2125029)]);
                        lccommand.Parameters.Add(StringTable.Get(532376), lotrows[icnt][StringTable.Get(2125052)]);
                        lccommand.Parameters.Add(StringTable.Get(2125071), lotrows[icnt][StringTable.Get(21448)]);

                        lbslipnoupdated = true;
                        lccommand.ExecuteNonQuery();
                        lctransaction.Commit();

                        // The slip number is computed after the increment, so it is base plus the
                        // new counter value.
                        lnlastslipno = Convert.ToInt32(lotrows[icnt][StringTable.Get(2127215)]) +
                                       Convert.ToInt32(lotrows[icnt][StringTable.Get(2124558)]);
                        lclastslipalphakey = Convert.ToString(lotrows[icnt][StringTable.Get(2121748)]);
                        break;
                    }
                }

                // If no book had room, the error names the depository, exchange book and exchange,
                // and nothing is written.
                if (lbslipnoupdated == false)
                {
                    loLdcommon.gcErrormessage = StringTable.Get(7138529) + tcDepository +
                                                StringTable.Get(7138626) + oCExchangeBook + StringTable.Get(7138655) +
                                                tcExchangecode + StringTable.Get(5262);

                    if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                    return null;
                }

                // These five lists run in parallel, one element per slip entry at the same index.
                // They become the array-bound parameters below, so they must stay the same length.
                var lslipArrayinstno = new List<string>();
                var lsquantityArray = new List<double>();
                var lstransactiontypearray = new List<string>();
                var lslipnoarray = new List<int>();
                var lsslipalphaarray = new List<string>();

                var slilpcounter = 0;
                // Each entry gets the current slip number and alpha key. When the running count
                // equals the batch size of the book last taken, another number is drawn the same
                // way and used for the entries that follow. A batch size of 0 never matches, so
                // all entries share one slip.
                for (var i = 0; i <= lotblsety.Rows.Count - 1; i++)
                {
                    lotblsety.Rows[i][StringTable.Get(7138684)] = lnlastslipno;
                    lotblsety.Rows[i][StringTable.Get(2121748)] = lclastslipalphakey;

                    lslipArrayinstno.Add(Convert.ToString(lotblsety.Rows[i][StringTable.Get(533213)]));
                    lsquantityArray.Add(Convert.ToDouble(lotblsety.Rows[i][StringTable.Get(576063)]));
                    lstransactiontypearray.Add(Convert.ToString(lotblsety.Rows[i][StringTable.Get(576044)]));
                    lslipnoarray.Add(Convert.ToInt32(lnlastslipno));
                    lsslipalphaarray.Add(Convert.ToString(lclastslipalphakey));

                    slilpcounter++;
                    if (slilpcounter == lnrequiredslipnos)
                    {
                        lbslipnoupdated = false;
                        lotrows =
                            lotSlipBookfmt.Select(StringTable.Get(7138411) + tcDepository + StringTable.Get(7138434) +
                                                  oCExchangeBook + StringTable.Get(2125115) + tcExchangecode + StringTable.Get(8864));
                        for (var icnt = 0; icnt <= lotrows.Length - 1; icnt++)
                        {
                            if (Convert.ToInt32(lotrows[icnt][StringTable.Get(2124558)]) + 
                                    Convert.ToInt32(lotrows[icnt][StringTable.Get(2127215)]) <= Convert.ToInt32(lotrows[icnt][StringTable.Get(7138469)]))
                            {
                                lotrows[icnt][StringTable.Get(2124558)] = Convert.ToInt32(lotrows[icnt][StringTable.Get(2124558)]) + 1;
                                lnrequiredslipnos = Convert.ToInt32(lotrows[icnt][StringTable.Get(7138498)]);

                                lccommand.CommandType = CommandType.Text;
                                lctransaction = null;
                                lctransaction = loLdcommon.gcConn.BeginTransaction();
                                lccommand.Transaction = lctransaction;
                                lccommand.CommandText = StringTable.Get(2124569);
                                lccommand.CommandText += StringTable.Get(2124727);
                                lccommand.CommandText += StringTable.Get(2124881);

                                lccommand.Parameters.Clear();
                                lccommand.Parameters.Add(StringTable.Get(1593930), lotrows[icnt][StringTable.Get(2124558)]);
                                lccommand.Parameters.Add(StringTable.Get(532319), loLdcommon.gcFirmnumber);
                                lccommand.Parameters.Add(StringTable.Get(532338), lotrows[icnt][StringTable.Get(21543)]);
                                lccommand.Parameters.Add(StringTable.Get(532357), lotrows[icnt][StringTable.Get(2125029)]);
                                lccommand.Parameters.Add(StringTable.Get(532376), lotrows[icnt][StringTable.Get(2125052)]);
                                lccommand.Parameters.Add(StringTable.Get(2125071), lotrows[icnt][StringTable.Get(21448)]);

                                lbslipnoupdated = true;
                                lccommand.ExecuteNonQuery();
                                lctransaction.Commit();

                                lnlastslipno = Convert.ToInt32(lotrows[icnt][StringTable.Get(2127215)]) +
                                               Convert.ToInt32(lotrows[icnt][StringTable.Get(2124558)]);
                                lclastslipalphakey = Convert.ToString(lotrows[icnt][StringTable.Get(2121748)]);
                                break;
                            }
                        }
                        // Running out of book room partway through returns null. Counter updates
                        // already committed stay saved, and no entries are written.
                        if (lbslipnoupdated == false)
                        {
                            loLdcommon.gcErrormessage = StringTable.Get(7138529) + tcDepository +
                                                        StringTable.Get(7138626) + oCExchangeBook + StringTable.Get(7138655) +
                                                        tcExchangecode + StringTable.Get(5262);

                            if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                            return null;
                        }
                    }
                }

                lccommand.CommandType = CommandType.Text;
                // Both statements below share this one transaction, committed only after both have
                // run. With no entries, the transaction is opened and committed with nothing
                // executed.
                lctransaction = loLdcommon.gcConn.BeginTransaction();
                lccommand.Transaction = lctransaction;

                if (lslipArrayinstno.Count > 0)
                {
                    // The first statement is bound to the firm, exchange code, book type and
                    // settlement, the same keys the entries are written under.
                    lccommand.CommandText = StringTable.Get(7138699);
                    lccommand.CommandText += StringTable.Get(7138847);
                    lccommand.CommandText += StringTable.Get(7138989);

                    lccommand.Parameters.Clear();
                    lccommand.Parameters.Add(StringTable.Get(532319), loLdcommon.gcFirmnumber);
                    lccommand.Parameters.Add(StringTable.Get(532338), tcExchangecode);
                    lccommand.Parameters.Add(StringTable.Get(532357), tcBooktypecode);
                    lccommand.Parameters.Add(StringTable.Get(532376), tnSettlement);
                    lccommand.ExecuteNonQuery();

                    lcsql = string.Empty;
                    lcsql = StringTable.Get(7139068);
                    // Firm, exchange, book type, settlement and the execution date, formatted with
                    // a string-table pattern, are concatenated into the SQL text itself, not bound
                    // as parameters.
                    lcsql = lcsql + StringTable.Get(7139242) +
                            StringTable.Get(7139343) + loLdcommon.gcFirmnumber +
                            StringTable.Get(620744) + tcExchangecode + StringTable.Get(620744) + tcBooktypecode + StringTable.Get(620739) + tnSettlement + StringTable.Get(7139362) + tdExecutiondate.ToString(StringTable.Get(1989)) + StringTable.Get(4332958) + StringTable.Get(7139383);
                    lccommand.CommandText = lcsql;
                    lccommand.CommandType = CommandType.Text;
                    // BindByName matches the parameters by name, not by position. ArrayBindCount
                    // makes the statement run once per entry, using the i-th element of each
                    // array. More than 32,767 entries overflow Convert.ToInt16 and end in the
                    // catch block.
                    lccommand.BindByName = true;
                    lccommand.ArrayBindCount = Convert.ToInt16(lslipArrayinstno.Count());

                    // The first two array parameters are fixed-width Char columns of 10 and 12
                    // characters.
                    var param1In = new OracleParameter(StringTable.Get(7139500), OracleDbType.Char, 10, ParameterDirection.Input);
                    var param2In = new OracleParameter(StringTable.Get(7139525), OracleDbType.Char, 12, ParameterDirection.Input);
                    var param3In = new OracleParameter(StringTable.Get(7139548), OracleDbType.Double);
                    var param4In = new OracleParameter(StringTable.Get(7139571), OracleDbType.NChar);
                    var param5In = new OracleParameter(StringTable.Get(7139590), OracleDbType.Char);

                    param1In.Value = lslipArrayinstno.ToArray();
                    param2In.Value = lstransactiontypearray.ToArray();
                    param3In.Value = lsquantityArray.ToArray();
                    param4In.Value = lslipnoarray.ToArray();
                    param5In.Value = lsslipalphaarray.ToArray();

                    lccommand.Parameters.Clear();
                    lccommand.Parameters.Add(param1In);
                    lccommand.Parameters.Add(param2In);
                    lccommand.Parameters.Add(param3In);
                    lccommand.Parameters.Add(param4In);
                    lccommand.Parameters.Add(param5In);
                    lccommand.ExecuteNonQuery();
                }

                // The commit comes only after both statements succeed. The file reader is closed
                // next, because it stayed open through the database work.
                if (lctransaction != null) lctransaction.Commit();

                if (lorealDataReader != null) lorealDataReader.Close();

                // The success message is a string-table prefix followed by the number of parsed
                // rows, counting any rows the query returned as well as those from the file.
                loLdcommon.gcErrormessage =
                    StringTable.Get(23245) + lotblnotpl.Rows.Count;

                if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                tblNotpltopl = lotblsety;
                return lotblnotpl;
            }
            catch (Exception ex)
            {
                var iLineNumber = 0;
                // When the pattern matches past the start of the stack trace, the text six
                // characters after the marker's first occurrence is parsed as the line number;
                // otherwise the line number stays 0.
                if (Regex.IsMatch(ex.StackTrace, StringTable.Get(23252)))
                {
                    if (Regex.Match(ex.StackTrace, StringTable.Get(23252)).Index > 0)
                        iLineNumber = Convert.ToInt32(
                            ex.StackTrace.Substring(ex.StackTrace.IndexOf(StringTable.Get(23263), 0) + 6));
                }
                // The message combines the exception text, the method name and that line number,
                // and replaces whatever status was set before.
                loLdcommon.gcErrormessage = StringTable.Get(23276) + ex.Message + Environment.NewLine + StringTable.Get(23323) +
                                            MethodBase.GetCurrentMethod().Name + StringTable.Get(218294) + iLineNumber;

                // The log records the last SQL text assembled, so a failure in the parsing loops
                // still shows the most recent query built.
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcsql);

                // The reader and connection are closed on the error path too, and both outputs end
                // null, since tblNotpltopl is only set just before the successful return.
                if (lorealDataReader != null) lorealDataReader.Close();
                if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();

                tcFiletoimport = null;
                return null;
            }
        }
    }
}
