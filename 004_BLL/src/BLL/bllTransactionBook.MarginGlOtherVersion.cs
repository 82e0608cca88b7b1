/*
 * Two methods fetch margin rows for a date range and branch from stored procedures and turn each
 * result row into a ModMarginMoneySC. Both follow the same path: fill defaults into the caller's
 * ModTransactionBook, widen the dates to whole-day strings, build a paramStr list, run the
 * procedure through _dalHelper, then map the returned columns field by field. They differ in the
 * procedure they run and in where CClifomarac comes from. Only the first maps OP, and only the
 * second defaults CBook. Any exception is logged and turned into a null result.
 */
using Reports;
using Model;
using DAL;
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using BLL;

namespace BLL
{
    public partial class bllTransactionBook : BllDisposable
    {

        #region ===== EOD Margin Money =====

        /// <summary>
        /// Returns one ModMarginMoneySC per row of Proc_Get_DT_MarginGL_ByDate_Summary. The result
        /// is an empty list when the procedure returns no rows, and null when anything throws, so
        /// callers must tell these two apart. The passed model is changed in place: branch code and
        /// dates are rewritten before the call.
        /// </summary>
        public List<ModMarginMoneySC> lstProc_Get_DT_MarginGL_ByDate(ModTransactionBook mTransactionBook)
        {
            try
            {
                DataTable _dtb = new DataTable();
                var argstr07 = new List<paramStr>();
                List<ModMarginMoneySC> lstDT = new List<ModMarginMoneySC>();

                // Only an empty string triggers the fallback to GetBranchCode(); a null
                // CBranchCode is passed to the procedure as null.
                if (mTransactionBook.CBranchCode == "") mTransactionBook.CBranchCode = GetBranchCode();
                
                // The server date is used only when both ends of the range are null. If one end is
                // set, neither is replaced.
                if (mTransactionBook.DTransactionDate == null && mTransactionBook.DTransactionTodate == null)
                {
                    mTransactionBook.DTransactionDate = GetServerDateTime();
                    mTransactionBook.DTransactionTodate = GetServerDateTime();
                }
                // Turns the stored date strings into an inclusive day range: a from value D
                // becomes "D 00:00:00.000" and a to value becomes "D 23:59:59.798". The result is
                // written back into the caller's object, so calling again with the same object
                // appends the suffixes a second time.
                mTransactionBook.DTransactionDate = mTransactionBook.DTransactionDate + " 00:00:00.000";
                mTransactionBook.DTransactionTodate = mTransactionBook.DTransactionTodate + " 23:59:59.798";

                argstr07.Add(new paramStr(Keyprocedure.TransactionDate, mTransactionBook.DTransactionDate));
                argstr07.Add(new paramStr(Keyprocedure.TransactionTodate, mTransactionBook.DTransactionTodate));
                // An empty exchange code is sent as null rather than as an empty string. A null
                // code also stays null.
                argstr07.Add(new paramStr(Keyprocedure.Exchange, mTransactionBook.CExchangeCode == "" ? null : mTransactionBook.CExchangeCode));
                argstr07.Add(new paramStr(Keyprocedure.BranchCode, mTransactionBook.CBranchCode));

                // The four parameters above, in this order, are the whole input to the procedure.
                _dtb = _dalHelper.ExecuteProcedure_Param("[Proc_Get_DT_MarginGL_ByDate_Summary]", argstr07);

                // This list of column names is passed unchanged to every
                // BLLConverter.TryGetNullableDouble call below.
                var ary = new string[]{
                "CCLIENTCODE","CCLIENTNAME","CEXCHCODE","CBOOKTYPECODE","NSETTLEMENT","CBOOKTYPE","DTRANSACTIONDATE","CFAMILYCODE",
                "CSUBFAMILY","CDEALERCODE","CTEAMLEADER","CINTRODUCERCODE","CRELATIONSHIPCODE","CTERMINALCODE","CBRANCHCODE","NCLISTT","NEXCHANGESTT",
                "NSTTDIFF","NEXINITIALMARGIN","NOURINITIALMARGIN","NINITDIFF","NEXMTMMARGIN","NOURMTMARGIN","NMTMDIFF","NEXPREMMARGIN","NOURPREMMARGIN","NPREMDIFF",
                "NEXTOTALMARGIN","NOURTOTALMARGIN","NTOTDIFF","CMarginsep","CChargecf","CCspanextra","CCincludemtmmargin","CCpostmargintomarginaccount"};

                // The loop does not stop early or filter, so the list keeps the row order the
                // procedure returned.
                foreach (DataRow _dtr in _dtb.Rows)
                {
                    // Each field is read only when the result table has that column. Otherwise it
                    // gets a default: an empty string for text, null for numbers, false for flags.
                    // DataColumnCollection.Contains and the DataRow name indexer both ignore case,
                    // so mixed casings such as "cclientcode" and "CClientName" still match.
                    // CEXCHCODE tries cExchCode and then CEXCHANGE. DTRANSACTIONDATE has no guard:
                    // if neither D_DATE nor dTransactiondate exists, the indexer throws and the
                    // whole method returns null. CClifomarac comes from CSIDE, falls back to "C"
                    // when that column is missing or String returns null, and OP stays null
                    // without an OP column.
                    lstDT.Add(new ModMarginMoneySC()
                    {
                        CCLIENTCODE = _dtb.Columns.Contains("cclientcode") ? StringWithoutTrim(_dtr["cclientcode"]) : string.Empty,
                        CCLIENTNAME = _dtb.Columns.Contains("CClientName") ? StringWithoutTrim(_dtr["CClientName"]) : string.Empty,
                        CEXCHCODE = _dtb.Columns.Contains("cExchCode") ? StringWithoutTrim(_dtr["cExchCode"]) : _dtb.Columns.Contains("CEXCHANGE") ? StringWithoutTrim(_dtr["CEXCHANGE"]) : string.Empty,
                        CBOOKTYPECODE = _dtb.Columns.Contains("cBooktypecode") ? StringWithoutTrim(_dtr["cBooktypecode"]) : string.Empty,
                        NSETTLEMENT = _dtb.Columns.Contains("NSETTLEMENT") ? BLLConverter.TryGetNullableDouble(_dtr, "NSETTLEMENT", ary) : null,
                        CBOOKTYPE = _dtb.Columns.Contains("CINSTRUMENTTYPE") ? StringWithoutTrim(_dtr["CINSTRUMENTTYPE"]) : string.Empty,
                        DTRANSACTIONDATE = _dtb.Columns.Contains("D_DATE") ? DateTime(_dtr["D_DATE"]) : DateTime(_dtr["dTransactiondate"]),
                        CFAMILYCODE = _dtb.Columns.Contains("CFAMILYCODE") ? StringWithoutTrim(_dtr["CFAMILYCODE"]) : string.Empty,
                        CSUBFAMILY = _dtb.Columns.Contains("CSUBFAMILY") ? StringWithoutTrim(_dtr["CSUBFAMILY"]) : string.Empty,
                        CDEALERCODE = _dtb.Columns.Contains("CDEALERCODE") ? StringWithoutTrim(_dtr["CDEALERCODE"]) : string.Empty,
                        CTEAMLEADER = _dtb.Columns.Contains("CTEAMLEADER") ? StringWithoutTrim(_dtr["CTEAMLEADER"]) : string.Empty,
                        CINTRODUCERCODE = _dtb.Columns.Contains("CINTRODUCERCODE") ? StringWithoutTrim(_dtr["CINTRODUCERCODE"]) : string.Empty,
                        CRELATIONSHIPCODE = _dtb.Columns.Contains("CRELATIONSHIPCODE") ? StringWithoutTrim(_dtr["CRELATIONSHIPCODE"]) : string.Empty,
                        CTERMINALCODE = _dtb.Columns.Contains("cTerminalCode") ? StringWithoutTrim(_dtr["cTerminalCode"]) : string.Empty,
                        CBRANCHCODE = _dtb.Columns.Contains("CBRANCHCODE") ? StringWithoutTrim(_dtr["CBRANCHCODE"]) : string.Empty,
                        NCLISTT = _dtb.Columns.Contains("nclistt") ? BLLConverter.TryGetNullableDouble(_dtr, "nclistt", ary) : null,
                        NEXCHANGESTT = _dtb.Columns.Contains("nexchangestt") ? BLLConverter.TryGetNullableDouble(_dtr, "nexchangestt", ary) : null,
                        NSTTDIFF = _dtb.Columns.Contains("nsttdiff") ? BLLConverter.TryGetNullableDouble(_dtr, "nsttdiff", ary) : null,
                        NEXINITIALMARGIN = _dtb.Columns.Contains("nexinitialmargin") ? BLLConverter.TryGetNullableDouble(_dtr, "nexinitialmargin", ary) : null,
                        NOURINITIALMARGIN = _dtb.Columns.Contains("nourinitialmargin") ? BLLConverter.TryGetNullableDouble(_dtr, "nourinitialmargin", ary) : null,
                        NINITDIFF = _dtb.Columns.Contains("ninitdiff") ? BLLConverter.TryGetNullableDouble(_dtr, "ninitdiff", ary) : null,
                        NEXMTMMARGIN = _dtb.Columns.Contains("nexmtmmargin") ? BLLConverter.TryGetNullableDouble(_dtr, "nexmtmmargin", ary) : null,
                        NOURMTMARGIN = _dtb.Columns.Contains("nourmtmmargin") ? BLLConverter.TryGetNullableDouble(_dtr, "nourmtmmargin", ary) : null,
                        NMTMDIFF = _dtb.Columns.Contains("nmtmdiff") ? BLLConverter.TryGetNullableDouble(_dtr, "nmtmdiff", ary) : null,
                        NEXPREMMARGIN = _dtb.Columns.Contains("nexpremmargin") ? BLLConverter.TryGetNullableDouble(_dtr, "nexpremmargin", ary) : null,
                        NOURPREMMARGIN = _dtb.Columns.Contains("nourpremmargin") ? BLLConverter.TryGetNullableDouble(_dtr, "nourpremmargin", ary) : null,
                        NPREMDIFF = _dtb.Columns.Contains("npremdiff") ? BLLConverter.TryGetNullableDouble(_dtr, "npremdiff", ary) : null,
                        NEXTOTALMARGIN = _dtb.Columns.Contains("nextotalmargin") ? BLLConverter.TryGetNullableDouble(_dtr, "nextotalmargin", ary) : null,
                        NOURTOTALMARGIN = _dtb.Columns.Contains("nourtotalmargin") ? BLLConverter.TryGetNullableDouble(_dtr, "nourtotalmargin", ary) : null,
                        NTOTDIFF = _dtb.Columns.Contains("ntotdiff") ? BLLConverter.TryGetNullableDouble(_dtr, "ntotdiff", ary) : null,
                        CMarginsep = _dtb.Columns.Contains("cmarginsep") ? StringToBool(_dtr["cmarginsep"]) : false,
                        CChargecf = _dtb.Columns.Contains("cchargecf") ? StringToBool(_dtr["cchargecf"]) : false,
                        CCspanextra = _dtb.Columns.Contains("ccspanextra") ? StringToBool(_dtr["ccspanextra"]) : false,
                        CCincludemtmmargin = _dtb.Columns.Contains("ccincludemtmmargin") ? StringToBool(_dtr["ccincludemtmmargin"]) : false,
                        CCpostmargintomarginaccount = _dtb.Columns.Contains("ccpostmargintomarginaccount") ? StringToBool(_dtr["ccpostmargintomarginaccount"]) : false,
                        CClifomarac = _dtb.Columns.Contains("CSIDE") ? String(_dtr["CSIDE"]) ?? "C" : "C",
                        OP = _dtb.Columns.Contains("OP") ? String(_dtr["OP"]) : null
                    });
                }


                // Reached only if every row mapped without throwing; a single bad row means no
                // partial list is returned.
                return lstDT;
            }
            catch (Exception err)
            {
                // Only the exception message is logged, not the stack trace. The null return is
                // the sole failure signal to the caller.
                ErrorLog(err.Message.ToString());
                return null;
            }
        }
        #endregion


        #region ===== Daily Margin Brokerage =====

        /// <summary>
        /// Same flow as the GL method above, but it reads from
        /// Proc_Get_DT_Margin_BillingAndGL_ByDate. It also returns null on any exception and an
        /// empty list when no rows come back. Like the GL method, it rewrites the branch code and
        /// dates on the passed model before the call.
        /// </summary>
        public List<ModMarginMoneySC> lstProc_Get_DT_MarginBrokerage_ByDate(ModTransactionBook mTransactionBook)
        {
            try
            {
                DataTable _dtb = new DataTable();
                var argstr07 = new List<paramStr>();
                List<ModMarginMoneySC> lstDT = new List<ModMarginMoneySC>();

                // As in the GL method, only an empty branch code is replaced; null passes through
                // to the procedure.
                if (mTransactionBook.CBranchCode == "") mTransactionBook.CBranchCode = GetBranchCode();
                // CBook is defaulted to "1" when it is null or empty. The value is written back to
                // the caller's model.
                if (mTransactionBook.CBook == null || mTransactionBook.CBook == "") mTransactionBook.CBook = "1";


                // Both dates must be null for the server date to be used; a half-filled range is
                // kept as it is.
                if (mTransactionBook.DTransactionDate == null && mTransactionBook.DTransactionTodate == null)
                {
                    mTransactionBook.DTransactionDate = GetServerDateTime();
                    mTransactionBook.DTransactionTodate = GetServerDateTime();
                }
                // The dates become an inclusive whole-day range by string suffixing. Reusing the
                // same model object for another call would add the suffixes again.
                mTransactionBook.DTransactionDate = mTransactionBook.DTransactionDate + " 00:00:00.000";
                mTransactionBook.DTransactionTodate = mTransactionBook.DTransactionTodate + " 23:59:59.798";

                
                argstr07.Add(new paramStr(Keyprocedure.TransactionDate, mTransactionBook.DTransactionDate));
                argstr07.Add(new paramStr(Keyprocedure.TransactionTodate, mTransactionBook.DTransactionTodate));
                // Empty exchange code becomes a null parameter, so the procedure receives no
                // exchange value.
                argstr07.Add(new paramStr(Keyprocedure.Exchange, mTransactionBook.CExchangeCode == "" ? null : mTransactionBook.CExchangeCode));
                argstr07.Add(new paramStr(Keyprocedure.BranchCode, mTransactionBook.CBranchCode));


                // The parameters and their order match the GL method exactly; only the procedure
                // name changes.
                _dtb = _dalHelper.ExecuteProcedure_Param("[Proc_Get_DT_Margin_BillingAndGL_ByDate]", argstr07);

                // This name list goes to each TryGetNullableDouble call below. Its entries are not
                // the same as the GL method's list, so edit the two separately.
                var ary = new string[]{
                "CCLIENTCODE","CCLIENTNAME","CEXCHCODE","CBOOKTYPECODE","NSETTLEMENT","CBOOKTYPE","DTRANSACTIONDATE","CFAMILYCODE",
                "CSUBFAMILY","CDEALERCODE","CTEAMLEADER","CINTRODUCERCODE","CRELATIONSHIPCODE","CTERMINALCODE","CBRANCHCODE","NCLISTT","NEXCHANGESTT",
                "NSTTDIFF","NEXINITIALMARGIN","NOURINITIALMARGIN","NINITDIFF","NEXMTMMARGIN","NOURMTMMARGIN","NMTMDIFF","NEXPREMMARGIN","NOURPREMMARGIN","NPREMDIFF",
                "NEXTOTALMARGIN","NOURTOTALMARGIN","NTOTDIFF","CMarginsep","CChargecf","CCspanextra","CCincludemtmmargin","CCpostmargintomarginaccount"};

                // Rows are mapped in the order the procedure returns them.
                foreach (DataRow _dtr in _dtb.Rows)
                {
                    // The mapping rules are the same as the GL method's: a guarded read per
                    // column, and empty string, null or false when the column is absent.
                    // DTRANSACTIONDATE again throws if neither date column exists, which makes the
                    // method return null. Unlike the GL method, CClifomarac is read from
                    // cCliForMarac, with "C" used when that column is missing or String returns
                    // null, and OP is never set.
                    lstDT.Add(new ModMarginMoneySC()
                    {
                        CCLIENTCODE = _dtb.Columns.Contains("cclientcode") ? StringWithoutTrim(_dtr["cclientcode"]) : string.Empty,
                        CCLIENTNAME = _dtb.Columns.Contains("CClientName") ? StringWithoutTrim(_dtr["CClientName"]) : string.Empty,
                        CEXCHCODE = _dtb.Columns.Contains("cExchCode") ? StringWithoutTrim(_dtr["cExchCode"]) : _dtb.Columns.Contains("CEXCHANGE") ? StringWithoutTrim(_dtr["CEXCHANGE"]) : string.Empty,
                        CBOOKTYPECODE = _dtb.Columns.Contains("cBooktypecode") ? StringWithoutTrim(_dtr["cBooktypecode"]) : string.Empty,
                        NSETTLEMENT = _dtb.Columns.Contains("NSETTLEMENT") ? BLLConverter.TryGetNullableDouble(_dtr, "NSETTLEMENT", ary) : null,
                        CBOOKTYPE = _dtb.Columns.Contains("CINSTRUMENTTYPE") ? StringWithoutTrim(_dtr["CINSTRUMENTTYPE"]) : string.Empty,
                        DTRANSACTIONDATE = _dtb.Columns.Contains("D_DATE") ? DateTime(_dtr["D_DATE"]) : DateTime(_dtr["dTransactiondate"]),
                        CFAMILYCODE = _dtb.Columns.Contains("CFAMILYCODE") ? StringWithoutTrim(_dtr["CFAMILYCODE"]) : string.Empty,
                        CSUBFAMILY = _dtb.Columns.Contains("CSUBFAMILY") ? StringWithoutTrim(_dtr["CSUBFAMILY"]) : string.Empty,
                        CDEALERCODE = _dtb.Columns.Contains("CDEALERCODE") ? StringWithoutTrim(_dtr["CDEALERCODE"]) : string.Empty,
                        CTEAMLEADER = _dtb.Columns.Contains("CTEAMLEADER") ? StringWithoutTrim(_dtr["CTEAMLEADER"]) : string.Empty,
                        CINTRODUCERCODE = _dtb.Columns.Contains("CINTRODUCERCODE") ? StringWithoutTrim(_dtr["CINTRODUCERCODE"]) : string.Empty,
                        CRELATIONSHIPCODE = _dtb.Columns.Contains("CRELATIONSHIPCODE") ? StringWithoutTrim(_dtr["CRELATIONSHIPCODE"]) : string.Empty,
                        CTERMINALCODE = _dtb.Columns.Contains("cTerminalCode") ? StringWithoutTrim(_dtr["cTerminalCode"]) : string.Empty,
                        CBRANCHCODE = _dtb.Columns.Contains("CBRANCHCODE") ? StringWithoutTrim(_dtr["CBRANCHCODE"]) : string.Empty,
                        NCLISTT = _dtb.Columns.Contains("nclistt") ? BLLConverter.TryGetNullableDouble(_dtr, "nclistt", ary) : null,
                        NEXCHANGESTT = _dtb.Columns.Contains("nexchangestt") ? BLLConverter.TryGetNullableDouble(_dtr, "nexchangestt", ary) : null,
                        NSTTDIFF = _dtb.Columns.Contains("nsttdiff") ? BLLConverter.TryGetNullableDouble(_dtr, "nsttdiff", ary) : null,
                        NEXINITIALMARGIN = _dtb.Columns.Contains("nexinitialmargin") ? BLLConverter.TryGetNullableDouble(_dtr, "nexinitialmargin", ary) : null,
                        NOURINITIALMARGIN = _dtb.Columns.Contains("nourinitialmargin") ? BLLConverter.TryGetNullableDouble(_dtr, "nourinitialmargin", ary) : null,
                        NINITDIFF = _dtb.Columns.Contains("ninitdiff") ? BLLConverter.TryGetNullableDouble(_dtr, "ninitdiff", ary) : null,
                        NEXMTMMARGIN = _dtb.Columns.Contains("nexmtmmargin") ? BLLConverter.TryGetNullableDouble(_dtr, "nexmtmmargin", ary) : null,
                        NOURMTMARGIN = _dtb.Columns.Contains("nourmtmmargin") ? BLLConverter.TryGetNullableDouble(_dtr, "nourmtmmargin", ary) : null,
                        NMTMDIFF = _dtb.Columns.Contains("nmtmdiff") ? BLLConverter.TryGetNullableDouble(_dtr, "nmtmdiff", ary) : null,
                        NEXPREMMARGIN = _dtb.Columns.Contains("nexpremmargin") ? BLLConverter.TryGetNullableDouble(_dtr, "nexpremmargin", ary) : null,
                        NOURPREMMARGIN = _dtb.Columns.Contains("nourpremmargin") ? BLLConverter.TryGetNullableDouble(_dtr, "nourpremmargin", ary) : null,
                        NPREMDIFF = _dtb.Columns.Contains("npremdiff") ? BLLConverter.TryGetNullableDouble(_dtr, "npremdiff", ary) : null,
                        NEXTOTALMARGIN = _dtb.Columns.Contains("nextotalmargin") ? BLLConverter.TryGetNullableDouble(_dtr, "nextotalmargin", ary) : null,
                        NOURTOTALMARGIN = _dtb.Columns.Contains("nourtotalmargin") ? BLLConverter.TryGetNullableDouble(_dtr, "nourtotalmargin", ary) : null,
                        NTOTDIFF = _dtb.Columns.Contains("ntotdiff") ? BLLConverter.TryGetNullableDouble(_dtr, "ntotdiff", ary) : null,
                        CMarginsep = _dtb.Columns.Contains("cmarginsep") ? StringToBool(_dtr["cmarginsep"]) : false,
                        CChargecf = _dtb.Columns.Contains("cchargecf") ? StringToBool(_dtr["cchargecf"]) : false,
                        CCspanextra = _dtb.Columns.Contains("ccspanextra") ? StringToBool(_dtr["ccspanextra"]) : false,
                        CCincludemtmmargin = _dtb.Columns.Contains("ccincludemtmmargin") ? StringToBool(_dtr["ccincludemtmmargin"]) : false,
                        CCpostmargintomarginaccount = _dtb.Columns.Contains("ccpostmargintomarginaccount") ? StringToBool(_dtr["ccpostmargintomarginaccount"]) : false,
                        CClifomarac = _dtb.Columns.Contains("cCliForMarac") ? String(_dtr["cCliForMarac"]) ?? "C" : "C"
                    });
                }


                return lstDT;
            }
            catch (Exception err)
            {
                // The message is logged and null is returned, so a failure here looks the same to
                // the caller as a failure in the GL method.
                ErrorLog(err.Message.ToString());
                return null;
            }
        }
        #endregion
    }
}
