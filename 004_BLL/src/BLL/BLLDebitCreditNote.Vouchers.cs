/*
 * Builds debit/credit note voucher reports and cheque listings. Each public method asks a
 * DAL.dalDebitCreditNote, created for the current user, for rows and disposes it once the call
 * returns. Most of them then either write the table as XML or pass it to a print-layout class, and
 * return the resulting file packed by ServerZip or Compressor. The private *FromTable helpers map
 * DataTable rows onto model objects column by column; only ClientListFromTable is called here.
 * OutputFileName picks the text file name for the print paths. getVoucherdetailsRPT returns the
 * raw table instead and reports failure through its out parameter rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
namespace BLL
{
    public partial class BLLDebitCreditNote : BllDisposable
    {
        /// <summary>
        /// Chooses one of three outputs. If tcStartVouchernumber is "UPILOG", the data layer
        /// produces a .DAT file, which is zipped. If tcSubString equals one of four markers, the
        /// marker is stripped and the rows become either XML or a text printout. Anything else
        /// returns the query result as zipped XML.
        /// </summary>
        public Model.clsZipFile getHighLowChequeDtls(string tcCashbankcode, DateTime tdStartdate, DateTime tdEnddate, int tnAngleselection, string tcMainString, string tcSubString, int tnEntireVouchernos,string tcStartVouchernumber, string tcEndvouchernumber, out string tcXMLFileName)
        {
            tcXMLFileName = "";
            string filename = string.Empty;
            DAL.dalDebitCreditNote objDsp = new DAL.dalDebitCreditNote(CurrUserObj);
            // The comparison is exact and case-sensitive, so "upilog" falls through to the other
            // branches.
            if (tcStartVouchernumber == "UPILOG")
            {
                // Only the cash/bank code and start date reach the data layer here; the end date,
                // voucher range and filters are ignored on this path.
                filename=objDsp.getDigitalDATFile(tcCashbankcode, tdStartdate, "");
                objDsp.Dispose();
                objDsp = null;
                // The zip entry is named after the file without ".DAT". For example, a path ending
                // in ABC.DAT gives the name ABC. Replace removes every upper-case ".DAT" in the
                // name, not just the extension.
                return Compressor.createZip(Path.GetFileName(filename).Replace(".DAT", ""), filename);
            }
            else if ((tcSubString == "(@#002)" | tcSubString == "(@#O02)" | tcSubString == "(@#003)" | tcSubString == "(@#O03)"))
            {
                try
                {
                    // Keeps the marker because tcSubString is overwritten on the next line, and
                    // the marker still decides the output format below.
                    string searchstring = tcSubString;
                    // Because tcSubString equalled one whole marker, these replacements always
                    // leave an empty string, so the query runs with no sub-string filter.
                    tcSubString = tcSubString.Replace("(@#002)", "").Replace("(@#O02)", "").Replace("(@#003)", "").Replace("(@#O03)", "");
                    DataSet outDts = null;
                    outDts = objDsp.getHighLowChequeDtls(tcCashbankcode, tdStartdate, tdEnddate, tnAngleselection, tcMainString, tcSubString, tnEntireVouchernos, tcStartVouchernumber, tcEndvouchernumber);
                    objDsp.Dispose();
                    objDsp = null;
                    // Returns a fresh name of the form dat$<guid>.DAT to the caller, distinct on
                    // every call.
                    tcXMLFileName = "dat$" + Guid.NewGuid().ToString() + ".DAT";
                    // An empty result aborts with "No Data Found" before any file is written. The
                    // final else branch has no such check and zips XML of an empty table.
                    if (outDts.Tables[0].Rows.Count == 0)
                        throw new Exception("No Data Found");
                    // Only the exact marker (@#O03) produces XML; the other three markers go to
                    // the text printout below.
                    if (searchstring == "(@#O03)")
                    {
                        #region chequeprint
                        string outfile = "";
                        // A GUID file name keeps concurrent requests from writing the same XML
                        // file. DefaultView.ToTable copies the rows in the view's current order.
                        outfile = Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(outDts.Tables[0].DefaultView.ToTable(), outfile, true);
                        return ServerZip.fnZipData(outfile);
                        #endregion
                    }
                    DosHighLowChqueDtls.Ledger objprint = new DosHighLowChqueDtls.Ledger(CurrUserObj);
                    // The printer receives the original marker as its report selection, not the
                    // stripped sub-string.
                    objprint.tcReportselect = searchstring;
                    // tnAngleselection 5 selects HiLowCheque.txt; any other value uses
                    // DosHighLowChqueDtls.txt. Both are fixed names rather than per-request ones.
                    objprint.tcOutputfile = (tnAngleselection == 5) ? "HiLowCheque.txt" : "DosHighLowChqueDtls.txt";
                    objprint.tnTotcopies = 1;
                    objprint.tnEntireexchange = 0;
                    objprint.gcFinancialyear = CurrUserObj.FinancialYear;
                    objprint.gcFirmname = CurrUserObj.CompanyName;
                    objprint.PrintBody(outDts.Tables[0]);
                    // PrintBody must run first, because the zip reads the file it wrote under
                    // tcOutputfile.
                    return ServerZip.fnZipData(objprint.tcOutputfile);
                }
                finally
                {

                }
            }
            else
            {
                try
                {
                    DataSet outDts = null;
                    tcXMLFileName = "";
                    // Same query as the marker branch, but tcSubString is passed through unchanged
                    // and the out file name stays empty.
                    outDts = objDsp.getHighLowChequeDtls(tcCashbankcode, tdStartdate, tdEnddate, tnAngleselection, tcMainString, tcSubString, tnEntireVouchernos, tcStartVouchernumber, tcEndvouchernumber);
                    objDsp.Dispose();
                    objDsp = null;
                    string outfile = "";
                    outfile = Guid.NewGuid().ToString();
                    // The XML is written under a new GUID name and that same name is handed to the
                    // zipper.
                    XmlFileWriter.DataTableToXml(outDts.Tables[0].DefaultView.ToTable(), outfile, true);
                    return ServerZip.fnZipData(outfile);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Fetches cash/bank entries matching tcMainstring and maps them to client list items. The
        /// list is serialised with Compressor.ExeByte, wrapped into a container list and packed by
        /// Compressor.Execute.
        /// </summary>
        public Model.clsZipFile getCashBankClient(string tcMainstring)
        {
            try
            {
                System.Data.DataSet outDts = null;
                DAL.dalDebitCreditNote objDsp = new DAL.dalDebitCreditNote(CurrUserObj);
                outDts = objDsp.getCashBankClient(tcMainstring);
                objDsp.Dispose();
                objDsp = null;

                // Only the first table of the returned DataSet is used.
                List<Model.getClientlisttable> lstClient = ClientListFromTable(outDts.Tables[0]);
                List<Model.ListContainer> lstContainer = new System.Collections.Generic.List<Model.ListContainer>();
                // This replaces the empty list created on the line above.
                lstContainer = Compressor.AddCollection(Compressor.ExeByte(lstClient));
                return Compressor.Execute(lstContainer, true);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Produces one item per row, so an empty table gives an empty list rather than null. Every
        /// field goes through ToString, so a DBNull cell becomes an empty string. A missing column
        /// throws an ArgumentException from the row indexer.
        /// </summary>
        List<Model.getClientlisttable> ClientListFromTable(DataTable dt)
        {
        
            List<Model.getClientlisttable> items = null;
            try
            {
                items = (from DataRow row in dt.Rows
                         select new Model.getClientlisttable()
                         {
                             cValue = row["cValue"].ToString(),
                             cDisplay = row["cDisplay"].ToString(),
                             DisplayName = row["DisplayName"].ToString(),
                             DisplayValue = row["DisplayValue"].ToString(),
                             bankname = row["bankname"].ToString(),
                             bsrcode = row["bsrcode"].ToString(),
                             micrcode = row["micrcode"].ToString(),
                             Branchcode = row["Branchcode"].ToString(),
                             Branchname = row["Branchname"].ToString(),
                             accountcode = row["accountcode"].ToString(),
                             bank_branchcode = row["bank_branchcode"].ToString(),
                             cChequeBookMandatory = row["cChequeBookMandatory"].ToString()
                         }).ToList();
            }
            finally
            {
            }
            return items;
        }

        /// <summary>
        /// Maps note rows to model items. vAmount is parsed from the cell's text with the current
        /// culture, so an empty or DBNull cell throws a FormatException. vDescription is read from
        /// the cDescription column.
        /// </summary>
        List<Model.getDebitCreditNote> DebitCreditNotesFromTable(DataTable dt)
        {

            List<Model.getDebitCreditNote> items = null;
            try
            {
                items = (from DataRow row in dt.Rows
                         select new Model.getDebitCreditNote()
                         {
                             cName = row["cName"].ToString(),
                             Vouchertype = row["Vouchertype"].ToString(),
                             paymode = row["paymode"].ToString(),
                             vAmount = Convert.ToDouble(row["vAmount"].ToString()),
                             cChequeno = row["cChequeno"].ToString(),
                             dChequedate = row["dChequedate"].ToString(),
                             cClientcode = row["cClientcode"].ToString(),
                             nGrpamt = row["nGrpamt"].ToString(),
                             cBankname = row["cBankname"].ToString(),
                             cBankbranchname = row["cBankbranchname"].ToString(),
                             cVouchernumber = row["cVouchernumber"].ToString(),
                             vDate = row["vDate"].ToString(),
                             cBankcode = row["cBankcode"].ToString(),
                             cBranchcode = row["cBranchcode"].ToString(),
                             cBankbranchcode = row["cBankbranchcode"].ToString(),
                             cMicr = row["cMicr"].ToString(),
                             vDescription = row["cDescription"].ToString(),
                             cCrdrcode = row["cCrdrcode"].ToString()
                         }).ToList();
            }
            finally
            {
            }
            return items;
        }

        /// <summary>
        /// Maps cheque rows to model items. CrPmt is parsed from text like vAmount above, while
        /// Grpamt stays a string; a blank CrPmt cell throws.
        /// </summary>
        List<Model.getHighLowChequeDtls> HighLowChequesFromTable(DataTable dt)
        {

            List<Model.getHighLowChequeDtls> items = null;
            try
            {
                items = (from DataRow row in dt.Rows
                         select new Model.getHighLowChequeDtls()
                         {
                             Vouchertype = row["Vouchertype"].ToString(),
                             Grpamt = row["Grpamt"].ToString(),
                             CrPmt = Convert.ToDouble(row["CrPmt"].ToString()),
                             cChequeno = row["cChequeno"].ToString(),
                             dChequedate = row["dChequedate"].ToString(),
                             cClientcode = row["cClientcode"].ToString(),
                             cClientname = row["cClientname"].ToString(),
                             cVouchernumber = row["cVouchernumber"].ToString(),
                             cCashbankCode = row["cCashbankCode"].ToString(),
                             cCrdrcode = row["cCrdrcode"].ToString()
                         }).ToList();
            }
            finally
            {
            }
            return items;
        }

        List<Model.getVoucherDetails> VoucherDetailsFromTable(DataTable dt)
        {

            List<Model.getVoucherDetails> items = null;
            try
            {
                items = (from DataRow row in dt.Rows
                         select new Model.getVoucherDetails()
                         {
                             vAmount = Convert.ToDouble(row["vAmount"]),
                             Cwcode = row["cWcode"].ToString(),
                             Vdate = row["vDate"].ToString(),
                             accountcode = row["accountcode"].ToString(),
                             accountname = row["accountname"].ToString(),
                             VoucherType = row["Vouchertype"].ToString(),
                             cReferenceno = row["cReferenceno"].ToString(),
                             VoucherNumber = row["vouchernumber"].ToString(),
                             BillNumber = row["cBillNumber"].ToString(),
                             Crdr = row["crdr"].ToString(),
                             cClientcode = row["cClientcode"].ToString(),
                             egstid = row["egstid"].ToString(),
                             cBankname = row["cBankname"].ToString(),
                             cBankbranchname = row["cBankbranchname"].ToString(),
                             cChequeno = row["cChequeno"].ToString(),
                             dChequedate = row["dChequedate"].ToString(),
                             totamt = Convert.ToDouble(row["totamt"]),
                             VoucherDesc = row["cNarration"].ToString(),
                             entrydate = row["entrydate"].ToString(),
                             TimeOfEntry = row["timeofentry"].ToString(),
                             cSairef = row["cSairef"].ToString(),
                             cClInvoiceNo = row["cClInvoiceNo"].ToString(),
                             cClInvoiceDt = row["cClInvoiceDt"].ToString(),
                             cInvoiceNo = row["cInvoiceNo"].ToString(),
                             InvoiceDate = row["InvoiceDate"].ToString(),
                             nTds = Convert.ToDouble(row["nTds"]),
                             nServiceTax = Convert.ToDouble(row["nServiceTax"]),
                             nVat = Convert.ToDouble(row["nVat"]),
                             cAudit = row["cAudit"].ToString(),
                             nRcm = Convert.ToDouble(row["nRcm"]),
                             BillDate = row["BillDate"].ToString(),
                             cOwnAccountName = row["cOwnAccountName"].ToString(),
                             cCompanyAddress = row["cCompanyAddress"].ToString(),
                             cDescription = row["cDescription"].ToString(),
                             nTaxableValue = Convert.ToDouble(row["taxableValue"]),
                             nNonTaxableValue = Convert.ToDouble(row["nontaxableValue"]),
                             nSgstTax = Convert.ToDouble(row["sgsttax"]),
                             nCgstTax = Convert.ToDouble(row["cgsttax"]),
                             nIgstTax = Convert.ToDouble(row["igsttax"]),
                             cAccount_address = row["cAccount_address"].ToString(),
                             ledgergstin = row["gstin"].ToString(),
                             invoicevalue = Convert.ToDouble(row["invoicevalue"]),
                             nTotaltax = Convert.ToDouble(row["nTotaltax"]),
                             cPlaceofsupply = row["cPlaceofsupply"].ToString(),
                             cItemcode = row["cItemcode"].ToString(),
                             cItemname = row["cItemname"].ToString(),
                             cTin_no = row["cTin_no"].ToString(),
                             cGstin = row["cGstin"].ToString(),
                             dDecRegdate = row["dDecRegdate"].ToString(),
                             ownGstin = row["ownGstin"].ToString(),
                             duedate = row["DueDate"].ToString(),
                             cContraAcscode = row["ccontraaccount"].ToString(),
                             cContraAcName = row["cContraAcName"].ToString(),
                             cDepartment = row["cDepartment"].ToString(),
                             ownPan = row["ownPan"].ToString(),
                             cPan = row["cPan"].ToString(),
                             cIdentityyNum = row["identitynum"].ToString(),
                             nTds_edu_cess = Convert.ToDouble(row["nTds_edu_cess"]),
                             nTds_hdu_cess = Convert.ToDouble(row["nTds_hdu_cess"]),
                             cTax_group_code = row["ctax_group_code"].ToString(),
                             cItem_division = row["cItem_division"].ToString(),
                             cItem_brand = row["cItem_brand"].ToString(),
                             desccode=row["descCode"].ToString()
                         }).ToList();
            }
            finally
            {
            }
            return items;
        }

        /// <summary>
        /// Maps journal rows to model items. accode comes from accountcode and Narration from
        /// cnarration; vAmount is converted from the cell object, so a DBNull amount throws.
        /// </summary>
        List<Model.getJournalVoucherDetails> JournalVoucherDetailsFromTable(DataTable dt)
        {

            List<Model.getJournalVoucherDetails> items = null;
            try
            {
                items = (from DataRow row in dt.Rows
                         select new Model.getJournalVoucherDetails()
                         {
                             vAmount = Convert.ToDouble(row["vAmount"]),
                             Cwcode = row["cWcode"].ToString(),
                             vDate = row["vDate"].ToString(),
                             accode = row["accountcode"].ToString(),
                             account_name = row["account_name"].ToString(),
                             Vouchertype = row["Vouchertype"].ToString(),
                             cReferenceno = row["cReferenceno"].ToString(),
                             vouchernumber = row["vouchernumber"].ToString(),
                             cBillnumber = row["cBillNumber"].ToString(),
                             crdr = row["crdr"].ToString(),
                             Narration = row["cnarration"].ToString(),
                             group_display_code = row["group_display_code"].ToString(),
                             entrydate = row["entrydate"].ToString(),
                             timeofEntry = row["timeofentry"].ToString()
                         }).ToList();
            }
            finally
            {
            }
            return items;
        }

        /// <summary>
        /// Runs the journal-voucher query and rejects an empty result. It then sorts the rows,
        /// prints them through DebitCreditNoteDOSPrint and returns the zipped text file.
        /// p_OutputType is always returned empty.
        /// </summary>
        public Model.clsZipFile getDosJournalVoucher(int tnAngleSelection, string tcMainString, string tcSubString, DateTime tdStartdate, DateTime tdEnddate, string tcfilename, int tncopies, int tnFileType, out string p_OutputType, string tcFiltercriteria)
        {
            try
            {
                p_OutputType = "";
                DataTable outDts = null;

                DAL.dalDebitCreditNote objDsp = new DAL.dalDebitCreditNote(CurrUserObj);
                outDts = objDsp.getJournalVoucher(tnAngleSelection, tcMainString, tcSubString, tdStartdate, tdEnddate, tcFiltercriteria);

                objDsp.Dispose();
                objDsp = null;
                if (outDts.Rows.Count == 0)
                    throw new Exception("No Data Found");

                // Sorting by type, number and sortorder keeps each voucher's lines together for
                // PrintBody. ToTable is needed because PrintBody receives the table, not the view.
                // A missing column in this list makes the Sort assignment throw.
                outDts.DefaultView.Sort = "Vouchertype,vouchernumber,sortorder,accountname,crdr";
                outDts = outDts.DefaultView.ToTable();
                DebitCreditNoteDOSPrint.Ledger objprint = new DebitCreditNoteDOSPrint.Ledger(this.CurrUserObj);
                // tnFileType 1 gives EXCEL and 0 gives WORD; any other value, for example 2 or -1,
                // gives DOT MATRIX.
                objprint.tcReportselect = ((tnFileType == 1) ? "EXCEL" : (tnFileType == 0) ? "WORD" : "DOT MATRIX");
                objprint.tcOutputfile = OutputFileName(tcfilename);
                objprint.tnTotcopies = tncopies;
                objprint.tnEntireexchange = 0;
                objprint.gcFinancialyear = CurrUserObj.FinancialYear;
                objprint.gcFirmname = CurrUserObj.CompanyName;
                objprint.PrintBody(outDts);
                return ServerZip.fnZipData(objprint.tcOutputfile);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Fetches voucher details and prints them without an empty-result check. tnAngleselection
        /// 1 or 2 uses VoucherPrint with debit-note titles; every other value uses JournalPrint
        /// titled as a credit note. The output is always zipped, and p_OutputType is always empty.
        /// </summary>
        public Model.clsZipFile getDosJournalVoucherDetails(int tnAngleselection, string tcMainstring, string tcSubstring, DateTime tdStartdate, DateTime tdEnddate, int tnEntirevoucher, string tcStartvoucherno, string tcEndvoucherno, string tcClientfilter, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndClientName, string tcfilename, int tncopies, int tnFileType, bool tlPageSkip, int tnPageLenth, string PreFinancialYear, out string p_OutputType)
        {
            p_OutputType = "";
            DataTable outDts = null;

            DAL.dalDebitCreditNote objDsp = new DAL.dalDebitCreditNote(CurrUserObj);
            outDts = objDsp.getVoucherdetails(tnAngleselection, tcMainstring, tcSubstring, tdStartdate, tdEnddate, tnEntirevoucher, tcStartvoucherno, tcEndvoucherno, tcClientfilter, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndClientName, PreFinancialYear);
            objDsp.Dispose();
            objDsp = null;
            // The value 1 prints "Debit Note Voucher" with the short label "Debit Note". The value
            // 2 prints the upper-case title with "DN". Values such as 0 or 3 go to the else
            // branch.
            if (tnAngleselection == 1 | tnAngleselection == 2)
            {
                VoucherPrint.Ledger objprint = new VoucherPrint.Ledger(this.CurrUserObj);
                objprint.tcReportselect = ((tnFileType == 1) ? "EXCEL" : (tnFileType == 0) ? "WORD" : "DOT MATRIX");
                objprint.tcOutputfile = OutputFileName(tcfilename);
                objprint.tnTotcopies = tncopies;
                objprint.tnPagelength = tnPageLenth;
                objprint.tnEntireexchange = 0;
                // The page-skip flag becomes 1 or 0. The journal printer below takes the same flag
                // under tnPageSkipClicked.
                objprint.lnPageskip = (tlPageSkip) ? 1 : 0;
                objprint.gcFinancialyear = CurrUserObj.FinancialYear;
                objprint.gcFirmname = CurrUserObj.CompanyName;
                objprint.PrintBody(outDts, (tnAngleselection == 1) ? "Debit Note Voucher" : "DEBIT NOTE VOUCHER",(tnAngleselection == 1) ? "Debit Note" : "DN");
                return ServerZip.fnZipData(objprint.tcOutputfile);
            }
            else
            {
                Reports.JournalPrint.Ledger objprint = new Reports.JournalPrint.Ledger(CurrUserObj);
                objprint.tcReportselect = ((tnFileType == 1) ? "EXCEL" : (tnFileType == 0) ? "WORD" : "DOT MATRIX");
                objprint.tcOutputfile = OutputFileName(tcfilename);
                objprint.tnTotcopies = tncopies;
                objprint.tnPagelength = tnPageLenth;
                objprint.tnEntireexchange = 0;
                objprint.gcFinancialyear = CurrUserObj.FinancialYear;
                objprint.gcFirmname = CurrUserObj.CompanyName;
                objprint.tnPageSkipClicked = (tlPageSkip) ? 1 : 0;
                // The title is fixed, so every angle other than 1 and 2 is labelled CREDIT NOTE
                // VOUCHER.
                objprint.PrintBody(outDts, "CREDIT NOTE VOUCHER");
                return ServerZip.fnZipData(objprint.tcOutputfile);
            }
        }


        /// <summary>
        /// Drops any directory part and always appends ".txt". For example, "C:\out\jv" becomes
        /// "jv.txt" and "a.txt" becomes "a.txt.txt". A null or blank argument, or a path ending in
        /// a separator such as "C:\out\", falls back to bllBase.getFileName().
        /// </summary>
        private string OutputFileName(string tcfilename)
        {
            string name = string.IsNullOrWhiteSpace(tcfilename) ? string.Empty : Path.GetFileName(tcfilename);
            return (!string.IsNullOrWhiteSpace(name) ? name : bllBase.getFileName()) + ".txt";
        }

        /// <summary>
        /// Runs the same voucher-detail query as getDosJournalVoucherDetails and returns the table
        /// unprinted. On success tcXMLFileName is empty. On failure the method returns null and
        /// puts the exception message followed by its stack trace in tcXMLFileName, so callers must
        /// check both.
        /// </summary>
        public DataTable getVoucherdetailsRPT(int tnAngleselection, string tcMainstring, string tcSubstring, DateTime tdStartdate, DateTime tdEnddate, int tnEntirevoucher, string tcStartvoucherno, string tcEndvoucherno, string tcClientfilter, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndClientName, string PreFinancialYear, out string tcXMLFileName)
        {
            tcXMLFileName = "";
            DataTable outDts = null;
            DAL.dalDebitCreditNote objDsp = new DAL.dalDebitCreditNote(CurrUserObj);
            try
            {
                tcXMLFileName = string.Empty;
                outDts = objDsp.getVoucherdetails(tnAngleselection, tcMainstring, tcSubstring, tdStartdate, tdEnddate, tnEntirevoucher, tcStartvoucherno, tcEndvoucherno, tcClientfilter, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndClientName, PreFinancialYear);
                objDsp.Dispose();
                objDsp = null;
                
            }
            catch (Exception ex)
            {
                // The exception is not rethrown; this text is the only sign of failure apart from
                // the null return.
                tcXMLFileName= ex.Message.ToString()+ex.StackTrace.ToString();
            }
            return outDts;
        }
    }
}
