/*
 * Turns one DataRow into a populated Model.tblAuditcldetailSC, as a nested helper inside
 * bllAuditAcGeneralDtls. A caller first sets Table and Position, then calls MapRow once per row,
 * and each call stamps the current Position as RowId and advances it, so rows mapped in sequence
 * get consecutive ids. Every property is read by a column name that StringTable.Get returns for a
 * fixed numeric key, and only when Table has a column of that name; otherwise the property gets an
 * empty string or zero. Text properties go through bllBase.String and numeric ones through
 * bllBase.Double, so those helpers decide how each cell value is converted.
 */
using System;
using System.Data;
using System.Linq;
using Reports;

namespace BLL
{
    public partial class bllAuditAcGeneralDtls : BllDisposable
    {
        private sealed partial class RowMapper4
        {
            // The next RowId to give, and the table whose columns the mapping checks.
            public int Position;
            /// <summary>
            /// Assign this before the first MapRow call: if it is null, the first Columns.Contains
            /// check throws, and by then Position has already been advanced. It should have the
            /// same columns as the rows being mapped, because the existence check looks here while
            /// the value is read from the row itself. A row whose own table lacks a column that
            /// Table has would fail at the DataRow indexer, which throws for an unknown column
            /// name.
            /// </summary>
            public DataTable Table;

            /// <summary>
            /// Builds the result by running a guarded read for every property in turn: check that
            /// the column name exists in Table, then read and convert that cell, or else fall back
            /// to a default. No assignment reads another property, so the order of the lines below
            /// has no effect on the result. The row is only read, never written. Because the
            /// Contains checks depend only on Table, every row mapped against the same Table takes
            /// the same read-or-default branches, and only the cell values differ.
            /// </summary>
            internal Model.tblAuditcldetailSC MapRow(DataRow row)
            {
                // A new object on each call, so results from earlier calls are never overwritten
                // by later ones and the caller can keep or collect them freely.
                Model.tblAuditcldetailSC insTable = new Model.tblAuditcldetailSC();
                // Post-increment: the row gets the current value and the counter moves on. With
                // Position at 0, the first call gives RowId 0 and leaves 1, and the next call
                // gives RowId 1. The increment happens before any column is read, so if a later
                // line throws, that id is used up anyway. With Position at 7, a row that fails
                // takes 7, and the next row that succeeds gets 8.
                insTable.RowId = Position++;
                // The pattern every line below follows: StringTable.Get is called twice with the
                // same key, once for the Contains check and once for the indexer, so both calls
                // must give back the same column name. When the column is missing, the property
                // gets an empty string rather than null. When it is present, the raw cell, which
                // may be DBNull, goes to bllBase.String with the flag true, and that helper alone
                // decides the stored text.
                insTable.CCLIENTCODE = Table.Columns.Contains(StringTable.Get(31232)) ? bllBase.String(row[StringTable.Get(31232)], true) : "";
                // Read independently of the line above. A table holding only this column still
                // maps it, and CCLIENTCODE stays an empty string.
                insTable.CCLIENTNAME = Table.Columns.Contains(StringTable.Get(31255)) ? bllBase.String(row[StringTable.Get(31255)], true) : "";
                // Same guarded read. Leaving this column out of the source table leaves
                // CINTERNALCODE empty instead of raising an error.
                insTable.CINTERNALCODE = Table.Columns.Contains(StringTable.Get(480437)) ? bllBase.String(row[StringTable.Get(480437)], true) : "";
                // From here on, properties come in pairs whose names differ only in OLD versus
                // NEW, and each half uses its own key. Each half is guarded on its own, so a table
                // that has one column of a pair but not the other fills one property and leaves
                // its partner as an empty string.
                insTable.COLDACTIVECLIENT = Table.Columns.Contains(StringTable.Get(1272042)) ? bllBase.String(row[StringTable.Get(1272042)], true) : "";
                // Paired with the line above but not tied to it. The two keys differ, so the two
                // values always come from separate columns, even when the columns hold equal data.
                insTable.CNEWACTIVECLIENT = Table.Columns.Contains(StringTable.Get(1272075)) ? bllBase.String(row[StringTable.Get(1272075)], true) : "";
                insTable.COLDPARENTBROKER = Table.Columns.Contains(StringTable.Get(1030432)) ? bllBase.String(row[StringTable.Get(1030432)], true) : "";
                insTable.CNEWPARENTBROKER = Table.Columns.Contains(StringTable.Get(1030465)) ? bllBase.String(row[StringTable.Get(1030465)], true) : "";
                insTable.COLDBILLPRINT = Table.Columns.Contains(StringTable.Get(1272108)) ? bllBase.String(row[StringTable.Get(1272108)], true) : "";
                insTable.CNEWBILLPRINT = Table.Columns.Contains(StringTable.Get(1272135)) ? bllBase.String(row[StringTable.Get(1272135)], true) : "";
                insTable.COLDSCRIPWISEBILL = Table.Columns.Contains(StringTable.Get(1272162)) ? bllBase.String(row[StringTable.Get(1272162)], true) : "";
                insTable.CNEWSCRIPWISEBILL = Table.Columns.Contains(StringTable.Get(1272197)) ? bllBase.String(row[StringTable.Get(1272197)], true) : "";
                insTable.COLDCONSOLIDATEBILL = Table.Columns.Contains(StringTable.Get(1272232)) ? bllBase.String(row[StringTable.Get(1272232)], true) : "";
                insTable.CNEWCONSOLIDATEBILL = Table.Columns.Contains(StringTable.Get(1272271)) ? bllBase.String(row[StringTable.Get(1272271)], true) : "";
                insTable.COLDBROKERAGEROUNDOFF = Table.Columns.Contains(StringTable.Get(1272310)) ? bllBase.String(row[StringTable.Get(1272310)], true) : "";
                insTable.CNEWBROKERAGEROUNDOFF = Table.Columns.Contains(StringTable.Get(1272353)) ? bllBase.String(row[StringTable.Get(1272353)], true) : "";
                // First numeric property. A missing column yields the literal 0, so a 0 here
                // cannot tell an absent column apart from a stored zero. A present cell goes
                // through bllBase.Double, which handles the conversion, including any DBNull the
                // cell may hold.
                insTable.NOLDROUNDAMT = Table.Columns.Contains(StringTable.Get(1272396)) ? bllBase.Double(row[StringTable.Get(1272396)]) : 0;
                // Numeric partner of the line above, with the same 0 fallback when its own column
                // is absent.
                insTable.NNEWROUNDAMT = Table.Columns.Contains(StringTable.Get(1272421)) ? bllBase.Double(row[StringTable.Get(1272421)]) : 0;
                insTable.COLDMAILINGINCLUDE = Table.Columns.Contains(StringTable.Get(1272446)) ? bllBase.String(row[StringTable.Get(1272446)], true) : "";
                insTable.CNEWMAILINGINCLUDE = Table.Columns.Contains(StringTable.Get(1272483)) ? bllBase.String(row[StringTable.Get(1272483)], true) : "";
                insTable.COLDMARGINSEPERATE = Table.Columns.Contains(StringTable.Get(1272520)) ? bllBase.String(row[StringTable.Get(1272520)], true) : "";
                insTable.CNEWMARGINSEPERATE = Table.Columns.Contains(StringTable.Get(1272557)) ? bllBase.String(row[StringTable.Get(1272557)], true) : "";
                insTable.COLDBADLASEPERATE = Table.Columns.Contains(StringTable.Get(1272594)) ? bllBase.String(row[StringTable.Get(1272594)], true) : "";
                insTable.CNEWBADLASEPERATE = Table.Columns.Contains(StringTable.Get(1272629)) ? bllBase.String(row[StringTable.Get(1272629)], true) : "";
                insTable.COLDINSTITUTIONALCLIENT = Table.Columns.Contains(StringTable.Get(1272664)) ? bllBase.String(row[StringTable.Get(1272664)], true) : "";
                insTable.CNEWINSTITUTIONALCLIENT = Table.Columns.Contains(StringTable.Get(1272711)) ? bllBase.String(row[StringTable.Get(1272711)], true) : "";
                insTable.COLDCHARGESERVICETAX = Table.Columns.Contains(StringTable.Get(1272758)) ? bllBase.String(row[StringTable.Get(1272758)], true) : "";
                insTable.CNEWCHARGESERVICETAX = Table.Columns.Contains(StringTable.Get(1272799)) ? bllBase.String(row[StringTable.Get(1272799)], true) : "";
                insTable.COLDCHARGETURNOVERTAX = Table.Columns.Contains(StringTable.Get(1272840)) ? bllBase.String(row[StringTable.Get(1272840)], true) : "";
                insTable.CNEWCHARGETURNOVERTAX = Table.Columns.Contains(StringTable.Get(1272883)) ? bllBase.String(row[StringTable.Get(1272883)], true) : "";
                insTable.COLDCHARGEOTHERCHARGES = Table.Columns.Contains(StringTable.Get(1272926)) ? bllBase.String(row[StringTable.Get(1272926)], true) : "";
                insTable.CNEWCHARGEOTHERCHARGES = Table.Columns.Contains(StringTable.Get(1272971)) ? bllBase.String(row[StringTable.Get(1272971)], true) : "";
                insTable.COLDCHARGESTAMPCHARGES = Table.Columns.Contains(StringTable.Get(1273016)) ? bllBase.String(row[StringTable.Get(1273016)], true) : "";
                insTable.CNEWCHARGESTAMPCHARGES = Table.Columns.Contains(StringTable.Get(1273061)) ? bllBase.String(row[StringTable.Get(1273061)], true) : "";
                insTable.COLDBADLAONHAVALA = Table.Columns.Contains(StringTable.Get(1273106)) ? bllBase.String(row[StringTable.Get(1273106)], true) : "";
                insTable.CNEWBADLAONHAVALA = Table.Columns.Contains(StringTable.Get(1273141)) ? bllBase.String(row[StringTable.Get(1273141)], true) : "";
                insTable.COLDCHARGEONESIDZALRIFENAGE = Table.Columns.Contains(StringTable.Get(1273176)) ? bllBase.String(row[StringTable.Get(1273176)], true) : "";
                insTable.CNEWCHARGEONESIDZALRIFENAGE = Table.Columns.Contains(StringTable.Get(1273229)) ? bllBase.String(row[StringTable.Get(1273229)], true) : "";
                insTable.COLDCHARGEDELIVERY = Table.Columns.Contains(StringTable.Get(1273282)) ? bllBase.String(row[StringTable.Get(1273282)], true) : "";
                insTable.CNEWCHARGEDELIVERY = Table.Columns.Contains(StringTable.Get(1273319)) ? bllBase.String(row[StringTable.Get(1273319)], true) : "";
                insTable.COLDCHARGEVOLMARGIN = Table.Columns.Contains(StringTable.Get(1273356)) ? bllBase.String(row[StringTable.Get(1273356)], true) : "";
                insTable.CNEWCHARGEVOLMARGIN = Table.Columns.Contains(StringTable.Get(1273395)) ? bllBase.String(row[StringTable.Get(1273395)], true) : "";
                insTable.COLDCHARGEDAILMARGIN = Table.Columns.Contains(StringTable.Get(1273434)) ? bllBase.String(row[StringTable.Get(1273434)], true) : "";
                insTable.CNEWCHARGEDAILMARGIN = Table.Columns.Contains(StringTable.Get(1273475)) ? bllBase.String(row[StringTable.Get(1273475)], true) : "";
                // The converter follows the property prefix: N-prefixed properties use
                // bllBase.Double with a 0 default, and C-prefixed ones use bllBase.String with an
                // empty-string default. A new property added to the mapping needs the converter
                // and default that match its type, or the assignment will not compile.
                insTable.NOLDCHARGEINTEREST = Table.Columns.Contains(StringTable.Get(1273516)) ? bllBase.Double(row[StringTable.Get(1273516)]) : 0;
                insTable.NNEWCHARGEINTEREST = Table.Columns.Contains(StringTable.Get(1273553)) ? bllBase.Double(row[StringTable.Get(1273553)]) : 0;
                // Another numeric pair within the string block. Its columns are read with Double
                // even though the lines around it read text.
                insTable.NOLDGRACEPERIOD = Table.Columns.Contains(StringTable.Get(1273590)) ? bllBase.Double(row[StringTable.Get(1273590)]) : 0;
                insTable.NNEWGRACEPERIOD = Table.Columns.Contains(StringTable.Get(1273621)) ? bllBase.Double(row[StringTable.Get(1273621)]) : 0;
                insTable.COLDCHARGECF = Table.Columns.Contains(StringTable.Get(1273652)) ? bllBase.String(row[StringTable.Get(1273652)], true) : "";
                insTable.CNEWCHARGECF = Table.Columns.Contains(StringTable.Get(1273677)) ? bllBase.String(row[StringTable.Get(1273677)], true) : "";
                insTable.COLDOOWNACCOUNT = Table.Columns.Contains(StringTable.Get(1273702)) ? bllBase.String(row[StringTable.Get(1273702)], true) : "";
                insTable.CNEWOOWNACCOUNT = Table.Columns.Contains(StringTable.Get(1273733)) ? bllBase.String(row[StringTable.Get(1273733)], true) : "";
                insTable.COLDWAREHOUSINGCLIENT = Table.Columns.Contains(StringTable.Get(1273764)) ? bllBase.String(row[StringTable.Get(1273764)], true) : "";
                insTable.CNEWWAREHOUSINGCLIENT = Table.Columns.Contains(StringTable.Get(1273807)) ? bllBase.String(row[StringTable.Get(1273807)], true) : "";
                insTable.COLDFII = Table.Columns.Contains(StringTable.Get(1273850)) ? bllBase.String(row[StringTable.Get(1273850)], true) : "";
                insTable.CNEWFII = Table.Columns.Contains(StringTable.Get(1273865)) ? bllBase.String(row[StringTable.Get(1273865)], true) : "";
                insTable.COLDDEMATGRADE = Table.Columns.Contains(StringTable.Get(1273880)) ? bllBase.String(row[StringTable.Get(1273880)], true) : "";
                insTable.CNEWDEMATGRADE = Table.Columns.Contains(StringTable.Get(1273909)) ? bllBase.String(row[StringTable.Get(1273909)], true) : "";
                // The keys for this pair lie outside the run of nearby keys, which has no effect
                // on the mapping. Each line depends only on its own key, so lines can be added,
                // removed or reordered without changing any other property.
                insTable.COLDBRCODE = Table.Columns.Contains(StringTable.Get(1030036)) ? bllBase.String(row[StringTable.Get(1030036)], true) : "";
                insTable.CNEWBRCODE = Table.Columns.Contains(StringTable.Get(1030057)) ? bllBase.String(row[StringTable.Get(1030057)], true) : "";
                insTable.COLDOPTIONWRITERBROKERAGE = Table.Columns.Contains(StringTable.Get(1273938)) ? bllBase.String(row[StringTable.Get(1273938)], true) : "";
                insTable.CNEWOPTIONWRITERBROKERAGE = Table.Columns.Contains(StringTable.Get(1273989)) ? bllBase.String(row[StringTable.Get(1273989)], true) : "";
                insTable.COLDCONTRACTBROKERAGE = Table.Columns.Contains(StringTable.Get(1274040)) ? bllBase.String(row[StringTable.Get(1274040)], true) : "";
                insTable.CNEWCONTRACTBROKERAGE = Table.Columns.Contains(StringTable.Get(1274083)) ? bllBase.String(row[StringTable.Get(1274083)], true) : "";
                insTable.COLDDELBROKEXAS = Table.Columns.Contains(StringTable.Get(1274126)) ? bllBase.String(row[StringTable.Get(1274126)], true) : "";
                insTable.CNEWDELBROKEXAS = Table.Columns.Contains(StringTable.Get(1274157)) ? bllBase.String(row[StringTable.Get(1274157)], true) : "";
                insTable.COLDCHARGESPANEXTRA = Table.Columns.Contains(StringTable.Get(1274188)) ? bllBase.String(row[StringTable.Get(1274188)], true) : "";
                insTable.CNEWCHARGESPANEXTRA = Table.Columns.Contains(StringTable.Get(1274227)) ? bllBase.String(row[StringTable.Get(1274227)], true) : "";
                insTable.COLDENABLESMS = Table.Columns.Contains(StringTable.Get(1274266)) ? bllBase.String(row[StringTable.Get(1274266)], true) : "";
                insTable.CNEWENABLESMS = Table.Columns.Contains(StringTable.Get(1274293)) ? bllBase.String(row[StringTable.Get(1274293)], true) : "";
                insTable.COLDSENDSTOCKPRICE = Table.Columns.Contains(StringTable.Get(1274320)) ? bllBase.String(row[StringTable.Get(1274320)], true) : "";
                insTable.CNEWSENDSTOCKPRICE = Table.Columns.Contains(StringTable.Get(1274357)) ? bllBase.String(row[StringTable.Get(1274357)], true) : "";
                insTable.COLDENABLEREPORTS = Table.Columns.Contains(StringTable.Get(1274394)) ? bllBase.String(row[StringTable.Get(1274394)], true) : "";
                insTable.CNEWENABLEREPORTS = Table.Columns.Contains(StringTable.Get(1274429)) ? bllBase.String(row[StringTable.Get(1274429)], true) : "";
                insTable.COLDDERBROKTYPE = Table.Columns.Contains(StringTable.Get(1274464)) ? bllBase.String(row[StringTable.Get(1274464)], true) : "";
                insTable.CNEWDERBROKTYPE = Table.Columns.Contains(StringTable.Get(1274495)) ? bllBase.String(row[StringTable.Get(1274495)], true) : "";
                insTable.COLDDERBFBROK = Table.Columns.Contains(StringTable.Get(1274526)) ? bllBase.String(row[StringTable.Get(1274526)], true) : "";
                insTable.CNEWDERBFBROK = Table.Columns.Contains(StringTable.Get(1274553)) ? bllBase.String(row[StringTable.Get(1274553)], true) : "";
                insTable.COLDINCLUDEMTMMARGIN = Table.Columns.Contains(StringTable.Get(1274580)) ? bllBase.String(row[StringTable.Get(1274580)], true) : "";
                insTable.CNEWINCLUDEMTMMARGIN = Table.Columns.Contains(StringTable.Get(1274621)) ? bllBase.String(row[StringTable.Get(1274621)], true) : "";
                insTable.COLDATHOPRINTCONTRACT = Table.Columns.Contains(StringTable.Get(1274662)) ? bllBase.String(row[StringTable.Get(1274662)], true) : "";
                insTable.CNEWATHOPRINTCONTRACT = Table.Columns.Contains(StringTable.Get(1274705)) ? bllBase.String(row[StringTable.Get(1274705)], true) : "";
                insTable.COLDATHOPRINTBILL = Table.Columns.Contains(StringTable.Get(1274748)) ? bllBase.String(row[StringTable.Get(1274748)], true) : "";
                insTable.CNEWATHOPRINTBILL = Table.Columns.Contains(StringTable.Get(1274783)) ? bllBase.String(row[StringTable.Get(1274783)], true) : "";
                insTable.COLDENABLECLIENTACCESS = Table.Columns.Contains(StringTable.Get(1274818)) ? bllBase.String(row[StringTable.Get(1274818)], true) : "";
                insTable.CNEWENABLECLIENTACCESS = Table.Columns.Contains(StringTable.Get(1274863)) ? bllBase.String(row[StringTable.Get(1274863)], true) : "";
                // Mapped like its neighbours. The cell value is copied into the model in whatever
                // form bllBase.String returns, and this method changes it no further.
                insTable.COLDCLIENTACCESSPWD = Table.Columns.Contains(StringTable.Get(1274908)) ? bllBase.String(row[StringTable.Get(1274908)], true) : "";
                insTable.CNEWCLIENTACCESSPWD = Table.Columns.Contains(StringTable.Get(1274947)) ? bllBase.String(row[StringTable.Get(1274947)], true) : "";
                insTable.COLDPORTFOLIOCLIENT = Table.Columns.Contains(StringTable.Get(1274986)) ? bllBase.String(row[StringTable.Get(1274986)], true) : "";
                insTable.CNEWPORTFOLIOCLIENT = Table.Columns.Contains(StringTable.Get(1275025)) ? bllBase.String(row[StringTable.Get(1275025)], true) : "";
                insTable.COLDCONTPAGEBREAK = Table.Columns.Contains(StringTable.Get(1275064)) ? bllBase.String(row[StringTable.Get(1275064)], true) : "";
                insTable.CNEWCONTPAGEBREAK = Table.Columns.Contains(StringTable.Get(1275099)) ? bllBase.String(row[StringTable.Get(1275099)], true) : "";
                insTable.COLDDERSBROKTYPE = Table.Columns.Contains(StringTable.Get(1275134)) ? bllBase.String(row[StringTable.Get(1275134)], true) : "";
                insTable.CNEWDERSBROKTYPE = Table.Columns.Contains(StringTable.Get(1275167)) ? bllBase.String(row[StringTable.Get(1275167)], true) : "";
                insTable.COLDONESIDEBROKON = Table.Columns.Contains(StringTable.Get(1275200)) ? bllBase.String(row[StringTable.Get(1275200)], true) : "";
                insTable.CNEWONESIDEBROKON = Table.Columns.Contains(StringTable.Get(1275235)) ? bllBase.String(row[StringTable.Get(1275235)], true) : "";
                // The digit in this property name is part of the name as it stands. The lookup
                // still goes through its own key, exactly like the lines around it.
                insTable.COLDDERIVATIVESNETRATE4DIGIT = Table.Columns.Contains(StringTable.Get(1275270)) ? bllBase.String(row[StringTable.Get(1275270)], true) : "";
                insTable.CNEWDERIVATIVESNETRATE4DIGIT = Table.Columns.Contains(StringTable.Get(1275327)) ? bllBase.String(row[StringTable.Get(1275327)], true) : "";
                insTable.COLDPOSTMARGINTOMARGINACCOUNT = Table.Columns.Contains(StringTable.Get(1275384)) ? bllBase.String(row[StringTable.Get(1275384)], true) : "";
                insTable.CNEWPOSTMARGINTOMARGINACCOUNT = Table.Columns.Contains(StringTable.Get(1275443)) ? bllBase.String(row[StringTable.Get(1275443)], true) : "";
                insTable.COLDENABLEEXCHANGEMARGINRULES = Table.Columns.Contains(StringTable.Get(1275502)) ? bllBase.String(row[StringTable.Get(1275502)], true) : "";
                insTable.CNEWENABLEEXCHANGEMARGINRULES = Table.Columns.Contains(StringTable.Get(1275561)) ? bllBase.String(row[StringTable.Get(1275561)], true) : "";
                insTable.COLDCHARGESTT = Table.Columns.Contains(StringTable.Get(1275620)) ? bllBase.String(row[StringTable.Get(1275620)], true) : "";
                insTable.CNEWCHARGESTT = Table.Columns.Contains(StringTable.Get(1275647)) ? bllBase.String(row[StringTable.Get(1275647)], true) : "";
                insTable.COLDPAYOUTSTATUSQUO = Table.Columns.Contains(StringTable.Get(1275674)) ? bllBase.String(row[StringTable.Get(1275674)], true) : "";
                insTable.CNEWPAYOUTSTATUSQUO = Table.Columns.Contains(StringTable.Get(1275713)) ? bllBase.String(row[StringTable.Get(1275713)], true) : "";
                insTable.COLDLASCLIENT = Table.Columns.Contains(StringTable.Get(1275752)) ? bllBase.String(row[StringTable.Get(1275752)], true) : "";
                insTable.CNEWLASCLIENT = Table.Columns.Contains(StringTable.Get(1275779)) ? bllBase.String(row[StringTable.Get(1275779)], true) : "";
                insTable.COLDECONFIRMATION = Table.Columns.Contains(StringTable.Get(1275806)) ? bllBase.String(row[StringTable.Get(1275806)], true) : "";
                insTable.CNEWECONFIRMATION = Table.Columns.Contains(StringTable.Get(1275841)) ? bllBase.String(row[StringTable.Get(1275841)], true) : "";
                insTable.COLDINTERNETTRADINGCLIENT = Table.Columns.Contains(StringTable.Get(1275876)) ? bllBase.String(row[StringTable.Get(1275876)], true) : "";
                insTable.CNEWINTERNETTRADINGCLIENT = Table.Columns.Contains(StringTable.Get(1275927)) ? bllBase.String(row[StringTable.Get(1275927)], true) : "";
                insTable.COLDBSEALLTAXES = Table.Columns.Contains(StringTable.Get(1275978)) ? bllBase.String(row[StringTable.Get(1275978)], true) : "";
                insTable.CNEWBSEALLTAXES = Table.Columns.Contains(StringTable.Get(1276009)) ? bllBase.String(row[StringTable.Get(1276009)], true) : "";
                insTable.COLDTRADEBREAKUP = Table.Columns.Contains(StringTable.Get(1276040)) ? bllBase.String(row[StringTable.Get(1276040)], true) : "";
                insTable.CNEWTRADEBREAKUP = Table.Columns.Contains(StringTable.Get(1276073)) ? bllBase.String(row[StringTable.Get(1276073)], true) : "";
                insTable.COLDTURNBROK = Table.Columns.Contains(StringTable.Get(1276106)) ? bllBase.String(row[StringTable.Get(1276106)], true) : "";
                insTable.CNEWTURNBROK = Table.Columns.Contains(StringTable.Get(1276131)) ? bllBase.String(row[StringTable.Get(1276131)], true) : "";
                insTable.COLDLIENACCOUNT = Table.Columns.Contains(StringTable.Get(1276156)) ? bllBase.String(row[StringTable.Get(1276156)], true) : "";
                insTable.CNEWLIENACCOUNT = Table.Columns.Contains(StringTable.Get(1276187)) ? bllBase.String(row[StringTable.Get(1276187)], true) : "";
                insTable.COLDSEBIMTF = Table.Columns.Contains(StringTable.Get(1276218)) ? bllBase.String(row[StringTable.Get(1276218)], true) : "";
                insTable.CNEWSEBIMTF = Table.Columns.Contains(StringTable.Get(1276241)) ? bllBase.String(row[StringTable.Get(1276241)], true) : "";
                // The numeric properties now come more often. From this pair onward, Double pairs
                // and String pairs alternate in short runs, so check each prefix before copying a
                // line as a template.
                insTable.NOLDLBTSTCLIENT = Table.Columns.Contains(StringTable.Get(1276264)) ? bllBase.Double(row[StringTable.Get(1276264)]) : 0;
                insTable.NNEWLBTSTCLIENT = Table.Columns.Contains(StringTable.Get(1276295)) ? bllBase.Double(row[StringTable.Get(1276295)]) : 0;
                insTable.COLDCLIENTPAYCATEGORY = Table.Columns.Contains(StringTable.Get(1276326)) ? bllBase.String(row[StringTable.Get(1276326)], true) : "";
                insTable.CNEWCLIENTPAYCATEGORY = Table.Columns.Contains(StringTable.Get(1276369)) ? bllBase.String(row[StringTable.Get(1276369)], true) : "";
                // Numeric pair. If neither column is present, both properties end up 0.
                insTable.NOLDLNBFCTRANSFER = Table.Columns.Contains(StringTable.Get(1276412)) ? bllBase.Double(row[StringTable.Get(1276412)]) : 0;
                insTable.NNEWLNBFCTRANSFER = Table.Columns.Contains(StringTable.Get(1276447)) ? bllBase.Double(row[StringTable.Get(1276447)]) : 0;
                insTable.NOLDCESSTAX = Table.Columns.Contains(StringTable.Get(1276482)) ? bllBase.Double(row[StringTable.Get(1276482)]) : 0;
                insTable.NNEWCESSTAX = Table.Columns.Contains(StringTable.Get(1276505)) ? bllBase.Double(row[StringTable.Get(1276505)]) : 0;
                // Numeric pair read with Double. The key sets the column, and the property prefix
                // sets the converter.
                insTable.NOLDCASHPERCENTAGE = Table.Columns.Contains(StringTable.Get(1276528)) ? bllBase.Double(row[StringTable.Get(1276528)]) : 0;
                insTable.NNEWCASHPERCENTAGE = Table.Columns.Contains(StringTable.Get(1276565)) ? bllBase.Double(row[StringTable.Get(1276565)]) : 0;
                insTable.NOLDTRADINGMEMBER = Table.Columns.Contains(StringTable.Get(1276602)) ? bllBase.Double(row[StringTable.Get(1276602)]) : 0;
                insTable.NNEWTRADINGMEMBER = Table.Columns.Contains(StringTable.Get(1276637)) ? bllBase.Double(row[StringTable.Get(1276637)]) : 0;
                insTable.NOLDINTEREXCHANGEJV = Table.Columns.Contains(StringTable.Get(1276672)) ? bllBase.Double(row[StringTable.Get(1276672)]) : 0;
                insTable.NNEWINTEREXCHANGEJV = Table.Columns.Contains(StringTable.Get(1276711)) ? bllBase.Double(row[StringTable.Get(1276711)]) : 0;
                insTable.NOLDARBITRAGECLIENT = Table.Columns.Contains(StringTable.Get(1276750)) ? bllBase.Double(row[StringTable.Get(1276750)]) : 0;
                insTable.NNEWARBITRAGECLIENT = Table.Columns.Contains(StringTable.Get(1276789)) ? bllBase.Double(row[StringTable.Get(1276789)]) : 0;
                insTable.NOLDCREDITINTEREST = Table.Columns.Contains(StringTable.Get(1276828)) ? bllBase.Double(row[StringTable.Get(1276828)]) : 0;
                insTable.NNEWCREDITINTEREST = Table.Columns.Contains(StringTable.Get(1276865)) ? bllBase.Double(row[StringTable.Get(1276865)]) : 0;
                insTable.NOLDINPERSONVERIFICATION = Table.Columns.Contains(StringTable.Get(1276902)) ? bllBase.Double(row[StringTable.Get(1276902)]) : 0;
                insTable.NNEWINPERSONVERIFICATION = Table.Columns.Contains(StringTable.Get(1276951)) ? bllBase.Double(row[StringTable.Get(1276951)]) : 0;
                // This property carries a trailing 1 and uses a different key from COLDBSEALLTAXES
                // earlier, so it maps a separate column. The two must not be merged, or one of the
                // source columns would be lost.
                insTable.COLDBSEALLTAXES1 = Table.Columns.Contains(StringTable.Get(1277000)) ? bllBase.String(row[StringTable.Get(1277000)], true) : "";
                insTable.CNEWBSEALLTAXES1 = Table.Columns.Contains(StringTable.Get(1277033)) ? bllBase.String(row[StringTable.Get(1277033)], true) : "";
                // String pair, read with the same guard-then-convert pattern as the other
                // C-prefixed properties.
                insTable.COLDFOTURNBROK = Table.Columns.Contains(StringTable.Get(1277066)) ? bllBase.String(row[StringTable.Get(1277066)], true) : "";
                insTable.CNEWFOTURNBROK = Table.Columns.Contains(StringTable.Get(1277095)) ? bllBase.String(row[StringTable.Get(1277095)], true) : "";
                // Numeric pair placed between string pairs. It uses the 0 default when its column
                // is absent.
                insTable.NOLDINSTITUTIONPARENT = Table.Columns.Contains(StringTable.Get(1277124)) ? bllBase.Double(row[StringTable.Get(1277124)]) : 0;
                insTable.NNEWINSTITUTIONPARENT = Table.Columns.Contains(StringTable.Get(1277167)) ? bllBase.Double(row[StringTable.Get(1277167)]) : 0;
                // A third property in the BSEALLTAXES family, ending in 2, with its own pair of
                // keys separate from the two earlier pairs.
                insTable.COLDBSEALLTAXES2 = Table.Columns.Contains(StringTable.Get(1277210)) ? bllBase.String(row[StringTable.Get(1277210)], true) : "";
                insTable.CNEWBSEALLTAXES2 = Table.Columns.Contains(StringTable.Get(1277243)) ? bllBase.String(row[StringTable.Get(1277243)], true) : "";
                // String pair. Its name is close to COLDCONTRACTBROKERAGE, but it reads different
                // keys and fills different properties.
                insTable.COLDOPTIONSCONTRACTBROKERAGE = Table.Columns.Contains(StringTable.Get(1277276)) ? bllBase.String(row[StringTable.Get(1277276)], true) : "";
                insTable.CNEWOPTIONSCONTRACTBROKERAGE = Table.Columns.Contains(StringTable.Get(1277333)) ? bllBase.String(row[StringTable.Get(1277333)], true) : "";
                // From this pair to the end, every property is numeric, read through
                // bllBase.Double and defaulted to 0 when its column is missing.
                insTable.NOLDIGNOREOFFLINEACTIVITY = Table.Columns.Contains(StringTable.Get(1277390)) ? bllBase.Double(row[StringTable.Get(1277390)]) : 0;
                insTable.NNEWIGNOREOFFLINEACTIVITY = Table.Columns.Contains(StringTable.Get(1277441)) ? bllBase.Double(row[StringTable.Get(1277441)]) : 0;
                // Numeric pair whose two columns are checked independently. One can map while the
                // other stays 0.
                insTable.NOLDNSECURUCCEXPORT = Table.Columns.Contains(StringTable.Get(1277492)) ? bllBase.Double(row[StringTable.Get(1277492)]) : 0;
                insTable.NNEWNSECURUCCEXPORT = Table.Columns.Contains(StringTable.Get(1277531)) ? bllBase.Double(row[StringTable.Get(1277531)]) : 0;
                insTable.NOLDMCXCURUCCEXPORT = Table.Columns.Contains(StringTable.Get(1277570)) ? bllBase.Double(row[StringTable.Get(1277570)]) : 0;
                insTable.NNEWMCXCURUCCEXPORT = Table.Columns.Contains(StringTable.Get(1277609)) ? bllBase.Double(row[StringTable.Get(1277609)]) : 0;
                // Numeric pair. As with the others, 0 is stored either when the cell converts to 0
                // or when the column is absent.
                insTable.NOLDNRICLIENT = Table.Columns.Contains(StringTable.Get(1277648)) ? bllBase.Double(row[StringTable.Get(1277648)]) : 0;
                insTable.NNEWNRICLIENT = Table.Columns.Contains(StringTable.Get(1277675)) ? bllBase.Double(row[StringTable.Get(1277675)]) : 0;
                insTable.NOLDICEXUCCEXPORT = Table.Columns.Contains(StringTable.Get(1277702)) ? bllBase.Double(row[StringTable.Get(1277702)]) : 0;
                insTable.NNEWICEXUCCEXPORT = Table.Columns.Contains(StringTable.Get(1277737)) ? bllBase.Double(row[StringTable.Get(1277737)]) : 0;
                // Last pair mapped. Any property added to the model later gets no value from the
                // row until a guarded line for it is added here.
                insTable.NOLDMCXSPOTUCCEXPORT = Table.Columns.Contains(StringTable.Get(1277772)) ? bllBase.Double(row[StringTable.Get(1277772)]) : 0;
                insTable.NNEWMCXSPOTUCCEXPORT = Table.Columns.Contains(StringTable.Get(1277813)) ? bllBase.Double(row[StringTable.Get(1277813)]) : 0;
                // Returns the filled object, which the caller now owns. Any model member not set
                // above keeps whatever the constructor gave it. Position stays advanced, ready for
                // the next row.
                return insTable;
            }
        }
    }
}
