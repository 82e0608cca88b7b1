/*
 * Builds export payloads of client, dealer, branch and firm master data for the current user. Each
 * public method calls a data-access object, maps the returned DataTable rows into model lists with
 * the private fill helpers, and serializes those lists to bytes. It then packs them, with any
 * files the DAL wrote, into a Model.clsZipFile through Compressor. GetDealerclmapping and
 * ExportClientAsianFiles choose the query, file names and mapper from the COPTION string, and they
 * write adjusted values back into the caller's parameter object before the DAL call.
 * getBTSTDetails appends to two instance lists, so repeated calls on one instance accumulate.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Model;
using DAL;
using System.Web;
using BLL;
using System.Security.Cryptography;
using System.IO;
using static BLL.bllCommon;
using static BLL.bllBase;

namespace BLL
{
    /// <summary>
    /// Holds the user it was created for and, for getBTSTDetails, the file names and zips gathered
    /// so far. Every other method keeps its state in locals, so calls to them on one instance do
    /// not affect each other.
    /// </summary>
    public class bllFTDealerMasterExport : BLL.BllDisposable
    {
        /// <summary>
        /// Set once by the constructor and handed to every DAL constructor in this class.
        /// getFTDelMastExport also reads its FirmNumber as the default value of the added Response
        /// column.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }
        /// <summary>
        /// Gathers status messages in getBTSTDetails. Nothing in this class clears it, so a second
        /// call on the same object adds its messages after those of the first call, and the zip
        /// built then holds both sets.
        /// </summary>
        List<string> _lstFilenames = new List<string>();
        /// <summary>
        /// getBTSTDetails returns this list object itself. Each call appends one or two zips to it,
        /// so a caller that keeps the returned list and calls again on the same instance sees the
        /// new entries appear in the list it already holds.
        /// </summary>
        List<Model.clsZipFile> _LstZipFile = new List<Model.clsZipFile>();
        /// <summary>
        /// Only stores the user; no query runs until one of the methods is called.
        /// </summary>
        public bllFTDealerMasterExport(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        /// <summary>
        /// Packs the branch and firm masters into one payload holding two serialized lists, branch
        /// first and firm second. When lcOption matches the literal checked below, the branch query
        /// is skipped, but an empty branch list is still serialized, so the firm list stays in the
        /// second slot.
        /// </summary>
        public Model.clsZipFile getMasterDetails(string lcOption)
        {
            // Row index 0 and row count 2 are passed to the branch query as given.
            // default(DateTime) is midnight of the first day of year 1, so lcNulldate becomes
            // "01-Jan-0001 00:00:00", with the month abbreviation taken from the current culture.
            // It is sent with three empty strings as the remaining branch query arguments.
            int lnRowIndex = 0;
            int lnMax = 2;
            string lcNulldate = default(DateTime).ToString("dd-MMM-yyyy HH:mm:ss");
            DataTable dt = null;
            List<Model.GetBranchMaster> lstBranchMaster = new List<Model.GetBranchMaster>();
            // For every option except this one literal, the branch table is loaded and mapped.
            // With that literal, lstBranchMaster keeps the empty list it was created with.
            if (lcOption != "BILLDESK")
            {
                dt = new DAL.dalLDClassLibrary(this.CurrUserObj).GetBranchMaster(lnMax, lnRowIndex, string.Empty, string.Empty, string.Empty, lcNulldate);
                lstBranchMaster = bllCommon.FillGetBranchMasterSC(dt);
            }

            // The firm query runs for every option, with an empty string as its only filter
            // argument, and reuses the dt variable that held the branch table.
            dt = new DAL.dalLDClassLibrary(this.CurrUserObj).GetFirmMaster(string.Empty);
            List<Model.GetFirmMaster> lstFirmMaster = bllCommon.FillGetFirmMasterSC(dt);

            List<Model.ListContainer> ls = new List<Model.ListContainer>();
            // ExeByte turns each typed list into a byte array, and AddCollection wraps the array
            // of arrays into ListContainer entries in the order listed: branch, then firm.
            ls = Compressor.AddCollection(new byte[][] {
                                                   Compressor.ExeByte<List<Model.GetBranchMaster>>(lstBranchMaster),
                                                   Compressor.ExeByte<List<Model.GetFirmMaster>>(lstFirmMaster)
                                     });
            // Execute builds the returned clsZipFile from the containers. Every method here that
            // returns packed lists calls it with the same three trailing arguments.
            return Compressor.Execute(ls, true, false, string.Empty);
        }

        /// <summary>
        /// Maps each row to an ExchangeMaster that holds only the CODE column, converted by
        /// bllBase.String with true as its second argument. An empty table gives an empty list. A
        /// table without a CODE column makes the DataRow indexer throw. GetFTDealerMasters calls
        /// the bllCommon method of the same name explicitly, and that method yields
        /// getExchangemaster items instead.
        /// </summary>
        public static List<Model.ExchangeMaster> FillgetExchangemasterSC(DataTable vDataTable)
        {
            List<Model.ExchangeMaster> r = null;
            try
            {
                r = vDataTable.Rows.Cast<DataRow>().Select(row => new Model.ExchangeMaster()
                {
                    CODE = bllBase.String(row["CODE"], true)
                }).ToList();
            }
            finally
            {
            }
            return r;
        }

        /// <summary>
        /// Asks the DAL for two traded dates after tdTransactiondate, one with argument 2 and one
        /// with argument 1, and returns them as a one-row list. The argument-1 result is stored in
        /// FOPAYINDATE and the argument-2 result in CASHPAYINDATE. Both are kept as the strings the
        /// DAL returned, without parsing.
        /// </summary>
        public Model.clsZipFile GetDates(DateTime tdTransactiondate)
        {
            string nextworkingday_ForFo_value = new DAL.dalLDClassLibrary(CurrUserObj).NextTradedDate(tdTransactiondate, 2);
            string nextworkingday_value = new DAL.dalLDClassLibrary(CurrUserObj).NextTradedDate(tdTransactiondate, 1);
            List<Model.tblDates> lst = new List<Model.tblDates>();
            // A single tblDates item is built, so the packed list always has exactly one element,
            // whatever dates come back.
            lst.Add(new Model.tblDates()
            {
                FOPAYINDATE = nextworkingday_value,
                CASHPAYINDATE = nextworkingday_ForFo_value
            });
            // Even one row goes through Execute, so callers unpack this result the same way as the
            // other packed payloads.
            return Compressor.Execute(lst, true, false, string.Empty);
        }
        /// <summary>
        /// Runs the dealer master export query and returns a two-slot payload: first the serialized
        /// chunks of mapped rows, then a zip of either the file the DAL wrote or its status
        /// messages. tnFTAPi equal to 1 routes the table through ClientMasterExp first. A
        /// tnOnlyFileexport other than 0 leaves the row slot as an empty list. tnFTAPi is the only
        /// argument not passed on to getFTDetails.
        /// </summary>
        public Model.clsZipFile getFTDelMastExport(int tnEntireclients, string tcClientcode, int tnIgnoreInternetclients, int tnTimeselection, DateTime tdStartdate, DateTime tdEnddate, string tcFilepath, string tcFilename, DateTime tdTodaydate, int tnExportactiveclients, int tnMapclientacrossdealers, string tcExportdatafor, string tcFirmfilter, int tnCntDealermapping, int tnIgnoreprovider, int tnDealerHomapping, string OptionTyp, int tnOnlyFileexport, string tcVersionnumber, int tnOnlymodified, int tncodefilter, int tnFTAPi)
        {
            DataTable dtFTDelMastExport = new DataTable();
            DataTable dtError = new DataTable();
            // Overwrites the parameter at once, so the path the caller passed is never read and
            // the DAL always receives the download folder.
            tcFilepath = bllBase.getDownloadPath(string.Empty, false);
            string lcOutFile = string.Empty;
            string lcFileName = string.Empty;
            List<Model.ListContainer> ls = new List<Model.ListContainer>();
            // Created before the try, so the finally block can dispose it on every path, including
            // when getFTDetails throws.
            DAL.dalFTDealerMasterExport objSM = new DAL.dalFTDealerMasterExport(this.CurrUserObj);
            try
            {
                // The DAL returns the data table and also fills three outputs: an error
                // table, the path of a written export file and its name. Which of these is filled
                // decides the zip content below.
                dtFTDelMastExport = objSM.getFTDetails(tnEntireclients, tcClientcode, tnIgnoreInternetclients, tnTimeselection, tdStartdate, tdEnddate, tcFilepath, tcFilename, out dtError, tdTodaydate, tnExportactiveclients, tnMapclientacrossdealers, tcExportdatafor, tcFirmfilter, tnCntDealermapping, tnIgnoreprovider, tnDealerHomapping, OptionTyp, tnOnlyFileexport, out lcOutFile, out lcFileName, tcVersionnumber, tnOnlymodified, tncodefilter);
                // Starts as an empty zip, so ZipStream can be read below even when the DAL
                // produced neither an output file nor status rows.
                Model.clsZipFile obclsZipFile = new Model.clsZipFile();
                // When the XML flag is on, the raw table is dumped under the name Client before
                // any column is added. The dump therefore reflects the DAL result without the
                // Response column.
                if (bllBase.WriteXmlFlag())
                    XmlFileWriter.DataTableToXml(dtFTDelMastExport, "Client", true);
                // Adds a Response column whose default is the user's FirmNumber, so every row
                // already in the table reads that value. The table is then passed to
                // ClientMasterExp under the name tbl_Client plus tcExportdatafor; for example,
                // "X1" gives "tbl_ClientX1". The table that call returns replaces the local one,
                // and FillGetFTDelMasterSc later reads Response from it.
                if (tnFTAPi == 1)
                {
                    DataColumn responseColumn = new DataColumn("Response", typeof(System.String));
                    responseColumn.DefaultValue = this.CurrUserObj.FirmNumber;
                    dtFTDelMastExport.Columns.Add(responseColumn);
                    string cTermFileNamee = "tbl_Client" + tcExportdatafor;
                    dtFTDelMastExport = new DAL.DALClientMasterExport(this.CurrUserObj).ClientMasterExp(dtFTDelMastExport, cTermFileNamee, null);
                }
                // The zip content is chosen by priority. A written output file wins; status
                // messages from the error table come next. If neither exists, obclsZipFile stays
                // the empty instance made above. Each message is read from CSTATUSMESSAGE with a
                // plain string cast, so that column must hold non-null strings.
                if (!string.IsNullOrWhiteSpace(lcOutFile))
                {
                    obclsZipFile = Compressor.createZip(bllBase.getFileName(), lcOutFile, lcFileName);
                }
                else if (dtError != null && dtError.Rows.Count > 0)
                {
                    string[] errorList = dtError.AsEnumerable().Select(r => (string)r["CSTATUSMESSAGE"]).ToArray();
                    obclsZipFile = Compressor.createZip(bllBase.getFileName(), errorList);
                }
                List<Model.clsZipFile> lstSeralizeFile = new List<Model.clsZipFile>();
                // Row mapping runs only when tnOnlyFileexport is 0. Any other value leaves
                // lstSeralizeFile empty, and that empty list is still serialized, so the payload
                // keeps its two slots and the zip stays second.
                if (tnOnlyFileexport == 0)
                {
                    List<Model.FTDelMastEntity> lstFTDelMastEntity = FillGetFTDelMasterSc(dtFTDelMastExport);
                    // The mapped list is handed to SplitIntoChunks with 50000 as the chunk size.
                    // The chunks are then passed by ref to SerializeLargeData, which returns them
                    // as a list of clsZipFile.
                    var lstClientExportEntiyChunks = Compressor.SplitIntoChunks(lstFTDelMastEntity, 50000);
                    lstSeralizeFile = Compressor.SerializeLargeData(ref lstClientExportEntiyChunks, string.Empty, true);
                }
                // The slot order is the serialized chunk list first, then the zip stream. The
                // stream may belong to the empty instance when no file and no status rows came
                // back.
                ls = Compressor.AddCollection(new byte[][] {
                                                       Compressor.ExeByte<List<Model.clsZipFile>>(lstSeralizeFile),
                                                       obclsZipFile.ZipStream
                                                    });
                // Execute runs before the finally block, so the containers are still intact when
                // it reads them. They and the tables are disposed only after the result exists.
                return Compressor.Execute(ls, true, false, string.Empty);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs on success and on failure. The DAL object is disposed and its variable
                // cleared. DisposeDataTable and DisposeGenericList receive the variables by ref.
                objSM.Dispose();
                objSM = null;
                DisposeDataTable(ref dtFTDelMastExport);
                DisposeDataTable(ref dtError);
                DisposeGenericList<Model.ListContainer>(ref ls);
            }
        }
        /// <summary>
        /// Dispatches on COPTION to one of several DAL queries and row mappers, and returns a
        /// payload of the mapped list followed by a zip stream. The first two option groups always
        /// build that pair. The other groups build it only when their query returns rows. An
        /// unlisted option, or an empty result in those groups, leaves an empty container list,
        /// which Execute still packs. The caller's parameter object leaves with changed fields.
        /// </summary>
        public Model.clsZipFile GetDealerclmapping(Model.ClientDealerMappingParamSC mMappingParamSC)
        {
            // cClientid is filled by the large option group and by the two-string option.
            // isspotclient becomes true only for three of the client information mapping options.
            string cClientid = default(string);
            bool isspotclient = false;
            DataTable dt_spotsegment = new DataTable();
            List<Model.ListContainer> ls = new List<Model.ListContainer>();
            Model.clsZipFile obclsZipFile = new Model.clsZipFile();
            // Appends a percent sign to the start dealer code; for example, "D10" becomes "D10%".
            // A null code stays null. Because the object belongs to the caller, passing the same
            // object twice appends a second sign.
            if (mMappingParamSC.CSTARTDEALERCODE != null)
                mMappingParamSC.CSTARTDEALERCODE += "%";
            // Every branch below receives the download folder through CFILEPATH, replacing
            // whatever path the caller set.
            mMappingParamSC.CFILEPATH = bllBase.getDownloadPath(System.String.Empty, false);
            string lcOutFile = string.Empty;
            DataTable dtResult = null;
            string optype = mMappingParamSC.COPTION;
            switch (optype)
            {
                // These two options share one path. A generated name ending in .dat is given to
                // the DAL through FileName1, and Dpidmapping returns the rows plus a status table
                // through its out argument.
                case "DPID_CLIENT_MAPPING":
                case "BILLDESK":
                    dt_spotsegment = new DataTable();
                    mMappingParamSC.FileName1 = bllBase.getFileName() + ".dat";
                    dtResult = new DAL.dalFTDealerMasterExport(this.CurrUserObj).Dpidmapping(mMappingParamSC, out dt_spotsegment);
                    obclsZipFile = new Model.clsZipFile();
                    // Status messages become the zip content. Without any, the zip is the empty
                    // clsZipFile created just above.
                    if (dt_spotsegment != null && dt_spotsegment.Rows.Count > 0)
                    {
                        string[] errorList = dt_spotsegment.AsEnumerable().Select(r => (string)r["CSTATUSMESSAGE"]).ToArray();

                        obclsZipFile = Compressor.createZip(bllBase.getFileName(), errorList);
                    }
                    // This pair is built without checking dtResult, so it is packed for both
                    // options even when the query returned no rows.
                    ls = Compressor.AddCollection(new byte[][] {
                        Compressor.ExeByte<List<Model.ClientDealerMappingSC>>(FillClientSegmentEntityListSC(dtResult)),
                        obclsZipFile.ZipStream});
                    break;
                // Four options export client data through IntellectClientexport with a file name
                // ending in _ClientMaster.dat. The status table feeds the zip as in the previous
                // group. The if chain below picks the mapper and model type for each of the four
                // case labels, one per label.
                case "CLIENTCATEGORY":
                case "CLIENT_CREATE":
                case "INTELLECT_TO_AMISYS":
                case "DPID_CLIENTCODE_MAPPING":
                    mMappingParamSC.FileName1 = bllBase.getFileName() + "_ClientMaster.dat";
                    dtResult = new DAL.dalFTDealerMasterExport(this.CurrUserObj).IntellectClientexport(mMappingParamSC, out dt_spotsegment);
                    obclsZipFile = new Model.clsZipFile();
                    if (dt_spotsegment != null && dt_spotsegment.Rows.Count > 0)
                    {
                        string[] errorList = dt_spotsegment.AsEnumerable().Select(r => (string)r["CSTATUSMESSAGE"]).ToArray();

                        obclsZipFile = Compressor.createZip(bllBase.getFileName(), errorList);
                    }
                    // The client creation mapper returns null for an empty table, and that null is
                    // what gets serialized into the first slot here.
                    if (mMappingParamSC.COPTION == "CLIENT_CREATE")
                        ls = Compressor.AddCollection(new byte[][] {
                        Compressor.ExeByte<List<Model.ModIntClientInfo>>(FillIntClientClicentInfoModelSc(dtResult)),
                        obclsZipFile.ZipStream});
                    else if (mMappingParamSC.COPTION == "INTELLECT_TO_AMISYS")
                        ls = Compressor.AddCollection(new byte[][] {
                        Compressor.ExeByte<List<Model.ClientInformationMappingSC>>(FillClientInformationMappingModelSc(dtResult)),
                        obclsZipFile.ZipStream});
                    else if (mMappingParamSC.COPTION == "DPID_CLIENTCODE_MAPPING")
                        ls = Compressor.AddCollection(new byte[][] {
                        Compressor.ExeByte<List<Model.ClientDealerMappingSC>>(FillClientSegmentMappingModelClassListSC(dtResult)),
                        obclsZipFile.ZipStream});
                    else if (mMappingParamSC.COPTION == "CLIENTCATEGORY")
                        ls = Compressor.AddCollection(new byte[][] {
                        Compressor.ExeByte<List<Model.ClientDPIDCreationSC>>(FillClientDPIDCreationModelSc(dtResult)),
                        obclsZipFile.ZipStream});
                    break;
                // This large group of options is served by one DAL query, which also returns a
                // client id string and a status table. Nothing is packed unless the query returns
                // at least one row.
                case "KPP_CLIENT_SEGMENT":
                case "KLP_CLINT_SEGMENT":
                case "NOW_CLIENT_SEGMENT_CREATION":
                case "BSE_CLIENT_SEGMENT_CREATION":
                case "CLIENT_SEGMENT_CREATION":
                case "SPOTDELIVERY_DALNOVAN":
                case "SPOTDELIVERY_DORVONEX":
                case "PREDELIVERY_DORVONEX":
                case "SPOTDELIVERY_DORVONEXEXCLU":
                case "CONSOLIDATED_MIS":
                case "PREDELIVERY":
                case "CLIENT_INFORMATION":
                case "CLIENT_INFORMATIONS":
                case "SPOTDELIVERY_NSDL":
                case "DEALERSTOCKS":
                case "DEALERSTOCKS_SYSTEMWISE":
                case "DESPATCH_SPOT":
                case "PREDELIVERY_EROWMARGIN":
                case "PREDELIVERY_SPREAD":
                case "STOCKS_BREAK":
                case "SPOTDELIVERY_SYDERA":
                case "PREDELIVERY_SYDERA":
                    dt_spotsegment = new DataTable();
                    dtResult = new DAL.dalFTDealerMasterExport(this.CurrUserObj).GetDealerclmapping(mMappingParamSC, out cClientid, out dt_spotsegment);
                    if (dtResult != null && dtResult.Rows.Count > 0)
                    {
                        // The zip holds the status messages when there are any. Otherwise it is
                        // built from cClientid, the single string the DAL returned through its
                        // second output.
                        if (dt_spotsegment != null && dt_spotsegment.Rows.Count > 0)
                        {
                            string[] used_seg_content = dt_spotsegment.AsEnumerable().Select(r => (string)r["CSTATUSMESSAGE"]).ToArray();
                            obclsZipFile = Compressor.createZip(bllBase.getFileName(), used_seg_content);
                        }
                        else
                            obclsZipFile = Compressor.createZip(bllBase.getFileName(), cClientid);
                        // Mapper choice: PREDELIVERY uses the client information mapper, and both
                        // CLIENT_INFORMATION spellings use the full BTST mapper. SPOTDELIVERY_NSDL
                        // uses the five-column BTST mapper. Every other option in the group falls
                        // through to the dealer mapping mapper, which accepts alternate column
                        // names.
                        if (mMappingParamSC.COPTION == "PREDELIVERY")
                            ls = Compressor.AddCollection(new byte[][] {
                            Compressor.ExeByte<List<Model.ModNowClientSC>>(FillClientinformationSc(dtResult)),
                            obclsZipFile.ZipStream});
                        else if (mMappingParamSC.COPTION == "CLIENT_INFORMATION"  || mMappingParamSC.COPTION == "CLIENT_INFORMATIONS")
                            ls = Compressor.AddCollection(new byte[][] {
                            Compressor.ExeByte<List<Model.BTSTDetailsSC>>(FillBtstDetailsListSC(dtResult)),
                            obclsZipFile.ZipStream});
                        else if (mMappingParamSC.COPTION == "SPOTDELIVERY_NSDL")
                            ls = Compressor.AddCollection(new byte[][] {
                            Compressor.ExeByte<List<Model.BTSTDetailsSC>>(FillClientSegmentR_MModelClassListSC(dtResult)),
                            obclsZipFile.ZipStream});
                        else
                            ls = Compressor.AddCollection(new byte[][] {
                                                       Compressor.ExeByte<List<Model.ClientDealerMappingSC>>(FillClientSegmentMappingModelClassListSC(dtResult)),
                                                       obclsZipFile.ZipStream});
                    }
                    break;
                case "CLIENT_SEGMENT_MAPPING":
                    // Segment mapping returns a file path through lcOutFile. The zip is built from
                    // that path only when rows came back, so an empty result leaves the payload
                    // with no entries at all.
                    dtResult = new DAL.dalFTDealerMasterExport(this.CurrUserObj).GetDealersegmentmapping(mMappingParamSC, out lcOutFile);
                    if (dtResult != null && dtResult.Rows.Count > 0)
                    {
                        obclsZipFile = Compressor.createZip(bllBase.getFileName(), lcOutFile);
                        ls = Compressor.AddCollection(new byte[][] {
                                                   Compressor.ExeByte<List<Model.ClientSegmentMappingSC>>(FillClientSegmentMappingListSC(dtResult)),
                                                   obclsZipFile.ZipStream});
                    }
                    break;
                case "INV_EXCH_ENABLE":
                    // Exchange enabling has the same shape as segment mapping, with its own query
                    // and a mapper for client, term, branch, dealer, family and exchange columns.
                    dtResult = new DAL.dalFTDealerMasterExport(this.CurrUserObj).GetInvexchangeenabled(mMappingParamSC, out lcOutFile);
                    if (dtResult != null && dtResult.Rows.Count > 0)
                    {
                        obclsZipFile = Compressor.createZip(bllBase.getFileName(), lcOutFile);
                        ls = Compressor.AddCollection(new byte[][] {
                                                    Compressor.ExeByte<List<Model.ClientExchangeMappingSC>>(FillClientExchangeListSC(dtResult)),
                                                    obclsZipFile.ZipStream});
                    }
                    break;

                case "CLIENT_INFORMATION_MAPPING":
                case "CLIENT_INFO_MAPPING":
                case "CLIENT_ASIAN_MAPPING":
                case "CLIENT_WIMSSYSTEMINFORMATION":
                case "CLW_IPO_CLIENT":
                case "NCL_FONCL_PointWise_Testing":
                    // isInvestClient is a string flag. It is "0" for the three options that also
                    // get the field remapping below and "1" for the other three labels in this
                    // case group.
                    mMappingParamSC.isInvestClient = (mMappingParamSC.COPTION == "CLIENT_INFO_MAPPING" ||
                        mMappingParamSC.COPTION == "CLIENT_ASIAN_MAPPING" ||
                        mMappingParamSC.COPTION == "CLIENT_WIMSSYSTEMINFORMATION") ? "0" : "1";
                    // Moves values between fields of the parameter object before the DAL call.
                    // Order matters: NBRANCHID and NDECIMALPREF are copied into the role strings
                    // before they are overwritten. For example, NBRANCHID 5, NDECIMALPREF 2,
                    // NCLIENTTYPE 7 and NDEALERUSERID 9 give NROLENAME "5", NROLETYPE "2",
                    // NBRANCHID 7 and NDECIMALPREF 9.
                    if (mMappingParamSC.COPTION == "CLIENT_INFO_MAPPING" ||
                        mMappingParamSC.COPTION == "CLIENT_ASIAN_MAPPING" ||
                        mMappingParamSC.COPTION == "CLIENT_WIMSSYSTEMINFORMATION")
                    {
                        mMappingParamSC.NROLENAME = mMappingParamSC.NBRANCHID.ToString();
                        mMappingParamSC.NROLETYPE = mMappingParamSC.NDECIMALPREF.ToString();
                        mMappingParamSC.NBRANCHID = bllBase.Int32(mMappingParamSC.NCLIENTTYPE);
                        mMappingParamSC.NDECIMALPREF = mMappingParamSC.NDEALERUSERID;
                        isspotclient = true;
                    }

                    // The DAL receives isspotclient as true only together with the remapped
                    // fields. The other three options pass false and the fields as the caller set
                    // them.
                    dtResult = new DAL.dalFTDealerMasterExport(this.CurrUserObj).GetClientexportenabled(mMappingParamSC, out lcOutFile, isspotclient);
                    if (dtResult != null && dtResult.Rows.Count > 0)
                    {
                        obclsZipFile = Compressor.createZip(bllBase.getFileName(), lcOutFile);
                        ls = Compressor.AddCollection(new byte[][] {
                                                   Compressor.ExeByte<List<Model.ClientInformationMappingSC>>(FillClientInformationMappingModelSc(dtResult)),
                                                   obclsZipFile.ZipStream});
                    }
                    break;
                case "PRODUCT_ENABLE":
                    // Product enabling follows the same pattern: a file path out of the DAL, a zip
                    // of it, and the product list, all only when rows exist.
                    dtResult = new DAL.dalFTDealerMasterExport(this.CurrUserObj).GetProductenabled(mMappingParamSC, out lcOutFile);
                    if (dtResult != null && dtResult.Rows.Count > 0)
                    {
                        obclsZipFile = Compressor.createZip(bllBase.getFileName(), lcOutFile);
                        ls = Compressor.AddCollection(new byte[][] {
                                                    Compressor.ExeByte<List<Model.ProductActivatedSC>>(FillProductActivatedListSC(dtResult)),
                                                    obclsZipFile.ZipStream});
                    }
                    break;
                // Applies the same four-field remapping as the three mapping options above, here
                // unconditionally. The DAL call then returns both an output path and a second
                // string through out arguments.
                case "ANGEL_CLIENTMASTER":
                    mMappingParamSC.NROLENAME = mMappingParamSC.NBRANCHID.ToString();
                    mMappingParamSC.NROLETYPE = mMappingParamSC.NDECIMALPREF.ToString();
                    mMappingParamSC.NBRANCHID = bllBase.Int32(mMappingParamSC.NCLIENTTYPE);
                    mMappingParamSC.NDECIMALPREF = mMappingParamSC.NDEALERUSERID;
                    dtResult = new DAL.dalFTDealerMasterExport(this.CurrUserObj).boltClientexport(mMappingParamSC, out lcOutFile, out cClientid);
                    if (dtResult != null && dtResult.Rows.Count > 0)
                    {
                        var objclsZipFile = new Model.clsZipFile();
                        // Both strings from the DAL go into one zip, the output file first and the
                        // second value after it.
                        var _lstfilename = new List<string>
                        {
                            lcOutFile,
                            cClientid
                        };
                        objclsZipFile = Compressor.createZip(bllBase.getFileName(), _lstfilename.ToArray());
                        ls = Compressor.AddCollection(new byte[][] {
                                                   Compressor.ExeByte<List<Model.ClientInformationMappingSC>>(FillClientInformationMappingModelSc(dtResult)),
                                                   objclsZipFile.ZipStream});
                    }
                    break;
                case "ONMY_CLIENTDATA":
                    // This option and the next call the same DAL query and differ only in the
                    // mapper. This one keeps branch and dealer codes in ClientDealerMappingParamSC
                    // items. The next keeps login, user name and branch id.
                    dtResult = new DAL.dalFTDealerMasterExport(this.CurrUserObj).GetOmnyDealerinformation(mMappingParamSC, out lcOutFile);
                    if (dtResult != null && dtResult.Rows.Count > 0)
                    {
                        obclsZipFile = Compressor.createZip(bllBase.getFileName(), lcOutFile);
                        ls = Compressor.AddCollection(new byte[][] {
                                                   Compressor.ExeByte<List<Model.ClientDealerMappingParamSC>>(FillClientDealerMappingParamListSC(dtResult)),
                                                    obclsZipFile.ZipStream});
                    }
                    break;
                case "NOW_DEALER_INFORMATION":
                    dtResult = new DAL.dalFTDealerMasterExport(this.CurrUserObj).GetOmnyDealerinformation(mMappingParamSC, out lcOutFile);
                    if (dtResult != null && dtResult.Rows.Count > 0)
                    {
                        obclsZipFile = Compressor.createZip(bllBase.getFileName(), lcOutFile);
                        ls = Compressor.AddCollection(new byte[][] {
                                                   Compressor.ExeByte<List<Model.NowDelearInfoSC>>(FillFoNowDealerInfoSc(dtResult)),
                                                    obclsZipFile.ZipStream});
                    }
                    break;
            }
            // Reached by every path, including unknown options, where ls is still the empty list
            // created at the top.
            return Compressor.Execute(ls, true, false, string.Empty);
        }

        /// <summary>
        /// Has the DAL write client mapping files into the download folder and returns a zip of
        /// them directly, without the Execute packing used by the other methods. Seven options
        /// share the single-file path, and one option writes two files. Any other option returns
        /// the empty clsZipFile created first. A DAL result carrying an error becomes an exception
        /// before any zip is built.
        /// </summary>
        public Model.clsZipFile ExportClientAsianFiles(Model.ClientDealerMappingParamSC mMappingParamSC)
        {
            string lcError = string.Empty;
            string lcFilename = string.Empty;
            string lcFilename2 = string.Empty;
            string lcResult = string.Empty;
            // The custom format gives a four-digit year, two-digit month and two-digit day with no
            // separators, so the file names sort by date.
            string lsDatetimeFormat = "yyyyMMdd";
            Model.clsZipFile obclsZipFile = new Model.clsZipFile();
            if (mMappingParamSC.COPTION == "CLIENT_ASIAN_EXPORT" || mMappingParamSC.COPTION == "CLIENT_INFORMATION_EXPORT"
                || mMappingParamSC.COPTION == "CLIENT_OMNY_EXPORT" || mMappingParamSC.COPTION == "CLIENT_DEALER_EXPORT" ||
                mMappingParamSC.COPTION == "CLIENT_DEALERCODE_EXPORT" || mMappingParamSC.COPTION == "CLIENT_VRM_EXPORT" ||
                mMappingParamSC.COPTION == "CLIENT_DEALERNEW_EXPORT")
            {
                // Defaults for the single-file options: the written file is a generated name plus
                // .dat, and lcFilename3 is the name given to the zip. lcFilename4 names an
                // optional second file and stays empty unless the branch below sets it.
                lcFilename = bllBase.getFileName() + ".dat";
                string lcFilename3 = bllBase.getFileName();
                string lcFilename4 = string.Empty;
                if (mMappingParamSC.COPTION == "CLIENT_OMNY_EXPORT")
                {
                    // For this option and the next, the file name carries a fixed prefix plus
                    // SystemDate as yyyyMMdd, and the zip name uses the same prefix with a
                    // generated name. SystemDate goes through Convert.ToDateTime, so it must be
                    // convertible in the current culture.
                    lcFilename = $"OMNY_CLT_MAP_" + Convert.ToDateTime(mMappingParamSC.SystemDate).ToString(lsDatetimeFormat) + ".txt";
                    lcFilename3 = $"OMNY_CLT_MAP_" + bllBase.getFileName();
                }
                else if (mMappingParamSC.COPTION == "CLIENT_DEALERNEW_EXPORT")
                {
                    lcFilename = $"M3IN_CLT_MAP_" + Convert.ToDateTime(mMappingParamSC.SystemDate).ToString(lsDatetimeFormat) + ".dat";
                    lcFilename3 = $"M3IN_CLT_MAP_" + bllBase.getFileName();
                }
                else if (mMappingParamSC.COPTION == "CLIENT_ASIAN_EXPORT")
                {
                    // Here the file and zip names also include a separator and the segment with
                    // one substring removed, both taken from Reports.StringTable. The zip name is
                    // the file name without the .dat ending.
                    lcFilename = $"ANG_CLT_MAP_" + Convert.ToDateTime(mMappingParamSC.SystemDate).ToString(lsDatetimeFormat) + Reports.StringTable.Get(382537) + mMappingParamSC.cSegment.Replace(Reports.StringTable.Get(382544), string.Empty) + ".dat";
                    lcFilename3 = $"ANG_CLT_MAP_" + Convert.ToDateTime(mMappingParamSC.SystemDate).ToString(lsDatetimeFormat) + Reports.StringTable.Get(382537) + mMappingParamSC.cSegment.Replace(Reports.StringTable.Get(382544), string.Empty);
                    // Rejects a name whose resolved path leaves the download folder. This runs
                    // before the DAL is asked to write anything.
                    if (!IsInsideFolder(bllBase.getDownloadPath(string.Empty, false), lcFilename))
                        throw new Exception("Invalid file name.");
                    // An extra file named by cNCLFile, when given, must pass the same check. Its
                    // full path is then built as download folder plus name, the same concatenation
                    // the check resolves.
                    if (!string.IsNullOrWhiteSpace(mMappingParamSC.cNCLFile))
                    {
                        if (!IsInsideFolder(bllBase.getDownloadPath(string.Empty, false), mMappingParamSC.cNCLFile))
                            throw new Exception("Invalid file name.");
                        lcFilename4 = bllBase.getDownloadPath(string.Empty, false) + mMappingParamSC.cNCLFile;
                    }
                }
                // FileName1 tells the DAL which name to write. The zip below reads the file back
                // from the download folder plus this name, so the two must match.
                mMappingParamSC.FileName1 = lcFilename;
                lcResult = new DAL.dalFTDealerMasterExport(this.CurrUserObj).opAsianClient(mMappingParamSC, bllCommon.filedirectory(CurrUserObj));
                // HasError inspects the returned text. When it reports an error, the message it
                // extracts becomes the exception text, and no zip is attempted.
                if (DAL.ErrorHelper.HasError(lcResult, out lcError))
                {
                    throw new Exception(lcError);
                }
                // Zips the written file and, when lcFilename4 is set, the extra file. With
                // lcFilename4 empty, an empty string is passed as the second path.
                obclsZipFile = Compressor.createZip(lcFilename3, bllBase.getDownloadPath(string.Empty, false) + lcFilename, lcFilename4);
            }
            else if (mMappingParamSC.COPTION == "CLIENT_BRAVEREX_EXPORT")
            {
                // Two-file option: the client master name and the client-dealer map name both
                // carry the system date. They are passed to the DAL in FileName1 and FileName2,
                // and both files go into one zip whose name starts with a fixed prefix.
                lcFilename = $"CLT_MST_" + Convert.ToDateTime(mMappingParamSC.SystemDate).ToString(lsDatetimeFormat) + ".txt";
                lcFilename2 = $"CLT_DLR_MAP_" + Convert.ToDateTime(mMappingParamSC.SystemDate).ToString(lsDatetimeFormat) + ".txt";
                mMappingParamSC.FileName1 = lcFilename;
                mMappingParamSC.FileName2 = lcFilename2;

                lcResult = new DAL.dalFTDealerMasterExport(this.CurrUserObj).opAsianClient(mMappingParamSC, bllCommon.filedirectory(CurrUserObj));
                if (DAL.ErrorHelper.HasError(lcResult, out lcError))
                {
                    throw new Exception(lcError);
                }
                obclsZipFile = Compressor.createZip("BRAVEREX_CLIENT" + bllBase.getFileName(), bllBase.getDownloadPath(string.Empty, false) + lcFilename, bllBase.getDownloadPath(string.Empty, false) + lcFilename2);
            }
            return obclsZipFile;
        }

        /// <summary>
        /// Resolves folder plus fileName to a full path and checks, ignoring case, that it still
        /// begins with the folder's full path and a separator. A null or empty folder stands for
        /// the current directory, and then only fileName is resolved. With folder C:\dl\, "a.dat"
        /// gives C:\dl\a.dat and passes, while "..\a.dat" gives C:\a.dat and fails. Because the
        /// strings are concatenated, C:\dl with "a.dat" gives C:\dla.dat and fails.
        /// </summary>
        private static bool IsInsideFolder(string folder, string fileName)
        {
            string baseDir = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            // The trailing separator makes the prefix test exact, so a sibling folder such as
            // C:\dl2\ does not count as inside C:\dl\.
            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                baseDir += Path.DirectorySeparatorChar;
            // When folder is rooted, Path.Combine returns the concatenated second argument
            // unchanged, so baseDir only matters for relative or empty folders.
            string fullPath = Path.GetFullPath(Path.Combine(baseDir, (folder ?? string.Empty).Length == 0 ? fileName : (folder + fileName)));
            // OrdinalIgnoreCase compares without culture rules, and paths that differ only in
            // letter case count as the same.
            return fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// Returns the instance's zip list after appending to it. A zip of status messages is added
        /// when the DAL reports any, and the packed BTST rows are always added as the last entry.
        /// On a fresh instance the list has two entries with status rows and one without. Every
        /// further call on the same instance adds to the same list.
        /// </summary>
        public List<Model.clsZipFile> getBTSTDetails(Model.ClientDealerMappingParamSC mMappingParamSC)
        {
            DataTable dtBTSTDetailsSC = new DataTable();
            DataTable dtRisksegment = new DataTable();
            List<Model.ListContainer> ls = new List<Model.ListContainer>();
            // CFILEPATH on the caller's object is overwritten with the download folder before the
            // query runs.
            mMappingParamSC.CFILEPATH = bllBase.getDownloadPath(System.String.Empty, false);
            dtBTSTDetailsSC = new DAL.dalFTDealerMasterExport(this.CurrUserObj).getBTSTDetails(mMappingParamSC, out dtRisksegment);

            // Mapping runs before the status check, so an exception while mapping ends the method
            // before anything is added to the instance lists.
            List<Model.BTSTDetailsSC> lbtstDetails = FillBtstDetailsListSC(dtBTSTDetailsSC);

            if (dtRisksegment != null && dtRisksegment.Rows.Count > 0)
            {
                // Status messages join any names gathered by earlier calls on this instance, and
                // the zip is built from the whole accumulated list, not just this call's messages.
                List<string> lstrisksegment = dtRisksegment.AsEnumerable().Select(r => (string)r["CSTATUSMESSAGE"]).ToList();
                _lstFilenames.AddRange(lstrisksegment);
                if (_lstFilenames.Count > 0)
                {
                    _LstZipFile.Add(Compressor.createZip(bllBase.getFileName(), _lstFilenames.ToArray()));
                }
                else
                {
                    _LstZipFile.Add(Compressor.createZip("Error", new string[] { }));
                }
            }
            // Single-slot payload: it holds only the mapped BTST list. Any status zip is a
            // separate entry in the returned list rather than a second slot here.
            ls = Compressor.AddCollection(new byte[][] {
                                                   Compressor.ExeByte<List<Model.BTSTDetailsSC>>(lbtstDetails)
            });
            _LstZipFile.Add(Compressor.Execute(ls, true, false, string.Empty));
            return _LstZipFile;
        }







        #region Work-In-Progress
        /// <summary>
        /// Packs the exchange and product masters, in that order. Both queries get row index 0 and
        /// a row count argument of 1, and the product query gets empty symbol, expiry and series
        /// strings. Only the first table of the exchange DataSet is read. The same DataTable
        /// variable is then reused for the product table.
        /// </summary>
        public Model.clsZipFile GetFTDealerMasters()
        {
            int tnMaxrows = 1;
            int tnCurrentIndex = 0;
            string tcSymbol = string.Empty;
            string tcExpirydate = string.Empty;
            string tcSeriescode = string.Empty;

            DataSet dsBMSSL = null;
            dsBMSSL = new DAL.dalLDClassLibrary(CurrUserObj).GetExchangeDetails(tnCurrentIndex, tnMaxrows);
            DataTable dtBMSSL = dsBMSSL.Tables[0];
            // Uses the bllCommon mapper, which yields getExchangemaster items, not the
            // ExchangeMaster items of this class's own static mapper.
            List<Model.getExchangemaster> lstExchangemaster = bllCommon.FillgetExchangemasterSC(dtBMSSL);

            dtBMSSL = new DAL.dalLDClassLibrary(CurrUserObj).GetProductMaster(tnMaxrows, tnCurrentIndex, tcSymbol, tcExpirydate, tcSeriescode);
            List<Model.GetProductMaster> lstProductMaster = bllCommon.FillGetProductMasterSC(dtBMSSL);

            List<Model.ListContainer> ls = new List<Model.ListContainer>();
            ls = Compressor.AddCollection(new byte[][] {
                                                   Compressor.ExeByte<List<Model.getExchangemaster>>(lstExchangemaster),
                                                   Compressor.ExeByte<List<Model.GetProductMaster>>(lstProductMaster)
                                     });
            return Compressor.Execute(ls, true, false, string.Empty);
        }

        #endregion
        #region MyRegion

        /// <summary>
        /// Maps rows for the first option group of GetDealerclmapping into ClientDealerMappingSC.
        /// Every column is read through BLLConverter without a presence check, three of them under
        /// names taken from Reports.StringTable. An empty table gives an empty list, and NNRICLIENT
        /// and NTOTALBANKBALANCE are read as doubles.
        /// </summary>
        private List<Model.ClientDealerMappingSC> FillClientSegmentEntityListSC(DataTable sourceTable)
        {
            List<Model.ClientDealerMappingSC> rtn = null;
            try
            {
                rtn = sourceTable.Rows.Cast<DataRow>().Select(row =>
                new Model.ClientDealerMappingSC()
                {
                    CCLIENTCODE = BLLConverter.GetString(row, "CCLIENTCODE"),
                    CCLIENTNAME = BLLConverter.GetString(row, "CCLIENTNAME"),
                    CCTCLBRANCHCODE = BLLConverter.GetString(row, "CCTCLBRANCHCODE"),
                    CCTCLIPADDRESS = BLLConverter.GetString(row, "CCTCLIPADDRESS"),
                    CTERMCODE = BLLConverter.GetString(row, "CTERMCODE"),
                    CBRANCHTYPE = BLLConverter.GetString(row, Reports.StringTable.Get(1145611)),
                    CFII = BLLConverter.GetString(row, "CFII"),
                    CINSTITUTE = BLLConverter.GetString(row, "CINSTITUTE"),
                    CWAREHOUSING = BLLConverter.GetString(row, "CWAREHOUSING"),
                    CACTIVE = BLLConverter.GetString(row, "CACTIVE"),
                    CLASCLIENT = BLLConverter.GetString(row, Reports.StringTable.Get(228185)),
                    NNRICLIENT = BLLConverter.GetDouble(row, "NNRICLIENT"),
                    NTOTALBANKBALANCE = BLLConverter.GetDouble(row, Reports.StringTable.Get(1145634)),
                }).ToList();
            }
            finally
            {
            }
            return rtn;
        }

        /// <summary>
        /// Mapper shared by several GetDealerclmapping options whose queries return different
        /// column sets. Most fields check Columns.Contains and fall back to a second name or to
        /// empty or 0. CCLIENTCODE reads CCLIENTCODE, else Clientcode, else empty. CCLIENTDPID
        /// falls back to CCTCLIPADDRESS, CCLIENTDPCODE to CBANKNAME, and CPOWEROFATTORNEY to
        /// CBRANCHCODE. CTERMCODE, NMARGIN and NEARLYCREDIT are read without the check.
        /// </summary>
        private List<Model.ClientDealerMappingSC> FillClientSegmentMappingModelClassListSC(DataTable sourceTable)
        {
            List<Model.ClientDealerMappingSC> rtn = null;
            try
            {
                rtn = sourceTable.Rows.Cast<DataRow>().Select(row => new Model.ClientDealerMappingSC()
                {
                    CCLIENTCODE = sourceTable.Columns.Contains("CCLIENTCODE") ? BLLConverter.GetString(row, "CCLIENTCODE") : (sourceTable.Columns.Contains("Clientcode") ? BLLConverter.GetString(row, "Clientcode") : string.Empty),
                    CTERMCODE = BLLConverter.GetString(row, "CTERMCODE"),
                    CDEALERCODE = sourceTable.Columns.Contains("CDEALERCODE") ? BLLConverter.GetString(row, "CDEALERCODE") : (sourceTable.Columns.Contains("Dealercode") ? BLLConverter.GetString(row, "Dealercode") : string.Empty),
                    CBRCODE = sourceTable.Columns.Contains("CBRCODE") ? BLLConverter.GetString(row, "CBRCODE") : string.Empty,
                    NPRODUCTCODE = sourceTable.Columns.Contains("NPRODUCTCODE") ? BLLConverter.GetInt32(row, "NPRODUCTCODE") : 0,
                    CCLIENTNAME = sourceTable.Columns.Contains("CCLIENTNAME") ? BLLConverter.GetString(row, "CCLIENTNAME") : string.Empty,
                    CFAMILY = sourceTable.Columns.Contains("CFAMILY") ? BLLConverter.GetString(row, "CFAMILY") : string.Empty,
                    CSUBFAMILY = sourceTable.Columns.Contains("CSUBFAMILY") ? BLLConverter.GetString(row, "CSUBFAMILY") : string.Empty,
                    CTEAMLEADER = sourceTable.Columns.Contains("CTEAMLEADER") ? BLLConverter.GetString(row, "CTEAMLEADER") : string.Empty,
                    CINTRODUCERCODE = sourceTable.Columns.Contains("CINTRODUCERCODE") ? BLLConverter.GetString(row, "CINTRODUCERCODE") : string.Empty,
                    CRELATIONSHIPCODE = sourceTable.Columns.Contains("CRELATIONSHIPCODE") ? BLLConverter.GetString(row, "CRELATIONSHIPCODE") : string.Empty,
                    NMARGIN = BLLConverter.GetDouble(row, "NMARGIN"),
                    NNETFIGURE = sourceTable.Columns.Contains("NNETFIGURE") ? BLLConverter.GetDouble(row, "NNETFIGURE") : 0,
                    NOSSALES = sourceTable.Columns.Contains("NOSSALES") ? BLLConverter.GetDouble(row, "NOSSALES") : 0,
                    NTRADINGNETFIGURE = sourceTable.Columns.Contains("NTRADINGNETFIGURE") ? BLLConverter.GetDouble(row, "NTRADINGNETFIGURE") : 0,
                    NFOMARGINNETFIGURE = sourceTable.Columns.Contains("NFOMARGINNETFIGURE") ? BLLConverter.GetDouble(row, "NFOMARGINNETFIGURE") : 0,
                    NCASHMARGINNETFIGURE = sourceTable.Columns.Contains("NCASHMARGINNETFIGURE") ? BLLConverter.GetDouble(row, "NCASHMARGINNETFIGURE") : 0,
                    CASIANSEGMENTACCOUNT = sourceTable.Columns.Contains("CASIANSEGMENTACCOUNT") ? BLLConverter.GetString(row, "CASIANSEGMENTACCOUNT") : string.Empty,
                    CSUBCODE = sourceTable.Columns.Contains("CSUBCODE") ? BLLConverter.GetString(row, "CSUBCODE") : string.Empty,
                    CCLIENTDPID = sourceTable.Columns.Contains("CCLIENTDPID") ? BLLConverter.GetString(row, "CCLIENTDPID") : (sourceTable.Columns.Contains("CCTCLIPADDRESS") ? BLLConverter.GetString(row, "CCTCLIPADDRESS") : string.Empty),
                    CCLIENTDPCODE = sourceTable.Columns.Contains("CCLIENTDPCODE") ? BLLConverter.GetString(row, "CCLIENTDPCODE") : (sourceTable.Columns.Contains("CBANKNAME") ? BLLConverter.GetString(row, "CBANKNAME") : string.Empty),
                    CPOWEROFATTORNEY = sourceTable.Columns.Contains("CPOWEROFATTORNEY") ? BLLConverter.GetString(row, "CPOWEROFATTORNEY") : (sourceTable.Columns.Contains("CBRANCHCODE") ? BLLConverter.GetString(row, "CBRANCHCODE") : string.Empty),
                    NCOLLSTOCK = sourceTable.Columns.Contains("NCOLLSTOCK") ? BLLConverter.GetDouble(row, "NCOLLSTOCK") : 0,
                    NEARLYCREDIT = BLLConverter.GetDouble(row, "NEARLYCREDIT"),
                    NPOASTOCKS = sourceTable.Columns.Contains("NPOASTOCKS") ? BLLConverter.GetDouble(row, "NPOASTOCKS") : 0,
                    NTODELSTOCKS = sourceTable.Columns.Contains("NTODELSTOCKS") ? BLLConverter.GetDouble(row, "NTODELSTOCKS") : 0,
                    CCTCLDEALERCODE = sourceTable.Columns.Contains("CCTCLDEALERCODE") ? BLLConverter.GetString(row, "CCTCLDEALERCODE") : string.Empty,
                    CACCOUNTID = sourceTable.Columns.Contains("CACCOUNTID") ? BLLConverter.GetString(row, "CACCOUNTID") : string.Empty,
                    CACCOUNTNAME = sourceTable.Columns.Contains("CACCOUNTNAME") ? BLLConverter.GetString(row, "CACCOUNTNAME") : string.Empty,
                    CEXCHANGE = sourceTable.Columns.Contains("CEXCHANGE") ? BLLConverter.GetString(row, "CEXCHANGE") : string.Empty,
                }).ToList();
            }
            finally
            {
            }
            return rtn;
        }

        /// <summary>
        /// Maps the rows for the category option of the second group. All sixteen columns are read
        /// through BLLConverter without a presence check, and an empty table yields an empty list.
        /// </summary>
        private List<Model.ClientDPIDCreationSC> FillClientDPIDCreationModelSc(DataTable sourceTable)
        {
            List<Model.ClientDPIDCreationSC> rtn = null;
            try
            {
                rtn = sourceTable.Rows.Cast<DataRow>().Select(row => new Model.ClientDPIDCreationSC()
                {
                    CTERMCODE = BLLConverter.GetString(row, "CTERMCODE"),
                    CCLIENTDPID = BLLConverter.GetString(row, "CCLIENTDPID"),
                    CCLIENTDPCODE = BLLConverter.GetString(row, "CCLIENTDPCODE"),
                    CALLOWDIS = BLLConverter.GetString(row, "CALLOWDIS"),
                    CCTCLIPADDRESS = BLLConverter.GetString(row, "CCTCLIPADDRESS"),
                    CCLIENTNAME = BLLConverter.GetString(row, "CCLIENTNAME"),
                    CFAMILY = BLLConverter.GetString(row, "CFAMILY"),
                    CBRANCHCODE = BLLConverter.GetString(row, "CBRANCHCODE"),
                    CSUBFAMILY = BLLConverter.GetString(row, "CSUBFAMILY"),
                    CDEALERCODE = BLLConverter.GetString(row, "CDEALERCODE"),
                    CTEAMLEADER = BLLConverter.GetString(row, "CTEAMLEADER"),
                    CINTRODUCERCODE = BLLConverter.GetString(row, "CINTRODUCERCODE"),
                    CRELATIONSHIPCODE = BLLConverter.GetString(row, "CRELATIONSHIPCODE"),
                    CMEMBERSHIPCODE = BLLConverter.GetString(row, "CMEMBERSHIPCODE"),
                    CFUTURESCLEARINGCODE = BLLConverter.GetString(row, "CFUTURESCLEARINGCODE"),
                    CNSDLCMBPID = BLLConverter.GetString(row, "CNSDLCMBPID"),
                }).ToList();
            }
            finally
            {
            }
            return rtn;
        }

        /// <summary>
        /// Returns null, not an empty list, for a table with no rows. CTERMCODE and CTERMCODE1 come
        /// from two separate columns, and every field is a string.
        /// </summary>
        private List<Model.ProductActivatedSC> FillProductActivatedListSC(DataTable sourceTable)
        {
            List<Model.ProductActivatedSC> rtn = null;
            if (sourceTable.Rows.Count == 0)
                return null;
            rtn = sourceTable.Rows.Cast<DataRow>().Select(row => new Model.ProductActivatedSC()
            {
                CCLIENTNAME = BLLConverter.GetString(row, "CCLIENTNAME"),
                CTERMCODE= BLLConverter.GetString(row, "CTERMCODE"),
                CCLIENTCODE = BLLConverter.GetString(row, "CCLIENTCODE"),
                CFAMILY = BLLConverter.GetString(row, "CFAMILY"),
                CTERMCODE1 = BLLConverter.GetString(row, "CTERMCODE1"),
                CSUBFAMILY = BLLConverter.GetString(row, "CSUBFAMILY"),
                CDEALERCODE = BLLConverter.GetString(row, "CDEALERCODE"),
                CTEAMLEADER = BLLConverter.GetString(row, "CTEAMLEADER"),
                CINTRODUCERCODE = BLLConverter.GetString(row, "CINTRODUCERCODE"),
                CRELATIONSHIPCODE = BLLConverter.GetString(row, "CRELATIONSHIPCODE"),
                CPRODUCTKEY = BLLConverter.GetString(row, "CPRODUCTKEY"),
            }).ToList();
            return rtn;
        }

        /// <summary>
        /// Maps segment mapping rows to five string fields: login, exchange code, exchange user id,
        /// exchange user info and activation. Returns null for an empty table.
        /// </summary>
        private List<Model.ClientSegmentMappingSC> FillClientSegmentMappingListSC(DataTable sourceTable)
        {
            List<Model.ClientSegmentMappingSC> rtn = null;
            if (sourceTable.Rows.Count == 0)
                return null;
            rtn = sourceTable.Rows.Cast<DataRow>().Select(row => new Model.ClientSegmentMappingSC()
            {
                CLOGINID = BLLConverter.GetString(row, "CLOGINID"),
                CEXCHCODE = BLLConverter.GetString(row, "CEXCHCODE"),
                CEXCHANGEUSERID = BLLConverter.GetString(row, "CEXCHANGEUSERID"),
                CEXCHANGEUSERINFO = BLLConverter.GetString(row, "CEXCHANGEUSERINFO"),
                CACTIVATION = BLLConverter.GetString(row, "CACTIVATION"),
            }).ToList();
            return rtn;
        }

        /// <summary>
        /// Builds parameter objects from rows: cBranchCode takes CBRANCHCODE, and both CCLIENTCODE
        /// and CFROMDEALERCODE take the CDEALERCODE column. The DataRow indexer is used directly,
        /// so both columns must exist or the lookup throws. Returns null for an empty table.
        /// </summary>
        private List<Model.ClientDealerMappingParamSC> FillClientDealerMappingParamListSC(DataTable sourceTable)
        {
            List<Model.ClientDealerMappingParamSC> rtn = null;
            if (sourceTable.Rows.Count == 0)
                return null;
            rtn = sourceTable.Rows.Cast<DataRow>().Select(row => new Model.ClientDealerMappingParamSC()
            {
                cBranchCode = bllBase.String(row["CBRANCHCODE"], true),
                CCLIENTCODE = bllBase.String(row["CDEALERCODE"], true),
                CFROMDEALERCODE = bllBase.String(row["CDEALERCODE"], true),
            }).ToList();
            return rtn;
        }

        /// <summary>
        /// Reads three columns through the DataRow indexer, each converted by bllBase.String with
        /// true as its second argument. The columns must exist, and an empty table gives null.
        /// </summary>
        private List<Model.NowDelearInfoSC> FillFoNowDealerInfoSc(DataTable sourceTable)
        {
            List<Model.NowDelearInfoSC> rtn = null;
            if (sourceTable.Rows.Count == 0)
                return null;
            rtn = sourceTable.Rows.Cast<DataRow>().Select(row => new Model.NowDelearInfoSC()
            {
                CLOGINID = bllBase.String(row["CLOGINID"], true),
                CUSERNAME = bllBase.String(row["CUSERNAME"], true),
                CBRANCHID = bllBase.String(row["CBRANCHID"], true),
            }).ToList();
            return rtn;
        }

        /// <summary>
        /// Maps the exchange-enabled rows to seven string fields read without presence checks.
        /// Returns null for an empty table.
        /// </summary>
        private List<Model.ClientExchangeMappingSC> FillClientExchangeListSC(DataTable sourceTable)
        {
            List<Model.ClientExchangeMappingSC> rtn = null;
            if (sourceTable.Rows.Count == 0)
                return null;
            rtn = sourceTable.Rows.Cast<DataRow>().Select(row => new Model.ClientExchangeMappingSC()
            {
                CCLIENTCODE = BLLConverter.GetString(row, "CCLIENTCODE"),
                CTERMCODE = BLLConverter.GetString(row, "CTERMCODE"),
                CCLIENTNAME = BLLConverter.GetString(row, "CCLIENTNAME"),
                CBRANCHCODE = BLLConverter.GetString(row, "CBRANCHCODE"),
                CDEALERCODE = BLLConverter.GetString(row, "CDEALERCODE"),
                CFAMILY = BLLConverter.GetString(row, "CFAMILY"),
                CEXCHANGE = BLLConverter.GetString(row, "CEXCHANGE"),
            }).ToList();
            return rtn;
        }

        /// <summary>
        /// Wide mapper for the client creation option. Identity, address, bank and per-segment
        /// columns are read as strings, while flag, count and permission columns such as CINDFLAG,
        /// NMAXBCAST, LOGINALLOWED and MKTDATAALLOWED go through GetInt32. The second group of
        /// GetDealerclmapping calls it without checking the row count, so an empty result arrives
        /// there as null.
        /// </summary>
        private List<Model.ModIntClientInfo> FillIntClientClicentInfoModelSc(DataTable sourceTable)
        {
            List<Model.ModIntClientInfo> rtn = null;
            if (sourceTable.Rows.Count == 0)
                return null;
            rtn = sourceTable.Rows.Cast<DataRow>().Select(row => new Model.ModIntClientInfo
            {
                CACTIVE = BLLConverter.GetString(row, "CACTIVE"),
                CINDFLAG = BLLConverter.GetInt32(row, "CINDFLAG"),
                CPASSWORD = BLLConverter.GetString(row, "CPASSWORD"),
                NRESERVED1 = BLLConverter.GetInt32(row, "NRESERVED1"),
                NMAXBCAST = BLLConverter.GetInt32(row, "NMAXBCAST"),
                CADMINGROUPCODE = BLLConverter.GetString(row, "CADMINGROUPCODE"),
                CPARTTYPE = BLLConverter.GetString(row, "CPARTTYPE"),
                CCONNMODE = BLLConverter.GetInt32(row, "CCONNMODE"),
                CCLIENTNAME = BLLConverter.GetString(row, "CCLIENTNAME"),
                BRCODE = BLLConverter.GetString(row, "BRCODE"),
                CTERMCODE = BLLConverter.GetString(row, "CTERMCODE"),
                CCTCLBRANCHCODE = BLLConverter.GetString(row, "CCTCLBRANCHCODE"),
                CCTCLIPADDRESS = BLLConverter.GetString(row, "CCTCLIPADDRESS"),
                BRANCHNAME = BLLConverter.GetString(row, "BRANCHNAME"),
                PANGIR = BLLConverter.GetString(row, "PANGIR"),
                CBANKNAME = BLLConverter.GetString(row, "CBANKNAME"),
                CBANKACCTNUMBER = BLLConverter.GetString(row, "CBANKACCTNUMBER"),
                CDATEOFBIRTH = BLLConverter.GetString(row, "CDATEOFBIRTH"),
                ADDRESS1 = BLLConverter.GetString(row, "ADDRESS1"),
                ADDRESS2 = BLLConverter.GetString(row, "ADDRESS2"),
                CITY = BLLConverter.GetString(row, "CITY"),
                PINCODE = BLLConverter.GetString(row, "PINCODE"),
                COUNTRY = BLLConverter.GetString(row, "COUNTRY"),
                CTEL1 = BLLConverter.GetString(row, "CTEL1"),
                CFAX = BLLConverter.GetString(row, "CFAX"),
                MOBILE = BLLConverter.GetString(row, "MOBILE"),
                CSTDNO = BLLConverter.GetString(row, "CSTDNO"),
                EMAIL = BLLConverter.GetString(row, "EMAIL"),
                DPID = BLLConverter.GetString(row, "DPID"),
                DPCODE = BLLConverter.GetString(row, "DPCODE"),
                COPENINGDATE = BLLConverter.GetString(row, "COPENINGDATE"),
                CPANNUMBER = BLLConverter.GetString(row, "CPANNUMBER"),
                CBSECASH = BLLConverter.GetString(row, "CBSECASH"),
                CNSECASH = BLLConverter.GetString(row, "CNSECASH"),
                CNSEFO = BLLConverter.GetString(row, "CNSEFO"),
                CBSEFO = BLLConverter.GetString(row, "CBSEFO"),
                CMCXFO = BLLConverter.GetString(row, "CMCXFO"),
                CNCDXFO = BLLConverter.GetString(row, "CNCDXFO"),
                CMCXCUR = BLLConverter.GetString(row, "CMCXCUR"),
                CNMCEFO = BLLConverter.GetString(row, "CNMCEFO"),
                CNSECURFO = BLLConverter.GetString(row, "CNSECURFO"),
                CMCXSPOT = BLLConverter.GetString(row, "CMCXSPOT"),
                CMCXSXCASH = BLLConverter.GetString(row, "CMCXSXCASH"),
                CMCXSXFO = BLLConverter.GetString(row, "CMCXSXFO"),
                CINTERNETTRADINGCLIENT = BLLConverter.GetString(row, "CINTERNETTRADINGCLIENT"),
                PARTICIPANT = BLLConverter.GetString(row, "PARTICIPANT"),
                CNSEFOPARTICIPANT = BLLConverter.GetString(row, "CNSEFOPARTICIPANT"),
                FII = BLLConverter.GetString(row, "FII"),
                INSTITUTE = BLLConverter.GetString(row, "INSTITUTE"),
                WAREHOUSING = BLLConverter.GetString(row, "WAREHOUSING"),
                NNRICLIENT = BLLConverter.GetInt32(row, "NNRICLIENT"),
                LOGINALLOWED = BLLConverter.GetInt32(row, "LOGINALLOWED"),
                MKTDATAALLOWED = BLLConverter.GetInt32(row, "MKTDATAALLOWED")
            }).ToList();
            return rtn;
        }

        /// <summary>
        /// Used for PREDELIVERY. The net figure, sales and margin columns are read with GetInt32,
        /// so they arrive in the model as whole numbers. Returns null for an empty table.
        /// </summary>
        private List<Model.ModNowClientSC> FillClientinformationSc(DataTable sourceTable)
        {
            List<Model.ModNowClientSC> rtn = null;
            if (sourceTable.Rows.Count == 0)
                return null;
            rtn = sourceTable.Rows.Cast<DataRow>().Select(row => new Model.ModNowClientSC()
            {
                CCLIENTCODE = BLLConverter.GetString(row, "CCLIENTCODE"),
                NPRODUCTCODE = BLLConverter.GetInt32(row, "NPRODUCTCODE"),
                CCLIENTNAME = BLLConverter.GetString(row, "CCLIENTNAME"),
                CFAMILY = BLLConverter.GetString(row, "CFAMILY"),
                CTERMCODE = BLLConverter.GetString(row, "CTERMCODE"),
                CSUBFAMILY = BLLConverter.GetString(row, "CSUBFAMILY"),
                CDEALERCODE = BLLConverter.GetString(row, "CDEALERCODE"),
                CTEAMLEADER = BLLConverter.GetString(row, "CTEAMLEADER"),
                CINTRODUCERCODE = BLLConverter.GetString(row, "CINTRODUCERCODE"),
                CRELATIONSHIPCODE = BLLConverter.GetString(row, "CRELATIONSHIPCODE"),
                NNETFIGURE = BLLConverter.GetInt32(row, "NNETFIGURE"),
                NOSSALES = BLLConverter.GetInt32(row, "NOSSALES"),
                NTRADINGNETFIGURE = BLLConverter.GetInt32(row, "NTRADINGNETFIGURE"),
                NFOMARGINNETFIGURE = BLLConverter.GetInt32(row, "NFOMARGINNETFIGURE"),
                NCASHMARGINNETFIGURE = BLLConverter.GetInt32(row, "NCASHMARGINNETFIGURE"),
                CASIANSEGMENTACCOUNT = BLLConverter.GetString(row, "CASIANSEGMENTACCOUNT"),
            }).ToList();
            return rtn;
        }
        /// <summary>
        /// Maps the dealer master export rows. The first block of fields checks each column and
        /// reads it with bllBase.String or bllBase.Int32, defaulting to empty or 0. The rest go
        /// through BLLConverter with no check. Response is the column getFTDelMastExport adds when
        /// tnFTAPi is 1. An empty table gives an empty list.
        /// </summary>
        private static List<Model.FTDelMastEntity> FillGetFTDelMasterSc(DataTable sourceTable)
        {
            List<Model.FTDelMastEntity> rtn = null;
            try
            {
                rtn = sourceTable.Rows.Cast<DataRow>().Select(row => new Model.FTDelMastEntity()
                {
                    CTERMCODE = sourceTable.Columns.Contains("CTERMCODE") ? bllBase.String(row["CTERMCODE"], true) : string.Empty,
                    CCLIENTNAME = sourceTable.Columns.Contains("CCLIENTNAME") ? bllBase.String(row["CCLIENTNAME"], true) : string.Empty,

                    CINSTITUTE = sourceTable.Columns.Contains("CINSTITUTE") ? bllBase.String(row["CINSTITUTE"], true) : string.Empty,
                    CFII = sourceTable.Columns.Contains("CFII") ? bllBase.String(row["CFII"], true) : string.Empty,
                    CWAREHOUSING = sourceTable.Columns.Contains("CWAREHOUSING") ? bllBase.String(row["CWAREHOUSING"], true) : string.Empty,
                    CINTERNETTRADINGCLIENT = sourceTable.Columns.Contains("CINTERNETTRADINGCLIENT") ? bllBase.String(row["CINTERNETTRADINGCLIENT"], true) : string.Empty,
                    CFRONTCODE = sourceTable.Columns.Contains("CFRONTCODE") ? bllBase.String(row["CFRONTCODE"], true) : string.Empty,
                    CFOFRONTCODE = sourceTable.Columns.Contains("CFOFRONTCODE") ? bllBase.String(row["CFOFRONTCODE"], true) : string.Empty,
                    CCURFOFRONTCODE = sourceTable.Columns.Contains("CCURFOFRONTCODE") ? bllBase.String(row["CCURFOFRONTCODE"], true) : string.Empty,

                    CCTCLBRANCHCODE = sourceTable.Columns.Contains("CCTCLBRANCHCODE") ? bllBase.String(row["CCTCLBRANCHCODE"], true) : string.Empty,
                    CCTCLIPADDRESS = sourceTable.Columns.Contains("CCTCLIPADDRESS") ? bllBase.String(row["CCTCLIPADDRESS"], true) : string.Empty,
                    NCLIENTTYPE = sourceTable.Columns.Contains("NCLIENTTYPE") ? bllBase.Int32(row["NCLIENTTYPE"]) : 0,
                    CCLIENTGROUPCODE = sourceTable.Columns.Contains("CCLIENTGROUPCODE") ? bllBase.String(row["CCLIENTGROUPCODE"], true) : string.Empty,

                    CACCOUNTID = BLLConverter.GetString(row, "CACCOUNTID"),
                    CACCOUNTNAME = BLLConverter.GetString(row, "CACCOUNTNAME"),
                    CCLIENTCODE = BLLConverter.GetString(row, "CCLIENTCODE"),
                    CFAMILYCODE = BLLConverter.GetString(row, "CFAMILYCODE"),

                    CBRANCHID = BLLConverter.GetString(row, "CBRANCHID"),
                    CDEALERID = BLLConverter.GetString(row, "CDEALERID"),
                    CCLIENTADDRESS = BLLConverter.GetString(row, "CCLIENTADDRESS"),
                    CCLIENTCORRADDRESS = BLLConverter.GetString(row, "CCLIENTCORRADDRESS"),
                    CRESPHONENO = BLLConverter.GetString(row, "CRESPHONENO"),
                    CTELEPHONE = BLLConverter.GetString(row, "CTELEPHONE"),

                    CEMAILID = BLLConverter.GetString(row, "CEMAILID"),
                    CDPID = BLLConverter.GetString(row, "CDPID"),
                    CDPCODE = BLLConverter.GetString(row, "CDPCODE"),
                    CPOWEROFATTORNEY = BLLConverter.GetString(row, "CPOWEROFATTORNEY"),
                    CEXCHANGE = BLLConverter.GetString(row, "CEXCHANGE"),
                    CCITY = BLLConverter.GetString(row, "CCITY"),
                    CSTATE = BLLConverter.GetString(row, "CSTATE"),
                    CGENDER = BLLConverter.GetString(row, "CGENDER"),
                    CPANNO = BLLConverter.GetString(row, "CPANNO"),
                    CBRCODE = BLLConverter.GetString(row, "CBRCODE"),
                    DDATEOFBIRTH = BLLConverter.GetString(row, "DDATEOFBIRTH"),

                    NLEDNETFIGURE = BLLConverter.GetDouble(row, "NLEDNETFIGURE"),
                    NFOMARGINNETFITURE = BLLConverter.GetDouble(row, "NFOMARGINNETFITURE"),
                    NCASHMARGINNETFIGURE = BLLConverter.GetDouble(row, "NCASHMARGINNETFIGURE"),
                    NOSSALES = BLLConverter.GetDouble(row, "NOSSALES"),
                    NPOASTOCKS = BLLConverter.GetDouble(row, "NPOASTOCKS"),
                    Response = BLLConverter.GetString(row, "Response"),
                }).ToList();
            }
            finally
            {
            }
            return rtn;
        }
        /// <summary>
        /// Shared by getBTSTDetails and the CLIENT_INFORMATION options. Every field is guarded by
        /// Columns.Contains, so a missing column yields empty or 0, and DDTOFTRAN falls back to
        /// DateTime.Now. The date is formatted dd/MM/yyyy, where "/" becomes the current culture's
        /// date separator. Quantities, values and market rate go through bllBase.Int32; balance and
        /// limit columns go through GetDouble.
        /// </summary>
        private static List<Model.BTSTDetailsSC> FillBtstDetailsListSC(DataTable sourceTable)
        {
            List<Model.BTSTDetailsSC> rtn = null;
            try
            {
                rtn = sourceTable.Rows.Cast<DataRow>().Select(row => new Model.BTSTDetailsSC()
                {
                    CCLIENTCODE = sourceTable.Columns.Contains("CCLIENTCODE") ? bllBase.String(row["CCLIENTCODE"], true) : string.Empty,
                    CCLIENTNAME = sourceTable.Columns.Contains("CCLIENTNAME") ? bllBase.String(row["CCLIENTNAME"], true) : string.Empty,
                    CTERMCODE = sourceTable.Columns.Contains("CTERMCODE") ? bllBase.String(row["CTERMCODE"], true) : string.Empty,
                    CFAMILY = sourceTable.Columns.Contains("CFAMILY") ? bllBase.String(row["CFAMILY"], true) : string.Empty,
                    CSUBCODE = sourceTable.Columns.Contains("CSUBCODE") ? bllBase.String(row["CSUBCODE"], true) : string.Empty,
                    CBRANCHCODE = sourceTable.Columns.Contains("CBRANCHCODE") ? bllBase.String(row["CBRANCHCODE"], true) : string.Empty,
                    CSUBFAMILY = sourceTable.Columns.Contains("CSUBFAMILY") ? bllBase.String(row["CSUBFAMILY"], true) : string.Empty,
                    CDEALERCODE = sourceTable.Columns.Contains("CDEALERCODE") ? bllBase.String(row["CDEALERCODE"], true) : string.Empty,
                    CTEAMLEADER = sourceTable.Columns.Contains("CTEAMLEADER") ? bllBase.String(row["CTEAMLEADER"], true) : string.Empty,
                    CINTRODUCERCODE = sourceTable.Columns.Contains("CINTRODUCERCODE") ? bllBase.String(row["CINTRODUCERCODE"], true) : string.Empty,
                    CRELATIONSHIPCODE = sourceTable.Columns.Contains("CRELATIONSHIPCODE") ? bllBase.String(row["CRELATIONSHIPCODE"], true) : string.Empty,
                    CSCRIPCODE = sourceTable.Columns.Contains("CSCRIPCODE") ? bllBase.String(row["CSCRIPCODE"], true) : string.Empty,
                    CEXCHCODE = sourceTable.Columns.Contains("CEXCHCODE") ? bllBase.String(row["CEXCHCODE"], true) : string.Empty,
                    CBOOKTYPE = sourceTable.Columns.Contains("CBOOKTYPE") ? bllBase.String(row["CBOOKTYPE"], true) : string.Empty,
                    CBOOKTYPECODE = sourceTable.Columns.Contains("CBOOKTYPECODE") ? bllBase.String(row["CBOOKTYPECODE"], true) : string.Empty,
                    NVALLAN = (sourceTable.Columns.Contains("NVALLAN") ? bllBase.Int32(row["NVALLAN"]) : 0),
                    DDTOFTRAN = (sourceTable.Columns.Contains("DDTOFTRAN") ? BLLConverter.GetDateTime(row, "DDTOFTRAN") : System.DateTime.Now).ToString("dd/MM/yyyy"),
                    CSCRIPNAME = sourceTable.Columns.Contains("CSCRIPNAME") ? bllBase.String(row["CSCRIPNAME"], true) : string.Empty,
                    CSCRIPDOWNLOADCODE = sourceTable.Columns.Contains("CSCRIPDOWNLOADCODE") ? bllBase.String(row["CSCRIPDOWNLOADCODE"], true) : string.Empty,
                    COPERATION = sourceTable.Columns.Contains("COPERATION") ? bllBase.String(row["COPERATION"], true) : string.Empty,
                    NPURCHQTY = (sourceTable.Columns.Contains("NPURCHQTY") ? bllBase.Int32(row["NPURCHQTY"]) : 0),
                    NPURCHVALUE = (sourceTable.Columns.Contains("NPURCHVALUE") ? bllBase.Int32(row["NPURCHVALUE"]) : 0),
                    NSALESQTY = (sourceTable.Columns.Contains("NSALESQTY") ? bllBase.Int32(row["NSALESQTY"]) : 0),
                    NSALESVALUE = (sourceTable.Columns.Contains("NSALESVALUE") ? bllBase.Int32(row["NSALESVALUE"]) : 0),
                    NNETQTY = (sourceTable.Columns.Contains("NNETQTY") ? bllBase.Int32(row["NNETQTY"]) : 0),
                    NNETVALUE = (sourceTable.Columns.Contains("NNETVALUE") ? bllBase.Int32(row["NNETVALUE"]) : 0),
                    NMARKETRATE = (sourceTable.Columns.Contains("NMARKETRATE") ? bllBase.Int32(row["NMARKETRATE"]) : 0),
                    CSEGMENT = sourceTable.Columns.Contains("CSEGMENT") ? BLLConverter.GetString(row, "CSEGMENT") : string.Empty,
                    CCATEGORY = sourceTable.Columns.Contains("CCATEGORY") ? BLLConverter.GetString(row, "CCATEGORY") : string.Empty,
                    NFINALBALANCE = sourceTable.Columns.Contains("NFINALBALANCE") ? BLLConverter.GetDouble(row, "NFINALBALANCE") : 0,
                    NFORTHDRCR = sourceTable.Columns.Contains("NFORTHDRCR") ? BLLConverter.GetDouble(row, "NFORTHDRCR") : 0,
                    cAlllevelcategory = sourceTable.Columns.Contains("cAlllevelcategory") ? BLLConverter.GetString(row, "cAlllevelcategory") : string.Empty,
                    cUserlevelcategory = sourceTable.Columns.Contains("cUserlevelcategory") ? BLLConverter.GetString(row, "cUserlevelcategory") : string.Empty,
                    nExposurelimit = sourceTable.Columns.Contains("nExposurelimit") ? BLLConverter.GetDouble(row, "nExposurelimit") : 0,
                    nTurnoverlimit = sourceTable.Columns.Contains("nTurnoverlimit") ? BLLConverter.GetDouble(row, "nTurnoverlimit") : 0,
                    nGrossexposurederlimit = sourceTable.Columns.Contains("nGrossexposurederlimit") ? BLLConverter.GetDouble(row, "nGrossexposurederlimit") : 0,
                    nCombinedlimit = sourceTable.Columns.Contains("nCombinedlimit") ? BLLConverter.GetDouble(row, "nCombinedlimit") : 0,
                }).ToList();
            }
            finally
            {
            }
            return rtn;
        }


        /// <summary>
        /// Reduced mapper for SPOTDELIVERY_NSDL. It fills only the client code, name, term code,
        /// sub code and branch code of BTSTDetailsSC, each guarded by a column check. All other
        /// fields keep their model defaults.
        /// </summary>
        private static List<Model.BTSTDetailsSC> FillClientSegmentR_MModelClassListSC(DataTable sourceTable)
        {
            List<Model.BTSTDetailsSC> rtn = null;
            try
            {
                rtn = sourceTable.Rows.Cast<DataRow>().Select(row => new Model.BTSTDetailsSC()
                {
                    CCLIENTCODE = sourceTable.Columns.Contains("CCLIENTCODE") ? bllBase.String(row["CCLIENTCODE"], true) : string.Empty,
                    CCLIENTNAME = sourceTable.Columns.Contains("CCLIENTNAME") ? bllBase.String(row["CCLIENTNAME"], true) : string.Empty,
                    CTERMCODE = sourceTable.Columns.Contains("CTERMCODE") ? bllBase.String(row["CTERMCODE"], true) : string.Empty,
                    CSUBCODE = sourceTable.Columns.Contains("CSUBCODE") ? bllBase.String(row["CSUBCODE"], true) : string.Empty,
                    CBRANCHCODE = sourceTable.Columns.Contains("CBRANCHCODE") ? bllBase.String(row["CBRANCHCODE"], true) : string.Empty,
                }).ToList();
            }
            finally
            {
            }
            return rtn;
        }

        /// <summary>
        /// Used by the client information mapping options, the two-string option and one option of
        /// the second group. Fallbacks: CBRANCHID to BRANCHID, CCLIENTADDRESS to CCTCLIPADDRESS,
        /// CBRCODE to CBRANCHCODE, and CCLIENTADDRESS1 to CCTCLIPADDRESS1. DDATEOFBIRTH falls back
        /// to DateTime.Now formatted dd/MM/yyyy. CUSERACCESSTYPE is read without a check. Returns
        /// null for an empty table.
        /// </summary>
        private List<Model.ClientInformationMappingSC> FillClientInformationMappingModelSc(DataTable sourceTable)
        {
            List<Model.ClientInformationMappingSC> rtn = null;
            if (sourceTable.Rows.Count == 0)
                return null;
            // The chained conditional operators group right to left, so the first of the two
            // column names that exists wins, and empty is used only when neither is present.
            rtn = sourceTable.Rows.Cast<DataRow>().Select(row => new Model.ClientInformationMappingSC()
            {
                CACCOUNTID = sourceTable.Columns.Contains("CACCOUNTID") ? BLLConverter.GetString(row, "CACCOUNTID") : string.Empty,
                CACCOUNTNAME = sourceTable.Columns.Contains("CACCOUNTNAME") ? BLLConverter.GetString(row, "CACCOUNTNAME") : string.Empty,
                CCLIENTCODE = sourceTable.Columns.Contains("CCLIENTCODE") ? BLLConverter.GetString(row, "CCLIENTCODE") : string.Empty,
                CBRANCHID = sourceTable.Columns.Contains("CBRANCHID") ? BLLConverter.GetString(row, "CBRANCHID") : sourceTable.Columns.Contains("BRANCHID") ? BLLConverter.GetString(row, "BRANCHID") : string.Empty,
                CDEALERID = sourceTable.Columns.Contains("CDEALERID") ? BLLConverter.GetString(row, "CDEALERID") : string.Empty,
                CCLIENTADDRESS = sourceTable.Columns.Contains("CCLIENTADDRESS") ? BLLConverter.GetString(row, "CCLIENTADDRESS") : sourceTable.Columns.Contains("CCTCLIPADDRESS") ? BLLConverter.GetString(row, "CCTCLIPADDRESS") : string.Empty,
                CRESPHONENO = sourceTable.Columns.Contains("CRESPHONENO") ? BLLConverter.GetString(row, "CRESPHONENO") : string.Empty,
                CEMAILID = sourceTable.Columns.Contains("CEMAILID") ? BLLConverter.GetString(row, "CEMAILID") : string.Empty,
                CDPID1 = sourceTable.Columns.Contains("CDPID1") ? BLLConverter.GetString(row, "CDPID1") : string.Empty,
                CEXCHANGE = sourceTable.Columns.Contains("CEXCHANGE") ? BLLConverter.GetString(row, "CEXCHANGE") : string.Empty,
                CSTATE = sourceTable.Columns.Contains("CSTATE") ? BLLConverter.GetString(row, "CSTATE") : string.Empty,
                CDPID2 = sourceTable.Columns.Contains("CDPID2") ? BLLConverter.GetString(row, "CDPID2") : string.Empty,
                CDPID3 = sourceTable.Columns.Contains("CDPID3") ? BLLConverter.GetString(row, "CDPID3") : string.Empty,
                CBANKACCTNO = sourceTable.Columns.Contains("CBANKACCTNO") ? BLLConverter.GetString(row, "CBANKACCTNO") : string.Empty,
                CMICRNO = sourceTable.Columns.Contains("CMICRNO") ? BLLConverter.GetString(row, "CMICRNO") : string.Empty,
                CBANKNAME = sourceTable.Columns.Contains("CBANKNAME") ? BLLConverter.GetString(row, "CBANKNAME") : string.Empty,
                CBANKADDRESS = sourceTable.Columns.Contains("CBANKADDRESS") ? BLLConverter.GetString(row, "CBANKADDRESS") : string.Empty,
                CPANNO = sourceTable.Columns.Contains("CPANNO") ? BLLConverter.GetString(row, "CPANNO") : string.Empty,
                CCLSTATUS = sourceTable.Columns.Contains("CCLSTATUS") ? BLLConverter.GetString(row, "CCLSTATUS") : string.Empty,
                CCLIENTCATEGORY = sourceTable.Columns.Contains("CCLIENTCATEGORY") ? BLLConverter.GetString(row, "CCLIENTCATEGORY") : string.Empty,
                CPOACATEGORYCODE = sourceTable.Columns.Contains("CPOACATEGORYCODE") ? BLLConverter.GetString(row, "CPOACATEGORYCODE") : string.Empty,
                CCLIENTCODE1 = sourceTable.Columns.Contains("CCLIENTCODE1") ? BLLConverter.GetString(row, "CCLIENTCODE1") : string.Empty,
                CDEPOSITORY = sourceTable.Columns.Contains("CDEPOSITORY") ? BLLConverter.GetString(row, "CDEPOSITORY") : string.Empty,
                CBRCODE = sourceTable.Columns.Contains("CBRCODE") ? BLLConverter.GetString(row, "CBRCODE") : sourceTable.Columns.Contains("CBRANCHCODE") ? BLLConverter.GetString(row, "CBRANCHCODE") : string.Empty,
                DDATEOFBIRTH = (sourceTable.Columns.Contains("DDATEOFBIRTH") ? BLLConverter.GetDateTime(row, "DDATEOFBIRTH") : System.DateTime.Now).ToString("dd/MM/yyyy"),
                CXUSERDEFINED1 = sourceTable.Columns.Contains("CXUSERDEFINED1") ? BLLConverter.GetString(row, "CXUSERDEFINED1") : string.Empty,
                CXUSERDEFINED2 = sourceTable.Columns.Contains("CXUSERDEFINED2") ? BLLConverter.GetString(row, "CXUSERDEFINED2") : string.Empty,
                CXUSERDEFINED3 = sourceTable.Columns.Contains("CXUSERDEFINED3") ? BLLConverter.GetString(row, "CXUSERDEFINED3") : string.Empty,
                CXUSERDEFINED4 = sourceTable.Columns.Contains("CXUSERDEFINED4") ? BLLConverter.GetString(row, "CXUSERDEFINED4") : string.Empty,
                CXUSERDEFINED5 = sourceTable.Columns.Contains("CXUSERDEFINED5") ? BLLConverter.GetString(row, "CXUSERDEFINED5") : string.Empty,
                CXUSERDEFINED6 = sourceTable.Columns.Contains("CXUSERDEFINED6") ? BLLConverter.GetString(row, "CXUSERDEFINED6") : string.Empty,
                CXUSERDEFINED7 = sourceTable.Columns.Contains("CXUSERDEFINED7") ? BLLConverter.GetString(row, "CXUSERDEFINED7") : string.Empty,
                CBANKCODE1 = sourceTable.Columns.Contains("CBANKCODE1") ? BLLConverter.GetString(row, "CBANKCODE1") : string.Empty,
                CBANKACCOUNTNUMBER1 = sourceTable.Columns.Contains("CBANKACCOUNTNUMBER1") ? BLLConverter.GetString(row, "CBANKACCOUNTNUMBER1") : string.Empty,
                CBANKADDRESS1 = sourceTable.Columns.Contains("CBANKADDRESS1") ? BLLConverter.GetString(row, "CBANKADDRESS1") : string.Empty,
                CBANKCODE2 = sourceTable.Columns.Contains("CBANKCODE2") ? BLLConverter.GetString(row, "CBANKCODE2") : string.Empty,
                CBANKNAME2 = sourceTable.Columns.Contains("CBANKNAME2") ? BLLConverter.GetString(row, "CBANKNAME2") : string.Empty,
                CBANKACCOUNTNUMBER2 = sourceTable.Columns.Contains("CBANKACCOUNTNUMBER2") ? BLLConverter.GetString(row, "CBANKACCOUNTNUMBER2") : string.Empty,
                CBANKADDRESS2 = sourceTable.Columns.Contains("CBANKADDRESS2") ? BLLConverter.GetString(row, "CBANKADDRESS2") : string.Empty,
                CBANKCODE3 = sourceTable.Columns.Contains("CBANKCODE3") ? BLLConverter.GetString(row, "CBANKCODE3") : string.Empty,
                CBANKNAME3 = sourceTable.Columns.Contains("CBANKNAME3") ? BLLConverter.GetString(row, "CBANKNAME3") : string.Empty,
                CBANKACCOUNTNUMBER3 = sourceTable.Columns.Contains("CBANKACCOUNTNUMBER3") ? BLLConverter.GetString(row, "CBANKACCOUNTNUMBER3") : string.Empty,
                CBANKADDRESS3 = sourceTable.Columns.Contains("CBANKADDRESS3") ? BLLConverter.GetString(row, "CBANKADDRESS3") : string.Empty,
                CCLIENTTYPE = sourceTable.Columns.Contains("CCLIENTTYPE") ? BLLConverter.GetString(row, "CCLIENTTYPE") : string.Empty,
                CUCCSERVICEREQUIRED = sourceTable.Columns.Contains("CUCCSERVICEREQUIRED") ? BLLConverter.GetString(row, "CUCCSERVICEREQUIRED") : string.Empty,
                CFAMILYCODE = sourceTable.Columns.Contains("CFAMILYCODE") ? BLLConverter.GetString(row, "CFAMILYCODE") : string.Empty,
                CTERMCODE = sourceTable.Columns.Contains("CTERMCODE") ? BLLConverter.GetString(row, "CTERMCODE") : string.Empty,
                CACCOUNTNAMECACCOUNTID = sourceTable.Columns.Contains("CACCOUNTNAMECACCOUNTID") ? BLLConverter.GetString(row, "CACCOUNTNAMECACCOUNTID") : string.Empty,
                CACTIVE = sourceTable.Columns.Contains("CACTIVE") ? BLLConverter.GetString(row, "CACTIVE") : string.Empty,
                CCLIENTADDRESS1 = sourceTable.Columns.Contains("CCLIENTADDRESS1") ? BLLConverter.GetString(row, "CCLIENTADDRESS1") : sourceTable.Columns.Contains("CCTCLIPADDRESS1") ? BLLConverter.GetString(row, "CCTCLIPADDRESS1") : string.Empty,
                CCLIENTADDRESS2 = sourceTable.Columns.Contains("CCLIENTADDRESS2") ? BLLConverter.GetString(row, "CCLIENTADDRESS2") : string.Empty,
                CCLIENTCITY = sourceTable.Columns.Contains("CCLIENTCITY") ? BLLConverter.GetString(row, "CCLIENTCITY") : string.Empty,
                CCLIENTGROUP = sourceTable.Columns.Contains("CCLIENTGROUP") ? BLLConverter.GetString(row, "CCLIENTGROUP") : string.Empty,
                CPINCODE = sourceTable.Columns.Contains("CPINCODE") ? BLLConverter.GetString(row, "CPINCODE") : string.Empty,
                CTELEPHONE = sourceTable.Columns.Contains("CTELEPHONE") ? BLLConverter.GetString(row, "CTELEPHONE") : string.Empty,
                NFTEXCHANGECODE = sourceTable.Columns.Contains("NFTEXCHANGECODE") ? BLLConverter.GetInt32(row, "NFTEXCHANGECODE") : 0,
                CFIRSTNAME = sourceTable.Columns.Contains("CFIRSTNAME") ? BLLConverter.GetString(row, "CFIRSTNAME") : string.Empty,
                CSECONDNAME = sourceTable.Columns.Contains("CSECONDNAME") ? BLLConverter.GetString(row, "CSECONDNAME") : string.Empty,
                CLASTNAME = sourceTable.Columns.Contains("CLASTNAME") ? BLLConverter.GetString(row, "CLASTNAME") : string.Empty,
                NMELNORIOCODE = sourceTable.Columns.Contains("NMELNORIOCODE") ? BLLConverter.GetInt32(row, "NMELNORIOCODE") : 0,
                COUNTRY = sourceTable.Columns.Contains("COUNTRY") ? BLLConverter.GetString(row, "COUNTRY") : string.Empty,
                CUSERACCESSTYPE = BLLConverter.GetString(row, "CUSERACCESSTYPE"),
            }).ToList();
            return rtn;
        }
        #endregion
    }

}
