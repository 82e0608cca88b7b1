/*
 * Converts DataRow records that carry paired old and new values of one audited record into
 * AuditPhyCertSC objects for the bllAuditAcGeneralDtls business class. A caller assigns
 * RowMapper6.Table and then calls MapRow once per row. Apart from that table reference the mapper
 * keeps no state, so one instance can be reused for every row of the same table. Most columns are
 * optional and fall back to 0 or an empty string when the table lacks them, but the date columns
 * must be present. RowMapper holds only a table reference.
 */
using System;
using System.Data;
using Model;
using Reports;

namespace BLL
{
    public partial class bllAuditAcGeneralDtls : BllDisposable
    {
        /// <summary>
        /// Each MapRow call builds a new AuditPhyCertSC, so mapped objects share nothing with each
        /// other or with the mapper. Table is a public field, so reassigning it between calls
        /// changes which columns later calls treat as present.
        /// </summary>
        private sealed class RowMapper6
        {
            /// <summary>
            /// Must be assigned before MapRow is called. If it is null, the first Table.Columns
            /// access throws a NullReferenceException. It should be the table the mapped rows
            /// belong to. The presence checks consult this table while the values are read from the
            /// row, so a mismatch can pass a check and then fail on the read.
            /// </summary>
            public DataTable Table;

            /// <summary>
            /// Each optional field follows one pattern: if Table has the column, the cell is
            /// converted through bllBase. Otherwise the field gets a default. For example, a table
            /// without NOLDCHARGES yields NOLDCHARGES = 0, and one without COLDVOUCHERNUMBER yields
            /// "". Date fields such as DOLDENTRYDATE or DNEWSENDDATE have no presence check, so a
            /// table missing any of them makes the DataRow indexer throw an ArgumentException.
            /// </summary>
            internal AuditPhyCertSC MapRow(DataRow row)
            {
                // Initializer members are evaluated in the order written, so the first failing
                // read aborts construction and no partially filled object is returned. Several
                // column names come from StringTable.GetString lookups rather than literals, and
                // they are guarded with the same Contains check. Codes, names, account numbers and
                // user fields are read as strings. Transaction number, quantities, authorization
                // flags, status and dematerialization flag are read with Int32. Converted
                // quantities, event codes and charge amounts are read with Double. Every old/new
                // pair uses the same converter, so the two sides of a pair can be compared
                // directly.
                return new AuditPhyCertSC()
                {
                    NTRANSACTIONNO = Table.Columns.Contains(StringTable.GetString(149230)) ? bllBase.Int32(row[StringTable.GetString(149230)]) : 0,
                    COLDCLIENTCODE = Table.Columns.Contains("COLDOLDCLIENT") ? bllBase.String(row["COLDOLDCLIENT"], true) : "",
                    COLDCLIENTNAME = Table.Columns.Contains(StringTable.GetString(1028672)) ? bllBase.String(row[StringTable.GetString(1028672)], true) : "",
                    CNEWCLIENTCODE = Table.Columns.Contains("CNEWCLIENT") ? bllBase.String(row["CNEWCLIENT"], true) : "",
                    CNEWCLIENTNAME = Table.Columns.Contains(StringTable.GetString(1028701)) ? bllBase.String(row[StringTable.GetString(1028701)], true) : "",
                    COLDSCRIPCODE = Table.Columns.Contains("COLDOLDSCRIP") ? bllBase.String(row["COLDOLDSCRIP"], true) : "",
                    CNEWSCRIPCODE = Table.Columns.Contains("CNEWSCRIP") ? bllBase.String(row["CNEWSCRIP"], true) : "",
                    COLDSCRIPNAME = Table.Columns.Contains(StringTable.GetString(1316641)) ? bllBase.String(row[StringTable.GetString(1316641)], true) : "",
                    CNEWSCRIPNAME = Table.Columns.Contains(StringTable.GetString(1316668)) ? bllBase.String(row[StringTable.GetString(1316668)], true) : "",
                    COLDCSCSACCOUNTNUMBER = Table.Columns.Contains("COLDCSCSACCOUNTNUMBER") ? bllBase.String(row["COLDCSCSACCOUNTNUMBER"], true) : "",
                    CNEWCSCSACCOUNTNUMBER = Table.Columns.Contains("CNEWCSCSACCOUNTNUMBER") ? bllBase.String(row["CNEWCSCSACCOUNTNUMBER"], true) : "",
                    COLDCSCSCLEARINGID = Table.Columns.Contains("COLDCSCSCLEARINGID") ? bllBase.String(row["COLDCSCSCLEARINGID"], true) : "",
                    CNEWCSCSCLEARINGID = Table.Columns.Contains("CNEWCSCSCLEARINGID") ? bllBase.String(row["CNEWCSCSCLEARINGID"], true) : "",
                    DOLDENTRYDATE = bllBase.DateTime(row["DOLDENTRYDATE"]),
                    DNEWENTRYDATE = bllBase.DateTime(row["DNEWENTRYDATE"]),
                    COLDCERTIFICATENUMBER = Table.Columns.Contains("COLDCERTIFICATENUMBER") ? bllBase.String(row["COLDCERTIFICATENUMBER"], true) : "",
                    CNEWCERTIFICATENUMBER = Table.Columns.Contains("CNEWCERTIFICATENUMBER") ? bllBase.String(row["CNEWCERTIFICATENUMBER"], true) : "",
                    COLDRTACODE = Table.Columns.Contains("COLDRTACODE") ? bllBase.String(row["COLDRTACODE"], true) : "",
                    CNEWRTACODE = Table.Columns.Contains("CNEWRTACODE") ? bllBase.String(row["CNEWRTACODE"], true) : "",
                    NOLDQUANTITY = (Table.Columns.Contains("NOLDQUANTITY") ? bllBase.Int32(row["NOLDQUANTITY"]) : 0),
                    NNEWQUANTITY = (Table.Columns.Contains("NNEWQUANTITY") ? bllBase.Int32(row["NNEWQUANTITY"]) : 0),
                    COLDREGACCOUNTNO = Table.Columns.Contains("COLDREGACCOUNTNO") ? bllBase.String(row["COLDREGACCOUNTNO"], true) : "",
                    CNEWREGACCOUNTNO = Table.Columns.Contains("CNEWREGACCOUNTNO") ? bllBase.String(row["CNEWREGACCOUNTNO"], true) : "",
                    DOLDRECEIPTDATE = bllBase.DateTime(row["DOLDRECEIPTDATE"]),
                    DNEWRECEIPTDATE = bllBase.DateTime(row["DNEWRECEIPTDATE"]),
                    COLDENTEREDBY = Table.Columns.Contains("COLDENTEREDBY") ? bllBase.String(row["COLDENTEREDBY"], true) : "",
                    CNEWENTEREDBY = Table.Columns.Contains("CNEWENTEREDBY") ? bllBase.String(row["CNEWENTEREDBY"], true) : "",
                    NOLDAUTHORIZED = Table.Columns.Contains("NOLDAUTHORIZED") ? bllBase.Int32(row["NOLDAUTHORIZED"]) : 0,
                    NNEWAUTHORIZED = Table.Columns.Contains("NNEWAUTHORIZED") ? bllBase.Int32(row["NNEWAUTHORIZED"]) : 0,
                    DOLDAUTHORIZEDDATE = bllBase.DateTime(row["DOLDAUTHORIZEDDATE"]),
                    DNEWAUTHORIZEDDATE = bllBase.DateTime(row["DNEWAUTHORIZEDDATE"]),
                    COLDAUTHORIZEDBY = Table.Columns.Contains("COLDAUTHORIZEDBY") ? bllBase.String(row["COLDAUTHORIZEDBY"], true) : "",
                    CNEWAUTHORIZEDBY = Table.Columns.Contains("CNEWAUTHORIZEDBY") ? bllBase.String(row["CNEWAUTHORIZEDBY"], true) : "",
                    DOLDSENDDATE = bllBase.DateTime(row["DOLDSENDDATE"]),
                    DNEWSENDDATE = bllBase.DateTime(row["DNEWSENDDATE"]),
                    DOLDACKNOWLEDGEDATE = bllBase.DateTime(row["DOLDACKNOWLEDGEDATE"]),
                    DNEWACKNOWLEDGEDATE = bllBase.DateTime(row["DNEWACKNOWLEDGEDATE"]),
                    DOLDRETURNEDDATE = bllBase.DateTime(row["DOLDRETURNEDDATE"]),
                    DNEWRETURNEDDATE = bllBase.DateTime(row["DNEWRETURNEDDATE"]),
                    NOLDCURRENTSTATUS = Table.Columns.Contains("NOLDCURRENTSTATUS") ? bllBase.Int32(row["NOLDCURRENTSTATUS"]) : 0,
                    NNEWCURRENTSTATUS = Table.Columns.Contains("NNEWCURRENTSTATUS") ? bllBase.Int32(row["NNEWCURRENTSTATUS"]) : 0,
                    COLDREJECTIONREASON = Table.Columns.Contains("COLDREJECTIONREASON") ? bllBase.String(row["COLDREJECTIONREASON"], true) : "",
                    CNEWREJECTIONREASON = Table.Columns.Contains("CNEWREJECTIONREASON") ? bllBase.String(row["CNEWREJECTIONREASON"], true) : "",
                    NOLDDEMATCONVERSION = Table.Columns.Contains("NOLDDEMATCONVERSION") ? bllBase.Int32(row["NOLDDEMATCONVERSION"]) : 0,
                    NNEWDEMATCONVERSION = Table.Columns.Contains("NNEWDEMATCONVERSION") ? bllBase.Int32(row["NNEWDEMATCONVERSION"]) : 0,
                    DOLDDEPOSITDATE = bllBase.DateTime(row["DOLDDEPOSITDATE"]),
                    DNEWDEPOSITDATE = bllBase.DateTime(row["DNEWDEPOSITDATE"]),
                    NOLDQUANTITYCONVERTED = Table.Columns.Contains("NOLDQUANTITYCONVERTED") ? bllBase.Double(row["NOLDQUANTITYCONVERTED"]) : 0,
                    NNEWQUANTITYCONVERTED = Table.Columns.Contains("NNEWQUANTITYCONVERTED") ? bllBase.Double(row["NNEWQUANTITYCONVERTED"]) : 0,
                    NOLDEVENTCODE = Table.Columns.Contains("NOLDEVENTCODE") ? bllBase.Double(row["NOLDEVENTCODE"]) : 0,
                    NNEWEVENTCODE = Table.Columns.Contains("NNEWEVENTCODE") ? bllBase.Double(row["NNEWEVENTCODE"]) : 0,
                    DOLDVERIFIEDDATE = bllBase.DateTime(row["DOLDVERIFIEDDATE"]),
                    DNEWVERIFIEDDATE = bllBase.DateTime(row["DNEWVERIFIEDDATE"]),
                    COLDPORTFOLIONAME = Table.Columns.Contains("COLDPORTFOLIONAME") ? bllBase.String(row["COLDPORTFOLIONAME"], true) : "",
                    CNEWPORTFOLIONAME = Table.Columns.Contains("CNEWPORTFOLIONAME") ? bllBase.String(row["CNEWPORTFOLIONAME"], true) : "",
                    NOLDCHARGES = Table.Columns.Contains("NOLDCHARGES") ? bllBase.Double(row["NOLDCHARGES"]) : 0,
                    NNEWCHARGES = Table.Columns.Contains("NNEWCHARGES") ? bllBase.Double(row["NNEWCHARGES"]) : 0,
                    NOLDCHARGESAUTHORIZED = Table.Columns.Contains("NOLDCHARGESAUTHORIZED") ? bllBase.Double(row["NOLDCHARGESAUTHORIZED"]) : 0,
                    NNEWCHARGESAUTHORIZED = Table.Columns.Contains("NNEWCHARGESAUTHORIZED") ? bllBase.Double(row["NNEWCHARGESAUTHORIZED"]) : 0,
                    DOLDCHARGESAUTHORIZEDDATE = bllBase.DateTime(row["DOLDCHARGESAUTHORIZEDDATE"]),
                    DNEWCHARGESAUTHORIZEDDATE = bllBase.DateTime(row["DNEWCHARGESAUTHORIZEDDATE"]),
                    COLDCHARGESAUTHORIZEDBY = Table.Columns.Contains("COLDCHARGESAUTHORIZEDBY") ? bllBase.String(row["COLDCHARGESAUTHORIZEDBY"], true) : "",
                    CNEWCHARGESAUTHORIZEDBY = Table.Columns.Contains("CNEWCHARGESAUTHORIZEDBY") ? bllBase.String(row["CNEWCHARGESAUTHORIZEDBY"], true) : "",
                    COLDCHARGESPOSTED = Table.Columns.Contains("COLDCHARGESPOSTED") ? bllBase.String(row["COLDCHARGESPOSTED"], true) : "",
                    CNEWCHARGESPOSTED = Table.Columns.Contains("CNEWCHARGESPOSTED") ? bllBase.String(row["CNEWCHARGESPOSTED"], true) : "",
                    COLDVOUCHERNUMBER = Table.Columns.Contains("COLDVOUCHERNUMBER") ? bllBase.String(row["COLDVOUCHERNUMBER"], true) : "",
                    CNEWVOUCHERNUMBER = Table.Columns.Contains("CNEWVOUCHERNUMBER") ? bllBase.String(row["CNEWVOUCHERNUMBER"], true) : "",
                    CMACHINEIP = Table.Columns.Contains("CMACHINEIP") ? bllBase.String(row["CMACHINEIP"], true) : "",
                    DMODDATE = bllBase.DateTime(row["DMODDATE"]),
                    CUSERNAME = Table.Columns.Contains("CUSERNAME") ? bllBase.String(row["CUSERNAME"], true) : ""
                };
            }
        }

        /// <summary>
        /// Declares only the Table field and no mapping method, so any use of it has to read the
        /// table directly.
        /// </summary>
        private sealed class RowMapper
        {
            /// <summary>
            /// Carries the same table reference as RowMapper6.Table, but nothing in this class
            /// reads it.
            /// </summary>
            public DataTable Table;
        }
    }
}
