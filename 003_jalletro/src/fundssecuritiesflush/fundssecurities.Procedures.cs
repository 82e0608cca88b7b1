/*
 * Wraps each funds and securities job (flush-outs, annexures, demat exports, financial statements,
 * quarterly and client reports) as one Ld_Procedure call on the ldclasslibrary session the caller
 * passes in. Every call gives the procedure name, then an array of the output parameter names it
 * will read back, then alternating parameter names and values. Once the call returns, the method
 * does one of four things: returns the whole DataSet, returns a copy of its first table, reduces
 * it to one value with Ld_Firstvalue, or fills out parameters with Ld_Output. No state is shared
 * between the calls except tblBenhold, which Dispose releases, so the methods need no particular
 * order among themselves.
 */
using System;
using System.Data;
using Ldcommon;

namespace fundssecuritiesflush
{
    /// <summary>
    /// The fundssecurities jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class fundssecurities : IDisposable
    {
        /// <summary>
        /// Releases tblBenhold. The ldclasslibrary sessions the methods take as arguments stay with
        /// their callers and are not disposed here.
        /// </summary>
        public void Dispose()
        {
            // The null check lets Dispose run on an object whose tblBenhold was never set; without
            // it that call would throw a NullReferenceException.
            if (tblBenhold != null)
                tblBenhold.Dispose();
            // Tells the runtime not to run a finalizer for this object, because this call has
            // already done its cleanup.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The funds and securities annexure in the newer statement's form, which also takes the
        /// settlement date and the span master, fast method, odd-lot net-off and cash margin options.
        /// </summary>
        public DataSet fundsecannexure(int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, string tcLedgerFilter,
            DateTime tdTodaydate, int tnAngleselection, string tcClientFilter, string tcCollateralFilter,
            string tcDbfalias, int tnScripvarmargin, int tnClearbalance, int tnEntireexchange, DateTime tdMarketdate,
            DateTime tdPoadate, DateTime tdVoucherdate, int tnIgnoreIlliquid, double tnCloseout, double tnAdditionalmargin,
            string tcDatacriteria, string tcFinancialyear, int tnChargeInterest, int tnCreditInterest,
            DateTime tdIntstartdate, DateTime tdIntenddate, int tnIncludemargin, int tnExcludefo, int tnSetoff,
            string tcExchangecode, ldclasslibrary loLdcommon, double tnChargeabove, int tnIgnoreHaircut,
            short tnConsideralldone, DateTime tdPayindate, int tnApplyhaircuttorelstock, int tnBatchnumber,
            DateTime tdIlliquiddate, int tnIgnoreSebimtfproduct, int tnIgnoreAdhoc, DateTime tdSettlementdate,
            int tnIgnorespanmaster, int tnFastmethod, int tnOddlotnetoff, int tnIgnorecashmargin)
        {
            // The empty array means no output parameter is read back, so the DataSet is all the
            // caller gets. Names and values must stay paired in the same order, so a new option
            // needs its name string and its value added together, as well as a new parameter in
            // the signature. tnConsideralldone travels as a short here, while the other wrappers
            // pass it as an int.
            return loLdcommon.Ld_Procedure("fundsecannexure", new string[0],
                "tnDatasessionid", tnDatasessionid, "tcBackend", tcBackend, "tcMainstring", tcMainstring,
                "tcSubstring", tcSubstring, "tcLedgerFilter", tcLedgerFilter, "tdTodaydate", tdTodaydate,
                "tnAngleselection", tnAngleselection, "tcClientFilter", tcClientFilter,
                "tcCollateralFilter", tcCollateralFilter, "tcDbfalias", tcDbfalias,
                "tnScripvarmargin", tnScripvarmargin, "tnClearbalance", tnClearbalance,
                "tnEntireexchange", tnEntireexchange, "tdMarketdate", tdMarketdate, "tdPoadate", tdPoadate,
                "tdVoucherdate", tdVoucherdate, "tnIgnoreIlliquid", tnIgnoreIlliquid, "tnCloseout", tnCloseout,
                "tnAdditionalmargin", tnAdditionalmargin, "tcDatacriteria", tcDatacriteria,
                "tcFinancialyear", tcFinancialyear, "tnChargeInterest", tnChargeInterest,
                "tnCreditInterest", tnCreditInterest, "tdIntstartdate", tdIntstartdate, "tdIntenddate", tdIntenddate,
                "tnIncludemargin", tnIncludemargin, "tnExcludefo", tnExcludefo, "tnSetoff", tnSetoff,
                "tcExchangecode", tcExchangecode, "tnChargeabove", tnChargeabove, "tnIgnoreHaircut", tnIgnoreHaircut,
                "tnConsideralldone", tnConsideralldone, "tdPayindate", tdPayindate,
                "tnApplyhaircuttorelstock", tnApplyhaircuttorelstock, "tnBatchnumber", tnBatchnumber,
                "tdIlliquiddate", tdIlliquiddate, "tnIgnoreSebimtfproduct", tnIgnoreSebimtfproduct,
                "tnIgnoreAdhoc", tnIgnoreAdhoc, "tdSettlementdate", tdSettlementdate,
                "tnIgnorespanmaster", tnIgnorespanmaster, "tnFastmethod", tnFastmethod,
                "tnOddlotnetoff", tnOddlotnetoff, "tnIgnorecashmargin", tnIgnorecashmargin);
        }

        /// <summary>
        /// The client's funds and securities flush-out in the newer statement's form, which also
        /// takes the pay-in date.
        /// </summary>
        public DataSet clifundsecflushout(int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, string tcLedgerFilter,
            DateTime tdTodaydate, int tnAngleselection, string tcClientFilter, string tcCollateralFilter,
            string tcDbfalias, int tnScripvarmargin, int tnClearbalance, int tnEntireexchange, DateTime tdMarketdate,
            DateTime tdPoadate, DateTime tdMaxdate, int tnIgnoreIlliquid, double tnCloseout, double tnAdditionalmargin,
            string tcDatacriteria, string tcFinancialyear, int tnChargeInterest, int tnCreditInterest,
            DateTime tdIntstartdate, DateTime tdIntenddate, int tnIncludemargin, int tnExcludefo, int tnSetoff,
            string tcExchangecode, ldclasslibrary loLdcommon, double tnChargeabove, string tcClientcode,
            string tcBranchcode, int tnIgnorehaircut, DateTime tdIlliquiddate, int tnIgnoreSebimtfproduct,
            DateTime tdPayindate)
        {
            // Shares its first run of pairs with fundsecannexure, but sends tdMaxdate where that
            // one sends tdVoucherdate. It adds tcClientcode and tcBranchcode for the single
            // client, and spells its haircut switch tnIgnorehaircut. Each name string is sent
            // exactly as written, so a spelling change here changes the parameter the procedure
            // receives.
            return loLdcommon.Ld_Procedure("clifundsecflushout", new string[0],
                "tnDatasessionid", tnDatasessionid, "tcBackend", tcBackend, "tcMainstring", tcMainstring,
                "tcSubstring", tcSubstring, "tcLedgerFilter", tcLedgerFilter, "tdTodaydate", tdTodaydate,
                "tnAngleselection", tnAngleselection, "tcClientFilter", tcClientFilter,
                "tcCollateralFilter", tcCollateralFilter, "tcDbfalias", tcDbfalias,
                "tnScripvarmargin", tnScripvarmargin, "tnClearbalance", tnClearbalance,
                "tnEntireexchange", tnEntireexchange, "tdMarketdate", tdMarketdate, "tdPoadate", tdPoadate,
                "tdMaxdate", tdMaxdate, "tnIgnoreIlliquid", tnIgnoreIlliquid, "tnCloseout", tnCloseout,
                "tnAdditionalmargin", tnAdditionalmargin, "tcDatacriteria", tcDatacriteria,
                "tcFinancialyear", tcFinancialyear, "tnChargeInterest", tnChargeInterest,
                "tnCreditInterest", tnCreditInterest, "tdIntstartdate", tdIntstartdate, "tdIntenddate", tdIntenddate,
                "tnIncludemargin", tnIncludemargin, "tnExcludefo", tnExcludefo, "tnSetoff", tnSetoff,
                "tcExchangecode", tcExchangecode, "tnChargeabove", tnChargeabove, "tcClientcode", tcClientcode,
                "tcBranchcode", tcBranchcode, "tnIgnorehaircut", tnIgnorehaircut, "tdIlliquiddate", tdIlliquiddate,
                "tnIgnoreSebimtfproduct", tnIgnoreSebimtfproduct, "tdPayindate", tdPayindate);
        }

        /// <summary>
        /// The clients' financial statement in the newer statement's form, for the clients the
        /// filters, the client code range and the main client filter choose.
        /// </summary>
        public DataSet getFinancialstatement(ldclasslibrary loldclasslibrary, string tcDatacriteria, DateTime tdTodaydate, DateTime tdPayindate,
            string tcSortcriteria, int tnConsideralldone, bool tlIncludemarginaccount, int tnBatchnumber,
            int tnIgnoreSebimtfproduct, int tnIncludepreviousyear, string tcClientfilter, string tcStartclientcode,
            string tcEndclientcode, string tcMainclientfilter)
        {
            // Takes no session id, backend or ledger filter, unlike the flush-out wrappers.
            // tlIncludemarginaccount goes as a bool while the other switches go as ints, so the
            // procedure receives its flags in two types. The clients are chosen by tcClientfilter,
            // the tcStartclientcode to tcEndclientcode range and tcMainclientfilter.
            return loldclasslibrary.Ld_Procedure("getFinancialstatement", new string[0],
                "tcDatacriteria", tcDatacriteria, "tdTodaydate", tdTodaydate, "tdPayindate", tdPayindate,
                "tcSortcriteria", tcSortcriteria, "tnConsideralldone", tnConsideralldone,
                "tlIncludemarginaccount", tlIncludemarginaccount, "tnBatchnumber", tnBatchnumber,
                "tnIgnoreSebimtfproduct", tnIgnoreSebimtfproduct, "tnIncludepreviousyear", tnIncludepreviousyear,
                "tcClientfilter", tcClientfilter, "tcStartclientcode", tcStartclientcode,
                "tcEndclientcode", tcEndclientcode, "tcMainclientfilter", tcMainclientfilter);
        }

        /// <summary>
        /// One part (annexure id, annexure type, IA code or product) of a SEBI product client's
        /// financial statement key, as the procedure of this name gives it for the mode asked.
        /// </summary>
        private string mfannexurereceiptdata(string tcValue, int tnMode, ldclasslibrary loLdcommon)
        {
            // Ld_Firstvalue reduces the procedure's DataSet to one string. The same procedure
            // therefore serves every part of the key, and tnMode alone picks which part comes
            // back; a caller needing two parts makes two calls.
            return ldclasslibrary.Ld_Firstvalue(loLdcommon.Ld_Procedure("mfannexurereceiptdata", new string[0], "tcValue", tcValue, "tnMode", tnMode));
        }

        /// <summary>
        /// Runs BradeLinfindemexport with the start, voucher, tdPoadate, market, illiquid and
        /// pledge dates, the file path and XML file names, the exchange code and the stock, haircut
        /// and account switches. Returns the procedure's DataSet with no output parameter read
        /// back.
        /// </summary>
        public DataSet BradeLinfindemexport(DateTime tdStartdate, ldclasslibrary loLdcommon,
            string tcFilepath, string tcXmlFile, string tcBenholdingxmlfile, string tcExchangecode,
            string tcFinfilename, DateTime tdVoucherdate, DateTime tdTodaydate, DateTime tdPoadate,
            DateTime tdMarketdate, string tcDatacriteria, int tnClearstocks, int tnCollateraladd,
            int tnApplyhaircut, ldclasslibrary loLdcommon2, int tnConsideralldone, int tnScripvarmargin,
            int tnBatchnumber, DateTime tdIlliquiddate, int tnIgnoreSebimtfproduct, int tnPledgeignore,
            DateTime tdPledgedate, int tnExcludeFutureoffmarket, int tnIgnorecusaaccount)
        {
            // The pairs follow the order the signature lists its values in. The empty output-name
            // array means nothing but the DataSet comes back from the call.
            DataSet loResult = loLdcommon.Ld_Procedure("BradeLinfindemexport", new string[0],
                "tdStartdate", tdStartdate, "tcFilepath", tcFilepath, "tcXmlFile", tcXmlFile,
                "tcBenholdingxmlfile", tcBenholdingxmlfile, "tcExchangecode", tcExchangecode,
                "tcFinfilename", tcFinfilename, "tdVoucherdate", tdVoucherdate, "tdTodaydate", tdTodaydate,
                "tdPoadate", tdPoadate, "tdMarketdate", tdMarketdate, "tcDatacriteria", tcDatacriteria,
                "tnClearstocks", tnClearstocks, "tnCollateraladd", tnCollateraladd,
                "tnApplyhaircut", tnApplyhaircut, "tnConsideralldone", tnConsideralldone,
                "tnScripvarmargin", tnScripvarmargin, "tnBatchnumber", tnBatchnumber,
                "tdIlliquiddate", tdIlliquiddate, "tnIgnoreSebimtfproduct", tnIgnoreSebimtfproduct,
                "tnPledgeignore", tnPledgeignore, "tdPledgedate", tdPledgedate,
                "tnExcludeFutureoffmarket", tnExcludeFutureoffmarket,
                "tnIgnorecusaaccount", tnIgnorecusaaccount);
            // Returned as is, so the caller gets every table the procedure produced rather than a
            // copy of one.
            return loResult;
        }

        /// <summary>
        /// Runs BradeLinstockcalc with the voucher, series and narration details, the cash/bank
        /// code, tnCqddno, the dates and the stock, payment-file and transfer switches. Hands back
        /// both the DataSet and the tcFinFileName output.
        /// </summary>
        public DataSet BradeLinstockcalc(DateTime tdVoucherdate, DateTime tdStartdate,
            ldclasslibrary loLdcommon, string tcFilepath, string tcXmlFile, string tcSeriescode,
            string tcSeriestag, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3,
            string tcNarrationline4, string tcCashbankcode, string tcExchangecode, int tnCqddno,
            DateTime tdTodaydate, DateTime tdPoadate, DateTime tdMarketDate, string tcDatacriteria,
            int tnClearstocks, int tnCollateralAdd, int tnApplyhaircut, ldclasslibrary loLdcommon2,
            ldclasslibrary loLdcommon3, out string tcFinFileName, int tnLowestratefirst, bool tlValue,
            string tcPayxmlfile, string tcPaytrfxmlfile, int tnConsideralldone, int tnScripvarmargin,
            int tnRtgsgeneratechequeno, int tnIgnoreinactive, string tcCliTransferfile,
            ldclasslibrary loLdcommon4, DateTime tdIlliquiddate, int tnIgnoreSebimtfproduct,
            int tnPledgeignore, DateTime tdPledgedate, int tnUppersideqty, int tnTransfertodefault,
            int tnExcludeFutureoffmarket, int tnIgnorecusaaccount)
        {
            // tcFinFileName is named in the output-name array and again in the pairs with null as
            // its value, since an out parameter has no input value to send. The Ld_Output read
            // below looks it up by the same string, so all three spellings must match.
            DataSet loResult = loLdcommon.Ld_Procedure("BradeLinstockcalc", new string[] { "tcFinFileName" },
                "tdVoucherdate", tdVoucherdate, "tdStartdate", tdStartdate, "tcFilepath", tcFilepath,
                "tcXmlFile", tcXmlFile, "tcSeriescode", tcSeriescode, "tcSeriestag", tcSeriestag,
                "tcNarrationline1", tcNarrationline1, "tcNarrationline2", tcNarrationline2,
                "tcNarrationline3", tcNarrationline3, "tcNarrationline4", tcNarrationline4,
                "tcCashbankcode", tcCashbankcode, "tcExchangecode", tcExchangecode, "tnCqddno", tnCqddno,
                "tdTodaydate", tdTodaydate, "tdPoadate", tdPoadate, "tdMarketDate", tdMarketDate,
                "tcDatacriteria", tcDatacriteria, "tnClearstocks", tnClearstocks,
                "tnCollateralAdd", tnCollateralAdd, "tnApplyhaircut", tnApplyhaircut, "tcFinFileName", null,
                "tnLowestratefirst", tnLowestratefirst, "tlValue", tlValue, "tcPayxmlfile", tcPayxmlfile,
                "tcPaytrfxmlfile", tcPaytrfxmlfile, "tnConsideralldone", tnConsideralldone,
                "tnScripvarmargin", tnScripvarmargin, "tnRtgsgeneratechequeno", tnRtgsgeneratechequeno,
                "tnIgnoreinactive", tnIgnoreinactive, "tcCliTransferfile", tcCliTransferfile,
                "tdIlliquiddate", tdIlliquiddate, "tnIgnoreSebimtfproduct", tnIgnoreSebimtfproduct,
                "tnPledgeignore", tnPledgeignore, "tdPledgedate", tdPledgedate,
                "tnUppersideqty", tnUppersideqty, "tnTransfertodefault", tnTransfertodefault,
                "tnExcludeFutureoffmarket", tnExcludeFutureoffmarket,
                "tnIgnorecusaaccount", tnIgnorecusaaccount);
            // C# requires an out parameter to be assigned before the method returns, so it is read
            // from the result right after the call. Ld_Output<string> gives it typed as a string.
            tcFinFileName = ldclasslibrary.Ld_Output<string>(loResult, "tcFinFileName");
            // The same DataSet that carried the output value goes back to the caller whole.
            return loResult;
        }

        /// <summary>
        /// Runs QfopostReport with the margin, adhoc and odd-lot options, the pay-in and settlement
        /// dates and the client filter strings. Returns the procedure's DataSet unchanged, with no
        /// output parameters.
        /// </summary>
        public DataSet QfopostReport(ldclasslibrary loLdcommon, int tnScripvarmargin, int tnAngleselection,
            int tnIgnoreSebimtfproduct, DateTime tdPayindate, DateTime tdTodaydate, string tcDatacriteria,
            double tnAdditionalmargin, int tnIgnoreAdhoc, int tnConsideralldone, int tnValue,
            DateTime tdSettlementdate, string tcFilterStr, string tcClCodeDP, string tcCheckdatacriteriaexist,
            string tcMainclientfilter, int tnOddlotnetoff, int tnOnlyZeroFund, int tnIgnorecashmargin)
        {
            // The session is used only to make the call and is not among the values sent.
            // tnAdditionalmargin goes as a double while every other switch goes as an int.
            DataSet loResult = loLdcommon.Ld_Procedure("QfopostReport", new string[0],
                "tnScripvarmargin", tnScripvarmargin, "tnAngleselection", tnAngleselection,
                "tnIgnoreSebimtfproduct", tnIgnoreSebimtfproduct, "tdPayindate", tdPayindate,
                "tdTodaydate", tdTodaydate, "tcDatacriteria", tcDatacriteria,
                "tnAdditionalmargin", tnAdditionalmargin, "tnIgnoreAdhoc", tnIgnoreAdhoc,
                "tnConsideralldone", tnConsideralldone, "tnValue", tnValue,
                "tdSettlementdate", tdSettlementdate, "tcFilterStr", tcFilterStr, "tcClCodeDP", tcClCodeDP,
                "tcCheckdatacriteriaexist", tcCheckdatacriteriaexist,
                "tcMainclientfilter", tcMainclientfilter, "tnOddlotnetoff", tnOddlotnetoff,
                "tnOnlyZeroFund", tnOnlyZeroFund, "tnIgnorecashmargin", tnIgnorecashmargin);
            // Returned whole, so the caller decides which of the procedure's tables to read.
            return loResult;
        }

        /// <summary>
        /// Runs SebiClientSettleReport with four int switches and returns a copy of the first table
        /// the procedure gives back.
        /// </summary>
        public DataTable SebiClientSettleReport(ldclasslibrary loLdcommon, int tnConsiderassettle,
            int tnIgnoreinstitution, int tnIgnoreSubbroker, int tnIgnoreclientwithzero)
        {
            // No output parameters are named, so the tables are the whole answer.
            DataSet loResult = loLdcommon.Ld_Procedure("SebiClientSettleReport", new string[0],
                "tnConsiderassettle", tnConsiderassettle, "tnIgnoreinstitution", tnIgnoreinstitution,
                "tnIgnoreSubbroker", tnIgnoreSubbroker, "tnIgnoreclientwithzero", tnIgnoreclientwithzero);
            // Copy duplicates the first table's schema and rows into a table that belongs to no
            // DataSet, so the caller can change it or add it to another DataSet without touching
            // loResult. Tables[0] throws if the result holds no table.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Runs SebiQtrExport for the firm filter, download path and quarterly XML file, and hands
        /// a table back through toReturnDt instead of a return value.
        /// </summary>
        public void SebiQtrExport(string tcFirmfilter, string tcDownloadPath, out DataTable toReturnDt,
            ldclasslibrary loLdcommon, string tcQtrlyXmlfile, DateTime tdTransactiondate,
            string tcExchangeoperation, DateTime tdDateofsettle)
        {
            // With the output-name array empty, the only thing carried out of the call is the
            // table chosen below.
            DataSet loResult = loLdcommon.Ld_Procedure("SebiQtrExport", new string[0],
                "tcFirmfilter", tcFirmfilter, "tcDownloadPath", tcDownloadPath,
                "tcQtrlyXmlfile", tcQtrlyXmlfile, "tdTransactiondate", tdTransactiondate,
                "tcExchangeoperation", tcExchangeoperation, "tdDateofsettle", tdDateofsettle);
            // The table comes from Ld_Table with index 1, not from Tables[0] as in the report
            // wrappers. The out parameter is set on the single path that returns, as C# requires.
            toReturnDt = ldclasslibrary.Ld_Table(loResult, 1);
        }

        /// <summary>
        /// Runs SebiQtrSummaryReport for the date range, angle selection, exchange code and
        /// all-clients switch, and returns a copy of its first table.
        /// </summary>
        public DataTable SebiQtrSummaryReport(ldclasslibrary loLdcommon, DateTime tdStartdate,
            DateTime tdEnddate, int tnAngleselection, string tcExchangecode, int tnAllclients)
        {
            // Five pairs, in the same order as the signature after the session.
            DataSet loResult = loLdcommon.Ld_Procedure("SebiQtrSummaryReport", new string[0],
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnAngleselection", tnAngleselection,
                "tcExchangecode", tcExchangecode, "tnAllclients", tnAllclients);
            // Copy detaches the table from loResult, as the other report wrappers do.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Only the start and end dates are sent, and a copy of the first table is returned.
        /// </summary>
        public DataTable SebiqtrReport(ldclasslibrary loLdcommon, DateTime tdStartdate, DateTime tdEnddate)
        {
            // Two pairs, with no output names.
            DataSet loResult = loLdcommon.Ld_Procedure("SebiqtrReport", new string[0],
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// The first of two clientlist overloads calling the same procedure. This one sends the
        /// data criteria, tdTdtodayDate, tnConsideralldone and tnBatchnumber and returns the whole
        /// DataSet. The other sends client filters and a file location and returns a copied table.
        /// </summary>
        public DataSet clientlist(ldclasslibrary loLdcommon, string tcDataCriteria, DateTime tdTdtodayDate,
            int tnConsideralldone, ldclasslibrary loLdcommon2, int tnBatchnumber)
        {
            // Only these four pairs are sent, so the procedure receives no client filter or code
            // range from this overload.
            DataSet loResult = loLdcommon.Ld_Procedure("clientlist", new string[0],
                "tcDataCriteria", tcDataCriteria, "tdTdtodayDate", tdTdtodayDate,
                "tnConsideralldone", tnConsideralldone, "tnBatchnumber", tnBatchnumber);
            // The DataSet goes back whole, unlike the DataTable the other overload returns.
            return loResult;
        }

        /// <summary>
        /// C# tells the two clientlist overloads apart by their parameter lists, since return type
        /// alone cannot. This one sends the client filter, the tcStartCode to tcEndCode range, the
        /// master filter and tcFileLocation, but no data criteria or tnConsideralldone.
        /// </summary>
        public DataTable clientlist(ldclasslibrary loLdcommon, DateTime tdTdtodayDate,
            ldclasslibrary loLdcommon2, int tnBatchnumber, string tcClientfilter, string tcStartCode,
            string tcEndCode, string tcMasterfilter, string tcFileLocation)
        {
            // The pairs start at tdTdtodayDate; the session argument is used to make the call and
            // is not sent.
            DataSet loResult = loLdcommon.Ld_Procedure("clientlist", new string[0],
                "tdTdtodayDate", tdTdtodayDate, "tnBatchnumber", tnBatchnumber,
                "tcClientfilter", tcClientfilter, "tcStartCode", tcStartCode, "tcEndCode", tcEndCode,
                "tcMasterfilter", tcMasterfilter, "tcFileLocation", tcFileLocation);
            // Returns a copy of the first table, so callers of this overload get a DataTable while
            // callers of the other get the DataSet.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// The fuller findemexport overload. It sends the voucher, series, narration, cash/bank,
        /// date, stock, payment-file, pledge and transfer settings, and reads back one output,
        /// tcMmderrormessage, through an out parameter.
        /// </summary>
        public DataSet findemexport(DateTime tdVoucherdate, DateTime tdStartdate, ldclasslibrary loLdcommon,
            string tcFilepath, string tcXmlFile, string tcSeriescode, string tcSeriestag,
            string tcNarrationline1, string tcNarrationline2, string tcNarrationline3,
            string tcNarrationline4, string tcCashbankcode, string tcExchangecode, int tnCqddno,
            DateTime tdTodaydate, DateTime tdPoadate, DateTime tdMarketDate, string tcDatacriteria,
            int tnClearstocks, int tnCollateralAdd, int tnApplyhaircut, ldclasslibrary loLdcommon2,
            int tnLowestratefirst, bool tlAutoBankpickup, string tcPayxmlfile, string tcPaytrfxmlfile,
            int tnConsideralldone, int tnScripvarmargin, int tnRtgsgeneratechequeno, int tnIgnoreinactive,
            int tnBatchnumber, string tcCliTransferfile, ldclasslibrary loLdcommon3, DateTime tdIlliquiddate,
            int tnIgnoreSebimtfproduct, int tnPledgeignore, DateTime tdPledgedate,
            out string tcMmderrormessage, int tnExcludeFutureoffmarket, int tnUppersideqty,
            int tnTransfertodefault, int tnIgnorecusaaccount)
        {
            // tcMmderrormessage appears in the output-name array and again as a pair with null as
            // its value. It sits between tdPledgedate and tnExcludeFutureoffmarket, where the
            // signature declares it.
            DataSet loResult = loLdcommon.Ld_Procedure("findemexport", new string[] { "tcMmderrormessage" },
                "tdVoucherdate", tdVoucherdate, "tdStartdate", tdStartdate, "tcFilepath", tcFilepath,
                "tcXmlFile", tcXmlFile, "tcSeriescode", tcSeriescode, "tcSeriestag", tcSeriestag,
                "tcNarrationline1", tcNarrationline1, "tcNarrationline2", tcNarrationline2,
                "tcNarrationline3", tcNarrationline3, "tcNarrationline4", tcNarrationline4,
                "tcCashbankcode", tcCashbankcode, "tcExchangecode", tcExchangecode, "tnCqddno", tnCqddno,
                "tdTodaydate", tdTodaydate, "tdPoadate", tdPoadate, "tdMarketDate", tdMarketDate,
                "tcDatacriteria", tcDatacriteria, "tnClearstocks", tnClearstocks,
                "tnCollateralAdd", tnCollateralAdd, "tnApplyhaircut", tnApplyhaircut,
                "tnLowestratefirst", tnLowestratefirst, "tlAutoBankpickup", tlAutoBankpickup,
                "tcPayxmlfile", tcPayxmlfile, "tcPaytrfxmlfile", tcPaytrfxmlfile,
                "tnConsideralldone", tnConsideralldone, "tnScripvarmargin", tnScripvarmargin,
                "tnRtgsgeneratechequeno", tnRtgsgeneratechequeno, "tnIgnoreinactive", tnIgnoreinactive,
                "tnBatchnumber", tnBatchnumber, "tcCliTransferfile", tcCliTransferfile,
                "tdIlliquiddate", tdIlliquiddate, "tnIgnoreSebimtfproduct", tnIgnoreSebimtfproduct,
                "tnPledgeignore", tnPledgeignore, "tdPledgedate", tdPledgedate, "tcMmderrormessage", null,
                "tnExcludeFutureoffmarket", tnExcludeFutureoffmarket, "tnUppersideqty", tnUppersideqty,
                "tnTransfertodefault", tnTransfertodefault, "tnIgnorecusaaccount", tnIgnorecusaaccount);
            // Filled from the result so the caller can inspect the message after the call. The
            // DataSet is returned below whatever the message holds.
            tcMmderrormessage = ldclasslibrary.Ld_Output<string>(loResult, "tcMmderrormessage");
            return loResult;
        }

        /// <summary>
        /// The shorter findemexport overload. It sends only the voucher, series, narration,
        /// cash/bank, tnCqddno, today's date and two switches to the same procedure. In place of
        /// the error message it reads three outputs: tcFinFileName, tcStkFilename and
        /// tcMarFilename.
        /// </summary>
        public DataSet findemexport(DateTime tdVoucherdate, DateTime tdStartdate, ldclasslibrary loLdcommon,
            string tcFilepath, string tcXmlFile, string tcSeriescode, string tcSeriestag,
            string tcNarrationline1, string tcNarrationline2, string tcNarrationline3,
            string tcNarrationline4, string tcCashbankcode, int tnCqddno, DateTime tdTodaydate,
            int tnConsideralldone, int tnIgnoreSebimtfproduct, out string tcFinFileName,
            out string tcStkFilename, out string tcMarFilename)
        {
            // All three output names are listed in the array and each is sent again with null as
            // its value. The array, the pairs and the Ld_Output reads below must all name the same
            // parameters.
            DataSet loResult = loLdcommon.Ld_Procedure("findemexport",
                new string[] { "tcFinFileName", "tcStkFilename", "tcMarFilename" },
                "tdVoucherdate", tdVoucherdate, "tdStartdate", tdStartdate, "tcFilepath", tcFilepath,
                "tcXmlFile", tcXmlFile, "tcSeriescode", tcSeriescode, "tcSeriestag", tcSeriestag,
                "tcNarrationline1", tcNarrationline1, "tcNarrationline2", tcNarrationline2,
                "tcNarrationline3", tcNarrationline3, "tcNarrationline4", tcNarrationline4,
                "tcCashbankcode", tcCashbankcode, "tnCqddno", tnCqddno, "tdTodaydate", tdTodaydate,
                "tnConsideralldone", tnConsideralldone, "tnIgnoreSebimtfproduct", tnIgnoreSebimtfproduct,
                "tcFinFileName", null, "tcStkFilename", null, "tcMarFilename", null);
            // Each out parameter is filled from the result by its name. The three reads are
            // independent, so their order does not matter, but all must come before the return.
            tcFinFileName = ldclasslibrary.Ld_Output<string>(loResult, "tcFinFileName");
            tcStkFilename = ldclasslibrary.Ld_Output<string>(loResult, "tcStkFilename");
            tcMarFilename = ldclasslibrary.Ld_Output<string>(loResult, "tcMarFilename");
            // The DataSet that carried the three outputs is returned whole as well.
            return loResult;
        }

        /// <summary>
        /// The widest wrapper. Everything from the session id and filters through the interest,
        /// stock, bank, pledge and retention settings goes to fundsecflushout, and the first result
        /// table comes back as a copy. The parameters from tdSettlementdate on are optional, so
        /// older calls still compile. C# bakes the default values into each call site, so a changed
        /// default reaches a caller only when that caller is rebuilt.
        /// </summary>
        public DataTable fundsecflushout(int tnDatasessionid, string tcBackend, string tcMainstring,
            string tcSubstring, string tcLedgerFilter, DateTime tdTodaydate, int tnAngleselection,
            string tcClientFilter, string tcCollateralFilter, string tcDbfalias, int tnScripvarmargin,
            int tnClearbalance, int tnEntireexchange, DateTime tdMarketdate, DateTime tdPoadate,
            DateTime tdMaxdate, int tnIgnoreIlliquid, double tnCloseout, double tnAdditionalmargin,
            string tcDatacriteria, string tcFinancialYear, int tnChargeInterest, int tnCreditInterest,
            DateTime tdIntstartdate, DateTime tdIntenddate, int tnIncludemargin, int tnExcludefo,
            int tnSetoff, string tcExchangecode, ldclasslibrary loLdcommon, double tnInterestAbove,
            int tnIgnoreHaircut, int tnClearstocks, int tnCollateraladd, double tnStocktimes,
            int tnEntirebank, string tcBankcode, int tnIgnorespanmaster, int tnIgnoreInstitution,
            int tnIngoreInactiveClient, int tnConsideralldone, int tnProcessall, int tnIncludeTurnover,
            DateTime tdIlliquiddate, int tnIgnoresebimtfclient, int tnTotaldays, int tnIgnoreProaccounts,
            int tnIgnoreSebimtfproduct, int tnPledgeignore, DateTime tdPledgedate,
            int tnExcludeFutureoffmarket, int tnIgnoreAdhoc, double tnMaximumretentionamount,
            int tnIgnorecusaaccount, int tnZeroAccount, DateTime tdSettlementdate = default(DateTime),
            int tnOnlycreditaccount = 0, double tnAdditionalpercentage = 0,
            DateTime tdPayindate = default(DateTime), int tnExcludeExceptionalclients = 0,
            string tcFilename = "", int tnFastmethod = 0, string tcCashbankcode = "",
            int tnUseCommonSequence = 0, int tnSpecialRiskpolicy = 0, int tnSaveProvisional = 0,
            int tnOddlotnetoff = 0, int tnTransfermodeclearance = 0, int tnIgnorecashmargin = 0,
            int tnIntradaymargin = 0)
        {
            // Optional parameters the caller leaves out are still sent, as default(DateTime)
            // (which is DateTime.MinValue), 0 or an empty string. The procedure therefore always
            // receives every name in this list; a caller that omits tdPayindate sends
            // DateTime.MinValue rather than no date.
            DataSet loResult = loLdcommon.Ld_Procedure("fundsecflushout", new string[0],
                "tnDatasessionid", tnDatasessionid, "tcBackend", tcBackend, "tcMainstring", tcMainstring,
                "tcSubstring", tcSubstring, "tcLedgerFilter", tcLedgerFilter, "tdTodaydate", tdTodaydate,
                "tnAngleselection", tnAngleselection, "tcClientFilter", tcClientFilter,
                "tcCollateralFilter", tcCollateralFilter, "tcDbfalias", tcDbfalias,
                "tnScripvarmargin", tnScripvarmargin, "tnClearbalance", tnClearbalance,
                "tnEntireexchange", tnEntireexchange, "tdMarketdate", tdMarketdate, "tdPoadate", tdPoadate,
                "tdMaxdate", tdMaxdate, "tnIgnoreIlliquid", tnIgnoreIlliquid, "tnCloseout", tnCloseout,
                "tnAdditionalmargin", tnAdditionalmargin, "tcDatacriteria", tcDatacriteria,
                "tcFinancialYear", tcFinancialYear, "tnChargeInterest", tnChargeInterest,
                "tnCreditInterest", tnCreditInterest, "tdIntstartdate", tdIntstartdate,
                "tdIntenddate", tdIntenddate, "tnIncludemargin", tnIncludemargin, "tnExcludefo", tnExcludefo,
                "tnSetoff", tnSetoff, "tcExchangecode", tcExchangecode, "tnInterestAbove", tnInterestAbove,
                "tnIgnoreHaircut", tnIgnoreHaircut, "tnClearstocks", tnClearstocks,
                "tnCollateraladd", tnCollateraladd, "tnStocktimes", tnStocktimes,
                "tnEntirebank", tnEntirebank, "tcBankcode", tcBankcode,
                "tnIgnorespanmaster", tnIgnorespanmaster, "tnIgnoreInstitution", tnIgnoreInstitution,
                "tnIngoreInactiveClient", tnIngoreInactiveClient, "tnConsideralldone", tnConsideralldone,
                "tnProcessall", tnProcessall, "tnIncludeTurnover", tnIncludeTurnover,
                "tdIlliquiddate", tdIlliquiddate, "tnIgnoresebimtfclient", tnIgnoresebimtfclient,
                "tnTotaldays", tnTotaldays, "tnIgnoreProaccounts", tnIgnoreProaccounts,
                "tnIgnoreSebimtfproduct", tnIgnoreSebimtfproduct, "tnPledgeignore", tnPledgeignore,
                "tdPledgedate", tdPledgedate, "tnExcludeFutureoffmarket", tnExcludeFutureoffmarket,
                "tnIgnoreAdhoc", tnIgnoreAdhoc, "tnMaximumretentionamount", tnMaximumretentionamount,
                "tnIgnorecusaaccount", tnIgnorecusaaccount, "tnZeroAccount", tnZeroAccount,
                "tdSettlementdate", tdSettlementdate, "tnOnlycreditaccount", tnOnlycreditaccount,
                "tnAdditionalpercentage", tnAdditionalpercentage, "tdPayindate", tdPayindate,
                "tnExcludeExceptionalclients", tnExcludeExceptionalclients, "tcFilename", tcFilename,
                "tnFastmethod", tnFastmethod, "tcCashbankcode", tcCashbankcode,
                "tnUseCommonSequence", tnUseCommonSequence, "tnSpecialRiskpolicy", tnSpecialRiskpolicy,
                "tnSaveProvisional", tnSaveProvisional, "tnOddlotnetoff", tnOddlotnetoff,
                "tnTransfermodeclearance", tnTransfermodeclearance, "tnIgnorecashmargin", tnIgnorecashmargin,
                "tnIntradaymargin", tnIntradaymargin);
            // Only the first table is copied out; any further tables the procedure returns are
            // left behind with loResult.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Runs getQfosmsdetails for one date and batch number and returns a copy of its first
        /// table.
        /// </summary>
        public DataTable getQfosmsdetails(ldclasslibrary loLdcommon, DateTime tdTodaydate, int tnBatchnumber)
        {
            // Two pairs, with no output names.
            DataSet loResult = loLdcommon.Ld_Procedure("getQfosmsdetails", new string[0],
                "tdTodaydate", tdTodaydate, "tnBatchnumber", tnBatchnumber);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Gets one value from lastchequeno for the account type, cash/bank code, series and
        /// voucher number, returned as a string rather than a table.
        /// </summary>
        public string lastchequeno(string tcAccounttype, string tcCashbankcode, string tcSeriescode,
            int tnVoucherno, ldclasslibrary loLdcommon)
        {
            // The four pairs follow the signature; the session comes last in the signature but is
            // used only to make the call.
            DataSet loResult = loLdcommon.Ld_Procedure("lastchequeno", new string[0],
                "tcAccounttype", tcAccounttype, "tcCashbankcode", tcCashbankcode,
                "tcSeriescode", tcSeriescode, "tnVoucherno", tnVoucherno);
            // Ld_Firstvalue turns the DataSet into the single string the caller gets; nothing else
            // the procedure returns is passed on.
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        /// <summary>
        /// Sends the same pairs as the DataTable clientlist overload minus tcFileLocation, but to
        /// qfomailmergeclientlist, and returns the whole DataSet instead of a copied table.
        /// </summary>
        public DataSet qfomailmergeclientlist(ldclasslibrary loLdcommon, DateTime tdTdtodayDate,
            ldclasslibrary loLdcommon2, int tnBatchnumber, string tcClientfilter, string tcStartCode,
            string tcEndCode, string tcMasterfilter)
        {
            // Six pairs, starting at tdTdtodayDate and ending at tcMasterfilter.
            DataSet loResult = loLdcommon.Ld_Procedure("qfomailmergeclientlist", new string[0],
                "tdTdtodayDate", tdTdtodayDate, "tnBatchnumber", tnBatchnumber,
                "tcClientfilter", tcClientfilter, "tcStartCode", tcStartCode, "tcEndCode", tcEndCode,
                "tcMasterfilter", tcMasterfilter);
            // Returned whole, so the caller reads whichever tables the mail merge needs.
            return loResult;
        }

        /// <summary>The quarterly SEBI inspection report limited to the clients of tcClientfile.</summary>
        public DataTable SebiInspectionqtrReport(ldclasslibrary loLdcommon, DateTime tdStartfinancedate, DateTime tdEndfinancedate, DateTime tdStartsettledate,
            DateTime tdEndsettledate, int tnAngleselection, int tnTopclients, string tcClientfile)
        {
            // The finance and settlement dates travel as two separate ranges, each a start and end
            // pair, alongside tnAngleselection, tnTopclients and tcClientfile.
            DataSet loResult = loLdcommon.Ld_Procedure("SebiInspectionqtrReport", new string[0], "tdStartfinancedate", tdStartfinancedate,
                "tdEndfinancedate", tdEndfinancedate, "tdStartsettledate", tdStartsettledate, "tdEndsettledate", tdEndsettledate,
                "tnAngleselection", tnAngleselection, "tnTopclients", tnTopclients, "tcClientfile", tcClientfile);
            // A copy of the first table, detached from loResult like the other report wrappers.
            return loResult.Tables[0].Copy();
        }

        /// <summary>The demat transactions of the pay-in (single, all or a settlement) limited to the clients of the code range and filters given.</summary>
        public DataTable demattransaction(ldclasslibrary loldclasslibrary, string tcDatacriteria, DateTime tdTodaydate, DateTime tdPayindate,
            int tnConsiderallsettle, int tnBatchnumber, int tnIgnoreSebimtfproduct, string tcClientfilter, string tcStartclientcode, string tcEndclientcode,
            string tcMainclientfilter)
        {
            // Takes the same client selection as getFinancialstatement: tcClientfilter, the
            // tcStartclientcode to tcEndclientcode range and tcMainclientfilter. It names its
            // settlement switch tnConsiderallsettle and sends no sort order, margin flag or
            // previous-year switch.
            DataSet loResult = loldclasslibrary.Ld_Procedure("demattransaction", new string[0], "tcDatacriteria", tcDatacriteria, "tdTodaydate", tdTodaydate,
                "tdPayindate", tdPayindate, "tnConsiderallsettle", tnConsiderallsettle, "tnBatchnumber", tnBatchnumber,
                "tnIgnoreSebimtfproduct", tnIgnoreSebimtfproduct, "tcClientfilter", tcClientfilter, "tcStartclientcode", tcStartclientcode,
                "tcEndclientcode", tcEndclientcode, "tcMainclientfilter", tcMainclientfilter);
            // Returns a copied first table, whereas getFinancialstatement hands back its whole
            // DataSet.
            return loResult.Tables[0].Copy();
        }
    }
}
