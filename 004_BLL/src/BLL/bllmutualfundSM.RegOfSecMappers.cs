/*
 * Turns ADO.NET DataRow values into physicalflag and regofsec models and answers small yes/no and
 * value questions about physicalflag records for the enclosing bllmutualfundSM class. Every column
 * name and compared text is fetched at run time from Reports.StringTable by a numeric id. A row
 * read through the DataRow indexer must therefore hold the column that id yields, or the indexer
 * throws. RowMapper keeps no state, so its methods can be called in any order. LiveStaticBinder
 * only carries a DataTable that callers set and read.
 */
using System;
using System.Text;
using System.Data;
using DAL;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Web;
using System.Net.Http;
using System.Web.Script.Serialization;
using Microsoft.VisualBasic;

namespace BLL
{
    public partial class bllmutualfundSM : BllDisposable
    {
        [Serializable]
        private sealed partial class RowMapper
        {
            /// <summary>
            /// Builds a physicalflag from seven referral columns of a row. Every other property is
            /// left as the physicalflag constructor leaves it.
            /// </summary>
            internal Model.physicalflag MapPhysicalFlag2(System.Data.DataRow row) => new Model.physicalflag
            {
                cReferredbyclientcode = bllBase.String(row[Reports.StringTable.GetString(1223651)], true),
                cReferredbyclientname = bllBase.String(row[Reports.StringTable.GetString(1223694)], true),
                cNewclientMobile = bllBase.String(row[Reports.StringTable.GetString(1223737)], true),
                cNewClientcode = bllBase.String(row[Reports.StringTable.GetString(1223770)], true),
                cNewClientname = bllBase.String(row[Reports.StringTable.GetString(1223799)], true),
                dNewAccountopeningdate = bllBase.DateTime(row[Reports.StringTable.GetString(1223828)]),
                cChooseyourrewards = bllBase.String(row[Reports.StringTable.GetString(1223873)], true)
            };
            /// <summary>
            /// Copies one row into a regofsec field by field. Text goes through bllBase.String with
            /// true; numbers go through bllBase.Double, Int32 or Int64; dates go through
            /// bllBase.DateTime. NPRODUCTCODE and VALLAN instead hand the row and column name to
            /// BLLConverter, so those two reads skip the DataRow indexer.
            /// </summary>
            internal Model.regofsec MapRegOfSec(System.Data.DataRow row) => new Model.regofsec
            {
                DTRADEDATE = bllBase.DateTime(row[Reports.StringTable.GetString(1187195)]),
                TRANSFERDATE = bllBase.DateTime(row[Reports.StringTable.GetString(775624)]),
                NPRODUCTCODE = BLLConverter.GetInt32(row, Reports.StringTable.GetString(483689)),
                EXCHCODE = bllBase.String(row[Reports.StringTable.GetString(477256)], true),
                CSEGMENT = bllBase.String(row[Reports.StringTable.GetString(306270)], true),
                EGROUP = bllBase.String(row[Reports.StringTable.GetString(1104595)], true),
                CTERMCODE = bllBase.String(row[Reports.StringTable.GetString(193189)], true),
                CCLIENTCODE = bllBase.String(row[Reports.StringTable.GetString(31232)], true),
                CCLIENTNAME = bllBase.String(row[Reports.StringTable.GetString(31255)], true),
                PANGIR = bllBase.String(row[Reports.StringTable.GetString(290674)], true),
                CFROMMEMDPIDCODE = bllBase.String(row[Reports.StringTable.GetString(1187216)], true),
                CTOMEMDPIDCODE = bllBase.String(row[Reports.StringTable.GetString(1187249)], true),
                CFROMCTRDPIDCODE = bllBase.String(row[Reports.StringTable.GetString(1187278)], true),
                CTOCTRDPIDCODE = bllBase.String(row[Reports.StringTable.GetString(1187311)], true),
                VALLAN = BLLConverter.GetString(row, Reports.StringTable.GetString(477292)),
                ISINCODE = bllBase.String(row[Reports.StringTable.GetString(256539)], true),
                COMPCODE = bllBase.String(row[Reports.StringTable.GetString(256575)], true),
                CSCRIPNAME = bllBase.String(row[Reports.StringTable.GetString(204140)], true),
                NDELQTY = bllBase.Double(row[Reports.StringTable.GetString(320152)]),
                NRECQTY = bllBase.Double(row[Reports.StringTable.GetString(292731)]),
                NBALQTY = bllBase.Double(row[Reports.StringTable.GetString(877840)]),
                NPLEDGEQTY = bllBase.Double(row[Reports.StringTable.GetString(1095318)]),
                CREMARK = bllBase.String(row[Reports.StringTable.GetString(1079559)], true),
                NSORTORD = bllBase.Int64(row[Reports.StringTable.GetString(1102433)]),
                NORIGINATEDFROM = bllBase.Int32(row[Reports.StringTable.GetString(1102124)]),
                TRANSACTION = bllBase.String(row[Reports.StringTable.GetString(1103801)], true),
                CPOAFLAG = bllBase.String(row[Reports.StringTable.GetString(1038985)], true),
                CTRANTYPE = bllBase.String(row[Reports.StringTable.GetString(204403)], true),
                CPURPOSE = bllBase.String(row[Reports.StringTable.GetString(1071507)], true),
                CCMCCCODE = bllBase.String(row[Reports.StringTable.GetString(1168392)], true),
                cExchangecode = bllBase.String(row[Reports.StringTable.GetString(1223910)], true)
            };
            /// <summary>
            /// Casts the column value straight to string, so a DBNull or non-string value throws
            /// InvalidCastException rather than being converted.
            /// </summary>
            internal string ReadStringField(System.Data.DataRow row) => (string)row[Reports.StringTable.GetString(65798)];

            /// <summary>
            /// Reads the same column with the same cast as ReadStringField, so both give the same
            /// result for a row.
            /// </summary>
            internal string ReadStringValue(System.Data.DataRow row) => (string)row[Reports.StringTable.GetString(65798)];

            /// <summary>
            /// Returns true only when OP_TYPE and COPT are both blank after trimming, so
            /// whitespace-only values count as empty. If either property is null, Trim throws
            /// NullReferenceException.
            /// </summary>
            internal bool IsEmptyOperation(Model.physicalflag flag) => flag.OP_TYPE.Trim() == "" && flag.COPT.Trim() == "";

            internal double GetBrokerage(Model.physicalflag flag) => System.Convert.ToDouble(flag.BROKERAGE);

            /// <summary>
            /// Each IsScriptType check compares the trimmed CSCRIPNAME with one string-table entry
            /// using ordinal, case-sensitive equality, so a name that differs only in letter case
            /// does not match.
            /// </summary>
            internal bool IsScriptTypeA(Model.physicalflag flag) => flag.CSCRIPNAME.Trim() == Reports.StringTable.GetString(667262);

            /// <summary>
            /// Each GetNetValueForType method returns NETVAL unchanged. Which type applies is
            /// decided only by the IsScriptType check the caller ran first.
            /// </summary>
            internal double GetNetValueForTypeA(Model.physicalflag flag) => flag.NETVAL;

            internal bool IsScriptTypeB(Model.physicalflag flag) => flag.CSCRIPNAME.Trim() == Reports.StringTable.GetString(1223947);

            internal double GetNetValueForTypeB(Model.physicalflag flag) => flag.NETVAL;

            internal bool IsScriptTypeC(Model.physicalflag flag) => flag.CSCRIPNAME.Trim() == Reports.StringTable.GetString(1223958);

            internal double GetNetValueForTypeC(Model.physicalflag flag) => flag.NETVAL;

            internal bool IsScriptTypeD(Model.physicalflag flag) => flag.CSCRIPNAME.Trim() == Reports.StringTable.GetString(1223975);

            internal double GetNetValueForTypeD(Model.physicalflag flag) => flag.NETVAL;

            internal bool IsScriptTypeE(Model.physicalflag flag) => flag.CSCRIPNAME.Trim() == Reports.StringTable.GetString(1224000);

            internal double GetNetValueForTypeE(Model.physicalflag flag) => flag.NETVAL;

            internal bool IsScriptTypeF(Model.physicalflag flag) => flag.CSCRIPNAME.Trim() == Reports.StringTable.GetString(1224019);

            internal double GetNetValueForTypeF(Model.physicalflag flag) => flag.NETVAL;

            internal double GetDoubleColumnA(System.Data.DataRow row) => bllBase.Double(row[Reports.StringTable.GetString(716491)]);

            /// <summary>
            /// Compares for exact equality with 0d, so a stored value of 0.0001 counts as non-zero.
            /// </summary>
            internal bool IsZeroValue(System.Data.DataRow row) => bllBase.Double(row[Reports.StringTable.GetString(1224052)]) == 0d;

            /// <summary>
            /// Uses the same bllBase.Double conversion as GetDoubleColumnA, on a different column.
            /// </summary>
            internal double GetAmount(System.Data.DataRow row) => bllBase.Double(row[Reports.StringTable.GetString(546177)]);
        }
        private sealed partial class LiveStaticBinder
        {
            /// <summary>
            /// Stays null until a caller assigns it; the binder itself never fills or clears it.
            /// </summary>
            public System.Data.DataTable LiveStaticTable;

            /// <summary>
            /// Does no setup, so a new binder starts with LiveStaticTable set to null.
            /// </summary>
            public LiveStaticBinder()
            {
            }
        }
    }
}
