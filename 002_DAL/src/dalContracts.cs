/*
 * Builds contract notes and digital contract files for a firm. The constructor opens Currdbcon.
 * Each query method passes it, together with rewritten SQL filter strings, to
 * contract.exchangecontract, globalreports.globaldetails or tranpluspos.tranposplus, then reads
 * Currdbcon.gcErrormessage and either throws or logs it, and kills the connection in finally. The
 * digital contract methods hand their rows to DigitalDatFile or GlobalDigitalDatFile, which write
 * comma-separated lines starting with 111 and may encrypt and copy the file. derivativescontract
 * and MergedContract return data sets, and derivativescontract adds GetFirmDetails output and
 * saves XML. GetContractInformation and GetContractLogo assemble the firm header text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using System.IO;
using Model;

namespace DAL
{
    public partial class dalContracts : DalDispose
    {
        /// <summary>
        /// The last message read from Currdbcon.gcErrormessage by the methods in this part of the
        /// class; each fetch overwrites it.
        /// </summary>
        string gcErrormessage;
        /// <summary>
        /// The connection object shared by every query method of the instance; it is created and
        /// initialised in the constructor.
        /// </summary>
        Ldcommon.ldclasslibrary Currdbcon = null;
        /// <summary>
        /// The user whose firm number, licence value, database names and paths drive the queries
        /// and file names.
        /// </summary>
        modUser CurrUser = null;

        /// <summary>
        /// Each instance gets its own ldclasslibrary connection object tied to the given user, and
        /// DBConnection.Initconnection sets it up before any method runs.
        /// </summary>
        public dalContracts(modUser currUser)
        {
            Currdbcon = new Ldcommon.ldclasslibrary();
            CurrUser = currUser;
            DBConnection.Initconnection(currUser, Currdbcon);
        }

        /// <summary>
        /// Returns contract data for one exchange, book type and settlement: from
        /// derivativescontract for book type CM and from cashcontract for every other book type.
        /// When the returned message starts with END, the set is trimmed, given firm details and
        /// Settle, and written as XML whose path comes back in vXmlFileName; otherwise vXmlFileName
        /// stays empty. With MessageBox false, a reported error is not thrown.
        /// </summary>
        public DataSet derivativescontract(string tcExchangecode, string tcBooktypecode, string tcGroupName, int tnSettlement,
                                            string tcClientfilter, DateTime tdTransactiondate, int tnPrintbouncedcontract,
                                            int tnOnlyfailures, int tnAnglselection, bool tlContbillcombine,
                                            string tcExchangeOperation, string tcScripfilter, int tnSortorder,
                                            int tnEntirecontract, double tnStartcontractno, double tnEndcontractno,
                                            int tnIgnoresubbroker, int tnIgnoreeconfirm, int tnIgnoreFamily,
                                            string tcCliinstfilter, string tcStartClientCode,string tcEndClientCode, out string vXmlFileName, bool MessageBox = true, DataTable Settle = null)
        {
            contract.exchangecontract objcont = new contract.exchangecontract();
            // A separate ldclasslibrary handed to the fetch and disposed in finally, apart from
            // Currdbcon.
            Ldcommon.ldclasslibrary objcred = new Ldcommon.ldclasslibrary();
            DataSet ds = new DataSet();
            vXmlFileName = string.Empty;

            try
            {
                
                if (tcBooktypecode == "CM")
                    ds = objcont.derivativescontract(Currdbcon, tcExchangecode, tcBooktypecode, tnSettlement,
                                                         tcClientfilter, tdTransactiondate, tnPrintbouncedcontract,
                                                         tnOnlyfailures, tnAnglselection, tlContbillcombine,
                                                         tcExchangeOperation, tcScripfilter, tnSortorder,
                                                         tnEntirecontract, tnStartcontractno, tnEndcontractno,
                                                         tnIgnoresubbroker, tnIgnoreeconfirm, tnIgnoreFamily, objcred, tcStartClientCode, tcEndClientCode);
                else
                {
                    // Book types IL, IPO and IS always use angle selection 1, whatever the caller
                    // passed.
                    if (tcBooktypecode == "IL" || tcBooktypecode == "IPO" || tcBooktypecode == "IS")
                        tnAnglselection = 1;
                    ds = objcont.cashcontract(Currdbcon, tcExchangecode, tcBooktypecode, tnSettlement, tcClientfilter,
                                              tdTransactiondate, tnPrintbouncedcontract, tnOnlyfailures,
                                              tnAnglselection, tlContbillcombine, tcExchangeOperation, tcScripfilter,
                                              tnSortorder, tnEntirecontract, tnStartcontractno, tnEndcontractno,
                                              tnIgnoresubbroker, tnIgnoreeconfirm, tnIgnoreFamily, tcCliinstfilter, objcred, tcStartClientCode, tcEndClientCode);
                }
                
                gcErrormessage = Currdbcon.gcErrormessage;
               
                string outMsg=string.Empty;
                // The exception carries the text ErrorHelper returns in outMsg. With MessageBox
                // false, the flow continues to the END check even after an error.
                if (MessageBox && ErrorHelper.HasError(gcErrormessage, out outMsg))
                    throw new Exception(outMsg);

                // Only a message whose first three characters are END leads on to trimming and the
                // XML output; any other message returns the set as fetched.
                if (gcErrormessage.Substring(0, 3) == "END")
                {
                    if (ds.Tables.Contains("alderia_contractbref"))
                    {
                        // Rows for the same exchange and book type but a different settlement are
                        // removed. The loop runs backwards so that removing a row does not shift
                        // the index of rows still to be visited, and AcceptChanges commits the
                        // deletions so that no deleted rows reach the XML.
                        for (int i = ds.Tables["alderia_contractbref"].Rows.Count - 1; i >= 0; i--)
                        {
                            DataRow row = ds.Tables["alderia_contractbref"].Rows[i];
                            if ((Convert.ToString(row["tcExchangecode"]) == tcExchangecode
                                        && Convert.ToString(row["tcBooktypecode"]) == tcBooktypecode
                                        && (Convert.ToInt32(row["tnSettlement"]) != tnSettlement)))
                            {
                                row.Delete();
                            }
                        }
                        ds.Tables["alderia_contractbref"].AcceptChanges();
                    }

                    // Firm details come from a separate dalContracts instance with its own
                    // connection. The table is copied because a DataTable that already belongs to
                    // one DataSet cannot be added to another, and the same holds for Settle.
                    // GetFirmDetails names the table AldeRiaFirmValues, so Add throws if ds
                    // already holds a table of that name.
                    DataSet detailSet = new dalContracts(CurrUser).GetFirmDetails();
                    ds.Tables.Add(detailSet.Tables[0].Copy());
                    

                    if(Settle!=null)
                        ds.Tables.Add(Settle.Copy());

                    // The {0} placeholder is filled with the download path, giving <download
                    // path>EX_G1_12_<guid>.xml for exchange EX, group G1 and settlement 12, so the
                    // download path must end with a separator. WriteSchema stores the column types
                    // with the data, so the file can be read back into a typed data set.
                    vXmlFileName = string.Format("{0}" + tcExchangecode.Trim() + "_" + tcGroupName.Trim() + "_" + tnSettlement.ToString().Trim() + "_" + Guid.NewGuid().ToString() + ".xml", bllBase.getDownloadPath());

                    ds.WriteXml(vXmlFileName, XmlWriteMode.WriteSchema);
                }
                  
                return ds;
            }
            finally
            {
                // Runs on success and on exception alike: the extra ldclasslibrary is disposed and
                // the connection killed.
                objcred.Dispose();
                objcont = null;
                DBConnection.Kill(Currdbcon);
            }
        }

        /// <summary>
        /// Writes each distinct row as one unquoted line starting with 111 to FileName, optionally
        /// encrypts the whole file, and copies it into tcFilePath. An empty table returns at once
        /// and leaves any existing file alone. DataRowComparer.Default compares rows by their
        /// column values, so rows with equal values are written once.
        /// </summary>
        public void GlobalDigitalDatFile(DataTable dataTable, string FileName, string tcFilePath = "")
        {
            if (dataTable.Rows.Count == 0)
                return;

            dataTable = (from row in dataTable.AsEnumerable()
                         select row).Distinct(DataRowComparer.Default).CopyToDataTable();

            string str = string.Empty;
            // Lines are appended below, so an earlier file of the same name is removed first.
            if (File.Exists(FileName))
                File.Delete(FileName);

            for (int i = 0; i <= dataTable.Rows.Count - 1; i++)
            {
               
                // Fields are joined with commas in a fixed order. The fourth is the row's
                // cbuysell, and the path field is tcFilePath followed by cFilesByDprId, always
                // prefixed here, unlike in DigitalDatFile. Only dTransactionDt is reformatted, to
                // ddMMyyyy; dSettldate is written in its default string form.
                str = "111," + dataTable.Rows[i]["cTradingAc"].ToString().Trim() + "," + dataTable.Rows[i]["cSubBrkCode"].ToString().Trim() + "," + dataTable.Rows[i]["cbuysell"].ToString().Trim() + "," + dataTable.Rows[i]["cExchange"].ToString().Trim() + "," + bllBase.DateTime(dataTable.Rows[i]["dTransactionDt"]).ToString("ddMMyyyy") + "," + dataTable.Rows[i]["cClientScrip"].ToString().Trim() + "," + dataTable.Rows[i]["nDigitalQty"].ToString().Trim() + "," + dataTable.Rows[i]["cAction"].ToString().Trim() + "," + tcFilePath.Trim() + dataTable.Rows[i]["cFilesByDprId"].ToString().Trim() + "," + dataTable.Rows[i]["cSegment"].ToString().Trim() + "," + dataTable.Rows[i]["cRemark"].ToString().Trim() + "," + dataTable.Rows[i]["ccenterCode"].ToString().Trim() + "," + dataTable.Rows[i]["ccl_conf"].ToString().Trim() + "," + dataTable.Rows[i]["dSettldate"].ToString().Trim() + "";
                using (StreamWriter sw = new StreamWriter(FileName, true))
                {
                    sw.WriteLine(str);
                }
            }

            // For one licence value, when the FileEncryptVal setting is "0", the finished file is
            // read back, encrypted with AesManaged through Model.Encryption and written over
            // itself, so the copy made below holds the encrypted text.
            if (CurrUser.lcLicVal == "FUSIONFOLD" && bllBase.WebConfigVal(CurrUser, "FileEncryptVal") == "0" && File.Exists(FileName))
            {
                string lcContent = File.ReadAllText(FileName);
                File.WriteAllText(FileName, Model.Encryption.EncryptionAlgorithm.Encrypt<System.Security.Cryptography.AesManaged>(lcContent));
            }

            // tcFilePath and the file name are joined with no separator, and an existing file of
            // that name in tcFilePath is left untouched.
            if (!string.IsNullOrWhiteSpace(tcFilePath))
            {
                if (!string.IsNullOrWhiteSpace(tcFilePath) && !File.Exists(tcFilePath + Path.GetFileName(FileName)))
                    File.Copy(FileName, (tcFilePath + Path.GetFileName(FileName)), true);
            }
        }

        /// <summary>
        /// Writes distinct rows as 111-prefixed lines, either all to FileName or, when chunksize is
        /// positive, to a new file every chunksize rows, and returns the list of files written.
        /// Each line's file-path field is rewritten according to the action code and the merge
        /// flags. A null or empty table returns an empty list without touching FileName.
        /// </summary>
        public List<string> DigitalDatFile(DataTable dataTable, string FileName, string tcFilePath = "", string cOptFileType = "", int chunksize = 0,int CommMergeContract=0)
        {
            List<string> fil = new List<string>();
            if (dataTable == null || dataTable.Rows.Count == 0)
                return fil;

            // CopyToDataTable throws on an empty sequence, so the empty check above has to come
            // first.
            dataTable = (from row in dataTable.AsEnumerable()
                         select row).Distinct().CopyToDataTable();

            string str = string.Empty;
            if (File.Exists(FileName))
                File.Delete(FileName);

            // FileName1 is the bare file name with every 111 removed and serves as the tail of
            // chunk file names; Digital111x.dat gives Digitalx.dat.
            string FileName1 = Path.GetFileName(FileName).Replace("111", "");

            // Opt becomes the fourth field of every line. C fixes it to 334; otherwise the first
            // row's cAction sets it, and since it is then no longer blank, it stays for all later
            // rows.
            var Opt = "";
            if (cOptFileType == "C") Opt = "334";

            string spPath = string.Empty;
            for (int i = 0; i <= dataTable.Rows.Count - 1; i++)
            {
                // As in the older writer, cFilesByDprId is prefixed with tcFilePath only when it
                // does not already contain it. An empty tcFilePath is contained in every string,
                // so then no prefix is added.
                string XLFILEPATH = (dataTable.Rows[i]["cFilesByDprId"].ToString().Trim().Contains(tcFilePath) ? "" : tcFilePath.Trim()) + dataTable.Rows[i]["cFilesByDprId"].ToString().Trim();

                if (string.IsNullOrWhiteSpace(Opt))
                    Opt = dataTable.Rows[i]["cAction"].ToString().Trim();
                // Action 334 moves the path from an \A\ folder to \S\.
                if (Opt == "334")
                {
                    XLFILEPATH = XLFILEPATH.Replace("\\A\\", "\\S\\");
                }

                // Action 365 turns \O\ into \F\ and then removes any \S\O left, so X\O\a.pdf
                // becomes X\F\a.pdf.
                if (Opt == "365")
                {
                    XLFILEPATH = XLFILEPATH.Replace("\\O\\", "\\F\\");
                    XLFILEPATH = XLFILEPATH.Replace("\\S\\O", "");
                }

                // Every chunksize rows, starting at row 0, a new output file and folder are
                // chosen. With chunksize 500, rows 0-499 go to <base>1110_<FileName1> and rows
                // 500-999 go to <base>1111_<FileName1>, where base is tcFilePath or the download
                // path. Each new file name is added to the list once.
                if (chunksize > 0)
                {
                    if (i % chunksize == 0)
                    {
                        spPath = (!string.IsNullOrWhiteSpace(tcFilePath) ? tcFilePath : bllBase.getDownloadPath()) + @"DateSe_" + (i / chunksize).ToString();
                        FileName = (!string.IsNullOrWhiteSpace(tcFilePath) ? tcFilePath : bllBase.getDownloadPath()) + "111" + (i / chunksize).ToString() + "_" + FileName1;

                        fil.Add(FileName);
                    }
                    if (!string.IsNullOrWhiteSpace(tcFilePath))
                        XLFILEPATH = spPath + @"\" + Path.GetFileName(dataTable.Rows[i]["cFilesByDprId"].ToString().Trim());
                    else
                        XLFILEPATH = (string.IsNullOrEmpty(tcFilePath) ? spPath.ToLower() : spPath.ToLower().Replace(tcFilePath.ToLower(), "")) + @"\" + dataTable.Rows[i]["cFilesByDprId"].ToString().Trim();
                }

                // With CommMergeContract 1, an \O\ folder in the path becomes \N\ unless the path
                // already has an \N\ folder.
                if(CommMergeContract==1 && !XLFILEPATH.Contains("\\N\\"))
                    XLFILEPATH = XLFILEPATH.Replace("\\O\\", "\\N\\");

                // For file type M with CommMergeContract 1, the MergeContract\ folder is cut from
                // the path and Opt becomes Merg, which then stays for every later line.
                if (cOptFileType == "M" && CommMergeContract == 1)
                {
                    XLFILEPATH = XLFILEPATH.Replace(@"MergeContract\","" );
                   
                    Opt = "Merg";
                }

                // The field layout matches GlobalDigitalDatFile, except that the fourth field is
                // Opt rather than the row's cbuysell and the path field is the rewritten
                // XLFILEPATH.
                str = "111," + dataTable.Rows[i]["cTradingAc"].ToString().Trim() + "," + dataTable.Rows[i]["cSubBrkCode"].ToString().Trim() + "," + Opt + "," + dataTable.Rows[i]["cExchange"].ToString().Trim() + "," + bllBase.DateTime(dataTable.Rows[i]["dTransactionDt"]).ToString("ddMMyyyy").Replace("-", "") + "," + dataTable.Rows[i]["cClientScrip"].ToString().Trim() + "," + dataTable.Rows[i]["nDigitalQty"].ToString().Trim() + "," + dataTable.Rows[i]["cAction"].ToString().Trim() + "," + XLFILEPATH + "," + dataTable.Rows[i]["cSegment"].ToString().Trim() + "," + dataTable.Rows[i]["cRemark"].ToString().Trim() + "," + dataTable.Rows[i]["ccenterCode"].ToString().Trim() + "," + dataTable.Rows[i]["ccl_conf"].ToString().Trim() + "," + dataTable.Rows[i]["dSettldate"].ToString().Trim() + "";
                // A writer is opened in append mode for each row. In chunk mode FileName changes
                // between rows, so each row goes to its own chunk's file.
                using (StreamWriter sw = new StreamWriter(FileName, true))
                {
                    sw.WriteLine(str);
                }
            }

            // Only the file path is logged under this heading, not the file's text.
            bllBase.WriteLog("Contract File Content", FileName, ".txt");

            // Encryption and the copy below act on FileName as it stands after the loop, which in
            // chunk mode is the last chunk's file.
            if (CurrUser.lcLicVal == "FUSIONFOLD" && bllBase.WebConfigVal(CurrUser, "FileEncryptVal") == "0" && File.Exists(FileName))
            {
                string lcContent = File.ReadAllText(FileName);
                File.WriteAllText(FileName, Model.Encryption.EncryptionAlgorithm.Encrypt<System.Security.Cryptography.AesManaged>(lcContent));
            }


            if (!string.IsNullOrWhiteSpace(tcFilePath))
            {
                if (!string.IsNullOrWhiteSpace(tcFilePath) && !File.Exists(tcFilePath + Path.GetFileName(FileName)))
                    File.Copy(FileName, (tcFilePath + Path.GetFileName(FileName)), true);
            }

            bllBase.WriteLog("Master 111 File Content", "Length:" + fil.Count().ToString(), ".txt");
            // Without chunking nothing was added inside the loop, so the single FileName is
            // returned as a one-item list; with chunking, the list already holds every chunk file.
            if(fil.Count()==0 && !string.IsNullOrWhiteSpace(FileName))
                fil.Add(FileName);

            return fil;
        }
        /// <summary>
        /// Returns the digital contract rows for the filters without writing a file. The contract
        /// selection filter is turned into two variants for the procedure's C and S aliases, and
        /// with MessageFlag false a reported error passes without an exception.
        /// </summary>
        public DataTable ContdigitalclifilterDataTbl(DateTime tdTransactiondate, int tnAngleselection, int tnDatasessionid, string tcClientfilter, string tcClientnamefilter,
                                            string tcDigitalprovider, string tcFilepath, int tnPrintonlybounced, int tnPrintonlyFailures,
                                            string tcCashsettlementfilter, string tcFosettlementfilter,
                                            int tnIgnoreeconfirm, int tnIgnoreFamily, int tnMergecontract, int tnEntirecontract, double tnStartcontractno, double tnEndcontractno,
                                            string tcContractselfilter, int tnIgnoresubbroker ,string ReportLocation = "", bool MessageFlag = true, int tnGlobalcontract = 0, int tnIgnoreinstitution = 0, int tnSegment = 0, int tnOnlyQrcodeclients = 0, int tnOnlycommodityclients = 0)
        {
            contract.exchangecontract dalobj = new contract.exchangecontract();
            try
            {
                DataTable Alderiadigitalclient = new DataTable();
                string contcutoff = string.Empty;
                string selsubtype = string.Empty;

                // After upper-casing, " and ltt.last_trade_time <= '15:30'" gives contcutoff " AND
                // C.CONTRATIME <= '15:30'" and selsubtype " AND S.CONTRATIME <= '15:30'". Both
                // stay empty when no filter is given.
                if (!string.IsNullOrWhiteSpace(tcContractselfilter))
                {

                    contcutoff = tcContractselfilter.ToUpper().Replace("LTT.", "C.");
                    selsubtype = tcContractselfilter.ToUpper().Replace("LTT.", "S.");

                    contcutoff = contcutoff.Replace("LAST_TRADE_TIME", "CONTRATIME");
                    selsubtype = selsubtype.Replace("LAST_TRADE_TIME", "CONTRATIME");
                }

                Alderiadigitalclient = dalobj.Contdigitalclifilter(tdTransactiondate, Currdbcon, tnAngleselection, tnDatasessionid,
                                                               tcClientfilter, tcClientnamefilter,
                                                               tcDigitalprovider, tcFilepath, tnPrintonlybounced, tnPrintonlyFailures,
                                                               new Ldcommon.ldclasslibrary(), tcCashsettlementfilter, tcFosettlementfilter,
                                                               tnIgnoreeconfirm, tnIgnoreFamily, tnMergecontract, tnEntirecontract,
                                                               tnStartcontractno, tnEndcontractno, tcContractselfilter, tnIgnoresubbroker, contcutoff, selsubtype, tnGlobalcontract, tnIgnoreinstitution, tnSegment, tnOnlyQrcodeclients, tnOnlycommodityclients);

                gcErrormessage = Currdbcon.gcErrormessage;

                if (MessageFlag)
                {
                    if (ErrorHelper.HasError(gcErrormessage))
                        throw new Exception(gcErrormessage);
                }
               


                return Alderiadigitalclient;
            }
            finally
            {
                // dalobj is disposed before the connection is killed, on success and on exception
                // alike.
                dalobj.Dispose();
                dalobj = null;
                DBConnection.Kill(Currdbcon);
            }


        }
        /// <summary>
        /// Fetches digital contract rows, writes them with DigitalDatFile into a single file
        /// (chunksize 0) and returns that file's path. Unlike ContdigitalclifilterDataTbl, a
        /// reported error is always thrown. The call is first recorded in option history and in a
        /// parameter log.
        /// </summary>
        public string Contdigitalclifilter(DateTime tdTransactiondate, int tnAngleselection, int tnDatasessionid, string tcClientfilter, string tcClientnamefilter,
                                            string tcDigitalprovider, string tcFilepath, int tnPrintonlybounced, int tnPrintonlyFailures,
                                            string tcCashsettlementfilter, string tcFosettlementfilter,
                                            int tnIgnoreeconfirm, int tnIgnoreFamily, int tnMergecontract, int tnEntirecontract, double tnStartcontractno, double tnEndcontractno,
                                            string tcContractselfilter, int tnIgnoresubbroker, string ReportLocation = "", string DigitalFileName = "", int tnGlobalcontract = 0, string tcFromToClient = "",int tnIgnoreinstitution=0,
                                            int tnSegment = 0,int CommMergeContract=0, int tnOnlyQrcodeclients = 0, int tnOnlycommodityclients = 0)
        {
            contract.exchangecontract dalobj = new contract.exchangecontract();
            try
            {

                dalLDClassLibrary objSln = new dalLDClassLibrary(CurrUser);

                // The history entry carries the transaction date as text and report key 2111; it
                // is written before the fetch, so it is recorded even if the fetch fails.
                objSln.OptionHistory("DB Contract", "Contract_Date:" + tdTransactiondate.ToString(), 2111, "FM", "", "", 0, true, 1);

                DataTable Alderiadigitalclient = new DataTable();
                string contcutoff = string.Empty;
                string selsubtype = string.Empty;
                if (!string.IsNullOrWhiteSpace(tcContractselfilter))
                {

                    contcutoff = tcContractselfilter.ToUpper().Replace("LTT.", "C.");
                    selsubtype = tcContractselfilter.ToUpper().Replace("LTT.", "S.");

                    contcutoff = contcutoff.Replace("LAST_TRADE_TIME", "CONTRATIME");
                    selsubtype = selsubtype.Replace("LAST_TRADE_TIME", "CONTRATIME");
                }
                
                // tcFromToClient is appended only to non-blank filters. For the futures filter
                // c.cexchange is renamed to M.ctranscode, and for the two selection variants to
                // LTT.cexchange. The replacement matches the caller's text case-sensitively, while
                // contcutoff and selsubtype themselves were upper-cased above.
                if (!string.IsNullOrWhiteSpace(tcFromToClient))
                {
                    tcCashsettlementfilter = string.IsNullOrWhiteSpace(tcCashsettlementfilter) ? "" : (tcCashsettlementfilter + tcFromToClient);
                    tcFosettlementfilter = string.IsNullOrWhiteSpace(tcFosettlementfilter) ? "" : (tcFosettlementfilter + tcFromToClient.Replace("c.cexchange", "M.ctranscode"));
                    contcutoff = string.IsNullOrWhiteSpace(contcutoff) ? "" : (contcutoff + tcFromToClient.Replace("c.cexchange", "LTT.cexchange"));
                    selsubtype = string.IsNullOrWhiteSpace(selsubtype) ? "" : (selsubtype + tcFromToClient.Replace("c.cexchange", "LTT.cexchange"));
                }

                // The provider code SBi is sent to the procedure as PfcBilling; other codes pass
                // through.
                if (tcDigitalprovider == "SBi")
                    tcDigitalprovider = "PfcBilling";

                // The log line writes each argument as name:value joined with |. Its
                // ldclasslibrary entry is a new instance showing only its ToString text, not the
                // one passed to the fetch.
                bllBase.FileWrite("Contdigitalclifilter", "Contractdate=" + tdTransactiondate.ToString() + "|tnAngleselection:" + tnAngleselection.ToString() + "|tnDatasessionid:" + tnDatasessionid.ToString() + "|tcClientfilter:" + tcClientfilter
                              + "|tcClientnamefilter:" + tcClientnamefilter + "|tcDigitalprovider:" + tcDigitalprovider + "|tcFilepath:" + tcFilepath
                              + "|tnPrintonlybounced:" + tnPrintonlybounced.ToString() + "|tnPrintonlyFailures:" + tnPrintonlyFailures.ToString() + "|objled:" + new Ldcommon.ldclasslibrary() + "|tcCashsettlementfilter:" + tcCashsettlementfilter
                              + "|tcFosettlementfilter:" + tcFosettlementfilter + "|tnIgnoreeconfirm:" + tnIgnoreeconfirm.ToString() + "|tnIgnoreFamily:" + tnIgnoreFamily.ToString() + "|tnMergecontract:" + tnMergecontract.ToString() + "|tnEntirecontract:" + tnEntirecontract.ToString()
                              + "|tnStartcontractno:" + tnStartcontractno.ToString() + "|tnEndcontractno:" + tnEndcontractno.ToString() + "|tcContractselfilter:" + tcContractselfilter + "|tnIgnoresubbroker:" + tnIgnoresubbroker.ToString()
                              + "|contcutoff:" + contcutoff
                              + "|selsubtype:" + selsubtype + "|tnGlobalcontract:" + tnGlobalcontract.ToString() + "|tnIgnoreinstitution" + tnIgnoreinstitution.ToString() + "|tnDigiSegment" + tnSegment.ToString() + "|tnOnlyQrcodeclients" + tnOnlyQrcodeclients.ToString() + "|tnOnlycommodityclients" + tnOnlycommodityclients.ToString());

                Alderiadigitalclient = dalobj.Contdigitalclifilter(tdTransactiondate, Currdbcon, tnAngleselection, tnDatasessionid,
                                                               tcClientfilter, tcClientnamefilter,
                                                               tcDigitalprovider, tcFilepath, tnPrintonlybounced, tnPrintonlyFailures,
                                                               new Ldcommon.ldclasslibrary(), tcCashsettlementfilter, tcFosettlementfilter,
                                                               tnIgnoreeconfirm, tnIgnoreFamily, tnMergecontract, tnEntirecontract,
                                                               tnStartcontractno, tnEndcontractno, tcContractselfilter, tnIgnoresubbroker, contcutoff, selsubtype, tnGlobalcontract, tnIgnoreinstitution, tnSegment, tnOnlyQrcodeclients, tnOnlycommodityclients);

                gcErrormessage = Currdbcon.gcErrormessage;
                if(ErrorHelper.HasError(gcErrormessage))
                throw new Exception(gcErrormessage);

                // The default name has an .xml extension, while names under ReportLocation use
                // .dat; either way the content is the 111 lines written by DigitalDatFile. The
                // download path and ReportLocation are joined to the name with no separator, so
                // both need a trailing backslash.
                string XmlFile = bllBase.getDownloadPath() + @"Digital" + Guid.NewGuid().ToString() + ".xml";

                if (!string.IsNullOrWhiteSpace(DigitalFileName))
                    XmlFile = bllBase.getDownloadPath() + @"Digital" + DigitalFileName + ".xml";

                if (!string.IsNullOrWhiteSpace(ReportLocation))
                {

                    // ReportLocation is created when missing, so the writer has a folder to write
                    // into.
                    if (!Directory.Exists(ReportLocation))
                    {
                        DirectoryInfo info = Directory.CreateDirectory(ReportLocation);
                    }

                    // One firm number gets a date-based name, Digital_dd-MM-yyyy.dat, so a later
                    // run for the same date overwrites it; otherwise DigitalFileName or a GUID is
                    // used.
                    if (CurrUser.FirmNumber == "S13752")
                        XmlFile = ReportLocation + @"Digital_" + tdTransactiondate.ToString("dd-MM-yyyy") + ".dat";
                    else if(!string.IsNullOrWhiteSpace(DigitalFileName))
                        XmlFile = ReportLocation + @"Digital" + DigitalFileName + ".dat";
                    else
                        XmlFile = ReportLocation + @"Digital" + Guid.NewGuid().ToString() + ".dat";
                }

                // With chunksize 0 all rows go to XmlFile, so the returned list adds nothing. When
                // no rows come back no file is written, yet the path is still returned.
                List<string> fil = DigitalDatFile(Alderiadigitalclient, XmlFile,"","",0, CommMergeContract);

                return XmlFile;
            }
            finally
            {
                dalobj.Dispose();
                dalobj = null;
                DBConnection.Kill(Currdbcon);
            }


        }

        /// <summary>
        /// Uses the same fetch and filter rewriting as ContdigitalclifilterDataTbl and returns the
        /// rows; with ShowMsg false, a reported error passes without an exception.
        /// </summary>
        public DataTable ContdigitalclifilterTable(DateTime tdTransactiondate, int tnAngleselection, int tnDatasessionid, string tcClientfilter, string tcClientnamefilter,
                                            string tcDigitalprovider, string tcFilepath, int tnPrintonlybounced, int tnPrintonlyFailures,
                                            string tcCashsettlementfilter, string tcFosettlementfilter,
                                            int tnIgnoreeconfirm, int tnIgnoreFamily, int tnMergecontract, int tnEntirecontract, double tnStartcontractno, double tnEndcontractno,
                                            string tcContractselfilter, int tnIgnoresubbroker, string ReportLocation = "", string DigitalFileName = "", int tnGlobalcontract = 0, int tnIgnoreinstitution = 0, bool ShowMsg = true, int tnSegment = 0, int tnOnlyQrcodeclients = 0, int tnOnlycommodityclients = 0)
        {
            contract.exchangecontract dalobj = new contract.exchangecontract();
            try
            {
                DataTable Alderiadigitalclient = new DataTable();
                string contcutoff = string.Empty;
                string selsubtype = string.Empty;
                if (!string.IsNullOrWhiteSpace(tcContractselfilter))
                {
                    contcutoff = tcContractselfilter.ToUpper().Replace("LTT.", "C.");
                    selsubtype = tcContractselfilter.ToUpper().Replace("LTT.", "S.");

                    contcutoff = contcutoff.Replace("LAST_TRADE_TIME", "CONTRATIME");
                    selsubtype = selsubtype.Replace("LAST_TRADE_TIME", "CONTRATIME");
                }

                Alderiadigitalclient = dalobj.Contdigitalclifilter(tdTransactiondate, Currdbcon, tnAngleselection, tnDatasessionid,
                                                               tcClientfilter, tcClientnamefilter,
                                                               tcDigitalprovider, tcFilepath, tnPrintonlybounced, tnPrintonlyFailures,
                                                               new Ldcommon.ldclasslibrary(), tcCashsettlementfilter, tcFosettlementfilter,
                                                               tnIgnoreeconfirm, tnIgnoreFamily, tnMergecontract, tnEntirecontract,
                                                               tnStartcontractno, tnEndcontractno, tcContractselfilter, tnIgnoresubbroker, contcutoff, selsubtype, tnGlobalcontract, tnIgnoreinstitution, tnSegment, tnOnlyQrcodeclients, tnOnlycommodityclients);
                gcErrormessage = Currdbcon.gcErrormessage;
                if (ShowMsg && ErrorHelper.HasError(gcErrormessage))
                   throw new Exception(gcErrormessage);
 
                return Alderiadigitalclient;
            }
            finally
            {
                dalobj.Dispose();
                dalobj = null;
                DBConnection.Kill(Currdbcon);
            }
        }

        /// <summary>
        /// Fetches global digital contract rows through globalreports.globaldetails with fixed
        /// settings: a set provider code, no bounced-only or failures-only rows, no e-confirm or
        /// family exclusion and no QR-only filter. It writes them to a file and returns its path. A
        /// reported error does not stop the run: it is appended to OptionContractErrLog.txt in the
        /// download path, and the file is still written.
        /// </summary>
        public string Globaldigitalclientfilter(DateTime tdTransactiondate, int tnAngleselection, string tcClientfilter, string tcClientnamefilter,
                                            string tcFilepath, string ReportLocation = "")
        {
            globalreports.globaldetails globdobj = new globalreports.globaldetails();
            try
            {
                DataTable Alderiadigitalclient = new DataTable();

                int tnDatasessionid = 0;
                string tcDigitalprovider = "BSEDP";
                int tnPrintonlybounced = 0;
                int tnPrintonlyFailures = 0;
                int tnIgnoreeconfirm = 0;
                int tnIgnoreFamily = 0;
                int tnSegment = 1;
                int tnMergecontract = 1;
                int tnOnlyQrcodeclients = 0;

                Alderiadigitalclient = globdobj.Globaldigitalclientfilter(tdTransactiondate, Currdbcon, tnAngleselection, tnDatasessionid,
                                                               tcClientfilter, tcClientnamefilter,
                                                               tcDigitalprovider, tcFilepath, tnPrintonlybounced, tnPrintonlyFailures,
                                                               new Ldcommon.ldclasslibrary(), tnIgnoreeconfirm, tnIgnoreFamily, tnOnlyQrcodeclients);

                gcErrormessage = Currdbcon.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    File.AppendAllText(bllBase.getDownloadPath() + "OptionContractErrLog.txt", gcErrormessage);
                }
                // The default name is Digital_<guid>.txt in the download path. ReportLocation
                // switches to .dat, with a date-based name for one firm number.
                string XmlFile = bllBase.getDownloadPath() + @"Digital_" + Guid.NewGuid().ToString() + ".txt";

                if (!string.IsNullOrWhiteSpace(ReportLocation))
                {

                    if (!Directory.Exists(ReportLocation))
                    {
                        DirectoryInfo info = Directory.CreateDirectory(ReportLocation);
                    }

                    if (CurrUser.FirmNumber == "S13752")
                        XmlFile = ReportLocation + @"Digital_" + tdTransactiondate.ToString("dd-MM-yyyy") + ".dat";
                    else
                        XmlFile = ReportLocation + @"Digital_" + Guid.NewGuid().ToString() + ".dat";
                }

                // tcFilepath is passed as the prefix and copy target, so cFilesByDprId values not
                // already containing it gain it, and the finished file is also copied there.
                List<string> fil = DigitalDatFile(Alderiadigitalclient, XmlFile, tcFilepath);

                return XmlFile;
            }
            finally
            {
                globdobj.Dispose();
                globdobj = null;
                DBConnection.Kill(Currdbcon);
            }


        }

        /// <summary>
        /// Works like Globaldigitalclientfilter but fetches through tranpluspos.tranposplus with
        /// the caller's settlement and selection filters. It writes a file only when rows come
        /// back, yet returns the path either way. tcDownLoadFilePath, not tcFilepath, is the path
        /// prefix and copy target for the file.
        /// </summary>
        public string confdigitalclientfilter(DateTime tdTransactiondate, int tnAngleselection, int tnDatasessionid, string tcClientfilter, string tcClientnamefilter,
                                            string tcDigitalprovider, string tcFilepath, int tnPrintonlybounced, int tnPrintonlyFailures,
                                            string tcCashsettlementfilter, string tcFosettlementfilter,
                                            int tnIgnoreeconfirm, int tnIgnoreFamily, int tnMergecontract, int tnEntirecontract, double tnStartcontractno, double tnEndcontractno,
                                            string tcContractselfilter, int tnIgnoresubbroker, string ReportLocation = "", string tcDownLoadFilePath="")
        {
            tranpluspos.tranposplus obttp = new tranpluspos.tranposplus();
            DataTable Alderiadigitalclient = new DataTable();
            try
            {
                 Alderiadigitalclient = obttp.Confdigitalclientfilter(tdTransactiondate, Currdbcon, tnAngleselection, tnDatasessionid,
                                                               tcClientfilter, tcClientnamefilter,
                                                               tcDigitalprovider, tcFilepath, tnPrintonlybounced, tnPrintonlyFailures,
                                                               new Ldcommon.ldclasslibrary(), tcCashsettlementfilter, tcFosettlementfilter,
                                                               tnIgnoreeconfirm, tnIgnoreFamily, tnMergecontract, tnEntirecontract,
                                                               tnStartcontractno, tnEndcontractno, tcContractselfilter, tnIgnoresubbroker);

                gcErrormessage = Currdbcon.gcErrormessage;
                // As in Globaldigitalclientfilter, a reported error is logged to
                // OptionContractErrLog.txt rather than thrown.
                if (ErrorHelper.HasError(gcErrormessage))
                   File.AppendAllText(bllBase.getDownloadPath() + "OptionContractErrLog.txt", gcErrormessage);

                string XmlFile = bllBase.getDownloadPath() + @"Digital_" + Guid.NewGuid().ToString() + ".txt";

                if (!string.IsNullOrWhiteSpace(ReportLocation))
                {

                    if (!Directory.Exists(ReportLocation))
                        Directory.CreateDirectory(ReportLocation);

                    if (CurrUser.FirmNumber == "S13752")
                        XmlFile = ReportLocation + @"Digital_" + tdTransactiondate.ToString("dd-MM-yyyy") + ".dat";
                    else
                        XmlFile = ReportLocation + @"Digital_" + Guid.NewGuid().ToString() + ".dat";
                }

                if (Alderiadigitalclient != null && Alderiadigitalclient.Rows.Count > 0)
                {
                    List<string> fil = DigitalDatFile(Alderiadigitalclient, XmlFile, tcDownLoadFilePath);
                }

                return XmlFile;
            }
            finally
            {
                // The fetched table is handed to DisposeDataTable in finally, on success and on
                // exception alike.
                DisposeDataTable(ref Alderiadigitalclient);
                obttp.Dispose();
                obttp = null;
                DBConnection.Kill(Currdbcon);
            }
        }

        #region Merged Contract

        /// <summary>
        /// Fetches merged contract data. Optionally it first writes an annexure table to XML; it
        /// then takes the contract set from a cached PrintContractXml.xml, the fast or standard GST
        /// procedure, or the non-GST procedure. Filters are rewritten for the procedures' aliases
        /// and the run is logged to option history. The final error check throws only when
        /// MessageFlag is true.
        /// </summary>
        public DataSet MergedContract(string tcCashsettlementfilter, string tcFosettlementfilter, string tcSettlementfilter, string tcLedgerfilter,
                                string tcDigitalfilter, string tcContractFilter, string tcBillChargesFilter,
                                string tcClientfilter, string tcExchangefilter, DateTime tdTransactiondate,
                                int tnPrintbouncedcontract, int tnOnlyfailures, int tnAnglselection, bool tlContbillcombine,
                                string tcExchangeOperation, string tcScripfilter, int tnSortorder,
                                int tnEntirecontract, double tnStartcontractno, double tnEndcontractno,
                                int tnIgnoresubbroker, int tnIgnoreeconfirm, int tnIgnoreFamily,
                                string tcCliinstfilter, int tnIgnoreinstitution, string tcStartClientCode, string tcEndClientCode, out string vXmlFileName, bool tblasttradedt,
                                string tcDeliverystatus, int tnPrintatHo, bool tlYearendcontract, DateTime tdStartdate, DateTime tdEnddate, 
                                int tnClubbedmastersettings, string tcBuysellindicator, string tcStartclientname, string tcEndclientname,
                                bool MessageFlag = true,string OptionType="",int tnGSTContract=0, int tnGlobalcontract =0, int tnSegment = 0, int tnEnableclearcorp = 0, int tnExcludeGstclients = 0, int tnOnlyQrcodeclients = 0, int tnFastMethode = 0, bool lbNoDetails = true, int tnClearingmethod = 0, int tnPrintAnnx = 0, int tnPrintsummary = 0, int tnOnlycommodityclients = 0)
        {
            contract.exchangecontract dalobj = new contract.exchangecontract();
            try
            {
                DataSet ds = new DataSet();
                vXmlFileName = string.Empty;

                string outMsg = string.Empty;
                string contcutoff = string.Empty;
                string bSettlementfilter = string.Empty;
                string sSettlementfilter = string.Empty;
                string selsubtype = string.Empty;

                // contcutoff turns an always-true " 1=1 OR" into " 1=0 AND" and moves C. columns
                // to the LTT. alias, so " 1=1 or c.x = 1" becomes " 1=0 AND LTT.X = 1". selsubtype
                // stays the upper-cased filter.
                if (!string.IsNullOrWhiteSpace(tcBillChargesFilter))
                {
                    contcutoff = tcBillChargesFilter.ToUpper().Replace(" 1=1 OR", " 1=0 AND");
                    selsubtype = tcBillChargesFilter.ToUpper().Replace(" 1=1 or", " 1=1 or");

                    contcutoff = contcutoff.Replace("C.", "LTT.");
                    contcutoff = contcutoff.Replace("C.CEXCHANGE", "M.CEXCHANGE");
                    contcutoff = contcutoff.Replace("LAST_TRADE_TIME", "CONTRATIME");
                }
                
                // Two settlement filters are derived. With clearing method 1, L.CSETTNO moves to
                // the st. alias in bSettlementfilter and to sltt. in sSettlementfilter; otherwise
                // C.CSETTNO becomes the bare column cSettNo in both. LAST_CSETTNO is then renamed
                // to tcCashSettlementNo in both.
                if (!string.IsNullOrWhiteSpace(tcSettlementfilter))
                {
                    if(tnClearingmethod == 1)
                    {
                        bSettlementfilter = tcSettlementfilter.ToUpper().Replace("L.CSETTNO", "st.CSETTNO").Replace("aggregate", "cBuysell").Replace("aggregate(", "c.cBuysell(");
                        sSettlementfilter = tcSettlementfilter.ToUpper().Replace("L.CSETTNO", "sltt.CSETTNO").Replace("aggregate", "cBuysell").Replace("aggregate(", "c.cBuysell(");
                    }
                    else
                    {
                        bSettlementfilter = tcSettlementfilter.ToUpper().Replace("C.CSETTNO", "cSettNo");
                        sSettlementfilter = tcSettlementfilter.ToUpper().Replace("C.CSETTNO", "cSettNo");
                    }

                    bSettlementfilter = bSettlementfilter.Replace("LAST_CSETTNO", "tcCashSettlementNo");
                    sSettlementfilter = sSettlementfilter.Replace("LAST_CSETTNO", "tcCashSettlementNo");
                }

                string action = string.Empty;
                int actionType = 0;

                // OptionType selects the action text and key for the history entry: 365 gives 363,
                // 2111 or C gives 2111, and FI gives 983. Any other value logs an empty action
                // with key 0. The entry is written before any fetch.
                if (OptionType == "365")
                {
                    action = "Contract Cash+Future+Option";
                    actionType = 363;
                }
                else if (OptionType == "2111" || OptionType == "C")
                {
                    action = "Individual Contract";
                    actionType = 2111;
                }
                else if (OptionType == "FI")
                {
                    action = "Invoice";
                    actionType = 983;
                }
                new dalLDClassLibrary(CurrUser).OptionHistory("DB Contract", action, actionType, "FM", "", "", 0, true, 1);


                // With no institution filter, when the start and end codes are equal and contain
                // '', that code becomes the client filter and the range is cleared.
                if (string.IsNullOrWhiteSpace(tcCliinstfilter) && tcStartClientCode.Contains("''") && tcEndClientCode.Contains("''") && tcStartClientCode == tcEndClientCode     )
                {
                    
                    tcClientfilter = tcStartClientCode;
                    tcStartClientCode = tcEndClientCode = string.Empty;
                }
               
                // Angle selection 51 becomes 57 only for one licence value.
                if (tnAnglselection == 51 && CurrUser.lcLicVal == "FUSIONFOLD")
                    tnAnglselection = 57;

                #region AnnexureReport

                DataTable Alderiaannexure = new DataTable();

                // When annexure printing is on, GetAnnexureFilter cuts down the cash and futures
                // filters (segment 3 for futures), and the annexure table is written to
                // PrintAnexXlM XML. This error check ignores MessageFlag, so a failure here always
                // throws. The connection is initialised again before the main fetch.
                if (tnPrintAnnx == 1)
                {
                    string iContractAnnexureStr = GetAnnexureFilter(tcCashsettlementfilter,"");
                    string iContractAnnexureStr1 = GetAnnexureFilter(tcFosettlementfilter,"3");

                    Alderiaannexure = dalobj.ContractAnnexure(Currdbcon, tcCashsettlementfilter, tcFosettlementfilter, tcSettlementfilter, tcClientfilter, iContractAnnexureStr, iContractAnnexureStr1);

                    gcErrormessage = Currdbcon.gcErrormessage;
                    if (ErrorHelper.HasError(gcErrormessage, out outMsg))
                    {
                        throw new Exception(outMsg);
                    }
                    DBConnection.Initconnection(CurrUser, Currdbcon);
                    XmlFileWriter.DataTableToXml(Alderiaannexure, "PrintAnexXlM", true);
                }

                #endregion AnnexureReport
                
                // For GST contracts, an existing PrintContractXml.xml in the download path is read
                // instead of running any query, so that file's content is what gets returned while
                // it exists.
                if (tnGSTContract == 1)
                {
                    if (File.Exists(bllBase.getDownloadPath() + "PrintContractXml.xml"))
                    {
                        ds.ReadXml(bllBase.getDownloadPath() + "PrintContractXml.xml");
                    }
                    else
                    {
            
                        bllBase.WriteLog("AnnexureReport", tcStartClientCode + "," + tcEndClientCode + "," + tcStartclientname,".txt");
                        // tnFastMethode 1 selects the fast procedure, which takes
                        // tnOnlycommodityclients. The standard procedure takes tnClearingmethod
                        // instead, and its full argument list is logged before the call.
                        if (tnFastMethode == 1)
                        {
                            ds = dalobj.Mergecontract_gst_fast(Currdbcon, tcCashsettlementfilter, tcFosettlementfilter, tcSettlementfilter, tcLedgerfilter,
                                                      tcDigitalfilter, tcContractFilter, tcBillChargesFilter, tcClientfilter, tcExchangefilter,
                                                      tdTransactiondate, tnPrintbouncedcontract, tnOnlyfailures, tnAnglselection, tlContbillcombine,
                                                      tcExchangeOperation, tcScripfilter, tnSortorder, tnEntirecontract, tnStartcontractno,
                                                      tnEndcontractno, tnIgnoresubbroker, tnIgnoreeconfirm, tnIgnoreFamily, tcCliinstfilter,
                                                      new Ldcommon.ldclasslibrary(), contcutoff, tnIgnoreinstitution, tcStartClientCode, tcEndClientCode, bSettlementfilter, sSettlementfilter, tblasttradedt, tnGlobalcontract, tcDeliverystatus, tnPrintatHo, tcBuysellindicator, tnSegment, tnEnableclearcorp, tnExcludeGstclients, tnOnlyQrcodeclients, selsubtype, tlYearendcontract, tdStartdate, tdEnddate, tnClubbedmastersettings, tcStartclientname, tcEndclientname, tnFastMethode, tnPrintsummary, tnOnlycommodityclients);
                        }
                        else
                        {
                            bllBase.WriteLog("Mergecontract_gst", tcCashsettlementfilter + "|" + tcFosettlementfilter + "|" + tcSettlementfilter + "|" +tcLedgerfilter + "|" +
                                                      tcDigitalfilter + "|" +tcContractFilter + "|" + tcBillChargesFilter + "|" + tcClientfilter + "|" +  tcExchangefilter + "|" +
                                                      tdTransactiondate + "|" +tnPrintbouncedcontract + "|" +  tnOnlyfailures + "|" +  tnAnglselection + "|" +  tlContbillcombine + "|" +
                                                      tcExchangeOperation + "|" +  tcScripfilter + "|" +  tnSortorder + "|" +  tnEntirecontract + "|" +  tnStartcontractno + "|" +
                                                      tnEndcontractno + "|" +  tnIgnoresubbroker + "|" + tnIgnoreeconfirm + "|" + tnIgnoreFamily + "|" + tcCliinstfilter + "|" +
                                                      contcutoff + "|" + tnIgnoreinstitution + "|" +  tcStartClientCode + "|" +  tcEndClientCode + "|" +
                                                      bSettlementfilter + "|" + sSettlementfilter + "|" + tblasttradedt + "|" + tnGlobalcontract + "|" + tcDeliverystatus + "|" + tnPrintatHo + "|" + 
                                                      tcBuysellindicator + "|" + tnSegment + "|" + tnEnableclearcorp + "|" + tnExcludeGstclients + "|" + tnOnlyQrcodeclients + "|" + selsubtype + "|" + 
                                                      tlYearendcontract + "|" + tdStartdate + "|" + tdEnddate + "|" + tnClubbedmastersettings + "|" + tcStartclientname + "|" + tcEndclientname + "|" 
                                                      + tnFastMethode + "|" + tnClearingmethod+ "|" + tnPrintsummary, ".txt");

                            ds = dalobj.Mergecontract_gst(Currdbcon, tcCashsettlementfilter, tcFosettlementfilter, tcSettlementfilter, tcLedgerfilter,
                                                      tcDigitalfilter, tcContractFilter, tcBillChargesFilter, tcClientfilter, tcExchangefilter,
                                                      tdTransactiondate, tnPrintbouncedcontract, tnOnlyfailures, tnAnglselection, tlContbillcombine,
                                                      tcExchangeOperation, tcScripfilter, tnSortorder, tnEntirecontract, tnStartcontractno,
                                                      tnEndcontractno, tnIgnoresubbroker, tnIgnoreeconfirm, tnIgnoreFamily, tcCliinstfilter,
                                                      new Ldcommon.ldclasslibrary(), contcutoff, tnIgnoreinstitution, tcStartClientCode, tcEndClientCode, bSettlementfilter, sSettlementfilter, tblasttradedt, tnGlobalcontract, tcDeliverystatus, tnPrintatHo, tcBuysellindicator, tnSegment, tnEnableclearcorp, tnExcludeGstclients, tnOnlyQrcodeclients, selsubtype, tlYearendcontract, tdStartdate, tdEnddate, tnClubbedmastersettings, tcStartclientname, tcEndclientname, tnFastMethode, tnClearingmethod, tnPrintsummary);
                        }
                    }
                }
                else {
                    // The non-GST procedure takes neither the buy/sell indicator nor the segment,
                    // year-end or client-name settings.
                    ds = dalobj.Mergecontract(Currdbcon, tcCashsettlementfilter, tcFosettlementfilter, tcSettlementfilter, tcLedgerfilter,
                                                      tcDigitalfilter, tcContractFilter, tcBillChargesFilter, tcClientfilter, tcExchangefilter,
                                                      tdTransactiondate, tnPrintbouncedcontract, tnOnlyfailures, tnAnglselection, tlContbillcombine,
                                                      tcExchangeOperation, tcScripfilter, tnSortorder, tnEntirecontract, tnStartcontractno,
                                                      tnEndcontractno, tnIgnoresubbroker, tnIgnoreeconfirm, tnIgnoreFamily, tcCliinstfilter,
                                                      new Ldcommon.ldclasslibrary(), contcutoff, tnIgnoreinstitution, tcStartClientCode, tcEndClientCode, bSettlementfilter, sSettlementfilter, tblasttradedt, tnGlobalcontract, tcDeliverystatus, tnPrintatHo);
                }
                
                gcErrormessage = Currdbcon.gcErrormessage;
                if (MessageFlag && ErrorHelper.HasError(gcErrormessage,out outMsg))
                {
                    // A missing merge component is tolerated only when lbNoDetails is false; the
                    // data set fetched so far is then returned instead of an exception being
                    // thrown.
                    if (gcErrormessage.Contains("Merge component is not installed") && lbNoDetails == false)
                        return ds;

                    throw new Exception(outMsg);
                }
                    

                return ds;
            }
            finally
            {
                dalobj.Dispose();
                dalobj = null;
                DBConnection.Kill(Currdbcon);
            }
        }
        public DataSet GetFirmDetails()
        {
            string sqlCommand = string.Empty;
            DataSet ds = null;
            DbCommand dbcmd = null;
            try
            {
                // b is cross joined and then tied down by the where clause. Only ldmaster accounts
                // whose crule matches '*ACC*' and whose group code equals the firm code and both
                // main broker codes are kept, with f matched on the account number.
                sqlCommand = string.Format(" Select a.cfirmcode,a.cpancard,a.cservicetax,B.cAcName,b.caddress1, b.caddress2, b.caddress3, b.caddress4, b.cSeba_registration_no,f.alternateEmail,c.cTinNo,c.cPanGIRnumber,  " +
                "c.cStRegNo,c.cCINno,c.cIdentificationnumber,c.cGLN_Number,d.cMainBrokerCode, trim(e.cMainBrokerAcName) as cMainBrokerAcName,c.cSeba_Sid,c.cSeba_Poaamc,b.cPanGIRnum,e.cpanno,trim(e.cAddress1) as DirAddress1,B.cGLCode,e.cPanno,trim(z.cSubBrkName) as cSubBrkName,e.cacno_bszalrifencode,e.cacno_sttnrcode,e.cacno_nszalrifencode from {0}.dbo.AldeRia_FirmDetails_All a " +
                " inner join {0}.dbo.AldeRia_FirmDetails_anx c on a.cfirmcode = c.cfirmcode " +
                " left join {0}.dbo.AldeRia_Mainbrokerdetails d on a.cfirmcode = d.cFirmcode " +
                " left join {0}.dbo.AldeRia_Mainbrokerdetails_anx e on d.cMainBrokerCode = e.cMainBrokerCode " +
                " cross join {0}.dbo.ldmaster b " +
                " cross join {0}.dbo.ldmaster_anx f " +
                " left join {0}.dbo.AldeRia_Subbrokerdetails z on d.cSubBrkCode=z.cSubBrkCode  " +
                " where b.crule like '*ACC*'and b.cgroupcode=a.cmainbrokercode " +
                 " and b.cgroupcode=c.cfirmcode and b.cgroupcode = e.cmainbrokercode and f.cacno = b.cacno " +
                 "and a.cfirmcode = @FirmCode ", CurrUser.UserName);

                Database database = DBConnection.GetDatabase(CurrUser);
                dbcmd = database.GetSqlStringCommand(sqlCommand);
                database.AddInParameter(dbcmd, "@FirmCode", DbType.String, CurrUser.FirmNumber);
                ds = database.ExecuteDataSet(dbcmd);
                ds.Tables[0].TableName = "AldeRiaFirmValues";
            }
            catch (Exception) { }

            finally
            {
                DBConnection.Kill(Currdbcon);
                if (dbcmd != null)
                    dbcmd.Dispose();
            }
            return ds;
        }
        
      
                
        /// <summary>
        /// Returns the client list used for contract printing. It throws when an error is reported,
        /// and also when no rows come back, asking for the contract to be processed first.
        /// </summary>
        public DataTable Contclifilter(string tcClientfilter, DateTime tdTransactiondate, int tnPrintbouncedcontract,
                               int tnOnlyfailures, int tnAnglselection, int tnEntirecontract, double tnStartcontractno,
                               double tnEndcontractno, string tcContractselfilter, int tnIgnoresubbroker,
                               int tnIgnoreeconfirm, int tnIgnoreFamily, string tcCashClientFilter, string tcFutureClientFilter, string tcDigitalClientFilter, string tcNameFilter)
        {
            DataTable dataTable = new DataTable();
            contract.exchangecontract dalobj = new contract.exchangecontract();

            try
            {
                // A client filter containing "; " replaces whatever name filter was passed, so the
                // same text reaches the procedure as both filters.
                if (tcClientfilter.Contains("; "))
                {
                    tcNameFilter = tcClientfilter;
                }

                dataTable = dalobj.Contclifilter(Currdbcon, tcClientfilter, tdTransactiondate, tnPrintbouncedcontract, tnOnlyfailures,
                                tnAnglselection, tnEntirecontract, tnStartcontractno, tnEndcontractno, tcContractselfilter,
                                tnIgnoresubbroker, tnIgnoreeconfirm, tnIgnoreFamily, tcCashClientFilter, tcFutureClientFilter,
                                tcDigitalClientFilter, tcNameFilter);
                gcErrormessage = Currdbcon.gcErrormessage;
                // One exact trimmed message from the procedure counts as success, so it is mapped
                // to a success text before the error check.
                gcErrormessage = gcErrormessage.Trim() == "0 - Error at Message.fordenua_() sno 0 due to statement c.cTrancode :ok" ? "Processing done sucessfully" : gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                    throw new Exception(gcErrormessage);
                if(dataTable.Rows.Count<=0)
                    throw new Exception("Contract Is Not Processed, Please Process The Contract");
            }
            finally
            {
                dalobj.Dispose();
                dalobj = null;
                DBConnection.Kill(Currdbcon);
            }
            return dataTable;
        }

        /// <summary>
        /// Queries firm, main broker, sub-broker and bank details for lcFirmNumber and writes the
        /// whole result to ContDetails XML through DALHelper. It returns only the first column of
        /// the first row, cfirmcode, or No Data when nothing matches. The transaction master is
        /// read from the CurrUser.FinancialYear database and the rest from CurrUser.accyus5Name.
        /// </summary>
        public string GetContractInformation(string lcFirmNumber, string lcFinancialYear)
        {
            string sql = string.Empty;
            string contextXml = string.Empty;
            try
            {
                sql = "select cfirmcode,cpancard,cservicetax AS cservicetax,cAcName,trim(caddress1) as address1_ExDB,trim(caddress2) as address2_ExDB, trim(caddress3) as address3_ExDB, trim(caddress4) as address4_ExDB, cseba_registration_no,alternateEmail ";
                sql += ",cTinNo,cPanGIRnumber,cStRegNo,cCINno,cIdentificationnumber,cGLN_Number,cMainBrokerCode,cMainBrokerAcName, cSeba_Sid, cSeba_Poaamc ";
                sql += ",isnull(cpanno,'') as DirPan,isnull(e.cPanno,'') as SubBrkPan,isnull(trim(cSubBrkName),'') as cSubBrkName,isnull(cacno_bszalrifencode,'') as cacno_bszalrifencode ";
                sql += ",isnull(trim(f.cAcName),'') as Company,isnull(trim(f.caddress1),'') as address1_exAC,isnull(trim(f.caddress2),'') as address2_exAC,isnull(trim(f.caddress3),'') as address3_exAC  ";
                sql += ",isnull(trim(f.caddress4),'') as address4_exAC,isnull(cpancard,'') as cpancard,isnull(cServiceTax,'') as cServiceTax,bd.cacname as bdetails,isnull(cseba_registration_no,'') as cseba_registration_no ";
                sql += "from " + CurrUser.FinancialYear + " .dbo.ldtransaction_master_tbl a with(nolock) inner join " + CurrUser.accyus5Name + ".dbo.AldeRia_Firmdetails_All AFD with(nolock) on a.cGroupCode = AFD.cmainbrokercode ";
                sql += "left outer join " + CurrUser.accyus5Name + ".dbo.AldeRia_Firmdetails_anx on AFD.cfirmcode = AldeRia_Firmdetails_anx.cfirmcode ";
                sql += "left outer join " + CurrUser.accyus5Name + ".dbo.AldeRia_Mainbrokerdetails AMD with(nolock) on AFD.cfirmcode = AMD.cFirmcode ";
                sql += "left outer join " + CurrUser.accyus5Name + ".dbo.ldmaster b with(nolock) on b.cacno=a.cacno ";
                sql += "left outer join " + CurrUser.accyus5Name + ".dbo.ldmaster_anx c with(nolock) on c.cacno=a.cacno ";
                sql += "left outer join  " + CurrUser.accyus5Name + ".dbo.AldeRia_Mainbrokerdetails_anx AMA with(nolock) on  AMA.cMainBrokerCode = AMD.cMainBrokerCode  ";
                sql += "left outer join  " + CurrUser.accyus5Name + ".dbo.AldeRia_Subbrokerdetails SBD with(nolock) on    SBD.cSubBrkCode=AMD.cSubBrkCode  ";
                sql += "left outer join  " + CurrUser.accyus5Name + ".dbo.ldmaster_anx cl with(nolock) on cl.cacno=SBD.cacno ";
                sql += "left outer join  " + CurrUser.accyus5Name + ".dbo.ldmaster f on SBD.cacno=f.cacno ";
                sql += "left outer join " + CurrUser.accyus5Name + ".dbo.ldbankdetails_anx bd on AMD.cMainBrokerCode = bd.cgroupcode and ccategory = '7' ";
                // The firm number is embedded as a literal with single quotes doubled, so F'1 goes
                // in as 'F''1' and null as ''.
                sql += "where AFD.cfirmcode = '" + (lcFirmNumber ?? string.Empty).Replace("'", "''") + "' ";
                // c is left-joined, so this where condition also drops rows with no ldmaster_anx
                // match; only firm annex rows for the user's financial year pass the next
                // condition.
                sql += "and c.crule like '%acc%' ";
                sql += "and AldeRia_Firmdetails_anx.cFinYear = '" + CurrUser.FinancialYear + "' ";
                sql += "order by f.cAcName  ";
                DataTable mbrdetails = new dalLDClassLibrary(CurrUser).LD_DataTable(sql, true);
                gcErrormessage = Currdbcon.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                    throw new Exception(gcErrormessage);
                if (mbrdetails != null && mbrdetails.Rows.Count > 0)
                    contextXml = mbrdetails.Rows[0][0].ToString();
                else
                    contextXml = "No Data";
                // The XML file is written even when the table is empty or null, after the return
                // text has been chosen.
                DALHelper.DataTableToXml(@"ContDetails", mbrdetails);
            }
            finally { DBConnection.Kill(Currdbcon); }
            return contextXml;
        }
        /// <summary>
        /// Returns the firm's row from alderia_firmdetails_all, or null when there is none.
        /// loCompanyDetails gets GetContractInformation's result with &lt;PHOTONAME&gt; and the
        /// row's cPhotoName appended, for example F01&lt;PHOTONAME&gt;logo.png; when no row is
        /// found, it holds only that result.
        /// </summary>
        public DataTable GetContractLogo(string lcFirmNumber, string lcFinancialYear, out string loCompanyDetails)
        {
            try
            {
                loCompanyDetails = GetContractInformation(lcFirmNumber, lcFinancialYear);
                string lcWhereClause = " where CFIRMCODE = '" + (lcFirmNumber ?? string.Empty).Replace("'", "''") + "' ";
                string sql = "select * from " + CurrUser.accyus5Name + ".dbo.alderia_firmdetails_all " + lcWhereClause + " ";
                // GetContractInformation has already passed Currdbcon to DBConnection.Kill in its
                // finally block, so the connection is initialised again before this second query.
                string connectran = DBConnection.Initconnection(CurrUser, Currdbcon);
                DataTable mbrlogo = new dalLDClassLibrary(CurrUser).LD_DataTable(sql, true);
                gcErrormessage = Currdbcon.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                    throw new Exception(gcErrormessage);

                if (mbrlogo != null && mbrlogo.Rows.Count > 0)
                {
                    loCompanyDetails += "<PHOTONAME>" + System.Convert.ToString(mbrlogo.Rows[0]["cPhotoName"]);

                    return mbrlogo;
                }
            }
            finally { DBConnection.Kill(Currdbcon); }
            return null;
        }

        /// <summary>
        /// Runs the same annexure fetch as MergedContract but returns the table instead of writing
        /// XML; a reported error always throws.
        /// </summary>
        public DataTable getPrintAnnexureData(string tcCashsettlementfilter, string tcFosettlementfilter, string tcSettlementfilter, string tcClientfilter)
        {
            try
            {
                DataTable resDatatable = new DataTable();
                string Message = string.Empty;
                string uniqueColumn1 = GetAnnexureFilter(tcCashsettlementfilter,"");
                string uniqueColumn2 = GetAnnexureFilter(tcFosettlementfilter,"3");

                contract.exchangecontract dalobj = new contract.exchangecontract();

                resDatatable = dalobj.ContractAnnexure(Currdbcon, tcCashsettlementfilter, tcFosettlementfilter, tcSettlementfilter,
                    tcClientfilter, uniqueColumn1, uniqueColumn2);
                gcErrormessage = Currdbcon.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage, out Message))
                {
                    throw new Exception(Message);
                }
                return resDatatable;
            }
            finally { DBConnection.Kill(Currdbcon); }
        }
        #endregion Merged Contract

        /// <summary>
        /// Swaps cBuysell for cScripCode throughout, or else cScripCode for cBuysell, then cuts a
        /// fixed-width span. For segment 3 it removes the 35 characters from the first
        /// tBrokPerValue; otherwise it removes the 33 characters from the first cBuysell after the
        /// swap, so a filter that held cScripCode loses 33 characters from where it stood. The
        /// marker must be present, since IndexOf returns -1 and Substring then throws
        /// ArgumentOutOfRangeException. Blank filters come back unchanged.
        /// </summary>
        private string GetAnnexureFilter(string filter, string segmentType)
        {
            if (!string.IsNullOrWhiteSpace(filter))
            {
                if (filter.Contains("cBuysell"))
                    filter = filter.Replace("cBuysell", "cScripCode");
                else if (filter.Contains("cScripCode"))
                    filter = filter.Replace("cScripCode", "cBuysell");
                if (segmentType == "3")
                    filter = filter.Substring(0, filter.IndexOf("tBrokPerValue")) + filter.Substring(filter.IndexOf("tBrokPerValue") + 35);
                else
                    filter = filter.Substring(0, filter.IndexOf("cBuysell")) + filter.Substring(filter.IndexOf("cBuysell") + 33);
            }
            return filter;
        }
    }
}
