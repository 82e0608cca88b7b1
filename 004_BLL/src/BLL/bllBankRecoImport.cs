/*
 * Collects a country's client bank accounts and imports their statement files, returning the
 * results as compressed containers. getBankrecoimportDetail reads the linked client accounts and
 * fills in bank names from a country lookup. It takes file names and types from today's
 * received-file list, then packs these lists with the sample file fields into one compressed
 * result. Bankstmtimpo takes the account list back and calls BankrecoFunctio once per account, and
 * each call imports one file through the data layer and appends one serialized pair of grids, or
 * error rows, to the shared instance lists. Bankstmtimpo then compresses those lists, while
 * CheckIsFileImported only passes its arguments to the data-layer helper.
 */
using BLL;
using DAL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Windows;
using Model;


namespace BLL
{
    /// <summary>
    /// Lists client bank accounts and imports their statement files. The container lists are
    /// instance fields that are never cleared, so each call adds to what earlier calls on the same
    /// instance left behind.
    /// </summary>
    public class bllBankRecoImport : BllDisposable
    {
        /// <summary>
        /// User handed to every data-layer object this class creates.
        /// </summary>
        private modUser CurrUserObj { get; set; }
        /// <summary>
        /// Output of Bankstmtimpo, which adds two entries per call: the packed ListTable11 and the
        /// packed ListTable2L.
        /// </summary>
        List<ListContainer> Containerlist = new List<ListContainer>();
        /// <summary>
        /// Working grid for the file being imported. BankrecoFunctio replaces it at the start of
        /// each file, so it holds only that file's rows.
        /// </summary>
        List<BankImportFiledsGridTable1> ListTable1 = new List<BankImportFiledsGridTable1>();
        List<BankImportFiledsGridTable2> ListTable2 = new List<BankImportFiledsGridTable2>();
        /// <summary>
        /// One serialized grid-one entry per file handled by BankrecoFunctio, in call order, added
        /// on success and on failure alike. ListTable2L does the same for grid two, so entry n of
        /// both lists belongs to the same file.
        /// </summary>
        List<ListContainer> ListTable11 = new List<ListContainer>();
        List<ListContainer> ListTable2L = new List<ListContainer>();
        public bllBankRecoImport(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }
        public clsZipFile getBankrecoimportDetail(string tcCountryName)
        {
            try
            {
                dalLDClassLibrary LoDalClass = new dalLDClassLibrary(this.CurrUserObj);

                // Only the first page of at most 300 client rows is requested, so accounts beyond
                // that are not listed.
                int tnMaxRows = 300;
                int tnCurrentPage = 0;
                string tcClientName = string.Empty;
                string tcClientCode = string.Empty;
                string tcClientType = "BNKCSHLINK";
                string tcMarket = string.Empty;
                string tcModule = "ACTCLIENTLINKING";
                System.Data.DataTable LdtClientlistingdetail = new System.Data.DataTable();
                LdtClientlistingdetail = LoDalClass.getClientlisttable(tnMaxRows, tnCurrentPage, tcClientName, tcClientCode, tcClientType, tcMarket, tcModule);
                // The country name is passed as the fileType argument, so "TURKEY" leaves every
                // bank name blank.
                List<BankRecoImportSC> ListBankImport = getClientlisttable(LdtClientlistingdetail, tcCountryName);

                dalBankRecoImport LodalBankRecoImport = new dalBankRecoImport(this.CurrUserObj);
                string lcquiry = LodalBankRecoImport.bankrecolookupQuiry(tcCountryName);
                // The same DataTable variable now holds the lookup rows, because the client rows
                // were already copied into ListBankImport.
                LdtClientlistingdetail = LoDalClass.LD_DataTable(lcquiry, true);
                List<BankrecolookupSC> Listbankrecolookup = getListBankrecolookupSC(LdtClientlistingdetail);

                if (Listbankrecolookup != null && Listbankrecolookup.Count > 0)
                {
                    // Matching compares trimmed codes and takes the first lookup row. Accounts
                    // with no match keep the name set in getClientlisttable, which is the FIBSACCT
                    // value or the text "BANKNAME".
                    foreach (var item in ListBankImport.Where(x => !string.IsNullOrWhiteSpace(x.CSOURCEBANK)))
                    {
                        var BankrecolookupItem = Listbankrecolookup.Where(n => n.CBANKCode.Trim() == item.CSOURCEBANK.Trim()).FirstOrDefault();

                        if (BankrecolookupItem != null)
                            item.CBANKNAME = BankrecolookupItem.CBANKNAME;
                    }
                }

                // Received-file list for the current date under the code "BNKRCN".
                DataTable LdtMarginFile = new dalMarginMoney(this.CurrUserObj).getExchfilename("", System.DateTime.Now, "BNKRCN", "", "", "", 0);
                if (LdtMarginFile != null && LdtMarginFile.Rows.Count > 0)
                {
                    foreach (DataRow drmfrows in LdtMarginFile.Rows)
                    {
                        // Each row goes to the first account whose trimmed owner code equals its
                        // cownname. If several rows share an owner, the last row read sets the
                        // file name and type, and rows with no matching account are ignored.
                        BankRecoImportSC obj = (ListBankImport.Where(x => x.OOWNCODE.Trim() == drmfrows.Field<string>("cownname").Trim()).FirstOrDefault());
                        if (obj != null)
                        {
                            obj.CFILENAME = drmfrows.Field<string>("NEWFILENAME").Trim();
                            obj.FileType = drmfrows.Field<string>("CATYPE").Trim();
                        }
                    }
                }

                DataTable LdtSampleFieldData = LoDalClass.getSampleFileFields("SAMPLEFILESBNKRCN");
                List<ListContainer> LcResultcontainer = new List<ListContainer>();
                // The three payloads are, in order, accounts, bank lookup and sample files, and
                // the receiver must unpack them in that order.
                LcResultcontainer = Compressor.AddCollection(Compressor.ExeByte(ListBankImport), Compressor.ExeByte(Listbankrecolookup), Compressor.ExeByte(bllCommon.FillSampleFiles(LdtSampleFieldData)));

                string lcHistData = "Show BankRecoImport";
                LoDalClass.OptionHistory("Bank Reconciliation Import", lcHistData, 187, "BankRecoImport", "", "", 0, true, 1);
                

                return Compressor.Execute(LcResultcontainer);

            }
            catch (Exception ex)
            {
                // The log keeps the original stack trace, because the trace of the rethrown
                // exception starts in this method.
                bllBase.WriteLog("GetBankrecoimportDetail - BLL", ex.Message + " - " + ex.StackTrace, "", true, true);
                throw ex;
            }
        }

        /// <summary>
        /// Maps each lookup row to country, bank code and name, and returns an empty list for an
        /// empty table. A missing column makes the row access throw, and the exception is rethrown
        /// to the caller.
        /// </summary>
        private List<BankrecolookupSC> getListBankrecolookupSC(System.Data.DataTable LdtGetData)
        {
            List<BankrecolookupSC> LoClientlistsource = null;
            try
            {
                LoClientlistsource = LdtGetData.Rows.Cast<System.Data.DataRow>().Select(row => new BankrecolookupSC
                {
                    CCOUNTRY = bllBase.String(row["CCOUNTRY"], true)
                    ,
                    CBANKCode = bllBase.String(row["CBANKCode"], true)
                    ,
                    CBANKNAME = bllBase.String(row["CBANKNAME"], true)
                }).ToList();

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return LoClientlistsource;
        }

        /// <summary>
        /// Each source column is read only when the table has it, and an empty string is used
        /// otherwise.
        /// </summary>
        private List<BankRecoImportSC> getClientlisttable(DataTable table, string fileType)
        {
            List<BankRecoImportSC> LoClientlistsource = null;
            try
            {
                // FIBSACCT is filled from the cabccode column, while CSOURCEBANK and CBANKNAME
                // come from the FIBSACCT column. Example outside TURKEY: FIBSACCT "X1" gives
                // CBANKNAME "X1" and CSOURCEBANK "X1", and a blank value gives CBANKNAME
                // "BANKNAME". IsFileExists is true only when that column reads "true" in any case,
                // and the rows are sorted by the cabccode value.
                LoClientlistsource = table.Rows.Cast<System.Data.DataRow>().Select(row => new BankRecoImportSC
                {
                    OOWNCODE = table.Columns.Contains("cownname") ? bllBase.String(row["cownname"], true) : ""
                    ,
                    FIBSACCT = table.Columns.Contains("cabccode") ? bllBase.String(row["cabccode"], true) : ""
                    ,
                    CBANKNAME = fileType == "TURKEY" ? "" : (table.Columns.Contains("FIBSACCT") && !string.IsNullOrWhiteSpace(bllBase.String(row["FIBSACCT"], true)) ? bllBase.String(row["FIBSACCT"], true) : "BANKNAME")
                    ,
                    DBANKRECOIMPORTDATE = System.DateTime.Now
                    ,
                    CSOURCEBANK = table.Columns.Contains("FIBSACCT") ? bllBase.String(row["FIBSACCT"], true) : ""
                    ,
                    IsFileExists = table.Columns.Contains("FIBSACCT") ? "true".Equals(bllBase.String(row["FIBSACCT"], true), StringComparison.OrdinalIgnoreCase) : false
                }).OrderBy(row => row.FIBSACCT).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return LoClientlistsource;
        }

        /// <summary>
        /// Each file overwrites lcError, so afterwards it holds only the last file's message, or
        /// stays empty if that file succeeded. Earlier failures show only as ERROR rows in the
        /// grids.
        /// </summary>
        public clsZipFile Bankstmtimpo(List<BankRecoImportSC> LoListBankImport, out string lcError)
        {
            lcError = string.Empty;

            foreach (var LobjBankImport in LoListBankImport)
            {
                BankrecoFunctio(LobjBankImport, out lcError);
            }

            // The first container carries one grid-one entry per processed file, and the second
            // carries the matching grid-two entries.
            Containerlist.Add(new ListContainer { ListItem = Compressor.ExeByte(ListTable11) });
            Containerlist.Add(new ListContainer { ListItem = Compressor.ExeByte(ListTable2L) });
            return Compressor.Execute(Containerlist);
        }

        public void BankrecoFunctio(BankRecoImportSC vParam, out string lcError)
        {
            DataSet ldsResult = null;
            lcError = string.Empty;
            // Fresh lists for each file keep one file's rows out of the next file's entry.
            ListTable1 = new List<BankImportFiledsGridTable1>();
            ListTable2 = new List<BankImportFiledsGridTable2>();
            try
            {
                string lcDownloadPath = bllBase.getDownloadPath("");
                dalBankRecoImport dal = new dalBankRecoImport(this.CurrUserObj);

                string DTDATA = vParam.OOWNCODE;
                DateTime DBiMPORTDATE = vParam.DBANKRECOIMPORTDATE;
                string CBANKNAME = vParam.CBANKNAME;
                // The path is built from NEWFILENAME, not from the CFILENAME that
                // getBankrecoimportDetail sets.
                string CFILENAME = lcDownloadPath + vParam.NEWFILENAME;
                string CACCTNO = vParam.CACCOUNTNO;
                // Only the exact text "TXT File(*.TXT)" is passed on, and any other value,
                // including null, is sent as "EXCEL".
                string cFileTypeTxt = vParam.FileType == "TXT File(*.TXT)" ? vParam.FileType : "EXCEL";
                // The tcIgnoreCMS flag is sent as the string "1" or "0".
                ldsResult = dal.Bankstmtimpo(DTDATA, DBiMPORTDATE, CBANKNAME, CFILENAME, CACCTNO, cFileTypeTxt, vParam.CMSFlag, vParam.tcOrignalfilename, Convert.ToString(vParam.tcIgnoreCMS ? "1" : "0"));

                if (ldsResult != null && ldsResult.Tables.Count > 0)
                {
                    // "Table" and "Table1" are the default names a DataSet fill gives to the first
                    // and second result sets.
                    if (ldsResult.Tables["Table"] != null && ldsResult.Tables["Table"].Rows.Count > 0)
                    {
                        // When "Table" is missing or empty, ListTable1 stays empty for this file.
                        ListTable1 = getListBankImportFiledsGridTable1(ldsResult.Tables["Table"], vParam.OOWNCODE);
                    }
                    if (ldsResult.Tables["Table1"] != null && ldsResult.Tables["Table1"].Rows.Count > 0)
                    {
                        // ListTable2 likewise stays empty when "Table1" has no rows.
                        ListTable2 = getListBankImportFiledsGridTable2(ldsResult.Tables["Table1"], vParam.OOWNCODE);
                    }
                }
                else
                {
                    // Caught just below. Example: OOWNCODE "C01" yields lcError "Imported FileC01
                    // - Nullresult".
                    throw new Exception("Nullresult");
                }


                // Added only after both grids are built, so each successful file contributes
                // exactly one pair.
                ListTable11.Add(new ListContainer { ListItem = Compressor.ExeByte(ListTable1) });
                ListTable2L.Add(new ListContainer { ListItem = Compressor.ExeByte(ListTable2) });
            }
            catch (Exception ex)
            {

                // The message joins the owner code straight after "Imported File", then the
                // exception text.
                lcError = "Imported File" + vParam.OOWNCODE + " - " + ex.Message.ToString();
                // The error row is appended to the list as it stands. The grid sent for a failed
                // file can therefore also contain rows read for this file before the failure.
                ListTable1.Add(new BankImportFiledsGridTable1
                {
                    ERROR = "Imported File" + vParam.OOWNCODE + " - " + ex.Message.ToString()
                });
                ListTable2.Add(new BankImportFiledsGridTable2
                {
                    ERROR = "Imported File" + vParam.OOWNCODE + " - " + ex.Message.ToString()
                });
                // A failed file still gets its pair of entries, which keeps both lists aligned
                // with the input order.
                ListTable11.Add(new ListContainer { ListItem = Compressor.ExeByte(ListTable1) });
                ListTable2L.Add(new ListContainer { ListItem = Compressor.ExeByte(ListTable2) });
            }


        }
        /// <summary>
        /// Every row is stamped with the owner code passed in as bankCode. All eight source columns
        /// must exist, or the row access throws and BankrecoFunctio turns the failure into error
        /// rows.
        /// </summary>
        private List<BankImportFiledsGridTable1> getListBankImportFiledsGridTable1(DataTable LdtGetData, string bankCode)
        {
            List<BankImportFiledsGridTable1> LoClientlistsource = null;
            try
            {

                LoClientlistsource = LdtGetData.Rows.Cast<System.Data.DataRow>().Select(row => new BankImportFiledsGridTable1
                {
                    BANKCODE = bankCode.ToString()
                    ,
                    DTRANDATE = bllBase.DateTime(row["DTRANDATE"])
                    ,
                    CDESCRIPT = bllBase.String(row["CDESCRIPT"], true)
                    ,
                    CINSTRUNO = bllBase.String(row["CINSTRUNO"], true)
                    ,
                    NDEBIT = bllBase.Double(row["NDEBIT"])
                    ,
                    NCREDIT = bllBase.Double(row["NCREDIT"])
                    ,
                    CIMPORTED = bllBase.String(row["CIMPORTED"], true)
                    ,
                    CNARRAT = bllBase.String(row["CNARRAT"], true)
                    ,
                    CUTRNUMBER = bllBase.String(row["CUTRNUMBER"], true)
                }).ToList();


            }
            catch (Exception ex)
            {
                throw ex;
            }
            return LoClientlistsource;
        }
        /// <summary>
        /// Grid two reads CCHEQUENO, NDRAMOUNT and NCRAMOUNT where grid one reads CINSTRUNO, NDEBIT
        /// and NCREDIT, and a missing column is handled the same way.
        /// </summary>
        private List<BankImportFiledsGridTable2> getListBankImportFiledsGridTable2(DataTable LdtGetData, string bankCode)
        {
            List<BankImportFiledsGridTable2> LoClientlistsource = null;
            try
            {

                LoClientlistsource = LdtGetData.Rows.Cast<System.Data.DataRow>().Select(row => new BankImportFiledsGridTable2
                {
                    BANKCODE = bankCode.ToString()
                    ,
                    DTRANDATE = bllBase.DateTime(row["DTRANDATE"])                   
                    ,
                    CDESCRIPT = bllBase.String(row["CDESCRIPT"], true)
                    ,
                    CNARRAT = bllBase.String(row["CNARRAT"], true)
                    ,
                    CCHEQUENO = bllBase.String(row["CCHEQUENO"], true)
                    ,
                    CIMPORTED = bllBase.String(row["CIMPORTED"], true)
                    ,
                    NDRAMOUNT = bllBase.Double(row["NDRAMOUNT"])
                    ,
                    NCRAMOUNT = bllBase.Double(row["NCRAMOUNT"])
                    ,
                    CUTRNUMBER = bllBase.String(row["CUTRNUMBER"], true)
                }).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return LoClientlistsource;
        }
        /// <summary>
        /// Passes the user and arguments unchanged to the data-layer check and returns its result.
        /// </summary>
        public bool CheckIsFileImported(string vFileType, DateTime vTransactionDate, string vFileName)
        {
            return DAL.DALHelper.CheckIsFileImported(this.CurrUserObj, vFileType, vTransactionDate, vFileName);
        }
    }
}
