/*
 * Exports a firm's stock and POA position data for one POA date, chosen by software provider, and
 * returns it as a zip plus a second zip for the grid view. Required inputs are checked first, and
 * each failure returns null with a message put in front of p_Error. The FT, KarvyRSV1 and LDTrader
 * providers hand off to bllFTPositionFileExport and return at once. Every other provider runs a
 * provider-specific routine that writes files to the download path, fills DataTables and returns a
 * status string. If that status starts with the success code, the written file names are gathered,
 * a grid zip is built from the tables, and a zip of the listed files is returned.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Net.Security;
using System.Reflection;
using System.Collections;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.DirectoryServices;
using System.Xml.Serialization;
using Microsoft.VisualBasic;
using System.Linq;
using System.Net.Http;
using System.Web.Script.Serialization;
using System.Net.Http.Headers;
using System.Web;
using System.ServiceModel.Channels;
using System.Net.NetworkInformation;
using DataTable = System.Data.DataTable;
using System.CodeDom.Compiler;

namespace BLL
{
    public partial class bllService1 : BLL.BllDisposable
    {
        
        /// <summary>
        /// Returns null on any failure, with the reason in p_Error. On success it returns the
        /// export zip and copies the grid zip's name and stream into toGridVal, so the caller must
        /// pass a non-null toGridVal. Each provider branch reads only some of the parameters, and
        /// the rest are ignored for that provider.
        /// </summary>
        public Model.clsZipFile LD_PositionFileExport(string tcDataString, string tcUserid, string tcUserpass, string tcDataCriteria, string tcFirmFilter, DateTime tdPOAdate, string tcStockfile, string tcPOAFile, string tcFilePath, string tcFirmnumber, string tcFinancialYear, string tcExportdatafor, int tnPoaSeperateFile, int tnTodelben, int tnPoaseperatefile, int tnIgnoresales, int tnVarmargin, double tnCreditforsalehaircut, string tcVersioncontrol, int tnBranchsort, int tnEntirestock, string tcStockOutputFilename, string tcPoaOutputFilename, int tnExternalpoa, int tnDeducttodayqty, int tnStocklogic, int tnCfshaircut, int tnIpaddress, string tcAppType, ref string p_Error, ref Model.clsZipFile toGridVal, int tnLoginFirm, int tnSoftwareprovider, int tnActiveclients, int tnNricfs, int tnHasindicator, int tnProductcontrol, string tcBookType, string tcClientFilter, string tcExchangeCode, int tnIgnoreprovider, string tcSelectedFirms, int tnIgnoreFirm, bool tlMarginacrosscompanies, bool tlPoastockacrosscompanies, bool tlIgnoreprodr, int tnNriclearstocks, int tnIgnorePoabenefitflag, int tnPersonalhaircut, int tnIncludemarginstock, int tnIscollateral, int tnProductenabled, int tnCostaverageprice, int tnIgnoreSebimtfmarginstock, int tnIncludeSebimtfmarginstock, int tnSeperateT1stock, int tnStockbifurcation, int tnGlobalaverageprice, int tnPortfolioprice, int tnPoabankseperatefile, double tnPoabankhaircut, int tnClearstocksfornonpoa, int tnAboveage, int tnVaratcfhaircut, int tnPledgeinvocation, DateTime tdTransactiondate, int tnIgnoreofferforbuy, DateTime tdTranminusdate, int tnPledgenosell, int tnIncludenonpoa, int tnIgnorecusastocks, int tnIgnoreSebimtf, int tnOnlydefaultproduct, int tnIgnorenriclients, double tnSarsforsalehaircut, DateTime tdEndTransactiondate, int tnIncludenonpoafreestocks, int tnProductbreakup, int tnGlobalnetaverage, int tnDeliveryAveragePrice, int tnOnlybencusaccount, int Tplus5stockenabled, int tnFastmethod, int tnSegmentwise, int tnUsecommonscripmaster, int tnOptType, string tcPriderenversioncontrol, string tcBrilarixversioncontrol, int tnIgnoreCashapprovedscrip, int tnFreePoaseperatefile, string tcGreekversioncontrol, int tnProductwisefile, double tnCuspaCfshaircut, string tcItmsversioncontrol, string tcHawkeyeversioncontrol, int tnIncrementalfile, DateTime tdIncrementaldate, int tnCcCollateralbenefit, double tnCcAdditionalhaircut, Model.FTPositionParam _param, string tcCumballaVersion, int tnIgnoreSuffix, int tn100Percenthaircut, int tnCollateralaspledge, int tnMtfSeperatecollateral, int tnSeperatenonpoafile, int tnCostMarketaverage, string tcSymphonyversioncontrol, int tnExportposition)
        {
            // These start as empty tables. Most provider routines replace them through out or ref
            // arguments. The RMS/Deynamix branch does not, so both stay empty there and the
            // file-list loop below adds nothing for those providers.
            DataTable ldt_AND = new DataTable();
            DataTable ldt_Grp = new DataTable();

            // Built once and shared. It is passed to the Tradelabs and general Stockfile routines,
            // then joined to the download path after a successful export and read back as XML if a
            // file with that name exists.
            string lcFileName = LDLIB.ConfigManager.GetStorageLocation() + bllBase.getFileName() + ".xml";
            try
            {
                // The checks run in a fixed order and the first blank value wins. Each one puts
                // its message in front of whatever p_Error already held, and returns null before
                // any logging or export work starts.
                if (tcDataString.Trim() == string.Empty)
                {
                    p_Error = "Datastring Missing.." + p_Error;
                    return null;
                }
                if (tcUserid.Trim() == string.Empty)
                {
                    p_Error = "Userid Missing..." + p_Error;
                    return null;
                }
                if (tcUserpass.Trim() == string.Empty)
                {
                    p_Error = "Userpass Missing..." + p_Error;
                    return null;
                }
                if (tcFirmFilter.Trim() == string.Empty)
                {
                    p_Error = "FirmFilter Missing..." + p_Error;
                    return null;
                }
                if (tdPOAdate.ToString().Trim() == string.Empty)
                {
                    p_Error = "POA.Date is Missing..." + p_Error;
                    return null;
                }
                if (tcStockfile.ToString().Trim() == string.Empty)
                {
                    p_Error = "Stockfile name is missing..." + p_Error;
                    return null;
                }
                else
                {
                    // Adds an underscore, then the current day, three-letter month and four-digit
                    // year from DateTime.Now, then ".xml". For example, "Stock" becomes "Stock_"
                    // plus that date text plus ".xml". Only the Tradelabs, Prideren and general
                    // Stockfile routines receive this name.
                    tcStockfile = tcStockfile.ToString().Trim() + DateTime.Now.ToString("_ddMMMyyyy") + ".xml";
                }

                if (tcPOAFile.ToString().Trim() == string.Empty)
                {
                    p_Error = "POA File Name missing..." + p_Error;
                    return null;
                }
                else
                {
                    // The POA file name gets the same date suffix and extension as the stock file
                    // name, and goes to the same three routines.
                    tcPOAFile = tcPOAFile.ToString().Trim() + DateTime.Now.ToString("_ddMMMyyyy") + ".xml";
                }

                if (tcFirmnumber.ToString().Trim() == string.Empty)
                {
                    p_Error = "Firm Number Missing..." + p_Error;
                    return null;
                }
                if (tcFinancialYear.ToString().Trim() == string.Empty)
                {
                    p_Error = "Financial Year Missing..." + p_Error;
                    return null;
                }
                if (tcExportdatafor.ToString().Trim() == string.Empty)
                {
                    p_Error = "ExportDataFor Missing..." + p_Error;
                    return null;
                }
                if (tcVersioncontrol.ToString().Trim() == string.Empty)
                {
                    p_Error = "Fileversion not configure..." + p_Error;
                    return null;
                }


                // Records the start of the export in option history, with the provider code turned
                // into text by DescribeResultCode. A matching entry is written after a successful
                // provider run.
                new BLL.evviLorClassLibrary(CurrentUser).OptionHistory("Export Data", "(Interface provider hint: " + DescribeResultCode(tnSoftwareprovider) + ")/Velocity export is triggered with the input of FT Position AMC", 1586, "", "", "", 0, true, 1);

                // These three providers use their own obligation export. It returns both zips
                // directly, so none of the filter strings, provider routines or success-code
                // checks below apply to them.
                if (tnSoftwareprovider == (int)LDProvider.FT || tnSoftwareprovider == (int)LDProvider.KarvyRSV1 || tnSoftwareprovider == (int)LDProvider.LDTrader)
                {
                    Model.FTPositionFileExportParams loProp = new Model.FTPositionFileExportParams();
                    loProp.cBookTypeCode = tcBookType;
                    loProp.cClientFilter = tcClientFilter;
                    loProp.cExchangeCode = tcExchangeCode;
                    loProp.cExportDataFor = tcExportdatafor;
                    loProp.cFirmFilter = tcFirmFilter;
                    loProp.cVersionControl = tcVersioncontrol;
                    loProp.dPOADate = tdPOAdate;
                    loProp.nInVarMargin = tnVarmargin;
                    loProp.cSelectedFirms = tcSelectedFirms;
                    loProp.nIgnoreFirm = tnIgnoreFirm;
                    loProp.lMarginacrosscompanies = tlMarginacrosscompanies;
                    loProp.lPoastockacrosscompanies = tlPoastockacrosscompanies;
                    loProp.lIgnoreprodr = tlIgnoreprodr;
                    loProp.tnProductcontrol = tnProductcontrol;
                    // The field named tnOptTyp receives the software provider code, not tnOptType.
                    loProp.tnOptTyp = tnSoftwareprovider;
                    loProp.tnIncludeSebimtfmarginstock = tnIncludeSebimtfmarginstock;

                    Model.clsZipFile stkCusOutput = null;
                    // getObligationInfo returns the main export zip and gives the grid zip through
                    // its out argument. Both are read without a null check, so a null from either
                    // surfaces as an exception in the catch block below.
                    Model.clsZipFile outputReply = new bllFTPositionFileExport(CurrentUser).getObligationInfo(loProp, out stkCusOutput);
                    toGridVal.ZipName = stkCusOutput.ZipName;
                    toGridVal.ZipStream = stkCusOutput.ZipStream;
                    loProp = null;
                    // The caller gets a new clsZipFile that carries the same name and stream as
                    // the reply, not the reply object itself.
                    return new Model.clsZipFile() { ZipName = outputReply.ZipName, ZipStream = outputReply.ZipStream };
                }
                else
                {
                    DataTable ldt_Srcip = new DataTable();
                    DataTable ldt_Cl = new DataTable();

                    // Every filter embeds the POA date formatted with DATE_FORMAT_DDMMMYYYY. The
                    // DATE_FORMAT variants format the PERIOD_DATE column as day, abbreviated month
                    // and year before the LIKE comparison. The plain variants compare the column
                    // value directly. Each routine below receives only the filters it takes.
                    System.String lc_sroRowfilter = string.Format("DATE_FORMAT(PERIOD_DATE,'%d%b%Y') Like '{0}'", tdPOAdate.ToString(bllBase.DATE_FORMAT_DDMMMYYYY));
                    System.String lc_Newsrofilter = string.Format("PERIOD_DATE Like '{0}'", tdPOAdate.ToString(bllBase.DATE_FORMAT_DDMMMYYYY));
                    System.String lc_sroAufilter = string.Format("DATE_FORMAT(PERIOD_DATE,'%d%b%Y') Like '{0}'", tdPOAdate.ToString(bllBase.DATE_FORMAT_DDMMMYYYY));
                    System.String lc_NewsroAufilter = string.Format("PERIOD_DATE Like '{0}'", tdPOAdate.ToString(bllBase.DATE_FORMAT_DDMMMYYYY));
                    System.String lc_StockRowfilter = string.Format("STOCK_DATE Like '{0}'", tdPOAdate.ToString(bllBase.DATE_FORMAT_DDMMMYYYY));
                    System.String lc_StockAufilter = string.Format("PERIOD_DATE Like '{0}'", tdPOAdate.ToString(bllBase.DATE_FORMAT_DDMMMYYYY));
                    System.String lc_ClientRowfilter = string.Format("PERIOD_DATE Like '{0}'", tdPOAdate.ToString(bllBase.DATE_FORMAT_DDMMMYYYY));
                    System.String lc_ClientAufilter = string.Format("PERIOD_DATE Like '{0}'", tdPOAdate.ToString(bllBase.DATE_FORMAT_DDMMMYYYY));
                    System.String lc_DiscRowfilter = string.Format("PERIOD_DATE Like '{0}'", tdPOAdate.ToString(bllBase.DATE_FORMAT_DDMMMYYYY));
                    System.String lc_DiscAufilter = string.Format("PERIOD_DATE Like '{0}'", tdPOAdate.ToString(bllBase.DATE_FORMAT_DDMMMYYYY));
                    System.String lc_ClearEnRowfilter = string.Format("DATE_FORMAT(PERIOD_DATE,'%d%b%Y') Like '{0}'", tdPOAdate.ToString(bllBase.DATE_FORMAT_DDMMMYYYY));
                    System.String lc_NewClearEnRowfilter = string.Format("PERIOD_DATE Like '{0}'", tdPOAdate.ToString(bllBase.DATE_FORMAT_DDMMMYYYY));
                    System.String lc_ClearEnAufilter = string.Format("DATE_FORMAT(PERIOD_DATE,'%d%b%Y') Like '{0}'", tdPOAdate.ToString(bllBase.DATE_FORMAT_DDMMMYYYY));
                    System.String lc_NewClearEnAufilter = string.Format("PERIOD_DATE Like '{0}'", tdPOAdate.ToString(bllBase.DATE_FORMAT_DDMMMYYYY));
                    System.String lc_Masterfilter = string.Format("PERIOD_DATE Like '{0}'", tdPOAdate.ToString(bllBase.DATE_FORMAT_DDMMMYYYY));
                    System.String lc_ClFilter = string.Format("PERIOD_DATE Like '{0}'", tdPOAdate.ToString(bllBase.DATE_FORMAT_DDMMMYYYY));
                    System.String lc_NewClFilter = string.Format("PERIOD_DATE Like '{0}'", tdPOAdate.ToString(bllBase.DATE_FORMAT_DDMMMYYYY));
                    System.String lc_HrclRowfilter = string.Format("PERIOD_DATE Like '{0}'", tdPOAdate.ToString(bllBase.DATE_FORMAT_DDMMMYYYY));
                    System.String lc_HrclAufilter = string.Format("PERIOD_DATE Like '{0}'", tdPOAdate.ToString(bllBase.DATE_FORMAT_DDMMMYYYY));
                    // Synergy, Velocity and RMG share the Melnorio routine. Its status string
                    // becomes p_Error and drives the success check below.
                    if (tnSoftwareprovider == (int)LDProvider.Synergy || tnSoftwareprovider == (int)LDProvider.Velocity || tnSoftwareprovider == (int)LDProvider.RMG)
                    {
                        System.String lcSynergyPosRowfilter = string.Format("DATE_FORMAT(PERIOD_DATE,'%d%b%Y') Like '{0}'", tdPOAdate.ToString(bllBase.DATE_FORMAT_DDMMMYYYY));
                        System.String lcSynergyPosAufilter = string.Format("DATE_FORMAT(PERIOD_DATE,'%d%b%Y') Like '{0}'", tdPOAdate.ToString(bllBase.DATE_FORMAT_DDMMMYYYY));
                        // One argument slot changes by provider. Velocity and RMG pass
                        // tnIgnorenriclients, and Synergy passes tnProductwisefile in that same
                        // position.
                        string lcSynergy = new BLL.evviLorClassLibrary(CurrentUser).Melnorio_Stockfile(tcFirmFilter, tdPOAdate, bllBase.getDownloadPath(), tnVarmargin, tcVersioncontrol, out ldt_AND, out ldt_Grp, tnDeducttodayqty, tnIpaddress, out ldt_Srcip, tnLoginFirm, tnActiveclients, lc_sroRowfilter, tnProductcontrol, out ldt_Cl, lc_ClearEnAufilter, tnEntirestock, tnSoftwareprovider, tdTransactiondate, lcSynergyPosRowfilter, tnIgnoreSebimtf, lcSynergyPosAufilter, tnGlobalaverageprice, tnPortfolioprice, tnCostaverageprice, tnIgnoreprovider, tnDeliveryAveragePrice, tnProductbreakup, tnGlobalnetaverage, tnIncludenonpoa, tnSegmentwise, tnUsecommonscripmaster, (tnSoftwareprovider == (int)LDProvider.Velocity || tnSoftwareprovider == (int)LDProvider.RMG) ? tnIgnorenriclients : tnProductwisefile, tnIncrementalfile, tdIncrementaldate, tdEndTransactiondate, tnIgnoreSuffix, tnCollateralaspledge, tnFastmethod, tnMtfSeperatecollateral);
                        p_Error = lcSynergy;
                    }
                    else if (tnSoftwareprovider == (int)LDProvider.Boltonweb)
                    {
                        // Boltonweb returns its status straight into p_Error and fills the same
                        // three tables as the Melnorio routine.
                        p_Error = new BLL.evviLorClassLibrary(CurrentUser).Boltonweb_Stockfile(tcFirmFilter, tdPOAdate, bllBase.getDownloadPath(), tnVarmargin, tcVersioncontrol, out ldt_AND, out ldt_Grp, tnDeducttodayqty, tnIpaddress, out ldt_Srcip, tnLoginFirm, tnActiveclients, lc_sroRowfilter, tnProductcontrol, out ldt_Cl, lc_ClearEnAufilter, tnEntirestock, tnIgnoreprovider, tdTransactiondate, tdEndTransactiondate, tnPledgeinvocation, tnUsecommonscripmaster);
                    }
                    else if (tnSoftwareprovider == (int)LDProvider.Tradelabs)
                    {
                        // Tradelabs calls the data-access library directly and takes the tables by
                        // ref instead of out, so the empty tables created above are passed in and
                        // may be replaced. It also receives lcFileName, which is read back later.
                        p_Error = new DAL.dalLDClassLibrary(CurrentUser).Tradelabs_Stockfile(tcDataCriteria, tcFirmFilter, tdPOAdate, tcStockfile, tcPOAFile, bllBase.getDownloadPath(), tcExportdatafor, tnPoaSeperateFile, tnTodelben, tnIgnoresales, tcVersioncontrol, tnBranchsort, tnEntirestock, ref ldt_AND, ref ldt_Grp, tnExternalpoa, tnDeducttodayqty, tnStocklogic, tnIpaddress, ref ldt_Srcip, tnLoginFirm, tnSoftwareprovider, tnActiveclients, tnNriclearstocks, tnIgnorePoabenefitflag, tnIgnoreprovider, tnIncludemarginstock, tnProductenabled, tnCostaverageprice, tnIgnoreSebimtfmarginstock, tnIncludeSebimtfmarginstock, tnStockbifurcation, lcFileName, tnGlobalaverageprice, tnPortfolioprice, tnPoabankseperatefile, tnPoabankhaircut, tnClearstocksfornonpoa, tnAboveage, tnPledgeinvocation, tdTransactiondate, tnIgnoreofferforbuy, tdTranminusdate, tnIncludenonpoa, tnIgnorecusastocks, tdEndTransactiondate, tnIncludenonpoafreestocks);
                    }
                    else if (tnSoftwareprovider == (int)LDProvider.Intellect)
                    {
                        // Intellect receives the master filter in addition to the shared set of
                        // arguments.
                        p_Error = new BLL.evviLorClassLibrary(CurrentUser).Intellect_Stockfile(tcFirmFilter, tdPOAdate, bllBase.getDownloadPath(), tnVarmargin, tcVersioncontrol, out ldt_AND, out ldt_Grp, tnDeducttodayqty, tnIpaddress, out ldt_Srcip, tnLoginFirm, tnActiveclients, lc_sroRowfilter, tnProductcontrol, out ldt_Cl, lc_ClearEnAufilter, tnEntirestock, tnCostaverageprice, lc_Masterfilter, tnIgnoreprovider);
                    }
                    else if (tnSoftwareprovider == (int)LDProvider.RMS || tnSoftwareprovider == (int)LDProvider.Deynamix)
                    {
                        // Deynamix is given hub option 2 and RMS is given hub option 5. No other
                        // value reaches getClientHolding from this branch.
                        int tnHubOption = tnSoftwareprovider == (int)LDProvider.Deynamix ? 2 : 5;
                        // getClientHolding overwrites seven of the date filter strings through out
                        // arguments. After this call those variables hold whatever names it
                        // returns. The server downloads and the zip list below then use them as
                        // file names for RMS and Deynamix.
                        p_Error = new BLL.evviLorClassLibrary(CurrentUser).getClientHolding(tdPOAdate, tcExportdatafor, tnTodelben, tnIgnoresales, tnVarmargin, tcVersioncontrol, tnEntirestock, tcStockOutputFilename, tcPoaOutputFilename, tnCfshaircut, tnProductcontrol, tcBookType, tcExchangeCode, tcSelectedFirms, tnIgnoreFirm, tlMarginacrosscompanies, tlPoastockacrosscompanies, tlIgnoreprodr, out lc_DiscRowfilter, out lc_DiscAufilter, out lc_ClientRowfilter, out lc_ClientAufilter, out lc_ClFilter, out lc_NewClearEnAufilter, out lc_HrclRowfilter, tnHubOption);
                    }
                    else
                    {
                        // Start and stop are logged only around the Prideren and Stockfile
                        // routines.
                        BLL.bllBase.WriteLog("Export time", "Velocity export process is stat at :" + DateTime.Now.ToString(), "7", true, true);
                        // FILE_VARN goes through the Prideren routine. Every other version control
                        // goes through the general Stockfile routine.
                        if (tcVersioncontrol == Constant.FILE_VARN)
                            p_Error = new BLL.evviLorClassLibrary(CurrentUser).Prideren_Stockfile(tcFirmFilter, tdPOAdate, tcStockfile, tcPOAFile, bllBase.getDownloadPath(), tnVarmargin, tcVersioncontrol, out ldt_AND, out ldt_Grp, tnDeducttodayqty, tnIpaddress, out ldt_Srcip, tnLoginFirm, tnActiveclients, lc_sroRowfilter, lc_Newsrofilter, lc_sroAufilter, lc_NewsroAufilter, lc_StockRowfilter, lc_StockAufilter, tnProductcontrol, out ldt_Cl, lc_NewClFilter, lc_ClearEnAufilter, tnEntirestock, tnPoaSeperateFile, lc_ClearEnRowfilter, true, tnIgnorePoabenefitflag, tnIgnoresales, tnIgnoreSebimtfmarginstock, tnSeperateT1stock, lc_NewClearEnRowfilter, tnNriclearstocks, lc_HrclAufilter, tnAboveage, tnIgnoreofferforbuy, tnIscollateral, tnOnlydefaultproduct, tnIgnorenriclients, tnIgnoreprovider);
                        else
                            p_Error = new BLL.evviLorClassLibrary(CurrentUser).Stockfile(tcDataCriteria, tcFirmFilter, tdPOAdate, tcStockfile, tcPOAFile, bllBase.getDownloadPath(), tcExportdatafor, tnPoaSeperateFile, tnTodelben, tnIgnoresales, tnVarmargin, tnCreditforsalehaircut, tcVersioncontrol, tnBranchsort, tnEntirestock, out ldt_AND, out ldt_Grp, tnExternalpoa, tnDeducttodayqty, tnStocklogic, tnCfshaircut, tnIpaddress, out ldt_Srcip, tnLoginFirm, tnSoftwareprovider, tnActiveclients, tnNricfs, tnHasindicator, tnNriclearstocks, tnIgnorePoabenefitflag, tnIgnoreprovider, tnPersonalhaircut, tnIncludemarginstock, tnIscollateral, tnCostaverageprice, tnIgnoreSebimtfmarginstock, tnStockbifurcation, lcFileName, tnGlobalaverageprice, tnPortfolioprice, tnPoabankseperatefile, tnPoabankhaircut, tnClearstocksfornonpoa, tnAboveage, tnVaratcfhaircut, tnPledgeinvocation, tcStockOutputFilename, tdTransactiondate, tnIgnoreofferforbuy, tdTranminusdate, tnPledgenosell, tnIncludenonpoa, tnIgnorecusastocks, tnSarsforsalehaircut, tdEndTransactiondate, tnIncludenonpoafreestocks, tnIgnoreSebimtf, tnProductbreakup, tnGlobalnetaverage, tnOnlybencusaccount, Tplus5stockenabled, tnFastmethod, tnOptType, tcPriderenversioncontrol, tcBrilarixversioncontrol, tnIgnoreCashapprovedscrip, tnFreePoaseperatefile, tcGreekversioncontrol, tcExchangeCode, tnCuspaCfshaircut, tcItmsversioncontrol, tcHawkeyeversioncontrol, tnCcCollateralbenefit, tnCcAdditionalhaircut, _param.tnIncrementalFile, tcCumballaVersion, tn100Percenthaircut, tnCollateralaspledge, tnSeperatenonpoafile, tnCostMarketaverage, tcSymphonyversioncontrol, tnExportposition);
                        BLL.bllBase.WriteLog("Export time", "Velocity export process is stopped at :" + DateTime.Now.ToString(), "7", true, true);

                    }
                    // Only the first two characters of the status are compared with
                    // RETURN_SUCCESS. A status shorter than two characters makes Substring throw,
                    // which ends in the catch block. Any other status returns null and leaves the
                    // provider's message in p_Error.
                    if (p_Error.Substring(0, 2) == bllBase.RETURN_SUCCESS)
                    {
                        // The job id stays empty for every download made below.
                        string lc_JobId = string.Empty;
                        string lcDestinationPath = bllBase.getDownloadPath();
                        ArrayList lalist = new ArrayList();
                        // The first column of each ldt_AND row holds a file path. The download
                        // path is removed so that the list keeps names relative to that folder,
                        // the form the zip step receives.
                        foreach (DataRow dr in ldt_AND.Rows)
                        {
                            // For this one firm number with the Velocity provider, rows whose
                            // upper-cased path contains "OS" are left out of the zip. Every other
                            // firm and provider keeps all rows.
                            if (CurrentUser.FirmNumber == "106732812" && tnSoftwareprovider == (int)LDProvider.Velocity)
                            {
                                if (!dr[0].ToString().ToUpper().Contains("OS"))
                                    lalist.Add(dr[0].ToString().Replace(bllBase.getDownloadPath(), ""));
                            }
                            else
                                lalist.Add(dr[0].ToString().Replace(bllBase.getDownloadPath(), ""));
                        }
                        // For this group of version controls, only Deynamix fetches extra files.
                        // Any other provider in the group adds nothing beyond the ldt_AND rows.
                        if (tcVersioncontrol == Constant.FILE_VLAT || tcVersioncontrol == Constant.FILE_3C || tcVersioncontrol == Constant.FILE_6FIELD || tcVersioncontrol == Constant.FILE_NSEFO || tcVersioncontrol == Constant.FILE_NSEHUB || tcVersioncontrol == Constant.FILE_BSEHUB)
                        {
                            if (tnSoftwareprovider == (int)LDProvider.Deynamix)
                            {
                                // dataAccess is a class member, not a local. It is created for the
                                // seven downloads, then disposed and set to null so that later
                                // code never sees a disposed instance. Each download copies one
                                // file named by getClientHolding from tcFilePath to the same name
                                // under the download path.
                                dataAccess = new DAL.dalLDClassLibrary(CurrentUser);
                                dataAccess.Serverfiledownload(lc_JobId, lc_DiscRowfilter, tcFilePath, lcDestinationPath + lc_DiscRowfilter);
                                dataAccess.Serverfiledownload(lc_JobId, lc_DiscAufilter, tcFilePath, lcDestinationPath + lc_DiscAufilter);
                                dataAccess.Serverfiledownload(lc_JobId, lc_ClientRowfilter, tcFilePath, lcDestinationPath + lc_ClientRowfilter);
                                dataAccess.Serverfiledownload(lc_JobId, lc_ClientAufilter, tcFilePath, lcDestinationPath + lc_ClientAufilter);
                                dataAccess.Serverfiledownload(lc_JobId, lc_ClFilter, tcFilePath, lcDestinationPath + lc_ClFilter);
                                dataAccess.Serverfiledownload(lc_JobId, lc_NewClearEnAufilter, tcFilePath, lcDestinationPath + lc_NewClearEnAufilter);
                                dataAccess.Serverfiledownload(lc_JobId, lc_HrclRowfilter, tcFilePath, lcDestinationPath + lc_HrclRowfilter);
                                dataAccess.Dispose();
                                dataAccess = null;
                                // The same seven names are added to the zip list, in the order
                                // they were downloaded.
                                lalist.Add(lc_DiscRowfilter);
                                lalist.Add(lc_DiscAufilter);
                                lalist.Add(lc_ClientRowfilter);
                                lalist.Add(lc_ClientAufilter);
                                lalist.Add(lc_ClFilter);
                                lalist.Add(lc_NewClearEnAufilter);
                                lalist.Add(lc_HrclRowfilter);
                            }


                        }
                        else if (tcVersioncontrol == Constant.FILE_VARN)
                        {
                            // With FILE_VARN, RMS fetches and lists the same seven files as
                            // Deynamix does in the branch above.
                            if (tnSoftwareprovider == (int)LDProvider.RMS)
                            {
                                dataAccess = new DAL.dalLDClassLibrary(CurrentUser);
                                dataAccess.Serverfiledownload(lc_JobId, lc_DiscRowfilter, tcFilePath, lcDestinationPath + lc_DiscRowfilter);
                                dataAccess.Serverfiledownload(lc_JobId, lc_DiscAufilter, tcFilePath, lcDestinationPath + lc_DiscAufilter);
                                dataAccess.Serverfiledownload(lc_JobId, lc_ClientRowfilter, tcFilePath, lcDestinationPath + lc_ClientRowfilter);
                                dataAccess.Serverfiledownload(lc_JobId, lc_ClientAufilter, tcFilePath, lcDestinationPath + lc_ClientAufilter);
                                dataAccess.Serverfiledownload(lc_JobId, lc_ClFilter, tcFilePath, lcDestinationPath + lc_ClFilter);
                                dataAccess.Serverfiledownload(lc_JobId, lc_NewClearEnAufilter, tcFilePath, lcDestinationPath + lc_NewClearEnAufilter);
                                dataAccess.Serverfiledownload(lc_JobId, lc_HrclRowfilter, tcFilePath, lcDestinationPath + lc_HrclRowfilter);
                                dataAccess.Dispose();
                                dataAccess = null;
                                lalist.Add(lc_DiscRowfilter);
                                lalist.Add(lc_DiscAufilter);
                                lalist.Add(lc_ClientRowfilter);
                                lalist.Add(lc_ClientAufilter);
                                lalist.Add(lc_ClFilter);
                                lalist.Add(lc_NewClearEnAufilter);
                                lalist.Add(lc_HrclRowfilter);
                            }
                            else
                            {
                                // Non-RMS providers under FILE_VARN add these eight strings, built
                                // from the POA date at the top of the branch, to the zip list.
                                lalist.Add(lc_sroRowfilter);
                                lalist.Add(lc_Newsrofilter);
                                lalist.Add(lc_sroAufilter);
                                lalist.Add(lc_NewsroAufilter);
                                lalist.Add(lc_StockRowfilter);
                                lalist.Add(lc_StockAufilter);
                                lalist.Add(lc_NewClFilter);
                                lalist.Add(lc_NewClearEnRowfilter);
                            }
                        }
                        // Written only after a successful provider status, after the file list is
                        // complete.
                        new BLL.evviLorClassLibrary(CurrentUser).OptionHistory("Export Data", "(Interface provider hint: " + DescribeResultCode(tnSoftwareprovider) + ")/Velocity export is completed for the input of FT Position AMC", 1586, "", "", "", 0, true, 1);

                        //Get All Data
                        if (System.IO.File.Exists(lcDestinationPath + lcFileName))
                        {
                            ldt_Srcip = new DataTable();
                            ldt_Srcip.ReadXml(lcDestinationPath + lcFileName);
                        }
                        // The position table is renamed before it is put in the DataSet, so the
                        // grid export finds it under this name next to the group table.
                        ldt_Srcip.TableName = "dtCustPosition";
                        DataSet ldSet = new DataSet();
                        ldSet.Tables.Add(ldt_Srcip);
                        ldSet.Tables.Add(ldt_Grp);
                        Model.clsZipFile stkCusOutput = new Model.clsZipFile();
                        // Bolton, whether set as the provider or as the option type, builds the
                        // grid zip from the position table alone, and only when
                        // _param.tnShowDataGrid is 1. Otherwise stkCusOutput stays a new, empty
                        // clsZipFile and toGridVal receives its default name and stream.
                        if (tnSoftwareprovider == (int)LDProvider.Bolton || tnOptType == (int)LDProvider.Bolton)
                        {
                            if (_param.tnShowDataGrid == 1)
                                stkCusOutput = new bllFTPositionFileExport().LD_StkBifurcation(ldt_Srcip);
                        }
                        else
                            stkCusOutput = new bllFTPositionFileExport().LD_PositionFileExport(ldSet);
                        // toGridVal is set only on this success path and on the FT path. Failures
                        // return without touching it.
                        toGridVal.ZipName = stkCusOutput.ZipName;
                        toGridVal.ZipStream = stkCusOutput.ZipStream;
                        // The three tables are emptied, disposed and cleared before returning. The
                        // DataSet still holds two of them, and the zip list has already taken its
                        // file names from ldt_AND.
                        ldt_AND.Rows.Clear();
                        ldt_AND.Columns.Clear();
                        ldt_AND.Dispose();
                        ldt_AND = null;
                        ldt_Grp.Rows.Clear();
                        ldt_Grp.Columns.Clear();
                        ldt_Grp.Dispose();
                        ldt_Grp = null;
                        ldt_Srcip.Rows.Clear();
                        ldt_Srcip.Columns.Clear();
                        ldt_Srcip.Dispose();
                        ldt_Srcip = null;
                        // The returned zip is built from the gathered file names, which are
                        // relative to the download path.
                        return Compressor.fnZipDataParam(lalist);
                    }
                    else return null;
                }
            }
            catch (Exception ex)
            {
                // A leading "3" is put in front of the exception message, and any text already in
                // p_Error is kept after it, so callers see the failure first.
                p_Error = "3" + ex.Message + p_Error;
                // Logs the message and stack trace with this method's name, the data string and
                // the user id, then returns null like the validation failures.
                WriteToErrorLog(ex.Message, ex.StackTrace, System.Reflection.MethodBase.GetCurrentMethod().Name, tcDataString, tcUserid);
                return null;
            }
            finally { }
        }
    }
}
