/*
 * Converts audit rows from a DataTable into model objects: JobbingMapper fills an AuditJobbingSC
 * and NotionalMapper fills an AuditMFNotionalSC, one model per DataRow. Column names are not
 * written in the code. Each one is fetched by numeric id from Reports.StringTable, and the same
 * name is used both to test that the table has the column and to read it from the row. An optional
 * column that is absent yields an empty string or 0d, so a table lacking some columns still maps.
 * Each mapper checks columns against a table it holds, and that table must be set before any row
 * is mapped.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using Model;
using DAL;

namespace BLL
{
    public partial class bllAuditAcGeneralDtls:BllDisposable
    {
        private sealed partial class JobbingMapper
        {
            /// <summary>
            /// Builds one AuditJobbingSC from a row, field by field. Each field first checks
            /// HasJobbingColumn against SourceTable, then reads the row by the same looked-up name,
            /// so the row must come from SourceTable or from a table with the same columns. Text
            /// fields are filled from strings and numeric fields through bllBase.Double.
            /// </summary>
            internal AuditJobbingSC ToJobbingModel(DataRow row)
            {
                AuditJobbingSC model = new AuditJobbingSC();
                // The first two fields go through StringWithoutTrim, while the later text fields
                // use bllBase.String.
                model.CBROKCODE = HasJobbingColumn(986792) ? bllBase.StringWithoutTrim(row[JobbingColumn(986792)], true) : "";
                model.CDEVICE = HasJobbingColumn(989291) ? bllBase.StringWithoutTrim(row[JobbingColumn(989291)], true) : "";
                model.COLDBROKNAME = HasJobbingColumn(1339351) ? bllBase.String(row[JobbingColumn(1339351)], true) : "";
                model.CNEWBROKNAME = HasJobbingColumn(1339376) ? bllBase.String(row[JobbingColumn(1339376)], true) : "";
                // Worked case: if SourceTable has no column named by id 1339401, the check fails,
                // the row is never indexed, and NOLDBROKMIN stays 0d instead of throwing.
                model.NOLDBROKMIN = HasJobbingColumn(1339401) ? bllBase.Double(row[JobbingColumn(1339401)]) : 0d;
                model.NNEWBROKMIN = HasJobbingColumn(1339424) ? bllBase.Double(row[JobbingColumn(1339424)]) : 0d;
                model.COLDBROKDEFAULT = HasJobbingColumn(1339447) ? bllBase.String(row[JobbingColumn(1339447)], true) : "";
                model.CNEWBROKDEFAULT = HasJobbingColumn(1339478) ? bllBase.String(row[JobbingColumn(1339478)], true) : "";
                model.NOLDCONTRACTBROK = HasJobbingColumn(1339509) ? bllBase.Double(row[JobbingColumn(1339509)]) : 0d;
                model.NNEWCONTRACRBROK = HasJobbingColumn(1339542) ? bllBase.Double(row[JobbingColumn(1339542)]) : 0d;
                model.COLDMINBOTHSIDE = HasJobbingColumn(1339575) ? bllBase.String(row[JobbingColumn(1339575)], true) : "";
                model.CNEWMINBOTHSIDE = HasJobbingColumn(1339606) ? bllBase.String(row[JobbingColumn(1339606)], true) : "";
                model.NOLDMAXORDERBROK = HasJobbingColumn(1339637) ? bllBase.Double(row[JobbingColumn(1339637)]) : 0d;
                model.NNEWMAXORDERBROK = HasJobbingColumn(1339670) ? bllBase.Double(row[JobbingColumn(1339670)]) : 0d;
                model.NOLDSTARTRS = HasJobbingColumn(1339703) ? bllBase.Double(row[JobbingColumn(1339703)]) : 0d;
                model.NNEWSTARTRS = HasJobbingColumn(1339726) ? bllBase.Double(row[JobbingColumn(1339726)]) : 0d;
                model.NOLDENDRS = HasJobbingColumn(1339749) ? bllBase.Double(row[JobbingColumn(1339749)]) : 0d;
                model.NNEWENDRS = HasJobbingColumn(1339768) ? bllBase.Double(row[JobbingColumn(1339768)]) : 0d;
                model.NOLDBROKRATE = HasJobbingColumn(1339787) ? bllBase.Double(row[JobbingColumn(1339787)]) : 0d;
                model.NNEWBROKRATE = HasJobbingColumn(1339812) ? bllBase.Double(row[JobbingColumn(1339812)]) : 0d;
                model.COLDBROKRS = HasJobbingColumn(1339837) ? bllBase.String(row[JobbingColumn(1339837)], true) : "";
                model.CNEWBROKRS = HasJobbingColumn(1339858) ? bllBase.String(row[JobbingColumn(1339858)], true) : "";
                model.NOLDDSQUARE = HasJobbingColumn(1339879) ? bllBase.Double(row[JobbingColumn(1339879)]) : 0d;
                model.NNEWDSQUARE = HasJobbingColumn(1339902) ? bllBase.Double(row[JobbingColumn(1339902)]) : 0d;
                model.COLDDSQRS = HasJobbingColumn(1339925) ? bllBase.String(row[JobbingColumn(1339925)], true) : "";
                model.CNEWDSQRS = HasJobbingColumn(1339944) ? bllBase.String(row[JobbingColumn(1339944)], true) : "";
                model.NOLDVSQUARE = HasJobbingColumn(1339963) ? bllBase.Double(row[JobbingColumn(1339963)]) : 0d;
                model.NNEWVSQUARE = HasJobbingColumn(1339986) ? bllBase.Double(row[JobbingColumn(1339986)]) : 0d;
                model.COLDVSQAURERS = HasJobbingColumn(1340009) ? bllBase.String(row[JobbingColumn(1340009)], true) : "";
                model.CNEWVSQAURERS = HasJobbingColumn(1340036) ? bllBase.String(row[JobbingColumn(1340036)], true) : "";
                model.NOLDOPENPOS = HasJobbingColumn(1340063) ? bllBase.Double(row[JobbingColumn(1340063)]) : 0d;
                model.NNEWOPENPOS = HasJobbingColumn(1340086) ? bllBase.Double(row[JobbingColumn(1340086)]) : 0d;
                model.COLDOPPOSRS = HasJobbingColumn(1340109) ? bllBase.String(row[JobbingColumn(1340109)], true) : "";
                model.CNEWOPPOSRS = HasJobbingColumn(1340132) ? bllBase.String(row[JobbingColumn(1340132)], true) : "";
                model.NOLDFARCONTRACTBROK = HasJobbingColumn(1340155) ? bllBase.Double(row[JobbingColumn(1340155)]) : 0d;
                model.NNEWFARCONTRACTBROK = HasJobbingColumn(1340194) ? bllBase.Double(row[JobbingColumn(1340194)]) : 0d;
                model.CMODULE = HasJobbingColumn(1030572) ? bllBase.String(row[JobbingColumn(1030572)], true) : "";
                model.CINTERNALACTION = HasJobbingColumn(1030587) ? bllBase.String(row[JobbingColumn(1030587)], true) : "";
                // There is no HasJobbingColumn check here, so the row's table must contain this
                // column. Indexing a DataRow by a name its table lacks throws an ArgumentException
                // instead of falling back to a default.
                model.DMASTERMODDATE = bllBase.DateTime(row[JobbingColumn(1340233)]);
                model.CMASTERUSERNAME = HasJobbingColumn(1340262) ? bllBase.String(row[JobbingColumn(1340262)], true) : "";
                model.CMASTERMACHINEIP = HasJobbingColumn(1340293) ? bllBase.String(row[JobbingColumn(1340293)], true) : "";
                // The same rule holds for the second date column: it is read unconditionally, so
                // mapping fails for a table without it.
                model.DDETAILMODDATE = bllBase.DateTime(row[JobbingColumn(1340326)]);
                model.CDETAILUSERNAME = HasJobbingColumn(1340355) ? bllBase.String(row[JobbingColumn(1340355)], true) : "";
                model.CDETAILMACHINEIP = HasJobbingColumn(1340386) ? bllBase.String(row[JobbingColumn(1340386)], true) : "";
                return model;
            }

            /// <summary>
            /// Resolves the column name from Reports.StringTable on every call. Each mapped field
            /// resolves its id twice, once in HasJobbingColumn and once to index the row.
            /// </summary>
            private static string JobbingColumn(int id)
            {
                return Reports.StringTable.GetString(id);
            }

            /// <summary>
            /// Checks SourceTable rather than the row passed to ToJobbingModel, so the answer is
            /// the same for every row mapped against that table.
            /// </summary>
            private bool HasJobbingColumn(int id)
            {
                return SourceTable.Columns.Contains(JobbingColumn(id));
            }
        }

        private sealed class NotionalMapper
        {
            /// <summary>
            /// The table whose columns HasNotionalColumn checks. It is dereferenced on the first
            /// field, so it must be assigned before ToNotionalModel is called, and the mapped rows
            /// should belong to it.
            /// </summary>
            public DataTable Table;

            /// <summary>
            /// Follows the same pattern as ToJobbingModel for the notional audit model: a missing
            /// text column gives "" and a missing numeric column gives 0d.
            /// </summary>
            internal AuditMFNotionalSC ToNotionalModel(DataRow row)
            {
                AuditMFNotionalSC model = new AuditMFNotionalSC();
                // Only this first field uses StringWithoutTrim; the other text fields go through
                // bllBase.String.
                model.CCLIENTCODE = HasNotionalColumn(31232) ? bllBase.StringWithoutTrim(row[NotionalColumn(31232)], true) : "";
                model.CCLIENTNAME = HasNotionalColumn(31255) ? bllBase.String(row[NotionalColumn(31255)], true) : "";
                model.CEXCHCODE = HasNotionalColumn(204031) ? bllBase.String(row[NotionalColumn(204031)], true) : "";
                model.CBOOKTYPECODE = HasNotionalColumn(204090) ? bllBase.String(row[NotionalColumn(204090)], true) : "";
                model.NSETTLEMENT = HasNotionalColumn(286157) ? bllBase.Double(row[NotionalColumn(286157)]) : 0d;
                model.NOLDTOTALAMOUNT = HasNotionalColumn(1340419) ? bllBase.Double(row[NotionalColumn(1340419)]) : 0d;
                model.NNEWTOTALAMOUNT = HasNotionalColumn(1340450) ? bllBase.Double(row[NotionalColumn(1340450)]) : 0d;
                model.CORDERNUMBER = HasNotionalColumn(206114) ? bllBase.String(row[NotionalColumn(206114)], true) : "";
                model.CSCRIPCODE = HasNotionalColumn(204161) ? bllBase.String(row[NotionalColumn(204161)], true) : "";
                model.CMODULE = HasNotionalColumn(1030572) ? bllBase.String(row[NotionalColumn(1030572)], true) : "";
                model.CINTERNALACTION = HasNotionalColumn(1030587) ? bllBase.String(row[NotionalColumn(1030587)], true) : "";
                model.CMACHINEIP = HasNotionalColumn(806934) ? bllBase.String(row[NotionalColumn(806934)], true) : "";
                // Read without a column check, so a Table lacking this column makes the row
                // indexer throw.
                model.DMODDATE = bllBase.DateTime(row[NotionalColumn(1028597)]);
                model.CUSERNAME = HasNotionalColumn(414720) ? bllBase.String(row[NotionalColumn(414720)], true) : "";
                return model;
            }

            /// <summary>
            /// Does the same lookup as JobbingColumn. Both mappers use ids 1030572 and 1030587, so
            /// CMODULE and CINTERNALACTION resolve to the same column names in either table.
            /// </summary>
            private static string NotionalColumn(int id)
            {
                return Reports.StringTable.GetString(id);
            }

            private bool HasNotionalColumn(int id)
            {
                return Table.Columns.Contains(NotionalColumn(id));
            }
        }

        private sealed partial class BrokerRowBinder
        {
            /// <summary>
            /// A public field with no initializer, so it stays null until a caller assigns it.
            /// </summary>
            public DataTable Table;
        }
    }
}
