/*
 * Imports payment data into Oracle for the current user's firm through one ldclasslibrary
 * connection opened in the constructor; SQL text, column names and messages all come from
 * A.StringTable lookups by number. PaymentReq_Save_ turns an XML file into parallel arrays and
 * runs two array-bound statements in one transaction. CopytoServer uploads a file, runs an import
 * procedure picked by option name and reads back result rows; when none is flagged, it applies the
 * caller's list through ScanPay_Auto or pay_insrt_coll_transactionwith_lockedrest, which commit
 * the shared transaction. Failures are logged, stored in gcErrormessage and either returned as
 * false or rethrown with only their message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Text;
using Oracle.ManagedDataAccess.Client;
using ftpservertransfer;
namespace DAL
{
    public class DALPaymentImport : DalDispose
    {
        /// <summary>
        /// Connection wrapper shared by every method. It holds the Oracle connection, the reused
        /// data adapter, firm, user and year values, and gcErrormessage, through which failures are
        /// reported.
        /// </summary>
        Ldcommon.ldclasslibrary Lc = null;
        /// <summary>
        /// Current user, read for firm number, user name and financial year in SQL text and passed
        /// to the dalLDClassLibrary helpers.
        /// </summary>
        Model.modUser prefix;
        /// <summary>
        /// Connects for the given user; the string Initconnection returns is discarded.
        /// </summary>
        public DALPaymentImport(Model.modUser currUser)
        {
            Lc = new Ldcommon.ldclasslibrary();
            prefix = currUser;
            DBConnection.Initconnection(currUser, Lc, "");
        }

        /// <summary>
        /// Public entry point for the XML save. Any message left in gcErrormessage is rethrown as
        /// an exception, so validation failures and logged database errors reach callers as
        /// exceptions whenever ErrorHelper.HasError recognises them. The finally block kills the
        /// connection on every path.
        /// </summary>
        public bool PaymentReq_Save(string tcPaymentRequestXmlFile, int tnProductCode, string tcEntryMethod, out int nBatchNo)
        {
            try
            {

                bool HasUpload = PaymentReq_Save_(tcPaymentRequestXmlFile, tnProductCode, tcEntryMethod, out nBatchNo, Lc);
                // Read after the call because PaymentReq_Save_ reports failure by setting this
                // message and returning false rather than throwing.
                string Errlst = Lc.gcErrormessage;

                if (ErrorHelper.HasError(Errlst))
                {
#pragma warning disable CA1303 // Do not pass literals as localized parameters
                    throw new Exception(Errlst);
#pragma warning restore CA1303 // Do not pass literals as localized parameters
                }
                else
                {

                    return HasUpload;
                }

            }

            finally
            {
                DBConnection.Kill(Lc);
            }
        }
        /// <summary>
        /// Loads rows from an XML file and writes them with two array-bound statements inside one
        /// transaction, each statement executed once for all rows. It returns true after commit. On
        /// failure it returns false with gcErrormessage set, and nBatchNo stays 0 unless the batch
        /// query has run.
        /// </summary>
        bool
        PaymentReq_Save_(string tcPaymentRequestXmlFile, int tnProductCode, string tcEntryMethod, out int nBatchNo, Ldcommon.ldclasslibrary Lc)
        {
            string lcScript = string.Empty;
            Oracle.ManagedDataAccess.Client.OracleCommand lcm = Lc.gcConn.CreateCommand();
            // Null until BeginTransaction, so the catch only rolls back once database work has
            // started.
            OracleTransaction txn = null;
            nBatchNo = 0;

            try
            {
                // Empty path, missing file and an XML file without rows are each rejected before a
                // transaction exists: the connection is closed and false is returned with a
                // message from the string table.
                if (string.IsNullOrEmpty(tcPaymentRequestXmlFile))
                {
#pragma warning disable CA1303 // Do not pass literals as localized parameters
                    Lc.gcErrormessage = A.StringTable.Get(2222980);
#pragma warning restore CA1303 // Do not pass literals as localized parameters
                    if (Lc.gcConn.State == ConnectionState.Open) Lc.gcConn.Close();

                    return false;
                }

                if (!File.Exists(tcPaymentRequestXmlFile))
                {
#pragma warning disable CA1303 // Do not pass literals as localized parameters
                    // The message wraps the trimmed path between two table strings so the user
                    // sees which file was missing.
                    Lc.gcErrormessage = A.StringTable.Get(2223083) + tcPaymentRequestXmlFile.Trim() + A.StringTable.Get(536456);
#pragma warning restore CA1303 // Do not pass literals as localized parameters
                    if (Lc.gcConn.State == ConnectionState.Open) Lc.gcConn.Close();
                    return false;
                }

                DataTable LcPayReqFromXml = new DataTable();
                // ReadXml infers the columns from the file. Each column name read in the loop must
                // exist, or the indexer throws into the outer catch, which rolls back and logs.
                LcPayReqFromXml.ReadXml(tcPaymentRequestXmlFile);

                if (LcPayReqFromXml.Rows.Count == 0)
                {
#pragma warning disable CA1303 // Do not pass literals as localized parameters
                    Lc.gcErrormessage = A.StringTable.Get(2223134);
#pragma warning restore CA1303 // Do not pass literals as localized parameters
                    if (Lc.gcConn.State == ConnectionState.Open) Lc.gcConn.Close();
                    return false;
                }

                // Parallel per-row lists filled in XML row order. Every array bound later must
                // have ntoken.Count elements, because that count becomes the ArrayBindCount of
                // both statements.
                List<long> num = new List<long>();
                List<long> nse = new List<long>();
                List<short> nrl = new List<short>();
                List<int> ntoken = new List<int>();
                List<int> lwba = new List<int>();
                List<string> ca = new List<string>();
                List<string> csrce = new List<string>();
                List<double> actreqbl = new List<double>();
                List<string> cnnctac = new List<string>();
                List<string> crmsr = new List<string>();
                List<string> cbscde = new List<string>();
                List<string> CpaymntDate = new List<string>();
                List<string> lattct = new List<string>();

                // The transaction begins only after validation, so the early returns above have
                // nothing to roll back.
                txn = Lc.gcConn.BeginTransaction();
                lcm.Transaction = txn;
                DataTable DT = new DataTable();
                lcScript = A.StringTable.Get(2223235);

                Lc.moDataadapter = new OracleDataAdapter(lcScript, Lc.gcConn);
                Lc.moDataadapter.Fill(DT);
                // The batch number comes from the first row of the first lookup. An empty result
                // makes Rows[0] throw into the outer catch. The number is spliced into the first
                // statement as a literal shared by every row.
                nBatchNo = Convert.ToInt32(DT.Rows[0][A.StringTable.Get(2223362)]);

                for (int row = 0; row <= LcPayReqFromXml.Rows.Count - 1; row++)
                {
                    try
                    {
                        // Each XML row runs its own lookup, whose first-row value becomes that
                        // row's element in ntoken, the array bound first in both statements.
                        DT = new DataTable();
                        lcScript = A.StringTable.Get(2223379);
                        Lc.moDataadapter = new OracleDataAdapter(lcScript, Lc.gcConn);
                        int gfDT = Lc.moDataadapter.Fill(DT);
                        ntoken.Add(Convert.ToInt32(DT.Rows[0][A.StringTable.Get(2223504)]));
                    }
                    catch (Exception)
                    {
#pragma warning disable CA1303 // Do not pass literals as localized parameters
                        Lc.gcErrormessage = A.StringTable.Get(2223521);
#pragma warning restore CA1303 // Do not pass literals as localized parameters
                        if (Lc.gcConn.State == ConnectionState.Open) Lc.gcConn.Close();
                        return false;
                    }
                    ca.Add(Convert.ToString(LcPayReqFromXml.Rows[row][A.StringTable.Get(2223606)]));
                    csrce.Add(Convert.ToString(LcPayReqFromXml.Rows[row][A.StringTable.Get(1330347)]));
                    actreqbl.Add(Convert.ToDouble(LcPayReqFromXml.Rows[row][A.StringTable.Get(2223627)]));
                    cnnctac.Add(Convert.ToString(LcPayReqFromXml.Rows[row][A.StringTable.Get(1331372)]));
                    // A null or empty value in this column is replaced by a fixed table string, so
                    // the bound element is never empty.
                    crmsr.Add((!string.IsNullOrEmpty(Convert.ToString(LcPayReqFromXml.Rows[row][A.StringTable.Get(2223644)]))) ? Convert.ToString(LcPayReqFromXml.Rows[row][A.StringTable.Get(2223644)]) : A.StringTable.Get(2223673));
                    // Right-padded with spaces to 25 characters; PadRight never truncates, so
                    // longer values pass through unchanged.
                    cbscde.Add(Convert.ToString(LcPayReqFromXml.Rows[row][A.StringTable.Get(2223680)]).PadRight(25));
                    // A zero per row, bound through online_scr in the first statement.
                    nrl.Add(0);
                    lattct.Add(Convert.ToString(LcPayReqFromXml.Rows[row][A.StringTable.Get(2223701)]));
                    CpaymntDate.Add(Convert.ToString(LcPayReqFromXml.Rows[row][A.StringTable.Get(2223724)]));
                }
                lcm.CommandType = CommandType.Text;
                // BindByName makes ODP.NET match parameters by placeholder name, so each statement
                // can bind only the subset it uses in any Add order.
                lcm.BindByName = true;
                // The parameter objects are created once and shared by both statements;
                // Parameters.Clear before each statement lets them be added again with new arrays.
                OracleParameter batch_no = new OracleParameter(A.StringTable.Get(2223741), OracleDbType.NChar, 10, ParameterDirection.Input);
                OracleParameter bankaccount_no = new OracleParameter(A.StringTable.Get(2223758), OracleDbType.NChar, 10, ParameterDirection.Input);
                OracleParameter amount = new OracleParameter(A.StringTable.Get(2223779), OracleDbType.Char, 10, ParameterDirection.Input);
                OracleParameter to_sourcecode = new OracleParameter(A.StringTable.Get(514251), OracleDbType.Char, ParameterDirection.Input);
                OracleParameter beneficaryacc_no = new OracleParameter(A.StringTable.Get(2223802), OracleDbType.NChar, ParameterDirection.Input);
                OracleParameter payment_toid = new OracleParameter(A.StringTable.Get(2223839), OracleDbType.Char, ParameterDirection.Input);
                OracleParameter IFSC_bankcode = new OracleParameter(A.StringTable.Get(2223862), OracleDbType.Char, ParameterDirection.Input);
                OracleParameter client_code = new OracleParameter(A.StringTable.Get(2223883), OracleDbType.Char, ParameterDirection.Input);
                OracleParameter online_scr = new OracleParameter(A.StringTable.Get(2223914), OracleDbType.NChar, ParameterDirection.Input);
                OracleParameter enable_All = new OracleParameter(A.StringTable.Get(2223937), OracleDbType.Char, ParameterDirection.Input);
                OracleParameter isFromAUTOUPLOADED = new OracleParameter(A.StringTable.Get(2223970), OracleDbType.Char, ParameterDirection.Input);

                // Today's date is captured once, so both statements embed the same date text,
                // formatted with the same table pattern.
                DateTime ldToday = DateTime.Today;
                lcScript = string.Empty;
                lcScript = A.StringTable.Get(2223993);

                lcScript = lcScript + A.StringTable.Get(2224076) + Lc.gcFirmnumber + A.StringTable.Get(2224119);
                lcScript = lcScript + A.StringTable.Get(2224196) + ldToday.ToString(A.StringTable.Get(290632)) + A.StringTable.Get(2224239);
                // The first statement embeds the firm number, today's date, the product code, the
                // user id, the entry method and the batch number as literals. Single quotes in the
                // user id and entry method are doubled, and a null entry method is treated as
                // empty. Example: an entry method ab'c is written as ab''c.
                lcScript = lcScript + A.StringTable.Get(517912) + tnProductCode.ToString() + A.StringTable.Get(2224433) + Convert.ToString(Lc.gcUserid).Replace("'", "''") + A.StringTable.Get(2224470) + (tcEntryMethod ?? string.Empty).Replace("'", "''") + A.StringTable.Get(2224511) + nBatchNo.ToString() + A.StringTable.Get(2224669);
                lcScript += A.StringTable.Get(2224726);
                lcScript += A.StringTable.Get(2224924);
                lcScript += A.StringTable.Get(2225136);
                lcScript += A.StringTable.Get(2225197);
                lcScript += A.StringTable.Get(2225435);
                lcScript += A.StringTable.Get(2225492);
                lcScript += A.StringTable.Get(2225529);
                lcScript += A.StringTable.Get(2225775);
                lcScript += A.StringTable.Get(2226059);
                lcScript += A.StringTable.Get(2226094);
                lcScript += A.StringTable.Get(2226354);

                lcm.CommandText = lcScript;
                lcm.Parameters.Clear();
                // Five arrays are bound here. Each holds one element per XML row in the same
                // order, so element i of every array describes row i.
                lcm.Parameters.Add(batch_no).Value = ntoken.ToArray();
                lcm.Parameters.Add(to_sourcecode).Value = csrce.ToArray();
                lcm.Parameters.Add(beneficaryacc_no).Value = actreqbl.ToArray();
                lcm.Parameters.Add(online_scr).Value = nrl.ToArray();
                lcm.Parameters.Add(enable_All).Value = lattct.ToArray();

                // ArrayBindCount makes ODP.NET run the statement once per element in a single
                // call; its value is ntoken.Count, which every bound array matches.
                lcm.ArrayBindCount = ntoken.Count();
                int lnRowsAffected = lcm.ExecuteNonQuery();
                // The second statement is built the same way, again with the firm number and
                // today's date spliced in as literals.
                lcScript = A.StringTable.Get(2226594);
                lcScript = lcScript + A.StringTable.Get(2040340) + Lc.gcFirmnumber + A.StringTable.Get(2226675) + ldToday.ToString(A.StringTable.Get(290632)) + A.StringTable.Get(2226772);
                lcScript += A.StringTable.Get(2226833);
                lcScript += A.StringTable.Get(2227261);
                lcScript += A.StringTable.Get(2227314);
                lcScript += A.StringTable.Get(2227514);
                lcScript += A.StringTable.Get(2227577);
                lcScript += A.StringTable.Get(2227670);
                lcScript += A.StringTable.Get(2227743);
                lcScript += A.StringTable.Get(2227816);
                lcScript += A.StringTable.Get(2227960);
                lcScript += A.StringTable.Get(489335);
                lcScript += A.StringTable.Get(2228059);
                lcScript += A.StringTable.Get(2228090);
                lcScript += A.StringTable.Get(2228234);
                lcScript += A.StringTable.Get(2228436);
                lcScript += A.StringTable.Get(2228467);
                lcScript += A.StringTable.Get(2228625);

                lcm.CommandText = lcScript;
                lcm.Parameters.Clear();
                // Eight arrays are bound. batch_no, beneficaryacc_no and to_sourcecode reuse the
                // same lists as the first statement, so element i refers to the same XML row in
                // both.
                lcm.Parameters.Add(batch_no).Value = ntoken.ToArray();
                lcm.Parameters.Add(payment_toid).Value = cnnctac.ToArray();
                lcm.Parameters.Add(amount).Value = ca.ToArray();
                lcm.Parameters.Add(beneficaryacc_no).Value = actreqbl.ToArray();
                lcm.Parameters.Add(IFSC_bankcode).Value = crmsr.ToArray();
                lcm.Parameters.Add(client_code).Value = cbscde.ToArray();
                lcm.Parameters.Add(to_sourcecode).Value = csrce.ToArray();
                lcm.Parameters.Add(isFromAUTOUPLOADED).Value = CpaymntDate.ToArray();
                lcm.ArrayBindCount = ntoken.Count();
                int lnRowsAffected1 = lcm.ExecuteNonQuery();

                // Both statements commit together; if either throws, the catch rolls back and
                // neither is kept.
                if (txn != null) txn.Commit();
                return true;
            }
            catch (Exception err)
            {
                // Builds a line number for the message. If the pattern matches the stack trace at
                // a position above 0, the text from six characters past the marker to the end of
                // the trace is converted to an int. Otherwise errlnno stays 0.
                int errlnno = 0;
                if (Regex.IsMatch(err.StackTrace, A.StringTable.Get(10378)))
                {
                    if (Regex.Match(err.StackTrace, A.StringTable.Get(10378)).Index > 0)
                    {
                        errlnno = Convert.ToInt32(err.StackTrace.Substring(err.StackTrace.IndexOf(A.StringTable.Get(10389), 0) + 6));
                    }
                }
                // The composed message replaces gcErrormessage, which PaymentReq_Save then
                // rethrows.
                Lc.gcErrormessage = A.StringTable.Get(10402) + err.Message + Environment.NewLine + A.StringTable.Get(10449) + MethodBase.GetCurrentMethod().Name + A.StringTable.Get(15719) + errlnno.ToString();

                if (txn != null) txn.Rollback();
                if (Lc.gcConn.State == ConnectionState.Open)
                {
                    Lc.gcConn.Close();
                }
                // The log entry records the stack trace, the message, firm number, user id joined
                // to login IP, and lcScript, the last SQL text built before the failure.
                Lc.WriteToErrorLog(A.StringTable.Get(2228831) + MethodBase.GetCurrentMethod().Name, err.StackTrace, Lc.gcErrormessage, Lc.gcFirmnumber, Lc.gcUserid + Lc.gcLoginipaddress, lcScript);
                return false;
            }
        }
        /// <summary>
        /// Called by CopytoServer for one option once its result rows show no errors. It gives each
        /// list item a voucher series from a delimited file and runs one array-bound statement over
        /// the whole list. It then commits the caller's transaction. On failure it rolls that
        /// transaction back, closes the connection, logs and throws a new exception with only the
        /// message.
        /// </summary>
        void ScanPay_Auto(List<Model.PayDetFundTransBankSel> mList, string tcPayImportDataXml, OracleTransaction txn)
        {
            string lcScript = string.Empty;

            OracleCommand lcmd = Lc.gcConn.CreateCommand();
            OracleCommand lcmda = Lc.gcConn.CreateCommand();
            try
            {
                lcmd.CommandType = CommandType.Text;
                // The caller's transaction is attached so this statement is committed or rolled
                // back together with CopytoServer's procedure work.
                lcmd.Transaction = txn;
                if (File.Exists(tcPayImportDataXml))
                {
                    // The reader is closed after the loop finishes normally, and a missing file
                    // simply skips the loop.
                    StreamReader srReader = new StreamReader(tcPayImportDataXml);
                    string tcPayImpData = string.Empty;
                    while ((tcPayImpData = srReader.ReadLine()) != null)
                    {
                        // Each line is split on a table separator with empty fields kept, so field
                        // 0 and field 9 keep fixed positions. Items whose trimmed client code
                        // equals field 9 get field 0 as their series. A later line for the same
                        // client overwrites an earlier one, and a line with fewer than ten fields
                        // throws into the catch.
                        string[] tcPayImpDat = tcPayImpData.Split(new string[] { A.StringTable.Get(13764) }, StringSplitOptions.None);
                        mList.Where(c => c.CCLIENTCODE.Trim() == tcPayImpDat[9].Trim()).ToList().ForEach(c => c.CVOUCHERSERIES = tcPayImpDat[0]);
                    }
                    srReader.Close();
                }
                // Null or whitespace-only series are replaced with a fixed table string before
                // binding.
                mList.Where(c => string.IsNullOrWhiteSpace(c.CVOUCHERSERIES)).ToList().ForEach(c => c.CVOUCHERSERIES = A.StringTable.Get(291954));

                // Four parallel projections in list order; element i of each belongs to list item
                // i.
                List<string> acnctc = mList.Select(o => o.CCLIENTCODE).ToList();
                List<string> ctrfr = mList.Select(o => o.CACCEPTEDMODE).ToList();
                List<string> actnmr = mList.Select(o => o.CACCOUNTNUMBER).ToList();
                List<string> vocherseries = mList.Select(o => o.CVOUCHERSERIES).ToList();
                lcmd.CommandText = A.StringTable.Get(2228862);
                // The firm number is spliced between two table strings to qualify a name in the
                // statement text.
                lcmd.CommandText = lcmd.CommandText + A.StringTable.Get(2228981) + prefix.FirmNumber + A.StringTable.Get(15714);
                lcmd.CommandText += A.StringTable.Get(2229022);
                lcmd.CommandText += A.StringTable.Get(2229085);
                lcmd.CommandText += A.StringTable.Get(2229148);
                lcmd.CommandType = CommandType.Text;
                lcmd.BindByName = true;
                // All four arrays are projections of mList, so each has exactly acnctc.Count
                // elements, matching this count.
                lcmd.ArrayBindCount = Convert.ToInt32(acnctc.Count);
                OracleParameter CCLIENTCODE = new OracleParameter(A.StringTable.Get(514251), OracleDbType.Char, 10);
                OracleParameter accountnumber = new OracleParameter(A.StringTable.Get(2229251), OracleDbType.Char);
                OracleParameter accptedmod = new OracleParameter(A.StringTable.Get(2229284), OracleDbType.Char);
                OracleParameter CACCOUNTNUMBER = new OracleParameter(A.StringTable.Get(2229311), OracleDbType.Char);
                CCLIENTCODE.Value = acnctc.ToArray();
                accountnumber.Value = vocherseries.ToArray();
                accptedmod.Value = ctrfr.ToArray();
                CACCOUNTNUMBER.Value = actnmr.ToArray();
                lcmd.Parameters.Clear();
                // With BindByName on, the Add order here does not have to follow the placeholder
                // order in the statement.
                lcmd.Parameters.Add(accountnumber);
                lcmd.Parameters.Add(CCLIENTCODE);
                var accptedmdo_para = lcmd.Parameters.Add(accptedmod);
                var CACCOUNTNUMBER_para = lcmd.Parameters.Add(CACCOUNTNUMBER);
                int row_cnt = lcmd.ExecuteNonQuery();
                // Commits the transaction passed in by CopytoServer, ending it. CopytoServer tests
                // the transaction's Connection before committing again.
                txn.Commit();
            }
            catch (Exception Err)
            {
                int errlnno = 0;
                if (Regex.IsMatch(Err.StackTrace, A.StringTable.Get(10378)))
                {
                    if (Regex.Match(Err.StackTrace, A.StringTable.Get(10378)).Index > 0)
                    {
                        errlnno = Convert.ToInt32(Err.StackTrace.Substring(Err.StackTrace.IndexOf(A.StringTable.Get(10389), 0) + 6));
                    }
                }
                Lc.gcErrormessage = A.StringTable.Get(10402) + Err.Message + Environment.NewLine + A.StringTable.Get(10449) + MethodBase.GetCurrentMethod().Name + A.StringTable.Get(15719) + errlnno.ToString();
                // Rolling back the caller's transaction also undoes the stored-procedure work
                // CopytoServer ran in it; the rethrown exception reaches CopytoServer's catch.
                if (txn != null) txn.Rollback();
                if (Lc.gcConn.State == ConnectionState.Open)
                {
                    Lc.gcConn.Close();
                }
                Lc.WriteToErrorLog(A.StringTable.Get(2229332) + MethodBase.GetCurrentMethod().Name, Err.StackTrace, Lc.gcErrormessage, Lc.gcFirmnumber, Lc.gcUserid + Lc.gcLoginipaddress, lcScript);
                throw new Exception(Err.Message);
            }
        }
        /// <summary>
        /// Called by CopytoServer with the batch number it fetched. Series are set from the
        /// delimited file, then the path decides the branch. A path equal to a fixed table string
        /// runs one four-array statement. Any other path runs a fourteen-parameter statement for
        /// every item, then a second statement for items with a positive transfer amount. It
        /// commits the caller's transaction, or rolls back and rethrows.
        /// </summary>
        void pay_insrt_coll_transactionwith_lockedrest(List<Model.PayDetFundTransBankSel> mList, string tcPayImportDataXml, int batchnumber, OracleTransaction txn)
        {
            string lcScript = string.Empty;
            OracleCommand lcmd = Lc.gcConn.CreateCommand();
            OracleCommand lcmda = Lc.gcConn.CreateCommand();
            try
            {
                lcmd.CommandType = CommandType.Text;
                lcmd.Transaction = txn;
                // Every series is reset to a table string first, so items with no matching line
                // keep that value rather than one left on the list earlier.
                mList.ForEach(c => c.CVOUCHERSERIES = A.StringTable.Get(10546));
                if (File.Exists(tcPayImportDataXml))
                {
                    StreamReader srReader = new StreamReader(tcPayImportDataXml);
                    string tcPayImpData = string.Empty;
                    while ((tcPayImpData = srReader.ReadLine()) != null)
                    {
                        string[] tcPayImpDat = tcPayImpData.Split(new string[] { A.StringTable.Get(13764) }, StringSplitOptions.None);
                        // Same matching as ScanPay_Auto: field 9 of each line against the trimmed
                        // client code, with field 0 stored as the series.
                        mList.Where(c => c.CCLIENTCODE.Trim() == tcPayImpDat[9].Trim()).ToList().ForEach(c => c.CVOUCHERSERIES = tcPayImpDat[0]);
                    }
                    srReader.Close();
                }
                // Branches on the path itself, compared with a fixed table string, not on the
                // file's content.
                if (tcPayImportDataXml == A.StringTable.Get(2229381))
                {
                    List<String> vocherseries = mList.Select(o => o.CVOUCHERSERIES).ToList();
                    List<String> acnctc = mList.Select(o => o.CCLIENTCODE).ToList();
                    List<String> ctrfr = mList.Select(o => o.CACCEPTEDMODE).ToList();
                    List<String> acntnmbr = mList.Select(o => o.CACCOUNTNUMBER).ToList();
                    lcmd.CommandText = A.StringTable.Get(2228862);
                    lcmd.CommandText = lcmd.CommandText + A.StringTable.Get(2228981) + prefix.FirmNumber + A.StringTable.Get(15714);
                    lcmd.CommandText += A.StringTable.Get(2229022);
                    lcmd.CommandText += A.StringTable.Get(2229085);
                    lcmd.CommandText += A.StringTable.Get(2229412);
                    lcmd.CommandType = CommandType.Text;
                    lcmd.BindByName = true;
                    // All arrays on this branch are full projections of mList, so each matches
                    // this count.
                    lcmd.ArrayBindCount = Convert.ToInt32(acnctc.Count);
                    OracleParameter CCLIENTCODE = new OracleParameter(A.StringTable.Get(514251), OracleDbType.Char, 10);
                    OracleParameter accountnumber = new OracleParameter(A.StringTable.Get(2229251), OracleDbType.Char);
                    OracleParameter accptedmod = new OracleParameter(A.StringTable.Get(2229284), OracleDbType.Char);
                    OracleParameter CACCOUNTNUMBER = new OracleParameter(A.StringTable.Get(2229311), OracleDbType.Char);
                    CCLIENTCODE.Value = acnctc.ToArray();
                    accountnumber.Value = vocherseries.ToArray();
                    accptedmod.Value = ctrfr.ToArray();
                    CACCOUNTNUMBER.Value = acntnmbr.ToArray();
                    lcmd.Parameters.Clear();
                    var accountnumber_para = lcmd.Parameters.Add(accountnumber);
                    var CCLIENTCODE_para = lcmd.Parameters.Add(CCLIENTCODE);
                    var accptedmdo_para = lcmd.Parameters.Add(accptedmod);
                    var CACCOUNTNUMBER_para = lcmd.Parameters.Add(CACCOUNTNUMBER);

                    int row_cnt = lcmd.ExecuteNonQuery();
                }
                else
                {
                    // The first thirteen lists project every item; the three _lckrst lists keep
                    // only items with NTRANSFERAMOUNT above zero and share that filter, so they
                    // stay aligned. Example: amounts 100, 0 and 25 give three-element full lists
                    // and two-element filtered lists.
                    List<Double> NTOKENNUMBER = mList.Select(o => o.NTOKENNUMBER).ToList();
                    List<String> accounttypre = mList.Select(o => o.CVOUCHERSERIES).ToList();
                    List<Double> NTRANSFERAMOUNT = mList.Select(o => o.NTRANSFERAMOUNT).ToList();
                    List<Double> NNETMARGIN = mList.Select(o => o.NNETMARGIN).ToList();
                    List<Double> NGROSSEXPOSURE = mList.Select(o => o.NGROSSEXPOSURE).ToList();
                    List<Double> NPERMARGIN = mList.Select(o => o.NPERMARGIN).ToList();
                    List<Double> NTODAYDRCR = mList.Select(o => o.NTODAYDRCR).ToList();
                    List<Double> NFORTHDRCR = mList.Select(o => o.NFORTHDRCR).ToList();
                    List<Double> NLOWPOSSIBLE = mList.Select(o => o.NLOWPOSSIBLE).ToList();
                    List<Double> NREMPER = mList.Select(o => o.NREMPER).ToList();
                    List<String> CUSERNOTES = mList.Select(o => o.CUSERNOTES).ToList();
                    List<String> CCLIENTCODE = mList.Select(o => o.CCLIENTCODE).ToList();
                    List<String> CSTATUS = mList.Select(o => o.CSTATUS).ToList();
                    List<Double> NTOKENNUMBER_lckrst = mList.Where(c => c.NTRANSFERAMOUNT > 0).Select(o => o.NTOKENNUMBER).ToList();
                    List<String> ctrfr_lckrst = mList.Where(c => c.NTRANSFERAMOUNT > 0).Select(o => o.CACCEPTEDMODE).ToList();
                    List<String> accountnumber_unlckrst = mList.Where(c => c.NTRANSFERAMOUNT > 0).Select(o => o.CTRANSFERBANK).ToList();
                    // The user name and batch number are spliced into the statement text as
                    // literals, and the firm number is added a few lines further down.
                    lcmd.CommandText = A.StringTable.Get(2229471) + prefix.UserName + A.StringTable.Get(2229743) + batchnumber.ToString() + A.StringTable.Get(488030);
                    lcmd.CommandText += A.StringTable.Get(2229774);
                    lcmd.CommandText += A.StringTable.Get(2229990);
                    lcmd.CommandText += A.StringTable.Get(2230242);
                    lcmd.CommandText = lcmd.CommandText + A.StringTable.Get(1334862) + prefix.FirmNumber + A.StringTable.Get(15714);
                    lcmd.CommandText += A.StringTable.Get(2230436);
                    lcmd.CommandType = CommandType.Text;
                    lcmd.BindByName = true;
                    // The first command's count is the full item count; the filtered lists are
                    // used only by the second command.
                    lcmd.ArrayBindCount = Convert.ToInt32(NTOKENNUMBER.Count);
                    OracleParameter CCLIENTCODEMST = new OracleParameter(A.StringTable.Get(554937), OracleDbType.Double);
                    OracleParameter CCLIENTCODE_p = new OracleParameter(A.StringTable.Get(514251), OracleDbType.Char, 10);
                    OracleParameter accountnumber = new OracleParameter(A.StringTable.Get(2230563), OracleDbType.Char, 10);
                    OracleParameter accountnumber_listkvar = new OracleParameter(A.StringTable.Get(2229251), OracleDbType.Char, 14);
                    OracleParameter accountnumber_listkconst = new OracleParameter(A.StringTable.Get(2230582), OracleDbType.Char, 2000);
                    OracleParameter NTRANSAMT = new OracleParameter(A.StringTable.Get(2230607), OracleDbType.Double);
                    OracleParameter NNETMARGIN_para = new OracleParameter(A.StringTable.Get(2230650), OracleDbType.Double);
                    OracleParameter NGROSSEXPORESURE = new OracleParameter(A.StringTable.Get(2230685), OracleDbType.Double);
                    OracleParameter NPERMARGIN_para = new OracleParameter(A.StringTable.Get(2230718), OracleDbType.Double);
                    OracleParameter NTODAYDRCR_para = new OracleParameter(A.StringTable.Get(2230759), OracleDbType.Double);
                    OracleParameter NFORTHDRCR_para = new OracleParameter(A.StringTable.Get(2230784), OracleDbType.Double);
                    OracleParameter NLOWPOSSIBLE_para = new OracleParameter(A.StringTable.Get(2230809), OracleDbType.Double);
                    OracleParameter NREMPER_para = new OracleParameter(A.StringTable.Get(2230846), OracleDbType.Double);
                    OracleParameter NTOKENNUMBER_para = new OracleParameter(A.StringTable.Get(2230875), OracleDbType.Double);
                    CCLIENTCODEMST.Value = NTOKENNUMBER.ToArray();
                    CCLIENTCODE_p.Value = CCLIENTCODE.ToArray();
                    accountnumber.Value = CSTATUS.ToArray();
                    accountnumber_listkvar.Value = accounttypre.ToArray();
                    accountnumber_listkconst.Value = CUSERNOTES.ToArray();
                    NTRANSAMT.Value = NNETMARGIN.ToArray();
                    NNETMARGIN_para.Value = NTRANSFERAMOUNT.ToArray();
                    NGROSSEXPORESURE.Value = NGROSSEXPOSURE.ToArray();
                    NPERMARGIN_para.Value = NPERMARGIN.ToArray();
                    NTODAYDRCR_para.Value = NTODAYDRCR.ToArray();
                    NFORTHDRCR_para.Value = NFORTHDRCR.ToArray();
                    NLOWPOSSIBLE_para.Value = NFORTHDRCR.ToArray();
                    NREMPER_para.Value = NLOWPOSSIBLE.ToArray();
                    NTOKENNUMBER_para.Value = NREMPER.ToArray();
                    // With BindByName on, each parameter is matched by its table-string name, so
                    // the Add order here does not matter.
                    lcmd.Parameters.Clear();
                    var CCLIENTCODEMST_para = lcmd.Parameters.Add(CCLIENTCODEMST);
                    var CCLIENTCODE_para = lcmd.Parameters.Add(CCLIENTCODE_p);
                    lcmd.Parameters.Add(accountnumber);
                    lcmd.Parameters.Add(accountnumber_listkvar);
                    var accountnumber_listkconst_para = lcmd.Parameters.Add(accountnumber_listkconst);
                    var NTRANSAMT_para = lcmd.Parameters.Add(NTRANSAMT);
                    var NNETMARGIN_parm = lcmd.Parameters.Add(NNETMARGIN_para);
                    var NGROSSEXPORESURE_para = lcmd.Parameters.Add(NGROSSEXPORESURE);
                    var NPERMARGIN_paar = lcmd.Parameters.Add(NPERMARGIN_para);
                    var NTODAYDRCR_paara = lcmd.Parameters.Add(NTODAYDRCR_para);
                    var NFORTHDRCR_paar = lcmd.Parameters.Add(NFORTHDRCR_para);
                    var NLOWPOSSIBLE_paar = lcmd.Parameters.Add(NLOWPOSSIBLE_para);
                    lcmd.Parameters.Add(NREMPER_para);
                    var NTOKENNUMBER_paa = lcmd.Parameters.Add(NTOKENNUMBER_para);
                    int row_cnt = lcmd.ExecuteNonQuery();
                    // The second command shares the caller's transaction, so both commands commit
                    // or roll back together.
                    lcmda.CommandType = CommandType.Text;
                    lcmda.Transaction = txn;
                    lcmda.CommandText = A.StringTable.Get(2230902);
                    lcmda.CommandText = lcmda.CommandText + A.StringTable.Get(2228981) + prefix.FirmNumber + A.StringTable.Get(15714);
                    lcmda.CommandText += A.StringTable.Get(2231058);
                    lcmda.CommandType = CommandType.Text;
                    lcmda.BindByName = true;
                    // This count comes from the filtered token list, and the other two arrays on
                    // this command use the same filter, so all three have this length.
                    lcmda.ArrayBindCount = Convert.ToInt32(NTOKENNUMBER_lckrst.Count);
                    OracleParameter NTOKENNUMBER_ = new OracleParameter(A.StringTable.Get(2231127), OracleDbType.Double);
                    OracleParameter CSTATUS_ = new OracleParameter(A.StringTable.Get(2231158), OracleDbType.Char, 8);
                    OracleParameter CCLIENTCODE_ = new OracleParameter(A.StringTable.Get(2223839), OracleDbType.Char, 10);
                    NTOKENNUMBER_.Value = NTOKENNUMBER_lckrst.ToArray();
                    CSTATUS_.Value = ctrfr_lckrst.ToArray();
                    CCLIENTCODE_.Value = accountnumber_unlckrst.ToArray();
                    lcmda.Parameters.Clear();
                    var NTOKENNUMBER_para_ = lcmda.Parameters.Add(NTOKENNUMBER_);
                    lcmda.Parameters.Add(CSTATUS_);
                    lcmda.Parameters.Add(CCLIENTCODE_);
                    // Runs only when at least one item has a positive amount; otherwise the
                    // command is built but not executed.
                    if (NTOKENNUMBER_lckrst.Count > 0) lcmda.ExecuteNonQuery();
                }
                // One commit covers both commands and the procedure work CopytoServer ran in the
                // same transaction.
                txn.Commit();
            }
            catch (Exception Err)
            {
                int errlnno = 0;
                if (Regex.IsMatch(Err.StackTrace, A.StringTable.Get(10378)))
                {
                    if (Regex.Match(Err.StackTrace, A.StringTable.Get(10378)).Index > 0)
                    {
                        errlnno = Convert.ToInt32(Err.StackTrace.Substring(Err.StackTrace.IndexOf(A.StringTable.Get(10389), 0) + 6));
                    }
                }
                Lc.gcErrormessage = A.StringTable.Get(10402) + Err.Message + Environment.NewLine + A.StringTable.Get(10449) + MethodBase.GetCurrentMethod().Name + A.StringTable.Get(15719) + errlnno.ToString();
                if (txn != null) txn.Rollback();
                if (Lc.gcConn.State == ConnectionState.Open)
                {
                    Lc.gcConn.Close();
                }
                Lc.WriteToErrorLog(A.StringTable.Get(2229332) + MethodBase.GetCurrentMethod().Name, Err.StackTrace, Lc.gcErrormessage, Lc.gcFirmnumber, Lc.gcUserid + Lc.gcLoginipaddress, lcScript);
                throw new Exception(Err.Message);
            }

        }
        /// <summary>
        /// Performs no check and always returns null.
        /// </summary>
        public DataTable LockCheck()
        {
            return null;
        }
        /// <summary>
        /// Stores scanned images on existing vouchers with one array-bound statement in a table
        /// named from the firm number and the first four characters of the financial year. Element
        /// i of the flagged voucher numbers pairs with element i of loImages. It returns a fixed
        /// success string after commit, or logs, rolls back and rethrows the message.
        /// </summary>
        public string UpdateScannedVoucher(List<Model.SCRptstatus> loGridDet, List<Byte[]> loImages, string OptionName)
        {
            // Only grid rows with SourceUpdate set contribute numbers, in grid order. loImages
            // must hold one image per such row in the same order, because ArrayBindCount is taken
            // from this list.
            List<string> VOUCHERNOS = loGridDet.Where(c => c.SourceUpdate == true).Select(c => c.CVOUCHERNUMBER).ToList();

            string lcScript = string.Empty;
            OracleTransaction txn = null;
            try
            {
                string documenttype = string.Empty;
                string fivedocument = string.Empty;
                StringBuilder lcScstring = new StringBuilder();
                // WhereClause holds a default table string; the third option replaces it, and it
                // is used only by the second statement variant below.
                string WhereClause = A.StringTable.Get(329288);

                if (OptionName == A.StringTable.Get(2231189))
                {
                    documenttype = A.StringTable.Get(2231276);
                }
                else if (OptionName == A.StringTable.Get(2231218))
                {
                    documenttype = A.StringTable.Get(2231333);
                }
                else if (OptionName == A.StringTable.Get(2231247))
                {
                    documenttype = A.StringTable.Get(2231390);
                    WhereClause = A.StringTable.Get(2231447);
                }

                lcScstring.Append(A.StringTable.Get(1346065));
                lcScstring.Append(string.Format(A.StringTable.Get(1346148), prefix.UserName));
                lcScstring.Append(string.Format(A.StringTable.Get(1346209), documenttype.ToUpper(), fivedocument));

                if (OptionName == A.StringTable.Get(2231189))
                {
                    lcScript = A.StringTable.Get(2231450);
                    // The first option's table name is the firm number plus the first four
                    // characters of FinancialYear. A shorter FinancialYear makes Substring throw
                    // into the catch before a transaction exists.
                    lcScript = lcScript + A.StringTable.Get(2231531) + prefix.FirmNumber + A.StringTable.Get(2231564) + prefix.FinancialYear.Substring(0, 4) + A.StringTable.Get(2231597);
                    lcScript += A.StringTable.Get(2231694);
                    lcScript += A.StringTable.Get(2231743);
                    lcScript += A.StringTable.Get(2231981);
                    lcScript += A.StringTable.Get(2232020);
                    lcScript += A.StringTable.Get(2232119);
                    lcScript += A.StringTable.Get(2232166);
                    lcScript += A.StringTable.Get(2232187);
                    lcScript += A.StringTable.Get(2232343);
                    lcScript = lcScript + A.StringTable.Get(1380561) + prefix.FirmNumber + A.StringTable.Get(351419) + prefix.FinancialYear.Substring(0, 4) + A.StringTable.Get(2232364);
                }
                else
                {
                    // Every other option uses the second variant, which ends with WhereClause
                    // inside its final subquery text.
                    lcScript = A.StringTable.Get(2232427);
                    lcScript = lcScript + A.StringTable.Get(2231531) + prefix.FirmNumber + A.StringTable.Get(2232492) + prefix.FinancialYear.Substring(0, 4) + A.StringTable.Get(2231597);
                    lcScript += A.StringTable.Get(2231694);
                    lcScript += A.StringTable.Get(2232527);
                    lcScript += A.StringTable.Get(2231981);
                    lcScript += A.StringTable.Get(2232020);
                    lcScript += A.StringTable.Get(2232119);
                    lcScript += A.StringTable.Get(2232166);
                    lcScript += A.StringTable.Get(2232769);
                    lcScript += A.StringTable.Get(2232343);
                    lcScript = lcScript + A.StringTable.Get(1380561) + prefix.FirmNumber + A.StringTable.Get(351419) + prefix.FinancialYear.Substring(0, 4) + A.StringTable.Get(2232947) + WhereClause + A.StringTable.Get(2286);
                }

                OracleCommand lcm = Lc.gcConn.CreateCommand();
                txn = Lc.gcConn.BeginTransaction();
                lcm.CommandType = CommandType.Text;
                // ArrayBindCount is the number of flagged vouchers, and each bound array must have
                // exactly that many elements.
                lcm.ArrayBindCount = VOUCHERNOS.Count();
                OracleParameter VOUCHERNOs = new OracleParameter(A.StringTable.Get(471428), OracleDbType.Char);
                OracleParameter loImagesPara = new OracleParameter(A.StringTable.Get(2233010), OracleDbType.Blob);
                lcm.CommandText = lcScript;
                lcm.Parameters.Clear();
                VOUCHERNOs.Value = VOUCHERNOS.ToArray();
                loImagesPara.Value = loImages.ToArray();
                // BindByName is left off, so parameters bind by position; the voucher-number array
                // goes first and the image array second, in placeholder order.
                var param1 = lcm.Parameters.Add(VOUCHERNOs);
                var param2 = lcm.Parameters.Add(loImagesPara);
                int lnRowsAffected = lcm.ExecuteNonQuery();

                // Commits the single statement and returns the same table string the other methods
                // use as their success value.
                txn.Commit();
                return A.StringTable.Get(10371);
            }
            catch (Exception Err)
            {
                int errlnno = 0;
                if (Regex.IsMatch(Err.StackTrace, A.StringTable.Get(10378)))
                {
                    if (Regex.Match(Err.StackTrace, A.StringTable.Get(10378)).Index > 0)
                    {
                        errlnno = Convert.ToInt32(Err.StackTrace.Substring(Err.StackTrace.IndexOf(A.StringTable.Get(10389), 0) + 6));
                    }
                }
                // This message also appends the statement text after a table separator, so the
                // failing SQL is visible to the caller through gcErrormessage.
                Lc.gcErrormessage = A.StringTable.Get(10402) + Err.Message + Environment.NewLine + A.StringTable.Get(10449) + MethodBase.GetCurrentMethod().Name + A.StringTable.Get(15719) + errlnno.ToString() + A.StringTable.Get(342093) + lcScript;

                if (txn != null) txn.Rollback();
                if (Lc.gcConn.State == ConnectionState.Open)
                {
                    Lc.gcConn.Close();
                }
                Lc.WriteToErrorLog(A.StringTable.Get(2233041) + MethodBase.GetCurrentMethod().Name, Err.StackTrace, Lc.gcErrormessage, Lc.gcFirmnumber, Lc.gcUserid + Lc.gcLoginipaddress, "");
                throw new Exception(Err.Message);
            }
        }
        /// <summary>
        /// Runs a file import chosen by option name inside a transaction that is opened before the
        /// main try. It checks that the procedure exists, uploads the file unless the option takes
        /// its input from mList2, then runs the option's stored procedure. The result rows it reads
        /// back are returned. When they hold no error rows, the caller's list is applied through
        /// ScanPay_Auto or pay_insrt_coll_transactionwith_lockedrest. One failure whose message
        /// contains a given table string is retried.
        /// </summary>
        public DataTable CopytoServer(string tcFilename, Model.GetDirPath tcOutputlocation, string tcOptionName, out int nBatchNo, string tcmainfilename, List<Model.PayDetFundTransBankSel> mList2 = null, string lcAddOpt = "", string tcPayxmlfile = "", string ErrResponseFile = "")
        {
            nBatchNo = 0;
            string lcErrmsg = string.Empty;
            string valRes = string.Empty;
            string lc_outputDir = tcOutputlocation.DirPath;
            OracleTransaction txn = null;
            // Without a separate main file name, the uploaded name is passed for both file
            // arguments of the procedure.
            if (string.IsNullOrWhiteSpace(tcmainfilename)) tcmainfilename = tcFilename;
            DataSet dsscriptmst = new DataSet();
            string optname = A.StringTable.Get(2233074);
            short sftptype = 0;
            OracleParameter ascOutParam = new OracleParameter();
            OracleParameter anIntOutparam = new OracleParameter();
            OracleParameter ascOutParamReturn = new OracleParameter();
            string lcpayoutfile = string.Empty;
            string lcpayoutreturn = string.Empty;
            int lnretcntrec = 0;
            bool retryonce = false;
            // Timestamps written through bllBase.FileWrite at each stage give a trace of how long
            // each step took.
            bllBase.FileWrite(A.StringTable.Get(2233121), A.StringTable.Get(2233142) + DateTime.Now.ToString(A.StringTable.Get(2233169)) + A.StringTable.Get(467824));

            DataTable DTProc = new DataTable();
            StringBuilder lcScstring = new StringBuilder();
            // The transaction starts before the try, so the early failures below roll back and
            // kill the connection themselves instead of relying on the loop's catch and finally.
            txn = Lc.gcConn.BeginTransaction();
            OracleCommand lcSftpMST = Lc.gcConn.CreateCommand();
            string proname = string.Empty;
            string uploadmode = string.Empty;
            string procedurestring = A.StringTable.Get(363388);
            string responsereport = string.Empty;
            short programtype = 0;
            // Three option groups with five, four and four option names choose the procedure name
            // and upload mode; an unrecognised option leaves both empty.
            if (tcOptionName == A.StringTable.Get(2233198) || tcOptionName == A.StringTable.Get(2233225) || tcOptionName == A.StringTable.Get(2233254) || tcOptionName == A.StringTable.Get(2233271) || tcOptionName == A.StringTable.Get(2233314))
            {
                proname = A.StringTable.Get(2233619);
                uploadmode = A.StringTable.Get(2233646);
            }
            else if (tcOptionName == A.StringTable.Get(2233347) || tcOptionName == A.StringTable.Get(2233374) || tcOptionName == A.StringTable.Get(2233413) || tcOptionName == A.StringTable.Get(2233450))
            {
                proname = A.StringTable.Get(2233679);
                uploadmode = A.StringTable.Get(2233706);
            }
            else if (tcOptionName == A.StringTable.Get(2233483) || tcOptionName == A.StringTable.Get(2233510) || tcOptionName == A.StringTable.Get(2233543) || tcOptionName == A.StringTable.Get(2233586))
            {
                proname = A.StringTable.Get(2233739);
                uploadmode = A.StringTable.Get(2233766);
            }

            // The lookup uses the user name, the chosen procedure name and a table string. An
            // error message or an empty result rolls back, kills the connection and throws before
            // any upload.
            lcScstring.Append(A.StringTable.Get(1346065));
            lcScstring.Append(string.Format(A.StringTable.Get(1346148), prefix.UserName));
            lcScstring.Append(string.Format(A.StringTable.Get(1346209), proname.ToUpper(), procedurestring));
            DataTable dtDetails = new dalLDClassLibrary(prefix).LD_DataTable(lcScstring.ToString(), false);
            lcErrmsg = Lc.gcErrormessage;
            valRes = Lc.gcErrormessage;
            if (ErrorHelper.HasError(lcErrmsg)) { txn.Rollback(); DBConnection.Kill(Lc); throw new Exception(lcErrmsg); }
            else if (dtDetails.Rows.Count == 0)
            {
                lcErrmsg = A.StringTable.Get(1346339) + proname + A.StringTable.Get(1346418);
                txn.Rollback(); DBConnection.Kill(Lc);
                throw new Exception(lcErrmsg);
            }

            string Path = bllBase.getDownloadPath() + tcFilename;
            // Three options skip the upload because their procedures take values from mList2
            // instead of a file; every other option uploads Path first and aborts on a reported
            // error.
            if (tcOptionName != A.StringTable.Get(2233450) && tcOptionName != A.StringTable.Get(2233586) && tcOptionName != A.StringTable.Get(2233314))
            {
                WebRequestput.Serverfileupload("", Path, tcFilename, Lc);
                valRes = Lc.gcErrormessage;
                if (ErrorHelper.HasError(valRes)) { txn.Rollback(); DBConnection.Kill(Lc); throw new Exception(valRes); }
            }
            // Each pass tries the whole import. The catch below may continue the loop once; every
            // other exit either returns or throws.
            while (true)
            {
                try
                {
                    // These three options each set a program code, a report name and their own
                    // procedure, and pass firm number and financial year first.
                    if (tcOptionName == A.StringTable.Get(2233450) || tcOptionName == A.StringTable.Get(2233586) || tcOptionName == A.StringTable.Get(2233314))
                    {
                        if (tcOptionName == A.StringTable.Get(2233450))
                        {
                            programtype = 3059;
                            responsereport = A.StringTable.Get(2233799);
                            lcSftpMST.CommandText = A.StringTable.Get(2233870);
                        }
                        else if (tcOptionName == A.StringTable.Get(2233586))
                        {
                            programtype = 3062;
                            responsereport = A.StringTable.Get(2233959);
                            lcSftpMST.CommandText = A.StringTable.Get(2234040);
                        }
                        else if (tcOptionName == A.StringTable.Get(2233314))
                        {
                            programtype = 3063;
                            responsereport = A.StringTable.Get(2234129);
                            lcSftpMST.CommandText = A.StringTable.Get(2234210);
                        }

                        lcSftpMST.CommandType = CommandType.StoredProcedure;
                        lcSftpMST.Transaction = txn;
                        var FirmCodeP = new OracleParameter(A.StringTable.Get(10783), OracleDbType.Char, 10);
                        lcSftpMST.Parameters.Add(FirmCodeP).Value = Lc.gcFirmnumber;

                        var FinParam = new OracleParameter(A.StringTable.Get(10808), OracleDbType.Char, 9);
                        lcSftpMST.Parameters.Add(FinParam).Value = Lc.gcFinancialyear;
                        if (tcOptionName == A.StringTable.Get(2233450))
                        {
                            // Only the first item of mList2 is read, so the list must be non-null
                            // and have at least one item for these options.
                            lcSftpMST.Parameters.Add(new OracleParameter(A.StringTable.Get(2234299), OracleDbType.Char)).Value = mList2[0].CVOUCHERSERIES;
                            lcSftpMST.Parameters.Add(new OracleParameter(A.StringTable.Get(1798664), OracleDbType.Char)).Value = mList2[0].CTRANSFERMODE;
                            lcSftpMST.Parameters.Add(new OracleParameter(A.StringTable.Get(1798697), OracleDbType.Char)).Value = mList2[0].CACCEPTEDMODE;
                            lcSftpMST.Parameters.Add(new OracleParameter(A.StringTable.Get(1798730), OracleDbType.Char)).Value = mList2[0].CTRANSFERBANK;
                            lcSftpMST.Parameters.Add(new OracleParameter(A.StringTable.Get(1798763), OracleDbType.Char)).Value = mList2[0].CTRANSFERTOBANK;
                            lcSftpMST.Parameters.Add(new OracleParameter(A.StringTable.Get(2234330), OracleDbType.NChar)).Value = mList2[0].NPRODUCTCODE;
                        }
                        else if (tcOptionName == A.StringTable.Get(2233586) || tcOptionName == A.StringTable.Get(2233314))
                            lcSftpMST.Parameters.Add(new OracleParameter(A.StringTable.Get(481327), OracleDbType.Char)).Value = mList2[0].CVOUCHERSERIES;
                        int lnResult = lcSftpMST.ExecuteNonQuery();
                        // Clearing mList2 makes the later list-handling block fall to its else,
                        // which only commits.
                        mList2 = null;
                    }
                    else if (tcOptionName == A.StringTable.Get(2233198) || tcOptionName == A.StringTable.Get(2233225) || tcOptionName == A.StringTable.Get(2233254) || tcOptionName == A.StringTable.Get(2233271))
                    {
                        // Payment group, program code 2071. A firm-keyed settings lookup yields
                        // sftptype: 0 selects one procedure name and any other value a second one.
                        // Without a settings row, sftptype stays 0.
                        programtype = 2071;
                        responsereport = A.StringTable.Get(2234357);
                        sftptype = Convert.ToInt16(0);
                        DataTable ldtchksrpststus = new dalLDClassLibrary(prefix).LD_DataTable(A.StringTable.Get(1798181) + Lc.gcFirmnumber + A.StringTable.Get(56015), true);
                        if (ldtchksrpststus != null && ldtchksrpststus.Rows.Count > 0)
                        {
                            sftptype = Convert.ToInt16(ldtchksrpststus.Rows[0][A.StringTable.Get(1798467)]);
                            if (sftptype == 0) lcSftpMST.CommandText = A.StringTable.Get(2234422);
                            else lcSftpMST.CommandText = A.StringTable.Get(2234499);
                        }

                        lcSftpMST.CommandType = CommandType.StoredProcedure;
                        lcSftpMST.Transaction = txn;

                        var FirmCodeP = new OracleParameter(A.StringTable.Get(10783), OracleDbType.Char, 10);
                        lcSftpMST.Parameters.Add(FirmCodeP).Value = Lc.gcFirmnumber;
                        var FinParam = new OracleParameter(A.StringTable.Get(10808), OracleDbType.Char, 9);
                        lcSftpMST.Parameters.Add(FinParam).Value = Lc.gcFinancialyear;

                        // Without BindByName, these bind by position after firm and year: stored
                        // file name, main file name and output directory.
                        var lcsInParam = new OracleParameter(A.StringTable.Get(13540), OracleDbType.Char, 100);
                        lcSftpMST.Parameters.Add(lcsInParam).Value = tcFilename;
                        var lcsInParam1 = new OracleParameter(A.StringTable.Get(1798796), OracleDbType.Char, 200);
                        lcSftpMST.Parameters.Add(lcsInParam1).Value = tcmainfilename;
                        var lcsInParam11 = new OracleParameter(A.StringTable.Get(11049), OracleDbType.Char, 100);
                        lcSftpMST.Parameters.Add(lcsInParam11).Value = lc_outputDir;
                        bllBase.FileWrite(A.StringTable.Get(2233121), A.StringTable.Get(2234582));
                        // The procedure runs in the shared transaction, so its work is kept only
                        // if the commit below is reached.
                        lcSftpMST.ExecuteNonQuery();
                        bllBase.FileWrite(A.StringTable.Get(2233121), A.StringTable.Get(2234647) + DateTime.Now.ToString(A.StringTable.Get(2233169)) + A.StringTable.Get(467824));
                    }
                    else if (tcOptionName == A.StringTable.Get(2233347) || tcOptionName == A.StringTable.Get(2233374) || tcOptionName == A.StringTable.Get(2233413))
                    {
                        // Margin group, program code 742. The same settings lookup picks one of
                        // two procedures, and sftptype 1 also changes the argument list below.
                        programtype = 742;
                        responsereport = A.StringTable.Get(2234706);

                        DataTable ldtchksrpststus = new dalLDClassLibrary(prefix).LD_DataTable(A.StringTable.Get(1798181) + Lc.gcFirmnumber + A.StringTable.Get(56015), true);
                        if (ldtchksrpststus != null && ldtchksrpststus.Rows.Count > 0)
                        {
                            sftptype = Convert.ToInt16(ldtchksrpststus.Rows[0][A.StringTable.Get(1798467)]);
                            if (sftptype == 0) lcSftpMST.CommandText = A.StringTable.Get(2234771);
                            else lcSftpMST.CommandText = A.StringTable.Get(2234848);
                        }

                        lcSftpMST.CommandType = CommandType.StoredProcedure;
                        lcSftpMST.Transaction = txn;


                        var FirmCodeP = new OracleParameter(A.StringTable.Get(10783), OracleDbType.Char, 10);
                        lcSftpMST.Parameters.Add(FirmCodeP).Value = Lc.gcFirmnumber;
                        var FinParam = new OracleParameter(A.StringTable.Get(10808), OracleDbType.Char, 9);
                        lcSftpMST.Parameters.Add(FinParam).Value = Lc.gcFinancialyear;

                        // When sftptype is 1, four empty string inputs go right after firm and
                        // year, ahead of the file arguments, matching the positional order that
                        // procedure expects.
                        if (sftptype == 1)
                        {
                            var lcListkvarParam = new OracleParameter(A.StringTable.Get(2234931), OracleDbType.Char, 100);
                            lcSftpMST.Parameters.Add(lcListkvarParam).Value = string.Empty;
                            var lcListkconst1Param = new OracleParameter(A.StringTable.Get(2234964), OracleDbType.Char, 100);
                            lcSftpMST.Parameters.Add(lcListkconst1Param).Value = string.Empty;
                            var lcListkopaParam = new OracleParameter(A.StringTable.Get(2234997), OracleDbType.Char, 100);
                            lcSftpMST.Parameters.Add(lcListkopaParam).Value = string.Empty;
                            var lcListkoparaParam = new OracleParameter(A.StringTable.Get(2235030), OracleDbType.Char, 100);
                            lcSftpMST.Parameters.Add(lcListkoparaParam).Value = string.Empty;
                        }

                        var lcsOutParam = new OracleParameter(A.StringTable.Get(13540), OracleDbType.Char, 100);
                        lcSftpMST.Parameters.Add(lcsOutParam).Value = tcFilename;
                        var lcsOutParam1 = new OracleParameter(A.StringTable.Get(1798796), OracleDbType.Char, 200);
                        lcSftpMST.Parameters.Add(lcsOutParam1).Value = tcmainfilename;
                        var lcsOutParam11 = new OracleParameter(A.StringTable.Get(11049), OracleDbType.Char, 100);
                        lcSftpMST.Parameters.Add(lcsOutParam11).Value = lc_outputDir;
                        var lcsOutParam12 = new OracleParameter(A.StringTable.Get(1798825), OracleDbType.Char, 100);
                        // This extra argument is always 0 for the margin group.
                        lcSftpMST.Parameters.Add(lcsOutParam12).Value = 0;
                        // When sftptype is 1, three output parameters are added last: a payout
                        // file name, a record count and a return file name.
                        if (sftptype == 1)
                        {
                            ascOutParam = new OracleParameter(A.StringTable.Get(13679), OracleDbType.Char, 2000);
                            ascOutParam.Direction = ParameterDirection.Output;
                            var ascParam = lcSftpMST.Parameters.Add(ascOutParam);
                            anIntOutparam = new OracleParameter(A.StringTable.Get(1962360), OracleDbType.Int32, 2000);
                            anIntOutparam.Direction = ParameterDirection.Output;
                            var anIntParam = lcSftpMST.Parameters.Add(anIntOutparam);
                            ascOutParamReturn = new OracleParameter(A.StringTable.Get(13696), OracleDbType.Char, 2000);
                            ascOutParamReturn.Direction = ParameterDirection.Output;
                            var ascParam1 = lcSftpMST.Parameters.Add(ascOutParamReturn);
                        }
                        lcSftpMST.ExecuteNonQuery();
                        if (sftptype == 1)
                        {
                            // The outputs are trimmed, and TryParse leaves the count at 0 when the
                            // returned value is not an integer.
                            lcpayoutfile = Convert.ToString(ascOutParam.Value).Trim();
                            bool isN = int.TryParse(Convert.ToString(anIntOutparam.Value), out lnretcntrec);
                            lcpayoutreturn = Convert.ToString(ascOutParamReturn.Value).Trim();
                            // With a payout file named, it is downloaded to the local download
                            // path. Only when the result's first two characters equal a table
                            // string and the local file exists is the return file downloaded as
                            // well. Otherwise lcpayoutfile is cleared so no extra result row is
                            // added later.
                            if (!string.IsNullOrWhiteSpace(lcpayoutfile))
                            {
                                valRes = new dalLDClassLibrary(prefix).DowenloadDataServer(lcpayoutfile, bllBase.getDownloadPath() + lcpayoutfile, false);
                                if (!string.IsNullOrWhiteSpace(valRes) && valRes.Substring(0, 2) == A.StringTable.Get(1763) && System.IO.File.Exists(bllBase.getDownloadPath() + lcpayoutfile))
                                {
                                    valRes = new dalLDClassLibrary(prefix).DowenloadDataServer(lcpayoutreturn, bllBase.getDownloadPath() + lcpayoutreturn, false);
                                    if (ErrorHelper.HasError(valRes)) throw new Exception(valRes);
                                }
                                else lcpayoutfile = "";
                                // Sets gcErrormessage to the same string the other methods return
                                // on success, so the later error check passes.
                                Lc.gcErrormessage = A.StringTable.Get(10371);
                            }
                        }
                    }
                    else if (tcOptionName == A.StringTable.Get(2233483) || tcOptionName == A.StringTable.Get(2233510) || tcOptionName == A.StringTable.Get(2233543))
                    {
                        // Receipt group, program code 744, with one fixed procedure and the same
                        // five positional arguments as the payment group.
                        programtype = 744;
                        responsereport = A.StringTable.Get(2235063);

                        lcSftpMST.CommandText = A.StringTable.Get(2235128);

                        lcSftpMST.CommandType = CommandType.StoredProcedure;
                        lcSftpMST.Transaction = txn;


                        var FirmCodeP = new OracleParameter(A.StringTable.Get(10783), OracleDbType.Char, 10);
                        lcSftpMST.Parameters.Add(FirmCodeP).Value = Lc.gcFirmnumber;

                        var FinParam = new OracleParameter(A.StringTable.Get(10808), OracleDbType.Char, 9);
                        lcSftpMST.Parameters.Add(FinParam).Value = Lc.gcFinancialyear;

                        var lcsOutParam = new OracleParameter(A.StringTable.Get(13540), OracleDbType.Char, 100);
                        lcSftpMST.Parameters.Add(lcsOutParam).Value = tcFilename;
                        var lcsOutParam1 = new OracleParameter(A.StringTable.Get(1798796), OracleDbType.Char, 200);
                        lcSftpMST.Parameters.Add(lcsOutParam1).Value = tcmainfilename;
                        var lcsOutParam11 = new OracleParameter(A.StringTable.Get(11049), OracleDbType.Char, 100);
                        lcSftpMST.Parameters.Add(lcsOutParam11).Value = lc_outputDir;
                        lcSftpMST.ExecuteNonQuery();
                    }

                    string dForm1 = A.StringTable.Get(2233121);
                    string sForm1 = A.StringTable.Get(2235205);
                    bllBase.FileWrite(dForm1, sForm1 + DateTime.Now.ToString(A.StringTable.Get(2233169)) + A.StringTable.Get(467824));
                    valRes = string.Empty;
                    procedurestring = string.Empty;
                    // The result query text is built from table strings around optname and filled
                    // into DTProc, the table this method returns.
                    procedurestring = A.StringTable.Get(473201) + optname + A.StringTable.Get(2235260);
                    procedurestring = procedurestring + A.StringTable.Get(10546) + optname + A.StringTable.Get(2235331) + optname + A.StringTable.Get(2235392) + optname + A.StringTable.Get(2235445);
                    procedurestring = procedurestring + A.StringTable.Get(2235500) + optname + A.StringTable.Get(10546) + optname;
                    Lc.moDataadapter = new OracleDataAdapter(procedurestring, Lc.gcConn);
                    int noofRecs = Lc.moDataadapter.Fill(DTProc);
                    string dForm2 = A.StringTable.Get(2233121);
                    string sForm2 = A.StringTable.Get(2235513);
                    bllBase.FileWrite(dForm2, sForm2 + DateTime.Now.ToString(A.StringTable.Get(2233169)) + A.StringTable.Get(467824));
                    bllBase.FileWrite(A.StringTable.Get(2233121), procedurestring);

                    if (DTProc != null && DTProc.Rows.Count > 0)
                    {
                        bllBase.FileWrite(A.StringTable.Get(2233121), A.StringTable.Get(2235570) + DTProc.Rows.Count.ToString());
                    }

                    // When a payout file came back, a new column is added and one extra row holds
                    // a table prefix, the file name, the record count and the return file name,
                    // joined by a separator. Example: file P, count 3 and return file R give
                    // prefix, P, separator, 3, separator, R.
                    if (sftptype == 1 && !string.IsNullOrWhiteSpace(lcpayoutfile))
                    {
                        valRes = A.StringTable.Get(1961385) + lcpayoutfile + A.StringTable.Get(13764) + lnretcntrec.ToString() + A.StringTable.Get(13764) + lcpayoutreturn;
                        var rfile = DTProc.Columns.Add(A.StringTable.Get(2235591));
                        DataRow drow = DTProc.NewRow();
                        drow[A.StringTable.Get(2235591)] = valRes;
                        DTProc.Rows.Add(drow);
                    }
                    else valRes = Lc.gcErrormessage;
                    // The result rows are written to an XML file named from a table string and
                    // bllBase.getFileName() before the error check, so they are saved even when
                    // the check then throws.
                    XmlFileWriter.DataTableToXml(DTProc, A.StringTable.Get(2235610) + bllBase.getFileName(), true);
                    if (ErrorHelper.HasError(valRes)) throw new Exception(valRes);

                    if (mList2 != null)
                    {
                        // Rows whose named column holds 0 are counted as errors. The column is
                        // read as Int16, so a NULL or another type makes Field throw.
                        var cnt = from myRow in DTProc.AsEnumerable()
                                  where myRow.Field<Int16>(A.StringTable.Get(5251812)) == 0
                                  select myRow;
                        int error_cnt = cnt.Count();
                        // The caller's list is applied only when it has items and no result row is
                        // an error. Example: result values 1, 1 and 0 skip this step and lead to
                        // the rollback below.
                        if (mList2 != null && mList2.Count > 0 && cnt.Where(c => c.Field<Int16>(A.StringTable.Get(5251812)) == 0).Count() == 0)
                        {
                            // One option goes through ScanPay_Auto. The others first fetch a batch
                            // number, which also becomes the caller's nBatchNo, and pass it to
                            // pay_insrt_coll_transactionwith_lockedrest. Without a batch row, that
                            // call is skipped and nBatchNo stays 0.
                            if (tcOptionName == A.StringTable.Get(2233413))
                            {
                                ScanPay_Auto(mList2, Path, txn);
                            }
                            else
                            {
                                procedurestring = A.StringTable.Get(2235625);
                                DataTable DT = new DataTable();
                                Lc.moDataadapter = new OracleDataAdapter(procedurestring, Lc.gcConn);
                                Lc.moDataadapter.Fill(DT);
                                if (DT != null && DT.Rows.Count > 0)
                                {
                                    nBatchNo = Convert.ToInt32(DT.Rows[0][0]);
                                    pay_insrt_coll_transactionwith_lockedrest(mList2, Path, nBatchNo, txn);
                                }
                            }
                        }

                        // Any error row rolls back the import, procedure work included, and writes
                        // the result rows to ErrResponseFile when one is given. The Connection
                        // test skips a transaction that has already ended.
                        if (error_cnt > 0)
                        {
                            if (txn != null && txn.Connection != null) txn.Rollback();
                            lcErrmsg = A.StringTable.Get(2235728);
                            if (!string.IsNullOrWhiteSpace(ErrResponseFile))
                                XmlFileWriter.DataTableToXml(DTProc, ErrResponseFile, true);
                        }
                        else
                        {
                            // The Connection test skips the commit when ScanPay_Auto or
                            // pay_insrt_coll_transactionwith_lockedrest has already committed the
                            // transaction.
                            if (txn != null && txn.Connection != null) txn.Commit(); lcErrmsg = A.StringTable.Get(2235821);
                        }
                        // For one option a reinitialisation runs on tcPayxmlfile after the commit
                        // or rollback; an error it reports throws, but the transaction has already
                        // ended.
                        if (lcAddOpt == A.StringTable.Get(1802346))
                        {
                            schilcustomization.dalderia lcschCust = new schilcustomization.dalderia();
                            lcschCust.Payrequestreinitialize(Lc, tcPayxmlfile);
                            valRes = Lc.gcErrormessage;
                            if (ErrorHelper.HasError(valRes)) throw new Exception(valRes);
                        }

                        DataTable dtsel = new DataTable();
                        procedurestring = A.StringTable.Get(2235908);
                        Lc.moDataadapter = new OracleDataAdapter(procedurestring, Lc.gcConn);
                        int dtselcnt = Lc.moDataadapter.Fill(dtsel);
                        valRes = Lc.gcErrormessage;
                        if (ErrorHelper.HasError(valRes)) throw new Exception(valRes);
                        // If a fixed file exists, its rows are read into DTProc, so the returned
                        // table can carry them alongside the result rows.
                        if (System.IO.File.Exists(A.StringTable.Get(2235979)))
                        {
                            lcErrmsg = A.StringTable.Get(2235821);
                            var yu = DTProc.ReadXml(A.StringTable.Get(2235979));
                        }
                        string message = responsereport + A.StringTable.Get(2236135);
                        // Records the run in option history with the program code chosen for the
                        // option group.
                        new dalLDClassLibrary(prefix).OptionHistory(A.StringTable.Get(2236158), message, programtype, "", "", "", 0, false, 1);
                        DALHelper.DataTableToXml(A.StringTable.Get(2236171) + Guid.NewGuid().ToString() + A.StringTable.Get(344098), DTProc);
                    }
                    else
                    {
                        if (txn != null && txn.Connection != null) txn.Commit();
                    }

                    return DTProc;
                }
                catch (Exception Err)
                {
                    // The message and stack trace are always written through bllBase.FileWrite
                    // before deciding whether to retry.
                    bllBase.FileWrite(A.StringTable.Get(2233121), Err.Message + A.StringTable.Get(14040) + Err.StackTrace);
                    // The first failure whose message contains a given table string is retried
                    // once: retryonce is set and the loop starts again. Any later failure falls
                    // through to rollback and rethrow. The finally block below runs on each pass,
                    // including before the retry.
                    if (!retryonce && Err.Message.Contains(A.StringTable.Get(2236192)))
                    {
                        bllBase.FileWrite(A.StringTable.Get(2233121), A.StringTable.Get(2236245));
                        retryonce = true; continue;
                    }
                    // Rolls back unless the transaction has already ended, then rethrows the
                    // message ErrorHelper extracts, or the original message when none is found.
                    if (txn != null && txn.Connection != null) txn.Rollback(); string lockusr = string.Empty;
                    if (ErrorHelper.HasError(Err.Message, out lockusr)) throw new Exception(lockusr);
                    throw new Exception(Err.Message);
                }
                finally { DBConnection.Kill(Lc); }
            }
        }

        /// <summary>
        /// Extracts a number from each item's icnarration4 and builds a delimited list from them.
        /// It runs two statements with that list in one transaction and returns a success string
        /// after commit. An empty input list returns an empty string without opening a transaction.
        /// </summary>
        public string UpdateRefundstatusinCCM(List<Model.SCPaymentImport> _List)
        {
            string lcScript = string.Empty;
            string lcErrmsg = string.Empty;
            string accountupdate = string.Empty;
            OracleTransaction txn = null;
            try
            {

                if (_List.Count > 0)
                {
                    foreach (var data in _List)
                    {
                        string strTokennoToBeUpdated = string.Empty;
                        // The number starts two characters after the first marker and stops before
                        // the second. Example: the first marker at index 5 and the second at 12
                        // give Substring(7, 5), characters 7 to 11. A first marker at index 0 or
                        // absent leaves the number empty, and a missing second marker gives a
                        // negative length that throws into the catch.
                        if (data.icnarration4.IndexOf(A.StringTable.Get(523609)) > 0)
                            strTokennoToBeUpdated = data.icnarration4.Substring(data.icnarration4.IndexOf(A.StringTable.Get(523609)) + 2, data.icnarration4.IndexOf(A.StringTable.Get(468072)) - data.icnarration4.IndexOf(A.StringTable.Get(523609)) - 2);

                        // Every item adds an entry, even an empty one, so the list is non-empty
                        // once _List has items. The first entry starts with one table string and
                        // later entries with another. Each number is wrapped in further table
                        // strings, and single quotes inside it are doubled.
                        accountupdate = accountupdate + (string.IsNullOrEmpty(accountupdate) ? A.StringTable.Get(2236297) : A.StringTable.Get(2236292)) + A.StringTable.Get(2236304) + strTokennoToBeUpdated.Replace("'", "''") + A.StringTable.Get(2286);
                    }

                    if (!string.IsNullOrEmpty(accountupdate))
                    {
                        // One closing table string is appended after the last entry; the first
                        // statement then appends one more table string, while the second uses the
                        // list as it stands.
                        accountupdate += A.StringTable.Get(1972382);

                        lcScript = A.StringTable.Get(2236357) + accountupdate + A.StringTable.Get(95167);
                        OracleCommand lcm = Lc.gcConn.CreateCommand();
                        txn = Lc.gcConn.BeginTransaction();
                        lcm.CommandType = CommandType.Text;
                        // With ArrayBindCount 1 and no parameters, each statement executes once.
                        lcm.ArrayBindCount = 1;
                        lcm.CommandText = lcScript;
                        lcm.Parameters.Clear();
                        lcm.ExecuteNonQuery();
                        lcScript = A.StringTable.Get(2236677) + accountupdate;
                        lcm.ArrayBindCount = 1;
                        lcm.CommandText = lcScript;
                        lcm.Parameters.Clear();
                        lcm.ExecuteNonQuery();
                        // Both statements commit together; a failure in either reaches the catch,
                        // which rolls back both.
                        txn.Commit();
                        lcErrmsg = A.StringTable.Get(10371);
                    }
                }
                return lcErrmsg;
            }
            catch (Exception Err)
            {
                int errlnno = 0;
                if (Regex.IsMatch(Err.StackTrace, A.StringTable.Get(10378)))
                {
                    if (Regex.Match(Err.StackTrace, A.StringTable.Get(10378)).Index > 0)
                    {
                        errlnno = Convert.ToInt32(Err.StackTrace.Substring(Err.StackTrace.IndexOf(A.StringTable.Get(10389), 0) + 6));
                    }
                }
                Lc.gcErrormessage = A.StringTable.Get(10402) + Err.Message + Environment.NewLine + A.StringTable.Get(10449) + MethodBase.GetCurrentMethod().Name + A.StringTable.Get(15719) + errlnno.ToString();
                if (txn != null)
                {
                    txn.Rollback();
                }
                if (Lc.gcConn.State == ConnectionState.Open)
                {
                    Lc.gcConn.Close();
                }
                Lc.WriteToErrorLog(A.StringTable.Get(2233041) + MethodBase.GetCurrentMethod().Name, Err.StackTrace, Lc.gcErrormessage, Lc.gcFirmnumber, Lc.gcUserid + Lc.gcLoginipaddress, "");
                throw new Exception(Err.Message);
            }
        }
    }
}
