/*
 * Builds and serves update packages, and forwards stock-file, holding, payment and brokerage
 * requests to the data layer. GetNewVersionNo compares the caller's version with the file version
 * of the DevExpress.Xpo.v23.1.dll file in the application folder; when they differ, it checks that
 * a list of assemblies exists and zips them through Compressor. GetUpdaterVersionExe does the same
 * for Updater.exe alone. The remaining methods each assign a new dalLDClassLibrary to the shared
 * dataAccess field, forward their arguments unchanged apart from one reordering in
 * getClientHolding, and call ReleaseDataAccess in a finally block.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using DAL;
using System.Web;

namespace BLL
{
    public partial class evviLorClassLibrary : BllDisposable
    {
        /// <summary>
        /// Returns the Xpo file version and fills vVersionZipName and vNoOfFilesInZip when a
        /// package is built. It returns an empty string, leaving the outputs empty and 0, when the
        /// Xpo file is missing, when no version number is usable, or when both version values
        /// match.
        /// </summary>
        public string GetNewVersionNo(string vApplicationName, string vVersionFolderName, string vCurrentVersionNo, string DevDllVer, string lcDevexVer, out string vVersionZipName, out int vNoOfFilesInZip)
        {
            string Version = string.Empty;
            vVersionZipName = string.Empty;
            vNoOfFilesInZip = 0;
            // Holds the caller's version with its dots removed, and decides below which optional
            // files join the package; it stays 0 when neither input parses.
            int currentVernum = 0;

            if (!string.IsNullOrWhiteSpace(vCurrentVersionNo))
            {
                // "1.2.3" becomes "123" and parses to 123; a value that still has non-digits after
                // the dots are removed fails TryParse and leaves 0.
                int.TryParse(Convert.ToString(vCurrentVersionNo.Replace(".", "")), out currentVernum);
            }

            if (currentVernum == 0 && !string.IsNullOrWhiteSpace(DevDllVer) && DevDllVer.Contains(".") && DevDllVer.Length > 6)
            {
                int.TryParse(Convert.ToString(DevDllVer.Replace(".", "")), out currentVernum);

                if (currentVernum > 0)
                    vCurrentVersionNo = DevDllVer;
            }

            try
            {
                // BaseDirectory normally ends with a separator already, so the added backslash may
                // double it; every path below is built by plain concatenation onto this prefix.
                string base_path = AppDomain.CurrentDomain.BaseDirectory + @"\";
                // The path is lowercased first, so only a lowercase "bin\" segment is matched and
                // redirected into LDL_Upldtd_files. The two stock-file executables are taken from
                // this folder.
                string vUpldtdfilepath = base_path.ToLower().Replace("bin\\", "LDL_Upldtd_files\\");
                // An empty vCurrentVersionNo here skips all packaging and falls through to the
                // empty return.
                if (File.Exists(base_path + "DevExpress.Xpo.v23.1.dll") && !string.IsNullOrWhiteSpace(vCurrentVersionNo))
                {
                    FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(base_path + "DevExpress.Xpo.v23.1.dll");
                    Version = myFileVersionInfo.FileVersion;
                    // Both sides go through GetVersionNo, so the test below compares the values it
                    // produces, not the raw strings.
                    int version_MMDDYY = ExtensionMethods.HelperMethods.GetVersionNo(vCurrentVersionNo);
                    int version2_MMDDYY = ExtensionMethods.HelperMethods.GetVersionNo(Version);
                    int lnDevexSecondversion = 18062024;
                    int lnDevexMarchversion = 24011901;
                    // Any difference in either direction triggers packaging. Equal values mean the
                    // caller is current.
                    if (version2_MMDDYY != version_MMDDYY)
                    {
                        // The Guid keeps names unique per call; the name actually used is the one
                        // Compressor reports back.
                        vVersionZipName = vApplicationName + Guid.NewGuid().ToString();
                        // The list is a single comma-joined string that is split later, so
                        // base_path must not contain a comma. Some entries appear more than once
                        // and are zipped as listed.
                        var filesToZip = base_path + "BLL.dll" + "," + base_path + "DAL.dll" + "," + base_path + "Model.dll" + "," + base_path + "Microsoft.mshtml.dll" + "," + base_path + "VSMacroCtrl.dll" + "," + base_path + "HtmlAgilityPack.dll" + "," + base_path + "HtmlAgilityPack.xml" + ","
                             + base_path + "DevExpress.Data.v23.1.dll" + "," + base_path + "DevExpress.Data.Desktop.v23.1.dll" + "," + base_path + "DevExpress.Docs.v23.1.dll" + "," + base_path + "DevExpress.Images.v23.1.dll" + "," + base_path + "DevExpress.RichEdit.v23.1.Core.dll" + "," + base_path + "DevExpress.Charts.v23.1.Core.dll" + ","
                             + base_path + "DevExpress.PivotGrid.v23.1.Core.dll" + "," + vUpldtdfilepath + "Melnorio_Stockfile.exe" + "," + vUpldtdfilepath + "Intellect_Stockfile.exe" + ","
                             + base_path + "DevExpress.PivotGrid.v23.1.Core.dll" + "," + base_path + "DevExpress.PivotGrid.v23.1.ServerMode.Core.dll" + "," + base_path + "DevExpress.PivotGrid.v23.1.Web.dll" + "," + base_path + "DevExpress.Pdf.v23.1.Core.dll" + ","
                             + base_path + "DevExpress.XtraPivotGrid.v23.1.dll" + "," + base_path + "DevExpress.XtraReports.v23.1.dll" + "," + base_path + "DevExpress.XtraReports.v23.1.Extensions.dll" + "," + base_path + "DevExpress.Utils.v23.1.dll" + "," + base_path + "DevExpress.Data.v23.1.dll" + "," + base_path + "DevExpress.Sparkline.v23.1.Core.dll" + ","
                             + base_path + "DevExpress.Printing.v23.1.Core.dll" + "," + base_path + "DevExpress.Data.Desktop.v23.1.dll" + "," + base_path + "DevExpress.XtraPrinting.v23.1.dll" + "," + base_path + "DevExpress.Web.Mvc5.v23.1.dll" + "," + base_path + "DevExpress.XtraSpreadsheet.v23.1.Core.dll" + "," + base_path + "DevExpress.Printing.v23.1.Core.dll" + ","
                             + base_path + "DevExpress.XtraRichEdit.v23.1.Core.dll" + "," + base_path + "DevExpress.XtraReports.v23.1.dll" + "," + base_path + "DevExpress.RichEdit.v23.1.Core.dll";
                        // niso8583.dll is added only when it exists and the
                        // UploadedApplicationUsing setting is exactly "Web".
                        if (File.Exists(base_path + "niso8583.dll") && bllBase.WebConfigDirectVal("UploadedApplicationUsing") == "Web")
                            filesToZip = filesToZip + "," + base_path + "niso8583.dll";
                        // The extra entries are added only when currentVernum is at most 18062024.
                        // BuildConnectionTemplate's result is appended as returned, with no comma
                        // added here. With currentVernum 23150 this branch and the next both run.
                        if (!(currentVernum > lnDevexSecondversion))
                        {
                            filesToZip += BuildConnectionTemplate(base_path);
                        }
                        // Xpf.Core is added only when currentVernum is at most 24011901.
                        if (!(currentVernum > lnDevexMarchversion))
                        {
                            filesToZip += "," + base_path + "DevExpress.Xpf.Core.v23.1.dll";
                        }
                        // lcDevexVer is read only when the setting is "Web" because of
                        // short-circuit evaluation, so it must be non-null in that case.
                        if (bllBase.WebConfigDirectVal("UploadedApplicationUsing") == "Web" && !lcDevexVer.Contains("23.1"))
                        {
                            filesToZip += BuildConnectionTemplateConcat(base_path);
                        }
                        // These entries sit under an extra "bin\" below base_path, so they must
                        // exist in that subfolder, or the check below throws.
                        if (bllBase.WebConfigDirectVal("UploadedApplicationUsing") == "Web")
                        {
                            filesToZip = filesToZip + "," + base_path + "bin\\DevExpress.XtraFilterEditor.v23.1.dll"
                                         + "," + base_path + "bin\\DevExpress.XtraTreeList.v23.1.dll"
                                         + "," + base_path + "bin\\DevExpress.Excel.Core.v23.1.dll"
                                         + "," + base_path + "bin\\DevExpress.RichEdit.v23.1.Core.dll"
                                         + "," + base_path + "bin\\DevExpress.XtraSpellChecker.v23.1.Core.dll"
                                         + "," + base_path + "bin\\DevExpress.XtraGrid.v23.1.dll"
                                         + "," + base_path + "bin\\DevExpress.XtraEditors.v23.1.dll"
                                         + "," + base_path + "bin\\DevExpress.XtraLayout.v23.1.dll";
                        }

                        // StringSplitOptions.None keeps empty entries; an empty entry would fail
                        // the existence check.
                        string[] filePaths = filesToZip.Split(new string[] { "," }, StringSplitOptions.None);

                        // All paths are checked before any zipping starts, so one missing file
                        // stops the call without creating a zip. The exception goes to the catch
                        // below, which logs it.
                        foreach (var filepath in filePaths)
                        {
                            if (!File.Exists(filepath))
                                throw new Exception("\n\n File Path: " + filepath + " not found.");
                        }

                        // Compressor.createZip receives the file list and the requested name; its
                        // ZipName replaces the requested name in the output.
                        var clsZip = Compressor.createZip(vVersionZipName, filePaths);
                        vVersionZipName = clsZip.ZipName;
                        // The count is the fixed value 16, not the length of filePaths.
                        vNoOfFilesInZip = 16;
                        return Version;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are appended, with message and stack trace, to LoginError.txt in the
                // download path. A new Exception carrying only the message is thrown after that,
                // so callers do not get the original exception type.
                File.AppendAllText((bllBase.getDownloadPath("", false) + @"LoginError.txt"), ex.Message + Environment.NewLine + ex.StackTrace + Environment.NewLine);
                throw new Exception(ex.Message);
            }
            // Reached when no package was needed; callers see an empty version with
            // vVersionZipName empty and vNoOfFilesInZip 0.
            return "";
        }
        /// <summary>
        /// Returns a zip holding only Updater.exe when that file's version value is greater than
        /// the caller's. It returns null when the file is missing or is not newer.
        /// </summary>
        public clsZipFile GetUpdaterVersionExe(string cCurrentVersionNo)
        {
            clsZipFile clsZip = null;

            int currentVernum = 0;

            // A blank version leaves currentVernum at 0, so any Updater.exe whose GetVersionNo
            // value is positive is packaged.
            if (!string.IsNullOrWhiteSpace(cCurrentVersionNo))
                currentVernum = ExtensionMethods.HelperMethods.GetVersionNo(cCurrentVersionNo);

            string base_path = AppDomain.CurrentDomain.BaseDirectory + @"\";

            if (File.Exists(base_path + "Updater.exe"))
            {
                FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(base_path + "Updater.exe");

                string Version = myFileVersionInfo.FileVersion;

                int version2_MMDDYY = ExtensionMethods.HelperMethods.GetVersionNo(Version);

                // The test is strictly greater, so an equal version yields null, unlike
                // GetNewVersionNo, which packages on any difference.
                if (version2_MMDDYY > currentVernum)
                {
                    // The ServerUpdater_ prefix plus a Guid gives each package a unique name.
                    string vVersionZipName = String.Format(@"ServerUpdater_{0}", Guid.NewGuid());
                    clsZip = Compressor.createZip(vVersionZipName, new string[] {
                        base_path + "Updater.exe"
                    });
                }
            }
            // Callers must handle null as the "no update" case.
            return clsZip;
        }
        /// <summary>
        /// Each of these wrappers replaces the shared dataAccess field with a new dalLDClassLibrary
        /// bound to CurrUserObj. ReleaseDataAccess then runs in finally on both success and
        /// failure, so calls on one instance must not overlap.
        /// </summary>
        public DataTable getExchangeparameter(int tnAngleselection, int tnDatasessionid, string tcMainstring, string tcSubstring, string tcBackend, string tcDbfalias, string tcExchangecode, string tcOperation)
        {
            dataAccess = new DAL.dalLDClassLibrary(CurrUserObj);
            try { return dataAccess.getExchangeparameter(tnAngleselection, tnDatasessionid, tcMainstring, tcSubstring, tcBackend, tcDbfalias, tcExchangecode, tcOperation); }
            catch (Exception Ex) { throw Ex; }
            finally { ReleaseDataAccess(); }
        }
        /// <summary>
        /// Returns whatever string the data layer builds; no filtering happens here.
        /// </summary>
        public string BranchFilter()
        {
            dataAccess = new DAL.dalLDClassLibrary(CurrUserObj);
            try { return dataAccess.BranchFilter(); }
            catch (Exception Ex) { throw Ex; }
            finally { ReleaseDataAccess(); }
        }
        /// <summary>
        /// The Params list is passed through as is; order and content are defined by the data
        /// layer.
        /// </summary>
        public string CallCdslExport(List<string> Params)
        {
            dataAccess = new DAL.dalLDClassLibrary(CurrUserObj);
            try { return dataAccess.CallCdslExport(Params); }
            catch (Exception Ex) { throw Ex; }
            finally { ReleaseDataAccess(); }
        }
        /// <summary>
        /// Date arithmetic is done entirely by the data layer; this only forwards date and
        /// NoofDays.
        /// </summary>
        public string NextTradedDate(DateTime date, int NoofDays)
        {
            dataAccess = new DAL.dalLDClassLibrary(CurrUserObj);
            try { return dataAccess.NextTradedDate(date, NoofDays); }
            catch (Exception Ex) { throw Ex; }
            finally { ReleaseDataAccess(); }
        }
        /// <summary>
        /// Loads an existing zip file from disk into a clsZipFile without touching dataAccess.
        /// </summary>
        public clsZipFile FiletoClszip(string mZipFileLocation) { return Compressor.FiletoClszip(mZipFileLocation); }
        /// <summary>
        /// Forwards every argument in the same order; the four out tables are filled by the data
        /// layer and passed back through.
        /// </summary>
        public string Prideren_Stockfile(string tcFirmfilter, DateTime tdPoadate, string tcStockfile, string tcPoafile, string tcFilepath, int tnVarmargin, string tcVersioncontrol, out DataTable tblFilename, out DataTable tblErrorlog, int tnDeducttodayqty, int tnIpaddress, out System.Data.DataTable tblStockdetails, int tnLoginFirm, int tnActiveclients, string tcFirstoperation, string tcBtstFile, string tcLedgerFile, string tcHoldingFile, string tcMutualfundfile, string tcNselSpotfile, int tnProductcontrol, out DataTable tblFinance, string tcHoldwithCollatfile, string tcIsinHoldfile, int tnEntireStockbenefit, int tnSeperatePoafile, string tcPoabenFile, bool tlPriderenfile, int tnIgnorePoabenefitflag, int tnIgnoresales, int tnIgnoreSebimtfmarginstock, int tnSeperateT1stock, string tcT1Filename, int tnNriclearstocks, string tcBsemutualfilename, int tnAboveage, int tnIgnoreofferforbuy, int tnIscollateral, int tnOnlydefaultproduct, int tnIgnorenriclients, int tnIgnoreprovider)
        {
            dataAccess = new DAL.dalLDClassLibrary(CurrUserObj);
            try
            {
                return dataAccess.Prideren_Stockfile(tcFirmfilter, tdPoadate, tcStockfile, tcPoafile, tcFilepath, tnVarmargin, tcVersioncontrol, out tblFilename, out tblErrorlog, tnDeducttodayqty, tnIpaddress, out tblStockdetails, tnLoginFirm, tnActiveclients, tcFirstoperation, tcBtstFile, tcLedgerFile, tcHoldingFile, tcMutualfundfile, tcNselSpotfile, tnProductcontrol, out tblFinance, tcHoldwithCollatfile, tcIsinHoldfile, tnEntireStockbenefit, tnSeperatePoafile, tcPoabenFile, tlPriderenfile, tnIgnorePoabenefitflag, tnIgnoresales, tnIgnoreSebimtfmarginstock, tnSeperateT1stock, tcT1Filename, tnNriclearstocks, tcBsemutualfilename, tnAboveage, tnIgnoreofferforbuy, tnIscollateral, tnOnlydefaultproduct, tnIgnorenriclients, tnIgnoreprovider);
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
            finally
            {
                ReleaseDataAccess();
            }
        }
        /// <summary>
        /// A straight pass-through of the full option set, with tblFilename, tblErrorlog and
        /// tblStockdetails filled by the data layer. Adding an option means changing both
        /// signatures in matching order.
        /// </summary>
        public string Stockfile(string tcDatacriteria, string tcFirmfilter, DateTime tdPoadate, string tcStockfile, string tcPoafile, string tcFilepath, string tcExportdatafor, int tnPoaSeperateFile, int tnTodelben, int tnIgnoresales, int tnVarmargin, double tnCreditforsalehaircut, string tcVersioncontrol, int tnBranchsort, int tnEntirestock, out DataTable tblFilename, out DataTable tblErrorlog, int tnExternalpoa, int tnDeducttodayqty, int tnStocklogic, int tnCfshaircut, int tnIpaddress, out System.Data.DataTable tblStockdetails, int tnLoginFirm, int tnSoftwareprovider, int tnActiveclients, int tnNricfs, int tnHasindicator, int tnNriclearstocks, int tnIgnorePoabenefitflag, int tnIgnoreprovider, int tnPersonalhaircut, int tnIncludemarginstock, int tnIscollateral, int tnCostaverageprice, int tnIgnoreSebimtfmarginstock, int tnStockbifurcation, string tcOssalesfile, int tnGlobalaverageprice, int tnPortfolioprice, int tnPoabankseperatefile, double tnPoabankhaircut, int tnClearstocksfornonpoa, int tnAboveage, int tnVaratcfhaircut, int tnPledgeinvocation, string tcExchangeoperation, DateTime tdTransactiondate, int tnIgnoreofferforbuy, DateTime tdTranminusdate, int tnPledgenosell, int tnIncludenonpoa, int tnIgnorecusastocks, double tnSarsforsalehaircut, DateTime tdEndTransactiondate, int tnIncludenonpoafreestocks, int tnIgnoreSebimtf, int tnProductbreakup, int tnGlobalnetaverage, int tnOnlybencusaccount, int Tplus5stockenabled, int tnFastmethod, int tnOptType, string tcPriderenversioncontrol, string tcBrilarixversioncontrol, int tnIgnoreCashapprovedscrip, int tnFreePoaseperatefile, string tcGreekversioncontrol, string tcExchangecode, double tnCuspaCfshaircut, string tcItmsversioncontrol, string tcHawkeyeversioncontrol, int tnCcCollateralbenefit, double tnCcAdditionalhaircut, int tnIncrementalfile, string tcCumballaVersion, int tn100Percenthaircut, int tnCollateralaspledge, int tnSeperatenonpoafile, int tnCostMarketaverage, string tcSymphonyversioncontrol, int tnExportposition)
        {
            dataAccess = new DAL.dalLDClassLibrary(CurrUserObj);
            try
            {
                return dataAccess.Stockfile(tcDatacriteria, tcFirmfilter, tdPoadate, tcStockfile, tcPoafile, tcFilepath, tcExportdatafor, tnPoaSeperateFile, tnTodelben, tnIgnoresales, tnVarmargin, tnCreditforsalehaircut, tcVersioncontrol, tnBranchsort, tnEntirestock, out tblFilename, out tblErrorlog, tnExternalpoa, tnDeducttodayqty, tnStocklogic, tnCfshaircut, tnIpaddress, out tblStockdetails, tnLoginFirm, tnSoftwareprovider, tnActiveclients, tnNricfs, tnHasindicator, tnNriclearstocks, tnIgnorePoabenefitflag, tnIgnoreprovider, tnPersonalhaircut, tnIncludemarginstock, tnIscollateral, tnCostaverageprice, tnIgnoreSebimtfmarginstock, tnStockbifurcation, tcOssalesfile, tnGlobalaverageprice, tnPortfolioprice, tnPoabankseperatefile, tnPoabankhaircut, tnClearstocksfornonpoa, tnAboveage, tnVaratcfhaircut, tnPledgeinvocation, tcExchangeoperation, tdTransactiondate, tnIgnoreofferforbuy, tdTranminusdate, tnPledgenosell, tnIncludenonpoa, tnIgnorecusastocks, tnSarsforsalehaircut, tdEndTransactiondate, tnIncludenonpoafreestocks, tnIgnoreSebimtf, tnProductbreakup, tnGlobalnetaverage, tnOnlybencusaccount, Tplus5stockenabled, tnFastmethod, tnOptType, tcPriderenversioncontrol, tcBrilarixversioncontrol, tnIgnoreCashapprovedscrip, tnFreePoaseperatefile, tcGreekversioncontrol, tcExchangecode, tnCuspaCfshaircut, tcItmsversioncontrol, tcHawkeyeversioncontrol, tnCcCollateralbenefit, tnCcAdditionalhaircut, tnIncrementalfile, tcCumballaVersion, tn100Percenthaircut, tnCollateralaspledge, tnSeperatenonpoafile, tnCostMarketaverage, tcSymphonyversioncontrol, tnExportposition);
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
            finally
            {
                ReleaseDataAccess();
            }
        }
        /// <summary>
        /// The same delegation pattern as the other stock-file wrappers; the returned string and
        /// out tables come straight from the data layer.
        /// </summary>
        public string Melnorio_Stockfile(string tcFirmFilter, DateTime tdPOAdate, string tcFilepath, int tnVarmargin, string tcVersioncontrol, out DataTable tcStockOutput, out DataTable loDataTable, int tnDeducttodayqty, int tnIpaddress, out DataTable tblStockdetails, int tnLoginFirm, int tnActiveclients, string tcFirstoperation, int tnProductcontrol, out DataTable tblFinance, string tcIsinHoldfile, int tnEntirestock, int tnSoftwareprovider, DateTime tdTransactiondate, string tcTodayfile, int tnIgnoreSebimtf, string tcPledgestockfile, int tnGlobalaverageprice, int tnPortfolioprice, int tnCostaverageprice, int tnIgnoreprovider, int tnDeliveryAveragePrice, int tnProductbreakup, int tnGlobalnetaverage, int tnIncludenonpoa, int tnSegmentwise, int tnUsecommonscripmaster, int tnProductwisefile, int tnIncrementalfile, DateTime tdIncrementaldate, DateTime tdEndTransactiondate, int tnIgnoreSuffix, int tnFastmethod, int tnCollateralaspledge, int tnMtfSeperatecollateral)
        {
            dataAccess = new DAL.dalLDClassLibrary(CurrUserObj);
            try
            {
                return dataAccess.Melnorio_Stockfile(tcFirmFilter, tdPOAdate, tcFilepath, tnVarmargin, tcVersioncontrol, out tcStockOutput, out loDataTable, tnDeducttodayqty, tnIpaddress, out tblStockdetails, tnLoginFirm, tnActiveclients, tcFirstoperation, tnProductcontrol, out tblFinance, tcIsinHoldfile, tnEntirestock, tnSoftwareprovider, tdTransactiondate, tcTodayfile, tnIgnoreSebimtf, tcPledgestockfile, tnGlobalaverageprice, tnPortfolioprice, tnCostaverageprice, tnIgnoreprovider, tnDeliveryAveragePrice, tnProductbreakup, tnGlobalnetaverage, tnIncludenonpoa, tnSegmentwise, tnUsecommonscripmaster, tnProductwisefile, tnIncrementalfile, tdIncrementaldate, tdEndTransactiondate, tnIgnoreSuffix, tnFastmethod, tnCollateralaspledge, tnMtfSeperatecollateral);
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
            finally
            {
                ReleaseDataAccess();
            }
        }
        /// <summary>
        /// Forwards the start and end transaction dates and flags unchanged; the out tables come
        /// from the data layer.
        /// </summary>
        public string Boltonweb_Stockfile(string tcFirmFilter, DateTime tdPOAdate, string tcFilepath, int tnVarmargin, string tcVersioncontrol, out DataTable tcStockOutput, out DataTable loDataTable, int tnDeducttodayqty, int tnIpaddress, out DataTable tblStockdetails, int tnLoginFirm, int tnActiveclients, string tcFirstoperation, int tnProductcontrol, out DataTable tblFinance, string tcIsinHoldfile, int tnEntirestock, int tnIgnoreprovider, DateTime tdStarttransactiondate, DateTime tdEndtransactiondate, int tnPledgeinvocation, int tnUsecommonscripmaster)
        {
            dataAccess = new DAL.dalLDClassLibrary(CurrUserObj);
            try
            {
                return dataAccess.Boltonweb_Stockfile(tcFirmFilter, tdPOAdate, tcFilepath, tnVarmargin, tcVersioncontrol, out tcStockOutput, out loDataTable, tnDeducttodayqty, tnIpaddress, out tblStockdetails, tnLoginFirm, tnActiveclients, tcFirstoperation, tnProductcontrol, out tblFinance, tcIsinHoldfile, tnEntirestock, tnIgnoreprovider, tdStarttransactiondate, tdEndtransactiondate, tnPledgeinvocation, tnUsecommonscripmaster);
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
            finally
            {
                ReleaseDataAccess();
            }
        }
        /// <summary>
        /// The seven generic-file outputs are assigned by the data layer and returned through out
        /// parameters.
        /// </summary>
        public string getClientHolding(DateTime tdPOAdate, string tcExportdatafor, int tnTodelben, int tnIgnoresales, int tnVarmargin, string tcVersioncontrol, int tnEntirestock, string tcExchOperation, string tcGroupcode, int tnCfshaircut, int tnProductcontrol, string tcBookType, string tcExchangeCode, string tcSelectedFirms, int tnIgnoreFirm, bool tlMarginacrosscompanies, bool tlPoastockacrosscompanies, bool tlIgnoreprodr, out string lcFirstGenericFile, out string lcSecondGenericFile, out string lcThirdGenericFile, out string lcFourthGenericFile, out string lcFifthGenericFile, out string lcSixthGenericFile, out string lcSeventhGenericFile, int tnProvider)
        {
            dataAccess = new DAL.dalLDClassLibrary(CurrUserObj);
            try
            {
                // The data-layer call receives tcBookType as its eighth argument and tcGroupcode
                // as its twelfth, the reverse of their places in this method's parameter list, so
                // either signature must be changed with this in mind.
                return dataAccess.getClientHolding(tdPOAdate, tcExportdatafor, tnTodelben, tnIgnoresales, tnVarmargin, tcVersioncontrol, tnEntirestock, tcExchOperation, tcBookType, tnCfshaircut, tnProductcontrol, tcGroupcode, tcExchangeCode, tcSelectedFirms, tnIgnoreFirm, tlMarginacrosscompanies, tlPoastockacrosscompanies, tlIgnoreprodr, out lcFirstGenericFile, out lcSecondGenericFile, out lcThirdGenericFile, out lcFourthGenericFile, out lcFifthGenericFile, out lcSixthGenericFile, out lcSeventhGenericFile, tnProvider);
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
            finally
            {
                ReleaseDataAccess();
            }
        }
        /// <summary>
        /// Passes tcNonIsinHoldfile and tnIgnoreProvider through in the same positions as declared
        /// here.
        /// </summary>
        public string Intellect_Stockfile(string tcFirmFilter, DateTime tdPOAdate, string tcFilepath, int tnVarmargin, string tcVersioncontrol, out DataTable tcStockOutput, out DataTable loDataTable, int tnDeducttodayqty, int tnIpaddress, out DataTable tblStockdetails, int tnLoginFirm, int tnActiveclients, string tcFirstoperation, int tnProductcontrol, out DataTable tblFinance, string tcIsinHoldfile, int tnEntirestock, int tnCostaverageprice, string tcNonIsinHoldfile, int tnIgnoreProvider)
        {
            dataAccess = new DAL.dalLDClassLibrary(CurrUserObj);
            try
            {
                return dataAccess.Intellect_Stockfile(tcFirmFilter, tdPOAdate, tcFilepath, tnVarmargin, tcVersioncontrol, out tcStockOutput, out loDataTable, tnDeducttodayqty, tnIpaddress, out tblStockdetails, tnLoginFirm, tnActiveclients, tcFirstoperation, tnProductcontrol, out tblFinance, tcIsinHoldfile, tnEntirestock, tnCostaverageprice, tcNonIsinHoldfile, tnIgnoreProvider);
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
            finally
            {
                ReleaseDataAccess();
            }
        }

        /// <summary>
        /// Returns the data layer's table unchanged; the three dates and filter strings are not
        /// validated here.
        /// </summary>
        public DataTable Paymentrequest(string tcFirmselection, string tcCodeSelection, DateTime tdFirstdate, DateTime tdSeconddate, DateTime tdThirdddate, string tcPaycategory, string tcProducts, int tnEntirebranch, string tcBranch, string tcNbfcclient, int tnIntraday, int tnIncludemargin, int tnIgnoreSubBroker, int tnClearbalance)
        {
            dataAccess = new DAL.dalLDClassLibrary(CurrUserObj);
            try
            {
                return dataAccess.Paymentrequest(tcFirmselection, tcCodeSelection, tdFirstdate, tdSeconddate, tdThirdddate, tcPaycategory, tcProducts, tnEntirebranch, tcBranch, tcNbfcclient, tnIntraday, tnIncludemargin, tnIgnoreSubBroker, tnClearbalance);
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
            finally
            {
                ReleaseDataAccess();
            }
        }
        /// <summary>
        /// Forwards the branch, product and option filters and tcFilepath unchanged, and returns
        /// the data layer's table.
        /// </summary>
        public DataTable getBrokerageonlineoffline(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchFilter, string tcProductFilter, string OptionType, string tcFilepath)
        {
            dataAccess = new DAL.dalLDClassLibrary(CurrUserObj);
            try
            {
                return dataAccess.getBrokerageonlineoffline(tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter, OptionType, tcFilepath);
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
            finally
            {
                ReleaseDataAccess();
            }
        }
    } /* END CLASS DEFINITION evviLorClassLibrary */
}
