/*
 * Turns one DataRow of a demat-edit audit result into a Model.AuditDematEditSC object, which holds
 * old and new values side by side for each edited field, plus the module, action, modification
 * date, user name and machine IP. The mapper is a private nested part of bllAuditAcGeneralDtls.
 * Its only method reads the row and the Table member's column set and keeps no state of its own.
 * Every column name comes from Reports.StringTable.Get with a numeric key rather than from a
 * literal. Most columns are optional and fall back to a default when missing, but the three date
 * columns are required.
 */
#region namespace
using System;
using System.Data;
using System.Data.SqlClient;
using DAL;
using Model;
using static BLL.clsFunctionUtility;
#endregion
namespace BLL
{
    public partial class bllAuditAcGeneralDtls : BllDisposable
    {
        private sealed partial class RowMapper7
        {
            /// <summary>
            /// Builds one model object per call from the given row, so a caller maps a whole result
            /// by calling it once for each row. The presence checks go against Table.Columns, not
            /// against reader.Table. This means the rows passed in must have the same columns as
            /// Table; if they don't, a guarded field could still index a column the row lacks. The
            /// parameter is named reader but is a DataRow, and it is read only by column name,
            /// never by position.
            /// </summary>
            internal Model.AuditDematEditSC MapRow(DataRow reader)
            {
                // Every guarded field repeats one pattern. If Table.Columns contains the name that
                // StringTable.Get returns, the value is converted. Otherwise string fields get ""
                // and numeric fields get 0. For example, if the key 205014 does not resolve to a
                // column of Table, NVALLAN is set to 0 and the row is never indexed. DDIODATE,
                // DOLDDATE, DNEWDATE and DMODDATE have no guard and always index the row, so their
                // columns must be present or the DataRow indexer throws. CSCRIPCODE,
                // COLDCLIENTCODE and CNEWCLIENTCODE go through bllBase.StringWithoutTrim, while
                // the other text fields go through bllBase.String.
                return new Model.AuditDematEditSC
                {
                    CEXCHCODE = Table.Columns.Contains(Reports.StringTable.Get(204031)) ? bllBase.String(reader[Reports.StringTable.Get(204031)], true) : "",
                    CBOOKTYPE = Table.Columns.Contains(Reports.StringTable.Get(204071)) ? bllBase.String(reader[Reports.StringTable.Get(204071)], true) : "",
                    NVALLAN = Table.Columns.Contains(Reports.StringTable.Get(205014)) ? bllBase.Double(reader[Reports.StringTable.Get(205014)]) : 0,
                    CISINCODE = Table.Columns.Contains(Reports.StringTable.Get(204532)) ? bllBase.String(reader[Reports.StringTable.Get(204532)], true) : "",
                    CSCRIPCODE = Table.Columns.Contains(Reports.StringTable.Get(204161)) ? bllBase.StringWithoutTrim(reader[Reports.StringTable.Get(204161)], true) : "",
                    CSCRIPNAME = Table.Columns.Contains(Reports.StringTable.Get(204140)) ? bllBase.String(reader[Reports.StringTable.Get(204140)], true) : "",
                    DDIODATE = bllBase.DateTime(reader[Reports.StringTable.Get(1333008)]),
                    DOLDDATE = bllBase.DateTime(reader[Reports.StringTable.Get(1333480)]),
                    DNEWDATE = bllBase.DateTime(reader[Reports.StringTable.Get(1333497)]),
                    COLDCLIENTCODE = Table.Columns.Contains(Reports.StringTable.Get(617186)) ? bllBase.StringWithoutTrim(reader[Reports.StringTable.Get(617186)], true) : "",
                    CNEWCLIENTCODE = Table.Columns.Contains(Reports.StringTable.Get(617157)) ? bllBase.StringWithoutTrim(reader[Reports.StringTable.Get(617157)], true) : "",
                    COLDCLIENTNAME = Table.Columns.Contains(Reports.StringTable.Get(1028672)) ? bllBase.String(reader[Reports.StringTable.Get(1028672)], true) : "",
                    CNEWCLIENTNAME = Table.Columns.Contains(Reports.StringTable.Get(1028701)) ? bllBase.String(reader[Reports.StringTable.Get(1028701)], true) : "",
                    NOLDRECEIVEDQUANTITY = Table.Columns.Contains(Reports.StringTable.Get(1333514)) ? bllBase.Double(reader[Reports.StringTable.Get(1333514)]) : 0,
                    NNEWRECEIVEDQUANTITY = Table.Columns.Contains(Reports.StringTable.Get(1333555)) ? bllBase.Double(reader[Reports.StringTable.Get(1333555)]) : 0,
                    NOLDGIVENQUANTITY = Table.Columns.Contains(Reports.StringTable.Get(1333596)) ? bllBase.Double(reader[Reports.StringTable.Get(1333596)]) : 0,
                    NNEWGIVENQUANTITY = Table.Columns.Contains(Reports.StringTable.Get(1333631)) ? bllBase.Double(reader[Reports.StringTable.Get(1333631)]) : 0,
                    NOLDCHEQUENUMBER = Table.Columns.Contains(Reports.StringTable.Get(1333666)) ? bllBase.Double(reader[Reports.StringTable.Get(1333666)]) : 0,
                    NNEWCHEQUENUMBER = Table.Columns.Contains(Reports.StringTable.Get(1333699)) ? bllBase.Double(reader[Reports.StringTable.Get(1333699)]) : 0,
                    COLDCLIENTDPID = Table.Columns.Contains(Reports.StringTable.Get(1311050)) ? bllBase.String(reader[Reports.StringTable.Get(1311050)], true) : "",
                    CNEWCLIENTDPID = Table.Columns.Contains(Reports.StringTable.Get(1311079)) ? bllBase.String(reader[Reports.StringTable.Get(1311079)], true) : "",
                    COLDDPNAME = Table.Columns.Contains(Reports.StringTable.Get(1333732)) ? bllBase.String(reader[Reports.StringTable.Get(1333732)], true) : "",
                    CNEWDPNAME = Table.Columns.Contains(Reports.StringTable.Get(1333753)) ? bllBase.String(reader[Reports.StringTable.Get(1333753)], true) : "",
                    COLDCLIENTDPCODE = Table.Columns.Contains(Reports.StringTable.Get(1310984)) ? bllBase.String(reader[Reports.StringTable.Get(1310984)], true) : "",
                    CNEWCLIENTDPCODE = Table.Columns.Contains(Reports.StringTable.Get(1311017)) ? bllBase.String(reader[Reports.StringTable.Get(1311017)], true) : "",
                    COLDDEMAT = Table.Columns.Contains(Reports.StringTable.Get(1333774)) ? bllBase.String(reader[Reports.StringTable.Get(1333774)], true) : "",
                    CNEWDEMAT = Table.Columns.Contains(Reports.StringTable.Get(1333793)) ? bllBase.String(reader[Reports.StringTable.Get(1333793)], true) : "",
                    COLDDIRCLINT = Table.Columns.Contains(Reports.StringTable.Get(1333812)) ? bllBase.String(reader[Reports.StringTable.Get(1333812)], true) : "",
                    CNEWDIRCLINT = Table.Columns.Contains(Reports.StringTable.Get(1333837)) ? bllBase.String(reader[Reports.StringTable.Get(1333837)], true) : "",
                    COLDDESCRIPTION = Table.Columns.Contains(Reports.StringTable.Get(1333862)) ? bllBase.String(reader[Reports.StringTable.Get(1333862)], true) : "",
                    CNEWDESCRIPTION = Table.Columns.Contains(Reports.StringTable.Get(1333893)) ? bllBase.String(reader[Reports.StringTable.Get(1333893)], true) : "",
                    NOLDDEMATTRANSACT = Table.Columns.Contains(Reports.StringTable.Get(1333924)) ? bllBase.Double(reader[Reports.StringTable.Get(1333924)]) : 0,
                    NNEWDEMATTRANSACT = Table.Columns.Contains(Reports.StringTable.Get(1333959)) ? bllBase.Double(reader[Reports.StringTable.Get(1333959)]) : 0,
                    COLDRECDEPOSITORY = Table.Columns.Contains(Reports.StringTable.Get(1333994)) ? bllBase.String(reader[Reports.StringTable.Get(1333994)], true) : "",
                    CNEWRECDEPOSITORY = Table.Columns.Contains(Reports.StringTable.Get(1334029)) ? bllBase.String(reader[Reports.StringTable.Get(1334029)], true) : "",
                    COLDGIVDEPOSITORY = Table.Columns.Contains(Reports.StringTable.Get(1334064)) ? bllBase.String(reader[Reports.StringTable.Get(1334064)], true) : "",
                    CNEWGIVDEPOSITORY = Table.Columns.Contains(Reports.StringTable.Get(1334099)) ? bllBase.String(reader[Reports.StringTable.Get(1334099)], true) : "",
                    COLDALLOCCODE = Table.Columns.Contains(Reports.StringTable.Get(1334134)) ? bllBase.String(reader[Reports.StringTable.Get(1334134)], true) : "",
                    CNEWALLOCCODE = Table.Columns.Contains(Reports.StringTable.Get(1334161)) ? bllBase.String(reader[Reports.StringTable.Get(1334161)], true) : "",
                    COLDTRFEXCHANGE = Table.Columns.Contains(Reports.StringTable.Get(1334188)) ? bllBase.String(reader[Reports.StringTable.Get(1334188)], true) : "",
                    CNEWTRFEXCHANGE = Table.Columns.Contains(Reports.StringTable.Get(1334219)) ? bllBase.String(reader[Reports.StringTable.Get(1334219)], true) : "",
                    COLDTRFEGROUP = Table.Columns.Contains(Reports.StringTable.Get(1334219)) ? bllBase.String(reader[Reports.StringTable.Get(1334219)], true) : "",
                    CNEWTRFEGROUP = Table.Columns.Contains(Reports.StringTable.Get(1334246)) ? bllBase.String(reader[Reports.StringTable.Get(1334246)], true) : "",
                    NOLDTRFVALLAN = Table.Columns.Contains(Reports.StringTable.Get(1334273)) ? bllBase.Double(reader[Reports.StringTable.Get(1334273)]) : 0,
                    NNEWTRFVALLAN = Table.Columns.Contains(Reports.StringTable.Get(1334300)) ? bllBase.Double(reader[Reports.StringTable.Get(1334300)]) : 0,
                    NOLDNEWTRANSACTION = Table.Columns.Contains(Reports.StringTable.Get(1334327)) ? bllBase.Double(reader[Reports.StringTable.Get(1334327)]) : 0,
                    NNEWNEWTRANSACTION = Table.Columns.Contains(Reports.StringTable.Get(1334327)) ? bllBase.Double(reader[Reports.StringTable.Get(1334327)]) : 0,
                    NOLDNEWSUBTRANS = Table.Columns.Contains(Reports.StringTable.Get(1334364)) ? bllBase.Double(reader[Reports.StringTable.Get(1334364)]) : 0,
                    NNEWNEWSUBTRANS = Table.Columns.Contains(Reports.StringTable.Get(1334395)) ? bllBase.Double(reader[Reports.StringTable.Get(1334395)]) : 0,
                    COLDPOOLTOPOOL = Table.Columns.Contains(Reports.StringTable.Get(1334426)) ? bllBase.String(reader[Reports.StringTable.Get(1334426)], true) : "",
                    CNEWPOOLTOPOOL = Table.Columns.Contains(Reports.StringTable.Get(1334455)) ? bllBase.String(reader[Reports.StringTable.Get(1334455)], true) : "",
                    NOLDORIGINATEDFROM = Table.Columns.Contains(Reports.StringTable.Get(1334484)) ? bllBase.Double(reader[Reports.StringTable.Get(1334484)]) : 0,
                    NNEWORIGINATEDFROM = Table.Columns.Contains(Reports.StringTable.Get(1334521)) ? bllBase.Double(reader[Reports.StringTable.Get(1334521)]) : 0,
                    COLDLOCKRECORD = Table.Columns.Contains(Reports.StringTable.Get(1334558)) ? bllBase.String(reader[Reports.StringTable.Get(1334558)], true) : "",
                    CNEWLOCKRECORD = Table.Columns.Contains(Reports.StringTable.Get(1334587)) ? bllBase.String(reader[Reports.StringTable.Get(1334587)], true) : "",
                    COLDPRINCIPAL = Table.Columns.Contains(Reports.StringTable.Get(1334616)) ? bllBase.String(reader[Reports.StringTable.Get(1334616)], true) : "",
                    CNEWPRINCIPAL = Table.Columns.Contains(Reports.StringTable.Get(1334643)) ? bllBase.String(reader[Reports.StringTable.Get(1334643)], true) : "",
                    COLDPREVIOUSYEAR = Table.Columns.Contains(Reports.StringTable.Get(1334670)) ? bllBase.String(reader[Reports.StringTable.Get(1334670)], true) : "",
                    CNEWPREVIOUSYEAR = Table.Columns.Contains(Reports.StringTable.Get(1334703)) ? bllBase.String(reader[Reports.StringTable.Get(1334703)], true) : "",
                    NOLDPRODUCTCODE = Table.Columns.Contains(Reports.StringTable.Get(1329777)) ? bllBase.Double(reader[Reports.StringTable.Get(1329777)]) : 0,
                    NNEWPRODUCTCODE = Table.Columns.Contains(Reports.StringTable.Get(1329808)) ? bllBase.Double(reader[Reports.StringTable.Get(1329808)]) : 0,
                    NOLDSENDAUTOSMS = Table.Columns.Contains(Reports.StringTable.Get(1334736)) ? bllBase.Double(reader[Reports.StringTable.Get(1334736)]) : 0,
                    NNEWSENDAUTOSMS = Table.Columns.Contains(Reports.StringTable.Get(1334767)) ? bllBase.Double(reader[Reports.StringTable.Get(1334767)]) : 0,
                    COLDBRCODE = Table.Columns.Contains(Reports.StringTable.Get(1030036)) ? bllBase.String(reader[Reports.StringTable.Get(1030036)], true) : "",
                    CNEWBRCODE = Table.Columns.Contains(Reports.StringTable.Get(1030057)) ? bllBase.String(reader[Reports.StringTable.Get(1030057)], true) : "",
                    COLDPREFIX = Table.Columns.Contains(Reports.StringTable.Get(1278952)) ? bllBase.String(reader[Reports.StringTable.Get(1278952)], true) : "",
                    CNEWPREFIX = Table.Columns.Contains(Reports.StringTable.Get(1278973)) ? bllBase.String(reader[Reports.StringTable.Get(1278973)], true) : "",
                    NOLD7INCLUDE = Table.Columns.Contains(Reports.StringTable.Get(1334798)) ? bllBase.Double(reader[Reports.StringTable.Get(1334798)]) : 0,
                    NNEW7INCLUDE = Table.Columns.Contains(Reports.StringTable.Get(1334823)) ? bllBase.Double(reader[Reports.StringTable.Get(1334823)]) : 0,
                    NOLDEARLYPAYIN = Table.Columns.Contains(Reports.StringTable.Get(1334848)) ? bllBase.Double(reader[Reports.StringTable.Get(1334848)]) : 0,
                    NNEWEARLYPAYIN = Table.Columns.Contains(Reports.StringTable.Get(1334877)) ? bllBase.Double(reader[Reports.StringTable.Get(1334877)]) : 0,
                    NOLDAUTORELEASE = Table.Columns.Contains(Reports.StringTable.Get(1334906)) ? bllBase.Double(reader[Reports.StringTable.Get(1334906)]) : 0,
                    NNEWAUTORELEASE = Table.Columns.Contains(Reports.StringTable.Get(1334937)) ? bllBase.Double(reader[Reports.StringTable.Get(1334937)]) : 0,
                    CMODULE = Table.Columns.Contains(Reports.StringTable.Get(1030572)) ? bllBase.String(reader[Reports.StringTable.Get(1030572)], true) : "",
                    CINTERNALACTION = Table.Columns.Contains(Reports.StringTable.Get(1030587)) ? bllBase.String(reader[Reports.StringTable.Get(1030587)], true) : "",
                    DMODDATE = bllBase.DateTime(reader[Reports.StringTable.Get(1028597)]),
                    CUSERNAME = Table.Columns.Contains(Reports.StringTable.Get(414720)) ? bllBase.String(reader[Reports.StringTable.Get(414720)], true) : "",
                    CMACHINEIP = Table.Columns.Contains(Reports.StringTable.Get(806934)) ? bllBase.String(reader[Reports.StringTable.Get(806934)], true) : ""
                };
            }
        }
    }
}
