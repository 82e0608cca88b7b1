/*
 * Turns rows of a GST payable DataTable into Model.GSTPayableSC objects, inside the
 * BLLExciseTaxPayable class. A caller assigns the holder's Table field, then calls MapRow once per
 * row of that table. MapRow checks Table's column set to decide which optional columns to read.
 * Client, date and amount columns are read without a check. Hierarchy, invoice, income,
 * payable-state and client GST number values fall back to an empty string or zero when their
 * column is absent. A second nested class carries only a DataTable field of its own.
 */
using System;
using System.Data;
using System.Linq;

namespace BLL
{
    public partial class BLLExciseTaxPayable : DosPrinting
    {
        /// <summary>
        /// Nothing in this class sets Table, so whoever creates a holder must assign it before the
        /// first MapRow call. The same instance can then map every row of that table.
        /// </summary>
        private sealed class GstPayableTableHolder
        {
            /// <summary>
            /// Supplies the schema that MapRow checks with Columns.Contains. The check runs against
            /// this field, not against the row's own table, so it should be the table the mapped
            /// rows come from, or one with identical columns. If it is null, MapRow throws
            /// NullReferenceException at the first optional-column check.
            /// </summary>
            public DataTable Table;

            /// <summary>
            /// Reads every value through the bllBase converters, passing true to each String call.
            /// Columns read without a Contains check go straight through the DataRow indexer, which
            /// throws ArgumentException when the column does not exist, so a table lacking
            /// NBROKERAGE fails every row. Optional columns degrade quietly instead. For example, a
            /// table without CBRANCHCODE or NCGSTINCOME yields CBRANCHCODE = "" and NCGSTINCOME = 0
            /// for each row. The optional columns are looked up again on every call, once per row.
            /// </summary>
            internal Model.GSTPayableSC MapRow(DataRow r)
            {
                // The initializer assigns properties in source order. If any conversion or column
                // lookup throws, the partly filled object is never returned, so callers only see
                // fully populated instances or an exception. Because the Contains test runs per
                // property, reordering these lines changes only which error surfaces first, not
                // the result.
                var gstPayable = new Model.GSTPayableSC
                {
                    DTRANSACTIONDATE = bllBase.DateTime(r["DTRANSACTIONDATE"]),
                    CCLIENTCODE = bllBase.String(r["CCLIENTCODE"], true),
                    CCLIENTNAME = bllBase.String(r["CCLIENTNAME"], true),
                    CGSTNUMBER = bllBase.String(r["CGSTNUMBER"], true),
                    CCLIENTSTATE = bllBase.String(r["CCLIENTSTATE"], true),
                    cGstPayablestate = Table.Columns.Contains("cGstPayablestate") ? bllBase.String(r["cGstPayablestate"], true) : "",
                    NBROKERAGE = bllBase.Double(r["NBROKERAGE"]),
                    NINCLCGST = bllBase.Double(r["NINCLCGST"]),
                    NINCLSGST = bllBase.Double(r["NINCLSGST"]),
                    NINCLIGST = bllBase.Double(r["NINCLIGST"]),
                    NINCLUGST = bllBase.Double(r["NINCLUGST"]),
                    NINCLSTAMP = bllBase.Double(r["NINCLSTAMP"]),
                    NINCLOTHER = bllBase.Double(r["NINCLOTHER"]),
                    NINCLSTT = bllBase.Double(r["NINCLSTT"]),
                    NNETBROK = bllBase.Double(r["NNETBROK"]),
                    NEXCLBROKERAGE = bllBase.Double(r["NEXCLBROKERAGE"]),
                    NPROFEE = bllBase.Double(r["NPROFEE"]),
                    NOTHERINCOME = bllBase.Double(r["NPROFEE"]),
                    NGSTAPPLICABLE = bllBase.Double(r["NGSTAPPLICABLE"]),
                    NOTHERCHARGES = bllBase.Double(r["NOTHERCHARGES"]),
                    NCGSTPERCENT = bllBase.Double(r["NCGSTPERCENT"]),
                    NSGSTPERCENT = bllBase.Double(r["NSGSTPERCENT"]),
                    NIGSTPERCENT = bllBase.Double(r["NIGSTPERCENT"]),
                    NUGSTPERCENT = bllBase.Double(r["NUGSTPERCENT"]),
                    NCGSTPAYABLE = bllBase.Double(r["NCGSTPAYABLE"]),
                    NSGSTPAYABLE = bllBase.Double(r["NSGSTPAYABLE"]),
                    NIGSTPAYABLE = bllBase.Double(r["NIGSTPAYABLE"]),
                    NUGSTPAYABLE = bllBase.Double(r["NUGSTPAYABLE"]),
                    NCHGCGSTPAYABLE = bllBase.Double(r["NCHGCGSTPAYABLE"]),
                    NCHGSGSTPAYABLE = bllBase.Double(r["NCHGSGSTPAYABLE"]),
                    NCHGIGSTPAYABLE = bllBase.Double(r["NCHGIGSTPAYABLE"]),
                    NCHGUGSTPAYABLE = bllBase.Double(r["NCHGUGSTPAYABLE"]),
                    NTOTALCGSTAMOUNT = bllBase.Double(r["NTOTALCGSTAMOUNT"]),
                    NTOTALSGSTAMOUNT = bllBase.Double(r["NTOTALSGSTAMOUNT"]),
                    NTOTALIGSTAMOUNT = bllBase.Double(r["NTOTALIGSTAMOUNT"]),
                    NTOTALUGSTAMOUNT = bllBase.Double(r["NTOTALUGSTAMOUNT"]),
                    NCGSTDIFF = bllBase.Double(r["NCGSTDIFF"]),
                    NSGSTDIFF = bllBase.Double(r["NSGSTDIFF"]),
                    NIGSTDIFF = bllBase.Double(r["NIGSTDIFF"]),
                    NUGSTDIFF = bllBase.Double(r["NUGSTDIFF"]),
                    NSTAXONOTHERS = bllBase.Double(r["NSTAXONOTHERS"]),
                    cClientgstnumber = Table.Columns.Contains("cClientgstnumber") ? bllBase.String(r["cClientgstnumber"], true) : "",

                    // Hierarchy Fields
                    CBRANCHCODE = Table.Columns.Contains("CBRANCHCODE") ? bllBase.String(r["CBRANCHCODE"], true) : "",
                    CBRANCHNAME = Table.Columns.Contains("CBRANCHNAME") ? bllBase.String(r["CBRANCHNAME"], true) : "",
                    CFAMILYCODE = Table.Columns.Contains("CFAMILYCODE") ? bllBase.String(r["CFAMILYCODE"], true) : "",
                    CFAMILYNAME = Table.Columns.Contains("CFAMILYNAME") ? bllBase.String(r["CFAMILYNAME"], true) : "",
                    CSUBGROUPCODE = Table.Columns.Contains("CSUBGROUPCODE") ? bllBase.String(r["CSUBGROUPCODE"], true) : "",
                    CTERMINALCODE = Table.Columns.Contains("CTERMINALCODE") ? bllBase.String(r["CTERMINALCODE"], true) : "",
                    CSUBFAMILY = Table.Columns.Contains("CSUBFAMILY") ? bllBase.String(r["CSUBFAMILY"], true) : "",
                    CSUBFAMILYNAME = Table.Columns.Contains("CSUBFAMILYNAME") ? bllBase.String(r["CSUBFAMILYNAME"], true) : "",
                    CDEALERCODE = Table.Columns.Contains("CDEALERCODE") ? bllBase.String(r["CDEALERCODE"], true) : "",
                    CDEALERNAME = Table.Columns.Contains("CDEALERNAME") ? bllBase.String(r["CDEALERNAME"], true) : "",
                    CTEAMLEADERCODE = Table.Columns.Contains("CTEAMLEADERCODE") ? bllBase.String(r["CTEAMLEADERCODE"], true) : "",
                    CTEAMLEADERNAME = Table.Columns.Contains("CTEAMLEADERNAME") ? bllBase.String(r["CTEAMLEADERNAME"], true) : "",
                    CINTRODUCERCODE = Table.Columns.Contains("CINTRODUCERCODE") ? bllBase.String(r["CINTRODUCERCODE"], true) : "",
                    CINTRODUCERNAME = Table.Columns.Contains("CINTRODUCERNAME") ? bllBase.String(r["CINTRODUCERNAME"], true) : "",
                    CRELATIONSHIPCODE = Table.Columns.Contains("CRELATIONSHIPCODE") ? bllBase.String(r["CRELATIONSHIPCODE"], true) : "",
                    CRELATIONSHIPNAME = Table.Columns.Contains("CRELATIONSHIPNAME") ? bllBase.String(r["CRELATIONSHIPNAME"], true) : "",
                    CROCODE = Table.Columns.Contains("CROCODE") ? bllBase.String(r["CROCODE"], true) : "",
                    CRONAME = Table.Columns.Contains("CRONAME") ? bllBase.String(r["CRONAME"], true) : "",
                    CZOCODE = Table.Columns.Contains("CZOCODE") ? bllBase.String(r["CZOCODE"], true) : "",
                    CZONAME = Table.Columns.Contains("CZONAME") ? bllBase.String(r["CZONAME"], true) : "",
                    CNATIONALHEADCODE = Table.Columns.Contains("CNATIONALHEADCODE") ? bllBase.String(r["CNATIONALHEADCODE"], true) : "",
                    CNATIONALHEADNAME = Table.Columns.Contains("CNATIONALHEADNAME") ? bllBase.String(r["CNATIONALHEADNAME"], true) : "",
                    CREGIONALHEADCODE = Table.Columns.Contains("CREGIONALHEADCODE") ? bllBase.String(r["CREGIONALHEADCODE"], true) : "",
                    CREGIONALHEADNAME = Table.Columns.Contains("CREGIONALHEADNAME") ? bllBase.String(r["CREGIONALHEADNAME"], true) : "",
                    CREGIONALMANAGERCODE = Table.Columns.Contains("CREGIONALMANAGERCODE") ? bllBase.String(r["CREGIONALMANAGERCODE"], true) : "",
                    CREGIONALMANAGERNAME = Table.Columns.Contains("CREGIONALMANAGERNAME") ? bllBase.String(r["CREGIONALMANAGERNAME"], true) : "",
                    CAREAMANAGERCODE = Table.Columns.Contains("CAREAMANAGERCODE") ? bllBase.String(r["CAREAMANAGERCODE"], true) : "",
                    CAREAMANAGERNAME = Table.Columns.Contains("CAREAMANAGERNAME") ? bllBase.String(r["CAREAMANAGERNAME"], true) : "",
                    CBRANCHMANAGERCODE = Table.Columns.Contains("CBRANCHMANAGERCODE") ? bllBase.String(r["CBRANCHMANAGERCODE"], true) : "",
                    CBRANCHMANAGERNAME = Table.Columns.Contains("CBRANCHMANAGERNAME") ? bllBase.String(r["CBRANCHMANAGERNAME"], true) : "",
                    CCLUSTERHEADCODE = Table.Columns.Contains("CCLUSTERHEADCODE") ? bllBase.String(r["CCLUSTERHEADCODE"], true) : "",
                    CCLUSTERHEADNAME = Table.Columns.Contains("CCLUSTERHEADNAME") ? bllBase.String(r["CCLUSTERHEADNAME"], true) : "",
                    CTEAMMANGERCODE = Table.Columns.Contains("CTEAMMANGERCODE") ? bllBase.String(r["CTEAMMANGERCODE"], true) : "",
                    CTEAMMANAGERNAME = Table.Columns.Contains("CTEAMMANAGERNAME") ? bllBase.String(r["CTEAMMANAGERNAME"], true) : "",
                    NCGSTINCOME = Table.Columns.Contains("NCGSTINCOME") ? bllBase.Double(r["NCGSTINCOME"]) : 0,
                    NSGSTINCOME = Table.Columns.Contains("NSGSTINCOME") ? bllBase.Double(r["NSGSTINCOME"]) : 0,
                    NIGSTINCOME = Table.Columns.Contains("NIGSTINCOME") ? bllBase.Double(r["NIGSTINCOME"]) : 0,
                    NUGSTINCOME = Table.Columns.Contains("NUGSTINCOME") ? bllBase.Double(r["NUGSTINCOME"]) : 0,
                    CINVOICENUMBER = Table.Columns.Contains("CINVOICENUMBER") ? bllBase.String(r["CINVOICENUMBER"], true) : ""
                };
                // A new object is built on each call with no caching, so mapping the same row
                // twice gives two separate instances with equal values.
                return gstPayable;
            }
        }

        private sealed partial class GstPayableRowMapper
        {
            /// <summary>
            /// A public DataTable field that is null until something assigns it.
            /// </summary>
            public DataTable Table;
        }
    }
}
