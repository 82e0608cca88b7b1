using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using Oracle.ManagedDataAccess;
using Oracle.ManagedDataAccess.Client;
using System.Data;

namespace DAL
{
    public partial class dalCustodialMarkUnmark : DalDispose
    {
        /// <summary>
        /// Doubles every single quote so the value can sit inside a single-quoted SQL literal in
        /// the filters built below. A null input returns null, which adds nothing when
        /// concatenated.
        /// </summary>
        private static string EscapeSqlLiteral(string tcValue)
        {
            // A value such as ab'c comes back as ab''c, which Oracle reads as one quote inside a
            // literal. Only the single quote character is changed, so the result is fit only for
            // text placed between single quotes in the filters, not for numbers or other values
            // spliced elsewhere in the statement text.
            return tcValue == null ? null : tcValue.Replace("'", "''");
        }

        /// <summary>
        /// Posts custody mark and unmark rows from the XML file inside one database transaction.
        /// Returns a status text on success. Returns null on any failure, with the reason left in
        /// loLdcommon.gcErrormessage. The finally block disposes and clears loLdcommon.gcConn and
        /// loLdcommon.moDataadapter on every path, so the caller cannot reuse that connection
        /// afterwards.
        /// </summary>
        public string UpdateCustmarkunmark(Ldcommon.ldclasslibrary loLdcommon, DateTime tdTransactiondate, string tcTransactionType, string tcXmlFilename)
        {
            // Kept outside the try so the catch block can log the last statement text that was
            // built.
            string lcSqlQry = string.Empty;
            // Stays null until every row has been parsed. The catch block tests it before rolling
            // back, because failures during parsing happen before any transaction exists.
            OracleTransaction loTrans = null;
            // The body runs in a fixed order: input checks, reading the file, sorting rows into
            // lists, the statements under one transaction, and cleanup. Keeping all parsing ahead
            // of BeginTransaction matters because the catch block can only roll back work done
            // after the transaction exists; a write moved above the parse loop would run outside
            // it and stay in place if a later row failed to convert.
            try
            {
                // The connection must already be open. This method never opens it, but it closes
                // it on every exit.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    // The closed-connection case sets only the message. Nothing is closed here
                    // because the connection is not open, and the finally block still disposes it
                    // and clears gcConn before the null return reaches the caller.
                    loLdcommon.gcErrormessage = IocManagerGlobalSettings.getValueByKey(1315);
                    return null;
                }
                // A 32-bit process on a 64-bit operating system is refused before any file or
                // database work starts.
                if ((Environment.Is64BitOperatingSystem) && (!Environment.Is64BitProcess))
                {
                    // The test is true only for a 32-bit process on a 64-bit system. A 64-bit
                    // process makes the second part false and a 32-bit system makes the first part
                    // false, so both of those combinations go on to the file checks.
                    loLdcommon.gcErrormessage = IocManagerGlobalSettings.getValueByKey(1519);
                    // Each early exit closes the connection itself before returning. The finally
                    // block then disposes it, so on these paths Close and Dispose both run, in
                    // that order.
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return null;
                }

                // A null or empty file name ends the call with an error and writes nothing. The
                // null-coalesce keeps the message building from throwing on null.
                if (string.IsNullOrEmpty(tcXmlFilename))
                {
                    // With a null name the message is the first configured piece, an empty string
                    // and the second piece joined together. With an empty name the middle part is
                    // also empty, so both cases produce exactly the same text.
                    loLdcommon.gcErrormessage = IocManagerGlobalSettings.getValueByKey(1372120) + (tcXmlFilename ?? string.Empty).Trim() + IocManagerGlobalSettings.getValueByKey(1372147);
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return null;
                }
                // A missing file is refused before the reader is created, so the caller gets the
                // configured message rather than a file exception.
                if (!System.IO.File.Exists(tcXmlFilename))
                {
                    // A name made only of spaces passes the empty check above, since IsNullOrEmpty
                    // does not trim, and fails here because no such file exists; the message then
                    // carries the trimmed name, which is empty, between the pieces. The closing
                    // piece differs from the empty-name case, so the two failures give different
                    // text.
                    loLdcommon.gcErrormessage = IocManagerGlobalSettings.getValueByKey(1372120) + tcXmlFilename.Trim() + IocManagerGlobalSettings.getValueByKey(536456);
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return null;
                }
                // Holds the whole file in memory for the rest of the call. Its rows are the only
                // input to the sorting loop; the table is disposed in the empty-file exit and in
                // the cleanup after the commit.
                DataTable loDtt = new DataTable();
                XmlReaderSettings loXmlSettings = new XmlReaderSettings();
                // DTDs are skipped and no resolver is set, so the reader never fetches external
                // entities or external files named in the document.
                loXmlSettings.DtdProcessing = DtdProcessing.Ignore;
                loXmlSettings.XmlResolver = null;
                // The using block closes the reader, and with it the file, as soon as ReadXml
                // returns, so the file is not held open during the database work that follows.
                using (XmlReader loXmlReader = XmlReader.Create(tcXmlFilename, loXmlSettings))
                {
                    // DataTable.ReadXml infers the columns from the file. Every column looked up
                    // by name below must be present, or the row loop throws and the call fails
                    // before the transaction begins.
                    loDtt.ReadXml(loXmlReader);
                }

                // A file with no rows is an error, not a no-op. The table is disposed here because
                // this exit returns before the normal cleanup.
                if (loDtt.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = IocManagerGlobalSettings.getValueByKey(1372192);
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    loDtt.Dispose();
                    return null;
                }
                // string.Equals is ordinal and case-sensitive, so only an exact match of
                // tcTransactionType selects the first value. A null tcTransactionType throws here,
                // and the catch block reports it with no rollback needed. Every later branch on
                // lctransactionty compares against the first value, so it decides which statement
                // set runs.
                string lctransactionty = tcTransactionType.Equals(IocManagerGlobalSettings.getValueByKey(1372301)) ? IocManagerGlobalSettings.getValueByKey(332724) : IocManagerGlobalSettings.getValueByKey(86781);
                // Both values are concatenated into the generated SQL and also used as synthetic
                // keys in the dedup lists below.
                string lcdemattrnctype = IocManagerGlobalSettings.getValueByKey(1372334);
                // lcdemattrnctype and this value are never added together for one call: the
                // direction test in the parse loop picks one of them for the extra key entries,
                // and each statement splices whichever one its direction calls for.
                string lcdemattrnctype_m = IocManagerGlobalSettings.getValueByKey(1372355);
                // The lists form parallel groups that share an index. Each row appends one value
                // to every list of its group at the same time, so index i means the same source
                // row in all of them. Every list bound to one array statement must have the same
                // length as that statement's ArrayBindCount.
                List<Int64> lcserialno_array_u = new List<Int64>();
                // The bill lists of the _m and _um groups are bound next to the serials in the
                // other-direction updates, where serial i pairs with bill i, and lcbillno_array_u
                // sets the length of the _u filter loop.
                List<Int64> lcbillno_array_u = new List<Int64>();
                List<Int64> lcserialno_array_um = new List<Int64>();
                List<Int64> lcbillno_array_um = new List<Int64>();
                // Transaction numbers stay as text throughout. They are bound as string arrays for
                // the inserts and key-set statements and, for the plain and _u groups, quoted into
                // the filters through EscapeSqlLiteral, so a number containing a quote still forms
                // one literal.
                List<string> lctransactionno_array_um = new List<string>();
                List<string> lctransactionno_array_u = new List<string>();
                List<string> lccltyn_array_um = new List<string>();
                List<string> lccltyn_array_u = new List<string>();
                List<string> lcscripcode_array_um = new List<string>();
                List<string> lcscripcode_array_u = new List<string>();
                List<string> lcdemattrnctype_array_um = new List<string>();
                List<string> lcdemattrnctype_array_u = new List<string>();
                List<string> lcdpid_array_um = new List<string>();
                List<string> lcccid_array_um = new List<string>();
                List<string> lctransactiontype_array_um = new List<string>();
                List<string> lcdrcr_array_um = new List<string>();
                List<string> lccrdr_array_um = new List<string>();
                List<string> lcclsrefno_array_um = new List<string>();
                List<string> lcbilltype_array_um = new List<string>();
                List<string> lcdemacno_array_um = new List<string>();
                List<double> lcmarketvalue_array_um = new List<double>();
                // Settlement numbers are parsed with Convert.ToInt32, so a value such as
                // 3000000000, beyond the Int32 range, throws OverflowException while parsing and
                // the call ends before any write.
                List<int> lcsettno_array_um = new List<int>();
                List<int> lcsettno_array_u = new List<int>();
                List<int> lcbatchcode_array_um = new List<int>();
                List<string> lcchkerid_array_um = new List<string>();
                List<string> lcmakerid_array_um = new List<string>();
                List<string> lcrdslyn_array_um = new List<string>();
                // Check values are converted with Convert.ToInt32 as well. For a row in the _m or
                // _um group, a missing element reaches Convert as DBNull and throws
                // InvalidCastException, and an empty one throws FormatException; either ends the
                // call before the transaction.
                List<int> lccheckrug_array_um = new List<int>();
                List<double> lcquantity_array_um = new List<double>();
                List<double> lcbookvalue_neg_array_um = new List<double>();
                List<double> lcbookvalue_array_um = new List<double>();
                // Unsuffixed lists hold rows whose type column matches the first type and whose
                // flag columns match the listed values. Lists suffixed _m hold the other rows of
                // that type. Lists suffixed _u hold rows of any other type whose flag matches.
                // Lists suffixed _um hold the rest.
                List<Int64> lcserialno_array = new List<Int64>();
                // The plain group keeps only the fields its serial updates and literal filters
                // need; the longer field set is collected only for rows whose statements insert
                // records with many columns.
                List<Int64> lcbillno_array = new List<Int64>();
                List<Int64> lcserialno_array_m = new List<Int64>();
                List<Int64> lcbillno_array_m = new List<Int64>();
                List<string> lctransactionno_array_m = new List<string>();
                List<string> lctransactionno_array = new List<string>();
                List<string> lccltyn_array_m = new List<string>();
                List<string> lccltyn_array = new List<string>();
                List<string> lcscripcode_array_m = new List<string>();
                List<string> lcscripcode_array = new List<string>();
                List<string> lcdemattrnctype_array_m = new List<string>();
                List<string> lcdemattrnctype_array = new List<string>();
                List<string> lcdpid_array_m = new List<string>();
                List<string> lcccid_array_m = new List<string>();
                List<string> lctransactiontype_array_m = new List<string>();
                List<string> lcdrcr_array_m = new List<string>();
                List<string> lccrdr_array_m = new List<string>();
                List<string> lcclsrefno_array_m = new List<string>();
                List<string> lcbilltype_array_m = new List<string>();
                List<string> lcdemacno_array_m = new List<string>();
                List<double> lcmarketvalue_array_m = new List<double>();
                // Only _m rows read the amount column. No other group converts it, so rows routed
                // elsewhere may leave it missing or empty without causing a parse error.
                List<double> lcamount_array_m = new List<double>();
                List<int> lcsettno_array_m = new List<int>();
                List<int> lcsettno_array = new List<int>();
                List<int> lcbatchcode_array_m = new List<int>();
                List<string> lcchkerid_array_m = new List<string>();
                List<string> lcmakerid_array_m = new List<string>();
                List<int> lccheckrug_array_m = new List<int>();
                List<string> lcrdslyn_array_m = new List<string>();
                // Rates of _m and _um rows are bound under loParam_ctrnno in the first and third
                // inserts of their group, a parameter declared Double to match these arrays.
                List<double> lcrate_array_m = new List<double>();
                List<double> lcrate_array_um = new List<double>();
                List<double> lcquantity_array_m = new List<double>();
                List<double> lcbookvalue_array_m = new List<double>();
                // The _n, _n1, _n2, _r and _b lists are filled for every row, whatever its group.
                // Each holds only unique entries, tracked through a composite text key.
                List<string> lcscripcode_array_n = new List<string>();
                List<string> lcdemattrnctype_array_n = new List<string>();
                List<string> lctransactionno_array_n = new List<string>();
                // Stores only the joined keys and is never bound to a statement. It exists so
                // IndexOf can find an earlier row with the same scrip, type, transaction number
                // and settlement number.
                List<string> lcscripcode_array_n1 = new List<string>();
                List<int> lcsettno_array_n = new List<int>();
                // Receives entries from two sources, the row's own flag column and the fixed
                // direction value. For one row with flag X and reference R, X joined with R and
                // the fixed value joined with R can both be new, so a single row may add two
                // entries.
                List<string> lccommondpid_array_n = new List<string>();
                List<string> lcdemtrnref_array_n = new List<string>();
                // Holds the joined keys behind lccommondpid_array_n and lcdemtrnref_array_n; like
                // lcscripcode_array_n1, it is only searched and never bound.
                List<string> lcdpid_array_n2 = new List<string>();
                // The three _r lists hold the parts of each unique key in lccommonccid_array_n: at
                // index i they give the flag or fixed value, its reference and the transaction
                // number of the same key.
                List<string> lccommondpid_array_r = new List<string>();
                List<string> lcdemtrnref_array_r = new List<string>();
                List<string> lccommonccid_array_r = new List<string>();
                List<string> lccommonccid_array_n = new List<string>();
                // The _b lists, lcscrip_array through lcsetttypesrv_array, hold the parts of each
                // key in lcrefno_array: scrip, settlement number, type and transaction number, all
                // appended together when a key is new.
                List<string> lcscrip_array = new List<string>();
                List<int> lcsettno_array_b = new List<int>();
                List<string> lcdpcode_array = new List<string>();
                List<string> lcsetttypesrv_array = new List<string>();
                List<string> lcrefno_array = new List<string>();

                // These parameters are created once and reused by many statements. Only their
                // Value changes, and each statement clears and re-adds the ones it needs.
                OracleParameter loParam_serialno = new OracleParameter(IocManagerGlobalSettings.getValueByKey(1372376), OracleDbType.NChar, 10, ParameterDirection.Input);
                OracleParameter loParam_serialno_m = new OracleParameter(IocManagerGlobalSettings.getValueByKey(1372411), OracleDbType.NChar, 10, ParameterDirection.Input);
                OracleParameter loParam_serialno_n = new OracleParameter(IocManagerGlobalSettings.getValueByKey(1372452), OracleDbType.NChar, 10, ParameterDirection.Input);
                OracleParameter loParam_serialno_r = new OracleParameter(IocManagerGlobalSettings.getValueByKey(1372487), OracleDbType.NChar, 10, ParameterDirection.Input);
                OracleParameter loParam_scripcode = new OracleParameter(IocManagerGlobalSettings.getValueByKey(1372528), OracleDbType.Char, ParameterDirection.Input);
                OracleParameter loParam_scripcode_n = new OracleParameter(IocManagerGlobalSettings.getValueByKey(514320), OracleDbType.Char, ParameterDirection.Input);
                OracleParameter loParam_dpid = new OracleParameter(IocManagerGlobalSettings.getValueByKey(514345), OracleDbType.NChar, ParameterDirection.Input);
                OracleParameter loParam_dpid_m = new OracleParameter(IocManagerGlobalSettings.getValueByKey(1372551), OracleDbType.Char, ParameterDirection.Input);
                OracleParameter loParam_dpid_n = new OracleParameter(IocManagerGlobalSettings.getValueByKey(1372576), OracleDbType.Char, ParameterDirection.Input);
                OracleParameter loParam_dpid_r = new OracleParameter(IocManagerGlobalSettings.getValueByKey(1372595), OracleDbType.Char, ParameterDirection.Input);
                OracleParameter loParam_dpid_n1 = new OracleParameter(IocManagerGlobalSettings.getValueByKey(1372624), OracleDbType.Char, ParameterDirection.Input);
                OracleParameter loParam_dpid_n2 = new OracleParameter(IocManagerGlobalSettings.getValueByKey(1372649), OracleDbType.Char, ParameterDirection.Input);
                OracleParameter loParam_ccid = new OracleParameter(IocManagerGlobalSettings.getValueByKey(514251), OracleDbType.Char, ParameterDirection.Input);
                OracleParameter loParam_ccid_m = new OracleParameter(IocManagerGlobalSettings.getValueByKey(539019), OracleDbType.Char, ParameterDirection.Input);
                OracleParameter loParam_ccid_n = new OracleParameter(IocManagerGlobalSettings.getValueByKey(1372676), OracleDbType.NChar, ParameterDirection.Input);
                OracleParameter loParam_ccid_r = new OracleParameter(IocManagerGlobalSettings.getValueByKey(1372699), OracleDbType.Char, ParameterDirection.Input);
                OracleParameter loParam_ccid_n1 = new OracleParameter(IocManagerGlobalSettings.getValueByKey(1372720), OracleDbType.Char, ParameterDirection.Input);
                // The OracleDbType set here must match the .NET type of the array assigned to
                // Value later. Several of these names are reused for numeric or text arrays
                // unrelated to the name.
                OracleParameter loParam_ccid_n2 = new OracleParameter(IocManagerGlobalSettings.getValueByKey(514393), OracleDbType.Double, ParameterDirection.Input);
                OracleParameter loParam_ctrnno = new OracleParameter(IocManagerGlobalSettings.getValueByKey(1372741), OracleDbType.Double, ParameterDirection.Input);
                OracleParameter loParam_ctrnno_m = new OracleParameter(IocManagerGlobalSettings.getValueByKey(514301), OracleDbType.Char, ParameterDirection.Input);
                OracleParameter loParam_ctrnno_n = new OracleParameter(IocManagerGlobalSettings.getValueByKey(1372768), OracleDbType.NChar, ParameterDirection.Input);
                OracleParameter loParam_ctrnno_r = new OracleParameter(IocManagerGlobalSettings.getValueByKey(514420), OracleDbType.NChar, ParameterDirection.Input);
                OracleParameter loParam_ctrnno_n1 = new OracleParameter(IocManagerGlobalSettings.getValueByKey(1372791), OracleDbType.NChar, ParameterDirection.Input);
                // These two are built without a direction argument. OracleParameter defaults to an
                // input direction, so they bind the same way as the parameters given
                // ParameterDirection.Input.
                OracleParameter loParam_ctrnno_n2 = new OracleParameter(IocManagerGlobalSettings.getValueByKey(1372832), OracleDbType.Char);
                OracleParameter loParam_ctrnno_n3 = new OracleParameter(IocManagerGlobalSettings.getValueByKey(1372853), OracleDbType.Char);
                OracleParameter loParam_ctrnno_r1 = new OracleParameter(IocManagerGlobalSettings.getValueByKey(1372896), OracleDbType.Char, ParameterDirection.Input);
                OracleParameter loParam_ctrnno_n4 = new OracleParameter(IocManagerGlobalSettings.getValueByKey(1372929), OracleDbType.Char, ParameterDirection.Input);
                OracleParameter loParam_ctrnno_n5 = new OracleParameter(IocManagerGlobalSettings.getValueByKey(1372970), OracleDbType.NChar, ParameterDirection.Input);
                OracleParameter loParam_ctrnno_n6 = new OracleParameter(IocManagerGlobalSettings.getValueByKey(1372999), OracleDbType.NChar, ParameterDirection.Input);

                // Recomputed for each row before the dedup keys below use it.
                string lcdemtrnref = string.Empty;
                // The command is created from the connection only after BeginTransaction. ODP.NET
                // runs the commands of a connection inside its active local transaction, so every
                // statement below, and the lookups run through the data adapter, belong to that
                // one transaction.
                OracleCommand loComm;
                // All parsing happens in this loop, before any transaction exists. A bad value
                // (DBNull, non-numeric text, out-of-range number) throws here, and no rows are
                // written.
                for (int i = 0; i <= loDtt.Rows.Count - 1; i++)
                {
                    // Classification uses exact, case-sensitive equality on the untrimmed type
                    // column, but the flag columns are trimmed before comparison.
                    if (Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373028)]).Equals(IocManagerGlobalSettings.getValueByKey(1900)))
                    {
                        // Rows matching any of these flag values need only the serial-keyed
                        // updates and the filter statements. Every other row of this type also
                        // gets the new-serial inserts that use the fuller column set.
                        if ((Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373041)]).Trim().Equals(IocManagerGlobalSettings.getValueByKey(86781)) || Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373070)]).Trim().Equals(IocManagerGlobalSettings.getValueByKey(86781)) || Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373070)]).Trim().Equals(IocManagerGlobalSettings.getValueByKey(1362309)))
                            || Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373070)]).Trim().Trim().Equals(IocManagerGlobalSettings.getValueByKey(513019)) || Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373070)]).Trim().Equals(IocManagerGlobalSettings.getValueByKey(513050)))
                        {
                            // Convert.ToInt64 on an empty XML value throws, so serial and bill
                            // columns must always carry numbers.
                            lcserialno_array.Add(Convert.ToInt64(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373109)]));
                            lcbillno_array.Add(Convert.ToInt64(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373132)]));
                            lccltyn_array.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373149)]));
                            lcdemattrnctype_array.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373028)]));
                            lcscripcode_array.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1978)]));
                            // Settlement numbers travel in two forms: as ints in the lists and,
                            // through ToString, inside the joined keys and literal filters. Both
                            // come from the same conversion, so the text form of a row's
                            // settlement always matches its list value.
                            lcsettno_array.Add(Convert.ToInt32(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(2078)]));
                            lctransactionno_array.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373166)]));
                        }
                        else
                        {
                            // Every _m list gets exactly one Add per row in this block. If a
                            // conversion throws part way, the lists end up with different lengths,
                            // but that only happens before the transaction exists, and the whole
                            // call fails without writing.
                            lcserialno_array_m.Add(Convert.ToInt64(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373109)]));
                            lcbillno_array_m.Add(Convert.ToInt64(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373132)]));
                            lccltyn_array_m.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373149)]));
                            lcscripcode_array_m.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1978)]));
                            lcdemattrnctype_array_m.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373028)]));
                            lcdpid_array_m.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373183)]));
                            // Counterparty values of _m rows are bound in both directions: in the
                            // second insert of the first direction and in the three firm-specific
                            // statements of the other, so the column must be readable for every _m
                            // row either way.
                            lcccid_array_m.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373202)]));
                            lctransactiontype_array_m.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373215)]));
                            // Book values of _m rows keep their sign; only the _um group also
                            // stores a negated copy.
                            lcbookvalue_array_m.Add(Convert.ToDouble(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373236)]));
                            lcdemacno_array_m.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373267)]));
                            lcsettno_array_m.Add(Convert.ToInt32(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(2078)]));
                            // The debit and credit codes are mirror images of one column. A
                            // positive value (e.g. 5) gives the first code here and the second
                            // code on the next line. Zero or a negative value (e.g. 0 or -3) gives
                            // the reverse.
                            lcdrcr_array_m.Add(Convert.ToInt32(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373284)]) > 0 ? IocManagerGlobalSettings.getValueByKey(1362309) : IocManagerGlobalSettings.getValueByKey(373066));
                            lccrdr_array_m.Add(Convert.ToInt32(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373284)]) > 0 ? IocManagerGlobalSettings.getValueByKey(373066) : IocManagerGlobalSettings.getValueByKey(1362309));
                            // Quantity and rate are converted separately, so a row with a valid
                            // quantity but a non-numeric rate still fails during parsing and
                            // aborts the file.
                            lcquantity_array_m.Add(Convert.ToDouble(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373301)]));
                            lcrate_array_m.Add(Convert.ToDouble(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373322)]));
                            lctransactionno_array_m.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373166)]));
                            // Text columns are read with Convert.ToString, so a missing cell
                            // becomes an empty string rather than an error; only the numeric
                            // conversions can fail during parsing.
                            lcclsrefno_array_m.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(15652)]));
                            // Convert.ToInt16 limits the batch code to -32768..32767 even though
                            // the list stores int. A value such as 40000 throws OverflowException
                            // and aborts the whole file.
                            lcbatchcode_array_m.Add(Convert.ToInt16(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373335)]));
                            // Bill type, checker, maker and the check value are carried only so
                            // the statements below can copy them into records; the classification
                            // above never looks at them.
                            lcbilltype_array_m.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373376)]));
                            lcmarketvalue_array_m.Add(Convert.ToDouble(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373397)]));
                            lcchkerid_array_m.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373416)]));
                            lcmakerid_array_m.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373445)]));
                            lccheckrug_array_m.Add(Convert.ToInt32(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373482)]));
                            lcamount_array_m.Add(Convert.ToDouble(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373507)]));
                            // The second flag column is stored raw and untrimmed here, while the
                            // classification test compared a trimmed copy, so spaces around the
                            // value reach the inserts unchanged.
                            lcrdslyn_array_m.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373070)]));
                        }
                    }
                    else
                    {
                        // Rows of the other type are routed by the trimmed first flag column only.
                        // The second flag column used in the branch above is not consulted here.
                        if (Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373041)]).Trim().Equals(IocManagerGlobalSettings.getValueByKey(86781)) || Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373041)]).Trim().Equals(IocManagerGlobalSettings.getValueByKey(1362309)) || Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373041)]).Trim().Equals(IocManagerGlobalSettings.getValueByKey(513050)))
                        {
                            // Like the plain group, a _u row keeps only serial, bill, flag, type,
                            // scrip, settlement and transaction number, which is all its serial
                            // updates and literal filters use.
                            lcserialno_array_u.Add(Convert.ToInt64(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373109)]));
                            lcbillno_array_u.Add(Convert.ToInt64(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373132)]));
                            lccltyn_array_u.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373149)]));
                            lcdemattrnctype_array_u.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373028)]));
                            lcscripcode_array_u.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1978)]));
                            lcsettno_array_u.Add(Convert.ToInt32(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(2078)]));
                            lctransactionno_array_u.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373166)]));
                        }
                        else
                        {
                            // The _um group mirrors _m field for field, except that it stores the
                            // book value twice with opposite signs and never reads the amount
                            // column.
                            lcserialno_array_um.Add(Convert.ToInt64(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373109)]));
                            lcbillno_array_um.Add(Convert.ToInt64(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373132)]));
                            lccltyn_array_um.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373149)]));
                            lcscripcode_array_um.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1978)]));
                            lcdemattrnctype_array_um.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373028)]));
                            lcdpid_array_um.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373183)]));
                            lcccid_array_um.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373202)]));
                            lctransactiontype_array_um.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373215)]));
                            // Stored negated for the insert that reverses a holding. A book value
                            // of 1500.25 is stored as -1500.25, and the next line keeps the
                            // original sign for the later insert.
                            lcbookvalue_neg_array_um.Add(Convert.ToDouble(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373236)]) * -1);
                            lcbookvalue_array_um.Add(Convert.ToDouble(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373236)]));
                            lcdemacno_array_um.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373267)]));
                            lcsettno_array_um.Add(Convert.ToInt32(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(2078)]));
                            // Same mirrored pair as the _m group: a value of 5 puts the first code
                            // here and the second in lccrdr_array_um, while 0 puts them the other
                            // way round. Both lines convert the column, so a non-numeric value
                            // throws on this line first.
                            lcdrcr_array_um.Add(Convert.ToInt32(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373284)]) > 0 ? IocManagerGlobalSettings.getValueByKey(1362309) : IocManagerGlobalSettings.getValueByKey(373066));
                            lccrdr_array_um.Add(Convert.ToInt32(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373284)]) > 0 ? IocManagerGlobalSettings.getValueByKey(373066) : IocManagerGlobalSettings.getValueByKey(1362309));
                            lcquantity_array_um.Add(Convert.ToDouble(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373301)]));
                            // Rates of _um rows fill loParam_ctrnno in the first and third _um
                            // inserts, the same slot the _m inserts use for their rates.
                            lcrate_array_um.Add(Convert.ToDouble(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373322)]));
                            lctransactionno_array_um.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373166)]));
                            lcclsrefno_array_um.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(15652)]));
                            // The same Int16 range applies to _um batch codes, so 40000 here also
                            // throws and aborts the whole file.
                            lcbatchcode_array_um.Add(Convert.ToInt16(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373335)]));
                            lcbilltype_array_um.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373376)]));
                            lcmarketvalue_array_um.Add(Convert.ToDouble(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373397)]));
                            lcchkerid_array_um.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373416)]));
                            lcmakerid_array_um.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373445)]));
                            lccheckrug_array_um.Add(Convert.ToInt32(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373482)]));
                            lcrdslyn_array_um.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373070)]));
                        }
                    }
                    // The reference value depends only on the row's type column. Three further
                    // type values map to one reference, and everything else maps to another.
                    if (Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373028)]) == IocManagerGlobalSettings.getValueByKey(1900))
                    {
                        // Every row of the first type gets this one reference, whatever its flags
                        // or group, so all such rows produce reference-keyed dedup entries with
                        // the same reference part.
                        lcdemtrnref = IocManagerGlobalSettings.getValueByKey(211788);
                    }
                    else
                    {
                        // The three compared type values and the fallback come from configuration.
                        // A type matching none of them, including an empty one from a missing
                        // cell, gets the fallback. The comparisons use == on strings, which is
                        // ordinal and case-sensitive like Equals.
                        lcdemtrnref = Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373028)]) == IocManagerGlobalSettings.getValueByKey(1373532) || Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373028)]) == IocManagerGlobalSettings.getValueByKey(1373537) || Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373028)]) == IocManagerGlobalSettings.getValueByKey(1373542) ? IocManagerGlobalSettings.getValueByKey(329649) : IocManagerGlobalSettings.getValueByKey(332724);
                    }
                    // Dedups on scrip, type, transaction number and settlement number joined with
                    // a separator. Only the first row of each combination reaches the four _n
                    // lists, so the later statement runs once per combination. IndexOf is a linear
                    // scan, so this check grows quadratically with the row count.
                    if (lcscripcode_array_n1.IndexOf(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1978)]) + IocManagerGlobalSettings.getValueByKey(334269) + Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373028)]) + IocManagerGlobalSettings.getValueByKey(334269) + Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373166)]) + IocManagerGlobalSettings.getValueByKey(334269) + Convert.ToInt32(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(2078)]).ToString()) < 0)
                    {
                        // The key is built twice, once for IndexOf and once for Add, and both
                        // expressions must stay identical. For two rows with the same scrip S,
                        // type T, number N and settlement 12, the second IndexOf finds the first
                        // key and the row adds nothing.
                        lcscripcode_array_n1.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1978)]) + IocManagerGlobalSettings.getValueByKey(334269) + Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373028)]) + IocManagerGlobalSettings.getValueByKey(334269) + Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373166)]) + IocManagerGlobalSettings.getValueByKey(334269) + Convert.ToInt32(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(2078)]).ToString());
                        // The scrip, type, transaction and settlement values appended here are the
                        // parts of the key just added, so index i of the four _n lists matches the
                        // i-th key in lcscripcode_array_n1.
                        lcscripcode_array_n.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1978)]));
                        lcdemattrnctype_array_n.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373028)]));
                        lctransactionno_array_n.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373166)]));
                        // The key and this list both take the settlement from Convert.ToInt32, so
                        // a cell of 012 is keyed as 12 and matches a row whose cell is 12; the two
                        // rows count as one combination.
                        lcsettno_array_n.Add(Convert.ToInt32(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(2078)]));
                    }
                    // Keeps one entry per pair of the row's flag column value and reference.
                    if (lcdpid_array_n2.IndexOf(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373149)]) + IocManagerGlobalSettings.getValueByKey(334269) + lcdemtrnref) < 0)
                    {
                        // For two rows with flag X and reference R, the first adds X, the
                        // separator and R, and the second finds that entry and adds nothing. A
                        // third row with flag X but a different reference adds a new entry,
                        // because the reference is part of the key.
                        lcdpid_array_n2.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373149)]) + IocManagerGlobalSettings.getValueByKey(334269) + lcdemtrnref);
                        lccommondpid_array_n.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373149)]));
                        // The reference appended is the one the step above set for this row, so it
                        // always agrees with the type of the row that created the entry.
                        lcdemtrnref_array_n.Add(lcdemtrnref);
                    }
                    // Keeps one entry per triple of flag value, transaction number and reference.
                    // The three _r lists grow together, so they stay index-aligned.
                    if (lccommonccid_array_n.IndexOf(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373149)]) + IocManagerGlobalSettings.getValueByKey(334269) + Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373166)]) + IocManagerGlobalSettings.getValueByKey(334269) + lcdemtrnref) < 0)
                    {
                        // Three-part key: flag, transaction number and reference. Rows sharing
                        // flag and reference but carrying different transaction numbers each get
                        // their own entry here, while they share one entry in the two-part lists
                        // above.
                        lccommonccid_array_n.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373149)]) + IocManagerGlobalSettings.getValueByKey(334269) + Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373166)]) + IocManagerGlobalSettings.getValueByKey(334269) + lcdemtrnref);
                        lccommondpid_array_r.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373149)]));
                        lcdemtrnref_array_r.Add(lcdemtrnref);
                        lccommonccid_array_r.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373166)]));
                    }
                    // Also records the fixed type value chosen by the transaction direction under
                    // the same reference, so those statements cover both sides of the movement.
                    // Sharing the dedup lists with the row's own flag value means an entry already
                    // added for that value is not added twice.
                    if (lctransactionty == IocManagerGlobalSettings.getValueByKey(332724))
                    {
                        // In this direction lcdemattrnctype joins the row's reference. All
                        // first-type rows share one reference, so together they add at most one
                        // such entry; the key check stops repeats across rows.
                        if (lcdpid_array_n2.IndexOf(lcdemattrnctype + IocManagerGlobalSettings.getValueByKey(334269) + lcdemtrnref) < 0)
                        {
                            lcdpid_array_n2.Add(lcdemattrnctype + IocManagerGlobalSettings.getValueByKey(334269) + lcdemtrnref);
                            lccommondpid_array_n.Add(lcdemattrnctype);
                            lcdemtrnref_array_n.Add(lcdemtrnref);
                        }
                        // Here the fixed value is paired with the row's transaction number, so one
                        // entry is added per distinct transaction number and reference, even when
                        // the two-part entry above already existed.
                        if (lccommonccid_array_n.IndexOf(lcdemattrnctype + IocManagerGlobalSettings.getValueByKey(334269) + Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373166)]) + IocManagerGlobalSettings.getValueByKey(334269) + lcdemtrnref) < 0)
                        {
                            lccommonccid_array_n.Add(lcdemattrnctype + IocManagerGlobalSettings.getValueByKey(334269) + Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373166)]) + IocManagerGlobalSettings.getValueByKey(334269) + lcdemtrnref);
                            lccommondpid_array_r.Add(lcdemattrnctype);
                            lcdemtrnref_array_r.Add(lcdemtrnref);
                            lccommonccid_array_r.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373166)]));
                        }
                    }
                    else
                    {
                        // The other direction adds lcdemattrnctype_m instead, with the same two
                        // checks. A call runs in one direction only, so it never adds both fixed
                        // values.
                        if (lcdpid_array_n2.IndexOf(lcdemattrnctype_m + IocManagerGlobalSettings.getValueByKey(334269) + lcdemtrnref) < 0)
                        {
                            lcdpid_array_n2.Add(lcdemattrnctype_m + IocManagerGlobalSettings.getValueByKey(334269) + lcdemtrnref);
                            lccommondpid_array_n.Add(lcdemattrnctype_m);
                            lcdemtrnref_array_n.Add(lcdemtrnref);
                        }
                        // Same three-part entry with lcdemattrnctype_m. Its transaction number
                        // comes from the current row, so the _r lists stay aligned with their
                        // keys.
                        if (lccommonccid_array_n.IndexOf(lcdemattrnctype_m + IocManagerGlobalSettings.getValueByKey(334269) + Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373166)]) + IocManagerGlobalSettings.getValueByKey(334269) + lcdemtrnref) < 0)
                        {
                            lccommonccid_array_n.Add(lcdemattrnctype_m + IocManagerGlobalSettings.getValueByKey(334269) + Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373166)]) + IocManagerGlobalSettings.getValueByKey(334269) + lcdemtrnref);
                            lccommondpid_array_r.Add(lcdemattrnctype_m);
                            lcdemtrnref_array_r.Add(lcdemtrnref);
                            lccommonccid_array_r.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373166)]));
                        }
                    }
                    // Same fields as the key above but in a different order. This list drives the
                    // _b group, which stays aligned with lcscrip_array, lcdpcode_array and
                    // lcsetttypesrv_array.
                    if (lcrefno_array.IndexOf(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1978)]) + IocManagerGlobalSettings.getValueByKey(334269) + Convert.ToInt32(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(2078)]).ToString() + IocManagerGlobalSettings.getValueByKey(334269) + Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373028)]) + IocManagerGlobalSettings.getValueByKey(334269) + Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373166)])) < 0)
                    {
                        // As with the other keys, the lookup and the Add must build the same text.
                        // The part order here, scrip, settlement, type, transaction, differs from
                        // lcscripcode_array_n1, so the two key lists are not interchangeable even
                        // though they cover the same fields.
                        lcrefno_array.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1978)]) + IocManagerGlobalSettings.getValueByKey(334269) + Convert.ToInt32(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(2078)]).ToString() + IocManagerGlobalSettings.getValueByKey(334269) + Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373028)]) + IocManagerGlobalSettings.getValueByKey(334269) + Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373166)]));
                        lcscrip_array.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1978)]));
                        lcsettno_array_b.Add(Convert.ToInt32(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(2078)]));
                        lcdpcode_array.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373028)]));
                        lcsetttypesrv_array.Add(Convert.ToString(loDtt.Rows[i][IocManagerGlobalSettings.getValueByKey(1373166)]));
                    }
                }
                // The transaction starts only after the whole file has parsed. Every statement
                // below runs on this connection, and nothing is visible to other sessions until
                // the commit.
                loTrans = loLdcommon.gcConn.BeginTransaction();
                // One command object serves every statement below. Its text, parameters and
                // ArrayBindCount are overwritten per statement, so each block sets what it needs
                // before executing and otherwise inherits the previous statement's settings.
                loComm = loLdcommon.gcConn.CreateCommand();
                loComm.CommandType = CommandType.Text;
                // With BindByName, parameters are matched to placeholders by name, not by
                // position. This is why each statement can add its parameters in any order, but
                // every placeholder must have a parameter of the same name.
                loComm.BindByName = true;

                // Plain first-type rows: two array-bound updates keyed by serial number, then one
                // update per direction driven by a literal filter built from the rows.
                if (lcserialno_array.Count() > 0)
                {
                    // Only the direction value and firm number are spliced into this text; the
                    // serials go through the array-bound parameter, so one round trip updates
                    // every plain row.
                    lcSqlQry = IocManagerGlobalSettings.getValueByKey(1373547);
                    // The direction value is spliced between the opening piece and a short closing
                    // piece that recurs after most spliced values in this method.
                    lcSqlQry += IocManagerGlobalSettings.getValueByKey(1373580) + lctransactionty + IocManagerGlobalSettings.getValueByKey(15714);
                    lcSqlQry += IocManagerGlobalSettings.getValueByKey(1373649);
                    // The firm number is joined into the text as it stands, between two configured
                    // pieces; the same pattern repeats in nearly every statement below.
                    lcSqlQry += IocManagerGlobalSettings.getValueByKey(1373740) + loLdcommon.gcFirmnumber + IocManagerGlobalSettings.getValueByKey(15714);
                    loComm.CommandText = lcSqlQry;
                    // With ArrayBindCount set to n, the statement runs once per element of each
                    // bound array. Three serials give three executions in one round trip.
                    loComm.ArrayBindCount = Convert.ToInt32(lcserialno_array.Count());
                    // Declared Int64 to match the long[] produced by lcserialno_array.ToArray().
                    // This object lives only inside this block and serves both serial updates.
                    OracleParameter loParam_transactionno = new OracleParameter(IocManagerGlobalSettings.getValueByKey(514187), OracleDbType.Int64, 10, ParameterDirection.Input);
                    loParam_transactionno.Value = lcserialno_array.ToArray();
                    OracleParameter loParam1_transactionno = loComm.Parameters.Add(loParam_transactionno);
                    int rows = loComm.ExecuteNonQuery();

                    // The second update has the same outer shape, opening piece, direction, middle
                    // piece, firm piece, with different configured text, and runs for the same
                    // serials after the first, inside the same transaction, so it sees the first
                    // update's changes.
                    lcSqlQry = IocManagerGlobalSettings.getValueByKey(1373799);
                    lcSqlQry += IocManagerGlobalSettings.getValueByKey(1373850) + lctransactionty + IocManagerGlobalSettings.getValueByKey(15714);
                    lcSqlQry += IocManagerGlobalSettings.getValueByKey(1373927);
                    // The firm number goes into the second update at the same place as in the
                    // first, after a different leading piece.
                    lcSqlQry += IocManagerGlobalSettings.getValueByKey(1374032) + loLdcommon.gcFirmnumber + IocManagerGlobalSettings.getValueByKey(15714);
                    loComm.CommandText = lcSqlQry;
                    loComm.ArrayBindCount = Convert.ToInt32(lcserialno_array.Count());
                    // The same parameter object is cleared from the collection and re-added so it
                    // can bind to the next statement.
                    loParam_transactionno.Value = lcserialno_array.ToArray();
                    loComm.Parameters.Clear();
                    loParam1_transactionno = loComm.Parameters.Add(loParam_transactionno);
                    int rows1 = loComm.ExecuteNonQuery();

                    // Two filters are built from the same rows in one pass. lcscripfilter feeds
                    // the statements of the first direction; lcscripfilter_n wraps each value in
                    // different pieces and feeds the other direction.
                    string lcscripfilter = string.Empty;
                    string lcscripfilter_n = string.Empty;
                    // Starts at 0, so a first row whose serial is 0 does not count as new.
                    Int64 lcprevserialno = 0;
                    // The loop reads five parallel lists by index, so it relies on the plain lists
                    // having equal lengths, which the single Add block in the parse loop gives
                    // them.
                    for (int i = 0; i <= lcserialno_array.Count() - 1; i++)
                    {
                        // Consecutive rows with the same serial are joined with a different
                        // closing piece than a new serial. The filter expects rows grouped by
                        // serial in file order.
                        if (!lcprevserialno.Equals(lcserialno_array[i]))
                        {
                            // The first clause gets one joining piece, and every later clause gets
                            // another, so the combined filter chains the per-row conditions.
                            lcscripfilter += i == 0 ? IocManagerGlobalSettings.getValueByKey(391369) : IocManagerGlobalSettings.getValueByKey(1374101);
                            // lcscripfilter_n gets the same joining pieces as lcscripfilter, so
                            // the two filters always hold the same number of clauses in the same
                            // order.
                            lcscripfilter_n += i == 0 ? IocManagerGlobalSettings.getValueByKey(391369) : IocManagerGlobalSettings.getValueByKey(1374101);
                            // Row values are embedded as escaped literals rather than bound,
                            // because this statement runs once with the whole filter.
                            lcscripfilter = lcscripfilter + IocManagerGlobalSettings.getValueByKey(1374110) + lcserialno_array[i].ToString() + IocManagerGlobalSettings.getValueByKey(1374165) + EscapeSqlLiteral(lcscripcode_array[i]) + IocManagerGlobalSettings.getValueByKey(1374216) + EscapeSqlLiteral(lcdemattrnctype_array[i]) + IocManagerGlobalSettings.getValueByKey(1374265) + lcsettno_array[i].ToString() + IocManagerGlobalSettings.getValueByKey(1374312) + EscapeSqlLiteral(lctransactionno_array[i]) + IocManagerGlobalSettings.getValueByKey(1374363);
                            lcscripfilter_n = lcscripfilter_n + IocManagerGlobalSettings.getValueByKey(1374378) + lcserialno_array[i].ToString() + IocManagerGlobalSettings.getValueByKey(1374429) + EscapeSqlLiteral(lcscripcode_array[i]) + IocManagerGlobalSettings.getValueByKey(1374476) + EscapeSqlLiteral(lcdemattrnctype_array[i]) + IocManagerGlobalSettings.getValueByKey(1374521) + lcsettno_array[i].ToString() + IocManagerGlobalSettings.getValueByKey(1374564) + EscapeSqlLiteral(lctransactionno_array[i]) + IocManagerGlobalSettings.getValueByKey(1374611);
                        }
                        else
                        {
                            // For a repeated serial, lcscripfilter ends the clause with the piece
                            // reserved for repeats, while a new serial used another; with serials
                            // 5, 5, 8 the three clauses end new, repeat, new. For lcscripfilter_n
                            // both branches build the same text, since the previous serial equals
                            // the current one and the closing piece is the same.
                            lcscripfilter += i == 0 ? IocManagerGlobalSettings.getValueByKey(391369) : IocManagerGlobalSettings.getValueByKey(1374101);
                            lcscripfilter_n += i == 0 ? IocManagerGlobalSettings.getValueByKey(391369) : IocManagerGlobalSettings.getValueByKey(1374101);
                            lcscripfilter = lcscripfilter + IocManagerGlobalSettings.getValueByKey(1374110) + lcserialno_array[i - 1].ToString() + IocManagerGlobalSettings.getValueByKey(1374165) + EscapeSqlLiteral(lcscripcode_array[i]) + IocManagerGlobalSettings.getValueByKey(1374216) + EscapeSqlLiteral(lcdemattrnctype_array[i]) + IocManagerGlobalSettings.getValueByKey(1374265) + lcsettno_array[i].ToString() + IocManagerGlobalSettings.getValueByKey(1374312) + EscapeSqlLiteral(lctransactionno_array[i]) + IocManagerGlobalSettings.getValueByKey(1374611);
                            lcscripfilter_n = lcscripfilter_n + IocManagerGlobalSettings.getValueByKey(1374378) + lcserialno_array[i - 1].ToString() + IocManagerGlobalSettings.getValueByKey(1374429) + EscapeSqlLiteral(lcscripcode_array[i]) + IocManagerGlobalSettings.getValueByKey(1374476) + EscapeSqlLiteral(lcdemattrnctype_array[i]) + IocManagerGlobalSettings.getValueByKey(1374521) + lcsettno_array[i].ToString() + IocManagerGlobalSettings.getValueByKey(1374564) + EscapeSqlLiteral(lctransactionno_array[i]) + IocManagerGlobalSettings.getValueByKey(1374611);
                        }
                        // Updated after each clause, so the repeat test compares only with the row
                        // just before in list order. Serials 5, 8, 5 count as three new serials.
                        lcprevserialno = lcserialno_array[i];
                    }
                    // The closing piece is added only when something was appended. Here the loop
                    // always appends at least one clause, since the list is not empty.
                    lcscripfilter += !string.IsNullOrEmpty(lcscripfilter) ? IocManagerGlobalSettings.getValueByKey(95167) : "";
                    lcscripfilter_n += !string.IsNullOrEmpty(lcscripfilter_n) ? IocManagerGlobalSettings.getValueByKey(95167) : "";
                    // lctransactionty equals this value only when tcTransactionType matched its
                    // configured text exactly, so the same test picks the branch in every block
                    // below.
                    if (lctransactionty == IocManagerGlobalSettings.getValueByKey(332724))
                    {
                        // The first direction's statement is joined from about thirty configured
                        // pieces. Only lcdemattrnctype, lctransactionty and the firm number are
                        // spliced into it, and the literal filter is appended last, so the filter
                        // is the tail of the whole statement.
                        lcSqlQry = IocManagerGlobalSettings.getValueByKey(1374622);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1374665);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1374935);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1375215);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1375308);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1375397);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1375496);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1375573);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1375642);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1375717);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1375796);
                        // The fixed type value is spliced into the statement text, not bound.
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(518622) + lcdemattrnctype + IocManagerGlobalSettings.getValueByKey(1375875);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1375906);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1375983);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1376056);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1376125);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(518622) + lctransactionty + IocManagerGlobalSettings.getValueByKey(1376212);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1376245);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1376326);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1376407);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1376458);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1376547);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1376632);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1376703);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1376758);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1376859);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1376976);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1377069);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1377160);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1377215) + loLdcommon.gcFirmnumber + IocManagerGlobalSettings.getValueByKey(15714) + lcscripfilter;
                        loComm.CommandText = lcSqlQry;
                        // Runs once. The row values travel in the literal filter, so no array
                        // length applies.
                        loComm.ArrayBindCount = Convert.ToInt16(1);
                        int rows1_a = loComm.ExecuteNonQuery();

                        // Second statement for the same direction. It uses the other fixed type
                        // value with the same filter.
                        lcSqlQry = IocManagerGlobalSettings.getValueByKey(1377276);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1377347) + loLdcommon.gcFirmnumber + IocManagerGlobalSettings.getValueByKey(15714);
                        // Uses lcdemattrnctype_m where the first statement of this direction used
                        // lcdemattrnctype, together with the same lcscripfilter, so both
                        // statements are limited by the same row clauses.
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1377408) + lcdemattrnctype_m + IocManagerGlobalSettings.getValueByKey(15714) + lcscripfilter;
                        loComm.CommandText = lcSqlQry;
                        loComm.ArrayBindCount = Convert.ToInt16(1);
                        int rows1_b = loComm.ExecuteNonQuery();
                    }
                    else
                    {
                        // Other direction: the same shape with different statement text. It uses
                        // lcscripfilter_n, which carries the alternate column prefixes.
                        lcSqlQry = IocManagerGlobalSettings.getValueByKey(1377463);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1377510);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1377702);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1377910);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1378068);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1378153);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1378238);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1378337);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1378410);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1378475);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1378546);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1378621);
                        // This direction splices lcdemattrnctype_m in the place where the other
                        // direction's statement spliced lcdemattrnctype.
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(518622) + lcdemattrnctype_m + IocManagerGlobalSettings.getValueByKey(1375875);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1378696);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1378769);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1378838);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1378903);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(518622) + lctransactionty + IocManagerGlobalSettings.getValueByKey(1378986);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1379017);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1379094);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1376407);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1379171);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1379256);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1379337);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1376703);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(499390);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(499487);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(499600);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1379404);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1379491);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1379538) + loLdcommon.gcFirmnumber + IocManagerGlobalSettings.getValueByKey(15714);
                        // Near the end this statement splices lcdemattrnctype, then a closing
                        // piece, then lcscripfilter_n, so its text carries both fixed values: _m
                        // in the middle and the plain one here.
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1379595) + lcdemattrnctype + IocManagerGlobalSettings.getValueByKey(15632) + lcscripfilter_n;
                        loComm.CommandText = lcSqlQry;
                        loComm.ArrayBindCount = Convert.ToInt16(1);
                        int rows2 = loComm.ExecuteNonQuery();

                        // In this direction the follow-up uses lcdemattrnctype, the reverse of the
                        // first direction's follow-up, and lcscripfilter_n in place of
                        // lcscripfilter.
                        lcSqlQry = IocManagerGlobalSettings.getValueByKey(1379654);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1379715) + loLdcommon.gcFirmnumber + IocManagerGlobalSettings.getValueByKey(15714);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1379772) + lcdemattrnctype + IocManagerGlobalSettings.getValueByKey(15714) + lcscripfilter_n;
                        loComm.CommandText = lcSqlQry;
                        loComm.ArrayBindCount = Convert.ToInt16(1);
                        int rows2_a = loComm.ExecuteNonQuery();
                    }
                }
                // First-type rows outside the flag list need new serial numbers and inserted
                // records.
                if (lcserialno_array_m.Count() > 0)
                {
                    // The two branches run different sets: this direction looks up serials and
                    // inserts records before its three serial updates, while the other direction
                    // updates serials alongside bill numbers and then runs three firm-specific
                    // statements.
                    if (lctransactionty == IocManagerGlobalSettings.getValueByKey(332724))
                    {
                        // Both lists gain one entry per _m row in the loop below, so they can be
                        // bound beside the other _m arrays under the same ArrayBindCount.
                        List<Int64> lcold_serialno_array = new List<Int64>();
                        List<Int64> lcnew_serialno_array = new List<Int64>();
                        DataTable loDt_n_1 = new DataTable();
                        int i = 0;
                        Int64 lcoldserialno = 0;
                        // Runs the lookup once per row and reads the first result row. An empty
                        // result throws IndexOutOfRangeException, which rolls back the
                        // transaction. The new serial is the old one plus one, so 41 becomes 42.
                        while (i <= lcserialno_array_m.Count() - 1)
                        {
                            // A fresh table each pass, so Rows[0] is always this pass's result.
                            loDt_n_1 = new DataTable();
                            lcSqlQry = IocManagerGlobalSettings.getValueByKey(1379821);
                            // A new adapter is created on each pass and stored in the shared field
                            // on loLdcommon, replacing the one before; the finally block disposes
                            // whichever adapter is in the field at exit. It runs on gcConn, the
                            // connection holding the transaction, so its query sees this call's
                            // uncommitted writes.
                            loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlQry, loLdcommon.gcConn);
                            loLdcommon.moDataadapter.Fill(loDt_n_1);
                            // Convert.ToInt64 also throws if the looked-up cell is DBNull, and
                            // that too ends in the catch block with a rollback.
                            lcoldserialno = Convert.ToInt64(loDt_n_1.Rows[0][IocManagerGlobalSettings.getValueByKey(1379948)]);
                            lcold_serialno_array.Add(lcoldserialno);
                            lcnew_serialno_array.Add(lcoldserialno + 1);
                            i = i + 1;
                        }
                        loDt_n_1.Dispose();
                        // The first _m insert. Its text starts with the same piece as the plain
                        // group's first-direction statement and then differs; the transaction date
                        // is formatted and spliced into the text rather than bound.
                        lcSqlQry = IocManagerGlobalSettings.getValueByKey(1374622);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1379971);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1380078);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1380250);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1380408);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1380542);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1380561) + loLdcommon.gcFirmnumber + IocManagerGlobalSettings.getValueByKey(1380576);
                        // The date text comes from DateTime.ToString with a configured format, so
                        // its exact form depends on that setting and, for any culture-sensitive
                        // parts of the format, on the current culture.
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1380716) + tdTransactiondate.ToString(IocManagerGlobalSettings.getValueByKey(290632)) + IocManagerGlobalSettings.getValueByKey(488960);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1380775);
                        // The direction value is written into this insert as a literal too, so
                        // every record it creates carries the value derived from
                        // tcTransactionType.
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1380929) + lctransactionty + IocManagerGlobalSettings.getValueByKey(1380974);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1381081);
                        loComm.CommandText = lcSqlQry;
                        // All bound arrays here come from the _m group or the two serial lists
                        // built in the loop above, so all have lcserialno_array_m.Count elements.
                        loComm.ArrayBindCount = Convert.ToInt32(lcserialno_array_m.Count());
                        // Clearing first leaves only the parameters this statement names attached
                        // to the command; every later block repeats the Clear before adding its
                        // own set.
                        loComm.Parameters.Clear();
                        loParam_serialno_n.Value = lcold_serialno_array.ToArray();
                        loParam_serialno_r.Value = lcnew_serialno_array.ToArray();
                        loParam_scripcode.Value = lcscripcode_array_m.ToArray();
                        // An int array is bound to a parameter declared NChar. The provider
                        // converts each element when it binds.
                        loParam_dpid.Value = lcsettno_array_m.ToArray();
                        loParam_scripcode_n.Value = lcdemattrnctype_array_m.ToArray();
                        // Transaction numbers bind under loParam_ccid_m, declared Char, as a
                        // string array in _m row order.
                        loParam_ccid_m.Value = lctransactionno_array_m.ToArray();
                        loParam_ccid.Value = lccltyn_array_m.ToArray();
                        // Market values, rates, quantities and amounts are bound as double arrays.
                        // Their order follows the _m row order.
                        loParam_ccid_n.Value = lcmarketvalue_array_m.ToArray();
                        // For a sign-column value of 5 this slot gets the second of the two codes,
                        // and for 0 or below the first, the reverse of what lcdrcr_array_m holds
                        // for the same row.
                        loParam_ccid_n1.Value = lccrdr_array_m.ToArray();
                        loParam_ctrnno.Value = lcrate_array_m.ToArray();
                        loParam_ccid_n2.Value = lcquantity_array_m.ToArray();
                        loParam_dpid_m.Value = lcdpid_array_m.ToArray();
                        loParam_serialno.Value = lcserialno_array_m.ToArray();
                        loParam_ctrnno_m.Value = lcclsrefno_array_m.ToArray();
                        // Batch codes go in as an int array under loParam_ctrnno_n, declared
                        // NChar, so each element is converted when it binds.
                        loParam_ctrnno_n.Value = lcbatchcode_array_m.ToArray();
                        loParam_ctrnno_r1.Value = lcchkerid_array_m.ToArray();
                        loParam_ctrnno_n4.Value = lcmakerid_array_m.ToArray();
                        loParam_ctrnno_n5.Value = lccheckrug_array_m.ToArray();
                        loParam_ctrnno_n6.Value = lcamount_array_m.ToArray();
                        // With BindByName the order of these Add calls does not matter; it simply
                        // mirrors the value assignments above.
                        loComm.Parameters.Add(loParam_serialno_n);
                        loComm.Parameters.Add(loParam_serialno_r);
                        loComm.Parameters.Add(loParam_scripcode);
                        loComm.Parameters.Add(loParam_dpid);
                        loComm.Parameters.Add(loParam_scripcode_n);
                        loComm.Parameters.Add(loParam_ccid_m);
                        loComm.Parameters.Add(loParam_ccid);
                        loComm.Parameters.Add(loParam_ccid_n);
                        loComm.Parameters.Add(loParam_ccid_n1);
                        loComm.Parameters.Add(loParam_ctrnno);
                        loComm.Parameters.Add(loParam_ccid_n2);
                        loComm.Parameters.Add(loParam_dpid_m);
                        loComm.Parameters.Add(loParam_serialno);
                        loComm.Parameters.Add(loParam_ctrnno_m);
                        loComm.Parameters.Add(loParam_ctrnno_n);
                        loComm.Parameters.Add(loParam_ctrnno_r1);
                        loComm.Parameters.Add(loParam_ctrnno_n4);
                        loComm.Parameters.Add(loParam_ctrnno_n5);
                        loComm.Parameters.Add(loParam_ctrnno_n6);
                        // Runs once per _m row in a single round trip; every bound array here has
                        // the _m row count, which is the ArrayBindCount set above.
                        loComm.ExecuteNonQuery();

                        // A second insert over the same rows. It reuses the old serials and adds
                        // counterparty, account, bill type and transaction type columns.
                        lcSqlQry = IocManagerGlobalSettings.getValueByKey(1381279);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1381336);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1381463);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1381619);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(291277);
                        // The firm number and direction value are spliced on one line, each
                        // followed by its own configured piece.
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1381722) + loLdcommon.gcFirmnumber + IocManagerGlobalSettings.getValueByKey(1381733) + lctransactionty + IocManagerGlobalSettings.getValueByKey(488217);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1381854);
                        loComm.CommandText = lcSqlQry;
                        loComm.ArrayBindCount = Convert.ToInt32(lcserialno_array_m.Count());
                        loComm.Parameters.Clear();
                        loParam_serialno_n.Value = lcold_serialno_array.ToArray();
                        loParam_scripcode.Value = lcscripcode_array_m.ToArray();
                        loParam_dpid.Value = lcsettno_array_m.ToArray();
                        loParam_scripcode_n.Value = lcdemattrnctype_array_m.ToArray();
                        // Counterparty and account values bind under loParam_dpid_n and
                        // loParam_dpid_r, the same names the firm-specific statements use in the
                        // other direction.
                        loParam_dpid_n.Value = lcccid_array_m.ToArray();
                        loParam_dpid_r.Value = lcdemacno_array_m.ToArray();
                        loParam_dpid_n1.Value = lcbilltype_array_m.ToArray();
                        loParam_dpid_n2.Value = lctransactiontype_array_m.ToArray();
                        loParam_ctrnno_r1.Value = lcchkerid_array_m.ToArray();
                        loParam_ctrnno_n4.Value = lcmakerid_array_m.ToArray();
                        loParam_ctrnno_n5.Value = lccheckrug_array_m.ToArray();
                        loComm.Parameters.Add(loParam_serialno_n);
                        loComm.Parameters.Add(loParam_scripcode);
                        loComm.Parameters.Add(loParam_dpid);
                        loComm.Parameters.Add(loParam_scripcode_n);
                        loComm.Parameters.Add(loParam_dpid_n);
                        loComm.Parameters.Add(loParam_dpid_r);
                        loComm.Parameters.Add(loParam_dpid_n1);
                        loComm.Parameters.Add(loParam_dpid_n2);
                        loComm.Parameters.Add(loParam_ctrnno_r1);
                        loComm.Parameters.Add(loParam_ctrnno_n4);
                        loComm.Parameters.Add(loParam_ctrnno_n5);
                        loComm.ExecuteNonQuery();

                        // Both fixed values are spliced into the statement text as literals, not
                        // bound.
                        string lcdemtrnref_a = IocManagerGlobalSettings.getValueByKey(1382148);
                        // Fetched with the same key as lcdemattrnctype_m, so both variables hold
                        // the same text.
                        string lcdemtrnref_new = IocManagerGlobalSettings.getValueByKey(1372355);
                        // A third insert for the same rows. It carries the debit codes and book
                        // values rather than the credit codes.
                        lcSqlQry = IocManagerGlobalSettings.getValueByKey(1377463);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1379971);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1382169);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1382337);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1382523);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1382653);
                        // The firm number and its closing piece are the same as in the first
                        // insert, so both inserts splice it identically.
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1380561) + loLdcommon.gcFirmnumber + IocManagerGlobalSettings.getValueByKey(1380576);
                        // The formatted date and both fixed values are joined on one line between
                        // configured pieces, so every array execution of the third insert writes
                        // the same literals.
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1380716) + tdTransactiondate.ToString(IocManagerGlobalSettings.getValueByKey(290632)) + IocManagerGlobalSettings.getValueByKey(1382672) + lcdemtrnref_a + IocManagerGlobalSettings.getValueByKey(291570) + lcdemtrnref_new + IocManagerGlobalSettings.getValueByKey(1382820);
                        // The direction value is spliced with a closing piece different from the
                        // first insert's.
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1382829) + lctransactionty + IocManagerGlobalSettings.getValueByKey(1382956);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1383009);
                        loComm.CommandText = lcSqlQry;
                        loComm.ArrayBindCount = Convert.ToInt32(lcserialno_array_m.Count());
                        loComm.Parameters.Clear();
                        loParam_serialno_n.Value = lcold_serialno_array.ToArray();
                        loParam_serialno_r.Value = lcnew_serialno_array.ToArray();
                        loParam_scripcode.Value = lcscripcode_array_m.ToArray();
                        loParam_dpid.Value = lcsettno_array_m.ToArray();
                        loParam_scripcode_n.Value = lcdemattrnctype_array_m.ToArray();
                        loParam_ccid_m.Value = lctransactionno_array_m.ToArray();
                        // The raw, untrimmed second flag column of each _m row is bound here; the
                        // first insert did not bind it.
                        loParam_ctrnno_n3.Value = lcrdslyn_array_m.ToArray();
                        loParam_ccid_n.Value = lcmarketvalue_array_m.ToArray();
                        // Debit codes from lcdrcr_array_m go into this slot under loParam_ccid_r,
                        // while the first insert bound the mirrored credit codes under
                        // loParam_ccid_n1, so for one row the two inserts carry opposite codes.
                        loParam_ccid_r.Value = lcdrcr_array_m.ToArray();
                        loParam_ctrnno.Value = lcrate_array_m.ToArray();
                        loParam_ccid_n2.Value = lcquantity_array_m.ToArray();
                        loParam_dpid_m.Value = lcdpid_array_m.ToArray();
                        loParam_serialno.Value = lcserialno_array_m.ToArray();
                        loParam_ctrnno_m.Value = lcclsrefno_array_m.ToArray();
                        loParam_ctrnno_n.Value = lcbatchcode_array_m.ToArray();
                        // Book values in their original sign go to loParam_ctrnno_r here; the
                        // first _um insert binds negated book values to this same parameter.
                        loParam_ctrnno_r.Value = lcbookvalue_array_m.ToArray();
                        loParam_ctrnno_r1.Value = lcchkerid_array_m.ToArray();
                        loParam_ctrnno_n4.Value = lcmakerid_array_m.ToArray();
                        loParam_ctrnno_n5.Value = lccheckrug_array_m.ToArray();
                        loParam_ctrnno_n6.Value = lcamount_array_m.ToArray();
                        loComm.Parameters.Add(loParam_serialno_n);
                        loComm.Parameters.Add(loParam_serialno_r);
                        loComm.Parameters.Add(loParam_scripcode);
                        loComm.Parameters.Add(loParam_dpid);
                        loComm.Parameters.Add(loParam_scripcode_n);
                        loComm.Parameters.Add(loParam_ccid_m);
                        loComm.Parameters.Add(loParam_ctrnno_n3);
                        loComm.Parameters.Add(loParam_ccid_n);
                        loComm.Parameters.Add(loParam_ccid_r);
                        loComm.Parameters.Add(loParam_ctrnno);
                        loComm.Parameters.Add(loParam_ccid_n2);
                        loComm.Parameters.Add(loParam_dpid_m);
                        loComm.Parameters.Add(loParam_serialno);
                        loComm.Parameters.Add(loParam_ctrnno_m);
                        loComm.Parameters.Add(loParam_ctrnno_n);
                        loComm.Parameters.Add(loParam_ctrnno_r);
                        loComm.Parameters.Add(loParam_ctrnno_r1);
                        loComm.Parameters.Add(loParam_ctrnno_n4);
                        loComm.Parameters.Add(loParam_ctrnno_n5);
                        loComm.Parameters.Add(loParam_ctrnno_n6);
                        loComm.ExecuteNonQuery();

                        // The serial-keyed updates from the plain path are repeated for these
                        // rows, with a different middle clause.
                        lcSqlQry = IocManagerGlobalSettings.getValueByKey(1373547);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1373580) + lctransactionty + IocManagerGlobalSettings.getValueByKey(15714);
                        // The outer pieces, direction and firm number match the plain group's
                        // first update; only this middle piece differs, so the same kind of update
                        // runs with a different middle part for _m rows.
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1383297);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1373740) + loLdcommon.gcFirmnumber + IocManagerGlobalSettings.getValueByKey(15714);
                        loComm.CommandText = lcSqlQry;
                        loComm.Parameters.Clear();
                        // ArrayBindCount is set after the Clear and before the single parameter is
                        // added; the provider reads it at execution, so only its value at
                        // ExecuteNonQuery matters.
                        loComm.ArrayBindCount = Convert.ToInt32(lcserialno_array_m.Count());
                        loParam_serialno.Value = lcserialno_array_m.ToArray();
                        loComm.Parameters.Add(loParam_serialno);
                        loComm.ExecuteNonQuery();

                        lcSqlQry = IocManagerGlobalSettings.getValueByKey(1373799);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1373850) + lctransactionty + IocManagerGlobalSettings.getValueByKey(15714);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1383394);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1374032) + loLdcommon.gcFirmnumber + IocManagerGlobalSettings.getValueByKey(15714);
                        loComm.CommandText = lcSqlQry;
                        loComm.Parameters.Clear();
                        loComm.ArrayBindCount = Convert.ToInt32(lcserialno_array_m.Count());
                        loParam_serialno.Value = lcserialno_array_m.ToArray();
                        loComm.Parameters.Add(loParam_serialno);
                        loComm.ExecuteNonQuery();

                        // A third serial-keyed update with its own pieces, run for _m rows in both
                        // directions; the plain group runs only the first two.
                        lcSqlQry = IocManagerGlobalSettings.getValueByKey(1383505);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1383542) + lctransactionty + IocManagerGlobalSettings.getValueByKey(15714);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1383615);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1383716) + loLdcommon.gcFirmnumber + IocManagerGlobalSettings.getValueByKey(15714);
                        loComm.CommandText = lcSqlQry;
                        loComm.Parameters.Clear();
                        loComm.ArrayBindCount = Convert.ToInt32(lcserialno_array_m.Count());
                        loParam_serialno.Value = lcserialno_array_m.ToArray();
                        loComm.Parameters.Add(loParam_serialno);
                        loComm.ExecuteNonQuery();
                    }
                    else
                    {
                        // Created per branch, so they are not in the disposal list at the end of
                        // the method.
                        OracleParameter loParam_ctrnno_m3 = new OracleParameter(IocManagerGlobalSettings.getValueByKey(1383779), OracleDbType.Char, ParameterDirection.Input);
                        OracleParameter loParam_ctrnno_m4 = new OracleParameter(IocManagerGlobalSettings.getValueByKey(1383806), OracleDbType.NChar, ParameterDirection.Input);
                        // This statement binds both serial and bill number, so the two lists must
                        // stay index-aligned.
                        lcSqlQry = IocManagerGlobalSettings.getValueByKey(1373547);
                        // In this direction the direction value follows a different piece than in
                        // the first direction, and the shared middle piece comes next.
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1383827) + lctransactionty + IocManagerGlobalSettings.getValueByKey(15714);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1383297);
                        // This extra middle piece sits between the shared middle piece and the
                        // firm piece, and the statement binds loParam_serialno_m, so the text must
                        // hold the bill placeholder under that parameter's name.
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1383896);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1373740) + loLdcommon.gcFirmnumber + IocManagerGlobalSettings.getValueByKey(15714);
                        loComm.CommandText = lcSqlQry;
                        loComm.Parameters.Clear();
                        loComm.ArrayBindCount = Convert.ToInt32(lcserialno_array_m.Count());
                        loParam_serialno.Value = lcserialno_array_m.ToArray();
                        loParam_serialno_m.Value = lcbillno_array_m.ToArray();
                        loComm.Parameters.Add(loParam_serialno);
                        loComm.Parameters.Add(loParam_serialno_m);
                        loComm.ExecuteNonQuery();

                        lcSqlQry = IocManagerGlobalSettings.getValueByKey(1373799);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1373850) + lctransactionty + IocManagerGlobalSettings.getValueByKey(15714);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1383394);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1374032) + loLdcommon.gcFirmnumber + IocManagerGlobalSettings.getValueByKey(15714);
                        loComm.CommandText = lcSqlQry;
                        loComm.Parameters.Clear();
                        loComm.ArrayBindCount = Convert.ToInt32(lcserialno_array_m.Count());
                        loParam_serialno.Value = lcserialno_array_m.ToArray();
                        loComm.Parameters.Add(loParam_serialno);
                        loComm.ExecuteNonQuery();

                        lcSqlQry = IocManagerGlobalSettings.getValueByKey(1383505);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1383542) + lctransactionty + IocManagerGlobalSettings.getValueByKey(15714);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1383615);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1383716) + loLdcommon.gcFirmnumber + IocManagerGlobalSettings.getValueByKey(15714);
                        loComm.CommandText = lcSqlQry;
                        loComm.Parameters.Clear();
                        loComm.ArrayBindCount = Convert.ToInt32(lcserialno_array_m.Count());
                        loParam_serialno.Value = lcserialno_array_m.ToArray();
                        loComm.Parameters.Add(loParam_serialno);
                        loComm.ExecuteNonQuery();

                        // Builds the firm-specific statement from pieces, inserting the firm
                        // number three times.
                        lcSqlQry = IocManagerGlobalSettings.getValueByKey(1383989);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1384088);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1384215) + loLdcommon.gcFirmnumber + IocManagerGlobalSettings.getValueByKey(15714);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1384302);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1384456);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1384658);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1384838) + loLdcommon.gcFirmnumber + IocManagerGlobalSettings.getValueByKey(15714);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1384965) + loLdcommon.gcFirmnumber + IocManagerGlobalSettings.getValueByKey(15714);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1385109);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1385289);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1385465);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1385649);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1385783);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1386053);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1386413);
                        // All ten bound arrays hold the _m row count, so ArrayBindCount matches
                        // each of them.
                        loComm.CommandText = lcSqlQry;
                        loComm.ArrayBindCount = Convert.ToInt32(lcserialno_array_m.Count());
                        loComm.Parameters.Clear();
                        loParam_serialno.Value = lcserialno_array_m.ToArray();
                        loParam_scripcode.Value = lcscripcode_array_m.ToArray();
                        loParam_scripcode_n.Value = lcdemattrnctype_array_m.ToArray();
                        loParam_dpid.Value = lcsettno_array_m.ToArray();
                        // The same settlement numbers are bound under two names because the
                        // statement refers to them in two places.
                        loParam_ctrnno_m4.Value = lcsettno_array_m.ToArray();
                        // Participant ids of _m rows bind under loParam_dpid_m here, the same name
                        // the first-direction inserts used.
                        loParam_dpid_m.Value = lcdpid_array_m.ToArray();
                        loParam_dpid_n.Value = lcccid_array_m.ToArray();
                        loParam_dpid_r.Value = lcdemacno_array_m.ToArray();
                        // The type values are bound a second time under loParam_ctrnno_m3. ToArray
                        // makes a fresh array on each call, so the two parameters never share an
                        // array object.
                        loParam_ctrnno_m3.Value = lcdemattrnctype_array_m.ToArray();
                        loParam_dpid_n1.Value = lcbilltype_array_m.ToArray();
                        loComm.Parameters.Add(loParam_serialno);
                        loComm.Parameters.Add(loParam_scripcode);
                        loComm.Parameters.Add(loParam_scripcode_n);
                        loComm.Parameters.Add(loParam_dpid);
                        loComm.Parameters.Add(loParam_dpid_m);
                        loComm.Parameters.Add(loParam_ctrnno_m3);
                        loComm.Parameters.Add(loParam_ctrnno_m4);
                        loComm.Parameters.Add(loParam_dpid_n);
                        loComm.Parameters.Add(loParam_dpid_r);
                        loComm.Parameters.Add(loParam_dpid_n1);
                        loComm.ExecuteNonQuery();

                        // A second firm-specific statement built from different pieces but bound
                        // to the same ten parameters with the same arrays; it reuses the last
                        // three pieces of the statement above.
                        lcSqlQry = IocManagerGlobalSettings.getValueByKey(1386637);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1386744);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1386876) + loLdcommon.gcFirmnumber + IocManagerGlobalSettings.getValueByKey(15714);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1386969);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1387080);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1387189);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1387300);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1387438);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1387644) + loLdcommon.gcFirmnumber + IocManagerGlobalSettings.getValueByKey(15714);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1384965) + loLdcommon.gcFirmnumber + IocManagerGlobalSettings.getValueByKey(15714);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1387776);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1387960);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1388140);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1388328);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1385783);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1386053);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1386413);
                        loComm.CommandText = lcSqlQry;
                        loComm.ArrayBindCount = Convert.ToInt32(lcserialno_array_m.Count());
                        loComm.Parameters.Clear();
                        loParam_serialno.Value = lcserialno_array_m.ToArray();
                        loParam_scripcode.Value = lcscripcode_array_m.ToArray();
                        loParam_scripcode_n.Value = lcdemattrnctype_array_m.ToArray();
                        loParam_dpid.Value = lcsettno_array_m.ToArray();
                        loParam_dpid_m.Value = lcdpid_array_m.ToArray();
                        loParam_dpid_n.Value = lcccid_array_m.ToArray();
                        loParam_dpid_r.Value = lcdemacno_array_m.ToArray();
                        loParam_dpid_n1.Value = lcbilltype_array_m.ToArray();
                        loParam_ctrnno_m3.Value = lcdemattrnctype_array_m.ToArray();
                        loParam_ctrnno_m4.Value = lcsettno_array_m.ToArray();
                        loComm.Parameters.Add(loParam_serialno);
                        loComm.Parameters.Add(loParam_scripcode);
                        loComm.Parameters.Add(loParam_scripcode_n);
                        loComm.Parameters.Add(loParam_dpid);
                        loComm.Parameters.Add(loParam_dpid_m);
                        loComm.Parameters.Add(loParam_ctrnno_m3);
                        loComm.Parameters.Add(loParam_ctrnno_m4);
                        loComm.Parameters.Add(loParam_dpid_n);
                        loComm.Parameters.Add(loParam_dpid_r);
                        loComm.Parameters.Add(loParam_dpid_n1);
                        loComm.ExecuteNonQuery();

                        // Last statement for these rows, bound with the reduced parameter set
                        // below.
                        lcSqlQry = IocManagerGlobalSettings.getValueByKey(1388466);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1388521) + loLdcommon.gcFirmnumber + IocManagerGlobalSettings.getValueByKey(15714);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1388604);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1388729);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1388838);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1388951);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1389066);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1389214);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1389386);
                        loComm.CommandText = lcSqlQry;
                        loComm.ArrayBindCount = Convert.ToInt32(lcserialno_array_m.Count());
                        loComm.Parameters.Clear();
                        // Seven of the previous ten parameters are reused; loParam_scripcode_n,
                        // loParam_dpid and loParam_dpid_m are left out, so this text must not name
                        // their placeholders.
                        loParam_serialno.Value = lcserialno_array_m.ToArray();
                        loParam_scripcode.Value = lcscripcode_array_m.ToArray();
                        loParam_ctrnno_m3.Value = lcdemattrnctype_array_m.ToArray();
                        loParam_ctrnno_m4.Value = lcsettno_array_m.ToArray();
                        loParam_dpid_n.Value = lcccid_array_m.ToArray();
                        loParam_dpid_r.Value = lcdemacno_array_m.ToArray();
                        loParam_dpid_n1.Value = lcbilltype_array_m.ToArray();
                        loComm.Parameters.Add(loParam_serialno);
                        loComm.Parameters.Add(loParam_scripcode);
                        loComm.Parameters.Add(loParam_ctrnno_m3);
                        loComm.Parameters.Add(loParam_ctrnno_m4);
                        loComm.Parameters.Add(loParam_dpid_n);
                        loComm.Parameters.Add(loParam_dpid_r);
                        loComm.Parameters.Add(loParam_dpid_n1);
                        loComm.ExecuteNonQuery();
                    }
                }
                // Rows of other types whose flag matched: serial-keyed updates, then filter-driven
                // statements for the current direction.
                if (lcserialno_array_u.Count() > 0)
                {
                    // The _u group uses its own family of pieces, though the layout matches the
                    // plain group's: opening piece, direction, middle piece, firm number.
                    lcSqlQry = IocManagerGlobalSettings.getValueByKey(1389546);
                    lcSqlQry += IocManagerGlobalSettings.getValueByKey(1389575) + lctransactionty + IocManagerGlobalSettings.getValueByKey(15714);
                    lcSqlQry += IocManagerGlobalSettings.getValueByKey(1389640);
                    lcSqlQry += IocManagerGlobalSettings.getValueByKey(1389727) + loLdcommon.gcFirmnumber + IocManagerGlobalSettings.getValueByKey(15714);
                    loComm.CommandText = lcSqlQry;
                    loComm.ArrayBindCount = Convert.ToInt32(lcserialno_array_u.Count());
                    // A separate parameter object from the one in the first-type block. It is
                    // disposed at the end of this block.
                    OracleParameter loParam_transactionno = new OracleParameter(IocManagerGlobalSettings.getValueByKey(514187), OracleDbType.Int64, 10, ParameterDirection.Input);
                    loParam_transactionno.Value = lcserialno_array_u.ToArray();
                    loComm.Parameters.Add(loParam_transactionno);
                    // One execution per _u serial. This parameter object stays attached through
                    // both updates and is disposed at the end of the block.
                    loComm.ExecuteNonQuery();

                    lcSqlQry = IocManagerGlobalSettings.getValueByKey(1389782);
                    lcSqlQry += IocManagerGlobalSettings.getValueByKey(1389837) + lctransactionty + IocManagerGlobalSettings.getValueByKey(15714);
                    lcSqlQry += IocManagerGlobalSettings.getValueByKey(1389918);
                    lcSqlQry += IocManagerGlobalSettings.getValueByKey(1390027) + loLdcommon.gcFirmnumber + IocManagerGlobalSettings.getValueByKey(15714);
                    loComm.CommandText = lcSqlQry;
                    loComm.ArrayBindCount = Convert.ToInt32(lcserialno_array_u.Count());
                    // The same long[] values are assigned again and the parameter re-added after
                    // Clear, so the second update runs for exactly the same serials.
                    loParam_transactionno.Value = lcserialno_array_u.ToArray();
                    loComm.Parameters.Clear();
                    loComm.Parameters.Add(loParam_transactionno);
                    loComm.ExecuteNonQuery();

                    string lcscripfilter = string.Empty;
                    string lcscripfilter_n = string.Empty;
                    Int64 lcprevserialno = 0;
                    // Loops over the bill list, which always has the same length as the serial
                    // list because both are filled together.
                    for (int i = 0; i <= lcbillno_array_u.Count() - 1; i++)
                    {
                        if (!lcprevserialno.Equals(lcserialno_array_u[i]))
                        {
                            lcscripfilter += i == 0 ? IocManagerGlobalSettings.getValueByKey(391369) : IocManagerGlobalSettings.getValueByKey(1374101);
                            lcscripfilter_n += i == 0 ? IocManagerGlobalSettings.getValueByKey(391369) : IocManagerGlobalSettings.getValueByKey(1374101);
                            // The clause pieces differ from the plain group's while the closing
                            // pieces are shared with it, and the repeat rule is the same: serials
                            // 5, 5, 8 give clauses ending new, repeat, new.
                            lcscripfilter = lcscripfilter + IocManagerGlobalSettings.getValueByKey(1390100) + lcserialno_array_u[i].ToString() + IocManagerGlobalSettings.getValueByKey(1390151) + EscapeSqlLiteral(lcscripcode_array_u[i]) + IocManagerGlobalSettings.getValueByKey(1390198) + EscapeSqlLiteral(lcdemattrnctype_array_u[i]) + IocManagerGlobalSettings.getValueByKey(1390243) + lcsettno_array_u[i].ToString() + IocManagerGlobalSettings.getValueByKey(1390286) + EscapeSqlLiteral(lctransactionno_array_u[i]) + IocManagerGlobalSettings.getValueByKey(1374363);
                            lcscripfilter_n = lcscripfilter_n + IocManagerGlobalSettings.getValueByKey(1390333) + lcserialno_array_u[i].ToString() + IocManagerGlobalSettings.getValueByKey(1390380) + EscapeSqlLiteral(lcscripcode_array_u[i]) + IocManagerGlobalSettings.getValueByKey(1390423) + EscapeSqlLiteral(lcdemattrnctype_array_u[i]) + IocManagerGlobalSettings.getValueByKey(1390464) + lcsettno_array_u[i].ToString() + IocManagerGlobalSettings.getValueByKey(1390503) + EscapeSqlLiteral(lctransactionno_array_u[i]) + IocManagerGlobalSettings.getValueByKey(1374611);
                        }
                        else
                        {
                            lcscripfilter += i == 0 ? IocManagerGlobalSettings.getValueByKey(391369) : IocManagerGlobalSettings.getValueByKey(1374101);
                            lcscripfilter_n += i == 0 ? IocManagerGlobalSettings.getValueByKey(391369) : IocManagerGlobalSettings.getValueByKey(1374101);
                            lcscripfilter = lcscripfilter + IocManagerGlobalSettings.getValueByKey(1390100) + lcserialno_array_u[i - 1].ToString() + IocManagerGlobalSettings.getValueByKey(1390151) + EscapeSqlLiteral(lcscripcode_array_u[i]) + IocManagerGlobalSettings.getValueByKey(1390198) + EscapeSqlLiteral(lcdemattrnctype_array_u[i]) + IocManagerGlobalSettings.getValueByKey(1390243) + lcsettno_array_u[i].ToString() + IocManagerGlobalSettings.getValueByKey(1390286) + EscapeSqlLiteral(lctransactionno_array_u[i]) + IocManagerGlobalSettings.getValueByKey(1374611);
                            lcscripfilter_n = lcscripfilter_n + IocManagerGlobalSettings.getValueByKey(1390333) + lcserialno_array_u[i - 1].ToString() + IocManagerGlobalSettings.getValueByKey(1390380) + EscapeSqlLiteral(lcscripcode_array_u[i]) + IocManagerGlobalSettings.getValueByKey(1390423) + EscapeSqlLiteral(lcdemattrnctype_array_u[i]) + IocManagerGlobalSettings.getValueByKey(1390464) + lcsettno_array_u[i].ToString() + IocManagerGlobalSettings.getValueByKey(1390503) + EscapeSqlLiteral(lctransactionno_array_u[i]) + IocManagerGlobalSettings.getValueByKey(1374611);
                        }
                        // Updated after each clause, exactly as in the plain group, so only
                        // adjacent equal serials count as repeats.
                        lcprevserialno = lcserialno_array_u[i];
                    }
                    // The closing piece is added to both filters, based on the first filter being
                    // non-empty. Both are always built together, so they are empty or non-empty
                    // together.
                    lcscripfilter += !string.IsNullOrEmpty(lcscripfilter) ? IocManagerGlobalSettings.getValueByKey(95167) : "";
                    lcscripfilter_n += !string.IsNullOrEmpty(lcscripfilter) ? IocManagerGlobalSettings.getValueByKey(95167) : "";
                    if (lctransactionty == IocManagerGlobalSettings.getValueByKey(332724))
                    {
                        // Opens with a different piece from the plain group's statement but shares
                        // several middle pieces with it.
                        lcSqlQry = IocManagerGlobalSettings.getValueByKey(1390546);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1374665);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1390585);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1390837);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1390926);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1378238);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1391011);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1391084);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1391149);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1391220);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1391295);
                        // lcdemattrnctype and, below, lctransactionty are spliced with the same
                        // surrounding pieces as in the plain group's first-direction statement.
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(518622) + lcdemattrnctype + IocManagerGlobalSettings.getValueByKey(1375875);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1391370);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1391443);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1391512);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1391577);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(518622) + lctransactionty + IocManagerGlobalSettings.getValueByKey(1376212);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1391660);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1391737);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1376407);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1391814);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1391899);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1391980);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1376703);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1392047);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1392144);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1392257);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1392344);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1392391) + loLdcommon.gcFirmnumber + IocManagerGlobalSettings.getValueByKey(15714) + lcscripfilter;
                        loComm.CommandText = lcSqlQry;
                        loComm.ArrayBindCount = Convert.ToInt16(1);
                        loComm.ExecuteNonQuery();

                        // Follows the insert with one statement that reuses the same literal
                        // filter.
                        lcSqlQry = IocManagerGlobalSettings.getValueByKey(1392448);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1392511) + loLdcommon.gcFirmnumber + IocManagerGlobalSettings.getValueByKey(15714);
                        lcSqlQry += lcscripfilter;
                        loComm.CommandText = lcSqlQry;
                        loComm.ArrayBindCount = Convert.ToInt32(lcserialno_array_u.Count());
                        loComm.ExecuteNonQuery();
                    }
                    else
                    {
                        // The other direction for _u rows splices only lctransactionty in the
                        // middle and, near the end, lcdemattrnctype before lcscripfilter_n; unlike
                        // the plain group's statement for this direction, lcdemattrnctype_m is not
                        // spliced in.
                        lcSqlQry = IocManagerGlobalSettings.getValueByKey(1392568);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1377510);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1392611);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1392805);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1392953);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1393034);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1378238);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1393115);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1393184);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1393245);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1393312);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1393383);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1393454);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1393592);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1393661);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1393726);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1393787);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(518622) + lctransactionty + IocManagerGlobalSettings.getValueByKey(1378986);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1393866);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1393939);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1376407);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1394012);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1394093);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1394170);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1376703);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1394233);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1394326);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1394435);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1394518);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1394557);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1394630);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1394731);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1394828) + loLdcommon.gcFirmnumber + IocManagerGlobalSettings.getValueByKey(15714);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1394881) + lcdemattrnctype + IocManagerGlobalSettings.getValueByKey(15714) + lcscripfilter_n;
                        loComm.CommandText = lcSqlQry;
                        loComm.ArrayBindCount = Convert.ToInt16(1);
                        loComm.ExecuteNonQuery();

                        // The follow-up uses lcdemattrnctype and lcscripfilter_n, as the plain
                        // group's follow-up does in this direction.
                        lcSqlQry = IocManagerGlobalSettings.getValueByKey(1394936);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1394989) + loLdcommon.gcFirmnumber + IocManagerGlobalSettings.getValueByKey(15714);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1395042) + lcdemattrnctype + IocManagerGlobalSettings.getValueByKey(15714) + lcscripfilter_n;
                        loComm.CommandText = lcSqlQry;
                        loComm.ArrayBindCount = Convert.ToInt16(1);
                        loComm.ExecuteNonQuery();
                    }
                    // Disposed here because this object exists only in this block; the shared
                    // parameters are disposed after the commit.
                    loParam_transactionno.Dispose();
                }
                // Rows of other types that did not match the flag: reversal inserts with new
                // serials, then serial-keyed updates.
                if (lcserialno_array_um.Count() > 0)
                {
                    // Same direction test as the _m block: this direction looks up serials and
                    // inserts records, the other updates serials alongside bill numbers and runs
                    // firm-specific statements.
                    if (lctransactionty == IocManagerGlobalSettings.getValueByKey(332724))
                    {
                        // One old and one new serial per _um row, appended in row order so index i
                        // matches the other _um arrays.
                        List<Int64> lcold_serialno_array_m = new List<Int64>();
                        List<Int64> lcnew_serialno_array_m = new List<Int64>();
                        DataTable loDt_n_2 = new DataTable();
                        int i = 0;
                        while (i <= lcserialno_array_um.Count() - 1)
                        {
                            // Reuses one table and clears it before each fill, so Rows[0] is this
                            // pass's result. Unlike the earlier loop, both the old and the new
                            // serial come from the query result.
                            loDt_n_2.Clear();
                            lcSqlQry = IocManagerGlobalSettings.getValueByKey(1395091);
                            loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlQry, loLdcommon.gcConn);
                            // Fill returns the number of rows added, kept in record_count_m; the
                            // next line reads Rows[0] regardless, so an empty result throws
                            // IndexOutOfRangeException and the call rolls back.
                            int record_count_m = loLdcommon.moDataadapter.Fill(loDt_n_2);
                            lcold_serialno_array_m.Add(Convert.ToInt64(loDt_n_2.Rows[0][IocManagerGlobalSettings.getValueByKey(1379948)]));
                            // The new serial is read from a second column of the same result row
                            // rather than computed, so a result row holding 41 and 57 yields old
                            // 41 and new 57.
                            lcnew_serialno_array_m.Add(Convert.ToInt64(loDt_n_2.Rows[0][IocManagerGlobalSettings.getValueByKey(1395317)]));
                            i = i + 1;
                        }
                        loDt_n_2.Dispose();
                        // Starts with the same piece as the _u group's first-direction statement
                        // and reuses the _m insert's second and third pieces; the date, firm
                        // number and direction are spliced as in the _m insert, with different
                        // closing pieces.
                        lcSqlQry = IocManagerGlobalSettings.getValueByKey(1390546);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1379971);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1380078);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1395346);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1395534);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1380542);
                        // The firm splice matches the _m insert exactly, but the date on the next
                        // line is followed by a different closing piece.
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1380561) + loLdcommon.gcFirmnumber + IocManagerGlobalSettings.getValueByKey(1380576);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1380716) + tdTransactiondate.ToString(IocManagerGlobalSettings.getValueByKey(290632)) + IocManagerGlobalSettings.getValueByKey(1395639);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1380929) + lctransactionty + IocManagerGlobalSettings.getValueByKey(1395817);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1395944);
                        loComm.CommandText = lcSqlQry;
                        loComm.ArrayBindCount = Convert.ToInt32(lcserialno_array_um.Count());
                        loComm.Parameters.Clear();
                        // The lookup results bind under the same names as in the _m insert, so the
                        // statement places old and new serials exactly as there.
                        loParam_serialno_n.Value = lcold_serialno_array_m.ToArray();
                        loParam_serialno_r.Value = lcnew_serialno_array_m.ToArray();
                        loParam_scripcode.Value = lcscripcode_array_um.ToArray();
                        loParam_dpid.Value = lcsettno_array_um.ToArray();
                        loParam_scripcode_n.Value = lcdemattrnctype_array_um.ToArray();
                        loParam_ccid_m.Value = lctransactionno_array_um.ToArray();
                        // Flag values of _um rows bind under loParam_ccid, the name the key-set
                        // statements later use for their flag arrays.
                        loParam_ccid.Value = lccltyn_array_um.ToArray();
                        loParam_ccid_n.Value = lcmarketvalue_array_um.ToArray();
                        // Credit codes of _um rows go here, as in the _m insert; the third _um
                        // insert binds the debit codes.
                        loParam_ccid_n1.Value = lccrdr_array_um.ToArray();
                        loParam_ctrnno.Value = lcrate_array_um.ToArray();
                        loParam_ccid_n2.Value = lcquantity_array_um.ToArray();
                        loParam_dpid_m.Value = lcdpid_array_um.ToArray();
                        loParam_serialno.Value = lcserialno_array_um.ToArray();
                        loParam_ctrnno_m.Value = lcclsrefno_array_um.ToArray();
                        loParam_ctrnno_n.Value = lcbatchcode_array_um.ToArray();
                        // The negated book values fill this slot, which the _m path fills with
                        // amounts.
                        loParam_ctrnno_r.Value = lcbookvalue_neg_array_um.ToArray();
                        loParam_ctrnno_r1.Value = lcchkerid_array_um.ToArray();
                        loParam_ctrnno_n4.Value = lcmakerid_array_um.ToArray();
                        loParam_ctrnno_n5.Value = lccheckrug_array_um.ToArray();
                        loComm.Parameters.Add(loParam_serialno_n);
                        loComm.Parameters.Add(loParam_serialno_r);
                        loComm.Parameters.Add(loParam_scripcode);
                        loComm.Parameters.Add(loParam_dpid);
                        loComm.Parameters.Add(loParam_scripcode_n);
                        loComm.Parameters.Add(loParam_ccid_m);
                        loComm.Parameters.Add(loParam_ccid);
                        loComm.Parameters.Add(loParam_ccid_n);
                        loComm.Parameters.Add(loParam_ccid_n1);
                        loComm.Parameters.Add(loParam_ctrnno);
                        loComm.Parameters.Add(loParam_ccid_n2);
                        loComm.Parameters.Add(loParam_dpid_m);
                        loComm.Parameters.Add(loParam_serialno);
                        loComm.Parameters.Add(loParam_ctrnno_m);
                        loComm.Parameters.Add(loParam_ctrnno_n);
                        loComm.Parameters.Add(loParam_ctrnno_r);
                        loComm.Parameters.Add(loParam_ctrnno_r1);
                        loComm.Parameters.Add(loParam_ctrnno_n4);
                        loComm.Parameters.Add(loParam_ctrnno_n5);
                        loComm.ExecuteNonQuery();

                        // Mirrors the second _m insert: only the old serials are bound, with
                        // counterparty, account, bill type and transaction type added.
                        lcSqlQry = IocManagerGlobalSettings.getValueByKey(1396130);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1381336);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1381463);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1395534);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(291277);
                        // The firm number and direction value are spliced exactly as in the second
                        // _m insert, with the same pieces around them.
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1381722) + loLdcommon.gcFirmnumber + IocManagerGlobalSettings.getValueByKey(1381733) + lctransactionty + IocManagerGlobalSettings.getValueByKey(488217);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1381854);
                        loComm.CommandText = lcSqlQry;
                        loComm.ArrayBindCount = Convert.ToInt32(lcserialno_array_um.Count());
                        loComm.Parameters.Clear();
                        loParam_serialno_n.Value = lcold_serialno_array_m.ToArray();
                        loParam_scripcode.Value = lcscripcode_array_um.ToArray();
                        loParam_dpid.Value = lcsettno_array_um.ToArray();
                        loParam_scripcode_n.Value = lcdemattrnctype_array_um.ToArray();
                        // Counterparty, account, bill type and transaction type of _um rows fill
                        // the four dpid parameters, matching the second _m insert's layout.
                        loParam_dpid_n.Value = lcccid_array_um.ToArray();
                        loParam_dpid_r.Value = lcdemacno_array_um.ToArray();
                        loParam_dpid_n1.Value = lcbilltype_array_um.ToArray();
                        loParam_dpid_n2.Value = lctransactiontype_array_um.ToArray();
                        loParam_ctrnno_r1.Value = lcchkerid_array_um.ToArray();
                        loParam_ctrnno_n4.Value = lcmakerid_array_um.ToArray();
                        loParam_ctrnno_n5.Value = lccheckrug_array_um.ToArray();
                        loComm.Parameters.Add(loParam_serialno_n);
                        loComm.Parameters.Add(loParam_scripcode);
                        loComm.Parameters.Add(loParam_dpid);
                        loComm.Parameters.Add(loParam_scripcode_n);
                        loComm.Parameters.Add(loParam_dpid_n);
                        loComm.Parameters.Add(loParam_dpid_r);
                        loComm.Parameters.Add(loParam_dpid_n1);
                        loComm.Parameters.Add(loParam_dpid_n2);
                        loComm.Parameters.Add(loParam_ctrnno_r1);
                        loComm.Parameters.Add(loParam_ctrnno_n4);
                        loComm.Parameters.Add(loParam_ctrnno_n5);
                        loComm.ExecuteNonQuery();

                        // Same keys as the _m path's pair, so the same two values are spliced
                        // here.
                        string lcdemtrnref_a = IocManagerGlobalSettings.getValueByKey(1382148);
                        string lcdemtrnref_new = IocManagerGlobalSettings.getValueByKey(1372355);
                        lcSqlQry = IocManagerGlobalSettings.getValueByKey(1392568);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1379971);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1382169);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1382337);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1395534);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1382653);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1380561) + loLdcommon.gcFirmnumber + IocManagerGlobalSettings.getValueByKey(1380576);
                        // The date and the two fixed values are spliced on two separate lines
                        // here, each with its own closing piece, where the _m path joined them on
                        // one line.
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1380716) + tdTransactiondate.ToString(IocManagerGlobalSettings.getValueByKey(290632)) + IocManagerGlobalSettings.getValueByKey(1396191);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1396256) + lcdemtrnref_a + IocManagerGlobalSettings.getValueByKey(291570) + lcdemtrnref_new + IocManagerGlobalSettings.getValueByKey(1396351);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1396362) + lctransactionty + IocManagerGlobalSettings.getValueByKey(1382956);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1396489);
                        loComm.CommandText = lcSqlQry;
                        loComm.ArrayBindCount = Convert.ToInt32(lcserialno_array_um.Count());
                        loComm.Parameters.Clear();
                        loParam_serialno_n.Value = lcold_serialno_array_m.ToArray();
                        loParam_serialno_r.Value = lcnew_serialno_array_m.ToArray();
                        loParam_scripcode.Value = lcscripcode_array_um.ToArray();
                        loParam_dpid.Value = lcsettno_array_um.ToArray();
                        loParam_scripcode_n.Value = lcdemattrnctype_array_um.ToArray();
                        loParam_ccid_m.Value = lctransactionno_array_um.ToArray();
                        loParam_ctrnno_n3.Value = lcrdslyn_array_um.ToArray();
                        loParam_ccid_n.Value = lcmarketvalue_array_um.ToArray();
                        // Debit codes of _um rows go here, under the same name the third _m insert
                        // used for its debit codes.
                        loParam_ccid_r.Value = lcdrcr_array_um.ToArray();
                        loParam_ctrnno.Value = lcrate_array_um.ToArray();
                        loParam_ccid_n2.Value = lcquantity_array_um.ToArray();
                        loParam_dpid_m.Value = lcdpid_array_um.ToArray();
                        loParam_serialno.Value = lcserialno_array_um.ToArray();
                        loParam_ctrnno_m.Value = lcclsrefno_array_um.ToArray();
                        loParam_ctrnno_n.Value = lcbatchcode_array_um.ToArray();
                        // The original-sign book values go here, bound under a different name than
                        // in the _m path.
                        loParam_ctrnno_n1.Value = lcbookvalue_array_um.ToArray();
                        loParam_ctrnno_r1.Value = lcchkerid_array_um.ToArray();
                        loParam_ctrnno_n4.Value = lcmakerid_array_um.ToArray();
                        loParam_ctrnno_n5.Value = lccheckrug_array_um.ToArray();
                        loComm.Parameters.Add(loParam_serialno_n);
                        loComm.Parameters.Add(loParam_serialno_r);
                        loComm.Parameters.Add(loParam_scripcode);
                        loComm.Parameters.Add(loParam_dpid);
                        loComm.Parameters.Add(loParam_scripcode_n);
                        loComm.Parameters.Add(loParam_ccid_m);
                        loComm.Parameters.Add(loParam_ctrnno_n3);
                        loComm.Parameters.Add(loParam_ccid_n);
                        loComm.Parameters.Add(loParam_ccid_r);
                        loComm.Parameters.Add(loParam_ctrnno);
                        loComm.Parameters.Add(loParam_ccid_n2);
                        loComm.Parameters.Add(loParam_dpid_m);
                        loComm.Parameters.Add(loParam_serialno);
                        loComm.Parameters.Add(loParam_ctrnno_m);
                        loComm.Parameters.Add(loParam_ctrnno_n);
                        loComm.Parameters.Add(loParam_ctrnno_n1);
                        loComm.Parameters.Add(loParam_ctrnno_r1);
                        loComm.Parameters.Add(loParam_ctrnno_n4);
                        loComm.Parameters.Add(loParam_ctrnno_n5);
                        loComm.ExecuteNonQuery();

                        // These three serial updates use the _u family of pieces with a _um middle
                        // piece, and they run only after all three _um inserts have executed.
                        lcSqlQry = IocManagerGlobalSettings.getValueByKey(1389546);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1389575) + lctransactionty + IocManagerGlobalSettings.getValueByKey(15714);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1396749);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1389727) + loLdcommon.gcFirmnumber + IocManagerGlobalSettings.getValueByKey(15714);
                        loComm.CommandText = lcSqlQry;
                        loComm.Parameters.Clear();
                        loComm.ArrayBindCount = Convert.ToInt32(lcserialno_array_um.Count());
                        loParam_serialno.Value = lcserialno_array_um.ToArray();
                        loComm.Parameters.Add(loParam_serialno);
                        loComm.ExecuteNonQuery();

                        lcSqlQry = IocManagerGlobalSettings.getValueByKey(1389782);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1389837) + lctransactionty + IocManagerGlobalSettings.getValueByKey(15714);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1396842);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1390027) + loLdcommon.gcFirmnumber + IocManagerGlobalSettings.getValueByKey(15714);
                        loComm.CommandText = lcSqlQry;
                        loComm.Parameters.Clear();
                        loComm.ArrayBindCount = Convert.ToInt32(lcserialno_array_um.Count());
                        loParam_serialno.Value = lcserialno_array_um.ToArray();
                        loComm.Parameters.Add(loParam_serialno);
                        loComm.ExecuteNonQuery();

                        // The third update for _um rows, with its own pieces; it runs in both
                        // directions, as its _m counterpart does.
                        lcSqlQry = IocManagerGlobalSettings.getValueByKey(1396957);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1396990) + lctransactionty + IocManagerGlobalSettings.getValueByKey(15714);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1397059);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1397156) + loLdcommon.gcFirmnumber + IocManagerGlobalSettings.getValueByKey(15714);
                        loComm.CommandText = lcSqlQry;
                        loComm.Parameters.Clear();
                        loComm.ArrayBindCount = Convert.ToInt32(lcserialno_array_um.Count());
                        loParam_serialno.Value = lcserialno_array_um.ToArray();
                        loComm.Parameters.Add(loParam_serialno);
                        loComm.ExecuteNonQuery();
                    }
                    else
                    {
                        // Copies of the settlement and type lists, bound under the second pair of
                        // names. Each parameter therefore gets its own array object.
                        List<int> lcsettno_array_c = new List<int>(lcsettno_array_um);
                        List<string> lcdemattrnctype_array_c = new List<string>(lcdemattrnctype_array_um);
                        // Same names and types as the pair in the _m branch, created again because
                        // that branch's objects are scoped to it.
                        OracleParameter loParam_ctrnno_m3 = new OracleParameter(IocManagerGlobalSettings.getValueByKey(1383779), OracleDbType.Char, ParameterDirection.Input);
                        OracleParameter loParam_ctrnno_m4 = new OracleParameter(IocManagerGlobalSettings.getValueByKey(1383806), OracleDbType.NChar, ParameterDirection.Input);
                        // Bound by serial and bill number together, so the two _um lists must stay
                        // index-aligned.
                        lcSqlQry = IocManagerGlobalSettings.getValueByKey(1389546);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1389575) + lctransactionty + IocManagerGlobalSettings.getValueByKey(15714);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1396749);
                        // The extra middle piece carries the bill placeholder bound by
                        // loParam_serialno_m below.
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1397215);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1389727) + loLdcommon.gcFirmnumber + IocManagerGlobalSettings.getValueByKey(15714);
                        loComm.CommandText = lcSqlQry;
                        loComm.Parameters.Clear();
                        loComm.ArrayBindCount = Convert.ToInt32(lcserialno_array_um.Count());
                        loParam_serialno.Value = lcserialno_array_um.ToArray();
                        // Bill numbers bind next to serials under loParam_serialno_m; with three
                        // rows the statement runs three times, pairing serial i with bill i.
                        loParam_serialno_m.Value = lcbillno_array_um.ToArray();
                        loComm.Parameters.Add(loParam_serialno);
                        loComm.Parameters.Add(loParam_serialno_m);
                        loComm.ExecuteNonQuery();

                        lcSqlQry = IocManagerGlobalSettings.getValueByKey(1389782);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1389837) + lctransactionty + IocManagerGlobalSettings.getValueByKey(15714);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1396842);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1390027) + loLdcommon.gcFirmnumber + IocManagerGlobalSettings.getValueByKey(15714);
                        loComm.CommandText = lcSqlQry;
                        loComm.Parameters.Clear();
                        loComm.ArrayBindCount = Convert.ToInt32(lcserialno_array_um.Count());
                        loParam_serialno.Value = lcserialno_array_um.ToArray();
                        loComm.Parameters.Add(loParam_serialno);
                        loComm.ExecuteNonQuery();

                        lcSqlQry = IocManagerGlobalSettings.getValueByKey(1396957);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1396990) + lctransactionty + IocManagerGlobalSettings.getValueByKey(15714);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1397059);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1397156) + loLdcommon.gcFirmnumber + IocManagerGlobalSettings.getValueByKey(15714);
                        loComm.CommandText = lcSqlQry;
                        loComm.Parameters.Clear();
                        loComm.ArrayBindCount = Convert.ToInt32(lcserialno_array_um.Count());
                        loParam_serialno.Value = lcserialno_array_um.ToArray();
                        loComm.Parameters.Add(loParam_serialno);
                        loComm.ExecuteNonQuery();

                        // First firm-specific statement for _um rows. The copies made above are
                        // bound to loParam_ctrnno_m3 and m4, while the original lists go to
                        // loParam_scripcode_n and loParam_dpid.
                        lcSqlQry = IocManagerGlobalSettings.getValueByKey(1397304);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1397395);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1397518) + loLdcommon.gcFirmnumber + IocManagerGlobalSettings.getValueByKey(15714);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1397601);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1397751);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1397951);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1398036);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1398204) + loLdcommon.gcFirmnumber + IocManagerGlobalSettings.getValueByKey(15714);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1398352);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1398530);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1398710);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1399078);
                        loComm.CommandText = lcSqlQry;
                        loComm.ArrayBindCount = Convert.ToInt32(lcserialno_array_um.Count());
                        loComm.Parameters.Clear();
                        loParam_serialno.Value = lcserialno_array_um.ToArray();
                        loParam_scripcode.Value = lcscripcode_array_um.ToArray();
                        loParam_scripcode_n.Value = lcdemattrnctype_array_um.ToArray();
                        loParam_dpid.Value = lcsettno_array_um.ToArray();
                        loParam_ctrnno_m4.Value = lcsettno_array_c.ToArray();
                        loParam_dpid_m.Value = lcdpid_array_um.ToArray();
                        loParam_dpid_n.Value = lcccid_array_um.ToArray();
                        loParam_dpid_r.Value = lcdemacno_array_um.ToArray();
                        loParam_ctrnno_m3.Value = lcdemattrnctype_array_c.ToArray();
                        loParam_dpid_n1.Value = lcbilltype_array_um.ToArray();
                        loComm.Parameters.Add(loParam_serialno);
                        loComm.Parameters.Add(loParam_scripcode);
                        loComm.Parameters.Add(loParam_scripcode_n);
                        loComm.Parameters.Add(loParam_dpid);
                        loComm.Parameters.Add(loParam_dpid_m);
                        loComm.Parameters.Add(loParam_ctrnno_m3);
                        loComm.Parameters.Add(loParam_ctrnno_m4);
                        loComm.Parameters.Add(loParam_dpid_n);
                        loComm.Parameters.Add(loParam_dpid_r);
                        loComm.Parameters.Add(loParam_dpid_n1);
                        loComm.ExecuteNonQuery();

                        lcSqlQry = IocManagerGlobalSettings.getValueByKey(1399306);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1399405);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1399532) + loLdcommon.gcFirmnumber + IocManagerGlobalSettings.getValueByKey(15714);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1399621);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1399728);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1399833);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1399940);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1400080);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1400171);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1398204) + loLdcommon.gcFirmnumber + IocManagerGlobalSettings.getValueByKey(15714);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1400359);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1398710);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1399078);
                        loComm.CommandText = lcSqlQry;
                        loComm.ArrayBindCount = Convert.ToInt32(lcserialno_array_um.Count());
                        loComm.Parameters.Clear();
                        loParam_serialno.Value = lcserialno_array_um.ToArray();
                        loParam_scripcode.Value = lcscripcode_array_um.ToArray();
                        loParam_scripcode_n.Value = lcdemattrnctype_array_um.ToArray();
                        loParam_dpid.Value = lcsettno_array_um.ToArray();
                        loParam_dpid_m.Value = lcdpid_array_um.ToArray();
                        loParam_dpid_n.Value = lcccid_array_um.ToArray();
                        loParam_dpid_r.Value = lcdemacno_array_um.ToArray();
                        // This statement binds the original _um lists to loParam_ctrnno_m3 and m4
                        // instead of the copies. ToArray returns a new array each time, so the
                        // values bound are the same either way.
                        loParam_ctrnno_m3.Value = lcdemattrnctype_array_um.ToArray();
                        loParam_ctrnno_m4.Value = lcsettno_array_um.ToArray();
                        loParam_dpid_n1.Value = lcbilltype_array_um.ToArray();
                        loComm.Parameters.Add(loParam_serialno);
                        loComm.Parameters.Add(loParam_scripcode);
                        loComm.Parameters.Add(loParam_scripcode_n);
                        loComm.Parameters.Add(loParam_dpid);
                        loComm.Parameters.Add(loParam_dpid_m);
                        loComm.Parameters.Add(loParam_ctrnno_m3);
                        loComm.Parameters.Add(loParam_ctrnno_m4);
                        loComm.Parameters.Add(loParam_dpid_n);
                        loComm.Parameters.Add(loParam_dpid_r);
                        loComm.Parameters.Add(loParam_dpid_n1);
                        loComm.ExecuteNonQuery();

                        // The last _um statement binds the same seven parameters as the last _m
                        // statement, with the copies in the type and settlement slots.
                        lcSqlQry = IocManagerGlobalSettings.getValueByKey(1400637);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1400696) + loLdcommon.gcFirmnumber + IocManagerGlobalSettings.getValueByKey(15714);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1400783);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1400913);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1401026);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1401143);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1401262);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1401414);
                        lcSqlQry += IocManagerGlobalSettings.getValueByKey(1401590);
                        loComm.CommandText = lcSqlQry;
                        loComm.ArrayBindCount = Convert.ToInt32(lcserialno_array_um.Count());
                        loComm.Parameters.Clear();
                        loParam_serialno.Value = lcserialno_array_um.ToArray();
                        loParam_scripcode.Value = lcscripcode_array_um.ToArray();
                        loParam_ctrnno_m3.Value = lcdemattrnctype_array_c.ToArray();
                        loParam_ctrnno_m4.Value = lcsettno_array_c.ToArray();
                        loParam_dpid_n.Value = lcccid_array_um.ToArray();
                        loParam_dpid_r.Value = lcdemacno_array_um.ToArray();
                        loParam_dpid_n1.Value = lcbilltype_array_um.ToArray();
                        loComm.Parameters.Add(loParam_serialno);
                        loComm.Parameters.Add(loParam_scripcode);
                        loComm.Parameters.Add(loParam_ctrnno_m3);
                        loComm.Parameters.Add(loParam_ctrnno_m4);
                        loComm.Parameters.Add(loParam_dpid_n);
                        loComm.Parameters.Add(loParam_dpid_r);
                        loComm.Parameters.Add(loParam_dpid_n1);
                        loComm.ExecuteNonQuery();
                    }
                }
                // One execution per unique pair of flag value and reference collected during
                // parsing. The two arrays were appended together, so their lengths match.
                if (lccommondpid_array_n.Count > 0)
                {
                    // The first row always adds to these lists, since they start empty, and the
                    // file has at least one row, so this block runs on every call that reaches the
                    // transaction.
                    lcSqlQry = IocManagerGlobalSettings.getValueByKey(1401754);
                    // The firm number is spliced with its own closing piece; several pieces after
                    // it are shared with the next three statements.
                    lcSqlQry += IocManagerGlobalSettings.getValueByKey(1401813) + loLdcommon.gcFirmnumber + IocManagerGlobalSettings.getValueByKey(1401846);
                    lcSqlQry += IocManagerGlobalSettings.getValueByKey(1402018);
                    lcSqlQry += IocManagerGlobalSettings.getValueByKey(1402216);
                    lcSqlQry += IocManagerGlobalSettings.getValueByKey(1402265);
                    lcSqlQry += IocManagerGlobalSettings.getValueByKey(1402288);
                    lcSqlQry += IocManagerGlobalSettings.getValueByKey(1402401);
                    lcSqlQry += IocManagerGlobalSettings.getValueByKey(1402424);
                    loComm.CommandText = lcSqlQry;
                    loComm.ArrayBindCount = lccommondpid_array_n.Count();
                    loComm.Parameters.Clear();
                    loParam_ccid.Value = lccommondpid_array_n.ToArray();
                    // loParam_ctrnno_n2 is used only by the key-set statements, always for
                    // reference values.
                    loParam_ctrnno_n2.Value = lcdemtrnref_array_n.ToArray();
                    loComm.Parameters.Add(loParam_ccid);
                    loComm.Parameters.Add(loParam_ctrnno_n2);
                    loComm.ExecuteNonQuery();
                }
                // One execution per unique triple. The three _r arrays were appended together, so
                // their lengths match.
                if (lccommondpid_array_r.Count > 0)
                {
                    // The first row also adds to the _r lists, so this block runs on every call
                    // that reaches the transaction. The extra transaction-number column gives one
                    // execution per distinct triple.
                    lcSqlQry = IocManagerGlobalSettings.getValueByKey(1402539);
                    lcSqlQry += IocManagerGlobalSettings.getValueByKey(1402608) + loLdcommon.gcFirmnumber + IocManagerGlobalSettings.getValueByKey(1402643);
                    lcSqlQry += IocManagerGlobalSettings.getValueByKey(1402867);
                    lcSqlQry += IocManagerGlobalSettings.getValueByKey(1402216);
                    lcSqlQry += IocManagerGlobalSettings.getValueByKey(1402265);
                    lcSqlQry += IocManagerGlobalSettings.getValueByKey(1403129);
                    lcSqlQry += IocManagerGlobalSettings.getValueByKey(1402401);
                    lcSqlQry += IocManagerGlobalSettings.getValueByKey(1403238);
                    loComm.CommandText = lcSqlQry;
                    loComm.ArrayBindCount = lccommondpid_array_r.Count();
                    loComm.Parameters.Clear();
                    // loParam_ccid carries the flag or fixed values and loParam_ccid_m the
                    // transaction numbers; index i of both arrays comes from the same key,
                    // together with the reference in loParam_ctrnno_n2.
                    loParam_ccid.Value = lccommondpid_array_r.ToArray();
                    loParam_ccid_m.Value = lccommonccid_array_r.ToArray();
                    loParam_ctrnno_n2.Value = lcdemtrnref_array_r.ToArray();
                    loComm.Parameters.Add(loParam_ccid);
                    loComm.Parameters.Add(loParam_ccid_m);
                    loComm.Parameters.Add(loParam_ctrnno_n2);
                    int rows4 = loComm.ExecuteNonQuery();
                }
                // One execution per unique combination from the _n lists. All four arrays come
                // from the same dedup block.
                if (lcscripcode_array_n.Count() > 0)
                {
                    // Also runs on every call that reaches the transaction, because the first row
                    // is always new to lcscripcode_array_n1. It shares the firm piece and several
                    // middle pieces with the next statement.
                    lcSqlQry = IocManagerGlobalSettings.getValueByKey(1403370);
                    lcSqlQry += IocManagerGlobalSettings.getValueByKey(1401813) + loLdcommon.gcFirmnumber + IocManagerGlobalSettings.getValueByKey(1403415);
                    lcSqlQry += IocManagerGlobalSettings.getValueByKey(1403502);
                    lcSqlQry += IocManagerGlobalSettings.getValueByKey(1403704);
                    lcSqlQry += IocManagerGlobalSettings.getValueByKey(1402216);
                    lcSqlQry += IocManagerGlobalSettings.getValueByKey(1402265);
                    lcSqlQry += IocManagerGlobalSettings.getValueByKey(1404000);
                    lcSqlQry += IocManagerGlobalSettings.getValueByKey(1402401);
                    lcSqlQry += IocManagerGlobalSettings.getValueByKey(1404134);
                    loComm.CommandText = lcSqlQry;
                    // ArrayBindCount comes from lcscripcode_array_n; the other three _n lists were
                    // appended in the same block and have the same length.
                    loComm.ArrayBindCount = lcscripcode_array_n.Count();
                    loComm.Parameters.Clear();
                    // The four _n arrays bind under the names the _m statements used for scrip,
                    // settlement, type and transaction number.
                    loParam_scripcode.Value = lcscripcode_array_n.ToArray();
                    loParam_dpid.Value = lcsettno_array_n.ToArray();
                    loParam_scripcode_n.Value = lcdemattrnctype_array_n.ToArray();
                    loParam_ccid_m.Value = lctransactionno_array_n.ToArray();
                    loComm.Parameters.Add(loParam_scripcode);
                    loComm.Parameters.Add(loParam_scripcode_n);
                    loComm.Parameters.Add(loParam_dpid);
                    loComm.Parameters.Add(loParam_ccid_m);
                    loComm.ExecuteNonQuery();
                }
                // The first row is always new to lcrefno_array, so this block runs on every call
                // that reaches the transaction. Its text differs from the _n statement in its
                // opening and some middle pieces.
                if (lcscrip_array.Count > 0)
                {
                    lcSqlQry = IocManagerGlobalSettings.getValueByKey(1404290);
                    lcSqlQry += IocManagerGlobalSettings.getValueByKey(1401813) + loLdcommon.gcFirmnumber + IocManagerGlobalSettings.getValueByKey(1403415);
                    lcSqlQry += IocManagerGlobalSettings.getValueByKey(1404337);
                    lcSqlQry += IocManagerGlobalSettings.getValueByKey(1404541);
                    lcSqlQry += IocManagerGlobalSettings.getValueByKey(1402216);
                    lcSqlQry += IocManagerGlobalSettings.getValueByKey(1402265);
                    lcSqlQry += IocManagerGlobalSettings.getValueByKey(1404839);
                    lcSqlQry += IocManagerGlobalSettings.getValueByKey(1402401);
                    lcSqlQry += IocManagerGlobalSettings.getValueByKey(1404950);
                    loComm.CommandText = lcSqlQry;
                    // The count comes from lcsetttypesrv_array. That list is appended in the same
                    // block as the other three bound here, so all four lengths match.
                    loComm.ArrayBindCount = lcsetttypesrv_array.Count();
                    loComm.Parameters.Clear();
                    // Bound under the same four names as the _n statement, so each placeholder
                    // receives the same field from the _b lists that it received from the _n
                    // lists.
                    loParam_scripcode.Value = lcscrip_array.ToArray();
                    loParam_dpid.Value = lcsettno_array_b.ToArray();
                    loParam_scripcode_n.Value = lcdpcode_array.ToArray();
                    loParam_ccid_m.Value = lcsetttypesrv_array.ToArray();
                    loComm.Parameters.Add(loParam_scripcode);
                    loComm.Parameters.Add(loParam_scripcode_n);
                    loComm.Parameters.Add(loParam_dpid);
                    loComm.Parameters.Add(loParam_ccid_m);
                    // With array binding, the returned count is the sum of affected rows over
                    // every execution.
                    int rows6 = loComm.ExecuteNonQuery();
                }
                // Commit happens only after every statement succeeds. Any exception before this
                // line goes to the catch block, which rolls back everything from this call.
                loTrans.Commit();
                // Cleanup after the commit. An exception here would still reach the catch block,
                // but the rollback there would find the work already committed.
                loComm.Parameters.Clear();
                loComm.Dispose();
                loComm = null;
                lcSqlQry = null;
                // Once loTrans is disposed and cleared, an exception in the rest of the cleanup
                // reaches a catch block that sees null and makes no rollback attempt.
                loTrans.Dispose();
                loTrans = null;
                // Disposes, one by one, the parameters created before the parse loop.
                loParam_serialno.Dispose();
                loParam_serialno_m.Dispose();
                loParam_serialno_n.Dispose();
                loParam_serialno_r.Dispose();
                loParam_scripcode.Dispose();
                loParam_scripcode_n.Dispose();
                loParam_dpid.Dispose();
                loParam_dpid_n.Dispose();
                loParam_dpid_r.Dispose();
                loParam_dpid_n1.Dispose();
                loParam_dpid_n2.Dispose();
                loParam_ccid.Dispose();
                loParam_ccid_m.Dispose();
                loParam_ccid_n.Dispose();
                loParam_ccid_r.Dispose();
                loParam_ccid_n1.Dispose();
                loParam_ccid_n2.Dispose();
                loParam_ctrnno.Dispose();
                loParam_ctrnno_m.Dispose();
                loParam_ctrnno_n.Dispose();
                loParam_ctrnno_r.Dispose();
                loParam_ctrnno_n1.Dispose();
                loParam_ctrnno_n2.Dispose();
                loParam_ctrnno_r1.Dispose();
                loParam_ctrnno_n3.Dispose();
                loParam_ctrnno_n4.Dispose();
                loParam_ctrnno_n5.Dispose();
                loParam_ctrnno_n6.Dispose();
                loParam_serialno = null;
                loParam_serialno_m = null;
                loParam_serialno_n = null;
                loParam_serialno_r = null;
                loParam_scripcode = null;
                loParam_scripcode_n = null;
                loParam_dpid = null;
                loParam_dpid_n = null;
                loParam_dpid_r = null;
                loParam_dpid_n1 = null;
                loParam_dpid_n2 = null;
                loParam_ccid = null;
                loParam_ccid_m = null;
                loParam_ccid_n = null;
                loParam_ccid_r = null;
                loParam_ccid_n1 = null;
                loParam_ccid_n2 = null;
                loParam_ctrnno = null;
                loParam_ctrnno_m = null;
                loParam_ctrnno_n = null;
                loParam_ctrnno_r = null;
                loParam_ctrnno_n1 = null;
                loParam_ctrnno_n2 = null;
                loParam_ctrnno_r1 = null;
                loParam_ctrnno_n3 = null;
                loParam_ctrnno_n4 = null;
                loParam_ctrnno_n5 = null;
                loParam_ctrnno_n6 = null;
                // Released here on the success path; the empty-file exit disposes the table
                // separately.
                loDtt.Dispose();
                loDtt = null;
                // The lists are local to this call, so clearing and nulling them affects nothing
                // outside it, and none is read after this point.
                lcserialno_array_u.Clear();
                lcbillno_array_u.Clear();
                lcserialno_array_um.Clear();
                lcbillno_array_um.Clear();
                lctransactionno_array_um.Clear();
                lctransactionno_array_u.Clear();
                lccltyn_array_um.Clear();
                lccltyn_array_u.Clear();
                lcscripcode_array_um.Clear();
                lcscripcode_array_u.Clear();
                lcdemattrnctype_array_um.Clear();
                lcdemattrnctype_array_u.Clear();
                lcdpid_array_um.Clear();
                lcccid_array_um.Clear();
                lctransactiontype_array_um.Clear();
                lcdrcr_array_um.Clear();
                lccrdr_array_um.Clear();
                lcclsrefno_array_um.Clear();
                lcbilltype_array_um.Clear();
                lcdemacno_array_um.Clear();
                lcmarketvalue_array_um.Clear();
                lcsettno_array_um.Clear();
                lcsettno_array_u.Clear();
                lcbatchcode_array_um.Clear();
                lcchkerid_array_um.Clear();
                lcmakerid_array_um.Clear();
                lcrdslyn_array_um.Clear();
                lccheckrug_array_um.Clear();
                lcquantity_array_um.Clear();
                lcbookvalue_neg_array_um.Clear();
                lcbookvalue_array_um.Clear();
                lcserialno_array.Clear();
                lcbillno_array.Clear();
                lcserialno_array_m.Clear();
                lcbillno_array_m.Clear();
                lctransactionno_array_m.Clear();
                lctransactionno_array.Clear();
                lccltyn_array_m.Clear();
                lccltyn_array.Clear();
                lcscripcode_array_m.Clear();
                lcscripcode_array.Clear();
                lcdemattrnctype_array_m.Clear();
                lcdemattrnctype_array.Clear();
                lcdpid_array_m.Clear();
                lcccid_array_m.Clear();
                lctransactiontype_array_m.Clear();
                lcdrcr_array_m.Clear();
                lccrdr_array_m.Clear();
                lcclsrefno_array_m.Clear();
                lcbilltype_array_m.Clear();
                lcdemacno_array_m.Clear();
                lcmarketvalue_array_m.Clear();
                lcamount_array_m.Clear();
                lcsettno_array_m.Clear();
                lcsettno_array.Clear();
                lcbatchcode_array_m.Clear();
                lcchkerid_array_m.Clear();
                lcmakerid_array_m.Clear();
                lccheckrug_array_m.Clear();
                lcrdslyn_array_m.Clear();
                lcrate_array_m.Clear();
                lcrate_array_um.Clear();
                lcquantity_array_m.Clear();
                lcbookvalue_array_m.Clear();
                lcscripcode_array_n.Clear();
                lcdemattrnctype_array_n.Clear();
                lctransactionno_array_n.Clear();
                lcscripcode_array_n1.Clear();
                lcsettno_array_n.Clear();
                lccommondpid_array_n.Clear();
                lcdemtrnref_array_n.Clear();
                lcdpid_array_n2.Clear();
                lccommondpid_array_r.Clear();
                lcdemtrnref_array_r.Clear();
                lccommonccid_array_r.Clear();
                lccommonccid_array_n.Clear();
                lcscrip_array.Clear();
                lcsettno_array_b.Clear();
                lcdpcode_array.Clear();
                lcsetttypesrv_array.Clear();
                lcrefno_array.Clear();
                lcserialno_array_u = null;
                lcbillno_array_u = null;
                lcserialno_array_um = null;
                lcbillno_array_um = null;
                lctransactionno_array_um = null;
                lctransactionno_array_u = null;
                lccltyn_array_um = null;
                lccltyn_array_u = null;
                lcscripcode_array_um = null;
                lcscripcode_array_u = null;
                lcdemattrnctype_array_um = null;
                lcdemattrnctype_array_u = null;
                lcdpid_array_um = null;
                lcccid_array_um = null;
                lctransactiontype_array_um = null;
                lcdrcr_array_um = null;
                lccrdr_array_um = null;
                lcclsrefno_array_um = null;
                lcbilltype_array_um = null;
                lcdemacno_array_um = null;
                lcmarketvalue_array_um = null;
                lcsettno_array_um = null;
                lcsettno_array_u = null;
                lcbatchcode_array_um = null;
                lcchkerid_array_um = null;
                lcmakerid_array_um = null;
                lcrdslyn_array_um = null;
                lccheckrug_array_um = null;
                lcquantity_array_um = null;
                lcbookvalue_neg_array_um = null;
                lcbookvalue_array_um = null;
                lcserialno_array = null;
                lcbillno_array = null;
                lcserialno_array_m = null;
                lcbillno_array_m = null;
                lctransactionno_array_m = null;
                lctransactionno_array = null;
                lccltyn_array_m = null;
                lccltyn_array = null;
                lcscripcode_array_m = null;
                lcscripcode_array = null;
                lcdemattrnctype_array_m = null;
                lcdemattrnctype_array = null;
                lcdpid_array_m = null;
                lcccid_array_m = null;
                lctransactiontype_array_m = null;
                lcdrcr_array_m = null;
                lccrdr_array_m = null;
                lcclsrefno_array_m = null;
                lcbilltype_array_m = null;
                lcdemacno_array_m = null;
                lcmarketvalue_array_m = null;
                lcamount_array_m = null;
                lcsettno_array_m = null;
                lcsettno_array = null;
                lcbatchcode_array_m = null;
                lcchkerid_array_m = null;
                lcmakerid_array_m = null;
                lccheckrug_array_m = null;
                lcrdslyn_array_m = null;
                lcrate_array_m = null;
                lcrate_array_um = null;
                lcquantity_array_m = null;
                lcbookvalue_array_m = null;
                lcscripcode_array_n = null;
                lcdemattrnctype_array_n = null;
                lctransactionno_array_n = null;
                lcscripcode_array_n1 = null;
                lcsettno_array_n = null;
                lccommondpid_array_n = null;
                lcdemtrnref_array_n = null;
                lcdpid_array_n2 = null;
                lccommondpid_array_r = null;
                lcdemtrnref_array_r = null;
                lccommonccid_array_r = null;
                lccommonccid_array_n = null;
                lcscrip_array = null;
                lcsettno_array_b = null;
                lcdpcode_array = null;
                lcsetttypesrv_array = null;
                lcrefno_array = null;
                // The connection is closed before returning. The finally block then disposes it.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    // Closed before the finally block disposes it, the same order every other exit
                    // follows.
                    loLdcommon.gcConn.Close();
                }
                // The success status text. The failure paths return null, so callers tell them
                // apart by null.
                return IocManagerGlobalSettings.getValueByKey(10371);
            }
            catch (Exception lo)
            {
                // Rolls back only if a transaction was started and is still attached to its
                // connection. Failures before the BeginTransaction call leave nothing to undo.
                if ((loTrans != null) && (loTrans.Connection != null))
                {
                    // Rollback undoes every statement run under this transaction in the current
                    // call, including those that succeeded before the one that failed.
                    loTrans.Rollback();
                }
                // Stays empty when the stack trace yields no line text, and the message below then
                // ends right after the method-name piece.
                string lcErrline = string.Empty;
                // Pulls the line information out of the stack trace when the configured pattern
                // matches past its first character.
                if (Regex.IsMatch(lo.StackTrace, IocManagerGlobalSettings.getValueByKey(10378)))
                {
                    Match m = Regex.Match(lo.StackTrace, IocManagerGlobalSettings.getValueByKey(10378));
                    if (m.Index > 0)
                    {
                        // Takes the text starting six characters after the configured marker, so
                        // the marker and its trailing text are skipped.
                        lcErrline = Convert.ToString(lo.StackTrace.Substring(lo.StackTrace.IndexOf(IocManagerGlobalSettings.getValueByKey(10389), 0) + 6));
                    }
                }
                // Joins configured text, the exception message, a newline, more configured text,
                // the method name, another piece and the line text. GetCurrentMethod returns this
                // method, so the name is always UpdateCustmarkunmark.
                loLdcommon.gcErrormessage = IocManagerGlobalSettings.getValueByKey(10402) + lo.Message + Environment.NewLine + IocManagerGlobalSettings.getValueByKey(10449) + System.Reflection.MethodBase.GetCurrentMethod().Name + IocManagerGlobalSettings.getValueByKey(10468) + lcErrline;
                // Logs the last statement text built, which identifies the step that failed.
                loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, lo.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, IocManagerGlobalSettings.getValueByKey(10546), lcSqlQry);
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // Null tells the caller the call failed; gcErrormessage holds the reason, and
                // after a rollback nothing written by this call remains.
                return null;
            }
            finally
            {
                // Runs on every exit, including the early returns. The shared adapter and
                // connection on loLdcommon are disposed and set to null, so a later call needs a
                // new connection.
                if (loLdcommon.moDataadapter != null)
                    loLdcommon.moDataadapter.Dispose();
                // Clearing the field leaves no disposed adapter on loLdcommon for a later caller
                // to pick up.
                loLdcommon.moDataadapter = null;
                loLdcommon.gcConn.Dispose();
                // Clearing gcConn means the next call on this loLdcommon finds no connection; a
                // new open connection must be assigned before calling again.
                loLdcommon.gcConn = null;
            }
        }
    }
}
