/*
 * Builds an AuditNoDeliverySC object from one DataRow of no-delivery audit data. Most text and
 * numeric columns are read only when Table has them, and fall back to "" or 0 otherwise. The date
 * columns are read with no such check, so a row without them fails. AuditRowMapper2 only holds a
 * public SourceTable field here.
 */
using Model;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
namespace BLL
{
    public partial class bllAuditAcGeneralDtls : BllDisposable
    {
        private sealed partial class AuditNoDeliveryRowMapper
        {
            /// <summary>
            /// The column checks look at Table, not row.Table, so row should come from a table with
            /// the same columns. If Table lists a column that row's table lacks, reading it throws.
            /// </summary>
            internal AuditNoDeliverySC MapAuditNoDelivery(DataRow row)
            {
                // Table is read once into a local and then used for every Contains check below.
                DataTable dt = Table;
                // The six D-prefixed date columns and DMODDATE are indexed without a Contains
                // check. If any of them is missing from the row's table, the indexer throws an
                // ArgumentException.
                return new AuditNoDeliverySC
                {
                    CEXCHANGE = dt.Columns.Contains("CEXCHANGE") ? bllBase.String(row["CEXCHANGE"], true) : "",
                    CBOOKTYPE = dt.Columns.Contains("CBOOKTYPE") ? bllBase.String(row["CBOOKTYPE"], true) : "",
                    NSETTLEMENT = dt.Columns.Contains("NSETTLEMENT") ? bllBase.Double(row["NSETTLEMENT"]) : 0,
                    CSCRIPCODE = dt.Columns.Contains("CSCRIPCODE") ? bllBase.StringWithoutTrim(row["CSCRIPCODE"], true) : "",
                    CSCRIPNAME = dt.Columns.Contains("CSCRIPNAME") ? bllBase.String(row["CSCRIPNAME"], true) : "",
                    COLDNODELIVERY = dt.Columns.Contains("COLDNODELIVERY") ? bllBase.String(row["COLDNODELIVERY"], true) : "",
                    CNEWNODELIVERY = dt.Columns.Contains("CNEWNODELIVERY") ? bllBase.String(row["CNEWNODELIVERY"], true) : "",
                    DOLDLDATETIME = bllBase.DateTime(row["DOLDLDATETIME"]),
                    DNEWLDATETIME = bllBase.DateTime(row["DNEWLDATETIME"]),
                    DOLDNDSTARTDATE = bllBase.DateTime(row["DOLDNDSTARTDATE"]),
                    DNEWNDSTARTDATE = bllBase.DateTime(row["DNEWNDSTARTDATE"]),
                    DOLDNDENDDATE = bllBase.DateTime(row["DOLDNDENDDATE"]),
                    DNEWNDENDDATE = bllBase.DateTime(row["DNEWNDENDDATE"]),
                    CMODULE = dt.Columns.Contains("CMODULE") ? bllBase.String(row["CMODULE"], true) : "",
                    CINTERNALACTION = dt.Columns.Contains("CINTERNALACTION") ? bllBase.String(row["CINTERNALACTION"], true) : "",
                    CMACHINEIP = dt.Columns.Contains("CMACHINEIP") ? bllBase.String(row["CMACHINEIP"], true) : "",
                    DMODDATE = bllBase.DateTime(row["DMODDATE"]),
                    CUSERNAME = dt.Columns.Contains("CUSERNAME") ? bllBase.String(row["CUSERNAME"], true) : ""
                };
            }
        }

        private sealed partial class AuditRowMapper2
        {
            public DataTable SourceTable;
        }
    }
}
