/*
 * Maps one query row into a getFamilyCrossMonth record that holds three rank figures, the January
 * to March breakdowns and the period totals. For each field, the column name comes from
 * Reports.StringTable.GetString. The cell is read only if ResultTable.Columns.Contains that name,
 * and it is converted with bllBase.Int64 or bllBase.Double, otherwise the field gets 0L or 0.0.
 * MapRow draws on the two fields of CrossMonthState3: ResultTable gives the schema it checks, and
 * MonthCount gives the running RowId. Presence is checked on ResultTable but the value is read
 * from row, so row must come from a table with the same columns; otherwise the DataRow indexer
 * throws ArgumentException.
 */
using System;
using System.Data;
using Model;

namespace BLL
{
    public partial class BLLCrossMonth : BllDisposable
    {
        private sealed partial class CrossMonthState3
        {
            /// <summary>
            /// Running record number shared by every MapRow call on this instance, and the only
            /// field MapRow changes. MapRow never resets it, so its start has to be set before the
            /// first call. Left at its default of 0, the first record gets RowId 0. A second pass
            /// over a new table without a reset carries on from where the first pass ended, for
            /// example at 10 after ten rows.
            /// </summary>
            public int MonthCount;
            /// <summary>
            /// Table whose column set decides which figures are read. It must be assigned before
            /// MapRow runs, because the first Contains call dereferences it and a null value throws
            /// NullReferenceException. Each row makes up to 176 GetString calls: one for each of
            /// the 88 presence checks, plus one more for each column that is found and read.
            /// </summary>
            public System.Data.DataTable ResultTable;
            /// <summary>
            /// Builds one report record from a single query row. Column names are looked up through
            /// Reports.StringTable rather than written inline, so each lookup id must match the
            /// column the query actually returns; a wrong id does not fail, it only makes the
            /// figure silently zero.
            /// </summary>
            internal Model.getFamilyCrossMonth MapRow(DataRow row)
            {
                // RowId takes the current MonthCount and then increments it, so records are
                // numbered in the order MapRow is called, starting from whatever MonthCount held
                // beforehand. Mapping rows out of order, or mapping a row twice, shifts every
                // later number; for example, three calls from a starting count of 1 give RowIds 1,
                // 2 and 3, and a repeated call makes the next record 5 instead of 4.
                return new Model.getFamilyCrossMonth()
                {
                    RowId = MonthCount++,

                    nGrossBrokrank = ResultTable.Columns.Contains(Reports.StringTable.GetString(1365965)) ? bllBase.Int64(row[Reports.StringTable.GetString(1365965)]) : 0L,
                    nNetBrokrank = ResultTable.Columns.Contains(Reports.StringTable.GetString(1365994)) ? bllBase.Int64(row[Reports.StringTable.GetString(1365994)]) : 0L,
                    nTurnrank = ResultTable.Columns.Contains(Reports.StringTable.GetString(1366019)) ? bllBase.Int64(row[Reports.StringTable.GetString(1366019)]) : 0L,
                    NJANNORMALBROK = ResultTable.Columns.Contains(Reports.StringTable.GetString(1357612)) ? bllBase.Double(row[Reports.StringTable.GetString(1357612)]) : 0.0,
                    NJANNORMALTURNOVER = ResultTable.Columns.Contains(Reports.StringTable.GetString(1357641)) ? bllBase.Double(row[Reports.StringTable.GetString(1357641)]) : 0.0,
                    NJANNORMALREFUND = ResultTable.Columns.Contains(Reports.StringTable.GetString(1357678)) ? bllBase.Double(row[Reports.StringTable.GetString(1357678)]) : 0.0,
                    NJANCLIENTTRADES = ResultTable.Columns.Contains(Reports.StringTable.GetString(1357711)) ? bllBase.Double(row[Reports.StringTable.GetString(1357711)]) : 0.0,
                    NJANDELIVERYBROK = ResultTable.Columns.Contains(Reports.StringTable.GetString(1357744)) ? bllBase.Double(row[Reports.StringTable.GetString(1357744)]) : 0.0,
                    NJANDELIVERYTURNOVER = ResultTable.Columns.Contains(Reports.StringTable.GetString(1357777)) ? bllBase.Double(row[Reports.StringTable.GetString(1357777)]) : 0.0,
                    NJANDELREFUND = ResultTable.Columns.Contains(Reports.StringTable.GetString(1357818)) ? bllBase.Double(row[Reports.StringTable.GetString(1357818)]) : 0.0,
                    NJANFUTBROK = ResultTable.Columns.Contains(Reports.StringTable.GetString(1357845)) ? bllBase.Double(row[Reports.StringTable.GetString(1357845)]) : 0.0,
                    NJANFUTTURNOVER = ResultTable.Columns.Contains(Reports.StringTable.GetString(1357868)) ? bllBase.Double(row[Reports.StringTable.GetString(1357868)]) : 0.0,
                    NJANFUTREFUND = ResultTable.Columns.Contains(Reports.StringTable.GetString(1357899)) ? bllBase.Double(row[Reports.StringTable.GetString(1357899)]) : 0.0,
                    NJANOPTBROK = ResultTable.Columns.Contains(Reports.StringTable.GetString(1357926)) ? bllBase.Double(row[Reports.StringTable.GetString(1357926)]) : 0.0,
                    NJANOPTTURNOVER = ResultTable.Columns.Contains(Reports.StringTable.GetString(1357949)) ? bllBase.Double(row[Reports.StringTable.GetString(1357949)]) : 0.0,
                    NJANOPTREFUND = ResultTable.Columns.Contains(Reports.StringTable.GetString(1357980)) ? bllBase.Double(row[Reports.StringTable.GetString(1357980)]) : 0.0,

                    NJANCURRFUTBROK = ResultTable.Columns.Contains(Reports.StringTable.GetString(1358007)) ? bllBase.Double(row[Reports.StringTable.GetString(1358007)]) : 0.0,
                    NJANCURRFUTTURNOVER = ResultTable.Columns.Contains(Reports.StringTable.GetString(1358038)) ? bllBase.Double(row[Reports.StringTable.GetString(1358038)]) : 0.0,
                    NJANCURRFUTREFUND = ResultTable.Columns.Contains(Reports.StringTable.GetString(1358077)) ? bllBase.Double(row[Reports.StringTable.GetString(1358077)]) : 0.0,
                    NJANCURROPTBROK = ResultTable.Columns.Contains(Reports.StringTable.GetString(1358112)) ? bllBase.Double(row[Reports.StringTable.GetString(1358112)]) : 0.0,
                    NJANCURROPTTURNOVER = ResultTable.Columns.Contains(Reports.StringTable.GetString(1358143)) ? bllBase.Double(row[Reports.StringTable.GetString(1358143)]) : 0.0,
                    NJANCURROPTREFUND = ResultTable.Columns.Contains(Reports.StringTable.GetString(1358182)) ? bllBase.Double(row[Reports.StringTable.GetString(1358182)]) : 0.0,

                    NJANGROSSBROK = ResultTable.Columns.Contains(Reports.StringTable.GetString(936324)) ? bllBase.Double(row[Reports.StringTable.GetString(936324)]) : 0.0,
                    NJANGROSSTURNOVER = ResultTable.Columns.Contains(Reports.StringTable.GetString(936219)) ? bllBase.Double(row[Reports.StringTable.GetString(936219)]) : 0.0,
                    NJANSUBBROKERAGE = ResultTable.Columns.Contains(Reports.StringTable.GetString(1358217)) ? bllBase.Double(row[Reports.StringTable.GetString(1358217)]) : 0.0,
                    NJANINCLAMOUNT = ResultTable.Columns.Contains(Reports.StringTable.GetString(1359886)) ? bllBase.Double(row[Reports.StringTable.GetString(1359886)]) : 0.0,
                    NJANNETBROKERAGE = ResultTable.Columns.Contains(Reports.StringTable.GetString(1358250)) ? bllBase.Double(row[Reports.StringTable.GetString(1358250)]) : 0.0,
                    NJANPERCENTAGE = ResultTable.Columns.Contains(Reports.StringTable.GetString(1365849)) ? bllBase.Double(row[Reports.StringTable.GetString(1365849)]) : 0.0,
                    NJANNETPERCENTAGE = ResultTable.Columns.Contains(Reports.StringTable.GetString(936450)) ? bllBase.Double(row[Reports.StringTable.GetString(936450)]) : 0.0,

                    NFEBNORMALBROK = ResultTable.Columns.Contains(Reports.StringTable.GetString(1358283)) ? bllBase.Double(row[Reports.StringTable.GetString(1358283)]) : 0.0,
                    NFEBNORMALTURNOVER = ResultTable.Columns.Contains(Reports.StringTable.GetString(1358312)) ? bllBase.Double(row[Reports.StringTable.GetString(1358312)]) : 0.0,
                    NFEBNORMALREFUND = ResultTable.Columns.Contains(Reports.StringTable.GetString(1358349)) ? bllBase.Double(row[Reports.StringTable.GetString(1358349)]) : 0.0,
                    NFEBCLIENTTRADES = ResultTable.Columns.Contains(Reports.StringTable.GetString(1358382)) ? bllBase.Double(row[Reports.StringTable.GetString(1358382)]) : 0.0,
                    NFEBDELIVERYBROK = ResultTable.Columns.Contains(Reports.StringTable.GetString(1358415)) ? bllBase.Double(row[Reports.StringTable.GetString(1358415)]) : 0.0,
                    NFEBDELIVERYTURNOVER = ResultTable.Columns.Contains(Reports.StringTable.GetString(1358448)) ? bllBase.Double(row[Reports.StringTable.GetString(1358448)]) : 0.0,
                    NFEBDELREFUND = ResultTable.Columns.Contains(Reports.StringTable.GetString(1358489)) ? bllBase.Double(row[Reports.StringTable.GetString(1358489)]) : 0.0,
                    NFEBFUTBROK = ResultTable.Columns.Contains(Reports.StringTable.GetString(1358516)) ? bllBase.Double(row[Reports.StringTable.GetString(1358516)]) : 0.0,
                    NFEBFUTTURNOVER = ResultTable.Columns.Contains(Reports.StringTable.GetString(1358539)) ? bllBase.Double(row[Reports.StringTable.GetString(1358539)]) : 0.0,
                    NFEBFUTREFUND = ResultTable.Columns.Contains(Reports.StringTable.GetString(1358570)) ? bllBase.Double(row[Reports.StringTable.GetString(1358570)]) : 0.0,
                    NFEBOPTBROK = ResultTable.Columns.Contains(Reports.StringTable.GetString(1358597)) ? bllBase.Double(row[Reports.StringTable.GetString(1358597)]) : 0.0,
                    NFEBOPTTURNOVER = ResultTable.Columns.Contains(Reports.StringTable.GetString(1358620)) ? bllBase.Double(row[Reports.StringTable.GetString(1358620)]) : 0.0,
                    NFEBOPTREFUND = ResultTable.Columns.Contains(Reports.StringTable.GetString(1358651)) ? bllBase.Double(row[Reports.StringTable.GetString(1358651)]) : 0.0,

                    NFEBCURRFUTBROK = ResultTable.Columns.Contains(Reports.StringTable.GetString(1358678)) ? bllBase.Double(row[Reports.StringTable.GetString(1358678)]) : 0.0,
                    NFEBCURRFUTTURNOVER = ResultTable.Columns.Contains(Reports.StringTable.GetString(1358709)) ? bllBase.Double(row[Reports.StringTable.GetString(1358709)]) : 0.0,
                    NFEBCURRFUTREFUND = ResultTable.Columns.Contains(Reports.StringTable.GetString(1358748)) ? bllBase.Double(row[Reports.StringTable.GetString(1358748)]) : 0.0,
                    NFEBCURROPTBROK = ResultTable.Columns.Contains(Reports.StringTable.GetString(1358783)) ? bllBase.Double(row[Reports.StringTable.GetString(1358783)]) : 0.0,
                    NFEBCURROPTTURNOVER = ResultTable.Columns.Contains(Reports.StringTable.GetString(1358814)) ? bllBase.Double(row[Reports.StringTable.GetString(1358814)]) : 0.0,
                    NFEBCURROPTREFUND = ResultTable.Columns.Contains(Reports.StringTable.GetString(1358853)) ? bllBase.Double(row[Reports.StringTable.GetString(1358853)]) : 0.0,

                    NFEBGROSSBROK = ResultTable.Columns.Contains(Reports.StringTable.GetString(936351)) ? bllBase.Double(row[Reports.StringTable.GetString(936351)]) : 0.0,
                    NFEBGROSSTURNOVER = ResultTable.Columns.Contains(Reports.StringTable.GetString(936254)) ? bllBase.Double(row[Reports.StringTable.GetString(936254)]) : 0.0,
                    NFEBSUBBROKERAGE = ResultTable.Columns.Contains(Reports.StringTable.GetString(1358888)) ? bllBase.Double(row[Reports.StringTable.GetString(1358888)]) : 0.0,
                    NFEBINCLAMOUNT = ResultTable.Columns.Contains(Reports.StringTable.GetString(1359915)) ? bllBase.Double(row[Reports.StringTable.GetString(1359915)]) : 0.0,
                    NFEBNETBROKERAGE = ResultTable.Columns.Contains(Reports.StringTable.GetString(1358921)) ? bllBase.Double(row[Reports.StringTable.GetString(1358921)]) : 0.0,
                    NFEBPERCENTAGE = ResultTable.Columns.Contains(Reports.StringTable.GetString(1365878)) ? bllBase.Double(row[Reports.StringTable.GetString(1365878)]) : 0.0,
                    NFEBNETPERCENTAGE = ResultTable.Columns.Contains(Reports.StringTable.GetString(936494)) ? bllBase.Double(row[Reports.StringTable.GetString(936494)]) : 0.0,

                    NMARNORMALBROK = ResultTable.Columns.Contains(Reports.StringTable.GetString(1358954)) ? bllBase.Double(row[Reports.StringTable.GetString(1358954)]) : 0.0,
                    NMARNORMALTURNOVER = ResultTable.Columns.Contains(Reports.StringTable.GetString(1358983)) ? bllBase.Double(row[Reports.StringTable.GetString(1358983)]) : 0.0,
                    NMARNORMALREFUND = ResultTable.Columns.Contains(Reports.StringTable.GetString(1359020)) ? bllBase.Double(row[Reports.StringTable.GetString(1359020)]) : 0.0,
                    NMARCLIENTTRADES = ResultTable.Columns.Contains(Reports.StringTable.GetString(1359053)) ? bllBase.Double(row[Reports.StringTable.GetString(1359053)]) : 0.0,
                    NMARDELIVERYBROK = ResultTable.Columns.Contains(Reports.StringTable.GetString(1359086)) ? bllBase.Double(row[Reports.StringTable.GetString(1359086)]) : 0.0,
                    NMARDELIVERYTURNOVER = ResultTable.Columns.Contains(Reports.StringTable.GetString(1359119)) ? bllBase.Double(row[Reports.StringTable.GetString(1359119)]) : 0.0,
                    NMARDELREFUND = ResultTable.Columns.Contains(Reports.StringTable.GetString(1359160)) ? bllBase.Double(row[Reports.StringTable.GetString(1359160)]) : 0.0,
                    NMARFUTBROK = ResultTable.Columns.Contains(Reports.StringTable.GetString(1359187)) ? bllBase.Double(row[Reports.StringTable.GetString(1359187)]) : 0.0,
                    NMARFUTTURNOVER = ResultTable.Columns.Contains(Reports.StringTable.GetString(1359210)) ? bllBase.Double(row[Reports.StringTable.GetString(1359210)]) : 0.0,
                    NMARFUTREFUND = ResultTable.Columns.Contains(Reports.StringTable.GetString(1359241)) ? bllBase.Double(row[Reports.StringTable.GetString(1359241)]) : 0.0,
                    NMAROPTBROK = ResultTable.Columns.Contains(Reports.StringTable.GetString(1359268)) ? bllBase.Double(row[Reports.StringTable.GetString(1359268)]) : 0.0,
                    NMAROPTTURNOVER = ResultTable.Columns.Contains(Reports.StringTable.GetString(1359291)) ? bllBase.Double(row[Reports.StringTable.GetString(1359291)]) : 0.0,
                    NMAROPTREFUND = ResultTable.Columns.Contains(Reports.StringTable.GetString(1359322)) ? bllBase.Double(row[Reports.StringTable.GetString(1359322)]) : 0.0,

                    NMARCURRFUTBROK = ResultTable.Columns.Contains(Reports.StringTable.GetString(1359349)) ? bllBase.Double(row[Reports.StringTable.GetString(1359349)]) : 0.0,
                    NMARCURRFUTTURNOVER = ResultTable.Columns.Contains(Reports.StringTable.GetString(1359380)) ? bllBase.Double(row[Reports.StringTable.GetString(1359380)]) : 0.0,
                    NMARCURRFUTREFUND = ResultTable.Columns.Contains(Reports.StringTable.GetString(1359419)) ? bllBase.Double(row[Reports.StringTable.GetString(1359419)]) : 0.0,
                    NMARCURROPTBROK = ResultTable.Columns.Contains(Reports.StringTable.GetString(1359454)) ? bllBase.Double(row[Reports.StringTable.GetString(1359454)]) : 0.0,
                    NMARCURROPTTURNOVER = ResultTable.Columns.Contains(Reports.StringTable.GetString(1359485)) ? bllBase.Double(row[Reports.StringTable.GetString(1359485)]) : 0.0,
                    NMARCURROPTREFUND = ResultTable.Columns.Contains(Reports.StringTable.GetString(1359524)) ? bllBase.Double(row[Reports.StringTable.GetString(1359524)]) : 0.0,

                    NMARGROSSBROK = ResultTable.Columns.Contains(Reports.StringTable.GetString(936378)) ? bllBase.Double(row[Reports.StringTable.GetString(936378)]) : 0.0,
                    NMARGROSSTURNOVER = ResultTable.Columns.Contains(Reports.StringTable.GetString(936289)) ? bllBase.Double(row[Reports.StringTable.GetString(936289)]) : 0.0,
                    NMARSUBBROKERAGE = ResultTable.Columns.Contains(Reports.StringTable.GetString(1359559)) ? bllBase.Double(row[Reports.StringTable.GetString(1359559)]) : 0.0,
                    NMARINCLAMOUNT = ResultTable.Columns.Contains(Reports.StringTable.GetString(1359944)) ? bllBase.Double(row[Reports.StringTable.GetString(1359944)]) : 0.0,
                    NMARNETBROKERAGE = ResultTable.Columns.Contains(Reports.StringTable.GetString(1359592)) ? bllBase.Double(row[Reports.StringTable.GetString(1359592)]) : 0.0,
                    NMARPERCENTAGE = ResultTable.Columns.Contains(Reports.StringTable.GetString(1365907)) ? bllBase.Double(row[Reports.StringTable.GetString(1365907)]) : 0.0,
                    NMARNETPERCENTAGE = ResultTable.Columns.Contains(Reports.StringTable.GetString(936538)) ? bllBase.Double(row[Reports.StringTable.GetString(936538)]) : 0.0,

                    NGROSSTURNOVER = ResultTable.Columns.Contains(Reports.StringTable.GetString(1350565)) ? bllBase.Double(row[Reports.StringTable.GetString(1350565)]) : 0.0,
                    NGROSSBROK = ResultTable.Columns.Contains(Reports.StringTable.GetString(1012305)) ? bllBase.Double(row[Reports.StringTable.GetString(1012305)]) : 0.0,
                    NSUBBROKERAGE = ResultTable.Columns.Contains(Reports.StringTable.GetString(1024485)) ? bllBase.Double(row[Reports.StringTable.GetString(1024485)]) : 0.0,
                    NINCLAMOUNT = ResultTable.Columns.Contains(Reports.StringTable.GetString(1035686)) ? bllBase.Double(row[Reports.StringTable.GetString(1035686)]) : 0.0,
                    NNETBROKERAGE = ResultTable.Columns.Contains(Reports.StringTable.GetString(291271)) ? bllBase.Double(row[Reports.StringTable.GetString(291271)]) : 0.0,
                    NPERCENTAGE = ResultTable.Columns.Contains(Reports.StringTable.GetString(1270451)) ? bllBase.Double(row[Reports.StringTable.GetString(1270451)]) : 0.0,
                    NNETPERCENTAGE = ResultTable.Columns.Contains(Reports.StringTable.GetString(1365936)) ? bllBase.Double(row[Reports.StringTable.GetString(1365936)]) : 0.0
                };
            }
        }
    }
}
