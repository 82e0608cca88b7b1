/*
 * Turns rows of ADO.NET data tables into model objects for debit/credit notes and for cheque
 * details, one nested mapper class per model type. Each mapper keeps a reference to the table its
 * rows come from and checks that table's columns before reading a field from the row. Column names
 * are not written inline; each one comes from Reports.StringTable.Get with a numeric id. A missing
 * column never stops a mapping: the field simply gets an empty string, DateTime.MinValue or zero.
 * The caller must assign the table field before mapping any row.
 */
using System;
using System.Data;
using M = Model;

namespace BLL
{
    /// <summary>
    /// Bll for debit and credit
    /// </summary>
    public partial class BLLDebitCreditNote : BLL.BllDisposable
    {
        private sealed partial class DebitCreditNoteMapper
        {
            /// <summary>
            /// Table whose column set decides which fields MapDebitCreditNote reads from the row.
            /// It must be set before mapping, because every guarded field calls SourceTable.Columns
            /// and a null reference throws at the first field. It should be the table the mapped
            /// rows belong to: if a name is found here but missing from the row's own table, the
            /// indexer row[name] throws instead of falling back to the default.
            /// </summary>
            public System.Data.DataTable SourceTable;
            /// <summary>
            /// Builds one getDebitCreditNote from a single row. The conversion depends on the
            /// field's type: strings go through bllBase.String with true as the second argument,
            /// amounts through bllBase.Double, pin codes and the journal type through
            /// bllBase.Int32, and dates through bllBase.DateTime. Example: if the table has no
            /// column for id 949809, JVDEBIT becomes 0.0 and the remaining fields still map
            /// normally. The name is fetched from the string table twice per field, once for the
            /// Contains check and once for the indexer.
            /// </summary>
            internal M.getDebitCreditNote MapDebitCreditNote(DataRow row)
            {
                // All fields up to NJOURNALTYPE follow the pattern "check the column, then read
                // it, else use the default". The last six fields (the GST values) use
                // BLLConverter.GetString and GetDouble instead, which take the row and the column
                // name directly with no Contains check here. A missing column for those six is
                // therefore handled, or not, entirely by BLLConverter. NGSTSTATECODE and
                // NINVOICEGSTSTATECODE are read as doubles, while the pin codes above are read as
                // Int32.
                return new M.getDebitCreditNote
                {
                    JVNUMBER = (SourceTable.Columns.Contains(Reports.StringTable.Get(500908)) ? bllBase.String(row[Reports.StringTable.Get(500908)], true) : ""),
                    JVDATE = (SourceTable.Columns.Contains(Reports.StringTable.Get(959063)) ? bllBase.DateTime(row[Reports.StringTable.Get(959063)]) : DateTime.MinValue),
                    JV_DATE = (SourceTable.Columns.Contains(Reports.StringTable.Get(500925)) ? bllBase.DateTime(row[Reports.StringTable.Get(500925)]) : DateTime.MinValue),
                    JVOOWNCODE = (SourceTable.Columns.Contains(Reports.StringTable.Get(529099)) ? bllBase.String(row[Reports.StringTable.Get(529099)], true) : ""),
                    JVDEBIT = (SourceTable.Columns.Contains(Reports.StringTable.Get(949809)) ? bllBase.Double(row[Reports.StringTable.Get(949809)]) : 0.0),
                    JVCREDIT = (SourceTable.Columns.Contains(Reports.StringTable.Get(949824)) ? bllBase.Double(row[Reports.StringTable.Get(949824)]) : 0.0),
                    JVPOS = (SourceTable.Columns.Contains(Reports.StringTable.Get(1189219)) ? bllBase.String(row[Reports.StringTable.Get(1189219)], true) : ""),
                    JVDESC1 = (SourceTable.Columns.Contains(Reports.StringTable.Get(959297)) ? bllBase.String(row[Reports.StringTable.Get(959297)], true) : ""),
                    JVDESC2 = (SourceTable.Columns.Contains(Reports.StringTable.Get(959312)) ? bllBase.String(row[Reports.StringTable.Get(959312)], true) : ""),
                    JVDESC3 = (SourceTable.Columns.Contains(Reports.StringTable.Get(959327)) ? bllBase.String(row[Reports.StringTable.Get(959327)], true) : ""),
                    JVDESC4 = (SourceTable.Columns.Contains(Reports.StringTable.Get(959342)) ? bllBase.String(row[Reports.StringTable.Get(959342)], true) : ""),
                    CCLIENTNAME = (SourceTable.Columns.Contains(Reports.StringTable.Get(31255)) ? bllBase.String(row[Reports.StringTable.Get(31255)], true) : ""),
                    CBRANCHCODE = (SourceTable.Columns.Contains(Reports.StringTable.Get(107871)) ? bllBase.String(row[Reports.StringTable.Get(107871)], true) : ""),
                    CTERMCODE = (SourceTable.Columns.Contains(Reports.StringTable.Get(193189)) ? bllBase.String(row[Reports.StringTable.Get(193189)], true) : ""),
                    CPREFIX = (SourceTable.Columns.Contains(Reports.StringTable.Get(480574)) ? bllBase.String(row[Reports.StringTable.Get(480574)], true) : ""),
                    CADDRESS1 = (SourceTable.Columns.Contains(Reports.StringTable.Get(480589)) ? bllBase.String(row[Reports.StringTable.Get(480589)], true) : ""),
                    CADDRESS2 = (SourceTable.Columns.Contains(Reports.StringTable.Get(480608)) ? bllBase.String(row[Reports.StringTable.Get(480608)], true) : ""),
                    CADDRESS3 = (SourceTable.Columns.Contains(Reports.StringTable.Get(480627)) ? bllBase.String(row[Reports.StringTable.Get(480627)], true) : ""),
                    CCITY = (SourceTable.Columns.Contains(Reports.StringTable.Get(278138)) ? bllBase.String(row[Reports.StringTable.Get(278138)], true) : ""),
                    NPINCODE = (SourceTable.Columns.Contains(Reports.StringTable.Get(278149)) ? bllBase.Int32(row[Reports.StringTable.Get(278149)]) : 0),
                    CCOUNTRY = (SourceTable.Columns.Contains(Reports.StringTable.Get(278166)) ? bllBase.String(row[Reports.StringTable.Get(278166)], true) : ""),
                    CTEL1 = (SourceTable.Columns.Contains(Reports.StringTable.Get(480646)) ? bllBase.String(row[Reports.StringTable.Get(480646)], true) : ""),
                    CTEL2 = (SourceTable.Columns.Contains(Reports.StringTable.Get(480657)) ? bllBase.String(row[Reports.StringTable.Get(480657)], true) : ""),
                    CTEL3 = (SourceTable.Columns.Contains(Reports.StringTable.Get(480668)) ? bllBase.String(row[Reports.StringTable.Get(480668)], true) : ""),
                    CFAX = (SourceTable.Columns.Contains(Reports.StringTable.Get(480679)) ? bllBase.String(row[Reports.StringTable.Get(480679)], true) : ""),
                    CMOBILE = (SourceTable.Columns.Contains(Reports.StringTable.Get(291608)) ? bllBase.String(row[Reports.StringTable.Get(291608)], true) : ""),
                    CREFERRED = (SourceTable.Columns.Contains(Reports.StringTable.Get(480688)) ? bllBase.String(row[Reports.StringTable.Get(480688)], true) : ""),
                    CSTATE = (SourceTable.Columns.Contains(Reports.StringTable.Get(303512)) ? bllBase.String(row[Reports.StringTable.Get(303512)], true) : ""),
                    CSTDNO = (SourceTable.Columns.Contains(Reports.StringTable.Get(480707)) ? bllBase.String(row[Reports.StringTable.Get(480707)], true) : ""),
                    CCONDELSTATUS = (SourceTable.Columns.Contains(Reports.StringTable.Get(480720)) ? bllBase.String(row[Reports.StringTable.Get(480720)], true) : ""),
                    CPANGIR = (SourceTable.Columns.Contains(Reports.StringTable.Get(467482)) ? bllBase.String(row[Reports.StringTable.Get(467482)], true) : ""),
                    CSEBIREGNO = (SourceTable.Columns.Contains(Reports.StringTable.Get(480747)) ? bllBase.String(row[Reports.StringTable.Get(480747)], true) : ""),
                    CMAPINID = (SourceTable.Columns.Contains(Reports.StringTable.Get(480768)) ? bllBase.String(row[Reports.StringTable.Get(480768)], true) : ""),
                    CCORRADDRESS1 = (SourceTable.Columns.Contains(Reports.StringTable.Get(278183)) ? bllBase.String(row[Reports.StringTable.Get(278183)], true) : ""),
                    CCORRADDRESS2 = (SourceTable.Columns.Contains(Reports.StringTable.Get(278210)) ? bllBase.String(row[Reports.StringTable.Get(278210)], true) : ""),
                    CCORRADDRESS3 = (SourceTable.Columns.Contains(Reports.StringTable.Get(278237)) ? bllBase.String(row[Reports.StringTable.Get(278237)], true) : ""),
                    CCORRCITY = (SourceTable.Columns.Contains(Reports.StringTable.Get(278264)) ? bllBase.String(row[Reports.StringTable.Get(278264)], true) : ""),
                    NCORRPINCODE = (SourceTable.Columns.Contains(Reports.StringTable.Get(278283)) ? bllBase.Int32(row[Reports.StringTable.Get(278283)]) : 0),
                    CCORRCOUNTRY = (SourceTable.Columns.Contains(Reports.StringTable.Get(278308)) ? bllBase.String(row[Reports.StringTable.Get(278308)], true) : ""),
                    CCORRSTATE = (SourceTable.Columns.Contains(Reports.StringTable.Get(480785)) ? bllBase.String(row[Reports.StringTable.Get(480785)], true) : ""),
                    NJOURNALTYPE = (SourceTable.Columns.Contains(Reports.StringTable.Get(1095038)) ? bllBase.Int32(row[Reports.StringTable.Get(1095038)]) : 0),
                    CGSTNO = BLLConverter.GetString(row, Reports.StringTable.Get(480806)),
                    CGSTNUMBER = BLLConverter.GetString(row, Reports.StringTable.Get(1107520)),
                    NGSTSTATECODE = BLLConverter.GetDouble(row, Reports.StringTable.Get(480819)),
                    NINVOICEGSTSTATECODE = BLLConverter.GetDouble(row, Reports.StringTable.Get(1212978)),
                    CGSTSTATE = BLLConverter.GetString(row, Reports.StringTable.Get(1183024)),
                    CGSTSTATEADDRESS = BLLConverter.GetString(row, Reports.StringTable.Get(1184337))
                };
            }
        }

        /// <summary>
        /// Mapper for the cheque detail rows. It uses the same per-field column guard as the
        /// debit/credit mapper but keeps its own table reference, so the two mappers can serve
        /// tables with different column sets. No state is shared between the two classes.
        /// </summary>
        private sealed class HighLowChequeMapper
        {
            /// <summary>
            /// Source table whose columns are checked for every field in MapHighLowChequeDetails.
            /// It has to be assigned before the first call, since a null table throws on the first
            /// Columns access. The rows passed in should come from this same table, so that the
            /// names it contains also exist in the row.
            /// </summary>
            public DataTable dataTable;

            /// <summary>
            /// Creates one getHighLowChequeDtls per row. Dates go through bllBase.DateTime with
            /// DateTime.MinValue as the fallback, text goes through bllBase.String with true, and
            /// NCREDIT and NCASHBANKTYPE go through bllBase.Double with 0.0 as the fallback.
            /// Example: a table that has voucher and cheque columns but no bank columns yields
            /// objects whose CBANKNAME, CBANKCODE and CBANKACCOUNTNUMBER are all "" rather than an
            /// exception being thrown.
            /// </summary>
            internal Model.getHighLowChequeDtls MapHighLowChequeDetails(DataRow row)
            {
                // Every field here is guarded by dataTable.Columns.Contains, unlike the GST fields
                // in the debit/credit mapper. Because of this, the object initializer never
                // indexes a column that the table lacks. The string id 107871 also supplies
                // CBRANCHCODE in the debit/credit mapper, so both mappers read the branch code
                // from a column with the same name.
                return new Model.getHighLowChequeDtls
                {
                    DVOUCHERDATE = (dataTable.Columns.Contains(Reports.StringTable.Get(733004)) ? bllBase.DateTime(row[Reports.StringTable.Get(733004)]) : DateTime.MinValue),
                    CVOUCHERNUMBER = (dataTable.Columns.Contains(Reports.StringTable.Get(131879)) ? bllBase.String(row[Reports.StringTable.Get(131879)], true) : ""),
                    CACCOUNTCODE = (dataTable.Columns.Contains(Reports.StringTable.Get(539552)) ? bllBase.String(row[Reports.StringTable.Get(539552)], true) : ""),
                    CACCOUNTNAME = (dataTable.Columns.Contains(Reports.StringTable.Get(539577)) ? bllBase.String(row[Reports.StringTable.Get(539577)], true) : ""),
                    CBRANCHCODE = (dataTable.Columns.Contains(Reports.StringTable.Get(107871)) ? bllBase.String(row[Reports.StringTable.Get(107871)], true) : ""),
                    CBANKNAME = (dataTable.Columns.Contains(Reports.StringTable.Get(131357)) ? bllBase.String(row[Reports.StringTable.Get(131357)], true) : ""),
                    CDESCRIPT1 = (dataTable.Columns.Contains(Reports.StringTable.Get(193332)) ? bllBase.String(row[Reports.StringTable.Get(193332)], true) : ""),
                    CDESCRIPT2 = (dataTable.Columns.Contains(Reports.StringTable.Get(193353)) ? bllBase.String(row[Reports.StringTable.Get(193353)], true) : ""),
                    CDESCRIPT3 = (dataTable.Columns.Contains(Reports.StringTable.Get(193374)) ? bllBase.String(row[Reports.StringTable.Get(193374)], true) : ""),
                    CDESCRIPT4 = (dataTable.Columns.Contains(Reports.StringTable.Get(193395)) ? bllBase.String(row[Reports.StringTable.Get(193395)], true) : ""),
                    NCREDIT = (dataTable.Columns.Contains(Reports.StringTable.Get(948782)) ? bllBase.Double(row[Reports.StringTable.Get(948782)]) : 0.0),
                    CBANKCODE = (dataTable.Columns.Contains(Reports.StringTable.Get(131321)) ? bllBase.String(row[Reports.StringTable.Get(131321)], true) : ""),
                    CCHEQUE = (dataTable.Columns.Contains(Reports.StringTable.Get(492916)) ? bllBase.String(row[Reports.StringTable.Get(492916)], true) : ""),
                    CBANKACCOUNTNUMBER = (dataTable.Columns.Contains(Reports.StringTable.Get(176185)) ? bllBase.String(row[Reports.StringTable.Get(176185)], true) : ""),
                    NCASHBANKTYPE = (dataTable.Columns.Contains(Reports.StringTable.Get(193427)) ? bllBase.Double(row[Reports.StringTable.Get(193427)]) : 0.0),
                    CDEPOSITBANKCODE = (dataTable.Columns.Contains(Reports.StringTable.Get(959461)) ? bllBase.String(row[Reports.StringTable.Get(959461)], true) : ""),
                    CCLIENTBANK = (dataTable.Columns.Contains(Reports.StringTable.Get(959562)) ? bllBase.String(row[Reports.StringTable.Get(959562)], true) : ""),
                    CTERMINALCODE = (dataTable.Columns.Contains(Reports.StringTable.Get(205875)) ? bllBase.String(row[Reports.StringTable.Get(205875)], true) : "")
                };
            }
        }

        private sealed partial class DataTableHolder
        {
            /// <summary>
            /// Public field that carries a voucher DataTable inside this partial holder. Any part
            /// of the partial class that holds the holder instance can assign or read it directly,
            /// with no accessor logic in between.
            /// </summary>
            public DataTable VoucherTable;
        }
    }
}
