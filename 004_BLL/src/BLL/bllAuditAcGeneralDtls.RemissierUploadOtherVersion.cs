/*
 * Loads audit DataSets through the data layer, sets column types on one of their tables, turns the
 * rows of an upload table into tblAuditclientremissierSC records, and saves those records. The two
 * Get methods fill the DataSet first and then call SetDataTypes. AddVal builds the record list
 * that Insert hands to the data layer, so AddVal runs before Insert. All data access goes through
 * the shared dalRef member. Tables, columns and type names are all looked up through
 * Reports.StringTable.Get by number, so each number stands for the same name wherever it appears
 * here.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
    public partial class bllAuditAcGeneralDtls:BllDisposable
    {
        /// <summary>
        /// Loads the audit upload data through the data layer and then sets column types. The
        /// DataSet goes by ref to both the data layer and SetDataTypes, so the caller should read
        /// the result from its own variable after the call, not from an earlier copy of the
        /// reference.
        /// </summary>
        public void GetAllAuditDetails(ref DataSet ds, Model.modAccountDetails mod)
        {
            // The fill must come first, because the table check below inspects what the fill
            // produced.
            this.dalRef.tblAuditAcGeneralDtls.fill.AuditUpload(ref ds, mod);
            // Types are set only when the fill returned the table keyed by 22016. Without that
            // table the DataSet comes back exactly as filled.
            if (ds.Tables.Contains(Reports.StringTable.Get(22016)))
                this.SetDataTypes(ref ds);
        }

        /// <summary>
        /// Follows the same pattern as GetAllAuditDetails but reads through getAuditAcHO. It checks
        /// for the table keyed by 22035, which is the table whose columns SetDataTypes changes.
        /// </summary>
        public void GetAuditAcGeneralDtlsHO(ref DataSet ds, Model.modAccountDetails mod)
        {
            // ds is passed by ref, so the fill may put a different DataSet into ds. The table
            // check below reads whatever ds holds once the fill returns, not the instance the
            // caller passed in.
            this.dalRef.tblAuditAcGeneralDtls.fill.getAuditAcHO(ref ds, mod);
            // If the fill did not return the 22035 table, the type step is skipped and the DataSet
            // stays as filled.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)))
                this.SetDataTypes(ref ds);
        }

        /// <summary>
        /// Saves audit records as built by AddVal. All commands are built before any is sent, and
        /// they go to the data layer in a single Execute call. The bool returned is Execute's
        /// result, passed through unchanged.
        /// </summary>
        public bool Insert(System.Collections.Generic.List<Model.tblAuditclientremissierSC> item)
        {
            // This starts empty and InsertItem adds to it through the ref parameter, so it holds
            // nothing until that call returns.
            var commands = new System.Collections.Generic.List<System.Data.SqlClient.SqlCommand>();
            // InsertItem only adds commands to the list and sends nothing. The item list goes
            // through unchecked, so an empty list still reaches Execute with whatever InsertItem
            // added for it.
            this.dalRef.tblAuditclientremissierSC.insert.InsertItem(ref commands, item);

            // The whole list goes to Execute in one call, after every command has been built. A
            // failure while building in InsertItem therefore stops the method before any command
            // reaches Execute.
            var result = this.dalRef.Execute(commands);
            
            // Neither call is wrapped in try/catch. An exception from InsertItem or Execute
            // reaches the caller as an exception and is not turned into false.
            return result;
        }

        /// <summary>
        /// Turns each row of the table keyed by 22034 into one tblAuditclientremissierSC record,
        /// keeping row order. Every old/new pair is followed by an NVALCONVERTER flag: 0 when the
        /// two values are equal, 1 when they differ.
        /// </summary>
        public List<tblAuditclientremissierSC> AddVal(DataSet ds)
        {
            // A null set, a missing table and a table with zero rows all return an empty list,
            // never null. Callers can pass the result straight to Insert without a null check.
            if (ds == null || !ds.Tables.Contains(Reports.StringTable.Get(22034)) || ds.Tables[Reports.StringTable.Get(22034)].Rows.Count == 0)
                return new System.Collections.Generic.List<Model.tblAuditclientremissierSC>();

            // Every column lookup below goes through this one table reference.
            var sourceTable = ds.Tables[Reports.StringTable.Get(22034)];
            // Each value field checks Columns.Contains first. When the column is absent, a text
            // field falls back to "" and a numeric field to 0, so a partial schema still yields
            // records for those fields.
            return sourceTable.AsEnumerable().Select(dr => new Model.tblAuditclientremissierSC
            {
                CCLIENTCODE = sourceTable.Columns.Contains(Reports.StringTable.Get(31232)) ? bllBase.String(dr[Reports.StringTable.Get(31232)], true) : "",
                CCLIENTNAME = sourceTable.Columns.Contains(Reports.StringTable.Get(31255)) ? bllBase.String(dr[Reports.StringTable.Get(31255)], true) : "",
                CINTERNALCODE = sourceTable.Columns.Contains(Reports.StringTable.Get(480437)) ? bllBase.String(dr[Reports.StringTable.Get(480437)], true) : "",
                COLDSUBBROKERCODE_LEVEL1 = sourceTable.Columns.Contains(Reports.StringTable.Get(1284512)) ? bllBase.String(dr[Reports.StringTable.Get(1284512)], true) : "",
                CNEWSUBBROKERCODE_LEVEL1 = sourceTable.Columns.Contains(Reports.StringTable.Get(1284561)) ? bllBase.String(dr[Reports.StringTable.Get(1284561)], true) : "",
                NVALCONVERTER1 = ((sourceTable.Columns.Contains(Reports.StringTable.Get(1284512)) ? bllBase.String(dr[Reports.StringTable.Get(1284512)], true) : "") ?? Reports.StringTable.Get(8730)) == ((sourceTable.Columns.Contains(Reports.StringTable.Get(1284561)) ? bllBase.String(dr[Reports.StringTable.Get(1284561)], true) : "") ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                NOLDJOBRATE_LEVEL1 = sourceTable.Columns.Contains(Reports.StringTable.Get(1284610)) ? bllBase.Double(dr[Reports.StringTable.Get(1284610)]) : 0,
                NNEWJOBRATE_LEVEL1 = sourceTable.Columns.Contains(Reports.StringTable.Get(1284647)) ? bllBase.Double(dr[Reports.StringTable.Get(1284647)]) : 0,
                NVALCONVERTER2 = (sourceTable.Columns.Contains(Reports.StringTable.Get(1284610)) ? bllBase.Double(dr[Reports.StringTable.Get(1284610)]) : 0) == (sourceTable.Columns.Contains(Reports.StringTable.Get(1284647)) ? bllBase.Double(dr[Reports.StringTable.Get(1284647)]) : 0) ? 0 : 1,
                COLDJOBRATETYPE_LEVEL1 = sourceTable.Columns.Contains(Reports.StringTable.Get(1284684)) ? bllBase.String(dr[Reports.StringTable.Get(1284684)], true) : "",
                CNEWJOBRATETYPE_LEVEL1 = sourceTable.Columns.Contains(Reports.StringTable.Get(1284729)) ? bllBase.String(dr[Reports.StringTable.Get(1284729)], true) : "",
                NVALCONVERTER3 = ((sourceTable.Columns.Contains(Reports.StringTable.Get(1284684)) ? bllBase.String(dr[Reports.StringTable.Get(1284684)], true) : "") ?? Reports.StringTable.Get(8730)) == ((sourceTable.Columns.Contains(Reports.StringTable.Get(1284729)) ? bllBase.String(dr[Reports.StringTable.Get(1284729)], true) : "") ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                NOLDDELRATE_LEVEL1 = sourceTable.Columns.Contains(Reports.StringTable.Get(1284774)) ? bllBase.Double(dr[Reports.StringTable.Get(1284774)]) : 0,
                NNEWDELRATE_LEVEL1 = sourceTable.Columns.Contains(Reports.StringTable.Get(1284811)) ? bllBase.Double(dr[Reports.StringTable.Get(1284811)]) : 0,
                NVALCONVERTER4 = (sourceTable.Columns.Contains(Reports.StringTable.Get(1284774)) ? bllBase.Double(dr[Reports.StringTable.Get(1284774)]) : 0) == (sourceTable.Columns.Contains(Reports.StringTable.Get(1284811)) ? bllBase.Double(dr[Reports.StringTable.Get(1284811)]) : 0) ? 0 : 1,
                COLDDELRATETYPE_LEVEL1 = sourceTable.Columns.Contains(Reports.StringTable.Get(1284848)) ? bllBase.String(dr[Reports.StringTable.Get(1284848)], true) : "",
                CNEWDELRATETYPE_LEVEL1 = sourceTable.Columns.Contains(Reports.StringTable.Get(1284893)) ? bllBase.String(dr[Reports.StringTable.Get(1284893)], true) : "",
                NVALCONVERTER5 = ((sourceTable.Columns.Contains(Reports.StringTable.Get(1284848)) ? bllBase.String(dr[Reports.StringTable.Get(1284848)], true) : "") ?? Reports.StringTable.Get(8730)) == ((sourceTable.Columns.Contains(Reports.StringTable.Get(1284893)) ? bllBase.String(dr[Reports.StringTable.Get(1284893)], true) : "") ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                NOLDFUTURESRATE_LEVEL1 = sourceTable.Columns.Contains(Reports.StringTable.Get(1284938)) ? bllBase.Double(dr[Reports.StringTable.Get(1284938)]) : 0,
                NNEWFUTURESRATE_LEVEL1 = sourceTable.Columns.Contains(Reports.StringTable.Get(1284983)) ? bllBase.Double(dr[Reports.StringTable.Get(1284983)]) : 0,
                NVALCONVERTER6 = (sourceTable.Columns.Contains(Reports.StringTable.Get(1284938)) ? bllBase.Double(dr[Reports.StringTable.Get(1284938)]) : 0) == (sourceTable.Columns.Contains(Reports.StringTable.Get(1284983)) ? bllBase.Double(dr[Reports.StringTable.Get(1284983)]) : 0) ? 0 : 1,
                COLDFUTURESTYPE_LEVEL1 = sourceTable.Columns.Contains(Reports.StringTable.Get(1285028)) ? bllBase.String(dr[Reports.StringTable.Get(1285028)], true) : "",
                CNEWFUTURESTYPE_LEVEL1 = sourceTable.Columns.Contains(Reports.StringTable.Get(1285073)) ? bllBase.String(dr[Reports.StringTable.Get(1285073)], true) : "",
                NVALCONVERTER7 = ((sourceTable.Columns.Contains(Reports.StringTable.Get(1285028)) ? bllBase.String(dr[Reports.StringTable.Get(1285028)], true) : "") ?? Reports.StringTable.Get(8730)) == ((sourceTable.Columns.Contains(Reports.StringTable.Get(1285073)) ? bllBase.String(dr[Reports.StringTable.Get(1285073)], true) : "") ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                NOLDOPTIONRATE_LEVEL1 = sourceTable.Columns.Contains(Reports.StringTable.Get(1285118)) ? bllBase.Double(dr[Reports.StringTable.Get(1285118)]) : 0,
                NNEWOPTIONRATE_LEVEL1 = sourceTable.Columns.Contains(Reports.StringTable.Get(1285161)) ? bllBase.Double(dr[Reports.StringTable.Get(1285161)]) : 0,
                NVALCONVERTER8 = (sourceTable.Columns.Contains(Reports.StringTable.Get(1285118)) ? bllBase.Double(dr[Reports.StringTable.Get(1285118)]) : 0) == (sourceTable.Columns.Contains(Reports.StringTable.Get(1285161)) ? bllBase.Double(dr[Reports.StringTable.Get(1285161)]) : 0) ? 0 : 1,
                COLDOPTIONTYPE_LEVEL1 = sourceTable.Columns.Contains(Reports.StringTable.Get(1285204)) ? bllBase.String(dr[Reports.StringTable.Get(1285204)], true) : "",
                CNEWOPTIONTYPE_LEVEL1 = sourceTable.Columns.Contains(Reports.StringTable.Get(1285247)) ? bllBase.String(dr[Reports.StringTable.Get(1285247)], true) : "",
                NVALCONVERTER9 = ((sourceTable.Columns.Contains(Reports.StringTable.Get(1285204)) ? bllBase.String(dr[Reports.StringTable.Get(1285204)], true) : "") ?? Reports.StringTable.Get(8730)) == ((sourceTable.Columns.Contains(Reports.StringTable.Get(1285247)) ? bllBase.String(dr[Reports.StringTable.Get(1285247)], true) : "") ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                COLDSUBBROKERCODE_LEVEL2 = sourceTable.Columns.Contains(Reports.StringTable.Get(1285290)) ? bllBase.String(dr[Reports.StringTable.Get(1285290)], true) : "",
                CNEWSUBBROKERCODE_LEVEL2 = sourceTable.Columns.Contains(Reports.StringTable.Get(1285339)) ? bllBase.String(dr[Reports.StringTable.Get(1285339)], true) : "",
                NVALCONVERTER10 = ((sourceTable.Columns.Contains(Reports.StringTable.Get(1285290)) ? bllBase.String(dr[Reports.StringTable.Get(1285290)], true) : "") ?? Reports.StringTable.Get(8730)) == ((sourceTable.Columns.Contains(Reports.StringTable.Get(1285339)) ? bllBase.String(dr[Reports.StringTable.Get(1285339)], true) : "") ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                NOLDJOBRATE_LEVEL2 = sourceTable.Columns.Contains(Reports.StringTable.Get(1285388)) ? bllBase.Double(dr[Reports.StringTable.Get(1285388)]) : 0,
                NNEWJOBRATE_LEVEL2 = sourceTable.Columns.Contains(Reports.StringTable.Get(1285425)) ? bllBase.Double(dr[Reports.StringTable.Get(1285425)]) : 0,
                NVALCONVERTER11 = (sourceTable.Columns.Contains(Reports.StringTable.Get(1285388)) ? bllBase.Double(dr[Reports.StringTable.Get(1285388)]) : 0) == (sourceTable.Columns.Contains(Reports.StringTable.Get(1285425)) ? bllBase.Double(dr[Reports.StringTable.Get(1285425)]) : 0) ? 0 : 1,
                COLDJOBRATETYPE_LEVEL2 = sourceTable.Columns.Contains(Reports.StringTable.Get(1285462)) ? bllBase.String(dr[Reports.StringTable.Get(1285462)], true) : "",
                CNEWJOBRATETYPE_LEVEL2 = sourceTable.Columns.Contains(Reports.StringTable.Get(1285507)) ? bllBase.String(dr[Reports.StringTable.Get(1285507)], true) : "",
                NVALCONVERTER12 = ((sourceTable.Columns.Contains(Reports.StringTable.Get(1285462)) ? bllBase.String(dr[Reports.StringTable.Get(1285462)], true) : "") ?? Reports.StringTable.Get(8730)) == ((sourceTable.Columns.Contains(Reports.StringTable.Get(1285507)) ? bllBase.String(dr[Reports.StringTable.Get(1285507)], true) : "") ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                NOLDDELRATE_LEVEL2 = sourceTable.Columns.Contains(Reports.StringTable.Get(1285552)) ? bllBase.Double(dr[Reports.StringTable.Get(1285552)]) : 0,
                NNEWDELRATE_LEVEL2 = sourceTable.Columns.Contains(Reports.StringTable.Get(1285589)) ? bllBase.Double(dr[Reports.StringTable.Get(1285589)]) : 0,
                NVALCONVERTER13 = (sourceTable.Columns.Contains(Reports.StringTable.Get(1285552)) ? bllBase.Double(dr[Reports.StringTable.Get(1285552)]) : 0) == (sourceTable.Columns.Contains(Reports.StringTable.Get(1285589)) ? bllBase.Double(dr[Reports.StringTable.Get(1285589)]) : 0) ? 0 : 1,
                COLDDELTYPE_LEVEL2 = sourceTable.Columns.Contains(Reports.StringTable.Get(1285626)) ? bllBase.String(dr[Reports.StringTable.Get(1285626)], true) : "",
                CNEWDELTYPE_LEVEL2 = sourceTable.Columns.Contains(Reports.StringTable.Get(1285663)) ? bllBase.String(dr[Reports.StringTable.Get(1285663)], true) : "",
                NVALCONVERTER14 = ((sourceTable.Columns.Contains(Reports.StringTable.Get(1285626)) ? bllBase.String(dr[Reports.StringTable.Get(1285626)], true) : "") ?? Reports.StringTable.Get(8730)) == ((sourceTable.Columns.Contains(Reports.StringTable.Get(1285663)) ? bllBase.String(dr[Reports.StringTable.Get(1285663)], true) : "") ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                NOLDFUTURESRATE_LEVEL2 = sourceTable.Columns.Contains(Reports.StringTable.Get(1285700)) ? bllBase.Double(dr[Reports.StringTable.Get(1285700)]) : 0,
                NNEWFUTURESRATE_LEVEL2 = sourceTable.Columns.Contains(Reports.StringTable.Get(1285745)) ? bllBase.Double(dr[Reports.StringTable.Get(1285745)]) : 0,
                NVALCONVERTER15 = (sourceTable.Columns.Contains(Reports.StringTable.Get(1285700)) ? bllBase.Double(dr[Reports.StringTable.Get(1285700)]) : 0) == (sourceTable.Columns.Contains(Reports.StringTable.Get(1285745)) ? bllBase.Double(dr[Reports.StringTable.Get(1285745)]) : 0) ? 0 : 1,
                COLDFUTURESTYPE_LEVEL2 = sourceTable.Columns.Contains(Reports.StringTable.Get(1285790)) ? bllBase.String(dr[Reports.StringTable.Get(1285790)], true) : "",
                CNEWFUTURESTYPE_LEVEL2 = sourceTable.Columns.Contains(Reports.StringTable.Get(1285835)) ? bllBase.String(dr[Reports.StringTable.Get(1285835)], true) : "",
                NVALCONVERTER16 = ((sourceTable.Columns.Contains(Reports.StringTable.Get(1285790)) ? bllBase.String(dr[Reports.StringTable.Get(1285790)], true) : "") ?? Reports.StringTable.Get(8730)) == ((sourceTable.Columns.Contains(Reports.StringTable.Get(1285835)) ? bllBase.String(dr[Reports.StringTable.Get(1285835)], true) : "") ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                NOLDOPTIONRATE_LEVEL2 = sourceTable.Columns.Contains(Reports.StringTable.Get(1285880)) ? bllBase.Double(dr[Reports.StringTable.Get(1285880)]) : 0,
                NNEWOPTIONRATE_LEVEL2 = sourceTable.Columns.Contains(Reports.StringTable.Get(1285923)) ? bllBase.Double(dr[Reports.StringTable.Get(1285923)]) : 0,
                NVALCONVERTER17 = (sourceTable.Columns.Contains(Reports.StringTable.Get(1285880)) ? bllBase.Double(dr[Reports.StringTable.Get(1285880)]) : 0) == (sourceTable.Columns.Contains(Reports.StringTable.Get(1285923)) ? bllBase.Double(dr[Reports.StringTable.Get(1285923)]) : 0) ? 0 : 1,
                COLDOPTIONTYPE_LEVEL2 = sourceTable.Columns.Contains(Reports.StringTable.Get(1285966)) ? bllBase.String(dr[Reports.StringTable.Get(1285966)], true) : "",
                CNEWOPTIONTYPE_LEVEL2 = sourceTable.Columns.Contains(Reports.StringTable.Get(1286009)) ? bllBase.String(dr[Reports.StringTable.Get(1286009)], true) : "",
                NVALCONVERTER18 = ((sourceTable.Columns.Contains(Reports.StringTable.Get(1285966)) ? bllBase.String(dr[Reports.StringTable.Get(1285966)], true) : "") ?? Reports.StringTable.Get(8730)) == ((sourceTable.Columns.Contains(Reports.StringTable.Get(1286009)) ? bllBase.String(dr[Reports.StringTable.Get(1286009)], true) : "") ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                COLDSUBBROKERCODE_LEVEL3 = sourceTable.Columns.Contains(Reports.StringTable.Get(1286052)) ? bllBase.String(dr[Reports.StringTable.Get(1286052)], true) : "",
                CNEWSUBBROKERCODE_LEVEL3 = sourceTable.Columns.Contains(Reports.StringTable.Get(1286101)) ? bllBase.String(dr[Reports.StringTable.Get(1286101)], true) : "",
                NVALCONVERTER19 = ((sourceTable.Columns.Contains(Reports.StringTable.Get(1286052)) ? bllBase.String(dr[Reports.StringTable.Get(1286052)], true) : "") ?? Reports.StringTable.Get(8730)) == ((sourceTable.Columns.Contains(Reports.StringTable.Get(1286101)) ? bllBase.String(dr[Reports.StringTable.Get(1286101)], true) : "") ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                NOLDJOBRATE_LEVEL3 = sourceTable.Columns.Contains(Reports.StringTable.Get(1286150)) ? bllBase.Double(dr[Reports.StringTable.Get(1286150)]) : 0,
                NNEWJOBRATE_LEVEL3 = sourceTable.Columns.Contains(Reports.StringTable.Get(1286187)) ? bllBase.Double(dr[Reports.StringTable.Get(1286187)]) : 0,
                NVALCONVERTER20 = (sourceTable.Columns.Contains(Reports.StringTable.Get(1286150)) ? bllBase.Double(dr[Reports.StringTable.Get(1286150)]) : 0) == (sourceTable.Columns.Contains(Reports.StringTable.Get(1286187)) ? bllBase.Double(dr[Reports.StringTable.Get(1286187)]) : 0) ? 0 : 1,
                COLDJOBRATETYPE_LEVEL3 = sourceTable.Columns.Contains(Reports.StringTable.Get(1286224)) ? bllBase.String(dr[Reports.StringTable.Get(1286224)], true) : "",
                CNEWJOBRATETYPE_LEVEL3 = sourceTable.Columns.Contains(Reports.StringTable.Get(1286269)) ? bllBase.String(dr[Reports.StringTable.Get(1286269)], true) : "",
                NVALCONVERTER21 = ((sourceTable.Columns.Contains(Reports.StringTable.Get(1286224)) ? bllBase.String(dr[Reports.StringTable.Get(1286224)], true) : "") ?? Reports.StringTable.Get(8730)) == ((sourceTable.Columns.Contains(Reports.StringTable.Get(1286269)) ? bllBase.String(dr[Reports.StringTable.Get(1286269)], true) : "") ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                NOLDDELRATE_LEVEL3 = sourceTable.Columns.Contains(Reports.StringTable.Get(1286314)) ? bllBase.Double(dr[Reports.StringTable.Get(1286314)]) : 0,
                NNEWDELRATE_LEVEL3 = sourceTable.Columns.Contains(Reports.StringTable.Get(1286351)) ? bllBase.Double(dr[Reports.StringTable.Get(1286351)]) : 0,
                NVALCONVERTER22 = (sourceTable.Columns.Contains(Reports.StringTable.Get(1286314)) ? bllBase.Double(dr[Reports.StringTable.Get(1286314)]) : 0) == (sourceTable.Columns.Contains(Reports.StringTable.Get(1286351)) ? bllBase.Double(dr[Reports.StringTable.Get(1286351)]) : 0) ? 0 : 1,
                COLDDELTYPE_LEVEL3 = sourceTable.Columns.Contains(Reports.StringTable.Get(1286388)) ? bllBase.String(dr[Reports.StringTable.Get(1286388)], true) : "",
                CNEWDELTYPE_LEVEL3 = sourceTable.Columns.Contains(Reports.StringTable.Get(1286425)) ? bllBase.String(dr[Reports.StringTable.Get(1286425)], true) : "",
                NVALCONVERTER23 = ((sourceTable.Columns.Contains(Reports.StringTable.Get(1286388)) ? bllBase.String(dr[Reports.StringTable.Get(1286388)], true) : "") ?? Reports.StringTable.Get(8730)) == ((sourceTable.Columns.Contains(Reports.StringTable.Get(1286425)) ? bllBase.String(dr[Reports.StringTable.Get(1286425)], true) : "") ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                NOLDFUTURESRATE_LEVEL3 = sourceTable.Columns.Contains(Reports.StringTable.Get(1286462)) ? bllBase.Double(dr[Reports.StringTable.Get(1286462)]) : 0,
                NNEWFUTURESRATE_LEVEL3 = sourceTable.Columns.Contains(Reports.StringTable.Get(1286507)) ? bllBase.Double(dr[Reports.StringTable.Get(1286507)]) : 0,
                NVALCONVERTER24 = (sourceTable.Columns.Contains(Reports.StringTable.Get(1286462)) ? bllBase.Double(dr[Reports.StringTable.Get(1286462)]) : 0) == (sourceTable.Columns.Contains(Reports.StringTable.Get(1286507)) ? bllBase.Double(dr[Reports.StringTable.Get(1286507)]) : 0) ? 0 : 1,
                COLDFUTURESTYPE_LEVEL3 = sourceTable.Columns.Contains(Reports.StringTable.Get(1286552)) ? bllBase.String(dr[Reports.StringTable.Get(1286552)], true) : "",
                CNEWFUTURESTYPE_LEVEL3 = sourceTable.Columns.Contains(Reports.StringTable.Get(1286597)) ? bllBase.String(dr[Reports.StringTable.Get(1286597)], true) : "",
                NVALCONVERTER25 = ((sourceTable.Columns.Contains(Reports.StringTable.Get(1286552)) ? bllBase.String(dr[Reports.StringTable.Get(1286552)], true) : "") ?? Reports.StringTable.Get(8730)) == ((sourceTable.Columns.Contains(Reports.StringTable.Get(1286597)) ? bllBase.String(dr[Reports.StringTable.Get(1286597)], true) : "") ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                NOLDOPTIONRATE_LEVEL3 = sourceTable.Columns.Contains(Reports.StringTable.Get(1286642)) ? bllBase.Double(dr[Reports.StringTable.Get(1286642)]) : 0,
                NNEWOPTIONRATE_LEVEL3 = sourceTable.Columns.Contains(Reports.StringTable.Get(1286685)) ? bllBase.Double(dr[Reports.StringTable.Get(1286685)]) : 0,
                NVALCONVERTER26 = (sourceTable.Columns.Contains(Reports.StringTable.Get(1286642)) ? bllBase.Double(dr[Reports.StringTable.Get(1286642)]) : 0) == (sourceTable.Columns.Contains(Reports.StringTable.Get(1286685)) ? bllBase.Double(dr[Reports.StringTable.Get(1286685)]) : 0) ? 0 : 1,
                COLDOPTIONTYPE_LEVEL3 = sourceTable.Columns.Contains(Reports.StringTable.Get(1286728)) ? bllBase.String(dr[Reports.StringTable.Get(1286728)], true) : "",
                CNEWOPTIONTYPE_LEVEL3 = sourceTable.Columns.Contains(Reports.StringTable.Get(1286771)) ? bllBase.String(dr[Reports.StringTable.Get(1286771)], true) : "",
                NVALCONVERTER27 = ((sourceTable.Columns.Contains(Reports.StringTable.Get(1286728)) ? bllBase.String(dr[Reports.StringTable.Get(1286728)], true) : "") ?? Reports.StringTable.Get(8730)) == ((sourceTable.Columns.Contains(Reports.StringTable.Get(1286771)) ? bllBase.String(dr[Reports.StringTable.Get(1286771)], true) : "") ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                COLDSUBBROKERCODE_LEVEL4 = sourceTable.Columns.Contains(Reports.StringTable.Get(1286814)) ? bllBase.String(dr[Reports.StringTable.Get(1286814)], true) : "",
                CNEWSUBBROKERCODE_LEVEL4 = sourceTable.Columns.Contains(Reports.StringTable.Get(1286863)) ? bllBase.String(dr[Reports.StringTable.Get(1286863)], true) : "",
                NVALCONVERTER28 = ((sourceTable.Columns.Contains(Reports.StringTable.Get(1286814)) ? bllBase.String(dr[Reports.StringTable.Get(1286814)], true) : "") ?? Reports.StringTable.Get(8730)) == ((sourceTable.Columns.Contains(Reports.StringTable.Get(1286863)) ? bllBase.String(dr[Reports.StringTable.Get(1286863)], true) : "") ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                NOLDJOBRATE_LEVEL4 = sourceTable.Columns.Contains(Reports.StringTable.Get(1286912)) ? bllBase.Double(dr[Reports.StringTable.Get(1286912)]) : 0,
                NNEWJOBRATE_LEVEL4 = sourceTable.Columns.Contains(Reports.StringTable.Get(1286949)) ? bllBase.Double(dr[Reports.StringTable.Get(1286949)]) : 0,
                NVALCONVERTER29 = (sourceTable.Columns.Contains(Reports.StringTable.Get(1286912)) ? bllBase.Double(dr[Reports.StringTable.Get(1286912)]) : 0) == (sourceTable.Columns.Contains(Reports.StringTable.Get(1286949)) ? bllBase.Double(dr[Reports.StringTable.Get(1286949)]) : 0) ? 0 : 1,
                COLDJOBRATETYPE_LEVEL4 = sourceTable.Columns.Contains(Reports.StringTable.Get(1286986)) ? bllBase.String(dr[Reports.StringTable.Get(1286986)], true) : "",
                CNEWJOBRATETYPE_LEVEL4 = sourceTable.Columns.Contains(Reports.StringTable.Get(1287031)) ? bllBase.String(dr[Reports.StringTable.Get(1287031)], true) : "",
                NVALCONVERTER30 = ((sourceTable.Columns.Contains(Reports.StringTable.Get(1286986)) ? bllBase.String(dr[Reports.StringTable.Get(1286986)], true) : "") ?? Reports.StringTable.Get(8730)) == ((sourceTable.Columns.Contains(Reports.StringTable.Get(1287031)) ? bllBase.String(dr[Reports.StringTable.Get(1287031)], true) : "") ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                NOLDDELRATE_LEVEL4 = sourceTable.Columns.Contains(Reports.StringTable.Get(1287076)) ? bllBase.Double(dr[Reports.StringTable.Get(1287076)]) : 0,
                NNEWDELRATE_LEVEL4 = sourceTable.Columns.Contains(Reports.StringTable.Get(1287113)) ? bllBase.Double(dr[Reports.StringTable.Get(1287113)]) : 0,
                NVALCONVERTER31 = (sourceTable.Columns.Contains(Reports.StringTable.Get(1287076)) ? bllBase.Double(dr[Reports.StringTable.Get(1287076)]) : 0) == (sourceTable.Columns.Contains(Reports.StringTable.Get(1287113)) ? bllBase.Double(dr[Reports.StringTable.Get(1287113)]) : 0) ? 0 : 1,
                COLDDELTYPE_LEVEL4 = sourceTable.Columns.Contains(Reports.StringTable.Get(1287150)) ? bllBase.String(dr[Reports.StringTable.Get(1287150)], true) : "",
                CNEWDELTYPE_LEVEL4 = sourceTable.Columns.Contains(Reports.StringTable.Get(1287187)) ? bllBase.String(dr[Reports.StringTable.Get(1287187)], true) : "",
                NVALCONVERTER32 = ((sourceTable.Columns.Contains(Reports.StringTable.Get(1287150)) ? bllBase.String(dr[Reports.StringTable.Get(1287150)], true) : "") ?? Reports.StringTable.Get(8730)) == ((sourceTable.Columns.Contains(Reports.StringTable.Get(1287187)) ? bllBase.String(dr[Reports.StringTable.Get(1287187)], true) : "") ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                NOLDFUTURESRATE_LEVEL4 = sourceTable.Columns.Contains(Reports.StringTable.Get(1287224)) ? bllBase.Double(dr[Reports.StringTable.Get(1287224)]) : 0,
                NNEWFUTURESRATE_LEVEL4 = sourceTable.Columns.Contains(Reports.StringTable.Get(1287269)) ? bllBase.Double(dr[Reports.StringTable.Get(1287269)]) : 0,
                NVALCONVERTER33 = (sourceTable.Columns.Contains(Reports.StringTable.Get(1287224)) ? bllBase.Double(dr[Reports.StringTable.Get(1287224)]) : 0) == (sourceTable.Columns.Contains(Reports.StringTable.Get(1287269)) ? bllBase.Double(dr[Reports.StringTable.Get(1287269)]) : 0) ? 0 : 1,
                COLDFUTURESTYPE_LEVEL4 = sourceTable.Columns.Contains(Reports.StringTable.Get(1287314)) ? bllBase.String(dr[Reports.StringTable.Get(1287314)], true) : "",
                CNEWFUTURESTYPE_LEVEL4 = sourceTable.Columns.Contains(Reports.StringTable.Get(1287359)) ? bllBase.String(dr[Reports.StringTable.Get(1287359)], true) : "",
                NVALCONVERTER34 = ((sourceTable.Columns.Contains(Reports.StringTable.Get(1287314)) ? bllBase.String(dr[Reports.StringTable.Get(1287314)], true) : "") ?? Reports.StringTable.Get(8730)) == ((sourceTable.Columns.Contains(Reports.StringTable.Get(1287359)) ? bllBase.String(dr[Reports.StringTable.Get(1287359)], true) : "") ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                NOLDOPTIONRATE_LEVEL4 = sourceTable.Columns.Contains(Reports.StringTable.Get(1287404)) ? bllBase.Double(dr[Reports.StringTable.Get(1287404)]) : 0,
                NNEWOPTIONRATE_LEVEL4 = sourceTable.Columns.Contains(Reports.StringTable.Get(1287447)) ? bllBase.Double(dr[Reports.StringTable.Get(1287447)]) : 0,
                NVALCONVERTER35 = (sourceTable.Columns.Contains(Reports.StringTable.Get(1287404)) ? bllBase.Double(dr[Reports.StringTable.Get(1287404)]) : 0) == (sourceTable.Columns.Contains(Reports.StringTable.Get(1287447)) ? bllBase.Double(dr[Reports.StringTable.Get(1287447)]) : 0) ? 0 : 1,
                COLDOPTIONTYPE_LEVEL4 = sourceTable.Columns.Contains(Reports.StringTable.Get(1287490)) ? bllBase.String(dr[Reports.StringTable.Get(1287490)], true) : "",
                CNEWOPTIONTYPE_LEVEL4 = sourceTable.Columns.Contains(Reports.StringTable.Get(1287533)) ? bllBase.String(dr[Reports.StringTable.Get(1287533)], true) : "",
                NVALCONVERTER36 = ((sourceTable.Columns.Contains(Reports.StringTable.Get(1287490)) ? bllBase.String(dr[Reports.StringTable.Get(1287490)], true) : "") ?? Reports.StringTable.Get(8730)) == ((sourceTable.Columns.Contains(Reports.StringTable.Get(1287533)) ? bllBase.String(dr[Reports.StringTable.Get(1287533)], true) : "") ?? Reports.StringTable.Get(8730)) ? 0 : 1,
                NOLDORDERPASSON = sourceTable.Columns.Contains(Reports.StringTable.Get(1287576)) ? bllBase.Double(dr[Reports.StringTable.Get(1287576)]) : 0,
                NNEWORDERPASSON = sourceTable.Columns.Contains(Reports.StringTable.Get(1287607)) ? bllBase.Double(dr[Reports.StringTable.Get(1287607)]) : 0,
                NVALCONVERTER37 = (sourceTable.Columns.Contains(Reports.StringTable.Get(1287576)) ? bllBase.Double(dr[Reports.StringTable.Get(1287576)]) : 0) == (sourceTable.Columns.Contains(Reports.StringTable.Get(1287607)) ? bllBase.Double(dr[Reports.StringTable.Get(1287607)]) : 0) ? 0 : 1,
                NOLDORDERPASSON1 = sourceTable.Columns.Contains(Reports.StringTable.Get(1287638)) ? bllBase.Double(dr[Reports.StringTable.Get(1287638)]) : 0,
                NNEWORDERPASSON1 = sourceTable.Columns.Contains(Reports.StringTable.Get(1287671)) ? bllBase.Double(dr[Reports.StringTable.Get(1287671)]) : 0,
                NVALCONVERTER38 = (sourceTable.Columns.Contains(Reports.StringTable.Get(1287638)) ? bllBase.Double(dr[Reports.StringTable.Get(1287638)]) : 0) == (sourceTable.Columns.Contains(Reports.StringTable.Get(1287671)) ? bllBase.Double(dr[Reports.StringTable.Get(1287671)]) : 0) ? 0 : 1,
                NOLDORDERPASSON2 = sourceTable.Columns.Contains(Reports.StringTable.Get(1287704)) ? bllBase.Double(dr[Reports.StringTable.Get(1287704)]) : 0,
                NNEWORDERPASSON2 = sourceTable.Columns.Contains(Reports.StringTable.Get(1287737)) ? bllBase.Double(dr[Reports.StringTable.Get(1287737)]) : 0,
                NVALCONVERTER39 = (sourceTable.Columns.Contains(Reports.StringTable.Get(1287704)) ? bllBase.Double(dr[Reports.StringTable.Get(1287704)]) : 0) == (sourceTable.Columns.Contains(Reports.StringTable.Get(1287737)) ? bllBase.Double(dr[Reports.StringTable.Get(1287737)]) : 0) ? 0 : 1,
                NOLDORDERPASSON3 = sourceTable.Columns.Contains(Reports.StringTable.Get(1287770)) ? bllBase.Double(dr[Reports.StringTable.Get(1287770)]) : 0,
                NNEWORDERPASSON3 = sourceTable.Columns.Contains(Reports.StringTable.Get(1287803)) ? bllBase.Double(dr[Reports.StringTable.Get(1287803)]) : 0,
                NVALCONVERTER40 = (sourceTable.Columns.Contains(Reports.StringTable.Get(1287770)) ? bllBase.Double(dr[Reports.StringTable.Get(1287770)]) : 0) == (sourceTable.Columns.Contains(Reports.StringTable.Get(1287803)) ? bllBase.Double(dr[Reports.StringTable.Get(1287803)]) : 0) ? 0 : 1,
                CMODULE = sourceTable.Columns.Contains(Reports.StringTable.Get(1030572)) ? bllBase.String(dr[Reports.StringTable.Get(1030572)], true) : "",
                CINTERNALACTION = sourceTable.Columns.Contains(Reports.StringTable.Get(1030587)) ? bllBase.String(dr[Reports.StringTable.Get(1030587)], true) : "",
                CMACHINEIP = sourceTable.Columns.Contains(Reports.StringTable.Get(806934)) ? bllBase.String(dr[Reports.StringTable.Get(806934)], true) : "",
                DMODDATE = sourceTable.Columns.Contains(Reports.StringTable.Get(1028597)) ? bllBase.DateTime(dr[Reports.StringTable.Get(1028597)]) : bllBase.DateTime(DBNull.Value),
                CMODIFIEDBY = sourceTable.Columns.Contains(Reports.StringTable.Get(948891)) ? bllBase.String(dr[Reports.StringTable.Get(948891)], true) : ""
            }).ToList();
        }
        /// <summary>
        /// Sets column types on the table keyed by 22035 so they match how AddVal reads each
        /// column. Columns AddVal reads with bllBase.String get the type keyed by 885203, columns
        /// read with bllBase.Double get 2785, and the modification date column gets 948913.
        /// Existing columns are changed in place, and none are added or removed.
        /// </summary>
        public void SetDataTypes(ref DataSet ds)
        {
            // && binds tighter than ||, so this returns when ds is null or when neither table is
            // present. A set that holds only the 22016 table gets past this check.
            if (ds == null || !ds.Tables.Contains(Reports.StringTable.Get(22035)) && !ds.Tables.Contains(Reports.StringTable.Get(22016)))
                return;

            // Each step repeats the 22035 table check because the guard above lets through a set
            // without that table. The per-column check lets a table with only some of these
            // columns through, and any column not listed keeps the type the fill gave it.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(31232)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(31232)].DataType = System.Type.GetType(Reports.StringTable.Get(885203));

            // The client name column feeds CCLIENTNAME, which AddVal copies straight across with
            // no old/new comparison. Its type has no effect on any NVALCONVERTER flag. Each of
            // these steps touches a different column, so their order does not change the result.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(31255)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(31255)].DataType = System.Type.GetType(Reports.StringTable.Get(885203));

            // The internal code column feeds CINTERNALCODE, again a plain copy with no paired
            // flag. When AddVal's source table lacks this column, every record gets "" for that
            // field.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(480437)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(480437)].DataType = System.Type.GetType(Reports.StringTable.Get(885203));

            // Level 1 starts here. Each old column comes just before its new column, in the same
            // pair order as the AddVal fields.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1284512)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1284512)].DataType = System.Type.GetType(Reports.StringTable.Get(885203));

            // This column feeds CNEWSUBBROKERCODE_LEVEL1, and AddVal compares it with the old code
            // above to set NVALCONVERTER1. String == is ordinal and case-sensitive, so if
            // bllBase.String returns "ab" on one side and "AB" on the other, the flag is 1.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1284561)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1284561)].DataType = System.Type.GetType(Reports.StringTable.Get(885203));

            // Rate columns take the 2785 type to match their bllBase.Double reads. The code and
            // type columns around them stay on 885203.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1284610)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1284610)].DataType = System.Type.GetType(Reports.StringTable.Get(2785));

            // This column feeds NNEWJOBRATE_LEVEL1, and AddVal compares it with NOLDJOBRATE_LEVEL1
            // for NVALCONVERTER2. The doubles are compared exactly with ==. Old 0.5 and new 0.5
            // give 0, and old 0.5 and new 0.6 give 1.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1284647)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1284647)].DataType = System.Type.GetType(Reports.StringTable.Get(2785));

            // This column feeds COLDJOBRATETYPE_LEVEL1, the old side of NVALCONVERTER3. If
            // bllBase.String returns null on both sides, both fall back to the same 8730 string
            // and compare equal, so the flag is 0.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1284684)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1284684)].DataType = System.Type.GetType(Reports.StringTable.Get(885203));

            // This column feeds CNEWJOBRATETYPE_LEVEL1, the new side of NVALCONVERTER3. When
            // AddVal's table lacks both type columns, both sides are "" and the flag is 0.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1284729)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1284729)].DataType = System.Type.GetType(Reports.StringTable.Get(885203));

            // This column feeds NOLDDELRATE_LEVEL1, the old side of NVALCONVERTER4. If AddVal's
            // table lacks it, the old side reads as 0. A new value of 0 then gives flag 0, while a
            // new value of 1.25 gives flag 1.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1284774)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1284774)].DataType = System.Type.GetType(Reports.StringTable.Get(2785));

            // This column feeds NNEWDELRATE_LEVEL1. Because an absent column reads as 0, a missing
            // new column and a stored new value of 0 produce the same record and the same
            // NVALCONVERTER4.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1284811)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1284811)].DataType = System.Type.GetType(Reports.StringTable.Get(2785));

            // This column feeds COLDDELRATETYPE_LEVEL1, the old side of NVALCONVERTER5. The
            // compare runs on the values bllBase.String returns, so any change that call makes to
            // the raw cell applies before equality is tested.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1284848)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1284848)].DataType = System.Type.GetType(Reports.StringTable.Get(885203));

            // This column feeds CNEWDELRATETYPE_LEVEL1. If only the old column exists in AddVal's
            // table, the new side is "". NVALCONVERTER5 is then 1 for any old value that is not
            // "".
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1284893)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1284893)].DataType = System.Type.GetType(Reports.StringTable.Get(885203));

            // This column feeds NOLDFUTURESRATE_LEVEL1, the old side of NVALCONVERTER6. Exact ==
            // on doubles means two values that differ only in a far decimal place, such as 0.1 and
            // 0.10000001, give flag 1.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1284938)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1284938)].DataType = System.Type.GetType(Reports.StringTable.Get(2785));

            // This column feeds NNEWFUTURESRATE_LEVEL1. Old 2 and new 2 give NVALCONVERTER6 = 0.
            // Old 2 and a missing new column give 2 against 0, so the flag is 1.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1284983)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1284983)].DataType = System.Type.GetType(Reports.StringTable.Get(2785));

            // This column feeds COLDFUTURESTYPE_LEVEL1, the old side of NVALCONVERTER7. It keeps
            // the text type because AddVal reads it through bllBase.String, like every code and
            // type column.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1285028)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1285028)].DataType = System.Type.GetType(Reports.StringTable.Get(885203));

            // This column feeds CNEWFUTURESTYPE_LEVEL1. Equal strings from both columns give
            // NVALCONVERTER7 = 0, and any ordinal difference, including letter case or extra
            // characters left by bllBase.String, gives 1.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1285073)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1285073)].DataType = System.Type.GetType(Reports.StringTable.Get(885203));

            // This column feeds NOLDOPTIONRATE_LEVEL1, the old side of NVALCONVERTER8. Old 3 and
            // new 3 give 0, and old 3 and new 3.5 give 1.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1285118)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1285118)].DataType = System.Type.GetType(Reports.StringTable.Get(2785));

            // This column feeds NNEWOPTIONRATE_LEVEL1. With both option rate columns absent from
            // AddVal's table, both sides read 0 and NVALCONVERTER8 is 0 for every row.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1285161)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1285161)].DataType = System.Type.GetType(Reports.StringTable.Get(2785));

            // This column feeds COLDOPTIONTYPE_LEVEL1, the old side of NVALCONVERTER9, the last
            // flag of level 1. Level 1 ends after the next step with nine old/new pairs typed.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1285204)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1285204)].DataType = System.Type.GetType(Reports.StringTable.Get(885203));

            // This column feeds CNEWOPTIONTYPE_LEVEL1. NVALCONVERTER9 is 0 only when both strings
            // match exactly after bllBase.String, or when both sides are null and fall back to the
            // same string.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1285247)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1285247)].DataType = System.Type.GetType(Reports.StringTable.Get(885203));

            // Level 2 starts here, with the same nine-pair order as level 1.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1285290)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1285290)].DataType = System.Type.GetType(Reports.StringTable.Get(885203));

            // This column feeds CNEWSUBBROKERCODE_LEVEL2, the new side of NVALCONVERTER10. The old
            // code in the step above it is the other side. Two equal codes give 0 and two
            // different codes give 1.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1285339)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1285339)].DataType = System.Type.GetType(Reports.StringTable.Get(885203));

            // This column feeds NOLDJOBRATE_LEVEL2, the old side of NVALCONVERTER11. Flag numbers
            // run on from level 1, so level 2 uses NVALCONVERTER10 to 18.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1285388)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1285388)].DataType = System.Type.GetType(Reports.StringTable.Get(2785));

            // This column feeds NNEWJOBRATE_LEVEL2. Old 1.5 and new 1.5 give NVALCONVERTER11 = 0.
            // Old 1.5 and new 2 give 1.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1285425)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1285425)].DataType = System.Type.GetType(Reports.StringTable.Get(2785));

            // This column feeds COLDJOBRATETYPE_LEVEL2, the old side of NVALCONVERTER12. Null from
            // bllBase.String on both sides becomes the same fallback string, so the flag is 0.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1285462)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1285462)].DataType = System.Type.GetType(Reports.StringTable.Get(885203));

            // This column feeds CNEWJOBRATETYPE_LEVEL2. When AddVal's table lacks this column, the
            // new side is "". NVALCONVERTER12 is then 0 only if the old side is also "".
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1285507)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1285507)].DataType = System.Type.GetType(Reports.StringTable.Get(885203));

            // This column feeds NOLDDELRATE_LEVEL2, the old side of NVALCONVERTER13. Its level 2
            // name takes the DELRATE form, while the matching type columns two steps below use
            // DELTYPE.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1285552)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1285552)].DataType = System.Type.GetType(Reports.StringTable.Get(2785));

            // This column feeds NNEWDELRATE_LEVEL2. A missing old column reads 0, so a new value
            // of 0 gives NVALCONVERTER13 = 0 and a new value of 0.75 gives 1.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1285589)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1285589)].DataType = System.Type.GetType(Reports.StringTable.Get(2785));

            // This column feeds COLDDELTYPE_LEVEL2, the old side of NVALCONVERTER14. It is text
            // and read through bllBase.String, so it takes 885203 like the other type columns.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1285626)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1285626)].DataType = System.Type.GetType(Reports.StringTable.Get(885203));

            // This column feeds CNEWDELTYPE_LEVEL2. Two values that differ only in letter case,
            // such as "x" and "X", give NVALCONVERTER14 = 1, because string == is ordinal.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1285663)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1285663)].DataType = System.Type.GetType(Reports.StringTable.Get(885203));

            // This column feeds NOLDFUTURESRATE_LEVEL2, the old side of NVALCONVERTER15. The
            // double compare has no tolerance, so only exactly equal values produce 0.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1285700)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1285700)].DataType = System.Type.GetType(Reports.StringTable.Get(2785));

            // This column feeds NNEWFUTURESRATE_LEVEL2. Old 4 and new 4 give NVALCONVERTER15 = 0.
            // Old 4 and new 4.01 give 1.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1285745)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1285745)].DataType = System.Type.GetType(Reports.StringTable.Get(2785));

            // This column feeds COLDFUTURESTYPE_LEVEL2, the old side of NVALCONVERTER16. Absence
            // from AddVal's table gives "", the same value an empty cell may give, so the two
            // cases can't be told apart in the record.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1285790)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1285790)].DataType = System.Type.GetType(Reports.StringTable.Get(885203));

            // This column feeds CNEWFUTURESTYPE_LEVEL2. With both futures type columns absent,
            // both sides are "" and NVALCONVERTER16 is 0 for every row.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1285835)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1285835)].DataType = System.Type.GetType(Reports.StringTable.Get(885203));

            // This column feeds NOLDOPTIONRATE_LEVEL2, the old side of NVALCONVERTER17. Old 0 and
            // new 0 give 0, the same result as when both columns are missing.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1285880)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1285880)].DataType = System.Type.GetType(Reports.StringTable.Get(2785));

            // This column feeds NNEWOPTIONRATE_LEVEL2. Old 2.5 and new 3 give NVALCONVERTER17 = 1.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1285923)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1285923)].DataType = System.Type.GetType(Reports.StringTable.Get(2785));

            // This column feeds COLDOPTIONTYPE_LEVEL2, the old side of NVALCONVERTER18, the last
            // flag of level 2.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1285966)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1285966)].DataType = System.Type.GetType(Reports.StringTable.Get(885203));

            // This column feeds CNEWOPTIONTYPE_LEVEL2. Level 2 ends here, and level 3 repeats the
            // same nine pairs with flags 19 to 27.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1286009)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1286009)].DataType = System.Type.GetType(Reports.StringTable.Get(885203));

            // Level 3 starts here, with the same nine-pair order.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1286052)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1286052)].DataType = System.Type.GetType(Reports.StringTable.Get(885203));

            // This column feeds CNEWSUBBROKERCODE_LEVEL3, the new side of NVALCONVERTER19. The old
            // code column in the step above is the other side. Equal codes give 0.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1286101)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1286101)].DataType = System.Type.GetType(Reports.StringTable.Get(885203));

            // This column feeds NOLDJOBRATE_LEVEL3, the old side of NVALCONVERTER20. The numeric
            // type here matches AddVal's bllBase.Double read of the same column.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1286150)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1286150)].DataType = System.Type.GetType(Reports.StringTable.Get(2785));

            // This column feeds NNEWJOBRATE_LEVEL3. Old 1 and new 1 give NVALCONVERTER20 = 0. A
            // missing old column against new 1 gives 0 against 1, so the flag is 1.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1286187)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1286187)].DataType = System.Type.GetType(Reports.StringTable.Get(2785));

            // This column feeds COLDJOBRATETYPE_LEVEL3, the old side of NVALCONVERTER21. Null on
            // both sides compares equal through the shared fallback, so the flag is 0.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1286224)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1286224)].DataType = System.Type.GetType(Reports.StringTable.Get(885203));

            // This column feeds CNEWJOBRATETYPE_LEVEL3. Any exact string difference after
            // bllBase.String sets NVALCONVERTER21 to 1.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1286269)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1286269)].DataType = System.Type.GetType(Reports.StringTable.Get(885203));

            // This column feeds NOLDDELRATE_LEVEL3, the old side of NVALCONVERTER22. Like level 2,
            // this level pairs DELRATE rate columns with DELTYPE type columns.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1286314)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1286314)].DataType = System.Type.GetType(Reports.StringTable.Get(2785));

            // This column feeds NNEWDELRATE_LEVEL3. Old 0.2 and new 0.2 give NVALCONVERTER22 = 0.
            // Old 0.2 and new 0.25 give 1.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1286351)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1286351)].DataType = System.Type.GetType(Reports.StringTable.Get(2785));

            // This column feeds COLDDELTYPE_LEVEL3, the old side of NVALCONVERTER23. Absence from
            // AddVal's table reads as "".
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1286388)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1286388)].DataType = System.Type.GetType(Reports.StringTable.Get(885203));

            // This column feeds CNEWDELTYPE_LEVEL3. An old value of "" against a missing new
            // column gives "" against "", so NVALCONVERTER23 is 0.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1286425)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1286425)].DataType = System.Type.GetType(Reports.StringTable.Get(885203));

            // This column feeds NOLDFUTURESRATE_LEVEL3, the old side of NVALCONVERTER24. The
            // compare is exact, with no rounding applied before ==.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1286462)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1286462)].DataType = System.Type.GetType(Reports.StringTable.Get(2785));

            // This column feeds NNEWFUTURESRATE_LEVEL3. Old 5 and new 5 give NVALCONVERTER24 = 0.
            // Old 5 and new 0 give 1.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1286507)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1286507)].DataType = System.Type.GetType(Reports.StringTable.Get(2785));

            // This column feeds COLDFUTURESTYPE_LEVEL3, the old side of NVALCONVERTER25. It takes
            // 885203 because AddVal reads it with bllBase.String.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1286552)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1286552)].DataType = System.Type.GetType(Reports.StringTable.Get(885203));

            // This column feeds CNEWFUTURESTYPE_LEVEL3. Matching strings give NVALCONVERTER25 = 0,
            // and any ordinal difference gives 1.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1286597)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1286597)].DataType = System.Type.GetType(Reports.StringTable.Get(885203));

            // This column feeds NOLDOPTIONRATE_LEVEL3, the old side of NVALCONVERTER26. If both
            // option rate columns are absent, both sides read 0 and the flag is 0.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1286642)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1286642)].DataType = System.Type.GetType(Reports.StringTable.Get(2785));

            // This column feeds NNEWOPTIONRATE_LEVEL3. Old 1.1 and new 1.2 give NVALCONVERTER26 =
            // 1.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1286685)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1286685)].DataType = System.Type.GetType(Reports.StringTable.Get(2785));

            // This column feeds COLDOPTIONTYPE_LEVEL3, the old side of NVALCONVERTER27, the last
            // flag of level 3.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1286728)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1286728)].DataType = System.Type.GetType(Reports.StringTable.Get(885203));

            // This column feeds CNEWOPTIONTYPE_LEVEL3. Level 3 ends here, and level 4 uses flags
            // 28 to 36 in the same pair order.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1286771)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1286771)].DataType = System.Type.GetType(Reports.StringTable.Get(885203));

            // Level 4 starts here, with the same nine-pair order.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1286814)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1286814)].DataType = System.Type.GetType(Reports.StringTable.Get(885203));

            // This column feeds CNEWSUBBROKERCODE_LEVEL4, the new side of NVALCONVERTER28. The old
            // code column in the step above is the other side. A missing new column gives "", so
            // any non-empty old code yields 1.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1286863)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1286863)].DataType = System.Type.GetType(Reports.StringTable.Get(885203));

            // This column feeds NOLDJOBRATE_LEVEL4, the old side of NVALCONVERTER29. Its numeric
            // type matches the bllBase.Double read.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1286912)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1286912)].DataType = System.Type.GetType(Reports.StringTable.Get(2785));

            // This column feeds NNEWJOBRATE_LEVEL4. Old 0.9 and new 0.9 give NVALCONVERTER29 = 0.
            // Old 0.9 and new 1 give 1.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1286949)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1286949)].DataType = System.Type.GetType(Reports.StringTable.Get(2785));

            // This column feeds COLDJOBRATETYPE_LEVEL4, the old side of NVALCONVERTER30. Null from
            // bllBase.String on both sides gives 0 through the shared fallback.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1286986)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1286986)].DataType = System.Type.GetType(Reports.StringTable.Get(885203));

            // This column feeds CNEWJOBRATETYPE_LEVEL4. Strings that differ only in case give
            // NVALCONVERTER30 = 1.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1287031)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1287031)].DataType = System.Type.GetType(Reports.StringTable.Get(885203));

            // This column feeds NOLDDELRATE_LEVEL4, the old side of NVALCONVERTER31. A missing
            // column reads 0, the same as a stored 0.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1287076)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1287076)].DataType = System.Type.GetType(Reports.StringTable.Get(2785));

            // This column feeds NNEWDELRATE_LEVEL4. Old 0 and a missing new column give 0 against
            // 0, so NVALCONVERTER31 is 0.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1287113)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1287113)].DataType = System.Type.GetType(Reports.StringTable.Get(2785));

            // This column feeds COLDDELTYPE_LEVEL4, the old side of NVALCONVERTER32. It is text
            // and takes 885203.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1287150)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1287150)].DataType = System.Type.GetType(Reports.StringTable.Get(885203));

            // This column feeds CNEWDELTYPE_LEVEL4. Equal strings give NVALCONVERTER32 = 0, and
            // different strings give 1.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1287187)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1287187)].DataType = System.Type.GetType(Reports.StringTable.Get(885203));

            // This column feeds NOLDFUTURESRATE_LEVEL4, the old side of NVALCONVERTER33. The
            // double compare is exact.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1287224)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1287224)].DataType = System.Type.GetType(Reports.StringTable.Get(2785));

            // This column feeds NNEWFUTURESRATE_LEVEL4. Old 6 and new 6 give NVALCONVERTER33 = 0.
            // Old 6 and new 6.5 give 1.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1287269)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1287269)].DataType = System.Type.GetType(Reports.StringTable.Get(2785));

            // This column feeds COLDFUTURESTYPE_LEVEL4, the old side of NVALCONVERTER34. A missing
            // column reads as "".
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1287314)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1287314)].DataType = System.Type.GetType(Reports.StringTable.Get(885203));

            // This column feeds CNEWFUTURESTYPE_LEVEL4. With both futures type columns missing,
            // NVALCONVERTER34 is 0.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1287359)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1287359)].DataType = System.Type.GetType(Reports.StringTable.Get(885203));

            // This column feeds NOLDOPTIONRATE_LEVEL4, the old side of NVALCONVERTER35. Old 0.4
            // and new 0.4 give 0.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1287404)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1287404)].DataType = System.Type.GetType(Reports.StringTable.Get(2785));

            // This column feeds NNEWOPTIONRATE_LEVEL4. Old 0.4 and new 0.45 give NVALCONVERTER35 =
            // 1.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1287447)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1287447)].DataType = System.Type.GetType(Reports.StringTable.Get(2785));

            // This column feeds COLDOPTIONTYPE_LEVEL4, the old side of NVALCONVERTER36, the last
            // level flag.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1287490)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1287490)].DataType = System.Type.GetType(Reports.StringTable.Get(885203));

            // This column feeds CNEWOPTIONTYPE_LEVEL4. After this step, all four levels of nine
            // old/new pairs have been typed.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1287533)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1287533)].DataType = System.Type.GetType(Reports.StringTable.Get(885203));

            // The four ORDERPASSON old/new pairs are all numeric in AddVal, so all eight columns
            // take 2785.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1287576)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1287576)].DataType = System.Type.GetType(Reports.StringTable.Get(2785));

            // This column feeds NNEWORDERPASSON, the new side of NVALCONVERTER37. The column in
            // the step above is the old side. Old 1 and new 1 give 0, and old 1 and new 0 give 1.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1287607)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1287607)].DataType = System.Type.GetType(Reports.StringTable.Get(2785));

            // This column feeds NOLDORDERPASSON1, the old side of NVALCONVERTER38. A missing
            // column reads as 0.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1287638)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1287638)].DataType = System.Type.GetType(Reports.StringTable.Get(2785));

            // This column feeds NNEWORDERPASSON1. Old 0 and a missing new column give 0 against 0,
            // so NVALCONVERTER38 is 0.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1287671)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1287671)].DataType = System.Type.GetType(Reports.StringTable.Get(2785));

            // This column feeds NOLDORDERPASSON2, the old side of NVALCONVERTER39. The compare is
            // exact double equality.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1287704)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1287704)].DataType = System.Type.GetType(Reports.StringTable.Get(2785));

            // This column feeds NNEWORDERPASSON2. Old 2 and new 3 give NVALCONVERTER39 = 1.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1287737)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1287737)].DataType = System.Type.GetType(Reports.StringTable.Get(2785));

            // This column feeds NOLDORDERPASSON3, the old side of NVALCONVERTER40, the last flag
            // AddVal sets.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1287770)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1287770)].DataType = System.Type.GetType(Reports.StringTable.Get(2785));

            // This column feeds NNEWORDERPASSON3. Old 0.5 and new 0.5 give NVALCONVERTER40 = 0.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1287803)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1287803)].DataType = System.Type.GetType(Reports.StringTable.Get(2785));

            // The columns behind CMODULE, CINTERNALACTION and CMACHINEIP are text, so they take
            // 885203.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1030572)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1030572)].DataType = System.Type.GetType(Reports.StringTable.Get(885203));

            // This column feeds CINTERNALACTION, a plain copy with no flag. A missing column gives
            // "".
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1030587)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1030587)].DataType = System.Type.GetType(Reports.StringTable.Get(885203));

            // This column feeds CMACHINEIP, also copied without comparison. A missing column gives
            // "".
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(806934)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(806934)].DataType = System.Type.GetType(Reports.StringTable.Get(885203));

            // This is the only column given the 948913 type, matching its bllBase.DateTime read
            // for DMODDATE.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(1028597)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(1028597)].DataType = System.Type.GetType(Reports.StringTable.Get(948913));

            // The last text column is the one AddVal puts into CMODIFIEDBY.
            if (ds.Tables.Contains(Reports.StringTable.Get(22035)) && ds.Tables[Reports.StringTable.Get(22035)].Columns.Contains(Reports.StringTable.Get(948891)))
                ds.Tables[Reports.StringTable.Get(22035)].Columns[Reports.StringTable.Get(948891)].DataType = System.Type.GetType(Reports.StringTable.Get(885203));
        }
    }

   } 
