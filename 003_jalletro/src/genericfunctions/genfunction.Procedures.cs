/*
 * Wraps database procedures behind typed C# methods. Each method makes one call to the session's
 * Ld_Procedure with three kinds of argument: the procedure name, an array naming output parameters
 * (empty everywhere but generalcharge), and alternating parameter-name and value arguments. It
 * then shapes the DataSet it gets back into one of four results: a copy of the first table, the
 * string ldclasslibrary.Ld_Firstvalue extracts, an extra table taken with Ld_Table at index 1
 * through an out parameter, or a success flag read from the session afterwards. The methods shown
 * keep no state of their own; everything a call needs lives in the ldclasslibrary session passed
 * in.
 */
using System;
using System.Data;
using Ldcommon;

namespace genericfunctions
{
    /// <summary>
    /// The genfunction jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class genfunction : IDisposable
    {
        /// <summary>
        /// Releases nothing itself. It only calls GC.SuppressFinalize so the runtime skips
        /// finalizing this instance, and implementing IDisposable lets callers wrap a batch of
        /// procedure calls in a using block.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// tnIgnoreInst and tnConsiderSet are typed string, and they reach the procedure as text,
        /// not as numbers.
        /// </summary>
        public DataTable Apclientsdetails(string tnIgnoreInst, DateTime tdStartDate, DateTime tdEndDate,
            ldclasslibrary loLdcommon, string tnConsiderSet, string tcOperation)
        {
            // The empty string array asks for no output parameters. Each quoted name must stay
            // directly before its value, because names and values travel as one alternating
            // argument list, and splitting a pair would shift every later name onto the wrong
            // value.
            DataSet loResult = loLdcommon.Ld_Procedure("Apclientsdetails", new string[0],
                "tnIgnoreInst", tnIgnoreInst, "tdStartDate", tdStartDate, "tdEndDate", tdEndDate,
                "tnConsiderSet", tnConsiderSet, "tcOperation", tcOperation);
            // Copy returns a standalone DataTable with the schema and rows of the first result
            // set, detached from loResult, so callers can edit it or add it to another DataSet
            // without an ArgumentException. If the procedure returned no result set, Tables[0]
            // throws IndexOutOfRangeException.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Returns the one string Ld_Firstvalue takes from the procedure's answer instead of a
        /// table. The five string values are sent exactly as given.
        /// </summary>
        public string ApdetailsExport(string tcFile, ldclasslibrary loLdcommon, string tcValue,
            string tcExchangeOperation, string tcExchangecode, string tcChkstatus, ldclasslibrary loLdcommon2)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("ApdetailsExport", new string[0], "tcFile", tcFile,
                "tcValue", tcValue, "tcExchangeOperation", tcExchangeOperation,
                "tcExchangecode", tcExchangecode, "tcChkstatus", tcChkstatus);
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        /// <summary>
        /// Sends a single int as the only filter, the shortest form of the table-returning pattern.
        /// </summary>
        public DataTable Apdetailsverification(int tnValue, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Apdetailsverification", new string[0],
                "tnValue", tnValue);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// tdTranDate reaches the procedure as a DateTime value, not as text, unlike
        /// Neatregistrationexport, whose dates are strings.
        /// </summary>
        public string BulkExport(string tcXmlFileName, ldclasslibrary loLdcommon, string tcFilePath,
            DateTime tdTranDate)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("BulkExport", new string[0],
                "tcXmlFileName", tcXmlFileName, "tcFilePath", tcFilePath, "tdTranDate", tdTranDate);
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        /// <summary>
        /// One call yields two results: the table Ld_Table takes at index 1, through the out
        /// parameter, and the string Ld_Firstvalue takes from the same DataSet.
        /// </summary>
        public string CkycStatusUpdate(ldclasslibrary loLdcommon, string tcValue, string tcValue2,
            int tnCorporateaction, out DataTable toOdt_tbltemp_Ex_Scrip)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("CkycStatusUpdate", new string[0], "tcValue", tcValue,
                "tcValue2", tcValue2, "tnCorporateaction", tnCorporateaction);
            // The out parameter must be assigned on every path before returning. It is read from
            // the same loResult as the return value, so both come from a single execution of the
            // procedure.
            toOdt_tbltemp_Ex_Scrip = ldclasslibrary.Ld_Table(loResult, 1);
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        /// <summary>
        /// Seven values go to the procedure. loLdcommon sits seventh of eight in the C# signature
        /// but is not one of them, so positional callers must keep the order shown, with
        /// tnAcrosssegment last.
        /// </summary>
        public DataTable Clientinactive(int tnEntiredate, DateTime tdStartdate, DateTime tdEnddate,
            int tnEntirebranch, string tcBranchcode, DateTime tdTodaydate, ldclasslibrary loLdcommon,
            int tnAcrosssegment)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Clientinactive", new string[0],
                "tnEntiredate", tnEntiredate, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tnEntirebranch", tnEntirebranch, "tcBranchcode", tcBranchcode, "tdTodaydate", tdTodaydate,
                "tnAcrosssegment", tnAcrosssegment);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Both DateTime bounds and tnTenant pass exactly as given. Nothing here checks that
        /// tdStartDate precedes tdEndDate.
        /// </summary>
        public DataTable Clientjobdelvolcomparision(DateTime tdStartDate, DateTime tdEndDate, int tnTenant,
            ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Clientjobdelvolcomparision", new string[0],
                "tdStartDate", tdStartDate, "tdEndDate", tdEndDate, "tnTenant", tnTenant);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// tcStatus is forwarded unchanged next to the date range.
        /// </summary>
        public DataTable Clientopening(DateTime tdStartDate, DateTime tdEndDate, string tcStatus,
            ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Clientopening", new string[0],
                "tdStartDate", tdStartDate, "tdEndDate", tdEndDate, "tcStatus", tcStatus);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Ten of the eleven parameters are sent. The filters travel as int-and-string couples,
        /// e.g. tnEntirebranch with tcBranchfilter, tnEntireregion with tcRegionfilter and
        /// tnEntirezone with tcZonefilter, and each couple is passed side by side.
        /// </summary>
        public DataTable Clientpiecomparision(DateTime tdStartdate, DateTime tdEnddate,
            int tnEntirebranchfilter, ldclasslibrary loLdcommon, int tnOnlypremium, int tnEntirebranch,
            string tcBranchfilter, int tnEntireregion, string tcRegionfilter, int tnEntirezone,
            string tcZonefilter)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Clientpiecomparision", new string[0],
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tnEntirebranchfilter", tnEntirebranchfilter, "tnOnlypremium", tnOnlypremium,
                "tnEntirebranch", tnEntirebranch, "tcBranchfilter", tcBranchfilter,
                "tnEntireregion", tnEntireregion, "tcRegionfilter", tcRegionfilter,
                "tnEntirezone", tnEntirezone, "tcZonefilter", tcZonefilter);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Returns the first result table rather than a string. loLdcommon leads this signature,
        /// unlike most table-returning methods here.
        /// </summary>
        public DataTable EltalioExport(ldclasslibrary loLdcommon, string tcExchange, string tcOperation,
            int tnTnchkSuccessflag, string tcGcDownloadPath)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("EltalioExport", new string[0],
                "tcExchange", tcExchange, "tcOperation", tcOperation,
                "tnTnchkSuccessflag", tnTnchkSuccessflag, "tcGcDownloadPath", tcGcDownloadPath);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// tnTransactiondate is an int sent ahead of the two DateTime bounds.
        /// </summary>
        public DataTable FileImportExportstat(int tnTransactiondate, DateTime tdStartdate, DateTime tdEnddate,
            ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("FileImportExportstat", new string[0],
                "tnTransactiondate", tnTransactiondate, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Sends only the two DateTime bounds and copies back the first result set.
        /// </summary>
        public DataTable IllquidScrip(DateTime tdStartDate, DateTime tdEndDate, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("IllquidScrip", new string[0],
                "tdStartDate", tdStartDate, "tdEndDate", tdEndDate);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Success is not read from the DataSet. After the call, the method compares the session's
        /// gcErrormessage with ldclasslibrary.gcProcedureDone and returns true only when they are
        /// equal, so the answer rests on whatever gcErrormessage holds once Ld_Procedure returns.
        /// </summary>
        public bool ImpSEBIMTF(ldclasslibrary loLdcommon, string tcExchange, string tcValue,
            out DataTable toTblSebimtf, string tcOperation)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("ImpSEBIMTF", new string[0], "tcExchange", tcExchange,
                "tcValue", tcValue, "tcOperation", tcOperation);
            // The out table is filled before the check, so callers receive it whether the method
            // returns true or false.
            toTblSebimtf = ldclasslibrary.Ld_Table(loResult, 1);
            return loLdcommon.gcErrormessage == ldclasslibrary.gcProcedureDone;
        }

        /// <summary>
        /// tnAngleselection is an int here, while Sendbirthdaysms and getSubbrokeragecheck send an
        /// angle selection as a string. Each method sends the type its own signature declares.
        /// </summary>
        public DataTable ItTurnover(DateTime tdStartdate, DateTime tdEnddate, int tnAngleselection,
            ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("ItTurnover", new string[0],
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnAngleselection", tnAngleselection);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// tcClientcode is the only value sent besides the two DateTime bounds.
        /// </summary>
        public DataTable ItrAis(DateTime tdStartdate, DateTime tdEnddate, ldclasslibrary loLdcommon,
            string tcClientcode)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("ItrAis", new string[0], "tdStartdate", tdStartdate,
                "tdEnddate", tdEnddate, "tcClientcode", tcClientcode);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// The quoted names repeat the C# names one to one, generic ones such as tnValue, tcValue
        /// and tcValue2 included.
        /// </summary>
        public DataTable MissingPan(DateTime tdStartDate, DateTime tdEndDate, int tnValue, string tcValue,
            string tcValue2, ldclasslibrary loLdcommon, int tnMissingPan)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("MissingPan", new string[0],
                "tdStartDate", tdStartDate, "tdEndDate", tdEndDate, "tnValue", tnValue, "tcValue", tcValue,
                "tcValue2", tcValue2, "tnMissingPan", tnMissingPan);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Every input is a string, tcStartDate and tcEndDate included, so any date formatting must
        /// happen before the call. Two tables come back: the first result set as the return value
        /// and the table at Ld_Table index 1 through toTable.
        /// </summary>
        public DataTable Neatregistrationexport(string tcEntireClient, string tcClientCode,
            string tcExportDataFor, string tcIgnoreFirmNumber, string tcTimeSelection,
            string tcExportCriteria, string tcStartDate, string tcEndDate, string tcFilePath,
            string tcFileName1, string tcFileName2, ldclasslibrary loLdcommon, string tcFileName3,
            string tcFirmSelection, string tcActiveClient, string tcVersionControl, out DataTable toTable)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Neatregistrationexport", new string[0],
                "tcEntireClient", tcEntireClient, "tcClientCode", tcClientCode,
                "tcExportDataFor", tcExportDataFor, "tcIgnoreFirmNumber", tcIgnoreFirmNumber,
                "tcTimeSelection", tcTimeSelection, "tcExportCriteria", tcExportCriteria,
                "tcStartDate", tcStartDate, "tcEndDate", tcEndDate, "tcFilePath", tcFilePath,
                "tcFileName1", tcFileName1, "tcFileName2", tcFileName2, "tcFileName3", tcFileName3,
                "tcFirmSelection", tcFirmSelection, "tcActiveClient", tcActiveClient,
                "tcVersionControl", tcVersionControl);
            // toTable is taken from the same DataSet before the first table is copied, so both
            // reflect one execution.
            toTable = ldclasslibrary.Ld_Table(loResult, 1);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Ten values go in and one string comes out through Ld_Firstvalue. tdTransactiondate goes
        /// as a DateTime, and tnProductcode and tnSqSettlement go as ints.
        /// </summary>
        public string OTPNonConfSqOffsave(ldclasslibrary loLdcommon, string tcSebimtfxmlfile,
            string tcFilepath, string tcProducttype, DateTime tdTransactiondate, int tnProductcode,
            string tcSqExchangecode, string tcSqBooktype, string tcSqBooktypecode, int tnSqSettlement,
            string tcSqExchangeOperation)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("OTPNonConfSqOffsave", new string[0],
                "tcSebimtfxmlfile", tcSebimtfxmlfile, "tcFilepath", tcFilepath,
                "tcProducttype", tcProducttype, "tdTransactiondate", tdTransactiondate,
                "tnProductcode", tnProductcode, "tcSqExchangecode", tcSqExchangecode,
                "tcSqBooktype", tcSqBooktype, "tcSqBooktypecode", tcSqBooktypecode,
                "tnSqSettlement", tnSqSettlement, "tcSqExchangeOperation", tcSqExchangeOperation);
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        /// <summary>
        /// With one name/value pair, the call carries three arguments after the procedure name: the
        /// empty output array, "tcStatus" and its value.
        /// </summary>
        public DataTable Rmmessagerequest(string tcStatus, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Rmmessagerequest", new string[0], "tcStatus", tcStatus);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Takes a single DateTime rather than a range. tcIgnoreFirmNumber and tcFirmNumber are
        /// both strings.
        /// </summary>
        public DataTable Sendbirthdaysms(DateTime tdStartDate, string tcAngleSelection,
            ldclasslibrary loLdcommon, string tcIgnoreFirmNumber, string tcFirmNumber)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Sendbirthdaysms", new string[0],
                "tdStartDate", tdStartDate, "tcAngleSelection", tcAngleSelection,
                "tcIgnoreFirmNumber", tcIgnoreFirmNumber, "tcFirmNumber", tcFirmNumber);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Sends three DateTime values, tdLedgerdate among them, plus tcLoc_message as text.
        /// </summary>
        public DataTable Simplybuysell(DateTime tdStartdate, DateTime tdEnddate, DateTime tdLedgerdate,
            ldclasslibrary loLdcommon, string tcLoc_message)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Simplybuysell", new string[0],
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tdLedgerdate", tdLedgerdate,
                "tcLoc_message", tcLoc_message);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// tnDatasessionid, tcBackend and tcMainstring are also sent, under the same quoted names,
        /// by getBranchIncome and getBranchexpense.
        /// </summary>
        public DataTable TradingStatistics(DateTime tdStartDate, DateTime tdEndDate, int tnDatasessionid,
            string tcBackend, string tcMainstring, ldclasslibrary loLdcommon, int tnAcrosssegment)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("TradingStatistics", new string[0],
                "tdStartDate", tdStartDate, "tdEndDate", tdEndDate, "tnDatasessionid", tnDatasessionid,
                "tcBackend", tcBackend, "tcMainstring", tcMainstring, "tnAcrosssegment", tnAcrosssegment);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// The quoted strings, not the C# names, are what reach the procedure. tnAnnualincome, a
        /// long, is sent as "tcAnnualincome" and tdDeclarationdate as "tcDeclarationdate", while
        /// tdCheckerDate and tdDateofReceipt keep their own names. Any rename must keep the quoted
        /// strings in step with the procedure.
        /// </summary>
        public string UpdateIpvDetails(ldclasslibrary loLdcommon, string tcClientCode, string tcOccupation,
            string tcResdstatuscode, long tnAnnualincome, string tcGender, string tcMaritalStatus,
            string tcFatherspousename, string tcMothername, string tcAccounttype,
            string tcCorresaddresstypeflag, string tcPermaddresstypeflag, string tcRiskcategory,
            string tcDeclarationplace, DateTime tdDeclarationdate, string tcFhckycresponserefno,
            string tcCheckerName, string tcCheckerRemarks, DateTime tdCheckerDate, string tcCheckerIpAddress,
            string tcStatus, DateTime tdDateofReceipt, string tcKraaddressipv)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("UpdateIpvDetails", new string[0],
                "tcClientCode", tcClientCode, "tcOccupation", tcOccupation,
                "tcResdstatuscode", tcResdstatuscode, "tcAnnualincome", tnAnnualincome, "tcGender", tcGender,
                "tcMaritalStatus", tcMaritalStatus, "tcFatherspousename", tcFatherspousename,
                "tcMothername", tcMothername, "tcAccounttype", tcAccounttype,
                "tcCorresaddresstypeflag", tcCorresaddresstypeflag,
                "tcPermaddresstypeflag", tcPermaddresstypeflag, "tcRiskcategory", tcRiskcategory,
                "tcDeclarationplace", tcDeclarationplace, "tcDeclarationdate", tdDeclarationdate,
                "tcFhckycresponserefno", tcFhckycresponserefno, "tcCheckerName", tcCheckerName,
                "tcCheckerRemarks", tcCheckerRemarks, "tdCheckerDate", tdCheckerDate,
                "tcCheckerIpAddress", tcCheckerIpAddress, "tcStatus", tcStatus,
                "tdDateofReceipt", tdDateofReceipt, "tcKraaddressipv", tcKraaddressipv);
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        /// <summary>
        /// Two strings go in and one string comes out through Ld_Firstvalue.
        /// </summary>
        public string UpdateValuationRange(string tcPayoutxmlfile, ldclasslibrary loLdcommon,
            string tcExchangecode)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("UpdateValuationRange", new string[0],
                "tcPayoutxmlfile", tcPayoutxmlfile, "tcExchangecode", tcExchangecode);
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        /// <summary>
        /// Twelve values go to the procedure, eight of them string filters from tcBillfilter to
        /// tcMFFilter. tnAngleselection follows loLdcommon in the signature but is fifth in the
        /// call, and tnIncludecustodian is last.
        /// </summary>
        public DataTable VallanTally(DateTime tdTransactiondate, string tcBillfilter, string tcLedgerfilter,
            string tcBranchfilter, ldclasslibrary loLdcommon, int tnAngleselection, string tcCashfilter,
            string tcFofilter, string tcEquityFilter, string tcSebiFilter, string tcMFFilter, string tcValue,
            int tnIncludecustodian)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("VallanTally", new string[0],
                "tdTransactiondate", tdTransactiondate, "tcBillfilter", tcBillfilter,
                "tcLedgerfilter", tcLedgerfilter, "tcBranchfilter", tcBranchfilter,
                "tnAngleselection", tnAngleselection, "tcCashfilter", tcCashfilter, "tcFofilter", tcFofilter,
                "tcEquityFilter", tcEquityFilter, "tcSebiFilter", tcSebiFilter, "tcMFFilter", tcMFFilter,
                "tcValue", tcValue, "tnIncludecustodian", tnIncludecustodian);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// The only method here that reads an output parameter. Every input is a string, including
        /// tdJournaldate, tnDatasessionid and tnSpecialvallan.
        /// </summary>
        public DataTable generalcharge(ldclasslibrary loLdcommon, string tnDatasessionid, string tcOutputfile,
            string tcSeriescode, string tcSeriestag, string tcExchangecode, string tcNarrationline1,
            string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcSpecialjv,
            string tcOffsetaccount, string tdJournaldate, string tcSpecialbooktypecode,
            string tnSpecialvallan, out string tcOutputfile2, string tcCgstchargecode,
            string tcSgstchargecode, string tcIgstchargecode, string tcUgstchargecode, string tcServicestate,
            string tcXmlFileName)
        {
            // "tcOutputfile2" is named in the output array and also given a null value in the
            // pairs. After the call its value is read back by that same name.
            DataSet loResult = loLdcommon.Ld_Procedure("generalcharge", new string[] { "tcOutputfile2" },
                "tnDatasessionid", tnDatasessionid, "tcOutputfile", tcOutputfile,
                "tcSeriescode", tcSeriescode, "tcSeriestag", tcSeriestag, "tcExchangecode", tcExchangecode,
                "tcNarrationline1", tcNarrationline1, "tcNarrationline2", tcNarrationline2,
                "tcNarrationline3", tcNarrationline3, "tcNarrationline4", tcNarrationline4,
                "tcSpecialjv", tcSpecialjv, "tcOffsetaccount", tcOffsetaccount,
                "tdJournaldate", tdJournaldate, "tcSpecialbooktypecode", tcSpecialbooktypecode,
                "tnSpecialvallan", tnSpecialvallan, "tcOutputfile2", null,
                "tcCgstchargecode", tcCgstchargecode, "tcSgstchargecode", tcSgstchargecode,
                "tcIgstchargecode", tcIgstchargecode, "tcUgstchargecode", tcUgstchargecode,
                "tcServicestate", tcServicestate, "tcXmlFileName", tcXmlFileName);
            // The out string must be assigned before returning. It comes from the same loResult as
            // the returned table, so both belong to one execution.
            tcOutputfile2 = ldclasslibrary.Ld_Output<string>(loResult, "tcOutputfile2");
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Same eleven parameters, in the same order, as getBranchexpense. Only the procedure name
        /// differs.
        /// </summary>
        public DataTable getBranchIncome(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber,
            int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias,
            string tcMainstring, string tcSubstring, string tcFirmfilter, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getBranchIncome", new string[0],
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnIgnorefirmnumber", tnIgnorefirmnumber,
                "tnAngleselection", tnAngleselection, "tnDatasessionid", tnDatasessionid,
                "tcBackend", tcBackend, "tcDbfalias", tcDbfalias, "tcMainstring", tcMainstring,
                "tcSubstring", tcSubstring, "tcFirmfilter", tcFirmfilter);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Mirrors getBranchIncome argument for argument, including tcFirmfilter as the last value
        /// sent.
        /// </summary>
        public DataTable getBranchexpense(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber,
            int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias,
            string tcMainstring, string tcSubstring, string tcFirmfilter, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getBranchexpense", new string[0],
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnIgnorefirmnumber", tnIgnorefirmnumber,
                "tnAngleselection", tnAngleselection, "tnDatasessionid", tnDatasessionid,
                "tcBackend", tcBackend, "tcDbfalias", tcDbfalias, "tcMainstring", tcMainstring,
                "tcSubstring", tcSubstring, "tcFirmfilter", tcFirmfilter);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Sends three flag-and-filter couples (tnEntireexchange with tcValue, tnEntirebranch with
        /// tcBranchcode, tnEntireProduct with tcProductcode), followed by tnValue.
        /// </summary>
        public DataTable getBudgetDetails(int tnEntireexchange, string tcValue, int tnEntirebranch,
            string tcBranchcode, int tnEntireProduct, string tcProductcode, int tnValue,
            ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getBudgetDetails", new string[0],
                "tnEntireexchange", tnEntireexchange, "tcValue", tcValue, "tnEntirebranch", tnEntirebranch,
                "tcBranchcode", tcBranchcode, "tnEntireProduct", tnEntireProduct,
                "tcProductcode", tcProductcode, "tnValue", tnValue);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// tnBulkPerc is a double, the only floating-point value any method here sends.
        /// </summary>
        public DataTable getBulkdealdetails(string tcCashSettFilter, int tnAngleSelection, double tnBulkPerc,
            string tcMainString, string tcSubstring, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getBulkdealdetails", new string[0],
                "tcCashSettFilter", tcCashSettFilter, "tnAngleSelection", tnAngleSelection,
                "tnBulkPerc", tnBulkPerc, "tcMainString", tcMainString, "tcSubstring", tcSubstring);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// A single-int query with the same shape as Apdetailsverification.
        /// </summary>
        public DataTable getCirculardetails(int tnValue, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getCirculardetails", new string[0], "tnValue", tnValue);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// The three inputs pass as text, and the answer is the one string Ld_Firstvalue extracts.
        /// </summary>
        public string getCirculardownload(ldclasslibrary loLdcommon, string tcTccircularid, string tcFilename,
            string tcDocpath)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getCirculardownload", new string[0],
                "tcTccircularid", tcTccircularid, "tcFilename", tcFilename, "tcDocpath", tcDocpath);
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        /// <summary>
        /// Takes the same two DateTime bounds as getClientInternalTrades; only the procedure name
        /// differs.
        /// </summary>
        public DataTable getClientDPIDCreation(DateTime tdStartDate, DateTime tdEndDate,
            ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getClientDPIDCreation", new string[0],
                "tdStartDate", tdStartDate, "tdEndDate", tdEndDate);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Sends only the date range and copies back the first result set.
        /// </summary>
        public DataTable getClientInternalTrades(DateTime tdStartDate, DateTime tdEndDate,
            ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getClientInternalTrades", new string[0],
                "tdStartDate", tdStartDate, "tdEndDate", tdEndDate);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Sends the same branch, region and zone flag-and-filter couples as Clientpiecomparision,
        /// led by tnValue.
        /// </summary>
        public DataTable getClientLevelnonusage(int tnValue, ldclasslibrary loLdcommon, int tnEntireBranch,
            string tcBranchFilter, int tnEntireRegion, string tcRegionFilter, int tnEntireZone,
            string tcZoneFilter)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getClientLevelnonusage", new string[0],
                "tnValue", tnValue, "tnEntireBranch", tnEntireBranch, "tcBranchFilter", tcBranchFilter,
                "tnEntireRegion", tnEntireRegion, "tcRegionFilter", tcRegionFilter,
                "tnEntireZone", tnEntireZone, "tcZoneFilter", tcZoneFilter);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// tnTotaldays and tnIncludepreviousyear close the list, as they do in
        /// getIncomedtexprydetails.
        /// </summary>
        public DataTable getDormantaccountdetails(DateTime tdTranDate, int tnEntirefirm,
            ldclasslibrary loLdcommon, int tnValue, string tcValue, int tnValue2, string tcValue2,
            int tnValue3, string tcValue3, int tnTotaldays, int tnIncludepreviousyear)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getDormantaccountdetails", new string[0],
                "tdTranDate", tdTranDate, "tnEntirefirm", tnEntirefirm, "tnValue", tnValue,
                "tcValue", tcValue, "tnValue2", tnValue2, "tcValue2", tcValue2, "tnValue3", tnValue3,
                "tcValue3", tcValue3, "tnTotaldays", tnTotaldays,
                "tnIncludepreviousyear", tnIncludepreviousyear);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Inputs match getFinEarlypayindetails exactly; only the procedure called differs.
        /// </summary>
        public DataTable getEarlypayindetails(DateTime tdStartDate, DateTime tdEndDate, int tnValue,
            ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getEarlypayindetails", new string[0],
                "tdStartDate", tdStartDate, "tdEndDate", tdEndDate, "tnValue", tnValue);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Sends the two DateTime bounds and tnValue, then copies back the first result set.
        /// </summary>
        public DataTable getFinEarlypayindetails(DateTime tdStartDate, DateTime tdEndDate, int tnValue,
            ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getFinEarlypayindetails", new string[0],
                "tdStartDate", tdStartDate, "tdEndDate", tdEndDate, "tnValue", tnValue);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// The int right after tdTranDate is tnValue, and the numbered generic names run one higher
        /// than in getDormantaccountdetails, up to tnValue4.
        /// </summary>
        public DataTable getIncomedtexprydetails(DateTime tdTranDate, int tnValue, ldclasslibrary loLdcommon,
            int tnValue2, string tcValue, int tnValue3, string tcValue2, int tnValue4, string tcValue3,
            int tnTotaldays, int tnIncludepreviousyear)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getIncomedtexprydetails", new string[0],
                "tdTranDate", tdTranDate, "tnValue", tnValue, "tnValue2", tnValue2, "tcValue", tcValue,
                "tnValue3", tnValue3, "tcValue2", tcValue2, "tnValue4", tnValue4, "tcValue3", tcValue3,
                "tnTotaldays", tnTotaldays, "tnIncludepreviousyear", tnIncludepreviousyear);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Filters by date range, tcClientCode and tcStatus. loLdcommon leads the signature.
        /// </summary>
        public DataTable getIpvDetails(ldclasslibrary loLdcommon, DateTime tdStartDate, DateTime tdEndDate,
            string tcClientCode, string tcStatus)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getIpvDetails", new string[0],
                "tdStartDate", tdStartDate, "tdEndDate", tdEndDate, "tcClientCode", tcClientCode,
                "tcStatus", tcStatus);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// tnEntireDate is sent ahead of the two DateTime bounds, and loLdcommon sits fifth in the
        /// signature.
        /// </summary>
        public DataTable getLiendetails(int tnEntireDate, DateTime tdStartDate, DateTime tdEndDate,
            int tnValue, ldclasslibrary loLdcommon, int tnValue2, string tcValue, int tnValue3,
            string tcValue2, int tnValue4, string tcValue3)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getLiendetails", new string[0],
                "tnEntireDate", tnEntireDate, "tdStartDate", tdStartDate, "tdEndDate", tdEndDate,
                "tnValue", tnValue, "tnValue2", tnValue2, "tcValue", tcValue, "tnValue3", tnValue3,
                "tcValue2", tcValue2, "tnValue4", tnValue4, "tcValue3", tcValue3);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Three string values follow tnValue, and all pass unchanged.
        /// </summary>
        public DataTable getMargindetails(DateTime tdStartdate, DateTime tdEnddate, int tnValue,
            string tcValue, string tcValue2, string tcValue3, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getMargindetails", new string[0],
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnValue", tnValue, "tcValue", tcValue,
                "tcValue2", tcValue2, "tcValue3", tcValue3);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// tcScripfilter follows loLdcommon in the signature and is the last value in the call.
        /// </summary>
        public DataTable getMarketrate(DateTime tdStartdate, DateTime tdEnddate, int tnAngleselection,
            ldclasslibrary loLdcommon, string tcScripfilter)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getMarketrate", new string[0],
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnAngleselection", tnAngleselection,
                "tcScripfilter", tcScripfilter);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// tdNow comes from the caller rather than from the clock here, so the procedure sees
        /// whatever time the caller passes.
        /// </summary>
        public DataTable getMissingmarketrate(int tnReporttype, ldclasslibrary loLdcommon, DateTime tdNow)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getMissingmarketrate", new string[0],
                "tnReporttype", tnReporttype, "tdNow", tdNow);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Same inputs and shape as getEarlypayindetails.
        /// </summary>
        public DataTable getPaymentstopdetails(DateTime tdStartDate, DateTime tdEndDate, int tnValue,
            ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getPaymentstopdetails", new string[0],
                "tdStartDate", tdStartDate, "tdEndDate", tdEndDate, "tnValue", tnValue);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Sends no name/value pairs at all, only the name and the empty output array. The answer
        /// is the single string Ld_Firstvalue extracts.
        /// </summary>
        public string getPledgeExecutiondt(ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getPledgeExecutiondt", new string[0]);
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        /// <summary>
        /// Takes no inputs; the whole first result set is copied back.
        /// </summary>
        public DataTable getResearchdetails(ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getResearchdetails", new string[0]);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Takes exactly the inputs getTradingcalldetdownload takes; only the procedure name
        /// differs.
        /// </summary>
        public string getResearchdetdownload(ldclasslibrary loLdcommon, string tcCscripcode,
            string tcTccircularid, string tcFilename)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getResearchdetdownload", new string[0],
                "tcCscripcode", tcCscripcode, "tcTccircularid", tcTccircularid, "tcFilename", tcFilename);
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        /// <summary>
        /// tcAngleSelection is sent as a string here.
        /// </summary>
        public DataTable getSubbrokeragecheck(string tcAngleSelection, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getSubbrokeragecheck", new string[0],
                "tcAngleSelection", tcAngleSelection);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// tnReversal follows loLdcommon in the signature and is last in the call.
        /// </summary>
        public DataTable getThirdPartychequedetails(DateTime tdStartDate, DateTime tdEndDate, int tnEntire,
            string tcValue, string tcValue2, ldclasslibrary loLdcommon, int tnReversal)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getThirdPartychequedetails", new string[0],
                "tdStartDate", tdStartDate, "tdEndDate", tdEndDate, "tnEntire", tnEntire, "tcValue", tcValue,
                "tcValue2", tcValue2, "tnReversal", tnReversal);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Same parameterless shape as getResearchdetails.
        /// </summary>
        public DataTable getTradingcalldetails(ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getTradingcalldetails", new string[0]);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// The three strings pass unchanged, and one string comes back through Ld_Firstvalue.
        /// </summary>
        public string getTradingcalldetdownload(ldclasslibrary loLdcommon, string tcCscripcode,
            string tcTccircularid, string tcFilename)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getTradingcalldetdownload", new string[0],
                "tcCscripcode", tcCscripcode, "tcTccircularid", tcTccircularid, "tcFilename", tcFilename);
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        /// <summary>
        /// Both overloads call the same procedure name with different quoted parameter names. C#
        /// tells them apart only by the type of the last argument: getpoanonpoastock(lo, a, b, c,
        /// d, date, 1) binds here, while the same call with "1" binds to the next overload.
        /// </summary>
        public DataTable getpoanonpoastock(ldclasslibrary loLdcommon, string tcClientcode,
            string tcClientdpid, string tcClientdpcode, string tcPoaflag, DateTime tdTransactiondate,
            int tnAuditpickup)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getpoanonpoastock", new string[0],
                "tcClientcode", tcClientcode, "tcClientdpid", tcClientdpid, "tcClientdpcode", tcClientdpcode,
                "tcPoaflag", tcPoaflag, "tdTransactiondate", tdTransactiondate, "tnAuditpickup", tnAuditpickup);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// This overload sends tcBranchcode, tcCBUYSELL, tcCACTIVE and tdStartDate in place of the
        /// dp and poa fields, and sends tnAuditpickup as a string.
        /// </summary>
        public DataTable getpoanonpoastock(ldclasslibrary loLdcommon, string tcClientcode,
            string tcBranchcode, string tcCBUYSELL, string tcCACTIVE, DateTime tdStartDate,
            string tnAuditpickup)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getpoanonpoastock", new string[0],
                "tcClientcode", tcClientcode, "tcBranchcode", tcBranchcode, "tcCBUYSELL", tcCBUYSELL,
                "tcCACTIVE", tcCACTIVE, "tdStartDate", tdStartDate, "tnAuditpickup", tnAuditpickup);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Sends the one string filter tcBrcodefilter.
        /// </summary>
        public DataTable getreferral(ldclasslibrary loLdcommon, string tcBrcodefilter)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getreferral", new string[0],
                "tcBrcodefilter", tcBrcodefilter);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Has no date inputs. tnDatasessionid, tcDbfalias, tcMainstring and tcSubstring go under
        /// the same quoted names getBranchIncome uses.
        /// </summary>
        public DataTable getusedunusedchequedetails(int tnAngleselection, int tnDatasessionid,
            string tcDbfalias, string tcMainstring, string tcSubstring, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getusedunusedchequedetails", new string[0],
                "tnAngleselection", tnAngleselection, "tnDatasessionid", tnDatasessionid,
                "tcDbfalias", tcDbfalias, "tcMainstring", tcMainstring, "tcSubstring", tcSubstring);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// tcPoaflag goes under the same quoted name the first getpoanonpoastock overload sends.
        /// The answer is the one string Ld_Firstvalue extracts.
        /// </summary>
        public string updatepoanonpoastock(ldclasslibrary loLdcommon, string tcFilePath, string tcPoaflag,
            DateTime tdTdtransactiondate)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("updatepoanonpoastock", new string[0],
                "tcFilePath", tcFilePath, "tcPoaflag", tcPoaflag, "tdTdtransactiondate", tdTdtransactiondate);
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }
    }
}
