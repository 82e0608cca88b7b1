/*
 * Runs a client ledger invoice export: it loads a compressed setup file, hands the ledger and bank
 * data to the data layer as XML files, and returns a compressed package of results. findemexport
 * reads the ledger, cash bank and cheque bank lists, writes them as schema-bearing XML files in
 * the download folder, and passes those file names to DALClientLedger.findemexport. It then
 * collects the returned zip bytes and output file names into a fixed seven-slot collection.
 * GetDownloadFilePath keeps every caller-supplied file name inside the download folder.
 * CopyFiletoServer is a separate step that hands file names and the batch number straight to the
 * data layer.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Windows.Forms;
using System.IO;



namespace BLL

{
    public partial class BLLClientLedger : BllDisposable
    {
        /// <summary>
        /// The user supplied at construction; every data-layer object in this class is created with
        /// it, and its UserCode is written to the option history.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }
        public BLLClientLedger(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        /// <summary>
        /// Returns the compressed result package and, through tnBatchnumber, the batch number used
        /// for this run. It logs start and completion entries in the option history, and only an
        /// error-free run reaches the completion entry.
        /// </summary>
        public clsZipFile findemexport(DateTime tdVoucherdate, DateTime tdStartdate, string lcFileName, string tcSeriescode, string tcSeriestag, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcCashbankcode, string tcExchangecode, int tnCqddno, DateTime tdTodaydate, DateTime tdPoadate, DateTime tdMarketDate, string tcDatacriteria, int tnClearstocks, int tnCollateralAdd, int tnApplyhaircut, bool IsBradeLin, int tnLowestratefirst, int tnConsideralldone, int tnScripvarmargin, int tnRtgsgeneratechequeno, int tnIgnoreinactive, string tcCliTransferfile, out int tnBatchnumber, DateTime tdIlliquiddate, int tnIgnoreSebimtfproduct, int tnPledgeignore, DateTime tdPledgedate, int tnExcludeFutureoffmarket, int tnUppersideqty, int tnTransfertodefault, int tnIgnorecusaaccount, DateTime tdPayindate, int tnUsecommonsequence, int tnFastmethod, int tnProcessall, int tnExcludeExceptionalclients)
        {
            try
            {
                // Records the start of the run in the option history under code 1833, before any
                // file or database work, so a failed run still leaves a start entry.
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(CurrUserObj.UserCode, "Invoice Creation in Clientlegder Started", 1833, this.GetType().Name, "", "", 0, true, 1);
                // Next batch number for invoices of type 'FC' is the highest BatchNumber cast to
                // int plus one; ISNULL makes an empty table give 1, and a highest batch of 41
                // gives 42.
                DataTable ldt = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable("SELECT ISNULL(Max(Cast(BatchNumber As Int)),0)+1 FROM CINVMASTER (NoLock) WHERE InvType ='FC'", true);
                // The out parameter is set to 0 first, so it stays 0 when the query returns no
                // table or no rows.
                tnBatchnumber = 0;
                if (ldt != null)
                    if (ldt.Rows.Count > 0)
                        tnBatchnumber = Convert.ToInt32(ldt.Rows[0][0]);
                // The setup is read from the download folder under the given name with ".obp"
                // swapped for ".bin", so "BeforeCalc_A.obp" reads "BeforeCalc_A.bin"; the bytes
                // pass through getUncompressByteArray before deserializing.
                byte[] data = Compressor.ConvertFileToByteArr(GetDownloadFilePath(bllBase.getDownloadPath("", false), lcFileName.Replace(".obp", ".bin")));
                byte[] decmpdata = Compressor.getUncompressByteArray(data, "");
                List<ListContainer> LstListSetup = Serialization.Server.Deserialize(decmpdata) as List<ListContainer>;
                // The container list is positional: slot 0 holds the ledger rows, slot 1 the cash
                // bank rows and slot 2 the cheque bank rows, each uncompressed and deserialized
                // separately.
                List<ClientLedger> lstClientLedgerSetup = Serialization.Server.Deserialize(Compressor.getUncompressByteArray(LstListSetup[0].ListItem, "")) as List<ClientLedger>;
                List<DefaultBankDetails> lstClientCashBankSetup = Serialization.Server.Deserialize(Compressor.getUncompressByteArray(LstListSetup[1].ListItem, "")) as List<DefaultBankDetails>;
                List<DefaultBankDetails> lstClientChqBankSetup = Serialization.Server.Deserialize(Compressor.getUncompressByteArray(LstListSetup[2].ListItem, "")) as List<DefaultBankDetails>;

                // When exceptional clients are excluded, only the ledger list is replaced with one
                // read from the file without the "BeforeCalc_" prefix ("BeforeCalc_A.obp" becomes
                // "A.bin"). That file is deserialized without getUncompressByteArray, and its
                // ledger comes through DecompExecute and DeSerializeLarge; both bank lists still
                // come from the first file.
                if (tnExcludeExceptionalclients == 1)
                {
                    data = Compressor.ConvertFileToByteArr(GetDownloadFilePath(bllBase.getDownloadPath("", false), lcFileName.Replace(".obp", ".bin").Replace("BeforeCalc_", "")));
                    LstListSetup = Serialization.Server.Deserialize(data) as List<ListContainer>;
                    lstClientLedgerSetup = Compressor.DeSerializeLarge<ClientLedger>(Compressor.DecompExecute<List<clsZipFile>>(LstListSetup[0].ListItem, ""), "lszipByte");
                }
                String lcBinFinFileName = String.Empty;
                String lcBinStockOutFile = String.Empty;
                DataTable ldtBankDetails = new DataTable();
                // A missing cash bank list becomes an empty list so that ListToDataTable still
                // gets a list to turn into a table.
                if (lstClientCashBankSetup == null)
                {
                    lstClientCashBankSetup = new List<DefaultBankDetails>();
                }
                // A missing cheque bank list is replaced by two placeholder rows whose BankName is
                // "IFSC" and "MICR".
                if (lstClientChqBankSetup == null)
                {
                    lstClientChqBankSetup = new List<DefaultBankDetails>();
                    lstClientChqBankSetup.Add(new DefaultBankDetails { BankName = "IFSC" });
                    lstClientChqBankSetup.Add(new DefaultBankDetails { BankName = "MICR" });
                }
                // A blank transfer file name is passed on unchanged; any other name is resolved
                // under the download folder and must stay inside it.
                if (!string.IsNullOrWhiteSpace(tcCliTransferfile))
                    tcCliTransferfile = GetDownloadFilePath(bllBase.getDownloadPath("", false), tcCliTransferfile);
                // The cash bank rows become a table named tclientcashbanksetup, with Code,
                // BankName, Date and BankCode renamed to the c/d-prefixed column names passed to
                // the data layer.
                ldtBankDetails = XmlFileWriter.ListToDataTable<DefaultBankDetails>(lstClientCashBankSetup);
                ldtBankDetails.TableName = "tclientcashbanksetup";
                ldtBankDetails.Columns["Code"].ColumnName = "cCompanyCode";
                ldtBankDetails.Columns["BankName"].ColumnName = "cBankName";
                ldtBankDetails.Columns["Date"].ColumnName = "dDate";
                ldtBankDetails.Columns["BankCode"].ColumnName = "cBankCode";
                // The GUID is appended directly to the download path string, so the file's folder
                // depends on that path ending in a separator; the schema is written with the data
                // so the column types travel too.
                lcBinFinFileName = String.Format("{0}" + Guid.NewGuid().ToString() + ".obp", bllBase.getDownloadPath("", false));
                ldtBankDetails.WriteXml(lcBinFinFileName, System.Data.XmlWriteMode.WriteSchema);

                // The cheque bank rows get the same renaming into a table named
                // tclientchqbanksetup, in a second GUID-named .obp file.
                ldtBankDetails = XmlFileWriter.ListToDataTable<DefaultBankDetails>(lstClientChqBankSetup);
                ldtBankDetails.TableName = "tclientchqbanksetup";
                ldtBankDetails.Columns["Code"].ColumnName = "cCompanyCode";
                ldtBankDetails.Columns["BankName"].ColumnName = "cBankName";
                ldtBankDetails.Columns["Date"].ColumnName = "dDate";
                ldtBankDetails.Columns["BankCode"].ColumnName = "cBankCode";
                lcBinStockOutFile = String.Format("{0}" + Guid.NewGuid().ToString() + ".obp", bllBase.getDownloadPath("", false));
                ldtBankDetails.WriteXml(lcBinStockOutFile, System.Data.XmlWriteMode.WriteSchema);



                // Only the value 1 turns RTGS cheque number generation on; any other value gives
                // false.
                bool lbRTGSChequeno = tnRtgsgeneratechequeno == 1 ? true : false;
                List<string> lsFileList = new List<string>();

                DataTable ldtfindemexportTable = new DataTable();
                // The ledger rows are turned into a table and then stripped of these columns
                // before export. DataColumnCollection.Remove throws ArgumentException for an
                // absent column, so each name here must exist as a ClientLedger property, or the
                // whole run fails in the catch below.
                ldtfindemexportTable = XmlFileWriter.ListToDataTable<ClientLedger>(lstClientLedgerSetup);
                ldtfindemexportTable.Columns.Remove("cProductcategory");
                ldtfindemexportTable.Columns.Remove("nRate");
                ldtfindemexportTable.Columns.Remove("cBrokcattype");
                ldtfindemexportTable.Columns.Remove("cEmailid");
                ldtfindemexportTable.Columns.Remove("cClientbankifsccode");
                ldtfindemexportTable.Columns.Remove("dStockexpirydate");
                ldtfindemexportTable.Columns.Remove("cPancategorycode");
                ldtfindemexportTable.Columns.Remove("nCangetpermapplicable");
                ldtfindemexportTable.Columns.Remove("cEdisObsr");
                ldtfindemexportTable.Columns.Remove("cStatus");
                ldtfindemexportTable.Columns.Remove("cComments");
                ldtfindemexportTable.Columns.Remove("cStatusphybrid");
                ldtfindemexportTable.Columns.Remove("cRemarksphybrid");
                ldtfindemexportTable.Columns.Remove("cStatuscdsl");
                ldtfindemexportTable.Columns.Remove("cRemarkscdsl");
                ldtfindemexportTable.Columns.Remove("cStatuscsvl");
                ldtfindemexportTable.Columns.Remove("cRemarkscsvl");
                ldtfindemexportTable.Columns.Remove("nFNO");
                ldtfindemexportTable.Columns.Remove("cTenderparticipate");
                ldtfindemexportTable.Columns.Remove("cTenderdelivery");
                ldtfindemexportTable.Columns.Remove("cOrderapprovalstatus");
                ldtfindemexportTable.Columns.Remove("cBenflagfunded");
                ldtfindemexportTable.Columns.Remove("cBenstatustype");
                ldtfindemexportTable.Columns.Remove("cBenstatusremarks");
                ldtfindemexportTable.Columns.Remove("cBenbtstatus");
                ldtfindemexportTable.Columns.Remove("nBenprevisionpercentage");
                ldtfindemexportTable.Columns.Remove("nBenhaircut");
                ldtfindemexportTable.Columns.Remove("nBenhaircutapplied");
                ldtfindemexportTable.Columns.Remove("cBennonunitrad");
                ldtfindemexportTable.Columns.Remove("nBenpvaluevaremed");
                ldtfindemexportTable.Columns.Remove("nBenmargincontribution");
                ldtfindemexportTable.Columns.Remove("nBenvamlimitamt");
                ldtfindemexportTable.Columns.Remove("nBenbtdelvqty");
                ldtfindemexportTable.Columns.Remove("cBenmsgcode");
                ldtfindemexportTable.Columns.Remove("cBenpanverified");
                ldtfindemexportTable.Columns.Remove("cBenunitlimitcheck");
                ldtfindemexportTable.Columns.Remove("cBentenderposition");
                ldtfindemexportTable.Columns.Remove("cBenothcollbroker");
                ldtfindemexportTable.Columns.Remove("cBenhcircutcate");
                ldtfindemexportTable.Columns.Remove("cBenvarmarremarks");
                ldtfindemexportTable.Columns.Remove("cBengraceperiod");
                ldtfindemexportTable.Columns.Remove("cBenaddmarginamount");
                ldtfindemexportTable.Columns.Remove("nBenbankgrlimit");
                ldtfindemexportTable.Columns.Remove("cBengrtype");
                ldtfindemexportTable.Columns.Remove("dBenfromdate");
                ldtfindemexportTable.Columns.Remove("dBentodate");
                ldtfindemexportTable.Columns.Remove("cBenrate");
                ldtfindemexportTable.Columns.Remove("cBengrno");
                ldtfindemexportTable.Columns.Remove("cBengrendorphyue");
                ldtfindemexportTable.Columns.Remove("cBengrstate");
                ldtfindemexportTable.Columns.Remove("cBengrstatus");
                ldtfindemexportTable.Columns.Remove("cBenmarginstatus");
                ldtfindemexportTable.Columns.Remove("nBenqty");
                ldtfindemexportTable.Columns.Remove("nBenpvalue");
                ldtfindemexportTable.Columns.Remove("nBenactualrunqty");
                ldtfindemexportTable.Columns.Remove("nBenactualruntotval");
                ldtfindemexportTable.Columns.Remove("nBenactualtotalvar");
                ldtfindemexportTable.Columns.Remove("nBenelmbyvalueqty");
                ldtfindemexportTable.Columns.Remove("nBenelmbyvaluepval");
                ldtfindemexportTable.Columns.Remove("nBenelimandelmvar");
                ldtfindemexportTable.Columns.Remove("nBenexrate");
                ldtfindemexportTable.Columns.Remove("nBenvalbyqty");
                ldtfindemexportTable.Columns.Remove("nBenvalbypval");
                ldtfindemexportTable.Columns.Remove("nBensharerate");
                ldtfindemexportTable.Columns.Remove("nBensharevalueqty");
                ldtfindemexportTable.Columns.Remove("nBensharevaluepval");
                ldtfindemexportTable.Columns.Remove("nBencommodityvalueqty");
                ldtfindemexportTable.Columns.Remove("nBencommodityvaluepval");
                ldtfindemexportTable.Columns.Remove("nBendisqty");
                ldtfindemexportTable.Columns.Remove("nBendisvalueqty");
                ldtfindemexportTable.Columns.Remove("nBendisvaluepval");
                ldtfindemexportTable.Columns.Remove("nBencollvalueqty");
                ldtfindemexportTable.Columns.Remove("nBencollvaluepval");
                ldtfindemexportTable.Columns.Remove("nBenexprice");
                ldtfindemexportTable.Columns.Remove("cBenncpart");
                ldtfindemexportTable.Columns.Remove("dBenauthorisationdate");
                ldtfindemexportTable.Columns.Remove("nBenbtnetlimit");
                ldtfindemexportTable.Columns.Remove("nBenexpagainstsett");
                ldtfindemexportTable.Columns.Remove("cBenauthorseries");
                ldtfindemexportTable.Columns.Remove("nBenauthorvoucherno");
                ldtfindemexportTable.Columns.Remove("nBenauthorqty");
                ldtfindemexportTable.Columns.Remove("nBenmarginshortfall");
                ldtfindemexportTable.Columns.Remove("dBenmarvaldate");
                ldtfindemexportTable.Columns.Remove("dBenmardate");
                ldtfindemexportTable.Columns.Remove("nBenbenefitused");
                ldtfindemexportTable.Columns.Remove("nBenbenefitusedqty");
                ldtfindemexportTable.Columns.Remove("nBenbtaddlimit");
                ldtfindemexportTable.Columns.Remove("cBenunittransferaccepted");
                ldtfindemexportTable.Columns.Remove("cBenunittransferrejected");
                ldtfindemexportTable.Columns.Remove("nBenreinstateqty");
                ldtfindemexportTable.Columns.Remove("cBenctclstatus");
                ldtfindemexportTable.Columns.Remove("cBenbrokstatus");
                ldtfindemexportTable.Columns.Remove("cBencollscrip");
                ldtfindemexportTable.Columns.Remove("cBenhcstatus");
                ldtfindemexportTable.Columns.Remove("cBenscripdesc");
                ldtfindemexportTable.Columns.Remove("cBenvarremarks");
                ldtfindemexportTable.Columns.Remove("cBenuser");
                ldtfindemexportTable.Columns.Remove("cPenstatustype");
                ldtfindemexportTable.Columns.Remove("cPenstatusremarks");
                ldtfindemexportTable.Columns.Remove("cPenrefno");
                // Commits the removals so the table carries no pending row changes when it is
                // written.
                ldtfindemexportTable.AcceptChanges();
                ldtfindemexportTable.TableName = "tclientledgersetup";
                // The trimmed ledger XML gets a "fceile" plus GUID name with no extension, joined
                // to the download path with a backslash. Only the bare file name goes to the data
                // layer, together with the folder, and the full path is the first entry of the
                // returned file list.
                String lcFinFileName = bllBase.getDownloadPath("", false) + @"\" + "fceile" + Guid.NewGuid();
                ldtfindemexportTable.WriteXml(lcFinFileName, System.Data.XmlWriteMode.WriteSchema);
                lsFileList.Add(lcFinFileName);
                DAL.DALClientLedger dalObjClientLedger = new DAL.DALClientLedger(CurrUserObj);
                DataSet ds = new DataSet();

                String lcStockOutFile = String.Empty;
                String lcMarginFile = String.Empty;
                String marginDatetime = String.Empty;



                // The data layer does the calculation from the three XML files and the options. It
                // returns a DataSet and, through out parameters, the stock-out file, the margin
                // file and a margin date-time string. The RTGS option is passed both as the bool
                // and as the raw int.
                ds = dalObjClientLedger.findemexport(tdVoucherdate, tdStartdate, bllBase.getDownloadPath("", false), System.IO.Path.GetFileName(lcFinFileName), tcSeriescode, tcSeriestag, tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4, tcCashbankcode, tcExchangecode, tnCqddno, tdTodaydate, tdPoadate, tdMarketDate, tcDatacriteria, tnClearstocks, tnCollateralAdd, tnApplyhaircut, IsBradeLin, out lcStockOutFile, tnLowestratefirst, lbRTGSChequeno, lcBinFinFileName, lcBinStockOutFile, tnConsideralldone, tnScripvarmargin, tnRtgsgeneratechequeno, tnIgnoreinactive, tnBatchnumber, tcCliTransferfile, tdIlliquiddate, tnIgnoreSebimtfproduct, tnPledgeignore, tdPledgedate, tnExcludeFutureoffmarket, tnUppersideqty, tnTransfertodefault, tnIgnorecusaaccount, tdPayindate, tnUsecommonsequence, tnFastmethod, tnProcessall, out lcMarginFile, out marginDatetime);
                // These lists stay empty but are still serialized, so each later slot of the
                // result package keeps its position.
                List<ListContainer> lsDetails = new List<ListContainer>();
                List<ClientBreakUp> lstClientBreakUpSetup = new List<ClientBreakUp>();
                List<StockPickup> lstDataStockPickUps = new List<StockPickup>();
                List<BenTransfer> lstDataBendtoTransgenerateObj = new List<BenTransfer>();
                // The report ledger list is built from the trimmed table, not from the
                // deserialized list, so it lacks the removed columns.
                List<ClientLedger> lstClientLegerObj = FillgetClientLedgerSCforReport(ldtfindemexportTable);


                String fileName = "";
                byte[] datalist = null;
                // If the DataSet has a non-empty "zipbyte" table, the first row's zipbyte value is
                // a file path whose bytes fill slot 2; otherwise that slot stays null.
                if (ds != null)
                {
                    if (ds.Tables["zipbyte"] != null && ds.Tables["zipbyte"].Rows.Count > 0)
                    {
                        fileName = ds.Tables["zipbyte"].Rows[0]["zipbyte"] as String;
                        datalist = ConvertFileToByteArr(fileName);
                    }
                }
                // The file list order is fixed: ledger XML, stock-out file, margin file, then the
                // margin date-time string.
                lsFileList.Add(lcStockOutFile);
                lsFileList.Add(lcMarginFile);
                lsFileList.Add(marginDatetime);
                // The completion entry uses the same code 1833 as the start entry, so the two pair
                // up in the option history.
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(CurrUserObj.UserCode, "Invoice Creation in Clientlegder Completed", 1833, this.GetType().Name, "", "", 0, true, 1);
                List<ClientPayMode> lstDataClientPayModeObj = new List<ClientPayMode>();
                // Package slots in order: client breakup, stock pickups, zip bytes, ben transfers,
                // file list, client pay modes, report ledger.
                lsDetails = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(lstClientBreakUpSetup, ""), Compressor.ExeByte(lstDataStockPickUps, ""), datalist, Compressor.ExeByte(lstDataBendtoTransgenerateObj, ""), Compressor.ExeByte(lsFileList, ""), Compressor.ExeByte(lstDataClientPayModeObj, ""), Compressor.ExeByte(lstClientLegerObj, "") });
                return Compressor.Execute(lsDetails, true, false, "");
            }
            catch (Exception exp)
            {
                // The message and stack trace are appended to ErrorLog.txt in the download folder,
                // then a new exception carrying only the message is thrown to the caller.
                File.AppendAllText(bllBase.getDownloadPath("", false) + @"\" + "ErrorLog.txt", exp.Message + Environment.NewLine + exp.StackTrace);
                throw new Exception(exp.Message);
            }
        }


        /// <summary>
        /// Joins the base and the name with no separator added, resolves both to absolute form and
        /// throws UnauthorizedAccessException unless the joined path lies under the base. A null or
        /// empty base resolves to the current directory. With base "C:\dl\", "a.bin" returns
        /// "C:\dl\a.bin", but "..\a.bin" resolves to "C:\a.bin" and throws. The unresolved joined
        /// string is returned, not the resolved one.
        /// </summary>
        private static string GetDownloadFilePath(string tcBasePath, string tcFileName)
        {
            string lcPath = (tcBasePath ?? String.Empty) + (tcFileName ?? String.Empty);
            string lcBase = Path.GetFullPath(String.IsNullOrEmpty(tcBasePath) ? "." : tcBasePath);
            // Adding the trailing separator keeps a sibling such as "C:\dl2\x" from matching the
            // prefix "C:\dl"; the comparison ignores case.
            if (!lcBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
                lcBase += Path.DirectorySeparatorChar;
            string lcFull = Path.GetFullPath(String.IsNullOrEmpty(lcPath) ? "." : lcPath);
            if (!lcFull.StartsWith(lcBase, StringComparison.OrdinalIgnoreCase))
                throw new UnauthorizedAccessException("Invalid file name.");
            return lcPath;
        }

        /// <summary>
        /// Passes the file names, dates and batch number to DALClientLedger.CopyFiletoServer and
        /// returns its message unchanged; tnBatchnumber is expected to be the value findemexport
        /// returned.
        /// </summary>
        public String CopyFiletoServer(DateTime tdVoucherdate, string tcFinfilename, string tcStkfilename, string tcMarFilename, DateTime tdTodaydate, int tnBatchnumber)
        {
            String lcmessage = String.Empty;
            lcmessage = new DAL.DALClientLedger(CurrUserObj).CopyFiletoServer(tdVoucherdate, tcFinfilename, tcStkfilename, tcMarFilename, tdTodaydate, tnBatchnumber);
            return lcmessage;
        }
    }
}
