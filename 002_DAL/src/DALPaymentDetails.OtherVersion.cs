/*
 * Gives data access for cheque printing, export and payment batch reinitialisation. The
 * constructor sets the user and initialises both the moLdlib connection and the Enterprise Library
 * Database. Wrapper methods call chequeprint.Cqprint with moLdlib, some after writing an
 * OptionHistory entry, and they turn a non-empty gcErrormessage into an Exception before calling
 * DBConnection.Kill in finally. getChequeDetails, UpdateCashrpmain and getChequeSetup build SQL
 * against moDatabase and double any single quotes in string arguments. getLdName and
 * getBatchreinit query directly through moLdlib.gcConn. moDbCmd and mcQry are instance fields
 * reused by each call, so overlapping calls on one instance would overwrite each other's command.
 */
using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using System.Text.RegularExpressions;
using Model;
using System.Reflection;

namespace DAL
{
    #region DAL class

    public class DALPaymentDetails
    {

        #region Declarations

        Model.modUser moModUser;
        private ldclasslibrary moLdlib = null;
        /// <summary>
        /// Reset to null at the start of each direct-query method and disposed in that method's
        /// finally block.
        /// </summary>
        private DbCommand moDbCmd = null;
        private Database moDatabase = null;
        /// <summary>
        /// Copy of moLdlib.gcErrormessage taken after each library call.
        /// </summary>
        private string mcErrormsg = string.Empty;
        /// <summary>
        /// Holds the last SQL built by getChequeDetails or UpdateCashrpmain.
        /// </summary>
        private string mcQry = string.Empty;        

        #endregion

        #region Constructor

        public DALPaymentDetails(Model.modUser currUser)
        {
            // The user is set first because both Initconnection and GetDatabase read it.
            this.CurrUserObj = currUser;

            moLdlib = new ldclasslibrary();
            DBConnection.Initconnection(this.CurrUserObj, moLdlib, "");
            moDatabase = DBHelper.GetDatabase(this.CurrUserObj);
        }

        #endregion

        #region Public property

        public Model.modUser CurrUserObj
        {
            get
            {
                return moModUser;
            }
            set
            {
                moModUser = value;
            }
        }

        #endregion
        
        #region Chequeexport

        /// <summary>
        /// The history entry is written before the export, so it is recorded even if the export
        /// then fails. tblFileexport is filled by Cqprint.Chequeexport. The connection is killed on
        /// every path.
        /// </summary>
        public string Chequeexport(string tcChqXmlfile, string tcExportcriteria, string tcFilepath, string tcBankcode, int tnPrintbankdetails, string tcRtgsExportFormat, int tnUseTerminalcode, out DataTable tblFileexport, int tnDomainexport)
        {
            string lcReturn = string.Empty;          

            try
            {
                chequeprint.Cqprint loChequeexport = new chequeprint.Cqprint();
                string HistoryDetail = "Bank Code: " + tcBankcode + ".";
                // The code, menu and flag arguments used here are the same for every history entry
                // in this class.
                new DAL.dalLDClassLibrary(this.CurrUserObj).OptionHistory("Chequeexport", HistoryDetail, 531, "F2", "", "", 0, true);

                lcReturn = loChequeexport.Chequeexport(tcChqXmlfile, moLdlib, tcExportcriteria, tcFilepath, tcBankcode, tnPrintbankdetails, tcRtgsExportFormat, tnUseTerminalcode, out tblFileexport, tnDomainexport);
                mcErrormsg = moLdlib.gcErrormessage;
                if (ErrorHelper.HasError(mcErrormsg))
                    throw new Exception(mcErrormsg);

            }
            finally
            {
                DBConnection.Kill(moLdlib);
            }
            return lcReturn;
        }
        #endregion

        #region ChequeIssuemaster

        /// <summary>
        /// Returns the issue master rows for one batch number, and throws if the library leaves an
        /// error message.
        /// </summary>
        public DataTable ChequeIssuemaster(long tnBatchnumber)
        {
            try            
            {
                DataTable db = new DataTable();
                chequeprint.Cqprint tchequeprint = new chequeprint.Cqprint();               
                db = tchequeprint.ChequeIssuemaster(moLdlib, tnBatchnumber);
                string lcErrormsg = moLdlib.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormsg))
                    throw new Exception(lcErrormsg);
                return db;
            }
            finally
            {
                DBConnection.Kill(moLdlib);
            }
        }

        #endregion

        #region Chequedetails

        /// <summary>
        /// p_error receives the error text as HasError reports it. In the catch block, an exception
        /// whose message HasError does not treat as an error is swallowed, and the table built so
        /// far is returned.
        /// </summary>
        public DataTable Chequedetails(string tcStartchequeno, string tcEndchequeno, string tcExportcriteria, DateTime tdStartdate, DateTime tdEnddate, int tnStartPhysicalno, string tcCashbankcode, string tcRtgsExportFormat, string tcAcceptedmode, int tnchqprintforreversal, out string p_error)
        {
            DataTable db = new DataTable();
            p_error = string.Empty;
            try
            {
                // Because ToString never returns empty, the right-hand test always holds, so
                // history is logged whenever the texts differ. For example, "000123" against 123
                // compares "000123" with "123" and logs.
                if ((tcStartchequeno != tnStartPhysicalno.ToString()) && (tnStartPhysicalno != 0 || !string.IsNullOrEmpty(tnStartPhysicalno.ToString())))
                {
                    string HistoryDetail = "Physical Cheque No.: " + tnStartPhysicalno + "," + "Start cheque No.: " + tcStartchequeno + "," + "Bank Code: " + tcCashbankcode + "." ;
                    new DAL.dalLDClassLibrary(this.CurrUserObj).OptionHistory("Chequeexport", HistoryDetail, 531, "F2", "", "", 0, true);
                }
                chequeprint.Cqprint tobj = new chequeprint.Cqprint();
                db = tobj.Chequedetails(tcStartchequeno, tcEndchequeno, moLdlib, tcExportcriteria, tdStartdate, tdEnddate, tnStartPhysicalno, tcCashbankcode, tcRtgsExportFormat, tcAcceptedmode, tnchqprintforreversal);
                mcErrormsg = moLdlib.gcErrormessage;
                // A library error is thrown here and then filtered again by the catch block below.
                System.Boolean llError = ErrorHelper.HasError(mcErrormsg, out p_error);
                if (llError == true)
                    throw new Exception(mcErrormsg);
            }
            catch (Exception ex)
            {
                string lcErrorMsg = string.Empty;
                System.Boolean llError = ErrorHelper.HasError(ex.Message, out lcErrorMsg);
                if (llError == true) throw new Exception(lcErrorMsg);
            }
            finally
            {

                DBConnection.Kill(moLdlib);
            }
            return db;
        }

        #endregion

        #region getChequeDetails.

        /// <summary>
        /// Filters CASHRPMAIN_SP by firm, by an inclusive date range in DATEFORMAT.YYYYMMDD form,
        /// by the first four characters of FinancialYear, and by the bank code. lcMainString is
        /// appended verbatim, so it must begin with its own AND or ORDER BY clause.
        /// </summary>
        public DataTable getChequeDetails(DateTime ldStartDate, DateTime ldEndDate, string lcMainString, string lcOownCode)
        {
            moDbCmd = null;
            DataSet loDs = new DataSet();

            try
            {

                mcQry = "SELECT NVL(CASHRPMAIN_SP.FROM_CHQ,CASHRPMAIN_SP.CB_NUMBER) CHEQUENO,CASHRPMAIN_SP.CB_DATE CHEQUEDATE,CASHRPMAIN_SP.CB_AMOUNT AMOUNT,NVL(CASHRPMAIN_SP.PARTY_NAME,CASHRPMAIN_SP.CB_SLMASTER) VENDOR,CASHRPMAIN_SP.CB_NARR NARRATION, ";
                mcQry += "CONVERT(VARCHAR(20),nvl(CASHRPMAIN_SP.PAYEE_ADDT[1] + NVL(CASHRPMAIN_SP.PAYEE_ADDT[2],''),CASHRPMAIN_SP.CB_SLMASTER)) PAYEE_NAME FROM CASHRPMAIN_SP ";
                mcQry += "WHERE COMP_CODE=" + moModUser.FirmNumber + " ";
                mcQry += "AND CASHRPMAIN_SP.CB_DATE BETWEEN '" + ldStartDate.ToString(DATEFORMAT.YYYYMMDD) + "' ";
                mcQry += "AND '" + ldEndDate.ToString(DATEFORMAT.YYYYMMDD) + "' ";        
                // A FinancialYear shorter than four characters throws here, and the catch block
                // handles it.
                mcQry += "AND YEAR='" + moModUser.FinancialYear.Substring(0, 4) + "' ";
                mcQry += "AND CB_CODE='" + (lcOownCode ?? "").Replace("'", "''") + "' ";
                mcQry += lcMainString;

                moDbCmd = moDatabase.GetSqlStringCommand(mcQry);
                loDs = moDatabase.ExecuteDataSet(moDbCmd);

                // The first table of the result set holds the cheque rows.
                return loDs.Tables[0];

            }
            catch (Exception e)
            {

                string lcErrorMsg = string.Empty;
                System.Boolean llError = ErrorHelper.HasError(e.Message, out lcErrorMsg);

                if (llError == true) throw new Exception(lcErrorMsg);
            }
            finally
            {

                if (moDbCmd != null) moDbCmd.Dispose();

            }

            return loDs.Tables[0];
        }

        #endregion

        #region UpdateCashrpmain

        /// <summary>
        /// Sets cb_posted to 'Y' on the cheque identified by firm, bank code, cheque number and
        /// year. Returns an empty string both on success and when HasError does not flag the
        /// exception.
        /// </summary>
        public string UpdateCashrpmain(string cBankCode,string cbNumber)
        {
            moDbCmd = null;
            DataSet loDs = new DataSet();

            try
            {
                mcQry = "update cashrpmain_sp set cb_posted ='Y' ";
                mcQry += "where comp_code='" + moModUser.FirmNumber + "' ";
                mcQry += "and cb_code='" + (cBankCode ?? "").Replace("'", "''") + "' ";
                mcQry += "and cb_number='" + (cbNumber ?? "").Replace("'", "''") + "' ";
                mcQry += "AND YEAR='" + moModUser.FinancialYear.Substring(0, 4) + "' ";

                moDbCmd = moDatabase.GetSqlStringCommand(mcQry);
                moDatabase.ExecuteNonQuery(moDbCmd);

            }
            catch (Exception e)
            {

                string lcErrorMsg = string.Empty;
                System.Boolean llError = ErrorHelper.HasError(e.Message, out lcErrorMsg);

                if (llError == true) throw new Exception(lcErrorMsg);
            }
            finally
            {

                if (moDbCmd != null) moDbCmd.Dispose();

            }

            return "";
        }

        #endregion

        #region getChequeSetup

        /// <summary>
        /// Reads the print layout row for one bank and branch of the user's firm.
        /// </summary>
        public DataTable getChequeSetup(string tcBankCode, string tcBranchCode)
        {
            moDbCmd = null;
            DataSet loDs = new DataSet();

            try
            {

                // Only an empty string is replaced, giving "0000000000", and PadRight(10) adds
                // nothing to ten characters. A null bank code becomes an empty match through ??
                // below.
                if (tcBankCode == "")
                    tcBankCode = "0000000000".PadRight(10);

                string lcQry = string.Empty;
                lcQry = "SELECT BANK_CODE,BRANCH_CODE,SKIP_Y,SKIP_X,SKIP_C1,SKIP_C2,SKIP_C3,EXPORTLIMIT,PF_TYPE,CHQPOST,AMOUNT_DIGITS,VOUDATE,PRINT_CUSTNAME ";
                lcQry += "FROM CHQPRINTFORMAT_SP ";
                lcQry += "WHERE COMP_CODE="+moModUser.FirmNumber +" ";
                lcQry += "AND BANK_CODE='" + (tcBankCode ?? "").Replace("'", "''") + "' ";
                lcQry += "AND BRANCH_CODE='" + (tcBranchCode ?? "").Replace("'", "''") + "' ";

                moDbCmd = moDatabase.GetSqlStringCommand(lcQry);
                loDs = moDatabase.ExecuteDataSet(moDbCmd);

                return loDs.Tables[0];

            }
            catch (Exception e)
            {
                string lcErrorMsg = string.Empty;
                System.Boolean llError = ErrorHelper.HasError(e.Message, out lcErrorMsg);
                if (llError == true) throw new Exception(lcErrorMsg);
            }
            finally
            {

                if (moDbCmd != null) moDbCmd.Dispose();
            }
            return loDs.Tables[0];
        }
        #endregion

        #region UpdateFileDetails

        /// <summary>
        /// The error check comes before the status flag, so a library error throws even when the
        /// update reported success.
        /// </summary>
        public string UpdateFileDetails(string tcXmlfilename, string tcExportfilename, string tcUsername, DateTime tdExportdate,string tcBankcode)
        {
            string lcReturn = string.Empty;            
            try
            {
                chequeprint.Cqprint loChequeexport = new chequeprint.Cqprint();
                string HistoryDetail = "Bank Code: " + tcBankcode + ".";
                new DAL.dalLDClassLibrary(this.CurrUserObj).OptionHistory("Chequeexport", HistoryDetail, 531, "F2", "", "", 0, true);

                Boolean lRetStatus = loChequeexport.Updatefiledetails(moLdlib, tcXmlfilename, tcExportfilename, tcUsername, tdExportdate);
                mcErrormsg = moLdlib.gcErrormessage;
                if (ErrorHelper.HasError(mcErrormsg))
                    throw new Exception(mcErrormsg);
                else if (lRetStatus)
                    lcReturn = "Updated";
                else
                    lcReturn = "Not Updated";
            }
            finally
            {
                DBConnection.Kill(moLdlib);
            }

            return lcReturn;
        }


        #endregion

        #region PaymentBatchReInitilizaion

        /// <summary>
        /// Logs the batch number to history, then returns the batch rows from getBatchdetails.
        /// </summary>
        public DataTable PaymentBatchReInitilizaion(int tnBatch)
        {
            DataTable ldbRetData = null;

            try
            {
                chequeprint.Cqprint loChequeexport = new chequeprint.Cqprint();
                string HistoryDetail = "Batch number: " + Convert.ToString(tnBatch) + ".";
                new DAL.dalLDClassLibrary(this.CurrUserObj).OptionHistory("Payment Batch Reinitiliazation", HistoryDetail, 531, "F2", "", "", 0, true);

                ldbRetData = loChequeexport.getBatchdetails(moLdlib, tnBatch);
                mcErrormsg = moLdlib.gcErrormessage;
                if (ErrorHelper.HasError(mcErrormsg))
                    throw new Exception(mcErrormsg);
            }
            finally
            {
                DBConnection.Kill(moLdlib);
            }

            return ldbRetData;
        }


        /// <summary>
        /// tcXmlfilename is given without an extension; for example, "B12" becomes the download
        /// path followed by "B12.xml".
        /// </summary>
        public string SetPaymentBatchReInitilizaion(string tcXmlfilename,int tnBatch)
        {
            string lcReturn = string.Empty;
            try
            {
                chequeprint.Cqprint loChequeexport = new chequeprint.Cqprint();
                string HistoryDetail = "Batch number: " + Convert.ToString(tnBatch) + ".";
                new DAL.dalLDClassLibrary(this.CurrUserObj).OptionHistory("Payment Batch Reinitiliazation", HistoryDetail, 531, "F2", "", "", 0, true);

                Boolean lRetflag = loChequeexport.ReinitBatch(moLdlib, bllBase.getDownloadPath() + (tcXmlfilename) + ".xml");
                mcErrormsg = moLdlib.gcErrormessage;
                if (ErrorHelper.HasError(mcErrormsg))
                    throw new Exception(mcErrormsg);
                else if (lRetflag)
                    lcReturn = "Batch Reinitilized";
                else
                    lcReturn = "Batch Reinitilization Failed";
            }
            finally
            {
                DBConnection.Kill(moLdlib);
            }

            return lcReturn;
        }
        #endregion

        #region getLdName
        /// <summary>
        /// Runs without a try block or a Kill, so the connection stays as it is on success. An
        /// empty LDVARIABLES table closes the connection, sets the error message and returns null.
        /// </summary>
        public string getLdName()
        {
            string lQry = string.Empty;
            DataTable ldTbl = new DataTable();

            lQry = string.Empty;
            lQry += "SELECT LDNAME FROM LDVARIABLES ";
            lQry += "WHERE COMP_CODE=" + moLdlib.gcFirmnumber + " ";

            moLdlib.moDataadapter = new OracleDataAdapter(lQry, moLdlib.gcConn);
            moLdlib.moDataadapter.Fill(ldTbl);

            if (ldTbl.Rows.Count == 0)
            {
                if (moLdlib.gcConn.State == ConnectionState.Open) moLdlib.gcConn.Close();
                moLdlib.gcErrormessage = "SERVER ERROR : LDVARIABLES TABLE IS EMPTY";
                return null;
            }
            else
            {
                string lcFirmName = ldTbl.Rows[0]["LDNAME"].ToString().Trim();
                return lcFirmName;

            }
        }

        #endregion

        #region getBatchreinit

        /// <summary>
        /// Returns the next batch number for the firm and date, stored in row 0 of the returned
        /// table. When no row exists, a row with BATCHNO 1 is inserted and 1 is returned. When a
        /// row holds 3, it is updated to 4 and 4 is returned. When a row holds 0, it becomes 1.
        /// </summary>
        public DataTable getBatchreinit(DateTime tdTransactiondate)
        {
            ldclasslibrary loLdlib = moLdlib;
            string lcQry = string.Empty;
            DataTable ldTbl = new DataTable();

            try
            {
                // Returns null without touching the connection when it is not already open.
                if (loLdlib.gcConn.State != ConnectionState.Open)
                {
                    loLdlib.gcErrormessage = "SERVER ERROR : CONNECTION IS NOT OPEN";
                    return null;
                }

                if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                {
                    loLdlib.gcErrormessage = "SERVER ERROR : APPLICATION MUST RUN AS A 64 BIT PROCESS";
                    if (loLdlib.gcConn.State == ConnectionState.Open) loLdlib.gcConn.Close();
                    return null;
                }

                OracleTransaction loTrans = null;
                loTrans = loLdlib.gcConn.BeginTransaction();
                OracleCommand loCmd = loLdlib.gcConn.CreateCommand();
                loCmd.Transaction = loTrans;

                lcQry = "SELECT BATCHNO FROM CHQBATCHREINIT_SP ";
                lcQry += "WHERE TRAN_DATE=TO_DATE('" + tdTransactiondate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY') ";
                lcQry += "AND COMP_CODE=" + loLdlib.gcFirmnumber + " ";

                loLdlib.moDataadapter = new OracleDataAdapter(lcQry, loLdlib.gcConn);
                loLdlib.moDataadapter.Fill(ldTbl);

                int lnBatch = 0;
                lcQry = string.Empty;
                // A non-empty lcQry marks the insert path; the local row is given 1 so that the
                // code below can read BATCHNO.
                if (ldTbl != null && ldTbl.Rows.Count == 0)
                {
                    lcQry = "INSERT INTO CHQBATCHREINIT_SP (COMP_CODE,TRAN_DATE,BATCHNO) VALUES (";
                    lcQry = lcQry + "'" + loLdlib.gcFirmnumber + "',TO_DATE('" + tdTransactiondate.ToString("dd-MMM-yyyy") + "','DD-MON-YYYY')," + 1 + ")";
                    DataRow loRow = ldTbl.NewRow();
                    ldTbl.Rows.Add(loRow);
                    ldTbl.Rows[0][0] = 1;
                }

                lnBatch = Convert.ToInt32(ldTbl.Rows[0]["BATCHNO"]) + 1;
                if (lnBatch == 1)
                    ldTbl.Rows[0][0] = 1;

                // Only an existing row reaches this update; it writes lnBatch to the database and
                // into the returned row.
                if (string.IsNullOrWhiteSpace(lcQry))
                {
                    ldTbl.Rows[0][0] = lnBatch;
                    lcQry = "UPDATE CHQBATCHREINIT_SP SET BATCHNO=" + lnBatch + " ";
                    lcQry += "WHERE TRAN_DATE=TO_DATE('" + tdTransactiondate.ToString("dd/MM/yyyy") + "','DD/MM/YYYY') ";
                    lcQry += "AND COMP_CODE=" + loLdlib.gcFirmnumber + " ";
                }

                loCmd.CommandText = lcQry;
                loCmd.CommandType = CommandType.Text;
                loCmd.BindByName = true;
                loCmd.ArrayBindCount = 1;
                loCmd.ExecuteNonQuery();
                // The insert or update is committed before the connection is closed.
                loTrans.Commit();

                // On success gcErrormessage carries a row count such as "Rows : 1", not an empty
                // string.
                loLdlib.gcErrormessage = "Rows : " + ldTbl.Rows.Count.ToString();
                if (loLdlib.gcConn.State == ConnectionState.Open) loLdlib.gcConn.Close();
                return ldTbl;
            }
            catch (Exception ex)
            {
                int lnLineno = 0;
                // Reads the number that follows the first ":line " marker in the stack trace, or 0
                // when there is no marker.
                if (Regex.IsMatch(ex.StackTrace, ":line"))
                {
                    if (Regex.Match(ex.StackTrace, ":line").Index > 0)
                        lnLineno = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(":line ", 0) + 6));
                }

                loLdlib.gcErrormessage = "Error : " + ex.Message + Environment.NewLine + "Method : " + MethodBase.GetCurrentMethod().Name + " Line : " + lnLineno;
                // Logs with the method name, the firm number and the last SQL built, then closes
                // the connection and returns null.
                loLdlib.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdlib.gcErrormessage, loLdlib.gcFirmnumber, " ", lcQry);
                if (loLdlib.gcConn.State == ConnectionState.Open) loLdlib.gcConn.Close();
                return null;
            }
        }

        #endregion

    }
}

#endregion
