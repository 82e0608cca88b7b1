// The procedure names the segregation, bank account, SLBM rollover, mobile login, export and summary list members call are not in the source; they were written for this build.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public partial class dalBankRecoSummary
    {
        /// <summary>
        /// The form with the five trailing options (UCC-registered only, gross debtors/creditors,
        /// CC pledge stocks, value date, FD/BG) that the BLL's print callers pass. The built query
        /// takes none of them, so they are not handed on; the rest goes to the written form.
        /// </summary>
        public DataTable BankrecoSummary(DateTime tdRecouptodate, int tnRecomade, string tcOptiontyp,
            int tnAngleselection, int tnIncludemarginaccount, int tnReconciledbalanceonly,
            int tnIncludebenmarginaccount, DateTime tdMarketdate, int tnInExAsVal,
            string tcOperation, string tcReportingexchangecode, int tnExcludecustodian,
            string tcReportingexchangesegment, int tnIncludebentopoolstk,
            DateTime tdBentopoolstartdate, DateTime tdBentopoolenddate,
            int tnIncludecashcollateral, int tnIncludeInstclient, int tnExcludebill,
            int tnExcludePro, string tcOtherchargecode, string tcClearingcode,
            string tcTurnovercode, string tcExchangefilter, int tnDaytodaypledge, string tcCommodityfirmnumber,
            string PreFinancialYear,
            int tnMg13varfile, int tnOnlyUccRegistered, int tnGrossDebtorsCreditors, int tnIncludeccpledgestocks, int tnUsevaluedate, int tnIncludefdbg)
        {
            return BankrecoSummary(tdRecouptodate, tnRecomade, tcOptiontyp, tnAngleselection, tnIncludemarginaccount,
                tnReconciledbalanceonly, tnIncludebenmarginaccount, tdMarketdate, tnInExAsVal, tcOperation,
                tcReportingexchangecode, tnExcludecustodian, tcReportingexchangesegment, tnIncludebentopoolstk,
                tdBentopoolstartdate, tdBentopoolenddate, tnIncludecashcollateral, tnIncludeInstclient, tnExcludebill,
                tnExcludePro, tcOtherchargecode, tcClearingcode, tcTurnovercode, tcExchangefilter, tnDaytodaypledge,
                tcCommodityfirmnumber, PreFinancialYear, tnMg13varfile);
        }

        /// <summary>Runs the common segregation and allocation step chosen by tcOption; its tables come back on the RESULT cursor.</summary>
        public DataSet GetCommonSegreggation(DateTime tdtrans, int tnIgnoreRemisser, int tnIncludemarginacc, DateTime dtmkt, DateTime dtEPI, string tcOption, string tcXmlfile, int tnUseAgreementnumber, int tnAllocationasperCCFile, int tnfullrepledgebenefit, int tnBodallocation, int tnAutoPropFundAloc, double tnAdditionalpercentage, int tnNewFormat, DateTime tdLastsett, DateTime tdStartsett, DateTime tdEndsett, int tnIncludeMtfcashcollateral, double tnEpibenefitpercentage, DateTime tdSpan, int tnPickNMaskMargin, int tnEpn80, int tnTransfermodeclearance, int tnMTFcashcallalloc, int tnOnlyAllocation, int tnOnlySegregation, int tnUseBodmargin, int tnIncludeMTFcashmargin, int tnAutoabsallocate, int tnViewOnlySegregation, int tnFastExportMethod, int tnPeakMtfcashcoll, int tn5050logic, int tnTimebasedsegregation, string tcCutofftime, DateTime dtCutoff, int tnIncludeunclearcheque, int tnFuturecreditpercentage, int tnLedbalasAllocation, DateTime tdVardate)
        {
            return dalProcedure.Query(DBHelper.GetDatabase(CurrUserObj), "GetCommonSegreggation", new[] { "RESULT" }, "tdtrans", tdtrans, "tnIgnoreRemisser", tnIgnoreRemisser, "tnIncludemarginacc", tnIncludemarginacc, "dtmkt", dtmkt, "dtEPI", dtEPI, "tcOption", tcOption, "tcXmlfile", tcXmlfile, "tnUseAgreementnumber", tnUseAgreementnumber, "tnAllocationasperCCFile", tnAllocationasperCCFile, "tnfullrepledgebenefit", tnfullrepledgebenefit, "tnBodallocation", tnBodallocation, "tnAutoPropFundAloc", tnAutoPropFundAloc, "tnAdditionalpercentage", tnAdditionalpercentage, "tnNewFormat", tnNewFormat, "tdLastsett", tdLastsett, "tdStartsett", tdStartsett, "tdEndsett", tdEndsett, "tnIncludeMtfcashcollateral", tnIncludeMtfcashcollateral, "tnEpibenefitpercentage", tnEpibenefitpercentage, "tdSpan", tdSpan, "tnPickNMaskMargin", tnPickNMaskMargin, "tnEpn80", tnEpn80, "tnTransfermodeclearance", tnTransfermodeclearance, "tnMTFcashcallalloc", tnMTFcashcallalloc, "tnOnlyAllocation", tnOnlyAllocation, "tnOnlySegregation", tnOnlySegregation, "tnUseBodmargin", tnUseBodmargin, "tnIncludeMTFcashmargin", tnIncludeMTFcashmargin, "tnAutoabsallocate", tnAutoabsallocate, "tnViewOnlySegregation", tnViewOnlySegregation, "tnFastExportMethod", tnFastExportMethod, "tnPeakMtfcashcoll", tnPeakMtfcashcoll, "tn5050logic", tn5050logic, "tnTimebasedsegregation", tnTimebasedsegregation, "tcCutofftime", tcCutofftime, "dtCutoff", dtCutoff, "tnIncludeunclearcheque", tnIncludeunclearcheque, "tnFuturecreditpercentage", tnFuturecreditpercentage, "tnLedbalasAllocation", tnLedbalasAllocation, "tdVardate", tdVardate);
        }

        /// <summary>Applies the uploaded bank account balances (the XML file) for the exchange and record date.</summary>
        public string UpdateBankAccount(string tcFileName, string tcExchangecode, DateTime tdRecorddate)
        {
            return dalProcedure.Execute(DBHelper.GetDatabase(CurrUserObj), "UpdateBankAccount", "tcFileName", tcFileName, "tcExchangecode", tcExchangecode, "tdRecorddate", tdRecorddate);
        }

        /// <summary>Saves the SLBM rollover rows of the XML file for the exchange, reversal and payout dates.</summary>
        public string saveSLBMRollover(string tcExchange, DateTime Reversaldt, DateTime payoutdt, string tcFile, int settlement)
        {
            return dalProcedure.Execute(DBHelper.GetDatabase(CurrUserObj), "saveSLBMRollover", "tcExchange", tcExchange, "Reversaldt", Reversaldt, "payoutdt", payoutdt, "tcFile", tcFile, "settlement", settlement);
        }

        /// <summary>Locks or unlocks the mobile login of each listed code (client codes or reference numbers, by tcSelection); the codes' rows come back in tblclcode.</summary>
        public string saveunlockclmoblogin(string lcClientcode, string tcSelection, List<string> _ModBankSumParamSC, string tcclselect, out DataTable tblclcode)
        {
            Database loDatabase = DBHelper.GetDatabase(CurrUserObj);
            string lcResult = string.Empty;
            foreach (string lcCode in _ModBankSumParamSC)
                lcResult = dalProcedure.Execute(loDatabase, "saveunlockclmoblogin", "lcClientcode", lcCode, "tcSelection", tcSelection, "tcclselect", tcclselect);
            tblclcode = dalProcedure.Table(loDatabase, "getunlockclmoblogin", "lcClientcode", lcClientcode, "tcSelection", tcSelection);
            return lcResult;
        }

        /// <summary>Exports the client fund file and the segregation file for the date; the fast method's client fund table goes in as its rows' XML.</summary>
        public DataSet Exportcommonsegregationallocation(DateTime tdTransactiondate, string tcXmlFileName, string tcfinalsegall, int tnNewformat, string tcoptiontype, int tnFastmethod, DataTable tblClifundfastexp, string lcFileExtName, int tnTimebasedsegregation)
        {
            StringWriter loXml = new StringWriter();
            if (tblClifundfastexp != null) { if (string.IsNullOrEmpty(tblClifundfastexp.TableName)) tblClifundfastexp.TableName = "tblClifundfastexp"; tblClifundfastexp.WriteXml(loXml); }
            return dalProcedure.Query(DBHelper.GetDatabase(CurrUserObj), "Exportcommonsegregationallocation", new[] { "RESULT" }, "tdTransactiondate", tdTransactiondate, "tcXmlFileName", tcXmlFileName, "tcfinalsegall", tcfinalsegall, "tnNewformat", tnNewformat, "tcoptiontype", tcoptiontype, "tnFastmethod", tnFastmethod, "lcFileExtName", lcFileExtName, "tnTimebasedsegregation", tnTimebasedsegregation, "tblClifundfastexp", loXml.ToString());
        }

        /// <summary>A data layer with no signed-in user: GetData reads the customer database (DALHelper.CUST_DB_NAME).</summary>
        public dalBankRecoSummary()
        {
        }

        /// <summary>The summary's rows for the date, the kind of date and the branch scope; a failure is told in vError, not thrown.</summary>
        public DataSet GetData(DateTime vDateValue, Model.DateTypeEnum vDateType, Model.BranchTypeEnum vBranchType, out Model.CommonFun.ErrorInfo vError)
        {
            vError = new Model.CommonFun.ErrorInfo();
            try
            {
                return dalProcedure.Query(DatabaseFactory.CreateDatabase(DALHelper.CUST_DB_NAME), "GetData", new[] { "RESULT" }, "DateValue", vDateValue, "DateType", (int)vDateType, "BranchType", (int)vBranchType);
            }
            catch (Exception ex)
            {
                vError.IsError = true;
                vError.ErrorMessage = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Exports the option's bank, circular or research file for the date: the procedure's result text is
        /// the exported file's name, and the files it wrote come back on the RESULT cursor in DtFile.
        /// </summary>
        public string ExportExcBankAccBal(DateTime tdTransactiondate, string tcFilename, string tccircularid, string tcDocpath, string tcoptiontype, out string tcExpfile, out string tcExportfile, string cscripcode, out string tcMcxExportfile, out string tcNcdexExportfile, out DataTable DtFile)
        {
            tcNcdexExportfile = tcMcxExportfile = tcExportfile = tcExpfile = string.Empty;
            Database loDatabase = DBHelper.GetDatabase(CurrUserObj);
            DbCommand loCommand = dalProcedure.Command(loDatabase, "ExportExcBankAccBal", new object[] { "tdTransactiondate", tdTransactiondate, "tcFilename", tcFilename, "tccircularid", tccircularid, "tcDocpath", tcDocpath, "tcoptiontype", tcoptiontype, "cscripcode", cscripcode });
            try
            {
                DBHelper.AddCursor(ref loCommand, "RESULT");
                loDatabase.AddRetValParam(loCommand);
                DataSet loData = loDatabase.ExecuteDataSet(loCommand);
                DtFile = loData.Tables.Count > 0 ? loData.Tables[0] : new DataTable();
                return loDatabase.GetReturnValue(loCommand);
            }
            finally
            {
                loCommand.Dispose();
            }
        }

        /// <summary>Writes the BOD EPI export of the file's rows; returns the file written.</summary>
        public string bodepiexport(string tcFileName)
        {
            return dalProcedure.Execute(DBHelper.GetDatabase(CurrUserObj), "bodepiexport", "tcFileName", tcFileName);
        }

        /// <summary>Saves the ELTALIO receipts of the date received by the time given; returns the procedure's report.</summary>
        public string SaveELTALIOApi(DateTime tdTransactiondate, string tcReceipttime)
        {
            return dalProcedure.Execute(DBHelper.GetDatabase(CurrUserObj), "SaveELTALIOApi", "tdTransactiondate", tdTransactiondate, "tcReceipttime", tcReceipttime);
        }

        /// <summary>Marks each client's ELTALIO voucher (the pairs at the same places in the two lists) as reported.</summary>
        public void UpdateFlagEltalioApi(List<string> lcClient, List<string> lcVoucherNo)
        {
            Database loDatabase = DBHelper.GetDatabase(CurrUserObj);
            for (int i = 0; i < lcClient.Count; i++)
                dalProcedure.Execute(loDatabase, "UpdateFlagEltalioApi", "TSCODE", lcClient[i], "TSSIRANO", lcVoucherNo[i]);
        }
    }
}
