/*
 * Builds derivatives contract-note data, saves it as an XML file with schema, and returns either a
 * PDF print or a zipped client-master list. With no settlement list, it uses a cached
 * TR_Contract.xml when that file exists and otherwise queries the data layer, then appends the
 * common contract setup. With a settlement list, it collects each settlement's digital-contract
 * rows and contract tables and merges them. It then writes a digital data file and copies a fixed
 * set of tables into the final data set. Both paths log start and completion through
 * OptionHistory.
 */
using System;
using System.IO;
using System.Data;
using System.Collections.Generic;
using Model;
using System.IO.Compression;
using System.Security.Principal;
using System.Net.Http.Headers;


namespace BLL
{
    public partial class bllContracts : BllDisposable
    {
        /// <summary>
        /// ReportType has two roles. When _SelectedSettle is given, it must be a '~'-separated
        /// string with at least 20 fields, because indices 15 to 19 are read below. The final
        /// branch compares the whole value with "PDF" or "PdfFormat". On success, dataset and
        /// vXmlFileName hold the data set actually written and its path.
        /// </summary>
        public clsZipFile derivativescontract(string tcExchangecode, string tcBooktypecode, string tcGroupName, int tnSettlement, string tcClientfilter, DateTime tdTransactiondate, int tnPrintbouncedcontract, int tnOnlyfailures, int tnAnglselection, bool tlContbillcombine, string tcExchangeOperation, string tcScripfilter, int tnSortorder, int tnEntirecontract, double tnStartcontractno, double tnEndcontractno, int tnIgnoresubbroker, int tnIgnoreeconfirm, int tnIgnoreFamily, string tcCliinstfilter, string tcStartClientCode, string tcEndClientCode, string ReportType, List<getSettlementMaster> _SelectedSettle, int tnIgnoreinstitution, out DataSet dataset, out string vXmlFileName)
        {

            // All three helpers are disposed in the finally block, which runs on both success and
            // failure.
            DAL.dalContracts _con = new DAL.dalContracts(CurrUserObj);
            DAL.DalPrePrintedCommonContract _com = new DAL.DalPrePrintedCommonContract(CurrUserObj); //29-07-2022 for Common Contract Setup
            bllPrePrintedCommonContract bllPP = new bllPrePrintedCommonContract(CurrUserObj);
            try
            {
                // Nsecheck becomes true once any selected settlement's exchange code contains NSE
                // or NCDEX, and it stays true for later settlements. It inverts the flag passed to
                // ContdigitalclifilterTable and is passed on to DigitalDatFile.
                bool Nsecheck = false;
                string Logdataset = "Contract Generation Started";
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("Contract Print", Logdataset, 2111, "iLogic", "", "", 0, true);

                List<Model.ListContainer> oListContainer = new List<ListContainer>();
                  // Assigned before branching so the out parameter has a value on every path, even
                  // where a branch later replaces it.
                  dataset = new DataSet();
                // A null settlement list selects the single-settlement path, which uses the
                // method's own exchange, group and settlement arguments.
                if (_SelectedSettle == null)
                {
                    DataTable dt2 = new DataTable();
                    // While TR_Contract.xml exists in the download folder, the data layer is not
                    // called at all. In that case vXmlFileName is set only by the naming step
                    // after the setup table is appended.
                    if (File.Exists("" + bllBase.getDownloadPath("") + @"\TR_Contract.xml"))
                    {
                        dataset.ReadXml("" + bllBase.getDownloadPath("") + @"\TR_Contract.xml");
                    }
                    else
                    {
                        dataset = _con.derivativescontract(tcExchangecode, tcBooktypecode, tcGroupName, tnSettlement, tcClientfilter, tdTransactiondate, tnPrintbouncedcontract, tnOnlyfailures, tnAnglselection, tlContbillcombine, tcExchangeOperation, tcScripfilter, tnSortorder, tnEntirecontract, tnStartcontractno, tnEndcontractno, tnIgnoresubbroker, tnIgnoreeconfirm, tnIgnoreFamily, tcCliinstfilter, tcStartClientCode, tcEndClientCode, out vXmlFileName, true, null);
                        //29-07-2022 for Common Contract Setup
                    }
                    // OLE-class users read the common setup for their branch ID; all other users
                    // pass "N".
                    string IsOleData = "N";
                    if (CurrUserObj.OleClass) IsOleData = CurrUserObj.BranchID;


                    dt2 = _com.getCommonContractSetup(tcExchangecode, IsOleData);
                    dt2.TableName = "PrintCommonContract";
                    dataset.Tables.Add(dt2.Copy());
                    
                    // Example: exchange "NSE ", group "F" and settlement 12 give <download
                    // path>ContractNSE_F_12_<guid>.xml. The GUID keeps separate runs from sharing
                    // a file, and this name replaces any name the data layer returned.
                    vXmlFileName = string.Format("{0}Contract{1}{2}{3}{4}{5}{6}.xml", bllBase.getDownloadPath(""), tcExchangecode.Trim(), "_", tcGroupName.Trim(), "_", tnSettlement.ToString().Trim(), "_" + Guid.NewGuid().ToString());
                    // Written with its schema so that a later ReadXml restores the table and
                    // column types.
                    dataset.WriteXml(vXmlFileName, XmlWriteMode.WriteSchema);
                }
                else
                {
                    // The loop's data-layer call reassigns vXmlFileName through its out parameter,
                    // so the name returned for the last settlement is the one written at the end.
                    vXmlFileName = string.Format("{0}Contract{1}.xml", bllBase.getDownloadPath(""), bllBase.getFileName());
                    int refRemark = 1;
                    int refZeroCont = 0;
                    string tcTransCustomFileName = string.Empty;
                    // Fields 15 to 19 are used: 15 is an optional output folder, 16 the PDF
                    // password, and 17 to 19 are numeric options. Convert.ToInt16 throws if any of
                    // fields 17 to 19 is not a number.
                    String[] parts = ReportType.Split('~');
                    string tcpdfpwd = parts[16];
                    int refprintdatedays = Convert.ToInt16(parts[17]);
                    int refpanmask = Convert.ToInt16(parts[18]);
                    int refShowHsnCode = Convert.ToInt16(parts[19]);
                    string _path = parts[15];
                    string tcpath = string.Empty;
                    string _vpath = bllBase.getDownloadPath("");
                    // A non-blank folder from field 15 replaces the download path for the
                    // digital-contract output.
                    if (!string.IsNullOrWhiteSpace(_path))
                        _vpath = _path;


                    DataTable dt = new DataTable();
                    DataSet finaldts = new DataSet();
                    // ifinalds marks the first settlement, whose tables are copied in as they are;
                    // tables from later settlements are merged into them.
                    bool ifinalds = true;
                    int rcount = 0;
                    foreach (Model.getSettlementMaster enm in _SelectedSettle)
                    {
                        if (enm.EXCHCODE.Contains("NSE") || enm.EXCHCODE.Contains("NCDEX")) Nsecheck = true;

                        DataTable dt4 = new DataTable();
                        // Both filter strings come from the current settlement's exchange, group
                        // and VALLAN values. They are passed to the digital-contract query as its
                        // start and end filters.
                        String sStartDateFilter = string.Format("SETTNO = '{0}' and GROUPCODE = '{1}' and VALLAN ='{2}'", enm.EXCHCODE, enm.GROUPCODE, enm.VALLAN);
                        String sEndDateFilter = string.Format("EXCHCODE = '{0}' and GROUPCODE = '{1}' and VALLAN ='{2}'", enm.EXCHCODE, enm.GROUPCODE, enm.VALLAN);

                        // A new data-layer object is created for each call in the loop.
                        _con = new DAL.dalContracts(CurrUserObj);
                        dt4 = _con.ContdigitalclifilterTable(tdTransactiondate, refRemark, refZeroCont, tcClientfilter, tcTransCustomFileName,
                                    tcpdfpwd, _vpath, refprintdatedays, refpanmask, sStartDateFilter,
                                    sEndDateFilter, tnIgnoreeconfirm, tnIgnoreFamily, refShowHsnCode,
                                    tnEntirecontract, tnStartcontractno, tnEndcontractno, tcpath, tnIgnoresubbroker, _vpath, "",0, tnIgnoreinstitution
                                    , !Nsecheck,0,0,0);
                        // Rows from every settlement accumulate in dt. DataTable.Merge adds the
                        // incoming columns when dt has none yet.
                        if (dt4 != null)
                            dt.Merge(dt4);

                        _con = new DAL.dalContracts(CurrUserObj);
                        DataSet dts = _con.derivativescontract(enm.EXCHCODE, enm.GROUPCODE, enm.GROUPNAME, Convert.ToInt32(enm.VALLAN), tcClientfilter, tdTransactiondate, tnPrintbouncedcontract, tnOnlyfailures, tnAnglselection, tlContbillcombine, tcExchangeOperation, tcScripfilter, tnSortorder, tnEntirecontract, tnStartcontractno, tnEndcontractno, tnIgnoresubbroker, tnIgnoreeconfirm, tnIgnoreFamily, tcCliinstfilter, tcStartClientCode, tcEndClientCode, out vXmlFileName, true, null);

                        int dscount = 0;
                        // Tables are matched by position. Every settlement's result must therefore
                        // contain the same tables in the same order, and a later result with more
                        // tables than the first would index past the end of finaldts.
                        foreach (DataTable dtr in dts.Tables)
                        {
                            if (ifinalds)
                            {
                                finaldts.Tables.Add(dtr.Copy());
                            }
                            else
                            {
                                finaldts.Tables[dscount].Merge(dtr);
                            }
                            dscount++;
                        }
                        ifinalds = false;
                    }
                    if (dt != null)
                    {
                        // The digital file is a GUID-named TR_ text file in the download folder.
                        // If an output folder is given, it is created first when missing.
                        string tDestFile_v = "" + bllBase.getDownloadPath("") + @"\TR_" + Guid.NewGuid().ToString() + ".txt";
                        if (!string.IsNullOrWhiteSpace(_vpath))
                        {
                            if (!Directory.Exists(_vpath)) Directory.CreateDirectory(_vpath);
                        }
                        DigitalDatFile(dt, tDestFile_v, Nsecheck);
                        // A copy goes to the field-15 folder unless a file with that name already
                        // exists there. The file name is appended directly, so the folder value
                        // must end with a path separator.
                        if (!string.IsNullOrWhiteSpace(_path) && !File.Exists(_path + Path.GetFileName(tDestFile_v)))
                            if (File.Exists(tDestFile_v))
                                File.Copy(tDestFile_v, _path + Path.GetFileName(tDestFile_v), true);
                    }

                    // Reading finaldts.Tables[0] requires at least one selected settlement.
                    // ToTable(true, ...) keeps one row for each distinct combination of the listed
                    // header, layout and font columns.
                    var distDT = new DataView(finaldts.Tables[0]);
                    DataTable furtherconntents = distDT.ToTable(true, "Settno", "broker_Code", "SEBI_REGN_NO_BROK", "surname", "clienttype", "BBRANCH", "branch_name", "display_name", "Conttype", "conttypedesc", "Short_Desc", "headerName1", "headerName2", "headerName3", "headername4", "headername5", "headername6", "headname7", "headname8", "headname9", "headname10", "headname11", "headname12", "headname13", "headname14", "headname15", "headname16", "headname17", "headname18", "headname19", "fieldvalue1", "fieldvalue2", "fieldvalue3", "fieldvalue4", "fieldvalue5", "fieldvalue6", "fieldvalue7", "fieldvalue8", "fieldvalue9", "fieldvalue10", "fieldvalue11", "fieldvalue12", "fieldvalue13", "fieldvalue14", "fieldvalue15", "fieldvalue16", "fieldvalue17", "fieldvalue18", "fieldvalue19", "tcol1", "tcol2", "tcol3", "tcol4", "tcol5", "tcol6", "fontSize1", "fontSize2", "fontSize3", "fontSize4", "fontSize5", "fontSize6", "fontname1", "fontname2", "fontname3", "fontname4", "fontname5", "fontname6", "italic1", "italic2", "italic3", "italic4", "italic5", "italic6", "Bold1", "Bold2", "Bold3", "Bold4", "Bold5", "Bold6", "UnderLine1", "UnderLine2", "UnderLine3", "UnderLine4", "UnderLine5", "UnderLine6", "col2", "col3", "col4", "col5", "col6");


                    // tblname starts with the distinct table, so that table becomes Tables[0],
                    // which is read later as the client master. Each named table copied after it
                    // must exist in the merged set, or the Copy call fails.
                    DataSet tblname = new DataSet();
                        tblname.Tables.Add(furtherconntents);

                    tblname.Tables.Add(finaldts.Tables["AddessTable"].Copy());
                    tblname.Tables.Add(finaldts.Tables["BrokerMaster"].Copy());
                    tblname.Tables.Add(finaldts.Tables["ContractMaster"].Copy());
                    tblname.Tables.Add(finaldts.Tables["DPDetails"].Copy());
                    tblname.Tables.Add(finaldts.Tables["ExchangeClearing"].Copy());
                    tblname.Tables.Add(finaldts.Tables["HSNCodeMster"].Copy());
                    tblname.Tables.Add(finaldts.Tables["SettelementMaster"].Copy());
                    tblname.Tables.Add(finaldts.Tables["TransChar"].Copy());
                    tblname.Tables.Add(finaldts.Tables["Scrip_Master"].Copy());
                    // Uses the method's tcExchangecode rather than the per-settlement codes, with
                    // the same branch rule as the single-settlement path.
                    DataTable dtCommon = _com.getCommonContractSetup(tcExchangecode, CurrUserObj.OleClass ? CurrUserObj.BranchID : "N");
                    dtCommon.TableName = "PrintCommonContract";
                    tblname.Tables.Add(dtCommon.Copy()); //29-07-2022 for Common Contract Setup
                    tblname.Tables.Add(finaldts.Tables["FORWARDFINAL"].Copy());
                    tblname.Tables.Add(finaldts.Tables["SBTable"].Copy());
                    tblname.Tables.Add(finaldts.Tables["RGESTA_N_CM"].Copy());
                    tblname.Tables.Add(finaldts.Tables["RGESTA_N_CR"].Copy());

                    dataset = tblname;
                    dataset.WriteXml(vXmlFileName, XmlWriteMode.WriteSchema);
                }

                // On both paths, Tables[0] supplies the client master list that forms the zipped
                // non-PDF result.
                List<Model.getContractClientMaster> tfurtherEntity = FillContractClientMasterListSC(dataset.Tables[0]);
                oListContainer = Compressor.AddCollection(new byte[][] { Compressor.ExeByte<List<Model.getContractClientMaster>>(tfurtherEntity, "Entity") });

                Logdataset = "Contract Generation Completed";
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("Contract Print", Logdataset, 2111, "iLogic", "", "", 0, true);
                
                // Only the NCD and MCD exchange codes have a PDF printer here. Any other exchange
                // code with a PDF report type ends in the exception below.
                if (ReportType == "PDF" || ReportType == "PdfFormat")
                {
                    string ecommerce = "N";
                    if (CurrUserObj.OleClass) ecommerce = CurrUserObj.BranchID;

                    if (tcExchangecode == "NCD")
                        return bllPP.getContractNCDXDOSPrint(tcExchangecode, ecommerce, dataset, ReportType,1);
                    else if (tcExchangecode == "MCD")
                        return bllPP.getContractMCXDOSPrint(tcExchangecode, ecommerce, dataset, ReportType,1);

                    throw new Exception("Pdf Print Creation.");
                }
                else
                {
                    // The compressed container holds only the client master list, serialized under
                    // the name "Entity".
                    return Compressor.Execute<List<Model.ListContainer>>(oListContainer, true);
                }

            }
            catch (Exception err_Access)
            {
                throw err_Access;
            }
            finally 
            {
                _con.Dispose();
                _con = null;
                _com.Dispose();
                _com = null;
                bllPP.Dispose();
                bllPP = null;
            }
        }

    }
}
