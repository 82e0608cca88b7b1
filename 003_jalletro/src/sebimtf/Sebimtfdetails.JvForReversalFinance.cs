/*
 * Turns an XML list of account amounts into paired reversal vouchers, returning them as a table
 * and writing them to a pipe-delimited text file. It first validates the environment and the
 * series master for tcSeriescode, then reads and sorts the XML. After that it makes two
 * control-break passes, the first over VALUE and the second over TAXAMOUNT. Each account with a
 * nonzero total draws two voucher numbers through getvoucheradapter and emits four table rows and
 * four file lines. State is shared through loLdcommon: gcConn must be open on entry and is closed
 * on every exit, moDataadapter is replaced by each query, and gcErrormessage carries the outcome
 * text.
 */
using System;
using System.Data;
using System.IO;
using System.Xml;
using Oracle.ManagedDataAccess.Client;
using System.Reflection;
using System.Text.RegularExpressions;

namespace sebimtf
{
    /// <summary>
    /// Builds margin-trading-finance reversal vouchers from an XML input file.
    /// </summary>
    public partial class Sebimtfdetails
    {
        /// <summary>
        /// Returns one row per voucher line, or null on any failure with the reason in
        /// loLdcommon.gcErrormessage. VALUE and TAXAMOUNT are summed per ACCOUNTCODE, and each
        /// nonzero total yields two vouchers of two lines each. The lines go both to the returned
        /// table and to a pipe-delimited file whose path comes back in tcOutputfile, and gcConn is
        /// closed on return.
        /// </summary>
        public DataTable jvforreversalfinance(Ldcommon.ldclasslibrary loLdcommon, string tcXmlfile, string tcFilepath, int tnDatasessionid, DateTime tdTransactiondate, string tcSeriescode, string tcSeriestag, string tcExchcode, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcDebitac, int tnSebimtfproduct, out string tcOutputfile, string tcBackend, Ldcommon.ldclasslibrary loLdmasters)
        {
            // Declared before the try so the catch block can log the last statement built.
            string lcSqlstr = string.Empty;
            // An out parameter must be assigned before any return, so it starts as null and every
            // early return leaves it that way.
            tcOutputfile = null;
            // Holds the XML rows, and after sorting it is replaced by the sorted copy that both
            // passes index.
            var loTemptable = new DataTable();
            // Holds the series-master row first. It is later reused as the target of each
            // voucher-number fill, which is why it is cleared before every draw.
            var loFinancetable = new DataTable();
            // Gets its columns from the ROWNUM=0 query and collects every output row. It becomes
            // the returned table.
            var loDataresults = new DataTable();

            try
            {
                // The caller must open gcConn, and every return path below closes it, success
                // included.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "50" + "1" + ": "
                                                + "Database Connection failed...";
                    return null;
                }
                // Only a 32-bit process on a 64-bit OS is rejected. On a 32-bit OS the check is
                // skipped.
                if (Environment.Is64BitOperatingSystem)
                {
                    if (Environment.Is64BitProcess == false)
                    {
                        loLdcommon.gcErrormessage = "50" + "1" + "205" + ": "
                                                    + "Please run the Process on x64 based Architecture...";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }
                }
                // The returned table is not read in this method. The call matters for the status
                // it leaves in gcErrormessage, which the next check tests.
                DataTable loSetuptable = loLdcommon.getsetupparameters(tnDatasessionid, 5);
                // getsetupparameters reports success with a message beginning "OK". Anything else aborts
                // and leaves the callee's message in gcErrormessage for the caller.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                // tcDebitac is the ledger account on half of all voucher lines, so an empty value
                // stops the run before any voucher number is drawn.
                if (string.IsNullOrEmpty(tcDebitac))
                {
                    loLdcommon.gcErrormessage = "50" + "8" + "07" + ": " + "Cannot Process Without a Debit Account... ";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                // tcSeriescode is used as the financial-year filter with quotes doubled, so a code
                // containing an apostrophe still forms a single literal.
                loFinancetable = loLdmasters.getSeriesmaster(1, tnDatasessionid, "N",
                    " where FINANCIALYEAR='" + (tcSeriescode ?? string.Empty).Replace("'", "''") + "'", "" , tcBackend, loLdcommon);
                // An OK status with no series-master row still reaches Rows[0] in the switch
                // below, which throws and ends the run in the catch block.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                // Only the first series-master row is consulted. "F" requires MTFPeriod to equal
                // the transaction month as a six-digit yyyyMM integer. "Q" requires MTDDATE to
                // equal tdTransactiondate exactly, time of day included. Any other type skips the
                // check.
                switch (System.Convert.ToString(loFinancetable.Rows[0]["MtfType"].ToString().Trim()))
                {
                    case "F":
                        {
                            // A DBNull or non-numeric MTFPeriod makes ToInt32 throw, and the run
                            // ends in the catch block rather than with this message.
                            if (System.Convert.ToInt32(loFinancetable.Rows[0]["MTFPeriod"]) != System.Convert.ToInt32(tdTransactiondate.ToString("yyyyMM")))
                            {
                                // This text is what the caller receives when the period check
                                // fails. The run stops before the output folder or file is
                                // touched.
                                loLdcommon.gcErrormessage = "The MTF Period However Matches ";
                                if (loLdcommon.gcConn.State == ConnectionState.Open)
                                {
                                    loLdcommon.gcConn.Close();
                                }
                                return null;
                            }
                            break;
                        }
                    case "Q":
                        {
                            // DateTime inequality compares ticks only and ignores Kind, so a
                            // stored date with midnight time fails against a transaction date that
                            // carries a time of day.
                            if (System.Convert.ToDateTime(loFinancetable.Rows[0]["MTDDATE"]) != tdTransactiondate)
                            {
                                loLdcommon.gcErrormessage = "The MTF Date However Matches";
                                if (loLdcommon.gcConn.State == ConnectionState.Open)
                                {
                                    loLdcommon.gcConn.Close();
                                }
                                return null;
                            }

                            break;
                        }
                }

                string lcFilepath;
                // tcFilepath must not be null. A blank or whitespace-only value falls back to the
                // temp folder.
                if (tcFilepath.Trim() == "")
                {
                    // The temp folder belongs to the current user's environment, so the output
                    // location can differ between accounts running the same job.
                    lcFilepath = System.IO.Path.GetTempPath();
                }
                else
                {
                    lcFilepath = (tcFilepath).Trim();
                }

                // On failure, whatever message Createdirectory left in gcErrormessage is returned
                // to the caller.
                bool llOk = loLdcommon.Createdirectory(lcFilepath);
                if (!llOk)
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                // File.Exists also returns false for a null or malformed path or a location the
                // process cannot read, and all of these get the "does not exists" message.
                if (File.Exists(tcXmlfile) == false)
                {
                    // The checks so far create nothing except the output folder, so a missing
                    // input file leaves only that folder behind.
                    loLdcommon.gcErrormessage = "53" + "1" + ": " + "Specified Input XML File - " + tcXmlfile
                                                + " does not exists...";

                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;


                }

                // DTD processing is prohibited and there is no resolver, so a DOCTYPE in the input
                // raises an XmlException and no external resource is fetched.
                var loReadersettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                using (XmlReader loXmlreader = XmlReader.Create(tcXmlfile, loReadersettings))
                {
                    // The resulting table must have ACCOUNTCODE, VALUE and TAXAMOUNT columns,
                    // because both passes read them by name.
                    loTemptable.ReadXml(loXmlreader); /* Read the input XMLFile to a Datatable*/
                }
                // A file that parses but yields no rows is rejected before the output file is
                // created.
                if (loTemptable.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "53" + "8" + ":" + "Error Input Data..." + "54" + "1"
                                                + ": Zero Records Found...";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // DataView.ToTable without arguments reuses the source table's name, so the sorted
                // copy keeps "VoucherElement".
                loTemptable.TableName = "VoucherElement";
                // Sorting by ACCOUNTCODE puts each account's rows next to each other. Both passes
                // below close an account's total when the code changes, so unsorted input would
                // split one account into several voucher pairs.
                loTemptable.DefaultView.Sort = "ACCOUNTCODE";
                // ToTable copies the rows in view order. Without it the loops would index the
                // unsorted Rows collection, because the sort only affects the view.
                loTemptable = loTemptable.DefaultView.ToTable();
                // Starts as null so that the null checks before each Close stay valid. It is
                // assigned as soon as the output path is known.
                StreamWriter lotextfilewrite = null;
                // The name uses today's date, not tdTransactiondate, and StreamWriter overwrites
                // an existing file. A second run on the same day for the same exchange therefore
                // replaces the first file. GetTempPath already ends with a separator, so that case
                // produces a doubled backslash, which Windows path parsing accepts.
                string lcOutputfile = lcFilepath + "\\" + tcExchcode.Trim() + "_MarginTradingFinance_" +
                                      DateTime.Now.ToString("yyyyMMdd") + ".txt";
                // A StreamWriter opened on a path writes UTF-8 without a byte-order mark. It holds
                // the file open until Close, so another process cannot replace it during the run.
                lotextfilewrite = new StreamWriter(lcOutputfile);
                // These hold the two voucher numbers and the previous row's account code.
                // lcAccountcode is the control-break key that both passes compare against.
                string lcVoucherno1, lcVoucherno2, lcAccountcode;
                lcVoucherno1 = lcVoucherno2 = lcAccountcode = string.Empty;
                // Running VALUE total for the current account. Each flush reads it and then zeroes
                // it, and the final flush after the loop reads it once more.
                double ldVoucheramount;
                ldVoucheramount = 0;
                lcSqlstr = string.Empty;
                // The aliases set the column names that every row block writes. A new column added
                // here stays DBNull in each output row unless all four row blocks assign it.
                lcSqlstr += "SELECT yy.ErrorMessage as Message,yy.Voucherno as Voucherno ,yy.Accountcode as Accountcode,";
                lcSqlstr += "yy.TransactionDate as Transactiondate,yy.Exchangecode,yy.Exchangesettlementid as Settlementid,";
                lcSqlstr += "yy.Narrationline1 as Narrationline1 ,yy.Narrationline2 as Narrationline2 ,";
                lcSqlstr += "yy.Narrationline3 as Narrationline3 ,yy.Narrationline4 as Narrationline4 ,";
                lcSqlstr += "yy.Narrationline5 as Narrationline5 ,yy.Process as Process ,yy.Recordid as Recordid ,";
                lcSqlstr += "yy.Registerflag as Registerflag,yy.Operationsflag as Operationsflag ,";
                lcSqlstr += "yy.Sebimtfproduct as Sebimtfproduct,yy.Creditamount as Creditamount,";
                lcSqlstr += "yy.Debitamount as Debitamount,yy.Variationamount as Variationamount,";
                lcSqlstr += "yy.Displayvalue as Displayvalue ";
                lcSqlstr += "FROM Explorevoucherelement yy ";
                // ROWNUM=0 matches no row, so Fill only creates the columns. The aliases fix the
                // column names the rows below write to, and the column types come from
                // Explorevoucherelement.
                lcSqlstr += "WHERE ROWNUM=0 ";

                // The adapter is kept on the shared loLdcommon field and replaced by each
                // voucher-number query.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstr, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(loDataresults);
                // Holds each drawn number as Int32 before it is formatted into a voucher string.
                int lcVoucherno;
                string lcVouchernostr;
                // Control-break pass over principal amounts. VALUE is summed per account, and an
                // account's vouchers are written when the next row has a different code or, for
                // the last account, after the loop.
                for (int lnRowno = 0; lnRowno <= loTemptable.Rows.Count - 1; lnRowno++)
                {
                    // lcAccountcode is empty only before the first row, so nothing is flushed
                    // there and lnRowno - 1 below is always at least 0.
                    if (!string.IsNullOrEmpty(lcAccountcode))
                    {
                        // String.Equals is ordinal and case-sensitive, so codes that differ only
                        // in case or trailing spaces count as different accounts.
                        if (lcAccountcode.Equals(System.Convert.ToString(loTemptable.Rows[lnRowno]["ACCOUNTCODE"])) == false)
                        {
                            // An account whose values net to zero, for example +500 and -500, gets
                            // no vouchers, no table rows and no file lines.
                            if (ldVoucheramount != 0)
                            {
                                // Clearing keeps the columns but removes old rows, so Rows[0]
                                // below is the fresh number. Without it Rows[0] would still be the
                                // series-master row or the previous draw, and ToInt32 on a DBNull
                                // VOUCHER would throw InvalidCastException.
                                loFinancetable.Clear();
                                // Two numbers are drawn per account. The first becomes voucher 1
                                // and the second becomes voucher 2, and both are drawn before any
                                // row for the account is added.
                                lcSqlstr = "SELECT SMART_INCREMENT(:tcFirmnumber, :tcFinancialyear, :tcSeriescode, :tcSeriestag) AS VOUCHER FROM DUAL";
                                // Each draw gets a new command with freshly bound parameters. The
                                // adapter replaces the shared moDataadapter.
                                loLdcommon.moDataadapter = getvoucheradapter(lcSqlstr, loLdcommon, tcSeriescode, tcSeriestag);
                                // Fill runs on the already open gcConn and leaves it open. The
                                // VOUCHER column is added to loFinancetable's existing columns on
                                // the first draw.
                                loLdcommon.moDataadapter.Fill(loFinancetable);
                                // An empty result is reported as the database lacking
                                // SMART_INCREMENT. The writer is closed before returning null so
                                // the partly written file is released.
                                if (loFinancetable.Rows.Count == 0)
                                {
                                    if (lotextfilewrite != null)
                                    {
                                        lotextfilewrite.Close();
                                    }
                                    // The file is already closed at this point. The connection
                                    // follows, and the partial file stays on disk without its path
                                    // reaching the caller.
                                    loLdcommon.gcErrormessage = "35" + "6" + "93" + "74" + ": " + "Function smart_increment not found in the database";
                                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                                    {
                                        loLdcommon.gcConn.Close();
                                    }
                                    return null;
                                }
                                // The drawn number must fit in Int32, otherwise the conversion
                                // throws and the run ends in the catch block.
                                lcVoucherno = System.Convert.ToInt32(loFinancetable.Rows[0]["VOUCHER"]);
                                // Converting through Int32 drops any fractional or leading-zero
                                // form the database returned before padding.
                                lcVouchernostr = lcVoucherno.ToString().Trim();
                                // Voucher number layout is "MT", then the series code padded on
                                // the right to 5 characters, then the number zero-padded to 7.
                                // Series "2324" with number 45 gives "MT2324 0000045". Neither pad
                                // truncates, so a longer code or number lengthens the result.
                                lcVoucherno1 = @"MT" + tcSeriescode.PadRight(5, ' ') + lcVouchernostr.PadLeft(7, '0');
                                // Cleared again so the second draw's number, not the first, sits
                                // at Rows[0].
                                loFinancetable.Clear();
                                lcSqlstr = "SELECT SMART_INCREMENT(:tcFirmnumber, :tcFinancialyear, :tcSeriescode, :tcSeriestag) AS VOUCHER FROM DUAL";
                                loLdcommon.moDataadapter = getvoucheradapter(lcSqlstr, loLdcommon, tcSeriescode, tcSeriestag);
                                loLdcommon.moDataadapter.Fill(loFinancetable);
                                // The same empty-result guard as the first draw. Voucher 1 has
                                // been drawn but no row or line uses it yet when this returns.
                                if (loFinancetable.Rows.Count == 0)
                                {
                                    if (lotextfilewrite != null)
                                    {
                                        lotextfilewrite.Close();
                                    }
                                    loLdcommon.gcErrormessage = "35" + "6" + "93" + "74" + ": " + "Function smart_increment not found in the database";
                                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                                    {
                                        loLdcommon.gcConn.Close();
                                    }
                                    return null;
                                }
                                // A value outside Int32 range makes this throw, and the run ends
                                // in the catch block.
                                lcVoucherno = System.Convert.ToInt32(loFinancetable.Rows[0]["VOUCHER"]);
                                lcVouchernostr = lcVoucherno.ToString().Trim();
                                lcVoucherno2 = @"MT" + tcSeriescode.PadRight(5, ' ') + lcVouchernostr.PadLeft(7, '0');
                                // Each account yields four rows. Voucher 1 pairs a line on
                                // tcDebitac with a line on the client account, and voucher 2
                                // repeats the pair. Narrationline1 carries each line's ledger
                                // account, so the caller's four narration lines move down into
                                // Narrationline2 to 5.
                                DataRow loRow = loDataresults.NewRow();
                                // Rows follow the order debit line of voucher 1, client line of
                                // voucher 1, debit line of voucher 2, client line of voucher 2.
                                loRow["Voucherno"] = lcVoucherno1;
                                // The full DateTime goes into the row, time of day included, while
                                // the file line keeps only the date part.
                                loRow["Transactiondate"] = tdTransactiondate;
                                loRow["Exchangecode"] = tcExchcode;
                                // Settlementid, Creditamount, Registerflag, Variationamount,
                                // Process and Recordid are fixed at 0 on every output row.
                                loRow["Settlementid"] = 0;
                                loRow["Operationsflag"] = "TS";
                                // lnRowno - 1 is the last row of the account being closed, because
                                // the current row already belongs to the next account.
                                loRow["Accountcode"] = System.Convert.ToString(loTemptable.Rows[lnRowno - 1]["ACCOUNTCODE"]);
                                loRow["Message"] = "Z";
                                loRow["Narrationline1"] = tcDebitac;
                                // Debitamount always holds the magnitude, while the text file
                                // keeps the sign. Passing through ToString rounds to 15
                                // significant digits: 0.1 + 0.2 sums to 0.30000000000000004 and is
                                // stored as 0.3.
                                loRow["Debitamount"] = Math.Abs(System.Convert.ToDouble(ldVoucheramount.ToString()));
                                // In this block, voucher 1's debit-account line is marked "A" and
                                // its client line "Z", and voucher 2 swaps the two.
                                loRow["Displayvalue"] = "A";
                                loRow["Narrationline2"] = tcNarrationline1;
                                loRow["Narrationline3"] = tcNarrationline2;
                                loRow["Narrationline4"] = tcNarrationline3;
                                loRow["Narrationline5"] = tcNarrationline4;
                                loRow["Creditamount"] = 0;
                                loRow["Sebimtfproduct"] = tnSebimtfproduct;
                                loRow["Registerflag"] = 0;
                                loRow["Variationamount"] = 0;
                                loRow["Process"] = 0;
                                loRow["Recordid"] = 0;
                                loDataresults.Rows.Add(loRow);
                                // NewRow gives a fresh row each time. Reusing one row object for a
                                // second Rows.Add would throw, because a row can belong to a table
                                // only once.
                                loRow = loDataresults.NewRow();
                                loRow["Voucherno"] = lcVoucherno1;
                                loRow["Transactiondate"] = tdTransactiondate;
                                loRow["Exchangecode"] = tcExchcode;
                                loRow["Settlementid"] = 0;
                                loRow["Operationsflag"] = "TS";
                                loRow["Accountcode"] = System.Convert.ToString(loTemptable.Rows[lnRowno - 1]["ACCOUNTCODE"]);
                                loRow["Message"] = "Z";
                                // On the client line, the ledger field holds the same code as
                                // Accountcode.
                                loRow["Narrationline1"] = System.Convert.ToString(loTemptable.Rows[lnRowno - 1]["ACCOUNTCODE"]);
                                loRow["Debitamount"] = Math.Abs(System.Convert.ToDouble(ldVoucheramount.ToString()));
                                loRow["Displayvalue"] = "Z";
                                loRow["Narrationline2"] = tcNarrationline1;
                                loRow["Narrationline3"] = tcNarrationline2;
                                loRow["Narrationline4"] = tcNarrationline3;
                                loRow["Narrationline5"] = tcNarrationline4;
                                loRow["Creditamount"] = 0;
                                loRow["Sebimtfproduct"] = tnSebimtfproduct;
                                loRow["Registerflag"] = 0;
                                loRow["Variationamount"] = 0;
                                loRow["Process"] = 0;
                                loRow["Recordid"] = 0;
                                loDataresults.Rows.Add(loRow);
                                // Voucher 2 rows repeat voucher 1's amount and accounts, and only
                                // the number, product and Displayvalue marks differ.
                                loRow = loDataresults.NewRow();
                                loRow["Voucherno"] = lcVoucherno2;
                                loRow["Transactiondate"] = tdTransactiondate;
                                loRow["Exchangecode"] = tcExchcode;
                                loRow["Settlementid"] = 0;
                                loRow["Operationsflag"] = "TS";
                                loRow["Accountcode"] = System.Convert.ToString(loTemptable.Rows[lnRowno - 1]["ACCOUNTCODE"]);
                                loRow["Message"] = "Z";
                                // Voucher 2's first row is again the tcDebitac line, matching the
                                // third file line below.
                                loRow["Narrationline1"] = tcDebitac;
                                loRow["Debitamount"] = Math.Abs(System.Convert.ToDouble(ldVoucheramount.ToString()));
                                loRow["Displayvalue"] = "Z";
                                loRow["Narrationline2"] = tcNarrationline1;
                                loRow["Narrationline3"] = tcNarrationline2;
                                loRow["Narrationline4"] = tcNarrationline3;
                                loRow["Narrationline5"] = tcNarrationline4;
                                loRow["Creditamount"] = 0;
                                // Only voucher 1 rows carry tnSebimtfproduct. Voucher 2 rows store
                                // 0, which matches the empty product field in their file lines.
                                loRow["Sebimtfproduct"] = 0;
                                loRow["Registerflag"] = 0;
                                loRow["Variationamount"] = 0;
                                loRow["Process"] = 0;
                                loRow["Recordid"] = 0;
                                loDataresults.Rows.Add(loRow);
                                // Last row of the pair: voucher 2 against the client account
                                // itself.
                                loRow = loDataresults.NewRow();
                                loRow["Voucherno"] = lcVoucherno2;
                                loRow["Transactiondate"] = tdTransactiondate;
                                loRow["Exchangecode"] = tcExchcode;
                                loRow["Settlementid"] = 0;
                                loRow["Operationsflag"] = "TS";
                                loRow["Accountcode"] = System.Convert.ToString(loTemptable.Rows[lnRowno - 1]["ACCOUNTCODE"]);
                                loRow["Message"] = "Z";
                                loRow["Narrationline1"] = System.Convert.ToString(loTemptable.Rows[lnRowno - 1]["ACCOUNTCODE"]);
                                loRow["Debitamount"] = Math.Abs(System.Convert.ToDouble(ldVoucheramount.ToString()));
                                loRow["Displayvalue"] = "A";
                                loRow["Narrationline2"] = tcNarrationline1;
                                loRow["Narrationline3"] = tcNarrationline2;
                                loRow["Narrationline4"] = tcNarrationline3;
                                loRow["Narrationline5"] = tcNarrationline4;
                                loRow["Creditamount"] = 0;
                                loRow["Sebimtfproduct"] = 0;
                                loRow["Registerflag"] = 0;
                                loRow["Variationamount"] = 0;
                                loRow["Process"] = 0;
                                loRow["Recordid"] = 0;
                                loDataresults.Rows.Add(loRow);
                                // Line layout is voucher||date|exchange|TS|client account|ledger
                                // account|amount|narration 1 to 4||product||. The amount keeps its
                                // sign and uses the current culture's number format. The slash in
                                // "dd/MM/yyyy" is replaced by the culture's date separator.
                                lotextfilewrite.WriteLine(
                                    lcVoucherno1 + @"||" + tdTransactiondate.ToString("dd/MM/yyyy") + @"|" +
                                    tcExchcode + @"|TS|" + System.Convert.ToString(loTemptable.Rows[lnRowno - 1]["ACCOUNTCODE"]) + @"|" +
                                    tcDebitac + @"|" + ldVoucheramount + "|" +
                                    tcNarrationline1 + @"|" + tcNarrationline2 + @"|" + tcNarrationline3 + @"|" + tcNarrationline4 +
                                    @"||" + tnSebimtfproduct + @"||");
                                // Voucher 1's second line puts the client account in both the
                                // account field and the ledger field.
                                lotextfilewrite.WriteLine(
                                    lcVoucherno1 + @"||" + tdTransactiondate.ToString("dd/MM/yyyy") + @"|" +
                                    tcExchcode + @"|TS|" + System.Convert.ToString(loTemptable.Rows[lnRowno - 1]["ACCOUNTCODE"]) + @"|" +
                                    System.Convert.ToString(loTemptable.Rows[lnRowno - 1]["ACCOUNTCODE"]) + @"|" +
                                    ldVoucheramount + "|" + tcNarrationline1 + @"|" + tcNarrationline2 + @"|" + tcNarrationline3 + @"|" +
                                    tcNarrationline4 + @"||" + tnSebimtfproduct + @"||");
                                // Voucher 2 lines leave the product field empty and end with a
                                // longer run of empty fields than voucher 1 lines.
                                lotextfilewrite.WriteLine(
                                    lcVoucherno2 + @"||" + tdTransactiondate.ToString("dd/MM/yyyy") + @"|" +
                                    tcExchcode + @"|TS|" + System.Convert.ToString(loTemptable.Rows[lnRowno - 1]["ACCOUNTCODE"]) + @"|" +
                                    tcDebitac + @"|" + ldVoucheramount + "|" +
                                    tcNarrationline1 + @"|" + tcNarrationline2 + @"|" + tcNarrationline3 + @"|" + tcNarrationline4 +
                                    @"||" + "||||||||||||");
                                // Closing line of the account's group. With both passes writing,
                                // one account yields eight lines, four from VALUE and four from
                                // TAXAMOUNT.
                                lotextfilewrite.WriteLine(
                                    lcVoucherno2 + @"||" + tdTransactiondate.ToString("dd/MM/yyyy") + @"|" +
                                    tcExchcode + @"|TS|" + System.Convert.ToString(loTemptable.Rows[lnRowno - 1]["ACCOUNTCODE"]) + @"|" +
                                    System.Convert.ToString(loTemptable.Rows[lnRowno - 1]["ACCOUNTCODE"]) + @"|" +
                                    ldVoucheramount + "|" + tcNarrationline1 + @"|" + tcNarrationline2 + @"|" + tcNarrationline3 + @"|" +
                                    tcNarrationline4 + @"||" + "||||||||||||");
                                // Reset only after a flush. When the total is zero it already
                                // holds 0.
                                ldVoucheramount = 0;
                            }

                        }
                    }
                    // VALUE must convert to a number. An empty or non-numeric value throws and
                    // ends the run in the catch block, while zero values leave the sum unchanged.
                    if (System.Convert.ToDouble(loTemptable.Rows[lnRowno]["VALUE"]) != 0)
                    {
                        ldVoucheramount += System.Convert.ToDouble(loTemptable.Rows[lnRowno]["VALUE"]);
                    }
                    // Recorded after summing, so the next row can tell whether this account has
                    // ended.
                    lcAccountcode = System.Convert.ToString(loTemptable.Rows[lnRowno]["ACCOUNTCODE"]);
                }
                // Flushes the last account, which the loop never closes because no later row
                // changes the code. Rows.Count - 1 supplies that account's code.
                if (ldVoucheramount != 0)
                {
                    // This flush has no empty-result guard. If SMART_INCREMENT returns no row,
                    // Rows[0] throws and the run ends in the catch block.
                    loFinancetable.Clear();
                    lcSqlstr = "SELECT SMART_INCREMENT(:tcFirmnumber, :tcFinancialyear, :tcSeriescode, :tcSeriestag) AS VOUCHER FROM DUAL";
                    loLdcommon.moDataadapter = getvoucheradapter(lcSqlstr, loLdcommon, tcSeriescode, tcSeriestag);
                    loLdcommon.moDataadapter.Fill(loFinancetable);
                    // Same Int32 and padding rules as the in-loop draws, so the last account's
                    // numbers follow on from the previous account's.
                    lcVoucherno = System.Convert.ToInt32(loFinancetable.Rows[0]["VOUCHER"]);
                    lcVouchernostr = lcVoucherno.ToString().Trim();
                    lcVoucherno1 = @"MT" + tcSeriescode.PadRight(5, ' ') + lcVouchernostr.PadLeft(7, '0');
                    loFinancetable.Clear();
                    lcSqlstr = "SELECT SMART_INCREMENT(:tcFirmnumber, :tcFinancialyear, :tcSeriescode, :tcSeriestag) AS VOUCHER FROM DUAL";
                    loLdcommon.moDataadapter = getvoucheradapter(lcSqlstr, loLdcommon, tcSeriescode, tcSeriestag);
                    loLdcommon.moDataadapter.Fill(loFinancetable);
                    lcVoucherno = System.Convert.ToInt32(loFinancetable.Rows[0]["VOUCHER"]);
                    lcVouchernostr = lcVoucherno.ToString().Trim();
                    lcVoucherno2 = @"MT" + tcSeriescode.PadRight(5, ' ') + lcVouchernostr.PadLeft(7, '0');
                    // Here Accountcode comes from the last sorted row, because after the loop no
                    // following row exists to mark the boundary.
                    DataRow loRow = loDataresults.NewRow();

                    loRow["Voucherno"] = lcVoucherno1;
                    loRow["Transactiondate"] = tdTransactiondate;
                    loRow["Exchangecode"] = tcExchcode;
                    loRow["Settlementid"] = 0;
                    loRow["Operationsflag"] = "TS";
                    loRow["Accountcode"] = System.Convert.ToString(loTemptable.Rows[loTemptable.Rows.Count - 1]["ACCOUNTCODE"]);
                    loRow["Message"] = "Z";
                    loRow["Narrationline1"] = tcDebitac;
                    loRow["Debitamount"] = Math.Abs(System.Convert.ToDouble(ldVoucheramount.ToString()));
                    // In this block, voucher 1's debit-account line is marked "Z" and its client
                    // line "A", and voucher 2's lines are "A" and "Z".
                    loRow["Displayvalue"] = "Z";
                    loRow["Narrationline2"] = tcNarrationline1;
                    loRow["Narrationline3"] = tcNarrationline2;
                    loRow["Narrationline4"] = tcNarrationline3;
                    loRow["Narrationline5"] = tcNarrationline4;
                    loRow["Creditamount"] = 0;
                    loRow["Sebimtfproduct"] = tnSebimtfproduct;
                    loRow["Registerflag"] = 0;
                    loRow["Variationamount"] = 0;
                    loRow["Process"] = 0;
                    loRow["Recordid"] = 0;
                    loDataresults.Rows.Add(loRow);
                    loRow = loDataresults.NewRow();
                    loRow["Voucherno"] = lcVoucherno1;
                    loRow["Transactiondate"] = tdTransactiondate;
                    loRow["Exchangecode"] = tcExchcode;
                    loRow["Settlementid"] = 0;
                    loRow["Operationsflag"] = "TS";
                    loRow["Accountcode"] = System.Convert.ToString(loTemptable.Rows[loTemptable.Rows.Count - 1]["ACCOUNTCODE"]);
                    loRow["Message"] = "Z";
                    loRow["Narrationline1"] = System.Convert.ToString(loTemptable.Rows[loTemptable.Rows.Count - 1]["ACCOUNTCODE"]);
                    loRow["Debitamount"] = Math.Abs(System.Convert.ToDouble(ldVoucheramount.ToString()));
                    // Client line of voucher 1. Both voucher 1 rows carry tnSebimtfproduct, as in
                    // the loop block.
                    loRow["Displayvalue"] = "A";
                    loRow["Narrationline2"] = tcNarrationline1;
                    loRow["Narrationline3"] = tcNarrationline2;
                    loRow["Narrationline4"] = tcNarrationline3;
                    loRow["Narrationline5"] = tcNarrationline4;
                    loRow["Creditamount"] = 0;
                    loRow["Sebimtfproduct"] = tnSebimtfproduct;
                    loRow["Registerflag"] = 0;
                    loRow["Variationamount"] = 0;
                    loRow["Process"] = 0;
                    loRow["Recordid"] = 0;
                    loDataresults.Rows.Add(loRow);
                    loRow = loDataresults.NewRow();
                    loRow["Voucherno"] = lcVoucherno2;
                    loRow["Transactiondate"] = tdTransactiondate;
                    loRow["Exchangecode"] = tcExchcode;
                    loRow["Settlementid"] = 0;
                    loRow["Operationsflag"] = "TS";
                    loRow["Accountcode"] = System.Convert.ToString(loTemptable.Rows[loTemptable.Rows.Count - 1]["ACCOUNTCODE"]);
                    loRow["Message"] = "Z";
                    loRow["Narrationline1"] = tcDebitac;
                    loRow["Debitamount"] = Math.Abs(System.Convert.ToDouble(ldVoucheramount.ToString()));
                    // Voucher 2 debit-account line. Its product is 0, matching the empty product
                    // field in its file line.
                    loRow["Displayvalue"] = "A";
                    loRow["Narrationline2"] = tcNarrationline1;
                    loRow["Narrationline3"] = tcNarrationline2;
                    loRow["Narrationline4"] = tcNarrationline3;
                    loRow["Narrationline5"] = tcNarrationline4;
                    loRow["Creditamount"] = 0;
                    loRow["Sebimtfproduct"] = 0;
                    loRow["Registerflag"] = 0;
                    loRow["Variationamount"] = 0;
                    loRow["Process"] = 0;
                    loRow["Recordid"] = 0;
                    loDataresults.Rows.Add(loRow);
                    loRow = loDataresults.NewRow();
                    loRow["Voucherno"] = lcVoucherno2;
                    loRow["Transactiondate"] = tdTransactiondate;
                    loRow["Exchangecode"] = tcExchcode;
                    loRow["Settlementid"] = 0;
                    loRow["Operationsflag"] = "TS";
                    loRow["Accountcode"] = System.Convert.ToString(loTemptable.Rows[loTemptable.Rows.Count - 1]["ACCOUNTCODE"]);
                    loRow["Message"] = "Z";
                    loRow["Narrationline1"] = System.Convert.ToString(loTemptable.Rows[loTemptable.Rows.Count - 1]["ACCOUNTCODE"]);
                    loRow["Debitamount"] = Math.Abs(System.Convert.ToDouble(ldVoucheramount.ToString()));
                    // Final row for the last account's VALUE total.
                    loRow["Displayvalue"] = "Z";
                    loRow["Narrationline2"] = tcNarrationline1;
                    loRow["Narrationline3"] = tcNarrationline2;
                    loRow["Narrationline4"] = tcNarrationline3;
                    loRow["Narrationline5"] = tcNarrationline4;
                    loRow["Creditamount"] = 0;
                    loRow["Sebimtfproduct"] = 0;
                    loRow["Registerflag"] = 0;
                    loRow["Variationamount"] = 0;
                    loRow["Process"] = 0;
                    loRow["Recordid"] = 0;
                    loDataresults.Rows.Add(loRow);

                    // Same four-line layout as the in-loop flush, with the account read from the
                    // last sorted row.
                    lotextfilewrite.WriteLine(
                        lcVoucherno1 + @"||" + tdTransactiondate.ToString("dd/MM/yyyy") + @"|" +
                        tcExchcode + @"|TS|" + System.Convert.ToString(loTemptable.Rows[loTemptable.Rows.Count - 1]["ACCOUNTCODE"]) + @"|" +
                        tcDebitac + @"|" + ldVoucheramount + "|" + tcNarrationline1 + @"|" + tcNarrationline2 + @"|" +
                        tcNarrationline3 + @"|" + tcNarrationline4 + @"||" + tnSebimtfproduct + @"||");
                    lotextfilewrite.WriteLine(
                        lcVoucherno1 + @"||" + tdTransactiondate.ToString("dd/MM/yyyy") + @"|" +
                        tcExchcode + @"|TS|" + System.Convert.ToString(loTemptable.Rows[loTemptable.Rows.Count - 1]["ACCOUNTCODE"]) + @"|" +
                        System.Convert.ToString(loTemptable.Rows[loTemptable.Rows.Count - 1]["ACCOUNTCODE"]) + @"|" + ldVoucheramount + "|" +
                        tcNarrationline1 + @"|" + tcNarrationline2 + @"|" + tcNarrationline3 + @"|" + tcNarrationline4 + @"||" +
                        tnSebimtfproduct + @"||");
                    // Voucher 2 lines end with the long run of empty fields and carry no product
                    // value.
                    lotextfilewrite.WriteLine(
                        lcVoucherno2 + @"||" + tdTransactiondate.ToString("dd/MM/yyyy") + @"|" +
                        tcExchcode + @"|TS|" + System.Convert.ToString(loTemptable.Rows[loTemptable.Rows.Count - 1]["ACCOUNTCODE"]) + @"|" +
                        tcDebitac + @"|" + ldVoucheramount + "|" +
                        tcNarrationline1 + @"|" + tcNarrationline2 + @"|" + tcNarrationline3 + @"|" + tcNarrationline4 + @"||" +
                        "||||||||||||");
                    lotextfilewrite.WriteLine(
                        lcVoucherno2 + @"||" + tdTransactiondate.ToString("dd/MM/yyyy") + @"|" +
                        tcExchcode + @"|TS|" + System.Convert.ToString(loTemptable.Rows[loTemptable.Rows.Count - 1]["ACCOUNTCODE"]) + @"|" +
                        System.Convert.ToString(loTemptable.Rows[loTemptable.Rows.Count - 1]["ACCOUNTCODE"]) + @"|" + ldVoucheramount + "|" +
                        tcNarrationline1 + @"|" + tcNarrationline2 + @"|" + tcNarrationline3 + @"|" + tcNarrationline4 + @"||" + "||||||||||||");
                }
                // Second pass over the same sorted rows for TAXAMOUNT, with its own total and
                // state. Tax vouchers are numbered after all principal vouchers, so an account's
                // tax pair is not adjacent in number to its principal pair.
                double ldTaxamount;
                // The running tax total starts at zero and is independent of the VALUE pass.
                ldTaxamount = 0;
                // The voucher strings are cleared so no principal number can leak into a tax row.
                lcVoucherno1 = string.Empty;
                lcVoucherno2 = string.Empty;
                // The key is cleared so the first row of this pass again skips the flush check.
                lcAccountcode = string.Empty;
                // The second pass walks the same sorted copy, so account boundaries match the
                // first pass exactly.
                for (int lnRowno = 0; lnRowno <= loTemptable.Rows.Count - 1; lnRowno++)
                {
                    if (!string.IsNullOrEmpty(lcAccountcode))
                    {
                        // The same ordinal, case-sensitive comparison as the first pass.
                        if (lcAccountcode.Equals(System.Convert.ToString(loTemptable.Rows[lnRowno]["ACCOUNTCODE"])) == false)
                        {
                            // An account whose tax nets to zero gets no tax vouchers, even when
                            // its VALUE total produced a principal pair.
                            if (ldTaxamount != 0)
                            {
                                // Cleared for the same reason as in the first pass: Rows[0] must
                                // be the new draw.
                                loFinancetable.Clear();
                                lcSqlstr = "SELECT SMART_INCREMENT(:tcFirmnumber, :tcFinancialyear, :tcSeriescode, :tcSeriestag) AS VOUCHER FROM DUAL";
                                loLdcommon.moDataadapter = getvoucheradapter(lcSqlstr, loLdcommon, tcSeriescode, tcSeriestag);
                                loLdcommon.moDataadapter.Fill(loFinancetable);
                                if (loFinancetable.Rows.Count == 0)
                                {
                                    if (lotextfilewrite != null)
                                    {
                                        lotextfilewrite.Close();
                                    }
                                    loLdcommon.gcErrormessage = "35" + "6" + "93" + "74" + ": " + "Function smart_increment not found in the database";
                                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                                    {
                                        loLdcommon.gcConn.Close();
                                    }
                                    return null;
                                }
                                // The tax pair's numbers come after every principal number drawn
                                // earlier in this run.
                                lcVoucherno = System.Convert.ToInt32(loFinancetable.Rows[0]["VOUCHER"]);
                                lcVouchernostr = lcVoucherno.ToString().Trim();
                                lcVoucherno1 = @"MT" + tcSeriescode.PadRight(5, ' ') + lcVouchernostr.PadLeft(7, '0');
                                loFinancetable.Clear();
                                lcSqlstr = "SELECT SMART_INCREMENT(:tcFirmnumber, :tcFinancialyear, :tcSeriescode, :tcSeriestag) AS VOUCHER FROM DUAL";
                                loLdcommon.moDataadapter = getvoucheradapter(lcSqlstr, loLdcommon, tcSeriescode, tcSeriestag);
                                loLdcommon.moDataadapter.Fill(loFinancetable);
                                if (loFinancetable.Rows.Count == 0)
                                {
                                    if (lotextfilewrite != null)
                                    {
                                        lotextfilewrite.Close();
                                    }
                                    loLdcommon.gcErrormessage = "35" + "6" + "93" + "74" + ": " + "Function smart_increment not found in the database";
                                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                                    {
                                        loLdcommon.gcConn.Close();
                                    }
                                    return null;
                                }
                                lcVoucherno = System.Convert.ToInt32(loFinancetable.Rows[0]["VOUCHER"]);
                                lcVouchernostr = lcVoucherno.ToString().Trim();
                                lcVoucherno2 = @"MT" + tcSeriescode.PadRight(5, ' ') + lcVouchernostr.PadLeft(7, '0');
                                // Four tax rows follow, in the same debit-then-client order per
                                // voucher as the principal rows.
                                DataRow loRow = loDataresults.NewRow();

                                loRow["Voucherno"] = lcVoucherno1;
                                loRow["Transactiondate"] = tdTransactiondate;
                                loRow["Exchangecode"] = tcExchcode;
                                loRow["Settlementid"] = 0;
                                loRow["Operationsflag"] = "TS";
                                loRow["Accountcode"] = System.Convert.ToString(loTemptable.Rows[lnRowno - 1]["ACCOUNTCODE"]);
                                loRow["Message"] = "Z";
                                loRow["Narrationline1"] = tcDebitac;
                                loRow["Debitamount"] = Math.Abs(System.Convert.ToDouble(ldTaxamount.ToString()));
                                // In this block, voucher 1's debit-account line is marked "Z" and
                                // its client line "A", and voucher 2's lines are "A" and "Z".
                                loRow["Displayvalue"] = "Z";
                                loRow["Narrationline2"] = tcNarrationline1;
                                loRow["Narrationline3"] = tcNarrationline2;
                                loRow["Narrationline4"] = tcNarrationline3;
                                loRow["Narrationline5"] = tcNarrationline4;
                                loRow["Creditamount"] = 0;
                                loRow["Sebimtfproduct"] = tnSebimtfproduct;
                                loRow["Registerflag"] = 0;
                                loRow["Variationamount"] = 0;
                                loRow["Process"] = 0;
                                loRow["Recordid"] = 0;
                                loDataresults.Rows.Add(loRow);
                                loRow = loDataresults.NewRow();
                                loRow["Voucherno"] = lcVoucherno1;
                                loRow["Transactiondate"] = tdTransactiondate;
                                loRow["Exchangecode"] = tcExchcode;
                                loRow["Settlementid"] = 0;
                                loRow["Operationsflag"] = "TS";
                                loRow["Accountcode"] = System.Convert.ToString(loTemptable.Rows[lnRowno - 1]["ACCOUNTCODE"]);
                                loRow["Message"] = "Z";
                                loRow["Narrationline1"] = System.Convert.ToString(loTemptable.Rows[lnRowno - 1]["ACCOUNTCODE"]);
                                loRow["Debitamount"] = Math.Abs(System.Convert.ToDouble(ldTaxamount.ToString()));
                                // Client line of the first tax voucher. Like all voucher 1 rows,
                                // it carries tnSebimtfproduct.
                                loRow["Displayvalue"] = "A";
                                loRow["Narrationline2"] = tcNarrationline1;
                                loRow["Narrationline3"] = tcNarrationline2;
                                loRow["Narrationline4"] = tcNarrationline3;
                                loRow["Narrationline5"] = tcNarrationline4;
                                loRow["Creditamount"] = 0;
                                loRow["Sebimtfproduct"] = tnSebimtfproduct;
                                loRow["Registerflag"] = 0;
                                loRow["Variationamount"] = 0;
                                loRow["Process"] = 0;
                                loRow["Recordid"] = 0;
                                loDataresults.Rows.Add(loRow);
                                loRow = loDataresults.NewRow();
                                loRow["Voucherno"] = lcVoucherno2;
                                loRow["Transactiondate"] = tdTransactiondate;
                                loRow["Exchangecode"] = tcExchcode;
                                loRow["Settlementid"] = 0;
                                loRow["Operationsflag"] = "TS";
                                loRow["Accountcode"] = System.Convert.ToString(loTemptable.Rows[lnRowno - 1]["ACCOUNTCODE"]);
                                loRow["Message"] = "Z";
                                loRow["Narrationline1"] = tcDebitac;
                                loRow["Debitamount"] = Math.Abs(System.Convert.ToDouble(ldTaxamount.ToString()));
                                // Debit-account line of the second tax voucher, with product 0.
                                loRow["Displayvalue"] = "A";
                                loRow["Narrationline2"] = tcNarrationline1;
                                loRow["Narrationline3"] = tcNarrationline2;
                                loRow["Narrationline4"] = tcNarrationline3;
                                loRow["Narrationline5"] = tcNarrationline4;
                                loRow["Creditamount"] = 0;
                                loRow["Sebimtfproduct"] = 0;
                                loRow["Registerflag"] = 0;
                                loRow["Variationamount"] = 0;
                                loRow["Process"] = 0;
                                loRow["Recordid"] = 0;
                                loDataresults.Rows.Add(loRow);
                                loRow = loDataresults.NewRow();
                                loRow["Voucherno"] = lcVoucherno2;
                                loRow["Transactiondate"] = tdTransactiondate;
                                loRow["Exchangecode"] = tcExchcode;
                                loRow["Settlementid"] = 0;
                                loRow["Operationsflag"] = "TS";
                                loRow["Accountcode"] = System.Convert.ToString(loTemptable.Rows[lnRowno - 1]["ACCOUNTCODE"]);
                                loRow["Message"] = "Z";
                                loRow["Narrationline1"] = System.Convert.ToString(loTemptable.Rows[lnRowno - 1]["ACCOUNTCODE"]);
                                loRow["Debitamount"] = Math.Abs(System.Convert.ToDouble(ldTaxamount.ToString()));
                                // Closing tax row for the account being flushed.
                                loRow["Displayvalue"] = "Z";
                                loRow["Narrationline2"] = tcNarrationline1;
                                loRow["Narrationline3"] = tcNarrationline2;
                                loRow["Narrationline4"] = tcNarrationline3;
                                loRow["Narrationline5"] = tcNarrationline4;
                                loRow["Creditamount"] = 0;
                                loRow["Sebimtfproduct"] = 0;
                                loRow["Registerflag"] = 0;
                                loRow["Variationamount"] = 0;
                                loRow["Process"] = 0;
                                loRow["Recordid"] = 0;
                                loDataresults.Rows.Add(loRow);

                                // Tax file lines use the same field layout as the principal lines,
                                // with ldTaxamount in the amount field and its sign kept.
                                lotextfilewrite.WriteLine(
                                    lcVoucherno1 + @"||" + tdTransactiondate.ToString("dd/MM/yyyy") + @"|" + tcExchcode + @"|TS|" +
                                    System.Convert.ToString(loTemptable.Rows[lnRowno - 1]["ACCOUNTCODE"]) + @"|" +
                                    tcDebitac + @"|" + ldTaxamount + "|" + tcNarrationline1 + @"|" +
                                    tcNarrationline2 + @"|" + tcNarrationline3 + @"|" + tcNarrationline4 + @"||" + tnSebimtfproduct +
                                    @"||");
                                lotextfilewrite.WriteLine(
                                    lcVoucherno1 + @"||" + tdTransactiondate.ToString("dd/MM/yyyy") + @"|" + tcExchcode + @"|TS|" +
                                    System.Convert.ToString(loTemptable.Rows[lnRowno - 1]["ACCOUNTCODE"]) + @"|" +
                                    System.Convert.ToString(loTemptable.Rows[lnRowno - 1]["ACCOUNTCODE"]) + @"|" +
                                    ldTaxamount + "|" + tcNarrationline1 + @"|" + tcNarrationline2 + @"|" +
                                    tcNarrationline3 + @"|" + tcNarrationline4 + @"||" +
                                    tnSebimtfproduct + "||");
                                lotextfilewrite.WriteLine(
                                    lcVoucherno2 + @"||" + tdTransactiondate.ToString("dd/MM/yyyy") + @"|" + tcExchcode + @"|TS|" +
                                    System.Convert.ToString(loTemptable.Rows[lnRowno - 1]["ACCOUNTCODE"]) + @"|" + tcDebitac + @"|" + ldTaxamount + "|" +
                                    tcNarrationline1 + @"|" + tcNarrationline2 + @"|" + tcNarrationline3 + @"|" +
                                    tcNarrationline4 + @"||" + "||||||||||||");

                                lotextfilewrite.WriteLine(
                                    lcVoucherno2 + @"||" + tdTransactiondate.ToString("dd/MM/yyyy") + @"|" + tcExchcode + @"|TS|" +
                                    System.Convert.ToString(loTemptable.Rows[lnRowno - 1]["ACCOUNTCODE"]) + @"|" + System.Convert.ToString(loTemptable.Rows[lnRowno - 1]["ACCOUNTCODE"]) + @"|" +
                                    ldTaxamount + "|" + tcNarrationline1 + @"|" + tcNarrationline2 + @"|" +
                                    tcNarrationline3 + @"|" + tcNarrationline4 + @"||" + "||||||||||||");
                                // Reset only after a flush, as in the first pass.
                                ldTaxamount = 0;
                            }
                        }
                    }

                    // TAXAMOUNT must convert to a number. An empty or non-numeric value throws and
                    // ends the run in the catch block.
                    if (System.Convert.ToDouble(loTemptable.Rows[lnRowno]["TAXAMOUNT"]) != 0)
                    {
                        // Parsing follows the current culture, as for VALUE.
                        ldTaxamount += System.Convert.ToDouble(loTemptable.Rows[lnRowno]["TAXAMOUNT"]);
                    }

                    // Updated after summing, so the next row can detect the account change.
                    lcAccountcode = System.Convert.ToString(loTemptable.Rows[lnRowno]["ACCOUNTCODE"]);
                }


                // Flushes the last account's tax total, because the loop never closes the final
                // account.
                if (ldTaxamount != 0)
                {

                    // No empty-result guard here either. A missing row makes Rows[0] throw, and
                    // the run ends in the catch block.
                    loFinancetable.Clear();
                    lcSqlstr = "SELECT SMART_INCREMENT(:tcFirmnumber, :tcFinancialyear, :tcSeriescode, :tcSeriestag) AS VOUCHER FROM DUAL";
                    loLdcommon.moDataadapter = getvoucheradapter(lcSqlstr, loLdcommon, tcSeriescode, tcSeriestag);
                    loLdcommon.moDataadapter.Fill(loFinancetable);
                    // These are the last two numbers this run draws.
                    lcVoucherno = System.Convert.ToInt32(loFinancetable.Rows[0]["VOUCHER"]);
                    lcVouchernostr = lcVoucherno.ToString().Trim();
                    lcVoucherno1 = @"MT" + tcSeriescode.PadRight(5, ' ') + lcVouchernostr.PadLeft(7, '0');
                    loFinancetable.Clear();
                    lcSqlstr = "SELECT SMART_INCREMENT(:tcFirmnumber, :tcFinancialyear, :tcSeriescode, :tcSeriestag) AS VOUCHER FROM DUAL";
                    loLdcommon.moDataadapter = getvoucheradapter(lcSqlstr, loLdcommon, tcSeriescode, tcSeriestag);
                    loLdcommon.moDataadapter.Fill(loFinancetable);
                    lcVoucherno = System.Convert.ToInt32(loFinancetable.Rows[0]["VOUCHER"]);
                    lcVouchernostr = lcVoucherno.ToString().Trim();
                    lcVoucherno2 = @"MT" + tcSeriescode.PadRight(5, ' ') + lcVouchernostr.PadLeft(7, '0');
                    // Uses the last sorted row for the account code of the final tax group.
                    DataRow loRow = loDataresults.NewRow();

                    loRow["Voucherno"] = lcVoucherno1;
                    loRow["Transactiondate"] = tdTransactiondate;
                    loRow["Exchangecode"] = tcExchcode;
                    loRow["Settlementid"] = 0;
                    loRow["Operationsflag"] = "TS";
                    loRow["Accountcode"] = System.Convert.ToString(loTemptable.Rows[loTemptable.Rows.Count - 1]["ACCOUNTCODE"]);
                    loRow["Message"] = "Z";
                    loRow["Narrationline1"] = tcDebitac;
                    loRow["Debitamount"] = Math.Abs(System.Convert.ToDouble(ldTaxamount.ToString()));
                    // In this block, voucher 1's debit-account line is marked "A" and its client
                    // line "Z", and voucher 2's lines are "Z" and "A".
                    loRow["Displayvalue"] = "A";
                    loRow["Narrationline2"] = tcNarrationline1;
                    loRow["Narrationline3"] = tcNarrationline2;
                    loRow["Narrationline4"] = tcNarrationline3;
                    loRow["Narrationline5"] = tcNarrationline4;
                    loRow["Creditamount"] = 0;
                    loRow["Sebimtfproduct"] = tnSebimtfproduct;
                    loRow["Registerflag"] = 0;
                    loRow["Variationamount"] = 0;
                    loRow["Process"] = 0;
                    loRow["Recordid"] = 0;
                    loDataresults.Rows.Add(loRow);
                    loRow = loDataresults.NewRow();
                    loRow["Voucherno"] = lcVoucherno1;
                    loRow["Transactiondate"] = tdTransactiondate;
                    loRow["Exchangecode"] = tcExchcode;
                    loRow["Settlementid"] = 0;
                    loRow["Operationsflag"] = "TS";
                    loRow["Accountcode"] = System.Convert.ToString(loTemptable.Rows[loTemptable.Rows.Count - 1]["ACCOUNTCODE"]);
                    loRow["Message"] = "Z";
                    loRow["Narrationline1"] = System.Convert.ToString(loTemptable.Rows[loTemptable.Rows.Count - 1]["ACCOUNTCODE"]);
                    loRow["Debitamount"] = Math.Abs(System.Convert.ToDouble(ldTaxamount.ToString()));
                    // Client line of voucher 1 for the final tax total.
                    loRow["Displayvalue"] = "Z";
                    loRow["Narrationline2"] = tcNarrationline1;
                    loRow["Narrationline3"] = tcNarrationline2;
                    loRow["Narrationline4"] = tcNarrationline3;
                    loRow["Narrationline5"] = tcNarrationline4;
                    loRow["Creditamount"] = 0;
                    loRow["Sebimtfproduct"] = tnSebimtfproduct;
                    loRow["Registerflag"] = 0;
                    loRow["Variationamount"] = 0;
                    loRow["Process"] = 0;
                    loRow["Recordid"] = 0;
                    loDataresults.Rows.Add(loRow);
                    loRow = loDataresults.NewRow();
                    loRow["Voucherno"] = lcVoucherno2;
                    loRow["Transactiondate"] = tdTransactiondate;
                    loRow["Exchangecode"] = tcExchcode;
                    loRow["Settlementid"] = 0;
                    loRow["Operationsflag"] = "TS";
                    loRow["Accountcode"] = System.Convert.ToString(loTemptable.Rows[loTemptable.Rows.Count - 1]["ACCOUNTCODE"]);
                    loRow["Message"] = "Z";
                    loRow["Narrationline1"] = tcDebitac;
                    loRow["Debitamount"] = Math.Abs(System.Convert.ToDouble(ldTaxamount.ToString()));
                    // Voucher 2 debit-account line, with product 0.
                    loRow["Displayvalue"] = "Z";
                    loRow["Narrationline2"] = tcNarrationline1;
                    loRow["Narrationline3"] = tcNarrationline2;
                    loRow["Narrationline4"] = tcNarrationline3;
                    loRow["Narrationline5"] = tcNarrationline4;
                    loRow["Creditamount"] = 0;
                    loRow["Sebimtfproduct"] = 0;
                    loRow["Registerflag"] = 0;
                    loRow["Variationamount"] = 0;
                    loRow["Process"] = 0;
                    loRow["Recordid"] = 0;
                    loDataresults.Rows.Add(loRow);
                    loRow = loDataresults.NewRow();
                    loRow["Voucherno"] = lcVoucherno2;
                    loRow["Transactiondate"] = tdTransactiondate;
                    loRow["Exchangecode"] = tcExchcode;
                    loRow["Settlementid"] = 0;
                    loRow["Operationsflag"] = "TS";
                    loRow["Accountcode"] = System.Convert.ToString(loTemptable.Rows[loTemptable.Rows.Count - 1]["ACCOUNTCODE"]);
                    loRow["Message"] = "Z";
                    loRow["Narrationline1"] = System.Convert.ToString(loTemptable.Rows[loTemptable.Rows.Count - 1]["ACCOUNTCODE"]);
                    loRow["Debitamount"] = Math.Abs(System.Convert.ToDouble(ldTaxamount.ToString()));
                    // Last row appended to loDataresults in the whole run.
                    loRow["Displayvalue"] = "A";
                    loRow["Narrationline2"] = tcNarrationline1;
                    loRow["Narrationline3"] = tcNarrationline2;
                    loRow["Narrationline4"] = tcNarrationline3;
                    loRow["Narrationline5"] = tcNarrationline4;
                    loRow["Creditamount"] = 0;
                    loRow["Sebimtfproduct"] = 0;
                    loRow["Registerflag"] = 0;
                    loRow["Variationamount"] = 0;
                    loRow["Process"] = 0;
                    loRow["Recordid"] = 0;
                    loDataresults.Rows.Add(loRow);

                    // The last four lines of the file, written only when the final account's tax
                    // total is nonzero.
                    lotextfilewrite.WriteLine(
                        lcVoucherno1 + @"||" + tdTransactiondate.ToString("dd/MM/yyyy") + @"|" +
                        tcExchcode + @"|TS|" + System.Convert.ToString(loTemptable.Rows[loTemptable.Rows.Count - 1]["ACCOUNTCODE"]) + @"|" +
                        tcDebitac + @"|" + ldTaxamount + "|" + tcNarrationline1 + @"|" + tcNarrationline2 + @"|" +
                        tcNarrationline3 + @"|" + tcNarrationline4 + @"||" + tnSebimtfproduct + @"||");
                    lotextfilewrite.WriteLine(
                        lcVoucherno1 + @"||" + tdTransactiondate.ToString("dd/MM/yyyy") + @"|" + tcExchcode + @"|TS|" +
                        System.Convert.ToString(loTemptable.Rows[loTemptable.Rows.Count - 1]["ACCOUNTCODE"]) + @"|" +
                        System.Convert.ToString(loTemptable.Rows[loTemptable.Rows.Count - 1]["ACCOUNTCODE"]) + @"|" + ldTaxamount + "|" +
                        tcNarrationline1 + @"|" + tcNarrationline2 + @"|" + tcNarrationline3 + @"|" + tcNarrationline4 + @"||" +
                        tnSebimtfproduct + "||");
                    lotextfilewrite.WriteLine(
                        lcVoucherno2 + @"||" + tdTransactiondate.ToString("dd/MM/yyyy") + @"|" + tcExchcode + @"|TS|" +
                        System.Convert.ToString(loTemptable.Rows[loTemptable.Rows.Count - 1]["ACCOUNTCODE"]) + @"|" + tcDebitac + @"|" + ldTaxamount + "|" +
                        tcNarrationline1 + @"|" + tcNarrationline2 + @"|" + tcNarrationline3 + @"|" + tcNarrationline4 + @"||" +
                        "||||||||||||");

                    lotextfilewrite.WriteLine(
                        lcVoucherno2 + @"||" + tdTransactiondate.ToString("dd/MM/yyyy") + @"|" + tcExchcode + @"|TS|" +
                        System.Convert.ToString(loTemptable.Rows[loTemptable.Rows.Count - 1]["ACCOUNTCODE"]) + @"|" + System.Convert.ToString(loTemptable.Rows[loTemptable.Rows.Count - 1]["ACCOUNTCODE"]) + @"|" +
                        ldTaxamount + "|" + tcNarrationline1 + @"|" + tcNarrationline2 + @"|" + tcNarrationline3 + @"|" +
                        tcNarrationline4 + @"||" + "||||||||||||");
                }
                // Closing flushes the buffered lines, and the file on disk may be incomplete until
                // this point.
                if (lotextfilewrite != null)
                {
                    // The writer is closed before the path is published, so the caller never
                    // receives a path to a file that is still open.
                    lotextfilewrite.Close();
                }

                // tcOutputfile is set only here. Every failure path returns it as null.
                tcOutputfile = lcOutputfile;
                // The connection is closed on success too, so the caller must reopen it before its
                // next database call.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // The row count is four per account per pass with a nonzero total, so three
                // accounts with both a value and a tax amount give 24 rows.
                loLdcommon.gcErrormessage = "30" + "0" + ": " + "Success - Converted Dataset with No. of Rows:" + loDataresults.Rows.Count;
                // ToTable returns a copy in the same order, because no sort is set on this view.
                var loEnd= loDataresults.DefaultView.ToTable();
                // The caller receives a copy, so changes to it do not affect loDataresults.
                return loEnd;
            }
            catch (Exception e)
            {
                // Holds location text taken from the stack trace, or stays empty when the pattern
                // is not found.
                var lcConnection=String.Empty;
                // Takes the file location from the stack trace when the trace mentions this file.
                // The text starts six characters after the first " in ": four for " in " and two
                // more, which drops a drive prefix such as "C:".
                if (Regex.IsMatch(e.StackTrace, @"\\SebimtfDetails.cs:line "))
                {
                    // Index > 0 requires the match to lie past the first character of the trace.
                    if (Regex.Match(e.StackTrace, @"\\SebimtfDetails.cs:line ").Index > 0)
                    {
                        // The substring runs to the end of the trace, so it includes every later
                        // frame after the first " in " as well as the file and line.
                        lcConnection = Convert.ToString(e.StackTrace.Substring(e.StackTrace.IndexOf(" in ", 0) + 6));
                    }
                }

                // The message joins the exception text, the method name and whatever location text
                // was found.
                loLdcommon.gcErrormessage =  "50" + "1" + "206" + ": " + e.Message + Environment.NewLine + "In - " +
                                            MethodBase.GetCurrentMethod().Name + " => "+lcConnection;
                // lcSqlstr holds the last statement built before the failure, so the log shows
                // which query step was reached.
                loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, e.StackTrace, loLdcommon.gcErrormessage,
                    "", "206", lcSqlstr);
                // The connection is closed here as on every other exit.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // Cleared so that a run ending in an exception never reports a file path.
                tcOutputfile = null;
                // Any rows built before the exception are discarded, so the caller gets only null.
                return null;


            }

        }

        /// <summary>
        /// OracleCommand binds by position unless BindByName is set, so these parameters must be
        /// added in the order their placeholders appear in the statement. Firm number and financial
        /// year come from loLdcommon, and the series values come from the caller.
        /// </summary>
        private static OracleDataAdapter getvoucheradapter(string tcSqlstr, Ldcommon.ldclasslibrary loLdcommon, string tcSeriescode, string tcSeriestag)
        {
            // The command runs on the shared gcConn with no transaction set on it here.
            var loCommand = new OracleCommand(tcSqlstr, loLdcommon.gcConn);
            loCommand.Parameters.Add("tcFirmnumber", loLdcommon.gcFirmnumber);
            loCommand.Parameters.Add("tcFinancialyear", loLdcommon.gcFinancialyear);
            loCommand.Parameters.Add("tcSeriescode", tcSeriescode);
            loCommand.Parameters.Add("tcSeriestag", tcSeriestag);
            // The command becomes the adapter's SelectCommand, and the caller replaces
            // moDataadapter with this adapter before calling Fill.
            return new OracleDataAdapter(loCommand);
        }
    }
}
