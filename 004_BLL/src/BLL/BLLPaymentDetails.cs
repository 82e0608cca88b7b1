/*
 * Builds the files for cheque and bank payment exports and cheque printing, and hands each result
 * back as a compressed zip object. Chequedetails fetches payment rows and maps them with
 * FillChequeDetails111, which stamps each row with a group key, an expected record count and a
 * status. Chequeexport later unpacks such a package from the download folder, checks those counts,
 * and writes one bank file per own-code and export-criteria pair. It then renames, splits and
 * copies those files according to the firm number and configuration values. getCBCode,
 * getChequeDetails, Print and the batch re-initialisation pair are separate paths that read
 * through the DAL classes and compress what they map. Every query, path and file name depends on
 * the firm number and financial year of CurrUserObj, so that object must be set before any call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Diagnostics;
using System.IO;
using Model;
using DAL;

namespace BLL
{
    /// <summary>
    /// Business layer for payment detail export and printing. Each method creates its own DAL
    /// object and disposes it before returning, so no connection state is kept between calls.
    /// </summary>
    public class BLLPaymentDetails : BllDisposable
    {
        /// <summary>
        /// Hidden from debugger windows. It holds the user whose firm number, financial year and
        /// user name feed every query, file name rule and DAL call in this class.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser _CurrUserObj;
        /// <summary>
        /// Zip entries built by Print. Print appends one entry per own code, and one more for EXCEL
        /// output, then returns this same list.
        /// </summary>
        List<clsZipFile> lstChq = new List<clsZipFile>();
        public BLLPaymentDetails(modUser currUser) { CurrUserObj = currUser; }
        public modUser CurrUserObj { get { return _CurrUserObj; } set { _CurrUserObj = value; } }
        /// <summary>
        /// Returns the cheque export parameters as a compressed list. A batch number of zero reads
        /// the parameter table for the current firm and year; any other number reads the issue
        /// master for that batch.
        /// </summary>
        public clsZipFile getCBCode(long tnBatchnumber)
        {
            int x = 531;
            string ocName = TransTable.FOpen;
            // Records this option use in the history before any data is read.
            new dalLDClassLibrary(CurrUserObj).OptionHistory(TransTable.Cheque_Details_Export_ODBC_Desc, ocName, x, TransTable.Cheque_Details_Export_ODBC_Desc_PARMS, "", "", 0, true, 1);
            List<PaymentDetailsSC> lstDetails = new List<PaymentDetailsSC>();
            DataTable dtDetails = new DataTable();
            // Zero selects the parameter-table query; any other batch number goes to the DAL
            // lookup in the else branch.
            if (tnBatchnumber == 0)
            {
                string lcSqlCommand = "";
                lcSqlCommand = "   SELECT                                                                                                ";
                lcSqlCommand += "   OOwnCode,                                                                                             ";
                lcSqlCommand += "   CAcceptedMode,                                                                                        ";
                lcSqlCommand += "   Cast(Nvl(ChequeStartNo,0) AS VARCHAR(20)) AS ChequeStartNo,                                           ";
                lcSqlCommand += "   Cast(Nvl(ChequeEndNo,0)   AS VARCHAR(20)) AS ChequeEndNo,                                             ";
                lcSqlCommand += "    getvouchernumberbatch ( OCompCode , CAcceptedMode , FINYEAR ,dtransactiondate,nbatchnumber        ";
                lcSqlCommand += "  ,CashBankCode , OOwncode,'PAYMENT',1) AS cVoucherNumber,                                             ";
                lcSqlCommand += "   CAST(STARTDATE AS Date) AS StartDate,                                                                 ";
                lcSqlCommand += "   CAST(ENDDATE AS Date) AS EndDate,                                                                     ";
                lcSqlCommand += "   NExportType AS ExportCriteria                                                                         ";
                // Firm number and year are put into the SQL text through SqlText, which doubles
                // single quotes so a quote in the value cannot end the literal.
                lcSqlCommand += "  , getcustrefdesc('" + SqlText(CurrUserObj.FirmNumber) + "'";
                lcSqlCommand += ",'DOINR',cashbankcode,'PAYMENT',nbatchnumber,ooowncode) as mainbankname ";
                lcSqlCommand += "  ,TRANSACTIONDATE ";
                lcSqlCommand += "  ,                                                                                                     ";
                lcSqlCommand += "                     aacode as accountcode,cpaymentmethod as accepted_mode ," + " 1" + "  as Nleinumber";
                lcSqlCommand += "   FROM                                                                                                  ";
                lcSqlCommand += "   LDMaster.ZA_CHEQUE_EXPORT_PARAM                                                                       ";

                lcSqlCommand += "  where ocompcode ='" + SqlText(CurrUserObj.FirmNumber) + "'";
                // Only the first four characters of the financial year are compared. A year string
                // shorter than four characters makes Substring throw before the query runs.
                lcSqlCommand += "   AND   finYear ='" + SqlText(CurrUserObj.FinancialYear.Substring(0, 4)) + "'";
                lcSqlCommand += "   ORDER BY                                                                                              ";
                lcSqlCommand += "   NEXPORTTYPE,                                                                                          ";
                lcSqlCommand += "   OOWNCODE,                                                                                             ";
                lcSqlCommand += "   CACCEPTEDMODE,                                                                                        ";
                // The start number is cast to int for sorting, so cheque ranges order numerically
                // within each export type, own code and mode.
                lcSqlCommand += "   Cast(ChequeStartNo AS int)                                                                                                 ";
                dtDetails = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSqlCommand, true);
            }
            else
            {
                // The DAL object is disposed right after the single call, because nothing else in
                // this method uses it.
                DALPaymentDetails oL = new DALPaymentDetails(CurrUserObj);
                dtDetails = oL.ChequeIssuemaster(tnBatchnumber);
                oL.Dispose();
                oL = null;
                // Renames the batch columns to OOWNCODE and ACCNO, the names fillChequeDetails
                // looks for, so both branches map the same way.
                dtDetails.Columns["ooowncode"].ColumnName = "OOWNCODE";
                dtDetails.Columns["BANKNAME"].ColumnName = "ACCNO";
            }
            // The table name is needed because WriteXml on a DataTable with no name throws. The
            // XML is written with its schema and kept as an archive copy in the download folder.
            dtDetails.TableName = "ChequeDetails";
            dtDetails.WriteXml(bllBase.getDownloadPath("") + TransTable.ChqDetailsArcXml, XmlWriteMode.WriteSchema);
            // Rows become PaymentDetailsSC objects. Columns that are missing fall back to the
            // defaults in fillChequeDetails, for example CACCEPTEDMODE becomes "CHQ".
            lstDetails = fillChequeDetails(dtDetails);
            return Compressor.Execute(lstDetails);
        }
        /// <summary>
        /// Moves a generated export file into the download folder under a name chosen from the
        /// export criterion, firm number, own code and format, and returns the new path. If no rule
        /// produces a name, the file stays where it is and the original path comes back.
        /// </summary>
        private string getUniqueFile_FileSave(string exportFilename, string ctxtStartChequeno, string lcOOwnCode, string lcRtgsFormat)
        {
            string fname = string.Empty;
            // Both log writes append without a line break, so successive calls run together on one
            // line of the log file.
            File.AppendAllText(bllBase.getDownloadPath("") + TransTable.LogFile, exportFilename + " " + ctxtStartChequeno);
            File.AppendAllText(bllBase.getDownloadPath("") + TransTable.LogFile, ctxtStartChequeno + " - " + lcRtgsFormat + " - " + CurrUserObj.FirmNumber);
            // The switch uses the export criterion that Chequeexport passes in here, even though
            // the parameter is named after the start cheque number.
            switch (ctxtStartChequeno)
            {
                case TransTable.T:
                    // Inside each case, later if statements run after earlier ones and replace
                    // fname whenever their firm condition also matches.
                    if (CurrUserObj.FirmNumber == TransTable._9999 || CurrUserObj.FirmNumber == TransTable._8888)
                        fname = string.Format("PAY_VYAPAR_HSTD_{0}_{1}.txt", System.DateTime.Today.ToString(TransTable.DdmmyyyyIss), System.DateTime.Now.ToString(TransTable.HhmmssS));

                    if (CurrUserObj.FirmNumber == TransTable.HDFSTE || CurrUserObj.FirmNumber == "HDFTEST")

                        fname = string.Format(TransTable.PAY_VYAPAR_HTST_, System.DateTime.Today.ToString(TransTable.DdmmyyyyIss), System.DateTime.Now.ToString(TransTable.HhmmssS));
                    break;
                // The literal "PAY_VYAPAR" and the RTGS criterion constant share one naming block.
                case "PAY_VYAPAR":
                case TransTable.RTGS_modbank:
                    if (CurrUserObj.lcLicVal == TransTable.ICICI)
                    {
                        fname = string.Format(TransTable.ICIC_PAY_VYAPAR_T, System.DateTime.Today.ToString(TransTable.DdmmyyyyIss), System.DateTime.Now.ToString(TransTable.HhmmssS));
                    }
                    else if (ctxtStartChequeno == TransTable.RTGS_modbank && CurrUserObj.FirmNumber == "4888" && lcRtgsFormat.Trim().ToUpper() == "TEXTDELIMITERNEW")
                    {
                        // The sequence suffix starts at 1 and is padded to two digits, so the
                        // first candidate name ends in 01 after the seconds stamp.
                        var cnt = 1;
                        fname = string.Format("IPAYT_PAY_VYAPAR_T_{0}_{1}{2}", System.DateTime.Today.ToString(TransTable.DdmmyyyyIss), System.DateTime.Now.ToString(TransTable.HhmmssS), System.DateTime.Now.ToString(TransTable.SsFormat) + cnt.ToString().PadLeft(2, '0'));
                        // The upload folder is searched for clashes only when FILEUPLOADPATH_NEW
                        // is configured and the directory exists. Otherwise the first candidate
                        // name is kept unchecked.
                        if (!String.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, "FILEUPLOADPATH_NEW")) && Directory.Exists(System.Convert.ToString(bllBase.WebConfigVal(CurrUserObj, "FILEUPLOADPATH_NEW"))))
                        {
                            // Raises the suffix until the name is free in the upload folder,
                            // trying 01 to 99. The time stamp is read again on each try, so the
                            // time part of the name can change between tries.
                            while (cnt <= 99)
                            {
                                if (File.Exists(Path.Combine(bllBase.WebConfigVal(CurrUserObj, "FILEUPLOADPATH_NEW"), fname)))
                                {
                                    cnt += 1;
                                    fname = string.Format("IPAYT_PAY_VYAPAR_T_{0}_{1}{2}", System.DateTime.Today.ToString(TransTable.DdmmyyyyIss), System.DateTime.Now.ToString(TransTable.HhmmssS), System.DateTime.Now.ToString(TransTable.SsFormat) + cnt.ToString().PadLeft(2, '0'));
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                        File.AppendAllText(bllBase.getDownloadPath("") + TransTable.LogFile, "\r\n  IPay RTGS file name  " + fname);
                    }
                    // This block runs for every firm, not only the branch above. For the firms it
                    // matches, it replaces any name chosen earlier in this case with one picked by
                    // the trimmed own code.
                    if (CurrUserObj.FirmNumber == "HDFTEST" || CurrUserObj.FirmNumber == TransTable._8888)
                    {
                        if (lcOOwnCode.Trim() == "QCHO")
                            fname = string.Format(TransTable.Z_ONECANCEL_TEMP_PAY_VYAPAR_9999_CH, System.DateTime.Today.ToString(TransTable.DdmmyyyyIss), System.DateTime.Now.ToString(TransTable.HhmmssS));
                        else if (lcOOwnCode.Trim() == TransTable.NEFT_modbank)
                            fname = string.Format(TransTable.Z_ONECANCEL_PAY_VYAPAR_T_9999_NEFT_SS, System.DateTime.Today.ToString(TransTable.DdmmyyyyIss), System.DateTime.Now.ToString(TransTable.HhmmssS));
                        else
                            fname = string.Format(TransTable.T_ONECANCEL_PAY_VYAPAR_T_9999_RTGS_SS, System.DateTime.Today.ToString(TransTable.DdmmyyyyIss), System.DateTime.Now.ToString(TransTable.HhmmssS));
                    }
                    if (CurrUserObj.FirmNumber == TransTable._9999)
                        fname = string.Format(TransTable.PAY_VYAPAR_T_, System.DateTime.Today.ToString(TransTable.DdmmyyyyIss), System.DateTime.Now.ToString(TransTable.HhmmssS));
                    if (CurrUserObj.FirmNumber == TransTable.HDFSTE)
                        fname = string.Format(TransTable.PAY_VYAPAR_HSTE_, System.DateTime.Today.ToString(TransTable.DdmmyyyyIss), System.DateTime.Now.ToString(TransTable.HhmmssS));
                    break;
                default:
                    break;
            }
            // Renaming only happens when a rule produced a name. Otherwise exportFilename is
            // returned unchanged.
            if (!String.IsNullOrWhiteSpace(fname))
            {
                int lnCopy = 0;
                string lcBaseName = fname;
                // Avoids overwriting an existing file in the download folder. A numeric extension
                // is raised by one, so NAME.5 becomes NAME.6. A non-numeric extension gets a copy
                // counter added to the base name, so NAME.txt becomes NAME_1.txt, then NAME_2.txt.
                while (File.Exists(bllBase.getDownloadPath("") + fname))
                {
                    string versionNo = Path.GetExtension(bllBase.getDownloadPath("") + fname).Replace(TransTable.Dot, "");
                    // With no extension there is nothing to raise, so the loop stops and the move
                    // below targets the name that already exists.
                    if (string.IsNullOrWhiteSpace(versionNo))
                        break;
                    short lnVersion;
                    if (short.TryParse(versionNo, out lnVersion))
                        fname = Path.GetFileNameWithoutExtension(bllBase.getDownloadPath("") + fname) + "." + (lnVersion + 1).ToString();
                    else
                        fname = Path.GetFileNameWithoutExtension(lcBaseName) + "_" + (++lnCopy).ToString() + Path.GetExtension(lcBaseName);
                }
                // File.Move throws if the source path does not exist or the target is still taken.
                File.Move(exportFilename, bllBase.getDownloadPath("") + fname);
                exportFilename = bllBase.getDownloadPath("") + fname;
            }
            return exportFilename;
        }
        /// <summary>
        /// Reads the payment rows for the given cheque range, dates, bank code and formats, and
        /// returns them compressed as PaymentDetailsSC objects. p_error carries the DAL status
        /// string, which is also stored on every row as CSTATUS.
        /// </summary>
        public clsZipFile Chequedetails(string tcStartchequeno, string tcEndchequeno, string tcExportcriteria, DateTime tdStartdate, DateTime tdEnddate, string tnStartPhysicalno, string tcCashbankcode, string tcRtgsExportFormat, string tcAcceptedmode, PaymentDetailsSC _PaymentDetailsSC, int tnchqprintforreversal, out string p_error)
        {
            var oL = new DALPaymentDetails(CurrUserObj);
            // Receives the total record count from the DAL. That count is later compared against
            // the real number of rows in Chequeexport.
            var TotalrecordstoExport = new long();
            try
            {
                var dtDetails = oL.Chequedetails(tcStartchequeno, tcEndchequeno, tcExportcriteria, tdStartdate, tdEnddate, tnStartPhysicalno, tcCashbankcode, tcRtgsExportFormat, tcAcceptedmode, tnchqprintforreversal, out p_error, out TotalrecordstoExport);
                // Dumps the raw table to XML under a name that contains the expected total and a
                // new GUID, so repeated calls never overwrite each other.
                XmlFileWriter.DataTableToXml(dtDetails, "TotalrecordstoExport" + TotalrecordstoExport.ToString() + "_" + Guid.NewGuid().ToString(), true);
                // Every row gets the same group key, total and status. This lets Chequeexport
                // check that the group really has the number of rows the DAL reported.
                List<PaymentDetailsSC> lstDetails = FillChequeDetails111(dtDetails, _PaymentDetailsSC, p_error, TotalrecordstoExport);
                var file = Compressor.Execute(lstDetails);
                DisposeDataTable(ref dtDetails);
                lstDetails.Clear();
                lstDetails = null;
                return file;
            }
            catch (Exception)
            {
                // Rethrows as is. The catch exists only so the finally block disposes the DAL
                // object on every path.
                throw;
            }
            finally
            {
                oL.Dispose();
                oL = null;
            }
        }
        /// <summary>
        /// Returns the three file names stored for the current firm and financial year, in the
        /// order company, transaction, user. The list is empty when no row matches.
        /// </summary>
        List<string> getPathNames()
        {
            dalLDClassLibrary oU = new dalLDClassLibrary(this.CurrUserObj);
            List<string> lstPath = new List<string>(3);
            try
            {
                string cmdText = " SELECT CCOMPFILE,CTRANSFILE,CUSERFILE FROM MOP_USERCOMPMASTER " + " WHERE CORGCODE ='" + SqlText(CurrUserObj.FirmNumber) + "' AND cfinyear='" + SqlText(CurrUserObj.FinancialYear) + "'";
                DataTable dtPaths = oU.LD_DataTable(cmdText, true);
                if (dtPaths != null && dtPaths.Rows.Count > 0)
                {
                    // Only the first matching row is read, and its first three columns are taken
                    // in query order.
                    for (int i = 0; i < 3; i++)
                    {
                        lstPath.Add(dtPaths.Rows[0][i].ToString().Trim());
                    }
                }
                return lstPath; 
            }
            catch (Exception)
            {
                throw;
            }
            finally { oU.Dispose(); oU = null; }
        }
        /// <summary>
        /// Splits a text file into files of fnumber lines each and returns their paths in order.
        /// For example, 7000 lines with fnumber 3000 give three files of 3000, 3000 and 1000 lines.
        /// An empty or blank path returns an empty list before the file is read.
        /// </summary>
        List<string> getOutputList(string cPPafilename, int fnumber, string tcRtgsFormat, DateTime Tdat)
        {
            List<string> lstFiles = new List<string>();
            DALPaymentDetails oL = new DALPaymentDetails(CurrUserObj);
            try
            {
                if (string.IsNullOrWhiteSpace(cPPafilename))
                    return lstFiles;
                FileInfo f1 = new FileInfo(cPPafilename);
                string fname = f1.Name;
                string[] lines = System.IO.File.ReadAllLines(cPPafilename);
                int i = 1;
                int takeCount = fnumber;
                // data is the current chunk and remainingLines is everything after it. Both are
                // lazy views over the array that was fully read above.
                IEnumerable<string> data = lines.Take(takeCount);
                IEnumerable<string> remainingLines = lines.Skip(takeCount);
                // Stops when the current chunk has no lines. An empty source file therefore
                // produces no output files.
                while (data.Take(1).Count() > 0)
                {
                    // Default name: download folder, plus the source file name, plus an
                    // underscore, the chunk number and .txt. For example, the second chunk of
                    // pay.001 is named pay.001_2.txt.
                    string finame = bllBase.getDownloadPath("") + fname + "_" + i.ToString() + ".txt";
                    // For this firm, the number after the first dot is raised by the chunk index
                    // and padded to three digits. For example, source ABC.005 gives ABC.005,
                    // ABC.006 and so on. A part that does not parse counts as 0.
                    if (CurrUserObj.FirmNumber == TransTable._9999 && fname.Contains(TransTable.Dot))
                    {
                        string[] arrfname = fname.Split('.');
                        int lnum = 0;
                        bool IsInt = int.TryParse(arrfname[1], out lnum);
                        lnum = lnum + i - 1;
                        finame = bllBase.getDownloadPath("") + Path.GetFileNameWithoutExtension(fname) + TransTable.Dot + lnum.ToString().PadLeft(3, '0');
                        bllBase.WriteLog(TransTable.Heading_Unique_file, cPPafilename + " " + finame, TransTable.FOpen, true, true);
                    }
                    else if (!string.IsNullOrWhiteSpace(tcRtgsFormat))
                    {
                        // Here tcRtgsFormat is the value Chequeexport passes as its third
                        // argument, the main bank number, not a format name. Its last four
                        // characters must be numeric, because Convert.ToInt16 throws on anything
                        // else.
                        if (tcRtgsFormat.Length >= 4)
                        {
                            string SubS = tcRtgsFormat.Substring(tcRtgsFormat.Length - 4, 4);
                            if (!string.IsNullOrWhiteSpace(SubS))
                            {
                                int input = Convert.ToInt16(SubS);
                                if (input > 0)
                                {
                                    SubS = Convert.ToString(input).PadLeft(4, '0');
                                    // When FILEUPLOADPATH_NEW is configured, its value replaces
                                    // the four-digit prefix in the name built below.
                                    if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, "FILEUPLOADPATH_NEW")))
                                        SubS = Convert.ToString(bllBase.WebConfigVal(CurrUserObj, "FILEUPLOADPATH_NEW"));
                                    // The hh pattern is a 12-hour clock, so morning and evening
                                    // runs at the same clock time produce the same time text.
                                    string cTime = System.DateTime.Now.ToString("ddMMyyyy_hhmmss");
                                    DataTable Dt = oL.getBatchreinit(Tdat);
                                    if (Dt != null && Dt.Rows.Count > 0)
                                    {
                                        int rNo = Convert.ToInt32(Dt.Rows[0][0]);
                                        // The name changes only when the batch re-init lookup for
                                        // the transaction date returns a positive first cell. That
                                        // number becomes a three-digit extension, so 7 gives .007.
                                        if (rNo > 0)
                                            finame = bllBase.getDownloadPath("") + SubS + cTime + TransTable.Dot + Convert.ToString(rNo).PadLeft(3, '0');
                                    }
                                }
                            }
                        }
                    }
                    // An existing file with the same name is deleted first, so each run writes its
                    // chunk fresh instead of appending to an old one.
                    if (File.Exists(finame))
                        File.Delete(finame);
                    lstFiles.Add(finame);
                    using (var outputFile = new StreamWriter(finame))
                    {
                        foreach (string str in data)
                        {
                            outputFile.WriteLine(str);
                        }
                    }
                    // Moves the window forward by one chunk. The next pass writes lines fnumber+1
                    // to 2*fnumber, and so on.
                    data = remainingLines.Take(takeCount);
                    remainingLines = remainingLines.Skip(takeCount);
                    i++;
                }
                return lstFiles;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                oL.Dispose();
                oL = null;
            }
        }
        /// <summary>
        /// Exports the payment details in the given file to bank files and zips them
        /// </summary>
        /// <param name="lstDetailsFile"> sets the value of List file</param>
        /// <param name="lcOptionName">Sets the value of OptionName</param>
        /// <param name="FilePath"> sets the path list</param>
        /// <returns>Returns the zipped file</returns>
        public clsZipFile Chequeexport(string lstDetailsFile, string lcOptionName, out List<string> FilePath, out string vBatchResult)
        {

            FilePath = new List<string>();
            vBatchResult = string.Empty;
            // The package name is resolved through GetDownloadFilePath, which throws unless the
            // full path lies inside the download folder.
            byte[] bytes = Compressor.ConvertFileToByteArr(GetDownloadFilePath(lstDetailsFile));
            byte[] byteArray = Compressor.getUncompressByteArray(bytes);
            // The package holds two lists. Element 0 has the rows to export; element 1 has the
            // rows whose CSTATUS decides which groups are exported. A package with fewer than two
            // containers fails at the index.
            List<ListContainer> lstCont = Serialization.Server.Deserialize(byteArray) as List<ListContainer>;
            List<PaymentDetailsSC> lstDetails = Serialization.Server.Deserialize(Compressor.getUncompressByteArray(lstCont[0].ListItem)) as List<PaymentDetailsSC>;
            List<PaymentDetailsSC> lstDetailstemp = Serialization.Server.Deserialize(Compressor.getUncompressByteArray(lstCont[1].ListItem)) as List<PaymentDetailsSC>;
            List<string> lstExportFiles = new List<string>();
            List<string> lstFileName = new List<string>();
            DALPaymentDetails oL = new DALPaymentDetails(CurrUserObj);
            string sourceFile = string.Empty;
            try
            {
                string lcOwnCode = string.Empty;
                // Each group key comes from one Chequedetails call. Every row in a group must
                // exist, so a group whose size differs from the total recorded on its first row
                // stops the whole export before any file is written.
                var lstLocationsandCode = lstDetails.GroupBy((x => new { x.GroupByFeild }));
                foreach (var val in lstLocationsandCode)
                {
                    var data = lstDetails.Where(x => x.GroupByFeild == val.Key.GroupByFeild).ToList();
                    if (data.Count != data[0].tnTotalrecordstoexport)
                    {
                        throw new Exception("No of records not matching for export:" + data[0].tnTotalrecordstoexport.ToString() + " exported:" + data.Count.ToString());
                    }
                }
                // One bank file is produced for each distinct own code and export criterion pair.
                var chequeDetailsGroupByExportCriteria = lstDetails.GroupBy((x => new { x.OOWNCODE, x.CEXPORTCRITERIA, }));
                var counts = chequeDetailsGroupByExportCriteria.Count();
                if (counts > 0)
                {
                    foreach (var val in chequeDetailsGroupByExportCriteria)
                    {
                        List<PaymentDetailsSC> data = lstDetails.Where(x => x.OOWNCODE == val.Key.OOWNCODE && x.CEXPORTCRITERIA == val.Key.CEXPORTCRITERIA).ToList();
                        List<PaymentDetailsSC> demo2 = lstDetailstemp.Where(x => x.OOWNCODE == val.Key.OOWNCODE && x.CEXPORTCRITERIA == val.Key.CEXPORTCRITERIA).ToList();
                        long Total_No_of_cheques = data.Count;
                        // A pair is exported only if its first status row holds a status
                        // containing SUCCESS. Pairs without a matching status row are skipped
                        // silently.
                        if (demo2 != null && demo2.Count > 0 && !string.IsNullOrWhiteSpace(demo2[0].CSTATUS) && demo2[0].CSTATUS.Contains("SUCCESS"))
                        {
                            string ocName = demo2[0].CEXPORTCRITERIA;
                            lcOwnCode = demo2[0].OOWNCODE;
                            // NPRINTCLINAMENO and NENCRYPTION must convert to int. A value that
                            // cannot be converted throws and aborts the export.
                            int lcChqNo = Convert.ToInt32(demo2[0].NPRINTCLINAMENO);
                            string tcRtgsFormat = demo2[0].CRTGSFORMAT;
                            int tcEncryption = Convert.ToInt32(demo2[0].NENCRYPTION);
                            string outputFile2 = bllBase.getDownloadPath("") + "TEMPPRINT" + Guid.NewGuid().ToString();
                            string path = string.Empty;
                            string lcMainBankNumber = string.Empty;
                            DateTime dTransactionDate = DateTime.Now;
                            // The main bank number and transaction date always come from the first
                            // row of the whole list, not from the current group.
                            if (lstDetails != null && lstDetails.Count > 0)
                            {
                                lcMainBankNumber = lstDetails[0].CMAINBANKNUMBER;
                                dTransactionDate = lstDetails[0].DTRANSACTIONDATE;
                            }
                            // Chooses the output folder. Firm 4888 writes to the configured upload
                            // folder, creating it if needed. Firm 8000 uses the upload folder only
                            // for one export criterion. All other cases use the download folder,
                            // or the constant folder when encryption is switched on.
                            if ((CurrUserObj.FirmNumber == "4888"))
                            {
                                path = bllBase.WebConfigVal(CurrUserObj, "FILEUPLOADPATH_NEW");
                                bllBase.FolderCreater(path);
                            }
                            else if (CurrUserObj.FirmNumber == "8000" && ocName == TransTable.SFBLCHQ)
                            {
                                path = bllBase.WebConfigVal(CurrUserObj, "FILEUPLOADPATH_NEW");
                            }
                            else
                            {
                                path = (tcEncryption == 0 ? bllBase.getDownloadPath("") : TransTable.HampiCompressor);
                            }
                            DataTable lcDetails = XmlFileWriter.ListToDataTable(data);
                            lcDetails.TableName = TransTable.Details;
                            // The group is passed to the DAL as an XML file with its schema, under
                            // a unique TEMPPRINT name. The same file name is later given to
                            // UpdateFileDetails.
                            lcDetails.WriteXml(outputFile2, XmlWriteMode.WriteSchema);
                            DataTable lcTemp1 = new DataTable();
                            oL = new DALPaymentDetails(CurrUserObj);
                            // The DAL returns one path and fills lcTemp1 with the generated files
                            // in column AFILENAME. Each file is renamed in the loop below, and
                            // FileMoveto ends as the last renamed path.
                            string FileMoveto = oL.Chequeexport(outputFile2, ocName, path, lcOwnCode, lcChqNo, tcRtgsFormat, demo2[0].tnUseTerminalcode, out lcTemp1, demo2[0].tnDomainexport, Total_No_of_cheques);
                            bool IsCompressRequired = false;
                            // The merge branch below runs only if the file at this configured
                            // path, or at the constant default path, exists.
                            string pathHDF = !string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, "FILEUPLOADPATH")) ? bllBase.WebConfigVal(CurrUserObj, "FILEUPLOADPATH") : TransTable.FORCONFIGPATH;
                            foreach (DataRow dr in lcTemp1.Rows)
                            {
                                FileMoveto = getUniqueFile_FileSave(Convert.ToString(dr["AFILENAME"]), ocName, lcOwnCode, tcRtgsFormat);
                                bllBase.WriteLog(TransTable.ADOLOGFILE, tcRtgsFormat + " " + ocName + " " + FileMoveto + " " + pathHDF + " " + bllBase.WebConfigVal(CurrUserObj, TransTable.HDFCColonHDFCMergePDFExport), TransTable.FOpen, true, true);
                                // The split-and-merge route needs all of these together: the split
                                // RTGS format, the RTGS criterion, the merge flag set to YES, and
                                // the file above existing.
                                if (tcRtgsFormat == TransTable.RtgsSplitFormat && ocName == TransTable.RTGS_modbank && bllBase.WebConfigVal(CurrUserObj, TransTable.HDFCColonHDFCMergePDFExport) == TransTable.YES && File.Exists(pathHDF))
                                {
                                    if (CurrUserObj.FirmNumber == TransTable._9999)
                                        lcMainBankNumber = "";
                                    string lcExportFolder = !string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, "HDL_LETTERHEAD_COMBINEPATH")) ? bllBase.WebConfigVal(CurrUserObj, "HDL_LETTERHEAD_COMBINEPATH") : TransTable.HdlLetterheadCombinepathvalue;
                                    string lcCopyFolder = !string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, "BT_BANKFILE_EXPORT")) ? bllBase.WebConfigVal(CurrUserObj, "BT_BANKFILE_EXPORT") : TransTable.BtBankfileExportPath;
                                    IsCompressRequired = true;
                                    // Splits the file into 3000-line parts. lstFileName is
                                    // replaced on every row, so only the last file's parts reach
                                    // the zip at the end.
                                    lstFileName = getOutputList(FileMoveto, 3000, lcMainBankNumber, dTransactionDate);
                                    foreach (string cfilename in lstFileName)
                                    {
                                        bllBase.WriteLog(TransTable.ADOLOGFILE, cfilename + " " + lcCopyFolder + Path.GetFileName(cfilename), TransTable.FOpen, true, true);
                                        // File.Copy is called without overwrite, so a part that
                                        // already exists in the copy folder throws.
                                        File.Copy(cfilename, lcCopyFolder + Path.GetFileName(cfilename));
                                        lstExportFiles.Add(lcExportFolder + Path.GetFileName(cfilename));
                                    }
                                }
                                else if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrUserObj, "FILEUPLOADPATH_NEW")) && Directory.Exists(System.Convert.ToString(bllBase.WebConfigVal(CurrUserObj, "FILEUPLOADPATH_NEW"))))
                                {
                                    // With the upload folder present, the LDASLNOUISEFU setting
                                    // chooses between copying the 3000-line parts and copying the
                                    // whole file. When the setting is blank or the format and
                                    // criterion do not match, the file is copied straight across.
                                    if (tcRtgsFormat == TransTable.RtgsSplitFormat && ocName == TransTable.RTGS_modbank && !string.IsNullOrWhiteSpace(System.Convert.ToString(bllBase.WebConfigVal(CurrUserObj, "LDASLNOUISEFU"))))
                                    {
                                        if (System.Convert.ToString(bllBase.WebConfigVal(CurrUserObj, "LDASLNOUISEFU")) == TransTable.YES)
                                        {
                                            List<string> lstFile = getOutputList(FileMoveto, 3000, lcMainBankNumber, dTransactionDate);
                                            foreach (string cfilename in lstFile)
                                            {
                                                lstExportFiles.Add(cfilename);
                                                string Finalpath = bllBase.PathCombine(bllBase.WebConfigVal(CurrUserObj, "FILEUPLOADPATH_NEW"), Path.GetFileName(cfilename));
                                                if (File.Exists(Finalpath))
                                                    File.Delete(Finalpath);
                                                File.Copy(cfilename, Finalpath);
                                                // Each copied file name is added to sourceFile,
                                                // followed by a backslash. A non-empty sourceFile is
                                                // checked after the loop.
                                                sourceFile = sourceFile + Path.GetFileName(cfilename) + "\\";
                                            }
                                        }
                                        else
                                        {
                                            string Finalpath = bllBase.PathCombine(bllBase.WebConfigVal(CurrUserObj, "FILEUPLOADPATH_NEW"), Path.GetFileName(FileMoveto));
                                            if (File.Exists(Finalpath))
                                                File.Delete(Finalpath);
                                            File.Copy(FileMoveto, Finalpath);
                                            sourceFile = sourceFile + Path.GetFileName(FileMoveto) + "\\";
                                        }
                                    }
                                    else
                                    {
                                        lstExportFiles.Add(FileMoveto);
                                        // Unlike the branches above, this copy does not delete an
                                        // existing target first, so a name clash throws.
                                        File.Copy(FileMoveto, bllBase.PathCombine(bllBase.WebConfigVal(CurrUserObj, "FILEUPLOADPATH_NEW"), Path.GetFileName(FileMoveto)));
                                        sourceFile = sourceFile + Path.GetFileName(FileMoveto) + "\\";
                                    }
                                }
                                else
                                {
                                    lstExportFiles.Add(FileMoveto);
                                }
                            }
                            if (IsCompressRequired)
                            {
                                // The compressor executable must be in the application base
                                // directory; otherwise the export stops with this message.
                                if (!File.Exists(AppDomain.CurrentDomain.BaseDirectory + @"\LDCompress.exe"))
                                    throw new Exception("Please Verify LDCompress.exe present in " + AppDomain.CurrentDomain.BaseDirectory + @"\LDCompress.exe");
                                ProcessStartInfo processStartInfo1 = new ProcessStartInfo(TransTable.LDCOMPRESS);
                                string arguments = TransTable.LDCompress + AppDomain.CurrentDomain.BaseDirectory + TransTable.LDCompressArguments;
                                processStartInfo1.Arguments = arguments;
                                Process process = Process.Start(processStartInfo1);
                                process.EnableRaisingEvents = true;
                                // Waits at most 60 seconds and then continues even if the
                                // compressor is still running.
                                process.WaitForExit(60000);
                                // The handler copies every export file into FILEUPLOADPATH_NEW and
                                // logs each copy.
                                process.Exited += (sender, e) =>
                                {
                                    foreach (string cfilename in lstExportFiles)
                                    {
                                        string Finalpath = bllBase.PathCombine(bllBase.WebConfigVal(CurrUserObj, "FILEUPLOADPATH_NEW"), Path.GetFileName(cfilename));
                                        File.Copy(cfilename, Finalpath);
                                        bllBase.WriteLog("FILECOPYSTATUS", cfilename + " " + Finalpath, TransTable.FOpen, true, true);
                                    }
                                    process.Close();
                                };
                            }
                            oL = new DALPaymentDetails(CurrUserObj);
                            // Records the export for this group against the XML input, the final
                            // file path and the current user. vBatchResult keeps only the last
                            // group's result.
                            vBatchResult = oL.UpdateFileDetails(outputFile2, FileMoveto, CurrUserObj.UserName, DateTime.Now, lcOwnCode);
                        }
                    }
                    // Set once after all groups, and only when at least one group exists.
                    // Otherwise FilePath stays the empty list created at the start.
                    FilePath = getPathNames();
                }
                if (!string.IsNullOrWhiteSpace(sourceFile))
                {
                    // For firm 8000 with either of these two option names, any file copied to the
                    // upload folder ends the call with an exception that lists the file names. The
                    // files have already been copied at this point.
                    if ((CurrUserObj.FirmNumber == "8000") && (lcOptionName == "ICICIDCB IMPS" || lcOptionName == "IMPS"))
                        throw new Exception(@"Please Verify the file path for \\ " + sourceFile + @"\\ IEEE Path Settings from carving options. ");
                }
                // If split parts were made, the zip holds those parts; otherwise it holds the
                // export paths gathered above.
                if (lstFileName != null && lstFileName.Count > 0)
                {
                    return Compressor.createZip(bllBase.getFileName(), lstFileName.ToArray());
                }
                else
                {
                    return Compressor.createZip(bllBase.getFileName(), lstExportFiles.ToArray());
                }
            }
            catch (Exception er)
            {
                // Logs the message with both stack traces before rethrowing.
                bllBase.WriteLog("LOGBLL/BLLPaymentDetails.cs", er.Message + " " + er.StackTrace + " " + er.InnerException?.StackTrace, TransTable.FOpen, true, true);
                throw er;
            }
            finally
            {
                // Runs on every path and releases the DAL object, the byte arrays and all three
                // deserialised lists.
                oL.Dispose();
                oL = null;
                bytes = null;
                byteArray = null;
                DisposeGenericList(ref lstCont);
                DisposeGenericList(ref lstDetails);
                DisposeGenericList(ref lstDetailstemp);
            }
        }
        /// <summary>
        /// called for printing normal cheque
        /// </summary>
        /// <param name="lst"> Sets the List of properties</param>
        /// <param name="tcLayout">Sets the value of Layout</param>
        /// <param name="tnIsPlainCheque">Nvalue should be passed for plain cheque</param>
        /// <param name="tnPrintBankDetails">Sets the value if bank details required in print</param>
        /// <param name="tnPause">Sets the value of pause </param>
        /// <param name="tcBankCode">sets the bank code</param>
        /// <param name="p_OutputType">Sets the value to report type</param>
        /// <param name="ctxtFileName">sets the value for file name</param>
        /// <param name="tnCopies">Sets the value when print is not in screen</param>
        /// <param name="lcResult">r-value</param>
        /// <returns>returns  the cheque print</returns>
        public List<clsZipFile> Print(List<PaymentDetailsSC> lst, string tcLayout, bool tnIsPlainCheque, bool tnPrintBankDetails, bool tnPause, string tcBankCode, string p_OutputType, string ctxtFileName, int tnCopies, out string lcResult)
        {
            // lcOutput keeps the result of the last group printed, and that value is returned
            // through lcResult.
            string lcOutput = string.Empty;
            var op = new DOSPaymentDetails(CurrUserObj);
            // SCREEN output is sent to the printer body as DOS; every other output type is passed
            // through unchanged.
            op.tcReportselect = p_OutputType == "SCREEN" ? "DOS" : p_OutputType;
            op.tnTotcopies = tnCopies;
            List<string> arTempFile = new List<string>();
            // Takes the first row of each own code. That row supplies the layout, plain-cheque,
            // client-name, pause and code settings for all of its group.
            IEnumerable<PaymentDetailsSC> grped = lst.GroupBy(x => x.OOWNCODE).Select(g => g.First());
            op.tcOutputfile = ctxtFileName + ".txt";
            var chqcount = 0;
            foreach (var Lcfg in grped)
            {
                // Groups on the raw code but filters on the trimmed code. Codes that differ only
                // by padding therefore pull the same rows.
                var dumList = lst.Where(x => x.OOWNCODE.Trim() == Lcfg.OOWNCODE.Trim()).ToList();
                string dtxmlfileoutput = "TEMPPRINT" + Guid.NewGuid().ToString();
                // Each group is written to its own GUID-named XML file, and its full path is
                // handed to PrintChequeBody.
                XmlFileWriter.ListToXml(dumList, dtxmlfileoutput);
                lcOutput = op.PrintChequeBody(bllBase.getDownloadPath("") + dtxmlfileoutput + ".xml", Lcfg.CPRINTOUTLAYOUT, Lcfg.NPLAINCHEQUE, Lcfg.NPRINTCLINAMENO, Lcfg.NPAUSE, Lcfg.OOWNCODE);
                // An OK result zips a file named after the own code with an .OK extension. Any
                // other result zips the printer's output file.
                if (lcOutput == "OK") lstChq.Add(ServerZip.fnZipData(Lcfg.OOWNCODE + "." + lcOutput)); else lstChq.Add(ServerZip.fnZipData(op.tcOutputfile));
                arTempFile.Add(bllBase.getDownloadPath("") + lstChq[chqcount].ZipName);
                chqcount++;
            }
            // For EXCEL output, one more zip is added that bundles all the per-code zips gathered
            // in arTempFile.
            if (p_OutputType == "EXCEL") lstChq.Add(Compressor.createZip(bllBase.getFileName(), arTempFile.ToArray()));
            lcResult = lcOutput;
            return lstChq;
        }
        /// <summary>
        /// called for creating new Zip
        /// </summary>
        /// <param name="lstFiles">Sets the value of List file</param>
        /// <returns>returns the zipfile for create new zip </returns>
        public clsZipFile createChequeZip(List<string> lstFiles)
        {
            // The zip is named by joining the folder constant and a newly generated file name.
            string tcZipFileName = TransTable.Tpath + bllBase.getFileName();
            return Compressor.createZip(tcZipFileName, lstFiles.ToArray());
        }
        /// <summary>
        /// Reads the cheque rows for the date range, string and own code, maps them with
        /// fillChequeDet, and returns them compressed. The DataTable and DAL object are released
        /// before returning.
        /// </summary>
        public clsZipFile getChequeDetails(DateTime ldStartDate, DateTime ldEndDate, string lcMainString, string lcOownCode)
        {
            DataTable dtDetails = new DataTable();
            DALPaymentDetails oL = new DALPaymentDetails(CurrUserObj);
            dtDetails = oL.getChequeDetails(ldStartDate, ldEndDate, lcMainString, lcOownCode);
            var file = Compressor.Execute(fillChequeDet(dtDetails));
            DisposeDataTable(ref dtDetails);
            oL.Dispose();
            oL = null;
            return file;
        }
        /// <summary>
        /// Reads the entries for the batch, saves them to a new XML file, and returns them
        /// compressed. tcXmlfilename gives back that file's name, or an empty string when no rows
        /// were found, in which case no file is written and an empty list is compressed.
        /// </summary>
        public clsZipFile PaymentBatchReInitilizaion(int tnBatch, out string tcXmlfilename)
        {
            tcXmlfilename = string.Empty;
            DataTable dtResult = new DataTable();
            List<PaymentBatchReInit> lstPaymentBatchReInitSC = new List<PaymentBatchReInit>();
            DALPaymentDetails oL = new DALPaymentDetails(CurrUserObj);
            dtResult = oL.PaymentBatchReInitilizaion(tnBatch);
            oL.Dispose();
            oL = null;
            if (dtResult != null && dtResult.Rows.Count > 0)
            {
                tcXmlfilename = bllBase.getFileName();
                XmlFileWriter.DataTableToXml(dtResult, tcXmlfilename, true);
                lstPaymentBatchReInitSC = FillPaymentBatchReInitilizaion(dtResult);
            }
            return Compressor.Execute(lstPaymentBatchReInitSC);
        }
        /// <summary>
        /// Passes an XML file name and batch number to the DAL and returns its result. The name
        /// expected is one like the one PaymentBatchReInitilizaion returns.
        /// </summary>
        public string SetPaymentBatchReInitilizaion(string tcXmlfilename, int tnBatch)
        {
            DALPaymentDetails oL = new DALPaymentDetails(CurrUserObj);
            var vresult = oL.SetPaymentBatchReInitilizaion(tcXmlfilename, tnBatch);
            oL.Dispose();
            oL = null;
            return vresult;
        }
        private List<PaymentBatchReInit> FillPaymentBatchReInitilizaion(DataTable dt)
        {
            List<PaymentBatchReInit> lstPaymentBatchReInitSC = new List<PaymentBatchReInit>();
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    // Guarded columns default to an empty string or 0. dExportedOn is read with no
                    // check, so a table without it throws while mapping.
                    lstPaymentBatchReInitSC = dt.Rows.Cast<DataRow>().Select(x => new PaymentBatchReInit()
                    {
                        CVOUCHERNUMBER = dt.Columns.Contains("cVoucherNumber") ? bllBase.String(x["cVoucherNumber"], true) : "",
                        NBATCHNUMBER = dt.Columns.Contains("nBatchNumber") ? bllBase.Int64(x["nBatchNumber"]) : 0,
                        CEXPORTFILENAME = dt.Columns.Contains("cExportFileName") ? bllBase.String(x["cExportFileName"], true) : "",
                        CPAYMENTEXPORTEDBY = dt.Columns.Contains("CPAYMENTEXPORTEDBY") ? bllBase.String(x["CPAYMENTEXPORTEDBY"], true) : "",
                        DEXPOREDON = bllBase.DateTime(x["dExportedOn"])
                    }).ToList(); ;
                }
            }
            return lstPaymentBatchReInitSC;
        }
        /// <summary>
        /// Maps parameter or batch rows to export settings. Columns that are missing take defaults,
        /// while export criterion, format, layout and both dates are always fixed values, the dates
        /// being the current time.
        /// </summary>
        private List<PaymentDetailsSC> fillChequeDetails(DataTable dt)
        {
            List<PaymentDetailsSC> lstDetails = new List<PaymentDetailsSC>();
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    lstDetails = dt.Rows.Cast<DataRow>().Select(x => new PaymentDetailsSC()
                    {
                        OOWNCODE = dt.Columns.Contains("OOWNCODE") ? bllBase.StringWithoutTrim(x["OOWNCODE"], true) : "",
                        FIBSACCT = dt.Columns.Contains("ACCNO") ? bllBase.String(x["ACCNO"], true) : "",
                        CACCEPTEDMODE = dt.Columns.Contains("CACCEPTEDMODE") ? bllBase.String(x["CACCEPTEDMODE"], true) : "CHQ",
                        NCHEQUEFROM = dt.Columns.Contains("CHEQUEFROMNO") ? getChequeNumber(Convert.ToString(x["CHEQUEFROMNO"]).Trim()) : 0,
                        NCHEQUETO = dt.Columns.Contains("CHEQUETONO") ? getChequeNumber(Convert.ToString(x["CHEQUETONO"]).Trim()) : 0,
                        BankCity = dt.Columns.Contains("BANKCITY") ? bllBase.String(x["BANKCITY"], true) : "",
                        BankAcNumber = dt.Columns.Contains("FISBACCT") ? bllBase.String(x["FISBACCT"], true) : "",
                        CEXPORTCRITERIA = "PAY_VYAPAR",
                        CRTGSFORMAT = "Text with Delimiter",
                        CPRINTOUTLAYOUT = "Post Print.V2",
                        DSTARTDATE = Convert.ToDateTime(System.DateTime.Now),
                        DENDDATE = Convert.ToDateTime(System.DateTime.Now),
                    }).ToList();
                }
            }
            return lstDetails;
        }
        /// <summary>
        /// Turns cheque number text into an int, returning 0 whenever parsing fails. Text
        /// containing the separator has every separator removed first. Text equal to the blank
        /// marker becomes the zero constant. Any other text is parsed directly, so "00123" gives
        /// 123.
        /// </summary>
        private int getChequeNumber(string lcChequeNo)
        {
            int lnChequeNo = 0;
            if (lcChequeNo.Contains(TransTable.ChequeNoSeparator))
            {
                int.TryParse(lcChequeNo.Replace(TransTable.ChequeNoSeparator, ""), out lnChequeNo);
                return lnChequeNo;
            }
            else if (lcChequeNo.Equals(TransTable.ChequeNoBlank))
            {
                int.TryParse(lcChequeNo.Replace(TransTable.ChequeNoBlank, TransTable.Zero), out lnChequeNo);
                return lnChequeNo;
            }
            else
            {
                int.TryParse(lcChequeNo, out lnChequeNo);
                return lnChequeNo;
            }
        }
        /// <summary>
        /// Maps the two cheque columns and sorts by cCheque as text with the default string
        /// comparer. For example, "10" comes before "9".
        /// </summary>
        public List<PaymentDetailsSC> fillChequeDet(DataTable dt)
        {
            List<PaymentDetailsSC> lstDetails = new List<PaymentDetailsSC>();
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    lstDetails = dt.Rows.Cast<DataRow>().Select(x => new PaymentDetailsSC()
                    {
                        cCheque = bllBase.String(x[TransTable.CCHEQUE], true),
                        cChequePrint = bllBase.String(x[TransTable.CCHEQUEPRINT], true)
                    }).OrderBy(x => x.cCheque).ToList();
                }
            }
            return lstDetails;
        }
        /// <summary>
        /// Maps every row to a full PaymentDetailsSC. It stamps each one with the same total, the
        /// same status from p_error, and a group key built from the criteria object. Unguarded
        /// columns such as CHEQUENO must exist, or mapping throws.
        /// </summary>
        public List<PaymentDetailsSC> FillChequeDetails111(DataTable dt, PaymentDetailsSC _PaymentDetailsSC, string p_error, long tnTotalrecordstoexport)
        {
            List<PaymentDetailsSC> lstDetails = new List<PaymentDetailsSC>();
            if (dt != null && dt.Rows.Count > 0)
            {
                lstDetails = dt.Rows.Cast<DataRow>().Select(x => new PaymentDetailsSC()
                {
                    tnTotalrecordstoexport = tnTotalrecordstoexport,
                    GroupByFeild = (_PaymentDetailsSC.OOWNCODE).Trim() + "-" + (_PaymentDetailsSC.CACCEPTEDMODE).Trim() + "-" + (_PaymentDetailsSC.CEXPORTCRITERIA),
                    DTRANSACTIONDATE = DateTime.ParseExact(bllBase.DateTime(x["TRANSACTIONDATE"]).ToString("dd-MM-yyyy"), "dd-MM-yyyy", new System.Globalization.CultureInfo("en-US")),
                    CVOUCHERNUMBER = bllBase.String(x["cVoucherNumber"], true),
                    CCHEQUENO = bllBase.String(x["CHEQUENO"], true),
                    NENTRYORDER = bllBase.Int32(x["NENTRYORDER"]),
                    CACCOUNTCODE = bllBase.String(x["ACCOUNTCODE"], true),
                    CACCOUNTNAME = bllBase.String(x["ACCOUNTNAME"], true),
                    CMICRBANKCODE = bllBase.String(x["MICRBANKCODE"], true),
                    CTERMCODE = bllBase.String(x["LOCATIONCODE"], true),
                    CFAMILY = bllBase.String(x["FAMILY"], true),
                    CSUBCODE = dt.Columns.Contains("SUBCODE") ? (bllBase.String(x["SUBCODE"], true) ?? "") : "",
                    CSUBFAMILY = bllBase.String(x["SUBFAMILY"], true),
                    CMAINBANKNUMBER = bllBase.String(x["MAINBANKNUMBER"], true),
                    cbankaccounttype = dt.Columns.Contains("BankAccountTypeId") ? bllBase.String(x["BankAccountTypeId"], true) : "",
                    CDEALERCODE = bllBase.String(x["DEALERCODE"], true),
                    CTEAMLEADER = bllBase.String(x["TEAMLEADER"], true),
                    CINTRODUCERCODE = bllBase.String(x["INTRODUCINGCODE"], true),
                    CRELATIONSHIPCODE = bllBase.String(x["RELATIONSHIPCODE"], true),
                    CBANKCLIENTCODE = bllBase.String(x["BankClientcode"], true),
                    CBANKNAME = bllBase.String(x["BANKNAME"], true),
                    CBRANCHCODE = bllBase.String(x["BRANCHCODE"], true),
                    CBRANCHNAME = bllBase.String(x["BRANCHNAME"], true),
                    CACCOUNTNUMBER = bllBase.String(x["ACCOUNTNUMBER"], true),
                    CCHEQUEPRINTNAME = string.IsNullOrEmpty(bllBase.String(x["CHEQUEPRINTNAME"], true)) ? bllBase.String(x["ACCOUNTNAME"], true) : bllBase.String(x["CHEQUEPRINTNAME"], true),
                    CCLIENTADDRESS1 = bllBase.String(x["ADDRESS1"], true),
                    CCLIENTADDRESS2 = bllBase.String(x["ADDRESS2"], true),
                    CCLIENTADDRESS3 = bllBase.String(x["ADDRESS3"], true),
                    CPREFIX = bllBase.String(x["TITLE"], true),
                    CCITY = bllBase.String(x["CITY"], true),
                    NPINCODE = bllBase.Int32(x["PINCODE"]),
                    CSTATE = bllBase.String(x["STATE"], true),
                    CCOUNTRY = bllBase.String(x["COUNTRY"], true),
                    CRTGSADDRESS = bllBase.String(x["RTGSADDRESS"], true),
                    CRTGSBRANCH = bllBase.String(x["RTGSBRANCH"], true),
                    CMAINBANKBRANCHCODE = BLLConverter.GetString(x, "MAINBRANCHCODE"),
                    CREFERREDBY = bllBase.String(x["REFERREDBY"], true),
                    CIFSCCODE = bllBase.String(x["IFSCCODE"], true),
                    CEMAILADDRESS = bllBase.String(x["EMAILADDRESS"], true),
                    CLOCATIONCODE = bllBase.String(x["TermCode"], true),
                    CLOCATIONNAME = bllBase.String(x["EPAYLOCATION"], true),
                    CREMOTEPRINTORPAYORDER = bllBase.String(x["REMOTEPRINTORPAYORDER"], true),
                    CEPAYPRINTLOCATION = bllBase.String(x["EPAYPRINTLOCATION"], true),
                    CDESCRIPT1 = bllBase.String(x["DESCRIPT1"], true),
                    CDESCRIPT2 = bllBase.String(x["DESCRIPT2"], true),
                    CDESCRIPT3 = bllBase.String(x["DESCRIPT3"], true),
                    CDESCRIPT4 = bllBase.String(x["DESCRIPT4"], true),
                    NUNIQUENUMBER = bllBase.Int32(x["NUNIQUENUMBER"]),
                    CBANKCODE = bllBase.String(x["BANKCODE"], true),
                    NDEBITAMOUNT = bllBase.Double(x["AMOUNT"]),
                    CCONTRA = bllBase.String(x["CONTRA"], true),
                    CACCEPTEDMODE = bllBase.String(x["CACCEPTEDMODE"], true),
                    NCASHBANKTYPE = bllBase.Int32(x["ICASHBANKTYPE"]),
                    CPRINTLOCATION = bllBase.String(x["PRINTMEDIA"], true),
                    CCORRADDRESS1 = bllBase.String(x["CORRADDRESS1"], true),
                    CCORRADDRESS2 = bllBase.String(x["CORRADDRESS2"], true),
                    CCORRADDRESS3 = bllBase.String(x["CORRADDRESS3"], true),
                    CCORRCITY = bllBase.String(x["CORRCITY"], true),
                    CCORRSTATE = bllBase.String(x["CORRSTATE"], true),
                    CCLIENTNAME = bllBase.String(x["CLIENTNAME"], true),
                    NCORRPINCODE = bllBase.Int32(x["CORRPINCODE"]),
                    CCORRCOUNTRY = bllBase.String(x["CORRCOUNTRY"], true),
                    ClientBankAcType = bllBase.String(x["CLIENTBANKACTYPE"], true),
                    CMAINCHEQUEPRINTNAME = bllBase.String(x["MAINCHEQUEPRINTNAME"], true),
                    cBankAccountCode = BLLConverter.GetString(x, "BankAccountCode"),
                    cBankProductcode = BLLConverter.GetString(x, "BankProductCode"),
                    Cregioncode = dt.Columns.Contains("CREGIONCODE") ? (bllBase.String(x["CREGIONCODE"], true) ?? "") : "",
                    Czonalcode = dt.Columns.Contains("CZONALCODE") ? (bllBase.String(x["CZONALCODE"], true) ?? "") : "",
                    Cregionname = dt.Columns.Contains("CREGIONNAME") ? (bllBase.String(x["CREGIONNAME"], true) ?? "") : "",
                    Czonalname = dt.Columns.Contains("CZONALNAME") ? (bllBase.String(x["CZONALNAME"], true) ?? "") : "",
                    Cfamilyname = dt.Columns.Contains("CFAMILYNAME") ? (bllBase.String(x["CFAMILYNAME"], true) ?? "") : "",
                    Csubfamilyname = dt.Columns.Contains("CSUBFAMILYNAME") ? (bllBase.String(x["CSUBFAMILYNAME"], true) ?? "") : "",
                    Cteamleadername = dt.Columns.Contains("CTEAMLEADERNAME") ? (bllBase.String(x["CTEAMLEADERNAME"], true) ?? "") : "",
                    Cintroducername = dt.Columns.Contains("CINTRODUCERNAME") ? (bllBase.String(x["CINTRODUCERNAME"], true) ?? "") : "",
                    Crelationshipname = dt.Columns.Contains("CRELATIONSHIPNAME") ? (bllBase.String(x["CRELATIONSHIPNAME"], true) ?? "") : "",
                    Cdealername = dt.Columns.Contains("CDEALERNAME") ? (bllBase.String(x["CDEALERNAME"], true) ?? "") : "",
                    Cnationalheadcode = dt.Columns.Contains("CNATIONALHEADCODE") ? bllBase.String(x["CNATIONALHEADCODE"], true) : "",
                    Cnationalheadname = dt.Columns.Contains("CNATIONALHEADNAME") ? bllBase.String(x["CNATIONALHEADNAME"], true) : "",
                    Cregionalheadcode = dt.Columns.Contains("CREGIONALHEADCODE") ? bllBase.String(x["CREGIONALHEADCODE"], true) : "",
                    Cregionalheadname = dt.Columns.Contains("CREGIONALHEADNAME") ? bllBase.String(x["CREGIONALHEADNAME"], true) : "",
                    Cregionalmanagercode = dt.Columns.Contains("CREGIONALMANAGERCODE") ? bllBase.String(x["CREGIONALMANAGERCODE"], true) : "",
                    Cregionalmanagername = dt.Columns.Contains("CREGIONALMANAGERNAME") ? bllBase.String(x["CREGIONALMANAGERNAME"], true) : "",
                    Careamanagercode = dt.Columns.Contains("CAREAMANAGERCODE") ? bllBase.String(x["CAREAMANAGERCODE"], true) : "",
                    Careamanagername = dt.Columns.Contains("CAREAMANAGERNAME") ? bllBase.String(x["CAREAMANAGERNAME"], true) : "",
                    Cbranchmanagercode = dt.Columns.Contains("CBRANCHMANAGERCODE") ? bllBase.String(x["CBRANCHMANAGERCODE"], true) : "",
                    Cbranchmanagername = dt.Columns.Contains("CBRANCHMANAGERNAME") ? bllBase.String(x["CBRANCHMANAGERNAME"], true) : "",
                    Cclusterheadcode = dt.Columns.Contains("CCLUSTERHEADCODE") ? bllBase.String(x["CCLUSTERHEADCODE"], true) : "",
                    Cclusterheadname = dt.Columns.Contains("CCLUSTERHEADNAME") ? bllBase.String(x["CCLUSTERHEADNAME"], true) : "",
                    Cteammanagercode = dt.Columns.Contains("CTEAMMANAGERCODE") ? bllBase.String(x["CTEAMMANAGERCODE"], true) : "",
                    Cteammanagername = dt.Columns.Contains("CTEAMMANAGERNAME") ? bllBase.String(x["CTEAMMANAGERNAME"], true) : "",
                    CMOBILE = dt.Columns.Contains("CMOBILE") ? bllBase.String(x["CMOBILE"], true) : "",
                    NTOKENNUMBER = dt.Columns.Contains("NTOKENNUMBER") ? bllBase.Int64(x["NTOKENNUMBER"]) : 0,
                    NISDNUMBER = dt.Columns.Contains("NISDNUMBER") ? bllBase.Int64(x["NISDNUMBER"]) : 0,
                    cPromoterflag = dt.Columns.Contains("cPromoterflag") ? bllBase.String(x["cPromoterflag"], true) : "",
                    CBANKPREFIX = dt.Columns.Contains("CBANKPREFIX") ? bllBase.String(x["CBANKPREFIX"], true) : "",
                    NNRICLIENT = dt.Columns.Contains("NNRICLIENT") ? bllBase.Int32(x["NNRICLIENT"]) : 0,
                    BankAcNumber = _PaymentDetailsSC.BankAcNumber,
                    FIBSACCT = _PaymentDetailsSC.FIBSACCT,
                    BankCity = _PaymentDetailsSC.BankCity,
                    CPRINTOUTLAYOUT = _PaymentDetailsSC.CPRINTOUTLAYOUT,
                    NPLAINCHEQUE = _PaymentDetailsSC.NPLAINCHEQUE,
                    NPRINTCLINAMENO = _PaymentDetailsSC.NPRINTCLINAMENO,
                    NPAUSE = _PaymentDetailsSC.NPAUSE,
                    NSTATE = _PaymentDetailsSC.NSTATE,
                    nleinumber = BLLConverter.GetInt64(x, "Nleinumber"),
                    CSTATUS = p_error,

                }).ToList();
            }
            return lstDetails;
        }
        /// <summary>
        /// Resolves a file name against the download folder and throws unless the result stays
        /// inside that folder. For example, with root D:\dl\ the folder prefix is D:\dl\, so a name
        /// like ..\x resolves to D:\x and is refused. The prefix test ignores case.
        /// </summary>
        private static string GetDownloadFilePath(string fileName)
        {
            string root = bllBase.getDownloadPath("");
            // Adding an underscore before GetFullPath and then taking the directory gives the
            // folder itself, whether or not the root ends with a separator.
            string baseDir = Path.GetDirectoryName(Path.GetFullPath(root + "_"));
            string fullPath = Path.GetFullPath(root + fileName);
            string basePrefix = baseDir.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            if (!fullPath.StartsWith(basePrefix, StringComparison.OrdinalIgnoreCase))
                throw new UnauthorizedAccessException("Invalid file name: " + fileName);
            return fullPath;
        }
        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal: a'b becomes
        /// a''b. Null is returned unchanged.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }
    }
}
