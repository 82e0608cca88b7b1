/*
 * Reads pending delivery rows from an XML file and writes one or more fixed-layout instruction
 * files, returning a table with one path per file. Row 0 of the XML drives the exchange
 * parameters, the slip book lookup and the run's slip number. A format 1 block writes grouped
 * files, an actual pay-in block queries the database and writes its own files, and at most one of
 * three DP-specific format 0 blocks may add more. Blocks that need a transaction number take it
 * from the in-memory slip book row and commit the raised counter before opening their file. All
 * blocks share one writer variable and the caller's connection.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;

namespace dematInstructions
{
    public partial class deminst
    {
        /// <summary>
        /// Builds the instruction files for one run of pending deliveries and returns a table with
        /// one row per file path written. On any failure it returns null, puts the reason in
        /// gcErrormessage and closes the shared connection. Several blocks below can each add
        /// files, so a single call may return paths from more than one format.
        /// </summary>
        public DataTable ExportEarlyPayin(Ldcommon.ldclasslibrary loLdcommon,Ldcommon.ldclasslibrary loAldeRia, String tcFilepath,
            String tcDelPosXmlFile, String tcDpid, int tnSpeedeformat,int tnActualpayin, int tnDirectexport,DateTime tdExecutiondate, int tnNsdledpm,string tcDepository,int tnTransnet
           , DateTime tdPreviousexecutiondate)
        {
            // Holds the last SQL text assembled. The catch hands it to the error log, so a failure
            // inside the pay-in step logs the whole statement built for it, while an earlier
            // failure logs the result-shape query.
            string lcSql = string.Empty;

            // Gets one path row for each file opened by any block. Early exits and the catch
            // discard it by returning null instead.
            DataTable loDatatable = new DataTable();
            DataTable loDeliveryTrans = new DataTable();
            DataTable loExchangePara = new DataTable();
            DataTable loslipbookdt = new DataTable();
            DataTable ExportDataset = new DataTable();
            // The single value handed back. Every early exit sets it to null before returning it,
            // so callers tell success from failure by testing for null and reading gcErrormessage.
            DataTable loExchangeExport = null;

            string lcFilePath = string.Empty;
            // A single writer variable serves every block. Each block closes the current file
            // before it assigns a new writer, and the catch closes whatever file was open when the
            // exception hit, so no file handle outlives the call.
            StreamWriter loStreamWriter= null;
            bool lbcreatedir = false;

            string lcOutFileName = string.Empty;
            string lcSpeednumber = string.Empty;
            string lcExchange = string.Empty;
            string lcSegment = string.Empty;
            string lcStatusFilter = string.Empty;
            string lcClientCode = string.Empty;
            string lcSeekSlipNumber = string.Empty;
            string lcStockExchEpdmId = string.Empty;
            string lcCmCode = string.Empty;
            string lcReferenceNumber = string.Empty;
            string lcActualPayin = string.Empty;
            string lcSettlementSuffix = string.Empty;
            string lsq = string.Empty;

            // The transaction number printed at the start of the header, detail and trailer lines
            // of the file being written. Blocks first set it to 1 and then overwrite it from the
            // slip book, so the 1 never reaches a file.
            int lnTransSequence = 0;
            // The record count written into a header. Most blocks read it from the count column
            // _7717736 of a group's first row. One block counts the rows, the pay-in file uses the
            // query's row total, and the 75-record layout reduces it as files fill up.
            int lnSpeedeSequence = 0;
            int lnRecordNumber = 0;
            int lnSettlementNo = 0;
            // Counts files only in the 75-record layout, where it becomes a two-digit part of each
            // file name.
            int lnFileCount = 0;
            int lnRecordsInFile = 0;
            // Row index for whichever table a block is writing. Each block sets it back to 0
            // before its loop, because the block before it leaves it at that table's row count.
            int lox = 0;
            int loi = 0;
            // An int despite its prefix: row 0's slip number, converted once and used for the slip
            // field of every detail line in the run.
            int lcSlipNumber = 0;
            // Starts at 0 and is reset with each new grouped file. The pay-in block and the
            // 75-record block never add to it.
            double lnTotalQty = 0;
            DataRow loSearchRow;
            DataRow loFilerow;
            // Made from gcConn before the try, so gcConn must already hold a connection object. A
            // failure at this point is not handled by the catch below.
            OracleCommand cmd = loLdcommon.gcConn.CreateCommand();
            OracleTransaction loTrans = null;

            try
            {
                // DataTable.ReadXml cannot infer a schema, so the XML must carry its own schema or
                // this call throws into the catch. Every column name used below must be defined by
                // that schema.
                loDeliveryTrans = new DataTable();
                // The delivery rows come from the XML file. Row 0 supplies the exchange, segment,
                // settlement and slip number for the whole run. An empty file makes every Rows[0]
                // access throw, which the catch turns into a null result.
                loDeliveryTrans.ReadXml(tcDelPosXmlFile);

                // This query only gives the shape of the result table. Each file created later is
                // added to it as a row whose path column is set.
                lcSql = ldAppResource._7139684;
                // The adapter lives on the shared session object and is replaced before every fill
                // in this method, so afterwards it refers to the last query run.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                // Fill opens a closed connection itself and closes it again afterwards.
                // BeginTransaction, used for every slip counter update below, does not do this, so
                // format 1 and the DP-specific blocks need gcConn to be open already when the
                // method is called.
                loLdcommon.moDataadapter.Fill(loDatatable);

                lcFilePath = string.Empty;

                // A blank path falls back to the temp folder. The file name is appended to this
                // path with no separator added, so a supplied path must already end with one.
                if (string.IsNullOrWhiteSpace(tcFilepath))
                {
                    // GetTempPath returns a path that already ends with a directory separator, so
                    // the names added later join it directly.
                    lcFilePath = System.IO.Path.GetTempPath();
                }
                else
                {
                    lcFilePath = tcFilepath.Trim();
                }

                // If the folder cannot be created, stop before any slip counter is consumed.
                lbcreatedir = loLdcommon.Createdirectory(lcFilePath);

                if(lbcreatedir==false)
                {
                    loLdcommon.gcErrormessage = ldAppResource._1592531;

                    // Every early exit closes gcConn if it is open. After a null result the caller
                    // must reopen the connection before using the session again.
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();

                    loExchangeExport = null;
                    return loExchangeExport;
                }


                loExchangePara = new DataTable();

                // Exchange parameters are read for row 0's exchange and segment only. Every later
                // header uses Rows[0] of this table.
                loExchangePara = loAldeRia.getExchangeparameter(1, 0, string.Empty,
                    string.Empty, ldAppResource._619818, string.Empty, Convert.ToString(loDeliveryTrans.Rows[0][ldAppResource._21448])
                    , Convert.ToString(loDeliveryTrans.Rows[0][ldAppResource._21604]).Trim(), loLdcommon);

                // Helpers report success through the first two characters of gcErrormessage. A
                // message shorter than two characters makes Substring throw, and the catch handles
                // that.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != ldAppResource._21467)
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();

                    loExchangeExport = null;
                    return loExchangeExport;
                }

                // Slip books are loaded once. Counter updates below change both this in-memory
                // copy and the database, so repeated lookups in one run see the raised counter.
                loslipbookdt = new DataTable();
                loslipbookdt = loAldeRia.getslipbook(1, 0, ldAppResource._7717706, "", "", loLdcommon);

                // getslipbook reports through gcErrormessage like getExchangeparameter. A failure
                // here returns before any counter is raised or any file is opened, so nothing
                // needs undoing.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != ldAppResource._21467)
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();

                    loExchangeExport = null;
                    return loExchangeExport;
                }

                // The four-column key is what lets Rows.Find work below. The values passed to Find
                // must follow this same column order and match the column types.
                loslipbookdt.PrimaryKey = new DataColumn[4] { loslipbookdt.Columns[ldAppResource._21448],
                                          loslipbookdt.Columns[ldAppResource._21543],
                                          loslipbookdt.Columns[ldAppResource._2125052],
                                          loslipbookdt.Columns[ldAppResource._2125029]};

                // Exchange, segment and slip number come from row 0 and serve the whole run. The
                // exchange is spliced into the pay-in queries, the segment picks a code in the
                // _2123746 layout, and the slip number feeds every slip field.
                lcExchange = Convert.ToString(loDeliveryTrans.Rows[0][ldAppResource._21448]);
                lcSegment = Convert.ToString(loDeliveryTrans.Rows[0][ldAppResource._21604]);
                // Convert.ToInt32 throws on a blank or non-numeric slip value. That happens before
                // any counter moves, so the catch returns null with nothing written.
                lcSlipNumber = Convert.ToInt32(loDeliveryTrans.Rows[0][ldAppResource._23093]);
                // A fixed resource value, spliced twice into whichever pay-in query is built.
                lcStatusFilter = ldAppResource._7506737;
                lsq = string.Empty;
                loi = 0;
                lcSeekSlipNumber = string.Empty;
                lcOutFileName = string.Empty;
                lcActualPayin = string.Empty;
                lnTransSequence = 0;
                lnSpeedeSequence = 0;
                lnTotalQty = 0;
                lnRecordNumber = 0;
                lcReferenceNumber = string.Empty;

                // Format 1 writes one file per value of the grouping column (_23580), each with a
                // header, detail lines and a trailer carrying the quantity total.
                if (tnSpeedeformat == 1)
                {
                    lnTransSequence = 1;


                    // The slip book row is looked up by row 0's exchange plus fixed values. If it
                    // is missing, the run stops before any file is opened.
                    loSearchRow = loslipbookdt.Rows.Find(new object[4] { Convert.ToString(loDeliveryTrans.Rows[0][ldAppResource._21448]),
                                                                         ldAppResource._1335893, ldAppResource._2127113,1});
                    if (loSearchRow == null)
                    {
                        loLdcommon.gcErrormessage = ldAppResource._2127118;
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                            loLdcommon.gcConn.Close();

                        loExchangeExport = null;
                        return loExchangeExport;
                    }

                    // The transaction number is the book's start value plus its used count, and
                    // then the used count goes up by one. Example: start 1000 and used 4 give
                    // 1004, and used becomes 5.
                    lnTransSequence = Convert.ToInt32(loSearchRow[ldAppResource._2127215]) + Convert.ToInt32(loSearchRow[ldAppResource._2124558]);
                    // The raised count is what the first parameter below sends, so the table and
                    // the in-memory row hold the same value once the commit succeeds.
                    loSearchRow[ldAppResource._2124558] = Convert.ToInt32(loSearchRow[ldAppResource._2124558]) + 1;

                    //Update slip

                    cmd.CommandType = CommandType.Text;

                    // Only the counter update runs inside this transaction, and it is committed
                    // before the file is written. If the run fails later, the number stays used.
                    loTrans = loLdcommon.gcConn.BeginTransaction();
                    cmd.Transaction = loTrans;

                    // The update statement is three resource fragments joined in order. Its
                    // placeholders must match the six parameters added below in number and order.
                    cmd.CommandText = ldAppResource._2127248;
                    cmd.CommandText += ldAppResource._2127406;
                    cmd.CommandText += ldAppResource._2127562;

                    // Parameters are cleared first because the same command object is reused for
                    // every counter update in this method.
                    cmd.Parameters.Clear();
                    // OracleCommand binds by position unless BindByName is set, and it is not set
                    // on this command. The order of these six Add calls must therefore follow the
                    // order of the placeholders in the statement text.
                    cmd.Parameters.Add(ldAppResource._2127714, Convert.ToDouble(loSearchRow[ldAppResource._2124558]));
                    cmd.Parameters.Add(ldAppResource._532319, loLdcommon.gcFirmnumber);
                    // Key values are converted to the types the statement is given: text for
                    // _21543, _2125052 and _21448, and double for _2125029. The count also goes in
                    // as a double, and the firm number goes in as held on the session.
                    cmd.Parameters.Add(ldAppResource._532338, Convert.ToString(loSearchRow[ldAppResource._21543]));
                    cmd.Parameters.Add(ldAppResource._532357, Convert.ToDouble(loSearchRow[ldAppResource._2125029]));
                    cmd.Parameters.Add(ldAppResource._532376, Convert.ToString(loSearchRow[ldAppResource._2125052]));
                    cmd.Parameters.Add(ldAppResource._2125071, Convert.ToString(loSearchRow[ldAppResource._21448]));

                    cmd.ExecuteNonQuery();
                    loTrans.Commit();

                    // The file name is built from row 0's grouping code, settlement and segment
                    // plus the execution date. Two runs with the same values write to the same
                    // path, because StreamWriter overwrites it.
                    lcSpeednumber = ldAppResource._613423 + Convert.ToString(loDeliveryTrans.Rows[0][ldAppResource._23580]).Trim() +
                                ldAppResource._588692 + Convert.ToString(loDeliveryTrans.Rows[0][ldAppResource._23093]) +
                                ldAppResource._588692 + Convert.ToString(loDeliveryTrans.Rows[0][ldAppResource._21604]) +
                                ldAppResource._7717723 + tdExecutiondate.ToString(ldAppResource._5905102) + ldAppResource._443404;
                    lcOutFileName = lcFilePath + lcSpeednumber;

                    // The path is recorded before the file is opened. If opening throws, the catch
                    // returns null and the recorded path is dropped with the table.
                    loFilerow = loDatatable.NewRow();
                    loFilerow[ldAppResource._443436] = lcOutFileName;
                    loDatatable.Rows.Add(loFilerow);

                    // The header's record count is taken from the first row's count column, not
                    // counted here. The detail lines must agree with it.
                    lnSpeedeSequence=Convert.ToInt32(loDeliveryTrans.Rows[0][ldAppResource._7717736]);

                    // Starting from row 0's code means the first row never takes the group-change
                    // branch, so it goes into the file opened here.
                    lcCmCode=Convert.ToString(loDeliveryTrans.Rows[0][ldAppResource._23580]);

                    // StreamWriter given a path truncates any existing file and writes UTF-8
                    // without a byte order mark. The PadLeft and PadRight widths count characters,
                    // so a non-ASCII character in a field takes more bytes than its width
                    // suggests.
                    loStreamWriter = new StreamWriter(lcOutFileName);
                    lnRecordNumber = 1;
                    // The _2127795 line also follows every trailer, so each file of this format
                    // begins and ends with it.
                    loStreamWriter.WriteLine(ldAppResource._2127795);
                    // Header line: the 7-digit transaction number, the exchange value and a
                    // 5-digit record count. Example: 1004 gives "0001004".
                    loStreamWriter.WriteLine(lnTransSequence.ToString().PadLeft(7, '0') + ldAppResource._2127800
                        + Convert.ToString(loExchangePara.Rows[0][ldAppResource._2121862]).Trim()
                        + lnSpeedeSequence.ToString().PadLeft(5, '0')  + ldAppResource._3063);

                    lox = 0;
                    // Indexes run from 0 to Rows.Count - 1. An empty table would skip the loop,
                    // but row 0 was read long before, so an empty XML never reaches this point.
                    while (lox <= loDeliveryTrans.Rows.Count - 1)
                    {

                        // Rows must arrive grouped by the _23580 column. Each change of value
                        // closes the current file and opens a new one. If the same value appears
                        // again later, it gets a second file.
                        if (lcCmCode != Convert.ToString(loDeliveryTrans.Rows[lox][ldAppResource._23580]))
                        {
                            // Trailer for the file being closed. The total uses the double's
                            // default ToString, so 1500 becomes "000000001500", and a fractional
                            // total would put a decimal point into the fixed-width field.
                            loStreamWriter.WriteLine(lnTransSequence.ToString().PadLeft(7, '0') + ldAppResource._2127817 +
                                     ldAppResource._569778.PadLeft(15, '0') + ldAppResource._569778.PadLeft(15, '0') +
                                    ldAppResource._569778.PadLeft(15, '0') + ldAppResource._569778.PadLeft(15, '0') +
                                    ldAppResource._569778.PadLeft(15, '0') + ldAppResource._569778.PadLeft(90, '0') + lnTotalQty.ToString().PadLeft(12, '0') + ldAppResource._5908208 +
                                    ldAppResource._569778.PadLeft(45, '0') + ldAppResource._5262.PadLeft(7, ' ') + lnTotalQty.ToString().PadLeft(12, '0')+ ldAppResource._5908208);

                            loStreamWriter.WriteLine(ldAppResource._2127795);

                            // The new code is stored before the writer is closed, so the remaining
                            // rows of this group compare equal and stay in the file opened next.
                            lcCmCode = Convert.ToString(loDeliveryTrans.Rows[lox][ldAppResource._23580]);

                            //Close StreamWriter
                            if (loStreamWriter != null)
                                loStreamWriter.Close();

                            lnTransSequence = 1;


                            // The lookup uses row 0's exchange even for the new group. This works
                            // because the run covers one exchange.
                            loSearchRow = loslipbookdt.Rows.Find(new object[4] { Convert.ToString(loDeliveryTrans.Rows[0][ldAppResource._21448]),
                                                                         ldAppResource._1335893, ldAppResource._2127113,1});
                            if (loSearchRow == null)
                            {
                                loLdcommon.gcErrormessage = ldAppResource._2127118;
                                if (loLdcommon.gcConn.State == ConnectionState.Open)
                                    loLdcommon.gcConn.Close();

                                loExchangeExport = null;
                                return loExchangeExport;
                            }

                            // Each new file takes its own transaction number from the book, so
                            // files in one run never share a number.
                            lnTransSequence = Convert.ToInt32(loSearchRow[ldAppResource._2127215]) + Convert.ToInt32(loSearchRow[ldAppResource._2124558]);
                            loSearchRow[ldAppResource._2124558] = Convert.ToInt32(loSearchRow[ldAppResource._2124558]) + 1;

                            //Update slip

                            cmd.CommandType = CommandType.Text;

                            loTrans = loLdcommon.gcConn.BeginTransaction();
                            cmd.Transaction = loTrans;

                            cmd.CommandText = ldAppResource._2127248;
                            cmd.CommandText += ldAppResource._2127406;
                            cmd.CommandText += ldAppResource._2127562;

                            cmd.Parameters.Clear();
                            // The same six parameters in the same order as the first update, built
                            // from the same slip book row.
                            cmd.Parameters.Add(ldAppResource._2127714, Convert.ToDouble(loSearchRow[ldAppResource._2124558]));
                            cmd.Parameters.Add(ldAppResource._532319, loLdcommon.gcFirmnumber);
                            cmd.Parameters.Add(ldAppResource._532338, Convert.ToString(loSearchRow[ldAppResource._21543]));
                            cmd.Parameters.Add(ldAppResource._532357, Convert.ToDouble(loSearchRow[ldAppResource._2125029]));
                            cmd.Parameters.Add(ldAppResource._532376, Convert.ToString(loSearchRow[ldAppResource._2125052]));
                            cmd.Parameters.Add(ldAppResource._2125071, Convert.ToString(loSearchRow[ldAppResource._21448]));

                            cmd.ExecuteNonQuery();
                            loTrans.Commit();

                            // Built from the current row rather than row 0, so each group's file
                            // carries that group's code, settlement and segment.
                            lcSpeednumber = ldAppResource._613423 + Convert.ToString(loDeliveryTrans.Rows[lox][ldAppResource._23580]).Trim() +
                                        ldAppResource._588692 + Convert.ToString(loDeliveryTrans.Rows[lox][ldAppResource._23093]) +
                                        ldAppResource._588692 + Convert.ToString(loDeliveryTrans.Rows[lox][ldAppResource._21604]) +
                                        ldAppResource._7717723 + tdExecutiondate.ToString(ldAppResource._5905102) + ldAppResource._443404;
                            lcOutFileName = lcFilePath + lcSpeednumber;

                            loFilerow = loDatatable.NewRow();
                            loFilerow[ldAppResource._443436] = lcOutFileName;
                            loDatatable.Rows.Add(loFilerow);

                            // A new group's header count comes from its first row's count column.
                            // Later rows of the group are not checked against it.
                            lnSpeedeSequence = Convert.ToInt32(loDeliveryTrans.Rows[lox][ldAppResource._7717736]);

                            loStreamWriter = new StreamWriter(lcOutFileName);
                            lnRecordNumber = 1;
                            // The record number and the quantity total restart for each file. The
                            // trailer totals only the rows written to that file.
                            lnTotalQty = 0;

                            // The new file opens the same way as the first: the _2127795 line,
                            // then a header with the new transaction number and count.
                            loStreamWriter.WriteLine(ldAppResource._2127795);
                            loStreamWriter.WriteLine(lnTransSequence.ToString().PadLeft(7, '0') + ldAppResource._2127800
                                + Convert.ToString(loExchangePara.Rows[0][ldAppResource._2121862]).Trim()
                                + lnSpeedeSequence.ToString().PadLeft(5, '0')  + ldAppResource._3063);

                        }
                        // For the _3637 segment, the slip field is four characters taken from the
                        // financial year (positions 2–3 and the last two) followed by a 3-digit
                        // slip part. Other segments use the slip number as it is.
                        if (Convert.ToString(loDeliveryTrans.Rows[lox][ldAppResource._21604]).Trim() == ldAppResource._3637)
                        {
                            // Slip numbers of six digits or more keep only their last three
                            // digits. Example: 123456 gives "456", and 100007 gives "007".
                            if (Convert.ToString(lcSlipNumber).Trim().Length >= 6)
                            {
                                // Length is measured on the int's text, so leading zeros from the
                                // XML are already gone. A slip read as 001234 has four digits here
                                // and takes the shorter path.
                                lsq = Convert.ToString(lcSlipNumber).Substring(Convert.ToString(lcSlipNumber).Length - 3);
                                // Parsing and re-padding keep exactly three digits. Example: "007"
                                // parses to 7 and pads back to "007".
                                loi = Convert.ToInt32(lsq);
                                // gcFinancialyear needs at least four characters or Substring
                                // throws into the catch. Example: "20232024" gives "23" and "24",
                                // so slip 123456 becomes "2324456".
                                lcSeekSlipNumber = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(loLdcommon.gcFinancialyear.Length - 2, 2)
                                   + loi.ToString().PadLeft(3, '0');
                            }
                            else
                            {
                                // Shorter numbers are padded to three digits but never cut.
                                // Example: 45 gives "045", while 1234 stays "1234", which makes
                                // the field one character wider.
                                lcSeekSlipNumber = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(loLdcommon.gcFinancialyear.Length - 2, 2)
                                   + lcSlipNumber.ToString().PadLeft(3, '0');
                            }
                        }
                        else
                            lcSeekSlipNumber = lcSlipNumber.ToString();

                        // Detail line: the transaction number, a 5-digit record number, the
                        // ISIN-style column padded to 12, the quantity padded to 12, a 2-digit
                        // value, the slip field, the date and the reference column padded to 20.
                        loStreamWriter.WriteLine(lnTransSequence.ToString().PadLeft(7, '0') + ldAppResource._1381506 +
                             lnRecordNumber.ToString().PadLeft(5, '0') + ldAppResource._2127742 + ldAppResource._5262.PadLeft(7, ' ') +
                               Convert.ToString(loDeliveryTrans.Rows[lox][ldAppResource._1592727]).Trim().PadRight(12, ' ') +
                               Convert.ToString(loDeliveryTrans.Rows[lox][ldAppResource._7632330]).Trim().PadLeft(12, '0') + ldAppResource._5908208 +
                               Convert.ToString(Convert.ToInt32(loDeliveryTrans.Rows[lox][ldAppResource._2126734])).Trim().PadLeft(2, '0') +
                               lcSeekSlipNumber.Trim() + tdExecutiondate.ToString(ldAppResource._228108) + ldAppResource._5262.PadLeft(25, ' ') +
                               Convert.ToString(loDeliveryTrans.Rows[lox][ldAppResource._7603989]).Trim().PadRight(20, ' ') +
                               ldAppResource._569778.PadLeft(30, '0'));
                               // The record number is padded to five but not cut, so a group past
                               // 99999 lines widens the field by one character.
                               lnRecordNumber += 1;
                               // The quantity is added after the line is written, so the closing
                               // trailer covers every detail line in this file.
                               lnTotalQty += Convert.ToDouble(loDeliveryTrans.Rows[lox][ldAppResource._7632330]);

                              lox = lox + 1;

                    }
                  
                    // The last group's trailer is written here, because the loop only writes a
                    // trailer when the group changes.
                    loStreamWriter.WriteLine(lnTransSequence.ToString().PadLeft(7, '0')+ ldAppResource._2127817 +
                              ldAppResource._569778.PadLeft(15, '0') + ldAppResource._569778.PadLeft(15, '0') +
                             ldAppResource._569778.PadLeft(15, '0') + ldAppResource._569778.PadLeft(15, '0') +
                             ldAppResource._569778.PadLeft(15, '0') + ldAppResource._569778.PadLeft(90, '0') + lnTotalQty.ToString().PadLeft(12, '0') + ldAppResource._5908208 +
                             ldAppResource._569778.PadLeft(45, '0') + ldAppResource._5262.PadLeft(7, ' ') + lnTotalQty.ToString().PadLeft(12, '0') + ldAppResource._5908208);
                    loStreamWriter.WriteLine(ldAppResource._2127795);
                                      
                    if (loStreamWriter != null)
                        loStreamWriter.Close();

                }

                // The actual pay-in export runs no matter which format was used above, and adds
                // its own files to the same result.
                if (tnActualpayin == 1)
                {
                    ExportDataset = new DataTable();
                    // The code is looked up once from row 0's segment, and later spliced into the
                    // query with single quotes doubled.
                    lcStockExchEpdmId = loLdcommon.getStockexchangecode(Convert.ToString(loDeliveryTrans.Rows[0][ldAppResource._21604]));
                    

                    // The two SQL variants differ in date/status order and in the joined parts.
                    // Text values are put into the SQL directly, with single quotes doubled.
                    if (Convert.ToString(loDeliveryTrans.Rows[0][ldAppResource._21604]).Trim() == ldAppResource._21625)
                    {
                        // The statement is assembled fragment by fragment in a fixed order.
                        // Adding, dropping or moving a fragment changes the SQL itself. The two
                        // variants share most of their text, so a change to shared text has to be
                        // made in both.
                        lcSql = ldAppResource._3988103;
                        lcSql += ldAppResource._7717759;
                        lcSql += ldAppResource._7717891;
                        lcSql += ldAppResource._7717978;
                        lcSql += ldAppResource._7718065;
                        lcSql += ldAppResource._7718148;
                        lcSql += ldAppResource._1476015;
                        lcSql += ldAppResource._7718237;
                        lcSql += ldAppResource._7718310;
                        lcSql += ldAppResource._1468440;
                        lcSql += ldAppResource._1468703;
                        lcSql += ldAppResource._7718381;
                        lcSql += ldAppResource._251851;
                        lcSql += ldAppResource._3336140;
                        lcSql += ldAppResource._1469025;
                        lcSql += ldAppResource._1469130;
                        lcSql += ldAppResource._1469227;
                        lcSql += ldAppResource._1469322;
                        // Values sit between resource fragments, each closed by _8864. The firm
                        // number is placed as held on the session, and the exchange has any single
                        // quote doubled before it goes in.
                        lcSql = lcSql + ldAppResource._7718486 + loLdcommon.gcFirmnumber + ldAppResource._8864;
                        lcSql = lcSql + ldAppResource._7718549 + lcExchange.Replace("'", "''") + ldAppResource._8864;
                        lcSql = lcSql + ldAppResource._7718608 + lcStatusFilter + ldAppResource._8864;
                        // Both execution dates are formatted with the same resource pattern, so
                        // the SQL compares them as text in that layout.
                        lcSql = lcSql + ldAppResource._7718663 + tdExecutiondate.ToString(ldAppResource._2126828) + ldAppResource._242985;
                        // The first fragment after the date test is _7718728 here and _7723660 in
                        // the other variant, while the fragments around it are shared.
                        lcSql += ldAppResource._7718728;
                        lcSql += ldAppResource._7718827;
                        lcSql += ldAppResource._7718888;
                        lcSql += ldAppResource._7717759;
                        lcSql += ldAppResource._7717891;
                        lcSql += ldAppResource._7717978;
                        lcSql += ldAppResource._7718909;
                        // Where this variant joins _1476015, _7718237 and _7718310 after _7718909,
                        // the other variant has _7723739 alone.
                        lcSql += ldAppResource._1476015;
                        lcSql += ldAppResource._7718237;
                        lcSql += ldAppResource._7718310;
                        lcSql += ldAppResource._7718992;
                        lcSql = lcSql + ldAppResource._1544826 + loLdcommon.gcFirmnumber + ldAppResource._8864;
                        lcSql = lcSql + ldAppResource._7719041 + lcExchange.Replace("'", "''") + ldAppResource._8864;
                        // tdPreviousexecutiondate is used only in this part of the two queries,
                        // alongside the current execution date.
                        lcSql = lcSql + ldAppResource._7719112 + tdPreviousexecutiondate.ToString(ldAppResource._2126828) + ldAppResource._8864;
                        lcSql = lcSql + ldAppResource._7719193 + tdExecutiondate.ToString(ldAppResource._2126828) + ldAppResource._242985;
                        lcSql += ldAppResource._2633232;
                        lcSql += ldAppResource._7719274;
                        lcSql = lcSql + ldAppResource._7719349 + lcStatusFilter + ldAppResource._8864;
                        // From here the variants part further. This one starts with _7719416 where
                        // the other starts with _7723830, and it carries the run from _7719751 to
                        // _7720716, which the other replaces with _4691245.
                        lcSql += ldAppResource._7719416;
                        lcSql += ldAppResource._7719527;
                        lcSql += ldAppResource._7719600;
                        lcSql += ldAppResource._7719621;
                        lcSql += ldAppResource._7719751;
                        lcSql += ldAppResource._7719959;
                        lcSql += ldAppResource._53209;
                        lcSql += ldAppResource._7720331;
                        lcSql += ldAppResource._7720432;
                        lcSql += ldAppResource._7720483;
                        lcSql += ldAppResource._7720584;
                        lcSql += ldAppResource._57372;
                        lcSql += ldAppResource._7720635;
                        lcSql += ldAppResource._7720716;
                        lcSql += ldAppResource._4691336;
                        lcSql += ldAppResource._4691425;
                        lcSql += ldAppResource._4691520;
                        lcSql += ldAppResource._3560520;
                        lcSql += ldAppResource._4691579;
                        lcSql += ldAppResource._4691690;
                        // The firm number goes into the statement a third time here, in the same
                        // form as before.
                        lcSql = lcSql + ldAppResource._4691785 + loLdcommon.gcFirmnumber + ldAppResource._8864;
                        lcSql += ldAppResource._4691852;
                        // Here _7720777 takes the place of the other variant's _4691947.
                        lcSql += ldAppResource._7720777;
                        lcSql += ldAppResource._4692077;
                        lcSql += ldAppResource._4692152;
                        lcSql += ldAppResource._4692227;
                        lcSql += ldAppResource._4692302;
                        lcSql += ldAppResource._4692377;
                        lcSql += ldAppResource._4692452;
                        lcSql += ldAppResource._4692527;
                        lcSql += ldAppResource._4692602;
                        lcSql += ldAppResource._4692677;
                        lcSql += ldAppResource._4692752;
                        lcSql += ldAppResource._4692827;
                        lcSql += ldAppResource._7713544;
                        lcSql += ldAppResource._7720917;
                        lcSql += ldAppResource._909424;
                        lcSql += ldAppResource._7721049;
                        lcSql += ldAppResource._101711;
                        lcSql += ldAppResource._7721106;
                        lcSql += ldAppResource._7721199;
                        lcSql += ldAppResource._7721242;
                        lcSql += ldAppResource._7721335;
                        lcSql += ldAppResource._102063;
                        lcSql += ldAppResource._6175587;
                        lcSql += ldAppResource._871113;
                        lcSql += ldAppResource._2506634;
                        lcSql += ldAppResource._7721378;
                        lcSql += ldAppResource._7721449;
                        lcSql += ldAppResource._7721506;
                        lcSql += ldAppResource._7721563;
                        lcSql += ldAppResource._7721630;
                        lcSql += ldAppResource._7721697;
                        lcSql += ldAppResource._7721774;
                        lcSql += ldAppResource._7721847;
                        lcSql += ldAppResource._58595;
                        lcSql += ldAppResource._7721914;
                        lcSql += ldAppResource._7722070;
                        lcSql += ldAppResource._7722111;
                        lcSql += ldAppResource._7722267;
                        lcSql += ldAppResource._475264;
                        lcSql += ldAppResource._7722308;
                        lcSql += ldAppResource._7722407;
                        lcSql += ldAppResource._7722452;
                        lcSql += ldAppResource._7722521;
                        lcSql += ldAppResource._7722548;
                        lcSql += ldAppResource._7722597;
                        lcSql += ldAppResource._7722688;
                        lcSql += ldAppResource._7722737;
                        lcSql += ldAppResource._7722816;
                        lcSql = lcSql + ldAppResource._7722893 + lcStockExchEpdmId.ToString().Replace("'", "''") + ldAppResource._8864;
                        lcSql += ldAppResource._909424;
                        lcSql += ldAppResource._7722944;
                        lcSql += ldAppResource._7722987;
                        lcSql += ldAppResource._7723036;
                        lcSql += ldAppResource._7723075;
                        lcSql += ldAppResource._7723114;
                        lcSql += ldAppResource._7723159;
                        lcSql += ldAppResource._101711;
                        lcSql += ldAppResource._7723198;
                        lcSql += ldAppResource._7723356;
                        lcSql += ldAppResource._7723399;
                        lcSql += ldAppResource._7723557;
                        lcSql += ldAppResource._102063;
                        lcSql += ldAppResource._7722308;
                        lcSql += ldAppResource._231631;
                        lcSql += ldAppResource._7723600;

                        // The adapter fills ExportDataset with whatever the statement selects, so
                        // every column read in the writing loop must be in the select list. A
                        // missing column makes the first read throw into the catch.
                        loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                        loLdcommon.moDataadapter.Fill(ExportDataset);

                        lcOutFileName = string.Empty;
                        // A file is created only when the query returns rows. With no rows, this
                        // block adds nothing to the result.
                        if (ExportDataset.Rows.Count > 0)
                        {
                            // Name: a prefix, row 0's code column, its trimmed segment and the
                            // exchange value _2121818 padded to four, then the execution date in
                            // pattern _228108. Example: an exchange value of 12 gives "0012".
                            lcSpeednumber = ldAppResource._613423 + Convert.ToString(loDeliveryTrans.Rows[0][ldAppResource._23580]) +
                                    ldAppResource._588692 + Convert.ToString(loDeliveryTrans.Rows[0][ldAppResource._21604]).Trim() +
                                    ldAppResource._588692 + Convert.ToString(loExchangePara.Rows[0][ldAppResource._2121818]).Trim().PadLeft(4, '0') +
                                    ldAppResource._7723641 + tdExecutiondate.ToString(ldAppResource._228108) + ldAppResource._2126589;
                            lcOutFileName = lcFilePath + lcSpeednumber;

                            loFilerow = loDatatable.NewRow();
                            loFilerow[ldAppResource._443436] = lcOutFileName;
                            loDatatable.Rows.Add(loFilerow);
                            // The header count is the total number of query rows, because this
                            // variant writes every row to one file.
                            lnSpeedeSequence = ExportDataset.Rows.Count;
                            loStreamWriter = new StreamWriter(lcOutFileName);

                            // Header: the _2126598 prefix, the exchange value, the date in pattern
                            // _568801, _2126619, and the row count padded to seven. Example: 42
                            // rows give "0000042".
                            loStreamWriter.WriteLine(ldAppResource._2126598 + Convert.ToString(loExchangePara.Rows[0][ldAppResource._2121818]).Trim()
                                + ldAppResource._371 + tdExecutiondate.ToString(ldAppResource._568801) + ldAppResource._2126619
                                + lnSpeedeSequence.ToString().PadLeft(7, '0'));

                            lox = 0;
                            // Each query row becomes one line of fields joined by _371. The fifth
                            // field is _21625 when _2866101 equals _6132426 or _6132431, and
                            // _2126666 otherwise. The last field is the quantity, trimmed and
                            // padded to seven. Example: 350 gives "0000350".
                            while (lox <= ExportDataset.Rows.Count - 1)
                            {
                                // The client field uses column _2126635 and falls back to _443455
                                // when the first is blank. Either way the value is trimmed, and
                                // fields are separated by the _371 text.
                                loStreamWriter.WriteLine(ldAppResource._2126628
                                    + (!string.IsNullOrEmpty(Convert.ToString(ExportDataset.Rows[lox][ldAppResource._2126635]).Trim())
                                        ? ExportDataset.Rows[lox][ldAppResource._2126635].ToString().Trim()
                                        : ExportDataset.Rows[lox][ldAppResource._443455].ToString().Trim())
                                    + ldAppResource._371 + ExportDataset.Rows[lox][ldAppResource._2126648].ToString()
                                    + ldAppResource._371 + Convert.ToString(loExchangePara.Rows[0][ldAppResource._2121818]).Trim()
                                    + ldAppResource._371 + ExportDataset.Rows[lox][ldAppResource._318814].ToString().Trim()
                                    + ldAppResource._371
                                    + ((Convert.ToString(ExportDataset.Rows[lox][ldAppResource._2866101]) == ldAppResource._6132426
                                        || Convert.ToString(ExportDataset.Rows[lox][ldAppResource._2866101]) == ldAppResource._6132431)
                                        ? ldAppResource._21625 : ldAppResource._2126666)
                                    + ldAppResource._371 + Convert.ToString(ExportDataset.Rows[lox][ldAppResource._536810])
                                    + ldAppResource._371 + Convert.ToString(ExportDataset.Rows[lox][ldAppResource._7632330].ToString()).Trim().PadLeft(7, '0'));
                                lox++;
                            }

                            if (loStreamWriter != null)
                                loStreamWriter.Close();
                        }
                    }
                    else
                    {
                        // Used for every row-0 segment other than _21625.
                        lcSql = ldAppResource._3988103;
                        lcSql += ldAppResource._7717759;
                        lcSql += ldAppResource._7717891;
                        lcSql += ldAppResource._7717978;
                        lcSql += ldAppResource._7718065;
                        lcSql += ldAppResource._7718148;
                        lcSql += ldAppResource._1476015;
                        lcSql += ldAppResource._7718237;
                        lcSql += ldAppResource._7718310;
                        lcSql += ldAppResource._1468440;
                        lcSql += ldAppResource._1468703;
                        lcSql += ldAppResource._7718381;
                        lcSql += ldAppResource._251851;
                        lcSql += ldAppResource._3336140;
                        lcSql += ldAppResource._1469025;
                        lcSql += ldAppResource._1469130;
                        lcSql += ldAppResource._1469227;
                        lcSql += ldAppResource._1469322;
                        lcSql = lcSql + ldAppResource._7718486 + loLdcommon.gcFirmnumber + ldAppResource._8864;
                        lcSql = lcSql + ldAppResource._7718549 + lcExchange.Replace("'", "''") + ldAppResource._8864;
                        lcSql = lcSql + ldAppResource._7718663 + tdExecutiondate.ToString(ldAppResource._2126828) + ldAppResource._242985;
                        lcSql = lcSql + ldAppResource._7718608 + lcStatusFilter + ldAppResource._8864;
                        lcSql += ldAppResource._7723660;
                        lcSql += ldAppResource._7718827;
                        lcSql += ldAppResource._7718888;
                        lcSql += ldAppResource._7717759;
                        lcSql += ldAppResource._7717891;
                        lcSql += ldAppResource._7717978;
                        lcSql += ldAppResource._7718909;
                        lcSql += ldAppResource._7723739;
                        lcSql += ldAppResource._7718992;
                        lcSql = lcSql + ldAppResource._1544826 + loLdcommon.gcFirmnumber + ldAppResource._8864;
                        lcSql = lcSql + ldAppResource._7719041 + lcExchange.Replace("'", "''") + ldAppResource._8864;
                        lcSql = lcSql + ldAppResource._7719112 + tdPreviousexecutiondate.ToString(ldAppResource._2126828) + ldAppResource._8864;
                        lcSql = lcSql + ldAppResource._7719193 + tdExecutiondate.ToString(ldAppResource._2126828) + ldAppResource._242985;
                        lcSql += ldAppResource._2633232;
                        lcSql += ldAppResource._7719274;
                        lcSql = lcSql + ldAppResource._7719349 + lcStatusFilter + ldAppResource._8864;
                        lcSql += ldAppResource._7723830;
                        lcSql += ldAppResource._7719527;
                        lcSql += ldAppResource._7719600;
                        lcSql += ldAppResource._7719621;
                        lcSql += ldAppResource._4691245;
                        lcSql += ldAppResource._4691336;
                        lcSql += ldAppResource._4691425;
                        lcSql += ldAppResource._4691520;
                        lcSql += ldAppResource._3560520;
                        lcSql += ldAppResource._4691579;
                        lcSql += ldAppResource._4691690;
                        lcSql = lcSql + ldAppResource._4691785 + loLdcommon.gcFirmnumber + ldAppResource._8864;
                        lcSql += ldAppResource._4691852;
                        lcSql += ldAppResource._4691947;
                        lcSql += ldAppResource._4692077;
                        lcSql += ldAppResource._4692152;
                        lcSql += ldAppResource._4692227;
                        lcSql += ldAppResource._4692302;
                        lcSql += ldAppResource._4692377;
                        lcSql += ldAppResource._4692452;
                        lcSql += ldAppResource._4692527;
                        lcSql += ldAppResource._4692602;
                        lcSql += ldAppResource._4692677;
                        lcSql += ldAppResource._4692752;
                        lcSql += ldAppResource._4692827;
                        lcSql += ldAppResource._7713544;
                        lcSql += ldAppResource._4692902;
                        lcSql += ldAppResource._909424;
                        lcSql += ldAppResource._4693044;
                        lcSql += ldAppResource._2506634;
                        lcSql += ldAppResource._7721378;
                        lcSql += ldAppResource._7721449;
                        lcSql += ldAppResource._7723921;
                        lcSql += ldAppResource._7721563;
                        lcSql += ldAppResource._7721630;
                        lcSql += ldAppResource._7721697;
                        lcSql += ldAppResource._7721774;
                        lcSql += ldAppResource._7721847;
                        lcSql += ldAppResource._7723980;
                        lcSql += ldAppResource._7722452;
                        lcSql += ldAppResource._7722521;
                        lcSql += ldAppResource._7722548;
                        lcSql += ldAppResource._7722597;
                        lcSql += ldAppResource._7722688;
                        lcSql += ldAppResource._7722737;
                        lcSql = lcSql + ldAppResource._7722893 + lcStockExchEpdmId.ToString().Replace("'", "''") + ldAppResource._8864;
                        lcSql += ldAppResource._909424;
                        lcSql += ldAppResource._7722944;
                        lcSql += ldAppResource._7722987;
                        lcSql += ldAppResource._7723036;
                        lcSql += ldAppResource._7723075;
                        lcSql += ldAppResource._7723114;
                        lcSql += ldAppResource._7723159;
                        // The closing part differs too: this variant adds _7724047 before _7723600
                        // and four more fragments after it, ending with _7724086.
                        lcSql += ldAppResource._7724047;
                        lcSql += ldAppResource._7723600;
                        lcSql += ldAppResource._531939;
                        lcSql += ldAppResource._7723075;
                        lcSql += ldAppResource._7722944;
                        lcSql += ldAppResource._7724086;

                        loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                        loLdcommon.moDataadapter.Fill(ExportDataset);

                        lcOutFileName = string.Empty;
                        if (ExportDataset.Rows.Count > 0)
                        {
                            // The file name ends with the last three characters of the first row's
                            // settlement number. A settlement number shorter than three characters
                            // makes Substring throw.
                            lcSpeednumber = ldAppResource._613423 + Convert.ToString(loDeliveryTrans.Rows[0][ldAppResource._21604]) +
                                    ldAppResource._7724133 + Convert.ToString(loExchangePara.Rows[0][ldAppResource._2121818]).Trim().PadLeft(4, '0') +
                                    Convert.ToString(ExportDataset.Rows[0][ldAppResource._23093]).ToString().Substring(Convert.ToString(ExportDataset.Rows[0][ldAppResource._23093]).ToString().Length - 3, 3) +
                                    ldAppResource._7724138;
                            lcOutFileName = lcFilePath + lcSpeednumber;

                            loFilerow = loDatatable.NewRow();
                            loFilerow[ldAppResource._443436] = lcOutFileName;
                            loDatatable.Rows.Add(loFilerow);
                            // Starting from the first query row's settlement means that row never
                            // opens a second file. Convert.ToInt32 throws on a blank or
                            // non-numeric settlement.
                            lnSettlementNo = Convert.ToInt32(ExportDataset.Rows[0][ldAppResource._23093]);
                            loStreamWriter = new StreamWriter(lcOutFileName);
                            lcSettlementSuffix = string.Empty;

                            lox = 0;
                            // Each query row is written to the file for its settlement. This
                            // layout has no header or trailer, so no count is written anywhere.
                            while (lox <= ExportDataset.Rows.Count - 1)
                            {
                                // Rows must arrive ordered by settlement number. A change starts a
                                // new file named from that settlement.
                                if (lnSettlementNo != Convert.ToInt32(ExportDataset.Rows[lox][ldAppResource._23093]))
                                {
                                    if (loStreamWriter != null)
                                        loStreamWriter.Close();

                                    // The new name takes the last three characters of the current
                                    // row's settlement. Example: settlement 2024123 gives "123".
                                    lcSpeednumber = ldAppResource._613423 + Convert.ToString(loDeliveryTrans.Rows[0][ldAppResource._21604]) +
                                            ldAppResource._7724133 + Convert.ToString(loExchangePara.Rows[0][ldAppResource._2121818]).Trim().PadLeft(4, '0') +
                                            Convert.ToString(ExportDataset.Rows[lox][ldAppResource._23093]).ToString().Substring(Convert.ToString(ExportDataset.Rows[lox][ldAppResource._23093]).ToString().Length - 3, 3) +
                                            ldAppResource._7724138;
                                    lcOutFileName = lcFilePath + lcSpeednumber;

                                    loFilerow = loDatatable.NewRow();
                                    loFilerow[ldAppResource._443436] = lcOutFileName;
                                    loDatatable.Rows.Add(loFilerow);
                                    lnSettlementNo = Convert.ToInt32(ExportDataset.Rows[lox][ldAppResource._23093]);
                                    loStreamWriter = new StreamWriter(lcOutFileName);
                                }

                                // Settlement suffix: numbers of three digits or more keep their
                                // last three digits, and shorter ones are padded on the right with
                                // spaces. Then the result is padded to four with leading zeros.
                                // Example: 2024123 gives "0123", and 12 gives "012 ".
                                if (Convert.ToInt32(ExportDataset.Rows[lox][ldAppResource._23093]).ToString().Length < 3)
                                    lcSettlementSuffix = Convert.ToInt32(ExportDataset.Rows[lox][ldAppResource._23093]).ToString().PadRight(3, ' ');
                                else
                                    lcSettlementSuffix = Convert.ToInt32(ExportDataset.Rows[lox][ldAppResource._23093]).ToString().PadRight(3, ' ')
                                        .Substring(Convert.ToInt32(ExportDataset.Rows[lox][ldAppResource._23093]).ToString().Length - 3, 3);
                                lcSettlementSuffix = lcSettlementSuffix.PadLeft(4, '0');

                                // Line: the exchange value padded to four, the financial-year
                                // characters, the settlement suffix, the first six characters of
                                // _443455, _318814 as stored, _5262, and the quantity padded to
                                // seven. Example: exchange 12, year text "20232024" and settlement
                                // 2024123 begin the line with "001223240123". A _443455 value
                                // shorter than six characters makes Substring throw.
                                loStreamWriter.WriteLine(Convert.ToString(loExchangePara.Rows[0][ldAppResource._2121818]).Trim().PadLeft(4, '0')
                                    + loLdcommon.gcFinancialyear.Substring(2, 2)
                                    + loLdcommon.gcFinancialyear.Substring(loLdcommon.gcFinancialyear.Length - 2, 2)
                                    + lcSettlementSuffix
                                    + ExportDataset.Rows[lox][ldAppResource._443455].ToString().Substring(0, 6).PadLeft(4, '0')
                                    + ExportDataset.Rows[lox][ldAppResource._318814].ToString()
                                    + ldAppResource._5262
                                    + Convert.ToString(ExportDataset.Rows[lox][ldAppResource._7632330].ToString()).Trim().PadLeft(7, '0'));
                                lox++;
                            }

                            if (loStreamWriter != null)
                                loStreamWriter.Close();
                        }
                    }
                }

                // This fixed-width layout with the 75-record limit applies only to these two DP
                // ids and only when format 0 is chosen.
                if (tcDpid.Trim() == ldAppResource._2123678 || tcDpid.Trim() == ldAppResource._2123729)
                {
                    if (tnSpeedeformat == 0)
                    {
                        // Tracking starts from row 0's code, and the record counter starts at 1,
                        // so the first row never opens a second file.
                        lcClientCode = Convert.ToString(loDeliveryTrans.Rows[0][ldAppResource._23580]);
                        lnSpeedeSequence = Convert.ToInt32(loDeliveryTrans.Rows[0][ldAppResource._7717736]);
                        lnFileCount = 1;

                        // Name: a prefix, the exchange value _7626890, the execution date in
                        // pattern _568801, the file counter padded to two, and _7724151. Example:
                        // the third file gets "03".
                        lcSpeednumber = ldAppResource._613423 + Convert.ToString(loExchangePara.Rows[0][ldAppResource._7626890]).Trim()
                                         + tdExecutiondate.ToString(ldAppResource._568801) + lnFileCount.ToString().PadLeft(2, '0') + ldAppResource._7724151;
                        lcOutFileName = lcFilePath + lcSpeednumber;

                        loFilerow = loDatatable.NewRow();
                        loFilerow[ldAppResource._443436] = lcOutFileName;
                        loDatatable.Rows.Add(loFilerow);

                        // Each file holds at most 75 detail lines. The header states how many
                        // lines the file will hold, taken from the group's total and capped at 75.
                        lnRecordsInFile = lnSpeedeSequence > 75 ? 75 : lnSpeedeSequence;
                        loStreamWriter = new StreamWriter(lcOutFileName);
                        lnRecordNumber = 1;
                        // The header repeats the capped count twice, each padded to eight.
                        // Example: a group of 180 gives "00000075" twice in its first file, then
                        // 75 again in the second file and 30 in the third.
                        loStreamWriter.WriteLine(ldAppResource._2126039 + Convert.ToString(loExchangePara.Rows[0][ldAppResource._7626890]).Trim().PadRight(8, ' ')
                            + lnRecordsInFile.ToString().PadLeft(8, '0') + lnRecordsInFile.ToString().PadLeft(8, '0')
                            + ldAppResource._7140550 + tdExecutiondate.ToString(ldAppResource._2126828));

                        lox = 0;
                        // Every delivery row is written. Files split on a code change, or once the
                        // counter has passed 75.
                        while (lox <= loDeliveryTrans.Rows.Count - 1)
                        {
                            // A new file starts on a change of the _23580 value or after 75 lines.
                            // The order matters: rows for one value must be next to each other.
                            if (lcClientCode != Convert.ToString(loDeliveryTrans.Rows[lox][ldAppResource._23580]) || lnRecordNumber > 75)
                            {
                                if (loStreamWriter != null)
                                    loStreamWriter.Close();

                                // Equal codes mean the file closed because it was full. A
                                // different code means a new group, whose count is read fresh from
                                // its first row.
                                if (lcClientCode == Convert.ToString(loDeliveryTrans.Rows[lox][ldAppResource._23580]))
                                {
                                    // Same group, file full: the remaining count is the old count
                                    // minus the 75 written. Example: 180 becomes 180-76+1 = 105,
                                    // capped to 75. Next time 105 gives 30.
                                    lnSpeedeSequence = lnSpeedeSequence - lnRecordNumber + 1;
                                    lnRecordsInFile = lnSpeedeSequence > 75 ? 75 : lnSpeedeSequence;
                                }
                                else
                                {
                                    // A new group's count is read from its own first row and
                                    // capped at 75 for the header.
                                    lnSpeedeSequence = Convert.ToInt32(loDeliveryTrans.Rows[lox][ldAppResource._7717736]);
                                    lnRecordsInFile = lnSpeedeSequence > 75 ? 75 : lnSpeedeSequence;
                                }
                                lcClientCode = Convert.ToString(loDeliveryTrans.Rows[lox][ldAppResource._23580]);
                                // The file counter goes into the name with 2 digits. Beyond 99
                                // files the name grows by one character.
                                lnFileCount++;

                                lcSpeednumber = ldAppResource._613423 + Convert.ToString(loExchangePara.Rows[0][ldAppResource._7626890]).Trim()
                                             + tdExecutiondate.ToString(ldAppResource._568801) + lnFileCount.ToString().PadLeft(2, '0') + ldAppResource._7724151;
                                lcOutFileName = lcFilePath + lcSpeednumber;

                                loFilerow = loDatatable.NewRow();
                                loFilerow[ldAppResource._443436] = lcOutFileName;
                                loDatatable.Rows.Add(loFilerow);

                                loStreamWriter = new StreamWriter(lcOutFileName);
                                lnRecordNumber = 1;
                                // Each new file repeats the header shape of the first; only the
                                // capped count changes.
                                loStreamWriter.WriteLine(ldAppResource._2126039 + Convert.ToString(loExchangePara.Rows[0][ldAppResource._7626890]).Trim().PadRight(8, ' ')
                                    + lnRecordsInFile.ToString().PadLeft(8, '0') + lnRecordsInFile.ToString().PadLeft(8, '0')
                                    + ldAppResource._7140550 + tdExecutiondate.ToString(ldAppResource._2126828));
                            }

                            if (Convert.ToString(loDeliveryTrans.Rows[lox][ldAppResource._21604]) == ldAppResource._3637)
                            {
                                if (Convert.ToString(lcSlipNumber).Trim().Length >= 6)
                                {
                                    lsq = Convert.ToString(lcSlipNumber).Substring(Convert.ToString(lcSlipNumber).Length - 3);
                                    loi = Convert.ToInt32(lsq);
                                    // The same slip field rule as in format 1: the financial-year
                                    // characters, then the slip number's last three digits padded
                                    // to three.
                                    lcSeekSlipNumber = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(loLdcommon.gcFinancialyear.Length - 2, 2)
                                        + loi.ToString().PadLeft(3, '0');
                                }
                                else
                                {
                                    lcSeekSlipNumber = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(loLdcommon.gcFinancialyear.Length - 2, 2)
                                       + lcSlipNumber.ToString().PadLeft(3, '0');
                                }
                            }
                            else
                                lcSeekSlipNumber = lcSlipNumber.ToString();


                            // The record number here is only 2 digits wide, which fits because a
                            // file never passes 75 lines.
                            loStreamWriter.WriteLine(ldAppResource._1376894 + Convert.ToString(loDeliveryTrans.Rows[lox][ldAppResource._7603989]).Trim().PadLeft(12, '0')
                               + lnRecordNumber.ToString().PadLeft(2, '0') + ldAppResource._5262 + lcSeekSlipNumber.Trim()
                               + Convert.ToString(Convert.ToInt32(loDeliveryTrans.Rows[lox][ldAppResource._2126734])).Trim().PadLeft(2, '0')
                               + ldAppResource._5262.PadLeft(8, ' ') + ldAppResource._2126039 + ldAppResource._569778.PadLeft(8, '0')
                               + ldAppResource._5262.PadLeft(8, ' ')
                               + Convert.ToString(loDeliveryTrans.Rows[lox][ldAppResource._1592727]).Trim().PadRight(12, ' ')
                               + Convert.ToString(loDeliveryTrans.Rows[lox][ldAppResource._7632330]).Trim().PadLeft(12, '0')
                               + ldAppResource._5908208
                               + tdExecutiondate.ToString(ldAppResource._2126828) + ldAppResource._5262);

                            // Counting past 75 here is what forces the split on the next row, even
                            // inside one group.
                            lnRecordNumber++;
                            lox++;
                        }

                        // This layout writes no trailer, so closing the writer finishes the last
                        // file.
                        if (loStreamWriter != null)
                            loStreamWriter.Close();
                    }
                }
                else if (tcDpid == ldAppResource._2123746 && tnSpeedeformat == 0)
                {
                    // This loop simply counts all delivery rows, so the header count equals
                    // Rows.Count.
                    lnSpeedeSequence = 0;
                    lox = 0;
                    while (lox <= loDeliveryTrans.Rows.Count - 1)
                    {
                        lnSpeedeSequence = lnSpeedeSequence + 1;
                        lox = lox + 1;
                    }
                    

                    // This block runs only when tcDpid is not one of the two ids tested first,
                    // equals _2123746 exactly, and format 0 is chosen. A format 1 run with one of
                    // the first two ids skips every DP-specific block.
                    lnTransSequence = 1;

                    // This format also takes one transaction number from the slip book and saves
                    // the raised counter before writing the file.
                    loSearchRow = loslipbookdt.Rows.Find(new object[4] { Convert.ToString(loDeliveryTrans.Rows[0][ldAppResource._21448]),
                                                                         ldAppResource._1335893, ldAppResource._2127113,1});
                    if (loSearchRow == null)
                    {
                        loLdcommon.gcErrormessage = ldAppResource._2127118;
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                            loLdcommon.gcConn.Close();

                        loExchangeExport = null;
                        return loExchangeExport;
                    }

                    // Numbered like the grouped blocks: the start value plus the used count, after
                    // which the raised count is committed before the file opens.
                    lnTransSequence = Convert.ToInt32(loSearchRow[ldAppResource._2127215]) + Convert.ToInt32(loSearchRow[ldAppResource._2124558]);
                    loSearchRow[ldAppResource._2124558] = Convert.ToInt32(loSearchRow[ldAppResource._2124558]) + 1;

                    //Update slip

                    cmd.CommandType = CommandType.Text;

                    loTrans = loLdcommon.gcConn.BeginTransaction();
                    cmd.Transaction = loTrans;

                    cmd.CommandText = ldAppResource._2127248;
                    cmd.CommandText += ldAppResource._2127406;
                    cmd.CommandText += ldAppResource._2127562;

                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(ldAppResource._2127714, Convert.ToDouble(loSearchRow[ldAppResource._2124558]));
                    cmd.Parameters.Add(ldAppResource._532319, loLdcommon.gcFirmnumber);
                    cmd.Parameters.Add(ldAppResource._532338, Convert.ToString(loSearchRow[ldAppResource._21543]));
                    cmd.Parameters.Add(ldAppResource._532357, Convert.ToDouble(loSearchRow[ldAppResource._2125029]));
                    cmd.Parameters.Add(ldAppResource._532376, Convert.ToString(loSearchRow[ldAppResource._2125052]));
                    cmd.Parameters.Add(ldAppResource._2125071, Convert.ToString(loSearchRow[ldAppResource._21448]));

                    cmd.ExecuteNonQuery();
                    loTrans.Commit();

                    // One file for the whole run, named from row 0's settlement and segment and
                    // the execution date.
                    lcSpeednumber = ldAppResource._613423 + Convert.ToString(loDeliveryTrans.Rows[0][ldAppResource._23093]) +
                                ldAppResource._588692 + Convert.ToString(loDeliveryTrans.Rows[0][ldAppResource._21604]) +
                                ldAppResource._588692 + tdExecutiondate.ToString(ldAppResource._568801) + ldAppResource._443404;
                    // The name leaves out the code column, so rows of every code go into this one
                    // file and no grouping order is needed.
                    lcOutFileName = lcFilePath + lcSpeednumber;

                    loFilerow = loDatatable.NewRow();
                    loFilerow[ldAppResource._443436] = lcOutFileName;
                    loDatatable.Rows.Add(loFilerow);
                    loStreamWriter = new StreamWriter(lcOutFileName);
                    // Record numbers start at 1, and they also feed the reference value built on
                    // each line.
                    lnRecordNumber = 1;

                    // Header: the _7724160 prefix, the trimmed DP id, exchange values _7626890 and
                    // _2121862, the date in pattern _228108, the transaction number padded to
                    // seven, and the row count padded to nine. Example: 42 rows give "000000042".
                    loStreamWriter.WriteLine(ldAppResource._7724160 + tcDpid.Trim()
                        + Convert.ToString(loExchangePara.Rows[0][ldAppResource._7626890]).Trim()
                        + Convert.ToString(loExchangePara.Rows[0][ldAppResource._2121862]).Trim()
                        + tdExecutiondate.ToString(ldAppResource._228108)
                        + lnTransSequence.ToString().PadLeft(7, '0')
                        + lnSpeedeSequence.ToString().PadLeft(9, '0'));

                    lox = 0;
                    while (lox <= loDeliveryTrans.Rows.Count - 1)
                    {

                        if (Convert.ToString(loDeliveryTrans.Rows[lox][ldAppResource._21604]).Trim() == ldAppResource._3637)
                        {
                            if (Convert.ToString(lcSlipNumber).Trim().Length >= 6)
                            {
                                lsq = Convert.ToString(lcSlipNumber).Substring(Convert.ToString(lcSlipNumber).Length - 3);
                                loi = Convert.ToInt32(lsq);
                                lcSeekSlipNumber = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(loLdcommon.gcFinancialyear.Length - 2, 2)
                                    + loi.ToString().PadLeft(3, '0');
                            }
                            else
                            {
                                lcSeekSlipNumber = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(loLdcommon.gcFinancialyear.Length - 2, 2)
                                   + lcSlipNumber.ToString().PadLeft(3, '0');
                            }
                        }
                        else
                            lcSeekSlipNumber = lcSlipNumber.ToString();
                        // Reference = the _7724173 column plus the record number, padded on the
                        // right with zeros to 20. Example: "AB12" and record 3 give "AB123"
                        // followed by fifteen zeros. Longer values are not cut.
                        lcReferenceNumber = Convert.ToString(loDeliveryTrans.Rows[lox][ldAppResource._7724173]).Trim() + lnRecordNumber.ToString();
                        lcReferenceNumber = lcReferenceNumber.PadRight(20, '0');
                        // Each line holds the reference twice and the execution date twice. The
                        // quantity is multiplied by 1000 and padded to eighteen, so 12.5 gives
                        // "000000000000012500". The first segment code follows the row's own
                        // segment, and the second follows row 0's through lcSegment.
                        loStreamWriter.WriteLine(ldAppResource._2125397 + lnTransSequence.ToString().PadLeft(7, '0') + ldAppResource._7724186
                        + tdExecutiondate.ToString(ldAppResource._228108)
                        + (Convert.ToString(loDeliveryTrans.Rows[lox][ldAppResource._21604]).Trim() == ldAppResource._3637 ? ldAppResource._7724224 : ldAppResource._7724207)
                        + Convert.ToString(loExchangePara.Rows[0][ldAppResource._7626890]).Trim()
                        + Convert.ToString(loExchangePara.Rows[0][ldAppResource._7626877]).Trim()
                        + Convert.ToString(loDeliveryTrans.Rows[lox][ldAppResource._1592727]).Trim().PadRight(12, ' ')
                        + Convert.ToString(Convert.ToDouble(loDeliveryTrans.Rows[lox][ldAppResource._7632330]) * 1000d).PadLeft(18, '0')
                        + Convert.ToString(Convert.ToInt32(loDeliveryTrans.Rows[lox][ldAppResource._2126734])).Trim().PadLeft(2, '0')
                        + lcSeekSlipNumber.Trim()
                        + lcReferenceNumber
                        + lcReferenceNumber
                        + tdExecutiondate.ToString(ldAppResource._228108)
                        + ldAppResource._569778.PadLeft(2, '0')
                        + ldAppResource._5262.PadLeft(7, ' ')
                        + (lcSegment.Trim() == ldAppResource._3637 ? ldAppResource._7724224 : ldAppResource._7724207)
                        + Convert.ToString(loExchangePara.Rows[0][ldAppResource._7626890]).Trim()
                        + Convert.ToString(loExchangePara.Rows[0][ldAppResource._7626877]).Trim()
                        + ldAppResource._21625
                        + ldAppResource._5262.PadLeft(30, ' ')
                        + Convert.ToString(loDeliveryTrans.Rows[lox][ldAppResource._7603989]).Trim().PadRight(9, '0')
                        + lnRecordNumber.ToString().PadLeft(5, '0')
                        + (tcDpid.Trim() == ldAppResource._2123746 ? ldAppResource._7724241 : ""));

                        // Record numbers run through the whole file, because this layout never
                        // splits it.
                        lnRecordNumber = lnRecordNumber + 1;
                        // The running total is kept here, but this format writes no trailer.
                        lnTotalQty = lnTotalQty + Convert.ToDouble(loDeliveryTrans.Rows[lox][ldAppResource._7632330]);

                        lox = lox + 1;
                    }


                    if (loStreamWriter != null)
                        loStreamWriter.Close();
                    

                }

                else if (tcDpid.Substring(0,2) == ldAppResource._1334313 && tnSpeedeformat == 0)
                {

                    // Reached when tcDpid matches none of the ids above, its first two characters
                    // equal _1334313, and format 0 is chosen. A tcDpid shorter than two characters
                    // makes Substring throw into the catch, after the files of earlier blocks are
                    // already written.
                    lnTransSequence = 1;
                    
                    loSearchRow = loslipbookdt.Rows.Find(new object[4] { Convert.ToString(loDeliveryTrans.Rows[0][ldAppResource._21448]),
                                                                         ldAppResource._1335893, ldAppResource._2127113,1});
                    if (loSearchRow == null)
                    {
                        loLdcommon.gcErrormessage = ldAppResource._2127118;
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                            loLdcommon.gcConn.Close();

                        loExchangeExport = null;
                        return loExchangeExport;
                    }

                    lnTransSequence = Convert.ToInt32(loSearchRow[ldAppResource._2127215]) + Convert.ToInt32(loSearchRow[ldAppResource._2124558]);
                    loSearchRow[ldAppResource._2124558] = Convert.ToInt32(loSearchRow[ldAppResource._2124558]) + 1;

                    //Update slip

                    cmd.CommandType = CommandType.Text;

                    loTrans = loLdcommon.gcConn.BeginTransaction();
                    cmd.Transaction = loTrans;

                    cmd.CommandText = ldAppResource._2127248;
                    cmd.CommandText += ldAppResource._2127406;
                    cmd.CommandText += ldAppResource._2127562;

                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(ldAppResource._2127714, Convert.ToDouble(loSearchRow[ldAppResource._2124558]));
                    cmd.Parameters.Add(ldAppResource._532319, loLdcommon.gcFirmnumber);
                    cmd.Parameters.Add(ldAppResource._532338, Convert.ToString(loSearchRow[ldAppResource._21543]));
                    cmd.Parameters.Add(ldAppResource._532357, Convert.ToDouble(loSearchRow[ldAppResource._2125029]));
                    cmd.Parameters.Add(ldAppResource._532376, Convert.ToString(loSearchRow[ldAppResource._2125052]));
                    cmd.Parameters.Add(ldAppResource._2125071, Convert.ToString(loSearchRow[ldAppResource._21448]));

                    cmd.ExecuteNonQuery();
                    loTrans.Commit();

                    // Named like the format 1 files, except that the date uses pattern _568801
                    // rather than _5905102.
                    lcSpeednumber = ldAppResource._613423 + Convert.ToString(loDeliveryTrans.Rows[0][ldAppResource._23580]).Trim() +
                                ldAppResource._588692 + Convert.ToString(loDeliveryTrans.Rows[0][ldAppResource._23093]) +
                                ldAppResource._588692 + Convert.ToString(loDeliveryTrans.Rows[0][ldAppResource._21604]).Trim() +
                                ldAppResource._7717723 + tdExecutiondate.ToString(ldAppResource._568801) + ldAppResource._443404;
                    lcOutFileName = lcFilePath + lcSpeednumber;

                    loFilerow = loDatatable.NewRow();
                    loFilerow[ldAppResource._443436] = lcOutFileName;
                    loDatatable.Rows.Add(loFilerow);
                    loStreamWriter = new StreamWriter(lcOutFileName);
                    // Tracking starts at row 0's code, so the first row writes straight into this
                    // file.
                    lcCmCode = Convert.ToString(loDeliveryTrans.Rows[0][ldAppResource._23580]);
                    lnSpeedeSequence = Convert.ToInt32(loDeliveryTrans.Rows[0][ldAppResource._7717736]);
                    // Record numbers restart at 1 in each file, and they are padded to six or five
                    // digits depending on tnNsdledpm.
                    lnRecordNumber = 1;

                    // The tnNsdledpm flag switches the layout: 8-digit transaction and 6-digit
                    // record fields instead of 7 and 5. The header time is the current clock time,
                    // not the execution date.
                    if (tnNsdledpm == 1)
                        loStreamWriter.WriteLine(lnTransSequence.ToString().Trim().PadLeft(8, '0') + ldAppResource._2127053 + tcDpid.Trim().ToUpper()
                            + ldAppResource._1376894 + lnSpeedeSequence.ToString().Trim().PadLeft(6, '0')
                            + System.DateTime.Now.ToString(ldAppResource._228108) + ldAppResource._5262.PadLeft(10, ' '));
                    else
                        loStreamWriter.WriteLine(lnTransSequence.ToString().Trim().PadLeft(7, '0') + ldAppResource._2127053 + tcDpid.Trim().ToUpper()
                            + ldAppResource._2127070 + lnSpeedeSequence.ToString().Trim().PadLeft(5, '0')
                            + System.DateTime.Now.ToString(ldAppResource._228108) + ldAppResource._5262.PadLeft(10, ' '));

                    lox = 0;
                    while (lox <= loDeliveryTrans.Rows.Count - 1)
                    {
                        // As in format 1, rows must be grouped by _23580. Each change writes a
                        // trailer, closes the file, takes a new slip number and opens a new file.
                        if (lcCmCode != Convert.ToString(loDeliveryTrans.Rows[lox][ldAppResource._23580]))
                        {
                            if (tnNsdledpm == 1)
                            {
                                // In the EDPM layout the trailer total is the plain quantity sum,
                                // while each detail line carries the quantity times 1000.
                                lcActualPayin = lnTotalQty.ToString().Trim();
                                lcActualPayin = lcActualPayin.PadLeft(18, '0');
                                // Trailer in the tnNsdledpm layout: the transaction number padded
                                // to eight, _2127036, zero-filled fields, then the total at its
                                // slot and again at the end of the line. Example: a total of 250
                                // gives "000000000000000250" in both places.
                                loStreamWriter.WriteLine(lnTransSequence.ToString().Trim().PadLeft(8, '0') + ldAppResource._2127036
                                    + ldAppResource._569778.PadLeft(18, '0')
                                    + ldAppResource._569778.PadLeft(18, '0')
                                    + ldAppResource._569778.PadLeft(15, '0')
                                    + ldAppResource._569778.PadLeft(18, '0')
                                    + ldAppResource._569778.PadLeft(18, '0')
                                    + ldAppResource._569778.PadLeft(18, '0')
                                    + ldAppResource._569778.PadLeft(90, '0')
                                    + lcActualPayin
                                    + ldAppResource._569778.PadLeft(18, '0')
                                    + ldAppResource._569778.PadLeft(18, '0')
                                    + ldAppResource._569778.PadLeft(36, '0')
                                    + ldAppResource._569778.PadLeft(90, '0')
                                    + ldAppResource._569778.PadLeft(54, '0')
                                    + ldAppResource._5262.PadLeft(30, ' ')
                                    + lcActualPayin);
                            }
                            else
                            {
                                // In the other layout both the trailer and the detail lines use
                                // the quantity times 1000. Example: a total of 250 gives
                                // "000000000250000".
                                lcActualPayin = (lnTotalQty * 1000d).ToString().Trim();
                                lcActualPayin = lcActualPayin.PadLeft(15, '0');
                                loStreamWriter.WriteLine(lnTransSequence.ToString().Trim().PadLeft(7, '0') + ldAppResource._2127036
                                    + ldAppResource._569778.PadLeft(15, '0')
                                    + ldAppResource._569778.PadLeft(15, '0')
                                    + ldAppResource._569778.PadLeft(15, '0')
                                    + ldAppResource._569778.PadLeft(15, '0')
                                    + ldAppResource._569778.PadLeft(15, '0')
                                    + ldAppResource._569778.PadLeft(15, '0')
                                    + ldAppResource._569778.PadLeft(75, '0')
                                    + lcActualPayin
                                    + ldAppResource._569778.PadLeft(15, '0')
                                    + ldAppResource._569778.PadLeft(15, '0')
                                    + ldAppResource._569778.PadLeft(120, '0')
                                    + ldAppResource._569778.PadLeft(270, '0')
                                    + ldAppResource._5262.PadLeft(30, ' ')
                                    + lcActualPayin);
                            }
                            if (loStreamWriter != null)
                                loStreamWriter.Close();


                            // The lookup again uses row 0's exchange, so every file in the run
                            // draws from one slip book row.
                            loSearchRow = loslipbookdt.Rows.Find(new object[4] { Convert.ToString(loDeliveryTrans.Rows[0][ldAppResource._21448]),
                                                                         ldAppResource._1335893, ldAppResource._2127113,1});
                            if (loSearchRow == null)
                            {
                                loLdcommon.gcErrormessage = ldAppResource._2127118;
                                if (loLdcommon.gcConn.State == ConnectionState.Open)
                                    loLdcommon.gcConn.Close();

                                loExchangeExport = null;
                                return loExchangeExport;
                            }

                            lnTransSequence = Convert.ToInt32(loSearchRow[ldAppResource._2127215]) + Convert.ToInt32(loSearchRow[ldAppResource._2124558]);
                            loSearchRow[ldAppResource._2124558] = Convert.ToInt32(loSearchRow[ldAppResource._2124558]) + 1;

                            //Update slip

                            cmd.CommandType = CommandType.Text;

                            loTrans = loLdcommon.gcConn.BeginTransaction();
                            cmd.Transaction = loTrans;

                            cmd.CommandText = ldAppResource._2127248;
                            cmd.CommandText += ldAppResource._2127406;
                            cmd.CommandText += ldAppResource._2127562;

                            cmd.Parameters.Clear();
                            cmd.Parameters.Add(ldAppResource._2127714, Convert.ToDouble(loSearchRow[ldAppResource._2124558]));
                            cmd.Parameters.Add(ldAppResource._532319, loLdcommon.gcFirmnumber);
                            cmd.Parameters.Add(ldAppResource._532338, Convert.ToString(loSearchRow[ldAppResource._21543]));
                            cmd.Parameters.Add(ldAppResource._532357, Convert.ToDouble(loSearchRow[ldAppResource._2125029]));
                            cmd.Parameters.Add(ldAppResource._532376, Convert.ToString(loSearchRow[ldAppResource._2125052]));
                            cmd.Parameters.Add(ldAppResource._2125071, Convert.ToString(loSearchRow[ldAppResource._21448]));

                            cmd.ExecuteNonQuery();
                            loTrans.Commit();


                             // The new name takes code, settlement and segment from the current
                             // row, so each group's file is named after that group.
                             lcSpeednumber = ldAppResource._613423 + Convert.ToString(loDeliveryTrans.Rows[lox][ldAppResource._23580]).Trim() +
                                        ldAppResource._588692 + Convert.ToString(loDeliveryTrans.Rows[lox][ldAppResource._23093]) +
                                        ldAppResource._588692 + Convert.ToString(loDeliveryTrans.Rows[lox][ldAppResource._21604]) +
                                        ldAppResource._7717723 + tdExecutiondate.ToString(ldAppResource._568801) + ldAppResource._443404;
                             lcOutFileName = lcFilePath + lcSpeednumber;

                            loFilerow = loDatatable.NewRow();
                            loFilerow[ldAppResource._443436] = lcOutFileName;
                            loDatatable.Rows.Add(loFilerow);

                            loStreamWriter = new StreamWriter(lcOutFileName);
                            lcCmCode = Convert.ToString(loDeliveryTrans.Rows[lox][ldAppResource._23580]);
                            // A new group's header count is read from its first row.
                            lnSpeedeSequence = Convert.ToInt32(loDeliveryTrans.Rows[lox][ldAppResource._7717736]);
                            lnRecordNumber = 1;
                            // The total restarts so each trailer covers only its own file.
                            lnTotalQty = 0;

                            // The new header follows the same layout switch. It stamps the clock
                            // time at the moment this file opens, so files of one run can show
                            // different times.
                            if (tnNsdledpm == 1)
                                loStreamWriter.WriteLine(lnTransSequence.ToString().Trim().PadLeft(8, '0') + ldAppResource._2127053 + tcDpid.Trim().ToUpper()
                                    + ldAppResource._1376894 + lnSpeedeSequence.ToString().Trim().PadLeft(6, '0')
                                    + System.DateTime.Now.ToString(ldAppResource._228108) + ldAppResource._5262.PadLeft(10, ' '));
                            else
                                loStreamWriter.WriteLine(lnTransSequence.ToString().Trim().PadLeft(7, '0') + ldAppResource._2127053 + tcDpid.Trim().ToUpper()
                                    + ldAppResource._2127070 + lnSpeedeSequence.ToString().Trim().PadLeft(5, '0')
                                    + System.DateTime.Now.ToString(ldAppResource._228108) + ldAppResource._5262.PadLeft(10, ' '));
                        }
                        if (Convert.ToString(loDeliveryTrans.Rows[lox][ldAppResource._21604]) == ldAppResource._3637)
                        {
                            if (Convert.ToString(lcSlipNumber).Trim().Length >= 6)
                            {
                                lsq = Convert.ToString(lcSlipNumber).Substring(Convert.ToString(lcSlipNumber).Length - 3);
                                loi = Convert.ToInt32(lsq);
                                lcSeekSlipNumber = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(loLdcommon.gcFinancialyear.Length - 2, 2)
                                    + loi.ToString().PadLeft(3, '0');
                            }
                            else
                            {
                                lcSeekSlipNumber = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(loLdcommon.gcFinancialyear.Length - 2, 2)
                                   + lcSlipNumber.ToString().PadLeft(3, '0');
                            }
                        }
                        else
                            lcSeekSlipNumber = lcSlipNumber.ToString();

                        // The detail layout follows the same tnNsdledpm switch as the header and
                        // trailer, so one file never mixes the two layouts.
                        if (tnNsdledpm == 1)
                        {
                            // Each line carries the quantity multiplied by 1000 and padded to
                            // eighteen. Example: 12 gives "000000000000012000".
                            lcActualPayin = (Convert.ToDouble(loDeliveryTrans.Rows[lox][ldAppResource._7632330]) * 1000d).ToString().Trim();
                            lcActualPayin = lcActualPayin.PadLeft(18, '0');
                            // When the _2121748 column is blank, fixed-width spaces take the place
                            // of the fields that depend on it, so later columns stay in the same
                            // positions.
                            loStreamWriter.WriteLine(lnTransSequence.ToString().Trim().PadLeft(8, '0') + ldAppResource._2125397
                                    + lnRecordNumber.ToString().Trim().PadLeft(6, '0')
                                    + ldAppResource._2127742
                                    + (string.IsNullOrWhiteSpace(Convert.ToString(loDeliveryTrans.Rows[lox][ldAppResource._2121748]))
                                        ? ldAppResource._5262.PadLeft(14, ' ')
                                        : Convert.ToString(loDeliveryTrans.Rows[lox][ldAppResource._2121748]).Trim()
                                          + Convert.ToString(loDeliveryTrans.Rows[lox][ldAppResource._7603989]).Trim().PadLeft(8, '0')
                                          + ldAppResource._7724260)
                                    + Convert.ToString(loExchangePara.Rows[0][ldAppResource._7626890]).Trim().PadLeft(8, '0')
                                    + Convert.ToString(loDeliveryTrans.Rows[lox][ldAppResource._1592727]).Trim().PadRight(12, ' ')
                                    + lcActualPayin
                                    + (string.IsNullOrWhiteSpace(Convert.ToString(loDeliveryTrans.Rows[lox][ldAppResource._2121748]))
                                        ? ldAppResource._5262.PadLeft(10, ' ')
                                        : ldAppResource._5262.PadLeft(9, ' ') + ldAppResource._569778)
                                    + Convert.ToString(Convert.ToInt32(loDeliveryTrans.Rows[lox][ldAppResource._2126734])).Trim().PadLeft(2, '0')
                                    + lcSeekSlipNumber
                                    + (string.IsNullOrWhiteSpace(Convert.ToString(loDeliveryTrans.Rows[lox][ldAppResource._2121748]))
                                        ? ldAppResource._5262.PadLeft(7, ' ')
                                        : Convert.ToString(loDeliveryTrans.Rows[lox][ldAppResource._7717736]).Trim().PadLeft(6, '0') + ldAppResource._5262)
                                    + tdExecutiondate.ToString(ldAppResource._228108)
                                    + ldAppResource._5262.PadLeft(49, ' ')
                                    + Convert.ToString(loDeliveryTrans.Rows[lox][ldAppResource._7603989]).Trim().PadRight(35, ' ')
                                    + ldAppResource._569778.PadLeft(135, '0')
                                    + ldAppResource._569778
                                    + ldAppResource._5262.PadLeft(24, ' ')
                                    + ldAppResource._5262.PadLeft(400, ' '));
                        }
                        else
                        {
                            // This layout pads the multiplied quantity to fifteen instead.
                            // Example: 12 gives "000000000012000".
                            lcActualPayin = (Convert.ToDouble(loDeliveryTrans.Rows[lox][ldAppResource._7632330]) * 1000d).ToString().Trim();
                            lcActualPayin = lcActualPayin.PadLeft(15, '0');
                            // Here the positions are fixed with no _2121748 test: seven spaces
                            // stand before the exchange value, and the record number is padded to
                            // five.
                            loStreamWriter.WriteLine(lnTransSequence.ToString().Trim().PadLeft(7, '0') + ldAppResource._2125397
                             + lnRecordNumber.ToString().Trim().PadLeft(5, '0')
                             + ldAppResource._2127742
                             + ldAppResource._5262.PadLeft(7, ' ')
                             + Convert.ToString(loExchangePara.Rows[0][ldAppResource._7626890]).Trim().PadLeft(8, '0')
                             + Convert.ToString(loDeliveryTrans.Rows[lox][ldAppResource._1592727]).Trim().PadRight(12, ' ')
                             + lcActualPayin
                             + ldAppResource._5262.PadLeft(10, ' ')
                             + Convert.ToString(Convert.ToInt32(loDeliveryTrans.Rows[lox][ldAppResource._2126734])).Trim().PadLeft(2, '0')
                             + lcSeekSlipNumber
                             + tdExecutiondate.ToString(ldAppResource._228108)
                             + ldAppResource._5262.PadLeft(41, ' ')
                             + Convert.ToString(loDeliveryTrans.Rows[lox][ldAppResource._7603989]).Trim().PadRight(20, ' ')
                             + ldAppResource._569778.PadLeft(70, '0')
                             + ldAppResource._5262.PadLeft(38, ' '));
                        }
                        // The record number and the total go up only after the line is written, so
                        // the first line is number 1.
                        lnRecordNumber = lnRecordNumber + 1;
                        lnTotalQty = lnTotalQty + Convert.ToDouble(loDeliveryTrans.Rows[lox][ldAppResource._7632330]);


                        lox = lox + 1;
                    }

                    // Final trailer for the last group, using the same layout split as the trailer
                    // inside the loop.
                    if (tnNsdledpm == 1)
                    {
                        // The final tnNsdledpm trailer also uses the plain total, so it matches
                        // one written at a group change.
                        lcActualPayin = lnTotalQty.ToString().Trim();
                        lcActualPayin = lcActualPayin.PadLeft(18, '0');
                        loStreamWriter.WriteLine(lnTransSequence.ToString().Trim().PadLeft(8, '0') + ldAppResource._2127036
                            + ldAppResource._569778.PadLeft(18, '0')
                            + ldAppResource._569778.PadLeft(18, '0')
                            + ldAppResource._569778.PadLeft(15, '0')
                            + ldAppResource._569778.PadLeft(18, '0')
                            + ldAppResource._569778.PadLeft(18, '0')
                            + ldAppResource._569778.PadLeft(18, '0')
                            + ldAppResource._569778.PadLeft(90, '0')
                            + lcActualPayin
                            + ldAppResource._569778.PadLeft(18, '0')
                            + ldAppResource._569778.PadLeft(18, '0')
                            + ldAppResource._569778.PadLeft(36, '0')
                            + ldAppResource._569778.PadLeft(90, '0')
                            + ldAppResource._569778.PadLeft(54, '0')
                            + ldAppResource._5262.PadLeft(30, ' ')
                            + lcActualPayin);
                    }
                    else
                    {
                        // Here the total is multiplied by 1000, matching this layout's detail
                        // lines. Example: 250.5 gives 250500, written as "000000000250500".
                        lcActualPayin = (lnTotalQty * 1000d).ToString().Trim();
                        lcActualPayin = lcActualPayin.PadLeft(15, '0');
                        loStreamWriter.WriteLine(lnTransSequence.ToString().Trim().PadLeft(7, '0') + ldAppResource._2127036
                            + ldAppResource._569778.PadLeft(15, '0')
                            + ldAppResource._569778.PadLeft(15, '0')
                            + ldAppResource._569778.PadLeft(15, '0')
                            + ldAppResource._569778.PadLeft(15, '0')
                            + ldAppResource._569778.PadLeft(15, '0')
                            + ldAppResource._569778.PadLeft(15, '0')
                            + ldAppResource._569778.PadLeft(75, '0')
                            + lcActualPayin
                            + ldAppResource._569778.PadLeft(15, '0')
                            + ldAppResource._569778.PadLeft(15, '0')
                            + ldAppResource._569778.PadLeft(120, '0')
                            + ldAppResource._569778.PadLeft(270, '0')
                            + ldAppResource._5262.PadLeft(30, ' ')
                            + lcActualPayin);
                    }
                    // The last group's file is closed only after its trailer is written, so every
                    // file in this block ends with a trailer.
                    if (loStreamWriter != null)
                        loStreamWriter.Close();
                }

                // Reached only when every block has finished, so callers can treat a non-null
                // result as success.
                loExchangeExport = loDatatable;
               
            }
            catch (Exception Err)
            {
                int err_line = 0;
                // Tries to pull a line number out of the stack trace for the message. It stays 0
                // when the trace has no match.
                if (Regex.IsMatch(Err.StackTrace, ldAppResource._23252))
                {
                    // The number is taken from the first digits after the _23263 text in the
                    // trace. TryParse leaves err_line at 0 when no digits follow.
                    if (Regex.Match(Err.StackTrace, ldAppResource._23252).Index > 0)
                        int.TryParse(Regex.Match(Err.StackTrace.Substring(Err.StackTrace.IndexOf(ldAppResource._23263, 0)), @"\d+").Value, out err_line);
                }
                // The message joins _23276, the exception text, the method name and the parsed
                // line, and it replaces whatever a helper had left in gcErrormessage.
                loLdcommon.gcErrormessage = ldAppResource._23276 + Err.Message + System.Environment.NewLine
                    + ldAppResource._23323 + MethodBase.GetCurrentMethod().Name + ldAppResource._218294 + err_line;

                // The log includes the last SQL text built, which can help when a query step
                // failed.
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, Err.StackTrace, loLdcommon.gcErrormessage,
                  loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcSql);

                if (loLdcommon.gcConn.State == ConnectionState.Open)
                    loLdcommon.gcConn.Close();

                // A half-written file is closed but not deleted. Files already created stay on
                // disk even though the caller gets null.
                if (loStreamWriter != null)
                    loStreamWriter.Close();

                loExchangeExport = null;
                
            }

            // A single exit for the success path and the catch. The early exits inside the try
            // return before reaching it.
            return loExchangeExport;

        }
    }
}
