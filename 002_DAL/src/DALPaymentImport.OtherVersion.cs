/*
 * Imports payment data into Oracle tables for the current user's firm through the one
 * ldclasslibrary connection opened in the constructor. PaymentReq_Save reads an XML file into
 * parallel arrays and writes every row with an array-bound INSERT and then an UPDATE, both in one
 * transaction. CopytoServer uploads a file and runs the import stored procedure for the option
 * group. It then reads back this file's rows, and only when none is flagged hands the caller's
 * list to copyDOCfile or copyXmlfile, which commit the shared transaction. Failures are logged and
 * reported through gcErrormessage or a rethrown exception, and both PaymentReq_Save and
 * CopytoServer pass the connection to DBConnection.Kill when they end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Data;
using System.Reflection;
using System.Text;
using LDRakshakDll;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;
using Model;
using Util;
namespace DAL
{
    public partial class DALPaymentImport
    {
        /// <summary>
        /// Connection wrapper shared by every method here. It carries the open Oracle connection,
        /// the data adapter reused for each query, and the firm, user and financial-year values. It
        /// also holds gcErrormessage, the field through which failures are reported back to
        /// callers.
        /// </summary>
        ldclasslibrary lo_Connection = null;
        /// <summary>
        /// Supplies the firm number and financial year that are spliced into schema-qualified table
        /// names, and the user name used in CopytoServer's staging-table check and in MARGDRCR
        /// inserts.
        /// </summary>
        modUser _currUser = null;
        /// <summary>
        /// Connects for the given user before any method runs; the string returned by
        /// Initconnection is kept in a local and not read again.
        /// </summary>
        public DALPaymentImport(modUser currUser)
        {
            lo_Connection = new ldclasslibrary();
            _currUser = currUser;
            string lcconnect = DBConnection.Initconnection(currUser, lo_Connection, "");
        }

        
        /// <summary>
        /// Public entry point for the XML save. Any message left in gcErrormessage is turned into
        /// an exception, so callers get an exception rather than false whenever
        /// ErrorHelper.HasError recognises the message. The validation exits in p_PaymentReq_Save
        /// also set gcErrormessage, so they surface the same way. The finally block kills the
        /// connection even when the save throws.
        /// </summary>
        public Boolean PaymentReq_Save(string tcPaymentRequestXmlFile, int tnProductCode, string tcEntryMethod, out int nBatchNo)
        {
            Boolean lReturnValue;
            try
            {
                lReturnValue = p_PaymentReq_Save(tcPaymentRequestXmlFile, tnProductCode, tcEntryMethod, out nBatchNo, lo_Connection);
                // Read after the call because p_PaymentReq_Save reports failure by setting this
                // message and returning false, not by throwing.
                string outcsv = lo_Connection.gcErrormessage;
                if (ErrorHelper.HasError(outcsv)) throw new Exception(outcsv);
                return lReturnValue;
            }
            finally
            {
                DBConnection.Kill(lo_Connection);
            }
        }

        /// <summary>
        /// Loads payment requests from an XML file into PAYMENTREQDET inside one transaction. An
        /// array-bound INSERT creates one row per XML row, then an array-bound UPDATE fills bank
        /// and narration columns on those same rows. It returns true after commit. On failure it
        /// returns false with gcErrormessage set, and nBatchNo stays 0 unless the batch query has
        /// already run.
        /// </summary>
        Boolean p_PaymentReq_Save(string tcPaymentRequestXmlFile, int tnProductCode, string tcEntryMethod, out int nBatchNo, ldclasslibrary objConn)
        {
            string lc_Query = string.Empty;
            OracleCommand cmd = objConn.gcConn.CreateCommand();
            // Stays null until BeginTransaction, so the catch block only rolls back when database
            // work has actually started.
            OracleTransaction mytrans = null;

            nBatchNo = 0;
            try
            {
                // Empty path and missing file are rejected before any database work. Each closes
                // the connection and returns false with a message, leaving nBatchNo at 0.
                if (string.IsNullOrEmpty(tcPaymentRequestXmlFile))
                {
                    objConn.gcErrormessage = gctFileNotFound;
                    if (objConn.gcConn.State == ConnectionState.Open) objConn.gcConn.Close();
                    return false;
                }
                if (!File.Exists(tcPaymentRequestXmlFile))
                {
                    // The message wraps the trimmed path between two text constants so the user
                    // sees which file was not found.
                    objConn.gcErrormessage = gctFileNotFound  + tcPaymentRequestXmlFile.Trim() + gctPleaseSelectValidFile ;
                    if (objConn.gcConn.State == ConnectionState.Open) objConn.gcConn.Close();
                    return false;
                }
                DataTable dtPaymentRequest = new DataTable();
                // ReadXml infers the columns from the file. Every column read in the loop below
                // must exist in it, or the row indexer throws into the outer catch, which rolls
                // back and logs.
                XmlReadMode ret = dtPaymentRequest.ReadXml(tcPaymentRequestXmlFile);
                if (dtPaymentRequest.Rows.Count == 0)
                {
                    objConn.gcErrormessage = gctFileIsEmpty;
                    if (objConn.gcConn.State == ConnectionState.Open) objConn.gcConn.Close();
                    return false;
                }
                // Parallel lists with one entry per XML row, in file order. Array binding later
                // sends element i of each list as row i, so every list ends up with exactly
                // dtPaymentRequest.Rows.Count elements.
                List<Int16> nAutoDocNopdate = new List<Int16>();
                List<int> nPayslipNo = new List<int>();
                List<string> cAccNo = new List<string>();
                List<string> cClientcode = new List<string>();
                List<double> _dAmount = new List<double>();
                List<string> cBankcode = new List<string>();
                List<string> cBankname = new List<string>();
                List<string> cOLDAccno = new List<string>();
                List<string> cOLDBrokerId = new List<string>();
                List<string> cBrokerdpid = new List<string>();
                // The transaction starts only after validation, so the early returns above never
                // have anything to roll back.
                mytrans = objConn.gcConn.BeginTransaction();
                cmd.Transaction = mytrans;
                DataTable dt = new DataTable();
                // The batch number comes from the first row of gctQryPaySlipno, read from the
                // gctBatchnoa column. An empty result makes Rows[0] throw into the outer catch.
                // This one value is later written to NREQUESTID on every inserted row.
                lc_Query = gctQryPaySlipno;
                objConn.moDataadapter = new OracleDataAdapter(lc_Query, objConn.gcConn);
                int nRecords = objConn.moDataadapter.Fill(dt);
                nBatchNo = Convert.ToInt32(dt.Rows[0][gctBatchnoa]);
                for (int lcnt = 0; lcnt <= dtPaymentRequest.Rows.Count - 1; lcnt++)
                {
                    try
                    {
                        // Each row runs its own MAX(NREQUESTID)+1 lookup, and the result is bound
                        // as NPAYSLIPNO. Example: a highest NREQUESTID of 41 yields 42, and an
                        // empty table yields COALESCE(NULL,0)+1 = 1. The UPDATE later locates rows
                        // by this number together with client code and amount.
                        dt = new DataTable();
                        lc_Query = "SELECT COALESCE(MAX(NREQUESTID),0) + 1 AS MAXNO FROM PAYMENTREQDET ";
                        objConn.moDataadapter = new OracleDataAdapter(lc_Query, objConn.gcConn);
                        nRecords = objConn.moDataadapter.Fill(dt);
                        nPayslipNo.Add(Convert.ToInt32(dt.Rows[0]["MAXNO"]));
                    }
                    catch (Exception)
                    {
                        objConn.gcErrormessage = gctErrorInFile;
                        if (objConn.gcConn.State == ConnectionState.Open) objConn.gcConn.Close();
                        return false;
                    }
                    cAccNo.Add(Convert.ToString(dtPaymentRequest.Rows[lcnt]["ACCOUNTNUMBER"]));
                    cClientcode.Add(Convert.ToString(dtPaymentRequest.Rows[lcnt]["CLIENTCODE"]));
                    _dAmount.Add(Convert.ToDouble(dtPaymentRequest.Rows[lcnt]["AMOUNT"]));
                    cBankcode.Add(Convert.ToString(dtPaymentRequest.Rows[lcnt]["BANKCODE"]));
                    // An empty BANKNAME becomes the literal "Unknown", so the value bound to
                    // CBRNAME is never an empty string.
                    cBankname.Add(!string.IsNullOrEmpty(Convert.ToString(dtPaymentRequest.Rows[lcnt]["BANKNAME"])) ? Convert.ToString(dtPaymentRequest.Rows[lcnt]["BANKNAME"]) : "Unknown");
                    // The old account number is right-padded with spaces to 25 characters before
                    // it is stored in CVNARR1. PadRight never truncates, so longer values pass
                    // through whole.
                    cOLDAccno.Add(Convert.ToString(dtPaymentRequest.Rows[lcnt]["OLDACCNO"]).PadRight(25));
                    // A zero per row, bound to :dcherequedate5, which the INSERT stores in
                    // NREQUESTSTATUS.
                    nAutoDocNopdate.Add(0);
                    cOLDBrokerId.Add(Convert.ToString(dtPaymentRequest.Rows[lcnt]["OLDBROKERID"]));
                    cBrokerdpid.Add(Convert.ToString(dtPaymentRequest.Rows[lcnt]["BROKERDPID"]));
                }
                cmd.CommandType = CommandType.Text;
                // BindByName makes ODP.NET match parameters by placeholder name. The Add order
                // below therefore need not follow the SQL text, and each statement can bind only
                // the subset it uses.
                cmd.BindByName = true;

                // The parameter objects are created once and shared by both statements;
                // Parameters.Clear before each statement lets them be added again with fresh array
                // values.
                OracleParameter oraSERIALNO = new OracleParameter("nPayslipno", OracleDbType.NChar, 10, ParameterDirection.Input);
                OracleParameter oraACCOUNTNUMBER = new OracleParameter("cACCOUNTNUMBER", OracleDbType.Char, 10, ParameterDirection.Input);
                OracleParameter oraCLIENTCODE = new OracleParameter("nCLIENTCODE", OracleDbType.Char, ParameterDirection.Input);
                OracleParameter oraTRANSFERAMOUNT = new OracleParameter("NTRANSFERAMOUNT", OracleDbType.NChar, ParameterDirection.Input);
                OracleParameter oraBrChequetype = new OracleParameter("CTRANSFERBANK", OracleDbType.Char, ParameterDirection.Input);
                OracleParameter oraBankname = new OracleParameter("CBANKNAME", OracleDbType.Char, ParameterDirection.Input);
                OracleParameter oraOLDACCNO = new OracleParameter("CNARRATION1", OracleDbType.Char, ParameterDirection.Input);
                OracleParameter oraAutoDocnopdate = new OracleParameter("dcherequedate5", OracleDbType.NChar, ParameterDirection.Input);
                OracleParameter oraoldbrokerid = new OracleParameter("CNARRATION2", OracleDbType.Char, ParameterDirection.Input);
                OracleParameter oraBROKERDPID = new OracleParameter("CBROKERDPID", OracleDbType.Char, ParameterDirection.Input);
                // Today's date is captured once, so CARGNO gets identical text in the INSERT and
                // the UPDATE even if midnight passes between them.
                DateTime mdtSystemdate = DateTime.Today;

                lc_Query = string.Empty;
                // The VALUES list follows the column list in order. NPAYSLIPNO, NCLICODE,
                // NTRANSAMT, NREQUESTSTATUS and CVNARR2 come from bound arrays. CARGNO is the firm
                // number, "N" and today in gctDatetimeformat. Then come product code, user id,
                // "REMARKS : " plus the entry method, and the batch number into NREQUESTID.
                // NACCTNO, CINSTNO, NACCTYPE and NOURBANKCODE get fixed literals.
                lc_Query = "INSERT INTO PAYMENTREQDET (NPAYSLIPNO,NCLICODE,NTRANSAMT,NREQUESTSTATUS,CVNARR2,CARGNO,NPRODUCT,CUSERID,CPAYDETAIL,NREQUESTID,NACCTNO,CINSTNO,NACCTYPE,NOURBANKCODE,NEX1,CNARR) ";
                lc_Query = lc_Query + " VALUES (:nPayslipno,:nCLIENTCODE,:NTRANSFERAMOUNT,:dcherequedate5,:CNARRATION2,'" + objConn.gcFirmnumber + "N";
                lc_Query = lc_Query + mdtSystemdate.ToString(gctDatetimeformat) + "' ";
                // Single quotes in the entry method are doubled so the string literal stays
                // closed. Example: an entry method ab'c is written as 'REMARKS : ab''c'.
                lc_Query = string.Concat(lc_Query, ",", tnProductCode, ",'", objConn.gcUserid, "','REMARKS : ", tcEntryMethod.Replace("'", "''"), "',", nBatchNo, " ");
                lc_Query = lc_Query + ",0 ";
                lc_Query = lc_Query + ",'1' ";
                lc_Query = lc_Query + ",0 ";
                lc_Query = lc_Query + ",9999999999999999 ";
                // NEX1 gets the NSETTINGID of the FINSETTINGS row whose upper-cased NVALUE is
                // PAYSLIPMODIFY and whose CVALUE is 'Y', or NULL when there is no such row. More
                // than one such row makes the scalar subquery fail the whole statement.
                lc_Query = lc_Query + ",(SELECT NSETTINGID FROM FINSETTINGS WHERE UPPER(NVALUE) = 'PAYSLIPMODIFY' AND CVALUE = 'Y') ";
                // CNARR repeats that lookup: 'PaymentRequestFromAccount' when it is NULL,
                // otherwise 'PaymentRequestFromPayslip'.
                lc_Query = lc_Query + ",'PaymentRequestFrom' || " +
                                        "case when ( SELECT NSETTINGID FROM FINSETTINGS WHERE UPPER(NVALUE) = 'PAYSLIPMODIFY' AND CVALUE = 'Y') IS NULL then 'Account' else 'Payslip' end ";
                lc_Query = lc_Query + ")";
                cmd.CommandText = lc_Query;
                cmd.Parameters.Clear();
                // Five arrays are bound, and ArrayBindCount makes ODP.NET execute the INSERT once
                // per element, so all rows go in one call.
                cmd.Parameters.Add(oraSERIALNO).Value = nPayslipNo.ToArray();
                cmd.Parameters.Add(oraCLIENTCODE).Value = cClientcode.ToArray();
                cmd.Parameters.Add(oraTRANSFERAMOUNT).Value = _dAmount.ToArray();
                cmd.Parameters.Add(oraAutoDocnopdate).Value = nAutoDocNopdate.ToArray();
                cmd.Parameters.Add(oraoldbrokerid).Value = cOLDBrokerId.ToArray();
                cmd.ArrayBindCount = nPayslipNo.Count;
                int a = cmd.ExecuteNonQuery();

                // Second pass over the rows just inserted. Each array element finds its row by
                // payslip number, client code and transfer amount, then sets bank code, account
                // number, bank name, padded old account into CVNARR1 and BROKERDPID into CMICR. It
                // also rewrites CARGNO and NREQUESTSTATUS with the same values the INSERT used.
                lc_Query = "UPDATE PAYMENTREQDET A ";
                lc_Query = string.Concat(lc_Query, " SET CARGNO = '", objConn.gcFirmnumber, "N", mdtSystemdate.ToString(gctDatetimeformat), "' ");
                lc_Query = lc_Query + ",NREQUESTSTATUS = 0 ";
                lc_Query = lc_Query + ",CBANKCODE = :CTRANSFERBANK ";
                lc_Query = lc_Query + ",CBANKACCNO = :cACCOUNTNUMBER ";
                lc_Query = lc_Query + ",CBRNAME = :CBANKNAME ";
                lc_Query = lc_Query + ",CVNARR1 = :CNARRATION1 ";
                lc_Query = lc_Query + ",CMICR = :CBROKERDPID ";
                lc_Query = lc_Query + " WHERE NPAYSLIPNO = :nPayslipno ";
                lc_Query = lc_Query + " AND A.NCLICODE = :nCLIENTCODE ";
                lc_Query = lc_Query + " AND A.NTRANSAMT = :NTRANSFERAMOUNT ";
                cmd.CommandText = lc_Query;
                cmd.Parameters.Clear();
                // Eight arrays are bound here. Three of them (payslip number, client code, amount)
                // are the same lists the INSERT used, so element i of the WHERE clause targets the
                // row inserted from element i.
                cmd.Parameters.Add(oraSERIALNO).Value = nPayslipNo.ToArray();
                cmd.Parameters.Add(oraBrChequetype).Value = cBankcode.ToArray();
                cmd.Parameters.Add(oraACCOUNTNUMBER).Value = cAccNo.ToArray();
                cmd.Parameters.Add(oraTRANSFERAMOUNT).Value = _dAmount.ToArray();
                cmd.Parameters.Add(oraBankname).Value = cBankname.ToArray();
                cmd.Parameters.Add(oraOLDACCNO).Value = cOLDAccno.ToArray();
                cmd.Parameters.Add(oraCLIENTCODE).Value = cClientcode.ToArray();
                cmd.Parameters.Add(oraBROKERDPID).Value = cBrokerdpid.ToArray();
                cmd.ArrayBindCount = nPayslipNo.Count;
                cmd.ExecuteNonQuery();

                // Both statements commit together; if either throws, the catch rolls back and
                // neither is kept.
                if (mytrans != null) mytrans.Commit();

                return true;
            }
            catch (Exception Ex)
            {
                // Builds a line number for the message. If gctLineno matches the stack trace at a
                // position above 0, the text from six characters past the first gctOLinenumber to
                // the end of the trace is converted to an int. Otherwise ErrorLine stays 0.
                int ErrorLine = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(Ex.StackTrace, gctLineno))
                {
                    
                    if (System.Text.RegularExpressions.Regex.Match(Ex.StackTrace, gctLineno).Index > 0)
                    {
                        ErrorLine = Convert.ToInt32(Ex.StackTrace.Substring(Ex.StackTrace.IndexOf(gctOLinenumber, 0) + 6));
                    }
                }
                // The composed message goes into gcErrormessage, which PaymentReq_Save then
                // rethrows. The log entry also records lc_Query, the last SQL text built before
                // the failure.
                objConn.gcErrormessage = gctError + Ex.Message + Environment.NewLine + gctAt + MethodBase.GetCurrentMethod().Name + gctLinenumber + ErrorLine;
                if (mytrans != null) mytrans.Rollback();
                if (objConn.gcConn.State == ConnectionState.Open) objConn.gcConn.Close();
                // The log call receives the stack trace, the composed message, the firm number,
                // user id joined to login IP, and the last query text.
                objConn.WriteToErrorLog(gctDatabaseErrorDuring + MethodBase.GetCurrentMethod().Name, Ex.StackTrace, objConn.gcErrormessage, objConn.gcFirmnumber, objConn.gcUserid + objConn.gcLoginipaddress, lc_Query);
                return false;

            }
        }

        #region - Client Side - Implementation

        /// <summary>
        /// Called by CopytoServer for the margin-credit option. It gives each request a voucher
        /// series from a caret-separated file, then writes NOURBANKCODE, CWARRNO and CPAYBY to
        /// PAYMENTREQDET rows matched by client code and bank account, and commits the caller's
        /// transaction. On failure it rolls that transaction back, closes the connection, logs and
        /// throws a new exception with the message.
        /// </summary>
        void copyDOCfile(List<PayDetFundTransBankSel> pReq, string pcXmlFile, Oracle.ManagedDataAccess.Client.OracleTransaction pTransaction)
        {
            string lc_LogQuery = string.Empty;
            OracleCommand cmd = lo_Connection.gcConn.CreateCommand();

            try
            {
                cmd.CommandType = CommandType.Text;
                cmd.Transaction = pTransaction;

                // A missing file is not an error: the loop is skipped and every request keeps
                // whatever series it had, with blanks then set to an empty string below.
                if (File.Exists(pcXmlFile))
                {
                    using (var sr = new System.IO.StreamReader(pcXmlFile))
                    {
                        string line;
                        while ((line = sr.ReadLine()) != null)
                        {
                            // Lines split on "^" with empty fields kept, so field positions stay
                            // fixed: field 0 is the series and field 9 the client code. Example: a
                            // line whose tenth field is " C01 " sets the series of every request
                            // trimmed to "C01". A later line for the same client overwrites an
                            // earlier one, and a line with fewer than ten fields throws into the
                            // catch.
                            String[] splitArr = new String[] { "^" };
                            String[] arrval = line.Split(splitArr, System.StringSplitOptions.None);
                            pReq.Where(x => x.CCLIENTCODE.Trim() == arrval[9].Trim()).ToList().ForEach(delegate(PayDetFundTransBankSel p) { p.CVOUCHERSERIES = arrval[0]; });
                        }
                    }
                }
                // Null or whitespace-only series become an empty string, so no null element is
                // bound for CWARRNO.
                pReq.Where(x => string.IsNullOrWhiteSpace(x.CVOUCHERSERIES)).ToList().ForEach(delegate(PayDetFundTransBankSel p) { p.CVOUCHERSERIES = ""; });
                // Four parallel projections of pReq in list order; element i of each belongs to
                // request i, which keeps the array-bound rows aligned.
                var nCLICODE = pReq.Select(x => x.CCLIENTCODE).ToList();
                var payBY = pReq.Select(x => x.CACCEPTEDMODE).ToList();
                var Acctno = pReq.Select(x => x.CACCOUNTNUMBER).ToList();
                var wno = pReq.Select(x => x.CVOUCHERSERIES).ToList();

                cmd.CommandText = "UPDATE PAYMENTREQDET A ";
                // NOURBANKCODE takes NBANKCODE from the firm schema's DPMAST row where den=0. More
                // than one such row makes the scalar subquery fail the UPDATE.
                cmd.CommandText = cmd.CommandText + " SET NOURBANKCODE = (SELECT NBANKCODE FROM " + _currUser.FirmNumber + ".DPMAST WHERE den=0) ";
                cmd.CommandText = cmd.CommandText + ",CWARRNO = :CWno ";
                cmd.CommandText = cmd.CommandText + ",CPAYBY = :CPayby ";
                cmd.CommandText = cmd.CommandText + " WHERE A.NCLICODE = :nCLIENTCODE AND A.CBANKACCNO = :cACCOUNTNUMBER ";
                cmd.CommandType = CommandType.Text;

                cmd.BindByName = true;
                // Every bound array is a projection of pReq, so each has exactly pReq.Count
                // elements, matching this count.
                cmd.ArrayBindCount = pReq.Count;

                OracleParameter oraCLI_CODE = new OracleParameter("nCLIENTCODE", OracleDbType.Char, 10);
                OracleParameter oraWno = new OracleParameter("CWno", OracleDbType.Char);
                OracleParameter oraPayby = new OracleParameter("CPayby", OracleDbType.Char);
                OracleParameter oraACCNO = new OracleParameter("cACCOUNTNUMBER", OracleDbType.Char);

                oraCLI_CODE.Value = nCLICODE.ToArray();
                oraWno.Value = wno.ToArray();
                oraPayby.Value = payBY.ToArray();
                oraACCNO.Value = Acctno.ToArray();
                cmd.Parameters.Clear();
                // With BindByName on, adding CWno before nCLIENTCODE does not have to follow the
                // placeholder order in the SQL.
                cmd.Parameters.Add(oraWno);
                cmd.Parameters.Add(oraCLI_CODE);
                cmd.Parameters.Add(oraPayby);
                cmd.Parameters.Add(oraACCNO);

                cmd.ExecuteNonQuery();

                // Commits the transaction passed in by CopytoServer, which also covers the
                // stored-procedure work CopytoServer ran in it. CopytoServer tests the
                // transaction's Connection before committing again.
                pTransaction.Commit();


            }
            catch (Exception Ex)
            {
                int ErrorLine = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(Ex.StackTrace, gctLineno))
                {

                    if (System.Text.RegularExpressions.Regex.Match(Ex.StackTrace, gctLineno).Index > 0)
                    {
                        ErrorLine = Convert.ToInt32(Ex.StackTrace.Substring(Ex.StackTrace.IndexOf(gctOLinenumber, 0) + 6));
                    }
                }
                lo_Connection.gcErrormessage = gctError + Ex.Message + Environment.NewLine + gctAt + MethodBase.GetCurrentMethod().Name + gctLinenumber + ErrorLine;
                // Rolling back the caller's transaction also undoes CopytoServer's
                // stored-procedure work. The rethrown exception then lands in CopytoServer's
                // catch.
                if (pTransaction != null) pTransaction.Rollback();
                if (lo_Connection.gcConn.State == ConnectionState.Open) lo_Connection.gcConn.Close();
                lo_Connection.WriteToErrorLog(gctDatabaseErrorDuring + MethodBase.GetCurrentMethod().Name, Ex.StackTrace, lo_Connection.gcErrormessage, lo_Connection.gcFirmnumber, lo_Connection.gcUserid + lo_Connection.gcLoginipaddress, lc_LogQuery);
                // Only the message is carried forward; the original exception type and stack trace
                // are not attached to the new exception.
                throw new Exception(Ex.Message);
                
            }
        }


        /// <summary>
        /// Called by CopytoServer for every option except margin credit, once a batch number
        /// exists. Series are read from the caret-separated file as in copyDOCfile. For an empty
        /// path, PAYMENTREQDET rows still at status 0 are updated. Otherwise one MARGDRCR row per
        /// request is inserted, and pay mode and transfer bank are set on those with a positive
        /// amount. It commits the caller's transaction, or rolls it back and rethrows.
        /// </summary>
        void copyXmlfile(List<PayDetFundTransBankSel> pReq, string pcXmlFile, int pBatchNo, Oracle.ManagedDataAccess.Client.OracleTransaction pTransaction)
        {
            
            string lc_LogQuery = string.Empty;
            OracleCommand cmd = lo_Connection.gcConn.CreateCommand();
            OracleCommand cmd1 = lo_Connection.gcConn.CreateCommand();

            try
            {
                cmd.CommandType = CommandType.Text;
                cmd.Transaction = pTransaction;

                // Every series is cleared first, so a request with no matching line binds an empty
                // series rather than a value left on the list from earlier processing.
                pReq.ForEach(delegate(PayDetFundTransBankSel pa) { pa.CVOUCHERSERIES = ""; });
                
                if (File.Exists(pcXmlFile))
                {
                    using (var sr = new System.IO.StreamReader(pcXmlFile))
                   {
                        string line;
                        while ((line = sr.ReadLine()) != null)
                        {
                            String[] splitArr = new String[] { "^" };
                            String[] arrval = line.Split(splitArr, System.StringSplitOptions.None);
                            pReq.Where(x => x.CCLIENTCODE.Trim() == arrval[9].Trim()).ToList().ForEach(delegate(PayDetFundTransBankSel p) { p.CVOUCHERSERIES = arrval[0]; });
                        }
                    }
                }

                // File.Exists("") is false, so on this branch no line was read. Every CWARRNO is
                // bound as an empty string, and only the bank code and pay mode carry data.
                if (pcXmlFile == string.Empty)
                {
                    var nCLICODE = pReq.Select(x => x.CCLIENTCODE).ToList();
                    var payBY = pReq.Select(x => x.CACCEPTEDMODE).ToList();
                    var Acctno = pReq.Select(x => x.CACCOUNTNUMBER).ToList();
                    var wno = pReq.Select(x => x.CVOUCHERSERIES).ToList();

                    cmd.CommandText = "UPDATE PAYMENTREQDET A ";
                    cmd.CommandText = cmd.CommandText + " SET NOURBANKCODE = (SELECT NBANKCODE FROM " + _currUser.FirmNumber + ".DPMAST WHERE den=0) ";
                    cmd.CommandText = cmd.CommandText + ",CWARRNO = :CWno ";
                    cmd.CommandText = cmd.CommandText + ",CPAYBY = :CPayby ";
                    // This UPDATE adds NREQUESTSTATUS = 0 to the match on client code and account
                    // number, so only rows in that status are touched.
                    cmd.CommandText = cmd.CommandText + " WHERE A.NCLICODE = :nCLIENTCODE AND A.CBANKACCNO = :cACCOUNTNUMBER AND A.NREQUESTSTATUS = 0 ";
                    cmd.CommandType = CommandType.Text;

                    cmd.BindByName = true;
                    cmd.ArrayBindCount = nCLICODE.Count;

                    OracleParameter oraCLI_CODE = new OracleParameter("nCLIENTCODE", OracleDbType.Char, 10);
                    OracleParameter oraWno = new OracleParameter("CWno", OracleDbType.Char);
                    OracleParameter oraPayby = new OracleParameter("CPayby", OracleDbType.Char);
                    OracleParameter oraACCNO = new OracleParameter("cACCOUNTNUMBER", OracleDbType.Char);

                    oraCLI_CODE.Value = nCLICODE.ToArray();
                    oraWno.Value = wno.ToArray();
                    oraPayby.Value = payBY.ToArray();
                    oraACCNO.Value = Acctno.ToArray();
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(oraWno);
                    cmd.Parameters.Add(oraCLI_CODE);
                    cmd.Parameters.Add(oraPayby);
                    cmd.Parameters.Add(oraACCNO);

                    cmd.ExecuteNonQuery();
                }
                else
                {
                    var nTransAmt = pReq.Select(x => x.NTRANSFERAMOUNT).ToList();
                    var wno = pReq.Select(x => x.CVOUCHERSERIES).ToList();
                    var nNetMargin = pReq.Select(x => x.NNETMARGIN).ToList();
                    var nGrossExposure = pReq.Select(x => x.NGROSSEXPOSURE).ToList();
                    var nPerMargin = pReq.Select(x => x.NPERMARGIN).ToList();
                    var nTodayDrCr = pReq.Select(x => x.NTODAYDRCR).ToList();
                    var nForthDrCr = pReq.Select(x => x.NFORTHDRCR).ToList();
                    var nForthDrCr1 = pReq.Select(x => x.NFORTHDRCR).ToList();
                    var nLowPossible = pReq.Select(x => x.NLOWPOSSIBLE).ToList();
                    var nRemPer = pReq.Select(x => x.NREMPER).ToList();
                    var cUserNotes = pReq.Select(x => x.CUSERNOTES).ToList();
                    var nCLICODE = pReq.Select(x => x.CCLIENTCODE).ToList();
                    var cStatus = pReq.Select(x => x.CSTATUS).ToList();
                    var nTokenNo = pReq.Select(x => x.NTOKENNUMBER).ToList();

                    // MARGDRCR insert. CUSERID is the current user name and NREQUESTID the batch
                    // number passed in, both spliced in as literals. NOURBANKCODE comes from
                    // DPMAST as in the updates, and the remaining columns are array-bound per
                    // request. NFORTHDRCR and NNEXTDRCR both receive the NFORTHDRCR values,
                    // through the parameters NFORTHDRCR and NFORTHDRCR1.
                    cmd.CommandText = string.Concat("INSERT INTO MARGDRCR (CUSERID,NREQUESTID,NTOKENNUMBER,NCLICODE,CSTATUS,CWARRNO,CUSERNOTES,NNETMARGIN,NTRANSAMT,NGROSSEXPOSURE,NPERMARGIN,NTODAYDRCR,NFORTHDRCR,NNEXTDRCR,NLOWPOSSIBLE,NREMPER,NOURBANKCODE) VALUES ('", _currUser.UserName, "',", pBatchNo, ",");
                    cmd.CommandText = cmd.CommandText + ":NTOKENNUMBER,:nCLIENTCODE,:CSTATUS,:CWno,:CUSERNOTES ";
                    cmd.CommandText = cmd.CommandText + ",:NNETMARGIN,:NTRANSFERAMOUNT,:NGROSSEXPOSURE,:NPERMARGIN ";
                    cmd.CommandText = cmd.CommandText + ",:NTODAYDRCR,:NFORTHDRCR,:NFORTHDRCR1,:NLOWPOSSIBLE,:NREMPER ";
                    cmd.CommandText = cmd.CommandText + ",(SELECT NBANKCODE FROM " + _currUser.FirmNumber + ".DPMAST WHERE den=0) ";
                    cmd.CommandText = cmd.CommandText + ")";
                    cmd.CommandType = CommandType.Text;

                    cmd.BindByName = true;
                    // The count is taken from the token list, but every array here is a full
                    // projection of pReq, so all have pReq.Count elements.
                    cmd.ArrayBindCount = nTokenNo.Count;

                    OracleParameter oraTokenNo = new OracleParameter("NTOKENNUMBER", OracleDbType.Double);
                    OracleParameter oraCLI_CODE = new OracleParameter("nCLIENTCODE", OracleDbType.Char, 10);
                    OracleParameter oraStatus = new OracleParameter("CSTATUS", OracleDbType.Char, 10);
                    OracleParameter oraWno = new OracleParameter("CWno", OracleDbType.Char, 14);
                    OracleParameter oraUserNotes = new OracleParameter("CUSERNOTES", OracleDbType.Char, 2000);
                    OracleParameter oraNetMargin = new OracleParameter("NNETMARGIN", OracleDbType.Double);
                    OracleParameter oraTRANSFERAMOUNT = new OracleParameter("NTRANSFERAMOUNT", OracleDbType.Double);
                    OracleParameter oraGrossExposure = new OracleParameter("NGROSSEXPOSURE", OracleDbType.Double);
                    OracleParameter oraPerMargin = new OracleParameter("NPERMARGIN", OracleDbType.Double);
                    OracleParameter oraTodayDrCr = new OracleParameter("NTODAYDRCR", OracleDbType.Double);
                    OracleParameter oraForthDrCr = new OracleParameter("NFORTHDRCR", OracleDbType.Double);
                    OracleParameter oraForthDrCr1 = new OracleParameter("NFORTHDRCR1", OracleDbType.Double);
                    OracleParameter oraLowPossible = new OracleParameter("NLOWPOSSIBLE", OracleDbType.Double);
                    OracleParameter oraRemPer = new OracleParameter("NREMPER", OracleDbType.Double);

                    oraTokenNo.Value = nTokenNo.ToArray();
                    oraCLI_CODE.Value = nCLICODE.ToArray();
                    oraStatus.Value = cStatus.ToArray();
                    oraWno.Value = wno.ToArray();
                    oraUserNotes.Value = cUserNotes.ToArray();
                    oraNetMargin.Value = nNetMargin.ToArray();
                    oraTRANSFERAMOUNT.Value = nTransAmt.ToArray();
                    oraGrossExposure.Value = nGrossExposure.ToArray();
                    oraPerMargin.Value = nPerMargin.ToArray();
                    oraTodayDrCr.Value = nTodayDrCr.ToArray();
                    oraForthDrCr.Value = nForthDrCr.ToArray();
                    oraForthDrCr1.Value = nForthDrCr1.ToArray();
                    oraLowPossible.Value = nLowPossible.ToArray();
                    oraRemPer.Value = nRemPer.ToArray();
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(oraTokenNo);
                    cmd.Parameters.Add(oraCLI_CODE);
                    cmd.Parameters.Add(oraStatus);
                    cmd.Parameters.Add(oraWno);
                    cmd.Parameters.Add(oraUserNotes);
                    cmd.Parameters.Add(oraNetMargin);
                    cmd.Parameters.Add(oraTRANSFERAMOUNT);
                    cmd.Parameters.Add(oraGrossExposure);
                    cmd.Parameters.Add(oraPerMargin);
                    cmd.Parameters.Add(oraTodayDrCr);
                    cmd.Parameters.Add(oraForthDrCr);
                    cmd.Parameters.Add(oraForthDrCr1);
                    cmd.Parameters.Add(oraLowPossible);
                    cmd.Parameters.Add(oraRemPer);

                    cmd.ExecuteNonQuery();

                    cmd1.CommandType = CommandType.Text;
                    cmd1.Transaction = pTransaction;

                    // The second command uses only requests with NTRANSFERAMOUNT above zero. All
                    // three lists apply the same filter, so they stay aligned. Example: amounts
                    // 100, 0 and 25 give two elements, for the first and third requests.
                    var payBY = pReq.Where(x => x.NTRANSFERAMOUNT > 0d).Select(x => x.CACCEPTEDMODE).ToList();
                    var nPayTokenNo = pReq.Where(x => x.NTRANSFERAMOUNT > 0d).Select(x => x.NTOKENNUMBER).ToList();
                    var cTransferBank = pReq.Where(x => x.NTRANSFERAMOUNT > 0d).Select(x => x.CTRANSFERBANK).ToList();

                    cmd1.CommandText = "UPDATE MARGDRCR A ";
                    cmd1.CommandText = cmd1.CommandText + " SET NOURBANKCODE = (SELECT NBANKCODE FROM " + _currUser.FirmNumber + ".DPMAST WHERE den=0) ";
                    // Rows are located by NTOKENNUMBER alone, so every MARGDRCR row carrying that
                    // token number is updated.
                    cmd1.CommandText = cmd1.CommandText + ",CPAYBY = :cPayMode, CTRANSFERBANK = :CTRANSFERBANK WHERE A.NTOKENNUMBER = :nTokenNo ";
                    cmd1.CommandType = CommandType.Text;

                    cmd1.BindByName = true;
                    cmd1.ArrayBindCount = nPayTokenNo.Count;

                    OracleParameter oraPayTokenNo = new OracleParameter("nTokenNo", OracleDbType.Double);
                    OracleParameter oraPayMode = new OracleParameter("cPayMode", OracleDbType.Char, 8);
                    OracleParameter Oradistbank = new OracleParameter("CTRANSFERBANK", OracleDbType.Char, 10);

                    oraPayTokenNo.Value = nPayTokenNo.ToArray();
                    oraPayMode.Value = payBY.ToArray();
                    Oradistbank.Value = cTransferBank.ToArray();
                    cmd1.Parameters.Clear();
                    cmd1.Parameters.Add(oraPayTokenNo);
                    cmd1.Parameters.Add(oraPayMode);
                    cmd1.Parameters.Add(Oradistbank);

                    // Runs only when at least one request has a positive amount; otherwise the
                    // command is built but not executed.
                    if (nPayTokenNo.Count > 0) cmd1.ExecuteNonQuery();
                }

                // A single commit covers the stored procedure run earlier by CopytoServer, the
                // insert and the update, so they are kept together.
                pTransaction.Commit();


            }
            catch (Exception Ex)
            {
                int ErrorLine = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(Ex.StackTrace, gctLineno))
                {

                    if (System.Text.RegularExpressions.Regex.Match(Ex.StackTrace, gctLineno).Index > 0)
                    {
                        ErrorLine = Convert.ToInt32(Ex.StackTrace.Substring(Ex.StackTrace.IndexOf(gctOLinenumber, 0) + 6));
                    }
                }
                lo_Connection.gcErrormessage = gctError + Ex.Message + Environment.NewLine + gctAt + MethodBase.GetCurrentMethod().Name + gctLinenumber + ErrorLine;
                if (pTransaction != null) pTransaction.Rollback();
                if (lo_Connection.gcConn.State == ConnectionState.Open) lo_Connection.gcConn.Close();
                lo_Connection.WriteToErrorLog(gctDatabaseErrorDuring + MethodBase.GetCurrentMethod().Name, Ex.StackTrace, lo_Connection.gcErrormessage, lo_Connection.gcFirmnumber, lo_Connection.gcUserid + lo_Connection.gcLoginipaddress, lc_LogQuery);
                throw new Exception(Ex.Message);

            }
        }
        #endregion - Client Side - Implementation


        /// <summary>
        /// Performs no check and always returns null.
        /// </summary>
        public DataTable LockCheck()
        {
            return null;
        }


        /// <summary>
        /// Stores scanned images on existing vouchers with one array-bound MERGE into the firm's
        /// year-suffixed table; element i of the flagged voucher numbers pairs with element i of
        /// loImages. Matched rows get the image and a CREFSCAN value from the client master. The
        /// MERGE has no insert branch, so unmatched voucher numbers change nothing. It returns
        /// gctValidmessage after commit, or logs, rolls back and rethrows.
        /// </summary>
        public string UpdateScannedVoucher(List<SCRptstatus> loGridDet, List<byte[]> loImages, string OptionName)
        {
            // Only grid rows with SourceUpdate set contribute numbers, in grid order. loImages
            // must hold one image per such row in the same order, because ArrayBindCount is taken
            // from this list.
            var _pReq = loGridDet.Where(x => x.SourceUpdate == true).Select(p => p.CVOUCHERNUMBER).ToList();
            string Lcurl = "";
            Oracle.ManagedDataAccess.Client.OracleTransaction mytrans = null;
            try
            {
                // lc_Query holds a folder value here, not SQL: IRSOURCEFOLDER by default,
                // REPORTFOLDERPATH for the gctjour option. It is used only as the refscan filter
                // in the BANKRECDET branch.
                string lc_Query = IRSOURCEFOLDER;
                switch (OptionName)
                {
                    case gctjour:
                        lc_Query = REPORTFOLDERPATH;
                        break;
                    default:
                        break;
                }

                if (OptionName == gctPaymentReq)
                {
                    Lcurl = " merge into ";
                    // The table name is the firm schema, PAYMENTREQDET and the first four
                    // characters of FinancialYear. A FinancialYear shorter than four characters
                    // makes Substring throw into the catch before any transaction exists.
                    Lcurl = string.Concat(Lcurl, " ", _currUser.FirmNumber, ".PAYMENTREQDET", _currUser.FinancialYear.Substring(0, 4), " T ");
                    Lcurl += " using (select :cVoucherNo CVOUCHERNO, :blImage BLIMAGE from dual) S ";
                    // Payment requests are matched on CNARR, whereas the other branch matches
                    // BANKRECDET on CVOUCHERNO.
                    Lcurl += " on (T.CNARR = S.CVOUCHERNO) ";
                    Lcurl += " when matched then update set T.BLIMAGE = S.BLIMAGE ";
                    // CREFSCAN takes the highest refscan among client_master rows for the row's
                    // client code, or NULL when the client has none.
                    Lcurl = string.Concat(Lcurl, ", T.CREFSCAN = (select max(cm.refscan) from ", _currUser.FirmNumber, ".client_master", _currUser.FinancialYear.Substring(0, 4), " cm where cm.cllcode = T.NCLICODE)");
                }
                else
                {
                    Lcurl = " MERGE INTO ";
                    Lcurl = string.Concat(Lcurl, " ", _currUser.FirmNumber, ".BANKRECDET", _currUser.FinancialYear.Substring(0, 4), " T ");
                    Lcurl += " using (select :cVoucherNo CVOUCHERNO, :blImage BLIMAGE from dual) S ";
                    Lcurl += " on (T.CVOUCHERNO = S.CVOUCHERNO) ";
                    Lcurl += " when matched then update set T.BLIMAGE = S.BLIMAGE ";
                    // Here CREFSCAN is limited to client_master rows whose refscan equals the
                    // folder chosen above, so it ends up as that folder value or NULL.
                    Lcurl = string.Concat(Lcurl, ", T.CREFSCAN = (select max(cm.refscan) from ", _currUser.FirmNumber, ".client_master", _currUser.FinancialYear.Substring(0, 4), " cm where cm.cllcode = T.CCLIENTCODE and cm.refscan = '", lc_Query, "')");
                }

                OracleCommand cmd = lo_Connection.gcConn.CreateCommand();
                mytrans = lo_Connection.gcConn.BeginTransaction();

                cmd.CommandType = CommandType.Text;

                // BindByName is left off, so parameters bind by position. The voucher-number array
                // must be added before the image array because :cVoucherNo comes before :blImage
                // in the MERGE.
                cmd.ArrayBindCount = _pReq.Count();

                OracleParameter oraReqVNo = new OracleParameter("cVoucherNo", OracleDbType.Char);
                OracleParameter oraImgData = new OracleParameter("blImage", OracleDbType.Blob);

                cmd.CommandText = Lcurl;

                cmd.Parameters.Clear();
                cmd.Parameters.Add(oraReqVNo).Value = _pReq.ToArray();
                cmd.Parameters.Add(oraImgData).Value = loImages.ToArray();

                int a = cmd.ExecuteNonQuery();

                mytrans.Commit();
                return gctValidmessage;

            }
            catch (Exception Ex)
            {
                int ErrorLine = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(Ex.StackTrace, gctLineno))
                {

                    if (System.Text.RegularExpressions.Regex.Match(Ex.StackTrace, gctLineno).Index > 0)
                    {
                        ErrorLine = Convert.ToInt32(Ex.StackTrace.Substring(Ex.StackTrace.IndexOf(gctOLinenumber, 0) + 6));
                    }
                }

                // Unlike the other methods, this message also appends the MERGE text after
                // gctOperationName; the error log's query argument is left empty.
                lo_Connection.gcErrormessage = gctError + Ex.Message + Environment.NewLine + gctAt + MethodBase.GetCurrentMethod().Name
                                                        + gctLinenumber + ErrorLine + gctOperationName + Lcurl;
                if (mytrans != null) mytrans.Rollback();
                if (lo_Connection.gcConn.State == ConnectionState.Open) lo_Connection.gcConn.Close();

                lo_Connection.WriteToErrorLog(gctDatabaseErrorDuring + MethodBase.GetCurrentMethod().Name, Ex.StackTrace, lo_Connection.gcErrormessage,
                                                lo_Connection.gcFirmnumber, lo_Connection.gcUserid + lo_Connection.gcLoginipaddress, "");

                throw new Exception(Ex.Message);
            }

        }

        /// <summary>
        /// Runs a file import for one option group. It checks that the user's staging table has
        /// data, uploads the file, runs the group's import procedure in a transaction and reads
        /// back this file's unprocessed rows. Rows with NREQFROM 0 count as failures; when there
        /// are none, the caller's list goes to copyDOCfile or copyXmlfile. It then commits or rolls
        /// back, writes history and logs, and returns the read-back table. The connection is killed
        /// on every exit.
        /// </summary>
        public DataTable CopytoServer(string tcFilename, GetDirPath tcOutputlocation, string tcOptionName, out int nBatchNo, string tcmainfilename, List<PayDetFundTransBankSel> mList2 = null, string lcAddOpt = "", string tcPayxmlfile="", string ErrResponseFile="")
        {
            nBatchNo = 0;
            string lc_Query = string.Empty;
            // The output directory's path is passed to each stored procedure as its file-path
            // argument.
            string lcXmlFile = tcOutputlocation.DirPath;
            Oracle.ManagedDataAccess.Client.OracleTransaction mytrans = null;
            // Without a separate main file name, the uploaded name is passed for both file-name
            // arguments of the procedure.
            if (string.IsNullOrWhiteSpace(tcmainfilename)) tcmainfilename = tcFilename;
            try
            {
                DataTable _dtl = new DataTable();
                StringBuilder sqlQuery = new StringBuilder();
                // One transaction spans the stored procedure and the later copyDOCfile or
                // copyXmlfile step, so their work is kept or undone together.
                mytrans = lo_Connection.gcConn.BeginTransaction();
                OracleCommand cmd = lo_Connection.gcConn.CreateCommand();
                string lcTableName = string.Empty, optname = string.Empty, values = gctCCLIENTCODE, lcIrgen = string.Empty; short lcUser = 0;
                // Maps the option to the table read back later and the mode column tested there.
                // Four payment options use gctPAYMENTREQDET, three margin options gctMARGDRCR and
                // two receipt options gctBANKRECDET. An unrecognised option leaves both strings
                // empty, and none of the procedure branches below runs.
                switch (tcOptionName)
                {
                    case gctPaymentReq:
                    case gctRefundReq:
                    case gctdayslippayment:
                    case gctIR2:
                        lcTableName = gctPAYMENTREQDET;
                        optname = gctACCEPTEDMODE;
                        break;
                    case gctMarginRefund:
                    case gctFRMarginRefund:
                    case gctMarginCREDIT:
                        lcTableName = gctMARGDRCR;
                        optname = gctTRANSTYPE;
                        break;
                    case gctrecieptvoucher:
                    case gctip:
                        lcTableName = gctBANKRECDET;
                        optname = gctICMODE;
                        break;
                    default:
                        break;
                }
             
                // Staging check: selects one row from the user's own schema copy of the table
                // where the gctCCLIENTCODE column is not null. With no row, nothing is staged, and
                // the method throws gctPLEASE, the table name and gctProcessInvalidMessage.
                sqlQuery.Append(" SELECT * FROM ");
                sqlQuery.Append(string.Format("{0}.", _currUser.UserName));
                sqlQuery.Append(string.Format("{0} WHERE {1} IS NOT NULL AND ROWNUM = 1 ", lcTableName.ToUpper(), values));
                DataTable _dtlchk = new dalLDClassLibrary(_currUser).LD_DataTable(sqlQuery.ToString(), false);
                lc_Query = lo_Connection.gcErrormessage;
                string lsbackup = lo_Connection.gcErrormessage;
                if (ErrorHelper.HasError(lc_Query)) throw new Exception(lc_Query);
                if (_dtlchk.Rows.Count == 0)
                {
                    lc_Query = string.Concat(gctPLEASE, lcTableName, gctProcessInvalidMessage);
                    throw new Exception(lc_Query);
                }

                // lcpath is the local copy of the file in the download folder. It is uploaded here
                // and later read as the caret-separated file by copyDOCfile or copyXmlfile.
                var lcpath = bllBase.getDownloadPath() + tcFilename;
                ftpservertransfer.WebRequestput.Serverfileupload("", lcpath, tcFilename, lo_Connection);
                lsbackup = lo_Connection.gcErrormessage;
                if (ErrorHelper.HasError(lsbackup)) throw new Exception(lsbackup);
                // lcUser is the program code passed to OptionHistory at the end: 2071 for payment
                // options, 742 for margin options and 744 for receipt options.
                if (tcOptionName == gctPaymentReq || tcOptionName == gctRefundReq || tcOptionName == gctdayslippayment || tcOptionName == gctIR2)
                {
                    lcUser = 2071;
                    lcIrgen = gctPAYMENTREQXML;
                    lc_Query = "USP_IMPORTPAYMENTREQDET";
                    cmd.CommandText = lc_Query;
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Transaction = mytrans;
                    // Without BindByName, these stored-procedure parameters bind in the order
                    // added: firm number, financial year, stored file name, main file name and
                    // output path, which must follow the procedure's argument order.
                    OracleParameter oraFirmno = new OracleParameter(gctnlFirmno, OracleDbType.Char, 10);
                    oraFirmno.Value = lo_Connection.gcFirmnumber;
                    cmd.Parameters.Add(oraFirmno);

                    OracleParameter oraFinYear = new OracleParameter(gctcFinYear, OracleDbType.Char, 9);
                    oraFinYear.Value = lo_Connection.gcFinancialyear;
                    cmd.Parameters.Add(oraFinYear);

                    OracleParameter oraOutputfile = new OracleParameter(gctcFileName, OracleDbType.Char, 100);
                    oraOutputfile.Value = tcFilename;
                    cmd.Parameters.Add(oraOutputfile);

                    OracleParameter oraRealFile = new OracleParameter(gctcMainFile, OracleDbType.Char, 200);
                    oraRealFile.Value = tcmainfilename;
                    cmd.Parameters.Add(oraRealFile);

                    OracleParameter oraOutputLoc = new OracleParameter(gctcFilePath, OracleDbType.Char, 100);
                    oraOutputLoc.Value = lcXmlFile;
                    cmd.Parameters.Add(oraOutputLoc);

                    int a = cmd.ExecuteNonQuery();

                }
                else if (tcOptionName == gctMarginRefund || tcOptionName == gctFRMarginRefund || tcOptionName == gctMarginCREDIT)
                {
                    lcUser = 742;
                    lcIrgen = gctPAYMENTREQXML;
                    lc_Query = "USP_IMPORTMARGDRCRDET";
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = lc_Query;
                    cmd.Transaction = mytrans;
                    OracleParameter oraFirmno = new OracleParameter(gctnlFirmno, OracleDbType.Char, 10);
                    oraFirmno.Value = lo_Connection.gcFirmnumber;
                    cmd.Parameters.Add(oraFirmno);

                    OracleParameter oraFinYear = new OracleParameter(gctcFinYear, OracleDbType.Char, 9);
                    oraFinYear.Value = lo_Connection.gcFinancialyear;
                    cmd.Parameters.Add(oraFinYear);

                    OracleParameter oraOutputfile = new OracleParameter(gctcFileName, OracleDbType.Char, 100);
                    oraOutputfile.Value = tcFilename;
                    cmd.Parameters.Add(oraOutputfile);

                    OracleParameter oraRealFile = new OracleParameter(gctcMainFile, OracleDbType.Char, 200);
                    oraRealFile.Value = tcmainfilename;
                    cmd.Parameters.Add(oraRealFile);

                    OracleParameter oraOutputLoc = new OracleParameter(gctcFilePath, OracleDbType.Char, 100);
                    oraOutputLoc.Value = lcXmlFile;
                    cmd.Parameters.Add(oraOutputLoc);

                    // The margin procedure takes one more argument, CEXTRACOL, always passed as 0.
                    OracleParameter oraExtracol = new OracleParameter("CEXTRACOL", OracleDbType.Char, 100);
                    oraExtracol.Value = 0;
                    cmd.Parameters.Add(oraExtracol);
                    cmd.ExecuteNonQuery();
                }
                else if (tcOptionName == gctrecieptvoucher  || tcOptionName == gctip)
                {
                    lcUser = 744;
                    lcIrgen = gctPAYMENTREQXML;
                    lc_Query = "USP_IMPORTBANKRECDET";
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = lc_Query;
                    cmd.Transaction = mytrans;
                    OracleParameter oraFirmno = new OracleParameter(gctnlFirmno, OracleDbType.Char, 10);
                    oraFirmno.Value = lo_Connection.gcFirmnumber;
                    cmd.Parameters.Add(oraFirmno);

                    OracleParameter oraFinYear = new OracleParameter(gctcFinYear, OracleDbType.Char, 9);
                    oraFinYear.Value = lo_Connection.gcFinancialyear;
                    cmd.Parameters.Add(oraFinYear);

                    OracleParameter oraOutputfile = new OracleParameter(gctcFileName, OracleDbType.Char, 100);
                    oraOutputfile.Value = tcFilename;
                    cmd.Parameters.Add(oraOutputfile);

                    OracleParameter oraRealFile = new OracleParameter(gctcMainFile, OracleDbType.Char, 200);
                    oraRealFile.Value = tcmainfilename;
                    cmd.Parameters.Add(oraRealFile);

                    OracleParameter oraOutputLoc = new OracleParameter(gctcFilePath, OracleDbType.Char, 100);
                    oraOutputLoc.Value = lcXmlFile;
                    cmd.Parameters.Add(oraOutputLoc);

                    cmd.ExecuteNonQuery();
                }

                // Reads back distinct voucher rows of this file from the firm's table whose mode
                // column is above 1 and whose NEX1 and NREQUESTID are null or 0. The file name is
                // bound as a parameter rather than spliced into the text.
                lsbackup = string.Empty;
                lc_Query = string.Empty;
                lc_Query = gctSELECTDISTINCTCVOUCHERNO;
                lc_Query = lc_Query + ",NREQFROM ";
                lc_Query = lc_Query + ",CNOTES ";
                lc_Query = lc_Query + " FROM " + _currUser.FirmNumber + "." + lcTableName;
                lc_Query = lc_Query + " WHERE " + optname + " > 1 AND COALESCE(NEX1,0) = 0 ";
                lc_Query = lc_Query + " AND CFILENAME = :cFileName";
                lc_Query = lc_Query + " AND COALESCE(NREQUESTID,0) = 0";
                OracleDataAdapter loAdapter = new OracleDataAdapter(lc_Query, lo_Connection.gcConn);
                loAdapter.SelectCommand.Parameters.Add(new OracleParameter("cFileName", OracleDbType.Varchar2)).Value = tcFilename;
                lo_Connection.moDataadapter = loAdapter;
                int ax = lo_Connection.moDataadapter.Fill(_dtl);
                lsbackup = lo_Connection.gcErrormessage;
                if (ErrorHelper.HasError(lsbackup)) throw new Exception(lsbackup);

                // NREQFROM is read as a 16-bit integer; a NULL or a column of another type makes
                // Field<short> throw. Each row with NREQFROM 0 counts as an error.
                var IRgenerated = from myRow in _dtl.AsEnumerable() where myRow.Field<short>(gctNREQFROM) == 0 select myRow;
                int containsErrors = IRgenerated.Count();
                // The caller's list is applied only when it has items and no read-back row has
                // NREQFROM 0. Example: rows with NREQFROM 1, 1 and 0 skip this step and lead to
                // the rollback below.
                if (mList2 != null && mList2.Count > 0 && (from myRow in _dtl.AsEnumerable() where myRow.Field<short>(gctNREQFROM) == 0 select myRow).Count() == 0)
                {
                    // Margin credit goes through copyDOCfile. Every other option first fetches a
                    // batch number with gctQrygetBatchno, which also becomes the nBatchNo seen by
                    // the caller, and passes it to copyXmlfile.
                    if (tcOptionName == gctMarginCREDIT)
                    {
                        copyDOCfile(mList2, lcpath, mytrans);
                    }
                    else
                    {
                        lc_Query = gctQrygetBatchno;
                        DataTable _dtl1 = new DataTable();
                        lo_Connection.moDataadapter = new OracleDataAdapter(lc_Query, lo_Connection.gcConn);
                        int a1 = lo_Connection.moDataadapter.Fill(_dtl1);
                        // With no batch row, copyXmlfile is skipped and nBatchNo stays 0, yet the
                        // commit below still keeps the stored procedure's work.
                        if (_dtl1 != null && _dtl1.Rows.Count > 0)
                        {
                            nBatchNo = Convert.ToInt32(_dtl1.Rows[0][0]);
                            copyXmlfile(mList2, lcpath, nBatchNo, mytrans);
                        }
                    }
                }

                // Any error row rolls back the whole import, stored-procedure work included, and
                // writes the read-back rows to ErrResponseFile when one is given.
                if (containsErrors > 0)
                {
                    if (mytrans != null && mytrans.Connection != null) mytrans.Rollback();
                    lsbackup = gctParameterCheckErrorValues;
                    if (!string.IsNullOrWhiteSpace(ErrResponseFile)) XmlFileWriter.DataTableToXml(_dtl, ErrResponseFile, true);
                }
                else
                {
                    // The Connection test skips the commit when the transaction has already ended,
                    // as after copyDOCfile or copyXmlfile committed it.
                    if (mytrans != null && mytrans.Connection != null) mytrans.Commit();
                    lsbackup = gctGetValidvalues;
                }

                // For the gctISPPROCESS option a reinitialisation runs on tcPayxmlfile after the
                // commit or rollback. An error it reports throws, but the transaction has already
                // finished by then.
                if (lcAddOpt == gctISPPROCESS)
                {
                    schilcustomization.dalderia schclass = new schilcustomization.dalderia();
                    var lremarks = schclass.Payrequestreinitialize(lo_Connection, tcPayxmlfile);
                    lsbackup = lo_Connection.gcErrormessage;
                    if (ErrorHelper.HasError(lsbackup)) throw new Exception(lsbackup); 
                }

                System.Data.DataTable dtresult = new System.Data.DataTable();
                // An import-log query is filled and checked for errors, but the method returns
                // _dtl, not this table.
                lc_Query = gctQrygetImportLogBatchno;
                lo_Connection.moDataadapter = new OracleDataAdapter(lc_Query, lo_Connection.gcConn);
                int ax1 = lo_Connection.moDataadapter.Fill(dtresult);
                lsbackup = lo_Connection.gcErrormessage;
                if (ErrorHelper.HasError(lsbackup)) throw new Exception(lsbackup);
                // If the import error log file exists, its rows are read into _dtl, so the
                // returned table can mix read-back rows with logged errors.
                if (File.Exists(gctImporterrLogFile)) _dtl.ReadXml(gctImporterrLogFile);
                lsbackup = gctGetValidvalues; 
                string lOptionHistory = lcIrgen + gctallocated;
                // Records the run in option history under gctServiceName with the program code
                // chosen above.
                new dalLDClassLibrary(_currUser).OptionHistory(gctServiceName, lOptionHistory ,lcUser , "", "", "",0,false);
                // A copy of the returned table is written to a uniquely named XML file in a fixed
                // log folder on the C drive.
                DALHelper.DataTableToXml(@"C:\LDLogFile\Payment\Pay_Res_Log" + Guid.NewGuid().ToString() + ".xml", _dtl);
                return _dtl; 
               }
            catch (Exception Ex)
            {
                // Writes the message and stack trace through bllBase.FileWrite, then rolls back
                // unless the transaction has already ended. It rethrows the message ErrorHelper
                // extracts, or the original message when none is found.
                bllBase.FileWrite("ImportPaymentError",Ex.Message + "Stack Trace" + Ex.StackTrace);

                if (mytrans != null && mytrans.Connection != null) mytrans.Rollback();
                string lcerrormsg = string.Empty;
                if (ErrorHelper.HasError(Ex.Message, out lcerrormsg)) throw new Exception(lcerrormsg);
                    throw new Exception(Ex.Message);
            }
            finally
            {
                // Runs after the return and after any throw, so the connection is killed on both
                // paths.
                DBConnection.Kill(lo_Connection);
            }
        }


        /// <summary>
        /// Pulls a batch number out of each item's icnarration4 and builds a quoted, delimited
        /// list. It runs two fixed UPDATE statements with that list in one transaction and returns
        /// gctValidmessage after commit. An empty list returns an empty string.
        /// </summary>
        public  string UpdateRefundstatusinCCM(List<SCPaymentImport> _List)
        {
            string lc_Query = string.Empty;
            string lcResult = string.Empty;
            string lcBatch = string.Empty; Oracle.ManagedDataAccess.Client.OracleTransaction mytrans = null;
            try
            {
                // An empty list skips all work and returns the empty string without opening a
                // transaction.
                if (_List.Count > 0)
                {
                    foreach (SCPaymentImport p in _List)
                    {
                        string lcBatchno = string.Empty;
                        // The number starts two characters after the gctslash marker and stops
                        // before gcticarg. Example: the marker at index 5 and gcticarg at 12 give
                        // Substring(7, 5), characters 7 to 11. A marker at index 0 or absent
                        // leaves the number empty, and a missing gcticarg gives a negative length
                        // that throws into the catch.
                        if (p.icnarration4.IndexOf(gctslash) > 0)
                            lcBatchno = p.icnarration4.Substring(p.icnarration4.IndexOf(gctslash) + 2, p.icnarration4.IndexOf(gcticarg) - p.icnarration4.IndexOf(gctslash) - 2);

                        // Every item adds an entry, even an empty one, so the list is never empty
                        // once _List has items. Each entry is wrapped in gctsinglequote, entries
                        // after the first are preceded by gctcomma, and single quotes inside a
                        // number are doubled.
                        lcBatch = lcBatch + (string.IsNullOrEmpty(lcBatch) ? string.Empty : gctcomma) + gctsinglequote + lcBatchno.Replace("'", "''") + gctsinglequote;

                    }
                    if (!string.IsNullOrEmpty(lcBatch))
                    {
                        // gctSplitter is appended once after the last entry. The first statement
                        // then closes with ")", while the second uses the list as it stands.
                        lcBatch = lcBatch + gctSplitter;
                        lc_Query = gctUpdateCliMaRefStatusqry + lcBatch + ")";
                        OracleCommand cmd = lo_Connection.gcConn.CreateCommand();
                        mytrans = lo_Connection.gcConn.BeginTransaction();

                        cmd.CommandType = CommandType.Text;

                        // With ArrayBindCount 1 and no parameters, each statement executes once.
                        cmd.ArrayBindCount = 1;
                        cmd.CommandText = lc_Query;
                        cmd.Parameters.Clear();
                        cmd.ExecuteNonQuery();


                        lc_Query = gctUpdatePaymentReqDetRefundstat + lcBatch;
                        cmd.ArrayBindCount = 1;
                        cmd.CommandText = lc_Query;
                        cmd.Parameters.Clear();
                        int a = cmd.ExecuteNonQuery();
                        // Both UPDATE statements commit together; a failure in either rolls back
                        // both in the catch.
                        mytrans.Commit();
                        lcResult = gctValidmessage;

                    }
                }
            }
            catch (Exception Ex)
            {
                int ErrorLine = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(Ex.StackTrace, gctLineno))
                {

                    if (System.Text.RegularExpressions.Regex.Match(Ex.StackTrace, gctLineno).Index > 0)
                    {
                        ErrorLine = Convert.ToInt32(Ex.StackTrace.Substring(Ex.StackTrace.IndexOf(gctOLinenumber, 0) + 6));
                    }
                }
                lo_Connection.gcErrormessage = gctError + Ex.Message + Environment.NewLine + gctAt + MethodBase.GetCurrentMethod().Name
                    + gctLinenumber + ErrorLine;
                if (mytrans != null) mytrans.Rollback();
                if (lo_Connection.gcConn.State == ConnectionState.Open) lo_Connection.gcConn.Close();
                lo_Connection.WriteToErrorLog(gctDatabaseErrorDuring + MethodBase.GetCurrentMethod().Name, Ex.StackTrace, lo_Connection.gcErrormessage,
                    lo_Connection.gcFirmnumber, lo_Connection.gcUserid + lo_Connection.gcLoginipaddress, "");
                throw new Exception(Ex.Message);
            }
            return lcResult;
        }
    }
}
