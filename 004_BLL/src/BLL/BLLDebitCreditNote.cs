/*
 * Builds debit/credit note, journal voucher, NBFC ledger stock and voucher-detail payloads from
 * data-access queries. Each public method creates the DAL object it needs from the stored user,
 * reads a DataTable or DataSet, and disposes most of those objects right after the read. It then
 * either writes the data to a GUID-named XML file and returns a ServerZip archive, or turns rows
 * into model lists and packs them with Compressor. The only shared state is the user passed to the
 * constructor. The fnEmail helpers turn distinct code/email row pairs into EmailLogGrid lists that
 * travel beside the main data.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using Model;
using DAL;
using System.IO;
using System.Xml.Schema;
using System.Threading.Tasks;
using System.Diagnostics;

namespace BLL
{
   public partial class BLLDebitCreditNote : BllDisposable
    {
        /// <summary>
        /// Backing field for CurrUserObj, hidden from the debugger; every DAL object in this class
        /// is constructed from it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser currentUser = null;
        /// <summary>
        /// Stores the user; it must be non-null, since getDebitCreditNoteDetails dereferences
        /// FinancialYear on it.
        /// </summary>
        public BLLDebitCreditNote(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }
        private modUser CurrUserObj
        {
            get { return currentUser; }
            set { currentUser = value; }
        }
        /// <summary>
        /// Method to get client details to which the Credit/debit/Breakage note should to generate
        /// </summary>
        /// <function>getDebitCreditNoteDetails</function>
        /// <param name = "tcOpType">Button which was Clicked by the User</param>
        /// <returns>A zip file with data as List of <c>Model.GetProductMaster</c> and List of <c>Model.getClientlisttable</c></returns>
        public clsZipFile getDebitCreditNoteDetails(string tcOpType, string tcMainstring)
        {
            try
            {
                DataTable ldtbl = null;
                bllCommon lbllCommon = new bllCommon();
                int option = 2;
                int cnCompanyCode = 0;
                string cc_fr = "";
                string cc_to = "";
                string tccont = "";
                // The financial year goes as text to the client-list query below.
                string tnYear = CurrUserObj.FinancialYear.ToString();
                //If user click on credit/debit note, only ledger entry(#code#) should fetch else the login party should fetch
                string tcfiltercriteria = tcMainstring;

                // This DAL instance serves only the product-master read and is disposed straight
                // after it, while a separate instance performs the client-list query.
                dalLDClassLibrary dalobj = new dalLDClassLibrary(CurrUserObj);
                ldtbl = dalobj.GetProductMaster(option, cnCompanyCode, "", "", "");
                dalobj.Dispose();
                dalobj = null;
                List<GetProductMaster> ProductMasterlist = bllCommon.FillGetProductMasterSC(ldtbl);
                // Chooses the client-list option from the clicked button: "btnDebitNote" or
                // "btnCreditNote" gives option 1 with the caller's filter string, and any other
                // value keeps option 89 with the filter replaced by "locparty".
                int lnopt = 89; 
                if (tcOpType == "btnDebitNote" || tcOpType == "btnCreditNote")//For credit / debit note Only Ledger Entry has to fetch else the Logged in Party should fetch
                {
                    lnopt = 1;//Ledger Entries should fetch
                }
                else // For other than credit / Debit Note
                {
                    tcfiltercriteria = "locparty";//User Login Party should fetch(locparty)
                }
                List<getClientlisttable> Clientlist = bllCommon.FillgetClientListTableSC(new dalLDClassLibrary(CurrUserObj).getClientlisttable(lnopt, cnCompanyCode, cc_fr, cc_to, tcfiltercriteria, tccont, tnYear,""));
                List<ListContainer> packageList = new List<ListContainer>();
                // The order of the byte arrays fixes their positions in the package, with products
                // first and clients second, so the receiver must unpack them in this same order.
                packageList = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(ProductMasterlist),
                                                                    Compressor.ExeByte(Clientlist) });
                return Compressor.Execute(packageList, true, false, "");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Method To Get JournalVoucher Data for Display
        /// </summary>
        /// <function>getJournalVoucher</function>
        /// <param name = "tnAngleSelection">0 - All, 1 - Major only, 2 - Minor, 3 - No Holding, 4 - Fixed Assets, 5 - Provisions</param>
        /// <param name = "tcMainString">Client Code Including Mainstring and </param>
        /// <param name = "tcSubString">Client Code Including SubString</param>
        /// <param name = "tdStartdate">Start Date to fetch data</param>
        /// <param name = "tdEnddate">End Date To Fetch Data</param>
        /// <param name = "tcXMLFileName">File name to save the data in temp folder in server</param>
        /// <param name = "tcFiltercriteria">consilidatebs - To fetch Consolidate Data, consilidatepl - To fetch consolidate form 2, consildidatetb - To fetch Consolidate ofr all</param>
        /// <returns> A Zip file with data as List of <c>Model.getDebitCreditNote</c> and List of <c>Model.EmailLogGrid</c></returns>
        public clsZipFile getJournalVoucher(int tnAngleSelection, string tcMainString, string tcSubString, DateTime tdStartdate, DateTime tdEnddate, out string tcXMLFileName, string tcFiltercriteria)
        {
            try
            {
                DataTable ldtbl = null;
                tcXMLFileName = string.Empty;
                List<EmailLogGrid> ledgerlist = null;
                string tcXMLMainstring = "";
                // The mode string can carry up to three parts split on "[pdfstring]": mode, inner
                // main string and form type. For example, "pdf[pdfstring]ABC[pdfstring]FL3" gives
                // mode "pdf", tcXMLMainstring "ABC" and tcFormtype "FL3"; without the marker the
                // whole value is the mode and the other two stay empty.
                var arrMainstring = tcMainString.Split(new string[] { "[" + "pdfstring" + "]" }, StringSplitOptions.None);
                string tcFormtype = string.Empty;
                if (arrMainstring.Length > 1)
                {
                    tcMainString = arrMainstring[0];
                    tcXMLMainstring = arrMainstring[1];
                    if (arrMainstring.Length > 2)
                        tcFormtype = arrMainstring[2];
                }
                else
                    tcMainString = arrMainstring[0];
                // The FL3 PDF path returns only the email-status list; the voucher rows go to
                // objFL3 for its background work instead of into the package.
                if (tcFormtype == "FL3" && tcMainString.Equals("pdf"))
                {
                    dalDebitCreditNote dalDBobj = new dalDebitCreditNote(CurrUserObj);
                    using (FL3Voucher objFL3 = new FL3Voucher())
                    {
                        // dsFL3 is filled synchronously before the task that runs createPDF is
                        // started, so the data is already assigned when that task begins.
                        objFL3.dsFL3 = getJournalVoucherPDF(tnAngleSelection, tcXMLMainstring, tcSubString, tdStartdate, tdEnddate, tcFiltercriteria);
                        dalDBobj.Dispose();
                        dalDBobj = null;
                        // The GUID gives each call its own relative file name, which is also
                        // returned through the out parameter.
                        tcXMLFileName = "Download/JVr_" + Guid.NewGuid().ToString() + ".xml";
                        objFL3.FilePath = tcXMLFileName;
                        List<Task> lstTask = new List<Task>();
                        // Both tasks get state 0 and are kept in lstTask but never waited on here,
                        // so the response can return while they still run.
                        lstTask.Add(Task.Factory.StartNew(objFL3.createPDF, 0));
                        string pstrMessage = string.Empty;
                        // This detail query runs while the createPDF task may already be running;
                        // the message it returns through pstrMessage is not used.
                        objFL3.dtblFL3Details = new dalDebitCreditNote(CurrUserObj).getJournalVoucherDAT(tnAngleSelection, tcXMLMainstring, tcSubString, tdStartdate, tdEnddate, tcFiltercriteria, out pstrMessage, true);
                        // The renames must happen before the email-status task starts and before
                        // the distinct projection below, because both use "Ledger Code" where the
                        // DAL may return "Client Code" or "Client Name".
                        if (objFL3.dtblFL3Details.Columns.Contains("Client Code")) objFL3.dtblFL3Details.Columns["Client Code"].ColumnName = "Ledger Code";
                        if (objFL3.dtblFL3Details.Columns.Contains("Client Name")) objFL3.dtblFL3Details.Columns["Client Name"].ColumnName = "Ledger Name";
                        lstTask.Add(Task.Factory.StartNew(objFL3.checkEmailPDFSendStatus, 0));
                        // ToTable(true, ...) keeps only distinct Ledger Code/Email pairs, so a
                        // ledger with many voucher rows gives one status entry.
                        ledgerlist = fnEmailStatusPDFSC(objFL3.dtblFL3Details.DefaultView.ToTable(true, new string[] { "Ledger Code", "Email" }));
                        List<ListContainer> lstObject = new List<ListContainer>();
                        lstObject = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(ledgerlist) });
                        return Compressor.Execute(lstObject, true, false, "");
                    }
                }
                else
                {
                    // FL3 with mode "rxml" asks the DAL for extra XML fields by suffixing the
                    // filter, for example "consilidatebs" becomes "consilidatebs_XML".
                    if (tcFormtype == "FL3" && tcMainString.Equals("rxml")) //Get FL3 details for Generation EBS XML
                    {
                        if (tcMainString.Equals("rxml")) tcFiltercriteria = tcFiltercriteria + "_XML";//To fetch Extra Fields Required
                        dalDebitCreditNote dalDBobj = new dalDebitCreditNote(CurrUserObj);
                        // Here the DAL sets tcXMLFileName through its out parameter. When that
                        // name is non-blank, the generated file is zipped under its own name
                        // without ".xml"; otherwise execution falls through to the general export
                        // below using ldtbl.
                        ldtbl = dalDBobj.getJournalVoucherDAT(tnAngleSelection, tcXMLMainstring, tcSubString, tdStartdate, tdEnddate, tcFiltercriteria, out tcXMLFileName, true);
                        dalDBobj.Dispose();
                        dalDBobj = null;

                        if (tcMainString.Equals("rxml") && !string.IsNullOrWhiteSpace(tcXMLFileName)) //Generate XML response
                            return Compressor.createZip(Path.GetFileName(tcXMLFileName).Replace(".xml", ""), new string[] { tcXMLFileName });
                    }
                    else
                    {
                        // Every other mode and form type runs the plain journal voucher query with
                        // the inner main string, which is empty when no marker was present.
                        dalDebitCreditNote dalDBobj = new dalDebitCreditNote(CurrUserObj);
                        ldtbl = dalDBobj.getJournalVoucher(tnAngleSelection, tcXMLMainstring, tcSubString, tdStartdate, tdEnddate, tcFiltercriteria);
                        dalDBobj.Dispose();
                        dalDBobj = null;
                    }

                    // An email list is built only for "pdf" or "emailpdf". FL3 reads the Ledger
                    // Code/Email columns and other form types read Client Code/Billtoparty; in
                    // every other mode ledgerlist stays null and is packed as null.
                    if (tcMainString.Equals("pdf") || tcMainString.Equals("emailpdf"))
                        if (tcFormtype == "FL3")
                            ledgerlist = fnEmailStatusPDFSC(ldtbl.DefaultView.ToTable(true, new string[] { "Ledger Code", "Email" }));
                        else
                            ledgerlist = fnEmailStatusSC(ldtbl.DefaultView.ToTable(true, new string[] { "Client Code", "Billtoparty" }));

                    ldtbl.TableName = "getJournalVoucher";
                    // A fresh GUID file name replaces any name the rxml query returned.
                    tcXMLFileName = "Download/JVr_" + Guid.NewGuid().ToString() + ".xml";
                    // "withoutarabic" rejects an empty table with a user message. It then writes
                    // the rows to a GUID-named XML through XmlFileWriter and returns that zip,
                    // skipping the schema file and list packaging.
                    if (tcMainString == "withoutarabic")
                    {
                        if (ldtbl != null)
                            if (ldtbl.Rows.Count == 0)
                                throw new Exception("Please select data to be Exported!!...");
                        string lcfile = "";
                        lcfile = Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(ldtbl.DefaultView.ToTable(), lcfile, true);
                        return ServerZip.fnZipData(lcfile);
                    }
                    else
                    {
                        // The table is written with its schema under the download path, so the
                        // file named in tcXMLFileName can be read back with its column types.
                        ldtbl.WriteXml(bllBase.getDownloadPath("", false) + tcXMLFileName, XmlWriteMode.WriteSchema);
                    }


                    List<getDebitCreditNote> gst = DebitCreditNotesFromTable(ldtbl);

                    List<ListContainer> packageList = new List<ListContainer>();
                    // The voucher list is packed first and the email list second; ledgerlist may
                    // be null here.
                    packageList = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(gst),
                                                                    Compressor.ExeByte(ledgerlist)});

                    return Compressor.Execute(packageList, true, false, "");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Runs the plain journal voucher query with the same arguments and returns the raw table;
        /// the FL3 PDF path uses it to fill dsFL3.
        /// </summary>
        public DataTable getJournalVoucherPDF(int tnAngleSelection, string tcMainString, string tcSubString, DateTime tdStartdate, DateTime tdEnddate, string tcFiltercriteria)
        {
            try
            {
                DataTable ldtbl = null;
                dalDebitCreditNote dalDBobj = new dalDebitCreditNote(CurrUserObj);
                ldtbl = dalDBobj.getJournalVoucher(tnAngleSelection, tcMainString, tcSubString, tdStartdate, tdEnddate, tcFiltercriteria);
                dalDBobj.Dispose();
                dalDBobj = null;
                return ldtbl;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Method To get NBFC Ledger Stock details for Display
        /// </summary>
        /// <function>getNBFCLedgerStock</function>
        /// <param name = "_Param">Model that has parameter details</param>
        /// <param name = "tcXMLFileName">File name to save the data in temp folder in server</param>
        /// <returns>A zip file with data as List of <c>Model.getNBFCLedgerDtl</c>, List of <c>Model.getNBFCLedgerStock</c> and  List of <c>Model.EmailLogGrid</c></returns>
        public clsZipFile getNBFCLedgerStock(ModBankSumParamSC _Param, out string tcXMLFileName)
        {
            try
            {
                DataSet ldts = null;
                dalDebitCreditNote dalDBobj = new dalDebitCreditNote(CurrUserObj);
                dalContracts dalBobj = new dalContracts(CurrUserObj);
                // The output file name is fixed before the query, so it is set even if a later
                // step throws.
                tcXMLFileName = "Download/NBFCLedgerStock_" + Guid.NewGuid().ToString() + ".xml";
                // The returned set is expected to hold ledger details in table 0 and stock rows in
                // table 1; both are read by index below.
                ldts = dalDBobj.NBFCLedgerStock(_Param);
                dalDBobj.Dispose();
                dalDBobj = null;
                //Get Firmdetails for NBFC PDF
                DataSet ldtsFirm = dalBobj.GetFirmDetails();
                dalBobj.Dispose();
                dalBobj = null;
                // When firm details exist, table 0 is renamed "FirmDetails" and a copy of the firm
                // table is appended. The copy is needed because a DataTable can belong to only one
                // DataSet, and adding the original would throw.
                if (ldts != null && ldtsFirm.Tables.Count > 0)
                {
                    ldts.Tables[0].TableName = "FirmDetails";
                    ldts.Tables.Add(ldtsFirm.Tables[0].Copy());
                }
                // The whole set, including any appended firm table, is written with its schema to
                // the named download file.
                ldts.WriteXml(bllBase.getDownloadPath("", false) + tcXMLFileName, XmlWriteMode.WriteSchema);
                List<EmailLogGrid> ledgerlist = null;
                // "download" returns a GUID-named XML zip of the full set; "pdf" builds email
                // entries from distinct Billtoparty/Email pairs of table 0; any other option
                // leaves ledgerlist null.
                if (_Param.tcOption == "download")
                {
                    string lcfile = "";
                    lcfile = Guid.NewGuid().ToString();
                    XmlFileWriter.DataSetToXml(ldts, lcfile);
                    return ServerZip.fnZipData(lcfile);
                }
                else if (_Param.tcOption == "pdf")
                    ledgerlist = fnNBFCEmailStatusSC(ldts.Tables[0].DefaultView.ToTable(true, new string[] { "Billtoparty", "Email" }));

                // Only tables 0 and 1 become model lists, so the appended firm table reaches the
                // caller only through the XML file.
                List<getNBFCLedgerDtl> FillGetNBFCLedgerDtl = BuildNbfcLedgerList(ldts.Tables[0]);
                List<getNBFCLedgerStock> FillNBFCLedgerStock = GetLedgerStockFromTable(ldts.Tables[1]);

                List<ListContainer> packageList = new List<ListContainer>();
                packageList = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(FillGetNBFCLedgerDtl),
                                                                    Compressor.ExeByte(FillNBFCLedgerStock),
                                                                    Compressor.ExeByte(ledgerlist) });

                return Compressor.Execute(packageList, true, false, "");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Maps each row to a client code and the Billtoparty text stored in the email field.
        /// Convert.ToInt32 of the code's text throws FormatException on empty or DBNull values, and
        /// an empty table gives an empty list.
        /// </summary>
        public List<EmailLogGrid> fnEmailStatusSC(DataTable dataTable)
        {
            var ledgerlist = new List<EmailLogGrid>();
            try
            {
                ledgerlist = dataTable.Rows.Cast<DataRow>().Select(drr => new EmailLogGrid
                {
                    billtoclcode = Convert.ToInt32(drr["Client Code"].ToString()),
                    email = drr["Billtoparty"].ToString(),
                }).ToList();
            }
            finally
            {
            }
            return ledgerlist;
        }
      
        /// <summary>
        /// Same mapping for PDF output, reading the Ledger Code and Email columns, so callers must
        /// rename any "Client Code" column to "Ledger Code" first, as the FL3 path does.
        /// </summary>
        public List<EmailLogGrid> fnEmailStatusPDFSC(DataTable dataTable)
        {
            var ledgerlist = new List<EmailLogGrid>();
            try
            {
                ledgerlist = dataTable.Rows.Cast<DataRow>().Select(drr => new EmailLogGrid
                {
                    billtoclcode = Convert.ToInt32(drr["Ledger Code"].ToString()),
                    email = drr["Email"].ToString(),
                }).ToList();
            }
            finally
            {
            }
            return ledgerlist;
        }

        /// <summary>
        /// Keeps the Billtoparty name instead of a numeric code, so NBFC rows need no integer
        /// parsing.
        /// </summary>
        public List<EmailLogGrid> fnNBFCEmailStatusSC(DataTable dataTable)
        {
            var ledgerlist = new List<EmailLogGrid>();
            try
            {
                ledgerlist = dataTable.Rows.Cast<DataRow>().Select(drr => new EmailLogGrid
                {
                    billtoname = drr["Billtoparty"].ToString(),
                    email = drr["Email"].ToString(),
                }).ToList();
            }
            finally
            {
            }
            return ledgerlist;
        }        
        public clsZipFile getVoucherdetails(int tnAngleselection, string tcMainstring, string tcSubstring, DateTime tdStartdate, DateTime tdEnddate, int tnEntirevoucher,
                                        string tcStartvoucherno, string tcEndvoucherno, string tcClientfilter, string tcStartclientcode, string tcEndclientcode,
                                        string tcStartclientname, string tcEndClientName, String PreFinancialYear, out string tcXMLFileName)
        {
            try
            {
                dalDebitCreditNote dalDBobj = new dalDebitCreditNote(CurrUserObj);
                DataTable ldtbl = null;
                DataTable ldtblexcel = new DataTable();
                tcXMLFileName = string.Empty;
                string tcexcel = "normal";
                // An "[excelstring]" marker selects the export layout, for example
                // "abc[excelstring]grouped" gives main string "abc" and layout "grouped"; without
                // it the layout stays "normal".
                var arrMainstring = tcMainstring.Split(new string[] { "[" + "excelstring" + "]" }, StringSplitOptions.None);
                if (arrMainstring != null && arrMainstring.Count() >= 2)
                {
                    tcMainstring = arrMainstring[0];
                    tcexcel = arrMainstring[1];
                }

                // If the fixed file "Journal Voucher_arabic.xml" exists in the download folder, it
                // is loaded instead of querying, and every filter argument is then ignored.
                if (File.Exists(bllBase.getDownloadPath("", false) + "Download/Journal Voucher_arabic.xml"))
                {
                    ldtbl = new DataTable();
                    tcXMLFileName = "Download/Journal Voucher_arabic.xml";
                    ldtbl.ReadXml(bllBase.getDownloadPath("", false) + tcXMLFileName);
                    ldtbl.TableName = "Voucherdetails";
                }
                else
                {
                    ldtbl = dalDBobj.getVoucherdetails(tnAngleselection, tcMainstring, tcSubstring, tdStartdate, tdEnddate, tnEntirevoucher, tcStartvoucherno, tcEndvoucherno,
                                                   tcClientfilter, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndClientName, PreFinancialYear);
                    dalDBobj.Dispose();
                    dalDBobj = null;
                    ldtbl.TableName = "Voucherdetails";
                }

                // "grouped" sorts by debit ledger name and debit client name, "grouped1" sorts by
                // docdate and billnooffirm, and both add debitclientcode as Int16 unless the angle
                // is 3. CopyToDataTable throws on zero rows, and any unknown layout exports the
                // empty new table.
                if (tcexcel == "normal")
                    ldtblexcel = ldtbl;
                if (tcexcel == "grouped")
                {
                    if (tnAngleselection == 3)
                        ldtblexcel = ldtbl.AsEnumerable().OrderBy(kk => kk.Field<String>("debitledgername")).ThenBy(kk => kk.Field<String>("debitclientname")).CopyToDataTable();
                    else
                        ldtblexcel = ldtbl.AsEnumerable().OrderBy(kk => kk.Field<String>("debitledgername")).ThenBy(kk => kk.Field<String>("debitclientname")).ThenBy(kk => kk.Field<Int16>("debitclientcode")).CopyToDataTable();
                }
                else if (tcexcel == "grouped1")
                {
                    if (tnAngleselection == 3)
                        ldtblexcel = ldtbl.AsEnumerable().OrderBy(kk => kk.Field<DateTime>("docdate")).ThenBy(kk => kk.Field<String>("billnooffirm")).CopyToDataTable();
                    else
                        ldtblexcel = ldtbl.AsEnumerable().OrderBy(kk => kk.Field<DateTime>("docdate")).ThenBy(kk => kk.Field<String>("billnooffirm")).ThenBy(kk => kk.Field<Int16>("debitclientcode")).CopyToDataTable();
                }
                // The XML goes to a GUID name and tcXMLFileName returns that bare GUID, not a
                // "Download/" path as the other methods return.
                string lcfile = "";
                lcfile = Guid.NewGuid().ToString();
                XmlFileWriter.DataTableToXml(ldtblexcel.DefaultView.ToTable(), lcfile, true);
                tcXMLFileName = lcfile;
                return ServerZip.fnZipData(lcfile);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
