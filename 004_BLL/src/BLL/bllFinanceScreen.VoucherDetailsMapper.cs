/*
 * Turns one DataRow from a voucher result into a Model.NSDLVoucherDetails record, one field at a
 * time. Every column name comes from StringTable.GetString by number. Each lookup is guarded by
 * Table.Columns.Contains, so a result set that lacks a column still maps: text gets "", numbers
 * get 0 and dates get one fixed fallback date. The guards test the holder's Table field, so Table
 * must be set to the row's table before ToVoucherDetails is called. Values are converted by the
 * String, Double and DateTime helpers from bllBase, which the static using brings in.
 */
using System;
using System.Data;
using Reports;
using static BLL.bllBase;

namespace BLL
{
    public partial class bllFinanceScreen : BllDisposable
    {
        private sealed partial class MappedTableHolder
        {
            /// <summary>
            /// The table whose column set decides which fields are read. Only the guards look at
            /// this field; the values come through the row's own indexer. If Table lists a column
            /// that row.Table lacks, the indexer throws ArgumentException instead of falling back
            /// to a default. While Table is null, the first guard throws NullReferenceException.
            /// </summary>
            public System.Data.DataTable Table;
            /// <summary>
            /// Builds the whole record in one expression, so a cell that fails to convert aborts
            /// the row and no partly filled record is returned. A missing numeric column gives 0,
            /// which looks the same as a stored zero. NBILLNO and BILLNO look up the same column
            /// id, so both carry the same number; a cell holding 57 sets both to 57. The
            /// StringTable.GetString calls run for every field of every row, so mapping 1,000 rows
            /// repeats each lookup 1,000 times.
            /// </summary>
            internal Model.NSDLVoucherDetails ToVoucherDetails(DataRow row)
            {
                // The object initializer assigns members in the order written. Each
                // DateTime(row[...]) call may run twice for one field, once for the comparison and
                // once for the result, so any exception thrown while converting a cell surfaces on
                // the first call, before the record is returned. A field whose converted date
                // equals the fallback date is replaced by a freshly parsed copy of that same date,
                // so the stored value matches the fallback exactly. For example, a cell holding
                // the placeholder date and a missing column both end up storing the fallback date.
                // All other dates are read again and stored as converted. The boolean passed to
                // String is the same for every text field in this mapping.
                return new Model.NSDLVoucherDetails
                {
                    CACCOUNTCODE = ((Table.Columns.Contains(StringTable.GetString(539552))) ? String(row[StringTable.GetString(539552)], true) : ""),
                    CACCOUNTNAME = ((Table.Columns.Contains(StringTable.GetString(539577))) ? String(row[StringTable.GetString(539577)], true) : ""),
                    CSERIESCODE = ((Table.Columns.Contains(StringTable.GetString(1188404))) ? String(row[StringTable.GetString(1188404)], true) : ""),
                    CJOURNALVOUCHER = ((Table.Columns.Contains(StringTable.GetString(1188427))) ? String(row[StringTable.GetString(1188427)], true) : ""),
                    NLASTSERIESNO = ((Table.Columns.Contains(StringTable.GetString(1188458))) ? Double(row[StringTable.GetString(1188458)]) : 0),
                    DJOURNALDATE = ((Table.Columns.Contains(StringTable.GetString(1188485))) ? (DateTime(row[StringTable.GetString(1188485)]) == Convert.ToDateTime(StringTable.GetString(110395)) ? Convert.ToDateTime(StringTable.GetString(110395)) : DateTime(row[StringTable.GetString(1188485)])) : Convert.ToDateTime(StringTable.GetString(110395))),
                    NDRAMOUNT = ((Table.Columns.Contains(StringTable.GetString(1094932))) ? Double(row[StringTable.GetString(1094932)]) : 0),
                    NCRAMOUNT = ((Table.Columns.Contains(StringTable.GetString(1094951))) ? Double(row[StringTable.GetString(1094951)]) : 0),
                    CBRANCHCODE = ((Table.Columns.Contains(StringTable.GetString(107871))) ? String(row[StringTable.GetString(107871)], true) : ""),
                    CBRANCHNAME = ((Table.Columns.Contains(StringTable.GetString(306172))) ? String(row[StringTable.GetString(306172)], true) : ""),
                    NCASHBANKBALANCEAMOUNT = ((Table.Columns.Contains(StringTable.GetString(1188510))) ? Double(row[StringTable.GetString(1188510)]) : 0),
                    CJOURNALDESCRIPTION = ((Table.Columns.Contains(StringTable.GetString(1188555))) ? String(row[StringTable.GetString(1188555)], true) : ""),
                    CJOURNALDEBITCREDIT = ((Table.Columns.Contains(StringTable.GetString(1188594))) ? String(row[StringTable.GetString(1188594)], true) : ""),
                    NJOURNALDEBIT = ((Table.Columns.Contains(StringTable.GetString(1188633))) ? Double(row[StringTable.GetString(1188633)]) : 0),
                    NJOURNALCREDIT = ((Table.Columns.Contains(StringTable.GetString(1188660))) ? Double(row[StringTable.GetString(1188660)]) : 0),
                    DSTARTTRANSACTIONDATE = ((Table.Columns.Contains(StringTable.GetString(1188689))) ? (DateTime(row[StringTable.GetString(1188689)]) == Convert.ToDateTime(StringTable.GetString(110395)) ? Convert.ToDateTime(StringTable.GetString(110395)) : DateTime(row[StringTable.GetString(1188689)])) : Convert.ToDateTime(StringTable.GetString(110395))),
                    DENDTRANSACTIONDATE = ((Table.Columns.Contains(StringTable.GetString(1188732))) ? (DateTime(row[StringTable.GetString(1188732)]) == Convert.ToDateTime(StringTable.GetString(110395)) ? Convert.ToDateTime(StringTable.GetString(110395)) : DateTime(row[StringTable.GetString(1188732)])) : Convert.ToDateTime(StringTable.GetString(110395))),
                    CCLIENTBOID = ((Table.Columns.Contains(StringTable.GetString(871427))) ? String(row[StringTable.GetString(871427)], true) : ""),
                    CCLIENTNAME = ((Table.Columns.Contains(StringTable.GetString(31255))) ? String(row[StringTable.GetString(31255)], true) : ""),
                    DBILLDATE = ((Table.Columns.Contains(StringTable.GetString(478215))) ? (DateTime(row[StringTable.GetString(478215)]) == Convert.ToDateTime(StringTable.GetString(110395)) ? Convert.ToDateTime(StringTable.GetString(110395)) : DateTime(row[StringTable.GetString(478215)])) : Convert.ToDateTime(StringTable.GetString(110395))),
                    NBILLNO = ((Table.Columns.Contains(StringTable.GetString(1188771))) ? Double(row[StringTable.GetString(1188771)]) : 0),
                    CFEESDESCRIPTION = ((Table.Columns.Contains(StringTable.GetString(1188784))) ? String(row[StringTable.GetString(1188784)], true) : ""),
                    NBILLVALUE = ((Table.Columns.Contains(StringTable.GetString(1188817))) ? Double(row[StringTable.GetString(1188817)]) : 0),
                    NSDLCHARGE = ((Table.Columns.Contains(StringTable.GetString(1188838))) ? Double(row[StringTable.GetString(1188838)]) : 0),
                    DTVOUCHERDATE = ((Table.Columns.Contains(StringTable.GetString(1188859))) ? (DateTime(row[StringTable.GetString(1188859)]) == Convert.ToDateTime(StringTable.GetString(110395)) ? Convert.ToDateTime(StringTable.GetString(110395)) : DateTime(row[StringTable.GetString(1188859)])) : Convert.ToDateTime(StringTable.GetString(110395))),
                    CDOCUMENT = ((Table.Columns.Contains(StringTable.GetString(1188886))) ? String(row[StringTable.GetString(1188886)], true) : ""),
                    CCRDR = ((Table.Columns.Contains(StringTable.GetString(948758))) ? String(row[StringTable.GetString(948758)], true) : ""),
                    CENTRYDESCRIPTION = ((Table.Columns.Contains(StringTable.GetString(1188905))) ? String(row[StringTable.GetString(1188905)], true) : ""),
                    CDEBITCREDIT = ((Table.Columns.Contains(StringTable.GetString(877804))) ? String(row[StringTable.GetString(877804)], true) : ""),
                    NDEBITAMOUNT = ((Table.Columns.Contains(StringTable.GetString(915315))) ? Double(row[StringTable.GetString(915315)]) : 0),
                    NCREDITAMOUNT = ((Table.Columns.Contains(StringTable.GetString(915288))) ? Double(row[StringTable.GetString(915288)]) : 0),
                    CBANKCODE = ((Table.Columns.Contains(StringTable.GetString(131321))) ? String(row[StringTable.GetString(131321)], true) : ""),
                    CACCOUNT = ((Table.Columns.Contains(StringTable.GetString(1188940))) ? String(row[StringTable.GetString(1188940)], true) : ""),
                    CCHEQUE = ((Table.Columns.Contains(StringTable.GetString(492916))) ? String(row[StringTable.GetString(492916)], true) : ""),
                    CNARRATION = ((Table.Columns.Contains(StringTable.GetString(1117574))) ? String(row[StringTable.GetString(1117574)], true) : ""),
                    NDPID = ((Table.Columns.Contains(StringTable.GetString(872855))) ? Double(row[StringTable.GetString(872855)]) : 0),
                    CBANKACCOUNTNUMBER = ((Table.Columns.Contains(StringTable.GetString(176185))) ? String(row[StringTable.GetString(176185)], true) : ""),
                    CRECEIPTCHEQUENO = ((Table.Columns.Contains(StringTable.GetString(1188957))) ? String(row[StringTable.GetString(1188957)], true) : ""),
                    NDRQTY = ((Table.Columns.Contains(StringTable.GetString(1188990))) ? Double(row[StringTable.GetString(1188990)]) : 0),
                    NCRQTY = ((Table.Columns.Contains(StringTable.GetString(1189003))) ? Double(row[StringTable.GetString(1189003)]) : 0),
                    NBALQTY = ((Table.Columns.Contains(StringTable.GetString(877840))) ? Double(row[StringTable.GetString(877840)]) : 0),
                    DFROMDATE = ((Table.Columns.Contains(StringTable.GetString(1095339))) ? (DateTime(row[StringTable.GetString(1095339)]) == Convert.ToDateTime(StringTable.GetString(110395)) ? Convert.ToDateTime(StringTable.GetString(110395)) : DateTime(row[StringTable.GetString(1095339)])) : Convert.ToDateTime(StringTable.GetString(110395))),
                    NCDSLAMT = ((Table.Columns.Contains(StringTable.GetString(1189016))) ? Double(row[StringTable.GetString(1189016)]) : 0),
                    NVOUCHERNO = ((Table.Columns.Contains(StringTable.GetString(915315))) ? Double(row[StringTable.GetString(915315)]) : 0),
                    CCHEQUENUMBER = ((Table.Columns.Contains(StringTable.GetString(948810))) ? String(row[StringTable.GetString(948810)], true) : ""),
                    DCASHBANKDATE = ((Table.Columns.Contains(StringTable.GetString(1189033))) ? (DateTime(row[StringTable.GetString(1189033)]) == Convert.ToDateTime(StringTable.GetString(110395)) ? Convert.ToDateTime(StringTable.GetString(110395)) : DateTime(row[StringTable.GetString(1189033)])) : Convert.ToDateTime(StringTable.GetString(110395))),
                    CVOUCHERNUMBER = ((Table.Columns.Contains(StringTable.GetString(131879))) ? String(row[StringTable.GetString(131879)], true) : ""),
                    BILLDATE = ((Table.Columns.Contains(StringTable.GetString(478390))) ? (DateTime(row[StringTable.GetString(478390)]) == Convert.ToDateTime(StringTable.GetString(110395)) ? Convert.ToDateTime(StringTable.GetString(110395)) : DateTime(row[StringTable.GetString(478390)])) : Convert.ToDateTime(StringTable.GetString(110395))),
                    BILLNO = ((Table.Columns.Contains(StringTable.GetString(1188771))) ? Double(row[StringTable.GetString(1188771)]) : 0),
                    NFEESCODE = ((Table.Columns.Contains(StringTable.GetString(1189060))) ? Double(row[StringTable.GetString(1189060)]) : 0),
                    DTRANSACTIONDATE = ((Table.Columns.Contains(StringTable.GetString(317026))) ? (DateTime(row[StringTable.GetString(317026)]) == Convert.ToDateTime(StringTable.GetString(110395)) ? Convert.ToDateTime(StringTable.GetString(110395)) : DateTime(row[StringTable.GetString(317026)])) : Convert.ToDateTime(StringTable.GetString(110395))),
                    CISINCODE = ((Table.Columns.Contains(StringTable.GetString(204532))) ? String(row[StringTable.GetString(204532)], true) : ""),
                    ISINNAME = ((Table.Columns.Contains(StringTable.GetString(1189079))) ? String(row[StringTable.GetString(1189079)], true) : ""),
                    CDRCR = ((Table.Columns.Contains(StringTable.GetString(148959))) ? String(row[StringTable.GetString(148959)], true) : ""),
                    NQUANTITY = ((Table.Columns.Contains(StringTable.GetString(10432))) ? Double(row[StringTable.GetString(10432)]) : 0),
                    NVALUE = ((Table.Columns.Contains(StringTable.GetString(1035522))) ? Double(row[StringTable.GetString(1035522)]) : 0),
                    NCHARGES = ((Table.Columns.Contains(StringTable.GetString(1148405))) ? Double(row[StringTable.GetString(1148405)]) : 0),
                    NVOUCHERAMOUNT = ((Table.Columns.Contains(StringTable.GetString(733029))) ? Double(row[StringTable.GetString(733029)]) : 0),
                    CISINSHORTNAME = ((Table.Columns.Contains(StringTable.GetString(1134727))) ? String(row[StringTable.GetString(1134727)], true) : ""),
                };
            }
        }
    }
}
