/*
 * Builds margin-calculation output for the current firm and one transaction date. It reads the
 * session's lprcount values from t_fobodbalance, then collects balances and loads CSV data on two
 * background workers. The merged tables and an XML margin file are handed to FOCalculator on a
 * third worker. Meanwhile the same tables are turned into typed lists and serialized: five go out
 * as compressed out parameters, and fifteen are bundled into the returned zip object. No table is
 * read until both GetArg events are set and the CSV worker has stopped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Data;
using System.Threading;
using Model;
using System.ComponentModel;

using System.Data.Common;
using System.Xml;

using DAL;

namespace BLL
{
    public partial class bllMarginMoney : BllDisposable
    {
        /// <summary>
        /// User context whose FirmNumber filters the session query and which is handed to the data
        /// access layer.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }

        /// <summary>
        /// Keeps the caller's user for every later query; nothing else is set up here.
        /// </summary>
        public bllMarginMoney(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Throws "Session Not Found" when exchange codes are supplied but no t_fobodbalance row
        /// matches. CsvFileName and vXmlFileName report the generated names, and tdMarketdate may
        /// be changed by the CSV loader because it is passed by reference.
        /// </summary>
        public Model.clsZipFile globalposmargincalc(DateTime tdMarketdate, Int32 tnDatasessionid, string tcNsefocode, string tcMcxcurcode, string tcNsecurcode, string tcBsefocode, DateTime tdIllstartdate, DateTime tdTransactiondate, DateTime tdFinancedate, Int32 tnSettlement, String tcBackend, Int32 tnBenstocks, Int32 tnLasPoastock, DateTime tdPoadate, DateTime tdBentopooldate, DateTime tdBentopoolenddate, string tcXmlmarginfile, Int32 tnEnablerules, String tcFilepath, Int32 tnPoamovement, string tcMcxfocode, Int32 tnEntireclients, string tcBsecurcode, Int32 tnClearbalance, Int32 tnMasterstockposition, Int32 tnBentopoolactualcr, DateTime tdMtmfinancedate, string tcMcxcomexchange, string tcNcdexcomexchange, string tcNmceexchange, Int32 tnApplybouncedebit, DateTime tdMargincrdate, out string CsvFileName, out Model.clsZipFile mPOAStock, out Model.clsZipFile mCollateralII, out Model.clsZipFile mBentoClient, out Model.clsZipFile mCollateral, out Model.clsZipFile mDemat, out string vXmlFileName, Int32 tnIgnorespan, Int32 tnFamilymargincredit, Int32 tnPersonalpoastocks, Int32 tnExcludecashmargin, DateTime tdMargincr1date, Int32 tnNetMtmcredit, Int32 tnExcludeSebimtf, string tcIcexexchangecode, DateTime tdTplus1date, Int32 tnApplyCommoditylogic, string tcBsecomexchange, string tcNsecomexchange, Int32 tnIgnorecusaaccount, string tcBsecashexchange, string tcNsecashexchange, Int32 tnPledgeinvocation, DateTime tdMtmplus2financedate, Int32 tnIncludet1credit, DateTime tdTranminus2date, DateTime tdTranminus1date, DateTime tdTranminus3date, Int32 tnFullEarlypayincredit, Int32 tnExcludefomargin, Int32 tnIgnoremarginbenefit, Int32 tnMtf20percentbenefit, Int32 tnIncludeEPNReversal, Int32 tnEPN80Benefit, string tcNseexchange, string tcNsecurexchange, string tcMcxcurexchange, string tcBsefexchange, string tcMcxcapexchange, string tcBsecurexchange, string tcNcdexexchange, string tcIcexexchange, Int32 tnSnapshotpeakcalc)

        {
            // Filled by the CSV worker, snapshotted to XML, then mined by table name for every
            // list built below.
            var mDsQry = new DataSet();
            // Filled by CollectionHel through a ref argument, so the table assigned inside the
            // worker is the one read after the wait.
            var mFoBodBalance = new DataTable();


            vXmlFileName = string.Empty;

            // Replaces whatever path the caller passed, so the download folder is always used for
            // reading and writing.
            tcFilepath = bllBase.getDownloadPath("", false);

            string mCsvFiles = string.Empty;
            // Comma-joined non-cash exchange codes for the session query; the two cash codes go to
            // lcExchangeReport and never enter that query.
            var lcExchanges = string.Empty;
            var lcExchangeReport = string.Empty;
            // Stays 0 unless a session row matches one of the listed values below.
            var lnLprcount = 0;


            // Each non-empty code appends itself plus a comma, so codes X and Y give "X,Y,".
            if (!string.IsNullOrEmpty(tcNsefocode))
            {
                lcExchanges += tcNsefocode + ",";
            }

            if (!string.IsNullOrEmpty(tcMcxcurcode))
            {
                lcExchanges += tcMcxcurcode + ",";
            }

            if (!string.IsNullOrEmpty(tcNsecurcode))
            {
                lcExchanges += tcNsecurcode + ",";
            }

            if (!string.IsNullOrEmpty(tcBsefocode))
            {
                lcExchanges +=  tcBsefocode + ",";
            }

            if (!string.IsNullOrEmpty(tcMcxfocode))
            {
                lcExchanges += tcMcxfocode + ",";
            }

            if (!string.IsNullOrEmpty(tcBsecurcode))
            {
                lcExchanges += tcBsecurcode + ",";
            }

            if (!string.IsNullOrEmpty(tcMcxcomexchange))
            {
                lcExchanges += tcMcxcomexchange + ",";
            }

            if (!string.IsNullOrEmpty(tcNcdexcomexchange))
            {
                lcExchanges += tcNcdexcomexchange + ",";
            }

            if (!string.IsNullOrEmpty(tcNmceexchange))
            {
                lcExchanges += tcNmceexchange + ",";
            }

            if (!string.IsNullOrEmpty(tcIcexexchangecode))
            {
                lcExchanges += tcIcexexchangecode + ",";
            }

            if (!string.IsNullOrEmpty(tcBsecomexchange))
            {
                lcExchanges += tcBsecomexchange + ",";
            }

            if (!string.IsNullOrEmpty(tcNsecomexchange))
            {
                lcExchanges += tcNsecomexchange + ",";
            }

            if (!string.IsNullOrEmpty(tcBsecashexchange))
            {
                lcExchangeReport += tcBsecashexchange + ",";
            }

            if (!string.IsNullOrEmpty(tcNsecashexchange))
            {
                lcExchangeReport += tcNsecashexchange + ",";
            }

            // With no non-cash code at all, the query is skipped and both tnSettlement and
            // lnLprcount fall back to 0.
            if (!string.IsNullOrEmpty(lcExchanges))
            {
                // Drops the trailing comma: "X,Y," becomes "X,Y".
                lcExchanges = lcExchanges.Substring(0, lcExchanges.Length - 1);
                string qrymxmldataset = " select distinct lprcount from t_fobodbalance ";
                qrymxmldataset = qrymxmldataset + " where ccode =" + CurrUserObj.FirmNumber;
                // Quotes are doubled and each comma becomes ',' so "X,Y" turns into ('X','Y'); the
                // due date is compared as text in dd-MMM-yyyy form.
                qrymxmldataset = qrymxmldataset + " and ccurcode in ('" + lcExchanges.Replace("'", "''").Replace(",", "','") + "') and dduedate = '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "'";

                var dtpoa = new dalLDClassLibrary(CurrUserObj).LD_DataTable(qrymxmldataset, true);

                bllBase.WriteLog("Span Binary Formatter :: globalposmargincalc", qrymxmldataset, "Exceptions", true, true);

                if (dtpoa != null && dtpoa.Rows.Count > 0)
                {
                    foreach (DataRow mdr in dtpoa.Rows)
                    {
                        // The query selects only lprcount, so mdr[0] is that column; a row equal
                        // to -1 sets tnSettlement to -1.
                        if (Convert.ToString(mdr["lprcount"]) == "-1")
                            tnSettlement = Convert.ToInt32(mdr[0]);
                        else
                        {
                            // Other rows set lnLprcount only when the matching cash exchange code
                            // is supplied and the value is in the listed set. Rows are visited in
                            // turn, so a later match overwrites an earlier one.
                            if (!string.IsNullOrWhiteSpace(tcBsecashexchange) && (Convert.ToString(mdr["lprcount"]) == "221782" || Convert.ToString(mdr["lprcount"]).Trim() == "109945" || Convert.ToString(mdr["lprcount"]) == "221810" || Convert.ToString(mdr["lprcount"]).Trim() == "221802"))
                                lnLprcount = Convert.ToInt32(mdr[0]);
                            if (!string.IsNullOrWhiteSpace(tcNsecashexchange) && (Convert.ToString(mdr["lprcount"]) == "221777" || Convert.ToString(mdr["lprcount"]).Trim() == "830515" || Convert.ToString(mdr["lprcount"]).Trim() == "221787" || Convert.ToString(mdr["lprcount"]) == "221805" || Convert.ToString(mdr["lprcount"]).Trim() == "221815"))
                                lnLprcount = Convert.ToInt32(mdr[0]);
                        }
                        
                    }
                }
                else
                {
                    bllBase.WriteLog("Span Binary Formatter :: globalposmargincalc", qrymxmldataset, "Exceptions", true, true);
                    // An empty result while exchanges were requested is treated as a missing
                    // session and stops the whole run.
                    throw new Exception("Session Not Found");
                }

                DisposeDataTable(ref dtpoa);     
            }
            else
            {
                tnSettlement = 0;
                lnLprcount = 0;
            }

            // Created empty and passed as is to FillMarginDetailSC.
            var mdtPaySplitData = new DataTable();
            // Two unsignalled events passed by reference to CollectionHel; the WaitAll below
            // returns only after both are set.
            var GetArg = new AutoResetEvent[2];
            GetArg[0] = new AutoResetEvent(false);
            GetArg[1] = new AutoResetEvent(false);

            
            var dtthread = new BackgroundWorker();

            var Errrors = string.Empty;
            bllBase.WriteLog("Span Binary Formatter :: globalposmargincalc", "Collecting  Non-Span Part 1 Start   :" + DateTime.Now, "Exceptions", true, true);

            // The delegate captures the method's locals, so mFoBodBalance and GetArg are shared
            // between this worker and the main thread.
            dtthread.DoWork += delegate 
            {
                CollectionHel(
                        tcBackend,
                        tcNsefocode,
                        tcMcxcurcode,
                        tcNsecurcode,
                        tcBsefocode,
                        tcMcxfocode,
                        tcBsecurcode,
                        tcMcxcomexchange,
                        tcNcdexcomexchange,
                        tcNmceexchange,
                        tcIcexexchangecode,
                        tcBsecomexchange,
                        tcNsecomexchange,
                        tcBsecashexchange,
                        tcNsecashexchange,
                        tnDatasessionid,
                        tdTransactiondate,
                        ref GetArg,
                        tcFilepath, ref mFoBodBalance);
            };

            dtthread.RunWorkerAsync();

            // On completion each worker is handed to MySubAsyncCompletedHandler with no event
            // arguments.
            dtthread.RunWorkerCompleted += new RunWorkerCompletedEventHandler(delegate
            {
                MySubAsyncCompletedHandler(dtthread, null);
            });

            var dtthread1 = new BackgroundWorker();
            

            dtthread1.DoWork += delegate
            {
                
                // Fills mDsQry and mCsvFiles from the download folder and may update tdMarketdate,
                // all through ref arguments.
                CSVLoader.CSVLoaderBuilder(tcFilepath, ref mDsQry, ref mCsvFiles, ref tdMarketdate);              
            };

            dtthread1.RunWorkerAsync();

            dtthread1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(delegate
            {
                MySubAsyncCompletedHandler(dtthread1, null);
            });

            // Blocks the calling thread until the collection worker has set both events.
            WaitHandle.WaitAll(GetArg);
            // The CSV loader signals no event; the collected tables are read only once it is done.
            while (dtthread1.IsBusy)
                Thread.Sleep(10);
            // A non-empty error text is logged with the end marker and rethrown as the exception
            // message.
            if (!string.IsNullOrWhiteSpace(Errrors))
            {
                bllBase.WriteLog("Span Binary Formatter :: globalposmargincalc", "Collecting  Non-Span Part 1 End:" + Errrors + "-" + DateTime.Now, "Exceptions", true, true);
                throw new Exception(Errrors);
            }
            bllBase.WriteLog("Span Binary Formatter :: globalposmargincalc", "Collecting  Non-Span Part 1 End     :" + DateTime.Now, "Exceptions", true, true);

            // The {0} placeholder takes the download path, so a path "D:\out\" gives
            // "D:\out\_FO_<guid>.xml"; the GUID keeps concurrent runs from sharing a file.
            vXmlFileName = string.Format("{0}_FO_" + System.Guid.NewGuid().ToString() + ".xml", bllBase.getDownloadPath("", false));

            

            // WriteSchema stores the table definitions alongside the rows so the file can be
            // reloaded with the same columns.
            mDsQry.WriteXml(vXmlFileName, XmlWriteMode.WriteSchema);

            // An existing FO_0.xml in the download folder is read into mDsQry after the snapshot
            // was written. Its rows therefore reach every list built below but not the saved file.
            if (File.Exists(bllBase.getDownloadPath("", false) + "FO_0.xml"))
                mDsQry.ReadXml(bllBase.getDownloadPath("", false) + "FO_0.xml");
            var mXMLdataset = new DataSet();
            XmlReadMode xmlreader;
            // The margin file is read with DTD processing ignored, no external resolver and
            // whitespace skipped.
            using (var marginReader = XmlReader.Create(tcXmlmarginfile, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null, IgnoreWhitespace = true }))
                xmlreader = mXMLdataset.ReadXml(marginReader);

            // A bare GUID string with no folder or extension, returned to the caller as the CSV
            // name.
            CsvFileName = System.Guid.NewGuid().ToString();
            string csvFileName = CsvFileName;

            // FOCalculator receives three items in this order: balance table, collected dataset
            // and margin XML dataset. Copy() gives it its own data, so disposing the originals at
            // the end of this method does not touch what the worker uses.
            var mLstObject = new List<object>();

            mLstObject.Add(mFoBodBalance.Copy());
            

            mLstObject.Add(mDsQry.Copy());
            mLstObject.Add(mXMLdataset.Copy());
            var dtthread2 = new BackgroundWorker();
            DoWorkEventHandler pathApply = null;
            pathApply = new DoWorkEventHandler(delegate
            {
                FOCalculator(mLstObject);
            });


            dtthread2.DoWork += pathApply;

            // The method does not wait for this worker; it continues building the serialized lists
            // on the calling thread.
            dtthread2.RunWorkerAsync(mLstObject);

            bllBase.WriteLog("Span Binary Formatter :: globalposmargincalc", "PART 2 Main  Thread start    :" + DateTime.Now, "Exceptions", true, true);


            var lstGlobalEPMaster = FillMarginDetailSC(mdtPaySplitData);


            var lstGlobalEPImpact = FillMarBrkSC(mFoBodBalance);
            var lstGlobalT2REcords = FillFinBalSC(mDsQry.Tables[LocalConstants.FO_COLLECTION_T2RECORDS]);
            var lstGlobalPoaStockBenifittowecosts = FillPOAStockSC(mDsQry.Tables[LocalConstants.FO_POA_BENEFIT_TO_WECOST]);

            // The POA benefit-to-cost list is cut into chunks of up to 50000 items before
            // serialization, unlike the other lists.
            var lstGlobalPoaStockOTCList = Compressor.SplitIntoChunks<POAStock>(lstGlobalPoaStockBenifittowecosts, 50000);

            var lstGlobalPoaStockOTCContainer = Compressor.SerializeLargeData<List<POAStock>>(ref lstGlobalPoaStockOTCList, string.Empty, true);

            // The chunk containers are compressed once more into a single zip object for the
            // caller.
            mPOAStock = Compressor.Execute<List<clsZipFile>>(lstGlobalPoaStockOTCContainer, true, false, string.Empty);

            // Each of these four out parameters is one table converted to its typed list and
            // compressed on its own.
            mCollateralII = Compressor.Execute<List<CollateralII>>(FillCollateralIISC(mDsQry.Tables[LocalConstants.FO_COLLECTION_COLLATERAL_II]), true, false, string.Empty);

            mBentoClient = Compressor.Execute<List<BentoPool>>(FillBentoClientSC(mDsQry.Tables[LocalConstants.FO_COLLECTION_BENTO]), true, false, string.Empty);

            mCollateral = Compressor.Execute<List<Model.Collateral>>(FillCollateralSC(mDsQry.Tables[LocalConstants.FO_COLLECTION_COLLATERAL]), true, false, string.Empty);

            mDemat = Compressor.Execute<List<Demat>>(FillDematSC(mDsQry.Tables[LocalConstants.FO_COLLECTION_EASIEST_TMARDEMATSTOCK]), true, false, string.Empty);            

            var lstGlobalPoaStockPeak = new List<POAStock>();

            // The peak table is looked up by a literal name rather than a constant; if it is
            // absent, the empty list is serialized in its slot.
            if( mDsQry.Tables["FO.POABenefittoWeCost.Peak"]!=null)
            {
                lstGlobalPoaStockPeak = FillPeakStockSC(mDsQry.Tables["FO.POABenefittoWeCost.Peak"]);
            }

            // The order of these fifteen byte arrays fixes the position each list has in the
            // bundle, so inserting or moving one shifts every later slot. TQ1 and TQ2 delivery
            // credits and the amain benefit credit share the MarLedger type. The two T1 delivery
            // tables share the T1DelCr type, and the three POA lists share the POAStock type.
            List<ListContainer> containerListForTheFacts = Compressor.AddCollection(new byte[][] {Compressor.ExeByte<List<MarBrk>>(lstGlobalEPImpact, string.Empty),
                                                                            Compressor.ExeByte<List<FinBal>>(lstGlobalT2REcords, string.Empty),
                                                                            Compressor.ExeByte<List<Mtmreport>>(lstGlobalEPMaster, string.Empty),                                                                            
                                                                            Compressor.ExeByte<List<MarLedger>>( FillMarLedgerSC(mDsQry.Tables[LocalConstants.FO_COLLECTION_TQ1_DELCR]), string.Empty),
                                                                            Compressor.ExeByte<List<MarLedger>>( FillMarLedgerSC(mDsQry.Tables[LocalConstants.FO_COLLECTION_TQ2_DELCR]), string.Empty),
                                                                            Compressor.ExeByte<List<MarChqBounce>>(FillMarChqBoundSC(mDsQry.Tables[LocalConstants.FO_COLLECTION_MARGIN_CHQ_BTST]), string.Empty),
                                                                            Compressor.ExeByte<List<MarEarlyPayIn>>(FillEarlyPayinSC(mDsQry.Tables[LocalConstants.FO_COLLECTION_MARGIN_EARLY_PAY]), string.Empty),
                                                                            Compressor.ExeByte<List<T1DelCr>>(FillT1DelCrSC(mDsQry.Tables[LocalConstants.FO_T1DELIVERY_COLLECTION]), string.Empty),
                                                                            Compressor.ExeByte<List<T1DelCr>>(FillT1DelCrSC(mDsQry.Tables[LocalConstants.FO_COLLECTION_DELIVERY_CREDIT_T1]), string.Empty),
                                                                            Compressor.ExeByte<List<MargBTST>>(FillBTST(mDsQry.Tables[LocalConstants.FO_COLLECTION_BTST_CREDIT]), string.Empty),
                                                                            Compressor.ExeByte<List<MarLedger>>(FillMarLedgerSC(mDsQry.Tables[LocalConstants.FO_AMAIN_BENEFIT_CREDIT]), string.Empty),
                                                                            Compressor.ExeByte<List<POAStock>>(lstGlobalPoaStockPeak, string.Empty),
                                                                            Compressor.ExeByte<List<POAStock>>(FillPOAStockSC(mDsQry.Tables[LocalConstants.FO_POA_BENEFIT_TO_OTC]), string.Empty),
                                                                            Compressor.ExeByte<List<POAStock>>(FillPOAStockSC(mDsQry.Tables[LocalConstants.FO_POA_BENEFIT_TO_Bento]), string.Empty),
                                                                            Compressor.ExeByte<List<cuspaGlbBrk>>(FillCuspSC(mDsQry.Tables[LocalConstants.FO_COLLECTION_CUSPA]), string.Empty),
                                                            

            });

            



            bllBase.WriteLog("Span Binary Formatter :: globalposmargincalc", "PART 2 Main  Thread end     :" + DateTime.Now, "Exceptions", true, true);

            // Serialization is finished, so the working tables and lists are released before the
            // bundle is compressed.
            DisposeDataSet(ref mDsQry);
            DisposeDataSet(ref mXMLdataset);

            DisposeDataTable(ref mFoBodBalance);
            DisposeDataTable(ref mdtPaySplitData);

            this.DisposeGenericList<MarBrk>(ref lstGlobalEPImpact);
            this.DisposeGenericList<Mtmreport>(ref lstGlobalEPMaster);
            this.DisposeGenericList<FinBal>(ref lstGlobalT2REcords);
            this.DisposeGenericList<POAStock>(ref lstGlobalPoaStockBenifittowecosts);
            this.DisposeGenericList<List<POAStock>>(ref lstGlobalPoaStockOTCList);
            this.DisposeGenericList<clsZipFile>(ref lstGlobalPoaStockOTCContainer);
            this.DisposeGenericList<POAStock>(ref lstGlobalPoaStockPeak);
            // mLstObject holds only the copies given to FOCalculator; the running worker keeps its
            // own reference to them.
            this.DisposeGenericList<object>(ref mLstObject);
            
            // The fifteen containers are compressed into the single zip object that is returned.
            return Compressor.Execute<List<ListContainer>>(containerListForTheFacts, true, false,string.Empty);
        }
    }
}
