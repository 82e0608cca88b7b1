/*
 * Builds the cash-segment profit-and-loss and cumulative reports. Each public method puts a new
 * dalCashSegmentCumulative in the shared cashSegmentDal field, runs one or two queries into a
 * DataTable, maps the rows through a Fill helper, and returns a compressed clsZipFile or a status
 * string. Which query runs, how rows are sorted and which printer or serializer formats them all
 * depend on comparing OptType with UMC constants. Each public method calls ReleaseDal in a finally
 * block, so the DAL field is only meaningful during a single call. A private helper swaps GST
 * column names on a table in place.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;

namespace BLL
{
    public partial class bllCashSegmentCumulative : DummyBllDisposable
    {
        /// <summary>
        /// Run Actual Profit & loss Report
        /// </summary>
        /// <param name="_ActualprofitlossParam"></param>
        /// <returns></returns>
        public clsZipFile getDosActualprofitloss(ModTurnoverSC _ActualprofitlossParam, string tcfilename, int tncopies, int tnFileType, string OptType, out string p_OutputType)
        {
            // Starts empty, so an OptType that matches neither query group reaches the zero-row
            // check and returns null.
            DataTable dt = new DataTable();
            try
            {
                // Kept in the shared cashSegmentDal field; ReleaseDal in the finally block runs
                // after this on every exit path.
                cashSegmentDal = new dalCashSegmentCumulative(CurrUserObj);
                // These four cost-basis report types read cost-basis rows and later print through
                // DosgrProLossTransCashSeg.
                if (OptType.Equals(UMC.EntityConstants.DosActualProfit) || OptType.Equals(UMC.EntityConstants.DosSpecProfit) || OptType.Equals(UMC.EntityConstants.DosSex10Profit) || OptType.Equals(UMC.EntityConstants.DosEx786Profit))
                {
                    dt = cashSegmentDal.getCashSegmentCostBasis(_ActualprofitlossParam.tnEntireexchange, _ActualprofitlossParam.tcExchangecode, _ActualprofitlossParam.tnEntirebooktype,
                    _ActualprofitlossParam.tcBooktypecode, _ActualprofitlossParam.tnStartsettlement, _ActualprofitlossParam.tnEndSettlement, _ActualprofitlossParam.tdStartdate,
                    _ActualprofitlossParam.tdEnddate, _ActualprofitlossParam.tnIgnorefirmnumber, _ActualprofitlossParam.tnAngleselection, _ActualprofitlossParam.tnDatasessionid,
                    T.tzempcashdata, _ActualprofitlossParam.tcClientFilter, _ActualprofitlossParam.tcSubstring, string.Empty, _ActualprofitlossParam.tcFirmFilter,
                    0, DateTime.Today, _ActualprofitlossParam.tcProductfilter, 0, 1);
                    // The client angle is written onto the parameter object only after the query
                    // has run, so it does not change this query: 18 for DosActualProfit, 23 for
                    // DosEx786Profit, 22 for DosSpecProfit and DosSex10Profit.
                    if (OptType.Equals(UMC.EntityConstants.DosActualProfit))
                    {
                        _ActualprofitlossParam.tnClientAngleselection = 18;
                    }
                    else if (OptType.Equals(UMC.EntityConstants.DosEx786Profit))
                    {
                        _ActualprofitlossParam.tnClientAngleselection = 23;
                    }
                    else
                    {
                        _ActualprofitlossParam.tnClientAngleselection = 22;
                    }
                }
                else if (OptType.Equals(UMC.EntityConstants.DosClientProfit) || OptType.Equals(UMC.EntityConstants.DosClientSpecProfit) || OptType.Equals(UMC.EntityConstants.DosSeriesProfit) || OptType.Equals(UMC.EntityConstants.DosSimpleProfit))
                {
                    // The client-oriented report types read jobbing and delivery rows, passing
                    // OptType and the client name and code ranges through to the DAL.
                    cashSegmentDal = new dalCashSegmentCumulative(CurrUserObj);
                    dt = cashSegmentDal.getJobbingDelivery(_ActualprofitlossParam.tnAngleselection, _ActualprofitlossParam.tnEntireexchange, _ActualprofitlossParam.tcExchangecode,
                    _ActualprofitlossParam.tnEntirebooktype, _ActualprofitlossParam.tcBooktypecode, _ActualprofitlossParam.tnStartsettlement,
                    _ActualprofitlossParam.tnEndSettlement, _ActualprofitlossParam.tdStartdate, _ActualprofitlossParam.tdEnddate, _ActualprofitlossParam.tcClientFilter,
                    _ActualprofitlossParam.tnIgnorefirmnumber, _ActualprofitlossParam.tcFirmFilter, OptType, _ActualprofitlossParam.tcStartclientname, _ActualprofitlossParam.tcEndclientname
                    , _ActualprofitlossParam.tcStartclientcode, _ActualprofitlossParam.tcEndclientcode);

                }
                // Zero rows skip all output and fall through to the null return at the end.
                if (dt.Rows.Count != 0)
                {
                    // Only the view's sort order is set here, and the first matching branch wins,
                    // so DosClientProfit and DosSeriesProfit both get settlement, entry date,
                    // market time order. DosSimpleProfit matches no branch and keeps the default
                    // view order.
                    if (OptType.Equals(UMC.EntityConstants.DosClientProfit) || OptType.Equals(UMC.EntityConstants.DosSeriesProfit))
                    {
                        dt.DefaultView.Sort = "settno, entrydate, markettime, reftblother";
                    }
                    else if (OptType.Equals(UMC.EntityConstants.DosClientSpecProfit))
                    {
                        dt.DefaultView.Sort = "clientcode, settno, entrydate, markettime, reftblother";
                    }
                    else if (OptType.Equals(UMC.EntityConstants.DosActualProfit) || OptType.Equals(UMC.EntityConstants.DosSpecProfit))
                    {
                        dt.DefaultView.Sort = "shortname, settno, entrydate, markettime, reftblother";
                    }
                    else if (OptType.Equals(UMC.EntityConstants.DosSeriesProfit))
                    {
                        dt.DefaultView.Sort = "shortname, settno, reference, clientcodeout, exchangecode, booktypecode";
                    }
                    else if (OptType.Equals(UMC.EntityConstants.DosSex10Profit))
                    {
                        dt.DefaultView.Sort = "settno, entrydate, markettime, reftblother";
                    }
                    else if (OptType.Equals(UMC.EntityConstants.DosEx786Profit))
                    {
                        dt.DefaultView.Sort = "shortname, settno, entrydate, markettime, reftblother";
                    }


                    // File type 3 exports the raw table as XML under a new GUID name, returns that
                    // name through p_OutputType and zips it. This happens before the charge column
                    // rename and before any Fill helper runs.
                    if (tnFileType == 3)
                    {
                        string dFileName = string.Empty;
                        dFileName = Guid.NewGuid().ToString();
                        XmlFileWriter.DataTableToXml(dt, dFileName, true);
                        p_OutputType = dFileName;
                        return ServerZip.fnZipData(dFileName);
                    }

                    if (OptType.Equals(UMC.EntityConstants.DosClientProfit) || OptType.Equals(UMC.EntityConstants.DosClientSpecProfit) || OptType.Equals(UMC.EntityConstants.DosSeriesProfit) || OptType.Equals(UMC.EntityConstants.DosSimpleProfit))
                    {
                        // && binds tighter than ||, so each OptType is paired with its own angle:
                        // ClientProfit with 2, SimpleProfit with 6, ClientSpecProfit with 16. For
                        // example, DosSimpleProfit with angle 6 and a charge column gets that
                        // column renamed to branchcharge before FillJobbingDeliveries reads the
                        // table.
                        if ((OptType.Equals(UMC.EntityConstants.DosClientProfit) && _ActualprofitlossParam.tnAngleselection == 2 || OptType.Equals(UMC.EntityConstants.DosSimpleProfit) && _ActualprofitlossParam.tnAngleselection == 6 || OptType == UMC.EntityConstants.DosClientSpecProfit && _ActualprofitlossParam.tnAngleselection == 16) && dt.Columns.Contains("charge"))
                            dt.Columns["charge"].ColumnName = "branchcharge";
                        var l1 = FillJobbingDeliveries(dt, OptType);

                        // The output name falls back to UMC.EntityConstants.ReportFileName when
                        // tcfilename is empty; otherwise tcfilename gets the DotTxt suffix. File
                        // type 0 maps to Screen and 1 to Direct. Exchange and book-type headers
                        // show All when the entire flag is 1, and a list of more than three codes
                        // is cut to three plus the more marker: A,B,C,D becomes A, B and C joined
                        // by the comma constant, then more.
                        DosClientDelSpecCashSeg objrptactualprofitloss = new DosClientDelSpecCashSeg(CurrUserObj)
                        {

                            tcOutputfile = tcfilename == string.Empty ? UMC.EntityConstants.ReportFileName : tcfilename + UMC.EntityConstants.DotTxt,
                            tnTotcopies = tncopies,
                            gcFirmname = CurrUserObj.CompanyName,
                            tcReportselect = tnFileType == 0 ? UMC.DosOutPut.Screen : tnFileType == 1 ? UMC.DosOutPut.Direct : tnFileType == 3 ? UMC.DosOutPut.Xml : string.Empty,
                            gcFinancialyear = CurrUserObj.FinancialYear,
                            tdStartdate = _ActualprofitlossParam.tdStartdate,
                            tdEnddate = _ActualprofitlossParam.tdEnddate,
                            tcExchangecode = (_ActualprofitlossParam.tnEntireexchange == 1) == true ? UMC.DosOutPut.All : (_ActualprofitlossParam.tcExchangecode.Split(',').Count() > 3) ? _ActualprofitlossParam.tcExchangecode.Split(',')[0] + UMC.DosOutPut.comma + _ActualprofitlossParam.tcExchangecode.Split(',')[1] + UMC.DosOutPut.comma + _ActualprofitlossParam.tcExchangecode.Split(',')[2] + UMC.DosOutPut.more : _ActualprofitlossParam.tcExchangecode,
                            tcBooktypecode = (_ActualprofitlossParam.tnEntirebooktype == 1) == true ? UMC.DosOutPut.All : (_ActualprofitlossParam.tcBooktypecode.Split(',').Count() > 3) ? _ActualprofitlossParam.tcBooktypecode.Split(',')[0] + UMC.DosOutPut.comma + _ActualprofitlossParam.tcBooktypecode.Split(',')[1] + UMC.DosOutPut.comma + _ActualprofitlossParam.tcBooktypecode.Split(',')[2] + UMC.DosOutPut.more : _ActualprofitlossParam.tcBooktypecode,
                            tnPageSkipPerClient = _ActualprofitlossParam.tnPageSkip
                        };
                        // PrintBody is called before the zip step, which is given the same
                        // tcOutputfile name. p_OutputType is empty for printed reports, unlike on
                        // the XML path.
                        objrptactualprofitloss.PrintBody(l1, OptType);
                        p_OutputType = string.Empty;
                        return ServerZip.fnZipData(objrptactualprofitloss.tcOutputfile);
                    }
                    else if (OptType.Equals(UMC.EntityConstants.DosActualProfit) || OptType.Equals(UMC.EntityConstants.DosSpecProfit) || OptType.Equals(UMC.EntityConstants.DosSex10Profit) || OptType.Equals(UMC.EntityConstants.DosEx786Profit))
                    {
                        // The cost-basis group maps rows through FillCashSegmentCostPrice. Its
                        // header setup matches the client branch except that no page skip per
                        // client is set.
                        var l1 = FillCashSegmentCostPrice(dt);
                        DosgrProLossTransCashSeg objrptgrprofitloss = new DosgrProLossTransCashSeg(CurrUserObj)
                        {

                            tcOutputfile = tcfilename == string.Empty ? UMC.EntityConstants.ReportFileName : tcfilename + UMC.EntityConstants.DotTxt,
                            tnTotcopies = tncopies,
                            gcFirmname = CurrUserObj.CompanyName,
                            tcReportselect = tnFileType == 0 ? UMC.DosOutPut.Screen : tnFileType == 1 ? UMC.DosOutPut.Direct : tnFileType == 3 ? UMC.DosOutPut.Xml : string.Empty,
                            gcFinancialyear = CurrUserObj.FinancialYear,
                            tdStartdate = _ActualprofitlossParam.tdStartdate,
                            tdEnddate = _ActualprofitlossParam.tdEnddate,
                            tcExchangecode = (_ActualprofitlossParam.tnEntireexchange == 1) == true ? UMC.DosOutPut.All : (_ActualprofitlossParam.tcExchangecode.Split(',').Count() > 3) ? _ActualprofitlossParam.tcExchangecode.Split(',')[0] + UMC.DosOutPut.comma + _ActualprofitlossParam.tcExchangecode.Split(',')[1] + UMC.DosOutPut.comma + _ActualprofitlossParam.tcExchangecode.Split(',')[2] + UMC.DosOutPut.more : _ActualprofitlossParam.tcExchangecode,
                            tcBooktypecode = (_ActualprofitlossParam.tnEntirebooktype == 1) == true ? UMC.DosOutPut.All : (_ActualprofitlossParam.tcBooktypecode.Split(',').Count() > 3) ? _ActualprofitlossParam.tcBooktypecode.Split(',')[0] + UMC.DosOutPut.comma + _ActualprofitlossParam.tcBooktypecode.Split(',')[1] + UMC.DosOutPut.comma + _ActualprofitlossParam.tcBooktypecode.Split(',')[2] + UMC.DosOutPut.more : _ActualprofitlossParam.tcBooktypecode

                        };
                        objrptgrprofitloss.PrintBody(l1, OptType);
                        p_OutputType = string.Empty;
                        return ServerZip.fnZipData(objrptgrprofitloss.tcOutputfile);
                    }
                }
                // Reached when the table has no rows or OptType belongs to neither group; the
                // caller gets null and an empty p_OutputType.
                p_OutputType = string.Empty;
                return null;
            }
            catch (Exception err)
            {
                // Rethrows to the caller; the finally block still releases the DAL first.
                throw err; ;
            }
            finally
            {
                // Runs on every exit, including the early XML return, the null return and a
                // rethrown exception.
                ReleaseDal();
            }
        }

        /// <summary>
        /// Load Actualprofitloss Data
        /// </summary>
        /// <param name="_ActualprofitlossParam"></param>
        /// <param name="OptType"></param>
        /// <returns></returns>
        public clsZipFile getActualprofitloss(ModTurnoverSC _ActualprofitlossParam, string OptType)
        {
            DataTable dt = new DataTable();
            List<getJobbingDeliverySC> objcollection = new List<getJobbingDeliverySC>();
            try
            {
                cashSegmentDal = new dalCashSegmentCumulative(CurrUserObj);
                // DosSimpleProfit and DosClientSpecProfit query with the requested angle
                // selection, and every other OptType forces 2. For example, DosClientProfit with a
                // requested angle of 6 still queries with 2.
                int type = (OptType == UMC.EntityConstants.DosSimpleProfit || OptType == UMC.EntityConstants.DosClientSpecProfit) ? _ActualprofitlossParam.tnAngleselection : 2;
                dt = cashSegmentDal.getJobbingDelivery(type, _ActualprofitlossParam.tnEntireexchange, _ActualprofitlossParam.tcExchangecode,
                             _ActualprofitlossParam.tnEntirebooktype, _ActualprofitlossParam.tcBooktypecode, _ActualprofitlossParam.tnStartsettlement,
                             _ActualprofitlossParam.tnEndSettlement, _ActualprofitlossParam.tdStartdate, _ActualprofitlossParam.tdEnddate, _ActualprofitlossParam.tcClientFilter,
                             _ActualprofitlossParam.tnIgnorefirmnumber, _ActualprofitlossParam.tcFirmFilter, OptType, _ActualprofitlossParam.tcStartclientname, _ActualprofitlossParam.tcEndclientname
                           , _ActualprofitlossParam.tcStartclientcode, _ActualprofitlossParam.tcEndclientcode);
                // Unlike the Dos method, there is no row check, sort or charge rename here;
                // whatever rows come back are mapped and compressed.
                objcollection = FillJobbingDeliveries(dt, OptType);
                List<ListContainer> mainCollection = new List<ListContainer>();
                // The mapped list is serialized into a single byte-array entry of the container
                // list, which Execute then compresses into the returned clsZipFile.
                mainCollection = Compressor.AddCollection(new byte[][]
                {
                    Compressor.ExeByte(objcollection,"")
                });
                return Compressor.Execute(mainCollection, true, false, "");
            }
            catch (Exception err)
            {
                throw err;
            }
            finally
            {
                ReleaseDal();
            }
        }

        /// <summary>
        /// Export cash segment cumulative data for the period
        /// </summary>
        /// <param name="tdStartdate"></param>
        /// <param name="tdEnddate"></param>
        /// <returns></returns>
        public string SYDALIA_getCashSegmentCumulative(DateTime tdStartdate, DateTime tdEnddate)
        {
            try
            {

                var dtSYDALIA = new DataTable();
                string tableval = "";

                cashSegmentDal = new dalCashSegmentCumulative(CurrUserObj);
                // Fixed arguments set the entire exchange and entire book type flags to 1 with
                // empty code lists, a settlement range of 1 to 9999999 and angle 15, with only the
                // dates supplied by the caller. The same tableval variable is passed in and also
                // receives the out value.
                var dt = cashSegmentDal.getCashSegmentCumulative(1, "", 1, "", 1, 9999999, tdStartdate, tdEnddate, 0, 15, 0,
                    T.tzempcashdata, "", "", 0, "", "", false, "",
                    0, 0, DateTime.Today, "", "", "", tableval, true, out tableval, 1);
                // The second DAL call rebuilds this file's full path from
                // bllBase.getDownloadPath() plus this name plus .xml, so it must match where
                // XmlFileWriter writes.
                var tcFilename = "SYDALIA_" + bllBase.getFileName();
                // With no rows, no file is written and the method returns Record Not Found
                // followed directly by both dates in dd/MM/yyyy, joined by a hyphen.
                if (dt != null && dt.Rows.Count > 0)
                {
                    XmlFileWriter.DataTableToXml(dt, tcFilename, Model.modPubVar.gbUseArrayType);
                    // A fresh DAL instance replaces the one in the shared field before the second
                    // query.
                    cashSegmentDal = new dalCashSegmentCumulative(CurrUserObj);
                    // The returned table and out values are not used; success is reported as Y
                    // once this call returns without throwing.
                    dt = cashSegmentDal.getGlobalposaddition(bllBase.getDownloadPath() + tcFilename + ".xml", "", out tableval, out dtSYDALIA);
                    return "Y";
                }
                else
                    return "Record Not Found" + tdStartdate.ToString("dd/MM/yyyy") + "-" + tdEnddate.ToString("dd/MM/yyyy");



            }
            catch (Exception err)
            {
                throw err;
            }
            finally
            {
                ReleaseDal();
            }
        }

        /// <summary>
        /// Run cash cumulative Details 
        /// </summary>
        /// <param name="tnEntireExchange"></param>
        /// <param name="tcEXchangeCode"></param>
        /// <param name="tnEntirebooktype"></param>
        /// <param name="tcBooktypeCode"></param>
        /// <param name="tnStartsettlement"></param>
        /// <param name="tnEndsettlement"></param>
        /// <param name="tdStartdate"></param>
        /// <param name="tdEnddate"></param>
        /// <param name="tnIgnorefirmnumber"></param>
        /// <param name="tnAngleselection"></param>
        /// <param name="tnDatasessionid"></param>
        /// <param name="tcBackend"></param>
        /// <param name="tcMainstring"></param>
        /// <param name="tcSubstring"></param>
        /// <param name="tnIgnoreexchange"></param>
        /// <param name="tchavingfilter"></param>
        /// <param name="tcTransactiontype"></param>
        /// <param name="tlIgnorebroughtforward"></param>
        /// <param name="tcClientfilter"></param>
        /// <param name="tnIgnoreExtra"></param>
        /// <param name="tnMarkethistory"></param>
        /// <param name="tdMarketdate"></param>
        /// <param name="tcFirmFilter"></param>
        /// <param name="tcProductfilter"></param>
        /// <param name="tcScripFilter"></param>
        /// <param name="OptType"></param>
        /// <param name="tcOutputfile"></param>
        /// <returns></returns>
        public clsZipFile getCashCumulativeDetails(int tnEntireExchange, string tcEXchangeCode, int tnEntirebooktype,
            string tcBooktypeCode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber,
            int tnAngleselection, int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring,
            int tnIgnoreexchange, string tchavingfilter, string tcTransactiontype, bool tlIgnorebroughtforward,
            string tcClientfilter, int tnIgnoreExtra, int tnMarkethistory, DateTime tdMarketdate, string tcFirmFilter,
            string tcProductfilter, string tcScripFilter, string OptType, int EntireAccounts, string tnReportOutType, bool chkIncludeCharges,
            int tnExcludeOptionsbf, out string tcOutputfile)
        {
            DataTable dt = new DataTable();
            List<clsZipFile> objcollection = new List<clsZipFile>();
            // Assigned up front because C# requires the out value to be set before any return,
            // including on the bill-breakup path, which never sets it otherwise.
            tcOutputfile = string.Empty;
            try
            {
                // Only the bill-breakup option uses getDerBillBreakup, which takes
                // tnExcludeOptionsbf instead of OptType, chkIncludeCharges and an output file.
                if (OptType == UMC.OptType.CashSegmentDerBillBreakup)
                {
                    cashSegmentDal = new dalCashSegmentCumulative(CurrUserObj);
                    dt = cashSegmentDal.getDerBillBreakup(tnEntireExchange, tcEXchangeCode, tnEntirebooktype, tcBooktypeCode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber,
             tnAngleselection, tnDatasessionid, tcBackend, tcMainstring, tcSubstring, tnIgnoreexchange, tchavingfilter, tcTransactiontype, tlIgnorebroughtforward,
            tcClientfilter, tnIgnoreExtra, tnMarkethistory, tdMarketdate, tcFirmFilter, tcProductfilter, tcScripFilter, tnExcludeOptionsbf);
                }
                else
                {
                    cashSegmentDal = new dalCashSegmentCumulative(CurrUserObj);
                    // OptType and chkIncludeCharges go to the DAL, which may hand back a file path
                    // through tcOutputfile.
                    dt = cashSegmentDal.getCashSegmentCumulative(tnEntireExchange, tcEXchangeCode, tnEntirebooktype, tcBooktypeCode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber,
             tnAngleselection, tnDatasessionid, tcBackend, tcMainstring, tcSubstring, tnIgnoreexchange, tchavingfilter, tcTransactiontype, tlIgnorebroughtforward,
            tcClientfilter, tnIgnoreExtra, tnMarkethistory, tdMarketdate, tcFirmFilter, tcProductfilter, tcScripFilter, OptType, chkIncludeCharges, out tcOutputfile, 1);
                    // When that path names an existing file, the file is zipped under its base
                    // name and tcOutputfile is cut down to that name; a path ending in report.txt
                    // becomes report.
                    if (!string.IsNullOrWhiteSpace(tcOutputfile) && File.Exists(tcOutputfile))
                    {
                        var dum = Compressor.createZip(Path.GetFileNameWithoutExtension(tcOutputfile), new string[] { tcOutputfile });
                        tcOutputfile = Path.GetFileNameWithoutExtension(tcOutputfile);
                    }
                }
                // The mapping step is chosen separately from the query:
                // NotionalDerCompletedAddition reads the table from getCashSegmentCumulative but
                // maps it with FillArbiCashDerSegment.
                if (OptType == UMC.OptType.NotionalDerCompletedAddition)
                {
                    var objColl = FillArbiCashDerSegment(dt);
                    // All three branches split their entity list with a chunk size of 50000 before
                    // serializing.
                    List<List<getArbitrageCashDerivative>> objList = Compressor.SplitIntoChunks(objColl, 50000);
                    objcollection = Compressor.SerializeLargeData(ref objList, "", true);
                }
                else if (OptType == UMC.OptType.CashSegmentDerBillBreakup)
                {
                    var objColl = FillDerBillBreakup(dt);
                    List<List<NotionalProfitLossDerEntity>> objList = Compressor.SplitIntoChunks(objColl, 50000);
                    objcollection = Compressor.SerializeLargeData(ref objList, "", true);
                }
                else
                {
                    var objColl = new List<CashSegmentCumulativeSC>();
                    // The charges-inclusive mapping needs both the checkbox and the
                    // CashSegmentCumulativeIncl option; either one alone falls back to
                    // FillCashSegment.
                    if (chkIncludeCharges == true && OptType == UMC.OptType.CashSegmentCumulativeIncl)
                        objColl = FillCashSegmentIncl(dt);
                    else
                        objColl = FillCashSegment(dt);
                    List<List<CashSegmentCumulativeSC>> objList = Compressor.SplitIntoChunks(objColl, 50000);
                    objcollection = Compressor.SerializeLargeData(ref objList, "", true);
                    // The entity list and the chunk lists are released once serialized, before the
                    // compression step.
                    DisposeGenericList(ref objColl);
                    objList.Clear();
                    objList = null;
                }
                // objcollection is disposed only after Execute has built the returned zip from it.
                var mainCollection = Compressor.Execute(objcollection, true, false, "");
                DisposeGenericList(ref objcollection);
                return mainCollection;

            }
            catch (Exception err)
            {
                throw err;
            }
            finally
            {
                ReleaseDal();
            }
        }



        /// <summary>
        /// Swaps the names of GST columns in place. tot_cgst is renamed to tot_igst_active first
        /// because DataTable rejects a duplicate column name, which frees the name for tot_igst to
        /// take.
        /// </summary>
        private void SwapColumnNames(ref DataTable dtinput)
        {
            // Example: columns tot_cgst and tot_igst end up as tot_igst_active and tot_cgst;
            // tot_sgst and tot_gst are handled the same way below.
            if (dtinput.Columns.Contains("tot_cgst") && dtinput.Columns.Contains("tot_igst"))
                dtinput.Columns["tot_cgst"].ColumnName = "tot_igst_active";
            if (dtinput.Columns.Contains("tot_sgst") && dtinput.Columns.Contains("tot_gst"))
                dtinput.Columns["tot_sgst"].ColumnName = "tot_gst_active";
            // Runs even when the first rename did not, so a lone tot_igst is simply renamed to
            // tot_cgst, while a lone tot_cgst is left unchanged.
            if (dtinput.Columns.Contains("tot_igst"))
                dtinput.Columns["tot_igst"].ColumnName = "tot_cgst";
            if (dtinput.Columns.Contains("tot_gst"))
                dtinput.Columns["tot_gst"].ColumnName = "tot_sgst";
        }
    }
}
