/*
 * Works the business layer for changing the client codes on trades. It pulls change candidates
 * from the data layer, exports the old and new client lists back through it, builds the
 * counterparty-deal (Cpdeals) and DVP outputs, and for MCX pushes rows to an external web API in
 * batches. Every public path creates a fresh DAL object with the stored user and calls DisposeDal
 * in its finally block, so each call starts with no DAL left from an earlier one. Results go back
 * to the caller as compressed payloads or zip files built by Compressor. FillClIdMod is the shared
 * row-to-entity mapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Data;
using System.ComponentModel;
using Reports;

namespace BLL
{
    public class bllClientIdModification : BllDisposable
    {
        /// <summary>
        /// Data-layer object for the current call only. Each method creates it just before use, and
        /// DisposeDal clears it.
        /// </summary>
        private DAL.dalClientIdModification dalObj = null;

        /// <summary>
        /// Keeps the user so that every DAL and helper object created later in this class is built
        /// for the same user.
        /// </summary>
        public bllClientIdModification(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        private Model.modUser CurrUserObj { get; set; }

        /// <summary>
        /// Can be called more than once. Setting the field to null after disposing keeps a second
        /// call from disposing the same object again.
        /// </summary>
        private void DisposeDal()
        {
            if (dalObj != null)
                dalObj.Dispose();
            dalObj = null;
        }

        #region "Client code change"
        /// <summary>
        /// Fetches the change candidates from the DAL, maps each row with FillClIdMod and returns
        /// them compressed. The finally block releases the DAL and the table whether the call
        /// succeeds or throws.
        /// </summary>
        public Model.clsZipFile Clientcodechange(int tnDatasessionid, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate, string tcBooktype, string tcExchangeOperation, string tcOddlotbooktypecode, string tcOddlotBooktype, int tnOddlotSettlement, int tnIgnoreInstitution, int tnFamilyinstmovement)
        {
            dalObj = new DAL.dalClientIdModification(CurrUserObj);
            DataTable dtResult = null;
            try
            {
                dtResult = dalObj.Clientcodechange(tnDatasessionid, tcExchangecode, tcBooktypecode, tnSettlement, tdTransactiondate, tcBooktype, tcExchangeOperation, tcOddlotbooktypecode, tcOddlotBooktype, tnOddlotSettlement, tnIgnoreInstitution, tnFamilyinstmovement);
                return Compressor.Execute(FillClIdMod(dtResult), true);
            }
            catch (Exception Exc)
            {
                throw Exc;
            }
            finally
            {
                DisposeDal();
                DisposeDataTable(ref dtResult);
            }
        }

        /// <summary>
        /// Reads a compressed upload whose container holds the old-client list in slot 0 and the
        /// new-client list in slot 1. Each non-empty list is written to its own schema-bearing XML
        /// file and handed to the DAL export, and the two resulting import files are zipped
        /// together. The incoming tcFilepath value is ignored because the download path replaces
        /// it.
        /// </summary>
        public Model.clsZipFile Clientcodechangeexport(int tnDatasessionid, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate, string tcFilepath, string tcBooktype, string tcExchangeOperation, out string tcClientcodeFiletoimport, string tcOddlotbooktypecode, string tcOddlotBooktype, int tnOddlotSettlement, int tnIgnoreInstitution, int tnFamilyinstmovement, string tcClichnXmlfile, string tcNExchangecode, string tcNBooktypecode, string tcNBooktype, int tnNSettlement, string tcNOddlotbooktypecode, string tcNOddlotBooktype, int tnNOddlotSettlement)
        {
            // Writes a history entry for the run, which includes the transaction date, before any
            // file is read.
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(StringTable.Get(368521), StringTable.Get(824793) + tdTransactiondate.ToString(StringTable.Get(8791)) + StringTable.Get(824925), 2353, StringTable.Get(11423), "", "", 0, true, 1);
            tcFilepath = bllBase.getDownloadPath(string.Empty, false);
            tcClientcodeFiletoimport = string.Empty;
            // GetDownloadFile throws if tcClichnXmlfile would resolve outside the download folder,
            // so a name containing ".." is rejected here.
            byte[] fileBytes = Compressor.ConvertFileToByteArr(GetDownloadFile(bllBase.getDownloadPath(string.Empty, false), tcClichnXmlfile));
            byte[] uncompressedBytes = Compressor.getUncompressByteArray(fileBytes, "");
            List<Model.ListContainer> ltCont = Serialization.Server.Deserialize(uncompressedBytes) as List<Model.ListContainer>;
            List<Model.ClientIdModificationGridEntity> lstOldClients = Serialization.Server.Deserialize(Compressor.getUncompressByteArray(ltCont[0].ListItem, "")) as List<Model.ClientIdModificationGridEntity>;
            List<Model.ClientIdModificationGridEntity> lstNewClients = Serialization.Server.Deserialize(Compressor.getUncompressByteArray(ltCont[1].ListItem, "")) as List<Model.ClientIdModificationGridEntity>;
            DataTable dtExport = XmlFileWriter.ListToDataTable(lstOldClients);
            try
            {
                // The old-client export runs only when rows exist. If it is skipped,
                // tcClientcodeFiletoimport stays empty and the zip gets an empty name in its first
                // slot.
                if (dtExport != null && dtExport.Rows.Count > 0)
                {
                    // Renames the column so that the written XML carries CTRADENUMBER, the column
                    // name that ClientIdModExportXMLCreate and the CTRADENO fallback in
                    // FillClIdMod read.
                    dtExport.Columns["CTRADENO"].ColumnName = "CTRADENUMBER";
                    dtExport.TableName = StringTable.Get(824969);
                    // A fresh GUID in the name keeps concurrent exports from overwriting each
                    // other's XML file in the shared download folder.
                    tcClichnXmlfile = string.Format(StringTable.Get(824982) + Guid.NewGuid().ToString() + ".xml", bllBase.getDownloadPath(string.Empty, false));
                    dtExport.WriteXml(tcClichnXmlfile, XmlWriteMode.WriteSchema);
                    dalObj = new DAL.dalClientIdModification(CurrUserObj);
                    dalObj.Clientcodechangeexport(tnDatasessionid, tcExchangecode, tcBooktypecode, tnSettlement, tdTransactiondate, tcFilepath, tcBooktype, tcExchangeOperation, out tcClientcodeFiletoimport, tcOddlotbooktypecode, tcOddlotBooktype, tnOddlotSettlement, tnIgnoreInstitution, tnFamilyinstmovement, tcClichnXmlfile);
                }
                // The new-client list is exported with the N-prefixed exchange, book and
                // settlement parameters instead of the original ones.
                dtExport = XmlFileWriter.ListToDataTable(lstNewClients);
                dtExport.TableName = StringTable.Get(825011);
                string tcNewFiletoimport = string.Empty;
                if (dtExport != null && dtExport.Rows.Count > 0)
                {
                    tcClichnXmlfile = string.Format(StringTable.Get(825024) + Guid.NewGuid().ToString() + ".xml", bllBase.getDownloadPath(string.Empty, false));
                    dtExport.WriteXml(tcClichnXmlfile, XmlWriteMode.WriteSchema);
                    // Replaces the operation code only for the new-client export. The old-client
                    // call above has already used the caller's value.
                    tcExchangeOperation = StringTable.Get(32440);
                    dalObj = new DAL.dalClientIdModification(CurrUserObj);
                    dalObj.Clientcodechangeexport(tnDatasessionid, tcNExchangecode, tcNBooktypecode, tnNSettlement, tdTransactiondate, tcFilepath, tcNBooktype, tcExchangeOperation, out tcNewFiletoimport, tcNOddlotbooktypecode, tcNOddlotBooktype, tnNOddlotSettlement, tnIgnoreInstitution, tnFamilyinstmovement, tcClichnXmlfile);
                }
                // The zip always lists two entries in a fixed order, old then new. An entry is an
                // empty string when its list had no rows.
                return Compressor.createZip(bllBase.getFileName(), new string[] { tcClientcodeFiletoimport, tcNewFiletoimport });
            }
            catch (Exception Exc)
            {
                throw Exc;
            }
            finally
            {
                DisposeDal();
                DisposeDataTable(ref dtExport);
                fileBytes = null;
                uncompressedBytes = null;
                this.DisposeGenericList(ref ltCont);
                this.DisposeGenericList(ref lstOldClients);
                this.DisposeGenericList(ref lstNewClients);
            }
        }
        #endregion

        #region ClientIDModification Save and upload file
        /// <summary>
        /// Sends the given rows to the external API in batches, using an auth token and a base URL
        /// read from config. The first batch holds rows 0 to 999 (1000 rows), and each later batch
        /// holds 999 rows. For example, 2500 rows go out as 0 to 999, 1000 to 1998 and 1999 to
        /// 2499. An empty table sends nothing.
        /// </summary>
        private void ClientIdModExportFile(DataTable _treeTable)
        {
            int tnQueueId = 0;
            DateTime pdRefereneTime = DateTime.Now;
            Model.ModBankSumParamSC _FO_SEG_LOGIN = new Model.ModBankSumParamSC();
            _FO_SEG_LOGIN.ExchProvider = "Backoffice";
            _FO_SEG_LOGIN.CalledFrom = "CLIENTID";
            // The API key and base URL come from config once per call, and every batch reuses
            // them.
            byte[] authKeybyte = System.Text.Encoding.UTF8.GetBytes(bllBase.WebConfigVal(this.CurrUserObj, "XAPAPIKEY"));
            // tnQueueId comes back as a number of seconds and pdRefereneTime as the time the token
            // was issued. The loop compares the two to decide when to fetch a new token.
            string EncrAuthVarLoob = new bllBankRecoSummary(this.CurrUserObj).getSegAlocToken(_FO_SEG_LOGIN, out tnQueueId, out pdRefereneTime);
            int nBatchSize = 999;
            string BaseUrl = bllBase.WebConfigVal(this.CurrUserObj, "XAPAPIURL");
            // One request id is shared by all batches of this call. It is built from a
            // second-resolution timestamp plus a random number and then Base64 encoded.
            string RequestId = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(DateTime.Now.ToString("yyyyMMddhhmmss") + new Random().Next(1, 100000).ToString()));
            string tcMsg = string.Empty;
            string EncryptedACHData = string.Empty;
            for (int CurrBatchStartId = 0; CurrBatchStartId < _treeTable.Rows.Count; CurrBatchStartId += nBatchSize)
            {
                // For batches after the first, StartId is one past CurrBatchStartId. This matches
                // the previous EndId, which was CurrBatchStartId itself, so rows are neither
                // repeated nor skipped.
                int StartId = CurrBatchStartId == 0 ? CurrBatchStartId : CurrBatchStartId + 1;
                if (StartId > _treeTable.Rows.Count)
                    StartId = _treeTable.Rows.Count;
                int EndId = CurrBatchStartId + nBatchSize;
                // Clamps EndId to the last row index. When StartId then lands past it, the rows
                // are used up and the loop stops.
                if (EndId > _treeTable.Rows.Count - 1)
                    EndId = _treeTable.Rows.Count - 1;
                if (StartId > EndId)
                    break;

                // Copies only the current slice into a new table. CopyToDataTable needs at least
                // one row, which the StartId > EndId check guarantees.
                DataTable treeTableCopy = _treeTable.AsEnumerable().Skip(StartId).Take(EndId - StartId + 1).CopyToDataTable();
                DateTime rightNow = DateTime.Now;
                // Requests a new token once the elapsed seconds exceed the lifetime returned with
                // the token. Otherwise the token from the previous batch is reused.
                if (rightNow.Subtract(pdRefereneTime).TotalSeconds > tnQueueId)
                    EncrAuthVarLoob = new bllBankRecoSummary(this.CurrUserObj).getSegAlocToken(_FO_SEG_LOGIN, out tnQueueId, out pdRefereneTime);
                string tc_Infile = ClientIdModExportXMLCreate(treeTableCopy, string.Empty, EncrAuthVarLoob, out tcMsg);
                try
                {
                    // Blocks on the async call with .Result, so a failure arrives as an
                    // AggregateException and not as the inner exception.
                    EncryptedACHData = new bllBeneficiaryHolding(this.CurrUserObj).CallSegAllocUrl(authKeybyte, tc_Infile, BaseUrl + "DropValidatedSubsetCRDelivery", EncrAuthVarLoob, "Finnone", RequestId, _FO_SEG_LOGIN).Result;
                }
                catch (AggregateException Exc)
                {
                    // Joins the message and stack trace of every inner exception into a single
                    // plain Exception. This stops all remaining batches.
                    string tcErrmsg = string.Empty;
                    foreach (Exception innEx in Exc.InnerExceptions)
                        tcErrmsg += innEx.Message + "\n" + innEx.StackTrace;
                    // Logs to a daily file named after today's date. EncryptedACHData holds the
                    // result of the previous successful batch, or is empty on the first batch.
                    bllBase.WriteLog("WriteUKOC_CA_" + DateTime.Today.ToString("yyyyMMdd"), EncryptedACHData, "GLOBAL", true, true);
                    throw new Exception(tcErrmsg);
                }

            }
        }

        /// <summary>
        /// Builds the XML request text for one batch. The message id is the first row's membership
        /// code padded to 5 digits, then the date, then a 7-digit sequence that is always 1. For
        /// example, code "123" on a date in 2024 gives "00123" + "yyyyMMdd" + "0000001". The caller
        /// must pass at least one row because Rows[0] is read.
        /// </summary>
        private string ClientIdModExportXMLCreate(DataTable dtUI, string tcFilePath, string EncrAuthVarLoob, out string tcMsgFromDataTable)
        {
            tcMsgFromDataTable = string.Empty;
            int seq_Num = 1;
            string tcRequest = string.Empty;
            string tcRequestRow = string.Empty;
            string tc_RCReferenceNumber = dtUI.Rows[0]["CMEMBERSHIPCODE"].ToString();
            string tcSettNoStr = tc_RCReferenceNumber.PadLeft(5, '0');
            DateTime pdRequestDttm = DateTime.Now;
            tcMsgFromDataTable = tcSettNoStr + pdRequestDttm.ToString("yyyyMMdd") + seq_Num.ToString().PadLeft(7, '0');
            string tcRequestHead = StringTable.Get(468699) + tcMsgFromDataTable + StringTable.Get(825102);
            int i = 1;
            int nSeqNum = 1;
            foreach (DataRow item in dtUI.Rows)
            {
                // Each row becomes one fragment with a 1-based position number. CBUYSELL "M" maps
                // to 2, and any other value maps to 1. The i counter and the nSeqNum counter
                // advance together, so both fields carry the same number.
                tcRequestRow += StringTable.Get(825173) + i.ToString()
                    + StringTable.Get(825200) + item["CORDERNO"]
                    + StringTable.Get(825231) + item["CTRADENUMBER"]
                    + StringTable.Get(825258) + (Convert.ToString(item["CBUYSELL"]) == "M" ? 2 : 1).ToString()
                    + StringTable.Get(825285) + item["COTHERPARTICIPANT"]
                    + StringTable.Get(825320) + item["COLDCPCODE"]
                    + StringTable.Get(825376) + nSeqNum.ToString()
                    + StringTable.Get(825405);
                i++;
                nSeqNum++;
            }
            // The head, all row fragments and the closing text are joined into one string that is
            // sent as the request body.
            tcRequest = tcRequestHead + tcRequestRow + StringTable.Get(825414);
            return tcRequest;
        }
        #endregion

        #region Common
        /// <summary>
        /// Three paths depend on the form type. MCX client changes are pushed to the API and return
        /// null. DVP returns DAL-built trades and files. Every other form runs the cash-leg Cpdeals
        /// and, for client changes with CP mismatch, also runs the FO leg. The DVP path and the
        /// cash/FO path both return a three-slot container in the same order: entity list, zip
        /// list, second entity list.
        /// </summary>
        public Model.clsZipFile Cpdeals(int tnDatasessionid, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate, string tcTradefile, int tnTerminalfile, string tcBooktype, string tcExchangeOperation, string tcOddlotbooktypecode, string tcOddlotBooktype, int tnOddlotSettlement, Model.FormTypeName _FormTypeName, int tnNewformat, string tcExTradefile, string tcT1booktypecode, int tnT1Settlement, string tcOddlotT1booktypecode, int tnT1OddlotSettlement, int tnCPMismatch, string tcFoExchangecode, string tcFoBooktypecode, string tcFoBooktype, int tnFoSettlement, int tnClearingmethod)
        {
            string tcNewFilename = string.Empty;
            string tcOutFilename = string.Empty;
            string tcString = bllBase.getDownloadPath(string.Empty, false);
            string tcCPUpdateOut = string.Empty;
            DataTable dtFoLeg = new DataTable();
            List<string> lstPaht = new List<string>();
            List<Model.ListContainer> ltCont = new List<Model.ListContainer>();
            try
            {
                // The trade file names are checked against the download folder before use, and a
                // blank name is left as it is.
                if (string.IsNullOrWhiteSpace(tcTradefile) == false)
                    tcTradefile = GetDownloadFile(tcString, tcTradefile);

                if (_FormTypeName == Model.FormTypeName.ClientCHT && tcExchangecode == "MCX")
                {
                    // The XML next to the uploaded zip, with the same name and an .xml extension,
                    // supplies the rows that go to the API.
                    dtFoLeg.ReadXml(tcTradefile.Replace(".zip", ".xml"));
                    ClientIdModExportFile(dtFoLeg);
                    return null;
                }

                if (string.IsNullOrWhiteSpace(tcExTradefile) == false)
                    tcExTradefile = GetDownloadFile(tcString, tcExTradefile);

                string tcDVPFilename = string.Empty;

                if (_FormTypeName == Model.FormTypeName.DVP)
                {
                    // DVP always runs with CP mismatch on, whatever value the caller passed.
                    tnCPMismatch = 1;
                    DataTable dtDVPFiles = new DataTable();
                    dalObj = new DAL.dalClientIdModification(CurrUserObj);
                    DataTable dtFinalTrd = dalObj.DVPTrades(_FormTypeName, tnDatasessionid, tdTransactiondate, tcExchangeOperation, tcExchangecode, tcT1booktypecode, tnT1Settlement, tcOddlotT1booktypecode, tnT1OddlotSettlement, tcFoExchangecode, tcFoBooktypecode, tcFoBooktype, tnFoSettlement, tcString, tnCPMismatch, out tcDVPFilename, out tcCPUpdateOut, out dtDVPFiles);
                    // The zip is built from the filename column of the file table that the DAL
                    // returns.
                    Model.clsZipFile objDVpzipfile = Compressor.createZip(bllBase.getFileName(), dtDVPFiles.AsEnumerable().Select(r => (string)r["filename"]).ToArray());
                    List<Model.clsZipFile> lstzipfile1 = new List<Model.clsZipFile>();
                    lstzipfile1.Add(objDVpzipfile);

                    List<Model.DVPFile1Entity> _DVPEntityList = new List<Model.DVPFile1Entity>();
                    List<Model.DVPFile1Entity> _DVPFile1EntityList = new List<Model.DVPFile1Entity>();

                    if (dtFinalTrd != null && dtFinalTrd.Rows.Count > 0)
                        _DVPEntityList = FillDVPFileEntity(dtFinalTrd);
                    else
                        _DVPEntityList = null;

                    // dtFoLeg has no rows on this path, so the third slot serializes null.
                    if (dtFoLeg != null && dtFoLeg.Rows.Count > 0)
                        _DVPFile1EntityList = FillDVPFileEntity(dtFoLeg);
                    else
                        _DVPFile1EntityList = null;

                    ltCont = Compressor.AddCollection(
                        new byte[][] {
                                Compressor.ExeByte(_DVPEntityList)
                                ,Compressor.ExeByte(lstzipfile1)
                                ,Compressor.ExeByte(_DVPFile1EntityList)
                        }
                    );
                    return Compressor.Execute(
                        ltCont
                            , true
                    );
                }

                dalObj = new DAL.dalClientIdModification(CurrUserObj);
                // The false argument marks this as the cash-leg run. The FO run below passes true.
                DataTable dtCashLeg = dalObj.Cpdeals(tnDatasessionid, tcExchangecode, tcBooktypecode, tnSettlement, tdTransactiondate, tcTradefile, tnTerminalfile, tcBooktype, tcExchangeOperation, tcOddlotbooktypecode, tcOddlotBooktype, tnOddlotSettlement, tcString, out tcNewFilename, _FormTypeName, tnNewformat, tcExTradefile, tcT1booktypecode, tnT1Settlement, tcOddlotT1booktypecode, tnT1OddlotSettlement, tnCPMismatch, false, out tcCPUpdateOut, tnClearingmethod);

                if (_FormTypeName == Model.FormTypeName.ClientCHT && tnCPMismatch == 1)
                {
                    string tcFoCPUpdateOut = string.Empty;
                    dalObj = new DAL.dalClientIdModification(CurrUserObj);
                    // The FO leg reuses the trade files but swaps in the FO exchange, book and
                    // settlement. The odd-lot and T1 arguments are replaced by one fixed table
                    // string and zeros.
                    dtFoLeg = dalObj.Cpdeals(tnDatasessionid, tcFoExchangecode, tcFoBooktypecode, tnFoSettlement, tdTransactiondate, tcTradefile, tnTerminalfile, tcFoBooktype, tcExchangeOperation, StringTable.Get(8730), StringTable.Get(8730), 0, tcString, out tcOutFilename, _FormTypeName, tnNewformat, tcExTradefile, StringTable.Get(8730), 0, "", 0, tnCPMismatch, true, out tcFoCPUpdateOut, tnClearingmethod);
                    // The combined error is raised only when both legs report an update message. A
                    // message from only one leg is not raised.
                    if (!string.IsNullOrWhiteSpace(tcFoCPUpdateOut) && !string.IsNullOrWhiteSpace(tcCPUpdateOut))
                    {
                        throw new Exception(StringTable.Get(31393) + tcCPUpdateOut.Replace(StringTable.Get(31393), "") + StringTable.Get(34794) + tcFoCPUpdateOut.Replace(StringTable.Get(31393), ""));
                    }
                }

                // tcOutFilename is still empty when the FO leg did not run, so the zip gets an
                // empty second entry.
                lstPaht.Add(tcNewFilename);
                lstPaht.Add(tcOutFilename);
                Model.clsZipFile Openfixzipfile = Compressor.createZip(bllBase.getFileName(), lstPaht.ToArray());
                List<Model.clsZipFile> lstzipfile = new List<Model.clsZipFile>();
                lstzipfile.Add(Openfixzipfile);

                List<Model.ClientIdModificationGridEntity> lstCashLeg = new List<Model.ClientIdModificationGridEntity>();
                List<Model.ClientIdModificationGridEntity> lstFoLeg = new List<Model.ClientIdModificationGridEntity>();
                // A null table from the DAL leaves an empty list, not null, in the container.
                if (dtCashLeg != null)
                {
                    lstCashLeg = FillClIdMod(dtCashLeg);
                }
                if (dtFoLeg != null)
                {
                    lstFoLeg = FillClIdMod(dtFoLeg);
                }
                ltCont = Compressor.AddCollection(
                    new byte[][]
                    {
                        Compressor.ExeByte(lstCashLeg),
                        Compressor.ExeByte(lstzipfile),
                        Compressor.ExeByte(lstFoLeg)
                    }
                );
                Model.clsZipFile objResult = Compressor.Execute(ltCont, false);

                // The FO-leg rows are written to XML on a background thread, named after the
                // result zip without its extension. The method returns without waiting, and the
                // closure keeps dtFoLeg alive until the write finishes.
                BackgroundWorker xmlWriteWorker = new BackgroundWorker();
                xmlWriteWorker.DoWork += delegate (object o, DoWorkEventArgs e)
                {
                    XmlFileWriter.DataTableToXml(dtFoLeg, Path.GetFileNameWithoutExtension(objResult.ZipName), false);
                };
                xmlWriteWorker.RunWorkerAsync();
                return objResult;
            }
            catch (Exception Exc)
            {
                throw Exc;
            }
            finally
            {
                DisposeDal();
            }
        }

        /// <summary>
        /// Maps each row to a grid entity. When a column is absent, text fields default to "" and
        /// numeric fields to 0. CTRADENO falls back to the CTRADENUMBER column, and both
        /// CBSEDOWNLOADCODE and COLDCPCODE are filled from COLDCPCODE.
        /// </summary>
        public static List<Model.ClientIdModificationGridEntity> FillClIdMod(DataTable vDataTable)
        {
            List<Model.ClientIdModificationGridEntity> vReturnCollection = null;
            try
            {
                vReturnCollection = vDataTable.Rows.Cast<DataRow>().Select(row => new Model.ClientIdModificationGridEntity
                {
                    CBUYSELL = vDataTable.Columns.Contains("CBUYSELL") ? bllBase.String(row["CBUYSELL"], true) : "",
                    CORDERNUMBER = vDataTable.Columns.Contains("CORDERNO") ? bllBase.String(row["CORDERNO"], true) : "",
                    OOWNCODE = vDataTable.Columns.Contains("OOWNCODE") ? bllBase.String(row["OOWNCODE"], true) : "",
                    CLIENTNAME = vDataTable.Columns.Contains("CLIENTNAME") ? bllBase.String(row["CLIENTNAME"], true) : "",
                    COLDCLIENTID = vDataTable.Columns.Contains("COLDCLIENTID") ? bllBase.String(row["COLDCLIENTID"], true) : "",
                    CTERMCODE = vDataTable.Columns.Contains("CTERMCODE") ? bllBase.String(row["CTERMCODE"], true) : "",
                    CNEWCLIENTNAME = vDataTable.Columns.Contains("CNEWCLIENTNAME") ? bllBase.String(row["CNEWCLIENTNAME"], true) : "",
                    COLDCLIENTNAME = vDataTable.Columns.Contains("COLDCLIENTNAME") ? bllBase.String(row["COLDCLIENTNAME"], true) : "",
                    CNEWCLIENTID = vDataTable.Columns.Contains("CNEWCLIENTID") ? bllBase.String(row["CNEWCLIENTID"], true) : "",
                    CSCRIPCODE = vDataTable.Columns.Contains("CSCRIPCODE") ? bllBase.String(row["CSCRIPCODE"], true) : "",
                    CSCRIPNAME = vDataTable.Columns.Contains("CSCRIPNAME") ? bllBase.String(row["CSCRIPNAME"], true) : "",
                    COMPCODE = vDataTable.Columns.Contains("COMPCODE") ? bllBase.String(row["COMPCODE"], true) : "",
                    SCRIPNAME = vDataTable.Columns.Contains("SCRIPNAME") ? bllBase.String(row["SCRIPNAME"], true) : "",
                    CMEMBERSHIPCODE = vDataTable.Columns.Contains("CMEMBERSHIPCODE") ? bllBase.String(row["CMEMBERSHIPCODE"], true) : "",
                    COTHERPARTICIPANT = vDataTable.Columns.Contains("COTHERPARTICIPANT") ? bllBase.String(row["COTHERPARTICIPANT"], true) : "",
                    CNSESYMBOL = vDataTable.Columns.Contains("CNSESYMBOL") ? bllBase.String(row["CNSESYMBOL"], true) : "",
                    CNSESERIES = vDataTable.Columns.Contains("CNSESERIES") ? bllBase.String(row["CNSESERIES"], true) : "",
                    CCONTRACT = vDataTable.Columns.Contains("CCONTRACT") ? bllBase.String(row["CCONTRACT"], true) : "",
                    NTOTALVALUE = vDataTable.Columns.Contains("NTOTALVALUE") ? bllBase.Double(row["NTOTALVALUE"]) : 0,
                    NQUANTITY = vDataTable.Columns.Contains("NQUANTITY") ? bllBase.Double(row["NQUANTITY"]) : 0,
                    COLDINSTFLAG = vDataTable.Columns.Contains("COLDINSTFLAG") ? bllBase.String(row["COLDINSTFLAG"], true) : "",
                    CTERMINALNUMBER = vDataTable.Columns.Contains("CTERMINALNUMBER") ? bllBase.String(row["CTERMINALNUMBER"], true) : "",
                    CINSTFLAG = vDataTable.Columns.Contains("CINSTFLAG") ? bllBase.String(row["CINSTFLAG"], true) : "",
                    CTRADENO = vDataTable.Columns.Contains("CTRADENO") ? bllBase.String(row["CTRADENO"], true) : BLLConverter.GetString(row, "CTRADENUMBER"),
                    NMARKETRATE = vDataTable.Columns.Contains("NMARKETRATE") ? bllBase.Double(row["NMARKETRATE"]) : 0,
                    CBSEDOWNLOADCODE = vDataTable.Columns.Contains("COLDCPCODE") ? bllBase.String(row["COLDCPCODE"], true) : "",
                    cPannumber = vDataTable.Columns.Contains("CPANNUMBER") ? bllBase.String(row["CPANNUMBER"], true) : "",
                    CSTKCODE = vDataTable.Columns.Contains("CSTKCODE") ? bllBase.String(row["CSTKCODE"], true) : "",
                    COLDCPCODE = BLLConverter.GetString(row, "COLDCPCODE")
                }).ToList();
            }
            finally
            {
            }
            return vReturnCollection;
        }

        /// <summary>
        /// Resolves the base path and the combined path to absolute form and throws
        /// ArgumentException if the file would sit outside the base. For example, base "C:\dl\"
        /// with "..\x.txt" resolves to "C:\x.txt" and is rejected. A trailing separator is added
        /// first so that a sibling folder such as "C:\dl2" cannot pass the prefix test. The value
        /// returned is the plain concatenation of the two inputs, not the resolved path. An empty
        /// base is checked against the current directory.
        /// </summary>
        private static string GetDownloadFile(string tcBasePath, string tcFileName)
        {
            string tcBaseFull = Path.GetFullPath(string.IsNullOrEmpty(tcBasePath) ? "." : tcBasePath);
            if (!tcBaseFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
                tcBaseFull += Path.DirectorySeparatorChar;
            string tcFull = Path.GetFullPath(Path.Combine(tcBaseFull, tcFileName));
            if (!tcFull.StartsWith(tcBaseFull, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Invalid file name.", "tcFileName");
            return tcBasePath + tcFileName;
        }

        /// <summary>
        /// Maps every row to a DVP entity, reading each column through BLLConverter and doing no
        /// column-presence checks of its own.
        /// </summary>
        public static List<Model.DVPFile1Entity> FillDVPFileEntity(DataTable vDataTable)
        {
            List<Model.DVPFile1Entity> vReturnCollection = null;
            try
            {
                vReturnCollection = vDataTable.Rows.Cast<DataRow>().Select(row => new Model.DVPFile1Entity
                {
                    CDATE = BLLConverter.GetString(row, "CDATE"),
                    CSYMBOL = BLLConverter.GetString(row, "CSYMBOL"),
                    CTYPE = BLLConverter.GetString(row, "CTYPE"),
                    CTRADENUMBER = BLLConverter.GetString(row, "CTRADENUMBER"),
                    CMEMBERSHIPCODE = BLLConverter.GetString(row, "CMEMBERSHIPCODE"),
                    CFIRMNAME = BLLConverter.GetString(row, "CFIRMNAME"),
                    CORGCLIENTNAME = BLLConverter.GetString(row, "CORGCLIENTNAME"),
                    CORGPAN = BLLConverter.GetString(row, "CORGPAN"),
                    CORGCLIENTCODE = BLLConverter.GetString(row, "CORGCLIENTCODE"),
                    CMODCLIENTNAME = BLLConverter.GetString(row, "CMODCLIENTNAME"),
                    CMODPAN = BLLConverter.GetString(row, "CMODPAN"),
                    CMODCLIENTCODE = BLLConverter.GetString(row, "CMODCLIENTCODE"),
                    NQUANTITY = BLLConverter.GetDouble(row, "NQUANTITY"),
                    NMARKET = BLLConverter.GetDouble(row, "NMARKET"),
                    NMKTVALUE = BLLConverter.GetDouble(row, "NMKTVALUE"),
                    CFILETYPE = BLLConverter.GetString(row, "CFILETYPE"),
                    CREMARKS = BLLConverter.GetString(row, "CREMARKS"),
                }).ToList();
            }
            finally
            {
            }
            return vReturnCollection;
        }

        #endregion

    }
}
