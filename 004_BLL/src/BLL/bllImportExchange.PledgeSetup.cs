/*
 * Builds margin pledge output from exchange margin data, in one of two modes. With option
 * SUB0.1.3.3.2 it reads the first entry's saved XML margin file and passes one message per
 * distinct client, sponsor, pledge type and ISIN row to bllWhatsapp, then always throws. Otherwise
 * each selected ExchSpanMarginSC entry gets its setup loaded, converted into pledge request lists
 * and written back as XML. If the class-level fileNames list already holds paths, the last loaded
 * dataset is exported to Excel and merged into PDF letters, and everything is zipped into
 * zipFiles. Shared fields are cleared or nulled before returning; RemoveColumn and
 * SetColumnOrdinal do nothing when a column is absent.
 */
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
using SolvoRa.bll.Helper;
using Model;
using System;
using System.Data;
using System.IO;
using System.Linq;

namespace BLL
{
    public partial class bllImportExchange : BllDisposable
    {
        /// <summary>
        /// This function is using for get margin pledge setup 
        /// </summary>
        /// <param name="_listExpDem"></param>
        /// <param name="OptionName"></param>
        /// <param name="WarningMsg"></param>
        /// <returns></returns>
        public System.Collections.Generic.List<Model.clsZipFile> getPledgeSetup(System.Collections.Generic.List<Model.ExchSpanMarginSC> _listExpDem, string OptionName, out string WarningMsg)
        {
            // WarningMsg is assigned only here, so callers always receive an empty string.
            WarningMsg = string.Empty;
            string PledgeType = string.Empty;
            string strFIBSCode = string.Empty;
            // Today's date is used only if no entry is selected; otherwise each selected entry
            // overwrites it, so file names carry the last selected entry's execution date.
            DateTime ExecutionDate = DateTime.Now;
            DataSet dsPledgeFile = new DataSet();
            System.Collections.Generic.List<Model.PoaMarginPledgeRequestSC> lstAllPldgees = new System.Collections.Generic.List<Model.PoaMarginPledgeRequestSC>();
            System.Collections.Generic.List<Model.PoaMarginPledgeRequestSC> lstFinalPldgees = new System.Collections.Generic.List<Model.PoaMarginPledgeRequestSC>();
            DataTable dtPldgee = new DataTable();
            DataSet dsPledgeNSECASH = new DataSet();
            DataSet dsCommExchMarginFile = new DataSet();

            if (OptionName == "SUB0.1.3.3.2")
            {
                // Only the first entry's file name and execution date are used, so _listExpDem
                // must hold at least one item or indexing throws.
                string strfile = _listExpDem[0].TCEXCHMARGINFILE_1;
                System.Data.XmlReadMode XmlReadMode = dsCommExchMarginFile.ReadXml(bllBase.getDownloadPath("") + strfile + ".xml");
                if (dsCommExchMarginFile != null && dsCommExchMarginFile.Tables[0] != null)
                {
                    // The query is deferred, so Count, Any and CopyToDataTable below each re-run
                    // the NotEqual filter over the table.
                    var filterDataRow = from p in dsCommExchMarginFile.Tables[0].AsEnumerable()
                                        where NotEqual(p.Field<string>("MARGIN PLEDGEE CM_SPONSOR BO ID"), "TEST")
                                        select p;

                    if (filterDataRow == null || filterDataRow.Count() == 0)
                    {
                        throw new Exception("Obligation data not available. Please check...");
                    }
                    DataTable dt = filterDataRow.Any() ? filterDataRow.CopyToDataTable() : null;
                    DataView view = new DataView(dt);

                    // The distinct projection on four columns means two rows that differ only in
                    // other columns, such as quantity, produce one message.
                    dt = view.ToTable(true, "CLIENT ID", "INSTRUCTING PARTY CM_SPONSOR BO ID", "TYPE OF PLEDGE TM_CM OBLIGATION", "ISIN code");

                    // Create loop to send a message   
                    foreach (DataRow row in dt.Rows)
                    {
                        var msg = "Please execute Client Margin Pledge/ Re-pledge for the obligation data as received";
                        // The sponsor BO ID is appended straight after the fixed text with no
                        // separator, and the date is formatted as two-digit day, two-digit month
                        // and four-digit year.
                        msg = msg + Convert.ToString(row["INSTRUCTING PARTY CM_SPONSOR BO ID"]) + " dated " + Convert.ToDateTime(_listExpDem[0].DEXCUTIONDT).ToString("dd/MM/yyyy") + Reports.StringTable.Get(805840);

                        new bllWhatsapp(CurrUserObj).SendwhatsApp1(System.Convert.ToString(row["ISIN code"]), "", msg, Convert.ToString(row["CLIENT ID"]), Convert.ToDateTime(_listExpDem[0].DEXCUTIONDT), Convert.ToString(row["TYPE OF PLEDGE TM_CM OBLIGATION"]));
                    }
                }
                // Reached even after messages were sent, so this option never returns a list; the
                // caller receives the string-table text as an exception message.
                throw new Exception(Reports.StringTable.Get(806296));
            }

            // Unselected entries are skipped entirely, and the variables set below keep the values
            // from the last selected entry.
            foreach (ExchSpanMarginSC ExpDem in _listExpDem)
            {
                if (ExpDem.Nselect)
                {
                    PledgeType = ExpDem.PledgeMethod.Trim();
                    ExecutionDate = Convert.ToDateTime(ExpDem.DEXCUTIONDT);
                    strFIBSCode = ExpDem.FIBSACCT;

                    // The first table is renamed NSEFO and the second NSECASH, so the later
                    // lookups by name and the PledgeType choice depend on this order.
                    dsCommExchMarginFile = LoadPledgeSetup(ExpDem, OptionName);
                    if (dsCommExchMarginFile != null && dsCommExchMarginFile.Tables.Count > 0)
                    {
                        dsCommExchMarginFile.Tables[0].TableName = "NSEFO";
                        if (dsCommExchMarginFile.Tables.Count > 1)
                            dsCommExchMarginFile.Tables[1].TableName = "NSECASH";

                        // This holds a reference to the same dataset rather than a copy, and it is
                        // replaced on each selected entry, so only the last entry's tables reach
                        // the export stage.
                        dsPledgeNSECASH = dsCommExchMarginFile;
                    }
                    if (dsCommExchMarginFile != null && dsCommExchMarginFile.Tables.Count > 0)
                    {
                        if (dsCommExchMarginFile.Tables["NSEFO"] != null && dsCommExchMarginFile.Tables["NSEFO"].Rows.Count > 0)
                        {
                            if (ExpDem.CSCRIPNAME == "NSECURFO")
                            {
                                WriteFileBatches(dsCommExchMarginFile.Tables["NSEFO"]);
                            }

                            // The converters receive copies, so the tables in the dataset stay as
                            // loaded for the Excel export. Each selected entry replaces both
                            // lists.
                            lstAllPldgees = ConvertToPledgeRequests(dsCommExchMarginFile.Tables["NSEFO"].Copy());
                            dtPldgee = dsCommExchMarginFile.Tables["NSEFO"];
                        }
                        if (dsCommExchMarginFile.Tables["NSECASH"] != null && dsCommExchMarginFile.Tables["NSECASH"].Rows.Count > 0)
                        {
                            lstFinalPldgees = ConvertToPledgeRequestsAlt(dsCommExchMarginFile.Tables["NSECASH"].Copy());
                            // When both tables have rows, dtPldgee ends up pointing at NSECASH.
                            dtPldgee = dsCommExchMarginFile.Tables["NSECASH"];
                        }

                    }

                    // The dataset is written under the entry's TCEXCHMARGINFILE_1 name, which is
                    // the name the SUB0.1.3.3.2 branch reads back.
                    XmlFileWriter.DataSetToXml(dsCommExchMarginFile, ExpDem.TCEXCHMARGINFILE_1);
                }
            }


            // Export and zipping run only when fileNames already holds at least one path.
            // Otherwise the method goes straight to cleanup and returns zipFiles without adding to
            // it.
            if (fileNames != null && fileNames.Count > 0)
            {
                System.Collections.Generic.List<string> fileNamesXls = new System.Collections.Generic.List<string>();
                int i = 0;
                foreach (string fpath in fileNames)
                {
                    string extnsn = string.Empty;
                    if (!string.IsNullOrWhiteSpace(Path.GetExtension(fpath)))
                        extnsn = fpath.Replace(Path.GetExtension(fpath), ".xlsx");
                    else
                        extnsn = fpath + ".xlsx";
                }

                fileNames.AddRange(fileNamesXls);
                System.Collections.Generic.List<string> lstparas = new System.Collections.Generic.List<string>();

                foreach (System.Data.DataTable dtbl in dsPledgeNSECASH.Tables)
                {
                    // NSEFO maps to MARGIN_PLEDGEE_EOD and any other table name maps to
                    // NSECASH_MARGIN_PLEDGEE. The value names both output files and selects the
                    // letter template.
                    PledgeType = dtbl.TableName == "NSEFO" ? "MARGIN_PLEDGEE_EOD" : "NSECASH_MARGIN_PLEDGEE";

                    dtPldgee = dtbl;
                    if (dtPldgee != null && dtPldgee.Rows.Count > 0)
                    {
                        DataTable dtFiltered = new System.Data.DataTable();
                        // Only the two listed license values, and only tables with a POA CLIENT
                        // CODE column, produce files. Every other table keeps an empty dtFiltered
                        // and just reaches the cleanup.
                        if ((CurrUserObj.lcLicVal == Reports.StringTable.Get(414006) || CurrUserObj.lcLicVal == "346129MIMETO") && dtPldgee.Columns.Contains("POA CLIENT CODE"))
                        {
                            DataRow[] dtPoa = dtPldgee.Select("[POA CLIENT CODE] IS NOT NULL");
                            // CopyToDataTable throws on an empty row array, hence the length check
                            // before copying.
                            if (dtPoa.Length > 0)
                                dtFiltered = (dtPldgee.Select("[POA CLIENT CODE] IS NOT NULL")).CopyToDataTable();
                            if (dtFiltered != null && dtFiltered.Rows.Count > 0 && (CurrUserObj.lcLicVal == Reports.StringTable.Get(414006) || CurrUserObj.lcLicVal == "346129MIMETO"))
                            {
                                // For example, NSEFO yields MARGIN_PLEDGEE_EOD_ followed by a
                                // two-digit day, three-letter month and four-digit year. The xlsx
                                // and pdf share this base name.
                                var baseFileName = PledgeType + "_" + ExecutionDate.ToString("ddMMMyyyy");
                                var fileExtension = ".xlsx";

                                string fmFullFileName = string.Format("{0}{1}{2}", bllBase.getDownloadPath(), baseFileName, fileExtension);

                                dtFiltered = PrepareExportTable(dtFiltered);
                                System.Data.DataSet dsPledge = new System.Data.DataSet();
                                dsPledge.Tables.Add(dtFiltered.Copy());
                                string ws_name = "MARGIN_PLEDGEE";
                                bool bExecuted = new SolvoRa.bll.Helper.ExcelGenerator().CreateFII(fmFullFileName, dsPledge, false, ws_name, null, null, true, 0, false);
                                fileNames.Add(bllBase.getDownloadPath() + baseFileName + fileExtension);
                                memoryStream = null;
                                System.Collections.Generic.List<Model.PoaMarginPledgeRequestSC> lstPledgees = new System.Collections.Generic.List<Model.PoaMarginPledgeRequestSC>();
                                // Only the first template returned is used, so getPledgeLetters
                                // must return at least one entry.
                                var pledgeLetters = new bllAccountOpeningLetter(CurrUserObj).getPledgeLetters(PledgeType);
                                byte[] fileData = pledgeLetters[0];
                                memoryStream = new MemoryStream(fileData);

                                if (dtbl.TableName == "NSEFO")
                                {
                                    lstPledgees = lstAllPldgees;
                                }
                                else
                                {
                                    lstPledgees = lstFinalPldgees;
                                }

                                // For the license value from string 414006 only, the listed client
                                // abbreviations are dropped. The result is a new list, so the
                                // lists built above stay intact.
                                if (lstPledgees != null && CurrUserObj.lcLicVal == Reports.StringTable.Get(414006))
                                {
                                    lstPledgees = lstPledgees.Where(x => x.CCLIENTABBR != "FII" && x.CCLIENTABBR != "FPI" && x.CCLIENTABBR != "SCOTT" && x.CCLIENTABBR != "CPU" && x.CCLIENTABBR != "BRK" && x.CCLIENTABBR != "COMP").Select(x => x).ToList();
                                }

                                if (lstPledgees != null && lstPledgees.Count > 0)
                                {
                                    #region Generate Dmats Letters

                                    // edit holds the loaded template and resultDoc receives the
                                    // merged output.
                                    DevExpress.XtraRichEdit.RichEditDocumentServer edit = new DevExpress.XtraRichEdit.RichEditDocumentServer();
                                    DevExpress.XtraRichEdit.RichEditDocumentServer resultDoc = new DevExpress.XtraRichEdit.RichEditDocumentServer();
                                    edit.LoadDocument(memoryStream, DevExpress.XtraRichEdit.DocumentFormat.Doc);

                                    // Only records whose client code matches the first record go
                                    // into the merge. For codes A, A, B the letter gets two
                                    // sections for A and none for B.
                                    var clientcode = lstPledgees[0].CCLIENTCODE;
                                    // The list holds the same objects as the source list, so this
                                    // FIBSACCT change also appears in the collections serialized
                                    // later.
                                    lstPledgees[0].FIBSACCT = strFIBSCode;

                                    // The handler is attached only for this merge and PDF export
                                    // and is detached right afterwards.
                                    resultDoc.CalculateDocumentVariable += OnCalculateDocumentVariable;
                                    edit.Options.MailMerge.DataSource = lstPledgees.Where(item => item.CCLIENTCODE == clientcode).Select(item => item).ToList();
                                    MailMergeOptions options = edit.CreateMailMergeOptions();
                                    // NewSection puts each record in its own section. Unlinking
                                    // headers and footers lets each section keep its own.
                                    options.MergeMode = MergeMode.NewSection;
                                    options.HeaderFooterLinkToPrevious = false;
                                    edit.MailMerge(options, resultDoc);
                                    // FileMode.Create overwrites any existing PDF with the same
                                    // name.
                                    using (var outputStream = new System.IO.FileStream(bllBase.getDownloadPath() + PledgeType + "" + "_" + ExecutionDate.ToString("ddMMMyyyy") + ".pdf", System.IO.FileMode.Create, System.IO.FileAccess.Write))
                                    {
                                        resultDoc.ExportToPdf(outputStream);
                                    }

                                    resultDoc.CalculateDocumentVariable -= OnCalculateDocumentVariable;

                                    fileNames.Add(bllBase.getDownloadPath() + PledgeType + "" + "_" + ExecutionDate.ToString("ddMMMyyyy") + ".pdf");

                                    edit.Dispose();
                                    edit = null;
                                    resultDoc.Dispose();
                                    resultDoc = null;
                                    #endregion Generate Dmats Letters
                                }

                                dsPledge.Dispose();
                                dsPledge = null;
                                // The list is cleared only when it is the filtered copy, because
                                // clearing lstAllPldgees or lstFinalPldgees would empty the lists
                                // serialized below.
                                if (lstPledgees != lstAllPldgees && lstPledgees != lstFinalPldgees) lstPledgees.Clear();
                                lstPledgees = null;
                                pledgeLetters.Clear();
                                pledgeLetters = null;
                                fileData = null;
                                memoryStream.Dispose();
                                memoryStream = null;
                            }
                        }
                        // Runs for every non-empty table, including those that produced no files.
                        dtFiltered.Rows.Clear();
                        dtFiltered.Columns.Clear();
                        dtFiltered = null;
                    }
                }
                // Every collected path is zipped under a name from getFileName, including any
                // paths that were present before this method ran.
                zipFiles.Add(Compressor.createZip(bllBase.getFileName(), fileNames.ToArray()));
                Model.clsZipFile pledgeZip = new Model.clsZipFile();
                if (dsPledgeFile != null && dsPledgeFile.Tables.Count > 0)
                {
                    string pledgeFileName = bllBase.getFileName();
                    XmlFileWriter.DataSetToXml(dsPledgeFile, pledgeFileName);
                    pledgeZip = Compressor.createZip(pledgeFileName, bllBase.getDownloadPath() + pledgeFileName + ".xml");
                }

                // expDemList refers to the caller's list, not a copy, so clearing it empties the
                // list the caller passed in.
                System.Collections.Generic.List<Model.ExchSpanMarginSC> expDemList = _listExpDem;
                containers = Compressor.AddCollection(Compressor.ExeByte(expDemList));
                zipFiles.Add(Compressor.Execute(containers));
                // Both pledge request lists are bundled into one container, after any FIBSACCT
                // update made during the merge.
                zipFiles.Add(Compressor.Execute(Compressor.AddCollection(Compressor.ExeByte(lstAllPldgees), Compressor.ExeByte(lstFinalPldgees))));
                expDemList.Clear();
                expDemList = null;

            }

            // Cleanup nulls the shared fileNames and containers fields, so they are null after
            // every normal return.
            dsPledgeFile.Clear();
            dsPledgeFile.Dispose();
            dsPledgeFile = null;
            lstAllPldgees.Clear();
            lstAllPldgees = null;
            lstFinalPldgees.Clear();
            lstFinalPldgees = null;
            // dtPldgee is a table inside dsPledgeNSECASH, so this empties that table before the
            // dataset is disposed.
            dtPldgee.Rows.Clear();
            dtPldgee.Columns.Clear();
            dtPldgee = null;
            dsPledgeNSECASH.Dispose();
            dsPledgeNSECASH = null;
            dsCommExchMarginFile.Dispose();
            dsCommExchMarginFile = null;
            fileNames.Clear();
            fileNames = null;
            _listExpDem.Clear();
            _listExpDem = null;

            containers.Clear();
            containers = null;

            // zipFiles is a class-level list that is not cleared here, so it returns everything
            // added in this call together with anything it already held.
            return zipFiles;


        }

        /// <summary>
        /// Does nothing when the column is absent, so callers can remove optional columns without
        /// checking first.
        /// </summary>
        private void RemoveColumn(System.Data.DataTable dtRepledgee, string CollumName)
        {
            if (dtRepledgee.Columns.Contains(CollumName))
            {
                dtRepledgee.Columns.Remove(CollumName);
            }
        }

        /// <summary>
        /// Does nothing when the column is absent. SetOrdinal shifts the other columns, and an
        /// ordinal outside the column range throws.
        /// </summary>
        private void SetColumnOrdinal(System.Data.DataTable dtRepledgee, string CollumName, int Ordinal)
        {
            if (dtRepledgee.Columns.Contains(CollumName))
            {
                dtRepledgee.Columns[CollumName].SetOrdinal(Ordinal);
            }
        }
    }
}
