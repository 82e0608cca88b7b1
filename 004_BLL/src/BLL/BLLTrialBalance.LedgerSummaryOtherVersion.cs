/*
 * Builds the rows of the ledger balance summary report. It reads a command string from the request
 * XML and runs it through objDb to get a DataTable, then copies each row into a
 * getFinancialSummary object. A null table is passed back as null, and a table with no rows gives
 * an empty list. Columns that carry names and sales-hierarchy details are read only when the table
 * has them, so the same mapping works whether or not the query returns those columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using Reports;
using Model;
using DAL;
namespace BLL
{
    /// <summary>
    /// Description		:   This file is Implementing Business Logics for TRIAL BALANCE (Ledger Balance Details Reports)
    /// </summary>
    public partial class BLLTrialBalance : BllDisposable
    {
        /// <summary>
        /// Description			:	This function is used To Get Ledger Balance Summary
        /// Parameters          :   ptXDoc - XML Doc
        /// Returns				:	List
        /// </summary>
        public List<getFinancialSummary> getLedgerBalanceSummary(XDocument ptXDoc)
        {
            // The list starts empty, so a table with zero rows gives an empty list rather than
            // null; callers must handle both outcomes.
            List<getFinancialSummary> rptList = new List<getFinancialSummary>();
            // The leading "*" selects the root element and "//" then searches all its descendants,
            // so the enduser element may sit at any depth below the root.
            string ldXpath = "*//enduser/GETLEDGERBALANCESUMMARY";
            // The text found at that path is passed unchanged to objDb as the command to run, so
            // the request XML alone decides which query produces the report.
            string ldStrSp = ModUtil.GetXmlValue(ptXDoc, ldXpath);
            DataTable dtbl = objDb.GetDataTable(ldStrSp);

            // Returning null here keeps a failed or missing table separate from a valid result
            // that has no rows.
            if (dtbl == null)
            {
                return null;
            }
            // The projection runs only when there is at least one row; otherwise the empty list
            // from above is returned unchanged.
            if (dtbl.Rows.Count > 0)
            {
                // The query yields one object per row, in table order. Columns such as CCODE, the
                // debit and credit amounts, the branch, region and zone fields and CMOBILENO are
                // read without a check. A result set missing any of them makes the DataTable
                // indexer throw instead of returning a partial list.
                rptList = (from rDr in dtbl.AsEnumerable()
                           select new getFinancialSummary()
                           {
                               // CODE and CBRANCHCODE go through StringWithoutTrim while the other
                               // text columns use String, so keep that split when adding code
                               // fields. DrCrCombine joins the debit and credit net figures, each
                               // converted to double, with the separator " $#  ". For example,
                               // 1500.5 and 0 give "1500.5 $#  0", formatted with the current
                               // culture. Each optional column is checked with Columns.Contains
                               // and becomes "" when absent, and that check runs again for every
                               // row.
                               CODE = bllBase.StringWithoutTrim(rDr["CCODE"], true),
                               ACCTNAME = bllBase.String(rDr["CACCTNAME"], true),
                               CBRANCHCODE = bllBase.StringWithoutTrim(rDr["CBRANCHCODE"], true),
                               CFAMILYCODE = bllBase.String(rDr["CFAMILYCODE"], true),
                               CTERMCODE = bllBase.String(rDr["CTERMCODE"], true),
                               CSUBFAMILY = bllBase.String(rDr["CSUBFAMILY"], true),
                               CDEALERCODE = bllBase.String(rDr["CDEALERCODE"], true),
                               CTEAMLEADER = bllBase.String(rDr["CTEAMLEADER"], true),
                               CINTRODUCERCODE = bllBase.String(rDr["CINTRODUCERCODE"], true),
                               CRELATIONSHIPCODE = bllBase.String(rDr["CRELATIONSHIPCODE"], true),
                               DRAMOUNT = bllBase.Decimal(rDr["NDRAMOUNT"]),
                               CRAMOUNT = bllBase.Decimal(rDr["NCRAMOUNT"]),
                               DAY1TOTALDR = bllBase.Double(rDr["NDAY1TOTALDR"]),
                               DAY1TOTALCR = bllBase.Double(rDr["NDAY1TOTALCR"]),
                               DAY2TOTALDR = bllBase.Double(rDr["NDAY2TOTALDR"]),
                               DAY2TOTALCR = bllBase.Double(rDr["NDAY2TOTALCR"]),
                               DAY3TOTALDR = bllBase.Double(rDr["NDAY3TOTALDR"]),
                               DAY3TOTALCR = bllBase.Double(rDr["NDAY3TOTALCR"]),
                               DRNETFIG = bllBase.Decimal(rDr["NDRNETFIG"]),
                               CRNETFIG = bllBase.Decimal(rDr["NCRNETFIG"]),
                               CBRANCHNAME = bllBase.String(rDr["CBRANCHNAME"], true),
                               CROCODE = bllBase.String(rDr["CROCODE"], true),
                               CRONAME = bllBase.String(rDr["CRONAME"], true),
                               CZOCODE = bllBase.String(rDr["CZOCODE"], true),
                               CZONAME = bllBase.String(rDr["CZONAME"], true),
                               DrCrCombine = Convert.ToString(bllBase.Double(rDr["NDRNETFIG"])) + " $#  " + Convert.ToString(bllBase.Double(rDr["NCRNETFIG"])),
                               Cfamilyname = !dtbl.Columns.Contains("CFAMILYNAME") ? "" : bllBase.String(rDr["CFAMILYNAME"], true),
                               Csubfamilyname = !dtbl.Columns.Contains("CSUBFAMILYNAME") ? "" : bllBase.String(rDr["CSUBFAMILYNAME"], true),
                               Cdealername = !dtbl.Columns.Contains("CDEALERCODENAME") ? "" : bllBase.String(rDr["CDEALERCODENAME"], true),
                               Cteamleadername = !dtbl.Columns.Contains("CTEAMLEADERCODENAME") ? "" : bllBase.String(rDr["CTEAMLEADERCODENAME"], true),
                               Cintroducername = !dtbl.Columns.Contains("CINTRODUCERNAME") ? "" : bllBase.String(rDr["CINTRODUCERNAME"], true),
                               Crelationshipname = !dtbl.Columns.Contains("CRELATIONSHIPNAME") ? "" : bllBase.String(rDr["CRELATIONSHIPNAME"], true),
                               Cnationalheadcode = !dtbl.Columns.Contains("CNATIONALHEADCODE") ? "" : bllBase.String(rDr["CNATIONALHEADCODE"], true),

                               Cnationalheadname = !dtbl.Columns.Contains("CNATIONALHEADNAME") ? "" : bllBase.String(rDr["CNATIONALHEADNAME"], true),

                               Cregionalheadcode = !dtbl.Columns.Contains("CREGIONALHEADCODE") ? "" : bllBase.String(rDr["CREGIONALHEADCODE"], true),

                               Cregionalheadname = !dtbl.Columns.Contains("CREGIONALHEADNAME") ? "" : bllBase.String(rDr["CREGIONALHEADNAME"], true),

                               Cregionalmanagercode = !dtbl.Columns.Contains("CREGIONALMANAGERCODE") ? "" : bllBase.String(rDr["CREGIONALMANAGERCODE"], true),

                               Cregionalmanagername = !dtbl.Columns.Contains("CREGIONALMANAGERNAME") ? "" : bllBase.String(rDr["CREGIONALMANAGERNAME"], true),

                               Careamanagercode = !dtbl.Columns.Contains("CAREAMANAGERCODE") ? "" : bllBase.String(rDr["CAREAMANAGERCODE"], true),

                               Careamanagername = !dtbl.Columns.Contains("CAREAMANAGERNAME") ? "" : bllBase.String(rDr["CAREAMANAGERNAME"], true),

                               Cbranchmanagercode = !dtbl.Columns.Contains("CBRANCHMANAGERCODE") ? "" : bllBase.String(rDr["CBRANCHMANAGERCODE"], true),

                               Cbranchmanagername = !dtbl.Columns.Contains("CBRANCHMANAGERNAME") ? "" : bllBase.String(rDr["CBRANCHMANAGERNAME"], true),

                               Cclusterheadcode = !dtbl.Columns.Contains("CCLUSTERHEADCODE") ? "" : bllBase.String(rDr["CCLUSTERHEADCODE"], true),

                               Cclusterheadname = !dtbl.Columns.Contains("CCLUSTERHEADNAME") ? "" : bllBase.String(rDr["CCLUSTERHEADNAME"], true),
                               Cteammanagercode = !dtbl.Columns.Contains("CTEAMMANAGERCODE") ? "" : bllBase.String(rDr["CTEAMMANAGERCODE"], true),

                               Cteammanagername = !dtbl.Columns.Contains("CTEAMMANAGERNAME") ? "" : bllBase.String(rDr["CTEAMMANAGERNAME"], true),
                               CMobileNo = bllBase.String(rDr["CMOBILENO"], true)

                           }).ToList();

            }
            // Holds the mapped rows when the table had any, or else the empty list created at the
            // start; never null at this point.
            return rptList;
        }
    }
}
