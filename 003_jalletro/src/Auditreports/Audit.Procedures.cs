/*
 * Wraps a set of audit reports as pass-through calls on the session object ldclasslibrary. Each
 * public method makes exactly one Ld_Procedure call: first a fixed procedure name, then an empty
 * string array, then alternating parameter-name strings and values taken straight from the
 * method's own arguments. None of these methods validates, converts or reorders its inputs, and
 * none reads or writes instance state, so they can be called in any order given a usable session.
 * Methods typed DataTable copy out the first table of the result, while methods typed DataSet hand
 * back the whole result untouched.
 */
using System;
using System.Data;
using Ldcommon;

namespace Auditreports
{
    /// <summary>
    /// The Audit jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class Audit : IDisposable
    {
        /// <summary>
        /// Releases nothing itself; it only tells the runtime not to run a finalizer for this
        /// instance, so a using block around an Audit has no effect beyond that.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The two DateTime parameters sit side by side and are bound by position, so a caller that
        /// swaps start and end still compiles; the session comes last here, unlike the methods that
        /// take it first.
        /// </summary>
        public DataTable AuditBranch(DateTime tdStartdate, DateTime tdEnddate, int tnSelectioncriteria,
            string tcOperator, ldclasslibrary loLdcommon)
        {
            // Each name string is immediately followed by its value, so adding a parameter means
            // inserting both, name first, at the same place in the list; values go out as typed
            // (DateTime, int, string) with no conversion here.
            DataSet loResult = loLdcommon.Ld_Procedure("AuditBranch", new string[0],
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tnSelectioncriteria", tnSelectioncriteria, "tcOperator", tcOperator);
            // Only the first table is used, and any later tables the procedure returns are
            // dropped. Copy builds a new table with the same schema and rows that is not owned by
            // loResult, so the caller can add it to another DataSet. If the result has no tables,
            // Tables[0] throws instead of returning an empty table, and a null result throws
            // NullReferenceException.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Takes no filter at all: only the procedure name and the empty array are passed, so every
        /// call asks the procedure the same question.
        /// </summary>
        public DataTable AuditBranchmismatch(ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("AuditBranchmismatch", new string[0]);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// tnAcctorOperator and tcAccountcode are passed through unchanged under those exact names;
        /// their meaning is settled by the procedure, not here.
        /// </summary>
        public DataTable AuditJobbing(DateTime tdAuditstartdate, DateTime tdAuditenddate,
            int tnAcctorOperator, string tcAccountcode, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("AuditJobbing", new string[0],
                "tdAuditstartdate", tdAuditstartdate, "tdAuditenddate", tdAuditenddate,
                "tnAcctorOperator", tnAcctorOperator, "tcAccountcode", tcAccountcode);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// The session is the first parameter here, although AuditBranch takes it last, so call
        /// sites must follow each method's own order. tcOperator and tnEntireOperator go out as two
        /// separate pairs.
        /// </summary>
        public DataTable AuditReceiptRequest(ldclasslibrary loLdcommon, DateTime tdStartdate,
            DateTime tdEnddate, string tcOperator, int tnEntireOperator)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("AuditReceiptRequest", new string[0],
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tcOperator", tcOperator,
                "tnEntireOperator", tnEntireOperator);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Same shape as the other date-range reports, with only an operator string added to the
        /// two dates.
        /// </summary>
        public DataTable AuditUserLogon(DateTime tdAuditstartdate, DateTime tdAuditenddate, string tcOperator,
            ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("AuditUserLogon", new string[0],
                "tdAuditstartdate", tdAuditstartdate, "tdAuditenddate", tdAuditenddate,
                "tcOperator", tcOperator);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Sends only the two dates, so the procedure gets no account or operator filter from this
        /// method.
        /// </summary>
        public DataTable AuditUserModification(DateTime tdAuditstartdate, DateTime tdAuditenddate,
            ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("AuditUserModification", new string[0],
                "tdAuditstartdate", tdAuditstartdate, "tdAuditenddate", tdAuditenddate);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Returns the DataSet itself rather than a copied table, so every table the procedure
        /// produces reaches the caller, and the caller must pick tables by index.
        /// </summary>
        public DataSet getAuditAccEdit(ldclasslibrary loLdcommon, DateTime tdAuditstartdate,
            DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getAuditAccEdit", new string[0],
                "tdAuditstartdate", tdAuditstartdate, "tdAuditenddate", tdAuditenddate,
                "tnAcctorOperator", tnAcctorOperator, "tcAccountcode", tcAccountcode,
                "tnIgnoreacctopname", tnIgnoreacctopname);
            // No Copy here: the caller gets the very set Ld_Procedure returned, and a null result
            // passes through as null instead of throwing.
            return loResult;
        }

        public DataTable getAuditBenMaster(DateTime tdAuditstartdate, DateTime tdAuditenddate,
            string tcAccountcode, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getAuditBenMaster", new string[0],
                "tdAuditstartdate", tdAuditstartdate, "tdAuditenddate", tdAuditenddate,
                "tcAccountcode", tcAccountcode);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Takes the same five filters, in the same order, as getAuditAccEdit, but returns only a
        /// copy of the first table, so a second result table would be lost.
        /// </summary>
        public DataTable getAuditBillSum(ldclasslibrary loLdcommon, DateTime tdAuditstartdate,
            DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getAuditBillSum", new string[0],
                "tdAuditstartdate", tdAuditstartdate, "tdAuditenddate", tdAuditenddate,
                "tnAcctorOperator", tnAcctorOperator, "tcAccountcode", tcAccountcode,
                "tnIgnoreacctopname", tnIgnoreacctopname);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Four int parameters (tnOperator, tnIgnoreacctopname, tnAcctorOperator, tnVoucher) and
        /// four strings are bound by position, so misplacing one at a call site still compiles. The
        /// pairs below follow the parameter order exactly.
        /// </summary>
        public DataSet getAuditCashBank(ldclasslibrary loLdcommon, DateTime tdAuditstartdate,
            DateTime tdAuditenddate, int tnOperator, string tcAccountFilter, int tnIgnoreacctopname,
            int tnAcctorOperator, int tnVoucher, string tcVoucherFrom, string tcVoucherTo, string tcOperation)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getAuditCashBank", new string[0],
                "tdAuditstartdate", tdAuditstartdate, "tdAuditenddate", tdAuditenddate,
                "tnOperator", tnOperator, "tcAccountFilter", tcAccountFilter,
                "tnIgnoreacctopname", tnIgnoreacctopname, "tnAcctorOperator", tnAcctorOperator,
                "tnVoucher", tnVoucher, "tcVoucherFrom", tcVoucherFrom, "tcVoucherTo", tcVoucherTo,
                "tcOperation", tcOperation);
            return loResult;
        }

        /// <summary>
        /// Same five-filter shape as getAuditAccEdit, returning the whole DataSet.
        /// </summary>
        public DataSet getAuditClientDpAccounts(ldclasslibrary loLdcommon, DateTime tdAuditstartdate,
            DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getAuditClientDpAccounts", new string[0],
                "tdAuditstartdate", tdAuditstartdate, "tdAuditenddate", tdAuditenddate,
                "tnAcctorOperator", tnAcctorOperator, "tcAccountcode", tcAccountcode,
                "tnIgnoreacctopname", tnIgnoreacctopname);
            return loResult;
        }

        /// <summary>
        /// Adds tnCollType as a sixth pair after the common five; it goes last in both the
        /// signature and the pair list.
        /// </summary>
        public DataSet getAuditCollateralDtls(ldclasslibrary loLdcommon, DateTime tdAuditstartdate,
            DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname,
            int tnCollType)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getAuditCollateralDtls", new string[0],
                "tdAuditstartdate", tdAuditstartdate, "tdAuditenddate", tdAuditenddate,
                "tnAcctorOperator", tnAcctorOperator, "tcAccountcode", tcAccountcode,
                "tnIgnoreacctopname", tnIgnoreacctopname, "tnCollType", tnCollType);
            return loResult;
        }

        /// <summary>
        /// Takes the same four filters as getAuditDelivery and getAuditJobbingDevice, with the
        /// session last, and keeps only a copy of the first table.
        /// </summary>
        public DataTable getAuditDelBrokDevice(DateTime tdAuditstartdate, DateTime tdAuditenddate,
            int tnAcctorOperator, string tcAccountcode, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getAuditDelBrokDevice", new string[0],
                "tdAuditstartdate", tdAuditstartdate, "tdAuditenddate", tdAuditenddate,
                "tnAcctorOperator", tnAcctorOperator, "tcAccountcode", tcAccountcode);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// A result with no tables throws at Tables[0] instead of giving an empty table.
        /// </summary>
        public DataTable getAuditDelivery(DateTime tdAuditstartdate, DateTime tdAuditenddate,
            int tnAcctorOperator, string tcAccountcode, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getAuditDelivery", new string[0],
                "tdAuditstartdate", tdAuditstartdate, "tdAuditenddate", tdAuditenddate,
                "tnAcctorOperator", tnAcctorOperator, "tcAccountcode", tcAccountcode);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Matches getAuditTransaction value for value, but the name strings are spelled in lower
        /// case (tcExchangefilter, tnIgnoreacctopname), and they are sent exactly as written.
        /// </summary>
        public DataSet getAuditDemat(ldclasslibrary loLdcommon, DateTime tdAuditstartdate,
            DateTime tdAuditenddate, int tnOperator, string tcAccountFilter, int tnIgnoreacctopname,
            int tnAcctorOperator, string tcExchangefilter, string tcBooktypefilter, string tcSettlementfilter,
            string tcOperation)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getAuditDemat", new string[0],
                "tdAuditstartdate", tdAuditstartdate, "tdAuditenddate", tdAuditenddate,
                "tnOperator", tnOperator, "tcAccountFilter", tcAccountFilter,
                "tnIgnoreacctopname", tnIgnoreacctopname, "tnAcctorOperator", tnAcctorOperator,
                "tcExchangefilter", tcExchangefilter, "tcBooktypefilter", tcBooktypefilter,
                "tcSettlementfilter", tcSettlementfilter, "tcOperation", tcOperation);
            return loResult;
        }

        /// <summary>
        /// Five-filter shape returning the full DataSet, the same as getAuditAccEdit.
        /// </summary>
        public DataSet getAuditFatcaGuardianpoa(ldclasslibrary loLdcommon, DateTime tdAuditstartdate,
            DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getAuditFatcaGuardianpoa", new string[0],
                "tdAuditstartdate", tdAuditstartdate, "tdAuditenddate", tdAuditenddate,
                "tnAcctorOperator", tnAcctorOperator, "tcAccountcode", tcAccountcode,
                "tnIgnoreacctopname", tnIgnoreacctopname);
            return loResult;
        }

        /// <summary>
        /// Passes tnOperator rather than tnAcctorOperator and sends no tnIgnoreacctopname pair, so
        /// it does not share the common five-filter shape.
        /// </summary>
        public DataSet getAuditFirmBehaviour(ldclasslibrary loLdcommon, DateTime tdAuditstartdate,
            DateTime tdAuditenddate, int tnOperator, string tcAccountcode)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getAuditFirmBehaviour", new string[0],
                "tdAuditstartdate", tdAuditstartdate, "tdAuditenddate", tdAuditenddate,
                "tnOperator", tnOperator, "tcAccountcode", tcAccountcode);
            return loResult;
        }

        /// <summary>
        /// Five-filter shape returning the full DataSet.
        /// </summary>
        public DataSet getAuditFrontEndLimit(ldclasslibrary loLdcommon, DateTime tdAuditstartdate,
            DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getAuditFrontEndLimit", new string[0],
                "tdAuditstartdate", tdAuditstartdate, "tdAuditenddate", tdAuditenddate,
                "tnAcctorOperator", tnAcctorOperator, "tcAccountcode", tcAccountcode,
                "tnIgnoreacctopname", tnIgnoreacctopname);
            return loResult;
        }

        /// <summary>
        /// Filters only by dates and tcAccountcode; the session comes last.
        /// </summary>
        public DataTable getAuditHavala(DateTime tdAuditstartdate, DateTime tdAuditenddate,
            string tcAccountcode, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getAuditHavala", new string[0],
                "tdAuditstartdate", tdAuditstartdate, "tdAuditenddate", tdAuditenddate,
                "tcAccountcode", tcAccountcode);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Same four filters as getAuditDelivery, with the first table copied out.
        /// </summary>
        public DataTable getAuditJobbingDevice(DateTime tdAuditstartdate, DateTime tdAuditenddate,
            int tnAcctorOperator, string tcAccountcode, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getAuditJobbingDevice", new string[0],
                "tdAuditstartdate", tdAuditstartdate, "tdAuditenddate", tdAuditenddate,
                "tnAcctorOperator", tnAcctorOperator, "tcAccountcode", tcAccountcode);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// tnOperator is an int while tcOperatorCode is a string. Together with tnVoucher,
        /// tnVoucherDate and tnSortingFilter that gives four positional ints, so their order at the
        /// call site matters. All ten values are sent in signature order.
        /// </summary>
        public DataSet getAuditJournal(ldclasslibrary loLdcommon, DateTime tdAuditstartdate,
            DateTime tdAuditenddate, int tnOperator, string tcOperatorCode, int tnVoucher,
            string tcVoucherFrom, string tcVoucherTo, int tnVoucherDate, int tnSortingFilter,
            string tcOperation)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getAuditJournal", new string[0],
                "tdAuditstartdate", tdAuditstartdate, "tdAuditenddate", tdAuditenddate,
                "tnOperator", tnOperator, "tcOperatorCode", tcOperatorCode, "tnVoucher", tnVoucher,
                "tcVoucherFrom", tcVoucherFrom, "tcVoucherTo", tcVoucherTo, "tnVoucherDate", tnVoucherDate,
                "tnSortingFilter", tnSortingFilter, "tcOperation", tcOperation);
            return loResult;
        }

        /// <summary>
        /// Dates plus tcAccountcode only, copying the first table.
        /// </summary>
        public DataTable getAuditLockTable(DateTime tdAuditstartdate, DateTime tdAuditenddate,
            string tcAccountcode, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getAuditLockTable", new string[0],
                "tdAuditstartdate", tdAuditstartdate, "tdAuditenddate", tdAuditenddate,
                "tcAccountcode", tcAccountcode);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Five-filter shape returning the full DataSet.
        /// </summary>
        public DataSet getAuditMFNotional(ldclasslibrary loLdcommon, DateTime tdAuditstartdate,
            DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getAuditMFNotional", new string[0],
                "tdAuditstartdate", tdAuditstartdate, "tdAuditenddate", tdAuditenddate,
                "tnAcctorOperator", tnAcctorOperator, "tcAccountcode", tcAccountcode,
                "tnIgnoreacctopname", tnIgnoreacctopname);
            return loResult;
        }

        /// <summary>
        /// Dates plus tcAccountcode, with no operator value, and only the first table is kept.
        /// </summary>
        public DataTable getAuditNoDelivery(DateTime tdAuditstartdate, DateTime tdAuditenddate,
            string tcAccountcode, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getAuditNoDelivery", new string[0],
                "tdAuditstartdate", tdAuditstartdate, "tdAuditenddate", tdAuditenddate,
                "tcAccountcode", tcAccountcode);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Drops tnAcctorOperator but keeps tnIgnoreacctopname, so only four values go to the
        /// procedure.
        /// </summary>
        public DataSet getAuditOffOrderentry(ldclasslibrary loLdcommon, DateTime tdAuditstartdate,
            DateTime tdAuditenddate, string tcAccountcode, int tnIgnoreacctopname)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getAuditOffOrderentry", new string[0],
                "tdAuditstartdate", tdAuditstartdate, "tdAuditenddate", tdAuditenddate,
                "tcAccountcode", tcAccountcode, "tnIgnoreacctopname", tnIgnoreacctopname);
            return loResult;
        }

        /// <summary>
        /// Takes the five-filter signature with the session first, like the DataSet methods, yet
        /// returns a copied first table, so later tables are discarded.
        /// </summary>
        public DataTable getAuditOpeningBal(ldclasslibrary loLdcommon, DateTime tdAuditstartdate,
            DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getAuditOpeningBal", new string[0],
                "tdAuditstartdate", tdAuditstartdate, "tdAuditenddate", tdAuditenddate,
                "tnAcctorOperator", tnAcctorOperator, "tcAccountcode", tcAccountcode,
                "tnIgnoreacctopname", tnIgnoreacctopname);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Five-filter shape returning the full DataSet.
        /// </summary>
        public DataSet getAuditPhyCertificate(ldclasslibrary loLdcommon, DateTime tdAuditstartdate,
            DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getAuditPhyCertificate", new string[0],
                "tdAuditstartdate", tdAuditstartdate, "tdAuditenddate", tdAuditenddate,
                "tnAcctorOperator", tnAcctorOperator, "tcAccountcode", tcAccountcode,
                "tnIgnoreacctopname", tnIgnoreacctopname);
            return loResult;
        }

        /// <summary>
        /// Five-filter shape returning the full DataSet.
        /// </summary>
        public DataSet getAuditSegActive(ldclasslibrary loLdcommon, DateTime tdAuditstartdate,
            DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getAuditSegActive", new string[0],
                "tdAuditstartdate", tdAuditstartdate, "tdAuditenddate", tdAuditenddate,
                "tnAcctorOperator", tnAcctorOperator, "tcAccountcode", tcAccountcode,
                "tnIgnoreacctopname", tnIgnoreacctopname);
            return loResult;
        }

        /// <summary>
        /// Returns a DataSet but takes the session last, unlike the other DataSet methods, which
        /// take it first.
        /// </summary>
        public DataSet getAuditStateDetails(DateTime tdAuditstartdate, DateTime tdAuditenddate,
            string tcAccountcode, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getAuditStateDetails", new string[0],
                "tdAuditstartdate", tdAuditstartdate, "tdAuditenddate", tdAuditenddate,
                "tcAccountcode", tcAccountcode);
            return loResult;
        }

        /// <summary>
        /// Same four filters as getAuditDelivery, with the first table copied out.
        /// </summary>
        public DataTable getAuditTerminalBrok(DateTime tdAuditstartdate, DateTime tdAuditenddate,
            int tnAcctorOperator, string tcAccountcode, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getAuditTerminalBrok", new string[0],
                "tdAuditstartdate", tdAuditstartdate, "tdAuditenddate", tdAuditenddate,
                "tnAcctorOperator", tnAcctorOperator, "tcAccountcode", tcAccountcode);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// The name strings here use mixed capitals (tdAuditStartDate, tnIgnoreAcctOpnName), unlike
        /// getAuditDemat, and are passed exactly as written.
        /// </summary>
        public DataSet getAuditTransaction(ldclasslibrary loLdcommon, DateTime tdAuditStartDate,
            DateTime tdAuditEndDate, int tnOperator, string tcAccountFilter, int tnIgnoreAcctOpnName,
            int tnAcctorOperator, string tcExchangeFilter, string tcBookTypeFilter, string tcSettlementFilter,
            string tcOperation)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getAuditTransaction", new string[0],
                "tdAuditStartDate", tdAuditStartDate, "tdAuditEndDate", tdAuditEndDate,
                "tnOperator", tnOperator, "tcAccountFilter", tcAccountFilter,
                "tnIgnoreAcctOpnName", tnIgnoreAcctOpnName, "tnAcctorOperator", tnAcctorOperator,
                "tcExchangeFilter", tcExchangeFilter, "tcBookTypeFilter", tcBookTypeFilter,
                "tcSettlementFilter", tcSettlementFilter, "tcOperation", tcOperation);
            return loResult;
        }

        /// <summary>
        /// Each generic argument goes out under its own parameter name (tdValue, tnValue2 and so
        /// on), in signature order, with no mapping to any other name.
        /// </summary>
        public DataSet getAuditclientbrokerage(ldclasslibrary loLdcommon, DateTime tdValue, DateTime tdValue2,
            int tnValue, string tcValue, int tnValue2, string tcValue2, int tnValue3, string tcValue3,
            int tnValue4)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getAuditclientbrokerage", new string[0],
                "tdValue", tdValue, "tdValue2", tdValue2, "tnValue", tnValue, "tcValue", tcValue,
                "tnValue2", tnValue2, "tcValue2", tcValue2, "tnValue3", tnValue3, "tcValue3", tcValue3,
                "tnValue4", tnValue4);
            return loResult;
        }

        /// <summary>
        /// The common five filters plus tnValue, sent last under that literal name.
        /// </summary>
        public DataSet getAuditclientgeneraloptions(ldclasslibrary loLdcommon, DateTime tdAuditstartdate,
            DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname,
            int tnValue)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getAuditclientgeneraloptions", new string[0],
                "tdAuditstartdate", tdAuditstartdate, "tdAuditenddate", tdAuditenddate,
                "tnAcctorOperator", tnAcctorOperator, "tcAccountcode", tcAccountcode,
                "tnIgnoreacctopname", tnIgnoreacctopname, "tnValue", tnValue);
            return loResult;
        }

        /// <summary>
        /// Five-filter shape returning the full DataSet.
        /// </summary>
        public DataSet getHrtBlockAudit(ldclasslibrary loLdcommon, DateTime tdAuditstartdate,
            DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getHrtBlockAudit", new string[0],
                "tdAuditstartdate", tdAuditstartdate, "tdAuditenddate", tdAuditenddate,
                "tnAcctorOperator", tnAcctorOperator, "tcAccountcode", tcAccountcode,
                "tnIgnoreacctopname", tnIgnoreacctopname);
            return loResult;
        }

        /// <summary>
        /// Five-filter shape returning the full DataSet; the procedure name is the only thing that
        /// tells it apart from getHrtBlockAudit.
        /// </summary>
        public DataSet getHrtEntryAudit(ldclasslibrary loLdcommon, DateTime tdAuditstartdate,
            DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getHrtEntryAudit", new string[0],
                "tdAuditstartdate", tdAuditstartdate, "tdAuditenddate", tdAuditenddate,
                "tnAcctorOperator", tnAcctorOperator, "tcAccountcode", tcAccountcode,
                "tnIgnoreacctopname", tnIgnoreacctopname);
            return loResult;
        }
    }
}
