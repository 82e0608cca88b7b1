/*
 * Builds the zipped response for the bank reconciliation summary and segregation screens by
 * branching on the option string in ModBankSumParamSC. Each branch fetches rows through
 * dalBankRecoSummary or dalClientInformation, maps them to model lists, serializes them with
 * Compressor into an ordered list of ListContainer entries and returns the clsZipFile made by
 * Compressor.Execute. Uploaded files are read from the download folder, decompressed, deserialized
 * and rewritten as XML so the data layer can take a file path. Heavy options spread work over
 * indexed Task instances that write into preallocated shared lists, wait for all of them, and may
 * leave a BackgroundWorker running after the method returns. An ExportContext carries the
 * parameters and an output file name (FirstValue) between the method and its workers, and
 * FirstValue usually becomes the first out file name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using DAL;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.IO;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Remoting.Contexts;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Transactions;
using System.Security.Policy;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.OleDb;
using System.Security;
using System.Data.SqlTypes;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Web;
using System.IO.Compression;
using System.Net.Http;
using System.ServiceModel;
using System.Net.Http.Headers;
using System.Diagnostics.Eventing;
using ICSharpCode.SharpZipLib.Zip;

namespace BLL
{
    public partial class bllBankRecoSummary : BllDisposable
    {
        /// <summary>
        /// Returns one clsZipFile whose container entries depend on _Param.tcOption; cFileName1 and
        /// cFilefinalsegregationalloc report the names of files written to the download folder, and
        /// both are empty for options that write none. tcOption is compared with Equals, so a null
        /// option throws NullReferenceException before any branch runs. lcStatus is taken by ref
        /// but is never read or assigned in this method.
        /// </summary>
        public clsZipFile getBankrecoSummaryDetails(ModBankSumParamSC _Param, out string cFileName1, out string cFilefinalsegregationalloc, ref string lcStatus)
        {
            // The context is shared by reference with the worker objects created below, so any
            // value they store in FirstValue is seen here after their tasks finish.
            ExportContext exportContext = new ExportContext();
            exportContext.Parameters = _Param;
            exportContext.Owner = this;
            DataSet mydataset = new DataSet();
            DataTable mydatatable = null;
            string filename = string.Empty;
            exportContext.FirstValue = string.Empty;
            // One generated name is reserved up front and stored as SecondValue; the report
            // branches later reuse it as the XML and zip name for their own output.
            string cChunkFileName1 = bllBase.getFileName();
            exportContext.SecondValue = cChunkFileName1;
            List<BankrecoSummarySC> mydataCollec = new List<BankrecoSummarySC>();
            // Starts as an empty list, so the upload-only options that never assign it still hand
            // Compressor.Execute a valid, empty container.
            List<ListContainer> destListContainer = new List<ListContainer>();
            cFileName1 = "";
            cFilefinalsegregationalloc = "";
            string lcStrng = string.Empty;
            List<Task> tasks1 = new List<Task>();
            // A ready-made Mig13Files.zip in the download folder is returned as raw bytes with no
            // database call, and both out names are set to it. When that file is absent,
            // "Download" carries on to the segregation export further down.
            if (_Param.tcOption.Equals("Download") && File.Exists(bllBase.getDownloadPath() + "Mig13Files.zip"))
            {
                cFileName1 = "Mig13Files.zip";
                cFilefinalsegregationalloc = "Mig13Files.zip";
                clsZipFile destmsc13 = new clsZipFile();
                destmsc13.ZipName = Path.GetFileName("Mig13Files.zip");
                destmsc13.ZipStream = File.ReadAllBytes(bllBase.getDownloadPath() + "Mig13Files.zip");
                return destmsc13;
            }
            // The four branches from here to liFundsRetained make the same FundsSegregate call and
            // differ only in the option string passed through and in the mapper applied to the
            // result table.
            if (_Param.tcOption.Equals("Funds Segregation"))
            {
                // The CSV name is blanked before the call, so FundsSegregate never receives an
                // uploaded file name on these paths.
                _Param.tcCsvName = "";
                // Only the first comma-separated value of tnAngleselection is used; for "2,5" the
                // angle passed is 2, and a non-numeric first value makes Convert.ToInt32 throw
                // FormatException.
                mydatatable = new dalBankRecoSummary(CurrUserObj).FundsSegregate(_Param.tdRecouptodate, _Param.tcCccode, _Param.tcSegment, Convert.ToInt32(_Param.tnAngleselection.Split(',')[0]), Convert.ToInt32(_Param.tnIncludemarginaccountSeg), Convert.ToDouble(_Param.tnFundsamount), _Param.tcCsvName, _Param.tdEndDate, _Param.tcOption, Convert.ToInt32(_Param.tnUseAgreementnumber), out lcStrng, _Param.tcTypeofinstrument, _Param.tcInstrumentnumber, Convert.ToDateTime(_Param.tdIssuedate), Convert.ToDateTime(_Param.tdExpirydate), _Param.tcIssuebank, _Param.tcRemarks, Convert.ToInt32(_Param.tnIgnoresubbroker), Convert.ToDateTime(_Param.tdMarketdate), Convert.ToInt32(_Param.tnCorporatevaluation), Convert.ToInt32(_Param.tnIncludeMtfcashcollateral), Convert.ToDateTime(_Param.tdEpndate));
                // ExeByte has already turned the mapped list into bytes at this point, so the
                // table can be cleared and disposed before the zip is built.
                destListContainer = Compressor.AddCollection(new Byte[][] { Compressor.ExeByte(GetModCollExpZoomDt(mydatatable), "") });
                // Clearing rows and columns before Dispose releases the table's contents even
                // while the local still refers to it; the null check covers a data layer that
                // returns no table.
                if (mydatatable != null)
                {
                    mydatatable.Rows.Clear();
                    mydatatable.Columns.Clear();
                    mydatatable.Dispose();
                }
                mydatatable = null;
                // All four FundsSegregate branches finish with the same call and flag values; the
                // container holds a single serialized list.
                return Compressor.Execute(destListContainer, true, false, "");
            }
            else if (_Param.tcOption.Equals(liCollExposure))
            {
                _Param.tcCsvName = "";
                // Same call as the Funds Segregation branch, with liCollExposure passed as the
                // option so the data layer can return the matching result set.
                mydatatable = new dalBankRecoSummary(CurrUserObj).FundsSegregate(_Param.tdRecouptodate,_Param.tcCccode,_Param.tcSegment,Convert.ToInt32(_Param.tnAngleselection.Split(',')[0]) ,Convert.ToInt32(_Param.tnIncludemarginaccountSeg) ,Convert.ToDouble(_Param.tnFundsamount), _Param.tcCsvName, _Param.tdEndDate, _Param.tcOption,  Convert.ToInt32(_Param.tnUseAgreementnumber),out lcStrng, _Param.tcTypeofinstrument, _Param.tcInstrumentnumber, Convert.ToDateTime(_Param.tdIssuedate), Convert.ToDateTime(_Param.tdExpirydate), _Param.tcIssuebank, _Param.tcRemarks, Convert.ToInt32(_Param.tnIgnoresubbroker), Convert.ToDateTime(_Param.tdMarketdate), Convert.ToInt32(_Param.tnCorporatevaluation), Convert.ToInt32(_Param.tnIncludeMtfcashcollateral), Convert.ToDateTime(_Param.tdEpndate));
                destListContainer = Compressor.AddCollection(new Byte[][] { Compressor.ExeByte(GetModCollExpZoomDt(mydatatable), "") });
                if (mydatatable != null)
                {
                    mydatatable.Rows.Clear();
                    mydatatable.Columns.Clear();
                    mydatatable.Dispose();
                }
                mydatatable = null;
                return Compressor.Execute(destListContainer, true, false, "");
            }
            else if (_Param.tcOption.Equals(liCollExposureSummary))
            {
                _Param.tcCsvName = "";
                // Same call again for the summary variant; the rows go through the same
                // GetModCollExpZoomDt mapping as the detail export.
                mydatatable = new dalBankRecoSummary(CurrUserObj).FundsSegregate(_Param.tdRecouptodate,_Param.tcCccode ,_Param.tcSegment ,Convert.ToInt32(_Param.tnAngleselection.Split(',')[0]) ,Convert.ToInt32(_Param.tnIncludemarginaccountSeg) ,Convert.ToDouble(_Param.tnFundsamount) , _Param.tcCsvName, _Param.tdEndDate, _Param.tcOption,  Convert.ToInt32(_Param.tnUseAgreementnumber), out lcStrng, _Param.tcTypeofinstrument, _Param.tcInstrumentnumber, Convert.ToDateTime(_Param.tdIssuedate), Convert.ToDateTime(_Param.tdExpirydate), _Param.tcIssuebank, _Param.tcRemarks, Convert.ToInt32(_Param.tnIgnoresubbroker), Convert.ToDateTime(_Param.tdMarketdate), Convert.ToInt32(_Param.tnCorporatevaluation), Convert.ToInt32(_Param.tnIncludeMtfcashcollateral), Convert.ToDateTime(_Param.tdEpndate));
                destListContainer = Compressor.AddCollection(new Byte[][] { Compressor.ExeByte(GetModCollExpZoomDt(mydatatable), "") });
                if (mydatatable != null)
                {
                    mydatatable.Rows.Clear();
                    mydatatable.Columns.Clear();
                    mydatatable.Dispose();
                }
                mydatatable = null;
                return Compressor.Execute(destListContainer, true, false, "");
            }
            else if (_Param.tcOption.Equals(liFundsRetained))
            {
                _Param.tcCsvName = "";
                mydatatable = new dalBankRecoSummary(CurrUserObj).FundsSegregate(_Param.tdRecouptodate, _Param.tcCccode, _Param.tcSegment, Convert.ToInt32(_Param.tnAngleselection.Split(',')[0]), Convert.ToInt32(_Param.tnIncludemarginaccountSeg), Convert.ToDouble(_Param.tnFundsamount), _Param.tcCsvName, _Param.tdEndDate, _Param.tcOption, Convert.ToInt32(_Param.tnUseAgreementnumber), out lcStrng, _Param.tcTypeofinstrument, _Param.tcInstrumentnumber, Convert.ToDateTime(_Param.tdIssuedate), Convert.ToDateTime(_Param.tdExpirydate), _Param.tcIssuebank, _Param.tcRemarks, Convert.ToInt32(_Param.tnIgnoresubbroker), Convert.ToDateTime(_Param.tdMarketdate), Convert.ToInt32(_Param.tnCorporatevaluation), Convert.ToInt32(_Param.tnIncludeMtfcashcollateral), Convert.ToDateTime(_Param.tdEpndate));
                // Funds retained rows use their own mapper; everything else matches the three
                // branches above.
                destListContainer = Compressor.AddCollection(new Byte[][] { Compressor.ExeByte(GetModFundsRetainedZoomDt(mydatatable), "") });
                if (mydatatable != null)
                {
                    mydatatable.Rows.Clear();
                    mydatatable.Columns.Clear();
                    mydatatable.Dispose();
                }
                mydatatable = null;
                return Compressor.Execute(destListContainer, true, false, "");
            }
            else if (_Param.tcOption.Equals(liSLBMRollover) || _Param.tcOption.Equals(liSLBMSave))
            {
                // Save reads a client upload and writes it back to the database, while Rollover
                // only reads; both return through the single Execute call at the end of this
                // branch.
                if (_Param.tcOption.Equals(liSLBMSave))
                {
                    string filename1 = string.Empty;
                    List<modSLBMRollover> slbmRolloverList = new List<modSLBMRollover>();
                    // The GUID suffix gives every save its own XML file, so concurrent saves do
                    // not overwrite each other.
                    string random = Guid.NewGuid().ToString();
                    // Only the file name part of tcCsvName is used, so the upload is always looked
                    // up directly in the download folder.
                    byte[] compressedBytes = Compressor.ConvertFileToByteArr(bllBase.getDownloadPath() + Path.GetFileName(_Param.tcCsvName));
                    byte[] uncompressedBytes = Compressor.getUncompressByteArray(compressedBytes);
                    // The "as" cast yields null when the payload is not a List<modSLBMRollover>,
                    // and that null is what gets handed to ListToXml.
                    slbmRolloverList = Serialization.Server.Deserialize(uncompressedBytes) as List<modSLBMRollover>;
                    filename1 = "SLBMRollover" + random;
                    XmlFileWriter.ListToXml(slbmRolloverList, filename1);
                    exportContext.FirstValue = filename1;
                    // The data layer receives the full XML path (download folder + name + ".xml")
                    // rather than the rows, so the XML must be written before this call.
                    string lcmessage = new dalBankRecoSummary(CurrUserObj).saveSLBMRollover(_Param.tcReportingexchangecode, Convert.ToDateTime(_Param.tdMarketdate), Convert.ToDateTime(_Param.tdEpndate), bllBase.getDownloadPath() + filename1 + ".xml", Convert.ToInt32(_Param.tcsettlement));

                    // The response carries only the message string returned by the save.
                    destListContainer = Compressor.AddCollection(new Byte[][] { Compressor.ExeByte(lcmessage) });
                }
                else
                {
                    // Rollover lists open positions for the reporting exchange between the market
                    // date and the end date and returns them mapped through GetModSLBMRolloverDt.
                    mydatatable = new dalBankRecoSummary(CurrUserObj).SLBMRollover(_Param.tcReportingexchangecode, Convert.ToDateTime(_Param.tdMarketdate), Convert.ToDateTime(_Param.tdEpndate));
                    destListContainer = Compressor.AddCollection(new Byte[][] { Compressor.ExeByte(GetModSLBMRolloverDt(mydatatable)) });
                    if (mydatatable != null)
                    {
                        mydatatable.Rows.Clear();
                        mydatatable.Columns.Clear();
                        mydatatable.Dispose();
                    }
                    mydatatable = null;
                }
                return Compressor.Execute(destListContainer, true, false, "");
            }
            else if (_Param.tcOption.Equals(liclienlockunlock))
            {
                DataTable myalldata = new DataTable();
                // The branch list arrives as one comma-separated string and is split into a
                // List<string>; the out table comes back with the resulting mappings.
                string cMessage = new dalBankRecoSummary(CurrUserObj).saveunlockclmoblogin(_Param.tcClientcode, _Param.tcSelection, _Param._mobbranchunlock.Split(',').ToList(), _Param.tcclickselect, out myalldata);
                List<mobbranchunlock> _mobunlocklist = GetmobloccodemappingDt(myalldata);
                // Two entries in order: the status message first, then the mapped branch list. The
                // receiver depends on this order.
                destListContainer = Compressor.AddCollection(new Byte[][] { Compressor.ExeByte(cMessage), Compressor.ExeByte(_mobunlocklist) });
                return Compressor.Execute(destListContainer, true, false, "");
            }
            else
            {
                // These five options share the segregation pipeline. "Download" gets here only
                // when Mig13Files.zip was not found at the top of the method.
                if (_Param.tcOption.Equals(liTimeAvg) || _Param.tcOption.Equals("Download") || _Param.tcOption.Equals(liUploading) || _Param.tcOption.Equals(liSegregationExport) || _Param.tcOption == liUploadSegParams)
                {
                    LoadContext loadContext = new LoadContext();
                    loadContext.Context = exportContext;
                    loadContext.Data = new DataSet();
                    List<object> workerArguments = new List<object>();
                    // A copy of the current user is the first worker argument, so the background
                    // export below keeps its own user even after this request ends.
                    workerArguments.Add(ListHelper.copyListObject<modUser>(CurrUserObj));
                    // Upload-driven options take the file path below; Download and
                    // liSegregationExport go to the chunked export in the else branch.
                    if (_Param.tcOption.Equals(liUploadSegParams) || _Param.tcOption.Equals(liTimeAvg) || _Param.tcOption.Equals(liUploading))
                    {
                        // When no CSV name is given or the file is missing, filename stays empty
                        // and the later data-layer calls receive just the download folder followed
                        // by ".xml".
                        if (!string.IsNullOrWhiteSpace(_Param.tcCsvName) && File.Exists(bllBase.getDownloadPath() + Path.GetFileName(_Param.tcCsvName)))
                        {

                            List<BankrecoSummarySC> TimesSegloadcsvdata = new List<BankrecoSummarySC>();
                            List<CommonSegregationallocation> finalsegregationallocationFiletosendClient = new List<CommonSegregationallocation>();
                            // A GUID suffix keeps each upload's XML file name unique.
                            string datetime = Guid.NewGuid().ToString();
                            byte[] compressedCsvBytes = Compressor.ConvertFileToByteArr(bllBase.getDownloadPath() + Path.GetFileName(_Param.tcCsvName));
                            byte[] FundsSegregateloadcsvdata = Compressor.getUncompressByteArray(compressedCsvBytes);
                            // Segment-parameter uploads are deserialized as BankrecoSummarySC
                            // rows; TimeAvg and Uploading uploads are deserialized as
                            // CommonSegregationallocation rows.
                            if (_Param.tcOption == liUploadSegParams)
                            {
                                TimesSegloadcsvdata = Serialization.Server.Deserialize(FundsSegregateloadcsvdata) as List<BankrecoSummarySC>;

                                filename = "TimesSegloadcsvdata" + datetime;
                                XmlFileWriter.ListToXml(TimesSegloadcsvdata, filename);
                                // Only this upload records its XML name in FirstValue, which later
                                // becomes cFileName1 at the end of the method.
                                exportContext.FirstValue = filename;
                            }
                            else
                            {
                                finalsegregationallocationFiletosendClient = Serialization.Server.Deserialize(FundsSegregateloadcsvdata) as List<CommonSegregationallocation>;
                                filename = "finalsegregationallocationFiletosendClient" + datetime;
                                XmlFileWriter.ListToXml(finalsegregationallocationFiletosendClient, filename);
                            }
                            // Both lists were created non-null above, and the one not used by the
                            // chosen option is still empty, so clearing both here is harmless for
                            // that one.
                            TimesSegloadcsvdata.Clear();
                            TimesSegloadcsvdata = null;
                            finalsegregationallocationFiletosendClient.Clear();
                            finalsegregationallocationFiletosendClient = null;
                            compressedCsvBytes = null;
                            FundsSegregateloadcsvdata = null;
                        }
                        // For segment-parameter uploads the bank accounts are updated from the XML
                        // and nothing is returned here; control falls through the option checks
                        // below to the final cleanup, which returns an empty container with
                        // cFileName1 set to the XML name.
                        if (_Param.tcOption == liUploadSegParams)
                        {

                            string lcMessage = new dalBankRecoSummary(CurrUserObj).UpdateBankAccount(bllBase.getDownloadPath() + filename + ".xml", _Param.lcExchcode, Convert.ToDateTime(_Param.tdRecorddate));
                        }
                        else
                        {
                            // TimeAvg and Uploading both recompute the common segregation using
                            // the uploaded XML path in place of a CSV name; Uploading then falls
                            // through to the final cleanup and returns an empty container.
                            loadContext.Data = new dalBankRecoSummary(CurrUserObj).GetCommonSegreggation(_Param.tdRecouptodate, Convert.ToInt32(_Param.tnIncludemarginaccountSeg), Convert.ToInt32(_Param.tnIgnoresubbroker), _Param.tdEndDate, Convert.ToDateTime(_Param.tdEPIDate), _Param.tcOption, bllBase.getDownloadPath() + filename + ".xml", Convert.ToInt32(_Param.tnUseAgreementnumber), Convert.ToInt32(_Param.tnCorporatevaluation), Convert.ToInt32(_Param.tnIncludeMtfcashcollateral), Convert.ToInt32(_Param.tnBodallocation), Convert.ToInt32(_Param.tnAutoPropFundAloc), Convert.ToDouble(_Param.tnAdditionalpercentage), Convert.ToInt32(_Param.tnNewformat), Convert.ToDateTime(_Param.tdLastsett), Convert.ToDateTime(_Param.tdStartsett), Convert.ToDateTime(_Param.tdEndsett), Convert.ToInt32(_Param.tnIncludeMtfcashcollateral), Convert.ToDouble(_Param.tnEpibenefitpercentage), Convert.ToDateTime(_Param.tdSpan), Convert.ToInt32(_Param.tnPickNMaskMargin), Convert.ToInt32(_Param.tnEpn80), Convert.ToInt32(_Param.tnTransfermodeclearance), Convert.ToInt32(_Param.tnMTFcashcallalloc), Convert.ToInt32(_Param.tnOnlyAllocation), Convert.ToInt32(_Param.tnOnlySegregation), Convert.ToInt32(_Param.tnUseBodmargin), Convert.ToInt32(_Param.tnIncludeMTFcashmargin), Convert.ToInt32(_Param.tnAutoabsallocate), Convert.ToInt32(_Param.tnViewOnlySegregation), Convert.ToInt32(_Param.tnFastExportMethod), Convert.ToInt32(_Param.tnPeakMtfcashcoll), Convert.ToInt32(_Param.tn5050logic), Convert.ToInt32(_Param.tnTimebasedsegregation), _Param.tcCutofftime, Convert.ToDateTime(_Param.dtCutoff), Convert.ToInt32(_Param.tnIncludeunclearcheque), Convert.ToInt32(_Param.tnFuturecreditpercentage), Convert.ToInt32(_Param.tnLedbalasAllocation), Convert.ToDateTime(_Param.tdVardate));
                            // Only TimeAvg returns its result directly from this branch.
                            if (_Param.tcOption.Equals(liTimeAvg))
                            { 
                                // The zip is built first so its generated name can be reused as
                                // the base name of the XML copy of the same table.
                                destListContainer = Compressor.AddCollection(new Byte[][] { Compressor.ExeByte(MapAllSegregationAllocations(loadContext.Data.Tables[0])) });
                                clsZipFile segregationZip = Compressor.Execute(destListContainer, true, false, "");
                                // Path.GetFileNameWithoutExtension drops the zip extension, so the
                                // zip and the XML share one base name in the download folder.
                                XmlFileWriter.DataTableToXml(loadContext.Data.Tables[0], Path.GetFileNameWithoutExtension(segregationZip.ZipName), true);
                                // The DataSet is disposed only after both the zip bytes and the
                                // XML copy have been produced from it.
                                loadContext.Data.Dispose();
                                loadContext.Data = null;
                                return segregationZip;
                            }
                        }
                    }
                    else
                    {
                        // The worker holds all the shared result lists; its fourteen LoadStep
                        // tasks and its later background RunExport all work on this one instance.
                        ChunkedExportWorker exportWorker = new ChunkedExportWorker();
                        exportWorker.Context = loadContext;
                        bllBase.WriteLog("Segregation", " segregation fetch start " + DateTime.Now);
                        // A CommonSegregation.xml already present in the download folder takes
                        // precedence over the database; ReadXml loads it into the empty DataSet
                        // created for loadContext.
                        if (File.Exists(bllBase.getDownloadPath() + "CommonSegregation.xml"))
                            loadContext.Data.ReadXml(bllBase.getDownloadPath() + "CommonSegregation.xml");
                        else
                            loadContext.Data = new dalBankRecoSummary(CurrUserObj).GetCommonSegreggation(_Param.tdRecouptodate, Convert.ToInt32(_Param.tnIncludemarginaccountSeg), Convert.ToInt32(_Param.tnIgnoresubbroker), _Param.tdEndDate, Convert.ToDateTime(_Param.tdEPIDate), _Param.tcOption, _Param.tcCsvName, Convert.ToInt32(_Param.tnUseAgreementnumber), Convert.ToInt32(_Param.tnCorporatevaluation), Convert.ToInt32(_Param.tnIncludeMtfcashcollateral), Convert.ToInt32(_Param.tnBodallocation), Convert.ToInt32(_Param.tnAutoPropFundAloc), Convert.ToDouble(_Param.tnAdditionalpercentage), Convert.ToInt32(_Param.tnNewformat), Convert.ToDateTime(_Param.tdLastsett), Convert.ToDateTime(_Param.tdStartsett), Convert.ToDateTime(_Param.tdEndsett), Convert.ToInt32(_Param.tnIncludeMtfcashcollateral), Convert.ToDouble(_Param.tnEpibenefitpercentage), Convert.ToDateTime(_Param.tdSpan), Convert.ToInt32(_Param.tnPickNMaskMargin), Convert.ToInt32(_Param.tnEpn80), Convert.ToInt32(_Param.tnTransfermodeclearance), Convert.ToInt32(_Param.tnMTFcashcallalloc), Convert.ToInt32(_Param.tnOnlyAllocation), Convert.ToInt32(_Param.tnOnlySegregation), Convert.ToInt32(_Param.tnUseBodmargin), Convert.ToInt32(_Param.tnIncludeMTFcashmargin), Convert.ToInt32(_Param.tnAutoabsallocate), Convert.ToInt32(_Param.tnViewOnlySegregation), Convert.ToInt32(_Param.tnFastExportMethod), Convert.ToInt32(_Param.tnPeakMtfcashcoll), Convert.ToInt32(_Param.tn5050logic), Convert.ToInt32(_Param.tnTimebasedsegregation), _Param.tcCutofftime, Convert.ToDateTime(_Param.dtCutoff), Convert.ToInt32(_Param.tnIncludeunclearcheque), Convert.ToInt32(_Param.tnFuturecreditpercentage), Convert.ToInt32(_Param.tnLedbalasAllocation), Convert.ToDateTime(_Param.tdVardate));
                        bllBase.WriteLog("Segregation", " segregation fetch end " + DateTime.Now);
                        // Every list must exist before the load tasks start, because the tasks
                        // share them and they are read back once all the tasks have finished.
                        exportWorker.Allocations = new List<CommonSegregationallocation>();
                        exportWorker.PreviousAllocations = new List<CommonSegregationallocation>();
                        exportWorker.PledgeAllocations = new List<CommonSegregationallocation>();
                        exportWorker.CashCollateralAllocations = new List<CommonSegregationallocation>();
                        exportWorker.BufferedRows = new List<CommonSegregationallocation>();
                        exportWorker.SortedRows = new List<CommonSegregationallocation>();
                        exportWorker.FilteredRows = new List<CommonSegregationallocation>();
                        exportWorker.MergedAllocations = new List<CommonSegregationallocation>();
                        exportWorker.DashRows = new List<CommSegAllDash>();
                        exportWorker.ExtraAllocations = new List<CommonSegregationallocation>();
                        exportWorker.ExportRows = new List<CommonSegregationallocation>();
                        exportWorker.SummaryBreakups = new List<modSumledbrkup>();
                        exportWorker.EnhancedRecords = new List<modEnhancedcr>();
                        bllBase.WriteLog("Segregation", " segregation lists ready " + DateTime.Now);
                        // This generated name drives both output file names assigned after the
                        // load completes.
                        exportWorker.FileName = bllBase.getFileName();
                        exportWorker.ZipArchive = new clsZipFile();
                        // The worker receives a copy of the DataSet, because the original is
                        // disposed further down while the background export may still be running.
                        workerArguments.Add(loadContext.Data.Copy());
                        // Fourteen tasks, indexes 0 through 13, run LoadStep at the same time; the
                        // index is the only thing that tells each task which part of the load it
                        // performs.
                        for (int index = 0; index <= 13; index++)
                        {
                            tasks1.Add(Task.Factory.StartNew(new Action<object>(exportWorker.LoadStep), index));
                        }
                        try
                        {
                            // WaitAll blocks until every task ends; if any task throws, all
                            // failures are collected into one AggregateException.
                            Task.WaitAll(tasks1.ToArray());
                        }
                        catch (AggregateException ex)
                        {
                            // Each inner message and its stack trace are joined into a single
                            // string, logged, and rethrown as a plain Exception, so the caller
                            // sees one combined message rather than the original exception types.
                            string errorMessage = string.Empty;
                            foreach (var item in ex.InnerExceptions)
                            {
                                errorMessage += item.Message + System.Environment.NewLine + item.StackTrace;
                            }
                            bllBase.WriteLog("Segregation", " segregation load failed " + errorMessage + DateTime.Now);
                            throw new Exception(errorMessage);
                        }
                        bllBase.WriteLog("Segregation", " segregation load end " + DateTime.Now);
                        // The chained assignment sets the worker path and the out name together;
                        // for a FileName of "X" both become "segregationallocationX".
                        cFileName1 = exportWorker.AllocationXmlPath = "segregationallocation" + exportWorker.FileName;
                        cFilefinalsegregationalloc = exportWorker.MergedXmlPath = "finalsegregationallocation" + exportWorker.FileName;
                        // RunExport runs on a background thread with the user copy and the DataSet
                        // copy as arguments; the method does not wait for it and goes on to
                        // serialize the lists.
                        BackgroundWorker exportBWorker = new BackgroundWorker();
                        exportWorker.DoWorkHandler = new DoWorkEventHandler(exportWorker.RunExport);
                        exportBWorker.DoWork += exportWorker.DoWorkHandler;
                        exportBWorker.RunWorkerAsync(workerArguments);
                        bllBase.WriteLog("Segregation", " segregation export started " + DateTime.Now);
                        // Safe to dispose here only because the background worker was given its
                        // own copy of the data.
                        loadContext.Data.Dispose();
                        loadContext.Data = null;

                        // Each of the thirteen result lists is cut by SplitIntoChunks with a chunk
                        // size of 50000 before serialization.
                        List<List<CommonSegregationallocation>> CommonSegregationallocSplitted = Compressor.SplitIntoChunks(exportWorker.Allocations, 50000);
                        List<List<CommonSegregationallocation>> fundsretainedrowsSplitted = Compressor.SplitIntoChunks(exportWorker.PreviousAllocations, 50000);
                        List<List<CommonSegregationallocation>> fundsretainedrowsSplitted2 = Compressor.SplitIntoChunks(exportWorker.PledgeAllocations, 50000);
                        List<List<CommonSegregationallocation>> fundsretainedrowsSplitted3 = Compressor.SplitIntoChunks(exportWorker.CashCollateralAllocations, 50000);
                        List<List<CommonSegregationallocation>> fundsretainedrowsSplitted4 = Compressor.SplitIntoChunks(exportWorker.BufferedRows, 50000);
                        List<List<CommonSegregationallocation>> fundsretainedrowsSplitted5 = Compressor.SplitIntoChunks(exportWorker.SortedRows, 50000);
                        List<List<CommonSegregationallocation>> fundsretainedrowsSplitted6 = Compressor.SplitIntoChunks(exportWorker.FilteredRows, 50000);
                        List<List<CommonSegregationallocation>> fundsretainedrowsSplitted7 = Compressor.SplitIntoChunks(exportWorker.MergedAllocations, 50000);
                        List<List<CommSegAllDash>> fundsretainedrowsSplitted9 = Compressor.SplitIntoChunks(exportWorker.DashRows, 50000);
                        List<List<CommonSegregationallocation>> fundsretainedrowsSplitted10 = Compressor.SplitIntoChunks(exportWorker.ExtraAllocations, 50000);
                        List<List<CommonSegregationallocation>> fundsretainedrowsSplitted11 = Compressor.SplitIntoChunks(exportWorker.ExportRows, 50000);
                        List<List<modSumledbrkup>> fundsretainedrowsSplitted12 = Compressor.SplitIntoChunks(exportWorker.SummaryBreakups, 50000);
                        List<List<modEnhancedcr>> fundsretainedrowsSplitted13 = Compressor.SplitIntoChunks(exportWorker.EnhancedRecords, 50000);
                
                        // Every list is serialized under the same temp prefix; SerializeLargeData
                        // takes the chunk list by ref.
                        List<clsZipFile> mydataCollec17 = Compressor.SerializeLargeData(ref CommonSegregationallocSplitted, "commonSegregationallocationtemp", true);
                        List<clsZipFile> fundsretainedrows1 = Compressor.SerializeLargeData(ref fundsretainedrowsSplitted, "commonSegregationallocationtemp", true);
                        List<clsZipFile> mydataCollec16 = Compressor.SerializeLargeData(ref fundsretainedrowsSplitted2, "commonSegregationallocationtemp", true);
                        List<clsZipFile> mydataCollec15 = Compressor.SerializeLargeData(ref fundsretainedrowsSplitted3, "commonSegregationallocationtemp", true);
                        List<clsZipFile> ledbal = Compressor.SerializeLargeData(ref fundsretainedrowsSplitted4, "commonSegregationallocationtemp", true);
                        List<clsZipFile> futureledgerbalance = Compressor.SerializeLargeData(ref fundsretainedrowsSplitted5, "commonSegregationallocationtemp", true);
                        List<clsZipFile> mydataCollec18 = Compressor.SerializeLargeData(ref fundsretainedrowsSplitted6, "commonSegregationallocationtemp", true);
                        List<clsZipFile> mydataCollec12 = Compressor.SerializeLargeData(ref fundsretainedrowsSplitted7, "commonSegregationallocationtemp", true);
                        List<clsZipFile> dashBoard = Compressor.SerializeLargeData(ref fundsretainedrowsSplitted9, "commonSegregationallocationtemp", true);
                        List<clsZipFile> tempTable = Compressor.SerializeLargeData(ref fundsretainedrowsSplitted10, "commonSegregationallocationtemp", true);
                        List<clsZipFile> primaryTable = Compressor.SerializeLargeData(ref fundsretainedrowsSplitted11, "commonSegregationallocationtemp", true);
                        List<clsZipFile> logTable = Compressor.SerializeLargeData(ref fundsretainedrowsSplitted12, "commonSegregationallocationtemp", true);
                        List<clsZipFile> ledgerballogTable = Compressor.SerializeLargeData(ref fundsretainedrowsSplitted13, "commonSegregationallocationtemp", true);

                        // The array order fixes the container layout: thirteen serialized lists in
                        // the same order as the worker properties above, then the worker's own zip
                        // stream last. Reordering any entry changes what the receiver finds at
                        // each position.
                        destListContainer = Compressor.AddCollection(new Byte[][] {Compressor.ExeByte(mydataCollec17),Compressor.ExeByte(fundsretainedrows1),Compressor.ExeByte(mydataCollec16),Compressor.ExeByte(mydataCollec15),Compressor.ExeByte(ledbal),Compressor.ExeByte(futureledgerbalance),Compressor.ExeByte(mydataCollec18),Compressor.ExeByte(mydataCollec12),Compressor.ExeByte(dashBoard),Compressor.ExeByte(tempTable),Compressor.ExeByte(primaryTable),Compressor.ExeByte(logTable),Compressor.ExeByte(ledgerballogTable),exportWorker.ZipArchive.ZipStream});
                        bllBase.WriteLog("Segregation", " segregation serialize end " + DateTime.Now);
                        // After serialization every chunk list and worker list is cleared and
                        // dropped so the row objects can be collected before the response is
                        // built.
                        CommonSegregationallocSplitted.Clear();
                        CommonSegregationallocSplitted = null;
                        fundsretainedrowsSplitted.Clear();
                        fundsretainedrowsSplitted = null;
                        fundsretainedrowsSplitted2.Clear();
                        fundsretainedrowsSplitted2 = null;
                        fundsretainedrowsSplitted3.Clear();
                        fundsretainedrowsSplitted3 = null;
                        fundsretainedrowsSplitted4.Clear();
                        fundsretainedrowsSplitted4 = null;
                        fundsretainedrowsSplitted5.Clear();
                        fundsretainedrowsSplitted5 = null;
                        fundsretainedrowsSplitted6.Clear();
                        fundsretainedrowsSplitted6 = null;
                        fundsretainedrowsSplitted7.Clear();
                        fundsretainedrowsSplitted7 = null;
                        fundsretainedrowsSplitted9.Clear();
                        fundsretainedrowsSplitted9 = null;
                        fundsretainedrowsSplitted10.Clear();
                        fundsretainedrowsSplitted10 = null;
                        fundsretainedrowsSplitted11.Clear();
                        fundsretainedrowsSplitted11 = null;
                        fundsretainedrowsSplitted12.Clear();
                        fundsretainedrowsSplitted12 = null;
                        fundsretainedrowsSplitted13.Clear();
                        fundsretainedrowsSplitted13 = null;
                        exportWorker.Allocations.Clear();
                        exportWorker.Allocations = null;
                        exportWorker.PreviousAllocations.Clear();
                        exportWorker.PreviousAllocations = null;
                        exportWorker.PledgeAllocations.Clear();
                        exportWorker.PledgeAllocations = null;
                        exportWorker.CashCollateralAllocations.Clear();
                        exportWorker.CashCollateralAllocations = null;
                        exportWorker.BufferedRows.Clear();
                        exportWorker.BufferedRows = null;
                        exportWorker.SortedRows.Clear();
                        exportWorker.SortedRows = null;
                        exportWorker.FilteredRows.Clear();
                        exportWorker.FilteredRows = null;
                        exportWorker.MergedAllocations.Clear();
                        exportWorker.MergedAllocations = null;
                        exportWorker.DashRows.Clear();
                        exportWorker.DashRows = null;
                        exportWorker.ExtraAllocations.Clear();
                        exportWorker.ExtraAllocations = null;
                        exportWorker.ExportRows.Clear();
                        exportWorker.ExportRows = null;
                        exportWorker.SummaryBreakups.Clear();
                        exportWorker.SummaryBreakups = null;
                        exportWorker.EnhancedRecords.Clear();
                        exportWorker.EnhancedRecords = null;

                        // DisposeGenericList takes each zip list by ref, so the locals are handed
                        // over for release once their bytes are in the container.
                        DisposeGenericList(ref mydataCollec17);
                        DisposeGenericList(ref fundsretainedrows1);
                        DisposeGenericList(ref mydataCollec16);
                        DisposeGenericList(ref mydataCollec15);
                        DisposeGenericList(ref ledbal);
                        DisposeGenericList(ref futureledgerbalance);
                        DisposeGenericList(ref mydataCollec18);
                        DisposeGenericList(ref mydataCollec12);
                        DisposeGenericList(ref dashBoard);
                        DisposeGenericList(ref tempTable);
                        DisposeGenericList(ref primaryTable);
                        DisposeGenericList(ref logTable);
                        DisposeGenericList(ref ledgerballogTable);

                        workerArguments.Clear();
                        workerArguments = null;

                        // This is the one return in the method that passes false as the first
                        // Execute flag; all the other branches pass true.
                        return Compressor.Execute(destListContainer, false, false, "");
                    }
                }
                if (_Param.tcOption.Equals(liimportKS))
                {
                    // The KS client import branch keeps validation and duplicate-client problems
                    // as non-fatal so the imported rows can still be returned.
                    List<modKSdatamigrate> dataitems = new List<modKSdatamigrate>();
                    DataTable ds = new DataTable();
                    string lcMessage = string.Empty;
                    bllBase.WriteLog("Erroe", " in update account " + DateTime.Now);
                    // The import is identified by the batch number; the out table holds the rows
                    // that the mapping below turns into model records.
                    string cMessage = new dalClientInformation(CurrUserObj).importKsClient(_Param.tcBatchnumber, out ds,_Param.tcCrudstatus, _Param.tcIgnorevalidation);
                    bllBase.WriteLog("Erroe", "import finish time start " + DateTime.Now);
                    if(!String.IsNullOrWhiteSpace(cMessage) && cMessage != "" )
                    {
                        // Only an error message that contains neither "Validation Error" nor
                        // "Duplicate Clients" stops the import; for example, a message reporting
                        // duplicate clients is swallowed and the rows are still sent back.
                        if(DAL.ErrorHelper.HasError(cMessage, out lcMessage))
                        {
                            if(!lcMessage.Contains("Validation Error") && ! lcMessage.Contains("Duplicate Clients"))
                                throw new Exception(lcMessage);
                        }
                    }
                    bllBase.WriteLog("Erroe", " in details time start " + DateTime.Now);
                    dataitems = MapKsMigrationRecords(ds);
                   
                    // The imported records are chunked and serialized like the segregation lists,
                    // and the result becomes the single entry of the response.
                    List<List<modKSdatamigrate>> ksChunks = Compressor.SplitIntoChunks(dataitems, 50000);
                    List<clsZipFile> _filesList = Compressor.SerializeLargeData(ref ksChunks, "commonSegregationallocationtemp", true);
                    // destListContainer is still the empty list from the start of the method, so
                    // Add leaves exactly one entry.
                    destListContainer.Add(new ListContainer { ListItem = Compressor.ExeByte(_filesList) });
                    bllBase.WriteLog("Erroe", " out update account " + DateTime.Now);
                    return Compressor.Execute(destListContainer, true, false, "");
                }
                else if (_Param.tcOption.Equals(liimportmissingclientKS))
                {
                    bllBase.WriteLog("Error", " in update account " + DateTime.Now);
                    // Institutional clients are imported with the bank-push and DP-push flags, and
                    // the returned message is the only content of the response.
                    string cMessage = new dalClientInformation(CurrUserObj).importInstitutionalKsClient(_Param.tcBatchnumber,_Param.tnBankpush, _Param.tnDPpush);
                    bllBase.WriteLog("Error", "import finish time start " + DateTime.Now);
                    destListContainer = Compressor.AddCollection(new Byte[][] { Compressor.ExeByte(cMessage) });
                    bllBase.WriteLog("Error", " out update account " + DateTime.Now);
                    return Compressor.Execute(destListContainer, true, false, "");
                }
                else if (_Param.tcOption.Equals(liGetBrolocMappings))
                {
                    // Both outputs start empty, so when the mapping table has no rows the response
                    // still has two entries: an empty serialized list and the stream of a new
                    // clsZipFile.
                    clsZipFile zipFiles = new clsZipFile();
                    List<modBrloccodemap> dataCollec = new List<modBrloccodemap>();
                    DataTable dt = new DataTable();
                    dt = new dalBankRecoSummary(CurrUserObj).GetBrloccodemap();
                    List<clsZipFile> _filesList=new List<clsZipFile>();
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        StreamWriter writer = null;
                        // The same mapped list feeds both the serialized chunks and the CSV
                        // written next.
                        dataCollec = GetmodBrloccodemapDt(dt);
                        List<List<modBrloccodemap>>   modBrloccodemapSplitted = Compressor.SplitIntoChunks(dataCollec, 50000);
                         _filesList = Compressor.SerializeLargeData(ref modBrloccodemapSplitted, "commonSegregationallocationtemp", true);
                        // The timestamp in the name is formatted as day-month-year followed by
                        // hour-minute-second, so two exports within the same second would share
                        // one file name.
                        string datefiestocreate = bllBase.getDownloadPath() + "KSbrlocmapping" + DateTime.Now.ToString("dd-MM-yyyy hh-mm-ss") + "_.csv";
                        writer = new StreamWriter(datefiestocreate);
                        foreach (var item in dataCollec)
                        {
                            // Each CSV line is the client code and the KS branch code separated by
                            // a comma, with no header row.
                            writer.WriteLine(item.cClientcode + "," + item.cKSbranchcode);
                        }
                        writer.Close();
                        if (!string.IsNullOrWhiteSpace(datefiestocreate))
                        {
                            // The CSV is zipped under a fresh generated name; its stream is sent
                            // as the second response entry.
                            zipFiles = Compressor.createZip(bllBase.getFileName(), datefiestocreate);
                        }
                    }
                    destListContainer = Compressor.AddCollection(new Byte[][] { Compressor.ExeByte(_filesList), zipFiles.ZipStream });
                    
                    return Compressor.Execute(destListContainer, true, false, "");
                }
                else if (_Param.tcOption.Equals(liInsuffCollReport) || _Param.tcOption.Equals(liSegrEssReport) || _Param.tcOption.Equals(liApplicableMargins) || _Param.tcOption.Equals(liShortCollReport) || _Param.tcOption.Equals(liSegrstk) || _Param.tcOption.Equals(liClientOutstanding) || _Param.tcOption.Equals(liSegrexcel) || _Param.tcOption.Equals(liCollRegister))
                {
                    // An uploaded CSV is used by every report here except the Excel segregation;
                    // tcCsvName is cut down to its bare file name first, and that name is what
                    // FundsSegregate receives later.
                    if (!string.IsNullOrWhiteSpace(_Param.tcCsvName) && _Param.tcOption != liSegrexcel)
                    {
                        _Param.tcCsvName = Path.GetFileName(_Param.tcCsvName);

                        List<BankrecoSummarySC> TimesSegloadcsvdata = new List<BankrecoSummarySC>();
                        byte[] compressedCsvBytes = Compressor.ConvertFileToByteArr(bllBase.getDownloadPath() + _Param.tcCsvName);
                        byte[] FundsSegregateloadcsvdata = Compressor.getUncompressByteArray(compressedCsvBytes);

                        TimesSegloadcsvdata = Serialization.Server.Deserialize(FundsSegregateloadcsvdata) as List<BankrecoSummarySC>;
                        // The XML is written under the same bare file name the data layer is
                        // given, which lets FundsSegregate locate it.
                        XmlFileWriter.ListToXml(TimesSegloadcsvdata, _Param.tcCsvName);
                    }
                    DataTable CommonSegregationalloc = new DataTable();
                    // Applicable margins and short collateral read the summary table; insufficient
                    // collateral and segregation essentials read the detail table; the other four
                    // options leave the table empty and skip the totals step.
                    if (_Param.tcOption.Equals(liApplicableMargins) || _Param.tcOption.Equals(liShortCollReport))
                        CommonSegregationalloc = GetRecoSummaryTable(_Param.tdRecouptodate, _Param.tcCccode, _Param.tcSegment, _Param.tcOption, _Param.tcTypeofinstrument, _Param.tcInstrumentnumber);

                    if (_Param.tcOption.Equals(liInsuffCollReport) || _Param.tcOption.Equals(liSegrEssReport))
                        CommonSegregationalloc = GetRecoDetailTable(_Param.tdRecouptodate, _Param.tcCccode, _Param.tcSegment);

                    destListContainer = new List<ListContainer>();
                    if (CommonSegregationalloc != null && CommonSegregationalloc.Rows.Count > 0)
                    {
                        double TotalLedgbal = 0;
                        double Creditor = 0;
                        double DepositValue = 0;
                        // The first three columns of the first row are read as ledger balance,
                        // creditors and deposit; a value that does not parse stays 0.
                        bool parsecheck1 = double.TryParse(Convert.ToString(CommonSegregationalloc.Rows[0][0]), out TotalLedgbal);
                        bool parsecheck2 = double.TryParse(Convert.ToString(CommonSegregationalloc.Rows[0][1]), out Creditor);
                        bool parsecheck3 = double.TryParse(Convert.ToString(CommonSegregationalloc.Rows[0][2]), out DepositValue);
                        mydataCollec.Add(new BankrecoSummarySC { NCLTOTALBALANCE = TotalLedgbal, NCREDITORS = Creditor, NEXCHDEPOSIT = DepositValue });
                        // The fund amount is adjusted only when no CSV was uploaded. With
                        // creditors 1000, ledger balance 400 and an input of 200, CR gives
                        // (1000-400)/2 + 200/2 = 400, while DR and any other type give 1000 + 200
                        // = 1200.
                        if (string.IsNullOrWhiteSpace(_Param.tcCsvName) && _Param.tcTypeofinstrument == "CR")
                            _Param.tnFundsamount = Convert.ToString((Creditor - TotalLedgbal) / 2 + Convert.ToDouble(_Param.tnFundsamount) / 2);
                        else if (string.IsNullOrWhiteSpace(_Param.tcCsvName) && _Param.tcTypeofinstrument == "DR")
                            _Param.tnFundsamount = Convert.ToString(Creditor + Convert.ToDouble(_Param.tnFundsamount));
                        else if (string.IsNullOrWhiteSpace(_Param.tcCsvName))
                            _Param.tnFundsamount = Convert.ToString(Convert.ToDouble(_Param.tnFundsamount) + Creditor);
                    }
                    // The fund amount passed here is the value possibly adjusted above, converted
                    // back from its string form.
                    mydatatable = new dalBankRecoSummary(CurrUserObj).FundsSegregate(_Param.tdRecouptodate,_Param.tcCccode,_Param.tcSegment , Convert.ToInt32(_Param.tnAngleselection.Split(',')[0]), Convert.ToInt32(_Param.tnIncludemarginaccountSeg), Convert.ToDouble(_Param.tnFundsamount), _Param.tcCsvName, _Param.tdEndDate, _Param.tcOption,  Convert.ToInt32(_Param.tnUseAgreementnumber), out lcStrng, _Param.tcTypeofinstrument, _Param.tcInstrumentnumber, Convert.ToDateTime(_Param.tdIssuedate), Convert.ToDateTime(_Param.tdExpirydate), _Param.tcIssuebank, _Param.tcRemarks, Convert.ToInt32(_Param.tnIgnoresubbroker), Convert.ToDateTime(_Param.tdMarketdate), Convert.ToInt32(_Param.tnCorporatevaluation), Convert.ToInt32(_Param.tnIncludeMtfcashcollateral), Convert.ToDateTime(_Param.tdEpndate));
                    if (_Param.tcOption.Equals(liCollRegister))
                    {
                        List<CollRegHead> _CollRegHead=new List<CollRegHead>();
                            // GetClassData returns the register rows and, through its out
                            // argument, the header list; the two are sent in that order.
                            destListContainer = Compressor.AddCollection(new Byte[][] { Compressor.ExeByte(GetClassData(mydatatable, out _CollRegHead)), Compressor.ExeByte(_CollRegHead) });
                            return Compressor.Execute(destListContainer, true, false, "");
                    }
                    else
                    {
                        // These three options also save the raw table as XML under the name
                        // reserved at the start and report it through cFileName1.
                        if(_Param.tcOption.Equals(liSegrstk) || _Param.tcOption.Equals(liClientOutstanding)  || _Param.tcOption.Equals(liSegrexcel))
                        {
                            XmlFileWriter.DataTableToXml(mydatatable, cChunkFileName1, true);
                            cFileName1 = cChunkFileName1;  
                            if(_Param.tcOption.Equals(liSegrstk))
                            {
                                 destListContainer = Compressor.AddCollection(new Byte[][] { Compressor.ExeByte(GetModSegCollExportDt(mydatatable)) });
                            }
                            else if(_Param.tcOption.Equals(liClientOutstanding))
                            {
                                 destListContainer = Compressor.AddCollection(new Byte[][] { Compressor.ExeByte(GetModSegAllocDt(mydatatable)) });
                            }
                            else if(_Param.tcOption.Equals(liSegrexcel))
                            {
                                 destListContainer = Compressor.AddCollection(new Byte[][] { Compressor.ExeByte(GetSaveRetainedDt(mydatatable)) }); 
                            }
                            return Compressor.Execute(destListContainer, true, false, "");
                        }
                        else
                        {
                            // The totals list built from the first row is sent as the second
                            // entry; it is empty whenever the totals step was skipped.
                            destListContainer = Compressor.AddCollection(new Byte[][] { Compressor.ExeByte(SummaryListbyDt(mydatatable, new DateTime())), Compressor.ExeByte(mydataCollec) });
                            return Compressor.Execute(destListContainer, true, false, "");
                        }
                       
                    }
                }
                else if (_Param.tcOption.Equals(liSegrData))
                {
                    // The worker holds one slot per request key in each of its lists so the
                    // parallel tasks can write by index without sharing a slot.
                    MultiExchangeWorker exchangeWorker = new MultiExchangeWorker();
                    exchangeWorker.Parameters = exportContext;
                    exchangeWorker.ClientFundTables = new List<DataTable>();
                    // Request keys come from tcOperation split on ';'; "A;B" produces two keys and
                    // so two fetch tasks and two export tasks.
                    exchangeWorker.RequestKeys = _Param.tcOperation.Split(';');
                    exchangeWorker.BankrecoTables = new List<DataTable>();
                    exchangeWorker.FileNames = new List<string>();

                    // Slots are created before any task starts, so each task can assign its own
                    // index directly.
                    for (int i = 0; i < exchangeWorker.RequestKeys.Count(); i++)
                    {
                        exchangeWorker.BankrecoTables.Add(new DataTable());
                        exchangeWorker.ClientFundTables.Add(new DataTable());
                        exchangeWorker.FileNames.Add("");
                    }
                    for (int i = 0; i < exchangeWorker.RequestKeys.Count(); i++)
                    {
                        // Fetch tasks for all keys run at the same time, and all must finish
                        // before the export tasks begin.
                        tasks1.Add(Task.Factory.StartNew(new Action<object>(exchangeWorker.FetchBankreco), i));
                    }
                    try
                    {
                        Task.WaitAll(tasks1.ToArray());
                    }
                    catch (AggregateException ex)
                    {
                        string errorMessage = string.Empty;
                        foreach (var item in ex.InnerExceptions)
                        {
                            errorMessage += item.Message + System.Environment.NewLine + item.StackTrace;
                        }
                        throw new Exception(errorMessage);
                    }

                    for (int i = 0; i < exchangeWorker.RequestKeys.Count(); i++)
                    {
                        // tasks1 still holds the finished fetch tasks, so the next WaitAll covers
                        // those plus the new export tasks.
                        tasks1.Add(Task.Factory.StartNew(new Action<object>(exchangeWorker.ExportCommodityFunds), i));
                    }
                    try
                    {
                        Task.WaitAll(tasks1.ToArray());
                    }
                    catch (AggregateException ex)
                    {
                        string errorMessage = string.Empty;
                        foreach (var item in ex.InnerExceptions)
                        {
                            errorMessage += item.Message + System.Environment.NewLine + item.StackTrace;
                        }
                        throw new Exception(errorMessage);
                    }
                    for (int i = 0; i < exchangeWorker.BankrecoTables.Count(); i++)
                    {
                        // Each exchange's table becomes its own container entry; the first record
                        // of a non-empty list is stamped with that exchange's file name in
                        // CEXCHCODE.
                        mydataCollec = SummaryListbyDt(exchangeWorker.BankrecoTables[i], new DateTime());
                        if (mydataCollec != null && mydataCollec.Count > 0)
                            mydataCollec[0].CEXCHCODE = exchangeWorker.FileNames[i];
                        destListContainer.Add(new ListContainer { ListItem = Compressor.ExeByte(mydataCollec) });
                    }
                    DataTable mergedata = new DataTable();
                    // The client fund tables are merged into a single table, skipping any that are
                    // null or empty.
                    foreach (DataTable item in exchangeWorker.ClientFundTables)
                    {
                        DataTable AllData = item;
                        if (AllData != null && AllData.Rows.Count > 0)
                            mergedata.Merge(AllData);

                    }

                    if (mergedata != null && mergedata.Rows.Count > 0)
                    {
                        cFileName1 = cChunkFileName1;
                        // The CXCHCODE values of the merged rows are passed to createZip under the
                        // name reserved at the start, and that name is reported through
                        // cFileName1.
                        clsZipFile _pdfStreamfile = Compressor.createZip(cFileName1, mergedata.AsEnumerable().Select(r => r.Field<string>("CXCHCODE")).ToArray());

                    }


                    // ZipCsvFiles runs on a background thread and is not awaited, so the response
                    // is returned while it may still be running.
                    BackgroundWorker destBWorker = new BackgroundWorker();
                    destBWorker.DoWork += exchangeWorker.ZipCsvFiles;
                    destBWorker.RunWorkerAsync();


                    return Compressor.Execute(destListContainer, true, false, "");
                }
                else
                {

                    // The three lists are always serialized in this order (summary, second angle,
                    // third angle), even when some stay empty.
                    List<BankrecoSummarySC> DLPdataCollec = new List<BankrecoSummarySC>();
                    List<BankrecoSummarySC> DBdataCollec = new List<BankrecoSummarySC>();
                    List<DayBrokSummarySC> lcSynEodData = new List<DayBrokSummarySC>();
                    // The day-by-day summary runs only for this option combined with this user
                    // state; any other request continues to the regular path below.
                    if (_Param.tcOption.Equals(liRecodumma) && _Param.UserState == liMgSevenData)
                    {


                        DailyDateRangeWorker dateRangeWorker = new DailyDateRangeWorker();
                        dateRangeWorker.Context = exportContext;
                        // Whole-day difference between the two dates; for a start on the 1st and
                        // an end on the 25th this is 24, giving 25 daily slots indexed 0 to 24. An
                        // end date before the start makes it negative, and no days are processed.
                        int lnDateDifference = (_Param.tdEndDate.Date - _Param.tdRecouptodate.Date).Days;
                        int batchValue = 10;
                        dateRangeWorker.Tables = new List<DataTable>();
                        dateRangeWorker.Dates = new List<DateTime>();


                        // One table and one date slot per day, created before any task starts, so
                        // each ProcessDate task writes only its own index.
                        for (int i = 0; i <= lnDateDifference; i++)
                        {
                            dateRangeWorker.Tables.Add(new DataTable());
                            dateRangeWorker.Dates.Add(new DateTime());
                        }


                        // Days run in batches of ten, with each batch finishing before the next
                        // starts; for 25 days the batches are 0-9, 10-19 and 20-24, because endNum
                        // is capped at lnDateDifference + 1.
                        for (int countnum = 0; countnum <= lnDateDifference; countnum += batchValue)
                        {

                            tasks1 = new List<Task>();
                            int endNum = countnum + batchValue;
                            if (endNum > lnDateDifference)
                                endNum = lnDateDifference + 1;

                            for (int i = countnum; i < endNum; i++)
                            {
                                tasks1.Add(Task.Factory.StartNew(new Action<object>(dateRangeWorker.ProcessDate), i));
                            }

                            try
                            {
                                Task.WaitAll(tasks1.ToArray());
                            }
                            catch (AggregateException ex)
                            {
                                string errorMessage = string.Empty;
                                foreach (var item in ex.InnerExceptions)
                                {
                                    errorMessage += item.Message + System.Environment.NewLine + item.StackTrace;
                                }
                                throw new Exception(errorMessage);
                            }


                        }

                        // Results are gathered in day order regardless of which task finished
                        // first, skipping days whose tables are empty or null.
                        for (int countnum = 0; countnum <= lnDateDifference; countnum++)
                        {
                            if (dateRangeWorker.Tables[countnum] != null && dateRangeWorker.Tables[countnum].Rows.Count > 0)
                                mydataCollec.AddRange(SummaryListbyDt(dateRangeWorker.Tables[countnum], dateRangeWorker.Dates[countnum]));
                        }

                        destListContainer = Compressor.AddCollection(new Byte[][] { Compressor.ExeByte(mydataCollec), Compressor.ExeByte(DLPdataCollec), Compressor.ExeByte(DBdataCollec) });
                        // Takes whatever FirstValue holds once the workers have run; it starts as
                        // an empty string.
                        cFileName1 = exportContext.FirstValue;

                        return Compressor.Execute(destListContainer, true, false, "");

                    }
                    // Upload options reach this point with nothing left to fetch, so they skip
                    // straight to cleanup and return the empty container.
                    if (!_Param.tcOption.Equals(liUploading) && _Param.tcOption != liUploadSegParams)
                    {
                        if (_Param.tcOption == liSTCIbankbalance)
                        {
                            // SYDALIA bank balance returns a DataSet with at least two tables. The
                            // second holds the bank rows handled below.
                            mydataset = new dalBankRecoSummary(CurrUserObj).STCIbankbalance(_Param.tdRecouptodate);
                        }
                        else
                        {
                            // One BankrecoSummary call per comma-separated angle, added in order,
                            // so for "1,2,3" Tables[0], [1] and [2] hold angles 1, 2 and 3. A
                            // non-numeric angle makes int.Parse throw.
                            foreach (int angleSelection in _Param.tnAngleselection.Split(',').Select(int.Parse))
                            {
                                mydatatable = new dalBankRecoSummary(CurrUserObj).BankrecoSummary(_Param.tdRecouptodate, Convert.ToInt32(_Param.tnRecomade), _Param.tcOption, angleSelection, Convert.ToInt32(_Param.tnIncludemarginaccount), Convert.ToInt32(_Param.tnReconciledbalanceonly), Convert.ToInt32(_Param.tnIncludebenmarginaccount), Convert.ToDateTime(_Param.tdMarketdate), Convert.ToInt32(_Param.tnInExAsVal), _Param.tcOperation, _Param.tcReportingexchangecode, Convert.ToInt32(_Param.tnExcludecustodian), _Param.tcReportingexchangesegment, Convert.ToInt32(_Param.tnIncludebentopoolstk), Convert.ToDateTime(_Param.tdBentopoolstartdate), Convert.ToDateTime(_Param.tdBentopoolenddate), Convert.ToInt32(_Param.tnIncludecashcollateral), Convert.ToInt32(_Param.tnIncludeInstclient), Convert.ToInt32(_Param.tnExcludebill), Convert.ToInt32(_Param.tnExcludePro), _Param.tcOtherchargecode, _Param.tcClearingcode, _Param.tcTurnovercode, _Param.tcExchangefilter, Convert.ToInt32(_Param.tnDaytodaypledge), _Param.tcCommodityfirmnumber, _Param.PreFinancialYear, Convert.ToInt32(_Param.tnMg13varfile), Convert.ToInt32(_Param.tnOnlyUccRegistered), Convert.ToInt32(_Param.tnGrossDebtorsCreditors), Convert.ToInt32(_Param.tnIncludeccpledgestocks), Convert.ToInt32(_Param.tnUsevaluedate), Convert.ToInt32(_Param.tnIncludefdbg));
                                mydataset.Tables.Add(mydatatable);
                            }
                        }
                        // Every regular summary is also saved as XML under the liBrsSumData prefix
                        // plus a newly generated name.
                        if (_Param.tcOption != liSTCIbankbalance)
                            XmlFileWriter.DataSetToXml(mydataset, liBrsSumData + bllBase.getFileName());

                        // DP closing rows go through ToSummaryList; NCL and bank balance rows use
                        // SummaryListbyDt with no date; every other option stamps the rows with
                        // tdRecouptodate.
                        if (_Param.tcOption.Equals(liDPclosing))
                        {
                            mydataCollec = ToSummaryList(mydataset.Tables[0]);
                        }
                        else if (_Param.tcOption.Equals(liBrsSumDataNCL) || _Param.tcOption == liSTCIbankbalance)
                        {
                            if (_Param.tcOption == liSTCIbankbalance)
                            {
                                mydataCollec = SummaryListbyDt(mydataset.Tables[0], null);
                                // The second bank balance table fills the second-angle list only
                                // when it has rows.
                                if (mydataset.Tables[1].Rows.Count> 0)
                                    DLPdataCollec = ToSummaryList(mydataset.Tables[1]);
                            }
                            else
                                mydataCollec = SummaryListbyDt(mydataset.Tables[0], null);
                        }
                        else
                        {
                            mydataCollec = SummaryListbyDt(mydataset.Tables[0], _Param.tdRecouptodate);
                        }

                        // With more than one angle, the second table fills the second-angle list,
                        // through ToSummaryList for DP closing and with a default date otherwise.
                        if (_Param.tnAngleselection.Split(',').Count() > 1 && _Param.tcOption.Equals(liDPclosing))
                            DLPdataCollec = ToSummaryList(mydataset.Tables[1]);
                        else if (_Param.tnAngleselection.Split(',').Count() > 1)
                            DLPdataCollec = SummaryListbyDt(mydataset.Tables[1], new DateTime());

                        // The third table is used only when at least three angles were requested
                        // and the option is one of the three Brs or Saucer variants.
                        if (_Param.tnAngleselection.Split(',').Count() > 2 && (_Param.tcOption.Equals(liBrsOption) || _Param.tcOption.Equals(liBrsCumSaucer) || _Param.tcOption.Equals(liSaucerOption)))
                            DBdataCollec = SummaryListbyDt(mydataset.Tables[2], new DateTime());

                        // The synopsis returns only its day summary list, ahead of the shared
                        // cleanup.
                        if (_Param.tcOption.Equals(liBrsSynopsis))
                        {
                            lcSynEodData = GetDayBrokSummarySC(mydataset.Tables[0]);
                            destListContainer = Compressor.AddCollection(new Byte[][] { Compressor.ExeByte(lcSynEodData) });
                            cFileName1 = exportContext.FirstValue;
                            return Compressor.Execute(destListContainer, true, false, "");
                        }

                        if ((_Param.tcOption.Equals(liSaucerOption) && Convert.ToInt32(_Param.tnAngleselection.Split(',')[0]).Equals(1) && mydataset.Tables[0].Rows.Count > 0) || _Param.tcOption.Equals(liBrsreports) || _Param.tcOption.Equals(liSegrData))
                        {
                            // This export sets exportContext.FirstValue through its out argument.
                            // FirstValue later becomes cFileName1 unless the NCL or SYDALIA step
                            // below overwrites it.
                            ExportReconciliationSummary(mydataset.Tables[0], _Param.tcCsvName, _Param.tcOption, _Param.tcOperation, Convert.ToInt32(_Param.tnEquiteOrComm), _Param.tdRecouptodate, _Param.tcReportingexchangecode, out exportContext.FirstValue);
                        }

                        if (_Param.tcOption.Equals(liBrsSumDataNCL) || _Param.tcOption == liSTCIbankbalance)
                        {
                            // Each run gets a new GUID-based name. SYDALIA files go under usedFolder
                            // and NCL files under the DP closing chunk prefix.
                            exportContext.FirstValue = _Param.tcOption == liSTCIbankbalance ? usedFolder +Guid.NewGuid().ToString() : liDPclosingChunk + Guid.NewGuid().ToString();
                            // For bank balance, the rows of the second table are saved as XML
                            // after the table is reshaped.
                            if (_Param.tcOption == liSTCIbankbalance)
                            {
                                if (mydataset.Tables[1] != null && mydataset.Tables[1].Rows.Count > 0)
                                {
                                    // The bank code column is renamed to BANKCODE when present;
                                    // the copies below then read from BANKCODE.
                                    if (mydataset.Tables[1].Columns.Contains("cbankcode"))
                                        mydataset.Tables[1].Columns["cbankcode"].ColumnName = "BANKCODE";
                                // Six decimal columns are added, one of them named cbankcode
                                // again, and every row receives its BANKCODE value in each of
                                // them.
                                mydataset.Tables[1].Columns.Add("Incoming", typeof(decimal));
                                mydataset.Tables[1].Columns.Add("Actual", typeof(decimal));
                                DataColumn Bov = mydataset.Tables[1].Columns.Add("Bov", typeof(decimal));
                                DataColumn Override = mydataset.Tables[1].Columns.Add("Override", typeof(decimal));
                                DataColumn totalcredit = mydataset.Tables[1].Columns.Add("Totalcredit", typeof(decimal));
                                mydataset.Tables[1].Columns.Add("cbankcode", typeof(decimal));
                                mydataset.Tables[1].AcceptChanges();
                                foreach (DataRow tRow in mydataset.Tables[1].Rows)
                                {
                                    tRow["Incoming"] = tRow["BANKCODE"];
                                    tRow["Actual"] = tRow["BANKCODE"];
                                    tRow["Bov"] = tRow["BANKCODE"];
                                    tRow["Override"] = tRow["BANKCODE"];
                                    tRow["Totalcredit"] = tRow["BANKCODE"];
                                    tRow["cbankcode"] = tRow["BANKCODE"];
                                }
                                // The reshaped table is saved under the generated name set just
                                // above, and that name is reported as cFileName1.
                                XmlFileWriter.DataTableToXml(mydataset.Tables[1], exportContext.FirstValue, true);
                                cFileName1 = exportContext.FirstValue;
                                }
                            }
                            else
                                XmlFileWriter.DataTableToXml(mydataset.Tables[0], exportContext.FirstValue, true);
                                
                        }

                        // Three entries in fixed order: main summary, second-angle list,
                        // third-angle list.
                        destListContainer = Compressor.AddCollection(new Byte[][] { Compressor.ExeByte(mydataCollec), Compressor.ExeByte(DLPdataCollec), Compressor.ExeByte(DBdataCollec) });
                    }
                    // Releases the last table fetched, the whole DataSet and both lists;
                    // mydataCollec and DLPdataCollec are always non-null here, so clearing them is
                    // safe.
                    if (mydatatable != null)
                    {
                        mydatatable.Rows.Clear();
                        mydatatable.Columns.Clear();
                        mydatatable.Dispose();
                    }
                    mydatatable = null;
                    if (mydataset != null)
                    {
                        mydataset.Tables.Clear();
                        mydataset.Clear();
                        mydataset.Dispose();
                    }
                    mydataset = null;
                    mydatatable = null;
                    mydataCollec.Clear();
                    mydataCollec = null;
                    DLPdataCollec.Clear();
                    DLPdataCollec = null;
                    // Every request that ends here reports FirstValue: empty for plain summaries,
                    // the file name set by ExportReconciliationSummary, the generated NCL or
                    // bank-balance name, or the XML name of a segment-parameter upload.
                    cFileName1 = exportContext.FirstValue;
                    return Compressor.Execute(destListContainer, true, false, "");
                }
            }
        }
    }
}
