/*
 * Turns one row of an audit result table into an AuditOffOrderEntrySC that holds the old and new
 * value of each audited field side by side, plus a 0/1 flag per pair. AuditEntryRowMapper keeps
 * the source table in its Table field, and MapRowToAuditEntry checks that table's columns so that
 * a missing column gives an empty string or zero instead of a read. The flags and the date fields
 * read their row cells without that check, so Table must be set and the row must carry those
 * columns before any call.
 */
using System;
using System.Data;
using System.Linq;

namespace BLL
{
    public partial class bllAuditAcGeneralDtls : BllDisposable
    {
        #region Fill Methods

        private sealed partial class AuditEntryRowMapper
        {
            /// <summary>
            /// Used only for its column list: each guarded property asks Table.Columns.Contains
            /// before it reads the cell, so this field must be assigned before MapRowToAuditEntry
            /// runs, or every guarded property throws a NullReferenceException. It is a public
            /// mutable field, so one mapper instance can be pointed at another table between calls.
            /// </summary>
            public System.Data.DataTable Table;
            /// <summary>
            /// Builds one entry per call and shares no state between calls except Table, so rows
            /// can be mapped in any order. String properties fall back to "", and Double or Int32
            /// properties fall back to 0, when their column is absent. The date properties and
            /// every ConverterValueN comparison index dr directly, so the row needs DOLDVALIDUPTO,
            /// DNEWVALIDUPTO, DOLDCHECKEDON, DNEWCHECKEDON, DOLDTRANSACTIONDATE, DOFFDATE, DMODDATE
            /// and both columns of each compared pair, or the indexer throws.
            /// </summary>
            internal Model.AuditOffOrderEntrySC MapRowToAuditEntry(DataRow dr)
            {
                // Each ConverterValueN is 0 when the old and new cells of its pair give the same
                // text through bllBase.String, and 1 otherwise. For example, if the COLDCLIENTCODE
                // and CNEWCLIENTCODE cells give equal strings, ConverterValue1 is 0; if they
                // differ, it is 1. Numeric and date pairs are also compared as strings of the raw
                // cells, not as the converted Double, Int32 or DateTime values, so the flag
                // follows the text form of the cell. CBATCHNUMBER, NTRANSACTION, CEXCHANGE, the
                // book type fields, NEXPORTED, NVALLAN, CMODULE, CINTERNALACTION, CMACHINEIP and
                // CUSERNAME are copied once, with no old/new pair and no flag.
                return new Model.AuditOffOrderEntrySC
                {
                    COLDCLIENTCODE = Table.Columns.Contains("COLDCLIENTCODE") ? bllBase.String(dr["COLDCLIENTCODE"], true) : "",
                    CNEWCLIENTCODE = Table.Columns.Contains("CNEWCLIENTCODE") ? bllBase.String(dr["CNEWCLIENTCODE"], true) : "",
                    ConverterValue1 = bllBase.String(dr["COLDCLIENTCODE"], true) == bllBase.String(dr["CNEWCLIENTCODE"], true) ? 0 : 1,
                    COLDCLIENTNAME = Table.Columns.Contains("COLDCLIENTNAME") ? bllBase.String(dr["COLDCLIENTNAME"], true) : "",
                    CNEWCLIENTNAME = Table.Columns.Contains("CNEWCLIENTNAME") ? bllBase.String(dr["CNEWCLIENTNAME"], true) : "",
                    ConverterValue2 = bllBase.String(dr["COLDCLIENTNAME"], true) == bllBase.String(dr["CNEWCLIENTNAME"], true) ? 0 : 1,
                    COLDSCRIPCODE = Table.Columns.Contains("COLDSCRIPCODE") ? bllBase.String(dr["COLDSCRIPCODE"], true) : "",
                    CNEWSCRIPCODE = Table.Columns.Contains("CNEWSCRIPCODE") ? bllBase.String(dr["CNEWSCRIPCODE"], true) : "",
                    ConverterValue3 = bllBase.String(dr["COLDSCRIPCODE"], true) == bllBase.String(dr["CNEWSCRIPCODE"], true) ? 0 : 1,
                    COLDSCRIPNAME = Table.Columns.Contains("COLDSCRIPNAME") ? bllBase.String(dr["COLDSCRIPNAME"], true) : "",
                    CNEWSCRIPNAME = Table.Columns.Contains("CNEWSCRIPNAME") ? bllBase.String(dr["CNEWSCRIPNAME"], true) : "",
                    ConverterValue4 = bllBase.String(dr["COLDSCRIPNAME"], true) == bllBase.String(dr["CNEWSCRIPNAME"], true) ? 0 : 1,
                    COLDBUYSELL = Table.Columns.Contains("COLDBUYSELL") ? bllBase.String(dr["COLDBUYSELL"], true) : "",
                    CNEWBUYSELL = Table.Columns.Contains("CNEWBUYSELL") ? bllBase.String(dr["CNEWBUYSELL"], true) : "",
                    ConverterValue5 = bllBase.String(dr["COLDBUYSELL"], true) == bllBase.String(dr["CNEWBUYSELL"], true) ? 0 : 1,
                    NOLDQUANTITY = Table.Columns.Contains("NOLDQUANTITY") ? bllBase.Double(dr["NOLDQUANTITY"]) : 0,
                    NNEWQUANTITY = Table.Columns.Contains("NNEWQUANTITY") ? bllBase.Double(dr["NNEWQUANTITY"]) : 0,
                    ConverterValue6 = bllBase.String(dr["NOLDQUANTITY"], true) == bllBase.String(dr["NNEWQUANTITY"], true) ? 0 : 1,
                    NOLDOFFRATE = Table.Columns.Contains("NOLDOFFRATE") ? bllBase.Double(dr["NOLDOFFRATE"]) : 0,
                    NNEWOFFRATE = Table.Columns.Contains("NNEWOFFRATE") ? bllBase.Double(dr["NNEWOFFRATE"]) : 0,
                    ConverterValue7 = bllBase.String(dr["NOLDOFFRATE"], true) == bllBase.String(dr["NNEWOFFRATE"], true) ? 0 : 1,
                    NOLDSTRIKEPRICE = Table.Columns.Contains("NOLDSTRIKEPRICE") ? bllBase.Double(dr["NOLDSTRIKEPRICE"]) : 0,
                    NNEWSTRIKEPRICE = Table.Columns.Contains("NNEWSTRIKEPRICE") ? bllBase.Double(dr["NNEWSTRIKEPRICE"]) : 0,
                    ConverterValue8 = bllBase.String(dr["NOLDSTRIKEPRICE"], true) == bllBase.String(dr["NNEWSTRIKEPRICE"], true) ? 0 : 1,
                    COLDOPTIONTYPE = Table.Columns.Contains("COLDOPTIONTYPE") ? bllBase.String(dr["COLDOPTIONTYPE"], true) : "",
                    CNEWOPTIONTYPE = Table.Columns.Contains("CNEWOPTIONTYPE") ? bllBase.String(dr["CNEWOPTIONTYPE"], true) : "",
                    ConverterValue9 = bllBase.String(dr["COLDOPTIONTYPE"], true) == bllBase.String(dr["CNEWOPTIONTYPE"], true) ? 0 : 1,
                    COLDCSCSACCOUNTNUMBER = Table.Columns.Contains("COLDCSCSACCOUNTNUMBER") ? bllBase.String(dr["COLDCSCSACCOUNTNUMBER"], true) : "",
                    CNEWCSCSACCOUNTNUMBER = Table.Columns.Contains("CNEWCSCSACCOUNTNUMBER") ? bllBase.String(dr["CNEWCSCSACCOUNTNUMBER"], true) : "",
                    ConverterValue10 = bllBase.String(dr["COLDCSCSACCOUNTNUMBER"], true) == bllBase.String(dr["CNEWCSCSACCOUNTNUMBER"], true) ? 0 : 1,
                    DOLDVALIDUPTO = bllBase.DateTime(dr["DOLDVALIDUPTO"]),
                    DNEWVALIDUPTO = bllBase.DateTime(dr["DNEWVALIDUPTO"]),
                    ConverterValue11 = bllBase.String(dr["DOLDVALIDUPTO"], true) == bllBase.String(dr["DNEWVALIDUPTO"], true) ? 0 : 1,
                    COLDENTEREDBYUSER = Table.Columns.Contains("COLDENTEREDBYUSER") ? bllBase.String(dr["COLDENTEREDBYUSER"], true) : "",
                    CNEWENTEREDBYUSER = Table.Columns.Contains("CNEWENTEREDBYUSER") ? bllBase.String(dr["CNEWENTEREDBYUSER"], true) : "",
                    ConverterValue12 = bllBase.String(dr["COLDENTEREDBYUSER"], true) == bllBase.String(dr["CNEWENTEREDBYUSER"], true) ? 0 : 1,
                    NOLDBFSAUDA = Table.Columns.Contains("NOLDBFSAUDA") ? bllBase.Int32(dr["NOLDBFSAUDA"]) : 0,
                    NNEWBFSAUDA = Table.Columns.Contains("NNEWBFSAUDA") ? bllBase.Int32(dr["NNEWBFSAUDA"]) : 0,
                    ConverterValue13 = bllBase.String(dr["NOLDBFSAUDA"], true) == bllBase.String(dr["NNEWBFSAUDA"], true) ? 0 : 1,
                    COLDREMARKS = Table.Columns.Contains("COLDREMARKS") ? bllBase.String(dr["COLDREMARKS"], true) : "",
                    CNEWREMARKS = Table.Columns.Contains("CNEWREMARKS") ? bllBase.String(dr["CNEWREMARKS"], true) : "",
                    ConverterValue14 = bllBase.String(dr["COLDREMARKS"], true) == bllBase.String(dr["CNEWREMARKS"], true) ? 0 : 1,
                    NOLDTOTALVALUE = Table.Columns.Contains("NOLDTOTALVALUE") ? bllBase.Double(dr["NOLDTOTALVALUE"]) : 0,
                    NNEWTOTALVALUE = Table.Columns.Contains("NNEWTOTALVALUE") ? bllBase.Double(dr["NNEWTOTALVALUE"]) : 0,
                    ConverterValue15 = bllBase.String(dr["NOLDTOTALVALUE"], true) == bllBase.String(dr["NNEWTOTALVALUE"], true) ? 0 : 1,
                    COLDCHECKED = Table.Columns.Contains("COLDCHECKED") ? bllBase.String(dr["COLDCHECKED"], true) : "",
                    CNEWCHECKED = Table.Columns.Contains("CNEWCHECKED") ? bllBase.String(dr["CNEWCHECKED"], true) : "",
                    ConverterValue16 = bllBase.String(dr["COLDCHECKED"], true) == bllBase.String(dr["CNEWCHECKED"], true) ? 0 : 1,
                    DOLDCHECKEDON = bllBase.DateTime(dr["DOLDCHECKEDON"]),
                    DNEWCHECKEDON = bllBase.DateTime(dr["DNEWCHECKEDON"]),
                    ConverterValue17 = bllBase.String(dr["DOLDCHECKEDON"], true) == bllBase.String(dr["DNEWCHECKEDON"], true) ? 0 : 1,

                    COLDCHECKEDBYUSER = Table.Columns.Contains("COLDCHECKEDBYUSER") ? bllBase.String(dr["COLDCHECKEDBYUSER"], true) : "",
                    CNEWCHECKEDBYUSER = Table.Columns.Contains("CNEWCHECKEDBYUSER") ? bllBase.String(dr["CNEWCHECKEDBYUSER"], true) : "",
                    ConverterValue18 = bllBase.String(dr["COLDCHECKEDBYUSER"], true) == bllBase.String(dr["CNEWCHECKEDBYUSER"], true) ? 0 : 1,

                    CBATCHNUMBER = Table.Columns.Contains("CBATCHNUMBER") ? bllBase.String(dr["CBATCHNUMBER"], true) : "",
                    NTRANSACTION = Table.Columns.Contains("NTRANSACTION") ? bllBase.Double(dr["NTRANSACTION"]) : 0,
                    CEXCHANGE = Table.Columns.Contains("CEXCHANGE") ? bllBase.String(dr["CEXCHANGE"], true) : "",
                    CBOOKTYPE = Table.Columns.Contains("CBOOKTYPE") ? bllBase.String(dr["CBOOKTYPE"], true) : "",
                    CBOOKTYPECODE = Table.Columns.Contains("CBOOKTYPECODE") ? bllBase.String(dr["CBOOKTYPECODE"], true) : "",

                    NEXPORTED = Table.Columns.Contains("NEXPORTED") ? bllBase.Int32(dr["NEXPORTED"]) : 0,
                    NVALLAN = Table.Columns.Contains("NVALLAN") ? bllBase.Int32(dr["NVALLAN"]) : 0,
                    DOLDTRANSACTIONDATE = bllBase.DateTime(dr["DOLDTRANSACTIONDATE"]),
                    DOFFDATE = bllBase.DateTime(dr["DOFFDATE"]),
                    CMODULE = Table.Columns.Contains("CMODULE") ? bllBase.String(dr["CMODULE"], true) : "",
                    CINTERNALACTION = Table.Columns.Contains("CINTERNALACTION")
                                          ? bllBase.String(dr["CINTERNALACTION"], true)
                                          : "",
                    CMACHINEIP = Table.Columns.Contains("CMACHINEIP") ? bllBase.String(dr["CMACHINEIP"], true) : "",
                    DMODDATE = bllBase.DateTime(dr["DMODDATE"]),
                    CUSERNAME = Table.Columns.Contains("CUSERNAME") ? bllBase.String(dr["CUSERNAME"], true) : "",
                };
            }
        }

        #endregion
    }
}
