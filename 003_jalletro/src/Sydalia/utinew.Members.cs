using System;
using System.Data;
using Ldcommon;
using OracleErrortrap;

namespace Sydalia
{
    /// <summary>
    /// The reports DAL asks utinew for. Each runs its stored procedure on the session's
    /// connection and returns the rows it gives (null when it fails); the status is left in the
    /// session's gcErrormessage.
    /// </summary>
    public partial class utinew : IDisposable
    {
        /// <summary>The domicile countries (tnAngleselection 1) or the delivery rules (2).</summary>
        public DataTable getScbdomiciledetails(int tnAngleselection, ldclasslibrary loLdcommon)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_utinew.getScbdomiciledetails", "p_angleselection", tnAngleselection);
        }

        /// <summary>The clients' funds as actually settled on the transaction date, at the market date.</summary>
        public DataTable Actualsettlementofclfund(ldclasslibrary loLdcommon, DateTime tdTransactiondate, DateTime tdMarketdate)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_utinew.Actualsettlementofclfund", "p_transactiondate", tdTransactiondate, "p_marketdate", tdMarketdate);
        }

        /// <summary>The audit trail of an operator's (or every operator's) work between two dates.</summary>
        public DataTable AuditUsukdetails(DateTime tdStartdate, DateTime tdEnddate, int tnDatasessionid, string tcOperator, int tnAngleselection, ldclasslibrary loLdcommon)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_utinew.AuditUsukdetails", "p_startdate", tdStartdate, "p_enddate", tdEnddate, "p_operator", tcOperator, "p_angleselection", tnAngleselection);
        }

        /// <summary>
        /// The Norkom client master: every client, or those opened (tnEntiredate 0) or modified
        /// (tnEntiremodified 0) between the two dates, of a branch and region when given.
        /// </summary>
        public DataTable getNorkom(ldclasslibrary loLdcommon, int tnAngleselection, int tnEntiredate, DateTime tdFromdate, DateTime tdTodate, int tnEntiremodified, string tcBranchcode, string tcRegioncode)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_utinew.getNorkom", "p_angleselection", tnAngleselection, "p_entiredate", tnEntiredate, "p_fromdate", tdFromdate, "p_todate", tdTodate,
                "p_entiremodified", tnEntiremodified, "p_branchcode", tcBranchcode, "p_regioncode", tcRegioncode);
        }

        /// <summary>The positions the automatic square-off closed on a day, set against the trades.</summary>
        public DataTable Autopostionsqoffreconcile(ldclasslibrary loLdcommon, DateTime tdTransactiondate)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_utinew.Autopostionsqoffreconcile", "p_transactiondate", tdTransactiondate);
        }

        /// <summary>
        /// The clients' positions to square off automatically: the debit over tnMinsquareoffdebit,
        /// valued below market by tnBelowmktpercent, with the brokerage (tnBrokpercent, at least
        /// tnMinbrokerage) by the given method.
        /// </summary>
        public DataTable AutoPositionSquareoff(ldclasslibrary loLdcommon, DateTime tdTransactiondate, DateTime tdMarketdate, double tnMinbrokerage, double tnBrokpercent, double tnBelowmktpercent,
            string tcSqoffmethod, int tnMinsquareoffdebit, int tnAngleselection, int tnPreviousyear, int tnIgnoresebimtf, int tnSebimtfproductcode)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_utinew.AutoPositionSquareoff", "p_transactiondate", tdTransactiondate, "p_marketdate", tdMarketdate, "p_minbrokerage", tnMinbrokerage,
                "p_brokpercent", tnBrokpercent, "p_belowmktpercent", tnBelowmktpercent, "p_sqoffmethod", tcSqoffmethod, "p_minsquareoffdebit", tnMinsquareoffdebit,
                "p_angleselection", tnAngleselection, "p_previousyear", tnPreviousyear, "p_ignoresebimtf", tnIgnoresebimtf, "p_sebimtfproductcode", tnSebimtfproductcode);
        }

        /// <summary>The clients' positions due for square-off on the day, by market, illiquid and POA dates.</summary>
        public DataTable PositionSquareoff(ldclasslibrary loLdcommon, DateTime tdCurrentdate, DateTime tdMarketdate, DateTime tdIlliquiddate, DateTime tdPoadate, int tnPreviousyear, int tnIgnoresebimtf,
            int tnSebimtfproductcode, int tnOnlysebimtf)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_utinew.PositionSquareoff", "p_currentdate", tdCurrentdate, "p_marketdate", tdMarketdate, "p_illiquiddate", tdIlliquiddate, "p_poadate", tdPoadate,
                "p_previousyear", tnPreviousyear, "p_ignoresebimtf", tnIgnoresebimtf, "p_sebimtfproductcode", tnSebimtfproductcode, "p_onlysebimtf", tnOnlysebimtf);
        }

        /// <summary>The market, illiquid and POA dates the square-off of the day works with.</summary>
        public DataTable PositionSquareoffdates(ldclasslibrary loLdcommon, DateTime tdCurrentdate, int tnPreviousyear)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_utinew.PositionSquareoffdates", "p_currentdate", tdCurrentdate, "p_previousyear", tnPreviousyear);
        }

        /// <summary>The client's depository accounts for his 2-or-3-in-one account.</summary>
        public DataTable getWmsdpdetails(string tcClientcode, ldclasslibrary loLdcommon)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_utinew.getWmsdpdetails", "p_clientcode", tcClientcode);
        }

        /// <summary>The client's bank accounts for his 2-or-3-in-one account.</summary>
        public DataTable getWmsbankdetails(string tcClientcode, ldclasslibrary loLdcommon)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_utinew.getWmsbankdetails", "p_clientcode", tcClientcode);
        }

        /// <summary>The client's 2-or-3-in-one account: trading, bank and depository together.</summary>
        public DataTable get2or3inonedetails(string tcClientcode, ldclasslibrary loLdcommon)
        {
            return oraprocedure.Fill(loLdcommon, "pkg_utinew.get2or3inonedetails", "p_clientcode", tcClientcode);
        }

        /// <summary>utinew holds nothing of its own to free.</summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
