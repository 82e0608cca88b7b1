/*
 * Builds the back-office screens for printing charges, POA pay-in instructions, payment movement
 * entries and dividend reconciliation by calling `dalprintingcharges` and mapping the returned
 * `DataTable` rows into model lists. Each result is packed for the client through
 * `Compressor.Execute`, sometimes after several lists are bundled with `Compressor.AddCollection`.
 * Update methods work in three steps: read a compressed, serialized list that the client uploaded
 * into the download folder, rewrite it as schema-bearing XML under a GUID name, then pass that XML
 * file path to the DAL. The rows the DAL returns come back as journal-voucher or payment import
 * lists. The only state the class keeps is the current user, which every DAL object is built with.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Model;
using DAL;

namespace BLL
{
    /// <summary>
    /// Stateless apart from the user object, so each public call stands alone and callers need no
    /// particular call order.
    /// </summary>
    public class bllPrintingcharges : BllDisposable
    {
        /// <summary>
        /// Passed unchanged to every DAL object this class creates, so all queries and updates run
        /// under this user.
        /// </summary>
        modUser CurrUserObj { get; set; }
        /// <summary>
        /// The user must be set here because no other member assigns it.
        /// </summary>
        public bllPrintingcharges(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        /// <summary>
        /// When the DAL returns no tables, `mList` stays null and that null list is what gets
        /// compressed, so callers must accept an empty payload.
        /// </summary>
        public clsZipFile GetExchangeDetails() 
        {
            List<getExchangemaster> mList = null;
            // Only the first table of the returned set is mapped; any further tables are ignored.
            System.Data.DataSet mDataTable = new dalLDClassLibrary(CurrUserObj).GetExchangeDetails(0, 1);
            if (mDataTable != null && mDataTable.Tables.Count > 0)
                mList = bllCommon.FillgetExchangemasterSC(mDataTable.Tables[0]);
            return Compressor.Execute(mList, true, false, "");
        }
        /// <summary>
        /// The charge codes, exchange and book type are passed straight to the DAL as filters for
        /// the date range, with no checks made here.
        /// </summary>
        public clsZipFile getPrintingChargesdet(DateTime tdStartdate, DateTime tdEnddate, string tcCgstchargecode, string tcSgstchargecode, string tcIgstchargecode, string tcUgstchargecode,  string tcExchangecode, string tcBooktypecode) 
        {
            System.Data.DataTable mDataTable = null;
            // A null table from the DAL would make `GetGridData` throw while enumerating its rows,
            // since that method does no null check.
            mDataTable = new dalprintingcharges(CurrUserObj).getprintingcharges(tdStartdate, tdEnddate, tcCgstchargecode, tcSgstchargecode, tcIgstchargecode, tcUgstchargecode, tcExchangecode, tcBooktypecode);  
            List<Printingchrgjv> mList = new List<Printingchrgjv>(); 
            mList = GetGridData(mDataTable);
            return Compressor.Execute(mList, true, false, "");
        }
        /// <summary>
        /// Maps one row to one `Printingchrgjv`, so the output order follows the DAL's row order.
        /// </summary>
        private List<Printingchrgjv> GetGridData(System.Data.DataTable vDataTable) 
        {
            List<Printingchrgjv> mList = null;
            mList = (from DataRow objEntity in vDataTable.Rows 
                     select new Printingchrgjv()
                    {
                        // Every row starts unselected; the selection flag travels back to
                        // `updateprintingchrg` inside the uploaded list.
                        _NSEL = false,                       
                        OOWNCODE = BLLConverter.GetString(objEntity, "OOWNCODE"),
                        NOOFCOPIES = BLLConverter.GetInt16(objEntity, "NOOFCOPIES"),
                        CBRCODE = BLLConverter.GetString(objEntity, "CBRCODE"),
                        REPORTNAME = BLLConverter.GetString(objEntity, "REPORTNAME"),
                        REPORTCODE = BLLConverter.GetString(objEntity, "REPORTCODE"),
                        DPRINTDATE = BLLConverter.GetDateTime(objEntity, "DPRINTDATE"),
                        JVAMOUNT = BLLConverter.GetDouble(objEntity, "JVAMOUNT"),
                        BROKCODE = BLLConverter.GetString(objEntity, "BROKCODE"),
                        NCGSTTAX = BLLConverter.GetDouble(objEntity, "NCGSTTAX"),
                        NSGSTTAX = BLLConverter.GetDouble(objEntity, "NSGSTTAX"),
                        NIGSTTAX = BLLConverter.GetDouble(objEntity, "NIGSTTAX"),
                        NUGSTTAX = BLLConverter.GetDouble(objEntity, "NUGSTTAX")
                    }).ToList(); 
            return mList;
        }
        /// <summary>
        /// The client first uploads the edited `Printingchrgjv` list as a compressed serialized
        /// file, and `tcxmlfilename` names that file relative to the download folder. The method
        /// turns it into an XML file for the DAL to post, then returns the resulting voucher rows.
        /// </summary>
        public clsZipFile updateprintingchrg(string tcxmlfilename, string tcJvseriescode, string tcDebitac, string tcNarration1, string tcNarration2, string tcNarration3, string tcNarration4, DateTime tdJvdate, string tcExchcode, string tcBooktype, string tcCgstchargecode, string tcSgstchargecode, string tcIgstchargecode, string tcUgstchargecode)
        {
            // Handed to the DAL as a working folder next to the XML file name, which already holds
            // the full path.
            string lcfilepath = bllBase.getDownloadPath();
            // A fresh GUID per call keeps concurrent requests from overwriting each other's XML
            // file in the shared download folder.
            string lcFileName = bllBase.getDownloadPath()+ "\\"+"XmlFile_" + Guid.NewGuid().ToString();
            System.Data.DataTable mDataTable = null;          
            string message = string.Empty;
            // `GetDownloadFilePath` throws `ArgumentException` before any file is read when the
            // name resolves outside the download folder.
            byte[] contentB = Compressor.ConvertFileToByteArr(GetDownloadFilePath(tcxmlfilename));
            byte[] newpdfComp = Compressor.getUncompressByteArray(contentB,"");
            // The `as` cast yields null when the payload holds some other type, and in that case
            // no XML file is written.
            List<Printingchrgjv> objEntity = Serialization.Server.Deserialize(newpdfComp) as List<Printingchrgjv>;
            if (objEntity != null)
            {
                // The table name becomes the root element in the XML, so it must stay in step with
                // whatever the DAL reads from that file.
                mDataTable = XmlFileWriter.ListToDataTable<Printingchrgjv>(objEntity); ;
                mDataTable.TableName = "XML_SC_PRINTINGCHARGES_SELECT";
                // write content to dt and then to xml.                    
                mDataTable.WriteXml(lcFileName, System.Data.XmlWriteMode.WriteSchema);
            }
                // This DAL call runs whether or not the XML file above was written, and it always
                // receives `lcFileName`.
                mDataTable = new System.Data.DataTable();
                mDataTable = new dalprintingcharges(CurrUserObj).updateprintingchrg(lcFileName, lcfilepath, tcJvseriescode, tcDebitac, tcNarration1, tcNarration2, tcNarration3, tcNarration4, tdJvdate, tcExchcode, tcBooktype, tcCgstchargecode, tcSgstchargecode, tcIgstchargecode, tcUgstchargecode);

                
            

            // `FillJv` copes with a null table by returning an empty list.
            List<ScJvImport> mList = FillJv(mDataTable);
            return Compressor.Execute(mList, true, false, "");
        }

        /// <summary>
        /// Joins the download folder and the name without adding a separator, so the name must
        /// carry its own leading separator unless the folder path ends with one. Both paths are
        /// resolved with `Path.GetFullPath` before they are compared. For example, with base
        /// `C:\dl\` and name `a.bin`, the full path `C:\dl\a.bin` passes the check, but `..\x`
        /// resolves to `C:\x` and throws.
        /// </summary>
        private static string GetDownloadFilePath(string vFileName)
        {
            string lcDownloadPath = bllBase.getDownloadPath();
            string lcFilePath = lcDownloadPath + vFileName;
            // An empty download path falls back to the current directory. A trailing separator is
            // then forced so that a sibling folder such as `C:\dl2` cannot match the prefix
            // `C:\dl`.
            string lcBase = System.IO.Path.GetFullPath(string.IsNullOrEmpty(lcDownloadPath) ? "." : lcDownloadPath);
            if (!lcBase.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                lcBase += System.IO.Path.DirectorySeparatorChar;
            string lcFull = System.IO.Path.GetFullPath(string.IsNullOrEmpty(lcFilePath) ? "." : lcFilePath);
            // The comparison ignores case, in line with case-insensitive Windows paths.
            if (!lcFull.StartsWith(lcBase, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Invalid file name.", "vFileName");
            // Returns the joined path as built, not the resolved `lcFull`; the check only decides
            // whether the call may go on.
            return lcFilePath;
        }

        /// <summary>
        /// Public so other classes can reuse it; it maps DAL voucher rows into `ScJvImport`
        /// entries. It returns an empty list, never null, when given a null table.
        /// </summary>
        public List<ScJvImport> FillJv(System.Data.DataTable vDataTable)
        {
            List<ScJvImport> mList = new List<ScJvImport>();
            // Without this guard, enumerating `Rows` on a null table would throw.
            if (vDataTable != null)
            {
                mList = (from DataRow objEntity in vDataTable.Rows
                         select new ScJvImport
                         {
                             // Every returned entry is pre-selected, and `icspecialjv` is always
                             // blank. The entry indicator is read from the row here, while
                             // `createjvformat` sets it to 0.
                             inSelected = 1,
                             icvoucherno = bllBase.String(objEntity["CVOUCHERNO"]),
                             idvoucherdate = bllBase.DateTime(objEntity["DVOUCHERDATE"]),
                             icexchange = bllBase.String(objEntity["CEXCHANGE"]),
                             insettlement = bllBase.Int32(objEntity["NSETTLEMENT"]),
                             icBookTypecode = bllBase.String(objEntity["CBOOKTYPE"]),
                             icbranchcode = bllBase.String(objEntity["CBRANCHCODE"]),
                             icspecialjv = "",
                             icclientcode = bllBase.String(objEntity["CCLIENTCODE"]),
                             inamount = bllBase.Double(objEntity["NAMOUNT"]),
                             icdrcrindicator = bllBase.String(objEntity["CDRCRINDICATOR"]),
                             icnarration1 = bllBase.String(objEntity["CNARRATION1"]),
                             icnarration2 = bllBase.String(objEntity["CNARRATION2"]),
                             icnarration3 = bllBase.String(objEntity["CNARRATION3"]),
                             icnarration4 = bllBase.String(objEntity["CNARRATION4"]),
                             inentryindicator = bllBase.Int32(objEntity["NENTRYINDICATOR"]),
                             inproductcode = bllBase.Int32(objEntity["NPRODUCTCODE"]),
                             insubproductcode = bllBase.Int32(objEntity["NSUBPRODUCTCODE"]),
                         }).ToList();
            }
            return mList;
        }

        /// <summary>
        /// Sends the receipt list and the voucher parameters to the DAL in one call, which returns
        /// voucher rows. Those rows are mapped in the same way as `FillJv`, except that the entry
        /// indicator is fixed at 0 and the status is set to blank.
        /// </summary>
        public clsZipFile createjvformat(List<ScReciptImport> mList2, string tcxmlfilename, string tcFilepath, string tcJvseriescode, string tcDebitac, string tcNarration1, string tcNarration2, string tcNarration3, string tcNarration4, DateTime tdJvdate, double tnAmmount)
        {
            System.Data.DataTable mDataTable = null;
            List<ScJvImport> mList = null;
            // `tcxmlfilename` and `tcFilepath` are passed through unchecked, unlike the update
            // methods, which resolve uploaded names through `GetDownloadFilePath`. A null table
            // from the DAL makes the row query below throw.
            mDataTable = new dalprintingcharges(CurrUserObj).createjvformat(mList2,  tcxmlfilename, tcFilepath, tcJvseriescode, tcDebitac, tcNarration1, tcNarration2, tcNarration3, tcNarration4, tdJvdate, tnAmmount);
            mList = new List<ScJvImport>();                        
            mList = (from DataRow objEntity in mDataTable.Rows
                     select new ScJvImport()
                     {
                         // Pre-selected like the `FillJv` output; the hard-coded entry indicator
                         // of 0 is the one difference in mapping.
                         inSelected = 1,
                         icvoucherno = bllBase.String(objEntity["CVOUCHERNO"]),
                         idvoucherdate = bllBase.DateTime(objEntity["DVOUCHERDATE"]),
                         icexchange = bllBase.String(objEntity["CEXCHANGE"]),
                         insettlement = bllBase.Int32(objEntity["NSETTLEMENT"]),
                         icBookTypecode = bllBase.String(objEntity["CBOOKTYPE"]),
                         icbranchcode = bllBase.String(objEntity["CBRANCHCODE"]),
                         icspecialjv = "",
                         icclientcode = bllBase.String(objEntity["CCLIENTCODE"]),
                         inamount = bllBase.Double(objEntity["NAMOUNT"]),
                         icdrcrindicator = bllBase.String(objEntity["CDRCRINDICATOR"]),
                         icnarration1 = bllBase.String(objEntity["CNARRATION1"]),
                         icnarration2 = bllBase.String(objEntity["CNARRATION2"]),
                         icnarration3 = bllBase.String(objEntity["CNARRATION3"]),
                         icnarration4 = bllBase.String(objEntity["CNARRATION4"]),
                         inentryindicator = 0,
                         inproductcode = bllBase.Int32(objEntity["NPRODUCTCODE"]),
                         insubproductcode = bllBase.Int32(objEntity["NSUBPRODUCTCODE"]),
                         icstatus = "",
                     }).ToList();
            return Compressor.Execute(mList, true, false, "");
        }

        /// <summary>
        /// Produces POA pay-in voucher rows from an uploaded `POAPayinGridEntity` list. It also
        /// returns, through `vDatFile`, the zipped output file that the DAL names in
        /// `tcOutputfile`. Both out values start empty, so callers get an empty zip and name when
        /// the DAL returns no rows.
        /// </summary>
        public Model.clsZipFile getPoaInstructions(string tcXmlfile, string tcFilepath, DateTime tdTransactiondate, string tcSeriescode, string tcSeriestag, string tcExchcode, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcDebitac, out string tcOutputfile,out clsZipFile vDatFile)
        {
            System.Data.DataTable mDataTable = null;
            List<modPoaInstructions> mList = new List<modPoaInstructions>();
            tcOutputfile = string.Empty;
            vDatFile = new clsZipFile();
            // An empty or blank output folder falls back to the download folder, so the later name
            // stripping and zipping use the same folder the DAL wrote to.
            if (string.IsNullOrWhiteSpace(tcFilepath))
                tcFilepath = bllBase.getDownloadPath();
            string message = string.Empty;
            // Path containment is checked before the uploaded file is read, as in
            // `updateprintingchrg`.
            byte[] contentB = Compressor.ConvertFileToByteArr(GetDownloadFilePath(tcXmlfile));
            byte[] newpdfComp = Compressor.getUncompressByteArray(contentB, "");
            List<POAPayinGridEntity> objEntity = Serialization.Server.Deserialize(newpdfComp) as List<POAPayinGridEntity>;
            // No null check follows the `as` cast here, so a payload of the wrong type reaches
            // `ListToDataTable` as null.
            System.Data.DataTable mdataTable = XmlFileWriter.ListToDataTable<POAPayinGridEntity>(objEntity);
            mdataTable.TableName = "XML_SC_POAPAYINPayin_SELECT";
            // A GUID name keeps each request's XML separate; the DAL receives this full path.
            string lcFilePath = bllBase.getDownloadPath() + "\\" + "XmlFile_" + Guid.NewGuid().ToString();
            mdataTable.WriteXml(lcFilePath, System.Data.XmlWriteMode.WriteSchema);

            // The DAL sets `tcOutputfile` as an out value, which is used below only when rows come
            // back.
            mDataTable = new dalprintingcharges(CurrUserObj).getPoaInstructions(lcFilePath, tcFilepath, tdTransactiondate, tcSeriescode, tcSeriestag, tcExchcode, tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4, tcDebitac, out tcOutputfile);

            // With no rows, `mList` stays an empty list and `vDatFile` stays empty.
            if (mDataTable != null && mDataTable.Rows.Count > 0)
            {
                mList = GetGridDataPoa(mDataTable);
                // Removes the folder part and every backslash to leave a bare file name. For
                // example, folder `D:\out` with output `D:\out\a.dat` gives `\a.dat`, then
                // `a.dat`. Backslashes inside any subfolder part are removed as well.
                var pdfFileName = tcOutputfile.ToString().Replace(tcFilepath, "").Replace(@"\", "");
                // The bare name and the folder are passed separately, with a backslash as the
                // joining separator, when the output file is zipped.
                vDatFile = bllCommon.getZipData(pdfFileName, tcFilepath, @"\");
            }
            // The voucher list and the zipped file go back separately: the list as the return
            // value, the file through `vDatFile`.
            return Compressor.Execute(mList, true, false, "");
        }

        /// <summary>
        /// Returns null for an empty table rather than an empty list; the only caller here checks
        /// the row count first.
        /// </summary>
        private List<modPoaInstructions> GetGridDataPoa(System.Data.DataTable vDataTable)
        {
            List<modPoaInstructions> mList = null;
            // A null table would throw at this line, since it reads `Rows` without a check.
            if (vDataTable.Rows.Count == 0)
                return null;
            mList = (from DataRow objEntity in vDataTable.Rows
                     select new modPoaInstructions()
                     {
                         CVOUCHERNO = BLLConverter.GetString(objEntity, "CVOUCHERNO"),
                         DREQUESTDATE = BLLConverter.GetDateTime(objEntity, "DREQUESTDATE"),
                         CEXCHANGE = BLLConverter.GetString(objEntity, "CEXCHANGE"),
                         NVALLAN = BLLConverter.GetInt32(objEntity, "NVALLAN"),
                         CBOOKTYPE = BLLConverter.GetString(objEntity, "CBOOKTYPE"),
                         CBRANCHCODE = BLLConverter.GetString(objEntity, "CBRANCHCODE"),
                         CSPECIAL = BLLConverter.GetString(objEntity, "CSPECIAL"),
                         CACCOUNTCODE = BLLConverter.GetString(objEntity, "CACCOUNTCODE"),
                         NVOUCHERAMOUNT = BLLConverter.GetDouble(objEntity, "NVOUCHERAMOUNT"),
                         CVOUCHERDRCR = BLLConverter.GetString(objEntity, "CVOUCHERDRCR"),
                         CNARRATION1 = BLLConverter.GetString(objEntity, "CNARRATION1"),
                         CNARRATION2 = BLLConverter.GetString(objEntity, "CNARRATION2"),
                         CNARRATION3 = BLLConverter.GetString(objEntity, "CNARRATION3"),
                         CNARRATION4 = BLLConverter.GetString(objEntity, "CNARRATION4"),
                         NENTRYTYPE = BLLConverter.GetInt32(objEntity, "NENTRYTYPE"),
                         NPRODUCTCODE = BLLConverter.GetInt32(objEntity, "NPRODUCTCODE"),
                         NSUBPRODUCTCODE = BLLConverter.GetInt32(objEntity, "NSUBPRODUCTCODE"),
                         NINVOICENUMBER = BLLConverter.GetInt32(objEntity, "NINVOICENUMBER"),
                         NINCOMEFLAG = BLLConverter.GetInt32(objEntity, "NINCOMEFLAG"),
                         NREVINVOICENUMBER = BLLConverter.GetInt32(objEntity, "NREVINVOICENUMBER"),
                     }).ToList();
            return mList;
        }

        /// <summary>
        /// Returns the payment movement rows for one client up to a date, and also saves them to an
        /// XML file whose full path comes back through `vFileName`.
        /// </summary>
        public Model.clsZipFile getpaymentrecpt(string tcClientcode, DateTime tdEnddate, out string vFileName)
        {
            vFileName = string.Empty;
            System.Data.DataTable mDataTable = null;
            string downloadFilePath = bllBase.getDownloadPath();
            List<ListContainer> mList1 = new List<ListContainer>();


            mDataTable = new dalprintingcharges(CurrUserObj).getpaymentmovmententries(tcClientcode, tdEnddate);

            // `Rows.Count >= 0` holds for any table, so this block runs whenever the DAL returns a
            // table, including one with no rows.
            if (mDataTable != null && mDataTable.Rows.Count >= 0)
            {
                List<paymentmov> mList = GetGridDatapayment(mDataTable);
                // `getDownloadPath` is given the GUID file name, and any leading `file:\` prefix
                // is removed so the result can be used as a plain file-system path.
                vFileName = bllBase.getDownloadPath(Convert.ToString(Guid.NewGuid()) + ".xml").Replace(@"file:\", "");
                mDataTable.TableName = "XML_payment_SELECT";
                mDataTable.WriteXml(vFileName, System.Data.XmlWriteMode.WriteSchema);
                // Wraps the single serialized list in a collection, so the client unpacks one
                // entry from a container rather than a bare list.
                mList1 = Compressor.AddCollection(new byte[][]{
                                Compressor.ExeByte(mList,"")
                });
            }
            return Compressor.Execute(mList1, true, false, "");
        }
        /// <summary>
        /// Same container packaging as `getpaymentrecpt`, but no XML file is written; a null table
        /// yields an empty container.
        /// </summary>
        public Model.clsZipFile getDivReconcilation(string tcClientcode, DateTime tdUptoDate)
        {
            System.Data.DataTable mDataTable = null;
            List<ListContainer> mList1 = new List<ListContainer>();
            mDataTable = new dalprintingcharges(CurrUserObj).getDividendReco(tcClientcode, tdUptoDate);

            // As above, an empty table still produces a container holding one empty list.
            if (mDataTable != null && mDataTable.Rows.Count >= 0)
            {
                List<DivRecoSC> mList = GetGridDataDiv(mDataTable);

                mList1 = Compressor.AddCollection(new byte[][]{
                                Compressor.ExeByte(mList,"")
                });
            }
            return Compressor.Execute(mList1, true, false, "");
        }
        /// <summary>
        /// Maps one row to one entry, keeping debit and credit dividend amounts as separate fields
        /// rather than netting them.
        /// </summary>
        private List<DivRecoSC> GetGridDataDiv(System.Data.DataTable vDataTable)
        {
            List<DivRecoSC> mList = new List<DivRecoSC>();
            mList = (from DataRow objEntity in vDataTable.Rows
                     select new DivRecoSC
                     {
                         CACCOUNTCODE = bllBase.String(objEntity["CACCOUNTCODE"]),
                         CSCRIPCODE = bllBase.String(objEntity["CSCRIPCODE"]),
                         CSCRIPNAME = bllBase.String(objEntity["CSCRIPNAME"]),
                         NDRDIVIDEND = bllBase.Double(objEntity["NDRDIVIDEND"]),
                         NCRDIVIDEND = bllBase.Double(objEntity["NCRDIVIDEND"])
                     }).ToList();
            return mList;
        }
        /// <summary>
        /// Renames DAL columns to model fields. For example, `CDOCNO` becomes the voucher number,
        /// `CCONTRAENTRY` the transfer code and `NDESTYPE` the description type.
        /// </summary>
        private List<paymentmov> GetGridDatapayment(System.Data.DataTable vDataTable)
        {
            List<paymentmov> mList = new List<paymentmov>();
            mList = (from DataRow objEntity in vDataTable.Rows
                     select new paymentmov
                     {
                         // Each source column must exist in the table; indexing a missing column
                         // name on a `DataRow` throws.
                         dTransactiondate = bllBase.DateTime(objEntity["DTRANSDATE"]),
                         cVouchernumber = bllBase.String(objEntity["CDOCNO"]),
                         cAccountcode = bllBase.String(objEntity["CCLIENTCODE"]),
                         cAccountname = bllBase.String(objEntity["CCLIENTNAME"]),
                         nDramount = bllBase.Double(objEntity["NDRAMOUNT"]),
                         nCramount = bllBase.Double(objEntity["NCRAMOUNT"]),
                         cDescript1 = bllBase.String(objEntity["CNARRATION1"]),
                         cDescript2 = bllBase.String(objEntity["CNARRATION2"]),
                         cDescript3 = bllBase.String(objEntity["CNARRATION3"]),
                         cDescript4 = bllBase.String(objEntity["CNARRATION4"]),
                         nDescripttype = bllBase.Int32(objEntity["NDESTYPE"]),
                         cTransfercode = bllBase.String(objEntity["CCONTRAENTRY"]),
                         cTransferclient = bllBase.String(objEntity["CTRANSFERCLIENT"]),
                         cTransferbranchcode = bllBase.String(objEntity["CTRANSFERBRANCHCODE"]),
                         cBankcode = bllBase.String(objEntity["CBANKCODE"]),
                         cBankaccountnumber = bllBase.String(objEntity["CBANKACCOUNTNUMBER"])
                     }).ToList();
            return mList;
        }
        /// <summary>
        /// Passes the uploaded XML name and the download folder to the DAL, which returns a set of
        /// JV rows and payment rows. Each table is saved as its own XML file, with paths returned
        /// through `vFileName` and `tcRecfile`, and both lists are packed into one container.
        /// </summary>
        public Model.clsZipFile updatepaymententries(string tcxmlfilename, string tcJvseriescode, string tcDebitac, string tcNarration1, string tcNarration2, string tcNarration3, string tcNarration4, DateTime tdJvdate, string tcReceiptseriescode, string tcbankcode, string tcChequenumber, out string vFileName, out string tcRecfile)
        {
            vFileName = string.Empty;
            tcRecfile = string.Empty;
            System.Data.DataSet mData = new System.Data.DataSet();
            string downloadFilePath = bllBase.getDownloadPath();
            List<ListContainer> mList1 = new List<ListContainer>();

            // Unlike the other update methods, `tcxmlfilename` goes to the DAL as given, without
            // the download-folder containment check.
            mData = new dalprintingcharges(CurrUserObj).updatepaymentmovmententries(tcxmlfilename, downloadFilePath, tcJvseriescode, tcDebitac, tcNarration1, tcNarration2, tcNarration3, tcNarration4, tdJvdate, tcReceiptseriescode, tcbankcode, tcChequenumber);

            // The returned set must hold at least two tables, JV rows first and payment rows
            // second; indexing fails otherwise.
            System.Data.DataTable mDataTable = mData.Tables[0];
            System.Data.DataTable mDataTable1 = mData.Tables[1];

            List<ScJvImport> mList2 = new List<ScJvImport>();
            List<SCPaymentImport> mList3 = new List<SCPaymentImport>();
            // The row-count test is always true, so each non-null table is mapped and saved even
            // when it is empty.
            if (mDataTable != null && mDataTable.Rows.Count >= 0)
            {
                mList2 = GetGridDataReceipt(mDataTable);
                // The file name prefix matches the table name set next, so each file's name and
                // XML root describe the same table.
                vFileName = bllBase.getDownloadPath("SC_JV_INSERT_IMPORT_RECEIVEX" + Convert.ToString(Guid.NewGuid()) + ".xml").Replace(@"file:\", "");
                mDataTable.TableName = "SC_JV_INSERT_IMPORT_RECEIVEX";
                mDataTable.WriteXml(vFileName, System.Data.XmlWriteMode.WriteSchema);

            }
            // Payment rows are handled the same way, but go to their own GUID-named file returned
            // through `tcRecfile`.
            if (mDataTable1 != null && mDataTable1.Rows.Count >= 0)
            {
                mList3 = GetGridDataReceipt1(mDataTable1);
                tcRecfile = bllBase.getDownloadPath("SC_PAYMENT_INSERT_IMPORT_RECEIVEX" + Convert.ToString(Guid.NewGuid()) + ".xml").Replace(@"file:\", "");
                mDataTable1.TableName = "SC_PAYMENT_INSERT_IMPORT_RECEIVEX";
                mDataTable1.WriteXml(tcRecfile, System.Data.XmlWriteMode.WriteSchema);
            }
            // The order matters to the client: index 0 holds the JV list and index 1 the payment
            // list.
            mList1 = Compressor.AddCollection(new byte[][]{
                                Compressor.ExeByte(mList2,"")
                                ,Compressor.ExeByte(mList3,"")
                });
            return Compressor.Execute(mList1, true, false, "");
        }
        /// <summary>
        /// Maps payment rows. Column names are given in mixed case, such as `dVoucherDate` and
        /// `nFundAmount`, which still resolves because `DataRow` column lookup by name ignores case
        /// when the name is unambiguous.
        /// </summary>
        private List<SCPaymentImport> GetGridDataReceipt1(System.Data.DataTable vDataTable)
        {
            List<SCPaymentImport> mList = null;

            mList = (from DataRow objEntity in vDataTable.Rows
                     select new SCPaymentImport()
                     {
                         // Every row is pre-selected with a blank status, and `nPurposecode` is
                         // fixed at 4 for all rows regardless of the source data.
                         inSelected = 1,
                         icvoucherno = bllBase.String(objEntity["CVOUCHERNO"]),
                         idvoucherdate = bllBase.DateTime(objEntity["dVoucherDate"]),
                         icbankcode = bllBase.String(objEntity["CBANKCODE"]),
                         ModeofTransfer = bllBase.String(objEntity["ModeofTransfer"]),
                         icexchange = bllBase.String(objEntity["CEXCHANGE"]),
                         icbranchcode = bllBase.String(objEntity["CBRANCHCODE"]),
                         icchequeno = bllBase.String(objEntity["CCHEQUENO"]),
                         inamount = bllBase.Double(objEntity["NAMOUNT"]),
                         iccontraentry = bllBase.String(objEntity["CCONTRAENTRY"]),
                         icclientcode = bllBase.String(objEntity["CCLIENTCODE"]),
                         infundamount = bllBase.Double(objEntity["nFundAmount"]),
                         icdrcrindicator = bllBase.String(objEntity["cDrcrIndicator"]),
                         iccrdrindicator = bllBase.String(objEntity["cCrdrIndicator"]),
                         icnarration1 = bllBase.String(objEntity["CNARRATION1"]),
                         icnarration2 = bllBase.String(objEntity["CNARRATION2"]),
                         icnarration3 = bllBase.String(objEntity["CNARRATION3"]),
                         icnarration4 = bllBase.String(objEntity["CNARRATION4"]),
                         icbankreco = bllBase.Int32(objEntity["nBankReco"]),
                         icbounce = bllBase.Int32(objEntity["nBounce"]),
                         icproductindicator = bllBase.Int32(objEntity["nProductIndicator"]),
                         lnSubProductcode = bllBase.Int32(objEntity["nSubProductcode"]),
                         icentryindicator = bllBase.Int32(objEntity["nEntryIndicator"]),
                         nPurposecode = 4,

                         icstatus = ""
                     }).ToList();
            return mList;
        }
        /// <summary>
        /// Same mapping as `FillJv`, plus a blank status, but with no null guard; the caller passes
        /// the first table of the set returned by the DAL.
        /// </summary>
        private List<ScJvImport> GetGridDataReceipt(System.Data.DataTable vDataTable)
        {
            List<ScJvImport> mList = null;

            mList = (from DataRow objEntity in vDataTable.Rows
                     select new ScJvImport()
                     {
                         // Pre-selected so the whole returned batch is marked for import unless
                         // the client clears it.
                         inSelected = 1,
                         icvoucherno = bllBase.String(objEntity["CVOUCHERNO"]),
                         idvoucherdate = bllBase.DateTime(objEntity["DVOUCHERDATE"]),
                         icexchange = bllBase.String(objEntity["CEXCHANGE"]),
                         insettlement = bllBase.Int32(objEntity["NSETTLEMENT"]),
                         icBookTypecode = bllBase.String(objEntity["CBOOKTYPE"]),
                         icbranchcode = bllBase.String(objEntity["CBRANCHCODE"]),
                         icspecialjv = "",
                         icclientcode = bllBase.String(objEntity["CCLIENTCODE"]),
                         inamount = bllBase.Double(objEntity["NAMOUNT"]),
                         icdrcrindicator = bllBase.String(objEntity["CDRCRINDICATOR"]),
                         icnarration1 = bllBase.String(objEntity["CNARRATION1"]),
                         icnarration2 = bllBase.String(objEntity["CNARRATION2"]),
                         icnarration3 = bllBase.String(objEntity["CNARRATION3"]),
                         icnarration4 = bllBase.String(objEntity["CNARRATION4"]),
                         inentryindicator = bllBase.Int32(objEntity["NENTRYINDICATOR"]),
                         inproductcode = bllBase.Int32(objEntity["NPRODUCTCODE"]),
                         insubproductcode = bllBase.Int32(objEntity["NSUBPRODUCTCODE"]),
                         icstatus = "",
                     }).ToList();
            return mList;
        }
    }
}
