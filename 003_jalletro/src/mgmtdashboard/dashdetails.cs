/*
 * Reads dashboard detail data. Each method runs one database procedure through the session it is
 * given, usually for a single transaction date, and returns a detached copy of that procedure's
 * first result table. UpdateReportgenstats differs: it turns the procedure's first value into an
 * int. The quoted names in each call, not the C# parameter names, are what the procedure receives,
 * so renaming a parameter changes nothing but editing a quoted string does. The methods read no
 * fields and depend only on their arguments and the session.
 */
using System;
using System.Data;
using Ldcommon;

namespace mgmtdashboard
{
    /// <summary>
    /// The dashdetails jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class dashdetails
    {
        public DataTable Billprocessdetails(DateTime tdTransactiondate, ldclasslibrary loLdcommon)
        {
            // The empty name list means nothing is read back by name, only tables. Tables[0]
            // throws IndexOutOfRangeException if the procedure answers with no table.
            DataSet loResult = loLdcommon.Ld_Procedure("Billprocessdetails", new string[0],
                "tdTransactiondate", tdTransactiondate);
            // Copy gives the caller a table that belongs to no DataSet. It can then be bound or
            // added to another DataSet without the ArgumentException a table already owned by a
            // DataSet would raise.
            return loResult.Tables[0].Copy();
        }

        public DataTable Clientdormant(DateTime tdLTradingDate, ldclasslibrary loLdcommon)
        {
            // The date is sent under the name tdLTradingDate here, not tdTransactiondate, and the
            // procedure receives it by that name.
            DataSet loResult = loLdcommon.Ld_Procedure("Clientdormant", new string[0],
                "tdLTradingDate", tdLTradingDate);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Every reader returns a fresh copy on each call, so two calls for the same date give two
        /// independent tables; nothing is cached.
        /// </summary>
        public DataTable Clientopening(DateTime tdTransactiondate, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Clientopening", new string[0],
                "tdTransactiondate", tdTransactiondate);
            return loResult.Tables[0].Copy();
        }

        public DataTable Contractdetails(DateTime tdTransactiondate, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Contractdetails", new string[0],
                "tdTransactiondate", tdTransactiondate);
            return loResult.Tables[0].Copy();
        }

        public DataTable EarlyPayindeliveries(DateTime tdTransactiondate, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("EarlyPayindeliveries", new string[0],
                "tdTransactiondate", tdTransactiondate);
            return loResult.Tables[0].Copy();
        }

        public DataTable Globalmargin(DateTime tdTransactiondate, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Globalmargin", new string[0],
                "tdTransactiondate", tdTransactiondate);
            return loResult.Tables[0].Copy();
        }

        public DataTable Institutiondetails(DateTime tdTransactiondate, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Institutiondetails", new string[0],
                "tdTransactiondate", tdTransactiondate);
            return loResult.Tables[0].Copy();
        }

        public DataTable LogicalLimitdetails(DateTime tdTransactiondate, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("LogicalLimitdetails", new string[0],
                "tdTransactiondate", tdTransactiondate);
            return loResult.Tables[0].Copy();
        }

        public DataTable LogicalStockdetails(DateTime tdTransactiondate, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("LogicalStockdetails", new string[0],
                "tdTransactiondate", tdTransactiondate);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Masterdatadetails and Masternonsettledatadetails run distinct procedures with the same
        /// single date pair and share no result.
        /// </summary>
        public DataTable Masterdatadetails(DateTime tdTransactiondate, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Masterdatadetails", new string[0],
                "tdTransactiondate", tdTransactiondate);
            return loResult.Tables[0].Copy();
        }

        public DataTable Masternonsettledatadetails(DateTime tdTransactiondate, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Masternonsettledatadetails", new string[0],
                "tdTransactiondate", tdTransactiondate);
            return loResult.Tables[0].Copy();
        }

        public DataTable Mg13details(DateTime tdTransactiondate, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Mg13details", new string[0],
                "tdTransactiondate", tdTransactiondate);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// MtfMarkup, ProductMarkup and SourceMarkup each run their own procedure, so getting all
        /// three takes three calls for the same date.
        /// </summary>
        public DataTable MtfMarkup(DateTime tdTransactiondate, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("MtfMarkup", new string[0],
                "tdTransactiondate", tdTransactiondate);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// tnValue is passed unchanged as a second pair after the date; whatever it selects is
        /// decided by the procedure.
        /// </summary>
        public DataTable ObligationTally(DateTime tdTransactiondate, ldclasslibrary loLdcommon, int tnValue)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("ObligationTally", new string[0],
                "tdTransactiondate", tdTransactiondate, "tnValue", tnValue);
            return loResult.Tables[0].Copy();
        }

        public DataTable PaymentReleasedetails(DateTime tdTransactiondate, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("PaymentReleasedetails", new string[0],
                "tdTransactiondate", tdTransactiondate);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Pledgedetails and Unpledgedetails are separate procedures, and each returns only its own
        /// first table.
        /// </summary>
        public DataTable Pledgedetails(DateTime tdTransactiondate, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Pledgedetails", new string[0],
                "tdTransactiondate", tdTransactiondate);
            return loResult.Tables[0].Copy();
        }

        public DataTable Poadetails(DateTime tdTransactiondate, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Poadetails", new string[0],
                "tdTransactiondate", tdTransactiondate);
            return loResult.Tables[0].Copy();
        }

        public DataTable ProbableShortagedeliveries(DateTime tdTransactiondate, ldclasslibrary loLdcommon,
            DateTime tdTransactiondate2)
        {
            // Both dates go through as given, in this order; nothing here checks that
            // tdTransactiondate2 is later than or differs from tdTransactiondate.
            DataSet loResult = loLdcommon.Ld_Procedure("ProbableShortagedeliveries", new string[0],
                "tdTransactiondate", tdTransactiondate, "tdTransactiondate2", tdTransactiondate2);
            return loResult.Tables[0].Copy();
        }

        public DataTable ProductMarkup(DateTime tdTransactiondate, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("ProductMarkup", new string[0],
                "tdTransactiondate", tdTransactiondate);
            return loResult.Tables[0].Copy();
        }

        public DataTable Ps03details(DateTime tdTransactiondate, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Ps03details", new string[0],
                "tdTransactiondate", tdTransactiondate);
            return loResult.Tables[0].Copy();
        }

        public DataTable Reportstatsdetails(DateTime tdTransactiondate, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Reportstatsdetails", new string[0],
                "tdTransactiondate", tdTransactiondate);
            return loResult.Tables[0].Copy();
        }

        public DataTable Segregationstatus(DateTime tdTransactiondate, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Segregationstatus", new string[0],
                "tdTransactiondate", tdTransactiondate);
            return loResult.Tables[0].Copy();
        }

        public DataTable SourceMarkup(DateTime tdTransactiondate, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("SourceMarkup", new string[0],
                "tdTransactiondate", tdTransactiondate);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Stampdetails and Stampdifference, like the Stt pair below, come from separate
        /// procedures, so comparing details with differences takes two calls.
        /// </summary>
        public DataTable Stampdetails(DateTime tdTransactiondate, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Stampdetails", new string[0],
                "tdTransactiondate", tdTransactiondate);
            return loResult.Tables[0].Copy();
        }

        public DataTable Stampdifference(DateTime tdTransactiondate, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Stampdifference", new string[0],
                "tdTransactiondate", tdTransactiondate);
            return loResult.Tables[0].Copy();
        }

        public DataTable Sttdetails(DateTime tdTransactiondate, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Sttdetails", new string[0],
                "tdTransactiondate", tdTransactiondate);
            return loResult.Tables[0].Copy();
        }

        public DataTable Sttdifference(DateTime tdTransactiondate, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Sttdifference", new string[0],
                "tdTransactiondate", tdTransactiondate);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// The three Top100 readers are separate procedures, and no row count is enforced in this
        /// code; the returned table holds whatever rows the procedure gives.
        /// </summary>
        public DataTable Top100manualcredit(DateTime tdTransactiondate, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Top100manualcredit", new string[0],
                "tdTransactiondate", tdTransactiondate);
            return loResult.Tables[0].Copy();
        }

        public DataTable Top100payment(DateTime tdTransactiondate, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Top100payment", new string[0],
                "tdTransactiondate", tdTransactiondate);
            return loResult.Tables[0].Copy();
        }

        public DataTable Top100receipt(DateTime tdTransactiondate, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Top100receipt", new string[0],
                "tdTransactiondate", tdTransactiondate);
            return loResult.Tables[0].Copy();
        }

        public DataTable Transactiondetails(DateTime tdTransactiondate, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Transactiondetails", new string[0],
                "tdTransactiondate", tdTransactiondate);
            return loResult.Tables[0].Copy();
        }

        public DataTable Unpledgedetails(DateTime tdTransactiondate, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Unpledgedetails", new string[0],
                "tdTransactiondate", tdTransactiondate);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Sends report-generation counts and returns an int taken from the procedure's answer
        /// rather than a table.
        /// </summary>
        public int UpdateReportgenstats(ldclasslibrary loLdcommon, bool tlFirsttime, string tcUser,
            DateTime tdTransactiondt, long tnTotalrecords, long tnSucessrecords, long tnFailurerecords,
            int tnSequencenumber, string tcReporttype)
        {
            // The three counts go as long, tlFirsttime as bool, and tnSequencenumber and
            // tcReporttype follow last. Unlike the readers, this method copies no table.
            DataSet loResult = loLdcommon.Ld_Procedure("UpdateReportgenstats", new string[0],
                "tlFirsttime", tlFirsttime, "tcUser", tcUser, "tdTransactiondt", tdTransactiondt,
                "tnTotalrecords", tnTotalrecords, "tnSucessrecords", tnSucessrecords,
                "tnFailurerecords", tnFailurerecords, "tnSequencenumber", tnSequencenumber,
                "tcReporttype", tcReporttype);
            // Ld_Firstvalue gives the answer as a string, which is converted on the next line.
            string lcFirstvalue = ldclasslibrary.Ld_Firstvalue(loResult);
            // An empty string becomes 0. Any other text must parse as an int: "17" gives 17, "abc"
            // throws FormatException and "3000000000" throws OverflowException. A null string also
            // yields 0, since Convert.ToInt32 maps null to 0.
            return lcFirstvalue == "" ? 0 : Convert.ToInt32(lcFirstvalue);
        }
    }
}
