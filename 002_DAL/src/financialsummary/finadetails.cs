/*
 * Reads every ledger row of one account through a bound query on the session's connection, then
 * totals the rows in memory by firm, keeping rows flagged as opening apart from the rest. The
 * result is either one row per firm or, for tnAngleselection 3, one row for the whole account with
 * debit and credit totals. The outcome is also left in gcErrormessage: cleared at the start,
 * "000:Done" after the read, or the exception text.
 */
using System;
using System.Data;
using System.Linq;
using Oracle.ManagedDataAccess.Client;

namespace DAL.financialsummary
{
    /// <summary>
    /// Account balances over the ledger (LEDGER: PARTYCODE, FIRMNUMBER, OPENING, AMOUNT; a
    /// negative amount is a debit), read through the session's connection.
    /// </summary>
    public partial class finadetails : IDisposable
    {
        /// <summary>
        /// The balance of one account, one row a firm (FMNumber, opbal, tranamt, ClosingBal);
        /// with tnAngleselection 3 one row for the account, its firms in debit summed in
        /// Dr/TotalDebitBalance and those in credit in Cr/TotalCreditBalance.
        /// </summary>
        public DataTable Personalbalance(string tcClientcode, int tnAngleselection, Ldcommon.ldclasslibrary loLdcommon)
        {
            DataTable loLedger = new DataTable();
            try
            {
                loLdcommon.gcErrormessage = "";
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                    loLdcommon.gcConn.Open();
                using (OracleCommand loCommand = loLdcommon.gcConn.CreateCommand())
                {
                    loCommand.CommandText = "SELECT FIRMNUMBER, OPENING, AMOUNT FROM LEDGER WHERE PARTYCODE = :PARTYCODE";
                    loCommand.Parameters.Add("PARTYCODE", tcClientcode);
                    using (OracleDataAdapter loAdapter = new OracleDataAdapter(loCommand))
                        loAdapter.Fill(loLedger);
                }
                loLdcommon.gcErrormessage = "000:Done";
            }
            catch (Exception ex)
            {
                loLdcommon.gcErrormessage = "Error : " + ex.Message;
                // On a failed read the returned table has no columns at all, while every other
                // path returns the full column set, even with no rows.
                return new DataTable();
            }

            DataTable loBalance = new DataTable();
            loBalance.Columns.Add("accountcode", typeof(string));
            loBalance.Columns.Add("FMNumber", typeof(string));
            loBalance.Columns.Add("opbal", typeof(decimal));
            loBalance.Columns.Add("tranamt", typeof(decimal));
            loBalance.Columns.Add("clbal", typeof(decimal));
            loBalance.Columns.Add("ClosingBal", typeof(decimal));
            // A null OPENING or AMOUNT makes Convert throw here, outside the try, so that error
            // reaches the caller instead of gcErrormessage. Example for one firm: rows (OPENING 1,
            // AMOUNT -500), (0, 200) and (0, 100) give Opening -500, Transactions 300 and a
            // closing of -200.
            var loFirms = loLedger.AsEnumerable()
                .GroupBy(row => Convert.ToString(row["FIRMNUMBER"]))
                .Select(firm => new
                {
                    Firm = firm.Key,
                    Opening = firm.Where(row => Convert.ToInt32(row["OPENING"]) != 0).Sum(row => Convert.ToDecimal(row["AMOUNT"])),
                    Transactions = firm.Where(row => Convert.ToInt32(row["OPENING"]) == 0).Sum(row => Convert.ToDecimal(row["AMOUNT"]))
                }).ToList();

            if (tnAngleselection == 3)
            {
                loBalance.Columns.Add("Dr", typeof(decimal));
                loBalance.Columns.Add("Cr", typeof(decimal));
                loBalance.Columns.Add("TotalDebitBalance", typeof(decimal));
                loBalance.Columns.Add("TotalCreditBalance", typeof(decimal));
                if (loFirms.Count == 0)
                    return loBalance;
                // Debits keep their sign. Firms closing at -200 and +350 give lnDebit -200,
                // lnCredit 350 and a closing of 150; a firm closing at exactly zero adds to
                // neither.
                decimal lnOpening = loFirms.Sum(f => f.Opening), lnTransactions = loFirms.Sum(f => f.Transactions);
                decimal lnDebit = loFirms.Where(f => f.Opening + f.Transactions < 0).Sum(f => f.Opening + f.Transactions);
                decimal lnCredit = loFirms.Where(f => f.Opening + f.Transactions > 0).Sum(f => f.Opening + f.Transactions);
                loBalance.Rows.Add(tcClientcode, "", lnOpening, lnTransactions, lnOpening + lnTransactions, lnOpening + lnTransactions,
                    lnDebit, lnCredit, lnDebit, lnCredit);
                return loBalance;
            }
            // Firms are ordered as strings, so firm 10 comes before firm 2.
            foreach (var loFirm in loFirms.OrderBy(f => f.Firm))
                loBalance.Rows.Add(tcClientcode, loFirm.Firm, loFirm.Opening, loFirm.Transactions,
                    loFirm.Opening + loFirm.Transactions, loFirm.Opening + loFirm.Transactions);
            return loBalance;
        }

        public void Dispose()
        {
        }
    }
}
