/*
 * Runs collateral allocation and client segregation for a transaction date, and exports the
 * results, by dispatching on an option string to a commonexseg business object.
 * GetCommonSegreggation logs an option-history start entry and calls the allocation, segregation
 * or intraday routine for the option. It then reads the outcome from the shared ldLibrary's
 * gcErrormessage and returns whatever tables were produced. Exportcommonsegregationallocation
 * drives the client-fund and segregation export routines through the same object and gathers their
 * non-empty tables. Both methods use the class fields ldLibrary and CurrUserObj, and both end by
 * killing the ldLibrary connection and disposing the business object, whether they succeed or
 * fail.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Web.UI.WebControls;

namespace DAL
{
    public partial class dalBankRecoSummary : DalDispose
    {
        #region Collateral  Segregation  ALlocation

        /// <summary>
        /// Returns a DataSet whose contents depend on tcOption; many parameters reach only one
        /// branch, for example tnEpibenefitpercentage only the BOD call and the cutoff and
        /// time-based settings only the client segregation call.
        /// </summary>
        public DataSet GetCommonSegreggation(DateTime tdtrans, int tnIgnoreRemisser, int tnIncludemarginacc, DateTime dtmkt, DateTime dtEPI, string tcOption, string tcXmlfile, int tnUseAgreementnumber, int tnAllocationasperCCFile, int tnfullrepledgebenefit, int tnBodallocation, int tnAutoPropFundAloc, double tnAdditionalpercentage, int tnNewFormat, DateTime tdLastsett, DateTime tdStartsett, DateTime tdEndsett, int tnIncludeMtfcashcollateral, double tnEpibenefitpercentage, DateTime tdSpan, int tnPickNMaskMargin, int tnEpn80, int tnTransfermodeclearance, int tnMTFcashcallalloc, int tnOnlyAllocation, int tnOnlySegregation, int tnUseBodmargin, int tnIncludeMTFcashmargin, int tnAutoabsallocate, int tnViewOnlySegregation, int tnFastExportMethod, int tnPeakMtfcashcoll, int tn5050logic, int tnTimebasedsegregation, string tcCutofftime, DateTime dtCutoff, int tnIncludeunclearcheque, int tnFuturecreditpercentage, int tnLedbalasAllocation, DateTime tdVardate
                                        )
        {
            commonsegregaton.commonexseg bllcommon = new commonsegregaton.commonexseg();
            string lcTransObj = string.Empty;
            DataSet dsFinalData = new DataSet();
            string lcerrmsg = string.Empty;
            try
            {
                // This chain only writes the start entry in option history; each option gets its
                // own lcTransObj prefix and option code, and any other option, including
                // CLIENT_SEGREGATION, falls to the default MARGINALLOCSEG entry. lcTransObj is
                // reused for the end entry below.
                if (tcOption == Convert.ToString(clientutility.Option.COLLATERALALLOCATION)) { lcTransObj = clsGlobal.YELLOW + tdtrans.ToString(clsGlobal.DATEFORMAT); new dalLDClassLibrary(CurrUserObj).OptionHistory("BANKRECOSUMMARY", lcTransObj + clsGlobal.TRANSOBJ + tdtrans, Convert.ToInt32(clsGlobal.OptionCodeEnum.MARGINALLOCSEG), "Option clicked:", string.Empty, string.Empty, 0, true, 1); }
                else if (tcOption == Convert.ToString(clientutility.Option.BODCOLLACOMMON)) { lcTransObj = Convert.ToInt32(clsGlobal.OptionCodeEnum.MARGINALLOC) + clsGlobal.YELLOW + tdtrans.ToString(clsGlobal.DATEFORMAT); new dalLDClassLibrary(CurrUserObj).OptionHistory("BANKRECOSUMMARY", lcTransObj + clsGlobal.TRANSOBJ + tdtrans, Convert.ToInt32(clsGlobal.OptionCodeEnum.BODCOLLACOMMON), "Option clicked:", string.Empty, string.Empty, 0, true, 1); }
                else if (tcOption == Convert.ToString(clientutility.Option.INTRADAYCOLLATERALALLOCATION)) { lcTransObj = clsGlobal.INTRADAYALLOC + clsGlobal.YELLOW + tdtrans.ToString(clsGlobal.DATEFORMAT); new dalLDClassLibrary(CurrUserObj).OptionHistory("BANKRECOSUMMARY", lcTransObj + clsGlobal.TRANSOBJ + tdtrans, Convert.ToInt32(clsGlobal.OptionCodeEnum.TIMBASEDSEGALLOC), "Option clicked:", string.Empty, string.Empty, 0, true, 1); }
                else { lcTransObj = clsGlobal.YELLOW + tdtrans.ToString(clsGlobal.DATEFORMAT); new dalLDClassLibrary(CurrUserObj).OptionHistory("BANKRECOSUMMARY", lcTransObj + clsGlobal.TRANSOBJ + tdtrans, Convert.ToInt32(clsGlobal.OptionCodeEnum.MARGINALLOCSEG), "Option clicked:", string.Empty, string.Empty, 0, true, 1); }
                // This chain does the work. An option matching none of these branches runs nothing
                // and returns an empty DataSet, unless ldLibrary already holds an error.
                if (tcOption == Convert.ToString(clientutility.Option.COLLATERALALLOCATION))
                {

                    // Saving the allocation from the XML file adds no tables, so this option
                    // returns an empty DataSet on success.
                    lcerrmsg = bllcommon.Collateralallocationsave(tcXmlfile, tdtrans.Date, ldLibrary, 1);

                }
                else if (tcOption == Convert.ToString(clientutility.Option.CLIENT_SEGREGATION) || tcOption == Convert.ToString(clientutility.Option.BODCOLLACOMMON))
                {
                    
                    if (tcOption == Convert.ToString(clientutility.Option.BODCOLLACOMMON))
                    {
                        bllBase.FileWrite("DONE", "COMMONSEGREGATIONALLOCATION Started:-" + DateTime.Now.ToString());
                        // The BOD variant passes dates reduced to their date part and a literal 0
                        // in place of a flag, and it takes none of the MTF, cutoff or time-based
                        // options.
                        dsFinalData = bllcommon.BodCommonSegregationallocation(tdtrans.Date, 1, ldLibrary, tnIgnoreRemisser, tnIncludemarginacc, dtmkt.Date, dtEPI.Date, tnUseAgreementnumber, tnAllocationasperCCFile, tnBodallocation, tnAutoPropFundAloc, tnAdditionalpercentage, tnNewFormat, tdStartsett, tdEndsett, tnIncludeMtfcashcollateral, tnEpibenefitpercentage, tdSpan, tnPickNMaskMargin, 0, tnUseBodmargin, tnIncludeunclearcheque, tnFuturecreditpercentage);
                    }
                    else
                    {
                        
                        bllBase.FileWrite("DONE", "COMMONSEGREGATIONALLOCATION Started:-" + DateTime.Now.ToString());
                        // The full segregation call also receives the download folder, the
                        // fast-export, cutoff and ledger-balance settings, and the cutoff date
                        // with its time removed.
                        dsFinalData = bllcommon.CommonSegregationallocation(tdtrans.Date, 1, ldLibrary, tnIgnoreRemisser, tnIncludemarginacc, dtmkt.Date, dtEPI.Date, tnUseAgreementnumber, tnAllocationasperCCFile, tnBodallocation, tnAutoPropFundAloc, tnAdditionalpercentage, tnNewFormat, tdStartsett, tdEndsett, tnIncludeMtfcashcollateral, tdSpan, tnEpn80, tnTransfermodeclearance, tnMTFcashcallalloc, tnOnlyAllocation, tnOnlySegregation, tnUseBodmargin, tnIncludeMTFcashmargin, tnAutoabsallocate, tnViewOnlySegregation, bllBase.getDownloadPath(), tnFastExportMethod, tnPeakMtfcashcoll, tn5050logic, tnTimebasedsegregation, tcCutofftime, dtCutoff.Date, tnLedbalasAllocation, tdVardate);
                    }

                }
                else if (tcOption == Convert.ToString(clientutility.Option.INTRADAYCOLLATERALALLOCATION))
                {
                    // The intraday path builds a receipt table and captures the library error
                    // before the optional shortage file is merged in.
                    DataTable tblReceipt = bllcommon.Intradayallocation_receipt(tdtrans.Date, ldLibrary, tnIgnoreRemisser, tnIncludemarginacc, dtEPI.Date);

                    lcerrmsg = ldLibrary.gcErrormessage;
                    if (File.Exists(bllBase.getDownloadPath() + "Shortagefund.xml"))
                    {
                        // If Shortagefund.xml exists in the download folder, its rows are read
                        // into the receipt table; the return value is not used.
                        var res = tblReceipt.ReadXml(bllBase.getDownloadPath() + "Shortagefund.xml");
                    }
                    if (ErrorHelper.HasError(lcerrmsg)) throw new Exception(lcerrmsg);

                    // The receipt table is added only when the call returned one, so an empty
                    // DataSet is returned otherwise.
                    if (tblReceipt != null) dsFinalData.Tables.Add(tblReceipt);
                }

                // The end entry is always written under MARGINALLOCSEG, whatever option started
                // the run, and it is written before the error check. As a result, a failed run
                // still leaves a logged end time.
                lcerrmsg = ldLibrary.gcErrormessage;
                new dalLDClassLibrary(CurrUserObj).OptionHistory("BANKRECOSUMMARY", lcTransObj + clsGlobal.TRANSOBJECTERRORENDTIME + tdtrans, Convert.ToInt32(clsGlobal.OptionCodeEnum.MARGINALLOCSEG), "Option clicked:", string.Empty, string.Empty, 0, true, 1);

                bllBase.FileWrite("DONE", "COMMONSEGREGATIONALLOCATION ENDED:-" + DateTime.Now.ToString());

                if (ErrorHelper.HasError(lcerrmsg)) throw new Exception(lcerrmsg);
                return dsFinalData;
            }
            catch (Exception exp)
            {

                throw exp;
            }
            finally
            {
                // Runs on success and on failure: the connection held by ldLibrary is killed and
                // the business object disposed, so ldLibrary has no live connection after this
                // method.
                DBConnection.Kill(ldLibrary);
                if (bllcommon != null) bllcommon.Dispose();
                bllcommon = null;
            }
        }


        /// <summary>
        /// tcXmlFileName and tcfinalsegall are bare names; the download path and ".xml" are added
        /// here. Each export stage contributes a table only when it produces rows.
        /// </summary>
        public DataSet Exportcommonsegregationallocation(DateTime tdTransactiondate, string tcXmlFileName, string tcfinalsegall, int tnNewformat, string tcoptiontype, int tnFastmethod, DataTable tblClifundfastexp, string lcFileExtName, int tnTimebasedsegregation)
        {
            commonsegregaton.commonexseg bllcommon = new commonsegregaton.commonexseg();
            DataSet dsComSegData = new DataSet();
            DataTable tblData = new DataTable();
            DataTable tblSegData = new DataTable();

            string lcTransObj = string.Empty;

            try
            {
                if (tcoptiontype == Convert.ToString(clientutility.Option.BODCOLLACOMMON))
                {
                    lcTransObj = clsGlobal.COLLATERALALLOCATIONEXPORT + clsGlobal.YELLOW + tdTransactiondate.ToString(clsGlobal.DATEFORMAT);
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("BANKRECOSUMMARY", lcTransObj, Convert.ToInt32(clsGlobal.OptionCodeEnum.BODCOLLACOMMON), "Option clicked:", "", "", 0, true, 1);
                }
                else
                {
                    lcTransObj = clsGlobal.COLLATERALALLOCATIONEXPORT + clsGlobal.YELLOW + tdTransactiondate.ToString(clsGlobal.DATEFORMAT);
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("BANKRECOSUMMARY", lcTransObj, Convert.ToInt32(clsGlobal.OptionCodeEnum.MARGINALLOCSEG), "Option clicked:", "", "", 0, true, 1);
                }
                // The client-fund export runs when a file name is given or the fast method is 1,
                // but never for the BOD option.
                if ((!string.IsNullOrWhiteSpace(tcXmlFileName) || tnFastmethod == 1) && !tcoptiontype.Equals(Convert.ToString(clientutility.Option.BODCOLLACOMMON)))
                {
                    if (!string.IsNullOrWhiteSpace(tcXmlFileName)) tcXmlFileName = bllBase.getDownloadPath() + tcXmlFileName + ".xml";
                    // An existing ClientSegAll.xlsx in the download folder overrides the XML name
                    // computed above.
                    if (File.Exists(bllBase.getDownloadPath() + "ClientSegAll.xlsx"))
                        tcXmlFileName = bllBase.getDownloadPath() + "ClientSegAll.xlsx";

                    // While the export runs, the timer adds one to the field nElapsedSeconds each
                    // second, so a 5-second export advances it by about 5.
                    var tme = new System.Timers.Timer
                    {
                        Interval = 1000,
                    };
                    tme.Elapsed += delegate
                    {
                        nElapsedSeconds += 1;

                    };
                    tme.Start();

                    bool IsetransbarExport = bllcommon.Clientfundexport(tdTransactiondate, ldLibrary, bllBase.getDownloadPath(), tcXmlFileName, ref tblData, tnNewformat, tnFastmethod, tblClifundfastexp, tnTimebasedsegregation);
                    // After the export, the five percentages left on the business object are
                    // logged as one tab-separated line.
                    bllBase.WriteSinglelineLog("ClientSegAll" + lcFileExtName, bllcommon.gnNCLPercentage + "\t" + bllcommon.gnICLPercentage + "\t" + bllcommon.gnMCXPercentage + "\t" + bllcommon.gnNCDXPercentage + "\t" + bllcommon.gnCMFOPercentage, @"C:\Temp\ClientSegAll.txt");
                    tme.Stop();

                    errorMessage = ldLibrary.gcErrormessage;

                    // Errors that mention CANNOTPROCESS or INVALIDFOLDER are tolerated here; any
                    // other error aborts the export.
                    if (ErrorHelper.HasError(errorMessage) && !errorMessage.Contains(string.Format("{0}", clsGlobal.CANNOTPROCESS)) && !errorMessage.Contains(string.Format("{0}", clsGlobal.INVALIDFOLDER))) throw new Exception(errorMessage);
                    // For a tolerated error, tblData becomes an empty table named tblErrToexport
                    // and the connection is set up again. Because that table has no rows, it is
                    // not added to the result below.
                    if (errorMessage.Contains(string.Format("{0}", clsGlobal.CANNOTPROCESS)) || errorMessage.Contains(string.Format("{0}", clsGlobal.INVALIDFOLDER)))
                    {
                        tblData = new DataTable();

                        tblData.TableName = "tblErrToexport";
                        var conn = DBConnection.Initconnection(CurrUserObj, ldLibrary);
                    }
                    if (tblData != null && tblData.Rows.Count > 0) dsComSegData.Tables.Add(tblData);
                }

                #region Common Segregation ALlocation
                if (!string.IsNullOrWhiteSpace(tcfinalsegall))
                {
                    // The shared ldLibrary field is replaced by a new instance with its own
                    // connection before the segregation export runs.
                    ldLibrary = new Ldcommon.ldclasslibrary();
                    var conn = DBConnection.Initconnection(CurrUserObj, ldLibrary);
                    tcfinalsegall = bllBase.getDownloadPath() + tcfinalsegall + ".xml";
                    if (tcoptiontype == Convert.ToString(clientutility.Option.BODCOLLACOMMON))
                    {
                        // The BOD option uses its own segregation export; both variants fill
                        // tblSegData through the ref argument.
                        bool IsetransbarExport = bllcommon.bod_Segregationexport(tdTransactiondate, ldLibrary, bllBase.getDownloadPath(), tcfinalsegall, ref tblSegData);
                    }
                    else
                    {
                        bllcommon.Segregationexport(tdTransactiondate, ldLibrary, bllBase.getDownloadPath(), tcfinalsegall, ref tblSegData);
                    }

                    errorMessage = ldLibrary.gcErrormessage;
                    if (ErrorHelper.HasError(errorMessage) && !errorMessage.Contains(string.Format("{0}", clsGlobal.CANNOTPROCESS)) && !errorMessage.Contains(string.Format("{0}", clsGlobal.INVALIDFOLDER))) throw new Exception(errorMessage);
                    // Unlike the client-fund stage, only CANNOTPROCESS triggers the empty-table
                    // replacement here; an INVALIDFOLDER message leaves tblSegData as returned.
                    if (errorMessage.Contains(string.Format("{0}", clsGlobal.CANNOTPROCESS)))
                    {
                        tblSegData = new DataTable();

                        tblSegData.TableName = "tblErrToexport";
                        DBConnection.Initconnection(CurrUserObj, ldLibrary);
                    }
                    if (tblSegData != null && tblSegData.Rows.Count > 0) dsComSegData.Tables.Add(tblSegData);
                }
                #endregion

                // errorMessage is a class field holding the latest stage's message, or its earlier
                // value if neither stage ran. A CANNOTPROCESS message tolerated above still throws
                // here, while INVALIDFOLDER lets the collected tables return.
                if (ErrorHelper.HasError(errorMessage) && !errorMessage.Contains(string.Format("{0}", clsGlobal.INVALIDFOLDER))) throw new Exception(errorMessage);

                return dsComSegData;
            }
            finally
            {
                // If the segregation stage ran, the instance killed here is the replacement
                // created for it.
                DBConnection.Kill(ldLibrary);
                bllcommon.Dispose();
                bllcommon = null;
            }
        }
        #endregion
    }
}
