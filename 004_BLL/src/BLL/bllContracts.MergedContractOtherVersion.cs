/*
 * Produces merged contract notes across cash and derivatives settlements. It returns either a
 * DOS-style print or a zipped client master list, and reports its side files through out
 * parameters. The client filter may first be expanded from a compressed file, and the first
 * exchange's common contract setup is loaded. With ExchangeWiseCont set to 1, the filters are
 * split and each exchange is queried and serialized separately. Otherwise one query, or a cached
 * Contract.xml, feeds parallel per-contract generation. Both paths then add the annexure, filter
 * the compositions, write a finance balance file and write the final contract XML.
 */
using DAL;
using Model;
using Model.MainReport;
using Serialization;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Web.Script.Serialization;



namespace BLL
{
    public partial class bllContracts : BllDisposable
    {
        /// <summary>  This methos is used to load merged contract </summary>
        public Model.clsZipFile MergedContract(
          string tcCashsettlementfilter
        , string tcFosettlementfilter
        , string tcSettlementfilter
        , string tcLedgerfilter
        , string tcDigitalfilter
        , string tcContractFilter
        , string tcBillChargesFilter
        , string tcClientfilter
        , string tcExchangefilter
        , DateTime tdTransactiondate
        , int tnPrintbouncedcontract
        , int tnOnlyfailures
        , int tnAnglselection
        , bool tlContbillcombine
        , string tcExchangeOperation
        , string tcScripfilter
        , int tnSortorder
        , int tnEntirecontract
        , double tnStartcontractno
        , double tnEndcontractno
        , int tnIgnoresubbroker
        , int tnIgnoreeconfirm
        , int tnIgnoreFamily
       , string tcCliinstfilter
        , int tnIgnoreinstitution
        , string tcStartClientCode
        , string tcEndClientCode
        , string tcDeliverystatus
        , int tnPrintatHo
        , out DataSet dataset
        , out string vXmlFileName
        , out List<string> VFilePaths
        , out string VOpenPosFile
        , bool tblasttradedt
        , out string vFinanceBalFileName
        , int tnClubbedmastersettings
       , string tcStartclientname
        , string tcEndclientname
        , string ReportType = ""
         , string ReportLocation = ""
        ,string tcDigitalprovider=""
        , int ExchangeWiseCont = 0
        , string OptionType = ""
        , int tnNoofCopies = 0
        , int tnGSTContract = 0
        , string tcBuysellindicator = ""
        , int tnSegment = 0
        , int tnEnableclearcorp = 0
        , int tnExcludeGstclients = 0
        , int tnOnlyQrcodeclients = 0
        , int CommMergeContract = 0///merge commodity
        , int tnFastMethode = 0
        , bool MessageFlag = true
        , bool ReturnDS = false
        , bool lbNoDetails =true
        , int tnClearingmethod = 0
        , int tnPrintAnnx = 0
        , int tnPrintsummary = 0 
        , int tnOnlycommodityclients = 0
        , string SelectionCriteria = "")
        {
            #region set private vaRxables
            // Working copies of the parameters, used by the digital-contract calls, including the
            // one made inside the background worker delegate, and by the steps after the main
            // query.
            int iAnglselection = tnAnglselection;
            string verOptionType = OptionType;
            string verReportLocation = ReportLocation;
            DateTime ldtTransactiondate = tdTransactiondate;
            string p_sClientFilter = tcClientfilter;
            string p_DigitalProvider = tcDigitalprovider;
            int verPrintbouncedcontract = tnPrintbouncedcontract;
            int veriExchangePrint = tnOnlyfailures;


            // These keep the caller's cash and FO settlement filters. The exchange-wise branch
            // overwrites the parameters themselves, but the single-query digital call needs the
            // original values.
            string p_sSettlementfilterCash = tcCashsettlementfilter;
            string p_sSettlementfilterFO = tcFosettlementfilter;
            int iIgnoreeconfirm = tnIgnoreeconfirm;
            int iIgnoreFamily = tnIgnoreFamily;
            int iEntirecontract = tnEntirecontract;
            double p_nStartcontractno = tnStartcontractno;
            double p_nEndcontractno = tnEndcontractno;
            string p_sContractFilter = tcContractFilter;
            int p_nIgnoresubbroker = tnIgnoresubbroker;
            int p_nIgnoreinstitution = tnIgnoreinstitution;
            int ponlyQRcodeclients = tnOnlyQrcodeclients;
            int onlyCommoditycodeclients = tnOnlycommodityclients;
            int CommMergeContracts = CommMergeContract;
            int p_nSegment = tnSegment;
            // cur is captured by the per-contract tasks so that they call createindividualContract
            // on this instance.
            var cur = this;
            string p_sReportType = ReportType;
            #endregion
            #region add to Class

            int enableClearCorp = tnEnableclearcorp;
            int iClearingmethod = tnClearingmethod;
            string p_SelectionCriteria = SelectionCriteria;
            #endregion
            // All four helpers are disposed in the finally block. The result lists below collect
            // data for the output files and are also cleared there.
            DAL.dalContracts dalC = new DAL.dalContracts(CurrUserObj);
            DAL.dalClientInformation dalCL = new DAL.dalClientInformation(CurrUserObj);
            DAL.DalPrePrintedCommonContract dalPPCC = new DAL.DalPrePrintedCommonContract(CurrUserObj);
            BLL.bllPrePrintedCommonContract bllPPCC = new BLL.bllPrePrintedCommonContract(CurrUserObj);
            List<Model.getContractClientMaster> goclientContractmaster = new List<Model.getContractClientMaster>();
            List<Model.MainReport.CpmmonContractEntity> goContractList = new List<Model.MainReport.CpmmonContractEntity>();
            List<Model.MainReport.CpOpenPosition> gOpenposition = new List<Model.MainReport.CpOpenPosition>();
            List<Model.MainReport.CpFinanceBalance> gFinanceBal = new List<Model.MainReport.CpFinanceBalance>();
            List<Model.MainReport.CpmmonContractAnnexure> goContractAnxList = new List<Model.MainReport.CpmmonContractAnnexure>();

            try
            {
                // The run is logged to option history as "General" here, and again as "DISK+" just
                // before a zipped, non-DOS result is returned.
                string ReportMethod = "General";
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("ContractDispatch", ReportMethod, 2111, "Generate", "", "", 0, true, 1);

                // Every out parameter is set before any work starts, so each has a defined value
                // even on the early returns of null.
                vFinanceBalFileName = string.Empty;
                vXmlFileName = string.Empty;
                VFilePaths = new List<string>();
                VOpenPosFile = string.Empty;
                dataset = new DataSet(); ;
                List<Model.ListContainer> clscontainer = new List<Model.ListContainer>();


                dalC = new DAL.dalContracts(CurrUserObj);


                // Firm details and the product master are loaded once and attached to each data
                // set built below. The first row of the firm table also receives the report
                // location.
                DataSet _dsFm = dalC.GetFirmDetails();

                DataTable productMas = dalCL.ProductMasterDetail();
                productMas.TableName = "getProduct";

                DataTable CTabDt = null;

                // Split always returns at least one element. For a non-null exchange filter, the
                // common setup is therefore read for the first listed exchange, using the user's
                // branch ID, or "HO" when that is blank.
                string[] p_sExchange = tcExchangefilter.Split(',');
                if (!string.IsNullOrWhiteSpace(p_sClientFilter)) // DIgital Merge clients vM.Clients start
                {
                    // A client filter containing "ecdsc1" names a compressed file instead of
                    // listing clients. The file is read from the lowercased download path with
                    // "common" replaced by "ccd", then decompressed, decoded as UTF-8 and stripped
                    // of quotes and spaces to form the client list.
                    if (p_sClientFilter.Contains("ecdsc1"))
                    {

                        byte[] compdata = Compressor.ConvertFileToByteArr(bllBase.getDownloadPath("").ToLower().Replace("common", "ccd") + p_sClientFilter);
                        byte[] uncompdata = Compressor.getUncompressByteArray(compdata);
                        p_sClientFilter = Encoding.UTF8.GetString(uncompdata).Replace("'", "").Replace(" ", ""); // bind clients for download
                    }
                }
                // DIgital Merge clients vM.Clients end
                if (p_sExchange.Length > 0)
                    CTabDt = dalPPCC.getCommonContractSetup(p_sExchange[0], string.IsNullOrWhiteSpace(CurrUserObj.BranchID) ? "HO" : CurrUserObj.BranchID); // bind flag setting for download


                // Exchange-wise mode issues one data-layer query per settlement entry instead of a
                // single combined query.
                if (ExchangeWiseCont == 1)
                {
                    // Each filter loses its " p.exchange=" prefixes, and " or " becomes a comma.
                    // The filter can then be split into one value per exchange and rebuilt one
                    // exchange at a time.
                    tcCashsettlementfilter = tcCashsettlementfilter.Replace(" p.exchange=", "").Replace(" or ", ","); //offm.exchange
                    tcFosettlementfilter = tcFosettlementfilter.Replace(" p.exchange=", "").Replace(" or ", ","); //offm.exchange
                    tcSettlementfilter = tcSettlementfilter.Replace(" p.exchange=", "").Replace(" or ", ",");
                    tcLedgerfilter = tcLedgerfilter.Replace(" p.exchange=", "").Replace(" or ", ",");
                    tcDigitalfilter = tcDigitalfilter.Replace(" p.exchange=", "").Replace(" or ", ",");
                    tcContractFilter = tcContractFilter.Replace(" p.exchange=", "").Replace(" or ", ",");
                    tcBillChargesFilter = tcBillChargesFilter.Replace(" p.exchange=", "").Replace(" or ", ",");

                    string[] tcCashfilter = tcCashsettlementfilter.Split(',');
                    string[] tcFofilter = tcFosettlementfilter.Split(',');
                    string[] arrSettlementfilter = tcSettlementfilter.Split(',');
                    string[] arrLedgerfilter = tcLedgerfilter.Split(',');
                    string[] arrDigitalfilter = tcDigitalfilter.Split(',');
                    string[] arrContractFilter = tcContractFilter.Split(',');
                    string[] arrBillChargesFilter = tcBillChargesFilter.Split(',');
                    DataTable dtDigitalFile = new DataTable();

                    // arrSettlementfilter drives the loop, so the ledger, digital, contract and
                    // bill-charge lists must each have at least as many entries.
                    for (int i = 0; i < arrSettlementfilter.Length; i++)
                    {
                        tcCashsettlementfilter = "";
                        tcFosettlementfilter = "";
                        // The first entries build the cash filter and the remaining entries build
                        // the FO filter, with the other filter left empty. Example: two cash
                        // exchanges, one FO exchange and three settlement entries give cash
                        // filters at i = 0 and 1; at i = 2 the FO filter takes tcFofilter[2 - 2],
                        // its first entry.
                        if (i < tcCashfilter.Length)
                            tcCashsettlementfilter = string.Format(" p.exchange={0}", tcCashfilter[i]);
                        else
                            tcFosettlementfilter = string.Format(" p.exchange={0}", tcFofilter[i - tcCashfilter.Length]);
                        tcSettlementfilter = string.Format(" p.exchange={0}", arrSettlementfilter[i]);
                        tcLedgerfilter = string.Format(" p.exchange={0}", arrLedgerfilter[i]);
                        tcDigitalfilter = string.Format(" p.exchange={0}", arrDigitalfilter[i]);
                        tcContractFilter = string.Format(" p.exchange={0}", arrContractFilter[i]);
                        tcBillChargesFilter = string.Format(" p.exchange={0}", arrBillChargesFilter[i]);

                        dalC = new DAL.dalContracts(CurrUserObj);
                        
                        // Several options are fixed here instead of taken from the caller: the
                        // year-end flag is false, the from and to dates are defaults, MessageFlag
                        // is false, the fast method is 0 and no-details is true. These options
                        // therefore behave the same for every exchange. The call uses the expanded
                        // client filter.
                        DataSet dscont = dalC.MergedContract(tcCashsettlementfilter, tcFosettlementfilter
                            , tcSettlementfilter, tcLedgerfilter, tcDigitalfilter, tcContractFilter, tcBillChargesFilter, p_sClientFilter, tcExchangefilter, tdTransactiondate,
                            tnPrintbouncedcontract, tnOnlyfailures, tnAnglselection, tlContbillcombine, tcExchangeOperation, tcScripfilter, tnSortorder,
                            iEntirecontract, tnStartcontractno, tnEndcontractno, tnIgnoresubbroker, tnIgnoreeconfirm, tnIgnoreFamily,
                            tcCliinstfilter, tnIgnoreinstitution, tcStartClientCode, tcEndClientCode, out vXmlFileName, tblasttradedt, tcDeliverystatus, tnPrintatHo, false
                            , new DateTime(), new DateTime(), tnClubbedmastersettings, tcBuysellindicator,
                            tcStartclientname, tcEndclientname, false, OptionType, tnGSTContract, 0, tnSegment, tnEnableclearcorp, tnExcludeGstclients, tnOnlyQrcodeclients, 0, true, iClearingmethod, tnPrintAnnx, tnPrintsummary, tnOnlycommodityclients);

                        // Digital rows are collected only when a report location is given. They
                        // accumulate across exchanges in dtDigitalFile and are written once after
                        // the loop.
                        if (dscont != null && !string.IsNullOrWhiteSpace(verReportLocation))
                        {
                            // Overwrites the report location in the first row of the firm details,
                            // which is copied into each data set afterwards. This requires the
                            // firm table to have at least one row.
                            _dsFm.Tables[0].Rows[0]["FIRM_REPORT_LOCATION"] = verReportLocation;//FIRMDETAIL tRable column mapped
                            int l_OpttType = Convert.ToInt32(Model.ReportName.ANGLCONTCOMMON_GSTCSH);

                            // The report id defaults to ANGLCONTCOMMON_GSTCSH; option type "2"
                            // switches it to BSEE_NEAT_FNO_CONTRACT_BOTH.
                            if (verOptionType == "2") l_OpttType = Convert.ToInt32(Model.ReportName.BSEE_NEAT_FNO_CONTRACT_BOTH);
                            dalC = new DAL.dalContracts(CurrUserObj);
                            dtDigitalFile.Merge(dalC.ContdigitalclifilterDataTbl(ldtTransactiondate, l_OpttType, 0, p_sClientFilter, "", p_DigitalProvider, verReportLocation, verPrintbouncedcontract, veriExchangePrint, tcCashsettlementfilter, tcFosettlementfilter
                          , iIgnoreeconfirm, iIgnoreFamily, 1, iEntirecontract, p_nStartcontractno, p_nEndcontractno, tcContractFilter, p_nIgnoresubbroker, verReportLocation, true, 0, p_nIgnoreinstitution, 0, ponlyQRcodeclients,onlyCommoditycodeclients));
                        }
                        // The firm and product tables are added as copies because a DataTable can
                        // belong to only one DataSet, and both are reused on every pass.
                        if (dscont != null && _dsFm.Tables.Count > 0)
                            dscont.Tables.Add(_dsFm.Tables[0].Copy());

                        if (dscont != null)
                            dscont.Tables.Add(productMas.Copy());

                        // Only a result whose first table has rows is kept. Each such exchange
                        // replaces dataset and goContractList rather than adding to them, while
                        // its client master rows accumulate. After the loop, dataset holds the
                        // last non-empty exchange's result.
                        if (dscont != null && dscont.Tables[0] != null && dscont.Tables[0].Rows.Count > 0)
                        {
                            dataset = new DataSet();
                            dataset = dscont;
                            goclientContractmaster.AddRange(FillContractClientMasterListSC(dataset.Tables[Model.ReportTableNames.ClientMaster]));
                            // The BSEE_NEAT_FNO_CONTRACT_BOTH selection uses
                            // FillContractListBritevan, which also receives the whole data set.
                            // All other selections use FillContractList with the clearing method.
                            if (iAnglselection == Convert.ToInt32(Model.ReportName.BSEE_NEAT_FNO_CONTRACT_BOTH))
                                goContractList = FillContractListBritevan(dataset, dataset.Tables[Model.ReportTableNames.ContractList],
                                    dataset.Tables[Model.ReportTableNames.productMas],
                                    dataset.Tables[Model.ReportTableNames.Compositions], dataset.Tables[Model.ReportTableNames.MiscCharges],
                                    ldtTransactiondate, iAnglselection, "", "", enableClearCorp);
                            else
                                goContractList = FillContractList(dataset.Tables[Model.ReportTableNames.ContractList],
                                    dataset.Tables[Model.ReportTableNames.productMas],
                                    dataset.Tables[Model.ReportTableNames.Compositions],
                                    dataset.Tables[Model.ReportTableNames.MiscCharges],
                                    ldtTransactiondate, iAnglselection, "", "", enableClearCorp, iClearingmethod, "");
                            // Each exchange's contract list is serialized to its own
                            // Common<name>.dat file, and that path is added to VFilePaths.
                            var dirInfo = string.Format("{0}Common{1}.dat", bllBase.getDownloadPath(""), bllBase.getFileName());
                            File.WriteAllBytes(dirInfo, Server.Serialize(goContractList));
                            VFilePaths.Add(dirInfo);
                        }
                    }
                    // dtDigitalFile is created before the loop, so this check only skips writing
                    // when no digital rows were collected.
                    if (dtDigitalFile != null && dtDigitalFile.Rows.Count > 0)
                    {

                        // The DP file goes to the download folder under a GUID name. When a report
                        // location is set, it goes there instead, and the folder is created if
                        // missing.
                        string sPath = bllBase.getDownloadPath("") + "DP" + Guid.NewGuid().ToString() + ".txt";
                        if (!string.IsNullOrWhiteSpace(verReportLocation))
                        {
                            if (!Directory.Exists(verReportLocation)) Directory.CreateDirectory(verReportLocation);
                            sPath = verReportLocation + "\\DP" + Guid.NewGuid().ToString() + ".txt";
                        }
                        dalC = new DAL.dalContracts(CurrUserObj);
                        dalC.DigitalDatFile(dtDigitalFile, sPath, "", OptionType, 0, 0);
                    }

                }
                else
                {
                    // If Contract.xml exists in the download folder, it is read instead of running
                    // a query. None of the steps in the else block run in that case: no digital
                    // export, no firm or setup tables and no XML write.
                    if (File.Exists(bllBase.getDownloadPath("") + "Contract.xml"))
                    {
                        bllBase.WriteLog("Started_", "Date Time File read-started_" + DateTime.Now.ToString(), "ServiceLog", true, true);
                        XmlReadMode reado = dataset.ReadXml(bllBase.getDownloadPath("") + "Contract.xml");
                        bllBase.WriteLog("Started_", "Date Time File read Finished_" + DateTime.Now.ToString(), "ServiceLog", true, true);
                    }

                    else
                    {
                        DateTime FromTime = new DateTime();
                        DateTime ToTime = new DateTime();

                        dalC = new DAL.dalContracts(CurrUserObj);

                        bllBase.WriteLog("Started_" + DateTime.Now.ToString("yyyy-MM-dd_hhmmss"), "Contract Generation Method Started _" + DateTime.Now.ToString(), "ServiceLog", true, true);
                        // Unlike the exchange-wise call, this call passes the caller's
                        // MessageFlag, fast-method value and no-details flag, and an empty option
                        // type.
                        dataset = dalC.MergedContract(tcCashsettlementfilter, tcFosettlementfilter,
                            tcSettlementfilter, tcLedgerfilter, tcDigitalfilter, tcContractFilter, tcBillChargesFilter, p_sClientFilter, tcExchangefilter, tdTransactiondate
                            , tnPrintbouncedcontract, tnOnlyfailures, tnAnglselection, tlContbillcombine,
                            tcExchangeOperation, tcScripfilter, tnSortorder, tnEntirecontract, tnStartcontractno, tnEndcontractno, tnIgnoresubbroker, tnIgnoreeconfirm, tnIgnoreFamily
                            , tcCliinstfilter, tnIgnoreinstitution, tcStartClientCode, tcEndClientCode, out vXmlFileName, tblasttradedt, tcDeliverystatus, tnPrintatHo
                            , false, FromTime, ToTime, tnClubbedmastersettings, tcBuysellindicator, tcStartclientname, tcEndclientname, MessageFlag, "", tnGSTContract, 0, tnSegment, tnEnableclearcorp, tnExcludeGstclients,
                            tnOnlyQrcodeclients, tnFastMethode, lbNoDetails, iClearingmethod, tnPrintAnnx, tnPrintsummary, tnOnlycommodityclients);
                        bllBase.WriteLog("Started_" + DateTime.Now.ToString("yyyy-MM-dd_hhmmss"), "Contract Generation Method Finished _" + DateTime.Now.ToString(), "ServiceLog", true, true);

                        // The format string has no {1}, so the extra argument is dropped. The name
                        // is therefore always <download>Contract.xml, the same file read above
                        // when it exists.
                        vXmlFileName = string.Format("{0}Contract.xml", bllBase.getDownloadPath(""), bllBase.getFileName());
                        // With MessageFlag false, a null or table-less result ends the method with
                        // null instead of continuing.
                        if (!MessageFlag && (dataset == null || dataset.Tables.Count == 0)) return null;
                        if (!string.IsNullOrWhiteSpace(verReportLocation))
                        {
                            int l_DigIndex = 1;
                            string lc_clientfilter = string.Empty;
                            // A client-code range becomes an extra "between" condition on
                            // P.login_name. Single quotes are doubled so that codes containing
                            // quotes stay inside the string literals.
                            if (!string.IsNullOrWhiteSpace(tcStartClientCode) && !string.IsNullOrWhiteSpace(tcEndClientCode))
                                lc_clientfilter = " and P.login_name between '" + tcStartClientCode.Replace("'", "''") + "' and '" + tcEndClientCode.Replace("'", "''") + "'";
                            _dsFm.Tables[0].Rows[0]["FIRM_REPORT_LOCATION"] = verReportLocation;
                            // The XML file name without its extension is passed to the
                            // digital-contract call.
                            string l_SC31033vMSettlementDigitalDetails = Path.GetFileName(vXmlFileName).Replace(".xml", "");
                            string ls_DigData = string.Empty;
                            // For firm number CMS001 the digital filter runs synchronously. For
                            // other firms it runs on a BackgroundWorker and this method continues
                            // without waiting, so failures inside the worker do not reach this
                            // method's catch block.
                            if (CurrUserObj.FirmNumber == "CMS001")
                            {
                                dalC = new DAL.dalContracts(CurrUserObj);
                                ls_DigData = dalC.Contdigitalclifilter(ldtTransactiondate, 1, 0, p_sClientFilter, "", p_DigitalProvider, verReportLocation, verPrintbouncedcontract, veriExchangePrint, p_sSettlementfilterCash, p_sSettlementfilterFO
                                                                     , iIgnoreeconfirm, iIgnoreFamily, l_DigIndex, iEntirecontract, p_nStartcontractno, p_nEndcontractno, p_sContractFilter, p_nIgnoresubbroker, verReportLocation, l_SC31033vMSettlementDigitalDetails, 0, lc_clientfilter, p_nIgnoreinstitution, 0, 0, ponlyQRcodeclients, 0);
                            }
                            else
                            {
                                // The worker builds its data-layer object from the object returned
                                // by copyListObject, which is passed as the worker argument and
                                // disposed when the worker finishes.
                                List<object> objA = new List<object>();
                                var ldcUsr = Model.ListHelper.copyListObject<Model.modUser>(CurrUserObj);
                                objA.Add(ldcUsr);
                                BackgroundWorker bgDDD = new BackgroundWorker();
                                bgDDD.DoWork += delegate (object sender, DoWorkEventArgs e)
                                {
                                    List<object> arg = ((List<object>)e.Argument);

                                    try
                                    {
                                        bllBase.WriteLog("Started_" + DateTime.Now.ToString("yyyy-MM-dd_hhmmss"), "Method Started _" + DateTime.Now.ToString(), "ServiceLog", true, true);
                                        dalContracts dalDigital = new dalContracts((Model.modUser)((List<object>)e.Argument)[0]);
                                        ls_DigData = dalDigital.Contdigitalclifilter(ldtTransactiondate, 1, 0, p_sClientFilter, "", p_DigitalProvider, verReportLocation, verPrintbouncedcontract, veriExchangePrint, p_sSettlementfilterCash, p_sSettlementfilterFO
                                                                     , iIgnoreeconfirm, iIgnoreFamily, l_DigIndex, iEntirecontract, p_nStartcontractno, p_nEndcontractno, p_sContractFilter, p_nIgnoresubbroker, verReportLocation, l_SC31033vMSettlementDigitalDetails, 0, lc_clientfilter, p_nIgnoreinstitution, 0, 0, ponlyQRcodeclients,onlyCommoditycodeclients
                                                                     );
                                        bllBase.WriteLog("Started_" + DateTime.Now.ToString("yyyy-MM-dd_hhmmss"), "Method Finished _" + DateTime.Now.ToString(), "ServiceLog", true, true);
                                        dalDigital = null;
                                    }
                                    finally
                                    {
                                        ((modUser)arg[0]).Dispose();
                                        arg = null;
                                    }
                                };
                                bgDDD.RunWorkerAsync(objA);
                            }
                        }
                        // The firm and product tables are attached only when the query returned
                        // more than one table. productMas is added directly because it belongs to
                        // no other data set on this path.
                        if (dataset != null && dataset.Tables.Count > 1)
                        {
                            if (_dsFm.Tables.Count > 0)
                                dataset.Tables.Add(_dsFm.Tables[0].Copy());
                            dataset.Tables.Add(productMas);
                        }
                        // The common setup is added under the name CONTRACT_SETUP_MASTER only when
                        // it has more than one row.
                        if (CTabDt != null && CTabDt.Rows.Count > 1)
                        {
                            CTabDt.TableName = "CONTRACT_SETUP_MASTER";
                            dataset.Tables.Add(CTabDt.Copy());
                        }

                        // The combined data set is saved only when WriteXmlFlag allows it. A saved
                        // file is picked up by the Contract.xml check on later calls, because it
                        // uses the same path.
                        if (dataset != null && bllBase.WriteXmlFlag()) dataset.WriteXml(vXmlFileName, XmlWriteMode.WriteSchema);


                    }
                    // With ReturnDS set, the method returns null here. The data set is still
                    // available through the out parameter, but no per-contract files, annexure or
                    // finance balance output are produced.
                    if (ReturnDS)
                    {
                        return null;
                    }
                    // Per-contract generation runs only when the data set has more than one table,
                    // and its client master rows are collected first.
                    if (dataset != null && dataset.Tables.Count > 1)
                    {
                        bllBase.WriteLog("Started_", "start filling client master _" + DateTime.Now.ToString(), "ServiceLog", true, true);
                        DataTable clientdata = dataset.Tables[Model.ReportTableNames.ClientMaster];
                        goclientContractmaster.AddRange(FillContractClientMasterListSC(clientdata));
                        bllBase.WriteLog("Started_", "start calculated contract fill _" + DateTime.Now.ToString(), "ServiceLog", true, true);

                        bool gbIsMultiTask = true;

                        if (gbIsMultiTask)
                        {
                            bllBase.WriteLog("Started_", "single Table Started _" + DateTime.Now.ToString(), "ServiceLog", true, true);

                            List<DataTable> l_srcTb = new List<DataTable>();
                            // DOS report types work on a single copy of the whole contract list.
                            // Other report types let SplitCont divide the data set into several
                            // tables, and each table is processed by its own task.
                            if (p_sReportType == "DOS" || p_sReportType == "DOSLVT")
                                l_srcTb.Add(dataset.Tables[Model.ReportTableNames.ContractList].Copy());
                            else
                                l_srcTb = new Report.Helper.ReportHelper().SplitCont(dataset);

                            bllBase.WriteLog("Started_", "single Table Finished _" + DateTime.Now.ToString(), "ServiceLog", true, true);
                            bllBase.WriteLog("Started_", "Task loop Started _" + DateTime.Now.ToString(), "ServiceLog", true, true);

                            List<Task> taskList = new List<Task>();

                            List<string> l_outStrings = new List<string>();
                            // l_outStrings gets one empty entry per source table and is shared by
                            // all tasks, each of which also receives its index. After the tasks
                            // finish, its entries replace VFilePaths, dropping anything added
                            // there before.
                            for (int ops = 0; ops < l_srcTb.Count(); ops++) l_outStrings.Add("");

                            DataSet g_HardClearingJvCont = dataset;
                            for (int f = 0; f < l_srcTb.Count(); f++)
                            {
                                // The index is passed as the task's state argument instead of
                                // being captured, so each task sees its own value of f rather than
                                // the loop's final value.
                                taskList.Add(Task.Factory.StartNew(new Action<object>((index) =>
                                {
                                    cur.createindividualContract(index, l_srcTb, l_outStrings, g_HardClearingJvCont);

                                }), f));
                            }
                            // WaitAll blocks until every task has ended, and any task failures
                            // arrive bundled in one AggregateException.
                            try
                            {
                                Task.WaitAll(taskList.ToArray()); //takelong time
                            }
                            catch (AggregateException aggr)
                            {
                                string customString = string.Empty;

                                foreach (Exception ex in aggr.InnerExceptions) customString = customString + ex.Message + "--" + ex.StackTrace;
                                // All inner messages and stack traces are joined into one string.
                                // The failure is swallowed only if that text contains "LD-K";
                                // otherwise it is rethrown as a single exception.
                                if (!customString.Contains("LD-K")) throw new Exception(customString);
                            }

                            VFilePaths = new List<string>();
                            VFilePaths.AddRange(l_outStrings);

                            bllBase.WriteLog("Started_", "Task loop Finished _" + DateTime.Now.ToString(), "ServiceLog", true, true);
                        }
                    }
                    // Open positions are exported only for the BSEE_NEAT_FNO_CONTRACT_BOTH
                    // selection, and only when the data set has more than five tables and includes
                    // the open-position table.
                    if ((iAnglselection == Convert.ToInt32(Model.ReportName.BSEE_NEAT_FNO_CONTRACT_BOTH)) && (dataset != null && dataset.Tables.Count > 5 && dataset.Tables[Model.ReportTableNames.Open] != null))
                    {
                        gOpenposition.AddRange(FillContOpenPositionSC(dataset.Tables[Model.ReportTableNames.Open]));
                        VOpenPosFile = string.Format("{0}Common{1}.dat", bllBase.getDownloadPath(""), bllBase.getFileName());
                        File.WriteAllBytes(VOpenPosFile, Server.Serialize(gOpenposition));
                    }
                }
                // The annexure table is fetched with the current filters; in exchange-wise mode
                // these hold the last exchange's values. It is saved as AnnexureFix XML under a
                // GUID name and added to VFilePaths. Both branches build the same client master
                // container.
                if (tnPrintAnnx == 1)
                {
                    DataTable annxDt = new DAL.dalContracts(CurrUserObj).getPrintAnnexureData(tcCashsettlementfilter, tcFosettlementfilter, tcSettlementfilter, p_sClientFilter);
                    string veranxPath = string.Format("{0}ANNX" + Guid.NewGuid().ToString() + ".xml", bllBase.getDownloadPath(""));
                    annxDt.TableName = "AnnexureFix";
                    annxDt.WriteXml(veranxPath, XmlWriteMode.WriteSchema);
                    VFilePaths.Add(veranxPath);
                    clscontainer = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(goclientContractmaster, "") });
                }
                else
                    clscontainer = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(goclientContractmaster, "") });


                // Operator order matters here. Compositions rows are checked only for
                // ANGLCONTCOMMON_GSTALL, while ANGLCONTCOMMON_GSTCSH and
                // BSEE_NEAT_FNO_CONTRACT_BOTH enter without that check.
                if ((dataset != null && dataset.Tables[Model.ReportTableNames.Compositions] != null && dataset.Tables[Model.ReportTableNames.Compositions].Rows.Count > 0 && iAnglselection == Convert.ToInt32(Model.ReportName.ANGLCONTCOMMON_GSTALL))
                    || iAnglselection == Convert.ToInt32(Model.ReportName.ANGLCONTCOMMON_GSTCSH)
                    || iAnglselection == Convert.ToInt32(Model.ReportName.BSEE_NEAT_FNO_CONTRACT_BOTH))
                {
                    // Distinct uses ListComparer to drop duplicate contract entries before the
                    // exchange list is built.
                    List<Model.MainReport.CpmmonContractEntity> goContractList2 = goContractList.Distinct(new ListComparer()).ToList();
                    string exchangeName = string.Empty;
                    foreach (Model.MainReport.CpmmonContractEntity item in goContractList2)
                    {
                        // Example: entries for NSE and BSE give " OR Exchange = 'NSE' OR Exchange
                        // = 'BSE'", and Substring(3) removes the leading " OR" to leave a valid
                        // RowFilter. With no entries the filter is empty and every row is kept.
                        exchangeName = exchangeName + string.Format(" OR Exchange = '{0}'", item.Exchange);
                    }
                    if (exchangeName.Length > 3)
                        exchangeName = exchangeName.Substring(3);
                    dataset.Tables[Model.ReportTableNames.Compositions].DefaultView.RowFilter = exchangeName;
                    DataTable exfilteProdTable = dataset.Tables[Model.ReportTableNames.Compositions].DefaultView.ToTable();
                    exfilteProdTable.TableName = Model.ReportTableNames.Compositions;
                    // The filtered copy replaces the original under the same table name, so later
                    // readers see only rows for the listed exchanges.
                    dataset.Tables.Remove(dataset.Tables[Model.ReportTableNames.Compositions]);
                    dataset.Tables.Add(exfilteProdTable);
                }
                if (dataset == null) throw new Exception("CMU051::" + "No Data found");
                // Finance balance rows are serialized to a Finance<name>.dat file, whose path is
                // returned through vFinanceBalFileName.
                gFinanceBal.AddRange(FillFinanceBalanceSC(dataset.Tables[Model.ReportTableNames.financeBalance]));

                vFinanceBalFileName = string.Format("{0}Finance{1}.dat", bllBase.getDownloadPath(""), bllBase.getFileName());
                File.WriteAllBytes(vFinanceBalFileName, Server.Serialize(gFinanceBal));

                // The full data set may first be saved under the fixed name Contract.xml. The
                // returned name then switches to Contract<name>.xml, which is the file written
                // below.
                vXmlFileName = string.Format("{0}Contract.xml", bllBase.getDownloadPath(""), bllBase.getFileName());
                if (bllBase.WriteXmlFlag()) dataset.WriteXml(vXmlFileName, XmlWriteMode.WriteSchema);
                vXmlFileName = string.Format("{0}Contract{1}.xml", bllBase.getDownloadPath(""), bllBase.getFileName());
                // Closing positions, the contract list and the digital ledger are removed only
                // when they have rows, so the returned file and data set contain these tables only
                // when they are empty.
                if (dataset.Tables["Closing_Positions"] != null && dataset.Tables["Closing_Positions"].Rows.Count > 0)
                    dataset.Tables.Remove("Closing_Positions");
                if (dataset.Tables["ContractList"] != null && dataset.Tables["ContractList"].Rows.Count > 0)
                    dataset.Tables.Remove("ContractList");
                if (dataset.Tables["DigitalLedgerTable"] != null && dataset.Tables["DigitalLedgerTable"].Rows.Count > 0)
                    dataset.Tables.Remove("DigitalLedgerTable");
                dataset.WriteXml(vXmlFileName, XmlWriteMode.WriteSchema);

                // DOS report types return a print built from the contract list and the reduced
                // data set. The firm number is the user's branch ID for OLE-class users and "HO"
                // otherwise.
                if (p_sReportType == "DOS" || p_sReportType == "DOSLVT")
                {
                    string FirmNo = "HO";
                    if (CurrUserObj.OleClass) FirmNo = CurrUserObj.BranchID;


                    return bllPPCC.getContractDosPrint("", FirmNo, goContractList, dataset, p_sReportType, tnNoofCopies, tnGSTContract);
                }

                else
                {
                    ReportMethod = "DISK+";
                    new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("ContractDispatch", ReportMethod, 2111, "Generate", "", "", 0, true, 1);
                    // The zipped result holds only the client master list; all other outputs are
                    // returned through the out parameters.
                    return Compressor.Execute(clscontainer, true, false, "");
                }

            }
            catch (System.Exception ex)
            {
                // The error is logged under a GUID-suffixed log name and then rethrown.
                bllBase.WriteLog("Contract_error_" + Guid.NewGuid().ToString(), ex.Message + "--" + ex.StackTrace, "ServiceLog", true, true);
                throw ex;
            }
            finally
            {
                // Runs on every exit, including the early returns of null. After the helpers are
                // disposed, the collected lists are cleared and released.
                dalC.Dispose();
                dalC = null;
                dalCL.Dispose();
                dalCL = null;
                dalPPCC.Dispose();
                dalPPCC = null;
                bllPPCC.Dispose();
                bllPPCC = null;
                goclientContractmaster.Clear();
                goclientContractmaster = null;
                goContractList.Clear();
                goContractList = null;
                gOpenposition.Clear();
                gOpenposition = null;
                gFinanceBal.Clear();
                gFinanceBal = null;
            }
        }
    }
}
