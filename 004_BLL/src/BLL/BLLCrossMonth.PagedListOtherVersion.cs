/*
 * Runs a SQL batch that copies one client's rows from TbChgCrossFutures for a date range into a
 * temp table and, when stock or index option contracts are among them, overwrites the option
 * premium column from TbChgCrossTurn. It then hands that batch to GetPagedQuery together with a
 * caller-supplied filter and page settings. A per-row mapping callback turns each row of the
 * resulting DataTable into a getExtraLevies model. The callback accepts a result set that lacks
 * many columns: it checks each column's presence on the table before reading, and uses
 * "NOTDETECTED", an empty string or 0.00 according to the field's kind, with only the transaction
 * date read unguarded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Model;
using System.Data;
using System.Data.SqlClient;
using DAL;

namespace BLL
{
    public partial class BLLCrossMonth : BllDisposable
    {

        public List<getExtraLevies> GetList(string strWhere, SqlParameter[] sqlParameterList, int pageSize, int pageIndex, ref int rowCount)
        {
            // The temp table receives every column of each TbChgCrossFutures row for client
            // @client whose date lies between @startdate and @enddate inclusive. Each EXISTS test
            // only decides whether its UPDATE runs; the UPDATE itself has no WHERE, so it sets
            // NOPTTURNPREM on every temp row, whatever its contract. If both option codes occur,
            // the OPTIDX update runs second and its value remains. The lookup reads TbChgCrossTurn
            // only on @enddate, for a fixed client code with NTRDQTY below zero; with no such row,
            // isnull stores 0 on every temp row.
            string strSql = @"
SELECT  *  into #tmpFutureExtraLevies from TbChgCrossFutures where 1=1 and DTRANSACTIONDATE >=@startdate and  DTRANSACTIONDATE<=@enddate and CCLIENTCODE=@client;
if exists(select 1 from #tmpFutureExtraLevies where CCONTRACTCODE='NSEFO:OPTSTK' ) begin
update  #tmpFutureExtraLevies set NOPTTURNPREM=isnull((select top 1 NOPTTURNPREM  from TbChgCrossTurn where DTRANSACTIONDATE=@enddate and cclientcode='888888' and NTRDQTY<0),0)
end
if exists(select 1 from #tmpFutureExtraLevies where CCONTRACTCODE='NSEFO:OPTIDX' ) begin
update  #tmpFutureExtraLevies set NOPTTURNPREM=isnull((select top 1 NOPTTURNPREM  from TbChgCrossTurn where DTRANSACTIONDATE=@enddate and cclientcode='999999' and NTRDQTY<0),0)
end
";
            // The batch text and the caller's filter, parameters and paging values all go to
            // GetPagedQuery against the Default connection key. The DataTable it returns is the
            // only input to the mapping below.
            DataTable dt = this.GetPagedQuery(strSql, strWhere, sqlParameterList, pageSize, pageIndex,ref rowCount, DbConfigKeyEnum.Default);
            // The callback runs once per DataRow. It captures dt so every field can ask whether
            // its column exists in this result set. Column presence is a property of the table,
            // not the row, so a column missing from dt falls back for every row alike, never for
            // just some.
            return DataTableHelper.ConvertToList<getExtraLevies>(dt, (DataRow row) =>
            {
                // A new model is built for each row, so no value carries over from the previous
                // row; any property not assigned below keeps the getExtraLevies default.
                var model = new getExtraLevies();

                // OOWNCODE and CLIENTNAME go through bllBase.StringWithoutTrim, while the other
                // text fields below use bllBase.String. In both cases "NOTDETECTED" appears twice:
                // once when the column is absent from dt and once when the helper returns null. A
                // caller therefore sees the same marker for either case and cannot tell them
                // apart.
                model.OOWNCODE = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.OOWNCODE_Str)) ? (bllBase.StringWithoutTrim(row[getExtraLevies.getExtraLevies_fld.OOWNCODE_Str], true) ?? "NOTDETECTED") : "NOTDETECTED");
                // Unlike every other field, the transaction date has no Contains check. DataRow's
                // string indexer throws ArgumentException for a column name that is not in the
                // table, so the result set must include this column or mapping fails on the first
                // row.
                model.DTRANSACTIONDATE = bllBase.DateTime(row[getExtraLevies.getExtraLevies_fld.DTRANSACTIONDATE_Str]);
                model.CLIENTNAME = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.CLIENTNAME_Str)) ? (bllBase.StringWithoutTrim(row[getExtraLevies.getExtraLevies_fld.CLIENTNAME_Str], true) ?? "NOTDETECTED") : "NOTDETECTED");

                // The text fields from branch code through state follow one pattern: an absent
                // column gives "NOTDETECTED", a present column gives bllBase.String's result, and
                // a null result also becomes "NOTDETECTED". For example, a result set with
                // CBRANCHCODE but no CZONAME maps each row's branch code from the data and sets
                // CZONAME to "NOTDETECTED".
                model.CBRANCHCODE = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.CBRANCHCODE_Str))? (bllBase.String(row[getExtraLevies.getExtraLevies_fld.CBRANCHCODE_Str], true)??"NOTDETECTED"):"NOTDETECTED");
                model.CFAMILYCODE = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.CFAMILYCODE_Str))? (bllBase.String(row[getExtraLevies.getExtraLevies_fld.CFAMILYCODE_Str], true)??"NOTDETECTED"):"NOTDETECTED");
                model.CSUBGROUPCODE = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.CSUBGROUPCODE_Str))? (bllBase.String(row[getExtraLevies.getExtraLevies_fld.CSUBGROUPCODE_Str], true)??"NOTDETECTED"):"NOTDETECTED");
                model.CTERMINALCODE = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.CTERMINALCODE_Str))? (bllBase.String(row[getExtraLevies.getExtraLevies_fld.CTERMINALCODE_Str], true)??"NOTDETECTED"):"NOTDETECTED");
                model.CSUBFAMILY = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.CSUBFAMILY_Str))? (bllBase.String(row[getExtraLevies.getExtraLevies_fld.CSUBFAMILY_Str], true)??"NOTDETECTED"):"NOTDETECTED");
                model.CDEALERCODE = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.CDEALERCODE_Str))? (bllBase.String(row[getExtraLevies.getExtraLevies_fld.CDEALERCODE_Str], true)??"NOTDETECTED"):"NOTDETECTED");
                model.CTEAMLEADERCODE = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.CTEAMLEADERCODE_Str))? (bllBase.String(row[getExtraLevies.getExtraLevies_fld.CTEAMLEADERCODE_Str], true)??"NOTDETECTED"):"NOTDETECTED");
                model.CINTRODUCERCODE = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.CINTRODUCERCODE_Str))? (bllBase.String(row[getExtraLevies.getExtraLevies_fld.CINTRODUCERCODE_Str], true)??"NOTDETECTED"):"NOTDETECTED");
                model.CRELATIONSHIPCODE = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.CRELATIONSHIPCODE_Str))? (bllBase.String(row[getExtraLevies.getExtraLevies_fld.CRELATIONSHIPCODE_Str], true)??"NOTDETECTED"):"NOTDETECTED");
                // Names are mapped independently of their codes. When only the code column is
                // returned, a row can carry a real CBRANCHCODE alongside "NOTDETECTED" in
                // CBRANCHNAME.
                model.CBRANCHNAME = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.CBRANCHNAME_Str))? (bllBase.String(row[getExtraLevies.getExtraLevies_fld.CBRANCHNAME_Str], true)??"NOTDETECTED"):"NOTDETECTED");
                model.CROCODE = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.CROCODE_Str))? (bllBase.String(row[getExtraLevies.getExtraLevies_fld.CROCODE_Str], true)??"NOTDETECTED"):"NOTDETECTED");
                model.CZOCODE = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.CZOCODE_Str))? (bllBase.String(row[getExtraLevies.getExtraLevies_fld.CZOCODE_Str], true)??"NOTDETECTED"):"NOTDETECTED");
                model.CRONAME = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.CRONAME_Str))? (bllBase.String(row[getExtraLevies.getExtraLevies_fld.CRONAME_Str], true)??"NOTDETECTED"):"NOTDETECTED");
                model.CZONAME = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.CZONAME_Str))? (bllBase.String(row[getExtraLevies.getExtraLevies_fld.CZONAME_Str], true)??"NOTDETECTED"):"NOTDETECTED");
                model.CSTATE = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.CSTATE_Str))? (bllBase.String(row[getExtraLevies.getExtraLevies_fld.CSTATE_Str], true)??"NOTDETECTED"):"NOTDETECTED");
                // Amount fields use 0.00 when the column is absent. When the column is present,
                // the value comes from bllBase.Double, and that helper's handling of DBNull
                // decides what an empty cell becomes. A missing column and a real zero amount look
                // the same on the model.
                model.NSTAX = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NSTAX_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NSTAX_Str]) : 0.00);
                model.NTTAX = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NTTAX_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NTTAX_Str]) : 0.00);
                model.NSTAMP = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NSTAMP_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NSTAMP_Str]) : 0.00);
                model.NOTHER = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NOTHER_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NOTHER_Str]) : 0.00);
                model.NEXONBROK = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NEXONBROK_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NEXONBROK_Str]) : 0.00);
                model.NDELIVTOCHARGES = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NDELIVTOCHARGES_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NDELIVTOCHARGES_Str]) : 0.00);
                model.NDELIVTOCHARGES1 = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NDELIVTOCHARGES1_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NDELIVTOCHARGES1_Str]) : 0.00);
                model.NCASHTURNSELL = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NCASHTURNSELL_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NCASHTURNSELL_Str]) : 0.00);
                model.NFUTURESTURNCHARGES = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NFUTURESTURNCHARGES_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NFUTURESTURNCHARGES_Str]) : 0.00);
                model.NAGRIFUTURESTURNCHARGES = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NAGRIFUTURESTURNCHARGES_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NAGRIFUTURESTURNCHARGES_Str]) : 0.00);
                model.NNONAGRIFUTURESTURNCHARGES = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NNONAGRIFUTURESTURNCHARGES_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NNONAGRIFUTURESTURNCHARGES_Str]) : 0.00);
                model.NRMSCHARGES = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NRMSCHARGES_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NRMSCHARGES_Str]) : 0.00);
                model.NPROCESSFEE = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NPROCESSFEE_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NPROCESSFEE_Str]) : 0.00);
                model.NOPTTURNCHG = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NOPTTURNCHG_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NOPTTURNCHG_Str]) : 0.00);
                model.NSTTFUTURES = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NSTTFUTURES_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NSTTFUTURES_Str]) : 0.00);
                model.NSTTEXCHARGES = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NSTTEXCHARGES_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NSTTEXCHARGES_Str]) : 0.00);
                model.NCASHJOBTURN = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NCASHJOBTURN_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NCASHJOBTURN_Str]) : 0.00);
                model.NDERTURNCHG = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NDERTURNCHG_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NDERTURNCHG_Str]) : 0.00);
                model.NFUTTURNSELL = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NFUTTURNSELL_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NFUTTURNSELL_Str]) : 0.00);
                model.NOPTTURNSELL = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NOPTTURNSELL_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NOPTTURNSELL_Str]) : 0.00);
                model.NSTTTRDCASH = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NSTTTRDCASH_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NSTTTRDCASH_Str]) : 0.00);
                model.NSTTTRDCASHEQORIENT = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NSTTTRDCASHEQORIENT_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NSTTTRDCASHEQORIENT_Str]) : 0.00);
                model.NSTTTRDDER = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NSTTTRDDER_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NSTTTRDDER_Str]) : 0.00);
                // Each numeric column is named twice per row, once in Contains and once in the row
                // indexer, and both use the same _Str constant. Changing a constant therefore
                // moves the check and the read together, so the two cannot drift apart.
                model.NDEMCHGPUR = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NDEMCHGPUR_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NDEMCHGPUR_Str]) : 0.00);
                model.NCASHTURNCHG = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NCASHTURNCHG_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NCASHTURNCHG_Str]) : 0.00);
                model.NCASHTURNBUYORSELL = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NCASHTURNBUYORSELL_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NCASHTURNBUYORSELL_Str]) : 0.00);
                model.NOPTTURNSTKPRICE = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NOPTTURNSTKPRICE_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NOPTTURNSTKPRICE_Str]) : 0.00);
                model.NCESSONSTAX = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NCESSONSTAX_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NCESSONSTAX_Str]) : 0.00);
                model.NKKCESSONSTAX = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NKKCESSONSTAX_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NKKCESSONSTAX_Str]) : 0.00);
                model.NCASHTURNBUYPOS = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NCASHTURNBUYPOS_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NCASHTURNBUYPOS_Str]) : 0.00);
                model.NDEMCHGSALESPERSCRIP = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NDEMCHGSALESPERSCRIP_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NDEMCHGSALESPERSCRIP_Str]) : 0.00);
                model.NDERTURNPREM = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NDERTURNPREM_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NDERTURNPREM_Str]) : 0.00);
                model.NOPTBUYSTRKPLUSPREM = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NOPTBUYSTRKPLUSPREM_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NOPTBUYSTRKPLUSPREM_Str]) : 0.00);
                model.NOPTSELLSTRKCHG = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NOPTSELLSTRKCHG_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NOPTSELLSTRKCHG_Str]) : 0.00);
                model.NOPTTURNPREMCHG = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NOPTTURNPREMCHG_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NOPTTURNPREMCHG_Str]) : 0.00);
                model.NSTTTRDOPT = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NSTTTRDOPT_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NSTTTRDOPT_Str]) : 0.00);
                model.NOPTBUYTURNSTRKPRICE = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NOPTBUYTURNSTRKPRICE_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NOPTBUYTURNSTRKPRICE_Str]) : 0.00);
                model.NFUTTURNBUYPOS = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NFUTTURNBUYPOS_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NFUTTURNBUYPOS_Str]) : 0.00);
                model.NOPTBUYTURNPREM = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NOPTBUYTURNPREM_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NOPTBUYTURNPREM_Str]) : 0.00);
                model.NOPTSELLTURNPREM = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NOPTSELLTURNPREM_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NOPTSELLTURNPREM_Str]) : 0.00);
                model.NDELFROMCHG = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NDELFROMCHG_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NDELFROMCHG_Str]) : 0.00);
                model.NDELFROMCHG1 = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NDELFROMCHG1_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NDELFROMCHG1_Str]) : 0.00);
                model.NSTTDELCASHCHG = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NSTTDELCASHCHG_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NSTTDELCASHCHG_Str]) : 0.00);
                model.NFLATCHG = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NFLATCHG_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NFLATCHG_Str]) : 0.00);
                model.NSMSCHARGES = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NSMSCHARGES_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NSMSCHARGES_Str]) : 0.00);         
                // Numbered variants such as NCASHTURN2 and NCASHTURN3 are separate columns, each
                // with its own Contains check, so one can be present while another is absent and
                // falls back to 0.00.
                model.NCASHTURN2 = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NCASHTURN2_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NCASHTURN2_Str]) : 0.00);
                model.NDEMATCHGSALES2 = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NDEMATCHGSALES2_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NDEMATCHGSALES2_Str]) : 0.00);
                model.NFUTTURN2 = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NFUTTURN2_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NFUTTURN2_Str]) : 0.00);              
                model.NOPTTURNPREM2 = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NOPTTURNPREM2_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NOPTTURNPREM2_Str]) : 0.00);
                model.NOPTTURNPREM3 = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NOPTTURNPREM3_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NOPTTURNPREM3_Str]) : 0.00);
                model.NDERTURNPREM2 = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NDERTURNPREM2_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NDERTURNPREM2_Str]) : 0.00);
                model.NDERTURNSTKPLUSPREM2 = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NDERTURNSTKPLUSPREM2_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NDERTURNSTKPLUSPREM2_Str]) : 0.00);
                // NCASHTURNACTIVE and NCASHTURNPASSIVE are plain reads of their own columns;
                // neither is derived here from NCASHTURN or its numbered variants.
                model.NCASHTURNACTIVE = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NCASHTURNACTIVE_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NCASHTURNACTIVE_Str]) : 0.00);
                model.NCASHTURNPASSIVE = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NCASHTURNPASSIVE_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NCASHTURNPASSIVE_Str]) : 0.00);
                model.NVATCHARGES = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NVATCHARGES_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NVATCHARGES_Str]) : 0.00);
                model.NCERTCHARGES = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NCERTCHARGES_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NCERTCHARGES_Str]) : 0.00);
                model.NCNFCHARGES = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NCNFCHARGES_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NCNFCHARGES_Str]) : 0.00);
                model.NORDERCHARGES = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NORDERCHARGES_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NORDERCHARGES_Str]) : 0.00);
                // NTOTALCHARGES is taken as the query delivers it and is not summed from the
                // amounts above. It stays 0.00 when its column is absent, even if every component
                // amount is filled.
                model.NTOTALCHARGES = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NTOTALCHARGES_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NTOTALCHARGES_Str]) : 0.00);
                model.NINCLSERV = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NINCLSERV_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NINCLSERV_Str]) : 0.00);
                model.NINCLTURN = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NINCLTURN_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NINCLTURN_Str]) : 0.00);
                model.NINCLSTAMP = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NINCLSTAMP_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NINCLSTAMP_Str]) : 0.00);
                model.NINCLSTT = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NINCLSTT_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NINCLSTT_Str]) : 0.00);
                model.NINCLOTHERS = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NINCLOTHERS_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NINCLOTHERS_Str]) : 0.00);
                model.NCASHTURN3 = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NCASHTURN3_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NCASHTURN3_Str]) : 0.00);
                model.NCASHTURNCHG1 = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NCASHTURNCHG1_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NCASHTURNCHG1_Str]) : 0.00);
                model.NDELFROMCHG2 = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NDELFROMCHG2_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NDELFROMCHG2_Str]) : 0.00);
                model.NDELFROMCHG3 = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NDELFROMCHG3_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NDELFROMCHG3_Str]) : 0.00);
                model.NDELIVTOCHARGES2 = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NDELIVTOCHARGES2_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NDELIVTOCHARGES2_Str]) : 0.00);
                model.NDELIVTOCHARGES3 = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NDELIVTOCHARGES3_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NDELIVTOCHARGES3_Str]) : 0.00);
                model.NFUTTURN3 = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NFUTTURN3_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NFUTTURN3_Str]) : 0.00);
                // NOPTTURNPREM5 is assigned before NOPTTURNPREM4; each assignment reads only its
                // own column, so this order has no effect on the result.
                model.NOPTTURNPREM5 = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NOPTTURNPREM5_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NOPTTURNPREM5_Str]) : 0.00);
                model.NOPTTURNPREM4 = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NOPTTURNPREM4_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NOPTTURNPREM4_Str]) : 0.00);
                // A negative value in NPROLOSS or any other amount passes through unchanged; the
                // mapping applies no sign, rounding or range rule to any numeric field.
                model.NBROKERAGE = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NBROKERAGE_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NBROKERAGE_Str]) : 0.00);
                model.NPROLOSS = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NPROLOSS_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NPROLOSS_Str]) : 0.00);
                // CEXCHLEVEL and the mixed-case name fields that follow return to the text
                // pattern, with "NOTDETECTED" for both an absent column and a null value.
                model.CEXCHLEVEL = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.CEXCHLEVEL_Str))? (bllBase.String(row[getExtraLevies.getExtraLevies_fld.CEXCHLEVEL_Str], true)??"NOTDETECTED"):"NOTDETECTED");
                model.Cfamilyname = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.Cfamilyname_Str))? (bllBase.String(row[getExtraLevies.getExtraLevies_fld.Cfamilyname_Str], true)??"NOTDETECTED"):"NOTDETECTED");
                model.Csubfamilyname = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.Csubfamilyname_Str))? (bllBase.String(row[getExtraLevies.getExtraLevies_fld.Csubfamilyname_Str], true)??"NOTDETECTED"):"NOTDETECTED");
                model.Cteamleadername = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.Cteamleadername_Str))? (bllBase.String(row[getExtraLevies.getExtraLevies_fld.Cteamleadername_Str], true)??"NOTDETECTED"):"NOTDETECTED");
                model.Cintroducername = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.Cintroducername_Str))? (bllBase.String(row[getExtraLevies.getExtraLevies_fld.Cintroducername_Str], true)??"NOTDETECTED"):"NOTDETECTED");
                model.Crelationshipname = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.Crelationshipname_Str))? (bllBase.String(row[getExtraLevies.getExtraLevies_fld.Crelationshipname_Str], true)??"NOTDETECTED"):"NOTDETECTED");
                model.Cdealername = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.Cdealername_Str))? (bllBase.String(row[getExtraLevies.getExtraLevies_fld.Cdealername_Str], true)??"NOTDETECTED"):"NOTDETECTED");


                // From here through Cteammanagername the fallback differs: an absent column yields
                // an empty string, and there is no ?? operator, so a null from bllBase.String is
                // stored as is. A consumer that expects "NOTDETECTED" for missing data gets "" or
                // null for these fourteen fields instead.
                model.Cnationalheadcode = (dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.Cnationalheadcode_Str))? bllBase.String(row[getExtraLevies.getExtraLevies_fld.Cnationalheadcode_Str], true):"";
                model.Cnationalheadname = (dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.Cnationalheadname_Str))? bllBase.String(row[getExtraLevies.getExtraLevies_fld.Cnationalheadname_Str], true):"";
                model.Cregionalheadcode = (dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.Cregionalheadcode_Str))? bllBase.String(row[getExtraLevies.getExtraLevies_fld.Cregionalheadcode_Str], true):"";
                model.Cregionalheadname = (dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.Cregionalheadname_Str))? bllBase.String(row[getExtraLevies.getExtraLevies_fld.Cregionalheadname_Str], true):"";
                model.Cregionalmanagercode = (dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.Cregionalmanagercode_Str))? bllBase.String(row[getExtraLevies.getExtraLevies_fld.Cregionalmanagercode_Str], true):"";
                model.Cregionalmanagername = (dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.Cregionalmanagername_Str))? bllBase.String(row[getExtraLevies.getExtraLevies_fld.Cregionalmanagername_Str], true):"";
                model.Careamanagercode = (dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.Careamanagercode_Str))? bllBase.String(row[getExtraLevies.getExtraLevies_fld.Careamanagercode_Str], true):"";
                model.Careamanagername = (dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.Careamanagername_Str))? bllBase.String(row[getExtraLevies.getExtraLevies_fld.Careamanagername_Str], true):"";
                model.Cbranchmanagercode = (dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.Cbranchmanagercode_Str))? bllBase.String(row[getExtraLevies.getExtraLevies_fld.Cbranchmanagercode_Str], true):"";
                model.Cbranchmanagername = (dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.Cbranchmanagername_Str))? bllBase.String(row[getExtraLevies.getExtraLevies_fld.Cbranchmanagername_Str], true):"";
                model.Cclusterheadcode = (dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.Cclusterheadcode_Str))? bllBase.String(row[getExtraLevies.getExtraLevies_fld.Cclusterheadcode_Str], true):"";
                model.Cclusterheadname = (dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.Cclusterheadname_Str))? bllBase.String(row[getExtraLevies.getExtraLevies_fld.Cclusterheadname_Str], true):"";
                model.Cteammanagercode = (dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.Cteammanagercode_Str))? bllBase.String(row[getExtraLevies.getExtraLevies_fld.Cteammanagercode_Str], true):"";
                model.Cteammanagername = (dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.Cteammanagername_Str))? bllBase.String(row[getExtraLevies.getExtraLevies_fld.Cteammanagername_Str], true):"";
                // NTRDTURNCHG and NCLRTURNCHG go back to the numeric pattern, with 0.00 for a
                // missing column.
                model.NTRDTURNCHG = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NTRDTURNCHG_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NTRDTURNCHG_Str]) : 0.00);
                model.NCLRTURNCHG = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NCLRTURNCHG_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NCLRTURNCHG_Str]) : 0.00);
                // The CGST, SGST, IGST and UGST amounts are read separately, followed by their
                // NINCL and ONTAX counterparts. No total or cross-check among them is computed
                // here, so each field reflects only its own column or 0.00.
                model.NCGST = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NCGST_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NCGST_Str]) : 0.00);
                model.NSGST = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NSGST_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NSGST_Str]) : 0.00);
                model.NIGST = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NIGST_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NIGST_Str]) : 0.00);
                model.NUGST = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NUGST_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NUGST_Str]) : 0.00);
                model.NINCLCGST = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NINCLCGST_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NINCLCGST_Str]) : 0.00);
                model.NINCLSGST = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NINCLSGST_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NINCLSGST_Str]) : 0.00);
                model.NINCLIGST = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NINCLIGST_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NINCLIGST_Str]) : 0.00);
                model.NINCLUGST = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NINCLUGST_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NINCLUGST_Str]) : 0.00);
                model.NCGSTONTAX = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NCGSTONTAX_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NCGSTONTAX_Str]) : 0.00);
                model.NSGSTONTAX = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NSGSTONTAX_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NSGSTONTAX_Str]) : 0.00);
                model.NIGSTONTAX = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NIGSTONTAX_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NIGSTONTAX_Str]) : 0.00);
                model.NUGSTONTAX = ((dt.Columns.Contains(getExtraLevies.getExtraLevies_fld.NUGSTONTAX_Str)) ? bllBase.Double(row[getExtraLevies.getExtraLevies_fld.NUGSTONTAX_Str]) : 0.00);
                // cIsincode is filled by BLLConverter.GetString rather than a bllBase helper, and
                // its column name comes from TbChangeEntryFut's field constants rather than
                // getExtraLevies'. There is no dt.Columns.Contains guard on this line, so what
                // happens for a table without that column depends on BLLConverter.GetString.
                model.cIsincode = BLLConverter.GetString(row, TbChangeEntryFut.TbChangeEntryFut_fld.CISINCODE_Str);
                // The model goes back to DataTableHelper.ConvertToList, and the
                // List<getExtraLevies> that call produces is what GetList returns.
                return model;
            });
        }
    }
}
