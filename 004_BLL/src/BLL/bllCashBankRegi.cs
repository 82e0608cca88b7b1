/*
 * Implements the business logic behind a cash/bank register. UpdateProcessGrid takes the register
 * rows picked on screen and turns each CR or CP code into a numbered, comma-delimited record. It
 * writes those records to download files, imports the files through DALPaymentImport, and then
 * runs update queries for every code it processed. The other public methods fetch register,
 * summary and lookup data through the DAL classes, map DataTable rows to model lists with the UDT_
 * helpers, and return the result as a Compressor package, an XML file or a print file packed with
 * ServerZip. Each method builds its own DAL objects from the stored user and disposes the register
 * DAL in its finally block.
 */
namespace BLL
{
    using DAL;
    using Model;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;

    /// <summary>
    /// Business-layer class for the cash/bank register screens. Each call creates short-lived
    /// dalCashBankRegi and dalLDClassLibrary instances, so no database state is kept between calls.
    /// The only state the class keeps is the user object given to the constructor.
    /// </summary>
    public class bllCashBankRegi : BllDisposable
    {
        /// <summary>
        /// User context handed to every DAL object this class creates. Firm number, financial year
        /// and company name are read from it when queries and report headers are built. The
        /// attribute only hides it in the debugger and does not change behaviour.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser CurrUserObj;

        /// <summary>
        /// Stores the caller's user object as given. Nothing is checked here, so a null user fails
        /// only when a method first reads a property from it or passes it on.
        /// </summary>
        public bllCashBankRegi(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Turns the selected register rows into journal import records. Rows whose JVNUMCHK starts
        /// with CR go to an XMV file and rows starting with CP go to an NXMV file. Both files are
        /// then imported and the processed codes are updated. On success it returns an empty string
        /// and sets LcFileNamePath to empty. If a row's series code is missing from the series
        /// master, it stops at once and returns that series code both as the result and in
        /// LcFileNamePath, and no import or update runs. Import failures are raised as exceptions.
        /// </summary>
        public string UpdateProcessGrid(List<GetCashBankDetail> selectItem, int BancrecoYN, int nchkEntNarr, string ccboCbcode, string loNarration1, string loNarration2, string loNarration3, string loNarration4, string NPRODUCTCODE, bool RevDtEntDt, List<getSeriesmaster> PickupSearies, out string LcFileNamePath)
        {
            // This register DAL instance exists only so the finally block can dispose it. The
            // update queries further down use a new instance for each code.
            dalCashBankRegi regi = new dalCashBankRegi(this.CurrUserObj);
            try
            {
                string lcMemoYN = "Memo";
                // selectItem must not be empty: FirstOrDefault would return null and reading
                // CBNAME would throw. Only the first row's name and date go into the audit text.
                string lcCashbankName = selectItem.FirstOrDefault<GetCashBankDetail>().CBNAME.Trim();
                string lcAuditFileWriteComma = ",";
                string lcAuditString = lcMemoYN + lcCashbankName + lcAuditFileWriteComma + selectItem.FirstOrDefault<GetCashBankDetail>().CB_DATE.ToString("dd/MM/yyyy");
                // An option-history entry is written before any row is processed. It stays in
                // place even if processing later fails or stops on an unknown series.
                new DAL.dalLDClassLibrary(this.CurrUserObj).OptionHistory("CashbankProcess", lcAuditString, 1160, "Insert", "", "", 0, true, 1);
                // These locals stay outside the row loop, so their values carry from one row to
                // the next. The two record strings grow with every matching row, and the last
                // lcCbNum is what the update loop after the loop uses.
                string lcContinueSeries = string.Empty;
                string loLastChqNo = string.Empty;
                string lcCbNum = null;
                string ExpSeries = string.Empty;
                string lcOppositeJVNUMCHK = string.Empty;
                int nChqYN = 1;
                int Continuseries = 0;
                string Dealercode = string.Empty;
                string HODcode = string.Empty;
                string lcdtNxmvString = string.Empty;
                string lcdtMainString = string.Empty;
                string lcXmvFilePath = string.Empty;
                string lcNxmvFilePath = string.Empty;
                string lcResult = string.Empty;
                List<string> autoreverse = new List<string>();
                // Directory settings passed to CopytoServer when the generated files are imported.
                Model.GetDirPath filebath = bllCommon.filedirectory(this.CurrUserObj);
                // Series master list used to check that each row's series code exists with the
                // required tag. A pickup series list can replace it within the loop.
                List<getSeriesmaster> getSeriesRows = bllCommon.FillgetSeriesmasterSC(new DAL.dalLDClassLibrary(this.CurrUserObj).getSeriesmaster(nChqYN, Continuseries, Dealercode, "", "", HODcode));
                foreach (GetCashBankDetail row in selectItem)
                {
                    // With BancrecoYN 0, lcCbNum gets a yyyyMMdd value, and that value later
                    // selects the ledger update path. With 1, it is null: the file field gets "*"
                    // and the other update query runs. Any other value leaves lcCbNum as the
                    // previous row set it.
                    if (BancrecoYN == 0)
                    {
                        // With RevDtEntDt set, the row's CBDATE text, held as dd/MM/yyyy, is cut
                        // into year, month and day and joined as yyyyMMdd. Otherwise today's date
                        // is used in the same form. For example, DD/MM/YYYY becomes YYYYMMDD.
                        lcCbNum = !RevDtEntDt ? DateTime.Now.ToString("yyyyMMdd") : (row.CBDATE.ToString().Substring(6, 4) + row.CBDATE.ToString().Substring(3, 2) + row.CBDATE.ToString().Substring(0, 2));
                    }
                    else if (BancrecoYN == 1)
                    {
                        lcCbNum = null;
                    }
                    // The series code is the five characters after the two-letter prefix, so
                    // JVNUMCHK must hold at least seven characters. For example, CR00123 gives
                    // 00123. Shorter codes, including empty ones, throw here.
                    string lcSeries = row.JVNUMCHK.Substring(2, 5);
                    // A caller-chosen pickup series overrides the code taken from the row, always
                    // using its first entry.
                    if (PickupSearies != null)
                    {
                        lcSeries = PickupSearies[0].SERIESCODE;
                    }
                    List<string> ApprovedList = new List<string>();
                    if (row.ChkGrdSelect)
                    {
                        ApprovedList.Add(row.CBNUMBER);
                    }
                    // Receipt codes (CR) become entries in the XMV file under a JV series. The
                    // file name uses today's date as ddMMyy plus the value of
                    // bllBase.getFileName().
                    if (row.JVNUMCHK.StartsWith("CR"))
                    {
                        ExpSeries = "XMVDWN" + DateTime.Today.ToString("ddMMyy") + bllBase.getFileName() + ".TXT";
                        // The row is marked with AUTOREVERSE "0", and its code is queued for the
                        // update loop that runs after both files are imported.
                        row.AUTOREVERSE = "0";
                        autoreverse.Add(row.JVNUMCHK);
                        // The series must exist in the current list with tag JV. If it does not,
                        // the method returns the series code so the caller can report it, and
                        // nothing has been imported at this point.
                        if (!getSeriesRows.Any<getSeriesmaster>(c => (c.SERIESCODE.Trim() == lcSeries.Trim()) && (c.SERIESTAG.Trim() == "JV")))
                        {
                            LcFileNamePath = lcSeries;
                            return LcFileNamePath;
                        }
                        if ((PickupSearies != null) || getSeriesRows.Any<getSeriesmaster>(c => (c.SERIESCODE.Trim() == lcSeries.Trim()) && (c.SERIESTAG.Trim() == "JV")))
                        {
                            if (PickupSearies != null)
                            {
                                // Replacing getSeriesRows with the pickup list affects this row's
                                // fallback number and the series checks for every later row, CR or
                                // CP.
                                getSeriesRows = PickupSearies;
                            }
                            string lcLastNo_Series = lcSeries;
                            string lcLastNo_ZTag = "JV";
                            string lcgetLastserieno = string.Empty;
                            // The query asks LD_SERIESLINK for the next number,
                            // max(LASTSERIESNO+1), for this firm, financial year, series and JV
                            // tag. Because of the GROUP BY, no matching link rows give an empty
                            // table rather than a row with 0. UDT_TO_GETLASTSERIES then returns
                            // null and the series master's number is used instead.
                            lcgetLastserieno = lcgetLastserieno + "select ifnull(max(LASTSERIESNO+1),0) NLASTSERIESNO   from LD_SERIESLINK  where FIRMNO=" + this.CurrUserObj.FirmNumber + " and ZFINYR=" + this.CurrUserObj.FinancialYear + " and COMPANYCODE='" + lcLastNo_Series + "' and ZTAG= '" + lcLastNo_ZTag + "' GROUP BY COMPANYCODE, ZTAG ";
                            Model.GetLastNo getLastSeries = this.UDT_TO_GETLASTSERIES(new DAL.dalLDClassLibrary(this.CurrUserObj).LD_DataTable(lcgetLastserieno, true));
                            if (getLastSeries != null)
                            {
                                lcContinueSeries = getLastSeries.NLASTSERIESNO.ToString();
                            }
                            else
                            {
                                lcContinueSeries = Convert.ToString(getSeriesRows.FirstOrDefault<getSeriesmaster>().LASTSERIESNO + 1.ToString());
                            }
                            // The voucher number is the tag, the series padded right to five
                            // characters, and the sequence padded left with zeros to seven digits.
                            // For example, series ABC with next number 42 gives "JVABC  0000042".
                            loLastChqNo = "JV" + lcSeries.PadRight(5) + lcContinueSeries.PadLeft(7, '0');
                            // Narration modes: nchkEntNarr 1 keeps the four narrations passed in.
                            // Mode 3 takes each non-blank narration from the row and otherwise
                            // keeps the current value, which may be the previous row's. Any other
                            // value builds a fixed first line around the row's code and clears the
                            // other three.
                            if (nchkEntNarr != 1)
                            {
                                if (nchkEntNarr != 3)
                                {
                                    loNarration1 = Reports.StringTable.Get(475351) + row.JVNUMCHK.Trim() + Reports.StringTable.Get(475384);
                                    loNarration2 = "";
                                    loNarration3 = "";
                                    loNarration4 = "";
                                }
                                else
                                {
                                    loNarration1 = !string.IsNullOrWhiteSpace(row.cNarration1) ? row.cNarration1 : loNarration1;
                                    loNarration2 = !string.IsNullOrWhiteSpace(row.cNarration2) ? row.cNarration2 : loNarration2;
                                    loNarration3 = !string.IsNullOrWhiteSpace(row.cNarration3) ? row.cNarration3 : loNarration3;
                                    loNarration4 = !string.IsNullOrWhiteSpace(row.cNarration4) ? row.cNarration4 : loNarration4;
                                }
                            }
                            // Appends one record with its fields separated by ",," and ending in
                            // ";" plus a newline. The date is the row's date when RevDtEntDt is
                            // set, otherwise today. The credit amount is written twice with the
                            // invariant culture and two decimals, so 1234.5 becomes "1234.50".
                            // lcCbNum is written as "*" when it is blank.
                            lcdtMainString = lcdtMainString + loLastChqNo + ",," + (RevDtEntDt ? row.CB_DATE.ToString("dd/MM/yyyy") : DateTime.Today.ToString("dd/MM/yyyy")) + ",," + ccboCbcode + ",," + row.EXCHANGE.Trim() + ",," + row.BRANCHCODE.Trim() + ",," + (!string.IsNullOrWhiteSpace(row.CHEQUE) ? ("" + row.CHEQUE) : "") + ",," + row.CREDIT.ToString("#########0.00", CultureInfo.InvariantCulture) + ",," + row.CBOOWNCODE.Trim() + ",," + row.CREDIT.ToString("#########0.00", CultureInfo.InvariantCulture) + ",," + loNarration1.ToString() + ",," + loNarration2.ToString() + ",," + loNarration3.ToString() + ",," + loNarration4.ToString() + ",," + (string.IsNullOrWhiteSpace(lcCbNum) ? "*" : lcCbNum.ToString()) + ",," + Convert.ToString(row.NPRODUCTCODE) + ",," + 0 + "," + 0 + Reports.StringTable.Get(475449) + row.Cutrnumber + "," + "0;" + "\n";
                        }
                        // The whole record string built so far is written to the same path each
                        // time a CR row is processed. The file ends up holding every CR record.
                        // StreamWriter writes it as UTF-8.
                        lcXmvFilePath = bllBase.getDownloadPath("", false) + ExpSeries;
                        using (StreamWriter outFile = new StreamWriter(lcXmvFilePath))
                        {
                            byte[] encodedText = Encoding.UTF8.GetBytes(lcdtMainString);
                            outFile.Write(lcdtMainString);
                        }
                    }
                    else if (row.JVNUMCHK.StartsWith("CP"))
                    {
                        // The NXMV file name is built the same way as the XMV name, with an N
                        // prefix.
                        lcOppositeJVNUMCHK = "NXMVDWN" + DateTime.Today.ToString("ddMMyy") + bllBase.getFileName() + ".TXT";
                        row.AUTOREVERSE = "0";
                        autoreverse.Add(row.JVNUMCHK);
                        // The series must exist in the current list with tag CP. If it does not,
                        // the method returns the series code and nothing is imported.
                        if (!getSeriesRows.Any<getSeriesmaster>(c => (c.SERIESCODE.Trim() == lcSeries.Trim()) && (c.SERIESTAG.Trim() == "CP")))
                        {
                            LcFileNamePath = lcSeries;
                            return LcFileNamePath;
                        }
                        if ((PickupSearies != null) || getSeriesRows.Any<getSeriesmaster>(c => (c.SERIESCODE.Trim() == lcSeries.Trim()) && (c.SERIESTAG.Trim() == "CP")))
                        {
                            if (PickupSearies != null)
                            {
                                getSeriesRows = PickupSearies;
                            }
                            string lcLastNo_Series = lcSeries;
                            string lcLastNo_ZTag = "CP";
                            string lcgetLastserieno = string.Empty;
                            // This is the same next-number query as for CR rows, but filtered on
                            // the CP tag.
                            lcgetLastserieno = lcgetLastserieno + "select ifnull(max(LASTSERIESNO+1),0) NLASTSERIESNO   from LD_SERIESLINK  where FIRMNO=" + this.CurrUserObj.FirmNumber + " and ZFINYR=" + this.CurrUserObj.FinancialYear + " and COMPANYCODE='" + lcLastNo_Series + "' and ZTAG= '" + lcLastNo_ZTag + "' GROUP BY COMPANYCODE, ZTAG ";
                            Model.GetLastNo getLastSeries = this.UDT_TO_GETLASTSERIES(new DAL.dalLDClassLibrary(this.CurrUserObj).LD_DataTable(lcgetLastserieno, true));
                            if (getLastSeries != null)
                            {
                                lcContinueSeries = getLastSeries.NLASTSERIESNO.ToString();
                            }
                            else
                            {
                                lcContinueSeries = Convert.ToString(getSeriesRows.FirstOrDefault<getSeriesmaster>().LASTSERIESNO + 1.ToString());
                            }
                            // For example, series ABC with next number 7 gives "CPABC  0000007".
                            loLastChqNo = "CP" + lcSeries.PadRight(5) + lcContinueSeries.PadLeft(7, '0');
                            if (nchkEntNarr != 1)
                            {
                                if (nchkEntNarr != 3)
                                {
                                    // In the default narration mode, CP records also carry the
                                    // cheque number after a fixed text on the second narration
                                    // line.
                                    loNarration1 = Reports.StringTable.Get(475492) + row.JVNUMCHK.Trim() + Reports.StringTable.Get(475384);
                                    loNarration2 = Reports.StringTable.Get(475525) + row.CHEQUE;
                                    loNarration3 = "";
                                    loNarration4 = "";
                                }
                                else
                                {
                                    loNarration1 = !string.IsNullOrWhiteSpace(row.cNarration1) ? row.cNarration1 : loNarration1;
                                    loNarration2 = !string.IsNullOrWhiteSpace(row.cNarration2) ? row.cNarration2 : loNarration2;
                                    loNarration3 = !string.IsNullOrWhiteSpace(row.cNarration3) ? row.cNarration3 : loNarration3;
                                    loNarration4 = !string.IsNullOrWhiteSpace(row.cNarration4) ? row.cNarration4 : loNarration4;
                                }
                            }
                            // Same layout as the CR record, but with the debit amount. The cheque
                            // field is written without a blank check. The record has a different
                            // run of empty fields before the Cutrnumber value and ends with ",,0;"
                            // and a newline.
                            lcdtNxmvString = lcdtNxmvString + loLastChqNo + ",," + (RevDtEntDt ? row.CB_DATE.ToString("dd/MM/yyyy") : DateTime.Today.ToString("dd/MM/yyyy")) + ",," + ccboCbcode + ",," + row.EXCHANGE.Trim() + ",," + row.BRANCHCODE.Trim() + ",," + "" + row.CHEQUE + "" + ",," + row.DEBIT.ToString("#########0.00", CultureInfo.InvariantCulture) + ",," + row.CBOOWNCODE.Trim() + ",," + row.DEBIT.ToString("#########0.00", CultureInfo.InvariantCulture) + ",," + loNarration1.ToString() + ",," + loNarration2.ToString() + ",," + loNarration3.ToString() + ",," + loNarration4.ToString() + ",," + (string.IsNullOrWhiteSpace(lcCbNum) ? "*" : lcCbNum.ToString()) + ",," + Convert.ToString(row.NPRODUCTCODE) + ",," + ",,," + row.Cutrnumber + ",,0;" + "\n";
                        }
                        lcNxmvFilePath = bllBase.getDownloadPath("", false) + lcOppositeJVNUMCHK;
                        // Like the XMV file, the NXMV file is rewritten with everything gathered
                        // so far on each CP row.
                        using (StreamWriter outFile = new StreamWriter(lcNxmvFilePath))
                        {
                            byte[] encodedText = Encoding.UTF8.GetBytes(lcdtNxmvString);
                            outFile.Write(lcdtNxmvString);
                        }
                    }
                    else if (row.JVNUMCHK == string.Empty)
                    {
                        throw new Exception("Please Entry Proper Code in Excel Sheet Ex:(CR001/CP002 )");
                    }
                }
                // If neither file name was set, this empty table has no rows and the status check
                // below finds nothing.
                DataTable LODTExport = new DataTable();
                // The XMV file is imported first, then the NXMV file. When both exist, LODTExport
                // ends up holding the result of the NXMV import, because that assignment comes
                // second.
                if (!string.IsNullOrWhiteSpace(ExpSeries))
                {
                    int loMaxID = 0;
                    LODTExport = new DALPaymentImport(this.CurrUserObj).CopytoServer(ExpSeries, filebath, "XMV", out loMaxID, bllBase.getDownloadPath("", false) + ExpSeries, null, "", "", "");
                }
                if (!string.IsNullOrWhiteSpace(lcOppositeJVNUMCHK))
                {
                    int loMaxID = 0;
                    LODTExport = new DALPaymentImport(this.CurrUserObj).CopytoServer(lcOppositeJVNUMCHK, filebath, "NXMV", out loMaxID, bllBase.getDownloadPath("", false) + lcOppositeJVNUMCHK, null, "", "", "");
                }
                // Rows whose UploadStatus (a short) is 0 count as failed imports. The first failed
                // row's ResultDescription becomes the exception message. The exception goes to the
                // catch block, which logs it and rethrows.
                IEnumerable<DataRow> result = from importResult in LODTExport.AsEnumerable()
                                              where importResult.Field<short>("UploadStatus") == 0
                                              select importResult;
                if ((result != null) && (result.Count<DataRow>() > 0))
                {
                    DataTable errTable = (from importResult in LODTExport.AsEnumerable()
                                          where importResult.Field<short>("UploadStatus") == 0
                                          select importResult).CopyToDataTable<DataRow>();
                    if ((errTable != null) && (errTable.Rows.Count > 0))
                    {
                        throw new Exception(errTable.Rows[0]["ResultDescription"].ToString());
                    }
                }
                // Runs the update queries for each code that was turned into a record. When
                // lcCbNum is non-null, the receipt/payment main and ledger queries are built with
                // that number. Otherwise the else-part query is used. lcCbNum here is the value
                // set for the last row processed.
                foreach (string row in autoreverse)
                {
                    DAL.dalCashBankRegi objBank = new DAL.dalCashBankRegi(this.CurrUserObj);
                    if (lcCbNum != null)
                    {
                        // The DAL only returns the SQL text here. LD_DataTable runs it, and the
                        // returned tables are not read afterwards.
                        string cashrpparamainquery = objBank.UpdateCashrpmainLedger(lcCbNum, row);
                        string laerquery = objBank.UpdateLager(lcCbNum, row);
                        DataTable lodtcashrpparam = new DAL.dalLDClassLibrary(this.CurrUserObj).LD_DataTable(cashrpparamainquery, true);
                        DataTable lodtlger = new DAL.dalLDClassLibrary(this.CurrUserObj).LD_DataTable(laerquery, true);
                        continue;
                    }
                    string cashppmainquery = objBank.UpdateCashpmainElsePart(row);
                    DataTable lodtcashppmain = new DAL.dalLDClassLibrary(this.CurrUserObj).LD_DataTable(cashppmainquery, true);
                }
                // Reaching this point means every row passed the series check and the import
                // reported no failed rows, so both results are empty.
                LcFileNamePath = "";
                return lcResult;
            }
            catch (Exception ex)
            {
                // Logs the message and stack trace under the "Process Match Grid" heading before
                // rethrowing.
                bllBase.WriteLog("Process Match Grid", ex.Message + "   " + ex.StackTrace, "SaveFiles", true, true);
                throw ex;
            }
            finally
            {
                // Runs on every exit path, including the early return for an unknown series.
                regi.Dispose();
                regi = null;
            }
        }

        /// <summary>
        /// Returns a fixed text. It does no lookup.
        /// </summary>
        public string DirPath()
        {
            return "DirPath";
        }

        /// <summary>
        /// Wraps the first cell of the first row as the directory path. An empty table throws an
        /// index error here, so the caller must supply at least one row.
        /// </summary>
        private Model.GetDirPath UDT_TO_GETDIRECTORYPATH(DataTable otbl)
        {
            Model.GetDirPath objGetDirectoryPath = new Model.GetDirPath {
                DirPath = otbl.Rows[0][0].ToString()
            };
            return objGetDirectoryPath;
        }

        /// <summary>
        /// Maps the next-series query result. Returns null when the table has no rows, which is how
        /// UpdateProcessGrid knows to fall back to the series master. Otherwise it returns the
        /// first cell as text.
        /// </summary>
        private Model.GetLastNo UDT_TO_GETLASTSERIES(DataTable otbl)
        {
            if (otbl.Rows.Count == 0)
            {
                return null;
            }
            Model.GetLastNo objgetlastsereis = new Model.GetLastNo {
                NLASTSERIESNO = otbl.Rows[0][0].ToString()
            };
            return objgetlastsereis;
        }

        /// <summary>
        /// Loads register detail for one or more cash/bank codes and a date range. Fixed ledger
        /// settings are passed to the DAL: voucher type 0, option 3, method "LEDGER", and blank
        /// bank filters. It writes an audit entry and converts Tables[1] into detail rows and
        /// Tables[0] into opening-balance rows. The returned Compressor package holds those two
        /// lists in that order. The full data set, plus the detail list as Table2, is also written
        /// to XML under a new GUID name, and that name is returned in p_OutputType.
        /// </summary>
        public Model.clsZipFile getcashbankdetails(string tcCashbankcode, DateTime tdStartdate, DateTime tdEnddate, int tnParticularexchange, string tcExchangecode, int tnEntirebranch, string tcBranchcode, int tnProductcode, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, out string p_OutputType, string p_XmlFileName, string lcDosFileName, int tnCopies, string ctxtFileName, int tncopgReportoutput, string PreFinancialYear)
        {
            DataSet loFormDS = null;
            int nVoucherType = 0;
            int nVoucherOption = 3;
            int tnBankRecoCopm = 0;
            string TcMethord = "LEDGER";
            string branchBankAccNos = string.Empty;
            string productBankAcno = string.Empty;
            string bankName = string.Empty;
            int nEntirBank = 0;
            string valaccno = string.Empty;
            string Fetchraisefund = string.Empty;
            string pfetchraisedfund = string.Empty;
            dalCashBankRegi objBank = null;
            objBank = new dalCashBankRegi(this.CurrUserObj);
            try
            {
                string[] achfArray = tcCashbankcode.Split(new string[] { "," }, StringSplitOptions.None);
                // The DAL returns a DataSet. Table 0 holds opening balances and table 1 holds
                // register rows. tncopgReportoutput later chooses how table 1 is mapped and
                // sorted.
                loFormDS = objBank.getcashbankdetails(tcCashbankcode, tdStartdate, tdEnddate, nVoucherType, nVoucherOption, tnBankRecoCopm, TcMethord, branchBankAccNos, productBankAcno, bankName, nEntirBank, valaccno, Fetchraisefund, tnParticularexchange, tcExchangecode, tnEntirebranch, tcBranchcode, tnProductcode, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, p_XmlFileName, lcDosFileName, tnCopies, ctxtFileName, PreFinancialYear);
                string lcMemoString = "Memo" + tcCashbankcode.Trim() + ",Start Date : " + tdStartdate.ToString("dd/MM/yyyy") + ",End date : " + tdEnddate.ToString("dd/MM/yyyy");
                new DAL.dalLDClassLibrary(this.CurrUserObj).OptionHistory("CashbankProcess", lcMemoString, 1160, "Insert", "", "", 0, true, 1);
                // With tncopgReportoutput 1 the detail list is ordered by JVNUMCHK. Otherwise it
                // keeps the DAL's row order.
                List<Model.GetCashBankDetail> ListdtCashbank = UDT_GETCASHBANKLIST(loFormDS.Tables[1], tncopgReportoutput);
                List<Model.GetCashBankDetail1> ListdtCashbank1 = UDT_GETCASHBANKLIST1(loFormDS.Tables[0]);
                List<Model.ListContainer> mutiplezipcontainer = new List<Model.ListContainer>();
                mutiplezipcontainer = Compressor.AddCollection(new byte[][] { Compressor.ExeByte<List<Model.GetCashBankDetail>>(ListdtCashbank, ""), Compressor.ExeByte<List<Model.GetCashBankDetail1>>(ListdtCashbank1, "") });
                if (loFormDS != null)
                {
                    // Fills VdebitXml with a display amount and side marker. For example, a VDEBIT
                    // of 1500 gives "1500.00|Dr". When both sides are positive, the credit text is
                    // written second and wins.
                    for (int iCount = 0; iCount <= (ListdtCashbank.Count - 1); iCount++)
                    {
                        if (ListdtCashbank[iCount].VDEBIT > 0)
                        {
                            ListdtCashbank[iCount].VdebitXml = ListdtCashbank[iCount].VDEBIT.ToString("########0.00", CultureInfo.InvariantCulture) + "|Dr";
                        }
                        if (ListdtCashbank[iCount].VCREDIT > 0)
                        {
                            ListdtCashbank[iCount].VdebitXml = ListdtCashbank[iCount].VCREDIT.ToString("########0.00", CultureInfo.InvariantCulture) + "|Cr";
                        }
                    }
                    string xmlFilename = Guid.NewGuid().ToString();
                    // The detail list, including the VdebitXml text just set, is added to the data
                    // set as Table2 so the XML file carries it next to the DAL's own tables.
                    DataTable lodatatable = ToDataTable(ListdtCashbank);
                    lodatatable.TableName = "Table2";
                    loFormDS.Tables.Add(lodatatable);
                    XmlFileWriter.DataSetToXml(loFormDS, xmlFilename);
                    p_OutputType = xmlFilename;
                    // The XML file name is the GUID set just above. The package returned is the
                    // one built from the two lists before the loop.
                    return Compressor.Execute<List<Model.ListContainer>>(mutiplezipcontainer, true, false, "");
                }
                p_OutputType = "";
                return Compressor.Execute<List<Model.ListContainer>>(mutiplezipcontainer, true, false, "");
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                objBank.Dispose();
                objBank = null;
            }
        }

        /// <summary>
        /// Builds a DataTable with one column per public property of GetCashBankDetail, in
        /// descriptor order, typed by the property. It adds one row per item. An empty list gives a
        /// table with columns but no rows. The values array is reused for each row because Rows.Add
        /// copies the values into the new row.
        /// </summary>
        public DataTable ToDataTable(IList<Model.GetCashBankDetail> data)
        {
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(typeof(Model.GetCashBankDetail));
            DataTable table = new DataTable();
            for (int i = 0; i < props.Count; i++)
            {
                PropertyDescriptor prop = props[i];
                table.Columns.Add(prop.Name, prop.PropertyType);
            }
            object[] values = new object[props.Count];
            foreach (Model.GetCashBankDetail item in data)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    values[i] = props[i].GetValue(item);
                }
                table.Rows.Add(values);
            }
            return table;
        }

        /// <summary>
        /// Maps register rows to GetCashBankDetail. Core columns such as VOUCHERDATE, VOUCHERNO,
        /// chqno, JVNUMCHK and the amount columns are read directly, so a table missing one of them
        /// throws. Optional columns are read only when Columns.Contains finds them and otherwise
        /// default to "", 0 or false.
        /// </summary>
        private List<Model.GetCashBankDetail> UDT_GETCASHBANKLIST(DataTable otbl, int loout)
        {
            List<Model.GetCashBankDetail> loGetCashBankList = null;
            // The current thread culture drives the case changes: codes become upper case and
            // narration headings become title case. The output can differ between server cultures.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            TextInfo textInfo = culture.TextInfo;
            try
            {
                // Mode 1 sorts the list by JVNUMCHK and leaves nEntrytype unset. Other modes keep
                // the table order and also fill nEntrytype from NREALGNARM when that column is
                // present.
                if (loout == 1)
                {
                    // CBDATE keeps the voucher date as dd/MM/yyyy text, or "" when blank. This is
                    // the text UpdateProcessGrid later cuts into yyyyMMdd. IsImage is true only
                    // when an isimage column holds "1". When the DEXPORTEDON column is missing, a
                    // fixed default date is used.
                    loGetCashBankList = ((from DataRow row in otbl.Rows
                                          select new Model.GetCashBankDetail { CB_DATE = bllBase.DateTime(row["VOUCHERDATE"]), CBDATE = (bllBase.String(row["VOUCHERDATE"], true) != "") ? Convert.ToDateTime(row["VOUCHERDATE"]).ToString("dd/MM/yyyy") : "", CBNUMBER = bllBase.String(row["VOUCHERNO"], true), CHEQUE = bllBase.String(row["chqno"], true), CACCEPTEDMODE = otbl.Columns.Contains("MODEACCEPTED") ? bllBase.String(row["MODEACCEPTED"], true) : "", CBOOWNCODE = textInfo.ToUpper(textInfo.ToLower(bllBase.String(row["cbOwnCode"], true))), CBNAME = otbl.Columns.Contains("CLIENTCODE") ? textInfo.ToUpper(textInfo.ToLower(bllBase.String(row["CLIENTCODE"], true))) : "", CBDESC1 = textInfo.ToTitleCase(textInfo.ToLower(bllBase.String(row["cbNarHed"], true))), CBDESC2 = textInfo.ToTitleCase(textInfo.ToLower(bllBase.String(row["cbNarHed1"], true))), CBDESC3 = textInfo.ToTitleCase(textInfo.ToLower(bllBase.String(row["cbNarHed2"], true))), CBDESC4 = textInfo.ToTitleCase(textInfo.ToLower(bllBase.String(row["cbNarHed3"], true))), JVNUMCHK = bllBase.String(row["JVNUMCHK"], true), AUTOREVERSE = bllBase.String(row["NAUTOREVIND"], true), BRANCHCODE = bllBase.String(row["BRANCHCODE"], true), EXCHANGE = bllBase.String(row["EXCHANGE"], true), CREDIT = bllBase.Double(row["CREDIT"]), DEBIT = bllBase.Double(row["DEBIT"]), VDEBIT = bllBase.Double(row["VDEBIT"]), VCREDIT = bllBase.Double(row["VCREDIT"]), RUNNING = bllBase.Double(row["RUNNING"]), BANKRECO = bllBase.Int32(row["NBANKRECO"]), CFAMILYCODE = bllBase.String(row["cFamilyCode"], true), CSUBCODE = bllBase.String(row["cSubCode"], true), CTERMINALCODE = bllBase.String(row["cTerminalCode"], true), CSUBFAMILY = bllBase.String(row["cSubFamily"], true), CDEALERCODE = bllBase.String(row["cDealerCode"], true), CTEAMLEADER = bllBase.String(row["cTeamLeader"], true), CINTRODUCERCODE = bllBase.String(row["cIntroducerCode"], true), CRELATIONSHIPCODE = bllBase.String(row["cRelationshipcode"], true), DESCRIPT = bllBase.String(row["DESCRIPT"], true), NPRODUCTCODE = bllBase.Int32(row["NPRODUCTCODE"]), CLASTMODIFIEDBY = bllBase.String(row["CunitName"], true), CENTRYCREATEDBY = bllBase.String(row["CENTRYCREATEDBY"], true), NCASHBANKTYPE = bllBase.Int32(row["NENTRYTYPE"]), Cregioncode = otbl.Columns.Contains("REGIONCODE") ? (bllBase.String(row["REGIONCODE"], true) ?? "") : "", Czonalcode = otbl.Columns.Contains("ZONECODE") ? (bllBase.String(row["ZONECODE"], true) ?? "") : "", Cregionname = otbl.Columns.Contains("REGIONNAME") ? (bllBase.String(row["REGIONNAME"], true) ?? "") : "", Czonalname = otbl.Columns.Contains("ZONALNAME") ? (bllBase.String(row["ZONALNAME"], true) ?? "") : "", Cbranchname = otbl.Columns.Contains("BRANCHNAME") ? (bllBase.String(row["BRANCHNAME"], true) ?? "") : "", Cfamilyname = otbl.Columns.Contains("FAMILYNAME") ? (bllBase.String(row["FAMILYNAME"], true) ?? "") : "", Csubfamilyname = otbl.Columns.Contains("SUBFAMILYNAME") ? (bllBase.String(row["SUBFAMILYNAME"], true) ?? "") : "", Cteamleadername = otbl.Columns.Contains("TEAMLEADERNAME") ? (bllBase.String(row["TEAMLEADERNAME"], true) ?? "") : "", Cintroducername = otbl.Columns.Contains("INTRODUCERNAME") ? (bllBase.String(row["INTRODUCERNAME"], true) ?? "") : "", Crelationshipname = otbl.Columns.Contains("RELATIONSHIPNAME") ? (bllBase.String(row["RELATIONSHIPNAME"], true) ?? "") : "", Cdealername = otbl.Columns.Contains("DEALERNAME") ? (bllBase.String(row["DEALERNAME"], true) ?? "") : "", Cnationalheadcode = otbl.Columns.Contains("HODCODE") ? bllBase.String(row["HODCODE"], true) : "", Cnationalheadname = otbl.Columns.Contains("HODNAME") ? bllBase.String(row["HODNAME"], true) : "", Cregionalheadcode = otbl.Columns.Contains("CRMCODE") ? bllBase.String(row["CRMCODE"], true) : "", Cregionalheadname = otbl.Columns.Contains("CRMNAME") ? bllBase.String(row["CRMNAME"], true) : "", Cregionalmanagercode = otbl.Columns.Contains("CZMCODE") ? bllBase.String(row["CZMCODE"], true) : "", Cregionalmanagername = otbl.Columns.Contains("CZMNAME") ? bllBase.String(row["CZMNAME"], true) : "", Careamanagercode = otbl.Columns.Contains("CAMCODE") ? bllBase.String(row["CAMCODE"], true) : "", Careamanagername = otbl.Columns.Contains("CAMNAME") ? bllBase.String(row["CAMNAME"], true) : "", Cbranchmanagercode = otbl.Columns.Contains("CBMCODE") ? bllBase.String(row["CBMCODE"], true) : "", Cbranchmanagername = otbl.Columns.Contains("CBMNAME") ? bllBase.String(row["CBMNAME"], true) : "", Cclusterheadcode = otbl.Columns.Contains("CCHCODE") ? bllBase.String(row["CCHCODE"], true) : "", Cclusterheadname = otbl.Columns.Contains("CCHNAME") ? bllBase.String(row["CCHNAME"], true) : "", Cteammanagercode = otbl.Columns.Contains("CTMCODE") ? bllBase.String(row["CTMCODE"], true) : "", Cteammanagername = otbl.Columns.Contains("CTMNAME") ? bllBase.String(row["CTMNAME"], true) : "", Cutrnumber = otbl.Columns.Contains("cutrnumber") ? bllBase.String(row["cutrnumber"], true) : "", CPURPOSE = otbl.Columns.Contains("CPURPOSE") ? bllBase.String(row["CPURPOSE"], true) : "", IsImage = (otbl.Columns.Contains("isimage") ? ((bllBase.String(row["isimage"], true) == "1") ? 1 : 0) : 0) != 0, CTRFBANKACCOUNTNUMBER = otbl.Columns.Contains("CTRFBANKACCOUNTNUMBER") ? bllBase.String(row["CTRFBANKACCOUNTNUMBER"], true) : "", CTRFBANKCODE = otbl.Columns.Contains("CTRFBANKCODE") ? bllBase.String(row["CTRFBANKCODE"], true) : "", CTRFBANKNAME = otbl.Columns.Contains("CTRFBANKNAME") ? bllBase.String(row["CTRFBANKNAME"], true) : "", NBATCHNUMBER = otbl.Columns.Contains("NBATCHNUMBER") ? bllBase.Double(row["NBATCHNUMBER"]) : 0, CEXPORTFILENAME = otbl.Columns.Contains("CEXPORTFILENAME") ? bllBase.String(row["CEXPORTFILENAME"], true) : "", CPAYMENTEXPORTEDBY = otbl.Columns.Contains("CPAYMENTEXPORTEDBY") ? bllBase.String(row["CPAYMENTEXPORTEDBY"], true) : "", DEXPORTEDON = otbl.Columns.Contains("DEXPORTEDON") ? ((bllBase.DateTime(row["DEXPORTEDON"]) == Convert.ToDateTime("1752-01-01")) ? Convert.ToDateTime("1752-01-01") : bllBase.DateTime(row["DEXPORTEDON"])) : Convert.ToDateTime("1752-01-01"), cBankrecotime = otbl.Columns.Contains("CREATEDON") ? bllBase.String(row["CREATEDON"], true) : "" }).OrderBy<Model.GetCashBankDetail, string>(item => item.JVNUMCHK)).ToList<Model.GetCashBankDetail>();
                }
                else
                {
                    loGetCashBankList = (from DataRow row in otbl.Rows
                                         select new Model.GetCashBankDetail { CB_DATE = bllBase.DateTime(row["VOUCHERDATE"]), CBDATE = (bllBase.String(row["VOUCHERDATE"], true) != "") ? Convert.ToDateTime(row["VOUCHERDATE"]).ToString("dd/MM/yyyy") : "", CBNUMBER = bllBase.String(row["VOUCHERNO"], true), CHEQUE = bllBase.String(row["chqno"], true), CACCEPTEDMODE = otbl.Columns.Contains("MODEACCEPTED") ? bllBase.String(row["MODEACCEPTED"], true) : "", CBOOWNCODE = textInfo.ToUpper(textInfo.ToLower(bllBase.String(row["cbOwnCode"], true))), CBNAME = otbl.Columns.Contains("CLIENTCODE") ? textInfo.ToUpper(textInfo.ToLower(bllBase.String(row["CLIENTCODE"], true))) : "", JVNUMCHK = bllBase.String(row["JVNUMCHK"], true), AUTOREVERSE = bllBase.String(row["NAUTOREVIND"], true), BRANCHCODE = bllBase.String(row["BRANCHCODE"], true), EXCHANGE = bllBase.String(row["EXCHANGE"], true), CREDIT = bllBase.Double(row["CREDIT"]), DEBIT = bllBase.Double(row["DEBIT"]), VDEBIT = bllBase.Double(row["VDEBIT"]), VCREDIT = bllBase.Double(row["VCREDIT"]), RUNNING = bllBase.Double(row["RUNNING"]), BANKRECO = bllBase.Int32(row["NBANKRECO"]), CFAMILYCODE = bllBase.String(row["cFamilyCode"], true), CSUBCODE = bllBase.String(row["cSubCode"], true), CTERMINALCODE = bllBase.String(row["cTerminalCode"], true), CSUBFAMILY = bllBase.String(row["cSubFamily"], true), CDEALERCODE = bllBase.String(row["cDealerCode"], true), CTEAMLEADER = bllBase.String(row["cTeamLeader"], true), CINTRODUCERCODE = bllBase.String(row["cIntroducerCode"], true), CRELATIONSHIPCODE = bllBase.String(row["cRelationshipcode"], true), DESCRIPT = bllBase.String(row["DESCRIPT"], true), NPRODUCTCODE = bllBase.Int32(row["NPRODUCTCODE"]), CBDESC1 = textInfo.ToTitleCase(textInfo.ToLower(bllBase.String(row["cbNarHed"], true))), CBDESC2 = textInfo.ToTitleCase(textInfo.ToLower(bllBase.String(row["cbNarHed1"], true))), CBDESC3 = textInfo.ToTitleCase(textInfo.ToLower(bllBase.String(row["cbNarHed2"], true))), CBDESC4 = textInfo.ToTitleCase(textInfo.ToLower(bllBase.String(row["cbNarHed3"], true))), CLASTMODIFIEDBY = bllBase.String(row["CunitName"], true), CENTRYCREATEDBY = bllBase.String(row["CENTRYCREATEDBY"], true), NCASHBANKTYPE = bllBase.Int32(row["NENTRYTYPE"]), Cregioncode = otbl.Columns.Contains("REGIONCODE") ? (bllBase.String(row["REGIONCODE"], true) ?? "") : "", Czonalcode = otbl.Columns.Contains("ZONECODE") ? (bllBase.String(row["ZONECODE"], true) ?? "") : "", Cregionname = otbl.Columns.Contains("REGIONNAME") ? (bllBase.String(row["REGIONNAME"], true) ?? "") : "", Czonalname = otbl.Columns.Contains("ZONALNAME") ? (bllBase.String(row["ZONALNAME"], true) ?? "") : "", Cbranchname = otbl.Columns.Contains("BRANCHNAME") ? (bllBase.String(row["BRANCHNAME"], true) ?? "") : "", Cfamilyname = otbl.Columns.Contains("FAMILYNAME") ? (bllBase.String(row["FAMILYNAME"], true) ?? "") : "", Csubfamilyname = otbl.Columns.Contains("SUBFAMILYNAME") ? (bllBase.String(row["SUBFAMILYNAME"], true) ?? "") : "", Cteamleadername = otbl.Columns.Contains("TEAMLEADERNAME") ? (bllBase.String(row["TEAMLEADERNAME"], true) ?? "") : "", Cintroducername = otbl.Columns.Contains("INTRODUCERNAME") ? (bllBase.String(row["INTRODUCERNAME"], true) ?? "") : "", Crelationshipname = otbl.Columns.Contains("RELATIONSHIPNAME") ? (bllBase.String(row["RELATIONSHIPNAME"], true) ?? "") : "", Cdealername = otbl.Columns.Contains("DEALERNAME") ? (bllBase.String(row["DEALERNAME"], true) ?? "") : "", Cnationalheadcode = otbl.Columns.Contains("HODCODE") ? bllBase.String(row["HODCODE"], true) : "", Cnationalheadname = otbl.Columns.Contains("HODNAME") ? bllBase.String(row["HODNAME"], true) : "", Cregionalheadcode = otbl.Columns.Contains("CRMCODE") ? bllBase.String(row["CRMCODE"], true) : "", Cregionalheadname = otbl.Columns.Contains("CRMNAME") ? bllBase.String(row["CRMNAME"], true) : "", Cregionalmanagercode = otbl.Columns.Contains("CZMCODE") ? bllBase.String(row["CZMCODE"], true) : "", Cregionalmanagername = otbl.Columns.Contains("CZMNAME") ? bllBase.String(row["CZMNAME"], true) : "", Careamanagercode = otbl.Columns.Contains("CAMCODE") ? bllBase.String(row["CAMCODE"], true) : "", Careamanagername = otbl.Columns.Contains("CAMNAME") ? bllBase.String(row["CAMNAME"], true) : "", Cbranchmanagercode = otbl.Columns.Contains("CBMCODE") ? bllBase.String(row["CBMCODE"], true) : "", Cbranchmanagername = otbl.Columns.Contains("CBMNAME") ? bllBase.String(row["CBMNAME"], true) : "", Cclusterheadcode = otbl.Columns.Contains("CCHCODE") ? bllBase.String(row["CCHCODE"], true) : "", Cclusterheadname = otbl.Columns.Contains("CCHNAME") ? bllBase.String(row["CCHNAME"], true) : "", Cteammanagercode = otbl.Columns.Contains("CTMCODE") ? bllBase.String(row["CTMCODE"], true) : "", Cteammanagername = otbl.Columns.Contains("CTMNAME") ? bllBase.String(row["CTMNAME"], true) : "", Cutrnumber = otbl.Columns.Contains("cutrnumber") ? bllBase.String(row["cutrnumber"], true) : "", CPURPOSE = otbl.Columns.Contains("CPURPOSE") ? bllBase.String(row["CPURPOSE"], true) : "", CTRFBANKACCOUNTNUMBER = otbl.Columns.Contains("CTRFBANKACCOUNTNUMBER") ? bllBase.String(row["CTRFBANKACCOUNTNUMBER"], true) : "", CTRFBANKCODE = otbl.Columns.Contains("CTRFBANKCODE") ? bllBase.String(row["CTRFBANKCODE"], true) : "", CTRFBANKNAME = otbl.Columns.Contains("CTRFBANKNAME") ? bllBase.String(row["CTRFBANKNAME"], true) : "", NBATCHNUMBER = otbl.Columns.Contains("NBATCHNUMBER") ? bllBase.Double(row["NBATCHNUMBER"]) : 0, CEXPORTFILENAME = otbl.Columns.Contains("CEXPORTFILENAME") ? bllBase.String(row["CEXPORTFILENAME"], true) : "", CPAYMENTEXPORTEDBY = otbl.Columns.Contains("CPAYMENTEXPORTEDBY") ? bllBase.String(row["CPAYMENTEXPORTEDBY"], true) : "", DEXPORTEDON = otbl.Columns.Contains("DEXPORTEDON") ? ((bllBase.DateTime(row["DEXPORTEDON"]) == Convert.ToDateTime("1752-01-01")) ? Convert.ToDateTime("1752-01-01") : bllBase.DateTime(row["DEXPORTEDON"])) : Convert.ToDateTime("1752-01-01"), nEntrytype = otbl.Columns.Contains("NREALGNARM") ? bllBase.Int64(row["NREALGNARM"]) : 0, cBankrecotime = otbl.Columns.Contains("CREATEDON") ? bllBase.String(row["CREATEDON"], true) : "" }).ToList<Model.GetCashBankDetail>();
                }
            }
            finally
            {
            }
            return loGetCashBankList;
        }

        /// <summary>
        /// Maps the opening-balance table. ORGANISATION becomes OOWNCODE and OPVALUE becomes
        /// FINOPEN. Both columns must exist.
        /// </summary>
        private List<Model.GetCashBankDetail1> UDT_GETCASHBANKLIST1(DataTable otbl)
        {
            List<Model.GetCashBankDetail1> loGetCashBankList1 = null;
            loGetCashBankList1 = (from DataRow row in otbl.Rows
                                  select new Model.GetCashBankDetail1 { OOWNCODE = bllBase.String(row["ORGANISATION"], true), FINOPEN = bllBase.Double(row["OPVALUE"]) }).ToList<Model.GetCashBankDetail1>();
            return loGetCashBankList1;
        }

        /// <summary>
        /// Produces the text (DOS) print file of the register for the given filters and returns it
        /// zipped. Returns null when the DAL finds no register rows. The header lines are filled
        /// from the filter arguments before the body is printed by CashBankDosPrint.Ledger.
        /// </summary>
        public Model.clsZipFile getcashbankDos(string tcCashbankcode, DateTime tdStartdate, DateTime tdEnddate, int tnParticularexchange, string tcExchangecode, string tcBranchcode, int tnProductcode, string p_OutputType, string p_XmlFileName, string lcDosFileName, int tnCopies, string tcCashbankName, int tncopgReportoutput, int tnEntireexchange, int tnEntirebranch, string CompanyName, int tnEntFirm, string Firmname, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, string tcproductDisp, string PreFinancialYear)
        {
            DataSet loFormDS = new DataSet();
            int nVoucherType = 0;
            int nVoucherOption = 3;
            int tnBankRecoCopm = 0;
            string TcMethord = "LEDGER";
            string branchBankAccNos = string.Empty;
            string productBankAcno = string.Empty;
            string bankName = string.Empty;
            int nEntirBank = 0;
            string valaccno = string.Empty;
            string Fetchraisefund = string.Empty;
            dalCashBankRegi objBank = null;
            objBank = new dalCashBankRegi(this.CurrUserObj);
            try
            {
                // This uses the same ledger settings as getcashbankdetails. tcCashbankName goes
                // into the DAL call in the position getcashbankdetails uses for its file-name
                // argument.
                loFormDS = objBank.getcashbankdetails(tcCashbankcode, tdStartdate, tdEnddate, nVoucherType, nVoucherOption, tnBankRecoCopm, TcMethord, branchBankAccNos, productBankAcno, bankName, nEntirBank, valaccno, Fetchraisefund, tnParticularexchange, tcExchangecode, tnEntirebranch, tcBranchcode, tnProductcode, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, p_XmlFileName, lcDosFileName, tnCopies, tcCashbankName, PreFinancialYear);
                // The output file is "CashBankRegi" when no name is given, otherwise the given
                // name plus ".prn". That same name is zipped and returned later.
                CashBankDosPrint.Ledger obLedgerDosPrint = new CashBankDosPrint.Ledger(this.CurrUserObj)
                {
                    gcSetUpRunDate = true,
                    gcSetUpRunTime = true,
                    tcReportselect = p_XmlFileName,
                    tcOutputfile = (lcDosFileName == "") ? "CashBankRegi" : (lcDosFileName + ".prn"),
                    tnTotcopies = tnCopies,
                    tcClientcode = tcCashbankcode,
                    tcClientName = tcCashbankName,
                    tnEntirebranch = tnEntirebranch,
                    tnEntireexchange = tnEntireexchange
                };
                // Header text lists the chosen branches. More than three comma-separated codes are
                // cut to the first three plus " Etc.,". For example, "B1,B2,B3,B4" prints " Branch
                // Code: B1,B2,B3 Etc.,". Flag 1 prints all branches. Other values leave tcBrCode
                // as the print object sets it.
                if (obLedgerDosPrint.tnEntirebranch == 0)
                {
                    string[] thBranch = tcBranchcode.Split(new char[] { ',' });
                    obLedgerDosPrint.tcBrCode = " Branch Code: " + ((thBranch.Count<string>() <= 3) ? tcBranchcode : (thBranch[0] + "," + thBranch[1] + "," + thBranch[2] + " Etc.,"));
                }
                else if (obLedgerDosPrint.tnEntirebranch == 1)
                {
                    obLedgerDosPrint.tcBrCode = " Branch Code: All Branch";
                }
                if (obLedgerDosPrint.tnEntireexchange == 0)
                {
                    // Exchange codes are split on semicolons, not commas. Beyond three, the header
                    // shows the first three plus " Etc.,".
                    string[] thExch = tcExchangecode.Split(new char[] { ';' });
                    obLedgerDosPrint.tcExchangecode = "Exchange Code: " + ((thExch.Count<string>() > 3) ? (thExch[0] + "," + thExch[1] + "," + thExch[2] + " Etc.,") : tcExchangecode);
                }
                else if (obLedgerDosPrint.tnEntireexchange == 1)
                {
                    obLedgerDosPrint.tcExchangecode = "Exchange Code: All Exchanges";
                }
                if (tnEntireZone == 0)
                {
                    // Zone and region filters follow the same three-item header rule, split on
                    // commas.
                    string[] thzoncode = tcZonefilter.Split(new char[] { ',' });
                    obLedgerDosPrint.tcZonecode = "Zone Code : " + ((thzoncode.Count<string>() > 3) ? (thzoncode[0] + "," + thzoncode[1] + "," + thzoncode[2] + " Etc.,") : tcZonefilter);
                }
                else if (tnEntireZone == 1)
                {
                    obLedgerDosPrint.tcZonecode = "Zone Code : All Zones";
                }
                if (tnEntireregion == 0)
                {
                    string[] thregioncode = tcRegionfilter.Split(new char[] { ',' });
                    obLedgerDosPrint.tcRegioncode = "Region Code : " + ((thregioncode.Count<string>() > 3) ? (thregioncode[0] + "," + thregioncode[1] + "," + thregioncode[2] + " Etc.,") : tcRegionfilter);
                }
                else if (tnEntireregion == 1)
                {
                    obLedgerDosPrint.tcRegioncode = "Region Code : All Region";
                }
                // Product code -1 means all products. Any other code prints the display text
                // passed in, not the number.
                if (tnProductcode == -1)
                {
                    obLedgerDosPrint.tcProductcode = "Product Code : All Products";
                }
                else if (tnProductcode != -1)
                {
                    obLedgerDosPrint.tcProductcode = "Product Code : " + tcproductDisp;
                }
                obLedgerDosPrint.gcFinancialyear = PreFinancialYear = PreFinancialYear;
                obLedgerDosPrint.gcFirmname = CompanyName;
                obLedgerDosPrint.tdStartdate = tdStartdate;
                obLedgerDosPrint.tdEnddate = tdEnddate;
                // Only register rows (table 1) trigger printing. Opening balances (table 0) go
                // along as the second argument. With tncopgReportoutput 1, rows are printed in
                // OrderId order through the default view.
                if (loFormDS.Tables[1].Rows.Count > 0)
                {
                    if (tncopgReportoutput == 1)
                    {
                        loFormDS.Tables[1].DefaultView.Sort = " OrderId";
                    }
                    obLedgerDosPrint.PrintBody(loFormDS.Tables[1].DefaultView.ToTable(), loFormDS.Tables[0]);
                    return ServerZip.fnZipData(obLedgerDosPrint.tcOutputfile);
                }
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                objBank.Dispose();
                objBank = null;
            }
        }

        /// <summary>
        /// Loads the lookup lists the register screen needs and returns them in one Compressor
        /// package of eleven lists in a fixed order. OptionName chooses what is filled:
        /// "FileUpload" loads sample-file fields and clients; "1" loads clients only; "" loads
        /// clients and every master list. Lists that are not loaded stay empty but still keep their
        /// position in the package.
        /// </summary>
        public Model.clsZipFile getCashBankRegi(int tnClientAngleselection, string OptionName, string tcPreFinYear)
        {
            int iFlag = 1;
            int FetchDocTypeBasic = 0;
            string lccoverhead = "";
            string FetchAddToken = "";
            string lcProScriptLike = "";
            string filePath = "CashBankHBP";
            string lcBranchExchangeFilter = "";
            List<Model.getClientlisttable> objClientListTable = new List<Model.getClientlisttable>();
            List<Model.GetBranchMaster> objGetBranchMaster = new List<Model.GetBranchMaster>();
            List<Model.getExchangemaster> objGetExchangemaster = new List<Model.getExchangemaster>();
            List<Model.GetProductMaster> objGetProductMaster = new List<Model.GetProductMaster>();
            List<Model.getNarrationmaster> objNarrationMaster = new List<Model.getNarrationmaster>();
            List<Model.GetZonalMaster> objZonalMaster = new List<Model.GetZonalMaster>();
            List<Model.GetRegionMaster> objRegionMaster = new List<Model.GetRegionMaster>();
            List<Model.GetFirmMaster> objFirmMaster = new List<Model.GetFirmMaster>();
            List<Model.getSeriesmaster> objSeriesMaster = new List<Model.getSeriesmaster>();
            List<Model.SampleFiles> objSampleFiles = new List<Model.SampleFiles>();
            List<Model.GetSetupParameters> objSetupParameters = new List<Model.GetSetupParameters>();
            if (OptionName == "FileUpload")
            {
                DataTable lodtSampleFile = new DAL.dalLDClassLibrary(this.CurrUserObj).getSampleFileFields("CashBankRegi");
                objSampleFiles = bllCommon.FillSampleFiles(lodtSampleFile);
            }
            // The client list is loaded for the default, "1" and "FileUpload" options, always with
            // the "CashBankRegi" form name and the "CashBankHBP" path text.
            if ((OptionName == "") || (OptionName == "1") || (OptionName == "FileUpload"))
            {
                objClientListTable = bllCommon.FillgetClientListTableSC(new DAL.dalLDClassLibrary(this.CurrUserObj).getClientlisttable(tnClientAngleselection, FetchDocTypeBasic, lccoverhead, FetchAddToken, "CashBankRegi", lcProScriptLike, filePath, tcPreFinYear));
            }
            if (OptionName == "")
            {
                objGetBranchMaster = bllCommon.FillGetBranchMasterSC(new DAL.dalLDClassLibrary(this.CurrUserObj).GetBranchMaster(iFlag, FetchDocTypeBasic, lccoverhead, lcBranchExchangeFilter, lcProScriptLike, filePath));
                // From here on, the exchange, product, narration, zonal and region lists are all
                // requested with flag 2. The branch list above used flag 1.
                iFlag = 2;
                DataSet lods = new DAL.dalLDClassLibrary(this.CurrUserObj).GetExchangeDetails(FetchDocTypeBasic, iFlag);
                objGetExchangemaster = bllCommon.FillgetExchangemasterSC(lods.Tables[0]);
                objGetProductMaster = bllCommon.FillGetProductMasterSC(new DAL.dalLDClassLibrary(this.CurrUserObj).GetProductMaster(iFlag, FetchDocTypeBasic, lccoverhead, lcBranchExchangeFilter, lcProScriptLike));
                objNarrationMaster = bllCommon.FillgetNarrationmasterSC(new DAL.dalLDClassLibrary(this.CurrUserObj).GetNarrationDetails(iFlag, FetchDocTypeBasic, lccoverhead, lcBranchExchangeFilter, lcProScriptLike, filePath));
                objZonalMaster = bllCommon.FillGetZonalMasterSC(new DAL.dalLDClassLibrary(this.CurrUserObj).GetZonalMaster(iFlag, FetchDocTypeBasic, lccoverhead, lcBranchExchangeFilter, lcProScriptLike));
                iFlag = 2;
                objRegionMaster = bllCommon.FillGetRegionMasterSC(new DAL.dalLDClassLibrary(this.CurrUserObj).GetRegionmaster(iFlag, FetchDocTypeBasic, lccoverhead, lcBranchExchangeFilter, lcProScriptLike));
                objFirmMaster = bllCommon.FillGetFirmMasterSC(new DAL.dalLDClassLibrary(this.CurrUserObj).GetFirmMaster(""));
                // The series master for this screen is fetched with type 2 and a fixed pair of
                // quoted codes as its filter list.
                lcBranchExchangeFilter = "'0203','0401'";
                int fnSeriesType = 2;
                DataTable lodtseries = new DAL.dalLDClassLibrary(this.CurrUserObj).getSeriesmaster(fnSeriesType, 0, lccoverhead, lcBranchExchangeFilter, "", "CashBankRegi");
                objSeriesMaster = bllCommon.FillgetSeriesmasterSC(lodtseries);
                DataTable odt = new DAL.dalLDClassLibrary(this.CurrUserObj).getFinancialyearlist(this.CurrUserObj.FirmNumber);
                objSetupParameters = bllCommon.FillGetFinancialyear(odt);
            }
            List<Model.ListContainer> mutiplezipcontainer = new List<Model.ListContainer>();
            // The order of this array fixes each list's slot in the package: clients, branches,
            // exchanges, products, narrations, zones, regions, firms, series, sample files, then
            // financial years.
            mutiplezipcontainer = Compressor.AddCollection(new byte[][] { Compressor.ExeByte<List<Model.getClientlisttable>>(objClientListTable, ""), Compressor.ExeByte<List<Model.GetBranchMaster>>(objGetBranchMaster, ""), Compressor.ExeByte<List<Model.getExchangemaster>>(objGetExchangemaster, ""), Compressor.ExeByte<List<Model.GetProductMaster>>(objGetProductMaster, ""), Compressor.ExeByte<List<Model.getNarrationmaster>>(objNarrationMaster, ""), Compressor.ExeByte<List<Model.GetZonalMaster>>(objZonalMaster, ""), Compressor.ExeByte<List<Model.GetRegionMaster>>(objRegionMaster, ""), Compressor.ExeByte<List<Model.GetFirmMaster>>(objFirmMaster, ""), Compressor.ExeByte<List<Model.getSeriesmaster>>(objSeriesMaster, ""), Compressor.ExeByte<List<Model.SampleFiles>>(objSampleFiles, ""), Compressor.ExeByte<List<Model.GetSetupParameters>>(objSetupParameters, "") });
            return Compressor.Execute<List<Model.ListContainer>>(mutiplezipcontainer, true, false, "");
        }

        /// <summary>
        /// Prints the bank summary as a text (DOS) file and returns it zipped. tcOption "Summary"
        /// asks the DAL for mode 1; any other value asks for mode 2 (detail). Each mode has its own
        /// list mapper and its own date-range heading. Returns null, with p_OutputType set to
        /// empty, when no rows come back.
        /// </summary>
        public Model.clsZipFile getCBankSummaryDos(string tcCashbankcode, DateTime tdStartdate, DateTime tdEnddate, int tnParticularexchange, string tcExchangecode, string tcBranchcode, int tnProductcode, string p_OutputType, string p_XmlFileName, string lcDosFileName, int tnCopies, string tcCashbankName, int tncopgReportoutput, int tnEntireexchange, int tnEntirebranch, string CompanyName, int tnEntFirm, string Firmname, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, string tcproductDisp, string tcOption)
        {
            int iFlag = 0;
            string HodFilter = string.Empty;
            string CzmFilter = string.Empty;
            string lccoverhead = "";
            DataSet pds = null;
            List<Model.ListContainer> mutiplezipcontainer = new List<Model.ListContainer>();
            DataTable ldt_CBankSmary = new DataTable();
            DataTable pdt = null;
            List<Model.GetCashBankDetail> objGetCashBankDetailTocalListContainer = new List<Model.GetCashBankDetail>();
            dalCashBankRegi objBank = new dalCashBankRegi(this.CurrUserObj);
            string ltManagerFilter = string.Empty;
            try
            {
                if (tcOption == "Summary")
                {
                    // This call passes an empty financial year, unlike getCBankSummary and
                    // getCashBankSummary, which pass PreFinancialYear.
                    ldt_CBankSmary = objBank.RefreshCBankSmary(tcCashbankcode, tdStartdate, tdEnddate, 1, iFlag, lccoverhead, tnParticularexchange, tcExchangecode, tnEntirebranch, tcBranchcode, tnProductcode, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, "");
                    objGetCashBankDetailTocalListContainer = UDT_CBANKSUMMARYDOSLIST(ldt_CBankSmary);
                    ltManagerFilter = "Between Date " + tdStartdate.ToString("dd/MM/yyyy") + " and " + tdEnddate.ToString("dd/MM/yyyy");
                }
                else
                {
                    ldt_CBankSmary = objBank.RefreshCBankSmary(tcCashbankcode, tdStartdate, tdEnddate, 2, iFlag, lccoverhead, tnParticularexchange, tcExchangecode, tnEntirebranch, tcBranchcode, tnProductcode, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, "");
                    objGetCashBankDetailTocalListContainer = UDT_CBANKSUMMARYDOSDTLLIST(ldt_CBankSmary);
                    ltManagerFilter = Reports.StringTable.Get(476354) + tdStartdate.ToString("dd/MM/yyyy") + " and " + tdEnddate.ToString("dd/MM/yyyy");
                }
                pdt = ldt_CBankSmary.DefaultView.ToTable();
                if (pdt.Rows.Count > 0)
                {
                    CBankSummaryDos obCBankSummaryDos = new CBankSummaryDos(this.CurrUserObj);
                    // Here the exchange header depends on tnParticularexchange, with 0 meaning
                    // listed codes and 1 meaning all. tnEntireexchange is not used.
                    if (tnParticularexchange == 0)
                    {
                        string[] tcexch = tcExchangecode.Split(new char[] { ';' });
                        obCBankSummaryDos.tcExchangecode = "Exchange Code: " + ((tcexch.Count<string>() > 3) ? (tcexch[0] + "," + tcexch[1] + "," + tcexch[2] + " Etc.,") : tcExchangecode);
                    }
                    else if (tnParticularexchange == 1)
                    {
                        obCBankSummaryDos.tcExchangecode = "Exchange Code: All Exchanges";
                    }
                    if (tnEntireZone == 0)
                    {
                        string[] thzoncode = tcZonefilter.Split(new char[] { ',' });
                        obCBankSummaryDos.tcZonecode = "Zone Code : " + ((thzoncode.Count<string>() > 3) ? (thzoncode[0] + "," + thzoncode[1] + "," + thzoncode[2] + " Etc.,") : tcZonefilter);
                    }
                    else if (tnEntireZone == 1)
                    {
                        obCBankSummaryDos.tcZonecode = "Zone Code : All Zones";
                    }
                    if (tnEntireregion == 0)
                    {
                        string[] thregioncode = tcRegionfilter.Split(new char[] { ',' });
                        obCBankSummaryDos.tcRegioncode = "Region Code : " + ((thregioncode.Count<string>() > 3) ? (thregioncode[0] + "," + thregioncode[1] + "," + thregioncode[2] + " Etc.,") : tcRegionfilter);
                    }
                    else if (tnEntireregion == 1)
                    {
                        obCBankSummaryDos.tcRegioncode = "Region Code : All Region";
                    }
                    if (tnProductcode == -1)
                    {
                        obCBankSummaryDos.tcProductcode = "Product Code : All Products";
                    }
                    else if (tnProductcode != -1)
                    {
                        obCBankSummaryDos.tcProductcode = "Product Code : " + tcproductDisp;
                    }
                    // Financial year and firm name are each set twice. The later lines win, so the
                    // header firm name comes from the current user's CompanyName rather than the
                    // CompanyName argument.
                    obCBankSummaryDos.gcFinancialyear = CurrUserObj.FinancialYear;
                    obCBankSummaryDos.gcFirmname = CompanyName;
                    obCBankSummaryDos.gcFinancialyear = CurrUserObj.FinancialYear;
                    obCBankSummaryDos.gcFirmname = CurrUserObj.CompanyName;
                    obCBankSummaryDos.lcDateFrom = ltManagerFilter;
                    bool llRunDate = true;
                    bool llRunTime = true;
                    obCBankSummaryDos.gcSetUpRunDate = llRunDate;
                    obCBankSummaryDos.gcSetUpRunTime = llRunTime;
                    obCBankSummaryDos.tcReportselect = p_XmlFileName;
                    // The default output name here is "CashBankRegi.Csm". A given name gets ".prn"
                    // added.
                    obCBankSummaryDos.tcOutputfile = (lcDosFileName == string.Empty) ? "CashBankRegi.Csm" : (lcDosFileName + ".prn");
                    obCBankSummaryDos.tnTotcopies = tnCopies;
                    obCBankSummaryDos.tcClientcode = tcCashbankcode;
                    obCBankSummaryDos.tcClientName = tcCashbankName;
                    // The print body receives both the raw summary table and the mapped list,
                    // together with the option, so it can tell the summary layout from the detail
                    // layout.
                    obCBankSummaryDos.PrintBody(ldt_CBankSmary, objGetCashBankDetailTocalListContainer, tcOption);
                    return ServerZip.fnZipData(obCBankSummaryDos.tcOutputfile);
                }
                p_OutputType = string.Empty;
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Disposes the DAL and clears the tables and lists on every exit path.
                // ldt_CBankSmary is passed to DisposeDataTable twice.
                objBank.Dispose();
                objBank = null;
                this.DisposeDataTable(ref ldt_CBankSmary);
                this.DisposeGenericList<Model.ListContainer>(ref mutiplezipcontainer);
                this.DisposeDataTable(ref ldt_CBankSmary);
                this.DisposeDataTable(ref pdt);
                this.DisposeGenericList<Model.GetCashBankDetail>(ref objGetCashBankDetailTocalListContainer);
            }
        }

        /// <summary>
        /// Maps detail-mode summary rows for the DOS print. Bank code and name are optional.
        /// vouchdate and the four amount columns must exist. The VCredit column is stored in
        /// RUNNING, not VCREDIT.
        /// </summary>
        private List<Model.GetCashBankDetail> UDT_CBANKSUMMARYDOSDTLLIST(DataTable otbl)
        {
            List<Model.GetCashBankDetail> objGetCashBankList = new List<Model.GetCashBankDetail>();
            objGetCashBankList = (from DataRow row in otbl.Rows
                                  select new Model.GetCashBankDetail { BANKCODE = otbl.Columns.Contains("Organisation") ? (bllBase.String(row["Organisation"], true) ?? "") : "", BANKNAME = otbl.Columns.Contains("OOwnName") ? (bllBase.String(row["OOwnName"], true) ?? "") : "", CB_DATE = bllBase.DateTime(row["vouchdate"]), CREDIT = bllBase.Double(row["Credit"]), DEBIT = bllBase.Double(row["Debit"]), VDEBIT = bllBase.Double(row["VDebit"]), RUNNING = bllBase.Double(row["VCredit"]) }).ToList<Model.GetCashBankDetail>();
            return objGetCashBankList;
        }

        /// <summary>
        /// Maps summary-mode rows for the DOS print. Two further optional columns, named by
        /// string-table entries, fill CACCEPTEDMODE and CBDATE. As in the detail mapper, VCredit
        /// goes into RUNNING.
        /// </summary>
        private List<Model.GetCashBankDetail> UDT_CBANKSUMMARYDOSLIST(DataTable otbl)
        {
            List<Model.GetCashBankDetail> objGetCashBankList = new List<Model.GetCashBankDetail>();
            objGetCashBankList = (from DataRow row in otbl.Rows
                                  select new Model.GetCashBankDetail { BANKCODE = otbl.Columns.Contains("Organisation") ? (bllBase.String(row["Organisation"], true) ?? "") : "", BANKNAME = otbl.Columns.Contains("OOwnName") ? (bllBase.String(row["OOwnName"], true) ?? "") : "", CACCEPTEDMODE = otbl.Columns.Contains(Reports.StringTable.Get(1181848)) ? (bllBase.String(row[Reports.StringTable.Get(1181848)], true) ?? "") : "", CBDATE = otbl.Columns.Contains(Reports.StringTable.Get(1053834)) ? (bllBase.String(row[Reports.StringTable.Get(1053834)], true) ?? "") : "", CREDIT = bllBase.Double(row["Credit"]), DEBIT = bllBase.Double(row["Debit"]), VDEBIT = bllBase.Double(row["VDebit"]), RUNNING = bllBase.Double(row["VCredit"]) }).ToList<Model.GetCashBankDetail>();
            return objGetCashBankList;
        }

        /// <summary>
        /// Maps the totals query used by getCBankSummary and getCashBankSummary. Here the
        /// string-table columns are read without a presence check and fill BRANCHCODE and CHEQUE.
        /// VCredit keeps its own VCREDIT field.
        /// </summary>
        private List<Model.GetCashBankDetail> UDT_CBANKSUMMARYTOLALLIST(DataTable otbl)
        {
            List<Model.GetCashBankDetail> objGetCashBankList = new List<Model.GetCashBankDetail>();
            objGetCashBankList = (from DataRow row in otbl.Rows
                                  select new Model.GetCashBankDetail { BANKCODE = otbl.Columns.Contains("Organisation") ? bllBase.String(row["Organisation"], true) : string.Empty, BANKNAME = otbl.Columns.Contains("OOwnName") ? bllBase.String(row["OOwnName"], true) : string.Empty, BRANCHCODE = bllBase.String(row[Reports.StringTable.Get(1053834)], true), CHEQUE = bllBase.String(row[Reports.StringTable.Get(1181848)], true), CREDIT = bllBase.Double(row["Credit"]), DEBIT = bllBase.Double(row["Debit"]), VDEBIT = bllBase.Double(row["VDebit"]), VCREDIT = bllBase.Double(row["VCredit"]) }).ToList<Model.GetCashBankDetail>();
            return objGetCashBankList;
        }

        /// <summary>
        /// Maps the per-date detail query. vouchdate is converted and written as dd/MM/yyyy text,
        /// so a missing or non-date value throws.
        /// </summary>
        private List<Model.GetCashBankDetail> UDT_CBANKSUMMARYDTLLIST(DataTable otbl)
        {
            List<Model.GetCashBankDetail> objGetCashBankList = new List<Model.GetCashBankDetail>();
            objGetCashBankList = (from DataRow row in otbl.Rows
                                  select new Model.GetCashBankDetail { BANKCODE = otbl.Columns.Contains("Organisation") ? bllBase.String(row["Organisation"], true) : string.Empty, BANKNAME = otbl.Columns.Contains("OOwnName") ? bllBase.String(row["OOwnName"], true) : string.Empty, CBDATE = Convert.ToDateTime(row["vouchdate"]).ToString("dd/MM/yyyy"), CREDIT = bllBase.Double(row["Credit"]), DEBIT = bllBase.Double(row["Debit"]), VDEBIT = bllBase.Double(row["VDebit"]), VCREDIT = bllBase.Double(row["VCredit"]) }).ToList<Model.GetCashBankDetail>();
            return objGetCashBankList;
        }

        /// <summary>
        /// Runs two summary queries for one bank, or for all banks when tcBankCode is empty. The
        /// first query returns totals, with mode 1 for one bank and 3 for all banks. The second
        /// returns per-date detail, with mode 2 for one bank and 4 for all banks. The result is one
        /// Compressor package holding totals first, then detail.
        /// </summary>
        public Model.clsZipFile getCBankSummary(string tcBankCode, DateTime tdStartDate, DateTime tdEndDate, int tnParticularexchange, string tcExchangecode, int tnEntirebranch, string tcBranchcode, int tnProductcode, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, string PreFinancialYear)
        {
            int nflag = 0;
            string HodFilter = string.Empty;
            string CzmFilter = string.Empty;
            string lccoverhead = "";
            List<Model.ListContainer> mutiplezipcontainer = new List<Model.ListContainer>();
            DataTable ldtsummary = null;
            List<Model.GetCashBankDetail> objGetCashBankDetailTocalListContainer = new List<Model.GetCashBankDetail>();
            dalCashBankRegi objBank = new dalCashBankRegi(this.CurrUserObj);
            int nEntireCbBank = 0;
            try
            {
                // An empty or null bank code selects the all-bank modes and writes an audit entry
                // with its own option number. A single bank writes a different number.
                if (string.IsNullOrEmpty(tcBankCode))
                {
                    nEntireCbBank = 3;
                    new DAL.dalLDClassLibrary(this.CurrUserObj).OptionHistory("ViewCbkSmary", "All Bank " + tcBankCode.Trim() + ",Start Date : " + tdStartDate.ToString("dd/MM/yyyy") + ",End date : " + tdEndDate.ToString("dd/MM/yyyy"), 0x3b0, "Insert", "", "", 0, true, 1);
                }
                else
                {
                    nEntireCbBank = 1;
                    new DAL.dalLDClassLibrary(this.CurrUserObj).OptionHistory("ViewCbkSmary", "Bank " + tcBankCode.Trim() + ",Start Date : " + tdStartDate.ToString("dd/MM/yyyy") + ",End date : " + tdEndDate.ToString("dd/MM/yyyy"), 0x3ae, "Insert", "", "", 0, true, 1);
                }
                ldtsummary = objBank.RefreshCBankSmary(tcBankCode, tdStartDate, tdEndDate, nEntireCbBank, nflag, lccoverhead, tnParticularexchange, tcExchangecode, tnEntirebranch, tcBranchcode, tnProductcode, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, PreFinancialYear);
                objGetCashBankDetailTocalListContainer = UDT_CBANKSUMMARYTOLALLIST(ldtsummary);
                ldtsummary = null;
                if (string.IsNullOrEmpty(tcBankCode))
                {
                    nEntireCbBank = 4;
                }
                else
                {
                    nEntireCbBank = 2;
                }
                // A second DAL instance is created for the detail query. Only the instance held
                // last is disposed in finally.
                objBank = new dalCashBankRegi(this.CurrUserObj);
                ldtsummary = objBank.RefreshCBankSmary(tcBankCode, tdStartDate, tdEndDate, nEntireCbBank, nflag, lccoverhead, tnParticularexchange, tcExchangecode, tnEntirebranch, tcBranchcode, tnProductcode, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, PreFinancialYear);
                List<Model.GetCashBankDetail> objCashBankDetailContainerList = new List<Model.GetCashBankDetail>();
                objCashBankDetailContainerList = UDT_CBANKSUMMARYDTLLIST(ldtsummary);
                mutiplezipcontainer = Compressor.AddCollection(new byte[][] { Compressor.ExeByte<List<Model.GetCashBankDetail>>(objGetCashBankDetailTocalListContainer, ""), Compressor.ExeByte<List<Model.GetCashBankDetail>>(objCashBankDetailContainerList, "") });
                return Compressor.Execute<List<Model.ListContainer>>(mutiplezipcontainer, true, false, "");
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                objBank.Dispose();
                objBank = null;
            }
        }

        /// <summary>
        /// Runs the summary (mode 1) or detail (mode 2) query selected by tcOption. It writes the
        /// rows to an XML file named by a new GUID, returns that name in p_OutputType, and returns
        /// the file zipped by ServerZip. An empty result throws "No Data Found". Any option other
        /// than "Summary" or "Details" returns null with an empty p_OutputType.
        /// </summary>
        public Model.clsZipFile getCashBankSummary(string tcBankCode, DateTime tdStartDate, DateTime tdEndDate, int tnParticularexchange, string tcExchangecode, int tnEntirebranch, string tcBranchcode, int tnProductcode, string tcOption, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, string PreFinancialYear, out string p_OutputType)
        {
            int iFlag = 0;
            string HodFilter = string.Empty;
            string CzmFilter = string.Empty;
            string lccoverhead = "";
            DataSet pds = null;
            List<Model.ListContainer> mutiplezipcontainer = new List<Model.ListContainer>();
            string xmlFilename = string.Empty;
            DataTable ldt_CBankSmary = null;
            DataTable pdt = null;
            List<Model.GetCashBankDetail> objGetCashBankDetailTocalListContainer = new List<Model.GetCashBankDetail>();
            dalCashBankRegi objBank = new dalCashBankRegi(this.CurrUserObj);
            try
            {
                if (tcOption == "Summary")
                {
                    ldt_CBankSmary = null;
                    ldt_CBankSmary = objBank.RefreshCBankSmary(tcBankCode, tdStartDate, tdEndDate, 1, iFlag, lccoverhead, tnParticularexchange, tcExchangecode, tnEntirebranch, tcBranchcode, tnProductcode, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, PreFinancialYear);
                    // The totals list is mapped here, but only the raw table is written to XML and
                    // returned.
                    objGetCashBankDetailTocalListContainer = UDT_CBANKSUMMARYTOLALLIST(ldt_CBankSmary);
                    pdt = ldt_CBankSmary.DefaultView.ToTable();
                    if ((ldt_CBankSmary == null) || ((ldt_CBankSmary != null) && (ldt_CBankSmary.Rows.Count == 0)))
                    {
                        throw new Exception("No Data Found");
                    }
                    xmlFilename = "";
                    xmlFilename = Guid.NewGuid().ToString();
                    // The XML is written from a copy of the default view, so it keeps whatever
                    // view order the DAL set.
                    XmlFileWriter.DataTableToXml(pdt.DefaultView.ToTable(), xmlFilename, true);
                    p_OutputType = xmlFilename;
                    return ServerZip.fnZipData(xmlFilename);
                }
                if (tcOption == "Details")
                {
                    ldt_CBankSmary = null;
                    // Details mode writes the raw table without mapping it to a list.
                    ldt_CBankSmary = objBank.RefreshCBankSmary(tcBankCode, tdStartDate, tdEndDate, 2, iFlag, lccoverhead, tnParticularexchange, tcExchangecode, tnEntirebranch, tcBranchcode, tnProductcode, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, PreFinancialYear);
                    pdt = ldt_CBankSmary.DefaultView.ToTable();
                    if ((ldt_CBankSmary == null) || ((ldt_CBankSmary != null) && (ldt_CBankSmary.Rows.Count == 0)))
                    {
                        throw new Exception("No Data Found");
                    }
                    xmlFilename = "";
                    xmlFilename = Guid.NewGuid().ToString();
                    XmlFileWriter.DataTableToXml(pdt.DefaultView.ToTable(), xmlFilename, true);
                    p_OutputType = xmlFilename;
                    return ServerZip.fnZipData(xmlFilename);
                }
                p_OutputType = string.Empty;
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                objBank.Dispose();
                objBank = null;
            }
        }
    }
}
