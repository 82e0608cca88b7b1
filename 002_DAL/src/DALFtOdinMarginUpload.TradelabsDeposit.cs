/*
 * Turns a margin XML snapshot into a pipe-delimited direct-deposit file and records the import in
 * the user file statistics. Tradelabsdirectdeposit checks the shared connection and process
 * bitness, then reads the margin XML into a table. It loads pay-in bank rows keyed by BP_CODE from
 * Oracle and writes one "code|amount" line for each margin row that has a matching bank row, but
 * only under the INFINIUM formula. It returns a table of bank details whose extra row carries the
 * output path. Every exit closes the connection held in loLdcommon and reports status through
 * gcErrormessage, with tblFilename left null on failure; PaymentnarrationLegend fills placeholder
 * tokens in a narration template.
 */
using System;
using System.Data.OleDb;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using System.IO;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

namespace DAL
{
    public partial class DALFtOdinMarginUpload : DalDispose
    {
       
        /// <summary>
        /// Requires loLdcommon.gcConn to be open on entry, and the method closes it before
        /// returning. tcFirmfilter is an SQL condition written against BUSINESS_PARTNER_CODE.
        /// tcMarginfile is the XML source and tcDirectdepositfile is the output file name.
        /// tnOssalespercent is a percentage, so 20 means 20%.
        /// </summary>
        public void Tradelabsdirectdeposit(string tcFirmfilter, string tcFilepath, out DataTable tblFilename, Ldcommon.ldclasslibrary loLdcommon, string tcMarginfile, string tcDirectdepositfile, string tcFormulatype, DateTime tdTransactiondate, double tnOssalespercent)
        {
            tblFilename = new DataTable();
            if (loLdcommon.gcConn.State != ConnectionState.Open)
            {
                loLdcommon.gcErrormessage = "Connection not open";
                if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();

                tblFilename = null;
                return;

            }

            // A 32-bit process on a 64-bit OS is refused before any query runs.
            if (Environment.Is64BitOperatingSystem && !(Environment.Is64BitProcess))
            {
                loLdcommon.gcErrormessage = "This program will run in 64 bit mode or system is not 64 bit or if u are in VPN then DX Software is not installed";
                if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                tblFilename = null;
                return;
            }

            System.IO.StreamWriter objWriter = null;
            string strsqlcmd = string.Empty;

            try
            {
                // Without an output file name the run stops before any query or file work.
                if (string.IsNullOrEmpty(tcDirectdepositfile))
                {
                    loLdcommon.gcErrormessage = "Margin Transaction must be uploaded";
                    tblFilename = null;
                    if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                    return;

                }

               
                DataTable ltblMarginfilestroage = new DataTable();
                // ReadXml infers the columns, so the XML must supply BP_CODE and every amount
                // column read in the loop below.
                System.Data.XmlReadMode theMode = ltblMarginfilestroage.ReadXml(tcMarginfile);

                DataTable ltblFirmdetails = new DataTable();
                // The filter is retargeted to the pay-in alias, for example "BUSINESS_PARTNER_CODE
                // IN ('A1')" becomes " WHERE BPPAYIN.BP_CODE IN ('A1') ".
                string lcSQLCmd = " WHERE " + tcFirmfilter.Replace("BUSINESS_PARTNER_CODE", "BPPAYIN.BP_CODE") + " ";
                strsqlcmd = " SELECT BPPAYIN.BP_PAYIN_ID,BPPAYIN.BP_CODE ,RMSSPECIAL_VALUE.SPECIAL_VALUE AS CLIENT_BANK_NAME";
                strsqlcmd += @" FROM MSAJAG.BP_PAYIN BPPAYIN INNER JOIN MSAJAG.SAUDA_BANK_ACCT SAUBACC ON SAUBACC.BANK_ACCT_NO= BPPAYIN.BANK_ACCT_NO";
                strsqlcmd += @" INNER JOIN MSAJAG.RMS_SPECIAL_VALUE RMSSPECIAL_VALUE ON RMSSPECIAL_VALUE.SPECIAL_ID= BPPAYIN.BANK_ID";
                strsqlcmd += lcSQLCmd;

                loLdcommon.moDataadapter = new OracleDataAdapter(strsqlcmd, loLdcommon.gcConn);
                int dr = loLdcommon.moDataadapter.Fill(ltblFirmdetails);

                if (ltblFirmdetails.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "Client bank account" + " " + "not available";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                    tblFilename = null;
                    return;

                }

                // The key on BP_CODE lets Rows.Find work below. If the query returns one BP_CODE
                // twice, setting the key throws and the catch block ends the run.
                ltblFirmdetails.PrimaryKey = new DataColumn[] { ltblFirmdetails.Columns["BP_CODE"] };

                string lcFilename;
                // A blank or whitespace path falls back to the system temp directory.
                if (tcFilepath.Trim() == "") { lcFilename = System.IO.Path.GetTempPath(); } else { lcFilename = tcFilepath.Trim(); }

                if (System.IO.Directory.Exists(lcFilename) == false)
                {
                    bool llCreate = loLdcommon.Createdirectory(lcFilename);
                    if (llCreate == false) { tblFilename = null; return; }
                }
                string lcFilepath = lcFilename + "\\" + tcDirectdepositfile;
                // The returned table takes its columns from client_cm_swt, with empty token,
                // cheque and client code columns that match the inputs of PaymentnarrationLegend.
                strsqlcmd = "SELECT Bank_aM AS CLIENT_BANK_NAME,acct_no AS BANK_ACCT_NO,Ifsc_code AS BANK_IFSC_CODE,'' AS TOKENNUMBER ,'' AS CHEQUENUMBER ,'' AS CLIENT_CODE ";
                strsqlcmd += "FROM MSAJAG.client_cm_swt WHERE NOT_RELATION_TYPE = 0";

                loLdcommon.moDataadapter = new OracleDataAdapter(strsqlcmd, loLdcommon.gcConn);                    
                loLdcommon.moDataadapter.Fill(tblFilename);
                //Directdeposit data

                DataRow dr2 = tblFilename.NewRow();
                // Marker row: CLIENT_BANK_NAME holds the full output path and BANK_ACCT_NO is 0,
                // so the caller learns where the file was written.
                dr2["CLIENT_BANK_NAME"] = lcFilepath;
                dr2["BANK_ACCT_NO"] = 0;
                tblFilename.Rows.Add(dr2);
                //File creation
                objWriter = new System.IO.StreamWriter(lcFilepath);
     
               
                // lnTotalrecords counts every margin row, while lnTotalrecordsprcessed counts only
                // the lines actually written.
                long lnTotalrecords = 0;
                long lnTotalrecordsprcessed = 0;
            
                for (int i = 0; i <= ltblMarginfilestroage.Rows.Count - 1; i++)
                {
                    lnTotalrecords++;
                    // A margin row whose BP_CODE has no pay-in bank row is skipped but still
                    // counted in the total.
                    DataRow ldrFirmRow = ltblFirmdetails.Rows.Find(ltblMarginfilestroage.Rows[i]["BP_CODE"]);
                    if (ldrFirmRow == null)
                    {
                        continue;

                    }
                    // With any other formula type, an empty file is written and zero records are
                    // reported as processed.
                    if (tcFormulatype.Trim() == "INFINIUM")
                    {
                        double t1 = Convert.ToDouble(ltblMarginfilestroage.Rows[i]["MARGINPAID_DT"]) * -1 - (Convert.ToDouble(ltblMarginfilestroage.Rows[i]["CREDIT_VALUE"]) - Math.Round(Convert.ToDouble(ltblMarginfilestroage.Rows[i]["CREDIT_VALUE"]) * tnOssalespercent / 100, 2)) + Convert.ToDouble(ltblMarginfilestroage.Rows[i]["PAYIN_AMT_SW"]) + Convert.ToDouble(ltblMarginfilestroage.Rows[i]["RPL_BANK_DEPOSIT"]) * -1 + Convert.ToDouble(ltblMarginfilestroage.Rows[i]["RPL_IDBI_DEPOSIT"]) + Convert.ToDouble(ltblMarginfilestroage.Rows[i]["PAYIN_AMT_INTEREST"]);
                        // Writes lines such as "A1|790", with the code trimmed and the amount in
                        // default double formatting.
                        objWriter.WriteLine(Convert.ToString(ltblMarginfilestroage.Rows[i]["BP_CODE"]).Trim() + "|" + Convert.ToString(t1));
                        lnTotalrecordsprcessed++;
                    }

                }
                // The writer is closed first so that the file length and last write time read next
                // reflect the finished file.
                objWriter.Close();



                string lcErrorresult = loLdcommon.setUserImportFilesstat(tdTransactiondate, "DIRECT DEPOSIT ON TRADELABS", lcFilepath, "", "", 0, lnTotalrecords, lnTotalrecordsprcessed, new FileInfo(lcFilepath).Length, System.IO.File.GetLastWriteTime(lcFilepath), 0, 0);

                // An empty message signals success to the caller.
                loLdcommon.gcErrormessage = "";
                if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();

            }

            catch (Exception ex)
            {
                int line = 0;

                // The line number is taken only when the stack trace ends with ":line N";
                // otherwise 0 is reported.
                if (Regex.IsMatch(ex.StackTrace, @":line (\d+)$"))
                {
                    if (Regex.Match(ex.StackTrace, @":line (\d+)$").Index > 0)
                    {
                        line = Convert.ToInt32(Regex.Match(ex.StackTrace, @":line (\d+)$").Groups[1].Value);

                    }
                }
                // Releases the file handle even when the failure came part way through writing.
                if (objWriter != null) objWriter.Close();

                loLdcommon.gcErrormessage = Environment.NewLine + ex.Message + Environment.NewLine + "Method Name :" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "Line : " + line.ToString();

                // Logs the message together with the firm filter and the last SQL text that was
                // built.
                loLdcommon.WriteToErrorLog("108", ex.StackTrace, loLdcommon.gcErrormessage, tcFirmfilter, "", strsqlcmd);
                if (loLdcommon.gcConn.State == ConnectionState.Open) loLdcommon.gcConn.Close();
                return;
            }



        }
        /// <summary>
        /// Replaces each ld* token with its trimmed value, for example "Paid ldClientcode" with "
        /// C01 " becomes "Paid C01". The replacement is case-sensitive, and a null value throws on
        /// Trim.
        /// </summary>
        public string PaymentnarrationLegend(string tcMainstring, string tcClientbankname, string tcBankacctno, string tcIfsccode, string tcTokennumber, string tcChequenumber, string tcClientcode)
        {

                tcMainstring = tcMainstring.Replace("ldClientbankname", tcClientbankname.Trim());
                tcMainstring = tcMainstring.Replace("ldBankacctno", tcBankacctno.Trim());
                tcMainstring = tcMainstring.Replace("ldIfsccode", tcIfsccode.Trim());
                tcMainstring = tcMainstring.Replace("ldTokennumber", tcTokennumber.Trim());
                tcMainstring = tcMainstring.Replace("ldChequenumber", tcChequenumber.Trim());
                tcMainstring = tcMainstring.Replace("ldClientcode", tcClientcode.Trim());



            return tcMainstring;

        }
    }
}
