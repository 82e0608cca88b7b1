/*
 * Turns rows of audit DataTables into model records, one DataRow per call: AuditHavalaScMapper
 * fills a Model.AuditHavalaSC and AuditBillSumMapper fills a Model.AuditBillSumSC, both nested in
 * the partial bllAuditAcGeneralDtls class. Every column name is fetched from
 * Reports.StringTable.GetString by a numeric key. Most fields are read only when the mapper's
 * table (SourceTable or Table) lists that column, and otherwise get "" for text or 0.0 for
 * numbers. Date-time fields skip that check, so their columns must exist. A mapper's table has to
 * be set before rows are read, because the column checks consult that table and not the row.
 */
using System;
using System.Linq;
using System.Text;
using Model;
using System.Data;
using BLL;

namespace BLL
{
    public partial class bllAuditAcGeneralDtls: BllDisposable
    {

        private sealed partial class AuditHavalaScMapper
        {
            /// <summary>
            /// Builds one AuditHavalaSC from a row by copying each field from its own column
            /// through the bllBase converters. The presence checks use SourceTable, so the row is
            /// assumed to belong to that table (or one with the same columns); a row from a table
            /// with different columns could pass the check yet fail on the indexer.
            /// </summary>
            internal Model.AuditHavalaSC ReadAuditHavalaSC(DataRow row)
            {
                Model.AuditHavalaSC record = new Model.AuditHavalaSC();
                // recordAlias refers to the same object as record, so setting CEXCHANGE through it
                // sets the field on the record that is returned.
                Model.AuditHavalaSC recordAlias = record;
                string exchange;
                // If the column is absent the exchange stays "" rather than causing an error; the
                // same absent-column fallback is used for every text field below.
                if (!SourceTable.Columns.Contains(Reports.StringTable.GetString(306251)))
                {
                    exchange = "";
                }
                else
                {
                    exchange = bllBase.String(row[Reports.StringTable.GetString(306251)], true);
                }
                recordAlias.CEXCHANGE = exchange;
                // Each field line calls GetString twice with the same key, once for the presence
                // check and once for the row indexer, so both always name the same column.
                record.CBOOKTYPE = ((!SourceTable.Columns.Contains(Reports.StringTable.GetString(204071))) ? "" : bllBase.String(row[Reports.StringTable.GetString(204071)], true));
                // Numeric fields fall back to 0.0 when their column is missing. For example, if
                // SourceTable has no column for key 286157, NSETTLEMENT becomes 0.0 and the row is
                // not read for it.
                record.NSETTLEMENT = ((!SourceTable.Columns.Contains(Reports.StringTable.GetString(286157))) ? 0.0 : bllBase.Double(row[Reports.StringTable.GetString(286157)]));
                // Script code is converted with bllBase.StringWithoutTrim, a different helper from
                // the bllBase.String used for the neighbouring text fields.
                record.CSCRIPCODE = ((!SourceTable.Columns.Contains(Reports.StringTable.GetString(204161))) ? "" : bllBase.StringWithoutTrim(row[Reports.StringTable.GetString(204161)], true));
                record.CSCRIPNAME = ((!SourceTable.Columns.Contains(Reports.StringTable.GetString(204140))) ? "" : bllBase.String(row[Reports.StringTable.GetString(204140)], true));
                // The following lines read paired old and new values, each from its own column
                // key, with the same 0.0 fallback, so a table that carries only one side of a pair
                // yields 0.0 for the other.
                record.NOLDMAKUP_NORM = ((!SourceTable.Columns.Contains(Reports.StringTable.GetString(1343881))) ? 0.0 : bllBase.Double(row[Reports.StringTable.GetString(1343881)]));
                record.NNEWMAKUP_NORM = ((!SourceTable.Columns.Contains(Reports.StringTable.GetString(1343910))) ? 0.0 : bllBase.Double(row[Reports.StringTable.GetString(1343910)]));
                record.NOLDBUY_MARG = ((!SourceTable.Columns.Contains(Reports.StringTable.GetString(1343939))) ? 0.0 : bllBase.Double(row[Reports.StringTable.GetString(1343939)]));
                record.NNEWBUY_MARG = ((!SourceTable.Columns.Contains(Reports.StringTable.GetString(1343964))) ? 0.0 : bllBase.Double(row[Reports.StringTable.GetString(1343964)]));
                record.NOLDSELL_MARG = ((!SourceTable.Columns.Contains(Reports.StringTable.GetString(1343989))) ? 0.0 : bllBase.Double(row[Reports.StringTable.GetString(1343989)]));
                record.NNEWSELL_MARG = ((!SourceTable.Columns.Contains(Reports.StringTable.GetString(1344016))) ? 0.0 : bllBase.Double(row[Reports.StringTable.GetString(1344016)]));
                record.NOLDVOLBUYPER = ((!SourceTable.Columns.Contains(Reports.StringTable.GetString(1344043))) ? 0.0 : bllBase.Double(row[Reports.StringTable.GetString(1344043)]));
                record.NNEWVOLBUYPER = ((!SourceTable.Columns.Contains(Reports.StringTable.GetString(1344070))) ? 0.0 : bllBase.Double(row[Reports.StringTable.GetString(1344070)]));
                record.NOLDVOLSELLPER = ((!SourceTable.Columns.Contains(Reports.StringTable.GetString(1344097))) ? 0.0 : bllBase.Double(row[Reports.StringTable.GetString(1344097)]));
                record.NNEWVOLSELLPER = ((!SourceTable.Columns.Contains(Reports.StringTable.GetString(1344126))) ? 0.0 : bllBase.Double(row[Reports.StringTable.GetString(1344126)]));
                record.NOLDPDMARGIN = ((!SourceTable.Columns.Contains(Reports.StringTable.GetString(1344155))) ? 0.0 : bllBase.Double(row[Reports.StringTable.GetString(1344155)]));
                record.NNEWPDMARGIN = ((!SourceTable.Columns.Contains(Reports.StringTable.GetString(1344180))) ? 0.0 : bllBase.Double(row[Reports.StringTable.GetString(1344180)]));
                record.NOLDSDMARGIN = ((!SourceTable.Columns.Contains(Reports.StringTable.GetString(1344205))) ? 0.0 : bllBase.Double(row[Reports.StringTable.GetString(1344205)]));
                record.NNEWSDMARGIN = ((!SourceTable.Columns.Contains(Reports.StringTable.GetString(1344230))) ? 0.0 : bllBase.Double(row[Reports.StringTable.GetString(1344230)]));
                record.NOLDPCMARGIN = ((!SourceTable.Columns.Contains(Reports.StringTable.GetString(1344255))) ? 0.0 : bllBase.Double(row[Reports.StringTable.GetString(1344255)]));
                record.NNEWPCMARGIN = ((!SourceTable.Columns.Contains(Reports.StringTable.GetString(1344280))) ? 0.0 : bllBase.Double(row[Reports.StringTable.GetString(1344280)]));
                record.NOLDSCMARGIN = ((!SourceTable.Columns.Contains(Reports.StringTable.GetString(1344305))) ? 0.0 : bllBase.Double(row[Reports.StringTable.GetString(1344305)]));
                record.NNEWSCMARGIN = ((!SourceTable.Columns.Contains(Reports.StringTable.GetString(1344330))) ? 0.0 : bllBase.Double(row[Reports.StringTable.GetString(1344330)]));
                // These two flag fields are text despite their leading N, and fall back to ""
                // rather than 0.0.
                record.NOLDBCFLAG = ((!SourceTable.Columns.Contains(Reports.StringTable.GetString(1344355))) ? "" : bllBase.String(row[Reports.StringTable.GetString(1344355)], true));
                record.NNEWBCFLAG = ((!SourceTable.Columns.Contains(Reports.StringTable.GetString(1344376))) ? "" : bllBase.String(row[Reports.StringTable.GetString(1344376)], true));
                record.NOLDBADLARATE = ((!SourceTable.Columns.Contains(Reports.StringTable.GetString(1344397))) ? 0.0 : bllBase.Double(row[Reports.StringTable.GetString(1344397)]));
                record.NNEWBADLARATE = ((!SourceTable.Columns.Contains(Reports.StringTable.GetString(1344424))) ? 0.0 : bllBase.Double(row[Reports.StringTable.GetString(1344424)]));
                // There is no presence check here: the DataRow string indexer throws
                // ArgumentException when the column is not in the row's table, so the columns for
                // both old and new date-times are required.
                record.DOLDLDATETIME = bllBase.DateTime(row[Reports.StringTable.GetString(1344451)]);
                record.DNEWLDATETIME = bllBase.DateTime(row[Reports.StringTable.GetString(1344478)]);
                record.CMODULE = ((!SourceTable.Columns.Contains(Reports.StringTable.GetString(1030572))) ? "" : bllBase.String(row[Reports.StringTable.GetString(1030572)], true));
                record.CINTERNALACTION = ((!SourceTable.Columns.Contains(Reports.StringTable.GetString(1030587))) ? "" : bllBase.String(row[Reports.StringTable.GetString(1030587)], true));
                record.CMACHINEIP = ((!SourceTable.Columns.Contains(Reports.StringTable.GetString(806934))) ? "" : bllBase.String(row[Reports.StringTable.GetString(806934)], true));
                // The modification date is also read without a presence check, so its column is
                // required as well.
                record.DMODDATE = bllBase.DateTime(row[Reports.StringTable.GetString(1028597)]);
                record.CUSERNAME = ((!SourceTable.Columns.Contains(Reports.StringTable.GetString(414720))) ? "" : bllBase.String(row[Reports.StringTable.GetString(414720)], true));
                // Fields with no matching column keep the "" or 0.0 fallback, so a returned record
                // cannot show whether a value was missing or really empty.
                return record;
            }
        }

        /// <summary>
        /// Reads bill-summary audit rows into Model.AuditBillSumSC records, checking column
        /// presence against its public Table field.
        /// </summary>
        private sealed class AuditBillSumMapper
        {
            /// <summary>
            /// Must be assigned before ReadAuditBillSum is called; while it is null, the first
            /// Table.Columns access throws NullReferenceException.
            /// </summary>
            public DataTable Table;

            /// <summary>
            /// Does nothing, so Table starts as null and has to be set by the caller afterwards.
            /// </summary>
            public AuditBillSumMapper()
            {
            }

            /// <summary>
            /// Builds one AuditBillSumSC from a row, using the same rule as the other mapper: a
            /// present column is converted, an absent text column gives "" and an absent numeric
            /// column gives 0.0. Dates are read unconditionally, so the bill date, old and new
            /// date-time and modification date columns are required.
            /// </summary>
            internal Model.AuditBillSumSC ReadAuditBillSum(DataRow row)
            {
                Model.AuditBillSumSC record = new Model.AuditBillSumSC();
                Model.AuditBillSumSC recordAlias = record;
                string clientCode;
                // The presence test uses Table and not row.Table, so the row should come from
                // Table or a table with the same columns.
                if (!Table.Columns.Contains(Reports.StringTable.GetString(31232)))
                {
                    clientCode = "";
                }
                else
                {
                    // Client code uses StringWithoutTrim, while the client name on the next line
                    // uses bllBase.String.
                    clientCode = bllBase.StringWithoutTrim(row[Reports.StringTable.GetString(31232)], true);
                }
                recordAlias.CCLIENTCODE = clientCode;
                record.CCLIENTNAME = ((!Table.Columns.Contains(Reports.StringTable.GetString(31255))) ? "" : bllBase.String(row[Reports.StringTable.GetString(31255)], true));
                record.CEXCHCODE = ((!Table.Columns.Contains(Reports.StringTable.GetString(204031))) ? "" : bllBase.String(row[Reports.StringTable.GetString(204031)], true));
                record.CBOOKTYPECODE = ((!Table.Columns.Contains(Reports.StringTable.GetString(204090))) ? "" : bllBase.String(row[Reports.StringTable.GetString(204090)], true));
                record.NSETTLEMENT = ((!Table.Columns.Contains(Reports.StringTable.GetString(286157))) ? 0.0 : bllBase.Double(row[Reports.StringTable.GetString(286157)]));
                // The bill date column has no presence check; an absent column makes the indexer
                // throw before the record is returned.
                record.DBILLDATE = bllBase.DateTime(row[Reports.StringTable.GetString(478215)]);
                record.CBILLNUMBER = ((!Table.Columns.Contains(Reports.StringTable.GetString(227598))) ? "" : bllBase.String(row[Reports.StringTable.GetString(227598)], true));
                // Codes and counts such as the last number, cutoff, product and subproduct codes
                // are stored as double through bllBase.Double, with 0.0 when the column is absent.
                record.NLASTNUMBER = ((!Table.Columns.Contains(Reports.StringTable.GetString(1344505))) ? 0.0 : bllBase.Double(row[Reports.StringTable.GetString(1344505)]));
                record.NCUTOFF = ((!Table.Columns.Contains(Reports.StringTable.GetString(1344528))) ? 0.0 : bllBase.Double(row[Reports.StringTable.GetString(1344528)]));
                record.CUPDATEBILLSUM = ((!Table.Columns.Contains(Reports.StringTable.GetString(1344543))) ? "" : bllBase.String(row[Reports.StringTable.GetString(1344543)], true));
                record.CBRANCHCODE = ((!Table.Columns.Contains(Reports.StringTable.GetString(107871))) ? "" : bllBase.String(row[Reports.StringTable.GetString(107871)], true));
                record.NPRODUCTCODE = ((!Table.Columns.Contains(Reports.StringTable.GetString(483689))) ? 0.0 : bllBase.Double(row[Reports.StringTable.GetString(483689)]));
                record.NSUBPRODUCTCODE = ((!Table.Columns.Contains(Reports.StringTable.GetString(1191023))) ? 0.0 : bllBase.Double(row[Reports.StringTable.GetString(1191023)]));
                // The old and new amount pairs that follow each read a separate column key, so one
                // side can be 0.0 from a missing column while the other has a value.
                record.NOLDDRMARGIN = ((!Table.Columns.Contains(Reports.StringTable.GetString(1344572))) ? 0.0 : bllBase.Double(row[Reports.StringTable.GetString(1344572)]));
                record.NNEWDRMARGIN = ((!Table.Columns.Contains(Reports.StringTable.GetString(1344597))) ? 0.0 : bllBase.Double(row[Reports.StringTable.GetString(1344597)]));
                record.NOLDCRMARGIN = ((!Table.Columns.Contains(Reports.StringTable.GetString(1344622))) ? 0.0 : bllBase.Double(row[Reports.StringTable.GetString(1344622)]));
                record.NNEWCRMARGIN = ((!Table.Columns.Contains(Reports.StringTable.GetString(1344647))) ? 0.0 : bllBase.Double(row[Reports.StringTable.GetString(1344647)]));
                record.NOLDBILLDAMOUNT = ((!Table.Columns.Contains(Reports.StringTable.GetString(1344672))) ? 0.0 : bllBase.Double(row[Reports.StringTable.GetString(1344672)]));
                record.NNEWBILLDAMOUNT = ((!Table.Columns.Contains(Reports.StringTable.GetString(1344703))) ? 0.0 : bllBase.Double(row[Reports.StringTable.GetString(1344703)]));
                record.NOLDBILLCAMOUNT = ((!Table.Columns.Contains(Reports.StringTable.GetString(1344734))) ? 0.0 : bllBase.Double(row[Reports.StringTable.GetString(1344734)]));
                record.NNEWBILLCAMOUNT = ((!Table.Columns.Contains(Reports.StringTable.GetString(1344765))) ? 0.0 : bllBase.Double(row[Reports.StringTable.GetString(1344765)]));
                record.NOLDPROFITLOSSSHARE = ((!Table.Columns.Contains(Reports.StringTable.GetString(1344796))) ? 0.0 : bllBase.Double(row[Reports.StringTable.GetString(1344796)]));
                record.NNEWPROFITLOSSSHARE = ((!Table.Columns.Contains(Reports.StringTable.GetString(1344835))) ? 0.0 : bllBase.Double(row[Reports.StringTable.GetString(1344835)]));
                record.NTRANSFERTOPMS = ((!Table.Columns.Contains(Reports.StringTable.GetString(1344874))) ? 0.0 : bllBase.Double(row[Reports.StringTable.GetString(1344874)]));
                // These date-time fields are typed with a leading T but use the same unconditional
                // bllBase.DateTime read as the D-prefixed dates.
                record.TOLDLDATETIME = bllBase.DateTime(row[Reports.StringTable.GetString(1344903)]);
                record.TNEWLDATETIME = bllBase.DateTime(row[Reports.StringTable.GetString(1344930)]);
                // The trailing audit columns use the same keys as the matching lines in
                // ReadAuditHavalaSC, so both record types take these fields from identically named
                // columns.
                record.CMODULE = ((!Table.Columns.Contains(Reports.StringTable.GetString(1030572))) ? "" : bllBase.String(row[Reports.StringTable.GetString(1030572)], true));
                record.CINTERNALACTION = ((!Table.Columns.Contains(Reports.StringTable.GetString(1030587))) ? "" : bllBase.String(row[Reports.StringTable.GetString(1030587)], true));
                record.CMACHINEIP = ((!Table.Columns.Contains(Reports.StringTable.GetString(806934))) ? "" : bllBase.String(row[Reports.StringTable.GetString(806934)], true));
                // Required column, as with the other date reads.
                record.DMODDATE = bllBase.DateTime(row[Reports.StringTable.GetString(1028597)]);
                record.CUSERNAME = ((!Table.Columns.Contains(Reports.StringTable.GetString(414720))) ? "" : bllBase.String(row[Reports.StringTable.GetString(414720)], true));
                // The record is returned whole; no field is left unset, as each is either read or
                // given its fallback.
                return record;
            }
        }

        private sealed partial class AuditNoDeliveryRowMapper
        {
            /// <summary>
            /// Holds the table for this mapper and starts as null; it has to be assigned before any
            /// use that reads its columns.
            /// </summary>
            public DataTable Table;

            /// <summary>
            /// Sets nothing, so Table is null until assigned.
            /// </summary>
            public AuditNoDeliveryRowMapper()
            {
            }
        }
    }
}
