/*
 * Converts rows of a jobbing audit DataTable into Model.AuditJobbingSC objects. A caller sets the
 * nested mapper's SourceTable, then calls MapRow for each row. MapRow checks SourceTable's column
 * set to decide, column by column, whether to read the value from the row or use a default. Column
 * names are looked up at run time through Reports.StringTable.Get, and values are converted
 * through bllBase helpers. JobbingMapper, a second nested class, carries the same kind of
 * SourceTable field.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Xml.Serialization;
using System.Security.Cryptography;
using Microsoft.VisualBasic;
using Model;
namespace BLL
{
    public partial class bllAuditAcGeneralDtls : BllDisposable
    {
        /// <summary>
        /// Holds no state besides SourceTable, so one instance can map many rows of the same table
        /// in sequence. Because it is private and nested, only bllAuditAcGeneralDtls code can
        /// create it.
        /// </summary>
        private sealed class AuditJobbingRowMapper
        {
            /// <summary>
            /// Must be assigned before MapRow is called, since every guarded property reads
            /// SourceTable.Columns; if it is null, the first guard throws NullReferenceException.
            /// It should be the table the mapped rows belong to, because the guards test this
            /// table's columns but the values are read from the row.
            /// </summary>
            public DataTable SourceTable;

            /// <summary>
            /// Returns a new object on each call and does not change the row. Each guarded property
            /// looks up its column name twice through Reports.StringTable.Get, once for Contains
            /// and once for the row indexer.
            /// </summary>
            internal Model.AuditJobbingSC MapRow(DataRow row)
            {
                // Optional columns fall back to defaults: text properties get "" and numeric ones
                // get 0.0. For example, a table lacking the column for NOLDBROKRATE yields
                // NOLDBROKRATE = 0.0, which cannot be told apart from a stored zero. CBROKCODE
                // alone goes through bllBase.StringWithoutTrim, while the other text columns use
                // bllBase.String with true. DMASTERMODDATE and DDETAILMODDATE have no Contains
                // guard, so the DataRow indexer throws ArgumentException when either column is
                // absent. Those two columns are therefore required of any source table.
                return new Model.AuditJobbingSC
                {
                    CBROKCODE = (SourceTable.Columns.Contains(Reports.StringTable.Get(986792)) ? bllBase.StringWithoutTrim(row[Reports.StringTable.Get(986792)], true) : ""),
                    COLDBROKNAME = (SourceTable.Columns.Contains(Reports.StringTable.Get(1339351)) ? bllBase.String(row[Reports.StringTable.Get(1339351)], true) : ""),
                    CNEWBROKNAME = (SourceTable.Columns.Contains(Reports.StringTable.Get(1339376)) ? bllBase.String(row[Reports.StringTable.Get(1339376)], true) : ""),
                    NOLDBROKMIN = (SourceTable.Columns.Contains(Reports.StringTable.Get(1339401)) ? bllBase.Double(row[Reports.StringTable.Get(1339401)]) : 0.0),
                    NNEWBROKMIN = (SourceTable.Columns.Contains(Reports.StringTable.Get(1339424)) ? bllBase.Double(row[Reports.StringTable.Get(1339424)]) : 0.0),
                    COLDBROKDEFAULT = (SourceTable.Columns.Contains(Reports.StringTable.Get(1339447)) ? bllBase.String(row[Reports.StringTable.Get(1339447)], true) : ""),
                    CNEWBROKDEFAULT = (SourceTable.Columns.Contains(Reports.StringTable.Get(1339478)) ? bllBase.String(row[Reports.StringTable.Get(1339478)], true) : ""),
                    NOLDCONTRACTBROK = (SourceTable.Columns.Contains(Reports.StringTable.Get(1339509)) ? bllBase.Double(row[Reports.StringTable.Get(1339509)]) : 0.0),
                    NNEWCONTRACRBROK = (SourceTable.Columns.Contains(Reports.StringTable.Get(1339542)) ? bllBase.Double(row[Reports.StringTable.Get(1339542)]) : 0.0),
                    COLDMINBOTHSIDE = (SourceTable.Columns.Contains(Reports.StringTable.Get(1339575)) ? bllBase.String(row[Reports.StringTable.Get(1339575)], true) : ""),
                    CNEWMINBOTHSIDE = (SourceTable.Columns.Contains(Reports.StringTable.Get(1339606)) ? bllBase.String(row[Reports.StringTable.Get(1339606)], true) : ""),
                    NOLDMAXORDERBROK = (SourceTable.Columns.Contains(Reports.StringTable.Get(1339637)) ? bllBase.Double(row[Reports.StringTable.Get(1339637)]) : 0.0),
                    NNEWMAXORDERBROK = (SourceTable.Columns.Contains(Reports.StringTable.Get(1339670)) ? bllBase.Double(row[Reports.StringTable.Get(1339670)]) : 0.0),
                    NOLDSTARTRS = (SourceTable.Columns.Contains(Reports.StringTable.Get(1339703)) ? bllBase.Double(row[Reports.StringTable.Get(1339703)]) : 0.0),
                    NNEWSTARTRS = (SourceTable.Columns.Contains(Reports.StringTable.Get(1339726)) ? bllBase.Double(row[Reports.StringTable.Get(1339726)]) : 0.0),
                    NOLDENDRS = (SourceTable.Columns.Contains(Reports.StringTable.Get(1339749)) ? bllBase.Double(row[Reports.StringTable.Get(1339749)]) : 0.0),
                    NNEWENDRS = (SourceTable.Columns.Contains(Reports.StringTable.Get(1339768)) ? bllBase.Double(row[Reports.StringTable.Get(1339768)]) : 0.0),
                    NOLDBROKRATE = (SourceTable.Columns.Contains(Reports.StringTable.Get(1339787)) ? bllBase.Double(row[Reports.StringTable.Get(1339787)]) : 0.0),
                    NNEWBROKRATE = (SourceTable.Columns.Contains(Reports.StringTable.Get(1339812)) ? bllBase.Double(row[Reports.StringTable.Get(1339812)]) : 0.0),
                    COLDBROKRS = (SourceTable.Columns.Contains(Reports.StringTable.Get(1339837)) ? bllBase.String(row[Reports.StringTable.Get(1339837)], true) : ""),
                    CNEWBROKRS = (SourceTable.Columns.Contains(Reports.StringTable.Get(1339858)) ? bllBase.String(row[Reports.StringTable.Get(1339858)], true) : ""),
                    NOLDDSQUARE = (SourceTable.Columns.Contains(Reports.StringTable.Get(1339879)) ? bllBase.Double(row[Reports.StringTable.Get(1339879)]) : 0.0),
                    NNEWDSQUARE = (SourceTable.Columns.Contains(Reports.StringTable.Get(1339902)) ? bllBase.Double(row[Reports.StringTable.Get(1339902)]) : 0.0),
                    COLDDSQRS = (SourceTable.Columns.Contains(Reports.StringTable.Get(1339925)) ? bllBase.String(row[Reports.StringTable.Get(1339925)], true) : ""),
                    CNEWDSQRS = (SourceTable.Columns.Contains(Reports.StringTable.Get(1339944)) ? bllBase.String(row[Reports.StringTable.Get(1339944)], true) : ""),
                    NOLDVSQUARE = (SourceTable.Columns.Contains(Reports.StringTable.Get(1339963)) ? bllBase.Double(row[Reports.StringTable.Get(1339963)]) : 0.0),
                    NNEWVSQUARE = (SourceTable.Columns.Contains(Reports.StringTable.Get(1339986)) ? bllBase.Double(row[Reports.StringTable.Get(1339986)]) : 0.0),
                    COLDVSQAURERS = (SourceTable.Columns.Contains(Reports.StringTable.Get(1340009)) ? bllBase.String(row[Reports.StringTable.Get(1340009)], true) : ""),
                    CNEWVSQAURERS = (SourceTable.Columns.Contains(Reports.StringTable.Get(1340036)) ? bllBase.String(row[Reports.StringTable.Get(1340036)], true) : ""),
                    NOLDOPENPOS = (SourceTable.Columns.Contains(Reports.StringTable.Get(1340063)) ? bllBase.Double(row[Reports.StringTable.Get(1340063)]) : 0.0),
                    NNEWOPENPOS = (SourceTable.Columns.Contains(Reports.StringTable.Get(1340086)) ? bllBase.Double(row[Reports.StringTable.Get(1340086)]) : 0.0),
                    COLDOPPOSRS = (SourceTable.Columns.Contains(Reports.StringTable.Get(1340109)) ? bllBase.String(row[Reports.StringTable.Get(1340109)], true) : ""),
                    CNEWOPPOSRS = (SourceTable.Columns.Contains(Reports.StringTable.Get(1340132)) ? bllBase.String(row[Reports.StringTable.Get(1340132)], true) : ""),
                    NOLDFARCONTRACTBROK = (SourceTable.Columns.Contains(Reports.StringTable.Get(1340155)) ? bllBase.Double(row[Reports.StringTable.Get(1340155)]) : 0.0),
                    NNEWFARCONTRACTBROK = (SourceTable.Columns.Contains(Reports.StringTable.Get(1340194)) ? bllBase.Double(row[Reports.StringTable.Get(1340194)]) : 0.0),
                    CMODULE = (SourceTable.Columns.Contains(Reports.StringTable.Get(1030572)) ? bllBase.String(row[Reports.StringTable.Get(1030572)], true) : ""),
                    CINTERNALACTION = (SourceTable.Columns.Contains(Reports.StringTable.Get(1030587)) ? bllBase.String(row[Reports.StringTable.Get(1030587)], true) : ""),
                    DMASTERMODDATE = bllBase.DateTime(row[Reports.StringTable.Get(1340233)]),
                    CMASTERUSERNAME = (SourceTable.Columns.Contains(Reports.StringTable.Get(1340262)) ? bllBase.String(row[Reports.StringTable.Get(1340262)], true) : ""),
                    CMASTERMACHINEIP = (SourceTable.Columns.Contains(Reports.StringTable.Get(1340293)) ? bllBase.String(row[Reports.StringTable.Get(1340293)], true) : ""),
                    DDETAILMODDATE = bllBase.DateTime(row[Reports.StringTable.Get(1340326)]),
                    CDETAILUSERNAME = (SourceTable.Columns.Contains(Reports.StringTable.Get(1340355)) ? bllBase.String(row[Reports.StringTable.Get(1340355)], true) : ""),
                    CDETAILMACHINEIP = (SourceTable.Columns.Contains(Reports.StringTable.Get(1340386)) ? bllBase.String(row[Reports.StringTable.Get(1340386)], true) : "")
                };
            }
        }

        private sealed partial class JobbingMapper
        {
            /// <summary>
            /// The table this mapper works on, declared the same way as
            /// AuditJobbingRowMapper.SourceTable and public within the private nested class.
            /// </summary>
            public DataTable SourceTable;
        }
    }
}
