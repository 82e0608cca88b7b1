/*
 * Fetches a client brokerage summary from the data layer as a DataTable and maps each row to a
 * Model.getClientBrokerage. getClientBrokerageSummary unpacks the parameter object into the DAL
 * query, passes the table to getClientBrokerageSummaryTable and returns that list. A failure in
 * either the query or the mapping is logged with the caller's timestamp and yields an empty list
 * instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using DAL;
using BLL;
using System.Windows.Forms;
using Model;

namespace BLL
{
    public partial class BLLClientwiszalriFenage : BllDisposable
    {
        /// <summary>
        /// The timestamp is used only when logging a failure; every filter value comes from prm.
        /// </summary>
        public static List<Model.getClientBrokerage> getClientBrokerageSummary(getClientBrokerageSummaryParams prm, string timestamp)
        {
            try
            {
                // The DAL object is disposed when this block exits, on both the return path and
                // the exception path.
                using (DAL.ClientwiseBrok o = new DAL.ClientwiseBrok())
                {
                    // The arguments are passed in a fixed order: FDT and TDT, MinBrok,
                    // AccountCode, MemberCode, Exchange, Segment, then OrderByKey.
                    DataTable dt = o.getClientBrokerageSummary(prm.FDT, prm.TDT, prm.MinBrok, prm.AccountCode, prm.MemberCode, prm.Exchange, prm.Segment, prm.OrderByKey);
                    // The mapper materialises its list with ToList inside this try block, so any
                    // exception thrown while reading a row is caught below.
                    return getClientBrokerageSummaryTable(dt);
                }
            }
            catch (Exception ex)
            {
                // The exception's message and the exception itself are logged with the current
                // managed thread id, the caller's timestamp and a fixed 0.
                Write(ex.Message, ex, Thread.CurrentThread.ManagedThreadId, timestamp, 0);
            }
            // This is reached only after a logged exception, so callers get an empty list rather
            // than null.
            return new List<Model.getClientBrokerage>();
        }
        private static List<Model.getClientBrokerage> getClientBrokerageSummaryTable(DataTable dt)
        {
            // Most columns are optional: when a column is absent, its text field becomes "" and
            // its numeric field becomes 0, and numeric values go through FormatNumber with 2. The
            // family, sub, term, dealer, team leader, intro, relationship and branch codes, and
            // Iq_dopeningdate, are read without a check. For example, a table with no "Refund"
            // column sets Refund to 0, but a table with no "Iq_branchcode" column makes the
            // DataRow indexer throw, which aborts every row and leads the caller to return an
            // empty list.
            return dt.AsEnumerable().Select(dr => new Model.getClientBrokerage()
            {
                AccountCode = dt.Columns.Contains("AccountCode") ? StringWithoutTrim(dr["AccountCode"]) : "",
                AccountName = dt.Columns.Contains("AccountName") ? StringWithoutTrim(dr["AccountName"]) : "",
                NorBrok = dt.Columns.Contains("Iq_norbrok") ? FormatNumber(Double(dr["Iq_norbrok"]), 2) : 0,
                Nnorrefund = dt.Columns.Contains("Nnorrefund") ? FormatNumber(Double(dr["Nnorrefund"]), 2) : 0,
                DelBrok = dt.Columns.Contains("Iq_delbrok") ? FormatNumber(Double(dr["Iq_delbrok"]), 2) : 0,
                Ndelrefund = dt.Columns.Contains("Ndelrefund") ? FormatNumber(Double(dr["Ndelrefund"]), 2) : 0,
                FutBrok = dt.Columns.Contains("Iq_futbrok") ? FormatNumber(Double(dr["Iq_futbrok"]), 2) : 0,
                Nfutrefund = dt.Columns.Contains("Nfutrefund") ? FormatNumber(Double(dr["Nfutrefund"]), 2) : 0,
                OptBrok = dt.Columns.Contains("Iq_optbrok") ? FormatNumber(Double(dr["Iq_optbrok"]), 2) : 0,
                Noptrefund = dt.Columns.Contains("Noptrefund") ? FormatNumber(Double(dr["Noptrefund"]), 2) : 0,
                Brokerage = dt.Columns.Contains("Brokerage") ? FormatNumber(Double(dr["Brokerage"]), 2) : 0,
                Refund = dt.Columns.Contains("Refund") ? FormatNumber(Double(dr["Refund"]), 2) : 0,
                BalanceBrok = dt.Columns.Contains("Iq_balancebrok") ? FormatNumber(Double(dr["Iq_balancebrok"]), 2) : 0,
                InclTax = dt.Columns.Contains("Inclutaxes") ? FormatNumber(Double(dr["Inclutaxes"]), 2) : 0,
                FamilyCode = String(dr["Iq_familycode"]),
                SubCode = String(dr["Iq_subcode"]),
                SubFamily = String(dr["Iq_subfamily"]),
                CtermCode = String(dr["Iq_ctermcode"]),
                CDealerCode = String(dr["Clientdealercode"]),
                Teamleadercode = String(dr["Iq_teamleadercode"]),
                IntroCode = String(dr["Iq_introcode"]),
                RelationshipCode = String(dr["Iq_relationshipcode"]),
                BranchCode = String(dr["Iq_branchcode"]),
                RegionCode = dt.Columns.Contains("regioncode") ? String(dr["regioncode"]) : "",
                RegionName = dt.Columns.Contains("regionname") ? String(dr["regionname"]) : "",
                ZonalCode = dt.Columns.Contains("zonecode") ? String(dr["zonecode"]) : "",
                ZonalName = dt.Columns.Contains("zonename") ? String(dr["zonename"]) : "",
                BranchName = dt.Columns.Contains("branchname") ? String(dr["branchname"]) : "",
                CexchLevel = dt.Columns.Contains("Iq_cexchlevel") ? String(dr["Iq_cexchlevel"]) : "",
                cDealerName = dt.Columns.Contains("Cdealername") ? String(dr["Cdealername"]) : "",
                cDopeningdate = DateTime(dr["Iq_dopeningdate"]),
                Ndealerpercent = dt.Columns.Contains("ndealerpercent") ? FormatNumber(Double(dr["ndealerpercent"]), 2) : 0,
                Nrelationpercent = dt.Columns.Contains("nrelationpercent") ? FormatNumber(Double(dr["nrelationpercent"]), 2) : 0,
                Ndealerrefund = dt.Columns.Contains("nDealerRefund") ? FormatNumber(Double(dr["nDealerRefund"]), 2) : 0,
                cRelationshipname = dt.Columns.Contains("crelationshipname") ? String(dr["crelationshipname"]) : "",
                Nrelationrefund = dt.Columns.Contains("Nrelationrefund") ? FormatNumber(Double(dr["Nrelationrefund"]), 2) : 0
            }).ToList();
        }
    }
}
