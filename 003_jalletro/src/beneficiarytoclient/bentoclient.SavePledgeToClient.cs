/*
 * Moves pledge and re-pledge due rows from two XML files into the phygeneratedemand table, and
 * optional requisition rows from a third XML file into PHYREQUISITION, all inside one Oracle
 * transaction on the connection held by the ldclasslibrary object. Each due file is read into a
 * DataTable, and rows with a nonzero nCurrentDue are copied into parallel lists. Each set of lists
 * is sent as array-bound parameters, so one ExecuteNonQuery inserts a whole batch, while
 * requisition rows are inserted one statement at a time. Success commits and returns "1"; an
 * exception rolls back, logs, closes the connection and returns null, with gcErrormessage carrying
 * the reason.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Globalization;
using System.Reflection;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;

namespace beneficiarytoclient
{
    public partial class bentoclient
    {
        
        /// <summary>
        /// Returns "1" on success and null on failure, so callers must read
        /// loLdcommon.gcErrormessage, which is emptied on success and set to an HTML-tagged message
        /// otherwise. tdExecutiondate supplies dDate and dCommdate for every demand row, and
        /// tcMachineIP is stored as cMachineId. tcReqXmlfile may be null or empty to skip the
        /// requisition step.
        /// </summary>
        public string SavePledgetoclient(string tcPledgeXmlFileName, string tcRePledgeXmlFilename, ldclasslibrary loLdcommon, DateTime tdExecutiondate, string tcMachineIP,string tcReqXmlfile)
        {
            // When the connection is not open, nothing is read or written; the method returns at
            // once and leaves the connection as it is.
            if (loLdcommon.gcConn.State != ConnectionState.Open)
            {
                loLdcommon.gcErrormessage = "<strong>" + MethodBase.GetCurrentMethod().Name + "<br>" + "There is no open connection with database" + "</br>";
                return null;
            }
            // On a 64-bit OS only a 64-bit process may continue. A 32-bit process gets an error,
            // the open connection is closed and null is returned, so the caller must reopen the
            // connection before trying again. On a 32-bit OS no check is made.
            if (Environment.Is64BitOperatingSystem)
            {
                if (!Environment.Is64BitProcess)
                {
                    loLdcommon.gcErrormessage = "<strong>" + MethodBase.GetCurrentMethod().Name + "<br>" + "Platform target of the compilation must be x64 to execute this process. Currently Platform target is Any CPU." + "</br>";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return null;
                }
            }
            // One command object is reused for both demand batches and for every requisition row,
            // and its text, parameters and ArrayBindCount are reset before each use.
            var loSaveCommand = loLdcommon.gcConn.CreateCommand();
            loSaveCommand.CommandType = CommandType.Text;
            Oracle.ManagedDataAccess.Client.OracleTransaction loSavetrn = null;
            // Holds the SQL text of the last demand INSERT built and is passed to the error log in
            // the catch block. Requisition SQL is set straight on the command and never lands
            // here, so a requisition failure logs the last demand text, or an empty string if
            // neither batch ran.
            var lcCommand = string.Empty;
            try
            {
                // DataTable.ReadXml does not infer a schema, so each file must carry an inline
                // schema with the column names read below. A missing file or a missing schema
                // throws and ends in the catch block.
                var loInsertOldDuePledgetoGenTable = new DataTable();
                loInsertOldDuePledgetoGenTable.ReadXml(tcPledgeXmlFileName);

                var loInsertRePledgetoGenTable = new DataTable();
                loInsertRePledgetoGenTable.ReadXml(tcRePledgeXmlFilename);

                // The lists are parallel: index i of every list comes from the same source row, so
                // they must grow together or the array-bound rows would mismatch. The pledge batch
                // fills only some of them; llstProgramMasterID, llstCreditInstallmentNo and
                // llstOldProgramMasterId are used only by the re-pledge batch.
                List<string> glstloancode = new List<string>();
                List<string> glstloannumber = new List<string>();
                List<string> glstbenefifiarycode = new List<string>();
                List<DateTime> glstdate = new List<DateTime>();
                List<double> glsttdueamt = new List<double>();

                List<long> glstsrno = new List<long>();
                List<long> llstProgramMasterID = new List<long>();
                List<long> llstBnKHousholdId = new List<long>();
                List<string> glstprianame = new List<string>();
                List<string> lstTransactionNo = new List<string>();
                List<string> lstTransactionType = new List<string>();
                List<string> lstRepaymentMode = new List<string>();
                List<long> llstCreditInstallmentNo = new List<long>();
                List<long> llstOldProgramMasterId = new List<long>();
                List<short> glstisrepaymentisderived = new List<short>();

                // The parameter objects are created once and reused by both demand batches, with
                // new array values each time. pnFirmId, pcUserId and pcMachineId are Varchar2
                // arrays, so the single firm, user and machine values are repeated once per row
                // further down.
                OracleParameter pcLoanNo = new OracleParameter("pcLoanNo", Oracle.ManagedDataAccess.Client.OracleDbType.Char);
                OracleParameter pcLoanCode = new OracleParameter("pcLoanCode", Oracle.ManagedDataAccess.Client.OracleDbType.Char);
                OracleParameter pcAccountCode = new OracleParameter("pcAccountCode", Oracle.ManagedDataAccess.Client.OracleDbType.Char);
                OracleParameter pnCurrentDue = new OracleParameter("pnCurrentDue", Oracle.ManagedDataAccess.Client.OracleDbType.Double);
                OracleParameter pdRecoveryDate = new OracleParameter("pdRecoveryDate", Oracle.ManagedDataAccess.Client.OracleDbType.Date);
                OracleParameter pdCommdate = new OracleParameter("pdCommdate", Oracle.ManagedDataAccess.Client.OracleDbType.Date);
                OracleParameter pnProgramMasterID = new OracleParameter("pnProgramMasterID", Oracle.ManagedDataAccess.Client.OracleDbType.NChar);
                OracleParameter piSrNo = new OracleParameter("piSrNo", Oracle.ManagedDataAccess.Client.OracleDbType.NChar);
                OracleParameter pnBnKHousholdId = new OracleParameter("pnBnKHousholdId", Oracle.ManagedDataAccess.Client.OracleDbType.NChar);
                OracleParameter pnCreditInstallmentNo = new OracleParameter("pnCreditInstallmentNo", Oracle.ManagedDataAccess.Client.OracleDbType.NChar);
                OracleParameter pnOldprogrammasterid = new OracleParameter("pnOldprogrammasterid", Oracle.ManagedDataAccess.Client.OracleDbType.NChar);
                OracleParameter pcPriname = new OracleParameter("pcPriname", Oracle.ManagedDataAccess.Client.OracleDbType.Char);
                OracleParameter pcTransactionNo = new OracleParameter("pcTransactionNo", Oracle.ManagedDataAccess.Client.OracleDbType.Char);
                OracleParameter pcTransactionType = new OracleParameter("pcTransactionType", Oracle.ManagedDataAccess.Client.OracleDbType.Char);
                OracleParameter pcRepaymentMode = new OracleParameter("pcRepaymentMode", Oracle.ManagedDataAccess.Client.OracleDbType.Char);
                OracleParameter pnisrepaymentisderived = new OracleParameter("pnIsRepaymentIsDerived", Oracle.ManagedDataAccess.Client.OracleDbType.Int16);
                OracleParameter pnFirmId = new OracleParameter("pnFirmId", Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2);
                OracleParameter pcUserId = new OracleParameter("pcUserId", Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2);
                OracleParameter pcMachineId = new OracleParameter("pcMachineId", Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2);

                // Rows with an nCurrentDue of exactly 0 are dropped, and any other value,
                // including a negative one, is kept. For example, rows with dues 0, 250.5 and -10
                // give lists of two entries. A DBNull in a numeric column makes Convert throw,
                // which sends the call to the catch block.
                for (int lni = 0; lni <= loInsertOldDuePledgetoGenTable.Rows.Count - 1; lni++)
                {
                    if (Convert.ToDouble(loInsertOldDuePledgetoGenTable.Rows[lni]["nCurrentDue"]) != 0)
                    {
                        glstloancode.Add(Convert.ToString(loInsertOldDuePledgetoGenTable.Rows[lni]["cLoanCode"]));
                        glstloannumber.Add(Convert.ToString(loInsertOldDuePledgetoGenTable.Rows[lni]["cLoanNo"]));
                        glstbenefifiarycode.Add(Convert.ToString(loInsertOldDuePledgetoGenTable.Rows[lni]["cAccountCode"]));
                        // Taking .Date drops the time part, so every row gets midnight of the
                        // execution day whatever time the caller passed.
                        glstdate.Add(tdExecutiondate.Date);
                        glsttdueamt.Add(Convert.ToDouble(loInsertOldDuePledgetoGenTable.Rows[lni]["nCurrentDue"]));
                        glstprianame.Add(Convert.ToString(loInsertOldDuePledgetoGenTable.Rows[lni]["cepname"]));
                        lstTransactionNo.Add(Convert.ToString(loInsertOldDuePledgetoGenTable.Rows[lni]["cTransactionNo"]));
                        lstTransactionType.Add(Convert.ToString(loInsertOldDuePledgetoGenTable.Rows[lni]["cTransactionType"]));
                        lstRepaymentMode.Add(Convert.ToString(loInsertOldDuePledgetoGenTable.Rows[lni]["nRepaymentMode"]));
                        llstBnKHousholdId.Add(Convert.ToInt64(loInsertOldDuePledgetoGenTable.Rows[lni]["nBnKHousholdId"]));
                        glstsrno.Add(Convert.ToInt64(loInsertOldDuePledgetoGenTable.Rows[lni]["nSrno"]));
                        glstisrepaymentisderived.Add(Convert.ToInt16(loInsertOldDuePledgetoGenTable.Rows[lni]["nIsRepaymentIsDerived"]));
                    }
                }
                // The transaction starts only after both due files are read and the pledge rows
                // are scanned. Everything written from here on commits or rolls back together.
                loSavetrn = loLdcommon.gcConn.BeginTransaction();

                // This fixed date is written into dtCreatedon for every row of both demand
                // batches, as a literal in the SQL text rather than as a bound parameter.
                DateTime date = DateTime.ParseExact("01/01/1753", "dd/MM/yyyy", new CultureInfo("en-US"));
                // When no pledge row has a nonzero due, no statement runs here and the re-pledge
                // batch still follows.
                if (glstloancode.Count() > 0)
                {
                    lcCommand = "INSERT INTO phygeneratedemand ";
                    lcCommand += " (nBnKHousholdId, cLoanCode, nSrNo, cLoanNo, cAccountCode, cPriname, ";
                    lcCommand += " dDate, nPosting, nFirmId, nPOAId, nPrinciDemand, dCommdate, ";
                    lcCommand += " cTransactionNo, cTransactionType, nRepaymentMode, nIsRepaymentIsDerived, dtCreatedon, ";
                    lcCommand += " cUserId, cMachineId";
                    // Every row gets nPosting written as 0 and nPOAId written as 1; the other
                    // values come from the bound arrays.
                    lcCommand = lcCommand + ") values (:pnBnKHousholdId, :pcLoanCode, :piSrNo, :pcLoanNo, :pcAccountCode, :pcPriname, :pdRecoveryDate, 0, :pnFirmId, 1, ";
                    lcCommand += " :pnCurrentDue, :pdCommdate, ";
                    lcCommand += " :pcTransactionNo, :pcTransactionType, ";
                    lcCommand += " :pcRepaymentMode, :pnIsRepaymentIsDerived, ";
                    // The date is formatted as dd/MM/yyyy with the invariant culture, so the text
                    // always matches the 'dd/mm/yyyy' mask given to to_date.
                    lcCommand = lcCommand + " to_date('" + date.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) + "','dd/mm/yyyy'), ";
                    lcCommand += " :pcUserId, :pcMachineId)";
                    loSaveCommand.CommandType = CommandType.Text;
                    loSaveCommand.CommandText = lcCommand;
                    loSaveCommand.BindByName = true;
                    // ArrayBindCount tells the provider how many rows one execution inserts, and
                    // every parameter array added below must have exactly this length. With 2 kept
                    // rows, each array holds 2 values and ExecuteNonQuery inserts 2 rows.
                    loSaveCommand.ArrayBindCount = glstloancode.Count();

                    // Clears parameters left over from an earlier use of the command, so that no
                    // name is bound twice.
                    loSaveCommand.Parameters.Clear();

                    // ToArray copies each list, and the lists are later replaced by new ones
                    // rather than cleared, so these arrays stay unchanged.
                    pnBnKHousholdId.Value = llstBnKHousholdId.ToArray();
                    pdRecoveryDate.Value = glstdate.ToArray();
                    pcLoanCode.Value = glstloancode.ToArray();
                    pcLoanNo.Value = glstloannumber.ToArray();
                    pcAccountCode.Value = glstbenefifiarycode.ToArray();
                    pcTransactionType.Value = lstTransactionType.ToArray();
                    pcRepaymentMode.Value = lstRepaymentMode.ToArray();
                    pcPriname.Value = glstprianame.ToArray();
                    pcTransactionNo.Value = lstTransactionNo.ToArray();
                    // pdCommdate gets the same dates as pdRecoveryDate, so dDate and dCommdate are
                    // equal in each row.
                    pdCommdate.Value = glstdate.ToArray();
                    pnCurrentDue.Value = glsttdueamt.ToArray();
                    piSrNo.Value = glstsrno.ToArray();
                    pnisrepaymentisderived.Value = glstisrepaymentisderived.ToArray();
                    // The firm number, user and machine IP are the same for every row, so each is
                    // repeated to the batch length to fit the array binding.
                    pnFirmId.Value = Enumerable.Repeat(Convert.ToString(loLdcommon.gcFirmnumber), glstloancode.Count()).ToArray();
                    pcUserId.Value = Enumerable.Repeat(loLdcommon.gcUserid, glstloancode.Count()).ToArray();
                    pcMachineId.Value = Enumerable.Repeat(tcMachineIP, glstloancode.Count()).ToArray();

                    // Because BindByName is true, these Add calls need not follow the placeholder
                    // order in the SQL, but each placeholder needs one parameter with its name.
                    // pnProgramMasterID, pnCreditInstallmentNo and pnOldprogrammasterid are left
                    // out because this statement has no such columns.
                    loSaveCommand.Parameters.Add(pnBnKHousholdId);
                    loSaveCommand.Parameters.Add(pdRecoveryDate);
                    loSaveCommand.Parameters.Add(pcLoanCode);
                    loSaveCommand.Parameters.Add(pcLoanNo);
                    loSaveCommand.Parameters.Add(pcAccountCode);
                    loSaveCommand.Parameters.Add(pcRepaymentMode);
                    loSaveCommand.Parameters.Add(pcTransactionType);
                    loSaveCommand.Parameters.Add(pcTransactionNo);
                    loSaveCommand.Parameters.Add(pcPriname);
                    loSaveCommand.Parameters.Add(pdCommdate);
                    loSaveCommand.Parameters.Add(pnCurrentDue);
                    loSaveCommand.Parameters.Add(pnisrepaymentisderived);
                    loSaveCommand.Parameters.Add(piSrNo);
                    loSaveCommand.Parameters.Add(pnFirmId);
                    loSaveCommand.Parameters.Add(pcUserId);
                    loSaveCommand.Parameters.Add(pcMachineId);

                    // One execution inserts all kept pledge rows. A failure on any row throws, and
                    // the transaction is rolled back in the catch block.
                    loSaveCommand.ExecuteNonQuery();
                }

                // New lists replace the filled ones, so the re-pledge batch starts empty and
                // pledge rows are not inserted a second time.
                glstloancode = new List<string>();
                glstloannumber = new List<string>();
                glstbenefifiarycode = new List<string>();
                glstdate = new List<DateTime>();
                glsttdueamt = new List<double>();
                glstsrno = new List<long>();
                llstProgramMasterID = new List<long>();
                llstBnKHousholdId = new List<long>();
                glstprianame = new List<string>();
                lstTransactionNo = new List<string>();
                lstTransactionType = new List<string>();
                lstRepaymentMode = new List<string>();
                llstCreditInstallmentNo = new List<long>();
                llstOldProgramMasterId = new List<long>();
                glstisrepaymentisderived = new List<short>();

                // Uses the same zero-due filter as the pledge scan, but these rows also supply
                // nCreditInstallmentNo, nOldprogrammasterid and nProgramMasterId, so the re-pledge
                // file must carry those columns. This scan runs inside the open transaction, so a
                // bad row here also undoes the pledge batch.
                for (int lni = 0; lni <= loInsertRePledgetoGenTable.Rows.Count - 1; lni++)
                {
                    if (Convert.ToDouble(loInsertRePledgetoGenTable.Rows[lni]["nCurrentDue"]) != 0)
                    {
                        glstloancode.Add(Convert.ToString(loInsertRePledgetoGenTable.Rows[lni]["cLoanCode"]));
                        glstloannumber.Add(Convert.ToString(loInsertRePledgetoGenTable.Rows[lni]["cLoanNo"]));
                        glstbenefifiarycode.Add(Convert.ToString(loInsertRePledgetoGenTable.Rows[lni]["cAccountCode"]));
                        glstdate.Add(tdExecutiondate.Date);
                        glsttdueamt.Add(Convert.ToDouble(loInsertRePledgetoGenTable.Rows[lni]["nCurrentDue"]));
                        glstprianame.Add(Convert.ToString(loInsertRePledgetoGenTable.Rows[lni]["cepname"]));
                        lstTransactionNo.Add(Convert.ToString(loInsertRePledgetoGenTable.Rows[lni]["cTransactionNo"]));
                        lstTransactionType.Add(Convert.ToString(loInsertRePledgetoGenTable.Rows[lni]["cTransactionType"]));
                        lstRepaymentMode.Add(Convert.ToString(loInsertRePledgetoGenTable.Rows[lni]["nRepaymentMode"]));
                        llstBnKHousholdId.Add(Convert.ToInt64(loInsertRePledgetoGenTable.Rows[lni]["nBnKHousholdId"]));
                        llstCreditInstallmentNo.Add(Convert.ToInt64(loInsertRePledgetoGenTable.Rows[lni]["nCreditInstallmentNo"]));
                        llstOldProgramMasterId.Add(Convert.ToInt64(loInsertRePledgetoGenTable.Rows[lni]["nOldprogrammasterid"]));
                        llstProgramMasterID.Add(Convert.ToInt64(loInsertRePledgetoGenTable.Rows[lni]["nProgramMasterId"]));
                        glstsrno.Add(Convert.ToInt64(loInsertRePledgetoGenTable.Rows[lni]["nSrno"]));
                        glstisrepaymentisderived.Add(Convert.ToInt16(loInsertRePledgetoGenTable.Rows[lni]["nIsRepaymentIsDerived"]));
                    }
                }

                if (glstloancode.Count() > 0)
                {
                    lcCommand = "INSERT INTO phygeneratedemand ";
                    lcCommand += " (nBnKHousholdId, cLoanCode, nSrNo, cLoanNo, cAccountCode, cPriname, ";
                    lcCommand += " dDate, nPosting, nFirmId, nPOAId, nPrinciDemand, dCommdate, ";
                    // The column list adds nCreditInstallmentNo, nOldprogrammasterid and
                    // nProgramMasterId after dtCreatedon, and the values clause matches them in
                    // the same position.
                    lcCommand += " cTransactionNo, cTransactionType, nRepaymentMode, nIsRepaymentIsDerived, dtCreatedon, nCreditInstallmentNo, nOldprogrammasterid, nProgramMasterId, ";
                    lcCommand += " cUserId, cMachineId";
                    lcCommand = lcCommand + ") values (:pnBnKHousholdId, :pcLoanCode, :piSrNo, :pcLoanNo, :pcAccountCode, :pcPriname, :pdRecoveryDate, 0, :pnFirmId, 1, ";
                    lcCommand += " :pnCurrentDue, :pdCommdate, ";
                    lcCommand += " :pcTransactionNo, :pcTransactionType, ";
                    lcCommand += " :pcRepaymentMode, :pnIsRepaymentIsDerived, ";
                    lcCommand = lcCommand + " to_date('" + date.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) + "','dd/mm/yyyy'), ";
                    lcCommand += " :pnCreditInstallmentNo, :pnOldprogrammasterid, :pnProgramMasterID, ";
                    lcCommand += " :pcUserId, :pcMachineId)";
                    loSaveCommand.CommandType = CommandType.Text;
                    loSaveCommand.CommandText = lcCommand;
                    loSaveCommand.BindByName = true;
                    // The count is the number of kept re-pledge rows, and all nineteen parameter
                    // arrays added below must have this length.
                    loSaveCommand.ArrayBindCount = glstloancode.Count();

                    loSaveCommand.Parameters.Clear();

                    pnBnKHousholdId.Value = llstBnKHousholdId.ToArray();
                    pdRecoveryDate.Value = glstdate.ToArray();
                    pcLoanCode.Value = glstloancode.ToArray();
                    pcLoanNo.Value = glstloannumber.ToArray();
                    pcAccountCode.Value = glstbenefifiarycode.ToArray();
                    pcTransactionType.Value = lstTransactionType.ToArray();
                    pcRepaymentMode.Value = lstRepaymentMode.ToArray();
                    pcPriname.Value = glstprianame.ToArray();
                    pcTransactionNo.Value = lstTransactionNo.ToArray();
                    pdCommdate.Value = glstdate.ToArray();
                    pnCurrentDue.Value = glsttdueamt.ToArray();
                    pnisrepaymentisderived.Value = glstisrepaymentisderived.ToArray();
                    pnCreditInstallmentNo.Value = llstCreditInstallmentNo.ToArray();
                    pnOldprogrammasterid.Value = llstOldProgramMasterId.ToArray();
                    piSrNo.Value = glstsrno.ToArray();
                    pnProgramMasterID.Value = llstProgramMasterID.ToArray();
                    pnFirmId.Value = Enumerable.Repeat(Convert.ToString(loLdcommon.gcFirmnumber), glstloancode.Count()).ToArray();
                    pcUserId.Value = Enumerable.Repeat(loLdcommon.gcUserid, glstloancode.Count()).ToArray();
                    pcMachineId.Value = Enumerable.Repeat(tcMachineIP, glstloancode.Count()).ToArray();

                    loSaveCommand.Parameters.Add(pnBnKHousholdId);
                    loSaveCommand.Parameters.Add(pdRecoveryDate);
                    loSaveCommand.Parameters.Add(pcLoanCode);
                    loSaveCommand.Parameters.Add(pcLoanNo);
                    loSaveCommand.Parameters.Add(pcAccountCode);
                    loSaveCommand.Parameters.Add(pcRepaymentMode);
                    loSaveCommand.Parameters.Add(pcTransactionType);
                    loSaveCommand.Parameters.Add(pcTransactionNo);
                    loSaveCommand.Parameters.Add(pcPriname);
                    loSaveCommand.Parameters.Add(pdCommdate);
                    loSaveCommand.Parameters.Add(pnCurrentDue);
                    loSaveCommand.Parameters.Add(pnCreditInstallmentNo);
                    loSaveCommand.Parameters.Add(pnOldprogrammasterid);
                    loSaveCommand.Parameters.Add(piSrNo);
                    loSaveCommand.Parameters.Add(pnisrepaymentisderived);
                    loSaveCommand.Parameters.Add(pnProgramMasterID);
                    loSaveCommand.Parameters.Add(pnFirmId);
                    loSaveCommand.Parameters.Add(pcUserId);
                    loSaveCommand.Parameters.Add(pcMachineId);

                    // Inserts all kept re-pledge rows in one execution, under the same transaction
                    // as the pledge batch.
                    loSaveCommand.ExecuteNonQuery();
                }


                // The requisition step runs only when a file name is given; a null or empty name
                // skips straight to the commit.
                if (!string.IsNullOrEmpty(tcReqXmlfile))
                {
                    var loDtPledgeReq = new DataTable();
                    // The file is read inside the transaction, so a missing or unreadable
                    // requisition file rolls back both demand batches.
                    loDtPledgeReq.ReadXml(tcReqXmlfile);
                    for (int lni1 = 0; lni1 <= loDtPledgeReq.Rows.Count - 1; lni1++)
                    {
                        // Each requisition row is inserted by its own execution, and the same SQL
                        // text is rebuilt on every pass.
                        loSaveCommand.CommandText = "INSERT INTO PHYREQUISITION";
                        loSaveCommand.CommandText = loSaveCommand.CommandText + "(nBnKHousholdId, cLoanCode,";
                        loSaveCommand.CommandText = loSaveCommand.CommandText + "nSrNo, cLoanNo,";
                        loSaveCommand.CommandText = loSaveCommand.CommandText + "cAccountCode, dReqdate, cPriname,";
                        loSaveCommand.CommandText = loSaveCommand.CommandText + "nReceiptId, nReceiptMapId,";
                        loSaveCommand.CommandText = loSaveCommand.CommandText + "nFirmId )";
                        loSaveCommand.CommandText = loSaveCommand.CommandText + "values (:pnBnKHousholdId, :pcLoanCode, :pnSri, :pcLoanNo, :pcAccountCode, :pdRecoveryDate, :pcPriname, :pnReceiptId, :pnReceiptMapId,";
                        loSaveCommand.CommandText = loSaveCommand.CommandText + ":pnFirmId )";

                        loSaveCommand.Parameters.Clear();
                        // Setting ArrayBindCount back to 0 turns off the array binding left from a
                        // demand batch, so the values below are bound as single values for this
                        // row.
                        loSaveCommand.ArrayBindCount = 0;

                        loSaveCommand.Parameters.Add("pnBnKHousholdId", loDtPledgeReq.Rows[lni1]["nReceiptId"]);
                        // pnReceiptId and pnReceiptMapId are chosen from nReceiptId and
                        // nProgramreceiptmapId. A zero nReceiptId gives empty strings for both.
                        if (Convert.ToDouble(loDtPledgeReq.Rows[lni1]["nReceiptId"]) == 0)
                        {
                            loSaveCommand.Parameters.Add("pnReceiptId", "");
                            loSaveCommand.Parameters.Add("pnReceiptMapId", "");
                        }
                        else if (Convert.ToDouble(loDtPledgeReq.Rows[lni1]["nReceiptId"]) < Convert.ToDouble(loDtPledgeReq.Rows[lni1]["nProgramreceiptmapId"]))
                        {
                            // When nReceiptId is below nProgramreceiptmapId, both values are also
                            // empty. For example, nReceiptId 5 with a map id of 8 lands here.
                            loSaveCommand.Parameters.Add("pnReceiptId", "");
                            loSaveCommand.Parameters.Add("pnReceiptMapId", "");
                        }
                        else
                        {
                            // Reached when nReceiptId is nonzero and not below
                            // nProgramreceiptmapId, for example nReceiptId 8 with a map id of 5.
                            // pnReceiptId then gets "0" and pnReceiptMapId stays empty.
                            loSaveCommand.Parameters.Add("pnReceiptId", "0");
                            loSaveCommand.Parameters.Add("pnReceiptMapId", "");
                        }
                        // pnSri takes the cSrNo column, and pdRecoveryDate binds the row's own
                        // dReqdate rather than the execution date.
                        loSaveCommand.Parameters.Add("pnSri", loDtPledgeReq.Rows[lni1]["cSrNo"]);
                        loSaveCommand.Parameters.Add("pcAccountCode", loDtPledgeReq.Rows[lni1]["cAccountCode"]);
                        loSaveCommand.Parameters.Add("pcPriname", loDtPledgeReq.Rows[lni1]["cPriname"]);
                        loSaveCommand.Parameters.Add("pnFirmId", loLdcommon.gcFirmnumber);
                        loSaveCommand.Parameters.Add("pdRecoveryDate", loDtPledgeReq.Rows[lni1]["dReqdate"]);
                        // PadRight pads to a width of at least 10, so "AB12" becomes "AB12"
                        // followed by six spaces, while a value of 10 or more characters is passed
                        // unchanged.
                        loSaveCommand.Parameters.Add("pcLoanCode", Convert.ToString(loDtPledgeReq.Rows[lni1]["cLoanCode"]).PadRight(10, ' '));
                        loSaveCommand.Parameters.Add("pcLoanNo", Convert.ToString(loDtPledgeReq.Rows[lni1]["cLoanNo"]).PadRight(10, ' '));

                        // A failure on any requisition row throws and rolls back every earlier
                        // insert of this call.
                        loSaveCommand.ExecuteNonQuery();
                    }
                }


                // The commit is reached only after both demand batches and every requisition row
                // have succeeded.
                if ((loSavetrn != null))
                {
                    loSavetrn.Commit();
                }
                // Emptying the message means no text from an earlier failed call remains after a
                // success.
                loLdcommon.gcErrormessage = "";
                return "1";
            }
            catch (Exception loEx)
            {
                // The line number is taken from the digits after the first "line " in the stack
                // trace. If no such number appears, 0 is reported.
                int llnErrorLineNo = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(loEx.StackTrace, "line"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(loEx.StackTrace, "line").Index > 0)
                        int.TryParse(System.Text.RegularExpressions.Regex.Match(loEx.StackTrace, @"line (\d+)").Groups[1].Value, out llnErrorLineNo);
                }
                // The message mixes HTML tags with Environment.NewLine, names this method and the
                // parsed line number, and replaces any earlier text in gcErrormessage.
                loLdcommon.gcErrormessage = "<strong>" + "Message : " + loEx.Message + Environment.NewLine +
                                                                            "<strong>" + "Exception Occured in : " + MethodBase.GetCurrentMethod().Name + "<strong>" + " Line No : " + llnErrorLineNo.ToString();
                // The log entry is written before the rollback and carries the stack trace, the
                // message just built, the firm, the user and lcCommand.
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, loEx.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcCommand);
                // loSavetrn is null when the failure came before BeginTransaction, such as an
                // unreadable pledge or re-pledge file, and then there is nothing to roll back.
                if ((loSavetrn != null))
                {
                    loSavetrn.Rollback();
                }
                // The connection is closed on failure, so a later call on the same ldclasslibrary
                // object would stop at the open-connection check unless the caller reopens it.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                    loLdcommon.gcConn.Close();
                return null;

            }
        }
    }
}
