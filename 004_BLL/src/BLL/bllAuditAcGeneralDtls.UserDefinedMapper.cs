/*
 * Turns one audit row of a DataTable into a Model.tblAuditgeneraldtlSC whose fields pair each
 * value's old and new text. Column names are not literals: each comes from Reports.StringTable.Get
 * with a numeric key, and each cell is converted by bllBase.String or bllBase.DateTime. Most text
 * fields are filled only when the Table member's column collection holds the looked-up name, and
 * are empty otherwise. For each old/new pair, a numeric flag records whether the two sides differ.
 * That gives 35 pairs: five CONTLINE pairs, then thirty XUSERDEFINED pairs.
 */
using System;
using System.Data;

namespace BLL
{
    public partial class bllAuditAcGeneralDtls : BllDisposable
    {
        private sealed partial class RowMapper2
        {
            /// <summary>
            /// Builds and returns a new object for the given row and keeps no state between calls,
            /// so rows can be mapped in any order. Optional columns are checked against the Table
            /// member, not against dr.Table, so dr should come from that same table. Otherwise a
            /// name that Table holds but the row's own table lacks would still be indexed. Four
            /// reads skip the column check: the compared NVALCONVERTER cells, the CLIENT,
            /// INTERNALCODE and module fields aside, and DMODDATE. Those cells must therefore exist
            /// in every row passed in, because DataRow's string indexer throws for an unknown
            /// column name.
            /// </summary>
            internal Model.tblAuditgeneraldtlSC MapRow(DataRow dr)
            {
                // Each NVALCONVERTERk is 0 when its old and new sides match and 1 when they
                // differ. It is computed by comparing the two bllBase.String results with C#'s
                // value-based string ==, after replacing a null with the same
                // Reports.StringTable.Get(8730) text on both sides. Worked case: old "A" with new
                // "A" gives 0, and old "A" with new "B" gives 1. Two nulls also give 0, and so
                // does a null on one side against that fallback text on the other. Flags 1 to 5
                // follow CONTLINE1 to 5, and flags 6 to 35 follow XUSERDEFINED1 to 30 (flag number
                // minus five).
                return new Model.tblAuditgeneraldtlSC
                {
                    CCLIENTCODE = Table.Columns.Contains(Reports.StringTable.Get(31232)) ? bllBase.String(dr[Reports.StringTable.Get(31232)], true) : "",
                    CCLIENTNAME = Table.Columns.Contains(Reports.StringTable.Get(31255)) ? bllBase.String(dr[Reports.StringTable.Get(31255)], true) : "",
                    CINTERNALCODE = Table.Columns.Contains(Reports.StringTable.Get(480437)) ? bllBase.String(dr[Reports.StringTable.Get(480437)], true) : "",
                    COLDINSTCONTLINE1 = Table.Columns.Contains(Reports.StringTable.Get(1307540)) ? bllBase.String(dr[Reports.StringTable.Get(1307540)], true) : "",
                    CNEWINSTCONTLINE1 = Table.Columns.Contains(Reports.StringTable.Get(1307575)) ? bllBase.String(dr[Reports.StringTable.Get(1307575)], true) : "",
                    NVALCONVERTER1 = (bllBase.String(dr[Reports.StringTable.Get(1307540)], true) ?? Reports.StringTable.Get(8730)) == (bllBase.String(dr[Reports.StringTable.Get(1307575)], true) ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                    COLDINSTCONTLINE2 = Table.Columns.Contains(Reports.StringTable.Get(1307610)) ? bllBase.String(dr[Reports.StringTable.Get(1307610)], true) : "",
                    CNEWINSTCONTLINE2 = Table.Columns.Contains(Reports.StringTable.Get(1307645)) ? bllBase.String(dr[Reports.StringTable.Get(1307645)], true) : "",
                    NVALCONVERTER2 = (bllBase.String(dr[Reports.StringTable.Get(1307610)], true) ?? Reports.StringTable.Get(8730)) == (bllBase.String(dr[Reports.StringTable.Get(1307645)], true) ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                    COLDINSTCONTLINE3 = Table.Columns.Contains(Reports.StringTable.Get(1307680)) ? bllBase.String(dr[Reports.StringTable.Get(1307680)], true) : "",
                    CNEWINSTCONTLINE3 = Table.Columns.Contains(Reports.StringTable.Get(1307715)) ? bllBase.String(dr[Reports.StringTable.Get(1307715)], true) : "",
                    NVALCONVERTER3 = (bllBase.String(dr[Reports.StringTable.Get(1307680)], true) ?? Reports.StringTable.Get(8730)) == (bllBase.String(dr[Reports.StringTable.Get(1307715)], true) ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                    COLDINSTCONTLINE4 = Table.Columns.Contains(Reports.StringTable.Get(1307750)) ? bllBase.String(dr[Reports.StringTable.Get(1307750)], true) : "",
                    CNEWINSTCONTLINE4 = Table.Columns.Contains(Reports.StringTable.Get(1307785)) ? bllBase.String(dr[Reports.StringTable.Get(1307785)], true) : "",
                    NVALCONVERTER4 = (bllBase.String(dr[Reports.StringTable.Get(1307750)], true) ?? Reports.StringTable.Get(8730)) == (bllBase.String(dr[Reports.StringTable.Get(1307785)], true) ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                    COLDINSTCONTLINE5 = Table.Columns.Contains(Reports.StringTable.Get(1307820)) ? bllBase.String(dr[Reports.StringTable.Get(1307820)], true) : "",
                    CNEWINSTCONTLINE5 = Table.Columns.Contains(Reports.StringTable.Get(1307855)) ? bllBase.String(dr[Reports.StringTable.Get(1307855)], true) : "",
                    NVALCONVERTER5 = (bllBase.String(dr[Reports.StringTable.Get(1307820)], true) ?? Reports.StringTable.Get(8730)) == (bllBase.String(dr[Reports.StringTable.Get(1307855)], true) ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                    COLDXUSERDEFINED1 = Table.Columns.Contains(Reports.StringTable.Get(1307890)) ? bllBase.String(dr[Reports.StringTable.Get(1307890)], true) : "",
                    CNEWXUSERDEFINED1 = Table.Columns.Contains(Reports.StringTable.Get(1307925)) ? bllBase.String(dr[Reports.StringTable.Get(1307925)], true) : "",
                    NVALCONVERTER6 = (bllBase.String(dr[Reports.StringTable.Get(1307890)], true) ?? Reports.StringTable.Get(8730)) == (bllBase.String(dr[Reports.StringTable.Get(1307925)], true) ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                    COLDXUSERDEFINED2 = Table.Columns.Contains(Reports.StringTable.Get(1307960)) ? bllBase.String(dr[Reports.StringTable.Get(1307960)], true) : "",
                    CNEWXUSERDEFINED2 = Table.Columns.Contains(Reports.StringTable.Get(1307995)) ? bllBase.String(dr[Reports.StringTable.Get(1307995)], true) : "",
                    NVALCONVERTER7 = (bllBase.String(dr[Reports.StringTable.Get(1307960)], true) ?? Reports.StringTable.Get(8730)) == (bllBase.String(dr[Reports.StringTable.Get(1307995)], true) ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                    COLDXUSERDEFINED3 = Table.Columns.Contains(Reports.StringTable.Get(1308030)) ? bllBase.String(dr[Reports.StringTable.Get(1308030)], true) : "",
                    CNEWXUSERDEFINED3 = Table.Columns.Contains(Reports.StringTable.Get(1308065)) ? bllBase.String(dr[Reports.StringTable.Get(1308065)], true) : "",
                    NVALCONVERTER8 = (bllBase.String(dr[Reports.StringTable.Get(1308030)], true) ?? Reports.StringTable.Get(8730)) == (bllBase.String(dr[Reports.StringTable.Get(1308065)], true) ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                    COLDXUSERDEFINED4 = Table.Columns.Contains(Reports.StringTable.Get(1308100)) ? bllBase.String(dr[Reports.StringTable.Get(1308100)], true) : "",
                    CNEWXUSERDEFINED4 = Table.Columns.Contains(Reports.StringTable.Get(1308135)) ? bllBase.String(dr[Reports.StringTable.Get(1308135)], true) : "",
                    NVALCONVERTER9 = (bllBase.String(dr[Reports.StringTable.Get(1308100)], true) ?? Reports.StringTable.Get(8730)) == (bllBase.String(dr[Reports.StringTable.Get(1308135)], true) ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                    COLDXUSERDEFINED5 = Table.Columns.Contains(Reports.StringTable.Get(1308170)) ? bllBase.String(dr[Reports.StringTable.Get(1308170)], true) : "",
                    CNEWXUSERDEFINED5 = Table.Columns.Contains(Reports.StringTable.Get(1308205)) ? bllBase.String(dr[Reports.StringTable.Get(1308205)], true) : "",
                    NVALCONVERTER10 = (bllBase.String(dr[Reports.StringTable.Get(1308170)], true) ?? Reports.StringTable.Get(8730)) == (bllBase.String(dr[Reports.StringTable.Get(1308205)], true) ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                    COLDXUSERDEFINED6 = Table.Columns.Contains(Reports.StringTable.Get(1308240)) ? bllBase.String(dr[Reports.StringTable.Get(1308240)], true) : "",
                    CNEWXUSERDEFINED6 = Table.Columns.Contains(Reports.StringTable.Get(1308275)) ? bllBase.String(dr[Reports.StringTable.Get(1308275)], true) : "",
                    NVALCONVERTER11 = (bllBase.String(dr[Reports.StringTable.Get(1308240)], true) ?? Reports.StringTable.Get(8730)) == (bllBase.String(dr[Reports.StringTable.Get(1308275)], true) ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                    COLDXUSERDEFINED7 = Table.Columns.Contains(Reports.StringTable.Get(1308310)) ? bllBase.String(dr[Reports.StringTable.Get(1308310)], true) : "",
                    CNEWXUSERDEFINED7 = Table.Columns.Contains(Reports.StringTable.Get(1308345)) ? bllBase.String(dr[Reports.StringTable.Get(1308345)], true) : "",
                    NVALCONVERTER12 = (bllBase.String(dr[Reports.StringTable.Get(1308310)], true) ?? Reports.StringTable.Get(8730)) == (bllBase.String(dr[Reports.StringTable.Get(1308345)], true) ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                    COLDXUSERDEFINED8 = Table.Columns.Contains(Reports.StringTable.Get(1308380)) ? bllBase.String(dr[Reports.StringTable.Get(1308380)], true) : "",
                    CNEWXUSERDEFINED8 = Table.Columns.Contains(Reports.StringTable.Get(1308415)) ? bllBase.String(dr[Reports.StringTable.Get(1308415)], true) : "",
                    NVALCONVERTER13 = (bllBase.String(dr[Reports.StringTable.Get(1308380)], true) ?? Reports.StringTable.Get(8730)) == (bllBase.String(dr[Reports.StringTable.Get(1308415)], true) ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                    COLDXUSERDEFINED9 = Table.Columns.Contains(Reports.StringTable.Get(1308450)) ? bllBase.String(dr[Reports.StringTable.Get(1308450)], true) : "",
                    CNEWXUSERDEFINED9 = Table.Columns.Contains(Reports.StringTable.Get(1308485)) ? bllBase.String(dr[Reports.StringTable.Get(1308485)], true) : "",
                    NVALCONVERTER14 = (bllBase.String(dr[Reports.StringTable.Get(1308450)], true) ?? Reports.StringTable.Get(8730)) == (bllBase.String(dr[Reports.StringTable.Get(1308485)], true) ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                    COLDXUSERDEFINED10 = Table.Columns.Contains(Reports.StringTable.Get(1308520)) ? bllBase.String(dr[Reports.StringTable.Get(1308520)], true) : "",
                    CNEWXUSERDEFINED10 = Table.Columns.Contains(Reports.StringTable.Get(1308557)) ? bllBase.String(dr[Reports.StringTable.Get(1308557)], true) : "",
                    NVALCONVERTER15 = (bllBase.String(dr[Reports.StringTable.Get(1308520)], true) ?? Reports.StringTable.Get(8730)) == (bllBase.String(dr[Reports.StringTable.Get(1308557)], true) ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                    COLDXUSERDEFINED11 = Table.Columns.Contains(Reports.StringTable.Get(1308594)) ? bllBase.String(dr[Reports.StringTable.Get(1308594)], true) : "",
                    CNEWXUSERDEFINED11 = Table.Columns.Contains(Reports.StringTable.Get(1308631)) ? bllBase.String(dr[Reports.StringTable.Get(1308631)], true) : "",
                    NVALCONVERTER16 = (bllBase.String(dr[Reports.StringTable.Get(1308594)], true) ?? Reports.StringTable.Get(8730)) == (bllBase.String(dr[Reports.StringTable.Get(1308631)], true) ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                    COLDXUSERDEFINED12 = Table.Columns.Contains(Reports.StringTable.Get(1308668)) ? bllBase.String(dr[Reports.StringTable.Get(1308668)], true) : "",
                    CNEWXUSERDEFINED12 = Table.Columns.Contains(Reports.StringTable.Get(1308705)) ? bllBase.String(dr[Reports.StringTable.Get(1308705)], true) : "",
                    NVALCONVERTER17 = (bllBase.String(dr[Reports.StringTable.Get(1308668)], true) ?? Reports.StringTable.Get(8730)) == (bllBase.String(dr[Reports.StringTable.Get(1308705)], true) ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                    COLDXUSERDEFINED13 = Table.Columns.Contains(Reports.StringTable.Get(1308742)) ? bllBase.String(dr[Reports.StringTable.Get(1308742)], true) : "",
                    CNEWXUSERDEFINED13 = Table.Columns.Contains(Reports.StringTable.Get(1308779)) ? bllBase.String(dr[Reports.StringTable.Get(1308779)], true) : "",
                    NVALCONVERTER18 = (bllBase.String(dr[Reports.StringTable.Get(1308742)], true) ?? Reports.StringTable.Get(8730)) == (bllBase.String(dr[Reports.StringTable.Get(1308779)], true) ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                    COLDXUSERDEFINED14 = Table.Columns.Contains(Reports.StringTable.Get(1308816)) ? bllBase.String(dr[Reports.StringTable.Get(1308816)], true) : "",
                    CNEWXUSERDEFINED14 = Table.Columns.Contains(Reports.StringTable.Get(1308853)) ? bllBase.String(dr[Reports.StringTable.Get(1308853)], true) : "",
                    NVALCONVERTER19 = (bllBase.String(dr[Reports.StringTable.Get(1308816)], true) ?? Reports.StringTable.Get(8730)) == (bllBase.String(dr[Reports.StringTable.Get(1308853)], true) ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                    COLDXUSERDEFINED15 = Table.Columns.Contains(Reports.StringTable.Get(1308890)) ? bllBase.String(dr[Reports.StringTable.Get(1308890)], true) : "",
                    CNEWXUSERDEFINED15 = Table.Columns.Contains(Reports.StringTable.Get(1308927)) ? bllBase.String(dr[Reports.StringTable.Get(1308927)], true) : "",
                    NVALCONVERTER20 = (bllBase.String(dr[Reports.StringTable.Get(1308890)], true) ?? Reports.StringTable.Get(8730)) == (bllBase.String(dr[Reports.StringTable.Get(1308927)], true) ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                    COLDXUSERDEFINED16 = Table.Columns.Contains(Reports.StringTable.Get(1308964)) ? bllBase.String(dr[Reports.StringTable.Get(1308964)], true) : "",
                    CNEWXUSERDEFINED16 = Table.Columns.Contains(Reports.StringTable.Get(1309001)) ? bllBase.String(dr[Reports.StringTable.Get(1309001)], true) : "",
                    NVALCONVERTER21 = (bllBase.String(dr[Reports.StringTable.Get(1308964)], true) ?? Reports.StringTable.Get(8730)) == (bllBase.String(dr[Reports.StringTable.Get(1309001)], true) ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                    COLDXUSERDEFINED17 = Table.Columns.Contains(Reports.StringTable.Get(1309038)) ? bllBase.String(dr[Reports.StringTable.Get(1309038)], true) : "",
                    CNEWXUSERDEFINED17 = Table.Columns.Contains(Reports.StringTable.Get(1309075)) ? bllBase.String(dr[Reports.StringTable.Get(1309075)], true) : "",
                    NVALCONVERTER22 = (bllBase.String(dr[Reports.StringTable.Get(1309038)], true) ?? Reports.StringTable.Get(8730)) == (bllBase.String(dr[Reports.StringTable.Get(1309075)], true) ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                    COLDXUSERDEFINED18 = Table.Columns.Contains(Reports.StringTable.Get(1309112)) ? bllBase.String(dr[Reports.StringTable.Get(1309112)], true) : "",
                    CNEWXUSERDEFINED18 = Table.Columns.Contains(Reports.StringTable.Get(1309149)) ? bllBase.String(dr[Reports.StringTable.Get(1309149)], true) : "",
                    NVALCONVERTER23 = (bllBase.String(dr[Reports.StringTable.Get(1309112)], true) ?? Reports.StringTable.Get(8730)) == (bllBase.String(dr[Reports.StringTable.Get(1309149)], true) ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                    COLDXUSERDEFINED19 = Table.Columns.Contains(Reports.StringTable.Get(1309186)) ? bllBase.String(dr[Reports.StringTable.Get(1309186)], true) : "",
                    CNEWXUSERDEFINED19 = Table.Columns.Contains(Reports.StringTable.Get(1309223)) ? bllBase.String(dr[Reports.StringTable.Get(1309223)], true) : "",
                    NVALCONVERTER24 = (bllBase.String(dr[Reports.StringTable.Get(1309186)], true) ?? Reports.StringTable.Get(8730)) == (bllBase.String(dr[Reports.StringTable.Get(1309223)], true) ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                    COLDXUSERDEFINED20 = Table.Columns.Contains(Reports.StringTable.Get(1309260)) ? bllBase.String(dr[Reports.StringTable.Get(1309260)], true) : "",
                    CNEWXUSERDEFINED20 = Table.Columns.Contains(Reports.StringTable.Get(1309297)) ? bllBase.String(dr[Reports.StringTable.Get(1309297)], true) : "",
                    NVALCONVERTER25 = (bllBase.String(dr[Reports.StringTable.Get(1309260)], true) ?? Reports.StringTable.Get(8730)) == (bllBase.String(dr[Reports.StringTable.Get(1309297)], true) ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                    COLDXUSERDEFINED21 = Table.Columns.Contains(Reports.StringTable.Get(1309334)) ? bllBase.String(dr[Reports.StringTable.Get(1309334)], true) : "",
                    CNEWXUSERDEFINED21 = Table.Columns.Contains(Reports.StringTable.Get(1309371)) ? bllBase.String(dr[Reports.StringTable.Get(1309371)], true) : "",
                    NVALCONVERTER26 = (bllBase.String(dr[Reports.StringTable.Get(1309334)], true) ?? Reports.StringTable.Get(8730)) == (bllBase.String(dr[Reports.StringTable.Get(1309371)], true) ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                    COLDXUSERDEFINED22 = Table.Columns.Contains(Reports.StringTable.Get(1309408)) ? bllBase.String(dr[Reports.StringTable.Get(1309408)], true) : "",
                    CNEWXUSERDEFINED22 = Table.Columns.Contains(Reports.StringTable.Get(1309445)) ? bllBase.String(dr[Reports.StringTable.Get(1309445)], true) : "",
                    NVALCONVERTER27 = (bllBase.String(dr[Reports.StringTable.Get(1309408)], true) ?? Reports.StringTable.Get(8730)) == (bllBase.String(dr[Reports.StringTable.Get(1309445)], true) ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                    COLDXUSERDEFINED23 = Table.Columns.Contains(Reports.StringTable.Get(1309482)) ? bllBase.String(dr[Reports.StringTable.Get(1309482)], true) : "",
                    CNEWXUSERDEFINED23 = Table.Columns.Contains(Reports.StringTable.Get(1309519)) ? bllBase.String(dr[Reports.StringTable.Get(1309519)], true) : "",
                    NVALCONVERTER28 = (bllBase.String(dr[Reports.StringTable.Get(1309482)], true) ?? Reports.StringTable.Get(8730)) == (bllBase.String(dr[Reports.StringTable.Get(1309519)], true) ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                    COLDXUSERDEFINED24 = Table.Columns.Contains(Reports.StringTable.Get(1309556)) ? bllBase.String(dr[Reports.StringTable.Get(1309556)], true) : "",
                    CNEWXUSERDEFINED24 = Table.Columns.Contains(Reports.StringTable.Get(1309593)) ? bllBase.String(dr[Reports.StringTable.Get(1309593)], true) : "",
                    NVALCONVERTER29 = (bllBase.String(dr[Reports.StringTable.Get(1309556)], true) ?? Reports.StringTable.Get(8730)) == (bllBase.String(dr[Reports.StringTable.Get(1309593)], true) ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                    COLDXUSERDEFINED25 = Table.Columns.Contains(Reports.StringTable.Get(1309630)) ? bllBase.String(dr[Reports.StringTable.Get(1309630)], true) : "",
                    CNEWXUSERDEFINED25 = Table.Columns.Contains(Reports.StringTable.Get(1309667)) ? bllBase.String(dr[Reports.StringTable.Get(1309667)], true) : "",
                    NVALCONVERTER30 = (bllBase.String(dr[Reports.StringTable.Get(1309630)], true) ?? Reports.StringTable.Get(8730)) == (bllBase.String(dr[Reports.StringTable.Get(1309667)], true) ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                    COLDXUSERDEFINED26 = Table.Columns.Contains(Reports.StringTable.Get(1309704)) ? bllBase.String(dr[Reports.StringTable.Get(1309704)], true) : "",
                    CNEWXUSERDEFINED26 = Table.Columns.Contains(Reports.StringTable.Get(1309741)) ? bllBase.String(dr[Reports.StringTable.Get(1309741)], true) : "",
                    NVALCONVERTER31 = (bllBase.String(dr[Reports.StringTable.Get(1309704)], true) ?? Reports.StringTable.Get(8730)) == (bllBase.String(dr[Reports.StringTable.Get(1309741)], true) ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                    COLDXUSERDEFINED27 = Table.Columns.Contains(Reports.StringTable.Get(1309778)) ? bllBase.String(dr[Reports.StringTable.Get(1309778)], true) : "",
                    CNEWXUSERDEFINED27 = Table.Columns.Contains(Reports.StringTable.Get(1309815)) ? bllBase.String(dr[Reports.StringTable.Get(1309815)], true) : "",
                    NVALCONVERTER32 = (bllBase.String(dr[Reports.StringTable.Get(1309778)], true) ?? Reports.StringTable.Get(8730)) == (bllBase.String(dr[Reports.StringTable.Get(1309815)], true) ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                    COLDXUSERDEFINED28 = Table.Columns.Contains(Reports.StringTable.Get(1309852)) ? bllBase.String(dr[Reports.StringTable.Get(1309852)], true) : "",
                    CNEWXUSERDEFINED28 = Table.Columns.Contains(Reports.StringTable.Get(1309889)) ? bllBase.String(dr[Reports.StringTable.Get(1309889)], true) : "",
                    NVALCONVERTER33 = (bllBase.String(dr[Reports.StringTable.Get(1309852)], true) ?? Reports.StringTable.Get(8730)) == (bllBase.String(dr[Reports.StringTable.Get(1309889)], true) ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                    COLDXUSERDEFINED29 = Table.Columns.Contains(Reports.StringTable.Get(1309926)) ? bllBase.String(dr[Reports.StringTable.Get(1309926)], true) : "",
                    CNEWXUSERDEFINED29 = Table.Columns.Contains(Reports.StringTable.Get(1309963)) ? bllBase.String(dr[Reports.StringTable.Get(1309963)], true) : "",
                    NVALCONVERTER34 = (bllBase.String(dr[Reports.StringTable.Get(1309926)], true) ?? Reports.StringTable.Get(8730)) == (bllBase.String(dr[Reports.StringTable.Get(1309963)], true) ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                    COLDXUSERDEFINED30 = Table.Columns.Contains(Reports.StringTable.Get(1310000)) ? bllBase.String(dr[Reports.StringTable.Get(1310000)], true) : "",
                    CNEWXUSERDEFINED30 = Table.Columns.Contains(Reports.StringTable.Get(1310037)) ? bllBase.String(dr[Reports.StringTable.Get(1310037)], true) : "",
                    NVALCONVERTER35 = (bllBase.String(dr[Reports.StringTable.Get(1310000)], true) ?? Reports.StringTable.Get(8730)) == (bllBase.String(dr[Reports.StringTable.Get(1310037)], true) ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                    CMODULE = Table.Columns.Contains(Reports.StringTable.Get(1030572)) ? bllBase.String(dr[Reports.StringTable.Get(1030572)], true) : "",
                    CINTERNALACTION = Table.Columns.Contains(Reports.StringTable.Get(1030587)) ? bllBase.String(dr[Reports.StringTable.Get(1030587)], true) : "",
                    CMACHINEIP = Table.Columns.Contains(Reports.StringTable.Get(806934)) ? bllBase.String(dr[Reports.StringTable.Get(806934)], true) : "",
                    DMODDATE = bllBase.DateTime(dr[Reports.StringTable.Get(1028597)]),
                    CMODIFIEDBY = Table.Columns.Contains(Reports.StringTable.Get(948891)) ? bllBase.String(dr[Reports.StringTable.Get(948891)], true) : ""
                };
            }
        }
    }
}
