/*
 * Runs the poainstructions database jobs by name through a caller-supplied ldclasslibrary session.
 * Each method sends its arguments as alternating name and value pairs to Ld_Procedure. Most
 * methods return a detached copy of the first result table. Poabenformula returns the whole
 * DataSet, the Update methods return a single string from Ld_Firstvalue, and the set methods
 * return whether the session reports gcProcedureDone. Three methods also name an output value and
 * read it back with Ld_Output into an out parameter. No state is kept between calls, so order and
 * ownership rest with the caller.
 */
using System;
using System.Data;
using Ldcommon;

namespace Poatoobligation
{
    /// <summary>
    /// The poainstructions jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class poainstructions : IDisposable
    {
        /// <summary>
        /// Suppresses finalization only; the sessions passed to the methods below stay owned by
        /// their caller and are not closed here.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The call runs on loLdcommon only. The eighteen values sent follow the signature order
        /// with the session arguments left out, ending with tcResponseFile.
        /// </summary>
        public DataTable NbfcPoatomarketinstruction(int tnDatasessionid, string tcCashsettlementfilter,
            string tcPhysicalsettlementfilter, string tcDematsettlementfilter, DateTime tdPoadate,
            string tcDpid, int tnProductpickup, string tcDepository, string tcTransfercritieria,
            string tcBackend, DateTime tdExecutiondate, ldclasslibrary loLdcommon, int tnPoainNbfc,
            string tcSecuritiesFirmnumber, int tnOnlylasclient, int tnSpicepoa, ldclasslibrary loLdcommon2,
            ldclasslibrary loLdcommon3, int tnCheckholding, int tnMultiDP, string tcResponseFile)
        {
            // The empty array means no output value is read back; the string names must match the
            // procedure's parameters exactly.
            DataSet loResult = loLdcommon.Ld_Procedure("NbfcPoatomarketinstruction", new string[0],
                "tnDatasessionid", tnDatasessionid, "tcCashsettlementfilter", tcCashsettlementfilter,
                "tcPhysicalsettlementfilter", tcPhysicalsettlementfilter,
                "tcDematsettlementfilter", tcDematsettlementfilter, "tdPoadate", tdPoadate, "tcDpid", tcDpid,
                "tnProductpickup", tnProductpickup, "tcDepository", tcDepository,
                "tcTransfercritieria", tcTransfercritieria, "tcBackend", tcBackend,
                "tdExecutiondate", tdExecutiondate, "tnPoainNbfc", tnPoainNbfc,
                "tcSecuritiesFirmnumber", tcSecuritiesFirmnumber, "tnOnlylasclient", tnOnlylasclient,
                "tnSpicepoa", tnSpicepoa, "tnCheckholding", tnCheckholding, "tnMultiDP", tnMultiDP,
                "tcResponseFile", tcResponseFile);
            // Returns a detached copy of the first table; a result set with no tables makes the
            // Tables[0] index throw.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// tnIncludePledgestocks is optional and defaults to 0; it is always forwarded, so leaving
        /// it out sends 0.
        /// </summary>
        public DataTable Offerforbuymarketinstruction(DateTime tdPOADate, string tcScripfilter,
            ldclasslibrary loLdcommon, DateTime tdFinancedate, int tnIncludePledgestocks = 0)
        {
            // Four pairs: POA date, scrip filter, finance date and the pledge flag.
            DataSet loResult = loLdcommon.Ld_Procedure("Offerforbuymarketinstruction", new string[0],
                "tdPOADate", tdPOADate, "tcScripfilter", tcScripfilter, "tdFinancedate", tdFinancedate,
                "tnIncludePledgestocks", tnIncludePledgestocks);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Takes two POA dates and a bool tlIsNonPoa, and sends all three along with the scrip
        /// filter, finance date and client filter.
        /// </summary>
        public DataTable Offerforbuynonpoamarketinstruction(DateTime tdPOADate, DateTime tdPOADate2,
            string tcScripFilter, ldclasslibrary loLdcommon, DateTime tdFinanceDate, string tcClientFilter,
            bool tlIsNonPoa)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Offerforbuynonpoamarketinstruction", new string[0],
                "tdPOADate", tdPOADate, "tdPOADate2", tdPOADate2, "tcScripFilter", tcScripFilter,
                "tdFinanceDate", tdFinanceDate, "tcClientFilter", tcClientFilter, "tlIsNonPoa", tlIsNonPoa);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Besides the copied table, hands back through tcOutPutFile the value the procedure leaves
        /// under that name.
        /// </summary>
        public DataTable Offerforsellexport(DateTime tdPOADate, string tcScripfilter,
            ldclasslibrary loLdcommon, string tcExchangeCode, string tcExchangeOperation, string tcFilePath,
            out string tcOutPutFile)
        {
            // The output array names tcOutPutFile, and the same name is sent as a pair with a null
            // value, since the caller supplies no input for it. The three spellings, in the array,
            // the pair and the Ld_Output call, must stay identical.
            DataSet loResult = loLdcommon.Ld_Procedure("Offerforsellexport", new string[] { "tcOutPutFile" },
                "tdPOADate", tdPOADate, "tcScripfilter", tcScripfilter, "tcExchangeCode", tcExchangeCode,
                "tcExchangeOperation", tcExchangeOperation, "tcFilePath", tcFilePath, "tcOutPutFile", null);
            // The out parameter is read back from loResult by name and typed as string before the
            // table is indexed, so it is set whenever the table read succeeds.
            tcOutPutFile = ldclasslibrary.Ld_Output<string>(loResult, "tcOutPutFile");
            // The table returned is the first one in the set, copied so it stays valid after
            // loResult is dropped.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Same inputs as the export without the operation and path values; no output value is read
        /// back.
        /// </summary>
        public DataTable Offerforsellmarketinstruction(DateTime tdPOADate, string tcScripfilter,
            ldclasslibrary loLdcommon, string tcExchangeCode)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Offerforsellmarketinstruction", new string[0],
                "tdPOADate", tdPOADate, "tcScripfilter", tcScripfilter, "tcExchangeCode", tcExchangeCode);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Returns the DataSet itself and not a copied first table, so the caller sees every table
        /// the procedure produced and must pick the one it needs.
        /// </summary>
        public DataSet Poabenformula(int tnDatasessionid, int tnAngleselection, DateTime tdTransactiondate,
            DateTime tdEffectivedate, DateTime tdFinupto, int tnIgnoreamount, string tcDematsettlementfilter,
            string tcBackend, int tnClearbalance, int tnIgnorefirmnumber, int tnIncludefobal,
            ldclasslibrary loLdcommon, string tcDematdetails, int tnIncludemargin,
            string tcCashsettlementfilter, ldclasslibrary loLdcommon2, double tnHaircut,
            double tnIgnorevalfactor, string tcXmlFile, DateTime tdPoadate, int tnTransfermodeclearance,
            DateTime tdSpandate, int tnIgnoreSebimtf)
        {
            // Twenty-one values are forwarded. tnHaircut and tnIgnorevalfactor are doubles, the
            // rest are ints, strings or dates.
            DataSet loResult = loLdcommon.Ld_Procedure("Poabenformula", new string[0],
                "tnDatasessionid", tnDatasessionid, "tnAngleselection", tnAngleselection,
                "tdTransactiondate", tdTransactiondate, "tdEffectivedate", tdEffectivedate,
                "tdFinupto", tdFinupto, "tnIgnoreamount", tnIgnoreamount,
                "tcDematsettlementfilter", tcDematsettlementfilter, "tcBackend", tcBackend,
                "tnClearbalance", tnClearbalance, "tnIgnorefirmnumber", tnIgnorefirmnumber,
                "tnIncludefobal", tnIncludefobal, "tcDematdetails", tcDematdetails,
                "tnIncludemargin", tnIncludemargin, "tcCashsettlementfilter", tcCashsettlementfilter,
                "tnHaircut", tnHaircut, "tnIgnorevalfactor", tnIgnorevalfactor, "tcXmlFile", tcXmlFile,
                "tdPoadate", tdPoadate, "tnTransfermodeclearance", tnTransfermodeclearance,
                "tdSpandate", tdSpandate, "tnIgnoreSebimtf", tnIgnoreSebimtf);
            // The set is handed back uncopied, so the caller works on the same object Ld_Procedure
            // returned.
            return loResult;
        }

        /// <summary>
        /// Sends the start date, the report type and the notional-entries flag; the table comes
        /// back copied.
        /// </summary>
        public DataTable Poastocksreco(DateTime tdStartdate, int tnTnreporttype, ldclasslibrary loLdcommon,
            ldclasslibrary loLdcommon2, int tnIncludenotionalentries)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Poastocksreco", new string[0],
                "tdStartdate", tdStartdate, "tnTnreporttype", tnTnreporttype,
                "tnIncludenotionalentries", tnIncludenotionalentries);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Eight pairs, including the pledgee DP code and id and the XML file name, go to the
        /// procedure.
        /// </summary>
        public DataTable PoatoMarginPledge(DateTime tdPoadate, string tcScripfilter, string tcClientfilter,
            ldclasslibrary loLdcommon, DateTime tdMarketdate, string tcPledgeedpcode, string tcPledgeedpid,
            int tnAngleselection, string tcXmlfile)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("PoatoMarginPledge", new string[0],
                "tdPoadate", tdPoadate, "tcScripfilter", tcScripfilter, "tcClientfilter", tcClientfilter,
                "tdMarketdate", tdMarketdate, "tcPledgeedpcode", tcPledgeedpcode,
                "tcPledgeedpid", tcPledgeedpid, "tnAngleselection", tnAngleselection, "tcXmlfile", tcXmlfile);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// tnChequeno is a long and is forwarded as one, so values wider than an int reach the
        /// procedure unchanged.
        /// </summary>
        public DataTable Poatobenexport(string tcCertificateSubject, ldclasslibrary loLdcommon,
            ldclasslibrary loLdcommon2, string tcDpid, string tcDepository, string tcPoadepository,
            string tcPoaXmlfile, DateTime tdExecutiondate, string tcExchangecode, string tcBooktype,
            string tcBooktypecode, int tnSettlement, string tcExchangeOperation, int tnSpicePoa,
            long tnChequeno, string tcPoadpid, int tnDirectexport, int tnNsdledpm, string tcDpcode,
            int tnSettlementPocket, string tcFilepath, string tcReasoncode, string tcReasondesc,
            int tnPhysicaltransfer, int tnPrefixformat, string tcPrefix, string tcPoadpcode)
        {
            // Twenty-six pairs go out, starting with tcCertificateSubject and ending with
            // tcPoadpcode. Reason code and description are both strings here, while poaExport
            // takes the reason code as an int.
            DataSet loResult = loLdcommon.Ld_Procedure("Poatobenexport", new string[0],
                "tcCertificateSubject", tcCertificateSubject, "tcDpid", tcDpid, "tcDepository", tcDepository,
                "tcPoadepository", tcPoadepository, "tcPoaXmlfile", tcPoaXmlfile,
                "tdExecutiondate", tdExecutiondate, "tcExchangecode", tcExchangecode,
                "tcBooktype", tcBooktype, "tcBooktypecode", tcBooktypecode, "tnSettlement", tnSettlement,
                "tcExchangeOperation", tcExchangeOperation, "tnSpicePoa", tnSpicePoa,
                "tnChequeno", tnChequeno, "tcPoadpid", tcPoadpid, "tnDirectexport", tnDirectexport,
                "tnNsdledpm", tnNsdledpm, "tcDpcode", tcDpcode, "tnSettlementPocket", tnSettlementPocket,
                "tcFilepath", tcFilepath, "tcReasoncode", tcReasoncode, "tcReasondesc", tcReasondesc,
                "tnPhysicaltransfer", tnPhysicaltransfer, "tnPrefixformat", tnPrefixformat,
                "tcPrefix", tcPrefix, "tcPoadpcode", tcPoadpcode);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Returns one string, taken from the result by Ld_Firstvalue.
        /// </summary>
        public string UpdatePoatoMarginPledge(ldclasslibrary loLdcommon, string tcPledgeeDpcode,
            string tcPledgeeDpid, string tcPoaxmlfile, string tcMachineIP, string tcEntryDoneAt, bool tlValue,
            DateTime tdExecutiondate, int tnProductcode)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("UpdatePoatoMarginPledge", new string[0],
                "tcPledgeeDpcode", tcPledgeeDpcode, "tcPledgeeDpid", tcPledgeeDpid,
                "tcPoaxmlfile", tcPoaxmlfile, "tcMachineIP", tcMachineIP, "tcEntryDoneAt", tcEntryDoneAt,
                "tlValue", tlValue, "tdExecutiondate", tdExecutiondate, "tnProductcode", tnProductcode);
            // The caller gets only this string; any tables in loResult are discarded.
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        /// <summary>
        /// Forwards the angle selection, tnValue, the main and sub strings and the transaction
        /// date.
        /// </summary>
        public DataTable getCompanyListtable(int tnAngleselection, int tnValue, string tcMainstring,
            string tcSubstring, ldclasslibrary loLdcommon, DateTime tdTransaction)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getCompanyListtable", new string[0],
                "tnAngleselection", tnAngleselection, "tnValue", tnValue, "tcMainstring", tcMainstring,
                "tcSubstring", tcSubstring, "tdTransaction", tdTransaction);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Hands back tcOutputfile through an out parameter in addition to the first table.
        /// </summary>
        public DataTable jvforblockfinance(ldclasslibrary loLdcommon, string tcXmlfile, string tcFilepath,
            int tnValue, DateTime tdTransactiondate, string tcSeriescode, string tcSeriestag,
            string tcExchcode, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3,
            string tcNarrationline4, string tcDebitac, out string tcOutputfile, string tcValue,
            ldclasslibrary loLdcommon2)
        {
            // The output name tcOutputfile is listed in the array and also sent as a pair with a
            // null value, placed between tcDebitac and tcValue in the same order as the signature.
            DataSet loResult = loLdcommon.Ld_Procedure("jvforblockfinance", new string[] { "tcOutputfile" },
                "tcXmlfile", tcXmlfile, "tcFilepath", tcFilepath, "tnValue", tnValue,
                "tdTransactiondate", tdTransactiondate, "tcSeriescode", tcSeriescode,
                "tcSeriestag", tcSeriestag, "tcExchcode", tcExchcode, "tcNarrationline1", tcNarrationline1,
                "tcNarrationline2", tcNarrationline2, "tcNarrationline3", tcNarrationline3,
                "tcNarrationline4", tcNarrationline4, "tcDebitac", tcDebitac, "tcOutputfile", null,
                "tcValue", tcValue);
            // The out value is read by the exact name registered above; note its spelling differs
            // from Offerforsellexport's tcOutPutFile.
            tcOutputfile = ldclasslibrary.Ld_Output<string>(loResult, "tcOutputfile");
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Takes a start and end journal-voucher number as strings; the range itself is not checked
        /// here, and both ends go to the procedure as given.
        /// </summary>
        public DataTable jvforreversalfinance(string tcStartJvnumber, string tcEndJvnumber,
            ldclasslibrary loLdcommon, string tcFilepath, int tnValue, DateTime tdTransactiondate,
            string tcSeriescode, string tcSeriestag, string tcExchcode, string tcNarrationline1,
            string tcNarrationline2, string tcNarrationline3, string tcNarrationline4,
            out string tcOutputfile, string tcValue, ldclasslibrary loLdcommon2)
        {
            // Mirrors jvforblockfinance, with the XML file and debit account replaced by the two
            // JV numbers; tcOutputfile is again registered as an output and sent as null.
            DataSet loResult = loLdcommon.Ld_Procedure("jvforreversalfinance",
                new string[] { "tcOutputfile" }, "tcStartJvnumber", tcStartJvnumber,
                "tcEndJvnumber", tcEndJvnumber, "tcFilepath", tcFilepath, "tnValue", tnValue,
                "tdTransactiondate", tdTransactiondate, "tcSeriescode", tcSeriescode,
                "tcSeriestag", tcSeriestag, "tcExchcode", tcExchcode, "tcNarrationline1", tcNarrationline1,
                "tcNarrationline2", tcNarrationline2, "tcNarrationline3", tcNarrationline3,
                "tcNarrationline4", tcNarrationline4, "tcOutputfile", null, "tcValue", tcValue);
            tcOutputfile = ldclasslibrary.Ld_Output<string>(loResult, "tcOutputfile");
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Takes thirty-nine values besides the sessions. tnChequeno is a long, tlValue a bool and
        /// tnReasoncode an int, and all are forwarded with those types.
        /// </summary>
        public DataTable poaExport(int tnDatasessionid, ldclasslibrary loLdcommon,
            string tcCertificateSubject, ldclasslibrary loLdcommon2, ldclasslibrary loLdcommon3,
            string tcDpid, long tnChequeno, int tnLasclients, string tcBackend, int tnHoldingbalance,
            string tcPoaFile, DateTime tdExecutiondate, int tnSpicePoa, string tcFilepath, int tnMultidp,
            int tnDirectexport, int tnNsdledpm, int tnSettlementPocket, string tcTransferto,
            string tcDepository, int tnPrefixformat, int tnReasoncode, string tcReasondesc,
            int tnPhysicaltransfer, string tcPoadpid, string tcPoadpcode, string tcPrefix, int tnBatchnumber,
            int tnOfferforbuy, int tnEasiformat, int tnNonpoastocks, int tnTransnetformat,
            int tnEdisnsdlearlypayin, int tnMarketHoursPayin, bool tlValue, string tcExchangeOperation,
            string tcDdpiPoaid, string tcDdpiPoacode, int tnUccCompulsory, int tnCommonformat)
        {
            // Pairs follow the signature order with the session arguments left out; adding a value
            // means adding it both to the signature and as a name-value pair here.
            DataSet loResult = loLdcommon.Ld_Procedure("poaExport", new string[0],
                "tnDatasessionid", tnDatasessionid, "tcCertificateSubject", tcCertificateSubject,
                "tcDpid", tcDpid, "tnChequeno", tnChequeno, "tnLasclients", tnLasclients,
                "tcBackend", tcBackend, "tnHoldingbalance", tnHoldingbalance, "tcPoaFile", tcPoaFile,
                "tdExecutiondate", tdExecutiondate, "tnSpicePoa", tnSpicePoa, "tcFilepath", tcFilepath,
                "tnMultidp", tnMultidp, "tnDirectexport", tnDirectexport, "tnNsdledpm", tnNsdledpm,
                "tnSettlementPocket", tnSettlementPocket, "tcTransferto", tcTransferto,
                "tcDepository", tcDepository, "tnPrefixformat", tnPrefixformat, "tnReasoncode", tnReasoncode,
                "tcReasondesc", tcReasondesc, "tnPhysicaltransfer", tnPhysicaltransfer,
                "tcPoadpid", tcPoadpid, "tcPoadpcode", tcPoadpcode, "tcPrefix", tcPrefix,
                "tnBatchnumber", tnBatchnumber, "tnOfferforbuy", tnOfferforbuy, "tnEasiformat", tnEasiformat,
                "tnNonpoastocks", tnNonpoastocks, "tnTransnetformat", tnTransnetformat,
                "tnEdisnsdlearlypayin", tnEdisnsdlearlypayin, "tnMarketHoursPayin", tnMarketHoursPayin,
                "tlValue", tlValue, "tcExchangeOperation", tcExchangeOperation, "tcDdpiPoaid", tcDdpiPoaid,
                "tcDdpiPoacode", tcDdpiPoacode, "tnUccCompulsory", tnUccCompulsory,
                "tnCommonformat", tnCommonformat);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Sends nine values, including the beneficiary DP id and code and the securities firm
        /// number.
        /// </summary>
        public DataTable poaofftobeninstruction(int tnDatasessionid, DateTime tdPoadate, string tcDpid,
            string tcDepository, string tcBackend, DateTime tdExecutiondate, ldclasslibrary loLdcommon,
            ldclasslibrary loLdcommon2, ldclasslibrary loLdcommon3, string tcBendpid, string tcBendpcode,
            string tcSecuritiesfirmno)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("poaofftobeninstruction", new string[0],
                "tnDatasessionid", tnDatasessionid, "tdPoadate", tdPoadate, "tcDpid", tcDpid,
                "tcDepository", tcDepository, "tcBackend", tcBackend, "tdExecutiondate", tdExecutiondate,
                "tcBendpid", tcBendpid, "tcBendpcode", tcBendpcode, "tcSecuritiesfirmno", tcSecuritiesfirmno);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Returns one string from Ld_Firstvalue; tnToBeHold is a double and is forwarded with its
        /// fractional part.
        /// </summary>
        public string poaofftonbfcUpdation(string tcXmlFileName, string tcExchCode, string tcBookType,
            int tnVallan, string tcTransferType, DateTime tdTranDate, string tcBendpid, string tcBendpcode,
            double tnToBeHold, string tcSecuritiesFirm, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("poaofftonbfcUpdation", new string[0],
                "tcXmlFileName", tcXmlFileName, "tcExchCode", tcExchCode, "tcBookType", tcBookType,
                "tnVallan", tnVallan, "tcTransferType", tcTransferType, "tdTranDate", tdTranDate,
                "tcBendpid", tcBendpid, "tcBendpcode", tcBendpcode, "tnToBeHold", tnToBeHold,
                "tcSecuritiesFirm", tcSecuritiesFirm);
            // Only the first-value string reaches the caller.
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        /// <summary>
        /// The single input is the XML file name; the result is a copied first table.
        /// </summary>
        public DataTable poatobenSms(ldclasslibrary loLdcommon, string tcPoabenXmlfile)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("poatobenSms", new string[0],
                "tcPoabenXmlfile", tcPoabenXmlfile);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Twenty-four values are forwarded. Several are int flags, such as tnBenapprovedscrips,
        /// tnIlliquidscrips, tnOnlySebimtfclients and tnPeakshortage, and they are sent as given.
        /// </summary>
        public DataTable poatobeninstruction(int tnDatasessionid, DateTime tdPoadate, string tcDpid,
            string tcDepository, string tcBackend, DateTime tdExecutiondate, ldclasslibrary loLdcommon,
            ldclasslibrary loLdcommon2, ldclasslibrary loLdcommon3, int tnBenapprovedscrips,
            int tnIlliquidscrips, string tcBendpid, string tcBendpcode, DateTime tdMarketdate,
            DateTime tdIlldate, string tcExchangecode, string tcBooktypecode, int tnSebimtfapprovedscrips,
            int tnOnlySebimtfclients, int tnOnlyApprovedScrips, int tnAngleselection, string tcImportfileName,
            int tnProductpickup, string tcCashsettlementfilter, string tcPhysicalsettlementfilter,
            string tcDematsettlementfilter, int tnPeakshortage)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("poatobeninstruction", new string[0],
                "tnDatasessionid", tnDatasessionid, "tdPoadate", tdPoadate, "tcDpid", tcDpid,
                "tcDepository", tcDepository, "tcBackend", tcBackend, "tdExecutiondate", tdExecutiondate,
                "tnBenapprovedscrips", tnBenapprovedscrips, "tnIlliquidscrips", tnIlliquidscrips,
                "tcBendpid", tcBendpid, "tcBendpcode", tcBendpcode, "tdMarketdate", tdMarketdate,
                "tdIlldate", tdIlldate, "tcExchangecode", tcExchangecode, "tcBooktypecode", tcBooktypecode,
                "tnSebimtfapprovedscrips", tnSebimtfapprovedscrips,
                "tnOnlySebimtfclients", tnOnlySebimtfclients, "tnOnlyApprovedScrips", tnOnlyApprovedScrips,
                "tnAngleselection", tnAngleselection, "tcImportfileName", tcImportfileName,
                "tnProductpickup", tnProductpickup, "tcCashsettlementfilter", tcCashsettlementfilter,
                "tcPhysicalsettlementfilter", tcPhysicalsettlementfilter,
                "tcDematsettlementfilter", tcDematsettlementfilter, "tnPeakshortage", tnPeakshortage);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Sends the XML file name, the POA date and two shortfall flags.
        /// </summary>
        public DataTable poatobenmarginshortfall(string tcPoaxmlfile, ldclasslibrary loLdcommon,
            DateTime tdPoadate, int tnSpanshortfall, int tnTnpeakshortage)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("poatobenmarginshortfall", new string[0],
                "tcPoaxmlfile", tcPoaxmlfile, "tdPoadate", tdPoadate, "tnSpanshortfall", tnSpanshortfall,
                "tnTnpeakshortage", tnTnpeakshortage);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// The widest call here: fifty values are forwarded, including three dates used as a range
        /// or reference (tdStartdate, tdEnddate, tdOtpdate) and the bool tlAllProcess.
        /// </summary>
        public DataTable poatomarketinstruction(int tnDatasessionid, string tcCashsettlementfilter,
            string tcPhysicalsettlementfilter, string tcDematsettlementfilter, DateTime tdPoadate,
            string tcDpid, int tnProductpickup, string tcDepository, string tcTransfercritieria,
            string tcBackend, DateTime tdExecutiondate, ldclasslibrary loLdcommon, int tnTimeselection,
            DateTime tdStartdate, DateTime tdEnddate, int tnIgnorenbfcfirm, string tcNbfcFirmnumber,
            int tnOnlylasclient, int tnSpicepoa, ldclasslibrary loLdcommon2, ldclasslibrary loLdcommon3,
            int tnCheckholding, int tnMultiDP, string tcResponseFile, int tnOfferforbuy,
            string tcExchangecode, string tcBooktype, string tcBooktypecode, int tnSettlement,
            string tcOperation, int tnIgnoreSpanclient, DateTime tdTransactiondate, string tcScripfilter,
            string tcPoadpid, string tcPoadpcode, int tnOnlyFinance, DateTime tdFinancedate,
            int tnUseallPoaid, string tcEarlyPayinsettlement, int tnNonpoastocks, int tnUsedeemedpayin,
            int tnUseonlyunpledge, bool tlAllProcess, int tnChecksegment, int tnMarketHoursPayin,
            string tcContain1, int tnOtprejectedrecords, DateTime tdOtpdate, int tnIncludepledgestocks,
            int tnNoTradeupload, string tcFilename, int tnOnlydefaultproduct)
        {
            // Pairs keep the signature order with the three session arguments left out; the
            // procedure receives every flag even when the caller passes 0.
            DataSet loResult = loLdcommon.Ld_Procedure("poatomarketinstruction", new string[0],
                "tnDatasessionid", tnDatasessionid, "tcCashsettlementfilter", tcCashsettlementfilter,
                "tcPhysicalsettlementfilter", tcPhysicalsettlementfilter,
                "tcDematsettlementfilter", tcDematsettlementfilter, "tdPoadate", tdPoadate, "tcDpid", tcDpid,
                "tnProductpickup", tnProductpickup, "tcDepository", tcDepository,
                "tcTransfercritieria", tcTransfercritieria, "tcBackend", tcBackend,
                "tdExecutiondate", tdExecutiondate, "tnTimeselection", tnTimeselection,
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnIgnorenbfcfirm", tnIgnorenbfcfirm,
                "tcNbfcFirmnumber", tcNbfcFirmnumber, "tnOnlylasclient", tnOnlylasclient,
                "tnSpicepoa", tnSpicepoa, "tnCheckholding", tnCheckholding, "tnMultiDP", tnMultiDP,
                "tcResponseFile", tcResponseFile, "tnOfferforbuy", tnOfferforbuy,
                "tcExchangecode", tcExchangecode, "tcBooktype", tcBooktype, "tcBooktypecode", tcBooktypecode,
                "tnSettlement", tnSettlement, "tcOperation", tcOperation,
                "tnIgnoreSpanclient", tnIgnoreSpanclient, "tdTransactiondate", tdTransactiondate,
                "tcScripfilter", tcScripfilter, "tcPoadpid", tcPoadpid, "tcPoadpcode", tcPoadpcode,
                "tnOnlyFinance", tnOnlyFinance, "tdFinancedate", tdFinancedate,
                "tnUseallPoaid", tnUseallPoaid, "tcEarlyPayinsettlement", tcEarlyPayinsettlement,
                "tnNonpoastocks", tnNonpoastocks, "tnUsedeemedpayin", tnUsedeemedpayin,
                "tnUseonlyunpledge", tnUseonlyunpledge, "tlAllProcess", tlAllProcess,
                "tnChecksegment", tnChecksegment, "tnMarketHoursPayin", tnMarketHoursPayin,
                "tcContain1", tcContain1, "tnOtprejectedrecords", tnOtprejectedrecords,
                "tdOtpdate", tdOtpdate, "tnIncludepledgestocks", tnIncludepledgestocks,
                "tnNoTradeupload", tnNoTradeupload, "tcFilename", tcFilename,
                "tnOnlydefaultproduct", tnOnlydefaultproduct);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Returns one string from Ld_Firstvalue after sending thirteen values; tnToBeHold is a
        /// double.
        /// </summary>
        public string poatonbfcUpdation(string tcXmlFileName, string tcFilePath, DateTime tdPoadate,
            string tcExchCode, string tcBookType, int tnVallan, DateTime tdTranDate, string tcBendpid,
            string tcBendpcode, double tnToBeHold, string tcSecuritiesFirm, string tcTransferType,
            string tcReasonForTransfer, ldclasslibrary loLdcommon, ldclasslibrary loLdcommon2,
            ldclasslibrary loLdcommon3)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("poatonbfcUpdation", new string[0],
                "tcXmlFileName", tcXmlFileName, "tcFilePath", tcFilePath, "tdPoadate", tdPoadate,
                "tcExchCode", tcExchCode, "tcBookType", tcBookType, "tnVallan", tnVallan,
                "tdTranDate", tdTranDate, "tcBendpid", tcBendpid, "tcBendpcode", tcBendpcode,
                "tnToBeHold", tnToBeHold, "tcSecuritiesFirm", tcSecuritiesFirm,
                "tcTransferType", tcTransferType, "tcReasonForTransfer", tcReasonForTransfer);
            // The string returned is the only result; any tables in the set are not passed on.
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        /// <summary>
        /// tnMarketcap is a double and is forwarded with the other eleven values; the first table
        /// is copied out.
        /// </summary>
        public DataTable poatonbfcinstruction(int tnDatasessionid, DateTime tdPoadate,
            string tcTransfercritieria, DateTime tdExecutiondate, string tcExchangecode,
            string tcBooktypecode, int tnSettlement, ldclasslibrary loLdcommon, ldclasslibrary loLdcommon2,
            ldclasslibrary loLdcommon3, int tnBenapprovedscrips, string tcBendpid, string tcBendpcode,
            string tcSecuritiesFirmnumber, double tnMarketcap)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("poatonbfcinstruction", new string[0],
                "tnDatasessionid", tnDatasessionid, "tdPoadate", tdPoadate,
                "tcTransfercritieria", tcTransfercritieria, "tdExecutiondate", tdExecutiondate,
                "tcExchangecode", tcExchangecode, "tcBooktypecode", tcBooktypecode,
                "tnSettlement", tnSettlement, "tnBenapprovedscrips", tnBenapprovedscrips,
                "tcBendpid", tcBendpid, "tcBendpcode", tcBendpcode,
                "tcSecuritiesFirmnumber", tcSecuritiesFirmnumber, "tnMarketcap", tnMarketcap);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Reports success as a bool, decided by the session message, not by the returned data.
        /// </summary>
        public bool setOFSstatusupdate(string tcPoaxmlfile, ldclasslibrary loLdcommon, DateTime tdPoadate,
            int tnOptionselected)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("setOFSstatusupdate", new string[0],
                "tcPoaxmlfile", tcPoaxmlfile, "tdPoadate", tdPoadate, "tnOptionselected", tnOptionselected);
            // True only when gcErrormessage equals gcProcedureDone immediately after this call;
            // any other message returns false.
            return loLdcommon.gcErrormessage == ldclasslibrary.gcProcedureDone;
        }

        /// <summary>
        /// tlIsNonPOA travels as a bool; success is judged by the session message in the same way
        /// as setOFSstatusupdate.
        /// </summary>
        public bool setOfferforbuyupdate(string tcPoaxmlfile, ldclasslibrary loLdcommon, DateTime tdPoadate,
            bool tlIsNonPOA)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("setOfferforbuyupdate", new string[0],
                "tcPoaxmlfile", tcPoaxmlfile, "tdPoadate", tdPoadate, "tlIsNonPOA", tlIsNonPOA);
            return loLdcommon.gcErrormessage == ldclasslibrary.gcProcedureDone;
        }

        /// <summary>
        /// Sends the XML file, the POA date and tnValue, and returns true only if the session then
        /// reports gcProcedureDone.
        /// </summary>
        public bool setPoastkupdate(string tcPoaxmlfile, ldclasslibrary loLdcommon, DateTime tdPoadate,
            int tnValue)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("setPoastkupdate", new string[0],
                "tcPoaxmlfile", tcPoaxmlfile, "tdPoadate", tdPoadate, "tnValue", tnValue);
            // The comparison reads the session's state after this call, so a later call on the
            // same session would replace the message this check depends on.
            return loLdcommon.gcErrormessage == ldclasslibrary.gcProcedureDone;
        }
    }
}
