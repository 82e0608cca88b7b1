/*
 * Reads charge rows from the XML file tcXmlfile and works out each row's chargeable amount from
 * one of two base columns plus two further charge columns. It then writes the results to a new
 * text file in one of two layouts chosen by tnAngleselection. Mode 1 groups consecutive rows that
 * share the value read into lcOrganisationid into vouchers of party, offset and GST lines,
 * numbered from a series row fetched over the session's Oracle connection. Mode 2 writes one
 * detail line for each row with a non-zero amount, with that row's own GST split. Results come
 * back in three places: the file path in tcOutputfile, status or error text in the session's
 * gcErrormessage, and the adjusted rows as the returned table, or null on failure. The session
 * connection must be open on entry and is closed before every return that comes after that first
 * check.
 */
namespace dalvezo
{
    using System;
    using System.Data;
    using System.IO;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Text.RegularExpressions;

    public partial class rel
    {

        /// <summary>
        /// The parameters fall into three groups. The start, end and market dates appear only in
        /// mode 2 lines. Posting values such as the series, exchange, narrations, accounts, journal
        /// date and tnSpecialvallan go into mode 1 voucher lines. Switches such as tnBothside,
        /// tnAngleselection and tnApplygst pick the base column, the layout and the GST handling.
        /// tcOutputfile is the only out value and carries the written file's path on success.
        /// </summary>
        public DataTable Savedpcharges(
            DateTime tdStartdate,
            DateTime tdEnddate,
            Ldcommon.ldclasslibrary loLdcommon,
            int tnDatasessionid,
            DateTime tdMarketdate,
            string tcFilepath,
            string tcSeriescode,
            string tcSeriestag,
            string tcExchcode,
            string tcNarrationline1,
            string tcNarrationline2,
            string tcNarrationline3,
            string tcNarrationline4,
            string tcSpecialjv,
            string tcOffsetaccount,
            DateTime tdJournaldate,
            string tcSpecialbooktypecode,
            int tnSpecialvallan,
            int tnBothside,
            int tnAngleselection,
            out string tcOutputfile,
            string tcCgstoffsetaccount,
            string tcSgstoffsetaccount,
            string tcIgstoffsetaccount,
            string tcUgstoffsetaccount,
            int tnApplygst,
            string tcServicestate,
            int tnPickupMastersetting,
            string tcXmlfile
        )
        {
            // lcSql is declared and set before the try so the catch block can log the last query
            // text; it stays empty when a failure happens before the first series query is built.
            string lcSql = string.Empty;
            DataTable loData;
            string lcFolder;
            bool llCreated;
            DataTable loSeries;
            StreamWriter loJournalwriter;
            StreamWriter loDetailwriter;
            string lcJournalfile;
            string lcCompanycode;
            string lcOrganisationid;
            int lnSessionid;
            string lcVoucherno;
            double lnOffsetamount;
            double lnPartyamount;
            double lnTaxamount;
            double lnCgstamount;
            double lnSgstamount;
            double lnIgstamount;
            double lnUgstamount;
            double lnCgstrate;
            double lnSgstrate;
            double lnIgstrate;
            double lnUgstrate;
            double lnMinimumamount;
            int lnRow;
            int lnCurrentvalue;
            string lcVouchernumber;
            int lnLastvalue;
            string lcLastnumber;
            string lcDetailfile;
            int lnIndex;
            double lnRowcgst;
            double lnRowsgst;
            double lnRowigst;
            double lnRowugst;
            string lcWhere;
            DataTable loResult;
            DateTime ldNow;
            string[] laParts;

            try
            {
                // Clearing tcOutputfile first satisfies the out rule for every early return below,
                // so a caller sees a path only from a run that reaches its output step.
                tcOutputfile = null;
                loData = new DataTable();
                // The connection must already be open on entry. This is the one failure exit that
                // leaves the connection as found, since nothing is open to close.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = Encoding.UTF8.GetString(Convert.FromBase64String("S2llbWFPcGVuQ29ubmVjdGlvbg=="));
                    return null;
                }
                // Only a 32-bit process on a 64-bit system is stopped here, after the connection
                // is closed; on a 32-bit system the check is skipped.
                if (Environment.Is64BitOperatingSystem)
                {
                    if (!Environment.Is64BitProcess)
                    {
                        loLdcommon.gcErrormessage = Encoding.UTF8.GetString(Convert.FromBase64String("QXBwbGljYXRpb24gaXMgYSAzMiBiaXQgQXBwbGljYXRpb24uIFBsZWFzZSBjb250YWN0IHRlY2hub2xvZ3kgdGVhbS4="));
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }
                }
                // A blank or whitespace-only tcFilepath selects the system temp folder. A null
                // tcFilepath makes Trim throw, which ends in the catch block with a null result.
                if (tcFilepath.Trim() == "")
                {
                    lcFolder = Path.GetTempPath();
                }
                else
                {
                    // A non-blank folder is used trimmed. It is later joined to the file name by
                    // plain concatenation with no separator added, whereas Path.GetTempPath
                    // already ends in one.
                    lcFolder = tcFilepath.Trim();
                }
                // Createdirectory on the session decides whether output can go ahead. On false the
                // method closes the connection and returns null without setting gcErrormessage
                // itself.
                llCreated = loLdcommon.Createdirectory(lcFolder);
                if (!llCreated)
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                // The file is checked before reading, so a missing file produces a message that
                // names the path rather than an exception.
                if (!File.Exists(tcXmlfile))
                {
                    loLdcommon.gcErrormessage = Encoding.UTF8.GetString(Convert.FromBase64String("WE1MIGZpbGUgV2l0aCBuYW1lICA=")) + tcXmlfile + Encoding.UTF8.GetString(Convert.FromBase64String("IGRuZSBub3QgZXhpc3RzIGZvciB0aGlzIGV4Y2hhbmdlIGZvciB0aGlzIHNlcmllcwo="));
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                // DataTable.ReadXml into a table with no columns needs the file to carry its own
                // schema, and without one it throws into the catch block. Every column the code
                // reads or writes below must exist in that schema, or the row indexer throws the
                // same way.
                loData.ReadXml(tcXmlfile);
                // An XML file with no rows counts as a failure: nothing is written, the connection
                // is closed and null comes back.
                if (loData.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = Encoding.UTF8.GetString(Convert.FromBase64String("Tm8gUmVjb3JkcyBmb3IgUHJvY2Vzcw=="));
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                // The table name travels with the data, since DefaultView.ToTable at the end
                // builds the returned table under the source table's name.
                loData.TableName = Encoding.UTF8.GetString(Convert.FromBase64String("dDU0OWh0bWw="));
                loSeries = new DataTable();
                // Both writers start null so the series-failure exits can test and close whichever
                // was opened; each mode opens only its own writer.
                loJournalwriter = null;
                loDetailwriter = null;
                // Mode 1 builds voucher lines from groups of rows, and mode 2 further down writes
                // one line per row. Any other value writes no file and leaves tcOutputfile null,
                // but still closes the connection and returns the table as read.
                if (tnAngleselection == 1)
                {
                    ldNow = DateTime.Now;
                    // The journal file name joins the folder, a fixed prefix, the current local
                    // time in a fixed format and a fixed extension. StreamWriter creates the file,
                    // or overwrites one that already has that name.
                    lcJournalfile = lcFolder + Encoding.UTF8.GetString(Convert.FromBase64String("cGxhdGZvcm1fY2hhcmdlc19maW5hbA==")) + ldNow.ToString(Encoding.UTF8.GetString(Convert.FromBase64String("eXlNTWRkSG1z"))) + Encoding.UTF8.GetString(Convert.FromBase64String("LnRzdg=="));
                    loJournalwriter = new StreamWriter(lcJournalfile);
                    // These accumulators hold one group at a time. lcOrganisationid starts empty,
                    // so the very first row always opens a group, and no lines are written before
                    // it.
                    lcCompanycode = string.Empty;
                    lcOrganisationid = string.Empty;
                    lnSessionid = 0;
                    lcVoucherno = string.Empty;
                    lnOffsetamount = 0.0;
                    lnPartyamount = 0.0;
                    lnTaxamount = 0.0;
                    lnCgstamount = 0.0;
                    lnSgstamount = 0.0;
                    lnIgstamount = 0.0;
                    lnUgstamount = 0.0;
                    // The four rates start at zero and are set only when tnApplygst is 1. With any
                    // other value every GST amount stays zero, so no GST lines are written in this
                    // mode.
                    lnCgstrate = 0.0;
                    lnSgstrate = 0.0;
                    lnIgstrate = 0.0;
                    lnUgstrate = 0.0;
                    lnMinimumamount = 0.0;
                    lnRow = 0;
                    // Rows are walked in file order and grouped by runs of equal values in the
                    // column read into lcOrganisationid. The same value split across two runs
                    // therefore produces two vouchers, so rows must arrive already ordered by that
                    // value to get one voucher each.
                    while (lnRow <= (loData.Rows.Count - 1))
                    {
                        // A group ends when this row's value differs from the one tracked, or when
                        // the tracked value is empty, so every row with an empty value starts a
                        // group of its own.
                        if ((lcOrganisationid != Convert.ToString(loData.Rows[lnRow][Encoding.UTF8.GetString(Convert.FromBase64String("dGNVVG9Mb3JnYW5pemF0aW9uYWxfaWQ="))])) || string.IsNullOrEmpty(lcOrganisationid))
                        {
                            // The finished group is written only when its party total is non-zero;
                            // a group whose amounts sum to exactly zero writes no lines at all.
                            if (lnPartyamount != 0.0)
                            {
                                // Clearing loSeries first makes sure the row read below comes from
                                // this query alone and not from an earlier group's lookup.
                                loSeries.Clear();
                                // The series query is rebuilt for every group from the session's
                                // gcFirmnumber and gcFinancialyear plus the two series values.
                                // Single quotes in tcSeriescode and tcSeriestag are doubled before
                                // they are joined in.
                                lcSql = Encoding.UTF8.GetString(Convert.FromBase64String("c2VsZWN0IGJvb2tfbnVtYmVyIGZyb20gc2FtdmVyLmNvbXBhbnltYXN0ZXIgd2hlcmUgY29tcGFueV9jb2RlID0g")) + loLdcommon.gcFirmnumber + Encoding.UTF8.GetString(Convert.FromBase64String("IGFuZCBpc190cmFuc2FjdGlvbl9ib29rID0gMQ=="));
                                laParts = new string[8];
                                laParts[0] = lcSql;
                                laParts[1] = Encoding.UTF8.GetString(Convert.FromBase64String("IGFuZCBmaW5hbmNpYWxfeWVhciA9ICc="));
                                laParts[2] = loLdcommon.gcFinancialyear;
                                laParts[3] = Encoding.UTF8.GetString(Convert.FromBase64String("JyBhbmQgc2VyaWVzY29kZSA9ICc="));
                                laParts[4] = tcSeriescode.Replace("'", "''");
                                laParts[5] = Encoding.UTF8.GetString(Convert.FromBase64String("JyBhbmQgc2VyaWVzY29kZSA9ICc="));
                                laParts[6] = tcSeriestag.Replace("'", "''");
                                laParts[7] = Encoding.UTF8.GetString(Convert.FromBase64String("Jw=="));
                                lcSql = string.Concat(laParts);
                                // The adapter is stored on the session's moDataadapter, replacing
                                // whatever it held. Fill runs on the already open connection and
                                // leaves it open.
                                loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(
                                    lcSql,
                                    loLdcommon.gcConn
                                );
                                loLdcommon.moDataadapter.Fill(loSeries);
                                // A missing series row stops the whole run. Both writers and the
                                // connection are closed, any journal lines already written stay in
                                // the file on disk, tcOutputfile stays null, and null is returned.
                                if (loSeries.Rows.Count == 0)
                                {
                                    if (loJournalwriter != null)
                                    {
                                        loJournalwriter.Close();
                                    }
                                    if (loDetailwriter != null)
                                    {
                                        loDetailwriter.Close();
                                    }
                                    loLdcommon.gcErrormessage = Encoding.UTF8.GetString(Convert.FromBase64String("Tm8gZmluYW5jaWFsIHllYXIgb3IgU2VyaWVzIHJlZmVyZW5jZSBmb3VuZA=="));
                                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                                    {
                                        loLdcommon.gcConn.Close();
                                    }
                                    return null;
                                }
                                else
                                {
                                    // The voucher number is the series row's stored value minus
                                    // one, so a stored 1234 gives 1233. Nothing in this method
                                    // writes the series row back, so every group in one run gets
                                    // the same number unless the stored value changes between
                                    // queries.
                                    lnCurrentvalue = Convert.ToInt32(loSeries.Rows[0][Encoding.UTF8.GetString(Convert.FromBase64String("Y3VycmVudHZhbHVl"))]);
                                    lcVouchernumber = (lnCurrentvalue - 1).ToString().Trim();
                                    // The voucher id is a fixed prefix, then tcSeriescode padded
                                    // with spaces to five characters, then the number padded with
                                    // zeros to seven. Series AB and number 1233 give the prefix
                                    // followed by AB, three spaces and 0001233. Padding never
                                    // shortens, so a longer code or number widens the id.
                                    lcVoucherno = Encoding.UTF8.GetString(Convert.FromBase64String("UE1BQ0hBUkdFUw==")) + tcSeriescode.PadRight(5, ' ') + lcVouchernumber.PadLeft(7, '0');
                                    // GST is worked out once per group on the party total, not per
                                    // row, and each part is rounded to two places with
                                    // Math.Round's default half-to-even rule. For example, a total
                                    // of 50 with rates 9, 9, 0 and 0 gives CGST 4.5, SGST 4.5, and
                                    // zero for the other two.
                                    lnCgstamount += Math.Round((lnPartyamount * lnCgstrate) / 100.0, 2);
                                    lnSgstamount += Math.Round((lnPartyamount * lnSgstrate) / 100.0, 2);
                                    lnIgstamount += Math.Round((lnPartyamount * lnIgstrate) / 100.0, 2);
                                    lnUgstamount += Math.Round((lnPartyamount * lnUgstrate) / 100.0, 2);
                                    // The four amounts were reset to zero when the group opened,
                                    // so lnTaxamount here is just this group's GST parts added
                                    // together: 4.5 + 4.5 + 0 + 0 gives 9.
                                    lnTaxamount += lnCgstamount + lnSgstamount + lnIgstamount + lnUgstamount;
                                    // A voucher line is 30 pieces: fifteen fields, each followed
                                    // by the same fixed string, so the line also ends with it. The
                                    // fields are the voucher id, journal date, exchange,
                                    // tnSpecialvallan, book type, company, tcSpecialjv, account,
                                    // amount, four narrations, session id and tnApplygst.
                                    string[] laPartyline = new string[30];
                                    laPartyline[0] = lcVoucherno;
                                    laPartyline[1] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                    laPartyline[2] = tdJournaldate.ToString(Encoding.UTF8.GetString(Convert.FromBase64String("ZGQtTU1NLXl5eXk=")));
                                    laPartyline[3] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                    laPartyline[4] = tcExchcode;
                                    laPartyline[5] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                    laPartyline[6] = tnSpecialvallan.ToString();
                                    laPartyline[7] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                    laPartyline[8] = tcSpecialbooktypecode;
                                    laPartyline[9] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                    // lcCompanycode and lnSessionid still hold the values of the
                                    // finished group's last row here, because the new row's values
                                    // are read only after this flush.
                                    laPartyline[10] = lcCompanycode;
                                    laPartyline[11] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                    laPartyline[12] = tcSpecialjv;
                                    laPartyline[13] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                    // The party line posts to the finished group's own value from
                                    // the column read into lcOrganisationid, which has not yet
                                    // moved on to the new row.
                                    laPartyline[14] = lcOrganisationid;
                                    laPartyline[15] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                    // The party line carries the charges plus their GST, so the
                                    // example above gives 50 + 9 = 59. Double's ToString uses the
                                    // current culture, so the decimal mark written follows the
                                    // machine's settings.
                                    laPartyline[16] = Math.Round((lnPartyamount + lnTaxamount), 2).ToString();
                                    laPartyline[17] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                    laPartyline[18] = tcNarrationline1;
                                    laPartyline[19] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                    laPartyline[20] = tcNarrationline2;
                                    laPartyline[21] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                    laPartyline[22] = tcNarrationline3;
                                    laPartyline[23] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                    laPartyline[24] = tcNarrationline4;
                                    laPartyline[25] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                    laPartyline[26] = lnSessionid.ToString();
                                    laPartyline[27] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                    laPartyline[28] = Convert.ToString(tnApplygst);
                                    laPartyline[29] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                    loJournalwriter.WriteLine(string.Concat(laPartyline));
                                    // The offset line mirrors the party total before GST, since
                                    // every amount added to lnPartyamount in the row loop is added
                                    // to lnOffsetamount too. In the example it carries 50 against
                                    // tcOffsetaccount.
                                    if (lnOffsetamount != 0.0)
                                    {
                                        string[] laOffsetline = new string[30];
                                        laOffsetline[0] = lcVoucherno;
                                        laOffsetline[1] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laOffsetline[2] = tdJournaldate.ToString(Encoding.UTF8.GetString(Convert.FromBase64String("ZGQtTU1NLXl5eXk=")));
                                        laOffsetline[3] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laOffsetline[4] = tcExchcode;
                                        laOffsetline[5] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laOffsetline[6] = tnSpecialvallan.ToString();
                                        laOffsetline[7] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laOffsetline[8] = tcSpecialbooktypecode;
                                        laOffsetline[9] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laOffsetline[10] = lcCompanycode;
                                        laOffsetline[11] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laOffsetline[12] = tcSpecialjv;
                                        laOffsetline[13] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laOffsetline[14] = tcOffsetaccount;
                                        laOffsetline[15] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laOffsetline[16] = Math.Round(lnOffsetamount, 2).ToString();
                                        laOffsetline[17] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laOffsetline[18] = tcNarrationline1;
                                        laOffsetline[19] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laOffsetline[20] = tcNarrationline2;
                                        laOffsetline[21] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laOffsetline[22] = tcNarrationline3;
                                        laOffsetline[23] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laOffsetline[24] = tcNarrationline4;
                                        laOffsetline[25] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laOffsetline[26] = lnSessionid.ToString();
                                        laOffsetline[27] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laOffsetline[28] = Convert.ToString(tnApplygst);
                                        laOffsetline[29] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        loJournalwriter.WriteLine(string.Concat(laOffsetline));
                                    }
                                    // Each GST part gets its own line against its own offset
                                    // account, written only when that part is non-zero. With rates
                                    // 9, 9, 0 and 0, the CGST and SGST lines are written and the
                                    // IGST and UGST lines are not.
                                    if (lnCgstamount != 0.0)
                                    {
                                        string[] laCgstline = new string[30];
                                        laCgstline[0] = lcVoucherno;
                                        laCgstline[1] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laCgstline[2] = tdJournaldate.ToString(Encoding.UTF8.GetString(Convert.FromBase64String("ZGQtTU1NLXl5eXk=")));
                                        laCgstline[3] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laCgstline[4] = tcExchcode;
                                        laCgstline[5] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laCgstline[6] = tnSpecialvallan.ToString();
                                        laCgstline[7] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laCgstline[8] = tcSpecialbooktypecode;
                                        laCgstline[9] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laCgstline[10] = lcCompanycode;
                                        laCgstline[11] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laCgstline[12] = tcSpecialjv;
                                        laCgstline[13] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        // This line posts to tcCgstoffsetaccount; every other
                                        // field matches the party line of the same voucher.
                                        laCgstline[14] = tcCgstoffsetaccount;
                                        laCgstline[15] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laCgstline[16] = Math.Round(lnCgstamount, 2).ToString();
                                        laCgstline[17] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laCgstline[18] = tcNarrationline1;
                                        laCgstline[19] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laCgstline[20] = tcNarrationline2;
                                        laCgstline[21] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laCgstline[22] = tcNarrationline3;
                                        laCgstline[23] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laCgstline[24] = tcNarrationline4;
                                        laCgstline[25] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laCgstline[26] = lnSessionid.ToString();
                                        laCgstline[27] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laCgstline[28] = Convert.ToString(tnApplygst);
                                        laCgstline[29] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        loJournalwriter.WriteLine(string.Concat(laCgstline));
                                    }
                                    // The SGST line uses the same layout and posts to
                                    // tcSgstoffsetaccount.
                                    if (lnSgstamount != 0.0)
                                    {
                                        string[] laSgstline = new string[30];
                                        laSgstline[0] = lcVoucherno;
                                        laSgstline[1] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laSgstline[2] = tdJournaldate.ToString(Encoding.UTF8.GetString(Convert.FromBase64String("ZGQtTU1NLXl5eXk=")));
                                        laSgstline[3] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laSgstline[4] = tcExchcode;
                                        laSgstline[5] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laSgstline[6] = tnSpecialvallan.ToString();
                                        laSgstline[7] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laSgstline[8] = tcSpecialbooktypecode;
                                        laSgstline[9] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laSgstline[10] = lcCompanycode;
                                        laSgstline[11] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laSgstline[12] = tcSpecialjv;
                                        laSgstline[13] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        // The SGST line's account is the only field besides the
                                        // amount that differs from the CGST line.
                                        laSgstline[14] = tcSgstoffsetaccount;
                                        laSgstline[15] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laSgstline[16] = Math.Round(lnSgstamount, 2).ToString();
                                        laSgstline[17] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laSgstline[18] = tcNarrationline1;
                                        laSgstline[19] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laSgstline[20] = tcNarrationline2;
                                        laSgstline[21] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laSgstline[22] = tcNarrationline3;
                                        laSgstline[23] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laSgstline[24] = tcNarrationline4;
                                        laSgstline[25] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laSgstline[26] = lnSessionid.ToString();
                                        laSgstline[27] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laSgstline[28] = Convert.ToString(tnApplygst);
                                        laSgstline[29] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        loJournalwriter.WriteLine(string.Concat(laSgstline));
                                    }
                                    // The IGST line is written only when the group's IGST rate
                                    // produced a non-zero amount after rounding.
                                    if (lnIgstamount != 0.0)
                                    {
                                        string[] laIgstline = new string[30];
                                        laIgstline[0] = lcVoucherno;
                                        laIgstline[1] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laIgstline[2] = tdJournaldate.ToString(Encoding.UTF8.GetString(Convert.FromBase64String("ZGQtTU1NLXl5eXk=")));
                                        laIgstline[3] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laIgstline[4] = tcExchcode;
                                        laIgstline[5] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laIgstline[6] = tnSpecialvallan.ToString();
                                        laIgstline[7] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laIgstline[8] = tcSpecialbooktypecode;
                                        laIgstline[9] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laIgstline[10] = lcCompanycode;
                                        laIgstline[11] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laIgstline[12] = tcSpecialjv;
                                        laIgstline[13] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        // The IGST amount goes to tcIgstoffsetaccount.
                                        laIgstline[14] = tcIgstoffsetaccount;
                                        laIgstline[15] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laIgstline[16] = Math.Round(lnIgstamount, 2).ToString();
                                        laIgstline[17] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laIgstline[18] = tcNarrationline1;
                                        laIgstline[19] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laIgstline[20] = tcNarrationline2;
                                        laIgstline[21] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laIgstline[22] = tcNarrationline3;
                                        laIgstline[23] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laIgstline[24] = tcNarrationline4;
                                        laIgstline[25] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laIgstline[26] = lnSessionid.ToString();
                                        laIgstline[27] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laIgstline[28] = Convert.ToString(tnApplygst);
                                        laIgstline[29] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        loJournalwriter.WriteLine(string.Concat(laIgstline));
                                    }
                                    // The UGST line is the last of the voucher, so one voucher's
                                    // lines always come out in the order party, offset, CGST,
                                    // SGST, IGST, UGST.
                                    if (lnUgstamount != 0.0)
                                    {
                                        string[] laUgstline = new string[30];
                                        laUgstline[0] = lcVoucherno;
                                        laUgstline[1] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laUgstline[2] = tdJournaldate.ToString(Encoding.UTF8.GetString(Convert.FromBase64String("ZGQtTU1NLXl5eXk=")));
                                        laUgstline[3] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laUgstline[4] = tcExchcode;
                                        laUgstline[5] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laUgstline[6] = tnSpecialvallan.ToString();
                                        laUgstline[7] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laUgstline[8] = tcSpecialbooktypecode;
                                        laUgstline[9] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laUgstline[10] = lcCompanycode;
                                        laUgstline[11] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laUgstline[12] = tcSpecialjv;
                                        laUgstline[13] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laUgstline[14] = tcUgstoffsetaccount;
                                        laUgstline[15] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laUgstline[16] = Math.Round(lnUgstamount, 2).ToString();
                                        laUgstline[17] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laUgstline[18] = tcNarrationline1;
                                        laUgstline[19] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laUgstline[20] = tcNarrationline2;
                                        laUgstline[21] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laUgstline[22] = tcNarrationline3;
                                        laUgstline[23] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laUgstline[24] = tcNarrationline4;
                                        laUgstline[25] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laUgstline[26] = lnSessionid.ToString();
                                        laUgstline[27] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        laUgstline[28] = Convert.ToString(tnApplygst);
                                        laUgstline[29] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                                        loJournalwriter.WriteLine(string.Concat(laUgstline));
                                    }
                                }
                            }
                            // The totals are reset for the group that starts at this row; the
                            // previous group has already been written or, with a zero party total,
                            // dropped.
                            lnOffsetamount = 0.0;
                            lcCompanycode = Convert.ToString(loData.Rows[lnRow][Encoding.UTF8.GetString(Convert.FromBase64String("Y29tcGFueV9jb2Rl"))]);
                            lnPartyamount = 0.0;
                            lnTaxamount = 0.0;
                            lnCgstamount = 0.0;
                            lnSgstamount = 0.0;
                            lnIgstamount = 0.0;
                            lnUgstamount = 0.0;
                            // Rates are read from the first row of each group only, so rates on
                            // later rows of the same group do not change that group's GST.
                            if (tnApplygst == 1)
                            {
                                lnCgstrate = Convert.ToDouble(loData.Rows[lnRow][Encoding.UTF8.GetString(Convert.FromBase64String("Y2dzdF9wZXJjZW50YWdl"))]);
                                lnSgstrate = Convert.ToDouble(loData.Rows[lnRow][Encoding.UTF8.GetString(Convert.FromBase64String("c2dzdF9wZXJjZW50YWdl"))]);
                                lnIgstrate = Convert.ToDouble(loData.Rows[lnRow][Encoding.UTF8.GetString(Convert.FromBase64String("aWdzdF9wZXJjZW50YWdl"))]);
                                lnUgstrate = Convert.ToDouble(loData.Rows[lnRow][Encoding.UTF8.GetString(Convert.FromBase64String("dWdzdF9wZXJjZW50YWdl"))]);
                            }
                            lcOrganisationid = Convert.ToString(loData.Rows[lnRow][Encoding.UTF8.GetString(Convert.FromBase64String("dGNVVG9Mb3JnYW5pemF0aW9uYWxfaWQ="))]);
                        }
                        // These per-row reads overwrite the tracked values on every row, so at the
                        // next flush they describe the group's last row.
                        lcOrganisationid = Convert.ToString(loData.Rows[lnRow][Encoding.UTF8.GetString(Convert.FromBase64String("dGNVVG9Mb3JnYW5pemF0aW9uYWxfaWQ="))]);
                        lcCompanycode = Convert.ToString(loData.Rows[lnRow][Encoding.UTF8.GetString(Convert.FromBase64String("Y29tcGFueV9jb2Rl"))]);
                        lnSessionid = Convert.ToInt32(loData.Rows[lnRow][Encoding.UTF8.GetString(Convert.FromBase64String("bkRhdGFTRXNzaW9uSWQ="))]);
                        // The minimum is read per row and applies only to that row's own computed
                        // amount, never to the group total.
                        lnMinimumamount = Convert.ToDouble(loData.Rows[lnRow][Encoding.UTF8.GetString(Convert.FromBase64String("bk1pbmltdW1hbW91bnRmb3Jlc2NhbGF0aW9u"))]);
                        // tnBothside picks which of two charge columns is the row's base amount: 1
                        // takes one column and any other value takes the other.
                        if (tnBothside == 1)
                        {
                            lnPartyamount += Convert.ToDouble(loData.Rows[lnRow][Encoding.UTF8.GetString(Convert.FromBase64String("YmNvbG91bnRvZmJyb2tlcmNoYXJnZQ=="))]);
                            // The base amount is copied into the row's computed-amount column,
                            // replacing what the XML held there; the returned table shows these
                            // computed values.
                            loData.Rows[lnRow][Encoding.UTF8.GetString(Convert.FromBase64String("bmFtb3VudGZvcmVzY2FsYXRpb24="))] = loData.Rows[lnRow][Encoding.UTF8.GetString(Convert.FromBase64String("YmNvbG91bnRvZmJyb2tlcmNoYXJnZQ=="))];
                            lnOffsetamount += Convert.ToDouble(loData.Rows[lnRow][Encoding.UTF8.GetString(Convert.FromBase64String("YmNvbG91bnRvZmJyb2tlcmNoYXJnZQ=="))]);
                        }
                        else
                        {
                            // Any value other than 1 reads the other base column in the same way,
                            // adding it to both totals and copying it into the computed-amount
                            // column.
                            lnPartyamount += Convert.ToDouble(loData.Rows[lnRow][Encoding.UTF8.GetString(Convert.FromBase64String("dM<PhoneNumber>dCount</PhoneNumber>mJyb2tlcmNoYXJnZQ"))]);
                            loData.Rows[lnRow][Encoding.UTF8.GetString(Convert.FromBase64String("bmFtb3VudGZvcmVzY2FsYXRpb24="))] = loData.Rows[lnRow][Encoding.UTF8.GetString(Convert.FromBase64String("dM<PhoneNumber>dCount</PhoneNumber>mJyb2tlcmNoYXJnZQ=="))];
                            lnOffsetamount += Convert.ToDouble(loData.Rows[lnRow][Encoding.UTF8.GetString(Convert.FromBase64String("dM<PhoneNumber>dCount</PhoneNumber>mJyb2tlcmNoYXJnZQ=="))]);
                        }
                        // Two further charge columns are added to the party total on top of the
                        // base.
                        lnPartyamount += Convert.ToDouble(loData.Rows[lnRow][Encoding.UTF8.GetString(Convert.FromBase64String("dGF4b250cmFuY2hhcmdl"))]) + Convert.ToDouble(loData.Rows[lnRow][Encoding.UTF8.GetString(Convert.FromBase64String("c3RhcER1dHljaGFyZ2U="))]);
                        // The computed-amount column becomes the base plus the two further
                        // charges, so a base of 40 with 3 and 2 gives 45.
                        loData.Rows[lnRow][Encoding.UTF8.GetString(Convert.FromBase64String("bmFtb3VudGZvcmVzY2FsYXRpb24="))] = Convert.ToDouble(loData.Rows[lnRow][Encoding.UTF8.GetString(Convert.FromBase64String("bmFtb3VudGZvcmVzY2FsYXRpb24="))]) + Convert.ToDouble(loData.Rows[lnRow][Encoding.UTF8.GetString(Convert.FromBase64String("dGF4b250cmFuY2hhcmdl"))]) + Convert.ToDouble(loData.Rows[lnRow][Encoding.UTF8.GetString(Convert.FromBase64String("c3RhcER1dHljaGFyZ2U="))]);
                        // A non-zero computed amount below the row's minimum is raised to that
                        // minimum; a row at exactly zero stays at zero and adds no top-up.
                        if (Convert.ToDouble(loData.Rows[lnRow][Encoding.UTF8.GetString(Convert.FromBase64String("bmFtb3VudGZvcmVzY2FsYXRpb24="))]) < lnMinimumamount)
                        {
                            if (Convert.ToDouble(loData.Rows[lnRow][Encoding.UTF8.GetString(Convert.FromBase64String("bmFtb3VudGZvcmVzY2FsYXRpb24="))]) != 0.0)
                            {
                                // The same top-up goes to both totals. With a minimum of 50 and a
                                // computed 45, both totals gain 5 and the row is stored as 50.
                                lnPartyamount += (lnMinimumamount - Convert.ToDouble(loData.Rows[lnRow][Encoding.UTF8.GetString(Convert.FromBase64String("bmFtb3VudGZvcmVzY2FsYXRpb24="))]));
                                lnOffsetamount += (lnMinimumamount - Convert.ToDouble(loData.Rows[lnRow][Encoding.UTF8.GetString(Convert.FromBase64String("bmFtb3VudGZvcmVzY2FsYXRpb24="))]));
                                loData.Rows[lnRow][Encoding.UTF8.GetString(Convert.FromBase64String("bmFtb3VudGZvcmVzY2FsYXRpb24="))] = lnMinimumamount;
                            }
                        }
                        // The two further charges reach the offset total only here, after the
                        // top-up, which brings this row's offset share level with its party share:
                        // 40 + 5 + 5 = 50 on both sides.
                        lnOffsetamount += Convert.ToDouble(loData.Rows[lnRow][Encoding.UTF8.GetString(Convert.FromBase64String("dGF4b250cmFuY2hhcmdl"))]) + Convert.ToDouble(loData.Rows[lnRow][Encoding.UTF8.GetString(Convert.FromBase64String("c3RhcER1dHljaGFyZ2U="))]);
                        lnRow++;
                    }
                    // The last group is never followed by a row with a new value, so it is flushed
                    // here after the loop, by the same steps used inside it.
                    if (lnPartyamount != 0.0)
                    {
                        loSeries.Clear();
                        // The query is built the same way as inside the loop, from the same
                        // session values and the same quote-doubled series codes.
                        lcSql = Encoding.UTF8.GetString(Convert.FromBase64String("c2VsZWN0IGJvb2tfbnVtYmVyIGZyb20gc2FtdmVyLmNvbXBhbnltYXN0ZXIgd2hlcmUgY29tcGFueV9jb2RlID0g")) + loLdcommon.gcFirmnumber + Encoding.UTF8.GetString(Convert.FromBase64String("IGFuZCBpc190cmFuc2FjdGlvbl9ib29rID0gMQ=="));
                        string[] laQuery = new string[8];
                        laQuery[0] = lcSql;
                        laQuery[1] = Encoding.UTF8.GetString(Convert.FromBase64String("IGFuZCBmaW5hbmNpYWxfeWVhciA9ICc="));
                        laQuery[2] = loLdcommon.gcFinancialyear;
                        laQuery[3] = Encoding.UTF8.GetString(Convert.FromBase64String("JyBhbmQgc2VyaWVzY29kZSA9ICc="));
                        laQuery[4] = tcSeriescode.Replace("'", "''");
                        laQuery[5] = Encoding.UTF8.GetString(Convert.FromBase64String("JyBhbmQgc2VyaWVzY29kZSA9ICc="));
                        laQuery[6] = tcSeriestag.Replace("'", "''");
                        laQuery[7] = Encoding.UTF8.GetString(Convert.FromBase64String("Jw=="));
                        lcSql = string.Concat(laQuery);
                        loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(
                            lcSql,
                            loLdcommon.gcConn
                        );
                        loLdcommon.moDataadapter.Fill(loSeries);
                        // A missing series row fails the run here too, with the same cleanup:
                        // writers and connection closed, null returned, the partial journal left
                        // on disk.
                        if (loSeries.Rows.Count == 0)
                        {
                            if (loJournalwriter != null)
                            {
                                loJournalwriter.Close();
                            }
                            if (loDetailwriter != null)
                            {
                                loDetailwriter.Close();
                            }
                            loLdcommon.gcErrormessage = Encoding.UTF8.GetString(Convert.FromBase64String("Tm8gZmluYW5jaWFsIHllYXIgb3IgU2VyaWVzIHJlZmVyZW5jZSBmb3VuZA=="));
                            if (loLdcommon.gcConn.State == ConnectionState.Open)
                            {
                                loLdcommon.gcConn.Close();
                            }
                            return null;
                        }
                        // The final voucher number follows the same rule: the stored value minus
                        // one, zero-padded to seven digits after the space-padded series code.
                        lnLastvalue = Convert.ToInt32(loSeries.Rows[0][Encoding.UTF8.GetString(Convert.FromBase64String("Y3VycmVudHZhbHVl"))]);
                        lcLastnumber = (lnLastvalue - 1).ToString().Trim();
                        lcVoucherno = Encoding.UTF8.GetString(Convert.FromBase64String("UE1BQ0hBUkdFUw==")) + tcSeriescode.PadRight(5, ' ') + lcLastnumber.PadLeft(7, '0');
                        // GST for the final group is worked out on its party total, each part
                        // rounded to two places, exactly as for earlier groups.
                        lnCgstamount += Math.Round((lnPartyamount * lnCgstrate) / 100.0, 2);
                        lnSgstamount += Math.Round((lnPartyamount * lnSgstrate) / 100.0, 2);
                        lnIgstamount += Math.Round((lnPartyamount * lnIgstrate) / 100.0, 2);
                        lnUgstamount += Math.Round((lnPartyamount * lnUgstrate) / 100.0, 2);
                        lnTaxamount += lnCgstamount + lnSgstamount + lnIgstamount + lnUgstamount;
                        string[] laPartyline = new string[30];
                        laPartyline[0] = lcVoucherno;
                        laPartyline[1] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laPartyline[2] = tdJournaldate.ToString(Encoding.UTF8.GetString(Convert.FromBase64String("ZGQtTU1NLXl5eXk=")));
                        laPartyline[3] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laPartyline[4] = tcExchcode;
                        laPartyline[5] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laPartyline[6] = tnSpecialvallan.ToString();
                        laPartyline[7] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laPartyline[8] = tcSpecialbooktypecode;
                        laPartyline[9] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laPartyline[10] = lcCompanycode;
                        laPartyline[11] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laPartyline[12] = tcSpecialjv;
                        laPartyline[13] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laPartyline[14] = lcOrganisationid;
                        laPartyline[15] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        // The final party line carries the group total plus GST and posts to the
                        // last value read into lcOrganisationid.
                        laPartyline[16] = Math.Round(lnPartyamount + lnTaxamount, 2).ToString();
                        laPartyline[17] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laPartyline[18] = tcNarrationline1;
                        laPartyline[19] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laPartyline[20] = tcNarrationline2;
                        laPartyline[21] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laPartyline[22] = tcNarrationline3;
                        laPartyline[23] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laPartyline[24] = tcNarrationline4;
                        laPartyline[25] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laPartyline[26] = lnSessionid.ToString();
                        laPartyline[27] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laPartyline[28] = Convert.ToString(tnApplygst);
                        laPartyline[29] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        loJournalwriter.WriteLine(string.Concat(laPartyline));
                    }
                    // The final offset line uses tcOffsetaccount and the final voucher id, and is
                    // written whenever the offset total is non-zero.
                    if (lnOffsetamount != 0.0)
                    {
                        string[] laOffsetline = new string[30];
                        laOffsetline[0] = lcVoucherno;
                        laOffsetline[1] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laOffsetline[2] = tdJournaldate.ToString(Encoding.UTF8.GetString(Convert.FromBase64String("ZGQtTU1NLXl5eXk=")));
                        laOffsetline[3] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laOffsetline[4] = tcExchcode;
                        laOffsetline[5] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laOffsetline[6] = tnSpecialvallan.ToString();
                        laOffsetline[7] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laOffsetline[8] = tcSpecialbooktypecode;
                        laOffsetline[9] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laOffsetline[10] = lcCompanycode;
                        laOffsetline[11] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laOffsetline[12] = tcSpecialjv;
                        laOffsetline[13] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laOffsetline[14] = tcOffsetaccount;
                        laOffsetline[15] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laOffsetline[16] = Math.Round(lnOffsetamount, 2).ToString();
                        laOffsetline[17] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laOffsetline[18] = tcNarrationline1;
                        laOffsetline[19] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laOffsetline[20] = tcNarrationline2;
                        laOffsetline[21] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laOffsetline[22] = tcNarrationline3;
                        laOffsetline[23] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laOffsetline[24] = tcNarrationline4;
                        laOffsetline[25] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laOffsetline[26] = lnSessionid.ToString();
                        laOffsetline[27] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laOffsetline[28] = Convert.ToString(tnApplygst);
                        laOffsetline[29] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        loJournalwriter.WriteLine(string.Concat(laOffsetline));
                    }
                    // The final group's GST lines reuse laParts with the same 30-piece layout, one
                    // line for each non-zero part, against the matching offset account.
                    if (lnCgstamount != 0.0)
                    {
                        laParts = new string[30];
                        laParts[0] = lcVoucherno;
                        laParts[1] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[2] = tdJournaldate.ToString(Encoding.UTF8.GetString(Convert.FromBase64String("ZGQtTU1NLXl5eXk=")));
                        laParts[3] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[4] = tcExchcode;
                        laParts[5] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[6] = tnSpecialvallan.ToString();
                        laParts[7] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[8] = tcSpecialbooktypecode;
                        laParts[9] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[10] = lcCompanycode;
                        laParts[11] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[12] = tcSpecialjv;
                        laParts[13] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[14] = tcCgstoffsetaccount;
                        laParts[15] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[16] = Math.Round(lnCgstamount, 2).ToString();
                        laParts[17] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[18] = tcNarrationline1;
                        laParts[19] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[20] = tcNarrationline2;
                        laParts[21] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[22] = tcNarrationline3;
                        laParts[23] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[24] = tcNarrationline4;
                        laParts[25] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[26] = lnSessionid.ToString();
                        laParts[27] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[28] = Convert.ToString(tnApplygst);
                        laParts[29] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        loJournalwriter.WriteLine(string.Concat(laParts));
                    }
                    // The final SGST line posts to tcSgstoffsetaccount.
                    if (lnSgstamount != 0.0)
                    {
                        laParts = new string[30];
                        laParts[0] = lcVoucherno;
                        laParts[1] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[2] = tdJournaldate.ToString(Encoding.UTF8.GetString(Convert.FromBase64String("ZGQtTU1NLXl5eXk=")));
                        laParts[3] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[4] = tcExchcode;
                        laParts[5] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[6] = tnSpecialvallan.ToString();
                        laParts[7] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[8] = tcSpecialbooktypecode;
                        laParts[9] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[10] = lcCompanycode;
                        laParts[11] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[12] = tcSpecialjv;
                        laParts[13] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[14] = tcSgstoffsetaccount;
                        laParts[15] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[16] = Math.Round(lnSgstamount, 2).ToString();
                        laParts[17] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[18] = tcNarrationline1;
                        laParts[19] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[20] = tcNarrationline2;
                        laParts[21] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[22] = tcNarrationline3;
                        laParts[23] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[24] = tcNarrationline4;
                        laParts[25] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[26] = lnSessionid.ToString();
                        laParts[27] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[28] = Convert.ToString(tnApplygst);
                        laParts[29] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        loJournalwriter.WriteLine(string.Concat(laParts));
                    }
                    // The final IGST line posts to tcIgstoffsetaccount.
                    if (lnIgstamount != 0.0)
                    {
                        laParts = new string[30];
                        laParts[0] = lcVoucherno;
                        laParts[1] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[2] = tdJournaldate.ToString(Encoding.UTF8.GetString(Convert.FromBase64String("ZGQtTU1NLXl5eXk=")));
                        laParts[3] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[4] = tcExchcode;
                        laParts[5] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[6] = tnSpecialvallan.ToString();
                        laParts[7] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[8] = tcSpecialbooktypecode;
                        laParts[9] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[10] = lcCompanycode;
                        laParts[11] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[12] = tcSpecialjv;
                        laParts[13] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[14] = tcIgstoffsetaccount;
                        laParts[15] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[16] = Math.Round(lnIgstamount, 2).ToString();
                        laParts[17] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[18] = tcNarrationline1;
                        laParts[19] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[20] = tcNarrationline2;
                        laParts[21] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[22] = tcNarrationline3;
                        laParts[23] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[24] = tcNarrationline4;
                        laParts[25] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[26] = lnSessionid.ToString();
                        laParts[27] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[28] = Convert.ToString(tnApplygst);
                        laParts[29] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        loJournalwriter.WriteLine(string.Concat(laParts));
                    }
                    // The final UGST line posts to tcUgstoffsetaccount and is the last line of the
                    // file.
                    if (lnUgstamount != 0.0)
                    {
                        laParts = new string[30];
                        laParts[0] = lcVoucherno;
                        laParts[1] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[2] = tdJournaldate.ToString(Encoding.UTF8.GetString(Convert.FromBase64String("ZGQtTU1NLXl5eXk=")));
                        laParts[3] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[4] = tcExchcode;
                        laParts[5] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[6] = tnSpecialvallan.ToString();
                        laParts[7] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[8] = tcSpecialbooktypecode;
                        laParts[9] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[10] = lcCompanycode;
                        laParts[11] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[12] = tcSpecialjv;
                        laParts[13] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[14] = tcUgstoffsetaccount;
                        laParts[15] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[16] = Math.Round(lnUgstamount, 2).ToString();
                        laParts[17] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[18] = tcNarrationline1;
                        laParts[19] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[20] = tcNarrationline2;
                        laParts[21] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[22] = tcNarrationline3;
                        laParts[23] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[24] = tcNarrationline4;
                        laParts[25] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[26] = lnSessionid.ToString();
                        laParts[27] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        laParts[28] = Convert.ToString(tnApplygst);
                        laParts[29] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                        loJournalwriter.WriteLine(string.Concat(laParts));
                    }
                    // Closing the writer flushes the journal text to disk before the path is
                    // handed back.
                    if (loJournalwriter != null)
                    {
                        loJournalwriter.Close();
                    }
                    // tcOutputfile gets the journal path only after the whole mode 1 run has been
                    // written and closed.
                    tcOutputfile = lcJournalfile;
                }
                else if (tnAngleselection == 2)
                {
                    ldNow = DateTime.Now;
                    // The detail file name joins the folder, a different fixed prefix, the current
                    // local time in its own fixed format and the same fixed extension.
                    lcDetailfile = lcFolder + Encoding.UTF8.GetString(Convert.FromBase64String("U2FtYmhhdl9MRFhfU2Vzc2lvbldpc2VfQnJva2VyYWdlX2ZpbmFsXw==")) + ldNow.ToString(Encoding.UTF8.GetString(Convert.FromBase64String("eXl5eU1NZGRIaG1z"))) + Encoding.UTF8.GetString(Convert.FromBase64String("LnRzdg=="));
                    loDetailwriter = new StreamWriter(lcDetailfile);
                    // In mode 2 the path is set before any row is written; if a row then throws,
                    // the catch block resets it to null.
                    tcOutputfile = lcDetailfile;
                    lnIndex = 0;
                    // Each row is handled on its own here, with no grouping, no series lookup and
                    // no raise to a minimum.
                    while (lnIndex <= (loData.Rows.Count - 1))
                    {
                        // tnBothside picks the base column just as in mode 1, and the base is
                        // copied into the computed-amount column.
                        if (tnBothside == 1)
                        {
                            loData.Rows[lnIndex][Encoding.UTF8.GetString(Convert.FromBase64String("bmFtb3VudGZvcmVzY2FsYXRpb24="))] = loData.Rows[lnIndex][Encoding.UTF8.GetString(Convert.FromBase64String("YmNvbG91bnRvZmJyb2tlcmNoYXJnZQ=="))];
                        }
                        else
                        {
                            loData.Rows[lnIndex][Encoding.UTF8.GetString(Convert.FromBase64String("bmFtb3VudGZvcmVzY2FsYXRpb24="))] = loData.Rows[lnIndex][Encoding.UTF8.GetString(Convert.FromBase64String("dM<PhoneNumber>dCount</PhoneNumber>mJyb2tlcmNoYXJnZQ="))];
                        }
                        // The computed amount is the base plus the same two further charges as in
                        // mode 1, stored back on the row, so 40 + 3 + 2 gives 45 with no raise to
                        // a minimum.
                        loData.Rows[lnIndex][Encoding.UTF8.GetString(Convert.FromBase64String("bmFtb3VudGZvcmVzY2FsYXRpb24="))] = Convert.ToDouble(loData.Rows[lnIndex][Encoding.UTF8.GetString(Convert.FromBase64String("bmFtb3VudGZvcmVzY2FsYXRpb24="))]) + Convert.ToDouble(loData.Rows[lnIndex][Encoding.UTF8.GetString(Convert.FromBase64String("dGF4b250cmFuY2hhcmdl"))]) + Convert.ToDouble(loData.Rows[lnIndex][Encoding.UTF8.GetString(Convert.FromBase64String("c3RhcER1dHljaGFyZ2U="))]);

                        // Rows whose computed amount is exactly zero are not written; they are
                        // deleted from the table instead.
                        if (Convert.ToDouble(loData.Rows[lnIndex][Encoding.UTF8.GetString(Convert.FromBase64String("bmFtb3VudGZvcmVzY2FsYXRpb24="))]) != 0.0)
                        {
                            // GST is worked out per row from that row's own rate columns, whatever
                            // tnApplygst holds, each part rounded to two places; a computed 50 at
                            // a rate of 9 gives 4.5.
                            lnRowcgst = Math.Round(Convert.ToDouble(loData.Rows[lnIndex][Encoding.UTF8.GetString(Convert.FromBase64String("bmFtb3VudGZvcmVzY2FsYXRpb24="))]) * Convert.ToDouble(loData.Rows[lnIndex][Encoding.UTF8.GetString(Convert.FromBase64String("Y2dzdF9wZXJjZW50YWdl"))]) / 100.0, 2);
                            lnRowsgst = Math.Round(Convert.ToDouble(loData.Rows[lnIndex][Encoding.UTF8.GetString(Convert.FromBase64String("bmFtb3VudGZvcmVzY2FsYXRpb24="))]) * Convert.ToDouble(loData.Rows[lnIndex][Encoding.UTF8.GetString(Convert.FromBase64String("c2dzdF9wZXJjZW50YWdl"))]) / 100.0, 2);
                            lnRowigst = Math.Round(Convert.ToDouble(loData.Rows[lnIndex][Encoding.UTF8.GetString(Convert.FromBase64String("bmFtb3VudGZvcmVzY2FsYXRpb24="))]) * Convert.ToDouble(loData.Rows[lnIndex][Encoding.UTF8.GetString(Convert.FromBase64String("aWdzdF9wZXJjZW50YWdl"))]) / 100.0, 2);
                            lnRowugst = Math.Round(Convert.ToDouble(loData.Rows[lnIndex][Encoding.UTF8.GetString(Convert.FromBase64String("bmFtb3VudGZvcmVzY2FsYXRpb24="))]) * Convert.ToDouble(loData.Rows[lnIndex][Encoding.UTF8.GetString(Convert.FromBase64String("dWdzdF9wZXJjZW50YWdl"))]) / 100.0, 2);
                            // A detail line is 54 pieces: 27 fields, each followed by the same
                            // fixed string used in mode 1. The first four fields are the journal,
                            // start, end and market dates, the rest come from the row's columns,
                            // and the four per-row GST amounts end the line.
                            laParts = new string[54];
                            laParts[0] = tdJournaldate.ToString(Encoding.UTF8.GetString(Convert.FromBase64String("ZGQtTU1NLXl5eXk=")));
                            laParts[1] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                            laParts[2] = tdStartdate.ToString(Encoding.UTF8.GetString(Convert.FromBase64String("ZGQtTU1NLXl5eXk=")));
                            laParts[3] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                            laParts[4] = tdEnddate.ToString(Encoding.UTF8.GetString(Convert.FromBase64String("ZGQtTU1NLXl5eXk=")));
                            laParts[5] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                            laParts[6] = tdMarketdate.ToString(Encoding.UTF8.GetString(Convert.FromBase64String("ZGQtTU1NLXl5eXk=")));
                            laParts[7] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                            // The next five fields are copied as text straight from the row, so a
                            // null or DBNull cell comes out as an empty field.
                            laParts[8] = Convert.ToString(loData.Rows[lnIndex][Encoding.UTF8.GetString(Convert.FromBase64String("dGNVVG9Mb3JnYW5pemF0aW9uYWxfaWQ="))]);
                            laParts[9] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                            laParts[10] = Convert.ToString(loData.Rows[lnIndex][Encoding.UTF8.GetString(Convert.FromBase64String("bW9ubWVudGNvZGU="))]);
                            laParts[11] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                            laParts[12] = Convert.ToString(loData.Rows[lnIndex][Encoding.UTF8.GetString(Convert.FromBase64String("bGcgYWN0aWxlIG9yZyBjb2Rl"))]);
                            laParts[13] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                            laParts[14] = Convert.ToString(loData.Rows[lnIndex][Encoding.UTF8.GetString(Convert.FromBase64String("U2VyaWVzSUQ="))]);
                            laParts[15] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                            laParts[16] = Convert.ToString(loData.Rows[lnIndex][Encoding.UTF8.GetString(Convert.FromBase64String("c2VyaWVzbmFtZQ=="))]);
                            laParts[17] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                            // For numeric cells, Convert.ToInt32 rounds to the nearest whole
                            // number, with ties going to the even one: 12.7 becomes 13, 2.5
                            // becomes 2 and 3.5 becomes 4. These fields therefore carry no
                            // fraction.
                            laParts[18] = Convert.ToString(Convert.ToInt32(loData.Rows[lnIndex][Encoding.UTF8.GetString(Convert.FromBase64String("YnBicm9rZXJjaGFyZ2U="))]));
                            laParts[19] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                            laParts[20] = Convert.ToString(Convert.ToInt32(loData.Rows[lnIndex][Encoding.UTF8.GetString(Convert.FromBase64String("Ymhib3Jyb2tlcmNoYXJnZQ=="))]));
                            laParts[21] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                            laParts[22] = Convert.ToString(Convert.ToInt32(loData.Rows[lnIndex][Encoding.UTF8.GetString(Convert.FromBase64String("dGF4b250cmFuY2hhcmdl"))]));
                            laParts[23] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                            laParts[24] = Convert.ToString(Convert.ToDouble(loData.Rows[lnIndex][Encoding.UTF8.GetString(Convert.FromBase64String("c3RhcER1dHljaGFyZ2U="))]));
                            laParts[25] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                            laParts[26] = Convert.ToString(Convert.ToDouble(loData.Rows[lnIndex][Encoding.UTF8.GetString(Convert.FromBase64String("c3R0Y2hhcmdl"))]));
                            laParts[27] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                            laParts[28] = Convert.ToString(Convert.ToInt32(loData.Rows[lnIndex][Encoding.UTF8.GetString(Convert.FromBase64String("VHJhbnNhY3Rpb25DaGFyZ2U="))]));
                            laParts[29] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                            laParts[30] = Convert.ToString(Convert.ToDouble(loData.Rows[lnIndex][Encoding.UTF8.GetString(Convert.FromBase64String("U2ViZWlUYXg="))]));
                            laParts[31] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                            laParts[32] = Convert.ToString(Convert.ToInt32(loData.Rows[lnIndex][Encoding.UTF8.GetString(Convert.FromBase64String("U0ZVdGF4"))]));
                            laParts[33] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                            laParts[34] = Convert.ToString(Convert.ToDouble(loData.Rows[lnIndex][Encoding.UTF8.GetString(Convert.FromBase64String("SVBGRnRheA=="))]));
                            laParts[35] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                            laParts[36] = Convert.ToString(Convert.ToDouble(loData.Rows[lnIndex][Encoding.UTF8.GetString(Convert.FromBase64String("YmNvbG91bnRvZmJyb2tlcmNoYXJnZQ=="))]));
                            laParts[37] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                            laParts[38] = Convert.ToString(Convert.ToDouble(loData.Rows[lnIndex][Encoding.UTF8.GetString(Convert.FromBase64String("dM<PhoneNumber>dCount</PhoneNumber>mJyb2tlcmNoYXJnZQ=="))]));
                            laParts[39] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                            laParts[40] = Convert.ToString(Convert.ToDouble(loData.Rows[lnIndex][Encoding.UTF8.GetString(Convert.FromBase64String("bWlzY2NoYXJnZXM="))]));
                            laParts[41] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                            laParts[42] = Convert.ToString(Convert.ToDouble(loData.Rows[lnIndex][Encoding.UTF8.GetString(Convert.FromBase64String("bmV0YW1vdW50"))]));
                            laParts[43] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                            laParts[44] = Convert.ToString(Convert.ToDouble(loData.Rows[lnIndex][Encoding.UTF8.GetString(Convert.FromBase64String("YmNvbG91bnRvZmJyb2tlcmNoYXJnZQ=="))]));
                            laParts[45] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                            // The four GST amounts computed above close the line.
                            laParts[46] = Convert.ToString(lnRowcgst);
                            laParts[47] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                            laParts[48] = Convert.ToString(lnRowsgst);
                            laParts[49] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                            laParts[50] = Convert.ToString(lnRowigst);
                            laParts[51] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                            laParts[52] = Convert.ToString(lnRowugst);
                            laParts[53] = Encoding.UTF8.GetString(Convert.FromBase64String("Iw=="));
                            // Each kept row is written as soon as its line is built, so the file
                            // holds rows in table order.
                            loDetailwriter.WriteLine(string.Concat(laParts));
                        }
                        else
                        {
                            // Zero-amount rows are deleted here, so they are left out of both the
                            // file and the returned table.
                            loData.Rows[lnIndex].Delete();
                        }
                        lnIndex++;
                    }
                    // AcceptChanges commits the deletions, so the row count in the final message
                    // covers only the rows that remain.
                    loData.AcceptChanges();
                    // Closing the writer flushes the detail file to disk.
                    if (loDetailwriter != null)
                    {
                        loDetailwriter.Close();
                    }
                }
                // A successful run always ends with the session connection closed, so a caller
                // must reopen it before any further call that needs it open.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // The status text is a fixed message followed by the row count: in mode 1 every
                // row read, in mode 2 only the rows kept.
                loLdcommon.gcErrormessage = Encoding.UTF8.GetString(Convert.FromBase64String("UmVjb3JkIHByb2Nlc3NpbmcgaXMgZG9uZQo=")) + loData.Rows.Count.ToString();
                // DefaultView.ToTable builds a new table from the view's current rows, so it
                // carries the computed amounts and leaves out deleted rows.
                loResult = loData.DefaultView.ToTable();
            }
            catch (Exception ex)
            {
                // On any exception lcWhere starts empty and is filled only when the stack trace
                // matches the pattern below at a position past its start.
                lcWhere = string.Empty;
                Regex loPattern = new Regex("/<[\\/]?[a-zA-Z0-9]+[( )]?.*?>/g");
                if (loPattern.IsMatch(ex.StackTrace))
                {
                    if (loPattern.Match(ex.StackTrace).Index > 0)
                    {
                        // The slice taken starts six characters after the first place a fixed
                        // marker appears in the stack trace and runs to the end of it.
                        lcWhere = Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf(Encoding.UTF8.GetString(Convert.FromBase64String("VGVtcC5OWFVHLWxkW1Nhdn0=")), 0) + 6));
                    }
                }
                // The error text joins fixed labels with the exception message, a line break, this
                // method's name and lcWhere, and it replaces gcErrormessage.
                laParts = new string[7];
                laParts[0] = Encoding.UTF8.GetString(Convert.FromBase64String("RXhjZXB0aW9uIDogIA=="));
                laParts[1] = ex.Message;
                laParts[2] = Environment.NewLine;
                laParts[3] = Encoding.UTF8.GetString(Convert.FromBase64String("TWV0aG9kTmFtZQo="));
                laParts[4] = MethodBase.GetCurrentMethod().Name;
                laParts[5] = Encoding.UTF8.GetString(Convert.FromBase64String("V2hlcmUtY2xhdXNlCg=="));
                laParts[6] = lcWhere;
                loLdcommon.gcErrormessage = String.Concat(laParts);
                // The log entry gets the method name, the stack trace, the error text just built,
                // an empty string, a fixed tag and lcSql. lcSql holds the last series query built,
                // or is empty if the failure came earlier.
                loLdcommon.WriteToErrorLog(
                    MethodBase.GetCurrentMethod().Name,
                    ex.StackTrace,
                    loLdcommon.gcErrormessage,
                    "",
                    Encoding.UTF8.GetString(Convert.FromBase64String("ZXhlY3V0ZV9zcA==")),
                    lcSql
                );
                // The connection is closed on this path too, so every exit past the first check
                // leaves it closed.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // After a caught exception the caller gets null for both the table and the output
                // path, even when part of a file had already been written.
                tcOutputfile = null;
                loResult = null;
            }
            // Both the success path and the exception path return here; the earlier failure exits
            // return null directly.
            return loResult;
        }
    }
}
