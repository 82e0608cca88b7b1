/*
 * Sends each request through Ld_Procedure on the caller's session as a procedure name, an array of
 * output names, and alternating name/value pairs. Where a method has out strings, their names go
 * in that array and also among the pairs with null at their own position. After the call,
 * ldclasslibrary.Ld_Output<string> reads each one back by name from the same DataSet.
 * getInvoicenumber also takes a second table through ldclasslibrary.Ld_Table, and
 * getcashbankdetails returns the whole DataSet; every other method returns a copy of table 0. No
 * field is touched, so the methods can be called in any order.
 */
using System;
using System.Data;
using Ldcommon;

namespace cashandjournal
{
    /// <summary>
    /// The cashjournal jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class cashjournal : IDisposable
    {
        /// <summary>
        /// Dispose only calls GC.SuppressFinalize. Nothing held by these methods needs releasing,
        /// and every method still works afterwards because each takes its session as an argument.
        /// </summary>
        public void Dispose()
        {
            // Repeated calls only repeat this request to the garbage collector.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// AsmVarmargin reads back one output. tcOutputfile is declared out, so it carries no
        /// caller value in, and C# requires it to be assigned before a normal return; the Ld_Output
        /// line does this. tnIntercharge and tnSpecialvallan are strings despite their prefix.
        /// </summary>
        public DataTable AsmVarmargin(DateTime tdStartdate, DateTime tdEnddate, string tnIntercharge,
            ldclasslibrary loLdcommon, int tnBrnchCode, string tcDownloadPath, string tcSeriescode,
            string tcSeriestag, string tcExchcode, string tcNarrationline1, string tcNarrationline2,
            string tcNarrationline3, string tcNarrationline4, string tcOffsetaccount, out string tcOutputfile,
            string tcValue, string tcSpecialbooktypecode, string tnSpecialvallan, string tcSpecialjv)
        {
            // tcOutputfile appears twice. It is in the array, marking it as an output to read
            // back, and among the pairs with null, since an out parameter has no value to send.
            // Both strings must equal the name that Ld_Output asks for.
            DataSet loResult = loLdcommon.Ld_Procedure("AsmVarmargin", new string[] { "tcOutputfile" },
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnIntercharge", tnIntercharge,
                "tnBrnchCode", tnBrnchCode, "tcDownloadPath", tcDownloadPath, "tcSeriescode", tcSeriescode,
                "tcSeriestag", tcSeriestag, "tcExchcode", tcExchcode, "tcNarrationline1", tcNarrationline1,
                "tcNarrationline2", tcNarrationline2, "tcNarrationline3", tcNarrationline3,
                "tcNarrationline4", tcNarrationline4, "tcOffsetaccount", tcOffsetaccount,
                "tcOutputfile", null, "tcValue", tcValue, "tcSpecialbooktypecode", tcSpecialbooktypecode,
                "tnSpecialvallan", tnSpecialvallan, "tcSpecialjv", tcSpecialjv);
            // Ld_Output<string> takes the DataSet and the name, so it must run on loResult after
            // the call. The out value is set before the table is returned.
            tcOutputfile = ldclasslibrary.Ld_Output<string>(loResult, "tcOutputfile");
            // The method returns the first table as a detached copy; the output file name reaches
            // the caller only through tcOutputfile.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Chequebouncecharge takes every value as a string, dates and tn values included, and
        /// tcOutputfile here is an ordinary input. SaveChequebouncecharge shares most of these
        /// names but also reads tcJvOutputfile back.
        /// </summary>
        public DataTable Chequebouncecharge(string tdStartdate, string tdEnddate, ldclasslibrary loLdcommon,
            string tnDatasessionid, string tnChargeamount, string tcOutputfile, string tcSeriescode,
            string tcSeriestag, string tcExchangecode, string tcNarrationline1, string tcNarrationline2,
            string tcNarrationline3, string tcNarrationline4, string tcSpecialjv, string tcOffsetaccount,
            string tdJournaldate, string tcSpecialbooktypecode, string tnSpecialvallan,
            string tcCgstchargecode, string tcSgstchargecode, string tcIgstchargecode,
            string tcUgstchargecode, string tnUseChqbouncenarration, string tnSeperateentry)
        {
            // The empty array means no output is read, so tcOutputfile travels only as the
            // caller's string. There are twenty-four pairs, ending with tnSeperateentry.
            DataSet loResult = loLdcommon.Ld_Procedure("Chequebouncecharge", new string[0],
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnDatasessionid", tnDatasessionid,
                "tnChargeamount", tnChargeamount, "tcOutputfile", tcOutputfile, "tcSeriescode", tcSeriescode,
                "tcSeriestag", tcSeriestag, "tcExchangecode", tcExchangecode,
                "tcNarrationline1", tcNarrationline1, "tcNarrationline2", tcNarrationline2,
                "tcNarrationline3", tcNarrationline3, "tcNarrationline4", tcNarrationline4,
                "tcSpecialjv", tcSpecialjv, "tcOffsetaccount", tcOffsetaccount,
                "tdJournaldate", tdJournaldate, "tcSpecialbooktypecode", tcSpecialbooktypecode,
                "tnSpecialvallan", tnSpecialvallan, "tcCgstchargecode", tcCgstchargecode,
                "tcSgstchargecode", tcSgstchargecode, "tcIgstchargecode", tcIgstchargecode,
                "tcUgstchargecode", tcUgstchargecode, "tnUseChqbouncenarration", tnUseChqbouncenarration,
                "tnSeperateentry", tnSeperateentry);
            // The method returns a detached copy of the first result table.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Clientgstcharges is the smallest call in the file: two string pairs, tcClientcode and
        /// tcServicestate, with the session first in the signature.
        /// </summary>
        public DataTable Clientgstcharges(ldclasslibrary loLdcommon, string tcClientcode,
            string tcServicestate)
        {
            // Neither string is checked or trimmed before it is sent.
            DataSet loResult = loLdcommon.Ld_Procedure("Clientgstcharges", new string[0],
                "tcClientcode", tcClientcode, "tcServicestate", tcServicestate);
            // An exception from Ld_Procedure leaves this line unreached and nothing returned.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Debitcreditdigitalclifilter sends eighteen pairs, many under names such as tcValue
        /// through tcValue6, tnValue and tnValue2. The call runs on loLdcommon.
        /// </summary>
        public DataTable Debitcreditdigitalclifilter(ldclasslibrary loLdcommon, int tnTransactionType,
            string tcValue, string tcValue2, int tnValue, DateTime tdStartdate, DateTime tdEnddate,
            int tnTntransactionoption, int tnValue2, string tcTctransactionoption,
            string tcClearAllocationstatus, ldclasslibrary loLdcommon2, int tnOutputsorting, string tcValue3,
            int tnNetvalue, string tcValue4, string tcFiltercriteria, string tcValue5, string tcValue6,
            int tnTransactiontaggingbasis)
        {
            // With so many same-typed parameters under numbered names, argument order at the call
            // site is the only thing tying each value to its name string. Two swapped strings
            // compile and are sent under each other's names.
            DataSet loResult = loLdcommon.Ld_Procedure("Debitcreditdigitalclifilter", new string[0],
                "tnTransactionType", tnTransactionType, "tcValue", tcValue, "tcValue2", tcValue2,
                "tnValue", tnValue, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tnTntransactionoption", tnTntransactionoption, "tnValue2", tnValue2,
                "tcTctransactionoption", tcTctransactionoption,
                "tcClearAllocationstatus", tcClearAllocationstatus, "tnOutputsorting", tnOutputsorting,
                "tcValue3", tcValue3, "tnNetvalue", tnNetvalue, "tcValue4", tcValue4,
                "tcFiltercriteria", tcFiltercriteria, "tcValue5", tcValue5, "tcValue6", tcValue6,
                "tnTransactiontaggingbasis", tnTransactiontaggingbasis);
            // Only table 0 is returned, as a copy detached from loResult.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Exchangerecpayconversion takes the int tnValue before the session and four strings after
        /// it; all five go in signature order.
        /// </summary>
        public DataTable Exchangerecpayconversion(int tnValue, ldclasslibrary loLdcommon, string tcRecpayfile,
            string tcExchangeOperation, string tcBankcode, string tcBankname)
        {
            // tcRecpayfile is passed only as a string; this method opens no file itself.
            DataSet loResult = loLdcommon.Ld_Procedure("Exchangerecpayconversion", new string[0],
                "tnValue", tnValue, "tcRecpayfile", tcRecpayfile, "tcExchangeOperation", tcExchangeOperation,
                "tcBankcode", tcBankcode, "tcBankname", tcBankname);
            // The method returns the copied first table.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// FrontendconvertoReceiptfile has two out strings, tcFiletoimport and tcReversalfile,
        /// among twenty-six inputs. Both are filled after the call, so the caller gets them only
        /// when the method returns normally.
        /// </summary>
        public DataTable FrontendconvertoReceiptfile(int tnDatasessionid, ldclasslibrary loLdcommon,
            string tcImportfile, string tcFilepath, out string tcFiletoimport, string tcRecseries,
            string tcBankcode, string tcExchangecode, string tcReceiptline1, string tcReceiptline2,
            string tcReceiptline3, string tcReceiptline4, int tnAngleselection, int tnIgnoreThirdpartychq,
            string tcFiletype, string tcBanktype, int tnProductcode, string tcMainFilename,
            int tnAccountnumberpluscode, out string tcReversalfile, int tnUsebanknarration,
            string tcReverseline1, string tcReverseline2, string tcReverseline3, string tcReverseline4,
            int tnPurpose, int tnMissingtransfer, string tcMissingtransfercode, int tnUsebackofficecode)
        {
            // The output array lists tcFiletoimport and then tcReversalfile. Each also appears as
            // a null pair where its out parameter sits in the signature: fourth and nineteenth of
            // the twenty-eight pairs.
            DataSet loResult = loLdcommon.Ld_Procedure("FrontendconvertoReceiptfile",
                new string[] { "tcFiletoimport", "tcReversalfile" }, "tnDatasessionid", tnDatasessionid,
                "tcImportfile", tcImportfile, "tcFilepath", tcFilepath, "tcFiletoimport", null,
                "tcRecseries", tcRecseries, "tcBankcode", tcBankcode, "tcExchangecode", tcExchangecode,
                "tcReceiptline1", tcReceiptline1, "tcReceiptline2", tcReceiptline2,
                "tcReceiptline3", tcReceiptline3, "tcReceiptline4", tcReceiptline4,
                "tnAngleselection", tnAngleselection, "tnIgnoreThirdpartychq", tnIgnoreThirdpartychq,
                "tcFiletype", tcFiletype, "tcBanktype", tcBanktype, "tnProductcode", tnProductcode,
                "tcMainFilename", tcMainFilename, "tnAccountnumberpluscode", tnAccountnumberpluscode,
                "tcReversalfile", null, "tnUsebanknarration", tnUsebanknarration,
                "tcReverseline1", tcReverseline1, "tcReverseline2", tcReverseline2,
                "tcReverseline3", tcReverseline3, "tcReverseline4", tcReverseline4, "tnPurpose", tnPurpose,
                "tnMissingtransfer", tnMissingtransfer, "tcMissingtransfercode", tcMissingtransfercode,
                "tnUsebackofficecode", tnUsebackofficecode);
            // Each output is read by name, so the order of these two lines does not matter. Both
            // must come before the return, because C# requires every out parameter to be assigned.
            tcFiletoimport = ldclasslibrary.Ld_Output<string>(loResult, "tcFiletoimport");
            tcReversalfile = ldclasslibrary.Ld_Output<string>(loResult, "tcReversalfile");
            // The table is returned only after both out strings are set.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// FundsPayoutdigitalclifilter sends twenty pairs. Most use numbered names, tnValue to
        /// tnValue11 and tcValue to tcValue6, alongside tdStartdate, tcLDOutputPath and tcFileName.
        /// </summary>
        public DataTable FundsPayoutdigitalclifilter(DateTime tdStartdate, ldclasslibrary loLdcommon,
            int tnValue, int tnValue2, string tcValue, string tcValue2, string tcValue3,
            string tcLDOutputPath, int tnValue3, int tnValue4, ldclasslibrary loLdcommon2, string tcValue4,
            string tcValue5, int tnValue5, int tnValue6, int tnValue7, int tnValue8, int tnValue9,
            int tnValue10, string tcValue6, int tnValue11, string tcFileName)
        {
            // Numbered names are not consecutive in pair order: tnValue3 and tnValue4 come after
            // tcLDOutputPath, and tcValue6 sits between tnValue10 and tnValue11.
            DataSet loResult = loLdcommon.Ld_Procedure("FundsPayoutdigitalclifilter", new string[0],
                "tdStartdate", tdStartdate, "tnValue", tnValue, "tnValue2", tnValue2, "tcValue", tcValue,
                "tcValue2", tcValue2, "tcValue3", tcValue3, "tcLDOutputPath", tcLDOutputPath,
                "tnValue3", tnValue3, "tnValue4", tnValue4, "tcValue4", tcValue4, "tcValue5", tcValue5,
                "tnValue5", tnValue5, "tnValue6", tnValue6, "tnValue7", tnValue7, "tnValue8", tnValue8,
                "tnValue9", tnValue9, "tnValue10", tnValue10, "tcValue6", tcValue6, "tnValue11", tnValue11,
                "tcFileName", tcFileName);
            // No output value is read; the first table is the whole answer.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// NriPinsexport takes its start and end dates as the strings tdStartdt and tdEnddt, so
        /// they reach the procedure in whatever text format the caller built.
        /// </summary>
        public DataTable NriPinsexport(ldclasslibrary loLdcommon, string tcValue, string tcSrbworkpath,
            string tcBooktypefilter, string tcBranchfilter, string tdStartdt, string tdEnddt)
        {
            // Six pairs follow in signature order after the session.
            DataSet loResult = loLdcommon.Ld_Procedure("NriPinsexport", new string[0], "tcValue", tcValue,
                "tcSrbworkpath", tcSrbworkpath, "tcBooktypefilter", tcBooktypefilter,
                "tcBranchfilter", tcBranchfilter, "tdStartdt", tdStartdt, "tdEnddt", tdEnddt);
            // The method returns a detached copy of table 0.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Physicalprintingcharges sends DateTime dates and four separate charge code strings,
        /// tcCgstchargecode through tcUgstchargecode. Chequebouncecharge, SaveChequebouncecharge
        /// and Updateprintingcharges send the same four names.
        /// </summary>
        public DataTable Physicalprintingcharges(ldclasslibrary loLdcommon, DateTime tdStartdate,
            DateTime tdEnddate, string tcCgstchargecode, string tcSgstchargecode, string tcIgstchargecode,
            string tcUgstchargecode, string tcExchangecode, string tcBooktypecode)
        {
            // There are eight pairs; the session, declared first, is the only parameter not sent.
            DataSet loResult = loLdcommon.Ld_Procedure("Physicalprintingcharges", new string[0],
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tcCgstchargecode", tcCgstchargecode,
                "tcSgstchargecode", tcSgstchargecode, "tcIgstchargecode", tcIgstchargecode,
                "tcUgstchargecode", tcUgstchargecode, "tcExchangecode", tcExchangecode,
                "tcBooktypecode", tcBooktypecode);
            // The result is the copied first table.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// SaveChequebouncecharge takes Chequebouncecharge's values but drops tnSeperateentry and
        /// adds tcChequexmlfile. It inserts the output pair tcJvOutputfile after tnSpecialvallan,
        /// twenty-five pairs in all.
        /// </summary>
        public DataTable SaveChequebouncecharge(string tdStartdate, string tdEnddate,
            ldclasslibrary loLdcommon, string tnDatasessionid, string tnChargeamount, string tcOutputfile,
            string tcSeriescode, string tcSeriestag, string tcExchangecode, string tcNarrationline1,
            string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcSpecialjv,
            string tcOffsetaccount, string tdJournaldate, string tcSpecialbooktypecode,
            string tnSpecialvallan, out string tcJvOutputfile, string tcCgstchargecode,
            string tcSgstchargecode, string tcIgstchargecode, string tcUgstchargecode,
            string tnUseChqbouncenarration, string tcChequexmlfile)
        {
            // tcOutputfile is sent as an input while tcJvOutputfile is the one output. Only the
            // name in the array is read back, so keep the two names distinct.
            DataSet loResult = loLdcommon.Ld_Procedure("SaveChequebouncecharge",
                new string[] { "tcJvOutputfile" }, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tnDatasessionid", tnDatasessionid, "tnChargeamount", tnChargeamount,
                "tcOutputfile", tcOutputfile, "tcSeriescode", tcSeriescode, "tcSeriestag", tcSeriestag,
                "tcExchangecode", tcExchangecode, "tcNarrationline1", tcNarrationline1,
                "tcNarrationline2", tcNarrationline2, "tcNarrationline3", tcNarrationline3,
                "tcNarrationline4", tcNarrationline4, "tcSpecialjv", tcSpecialjv,
                "tcOffsetaccount", tcOffsetaccount, "tdJournaldate", tdJournaldate,
                "tcSpecialbooktypecode", tcSpecialbooktypecode, "tnSpecialvallan", tnSpecialvallan,
                "tcJvOutputfile", null, "tcCgstchargecode", tcCgstchargecode,
                "tcSgstchargecode", tcSgstchargecode, "tcIgstchargecode", tcIgstchargecode,
                "tcUgstchargecode", tcUgstchargecode, "tnUseChqbouncenarration", tnUseChqbouncenarration,
                "tcChequexmlfile", tcChequexmlfile);
            // The out parameter is assigned from the same DataSet before the table is returned.
            tcJvOutputfile = ldclasslibrary.Ld_Output<string>(loResult, "tcJvOutputfile");
            // The JV output name reaches the caller only through tcJvOutputfile; this table is the
            // procedure's first result set.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// SebiMtfOffsetdrcr takes both dates as strings, upper-case tcIC names for the series,
        /// exchange, narration and offset values, and one out string, tcOutputfile. The call runs
        /// on loLdcommon.
        /// </summary>
        public DataTable SebiMtfOffsetdrcr(string tdTransactiondate, string tdEnddate,
            ldclasslibrary loLdcommon, int tnValue, string tcValue, string tcICSERIES, string tcICSERIESTAG,
            string tcICFIRSTEXCHANGE, string tcICNARRATIONLINE1, string tcICNARRATIONLINE2,
            string tcICNARRATIONLINE3, string tcICNARRATIONLINE4, string tcICOFFSETACCOUNT,
            out string tcOutputfile, int tnINPRODUCTCODE, string tcTCPRODUCTTYPE, string tcValue2,
            ldclasslibrary loLdcommon2)
        {
            // There are sixteen pairs, with tcOutputfile null as the thirteenth. tnINPRODUCTCODE
            // and tcTCPRODUCTTYPE keep their upper-case strings.
            DataSet loResult = loLdcommon.Ld_Procedure("SebiMtfOffsetdrcr", new string[] { "tcOutputfile" },
                "tdTransactiondate", tdTransactiondate, "tdEnddate", tdEnddate, "tnValue", tnValue,
                "tcValue", tcValue, "tcICSERIES", tcICSERIES, "tcICSERIESTAG", tcICSERIESTAG,
                "tcICFIRSTEXCHANGE", tcICFIRSTEXCHANGE, "tcICNARRATIONLINE1", tcICNARRATIONLINE1,
                "tcICNARRATIONLINE2", tcICNARRATIONLINE2, "tcICNARRATIONLINE3", tcICNARRATIONLINE3,
                "tcICNARRATIONLINE4", tcICNARRATIONLINE4, "tcICOFFSETACCOUNT", tcICOFFSETACCOUNT,
                "tcOutputfile", null, "tnINPRODUCTCODE", tnINPRODUCTCODE, "tcTCPRODUCTTYPE", tcTCPRODUCTTYPE,
                "tcValue2", tcValue2);
            // tcOutputfile is read by the same name listed in the array.
            tcOutputfile = ldclasslibrary.Ld_Output<string>(loResult, "tcOutputfile");
            // The method returns a detached copy of table 0.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Subscriptionchargesdebit takes DateTime dates and an int tnSpecialvallan, whereas
        /// Chequebouncecharge passes tnSpecialvallan as a string. The type sent always follows the
        /// C# parameter.
        /// </summary>
        public DataTable Subscriptionchargesdebit(DateTime tdTransactiondate, ldclasslibrary loLdcommon,
            int tnDatasessionid, string tcFilepath, string tcSeriescode, string tcSeriestag,
            string tcExchcode, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3,
            string tcNarrationline4, string tcSpecialjv, DateTime tdJournaldate, string tcSpecialbooktypecode,
            int tnSpecialvallan, out string tcOutputfile, string tcChargesfilter)
        {
            // There are sixteen pairs; tcOutputfile is the fifteenth, just before tcChargesfilter.
            DataSet loResult = loLdcommon.Ld_Procedure("Subscriptionchargesdebit",
                new string[] { "tcOutputfile" }, "tdTransactiondate", tdTransactiondate,
                "tnDatasessionid", tnDatasessionid, "tcFilepath", tcFilepath, "tcSeriescode", tcSeriescode,
                "tcSeriestag", tcSeriestag, "tcExchcode", tcExchcode, "tcNarrationline1", tcNarrationline1,
                "tcNarrationline2", tcNarrationline2, "tcNarrationline3", tcNarrationline3,
                "tcNarrationline4", tcNarrationline4, "tcSpecialjv", tcSpecialjv,
                "tdJournaldate", tdJournaldate, "tcSpecialbooktypecode", tcSpecialbooktypecode,
                "tnSpecialvallan", tnSpecialvallan, "tcOutputfile", null, "tcChargesfilter", tcChargesfilter);
            // The out string is set here, after the call and before the return.
            tcOutputfile = ldclasslibrary.Ld_Output<string>(loResult, "tcOutputfile");
            // The method returns the first result table, copied.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Subscriptionchargesstatus sends one date and one int, and unlike
        /// Subscriptionchargesdebit it reads no output.
        /// </summary>
        public DataTable Subscriptionchargesstatus(DateTime tdTransactiondate, ldclasslibrary loLdcommon,
            int tnValue)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Subscriptionchargesstatus", new string[0],
                "tdTransactiondate", tdTransactiondate, "tnValue", tnValue);
            // The method returns a detached copy of table 0.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Unregisteredsubbroker declares tdEndDate with a capital D and sends that exact string.
        /// It has one out string, tcOutputfile, and runs on loLdcommon.
        /// </summary>
        public DataTable Unregisteredsubbroker(DateTime tdStartdate, DateTime tdEndDate,
            ldclasslibrary loLdcommon, int tnDatasessionid, string tcTaxtransfersettingssavepath,
            string tcSeriescode, string tcSeriestag, string tcExchcode, string tcNarrationline1,
            string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcOffsetaccount,
            out string tcOutputfile, int tnProductcode, string tcProducttype, string tcBackend,
            ldclasslibrary loLdcommon2, string tcTransferxmlfile)
        {
            // There are seventeen pairs, with the null tcOutputfile thirteenth, between
            // tcOffsetaccount and tnProductcode.
            DataSet loResult = loLdcommon.Ld_Procedure("Unregisteredsubbroker",
                new string[] { "tcOutputfile" }, "tdStartdate", tdStartdate, "tdEndDate", tdEndDate,
                "tnDatasessionid", tnDatasessionid,
                "tcTaxtransfersettingssavepath", tcTaxtransfersettingssavepath, "tcSeriescode", tcSeriescode,
                "tcSeriestag", tcSeriestag, "tcExchcode", tcExchcode, "tcNarrationline1", tcNarrationline1,
                "tcNarrationline2", tcNarrationline2, "tcNarrationline3", tcNarrationline3,
                "tcNarrationline4", tcNarrationline4, "tcOffsetaccount", tcOffsetaccount,
                "tcOutputfile", null, "tnProductcode", tnProductcode, "tcProducttype", tcProducttype,
                "tcBackend", tcBackend, "tcTransferxmlfile", tcTransferxmlfile);
            // The output is read back by name from loResult.
            tcOutputfile = ldclasslibrary.Ld_Output<string>(loResult, "tcOutputfile");
            // The table is returned only after tcOutputfile is assigned.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Updateprintingcharges sends fifteen pairs, with tdJvdate as a DateTime, and reads no
        /// output. Its narration names are tcNarration1 to tcNarration4, not the tcNarrationline
        /// names used by other methods.
        /// </summary>
        public DataTable Updateprintingcharges(ldclasslibrary loLdcommon, string tcTcxmlfilename,
            string tcFilepath, string tcJvseriescode, string tcDebitac, string tcNarration1,
            string tcNarration2, string tcNarration3, string tcNarration4, DateTime tdJvdate,
            string tcExchcode, string tcBooktype, string tcCgstchargecode, string tcSgstchargecode,
            string tcIgstchargecode, string tcUgstchargecode)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Updateprintingcharges", new string[0],
                "tcTcxmlfilename", tcTcxmlfilename, "tcFilepath", tcFilepath,
                "tcJvseriescode", tcJvseriescode, "tcDebitac", tcDebitac, "tcNarration1", tcNarration1,
                "tcNarration2", tcNarration2, "tcNarration3", tcNarration3, "tcNarration4", tcNarration4,
                "tdJvdate", tdJvdate, "tcExchcode", tcExchcode, "tcBooktype", tcBooktype,
                "tcCgstchargecode", tcCgstchargecode, "tcSgstchargecode", tcSgstchargecode,
                "tcIgstchargecode", tcIgstchargecode, "tcUgstchargecode", tcUgstchargecode);
            // The result is the copied first table.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// getCashbankcheckermaker sends seventeen pairs. It uses tnParticularexchange and
        /// tcBranchcode where the brokerage methods use tnEntireexchange and tcBranchfilter.
        /// </summary>
        public DataTable getCashbankcheckermaker(DateTime tdStartdate, DateTime tdEnddate,
            int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias,
            string tcMainstring, string tcSubstring, int tnParticularexchange, string tcExchangecode,
            int tnEntirebranch, string tcBranchcode, int tnProductcode, int tnEntireZone, string tcZonefilter,
            int tnEntireregion, string tcRegionfilter, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getCashbankcheckermaker", new string[0],
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnAngleselection", tnAngleselection,
                "tnDatasessionid", tnDatasessionid, "tcBackend", tcBackend, "tcDbfalias", tcDbfalias,
                "tcMainstring", tcMainstring, "tcSubstring", tcSubstring,
                "tnParticularexchange", tnParticularexchange, "tcExchangecode", tcExchangecode,
                "tnEntirebranch", tnEntirebranch, "tcBranchcode", tcBranchcode,
                "tnProductcode", tnProductcode, "tnEntireZone", tnEntireZone, "tcZonefilter", tcZonefilter,
                "tnEntireregion", tnEntireregion, "tcRegionfilter", tcRegionfilter);
            // The method returns a detached copy of table 0.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// getInvoicenumber is the one method with an out table. Its invoice number bounds are
        /// longs and tlDebitNote is a bool, all sent as given, and its output name array is empty.
        /// </summary>
        public DataTable getInvoicenumber(int tnAngleselection, string tcMainstring, string tcSubstring,
            DateTime tdStartdate, DateTime tdEnddate, long tnStartinvoicenumber, long tnEndinvoicenumber,
            int tnParticularbranch, string tcBranchfilter, int tnUseridorbranch, int tnEntireZone,
            string tcZonefilter, int tnEntireregion, string tcRegionfilter, ldclasslibrary loLdcommon,
            string tcServicestate, out DataTable toDigTbl, string tcDigProvider, string tcFilePath,
            bool tlDebitNote)
        {
            // There are eighteen pairs. The out table is not among them, because it comes back as
            // a result table rather than as an output parameter.
            DataSet loResult = loLdcommon.Ld_Procedure("getInvoicenumber", new string[0],
                "tnAngleselection", tnAngleselection, "tcMainstring", tcMainstring,
                "tcSubstring", tcSubstring, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tnStartinvoicenumber", tnStartinvoicenumber, "tnEndinvoicenumber", tnEndinvoicenumber,
                "tnParticularbranch", tnParticularbranch, "tcBranchfilter", tcBranchfilter,
                "tnUseridorbranch", tnUseridorbranch, "tnEntireZone", tnEntireZone,
                "tcZonefilter", tcZonefilter, "tnEntireregion", tnEntireregion,
                "tcRegionfilter", tcRegionfilter, "tcServicestate", tcServicestate,
                "tcDigProvider", tcDigProvider, "tcFilePath", tcFilePath, "tlDebitNote", tlDebitNote);
            // toDigTbl comes from ldclasslibrary.Ld_Table with index 1, the DataSet's second
            // table, while the return value is a copy of the first. C# requires the out table to
            // be assigned before the method returns.
            toDigTbl = ldclasslibrary.Ld_Table(loResult, 1);
            // Table 0 is returned as a copy; table 1 reaches the caller only through toDigTbl.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// getJournalvoucher has tcFiltercriteria as an optional parameter. Callers who omit it
        /// send the default, and because it comes last, omitting it shifts no other pair.
        /// </summary>
        public DataTable getJournalvoucher(int tnAngleSelection, string tcMainString, string tcSubString,
            string tcMasterSlave, int tnSubString, int tnSubanglesel, DateTime tdStartdate,
            DateTime tdEnddate, int tnNegetive, string tcClientfilter, int tnShowSchemeInterest,
            string tcMainString2, int tnSubReceive, int tnSubPay, int tnAnothermarket,
            string tcAnotherMarketString, int tnAnothersubstringsel, string tcAnothersubstring,
            string tcFirmnumber, ldclasslibrary loLdcommon, string tcFiltercriteria = "")
        {
            // There are twenty pairs. tnSubString and tcSubString are distinct names differing
            // only in prefix, and tcMainString2 is sent separately from tcMainString.
            DataSet loResult = loLdcommon.Ld_Procedure("getJournalvoucher", new string[0],
                "tnAngleSelection", tnAngleSelection, "tcMainString", tcMainString,
                "tcSubString", tcSubString, "tcMasterSlave", tcMasterSlave, "tnSubString", tnSubString,
                "tnSubanglesel", tnSubanglesel, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tnNegetive", tnNegetive, "tcClientfilter", tcClientfilter,
                "tnShowSchemeInterest", tnShowSchemeInterest, "tcMainString2", tcMainString2,
                "tnSubReceive", tnSubReceive, "tnSubPay", tnSubPay, "tnAnothermarket", tnAnothermarket,
                "tcAnotherMarketString", tcAnotherMarketString,
                "tnAnothersubstringsel", tnAnothersubstringsel, "tcAnothersubstring", tcAnothersubstring,
                "tcFirmnumber", tcFirmnumber, "tcFiltercriteria", tcFiltercriteria);
            // The method returns the copied first table.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// getNriPinsdetails takes only two string dates, the same tdStartdt and tdEnddt names that
        /// NriPinsexport sends.
        /// </summary>
        public DataTable getNriPinsdetails(string tdStartdt, string tdEnddt, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getNriPinsdetails", new string[0],
                "tdStartdt", tdStartdt, "tdEnddt", tdEnddt);
            // The method returns a detached copy of table 0.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// getVoucherdetails sends fifteen pairs. Its last name string is tcEndClientName, with
        /// capital C and N, while the matching start is tcStartclientname, so the two are not
        /// spelled alike.
        /// </summary>
        public DataTable getVoucherdetails(int tnAngleselection, string tcMainstring, string tcSubstring,
            string tcOptionName, DateTime tdStartdate, DateTime tdEnddate, int tnTransactionMode,
            ldclasslibrary loLdcommon, int tnEntirevoucher, string tcStartvoucherno, string tcEndvoucherno,
            string tcClientfilter, string tcStartclientcode, string tcEndclientcode, string tcStartclientname,
            string tcEndClientName)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getVoucherdetails", new string[0],
                "tnAngleselection", tnAngleselection, "tcMainstring", tcMainstring,
                "tcSubstring", tcSubstring, "tcOptionName", tcOptionName, "tdStartdate", tdStartdate,
                "tdEnddate", tdEnddate, "tnTransactionMode", tnTransactionMode,
                "tnEntirevoucher", tnEntirevoucher, "tcStartvoucherno", tcStartvoucherno,
                "tcEndvoucherno", tcEndvoucherno, "tcClientfilter", tcClientfilter,
                "tcStartclientcode", tcStartclientcode, "tcEndclientcode", tcEndclientcode,
                "tcStartclientname", tcStartclientname, "tcEndClientName", tcEndClientName);
            // The result is the copied first table.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// getcashbankdetails returns the DataSet itself rather than a copied table, so the caller
        /// sees every table the procedure returned. The voucher number bounds are optional.
        /// </summary>
        public DataSet getcashbankdetails(string tcCashbankcode, DateTime tdStartdate, DateTime tdEnddate,
            int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcOptionName,
            string tcDbfalias, string tcMainString, string tcSubString, int tnIgnorestartdate,
            string tcStartchequeno, string tcEndchequeno, int tnParticularexchange, string tcExchangecode,
            int tnEntirebranch, string tcBranchcode, int tnProductcode, int tnEntireZone, string tcZonefilter,
            int tnEntireregion, string tcRegionfilter, ldclasslibrary loLdcommon, int tnEntireVouchernos,
            string tcStartVouchernumber = "", string tcEndvouchernumber = "")
        {
            // There are twenty-five pairs. The two optional voucher number strings come last, so
            // omitting them leaves every other pair in place.
            DataSet loResult = loLdcommon.Ld_Procedure("getcashbankdetails", new string[0],
                "tcCashbankcode", tcCashbankcode, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tnIgnorefirmnumber", tnIgnorefirmnumber, "tnAngleselection", tnAngleselection,
                "tnDatasessionid", tnDatasessionid, "tcOptionName", tcOptionName, "tcDbfalias", tcDbfalias,
                "tcMainString", tcMainString, "tcSubString", tcSubString,
                "tnIgnorestartdate", tnIgnorestartdate, "tcStartchequeno", tcStartchequeno,
                "tcEndchequeno", tcEndchequeno, "tnParticularexchange", tnParticularexchange,
                "tcExchangecode", tcExchangecode, "tnEntirebranch", tnEntirebranch,
                "tcBranchcode", tcBranchcode, "tnProductcode", tnProductcode, "tnEntireZone", tnEntireZone,
                "tcZonefilter", tcZonefilter, "tnEntireregion", tnEntireregion,
                "tcRegionfilter", tcRegionfilter, "tnEntireVouchernos", tnEntireVouchernos,
                "tcStartVouchernumber", tcStartVouchernumber, "tcEndvouchernumber", tcEndvouchernumber);
            // No Copy is made here: the set returned is the object Ld_Procedure produced. A set
            // with no tables reaches the caller without the exception that Tables[0] would raise
            // in the other methods.
            return loResult;
        }
    }
}
