/*
 * Runs the database procedures behind the exchangecontract class, one public method per procedure.
 * Every method calls loLdcommon.Ld_Procedure with the procedure's name, an array naming the
 * parameters to read back, and alternating name/value pairs built from its own arguments. The
 * string keys are what reach the procedure, so renaming a C# parameter changes nothing there, but
 * editing a key string changes what the procedure receives. Methods that return a DataTable copy
 * the first table of the answer, while the Mergecontract family, cashcontract and
 * derivativescontract hand back the whole DataSet. Where a procedure writes a value back,
 * Ld_Output reads it from that same DataSet into a ref or out argument, and Dispose releases the
 * two objects the instance holds.
 */
using System;
using System.Data;
using Ldcommon;

namespace contract
{
    /// <summary>
    /// The exchangecontract jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class exchangecontract : IDisposable
    {
        /// <summary>
        /// Releases what the instance holds in exchangetable and goContractdata. Each is checked
        /// for null first, so Dispose works on an instance where either one was never assigned.
        /// None of the procedure methods below touch these fields, so disposing does not stop them
        /// from being called with a live loLdcommon.
        /// </summary>
        public void Dispose()
        {
            if (exchangetable != null)
                exchangetable.Dispose();
            if (goContractdata != null)
                goContractdata.Dispose();
            // Tells the runtime not to run a finalizer for this instance, because its resources
            // have already been released by the calls above.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Sends the group, client filter and date under the same names as its parameters. The
        /// empty array tells Ld_Procedure there is no output parameter to read back, so only the
        /// result table matters.
        /// </summary>
        public DataTable Basket(ldclasslibrary loLdcommon, string tcExchgroupvallan, string tcClientfilter,
            DateTime tdTransactiondate)
        {
            // The name/value list must stay in strict pairs: a key with no value after it would
            // shift every later value onto the wrong key.
            DataSet loResult = loLdcommon.Ld_Procedure("Basket", new string[0],
                "tcExchgroupvallan", tcExchgroupvallan, "tcClientfilter", tcClientfilter,
                "tdTransactiondate", tdTransactiondate);
            // DataTable.Copy gives the caller a new table with the same columns and rows that
            // belongs to no DataSet, so it can be kept or added elsewhere after loResult goes out
            // of scope. If the procedure returns no table, Tables[0] throws
            // IndexOutOfRangeException rather than returning null.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// tcBlockfile works both ways: the caller's value is sent as input, and after the call it
        /// is replaced by what the procedure hands back. tnBlockfile travels as a separate input
        /// under its own key.
        /// </summary>
        public DataTable BlockOmgeobreakup(ldclasslibrary loLdcommon, string tcExchangecode,
            string tcBooktypecode, int tnSettlement, DateTime tdTdtrandate, string tcExchangeOperation,
            string tcFilepath, ref string tcBlockfile, int tnBlockfile, string tcCashsettlementfilter,
            bool tlLastTradetime, int tnClearingexchange)
        {
            // Naming "tcBlockfile" in the array is what marks it for reading back. The same key
            // also appears among the pairs, which supplies its starting value.
            DataSet loResult = loLdcommon.Ld_Procedure("BlockOmgeobreakup", new string[] { "tcBlockfile" },
                "tcExchangecode", tcExchangecode, "tcBooktypecode", tcBooktypecode,
                "tnSettlement", tnSettlement, "tdTdtrandate", tdTdtrandate,
                "tcExchangeOperation", tcExchangeOperation, "tcFilepath", tcFilepath,
                "tcBlockfile", tcBlockfile, "tnBlockfile", tnBlockfile,
                "tcCashsettlementfilter", tcCashsettlementfilter, "tlLastTradetime", tlLastTradetime,
                "tnClearingexchange", tnClearingexchange);
            // Reads the returned value from the same DataSet the table comes from, so it must
            // happen while loResult is still at hand. Whatever Ld_Output returns, null included,
            // overwrites the caller's string.
            tcBlockfile = ldclasslibrary.Ld_Output<string>(loResult, "tcBlockfile");
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// The procedure receives the session id, exchange, book type, settlement, date, operation,
        /// the three odd-lot values and the two flags, all taken from the arguments. The call
        /// itself goes only through loLdcommon.
        /// </summary>
        public DataTable Clientcodechange(int tnDatasessionid, string tcExchangecode, string tcBooktypecode,
            int tnSettlement, ldclasslibrary loLdcommon, DateTime tdTransactiondate, string tcBooktype,
            string tcExchangeOperation, string tcOddlotbooktypecode, string tcOddlotBooktype,
            int tnOddlotSettlement, ldclasslibrary loLdcommon2, ldclasslibrary loLdcommon3,
            int tnIgnoreInstitution, int tnFamilyinstmovement)
        {
            // The values go in as given. No check is made here on the settlement numbers or the
            // flag integers, so a zero or negative value reaches the procedure unchanged.
            DataSet loResult = loLdcommon.Ld_Procedure("Clientcodechange", new string[0],
                "tnDatasessionid", tnDatasessionid, "tcExchangecode", tcExchangecode,
                "tcBooktypecode", tcBooktypecode, "tnSettlement", tnSettlement,
                "tdTransactiondate", tdTransactiondate, "tcBooktype", tcBooktype,
                "tcExchangeOperation", tcExchangeOperation, "tcOddlotbooktypecode", tcOddlotbooktypecode,
                "tcOddlotBooktype", tcOddlotBooktype, "tnOddlotSettlement", tnOddlotSettlement,
                "tnIgnoreInstitution", tnIgnoreInstitution, "tnFamilyinstmovement", tnFamilyinstmovement);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// tcClientcodeFiletoimport is an out parameter, so the caller's variable may be unassigned
        /// on entry. It only ever receives the name the procedure returns.
        /// </summary>
        public DataTable Clientcodechangeexport(int tnDatasessionid, string tcExchangecode,
            string tcBooktypecode, int tnSettlement, ldclasslibrary loLdcommon, DateTime tdTransactiondate,
            string tcFilepath, string tcBooktype, string tcExchangeOperation,
            out string tcClientcodeFiletoimport, string tcOddlotbooktypecode, string tcOddlotBooktype,
            int tnOddlotSettlement, ldclasslibrary loLdcommon2, ldclasslibrary loLdcommon3,
            int tnIgnoreInstitution, int tnFamilyinstmovement, string tcClichnXmlfile)
        {
            // The pair for tcClientcodeFiletoimport sends a literal null. C# will not let an out
            // parameter be read before it is assigned, so there is no caller value to pass in; the
            // array entry still marks the key for reading back.
            DataSet loResult = loLdcommon.Ld_Procedure("Clientcodechangeexport",
                new string[] { "tcClientcodeFiletoimport" }, "tnDatasessionid", tnDatasessionid,
                "tcExchangecode", tcExchangecode, "tcBooktypecode", tcBooktypecode,
                "tnSettlement", tnSettlement, "tdTransactiondate", tdTransactiondate,
                "tcFilepath", tcFilepath, "tcBooktype", tcBooktype,
                "tcExchangeOperation", tcExchangeOperation, "tcClientcodeFiletoimport", null,
                "tcOddlotbooktypecode", tcOddlotbooktypecode, "tcOddlotBooktype", tcOddlotBooktype,
                "tnOddlotSettlement", tnOddlotSettlement, "tnIgnoreInstitution", tnIgnoreInstitution,
                "tnFamilyinstmovement", tnFamilyinstmovement, "tcClichnXmlfile", tcClichnXmlfile);
            // This assignment satisfies the out contract. It must stay on every path that returns
            // normally, or the method will not compile.
            tcClientcodeFiletoimport = ldclasslibrary.Ld_Output<string>(loResult, "tcClientcodeFiletoimport");
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Forwards the client filter, date, printing and selection flags, the contract number
        /// range and the per-segment client filters. tnStartcontractno and tnEndcontractno are
        /// doubles and go through without ordering checks, so a start of 500 with an end of 100
        /// reaches the procedure as 500 and 100.
        /// </summary>
        public DataTable Contclifilter(ldclasslibrary loLdcommon, string tcClientfilter,
            DateTime tdTransactiondate, int tnPrintbouncedcontract, int tnOnlyfailures, int tnAnglselection,
            int tnEntirecontract, double tnStartcontractno, double tnEndcontractno,
            string tcContractselfilter, int tnIgnoresubbroker, int tnIgnoreeconfirm, int tnIgnoreFamily,
            string tcCashClientFilter, string tcFutureClientFilter, string tcDigitalClientFilter,
            string tcNameFilter)
        {
            // Every argument has its own key. Adding a parameter to this method means adding a
            // matching pair here, or the procedure never sees the new value.
            DataSet loResult = loLdcommon.Ld_Procedure("Contclifilter", new string[0],
                "tcClientfilter", tcClientfilter, "tdTransactiondate", tdTransactiondate,
                "tnPrintbouncedcontract", tnPrintbouncedcontract, "tnOnlyfailures", tnOnlyfailures,
                "tnAnglselection", tnAnglselection, "tnEntirecontract", tnEntirecontract,
                "tnStartcontractno", tnStartcontractno, "tnEndcontractno", tnEndcontractno,
                "tcContractselfilter", tcContractselfilter, "tnIgnoresubbroker", tnIgnoresubbroker,
                "tnIgnoreeconfirm", tnIgnoreeconfirm, "tnIgnoreFamily", tnIgnoreFamily,
                "tcCashClientFilter", tcCashClientFilter, "tcFutureClientFilter", tcFutureClientFilter,
                "tcDigitalClientFilter", tcDigitalClientFilter, "tcNameFilter", tcNameFilter);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// The last two parameters are optional and default to 0. Because their pairs are always in
        /// the list, a caller who leaves them out still sends tnOnlyQrcodeclients = 0 and
        /// tnOnlycommodityclients = 0 rather than omitting the keys.
        /// </summary>
        public DataTable Contdigitalclifilter(DateTime tdTransactiondate, ldclasslibrary loLdcommon,
            int tnAngleselection, int tnDatasessionid, string tcClientfilter, string tcClientnamefilter,
            string tcDigitalprovider, string tcFilepath, int tnPrintonlybounced, int tnPrintonlyFailures,
            ldclasslibrary loLdcommon2, string tcCashsettlementfilter, string tcFosettlementfilter,
            int tnIgnoreeconfirm, int tnIgnoreFamily, int tnMergecontract, int tnEntirecontract,
            double tnStartcontractno, double tnEndcontractno, string tcContractselfilter,
            int tnIgnoresubbroker, string tcContcutoff, string tcSelsubtype, int tnGlobalcontract,
            int tnIgnoreinstitution, int tnSegment, int tnOnlyQrcodeclients = 0,
            int tnOnlycommodityclients = 0)
        {
            // The pair order follows the method signature rather than any order the procedure
            // needs, since each value travels with its own name.
            DataSet loResult = loLdcommon.Ld_Procedure("Contdigitalclifilter", new string[0],
                "tdTransactiondate", tdTransactiondate, "tnAngleselection", tnAngleselection,
                "tnDatasessionid", tnDatasessionid, "tcClientfilter", tcClientfilter,
                "tcClientnamefilter", tcClientnamefilter, "tcDigitalprovider", tcDigitalprovider,
                "tcFilepath", tcFilepath, "tnPrintonlybounced", tnPrintonlybounced,
                "tnPrintonlyFailures", tnPrintonlyFailures, "tcCashsettlementfilter", tcCashsettlementfilter,
                "tcFosettlementfilter", tcFosettlementfilter, "tnIgnoreeconfirm", tnIgnoreeconfirm,
                "tnIgnoreFamily", tnIgnoreFamily, "tnMergecontract", tnMergecontract,
                "tnEntirecontract", tnEntirecontract, "tnStartcontractno", tnStartcontractno,
                "tnEndcontractno", tnEndcontractno, "tcContractselfilter", tcContractselfilter,
                "tnIgnoresubbroker", tnIgnoresubbroker, "tcContcutoff", tcContcutoff,
                "tcSelsubtype", tcSelsubtype, "tnGlobalcontract", tnGlobalcontract,
                "tnIgnoreinstitution", tnIgnoreinstitution, "tnSegment", tnSegment,
                "tnOnlyQrcodeclients", tnOnlyQrcodeclients, "tnOnlycommodityclients", tnOnlycommodityclients);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Sends three settlement filters, the client filter and two annexure strings. The two
        /// strings go as separate keys, tcContractAnnexureStr and tcContractAnnexureStr1, and are
        /// never joined here.
        /// </summary>
        public DataTable ContractAnnexure(ldclasslibrary loLdcommon, string tcCashsettlementfilter,
            string tcFosettlementfilter, string tcSettlementfilter, string tcClientfilter,
            string tcContractAnnexureStr, string tcContractAnnexureStr1)
        {
            // No output parameters, so the only result is the table the procedure returns.
            DataSet loResult = loLdcommon.Ld_Procedure("ContractAnnexure", new string[0],
                "tcCashsettlementfilter", tcCashsettlementfilter,
                "tcFosettlementfilter", tcFosettlementfilter, "tcSettlementfilter", tcSettlementfilter,
                "tcClientfilter", tcClientfilter, "tcContractAnnexureStr", tcContractAnnexureStr,
                "tcContractAnnexureStr1", tcContractAnnexureStr1);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Passes the date range as two keys. No check that tdStartdate is on or before tdEnddate
        /// is made here, so a reversed range goes to the procedure as given.
        /// </summary>
        public DataTable Contractcancellation(ldclasslibrary loLdcommon, DateTime tdStartdate,
            DateTime tdEnddate)
        {
            // Only the procedure name separates this call from Contractregister below; both send
            // the same two date keys.
            DataSet loResult = loLdcommon.Ld_Procedure("Contractcancellation", new string[0],
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Same date-range shape as Contractcancellation, sent to the Contractregister procedure
        /// instead.
        /// </summary>
        public DataTable Contractregister(ldclasslibrary loLdcommon, DateTime tdStartdate, DateTime tdEnddate)
        {
            // The two dates travel under fixed keys, so swapping the arguments at a call site
            // silently swaps the range.
            DataSet loResult = loLdcommon.Ld_Procedure("Contractregister", new string[0],
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// tcClientcodeFiletoimport is a ref parameter here, unlike the out form in
        /// Clientcodechangeexport. The caller must assign it first, its value is sent in, and it is
        /// then overwritten with the procedure's answer.
        /// </summary>
        public DataTable Cpdeals(int tnDatasessionid, string tcExchangecode, string tcBooktypecode,
            int tnSettlement, ldclasslibrary loLdcommon, DateTime tdTransactiondate, string tcTradefile,
            int tnTerminalfile, string tcBooktype, string tcExchangeOperation, string tcOddlotbooktypecode,
            string tcOddlotBooktype, int tnOddlotSettlement, ldclasslibrary loLdcommon2,
            ldclasslibrary loLdcommon3, string tcFilepath, ref string tcClientcodeFiletoimport)
        {
            // The array marks tcClientcodeFiletoimport for reading back, and its pair at the end
            // carries the caller's current value as input.
            DataSet loResult = loLdcommon.Ld_Procedure("Cpdeals", new string[] { "tcClientcodeFiletoimport" },
                "tnDatasessionid", tnDatasessionid, "tcExchangecode", tcExchangecode,
                "tcBooktypecode", tcBooktypecode, "tnSettlement", tnSettlement,
                "tdTransactiondate", tdTransactiondate, "tcTradefile", tcTradefile,
                "tnTerminalfile", tnTerminalfile, "tcBooktype", tcBooktype,
                "tcExchangeOperation", tcExchangeOperation, "tcOddlotbooktypecode", tcOddlotbooktypecode,
                "tcOddlotBooktype", tcOddlotBooktype, "tnOddlotSettlement", tnOddlotSettlement,
                "tcFilepath", tcFilepath, "tcClientcodeFiletoimport", tcClientcodeFiletoimport);
            // Replaces the caller's file name with the returned one. If the procedure hands back
            // nothing, the caller's earlier value is lost to whatever Ld_Output yields.
            tcClientcodeFiletoimport = ldclasslibrary.Ld_Output<string>(loResult, "tcClientcodeFiletoimport");
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Sends the two client filters, the date and the transaction type. It reads back nothing
        /// but the first result table.
        /// </summary>
        public DataTable Custmarkupsum(ldclasslibrary loLdcommon, string tcClientfilter,
            DateTime tdTransactiondate, string tcCashclientfilter, string tcTrantype)
        {
            // The keys here are tcClientfilter and tcCashclientfilter, in that casing, and must
            // match what the procedure expects exactly as written.
            DataSet loResult = loLdcommon.Ld_Procedure("Custmarkupsum", new string[0],
                "tcClientfilter", tcClientfilter, "tdTransactiondate", tdTransactiondate,
                "tcCashclientfilter", tcCashclientfilter, "tcTrantype", tcTrantype);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Only eight pairs are built: session id, exchange, book type code, settlement, date,
        /// trade file, book type and operation. The result is the copied first table.
        /// </summary>
        public DataTable FoTradeconfirmation(int tnDatasessionid, string tcExchangecode,
            string tcBooktypecode, int tnSettlement, ldclasslibrary loLdcommon, DateTime tdTransactiondate,
            string tcTradefile, string tcBooktype, string tcExchangeOperation, ldclasslibrary loLdcommon2,
            ldclasslibrary loLdcommon3)
        {
            // No output parameters are listed, so the trade file name is input only and is never
            // read back.
            DataSet loResult = loLdcommon.Ld_Procedure("FoTradeconfirmation", new string[0],
                "tnDatasessionid", tnDatasessionid, "tcExchangecode", tcExchangecode,
                "tcBooktypecode", tcBooktypecode, "tnSettlement", tnSettlement,
                "tdTransactiondate", tdTransactiondate, "tcTradefile", tcTradefile, "tcBooktype", tcBooktype,
                "tcExchangeOperation", tcExchangeOperation);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Returns the whole DataSet rather than a copied table, so every table the procedure
        /// produces reaches the caller, who then owns and disposes it.
        /// </summary>
        public DataSet Mergecontract(ldclasslibrary loLdcommon, string tcCashsettlementfilter,
            string tcFosettlementfilter, string tcSettlementfilter, string tcLedgerfilter,
            string tcDigitalfilter, string tcContractFilter, string tcBillChargesFilter,
            string tcClientfilter, string tcExchangefilter, DateTime tdTransactiondate,
            int tnPrintbouncedcontract, int tnOnlyfailures, int tnAnglselection, bool tlContbillcombine,
            string tcExchangeOperation, string tcScripfilter, int tnSortorder, int tnEntirecontract,
            double tnStartcontractno, double tnEndcontractno, int tnIgnoresubbroker, int tnIgnoreeconfirm,
            int tnIgnoreFamily, string tcCliinstfilter, ldclasslibrary loLdcommon2, string tcContcutoff,
            int tnIgnoreinstitution, string tcStartClientCode, string tcEndClientCode,
            string tcSettlementfilter2, string tcSettlementfilter3, bool tlTblasttradedt,
            int tnGlobalcontract, string tcDeliverystatus, int tnPrintatHo)
        {
            // Among the pairs are three settlement filters (tcSettlementfilter,
            // tcSettlementfilter2, tcSettlementfilter3) and a client-code range from
            // tcStartClientCode to tcEndClientCode. Each goes under its own key and none is
            // checked or combined here.
            DataSet loResult = loLdcommon.Ld_Procedure("Mergecontract", new string[0],
                "tcCashsettlementfilter", tcCashsettlementfilter,
                "tcFosettlementfilter", tcFosettlementfilter, "tcSettlementfilter", tcSettlementfilter,
                "tcLedgerfilter", tcLedgerfilter, "tcDigitalfilter", tcDigitalfilter,
                "tcContractFilter", tcContractFilter, "tcBillChargesFilter", tcBillChargesFilter,
                "tcClientfilter", tcClientfilter, "tcExchangefilter", tcExchangefilter,
                "tdTransactiondate", tdTransactiondate, "tnPrintbouncedcontract", tnPrintbouncedcontract,
                "tnOnlyfailures", tnOnlyfailures, "tnAnglselection", tnAnglselection,
                "tlContbillcombine", tlContbillcombine, "tcExchangeOperation", tcExchangeOperation,
                "tcScripfilter", tcScripfilter, "tnSortorder", tnSortorder,
                "tnEntirecontract", tnEntirecontract, "tnStartcontractno", tnStartcontractno,
                "tnEndcontractno", tnEndcontractno, "tnIgnoresubbroker", tnIgnoresubbroker,
                "tnIgnoreeconfirm", tnIgnoreeconfirm, "tnIgnoreFamily", tnIgnoreFamily,
                "tcCliinstfilter", tcCliinstfilter, "tcContcutoff", tcContcutoff,
                "tnIgnoreinstitution", tnIgnoreinstitution, "tcStartClientCode", tcStartClientCode,
                "tcEndClientCode", tcEndClientCode, "tcSettlementfilter2", tcSettlementfilter2,
                "tcSettlementfilter3", tcSettlementfilter3, "tlTblasttradedt", tlTblasttradedt,
                "tnGlobalcontract", tnGlobalcontract, "tcDeliverystatus", tcDeliverystatus,
                "tnPrintatHo", tnPrintatHo);
            // No copy is made: the caller gets the very DataSet Ld_Procedure returned.
            return loResult;
        }

        /// <summary>
        /// Sends everything Mergecontract sends, plus extra keys starting at tcBuysellindicator.
        /// From tnExcludeGstclients on, the parameters are optional: integers default to 0, strings
        /// to "", the bool to false and both dates to default(DateTime), which is
        /// DateTime.MinValue. Those defaults are always sent, because their pairs are always in the
        /// list.
        /// </summary>
        public DataSet Mergecontract_gst(ldclasslibrary loLdcommon, string tcCashsettlementfilter,
            string tcFosettlementfilter, string tcSettlementfilter, string tcLedgerfilter,
            string tcDigitalfilter, string tcContractFilter, string tcBillChargesFilter,
            string tcClientfilter, string tcExchangefilter, DateTime tdTransactiondate,
            int tnPrintbouncedcontract, int tnOnlyfailures, int tnAnglselection, bool tlContbillcombine,
            string tcExchangeOperation, string tcScripfilter, int tnSortorder, int tnEntirecontract,
            double tnStartcontractno, double tnEndcontractno, int tnIgnoresubbroker, int tnIgnoreeconfirm,
            int tnIgnoreFamily, string tcCliinstfilter, ldclasslibrary loLdcommon2, string tcContcutoff,
            int tnIgnoreinstitution, string tcStartClientCode, string tcEndClientCode,
            string tcSettlementfilter2, string tcSettlementfilter3, bool tlTblasttradedt,
            int tnGlobalcontract, string tcDeliverystatus, int tnPrintatHo, string tcBuysellindicator,
            int tnSegment, int tnEnableclearcorp, int tnExcludeGstclients = 0, int tnOnlyQrcodeclients = 0,
            string tcSelsubtype = "", bool tlYearendcontract = false,
            DateTime tdStartdate = default(DateTime), DateTime tdEnddate = default(DateTime),
            int tnClubbedmastersettings = 0, string tcStartclientname = "", string tcEndclientname = "",
            int tnFastMethode = 0, int tnClearingmethod = 0, int tnPrintsummary = 0)
        {
            // This list sends tnClearingmethod. The _fast variant below does not send it, and
            // sends tnOnlycommodityclients instead.
            DataSet loResult = loLdcommon.Ld_Procedure("Mergecontract_gst", new string[0],
                "tcCashsettlementfilter", tcCashsettlementfilter,
                "tcFosettlementfilter", tcFosettlementfilter, "tcSettlementfilter", tcSettlementfilter,
                "tcLedgerfilter", tcLedgerfilter, "tcDigitalfilter", tcDigitalfilter,
                "tcContractFilter", tcContractFilter, "tcBillChargesFilter", tcBillChargesFilter,
                "tcClientfilter", tcClientfilter, "tcExchangefilter", tcExchangefilter,
                "tdTransactiondate", tdTransactiondate, "tnPrintbouncedcontract", tnPrintbouncedcontract,
                "tnOnlyfailures", tnOnlyfailures, "tnAnglselection", tnAnglselection,
                "tlContbillcombine", tlContbillcombine, "tcExchangeOperation", tcExchangeOperation,
                "tcScripfilter", tcScripfilter, "tnSortorder", tnSortorder,
                "tnEntirecontract", tnEntirecontract, "tnStartcontractno", tnStartcontractno,
                "tnEndcontractno", tnEndcontractno, "tnIgnoresubbroker", tnIgnoresubbroker,
                "tnIgnoreeconfirm", tnIgnoreeconfirm, "tnIgnoreFamily", tnIgnoreFamily,
                "tcCliinstfilter", tcCliinstfilter, "tcContcutoff", tcContcutoff,
                "tnIgnoreinstitution", tnIgnoreinstitution, "tcStartClientCode", tcStartClientCode,
                "tcEndClientCode", tcEndClientCode, "tcSettlementfilter2", tcSettlementfilter2,
                "tcSettlementfilter3", tcSettlementfilter3, "tlTblasttradedt", tlTblasttradedt,
                "tnGlobalcontract", tnGlobalcontract, "tcDeliverystatus", tcDeliverystatus,
                "tnPrintatHo", tnPrintatHo, "tcBuysellindicator", tcBuysellindicator, "tnSegment", tnSegment,
                "tnEnableclearcorp", tnEnableclearcorp, "tnExcludeGstclients", tnExcludeGstclients,
                "tnOnlyQrcodeclients", tnOnlyQrcodeclients, "tcSelsubtype", tcSelsubtype,
                "tlYearendcontract", tlYearendcontract, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tnClubbedmastersettings", tnClubbedmastersettings, "tcStartclientname", tcStartclientname,
                "tcEndclientname", tcEndclientname, "tnFastMethode", tnFastMethode,
                "tnClearingmethod", tnClearingmethod, "tnPrintsummary", tnPrintsummary);
            // As in Mergecontract, the whole DataSet goes back to the caller with all its tables.
            return loResult;
        }

        /// <summary>
        /// Every parameter is required here; none of the defaults of Mergecontract_gst apply, so
        /// callers must pass each date and flag explicitly. The pairs match Mergecontract_gst
        /// except that tnClearingmethod is absent and tnOnlycommodityclients is added at the end.
        /// </summary>
        public DataSet Mergecontract_gst_fast(ldclasslibrary loLdcommon, string tcCashsettlementfilter,
            string tcFosettlementfilter, string tcSettlementfilter, string tcLedgerfilter,
            string tcDigitalfilter, string tcContractFilter, string tcBillChargesFilter,
            string tcClientfilter, string tcExchangefilter, DateTime tdTransactiondate,
            int tnPrintbouncedcontract, int tnOnlyfailures, int tnAnglselection, bool tlContbillcombine,
            string tcExchangeOperation, string tcScripfilter, int tnSortorder, int tnEntirecontract,
            double tnStartcontractno, double tnEndcontractno, int tnIgnoresubbroker, int tnIgnoreeconfirm,
            int tnIgnoreFamily, string tcCliinstfilter, ldclasslibrary loLdcommon2, string tcContcutoff,
            int tnIgnoreinstitution, string tcStartClientCode, string tcEndClientCode,
            string tcSettlementfilter2, string tcSettlementfilter3, bool tlTblasttradedt,
            int tnGlobalcontract, string tcDeliverystatus, int tnPrintatHo, string tcBuysellindicator,
            int tnSegment, int tnEnableclearcorp, int tnExcludeGstclients, int tnOnlyQrcodeclients,
            string tcSelsubtype, bool tlYearendcontract, DateTime tdStartdate, DateTime tdEnddate,
            int tnClubbedmastersettings, string tcStartclientname, string tcEndclientname, int tnFastMethode,
            int tnPrintsummary, int tnOnlycommodityclients)
        {
            // The procedure name is the only thing that routes this call to a separate procedure;
            // the argument list is otherwise built the same way as in the _gst variant.
            DataSet loResult = loLdcommon.Ld_Procedure("Mergecontract_gst_fast", new string[0],
                "tcCashsettlementfilter", tcCashsettlementfilter,
                "tcFosettlementfilter", tcFosettlementfilter, "tcSettlementfilter", tcSettlementfilter,
                "tcLedgerfilter", tcLedgerfilter, "tcDigitalfilter", tcDigitalfilter,
                "tcContractFilter", tcContractFilter, "tcBillChargesFilter", tcBillChargesFilter,
                "tcClientfilter", tcClientfilter, "tcExchangefilter", tcExchangefilter,
                "tdTransactiondate", tdTransactiondate, "tnPrintbouncedcontract", tnPrintbouncedcontract,
                "tnOnlyfailures", tnOnlyfailures, "tnAnglselection", tnAnglselection,
                "tlContbillcombine", tlContbillcombine, "tcExchangeOperation", tcExchangeOperation,
                "tcScripfilter", tcScripfilter, "tnSortorder", tnSortorder,
                "tnEntirecontract", tnEntirecontract, "tnStartcontractno", tnStartcontractno,
                "tnEndcontractno", tnEndcontractno, "tnIgnoresubbroker", tnIgnoresubbroker,
                "tnIgnoreeconfirm", tnIgnoreeconfirm, "tnIgnoreFamily", tnIgnoreFamily,
                "tcCliinstfilter", tcCliinstfilter, "tcContcutoff", tcContcutoff,
                "tnIgnoreinstitution", tnIgnoreinstitution, "tcStartClientCode", tcStartClientCode,
                "tcEndClientCode", tcEndClientCode, "tcSettlementfilter2", tcSettlementfilter2,
                "tcSettlementfilter3", tcSettlementfilter3, "tlTblasttradedt", tlTblasttradedt,
                "tnGlobalcontract", tnGlobalcontract, "tcDeliverystatus", tcDeliverystatus,
                "tnPrintatHo", tnPrintatHo, "tcBuysellindicator", tcBuysellindicator, "tnSegment", tnSegment,
                "tnEnableclearcorp", tnEnableclearcorp, "tnExcludeGstclients", tnExcludeGstclients,
                "tnOnlyQrcodeclients", tnOnlyQrcodeclients, "tcSelsubtype", tcSelsubtype,
                "tlYearendcontract", tlYearendcontract, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tnClubbedmastersettings", tnClubbedmastersettings, "tcStartclientname", tcStartclientname,
                "tcEndclientname", tcEndclientname, "tnFastMethode", tnFastMethode,
                "tnPrintsummary", tnPrintsummary, "tnOnlycommodityclients", tnOnlycommodityclients);
            return loResult;
        }

        /// <summary>
        /// Same shape as Cpdeals: the same parameters and the same ref handling of
        /// tcClientcodeFiletoimport, sent to the Otrdeals procedure instead.
        /// </summary>
        public DataTable Otrdeals(int tnDatasessionid, string tcExchangecode, string tcBooktypecode,
            int tnSettlement, ldclasslibrary loLdcommon, DateTime tdTransactiondate, string tcTradefile,
            int tnTerminalfile, string tcBooktype, string tcExchangeOperation, string tcOddlotbooktypecode,
            string tcOddlotBooktype, int tnOddlotSettlement, ldclasslibrary loLdcommon2,
            ldclasslibrary loLdcommon3, string tcFilepath, ref string tcClientcodeFiletoimport)
        {
            // The array entry and the matching pair at the end together send the caller's file
            // name in and mark it for reading back.
            DataSet loResult = loLdcommon.Ld_Procedure("Otrdeals",
                new string[] { "tcClientcodeFiletoimport" }, "tnDatasessionid", tnDatasessionid,
                "tcExchangecode", tcExchangecode, "tcBooktypecode", tcBooktypecode,
                "tnSettlement", tnSettlement, "tdTransactiondate", tdTransactiondate,
                "tcTradefile", tcTradefile, "tnTerminalfile", tnTerminalfile, "tcBooktype", tcBooktype,
                "tcExchangeOperation", tcExchangeOperation, "tcOddlotbooktypecode", tcOddlotbooktypecode,
                "tcOddlotBooktype", tcOddlotBooktype, "tnOddlotSettlement", tnOddlotSettlement,
                "tcFilepath", tcFilepath, "tcClientcodeFiletoimport", tcClientcodeFiletoimport);
            // Overwrites the caller's variable with the returned name before the table is copied.
            // A change to Cpdeals' handling should usually be mirrored here.
            tcClientcodeFiletoimport = ldclasslibrary.Ld_Output<string>(loResult, "tcClientcodeFiletoimport");
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Returns nothing: the DataSet Ld_Procedure returns is discarded, so any rows or output
        /// values the procedure produces are lost. tnSettlement is a string in this method and goes
        /// to the procedure as text, not as the int used by the other methods.
        /// </summary>
        public void UpdateCustmakupsum(ldclasslibrary loLdcommon, string tcExchange, string tcBooktype,
            string tnSettlement, DateTime tdTrandate, string tcSaudaType, string tcXmlFilename,
            string tcClientfilter, string tcTcscripfilter, int tnClearingexchange)
        {
            // Results are thrown away, so a caller learns of failure only if Ld_Procedure throws.
            loLdcommon.Ld_Procedure("UpdateCustmakupsum", new string[0], "tcExchange", tcExchange,
                "tcBooktype", tcBooktype, "tnSettlement", tnSettlement, "tdTrandate", tdTrandate,
                "tcSaudaType", tcSaudaType, "tcXmlFilename", tcXmlFilename, "tcClientfilter", tcClientfilter,
                "tcTcscripfilter", tcTcscripfilter, "tnClearingexchange", tnClearingexchange);
        }

        /// <summary>
        /// Sends the date, transaction type and XML file name. The answer is reduced to a single
        /// string by ldclasslibrary.Ld_Firstvalue instead of being returned as a table.
        /// </summary>
        public string UpdateCustmarkunmark(ldclasslibrary loLdcommon, DateTime tdValue, string tcTrantype,
            string tcXmlFileName)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("UpdateCustmarkunmark", new string[0],
                "tdValue", tdValue, "tcTrantype", tcTrantype, "tcXmlFileName", tcXmlFileName);
            // Ld_Firstvalue works on the whole DataSet, so what it picks out depends on what the
            // procedure returns first.
            return ldclasslibrary.Ld_Firstvalue(loResult);
        }

        /// <summary>
        /// Sends the exchange, book type and settlement of a single segment plus the same printing,
        /// sorting, contract-range and client-range flags as the merge calls. The whole DataSet
        /// goes back to the caller.
        /// </summary>
        public DataSet cashcontract(ldclasslibrary loLdcommon, string tcExchangecode, string tcBooktypecode,
            int tnSettlement, string tcClientfilter, DateTime tdTransactiondate, int tnPrintbouncedcontract,
            int tnOnlyfailures, int tnAnglselection, bool tlContbillcombine, string tcExchangeOperation,
            string tcScripfilter, int tnSortorder, int tnEntirecontract, double tnStartcontractno,
            double tnEndcontractno, int tnIgnoresubbroker, int tnIgnoreeconfirm, int tnIgnoreFamily,
            string tcCliinstfilter, ldclasslibrary loLdcommon2, string tcStartClientCode,
            string tcEndClientCode)
        {
            // Unlike Mergecontract there are no separate cash and derivative settlement filters
            // here; tcExchangecode, tcBooktypecode and tnSettlement are sent directly.
            DataSet loResult = loLdcommon.Ld_Procedure("cashcontract", new string[0],
                "tcExchangecode", tcExchangecode, "tcBooktypecode", tcBooktypecode,
                "tnSettlement", tnSettlement, "tcClientfilter", tcClientfilter,
                "tdTransactiondate", tdTransactiondate, "tnPrintbouncedcontract", tnPrintbouncedcontract,
                "tnOnlyfailures", tnOnlyfailures, "tnAnglselection", tnAnglselection,
                "tlContbillcombine", tlContbillcombine, "tcExchangeOperation", tcExchangeOperation,
                "tcScripfilter", tcScripfilter, "tnSortorder", tnSortorder,
                "tnEntirecontract", tnEntirecontract, "tnStartcontractno", tnStartcontractno,
                "tnEndcontractno", tnEndcontractno, "tnIgnoresubbroker", tnIgnoresubbroker,
                "tnIgnoreeconfirm", tnIgnoreeconfirm, "tnIgnoreFamily", tnIgnoreFamily,
                "tcCliinstfilter", tcCliinstfilter, "tcStartClientCode", tcStartClientCode,
                "tcEndClientCode", tcEndClientCode);
            return loResult;
        }

        /// <summary>
        /// tnChargetype, tnSpecialvallan and tnActiveclients are strings despite their prefixes and
        /// go to the procedure as text. tcOutputfile is sent in and then replaced with the
        /// procedure's answer.
        /// </summary>
        public DataTable contractcharges(DateTime tdStartdate, DateTime tdEnddate, ldclasslibrary loLdcommon,
            int tnBrnchCode, string tnChargetype, string tcDownloadPath, string tcSeriescode,
            string tcSeriestag, string tcExchcode, string tcNarrationline1, string tcNarrationline2,
            string tcNarrationline3, string tcNarrationline4, string tcSpecialjv, string tcOffsetaccount,
            DateTime tdJournaldate, string tcSpecialbooktypecode, string tnSpecialvallan,
            ref string tcOutputfile, string tnActiveclients, string tcCgstoffsetaccount,
            string tcSgstoffsetaccount, string tcIgstoffsetaccount, string tcUgstoffsetaccount,
            string tcDematfilter, string tcServicestate)
        {
            // The four narration lines and the four tax offset accounts each travel under their
            // own key, so adding one more of either means adding a parameter and a matching pair.
            DataSet loResult = loLdcommon.Ld_Procedure("contractcharges", new string[] { "tcOutputfile" },
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnBrnchCode", tnBrnchCode,
                "tnChargetype", tnChargetype, "tcDownloadPath", tcDownloadPath, "tcSeriescode", tcSeriescode,
                "tcSeriestag", tcSeriestag, "tcExchcode", tcExchcode, "tcNarrationline1", tcNarrationline1,
                "tcNarrationline2", tcNarrationline2, "tcNarrationline3", tcNarrationline3,
                "tcNarrationline4", tcNarrationline4, "tcSpecialjv", tcSpecialjv,
                "tcOffsetaccount", tcOffsetaccount, "tdJournaldate", tdJournaldate,
                "tcSpecialbooktypecode", tcSpecialbooktypecode, "tnSpecialvallan", tnSpecialvallan,
                "tcOutputfile", tcOutputfile, "tnActiveclients", tnActiveclients,
                "tcCgstoffsetaccount", tcCgstoffsetaccount, "tcSgstoffsetaccount", tcSgstoffsetaccount,
                "tcIgstoffsetaccount", tcIgstoffsetaccount, "tcUgstoffsetaccount", tcUgstoffsetaccount,
                "tcDematfilter", tcDematfilter, "tcServicestate", tcServicestate);
            // Takes the output file name from the result before the table is copied. The caller's
            // tcOutputfile is overwritten even if the returned value is empty.
            tcOutputfile = ldclasslibrary.Ld_Output<string>(loResult, "tcOutputfile");
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Same flags as cashcontract but without tcCliinstfilter, sent to the derivativescontract
        /// procedure. The full DataSet goes back to the caller.
        /// </summary>
        public DataSet derivativescontract(ldclasslibrary loLdcommon, string tcExchangecode,
            string tcBooktypecode, int tnSettlement, string tcClientfilter, DateTime tdTransactiondate,
            int tnPrintbouncedcontract, int tnOnlyfailures, int tnAnglselection, bool tlContbillcombine,
            string tcExchangeOperation, string tcScripfilter, int tnSortorder, int tnEntirecontract,
            double tnStartcontractno, double tnEndcontractno, int tnIgnoresubbroker, int tnIgnoreeconfirm,
            int tnIgnoreFamily, ldclasslibrary loLdcommon2, string tcStartClientCode, string tcEndClientCode)
        {
            // The pairs end with the client-code range. The date, the contract number range and
            // the other flags pass through without checks in this method.
            DataSet loResult = loLdcommon.Ld_Procedure("derivativescontract", new string[0],
                "tcExchangecode", tcExchangecode, "tcBooktypecode", tcBooktypecode,
                "tnSettlement", tnSettlement, "tcClientfilter", tcClientfilter,
                "tdTransactiondate", tdTransactiondate, "tnPrintbouncedcontract", tnPrintbouncedcontract,
                "tnOnlyfailures", tnOnlyfailures, "tnAnglselection", tnAnglselection,
                "tlContbillcombine", tlContbillcombine, "tcExchangeOperation", tcExchangeOperation,
                "tcScripfilter", tcScripfilter, "tnSortorder", tnSortorder,
                "tnEntirecontract", tnEntirecontract, "tnStartcontractno", tnStartcontractno,
                "tnEndcontractno", tnEndcontractno, "tnIgnoresubbroker", tnIgnoresubbroker,
                "tnIgnoreeconfirm", tnIgnoreeconfirm, "tnIgnoreFamily", tnIgnoreFamily,
                "tcStartClientCode", tcStartClientCode, "tcEndClientCode", tcEndClientCode);
            return loResult;
        }

        /// <summary>
        /// Sends two dates under tdValue and tdValue2 together with the settlement, transaction,
        /// client, scrip and selection values. No ordering of the two dates is checked here.
        /// </summary>
        public DataTable getCustmarkup(ldclasslibrary loLdcommon, DateTime tdValue, DateTime tdValue2,
            string tcCashsettlementfilter, string tcFosettlementfilter, string tcTrantype,
            string tcClientCode, string tcScripCode, int tnAngleselection)
        {
            // No output parameters are listed, so everything comes back through the result table.
            DataSet loResult = loLdcommon.Ld_Procedure("getCustmarkup", new string[0], "tdValue", tdValue,
                "tdValue2", tdValue2, "tcCashsettlementfilter", tcCashsettlementfilter,
                "tcFosettlementfilter", tcFosettlementfilter, "tcTrantype", tcTrantype,
                "tcClientCode", tcClientCode, "tcScripCode", tcScripCode, "tnAngleselection", tnAngleselection);
            // Copies the first table so the caller's table does not depend on loResult. A result
            // with no tables makes Tables[0] throw IndexOutOfRangeException.
            return loResult.Tables[0].Copy();
        }
    }
}
