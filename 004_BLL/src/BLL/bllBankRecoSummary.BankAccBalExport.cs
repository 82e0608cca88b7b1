/*
 * Exports bank-reconciliation and segregation-allocation data as zip files or compressed
 * containers, and turns response codes into readable remarks. ExportExcBankAccBal branches on the
 * option code. Some codes read an XML file from the download folder and pack processed data into a
 * Compressor container. Some ask the data layer for file paths and zip them. The rest reach a
 * common export call whose file list is zipped into the out parameter. One data-layer object is
 * shared by all branches, and ResponseStatus stands apart, mapping the last four characters of a
 * code to a message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;

namespace BLL
{
    public partial class bllBankRecoSummary : BllDisposable
    {
        /// <summary>
        /// Chooses the export by tcoptiontype. Codes that return early hand back their result
        /// directly and leave vFileDetail null. Only DAA, DAR and codes matching no branch reach
        /// the closing block, where vFileDetail is filled and also returned. Other parameters
        /// matter only to certain branches: _ModParam to the segregation codes and DLS/DFC,
        /// tnNewformat and lcFileExtName to DLS/DFC, cscripcode and tcDocpath to the closing export
        /// call.
        /// </summary>
        public Model.clsZipFile ExportExcBankAccBal(DateTime tdTransactiondate, string tcXmlFile, string tccircularid, string tcDocpath, string tcoptiontype, string cscripcode, int tnNewformat, Model.ModBankSumParamSC _ModParam, out Model.clsZipFile vFileDetail, string lcFileExtName)
        {
            // Shared by every branch. Each branch that calls it disposes it and sets it to null,
            // so the closing export block below only works for paths that never touched it (DAA,
            // DAR and unlisted codes).
            DAL.dalBankRecoSummary _objDAL = new DAL.dalBankRecoSummary(CurrUserObj);
            string lcdata = null;
            string XmlData = null;
            string lcispath = string.Empty;
            string vFilepath = string.Empty;
            string lcFilename = "";
            // Download folder resolved once here. Only the PET group passes it to the data layer;
            // other branches call getDownloadPath again inline.
            string lcUserPath = bllBase.getDownloadPath("", false);
            // Filled as an out value by the closing export call and also handed to the DLS/DFC
            // data-layer call. It is disposed on every path that ends at the bottom of the method.
            DataTable vdtExport = new DataTable();

            // Out parameter must be assigned before any return; early-returning branches leave it
            // null.
            vFileDetail = null;
            // DAA and DAR run the allocation processing but return nothing here. Control continues
            // past the else-if chain into the common export block at the end.
            if (tcoptiontype == "DAA" || tcoptiontype == "DAR")
            {
                List<string> dtsettlements = new List<string>();
                // Called with an empty table, an empty file name and an empty tcXmlFile. The
                // settlement list it produces is cleared and dropped straight away.
                DataTable dsSegregation = ProcessSegregationAllocation(new DataTable(), tdTransactiondate, _ModParam, "", out dtsettlements, tcoptiontype, "");
                dtsettlements.Clear();
                dtsettlements = null;

            }
            else if (tcoptiontype == "DAH" || tcoptiontype == "DAI" || tcoptiontype == "DAP")
            {
                // Starts with the values used for DAI, then DAH and DAP overwrite both the option
                // id and the history text.
                int optionids = 3008;
                string comments = "Downloading Intraday Allocationfile (XML) for Date " + tdTransactiondate.ToString("dd-MMM-yyyy");
                if (tcoptiontype == "DAH")
                {
                    optionids = 2996;
                    comments = "Download the DAH - Funds Segregation Confirmation for Date " + tdTransactiondate.ToString("dd-MMM-yyyy");
                }
                else if (tcoptiontype == "DAP")
                {
                    optionids = 3074;
                    comments = "Download the DAP - Download Provide Unallocation Report for Date " + tdTransactiondate.ToString("dd-MMM-yyyy");
                }
                // Records the download in option history. The first argument is "DAA" whichever of
                // DAH, DAI or DAP triggered it, and only the option id and text differ.
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("DAA", comments, optionids, "", "", "", 0, true, 1);
                DataTable ds = new DataTable();
                string lcFileName = string.Empty;
                // A circular id containing "ADD" names a compressed, serialized file in the
                // download folder. Otherwise tccircularid is the base name of a plain XML file
                // there.
                if (tccircularid.Contains("ADD"))
                {
                    List<Model.CommonSegregationallocation> Tables = new List<Model.CommonSegregationallocation>();
                    string filename = Guid.NewGuid().ToString();
                    // Reads the file bytes, uncompresses them and deserializes them as a list of
                    // CommonSegregationallocation. The list is then turned into a table and
                    // written out as XML under a freshly generated file name. That new name, not
                    // tccircularid, is passed on to the processing step.
                    byte[] buffer = Compressor.ConvertFileToByteArr(bllBase.getDownloadPath("", false) + tccircularid);
                    byte[] decompressedBytes = Compressor.getUncompressByteArray(buffer, "");
                    Tables = Serialization.Server.Deserialize(decompressedBytes) as List<Model.CommonSegregationallocation>;
                    ds = XmlFileWriter.ListToDataTable(Tables);
                    lcFileName = bllBase.getFileName();
                    XmlFileWriter.DataTableToXml(ds, lcFileName, true);
                    buffer = null;
                    decompressedBytes = null;
                    Tables.Clear();
                    Tables = null;
                }
                else
                {
                    // The ".xml" extension is appended here, so tccircularid must be given without
                    // it, and its base name becomes lcFileName.
                    ds.ReadXml(bllBase.getDownloadPath("", false) + tccircularid + ".xml");
                    lcFileName = tccircularid;
                }


                List<string> settlementno = new List<string>();
                // Reuses ds as the processed result and collects the settlement numbers into
                // settlementno. Unlike the DAA/DAR call, this one passes the real file name and
                // tcXmlFile.
                ds = ProcessSegregationAllocation(ds, tdTransactiondate, _ModParam, lcFileName, out settlementno, tcoptiontype, tcXmlFile);
                // The processed table is renamed to a fixed "Table" before it is mapped to model
                // objects.
                ds.TableName = "Table";


                List<Model.ListContainer> lsContainer = new List<Model.ListContainer>();
                // Packs two serialized payloads into one container: the mapped allocation list
                // first and the settlement numbers second.
                lsContainer = Compressor.AddCollection(new byte[][]{
                    Compressor.ExeByte<List<Model.CommonSegregationallocation>>(MapAllSegregationAllocations(ds), ""),
                    Compressor.ExeByte<List<string>>(settlementno, "")
                });


                // The data already lives in the byte payloads, so the table and list are cleared
                // and released before the container is executed and returned.
                ds.Rows.Clear();
                ds.Columns.Clear();
                ds.Dispose();
                ds = null;
                settlementno.Clear();
                settlementno = null;
                return Compressor.Execute(lsContainer, true, false, "");
            }
            else if (tcoptiontype == "DAB" || tcoptiontype == "DAS")
            {
                DataTable ds = new DataTable();
                DataTable dsData = new DataTable();

                // Reads "<download path><tcXmlFile>.xml". The returned read mode is kept in a
                // local but never used.
                XmlReadMode mode = ds.ReadXml(bllBase.getDownloadPath("", false) + tcXmlFile + ".xml");

                // Only DAS passes its own code to BuildReportTable; DAB passes an empty option
                // string.
                if (tcoptiontype == "DAS")
                    dsData = BuildReportTable(ds, tdTransactiondate, tcoptiontype);
                else
                    dsData = BuildReportTable(ds, tdTransactiondate, "");



                // Summarises the report table into BankrecoSummarySC rows, which become the
                // container's only payload.
                List<Model.BankrecoSummarySC> dtclearing = getclearingandBirFundSummaryt(dsData);


                List<Model.ListContainer> lsContainer = new List<Model.ListContainer>();
                lsContainer = Compressor.AddCollection(new byte[][]{
                    Compressor.ExeByte<List<Model.BankrecoSummarySC>>(dtclearing, "")
                });


                // Both tables and the summary list are released once serialized; the container
                // alone carries the result.
                ds.Rows.Clear();
                ds.Columns.Clear();
                ds.Dispose();
                ds = null;
                dsData.Rows.Clear();
                dsData.Columns.Clear();
                dsData.Dispose();
                dsData = null;
                dtclearing.Clear();
                dtclearing = null;
                return Compressor.Execute(lsContainer, true, false, "");
            }
            else if (tcoptiontype == "DAO")
            {
                // The data layer returns a table whose filePath column lists the files to bundle.
                // Every row's value goes into the zip.
                DataTable ds = _objDAL.Intraday_Allocationexport(tdTransactiondate, tcXmlFile);
                _objDAL.Dispose();
                _objDAL = null;
                return Compressor.createZip(bllBase.getFileName(), ds.AsEnumerable().Select(r => r.Field<string>("filePath")).ToArray());

            }
            else if (tcoptiontype == "DLT" || tcoptiontype == "TDR")
            {
                // Most arguments are defaults or empty strings. The meaningful inputs are the
                // date, circular id, tcXmlFile and the option code. lcdata comes back as an out
                // value.
                DataTable ds = _objDAL.FundsSegregate(tdTransactiondate, tccircularid, "", 1, 0, 0d, tcXmlFile, default(DateTime), tcoptiontype, 0, out lcdata, "", "", default(DateTime), default(DateTime), "", "", 0, default(DateTime), 0, 0, default(DateTime));
                _objDAL.Dispose();
                _objDAL = null;
                // DLT zips the single path returned in lcdata. TDR zips the filePath column of the
                // returned table. The two codes that reach this branch always return inside it.
                if (tcoptiontype == "DLT")
                    return Compressor.createZip(bllBase.getFileName(), new String[] { lcdata });
                else if (tcoptiontype == "TDR")
                    return Compressor.createZip(bllBase.getFileName(), ds.AsEnumerable().Select(r => r.Field<string>("filePath")).ToArray());
            }
            else if (tcoptiontype == "DLS" || tcoptiontype == "DFC")
            {
                DataSet ds = new DataSet();
                DataSet dsnew = new DataSet();
                List<string> dtsettlements = new List<string>();
                // The export flag passed to the data layer is always 0 on this path.
                int tnexport = 0;
                // Method 0 fills ds straight from the data layer. Method 1 waits for a file
                // produced elsewhere. Any other value leaves ds empty, so the zip is built from an
                // empty list.
                if (_ModParam.tnFastExportMethod == 0)
                {
                    ds = _objDAL.Exportcommonsegregationallocation(tdTransactiondate, tcXmlFile, tccircularid, tnNewformat, tcoptiontype, tnexport, vdtExport, lcFileExtName, _ModParam.tnTimebasedsegregation);
                    _objDAL.Dispose();
                    _objDAL = null;
                }
                else if (_ModParam.tnFastExportMethod == 1)
                {
                    // Polls every five seconds with no timeout. It stops when the compressed file
                    // appears, which is then read, or when the "Split<lcFileExtName>.xml" marker
                    // is gone, which leaves ds empty. Example: tcXmlFile "abc.xml" makes the loop
                    // look for "abc-Compressed.xml". A name without ".xml", such as "abc", makes
                    // it look for "abc.xml".
                    while (true)
                    {
                        if (File.Exists(bllBase.getDownloadPath("", false) + tcXmlFile.Replace(".xml", "-Compressed") + ".xml"))
                        {
                            XmlReadMode mode = ds.ReadXml(bllBase.getDownloadPath("", false) + tcXmlFile.Replace(".xml", "-Compressed") + ".xml");
                            break;
                        }
                        else if (!File.Exists(bllBase.getDownloadPath("", false) + "Split" + lcFileExtName + ".xml"))
                        {
                            break;
                        }
                        else
                        {
                            Thread.Sleep(5000);
                        }
                    }

                }
                int countds = 0;
                // Walks every table in the set. Only tables that have a RespSettlementno column
                // add their values, in table order, so duplicates across tables are kept.
                foreach (DataTable dtnew in ds.Tables)
                {
                    countds = countds + 1;

                    if (dtnew.Columns.Contains("RespSettlementno"))
                    {
                        List<string> settlenment = ds.Tables[dtnew.TableName].AsEnumerable().Select(r => r.Field<string>("RespSettlementno")).ToList();
                        dtsettlements.AddRange(settlenment);
                    }
                }

                // Releases the sets and vdtExport before zipping. From here on only the collected
                // settlement values are needed.
                ds.Clear();
                ds.Dispose();
                ds = null;
                dsnew.Clear();
                dsnew.Dispose();
                dsnew = null;
                vdtExport.Rows.Clear();
                vdtExport.Columns.Clear();
                vdtExport.Dispose();
                vdtExport = null;

                // The gathered RespSettlementno strings are handed to createZip as its string
                // array, in the order they were collected.
                return Compressor.createZip(bllBase.getFileName(), dtsettlements.ToArray());

            }

            // Only codes that reach this point without returning get here: the PET group, DAA,
            // DAR, and codes matching no branch. PMPD and POFD belong to this group, while PMP and
            // POF take the other path.
            if (tcoptiontype == "PET" || tcoptiontype == "PEF" || tcoptiontype == "PES" || tcoptiontype == "PECD" || tcoptiontype == "PMPD" || tcoptiontype == "POFD")
            {
                vFileDetail = new Model.clsZipFile();
                // This group passes the download folder as the XML argument, where the other path
                // passes tcXmlFile with ".xml" appended. The returned file name is relative to the
                // download folder.
                string lcExportFile = _objDAL.ExportExcBankAccBal(tdTransactiondate, lcUserPath, tccircularid, tcDocpath, tcoptiontype, out XmlData, out lcdata, cscripcode, out lcispath, out vFilepath, out vdtExport);
                _objDAL.Dispose();
                _objDAL = null;
                // Joins the download folder and the returned name, and zips that one file alone.
                string lcExportPath = bllBase.getDownloadPath("", false) + lcExportFile;
                vFileDetail = Compressor.createZip(bllBase.getFileName(), new string[] { lcExportPath });
            }
            else
            {
                // Same data-layer export as above, but fed "<tcXmlFile>.xml". Its out table
                // vdtExport lists the produced files.
                string lcExportFile = _objDAL.ExportExcBankAccBal(tdTransactiondate, tcXmlFile + ".xml", tccircularid, tcDocpath, tcoptiontype, out XmlData, out lcdata, cscripcode, out lcispath, out vFilepath, out vdtExport);
                _objDAL.Dispose();
                _objDAL = null;

                // Keeps only rows whose islastcapstracker is 1 and takes their filepath.
                // Field<int> throws if that column is null in any row checked.
                List<string> paths = vdtExport.AsEnumerable().Where(r => r.Field<int>("islastcapstracker") == (1))
                    .Select(r => r.Field<string>("filepath")).ToList();


                // Overwrites the folder name the data layer returned. "AddonDocs" is used when the
                // CDSDownloadPath setting is "1", and "CapsDocs" otherwise. That folder name is
                // what gets replaced in the path below.
                vFilepath = bllBase.WebConfigVal(CurrUserObj, "CDSDownloadPath") == "1" ? "AddonDocs" : "CapsDocs";
                // Takes the first matching path. It is null when no row has islastcapstracker 1,
                // and File.Exists then returns false, so the copy is skipped.
                string vFileName = vdtExport.AsEnumerable().Where(r => r.Field<int>("islastcapstracker") == (1))
                            .Select(r => r.Field<string>("filepath")).FirstOrDefault();
                if (tcoptiontype == "PMP" || tcoptiontype == "POF")
                {
                    // For PMP and POF only, the first file is copied, overwriting any existing
                    // copy. The copy's path is the original with the folder segment swapped for
                    // the literal used in Replace. That copy path, the date and "DA" are then
                    // passed to bllBeneficiaryHolding. The zip still holds the original paths.
                    if (File.Exists(vFileName))
                    {
                        File.Copy(vFileName, vFileName.Replace(vFilepath, "BSEDownloadPath"), true);
                        vFileName = vFileName.Replace(vFilepath, "BSEDownloadPath");
                        new bllBeneficiaryHolding(CurrUserObj).getBSEApiCall(vFileName, tdTransactiondate, "DA");
                    }
                }
                vFileDetail = new Model.clsZipFile();
                // Zips every matching path, not only the copied one, and stores the result in the
                // out parameter, which is also the return value.
                vFileDetail = Compressor.createZip(bllBase.getFileName(), paths.ToArray());
            }
            // Reached only by the two export blocks above. vdtExport must have been assigned by
            // the export call, since it is cleared and disposed here.
            vdtExport.Rows.Clear();
            vdtExport.Columns.Clear();
            vdtExport.Dispose();
            vdtExport = null;


            return vFileDetail;
        }

        public string ResponseStatus(string ResCode)
        {
            // Only the last four characters are matched. For example, "ERR0240" becomes "0240" and
            // yields "Not eligible for payout". A value of four characters or fewer is matched
            // whole. ResCode must not be null, because its Length is read first.
            string GetrespCode = ResCode.Length > 4 ? ResCode.Substring(ResCode.Length - 4, 4) : ResCode;
            string ReturnRemark;
            // Codes fall into blocks: 0239–0259, 0501–0514, 1001–1006, 1501, 2034–2048, 2068–2071,
            // 3001–3058 and 3072–3078. Case order does not affect matching, so the 2068–2071 block
            // placed after 3078 behaves the same as anywhere else.
            switch (GetrespCode)
            {
                case "0239":
                    ReturnRemark = "Invalid clearing member for proclient payin";
                    break;
                case "0240":
                    ReturnRemark = "Not eligible for payout";
                    break;
                case "0241":
                    ReturnRemark = "Invalid trade  for proclient payin";
                    break;
                case "0242":
                    ReturnRemark = " Invalid scrip code for proclient payin";
                    break;
                case "0243":
                    ReturnRemark = "Invalid tradeno for proclient payin";
                    break;
                case "0244":
                    ReturnRemark = "Trade no does not exist or Trade is not in Clearing Process for Payin.";
                    break;
                case "0245":
                    ReturnRemark = "Money/Securities not received for Trade No: Money/Secs not received /q.";
                    break;
                case "0246":
                    ReturnRemark = "Money/ Secs not received /qty does not match.";
                    break;
                case "0247":
                    ReturnRemark = "Error in updation.";
                    break;
                case "0248":
                    ReturnRemark = "Trade no. does not exist or Trade is not in Clearing Process for Payin.";
                    break;
                case "0249":
                    ReturnRemark = "Money/Securities not received for Trade No: Money/Secs not received or qty does not match.";
                    break;
                case "0250":
                    ReturnRemark = "Money/ Secs received /qty does not match.";
                    break;
                case "0251":
                    ReturnRemark = "Trade no. 1 does not exist or Trade is not in Clearing Process for Payin.";
                    break;
                case "0252":
                    ReturnRemark = "Money/Securities not received for Trade No : Money/Secs received or qty does not match.";
                    break;
                case "0253":
                    ReturnRemark = "Trade no. 2 does not exist or Trade is not in Clearing Process for Payin.";
                    break;
                case "0254":
                    ReturnRemark = "Both family account flag and modify client id cannot be entered ";
                    break;
                // "Invalid Input" is also returned for 0513 and 2046, so a remark cannot always be
                // traced back to a single code.
                case "0255":
                    ReturnRemark = "Invalid Input";
                    break;
                case "0256":
                    ReturnRemark = "Internal User Not present in UserMaster";
                    break;
                case "0257":
                    ReturnRemark = "Exchange Authorization Failed";
                    break;
                case "0258":
                    ReturnRemark = "Scrip Authorization Failed";
                    break;
                case "0259":
                    ReturnRemark = "Authorization is not permitted with either Require Client Approval(A/R) or RKPL a/c on trd_token";
                    break;
                case "0501":
                    ReturnRemark = "Error furing notification";
                    break;
                case "0502":
                    ReturnRemark = "Invalid member code";
                    break;
                case "0503":
                    ReturnRemark = "Trade number doesnt exit";
                    break;
                case "0504":
                    ReturnRemark = "Trade number already deleted";
                    break;
                case "0505":
                    ReturnRemark = "Deletion confirmation not possible trade details exit without payout";
                    break;
                case "0506":
                    ReturnRemark = "Trade Cannot be deleted,trade is in clearing prosess";
                    break;
                case "0507":
                    ReturnRemark = "Trade Cannot be deleted,trade is already cleared";
                    break;
                case "0508":
                    ReturnRemark = "Money / secs Reveived for  trade number";
                    break;
                case "0509":
                    ReturnRemark = "Trade status is none";
                    break;
                case "0510":
                    ReturnRemark = "Error during authorisation";
                    break;
                case "0511":
                    ReturnRemark = "Authorised status cant be none";
                    break;
                case "0512":
                    ReturnRemark = "Invlaid client id";
                    break;
                case "0513":
                    ReturnRemark = "Invalid Input";
                    break;
                case "0514":
                    ReturnRemark = "Authorization is not allowed with either Require Client Approval(A/R) or RKPL a/c on member code";
                    break;
                // Codes 1001 to 1006 map to success confirmations, so a remark from this method is
                // not always an error.
                case "1001":
                    ReturnRemark = "Carry forward Id successfully created and notified";
                    break;
                case "1002":
                    ReturnRemark = "Carry forward trade id successfully created and notified";
                    break;
                case "1003":
                    ReturnRemark = "Carry forward Id successfully edited and notified";
                    break;
                case "1004":
                    ReturnRemark = "Carry forward trade id successfully edited and notified";
                    break;
                case "1005":
                    ReturnRemark = "Carry forward Id successfully deleted and notified";
                    break;
                case "1006":
                    ReturnRemark = "Carry forward trade id successfully deleted and notified";
                    break;
                case "1501":
                    ReturnRemark = "Not Eligible For TransferDeleting";
                    break;
                case "2034":
                    ReturnRemark = "Error in updation";
                    break;
                case "2035":
                    ReturnRemark = "Account does not exit";
                    break;
                case "2036":
                    ReturnRemark = "Invalid clearing member code";
                    break;
                case "2037":
                    ReturnRemark = "Invalid client ids";
                    break;
                case "2038":
                    ReturnRemark = "Invalid scrip";
                    break;
                case "2039":
                    ReturnRemark = "Balance not available";
                    break;
                case "2040":
                    ReturnRemark = "Free balance quantity available";
                    break;
                case "2041":
                    ReturnRemark = "Internal Error";
                    break;
                case "2042":
                    ReturnRemark = "Obligation not available";
                    break;
                case "2043":
                    ReturnRemark = "Authorizing Invalid quantity";
                    break;
                case "2044":
                    ReturnRemark = "Enter a valid clearing code for non-auth records";
                    break;
                case "2045":
                    ReturnRemark = "Enter a valid client id for non-auth records";
                    break;
                case "2046":
                    ReturnRemark = "Invalid Input";
                    break;
                case "2047":
                    ReturnRemark = "Authorization is not permitted with either Require Client Approval (A/R) or RKPL a/c on client id";
                    break;
                case "2048":
                    ReturnRemark = "Entered client ids bank-account/mobile-number/email do not match registered client details hence rejected";
                    break;
                case "3001":
                    ReturnRemark = "Account mapped already";
                    break;
                case "3002":
                    ReturnRemark = "Quantity not available. Can't Authorize";
                    break;
                case "3003":
                    ReturnRemark = "Client not allowed to settle transaction";
                    break;
                case "3004":
                    ReturnRemark = "Invalid Client Qty";
                    break;
                case "3005":
                    ReturnRemark = "Account a/c does not exits";
                    break;
                case "3006":
                    ReturnRemark = "Trade quantity cannot be null";
                    break;
                case "3007":
                    ReturnRemark = "Trade quantity does not exist";
                    break;
                case "3008":
                    ReturnRemark = "Invalid obligation value";
                    break;
                case "3009":
                    ReturnRemark = "Mapping client quantity gt obligation";
                    break;
                case "3010":
                    ReturnRemark = "Mapping account quantity cannot be null";
                    break;
                case "3011":
                    ReturnRemark = "Mapping account quantity cannot lt 0";
                    break;
                case "3012":
                    ReturnRemark = "Mapping balance not allowed to authorize";
                    break;
                case "3013":
                    ReturnRemark = "Transaction already authorized";
                    break;
                case "3014":
                    ReturnRemark = "Qty has been changed please refresh balance details:";
                    break;
                case "3015":
                    ReturnRemark = "Record not authorized kindly do balance enquiry";
                    break;
                case "3016":
                    ReturnRemark = "You may not authorize own or relative's A/C.";
                    break;
                case "3017":
                    ReturnRemark = "Securities would get dispatched to your address as per records of RTA.";
                    break;
                case "3018":
                    ReturnRemark = "The ISIN no. entered by you would get changed... Kindly confirm...";
                    break;
                case "3019":
                    ReturnRemark = "DOB entered by you doesn't match with the records of account holder... Kindly confirm...";
                    break;
                case "3020":
                    ReturnRemark = "PAN no. entered by you doesn't match with the records of account holder... Kindly confirm...";
                    break;
                case "3021":
                    ReturnRemark = "You are authorizing an Institutional account .. kindly confirm.";
                    break;
                case "3022":
                    ReturnRemark = "You are authorizing an Non-Institutional account .. kindly confirm.";
                    break;
                case "3023":
                    ReturnRemark = "Do you wish to make your transaction request for an NSDL entity";
                    break;
                case "3024":
                    ReturnRemark = "Do you wish to make your transaction request for an CDSL entity";
                    break;
                case "3025":
                    ReturnRemark = "This A/C does not exists. Please enter correct Client ID of Primary Account Holder";
                    break;
                case "3026":
                    ReturnRemark = "Holding Pattern of this account holder is not single";
                    break;
                case "3027":
                    ReturnRemark = "Status of this account holder is inactive";
                    break;
                case "3028":
                    ReturnRemark = "This is a sub-account & cannot be authorized";
                    break;
                case "3029":
                    ReturnRemark = "This account does not exist. Please enter correct client ID";
                    break;
                case "3030":
                    ReturnRemark = "This account is not of Individual Category";
                    break;
                case "3031":
                    ReturnRemark = "This account status is inactive";
                    break;
                case "3032":
                    ReturnRemark = "This account is a sub-account. Guardian of a sub-account cannot authorize transfer.";
                    break;
                case "3033":
                    ReturnRemark = "Payout for this trade has been disabled";
                    break;
                case "3034":
                    ReturnRemark = "For this scrip no. authorisation of pre payin obligation is disabled";
                    break;
                case "3035":
                    ReturnRemark = "For this scrip no. authorisation of internal trade is disabled";
                    break;
                case "3036":
                    ReturnRemark = "To do transactions on email id, please update same in BO Master.";
                    break;
                case "3037":
                    ReturnRemark = "To do transactions on mobile nos., please update same in BO Master.";
                    break;
                case "3038":
                    ReturnRemark = "Authorisation of corporate accounts is disabled";
                    break;
                case "3039":
                    ReturnRemark = "This trade quantity cannot be authorized as there is already an authorized qty";
                    break;
                case "3040":
                    ReturnRemark = "Scrip not allowed to hold";
                    break;
                case "3041":
                    ReturnRemark = "Do you want to change ISIN & Authorize";
                    break;
                case "3042":
                    ReturnRemark = "The Scrip is Frozen / Suspended / Restricted";
                    break;
                case "3043":
                    ReturnRemark = "The Securities are receivable. Cannot do Authorisation";
                    break;
                case "3044":
                    ReturnRemark = "Scrip active copy not found";
                    break;
                case "3045":
                    ReturnRemark = "Record fetch of scrip active failed";
                    break;
                case "3046":
                    ReturnRemark = "Clearing mem net pos not found";
                    break;
                case "3047":
                    ReturnRemark = "Obligation below threshold";
                    break;
                // 3048 and 3050 return the same text.
                case "3048":
                    ReturnRemark= "Authorisation of this trade is exempt from threshold check";

                    break;
                case "3049":
                    ReturnRemark = "Please Approve Authorisation of  delivery Obligation for this scrip below a threshold value";
                    break;
                case "3050":
                    ReturnRemark = "Authorisation of this trade is exempt from threshold check";
                    break;
                case "3051":
                    ReturnRemark = "Please Do Pay-in for Auctions";
                    break;
                case "3052":
                    ReturnRemark = "Capped qty not allowed to authorise";
                    break;
                case "3053":
                    ReturnRemark = "Payout rejected since all securities from the pool account were pledged at the time of Auction pay-in";
                    break;
                case "3054":
                    ReturnRemark = "Payin cannot be rejected for bulk transaction";
                    break;
                case "3055":
                    ReturnRemark = "Corporate CM closing holding account is inactive";
                    break;
                case "3056":
                    ReturnRemark = "Corporate CM closing holding account not found";
                    break;
                case "3057":
                    ReturnRemark = "Higher obligation already authorized, Cannot Proceed";
                    break;
                case "3058":
                    ReturnRemark = "Authorisation is not permitted with either Require Client Approval (A/R) or RKPL on auth flag";
                    break;
                case "3072":
                    ReturnRemark = "Scrip has freeze lock, can not be released.";
                    break;
                case "3073":
                    ReturnRemark = "No Que Stock available for settlement.";
                    break;
                case "3074":
                    ReturnRemark = "Trade Mapping Quantity is zero. Trade cannot be authorized (sORIGINTYPE = O";
                    break;
                // 3075, 3077 and 3078 return the same text.
                case "3075":
                    ReturnRemark = "Authorisation of this trade is not allowed as quantity available with the member client";
                    break;
                case "3076":
                    ReturnRemark = "Authorized quantity 0 as quantity available with member client is 0.";
                    break;
                case "3077":
                    ReturnRemark = "Authorisation of this trade is not allowed as quantity available with the member client";
                    break;
                case "3078":
                    ReturnRemark = "Authorisation of this trade is not allowed as quantity available with the member client";
                    break;
                case "2068":
                    ReturnRemark = "Pledge Instruction Not Done";
                    break;
                case "2069":
                    ReturnRemark = "To do transactions on email id, please update same in BO Master";
                    break;
                case "2070":
                    ReturnRemark = "Please update/check SAML no. and SAML date";
                    break;
                case "2071":
                    ReturnRemark = "Account not KYC Compliant";
                    break;
                // Unknown codes return the full original ResCode, not the trimmed four characters.
                // For example, "AB9999" comes back unchanged as "AB9999".
                default:
                return ResCode;
            }
            return ReturnRemark;
        }
    }
}
