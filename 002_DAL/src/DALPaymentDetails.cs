/*
 * Handles cheque export, cheque lookups and payment batch maintenance for the signed-in user's
 * firm. It works in two ways. Some methods hand the shared ldclasslibrary instance to a Cqprint
 * object. Others run SQL text through the Enterprise Library Database obtained in the constructor.
 * The Cqprint-based methods write an OptionHistory entry, make one Cqprint call, then read
 * moInitClass.gcErrormessage and turn any error it holds into an exception. Nearly every method
 * passes moInitClass to DBConnection.Kill and disposes its Cqprint or DbCommand in finally, on
 * success and failure alike. moExecCommand, mcSql and mcErrormsgout are instance fields that each
 * call overwrites, so one instance serves one call at a time.
 */
namespace DAL
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Diagnostics;
    using System.Reflection;
    using System.Text.RegularExpressions;
    using chequeprint;
    using Ldcommon;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using Model;
    using Oracle.ManagedDataAccess.Client;

    public class DALPaymentDetails : DalDispose
    {
        /// <summary>
        /// Hidden from the debugger's variable view, so the user object is shown once, through the
        /// CurrUserObj property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Model.modUser CurrUserObjValue;
        /// <summary>
        /// Created and passed to DBConnection.Initconnection in the constructor. After that it
        /// carries gcConn, gcFirmnumber and the gcErrormessage text read by the Cqprint-based
        /// methods, getLdName and getBatchreinit.
        /// </summary>
        private ldclasslibrary moInitClass = null;
        /// <summary>
        /// Reset to null at the start of each SQL method, so the finally block disposes only a
        /// command created during that call.
        /// </summary>
        private DbCommand moExecCommand = null;
        private Database moFirmdatabase = null;
        /// <summary>
        /// Copy of the last moInitClass.gcErrormessage, overwritten by each Cqprint-based call
        /// before it is checked.
        /// </summary>
        private string mcErrormsgout = string.Empty;
        /// <summary>
        /// Statement text built piece by piece by getChequeDetails and UpdateCashrpmain;
        /// getChequeSetup, getLdName and getBatchreinit build theirs in local strings.
        /// </summary>
        private string mcSql = string.Empty;

        /// <summary>
        /// Order matters here: CurrUserObj must be assigned before Initconnection and GetDatabase
        /// read it. moInitClass serves the Cqprint and direct Oracle calls, and moFirmdatabase
        /// serves the SQL-string methods.
        /// </summary>
        public DALPaymentDetails(Model.modUser currUser)
        {
            this.CurrUserObj = currUser;
            this.moInitClass = new ldclasslibrary();
            string str = DBConnection.Initconnection(this.CurrUserObj, this.moInitClass, "");
            this.moFirmdatabase = DBHelper.GetDatabase(this.CurrUserObj);
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, for example
        /// AB'C becomes AB''C. A null value comes back as null, and concatenating it into the SQL
        /// adds no characters, so the literal becomes ''.
        /// </summary>
        private static string EscapeSqlValue(string tcValue)
        {
            return tcValue == null ? null : tcValue.Replace("'", "''");
        }

        /// <summary>
        /// tblFileexport starts as a new empty DataTable and is then handed to Cqprint by ref. The
        /// caller therefore receives whatever table Cqprint leaves there, never an unassigned one.
        /// The returned string is Cqprint's result, passed through unchanged.
        /// </summary>
        public string Chequeexport(string tcChqXmlfile, string tcExportcriteria, string tcFilepath, string tcBankcode, int tnPrintbankdetails, string tcRtgsExportFormat, int tnUseTerminalcode, out DataTable tblFileexport, int tnDomainexport, long tnTotalrecordstoexport)
        {
            string str = string.Empty;
            Cqprint print = new Cqprint();
            tblFileexport = new DataTable();
            try
            {
                string lcChequedetails = "About to go into method :Chequeexport of Vb class : Chequeprint.CqPrint, generate the cheque and exports to file for the bank Name =" + tcBankcode + " ";
                // Every OptionHistory call in this class uses the same 0x213 option id and
                // "Payment Cheque Details" text. Only the message and, for the batch methods, the
                // first argument differ.
                new dalLDClassLibrary(this.CurrUserObj).OptionHistory(MethodBase.GetCurrentMethod().DeclaringType.FullName, lcChequedetails, 0x213, "Payment Cheque Details", "", "", 0, true, 1);
                str = print.Chequeexport(tcChqXmlfile, this.moInitClass, tcExportcriteria, tcFilepath, tcBankcode, tnPrintbankdetails, tcRtgsExportFormat, tnUseTerminalcode, ref tblFileexport, tnDomainexport, tnTotalrecordstoexport);
                this.mcErrormsgout = this.moInitClass.gcErrormessage;
                // When the message holds no error, str keeps the Cqprint result. When it does, the
                // message becomes the exception text, and the finally block still runs.
                if (ErrorHelper.HasError(this.mcErrormsgout))
                {
                    throw new Exception(this.mcErrormsgout);
                }
            }
            finally
            {
                // Cleanup runs on every path: the connection helper gets moInitClass first, then
                // the Cqprint object is disposed.
                DBConnection.Kill(this.moInitClass);
                print.Dispose();
                print = null;
            }
            return str;
        }

        /// <summary>
        /// Returns the table Cqprint builds for the batch number; unlike the other Cqprint calls
        /// here, no OptionHistory entry is written first. The empty DataTable created inside the
        /// try block is simply replaced by the Cqprint result.
        /// </summary>
        public DataTable ChequeIssuemaster(long tnBatchnumber)
        {
            Cqprint print = new Cqprint();
            try
            {
                DataTable table = new DataTable();
                table = print.ChequeIssuemaster(this.moInitClass, tnBatchnumber);
                string lcErrormsg = this.moInitClass.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormsg))
                {
                    throw new Exception(lcErrormsg);
                }
                return table;
            }
            finally
            {
                DBConnection.Kill(this.moInitClass);
                print.Dispose();
                print = null;
            }
        }

        /// <summary>
        /// The out parameters are cleared to empty and 0 at entry. tnTotalrecordstoexport then
        /// receives the count Cqprint writes back by ref, and p_error receives HasError's out text.
        /// </summary>
        public DataTable Chequedetails(string tcStartchequeno, string tcEndchequeno, string tcExportcriteria, DateTime tdStartdate, DateTime tdEnddate, string tnStartPhysicalno, string tcCashbankcode, string tcRtgsExportFormat, string tcAcceptedmode, int tnchqprintforreversal, out string p_error, out long tnTotalrecordstoexport)
        {
            DataTable table = new DataTable();
            p_error = string.Empty;
            tnTotalrecordstoexport = 0L;
            Cqprint print = new Cqprint();
            try
            {
                // The second clause is true for any non-null tnStartPhysicalno, including "0". In
                // practice the history entry is written whenever tcStartchequeno differs from
                // tnStartPhysicalno. A null tnStartPhysicalno throws at the ToString call.
                if ((tcStartchequeno != tnStartPhysicalno.ToString()) && ((tnStartPhysicalno != "0") || !string.IsNullOrEmpty(tnStartPhysicalno.ToString())))
                {
                    string lcChequedetails = "Parameters used. [Start Cheque no : " + tnStartPhysicalno + ";End Cheque no : " + tcStartchequeno + ";Bank Code : " + tcCashbankcode + "]";
                    new dalLDClassLibrary(this.CurrUserObj).OptionHistory(MethodBase.GetCurrentMethod().DeclaringType.FullName, lcChequedetails, 0x213, "Payment Cheque Details", "", "", 0, true, 1);
                }
                int tnChequeOage = 0;
                // tcAcceptedmode may carry a number after a '#'. For example, "X#15" becomes mode
                // "X" with tnChequeOage 15. Without a '#' the split yields one element, so the
                // mode is used as given and tnChequeOage stays 0. A non-numeric second part makes
                // Convert.ToInt32 throw into the catch below.
                string[] strArray = tcAcceptedmode.Split(new string[] { "#" }, StringSplitOptions.None);
                if ((strArray != null) && (strArray.Length >= 2))
                {
                    tcAcceptedmode = strArray[0];
                    tnChequeOage = Convert.ToInt32(strArray[1]);
                }
                table = print.Chequedetails(tcStartchequeno, tcEndchequeno, this.moInitClass, tcExportcriteria, tdStartdate, tdEnddate, tnStartPhysicalno, tcCashbankcode, tcRtgsExportFormat, tcAcceptedmode, tnchqprintforreversal, tnChequeOage, ref tnTotalrecordstoexport);
                this.mcErrormsgout = this.moInitClass.gcErrormessage;
                // p_error is filled from HasError's out argument at this point, before any
                // exception is raised.
                if (ErrorHelper.HasError(this.mcErrormsgout, out p_error))
                {
                    throw new Exception(this.mcErrormsgout);
                }
            }
            catch (Exception exception)
            {
                string finalerrors;
                if (ErrorHelper.HasError(exception.Message, out finalerrors))
                {
                    throw new Exception(finalerrors);
                }
            }
            finally
            {
                print.Dispose();
                print = null;
                DBConnection.Kill(this.moInitClass);
            }
            return table;
        }

        /// <summary>
        /// Builds one SELECT by string concatenation and returns the first table of the result.
        /// lcMainString is appended last, unchanged.
        /// </summary>
        public DataTable getChequeDetails(DateTime ldStartDate, DateTime ldEndDate, string lcMainString, string lcOownCode)
        {
            this.moExecCommand = null;
            DataSet set = new DataSet();
            try
            {
                // PARTICULARSVALUE comes from CONTRACTLIMITRMS for 'DP' rows and from the
                // journal's bank account for 'BP' rows. The CASE has no ELSE, so any other
                // ACCOUNTTYPEPAYMENT yields NULL, including the 'PM' value that UpdateCashrpmain
                // writes.
                this.mcSql = @"SELECT * FROM ((SELECT C.TRANSACTIONDATE AS CHEQUEPAIDDATE,
			ACNAME AS PARTICULARSHEADING,
		CASE WHEN C.ACCOUNTTYPEPAYMENT = 'DP' THEN 
			CR.DP_ACCOUNT_NO ELSE 
		CASE WHEN C.ACCOUNTTYPEPAYMENT = 'BP' THEN
			C.BANKACCOUNTNO
		END END AS PARTICULARSVALUE,
		C.CASHBANKNO AS PAYMENTREFERENCE,
		C.TOTALAMOUNT AS PAIDAMOUNT,
		BANK_CODE AS BANKNAME,
		TO_DATE('') CHEQUEDATE,
		'' CHEQUENUMBER,
        0 AS DEBIT_ACID
		";
                this.mcSql += @"FROM CASHJOURNALMASTER C
		INNER JOIN CLIENTMASTERS CL ON CL.BOID = C.BOID
		INNER JOIN CONTRACTLIMITRMS CR ON CR.CLIENTCODE = C.OWNCODE AND CR.CLIENTCODE = CL.BOID
		LEFT OUTER JOIN BANKMASTER ON C.CASHBANKCODE = BANK_BRCODE
		LEFT OUTER JOIN BANKRECONMASTER BC  ON C.CHQVOUCHERSERIESNUMBER = BC.CHQVOUCHERSERIESNUMBER 
		AND C.CASHBANKCODE = BC.CASHBANKCODE AND C.TRANSACTIONDATE = BC.ISSUANCEDATE
	";
                // Only journal rows with a non-zero TOTALAMOUNT and CHQVOUCHERSERIESNUMBER equal
                // to 0 qualify, within the current firm.
                this.mcSql = this.mcSql + "WHERE CL.COMPANYCODE = '" + this.CurrUserObj.FirmNumber + "' ";
                this.mcSql += "AND C.TOTALAMOUNT <> 0 AND C.CHQVOUCHERSERIESNUMBER = 0 ";
                // The dates go in as dd-MMM-yyyy text literals, and the database converts them
                // when comparing with TRANSACTIONDATE. The month abbreviation follows the current
                // .NET culture. The end date includes that day.
                this.mcSql = this.mcSql + "AND C.TRANSACTIONDATE >= '" + ldStartDate.ToString("dd-MMM-yyyy") + "'";
                this.mcSql = this.mcSql + " AND C.TRANSACTIONDATE <= '" + ldEndDate.ToString("dd-MMM-yyyy") + "'";
                // Takes the first four characters of FinancialYear; a shorter value makes
                // Substring throw ArgumentOutOfRangeException.
                this.mcSql = this.mcSql + " AND C.FINYEAR = " + this.CurrUserObj.FinancialYear.Substring(0, 4) + " ";
                // Keeps only CONTRACTLIMITRMS rows stamped with the database's current date; TRUNC
                // drops the time part of SYSDATE.
                this.mcSql += "AND CR.GETADDAMTDETSYSDATE = TRUNC(SYSDATE) ";
                // lcOownCode is compared with C.CASHBANKCODE after its quotes are doubled.
                this.mcSql = this.mcSql + "AND C.CASHBANKCODE = '" + EscapeSqlValue(lcOownCode) + "' ";
                // The statement opened with two parentheses that the text above never closes, so
                // lcMainString has to complete the statement. It also needs its own leading
                // keyword, such as AND.
                this.mcSql += lcMainString;
                this.moExecCommand = this.moFirmdatabase.GetSqlStringCommand(this.mcSql);
                set = this.moFirmdatabase.ExecuteDataSet(this.moExecCommand);
            }
            catch (Exception exception)
            {
                string lcErrorFinal = string.Empty;
                if (ErrorHelper.HasError(exception.Message, out lcErrorFinal))
                {
                    throw new Exception(lcErrorFinal);
                }
            }
            finally
            {
                DBConnection.Kill(this.moInitClass);
                if (this.moExecCommand != null)
                {
                    this.moExecCommand.Dispose();
                }
            }
            return set.Tables[0];
        }

        /// <summary>
        /// Marks the matching journal entries with ACCOUNTTYPEPAYMENT 'PM', keyed by firm, bank
        /// code, CASHBANKNO and the four-character financial year.
        /// </summary>
        public string UpdateCashrpmain(string cBankCode, string cbNumber)
        {
            this.moExecCommand = null;
            DataSet set = new DataSet();
            try
            {
                this.mcSql = @"UPDATE CASHJOURNALMASTER C
			SET C.ACCOUNTTYPEPAYMENT = 'PM' ";
                this.mcSql = this.mcSql + "WHERE C.COMPANYCODE = '" + this.CurrUserObj.FirmNumber + "' ";
                this.mcSql = this.mcSql + "AND C.CASHBANKCODE = '" + EscapeSqlValue(cBankCode) + "' ";
                this.mcSql = this.mcSql + "AND C.CASHBANKNO = '" + EscapeSqlValue(cbNumber) + "' ";
                this.mcSql = this.mcSql + " AND C.FINYEAR = " + this.CurrUserObj.FinancialYear.Substring(0, 4) + " ";
                this.moExecCommand = this.moFirmdatabase.GetSqlStringCommand(this.mcSql);
                // The affected-row count is not checked, so an update that matches no row still
                // reaches the fixed success text below.
                int lnReturn = this.moFirmdatabase.ExecuteNonQuery(this.moExecCommand);
            }
            catch (Exception exception)
            {
                string lcErrorFinal = string.Empty;
                if (ErrorHelper.HasError(exception.Message, out lcErrorFinal))
                {
                    throw new Exception(lcErrorFinal);
                }
            }
            finally
            {
                if (this.moExecCommand != null)
                {
                    this.moExecCommand.Dispose();
                }
            }
            return "Updated Successfully";
        }

        /// <summary>
        /// Returns the print layout and address columns of BANKMASTER for one bank and branch in
        /// the current firm.
        /// </summary>
        public DataTable getChequeSetup(string tcBankCode, string tcBranchCode)
        {
            this.moExecCommand = null;
            DataSet set = new DataSet();
            try
            {
                // An empty bank code is compared as ten spaces. A null code is not caught by this
                // test and reaches the SQL as an empty literal through EscapeSqlValue.
                if (tcBankCode == "")
                {
                    tcBankCode = "".PadRight(10);
                }
                string selectCommand = string.Empty;
                selectCommand = "SELECT BANK_CODE, BANK_BRNAME, BANK_NAME, BANK_ACNO, BANK_BRCODE, ";
                selectCommand = selectCommand + "COMPANYCODE, FINYEAR, BANK_ADDR1, BANK_ADDR2, BANK_ADDR3, ";
                selectCommand = selectCommand + "BANK_PINCODE, HOLDER_DESC, BANK_ADDR, PAY_INFAVOUR, ADDITIONAL_INFORMATION1, ";
                selectCommand = selectCommand + "ADDITIONAL_INFORMATION2, ADDITIONAL_INFORMATION3, ADDITIONAL_INFORMATION4, ADDITIONAL_INFORMATION5, ADDITIONAL_INFORMATION6, ";
                selectCommand = selectCommand + "CHQ_NO_LOCATION, CHQ_AMT_LOCATION, CHQ_WORDS_LOCATION, CHQ_DATE_LOCATION, PAY_INFAVOUR_LOCATION, ";
                selectCommand = selectCommand + "ADDITIONAL_INFORMATION1_LOCATION, ADDITIONAL_INFORMATION2_LOCATION, ADDITIONAL_INFORMATION3_LOCATION, ADDITIONAL_INFORMATION4_LOCATION, ADDITIONAL_INFORMATION5_LOCATION, ADDITIONAL_INFORMATION6_LOCATION, UPDTDBY, ";
                selectCommand = selectCommand + "UPDTDDT, CHQ_PAYEMTADV_LOCATION, CHQ_PAYEMTADV1_LOCATION, CHQ_PAYMENTADV, CHQ_PAYMENTADV1, ";
                selectCommand = selectCommand + "CHQ_UPD, ANY1, ANY2, ANY3, ANY4, ";
                selectCommand = selectCommand + "ANY5 FROM BANKMASTER WHERE COMPANYCODE = '" + this.CurrUserObj.FirmNumber + "' ";
                // Both codes are quote-escaped. The branch code is used as given, without the
                // padding applied to the bank code.
                selectCommand = selectCommand + "AND BANK_CODE = '" + EscapeSqlValue(tcBankCode) + "' AND BANK_BRCODE = '" + EscapeSqlValue(tcBranchCode) + "' ";
                this.moExecCommand = this.moFirmdatabase.GetSqlStringCommand(selectCommand);
                set = this.moFirmdatabase.ExecuteDataSet(this.moExecCommand);
            }
            catch (Exception exception)
            {
                string lcErrorFinal = string.Empty;
                if (ErrorHelper.HasError(exception.Message, out lcErrorFinal))
                {
                    throw new Exception(lcErrorFinal);
                }
            }
            finally
            {
                if (this.moExecCommand != null)
                {
                    this.moExecCommand.Dispose();
                }
            }
            return set.Tables[0];
        }

        /// <summary>
        /// Records the export file names, user and date through Cqprint and reports the outcome as
        /// text. The OptionHistory message is the same one Chequeexport writes.
        /// </summary>
        public string UpdateFileDetails(string tcXmlfilename, string tcExportfilename, string tcUsername, DateTime tdExportdate, string tcBankcode)
        {
            string strData = string.Empty;
            Cqprint print = new Cqprint();
            try
            {
                string lcChequedetails = "About to go into method :Chequeexport of Vb class : Chequeprint.CqPrint, generate the cheque and exports to file for the bank Name =" + tcBankcode + " ";
                new dalLDClassLibrary(this.CurrUserObj).OptionHistory(MethodBase.GetCurrentMethod().DeclaringType.FullName, lcChequedetails, 0x213, "Payment Cheque Details", "", "", 0, true, 1);
                bool blnResult = print.Updatefiledetails(this.moInitClass, tcXmlfilename, tcExportfilename, tcUsername, tdExportdate);
                this.mcErrormsgout = this.moInitClass.gcErrormessage;
                // The error text is checked before the boolean. A reported error throws even when
                // Cqprint returned true.
                if (ErrorHelper.HasError(this.mcErrormsgout))
                {
                    throw new Exception(this.mcErrormsgout);
                }
                if (blnResult)
                {
                    strData = "Update Completed - No error reported.";
                }
                else
                {
                    strData = "Update did not complete successfully";
                }
            }
            finally
            {
                DBConnection.Kill(this.moInitClass);
                print.Dispose();
                print = null;
            }
            return strData;
        }

        /// <summary>
        /// Returns Cqprint's batch table for tnBatch; a null result from getBatchdetails is passed
        /// back as null.
        /// </summary>
        public DataTable PaymentBatchReInitilizaion(int tnBatch)
        {
            DataTable table = null;
            Cqprint print = new Cqprint();
            try
            {
                string lcChequedetails = "About to go into method :Batch Reinitialization of Vb class : Chequeprint.CqPrint for Batchnumber " + Convert.ToString(tnBatch) + " ";
                new dalLDClassLibrary(this.CurrUserObj).OptionHistory("PaymentBatchReinit", lcChequedetails, 0x213, "Payment Cheque Details", "", "", 0, true, 1);
                table = print.getBatchdetails(this.moInitClass, tnBatch);
                this.mcErrormsgout = this.moInitClass.gcErrormessage;
                if (ErrorHelper.HasError(this.mcErrormsgout))
                {
                    throw new Exception(this.mcErrormsgout);
                }
            }
            finally
            {
                DBConnection.Kill(this.moInitClass);
                print.Dispose();
                print = null;
            }
            return table;
        }

        /// <summary>
        /// Reinitialises a batch from an XML file in the download folder and reports the outcome as
        /// text.
        /// </summary>
        public string SetPaymentBatchReInitilizaion(string tcXmlfilename, int tnBatch)
        {
            string strData = string.Empty;
            Cqprint print = new Cqprint();
            try
            {
                string lcChequedetails = "About to go into method :SetPaymentBatchReInitilizaion of Vb class : Chequeprint.CqPrint for Reinitialization of Batchnumber " + Convert.ToString(tnBatch) + " ";
                new dalLDClassLibrary(this.CurrUserObj).OptionHistory("PaymentBatchReinit", lcChequedetails, 0x213, "Payment Cheque Details", "", "", 0, true, 1);
                // The path is a plain concatenation: a name of B12 gives the download path
                // followed directly by B12.xml. The download path therefore has to end with a
                // directory separator.
                bool blnResult = print.ReinitBatch(this.moInitClass, bllBase.getDownloadPath() + tcXmlfilename + ".xml");
                this.mcErrormsgout = this.moInitClass.gcErrormessage;
                if (ErrorHelper.HasError(this.mcErrormsgout))
                {
                    throw new Exception(this.mcErrormsgout);
                }
                if (blnResult)
                {
                    strData = "SetPaymentReinitialization Completed- No error reported.";
                }
                else
                {
                    strData = "SetPaymentReinitialization did not complete successfully";
                }
            }
            finally
            {
                DBConnection.Kill(this.moInitClass);
                print.Dispose();
                print = null;
            }
            return strData;
        }

        /// <summary>
        /// Reads PRINTNAME for the firm held in moInitClass and returns it trimmed. With no firm
        /// row, it sets gcErrormessage and returns null.
        /// </summary>
        public string getLdName()
        {
            string strTablesds = string.Empty;
            string data = string.Empty;
            try
            {
                DataTable table = new DataTable();
                strTablesds = string.Empty;
                strTablesds += @"SELECT PRINTNAME
                        FROM FIRMMASTER ";
                strTablesds = strTablesds + "WHERE FIRMNUMBER = '" + this.moInitClass.gcFirmnumber + "' ";
                // This query bypasses moFirmdatabase and runs through an OracleDataAdapter on
                // moInitClass.gcConn. The adapter is stored on moInitClass.moDataadapter,
                // replacing any earlier one.
                this.moInitClass.moDataadapter = new OracleDataAdapter(strTablesds, this.moInitClass.gcConn);
                int setValue = this.moInitClass.moDataadapter.Fill(table);
                // This early return still runs the finally block, so the connection helper is
                // called on this path too.
                if (table.Rows.Count == 0)
                {
                    if (this.moInitClass.gcConn.State == ConnectionState.Open)
                    {
                        this.moInitClass.gcConn.Close();
                    }
                    this.moInitClass.gcErrormessage = "Doing the Previlege checks :Cant proceed, So can;t initialization for Account';'25121909475700'";
                    return null;
                }
                data = table.Rows[0]["PRINTNAME"].ToString().Trim();
            }
            finally
            {
                DBConnection.Kill(this.moInitClass);
            }
            return data;
        }

        /// <summary>
        /// Advances the batch number stored on CASHJOURNALMASTER for one transaction date and
        /// returns a table whose first row holds the new number. All failures are reported through
        /// gcErrormessage with a null return instead of an exception.
        /// </summary>
        public DataTable getBatchreinit(DateTime tdTransactiondate)
        {
            // moInitClasstwo is the same object as moInitClass, not a copy, so every
            // gcErrormessage and connection change below is seen by the rest of the class.
            ldclasslibrary moInitClasstwo = this.moInitClass;
            string strTables = string.Empty;
            DataTable dsDataSet = new DataTable();
            try
            {
                // The method needs the connection Initconnection left open; it never opens one
                // itself.
                if (moInitClasstwo.gcConn.State != ConnectionState.Open)
                {
                    moInitClasstwo.gcErrormessage = "Connection object created in connection is closed, So can;t proceed further, Connection closed unexpectedly path";
                    return null;
                }
                if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                {
                    moInitClasstwo.gcErrormessage = "Operating System is 64 Bit and current process is running in 32 Bit mode. Plesae check the startup option from solution properties or configuration options of application";
                    if (moInitClasstwo.gcConn.State == ConnectionState.Open)
                    {
                        moInitClasstwo.gcConn.Close();
                    }
                    return null;
                }
                // The read below runs outside this transaction through its own adapter. Only the
                // INSERT or UPDATE runs inside tr and is committed.
                OracleTransaction tr = null;
                tr = moInitClasstwo.gcConn.BeginTransaction();
                OracleCommand Cmd = moInitClasstwo.gcConn.CreateCommand();
                Cmd.Transaction = tr;
                strTables = "SELECT BATCHNUMBER FROM CASHJOURNALMASTER ";
                strTables = strTables + "WHERE TRANSACTIONDATE = '" + tdTransactiondate.ToString("dd/MMM/yyyy") + "' ";
                strTables = strTables + "AND COMPANYCODE = '" + moInitClasstwo.gcFirmnumber + "' ";
                moInitClasstwo.moDataadapter = new OracleDataAdapter(strTables, moInitClasstwo.gcConn);
                int iReturnValue = moInitClasstwo.moDataadapter.Fill(dsDataSet);
                int looplength = 0;
                strTables = string.Empty;
                // With no rows for the date, the INSERT for batch 1 is prepared, and a row with
                // BATCHNUMBER 1 is added so the code below always has a first row. The table's
                // columns come from the adapter's Fill.
                if (dsDataSet != null && dsDataSet.Rows.Count == 0)
                {
                    strTables = "INSERT INTO CASHJOURNALMASTER (COMPANYCODE, TRANSACTIONDATE, BATCHNUMBER) ";
                    strTables = strTables + " VALUES ('" + moInitClasstwo.gcFirmnumber + "', '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "', " + 1.ToString() + ") ";
                    DataRow dr;
                    dr = dsDataSet.NewRow();
                    dsDataSet.Rows.Add(dr);
                    dsDataSet.Rows[0]["BATCHNUMBER"] = 1;
                }
                // Only the first row is read. For example, a stored 4 gives looplength 5. In the
                // no-row case the row's 1 gives 2, but that 2 is never used, because strTables
                // already holds the INSERT. A DBNull BATCHNUMBER makes Convert.ToInt32 throw into
                // the catch.
                looplength = Convert.ToInt32(dsDataSet.Rows[0]["BATCHNUMBER"]) + 1;
                if (looplength == 1) dsDataSet.Rows[0]["BATCHNUMBER"] = 1;
                // An empty strTables here means rows already existed, so an UPDATE is built
                // instead of the INSERT.
                if (string.IsNullOrWhiteSpace(strTables))
                {
                    dsDataSet.Rows[0]["BATCHNUMBER"] = looplength;
                    // The UPDATE writes the new number to every row for that date and firm. In the
                    // returned table only the first row changes.
                    strTables = "UPDATE CASHJOURNALMASTER SET BATCHNUMBER = '" + looplength.ToString() + "' ";
                    strTables = strTables + "WHERE TRANSACTIONDATE = '" + tdTransactiondate.ToString("dd/MMM/yyyy") + "' ";
                    strTables = strTables + "AND COMPANYCODE = '" + moInitClasstwo.gcFirmnumber + "' ";
                }
                Cmd.CommandText = strTables;
                Cmd.CommandType = CommandType.Text;
                Cmd.BindByName = true;
                Cmd.ArrayBindCount = 1;
                int iRetVal = Cmd.ExecuteNonQuery();
                tr.Commit();
                // gcErrormessage is given a status text even on success, so it is not empty after
                // this method returns a table.
                moInitClasstwo.gcErrormessage = "Getting Batch details successful. Number of records retrieved: " + dsDataSet.Rows.Count.ToString();
                if (moInitClasstwo.gcConn.State == ConnectionState.Open)
                {
                    moInitClasstwo.gcConn.Close();
                }
                return dsDataSet;
            }
            catch (Exception ex)
            {
                // errorlineno stays 0 unless the stack trace contains "vb:line" somewhere after
                // its first character.
                int errorlineno = 0;
                if (Regex.IsMatch(ex.StackTrace, "vb:line"))
                {
                    if (Regex.Match(ex.StackTrace, "vb:line").Index > 0)
                    {
                        errorlineno = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf("vb:line", 0) + 6));
                    }
                }
                moInitClasstwo.gcErrormessage = "Error : " + ex.Message + Environment.NewLine + "then Method : " + MethodBase.GetCurrentMethod().Name + " at errorlineno : " + errorlineno.ToString();
                // The log entry also receives the last statement text held in strTables, which is
                // empty if the failure came before any SQL was built.
                moInitClasstwo.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, moInitClasstwo.gcErrormessage, moInitClasstwo.gcFirmnumber, " ", strTables);
                if (moInitClasstwo.gcConn.State == ConnectionState.Open)
                {
                    moInitClasstwo.gcConn.Close();
                }
                return null;
            }
        }

        /// <summary>
        /// Set in the constructor. Every OptionHistory call and every firm or financial-year filter
        /// in this class reads from the object held here.
        /// </summary>
        public Model.modUser CurrUserObj
        {
            get
            {
                return this.CurrUserObjValue;
            }
            set
            {
                this.CurrUserObjValue = value;
            }
        }
    }
}
