/*
 * Reads rows from an XML file and writes them, inside one Oracle transaction, as two passes of
 * array-bound inserts. The first pass writes dpr_slbmtc, dpr_slbm and delvout rows dated
 * tdReversalDate with action 'R2R'; the second pass writes the same three tables dated
 * tdPayoutdate with action 'DLV' and then adds two sets of delvin rows. Before any insert it
 * checks the connection, the process bitness and the file, then asks loAldeRia.getSettlementmaster
 * for a settlement record keyed by the first row's isin, and stops when gcErrormessage does not
 * start with "OK". Each pass fills parallel lists, one entry per XML row, and those lists become
 * the value arrays of the bound parameters. The method returns "OK" after commit, or null with the
 * reason left in loLdcommon.gcErrormessage; on every exit from the try block the finally block
 * disposes loLdcommon.gcConn and sets it to null, so the caller must supply a new connection
 * before calling again.
 */
namespace DAL
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Diagnostics;
    using System.Text.RegularExpressions;
    using System.Reflection;
    using Ldcommon;
    using System.IO;
    using Oracle.ManagedDataAccess.Client;

    public partial class dalBankRecoSummary : DalDispose
    {

        /// <summary>
        /// Returns "OK" only when both passes and the commit succeed, and null otherwise.
        /// loLdcommon must carry a non-null, open gcConn, because all SQL here runs on that
        /// connection. loAldeRia is used only for the settlement lookup. tnSettlement is passed to
        /// that lookup and is also written to seriesno in every inserted row.
        /// </summary>
        public String SaveSlbmRollover(Ldcommon.ldclasslibrary loLdcommon, string tcXmlFilename, DateTime tdReversalDate, DateTime tdPayoutdate, int tnSettlement, Ldcommon.ldclasslibrary loAldeRia)
        {

            // Declared outside the try block so that the catch block can roll it back. It stays
            // null until the transaction is begun, so a failure during the file checks or the XML
            // conversions finds nothing to roll back.
            OracleTransaction myTransaction = null;
            // The command is created before the try block, so a null gcConn throws to the caller
            // instead of reaching the catch block. Every insert below reuses this one command and
            // replaces its text and its parameter list each time.
            OracleCommand lcmd = loLdcommon.gcConn.CreateCommand();
            // Always holds the most recently built SQL text. The catch block passes it to
            // WriteToErrorLog, so after a failure the log shows the statement that was being
            // prepared or run, or an empty string if no statement had been built yet.
            string sqlQry = string.Empty;
            try
            {
                string lcRetVal = string.Empty;
                // An unopened connection returns at once. This branch does not close the
                // connection, but the finally block still disposes it and clears gcConn.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Connection is not open !";
                    return null;
                }

                // Only a 32-bit process on a 64-bit OS is turned away. A 32-bit process on a
                // 32-bit OS passes, and so does any 64-bit process.
                if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                {
                    loLdcommon.gcErrormessage = "This application can be install on Windows 64 bit operating system only. Please contact Administrator.";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // A null or empty name stops here. A name made only of whitespace passes this
                // check and is then rejected by File.Exists below.
                if (string.IsNullOrEmpty(tcXmlFilename))
                {
                    loLdcommon.gcErrormessage = "XML file name is blank !";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // File.Exists also returns false for a path the process cannot read or one that is
                // not valid, so both of those cases are reported here as a missing file.
                if (!File.Exists(tcXmlFilename))
                {
                    loLdcommon.gcErrormessage = "XML file name " + tcXmlFilename.Trim() + " does not exist !";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // Every row of dt1 must provide the columns isin, sellercltdpid, cltdpcmctc,
                // cltdpid, qoe, TRANREF, tradereqid and partyid, because both passes read all of
                // them. A missing column throws, and the catch block reports it.
                System.Data.DataTable dt1 = new System.Data.DataTable();
                System.Data.XmlReadMode rt = dt1.ReadXml(tcXmlFilename);

                // A file that parses but yields no rows is rejected here. This check is also what
                // guarantees that the row lists built later are never empty.
                if (dt1.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "XML file name " + tcXmlFilename.Trim() + " is blank !";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                System.Data.DataTable dtclsbsmt = new System.Data.DataTable();
                // Only the first XML row's isin is sent to the lookup, so a file that mixes
                // several isins is checked against the settlement record of the first one alone.
                // The empty table created on the line above is discarded and replaced by the table
                // the lookup returns.
                dtclsbsmt = loAldeRia.getSettlementmaster(1, 5, Convert.ToString(dt1.Rows[0]["isin"]), "", tnSettlement, DateTime.Now, loLdcommon);
                // Success here is signalled by gcErrormessage starting with "OK". The message must
                // therefore hold at least two characters after the call. Any other prefix is
                // treated as an error already described in gcErrormessage.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    // The lookup's own message stays in gcErrormessage, so the caller sees the
                    // lookup's reason for the failure and not a new one.
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                // Rows[0] requires the lookup to return at least one row. An empty table throws
                // here, and the failure is reported through the catch block.
                DateTime ldsetupmt = Convert.ToDateTime(dtclsbsmt.Rows[0]["startdate"]);
                // sauserid1 never changes. Its one value is copied into tcsauserid and
                // tctrddptranssta for every row, and through them it reaches sessionno and remarks
                // in the inserts.
                String sauserid1 = "";
                // Each list below gains exactly one entry per XML row in the loop that follows.
                // All lists therefore have the same length, and index i in any list refers to XML
                // row i; array binding depends on this equal length.
                List<Int64> tncltdpamc = new List<Int64>();
                List<Int64> tncltdpmc = new List<Int64>();
                List<String> tcisin = new List<String>();
                List<String> tctran_type = new List<String>();
                List<String> tcsauserid = new List<String>();
                List<String> tcchg_time = new List<String>();
                List<double> tndelvqty = new List<double>();
                List<double> tndelivpendqty = new List<Double>();
                List<String> tccontract = new List<String>();
                List<Int32> tnsettno = new List<Int32>();
                List<String> tctrdcrossref = new List<String>();
                List<string> tctrdref = new List<string>();
                List<string> tctratype = new List<string>();
                List<int> tntrddptransid = new List<int>();
                List<String> tctrdinvtype = new List<String>();
                List<String> tctrddptranssta = new List<string>();
                List<int> tntrdseriesnumber = new List<int>();
                List<string> tcapoid = new List<string>();
                List<string> tcbuyercpid = new List<string>();
                List<string> tcselclientcd = new List<string>();
                List<string> tcinstsubtype = new List<string>();

                // The code returned for "nse" is written into the SQL text of dpr_slbmtc and
                // delvout as the exchange column. It is not bound as a parameter, so every row
                // gets the same value.
                string lcstockexchange = string.Empty;
                lcstockexchange = loLdcommon.getStockexchangecode("nse");

                // Runs once per XML row. The session query is sent to the database on every
                // iteration, and the adapter kept in moDataadapter is replaced each time, which
                // leaves only the last adapter for the finally block to dispose.
                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    System.Data.DataTable myDataTable = new System.Data.DataTable();
                    // Both columns are built from the same SYS_CONTEXT expression, so tncltdpamc
                    // and tncltdpmc receive the same value for a given row. Convert.ToInt64 then
                    // requires that value to be numeric.
                    sqlQry = "select SYS_CONTEXT('USERENVIRONMENT', 'SESSIONID') as tncltdpamc,SYS_CONTEXT('USERENVIRONMENT', 'SESSIONID') as tncltdpmc from dual";
                    loLdcommon.moDataadapter = new OracleDataAdapter(sqlQry, loLdcommon.gcConn);
                    int lnResults = loLdcommon.moDataadapter.Fill(myDataTable);
                    tncltdpamc.Add(Convert.ToInt64(myDataTable.Rows[0]["tncltdpamc"]));
                    tncltdpmc.Add(Convert.ToInt64(myDataTable.Rows[0]["tncltdpmc"]));
                    tcisin.Add(Convert.ToString(dt1.Rows[i]["isin"]));
                    tcsauserid.Add(Convert.ToString(sauserid1));
                    tctran_type.Add(Convert.ToString(dt1.Rows[i]["sellercltdpid"]));
                    tcchg_time.Add(Convert.ToString(dt1.Rows[i]["cltdpcmctc"]));
                    tccontract.Add(Convert.ToString(dt1.Rows[i]["cltdpid"]));
                    tndelvqty.Add(Convert.ToDouble(dt1.Rows[i]["qoe"]));
                    // These zero placeholders are used later: tndelivpendqty fills cemarks1 and
                    // tnsettno fills srno.
                    tndelivpendqty.Add(0);
                    tnsettno.Add(0);
                    // Every row carries the same tnSettlement, and it becomes seriesno in every
                    // insert of both passes.
                    tntrddptransid.Add(tnSettlement);
                    // PadRight(15) followed by Trim removes the padding it just added, so the
                    // result is the trimmed TRANREF with the row index appended. For example,
                    // TRANREF " 4501 " gives "45012" on row 2 and "45010" on row 0. The next line
                    // builds the same value again for tctrdref.
                    tctrdcrossref.Add(Convert.ToString(dt1.Rows[i]["TRANREF"]).Trim() + Convert.ToString(i).PadRight(15, ' ').Trim());
                    tctrdref.Add(Convert.ToString(dt1.Rows[i]["TRANREF"]).Trim() + Convert.ToString(i).PadRight(15, ' ').Trim());
                    tctratype.Add("CS");
                    tctrdinvtype.Add(Convert.ToString(dt1.Rows[i]["isin"]));
                    tctrddptranssta.Add(Convert.ToString(sauserid1));
                    // TRANREF must also parse as an Int32. A non-numeric or out-of-range value
                    // throws here, before the transaction is begun, so nothing has been written
                    // when the catch block runs.
                    tntrdseriesnumber.Add(Convert.ToInt32(dt1.Rows[i]["TRANREF"]));
                    tcapoid.Add(Convert.ToString(dt1.Rows[i]["tradereqid"]));
                    tcbuyercpid.Add(Convert.ToString(dt1.Rows[i]["tradereqid"]));
                    tcselclientcd.Add(Convert.ToString(dt1.Rows[i]["partyid"]));
                    tcinstsubtype.Add(Convert.ToString(dt1.Rows[i]["partyid"]));
                }
                // These parameter objects are shared by the three first-pass statements. Each
                // statement clears the command's list, reassigns the values it needs and adds the
                // parameters again. A parameter's name does not tell which column it fills; the
                // SQL text and the list assigned to its Value decide that.
                OracleParameter tncltdpamc1 = new OracleParameter("tncltdpamc", OracleDbType.NChar);
                OracleParameter tncltdpmc1 = new OracleParameter("tncltdpmc", OracleDbType.NChar);
                OracleParameter tccptycd1 = new OracleParameter("tccptycd", OracleDbType.Char);
                OracleParameter tnsettno1 = new OracleParameter("tnsettno", OracleDbType.Char);
                OracleParameter tccontract1 = new OracleParameter("tccontract", OracleDbType.Char);
                OracleParameter tcbuyercpid1 = new OracleParameter("tcbuyercpid", OracleDbType.Char);
                OracleParameter tcselclientcd1 = new OracleParameter("tcselclientcd", OracleDbType.NChar);
                OracleParameter tcaccount1 = new OracleParameter("tcaccount", OracleDbType.Char);
                OracleParameter tnglobalqty1 = new OracleParameter("tnglobalqty", OracleDbType.Double);
                OracleParameter tnqty1 = new OracleParameter("tnglobalqty", OracleDbType.Double);
                OracleParameter tnpaymentqty1 = new OracleParameter("tnpaymentqty", OracleDbType.Char);
                OracleParameter tndelvqty1 = new OracleParameter("tndelvqty", OracleDbType.Char);
                OracleParameter tndlvpendqty1 = new OracleParameter("tndlvpendqty", OracleDbType.Char);
                OracleParameter tnglobalrate1 = new OracleParameter("tnglobalrate", OracleDbType.Double);
                OracleParameter tctrdinvtype1 = new OracleParameter("tctrdinvtype", OracleDbType.NChar);
                OracleParameter tctrddptranssta1 = new OracleParameter("tctrddptranssta", OracleDbType.Char);
                OracleParameter tntrdseriesnumber1 = new OracleParameter("tntrdseriesnumber", OracleDbType.Char);
                OracleParameter tctrdref1 = new OracleParameter("tctrdref", OracleDbType.Char);
                OracleParameter tctrdcrossref1 = new OracleParameter("tctrdcrossref", OracleDbType.NChar);
                OracleParameter tctratype1 = new OracleParameter("tctratype", OracleDbType.Char);

                // This one transaction covers every insert in both passes. It is committed only
                // after the last insert, and any exception raised after this point rolls all of
                // them back.
                myTransaction = loLdcommon.gcConn.BeginTransaction();
                lcmd.Transaction = myTransaction;
                // The row check on dt1 guarantees at least one entry here, so the block runs
                // whenever that check passed.
                if (tcisin.Count > 0)
                {
                    // The inner select from dual yields one row for each array element, and the
                    // outer select copies those columns into dpr_slbmtc. The firm number, the
                    // reversal date and the exchange code are concatenated into the text, so they
                    // are identical for all bound rows. The date is formatted as day, month and
                    // four-digit year joined by hyphens, which is the layout the to_date mask
                    // expects.
                    sqlQry = "insert into dpr_slbmtc ";
                    sqlQry = sqlQry + " ( utrantype, cltdpamc, cmctc, cptycd , cltdpid, cptyacctno, qty , cemarks1,";
                    sqlQry = sqlQry + " sessionno, seriesno, taction1,depcode,srno, msgtypattr, rsa, ldseq,";
                    sqlQry = sqlQry + " trandate, exchange, isin, scripcode, remarks, tranref) select utrantype, cltdpamc, cmctc, cptycd , cltdpid, cptyacctno, qty , cemarks1,";
                    sqlQry = sqlQry + " sessionno, seriesno , taction1 , depcode, srno, msgtypattr, rsa, ldseq, trandate, exchange, isin, scripcode, remarks, tranref from (";
                    sqlQry = sqlQry + " select ";
                    sqlQry = sqlQry + " :tncltdpamc as cltdpamc, '" + loLdcommon.gcFirmnumber + "' as cptycd, :tncltdpmc as cmctc, :tctratype as utrantype, to_date('" + tdReversalDate.ToString("dd-MM-yyyy") + "','dd-mm-yyyy') as trandate,";
                    sqlQry = sqlQry + " :tccontract as cltdpid, '" + lcstockexchange + "' as exchange, 'R2R' as taction1, 'R2R' as rsa,";
                    sqlQry = sqlQry + " :tcaccount as cptyacctno, :tnglobalrate as qty, :tnglobalqty as cemarks1, :tnsettno as sessionno, :tctrdinvtype as seriesno, 'N' as depcode, :tcselclientcd as srno, 'L' as msgtypattr, 0 as ldseq,";
                    sqlQry = sqlQry + " :tccptycd as isin, :tntrdseriesnumber as scripcode, :tctrdref as remarks, :tctrdcrossref as tranref from dual)";
                    lcmd.CommandType = System.Data.CommandType.Text;
                    lcmd.CommandText = sqlQry;
                    // With BindByName the driver matches each parameter to its :name in the SQL
                    // text and ignores the order of the Add calls, so the Add lines may be
                    // rearranged freely.
                    lcmd.BindByName = true;
                    // With ArrayBindCount set, one ExecuteNonQuery inserts one row per array
                    // element. Every Value array assigned below must hold exactly this many
                    // elements, and it does, because all the lists were filled in the same loop.
                    lcmd.ArrayBindCount = tcisin.Count();
                    // Removes the previous statement's parameters, so each statement binds only
                    // the set it adds below.
                    lcmd.Parameters.Clear();
                    // Traced through the SQL: cltdpamc and cmctc get the session value; utrantype
                    // gets tradereqid through :tctratype; cltdpid gets cltdpcmctc; cptyacctno gets
                    // cltdpid; qty gets qoe; cemarks1 and srno get zero; sessionno and remarks get
                    // sauserid1; seriesno gets tnSettlement; isin and scripcode both get isin;
                    // tranref gets TRANREF as an integer.
                    tncltdpamc1.Value = tncltdpamc.ToArray();
                    tncltdpmc1.Value = tncltdpmc.ToArray();
                    tccptycd1.Value = tcisin.ToArray();
                    tctrdinvtype1.Value = tntrddptransid.ToArray();
                    tnsettno1.Value = tcsauserid.ToArray();
                    tccontract1.Value = tcchg_time.ToArray();
                    tnglobalrate1.Value = tndelvqty.ToArray();
                    tnglobalqty1.Value = tndelivpendqty.ToArray();
                    tnqty1.Value = tndelivpendqty.ToArray();
                    tcaccount1.Value = tccontract.ToArray();
                    tcselclientcd1.Value = tnsettno.ToArray();
                    tntrdseriesnumber1.Value = tctrdinvtype.ToArray();
                    tctrdref1.Value = tctrddptranssta.ToArray();
                    tctrdcrossref1.Value = tntrdseriesnumber.ToArray();
                    tctratype1.Value = tcapoid.ToArray();

                    lcmd.Parameters.Add(tncltdpamc1);
                    lcmd.Parameters.Add(tncltdpmc1);
                    lcmd.Parameters.Add(tccptycd1);
                    lcmd.Parameters.Add(tctrdinvtype1);
                    lcmd.Parameters.Add(tnsettno1);
                    lcmd.Parameters.Add(tccontract1);
                    lcmd.Parameters.Add(tnglobalrate1);
                    lcmd.Parameters.Add(tnglobalqty1);
                    lcmd.Parameters.Add(tnqty1);
                    lcmd.Parameters.Add(tcaccount1);
                    lcmd.Parameters.Add(tcselclientcd1);
                    lcmd.Parameters.Add(tntrdseriesnumber1);
                    lcmd.Parameters.Add(tctrdref1);
                    lcmd.Parameters.Add(tctrdcrossref1);
                    lcmd.Parameters.Add(tctratype1);

                    // With array binding, the value returned is the total count of rows affected
                    // across all array elements.
                    int i1 = lcmd.ExecuteNonQuery();

                    // dpr_slbm receives the same values as dpr_slbmtc with three differences:
                    // cmctc takes sellercltdpid through :tcbuyercpid in place of the session
                    // value, there is no exchange column, and coursecode is fixed at 'M'.
                    sqlQry = "insert into dpr_slbm ";
                    sqlQry = sqlQry + " (utrantype, cltdpamc, cmctc, cptycd, cltdpid, cptyacctno, qty, cemarks1,";
                    sqlQry = sqlQry + " sessionno, seriesno, taction1,depcode,srno, msgtypattr, rsa, ldseq,";
                    sqlQry = sqlQry + " trandate, coursecode, isin, scripcode, remarks, tranref) select utrantype, cltdpamc, cmctc, cptycd, cltdpid, cptyacctno, qty, cemarks1,";
                    sqlQry = sqlQry + " sessionno, seriesno, taction1, depcode, srno, msgtypattr, rsa, ldseq, trandate, coursecode, isin, scripcode, remarks, tranref from (";
                    sqlQry = sqlQry + " select ";
                    sqlQry = sqlQry + " :tncltdpamc as cltdpamc, '" + loLdcommon.gcFirmnumber + "' as cptycd, :tcbuyercpid as cmctc, :tctratype as utrantype,";
                    sqlQry = sqlQry + " to_date('" + tdReversalDate.ToString("dd-MM-yyyy") + "','dd-mm-yyyy') as trandate, :tccontract as cltdpid, 'R2R' as taction1, 'R2R' as rsa,";
                    sqlQry = sqlQry + " :tcaccount as cptyacctno, :tnglobalrate as qty, :tnglobalqty as cemarks1, :tnsettno as sessionno, :tctrdinvtype as seriesno, 'N' as depcode, :tcselclientcd as srno, 'L' as msgtypattr, 0 as ldseq, 'M' as coursecode,";
                    sqlQry = sqlQry + " :tccptycd as isin, :tntrdseriesnumber as scripcode, :tctrdref as remarks, :tctrdcrossref as tranref from dual)";
                    lcmd.CommandType = System.Data.CommandType.Text;
                    lcmd.CommandText = sqlQry;
                    lcmd.BindByName = true;
                    lcmd.ArrayBindCount = tcisin.Count();
                    lcmd.Parameters.Clear();
                    tncltdpamc1.Value = tncltdpamc.ToArray();
                    tccptycd1.Value = tcisin.ToArray();
                    tctrdinvtype1.Value = tntrddptransid.ToArray();
                    tnsettno1.Value = tcsauserid.ToArray();
                    tccontract1.Value = tcchg_time.ToArray();
                    // This is the first value given to tcbuyercpid1: the sellercltdpid list, which
                    // fills cmctc.
                    tcbuyercpid1.Value = tctran_type.ToArray();
                    tnglobalrate1.Value = tndelvqty.ToArray();
                    tnglobalqty1.Value = tndelivpendqty.ToArray();
                    tnqty1.Value = tndelivpendqty.ToArray();
                    tcaccount1.Value = tccontract.ToArray();
                    tcselclientcd1.Value = tnsettno.ToArray();
                    tntrdseriesnumber1.Value = tctrdinvtype.ToArray();
                    tctrdref1.Value = tctrddptranssta.ToArray();
                    tctrdcrossref1.Value = tntrdseriesnumber.ToArray();
                    tctratype1.Value = tcapoid.ToArray();

                    lcmd.Parameters.Add(tncltdpamc1);
                    lcmd.Parameters.Add(tccptycd1);
                    lcmd.Parameters.Add(tctrdinvtype1);
                    lcmd.Parameters.Add(tnsettno1);
                    lcmd.Parameters.Add(tccontract1);
                    lcmd.Parameters.Add(tcbuyercpid1);
                    lcmd.Parameters.Add(tnglobalrate1);
                    lcmd.Parameters.Add(tnglobalqty1);
                    lcmd.Parameters.Add(tnqty1);
                    lcmd.Parameters.Add(tcaccount1);
                    lcmd.Parameters.Add(tcselclientcd1);
                    lcmd.Parameters.Add(tntrdseriesnumber1);
                    lcmd.Parameters.Add(tctrdref1);
                    lcmd.Parameters.Add(tctrdcrossref1);
                    lcmd.Parameters.Add(tctratype1);
                    int i2 = lcmd.ExecuteNonQuery();

                    // delvout traced: cltdpamc gets the session value; isin gets isin; sessionno
                    // and remarks get sauserid1; seriesno gets tnSettlement; utrantype and tranref
                    // both get TRANREF with the row index appended, through :tnpaymentqty and
                    // :tndelvqty; instrtype gets "CS"; scripcode gets isin; crossref gets TRANREF
                    // as an integer.
                    sqlQry = "insert into delvout ";
                    sqlQry = sqlQry + " (cltdpamc, cptycd, isin, sessionno, seriesno, utrantype, tranref, instrtype, exchange, scripcode, remarks, crossref)";
                    sqlQry = sqlQry + " select cltdpamc, cptycd, isin, sessionno, seriesno, utrantype, tranref, instrtype, exchange, scripcode, remarks, crossref from (";
                    sqlQry = sqlQry + " select ";
                    sqlQry = sqlQry + " :tncltdpamc as cltdpamc , '" + loLdcommon.gcFirmnumber + "' as cptycd, :tccptycd as isin, :tnsettno as sessionno, :tctrdinvtype as seriesno,";
                    sqlQry = sqlQry + " :tnpaymentqty as utrantype, :tndelvqty as tranref, :tndlvpendqty as instrtype, '" + lcstockexchange + "' as exchange,";
                    sqlQry = sqlQry + " :tntrdseriesnumber as scripcode, :tctrdref as remarks, :tctrdcrossref as crossref from dual)";
                    lcmd.CommandType = System.Data.CommandType.Text;
                    lcmd.CommandText = sqlQry;
                    lcmd.BindByName = true;
                    lcmd.ArrayBindCount = tcisin.Count();
                    lcmd.Parameters.Clear();
                    tncltdpamc1.Value = tncltdpamc.ToArray();
                    tccptycd1.Value = tcisin.ToArray();
                    tnsettno1.Value = tcsauserid.ToArray();
                    tctrdinvtype1.Value = tntrddptransid.ToArray();
                    tnpaymentqty1.Value = tctrdcrossref.ToArray();
                    tndelvqty1.Value = tctrdref.ToArray();
                    tndlvpendqty1.Value = tctratype.ToArray();
                    tntrdseriesnumber1.Value = tctrdinvtype.ToArray();
                    tctrdref1.Value = tctrddptranssta.ToArray();
                    tctrdcrossref1.Value = tntrdseriesnumber.ToArray();

                    lcmd.Parameters.Add(tncltdpamc1);
                    lcmd.Parameters.Add(tccptycd1);
                    lcmd.Parameters.Add(tnsettno1);
                    lcmd.Parameters.Add(tctrdinvtype1);
                    lcmd.Parameters.Add(tnpaymentqty1);
                    lcmd.Parameters.Add(tndelvqty1);
                    lcmd.Parameters.Add(tndlvpendqty1);
                    lcmd.Parameters.Add(tntrdseriesnumber1);
                    lcmd.Parameters.Add(tctrdref1);
                    lcmd.Parameters.Add(tctrdcrossref1);
                    int i3 = lcmd.ExecuteNonQuery();

                }
                // The second pass rebuilds every list from the same dt1 in the same way. Its
                // contents match the first pass, except that the session values are queried again
                // for each row.
                tncltdpamc = new List<Int64>();
                tncltdpmc = new List<Int64>();
                tcisin = new List<String>();
                tctran_type = new List<String>();
                tcsauserid = new List<String>();
                tcchg_time = new List<String>();
                tndelvqty = new List<double>();
                tndelivpendqty = new List<Double>();
                tccontract = new List<String>();
                tnsettno = new List<Int32>();
                tctrdcrossref = new List<String>();
                tctrdref = new List<string>();
                tctratype = new List<string>();
                tntrddptransid = new List<int>();
                tctrdinvtype = new List<String>();
                tctrddptranssta = new List<string>();
                tntrdseriesnumber = new List<int>();
                tcapoid = new List<string>();
                tcbuyercpid = new List<string>();
                tcselclientcd = new List<string>();
                tcinstsubtype = new List<string>();
                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    System.Data.DataTable myDataTable = new System.Data.DataTable();
                    sqlQry = "select SYS_CONTEXT('USERENVIRONMENT', 'SESSIONID') as tncltdpamc,SYS_CONTEXT('USERENVIRONMENT', 'SESSIONID') as tncltdpmc from dual";
                    loLdcommon.moDataadapter = new OracleDataAdapter(sqlQry, loLdcommon.gcConn);
                    int lnResults = loLdcommon.moDataadapter.Fill(myDataTable);
                    tncltdpamc.Add(Convert.ToInt64(myDataTable.Rows[0]["tncltdpamc"]));
                    tncltdpmc.Add(Convert.ToInt64(myDataTable.Rows[0]["tncltdpmc"]));
                    tcisin.Add(Convert.ToString(dt1.Rows[i]["isin"]));
                    tcsauserid.Add(Convert.ToString(sauserid1));
                    tctran_type.Add(Convert.ToString(dt1.Rows[i]["sellercltdpid"]));
                    tcchg_time.Add(Convert.ToString(dt1.Rows[i]["cltdpcmctc"]));
                    tccontract.Add(Convert.ToString(dt1.Rows[i]["cltdpid"]));
                    tndelvqty.Add(Convert.ToDouble(dt1.Rows[i]["qoe"]));
                    tndelivpendqty.Add(0);
                    tnsettno.Add(0);
                    tntrddptransid.Add(tnSettlement);
                    tctrdcrossref.Add(Convert.ToString(dt1.Rows[i]["TRANREF"]).Trim() + Convert.ToString(i).PadRight(15, ' ').Trim());
                    tctrdref.Add(Convert.ToString(dt1.Rows[i]["TRANREF"]).Trim() + Convert.ToString(i).PadRight(15, ' ').Trim());
                    tctratype.Add("CS");
                    tctrdinvtype.Add(Convert.ToString(dt1.Rows[i]["isin"]));
                    tctrddptranssta.Add(Convert.ToString(sauserid1));
                    tntrdseriesnumber.Add(Convert.ToInt32(dt1.Rows[i]["TRANREF"]));
                    tcapoid.Add(Convert.ToString(dt1.Rows[i]["tradereqid"]));
                    tcbuyercpid.Add(Convert.ToString(dt1.Rows[i]["tradereqid"]));
                    tcselclientcd.Add(Convert.ToString(dt1.Rows[i]["partyid"]));
                    tcinstsubtype.Add(Convert.ToString(dt1.Rows[i]["partyid"]));
                }
                // Fresh parameter objects are made for the second pass. The command no longer
                // holds the first-pass objects once the first statement below clears its parameter
                // list.
                tncltdpamc1 = new OracleParameter("tncltdpamc", OracleDbType.NChar);
                tncltdpmc1 = new OracleParameter("tncltdpmc", OracleDbType.NChar);
                tccptycd1 = new OracleParameter("tccptycd", OracleDbType.Char);
                tnsettno1 = new OracleParameter("tnsettno", OracleDbType.Char);
                tccontract1 = new OracleParameter("tccontract", OracleDbType.Char);
                tcbuyercpid1 = new OracleParameter("tcbuyercpid", OracleDbType.Char);
                tcselclientcd1 = new OracleParameter("tcselclientcd", OracleDbType.NChar);
                tcaccount1 = new OracleParameter("tcaccount", OracleDbType.Char);
                tnglobalqty1 = new OracleParameter("tnglobalqty", OracleDbType.Double);
                tnqty1 = new OracleParameter("tnglobalqty", OracleDbType.Double);
                tnpaymentqty1 = new OracleParameter("tnpaymentqty", OracleDbType.Char);
                tndelvqty1 = new OracleParameter("tndelvqty", OracleDbType.Char);
                tndlvpendqty1 = new OracleParameter("tndlvpendqty", OracleDbType.Char);
                tnglobalrate1 = new OracleParameter("tnglobalrate", OracleDbType.Double);
                tctrdinvtype1 = new OracleParameter("tctrdinvtype", OracleDbType.NChar);
                tctrddptranssta1 = new OracleParameter("tctrddptranssta", OracleDbType.Char);
                tntrdseriesnumber1 = new OracleParameter("tntrdseriesnumber", OracleDbType.Char);
                tctrdref1 = new OracleParameter("tctrdref", OracleDbType.Char);
                tctrdcrossref1 = new OracleParameter("tctrdcrossref", OracleDbType.NChar);
                tctratype1 = new OracleParameter("tctratype", OracleDbType.Char);

                // Sets the same transaction that was begun before the first pass, so the
                // second-pass inserts commit or roll back together with the first-pass inserts.
                lcmd.Transaction = myTransaction;
                if (tcisin.Count > 0)
                {
                    sqlQry = "insert into dpr_slbmtc ";
                    sqlQry = sqlQry + " ( utrantype, cltdpamc, cmctc, cptycd , cltdpid, cptyacctno, qty , cemarks1,";
                    sqlQry = sqlQry + " sessionno, seriesno, taction1,depcode,srno, msgtypattr, rsa, ldseq,";
                    sqlQry = sqlQry + " trandate, exchange, isin, scripcode, remarks, tranref) select utrantype, cltdpamc, cmctc, cptycd , cltdpid, cptyacctno, qty , cemarks1,";
                    sqlQry = sqlQry + " sessionno, seriesno , taction1 , depcode, srno, msgtypattr, rsa, ldseq, trandate, exchange, isin, scripcode, remarks, tranref from (";
                    sqlQry = sqlQry + " select ";
                    // This is the same dpr_slbmtc insert as in the first pass, except that
                    // trandate is tdPayoutdate and taction1 and rsa are 'DLV'.
                    sqlQry = sqlQry + " :tncltdpamc as cltdpamc, '" + loLdcommon.gcFirmnumber + "' as cptycd, :tncltdpmc as cmctc, :tctratype as utrantype, to_date('" + tdPayoutdate.ToString("dd-MM-yyyy") + "','dd-mm-yyyy') as trandate,";
                    sqlQry = sqlQry + " :tccontract as cltdpid, '" + lcstockexchange + "' as exchange, 'DLV' as taction1, 'DLV' as rsa,";
                    sqlQry = sqlQry + " :tcaccount as cptyacctno, :tnglobalrate as qty, :tnglobalqty as cemarks1, :tnsettno as sessionno, :tctrdinvtype as seriesno, 'N' as depcode, :tcselclientcd as srno, 'L' as msgtypattr, 0 as ldseq,";
                    sqlQry = sqlQry + " :tccptycd as isin, :tntrdseriesnumber as scripcode, :tctrdref as remarks, :tctrdcrossref as tranref from dual)";
                    lcmd.CommandType = System.Data.CommandType.Text;
                    lcmd.CommandText = sqlQry;
                    lcmd.BindByName = true;
                    lcmd.ArrayBindCount = tcisin.Count();
                    lcmd.Parameters.Clear();
                    tncltdpamc1.Value = tncltdpamc.ToArray();
                    tncltdpmc1.Value = tncltdpmc.ToArray();
                    tccptycd1.Value = tcisin.ToArray();
                    tctrdinvtype1.Value = tntrddptransid.ToArray();
                    tnsettno1.Value = tcsauserid.ToArray();
                    tccontract1.Value = tcchg_time.ToArray();
                    tnglobalrate1.Value = tndelvqty.ToArray();
                    tnglobalqty1.Value = tndelivpendqty.ToArray();
                    tnqty1.Value = tndelivpendqty.ToArray();
                    tcaccount1.Value = tccontract.ToArray();
                    tcselclientcd1.Value = tnsettno.ToArray();
                    tntrdseriesnumber1.Value = tctrdinvtype.ToArray();
                    tctrdref1.Value = tctrddptranssta.ToArray();
                    tctrdcrossref1.Value = tntrdseriesnumber.ToArray();
                    tctratype1.Value = tcapoid.ToArray();

                    lcmd.Parameters.Add(tncltdpamc1);
                    lcmd.Parameters.Add(tncltdpmc1);
                    lcmd.Parameters.Add(tccptycd1);
                    lcmd.Parameters.Add(tctrdinvtype1);
                    lcmd.Parameters.Add(tnsettno1);
                    lcmd.Parameters.Add(tccontract1);
                    lcmd.Parameters.Add(tnglobalrate1);
                    lcmd.Parameters.Add(tnglobalqty1);
                    lcmd.Parameters.Add(tnqty1);
                    lcmd.Parameters.Add(tcaccount1);
                    lcmd.Parameters.Add(tcselclientcd1);
                    lcmd.Parameters.Add(tntrdseriesnumber1);
                    lcmd.Parameters.Add(tctrdref1);
                    lcmd.Parameters.Add(tctrdcrossref1);
                    lcmd.Parameters.Add(tctratype1);

                    int i1 = lcmd.ExecuteNonQuery();

                    // This is the same dpr_slbm insert as in the first pass, dated tdPayoutdate
                    // and marked 'DLV', with cmctc again taken from sellercltdpid.
                    sqlQry = "insert into dpr_slbm ";
                    sqlQry = sqlQry + " (utrantype, cltdpamc, cmctc, cptycd, cltdpid, cptyacctno, qty, cemarks1,";
                    sqlQry = sqlQry + " sessionno, seriesno, taction1,depcode,srno, msgtypattr, rsa, ldseq,";
                    sqlQry = sqlQry + " trandate, coursecode, isin, scripcode, remarks, tranref) select utrantype, cltdpamc, cmctc, cptycd, cltdpid, cptyacctno, qty, cemarks1,";
                    sqlQry = sqlQry + " sessionno, seriesno, taction1, depcode, srno, msgtypattr, rsa, ldseq, trandate, coursecode, isin, scripcode, remarks, tranref from (";
                    sqlQry = sqlQry + " select ";
                    sqlQry = sqlQry + " :tncltdpamc as cltdpamc, '" + loLdcommon.gcFirmnumber + "' as cptycd, :tcbuyercpid as cmctc, :tctratype as utrantype,";
                    sqlQry = sqlQry + " to_date('" + tdPayoutdate.ToString("dd-MM-yyyy") + "','dd-mm-yyyy') as trandate, :tccontract as cltdpid, 'DLV' as taction1, 'DLV' as rsa,";
                    sqlQry = sqlQry + " :tcaccount as cptyacctno, :tnglobalrate as qty, :tnglobalqty as cemarks1, :tnsettno as sessionno, :tctrdinvtype as seriesno, 'N' as depcode, :tcselclientcd as srno, 'L' as msgtypattr, 0 as ldseq, 'M' as coursecode,";
                    sqlQry = sqlQry + " :tccptycd as isin, :tntrdseriesnumber as scripcode, :tctrdref as remarks, :tctrdcrossref as tranref from dual)";
                    lcmd.CommandType = System.Data.CommandType.Text;
                    lcmd.CommandText = sqlQry;
                    lcmd.BindByName = true;
                    lcmd.ArrayBindCount = tcisin.Count();
                    lcmd.Parameters.Clear();
                    tncltdpamc1.Value = tncltdpamc.ToArray();
                    tccptycd1.Value = tcisin.ToArray();
                    tctrdinvtype1.Value = tntrddptransid.ToArray();
                    tnsettno1.Value = tcsauserid.ToArray();
                    tccontract1.Value = tcchg_time.ToArray();
                    tcbuyercpid1.Value = tctran_type.ToArray();
                    tnglobalrate1.Value = tndelvqty.ToArray();
                    tnglobalqty1.Value = tndelivpendqty.ToArray();
                    tnqty1.Value = tndelivpendqty.ToArray();
                    tcaccount1.Value = tccontract.ToArray();
                    tcselclientcd1.Value = tnsettno.ToArray();
                    tntrdseriesnumber1.Value = tctrdinvtype.ToArray();
                    tctrdref1.Value = tctrddptranssta.ToArray();
                    tctrdcrossref1.Value = tntrdseriesnumber.ToArray();
                    tctratype1.Value = tcapoid.ToArray();

                    lcmd.Parameters.Add(tncltdpamc1);
                    lcmd.Parameters.Add(tccptycd1);
                    lcmd.Parameters.Add(tctrdinvtype1);
                    lcmd.Parameters.Add(tnsettno1);
                    lcmd.Parameters.Add(tccontract1);
                    lcmd.Parameters.Add(tcbuyercpid1);
                    lcmd.Parameters.Add(tnglobalrate1);
                    lcmd.Parameters.Add(tnglobalqty1);
                    lcmd.Parameters.Add(tnqty1);
                    lcmd.Parameters.Add(tcaccount1);
                    lcmd.Parameters.Add(tcselclientcd1);
                    lcmd.Parameters.Add(tntrdseriesnumber1);
                    lcmd.Parameters.Add(tctrdref1);
                    lcmd.Parameters.Add(tctrdcrossref1);
                    lcmd.Parameters.Add(tctratype1);
                    int i2 = lcmd.ExecuteNonQuery();

                    // This delvout statement has no date or action column. Its rows therefore
                    // repeat the first pass's delvout values, except for the session value read
                    // again in this pass.
                    sqlQry = "insert into delvout ";
                    sqlQry = sqlQry + " (cltdpamc, cptycd, isin, sessionno, seriesno, utrantype, tranref, instrtype, exchange, scripcode, remarks, crossref)";
                    sqlQry = sqlQry + " select cltdpamc, cptycd, isin, sessionno, seriesno, utrantype, tranref, instrtype, exchange, scripcode, remarks, crossref from (";
                    sqlQry = sqlQry + " select ";
                    sqlQry = sqlQry + " :tncltdpamc as cltdpamc , '" + loLdcommon.gcFirmnumber + "' as cptycd, :tccptycd as isin, :tnsettno as sessionno, :tctrdinvtype as seriesno,";
                    sqlQry = sqlQry + " :tnpaymentqty as utrantype, :tndelvqty as tranref, :tndlvpendqty as instrtype, '" + lcstockexchange + "' as exchange,";
                    sqlQry = sqlQry + " :tntrdseriesnumber as scripcode, :tctrdref as remarks, :tctrdcrossref as crossref from dual)";
                    lcmd.CommandType = System.Data.CommandType.Text;
                    lcmd.CommandText = sqlQry;
                    lcmd.BindByName = true;
                    lcmd.ArrayBindCount = tcisin.Count();
                    lcmd.Parameters.Clear();
                    tncltdpamc1.Value = tncltdpamc.ToArray();
                    tccptycd1.Value = tcisin.ToArray();
                    tnsettno1.Value = tcsauserid.ToArray();
                    tctrdinvtype1.Value = tntrddptransid.ToArray();
                    tnpaymentqty1.Value = tctrdcrossref.ToArray();
                    tndelvqty1.Value = tctrdref.ToArray();
                    tndlvpendqty1.Value = tctratype.ToArray();
                    tntrdseriesnumber1.Value = tctrdinvtype.ToArray();
                    tctrdref1.Value = tctrddptranssta.ToArray();
                    tctrdcrossref1.Value = tntrdseriesnumber.ToArray();

                    lcmd.Parameters.Add(tncltdpamc1);
                    lcmd.Parameters.Add(tccptycd1);
                    lcmd.Parameters.Add(tnsettno1);
                    lcmd.Parameters.Add(tctrdinvtype1);
                    lcmd.Parameters.Add(tnpaymentqty1);
                    lcmd.Parameters.Add(tndelvqty1);
                    lcmd.Parameters.Add(tndlvpendqty1);
                    lcmd.Parameters.Add(tntrdseriesnumber1);
                    lcmd.Parameters.Add(tctrdref1);
                    lcmd.Parameters.Add(tctrdcrossref1);
                    int i3 = lcmd.ExecuteNonQuery();

                    // lcrsatype is written as a literal into the NOT EXISTS filter of both delvin
                    // inserts below.
                    string lcrsatype = "R2R";
                    // These three parameters are used only by delvin. tcbuyer fills buyercpid from
                    // tradereqid, and tcinstsubtype and tcselclient fill instsubtype and
                    // selclientcd from partyid.
                    OracleParameter tcbuyercpid2 = new OracleParameter("tcbuyer", OracleDbType.Char);
                    OracleParameter tcinstsubtype1 = new OracleParameter("tcinstsubtype", OracleDbType.Char);
                    OracleParameter tcselclientcd2 = new OracleParameter("tcselclient", OracleDbType.Char);

                    // delvin traced: isin gets isin; sessionno gets sauserid1; seriesno gets
                    // tnSettlement; cltdpid gets cltdpcmctc; srno gets zero; cemarks1 gets the
                    // cltdpid column; trandate gets the payout date; cmctc gets sellercltdpid; qty
                    // gets qoe; rsa is 'DLV'.
                    sqlQry = "insert into delvin ";
                    sqlQry = sqlQry + " (isin, sessionno, seriesno, cptycd, cltdpid, srno, cemarks1, trandate, cmctc,";
                    sqlQry = sqlQry + " buyercpid, qty, instsubtype, selclientcd, rsa)";
                    sqlQry = sqlQry + " select isin, sessionno, seriesno, cptycd, cltdpid, srno, cemarks1, trandate, cmctc,";
                    sqlQry = sqlQry + " buyercpid, qty, instsubtype, selclientcd, rsa from (";
                    sqlQry = sqlQry + "select ";
                    sqlQry = sqlQry + " :tccptycd as isin, :tnsettno as sessionno, :tctrdinvtype as seriesno, '" + loLdcommon.gcFirmnumber + "' as cptycd, :tccontract as cltdpid, :tcselclientcd as srno, :tcaccount as cemarks1,";
                    sqlQry = sqlQry + " to_date('" + tdPayoutdate.ToString("dd-MM-yyyy") + "','dd-mm-yyyy') as trandate, :tcbuyercpid as cmctc,";
                    sqlQry = sqlQry + " :tcbuyer as buyercpid, :tnglobalrate as qty, :tcinstsubtype as instsubtype, :tcselclient as selclientcd, 'DLV' as rsa from dual) t";
                    // The subquery uses only isin and fixed values. A bound row is skipped when
                    // dpr_slbm already holds a row with that isin, rsa 'R2R' and trandate equal to
                    // the payout date. The first pass's R2R rows are visible here because this
                    // transaction inserted them, but they carry tdReversalDate, so they match only
                    // when the reversal date and the payout date fall on the same day.
                    sqlQry = sqlQry + " where not exists (select 1 from dpr_slbm s where s.isin = t.isin and s.rsa = '" + lcrsatype + "' and s.trandate = to_date('" + tdPayoutdate.ToString("dd-MM-yyyy") + "','dd-mm-yyyy'))";
                    lcmd.CommandType = System.Data.CommandType.Text;
                    lcmd.CommandText = sqlQry;
                    lcmd.BindByName = true;
                    lcmd.ArrayBindCount = tcisin.Count();
                    lcmd.Parameters.Clear();
                    tncltdpamc1.Value = tncltdpamc.ToArray();
                    tncltdpmc1.Value = tncltdpmc.ToArray();
                    tccptycd1.Value = tcisin.ToArray();
                    tnsettno1.Value = tcsauserid.ToArray();
                    tctrdinvtype1.Value = tntrddptransid.ToArray();
                    tccontract1.Value = tcchg_time.ToArray();
                    tcbuyercpid2.Value = tcbuyercpid.ToArray();
                    tcbuyercpid1.Value = tctran_type.ToArray();
                    tcaccount1.Value = tccontract.ToArray();
                    tcinstsubtype1.Value = tcinstsubtype.ToArray();
                    tcselclientcd2.Value = tcselclientcd.ToArray();
                    tnglobalrate1.Value = tndelvqty.ToArray();
                    tcselclientcd1.Value = tnsettno.ToArray();

                    lcmd.Parameters.Add(tccptycd1);
                    lcmd.Parameters.Add(tnsettno1);
                    lcmd.Parameters.Add(tctrdinvtype1);
                    lcmd.Parameters.Add(tccontract1);
                    lcmd.Parameters.Add(tcbuyercpid1);
                    lcmd.Parameters.Add(tcbuyercpid2);
                    lcmd.Parameters.Add(tnglobalrate1);
                    lcmd.Parameters.Add(tcinstsubtype1);
                    lcmd.Parameters.Add(tcselclientcd2);
                    lcmd.Parameters.Add(tcselclientcd1);
                    lcmd.Parameters.Add(tcaccount1);
                    // Inserts zero to n rows, depending on how many XML rows pass the NOT EXISTS
                    // filter.
                    lcmd.ExecuteNonQuery();

                    // This second delvin insert repeats the first with the same filter, but cmctc
                    // is null and :tcbuyercpid is not bound. Each XML row that passes the filter
                    // therefore yields two delvin rows; for example, 3 rows with no matching R2R
                    // row give 6 delvin rows, half with sellercltdpid in cmctc and half with null.
                    sqlQry = "insert into delvin ";
                    sqlQry = sqlQry + " (isin, sessionno, seriesno, cptycd, cltdpid, srno, cemarks1, trandate, cmctc,";
                    sqlQry = sqlQry + " buyercpid, qty, instsubtype, selclientcd, rsa)";
                    sqlQry = sqlQry + " select isin, sessionno, seriesno, cptycd, cltdpid, srno, cemarks1, trandate, cmctc,";
                    sqlQry = sqlQry + " buyercpid, qty, instsubtype, selclientcd, rsa from (";
                    sqlQry = sqlQry + "select ";
                    sqlQry = sqlQry + " :tccptycd as isin, :tnsettno as sessionno, :tctrdinvtype as seriesno, '" + loLdcommon.gcFirmnumber + "' as cptycd, :tccontract as cltdpid, :tcselclientcd as srno, :tcaccount as cemarks1,";
                    sqlQry = sqlQry + " to_date('" + tdPayoutdate.ToString("dd-MM-yyyy") + "','dd-mm-yyyy') as trandate, null as cmctc,";
                    sqlQry = sqlQry + " :tcbuyer as buyercpid, :tnglobalrate as qty, :tcinstsubtype as instsubtype, :tcselclient as selclientcd, 'DLV' as rsa from dual) t";
                    sqlQry = sqlQry + " where not exists (select 1 from dpr_slbm s where s.isin = t.isin and s.rsa = '" + lcrsatype + "' and s.trandate = to_date('" + tdPayoutdate.ToString("dd-MM-yyyy") + "','dd-mm-yyyy'))";
                    lcmd.CommandType = System.Data.CommandType.Text;
                    lcmd.CommandText = sqlQry;
                    lcmd.BindByName = true;
                    lcmd.ArrayBindCount = tcisin.Count();
                    lcmd.Parameters.Clear();
                    tncltdpamc1.Value = tncltdpamc.ToArray();
                    tncltdpmc1.Value = tncltdpmc.ToArray();
                    tccptycd1.Value = tcisin.ToArray();
                    tnsettno1.Value = tcsauserid.ToArray();
                    tctrdinvtype1.Value = tntrddptransid.ToArray();
                    tccontract1.Value = tcchg_time.ToArray();
                    tcbuyercpid2.Value = tcbuyercpid.ToArray();
                    tcaccount1.Value = tccontract.ToArray();
                    tcinstsubtype1.Value = tcinstsubtype.ToArray();
                    tcselclientcd2.Value = tcselclientcd.ToArray();
                    tnglobalrate1.Value = tndelvqty.ToArray();
                    tcselclientcd1.Value = tnsettno.ToArray();

                    lcmd.Parameters.Add(tccptycd1);
                    lcmd.Parameters.Add(tnsettno1);
                    lcmd.Parameters.Add(tctrdinvtype1);
                    lcmd.Parameters.Add(tccontract1);
                    lcmd.Parameters.Add(tcbuyercpid2);
                    lcmd.Parameters.Add(tnglobalrate1);
                    lcmd.Parameters.Add(tcinstsubtype1);
                    lcmd.Parameters.Add(tcselclientcd2);
                    lcmd.Parameters.Add(tcselclientcd1);
                    lcmd.Parameters.Add(tcaccount1);
                    int i5 = lcmd.ExecuteNonQuery();
                }
                // The commit is reached only after every insert in both passes has returned
                // without throwing.
                myTransaction.Commit();
                // The connection is closed right after the commit; the finally block disposes it
                // afterwards.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                lcRetVal = "OK";
                // These lists are locals, so clearing them and setting them to null only releases
                // their contents before the method returns.
                tncltdpamc.Clear();
                tncltdpmc.Clear();
                tcisin.Clear();
                tctran_type.Clear();
                tcsauserid.Clear();
                tcchg_time.Clear();
                tndelvqty.Clear();
                tndelivpendqty.Clear();
                tccontract.Clear();
                tnsettno.Clear();
                tctrdcrossref.Clear();
                tctrdref.Clear();
                tctratype.Clear();
                tntrddptransid.Clear();
                tctrdinvtype.Clear();
                tctrddptranssta.Clear();
                tntrdseriesnumber.Clear();
                tncltdpamc = null;
                tncltdpmc = null;
                tcisin = null;
                tctran_type = null;
                tcsauserid = null;
                tcchg_time = null;
                tndelvqty = null;
                tndelivpendqty = null;
                tccontract = null;
                tnsettno = null;
                tctrdcrossref = null;
                tctrdref = null;
                tctratype = null;
                tntrddptransid = null;
                tctrdinvtype = null;
                tctrddptranssta = null;
                tntrdseriesnumber = null;
                // Disposes the second-pass parameter objects now that the commit has finished.
                tncltdpamc1.Dispose();
                tncltdpmc1.Dispose();
                tccptycd1.Dispose();
                tnsettno1.Dispose();
                tccontract1.Dispose();
                tcbuyercpid1.Dispose();
                tcselclientcd1.Dispose();
                tcaccount1.Dispose();
                tnglobalqty1.Dispose();
                tnqty1.Dispose();
                tnpaymentqty1.Dispose();
                tndelvqty1.Dispose();
                tndlvpendqty1.Dispose();
                tnglobalrate1.Dispose();
                tctrdinvtype1.Dispose();
                tctrddptranssta1.Dispose();
                tntrdseriesnumber1.Dispose();
                tctrdref1.Dispose();
                tctrdcrossref1.Dispose();
                tncltdpamc1 = null;
                tncltdpmc1 = null;
                tccptycd1 = null;
                tnsettno1 = null;
                tccontract1 = null;
                tcbuyercpid1 = null;
                tcselclientcd1 = null;
                tcaccount1 = null;
                tnglobalqty1 = null;
                tnqty1 = null;
                tnpaymentqty1 = null;
                tndelvqty1 = null;
                tndlvpendqty1 = null;
                tnglobalrate1 = null;
                tctrdinvtype1 = null;
                tctrddptranssta1 = null;
                tntrdseriesnumber1 = null;
                tctrdref1 = null;
                tctrdcrossref1 = null;
                // The settlement table and the XML table are released last, just before "OK" is
                // returned.
                dtclsbsmt.Dispose();
                dtclsbsmt = null;
                dt1.Dispose();
                dt1 = null;
                sqlQry = null;
                return lcRetVal;

            }
            catch (Exception ex)
            {
                // The line number is read from the stack trace text. It stays 0 when the trace
                // carries no ":line" marker, or when more text follows the first one's number.
                int lnErrLineNom = 0;
                if (Regex.IsMatch(ex.StackTrace, @":line\s(\d+)"))
                {
                    if (Regex.Match(ex.StackTrace, @":line\s(\d+)").Index > 0)
                    { int.TryParse(ex.StackTrace.Substring(ex.StackTrace.IndexOf(":line", 0) + 6), out lnErrLineNom); }
                }

                // The message takes the form "Error Occured : [" followed by the exception text, a
                // line break, the method name from reflection and the parsed line number, which is
                // 0 when no number could be read.
                loLdcommon.gcErrormessage = "Error Occured : [" + ex.Message + Environment.NewLine + "Error occurred at : [" + MethodBase.GetCurrentMethod().Name + "] , Line nom : " + lnErrLineNom.ToString();
                // The transaction is null when the failure happened before it was begun, for
                // example during a TRANREF conversion in the first loop. Only a begun transaction
                // is rolled back.
                if (myTransaction != null)
                {
                    myTransaction.Rollback();
                }
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // The log receives the method name, the stack trace, the formatted message, the
                // firm number, the user id joined directly to the login IP address, and the last
                // SQL text held in sqlQry.
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, sqlQry);
                // Any exception ends in null, so callers tell success from failure only by
                // comparing the result with "OK" and then read gcErrormessage.
                return null;

            }
            finally
            {
                // The finally block runs on every exit from the try block, including the early
                // validation returns and the success path. It disposes whichever adapter the last
                // session query left behind.
                if (loLdcommon.moDataadapter != null)
                {
                    loLdcommon.moDataadapter.Dispose();
                }
                loLdcommon.moDataadapter = null;
                // gcConn is disposed and set to null on every exit from the try block, whether the
                // call succeeded or failed. loLdcommon therefore cannot run another database call
                // until the caller assigns and opens a new connection.
                loLdcommon.gcConn.Dispose();
                loLdcommon.gcConn = null;
            }
        }
    }
}
