/*
 * Builds compressed zip payloads of master data and margin results for the calling client.
 * bentoclientDetails loads branch, settlement, firm and ben lists according to Option and
 * lcSubOption, serializes each with Compressor.ExeByte, adds them with any default setting bytes
 * to a container list, and turns that list into a clsZipFile with Compressor.Execute.
 * bentoclimarginformula either loads a cached marginvalueds.xml from the download folder or runs
 * one of three dalBenToClient margin routines chosen by _value[69], then packs selected result
 * tables the same way. ResolveDownloadFile turns a file name into a download-folder path and
 * refuses any path that resolves outside that folder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using DAL;
using Model;
namespace BLL
{
    public partial class bllBenToClient : BllDisposable
    {
        /// <summary>
        /// Both out values start empty and are set only when lcSubOption is not "INI". They come
        /// from the data layer for TranDate, before the Option checks below can replace TranDate
        /// with today's date.
        /// </summary>
        public clsZipFile bentoclientDetails(DateTime TranDate, string Option, string lcSubOption, out string POADate, out string FinDrCr)
        {
            // Each list starts empty and is still serialized when no branch fills it, so the zip
            // always holds a slot for every list that a branch adds.
            List<GetBenMaster> GetBenMasterSC = new List<GetBenMaster>();
            List<GetFirmMaster> GetFirmMasterSC = new List<GetFirmMaster>();
            List<GetBranchMaster> GetBranchMasterSC = new List<GetBranchMaster>();
            List<getSettlementMaster> SettlementMasterSC = new List<getSettlementMaster>();
            DataTable dt = new DataTable();

            FinDrCr = string.Empty;
            POADate = string.Empty;
            if (lcSubOption != "INI")
            {
                // Both dates are computed from the TranDate passed in, not from the today value
                // used later. The second arguments (1 and 5) go unchanged to the data layer.
                POADate = new dalLDClassLibrary(CurrUserObj).LastTradedDate(TranDate, 1);
                FinDrCr = new dalLDClassLibrary(CurrUserObj).NextTradedDate(TranDate, 5);
                dt = new dalLDClassLibrary(CurrUserObj).GetBranchMaster(1, 1, "", "", "", "Y");
                GetBranchMasterSC = bllCommon.FillGetBranchMasterSC(dt);
                dt = new dalLDClassLibrary(CurrUserObj).getSettlementmaster(0, 7, "", "", 0, TranDate);
                SettlementMasterSC = new List<getSettlementMaster>();
                // A null or row-less table leaves SettlementMasterSC as the empty list created on
                // the line above.
                if (dt != null && dt.Rows.Count > 0) SettlementMasterSC = bllCommon.FillSettlementMasterSC(dt);
                dt = new dalLDClassLibrary(CurrUserObj).GetFirmMaster("");
                GetFirmMasterSC = bllCommon.FillGetFirmMasterSC(dt);
            }
            List<ListContainer> ContainerList = new List<ListContainer>();

            // The options in this list all produce the same five-slot layout: ben, branch,
            // settlement and firm lists, then the default-setting bytes.
            if (Option == "FUT" || Option == "PYO" || Option == "DEMATTRANSACTION" || Option == "BDRNEWISSUE" || Option == "IPOSHARESISSUE"
                || Option == "IPOBDR" || Option == "ANNOUNCEMENT" || Option == "MUTUALFUNDOFFERS" || Option == "RECLASS" || Option == "COMPANYSHARES"
                || Option == "ISSUEOUTSTANDING" || Option == "BENTOCLIENTCOLLATERAL" || Option == "LIEUSDETAILS" || Option == "NCDRATES" || Option == "OTHERISSUE"
                || Option == "RETAILCASH" || Option == "FUNDEDSTOCK" || Option == "RISKMONITOR" || Option == "RECEIPT" || Option == "AUTOPAYOUT" || Option == "DEMATDELIVERY"
                || Option == "CSVRISKMONITOR" || Option == "CASHBALANCE" || Option == "MTF" || Option == "PLEDGESTOCK" || Option == "NETTINGDAYBOOK" || Option == "NETTINGLASTSALE"
                || Option == "NETTINGMODEL" || Option == "FCBENTOBACKOFFICE" || Option == "EXTENDPAYIN" || Option == "BENTONETTINGHOLDINGS" || Option == "NEWBENTOBACKOFFICE"
                || Option == "ZODIADELIVERY" || Option == "ZODIARECEIPT" || Option == "NEWZODIADELIVERY" || Option == "NCSCRIP" || Option == "REPORT" || Option == "INI"
                || Option == "NEWPRICE" || Option == "TRADEPRICE" || Option == "REPLICATED" || Option == "INDEXPRICE" || Option == "MFPRICE" || Option == "GOLDPRICE" || Option == "REPORT-FC")
            {
                byte[] defaultsetting;
                if (Option == "INI")
                {
                    // Prefixing with "" turns a null FirmNumber into an empty string. Doubling
                    // single quotes keeps the value inside the SQL string literal.
                    string mainsql = "SELECT user_code FROM sysusers WHERE firmdesc ='" + ("" + CurrUserObj.FirmNumber).Replace("'", "''") + "'";
                    dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(mainsql);

                    // For "INI", the ben list is built from the user codes of the current firm
                    // rather than from getBenMaster.
                    GetBenMasterSC = bllCommon.FillGetBenMasterSC(dt);
                }
                else if (Option != "ZODIARECEIPT" && lcSubOption != "INI")
                {
                    // ZODIARECEIPT, and any call with lcSubOption "INI", skip this load and send
                    // an empty ben list.
                    dt = new dalLDClassLibrary(CurrUserObj).getBenMaster();
                    GetBenMasterSC = bllCommon.FillGetBenMasterSC(dt);
                }
                if (Option != "FUT")
                {
                    // Every option in this group except FUT asks for default settings as of today,
                    // whatever TranDate the caller passed.
                    TranDate = DateTime.Today;
                }
                defaultsetting = getDefaultSetting(Option, TranDate);
                // The argument order fixes each payload's position in the container: ben, branch,
                // settlement, firm, defaults.
                ContainerList = Compressor.AddCollection(Compressor.ExeByte(GetBenMasterSC), Compressor.ExeByte(GetBranchMasterSC), Compressor.ExeByte(SettlementMasterSC), Compressor.ExeByte(GetFirmMasterSC), defaultsetting);
                // The lists are cleared and dropped once serialized, because only the byte arrays
                // in ContainerList are needed from here on.
                GetBenMasterSC.Clear();
                GetBenMasterSC = null;
                GetBranchMasterSC.Clear();
                GetBranchMasterSC = null;
                SettlementMasterSC.Clear();
                SettlementMasterSC = null;
                GetFirmMasterSC.Clear();
                GetFirmMasterSC = null;
            }
            else if (Option == "TEXTFILEGENERATION")
            {

                // Uses the same firm-scoped user-code query as the "INI" option, with the same
                // quote doubling.
                string listing_mainsql = "SELECT user_code FROM sysusers WHERE firmdesc ='" + ("" + CurrUserObj.FirmNumber).Replace("'", "''") + "'";
                dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(listing_mainsql);

                GetBenMasterSC = bllCommon.FillGetBenMasterSC(dt);

                byte[] defaultsetting = getDefaultSetting(Option, DateTime.Today);


                // This layout differs from the group above. The first slot holds direct-payout
                // data built from a fresh GetBranchMaster(1, 0, …) call rather than
                // GetBranchMasterSC, and the ben list comes last. Settlement and firm lists are
                // empty when lcSubOption is "INI".
                ContainerList = Compressor.AddCollection(
                   Compressor.ExeByte(new bllDirectPayout(CurrUserObj).filldirectpayout(new dalLDClassLibrary(CurrUserObj).GetBranchMaster(1, 0, "", "", "", "Y"))),
                   Compressor.ExeByte(SettlementMasterSC),
                   Compressor.ExeByte(GetFirmMasterSC), defaultsetting,
                   Compressor.ExeByte(GetBenMasterSC));

                SettlementMasterSC.Clear();
                SettlementMasterSC = null;
                GetFirmMasterSC.Clear();
                GetFirmMasterSC = null;
                GetBenMasterSC.Clear();
                GetBenMasterSC = null;

            }
            else
            {
                byte[] defaultsetting = null;
                // BRANCHFIRMING sends branch, settlement and firm lists plus defaults. The two
                // bank-master options send only defaults. Any other option sends the three lists
                // without defaults.
                if (Option == "BRANCHFIRMING")
                {
                    defaultsetting = getDefaultSetting(Option, TranDate);
                    ContainerList = Compressor.AddCollection(Compressor.ExeByte(GetBranchMasterSC), Compressor.ExeByte(SettlementMasterSC), Compressor.ExeByte(GetFirmMasterSC), defaultsetting);
                }
                else if (Option == "BANKBRANCH_MASTER" || Option == "BANK_MASTER")
                {
                    defaultsetting = getDefaultSetting(Option, TranDate);
                    ContainerList = Compressor.AddCollection(defaultsetting);
                }
                else ContainerList = Compressor.AddCollection(Compressor.ExeByte(GetBranchMasterSC), Compressor.ExeByte(SettlementMasterSC), Compressor.ExeByte(GetFirmMasterSC));
                GetBranchMasterSC.Clear();
                GetBranchMasterSC = null;
                GetFirmMasterSC.Clear();
                GetFirmMasterSC = null;
                SettlementMasterSC.Clear();
                SettlementMasterSC = null;
            }

            // Only the DataTable last assigned to dt is disposed here. Earlier tables were
            // replaced by later loads.
            DisposeDataTable(ref dt);

            // The container list is compressed into the returned clsZipFile.
            return Compressor.Execute(ContainerList);
        }



        public clsZipFile bentoclimarginformula(string tcBackend, int tnDatasessionid, string tcDbfalias,
            double tnHaircut, DateTime tdStartdate, double tnlosspercentage, double tnProfitpercentage, int tnExcludevb, int tnAngleselection, DateTime tdCashpayindate, DateTime tdFopayindate, string tcMainstring,
            string tcSubstring, bool tlCategoryclient, int tnIgnorespan, int tnClearbalance, double tnOssalesper, int tnClearStocks, string tcFirmFilter, string tcExchangeFilter, string tcDatacriteria, string tcFirmnumber,
            int tnBalancemargin, int tnProductgroup, int tnLoginfirm, string tcSeries, int tnClitypeusd, int tnProdtypeusd, int tnBdrcodeusd, int tnClicatusd, int tnChargeInterest, int tnCreditInterest, DateTime tdIntstartdate,
            DateTime tdIntenddate, int tnExcludefo, int tnSetoff, string tcExchangecode, double tnChargeabove, int tnIncludemargin, DateTime tdCommoditydate, string tcComFirmnumber, double tnSchemeper, int tnDelayedpaycharges, int tnDpcharges,
            DateTime tdDpstartdate, DateTime tdDpenddate, double tnBentopoolcharge, double tnIntercharge, double tnOffmarket, DateTime tdMarketdate, int tnInpercentage, int tnBothside, int tnPerscriponlyonce, string tcDematfilter, int tnIgnoremaxlogic,
            int tnExcludepoa, String tcXmlFile, string tcReqXmlfile, bool tlRequested, string ExcelFileName, int tnSpanchargecode, int tnFuturereceipt, int tnExcludeSuspendedscrip, DateTime tdSpandate, int tnIgnorePoabenefitflag,
            int tnTransfermodeclearance, int tnIgnorecusaaccount, int tnage, int tnIgnorePOAValuation, int tnDeducttodayqty, DateTime tdPoadate, int tnIgnoreFundedstocks, int tnExcludeSebimtfledgerbalance, int tnFastmethod, int tnIntradaymargin, int tnMembernetMargin, string[] _value, int tninterestnetmethod)
        {
            // Most parameters are passed through unchanged to the data layer. _value carries extra
            // settings by position, and the non-cached paths read indexes up to 78, so the array
            // then needs at least 79 entries.
            string FilePath = ExcelFileName;
            string tctmpxmlFile = string.Empty;
            List<ListContainer> ContainerList = new List<ListContainer>();
            DataSet _dsdata = new DataSet();
            dalBenToClient objNSE = new dalBenToClient(CurrUserObj);      
            // When marginvalueds.xml exists in the download folder, the DataSet is read from it
            // and none of the data-layer margin routines below are called.
            if (File.Exists(bllBase.getDownloadPath("") + "marginvalueds.xml"))
            {
                XmlReadMode objxmRead = _dsdata.ReadXml(bllBase.getDownloadPath("") + "marginvalueds.xml");
            }
            else
            {
                // _value[69] picks the mode: "ATV" runs Autobenmarginformula, "POATEMPLATE" runs
                // the direct variant on a stored payout file, and any other value runs
                // bentoclimarginformula after exporting files.
                if (_value[69] == "ATV"|| _value[69] == "POATEMPLATE")
                {
                    tctmpxmlFile = tcXmlFile;
                    if (_value[69] == "ATV")
                    {
                        _dsdata = objNSE.Autobenmarginformula(tcBackend, tnDatasessionid, tcDbfalias, tnHaircut, tdStartdate, tnlosspercentage, tnProfitpercentage, tnExcludevb, tnAngleselection, tdCashpayindate, tdFopayindate, tcMainstring, tcSubstring, tlCategoryclient,
                    tnIgnorespan, tnClearbalance, tnOssalesper, tnClearStocks, tcFirmFilter, tcExchangeFilter, tcDatacriteria, tcFirmnumber, tnBalancemargin, tnProductgroup, tnLoginfirm, tcSeries, tnClitypeusd, tnProdtypeusd,
                    tnBdrcodeusd, tnClicatusd, tnChargeInterest, tnCreditInterest, tdIntstartdate, tdIntenddate, tnExcludefo, tnSetoff, tcExchangecode, tnChargeabove, tnIncludemargin, tdCommoditydate, tcComFirmnumber,
                    tnSchemeper, tnDelayedpaycharges, tnDpcharges, tdDpstartdate, tdDpenddate, tnBentopoolcharge, tnIntercharge, tnOffmarket, tdMarketdate, tnInpercentage, tnBothside, tnPerscriponlyonce, tcDematfilter,
                    tnIgnoremaxlogic, tnExcludepoa, tctmpxmlFile, tcReqXmlfile, tlRequested, tnSpanchargecode, tnFuturereceipt, tnExcludeSuspendedscrip, tdSpandate, tnIgnorePoabenefitflag, tnTransfermodeclearance, tnIgnorecusaaccount,
                    tnage, tnIgnorePOAValuation, tnDeducttodayqty, tdPoadate,tnIgnoreFundedstocks, tnExcludeSebimtfledgerbalance, tnFastmethod, tnIntradaymargin, tnMembernetMargin, Convert.ToInt32(_value[70]), Convert.ToDouble(_value[71]), Convert.ToInt32(_value[72]), Convert.ToInt32(_value[73]), Convert.ToDouble(_value[74]), tninterestnetmethod, Convert.ToInt32(_value[77]), Convert.ToInt32(_value[78]));
                        // In the ATV result, table 1 becomes margin-risk data and table 0 becomes
                        // auto-beneficiary data.
                        ContainerList = Compressor.AddCollection(Compressor.ExeByte(new bllMarRiskMonitor(CurrUserObj).FillMarginRisk(_dsdata.Tables[1])),  Compressor.ExeByte(
                                         new bllAutoBeneficiary(CurrUserObj).GetAutoBeneficiary(_dsdata.Tables[0])));
                    }
                    else
                    {
                        // tcXmlFile is taken without its last extension, for example "abc.xml"
                        // becomes "abc". A name with no dot makes LastIndexOf return -1, and
                        // Remove then throws. The stored bytes are read through
                        // ResolveDownloadFile, then decompressed and deserialized.
                        byte[] bytearray = Compressor.ConvertFileToByteArr(ResolveDownloadFile(tctmpxmlFile.Remove(tctmpxmlFile.LastIndexOf('.'))));
                        byte[] uncompressByteArray = Compressor.getUncompressByteArray(bytearray);
                        ListContainerObj objListContainer = Serialization.Server.Deserialize(uncompressByteArray) as ListContainerObj;
                        // The stored container must hold payout allocations, branch hold details
                        // and the parameter model in slots 0, 1 and 2. The "as" casts yield null
                        // for any slot of another type.
                        List<PayoutAllocdetails> bhd = objListContainer[0] as List<PayoutAllocdetails>;
                        List<BranchHoldDetails> directpayoutlist = objListContainer[1] as List<BranchHoldDetails>;
                        modDirectPayoutparam modellst = objListContainer[2] as modDirectPayoutparam;
                        DataSet oDSBranch = new DataSet();
                        string strMFileName = string.Empty;
                        // Each ListToXml call gets a fresh name from getFileName. One name is
                        // prefixed "POATEMPLATE" for the allocations and the other "mainpayout"
                        // for the hold details.
                        string payoutfilename = bllBase.getFileName();
                        string payout = "POATEMPLATE" + payoutfilename;
                        XmlFileWriter.ListToXml(bhd, payout);
                        payoutfilename = bllBase.getFileName();
                        string mainpayout = "mainpayout" + payoutfilename;
                        XmlFileWriter.ListToXml(directpayoutlist, mainpayout);
                        string strInputPath = bllBase.getDownloadPath("");
                        // The direct routine receives this rebuilt path, made from the download
                        // folder, the POATEMPLATE name and ".xml", instead of the caller's
                        // tcXmlFile.
                        tctmpxmlFile = strInputPath + payout + ".xml";

                        try
                        {
                            _dsdata = objNSE.Autobenmarginformula_direct(tcBackend, tnDatasessionid, tcDbfalias, tnHaircut, tdStartdate, tnlosspercentage, tnProfitpercentage, tnExcludevb, tnAngleselection, tdCashpayindate, tdFopayindate, tcMainstring, tcSubstring, tlCategoryclient,
                    tnIgnorespan, tnClearbalance, tnOssalesper, tnClearStocks, tcFirmFilter, tcExchangeFilter, tcDatacriteria, tcFirmnumber, tnBalancemargin, tnProductgroup, tnLoginfirm, tcSeries, tnClitypeusd, tnProdtypeusd,
                    tnBdrcodeusd, tnClicatusd, tnChargeInterest, tnCreditInterest, tdIntstartdate, tdIntenddate, tnExcludefo, tnSetoff, tcExchangecode, tnChargeabove, tnIncludemargin, tdCommoditydate, tcComFirmnumber,
                    tnSchemeper, tnDelayedpaycharges, tnDpcharges, tdDpstartdate, tdDpenddate, tnBentopoolcharge, tnIntercharge, tnOffmarket, tdMarketdate, tnInpercentage, tnBothside, tnPerscriponlyonce, tcDematfilter,
                    tnIgnoremaxlogic, tnExcludepoa, tctmpxmlFile, tcReqXmlfile, tlRequested, tnSpanchargecode, tnFuturereceipt, tnExcludeSuspendedscrip, tdSpandate, tnIgnorePoabenefitflag, tnTransfermodeclearance, tnIgnorecusaaccount,
                    tnage, tnIgnorePOAValuation, tnDeducttodayqty, tdPoadate, tnIgnoreFundedstocks,tnExcludeSebimtfledgerbalance, tnFastmethod, tnIntradaymargin, tnMembernetMargin, Convert.ToInt32(_value[70]), Convert.ToDouble(_value[71]), Convert.ToInt32(_value[72]), Convert.ToInt32(_value[73]), Convert.ToDouble(_value[74]), tninterestnetmethod, Convert.ToInt32(_value[77]), Convert.ToInt32(_value[78]));
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }
                        // In the direct result, table 1 becomes margin-risk data and table 0
                        // becomes direct allocation payout data.
                        ContainerList = Compressor.AddCollection(Compressor.ExeByte(new bllMarRiskMonitor(CurrUserObj).FillMarginRisk(_dsdata.Tables[1])),  Compressor.ExeByte(
                                         new bllDirectPayout(CurrUserObj).filldirectallocpayout(_dsdata.Tables[0])));
                    }
                }
                else
                {
                    // ExportBenToClientFiles overwrites both tctmpxmlFile and the caller's
                    // tcReqXmlfile through its out parameters before they reach the data layer.
                    ExportBenToClientFiles(tcXmlFile, out tctmpxmlFile, out tcReqXmlfile, "");
                    // This routine takes _value[75], [76] and [78] instead of the 70–74 and 77 set
                    // used by the other two modes.
                    _dsdata = objNSE.bentoclimarginformula(tcBackend, tnDatasessionid, tcDbfalias, tnHaircut, tdStartdate, tnlosspercentage, tnProfitpercentage, tnExcludevb, tnAngleselection, tdCashpayindate, tdFopayindate, tcMainstring, tcSubstring, tlCategoryclient,
                    tnIgnorespan, tnClearbalance, tnOssalesper, tnClearStocks, tcFirmFilter, tcExchangeFilter, tcDatacriteria, tcFirmnumber, tnBalancemargin, tnProductgroup, tnLoginfirm, tcSeries, tnClitypeusd, tnProdtypeusd,
                    tnBdrcodeusd, tnClicatusd, tnChargeInterest, tnCreditInterest, tdIntstartdate, tdIntenddate, tnExcludefo, tnSetoff, tcExchangecode, tnChargeabove, tnIncludemargin, tdCommoditydate, tcComFirmnumber,
                    tnSchemeper, tnDelayedpaycharges, tnDpcharges, tdDpstartdate, tdDpenddate, tnBentopoolcharge, tnIntercharge, tnOffmarket, tdMarketdate, tnInpercentage, tnBothside, tnPerscriponlyonce, tcDematfilter,
                    tnIgnoremaxlogic, tnExcludepoa, tctmpxmlFile, tcReqXmlfile, tlRequested, tnSpanchargecode, tnFuturereceipt, tnExcludeSuspendedscrip, tdSpandate, tnIgnorePoabenefitflag, tnTransfermodeclearance, tnIgnorecusaaccount,
                    tnage, tnIgnorePOAValuation, tnDeducttodayqty, tdPoadate, tnIgnoreFundedstocks, tnExcludeSebimtfledgerbalance, tnFastmethod, tnIntradaymargin, tnMembernetMargin, Convert.ToDouble(_value[75]), Convert.ToDouble(_value[76]), tninterestnetmethod, Convert.ToInt32(_value[78]));
                    // Here the result has three tables: beneficiary-to-client (0), demat delivery
                    // requests (1) and margin risk (2), packed in that order.
                    ContainerList = Compressor.AddCollection(Compressor.ExeByte(Getbeneficiarytoclient(_dsdata.Tables[0])), Compressor.ExeByte(GetDematdelReq(_dsdata.Tables[1])),Compressor.ExeByte(new bllMarRiskMonitor(CurrUserObj).FillMarginRisk(_dsdata.Tables[2])));

                }
                // When WriteXmlFlag is set, the result DataSet is written out under
                // "marginvalueds_" followed by a fresh file name.
                if (bllBase.WriteXmlFlag()) XmlFileWriter.DataSetToXml(_dsdata, "marginvalueds_" + bllBase.getFileName());
            }
            BackgroundWorker objBackground = new BackgroundWorker();
            objBackground.DoWork += (xxx, yyy) =>
            {
            };
            objBackground.RunWorkerAsync();
            // The zip is built before the data-layer object, container list and DataSet are
            // disposed below.
            clsZipFile response = Compressor.Execute(ContainerList);

            objNSE.Dispose();
            objNSE = null;
            DisposeGenericList(ref ContainerList);
            DisposeDataSet(ref _dsdata);
            return response;
        }

        /// <summary>
        /// Returns the path from getDownloadPath(fileName) only if its full form lies inside the
        /// download folder, and throws UnauthorizedAccessException otherwise.
        /// </summary>
        private static string ResolveDownloadFile(string fileName)
        {
            string baseDir = bllBase.getDownloadPath("");
            // An empty download path falls back to the current directory, because Path.GetFullPath
            // throws on an empty string.
            baseDir = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
            // The trailing separator makes the prefix test match whole folder names. With it, a
            // base of "C:\dl\" does not accept "C:\dl2\x".
            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()) && !baseDir.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                baseDir += Path.DirectorySeparatorChar;
            string filePath = bllBase.getDownloadPath(fileName);
            // GetFullPath collapses ".." segments, so a name that climbs out of the folder, such
            // as "C:\dl\..\x", becomes "C:\x" and fails the test below.
            string fullPath = Path.GetFullPath(string.IsNullOrEmpty(filePath) ? "." : filePath);
            // The comparison ignores case, so paths that differ only in letter case still count as
            // inside the folder.
            if (!fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                throw new UnauthorizedAccessException("The requested file is outside the download folder.");
            // The caller gets the path as getDownloadPath produced it, not the normalized fullPath
            // used for the check.
            return filePath;
        }
    }
}
