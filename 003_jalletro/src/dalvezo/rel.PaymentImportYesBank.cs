/*
 * Reads a converted XML export into a DataTable, writes each row as one comma-separated line to a
 * dated text file, uploads that file under a random name, then runs the RC_UPLOAD_YESBANK_PAYMENT
 * stored procedure in a transaction and reads the rows of FVALIDATE_YESBANK_PAYMENT back as the
 * result table. The caller's ldclasslibrary object is the shared state: it supplies the already
 * open connection, firm number, financial year and dump directory, and its gcErrormessage holds
 * the outcome text on every return. Each exit path closes the connection if it is open, so the
 * caller must reopen it before another call.
 */
using System;
using System.Text.RegularExpressions;
using System.Data;
using System.Reflection;
using Oracle.ManagedDataAccess.Client;
using System.IO;

//Reconsilation Utility

namespace dalvezo
{
    public partial class rel
    {

        /// <summary>
        /// Returns true only after the procedure has run and tblError has been filled from the
        /// validation query; every false return leaves tblError null and the reason in
        /// gcErrormessage.
        /// </summary>
        public bool PaymentImportYesbank(string tcExportXmlfile, Ldcommon.ldclasslibrary loLdcommon, string tcFilepath, out DataTable tblError, string tcMainFilename)
        {
            tblError = null;
            if (loLdcommon.gcConn.State != ConnectionState.Open)
            {
                loLdcommon.gcErrormessage = "Database is not connected";
                return false;
            }

            // Only a 32-bit process on a 64-bit OS is rejected; on a 32-bit OS the check passes.
            if (Environment.Is64BitOperatingSystem)
                if (!Environment.Is64BitProcess)
                {
                    loLdcommon.gcErrormessage = "This Utility has been designed to run in x64 environment. Please install and run using x64 version";

                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();

                    return false;

                }

            OracleTransaction lcTransaction = null;
            StreamReader stream = null;
            string lcCommand1 = string.Empty;
            DataTable loDt = default(DataTable);

            try
            {


                if (!File.Exists(tcExportXmlfile))
                {
                    loLdcommon.gcErrormessage = "Export converted file - " + tcExportXmlfile + " not found";

                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();

                    return false;
                }

                loDt = new DataTable();

                // Columns come from the XML file itself, so a column named in the loop below that
                // the file lacks throws and ends in the catch block.
                System.Data.XmlReadMode rtk = loDt.ReadXml(tcExportXmlfile);

                var gcFilepath = string.Empty;

                // A supplied path must end with a directory separator, because the file name is
                // appended to it directly; GetTempPath already ends with one. A null path throws
                // on Trim.
                if (tcFilepath.Trim() == "")
                {
                    gcFilepath = Path.GetTempPath();
                }
                else
                {
                    gcFilepath = tcFilepath.Trim();
                }

                // StreamWriter(path) overwrites, so a second run on the same day replaces the
                // earlier file.
                var TextFile = gcFilepath + "ENACH_POP_" + System.DateTime.Now.ToString("ddMMyyy") + ".txt";


                StreamWriter wrcs = null;
                wrcs = new StreamWriter(TextFile);

                // Each row becomes one line in a fixed field order, with literal fields mixed in:
                // an empty field after PARTIAL_AMO, "I" after CYCLE_DATE, and an empty field, "I"
                // and "A" at the end, each followed by a comma.
                for (int i = 0; i <= loDt.Rows.Count - 1; i++)
                {
                    var loText = string.Empty;

                    loText = loDt.Rows[i]["TRANS_REF"] + ",";
                    loText += loDt.Rows[i]["CLIENT_CODE"] + ",";
                    loText += loDt.Rows[i]["REJECT_COD"] + ",";
                    loText += loDt.Rows[i]["REJECT_REA"] + ",";
                    loText += loDt.Rows[i]["PARTIAL_AMO"] + ",";
                    loText += ",";

                    loText += Convert.ToString(Convert.ToDouble(loDt.Rows[i]["PARTIAL_REA"])) + ",";
                    loText += loDt.Rows[i]["CREDIT_REFN"] + ",";
                    loText += loDt.Rows[i]["MANDATE_RE"] + ",";
                    loText += Convert.ToString(loDt.Rows[i]["CHARGES"]) + ",";
                    loText += Convert.ToString(Convert.ToDouble(loDt.Rows[i]["CREDIT_DAT"])) + ",";

                    loText += loDt.Rows[i]["CREDIT_AMO"] + ",";
                    loText += Convert.ToString(loDt.Rows[i]["PARTIAL_FLA"]) + ",";
                    loText += Convert.ToString(loDt.Rows[i]["PARTIAL_SEQ"]) + ",";

                    loText += loDt.Rows[i]["SOURCE_COD"] + ",";
                    loText += loDt.Rows[i]["CYCLE_DATE"] + ",";
                    loText += "I,";

                    loText += loDt.Rows[i]["UTILITY_CO"] + ",";
                    loText += Convert.ToString(loDt.Rows[i]["BATCH_TRAN"]) + ",";
                    loText += loDt.Rows[i]["IMS_IDENTI"] + ",";
                    loText += Convert.ToString(loDt.Rows[i]["IMS_SHADO"]) + ",";
                    loText += Convert.ToString(loDt.Rows[i]["BORDER_CO"]) + ",";

                    loText += loDt.Rows[i]["CLIENT_NAME"] + ",";
                    loText += loDt.Rows[i]["BANK_CODE"] + ",";
                    loText += loDt.Rows[i]["BANK_NAME"] + ",";
                    loText += loDt.Rows[i]["BANK_BRANCH"] + ",";

                    loText += ",";
                    loText += "I,";
                    loText += "A,";

                    wrcs.WriteLine(loText);
                }

                // Closing flushes the buffered lines so the upload below reads the complete file.
                if (wrcs != null)
                    wrcs.Close();

                //Upload represenattion file

                var myUniqueFileName = Path.GetRandomFileName();
                // The same random name, for example "abcd1234.xyzXLX", is passed to the upload and
                // as TCFILENAME to the procedure, so both refer to one file.
                myUniqueFileName = myUniqueFileName + "XLX";

                ftpservertransfer.WebRequestput.Serverfileupload("", TextFile, myUniqueFileName, loLdcommon);

                // The upload reports its outcome only through gcErrormessage, which must begin
                // with "00" for the import to go on; a message shorter than two characters makes
                // Substring throw and ends in the catch block.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "00")
                {
                    loLdcommon.gcErrormessage = "Error While saving excel file to representation foler";

                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();

                    return false;
                }


                // The transaction covers the procedure call and the validation read; Commit is
                // reached only if both succeed.
                lcTransaction = loLdcommon.gcConn.BeginTransaction();

                OracleCommand cmd = new OracleCommand();
                cmd.CommandText = "RC_UPLOAD_YESBANK_PAYMENT";
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Connection = loLdcommon.gcConn;
                cmd.Transaction = lcTransaction;

                // Parameters are fixed-length Char with the sizes given, and are added by name in
                // the order the procedure is called with.
                OracleParameter parsFirmnumber = new OracleParameter("TSTFIRMNUMBER", OracleDbType.Char, 10);
                cmd.Parameters.Add(parsFirmnumber).Value = loLdcommon.gcFirmnumber;

                OracleParameter parsFinancialyear = new OracleParameter("TSTFINANCIALYEAR", OracleDbType.Char, 9);
                cmd.Parameters.Add(parsFinancialyear).Value = loLdcommon.gcFinancialyear;

                OracleParameter pars = new OracleParameter("TCFILENAME", OracleDbType.Char, 100);
                cmd.Parameters.Add(pars).Value = myUniqueFileName;

                OracleParameter parMainFilename = new OracleParameter("TCMAINDATAFILENAME", OracleDbType.Char, 100);
                cmd.Parameters.Add(parMainFilename).Value = tcMainFilename;

                OracleParameter parOracledmpdir = new OracleParameter("TCORACLEDMPDIR", OracleDbType.Char, 100);
                cmd.Parameters.Add(parOracledmpdir).Value = loLdcommon.gcOracledmpdir;

                cmd.ExecuteNonQuery();

                tblError = new DataTable();

                lcCommand1 = " SELECT TRANS_REF, CLIENT_CODE, REJECT_COD, REJECT_REA, PARTIAL_AMO, ";
                lcCommand1 += "PARTIAL_REA, CREDIT_REFN, MANDATE_RE, CHARGES, CREDIT_DAT, ";
                lcCommand1 += "CREDIT_AMO, PARTIAL_FLA, PARTIAL_SEQ, SOURCE_COD, CYCLE_DATE, ";
                lcCommand1 += "UTILITY_CO, BATCH_TRAN, IMS_IDENTI, IMS_SHADO, BORDER_CO, ";
                lcCommand1 += "CLIENT_CODE_, CLIENT_NAME, BANK_CODE, BANK_NAME, BANK_BRANCH, ";
                lcCommand1 += "REMARKS FROM FVALIDATE_YESBANK_PAYMENT ";
                
                // The adapter is stored on the shared object and runs on the same connection after
                // the procedure has run.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcCommand1, loLdcommon.gcConn);


                loLdcommon.moDataadapter.Fill(tblError);

                // On success gcErrormessage no longer holds the upload's "00" status but the count
                // of validation rows.
                loLdcommon.gcErrormessage = " Total Records to process:- " + tblError.Rows.Count.ToString();

                lcTransaction.Commit();

                if (loLdcommon.gcConn.State == ConnectionState.Open)
                    loLdcommon.gcConn.Close();

                return true;
            }
            catch (Exception lo_Ex)
            {
                var LineNum = 0;
                if (Regex.IsMatch(lo_Ex.StackTrace, @"(\.cs:line..\d)"))
                    if (Regex.Match(lo_Ex.StackTrace, @"(\.cs:line..\d)").Index > 0)
                        LineNum = Convert.ToInt32(Regex.Match(lo_Ex.StackTrace.Substring(lo_Ex.StackTrace.IndexOf(".cs:line", 0) + 8), @"\d+").Value);
                    else
                        LineNum = 0;
                else
                    LineNum = 0;



                if (stream != null)
                    stream.Close();

                // GetCurrentMethod here names PaymentImportYesbank, so the message reads "ERROR
                // --> <message>", a new line, then the procedure name and line number.
                loLdcommon.gcErrormessage = "ERROR --> " + lo_Ex.Message + Environment.NewLine + "PROCEDURE NAME :" + MethodBase.GetCurrentMethod().Name + "; LINE NUMBER " + LineNum;
                loLdcommon.WriteToErrorLog("Payment Module", lo_Ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, "");

                if (loLdcommon.gcConn.State == ConnectionState.Open)
                    loLdcommon.gcConn.Close();

                // Reset so a table filled before the failure is never handed back to the caller.
                tblError = null;
                return false;
            }
        }

    }
}
