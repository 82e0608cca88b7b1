/*
 * Produces the margin regulatory upload: it runs the marginregulatorystatement query, writes the
 * rows as a quoted comma-separated .dat file and copies that file to an upload folder. It also
 * records and lists per-client statement e-mail results. Each public method reports failure by
 * throwing with the text of gddbconnection's gcErrormessage, and releases gddbconnection in a
 * finally block through DBConnection.Kill.
 */
using DAL;
using marginstatement;
using Ldcommon;
using Model;
using System;
using System.IO;
using System.Data;
using System.Collections.Generic;

namespace DAL
{
    public partial class dalMarginStatus : DalDispose
    {
        #region "Methods"
        #region "Margin Regulatory Statement-259"

        /// <summary>
        /// Returns the statement rows, and through tcDatFile the path of the generated .dat file.
        /// That path stays empty when the status message does not start with "000".
        /// </summary>
        public DataTable Marginclientdigitallist(DateTime tdTransactiondate, DateTime tdTranlessdate, int tnAngleselection, int tnDatasessionid,
                    string tcClientfilter, string tcClientnamefilter, int tnExcludeeconfirm, string tcDigitalprovider, string tcFilepath,
                    int tnPrintonlybounced, int tnPrintonlyFailures, int tnIgnoreinstitution, out string tcDatFile, DateTime tdVardate, int tnSegment, int tnExcludecommodityclients, int tnIgnoreSEBIMTF)
        {
            try
            {
                DataTable dt = null;
                string lcDatFile = string.Empty;

                marginregulatorystatement objMarginregulatorystatement = new marginregulatorystatement();
                Ldcommon.ldclasslibrary ldClassaddon = new Ldcommon.ldclasslibrary();
                string DpBackupDirectory = string.Empty;
                // When the application already runs from an x64 folder, the .dat file goes
                // directly under the download path; otherwise it goes under an x64 subfolder of
                // it.
                if (AppDomain.CurrentDomain.BaseDirectory.ToLower().Contains("x64"))
                {
                    DpBackupDirectory = bllBase.getDownloadPath();
                }
                else
                {
                    DpBackupDirectory = bllBase.getDownloadPath() + "\\x64";
                }

                // The query runs on gddbconnection and reports through its gcErrormessage. The new
                // ldClassaddon instance is passed along and disposed right afterwards.
                dt = objMarginregulatorystatement.Marginclientdigitallist(tdTransactiondate, tdTranlessdate, gddbconnection, tnAngleselection, tnDatasessionid,
                    tcClientfilter, tcClientnamefilter, tnExcludeeconfirm, tcDigitalprovider, tcFilepath,
                    tnPrintonlybounced, tnPrintonlyFailures, tnIgnoreinstitution, ldClassaddon, tdVardate, tnSegment, tnExcludecommodityclients, tnIgnoreSEBIMTF);

                gcErrormsg = gddbconnection.gcErrormessage;
                objMarginregulatorystatement.Dispose();
                objMarginregulatorystatement = null;
                ldClassaddon.Dispose();
                ldClassaddon = null;

                // Error text or an empty result is turned into an exception, and the finally block
                // still releases the connection.
                if (ErrorHelper.HasError(gcErrormsg)) { throw new Exception(gcErrormsg); }

                if (dt.Rows.Count <= 0) { throw new Exception("No records found!!!"); }

                // Only a message beginning with "000" produces the file. Otherwise lcDatFile stays
                // empty and the copy step below finds nothing to copy.
                if (gcErrormsg.Substring(0, 3) == "000")
                {
                    // The file is named LdMarginReg1_ followed by the transaction date as
                    // yyyyMMdd. An existing file of that name is deleted first because rows are
                    // appended below.
                    lcDatFile = $"{DpBackupDirectory}\\LdMarginReg1_{tdTransactiondate.ToString("yyyyMMdd")}.dat";

                    if (File.Exists(lcDatFile)) File.Delete(lcDatFile);
                    // Also saves the whole table as Marginregulatorystatement.xml through
                    // XmlFileWriter.
                    XmlFileWriter.DataTableToXml(dt, "Marginregulatorystatement.xml", true);
                    string newLine = string.Empty;
                    if (dt != null && dt.Rows.Count == 0)
                        throw new Exception("No records found!!!");

                    if (!Directory.Exists(DpBackupDirectory))
                    {
                        DirectoryInfo objDir = Directory.CreateDirectory(DpBackupDirectory);
                    }


                    // Each row becomes one line of 19 double-quoted, trimmed fields joined by
                    // commas, with lastdate reformatted as yyyyMMdd.
                    for (int i = 0; i <= dt.Rows.Count - 1; i++)
                    {
                        newLine = "\"" + dt.Rows[i]["trphone"].ToString().Trim() + "\",\"" + dt.Rows[i]["code"].ToString().Trim()
                           + "\",\"" + dt.Rows[i]["pan"].ToString().Trim() + "\",\"" + dt.Rows[i]["lcpanno"].ToString().Trim() + "\",\"" + dt.Rows[i]["memnum"].ToString().Trim()
                           + "\",\"" + bllBase.DateTime(dt.Rows[i]["lastdate"]).ToString("yyyyMMdd") + "\",\"" + dt.Rows[i]["totalcrd"].ToString().Trim() + "\",\"" + dt.Rows[i]["memdues"].ToString().Trim()
                           + "\",\"" + dt.Rows[i]["lastdues"].ToString().Trim() + "\",\"" + dt.Rows[i]["trcd"].ToString().Trim() + "\",\"" + dt.Rows[i]["trmrg"].ToString().Trim()
                           + "\",\"" + dt.Rows[i]["trmage"].ToString().Trim() + "\",\"" + dt.Rows[i]["trmarg"].ToString().Trim() + "\",\"" + dt.Rows[i]["trmrem"].ToString().Trim()
                           + "\",\"" + dt.Rows[i]["bankbalance"].ToString().Trim() + "\",\"" + dt.Rows[i]["DPValue"].ToString().Trim() + "\",\"" + dt.Rows[i]["DPDate"].ToString().Trim()
                           + "\",\"" + dt.Rows[i]["PayoutValue"].ToString().Trim() + "\",\"" + dt.Rows[i]["PayoutDate"].ToString().Trim() + "\"";

                        // The file is reopened in append mode for every row, so line order follows
                        // the row order of dt.
                        using (StreamWriter outputFile = new StreamWriter(lcDatFile, true))
                        {
                            outputFile.WriteLine(newLine);
                        }
                    }
                }

                tcDatFile = lcDatFile;
                string lcfilepath = string.Empty;
                // A blank tcFilepath falls back to C:\LDownload\. A supplied path is joined to the
                // file name by plain concatenation, so it needs its own trailing separator:
                // D:\Out\ gives D:\Out\LdMarginReg1_yyyyMMdd.dat.
                if (tcFilepath.Trim() == string.Empty)
                {
                    lcfilepath = "C:\\LDownload\\";
                }
                else
                {
                    lcfilepath = tcFilepath;
                }
                // - Additional Copy Process
                if (!Directory.Exists(lcfilepath))
                {
                    DirectoryInfo objDir = Directory.CreateDirectory(lcfilepath);
                }
                string lcuploadfilepath = lcfilepath + Path.GetFileName(lcDatFile);
                // Any older copy is removed first, because File.Copy without overwrite fails on an
                // existing target.
                if (File.Exists(lcuploadfilepath)) File.Delete(lcuploadfilepath);
                if (File.Exists(lcDatFile)) File.Copy(lcDatFile, lcuploadfilepath);

                return dt;

            }
            finally
            {
                DBConnection.Kill(gddbconnection);
            }
        }

        /// <summary>
        /// Records one e-mail outcome: it writes an option-history entry, then calls
        /// SP3S_LDMARGINREGULATORYEMAILLOG with firm, year, report name, lstValueString[0], client,
        /// file name, e-mail, user, today's date, TransactionID and bounced status. lstValueString
        /// needs at least one element.
        /// </summary>
        public void MarginEmailDetails(string tcClientCode, string tcFileName, string tcEmailId, int tnBouncedStatus, List<string> lstValueString, string lcReportName = "MarginStmt", long TransactionID = 0)
        {
            DataTable dt = null;
            try
            {
                string lcAction = "Margin Stmt Email xx";
                int lnProgramId = 1541;
                dalLDClassLibrary objMain = new dalLDClassLibrary(guser);
                objMain.OptionHistory("Margin", lcAction, lnProgramId, "", "", "", 0, true, 1);

                // Only the bare file name is stored, so C:\x\a.pdf is logged as a.pdf. The name is
                // passed twice in the call.
                tcFileName = Path.GetFileName(tcFileName);

                // Text values are quoted through SqlText. TransactionID is quoted as text, and
                // tnBouncedStatus is inserted as a bare number.
                string lcSQL = "Exec SP3S_LDMARGINREGULATORYEMAILLOG " + "'" + SqlText(guser.FirmNumber) + "'" + "," + "'" + SqlText(guser.FinancialYear) + "'" + "," + "'" + SqlText(lcReportName) + "'" + ",'" + SqlText(lstValueString[0]) + "'," + "'" + SqlText(tcClientCode) + "'" + "," + "'" + SqlText(tcFileName) + "'" + "," + "'" + SqlText(tcEmailId) + "'" + "," + "'" + SqlText(guser.UserName) + "'" + " , '" + SqlText(guser.UserName) + "'" + ",'" + DateTime.Now.ToString("yyyyMMdd") + "'" + ", " + "'" + TransactionID + "','XX'" + "," + tnBouncedStatus + ",'" + SqlText(tcFileName) + "'" ;
                dt = gddbconnection.Ld_Datatable(lcSQL);

                gcErrormsg = gddbconnection.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormsg)) { throw new Exception(gcErrormsg); }
            }
            finally
            {
                DBConnection.Kill(gddbconnection);
            }
        }
        /// <summary>
        /// Lists the MarginStmt log rows for one transaction date. The database name joins the firm
        /// number and the financial year, so A1 and B2 give A1B2.[dbo].[LDMarginRegLogFile]. No
        /// rows raises an exception.
        /// </summary>
        public DataTable GetMarginEmailDetails(DateTime tdTransDate)
        {
            DataTable lDataTable = null;
            try
            {
                // BouncedStatus codes 0 to 4 map to readable Status text; any other value yields
                // an empty string.
                string sql = "SELECT ID as Selectt,Code AS Client,EmailId,FileName,UserName,LastUpdated,TransDate,BouncedStatus,TransactionID,ReportName"

                             + " ,Status = case When BouncedStatus = 0 THEN 'Successfull' "
                                                + " When BouncedStatus = 1 THEN 'Special Symbols not allowed' "
                                                + " When BouncedStatus = 2 THEN 'Email_Box_Full' "
                                                + " When BouncedStatus = 3 THEN 'Bounced' "
                                                + " When BouncedStatus = 4 THEN 'Invalid_MailID' "
                                                + " Else '' End ";
                // The second FileName column drops the first 21 characters of the stored name, so
                // a 30-character name keeps characters 22 to 30.
                sql = sql + ",FileName = SUBSTRING(FileName,22,LEN(FileName))";
                sql = sql + " FROM " + guser.FirmNumber + "" + guser.FinancialYear + ".[dbo].[LDMarginRegLogFile]";
                sql = sql + " WHERE ReportName = 'MarginStmt'";
                // TransDate is compared by date only through CAST, so any time of day on that date
                // matches.
                sql = sql + " AND CAST(TransDate AS DATE) = '" + tdTransDate.ToString("yyyyMMdd") + "'";
                lDataTable = gddbconnection.Ld_Datatable(sql);

                gcErrormsg = gddbconnection.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormsg)) { throw new Exception(gcErrormsg); }

                if (lDataTable.Rows.Count == 0)
                {
                    throw new Exception("No Data Avaialble");
                }

                return lDataTable;
            }
            finally
            {
                DBConnection.Kill(gddbconnection);
            }
        }

        /// <summary>
        /// Doubles every single quote so a value can sit inside a quoted SQL literal: a'b becomes
        /// a''b. A null input is returned unchanged and then concatenates as empty text.
        /// </summary>
        private static string SqlText(string tcValue)
        {
            return tcValue == null ? tcValue : tcValue.Replace("'", "''");
        }
        
        #endregion
        #endregion
    }
}
