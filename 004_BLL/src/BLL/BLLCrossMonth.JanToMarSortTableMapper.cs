/*
 * Turns one DataRow of a cross-month table into a getFamilyCrossMonth record holding January,
 * February and March figures plus period totals. The nested CrossMonthRowMapper3 keeps two pieces
 * of state that a caller sets before mapping: SortTable, whose column set decides which fields are
 * read, and SortIndex, a running counter that numbers records in the order MapFamilyCrossMonth is
 * called. For each target field the method resolves a column name through StringTable.Get. It
 * reads the value through bllBase.Double when SortTable has that column, and otherwise stores 0.0.
 * Monthly percentage fields also pass through BLLGetTurnOver.Format4Number, while the totals block
 * does not.
 */
using Model;
using System;
using System.Data;
using System.Linq;

namespace BLL
{
  using Reports;

  public partial class BLLCrossMonth : BllDisposable
  {
    private sealed partial class CrossMonthRowMapper3
    {
        /// <summary>
        /// Next RowId to hand out; each MapFamilyCrossMonth call reads it and then adds one, so it
        /// is shared by every row mapped through this instance and must be set before the first
        /// call. Example: starting at 0, three calls produce RowId 0, 1 and 2 and leave SortIndex
        /// at 3.
        /// </summary>
        public int SortIndex;
        /// <summary>
        /// Table whose Columns collection is the only schema check; a field is read from the row
        /// only when a column with the resolved name exists here. It must be assigned before
        /// MapFamilyCrossMonth runs, because every field assignment dereferences it.
        /// </summary>
        public System.Data.DataTable SortTable;
      /// <summary>
      /// Builds one record per call. Values are indexed on the row by name, yet presence is tested
      /// on SortTable rather than on row.Table, so callers must pass rows whose table has at least
      /// the columns SortTable has; otherwise the DataRow indexer throws ArgumentException for a
      /// name it lacks. Absent columns give 0.0, so a zero in the result can mean either a stored
      /// zero or a missing column.
      /// </summary>
      internal getFamilyCrossMonth MapFamilyCrossMonth(DataRow row)
      {
        // A fresh record is built on every call, so records returned earlier are not touched by
        // later calls.
        getFamilyCrossMonth familyCrossMonth = new getFamilyCrossMonth();
        // Hand-written post-increment: the record takes the current SortIndex and the counter
        // moves on, so RowId follows call order rather than any value stored in the row.
        int rowId = SortIndex;
        SortIndex = rowId + 1;
        familyCrossMonth.RowId = rowId;
        getFamilyCrossMonth crossMonth = familyCrossMonth;
        // Each line below repeats one pattern: resolve a column name with StringTable.Get, test it
        // against SortTable.Columns, and either convert the row's value with bllBase.Double or
        // default to 0.0. The name is resolved twice per field, once for the test and once for the
        // read, so both uses must stay on the same key when a line is edited.
        crossMonth.NJANNORMALBROK = SortTable.Columns.Contains(StringTable.Get(1357612)) ? bllBase.Double(row[StringTable.Get(1357612)]) : 0.0;
        familyCrossMonth.NJANNORMALTURNOVER = SortTable.Columns.Contains(StringTable.Get(1357641)) ? bllBase.Double(row[StringTable.Get(1357641)]) : 0.0;
        familyCrossMonth.NJANNORMALREFUND = SortTable.Columns.Contains(StringTable.Get(1357678)) ? bllBase.Double(row[StringTable.Get(1357678)]) : 0.0;
        // Trade counts go through bllBase.Double and the same 0.0 default as the money fields.
        familyCrossMonth.NJANCLIENTTRADES = SortTable.Columns.Contains(StringTable.Get(1357711)) ? bllBase.Double(row[StringTable.Get(1357711)]) : 0.0;
        familyCrossMonth.NJANDELIVERYBROK = SortTable.Columns.Contains(StringTable.Get(1357744)) ? bllBase.Double(row[StringTable.Get(1357744)]) : 0.0;
        familyCrossMonth.NJANDELIVERYTURNOVER = SortTable.Columns.Contains(StringTable.Get(1357777)) ? bllBase.Double(row[StringTable.Get(1357777)]) : 0.0;
        familyCrossMonth.NJANDELREFUND = SortTable.Columns.Contains(StringTable.Get(1357818)) ? bllBase.Double(row[StringTable.Get(1357818)]) : 0.0;
        familyCrossMonth.NJANFUTBROK = SortTable.Columns.Contains(StringTable.Get(1357845)) ? bllBase.Double(row[StringTable.Get(1357845)]) : 0.0;
        familyCrossMonth.NJANFUTTURNOVER = SortTable.Columns.Contains(StringTable.Get(1357868)) ? bllBase.Double(row[StringTable.Get(1357868)]) : 0.0;
        familyCrossMonth.NJANFUTREFUND = SortTable.Columns.Contains(StringTable.Get(1357899)) ? bllBase.Double(row[StringTable.Get(1357899)]) : 0.0;
        familyCrossMonth.NJANOPTBROK = SortTable.Columns.Contains(StringTable.Get(1357926)) ? bllBase.Double(row[StringTable.Get(1357926)]) : 0.0;
        familyCrossMonth.NJANOPTTURNOVER = SortTable.Columns.Contains(StringTable.Get(1357949)) ? bllBase.Double(row[StringTable.Get(1357949)]) : 0.0;
        familyCrossMonth.NJANOPTREFUND = SortTable.Columns.Contains(StringTable.Get(1357980)) ? bllBase.Double(row[StringTable.Get(1357980)]) : 0.0;
        familyCrossMonth.NJANCURRFUTBROK = SortTable.Columns.Contains(StringTable.Get(1358007)) ? bllBase.Double(row[StringTable.Get(1358007)]) : 0.0;
        familyCrossMonth.NJANCURRFUTTURNOVER = SortTable.Columns.Contains(StringTable.Get(1358038)) ? bllBase.Double(row[StringTable.Get(1358038)]) : 0.0;
        familyCrossMonth.NJANCURRFUTREFUND = SortTable.Columns.Contains(StringTable.Get(1358077)) ? bllBase.Double(row[StringTable.Get(1358077)]) : 0.0;
        familyCrossMonth.NJANCURROPTBROK = SortTable.Columns.Contains(StringTable.Get(1358112)) ? bllBase.Double(row[StringTable.Get(1358112)]) : 0.0;
        familyCrossMonth.NJANCURROPTTURNOVER = SortTable.Columns.Contains(StringTable.Get(1358143)) ? bllBase.Double(row[StringTable.Get(1358143)]) : 0.0;
        familyCrossMonth.NJANCURROPTREFUND = SortTable.Columns.Contains(StringTable.Get(1358182)) ? bllBase.Double(row[StringTable.Get(1358182)]) : 0.0;
        // The gross brokerage and gross turnover keys sit in a different key range from their
        // neighbours, so match keys to fields one by one rather than assuming they rise in order.
        familyCrossMonth.NJANGROSSBROK = SortTable.Columns.Contains(StringTable.Get(936324)) ? bllBase.Double(row[StringTable.Get(936324)]) : 0.0;
        familyCrossMonth.NJANGROSSTURNOVER = SortTable.Columns.Contains(StringTable.Get(936219)) ? bllBase.Double(row[StringTable.Get(936219)]) : 0.0;
        familyCrossMonth.NJANSUBBROKERAGE = SortTable.Columns.Contains(StringTable.Get(1358217)) ? bllBase.Double(row[StringTable.Get(1358217)]) : 0.0;
        familyCrossMonth.NJANINCLAMOUNT = SortTable.Columns.Contains(StringTable.Get(1359886)) ? bllBase.Double(row[StringTable.Get(1359886)]) : 0.0;
        familyCrossMonth.NJANNETBROKERAGE = SortTable.Columns.Contains(StringTable.Get(1358250)) ? bllBase.Double(row[StringTable.Get(1358250)]) : 0.0;
        // Percentage fields are the only monthly fields that go through
        // BLLGetTurnOver.Format4Number, with 4 as its second argument; when the column is missing
        // the 0.0 default bypasses that call entirely.
        familyCrossMonth.NJANPERCENTAGE = SortTable.Columns.Contains(StringTable.Get(1365849)) ? BLLGetTurnOver.Format4Number(bllBase.Double(row[StringTable.Get(1365849)]), 4) : 0.0;
        familyCrossMonth.NJANNETPERCENTAGE = SortTable.Columns.Contains(StringTable.Get(936450)) ? BLLGetTurnOver.Format4Number(bllBase.Double(row[StringTable.Get(936450)]), 4) : 0.0;
        // February block: the same 26 fields in the same order as January, each with its own key;
        // pairing a field with the wrong key would copy another column's value without any error.
        familyCrossMonth.NFEBNORMALBROK = SortTable.Columns.Contains(StringTable.Get(1358283)) ? bllBase.Double(row[StringTable.Get(1358283)]) : 0.0;
        familyCrossMonth.NFEBNORMALTURNOVER = SortTable.Columns.Contains(StringTable.Get(1358312)) ? bllBase.Double(row[StringTable.Get(1358312)]) : 0.0;
        familyCrossMonth.NFEBNORMALREFUND = SortTable.Columns.Contains(StringTable.Get(1358349)) ? bllBase.Double(row[StringTable.Get(1358349)]) : 0.0;
        familyCrossMonth.NFEBCLIENTTRADES = SortTable.Columns.Contains(StringTable.Get(1358382)) ? bllBase.Double(row[StringTable.Get(1358382)]) : 0.0;
        familyCrossMonth.NFEBDELIVERYBROK = SortTable.Columns.Contains(StringTable.Get(1358415)) ? bllBase.Double(row[StringTable.Get(1358415)]) : 0.0;
        familyCrossMonth.NFEBDELIVERYTURNOVER = SortTable.Columns.Contains(StringTable.Get(1358448)) ? bllBase.Double(row[StringTable.Get(1358448)]) : 0.0;
        familyCrossMonth.NFEBDELREFUND = SortTable.Columns.Contains(StringTable.Get(1358489)) ? bllBase.Double(row[StringTable.Get(1358489)]) : 0.0;
        familyCrossMonth.NFEBFUTBROK = SortTable.Columns.Contains(StringTable.Get(1358516)) ? bllBase.Double(row[StringTable.Get(1358516)]) : 0.0;
        familyCrossMonth.NFEBFUTTURNOVER = SortTable.Columns.Contains(StringTable.Get(1358539)) ? bllBase.Double(row[StringTable.Get(1358539)]) : 0.0;
        familyCrossMonth.NFEBFUTREFUND = SortTable.Columns.Contains(StringTable.Get(1358570)) ? bllBase.Double(row[StringTable.Get(1358570)]) : 0.0;
        familyCrossMonth.NFEBOPTBROK = SortTable.Columns.Contains(StringTable.Get(1358597)) ? bllBase.Double(row[StringTable.Get(1358597)]) : 0.0;
        familyCrossMonth.NFEBOPTTURNOVER = SortTable.Columns.Contains(StringTable.Get(1358620)) ? bllBase.Double(row[StringTable.Get(1358620)]) : 0.0;
        familyCrossMonth.NFEBOPTREFUND = SortTable.Columns.Contains(StringTable.Get(1358651)) ? bllBase.Double(row[StringTable.Get(1358651)]) : 0.0;
        familyCrossMonth.NFEBCURRFUTBROK = SortTable.Columns.Contains(StringTable.Get(1358678)) ? bllBase.Double(row[StringTable.Get(1358678)]) : 0.0;
        familyCrossMonth.NFEBCURRFUTTURNOVER = SortTable.Columns.Contains(StringTable.Get(1358709)) ? bllBase.Double(row[StringTable.Get(1358709)]) : 0.0;
        familyCrossMonth.NFEBCURRFUTREFUND = SortTable.Columns.Contains(StringTable.Get(1358748)) ? bllBase.Double(row[StringTable.Get(1358748)]) : 0.0;
        familyCrossMonth.NFEBCURROPTBROK = SortTable.Columns.Contains(StringTable.Get(1358783)) ? bllBase.Double(row[StringTable.Get(1358783)]) : 0.0;
        familyCrossMonth.NFEBCURROPTTURNOVER = SortTable.Columns.Contains(StringTable.Get(1358814)) ? bllBase.Double(row[StringTable.Get(1358814)]) : 0.0;
        familyCrossMonth.NFEBCURROPTREFUND = SortTable.Columns.Contains(StringTable.Get(1358853)) ? bllBase.Double(row[StringTable.Get(1358853)]) : 0.0;
        familyCrossMonth.NFEBGROSSBROK = SortTable.Columns.Contains(StringTable.Get(936351)) ? bllBase.Double(row[StringTable.Get(936351)]) : 0.0;
        familyCrossMonth.NFEBGROSSTURNOVER = SortTable.Columns.Contains(StringTable.Get(936254)) ? bllBase.Double(row[StringTable.Get(936254)]) : 0.0;
        familyCrossMonth.NFEBSUBBROKERAGE = SortTable.Columns.Contains(StringTable.Get(1358888)) ? bllBase.Double(row[StringTable.Get(1358888)]) : 0.0;
        familyCrossMonth.NFEBINCLAMOUNT = SortTable.Columns.Contains(StringTable.Get(1359915)) ? bllBase.Double(row[StringTable.Get(1359915)]) : 0.0;
        familyCrossMonth.NFEBNETBROKERAGE = SortTable.Columns.Contains(StringTable.Get(1358921)) ? bllBase.Double(row[StringTable.Get(1358921)]) : 0.0;
        // Same Format4Number treatment as the January percentages, applied to both the gross and
        // net February percentage.
        familyCrossMonth.NFEBPERCENTAGE = SortTable.Columns.Contains(StringTable.Get(1365878)) ? BLLGetTurnOver.Format4Number(bllBase.Double(row[StringTable.Get(1365878)]), 4) : 0.0;
        familyCrossMonth.NFEBNETPERCENTAGE = SortTable.Columns.Contains(StringTable.Get(936494)) ? BLLGetTurnOver.Format4Number(bllBase.Double(row[StringTable.Get(936494)]), 4) : 0.0;
        // March block, again 26 fields mirroring the January and February order, including the two
        // Format4Number percentages at its end.
        familyCrossMonth.NMARNORMALBROK = SortTable.Columns.Contains(StringTable.Get(1358954)) ? bllBase.Double(row[StringTable.Get(1358954)]) : 0.0;
        familyCrossMonth.NMARNORMALTURNOVER = SortTable.Columns.Contains(StringTable.Get(1358983)) ? bllBase.Double(row[StringTable.Get(1358983)]) : 0.0;
        familyCrossMonth.NMARNORMALREFUND = SortTable.Columns.Contains(StringTable.Get(1359020)) ? bllBase.Double(row[StringTable.Get(1359020)]) : 0.0;
        familyCrossMonth.NMARCLIENTTRADES = SortTable.Columns.Contains(StringTable.Get(1359053)) ? bllBase.Double(row[StringTable.Get(1359053)]) : 0.0;
        familyCrossMonth.NMARDELIVERYBROK = SortTable.Columns.Contains(StringTable.Get(1359086)) ? bllBase.Double(row[StringTable.Get(1359086)]) : 0.0;
        familyCrossMonth.NMARDELIVERYTURNOVER = SortTable.Columns.Contains(StringTable.Get(1359119)) ? bllBase.Double(row[StringTable.Get(1359119)]) : 0.0;
        familyCrossMonth.NMARDELREFUND = SortTable.Columns.Contains(StringTable.Get(1359160)) ? bllBase.Double(row[StringTable.Get(1359160)]) : 0.0;
        familyCrossMonth.NMARFUTBROK = SortTable.Columns.Contains(StringTable.Get(1359187)) ? bllBase.Double(row[StringTable.Get(1359187)]) : 0.0;
        familyCrossMonth.NMARFUTTURNOVER = SortTable.Columns.Contains(StringTable.Get(1359210)) ? bllBase.Double(row[StringTable.Get(1359210)]) : 0.0;
        familyCrossMonth.NMARFUTREFUND = SortTable.Columns.Contains(StringTable.Get(1359241)) ? bllBase.Double(row[StringTable.Get(1359241)]) : 0.0;
        familyCrossMonth.NMAROPTBROK = SortTable.Columns.Contains(StringTable.Get(1359268)) ? bllBase.Double(row[StringTable.Get(1359268)]) : 0.0;
        familyCrossMonth.NMAROPTTURNOVER = SortTable.Columns.Contains(StringTable.Get(1359291)) ? bllBase.Double(row[StringTable.Get(1359291)]) : 0.0;
        familyCrossMonth.NMAROPTREFUND = SortTable.Columns.Contains(StringTable.Get(1359322)) ? bllBase.Double(row[StringTable.Get(1359322)]) : 0.0;
        familyCrossMonth.NMARCURRFUTBROK = SortTable.Columns.Contains(StringTable.Get(1359349)) ? bllBase.Double(row[StringTable.Get(1359349)]) : 0.0;
        familyCrossMonth.NMARCURRFUTTURNOVER = SortTable.Columns.Contains(StringTable.Get(1359380)) ? bllBase.Double(row[StringTable.Get(1359380)]) : 0.0;
        familyCrossMonth.NMARCURRFUTREFUND = SortTable.Columns.Contains(StringTable.Get(1359419)) ? bllBase.Double(row[StringTable.Get(1359419)]) : 0.0;
        familyCrossMonth.NMARCURROPTBROK = SortTable.Columns.Contains(StringTable.Get(1359454)) ? bllBase.Double(row[StringTable.Get(1359454)]) : 0.0;
        familyCrossMonth.NMARCURROPTTURNOVER = SortTable.Columns.Contains(StringTable.Get(1359485)) ? bllBase.Double(row[StringTable.Get(1359485)]) : 0.0;
        familyCrossMonth.NMARCURROPTREFUND = SortTable.Columns.Contains(StringTable.Get(1359524)) ? bllBase.Double(row[StringTable.Get(1359524)]) : 0.0;
        familyCrossMonth.NMARGROSSBROK = SortTable.Columns.Contains(StringTable.Get(936378)) ? bllBase.Double(row[StringTable.Get(936378)]) : 0.0;
        familyCrossMonth.NMARGROSSTURNOVER = SortTable.Columns.Contains(StringTable.Get(936289)) ? bllBase.Double(row[StringTable.Get(936289)]) : 0.0;
        familyCrossMonth.NMARSUBBROKERAGE = SortTable.Columns.Contains(StringTable.Get(1359559)) ? bllBase.Double(row[StringTable.Get(1359559)]) : 0.0;
        familyCrossMonth.NMARINCLAMOUNT = SortTable.Columns.Contains(StringTable.Get(1359944)) ? bllBase.Double(row[StringTable.Get(1359944)]) : 0.0;
        familyCrossMonth.NMARNETBROKERAGE = SortTable.Columns.Contains(StringTable.Get(1359592)) ? bllBase.Double(row[StringTable.Get(1359592)]) : 0.0;
        familyCrossMonth.NMARPERCENTAGE = SortTable.Columns.Contains(StringTable.Get(1365907)) ? BLLGetTurnOver.Format4Number(bllBase.Double(row[StringTable.Get(1365907)]), 4) : 0.0;
        familyCrossMonth.NMARNETPERCENTAGE = SortTable.Columns.Contains(StringTable.Get(936538)) ? BLLGetTurnOver.Format4Number(bllBase.Double(row[StringTable.Get(936538)]), 4) : 0.0;
        // Period totals come from their own columns and are read directly; they are not summed
        // here from the monthly fields, so they keep whatever the source table holds even when
        // some monthly columns are absent.
        familyCrossMonth.NGROSSTURNOVER = SortTable.Columns.Contains(StringTable.Get(1350565)) ? bllBase.Double(row[StringTable.Get(1350565)]) : 0.0;
        familyCrossMonth.NGROSSBROK = SortTable.Columns.Contains(StringTable.Get(1012305)) ? bllBase.Double(row[StringTable.Get(1012305)]) : 0.0;
        familyCrossMonth.NSUBBROKERAGE = SortTable.Columns.Contains(StringTable.Get(1024485)) ? bllBase.Double(row[StringTable.Get(1024485)]) : 0.0;
        familyCrossMonth.NINCLAMOUNT = SortTable.Columns.Contains(StringTable.Get(1035686)) ? bllBase.Double(row[StringTable.Get(1035686)]) : 0.0;
        familyCrossMonth.NNETBROKERAGE = SortTable.Columns.Contains(StringTable.Get(291271)) ? bllBase.Double(row[StringTable.Get(291271)]) : 0.0;
        // Unlike the monthly percentages, the overall NPERCENTAGE and NNETPERCENTAGE values are
        // stored straight from bllBase.Double without Format4Number.
        familyCrossMonth.NPERCENTAGE = SortTable.Columns.Contains(StringTable.Get(1270451)) ? bllBase.Double(row[StringTable.Get(1270451)]) : 0.0;
        familyCrossMonth.NNETPERCENTAGE = SortTable.Columns.Contains(StringTable.Get(1365936)) ? bllBase.Double(row[StringTable.Get(1365936)]) : 0.0;
        // Nothing from the row is kept in the mapper; the only lasting effect of the call is the
        // advanced SortIndex.
        return familyCrossMonth;
      }
    }
  }
}
