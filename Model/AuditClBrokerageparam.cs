/*
 * Carries the filter for a client brokerage audit query: the account-or-operator choice, account
 * code, date range, exchange and book type scopes, and operator.
 */
using System;

namespace Model
{
    /// <summary>AuditClBrokerageparam: the values DAL and BLL set and read on it.</summary>
    public class AuditClBrokerageparam
    {
        public int nAcctorOperator { get; set; }
        public string cAccountcode { get; set; }
        public int nIgnoreacctopname { get; set; }
        /// <summary>
        /// Dates and the two entire-scope flags are strings, while the other two flags are ints.
        /// </summary>
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public string nEntireexchange { get; set; }
        public string cExchangecode { get; set; }
        public string nEntirebooktype { get; set; }
        public string cBooktypecode { get; set; }
        public string cOperator { get; set; }
    }
}
