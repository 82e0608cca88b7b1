/*
 * Builds one Model.getFamilyCrossMonth object from one DataRow of a cross-month table, finding
 * every column by a name fetched from Reports.StringTable. CrossMonthContext2 holds the state
 * shared across calls: Table, whose column set decides which fields are read, and MonthNumber, a
 * running counter that ToFamilyCrossMonth hands out as RowId and then advances. A caller sets
 * Table before the first call and reuses the same context for every row, so RowIds follow the
 * order in which rows are mapped. A field whose column is absent gets a default instead: a
 * looked-up string for most text fields, an empty string for CPREVIOUSYEAR, and 0.0 for numeric
 * fields. As a result the mapper accepts tables with any subset of the expected columns.
 */
using System;
using System.Data;

namespace BLL
{
    public partial class BLLCrossMonth : BllDisposable
    {
        private sealed partial class CrossMonthContext2
        {
            /// <summary>
            /// Schema consulted by every Columns.Contains check in ToFamilyCrossMonth. It must be
            /// the table the mapped rows belong to, or one with the same columns: if Table has a
            /// column that the row's own table lacks, the DataRow string indexer throws
            /// ArgumentException instead of falling back to a default. It must be set before the
            /// first call, since every field assignment dereferences it.
            /// </summary>
            public System.Data.DataTable Table;
            /// <summary>
            /// Used here only as the next RowId to hand out. Each ToFamilyCrossMonth call reads it
            /// and stores it back one higher, so it counts calls made on this context. As an int
            /// field it starts at 0 unless the caller assigns another value.
            /// </summary>
            public int MonthNumber;
            /// <summary>
            /// Maps ddr field by field in a fixed order: the RowId counter, then the dealer,
            /// branch, region and zone identity fields, then 26 numeric fields for each of the nine
            /// month prefixes APR through DEC. Every field uses the same guard: check
            /// Table.Columns.Contains for the name, and read ddr only when the check succeeds. Each
            /// call advances MonthNumber even though nothing else is written to the context. No
            /// arithmetic is done on the values read, so the returned object holds exactly what the
            /// row stored, or the defaults.
            /// </summary>
            internal Model.getFamilyCrossMonth ToFamilyCrossMonth(DataRow ddr)
            {
                // A fresh object is created on every call. Any member of the model that is not
                // assigned below keeps whatever default the model type gives it.
                Model.getFamilyCrossMonth interest = new Model.getFamilyCrossMonth();
                // RowId is taken from the counter before the increment, which is a post-increment
                // done in two steps.
                int rowId;
                // Example: with MonthNumber at 0, the first call assigns RowId 0 and leaves 1; the
                // next call assigns RowId 1 and leaves 2.
                rowId = this.MonthNumber;
                // The counter is written back before any column is read. If a later column read
                // throws, the RowId value is consumed anyway and the next successful call skips
                // it.
                this.MonthNumber = rowId + 1;
                // Because the number comes from call order rather than from the row, mapping the
                // same DataRow twice gives two different RowIds, and mapping rows in a different
                // order renumbers them.
                interest.RowId = rowId;
                // Text-field pattern: if Table has the column, the cell is read through a bllBase
                // helper; otherwise the default from StringTable.Get(8730) is used. The trailing
                // ?? applies the same default when the helper returns null, so a missing column
                // and a null read cannot be told apart. The dealer code and the dealer name on the
                // next line are the only fields read with StringWithoutTrim. Swapping that helper
                // for String would change how these two values come back.
                interest.CDEALERCODE = (Table.Columns.Contains(Reports.StringTable.Get(193145)) ? bllBase.StringWithoutTrim(ddr[Reports.StringTable.Get(193145)], true) : Reports.StringTable.Get(8730)) ?? Reports.StringTable.Get(8730);
                // The same id is passed to Contains and to the indexer. Changing one without the
                // other would make the check and the read refer to different columns.
                interest.CDEALERNAME = (Table.Columns.Contains(Reports.StringTable.Get(608399)) ? bllBase.StringWithoutTrim(ddr[Reports.StringTable.Get(608399)], true) : Reports.StringTable.Get(8730)) ?? Reports.StringTable.Get(8730);
                // From here on, text fields use bllBase.String with the same true argument, and
                // the same default on a missing column or a null result.
                interest.CBRANCHCODE = (Table.Columns.Contains(Reports.StringTable.Get(107871)) ? bllBase.String(ddr[Reports.StringTable.Get(107871)], true) : Reports.StringTable.Get(8730)) ?? Reports.StringTable.Get(8730);
                // The name pairs with the code above it, and both fall back to the same default
                // independently. A row can therefore end up with a real code and a defaulted name,
                // or the reverse.
                interest.CBRANCHNAME = (Table.Columns.Contains(Reports.StringTable.Get(306172)) ? bllBase.String(ddr[Reports.StringTable.Get(306172)], true) : Reports.StringTable.Get(8730)) ?? Reports.StringTable.Get(8730);
                // Region code and name follow the same two-field pattern as branch, each with its
                // own column id.
                interest.CROCODE = (Table.Columns.Contains(Reports.StringTable.Get(333257)) ? bllBase.String(ddr[Reports.StringTable.Get(333257)], true) : Reports.StringTable.Get(8730)) ?? Reports.StringTable.Get(8730);
                // No check ties CRONAME to CROCODE; each is read or defaulted on its own.
                interest.CRONAME = (Table.Columns.Contains(Reports.StringTable.Get(333225)) ? bllBase.String(ddr[Reports.StringTable.Get(333225)], true) : Reports.StringTable.Get(8730)) ?? Reports.StringTable.Get(8730);
                // Zone code and name repeat the pattern. These are the last text fields before the
                // first numeric one.
                interest.CZOCODE = (Table.Columns.Contains(Reports.StringTable.Get(683835)) ? bllBase.String(ddr[Reports.StringTable.Get(683835)], true) : Reports.StringTable.Get(8730)) ?? Reports.StringTable.Get(8730);
                // After this line, every identity text field has either a helper result or the
                // Get(8730) default, but never null.
                interest.CZONAME = (Table.Columns.Contains(Reports.StringTable.Get(683850)) ? bllBase.String(ddr[Reports.StringTable.Get(683850)], true) : Reports.StringTable.Get(8730)) ?? Reports.StringTable.Get(8730);
                // NTEAMCLIENTS sits among the text fields but is numeric. It uses the numeric
                // pattern: bllBase.Double on the cell when the column exists, and a literal 0.0
                // otherwise, with no ?? step.
                interest.NTEAMCLIENTS = Table.Columns.Contains(Reports.StringTable.Get(1366397)) ? bllBase.Double(ddr[Reports.StringTable.Get(1366397)]) : 0.0;
                // CEXCHLEVEL is read the same way as the branch and zone fields.
                interest.CEXCHLEVEL = (Table.Columns.Contains(Reports.StringTable.Get(204031)) ? bllBase.String(ddr[Reports.StringTable.Get(204031)], true) : Reports.StringTable.Get(8730)) ?? Reports.StringTable.Get(8730);
                // CPREVIOUSYEAR is not copied from the row. The cell's text is tested with
                // Contains for the string from Get(9230), and the field gets Get(32440) on a match
                // and Get(14870) otherwise. When the column is absent, the field is the empty
                // string, not the Get(8730) default used by the other text fields. A caller can
                // therefore tell 'column missing' ("") apart from 'column present but no match'
                // (Get(14870)).
                interest.CPREVIOUSYEAR = (Table.Columns.Contains(Reports.StringTable.Get(1366067)) ? (bllBase.String(ddr[Reports.StringTable.Get(1366067)], true).Contains(Reports.StringTable.Get(9230)) ? Reports.StringTable.Get(32440) : Reports.StringTable.Get(14870)) : "");
                // This starts the first of nine month blocks, with prefixes APR, MAY, JUN, JUL,
                // AUG, SEP, OCT, NOV and DEC. Each block assigns the same 26 suffixes in the same
                // order: NORMAL, CLIENTTRADES, DELIVERY, FUT, OPT, CURRFUT and CURROPT groups,
                // then GROSS, SUB, INCL, NET and the two percentages. Each field is bllBase.Double
                // of its column when Table has it, or 0.0 otherwise.
                interest.NAPRNORMALBROK = Table.Columns.Contains(Reports.StringTable.Get(1351573)) ? bllBase.Double(ddr[Reports.StringTable.Get(1351573)]) : 0.0;
                // Each block's turnover is read from its own column. Nothing here derives it from
                // the brokerage figure on the line before.
                interest.NAPRNORMALTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1351602)) ? bllBase.Double(ddr[Reports.StringTable.Get(1351602)]) : 0.0;
                // A stored 0 and a missing column both produce 0.0, so downstream code cannot use
                // a zero to detect an absent column.
                interest.NAPRNORMALREFUND = Table.Columns.Contains(Reports.StringTable.Get(1351639)) ? bllBase.Double(ddr[Reports.StringTable.Get(1351639)]) : 0.0;
                // Client trade counts are read through bllBase.Double like money values, so the
                // model holds them as doubles.
                interest.NAPRCLIENTTRADES = Table.Columns.Contains(Reports.StringTable.Get(1351672)) ? bllBase.Double(ddr[Reports.StringTable.Get(1351672)]) : 0.0;
                // The DELIVERY and DEL names are two spellings within one group; each points to
                // its own column id.
                interest.NAPRDELIVERYBROK = Table.Columns.Contains(Reports.StringTable.Get(1351705)) ? bllBase.Double(ddr[Reports.StringTable.Get(1351705)]) : 0.0;
                interest.NAPRDELIVERYTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1351738)) ? bllBase.Double(ddr[Reports.StringTable.Get(1351738)]) : 0.0;
                // The refund field uses the shorter DEL prefix, while its brokerage and turnover
                // siblings use DELIVERY. The model's field names must be kept exactly as written.
                interest.NAPRDELREFUND = Table.Columns.Contains(Reports.StringTable.Get(1351779)) ? bllBase.Double(ddr[Reports.StringTable.Get(1351779)]) : 0.0;
                // The FUT, OPT, CURRFUT and CURROPT groups each follow the brokerage, turnover,
                // refund order. Inserting a field in one month's group without doing so in the
                // others would break the parallel layout across the nine blocks.
                interest.NAPRFUTBROK = Table.Columns.Contains(Reports.StringTable.Get(1351806)) ? bllBase.Double(ddr[Reports.StringTable.Get(1351806)]) : 0.0;
                interest.NAPRFUTTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1351829)) ? bllBase.Double(ddr[Reports.StringTable.Get(1351829)]) : 0.0;
                interest.NAPRFUTREFUND = Table.Columns.Contains(Reports.StringTable.Get(1351860)) ? bllBase.Double(ddr[Reports.StringTable.Get(1351860)]) : 0.0;
                interest.NAPROPTBROK = Table.Columns.Contains(Reports.StringTable.Get(1351887)) ? bllBase.Double(ddr[Reports.StringTable.Get(1351887)]) : 0.0;
                interest.NAPROPTTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1351910)) ? bllBase.Double(ddr[Reports.StringTable.Get(1351910)]) : 0.0;
                interest.NAPROPTREFUND = Table.Columns.Contains(Reports.StringTable.Get(1351941)) ? bllBase.Double(ddr[Reports.StringTable.Get(1351941)]) : 0.0;
                // The CURRFUT and CURROPT groups mirror FUT and OPT under separate column ids.
                interest.NAPRCURRFUTBROK = Table.Columns.Contains(Reports.StringTable.Get(1351968)) ? bllBase.Double(ddr[Reports.StringTable.Get(1351968)]) : 0.0;
                interest.NAPRCURRFUTTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1351999)) ? bllBase.Double(ddr[Reports.StringTable.Get(1351999)]) : 0.0;
                interest.NAPRCURRFUTREFUND = Table.Columns.Contains(Reports.StringTable.Get(1352038)) ? bllBase.Double(ddr[Reports.StringTable.Get(1352038)]) : 0.0;
                interest.NAPRCURROPTBROK = Table.Columns.Contains(Reports.StringTable.Get(1352073)) ? bllBase.Double(ddr[Reports.StringTable.Get(1352073)]) : 0.0;
                interest.NAPRCURROPTTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1352104)) ? bllBase.Double(ddr[Reports.StringTable.Get(1352104)]) : 0.0;
                interest.NAPRCURROPTREFUND = Table.Columns.Contains(Reports.StringTable.Get(1352143)) ? bllBase.Double(ddr[Reports.StringTable.Get(1352143)]) : 0.0;
                // Gross brokerage and turnover are read as stored. They are not summed from the
                // segment fields above, so a row whose parts do not add up keeps both values
                // unchanged.
                interest.NAPRGROSSBROK = Table.Columns.Contains(Reports.StringTable.Get(936584)) ? bllBase.Double(ddr[Reports.StringTable.Get(936584)]) : 0.0;
                interest.NAPRGROSSTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(936665)) ? bllBase.Double(ddr[Reports.StringTable.Get(936665)]) : 0.0;
                // SUBBROKERAGE, INCLAMOUNT and NETBROKERAGE are three separate reads. No relation
                // between them is enforced or computed in this method.
                interest.NAPRSUBBROKERAGE = Table.Columns.Contains(Reports.StringTable.Get(1352178)) ? bllBase.Double(ddr[Reports.StringTable.Get(1352178)]) : 0.0;
                interest.NAPRINCLAMOUNT = Table.Columns.Contains(Reports.StringTable.Get(1359625)) ? bllBase.Double(ddr[Reports.StringTable.Get(1359625)]) : 0.0;
                interest.NAPRNETBROKERAGE = Table.Columns.Contains(Reports.StringTable.Get(1352211)) ? bllBase.Double(ddr[Reports.StringTable.Get(1352211)]) : 0.0;
                // Both percentages are copied from the row rather than computed. No division
                // happens here, so a zero turnover or brokerage cannot cause a division error in
                // this method.
                interest.NAPRPERCENTAGE = Table.Columns.Contains(Reports.StringTable.Get(1366094)) ? bllBase.Double(ddr[Reports.StringTable.Get(1366094)]) : 0.0;
                // This is the last April field. The May block that follows repeats the 26 suffixes
                // with the MAY prefix.
                interest.NAPRNETPERCENTAGE = Table.Columns.Contains(Reports.StringTable.Get(936786)) ? bllBase.Double(ddr[Reports.StringTable.Get(936786)]) : 0.0;
                // The May block: the same guard-and-read shape as April, under the MAY column ids.
                // A table that stops before May yields 0.0 for every NMAY field, not an exception.
                interest.NMAYNORMALBROK = Table.Columns.Contains(Reports.StringTable.Get(1352244)) ? bllBase.Double(ddr[Reports.StringTable.Get(1352244)]) : 0.0;
                interest.NMAYNORMALTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1352273)) ? bllBase.Double(ddr[Reports.StringTable.Get(1352273)]) : 0.0;
                interest.NMAYNORMALREFUND = Table.Columns.Contains(Reports.StringTable.Get(1352310)) ? bllBase.Double(ddr[Reports.StringTable.Get(1352310)]) : 0.0;
                interest.NMAYCLIENTTRADES = Table.Columns.Contains(Reports.StringTable.Get(1352343)) ? bllBase.Double(ddr[Reports.StringTable.Get(1352343)]) : 0.0;
                interest.NMAYDELIVERYBROK = Table.Columns.Contains(Reports.StringTable.Get(1352376)) ? bllBase.Double(ddr[Reports.StringTable.Get(1352376)]) : 0.0;
                interest.NMAYDELIVERYTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1352409)) ? bllBase.Double(ddr[Reports.StringTable.Get(1352409)]) : 0.0;
                // NMAYDELREFUND keeps the short DEL spelling, matching its April counterpart.
                interest.NMAYDELREFUND = Table.Columns.Contains(Reports.StringTable.Get(1352450)) ? bllBase.Double(ddr[Reports.StringTable.Get(1352450)]) : 0.0;
                interest.NMAYFUTBROK = Table.Columns.Contains(Reports.StringTable.Get(1352477)) ? bllBase.Double(ddr[Reports.StringTable.Get(1352477)]) : 0.0;
                interest.NMAYFUTTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1352500)) ? bllBase.Double(ddr[Reports.StringTable.Get(1352500)]) : 0.0;
                interest.NMAYFUTREFUND = Table.Columns.Contains(Reports.StringTable.Get(1352531)) ? bllBase.Double(ddr[Reports.StringTable.Get(1352531)]) : 0.0;
                interest.NMAYOPTBROK = Table.Columns.Contains(Reports.StringTable.Get(1352558)) ? bllBase.Double(ddr[Reports.StringTable.Get(1352558)]) : 0.0;
                interest.NMAYOPTTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1352581)) ? bllBase.Double(ddr[Reports.StringTable.Get(1352581)]) : 0.0;
                interest.NMAYOPTREFUND = Table.Columns.Contains(Reports.StringTable.Get(1352612)) ? bllBase.Double(ddr[Reports.StringTable.Get(1352612)]) : 0.0;
                interest.NMAYCURRFUTBROK = Table.Columns.Contains(Reports.StringTable.Get(1352639)) ? bllBase.Double(ddr[Reports.StringTable.Get(1352639)]) : 0.0;
                interest.NMAYCURRFUTTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1352670)) ? bllBase.Double(ddr[Reports.StringTable.Get(1352670)]) : 0.0;
                interest.NMAYCURRFUTREFUND = Table.Columns.Contains(Reports.StringTable.Get(1352709)) ? bllBase.Double(ddr[Reports.StringTable.Get(1352709)]) : 0.0;
                interest.NMAYCURROPTBROK = Table.Columns.Contains(Reports.StringTable.Get(1352744)) ? bllBase.Double(ddr[Reports.StringTable.Get(1352744)]) : 0.0;
                interest.NMAYCURROPTTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1352775)) ? bllBase.Double(ddr[Reports.StringTable.Get(1352775)]) : 0.0;
                interest.NMAYCURROPTREFUND = Table.Columns.Contains(Reports.StringTable.Get(1352814)) ? bllBase.Double(ddr[Reports.StringTable.Get(1352814)]) : 0.0;
                // May's gross pair has ids outside the run of the surrounding May fields. Each of
                // these ids is matched to its own field, and they are not meant to be computed
                // from neighbouring ids.
                interest.NMAYGROSSBROK = Table.Columns.Contains(Reports.StringTable.Get(936611)) ? bllBase.Double(ddr[Reports.StringTable.Get(936611)]) : 0.0;
                interest.NMAYGROSSTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(936700)) ? bllBase.Double(ddr[Reports.StringTable.Get(936700)]) : 0.0;
                interest.NMAYSUBBROKERAGE = Table.Columns.Contains(Reports.StringTable.Get(1352849)) ? bllBase.Double(ddr[Reports.StringTable.Get(1352849)]) : 0.0;
                interest.NMAYINCLAMOUNT = Table.Columns.Contains(Reports.StringTable.Get(1359654)) ? bllBase.Double(ddr[Reports.StringTable.Get(1359654)]) : 0.0;
                interest.NMAYNETBROKERAGE = Table.Columns.Contains(Reports.StringTable.Get(1352882)) ? bllBase.Double(ddr[Reports.StringTable.Get(1352882)]) : 0.0;
                // May's two percentage fields close the block, as in April.
                interest.NMAYPERCENTAGE = Table.Columns.Contains(Reports.StringTable.Get(1366123)) ? bllBase.Double(ddr[Reports.StringTable.Get(1366123)]) : 0.0;
                interest.NMAYNETPERCENTAGE = Table.Columns.Contains(Reports.StringTable.Get(936830)) ? bllBase.Double(ddr[Reports.StringTable.Get(936830)]) : 0.0;
                // The June block begins, again with 26 fields in the fixed suffix order.
                interest.NJUNNORMALBROK = Table.Columns.Contains(Reports.StringTable.Get(1352915)) ? bllBase.Double(ddr[Reports.StringTable.Get(1352915)]) : 0.0;
                interest.NJUNNORMALTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1352944)) ? bllBase.Double(ddr[Reports.StringTable.Get(1352944)]) : 0.0;
                interest.NJUNNORMALREFUND = Table.Columns.Contains(Reports.StringTable.Get(1352981)) ? bllBase.Double(ddr[Reports.StringTable.Get(1352981)]) : 0.0;
                // The June client-trade count is read as a double, like the April and May counts.
                interest.NJUNCLIENTTRADES = Table.Columns.Contains(Reports.StringTable.Get(1353014)) ? bllBase.Double(ddr[Reports.StringTable.Get(1353014)]) : 0.0;
                interest.NJUNDELIVERYBROK = Table.Columns.Contains(Reports.StringTable.Get(1353047)) ? bllBase.Double(ddr[Reports.StringTable.Get(1353047)]) : 0.0;
                interest.NJUNDELIVERYTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1353080)) ? bllBase.Double(ddr[Reports.StringTable.Get(1353080)]) : 0.0;
                interest.NJUNDELREFUND = Table.Columns.Contains(Reports.StringTable.Get(1353121)) ? bllBase.Double(ddr[Reports.StringTable.Get(1353121)]) : 0.0;
                interest.NJUNFUTBROK = Table.Columns.Contains(Reports.StringTable.Get(1353148)) ? bllBase.Double(ddr[Reports.StringTable.Get(1353148)]) : 0.0;
                interest.NJUNFUTTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1353171)) ? bllBase.Double(ddr[Reports.StringTable.Get(1353171)]) : 0.0;
                interest.NJUNFUTREFUND = Table.Columns.Contains(Reports.StringTable.Get(1353202)) ? bllBase.Double(ddr[Reports.StringTable.Get(1353202)]) : 0.0;
                interest.NJUNOPTBROK = Table.Columns.Contains(Reports.StringTable.Get(1353229)) ? bllBase.Double(ddr[Reports.StringTable.Get(1353229)]) : 0.0;
                interest.NJUNOPTTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1353252)) ? bllBase.Double(ddr[Reports.StringTable.Get(1353252)]) : 0.0;
                interest.NJUNOPTREFUND = Table.Columns.Contains(Reports.StringTable.Get(1353283)) ? bllBase.Double(ddr[Reports.StringTable.Get(1353283)]) : 0.0;
                interest.NJUNCURRFUTBROK = Table.Columns.Contains(Reports.StringTable.Get(1353310)) ? bllBase.Double(ddr[Reports.StringTable.Get(1353310)]) : 0.0;
                interest.NJUNCURRFUTTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1353341)) ? bllBase.Double(ddr[Reports.StringTable.Get(1353341)]) : 0.0;
                interest.NJUNCURRFUTREFUND = Table.Columns.Contains(Reports.StringTable.Get(1353380)) ? bllBase.Double(ddr[Reports.StringTable.Get(1353380)]) : 0.0;
                interest.NJUNCURROPTBROK = Table.Columns.Contains(Reports.StringTable.Get(1353415)) ? bllBase.Double(ddr[Reports.StringTable.Get(1353415)]) : 0.0;
                interest.NJUNCURROPTTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1353446)) ? bllBase.Double(ddr[Reports.StringTable.Get(1353446)]) : 0.0;
                interest.NJUNCURROPTREFUND = Table.Columns.Contains(Reports.StringTable.Get(1353485)) ? bllBase.Double(ddr[Reports.StringTable.Get(1353485)]) : 0.0;
                // The June gross fields read separate stored columns, as in earlier months.
                interest.NJUNGROSSBROK = Table.Columns.Contains(Reports.StringTable.Get(936638)) ? bllBase.Double(ddr[Reports.StringTable.Get(936638)]) : 0.0;
                interest.NJUNGROSSTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(936735)) ? bllBase.Double(ddr[Reports.StringTable.Get(936735)]) : 0.0;
                interest.NJUNSUBBROKERAGE = Table.Columns.Contains(Reports.StringTable.Get(1353520)) ? bllBase.Double(ddr[Reports.StringTable.Get(1353520)]) : 0.0;
                interest.NJUNINCLAMOUNT = Table.Columns.Contains(Reports.StringTable.Get(1359683)) ? bllBase.Double(ddr[Reports.StringTable.Get(1359683)]) : 0.0;
                interest.NJUNNETBROKERAGE = Table.Columns.Contains(Reports.StringTable.Get(1353553)) ? bllBase.Double(ddr[Reports.StringTable.Get(1353553)]) : 0.0;
                // NJUNPERCENTAGE and NJUNNETPERCENTAGE are independent reads. Either one can be
                // 0.0 while the other holds a value, depending on which columns Table has.
                interest.NJUNPERCENTAGE = Table.Columns.Contains(Reports.StringTable.Get(1366152)) ? bllBase.Double(ddr[Reports.StringTable.Get(1366152)]) : 0.0;
                interest.NJUNNETPERCENTAGE = Table.Columns.Contains(Reports.StringTable.Get(936874)) ? bllBase.Double(ddr[Reports.StringTable.Get(936874)]) : 0.0;
                // The July block begins. From here to the end, each month costs one Contains check
                // per field, plus a second name lookup when the column is present. A fully
                // populated row therefore makes about twice as many StringTable.Get calls as the
                // 245 fields assigned.
                interest.NJULNORMALBROK = Table.Columns.Contains(Reports.StringTable.Get(1353586)) ? bllBase.Double(ddr[Reports.StringTable.Get(1353586)]) : 0.0;
                interest.NJULNORMALTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1353615)) ? bllBase.Double(ddr[Reports.StringTable.Get(1353615)]) : 0.0;
                interest.NJULNORMALREFUND = Table.Columns.Contains(Reports.StringTable.Get(1353652)) ? bllBase.Double(ddr[Reports.StringTable.Get(1353652)]) : 0.0;
                interest.NJULCLIENTTRADES = Table.Columns.Contains(Reports.StringTable.Get(1353685)) ? bllBase.Double(ddr[Reports.StringTable.Get(1353685)]) : 0.0;
                interest.NJULDELIVERYBROK = Table.Columns.Contains(Reports.StringTable.Get(1353718)) ? bllBase.Double(ddr[Reports.StringTable.Get(1353718)]) : 0.0;
                interest.NJULDELIVERYTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1353751)) ? bllBase.Double(ddr[Reports.StringTable.Get(1353751)]) : 0.0;
                // The July delivery refund uses the short DEL name, like every other month.
                interest.NJULDELREFUND = Table.Columns.Contains(Reports.StringTable.Get(1353792)) ? bllBase.Double(ddr[Reports.StringTable.Get(1353792)]) : 0.0;
                interest.NJULFUTBROK = Table.Columns.Contains(Reports.StringTable.Get(1353819)) ? bllBase.Double(ddr[Reports.StringTable.Get(1353819)]) : 0.0;
                interest.NJULFUTTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1353842)) ? bllBase.Double(ddr[Reports.StringTable.Get(1353842)]) : 0.0;
                interest.NJULFUTREFUND = Table.Columns.Contains(Reports.StringTable.Get(1353873)) ? bllBase.Double(ddr[Reports.StringTable.Get(1353873)]) : 0.0;
                interest.NJULOPTBROK = Table.Columns.Contains(Reports.StringTable.Get(1353900)) ? bllBase.Double(ddr[Reports.StringTable.Get(1353900)]) : 0.0;
                interest.NJULOPTTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1353923)) ? bllBase.Double(ddr[Reports.StringTable.Get(1353923)]) : 0.0;
                interest.NJULOPTREFUND = Table.Columns.Contains(Reports.StringTable.Get(1353954)) ? bllBase.Double(ddr[Reports.StringTable.Get(1353954)]) : 0.0;
                interest.NJULCURRFUTBROK = Table.Columns.Contains(Reports.StringTable.Get(1353981)) ? bllBase.Double(ddr[Reports.StringTable.Get(1353981)]) : 0.0;
                interest.NJULCURRFUTTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1354012)) ? bllBase.Double(ddr[Reports.StringTable.Get(1354012)]) : 0.0;
                interest.NJULCURRFUTREFUND = Table.Columns.Contains(Reports.StringTable.Get(1354051)) ? bllBase.Double(ddr[Reports.StringTable.Get(1354051)]) : 0.0;
                interest.NJULCURROPTBROK = Table.Columns.Contains(Reports.StringTable.Get(1354086)) ? bllBase.Double(ddr[Reports.StringTable.Get(1354086)]) : 0.0;
                interest.NJULCURROPTTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1354117)) ? bllBase.Double(ddr[Reports.StringTable.Get(1354117)]) : 0.0;
                interest.NJULCURROPTREFUND = Table.Columns.Contains(Reports.StringTable.Get(1354156)) ? bllBase.Double(ddr[Reports.StringTable.Get(1354156)]) : 0.0;
                // In the July gross pair, the brokerage id precedes the turnover id in the code,
                // but each lookup stands alone, so the order of the ids carries no meaning.
                interest.NJULGROSSBROK = Table.Columns.Contains(Reports.StringTable.Get(935594)) ? bllBase.Double(ddr[Reports.StringTable.Get(935594)]) : 0.0;
                interest.NJULGROSSTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(935489)) ? bllBase.Double(ddr[Reports.StringTable.Get(935489)]) : 0.0;
                interest.NJULSUBBROKERAGE = Table.Columns.Contains(Reports.StringTable.Get(1354191)) ? bllBase.Double(ddr[Reports.StringTable.Get(1354191)]) : 0.0;
                interest.NJULINCLAMOUNT = Table.Columns.Contains(Reports.StringTable.Get(1359712)) ? bllBase.Double(ddr[Reports.StringTable.Get(1359712)]) : 0.0;
                interest.NJULNETBROKERAGE = Table.Columns.Contains(Reports.StringTable.Get(1354224)) ? bllBase.Double(ddr[Reports.StringTable.Get(1354224)]) : 0.0;
                // The July percentages are the last reads of the block. Like every field, they are
                // left at 0.0 when the column is absent.
                interest.NJULPERCENTAGE = Table.Columns.Contains(Reports.StringTable.Get(1366181)) ? bllBase.Double(ddr[Reports.StringTable.Get(1366181)]) : 0.0;
                interest.NJULNETPERCENTAGE = Table.Columns.Contains(Reports.StringTable.Get(935720)) ? bllBase.Double(ddr[Reports.StringTable.Get(935720)]) : 0.0;
                // The August block repeats the same layout under AUG column ids.
                interest.NAUGNORMALBROK = Table.Columns.Contains(Reports.StringTable.Get(1354257)) ? bllBase.Double(ddr[Reports.StringTable.Get(1354257)]) : 0.0;
                interest.NAUGNORMALTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1354286)) ? bllBase.Double(ddr[Reports.StringTable.Get(1354286)]) : 0.0;
                interest.NAUGNORMALREFUND = Table.Columns.Contains(Reports.StringTable.Get(1354323)) ? bllBase.Double(ddr[Reports.StringTable.Get(1354323)]) : 0.0;
                // The August client-trade count follows the same numeric pattern as the other
                // months.
                interest.NAUGCLIENTTRADES = Table.Columns.Contains(Reports.StringTable.Get(1354356)) ? bllBase.Double(ddr[Reports.StringTable.Get(1354356)]) : 0.0;
                interest.NAUGDELIVERYBROK = Table.Columns.Contains(Reports.StringTable.Get(1354389)) ? bllBase.Double(ddr[Reports.StringTable.Get(1354389)]) : 0.0;
                interest.NAUGDELIVERYTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1354422)) ? bllBase.Double(ddr[Reports.StringTable.Get(1354422)]) : 0.0;
                interest.NAUGDELREFUND = Table.Columns.Contains(Reports.StringTable.Get(1354463)) ? bllBase.Double(ddr[Reports.StringTable.Get(1354463)]) : 0.0;
                interest.NAUGFUTBROK = Table.Columns.Contains(Reports.StringTable.Get(1354490)) ? bllBase.Double(ddr[Reports.StringTable.Get(1354490)]) : 0.0;
                interest.NAUGFUTTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1354513)) ? bllBase.Double(ddr[Reports.StringTable.Get(1354513)]) : 0.0;
                interest.NAUGFUTREFUND = Table.Columns.Contains(Reports.StringTable.Get(1354544)) ? bllBase.Double(ddr[Reports.StringTable.Get(1354544)]) : 0.0;
                interest.NAUGOPTBROK = Table.Columns.Contains(Reports.StringTable.Get(1354571)) ? bllBase.Double(ddr[Reports.StringTable.Get(1354571)]) : 0.0;
                interest.NAUGOPTTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1354594)) ? bllBase.Double(ddr[Reports.StringTable.Get(1354594)]) : 0.0;
                interest.NAUGOPTREFUND = Table.Columns.Contains(Reports.StringTable.Get(1354625)) ? bllBase.Double(ddr[Reports.StringTable.Get(1354625)]) : 0.0;
                interest.NAUGCURRFUTBROK = Table.Columns.Contains(Reports.StringTable.Get(1354652)) ? bllBase.Double(ddr[Reports.StringTable.Get(1354652)]) : 0.0;
                interest.NAUGCURRFUTTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1354683)) ? bllBase.Double(ddr[Reports.StringTable.Get(1354683)]) : 0.0;
                interest.NAUGCURRFUTREFUND = Table.Columns.Contains(Reports.StringTable.Get(1354722)) ? bllBase.Double(ddr[Reports.StringTable.Get(1354722)]) : 0.0;
                interest.NAUGCURROPTBROK = Table.Columns.Contains(Reports.StringTable.Get(1354757)) ? bllBase.Double(ddr[Reports.StringTable.Get(1354757)]) : 0.0;
                interest.NAUGCURROPTTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1354788)) ? bllBase.Double(ddr[Reports.StringTable.Get(1354788)]) : 0.0;
                interest.NAUGCURROPTREFUND = Table.Columns.Contains(Reports.StringTable.Get(1354827)) ? bllBase.Double(ddr[Reports.StringTable.Get(1354827)]) : 0.0;
                // August gross brokerage and turnover are read independently of the segment fields
                // listed before them.
                interest.NAUGGROSSBROK = Table.Columns.Contains(Reports.StringTable.Get(935621)) ? bllBase.Double(ddr[Reports.StringTable.Get(935621)]) : 0.0;
                interest.NAUGGROSSTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(935524)) ? bllBase.Double(ddr[Reports.StringTable.Get(935524)]) : 0.0;
                interest.NAUGSUBBROKERAGE = Table.Columns.Contains(Reports.StringTable.Get(1354862)) ? bllBase.Double(ddr[Reports.StringTable.Get(1354862)]) : 0.0;
                interest.NAUGINCLAMOUNT = Table.Columns.Contains(Reports.StringTable.Get(1359741)) ? bllBase.Double(ddr[Reports.StringTable.Get(1359741)]) : 0.0;
                interest.NAUGNETBROKERAGE = Table.Columns.Contains(Reports.StringTable.Get(1354895)) ? bllBase.Double(ddr[Reports.StringTable.Get(1354895)]) : 0.0;
                // The August percentage pair closes the block.
                interest.NAUGPERCENTAGE = Table.Columns.Contains(Reports.StringTable.Get(1366210)) ? bllBase.Double(ddr[Reports.StringTable.Get(1366210)]) : 0.0;
                interest.NAUGNETPERCENTAGE = Table.Columns.Contains(Reports.StringTable.Get(935764)) ? bllBase.Double(ddr[Reports.StringTable.Get(935764)]) : 0.0;
                // The September block: 26 guarded numeric reads in the standard suffix order.
                interest.NSEPNORMALBROK = Table.Columns.Contains(Reports.StringTable.Get(1354928)) ? bllBase.Double(ddr[Reports.StringTable.Get(1354928)]) : 0.0;
                interest.NSEPNORMALTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1354957)) ? bllBase.Double(ddr[Reports.StringTable.Get(1354957)]) : 0.0;
                interest.NSEPNORMALREFUND = Table.Columns.Contains(Reports.StringTable.Get(1354994)) ? bllBase.Double(ddr[Reports.StringTable.Get(1354994)]) : 0.0;
                interest.NSEPCLIENTTRADES = Table.Columns.Contains(Reports.StringTable.Get(1355027)) ? bllBase.Double(ddr[Reports.StringTable.Get(1355027)]) : 0.0;
                interest.NSEPDELIVERYBROK = Table.Columns.Contains(Reports.StringTable.Get(1355060)) ? bllBase.Double(ddr[Reports.StringTable.Get(1355060)]) : 0.0;
                interest.NSEPDELIVERYTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1355093)) ? bllBase.Double(ddr[Reports.StringTable.Get(1355093)]) : 0.0;
                // NSEPDELREFUND keeps the short DEL spelling.
                interest.NSEPDELREFUND = Table.Columns.Contains(Reports.StringTable.Get(1355134)) ? bllBase.Double(ddr[Reports.StringTable.Get(1355134)]) : 0.0;
                interest.NSEPFUTBROK = Table.Columns.Contains(Reports.StringTable.Get(1355161)) ? bllBase.Double(ddr[Reports.StringTable.Get(1355161)]) : 0.0;
                interest.NSEPFUTTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1355184)) ? bllBase.Double(ddr[Reports.StringTable.Get(1355184)]) : 0.0;
                interest.NSEPFUTREFUND = Table.Columns.Contains(Reports.StringTable.Get(1355215)) ? bllBase.Double(ddr[Reports.StringTable.Get(1355215)]) : 0.0;
                interest.NSEPOPTBROK = Table.Columns.Contains(Reports.StringTable.Get(1355242)) ? bllBase.Double(ddr[Reports.StringTable.Get(1355242)]) : 0.0;
                interest.NSEPOPTTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1355265)) ? bllBase.Double(ddr[Reports.StringTable.Get(1355265)]) : 0.0;
                interest.NSEPOPTREFUND = Table.Columns.Contains(Reports.StringTable.Get(1355296)) ? bllBase.Double(ddr[Reports.StringTable.Get(1355296)]) : 0.0;
                interest.NSEPCURRFUTBROK = Table.Columns.Contains(Reports.StringTable.Get(1355323)) ? bllBase.Double(ddr[Reports.StringTable.Get(1355323)]) : 0.0;
                interest.NSEPCURRFUTTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1355354)) ? bllBase.Double(ddr[Reports.StringTable.Get(1355354)]) : 0.0;
                interest.NSEPCURRFUTREFUND = Table.Columns.Contains(Reports.StringTable.Get(1355393)) ? bllBase.Double(ddr[Reports.StringTable.Get(1355393)]) : 0.0;
                interest.NSEPCURROPTBROK = Table.Columns.Contains(Reports.StringTable.Get(1355428)) ? bllBase.Double(ddr[Reports.StringTable.Get(1355428)]) : 0.0;
                interest.NSEPCURROPTTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1355459)) ? bllBase.Double(ddr[Reports.StringTable.Get(1355459)]) : 0.0;
                interest.NSEPCURROPTREFUND = Table.Columns.Contains(Reports.StringTable.Get(1355498)) ? bllBase.Double(ddr[Reports.StringTable.Get(1355498)]) : 0.0;
                // September gross values are taken as stored, with no recomputation.
                interest.NSEPGROSSBROK = Table.Columns.Contains(Reports.StringTable.Get(935648)) ? bllBase.Double(ddr[Reports.StringTable.Get(935648)]) : 0.0;
                interest.NSEPGROSSTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(935559)) ? bllBase.Double(ddr[Reports.StringTable.Get(935559)]) : 0.0;
                interest.NSEPSUBBROKERAGE = Table.Columns.Contains(Reports.StringTable.Get(1355533)) ? bllBase.Double(ddr[Reports.StringTable.Get(1355533)]) : 0.0;
                interest.NSEPINCLAMOUNT = Table.Columns.Contains(Reports.StringTable.Get(1359770)) ? bllBase.Double(ddr[Reports.StringTable.Get(1359770)]) : 0.0;
                interest.NSEPNETBROKERAGE = Table.Columns.Contains(Reports.StringTable.Get(1355566)) ? bllBase.Double(ddr[Reports.StringTable.Get(1355566)]) : 0.0;
                // The September percentages end the block.
                interest.NSEPPERCENTAGE = Table.Columns.Contains(Reports.StringTable.Get(1366239)) ? bllBase.Double(ddr[Reports.StringTable.Get(1366239)]) : 0.0;
                interest.NSEPNETPERCENTAGE = Table.Columns.Contains(Reports.StringTable.Get(935808)) ? bllBase.Double(ddr[Reports.StringTable.Get(935808)]) : 0.0;
                // The October block follows the same pattern. Any column absent from Table leaves
                // its NOCT field at 0.0.
                interest.NOCTNORMALBROK = Table.Columns.Contains(Reports.StringTable.Get(1355599)) ? bllBase.Double(ddr[Reports.StringTable.Get(1355599)]) : 0.0;
                interest.NOCTNORMALTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1355628)) ? bllBase.Double(ddr[Reports.StringTable.Get(1355628)]) : 0.0;
                interest.NOCTNORMALREFUND = Table.Columns.Contains(Reports.StringTable.Get(1355665)) ? bllBase.Double(ddr[Reports.StringTable.Get(1355665)]) : 0.0;
                interest.NOCTCLIENTTRADES = Table.Columns.Contains(Reports.StringTable.Get(1355698)) ? bllBase.Double(ddr[Reports.StringTable.Get(1355698)]) : 0.0;
                interest.NOCTDELIVERYBROK = Table.Columns.Contains(Reports.StringTable.Get(1355731)) ? bllBase.Double(ddr[Reports.StringTable.Get(1355731)]) : 0.0;
                interest.NOCTDELIVERYTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1355764)) ? bllBase.Double(ddr[Reports.StringTable.Get(1355764)]) : 0.0;
                // NOCTDELREFUND uses the short DEL spelling.
                interest.NOCTDELREFUND = Table.Columns.Contains(Reports.StringTable.Get(1355805)) ? bllBase.Double(ddr[Reports.StringTable.Get(1355805)]) : 0.0;
                interest.NOCTFUTBROK = Table.Columns.Contains(Reports.StringTable.Get(1355832)) ? bllBase.Double(ddr[Reports.StringTable.Get(1355832)]) : 0.0;
                interest.NOCTFUTTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1355855)) ? bllBase.Double(ddr[Reports.StringTable.Get(1355855)]) : 0.0;
                interest.NOCTFUTREFUND = Table.Columns.Contains(Reports.StringTable.Get(1355886)) ? bllBase.Double(ddr[Reports.StringTable.Get(1355886)]) : 0.0;
                interest.NOCTOPTBROK = Table.Columns.Contains(Reports.StringTable.Get(1355913)) ? bllBase.Double(ddr[Reports.StringTable.Get(1355913)]) : 0.0;
                interest.NOCTOPTTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1355936)) ? bllBase.Double(ddr[Reports.StringTable.Get(1355936)]) : 0.0;
                interest.NOCTOPTREFUND = Table.Columns.Contains(Reports.StringTable.Get(1355967)) ? bllBase.Double(ddr[Reports.StringTable.Get(1355967)]) : 0.0;
                interest.NOCTCURRFUTBROK = Table.Columns.Contains(Reports.StringTable.Get(1355994)) ? bllBase.Double(ddr[Reports.StringTable.Get(1355994)]) : 0.0;
                interest.NOCTCURRFUTTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1356025)) ? bllBase.Double(ddr[Reports.StringTable.Get(1356025)]) : 0.0;
                interest.NOCTCURRFUTREFUND = Table.Columns.Contains(Reports.StringTable.Get(1356064)) ? bllBase.Double(ddr[Reports.StringTable.Get(1356064)]) : 0.0;
                interest.NOCTCURROPTBROK = Table.Columns.Contains(Reports.StringTable.Get(1356099)) ? bllBase.Double(ddr[Reports.StringTable.Get(1356099)]) : 0.0;
                interest.NOCTCURROPTTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1356130)) ? bllBase.Double(ddr[Reports.StringTable.Get(1356130)]) : 0.0;
                interest.NOCTCURROPTREFUND = Table.Columns.Contains(Reports.StringTable.Get(1356169)) ? bllBase.Double(ddr[Reports.StringTable.Get(1356169)]) : 0.0;
                // October gross brokerage and turnover come from their own columns, like every
                // other month.
                interest.NOCTGROSSBROK = Table.Columns.Contains(Reports.StringTable.Get(935959)) ? bllBase.Double(ddr[Reports.StringTable.Get(935959)]) : 0.0;
                interest.NOCTGROSSTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(935854)) ? bllBase.Double(ddr[Reports.StringTable.Get(935854)]) : 0.0;
                interest.NOCTSUBBROKERAGE = Table.Columns.Contains(Reports.StringTable.Get(1356204)) ? bllBase.Double(ddr[Reports.StringTable.Get(1356204)]) : 0.0;
                interest.NOCTINCLAMOUNT = Table.Columns.Contains(Reports.StringTable.Get(1359799)) ? bllBase.Double(ddr[Reports.StringTable.Get(1359799)]) : 0.0;
                interest.NOCTNETBROKERAGE = Table.Columns.Contains(Reports.StringTable.Get(1356237)) ? bllBase.Double(ddr[Reports.StringTable.Get(1356237)]) : 0.0;
                // The October percentage pair closes the block.
                interest.NOCTPERCENTAGE = Table.Columns.Contains(Reports.StringTable.Get(1366268)) ? bllBase.Double(ddr[Reports.StringTable.Get(1366268)]) : 0.0;
                interest.NOCTNETPERCENTAGE = Table.Columns.Contains(Reports.StringTable.Get(936085)) ? bllBase.Double(ddr[Reports.StringTable.Get(936085)]) : 0.0;
                // The November block: the same 26 fields, guarded by the same
                // Table.Columns.Contains check.
                interest.NNOVNORMALBROK = Table.Columns.Contains(Reports.StringTable.Get(1356270)) ? bllBase.Double(ddr[Reports.StringTable.Get(1356270)]) : 0.0;
                interest.NNOVNORMALTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1356299)) ? bllBase.Double(ddr[Reports.StringTable.Get(1356299)]) : 0.0;
                interest.NNOVNORMALREFUND = Table.Columns.Contains(Reports.StringTable.Get(1356336)) ? bllBase.Double(ddr[Reports.StringTable.Get(1356336)]) : 0.0;
                interest.NNOVCLIENTTRADES = Table.Columns.Contains(Reports.StringTable.Get(1356369)) ? bllBase.Double(ddr[Reports.StringTable.Get(1356369)]) : 0.0;
                interest.NNOVDELIVERYBROK = Table.Columns.Contains(Reports.StringTable.Get(1356402)) ? bllBase.Double(ddr[Reports.StringTable.Get(1356402)]) : 0.0;
                interest.NNOVDELIVERYTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1356435)) ? bllBase.Double(ddr[Reports.StringTable.Get(1356435)]) : 0.0;
                // NNOVDELREFUND uses the short DEL spelling.
                interest.NNOVDELREFUND = Table.Columns.Contains(Reports.StringTable.Get(1356476)) ? bllBase.Double(ddr[Reports.StringTable.Get(1356476)]) : 0.0;
                interest.NNOVFUTBROK = Table.Columns.Contains(Reports.StringTable.Get(1356503)) ? bllBase.Double(ddr[Reports.StringTable.Get(1356503)]) : 0.0;
                interest.NNOVFUTTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1356526)) ? bllBase.Double(ddr[Reports.StringTable.Get(1356526)]) : 0.0;
                interest.NNOVFUTREFUND = Table.Columns.Contains(Reports.StringTable.Get(1356557)) ? bllBase.Double(ddr[Reports.StringTable.Get(1356557)]) : 0.0;
                interest.NNOVOPTBROK = Table.Columns.Contains(Reports.StringTable.Get(1356584)) ? bllBase.Double(ddr[Reports.StringTable.Get(1356584)]) : 0.0;
                interest.NNOVOPTTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1356607)) ? bllBase.Double(ddr[Reports.StringTable.Get(1356607)]) : 0.0;
                interest.NNOVOPTREFUND = Table.Columns.Contains(Reports.StringTable.Get(1356638)) ? bllBase.Double(ddr[Reports.StringTable.Get(1356638)]) : 0.0;
                interest.NNOVCURRFUTBROK = Table.Columns.Contains(Reports.StringTable.Get(1356665)) ? bllBase.Double(ddr[Reports.StringTable.Get(1356665)]) : 0.0;
                interest.NNOVCURRFUTTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1356696)) ? bllBase.Double(ddr[Reports.StringTable.Get(1356696)]) : 0.0;
                interest.NNOVCURRFUTREFUND = Table.Columns.Contains(Reports.StringTable.Get(1356735)) ? bllBase.Double(ddr[Reports.StringTable.Get(1356735)]) : 0.0;
                interest.NNOVCURROPTBROK = Table.Columns.Contains(Reports.StringTable.Get(1356770)) ? bllBase.Double(ddr[Reports.StringTable.Get(1356770)]) : 0.0;
                interest.NNOVCURROPTTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1356801)) ? bllBase.Double(ddr[Reports.StringTable.Get(1356801)]) : 0.0;
                interest.NNOVCURROPTREFUND = Table.Columns.Contains(Reports.StringTable.Get(1356840)) ? bllBase.Double(ddr[Reports.StringTable.Get(1356840)]) : 0.0;
                // November gross values are read as stored.
                interest.NNOVGROSSBROK = Table.Columns.Contains(Reports.StringTable.Get(935986)) ? bllBase.Double(ddr[Reports.StringTable.Get(935986)]) : 0.0;
                interest.NNOVGROSSTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(935889)) ? bllBase.Double(ddr[Reports.StringTable.Get(935889)]) : 0.0;
                interest.NNOVSUBBROKERAGE = Table.Columns.Contains(Reports.StringTable.Get(1356875)) ? bllBase.Double(ddr[Reports.StringTable.Get(1356875)]) : 0.0;
                interest.NNOVINCLAMOUNT = Table.Columns.Contains(Reports.StringTable.Get(1359828)) ? bllBase.Double(ddr[Reports.StringTable.Get(1359828)]) : 0.0;
                interest.NNOVNETBROKERAGE = Table.Columns.Contains(Reports.StringTable.Get(1356908)) ? bllBase.Double(ddr[Reports.StringTable.Get(1356908)]) : 0.0;
                // The November percentages end the block.
                interest.NNOVPERCENTAGE = Table.Columns.Contains(Reports.StringTable.Get(1366297)) ? bllBase.Double(ddr[Reports.StringTable.Get(1366297)]) : 0.0;
                interest.NNOVNETPERCENTAGE = Table.Columns.Contains(Reports.StringTable.Get(936129)) ? bllBase.Double(ddr[Reports.StringTable.Get(936129)]) : 0.0;
                // The December block is the last of the nine. No months after DEC are mapped, so
                // any such columns in the table are ignored.
                interest.NDECNORMALBROK = Table.Columns.Contains(Reports.StringTable.Get(1356941)) ? bllBase.Double(ddr[Reports.StringTable.Get(1356941)]) : 0.0;
                interest.NDECNORMALTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1356970)) ? bllBase.Double(ddr[Reports.StringTable.Get(1356970)]) : 0.0;
                interest.NDECNORMALREFUND = Table.Columns.Contains(Reports.StringTable.Get(1357007)) ? bllBase.Double(ddr[Reports.StringTable.Get(1357007)]) : 0.0;
                interest.NDECCLIENTTRADES = Table.Columns.Contains(Reports.StringTable.Get(1357040)) ? bllBase.Double(ddr[Reports.StringTable.Get(1357040)]) : 0.0;
                interest.NDECDELIVERYBROK = Table.Columns.Contains(Reports.StringTable.Get(1357073)) ? bllBase.Double(ddr[Reports.StringTable.Get(1357073)]) : 0.0;
                interest.NDECDELIVERYTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1357106)) ? bllBase.Double(ddr[Reports.StringTable.Get(1357106)]) : 0.0;
                // NDECDELREFUND uses the short DEL spelling.
                interest.NDECDELREFUND = Table.Columns.Contains(Reports.StringTable.Get(1357147)) ? bllBase.Double(ddr[Reports.StringTable.Get(1357147)]) : 0.0;
                interest.NDECFUTBROK = Table.Columns.Contains(Reports.StringTable.Get(1357174)) ? bllBase.Double(ddr[Reports.StringTable.Get(1357174)]) : 0.0;
                interest.NDECFUTTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1357197)) ? bllBase.Double(ddr[Reports.StringTable.Get(1357197)]) : 0.0;
                interest.NDECFUTREFUND = Table.Columns.Contains(Reports.StringTable.Get(1357228)) ? bllBase.Double(ddr[Reports.StringTable.Get(1357228)]) : 0.0;
                interest.NDECOPTBROK = Table.Columns.Contains(Reports.StringTable.Get(1357255)) ? bllBase.Double(ddr[Reports.StringTable.Get(1357255)]) : 0.0;
                interest.NDECOPTTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1357278)) ? bllBase.Double(ddr[Reports.StringTable.Get(1357278)]) : 0.0;
                interest.NDECOPTREFUND = Table.Columns.Contains(Reports.StringTable.Get(1357309)) ? bllBase.Double(ddr[Reports.StringTable.Get(1357309)]) : 0.0;
                interest.NDECCURRFUTBROK = Table.Columns.Contains(Reports.StringTable.Get(1357336)) ? bllBase.Double(ddr[Reports.StringTable.Get(1357336)]) : 0.0;
                interest.NDECCURRFUTTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1357367)) ? bllBase.Double(ddr[Reports.StringTable.Get(1357367)]) : 0.0;
                interest.NDECCURRFUTREFUND = Table.Columns.Contains(Reports.StringTable.Get(1357406)) ? bllBase.Double(ddr[Reports.StringTable.Get(1357406)]) : 0.0;
                interest.NDECCURROPTBROK = Table.Columns.Contains(Reports.StringTable.Get(1357441)) ? bllBase.Double(ddr[Reports.StringTable.Get(1357441)]) : 0.0;
                interest.NDECCURROPTTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(1357472)) ? bllBase.Double(ddr[Reports.StringTable.Get(1357472)]) : 0.0;
                interest.NDECCURROPTREFUND = Table.Columns.Contains(Reports.StringTable.Get(1357511)) ? bllBase.Double(ddr[Reports.StringTable.Get(1357511)]) : 0.0;
                // December gross values are read directly, like every other month.
                interest.NDECGROSSBROK = Table.Columns.Contains(Reports.StringTable.Get(936013)) ? bllBase.Double(ddr[Reports.StringTable.Get(936013)]) : 0.0;
                interest.NDECGROSSTURNOVER = Table.Columns.Contains(Reports.StringTable.Get(935924)) ? bllBase.Double(ddr[Reports.StringTable.Get(935924)]) : 0.0;
                interest.NDECSUBBROKERAGE = Table.Columns.Contains(Reports.StringTable.Get(1357546)) ? bllBase.Double(ddr[Reports.StringTable.Get(1357546)]) : 0.0;
                interest.NDECINCLAMOUNT = Table.Columns.Contains(Reports.StringTable.Get(1359857)) ? bllBase.Double(ddr[Reports.StringTable.Get(1359857)]) : 0.0;
                interest.NDECNETBROKERAGE = Table.Columns.Contains(Reports.StringTable.Get(1357579)) ? bllBase.Double(ddr[Reports.StringTable.Get(1357579)]) : 0.0;
                // The December percentages are the last fields assigned before the object is
                // returned.
                interest.NDECPERCENTAGE = Table.Columns.Contains(Reports.StringTable.Get(1366326)) ? bllBase.Double(ddr[Reports.StringTable.Get(1366326)]) : 0.0;
                interest.NDECNETPERCENTAGE = Table.Columns.Contains(Reports.StringTable.Get(936173)) ? bllBase.Double(ddr[Reports.StringTable.Get(936173)]) : 0.0;
                // The returned object is not stored on the context. The only lasting effect of a
                // call is the advanced MonthNumber.
                return interest;
            }
        }
    }
}
