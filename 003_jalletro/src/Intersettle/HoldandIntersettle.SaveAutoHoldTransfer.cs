/*
 * Reads hold-transfer requests from an XML file, finds the matching stock holdings in Oracle,
 * spreads each requested quantity over the matching hold rows and writes the resulting transfer
 * rows to stocktransfer with one array-bound insert. Control runs through input checks, a pass
 * over the XML rows that builds an OR filter, one holdings query, an allocation pass that fills a
 * set of parallel lists, and a single insert inside a transaction. All database work uses the
 * shared connection held by the ldclasslibrary object, and the method closes that connection
 * before each return that finds it open. Failures return null and leave the reason in that
 * object's gcErrormessage. QuoteSqlText doubles single quotes in every value spliced into SQL or
 * DataTable filter text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml;
using Oracle.ManagedDataAccess.Client;

namespace Intersettle
{
    public partial class HoldandIntersettle
    {
        /// <summary>
        /// Returns a looked-up success message, or null on any failure with the reason stored in
        /// loldclasslibrary.gcErrormessage, so callers must test for null before using the result.
        /// tltransferholdtoBen and tdExecutiondate control which target account fields and
        /// execution date each inserted row gets. The connection must already be open on entry, and
        /// it is closed again before the method returns, so a caller that needs the connection
        /// afterwards has to reopen it.
        /// </summary>
        public string SaveAutoholdtransfer(Ldcommon.ldclasslibrary loldclasslibrary, string tcXmlFilename, DateTime tdTransactiondate, bool tltransferholdtoBen, DateTime tdExecutiondate)
        {
            string functionReturnValue = "";
            string lcSqlstatement = string.Empty;
            // Stays null until the insert step begins a transaction; the catch block uses that to
            // decide whether a rollback is needed.
            OracleTransaction myTransaction = null;
            OracleCommand myCommand = loldclasslibrary.gcConn.CreateCommand();
            DataTable dtDataset = new DataTable();
            DataTable dtDataset1 = new DataTable();
            // These lists are columns of the rows to be inserted: index i in every list describes
            // the same stocktransfer row, and the insert binds each list as one array.
            List<string> customerid = new List<string>();
            List<string> dealnumber = new List<string>();
            List<long> holdid = new List<long>();
            List<long> stockposition = new List<long>();
            List<long> holdposition = new List<long>();
            List<string> stocksubtype = new List<string>();
            List<string> stockcertificate = new List<string>();
            List<string> beneficiaryrectypenumber = new List<string>();
            List<string> tstockholderaccountnumber = new List<string>();
            List<double> TransactionUnits = new List<double>();
            List<string> thinkloaccountnumber = new List<string>();
            List<string> thinkloaccounttype = new List<string>();
            List<string> thinkloholderseqnumber = new List<string>();
            List<string> terminalnumber = new List<string>();
            List<string> transfersortsequence = new List<string>();
            List<string> holdacctssiclient = new List<string>();
            List<string> tstockdescription = new List<string>();
            List<string> stockheldprecedence = new List<string>();
            List<int> beneficiaryholderseqnumber = new List<int>();
            List<int> normalholderseqnumber = new List<int>();
            List<string> executiondate = new List<string>();
            List<string> transactiondate = new List<string>();
            // Key fields of the previous XML row, used to skip a row whose five keys match the row
            // just before it when the SQL filter is built.
            string tcAccountNumberOld = string.Empty;
            string tcAccounttypeOld = string.Empty;
            string tcStockcertOld = string.Empty;
            string tcStocksubtypeOld = string.Empty;
            int tnHoldidOld = 0;
            string tcPendingTransferAccounts = string.Empty;
            DataTable tblDataset1 = new DataTable();
            // Highest holdposition handed out so far in this call; it starts at 0 so the first
            // split takes whatever the database returns.
            long lnNextSeqNumber = 0;
            try
            {
                // An unopened connection is reported with message 1 and null; nothing is closed
                // because it is not open.
                if (loldclasslibrary.gcConn.State != ConnectionState.Open)
                {
                    loldclasslibrary.gcErrormessage = LDMessage.LDGetMessage.GetMessage(1);
                    return null;
                }
                // On a 64-bit OS a 32-bit process is refused with message 205; on a 32-bit OS this
                // check is skipped.
                if (Environment.Is64BitOperatingSystem)
                {
                    if (!Environment.Is64BitProcess)
                    {
                        loldclasslibrary.gcErrormessage = LDMessage.LDGetMessage.GetMessage(205);
                        if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                            loldclasslibrary.gcConn.Close();
                        return null;
                    }
                }
                // An empty or null file name and a missing file are each reported before any XML
                // is read; the missing-file message wraps the trimmed path between two looked-up
                // texts.
                if (string.IsNullOrEmpty(tcXmlFilename))
                {
                    loldclasslibrary.gcErrormessage = LDMessage.LDGetMessage.GetMessage(11404020);
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    return null;
                }
                if (!File.Exists(tcXmlFilename))
                {
                    loldclasslibrary.gcErrormessage = LDMessage.LDGetMessage.GetMessage(11404109) + tcXmlFilename.Trim() + LDMessage.LDGetMessage.GetMessage(443218);
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    return null;
                }
                // With DTD processing prohibited and no resolver, a file that contains a DTD makes
                // the reader throw an XmlException, which ends in the catch block, and no external
                // entity is fetched.
                XmlReaderSettings xmlSettings = new XmlReaderSettings();
                xmlSettings.DtdProcessing = DtdProcessing.Prohibit;
                xmlSettings.XmlResolver = null;
                XmlReadMode readmode;
                using (XmlReader xmlReader = XmlReader.Create(tcXmlFilename, xmlSettings))
                {
                    // The new DataTable has no columns of its own, so the file has to carry an
                    // inline schema for ReadXml to build the table; the returned read mode is not
                    // used afterwards.
                    readmode = dtDataset.ReadXml(xmlReader);
                }
                // A file that parses but holds no rows is reported with message 11404146 and
                // nothing is queried or inserted.
                if (dtDataset.Rows.Count == 0)
                {
                    loldclasslibrary.gcErrormessage = LDMessage.LDGetMessage.GetMessage(11404146);
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    return null;
                }
                // The lists and previous-row keys start empty again here, so the allocation pass
                // below always begins from an empty state.
                customerid = new List<string>();
                dealnumber = new List<string>();
                holdid = new List<long>();
                stockposition = new List<long>();
                holdposition = new List<long>();
                stocksubtype = new List<string>();
                stockcertificate = new List<string>();
                beneficiaryrectypenumber = new List<string>();
                tstockholderaccountnumber = new List<string>();
                TransactionUnits = new List<double>();
                thinkloaccountnumber = new List<string>();
                thinkloaccounttype = new List<string>();
                thinkloholderseqnumber = new List<string>();
                terminalnumber = new List<string>();
                transfersortsequence = new List<string>();
                holdacctssiclient = new List<string>();
                tstockdescription = new List<string>();
                stockheldprecedence = new List<string>();
                beneficiaryholderseqnumber = new List<int>();
                normalholderseqnumber = new List<int>();
                executiondate = new List<string>();
                transactiondate = new List<string>();
                tcAccountNumberOld = string.Empty;
                tcAccounttypeOld = string.Empty;
                tcStockcertOld = string.Empty;
                tcStocksubtypeOld = string.Empty;
                tnHoldidOld = 0;
                tcPendingTransferAccounts = string.Empty;
                tblDataset1 = new DataTable();
                // Each XML row must have holduseraccount, holdaccttype, stocksubtype,
                // stockcertificate and holdid columns; a missing column, or a holdid that is
                // absent or not an integer, throws and is reported by the catch block.
                for (int lncount = 0; lncount <= dtDataset.Rows.Count - 1; lncount++)
                {
                    // Only a row whose five keys all equal the row immediately before it is
                    // skipped, so a duplicate that is not adjacent still adds a second identical
                    // clause. The first row is compared with empty strings and holdid 0.
                    if (!(Convert.ToString(dtDataset.Rows[lncount]["holduseraccount"]).Equals(tcAccountNumberOld)
                        && Convert.ToString(dtDataset.Rows[lncount]["holdaccttype"]).Equals(tcAccounttypeOld)
                        && Convert.ToString(dtDataset.Rows[lncount]["stocksubtype"]).Equals(tcStocksubtypeOld)
                        && Convert.ToString(dtDataset.Rows[lncount]["stockcertificate"]).Equals(tcStockcertOld)
                        && Convert.ToInt32(dtDataset.Rows[lncount]["holdid"]).Equals(tnHoldidOld)))
                    {
                        // The first clause opens the outer parenthesis and later clauses are
                        // joined with " or "; for rows A, A, B the result is "((clause A) or
                        // (clause B))" once the closing parenthesis is appended after the loop.
                        tcPendingTransferAccounts += string.IsNullOrWhiteSpace(tcPendingTransferAccounts) ? "(" : " or ";
                        tcPendingTransferAccounts = tcPendingTransferAccounts + "(s.stockcert = '" + QuoteSqlText(Convert.ToString(dtDataset.Rows[lncount]["stockcertificate"])) + "'";
                        tcPendingTransferAccounts = tcPendingTransferAccounts + " and h.useraccountnumber = '" + QuoteSqlText(Convert.ToString(dtDataset.Rows[lncount]["holduseraccount"])) + "'";
                        tcPendingTransferAccounts = tcPendingTransferAccounts + " and h.accounttype = '" + QuoteSqlText(Convert.ToString(dtDataset.Rows[lncount]["holdaccttype"])) + "'";
                        // holdid is converted to an integer and written unquoted, while the text
                        // keys go inside quotes through QuoteSqlText.
                        tcPendingTransferAccounts = tcPendingTransferAccounts + " and h.holdid = " + Convert.ToInt32(dtDataset.Rows[lncount]["holdid"]);
                        tcPendingTransferAccounts = tcPendingTransferAccounts + " and s.stocksubtype = '" + QuoteSqlText(Convert.ToString(dtDataset.Rows[lncount]["stocksubtype"])) + "')";
                    }
                    tcAccountNumberOld = Convert.ToString(dtDataset.Rows[lncount]["holduseraccount"]);
                    tcAccounttypeOld = Convert.ToString(dtDataset.Rows[lncount]["holdaccttype"]);
                    tcStocksubtypeOld = Convert.ToString(dtDataset.Rows[lncount]["stocksubtype"]);
                    tcStockcertOld = Convert.ToString(dtDataset.Rows[lncount]["stockcertificate"]);
                    tnHoldidOld = Convert.ToInt32(dtDataset.Rows[lncount]["holdid"]);
                }
                // The outer parentheses keep the ORs inside one group, so they cannot bypass the
                // firm and join conditions that are ANDed in front of this block.
                tcPendingTransferAccounts += ")";
                // Most decode columns yield only a fixed placeholder when the source value is null
                // or 'N' otherwise; holduseraccount, holdid, stocksubtype, tstockdescription,
                // stockposition, unitsavailable and the beneficiary fields carry real data.
                lcSqlstatement = "select decode(h.customerid,null,'ValOfCustomerid','N') customerid, decode(h.dealnumber,null,'ValOfDealnumber',";
                lcSqlstatement += "'N') dealnumber, decode(h.holdposition,null,'ValOfHoldposition','N') holdposition,";
                lcSqlstatement += "h.holdid, decode(s.stockcert,null,'ValOfStockCertificate','N') stockcertificate,";
                lcSqlstatement += "decode(s.stockholderaccountnumber,null,'ValOfstockholderaccountnumber',";
                lcSqlstatement += "'N') stockholderaccountnumber,substr(s.stockdesc,1,40) tstockdescription,s.stocksubtype,";
                lcSqlstatement += "decode(h.terminalnumber,null,'ValOfTerminalNumber','N') terminalnumber,";
                lcSqlstatement += "decode(h.accounttype,null,'ValOfAccounttype','N') holdaccttype,";
                lcSqlstatement += "decode(h.useraccountnumber,null,'ValOfUseraccountnumber',";
                lcSqlstatement += "h.useraccountnumber) holduseraccount,decode(h.holdbrokerclientid,null,";
                lcSqlstatement += "'ValOfholdbrokerclientid','N') holdbrokerclientid,(s.stockissuer||'-'||s.stocksubtype) stockissuer,(s.stockissuer || '-' ||";
                lcSqlstatement += "s.stocksubtype || '-' || s.STOCKCERT) stockcertificate, s.stockposition,h.unitsavailable ,";
                lcSqlstatement += "decode(h.beneficiaryaccountnumber, null, ' ', h.beneficiaryaccountnumber) beneficiaryaccount,";
                // The beneficiary account is cut into its first seven characters, its eighth
                // character and its ninth character, and each part falls back to '5262' when the
                // account is null.
                lcSqlstatement += "decode(h.beneficiaryaccountnumber,null,'5262',substr(h.beneficiaryaccountnumber,1,7)) beneficiaryaccountnumber,";
                lcSqlstatement += "decode(h.beneficiaryaccountnumber,null,'5262',substr(h.beneficiaryaccountnumber,8,1)) beneficiaryrectypenumber,";
                lcSqlstatement += "decode(h.beneficiaryaccountnumber,null,'5262',substr(h.beneficiaryaccountnumber,9,1)) beneficiarytype,";
                lcSqlstatement += "decode(h.beneficiaryuseraccountnumber,null,' ',h.beneficiaryuseraccountnumber) beneficiaryname,";
                // beneficiaryholderseqnumber and normalholderseqnumber are constant 0 in every
                // returned row, and StockHeldPrecedence and HoldAcctSSIClient are constant texts.
                lcSqlstatement += "decode(h.accounttype,null,'ValOfholdAccounttype','N') beneficiaryaccounttype,0 beneficiaryholderseqnumber,";
                lcSqlstatement += "0 normalholderseqnumber, 'CL1' StockHeldPrecedence,'SSAADMIN' HoldAcctSSIClient from ";
                // Holdings and hold details are joined on certificate, holder account and firm;
                // the firm is fixed to the caller's firm number as a quoted literal.
                lcSqlstatement += "stockholding s, stodetailholding h where s.stockcert=h.stockcertificate and ";
                lcSqlstatement += "s.stockholderaccountnumber = h.useraccountnumber and ";
                lcSqlstatement += "instring(s.stocksubtype||s.stockcert||stockholderaccountnumber,h.useraccountnumber) and ";
                lcSqlstatement = lcSqlstatement + "h.firmnumber ='" + QuoteSqlText(loldclasslibrary.gcFirmnumber) + "'";
                lcSqlstatement += " and s.firmnumber = h.firmnumber ";
                lcSqlstatement = lcSqlstatement + "and " + tcPendingTransferAccounts;

                // The adapter is stored on the shared library object and replaced by every query
                // in this method; all returned rows land in dtDataset1, which the allocation pass
                // filters in memory.
                loldclasslibrary.moDataadapter = new OracleDataAdapter(lcSqlstatement, loldclasslibrary.gcConn);
                loldclasslibrary.moDataadapter.Fill(dtDataset1);

                // Second pass over the same XML rows: each row asks for a quantity, which is taken
                // from the matching database rows in the order Select returns them.
                for (int lncount1 = 0; lncount1 <= dtDataset.Rows.Count - 1; lncount1++)
                {

                    // The requested quantity is the sum of three XML columns; for example 100
                    // transferred plus 20 before and 5 after gives 125.
                    double tUnits = Convert.ToDouble(dtDataset.Rows[lncount1]["unitstransfered"]) + Convert.ToDouble(dtDataset.Rows[lncount1]["beforexfrholdunits"]) + Convert.ToDouble(dtDataset.Rows[lncount1]["afterxfrholdunits"]);

                    // A row whose own unitsavailable is below that sum is passed over with no
                    // message and no inserted row.
                    if (Convert.ToDouble(dtDataset.Rows[lncount1]["unitsavailable"]) >= tUnits)
                    {
                        // The filter uses DataTable expression syntax, where a doubled quote is
                        // one quote, so QuoteSqlText serves here too. Because the query returns
                        // normalholderseqnumber 0 for every row, only XML rows whose value
                        // converts to 0 can match; a value outside the Int16 range throws.
                        DataRow[] objRows = dtDataset1.Select("stockcertificate ='" + QuoteSqlText(Convert.ToString(dtDataset.Rows[lncount1]["stockcertificate"])) +
                         "' AND holduseraccount ='" + QuoteSqlText(Convert.ToString(dtDataset.Rows[lncount1]["holduseraccount"])) + "' And stocksubtype ='" + QuoteSqlText(Convert.ToString(dtDataset.Rows[lncount1]["stocksubtype"])) + "' And " +
                         "holdid = '" + QuoteSqlText(Convert.ToString(dtDataset.Rows[lncount1]["holdid"])) + "' And normalholderseqnumber = " + Convert.ToInt16(dtDataset.Rows[lncount1]["normalholderseqnumber"]) +
                         " And holdaccttype ='" + QuoteSqlText(Convert.ToString(dtDataset.Rows[lncount1]["holdaccttype"])) + "'");

                        // No matching database row means nothing is recorded for this XML row.
                        if (objRows.Count() > 0)
                        {
                            for (int ln = 0; ln <= objRows.Count() - 1; ln++)
                            {
                                // Once the request is fully covered, tUnits is 0 and the remaining
                                // matched rows are skipped.
                                if (tUnits > 0)
                                {
                                    // The three branches compare the row's available units with
                                    // what is still needed: more than needed splits the row,
                                    // exactly enough uses it whole, less uses it whole and carries
                                    // the shortfall to the next matched row.
                                    double tnDif = Convert.ToDouble(objRows[ln]["unitsavailable"]) - tUnits;
                                    if (tnDif > 0)
                                    {
                                        // The row keys come from the XML row, with holduseraccount
                                        // stored as customerid and holdaccttype as dealnumber,
                                        // while positions and descriptive fields come from the
                                        // matched database row.
                                        customerid.Add(Convert.ToString(dtDataset.Rows[lncount1]["holduseraccount"]));
                                        dealnumber.Add(Convert.ToString(dtDataset.Rows[lncount1]["holdaccttype"]));
                                        holdid.Add(Convert.ToInt32(dtDataset.Rows[lncount1]["holdid"]));
                                        stocksubtype.Add(Convert.ToString(dtDataset.Rows[lncount1]["stocksubtype"]));
                                        stockcertificate.Add(Convert.ToString(dtDataset.Rows[lncount1]["stockcertificate"]));
                                        tstockholderaccountnumber.Add(Convert.ToString(objRows[ln]["stockholderaccountnumber"]));
                                        stockposition.Add(Convert.ToInt32(objRows[ln]["stockposition"]));
                                        holdposition.Add(Convert.ToInt32(objRows[ln]["holdposition"]));
                                        // The column name and the date format are both fetched
                                        // through LDGetMessage lookups, so the string this
                                        // produces depends on those message entries.
                                        transactiondate.Add(Convert.ToDateTime(objRows[ln][LDMessage.LDGetMessage.GetMessage(1335244)]).ToString(LDMessage.LDGetMessage.GetMessage(2126828)));
                                        tstockdescription.Add(Convert.ToString(objRows[ln]["tstockdescription"]));
                                        // terminalnumber receives the matched row's stocksubtype.
                                        terminalnumber.Add(Convert.ToString(objRows[ln]["stocksubtype"]));
                                        // beneficiaryholderseqnumber takes the XML row's
                                        // normalholderseqnumber, while normalholderseqnumber below
                                        // takes the database row's value.
                                        beneficiaryholderseqnumber.Add(Convert.ToInt16(dtDataset.Rows[lncount1]["normalholderseqnumber"]));
                                        stockheldprecedence.Add(Convert.ToString(objRows[ln]["StockHeldPrecedence"]));
                                        normalholderseqnumber.Add(Convert.ToInt16(objRows[ln]["normalholderseqnumber"]));
                                        beneficiaryrectypenumber.Add(Convert.ToString(objRows[ln]["beneficiaryrectypenumber"]));
                                        holdacctssiclient.Add(Convert.ToString(objRows[ln]["HoldAcctSSIClient"]));
                                        // The beneficiary target is used only when the flag is set
                                        // and the XML row has both a non-empty stockcert and a
                                        // non-empty stockholderaccountnumber; otherwise the fixed
                                        // fallback values are stored.
                                        if (tltransferholdtoBen
                                            && !string.IsNullOrEmpty(Convert.ToString(dtDataset.Rows[lncount1]["stockcert"]))
                                            && !string.IsNullOrEmpty(Convert.ToString(dtDataset.Rows[lncount1]["stockholderaccountnumber"])))
                                        {
                                            // The execution date is stored as eight digits in
                                            // year, month, day order.
                                            executiondate.Add(tdExecutiondate.ToString("yyyyMMdd"));
                                            thinkloaccountnumber.Add(Convert.ToString(dtDataset.Rows[lncount1]["stockcert"]));
                                            thinkloaccounttype.Add(Convert.ToString(dtDataset.Rows[lncount1]["stockholderaccountnumber"]));
                                            thinkloholderseqnumber.Add("1");
                                            // A blank thinksystemid is replaced by six spaces so
                                            // the sort sequence value is never empty.
                                            transfersortsequence.Add(string.IsNullOrWhiteSpace(Convert.ToString(dtDataset.Rows[lncount1]["thinksystemid"])) ? "      " : Convert.ToString(dtDataset.Rows[lncount1]["thinksystemid"]));
                                        }
                                        else
                                        {
                                            executiondate.Add("");
                                            // Fallback target fields: an empty execution date and
                                            // fixed account, type and holder sequence values.
                                            thinkloaccountnumber.Add("5262");
                                            thinkloaccounttype.Add("5262");
                                            thinkloholderseqnumber.Add("21625");
                                            transfersortsequence.Add(string.IsNullOrWhiteSpace(Convert.ToString(objRows[ln]["stocksubtype"])) ? "      " : Convert.ToString(objRows[ln]["stocksubtype"]));
                                        }
                                        // This first entry of a split records only the quantity
                                        // being transferred; the remainder is written as a second
                                        // entry just below.
                                        TransactionUnits.Add(tUnits);

                                        // The new holdposition for the remainder row is
                                        // MAX(sequencenumber)+1 from stocktransfer, or 1 when the
                                        // table is empty. Nothing is inserted until the loop ends,
                                        // so each later split in this call takes the number after
                                        // the one given before it.
                                        tblDataset1 = new DataTable();
                                        lcSqlstatement = "select Decode(Max(sequencenumber),Null,1,Max(sequencenumber)+1) SeqNumber From stocktransfer";
                                        loldclasslibrary.moDataadapter = new OracleDataAdapter(lcSqlstatement, loldclasslibrary.gcConn);
                                        loldclasslibrary.moDataadapter.Fill(tblDataset1);
                                        // Taking the larger value keeps numbers distinct within
                                        // the call even though the table is unchanged between
                                        // queries; if the query returns 500 each time, the first
                                        // split gets max(1, 500) = 500 and the second gets
                                        // max(501, 500) = 501.
                                        lnNextSeqNumber = Math.Max(lnNextSeqNumber + 1, Convert.ToInt64(tblDataset1.Rows[0]["SeqNumber"]));
                                        // The remainder entry keeps the matched row's
                                        // stockposition but gets the newly numbered holdposition,
                                        // so it can be told apart from the entry above.
                                        stockposition.Add(Convert.ToInt32(objRows[ln]["stockposition"]));
                                        holdposition.Add(lnNextSeqNumber);
                                        customerid.Add(Convert.ToString(dtDataset.Rows[lncount1]["holduseraccount"]));
                                        dealnumber.Add(Convert.ToString(dtDataset.Rows[lncount1]["holdaccttype"]));
                                        holdid.Add(Convert.ToInt32(dtDataset.Rows[lncount1]["holdid"]));
                                        stocksubtype.Add(Convert.ToString(dtDataset.Rows[lncount1]["stocksubtype"]));
                                        stockcertificate.Add(Convert.ToString(dtDataset.Rows[lncount1]["stockcertificate"]));
                                        // The holder account, transaction date, sort sequence and
                                        // target account columns of this entry are all named
                                        // through message lookups.
                                        tstockholderaccountnumber.Add(Convert.ToString(objRows[ln][LDMessage.LDGetMessage.GetMessage(576044)]));
                                        transactiondate.Add(Convert.ToDateTime(objRows[ln][LDMessage.LDGetMessage.GetMessage(1335244)]).ToString(LDMessage.LDGetMessage.GetMessage(2126828)));
                                        tstockdescription.Add(Convert.ToString(objRows[ln]["tstockdescription"]));
                                        terminalnumber.Add(Convert.ToString(objRows[ln]["stocksubtype"]));
                                        // Sort sequence for the remainder: six spaces when the
                                        // looked-up column is blank or starts with "88", otherwise
                                        // a fixed looked-up text.
                                        transfersortsequence.Add(string.IsNullOrWhiteSpace(Convert.ToString(objRows[ln][LDMessage.LDGetMessage.GetMessage(449328)])) ? "      " : Convert.ToString(objRows[ln][LDMessage.LDGetMessage.GetMessage(449328)]).Substring(0, 2) == "88" ? "      " : LDMessage.LDGetMessage.GetMessage(1335884));
                                        beneficiaryholderseqnumber.Add(Convert.ToInt16(dtDataset.Rows[lncount1]["normalholderseqnumber"]));
                                        stockheldprecedence.Add(Convert.ToString(objRows[ln]["StockHeldPrecedence"]));
                                        normalholderseqnumber.Add(Convert.ToInt16(objRows[ln]["normalholderseqnumber"]));
                                        beneficiaryrectypenumber.Add(Convert.ToString(objRows[ln]["beneficiaryrectypenumber"]));
                                        holdacctssiclient.Add(Convert.ToString(objRows[ln]["HoldAcctSSIClient"]));
                                        // The remainder entry always gets the execution date and
                                        // target fields from the matched row, whatever the flag
                                        // says.
                                        executiondate.Add(tdExecutiondate.ToString("yyyyMMdd"));
                                        thinkloaccountnumber.Add(Convert.ToString(objRows[ln][LDMessage.LDGetMessage.GetMessage(449339)]));
                                        thinkloaccounttype.Add(Convert.ToString(objRows[ln][LDMessage.LDGetMessage.GetMessage(449328)]));
                                        thinkloholderseqnumber.Add("1");
                                        // Remainder units are what was available minus what was
                                        // transferred; with 80 available and 50 needed, the
                                        // entries carry 50 and 30.
                                        TransactionUnits.Add(Convert.ToDouble(objRows[ln]["unitsavailable"]) - tUnits);
                                        // Setting tUnits to 0 stops the loop from taking any more
                                        // of later matched rows for this XML row.
                                        tUnits = 0;

                                    }
                                    else if (Convert.ToDouble(objRows[ln]["unitsavailable"]) == tUnits)
                                    {
                                        customerid.Add(Convert.ToString(dtDataset.Rows[lncount1]["holduseraccount"]));
                                        dealnumber.Add(Convert.ToString(dtDataset.Rows[lncount1]["holdaccttype"]));
                                        holdid.Add(Convert.ToInt32(dtDataset.Rows[lncount1]["holdid"]));
                                        stocksubtype.Add(Convert.ToString(dtDataset.Rows[lncount1]["stocksubtype"]));
                                        stockcertificate.Add(Convert.ToString(dtDataset.Rows[lncount1]["stockcertificate"]));
                                        tstockholderaccountnumber.Add(Convert.ToString(objRows[ln]["stockholderaccountnumber"]));
                                        stockposition.Add(Convert.ToInt32(objRows[ln]["stockposition"]));
                                        holdposition.Add(Convert.ToInt32(objRows[ln]["holdposition"]));
                                        transactiondate.Add(Convert.ToDateTime(objRows[ln][LDMessage.LDGetMessage.GetMessage(1335244)]).ToString(LDMessage.LDGetMessage.GetMessage(2126828)));
                                        tstockdescription.Add(Convert.ToString(objRows[ln]["tstockdescription"]));
                                        terminalnumber.Add(Convert.ToString(objRows[ln]["stocksubtype"]));
                                        beneficiaryholderseqnumber.Add(Convert.ToInt16(dtDataset.Rows[lncount1]["normalholderseqnumber"]));
                                        stockheldprecedence.Add(Convert.ToString(objRows[ln]["StockHeldPrecedence"]));
                                        normalholderseqnumber.Add(Convert.ToInt16(objRows[ln]["normalholderseqnumber"]));
                                        beneficiaryrectypenumber.Add(Convert.ToString(objRows[ln]["beneficiaryrectypenumber"]));
                                        holdacctssiclient.Add(Convert.ToString(objRows[ln]["HoldAcctSSIClient"]));
                                        if (tltransferholdtoBen
                                            && !string.IsNullOrEmpty(Convert.ToString(dtDataset.Rows[lncount1]["stockcert"]))
                                            && !string.IsNullOrEmpty(Convert.ToString(dtDataset.Rows[lncount1]["stockholderaccountnumber"])))
                                        {
                                            executiondate.Add(tdExecutiondate.ToString("yyyyMMdd"));
                                            thinkloaccountnumber.Add(Convert.ToString(dtDataset.Rows[lncount1]["stockcert"]));
                                            thinkloaccounttype.Add(Convert.ToString(dtDataset.Rows[lncount1]["stockholderaccountnumber"]));
                                            thinkloholderseqnumber.Add("1");
                                            // Here the sort sequence follows the XML
                                            // stockholderaccountnumber: six spaces when it starts
                                            // with "88", otherwise the fixed looked-up text.
                                            transfersortsequence.Add(string.IsNullOrWhiteSpace(Convert.ToString(dtDataset.Rows[lncount1]["stockholderaccountnumber"])) ? "      " : Convert.ToString(dtDataset.Rows[lncount1]["stockholderaccountnumber"]).Substring(0, 2) == "88" ? "      " : LDMessage.LDGetMessage.GetMessage(1335884));
                                        }
                                        else
                                        {
                                            executiondate.Add("");
                                            thinkloaccountnumber.Add("5262");
                                            thinkloaccounttype.Add("5262");
                                            thinkloholderseqnumber.Add("21625");
                                            transfersortsequence.Add(string.IsNullOrWhiteSpace(Convert.ToString(objRows[ln]["stocksubtype"])) ? "      " : Convert.ToString(objRows[ln]["stocksubtype"]));
                                        }
                                        TransactionUnits.Add(tUnits);
                                        tUnits = 0;
                                    }
                                    else
                                    {
                                        customerid.Add(Convert.ToString(dtDataset.Rows[lncount1]["holduseraccount"]));
                                        dealnumber.Add(Convert.ToString(dtDataset.Rows[lncount1]["holdaccttype"]));
                                        holdid.Add(Convert.ToInt32(dtDataset.Rows[lncount1]["holdid"]));
                                        stocksubtype.Add(Convert.ToString(dtDataset.Rows[lncount1]["stocksubtype"]));
                                        stockcertificate.Add(Convert.ToString(dtDataset.Rows[lncount1]["stockcertificate"]));
                                        tstockholderaccountnumber.Add(Convert.ToString(objRows[ln]["stockholderaccountnumber"]));
                                        stockposition.Add(Convert.ToInt32(objRows[ln]["stockposition"]));
                                        holdposition.Add(Convert.ToInt32(objRows[ln]["holdposition"]));
                                        transactiondate.Add(Convert.ToDateTime(objRows[ln][LDMessage.LDGetMessage.GetMessage(1335244)]).ToString(LDMessage.LDGetMessage.GetMessage(2126828)));
                                        tstockdescription.Add(Convert.ToString(objRows[ln]["tstockdescription"]));
                                        terminalnumber.Add(Convert.ToString(objRows[ln]["stocksubtype"]));
                                        beneficiaryholderseqnumber.Add(Convert.ToInt16(dtDataset.Rows[lncount1]["normalholderseqnumber"]));
                                        stockheldprecedence.Add(Convert.ToString(objRows[ln]["StockHeldPrecedence"]));
                                        normalholderseqnumber.Add(Convert.ToInt16(objRows[ln]["normalholderseqnumber"]));
                                        beneficiaryrectypenumber.Add(Convert.ToString(objRows[ln]["beneficiaryrectypenumber"]));
                                        holdacctssiclient.Add(Convert.ToString(objRows[ln]["HoldAcctSSIClient"]));
                                        if (tltransferholdtoBen
                                            && !string.IsNullOrEmpty(Convert.ToString(dtDataset.Rows[lncount1]["stockcert"]))
                                            && !string.IsNullOrEmpty(Convert.ToString(dtDataset.Rows[lncount1]["stockholderaccountnumber"])))
                                        {
                                            executiondate.Add(tdExecutiondate.ToString("yyyyMMdd"));
                                            thinkloaccountnumber.Add(Convert.ToString(dtDataset.Rows[lncount1]["stockcert"]));
                                            thinkloaccounttype.Add(Convert.ToString(dtDataset.Rows[lncount1]["stockholderaccountnumber"]));
                                            thinkloholderseqnumber.Add("1");
                                            transfersortsequence.Add(string.IsNullOrWhiteSpace(Convert.ToString(dtDataset.Rows[lncount1]["stockholderaccountnumber"])) ? "      " : Convert.ToString(dtDataset.Rows[lncount1]["stockholderaccountnumber"]).Substring(0, 2) == "88" ? "      " : LDMessage.LDGetMessage.GetMessage(1335884));
                                        }
                                        else
                                        {
                                            executiondate.Add("");
                                            thinkloaccountnumber.Add("5262");
                                            thinkloaccounttype.Add("5262");
                                            thinkloholderseqnumber.Add("21625");
                                            transfersortsequence.Add(string.IsNullOrWhiteSpace(Convert.ToString(objRows[ln]["stocksubtype"])) ? "      " : Convert.ToString(objRows[ln]["stocksubtype"]));
                                        }
                                        TransactionUnits.Add(Convert.ToDouble(objRows[ln]["unitsavailable"]));
                                        tUnits -= Convert.ToDouble(objRows[ln]["unitsavailable"]);

                                    }
                                }
                            }
                        }

                    }
                }

                // Each parameter name matches a :placeholder in the insert statement below.
                OracleParameter stockpositionsetter = new OracleParameter("stockpositionsetter", OracleDbType.NChar);
                OracleParameter holdpositionsetter = new OracleParameter("holdpositionsetter", OracleDbType.NChar);
                OracleParameter customeridsetter = new OracleParameter("customeridsetter", OracleDbType.NChar);
                OracleParameter dealnumbersetter = new OracleParameter("dealnumbersetter", OracleDbType.Char);
                OracleParameter holdidsetter = new OracleParameter("holdidsetter", OracleDbType.NChar);
                OracleParameter stocksubtypesetter = new OracleParameter("stocksubtypesetter", OracleDbType.Char);
                OracleParameter stockcertsetter = new OracleParameter("stockcertsetter", OracleDbType.Char);
                OracleParameter tstockholderaccountnumbersetter = new OracleParameter("tstockholderaccountnumbersetter", OracleDbType.Char);
                OracleParameter TransactionUnitsetter = new OracleParameter("TransactionUnitsetter", OracleDbType.NChar);
                OracleParameter thinkloaccountnumbersetter = new OracleParameter("thinkloaccountnumbersetter", OracleDbType.Char);
                OracleParameter thinkloaccounttypesetter = new OracleParameter("thinkloaccounttypesetter", OracleDbType.Char);
                OracleParameter terminalnumbersetter = new OracleParameter("terminalnumbersetter", OracleDbType.Char);
                OracleParameter transfersortsequencesetter = new OracleParameter("transfersortsequencesetter", OracleDbType.Char);
                OracleParameter normalholderseqnumbersetter = new OracleParameter("normalholderseqnumbersetter", OracleDbType.NChar);
                OracleParameter beneficiaryholderseqnumbersetter = new OracleParameter("beneficiaryholderseqnumbersetter", OracleDbType.NChar);
                OracleParameter stockheldprecedencesetter = new OracleParameter("stockheldprecedencesetter", OracleDbType.Char);
                OracleParameter holdacctssiclientsetter = new OracleParameter("holdacctssiclientsetter", OracleDbType.Char);
                OracleParameter tstockdescriptionsetter = new OracleParameter("tstockdescriptionsetter", OracleDbType.Char);
                OracleParameter executiondatesetter = new OracleParameter("executiondatesetter", OracleDbType.Char);
                OracleParameter transactiondatesetter = new OracleParameter("transactiondatesetter", OracleDbType.Char);
                OracleParameter thinkloholderseqnumbersetter = new OracleParameter("thinkloholderseqnumbersetter", OracleDbType.Char);
                // With no entries, no transaction is started and nothing is written, but the
                // method still returns the success message.
                if (customerid.Count() > 0)
                {

                    lcSqlstatement = "Insert into stocktransfer ";
                    lcSqlstatement += "(FirmNumber, StockPosition, HoldPosition, CustomerID, DealNumber, HoldID, StockSubtype,";
                    lcSqlstatement += "TransactionDate, StockCert, StockholderAccountNumber, UnitsTransfered, ThinkloAccountNumber,";
                    lcSqlstatement += "ThinkloAccountType, TerminalNumber, Sortsequence, NormalholderseqNumber, Beneficiaryholderseqnumber,";
                    lcSqlstatement += "StockHeldPrecedence, HoldAcctSSIClient, StockDescription, ThinkloHolderSeqNumber, Executiondate) ";
                    // The firm number is spliced in once as a quoted literal and so is the same
                    // for every inserted row.
                    lcSqlstatement = lcSqlstatement + "values ('" + QuoteSqlText(loldclasslibrary.gcFirmnumber) + "', ";
                    lcSqlstatement += ":stockpositionsetter, :holdpositionsetter, :customeridsetter, :dealnumbersetter, :holdidsetter,";
                    lcSqlstatement += ":stocksubtypesetter, :transactiondatesetter, :stockcertsetter, :tstockholderaccountnumbersetter,";
                    lcSqlstatement += ":TransactionUnitsetter, :thinkloaccountnumbersetter, :thinkloaccounttypesetter, :terminalnumbersetter,";
                    lcSqlstatement += ":transfersortsequencesetter, :normalholderseqnumbersetter, :beneficiaryholderseqnumbersetter,";
                    lcSqlstatement += ":stockheldprecedencesetter, :holdacctssiclientsetter, :tstockdescriptionsetter,";
                    lcSqlstatement += ":thinkloholderseqnumbersetter, :executiondatesetter)";

                    myCommand.CommandType = CommandType.Text;
                    myCommand.CommandText = lcSqlstatement;

                    // The transaction begins only after all reads are done, so the rollback in the
                    // catch block covers just this insert.
                    myTransaction = loldclasslibrary.gcConn.BeginTransaction();
                    myCommand.Transaction = myTransaction;

                    // Binding by name means the parameters need not be added in the order of their
                    // placeholders.
                    myCommand.BindByName = true;
                    // Every bound array must hold exactly this many elements; the allocation
                    // branches add one value to each bound list per entry, which keeps them the
                    // same length.
                    myCommand.ArrayBindCount = customerid.Count();
                    // Clearing first removes any parameters left on the command, so only this
                    // insert's parameters are bound.
                    myCommand.Parameters.Clear();
                    stockpositionsetter.Value = stockposition.ToArray();
                    holdpositionsetter.Value = holdposition.ToArray();
                    customeridsetter.Value = customerid.ToArray();
                    dealnumbersetter.Value = dealnumber.ToArray();
                    holdidsetter.Value = holdid.ToArray();
                    stocksubtypesetter.Value = stocksubtype.ToArray();
                    transactiondatesetter.Value = transactiondate.ToArray();
                    stockcertsetter.Value = stockcertificate.ToArray();
                    tstockholderaccountnumbersetter.Value = tstockholderaccountnumber.ToArray();
                    TransactionUnitsetter.Value = TransactionUnits.ToArray();
                    thinkloaccountnumbersetter.Value = thinkloaccountnumber.ToArray();
                    thinkloaccounttypesetter.Value = thinkloaccounttype.ToArray();
                    terminalnumbersetter.Value = terminalnumber.ToArray();
                    transfersortsequencesetter.Value = transfersortsequence.ToArray();
                    normalholderseqnumbersetter.Value = normalholderseqnumber.ToArray();
                    beneficiaryholderseqnumbersetter.Value = beneficiaryholderseqnumber.ToArray();
                    stockheldprecedencesetter.Value = stockheldprecedence.ToArray();
                    holdacctssiclientsetter.Value = holdacctssiclient.ToArray();
                    tstockdescriptionsetter.Value = tstockdescription.ToArray();
                    thinkloholderseqnumbersetter.Value = thinkloholderseqnumber.ToArray();
                    executiondatesetter.Value = executiondate.ToArray();
                    myCommand.Parameters.Add(stockpositionsetter);
                    myCommand.Parameters.Add(holdpositionsetter);
                    myCommand.Parameters.Add(customeridsetter);
                    myCommand.Parameters.Add(dealnumbersetter);
                    myCommand.Parameters.Add(holdidsetter);
                    myCommand.Parameters.Add(stocksubtypesetter);
                    myCommand.Parameters.Add(transactiondatesetter);
                    myCommand.Parameters.Add(stockcertsetter);
                    myCommand.Parameters.Add(tstockholderaccountnumbersetter);
                    myCommand.Parameters.Add(TransactionUnitsetter);
                    myCommand.Parameters.Add(thinkloaccountnumbersetter);
                    myCommand.Parameters.Add(thinkloaccounttypesetter);
                    myCommand.Parameters.Add(terminalnumbersetter);
                    myCommand.Parameters.Add(transfersortsequencesetter);
                    myCommand.Parameters.Add(normalholderseqnumbersetter);
                    myCommand.Parameters.Add(beneficiaryholderseqnumbersetter);
                    myCommand.Parameters.Add(stockheldprecedencesetter);
                    myCommand.Parameters.Add(holdacctssiclientsetter);
                    myCommand.Parameters.Add(tstockdescriptionsetter);
                    myCommand.Parameters.Add(thinkloholderseqnumbersetter);
                    myCommand.Parameters.Add(executiondatesetter);
                    // One execution inserts every entry as a separate row, using element i of each
                    // array for row i.
                    int iResult = myCommand.ExecuteNonQuery();

                    // Commit makes all the inserted rows visible together; if the insert throws,
                    // the catch block rolls them back.
                    myTransaction.Commit();
                }
                // The shared connection is closed on success as well, so the caller's next
                // database call must open it again.
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    loldclasslibrary.gcConn.Close();

                // The result is a text fetched by message number, returned whether or not any rows
                // were inserted.
                functionReturnValue = LDMessage.LDGetMessage.GetMessage(1342108);
                return functionReturnValue;
            }
            catch (Exception ex)
            {
                int tiErrorLine = 0;
                // The line number is read from the six characters after the first "Line" in the
                // stack trace. It is 0 when the trace has no "Line" or when "Line" is at the very
                // start. Only the leading digits are read, and text after them is ignored.
                if (Regex.IsMatch(ex.StackTrace, "Line"))
                {
                    if (Regex.Match(ex.StackTrace, "Line").Index > 0)
                        tiErrorLine = Convert.ToInt32("0" + Regex.Match(ex.StackTrace.Substring(ex.StackTrace.IndexOf("Line", 0) + 6), @"^\d{1,9}").Value);
                }
                // The stored error text joins a looked-up prefix, the exception message, a new
                // line, another looked-up text, this method's name and the parsed line number.
                loldclasslibrary.gcErrormessage = LDMessage.LDGetMessage.GetMessage(23276) + ex.Message + Environment.NewLine + LDMessage.LDGetMessage.GetMessage(23323) + MethodBase.GetCurrentMethod().Name + ", Line " + tiErrorLine;
                // The rollback runs only when a transaction was begun and has not already ended,
                // so failures during the reads or the XML parse skip it.
                if (myTransaction != null && myTransaction.Connection != null)
                {
                    myTransaction.Rollback();
                }
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    loldclasslibrary.gcConn.Close();
                // The log entry receives the user id and login address joined into one string.
                loldclasslibrary.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid + loldclasslibrary.gcLoginipaddress, "");
                // Every failure, whatever its cause, reaches the caller as null with
                // gcErrormessage set.
                return null;
            }
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted literal in Oracle SQL or in
        /// a DataTable filter, where both read two quotes as one; for example it's becomes it''s. A
        /// null value is returned as null.
        /// </summary>
        private static string QuoteSqlText(string value)
        {
            if (value == null)
                return value;
            return value.Replace("'", "''");
        }
    }

}
