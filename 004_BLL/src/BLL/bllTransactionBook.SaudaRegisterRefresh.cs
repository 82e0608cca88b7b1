/*
 * Serves the transaction-book refresh screens from one entry point: a string option picks a
 * data-access query, and the resulting DataTable is turned into a typed list. Each list is
 * serialized to bytes, and the byte arrays, plus any attached zip streams, are packed and returned
 * as one zip file. The data-access object is created for each call in the transactionBookDal
 * instance field and disposed in a finally block, so it exists only while a refresh runs. Options
 * "2895" and "6" also hand the raw table to a BackgroundWorker and return without waiting for it.
 * Every option except "893" records an option-history entry numbered by ToOptionNo.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;

namespace BLL
{
    public partial class bllTransactionBook : BllDisposable
    {
        /// <summary>
        /// The meaning of several parameters depends on Option. tcCashsettlementfilter is the
        /// filter for most queries, the text the summary filter is derived from, and the value
        /// copied into exportState.FilePath. tcFosettlementfilter carries three "##|"-separated
        /// numbers for "2894". tnZeroBrokerage selects the code list for "2892" and "2888". An
        /// Option that matches no case still logs history with empty labels and passes an empty
        /// package to Compressor.Execute.
        /// </summary>
        public Model.clsZipFile getSaudaregisterRefresh(int tnAngleselection, string tcCashsettlementfilter, string tcFosettlementfilter, DateTime tdTransactiondate, string Option, int tnZeroBrokerage, DateTime DtStartDate, DateTime DtEndDate, bool tlIgnoreDate, int tcselection, int tnIgnoreLMS, int tnIgnoreNRI, int tnIgnoreSEBIMTF, Model.SauRegParam _SauRegParam, int tnIgnoreNRIUCC, DateTime dtSpandate)
        {
            TableExportState exportState = new TableExportState();
            // FilePath is set for every option, but only "2895" and "6" ever give this state to a
            // background worker.
            exportState.FilePath = tcCashsettlementfilter;
            exportState.Table = null;
            DataTable dtSauReg = new DataTable();
            List<Model.getTransactionBookSC> transactiondata = new List<Model.getTransactionBookSC>();
            List<Model.getTransactionBookSC> ZeroBrokeragedata = new List<Model.getTransactionBookSC>();
            List<Model.modTransactionSummary> sum = new List<Model.modTransactionSummary>();
            List<Model.getPledgeRegisterSC> PleData = new List<Model.getPledgeRegisterSC>();
            List<Model.ModPledgeReplLdgebalanceSC> PleBalanace = new List<Model.ModPledgeReplLdgebalanceSC>();
            List<Model.ModPeakMarginSC> Peak = new List<Model.ModPeakMarginSC>();
            List<Model.getSebiMTFOtp> SebiMTFOtp = new List<Model.getSebiMTFOtp>();
            List<Model.getotpnonconfirmationsqoff> otpnonconfirmation = new List<Model.getotpnonconfirmationsqoff>();
            List<Model.getpledgepickupvalue> Pickup = new List<Model.getpledgepickupvalue>();
            List<Model.getPayoutRequestdata> pyaout = new List<Model.getPayoutRequestdata>();
            List<Model.ListContainer> pkg = new List<Model.ListContainer>();
            string tcngname = string.Empty;
            string tcCurdata = string.Empty;
            string strOtpFilePath = string.Empty;
            string ftpPath = string.Empty;
            string payPath = string.Empty;
            // Calls must not overlap on one instance: the field holds a single DAL, and the
            // finally block disposes it and sets it to null.
            transactionBookDal = new DAL.dalTransactionBook(CurrUserObj);
            try
            {
                switch (Option)
                {
                    case "2895":
                        tcngname = "Transaction";
                        tcCurdata = "frmTransactionBook";
                        // This option writes a history entry here, and the shared call after the
                        // switch writes another with the labels set above. "2894", "2892", "3081",
                        // "2888" and "4"/"come" behave the same way.
                        new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("bllTransactionBook", "getSaudaregisterRefresh", 2895, bllBase.getClientIp(), "", "", 0, true);
                        dtSauReg = transactionBookDal.getSebimtfOtpPledgeconfirmation(tnAngleselection, DtStartDate, DtEndDate, tcselection, tdTransactiondate, tnZeroBrokerage, tnIgnoreLMS, tnIgnoreNRI, tnIgnoreSEBIMTF, tnIgnoreNRIUCC);
                        exportState.Table = dtSauReg;
                        // The worker gets the same DataTable that ToSebiMtfOtpList reads next, and
                        // this method does not wait for the worker to finish.
                        BackgroundWorker exportWorker = new BackgroundWorker();
                        exportWorker.DoWork += new DoWorkEventHandler(exportState.WriteTable);
                        exportWorker.RunWorkerAsync();
                        SebiMTFOtp = ToSebiMtfOtpList(dtSauReg);
                        pkg = Compressor.AddCollection(new byte[][]
                    {
                        Compressor.ExeByte(SebiMTFOtp)
                    });
                        break;
                    case "2894":
                        tcngname = "Peak Margin";
                        tcCurdata = "frmTransactionBook";
                        new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("bllTransactionBook", "getSaudaregisterRefresh", 2894, bllBase.getClientIp(), "", "", 0, true);

                        {
                            // The peak-margin query takes the ignore-date flag as 1 or 0, while
                            // "2892" passes the bool itself.
                            int TlIgnoreDate = tlIgnoreDate ? 1 : 0;
                            // tcFosettlementfilter must hold at least three numbers separated by
                            // "##|". For example, "0.5##|2##|10" gives 0.5, 2 and 10. Fewer parts
                            // throw IndexOutOfRangeException, and non-numeric parts throw
                            // FormatException; parsing uses the current culture.
                            string[] marginParams = tcFosettlementfilter.Split(new[] { "##|" }, StringSplitOptions.None);
                            dtSauReg = transactionBookDal.getPeakMargin(tnAngleselection, DtStartDate, DtEndDate, TlIgnoreDate, tcCashsettlementfilter, Convert.ToDouble(marginParams[0]), Convert.ToDouble(marginParams[1]), Convert.ToDouble(marginParams[2]));
                            Peak = ToPeakMarginList(dtSauReg);
                            pkg = Compressor.AddCollection(new byte[][]
                        {
                        Compressor.ExeByte(Peak)
                        });
                        }
                        break;
                    case "2892":
                        new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("bllTransactionBook", "getSaudaregisterRefresh", 2892, bllBase.getClientIp(), "", "", 0, true);
                        // Turns tnZeroBrokerage into a parenthesized list of quoted codes for the
                        // query. 0 gives ('CO'), 3 gives ('CO','AP'), and any value outside 0–5
                        // falls back to ('CO'). "2888" repeats the same mapping.
                        switch (tnZeroBrokerage)
                        {
                            case 0:
                                ftpPath = "('CO')";
                                break;
                            case 1:
                                ftpPath = "('CO','HB')";
                                break;
                            case 2:
                                ftpPath = "('CO','MF')";
                                break;
                            case 3:
                                ftpPath = "('CO','AP')";
                                break;
                            case 4:
                                ftpPath = "('CO','WI')";
                                break;
                            case 5:
                                ftpPath = "('CO','DP')";
                                break;
                            default:
                                ftpPath = "('CO')";
                                break;
                        }
                        DataTable dtOtpFiles = new DataTable();
                        // Besides the balance table, the query returns a table of file paths
                        // through dtOtpFiles.
                        dtSauReg = transactionBookDal.getOTPPledgeConfitmaton(tnAngleselection, tcCashsettlementfilter, tcFosettlementfilter, DtStartDate, DtEndDate, ftpPath, tlIgnoreDate, out dtOtpFiles);
                        Model.clsZipFile OtpFIle = new Model.clsZipFile();
                        if (dtOtpFiles != null && dtOtpFiles.Rows.Count > 0)
                        {
                            // Only the first column of each row is read, as a string path. With no
                            // rows, the second package entry is the stream of a fresh clsZipFile.
                            OtpFIle = Compressor.createZip(bllBase.getFileName(), dtOtpFiles.AsEnumerable().Select(r => r.Field<string>(0)).ToArray());
                        }
                        PleBalanace = ToPledgeReplBalanceList(dtSauReg);
                        // The package holds two entries in this order: the serialized balance
                        // list, then the zip stream.
                        pkg = Compressor.AddCollection(new byte[][]
                    {
                        Compressor.ExeByte(PleBalanace),
                        OtpFIle.ZipStream
                    });
                        tcngname = "OTPPledge_Condrim";
                        tcCurdata = "FillPledgeReplLedger";
                        break;
                    case "3081":
                        new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("bllTransactionBook", "getSaudaregisterRefresh", 3081, bllBase.getClientIp(), "", "", 0, true);
                        Model.clsZipFile mPayoutFile = new Model.clsZipFile();
                        // payPath comes back from the query, and dtSpandate is used only by this
                        // option.
                        dtSauReg = transactionBookDal.getPayoutRequestdata(tdTransactiondate, DtStartDate, DtEndDate, out payPath, dtSpandate);
                        pyaout = ToPayoutRequestList(dtSauReg);
                        // Rows are grouped in chunks of 50,000 and passed by ref to
                        // SerializeLargeData before packing.
                        var pyout = Compressor.SplitIntoChunks(pyaout, 50000);

                        var payoutLst = Compressor.SerializeLargeData(ref pyout, "getPayoutRequestdata", true);
                        // The table and both lists are emptied and released before the payout file
                        // is zipped, so their memory can be reclaimed while the package is built.
                        // dtSauReg stays null from here on; after the switch only the "6" branch
                        // reads it.
                        dtSauReg.Columns.Clear();
                        dtSauReg.Rows.Clear();
                        dtSauReg.Dispose();
                        dtSauReg = null;
                        pyaout.Clear();
                        pyaout = null;
                        pyout.Clear();
                        pyout = null;
                        // A payout file is zipped only when the query returned a non-blank path.
                        // Otherwise the second entry is a fresh clsZipFile's stream.
                        if (!string.IsNullOrWhiteSpace(payPath))
                        {
                            mPayoutFile = Compressor.createZip(bllBase.getFileName(), new[] { payPath });
                        }
                        pkg = Compressor.AddCollection(new byte[][] {
                            Compressor.ExeByte(payoutLst),
                            mPayoutFile.ZipStream
                        });
                        tcngname = "Rbi_payout_request";
                        tcCurdata = "getPayoutRequestdata";
                        break;
                    case "2888":
                        new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("bllTransactionBook", "getSaudaregisterRefresh", 2888, bllBase.getClientIp(), "", "", 0, true);

                        switch (tnZeroBrokerage)
                        {
                            case 0:
                                ftpPath = "('CO')";
                                break;
                            case 1:
                                ftpPath = "('CO','HB')";
                                break;
                            case 2:
                                ftpPath = "('CO','MF')";
                                break;
                            case 3:
                                ftpPath = "('CO','AP')";
                                break;
                            case 4:
                                ftpPath = "('CO','WI')";
                                break;
                            case 5:
                                ftpPath = "('CO','DP')";
                                break;
                            default:
                                ftpPath = "('CO')";
                                break;
                        }
                        // Unlike "2892", this query's last flag is fixed to false instead of
                        // taking tlIgnoreDate.
                        dtSauReg = transactionBookDal.getMarginPledgeRegister(tnAngleselection, tcCashsettlementfilter, tcFosettlementfilter, DtStartDate, DtEndDate, ftpPath, false);
                        PleData = FillPledgeRegister(dtSauReg);
                        pkg = Compressor.AddCollection(new byte[][]
                        {
                        Compressor.ExeByte(PleData)
                        });
                        tcngname = "OTPPledge_Condrim";
                        tcCurdata = "FillPledgedata";
                        break;
                    case "4":
                    case "come":
                        // "4" and "come" share this branch, and ToOptionNo maps "come" to 4, so
                        // both log the same number.
                        dtSauReg = transactionBookDal.getSaudaregister(tnAngleselection, tcCashsettlementfilter, tcFosettlementfilter, tdTransactiondate, tnZeroBrokerage);
                        transactiondata = FillTrnasaction(dtSauReg);
                        tcngname = "Transaction Book Data";
                        tcCurdata = "Fill Trnasaction";
                        new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(tcCurdata, tcngname, ToOptionNo(Option), bllBase.getClientIp(), "", "", 0, true);
                        // Same chunk-and-serialize path as "3081", but with chunks of 100,000.
                        var tranaactionlst = Compressor.SplitIntoChunks(transactiondata, 100000);
                        var translist = Compressor.SerializeLargeData(ref tranaactionlst, "getTransactionBookSC", true);
                        pkg = Compressor.AddCollection(new byte[][]
                        {
                        Compressor.ExeByte(translist)
                        });
                        break;
                    case "5":
                    case "982":
                        string summtcFinalFosettle = string.Empty;
                        // Builds the summary filter by replacing the literal amx_user.CRCLSLTAG in
                        // the cash filter. Angle 1 or 4 substitutes 'C', and angle 2 substitutes
                        // 'O'. For any other angle, such as 3, summtcFinalFosettle stays an empty
                        // string.
                        if (tnAngleselection == 1 || tnAngleselection == 4) summtcFinalFosettle = tcCashsettlementfilter.Replace("amx_user.CRCLSLTAG", "'C'");
                        else if (tnAngleselection == 2) summtcFinalFosettle = tcCashsettlementfilter.Replace("amx_user.CRCLSLTAG", "'O'");
                        try
                        {
                            dtSauReg = transactionBookDal.getTransactionsummary(tnAngleselection, tcCashsettlementfilter, tcFosettlementfilter, summtcFinalFosettle, DtStartDate, DtEndDate);
                        }
                        catch (Exception ex)
                        {
                            // A failed summary query is logged with its message and stack trace,
                            // then rethrown to the caller.
                            bllBase.WriteLog("SummaryTrnasaction", "summaryTransactionBookUltra" + "<==>" + ex.Message.ToString() + ex.StackTrace.ToString(), "Error", true, true);
                            throw ex;
                        }
                        sum = Fillsummary(dtSauReg);
                        pkg = Compressor.AddCollection(new byte[][]
                    {
                        Compressor.ExeByte(sum)
                    });

                        // The table is named first because DataTable.WriteXml refuses a table
                        // without a name. The schema is written with the data, so column types
                        // travel with the file.
                        dtSauReg.TableName = "SummaryTrnasactionBook";
                        dtSauReg.WriteXml(bllBase.getDownloadPath() + bllBase.getFileName(), System.Data.XmlWriteMode.WriteSchema);

                        // Angle 3 changes only the history label, not the query or the package.
                        if (tnAngleselection == 3)
                        {
                            tcngname = "Summary BSE TransactionBook";
                            tcCurdata = "filSummaryes";
                        }
                        else
                        {
                            tcngname = "Summary TransactionBook";
                            tcCurdata = "filSummaryes";
                        }
                        break;
                    // "893" never records history: no call here writes it, and the shared call
                    // after the switch skips this option.
                    case "893":
                        dtSauReg = transactionBookDal.getZeroBrokerage(tnAngleselection, DtStartDate, tnZeroBrokerage, DtEndDate, tcCashsettlementfilter);
                        ZeroBrokeragedata = FillZeroBrok(dtSauReg);
                        pkg = Compressor.AddCollection(new byte[][]
                    {
                        Compressor.ExeByte(ZeroBrokeragedata)
                    });
                        tcngname = "Zero Brokerage TransactionBook";
                        tcCurdata = "Fill Zero Brok";
                        break;
                    case "891":
                        dtSauReg = transactionBookDal.getOtpnonconfirmationsqoff(tcCashsettlementfilter, tdTransactiondate, _SauRegParam.tcSeriescode, _SauRegParam.tcSeriestag, _SauRegParam.tcExchcode, _SauRegParam.tcNarrationline1, _SauRegParam.tcNarrationline2, _SauRegParam.tcNarrationline3, _SauRegParam.tcNarrationline4, _SauRegParam.tcOffsetaccount, out strOtpFilePath, _SauRegParam.tnProductcode, _SauRegParam.dSqOffDate, _SauRegParam.tnIgnoreOpening, tcFosettlementfilter, _SauRegParam.LedPosDate);
                        otpnonconfirmation = FillOtpnonconfirmationsqoff(dtSauReg);
                        List<Model.ScJvImport> list = new List<Model.ScJvImport>();
                        // The JV list is filled only when the query returned a non-blank path to
                        // an existing file. Otherwise an empty list is still serialized, so the
                        // package always holds two entries.
                        if (!string.IsNullOrWhiteSpace(strOtpFilePath))
                        {
                            if (!string.IsNullOrWhiteSpace(strOtpFilePath))
                            {
                                if (strOtpFilePath != null && System.IO.File.Exists(strOtpFilePath))
                                    list = new BLLInterestCalc(CurrUserObj).getJVKotakFiletoList(strOtpFilePath);
                            }
                        }
                        pkg = Compressor.AddCollection(new byte[][]
                    {
                        Compressor.ExeByte(otpnonconfirmation),
                        Compressor.ExeByte(list)
                    });
                        tcngname = "OTPPledge_Condrim";
                        tcCurdata = "FillOtpnonconfirmationsqoff";
                        break;
                    case "6":
                    // ToOptionNo must map this alias to 6: 141213151643 exceeds Int32.MaxValue
                    // (2,147,483,647), so Convert.ToInt32 would throw OverflowException.
                    case "141213151643":
                        dtSauReg = transactionBookDal.SebimtfOtpTradeSquareoff(tcCashsettlementfilter, tdTransactiondate, tcFosettlementfilter);
                        otpnonconfirmation = FillOtpnonconfirmationsqoff(dtSauReg);
                        pkg = Compressor.AddCollection(new byte[][]
                    {
                        Compressor.ExeByte(otpnonconfirmation)
                    });
                        tcngname = "Square Off";
                        tcCurdata = "Fill Square Off";
                        break;
                    case "7":
                    case "999":
                        dtSauReg = transactionBookDal.getpledgepickupvalue(tdTransactiondate);
                        Pickup = Fillpledgepickupvalue(dtSauReg);
                        pkg = Compressor.AddCollection(new byte[][]
                    {
                        Compressor.ExeByte(Pickup)
                    });
                        tcngname = "Pledge Pickup";
                        tcCurdata = "Fill Pickup";
                        break;
                }
                // Runs for every option but "893", including unknown ones. With a null Option,
                // ToOptionNo returns 0, since Convert.ToInt32 of a null string is 0.
                if (Option != "893")
                    new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(tcCurdata, tcngname, ToOptionNo(Option), bllBase.getClientIp(), "", "", 0, true);
                // Compares with "6" only, so the alias "141213151643" returns the same kind of zip
                // without the background write.
                if (Option == "6")
                {
                    exportState.Table = dtSauReg;
                    BackgroundResultHolder resultHolder = new BackgroundResultHolder();
                    resultHolder.TableState = exportState;
                    // Execute runs once. The worker writes from resultHolder, and the caller
                    // receives the same ZipFile object, possibly before the worker has finished.
                    resultHolder.ZipFile = Compressor.Execute(pkg);
                    BackgroundWorker bgWorker = new BackgroundWorker();

                    bgWorker.DoWork += new DoWorkEventHandler(resultHolder.WriteZipTable);
                    bgWorker.RunWorkerAsync();

                    return resultHolder.ZipFile;
                }
                return Compressor.Execute(pkg);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs on success and failure alike, so transactionBookDal is null after every
                // call and must be created again before any further use.
                transactionBookDal.Dispose();
                transactionBookDal = null;
            }
        }

        /// <summary>
        /// Uses a local basket-breakup DAL instead of the shared field. It disposes that DAL after
        /// the query returns and returns the table unchanged.
        /// </summary>
        public DataTable getIllquidScripAPI(DateTime tdTransactiondate, DateTime tdEndDts, string OptionType)
        {
            DataTable dtReturn = null;
            DAL.dalBasketBreakup objClsBasket = new DAL.dalBasketBreakup(CurrUserObj);
            dtReturn = objClsBasket.IllquidScrip(tdTransactiondate, tdEndDts, OptionType);
            objClsBasket.Dispose();
            objClsBasket = null;
            return dtReturn;
        }

        /// <summary>
        /// Converts an Option into the number logged in option history. "come" gives 4,
        /// "141213151643" gives 6, and a numeric string such as "2894" gives 2894. A non-numeric
        /// unknown option throws FormatException, a number beyond Int32 range throws
        /// OverflowException, and null yields 0.
        /// </summary>
        private static int ToOptionNo(string option)
        {
            switch (option)
            {
                case "come":
                    return 4;
                case "141213151643":
                    return 6;
                default:
                    return Convert.ToInt32(option);
            }
        }
    }
}
