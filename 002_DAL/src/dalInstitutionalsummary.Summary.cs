/*
 * Builds an institutional contract summary DataSet across the settlements passed in lo. A first
 * pass over lo can rerun the brokerage-scheme and bill-generation stored procedures for each
 * settlement. For the cash options it also collects an SQL filter fragment of exchange, book type
 * and settlement for each entry. The option name then picks the cash path ("Sauda" or "Full
 * Institution") or the derivative path. Each path wraps its filter, writes an option-history entry
 * and hands the filter to the matching summary builder. Errors reported through
 * dcLib.gcErrormessage become exceptions, and DBConnection.Kill(dcLib) runs in finally on every
 * exit.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Web;
using System.Security.Cryptography.X509Certificates;
using System.Security.AccessControl;
using System.Security.Principal;

using Ldcommon;
using Model;


namespace DAL
{
    public partial class dalInstitutionalsummary : DalDispose
    {
        #region GetInstitutionalsummary
        /// <summary>
        /// tcExchangecode, tcBooktype and tnSettlement are overwritten from each entry of lo, so
        /// after the loops they hold the last entry's values, and those values appear in the
        /// history text. If lo is empty they keep the caller's values, no stored procedure runs and
        /// the filter stays empty.
        /// </summary>
        public DataSet GetInstitutionalsummary(string tcExchangecode, string tcBooktype, int tnSettlement, string tcClientfilter, DateTime tdTransactiondate,

         int tnPrintbouncecontract, int tnOnlyfailures, bool tlContbillcombile, string tcExchoperation, string tcScripfilter,
         int tnSortorder, int tnEntirecontract, int tnstartcontractno, int tnEndcontractno, int tnIgnoresubbrok,
         int tnIgnoreeconfirm, int tnIgnorefamily, string tcSaudatype, string tcOptionname, int tnTurnoverautorein,
         int tnRunTurnbrokonrefresh, string tcBooktypecode, int tnManualoverride, int tnRunlotforinstitution, int tnTerminalbrkup, int tnEltalioTerminalbreakup,
         string tcStarttime, string tcEndtime, int tnOrignalMktaverage,string tcSettlementfilter, int tnClearingmethod, List<getSettlementMaster> lo, bool tlCallingfromprinting = false)
        {
            try
            {
                DataSet ds = null;
                int lcELTALIO_TerminalBreakup = 2;
                DbCommand dc = null;
                // TerminalBreakup is not a flag here: it accumulates the filter fragments, one per
                // settlement, separated by "|". Exchangenamenew carries the group name to the
                // procedures.
                string TerminalBreakup = string.Empty; string Exchangenamenew = "";

                // This pass runs for every option name. In it, only the cash options add filter
                // fragments, while the procedure calls depend solely on the refresh flags.
                foreach (getSettlementMaster logetSettlementMaster in lo)
                {
                    // Codes are trimmed and then padded to fixed widths of 4 and 2 characters, so
                    // "NSE" becomes "NSE " and "N" becomes "N ".
                    tcExchangecode = logetSettlementMaster.EXCHCODE.Trim().PadRight(4, ' ');
                    tcBooktype = logetSettlementMaster.GROUPCODE.Trim().PadRight(2, ' ');
                    // Convert.ToInt32 throws on a non-numeric VALLAN, which aborts the whole call
                    // before any summary is built.
                    tnSettlement = Convert.ToInt32(logetSettlementMaster.VALLAN);
                    Exchangenamenew = logetSettlementMaster.GROUPNAME;

                    // The comparison is exact and case-sensitive, so "sauda" takes the derivative
                    // path below.
                    if (tcOptionname.Equals("Sauda") || tcOptionname.Equals("Full Institution"))
                    {
                        // Clearing method 1 filters on the clearing exchange, clearing book type
                        // and clearing settlement. Any other value uses the trading exchange,
                        // group and settlement.
                        if (tnClearingmethod == 1)
                        {
                            // A "|" is added only when earlier text exists. Two settlements give
                            // "\nEXCHCODE ='NSE '  AND BOOKTYPE = 'N '  AND VALLAN =
                            // 101\n|\nEXCHCODE =...".
                            TerminalBreakup = TerminalBreakup + (string.IsNullOrWhiteSpace(TerminalBreakup) ? "" : "|") + "\nEXCHCODE ='" + SqlLiteral(logetSettlementMaster.ClearingExchange.PadRight(4, ' ')) +
                                  "'  AND BOOKTYPE = '" + SqlLiteral(logetSettlementMaster.ClearingBooktypecode.PadRight(2, ' ')) +
                                "'  AND VALLAN = " + Convert.ToInt32(logetSettlementMaster.Clearvallan).ToString() + "\n";
                        }
                        else
                        {
                            TerminalBreakup = TerminalBreakup + (string.IsNullOrWhiteSpace(TerminalBreakup) ? "" : "|") + "\nEXCHCODE ='" + SqlLiteral(logetSettlementMaster.EXCHCODE.PadRight(4, ' ')) +
                                  "'  AND BOOKTYPE = '" + SqlLiteral(logetSettlementMaster.GROUPCODE.PadRight(2, ' ')) +
                                "'  AND VALLAN = " + Convert.ToInt32(logetSettlementMaster.VALLAN).ToString() + "\n";
                        }
                    }

                    // Both stored procedures below run only when the refresh flag is 1. They run
                    // per settlement, before the summary is read.
                    if (tnRunTurnbrokonrefresh == 1)
                    {
                        // Within one iteration the brokerage-scheme insert runs before bill
                        // generation, so bill generation sees the freshly inserted scheme rows.
                        if (tnTurnoverautorein == 1)
                        {
                            dc = objDatabase.GetStoredProcCommand("SP_INSERT_BRKSCHEME_STT");
                            objDatabase.AddInParameter(dc, "TCFIRMNUMBER", DbType.String, dcLib.gcFirmnumber);
                            objDatabase.AddInParameter(dc, "TCFINANCIALYEAR", DbType.String, dcLib.gcFinancialyear);
                            objDatabase.AddInParameter(dc, "tcExchangecode", DbType.String, tcExchangecode);
                            objDatabase.AddInParameter(dc, "tcBooktype", DbType.String, tcBooktype);
                            objDatabase.AddInParameter(dc, "tnSettlement", DbType.Int32, tnSettlement);
                            objDatabase.AddInParameter(dc, "tnDaywise", DbType.Int32, 0);
                            objDatabase.AddInParameter(dc, "tcScheme", DbType.String, "ALL");

                            objDatabase.AddInParameter(dc, "tcScheme1", DbType.String, "ALL");

                            objDatabase.AddInParameter(dc, "tnCoscheme", DbType.Int32, 0);
                            objDatabase.AddInParameter(dc, "tccoscheme", DbType.String, "ALL");
                            objDatabase.AddInParameter(dc, "tccoscheme1", DbType.String, "ALL");
                            objDatabase.AddInParameter(dc, "tncatscheme", DbType.Int32, 0);
                            objDatabase.AddInParameter(dc, "tccatscheme", DbType.String, "ALL");

                            objDatabase.AddInParameter(dc, "tccatscheme1", DbType.String, "ALL");

                            // The clearing method is passed straight through as the liability
                            // value, sent as a 16-bit integer.
                            objDatabase.AddInParameter(dc, "tnLiability", DbType.Int16, tnClearingmethod);
                            int rows = objDatabase.ExecuteNonQuery(dc);
                        }

                        // Bill generation is skipped whenever either terminal-breakup option is
                        // set.
                        if (tnTerminalbrkup == 0 && tnEltalioTerminalbreakup == 0)
                        {
                            dc = objDatabase.GetStoredProcCommand("SP_BILLGENERATION_INST_NSECASH_BUG");
                            objDatabase.AddInParameter(dc, "TCFIRMNUMBER", DbType.String, dcLib.gcFirmnumber);
                            objDatabase.AddInParameter(dc, "TCFINANCIALYEAR", DbType.String, dcLib.gcFinancialyear);
                            objDatabase.AddInParameter(dc, "TCEXCHCODE", DbType.String, tcExchangecode.Trim().PadRight(4, ' '));
                            objDatabase.AddInParameter(dc, "Exchangenamenew", DbType.String, Exchangenamenew);
                            objDatabase.AddInParameter(dc, "TCEXCHBOOKTYPE", DbType.String, tcBooktype);
                            objDatabase.AddInParameter(dc, "TNSETTLENUMBER", DbType.Int32, tnSettlement);
                            objDatabase.AddInParameter(dc, "TDTRANSACTIONDATE", DbType.Date, tdTransactiondate);
                            objDatabase.AddInParameter(dc, "TNPRINTBOUNCECONTRACT", DbType.Int32, 0);
                            objDatabase.AddInParameter(dc, "TNONLYFAILURES", DbType.Int32, 0);
                            objDatabase.AddInParameter(dc, "TNMANUALOVERRIDE", DbType.Int32, tnManualoverride);
                            objDatabase.AddInParameter(dc, "TNmanual_Overrride", DbType.Int32, 1);
                            objDatabase.AddInParameter(dc, "tlContbillcombile", DbType.Int32, 0);
                            objDatabase.AddInParameter(dc, "TCEXCHOPERATION", DbType.String, "ALL");
                            objDatabase.AddInParameter(dc, "TCEXCHOPERATION1", DbType.String, "ALL");
                            objDatabase.AddInParameter(dc, "TNSORTORDER", DbType.Int32, 0);
                            objDatabase.AddInParameter(dc, "TNENTIRECONTRACT", DbType.String, "ALL");
                            objDatabase.AddInParameter(dc, "TNENTIRECONTRACT1", DbType.String, "ALL");
                            objDatabase.AddInParameter(dc, "tnstartcontractno", DbType.Int32, 0);
                            objDatabase.AddInParameter(dc, "tnEndcontractno", DbType.String, "ALL");
                            objDatabase.AddInParameter(dc, "tnIgnoresubbrok", DbType.String, "ALL");
                            objDatabase.AddInParameter(dc, "tnIgnoreeconfirm", DbType.Int32, -1);
                            // The family flag is inverted from the clearing method: method 0 sends
                            // 1, and any other method sends 0.
                            objDatabase.AddInParameter(dc, "tnignorefamily", DbType.Int32, (tnClearingmethod == 0) ? 1 : 0);
                            // Because of the guard above, this parameter and tnTurnoverautorein
                            // are always sent 0 here.
                            objDatabase.AddInParameter(dc, "tcSaudatype", DbType.Int32, tnTerminalbrkup);
                            objDatabase.AddInParameter(dc, "tcOptionname", DbType.String, "ALL");
                            objDatabase.AddInParameter(dc, "tnTurnoverautorein", DbType.Int32, tnEltalioTerminalbreakup);
                            objDatabase.AddInParameter(dc, "tcOptionname1", DbType.String, "ALL");
                            objDatabase.AddInParameter(dc, "tcbookType_Code", DbType.Int32, 0);
                            objDatabase.AddInParameter(dc, "tcBookType_Code1", DbType.String, "ALL");
                            objDatabase.AddInParameter(dc, "tnterminalbreakup1", DbType.String, "ALL");

                            int rows1 = objDatabase.ExecuteNonQuery(dc);
                        }
                    }
                }

                // One builder instance serves both branches; only the method called on it differs.
                Institutionsummary.CashderInstsummary  asInstsummary = new Institutionsummary.CashderInstsummary();
                if (tcOptionname.Equals("Sauda") || tcOptionname.Equals("Full Institution"))
                {
                    // The wrap is applied only to a non-empty filter, which then reads "AND
                    // (frag1|frag2)". An empty filter is passed on as an empty string.
                    if (!string.IsNullOrWhiteSpace(TerminalBreakup))
                    {
                        TerminalBreakup = "AND (" + TerminalBreakup + ")";
                    }
                    // The history entry uses option code 1435, and its date is formatted as
                    // dd-MMM-yyyy.
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("Contract Edit", "Financial Year " + tdTransactiondate.ToString("dd-MMM-yyyy") + " Exch : " + tcExchangecode + "  Book type : " + tcBooktype + " Settl :" + Convert.ToString(tnSettlement), 1435, "", "", "", 0, true, 1);
                    ds = asInstsummary.cashinstcontract(dcLib, tcClientfilter, tdTransactiondate, tcScripfilter, tcSaudatype, tnTerminalbrkup, tcStarttime, tcEndtime, tnEltalioTerminalbreakup, tnOrignalMktaverage, TerminalBreakup, tnClearingmethod);
                }
                else
                {
                    // The derivative path walks lo a second time. It always builds fragments,
                    // using the CASH_DER_ column names, whatever the refresh flags are.
                    foreach (getSettlementMaster logetSettlementMaster in lo)
                    {
                        tcExchangecode = logetSettlementMaster.EXCHCODE.Trim().PadRight(4, ' ');
                        tcBooktype = logetSettlementMaster.GROUPCODE.Trim().PadRight(2, ' ');
                        tnSettlement = Convert.ToInt32(logetSettlementMaster.VALLAN);
                        Exchangenamenew = logetSettlementMaster.GROUPNAME;

                        if (tnClearingmethod == 1)
                        {
                            // The clearing-versus-trading choice here mirrors the first loop, but
                            // the fragments target the CASH_DER_ columns.
                            TerminalBreakup = TerminalBreakup + (string.IsNullOrWhiteSpace(TerminalBreakup) ? "" : "|") + "\nCASH_DER_EXCHCODE ='" + SqlLiteral(logetSettlementMaster.ClearingExchange.PadRight(4, ' ')) +
                                  "'  AND CASH_DER_BOOKTYPE = '" + SqlLiteral(logetSettlementMaster.ClearingBooktypecode.PadRight(2, ' ')) +
                                "'  AND CASH_DER_VALLAN = " + Convert.ToInt32(logetSettlementMaster.Clearvallan).ToString() + "\n";
                        }
                        else
                        {
                            TerminalBreakup = TerminalBreakup + (string.IsNullOrWhiteSpace(TerminalBreakup) ? "" : "|") + "\nCASH_DER_EXCHCODE ='" + SqlLiteral(logetSettlementMaster.EXCHCODE.PadRight(4, ' ')) +
                                  "'  AND CASH_DER_BOOKTYPE = '" + SqlLiteral(logetSettlementMaster.GROUPCODE.PadRight(2, ' ')) +
                                "'  AND CASH_DER_VALLAN = " + Convert.ToInt32(logetSettlementMaster.VALLAN).ToString() + "\n";
                        }

                        // The dates are compared as formatted strings, so the time of day is
                        // ignored. The lot brokerage rerun happens only for today's transactions.
                        if (tnRunlotforinstitution == 1 && tdTransactiondate.ToString("dd-MMM-yyyy") == DateTime.Today.ToString("dd-MMM-yyyy"))
                        {
                            dc = objDatabase.GetStoredProcCommand("SP_INSERT_BRKSCHEME_DER");
                            objDatabase.AddInParameter(dc, "TCFIRMNUMBER", DbType.String, dcLib.gcFirmnumber);
                            objDatabase.AddInParameter(dc, "TCFINANCIALYEAR", DbType.String, dcLib.gcFinancialyear);
                            objDatabase.AddInParameter(dc, "tcExchangecode", DbType.String, tcExchangecode);
                            objDatabase.AddInParameter(dc, "Exchangenamenew", DbType.String, Exchangenamenew);
                            objDatabase.AddInParameter(dc, "tcBooktype", DbType.String, tcBooktype);
                            objDatabase.AddInParameter(dc, "tnSettlement", DbType.Int32, tnSettlement);
                            // Unlike the cash-side insert, this call sends 1 for tnDaywise.
                            objDatabase.AddInParameter(dc, "tnDaywise", DbType.Int32, 1);
                            objDatabase.AddInParameter(dc, "TNMANUALOVERRIDE", DbType.Int32, tnManualoverride);
                            objDatabase.AddInParameter(dc, "TNmanual_Overrride", DbType.Int32, 1);
                            objDatabase.AddInParameter(dc, "tlContbillcombile", DbType.Int32, 0);
                            objDatabase.AddInParameter(dc, "tcScheme", DbType.String, "ALL");

                            objDatabase.AddInParameter(dc, "tcScheme1", DbType.String, "ALL");

                            objDatabase.AddInParameter(dc, "tnCoscheme", DbType.Int32, 0);
                            objDatabase.AddInParameter(dc, "tccoscheme", DbType.String, "ALL");
                            objDatabase.AddInParameter(dc, "tccoscheme1", DbType.String, "ALL");
                            objDatabase.AddInParameter(dc, "tncatscheme", DbType.Int32, 0);
                            objDatabase.AddInParameter(dc, "tccatscheme", DbType.String, "ALL");
                            objDatabase.AddInParameter(dc, "tccatscheme1", DbType.String, "ALL");
                            objDatabase.AddInParameter(dc, "tnBrokresetBeforeRun", DbType.Int32, -1);

                            // The liability here is fixed at 1 regardless of the clearing method,
                            // unlike the cash path.
                            objDatabase.AddInParameter(dc, "tnLiability", DbType.Int32, 1);
                            objDatabase.AddInParameter(dc, "tnLotrate", DbType.Double, 0);
                            objDatabase.AddInParameter(dc, "tcLotcategory", DbType.String, "ALL");
                            int rows = objDatabase.ExecuteNonQuery(dc);


                        }

                    }
                    // The same wrapping as the cash path, built from the CASH_DER_ fragments.
                    if (!string.IsNullOrWhiteSpace(TerminalBreakup))
                    {
                        TerminalBreakup = "AND (" + TerminalBreakup + ")";
                    }
                    // The derivative entry uses option code 1437. Its text shows the last
                    // settlement processed.
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("Contract Edit", "Financial Year " + tdTransactiondate.ToString("dd-MMM-yyyy") + " Exch : " + tcExchangecode + "  Book type : " + tcBooktype + " Settl :" + Convert.ToString(tnSettlement), 1437, "", "", "", 0, true, 1);
                    // The derivative summary takes the same arguments as the cash summary,
                    // including the wrapped filter.
                    ds = asInstsummary.Derinstcontract(dcLib, tcClientfilter, tdTransactiondate, tcScripfilter, tcSaudatype, tnTerminalbrkup, tcStarttime, tcEndtime, tnEltalioTerminalbreakup, tnOrignalMktaverage, TerminalBreakup, tnClearingmethod);
                }

                // Errors are reported through dcLib.gcErrormessage instead of exceptions, so it is
                // checked after the summary is built and turned into an exception.
                gcErrormessage = dcLib.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }

                // When no error was reported, the result is whichever summary the chosen branch
                // produced.
                return ds;
            }
            finally
            {
                // This runs after a return, after a stored-procedure failure and after the error
                // exception thrown above.
                DBConnection.Kill(dcLib);
            }
        }

        #endregion

        /// <summary>
        /// Doubles every single quote so a value can sit inside a quoted SQL literal, turning "O'K"
        /// into "O''K". A null value becomes an empty string.
        /// </summary>
        private static string SqlLiteral(string value)
        {
            return (value ?? string.Empty).Replace("'", "''");
        }

    }

}
